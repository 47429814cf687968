/*
 * Static helpers on the GC partial class cover five jobs: rebirth bonuses, seeded randomness,
 * cached difficulty factors, the player's unlock lists on `current`, and merging several rooms or
 * monsters into one. RefreshMWRebirth fills listMWRebirth, which CheckMWRebirth reads, so it must
 * run again whenever the rebirth level or the mawang changes. SetRandomSeed seeds Unity's global
 * generator, and GetRandom draws from it. MakeSpecialModiMonster seeds before it picks skills, so
 * the same day, stored key and action give the same picks. Most Add/Remove unlock helpers create
 * their list on `current` when it is null and keep it free of duplicates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CC;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class GC : MonoBehaviour
{
    /// <summary>
    /// Rebuilds listMWRebirth from scratch with the ID of every rebirth row that belongs to the
    /// current mawang and whose nLv is at most one above the stored rebirth level.
    /// </summary>
    public static void RefreshMWRebirth()
    {
        List<MWRebirthCharData> listData = new List<MWRebirthCharData>(BData.dictMWRebirthChar.Values);

        // The +1 admits rows one level above the stored value. For example, nRebirthLv 2 gives
        // rebirthLv 3, so rows with nLv 1, 2 or 3 qualify and nLv 4 is skipped.
        int rebirthLv = dataRebirth.nRebirthLv + 1;

        // The list is cleared first so that IDs from an earlier mawang or level do not linger
        // after a change.
        listMWRebirth.Clear();

        for (int i = 0; i < listData.Count; ++i)
        {
            if (listData[i].eMawang != current.eMawang)
            {
                continue;
            }

            if (listData[i].nLv > rebirthLv)
            {
                continue;
            }

            listMWRebirth.Add(listData[i].eID);
        }
    }

    /// <summary>
    /// This is a linear search of the list built by RefreshMWRebirth. It returns false for every
    /// key until that list has been filled.
    /// </summary>
    public static bool CheckMWRebirth(MWRebirthKey eID)
    {
        return listMWRebirth.Contains(eID);
    }

    /// <summary>
    /// Does not consult listMWRebirth, so it returns the table's fValue01 whether or not the bonus
    /// is currently active.
    /// </summary>
    public static float GetMWRebirthValue(MWRebirthKey eID)
    {
        MWRebirthCharData data = BData.GetMWRebirthChar(eID);

        return data.fValue01;
    }

    /// <summary>
    /// Mathf.RoundToInt rounds halves to the even neighbour, so 2.5 becomes 2 and 3.5 becomes 4.
    /// </summary>
    public static int GetMWRebirthValueToInt(MWRebirthKey eID)
    {
        float fValue = GetMWRebirthValue(eID);

        return Mathf.RoundToInt(fValue);
    }

    public static float GetMWRebirthValue2(MWRebirthKey eID)
    {
        MWRebirthCharData data = BData.GetMWRebirthChar(eID);

        return data.fValue02;
    }

    public static int GetMWRebirthValue2ToInt(MWRebirthKey eID)
    {
        float fValue = GetMWRebirthValue2(eID);

        return Mathf.RoundToInt(fValue);
    }

    /// <summary>
    /// Builds display text in two stages. First it replaces each buff and power placeholder token
    /// with its localized name wrapped in white colour tags; power names also get the UI0124 label
    /// and quotes. Then it fills in the numeric placeholders.
    /// </summary>
    public static string GetMWRebirthDesc(MWRebirthKey eID)
    {
        MWRebirthCharData data = BData.GetMWRebirthChar(eID);

        string strDesc = data.strDesc;

        List<BuffData> listBuffData = new List<BuffData>(BData.dictBuff.Values);

        // Every buff is tried against every description. Replace returns the string unchanged when
        // a token is absent, so unused buffs cost only the scan.
        for (int i = 0; i < listBuffData.Count; ++i)
        {
            strDesc = strDesc.Replace(listBuffData[i].strReplace, "<color='white'>" + BData.GetStrings(listBuffData[i].strName) + "</color>");
        }

        List<PowerData> listPowerData = new List<PowerData>(BData.dictPower.Values);

        for (int i = 0; i < listPowerData.Count; ++i)
        {
            strDesc = strDesc.Replace(listPowerData[i].strReplace, "<color='white'>'" + BData.GetStrings("UI0124") + " : " 
                                + BData.GetStrings(listPowerData[i].strName) + "'</color>");
        }

        // P0 multiplies by 100, so an fValue01 of 0.25 renders as about 25 percent under [V1P] but
        // as 0 under [V1] with N0. For [V2LV], the UI0266 template first has its own [V1] replaced
        // with fValue02 in default formatting, and the result is then inserted.
        return strDesc.Replace("[V1]", data.fValue01.ToString("N0")).Replace("[V1P]", data.fValue01.ToString("P0")).Replace("[V2P]", data.fValue02.ToString("P0"))
                .Replace("[V2]", data.fValue02.ToString("N0")).Replace("[V2LV]", BData.GetStrings("UI0266").Replace("[V1]", data.fValue02.ToString()));
    }

    /// <summary>
    /// Both seed parts are read from stored values through GetInt/GetLong on every access, so a
    /// changed stored key takes effect on the next seeding.
    /// </summary>
    private static int nRandomSeedKey { get { return GetInt(ValueKey.eRandomKey); } }
    private static long uRandomRebirthStoreSeedKey { get { return GetLong(ValueKey.eRandomRebirthStoreKey); } }

    /// <summary>
    /// Seeding resets Unity's shared generator. Every later GetRandom call anywhere draws from this
    /// sequence, so calling with the same arguments again replays the same draws.
    /// </summary>
    public static void SetRandomSeed(RandomKey eAct = RandomKey.eNone, int nFac = 0)
    {
        UnityEngine.Random.InitState(GetRandomSeed(eAct, nFac));

        return;
    }

    private static int GetRandomSeed(RandomKey eAct = RandomKey.eNone, int nFac = 0)
    {
        // The rebirth store unlock seed ignores nDay and the action offset and uses only the
        // stored long key plus nFac. Its sequence therefore stays the same from day to day until
        // that key changes.
        if (eAct == RandomKey.eRebirthStoreUnlock)
        {
            return (int)(uRandomRebirthStoreSeedKey + nFac);
        }

        // Worked example: nDay 3, nRandomSeedKey 7, an action whose enum value is 2, and nFac 0
        // give 300 + 7 + 10 = 317. Each enum step shifts the seed by 5 within a day.
        return nDay * 100 + nRandomSeedKey + 5 * (int)eAct + nFac;
    }

    /// <summary>
    /// The integer overload excludes nMax, so GetRandom(0, 3) yields 0, 1 or 2. That is why passing
    /// a list's Count as nMax always gives a valid index.
    /// </summary>
    public static int GetRandom(int nMin, int nMax)
    {
        return UnityEngine.Random.Range(nMin, nMax);
    }

    /// <summary>
    /// The float overload of Unity's Range includes both ends.
    /// </summary>
    public static float GetRandom(float nMin, float nMax)
    {
        return UnityEngine.Random.Range(nMin, nMax);
    }

    /// <summary>
    /// Maps grades 1 to 5 onto C through SS. Any other value, including 0, negatives and 6 or more,
    /// falls through to D.
    /// </summary>
    public static string GetSkillGrade(int nGrade)
    {
        switch (nGrade)
        {
            case 1:
                return "C";
            case 2:
                return "B";
            case 3:
                return "A";
            case 4:
                return "S";
            case 5:
                return "SS";
        }

        return "D";
    }

    /// <summary>
    /// Memoizes a factor per level: the level's fValue when that level has the same eType as the
    /// current nDifficult and is not above it, otherwise 0. The key is the level alone, so a value
    /// cached earlier is reused even after nDifficult changes, unless the dictionary is cleared.
    /// </summary>
    public static float GetDifficultValue(int nLevel)
    {
        if (!dictDifficultFactor.ContainsKey(nLevel))
        {
            dictDifficultFactor.Add(nLevel, BData.GetDifficultData(nLevel).eType == BData.GetDifficultData(nDifficult).eType && nLevel <= nDifficult ?
                BData.GetDifficultData(nLevel).fValue : 0f);
        }

        return dictDifficultFactor[nLevel];
    }

    /// <summary>
    /// Applies the same eType-and-level test as GetDifficultValue but caches the bool in a separate
    /// dictionary, which has the same staleness rule.
    /// </summary>
    public static bool CheckDifficult(int nLevel)
    {
        if (!dictDifficultCheck.ContainsKey(nLevel))
        {
            dictDifficultCheck.Add(nLevel, BData.GetDifficultData(nLevel).eType == BData.GetDifficultData(nDifficult).eType && nLevel <= nDifficult);
        }

        return dictDifficultCheck[nLevel];
    }

    /// <summary>
    /// A rush run earns a tenth of the level's experience, so fExp 50 gives 5.
    /// </summary>
    public static float GetDifficultExp(int nLevel, bool bRush)
    {
        return BData.GetDifficultData(nLevel).fExp * (bRush ? 0.1f : 1f);
    }

    /// <summary>
    /// This is the pattern for the Add helpers. The list is created if missing. If the key is
    /// already present the method returns false, which keeps the list duplicate-free. It returns
    /// true only when the key was actually added.
    /// </summary>
    public static bool AddUserUnlockRoom(RoomKey eKey)
    {
        if (current.listUnlockRoom == null)
        {
            current.listUnlockRoom = new List<RoomKey>();
        }

        if (current.listUnlockRoom.Contains(eKey))
        {
            return false;
        }

        current.listUnlockRoom.Add(eKey);

        return true;
    }

    /// <summary>
    /// The matching Remove creates the list when it is null, so later reads find it non-null. An
    /// absent key is a no-op.
    /// </summary>
    public static void RemoveUserUnlockRoom(RoomKey eKey)
    {
        if (current.listUnlockRoom == null)
        {
            current.listUnlockRoom = new List<RoomKey>();
        }

        if (!current.listUnlockRoom.Contains(eKey))
        {
            return;
        }

        current.listUnlockRoom.Remove(eKey);
    }

    /// <summary>
    /// Unlike the plain add, this does not create the event list when it is null.
    /// PlayerUnlockDataSettingForEvent runs only when a new room was added.
    /// </summary>
    public static void AddUserUnlockRoomForEvent(RoomKey eKey)
    {
        if (current.listUnlockRoomForEvent.Contains(eKey))
        {
            return;
        }

        current.listUnlockRoomForEvent.Add(eKey);

        BData.PlayerUnlockDataSettingForEvent();
    }

    public static bool AddUserUnlockRelic(RelicKey eKey)
    {
        if (current.listUnlockRelic == null)
        {
            current.listUnlockRelic = new List<RelicKey>();
        }

        if (current.listUnlockRelic.Contains(eKey))
        {
            return false;
        }

        current.listUnlockRelic.Add(eKey);

        return true;
    }
    public static void RemoveUserUnlockRelic(RelicKey eKey)
    {
        if (current.listUnlockRelic == null)
        {
            current.listUnlockRelic = new List<RelicKey>();
        }

        if (!current.listUnlockRelic.Contains(eKey))
        {
            return;
        }

        current.listUnlockRelic.Remove(eKey);
    }

    public static bool AddUserUnlockWorld(WorldKey eKey)
    {
        if (current.listUnlockWorld == null)
        {
            current.listUnlockWorld = new List<WorldKey>();
        }

        if (current.listUnlockWorld.Contains(eKey))
        {
            return false;
        }

        current.listUnlockWorld.Add(eKey);

        return true;
    }

    public static void RemoveUserUnlockWorld(WorldKey eKey)
    {
        if (current.listUnlockWorld == null)
        {
            current.listUnlockWorld = new List<WorldKey>();
        }

        if (!current.listUnlockWorld.Contains(eKey))
        {
            return;
        }

        current.listUnlockWorld.Remove(eKey);
    }

    public static bool AddUserUnlockEvent(EventKey eKey)
    {
        if (current.listUnlockEvent == null)
        {
            current.listUnlockEvent = new List<EventKey>();
        }

        if (current.listUnlockEvent.Contains(eKey))
        {
            return false;
        }

        current.listUnlockEvent.Add(eKey);

        return true;
    }

    public static void RemoveUserUnlockEvent(EventKey eKey)
    {
        if (current.listUnlockEvent == null)
        {
            current.listUnlockEvent = new List<EventKey>();
        }

        if (!current.listUnlockEvent.Contains(eKey))
        {
            return;
        }

        current.listUnlockEvent.Remove(eKey);
    }

    /// <summary>
    /// Unit unlocks are keyed by short IDs rather than an enum, but they follow the same add-once
    /// rule.
    /// </summary>
    public static bool AddUserUnlockUnit(short sID)
    {
        if (current.listUnlockUnit == null)
        {
            current.listUnlockUnit = new List<short>();
        }

        if (current.listUnlockUnit.Contains(sID))
        {
            return false;
        }

        current.listUnlockUnit.Add(sID);

        return true;
    }
    public static void RemoveUserUnlockUnit(short sID)
    {
        if (current.listUnlockUnit == null)
        {
            current.listUnlockUnit = new List<short>();
        }

        if (!current.listUnlockUnit.Contains(sID))
        {
            return;
        }

        current.listUnlockUnit.Remove(sID);
    }

    /// <summary>
    /// Follows the same flow as the room event helper: duplicates return early without touching
    /// BData, and the list is not created when it is null.
    /// </summary>
    public static void AddUserUnlockUnitForEvent(short sID)
    {
        if (current.listUnlockUnitForEvent.Contains(sID))
        {
            return;
        }

        current.listUnlockUnitForEvent.Add(sID);

        BData.PlayerUnlockDataSettingForEvent();
    }

    public static bool AddUserUnlockUnitSkin(UnitSkinKey eKey)
    {
        if (current.listUnlockUnitSkin == null)
        {
            current.listUnlockUnitSkin = new List<UnitSkinKey>();
        }

        if (current.listUnlockUnitSkin.Contains(eKey))
        {
            return false;
        }

        current.listUnlockUnitSkin.Add(eKey);

        return true;
    }

    public static bool AddUserUnlockHeroSkin(short sID)
    {
        if (current.listUnlockHeroSkin == null)
        {
            current.listUnlockHeroSkin = new List<short>();
        }

        if (current.listUnlockHeroSkin.Contains(sID))
        {
            return false;
        }

        current.listUnlockHeroSkin.Add(sID);

        return true;
    }

    public static void RemoveUserUnlockUnitSkin(UnitSkinKey eKey)
    {
        if (current.listUnlockUnitSkin == null)
        {
            current.listUnlockUnitSkin = new List<UnitSkinKey>();
        }

        if (!current.listUnlockUnitSkin.Contains(eKey))
        {
            return;
        }

        current.listUnlockUnitSkin.Remove(eKey);
    }

    public static bool AddUserUnlockUnitSkill(SkillKey eKey)
    {
        if (current.listUnlockSkill == null)
        {
            current.listUnlockSkill = new List<SkillKey>();
        }

        if (current.listUnlockSkill.Contains(eKey))
        {
            return false;
        }

        current.listUnlockSkill.Add(eKey);
        return true;
    }
    public static void RemoveUserUnlockUnitSkill(SkillKey eKey)
    {
        if (current.listUnlockSkill == null)
        {
            current.listUnlockSkill = new List<SkillKey>();
        }

        if (!current.listUnlockSkill.Contains(eKey))
        {
            return;
        }

        current.listUnlockSkill.Remove(eKey);
    }

    public static bool AddUserUnlockUnitEquipment(short sID)
    {
        if (current.listUnlockEquip == null)
        {
            current.listUnlockEquip = new List<short>();
        }

        if (current.listUnlockEquip.Contains(sID))
        {
            return false;
        }

        current.listUnlockEquip.Add(sID);
        return true;
    }
    public static void RemoveUserUnlockUnitEquipment(short sID)
    {
        if (current.listUnlockEquip == null)
        {
            current.listUnlockEquip = new List<short>();
        }

        if (!current.listUnlockEquip.Contains(sID))
        {
            return;
        }

        current.listUnlockEquip.Remove(sID);
    }

    public static bool AddUserUnlockTortureTool(TortureToolKey eKey)
    {
        if (current.listUnlockTortureTool == null)
        {
            current.listUnlockTortureTool = new List<TortureToolKey>();
        }

        if (current.listUnlockTortureTool.Contains(eKey))
        {
            return false;
        }

        current.listUnlockTortureTool.Add(eKey);
        return true;
    }
    public static void RemoveUserUnlockTortureTool(TortureToolKey eKey)
    {
        if (current.listUnlockTortureTool == null)
        {
            current.listUnlockTortureTool = new List<TortureToolKey>();
        }

        if (!current.listUnlockTortureTool.Contains(eKey))
        {
            return;
        }

        current.listUnlockTortureTool.Remove(eKey);
    }

    /// <summary>
    /// Merges the rooms in listPlayerData into one new room. The merge is priced from the store,
    /// and nothing at all happens when nRefGold is below that price. The new room carries the
    /// summed accumulated experience of all consumed rooms.
    /// </summary>
    public static void MakeSpecialModiRoom(RoomKey eMain, List<PlayerAreaData> listPlayerData)
    {
        if (nRefGold < GetStorePrice(ActionStoreKey.eRoomModi))
        {
            return;
        }

        // Experience is totalled before any source room is removed by RemovePlayerArea further
        // down, while each area's data is still intact.
        long uAccuExp = 0;

        for (int i = 0; i < listPlayerData.Count; ++i)
        {
            uAccuExp += GetAccuRoomExp(listPlayerData[i]);
        }

        nGold -= GetStorePrice(ActionStoreKey.eRoomModi);
        AddInt(ValueKey.eStoreBuyRoomModi, 1);


        PlayerAreaData data = GetNewPlayerRoom(eMain, uAccuExp);

        // The bought rebirth store item makes every merged room start already upgraded.
        if (CheckBuyRebirthStoreItem(ValueKey.eSpecialFacilityModiAlwaysUpgraded))
        {
            data.bRoomUpgrade = true;
        }

        // For altar rooms, nDungeonMaxSoul and uSoul are captured here and written back after the
        // source rooms are removed and the UI is refreshed. This leaves both values as they were
        // before the merge.
        bool bDungeon = BData.GetRoom(data.eRoomID).bAlter;
        int MaxSoul = 0;
        long Soul = 0;

        if (bDungeon)
        {
            MaxSoul = nDungeonMaxSoul;
            Soul = uSoul;
        }

        // The merge is shown using the source list while its rooms still exist, before the removal
        // loop.
        pageDefence.obj.ShowCombineRooms(listPlayerData, data);

        for (int i = 0; i < listPlayerData.Count; ++i)
        {
            RemovePlayerArea(listPlayerData[i].uID);
        }

        SetQuestFail(QuestType.eNoSpecialModiRoomSurvival);

        AddLog(LogKey.eSpecialModiRoomOneGame, 1);

        pageDefence.obj.btnDungeonSet.gameObject.SetActive(false);

        pageDefence.obj.RefreshDungeon(false);

        // The new room goes into listDungeonSetData for the player to place rather than straight
        // into the area.
        listDungeonSetData.Add(data);

        pageDefence.obj.WaitAndSettingUIUnder(0, 0.5f, 2.5f, 1, false, UIActionType.eDungeonSet);
        pageDefence.obj.SetMessageBox(ItemType.eRoom, BData.GetRoom(data.eRoomID).strName, "change");

        if (bDungeon)
        {
            nDungeonMaxSoul = MaxSoul;
            uSoul = Soul;
        }        

        // The caller's list is emptied, so it holds nothing after the merge.
        listPlayerData.Clear();
    }

    /// <summary>
    /// Merges the monsters in the list into a new unit of type sMain. It carries over the summed
    /// experience and a limited set of inherited skills, and it does nothing when nRefGold is below
    /// the store price.
    /// </summary>
    public static void MakeSpecialModiMonster(short sMain, List<PlayerMonsterData> listPlayetData)
    {
        if (nRefGold < GetStorePrice(ActionStoreKey.eMonModi))
        {
            return;
        }

        // Seeding here makes the skill picks below repeat for the same day, stored key and action.
        SetRandomSeed(RandomKey.eMonSpecialModiSkill);

        long uAccuExp = 0;

        for (int i = 0; i < listPlayetData.Count; ++i)
        {
            uAccuExp += GetAccuMonExp(listPlayetData[i]);
        }

        nGold -= GetStorePrice(ActionStoreKey.eMonModi);
        AddInt(ValueKey.eStoreBuyMonModi, 1);

        List<SkillKey> listTotalSkill = new List<SkillKey>();
        List<SkillKey> listOneTotalSkill = new List<SkillKey>();

        UnitData dataPlayerUnit = null;
        UnitData defUnitData = BData.GetUnit(sMain);

        // The new monster starts with the main unit's start skills. Each source can add at most
        // one more, and the loop stops once the total reaches 5. Example: with 3 start skills and
        // three sources, the first two may each add one to reach 5, and the third is skipped. With
        // 5 or more start skills, nothing is inherited.
        listTotalSkill.AddRange(defUnitData.listStartSkill);

        for (int i = 0; i < listPlayetData.Count; ++i)
        {
            if (listTotalSkill.Count >= 5)
            {
                break;
            }

            dataPlayerUnit = BData.GetUnit(listPlayetData[i].sID);

            listOneTotalSkill.Clear();

            // Candidates from one source exclude that source's own start skills, skills already
            // chosen, and entries in listAbsentSkill.
            for (int j = 0; j < listPlayetData[i].listSkill.Count; ++j)
            {
                if (dataPlayerUnit.listStartSkill.Contains(listPlayetData[i].listSkill[j]))
                {
                    continue;
                }

                if (listTotalSkill.Contains(listPlayetData[i].listSkill[j]))
                {
                    continue;
                }

                if (listAbsentSkill.Contains(listPlayetData[i].listSkill[j]))
                {
                    continue;
                }

                listOneTotalSkill.Add(listPlayetData[i].listSkill[j]);
            }

            if (listOneTotalSkill.Count > 0)
            {
                // One candidate is chosen at random. Because the maximum is exclusive, the index
                // stays within listOneTotalSkill.
                listTotalSkill.Add(listOneTotalSkill[GetRandom(0, listOneTotalSkill.Count)]);
            }
        }

        PlayerMonsterData data = GetNewPlayerMonsterData(sMain, 0L, -1, listTotalSkill);

        // Experience is set after construction so that AutoLevelUpMonster below can level the
        // monster from the summed total.
        data.nNewExp = uAccuExp;

        if (CheckBuyRebirthStoreItem(ValueKey.eSpecialMonsterModiAlwaysUpgraded))
        {
            UpgradePlayerMonster(data);
        }

        AutoLevelUpMonster(data, true);

        CreateNewPlayerMonster(data, false);

        if (pageDefence.obj != null)
        {
            pageDefence.obj.bRefreshHaveUnitsSkill = true;
        }

        // The merge is shown while the source monsters still exist; they are removed in the loop
        // that follows.
        pageDefence.obj.ShowCombineMonsters(listPlayetData, data);

        for (int i = 0; i < listPlayetData.Count; ++i)
        {
            RemovePlayerMonster(listPlayetData[i].uID, false);
        }

        pageDefence.obj.SetMessageBox(ItemType.eUnit, BData.GetUnit(data.sID).strName, "change");
        pageDefence.obj.RefreshDungeon(false);

        pageDefence.obj.WaitAndSettingUIUnder(0, 0.5f, 2.5f, 1, false, UIActionType.eMonsterSet);

        AddLog(LogKey.eSpecialModiMonOneGame, 1);

        // The caller's list is emptied once the merge finishes.
        listPlayetData.Clear();
    }

    /// <summary>
    /// Counts how many hero upgrade entries share each eKey. The dictionary is cleared and rebuilt
    /// in full, so removed upgrades do not leave stale counts. For example, three entries with the
    /// same key give that key a count of 3.
    /// </summary>
    public static void RefreshHeroUpgrade()
    {
        dictHeroUpgradeCardCnt.Clear();

        List<PlayerHeroUpgradeData> listData = new List<PlayerHeroUpgradeData>(current.dictHeroUpgrade.Values);

        for (int i = 0; i < listData.Count; ++i)
        {
            if (dictHeroUpgradeCardCnt.ContainsKey(listData[i].eKey))
            {
                ++dictHeroUpgradeCardCnt[listData[i].eKey];
            }
            else
            {
                dictHeroUpgradeCardCnt.Add(listData[i].eKey, 1);
            }
        }
    }
}
