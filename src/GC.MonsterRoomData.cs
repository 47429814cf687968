/*
 * Tracks the player's maseog currency, builds and stores monsters, rooms, prisoners, equipment and
 * room components in the current save, and levels monsters and rooms from pooled experience.
 * Earned maseog is rebuilt on every read from rebirth levels, quests, store purchases, cleared
 * challenges and attendance, and spending is rebuilt from store buy counts. The GetNew* methods
 * build records and level them at once, while the Create* and Set* methods give them IDs from GC
 * counters and put them into the current dictionaries. Experience piles up in nNewExp until an
 * AutoLevelUp* loop spends it through the CalcNeedExp* formulas, up to level 99998. Defence-page
 * effects and refresh flags are set only when pageDefence.obj exists.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.Purchasing;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class GC : MonoBehaviour
{
    #region GET-COUNT

    /// <summary>
    /// Every read recomputes the earned total from all sources, so the cost grows with the number
    /// of quests and shop entries.
    /// </summary>
    public static long uMaxMaseog
    {
        get
        {
            long uResult = 0L;

            // rebirth
            uResult += (nUserRebirthLv * nLvMaseog);
            // Rebirth levels and conqueror levels each give nLvMaseog per level.
            uResult += (nConquerorLv * nLvMaseog);

            // quest
            List<CC.QuestType> listQuest = new List<CC.QuestType>();
            // Keys are copied into a list so they can be walked by index.
            listQuest.AddRange(current.dictQuest.Keys);

            for (int i = 0; i < listQuest.Count; i++)
            {
                // A quest with N completed steps adds its first N rewards. With 2 steps done,
                // listReward[0] + listReward[1] is added, so listReward must hold at least that
                // many entries.
                int nGetCount = GetPlayerQuestCompleteStep(listQuest[i]);
                if (nGetCount <= 0)
                    continue;
                CC.QuestData item = BData.GetQuest(listQuest[i]);
                for (int k = 0; k < nGetCount; k++)
                    uResult += item.listReward[k];
            }

            // maseog-store
            List<CC.ShopID> listShopID = new List<CC.ShopID>();
            listShopID.AddRange(current.dictShop.Keys);
            List<CC.RebirthStorePackData> listPack = new List<CC.RebirthStorePackData>();
            listPack.AddRange(BData.GetRebirthStorePackByCategory(CC.RebirthStoreCategory.eMaseog));
            for (int i = 0; i < listShopID.Count; i++)
            {
                // The shop ID's enum name is parsed as a ValueKey, so every owned shop ID must
                // have a ValueKey of the same name, or Enum.Parse throws.
                CC.RebirthStorePackData item = BData.GetRebirthStorePackData((CC.ValueKey)Enum.Parse(typeof(CC.ValueKey), listShopID[i].ToString()));
                for (int t = 0; t < item.listDetail.Count; t++)
                {
                    CC.ValueKey key = item.listDetail[t];
                    // Each detail key of the owned pack adds the cost of every maseog pack that
                    // lists that key, so a key shared by two packs adds both costs.
                    for (int k = 0; k < listPack.Count; k++)
                    {
                        if (listPack[k].listDetail.Contains(key))
                            uResult += listPack[k].nCost;
                    }
                }
            }

            // challenge
            uResult += (CheckChallengeBattleClear(CC.ChallengeBattleKey.eMetronome, 0) ? long.Parse(GetChallengeReward(CC.ChallengeBattleKey.eMetronome, 0)) : 0L);
            // Each cleared challenge adds its reward string parsed as a long; a reward that is not
            // a number makes long.Parse throw.
            uResult += (CheckChallengeBattleClear(CC.ChallengeBattleKey.eChoiceAB, 0) ? long.Parse(GetChallengeReward(CC.ChallengeBattleKey.eChoiceAB, 0)) : 0L);
            uResult += (CheckChallengeBattleClear(CC.ChallengeBattleKey.eCareMawang, 0) ? long.Parse(GetChallengeReward(CC.ChallengeBattleKey.eCareMawang, 0)) : 0L);
            uResult += (CheckChallengeBattleClear(CC.ChallengeBattleKey.ePoorTenant, 0) ? long.Parse(GetChallengeReward(CC.ChallengeBattleKey.ePoorTenant, 0)) : 0L);
            uResult += (CheckChallengeBattleClear(CC.ChallengeBattleKey.eBreakIllusion, 0) ? long.Parse(GetChallengeReward(CC.ChallengeBattleKey.eBreakIllusion, 0)) : 0L);
            uResult += (CheckChallengeBattleClear(CC.ChallengeBattleKey.eUnknownFate, 0) ? long.Parse(GetChallengeReward(CC.ChallengeBattleKey.eUnknownFate, 0)) : 0L);
            uResult += (CheckChallengeBattleClear(CC.ChallengeBattleKey.eEarthquake, 0) ? long.Parse(GetChallengeReward(CC.ChallengeBattleKey.eEarthquake, 0)) : 0L);
            // Fixed Fate is counted at stages 0, 1 and 2, each with its own reward.
            uResult += (CheckChallengeBattleClear(CC.ChallengeBattleKey.eFixedFate, 0) ? long.Parse(GetChallengeReward(CC.ChallengeBattleKey.eFixedFate, 0)) : 0L);
            uResult += (CheckChallengeBattleClear(CC.ChallengeBattleKey.eFixedFate, 1) ? long.Parse(GetChallengeReward(CC.ChallengeBattleKey.eFixedFate, 1)) : 0L);
            uResult += (CheckChallengeBattleClear(CC.ChallengeBattleKey.eFixedFate, 2) ? long.Parse(GetChallengeReward(CC.ChallengeBattleKey.eFixedFate, 2)) : 0L);
            uResult += (CheckChallengeBattleClear(CC.ChallengeBattleKey.ePrimitiveBattle, 0) ? long.Parse(GetChallengeReward(CC.ChallengeBattleKey.ePrimitiveBattle, 0)) : 0L);

            // attend
            int nAtt = current.listAttend.Count;
            // Attendance counts only up to 28 days. The first 14 days give 10 each and the next 14
            // give 20 each, so 20 days give 14*10 + 6*20 = 260, and 28 or more give 420.
            if (nAtt > 28)
                nAtt = 28;
            int n12 = nAtt - 14 < 0 ? nAtt : 14;
            int n34 = nAtt - 14 > 0 ? nAtt - 14 : 0;
            uResult += n12 * 10 + n34 * 20; // attend

            return uResult;
        }
    }
    /// <summary>
    /// The earned total less the uConsMaseog total.
    /// </summary>
    public static long uMaseog { get { return uMaxMaseog - uConsMaseog; } }
    /// <summary>
    /// Spending is each maseog pack's cost times the total buy count of each key it lists. A pack
    /// costing 5 whose two keys were bought 3 and 1 times counts 20.
    /// </summary>
    public static long uConsMaseog
    {
        get
        {
            long uResult = 0;

            List<CC.RebirthStorePackData> listPack = new List<CC.RebirthStorePackData>();
            listPack.AddRange(BData.GetRebirthStorePackByCategory(CC.RebirthStoreCategory.eMaseog));
            for (int i = 0; i < listPack.Count; i++)
            {
                for (int k = 0; k < listPack[i].listDetail.Count; k++)
                    uResult += (GetRebirthStoreTotalBuyCnt(listPack[i].listDetail[k]) * listPack[i].nCost);
            }
            return uResult;
        }
    }

    /// <summary>
    /// Returns the cost of the first maseog pack, in BData's order, that lists the key, or 0 when
    /// no pack lists it.
    /// </summary>
    public static int GetReturnMaseogCost(CC.ValueKey _eKey)
    {
        List<CC.RebirthStorePackData> listPack = new List<CC.RebirthStorePackData>();
        listPack.AddRange(BData.GetRebirthStorePackByCategory(CC.RebirthStoreCategory.eMaseog));
        for (int i = 0; i < listPack.Count; i++)
        {
            CC.RebirthStorePackData data = listPack[i];
            if (data.listDetail.Contains(_eKey))
                return data.nCost;
        }
        return 0;
    }
    #endregion

    #region GET.DATA-MONSTER-ROOM

    #region MONSTER

    /// <summary>
    /// Returns null for an unknown uid, so callers must check it.
    /// </summary>
    public static CC.PlayerMonsterData GetPlayerMonster(long uid)
    {
        if (current.dictMonster.ContainsKey(uid))
            return current.dictMonster[uid];
        return null;
    }

    #endregion

    #region ROOM

    /// <summary>
    /// An unknown uid gives Vector2.zero, which looks the same as an area placed at the origin.
    /// </summary>
    public static Vector2 GetPlayerAreaPosition(long uid)
    {
        if (current.dictAreaBlueprint.ContainsKey(uid))
            return new Vector2(current.dictAreaBlueprint[uid].fAreaPositionX, current.dictAreaBlueprint[uid].fAreaPositionY);
        return Vector2.zero;
    }

    /// <summary>
    /// Returns null for an uID that is not in the blueprint.
    /// </summary>
    public static CC.PlayerAreaData GetPlayerAreaData(long uID)
    {
        if (current.dictAreaBlueprint.ContainsKey(uID))
        {
            return current.dictAreaBlueprint[uID];
        }
        return null;
    }

    #region DUNGEON

    /// <summary>
    /// Battle areas come from the static dictBattleArea, not from the current save.
    /// </summary>
    public static CC.BattleAreaData GetBattleAreaData(long uID)
    {
        if (dictBattleArea.ContainsKey(uID))
        {
            return dictBattleArea[uID];
        }
        return null;
    }

    #endregion

    /// <summary>
    /// Collects the IDs of blueprint areas that hold an upgradable room, skipping empty areas, dark
    /// road and shrine rooms.
    /// </summary>
    public static List<long> GetUnupgradePlayerAreas()
    {
        List<CC.PlayerAreaData> list = GetBluePrintList(true);
        List<long> listResult = new List<long>();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].eRoomID.Equals(CC.RoomKey.eNone))
                continue;
            if (list[i].eRoomID.Equals(CC.RoomKey.eDarkRoad))
                continue;
            // BData.GetRoom is reached only after the eNone check has skipped empty areas.
            if (BData.GetRoom(list[i].eRoomID).eRoomType.Equals(CC.RoomType.eShrine))
                continue;
            if (!list[i].isUpgradable)
                continue;
            listResult.Add(list[i].uID);
        }
        return listResult;
    }

    #endregion

    #endregion
    #region NEW.DATA-MONSTER-ROOM-EQUIPMENT

    #region ROOM

    /// <summary>
    /// Puts a copy of pData into an existing area and keeps that area's grid position and disuse
    /// count. Assigned monsters are dropped. uAreaID must already be in the blueprint, because its
    /// fields are read.
    /// </summary>
    public static CC.PlayerAreaData CreateNewPlayerRoom(long uAreaID, CC.PlayerAreaData pData)
    {
        CC.PlayerAreaData item = GetPlayerAreaData(uAreaID);
        CC.PlayerAreaData result = pData.copy;

        result.uID = uAreaID;
        result.nGridX = item.nGridX;
        result.nGridY = item.nGridY;
        result.nDisuseTimes = item.nDisuseTimes;
        result.listBatchMonster = new List<long>();

        // The indexer replaces the old record under the same ID.
        current.dictAreaBlueprint[uAreaID] = result;

        // The area joins the defence page's particle list only once.
        if (pageDefence.obj != null && !pageDefence.obj.listBatchParticleArea.Contains(uAreaID))
            pageDefence.obj.listBatchParticleArea.Add(uAreaID);

        #region LOG
        // Only a real room that is not a shrine counts as a rebuild.
        if (!pData.eRoomID.Equals(CC.RoomKey.eNone) && !BData.GetRoom(pData.eRoomID).eRoomType.Equals(CC.RoomType.eShrine))
            GC.AddLog(CC.LogKey.eReBuildRoom, 1);

        // The new room is stored before this check, so filling the last empty area logs the whole
        // dungeon as built.
        List<CC.PlayerAreaData> listArea = GC.GetBluePrintList(true);
        bool bAll = true;
        for (int i = 0; i < listArea.Count; i++)
        {
            if (listArea[i].eRoomID == CC.RoomKey.eNone)
            {
                bAll = false;
                break;
            }
        }
        if (bAll)
            GC.AddLog(CC.LogKey.eReAllRoomInDungeon, 1);

        GC.AddItemLog(CC.ItemType.eRoom, result.eRoomID);
        #endregion

        return result;
    }

    /// <summary>
    /// Builds a room record without storing it. The upgrade flag comes from the relic, can be
    /// switched on by a roll, and is then forced by nFixUpg: 0 means off, any other value except -1
    /// means on.
    /// </summary>
    public static CC.PlayerAreaData GetNewPlayerRoom(
        CC.RoomKey eKey,
        long nExp = -1,
        int nFixUpg = -1,
        float fBonusEXP = 1f)
    {
        bool isUpg = CheckRelic(CC.RelicKey.eUnknowRelic3);
        CC.PlayerAreaData result = new CC.PlayerAreaData();

        // Rooms below boss grade have a 10% chance of upgrade; the roll can only turn the flag on.
        if (BData.GetRoom(eKey).byGrade < nBossBattle && GetRandom(0, 100) < 10)
            isUpg = true;

        if (nFixUpg != -1)
            isUpg = (nFixUpg == 0 ? false : true);

        result.eRoomID = eKey;
        result.bRoomUpgrade = isUpg;
        result.nUpgrade = 0;
        result.nDisuseTimes = 0;
        result.isSuccession = false;
        result.dataRoomComponent = new CC.PlayerRoomComponentData();
        result.listBatchMonster = new List<long>();
        // With no nExp given, starting exp is a roll between nRefDay*10 and nRefDay*20. A given
        // nExp of 200 with fBonusEXP 1.5 becomes 300.
        result.nNewExp = (long)((nExp == -1 ? GetRandom((int)nRefDay * 10, (int)nRefDay * 20) : nExp) * fBonusEXP);

        // Only rooms with a positive base exp level up.
        if (BData.GetRoom(eKey).nExp > 0)
            AutoLevelUpRoom(result);


        return result;
    }
    #endregion
    #region MONSTER

    /// <summary>
    /// Builds a monster record without storing it or giving it a uID; CreateNewPlayerMonster does
    /// that. Below boss grade there is a 20% upgrade roll, and nFixUpg overrides it as it does for
    /// rooms.
    /// </summary>
    public static CC.PlayerMonsterData GetNewPlayerMonsterData(
        short sID,
        long uBatchArea = 0L,
        int nGrade = -1,
        List<CC.SkillKey> listSkill = null,
        long nExp = -1,
        bool bCulture = false,
        int nFixUpg = -1,
        int nUpgrade = 0,
        float fBonusEXP = 1f)
    {
        bool isUpg = false;
        CC.PlayerMonsterData result = new CC.PlayerMonsterData();
        CC.UnitData item = BData.GetUnit(sID);

        if (item.byGrade < nBossBattle && GetRandom(0, 100) < 20)
            isUpg = true;

        if (nFixUpg != -1)
            isUpg = (nFixUpg == 0 ? false : true);

        result.sID = sID;
        // A null listSkill means the unit's start skills.
        if (listSkill == null)
            result.listSkill.AddRange(item.listStartSkill);
        else
            result.listSkill.AddRange(listSkill);
        result.isSuccession = false;
        result.uBattleAreaUID = uBatchArea;
        result.nLevel = 0;
        result.bUpgrade = isUpg;
        result.nUpgrade = nUpgrade;

        bool isRandomEXP = (nExp == -1);
        // Random exp is a roll between half of nRefDay and nRefDay, rounded, times 50. With
        // nRefDay 10, a roll of 7.3 gives 7*50 = 350 before the bonus.
        result.nNewExp = (long)((isRandomEXP ? Mathf.RoundToInt(GetRandom(nRefDay * 0.5f, (float)(int)nRefDay)) * 50 : nExp) * fBonusEXP);

        // A negative nGrade falls back to the unit's grade.
        result.nGrade = nGrade < 0 ? BData.GetUnit(sID).byGrade : nGrade;

        // Starting exp becomes levels before the hatchery bonus is added.
        AutoLevelUpMonster(result);

        #region ETC.CULTURE

        // Cultured monsters get exactly the exp for nHatchery more levels, counted from the
        // current level. Hatcheries with fValue1 1.6 and 2.2 give 2 + 2 = 4, a bonus of 0.25 gives
        // ceil(5.0) = 5, and a store factor of 1 makes 6 levels. Leftover exp from the first
        // level-up carries over.
        long nHatcheryLvUpExp = 0;
        if (bCulture)
        {
            int nHatchery = 0;
            List<CC.PlayerAreaData> list = GC.GetBluePrintList(true);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].eRoomID != CC.RoomKey.eHatchery) { continue; }
                nHatchery += Mathf.RoundToInt(list[i].fValue1);
            }
            if (fHatcheryBonus > 0)
                nHatchery = Mathf.CeilToInt(nHatchery * (1f + fHatcheryBonus));
            nHatchery += (int)GetRebirthStoreFactor(CC.ValueKey.eEggMonsterLv);
            for (long i = 0; i < nHatchery; i++)
            {
                nHatcheryLvUpExp += CalcNeedExpMonster(result.nLevel + i, result.byGrade);
            }
            result.nNewExp += nHatcheryLvUpExp;
            AutoLevelUpMonster(result);
        }
        #endregion

        return result;
    }

    /// <summary>
    /// Gives the record a new uID from the monster counter and stores it, so the uID must not be in
    /// dictMonster yet, or Add throws. Also logs its skills and the culture, and unlocks the unit
    /// if it is locked.
    /// </summary>
    public static CC.PlayerMonsterData CreateNewPlayerMonster(CC.PlayerMonsterData pData, bool bAny = true)
    {
        CC.PlayerMonsterData data = pData;
        CC.UnitData dataInfo = BData.GetUnit(pData.sID);

        data.uID = GC.AddLong(CC.ValueKey.eMonsterUID, 1);

        data.nGetDay = (int)GC.nRefDay;
        data.isSuccession = false;
        current.dictMonster.Add(data.uID, data);

        for (int i = 0; i < data.listSkill.Count; i++)
            GC.AddItemLog(CC.ItemType.eSkill, data.listSkill[i]);

        GC.AddLog(CC.LogKey.eReCultureMon, 1);
        GC.AddLog(CC.LogKey.eAccMonCnt, 1);

        if (dataInfo.eUnitType.Equals(CC.UnitType.eMonGirl))
            GC.AddLog(CC.LogKey.eReCultureGirlMon, 1);

        GC.AddItemLog(CC.ItemType.eUnit, data.sID);

        // A locked unit is unlocked through the event path or the normal path, depending on
        // bEvent; unlocked units skip both.
        if (dataInfo.bEvent && dataInfo.bLock)
            GC.AddUserUnlockUnitForEvent(pData.sID);
        else if (!dataInfo.bEvent && dataInfo.bLock)
            GC.AddUserUnlockUnit(pData.sID);

        if (pageDefence.obj != null)
        {
            // bAny controls only the acquire effect; the skill refresh flag is set anyway.
            if (bAny)
                pageDefence.obj.ShowAcquireMonster(data);
            pageDefence.obj.bRefreshHaveUnitsSkill = true;
        }

        return data;
    }

    #endregion
    #region PRISONER

    /// <summary>
    /// Mental damage is the unit's max mental times fDmgRate, cut to an int. A max of 120 with a
    /// rate of 0.25 gives 30.
    /// </summary>
    public static CC.PlayerPrisonerData CreateNewPlayerPrisoner(short sID, float fDmgRate = 0f, bool bAny = true)
    {
        CC.PlayerPrisonerData result = new CC.PlayerPrisonerData();

        result.uID = GC.AddLong(CC.ValueKey.ePrisonerUID, 1);
        result.sID = sID;

        result.isTorture = false;
        result.nGetDay = (int)nRefDay;
        result.nMaxMental = BData.GetUnit(result.sID).nMetal;
        result.nDmgMental = (int)(result.nMaxMental * fDmgRate);
        current.dictPrisoner.Add(result.uID, result);
        GC.AddItemLog(CC.ItemType.ePrisoner, sID);

        if (pageDefence.obj != null && bAny)
            pageDefence.obj.ShowAcquirePrisoner(result);

        return result;
    }

    #endregion
    #region EQUIPMENT

    /// <summary>
    /// Picks an equipment grade by weighted roll and then an unlocked item of that grade, unless
    /// bRare asks for the rare list.
    /// </summary>
    public static CC.PlayerEquipmentData CreateNewPlayerEquipment(bool bRare = false, List<short> listExcept = null)
    {
        List<float> listProb = new List<float>();
        listProb.Add(1f);
        listProb.Add(1f);
        listProb.Add(1f);
        listProb.Add(0.75f);
        listProb.Add(0.5f);
        // Grade 5 joins the roll only if some grade-5 equipment is unlocked.
        if (BData.GetUnlockEquipmentByGrade(5).Count > 0)
            listProb.Add(0.25f);

        // Store factors lower the weights of grades 0 and 1, and the total falls with them.
        listProb[0] -= GC.GetRebirthStoreFactor(CC.ValueKey.eReduceEquipGrade0Rate);
        listProb[1] -= GC.GetRebirthStoreFactor(CC.ValueKey.eReduceEquipGrade1Rate);

        float fTotalProb = 0;
        for (int i = 0; i < listProb.Count; i++)
            fTotalProb += listProb[i];
        float fRandom = GC.GetRandom(0f, fTotalProb);

        float nWeight = 0f;
        byte nGrade = 0;
        for (byte i = 0; i < listProb.Count; i++)
        {
            if (listProb[i] <= 0f)
                continue;
            // Each positive weight covers the band [nWeight, nWeight + weight). With weights 0.5,
            // 1, 1, 0.75, 0.5, a roll of 1.2 passes grade 0's band of 0 to 0.5 and lands in grade
            // 1's band of 0.5 to 1.5. Weights of zero or less are skipped, and nGrade stays 0 if
            // no band catches the roll.
            if (nWeight <= fRandom && fRandom < nWeight + listProb[i])
            {
                nGrade = i;
                break;
            }
            nWeight += listProb[i];
        }

        List<CC.EquipmentData> list = new List<CC.EquipmentData>();
        // A rare roll ignores the grade roll and listExcept.
        if (bRare)
            list.AddRange(BData.listRareEquipment);
        else
        {
            list.AddRange(BData.GetUnlockEquipmentByGrade(nGrade));
            if (listExcept != null)
            {
                for (int i = 0; i < listExcept.Count; i++)
                {
                    CC.EquipmentData data = BData.GetEquipment(listExcept[i]);
                    if (list.Contains(data))
                        list.Remove(data);
                }
            }
            // When exclusions empty the grade's list, the rare list is used instead.
            if (list.Count < 1)
                list.AddRange(BData.listRareEquipment);
        }
        CC.EquipmentData cur = list[GC.GetRandom(0, list.Count)];

        CC.PlayerEquipmentData result = GC.GetNewPlayerEquipmentData(cur.sID);

        return result;
    }

    #endregion
    #region ROOM.COMPONENT

    /// <summary>
    /// Each read builds a new set of three components, drawn from those unlocked at the current
    /// difficulty. A key may come up more than once, but never twice with the same value. The list
    /// is empty when nothing is unlocked.
    /// </summary>
    public static List<CC.PlayerRoomComponentData> listRandomRoomComponent
    {
        get
        {
            List<CC.PlayerRoomComponentData> listResult = new List<CC.PlayerRoomComponentData>();

            Dictionary<CC.RoomComponentKey, List<float>> dictRandom = new Dictionary<CC.RoomComponentKey, List<float>>();

            List<CC.RoomComponentData> listUnlock = new List<CC.RoomComponentData>();
            for (int i = 0; i < BData.listUnlockRoomComponent.Count; i++)
            {
                if (BData.listUnlockRoomComponent[i].nMinDifficult <= GC.nDifficult)
                    listUnlock.Add(BData.listUnlockRoomComponent[i]);
            }

            if (listUnlock.Count == 0)
                return listResult;

            while (listResult.Count < 3)
            {
                CC.RoomComponentData comp = listUnlock[GC.GetRandom(0, listUnlock.Count)];

                float fVal = GC.GetRandom(0f, 1f);

                // Rerolls while this key already has the same value in the set.
                while (dictRandom.ContainsKey(comp.eKey) && dictRandom[comp.eKey].Contains(fVal))
                    fVal = GC.GetRandom(0f, 1f);

                CC.PlayerRoomComponentData random = CreateNewPlayerRoomComponent(comp.eKey, fVal);

                listResult.Add(random);
                if (!dictRandom.ContainsKey(random.eKey))
                    dictRandom.Add(random.eKey, new List<float>());
                dictRandom[random.eKey].Add(random.fValue);
            }

            return listResult;
        }
    }

    /// <summary>
    /// eNone picks a random component unlocked at the current difficulty, and a negative fVal rolls
    /// a value from 0 to 1.
    /// </summary>
    public static CC.PlayerRoomComponentData CreateNewPlayerRoomComponent(CC.RoomComponentKey eKey = CC.RoomComponentKey.eNone, float fVal = -1f)
    {
        CC.PlayerRoomComponentData result = new CC.PlayerRoomComponentData();

        if (eKey == CC.RoomComponentKey.eNone)
        {
            List<CC.RoomComponentData> listUnlock = new List<CC.RoomComponentData>();
            for (int i = 0; i < BData.listUnlockRoomComponent.Count; i++)
            {
                if (BData.listUnlockRoomComponent[i].nMinDifficult <= GC.nDifficult)
                    listUnlock.Add(BData.listUnlockRoomComponent[i]);
            }
            CC.RoomComponentData comp = listUnlock[GetRandom(0, listUnlock.Count)];
            result.eKey = comp.eKey;
        }
        else
            result.eKey = eKey;

        result.fRandomValue = (fVal < 0f ? GetRandom(0f, 1f) : fVal);

        return result;
    }

    #endregion
    #region DATA

    /// <summary>
    /// Adds the equipment's own skill, if it has one, and a store-factor chance of one more random
    /// skill.
    /// </summary>
    public static CC.PlayerEquipmentData GetNewPlayerEquipmentData(short sID)
    {
        CC.EquipmentData info = BData.GetEquipment(sID);
        CC.PlayerEquipmentData result = new CC.PlayerEquipmentData();
        result.sID = sID;

        if (info.skill != CC.SkillKey.eNone)
            result.listSkill.Add(info.skill);

        if (GetRandom(0f, 1f) <= GetRebirthStoreFactor(CC.ValueKey.eEquipmentStartSkillPro))
        {
            List<CC.SkillKey> listRSkill = BData.GetSkillByUnitType(new List<CC.SkillKey>(), false, true);
            CC.SkillKey cRSkill = listRSkill[GetRandom(0, listRSkill.Count)];
            // Rerolls until the extra skill is not already on the item.
            while (result.listSkill.Contains(cRSkill))
                cRSkill = listRSkill[GetRandom(0, listRSkill.Count)];
            result.listSkill.Add(cRSkill);
        }

        return result;
    }

    #endregion
    #endregion
    #region CHANGE-REMOVE.UNIT-ROOM-EQUIPMENT

    #region UNIT

    /// <summary>
    /// Replaces a monster with a new unit that keeps its battle area and accumulated exp, has the
    /// new unit's start skills and gets a new uID. prevData is copied before removal so the change
    /// effect can show the old monster.
    /// </summary>
    public static void ChangePlayerMonster(CC.PlayerMonsterData pData, short sID)
    {
        CC.PlayerMonsterData newData = GC.GetNewPlayerMonsterData(
            sID, pData.uBattleAreaUID, BData.GetUnit(sID).byGrade, BData.GetUnit(sID).listStartSkill, GC.GetAccuMonExp(pData), false, -1, 0, 1f);
        CC.PlayerMonsterData prevData = pData.copy;

        // The old monster leaves with no disappear effect but with a remove message, and the new
        // one arrives with no acquire effect.
        GC.RemovePlayerMonster(pData.uID, false, true);
        GC.CreateNewPlayerMonster(newData, false);

        if (pageDefence.obj == null) return;

        pageDefence.obj.ShowChangeMonster(prevData, newData);
        pageDefence.obj.SetMessageBox(CC.ItemType.eUnit, BData.GetUnit(newData.sID).strName, "change");
    }
    /// <summary>
    /// An unknown uID does nothing. The battle area is cleared before removal, and effects and
    /// messages run only when the page exists.
    /// </summary>
    public static void RemovePlayerMonster(long uID, bool bAny = true, bool bMessage = true)
    {
        CC.PlayerMonsterData data = null;

        if (current.dictMonster.ContainsKey(uID))
        {
            data = current.dictMonster[uID];
            data.uBattleAreaUID = 0L;
            current.dictMonster.Remove(uID);
        }

        if (pageDefence.obj == null || data == null) return;

        if (bAny)
            pageDefence.obj.ShowDisappearMonster(data);
        if (bMessage)
            pageDefence.obj.SetMessageBox(CC.ItemType.eUnit, BData.GetUnit(data.sID).strName, "remove");
    }
    #endregion
    #region ROOM

    /// <summary>
    /// Empties the area's room but keeps the area's ID and grid slot. The effect gets a copy made
    /// before the clearing, so it still sees the old room. The area must exist, because pData is
    /// used directly.
    /// </summary>
    public static void RemovePlayerArea(long uID, bool bAni = true, float fDelayTime = 0f)
    {
        CC.PlayerAreaData pData = GC.GetPlayerAreaData(uID);

        if (pageDefence.obj != null && bAni)
            pageDefence.obj.WaitAndActionEnter(fDelayTime, "RemoveRoom", pData.copy, true);

        pData.eRoomID = CC.RoomKey.eNone;
        pData.isSuccession = false;
        pData.dataRoomComponent = new CC.PlayerRoomComponentData();
        pData.listBatchMonster = new List<long>();
    }
    #endregion
    #endregion
    #region UPGRADE.BOSSBATTLE

    /// <summary>
    /// The first call only sets the upgrade flag. Later calls raise nUpgrade by one, up to
    /// nMonUpgradableCount, and a null monster is ignored.
    /// </summary>
    public static void UpgradePlayerMonster(CC.PlayerMonsterData data)
    {
        if (data == null)
            return;
        if (!data.bUpgrade)
            data.bUpgrade = true;
        else
        {
            if (data.nUpgrade < GC.nMonUpgradableCount)
                data.nUpgrade++;
        }
    }

    /// <summary>
    /// Works like the monster upgrade, with the cap set by room type. A cap of 0 returns before the
    /// topbar refresh.
    /// </summary>
    public static void UpgradePlayerAreaRoom(CC.PlayerAreaData data)
    {
        if (!data.bRoomUpgrade)
            data.bRoomUpgrade = true;
        else
        {
            int nMax = GetRoomUpgradeMaxCount(BData.GetRoom(data.eRoomID).eRoomType);
            if (nMax == 0)
                return;
            if (data.nUpgrade < nMax)
                data.nUpgrade++;
        }
        if (pageDefence.obj != null)
            pageDefence.obj.bRefreshTopbar = true;
    }

    #endregion
    #region LEVELUP.DATA-DUNGEON

    #region EXP

    /// <summary>
    /// Only adds to the pool; levels change in AutoLevelUpMonster.
    /// </summary>
    public static void AddExpPlayerMonster(CC.PlayerMonsterData data, long nExp)
    {
        data.nNewExp += nExp;
    }

    public static void AddExpPlayerRoom(CC.PlayerAreaData data, long nExp)
    {
        data.nNewExp += nExp;
    }

    #endregion

    #region CALC.NEED-EXP

    /* 지우지 말것 */
    public static long CalcNeedExpMonster(long nLevel, int byGrade = 0)
    {
        // Need grows linearly and byGrade is not used. Level 10 with a bonus of 1 needs 50.
        return (long)((40 + nLevel) * fMonNeedExpBonus);
    }

    public static long CalcNeedExpRoom(CC.RoomKey eID, long nLevel)
    {
        // Need grows geometrically: base nExp times fExpPow to the level, times the bonus. A base
        // of 100 with a power of 1.1 at level 2 needs 121 before the bonus.
        return (long)((BData.GetRoom(eID).nExp * Mathf.Pow(BData.GetRoom(eID).fExpPow, nLevel)) * fRoomNeedExpBonus);
    }

    public static long CalcNeedExpMawangRebirth(long nLevel)
    {
        /* 마왕 레벨 계수 */
        return (500L + nLevel * (750L + nLevel * 250L)) * (nLevel >= 9 ? nLevel * (nLevel - 8) * (nLevel - 8) : 1);
    }
    public static long CalcNeedExpUserRebirth(long nLevel)
    {
        // Above level 3000 a cubic term is added. Level 10 needs 250 + 10*(250 + 750) = 10250.
        long uNeed = (250L + nLevel * (250L + nLevel * 75L)) + (nLevel > 3000 ? (long)((double)Mathf.Pow(nLevel, 3) * (nLevel - 3000) * 0.00025) : 0);
        return uNeed;
    }
    public static long CalcNeedExpBeyond(long nLevel)
    {
        /* 열반자 레벨 계수 */
        return 35 + ((nLevel + 1) * 5);
    }
    public static long CalcNeedExpConqureror(long nLevel)
    {
        // Cubic growth: level 1 needs 31000 and level 2 needs 78000.
        return 10000 + nLevel * (10000L + nLevel * 10000L + nLevel * nLevel * 1000L);
    }
    #endregion

    /// <summary>
    /// Does nothing once no relic, room or monster is left locked. Otherwise it gains at most one
    /// level per call, if exp covers the need.
    /// </summary>
    public static void LevelUpConqueror()
    {
        if (BData.listLockRelic.Count == 0 && BData.listLockRoom.Count == 0 && BData.listLockMonster.Count == 0)
            return;
        long uNeed = GC.CalcNeedExpConqureror(GC.nConquerorLv);
        if (uConquerorExp < uNeed)
            return;
        uConquerorExp -= uNeed;
        nConquerorLv++;
    }
    public static void LevelUpUserRebirth()
    {
        if (BData.listLockRelic.Count == 0 && BData.listLockRoom.Count == 0 && BData.listLockMonster.Count == 0)
            return;
        long uNeed = GC.CalcNeedExpUserRebirth(GC.nUserRebirthLv);
        if (nUserRebirthExp < uNeed)
            return;
        nUserRebirthExp -= uNeed;
        nUserRebirthLv++;
    }
    /// <summary>
    /// Stops at the Mawang's max level. The balance is not compared to the need here, so the exp
    /// check is left to the caller.
    /// </summary>
    public static void LevelUpMawangRebirth(CC.PlayerRebirthData data)
    {
        if (data.nRebirthLv == GetMawangMaxLevel(current.eMawang))
            return;
        data.nExp -= CalcNeedExpMawangRebirth(data.nRebirthLv);
        data.nRebirthLv++;
    }
    /// <summary>
    /// Spends exp and adds a level without checking the balance.
    /// </summary>
    public static void LevelUpBeyond()
    {
        uUserBeyondExp -= CalcNeedExpBeyond(nUserBeyondLv);
        nUserBeyondLv++;
    }


    #region BOSSBATTLE

    /// <summary>
    /// Spends exp one level at a time while it covers the next need. Level 99998 is forced as the
    /// cap, with its exp cleared. Returns whether anything changed, and re-keys the level's
    /// encryption after any change.
    /// </summary>
    public static bool AutoLevelUpRoom(CC.PlayerAreaData data)
    {
        #region CODE
        bool bResult = false;
        while (BData.GetRoom(data.eRoomID).nExp > 0 && data.nNewExp >= GC.CalcNeedExpRoom(data.eRoomID, data.nLevel))
        {
            GC.LevelUpPlayerRoom(data);
            bResult = true;
        }

        if (data.nLevel >= 99998)
        {
            data.nNewExp = 0L;
            data.nLevel = 99998;
            bResult = true;
        }
        if (bResult)
            data.nLevel.RandomizeCryptoKey();
        #endregion
        return bResult;
    }
    /// <summary>
    /// Levels a monster the same way as a room, and for the Mawang keeps its HP share across a
    /// level change.
    /// </summary>
    public static bool AutoLevelUpMonster(CC.PlayerMonsterData data, bool bLearn = true)
    {
        bool bResult = false;

        #region CODE.MONSTERDATA
        bool isMawang = (data == current.dataMW || BData.GetUnit(data.sID).eUnitType == CC.UnitType.eMawang);
        double dBeforeHP = 0;
        double dCalcHP = 0;
        float beforeRate = 0;

        int nOri = data.nLevel;

        // While Care Mawang is being played, the Mawang stays at level 0 with no exp, and false is
        // returned.
        if (isPlayingChallenge(CC.ChallengeBattleKey.eCareMawang) && isMawang)
        {
            data.nLevel = 0;
            data.nNewExp = 0L;

            return bResult;
        }

        #region MAWANG
        if (isMawang)
        {
            dBeforeHP = current.dMWHP;
            dCalcHP = statMW.fCalcHP;
            // The HP share is taken before levelling, and zero values give 0 so nothing is divided
            // by zero.
            beforeRate = dBeforeHP > 0 && dCalcHP > 0 ? (float)(dBeforeHP / dCalcHP) : 0f;
        }
        #endregion

        // Unlike the room loop, this loop stops at the cap by itself.
        while (data.nLevel < 99998 && data.nNewExp >= GC.CalcNeedExpMonster(data.nLevel, data.byGrade))
        {
            GC.LevelUpPlayerMonster(data, bLearn);
            bResult = true;
        }

        if (data.nLevel >= 99998)
        {
            data.nNewExp = 0L;
            data.nLevel = 99998;
            bResult = true;
        }
        #endregion

        #region CODE.UPDATE ETC
        if (isMawang && nOri != data.nLevel)
        {
            double dAfterHP = statMW.fCalcHP;
            // A stored rate wins over the share taken before levelling. For example, 500 of 1000
            // HP passes 0.5 to SetMWHPRate after max HP changes.
            if (GC.current.bHPRated)
                SetMWHPRate(GC.current.fMWHPRate);
            else
                SetMWHPRate(beforeRate);
            // Unit stats and the topbar refresh only when the Mawang's computed max HP changed.
            if (dCalcHP != dAfterHP && pageDefence.obj != null)
            {
                if (pageDefence.obj.MWUnit != null)
                {
                    pageDefence.obj.MWUnit.GetStat();
                    pageDefence.obj.MWUnit.RefreshStat();
                }
                pageDefence.obj.bRefreshTopbar = true;
            }
        }

        if (bResult)
            data.nLevel.RandomizeCryptoKey();
        #endregion

        return bResult;
    }

    public static void LevelUpPlayerRoom(CC.PlayerAreaData data)
    {
        data.nNewExp -= GC.CalcNeedExpRoom(data.eRoomID, data.nLevel);
        data.nLevel++;
    }
    /// <summary>
    /// Spends one level's need, then may roll a level-up reward.
    /// </summary>
    public static void LevelUpPlayerMonster(CC.PlayerMonsterData data, bool bLearn = true)
    {
        data.nNewExp -= GC.CalcNeedExpMonster(data.nLevel, data.byGrade);
        data.nLevel++;

        if (!bLearn) return;
        // Records without a uID, such as those built by GetNewPlayerMonsterData before
        // CreateNewPlayerMonster, level up with no reward rolls.
        if (data.uID == 0L)
            return;
        // With fewer than three skills the roll may include skill keys, and eLVSKILL1 to eLVSKILL4
        // each learn one new skill.
        CC.LevelUpKey eKey = data.listSkill.Count < 3 ? GC.eRandomLevelUpKey : GC.eRandomLevelUpKeyNoSkill;
        if (eKey >= CC.LevelUpKey.eLVSKILL1 && eKey <= CC.LevelUpKey.eLVSKILL4)
            GC.LearnSkill(data);
        // dictLevelUp counts how many times each reward key was rolled.
        if (!data.dictLevelUp.ContainsKey(eKey))
            data.dictLevelUp.Add(eKey, 0);
        data.dictLevelUp[eKey]++;
    }
    /// <summary>
    /// Removes the monster's known skills from the possible list and adds a random one of the rest,
    /// which must not be empty.
    /// </summary>
    public static void LearnSkill(CC.PlayerMonsterData data)
    {
        List<CC.SkillKey> listPossible = GC.listPossibleSkill;
        for (int i = 0; i < data.listSkill.Count; i++)
            listPossible.Remove(data.listSkill[i]);

        data.listSkill.Add(listPossible[GC.GetRandom(0, listPossible.Count)]);
        if (pageDefence.obj != null)
            pageDefence.obj.bRefreshHaveUnitsSkill = true;
    }
    #endregion
    #endregion
    #region GET.AREA

    /// <summary>
    /// Adds a new area at a grid slot with a counter-issued uID, and returns the uID. Add throws if
    /// the uID is already taken.
    /// </summary>
    public static long SetAreaBlueprint(int nGridX, int nGridY, CC.RoomKey eRoomKey = CC.RoomKey.eNone)
    {
        CC.PlayerAreaData result = new CC.PlayerAreaData();

        result.uID = GC.AddLong(CC.ValueKey.eBluePrintUID, 1);
        result.nGridX = nGridX;
        result.nGridY = nGridY;
        result.eRoomID = eRoomKey;
        result.isSuccession = false;
        result.dataRoomComponent = new CC.PlayerRoomComponentData();
        result.listBatchMonster = new List<long>();

        current.dictAreaBlueprint.Add(result.uID, result);

        return result.uID;
    }

    /// <summary>
    /// Matches rooms by room type, so empty areas are looked up through BData.GetRoom as well.
    /// </summary>
    public static List<long> GetAreaByRoomType(CC.RoomType eType)
    {
        List<CC.PlayerAreaData> listData = GetBluePrintList(true);
        List<long> listResult = new List<long>();

        for (int i = 0; i < listData.Count; i++)
        {
            if (BData.GetRoom(listData[i].eRoomID).eRoomType == eType)
                listResult.Add(listData[i].uID);
        }

        return listResult;
    }

    #endregion
}
