/*
 * Drives two panels of the title screen: a ban list editor and a difficulty picker. In the ban
 * editor, each Refresh*Ban method hides every card in listBanItemList, then fills cards from a
 * candidate list and marks the ones already in the selection list that matches stateNowBan.
 * InitSelectBanItem fills the detail panel for one clicked entry and stores it in a dataSelectBan*
 * field. AddBanMonster then toggles that stored entry in the matching list, redraws the grid and
 * clears the selection. The difficulty picker moves nTempDifficultIdx through listDiffData, and
 * RefreshDiff rebuilds the description columns, arrows and lock from that index and nTempDiff.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.EventSystems;

public partial class pageTitle : UIMgr
{

    #region ban setting
    /// <summary>
    /// Rebuilds the equipment ban grid from list and keeps list in listTempEquipBan, so
    /// AddBanMonster can redraw the same candidates after a toggle. A null or empty list leaves
    /// every card hidden.
    /// </summary>
    public void RefreshEquipmentBan(List<short> list)
    {
        textBanCnt.text = listSelectBanUnlockEquip.Count.ToString("N0") + "/" + nMaxBanRoomCnt.ToString("N0");
        listTempEquipBan = list;
        // Hides every existing card first, so cards left over from a longer previous list do not
        // stay visible.
        for (int n = 0; n < listBanItemList.Count; n++)
        {
            listBanItemList[n].gameObject.SetActive(false);
        }
        if (listTempEquipBan == null || listTempEquipBan.Count == 0)
            return;

        for (int k = 0; k < listTempEquipBan.Count; k++)
        {
            // Equipment whose sOriginMonID is 20000 or more never gets a card.
            if (BData.GetEquipment(listTempEquipBan[k]).sOriginMonID >= 20000)
                continue;
            // Takes the next card from nextBanItem; the loop relies on it giving a card for each
            // candidate that is shown.
            var item = nextBanItem;
            item.InitEquipment(CC.DicKinds.eEquipment, BData.GetEquipment(listTempEquipBan[k]), false, true);
            // Equipment is marked only in the unlock equipment state; no other state marks it
            // here.
            if (stateNowBan == State.eUnlockEquipmentBan &&
               listSelectBanUnlockEquip.Contains(listTempEquipBan[k]))
            {
                item.IsBan();
            }
        }
    }
    /// <summary>
    /// Rebuilds the room ban grid from list and keeps list in listTempRoomBan for later redraws. A
    /// card is marked when the room is in the selection list of the current room state, either the
    /// capped ban list or the unlock list.
    /// </summary>
    public void RefreshRoomBan(List<CC.RoomKey> list)
    {
        textBanCnt.text = listSelectBanRoom.Count.ToString("N0") + "/" + nMaxBanRoomCnt.ToString("N0");
        listTempRoomBan = list;
        for (int n = 0; n < listBanItemList.Count; n++)
        {
            listBanItemList[n].gameObject.SetActive(false);
        }
        if (listTempRoomBan == null || listTempRoomBan.Count == 0)
            return;

        for (int k = 0; k < listTempRoomBan.Count; k++)
        {
            var room = BData.GetRoom(listTempRoomBan[k]);
            // Skips the eNone key or a raw value of 0, rooms that have any recipe, and rooms
            // flagged bAlter or bPrison, so none of these can be banned from the grid.
            if (listTempRoomBan[k] == CC.RoomKey.eNone || (int)listTempRoomBan[k] == 0)
                continue;
            if (room.listRecipe.Count > 0)
                continue;
            if (room.bAlter || room.bPrison)
                continue;
            var item = nextBanItem;
            item.InitRoom(CC.DicKinds.eRoom, BData.GetRoom(listTempRoomBan[k]), false, true);
            if (stateNowBan == State.eRoomBan &&
               listSelectBanRoom.Contains(listTempRoomBan[k]))
            {
                item.IsBan();
            }
            else if (stateNowBan == State.eUnlockRoomBan &&
               listSelectBanUnlockRoom.Contains(listTempRoomBan[k]))
            {
                item.IsBan();
            }
        }
    }
    /// <summary>
    /// Rebuilds the relic ban grid from list with no filtering, and keeps list in listTempRelicBan.
    /// A card is marked if the relic is in listSelectBanRelic under eRelicBan, or in
    /// listSelectBanUnlockRelic under eUnlockRelicBan.
    /// </summary>
    public void RefreshRelicBan(List<CC.RelicKey> list)
    {
        textBanCnt.text = listSelectBanRelic.Count.ToString("N0") + "/" + nMaxBanRelicCnt.ToString("N0");
        listTempRelicBan = list;
        for (int n = 0; n < listBanItemList.Count; n++)
        {
            listBanItemList[n].gameObject.SetActive(false);
        }
        if (listTempRelicBan == null || listTempRelicBan.Count == 0)
            return;

        for (int k = 0; k < listTempRelicBan.Count; k++)
        {
            var item = nextBanItem;
            item.InitRelic(CC.DicKinds.eRelic, BData.GetRelic(listTempRelicBan[k]), false, true);
            if (stateNowBan == State.eRelicBan &&
               listSelectBanRelic.Contains(listTempRelicBan[k]))
            {
                item.IsBan();
            }
            else if (stateNowBan == State.eUnlockRelicBan &&
              listSelectBanUnlockRelic.Contains(listTempRelicBan[k]))
            {
                item.IsBan();
            }
        }
    }
    /// <summary>
    /// Rebuilds the skill ban grid from list with no filtering, and keeps list in listTempSkillBan.
    /// The counter always shows the capped skill list against nMaxBanSkillCnt, even while the
    /// unlock skill state is active.
    /// </summary>
    public void RefreshSkillBan(List<CC.SkillKey> list)
    {
        textBanCnt.text = listSelectBanSkill.Count.ToString("N0") + "/" + nMaxBanSkillCnt.ToString("N0");

        listTempSkillBan = list;
        for (int n = 0; n < listBanItemList.Count; n++)
        {
            listBanItemList[n].gameObject.SetActive(false);
        }
        if (listTempSkillBan == null || listTempSkillBan.Count == 0)
            return;

        for (int k = 0; k < listTempSkillBan.Count; k++)
        {
            var item = nextBanItem;
            item.InitSkill(CC.DicKinds.eSkill, BData.GetSkill(listTempSkillBan[k]), false, true);
            if (stateNowBan == State.eUnlockSkillBan &&
                listSelectBanUnlockSkill.Contains(listTempSkillBan[k]))
            {
                item.IsBan();
            }
            else if (stateNowBan == State.eSkillBan &&
               listSelectBanSkill.Contains(listTempSkillBan[k]))
            {
                item.IsBan();
            }
        }
    }
    /// <summary>
    /// Rebuilds the monster ban grid from list and keeps list in listTempMonsterBan. The counter
    /// shows listSelectBanMonster against nMaxBanMonsterCnt.
    /// </summary>
    public void RefreshMonsterBan(List<short> list)
    {
        textBanCnt.text = listSelectBanMonster.Count.ToString("N0") + "/" + nMaxBanMonsterCnt.ToString("N0");

        listTempMonsterBan = list;
        for (int n = 0; n < listBanItemList.Count; n++)
        {
            listBanItemList[n].gameObject.SetActive(false);
        }
        if (listTempMonsterBan == null || listTempMonsterBan.Count == 0)
            return;

        for (int k = 0; k < listTempMonsterBan.Count; k++)
        {
            // Units with any recipe, and the unit with ID 21, are left out of the grid.
            if (BData.GetUnit(listTempMonsterBan[k]).listRecipe.Count > 0)
                continue;
            if (listTempMonsterBan[k] == 21)
                continue;
            var item = nextBanItem;
            // Same per-card marking rule as the other grids, using the monster ban list or the
            // unlock monster list.
            item.InitMonster(CC.DicKinds.eMonster, BData.GetUnit(listTempMonsterBan[k]), false, true, false);
            if (stateNowBan == State.eMonsterBan &&
               listSelectBanMonster.Contains(listTempMonsterBan[k]))
            {
                item.IsBan();
            }
            else if (stateNowBan == State.eUnlockMonsterBan &&
               listSelectBanUnlockMonster.Contains(listTempMonsterBan[k]))
            {
                item.IsBan();
            }
        }
    }
    /// <summary>
    /// Fills the ban detail panel for one clicked entry, sets the toggle button and its label, and
    /// stores the entry in the dataSelectBan* field for its kind so AddBanMonster can act on it. In
    /// a capped state, an entry already in the list is always clickable so it can be removed. An
    /// entry not yet in the list is clickable only while the list is below its cap; for example,
    /// with a cap of 3 and 3 entries, a fourth entry gets a disabled button. Unlock states have no
    /// cap. If state does not match the kind's states, the button and label are left as they were,
    /// but the card is still built.
    /// </summary>
    public void InitSelectBanItem(DicItem item, State state, GameObject gBanDetail,
        Button btnBanDetail, Text textBanDetail, ScrollItemCard ItemCard)
    {
        // Moves the card to x = 120 for every kind; the event branch later sets it back to x = 0.
        ItemCard.rtTransform.anchoredPosition = new Vector2(120f, ItemCard.rtTransform.anchoredPosition.y);
        if (item.DicKind == CC.DicKinds.eSkill)
        {
            var tempSkill = item.skillData;
            // A null payload closes the panel through OnUnSelectBanItem instead of showing an
            // empty card.
            if (tempSkill == null)
            {
                OnUnSelectBanItem();
                return;
            }
            if (state == State.eUnlockSkillBan)
            {
                if (listSelectBanUnlockSkill.Contains(tempSkill.eID))
                {
                    btnBanDetail.interactable = true;
                    textBanDetail.text = BData.GetStrings("UI0320");
                }
                else
                {
                    btnBanDetail.interactable = true;
                    textBanDetail.text = BData.GetStrings("UI0321");
                }
            }
            else if (state == State.eSkillBan)
            {
                if (listSelectBanSkill.Contains(tempSkill.eID))
                {
                    btnBanDetail.interactable = true;
                    textBanDetail.text = BData.GetStrings("UI0320");
                }
                else
                {
                    btnBanDetail.interactable = (nMaxBanSkillCnt > listSelectBanSkill.Count);
                    textBanDetail.text = BData.GetStrings("UI0321");
                }
            }
            ItemCard.InitUnlockSkillCardForDic(tempSkill.eID, CC.CardCmd.eSkillDetail);
            ItemCard.isClick = true;
            // The skill tooltip is the skill's own description. The other kinds take their tooltip
            // from the card after it has been built.
            string str = tempSkill.strDesc;
            GC.SetTooltip(str, ItemCard.rtTransform, gBanDetail.transform as RectTransform);
            dataSelectBanSkill = tempSkill;
        }
        else if (item.DicKind == CC.DicKinds.eMonster)
        {
            var tempUnit = item.unitData;
            if (tempUnit == null)
            {
                OnUnSelectBanItem();
                return;
            }
            if (state == State.eMonsterBan)
            {
                if (listSelectBanMonster.Contains(tempUnit.sID))
                {
                    btnBanDetail.interactable = true;
                    textBanDetail.text = BData.GetStrings("UI0320");
                }
                else
                {
                    btnBanDetail.interactable = (nMaxBanMonsterCnt > listSelectBanMonster.Count);
                    textBanDetail.text = BData.GetStrings("UI0321");
                }
            }
            else if (state == State.eUnlockMonsterBan)
            {
                if (listSelectBanUnlockMonster.Contains(tempUnit.sID))
                {
                    btnBanDetail.interactable = true;
                    textBanDetail.text = BData.GetStrings("UI0320");
                }
                else
                {
                    btnBanDetail.interactable = true;
                    textBanDetail.text = BData.GetStrings("UI0321");
                }
            }
            ItemCard.InitUnitCardForDic(tempUnit, 1f, false, true, false, true, goBanDetail.transform as RectTransform, true);
            ItemCard.isClick = true;
            GC.SetTooltip(ItemCard.strTooltip, ItemCard.rtTransform, gBanDetail.transform as RectTransform);
            dataSelectBanMonster = tempUnit;
        }
        else if (item.DicKind == CC.DicKinds.eRelic)
        {
            var tempRelic = item.relicData;
            if (tempRelic == null)
            {
                OnUnSelectBanItem();
                return;
            }
            if (state == State.eRelicBan)
            {
                if (listSelectBanRelic.Contains(tempRelic.eKey))
                {
                    btnBanDetail.interactable = true;
                    textBanDetail.text = BData.GetStrings("UI0320");
                }
                else
                {
                    btnBanDetail.interactable = (nMaxBanRelicCnt> listSelectBanRelic.Count);
                    textBanDetail.text = BData.GetStrings("UI0321");
                }
            }
            else if (state == State.eUnlockRelicBan)
            {
                if (listSelectBanUnlockRelic.Contains(tempRelic.eKey))
                {
                    btnBanDetail.interactable = true;
                    textBanDetail.text = BData.GetStrings("UI0320");
                }
                else
                {
                    btnBanDetail.interactable = true;
                    textBanDetail.text = BData.GetStrings("UI0321");
                }
            }
            ItemCard.InitRelicCardForDic(tempRelic.eKey);
            ItemCard.isClick = true;

            // The relic tooltip is a bracketed tag built from the key's enum name, in the form
            // "[RelicKey" + name + "]". This tag is handed to GC.SetTooltip instead of plain text.
            string str = "[RelicKey" + tempRelic.eKey.ToString() + "]";
            GC.SetTooltip(str, ItemCard.rtTransform, gBanDetail.transform as RectTransform);
            dataSelectBanRelic = tempRelic;
        }
        else if (item.DicKind == CC.DicKinds.eRoom)
        {
            var tempRoom = item.roomData;
            if (tempRoom == null)
            {
                OnUnSelectBanItem();
                return;
            }
            if (state == State.eRoomBan)
            {
                if (listSelectBanRoom.Contains(tempRoom.eRoomKey))
                {
                    btnBanDetail.interactable = true;
                    textBanDetail.text = BData.GetStrings("UI0320");
                }
                else
                {
                    btnBanDetail.interactable = (nMaxBanRoomCnt > listSelectBanRoom.Count);
                    textBanDetail.text = BData.GetStrings("UI0321");
                }
            }
            else if (state == State.eUnlockRoomBan)
            {
                if (listSelectBanUnlockRoom.Contains(tempRoom.eRoomKey))
                {
                    btnBanDetail.interactable = true;
                    textBanDetail.text = BData.GetStrings("UI0320");
                }
                else
                {
                    btnBanDetail.interactable = true;
                    textBanDetail.text = BData.GetStrings("UI0321");
                }
            }
            ItemCard.InitRoomCardForDic(tempRoom.eRoomKey, 1f, true, goBanDetail.transform as RectTransform);
            ItemCard.isClick = true;
            GC.SetTooltip(ItemCard.strTooltip, ItemCard.rtTransform, gBanDetail.transform as RectTransform);
            dataSelectBanRoom = tempRoom;
        }
        else if (item.DicKind == CC.DicKinds.eEquipment)
        {
            var tempEquipment = item.equipmentData;
            if (tempEquipment == null)
            {
                OnUnSelectBanItem();
                return;
            }
            // Equipment has one list only, so this branch ignores state and has no cap.
            if (listSelectBanUnlockEquip.Contains(tempEquipment.sID))
            {
                btnBanDetail.interactable = true;
                textBanDetail.text = BData.GetStrings("UI0320");
            }
            else
            {
                btnBanDetail.interactable = true;
                textBanDetail.text = BData.GetStrings("UI0321");
            }
            ItemCard.InitEquipmentCardForDic(tempEquipment);
            ItemCard.isClick = true;
            GC.SetTooltip(ItemCard.strTooltip, ItemCard.rtTransform, gBanDetail.transform as RectTransform);
            dataSelectBanEquip = tempEquipment;
        }
        else if (item.DicKind == CC.DicKinds.eEvent)
        {
            var tempEvent = item.eventData;
            if (tempEvent == null)
            {
                OnUnSelectBanItem();
                return;
            }
            if (state == State.eEventBan)
            {
                if (listSelectBanEvent.Contains(tempEvent.eKey))
                {
                    btnBanDetail.interactable = true;
                    textBanDetail.text = BData.GetStrings("UI0320");
                }
                else
                {
                    btnBanDetail.interactable = (nMaxBanEventCnt > listSelectBanEvent.Count);
                    textBanDetail.text = BData.GetStrings("UI0321");
                }
            }
            else if (state == State.eUnlockEventBan)
            {
                if (listSelectBanUnlockEvent.Contains(tempEvent.eKey))
                {
                    btnBanDetail.interactable = true;
                    textBanDetail.text = BData.GetStrings("UI0320");
                }
                else
                {
                    btnBanDetail.interactable = true;
                    textBanDetail.text = BData.GetStrings("UI0321");
                }
            }
            // Events are shown as a simple card made from the event's name, message and sprite,
            // and no tooltip is set.
            ItemCard.InitSimpleCard(CC.CardCmd.eSimpleDetail, tempEvent.strName,
                BData.GetStrings("UI0113"),
                "\n" + tempEvent.strMsg, tempEvent.sprite, GC.vTortureSize, 1f, tempEvent.eKey, TextAnchor.UpperCenter);
            ItemCard.isClick = true;
            ItemCard.rtTransform.anchoredPosition = new Vector2(0f, ItemCard.rtTransform.anchoredPosition.y);
            dataSelectBanEvent = tempEvent;
        }
    }
    /// <summary>
    /// Closes the ban screen by handing control back to RefreshState after the click sound.
    /// </summary>
    public void OnClickBanSetClose()
    {
        PlaySoundOneShot("click", 0.15f);
        RefreshState();
    }
    /// <summary>
    /// Hides the detail panel and clears the monster, relic, room and event selections.
    /// dataSelectBanSkill and dataSelectBanEquip keep their values.
    /// </summary>
    public void OnUnSelectBanItem()
    {
        goBanDetail.SetActive(false);
        dataSelectBanMonster = null;
        dataSelectBanRelic = null;
        dataSelectBanRoom = null;
        dataSelectBanEvent = null;
    }
    /// <summary>
    /// Toggles a ban in one step without opening the detail panel. It stores the clicked entry as
    /// the current selection and calls AddBanMonster, which acts on stateNowBan. A null payload
    /// returns without sound or change. A kind that matches no branch still plays the sound and
    /// toggles whatever selection is already stored.
    /// </summary>
    public void DirectBan(DicItem item)
    {
        if (item.DicKind == CC.DicKinds.eSkill)
        {
            var tempSkill = item.skillData;
            if (tempSkill == null)
            {
                return;
            }
            dataSelectBanSkill = item.skillData;
        }
        else if (item.DicKind == CC.DicKinds.eMonster)
        {
            var tempUnit = item.unitData;
            if (tempUnit == null)
            {
                return;
            }
            dataSelectBanMonster = tempUnit;
        }
        else if (item.DicKind == CC.DicKinds.eRelic)
        {
            var tempRelic = item.relicData;
            if (tempRelic == null)
            {
                return;
            }
            dataSelectBanRelic = tempRelic;
        }
        else if (item.DicKind == CC.DicKinds.eRoom)
        {
            var tempRoom = item.roomData;
            if (tempRoom == null)
            {
                return;
            }
            dataSelectBanRoom = tempRoom;
        }
        else if (item.DicKind == CC.DicKinds.eEquipment)
        {
            var tempEquipment = item.equipmentData;
            if (tempEquipment == null)
            {
                return;
            }
            dataSelectBanEquip = tempEquipment;
        }
        else if (item.DicKind == CC.DicKinds.eEvent)
        {
            var tempEvent = item.eventData;
            if (tempEvent == null)
            {
                return;
            }
            dataSelectBanEvent = tempEvent;
        }
        PlaySoundOneShot("click", 0.15f);
        AddBanMonster();
    }
    /// <summary>
    /// Handler for the detail panel's toggle button. It acts on the selection that
    /// InitSelectBanItem stored.
    /// </summary>
    public void SetBanDetailButton()
    {
        PlaySoundOneShot("click", 0.15f);
        AddBanMonster();
    }
    public void CancelBanDetailButton()
    {
        PlaySoundOneShot("cancel", 0.15f);
        OnUnSelectBanItem();
    }
    /// <summary>
    /// Toggles the current selection under stateNowBan, then refreshes the content of
    /// goMonsterBanOption. Despite its name, it handles every ban kind.
    /// </summary>
    public void AddBanMonster()
    {
        AddBanMonster(stateNowBan);
        goMonsterBanOption.RefreshContent();
    }
    /// <summary>
    /// Adds the selected entry to the list for CompState, or removes it if it is already there,
    /// then redraws that kind's grid from its stored candidate list and clears the selection. A
    /// null selection only closes the panel.
    /// </summary>
    public void AddBanMonster(State CompState)
    {
        if (CompState == State.eSkillBan)
        {
            if (dataSelectBanSkill == null)
            {
                OnUnSelectBanItem();
                return;
            }
            if (listSelectBanSkill.Contains(dataSelectBanSkill.eID) == false)
            {
                // Cap check for adding only; removing is always allowed. With nMaxBanSkillCnt = 2
                // and two skills listed, adding a third shows the message and returns early. In
                // that case the grid is not redrawn and the selection is kept.
                if (nMaxBanSkillCnt <= listSelectBanSkill.Count)
                {
                    SetMsg(BData.GetStrings("UI0319"), true, false);
                    return;
                }
                // The Contains check before Add keeps each skill in the list at most once, so the
                // single Remove below is enough.
                listSelectBanSkill.Add(dataSelectBanSkill.eID);
            }
            else
            {
                listSelectBanSkill.Remove(dataSelectBanSkill.eID);
            }
            RefreshSkillBan(listTempSkillBan);
            OnUnSelectBanItem();
        }
        else if (CompState == State.eUnlockSkillBan)
        {
            if (dataSelectBanSkill == null)
            {
                OnUnSelectBanItem();
                return;
            }
            // Unlock lists have no cap, so every add goes through.
            if (listSelectBanUnlockSkill.Contains(dataSelectBanSkill.eID) == false)
            {
                listSelectBanUnlockSkill.Add(dataSelectBanSkill.eID);
            }
            else
            {
                listSelectBanUnlockSkill.Remove(dataSelectBanSkill.eID);
            }
            RefreshSkillBan(listTempSkillBan);
            OnUnSelectBanItem();
        }
        else if (CompState == State.eMonsterBan)
        {
            if (dataSelectBanMonster == null)
            {
                OnUnSelectBanItem();
                return;
            }
            if (listSelectBanMonster.Contains(dataSelectBanMonster.sID) == false)
            {
                if (nMaxBanMonsterCnt <= listSelectBanMonster.Count)
                {
                    SetMsg(BData.GetStrings("UI0319"), true, false);
                    return;
                }
                listSelectBanMonster.Add(dataSelectBanMonster.sID);
            }
            else
            {
                listSelectBanMonster.Remove(dataSelectBanMonster.sID);
            }
            RefreshMonsterBan(listTempMonsterBan);
            OnUnSelectBanItem();
        }
        else if (CompState == State.eUnlockMonsterBan)
        {
            if (dataSelectBanMonster == null)
            {
                OnUnSelectBanItem();
                return;
            }
            if (listSelectBanUnlockMonster.Contains(dataSelectBanMonster.sID) == false)
            {
                listSelectBanUnlockMonster.Add(dataSelectBanMonster.sID);
            }
            else
            {
                listSelectBanUnlockMonster.Remove(dataSelectBanMonster.sID);
            }
            RefreshMonsterBan(listTempMonsterBan);
            OnUnSelectBanItem();
        }
        else if (CompState == State.eRelicBan)
        {
            if (dataSelectBanRelic == null)
            {
                OnUnSelectBanItem();
                return;
            }
            if (listSelectBanRelic.Contains(dataSelectBanRelic.eKey) == false)
            {
                if (nMaxBanRelicCnt <= listSelectBanRelic.Count)
                {
                    SetMsg(BData.GetStrings("UI0319"), true, false);
                    return;
                }
                listSelectBanRelic.Add(dataSelectBanRelic.eKey);
            }
            else
            {
                listSelectBanRelic.Remove(dataSelectBanRelic.eKey);
            }
            RefreshRelicBan(listTempRelicBan);
            OnUnSelectBanItem();
        }
        else if (CompState == State.eUnlockRelicBan)
        {
            if (dataSelectBanRelic == null)
            {
                OnUnSelectBanItem();
                return;
            }
            if (listSelectBanUnlockRelic.Contains(dataSelectBanRelic.eKey) == false)
            {
                listSelectBanUnlockRelic.Add(dataSelectBanRelic.eKey);
            }
            else
            {
                listSelectBanUnlockRelic.Remove(dataSelectBanRelic.eKey);
            }
            RefreshRelicBan(listTempRelicBan);
            OnUnSelectBanItem();
        }
        else if (CompState == State.eRoomBan)
        {
            if (dataSelectBanRoom == null)
            {
                OnUnSelectBanItem();
                return;
            }
            if (listSelectBanRoom.Contains(dataSelectBanRoom.eRoomKey) == false)
            {
                if (nMaxBanRoomCnt <= listSelectBanRoom.Count)
                {
                    SetMsg(BData.GetStrings("UI0319"), true, false);
                    return;
                }
                listSelectBanRoom.Add(dataSelectBanRoom.eRoomKey);
            }
            else
            {
                listSelectBanRoom.Remove(dataSelectBanRoom.eRoomKey);
            }
            RefreshRoomBan(listTempRoomBan);
            OnUnSelectBanItem();
        }
        else if (CompState == State.eUnlockRoomBan)
        {
            if (dataSelectBanRoom == null)
            {
                OnUnSelectBanItem();
                return;
            }
            if (listSelectBanUnlockRoom.Contains(dataSelectBanRoom.eRoomKey) == false)
            {
                listSelectBanUnlockRoom.Add(dataSelectBanRoom.eRoomKey);
            }
            else
            {
                listSelectBanUnlockRoom.Remove(dataSelectBanRoom.eRoomKey);
            }
            RefreshRoomBan(listTempRoomBan);
            OnUnSelectBanItem();
        }
        else if (CompState == State.eUnlockEquipmentBan)
        {
            if (dataSelectBanEquip == null)
            {
                OnUnSelectBanItem();
                return;
            }
            if (listSelectBanUnlockEquip.Contains(dataSelectBanEquip.sID) == false)
            {
                listSelectBanUnlockEquip.Add(dataSelectBanEquip.sID);
            }
            else
            {
                // Equipment removal drops every matching ID, not just the first one.
                listSelectBanUnlockEquip.RemoveAll(t => { return t == dataSelectBanEquip.sID; });
            }
            RefreshEquipmentBan(listTempEquipBan);
            OnUnSelectBanItem();
        }
        else if (CompState == State.eEventBan)
        {
            if (dataSelectBanEvent == null)
            {
                OnUnSelectBanItem();
                return;
            }
            // Events follow the same capped toggle as skills, limited by nMaxBanEventCnt.
            if (listSelectBanEvent.Contains(dataSelectBanEvent.eKey) == false)
            {
                if (nMaxBanEventCnt <= listSelectBanEvent.Count)
                {
                    SetMsg(BData.GetStrings("UI0319"), true, false);
                    return;
                }
                listSelectBanEvent.Add(dataSelectBanEvent.eKey);
            }
            else
            {
                listSelectBanEvent.Remove(dataSelectBanEvent.eKey);
            }

            // Redraws the event grid from listTempEventBan, as the other kinds redraw from their
            // own stored list.
            RefreshEventBan(listTempEventBan);
            OnUnSelectBanItem();

        }
        else if (CompState == State.eUnlockEventBan)
        {
            if (dataSelectBanEvent == null)
            {
                OnUnSelectBanItem();
                return;
            }
            if (listSelectBanUnlockEvent.Contains(dataSelectBanEvent.eKey) == false)
            {
                listSelectBanUnlockEvent.Add(dataSelectBanEvent.eKey);
            }
            else
            {
                listSelectBanUnlockEvent.Remove(dataSelectBanEvent.eKey);
            }
            RefreshEventBan(listTempEventBan);
            OnUnSelectBanItem();
        }
    }
    /// <summary>
    /// Opens the ban settings. It copies the five caps from GC into the fields that the refresh,
    /// detail and toggle code compare against. It then hands StateMgr to goMonsterBanOption and
    /// removes all eleven ban states, so no ban tab is active until a new one is pushed.
    /// </summary>
    public void OnItemBanOption()
    {
        textTopTitle.text = BData.GetStrings("UI0317");
        nMaxBanSkillCnt = GC.nMaxBanSkill;
        nMaxBanMonsterCnt = GC.nMaxBanMonster;
        nMaxBanRelicCnt = GC.nMaxBanRelic;
        nMaxBanRoomCnt = GC.nMaxBanRoom;
        nMaxBanEventCnt = GC.nMaxBanEvent;
        goMonsterBanOption.InitBanList(StateMgr);

        StateMgr.RemoveState(State.eMonsterBan);
        StateMgr.RemoveState(State.eRelicBan);
        StateMgr.RemoveState(State.eRoomBan);
        StateMgr.RemoveState(State.eEventBan);
        StateMgr.RemoveState(State.eSkillBan);

        StateMgr.RemoveState(State.eUnlockMonsterBan);
        StateMgr.RemoveState(State.eUnlockRelicBan);
        StateMgr.RemoveState(State.eUnlockRoomBan);
        StateMgr.RemoveState(State.eUnlockEquipmentBan);
        StateMgr.RemoveState(State.eUnlockEventBan);
        StateMgr.RemoveState(State.eUnlockSkillBan);
    }
    #endregion
    #region difficult select
    /// <summary>
    /// Shows the difficulty panel and draws it from the current nTempDifficultIdx and nTempDiff.
    /// </summary>
    public void OnDiffSelect()
    {
        goDiffSelect.SetActive(true);
        RefreshDiff();
    }
    /// <summary>
    /// Coroutine that slides aniMW down 90 units from (-260, -60) to (-260, -150) in about a third
    /// of a second. Because it uses unscaled time, it still runs when timeScale is 0.
    /// </summary>
    IEnumerator ShowMWChar()
    {
        var rt = aniMW.transform as RectTransform;
        rt.anchoredPosition = new Vector2(-260f, -60f);
        float fTime = 0;
        float fRate = 0;
        while (fTime < 1f)
        {
            fTime += Time.unscaledDeltaTime * 3f;
            // Back.Out overshoots before settling, so the sprite briefly dips past -150 before
            // coming back.
            fRate = Easing.Back.Out(fTime);
            rt.anchoredPosition = new Vector2(-260f, -60f - 90f * fRate);
            yield return null;
        }
        // fTime usually ends a little past 1, so the final position is set exactly after the loop.
        rt.anchoredPosition = new Vector2(-260f, -150f);
    }

    /// <summary>
    /// Steps the selected difficulty by nVal entries. In rush mode a step is ten entries, so nVal =
    /// 1 moves from index 5 to index 15. The index is clamped to [0, Count - 1]; with 25 entries,
    /// index 20 plus 10 becomes 24. listDiffData must not be empty, since the clamped index is read
    /// right away.
    /// </summary>
    public void ChangeDiff(int nVal)
    {
        PlaySoundOneShot("click", 0.15f);
        if (eSelectBattleMode == CC.BattleMode.eRush)
            nVal *= 10;

        nTempDifficultIdx += nVal;
        if (nTempDifficultIdx < 0)
        {
            nTempDifficultIdx = 0;
        }
        else if (nTempDifficultIdx > listDiffData.Count - 1)
        {
            nTempDifficultIdx = listDiffData.Count - 1;
        }
        // nTempDiff always follows the level of the selected entry, and RefreshDiff and the unlock
        // check read it from there.
        nTempDiff = listDiffData[nTempDifficultIdx].nLevel;
        RefreshDiff();
    }
    /// <summary>
    /// Redraws the difficulty panel. It fills one description row per difficulty of the same type
    /// as the selected entry, then sets the title, the number, the experience bonus, the type icon,
    /// the arrows and the lock.
    /// </summary>
    void RefreshDiff()
    {
        if (nTempDifficultIdx < 0)
        {
            nTempDifficultIdx = 0;
        }
        if (nTempDiff < 0)
        {
            nTempDiff = 0;
        }

        // Clears every row first, because a type with fewer entries than the last one drawn would
        // otherwise leave old rows on screen.
        for (int i = 0; i < textDiffDescLeft.Length; i++)
        {
            textDiffDescRight[i].text = string.Empty;
            textDiffDescLeft[i].text = string.Empty;
        }

        string LeftLine = '\n' + "";
        string RightLine = '\n' + "";
        int nCntOfCurrType = 0;
        for (int i = 0; i < listDiffData.Count; i++)
        {
            if (i == 0) continue;     // Null 데이터라서 패스
            // Only entries that share the selected entry's type are listed. They are written to
            // consecutive slots, so textDiffDescLeft and textDiffDescRight must have at least as
            // many slots as the largest type has entries.
            if (listDiffData[i].eType != listDiffData[nTempDifficultIdx].eType) continue;

            // An entry counts as open when its level is at or below nTempDiff, so every row up to
            // the selected level uses the open colour.
            if (listDiffData[i].nLevel <= nTempDiff)
            {
                // 개방된 항목은 흰색
                textDiffDescRight[nCntOfCurrType].text = "<color='white'>";
                textDiffDescLeft[nCntOfCurrType].text = "<color='white'>";
            }
            else
            {
                // 미개방 항목은 어두운 빨간색
                textDiffDescRight[nCntOfCurrType].text = "<color='#7A0000'>";
                textDiffDescLeft[nCntOfCurrType].text = "<color='#7A0000'>";
            }
            textDiffDescRight[nCntOfCurrType].text += listDiffData[i].strDesc + "</color>\n";
            textDiffDescLeft[nCntOfCurrType].text += GC.GetDifficultName(listDiffData[i].nLevel, false, true) + ".</color>\n";

            ++nCntOfCurrType;
        }
        textDiffTitle.text = GC.GetDifficultName(listDiffData[nTempDifficultIdx].nLevel, true, false);
        textDiffNum.text = GC.GetDifficultName(listDiffData[nTempDifficultIdx].nLevel, false, true);

        // The bonus is formatted as a percentage with no decimals; for example, 0.25 is shown as
        // 25 %, with the exact spacing set by the culture.
        textDiffBonusEXP.text = "(" + BData.GetStrings("UI0019") + " " + BData.GetStrings("UI0059") + " " + GC.GetDifficultExp(nTempDiff, eSelectBattleMode == CC.BattleMode.eRush).ToString("P0") + ")";
        imgDiffThumb.sprite = GC.GetDifficultIcon(listDiffData[nTempDifficultIdx].eType);
        // The arrows appear only when there is an entry to move to: the left arrow from index 1
        // upward, the right arrow below the last index.
        goDiffSelectLeft.SetActive(nTempDifficultIdx > 0);
        goDiffSelectRight.SetActive(nTempDifficultIdx < listDiffData.Count - 1);
        // 우측 버튼은 나중 단계까지 해금되었는지에 따라 활성화 체크
        bool bBtnActive = false;
        if (GC.current.listClearDifficultType.Count > 0) // 빈 디비에서는 액세스 방지
        {
            CC.DifficultType lastClearedType = GC.current.listClearDifficultType[GC.current.listClearDifficultType.Count - 1];
            CC.DifficultData dData = BData.GetDifficultData(nTempDiff);
            // Compared by the enum's integer value. If the last cleared type is 2, a selected type
            // of 2 or lower passes this test, and type 3 passes the next test only when its data
            // is not marked bLast. Type 4 or higher never enables the button.
            if ((int)lastClearedType + 1 > (int)dData.eType) // 이전에 클리어했던 단계보다 선택한 단계가 좀더 높을 때
            {
                bBtnActive = true;
            }
            else if ((int)lastClearedType + 1 == (int)dData.eType && !dData.bLast) // 이전 단계에서 마지막 난이도는 클리어했지만 새 단계에서 첫 난이도를 선택했을 때
            {
                bBtnActive = true;
            }
        }
        btnDiffSelectRight.interactable = nTempDifficultIdx < listDiffData.Count && bBtnActive;
        // The lock icon appears exactly when the right button is not clickable, so together they
        // always show one of the two states.
        goDiffSelectLock.SetActive(nTempDifficultIdx < listDiffData.Count && !btnDiffSelectRight.interactable);
    }
    /// <summary>
    /// Shows the locked-difficulty message with its [V1] placeholder filled by "1,000" in rush mode
    /// and "100" otherwise. The rush figure is ten times the normal one, matching the tenfold step
    /// in ChangeDiff.
    /// </summary>
    public void WarnDiffLock()
    {
        if (eSelectBattleMode == CC.BattleMode.eRush)
        {
            SetMsg(BData.GetStrings("UI0194").Replace("[V1]", "1,000"), true, false);
        }
        else
        {
            SetMsg(BData.GetStrings("UI0194").Replace("[V1]", "100"), true, false);
        }
    }
    #endregion
}
