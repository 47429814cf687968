using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CC;

public partial class pageDefence : UIMgr
{
    #region Target
    public Room GetRoom(long uAreaUID)
    {
        // Null for an area that is not a room.
        return dictRoom.ContainsKey(uAreaUID) ? dictRoom[uAreaUID] : null;
    }

    /// <summary>
    /// Living units of one side whose current area is uAreaUID.
    /// </summary>
    public List<Unit> GetUnitInArea(long uAreaUID, bool isHero)
    {
        List<Unit> list = new List<Unit>();
        List<Unit> listSide = isHero ? listAllHero : listAllMonster;
        for (int i = 0; i < listSide.Count; i++)
        {
            // A unit without a current area never counts, whatever area is asked.
            if (listSide[i] != null && !listSide[i].isDead && listSide[i].nowArea != null && listSide[i].nowArea.uAreaUID == uAreaUID)
                list.Add(listSide[i]);
        }
        return list;
    }

    /// <summary>
    /// Living units of one side in uAreaUID and in the areas around it.
    /// </summary>
    public List<Unit> GetAdjacentUnit(long uAreaUID, bool isHero)
    {
        List<Unit> list = GetUnitInArea(uAreaUID, isHero);
        // An area without an adjacency entry yields only its own units. Nothing removes
        // duplicates, so an area listed twice, or listed as its own neighbour, adds its units
        // again.
        if (GC.dictAdjacentArea.ContainsKey(uAreaUID))
        {
            for (int i = 0; i < GC.dictAdjacentArea[uAreaUID].Count; i++)
                list.AddRange(GetUnitInArea(GC.dictAdjacentArea[uAreaUID][i], isHero));
        }
        return list;
    }

    List<Unit> GetUnitInDungeon(bool isHero)
    {
        return (isHero ? listAllHero : listAllMonster).FindAll(x => x != null && !x.isDead);
    }

    /// <summary>
    /// Taunting units come first; the rest in list order, or at random when bRandom.
    /// </summary>
    List<Unit> PickTarget(List<Unit> list, int nCount, bool bRandom)
    {
        // listFindTarget and listFindTargetResult are shared buffers cleared on each call.
        // GetRange returns a new list, so a caller's result survives the next call.
        listFindTarget.Clear();
        listFindTargetResult.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            // Taunting units keep their input order and are never shuffled, so they fill the first
            // slots. Example: [A, B taunting, C] with nCount 2 and bRandom false gives [B, A].
            if (list[i].CheckBuff(BuffKey.eTaunt))
                listFindTargetResult.Add(list[i]);
            else
                listFindTarget.Add(list[i]);
        }
        while (listFindTarget.Count > 0)
        {
            int nIdx = bRandom ? GC.GetRandom(0, listFindTarget.Count) : 0;
            listFindTargetResult.Add(listFindTarget[nIdx]);
            listFindTarget.RemoveAt(nIdx);
        }
        // nCount 0 gives an empty list; a negative nCount makes GetRange throw.
        return listFindTargetResult.GetRange(0, Mathf.Min(nCount, listFindTargetResult.Count));
    }

    /// <summary>
    /// Finds who an effect of eTarget reaches, seen from side isHero in uAreaUID. A charmed or
    /// betraying caster turns on its own side. unitTarget is the visitor or attacker the effect
    /// answers; bRandom picks single targets at random instead of front first.
    /// </summary>
    public List<Unit> GetTarget(long uAreaUID, bool isHero, TargetFindType eTarget, int nCount, Unit caster, Unit unitTarget, bool bRandom = false)
    {
        bool isEnemyHero = !isHero;
        // A charmed or betraying caster flips only the enemy side onto its own side. Ally types
        // keep isHero, so under charm both allies and enemies resolve to the caster's side.
        // bNoAllyAttack blocks the flip.
        if (caster != null && !caster.bNoAllyAttack && (caster.CheckBuff(BuffKey.eCharm) || caster.CheckBuff(BuffKey.eBetray)))
            isEnemyHero = isHero;

        List<Unit> list = new List<Unit>();
        switch (eTarget)
        {
            case TargetFindType.eSelf:
                if (caster != null)
                    list.Add(caster);
                break;
            case TargetFindType.eMawang:
                if (MWUnit != null)
                    list.Add(MWUnit);
                break;
            case TargetFindType.eAttacker:
            case TargetFindType.eVisitor:
                if (unitTarget != null)
                    list.Add(unitTarget);
                break;
            case TargetFindType.eLastDeal:
                if (caster != null && caster.lastDealTarget != null)
                    list.Add(caster.lastDealTarget);
                break;
            case TargetFindType.eAlly:
                list.AddRange(PickTarget(GetUnitInArea(uAreaUID, isHero), nCount, bRandom));
                break;
            case TargetFindType.eEnemy:
                list.AddRange(PickTarget(GetUnitInArea(uAreaUID, isEnemyHero), nCount, bRandom));
                break;
            case TargetFindType.eAllAllies:
            // eAllAllies is limited to the area just like eAreaAllies; eDungeonAllies covers the
            // whole dungeon.
            case TargetFindType.eAreaAllies:
                list.AddRange(GetUnitInArea(uAreaUID, isHero));
                break;
            case TargetFindType.eAllEnemies:
            case TargetFindType.eAreaEnemies:
                list.AddRange(GetUnitInArea(uAreaUID, isEnemyHero));
                break;
            case TargetFindType.eNearAllies:
                list.AddRange(GetAdjacentUnit(uAreaUID, isHero));
                break;
            case TargetFindType.eNearEnemies:
                list.AddRange(GetAdjacentUnit(uAreaUID, isEnemyHero));
                break;
            case TargetFindType.eDungeonAllies:
                list.AddRange(GetUnitInDungeon(isHero));
                break;
            case TargetFindType.eDungeonEnemies:
                list.AddRange(GetUnitInDungeon(isEnemyHero));
                break;
            case TargetFindType.eBattleHero:
                // Ignores charm and isHero: always the living heroes with isBattle set.
                list.AddRange(GetUnitInDungeon(true).FindAll(x => x.isBattle));
                break;
            case TargetFindType.eRandomEnemies:
                // Always random, whatever bRandom says; nCount caps the picks from the whole
                // dungeon.
                list.AddRange(PickTarget(GetUnitInDungeon(isEnemyHero), nCount, true));
                break;
        }
        // Self, MWUnit, the answered unit and the last-dealt target are added without a death
        // check. This filter drops them when dead, so the result can be empty.
        list.RemoveAll(x => x == null || x.isDead);
        return list;
    }

    /// <summary>
    /// Trap rooms an effect of eTarget reaches from uAreaUID.
    /// </summary>
    public List<Room> GetTargetRoom(long uAreaUID, TargetFindType eTarget)
    {
        List<Room> list = new List<Room>();
        // Only the two trap types find rooms; every other type gives an empty list.
        if (eTarget == TargetFindType.eDungeonTrap)
        {
            // A new list, so callers can change the result without touching listTrap.
            list.AddRange(listTrap);
        }
        else if (eTarget == TargetFindType.eNearTrap)
        {
            // The area's own trap room comes first, then the adjacent trap rooms.
            if (GetRoom(uAreaUID) != null && listTrap.Contains(GetRoom(uAreaUID)))
                list.Add(GetRoom(uAreaUID));
            list.AddRange(GetAdjacentRoom(uAreaUID).FindAll(x => listTrap.Contains(x)));
        }
        return list;
    }

    public bool IsAreaEnemyTarget(TargetFindType eTarget)
    {
        // Multi-target enemy types only; eEnemy picks a limited count and is left out.
        return eTarget == TargetFindType.eAllEnemies || eTarget == TargetFindType.eAreaEnemies || eTarget == TargetFindType.eNearEnemies
            || eTarget == TargetFindType.eDungeonEnemies || eTarget == TargetFindType.eRandomEnemies;
    }

    /// <summary>
    /// Target types that are looked up from the unit's current area.
    /// </summary>
    public bool IsInAreaTarget(TargetFindType eTarget)
    {
        // Types that need nowArea; the skill handlers skip a unit that has none. Dungeon-wide and
        // single-unit types work without an area.
        switch (eTarget)
        {
            case TargetFindType.eAlly:
            case TargetFindType.eEnemy:
            case TargetFindType.eAllAllies:
            case TargetFindType.eAllEnemies:
            case TargetFindType.eAreaAllies:
            case TargetFindType.eAreaEnemies:
            case TargetFindType.eNearAllies:
            case TargetFindType.eNearEnemies:
            case TargetFindType.eNearTrap:
                return true;
        }
        return false;
    }

    public void GiveBuffToArea(bool isHero, long uAreaUID, BuffKey eKey, double nValue, bool bStatic)
    {
        List<Unit> list = GetUnitInArea(uAreaUID, isHero);
        for (int i = 0; i < list.Count; i++)
            list[i].AddBuff(eKey, nValue, false, bStatic);
    }
    #endregion

    #region Unit
    public Unit GetMonsterPrefab()
    {
        for (int i = 0; i < listMonsterPool.Count; i++)
        {
            if (!listMonsterPool[i].gameObject.activeSelf)
                return listMonsterPool[i];
        }

        // Every pooled monster is active at this point, so the clone copies the active state of
        // element 0. The pool must hold at least one unit. A monster returns to the pool by being
        // deactivated.
        GameObject clone = GameObject.Instantiate(listMonsterPool[0].gameObject);
        // false keeps the local position, rotation and scale under the shared parent.
        clone.transform.SetParent(listMonsterPool[0].transform.parent, false);
        Unit unit = clone.GetComponent<Unit>();
        listMonsterPool.Add(unit);
        return unit;
    }

    /// <summary>
    /// Heroes spawn with the buffs of the goddesses present in this battle.
    /// </summary>
    public void AddGoddessToHero(Unit hero)
    {
        foreach (KeyValuePair<GoddessType, float> pair in dictGoddess)
        {
            BuffKey eBuff = BuffKey.eNone;
            switch (pair.Key)
            {
                case GoddessType.eGoddessBlock:         eBuff = BuffKey.eBlock; break;
                case GoddessType.eGoddessEvade:         eBuff = BuffKey.eEvade; break;
                case GoddessType.eGoddessImmune:        eBuff = BuffKey.eImmune; break;
                case GoddessType.eGoddessShield:        eBuff = BuffKey.eShield; break;
                case GoddessType.eGoddessAbsorb:        eBuff = BuffKey.eAbsorb; break;
                case GoddessType.eGoddessUndead:        eBuff = BuffKey.eUndead; break;
                case GoddessType.eGoddessTrap:          eBuff = BuffKey.eTrapevade; break;
                case GoddessType.eGoddessBomb:          eBuff = BuffKey.eLivingBomb; break;
                case GoddessType.eGoddessHeroMirror:    eBuff = BuffKey.eMirror; break;
                case GoddessType.eGoddessHeroSwift:     eBuff = BuffKey.eSwift; break;
                case GoddessType.eGoddessHeroElastic:   eBuff = BuffKey.eElastic; break;
                case GoddessType.eGoddessHeroHaste:     eBuff = BuffKey.eHaste; break;
                case GoddessType.eGoddessHeroFocus:     eBuff = BuffKey.eFocus; break;
                case GoddessType.eGoddessHeroHide:      eBuff = BuffKey.eHide; break;
            }
            // Goddess types with no case here, such as eGoddessStiffOnMWRoom, give no spawn buff.
            // The value is rounded up: 2.3 gives 3.
            if (eBuff != BuffKey.eNone)
                hero.AddBuff(eBuff, Math.Ceiling(pair.Value), true);
        }
    }

    /// <summary>
    /// Applies the hero upgrade cards that give a unit buffs or immunities when it appears.
    /// </summary>
    public void SetHeroUpgradeCard(Unit unit)
    {
        // Heroes take four card commands; monsters take only the flat and HP-based ones.
        HeroUpgradeCmd[] arrCmd = unit.isHero
            ? new HeroUpgradeCmd[] { HeroUpgradeCmd.eUpgHeroGiveBuff, HeroUpgradeCmd.eUpgHeroBuffByHP, HeroUpgradeCmd.eUpgHeroBuffByDay, HeroUpgradeCmd.eUpgHeroImmune }
            : new HeroUpgradeCmd[] { HeroUpgradeCmd.eUpgMonGiveBuff, HeroUpgradeCmd.eUpgMonBuffByHP };

        for (int i = 0; i < arrCmd.Length; i++)
        {
            List<HeroUpgradeKey> listKey = GC.GetPlayerHeroUpgradeCardByCmd(arrCmd[i]);
            for (int j = 0; j < listKey.Count; j++)
            {
                HeroUpgradeCardData data = BData.GetHeroUpgradeData(listKey[j]);
                int nCount = GC.GetHeroUpgradeCount(listKey[j]);
                // Cards with no buff or a count of zero are skipped.
                if (data.eBuffkey == BuffKey.eNone || nCount <= 0)
                    continue;

                switch (arrCmd[i])
                {
                    case HeroUpgradeCmd.eUpgHeroImmune:
                        unit.AddImmune(data.eBuffkey);
                        break;
                    case HeroUpgradeCmd.eUpgHeroBuffByHP:
                    case HeroUpgradeCmd.eUpgMonBuffByHP:
                        // Example: max HP 500, fValue 0.015 and three cards give ceil(22.5) = 23.
                        unit.AddBuff(data.eBuffkey, Math.Ceiling(unit.fFixMaxHP * data.fValue * nCount), true);
                        break;
                    case HeroUpgradeCmd.eUpgHeroBuffByDay:
                        // The day is cast to int before scaling: fValue 0.5 on day 7 with one card
                        // gives ceil(3.5) = 4.
                        unit.AddBuff(data.eBuffkey, Math.Ceiling(data.fValue * (int)GC.nRefDay * nCount), true);
                        break;
                    default:
                        unit.AddBuff(data.eBuffkey, Math.Ceiling(data.fValue * nCount), true);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Sums the buffs that the monsters' dungeon-visit skills give every hero who comes in.
    /// </summary>
    public void RefreshDungeonVisitBuff()
    {
        // Rebuilt from scratch, so it must run again after monsters join, leave or change attack.
        dictDungeonVisitBuff.Clear();
        for (int i = 0; i < listAllMonster.Count; i++)
        {
            Unit unit = listAllMonster[i];
            for (int j = 0; j < unit.listSkill.Count; j++)
            {
                SkillData data = BData.GetSkill(unit.listSkill[j]);
                if (data.eType != SkillType.eDungeonVisit)
                    continue;

                for (int k = 0; k < data.arrBuffKey.Length; k++)
                {
                    // arrBuffValue and arrBuffAtkFac run parallel to arrBuffKey and must be at
                    // least as long. Example: value 5, factor 0.3 and attack 47 give 5 +
                    // ceil(14.1) = 20. The same key from several monsters adds up.
                    double fValue = data.arrBuffValue[k] + (data.arrBuffAtkFac[k] > 0 ? Math.Ceiling(data.arrBuffAtkFac[k] * unit.fFixAtk) : 0);
                    if (dictDungeonVisitBuff.ContainsKey(data.arrBuffKey[k]))
                        dictDungeonVisitBuff[data.arrBuffKey[k]] += fValue;
                    else
                        dictDungeonVisitBuff.Add(data.arrBuffKey[k], fValue);
                }
            }
        }
    }

    public void RefreshMWBuff()
    {
        // All icons are hidden first so icons of ended buffs don't linger; with no MWUnit none
        // stay shown.
        for (int i = 0; i < listMWBuff.Count; i++)
            listMWBuff[i].gameObject.SetActive(false);
        if (MWUnit == null)
            return;

        for (int i = 0; i < MWUnit.listUnitBuff.Count; i++)
        {
            BuffKey eKey = MWUnit.listUnitBuff[i];
            itemMWBuff.Refresh(eKey, MWUnit.GetBuffStack(eKey), itemSelectBuff != null && itemSelectBuff.eKey == eKey);
        }
    }
    #endregion

    #region Battle
    public void OnSkillHeal(Unit unit, SkillKey eSkill)
    {
        SkillData data = BData.GetSkill(eSkill);
        // An area-bound target needs a current area. For other types area 0 is passed and not
        // used.
        if (IsInAreaTarget(data.eTarget) && unit.nowArea == null)
            return;

        // The caster is also passed as unitTarget, so eAttacker and eVisitor heal the caster;
        // eAlly or eEnemy reach one unit.
        List<Unit> list = GetTarget(unit.nowArea == null ? 0 : unit.nowArea.uAreaUID, unit.isHero, data.eTarget, 1, unit, unit);
        for (int i = 0; i < list.Count; i++)
        {
            // The heal is fHeal plus attack scaling: 20 + 0.5 × 60 = 50. The skill's buff follows
            // the heal on each target.
            OnUnitHeal(list[i], data.fHeal + data.fAtkFac * unit.fFixAtk, unit, eSkill);
            list[i].AddBuff(eSkill, unit);
        }
    }

    public void OnSkillBuff(Unit unit, SkillKey eSkill)
    {
        SkillData data = BData.GetSkill(eSkill);
        if (IsInAreaTarget(data.eTarget) && unit.nowArea == null)
            return;

        List<Unit> list = GetTarget(unit.nowArea == null ? 0 : unit.nowArea.uAreaUID, unit.isHero, data.eTarget, 1, unit, unit);
        for (int i = 0; i < list.Count; i++)
            list[i].AddBuff(eSkill, unit);
    }

    /// <summary>
    /// What a landed hit does besides its damage: the attacker's deal effects and execution.
    /// </summary>
    public void OnUnitDamaged(Unit atk, Unit target, SkillKey eSkill, double fDamage, float fExecuteChance, bool bCritical)
    {
        // Set before the death check, so eLastDeal can name a dead unit until GetTarget filters it
        // out. OnDealDamage also runs on the killing hit.
        atk.lastDealTarget = target;
        atk.OnDealDamage();
        if (target.isDead)
            return;

        if (fExecuteChance > 0 && GC.GetRandom(0f, 1f) < fExecuteChance)
        {
            target.SetExecuted();
            return;
        }

        // Each chance rolls on its own, so one hit can stiffen, confuse and charm at once.
        if (atk.fAttackStiffChance > 0 && GC.GetRandom(0f, 1f) < atk.fAttackStiffChance)
            target.AddBuff(BuffKey.eStiff, atk.nAttackStiffAmount);
        if (atk.nTargetCorruptOnDealDaze > 0 && target.CheckBuff(BuffKey.eDaze))
            target.AddBuff(BuffKey.eCorrupt, atk.nTargetCorruptOnDealDaze);
        if (atk.nTargetCurseOnDeal > 0)
            target.AddBuff(BuffKey.eCurse, atk.nTargetCurseOnDeal);
        if (atk.nTargetCorruptFromBlockAndFocus > 0 && (target.CheckBuff(BuffKey.eBlock) || target.CheckBuff(BuffKey.eFocus)))
            target.AddBuff(BuffKey.eCorrupt, atk.nTargetCorruptFromBlockAndFocus);
        if (atk.nTargetRdcUndeadOnDeal > 0)
            target.ReduceBuff(BuffKey.eUndead, atk.nTargetRdcUndeadOnDeal, false);
        if (atk.nTargetRdcImmuneOnDeal > 0)
            target.ReduceBuff(BuffKey.eImmune, atk.nTargetRdcImmuneOnDeal, false);
        if (atk.nTargetRdcBlindOnDeal > 0)
            target.ReduceBuff(BuffKey.eBlind, atk.nTargetRdcBlindOnDeal, false);
        if (atk.fTargetConfuseChanceOnDeal > 0 && GC.GetRandom(0f, 1f) < atk.fTargetConfuseChanceOnDeal)
            target.AddBuff(BuffKey.eConfuse, 1);
        if (atk.fTargetCharmChanceOnDeal > 0 && GC.GetRandom(0f, 1f) < atk.fTargetCharmChanceOnDeal)
            target.AddBuff(BuffKey.eCharm, 1);
        if (atk.bRemoveArmorOnDeal)
            target.RemoveBuffByType(BuffKey.eArmor);
        if (atk.bConsumeUndeadOnDeal && atk.CheckBuff(BuffKey.eUndead))
            atk.bConsumeUndead = true;
        if (atk.nGainHasteOnDealBurn > 0 && target.CheckBuff(BuffKey.eBurn))
            atk.AddBuff(BuffKey.eHaste, atk.nGainHasteOnDealBurn);
        if (atk.bObeyOnAttackBetray && target.CheckBuff(BuffKey.eBetray))
            target.AddBuff(BuffKey.eObey, 1);
    }

    /// <summary>
    /// What a unit does back when it has just taken damage.
    /// </summary>
    public void OnUnitAfterDamaged(Unit atk, Unit target)
    {
        if (target.isDead)
            return;

        // These run even with no attacker, or when the unit hurt itself.
        if (target.nImmuneOnDamaged > 0)
            target.AddBuff(BuffKey.eImmune, target.nImmuneOnDamaged);
        if (target.fTakeDmgToShockRoomEnemies > 0 && target.nowArea != null)
            GiveBuffToArea(!target.isHero, target.nowArea.uAreaUID, BuffKey.eShock, Math.Ceiling(target.fFixAtk * target.fTakeDmgToShockRoomEnemies), true);

        // Retaliation needs a living attacker other than the target.
        if (atk == null || atk.isDead || atk == target)
            return;

        if (target.nStunToAttacker > 0)
            atk.AddBuff(BuffKey.eStun, target.nStunToAttacker);
        if (target.nStiffToAttacker > 0)
            atk.AddBuff(BuffKey.eStiff, target.nStiffToAttacker);
        if (target.nEntagleToAttacker > 0)
            atk.AddBuff(BuffKey.eEntangle, target.nEntagleToAttacker);
        if (target.fBurnVatkToAttacker > 0)
            atk.AddBuff(BuffKey.eBurn, Math.Ceiling(target.fFixAtk * target.fBurnVatkToAttacker), false, false);
    }

    public void OnUnitBattleLeave(Unit unit, long uAreaUID)
    {
        Room room = GetRoom(uAreaUID);
        // In an area that is not a room, the unit leaves the battle by itself.
        if (room != null)
            room.OnUnitBattleLeave(unit);
        else
            unit.BattleLeave();
    }

    public void OnMWRoomEnter(Unit unit, Room room)
    {
        if (!unit.isHero)
            return;

        // Set for any hero, with or without the goddess. The goddess branch expects MWUnit to
        // exist.
        bMWRoomEnter = true;
        if (GC.CheckGoddess(GoddessType.eGoddessStiffOnMWRoom))
            MWUnit.AddBuff(BuffKey.eStiff, GC.GetGoddessValue01ToInt(GoddessType.eGoddessStiffOnMWRoom));
    }

    /// <summary>
    /// Books a death: heroes are counted for the battle result and may leave a soul or a captive;
    /// monsters wait for the night; units with dungeon-death skills charge them.
    /// </summary>
    public void OnUnitDead(Unit unit)
    {
        // The room hears of the death first, while nowArea still points at it.
        if (unit.nowArea != null && unit.nowArea.scRoom != null)
            unit.nowArea.scRoom.OnUnitDeadInRoom(unit);

        // Removed before the loop so the dead unit does not charge its own dungeon-death skill.
        listAllUnit.Remove(unit);
        for (int i = 0; i < listAllUnit.Count; i++)
        {
            if (!listAllUnit[i].isDead)
                listAllUnit[i].OnActiveSkillDungeonDead();
        }

        if (!unit.isHero)
        {
            listAllMonster.Remove(unit);
            // MW units are never queued for the night, and a unit is queued only once. Monsters
            // skip the kill records below.
            if (!unit.isMW && !listDeadMonster.Contains(unit))
                listDeadMonster.Add(unit);
            return;
        }

        // The hero stays in listAllHero until OnHeroDestroy.
        KillData data = new KillData();
        data.sID = unit.sUnitID;
        data.nLv = unit.nLevel;
        data.eRoomType = unit.nowArea != null && unit.nowArea.scRoom != null ? unit.nowArea.scRoom.eRoom : RoomKey.eNone;
        listKill.Add(data);

        if (unit.isBoss)
            listKilledBoss.Add(unit.sUnitID);
        else if (unit.eUnitType == UnitType.eHeroSpecial)
            listKilledElite.Add(unit.sUnitID);
        else
            listKilledHero.Add(unit.sUnitID);

        GC.AddLong(unit.eUnitType == UnitType.eHeroSpecial ? ValueKey.eEliteHeroKill : ValueKey.eNormalHeroKill, 1);
        GC.AddLong(ValueKey.eKillHeroForGene, 1);
        if (unit.CheckBuff(BuffKey.eVulnerable))
            GC.AddLong(ValueKey.eKillStateVulnerableHero, 1);

        // A soul is caught at the chance of the altar's reach, or of the relics outside it.
        bool bAlter = unit.nowArea != null && GC.listAdjacentAlter.Contains(unit.nowArea.uAreaUID);
        float fSoulChance = bAlter ? (float)GC.fSoulCollectChance : (float)GC.fSoulCollectChanceOutAlter;
        if (fSoulChance > 0 && GC.GetRandom(0f, 1f) < fSoulChance)
        {
            // byGrade 2 yields 3 souls.
            uBattleSoul += BData.GetUnit(unit.sUnitID).byGrade + 1;
            if (GC.option.bShowEffect)
                ParticleMgr.Play("GetSoul", unit.transform.position);
        }

        // Once full, the flag stays set and no later hero is held. Example: capacity 5, 3
        // prisoners held and 2 pending give 0, so it is full. The hero just added already counts.
        if (!bFullPrison)
        {
            listTempPrisoner.Add(unit.sUnitID);
            bFullPrison = (int)GC.nDungeonPrisoner - GC.GetPlayerPrisonerList(false).Count - listTempPrisoner.Count <= 0;
        }
    }

    public void OnKillUnit(Unit atk, Unit target, SkillKey eSkill)
    {
        // With no attacking unit, no kill effects apply, including the victim's evade to its
        // allies.
        if (atk == null)
            return;

        if (atk.nHateOnKill > 0)
            atk.AddBuff(BuffKey.eHate, atk.nHateOnKill);
        if (target.isHero && atk.isMW)
            GC.AddLong(ValueKey.eKillHeroByMW, 1);
        if (target.isHero && target.nEvadeToAllOnKilled > 0)
        {
            List<Unit> list = GetUnitInDungeon(true);
            for (int i = 0; i < list.Count; i++)
                list[i].AddBuff(BuffKey.eEvade, target.nEvadeToAllOnKilled);
        }
    }

    public void OnTrapKillUnit(Room room, Unit target)
    {
        if (!target.isHero || target.nTrapevadeToAllOnTrapKilled <= 0)
            return;

        List<Unit> list = GetUnitInDungeon(true);
        for (int i = 0; i < list.Count; i++)
            list[i].AddBuff(BuffKey.eTrapevade, target.nTrapevadeToAllOnTrapKilled);
    }

    /// <summary>
    /// Clears a hero once its death has played out. The last hero of the wave ends the battle, or
    /// brings the next wave in the infinite boss battle.
    /// </summary>
    public void OnHeroDestroy(Unit hero)
    {
        hero.gameObject.SetActive(false);
        // Removed first so the count checks below see the hero gone.
        listAllHero.Remove(hero);
        listAllUnit.Remove(hero);

        // Only during the day and before night, game over or a pending victory. crSetNight stops a
        // second coroutine from starting.
        if (!bEnterDay || bEnterNight || bGameOver || crSetNight != null)
            return;
        // Heroes still waiting in listTempCreateHero keep the wave open.
        if (listAllHero.Count > 0 || nCreateHeroListIdx < listTempCreateHero.Count)
            return;

        if (isInfinityWave)
        {
            // The infinite boss battle starts the day again with the next wave instead of ending.
            GC.nInfinityWave++;
            SetDay(true, false);
            return;
        }
        crSetNight = StartCoroutine(WaitAndSetNight());
    }

    IEnumerator WaitAndSetNight()
    {
        GoVictory.SetActive(true);
        PlaySoundOneShot("get_reward", 0.15f);
        // WaitForSeconds uses scaled time, so a zero timeScale holds the victory banner.
        yield return new WaitForSeconds(1.5f);

        // Cleared before SetNight so the guard in OnHeroDestroy is free again.
        crSetNight = null;
        SetNight();
    }
    #endregion

    #region Text
    BattleText nextBattleText
    {
        get
        {
            for (int i = 0; i < listBattleText.Count; i++)
            {
                // An entry is free only while inactive, and the pool grows when none is.
                // listBattleText must not be empty.
                if (!listBattleText[i].gameObject.activeSelf)
                    return listBattleText[i];
            }

            GameObject clone = GameObject.Instantiate(listBattleText[0].gameObject);
            clone.transform.SetParent(listBattleText[0].transform.parent, false);
            clone.transform.localScale = listBattleText[0].transform.localScale;
            BattleText item = clone.GetComponent<BattleText>();
            listBattleText.Add(item);
            return item;
        }
    }

    public void ShowBattleText(double fDamageTaken, double fBlockedDamage, int nDamagedCount, Unit unit)
    {
        if (!GC.option.bShowDmageText)
            return;

        sb.Length = 0;
        // Negative values are heals and show without a sign. N0 prints a whole number with the
        // current culture's group separators: 12345.6 shows as 12,346 in en-US.
        sb.Append(Math.Abs(Math.Round(fDamageTaken)).ToString("N0"));
        if (fBlockedDamage > 0)
            sb.AppendFormat(strBlockDmg, Math.Round(fBlockedDamage).ToString("N0"));
        // A hit count shows only for multi-hits.
        if (nDamagedCount > 1)
            sb.AppendFormat(strCountDmg, nDamagedCount);

        // Heals show green, hits on heroes white and hits on monsters red.
        clBattleTest = fDamageTaken < 0 ? Color.green : (unit.isHero ? Color.white : Color.red);
        nextBattleText.SetUnitText(sb.ToString(), unit.transform.position, clBattleTest, GC.GetRandom(-20f, 20f), 32f);
    }

    public void ShowUnitStateText(string strText, Vector3 vPos)
    {
        if (GC.option.bShowDmageText)
            nextBattleText.SetUnitText(strText, vPos, Color.yellow, 0f, 32f);
    }

    public void ShowUnitActionText(string strText, Vector3 vPos)
    {
        // Shown even when damage text is turned off.
        nextBattleText.SetUnitText(strText, vPos, new Color(0.5f, 0.8f, 1f), 0f, 48f);
    }

    public void ShowBattleGoldGet(int nGold, Vector3 vPos)
    {
        if (GC.option.bShowDmageText)
            nextBattleText.SetUnitText(BATTLE_GOLD_GET_PLACE_HOLDER.Replace(VALUE01_PLACE_HOLDER, nGold.ToString("N0")), vPos, Color.yellow, 0f, 40f);
    }
    #endregion
}
