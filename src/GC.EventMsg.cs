/*
 * Static helpers that read the shared game state held in current, other static fields and BData
 * lookup tables. GetPt turns a string key into one tally or score, such as kills, days, built
 * rooms, started events, upgrade bonuses or boss clear points. ConvertEventMsg formats an event
 * command's raw value, and ConvertEventMsgAndColor puts that text into the command's message
 * template and wraps it in a colour depending on whether the effect gains, costs or changes
 * something. Other members format numbers and dates, read world and goddess effect values, and
 * rebuild the cached lists of owned skills and units. The rest sorts saved monsters and rooms by
 * their stored value (1 or 0) and decides whether cloud save data may be loaded;
 * CheckCloudSaveTerms calls CheckAppVersion and CheckWhiteList for that.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;
using CC;

public partial class GC : MonoBehaviour
{
    /// <summary>
    /// Unlisted keys return 0, because nReturn starts at 0 and the switch has no default; each case
    /// computes its value fresh from current state on every call.
    /// </summary>
    public static long GetPt(string strCmd)
    {
        long nReturn = 0;

        switch (strCmd)
        {
            case "UI0107":
                // With the kill list off, the stored eNormalHeroKill total is the base; with it
                // on, the base stays 0. In both cases the dictNormalKill values are summed as
                // floats and truncated once, so 2.5 + 3.7 adds 6 rather than 5.
                if (!GetBool(ValueKey.eUsingKillList))
                {
                    nReturn = GetLong(ValueKey.eNormalHeroKill);
                }
                float fTotalNormalKill = 0f;
                List<float> listNormalKill = new List<float>(current.dictNormalKill.Values);
                for (int i = 0; i < listNormalKill.Count; i++)
                {
                    fTotalNormalKill += listNormalKill[i];
                }
                nReturn += (long)fTotalNormalKill;
                break;
            // Same shape as the normal kill case, using eEliteHeroKill as the base and
            // dictEliteKill as the summed values.
            case "UI0108":
                if (!GetBool(ValueKey.eUsingKillList))
                {
                    nReturn = GetLong(ValueKey.eEliteHeroKill);
                }
                float fTotalEliteKill = 0f;
                List<float> listEliteKill = new List<float>(current.dictEliteKill.Values);
                for (int i = 0; i < listEliteKill.Count; i++)
                {
                    fTotalEliteKill += listEliteKill[i];
                }
                nReturn += (long)fTotalEliteKill;
                break;
            case "UI0109":
                nReturn = nDay;
                break;
            case "UI0110":
                nReturn = current.dictRelic.Count;
                break;
            case "UI0111":
                // Counts blueprint slots that hold a real room; the result is then reduced by the
                // rooms the player began with.
                List<PlayerAreaData> listRoom = GetBluePrintList(true);
                for (int i = 0; i < listRoom.Count; i++)
                {
                    // Empty slots and the dark road are not rooms the player built.
                    if (listRoom[i].eRoomID == RoomKey.eNone || listRoom[i].eRoomID == RoomKey.eDarkRoad) continue;
                    nReturn++;
                }
                // The subtraction is clamped at zero: 7 counted rooms with eBeginRoom 3 gives 4,
                // while 2 counted rooms with 3 gives 0 rather than -1.
                nReturn = (long)Mathf.Max(0f, nReturn - GetInt(ValueKey.eBeginRoom));
                break;
            case "UI0112":
                // Monsters use the same clamp: the owned count minus eBeginMonster, never below
                // zero.
                nReturn = Mathf.Max(0, GetPlayerMonsterList(false).Count - GetInt(ValueKey.eBeginMonster));
                break;
            case "UI0113":
                // 이벤트 개수는 항상 몇개 시작하는지 역산
                for (int i = 0; i < current.listEvent.Count; i++)
                {
                    // listEvent can hold entries that point to another event through eStartKey;
                    // only an entry that is its own start key adds one, so each started line of
                    // events counts once.
                    if (BData.GetEvent(current.listEvent[i]).eStartKey != current.listEvent[i]) continue;
                    nReturn++;
                }
                break;
            case "UI0164":
                nReturn = current.listMWRein.Count;
                break;
            case "UI0165":
                nReturn = current.listMonCompose.Count;
                break;
            case "UI0166":
                nReturn = current.listRoomChange.Count;
                break;
            case "UI0167":
                nReturn = current.listRoomRein.Count;
                break;
            case "UI0168":
                // A monster counts once if it has at least one entry in listEquipment, however
                // many it holds.
                List<PlayerMonsterData> monData = new List<PlayerMonsterData>(current.dictMonster.Values);
                for (int i = 0; i < monData.Count; i++)
                {
                    if (monData[i].listEquipment.Count > 0)
                    {
                        nReturn++;
                    }
                }
                break;
            case "UI0307":
                List<PlayerHeroUpgradeData> listHeroUpgrade = new List<PlayerHeroUpgradeData>(current.dictHeroUpgrade.Values);
                for (int i = 0; i < listHeroUpgrade.Count; i++)
                {
                    // Each held hero upgrade adds its nBonus once for every day since nStartDay: a
                    // bonus of 5 taken on day 10 with nRefDay 14 adds 5 * 4 = 20.
                    nReturn += BData.GetHeroUpgradeData(listHeroUpgrade[i].eKey).nBonus * (nRefDay - listHeroUpgrade[i].nStartDay);
                }
                break;
            case "ui_boss_clear":
                listHeroUpgrade = new List<PlayerHeroUpgradeData>(current.dictHeroUpgrade.Values);

                // Starting at -1 means an empty clear list skips the scoring block below, and the
                // result stays 0.
                int nMaxBossNo = -1;
                List<int> listBossNo = new List<int>();
                // Works on a copy so the extra wave numbers appended below never reach
                // current.listClearBossBattle.
                listBossNo.AddRange(current.listClearBossBattle);
                for (int i = 0; i < listBossNo.Count; i++)
                {
                    if (nMaxBossNo < listBossNo[i])
                    {
                        nMaxBossNo = listBossNo[i];
                    }
                }
                // In rush mode each infinity wave appends the next number after the highest
                // cleared boss: cleared {0, 1, 2} with nInfinityWave 2 also scores 3 and 4.
                if (current.eBattleMode == BattleMode.eRush && nInfinityWave > 0)
                {
                    for (int i = 0; i < nInfinityWave; i++)
                    {
                        nMaxBossNo++;
                        listBossNo.Add(nMaxBossNo);
                    }
                }

                // fValue turns an upgrade's start day into a boss index: 0.05 gives one index per
                // 20 days, and the rush value 0.005 gives one per 200 days.
                float fValue = 0.05f;
                if (current.eBattleMode == BattleMode.eRush)
                {
                    fValue = 0.005f;
                }
                if (nMaxBossNo > -1)
                {
                    // nCountBossVal[j] ends up as the number of upgrades whose start index is j or
                    // higher; each such upgrade raises boss j's score.
                    int[] nCountBossVal = new int[nMaxBossNo + 1];
                    if (nCountBossVal.Length > 0)
                    {
                        for (int i = 0; i < listHeroUpgrade.Count; i++)
                        {
                            // An upgrade started on day 45 in normal mode gets floor(45 * 0.05) =
                            // 2 and increments indices 2, 1 and 0.
                            for (int j = Mathf.FloorToInt(listHeroUpgrade[i].nStartDay * fValue); j >= 0 && nCountBossVal.Length > j; j--)
                            {
                                nCountBossVal[j]++;
                            }
                        }
                    }
                    for (int i = 0; i < listBossNo.Count; i++)
                    {
                        // Bosses past the end of the array get no bonus; duplicate boss numbers in
                        // the list are scored once each.
                        int nVal = nCountBossVal.Length > listBossNo[i] ? nCountBossVal[listBossNo[i]] : 0;
                        // Each upgrade counted at a boss's index adds 1% to that boss's uScore:
                        // uScore 1000 with 3 upgrades gives 1000 * 1.03 = 1030, truncated to a
                        // long.
                        nReturn += (long)(BData.GetBossBattleData(listBossNo[i]).uScore * (1f + 0.01f * nVal));
                    }
                }
                break;
            case "ui_hero_upgrade_card_count":
                // Counts distinct upgrade keys held, not their total bonus.
                nReturn = current.dictHeroUpgrade.Count;
                break;
        }

        return nReturn;
    }

    public static DateTime ConvertStringToDateTime(string str)
    {
        // The input must be exactly 14 digits in year-month-day-hour-minute-second order; any
        // other shape throws FormatException. The invariant culture keeps parsing the same on
        // every device locale.
        return DateTime.ParseExact(str, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
    }

    public static DateTime GetNextAttendDateTime(DateTime dateLast)
    {
        // Adds a fixed 22-hour span to the given moment; the result does not depend on the clock
        // time of dateLast.
        return dateLast.AddHours(22);//22시에 리셋
    }
    /// <summary>
    /// Values below nDefalut show in full with group separators. Larger values are floored to
    /// thousands with a k suffix, for example 12345 shows as 12k. When bDefalut2 is set, values at
    /// or above nDefalut2 are floored to millions with an m suffix instead, so 25,000,000 shows as
    /// 25m. bColor colours only the suffix yellow.
    /// </summary>
    public static string ConvertNumber(double nValue, bool bColor = false, int nDefalut = 10000, bool bDefalut2 = false, int nDefalut2 = 10000000)
    {
        if (nValue < nDefalut)
        {
            return nValue.ToString("N0");
        }
        else
        {
            if (bDefalut2)
            {
                if (nValue < nDefalut2)
                {
                    return System.Math.Floor(nValue * 0.001f).ToString("N0") + (bColor ? "<color=yellow>k</color>" : "k");
                }
                return System.Math.Floor(nValue * 0.000001f).ToString("N0") + (bColor ? "<color=yellow>m</color>" : "m");
            }
            return System.Math.Floor(nValue * 0.001f).ToString("N0") + (bColor ? "<color=yellow>k</color>" : "k");
        }
    }

    /// <summary>
    /// World Key에 따른 대표 문자열
    /// </summary>
    /// <param name="eKey"></param>
    /// <returns></returns>
    public static string GetWorldDesc(WorldKey eKey)
    {
        WorldData dataWorld = BData.GetWorld(eKey);
        // [V1P] becomes fValue as a whole-number percentage in orange, so 0.15 shows as 15%.
        string strReturn = dataWorld.strDesc.Replace("[V1P]", "<color='orange'>" + dataWorld.fValue.ToString("P0") + "</color>");
        // Without a buff, any [BUFF] marker is left in the text unchanged.
        if (dataWorld.eBuff != BuffKey.eNone)
        {
            strReturn = strReturn.Replace("[BUFF]", "<color='orange'>" + BData.GetBuff(dataWorld.eBuff).strName + "</color>");
        }
        return strReturn;
    }

    /// <summary>
    /// 필드 효과 고유 수치
    /// </summary>
    /// <param name="eKey"></param>
    /// <returns></returns>
    public static float GetWorldValue(WorldKey eKey)
    {
        // A world's value applies only while that world is current.eNowWorld; any other key gives
        // 0, so callers can add or multiply it in without a separate check.
        if (eKey == WorldKey.eNone) return 0f;
        if (eKey != current.eNowWorld)
        {
            return 0f;
        }
        return BData.GetWorld(eKey).fValue;
    }

    /// <summary>
    /// 필드 효과가 해당 key인지 체크
    /// </summary>
    /// <param name="eKey"></param>
    /// <returns></returns>
    public static bool CheckPlayerWorld(WorldKey eKey)
    {
        return current.eNowWorld == eKey;
    }

    /// <summary>
    /// 현재 적용중인 Idle 획득 key 리스트
    /// </summary>
    /// <param name="eCmd"></param>
    /// <returns></returns>
    public static List<HeroUpgradeKey> GetPlayerHeroUpgradeCardByCmd(HeroUpgradeCmd eCmd)
    {
        // A missing command gives a new empty list that callers can iterate. A present command
        // returns the cached list itself, so changing the result changes
        // dictPlayerHeroUpgradeByCmd.
        if (dictPlayerHeroUpgradeByCmd.ContainsKey(eCmd))
        {
            return dictPlayerHeroUpgradeByCmd[eCmd];
        }
        return new List<HeroUpgradeKey>();
    }

    /// <summary>
    /// 보석을 이용한 몬스터 경험치 획득
    /// </summary>
    /// <param name="data"></param>
    /// <param name="nCount"></param>
    /// <returns></returns>
    public static PlayerMonsterData AddMonsterExpFromStore(PlayerMonsterData data, int nCount = 1)
    {
        // The eMonLvUpFromStore seed is built from the store purchase counter plus the monster's
        // uID, so it differs per purchase count and per monster.
        GC.SetRandomSeed(RandomKey.eMonLvUpFromStore, (int)(GC.GetInt(ValueKey.eStoreBuyMonLvUp) + data.uID));
        // Experience is half of nRefDay, rounded, times 100, and then multiplied by nCount:
        // nRefDay 14 gives 7 * 100 = 700, and nCount 3 gives 2100.
        long nReward = Mathf.RoundToInt((int)nRefDay * 0.5f) * 100;
        nReward *= nCount;
        // Experience is added before AutoLevelUpMonster, so that call sees the new total and can
        // turn it into levels.
        GC.AddExpPlayerMonster(data, nReward);
        GC.AutoLevelUpMonster(data);
        return data;
    }
    /// <summary>
    /// 보석을 이용한 방 경험치 획득
    /// </summary>
    /// <param name="data"></param>
    /// <param name="nCount"></param>
    /// <returns></returns>
    public static PlayerAreaData AddRoomExpFromStore(PlayerAreaData data, int nCount = 1)
    {
        // Same formula as for monsters, but fBonusRoomExpFromStore raises the half-day before
        // rounding: nRefDay 20 with a bonus of 0.2 gives 10 * 1.2 = 12, so 1200 per count. No
        // random seed is set here.
        long nReward = Mathf.RoundToInt((int)nRefDay * 0.5f * (1f + fBonusRoomExpFromStore)) * 100;
        nReward *= nCount;
        GC.AddExpPlayerRoom(data, nReward);
        GC.AutoLevelUpRoom(data);
        return data;
    }

    /// <summary>
    /// 몬스터1 완성서 2를 사용할 경우 1을 몬스터2로, 2를 소비
    /// </summary>
    /// <param name="data1"></param>
    /// <param name="data2"></param>
    public static void ChangeEquipmentUnit(PlayerMonsterData data1, PlayerMonsterData data2)
    {
        // Swaps only listNewEquipment between the two monsters, and does nothing if either is
        // null. Both sides receive fresh list copies, so the two monsters never share one list
        // instance afterwards; passing the same monster twice leaves it with a copy of its own
        // list.
        if (data1 == null || data2 == null) return;
        List<PlayerEquipmentData> listTemp1 = new List<PlayerEquipmentData>();
        listTemp1.AddRange(data1.listNewEquipment);
        List<PlayerEquipmentData> listTemp2 = new List<PlayerEquipmentData>();
        listTemp2.AddRange(data2.listNewEquipment);
        data1.listNewEquipment = listTemp2;
        data2.listNewEquipment = listTemp1;
    }

    public static void Log(string str)
    {
    }

    /// <summary>
    /// 플레이어의 모든 유닛 스킬 리스트로 정리한다
    /// </summary>
    public static void RefreshHaveUnitSkill()
    {
        // Rebuilds listHaveSkill from scratch: first every player monster's skills, then the
        // dataMW skills if present. Each skill is added at most once and keeps the order in which
        // it was first seen.
        listHaveSkill.Clear();
        List<PlayerMonsterData> listPlayerMon = GC.GetPlayerMonsterList(false);
        for (int i = 0; i < listPlayerMon.Count; i++)
        {
            for (int j = 0; j < listPlayerMon[i].listSkill.Count; j++)
            {
                if (listHaveSkill.Contains(listPlayerMon[i].listSkill[j])) continue;
                listHaveSkill.Add(listPlayerMon[i].listSkill[j]);
            }
        }
        if (GC.current.dataMW != null)
        {
            for (int i = 0; i < GC.current.dataMW.listSkill.Count; i++)
            {
                if (listHaveSkill.Contains(GC.current.dataMW.listSkill[i])) continue;
                listHaveSkill.Add(GC.current.dataMW.listSkill[i]);
            }
        }
    }

    /// <summary>
    /// 플레이어가 소유한 몬스터 종류
    /// </summary>
    public static void RefreshHaveUnit()
    {
        // Both counters are cleared first, so units that are no longer owned disappear.
        // dictHaveUnit counts every monster per sID, while dictHaveUnitNoTorturing skips those
        // with isTorture; three monsters of one sID with one marked gives 3 and 2.
        List<PlayerMonsterData> listPlayerMon = GC.GetPlayerMonsterList(false);
        dictHaveUnitNoTorturing.Clear();
        dictHaveUnit.Clear();
        for (int i = 0; i < listPlayerMon.Count; i++)
        {
            if (listPlayerMon[i].isTorture == false)
            {
                if (dictHaveUnitNoTorturing.ContainsKey(listPlayerMon[i].sID) == false)
                {
                    dictHaveUnitNoTorturing.Add(listPlayerMon[i].sID, 0);
                }
                dictHaveUnitNoTorturing[listPlayerMon[i].sID]++;
            }
            if (dictHaveUnit.ContainsKey(listPlayerMon[i].sID) == false)
            {
                dictHaveUnit.Add(listPlayerMon[i].sID, 0);
            }
            dictHaveUnit[listPlayerMon[i].sID]++;
        }

        // The refresh flag is set only while the defence page exists; otherwise nothing is
        // notified.
        if (pageDefence.obj != null)
        {
            //몬스터 갱신
            pageDefence.obj.bRefreshHaveUnitsSkill = true;
        }
    }

    /// <summary>
    /// 마왕 시야에 비추어질 좌표로 변환
    /// </summary>
    /// <param name="_mapWorldPos"></param>
    /// <param name="_localPos"></param>
    /// <returns></returns>
    public static Vector3 MapLocalPosToWorldPos(Vector3 _mapWorldPos, Vector3 _localPos)
    {
        // Adds only x and y; z is always fixed at 1, whatever either input holds.
        return new Vector3(_mapWorldPos.x + _localPos.x, _mapWorldPos.y + _localPos.y, 1f);
    }

    /// <summary>
    /// Event Cmd와 Value를 유저에게 보여줄 문자열로 변환
    /// </summary>
    /// <param name="_cmd">타겟 명령</param>
    /// <param name="strVal">어느정도 처리된 value 문자열 데이터</param>
    /// <returns></returns>
    public static string ConvertEventMsg(EventCmd _cmd, string strVal)
    {
        // Parses strVal by command into a display string: a name from BData, a scaled number, or a
        // percentage. Unlisted commands return strVal unchanged. The numeric parses throw on text
        // that is not a number, and Enum.Parse throws on an unknown key name.
        string strTemp = string.Empty;

        switch (_cmd)
        {
            case EventCmd.eGainSpecificEquip:
            case EventCmd.eGainMWEquipment:
                strTemp = BData.GetEquipment(short.Parse(strVal)).strName;
                break;
            case EventCmd.eSlimeHigh:
                // Slime values add nRefDay before scaling: "3" on day 7 gives (3 + 7) * 5 = 50
                // here, 20 for eSlimeLow and 10 for eSlimeTicket.
                strTemp = ((int.Parse(strVal) + nRefDay) * 5).ToString();
                break;
            case EventCmd.eSlimeLow:
                strTemp = ((int.Parse(strVal) + nRefDay) * 2).ToString();
                break;
            case EventCmd.eSlimeTicket:
                strTemp = (int.Parse(strVal) + nRefDay).ToString();
                break;
            case EventCmd.eBuyRelic:
                // The shown price grows with past purchases: a value of 100 after 2 event relic
                // buys shows (2 + 1) * 100 = 300.
                strTemp = (int.Parse(strVal) * (GetInt(ValueKey.eEventBuyRelic) + 1)).ToString();
                break;
            case EventCmd.eBuyDream:
                strTemp = ((GetInt(ValueKey.eBuyDreamByEvent) + 1) * int.Parse(strVal)).ToString();
                break;
            case EventCmd.eLoseHPRate:
                // Shows the HP loss as a positive amount of fCalcHP after the reduction: HP 2000,
                // rate "-0.1" and fReduceLoseHPFromEvent 0.25 give 2000 * 0.1 * 0.75 = 150.
                strTemp = System.Math.Abs(statMW.fCalcHP * double.Parse(strVal) * (1f - fReduceLoseHPFromEvent)).ToString("N0");
                break;
            case EventCmd.eHealHPRate:
                strTemp = System.Math.Abs(statMW.fCalcHP * double.Parse(strVal)).ToString("N0");
                break;
            case EventCmd.eGainSoulRate:
                // The rate is applied to nDungeonMaxSoul and shown without sign, with group
                // separators.
                strTemp = Mathf.Abs(nDungeonMaxSoul * float.Parse(strVal)).ToString("N0");
                break;
            case EventCmd.eGainSpecificRelic:
            case EventCmd.eRemoveSpecialRelic:
                RelicKey eRelic = (RelicKey)System.Enum.Parse(typeof(RelicKey), strVal);
                strTemp = BData.GetRelic(eRelic).strName;
                break;

            case EventCmd.eGainSpecificMonster:
            case EventCmd.eGainMonsterRecipe:
            case EventCmd.eRemoveSpecificMonster:
            case EventCmd.eRemoveSpecificPrisoner:
                strTemp = BData.GetUnit(short.Parse(strVal)).strName;
                break;

            case EventCmd.eRandomGainMonster:
            case EventCmd.eRandomGainTrap:
            case EventCmd.eHealHP:
            case EventCmd.eLoseMaxHP:
            case EventCmd.eGainMaxHP:
            case EventCmd.eGainAtk:
            case EventCmd.eGainDef:
            case EventCmd.eLoseGold:
            case EventCmd.eGainGold:
            case EventCmd.eGainMonsters:
            case EventCmd.eGainRareMonster:
            case EventCmd.eGainTrap:
            case EventCmd.eRandomShrine:
            case EventCmd.eSealRoom:
            case EventCmd.eChangeRoom:
            case EventCmd.eChangeRandRoom:
            case EventCmd.eDestroyRoom:
            case EventCmd.eDestroyRandRoom:
            case EventCmd.eUpgradeRoom:
            case EventCmd.eUpgradeRandRoom:
            case EventCmd.eChangeMonster:
            case EventCmd.eChangeRandMonster:
            case EventCmd.eDestroyMonster:
            case EventCmd.eDestroyRandMonster:
            case EventCmd.eUpgradeMonster:
            case EventCmd.eUpgradeRandMonster:
            case EventCmd.eMWLevelUp:
            case EventCmd.eGainEquip:
            case EventCmd.eGainRareEquip:
            case EventCmd.eMonsterLevel:
            case EventCmd.eMonsterHP:
            case EventCmd.eMonsterATK:
            case EventCmd.eMonsterDEF:
            case EventCmd.eTrapDamage:
            case EventCmd.eDestroyRelic:
            case EventCmd.eChooseFacility:
            case EventCmd.eChooseMonster:
            case EventCmd.eLoseSoul:
            case EventCmd.eLoseSoulRate:
            case EventCmd.eGainSoul:
            case EventCmd.eAllRoomLevelDown:
            case EventCmd.eRemovePrisoner:
            case EventCmd.eGainGoldBuyDream:
            case EventCmd.eSelectPrisonerToFallenHero:
            case EventCmd.eChoosePrisoner:
                // Passing the value through int.Parse normalises it, so "+05" shows as 5 and
                // negative values keep their sign; a decimal value throws.
                strTemp = int.Parse(strVal).ToString();
                break;
            case EventCmd.eLoseHP:
                // A flat HP loss is reduced the same way as the rate loss and then rounded: 40
                // with 0.25 reduction shows 30.
                strTemp = Mathf.RoundToInt(int.Parse(strVal) * (1f - fReduceLoseHPFromEvent)).ToString();
                break;
            case EventCmd.eMonsterHPRate:
            case EventCmd.eMonsterATKRate:
            case EventCmd.eMonsterDEFRate:
            case EventCmd.eTrapDamageRate:
            case EventCmd.eAllTrapAdditiveEffectRate:
                // The sign is dropped so the template decides direction: "-0.2" shows as 20%.
                strTemp = Mathf.Abs(float.Parse(strVal)).ToString("P0");
                break;
            case EventCmd.eGainSpecificRoom:
            case EventCmd.eShrine:
            case EventCmd.eGainRoomRecipe:
            case EventCmd.eRemoveSpecificRoom:
                RoomKey eRoom = (RoomKey)System.Enum.Parse(typeof(RoomKey), strVal);
                strTemp = BData.GetRoom(eRoom).strName;
                break;
            case EventCmd.eGainSpecificBook:
                BookKey eBook = (BookKey)System.Enum.Parse(typeof(BookKey), strVal);
                strTemp = BData.GetBook(eBook).strName;
                break;

            case EventCmd.eRandom:
                // Unlike the rate commands above, the sign is kept here.
                strTemp = float.Parse(strVal).ToString("P0");
                break;
            case EventCmd.eBuyPrisoner5:
            case EventCmd.eBuyPrisoner10:
                // Prisoner prices scale with earlier event purchases, the same way as eBuyDream.
                strTemp = ((GetInt(ValueKey.eBuyPrisonerByEvent) + 1) * int.Parse(strVal)).ToString();
                break;
            default:
                strTemp = strVal;
                break;
        }

        return strTemp;
    }

    /// <summary>
    /// Event Cmd와 Value를 유저에게 보여줄 문자열과 보상,리스크 강조 표시
    /// </summary>
    /// <param name="_cmd">타겟 명령</param>
    /// <param name="strVal">어느정도 처리된 value 문자열 데이터</param>
    /// <param name="bActive">보상, 리스크 강조 표시</param>
    /// <returns></returns>
    public static string ConvertEventMsgAndColor(EventCmd _cmd, string strVal, bool bActive = true)
    {
        // The template comes from GetEventCmdMsg. An empty strVal skips ConvertEventMsg, so no
        // parsing runs, and any [V1] or [V1P] markers stay in the text.
        string strTemp = string.Empty;

        if (strVal != string.Empty)
        {
            // Both markers receive the same converted text.
            strTemp += BData.GetEventCmdMsg(_cmd).Replace("[V1]", ConvertEventMsg(_cmd, strVal)).Replace("[V1P]", ConvertEventMsg(_cmd, strVal));
        }
        else
        {
            strTemp += BData.GetEventCmdMsg(_cmd);
        }


        // With bActive false the caller gets the plain text without any colour tag.
        if (bActive == false) return strTemp;

        switch (_cmd)
        {
            // Gains are wrapped in green.
            case EventCmd.eRandomGainMonster:
            case EventCmd.eRandomGainTrap:
            case EventCmd.eHealHP:
            case EventCmd.eHealHPRate:
            case EventCmd.eGainMaxHP:
            case EventCmd.eHealMaxHP:
            case EventCmd.eGainAtk:
            case EventCmd.eGainDef:
            case EventCmd.eGainGold:
            case EventCmd.eGainRelic:
            case EventCmd.eGainSpecificRelic:
            case EventCmd.eGainMonster:
            case EventCmd.eGainMonsters:
            case EventCmd.eGainSpecificMonster:
            case EventCmd.eGainRareMonster:
            case EventCmd.eGainTrap:
            case EventCmd.eGainSpecificRoom:
            case EventCmd.eGainAmber:
            case EventCmd.ePromoteMonster:
            case EventCmd.eEquipAllMonster:
            case EventCmd.eGainEquip:
            case EventCmd.eGainRareEquip:
            case EventCmd.eChooseFacility:
            case EventCmd.eChooseMonster:
            case EventCmd.eSlimeHigh:
            case EventCmd.eSlimeLow:
            case EventCmd.eGainSoul:
            case EventCmd.eGainSoulRate:
            case EventCmd.eGainSpecificEquip:
            case EventCmd.ePromoteRoom:
            case EventCmd.eBuyPrisoner5:
            case EventCmd.eBuyPrisoner10:
            case EventCmd.eGainMonsterRecipe:
            case EventCmd.eGainRoomRecipe:
            case EventCmd.eGainSpecificBook:
            case EventCmd.eGainMWEquipment:
            case EventCmd.eGainGoldBuyDream:
            case EventCmd.eChoosePrisoner:
                strTemp = "<color='#00FF00'>" + strTemp + "</color>";
                break;

            // Losses, removals and costs are wrapped in red.
            case EventCmd.eLoseHP:
            case EventCmd.eLoseHPRate:
            case EventCmd.eLoseMaxHP:
            case EventCmd.eLoseGold:
            case EventCmd.eRandomShrine:
            case EventCmd.eShrine:
            case EventCmd.eSealRoom:
            case EventCmd.eDestroyRoom:
            case EventCmd.eDestroyRandRoom:
            case EventCmd.eDestroyMonster:
            case EventCmd.eDestroyRandMonster:
            case EventCmd.eDestroyRelic:
            case EventCmd.eBuyRelic:
            case EventCmd.eSlimeTicket:
            case EventCmd.eLoseSoul:
            case EventCmd.eLoseSoulRate:
            case EventCmd.eRemoveSpecialRelic:
            case EventCmd.eRemoveSpecificMonster:
            case EventCmd.eAllRoomLevelDown:
            case EventCmd.eRemovePrisoner:
            case EventCmd.eRemoveSpecificPrisoner:
            case EventCmd.eBuyDream:
            case EventCmd.eRemoveAllPrisoner:
            case EventCmd.eRemoveSpecificRoom:
                strTemp = "<color='#FF0000'>" + strTemp + "</color>";
                break;

            // Changes that are neither a plain gain nor a loss are wrapped in yellow; eNext and
            // any unlisted command are left uncoloured.
            case EventCmd.eRandom:
            case EventCmd.eChangeRoom:
            case EventCmd.eChangeRandRoom:
            case EventCmd.eUpgradeRoom:
            case EventCmd.eUpgradeRandRoom:
            case EventCmd.eChangeMonster:
            case EventCmd.eChangeRandMonster:
            case EventCmd.eUpgradeMonster:
            case EventCmd.eUpgradeRandMonster:
            case EventCmd.eUpgradeTrapAll:
            case EventCmd.eUpgradeMonsterAll:
            case EventCmd.eMWLevelUp:
            case EventCmd.eMonsterLevel:
            case EventCmd.eMonsterHP:
            case EventCmd.eMonsterHPRate:
            case EventCmd.eMonsterATK:
            case EventCmd.eMonsterATKRate:
            case EventCmd.eMonsterDEF:
            case EventCmd.eMonsterDEFRate:
            case EventCmd.eTrapDamage:
            case EventCmd.eTrapDamageRate:
            case EventCmd.eAllTrapAdditiveEffectRate:
            case EventCmd.eSelectPrisonerToFallenHero:
                strTemp = "<color=yellow>" + strTemp + "</color>";
                break;

            case EventCmd.eNext:
                break;

            default:
                break;
        }

        return strTemp;
    }

    /// <summary>
    /// 2개를 가지고있다면 1이 되고 2가 추가됨(+)
    /// </summary>
    /// <param name="eBefore"></param>
    /// <param name="eAfter"></param>
    public static void OnChangeRelic(RelicKey eBefore, RelicKey eAfter)
    {
        // Does nothing unless eBefore is held. Otherwise eBefore is removed before eAfter is
        // added, and a message names both relics in yellow.
        if (CheckRelic(eBefore) == false)
        {
            return;
        }
        RemoveRelic(eBefore, false);
        AddRelic(eAfter, false);
        UIMgr.SetMsg(BData.GetStrings("ui_relic_change").Replace("[V1]", "<color=yellow>" + BData.GetRelic(eBefore).strName + "</color>")
                        .Replace("[V2]", "<color=yellow>" + BData.GetRelic(eAfter).strName + "</color>"));
        // The message box is shown only when the defence page exists; the message above is shown
        // either way.
        if (pageDefence.obj == null) return;
        pageDefence.obj.SetMessageBox(ItemType.eRelic, BData.GetRelic(eAfter).strName, "change");
    }

    /// <summary>
    /// 타입에 해당하는 모든 여신이 포함되어있는지 확인
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static bool CheckGoddess(GoddessType type)
    {
        // True only if the defence page exists and its dictGoddess has an entry for the type.
        if (pageDefence.obj == null) return false;
        return pageDefence.obj.dictGoddess.ContainsKey(type);
    }

    /// <summary>
    /// 타입에 해당하는 여신 효과 수치
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static float GetGoddessValue01(GoddessType type)
    {
        // Missing page or missing type both give 0, so callers need no separate check.
        if (pageDefence.obj == null || pageDefence.obj.dictGoddess.ContainsKey(type) == false) return 0f;
        return pageDefence.obj.dictGoddess[type];
    }

    /// <summary>
    /// 타입에 해당하는 여신 효과 수치 (정수)
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static int GetGoddessValue01ToInt(GoddessType type)
    {
        // Mathf.RoundToInt rounds halves to even, so 2.5 gives 2 and 3.5 gives 4.
        return Mathf.RoundToInt(GetGoddessValue01(type));
    }

    /// <summary>
    /// 등록된 몬스터중 계약 성공된 몬스터 리스트
    /// </summary>
    public static List<PlayerMonsterData> listSuccMonster
    {
        get
        {
            // A new list is built on each read from the entries in dictSaveMonster whose value is
            // 1.
            List<PlayerMonsterData> listReturn = new List<PlayerMonsterData>();
            foreach (var cur in current.dictSaveMonster)
            {
                if (cur.Value == 1)
                {
                    listReturn.Add(cur.Key);
                }
            }
            return listReturn;
        }
    }

    /// <summary>
    /// 등록된 방중 계약 성공된 방 리스트
    /// </summary>
    public static List<PlayerAreaData> listSuccRoom
    {
        get
        {
            // Built like listSuccMonster, but from dictSaveRoom entries whose value is 1.
            List<PlayerAreaData> listReturn = new List<PlayerAreaData>();
            foreach (var cur in current.dictSaveRoom)
            {
                if (cur.Value == 1)
                {
                    listReturn.Add(cur.Key);
                }
            }
            return listReturn;
        }
    }

    /// <summary>
    /// 등록된 몬스터중 보류 몬스터 리스트
    /// </summary>
    public static List<PlayerMonsterData> listSaveMonster
    {
        get
        {
            // Entries whose value is 0; values other than 0 or 1 appear in neither this list nor
            // listSuccMonster.
            List<PlayerMonsterData> listReturn = new List<PlayerMonsterData>();
            foreach (var cur in current.dictSaveMonster)
            {
                if (cur.Value == 0)
                {
                    listReturn.Add(cur.Key);
                }
            }
            return listReturn;
        }
    }

    /// <summary>
    /// 등록된 방중 보류 리스트
    /// </summary>
    public static List<PlayerAreaData> listSaveRoom
    {
        get
        {
            // dictSaveRoom entries whose value is 0, built fresh on each read.
            List<PlayerAreaData> listReturn = new List<PlayerAreaData>();
            foreach (var cur in current.dictSaveRoom)
            {
                if (cur.Value == 0)
                {
                    listReturn.Add(cur.Key);
                }
            }
            return listReturn;
        }
    }

    /// <summary>
    /// 계약 성공된 몬스터는 다시 등록 리스트에 넣지 않음. 
    /// 이미 있는 몬스터의 보존상태로 돌아감
    /// </summary>
    public static void ClearSuccMonster()
    {
        // The keys are gathered before any removal, because removing from dictSaveMonster while
        // enumerating it would throw. Only monsters with value 1 are removed; those with value 0
        // stay registered.
        List<PlayerMonsterData> listTemp = new List<PlayerMonsterData>();
        listTemp.AddRange(listSuccMonster);
        for (int i = 0; i < listTemp.Count; i++)
        {
            if (current.dictSaveMonster.ContainsKey(listTemp[i]))
            {
                current.dictSaveMonster.Remove(listTemp[i]);
            }
        }
    }

    /// <summary>
    /// 초월 능력치 3개 셋트 갯수
    /// </summary>
    /// <returns></returns>
    public static int GetBeyondCategoryStatCnt()
    {
        // A fixed count, independent of any player state.
        return 60;
    }

    /// <summary>
    /// 마왕의 초월 데이터 결과 반환 (플레이어가 가진 포인트로 계산된)
    /// </summary>
    /// <param name="eKey"></param>
    /// <returns></returns>
    public static float GetMWBeyondValue(BeyondTSKey eKey)
    {
        // A stat with no recorded points yields 0; otherwise the overload below multiplies its
        // per-point value by the points.
        if (dataRebirth.dictBeyondStat.ContainsKey(eKey))
        {
            return GC.GetMWBeyondValue(eKey, dataRebirth.dictBeyondStat[eKey]);
        }
        return 0f;
    }

    public static float GetMWBeyondValue(BeyondTSKey eKey, int nVal)
    {
        // Linear in points: an fValue of 0.02 with 5 points gives 0.1.
        return BData.GetBeyondData(eKey).fValue * nVal;
    }

    /// <summary>
    /// 앱 버전 체크
    /// </summary>
    /// <returns></returns>
    public static bool CheckAppVersion()
    {
        // Without cloud data the answer is false. A saved version with fewer than two
        // dot-separated parts passes as true. Otherwise major, minor and patch are compared in
        // order, and the result is false only when the save is newer than the app: save 1.4.0
        // against app 1.3.9 fails, while save 1.3.9 against app 1.4.0 passes.
        if (SaveManager.cloudData == null) return false;

        string[] strVersion = null;
        string[] strAppVersion = Application.version.Split('.');
        if (string.IsNullOrEmpty(SaveManager.cloudData.strVersion) == false)
        {
            strVersion = SaveManager.cloudData.strVersion.ToString().Split('.');
        }

        if (!(strVersion != null && strVersion.Length >= 2))
        {
            return true;
        }

        bool bReturn = true;
        int[] nSaveVersion = new int[strVersion.Length];
        int[] nAppVersion = new int[strAppVersion.Length];
        if (strVersion != null)
        {
            for (int i = 0; i < strVersion.Length; i++)
            {
                nSaveVersion[i] = int.Parse(strVersion[i]);
            }
            for (int i = 0; i < strAppVersion.Length; i++)
            {
                nAppVersion[i] = int.Parse(strAppVersion[i]);
            }
            if (nSaveVersion[0] > nAppVersion[0])
            {
                bReturn = false;
            }
            else if (nSaveVersion[0] == nAppVersion[0]
                && nSaveVersion[1] > nAppVersion[1])
            {
                bReturn = false;
            }
            else if (nSaveVersion[0] == nAppVersion[0]
                && nSaveVersion[1] == nAppVersion[1]
                && nSaveVersion[2] > nAppVersion[2])
            {
                bReturn = false;
            }
        }
        return bReturn;
    }


    public static bool CheckWhiteList(string strLogin, string strSave)
    {
        // Accepts only fixed account pairs, where the save ID is either the address paired with
        // the login or the login itself. On a match it writes the login into current.strAccountID
        // before returning true.
        if (strLogin == "user01.login@mail.example" && strSave == "user01.save@mail.example"
            || strLogin == "user01.login@mail.example" && strSave == "user01.login@mail.example")
        {
            GC.current.strAccountID = strLogin;
            return true;
        }
        if (strLogin == "user02.login@mail.example" && strSave == "user02.save@mail.example"
            || strLogin == "user02.login@mail.example" && strSave == "user02.login@mail.example")
        {
            GC.current.strAccountID = strLogin;
            return true;
        }
        if (strLogin == "user03.login@mail.example" && strSave == "user03.save@mail.example"
            || strLogin == "user03.login@mail.example" && strSave == "user03.login@mail.example")
        {
            GC.current.strAccountID = strLogin;
            return true;
        }
        if (strLogin == "user04.login@mail.example" && strSave == "user04.save@mail.example"
            || strLogin == "user04.login@mail.example" && strSave == "user04.login@mail.example")
        {
            GC.current.strAccountID = strLogin;
            return true;
        }
        if (strLogin == "user05.login@mail.example" && strSave == "user05.save@mail.example"
            || strLogin == "user05.login@mail.example" && strSave == "user05.login@mail.example")
        {
            GC.current.strAccountID = strLogin;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 버전, 리빌드 검증, 플레이 시간 검증
    /// </summary>
    /// <returns></returns>
    public static bool CheckCloudSaveTerms()
    {
        // Without cloud data there is nothing to compare, so loading is allowed. Otherwise checks
        // run in this order, and the first failure shows its message and refuses: account
        // mismatch, app version (200), rebirth level (201), rebirth experience (202), play state
        // (204). CheckWhiteList runs before the account check, and on a listed pair it sets
        // strAccountID to the login, so that check then sees matching IDs.
        if (SaveManager.cloudData == null) return true;

        // 저장 슬롯 선택 공간 객체 연결
        current.aryPreSelectActionCardPos = option.aryPreSelectActionCardPos;

        // 버전 체크 
        bool bCheckVersion = CheckAppVersion();

        // 마계의 서, 윤회 체크
        bool bCheckRebirthLv = SaveManager.cloudData.dictIntValues.ContainsKey(ValueKey.eUserRebirthLv);
        bool bCheckRebirthExp = SaveManager.cloudData.dictLongValues.ContainsKey(ValueKey.eUserRebirthExp);
        // A missing rebirth level or experience in the cloud data counts as 0, so such a save
        // never looks ahead of the device.
        int nCloudDataLv = bCheckRebirthLv ? (int)SaveManager.cloudData.dictIntValues[ValueKey.eUserRebirthLv] : 0;
        long nCloudDataExp = bCheckRebirthExp ? SaveManager.cloudData.dictLongValues[ValueKey.eUserRebirthExp] : 0;

        // 구글계정 혹은 정황
        bool bCheckLogIn = CheckWhiteList(GPGSMgr.strUserID, current.strAccountID);

        //구글 계정과, 세이브 파일에 있는 계정이 다를 경우, 로그인 정지
        if (GPGSMgr.CheckUserID(current.strAccountID) && !string.Equals(GPGSMgr.strUserID, (string)current.strAccountID))
        {
            // The refusal lists both IDs, and the login ID is saved before returning.
            UIMgr.SetMsg(BData.GetStrings("ui_error_wrong_account") + "\n*Login ID : " + GPGSMgr.strUserID + "\n*Save ID : " + current.strAccountID + ")", true);
            GPGSMgr.single.SaveUserID();
            return false;
        }

        if (bCheckVersion == false)
        {
            UIMgr.SetMsg(BData.GetStrings("ui_error_not_current_version") + "\n(ErrorCode : 200)", true);
            return false;
        }
        // A cloud save with a higher rebirth level than the device is refused.
        if (nCloudDataLv > nUserRebirthLv)
        {//익스에 들키면 안되서 체랙
            UIMgr.SetMsg(BData.GetStrings("ui_error_cloud_is_current_than_device") + "\n(ErrorCode : 201)", true);
            return false;
        }
        // At the same level below MAX_REBIRTH_LEVEL, more cloud experience is refused: both at
        // level 3 with cloud 500 and device 400 fails. At the maximum level experience is not
        // compared.
        if (nCloudDataLv < MAX_REBIRTH_LEVEL && nCloudDataLv == nUserRebirthLv && nCloudDataExp > nUserRebirthExp)
        {//익스에 들키면 안되서 체랙
            UIMgr.SetMsg(BData.GetStrings("ui_error_cloud_is_current_than_device") + "\n(ErrorCode : 202)", true);
            return false;
        }
        // With equal level and experience, the save is refused when the cloud has a run in
        // progress, the device does not, and the cloud's total game-over count is at least the
        // device's.
        if (nCloudDataLv == nUserRebirthLv
            && nCloudDataExp == nUserRebirthExp
            && GC.CheckPlaying(SaveManager.cloudData)
            && GC.CheckPlaying(current) == false//클라우드는 저장되어있는데 지금은 저장이 안되어 있음
            && GC.GetTotalGameOver(SaveManager.cloudData) >= GC.GetTotalGameOver(current))//클라우드 횟수가 이후.
        {//익스에 들키면 안되서 체랙
            UIMgr.SetMsg(BData.GetStrings("ui_error_cloud_is_current_than_device") + "\n(ErrorCode : 204)", true);
            return false;
        }
        return true;
    }
}
