/*
 * Grows the dungeon grid, stores typed values keyed by ValueKey, tracks rebirth store packs and
 * the items unlocked through them, applies the effects of gaining or losing a relic, and heals MW.
 * The int, long, float and double setters write both an in-memory dictionary on `current` and
 * ObscuredPrefs, but their getters read only ObscuredPrefs. A pack is first recorded with
 * BuyRebirthStore. UnlockRebirthStoreItem then counts each item inside that pack's dictDetail,
 * applies the unlock through UnlockRebirthItem and refreshes the cached total in
 * dictRebirthStoreTotalBuyCount. LockRebirthStoreItem undoes an eForbidden pack item by item. Page
 * updates go through pageDefence.obj and pageTitle.obj only when those pages exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;
using System.Linq;

using CC;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class GC : MonoBehaviour
{
    /// <summary>
    /// Widens the dungeon by one column. The dark road is not counted as a room. It is moved so it
    /// stays one column past the new one. Example: rooms reach x=4, so the new column is x=5 and
    /// the dark road moves to x=6.
    /// </summary>
    public static void PlayerDungeonExpand()
    {
        // 가모니 첨탑 도전모드
        if (isPlayingChallenge(ChallengeBattleKey.ePoorTenant))
            return;

        // Each distinct row used by an ordinary cell goes in here, so the new column gets exactly
        // one cell per existing row.
        List<int> listY = new List<int>();
        int maxX = 0;
        long mainIdx = 0;
        List<PlayerAreaData> listBluePrint = GetBluePrintList(true);
        for (int i = 0; i < listBluePrint.Count; ++i)
        {
            // The dark road cell counts toward neither the widest column nor the row set. Its uID
            // is kept so the cell can be moved after the new column is placed.
            if (listBluePrint[i].eRoomID == RoomKey.eDarkRoad)
            {
                mainIdx = listBluePrint[i].uID;
                continue;
            }

            if (maxX < listBluePrint[i].nGridX) maxX = listBluePrint[i].nGridX;

            if (listY.Contains(listBluePrint[i].nGridY) == false)
                listY.Add(listBluePrint[i].nGridY);
        }

        // The check is an equality test against nMaxDungeonX. When the widest column is already at
        // the limit, nothing is added and the dark road stays where it is.
        if (maxX == nMaxDungeonX)
            return;


        // Example: rows y=-1, 0 and 1 with maxX=4 produce blueprint cells at (5,-1), (5,0) and
        // (5,1).
        for (int i = 0; i < listY.Count; ++i)
            SetAreaBlueprint(maxX + 1, listY[i]);

        PlayerAreaData data = GetPlayerAreaData(mainIdx);
        // maxX + 2 keeps the dark road beyond the column just added at maxX + 1.
        data.nGridX = maxX + 2;
        // The updated entry is written back under the same uID so the blueprint dictionary holds
        // the new position.
        current.dictAreaBlueprint[mainIdx] = data;

        // The redraw runs only while the defence page exists. Otherwise the blueprint changes wait
        // for the next time the dungeon is drawn.
        if (pageDefence.obj != null)
            pageDefence.obj.RefreshDungeon(true);
    }

    /// <summary>
    /// The sign of nSize picks the direction. A positive value adds a row beyond the highest
    /// ordinary row, and a negative value adds one beyond the lowest. AddRelic calls this with 1
    /// and -1. Unlike the horizontal expansion, the dark road is not moved.
    /// </summary>
    public static void PlayerDungeonExpandVertical(int nSize)
    {
        // 가모니 첨탑 도전모드
        if (isPlayingChallenge(ChallengeBattleKey.ePoorTenant))
            return;

        List<int> listX = new List<int>();
        // limitY starts at 0, so the highest row found is never below 0 and the lowest is never
        // above 0. Example: rows -1 to 2 with nSize=1 give limitY=2 and a new row at y=3. With
        // nSize=-1 they give limitY=-1 and a new row at y=-2.
        int limitY = 0;
        long mainIdx = 0;
        List<PlayerAreaData> listBluePrint = GetBluePrintList(true);
        for (int i = 0; i < listBluePrint.Count; ++i)
        {
            if (listBluePrint[i].eRoomID == RoomKey.eDarkRoad)
            {
                mainIdx = listBluePrint[i].uID;
                continue;
            }

            if (nSize < 0)
            {
                if (limitY > listBluePrint[i].nGridY) limitY = listBluePrint[i].nGridY;
            }
            else
            {
                if (limitY < listBluePrint[i].nGridY) limitY = listBluePrint[i].nGridY;
            }

            if (listX.Contains(listBluePrint[i].nGridX) == false)
                listX.Add(listBluePrint[i].nGridX);
        }

        // A positive nSize is compared with nMaxDungeonY. Any other value is compared with
        // nMinDungeonY. Growth stops only when the extreme row sits exactly on that limit.
        if (limitY == (nSize > 0 ? nMaxDungeonY : nMinDungeonY))
            return;


        // One cell is added per distinct column, so the new row is as wide as the ordinary cells.
        for (int i = 0; i < listX.Count; ++i)
            SetAreaBlueprint(listX[i], limitY + nSize);

        if (pageDefence.obj != null)
            pageDefence.obj.RefreshDungeon(true);
    }

    /// <summary>
    /// The current value is read from ObscuredPrefs and the sum is written back through SetInt.
    /// Example: stored 3 and nValue 2 store and return 5.
    /// </summary>
    public static int AddInt(ValueKey eKey, int nValue = 1)
    {
        return SetInt(eKey, GetInt(eKey) + nValue);
    }

    public static int SetInt(ValueKey eKey, int nValue)
    {
        // The key is added with 0 first so the indexer assignment below always finds an existing
        // entry.
        if (current.dictIntValues.ContainsKey(eKey) == false)
            current.dictIntValues.Add(eKey, 0);

        current.dictIntValues[eKey] = nValue;
        current.dictIntValues[eKey].RandomizeCryptoKey();

        // The prefs key is built from the enum member's name. Renaming a ValueKey member therefore
        // points at a different stored value.
        ObscuredPrefs.SetInt("CryptInt" + eKey.ToString(), nValue);

        return nValue;
    }

    public static int GetInt(ValueKey eKey)
    {
        // Only the prefs copy is read, not dictIntValues. A key that was never set returns the
        // ObscuredPrefs default.
        return ObscuredPrefs.GetInt("CryptInt" + eKey.ToString());
    }

    // bool
    public static bool GetBool(ValueKey eKey)
    {
        // Bools live only in dictBoolValues and are never written to prefs. A key that was never
        // set reads as false.
        if (current.dictBoolValues.ContainsKey(eKey))
            return current.dictBoolValues[eKey];

        return false;
    }

    public static bool SetBool(ValueKey eKey, bool bBool)
    {
        if (current.dictBoolValues.ContainsKey(eKey) == false)
            current.dictBoolValues.Add(eKey, false);

        current.dictBoolValues[eKey] = bBool;

        return bBool;
    }

    /// <summary>
    /// This works the same way as AddInt, using the "CryptLong" prefs key.
    /// </summary>
    public static long AddLong(ValueKey eKey, long uValue = 1)
    {
        return SetLong(eKey, GetLong(eKey) + uValue);
    }

    public static long SetLong(ValueKey eKey, long uValue)
    {
        if (current.dictLongValues.ContainsKey(eKey) == false)
            current.dictLongValues.Add(eKey, 0);

        current.dictLongValues[eKey] = uValue;
        current.dictLongValues[eKey].RandomizeCryptoKey();

        // This mirrors SetInt: the dictionary entry and the prefs value under "CryptLong" plus the
        // key name are both updated.
        ObscuredPrefs.SetLong("CryptLong" + eKey.ToString(), uValue);

        return uValue;
    }

    public static long GetLong(ValueKey eKey)
    {
        // Only prefs are read, so the dictLongValues copy does not affect the result.
        return ObscuredPrefs.GetLong("CryptLong" + eKey.ToString());
    }

    /// <summary>
    /// fValue has no default, unlike AddInt and AddLong. The sum goes through SetFloat.
    /// </summary>
    public static float AddFloat(ValueKey eKey, float fValue)
    {
        return SetFloat(eKey, GetFloat(eKey) + fValue);
    }

    public static float SetFloat(ValueKey eKey, float fValue)
    {
        if (current.dictFloatValues.ContainsKey(eKey) == false)
            current.dictFloatValues.Add(eKey, 0f);

        current.dictFloatValues[eKey] = fValue;
        current.dictFloatValues[eKey].RandomizeCryptoKey();

        // The prefs key uses the "CryptFloat" prefix, so it is separate from an int or long stored
        // under the same ValueKey.
        ObscuredPrefs.SetFloat("CryptFloat" + eKey.ToString(), fValue);

        return fValue;
    }

    public static float GetFloat(ValueKey eKey)
    {
        return ObscuredPrefs.GetFloat("CryptFloat" + eKey.ToString());
    }

    /// <summary>
    /// There is no AddDouble counterpart. The 0f literal converts to a double zero for a new entry.
    /// </summary>
    public static double SetDouble(ValueKey eKey, double fValue)
    {
        if (current.dictDoubleValues.ContainsKey(eKey) == false)
            current.dictDoubleValues.Add(eKey, 0f);

        current.dictDoubleValues[eKey] = fValue;
        current.dictDoubleValues[eKey].RandomizeCryptoKey();

        ObscuredPrefs.SetDouble("CryptDouble" + eKey.ToString(), fValue);

        return fValue;
    }
    public static double GetDouble(ValueKey eKey)
    {
        // Only prefs are read, under the "CryptDouble" prefix.
        return ObscuredPrefs.GetDouble("CryptDouble" + eKey.ToString());
    }

    /// <summary>
    /// This only replaces an entry whose uID is already present. An unknown monster is ignored,
    /// never added.
    /// </summary>
    public static void SetPlayerMonsterData(PlayerMonsterData data)
    {
        if (current.dictMonster.ContainsKey(data.uID))
            current.dictMonster[data.uID] = data;
    }

    /// <summary>
    /// Keys absent from dictRebirthStoreFactor give 0.
    /// </summary>
    public static float GetRebirthStoreFactor(ValueKey eKey)
    {
        if (dictRebirthStoreFactor.ContainsKey(eKey) == false)
            return 0f;

        return dictRebirthStoreFactor[eKey];
    }

    /// <summary>
    /// This reads the cached total, which UnlockRebirthStoreItem recomputes. It does not count
    /// again itself.
    /// </summary>
    public static int GetRebirthStoreTotalBuyCnt(ValueKey eKey)
    {
        if (dictRebirthStoreTotalBuyCount.ContainsKey(eKey) == false)
            return 0;

        return dictRebirthStoreTotalBuyCount[eKey];
    }

    /// <summary>
    /// The count of eKey is summed over every owned pack. Example: pack A holds it twice and pack B
    /// once, which gives 3.
    /// </summary>
    public static int CalcRebirthStoreTotalBuyCnt(ValueKey eKey)
    {
        int cnt = 0;

        var list = new List<PlayerRebirthStoreData>(current.dictRebirthStore.Values);
        for(int i = 0; i < list.Count; ++i)
        {
            cnt += GetPlayerRebirthStoreDetailCnt( list[i].eKey, eKey);
        }

        return cnt;
    }

    /// <summary>
    /// This is true once any owned pack holds at least one of the item, judged from the cached
    /// total.
    /// </summary>
    public static bool CheckBuyRebirthStoreItem(ValueKey eKey)
    {
        return GetRebirthStoreTotalBuyCnt(eKey) > 0 ;
    }

    /// <summary>
    /// Only the pack-level purchase counter changes here. Items inside the pack are unlocked
    /// separately through UnlockRebirthStoreItem. A missing pack entry is created and registered
    /// before the count is raised.
    /// </summary>
    public static void BuyRebirthStore(ValueKey eKey, int nCnt = 1)
    {
        PlayerRebirthStoreData data;
        if (current.dictRebirthStore.ContainsKey(eKey))
        {
            data = current.dictRebirthStore[eKey];
        }
        else
        {
            data = new PlayerRebirthStoreData();
            data.eKey = eKey;
            current.dictRebirthStore.Add(eKey, data);
        }

        data.nBuyCnt += nCnt;

        // Saving happens before the game data refresh, so the stored file already reflects the new
        // count.
        SaveManager.PlayerDataSave();

        BData.RefreshGameData();

        if (pageTitle.obj != null)
            pageTitle.obj.bRefreshRebirthFactor = true;
    }

    /// <summary>
    /// An unknown pack is ignored. The entry is dropped once its count reaches 0 or less. Nothing
    /// is saved or refreshed here; LockRebirthStoreItem saves afterwards.
    /// </summary>
    public static void RemoveBuyRebirthStore(ValueKey eKey, int nCnt)
    {
        PlayerRebirthStoreData data;
        if (current.dictRebirthStore.ContainsKey(eKey))
        {
            data = current.dictRebirthStore[eKey];
        }
        else
        {
            return;
        }

        data.nBuyCnt -= nCnt;
        if (data.nBuyCnt <= 0)
            current.dictRebirthStore.Remove(eKey);
    }

    /// <summary>
    /// The pack named by ePackKey must already be owned, or the call does nothing. eKey is the item
    /// inside it. The bRefresh and bSave flags let a caller unlock several items and save or
    /// refresh once at the end.
    /// </summary>
    public static void UnlockRebirthStoreItem(ValueKey ePackKey, ValueKey eKey, bool bRefresh = true, bool bSave = true)
    {
        var data = GetPlayerRebirthStoreData(ePackKey);
        if (data == null)
            return;

        // 데이터 있는지 체크
        if (BData.dictRebirthStore.ContainsKey(eKey) == false)
            return;

        // 묶음 개수 체크
        if (BData.GetRebirthStore(eKey).nMax <= GetRebirthStoreTotalBuyCnt(eKey))
            return;

        // The pack's own detail count goes up before the unlock effect. This is the count that
        // CalcRebirthStoreTotalBuyCnt later sums.
        if (data.dictDetail.ContainsKey(eKey))
            ++data.dictDetail[eKey];
        else
            data.dictDetail.Add(eKey, 1);

        RebirthStoreData dataShop = BData.GetRebirthStore(eKey);
        // The result of UnlockRebirthItem is not checked, so the detail count stays raised even
        // when the unlock reports false.
        UnlockRebirthItem(dataShop);

        if (dictRebirthStoreTotalBuyCount.ContainsKey(eKey) == false)
            dictRebirthStoreTotalBuyCount.Add(eKey, 0);
        // The cache is rebuilt from every pack rather than incremented. It then agrees with
        // dictDetail however the counts got there.
        dictRebirthStoreTotalBuyCount[eKey] = CalcRebirthStoreTotalBuyCnt(eKey);

        if (bSave)
            SaveManager.PlayerDataSave();

        if (bRefresh)
        {
            BData.RefreshGameData();
            BData.ResetMWUnlockItem();

            if (pageTitle.obj != null)
                pageTitle.obj.bRefreshRebirthFactor = true;
        }

        // 타이틀 리셋
        if (eKey == ValueKey.eSuccessionMon ||
            eKey == ValueKey.eSuccessionMon2 ||
            eKey == ValueKey.eSuccessionMon3 ||
            eKey == ValueKey.eSuccessionRoom ||
            eKey == ValueKey.eSuccessionRoom2 ||
            eKey == ValueKey.eSuccessionRoom3 ||
            eKey == ValueKey.eMonsterBan ||
            eKey == ValueKey.eMonsterContainer ||
            eKey == ValueKey.eMonsterContainer2 ||
            eKey == ValueKey.eRoomContainer ||
            eKey == ValueKey.eRoomContainer2

            )
        {
            // Only the listed succession, ban and container keys reset the title page state. This
            // happens whether or not bRefresh was set.
            if (pageTitle.obj != null)
                pageTitle.obj.InitState();
        }
    }

    /// <summary>
    /// The sub category selects one unlock call. Numeric ids come from fValue cast to short. Enum
    /// keys are parsed from strValue by member name, and Enum.Parse throws if strValue names no
    /// member. Sub categories not listed return false.
    /// </summary>
    public static bool UnlockRebirthItem(RebirthStoreData data)
    {
        bool bUnlock = false;
        if (data.eSubCategory == RebirthStoreCategory.eUnlockUnit)
        {
            bUnlock = AddUserUnlockUnit((short)data.fValue);
        }
        else if (data.eSubCategory == RebirthStoreCategory.eUnlockRoom)
        {
            bUnlock = AddUserUnlockRoom((RoomKey)Enum.Parse(typeof(RoomKey), data.strValue));
        }
        else if (data.eSubCategory == RebirthStoreCategory.eUnlockRelic)
        {
            bUnlock = AddUserUnlockRelic((RelicKey)Enum.Parse(typeof(RelicKey), data.strValue));
        }
        else if (data.eSubCategory == RebirthStoreCategory.eUnlockWorld)
        {
            bUnlock = AddUserUnlockWorld((WorldKey)Enum.Parse(typeof(WorldKey), data.strValue));
        }
        else if (data.eSubCategory == RebirthStoreCategory.eUnlockEvent)
        {
            bUnlock = AddUserUnlockEvent((EventKey)Enum.Parse(typeof(EventKey), data.strValue));
        }
        else if (data.eSubCategory == RebirthStoreCategory.eWakeMW)
        {
            bUnlock = AddUserUnlockUnitSkin((UnitSkinKey)Enum.Parse(typeof(UnitSkinKey), data.strValue));
        }
        else if (data.eSubCategory == RebirthStoreCategory.eUnlockSkill)
        {
            bUnlock = AddUserUnlockUnitSkill((SkillKey)Enum.Parse(typeof(SkillKey), data.strValue));
        }
        else if (data.eSubCategory == RebirthStoreCategory.eUnlockEquip)
        {
            bUnlock = AddUserUnlockUnitEquipment((short)data.fValue);
        }
        else if (data.eSubCategory == RebirthStoreCategory.eUnlockSkin)
        {
            UnitSkinKey skinKey = (UnitSkinKey)Enum.Parse(typeof(UnitSkinKey), data.strValue);
            bUnlock = AddUserUnlockUnitSkin(skinKey);
            if (bUnlock)
            {
                // After a new skin unlock, the owning unit's MW rebirth data has eLastPlaySkin
                // cleared to eNone. The owner is found from the skin's sUnitIdx.
                MawangKey mkey = BData.GetSIDToMawangKey(BData.GetUnitSkinData(skinKey).sUnitIdx);

                GetMWRebirthData(mkey).eLastPlaySkin = UnitSkinKey.eNone;
            }
        }
        else if (data.eSubCategory == RebirthStoreCategory.eUnlockTorture)
        {
            bUnlock = AddUserUnlockTortureTool((TortureToolKey)Enum.Parse(typeof(TortureToolKey), data.strValue));
        }
        else if (data.eSubCategory == RebirthStoreCategory.eUnlockUnitSkin)
        {
            bUnlock = AddUserUnlockHeroSkin((short)data.fValue);
        }

        return bUnlock;
    }

    /// <summary>
    /// The ShopID member's name is parsed as a ValueKey, so a matching ValueKey member must exist
    /// or Enum.Parse throws. The pack must be owned and its category must be eForbidden. Each of
    /// its items is then taken back before the shop purchase and one pack count are removed.
    /// </summary>
    public static void LockRebirthStoreItem(ShopID eShopID, bool bRefresh = true, bool bSave = true)
    {
        ValueKey ePackKey = (ValueKey)Enum.Parse(typeof(ValueKey), eShopID.ToString());

        var data = GetPlayerRebirthStoreData(ePackKey);
        if (data == null)
            return;

        // 데이타 체크
        var dataPack = BData.GetRebirthStorePackData(ePackKey);
        if (dataPack.eCategory != RebirthStoreCategory.eForbidden)
            return;


        // This is a snapshot of every pack key, used by the fallback search when this pack does
        // not hold an item.
        List<ValueKey> listKeys = new List<ValueKey>(BData.dictRebirthStorePack.Keys);

        bool bTitleRefresh = false;

        for (int i = 0; i < dataPack.listDetail.Count; ++i)
        {
            var dataItem = BData.GetRebirthStore(dataPack.listDetail[i]);
            // If this pack holds the item, its count drops by one and the entry is removed at 0 or
            // below.
            if (data.dictDetail.ContainsKey(dataItem.eKey))
            {
                data.dictDetail[dataItem.eKey]--;
                if (data.dictDetail.ContainsKey(dataItem.eKey) && data.dictDetail[dataItem.eKey] <= 0)
                    data.dictDetail.Remove(dataItem.eKey);
            }
            else
            {
                // 예외처리 , 마세오그 구매에서 구매 토글됨:: 마세오그 세이브 데이타 낙인 소각로 낙인 찍아놓기
                ValueKey foundKey = ValueKey.eNone;
                // The fallback takes the first eMaseog pack that holds the item, in the
                // dictionary's key order, and decrements it there instead.
                for (int j = 0; j < listKeys.Count; ++j)
                {
                    if (BData.GetRebirthStorePackData(listKeys[j]).eCategory != RebirthStoreCategory.eMaseog)
                        continue;

                    if (GetPlayerRebirthStoreDetailCnt(listKeys[j], dataItem.eKey) > 0)
                    {
                        foundKey = listKeys[j];
                        break;
                    }
                }

                // When no pack holds the item, `continue` skips its removal effect and its title
                // check entirely.
                if (foundKey == ValueKey.eNone)
                    continue;

                var dataMaseog = GetPlayerRebirthStoreData(foundKey);

                dataMaseog.dictDetail[dataItem.eKey]--;
                if(dataMaseog.dictDetail[dataItem.eKey] <= 0)
                    dataMaseog.dictDetail.Remove(dataItem.eKey);
            }

            // 아이템 제거
            if (dataItem.eSubCategory == RebirthStoreCategory.eUnlockUnit)
            {
                RemoveUserUnlockUnit((short)dataItem.fValue);
            }
            else if (dataItem.eSubCategory == RebirthStoreCategory.eUnlockRoom)
            {
                RemoveUserUnlockRoom((RoomKey)Enum.Parse(typeof(RoomKey), dataItem.strValue));
            }
            else if (dataItem.eSubCategory == RebirthStoreCategory.eUnlockRelic)
            {
                RemoveUserUnlockRelic((RelicKey)Enum.Parse(typeof(RelicKey), dataItem.strValue));
            }
            else if (dataItem.eSubCategory == RebirthStoreCategory.eUnlockWorld)
            {
                RemoveUserUnlockWorld((WorldKey)Enum.Parse(typeof(WorldKey), dataItem.strValue));
            }
            else if (dataItem.eSubCategory == RebirthStoreCategory.eUnlockEvent)
            {
                RemoveUserUnlockEvent((EventKey)Enum.Parse(typeof(EventKey), dataItem.strValue));
            }
            else if (dataItem.eSubCategory == RebirthStoreCategory.eWakeMW)
            {
                // These two wake items stay unlocked once the named challenge is cleared at level
                // 2. The `continue` also skips the title check for that item, but its detail count
                // has already been decremented above.
                if (dataItem.eKey == ValueKey.eIreaWake && CheckChallengeBattleClear(ChallengeBattleKey.eCareMawang, 2))
                    continue;
                if (dataItem.eKey == ValueKey.eViperWake && CheckChallengeBattleClear(ChallengeBattleKey.ePrimitiveBattle, 2))
                    continue;

                RemoveUserUnlockUnitSkin((UnitSkinKey)Enum.Parse(typeof(UnitSkinKey), dataItem.strValue));
            }
            else if (dataItem.eSubCategory == RebirthStoreCategory.eUnlockSkill)
            {
                RemoveUserUnlockUnitSkill((SkillKey)Enum.Parse(typeof(SkillKey), dataItem.strValue));
            }
            else if (dataItem.eSubCategory == RebirthStoreCategory.eUnlockEquip)
            {
                RemoveUserUnlockUnitEquipment((short)dataItem.fValue);
            }
            else if (dataItem.eSubCategory == RebirthStoreCategory.eUnlockSkin)
            {
                RemoveUserUnlockUnitSkin((UnitSkinKey)Enum.Parse(typeof(UnitSkinKey), dataItem.strValue));
            }
            else if (dataItem.eSubCategory == RebirthStoreCategory.eUnlockTorture)
            {
                RemoveUserUnlockTortureTool((TortureToolKey)Enum.Parse(typeof(TortureToolKey), dataItem.strValue));
            }

            // 타이틀 리셋
            if (dataItem.eKey == ValueKey.eSuccessionMon ||
                dataItem.eKey == ValueKey.eSuccessionMon2 ||
                dataItem.eKey == ValueKey.eSuccessionMon3 ||
                dataItem.eKey == ValueKey.eSuccessionRoom ||
                dataItem.eKey == ValueKey.eSuccessionRoom2 ||
                dataItem.eKey == ValueKey.eSuccessionRoom3 ||
                dataItem.eKey == ValueKey.eMonsterBan ||
                dataItem.eKey == ValueKey.eMonsterContainer ||
                dataItem.eKey == ValueKey.eMonsterContainer2 ||
                dataItem.eKey == ValueKey.eRoomContainer ||
                dataItem.eKey == ValueKey.eRoomContainer2

                )
            {
                // The flag is set only while the title page exists. The InitState call waits until
                // after saving and refreshing.
                if (pageTitle.obj != null)
                    bTitleRefresh = true;
            }
        }


        // The shop purchase is removed and the pack count drops by exactly one, whatever the
        // number of items processed.
        RemoveShopPurchase(eShopID);
        RemoveBuyRebirthStore(ePackKey, 1);

        if (bSave)
            SaveManager.PlayerDataSave();

        if (bRefresh)
        {
            BData.RefreshGameData();
            BData.ResetMWUnlockItem();

            if (pageTitle.obj != null)
                pageTitle.obj.bRefreshRebirthFactor = true;
        }

        // 타이틀 리셋
        if (bTitleRefresh)
        {
            // This is reached only when bTitleRefresh was set, which required pageTitle.obj to be
            // non-null during the loop.
            pageTitle.obj.InitState();
        }
    }

    public static void RemoveRelic(RelicKey eKey, bool bMessage = true)
    {
        // The whole entry is removed, whatever its stack count.
        if (current.dictRelic.ContainsKey(eKey))
            current.dictRelic.Remove(eKey);

        if (eKey == RelicKey.eMaxSoulInc)
            uSoul = uSoul;

        // The message needs the defence page and bMessage. The relic name comes from BData.
        if (pageDefence.obj != null && bMessage)
            pageDefence.obj.SetMessageBox(ItemType.eRelic, BData.GetRelic(eKey).strName, "remove");
    }

    /// <summary>
    /// First the stack count is updated: a new relic starts at 1, a bLoop relic gains 1, and any
    /// other relic resets to 1. Then the gain is logged and the relic's immediate effect runs.
    /// RefreshAbsentRelic runs last, followed by the defence page updates.
    /// </summary>
    public static void AddRelic(RelicKey eKey, bool bMessage = true)
    {
        if (current.dictRelic.ContainsKey(eKey) == false)
            current.dictRelic.Add(eKey, 1);
        else if (BData.GetRelic(eKey).bLoop)
            current.dictRelic[eKey] = current.dictRelic[eKey] + 1;
        else
            current.dictRelic[eKey] = 1;

        AddItemLog(ItemType.eRelic, eKey);

        switch (eKey)
        {
            case RelicKey.eSpanner:
                // eSpanner queues one new room component with eNone and -1f.
                listRoomComponentSetData.Add(CreateNewPlayerRoomComponent(RoomComponentKey.eNone, -1f));
                break;

            case RelicKey.eUnknowRelic18:
                {
                    List<PlayerMonsterData> listMonster = GetPlayerMonsterList(true);
                    for (int i = 0; i < listMonster.Count; ++i)
                    {
                        // Each monster is looked up again by uID, and only upgradable ones are
                        // upgraded.
                        if (GetPlayerMonster(listMonster[i].uID).isUpgradable == false)
                            continue;

                        UpgradePlayerMonster(GetPlayerMonster(listMonster[i].uID));
                    }
                }
                break;

            case RelicKey.eUnknowRelic17:
                // value01 is added to gold once, then InActiveRelic is called with 1.
                nGold += GetRelicValue01ToInt(RelicKey.eUnknowRelic17);
                InActiveRelic(eKey, 1);
                break;

            case RelicKey.eUnknowRelic3:
                current.dictRelic[eKey] = GetRelicValue01ToInt(eKey);
                break;

            case RelicKey.eGetMana1:
                nMaxMana += GetRelicValue01ToInt(RelicKey.eGetMana1);
                break;

            case RelicKey.eGetMana2:
                nMaxMana += GetRelicValue01ToInt(RelicKey.eGetMana2);
                break;

            case RelicKey.eGetMana3:
                nMaxMana += GetRelicValue01ToInt(RelicKey.eGetMana3);
                break;

            case RelicKey.eBiography:
                current.dictRelic[eKey] = GetRelicValue01ToInt(eKey);
                break;

            case RelicKey.eLittleCoin:
                // The bounds are value01 and value02. eBreakenSoul below adds 1 to its upper
                // bound, but this relic does not.
                nGold += GetRandom(GetRelicValue01ToInt(RelicKey.eLittleCoin), GetRelicValue02ToInt(RelicKey.eLittleCoin));
                break;

            case RelicKey.eCompleteRandomBook:
                {
                    List<PlayerBookData> listBook = new List<PlayerBookData>(current.dictBook.Values);
                    List<PlayerBookData> listReadable = new List<PlayerBookData>();
                    for (int i = 0; i < listBook.Count; ++i)
                    {
                        BookData dataBook = BData.GetBook(listBook[i].eKey);
                        // A book is readable when it is not fully read and its prerequisite, if it
                        // has one, is fully read.
                        bool bPreRead = dataBook.ePreRead == BookKey.eNone ? true : GetPlayerBook(dataBook.ePreRead).isAllRead;
                        if (listBook[i].isAllRead == false && bPreRead)
                            listReadable.Add(listBook[i]);
                    }

                    if (listReadable.Count > 0)
                        ReadBook(listReadable[GetRandom(0, listReadable.Count)].eKey, true);
                }
                break;

            case RelicKey.eReduceReadCount:
                {
                    List<PlayerBookData> listBook = new List<PlayerBookData>(current.dictBook.Values);
                    for (int i = 0; i < listBook.Count; ++i)
                    {
                        // Only books that are exactly one read short of their maximum are read.
                        if (listBook[i].isAllRead == false &&
                            BData.GetMaxBookReadCnt(listBook[i].eKey, listBook[i].nReadClearCnt, true) - listBook[i].nTotalReadCnt == 1)
                            ReadBook(listBook[i].eKey, true);
                    }
                }
                break;

            case RelicKey.eBreakenSoul:
                {
                    // The souls go through the defence page when it exists, and straight to uSoul
                    // otherwise.
                    int nSoul = GetRandom(GetRelicValue01ToInt(RelicKey.eBreakenSoul), GetRelicValue02ToInt(RelicKey.eBreakenSoul) + 1);
                    if (pageDefence.obj != null)
                        pageDefence.obj.AddSoul(nSoul);
                    else
                        uSoul += nSoul;
                }
                break;

            case RelicKey.eRoomExp:
                {
                    // Day 0 counts as 0.5, and each day is worth 10 exp. Example: day 0 gives 5
                    // and day 3 gives 30.
                    int nExp = (int)((nRefDay == 0 ? 0.5f : (int)nRefDay) * 10f);
                    List<PlayerAreaData> listBluePrint = GetBluePrintList(true);
                    for (int i = 0; i < listBluePrint.Count; ++i)
                    {
                        if (listBluePrint[i].eRoomID == RoomKey.eNone)
                            continue;

                        // Empty cells and shrines get no room exp.
                        if (BData.GetRoom(listBluePrint[i].eRoomID).eRoomType == RoomType.eShrine)
                            continue;

                        AddExpPlayerRoom(listBluePrint[i], nExp);
                        AutoLevelUpRoom(listBluePrint[i]);
                    }
                }
                break;

            case RelicKey.eMonsterExp:
                {
                    // The same day rule applies, multiplied by value01 and truncated. Example: day
                    // 0 with value01 20 gives 10.
                    int nExp = (int)((nRefDay == 0 ? 0.5f : (int)nRefDay) * GetRelicValue01(RelicKey.eMonsterExp));
                    List<PlayerMonsterData> listMonster = new List<PlayerMonsterData>(current.dictMonster.Values);
                    for (int i = 0; i < listMonster.Count; ++i)
                    {
                        AddExpPlayerMonster(listMonster[i], nExp);
                        AutoLevelUpMonster(listMonster[i], true);
                    }
                }
                break;

            case RelicKey.eMWLvInc:
                {
                    long uExp = 0;
                    byte byGrade = BData.GetUnit(current.dataMW.sID).byGrade;
                    // The exp needed for each of the next value01 levels is summed. Example: level
                    // 10 with value01 2 adds need(11) + need(12).
                    for (int i = 1; i <= GetRelicValue01ToInt(RelicKey.eMWLvInc); ++i)
                        uExp += CalcNeedExpMonster(current.dataMW.nLevel + i, byGrade);

                    current.dataMW.nNewExp += uExp;
                    AutoLevelUpMonster(current.dataMW, false);
                }
                break;

            case RelicKey.eRemoveShrine:
                {
                    List<PlayerAreaData> listBluePrint = GetBluePrintList(true);
                    List<long> listShrine = new List<long>();
                    for (int i = 0; i < listBluePrint.Count; ++i)
                    {
                        if (BData.GetRoom(listBluePrint[i].eRoomID).eRoomType == RoomType.eShrine)
                            listShrine.Add(listBluePrint[i].uID);
                    }

                    if (listShrine.Count > 0)
                    {
                        // Up to value01 random shrines are removed. Each removed id leaves the
                        // list, so no shrine is picked twice, and the loop stops early when none
                        // remain.
                        for (int i = 0; i < GetRelicValue01ToInt(RelicKey.eRemoveShrine); ++i)
                        {
                            long uID = listShrine[GetRandom(0, listShrine.Count)];
                            RemovePlayerArea(uID, true, 0f);
                            listShrine.Remove(uID);
                            if (listShrine.Count == 0)
                                break;
                        }
                    }

                    if (pageDefence.obj != null)
                        pageDefence.obj.RefreshDungeon(false);
                }
                break;

            case RelicKey.eGetManaCriystal:
                nMaxMana += GetRelicValue01ToInt(RelicKey.eGetManaCriystal);
                break;

            case RelicKey.eUnknowRelic4:
                {
                    List<PlayerAreaData> listUpgraded = new List<PlayerAreaData>();
                    for (int i = 0; i < GetRelicValue01ToInt(RelicKey.eUnknowRelic4); ++i)
                    {
                        // The candidate list is fetched again each round, after the previous
                        // upgrade.
                        List<long> listAreas = GetUnupgradePlayerAreas();
                        if (listAreas.Count == 0)
                            break;

                        PlayerAreaData data = GetPlayerAreaData(listAreas[GetRandom(0, listAreas.Count)]);
                        UpgradePlayerAreaRoom(data);
                        listUpgraded.Add(data);
                    }

                    if (listUpgraded.Count > 0 && pageDefence.obj != null)
                    {
                        pageDefence.obj.RefreshDungeon(false);
                        pageDefence.obj.ShowUpgradeRoom(listUpgraded);
                    }
                }
                break;

            // All three keys expand by one column through PlayerDungeonExpand.
            case RelicKey.eDungeonExpand:
            case RelicKey.eDungeonExpand2:
            case RelicKey.eDungeonExpand3:
                PlayerDungeonExpand();
                break;

            case RelicKey.eDungeonExpandTop:
                PlayerDungeonExpandVertical(1);
                break;

            case RelicKey.eDungeonExpandBottom:
                PlayerDungeonExpandVertical(-1);
                break;

            case RelicKey.eRemoveAllShrine:
                {
                    List<PlayerAreaData> listBluePrint = GetBluePrintList(true);
                    for (int i = 0; i < listBluePrint.Count; ++i)
                    {
                        if (listBluePrint[i].eRoomID == RoomKey.eNone)
                            continue;

                        if (BData.GetRoom(listBluePrint[i].eRoomID).eRoomType != RoomType.eShrine)
                            continue;

                        RemovePlayerArea(listBluePrint[i].uID, true, 0f);
                    }

                    if (pageDefence.obj != null)
                        pageDefence.obj.RefreshDungeon(false);
                }
                break;

            case RelicKey.eLockAngerStatue:
                // The day the relic was gained is stored through SetInt.
                SetInt(ValueKey.eGetLockAngerStatueDays, nRefDay);
                break;
        }

        // eDragonEgg has no case in the switch, but its gain day is recorded here.
        if (eKey == RelicKey.eDragonEgg)
            SetInt(ValueKey.eGetDragonEggDay, nRefDay);

        // This runs even without the defence page. Only the top bar flag and the message need the
        // page.
        RefreshAbsentRelic();

        if (pageDefence.obj == null)
            return;

        pageDefence.obj.bRefreshTopbar = true;

        if (bMessage)
            pageDefence.obj.SetMessageBox(ItemType.eRelic, BData.GetRelic(eKey).strName, "get");
    }

    // Mawang 체력 회복 룬, 낙인 은 비율로 들어오기 때문에 메서드 하나 따로 만들어줌 1이 100퍼!!
    public static void HealMawangByRate(float fHeal)
    {
        // In rate mode fHeal is added to the rate directly. Otherwise it is scaled by fCalcHP.
        // Example: fHeal 0.25 with fCalcHP 400 adds 100 HP.
        if (current.bHPRated)
            SetMWHPRate(current.fMWHPRate + fHeal);
        else
            SetMWHP(current.dMWHP + (statMW.fCalcHP * fHeal));

        CheckMawangHP();
    }

    /// <summary>
    /// An absolute amount is added to dMWHP whatever bHPRated says. CheckMawangHP then runs, as in
    /// HealMawangByRate.
    /// </summary>
    public static void HealMawangByNumber(double fHeal)
    {
        SetMWHP(current.dMWHP + (fHeal));

        CheckMawangHP();
    }
}
