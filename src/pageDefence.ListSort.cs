/*
 * Builds the card lists for several screens of the defence page: monster composition, astrologer
 * monster choice, monster level-up and room level-up. Each refresh hides the pooled cards, takes
 * an item list cached in a sort manager's objItems (filling it from GC on first use), sorts,
 * filters and pages it, then fills cards from a pool. Once objItems is set it is reused on later
 * calls until something else resets it. The current selection, held in listComposeMon or
 * objSeleItem, decides which cards are pinned, previewed or highlighted.
 */
using System;
using System.Linq;
using CC;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public partial class pageDefence : UIMgr {
    /// <summary>
    /// Rebuilds the compose screen: up to two chosen monsters are pinned in fixed cards, and the
    /// rest are listed, filtered and paged around them. bMovePage asks the pager to jump to a
    /// monster, and bLastToolTip also shows the tooltip of the last pinned card.
    /// </summary>
    public void SortMonsterComposeList(bool bMovePage = false, bool bLastToolTip = false) {
        // Every target card is hidden first, so getMonsterComposeTarget can hand them out again
        // from the first inactive one.
        for (int i = 0; i < listMonsterComposeTargetLists.Count; i++) {
            listMonsterComposeTargetLists[i].gameObject.SetActive(false);
        }
        bool bUnLockSkill = mgrFilterMonsterCompose.bSkillFilter;
        monsterComposeFirst.gameObject.SetActive(false);
        monsterComposeSecond.gameObject.SetActive(false);
        MonComIcon.SetActive(false);
        ScrollRectMonsterComposeLists.horizontalNormalizedPosition = 0f;
        
        // MONSTER SORT
        List<long> listSort = new List<long>();
        // The UID list is fetched only once; later calls sort the cached list.
        if (mgrSortMonsterCompose.objItems == null) {
            mgrSortMonsterCompose.objItems = GC.GetPlayerMonsterListByUID();
        }
        // Sorting works on this new list, so the order of the cached objItems is left as it was.
        listSort.AddRange((List<long>)mgrSortMonsterCompose.objItems);
        mgrSortMonsterCompose.Sort(listSort, ItemType.ePlayerMonster);

        //MONSTER COMPOSE TARGET
        float fPlusRate = 0f;
        int nFirstHpPlus = 0;
        int nFirstDefPlus = 0;
        int nFirstAtkPlus = 0;
        long unMid = -1L;
        List<long> listExcept = new List<long>();

        // Preview branch: it needs two chosen monsters and the bought choice-compose item. Each of
        // the two is composed, as a copy, with copies of both, and its level, stat and exp gains
        // are shown on its card.
        if (listComposeMon.Count > 1 && GC.CheckBuyRebirthStoreItem(ValueKey.eChoiceComposeMode)) {
            List<PlayerMonsterData> listComposeMons = new List<PlayerMonsterData>();
            for (int i = 0; i < listComposeMon.Count; i++) {
                listComposeMons.Add(listComposeMon[i].copy);
            }
            PlayerMonsterData pFirst0 = listComposeMons[0].copy;
            PlayerMonsterData pFirstRst = GC.UnitNewCompose(listComposeMons[0].copy, listComposeMons);
            // Progress toward the next level after composing, guarded against a zero need. For
            // example, nNewExp 30 with a need of 120 gives 0.25.
            fPlusRate = (pFirstRst.nNewExp > 0 && GC.CalcNeedExpMonster((int)pFirstRst.nLevel, pFirstRst.byGrade) > 0) ? (float)pFirstRst.nNewExp / (float)GC.CalcNeedExpMonster((int)pFirstRst.nLevel, pFirstRst.byGrade) : 0f;

            BattleStat uFirstBase = GC.CalcBaseStat(pFirst0.sID, pFirst0.bUpgrade, pFirst0.nUpgrade, false, false, (int)pFirst0.nLevel, pFirst0.byGrade, pFirst0.listSkill, pFirst0.dictLevelUp, pFirst0.listNewEquipment);
            BattleStat uFirstRst = GC.CalcBaseStat(pFirstRst.sID, pFirstRst.bUpgrade, pFirstRst.nUpgrade, false, false, (int)pFirstRst.nLevel, pFirstRst.byGrade, pFirstRst.listSkill, pFirstRst.dictLevelUp, pFirstRst.listNewEquipment);

            // Gains are the result stats minus the starting stats, cut to int. For example, 150.7
            // HP against 100.2 gives 50.
            nFirstHpPlus = (int)(uFirstRst.fCalcHP - uFirstBase.fCalcHP);
            nFirstDefPlus = (int)(uFirstRst.fCalcDef - uFirstBase.fCalcDef);
            nFirstAtkPlus = (int)(uFirstRst.fCalcAtk - uFirstBase.fCalcAtk);

            PlayerMonsterData pSecond0 = listComposeMons[1].copy;
            PlayerMonsterData pSecondRst = GC.UnitNewCompose(listComposeMons[1].copy, listComposeMons);
            float nSPlusRate = (pSecondRst.nNewExp > 0 && GC.CalcNeedExpMonster((int)pSecondRst.nLevel, pSecondRst.byGrade) > 0) ? (float)pSecondRst.nNewExp / (float)GC.CalcNeedExpMonster((int)pSecondRst.nLevel, pSecondRst.byGrade) : 0f;

            BattleStat uSecondBase = GC.CalcBaseStat(pSecond0.sID, pSecond0.bUpgrade, pSecond0.nUpgrade, false, false, (int)pSecond0.nLevel, pSecond0.byGrade, pSecond0.listSkill, pSecond0.dictLevelUp, pSecond0.listNewEquipment);
            BattleStat uSecondRst = GC.CalcBaseStat(pSecondRst.sID, pSecondRst.bUpgrade, pSecondRst.nUpgrade, false, false, (int)pSecondRst.nLevel, pSecondRst.byGrade, pSecondRst.listSkill, pSecondRst.dictLevelUp, pSecondRst.listNewEquipment);

            int nSecondHpPlus = (int)(uSecondRst.fCalcHP - uSecondBase.fCalcHP);
            int nSecondDefPlus = (int)(uSecondRst.fCalcDef - uSecondBase.fCalcDef);
            int nSecondAtkPlus = (int)(uSecondRst.fCalcAtk - uSecondBase.fCalcAtk);

            monsterComposeFirst.InitUnitCard(CardCmd.eMonComposeItem, listComposeMon[0], null, true, (int)pFirstRst.nLevel - (int)pFirst0.nLevel, nFirstHpPlus, nFirstAtkPlus, nFirstDefPlus, fPlusRate, 0.8f, null, pFirstRst.listSkill, uFirstBase, true, false, true, true, mgrFilterMonsterCompose);
            monsterComposeSecond.InitUnitCard(CardCmd.eMonComposeItem, listComposeMon[1], null, true, (int)pSecondRst.nLevel - (int)pSecond0.nLevel, nSecondHpPlus, nSecondAtkPlus, nSecondDefPlus, nSPlusRate, 0.8f, null, pSecondRst.listSkill, uSecondBase, true, false, true, true, mgrFilterMonsterCompose);

            // unMid holds the second monster, so a tooltip move scrolls to it.
            unMid = listComposeMon[1].uID;
            listExcept.Add(listComposeMon[0].uID);
            listExcept.Add(listComposeMon[1].uID);

            if (bLastToolTip) {
                monsterComposeSecond.ShowTooltip();
            }
            MonComIcon.SetActive(true);
        } else {
            // Without the preview, each non-null slot gets a plain card with no gains, and unMid
            // ends as the last shown slot.
            if (listComposeMon.Count > 0) {
                if (listComposeMon[0] != null) {
                    unMid = listComposeMon[0].uID;
                    monsterComposeFirst.InitUnitCard(CardCmd.eMonComposeItem, listComposeMon[0], null, false, 0, 0, 0, 0, -1f, 0.8f, null, null, null, true, false, true, true, mgrFilterMonsterCompose);
                    if (bLastToolTip) {
                        monsterComposeFirst.ShowTooltip();
                    }
                    listExcept.Add(listComposeMon[0].uID);
                }
            }

            if (listComposeMon.Count > 1) {
                if (listComposeMon[1] != null) {
                    unMid = listComposeMon[1].uID;
                    monsterComposeSecond.InitUnitCard(CardCmd.eMonComposeItem, listComposeMon[1], null, false, 0, 0, 0, 0, -1f, 0.8f, null, null, null, true, false, true, true, mgrFilterMonsterCompose);
                    if (bLastToolTip) {
                        monsterComposeSecond.ShowTooltip();
                    }
                    MonComIcon.SetActive(true);
                    listExcept.Add(listComposeMon[1].uID);
                }
            }
        }

        // [V1] becomes the number chosen and [V2] becomes 2, the most that can be chosen.
        SetTopDesc(true, BData.GetStrings("UI0148").Replace("[V1]", listComposeMon.Count.ToString()).Replace("[V2]", 2.ToString()));

        // FILTER
        List<long> listFilter = mgrFilterMonsterCompose.Filter(listSort);

        // The jump index is taken before the pinned IDs are removed below, so it counts them too.
        // It stays -1 when no move is asked for or the ID is not in the filtered list.
        int nMov = -1;
        if (bMovePage) {
            if (bLastToolTip) {
                nMov = listFilter.IndexOf(unMid);
            } else {
                if (mgrPageMonsterCompose.uFirstIdx > -1) {
                    nMov = listFilter.IndexOf(mgrPageMonsterCompose.uFirstIdx);
                }
            }
        }
        
        // Pinned monsters are dropped from the list so they do not appear twice. The page holds
        // fewer items for each one: with nOnPageCount 10 and two pinned, 8 per page.
        for (int i = 0; i < listExcept.Count; i++) {
            listFilter.Remove(listExcept[i]);
        }
        mgrPageMonsterCompose.RefreshPage(listFilter.Count, GC.option.nOnPageCount - listExcept.Count, nMov);

        // PAGING
        List<long> listPaging = mgrPageMonsterCompose.Paging(listFilter);

        for (int i = 0; i < listPaging.Count; i++) {
            // IDs that no longer resolve to a monster are skipped, so a page can show fewer cards
            // than its size.
            PlayerMonsterData uMonster = GC.GetPlayerMonster(listPaging[i]);
            if (uMonster == null)
                continue;
            getMonsterComposeTarget().InitUnitCard(CardCmd.eMonComposeItem, uMonster, null, false, 0, 0, 0, 0, -1f, 0.8f, null, null, null, false, false, true, true, mgrFilterMonsterCompose);
        }

        // The list narrows and shifts right for each pinned card shown: 1280 at x 0 with none,
        // 1000 at x 140 with one, 780 at x 250 with two. Height and y are taken from
        // rtEquipChangeList.
        if (monsterComposeSecond.gameObject.activeSelf) {
            rtMonsterComposeLists.sizeDelta = new Vector2(780, rtEquipChangeList.sizeDelta.y);
            rtMonsterComposeLists.anchoredPosition = new Vector2(250, rtEquipChangeList.anchoredPosition.y);
        } else if (monsterComposeFirst.gameObject.activeSelf) {
            rtMonsterComposeLists.sizeDelta = new Vector2(1000, rtEquipChangeList.sizeDelta.y);
            rtMonsterComposeLists.anchoredPosition = new Vector2(140, rtEquipChangeList.anchoredPosition.y);
        } else {
            rtMonsterComposeLists.sizeDelta = new Vector2(1280, rtEquipChangeList.sizeDelta.y);
            rtMonsterComposeLists.anchoredPosition = new Vector2(0, rtEquipChangeList.anchoredPosition.y);
        }

        // The select panel opens when exactly two are chosen and closes below two. A count above
        // two leaves it unchanged.
        if (!goMonsterComposeSelect.activeSelf && this.listComposeMon.Count == 2) {
            goMonsterComposeSelect.SetActive(true);
        } else if (this.listComposeMon.Count < 2) {
            goMonsterComposeSelect.SetActive(false);
        }

        PlaySoundOneShot("click", 0.15f);
    }

    /// <summary>
    /// Returns the first hidden card in the pool. When all are in use, it clones the first card
    /// under the same parent at unit scale and the same local position, and adds the clone to the
    /// pool. The list must already hold one card. This method does not activate the card, so
    /// repeated calls return the same card unless the caller's setup makes it active.
    /// </summary>
    ScrollItemCard getMonsterComposeTarget() {
        for (int i = 0; i < listMonsterComposeTargetLists.Count; i++) {
            if (!listMonsterComposeTargetLists[i].gameObject.activeSelf) 
                return listMonsterComposeTargetLists[i];
        }

        ScrollItemCard uCard = null;
        GameObject uGo = Instantiate(listMonsterComposeTargetLists[0].gameObject);
        RectTransform uRT = uGo.transform as RectTransform;
        uGo.transform.SetParent(listMonsterComposeTargetLists[0].transform.parent, false);
        uGo.transform.localScale = Vector2.one;
        uGo.transform.localPosition = listMonsterComposeTargetLists[0].transform.localPosition;
        uCard = uGo.GetComponent<ScrollItemCard>();
        listMonsterComposeTargetLists.Add(uCard);
        return uCard;
    }

    /// <summary>
    /// Lists monsters for the astrologer screen, with the current main monster as an extra first
    /// entry.
    /// </summary>
    public void RefreshMonsterAstrologerList() {
        for (int m = 0; m < listPlayerCardItem.Count; m++) {
            listPlayerCardItem[m].gameObject.SetActive(false);
        }

        // 정렬
        List<long> listMonstersUidSort = new List<long>();
        if (mgrSortPlayerCardList.objItems == null) {
            mgrSortPlayerCardList.objItems = GC.GetPlayerMonsterListByUID();
        }
        listMonstersUidSort.AddRange((List<long>)mgrSortPlayerCardList.objItems);
        mgrSortPlayerCardList.Sort(listMonstersUidSort, ItemType.ePlayerMonster);

        // -100 is a marker for GC.current.dataMW. It is inserted after sorting so it stays first,
        // but the filter can still remove it.
        listMonstersUidSort.Insert(0, -100L);

        PlayerMonsterData pSelectedUid = null;
        if (eSeleType == ItemType.eUnit && objSeleItem != null) {
            pSelectedUid = (PlayerMonsterData)objSeleItem;
        }

        // 필터
        List<long> listMonstersUidFilter = mgrFilterPlayerCardList.Filter(listMonstersUidSort);

        // 페이징
        mgrPagingPlayerCardList.RefreshPage(listMonstersUidFilter.Count);
        List<long> listMonstersPaging = mgrPagingPlayerCardList.Paging(listMonstersUidFilter);

        ScrollItemCard scrollCard = null;
        PlayerMonsterData uMonster = null;
        bool bUnLockSkill = mgrFilterPlayerCardList.bSkillFilter;
        for (int i = 0; i < listMonstersPaging.Count; i++) {
            // The marker resolves to dataMW, and every other ID resolves through
            // GC.GetPlayerMonster.
            uMonster = (listMonstersPaging[i] == -100) ? GC.current.dataMW : GC.GetPlayerMonster(listMonstersPaging[i]);
            if (uMonster == null)
                continue;
            scrollCard = GetListItem();
            scrollCard.InitUnitCard(CardCmd.eSpAstrologerMon, uMonster, null, false, 0, 0, 0, 0, -1f, 0.8f, null, null, null, false, false, false, true, mgrFilterPlayerCardList);
            // The highlight uses reference equality, so only the very object held in objSeleItem
            // is marked, not another object with the same uID.
            if (pSelectedUid != null && (object)uMonster == (object)pSelectedUid) {
                scrollCard.isClick = true;
            }
        }
    }

    /// <summary>
    /// Lists monsters with a preview of adding store exp nCount times. 1, 5 and 10 pick their own
    /// card command, and any other count falls back to the single one.
    /// </summary>
    public void RefreshMonsterLevelUpList(int nCount) {
        for (int m = 0; m < listPlayerCardItem.Count; m++) {
            listPlayerCardItem[m].gameObject.SetActive(false);
        }

        CardCmd cCmd = CardCmd.eMonsterLvUpItem;
        if (nCount == 1)
            cCmd = CardCmd.eMonsterLvUpItem;
        else if (nCount == 5)
            cCmd = CardCmd.eMonsterLvUpItem5;
        else if (nCount == 10)
            cCmd = CardCmd.eMonsterLvUpItem10;

        // 정렬
        List<long> listMonstersUidSort = null;
        if (mgrSortPlayerCardList.objItems == null) {
            mgrSortPlayerCardList.objItems = GC.GetPlayerMonsterListByUID();
        }
        // No copy is made here, so Sort reorders the cached objItems list itself.
        listMonstersUidSort = (List<long>)mgrSortPlayerCardList.objItems;
        mgrSortPlayerCardList.Sort(listMonstersUidSort, ItemType.ePlayerMonster);

        // 필터
        List<long> listMonstersUidFilter = mgrFilterPlayerCardList.Filter(listMonstersUidSort);

        // 페이징
        mgrPagingPlayerCardList.RefreshPage(listMonstersUidFilter.Count);
        List<long> listMonstersPaging = mgrPagingPlayerCardList.Paging(listMonstersUidFilter);

        PlayerMonsterData pSelectedUid = (objSeleItem != null) ? (PlayerMonsterData)objSeleItem : null;
        bool bUnLockSkill = mgrFilterPlayerCardList.bSkillFilter;
        for (int i = 0; i < listMonstersPaging.Count; i++) {
            PlayerMonsterData uMonster = GC.GetPlayerMonster(listMonstersPaging[i]);
            if (uMonster == null)
                continue;

            ScrollItemCard uCard = GetListItem();
            uCard.InitUnitCard(cCmd, uMonster, null, false, 0, 0, 0, 0, -1f, 0.8f, null, null, null, false, false, false, true, mgrFilterPlayerCardList);
            // The preview runs AddMonsterExpFromStore on uMonster.copy and compares the result
            // with uMonster.
            uCard.SetUnitCompareDesc(uMonster, GC.AddMonsterExpFromStore(uMonster.copy, nCount), mgrFilterPlayerCardList);
            // Unlike the astrologer list, the highlight here matches by uID.
            uCard.isClick = (pSelectedUid != null && pSelectedUid.uID == uMonster.uID);
        }

        // The select panel shows only while the selected uID is still in the cached, unfiltered
        // list, even if the filter or paging hides its card.
        goPlayerCardListSelect.SetActive(pSelectedUid != null && listMonstersUidSort.Contains(pSelectedUid.uID));
    }

    /// <summary>
    /// Lists rooms from the blueprint list for a store level-up preview of nCount steps. Counts map
    /// to card commands as in the monster list.
    /// </summary>
    public void RefreshRoomLevelUpList(int nCount) {
        for (int m = 0; m < listPlayerCardItem.Count; m++) {
            listPlayerCardItem[m].gameObject.SetActive(false);
        }

        // 정렬
        List<PlayerAreaData> listBluePrint = new List<PlayerAreaData>();
        if (mgrSortPlayerCardList.objItems == null) {
            List<PlayerAreaData> list_tmp = GC.GetBluePrintList();
            for (int i = 0; i < list_tmp.Count; i++) {
                // Entries with no room (default or eNone) are left out.
                if (list_tmp[i].eRoomID == default(RoomKey) || list_tmp[i].eRoomID == RoomKey.eNone)
                    continue;

                // Shrine rooms are also left out of the level-up list.
                if (BData.GetRoom(list_tmp[i].eRoomID).eRoomType == RoomType.eShrine)
                    continue;

                listBluePrint.Add(list_tmp[i]);
            }

            mgrSortPlayerCardList.objItems = listBluePrint;
        }
        // On later calls the cached room list is used as is, without running the room checks above
        // again.
        listBluePrint = (List<PlayerAreaData>)mgrSortPlayerCardList.objItems;
        mgrSortPlayerCardList.Sort(listBluePrint);

        CardCmd cCmd = CardCmd.eRoomLvUpItem;
        if (nCount == 1)
            cCmd = CardCmd.eRoomLvUpItem;
        else if (nCount == 5)
            cCmd = CardCmd.eRoomLvUpItem5;
        else if (nCount == 10)
            cCmd = CardCmd.eRoomLvUpItem10;

        // 페이징
        List<PlayerAreaData> listRooms = mgrPagingPlayerCardList.Paging(listBluePrint);

        PlayerAreaData uRoom = (objSeleItem != null) ? (PlayerAreaData)objSeleItem : null;
        for (int i = 0; i < listRooms.Count; i++) {
            // Null entries on the page get no card.
            if (listRooms[i] == null)
                continue;

            ScrollItemCard uCard = GetListItem();
            uCard.InitRoomCard(cCmd, listRooms[i]);
            // The preview runs AddRoomExpFromStore on the room's copy, so the listed room keeps
            // its own values.
            uCard.SetRoomCompareDesc(listRooms[i], GC.AddRoomExpFromStore(listRooms[i].copy, nCount));
            uCard.isClick = (uRoom != null && uRoom.uID == listRooms[i].uID);
        }

        // The panel shows only while the selected room is found by List.Contains in the cached
        // room list.
        goPlayerCardListSelect.SetActive(uRoom != null && listBluePrint.Contains(uRoom));
    }
}
