/*
 * Static helpers on the partial GC class that read and change the current player data (`current`)
 * using the static tables in BData. They cover summing soul bonuses, showing tooltips through one
 * shared TooltipScroll, pricing action-store and skill purchases, counting rooms and monsters,
 * reading rebirth-store and shop-purchase records, swapping the contents of two room slots, and
 * drawing and applying hero-notebook upgrades. AddHeroUpgrade reseeds the generator before its
 * random picks. The capacity properties at the end add rebirth-store factors to challenge-battle
 * rewards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CC;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class GC
{
    //길드 버프/디버프 콤포넌트 보너스로 적용되는 영혼값
    public static int GetComponentSoulBonus(long uID = -1, int nValue = 0)
    {
        // Adds up every value in dictRoomSoul, but uses nValue in place of the entry whose key
        // equals uID. For example, with {1:3, 2:5}, uID 2 and nValue 10 the result is 3 + 10 = 13.
        // If no key matches uID (the default -1), the result is the plain sum and nValue is
        // ignored.
        int soulbonus = 0;
        foreach (var item in dictRoomSoul)
        {
            if (item.Key == uID) soulbonus += nValue;
            else soulbonus += item.Value;
        }
        return soulbonus;
    }

    #region 툴팁관련
    public static void SetTooltip(string str, RectTransform trParent, RectTransform rtTopParent, bool bRev = false, RectTransform rtPopup = null, float height = 0f, bool ableToDisappear = true, bool playEffectSound = false, bool bChkBottom = false, bool bEventProgress = false)
    {
        // The tooltip object is created once and then reused. On later calls it is turned off and
        // back on, so its components get their Unity disable and enable callbacks before
        // InitTooltip runs again.
        if (tooltipScroll == null)
        {
            GameObject goTooltip = GameObject.Instantiate(ResourceMgr.GetEtcPrefab("TooltipScroll"));
            tooltipScroll = goTooltip.GetComponent<TooltipScroll>();
        }
        else
        {
            tooltipScroll.gameObject.SetActive(false);
        }

        if (playEffectSound)
        {
            UIMgr.PlaySoundOneShot("click");
        }
        // Activation comes before InitTooltip, so the tooltip is already live while it is laid
        // out. ableToDisappear is set afterwards, for this display only.
        tooltipScroll.gameObject.SetActive(true);
        tooltipScroll.InitTooltip(str, trParent, rtTopParent, bRev, rtPopup, height, bChkBottom, bEventProgress);
        tooltipScroll.ableToDisappear = ableToDisappear;
    }
    public static void SetSimpleTooltip(string strTitle, string strDesc, RectTransform trParent, RectTransform rtTopParent, bool bRev = false, RectTransform rtPopup = null, float height = 0f, bool bCenterBottom = false, bool playEffectSound = false, bool bBottom = false)
    {
        // Uses the same lazily created shared TooltipScroll as SetTooltip, so only one tooltip of
        // either kind is shown at a time.
        if (tooltipScroll == null)
        {
            GameObject goTooltip = GameObject.Instantiate(ResourceMgr.GetEtcPrefab("TooltipScroll"));
            tooltipScroll = goTooltip.GetComponent<TooltipScroll>();
        }
        else
        {
            tooltipScroll.gameObject.SetActive(false);
        }

        tooltipScroll.gameObject.SetActive(true);

        // Hides every entry left over from the previous tooltip before the new title and
        // description are set.
        for (int i = 0; i < tooltipScroll.listItem.Count; i++)
        {
            tooltipScroll.listItem[i].gameObject.SetActive(false);
        }

        if (playEffectSound)
        {
            UIMgr.PlaySoundOneShot("click");
        }

        // Unlike SetTooltip, this does not set ableToDisappear, so it keeps whatever value the
        // last call left.
        tooltipScroll.InitSimpleTootip(strTitle, strDesc, trParent, rtTopParent, bRev, rtPopup, height, bCenterBottom, bBottom);
    }
    /// <summary>
    /// Multi-entry overload with no sound option. It calls InitSimpleTootip once per title.
    /// </summary>
    public static void SetSimpleTooltip(List<string> strTitle, List<string> strDesc, RectTransform trParent, RectTransform rtTopParent, bool bRev = false, RectTransform rtPopup = null, float height = 0f, bool bCenterBottom = false, bool bBottom = false)
    {
        if (tooltipScroll == null)
        {
            GameObject goTooltip = GameObject.Instantiate(ResourceMgr.GetEtcPrefab("TooltipScroll"));
            tooltipScroll = goTooltip.GetComponent<TooltipScroll>();
        }
        else
        {
            tooltipScroll.gameObject.SetActive(false);
        }

        tooltipScroll.gameObject.SetActive(true);

        for (int i = 0; i < tooltipScroll.listItem.Count; i++)
        {
            tooltipScroll.listItem[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < strTitle.Count; i++)
        {
            // A title without a matching description gets an empty string, and extra descriptions
            // past the last title are ignored. An empty title list leaves the tooltip shown with
            // all entries hidden.
            tooltipScroll.InitSimpleTootip(strTitle[i], strDesc.Count > i ? strDesc[i] : string.Empty, trParent, rtTopParent, bRev, rtPopup, height, bCenterBottom, bBottom);
        }
    }
    #endregion

    // 특별 상점 구매 가격 계산
    public static long GetStorePrice(ActionStoreKey eKey)
    {
        // An unknown store key returns 999999 instead of throwing, so the item reads as
        // unaffordable.
        if (!BData.dictActionStore.ContainsKey(eKey))
        {
            return 999999;
        }

        ActionStoreData data = BData.GetActionStoreData(eKey);

        //몹 도감 업그레이드 (0, 5, 10 동일함)
        if (eKey == ActionStoreKey.eMonLvUp5 || eKey == ActionStoreKey.eMonLvUp10)
        {
            // The 5- and 10-purchase bundles have no price data of their own. They use the
            // single-purchase record, and its eType then also drives the dealer discount further
            // down.
            data = BData.GetActionStoreData(ActionStoreKey.eMonLvUp);
        }
        //방 도감 업그레이드도 5, 10 동일함
        else if (eKey == ActionStoreKey.eRoomLvUp5 || eKey == ActionStoreKey.eRoomLvUp10)
        {
            data = BData.GetActionStoreData(ActionStoreKey.eRoomLvUp);
        }

        // The single-purchase price is base plus nInc times the number of earlier purchases held
        // in the matching ValueKey counter.
        long nPrice = data.nPrice;

        switch (eKey)
        {
            case ActionStoreKey.eEquipChange:
                nPrice += data.nInc * GetInt(ValueKey.eStoreBuyEquipChange);
                break;
            case ActionStoreKey.eEquipPack:
                nPrice += data.nInc * GetInt(ValueKey.eStoreBuyEquipPack);
                break;
            case ActionStoreKey.eRoomLvUp:
                nPrice += data.nInc * GetInt(ValueKey.eStoreBuyRoomLvUp);
                break;
            case ActionStoreKey.eEgg:
                nPrice += data.nInc * GetInt(ValueKey.eStoreBuyEgg);
                break;
            case ActionStoreKey.eMonCompose:
                nPrice += data.nInc * GetInt(ValueKey.eStoreBuyMonCompose);
                break;
            case ActionStoreKey.eMWCompose:
                nPrice += data.nInc * GetInt(ValueKey.eStoreBuyMWCompose);
                break;
            case ActionStoreKey.eBuildPack:
                nPrice += data.nInc * GetInt(ValueKey.eStoreBuyBuild);
                break;
            case ActionStoreKey.eRoomModi:
                nPrice += data.nInc * GetInt(ValueKey.eStoreBuyRoomModi);
                break;
            case ActionStoreKey.eMonModi:
                nPrice += data.nInc * GetInt(ValueKey.eStoreBuyMonModi);
                break;
            case ActionStoreKey.eMonLvUp:
                nPrice += data.nInc * GetInt(ValueKey.eStoreBuyMonLvUp);
                break;
            case ActionStoreKey.eRoomComponent:
                nPrice += data.nInc * GetInt(ValueKey.eStoreBuyRoomComponent);
                break;
            case ActionStoreKey.eMonLvUp5:
                nPrice = 0;
                // A bundle costs the sum of the next N single purchases. With nPrice 100, nInc 10
                // and 3 earlier purchases, eMonLvUp5 costs
                // (100+30)+(100+40)+(100+50)+(100+60)+(100+70) = 750.
                for (int i = 0; i < 5; i++)
                {
                    nPrice += data.nPrice + data.nInc * (GetInt(ValueKey.eStoreBuyMonLvUp) + i);
                }
                break;
            case ActionStoreKey.eMonLvUp10:
                nPrice = 0;
                for (int i = 0; i < 10; i++)
                {
                    nPrice += data.nPrice + data.nInc * (GetInt(ValueKey.eStoreBuyMonLvUp) + i);
                }
                break;
            case ActionStoreKey.eRoomLvUp5:
                nPrice = 0;
                for (int i = 0; i < 5; i++)
                {
                    nPrice += data.nPrice + data.nInc * (GetInt(ValueKey.eStoreBuyRoomLvUp) + i);
                }
                break;
            case ActionStoreKey.eRoomLvUp10:
                nPrice = 0;
                for (int i = 0; i < 10; i++)
                {
                    nPrice += data.nPrice + data.nInc * (GetInt(ValueKey.eStoreBuyRoomLvUp) + i);
                }
                break;
        }

        // Applies the relic discount and the difficulty surcharge, then rounds up. With 750, a
        // relic value of 0.25 and a surcharge of 0: 750 × 0.75 = 562.5, which ceils to 563. The
        // result passes through an int.
        nPrice = Mathf.CeilToInt(nPrice * (1.0f - GetRelicValue01(RelicKey.eTransDeed)) * (1f + GetDifficultValue(DifficultKey.eActionStorePriceInc)));

        // Only one world discount can apply, chosen by the dealer type of the price record. The
        // cast truncates toward zero.
        if (data.eType == TaskKey.eMonsterDealer && CheckPlayerWorld(WorldKey.eMonsterDealerSale))
        {
            nPrice = (long)(nPrice * (1.0f - GetWorldValue(WorldKey.eMonsterDealerSale)));
        }
        else if (data.eType == TaskKey.eRoomDealer && CheckPlayerWorld(WorldKey.eRoomDealerSale))
        {
            nPrice = (long)(nPrice * (1.0f - GetWorldValue(WorldKey.eRoomDealerSale)));
        }
        else if (data.eType == TaskKey.eEquipmentDealer && CheckPlayerWorld(WorldKey.eEquipDealerSale))
        {
            nPrice = (long)(nPrice * (1.0f - GetWorldValue(WorldKey.eEquipDealerSale)));
        }

        // 서비스 기간일때만 적용
        nPrice = (long)(nPrice * fGoldSaleService);

        #region 난이도5 : 반값 할인 이용료
        if (CheckDifficult(DifficultKey.eSaleActions1))
        {
            // mu is nRefDay divided by 100 and floored. For example, day 250 gives mu 2, and the
            // price is multiplied by (2 + 1) × 1.1 = 3.3.
            int mu = Mathf.FloorToInt((int)nRefDay * 0.01f);
            nPrice = (long)(nPrice * (((mu/*일*/) + 1) * 1.1f));
        }
        #endregion

        return nPrice;
    }

    //방을 슬롯별로 획득
    public static Dictionary<RoomKey, int> GetCountByRoomKey()
    {
        // Counts how many entries in the blueprint list carry each eRoomID. A key appears only if
        // at least one entry has it.
        Dictionary<RoomKey, int> dict = new Dictionary<RoomKey, int>();
        List<PlayerAreaData> listArea = GetBluePrintList(true);
        for (int i = 0; i < listArea.Count; i++)
        {
            if (dict.ContainsKey(listArea[i].eRoomID))
            {
                dict[listArea[i].eRoomID]++;
            }
            else
            {
                dict.Add(listArea[i].eRoomID, 1);
            }
        }
        return dict;
    }

    public static Dictionary<short, int> GetPlayerMonsterCountBySID()
    {
        // Counts how many player monsters share each sID, taken from GetPlayerMonsterList(true).
        Dictionary<short, int> dict = new Dictionary<short, int>();

        List<PlayerMonsterData> listMonster = GetPlayerMonsterList(true);
        for (int i = 0; i < listMonster.Count; i++)
        {
            if (dict.ContainsKey(listMonster[i].sID))
            {
                dict[listMonster[i].sID]++;
            }
            else
            {
                dict.Add(listMonster[i].sID, 1);
            }
        }
        return dict;
    }

    //환생상점 효율 얻기(환생상점 영혼버프 항목 하나의 정보)
    public static PlayerRebirthStoreData GetPlayerRebirthStoreData(ValueKey eKey)
    {
        // Returns null when the player holds no record for eKey, so callers must check the result.
        if (current.dictRebirthStore.ContainsKey(eKey))
        {
            return current.dictRebirthStore[eKey];
        }
        return null;
    }

    //환생 상점 구매 갯수
    public static void SetPLayerRebirthStoreDataCnt(ValueKey eKey, int nCnt)
    {
        // Always writes into the eRebirthPack1 pack, whatever eKey is. It only overwrites detail
        // keys that already exist and never adds new ones. Without that pack it does nothing.
        if (current.dictRebirthStore.ContainsKey(ValueKey.eRebirthPack1))
        {
            PlayerRebirthStoreData data = current.dictRebirthStore[ValueKey.eRebirthPack1];
            if (data.dictDetail.ContainsKey(eKey))
            {
                data.dictDetail[eKey] = nCnt;
            }
            return;
        }
    }

    public static int GetPlayerRebirthStoreDetailCnt(ValueKey ePackKey, ValueKey eDetailKey)
    {
        // Returns 0 both when the pack is missing and when the pack lacks the detail key.
        if (current.dictRebirthStore.ContainsKey(ePackKey))
        {
            PlayerRebirthStoreData packData = current.dictRebirthStore[ePackKey];
            if (packData.dictDetail.ContainsKey(eDetailKey))
            {
                return packData.dictDetail[eDetailKey];
            }
            return 0;
        }
        return 0;
    }

    public static long GetChangeUnitSkillPrice(int nAddSkillCnt)
    {
        // The first skill costs 10 + 5n, where n is the eChangeUnitSkill count, and each further
        // skill costs 5 more. With n = 2 and three skills: 20 + 25 + 30 = 75. An nAddSkillCnt of 0
        // or 1 still charges the first price.
        long nPrice = 10 + 5 * GetInt(ValueKey.eChangeUnitSkill);
        for (int i = 1; i < nAddSkillCnt; i++)
        {
            nPrice += (10 + 5 * (GetInt(ValueKey.eChangeUnitSkill) + i));
        }
        if (CheckPlayerWorld(WorldKey.eFortunetellerSale))
        {
            // The fortuneteller discount rounds to the nearest whole number rather than
            // truncating.
            nPrice = Mathf.RoundToInt(nPrice * (1.0f - GetWorldValue(WorldKey.eFortunetellerSale)));
        }
        return nPrice;
    }

    public static int GetShopPurchase(ShopID eID)
    {
        // dictShop is created on first use by any of the three shop-purchase methods, so none of
        // them fails on an old save without it.
        if (current.dictShop == null)
        {
            current.dictShop = new Dictionary<ShopID, ObscuredInt>();
        }

        if (current.dictShop.ContainsKey(eID))
        {
            // The stored value is an ObscuredInt and converts implicitly to int on return.
            return current.dictShop[eID];
        }
        return 0;
    }

    public static void AddShopPurchase(ShopID eID)
    {
        if (current.dictShop == null)
        {
            current.dictShop = new Dictionary<ShopID, ObscuredInt>();
        }

        if (!current.dictShop.ContainsKey(eID))
        {
            // A new key starts at 0 so the increment below leaves it at 1.
            current.dictShop.Add(eID, 0);
        }

        current.dictShop[eID]++;
    }

    public static void RemoveShopPurchase(ShopID eID)
    {
        if (current.dictShop == null)
        {
            current.dictShop = new Dictionary<ShopID, ObscuredInt>();
        }

        if (!current.dictShop.ContainsKey(eID))
        {
            return;
        }

        current.dictShop[eID]--;
        // An entry is removed as soon as its count drops to 0 or below. Through these methods the
        // dictionary holds only positive counts, and a missing key means 0.
        if (current.dictShop[eID] <= 0)
        {
            current.dictShop.Remove(eID);
        }
    }

    public static bool CheckShopPurchase(ShopID eID)
    {
        return GetShopPurchase(eID) > 0;
    }

    // 몬스터 고문 여부
    public static bool CheckPrisonerBySID(short sID, bool bTorture = true)
    {
        // Linear search of the prisoner list for the given bTorture flag. It returns true on the
        // first matching sID.
        List<PlayerPrisonerData> list = GetPlayerPrisonerList(bTorture);
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].sID == sID)
            {
                return true;
            }
        }
        return false;
    }

    public static bool CheckSpecialModiMonster(short sID)
    {
        // A unit with no recipes returns false without scanning. Otherwise the result is true when
        // the player owns at least one monster of that sID. GetUnit must return a unit for sID.
        if (BData.GetUnit(sID).listRecipe.Count == 0) return false;
        List<PlayerMonsterData> list = GetPlayerMonsterList(false);
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].sID == sID)
            {
                return true;
            }
        }
        return false;
    }

    public static bool CheckSpecialModiRoom(RoomKey eID)
    {
        // The room version of the check: true when the room has recipes and at least one blueprint
        // slot holds it.
        if (BData.GetRoom(eID).listRecipe.Count == 0) return false;
        List<PlayerAreaData> list = GetBluePrintList(true);
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].eRoomID == eID)
            {
                return true;
            }
        }
        return false;
    }

    public static Font fontText
    {
        get
        {
            // Language 1 uses JKG-M_3, languages 3 and 4 use TapTap, and all others use
            // GyeonggiBatang. The font is looked up again on every access.
            if (option.nLanguage == 1)
            {
                return ResourceMgr.GetFont("JKG-M_3");
            }
            else if (option.nLanguage == 3 || option.nLanguage == 4)
            {
                return ResourceMgr.GetFont("TapTap");
            }
            return ResourceMgr.GetFont("GyeonggiBatang");
        }
    }

    public static float fFontSize
    {
        get
        {
            // Scale factor paired with fontText: 0.95 for languages 1, 3 and 4, and 1 for all
            // others, language 2 included.
            if (option.nLanguage == 1)
            {
                return 0.95f;
            }
            else if (option.nLanguage == 2)
            {
                // 작음.. 그래서 다른 언어와 글꼴 오브젝트를 다르게 두고 쓰는 방식으로..바꿈.
                return 1f;
            }
            else if (option.nLanguage == 3 || option.nLanguage == 4)
            {
                return 0.95f;
            }

            return 1f;
        }
    }

    public static int GetMawangMaxLevel(MawangKey eMWKey)
    {
        // Every demon lord starts at max level 9. eMWTest to eMWTest7 each map to a wake item
        // whose bought fValue is added.
        int mawanglevel = 9;

        ValueKey valuekey = ValueKey.eNone;

        switch (eMWKey)
        {
            case CC.MawangKey.eMWTest: valuekey = ValueKey.eLilithWake; break;
            case CC.MawangKey.eMWTest2: valuekey = ValueKey.eElizabethWake; break;
            case CC.MawangKey.eMWTest3: valuekey = ValueKey.eRebeccaWake; break;
            case CC.MawangKey.eMWTest4: valuekey = ValueKey.eEmmaWake; break;
            case CC.MawangKey.eMWTest5: valuekey = ValueKey.eTaniaWake; break;
            case CC.MawangKey.eMWTest6: valuekey = ValueKey.eFloriaWake; break;
            case CC.MawangKey.eMWTest7: valuekey = ValueKey.eMarielleWake; break;
        }

        // eMWTest8 and eMWTest9 get a fixed +5 instead. Either clearing the named challenge at
        // level 2 or buying their wake item is enough, and having both still gives only +5.
        if (eMWKey == CC.MawangKey.eMWTest8)
        {
            //돌발전 : 각성상태라면 5 증가 추가
            if (CheckChallengeBattleClear(ChallengeBattleKey.eCareMawang, 2) || CheckBuyRebirthStoreItem(ValueKey.eIreaWake))
            {
                mawanglevel += 5;
            }
        }
        else if (eMWKey == CC.MawangKey.eMWTest9)
        {
            //돌발전 : 각성상태라면 5 증가 추가
            if (CheckChallengeBattleClear(ChallengeBattleKey.ePrimitiveBattle, 2) || CheckBuyRebirthStoreItem(ValueKey.eViperWake))
            {
                mawanglevel += 5;
            }
        }
        else if (CheckBuyRebirthStoreItem(valuekey)) mawanglevel += (int)BData.GetRebirthStore(valuekey).fValue;

        return mawanglevel;
    }

    public static int GetBeyondMaxLv()
    {
        // Base cap 99. Each rebirth factor is truncated to int on its own before adding.
        return 99 + (int)GetRebirthStoreFactor(ValueKey.eBeyondMaxLevelInc) + (int)GetRebirthStoreFactor(ValueKey.eBeyondMaxLevelInc2);
    }

    // 초월 업그레이드 항목 별 최대 레벨
    public static int GetBeyondCategoryMax(int nCategory)
    {
        // Deals nUserBeyondLv + 1 upgrade points round-robin over four categories numbered from 1.
        // With nUserBeyondLv 5 there are 6 points: 6 / 4 = 1 each, and the remainder 2 adds one to
        // categories 1 and 2, giving 2, 2, 1, 1.
        int nMaxUpgrade = nUserBeyondLv + 1;
        return Mathf.FloorToInt(nMaxUpgrade / 4) + ((nMaxUpgrade % 4) > (nCategory - 1) ? 1 : 0);
    }

    // 방 환생
    public static void ExchangeRoom(List<PlayerAreaData> listAreas)
    {
        // Swaps everything but the uID between the first two slots in the list, so each slot keeps
        // its place and takes the other slot's room, level, upgrades, component and assigned
        // monsters. The list must hold at least two entries, and any extra entries are ignored.
        PlayerAreaData data1 = listAreas[0];
        long uID = listAreas[0].uID;
        RoomKey eID = listAreas[0].eRoomID;
        bool bRoomUpgrade = listAreas[0].bRoomUpgrade;
        int nDisuse = listAreas[0].nDisuseTimes;
        int nLevel = listAreas[0].nLevel;
        long nNewExp = listAreas[0].nNewExp;
        int nUpgrade = listAreas[0].nUpgrade;
        bool isSuccession = listAreas[0].isSuccession;
        PlayerRoomComponentData component = listAreas[0].dataRoomComponent;
        List<long> listBatchMonster;
        // A missing monster list is replaced by an empty one first, so both slots end the swap
        // with a non-null list.
        if (listAreas[0].listBatchMonster == null)
        {
            listAreas[0].listBatchMonster = new List<long>();
        }
        listBatchMonster = listAreas[0].listBatchMonster;

        PlayerAreaData data2 = listAreas[1];
        long uID2 = listAreas[1].uID;
        RoomKey eID2 = listAreas[1].eRoomID;
        bool bRoomUpgrade2 = listAreas[1].bRoomUpgrade;
        int nDisuse2 = listAreas[1].nDisuseTimes;
        int nLevel2 = listAreas[1].nLevel;
        long nNewExp2 = listAreas[1].nNewExp;
        int nUpgrade2 = listAreas[1].nUpgrade;
        bool isSuccession2 = listAreas[1].isSuccession;
        PlayerRoomComponentData component2 = listAreas[1].dataRoomComponent;
        List<long> listBatchMonster2;
        if (listAreas[1].listBatchMonster == null)
        {
            listAreas[1].listBatchMonster = new List<long>();
        }
        listBatchMonster2 = listAreas[1].listBatchMonster;

        data1.eRoomID = eID2;
        data1.bRoomUpgrade = bRoomUpgrade2;
        data1.nDisuseTimes = nDisuse2;
        data1.nLevel = nLevel2;
        data1.nNewExp = nNewExp2;
        data1.nUpgrade = nUpgrade2;
        data1.isSuccession = isSuccession2;
        data1.dataRoomComponent = component2;
        data1.listBatchMonster = listBatchMonster2;

        data2.eRoomID = eID;
        data2.bRoomUpgrade = bRoomUpgrade;
        data2.nDisuseTimes = nDisuse;
        data2.nLevel = nLevel;
        data2.nNewExp = nNewExp;
        data2.nUpgrade = nUpgrade;
        data2.isSuccession = isSuccession;
        data2.dataRoomComponent = component;
        data2.listBatchMonster = listBatchMonster;

        // Writes both objects back under their own uIDs, inserting them if the dictionary lacked
        // them.
        current.dictAreaBlueprint[data1.uID] = data1;
        current.dictAreaBlueprint[data2.uID] = data2;

        // Monsters fighting in either slot are pointed at the other slot, so they follow the room
        // they were placed in. The else-if keeps a monster from being swapped twice.
        List<PlayerMonsterData> ary = GetPlayerMonsterList(false);
        for (int i = 0; i < ary.Count; i++)
        {
            if (ary[i].uBattleAreaUID == uID || ary[i].uBattleAreaUID == uID2)
            {
                if (ary[i].uBattleAreaUID == uID)
                {
                    ary[i].uBattleAreaUID = uID2;
                }
                else if (ary[i].uBattleAreaUID == uID2)
                {
                    ary[i].uBattleAreaUID = uID;
                }
            }
        }
    }

    #region 영웅수첩 관련 함수
    //현재 영수도감공유하기 부분에 출력해야 하는 영웅수첩 DataAry
    public static List<HeroUpgradeKey> listRandomHeroUpgrade
    {
        // Each read rolls a fresh random draw of up to five distinct notebook keys. The result is
        // not cached, so two reads can differ.
        get
        {
            List<PlayerHeroUpgradeData> listHeroUpgrade = new List<PlayerHeroUpgradeData>(GC.current.dictHeroUpgrade.Values);
             //> 이전에 가지고 있는 영웅수첩은 확률 낮아지는 조건 넣기
            Dictionary<HeroUpgradeKey, int> dictCnt = new Dictionary<HeroUpgradeKey, int>();
            #region 소지하고 있는 영웅수첩 갯수 조회
            for (int i = 0; i < listHeroUpgrade.Count; i++)
            {
                if (dictCnt.ContainsKey(listHeroUpgrade[i].eKey))
                {
                    dictCnt[listHeroUpgrade[i].eKey]++;
                }
                else
                {
                    dictCnt.Add(listHeroUpgrade[i].eKey, 1);
                }
            }
            #endregion
            float fTotal = 0f;
            //무작위 선택된 영웅 업그레이드
            List<HeroUpgradeCardData> listUpgradeCard = new List<HeroUpgradeCardData>(BData.dictHeroUpgrade.Values);
            Dictionary<HeroUpgradeKey, float> dictPercent = new Dictionary<HeroUpgradeKey, float>();
            #region 영웅수첩 항목 확률 체크
            for (int i = 0; i < listUpgradeCard.Count; i++)
            {
                var item = listUpgradeCard[i];
                if (item.nSeason < 1) continue; //<영웅수첩 시즌미만 등장체크 안하기
                if (!item.bActive) continue; //<재도전 도전과제 : 출력되지 않기.
                //<!!!!! 광란싫어 <- 이전에 뽑았다면 등장시키지 않기
                if (item.eBuffkey == BuffKey.eBerserk && CheckHeroUpgrade(item.eKey)) continue;
                //<영혼 불침번 <- 이전에 뽑았다면 등장시키지 않기
                if (item.eInvokeType == BuffInvoke.eHeroImmune && CheckHeroUpgrade(item.eKey)) continue;
                // The weight falls with the copies already held: 1 / (1 + count). A card held
                // twice weighs 1/3, and an unheld card weighs 1.
                float fFactor = 1.0f / (1.0f + (dictCnt.ContainsKey(item.eKey) ? dictCnt[item.eKey] : 0));
                dictPercent.Add(item.eKey, fFactor);
                fTotal += fFactor;
            }
            #endregion
            List<HeroUpgradeKey> listKey = new List<HeroUpgradeKey>();
            #region 영웅수첩 확률 뽑기
            for (int j = 0; j < 5; j++)
            {
                float fCheck = 0f;
                // Roulette pick over the cumulative weights. Because picked cards leave
                // dictPercent and fTotal shrinks by their weight, the roll range always covers
                // only the remaining cards.
                float fRandom = GetRandom(0f, fTotal);
                List<HeroUpgradeKey> listKeys = new List<HeroUpgradeKey>(dictPercent.Keys);
                for (int i = 0; i < listKeys.Count; i++)
                {
                    // Each card owns the half-open range [fCheck, fCheck + weight), so a roll
                    // lands in at most one card.
                    if (fCheck <= fRandom && fRandom < fCheck + dictPercent[listKeys[i]])
                    {
                        //뽑은 항목이라면 다음에 출력되지 않도록 계산하여 중복안되게 합니다.      
                        listKey.Add(listKeys[i]);
                        //다음순번 계산을 위해 확률 빼기
                        fTotal -= dictPercent[listKeys[i]];
                        dictPercent.Remove(listKeys[i]);
                        break;
                    }
                    fCheck += dictPercent[listKeys[i]];
                }
                //etc. 랜덤 카운트만큼 랜덤 영웅수첩 생성이 되지 못했을경우 종료
                if (dictPercent.Count == 0)
                    break;
            }
            #endregion
            // Holds fewer than five keys when fewer cards qualified.
            return listKey;
        }
    }
    public static int GetHeroUpgradeCount(HeroUpgradeKey eKey)
    {
        // Reads dictHeroUpgradeCardCnt, not the notebooks held in current, and returns 0 for
        // unknown keys.
        if (dictHeroUpgradeCardCnt.ContainsKey(eKey))
        {
            return dictHeroUpgradeCardCnt[eKey];
        }
        return 0;
    }
    public static bool CheckHeroUpgrade(HeroUpgradeKey eKey)
    {
        //현재 플레이 중인 데이터를 뒤져보기
        List<PlayerHeroUpgradeData> listHeroUpgrade = new List<PlayerHeroUpgradeData>(GC.current.dictHeroUpgrade.Values);
        for(int i = 0; i < listHeroUpgrade.Count; i++)
        {
            if (listHeroUpgrade[i].eKey == eKey) return true;
        }

        return false;
    }

    public static int AddHeroUpgrade(HeroUpgradeKey eKey)
    {
        // Returns 1 for the shrine-placing cards, 2 for the room and monster removal cards (after
        // refreshing the defence page if it is open), and 0 for the rest.
        int nResult = 0;
        if (current.dictHeroUpgrade == null)
        {
            current.dictHeroUpgrade = new Dictionary<long, PlayerHeroUpgradeData>();
        }

        // Outside Rush mode the infinite custom-difficulty factor adds extra copies. Each copy is
        // stored, and its effect is applied again.
        int nAddCount = 1 + (current.eBattleMode != BattleMode.eRush ? (int)GetCustomDifficultFactor1(CustomDifficultKey.eInfinite) : 0);
        for (int j = 0; j < nAddCount; j++)
        {
            PlayerHeroUpgradeData data = new PlayerHeroUpgradeData();
            // Each copy gets a new uID from the eHeroUpgradeUID counter, so keys in
            // dictHeroUpgrade do not collide. nStartDay is the day after the current one.
            data.uID = GC.AddLong(ValueKey.eHeroUpgradeUID, 1);
            data.eKey = eKey;
            data.nStartDay = (int)GC.nRefDay + 1;

            current.dictHeroUpgrade.Add(data.uID, data);

            // The log holds each key at most once, however many copies are added.
            if (!current.listLogHeroUpgradeCard.Contains(eKey))
            {
                current.listLogHeroUpgradeCard.Add(eKey);
            }
            // Reseeds from key plus copy index, so a given card and copy index always produce the
            // same random placements and removals.
            GC.SetRandomSeed(RandomKey.eSetHeroUpgradeCard, (int)eKey + j);

            switch (eKey)
            {
                case HeroUpgradeKey.eHUInstallShrineAndChargingSpdUp: //영웅수첩1
                    #region 주인공 수첩 1 특별 사원 일부 설치 및 재충전속도 up (랜덤)
                    {
                        List<PlayerAreaData> ary = GC.GetBluePrintList(true);
                        List<long> listNull = new List<long>();
                        List<long> listAll = new List<long>();
                        for (int i = 0; i < ary.Count; i++)
                        {
                            // Empty slots are preferred. Occupied non-shrine rooms are used only
                            // when no slot is empty, and in that case the shrine replaces them.
                            if (ary[i].eRoomID == RoomKey.eNone)
                            {
                                listNull.Add(ary[i].uID);
                            }
                            if (ary[i].eRoomID != RoomKey.eNone && BData.GetRoom(ary[i].eRoomID).eRoomType != RoomType.eShrine)
                            {
                                listAll.Add(ary[i].uID);
                            }
                        }

                        if (listNull.Count == 0)
                        {
                            listNull = listAll;
                        }

                        // Placements come from card Value1. The candidate list is not shortened,
                        // so the same slot can be picked again, and nothing happens if there are
                        // no candidates.
                        for (int i = 0; i < (int)BData.GetHeroUpgradeCardValue1(HeroUpgradeKey.eHUInstallShrineAndChargingSpdUp); i++)
                        {
                            if (listNull.Count > 0)
                            {
                                long uid = listNull[GC.GetRandom(0, listNull.Count)];
                                RoomKey eKeyShrine = BData.listUnlockShrine[GC.GetRandom(0, BData.listUnlockShrine.Count)].eRoomKey;
                                GC.CreateNewPlayerRoom(uid, GC.GetNewPlayerRoom(eKeyShrine, -1));
                            }
                        }

                        nResult = 1;
                    }
                    #endregion
                    break;
                case HeroUpgradeKey.eHUHalfSoulGold:    //영웅수첩2
                    #region 수첩 2 소지금, 영혼 반토막
                    // Halves from the reference values nRefGold and uRefSoul. The casts drop any
                    // fraction.
                    GC.nGold = (long)(GC.nRefGold * 0.5f);
                    GC.uSoul = (int)(GC.uRefSoul * 0.5f);
                    #endregion
                    break;
                case HeroUpgradeKey.eHURemoveSoulGold://영웅수첩3
                    #region 영웅수첩3 소지금과 영혼 제거
                    GC.nGold = 0;
                    GC.uSoul = 0;
                    #endregion
                    break;
                case HeroUpgradeKey.eHUInstallShrine://영웅수첩4
                    #region 영웅수첩4 특별 사원 설치(랜덤)
                    {
                        List<PlayerAreaData> ary = GC.GetBluePrintList(true);
                        List<long> listNull = new List<long>();
                        List<long> listAll = new List<long>();
                        for (int i = 0; i < ary.Count; i++)
                        {
                            if (ary[i].eRoomID == RoomKey.eNone)
                            {
                                listNull.Add(ary[i].uID);
                            }
                            // Unlike notebook 1, the fallback list here also includes existing
                            // shrines.
                            if (ary[i].eRoomID != RoomKey.eNone)
                            {
                                listAll.Add(ary[i].uID);
                            }
                        }

                        if (listNull.Count == 0)
                        {
                            listNull = listAll;
                        }

                        // The count comes from GetHeroUpgradeData fValue rather than
                        // GetHeroUpgradeCardValue1, and each pick still draws from the full
                        // candidate list.
                        for (int i = 0; i < (int)BData.GetHeroUpgradeData(HeroUpgradeKey.eHUInstallShrine).fValue; i++)
                        {
                            long uid = listNull[GC.GetRandom(0, listNull.Count)];
                            RoomKey eKeyShrine = BData.listUnlockShrine[GC.GetRandom(0, BData.listUnlockShrine.Count)].eRoomKey;
                            GC.CreateNewPlayerRoom(uid, GC.GetNewPlayerRoom(eKeyShrine, -1));
                        }

                        nResult = 1;
                    }
                    #endregion
                    break;
                case HeroUpgradeKey.eHURemoveRoom://영웅수첩5
                    #region 영웅수첩5 방 제거(랜덤)
                    {
                        List<PlayerAreaData> ary = GC.GetBluePrintList(true);
                        List<long> listAll = new List<long>();
                        for (int i = 0; i < ary.Count; i++)
                        {
                            // Only occupied non-shrine rooms can be removed.
                            if (ary[i].eRoomID == RoomKey.eNone) continue;
                            if (BData.GetRoom(ary[i].eRoomID).eRoomType == RoomType.eShrine) continue;

                            listAll.Add(ary[i].uID);
                        }

                        // The number to remove is drawn by GetRandom between 1 and fValue + 1.
                        // Each removed slot leaves listAll, so no slot is removed twice, and the
                        // loop stops early when rooms run out.
                        int nCount = GC.GetRandom(1, (int)BData.GetHeroUpgradeData(HeroUpgradeKey.eHURemoveRoom).fValue + 1);
                        for (int i = 0; i < nCount; i++)
                        {
                            if(listAll.Count == 0)
                            {
                                break;
                            }
                            long uid = listAll[GC.GetRandom(0, listAll.Count)];
                            GC.RemovePlayerArea(uid);
                            listAll.Remove(uid);
                        }

                        nResult = 2;
                        if (pageDefence.obj != null)
                        {
                            pageDefence.obj.RefreshDungeon();
                        }
                    }
                    #endregion
                    break;
                case HeroUpgradeKey.eHURemoveMonster://영웅수첩6
                    #region 영웅수첩6 몬스터 제거(랜덤)
                    {
                        List<PlayerMonsterData> list = GetPlayerMonsterList(true);
                        // Same pattern for monsters. A random count is drawn, each removed monster
                        // leaves the list, and the loop stops when none are left.
                        int nCount = GC.GetRandom(1, (int)BData.GetHeroUpgradeData(HeroUpgradeKey.eHURemoveMonster).fValue + 1);
                        for (int i = 0; i < nCount; i++)
                        {
                            if (list.Count == 0)
                            {
                                break;
                            }
                            PlayerMonsterData mon = list[GC.GetRandom(0, list.Count)];
                            GC.RemovePlayerMonster(mon.uID);
                            list.Remove(mon);
                        }
                        nResult = 2;
                        if (pageDefence.obj != null)
                        {
                            pageDefence.obj.RefreshBatchMonster();
                        }
                    }
                    #endregion
                    break;
            }
        }
        return nResult;
    }
    #endregion

    #region 특성효과 관련
    public static int nMaxSuccessionMon
    {
        get
        {
            // The four rebirth factors are summed as floats and truncated once. The eBreakIllusion
            // reward at index 2 is added only if that challenge is cleared at level 2.
            return (int)(
                GetRebirthStoreFactor(ValueKey.eSuccessionMon)
                + GetRebirthStoreFactor(ValueKey.eSuccessionMon2)
                + GetRebirthStoreFactor(ValueKey.eSuccessionMon3)
                + GetRebirthStoreFactor(ValueKey.eSuccessionMon4)
            ) + ((CheckChallengeBattleClear(ChallengeBattleKey.eBreakIllusion, 2)) ? BData.GetChallengeBattle(ChallengeBattleKey.eBreakIllusion).listRewardCnt[2] : 0);
        }
    }
    public static int nMaxSuccessionRoom
    {
        get
        {
            // Room version: four rebirth factors truncated once, plus the eEarthquake reward at
            // index 2 when that challenge is cleared at level 2.
            return (int)(
                GetRebirthStoreFactor(ValueKey.eSuccessionRoom)
                + GetRebirthStoreFactor(ValueKey.eSuccessionRoom2)
                + GetRebirthStoreFactor(ValueKey.eSuccessionRoom3)
                + GetRebirthStoreFactor(ValueKey.eSuccessionRoom4)
            ) + ((CheckChallengeBattleClear(ChallengeBattleKey.eEarthquake, 2)) ? BData.GetChallengeBattle(ChallengeBattleKey.eEarthquake).listRewardCnt[2] : 0);
        }
    }
    public static int nMaxMonsterContainer
    {
        get
        {
            // Each factor is truncated on its own. Clearing eChoiceAB at level 1 adds the reward
            // at index 1, while the room container below uses level 2 and index 2.
            return (int)GC.GetRebirthStoreFactor(ValueKey.eMonsterContainer)
                + (int)GC.GetRebirthStoreFactor(ValueKey.eMonsterContainer2) + ((CheckChallengeBattleClear(ChallengeBattleKey.eChoiceAB, 1)) ? BData.GetChallengeBattle(ChallengeBattleKey.eChoiceAB).listRewardCnt[1] : 0);
        }
    }
    public static int nMaxRoomContainer
    {
        get
        {
            return (int)GC.GetRebirthStoreFactor(ValueKey.eRoomContainer)
                + (int)GC.GetRebirthStoreFactor(ValueKey.eRoomContainer2) + ((CheckChallengeBattleClear(ChallengeBattleKey.eChoiceAB, 2)) ? BData.GetChallengeBattle(ChallengeBattleKey.eChoiceAB).listRewardCnt[2] : 0);
        }
    }
    public static int nMaxBanMonster
    {
        get
        {
            // Sum of two rebirth factors, each truncated on its own.
            return (int)GC.GetRebirthStoreFactor(ValueKey.eMonsterBan)
                + (int)GC.GetRebirthStoreFactor(ValueKey.eMonsterBan2);
        }
    }
    public static int nMaxBanRelic
    {
        get
        {
            return (int)GC.GetRebirthStoreFactor(ValueKey.eRelicBan);
        }
    }

    public static int nMaxBanRoom
    {
        get
        {
            return (int)GC.GetRebirthStoreFactor(ValueKey.eRoomBan)
                + (int)GC.GetRebirthStoreFactor(ValueKey.eRoomBan2);
        }
    }

    public static int nMaxBanEvent
    {
        get
        {
            return (int)GC.GetRebirthStoreFactor(ValueKey.eEventBan);
        }
    }
    #endregion
}
