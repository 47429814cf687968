/*
 * Applies the effects of the player's active powers to units on the defence page and runs several
 * pieces of battle and room-modification UI. OnActivePowerToUnit reads the power's data, plays its
 * effect and sound, then works out damage and extra buffs for that power key. After that it
 * applies the damage and the power's own buff, and credits any kill. AddBuffByTimer and
 * ShowBattlePanel are coroutines driven frame by frame, one for repeated buffs on heroes and one
 * for sliding the power and mana panels. The special-modification flow runs in this order:
 * InitSpecialModiRoomMake opens the panel, SelectSpecialModiMaterial fills material slots,
 * RefreshSpecialModiMaterial recolours the areas, and StartSpecialModi submits the chosen rooms.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public partial class pageDefence : UIMgr {

    /// <summary>
    /// Returns the living hero with the smallest value of its x minus MWUnit's x. This difference
    /// is signed, so a hero to the left of MWUnit gives a negative value and wins over any hero to
    /// its right. The start value of 9999 means a hero only counts if its difference is below that.
    /// Returns null when every hero is dead or the list is empty.
    /// </summary>
    private Unit unitCloseMW
    {
        get
        {
            Unit unit = null;
            float fTemp = 9999f;
            float fDist;
            for (int i = 0; i < listAllHero.Count; ++i)
            {
                if (listAllHero[i].isDead)
                    continue;

                fDist = listAllHero[i].transform.position.x - MWUnit.transform.position.x;
                if (fDist < fTemp)
                {
                    fTemp = fDist;
                    unit = listAllHero[i];
                }
            }
            return unit;
        }
    }

    /// <summary>
    /// Collects heroes that are alive and have isBattle set. The result is the shared
    /// listUnitBattleTemp, which listUnitBattleMonster also clears and refills, so copy the result
    /// before reading the other property.
    /// </summary>
    private List<Unit> listUnitBattleHero
    {
        get
        {
            listUnitBattleTemp.Clear();
            for (int i = 0; i < listAllHero.Count; ++i)
            {
                if (listAllHero[i].isDead)
                    continue;
                if (!listAllHero[i].isBattle)
                    continue;

                listUnitBattleTemp.Add(listAllHero[i]);
            }
            return listUnitBattleTemp;
        }
    }

    /// <summary>
    /// Same filter as listUnitBattleHero but over listAllMonster. It returns the same
    /// listUnitBattleTemp instance, so any earlier result from either property is overwritten.
    /// </summary>
    private List<Unit> listUnitBattleMonster
    {
        get
        {
            listUnitBattleTemp.Clear();
            for (int i = 0; i < listAllMonster.Count; ++i)
            {
                if (listAllMonster[i].isDead)
                    continue;
                if (!listAllMonster[i].isBattle)
                    continue;

                listUnitBattleTemp.Add(listAllMonster[i]);
            }
            return listUnitBattleTemp;
        }
    }

    /// <summary>
    /// Collects living heroes with isMoving set into listUnitMovingTemp, which is cleared on every
    /// read, so the returned list is only valid until the next read.
    /// </summary>
    private List<Unit> listUnitMoving
    {
        get
        {
            listUnitMovingTemp.Clear();
            for (int i = 0; i < listAllHero.Count; ++i)
            {
                if (listAllHero[i].isDead)
                    continue;
                if (!listAllHero[i].isMoving)
                    continue;

                listUnitMovingTemp.Add(listAllHero[i]);
            }
            return listUnitMovingTemp;
        }
    }

    /// <summary>
    /// Resolves one power hitting one unit. The base damage comes from GC.GetPowerDmg using
    /// MWUnit's attack, and each power key can then scale it, zero it or add buffs. A non-zero
    /// fFixDmg replaces whatever the switch computed. Damage is applied only when the final value
    /// is positive, and the power's own buff is added in every case. A null unit returns before any
    /// effect or sound plays.
    /// </summary>
    public void OnActivePowerToUnit(Unit unit, CC.PowerKey eID, double fFixDmg = 0, bool bArea = false)
    {
        if (unit == null)
            return;

        // The particle is played only when the power has an effect name and the effect option is
        // on. The sound choice below does not depend on that option.
        if (!string.IsNullOrEmpty(BData.GetPower(eID).strEffect) && GC.option.bShowEffect)
            ParticleMgr.Play(BData.GetPower(eID).strEffect, unit.transform.position, Vector3.one * 1.5f);

        CC.PowerData skillData = BData.GetPower(eID);
        // Powers whose effect name contains "HitLine" pick one of four hit sounds at random. The
        // default branch covers any value GC.GetRandom returns outside 0 to 3.
        if (skillData.strEffect.Contains("HitLine"))
        {
            switch (GC.GetRandom(0, 4))
            {
                case 0:
                    PlaySoundOneShot("010_01", 0.15f);
                    break;
                case 1:
                    PlaySoundOneShot("010_02", 0.15f);
                    break;
                case 2:
                    PlaySoundOneShot("011_01", 0.15f);
                    break;
                case 3:
                    PlaySoundOneShot("011_02", 0.15f);
                    break;
                default:
                    PlaySoundOneShot("010_01", 0.15f);
                    break;
            }
        }

        double fDmg = GC.GetPowerDmg(eID, MWUnit.fFixAtk);
        double fTymToTimer = 0;
        switch (eID)
        {
            case CC.PowerKey.eObey:
                // Obey gains 2% per Betray stack on the target, for example 5 stacks gives ×1.10.
                // A positive GC.fWhipCharmObeyDmgIncPerBetray then multiplies again, so the two
                // bonuses compound rather than add.
                fDmg *= 1d + (unit.GetBuffStack(CC.BuffKey.eBetray) * 0.02f);
                if (GC.fWhipCharmObeyDmgIncPerBetray > 0)
                    fDmg *= 1d + (unit.GetBuffStack(CC.BuffKey.eBetray) * GC.fWhipCharmObeyDmgIncPerBetray);
                if (GC.CheckMWRebirth(CC.MWRebirthKey.eLilithObeyAddCharm))
                    unit.AddBuff(CC.BuffKey.eCharm, GC.GetMWRebirthValueToInt(CC.MWRebirthKey.eLilithObeyAddCharm));
                break;
            case CC.PowerKey.eCharm:
                if (GC.fWhipCharmObeyDmgIncPerBetray > 0)
                    fDmg *= 1d + (unit.GetBuffStack(CC.BuffKey.eBetray) * GC.fWhipCharmObeyDmgIncPerBetray);
                // Random.Range(0f, 1f) below the rebirth value gives that value as the chance, for
                // example 0.3 gives a 30% chance to add one Obey stack.
                if (GC.CheckMWRebirth(CC.MWRebirthKey.eLilithCharmHeal) && UnityEngine.Random.Range(0f, 1f) < GC.GetMWRebirthValue(CC.MWRebirthKey.eLilithCharmHeal))
                    unit.AddBuff(CC.BuffKey.eObey, 1);
                break;
            case CC.PowerKey.eCombust:
                // Combust turns attack × fValueAtk into Burn stacks, rounded up with Math.Ceiling.
                // For example, 10 attack × 0.25 = 2.5 gives 3 stacks. The direct damage computed
                // above is still dealt.
                double fCombust = MWUnit.fFixAtk * skillData.fValueAtk;
                unit.AddBuff(CC.BuffKey.eBurn, Math.Ceiling(fCombust), false, false);
                break;
            case CC.PowerKey.eSplit:
                if (GC.CheckMWRebirth(CC.MWRebirthKey.eEmmaSplitVulnerable))
                {
                    unit.AddBuff(CC.BuffKey.eVulnerable, GC.GetMWRebirthValueToInt(CC.MWRebirthKey.eEmmaSplitVulnerable));
                    unit.AddBuff(CC.BuffKey.eCorrupt, GC.GetMWRebirthValueToInt(CC.MWRebirthKey.eEmmaSplitVulnerable));
                }
                break;
            case CC.PowerKey.eTidalwave:
                // Tidalwave deals no direct damage unless fFixDmg is given. It applies fValue02,
                // truncated to int, as both Slow and Daze stacks.
                fDmg = 0;
                unit.AddBuff(CC.BuffKey.eSlow, (int)skillData.fValue02);
                unit.AddBuff(CC.BuffKey.eDaze, (int)skillData.fValue02);
                break;
            case CC.PowerKey.eFrostbolt:
                // Slow stacks are read before this cast adds its own, so the bonus only counts
                // Slow already on the target. For example, 4 stacks at 0.05 gives ×1.20.
                if (GC.CheckMWRebirth(CC.MWRebirthKey.eMaryelleFrostboltIncDmgBySlow))
                    fDmg *= 1d + (unit.GetBuffStack(CC.BuffKey.eSlow) * GC.GetMWRebirthValue(CC.MWRebirthKey.eMaryelleFrostboltIncDmgBySlow));
                unit.AddBuff(CC.BuffKey.eSlow, (int)skillData.arrBuffValue[0]);
                if (GC.CheckMWRebirth(CC.MWRebirthKey.eMaryelleFrostBoltHaste))
                {
                    // Haste is reduced only when the target already has it, so ReduceBuff is never
                    // called on a unit without Haste.
                    if (unit.CheckBuff(CC.BuffKey.eHaste))
                        unit.ReduceBuff(CC.BuffKey.eHaste, GC.GetMWRebirthValueToInt(CC.MWRebirthKey.eMaryelleFrostBoltHaste));
                }
                if (GC.CheckRelic(CC.RelicKey.eFrostboltAddFrostbite))
                {
                    unit.AddBuff(CC.BuffKey.eFrostbite, GC.GetRelicValue01ToInt(CC.RelicKey.eFrostboltAddFrostbite));
                }
                break;
            case CC.PowerKey.eIgnite:
                // Burn is the attack multiplied by fValueAtk, as in the other cases.
                double fIgnite = skillData.fValueAtk * MWUnit.fFixAtk;
                // This bonus scales with MWUnit's own Haste stacks, not the target's. It changes
                // only the direct damage, not the Burn amount already computed in fIgnite.
                if (GC.fIgniteAddDmgPerHaste > 0 && MWUnit.CheckBuff(CC.BuffKey.eHaste))
                    fDmg *= 1d + (MWUnit.GetBuffStack(CC.BuffKey.eHaste) * GC.fIgniteAddDmgPerHaste);
                unit.AddBuff(CC.BuffKey.eBurn, fIgnite, false, false);
                break;
            case CC.PowerKey.eLifedeath:
                // Lifedeath deals no direct damage. Corpsebomb stacks are fValue01 + fValue02 ×
                // MWUnit level, truncated, for example 3 + 0.5 × 4 = 5.
                fDmg = 0;
                unit.AddBuff(CC.BuffKey.eCorpsebomb, (int)(skillData.fValue01 + (skillData.fValue02 * MWUnit.nLevel)));
                break;
            case CC.PowerKey.eScream:
                if (GC.CheckMWRebirth(CC.MWRebirthKey.eRebeccaScrVulnerable))
                {
                    unit.AddBuff(CC.BuffKey.eVulnerable, GC.GetMWRebirthValueToInt(CC.MWRebirthKey.eRebeccaScrVulnerable));
                }
                break;
            case CC.PowerKey.eDarkbolt:
                double fCorpsebomb = MWUnit.fFixAtk * skillData.fValueAtk;
                // The Corpsebomb amount doubles only when both the rebirth is active and the
                // target is already under Fear.
                if (GC.CheckMWRebirth(CC.MWRebirthKey.eRebeccaFearCorpsebomb) && unit.CheckBuff(CC.BuffKey.eFear))
                    fCorpsebomb *= 2d;
                unit.AddBuff(CC.BuffKey.eCorpsebomb, fCorpsebomb, false, false);
                if (GC.CheckMWRebirth(CC.MWRebirthKey.eRebeccaDkbtVulnerable))
                {
                    unit.AddBuff(CC.BuffKey.eVulnerable, GC.GetMWRebirthValueToInt(CC.MWRebirthKey.eRebeccaDkbtVulnerable));
                }
                if (GC.CheckMWRebirth(CC.MWRebirthKey.eRebeccaDarboltDmgByUndead))
                {
                    // Darkbolt's direct damage grows with MWUnit's Undead stacks. This is applied
                    // after the Corpsebomb amount is fixed, so it does not affect Corpsebomb.
                    fDmg *= 1d + (MWUnit.GetBuffStack(CC.BuffKey.eUndead) * GC.GetMWRebirthValue(CC.MWRebirthKey.eRebeccaDarboltDmgByUndead));
                }
                break;
            case CC.PowerKey.eShout:
                // Shout gives the target Rage equal to attack × fValueAtk. With the relic, it also
                // heals that same target through OnUnitHeal with no caster and no skill key.
                unit.AddBuff(CC.BuffKey.eRage, MWUnit.fFixAtk * skillData.fValueAtk, false, false);
                if (GC.CheckRelic(CC.RelicKey.eShoutHealMW))
                {
                    OnUnitHeal(unit, GC.GetRelicValue01(CC.RelicKey.eShoutHealMW), null, CC.SkillKey.eNone);
                }
                break;
            case CC.PowerKey.eWhip:
                if (GC.fWhipCharmObeyDmgIncPerBetray > 0)
                    fDmg *= 1d + (unit.GetBuffStack(CC.BuffKey.eBetray) * GC.fWhipCharmObeyDmgIncPerBetray);
                // The Ecstacy chance is a fixed 20% here, unlike the Charm heal chance, which is
                // read from the rebirth value.
                if (GC.CheckMWRebirth(CC.MWRebirthKey.eLilithWhipCharm) && UnityEngine.Random.Range(0f, 1f) < 0.2f)
                    unit.AddBuff(CC.BuffKey.eEcstacy, skillData.fValue01);
                break;
            case CC.PowerKey.eBite:
                // Bite first adds a flat bonus of Vamp stacks × rebirth value, then multiplies by
                // Bloodlust. For example, 50 base + 10 × 2 = 70, and 3 Bloodlust at 0.1 gives 70 ×
                // 1.3 = 91.
                if (GC.CheckMWRebirth(CC.MWRebirthKey.eElizabethBiteVampDmg) && MWUnit.CheckBuff(CC.BuffKey.eVamp))
                    fDmg += MWUnit.GetBuffStack(CC.BuffKey.eVamp) * GC.GetMWRebirthValue(CC.MWRebirthKey.eElizabethBiteVampDmg);
                if (MWUnit.CheckBuff(CC.BuffKey.eBloodlust))
                    fDmg *= 1d + MWUnit.GetBuffStack(CC.BuffKey.eBloodlust) * skillData.fValue01;
                break;
            case CC.PowerKey.eBatswarm:
                // Vamp stacks are attack × fValueAtk. When fBatSwarmVampToRage is positive, the
                // target also gains that fraction of the same amount as Rage.
                double fVamp = MWUnit.fFixAtk * skillData.fValueAtk;
                unit.AddBuff(CC.BuffKey.eVamp, fVamp, false, false);
                if (GC.fBatSwarmVampToRage > 0)
                {
                    unit.AddBuff(CC.BuffKey.eRage, fVamp * GC.fBatSwarmVampToRage, false, false);
                }
                if (GC.nGiveFocusOnBatswarm > 0)
                {
                    unit.AddBuff(CC.BuffKey.eFocus, GC.nGiveFocusOnBatswarm);
                }
                break;
            case CC.PowerKey.ePurify:
                unit.AddBuff(CC.BuffKey.eRage, MWUnit.fFixAtk * skillData.fValueAtk, false, false);
                break;
            case CC.PowerKey.eThunderbolt:
                if (GC.fThnboltIncDmgPerRecharge > 0)
                    fDmg *= 1d + unit.GetBuffStack(CC.BuffKey.eRecharge) * GC.fThnboltIncDmgPerRecharge;
                // fTymToTimer holds the Shock amount, attack × fValueAtk, applied to the target
                // straight after.
                fTymToTimer = skillData.fValueAtk * MWUnit.fFixAtk;
                unit.AddBuff(CC.BuffKey.eShock, fTymToTimer, false, false);
                if (GC.CheckMWRebirth(CC.MWRebirthKey.eIreaThunderboltAddStun))
                {
                    // On a successful roll the rebirth value serves as both the chance and the
                    // number of Recharge stacks added.
                    if (UnityEngine.Random.Range(0f, 1f) < GC.GetMWRebirthValue(CC.MWRebirthKey.eIreaThunderboltAddStun))
                        unit.AddBuff(CC.BuffKey.eRecharge, GC.GetMWRebirthValueToInt(CC.MWRebirthKey.eIreaThunderboltAddStun));
                }
                break;
            case CC.PowerKey.eBlindingFlash:
                // fTymToTimer starts at 0 in each call and only the Thunderbolt, VenomFang and
                // SnakeTrap cases set it. In this case the Shock branch is entered only if it is
                // positive at this point.
                if (fTymToTimer > 0)
                {
                    unit.AddBuff(CC.BuffKey.eShock, fTymToTimer, false, false);
                }
                break;
            case CC.PowerKey.eThunderBranding:
                if (GC.CheckMWRebirth(CC.MWRebirthKey.eIreaThunderBrandingAddStun))
                {
                    unit.AddBuff(CC.BuffKey.eVulnerable, GC.GetMWRebirthValueToInt(CC.MWRebirthKey.eIreaThunderBrandingAddStun));
                }
                break;
            case CC.PowerKey.eVenomFang:
                fTymToTimer = skillData.fValueAtk * MWUnit.fFixAtk;
                unit.AddBuff(CC.BuffKey.ePoison, fTymToTimer, false, false);
                break;
            case CC.PowerKey.eInfect:
                unit.AddBuff(CC.BuffKey.eCoagulate, skillData.fValue02);
                if (GC.CheckMWRebirth(CC.MWRebirthKey.eViperInfectAddVulnerable))
                {
                    unit.AddBuff(CC.BuffKey.eVulnerable, GC.GetMWRebirthValueToInt(CC.MWRebirthKey.eViperInfectAddVulnerable));
                }
                break;
            case CC.PowerKey.eSnakeTrap:
                fTymToTimer = skillData.fValueAtk * MWUnit.fFixAtk;
                unit.AddBuff(CC.BuffKey.ePoison, fTymToTimer, false, false);
                unit.AddBuff(CC.BuffKey.eSpore, skillData.fValue01);
                if (GC.CheckMWRebirth(CC.MWRebirthKey.eViperSnakeTrapAddDaze))
                {
                    unit.AddBuff(CC.BuffKey.eDaze, GC.GetMWRebirthValueToInt(CC.MWRebirthKey.eViperSnakeTrapAddDaze));
                }
                break;
            case CC.PowerKey.eGaze:
                if (GC.CheckMWRebirth(CC.MWRebirthKey.eViperGazeStiffAllEnemies))
                {
                    // With the rebirth active, Stiff is applied to any target. Otherwise only
                    // targets whose current area holds a DarkRoad room get it, and each link of
                    // the area-to-room chain is null-checked first.
                    unit.AddBuff(CC.BuffKey.eStiff, skillData.fValue02);
                }
                else
                {
                    if (unit.nowArea != null && unit.nowArea.scRoom != null && unit.nowArea.scRoom.eRoom == CC.RoomKey.eDarkRoad)
                    {
                        unit.AddBuff(CC.BuffKey.eStiff, skillData.fValue02);
                    }
                }
                break;
        }

        // Any non-zero fFixDmg, including a negative one, overrides the computed damage. A
        // negative result then fails the positive check and deals nothing.
        if (fFixDmg != 0)
            fDmg = fFixDmg;
        // CalcTakeDamage turns raw damage into the amount taken from this source, and SetDamage
        // applies it. Both are tagged as coming from the Mawang source.
        if (fDmg > 0)
            unit.SetDamage(unit.CalcTakeDamage(fDmg, CC.SkillKey.eNone, false, CC.DamageSource.eMawang), false, CC.DamageSource.eMawang);
        // The power's own buff is added after damage, so it is added even when the hit has just
        // killed the unit.
        unit.AddBuff(eID);

        if (unit.isDead)
        {
            // The power-kill counter rises before OnKillUnit runs, with MWUnit credited as the
            // killer.
            nHeroKillOnPower++;
            OnKillUnit(MWUnit, unit, CC.SkillKey.eNone);
            if (unit.isDead && eID == CC.PowerKey.eIgnite)
            {
                if (GC.CheckMWRebirth(CC.MWRebirthKey.eTaniaIgniteBurn))
                {
                    // The hero list is copied into a new list so the loop walks a fixed set even
                    // if damage below changes listAllHero.
                    List<Unit> listUnit = new List<Unit>();
                    listUnit.AddRange(listAllHero);
                    // The dead unit's remaining Burn stacks become raw damage to every other
                    // living hero in the same area. For example, 40 Burn stacks deal 40 before
                    // reductions to each neighbour.
                    double fCopyDmg = unit.GetBuffStack(CC.BuffKey.eBurn);
                    for (int k = 0; k < listUnit.Count; ++k)
                    {
                        if (listUnit[k] == null || listUnit[k].isDead)
                            continue;
                        if (listUnit[k].nowArea != unit.nowArea)
                            continue;
                        if (unit == listUnit[k])
                            continue;

                        listUnit[k].SetDamage(listUnit[k].CalcTakeDamage(fCopyDmg, CC.SkillKey.eNone, true, CC.DamageSource.eBuff));
                    }
                }
            }
        }

        // The RageKing book buff goes to every hero target once the book is read, even one that
        // died in this call.
        if (unit.isHero && GC.isBookRead(CC.BookKey.eRageKing))
            unit.AddBuffByBook(CC.BookKey.eRageKing);
    }

    /// <summary>
    /// Adds the power's buff to every living hero once every fInterval seconds, nCycle times. The
    /// timer advances only while isFocusedMain is true, so time away from the main view does not
    /// count. Subtracting fInterval keeps any overshoot, for example 1.02 s with a 1 s interval
    /// leaves 0.02 s, but at most one cycle fires per frame.
    /// </summary>
    IEnumerator AddBuffByTimer(CC.PowerKey eID, float fInterval, int nCycle)
    {
        CC.PowerData data = BData.GetPower(eID);
        int nTempCycle = 0;
        float fTimer = 0;
        while (nTempCycle < nCycle)
        {
            if (isFocusedMain) fTimer += Time.deltaTime;
            if (fTimer >= fInterval)
            {
                // This is a reference to listAllHero, not a copy, so heroes added or removed
                // between frames are seen on the next tick.
                List<Unit> listUnit = listAllHero;
				for (int i = 0; i < listUnit.Count; ++i)
				{
					if (listUnit[i] == null || listUnit[i].isDead)
						continue;

					listUnit[i].AddBuff(eID);
					if (GC.option.bShowEffect)
						ParticleMgr.Play(data.strEffect, listUnit[i].transform.position);
                }
                fTimer -= fInterval;
                nTempCycle++;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Clicks reach the selected power only while the dungeon UI is in battle mode and only when
    /// the clicked unit is a hero. All other clicks are ignored.
    /// </summary>
    public void OnUnitClick(Unit _unit)
    {
        if (GC.eDungeonUIType.Equals(CC.UIActionType.eBattle))
        {
            if (_unit.isHero)
                OnActivePower(eSelectedPower, _unit);
        }
    }

    /// <summary>
    /// Slides the power and mana panels with an exponential ease-out. Showing starts them at y -200
    /// and -60, waits 0.25 s, then moves them up by 240 and 100 to reach 40. Hiding reverses this
    /// from 40 with no wait.
    /// </summary>
    IEnumerator ShowBattlePanel(bool bEnable)
    {
        if (bEnable)
        {
            rtPowerPanel.anchoredPosition = new Vector2(rtPowerPanel.anchoredPosition.x, -200);
            rtManaPanel.anchoredPosition = new Vector2(rtManaPanel.anchoredPosition.x, -60);
            // WaitForSeconds follows the scaled game time, while the slide below uses unscaled
            // time, so only this pause is affected by the time scale.
            yield return new WaitForSeconds(0.25f);
        }
        else
        {
            rtPowerPanel.anchoredPosition = new Vector2(rtPowerPanel.anchoredPosition.x, 40);
            rtManaPanel.anchoredPosition = new Vector2(rtManaPanel.anchoredPosition.x, 40);
        }

        Vector2 vPowerStart = rtPowerPanel.anchoredPosition;
        Vector2 vManaStart = rtManaPanel.anchoredPosition;

        Vector2 vPowerMove = new Vector2(0, bEnable ? 240 : -240);
        Vector2 vManaMove = new Vector2(0, bEnable ? 100 : -100);
        float fTime = 0f;

        while (true)
        {
            // Unscaled time keeps the slide moving even when the game's time scale is zero.
            fTime += Time.unscaledDeltaTime;
            rtManaPanel.anchoredPosition = vManaStart + (vManaMove * Easing.Exponential.Out(fTime));
            rtPowerPanel.anchoredPosition = vPowerStart + (vPowerMove * Easing.Exponential.Out(fTime));
            // The loop runs one frame past fTime 1 and then exits. The positions set after the
            // loop fix each panel exactly at its end point.
            if (fTime > 1)
                break;
            yield return null;
        }

        if (!bEnable)
        {
            rtPowerPanel.anchoredPosition = new Vector2(rtPowerPanel.anchoredPosition.x, -200);
            rtManaPanel.anchoredPosition = new Vector2(rtManaPanel.anchoredPosition.x, -60);
        }
        else
        {
            rtPowerPanel.anchoredPosition = new Vector2(rtPowerPanel.anchoredPosition.x, 40);
            rtManaPanel.anchoredPosition = new Vector2(rtManaPanel.anchoredPosition.x, 40);
        }
    }

    /// <summary>
    /// Plays the click sound and switches the UI to the battle result screen.
    /// </summary>
    public void BackBattleReward()
    {
        PlaySoundOneShot("click", 0.15f);
        SettingUI(CC.UIActionType.eBattleResult, true);
    }

    /// <summary>
    /// Hands out a pooled room-modification row, preferring the first inactive one. When none is
    /// free it clones element 0 under the same parent, so the list must hold at least one item. The
    /// row's material entries are hidden and the row is activated before it is returned.
    /// </summary>
    public ScrollItemRoomSpecialModi nextSpecialModiListItem
    {
        get
        {
            ScrollItemRoomSpecialModi item = null;
            for (int i = 0; i < listSpecialModiList.Count; ++i)
            {
                if (!listSpecialModiList[i].gameObject.activeSelf)
                {
                    item = listSpecialModiList[i];
                    break;
                }
            }
            if (item == null)
            {
                GameObject goItem = Instantiate(listSpecialModiList[0].gameObject);
                RectTransform rtItem = goItem.transform as RectTransform;
                rtItem.SetParent(listSpecialModiList[0].transform.parent, false);
                rtItem.localPosition = Vector3.zero;
                rtItem.localScale = Vector3.one;
                item = goItem.GetComponent<ScrollItemRoomSpecialModi>();
                listSpecialModiList.Add(item);
            }

            for (int i = 0; i < item.listMaterialItem.Count; ++i)
            {
                item.listMaterialItem[i].gameObject.SetActive(false);
            }
            item.gameObject.SetActive(true);
            return item;
        }
    }

    /// <summary>
    /// Works the same way as nextSpecialRoomModiListItem but for monster modification rows. It
    /// relies on listSpecialMonsterModiList having an element 0 to clone.
    /// </summary>
    public ScrollItemMonsterSpecialModi nextSpecialMonsterModiListItem
    {
        get
        {
            ScrollItemMonsterSpecialModi item = null;
            for (int i = 0; i < listSpecialMonsterModiList.Count; ++i)
            {
                if (!listSpecialMonsterModiList[i].gameObject.activeSelf)
                {
                    item = listSpecialMonsterModiList[i];
                    break;
                }
            }
            if (item == null)
            {
                GameObject goItem = Instantiate(listSpecialMonsterModiList[0].gameObject);
                RectTransform rtItem = goItem.transform as RectTransform;
                rtItem.SetParent(listSpecialMonsterModiList[0].transform.parent, false);
                rtItem.localPosition = Vector3.zero;
                rtItem.localScale = Vector3.one;
                item = goItem.GetComponent<ScrollItemMonsterSpecialModi>();
                listSpecialMonsterModiList.Add(item);
            }

            for (int i = 0; i < item.listMaterialItem.Count; ++i)
            {
                item.listMaterialItem[i].gameObject.SetActive(false);
            }
            item.gameObject.SetActive(true);
            return item;
        }
    }

    /// <summary>
    /// Opens the special-modification panel for the selected area. It stops with a message when no
    /// area is selected, when gold is below the store price, or when a unique room of that type is
    /// already set. The gold is only checked here and is not spent.
    /// </summary>
    public void InitSpecialModiRoomMake()
    {
        if (objSeleItem == null)
            return;
        if (GC.nRefGold < GC.GetStorePrice(CC.ActionStoreKey.eRoomModi))
        {
            SetMsg(BData.GetStrings("UI0028"), true);
            return;
        }

        txtSpecialModiStart.text = BData.GetStrings("UI0190");
        textSpecialModiBack.text = BData.GetStrings("UI0203");

        // objSeleItem is cast directly, so it must hold a CC.PlayerAreaData at this point.
        CC.PlayerAreaData data = (CC.PlayerAreaData)objSeleItem;
        eSpecialModiMain = data.eRoomID;
        CC.RoomData roomData = BData.GetRoom(eSpecialModiMain);
        if (roomData.bUnique)
        {
            if (GC.CheckSpecialModiRoom(eSpecialModiMain))
            {
                SetMsg(BData.GetStrings("ui_unique_facility_already_set"), true);
                return;
            }
        }

        for (int i = 0; i < itemSpecialModi.listMaterialItem.Count; ++i)
        {
            itemSpecialModi.listMaterialItem[i].gameObject.SetActive(false);
        }
        itemSpecialModi.InitItem(roomData, rtTopBoard);
        SettingUI(CC.UIActionType.eRoomSpecialModi, true);

        // All build markers are hidden first. RefreshSpecialModiMaterial then re-shows only the
        // areas that are valid materials.
        List<Area> listArea = new List<Area>(dictArea.Values);
        for (int i = 0; i < listArea.Count; ++i)
        {
            listArea[i].goBuildChk.gameObject.gameObject.SetActive(false);
        }
        PlaySoundOneShot("popup_open", 0.15f);
        RefreshSpecialModiMaterial();
    }

    /// <summary>
    /// Shows which placed rooms can be used as materials for the current recipe. Rooms are grouped
    /// by key when that key appears in the recipe. Each slot's matching rooms get a visible marker:
    /// green when their area UID is already chosen in some slot, dark red otherwise. Every room's
    /// marker is turned off first, so rooms outside the recipe stay hidden.
    /// </summary>
    public void RefreshSpecialModiMaterial()
    {
        List<CC.RoomKey> listMaterial = BData.GetRoom(itemSpecialModi.itemMain.eRoomKey).listRecipe;

        List<Room> listRoom = new List<Room>(dictRoom.Values);

        Dictionary<CC.RoomKey, List<Room>> dicMaterialArea = new Dictionary<CC.RoomKey, List<Room>>();
        for (int i = 0; i < listRoom.Count; ++i)
        {
            listRoom[i].scArea.goBuildChk.gameObject.SetActive(false);
            if (!listMaterial.Contains(listRoom[i].eRoom))
                continue;

            List<Room> listAreas;
            if (dicMaterialArea.ContainsKey(listRoom[i].eRoom))
            {
                listAreas = dicMaterialArea[listRoom[i].eRoom];
            }
            else
            {
                listAreas = new List<Room>();
                dicMaterialArea.Add(listRoom[i].eRoom, listAreas);
            }
            listAreas.Add(listRoom[i]);
            dicMaterialArea[listRoom[i].eRoom] = listAreas;
        }

        List<long> listSeleID = new List<long>();
        for (int i = 0; i < itemSpecialModi.listMaterialItem.Count; ++i)
        {
            itemSpecialModi.listMaterialItem[i].uSelectID = itemSpecialModi.listMaterialItem[i].uSelectID;
            // A uSelectID of 0 means the slot is still empty, so it is left out of the selected
            // set.
            if (itemSpecialModi.listMaterialItem[i].uSelectID == 0)
                continue;
            listSeleID.Add(itemSpecialModi.listMaterialItem[i].uSelectID);
        }

        for (int i = 0; i < itemSpecialModi.listMaterialItem.Count; ++i)
        {
            CC.RoomKey eRoomKey = itemSpecialModi.listMaterialItem[i].eRoomKey;
            if (dicMaterialArea.ContainsKey(eRoomKey))
            {
                List<Room> listAreas = dicMaterialArea[eRoomKey];
                for (int j = 0; j < listAreas.Count; ++j)
                {
                    listAreas[j].scArea.goBuildChk.gameObject.SetActive(true);
                    if (!listSeleID.Contains(listAreas[j].scArea.uAreaUID))
                    {
                        listAreas[j].scArea.srBuildChk.color = new Color(0.44f, 0f, 0f);
                    }
                    else
                    {
                        listAreas[j].scArea.srBuildChk.color = new Color(0f, 0.30f, 0.13f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Puts the room with this ID into the first empty slot whose key matches that room's type. An
    /// ID already held by any slot is ignored, so one room cannot fill two slots. dictRoom is
    /// indexed directly, so an unknown ID throws KeyNotFoundException. If no slot matches, nothing
    /// is stored but the markers are still refreshed.
    /// </summary>
    public void SelectSpecialModiMaterial(long uID)
    {
        for (int i = 0; i < itemSpecialModi.listMaterialItem.Count; ++i)
        {
            if (itemSpecialModi.listMaterialItem[i].uSelectID == uID)
                return;
        }

        for (int i = 0; i < itemSpecialModi.listMaterialItem.Count; ++i)
        {
            if (itemSpecialModi.listMaterialItem[i].uSelectID == 0 && itemSpecialModi.listMaterialItem[i].eRoomKey == dictRoom[uID].eRoom)
            {
                itemSpecialModi.listMaterialItem[i].uSelectID = uID;
                break;
            }
        }

        RefreshSpecialModiMaterial();
    }

    /// <summary>
    /// Gathers the chosen rooms' data in slot order and stops at the first empty or unknown slot,
    /// so slots after a gap are never counted. Slots whose key is not in the recipe are skipped.
    /// </summary>
    public void StartSpecialModi()
    {
        List<CC.RoomKey> listMaterial = BData.GetRoom(eSpecialModiMain).listRecipe;

        List<CC.PlayerAreaData> listSeleRoomData = new List<CC.PlayerAreaData>();
        for (int i = 0; i < itemSpecialModi.listMaterialItem.Count; ++i)
        {
            long uSeleID = itemSpecialModi.listMaterialItem[i].uSelectID;
            if (uSeleID == 0 || GC.GetPlayerAreaData(uSeleID) == null)
                break;
            if (!listMaterial.Contains(itemSpecialModi.listMaterialItem[i].eRoomKey))
                continue;

            listSeleRoomData.Add(GC.GetPlayerAreaData(uSeleID));
        }

        // Fewer collected rooms than recipe entries means the recipe is incomplete. In that case
        // it shows a message and sends nothing.
        if (listMaterial.Count > listSeleRoomData.Count)
        {
            SetMsg(BData.GetStrings("UI0189"), true);
            return;
        }

        // The button is disabled before the request so the same materials cannot be submitted
        // twice.
        btnMakeSpecialModiRoom.interactable = false;
        GC.MakeSpecialModiRoom(eSpecialModiMain, listSeleRoomData);
    }

    /// <summary>
    /// Opens the tutorial for whichever kind is stored in nowTutorialKind.
    /// </summary>
    public void ClickTutorialButton()
    {
        ShowTutorial(nowTutorialKind);
    }
}
