/*
 * Settles the end of a battle and resolves per-action combat for the defence page. SetNight resets
 * day state, merges dead monsters into listAllUnit, computes experience, gold and soul through
 * mode, world, book and upgrade multipliers, upgrades relics whose counters reach thresholds, and
 * rebuilds GC.listBattleReward before calling InitBattleResult. In battle, OnUnitAction sends a
 * skill to trap, attack, heal or buff handling. OnBuffActive resolves one tick of a stacked buff
 * and then removes a stack. All healing goes through the single-unit OnUnitHeal, which applies it
 * as negative damage. The lookup helpers find areas by position, and CreateHero spawns heroes with
 * their entry buffs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class pageDefence : UIMgr
{
    /// <summary>
    /// Reads this battle's totals (kill lists, nBattleGold, uBattleSoul, eBattleKind), so they must
    /// still hold this battle's values when it is called. It sets bEnterNight, clears
    /// listDeadMonster and GC.listBattleReward, and calls InitBattleResult only after the new
    /// reward list is complete.
    /// </summary>
    public void SetNight()
    {
        bInitBattleReward = false;
        bEnterDay = false;
        itemBuffDesc.gameObject.SetActive(false);
        // The seedling counter rises only while bEnterWorldTreeSeed is false, and this method only
        // ever sets that flag to true. In rush mode one night counts as 10.
        if (bEnterWorldTreeSeed == false && bHaveWorldSeedling == true)
        {
            int add = 1;
            if(GC.current.eBattleMode == CC.BattleMode.eRush)
            {
                add = 10;
            }
            GC.AddInt(CC.ValueKey.eEnterWorldTreeSeeding, add);
            bEnterWorldTreeSeed = true;
        }

        if (GC.CheckDifficult(37) == true) // 단련
        {
            GC.AddInt(CC.ValueKey.eFatigue, 1);
        }
        // Reseeds the eBattleReward random key before the relic and boss reward rolls further
        // down.
        GC.SetRandomSeed(CC.RandomKey.eBattleReward);
        // Stops any coroutine still held in crSetNight before the night UI is set up again.
        if (crSetNight != null)
        {
            StopCoroutine(crSetNight);
        }
        imgGameSpeedFrame.gameObject.SetActive(false);
        goBattleZoom.SetActive(false);

        GoVictory.SetActive(false);

        for (int i = 0; i < listBuffText.Count; i++)
        {
            listBuffText[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < listBattleText.Count; i++)
        {
            listBattleText[i].gameObject.SetActive(false);
        }


        // Stores MWUnit's HP rate before the relic heals below, which are applied by rate through
        // GC.
        GC.SetMWHPRate(MWUnit.fHpRate);
        bEnterNight = true;

        if (GC.CheckRelic(CC.RelicKey.eFancyBed) == true)
        {
            GC.HealMawangByRate(GC.GetRelicValue01(CC.RelicKey.eFancyBed));
        }
        if (GC.CheckRelic(CC.RelicKey.eHealBattleEndByMana) == true)
        {
            // The heal rate scales with whole mana. fMana 7.9 floors to 7, and with a relic value
            // of 0.02 the rate is 0.14. This runs before the mana reset below, which would
            // otherwise leave it at 0.
            GC.HealMawangByRate(Mathf.FloorToInt((float)GC.fMana) * GC.GetRelicValue01(CC.RelicKey.eHealBattleEndByMana));
        }
        if (GC.CheckRelic(CC.RelicKey.eKeepMana) == false)
        {
            GC.fMana = 0;
        }


        // Dead monsters go back into listAllUnit marked eDead, skipping any already there, so the
        // unit-count check and RefreshBatchMonster below see them.
        for (int i = 0; i < listDeadMonster.Count; i++)
        {
            if (listAllUnit.Contains(listDeadMonster[i]) == false)
            {
                listDeadMonster[i].eState = Unit.State.eDead;
                listAllUnit.Add(listDeadMonster[i]);
            }
        }

        // Streak counter: it grows by one for each battle with no monster deaths and resets to 0
        // otherwise.
        if (listDeadMonster.Count == 0)
            GC.AddLog(CC.LogKey.eMonNoDieAlive, 1);
        else
            GC.SetLog(CC.LogKey.eMonNoDieAlive, 0);

        bool isSpecialHero = false;
        nBattleExp = 0;
        // Each kill gives 1 base experience, or 2 for an eHeroSpecial unit. Three normal kills and
        // one special kill make 5.
        for (int i = 0; i < listKill.Count; i++)
        {
            isSpecialHero = BData.GetUnit(listKill[i].sID).eUnitType == CC.UnitType.eHeroSpecial;
            nBattleExp += (isSpecialHero == true ? 2 : 1);
        }

        // The base is scaled by (1 - difficulty 13 value), fHeroBonus and the two exp-down reduce
        // factors, then rounded. For example, 5 * 0.8 * 1.5 * 1 * 1 = 6. Math.Round rounds halves
        // to even, so 2.5 becomes 2.
        nBattleExp = (int)Math.Round(nBattleExp * (1f - GC.GetDifficultValue(13 /*에고*/)) * fHeroBonus * GC.GetReduceMultiply(BData.GetHeroUpgradeCardValue1(CC.HeroUpgradeKey.eHUBattleExpDown1), GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUBattleExpDown1)) * GC.GetReduceMultiply(BData.GetHeroUpgradeCardValue1(CC.HeroUpgradeKey.eHUBattleExpDown2), GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUBattleExpDown2)));

        if (GC.current.eBattleMode == CC.BattleMode.eRush)
        {
            nBattleExp *= GC.RUSHMODE_BATTLE_EXP_BONUS;
        }
        // Derived after the rush bonus and truncated rather than rounded. With nBattleExp 6 and
        // fBattleUnitExpBonus 0.5 the result is (int)(6 * 1.5 * 5) = 45.
        nBattleUnitExp = (int)(nBattleExp * (1f + GC.fBattleUnitExpBonus) * 5f);

        // Called once both values have their final amount for this method.
        nBattleExp.RandomizeCryptoKey();
        nBattleUnitExp.RandomizeCryptoKey();

        // Each GC.nRefDay gets at most one entry, and an existing key is kept, not overwritten.
        // The weight grows 1% per day: 4 heroes with fHeroBonus 1 on day 30 give 4 * 1.3 = 5.2.
        float day = GC.nDay;
        if (listKilledHero.Count > 0 && GC.current.dictNormalKill.ContainsKey((int)GC.nRefDay) == false)
        {
            GC.current.dictNormalKill.Add((int)GC.nRefDay, listKilledHero.Count * fHeroBonus * (1 + day * (float)0.01));
        }
        if (listKilledElite.Count > 0 && GC.current.dictEliteKill.ContainsKey((int)GC.nRefDay) == false)
        {
            GC.current.dictEliteKill.Add((int)GC.nRefDay, listKilledElite.Count * fHeroBonus * (1 + day * (float)0.01));
        }
        if (listKilledBoss.Count > 0)
        {
            // Boss kills round up: 1 boss with fHeroBonus 1.5 adds 2.
            GC.AddLong(CC.ValueKey.eBossBattle, Mathf.CeilToInt(listKilledBoss.Count * fHeroBonus));
        }

        // Exactly one unit in listAllUnit, counted after the dead were merged above, extends the
        // eMonNoBatchDays streak. Any other count resets it.
        if (listAllUnit.Count == 1)
            GC.AddLog(CC.LogKey.eMonNoBatchDays, 1);
        else
            GC.SetLog(CC.LogKey.eMonNoBatchDays, 0);

        // Cleared only after the merge, the log and the kill steps that read it.
        listDeadMonster.Clear();

        RefreshBatchMonster();



        // Every area in dictArea has its disuse count lowered by one each night. No lower bound is
        // applied here.
        List<long> listArea = new List<long>(dictArea.Keys);
        for (int i = 0; i < listArea.Count; i++)
        {
            GC.SetAreaDisuseTimes(listArea[i], GC.GetPlayerAreaData(listArea[i]).nDisuseTimes - 1);
        }

        // Rebuilt from scratch each night. Entries are added below, and the result screen is
        // initialised at the end.
        GC.listBattleReward.Clear();

        // The soul bonus adds on top and truncates: 100 soul with fSoulBonus 0.25 becomes 125.
        uBattleSoul += (long)((long)uBattleSoul * GC.fSoulBonus);

        // Rush multipliers apply after the soul bonus and before the world and book gold
        // modifiers.
        if(GC.current.eBattleMode == CC.BattleMode.eRush)
        {
            nBattleGold *= GC.RUSHMODE_BONUS_GOLD;
            uBattleSoul *= GC.RUSHMODE_BONUS_SOUL;
        }

        // eZeroBattleGold takes precedence when both world flags are set.
        if (GC.CheckPlayerWorld(CC.WorldKey.eZeroBattleGold))
        {
            nBattleGold = 0;
        }
        else if (GC.CheckPlayerWorld(CC.WorldKey.eDoubleBattleGold))
        {
            nBattleGold *= 2;
        }

        // 세계책
        if (nBattleGold > 0)
        {
            // The book bonus is added only when the book is read, then both gold-down factors
            // apply and the cast truncates. For example, 50 * 1.2 * 0.9 = 54. Gold is checked
            // again because truncation can bring it to 0, and then no gold reward entry is added.
            nBattleGold = (int)(nBattleGold * (1f + (GC.isBookRead(CC.BookKey.eDistriRevolution) ? GC.GetBookReadValue(CC.BookKey.eDistriRevolution) : 0f)) * GC.GetReduceMultiply(BData.GetHeroUpgradeCardValue1(CC.HeroUpgradeKey.eHUBattleGoldDown1), GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUBattleGoldDown1)) * GC.GetReduceMultiply(BData.GetHeroUpgradeCardValue1(CC.HeroUpgradeKey.eHUBattleGoldDown2), GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUBattleGoldDown2)));
            if (nBattleGold > 0)
                GC.listBattleReward.Add(CC.ItemType.eGold);
        }
        // Soul also feeds the running eHarvestSoul total, and the dragon egg relic changes form
        // once that total reaches the relic's threshold.
        if (uBattleSoul > 0)
        {
            GC.listBattleReward.Add(CC.ItemType.eSoul);
            GC.AddLong(CC.ValueKey.eHarvestSoul, uBattleSoul);

            if (GC.CheckRelic(CC.RelicKey.eFallenDragonEgg) == true && GC.GetLong(CC.ValueKey.eHarvestSoul) >= GC.GetRelicValue01ToInt(CC.RelicKey.eFallenDragonEgg))
            {
                GC.OnChangeRelic(CC.RelicKey.eFallenDragonEgg, CC.RelicKey.eFallenDragon);
            }
        }


        // The gene relics form a chain. Each upgrade subtracts its threshold from
        // eKillHeroForGene, so a large count can pass both stages in one call if the remainder
        // still reaches RELIC_UPGRADEGENE_MAX.
        if(GC.CheckRelic(CC.RelicKey.eIncompleteGene) == true && GC.GetLong(CC.ValueKey.eKillHeroForGene) >= GC.RELIC_INCOMPLETEGENE_MAX)
        {
            GC.OnChangeRelic(CC.RelicKey.eIncompleteGene, CC.RelicKey.eUpgradeGene);
            GC.SetLong(CC.ValueKey.eKillHeroForGene , GC.GetLong(CC.ValueKey.eKillHeroForGene) - GC.RELIC_INCOMPLETEGENE_MAX);
        }

        if (GC.CheckRelic(CC.RelicKey.eUpgradeGene) == true && GC.GetLong(CC.ValueKey.eKillHeroForGene) >= GC.RELIC_UPGRADEGENE_MAX)
        {
            GC.OnChangeRelic(CC.RelicKey.eUpgradeGene, CC.RelicKey.eCompleteGene);
            GC.SetLong(CC.ValueKey.eKillHeroForGene, GC.GetLong(CC.ValueKey.eKillHeroForGene) - GC.RELIC_UPGRADEGENE_MAX);
        }

        // Ascetic tokens are checked in order, and each one spends its threshold from
        // eKillHeroByMW. Several can be granted in one night if the count covers them. The fourth
        // removes the mark and zeroes the counter, which ends the chain.
        if (GC.CheckRelic(CC.RelicKey.eAsceticMark) == true && GC.CheckRelic(CC.RelicKey.eAsceticToken1) == false && GC.GetLong(CC.ValueKey.eKillHeroByMW) >= GC.RELIC_ASCETICTOkEN1_MAX)
        {
            GC.AddRelic(CC.RelicKey.eAsceticToken1);
            GC.SetLong(CC.ValueKey.eKillHeroByMW, GC.GetLong(CC.ValueKey.eKillHeroByMW) - GC.RELIC_ASCETICTOkEN1_MAX);
        }
        if (GC.CheckRelic(CC.RelicKey.eAsceticMark) == true && GC.CheckRelic(CC.RelicKey.eAsceticToken2) == false && GC.GetLong(CC.ValueKey.eKillHeroByMW) >= GC.RELIC_ASCETICTOkEN2_MAX)
        {
            GC.AddRelic(CC.RelicKey.eAsceticToken2);
            GC.SetLong(CC.ValueKey.eKillHeroByMW, GC.GetLong(CC.ValueKey.eKillHeroByMW) - GC.RELIC_ASCETICTOkEN2_MAX);
        }
        if (GC.CheckRelic(CC.RelicKey.eAsceticMark) == true && GC.CheckRelic(CC.RelicKey.eAsceticToken3) == false && GC.GetLong(CC.ValueKey.eKillHeroByMW) >= GC.RELIC_ASCETICTOkEN3_MAX)
        {
            GC.AddRelic(CC.RelicKey.eAsceticToken3);
            GC.SetLong(CC.ValueKey.eKillHeroByMW, GC.GetLong(CC.ValueKey.eKillHeroByMW) - GC.RELIC_ASCETICTOkEN3_MAX);
        }
        if (GC.CheckRelic(CC.RelicKey.eAsceticMark) == true && GC.CheckRelic(CC.RelicKey.eAsceticToken4) == false && GC.GetLong(CC.ValueKey.eKillHeroByMW) >= GC.RELIC_ASCETICTOkEN4_MAX)
        {
            GC.AddRelic(CC.RelicKey.eAsceticToken4);
            GC.RemoveRelic(CC.RelicKey.eAsceticMark);
            GC.SetLong(CC.ValueKey.eKillHeroByMW, 0);
        }
        // Unlike the gene and ascetic checks, this counter is not reduced when the relic changes.
        if (GC.CheckRelic(CC.RelicKey.eShadowMark) == true && GC.GetLong(CC.ValueKey.eKillStateVulnerableHero) >= GC.RELIC_KILLSTATEVULNERABLEHERO_MAX)
        {
            GC.OnChangeRelic(CC.RelicKey.eShadowMark, CC.RelicKey.eShiningShadowMark);
        }


        // 그만탐색했을 경우 보상
        if(GC.GetInt(CC.ValueKey.eEnterWorldTreeSeeding) >= GC.ROOM_WORLDTREE_SEEDING_NO_ENTER)
        {
            // Converts the first eWorldSeedling blueprint into a world tree, clearing its
            // succession flag, placed monsters and room component, then refreshes the dungeon. The
            // break limits this to one room per night.
            List<CC.PlayerAreaData> listBluePrint = GC.GetBluePrintList(true);
            for(int i = 0; i < listBluePrint.Count; i++)
            {
                if(listBluePrint[i].eRoomID == CC.RoomKey.eWorldSeedling)
                {
                    listBluePrint[i].eRoomID = CC.RoomKey.eWorldTree;
                    listBluePrint[i].isSuccession = false;
                    listBluePrint[i].listBatchMonster = new List<long>();
                    listBluePrint[i].dataRoomComponent = new CC.PlayerRoomComponentData();
                    GC.AddItemLog(CC.ItemType.eRoom, CC.RoomKey.eWorldTree);

                    SetMessageBox(CC.ItemType.eRoom, BData.GetRoom(CC.RoomKey.eWorldTree).strName, "get");
                    RefreshDungeon(false);
                    break;
                }
            }
            
        }

        // 전투 보상
        GC.listBattleReward.Add(CC.ItemType.eBattleReward);
        // Every battle gets one eBattleReward. A special battle adds relics unless difficulty 19
        // is active and the roll falls at or below its value. Rush mode gives bunches instead of
        // single relics, and the black box roll can add a second of either.
        if (eBattleKind.Equals(CC.TaskKey.eSpecialBattle) == true)
        {
            if(GC.CheckDifficult(19 /*겨우*/) == false || GC.GetRandom(0f, 1f) > GC.GetDifficultValue(19))
            {
                if (GC.current.eBattleMode != CC.BattleMode.eRush)
                {
                    GC.listBattleReward.Add(CC.ItemType.eRelicOne);
                    if (GC.CheckRelic(CC.RelicKey.eBlackBox) && GC.GetRandom(0f, 1f) < GC.GetRelicValue01(CC.RelicKey.eBlackBox))
                    {
                        GC.listBattleReward.Add(CC.ItemType.eRelicOne);
                    }
                }
                else
                {
                    GC.listBattleReward.Add(CC.ItemType.eRelicBunch);
                    if (GC.CheckRelic(CC.RelicKey.eBlackBox) && GC.GetRandom(0f, 1f) < GC.GetRelicValue01(CC.RelicKey.eBlackBox))
                    {
                        GC.listBattleReward.Add(CC.ItemType.eRelicBunch);
                    }
                }
            }

            GC.nSpecialBattle++;
        }
        else if(eBattleKind.Equals(CC.TaskKey.eBossBattle) == true)
        {
            // A relic value of 0 grants nothing. With 0.3, a roll below 0.3 adds a second
            // eBattleReward. Boss battles always add eRareRelics.
            float futureTreasure = GC.GetRelicValue01(CC.RelicKey.eUnknowRelic20);
            float random = GC.GetRandom(0f, 1f);
            if(futureTreasure > 0 && futureTreasure > random)
            {
                GC.listBattleReward.Add(CC.ItemType.eBattleReward);
            }

            GC.listBattleReward.Add(CC.ItemType.eRareRelics);
        }
        else if(eBattleKind.Equals(CC.TaskKey.eGeneralBattle) == true)
        {
            GC.nGeneralBattle++;
        }

        // Keeps the best single-hit damage as a running maximum.
        if(GC.GetDouble(CC.ValueKey.eOneAtkDamage) < GC.fHighestDmg)
        {
            GC.SetDouble(CC.ValueKey.eOneAtkDamage, GC.fHighestDmg);
        }

        GC.CompleteQuest(CC.QuestType.eMaxDebuffCount);
        GC.CompleteQuest(CC.QuestType.eHighestDamage);
        // Completed only while its step is still 0.
        if (GC.GetPlayerQuestCompleteStep(CC.QuestType.eOneMonsterAccRage) == 0)
            GC.CompleteQuest(CC.QuestType.eOneMonsterAccRage);

        // Runs after the reward list is final.
        InitBattleResult();

        btnTopBarActionCard.interactable = true;
        btnTopBarDungeon.interactable = true;
        this.AlertBox.gameObject.SetActive(false);

        // Applies only if bMWRoomEnter stayed false. The log is added only while the quest is
        // still possible, which is checked before CompleteQuest runs.
        if (bMWRoomEnter == false)
        {
            if (GC.PossibleQuest(CC.QuestType.ePerfectGame))
                GC.AddLog(CC.LogKey.eNoMWRoomEnter, 1);
            GC.CompleteQuest(CC.QuestType.ePerfectGame);
        }
    }

    /// <summary>
    /// Finds the area on the other side of a passage. dictAreaByInout maps a position to the
    /// indices of the areas sharing it, and the first index that differs from uAreaIdx wins.
    /// Returns null if the position is unknown or lists only uAreaIdx.
    /// </summary>
    public Area GetNextArea(long uAreaIdx, Vector2 vNowPosi)
    {
        Area area = null;

        if (dictAreaByInout.ContainsKey(vNowPosi) == true)
        {
            List<long> listTmp = dictAreaByInout[vNowPosi];
            for (int i = 0; i < listTmp.Count; i++)
            {
                if (listTmp[i] != uAreaIdx)
                {
                    area = dictArea[listTmp[i]];
                    break;
                }
            }
        }

        return area;
    }

    /// <summary>
    /// Dictionary lookup uses exact Vector2 equality, so only the precise centre matches; any other
    /// position returns null.
    /// </summary>
    public Area GetAreaByCenter(Vector2 vCenter)
    {
        if (dictAreaByCenter.ContainsKey(vCenter) == true)
        {
            return dictAreaByCenter[vCenter];
        }

        return null;
    }

    /// <summary>
    /// Spawns a hero from the prefab under HeroGrp in a random start area and logs it. It shows the
    /// goddess alert, or the boss alert if it is not a goddess. It then applies goddess,
    /// upgrade-card and dungeon-visit buffs, plus each entry debuff whose GC count is positive.
    /// nCreateHeroListIdx advances once per call.
    /// </summary>
    void CreateHero(short _sHeroID, bool _bBoss = false)
    {
        short sHeroID = _sHeroID;
        GC.AddItemLog(CC.ItemType.eHero, sHeroID);
        bool isBoss = _bBoss;

        GameObject goTmp = Instantiate(ResourceMgr.GetEtcPrefab(HeroPrefabName));
        goTmp.transform.SetParent(HeroGrp);
        goTmp.transform.localPosition = Vector2.zero;
        goTmp.transform.localScale = Vector2.one;
        // Setting a component's name renames its GameObject, so the spawned object is named
        // HeroTag.
        goTmp.transform.GetComponent<Hero>().name = HeroTag;


        if (BData.GetUnit(sHeroID).eUnitType == CC.UnitType.eHeroGoddess)
        {
            this.BossAlertBox.InitAlert(BData.GetStrings("ui_goddess_appear"), string.Empty, false);
        }
        else if(isBoss == true)
        {
            this.BossAlertBox.InitAlert(BData.GetStrings("UI0062"), string.Empty, false);
        }


        Unit heroTmp = goTmp.transform.GetComponent<Hero>();
        heroTmp.SetUnit(sHeroID, 0, BData.GetUnit(sHeroID).byGrade, listStartArea[GC.GetRandom(0, listStartArea.Count)], -1, false, isBoss);
        AddGoddessToHero(heroTmp);
        SetHeroUpgradeCard(heroTmp);
        heroTmp.AddBuff(dictDungeonVisitBuff);
        if (GC.nHeroFearOnEnter > 0)
            heroTmp.AddBuff(CC.BuffKey.eFear, GC.nHeroFearOnEnter);

        if (GC.nHeroWeakOnEnter > 0)
            heroTmp.AddBuff(CC.BuffKey.eWeak, GC.nHeroWeakOnEnter);

        if (GC.nHeroDazeOnEnter > 0)
            heroTmp.AddBuff(CC.BuffKey.eDaze, GC.nHeroDazeOnEnter);

        if (GC.nHeroPoisonOnEnter > 0)
            heroTmp.AddBuff(CC.BuffKey.ePoison, GC.nHeroPoisonOnEnter);

        if (GC.nHeroCorruptOnEnter > 0)
            heroTmp.AddBuff(CC.BuffKey.eCorrupt, GC.nHeroCorruptOnEnter);

        if (GC.nHeroVunerableOnEnter > 0)
            heroTmp.AddBuff(CC.BuffKey.eVulnerable, GC.nHeroVunerableOnEnter);

        nCreateHeroListIdx++;
    }

    /// <summary>
    /// Damage is computed in two steps: the attacker computes outgoing damage against pHit, then
    /// pHit reduces it as monster-sourced damage. The value is returned, not applied.
    /// </summary>
    public double CalcGiveNTakeDamage(Unit pAtk, Unit pHit, CC.SkillKey eSkill, bool bArea)
    {
        double fDamage = pAtk.CalcGiveDamage(eSkill, pHit);
        return pHit.CalcTakeDamage(fDamage, eSkill, bArea, CC.DamageSource.eMonster);
    }

    /// <summary>
    /// Targets are affected only if the unit stands in a room; otherwise nothing is applied, but
    /// the charge is still used. With fDamage 10, fAtkFac 0.5 and attack 40, each target takes 30.
    /// Heal works the same way, and every target also receives the skill's buff.
    /// </summary>
    public void OnActiveSkill(Unit unit, CC.SkillKey eSkill)
    {
        if (unit.isDead == true) return;

        CC.SkillData skillDataTmp = BData.GetSkill(eSkill);

        // 현재 방에 발동
        if (unit.nowArea != null && unit.nowArea.scRoom != null)
        {
            if (eSkill.Equals(CC.SkillKey.eFallenThief) == true)
            {
                // Heals the caster by a share of missing HP: max 100, current 40 and value 0.5
                // give 30 before heal modifiers.
                OnUnitHeal(unit, (unit.fFixMaxHP - unit.fCurrentHP) * unit.GetSkillValue01(CC.SkillKey.eFallenThief), unit, eSkill);
            }


            List<Unit> targetList = new List<Unit>();

            targetList.AddRange(GetTarget(unit.nowArea.uAreaUID, unit.isHero, skillDataTmp.eTarget, 1, unit, unit, true));

            for (int i = 0; i < targetList.Count; i++)
            {
                if (skillDataTmp.fDamage > 0)
                {
                    targetList[i].SetDamage(skillDataTmp.fDamage + skillDataTmp.fAtkFac * unit.fFixAtk, false, CC.DamageSource.eSkill, unit);
                }
                if (skillDataTmp.fHeal > 0)
                {
                    OnUnitHeal(targetList[i], skillDataTmp.fHeal + skillDataTmp.fAtkFac * unit.fFixAtk);
                }
                targetList[i].AddBuff(skillDataTmp.eID, unit);
            }
        }
        unit.UseSkillCharge(eSkill);
    }

    /// <summary>
    /// The stack count is the effect strength, and relics can raise it. The switch applies the
    /// effect, and one stack is removed at the end unless a case cleared bReduceBuff or returned
    /// early. Buffs without a case still lose a stack.
    /// </summary>
    public void OnBuffActive(Unit unit, CC.BuffKey eBuff)
    {
        if (unit == null) return;

        double narg = unit.GetBuffStack(eBuff);

        if (narg <= 0) return;

        if (GC.CheckRelic(CC.RelicKey.ePoisonWithBurnDmg) == true && eBuff.Equals(CC.BuffKey.ePoison) == true)
        {
            // Burn stacks add to poison: 10 poison plus 0.5 * 6 burn gives 13.
            narg += Math.Round(GC.GetRelicValue01(CC.RelicKey.ePoisonWithBurnDmg) * unit.GetBuffStack(CC.BuffKey.eBurn));
        }

        if (GC.CheckRelic(CC.RelicKey.eCorpsebombWithBurn) == true && eBuff.Equals(CC.BuffKey.eCorpsebomb) == true)
        {
            narg += Math.Round(GC.GetRelicValue01(CC.RelicKey.eCorpsebombWithBurn) * unit.GetBuffStack(CC.BuffKey.eBurn));
        }


        if (GC.CheckRelic(CC.RelicKey.eDoubleVamp) == true && eBuff.Equals(CC.BuffKey.eVamp) == true)
        {
            // Doubles the strength, not the stacks; the single stack removed at the end is
            // unchanged.
            narg += narg;
        }


        double fCurrentHPOrg = 0;
        double fHealResult = 0;
        bool bReduceBuff = true;

        switch (eBuff)
        {
            case CC.BuffKey.eRegen:
                {
                    fCurrentHPOrg = unit.fCurrentHP;

                    double fRegen = narg;
                    // Monster regen bonus: 10 regen with a 0.2 bonus requests 12 before
                    // OnUnitHeal's modifiers.
                    if (unit.isMonster && GC.fRegenBonus > 0)
                    {
                        fRegen *= 1f + GC.fRegenBonus;
                    }

                    OnUnitHeal(unit, fRegen, unit);
                    // Measured as HP actually gained, so a unit already at full HP gets 0 for the
                    // armor and rage conversions.
                    fHealResult = unit.fCurrentHP - fCurrentHPOrg;

                    if (unit.isHero == false)
                    {
                        if (GC.CheckRelic(CC.RelicKey.eRegenToArmor) == true)
                        {
                            unit.AddBuff(CC.BuffKey.eArmor, Math.Round(fHealResult * GC.GetRelicValue01(CC.RelicKey.eRegenToArmor)), false, false);
                        }

                        if (GC.CheckRelic(CC.RelicKey.eRegenToRage) == true)
                        {
                            unit.AddBuff(CC.BuffKey.eRage, Math.Round(fHealResult * GC.GetRelicValue01(CC.RelicKey.eRegenToRage)), false, false);
                        }

                        if(GC.fRegenRemoveDebuff > 0)
                        {
                            if(UnityEngine.Random.Range(0f, 1f) < GC.fRegenRemoveDebuff)
                            {
                                unit.RemoveRandomDebuff();
                            }
                        }
                    }

                    break;
                }
            case CC.BuffKey.eVamp:
                {
                    fCurrentHPOrg = unit.fCurrentHP;

                    // A full-HP MW with this flag keeps its vamp stack. HP is checked before the
                    // heal.
                    if (unit.isMW
                        && GC.bMWPreventReduceVampOnFullHP == true
                        && fCurrentHPOrg >= unit.fFixMaxHP)
                    {
                        bReduceBuff = false;
                    }

                    double healAmount = narg;
                    // Part of the heal becomes armor: 10 vamp at 0.3 gives 3 armor and heals 7.
                    if(GC.fVampHealToArmor > 0)
                    {
                        double armorAmount = healAmount * GC.fVampHealToArmor;
                        healAmount -= armorAmount;
                        unit.AddBuff(CC.BuffKey.eArmor, armorAmount, false, false);
                    }

                    OnUnitHeal(unit, healAmount, unit);

                    fHealResult = unit.fCurrentHP - fCurrentHPOrg;

                    if (fHealResult > 0)
                    {
                        if (unit.isMW && GC.nMWVampAddHate > 0)
                        {
                            MWUnit.AddBuff(CC.BuffKey.eHate, GC.nMWVampAddHate);
                        }

                        if (unit.isMW && unit.isHero == false && GC.CheckMWRebirth(CC.MWRebirthKey.eElizabethVampRage) == true)
                        {
                            unit.AddBuff(CC.BuffKey.eRage, fHealResult, true, false);
                        }

                        if (unit.isMW && GC.CheckMWRebirth(CC.MWRebirthKey.eElizabethVampArmor) == true)
                        {
                            unit.AddBuff(CC.BuffKey.eArmor, fHealResult * GC.GetMWRebirthValue(CC.MWRebirthKey.eElizabethVampArmor), false, false);
                        }
                    }

                    if(unit.isHero == false)
                    {
                        // Overheal is the requested amount minus the HP gained. For example, 7
                        // requested, 2 gained and a rate of 0.5 add 2.5 regen.
                        if (GC.fVampOverHealToRegen > 0 && healAmount - fHealResult > 0)
                        {
                            unit.AddBuff(CC.BuffKey.eRegen, (healAmount - fHealResult) * GC.fVampOverHealToRegen, false, false);
                        }

                        if(bReduceBuff == true && GC.fPreventReduceVampChance > 0 && UnityEngine.Random.Range(0f, 1f) < GC.fPreventReduceVampChance)
                        {
                            bReduceBuff = false;
                        }
                    }

                    break;
                }
            case CC.BuffKey.ePoison:
                {
                    // Poison passes through the unit's own damage reduction, then a hero or
                    // monster multiplier from GC.
                    unit.SetDamage(unit.CalcTakeDamage(narg, CC.SkillKey.eNone, false, CC.DamageSource.eBuff) * (unit.isHero ? GC.fPoisonHeroDamage : GC.fPoisonMonDamage), false, CC.DamageSource.eBuff);

                    if (GC.CheckRelic(CC.RelicKey.eRafflesia) == true && unit.isHero == true)
                    {
                        unit.AddBuff(CC.BuffKey.eCorrupt, GC.GetRelicValue01(CC.RelicKey.eRafflesia));
                    }

                    if (unit.isHero && GC.fPreventPoisonReduce > 0 && UnityEngine.Random.Range(0f, 1f) < GC.fPreventPoisonReduce)
                    {
                        bReduceBuff = false;
                    }
                    break;
                }
            case CC.BuffKey.eCorpsebomb:
                {
                    // Returns before the stack reduction, so the bomb keeps its stacks while the
                    // unit has no area.
                    if (unit.nowArea == null) return;

                    double argEx = narg;

                    bool bDeadManCityBook = GC.isBookRead(CC.BookKey.eDeadManCity);

                    if (unit.isHero && GC.fCorpsebombEfficiency > 0)
                    {
                        argEx *= (1f + GC.fCorpsebombEfficiency);
                    }

                    // Only one spread path runs. The hero chance damages every unit in
                    // listAllHero, the rebirth effect damages adjacent units, and otherwise the
                    // room damages one side.
                    if (unit.isHero && GC.fCorpsebombExpandChanceToNearArea > 0 && UnityEngine.Random.Range(0f, 1f) < GC.fCorpsebombExpandChanceToNearArea)
                    {
                        List<Unit> targetList = new List<Unit>();
                        targetList.AddRange(listAllHero);

                        for (int i = 0; i < targetList.Count; i++)
                        {
                            targetList[i].SetDamage(targetList[i].CalcTakeDamage(argEx, CC.SkillKey.eNone, true, CC.DamageSource.eBuff), false, CC.DamageSource.eBuff);
                            if (bDeadManCityBook == true)
                            {
                                targetList[i].AddBuffByBook(CC.BookKey.eDeadManCity);
                            }
                        }
                    }
                    else if (GC.CheckMWRebirth(CC.MWRebirthKey.eRebeccaCorpsebombExpand) == true)
                    {
                        List<Unit> targetList = new List<Unit>();
                        targetList.AddRange(GetAdjacentUnit(unit.nowArea.uAreaUID, unit.isHero));
                        for (int i = 0; i < targetList.Count; i++)
                        {
                            targetList[i].SetDamage(targetList[i].CalcTakeDamage(argEx, CC.SkillKey.eNone, true, CC.DamageSource.eBuff), false, CC.DamageSource.eBuff);
                            if (bDeadManCityBook == true)
                            {
                                targetList[i].AddBuffByBook(CC.BookKey.eDeadManCity);
                            }
                        }
                    }
                    else if (unit.nowArea.scRoom != null)
                    {
                        unit.nowArea.scRoom.GiveDamageToSide(unit.isHero, argEx, bDeadManCityBook);
                    }
                    break;
                }
        }
        // Reached by every case that did not return. Only vamp and poison can skip the stack
        // reduction.
        if (bReduceBuff == false) return;

        unit.ReduceBuff(eBuff, 1, true);
    }

    /// <summary>
    /// Runs one turn: OnStartAction, then the skill resolves unless the unit is stunned or is
    /// entangled while attacking. After that, lastDealTarget is reset and OnUnitEndAction runs.
    /// OnAttack follows only for damaging skills.
    /// </summary>
    public void OnUnitAction(Unit unit, CC.SkillKey eSkill)
    {
        if (unit.isDead == true) return;

        unit.OnStartAction();

        CC.SkillData skillDataTmp = BData.GetSkill(eSkill);

        bool bNormalAtk = false;

        // Trap targeting is checked first, so a trap skill with nonzero fDamage still goes to
        // OnSkillTrap.
        bool bSkillTrap = (skillDataTmp.eTarget == CC.TargetFindType.eNearTrap || skillDataTmp.eTarget == CC.TargetFindType.eDungeonTrap);

        if (unit.CheckBuff(CC.BuffKey.eStun) == true)
        {
            ShowUnitStateText(StunMsg, unit.transform.position);
        }
        else if(unit.CheckBuff(CC.BuffKey.eEntangle) == true && eSkill == CC.SkillKey.eAttack)
        {
            ShowUnitStateText(EntangleMsg, unit.transform.position);
        }
        else
        {
            // Skill names are shown only for language option 2 with buff text enabled; plain
            // attacks never show them.
            if (eSkill != CC.SkillKey.eAttack && GC.option.nLanguage == 2 && GC.option.bShowBuffText == true)
                ShowUnitActionText(skillDataTmp.strName, unit.transform.position);

            // 접근 스킬
            if (bSkillTrap == true)
            {
                OnSkillTrap(unit, eSkill);
            }
            // 공격
            else if (skillDataTmp.fDamage != 0)
            {
                OnSkillAttack(unit, eSkill);
                bNormalAtk = true;
            }
            // 회복
            else if (skillDataTmp.fHeal != 0)
            {
                OnSkillHeal(unit, eSkill);
            }
            // 버프
            else
            {
                OnSkillBuff(unit, eSkill);
            }

            // These two skills pull the unit out of its battle room if it is in one with a room
            // type.
            if (eSkill.Equals(CC.SkillKey.eInvisibility) == true || eSkill.Equals(CC.SkillKey.eSurvivalInstinct) == true)
            {
                if (unit.nowArea != null && unit.nowArea.scRoom != null && unit.nowArea.scRoom.eRoom != CC.RoomKey.eNone)
                    OnUnitBattleLeave(unit, unit.nowArea.uAreaUID);
            }

            if (string.IsNullOrEmpty(skillDataTmp.strSound) == false)
                UIMgr.PlaySoundOneShot(skillDataTmp.strSound);

            if (unit.isDead == false)
                unit.SetAttackMotion(true);
        }

        unit.lastDealTarget = null;

        unit.OnUnitEndAction();

        if (bNormalAtk == true)
        {
            unit.OnAttack();
        }

        // Runs for every non-hero after each action, even a stunned one. A unit with 80 HP and a
        // value of 0.05 loses 4.
        if(GC.CheckGoddess(CC.GoddessType.eGoddessDeepPoison) == true && unit.isHero == false)
        {
            unit.SetDamage(unit.fCurrentHP * GC.GetGoddessValue01(CC.GoddessType.eGoddessDeepPoison));
        }
    }

    /// <summary>
    /// The same base heal goes to each unit, with caster and target modifiers applied per unit.
    /// </summary>
    public void OnUnitHeal(System.Collections.Generic.List<Unit> list, double fHeal, Unit caster = null, CC.SkillKey eSkill = CC.SkillKey.eNone)
    {
        for (int i = 0; i < list.Count; i++)
        {
            OnUnitHeal(list[i], fHeal, caster, eSkill);
        }
    }

    /// <summary>
    /// Caster modifiers apply first and then the target's. Without a caster, only the target's
    /// apply. The heal lands as negative eHeal damage through SetDamage.
    /// </summary>
    public void OnUnitHeal(Unit unit, double fHeal, Unit caster = null, CC.SkillKey eSkill = CC.SkillKey.eNone)
    {
        if (caster != null)
            fHeal = caster.CalcGiveHeal(fHeal, eSkill);

        fHeal = unit.CalcTakeHeal(fHeal);

        switch (eSkill)
        {
            case CC.SkillKey.eSaint:
                // Armor is based on missing HP before the heal: max 100, current 60 and value 0.5
                // give ceil(20) = 20 armor.
                if (unit.fCurrentHP < unit.fFixMaxHP)
                {
                    double fOver = Math.Ceiling((unit.fFixMaxHP - unit.fCurrentHP) * BData.GetSkill(CC.SkillKey.eSaint).fValue01);
                    unit.AddBuff(CC.BuffKey.eArmor, fOver, false, false);
                }
                break;
            case CC.SkillKey.eFallenSaint:
                // Adds the final heal amount as both rage and regen stacks.
                unit.AddBuff(CC.BuffKey.eRage, fHeal, false);
                unit.AddBuff(CC.BuffKey.eRegen, fHeal, false);
                break;
        }

        unit.SetDamage(-fHeal, false, CC.DamageSource.eHeal, caster);
    }
}
