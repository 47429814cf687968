/*
 * Holds run rules for a partial GC class. It decides quest eligibility and failure, matches unit
 * skins, checks compose material, sells monsters and equipment for gold, and tracks challenge
 * battle clears, rewards and their description text. It also buys unit skins through rebirth store
 * packs and rebuilds the static lists of absent skills, equipment, rooms, monsters, relics and
 * events. The methods share the `current` run data, `nGold` and the static `listAbsent*` lists.
 * `ChallengeBattleClear()` checks each difficulty's earlier clear before recording the new clear,
 * so only first clears pay a reward. `RefreshAbsent` rebuilds every absent list from scratch.
 */
using UnityEngine;
using CC;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Security.Cryptography;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class GC : MonoBehaviour
{
    #region method
    #region setting
    /// <summary>
    /// Sums two rebirth store factors, each cast to int before adding. For example, factors 1.5 and
    /// 2.0 give 1 + 2 = 3 banned skills.
    /// </summary>
    public static int nMaxBanSkill
    {
        get
        {
            return (int)GetRebirthStoreFactor(ValueKey.eSkillBan) + (int)GetRebirthStoreFactor(ValueKey.eSkillBan2);
        }
    }

    /// <summary>
    /// Creates `listQuestFail` when it is missing, so it is non-null after any call, then reports
    /// whether the quest is recorded as failed.
    /// </summary>
    public static bool CheckQuestFail(QuestType eKey)
    {
        if (current.listQuestFail == null)
            current.listQuestFail = new List<QuestType>();
        return current.listQuestFail.Contains(eKey);
    }

    /// <summary>
    /// Quests are never possible in rush mode or for keys missing from the quest table. Otherwise
    /// the run's `nDifficult` must reach the quest's required difficulty and the quest must not be
    /// failed. For example, `nDifficult` 3 against a required 5 gives false.
    /// </summary>
    public static bool PossibleQuest(QuestType eKey)
    {
        if (current.eBattleMode == BattleMode.eRush)
            return false;

        if (!BData.dictQuest.ContainsKey(eKey))
            return false;

        if (nDifficult >= BData.GetQuest(eKey).nDifficult && !CheckQuestFail(eKey))
            return true;

        return false;
    }

    /// <summary>
    /// Does nothing in rush mode and keeps the list free of duplicates. It expects `listQuestFail`
    /// to exist; `CheckQuestFail` creates it when missing.
    /// </summary>
    public static void SetQuestFail(QuestType eKey)
    {
        if (current.eBattleMode == BattleMode.eRush)
            return;

        if (current.listQuestFail.Contains(eKey))
            return;
        current.listQuestFail.Add(eKey);
    }
    #endregion

    #region UnitSkin
    /// <summary>
    /// Only `eMawang` units can match a skin, and `eNone` never matches. Otherwise the skin's
    /// `sUnitIdx` must equal the given unit id.
    /// </summary>
    public static bool IsSkinMatch(UnitSkinKey eSkinKey, short sUnitID)
    {
        if (eSkinKey == UnitSkinKey.eNone)
            return false;

        if (BData.GetUnit(sUnitID).eUnitType != UnitType.eMawang)
            return false;

        short sSkinUnitID = BData.GetUnitSkinData(eSkinKey).sUnitIdx;

        return sSkinUnitID == sUnitID;
    }

    /// <summary>
    /// Resolves the mawang key to its `sMonID` and applies the unit-id rule.
    /// </summary>
    public static bool IsSkinMatch(UnitSkinKey eSkinKey, MawangKey eKey)
    {
        return IsSkinMatch(eSkinKey, BData.GetMawang(eKey).sMonID);
    }
    #endregion

    #region 물풍선
    /// <summary>
    /// Needs exactly two entries. An entry with `uID` 0 stands for `current.dataMW`, so two uID-0
    /// entries resolve to the same object and are rejected, as is any entry that resolves to null.
    /// </summary>
    public static bool CheckComposeMaterial(List<PlayerMonsterData> listMaterial)
    {
        if (listMaterial.Count != 2)
            return false;

        PlayerMonsterData A = (listMaterial[0].uID == 0) ? current.dataMW : listMaterial[0];
        PlayerMonsterData B = (listMaterial[1].uID == 0) ? current.dataMW : listMaterial[1];

        if (A == B)
            return false;

        if (A == null || B == null)
            return false;
        return true;
    }
    #endregion

    #region 판매
    /// <summary>
    /// Prices each known monster, removes it, and adds the total to `nGold` once at the end.
    /// Unknown uIDs are skipped. An empty list returns 0 without touching gold.
    /// </summary>
    public static long MonsterSale(List<long> listUID)
    {
        if (listUID.Count == 0)
            return 0;

        long nResult = 0;
        for (int i = 0; i < listUID.Count; i++)
        {
            PlayerMonsterData data = GetPlayerMonster(listUID[i]);
            if (data == null)
                continue;
            nResult += GetMonsterSalePrice(data);
            RemovePlayerMonster(data.uID, false, false);
        }
        nGold += nResult;

        return nResult;
    }

    /// <summary>
    /// Only the first entry of each monster's `listNewEquipment` is priced, and then the whole list
    /// is cleared. Null monsters and monsters with no new equipment are skipped. The total is added
    /// to `nGold` and returned.
    /// </summary>
    public static long EquipmentSale(List<PlayerMonsterData> listUID)
    {
        if (listUID.Count == 0)
            return 0;

        long nResult = 0;
        for (int i = 0; i < listUID.Count; i++)
        {
            PlayerMonsterData data = listUID[i];
            if (data == null)
                continue;
            if (data.listNewEquipment.Count == 0)
                continue;
            nResult += GetEquipmentSalePrice(data.listNewEquipment[0]);
            data.listNewEquipment.Clear();
        }
        nGold += nResult;

        return nResult;
    }

    /// <summary>
    /// The price is (grade + 1) * 5 + level * 0.1, rounded. For example, grade 2 and level 37 give
    /// 15 + 3.7 = 18.7, which rounds to 19. `Mathf.RoundToInt` rounds exact halves to the even
    /// integer. A null monster is worth 0.
    /// </summary>
    public static int GetMonsterSalePrice(PlayerMonsterData data)
    {
        if (data == null)
            return 0;

        return Mathf.RoundToInt((data.byGrade + 1) * 5 + data.nLevel * 0.1f);
    }

    /// <summary>
    /// Uses the table grade of the equipment's `sID` plus 0.1 per skill. For example, grade 0 with
    /// 3 skills gives 5.3, which rounds to 5.
    /// </summary>
    public static int GetEquipmentSalePrice(PlayerEquipmentData data)
    {
        if (data == null)
            return 0;

        return Mathf.RoundToInt((BData.GetEquipment(data.sID).byGrade + 1) * 5 + data.listSkill.Count * 0.1f);
    }
    #endregion

    #region challengeBattle
    /// <summary>
    /// Returns null when this player has no record for the challenge yet.
    /// </summary>
    public static PlayerChallengeBattle GetPlayerChallengeBattle(ChallengeBattleKey eKey)
    {
        if (current.dictChallenge.ContainsKey(eKey))
            return current.dictChallenge[eKey];
        return null;
    }

    /// <summary>
    /// Gives the clear target per difficulty 0–3: 120, 240, 360 and 500. Any other value, including
    /// negatives, also gives 500. The target fills the `[V1]` slot in the description.
    /// </summary>
    public static int GetChallengeBattleClear(int nDiff)
    {
        switch (nDiff)
        {
            case 0: return 120;
            case 1: return 240;
            case 2: return 360;
            case 3: return 500;
            default: return 500;
        }
    }

    /// <summary>
    /// Gives the exp multiplier per difficulty; unknown difficulties fall back to the easy value
    /// 1.25. With the "P0" format, 1.25 displays as 125 %.
    /// </summary>
    public static float GetChallengeBattleExpBonus(int nDiff)
    {
        switch (nDiff)
        {
            case 0: return 1.25f;
            case 1: return 1.5f;
            case 2: return 2f;
            case 3: return 3f;
            default: return 1.25f;
        }
    }

    /// <summary>
    /// Builds up to three orange-titled sections: restrictions, clear target and reward. A
    /// blank-line separator is appended after each step whenever text already exists.
    /// </summary>
    public static string GetChallengeBattleDesc(ChallengeBattleKey eKey, int nDiff, bool bViewRestric, bool bViewClear, bool bViewReward = false)
    {
        ChallengeBattleData data = BData.GetChallengeBattle(eKey);
        string strResult = string.Empty;
        if (bViewRestric)
            strResult += "<color=orange>" + BData.GetStrings("UI0345") + "</color>\n" + data.strDesc;
        if (strResult.Length > 0)
            strResult += "\n\n";
        if (bViewClear)
            strResult += "<color=orange>" + BData.GetStrings("UI0346") + "</color>\n" + BData.GetStrings("UI0358").Replace("[V1]", GetChallengeBattleClear(nDiff).ToString("N0"));
        if (strResult.Length > 0)
            strResult += "\n\n";
        if (bViewReward)
        {
            // An `nDiff` of -1 or lower leaves out the reward section even when `bViewReward` is
            // true.
            if (nDiff > -1)
                strResult += "<color=orange>" + BData.GetStrings("UI0362") + "</color>\n" + BData.GetStrings("UI0059") + " x" + GetChallengeBattleExpBonus(nDiff).ToString("P0") + "\n" + GetChallengeBattleRewardDesc(data, nDiff, true);
        }
        return strResult;
    }

    /// <summary>
    /// `nDiff` must be a valid index into `listRewardType` and `listReward`. The reward string is
    /// read as an enum name for relics and rebirth store items, and as a short id for equipment and
    /// units. Types with no case add no text.
    /// </summary>
    public static string GetChallengeBattleRewardDesc(ChallengeBattleData data, int nDiff, bool bComplete = true, bool bAlreadyReward = false)
    {
        string strResult = string.Empty;
        switch (data.listRewardType[nDiff])
        {
            case ItemType.eMaseog:
                strResult += BData.GetStrings("UI0201") + "x" + data.listReward[nDiff];
                break;

            case ItemType.eRelic:
                strResult += BData.GetStrings("UI0010") + " <" + BData.GetRelic((RelicKey)Enum.Parse(typeof(RelicKey), data.listReward[nDiff])).strName + ">";
                break;

            case ItemType.eEquipment:
                strResult += BData.GetStrings("UI0156") + " <" + BData.GetEquipment(short.Parse(data.listReward[nDiff])).strName + ">";
                break;

            case ItemType.eMW:
                strResult += BData.GetStrings("UI0014") + " <" + BData.GetUnit(short.Parse(data.listReward[nDiff])).strName + ">";
                break;

            case ItemType.eRebirthStoreItem:
                strResult += BData.GetRebirthStore((ValueKey)Enum.Parse(typeof(ValueKey), data.listReward[nDiff])).strName + "x" + data.listRewardCnt[nDiff];
                break;
            case ItemType.eMWWake:
                strResult += (BData.GetStrings("UI0314") + " " + BData.GetStrings("UI0014") + " <" + BData.GetUnit(short.Parse(data.listReward[nDiff])).strName + ">");
                break;
            case ItemType.eMWBeyond:
                strResult += (BData.GetStrings("ui_beyond") + " " + BData.GetStrings("UI0014") + " <" + BData.GetUnit(short.Parse(data.listReward[nDiff])).strName + ">");
                break;

            default:
                strResult += string.Empty;
                break;
        }

        // The checks run in order and the first match wins; each one wraps the text in grey with
        // the `UI0369` suffix. The first marks a difficulty this player already cleared. The
        // others, unless `bAlreadyReward` is set, mark a unit, wake skin or beyond skin that is
        // already unlocked.
        if (bComplete && CheckChallengeBattleClear(data.eKey, nDiff))
            strResult = "<color='#828282FF'>" + strResult + " (" + BData.GetStrings("UI0369") + ")</color> ";
        else if (!bAlreadyReward && data.listRewardType[nDiff] == ItemType.eMW && BData.listUnlockMawang.Contains(BData.GetUnit(short.Parse(data.listReward[nDiff]))))
            strResult = "<color='#828282FF'>" + strResult + " (" + BData.GetStrings("UI0369") + ")</color> ";
        else if (!bAlreadyReward && data.listRewardType[nDiff] == ItemType.eMWWake && current.listUnlockUnitSkin.Contains(BData.GetUnitWakeSkin(short.Parse(data.listReward[nDiff]))))
            strResult = "<color='#828282FF'>" + strResult + " (" + BData.GetStrings("UI0369") + ")</color> ";
        else if (!bAlreadyReward && data.listRewardType[nDiff] == ItemType.eMWBeyond && current.listUnlockUnitSkin.Contains(BData.GetUnitBeyondSkin(short.Parse(data.listReward[nDiff]))))
            strResult = "<color='#828282FF'>" + strResult + " (" + BData.GetStrings("UI0369") + ")</color> ";
        return strResult;
    }

    /// <summary>
    /// Only acts in challenge mode. It walks difficulties 0 through `current.nChallengeBattleDiff`,
    /// capped at `nChallengeDiffLegend`. For example, if diff 2 is chosen and only easy was cleared
    /// before, index 0 records a clear without a reward, while 1 and 2 grant rewards. The returned
    /// `bHaveReward` stays false in this overload.
    /// </summary>
    public static bool ChallengeBattleClear()
    {
        bool bHaveReward = false;

        if (current.eBattleMode != BattleMode.eChallenge)
            return bHaveReward;

        bool[] listClearReward = new bool[nChallengeDiffLegend + 1];
        bool[] listResult = new bool[nChallengeDiffLegend + 1];
        for (int i = 0; i < listClearReward.Length; i++)
        {
            if (i > current.nChallengeBattleDiff)
                break;
            // The earlier clear must be read before the clear is recorded; the recording
            // increments the count, which would make this check true.
            listClearReward[i] = GC.CheckChallengeBattleClear(current.eChallengeBatteKey, i);
            bool bClear = GC.ChallengeBattleClear(current.eChallengeBatteKey, i, !listClearReward[i]);
            listResult[i] = bClear;
        }

        // The popup receives both arrays: which difficulties were already cleared and which
        // granted a reward.
        PopupChallengeClear popup = UIMgr.AddPage("PopupChallengeClear", true) as PopupChallengeClear;
        popup.Init(current.eChallengeBatteKey, listClearReward, listResult);
        return bHaveReward;
    }

    /// <summary>
    /// Creates the player's record on first clear, then increments the counter for `nDiff` 0–3;
    /// other values change no counter. With `isAddReward`, it grants the table reward at index
    /// `nDiff` and returns true.
    /// </summary>
    public static bool ChallengeBattleClear(ChallengeBattleKey eKey, int nDiff, bool isAddReward = true)
    {
        bool bHaveReward = false;
        PlayerChallengeBattle data = null;
        if (current.dictChallenge.ContainsKey(eKey))
        {
            data = current.dictChallenge[eKey];
        }
        else
        {
            data = new PlayerChallengeBattle();
            data.eKey = eKey;
            current.dictChallenge.Add(data.eKey, data);
        }

        if (nDiff == 0)
            current.dictChallenge[eKey].nEasyClear++;
        else if (nDiff == 1)
            current.dictChallenge[eKey].nNormalClear++;
        else if (nDiff == 2)
            current.dictChallenge[eKey].nHardClear++;
        else if (nDiff == 3)
            current.dictChallenge[eKey].nLegendClear++;

        if (isAddReward)
        {
            ItemType eType = BData.GetChallengeBattle(data.eKey).listRewardType[nDiff];
            string strReward = BData.GetChallengeBattle(data.eKey).listReward[nDiff];
            AddChallengeBattleReward(eType, strReward);
            bHaveReward = true;
        }
        return bHaveReward;
    }

    /// <summary>
    /// Grants the reward by type. Unit 1008 or 1009 is skipped when the paired rebirth store item
    /// was bought: `eMWIrea` or `eMWViper` for the unit, `eIreaWake` or `eViperWake` for its wake
    /// skin. Types without a case, such as `eMaseog` and `eRebirthStoreItem`, grant nothing here.
    /// </summary>
    public static void AddChallengeBattleReward(ItemType eType, string strReward)
    {
        short irea = 0;
        switch (eType)
        {
            case ItemType.eMW:
                irea = short.Parse(strReward);
                if (irea == 1008 && CheckBuyRebirthStoreItem(ValueKey.eMWIrea))
                    return;
                if (irea == 1009 && CheckBuyRebirthStoreItem(ValueKey.eMWViper))
                    return;
                BData.AddUnlockMW(short.Parse(strReward));
                break;
            case ItemType.eRelic:
                AddUserUnlockRelic((RelicKey)Enum.Parse(typeof(RelicKey), strReward));
                break;
            case ItemType.eEquipment:
                AddUserUnlockUnitEquipment(short.Parse(strReward));
                break;
            case ItemType.eSkin:
                AddUserUnlockUnitSkin((UnitSkinKey)Enum.Parse(typeof(UnitSkinKey), strReward));
                break;
            case ItemType.eMWWake:
                irea = short.Parse(strReward);
                if (irea == 1008 && CheckBuyRebirthStoreItem(ValueKey.eIreaWake))
                    return;
                if (irea == 1009 && CheckBuyRebirthStoreItem(ValueKey.eViperWake))
                    return;
                AddUserUnlockUnitSkin(BData.GetUnitWakeSkin(short.Parse(strReward)));
                break;
            case ItemType.eMWBeyond:
                AddUserUnlockUnitSkin(BData.GetUnitBeyondSkin(short.Parse(strReward)));
                break;
        }
    }

    /// <summary>
    /// Null-tolerant overload that forwards the record's key.
    /// </summary>
    public static bool CheckChallengeBattleClear(PlayerChallengeBattle data, int nDiff)
    {
        if (data == null)
            return false;
        return GC.CheckChallengeBattleClear(data.eKey, nDiff);
    }

    /// <summary>
    /// A difficulty counts as cleared when its count is above zero. Unknown keys and difficulties
    /// outside 0–3 count as not cleared.
    /// </summary>
    public static bool CheckChallengeBattleClear(ChallengeBattleKey eKey, int nDiff = 0)
    {
        return GetChallengeBattleClearCnt(eKey, nDiff) > 0;
    }

    /// <summary>
    /// Maps difficulty 0–3 to the easy, normal, hard or legend counter; everything else returns 0.
    /// </summary>
    public static int GetChallengeBattleClearCnt(ChallengeBattleKey eKey, int nDiff)
    {
        if (current.dictChallenge.ContainsKey(eKey))
        {
            if (nDiff == 0)
                return current.dictChallenge[eKey].nEasyClear;
            else if (nDiff == 1)
                return current.dictChallenge[eKey].nNormalClear;
            else if (nDiff == 2)
                return current.dictChallenge[eKey].nHardClear;
            else if (nDiff == 3)
                return current.dictChallenge[eKey].nLegendClear;
        }
        return 0;
    }

    /// <summary>
    /// Returns the raw table reward string for the difficulty index.
    /// </summary>
    public static string GetChallengeReward(ChallengeBattleKey eKey, int nDiff = 0)
    {
        return BData.GetChallengeBattle(eKey).listReward[nDiff];
    }

    /// <summary>
    /// Shows the difficulty label with the named underlying difficulty from `listDifficult` in
    /// parentheses. Gives empty text for `eNone` and "???" for difficulties outside 0–3.
    /// </summary>
    public static string GetChallengeBattleDiffiDesc(ChallengeBattleKey eKey, int nDiff)
    {
        if (eKey == ChallengeBattleKey.eNone)
            return string.Empty;

        ChallengeBattleData data = BData.GetChallengeBattle(eKey);
        string strResult = "<color=orange>" + BData.GetStrings("UI0347") + "</color> : ";

        if (nDiff == 0)
            strResult += BData.GetStrings("UI0348") + "(" + GetDifficultName(data.listDifficult[nDiff], true, true) + ")";
        else if (nDiff == 1)
            strResult += BData.GetStrings("UI0349") + "(" + GetDifficultName(data.listDifficult[nDiff], true, true) + ")";
        else if (nDiff == 2)
            strResult += BData.GetStrings("UI0192") + "(" + GetDifficultName(data.listDifficult[nDiff], true, true) + ")";
        else if (nDiff == 3)
            strResult += BData.GetStrings("ui_legend") + "(" + GetDifficultName(data.listDifficult[nDiff], true, true) + ")";
        else
            strResult += "???";

        return strResult;
    }
    #endregion

    /// <summary>
    /// 마왕 스킨 구매
    /// </summary>
    public static void BuyUnitSkin(UnitSkinKey eKey)
    {
        // Finds the rebirth pack that holds the skin's store item. It stops when there is no pack
        // or the pack does not list that item.
        RebirthStorePackData packData = BData.GetRebirthPackOfItem(BData.GetRebirthStoreSkinIitem(eKey));
        if (packData == null)
            return;
        ValueKey eStoreKey = BData.GetRebirthStoreSkinIitem(eKey);
        if (!packData.listDetail.Contains(eStoreKey))
            return;

        // 팩 구매 처리
        BuyRebirthStore(packData.eKey, 1);
        // 실제 구매 처리
        UnlockRebirthStoreItem(packData.eKey, eStoreKey, true, true);

        // Derives the companion keys by adding the suffix "Dummy2" to the pack and item enum
        // names. `Enum.Parse` throws if `ValueKey` has no such member. Each companion key then
        // goes through the same pack purchase and unlock as the real keys.
        ValueKey eDummyPackKey = (ValueKey)Enum.Parse(typeof(ValueKey), packData.eKey.ToString() + "Dummy2");
        ValueKey eDummyItemKey = (ValueKey)Enum.Parse(typeof(ValueKey), eStoreKey.ToString() + "Dummy2");

        // 팩 구매 처리
        BuyRebirthStore(eDummyPackKey, 1);
        // 실제 구매 처리
        UnlockRebirthStoreItem(eDummyPackKey, eDummyItemKey, true, true);

        // Saves to the cloud after both purchases, then refreshes the title page if it is open.
        GPGSMgr.single.CloudSave();

        if (pageTitle.obj != null)
            pageTitle.obj.RefreshMW();
    }

    #region Absent
    /// <summary>
    /// Each refresh clears its own list and rebuilds it from the current run state.
    /// </summary>
    public static void RefreshAbsent()
    {
        RefreshAbsentRelic();
        RefreshAbsentEvent();
        RefreshAbsentMonster();
        RefreshAbsentRoom();
        RefreshAbsentEquipment();
        RefreshAbsentSkill();
    }

    /// <summary>
    /// Combines locked and banned skills; an entry in both lists appears twice.
    /// </summary>
    public static void RefreshAbsentSkill()
    {
        listAbsentSkill.Clear();
        listAbsentSkill.AddRange(current.listBanUnlockSkill);
        listAbsentSkill.AddRange(current.listBanSkill);
    }

    /// <summary>
    /// Combines locked equipment with every event-only equipment in the table.
    /// </summary>
    public static void RefreshAbsentEquipment()
    {
        listAbsentEquipment.Clear();
        listAbsentEquipment.AddRange(current.listBanUnlockEquip);
        List<EquipmentData> list = new List<EquipmentData>(BData.dictEquipment.Values);
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].bEvent)
                listAbsentEquipment.Add(list[i].sID);
        }
    }

    /// <summary>
    /// Starts from banned and locked rooms, plus the altar and prison when their `bHave*` flags are
    /// set. Each other room kind is then excluded if `nDifficult` is below its minimum, and also if
    /// it is an event room.
    /// </summary>
    public static void RefreshAbsentRoom()
    {
        listAbsentRoom.Clear();
        listAbsentRoom.AddRange(current.listBanRoom);
        listAbsentRoom.AddRange(current.listBanUnlockRoom);
        if (bHaveAlter)
            listAbsentRoom.Add(RoomKey.eAltar);
        if (bHavePrison)
            listAbsentRoom.Add(RoomKey.ePrison);

        List<RoomData> list = new List<RoomData>(BData.dictRoomKind.Values);
        for (int i = 0; i < list.Count; i++)
        {
            if (listAbsentRoom.Contains(list[i].eRoomKey))
                continue;
            if (nDifficult < list[i].nMinDifficult)
                listAbsentRoom.Add(list[i].eRoomKey);
            if (list[i].bEvent)
                listAbsentRoom.Add(list[i].eRoomKey);
        }
    }

    /// <summary>
    /// Keeps two lists, and both start from banned and locked monsters. Monster girls during
    /// `eBreakIllusion`, event units and `eHeroFallen` units go into both lists. Units with recipes
    /// go only into the main list, so the rush list keeps them. The `Contains` checks keep the main
    /// list free of repeats from this loop.
    /// </summary>
    public static void RefreshAbsentMonster()
    {
        listAbsentMonsterForRush.Clear();
        listAbsentMonster.Clear();
        listAbsentMonster.AddRange(current.listBanMonster);
        listAbsentMonster.AddRange(current.listBanUnlockMonster);
        listAbsentMonsterForRush.AddRange(listAbsentMonster);
        List<UnitData> list = new List<UnitData>(BData.dictUnit.Values);
        for (int i = 0; i < list.Count; i++)
        {
            if (isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && list[i].eUnitType == UnitType.eMonGirl && !listAbsentMonster.Contains(list[i].sID))
            {
                listAbsentMonsterForRush.Add(list[i].sID);
                listAbsentMonster.Add(list[i].sID);
            }
            if (list[i].bEvent && !listAbsentMonster.Contains(list[i].sID))
            {
                listAbsentMonsterForRush.Add(list[i].sID);
                listAbsentMonster.Add(list[i].sID);
            }
            if (list[i].eUnitType == UnitType.eHeroFallen && !listAbsentMonster.Contains(list[i].sID))
            {
                listAbsentMonsterForRush.Add(list[i].sID);
                listAbsentMonster.Add(list[i].sID);
            }
            if (list[i].listRecipe.Count > 0 && !listAbsentMonster.Contains(list[i].sID))
            {
                listAbsentMonster.Add(list[i].sID);
            }
        }
    }

    /// <summary>
    /// Creates the ban lists when they are null, then adds banned and locked relics. Every relic
    /// the player owns is also excluded unless it is a `bLoop` relic, so owned non-loop relics stay
    /// out of the pool.
    /// </summary>
    public static void RefreshAbsentRelic()
    {
        listAbsentRelic.Clear();
        if (current.listBanRelic == null)
            current.listBanRelic = new List<RelicKey>();
        if (current.listBanUnlockRelic == null)
            current.listBanUnlockRelic = new List<RelicKey>();

        listAbsentRelic.AddRange(current.listBanRelic);
        listAbsentRelic.AddRange(current.listBanUnlockRelic);

        List<RelicKey> list = new List<RelicKey>(current.dictRelic.Keys);
        for (int i = 0; i < list.Count; i++)
        {
            if (BData.GetRelic(list[i]).bLoop == true)
                continue;
            if (!listAbsentRelic.Contains(list[i]))
                listAbsentRelic.Add(list[i]);
        }

        // Adds exclusions tied to events already seen or to the watch relics the player holds.
        if (current.listEvent.Contains(EventKey.eWatchMasterGivePotion) || CheckRelic(RelicKey.eAccelerationWatch) || CheckRelic(RelicKey.eCursedWatch))
            listAbsentRelic.Add(RelicKey.eUnknowRelic12);
        if (current.listEvent.Contains(EventKey.eShadeGoddessShowGoddess))
            listAbsentRelic.Add(RelicKey.eUnknowRelic7);
        if (current.listEvent.Contains(EventKey.eSwampMonsterGet))
            listAbsentRelic.Add(RelicKey.eUnknowRelic13);
        if (current.listEvent.Contains(EventKey.eHolyGrailMakerMake))
            listAbsentRelic.Add(RelicKey.eAltarRangeInc);

        // Only the first matching challenge branch applies, so each run adds at most one of these
        // sets.
        if (isPlayingChallenge(ChallengeBattleKey.ePoorTenant))
        {
            listAbsentRelic.Add(RelicKey.eDungeonExpandBottom);
            listAbsentRelic.Add(RelicKey.eDungeonExpandTop);
            listAbsentRelic.Add(RelicKey.eDungeonExpand);
            listAbsentRelic.Add(RelicKey.eDungeonExpand2);
            listAbsentRelic.Add(RelicKey.eDungeonExpand3);
        }
        else if (isPlayingChallenge(ChallengeBattleKey.eMetronome))
        {
            listAbsentRelic.Add(RelicKey.eUnknowRelic12);
            listAbsentRelic.Add(RelicKey.eUnknowRelic13);
            listAbsentRelic.Add(RelicKey.eHasteRdcDmg);
            listAbsentRelic.Add(RelicKey.eHasteIncEffectByStack);
            listAbsentRelic.Add(RelicKey.eBurnGiveHasteByAttack);
        }
        else if (isPlayingChallenge(ChallengeBattleKey.eChoiceAB))
            listAbsentRelic.Add(RelicKey.eBookSale);
        else if (isPlayingChallenge(ChallengeBattleKey.eBreakIllusion))
            listAbsentRelic.Add(RelicKey.eGirlPanties);

        // Excludes every event relic from the table.
        list = new List<RelicKey>(BData.dictRelic.Keys);
        for (int i = 0; i < list.Count; i++)
        {
            if (BData.GetRelic(list[i]).bEvent && !listAbsentRelic.Contains(list[i]))
                listAbsentRelic.Add(list[i]);
        }

        // Without an altar, the altar-related relics are excluded.
        if (!bHaveAlter)
        {
            if (!listAbsentRelic.Contains(RelicKey.eAltarRangeInc))
                listAbsentRelic.Add(RelicKey.eAltarRangeInc);
            if (!listAbsentRelic.Contains(RelicKey.eBreakenSoul))
                listAbsentRelic.Add(RelicKey.eBreakenSoul);
            if (!listAbsentRelic.Contains(RelicKey.eMaxSoulInc))
                listAbsentRelic.Add(RelicKey.eMaxSoulInc);
        }
        if (current.eBattleMode == BattleMode.eRush && !listAbsentRelic.Contains(RelicKey.eUnknowRelic6))
            listAbsentRelic.Add(RelicKey.eUnknowRelic6);
    }

    /// <summary>
    /// Starts from banned and locked events, plus `eBloodPortal` in the `eCareMawang` challenge.
    /// Each start event is excluded when it already happened and is not repeatable, when its terms
    /// fail, or when it is locked and not unlocked.
    /// </summary>
    public static void RefreshAbsentEvent()
    {
        listAbsentEvent.Clear();
        listAbsentEvent.AddRange(current.listBanEvent);
        listAbsentEvent.AddRange(current.listBanUnlockEvent);

        if (isPlayingChallenge(ChallengeBattleKey.eCareMawang))
            listAbsentEvent.Add(EventKey.eBloodPortal);

        EventData data;
        List<EventKey> listEvent = BData.listEventStart;
        for (int i = 0; i < listEvent.Count; i++)
        {
            data = BData.GetEvent(listEvent[i]);
            if (current.listEvent.Contains(listEvent[i]) && !data.bRepeat)
            {
                listAbsentEvent.Add(listEvent[i]);
                continue;
            }

            if (!CheckEventTerms(data.arrTerms, data.arrTermsValue))
            {
                listAbsentEvent.Add(listEvent[i]);
                continue;
            }

            if (data.bLock && !current.listUnlockEvent.Contains(data.eKey))
            {
                listAbsentEvent.Add(listEvent[i]);
                continue;
            }

            // An event stays available if any of its three command groups passes in full. An empty
            // group passes, since its flag starts true. For example, an empty `arrCmdTerms01`
            // keeps the event in the pool whatever the other groups say.
            bool bCmd01 = true, bCmd02 = true, bCmd03 = true;

            for (int j = 0; j < data.arrCmdTerms01.Length; j++)
            {
                if (!CheckEventTerms(data.arrCmdTerms01[j], data.arrCmdTermsValue01[j]))
                {
                    bCmd01 = false;
                    break;
                }
            }
            for (int j = 0; j < data.arrCmdTerms02.Length; j++)
            {
                if (!CheckEventTerms(data.arrCmdTerms02[j], data.arrCmdTermsValue02[j]))
                {
                    bCmd02 = false;
                    break;
                }
            }
            for (int j = 0; j < data.arrCmdTerms03.Length; j++)
            {
                if (!CheckEventTerms(data.arrCmdTerms03[j], data.arrCmdTermsValue03[j]))
                {
                    bCmd03 = false;
                    break;
                }
            }

            if (!bCmd01 && !bCmd02 && !bCmd03 && !listAbsentEvent.Contains(listEvent[i]))
                listAbsentEvent.Add(listEvent[i]);                
        }

        // The `eBreakIllusion` challenge also excludes `eDeathKnight`.
        if (current.eBattleMode == BattleMode.eChallenge && current.eChallengeBatteKey == ChallengeBattleKey.eBreakIllusion && !listAbsentEvent.Contains(EventKey.eDeathKnight))
            listAbsentEvent.Add(EventKey.eDeathKnight);
    }

    /// <summary>
    /// Wraps one term and its value into one-element arrays and defers to the array overload.
    /// </summary>
    public static bool CheckEventTerms(EventTerms eTerms, string strTermsValue)
    {
        EventTerms[] arrTerms = new EventTerms[1] { eTerms };
        string[] arrTermsValue = new string[1] { strTermsValue };
        return CheckEventTerms(arrTerms, arrTermsValue);
    }
    #endregion
    #endregion
}
