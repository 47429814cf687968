using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CC;

public partial class pageDefence : UIMgr
{
    static readonly Color clBuildChkOff = new Color(0.44f, 0f, 0f);
    static readonly Color clBuildChkOn = new Color(0f, 0.30f, 0.13f);

    #region Card
    void SettingCard(ScrollItemCard item, ItemType eType, object obj, FilterMgr mgrFilter)
    {
        // A null object hides the card; this is how the left and right cards are cleared.
        if (obj == null)
        {
            item.gameObject.SetActive(false);
            return;
        }

        switch (eType)
        {
            case ItemType.eRoom:
                item.InitRoomCard(CardCmd.eRoomDetail, (PlayerAreaData)obj);
                break;
            case ItemType.eRoomComponent:
                item.InitRoomComponent(CardCmd.eRoomComponentDetail, (PlayerRoomComponentData)obj);
                break;
            case ItemType.ePlayerMonster:
            // Both types must carry PlayerMonsterData, or the cast throws InvalidCastException.
            case ItemType.eUnit:
                item.InitUnitCard(CardCmd.ePlayerMonsterDetail, (PlayerMonsterData)obj, null, false, 0, 0, 0, 0, -1f, 1f, null, null, null, false, false, false, true, mgrFilter);
                break;
            case ItemType.eRelic:
                item.InitRelicCard(CardCmd.eRelicDetail, (RelicKey)obj, true);
                break;
        }
        // A type not listed above leaves the card's old content but still shows it.
        item.gameObject.SetActive(true);
    }

    public void SettingLeftCard(ItemType eType, object obj, FilterMgr mgrFilter = null)
    {
        SettingCard(itemLeftCard, eType, obj, mgrFilter);
    }

    public void SettingRightCard(ItemType eType, object obj)
    {
        SettingCard(itemRightCard, eType, obj, null);
    }
    #endregion

    #region DungeonSet
    /// <summary>
    /// Picks the area for the room at the head of the build queue. An empty area offers building;
    /// a built one offers replacing it, and upgrading it when it holds the same room.
    /// </summary>
    public void SetBuildArea(long uAreaUID)
    {
        if (GC.listDungeonSetData.Count == 0)
            return;

        uBuildAreaUID = uAreaUID;
        // The room on offer is always the head of the queue; BuildRoom consumes that same index 0.
        dataDungeonSet = GC.listDungeonSetData[0];
        PlayerAreaData dataArea = GC.GetPlayerAreaData(uAreaUID);
        bool bEmpty = dataArea.eRoomID == RoomKey.eNone;
        // Upgrade is offered only for a built area holding the very room on offer and flagged
        // isUpgradable. An empty area can never count as the same room.
        bool bSame = !bEmpty && dataArea.eRoomID == dataDungeonSet.eRoomID && dataArea.isUpgradable;

        // Clears the build marks left by an earlier pick before the choice cards are shown for
        // this area.
        foreach (KeyValuePair<long, Area> pair in dictArea)
            pair.Value.goBuildChk.gameObject.SetActive(false);

        itemDungeonSet.InitRoomCard(CardCmd.eRoomDetail, dataDungeonSet);
        itemDungeonSet.gameObject.SetActive(true);
        btnDungeonSet.gameObject.SetActive(bEmpty);

        // Left null on an empty area, so there is nothing to replace.
        dataDungeonChn = bEmpty ? null : dataArea;
        itemDungeonChn.gameObject.SetActive(!bEmpty);
        btnDungeonChn.gameObject.SetActive(!bEmpty);
        if (!bEmpty)
            itemDungeonChn.InitRoomCard(CardCmd.ePlayerRoomDetail, dataArea);

        dataDungeonUpg = bSame ? dataArea : null;
        itemDungeonUpg.gameObject.SetActive(bSame);
        btnDungeonUpg.gameObject.SetActive(bSame);
        if (bSame)
            itemDungeonUpg.InitRoomCard(CardCmd.ePlayerRoomDetail, dataArea, true, 1);
    }

    /// <summary>
    /// Puts the room at the head of the build queue on the chosen area: on an empty one, over the
    /// room there, or (bUpgrade) as an upgrade of the same room. A new fight room is then filled in
    /// the monster placement.
    /// </summary>
    public void BuildRoom(bool bUpgrade)
    {
        if (uBuildAreaUID == 0 || GC.listDungeonSetData.Count == 0)
            return;

        // Takes the head first, then removes it, so each build shrinks the queue by exactly one.
        PlayerAreaData dataRoom = GC.listDungeonSetData[0];
        GC.listDungeonSetData.RemoveAt(0);
        // With bUpgrade but no upgrade target recorded, this falls back to building a new room on
        // the chosen area.
        if (bUpgrade && dataDungeonUpg != null)
            GC.UpgradePlayerAreaRoom(dataDungeonUpg);
        else
            GC.CreateNewPlayerRoom(uBuildAreaUID, dataRoom);
        // The log records the queued room's key whether it was built or upgraded.
        GC.AddItemLog(ItemType.eRoom, dataRoom.eRoomID);
        // A fight room hands the flow on to monster placement; SaveMonsterBatch clears this flag
        // again.
        if (BData.GetRoom(dataRoom.eRoomID).eRoomType == RoomType.eFight)
            GC.bDungeonSetToMonSet = true;

        // Zero means no area is chosen, so a repeated call returns early until a new area is
        // picked.
        uBuildAreaUID = 0;
        SettingLeftCard(ItemType.eRoom, null);
        SettingRightCard(ItemType.eRoom, null);
        PlaySoundOneShot("build", 0.15f);
        RefreshDungeon(false);
        // Saved before the one-second delayed scene change, so the built room is already stored if
        // the move is cut short.
        SaveData();
        WaitAndActionEnter(1f, "NextScene");
    }

    public void SkipBuild()
    {
        SetYesOrNo("SkipBuild", BData.GetStrings("ui_skip_build"), false, true);
    }

    /// <summary>
    /// Leaves the room, or in the component phase the component, at the head of its queue unset and moves on.
    /// </summary>
    public void RealSkipBuild()
    {
        // In the component phase the component queue is popped, otherwise the room queue. An empty
        // queue removes nothing but still moves on.
        if (GC.eDungeonUIType == UIActionType.eRoomComponentSet)
        {
            if (GC.listRoomComponentSetData.Count > 0)
                GC.listRoomComponentSetData.RemoveAt(0);
        }
        else if (GC.listDungeonSetData.Count > 0)
            GC.listDungeonSetData.RemoveAt(0);

        uBuildAreaUID = 0;
        SettingLeftCard(ItemType.eRoom, null);
        SettingRightCard(ItemType.eRoom, null);
        NextScene();
    }

    public void SetRoomComponent(long uAreaUID)
    {
        uRoomComponentSetUID = uAreaUID;
        // Zero hides the fitting panel; any other area shows it.
        goSetRoomComponent.SetActive(uAreaUID != 0);
    }

    /// <summary>
    /// Fits the component at the head of the queue into the chosen room. A room that already has
    /// one asks first, unless bForce.
    /// </summary>
    public void SetupRoomComponent(bool bForce = false)
    {
        PlayerAreaData dataArea = GC.GetPlayerAreaData(uRoomComponentSetUID);
        if (dataArea == null || GC.listRoomComponentSetData.Count == 0)
            return;

        // Only a component with a real key counts as occupied. Without bForce, an occupied room
        // gets a confirmation routed under "RealSetupRoomComponent" and nothing changes yet.
        if (!bForce && dataArea.dataRoomComponent != null && dataArea.dataRoomComponent.eKey != RoomComponentKey.eNone)
        {
            SetYesOrNo("RealSetupRoomComponent", BData.GetStrings("ui_able_set_room_component"), false, true);
            return;
        }

        PlayerRoomComponentData dataComponent = GC.listRoomComponentSetData[0];
        GC.listRoomComponentSetData.RemoveAt(0);
        // Any component already there is replaced outright.
        dataArea.dataRoomComponent = dataComponent;
        GC.AddItemLog(ItemType.eRoomComponent, dataComponent.eKey);

        goSetRoomComponent.SetActive(false);
        uRoomComponentSetUID = 0;
        // An area with no entry in dictRoom still gets the component, just without the animation.
        if (dictRoom.ContainsKey(dataArea.uID))
            dictRoom[dataArea.uID].StartSetComponentAni(dataComponent.eKey);
        PlaySoundOneShot("build", 0.15f);

        RefreshDungeon(false);
        SaveData();
        WaitAndActionEnter(1f, "NextScene");
    }

    public void SelectRoomUpgrade(long uAreaUID)
    {
        PlayerAreaData dataArea = GC.GetPlayerAreaData(uAreaUID);
        if (dataArea == null || dataArea.eRoomID == RoomKey.eNone || !dictRoom.ContainsKey(uAreaUID) || !dataArea.isUpgradable)
            return;
        // Shrines are never upgraded from here, even when flagged upgradable.
        if (BData.GetRoom(dataArea.eRoomID).eRoomType == RoomType.eShrine)
            return;

        dataDungeonUpg = dataArea;
        eCardSelectCmd = CardCmd.eRoomUpgradeItem;
        SetSelectItem(ItemType.eUID, uAreaUID);
        foreach (KeyValuePair<long, Room> pair in dictRoom)
            pair.Value.scArea.srBuildChk.color = pair.Key == uAreaUID ? clBuildChkOn : clBuildChkOff;
        SettingLeftCard(ItemType.eRoom, dataArea);
        goRoomUpgradeConfirm.SetActive(true);
    }
    #endregion

    #region RoomExchange
    /// <summary>
    /// Marks every room that can be swapped and lists the ones chosen; two chosen rooms can be
    /// exchanged.
    /// </summary>
    public void RefreshRoomExchange()
    {
        // Hides the chosen-room slots, then fills one per chosen room in dictionary order.
        for (int i = 0; i < listSelectedRoomExchangeItem.Count; i++)
            listSelectedRoomExchangeItem[i].gameObject.SetActive(false);
        foreach (PlayerAreaData data in dictSelectRoomExchange.Values)
            nextSelectRoomExchange.InitItem(data);

        foreach (KeyValuePair<long, Room> pair in dictRoom)
        {
            // The dark road and shrines are never offered for a swap.
            if (pair.Value.eRoom == RoomKey.eDarkRoad || BData.GetRoom(pair.Value.eRoom).eRoomType == RoomType.eShrine)
                continue;
            pair.Value.scArea.goBuildChk.gameObject.SetActive(true);
            pair.Value.scArea.srBuildChk.color = dictSelectRoomExchange.ContainsKey(pair.Key) ? clBuildChkOn : clBuildChkOff;
        }

        // Exactly two picks show the save button; fewer keep the picking view.
        goSaveExchangeRoom.SetActive(dictSelectRoomExchange.Count == 2);
        goExchangeRoom.SetActive(dictSelectRoomExchange.Count < 2);
    }

    public void SelectExchangeRoom(long uAreaUID)
    {
        // At most two rooms. Picking the same area again only overwrites its entry and does not
        // grow the count.
        if (dictSelectRoomExchange.Count >= 2)
            return;

        dictSelectRoomExchange[uAreaUID] = GC.GetPlayerAreaData(uAreaUID);
        RefreshRoomExchange();
    }

    public void SaveExchangeRoom()
    {
        if (dictSelectRoomExchange.Count == 2)
            SetYesOrNo("RealRoomChange", BData.GetStrings("ui_room_exchange_confirm"), false, true);
    }

    public void RealDungeonRoomChn()
    {
        if (dictSelectRoomExchange.Count < 2)
            return;

        // Passes a copy of the values, because the dictionary is cleared just below.
        GC.ExchangeRoom(new List<PlayerAreaData>(dictSelectRoomExchange.Values));
        GC.AddLong(ValueKey.eRoomChange, 1);
        // The swapped area keys are queued for particles before the selection is cleared.
        listBatchParticleArea.AddRange(dictSelectRoomExchange.Keys);
        dictSelectRoomExchange.Clear();
        // In rush mode each swap costs one from nAPDungeon.
        if (GC.current.eBattleMode == BattleMode.eRush)
            GC.nAPDungeon--;

        RefreshDungeon(false);
        NextScene();
        StartCoroutine(ViewBatchRoomMonster(true, 1.8f));
    }
    #endregion

    #region MonsterSet
    ScrollItemPlayerMonster nextBatchMonItem
    {
        get
        {
            // Reuses the first hidden row. Only when all rows are in use is listBatchMonItem[0]
            // cloned, so the list must hold at least one row as a template.
            for (int i = 0; i < listBatchMonItem.Count; i++)
            {
                if (!listBatchMonItem[i].gameObject.activeSelf)
                    return listBatchMonItem[i];
            }

            GameObject clone = GameObject.Instantiate(listBatchMonItem[0].gameObject);
            // Passing false keeps the clone's local layout under the same parent; scale and
            // position then copy the template.
            clone.transform.SetParent(listBatchMonItem[0].transform.parent, false);
            clone.transform.localScale = Vector2.one;
            clone.transform.localPosition = listBatchMonItem[0].transform.localPosition;
            ScrollItemPlayerMonster item = clone.GetComponent<ScrollItemPlayerMonster>();
            listBatchMonItem.Add(item);
            return item;
        }
    }

    /// <summary>
    /// Lists the monsters not placed yet, sorted, filtered and paged, and keeps the selected one
    /// shown on the left card.
    /// </summary>
    public void RefreshBatchMonsterListSort(bool bRefreshSelect = false)
    {
        for (int i = 0; i < listBatchMonItem.Count; i++)
            listBatchMonItem[i].gameObject.SetActive(false);

        // The UID list is fetched once and cached; later refreshes re-sort that same list.
        if (mgrSortMonsterSet.objItems == null)
            mgrSortMonsterSet.objItems = GC.GetPlayerMonsterListByUID(true);
        List<long> listUID = (List<long>)mgrSortMonsterSet.objItems;
        mgrSortMonsterSet.Sort(listUID, ItemType.ePlayerMonster);

        listNonLocPlayerMon.Clear();
        List<long> listFree = new List<long>();
        List<long> listFilter = mgrFilterMonsterSet.Filter(listUID);
        for (int i = 0; i < listFilter.Count; i++)
        {
            PlayerMonsterData data = GC.GetPlayerMonster(listFilter[i]);
            // Skips monsters that no longer exist or are already placed (uBattleAreaUID is nonzero
            // once placed).
            if (data == null || data.uBattleAreaUID != 0)
                continue;
            listNonLocPlayerMon.Add(data);
            listFree.Add(data.uID);
        }

        // Clamps the selection to the list. With 5 free monsters, a position of 7 becomes 4. With
        // none free it becomes -1, meaning no selection.
        if (nSelectBatchMonsterPos >= listNonLocPlayerMon.Count)
            nSelectBatchMonsterPos = listNonLocPlayerMon.Count - 1;
        if (nSelectBatchMonsterPos < 0 && listNonLocPlayerMon.Count > 0)
            nSelectBatchMonsterPos = 0;

        // Ten rows per page.
        mgrPageMonsterSet.RefreshPage(listFree.Count, 10);
        List<long> listPaging = mgrPageMonsterSet.Paging(listFree);
        for (int i = 0; i < listPaging.Count; i++)
        {
            PlayerMonsterData data = GC.GetPlayerMonster(listPaging[i]);
            // nPos is the index in the whole free list, not on the page, so the highlight survives
            // paging: the first row of page 2 has nPos 10.
            int nPos = listNonLocPlayerMon.IndexOf(data);
            ScrollItemPlayerMonster item = nextBatchMonItem;
            item.InitItem(data, nPos, mgrFilterMonsterSet);
            item.isClick = nPos == nSelectBatchMonsterPos;
        }

        // With no selection, the left card is cleared even when bRefreshSelect is false.
        if (bRefreshSelect || nSelectBatchMonsterPos < 0)
            SettingLeftCard(ItemType.ePlayerMonster, nSelectBatchMonsterPos < 0 ? null : listNonLocPlayerMon[nSelectBatchMonsterPos], mgrFilterMonsterSet);
    }

    /// <summary>
    /// Places the free monsters, highest level first, into the fight rooms that still have room.
    /// </summary>
    public void AutoMonsterBatch()
    {
        List<PlayerMonsterData> listMon = GC.GetPlayerMonsterList(true);
        // Only unplaced monsters are handed out, highest level first.
        List<PlayerMonsterData> listFree = listMon.FindAll(x => x.uBattleAreaUID == 0);
        listFree.Sort((x, y) => ((int)y.nLevel).CompareTo((int)x.nLevel));

        foreach (KeyValuePair<long, Room> pair in dictRoom)
        {
            if (pair.Value.eType != RoomType.eFight || !pair.Value.isUsable)
                continue;

            // Free slots are the room's maximum minus the monsters already there, locked ones
            // included. A maximum of 3 with 1 placed takes 2 more. A full or overfull room takes
            // none.
            int nFree = pair.Value.nMaxBatchMonster - listMon.FindAll(x => x.uBattleAreaUID == pair.Key).Count;
            for (; nFree > 0 && listFree.Count > 0; nFree--)
            {
                listFree[0].uBattleAreaUID = pair.Key;
                // Each area is queued for particles once, however many monsters it receives.
                if (!listBatchParticleArea.Contains(pair.Key))
                    listBatchParticleArea.Add(pair.Key);
                listFree.RemoveAt(0);
            }
        }

        RefreshBatchMonster();
        RefreshBatchMonsterListSort(true);
    }

    /// <summary>
    /// Clears every placement not locked, after asking unless bForce.
    /// </summary>
    public void PlayerMonsterReBatch(bool bForce = false)
    {
        if (!bForce)
        {
            SetYesOrNo("MonRebatch", BData.GetStrings("UI0208"), false, true);
            return;
        }

        List<PlayerMonsterData> listMon = GC.GetPlayerMonsterList(true);
        for (int i = 0; i < listMon.Count; i++)
        {
            // Locked placements are kept; all others go back to the free list.
            if (!listMon[i].isBatchLock)
                listMon[i].uBattleAreaUID = 0;
        }
        // The refresh below clamps this back to -1 when no monster is free.
        nSelectBatchMonsterPos = 0;
        RefreshBatchMonster();
        RefreshBatchMonsterListSort(true);
    }

    /// <summary>
    /// Ends the placement. While monsters are left unplaced and rooms still have space, it asks
    /// first unless bForce.
    /// </summary>
    public void SaveMonsterBatch(bool bForce = false)
    {
        // Asks only while unplaced monsters remain and at least one usable fight room can still
        // take one.
        if (!bForce && listNonLocPlayerMon.Count > 0)
        {
            foreach (KeyValuePair<long, Room> pair in dictRoom)
            {
                if (pair.Value.eType == RoomType.eFight && pair.Value.isUsable && pair.Value.isPossibleBatch)
                {
                    SetYesOrNo("MonsterBatch", BData.GetStrings("ui_batch_monster"), false, true);
                    return;
                }
            }
        }

        SettingLeftCard(ItemType.ePlayerMonster, null);
        GC.bDungeonSetToMonSet = false;
        SaveData();
        NextScene();
    }
    #endregion

    #region Sale
    public void InitMonsterSale()
    {
        for (int i = 0; i < listMonsterSaleItem.Count; i++)
            listMonsterSaleItem[i].gameObject.SetActive(false);

        if (mgrSortMonsterSale.objItems == null)
            mgrSortMonsterSale.objItems = GC.GetPlayerMonsterListByUID(true);
        List<long> listUID = (List<long>)mgrSortMonsterSale.objItems;
        mgrSortMonsterSale.Sort(listUID, ItemType.ePlayerMonster);
        List<long> listFilter = mgrFilterMonsterSale.Filter(listUID);
        mgrPageMonsterSale.RefreshPage(listFilter.Count);
        List<long> listPaging = mgrPageMonsterSale.Paging(listFilter);

        for (int i = 0; i < listPaging.Count; i++)
        {
            PlayerMonsterData data = GC.GetPlayerMonster(listPaging[i]);
            if (data == null)
                continue;
            ScrollItemActionStore item = nextMonsterSaleItem;
            item.InitMonsterSale(data, mgrFilterMonsterSale);
            item.itemCard.isClick = listSaleMonsterUID.Contains(data.uID);
        }
        RefreshMonsterSaleButton();
    }

    void RefreshMonsterSaleButton()
    {
        // Sums the price of every selected monster. A total of 0 shows the fallback text instead
        // of a price. "N0" groups digits, so 12345 shows as "12,345G" in cultures that use commas.
        long nPrice = 0;
        for (int i = 0; i < listSaleMonsterUID.Count; i++)
            nPrice += GC.GetMonsterSalePrice(GC.GetPlayerMonster(listSaleMonsterUID[i]));
        textMonsterSaleBtn.text = nPrice > 0 ? nPrice.ToString("N0") + "G" : BData.GetStrings("UI0329");
    }

    public void AddSaleMonster(long uID)
    {
        // Adding the same UID twice has no effect, so no monster is counted twice in the price.
        if (!listSaleMonsterUID.Contains(uID))
            listSaleMonsterUID.Add(uID);
        RefreshMonsterSaleButton();
    }

    public void RemoveSaleMonster(long uID)
    {
        listSaleMonsterUID.Remove(uID);
        RefreshMonsterSaleButton();
    }

    public void InitEquipmentSale()
    {
        for (int i = 0; i < listEquipmentSaleItem.Count; i++)
            listEquipmentSaleItem[i].gameObject.SetActive(false);

        List<long> listUID = (List<long>)mgrSortEquipmentSale.objItems;
        mgrSortEquipmentSale.Sort(listUID, ItemType.ePlayerMonster);
        mgrPageEquipmentSale.RefreshPage(listUID.Count);
        List<long> listPaging = mgrPageEquipmentSale.Paging(listUID);

        for (int i = 0; i < listPaging.Count; i++)
        {
            PlayerMonsterData data = GC.GetPlayerMonster(listPaging[i]);
            // Only monsters with new equipment are listed; each one stands for its equipment.
            if (data == null || data.listNewEquipment.Count == 0)
                continue;
            ScrollItemActionStore item = nextEquipmentSaleItem;
            item.InitEquipmentSale(data);
            item.itemCard.isClick = listSaleEquipmentUID.Contains(data);
        }
        RefreshEquipmentSaleButton();
    }

    void RefreshEquipmentSaleButton()
    {
        long nPrice = 0;
        for (int i = 0; i < listSaleEquipmentUID.Count; i++)
            nPrice += GC.GetEquipmentSalePrice(listSaleEquipmentUID[i].listNewEquipment[0]);
        textEquipmentSaleBtn.text = nPrice > 0 ? nPrice.ToString("N0") + "G" : BData.GetStrings("UI0329");
    }

    public void AddSaleEquipment(PlayerMonsterData data)
    {
        if (!listSaleEquipmentUID.Contains(data))
            listSaleEquipmentUID.Add(data);
        RefreshEquipmentSaleButton();
    }

    public void RemoveSaleEquipment(PlayerMonsterData data)
    {
        listSaleEquipmentUID.Remove(data);
        RefreshEquipmentSaleButton();
    }

    public void ConfirmMonsterSale()
    {
        // A result of 0 leaves the selection and the screen untouched.
        if (GC.MonsterSale(listSaleMonsterUID) == 0)
            return;
        PlaySoundOneShot("gold");
        listSaleMonsterUID.Clear();
        // Selling monsters can empty rooms, so placement is redrawn; selling equipment skips this.
        RefreshBatchMonster();
        SaveData();
        BackActionStore();
    }

    public void ConfirmEquipmentSale()
    {
        if (GC.EquipmentSale(listSaleEquipmentUID) == 0)
            return;
        PlaySoundOneShot("gold");
        listSaleEquipmentUID.Clear();
        SaveData();
        BackActionStore();
    }
    #endregion

    #region SpecialModi
    public void RefreshRoomSpecialModiList()
    {
        SettingUI(UIActionType.eRoomSpecialModiList);
        SetSelectItem(ItemType.eRoom, null, true);
        btnSpecialModiSelect.interactable = false;
        for (int i = 0; i < listSpecialModiList.Count; i++)
            listSpecialModiList[i].gameObject.SetActive(false);

        // Stops any earlier loading run so that two runs never fill the same list.
        if (crLoadingRoomSpeList != null)
            StopCoroutine(crLoadingRoomSpeList);
        crLoadingRoomSpeList = StartCoroutine(LoadingRoomSpecialModiList());
    }

    /// <summary>
    /// Fills the recipe rows a few per frame behind the loading mark.
    /// </summary>
    IEnumerator LoadingRoomSpecialModiList()
    {
        goRoomSpecialLoading.SetActive(true);
        // Sorts a copy by grade, lowest first, leaving the BData list in its order.
        List<RoomData> list = new List<RoomData>(BData.listUnlockModiRoom);
        list.Sort((x, y) => x.byGrade.CompareTo(y.byGrade));
        for (int i = 0; i < list.Count; i++)
        {
            nextSpecialModiListItem.InitItem(list[i], rtTopBoard);
            // Yields after every fifth row: 12 recipes take three frames (5, 5, 2).
            if (i % 5 == 4)
                yield return null;
        }
        goRoomSpecialLoading.SetActive(false);
        textRoomSpecialModiListAlert.gameObject.SetActive(list.Count == 0);
        // Cleared once done, so the next refresh does not stop a finished coroutine.
        crLoadingRoomSpeList = null;
    }

    public void RefreshMonsterSpecialModiList()
    {
        SettingUI(UIActionType.eMonsterSpeicalModiList);
        SetSelectItem(ItemType.eUnit, null, true);
        btnSpecialMonsterModiSelect.interactable = false;
        for (int i = 0; i < listSpecialMonsterModiList.Count; i++)
            listSpecialMonsterModiList[i].gameObject.SetActive(false);

        if (crLoadingMonsterSpeList != null)
            StopCoroutine(crLoadingMonsterSpeList);
        crLoadingMonsterSpeList = StartCoroutine(LoadingMonsterSpecialModiList());
    }

    IEnumerator LoadingMonsterSpecialModiList()
    {
        goMonsterSpecialLoading.SetActive(true);
        List<UnitData> list = new List<UnitData>(BData.listUnlockModiMonster);
        list.Sort((x, y) => x.byGrade.CompareTo(y.byGrade));
        for (int i = 0; i < list.Count; i++)
        {
            nextSpecialMonsterModiListItem.InitItem(list[i], rtTopBoard);
            if (i % 5 == 4)
                yield return null;
        }
        goMonsterSpecialLoading.SetActive(false);
        textMonsterSepcialModiListAlert.gameObject.SetActive(list.Count == 0);
        crLoadingMonsterSpeList = null;
    }

    /// <summary>
    /// Lists the owned monsters that fit a material slot of the chosen recipe; the ones already
    /// put into a slot show clicked.
    /// </summary>
    public void RefreshSpecialMonsterModiMaterial()
    {
        for (int i = 0; i < listSpecialMonsterModiMaterial.Count; i++)
            listSpecialMonsterModiMaterial[i].gameObject.SetActive(false);

        List<short> listMaterial = new List<short>();
        List<long> listSeleID = new List<long>();
        for (int i = 0; i < itemSpecialMonsterModi.listMaterialItem.Count; i++)
        {
            ScrollItemMonsterSpecialModiItem itemMaterial = itemSpecialMonsterModi.listMaterialItem[i];
            // Only active slots count as materials; a uSelectID of 0 means the slot is still
            // empty.
            if (!itemMaterial.gameObject.activeSelf)
                continue;
            listMaterial.Add(itemMaterial.sUnitID);
            if (itemMaterial.uSelectID != 0)
                listSeleID.Add(itemMaterial.uSelectID);
        }

        List<PlayerMonsterData> listMon = GC.GetPlayerMonsterList(true);
        for (int i = 0; i < listMon.Count; i++)
        {
            // Lists every owned monster whose unit ID matches any active slot.
            if (!listMaterial.Contains(listMon[i].sID))
                continue;
            ScrollItemCard item = itemSpecialMonsterModiMaterial;
            item.InitUnitCard(CardCmd.eMonModiMaterial, listMon[i], null, false, 0, 0, 0, 0, -1f, 0.8f);
            item.isClick = listSeleID.Contains(listMon[i].uID);
        }
    }

    public void InitSpecialModiMonsterMake()
    {
        if (objSeleItem == null)
            return;
        // Gold is only checked here, not taken.
        if (GC.nRefGold < GC.GetStorePrice(ActionStoreKey.eMonModi))
        {
            SetMsg(BData.GetStrings("UI0028"), true);
            return;
        }

        txtSpecialMonsterModiStart.text = BData.GetStrings("UI0190");
        textSpecialMonsterModiBack.text = BData.GetStrings("UI0203");

        sSpecialMonsterModiMain = ((PlayerMonsterData)objSeleItem).sID;
        itemSpecialMonsterModi.InitItem(BData.GetUnit(sSpecialMonsterModiMain), rtTopBoard, null, true);
        SettingUI(UIActionType.eMonsterSpeicalModi);
        PlaySoundOneShot("popup_open", 0.15f);
        RefreshSpecialMonsterModiMaterial();
    }

    public void StartSpecialMonsterModi()
    {
        List<PlayerMonsterData> listSeleMonster = new List<PlayerMonsterData>();
        for (int i = 0; i < itemSpecialMonsterModi.listMaterialItem.Count; i++)
        {
            ScrollItemMonsterSpecialModiItem itemMaterial = itemSpecialMonsterModi.listMaterialItem[i];
            if (itemMaterial.gameObject.activeSelf && GC.GetPlayerMonster(itemMaterial.uSelectID) != null)
                listSeleMonster.Add(GC.GetPlayerMonster(itemMaterial.uSelectID));
        }

        // Needs at least as many filled slots as the recipe has entries.
        if (BData.GetUnit(sSpecialMonsterModiMain).listRecipe.Count > listSeleMonster.Count)
        {
            SetMsg(BData.GetStrings("UI0189"), true);
            return;
        }

        GC.MakeSpecialModiMonster(sSpecialMonsterModiMain, listSeleMonster);
    }
    #endregion

    #region Torture
    /// <summary>
    /// Shows the torture step nTortureProcessIdx: 0 picks the prisoner, 1 the tool and 2 the
    /// torturer. bRefreshList rebuilds the step's list; bResetPage starts it on the first page.
    /// </summary>
    public void InitTorture(bool bRefreshList, bool bResetPage)
    {
        PlayerPrisonerData dataPrisoner = GC.GetPlayerPrisoner(dataTempTorture.uPrisonerID);
        PlayerMonsterData dataMonster = GC.GetPlayerMonster(dataTempTorture.uTortureMonsterID);
        bool bTool = dataTempTorture.eTortureKey != TortureToolKey.eNone;

        imgTorturePrisoner.gameObject.SetActive(dataPrisoner != null);
        if (dataPrisoner != null)
            imgTorturePrisoner.sprite = BData.GetUnit(dataPrisoner.sID).imgIcon;
        imgTortureTool.gameObject.SetActive(bTool);
        if (bTool)
            imgTortureTool.sprite = BData.GetTortureToolData(dataTempTorture.eTortureKey).icon;
        imgTorturer.gameObject.SetActive(dataMonster != null);
        if (dataMonster != null)
            imgTorturer.sprite = BData.GetUnit(dataMonster.sID).imgIcon;
        // The expected day shows only when both a tool and a torturer are chosen.
        textTortureExpectDay.text = bTool && dataMonster != null ? "D-" + GC.GetTortureTerm(dataTempTorture.eTortureKey, dataMonster.uID) : string.Empty;
        RefreshTortureExpectMental(dataTempTorture);

        // Next is offered at step 0 once a prisoner is set and at step 1 once a tool is set. Start
        // is offered only at step 2 with all three chosen.
        goNextTorture.SetActive((nTortureProcessIdx == 0 && dataPrisoner != null) || (nTortureProcessIdx == 1 && bTool));
        goStartTorture.SetActive(nTortureProcessIdx == 2 && dataPrisoner != null && bTool && dataMonster != null);

        // Without bRefreshList, only the current step's list is redrawn, and the sort and page
        // state are kept.
        if (!bRefreshList)
        {
            if (nTortureProcessIdx == 0)
                RefreshTorturePrisonerList();
            else if (nTortureProcessIdx == 1)
                RefreshTortureToolList();
            else
                RefreshTortureMonsterList();
            return;
        }

        // Tools have no sorting, and only the torturer step uses the filter.
        mgrSortTorture.gameObject.SetActive(nTortureProcessIdx != 1);
        mgrFilterTorture.gameObject.SetActive(nTortureProcessIdx == 2);
        if (nTortureProcessIdx == 0)
        {
            List<long> list = GC.GetPlayerPrisonerListByUID(true);
            Action actRefresh = () => { RefreshTorturePrisonerList(); };
            mgrSortTorture.Init(mgrSortTorture.listPrisonerSrotStan, SortMgr.SortType.eNone, "TorturePrisoner", actRefresh, list, false, false);
            mgrPageTorture.Init(list.Count, actRefresh, null, true, bResetPage);
            SetTopDesc(true, BData.GetStrings("ui_torture_start_desc"));
        }
        else if (nTortureProcessIdx == 1)
        {
            // Tool count is basic plus unlocked minus used: 3 + 2 - 1 gives 4 entries to page.
            int nCount = BData.listBasicTortureTool.Count + GC.current.listUnlockTortureTool.Count - GC.current.listUseTortureTool.Count;
            mgrPageTorture.Init(nCount, () => { RefreshTortureToolList(); }, null, true, bResetPage);
        }
        else
        {
            List<long> list = GC.GetPlayerMonsterListByUID(true);
            Action actRefresh = () => { RefreshTortureMonsterList(); };
            mgrFilterTorture.Init(actRefresh, false, true);
            mgrSortTorture.Init(mgrSortTorture.listMonsterSortStan, SortMgr.SortType.eNone, "TortureMonster", actRefresh, list, false, false);
            mgrPageTorture.Init(list.Count, actRefresh, null, true, bResetPage);
        }
    }
    #endregion

    #region DarkDealer
    /// <summary>
    /// The dark dealer melts the chosen monster into the equipment it is the origin of, for soul;
    /// the equipment then goes to a monster of the player's choosing.
    /// </summary>
    public void OnConsciousness(PlayerMonsterData data)
    {
        int nPrice = GC.GetConsciousnessPrice(data.sID);
        if (GC.uRefSoul < nPrice)
        {
            UIMgr.SetMsg(BData.GetStrings("ui_scarce_soul"));
            return;
        }

        EquipmentData dataEquipInfo = null;
        // Takes the first equipment whose origin is this monster. Dictionary order is not fixed,
        // so with several matches the choice is not guaranteed.
        foreach (EquipmentData dataEquip in BData.dictEquipment.Values)
        {
            if (dataEquip.sOriginMonID == data.sID)
            {
                dataEquipInfo = dataEquip;
                break;
            }
        }
        if (dataEquipInfo == null)
        {
            UIMgr.SetMsg(BData.GetStrings("ui_cant_make_to_equip"));
            return;
        }

        // A copy is taken before removal so the screen can show the monster that was melted.
        PlayerMonsterData dataBefore = data.copy;
        GC.dataTempEquipment = GC.GetNewPlayerEquipmentData(dataEquipInfo.sID);
        GC.uSoul -= nPrice;
        // Adds grade plus one, so a grade-0 monster still counts 1.
        GC.nTotalConsMonsterGrade += BData.GetUnit(data.sID).byGrade + 1;
        GC.RemovePlayerMonster(data.uID, false, false);
        listSelectDarkDealerItemMonster.Clear();

        ShowChangeMonsterToEquipment(dataBefore, GC.dataTempEquipment);
        RefreshDungeon(false);
        SettingUI(UIActionType.eCompareAndList);
        InitCompareList(CardCmd.eEquipmentDetail, GC.dataTempEquipment, CardCmd.eMonEquipmentSet);
        SetTopDesc(true, BData.GetStrings("UI0157"));
    }
    #endregion
}
