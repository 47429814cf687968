/*
 * Shows one store entry on the defence page and handles selecting it. InitStoreItem looks up the
 * entry's ActionStoreData by key and sets up its card, price and tooltip text. For the room and
 * monster modification keys it also calls Refresh, which counts how many unlocked recipes the
 * player can currently fulfil and shows that count. The same component can instead be set up as a
 * monster or equipment sale row through InitMonsterSale or InitEquipmentSale. OnClick toggles
 * selection: the first click registers this entry with pageDefence, shows the tooltip and sets up
 * the shared select button, and a second click clears it again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CC;

public class ScrollItemActionStore : MonoBehaviour
{
    public GameObject goAble;
    public Text txtAble;
    public ScrollItemCard itemCard;
    public Text txtPrice;

    /// <summary>
    /// Set by InitStoreItem; Refresh, uPrice and OnClick all read data.eKey, so they need
    /// InitStoreItem to have run first.
    /// </summary>
    public ActionStoreData data;
    /// <summary>
    /// Selection flag toggled by OnClick and cleared by OnUnClick; it is copied to itemCard.isClick
    /// so the card shows the same state.
    /// </summary>
    public bool isClick;

    /// <summary>
    /// Stays empty for keys that set no tooltip, such as eMonSale, and OnClick then shows no
    /// tooltip.
    /// </summary>
    private string tooltipStr = string.Empty;

    /// <summary>
    /// Recomputed from GC on every read rather than cached, so the label text and the gold check in
    /// OnClick use the price at the moment they run.
    /// </summary>
    public long uPrice => GC.GetStorePrice(data.eKey);

    /// <summary>
    /// Only eRoomModi and eMonModi change anything beyond hiding goAble; for any other key the
    /// entry just stays hidden.
    /// </summary>
    public void Refresh()
    {
        int nCount = 0;
        goAble.SetActive(false);

        // A room recipe counts only if every room key it lists is owned at least as many times as
        // dictRecipe asks for. For example, a recipe needing 2 of one key when the player owns 1
        // is not counted.
        if (data.eKey == CC.ActionStoreKey.eRoomModi)
        {
            Dictionary<CC.RoomKey, int> dictRoomCount = GC.GetCountByRoomKey();
            List<CC.RoomData> listUnlockRoom = BData.listUnlockModiRoom;

            for (int i = 0; i < listUnlockRoom.Count; i++)
            {
                if (!BData.listUnlockModiRoom.Contains(listUnlockRoom[i]))
                    continue;

                // Unique rooms are skipped when GC.CheckSpecialModiRoom reports true for their
                // key, so they add nothing to the count.
                if (listUnlockRoom[i].bUnique)
                {
                    if(GC.CheckSpecialModiRoom(listUnlockRoom[i].eRoomKey))
                        continue;
                }

                bool bFind = true;

                // A recipe with an empty listRecipe skips this loop, keeps bFind true and is
                // counted.
                for (int j = 0; j < listUnlockRoom[i].listRecipe.Count; j++)
                {
                    CC.RoomKey key = listUnlockRoom[i].listRecipe[j];

                    // The key is checked first because indexing a Dictionary with a missing key
                    // throws KeyNotFoundException.
                    if (!dictRoomCount.ContainsKey(key))
                    {
                        bFind = false;
                        break;
                    }

                    // dictRecipe must hold every key listed in listRecipe, or this lookup throws.
                    if (dictRoomCount[key] < listUnlockRoom[i].dictRecipe[key])
                    {
                        bFind = false;
                        break;
                    }
                }

                if (bFind)
                    nCount++;
            }

            // goAble is turned on even when nCount is 0, so the entry shows "0" rather than hiding
            // the counter.
            goAble.SetActive(true);
            txtAble.text = nCount.ToString("N0");
            txtPrice.text = uPrice.ToString("N0") + "G";
        }
        else if (data.eKey == CC.ActionStoreKey.eMonModi)
        {
            // Same test as the room branch, but keyed by monster sID against the player's monster
            // counts per sID, with GC.CheckSpecialModiMonster as the skip check.
            Dictionary<short, int> dictPlayerMonsterCount = GC.GetPlayerMonsterCountBySID();
            List<CC.UnitData> listUnlockUnit = BData.listUnlockModiMonster;

            for (int i = 0; i < listUnlockUnit.Count; i++)
            {
                bool bFind = BData.listUnlockModiMonster.Contains(listUnlockUnit[i]);

                if (!bFind)
                    continue;

                if (GC.CheckSpecialModiMonster(listUnlockUnit[i].sID))
                    continue;

                bFind = true;

                for (int j = 0; j < listUnlockUnit[i].listRecipe.Count; j++)
                {
                    short sID = listUnlockUnit[i].listRecipe[j];

                    if (!dictPlayerMonsterCount.ContainsKey(sID))
                    {
                        bFind = false;
                        break;
                    }

                    if (dictPlayerMonsterCount[sID] < listUnlockUnit[i].dictRecipe[sID])
                    {
                        bFind = false;
                        break;
                    }
                }

                if (bFind)
                    nCount++;
            }

            // Shows the count together with the price; this price text overwrites the one set
            // earlier in InitStoreItem.
            goAble.SetActive(true);
            txtAble.text = nCount.ToString("N0");
            txtPrice.text = uPrice.ToString("N0") + "G";
        }
    }

    /// <summary>
    /// Resets the price, selection, counter and tooltip before the per-key setup, so a reused entry
    /// keeps nothing from its previous key.
    /// </summary>
    public void InitStoreItem(ActionStoreKey eKey)
    {
        // A key without store data makes the uPrice read on the next line fail.
        data = BData.GetActionStoreData(eKey);

        txtPrice.text = uPrice.ToString("N0") + "G";
        isClick = false;
        // Must come before the switch: for the two modification keys, Refresh turns goAble back on
        // and fills it in.
        goAble.SetActive(false);
        tooltipStr = string.Empty;

        switch (eKey)
        {
            case ActionStoreKey.eEquipRemove:
                itemCard.InitSimpleCard(CardCmd.eEquipChange, BData.GetStrings("ui_equip_remove"), BData.GetAction(TaskKey.eEquipmentDealer).strName, BData.GetStrings("ui_equip_remove_desc"), ResourceMgr.GetEtcSprite("EquipmentRemove"), GC.vComposeCardSize);
                tooltipStr = BData.GetStrings("ui_equip_remove_tooltip");
                break;

            case ActionStoreKey.eEquipChange:
                itemCard.InitSimpleCard(CardCmd.eEquipChange, BData.GetStrings("ui_equip_change"), BData.GetAction(TaskKey.eEquipmentDealer).strName, BData.GetStrings("ui_equip_change_desc"), ResourceMgr.GetEtcSprite("EquipmentChange"), GC.vComposeCardSize);
                // Besides setting up the card, this key changes the defence page's sub-scene type
                // as a side effect.
                pageDefence.obj.eNowSceneTypeSub = SceneType.eMonsterEquipmentChange;
                tooltipStr = BData.GetStrings("ui_equip_change_tooltip");
                break;

            case ActionStoreKey.eEquipPack:
                itemCard.InitSimpleCard(CardCmd.eEquipPack, BData.GetStrings("ui_equip_pack"), BData.GetAction(TaskKey.eEquipmentDealer).strName, BData.GetStrings("ui_equip_pack_desc"), ResourceMgr.GetEtcSprite("EquipPack"), GC.vComposeCardSize);
                tooltipStr = BData.GetStrings("ui_equip_pack_tooltip");
                break;

            case ActionStoreKey.eRoomLvUpPack:
                itemCard.InitSimpleCard(CardCmd.eRoomLvUpPack, BData.GetStrings("ui_room_levelup"), BData.GetAction(TaskKey.eRoomDealer).strName, BData.GetStrings("ui_room_levelup_desc"), ResourceMgr.GetEtcSprite("RoomLvUp0"), GC.vLevelUpCardSize);
                tooltipStr = BData.GetStrings("ui_room_levelup_desc");
                break;

            case ActionStoreKey.eMonsterLvUpPack:
                itemCard.InitSimpleCard(CardCmd.eMonsterLvUpPack, BData.GetStrings("ui_monster_levelup"), BData.GetAction(TaskKey.eMonsterDealer).strName, BData.GetStrings("ui_monster_levelup_desc"), ResourceMgr.GetEtcSprite("MonLevelUpIcon0"), GC.vLevelUpCardSize);
                tooltipStr = BData.GetStrings("ui_monster_levelup_desc");
                break;

            case ActionStoreKey.eRoomLvUp:
                // The three room level-up keys share one title string and add the amount in
                // brackets, for example "(5)"; they differ only in that label and the sprite.
                string roomLvUp1 = BData.GetStrings("ui_room_levelup") + "(1)";
                itemCard.InitSimpleCard(CardCmd.eRoomLvUp, roomLvUp1, BData.GetAction(TaskKey.eRoomDealer).strName, BData.GetStrings("ui_room_levelup_desc"), ResourceMgr.GetEtcSprite("RoomLvUp"), GC.vLevelUpCardSize);
                tooltipStr = BData.GetStrings("ui_room_levelup_desc");
                break;

            case ActionStoreKey.eRoomLvUp5:
                string roomLvUp2 = BData.GetStrings("ui_room_levelup") + "(5)";
                itemCard.InitSimpleCard(CardCmd.eRoomLvUp, roomLvUp2, BData.GetAction(TaskKey.eRoomDealer).strName, BData.GetStrings("ui_room_levelup_desc"), ResourceMgr.GetEtcSprite("RoomLvUp2"), GC.vLevelUpCardSize);
                tooltipStr = BData.GetStrings("ui_room_levelup_desc");
                break;

            case ActionStoreKey.eRoomLvUp10:
                string roomLvUp3 = BData.GetStrings("ui_room_levelup") + "(10)";
                itemCard.InitSimpleCard(CardCmd.eRoomLvUp, roomLvUp3, BData.GetAction(TaskKey.eRoomDealer).strName, BData.GetStrings("ui_room_levelup_desc"), ResourceMgr.GetEtcSprite("RoomLvUp3"), GC.vLevelUpCardSize);
                tooltipStr = BData.GetStrings("ui_room_levelup_desc");
                break;

            case ActionStoreKey.eMonLvUp:
                string monsterLvUp1 = BData.GetStrings("ui_monster_levelup") + "(1)";
                itemCard.InitSimpleCard(CardCmd.eMonsterLvUp, monsterLvUp1, BData.GetAction(TaskKey.eMonsterDealer).strName, BData.GetStrings("ui_monster_levelup_desc"), ResourceMgr.GetEtcSprite("MonLevelUpIcon"), GC.vLevelUpCardSize);
                tooltipStr = BData.GetStrings("ui_monster_levelup_desc");
                break;

            case ActionStoreKey.eMonLvUp5:
                string monsterLvUp2 = BData.GetStrings("ui_monster_levelup") + "(5)";
                itemCard.InitSimpleCard(CardCmd.eMonsterLvUp, monsterLvUp2, BData.GetAction(TaskKey.eMonsterDealer).strName, BData.GetStrings("ui_monster_levelup_desc"), ResourceMgr.GetEtcSprite("MonLevelUpIcon2"), GC.vLevelUpCardSize);
                tooltipStr = BData.GetStrings("ui_monster_levelup_desc");
                break;

            case ActionStoreKey.eMonLvUp10:
                string monsterLvUp3 = BData.GetStrings("ui_monster_levelup") + "(10)";
                itemCard.InitSimpleCard(CardCmd.eMonsterLvUp, monsterLvUp3, BData.GetAction(TaskKey.eMonsterDealer).strName, BData.GetStrings("ui_monster_levelup_desc"), ResourceMgr.GetEtcSprite("MonLevelUpIcon3"), GC.vLevelUpCardSize);
                tooltipStr = BData.GetStrings("ui_monster_levelup_desc");
                break;

            case ActionStoreKey.eEgg:
                // The card title and description come from egg entry 1.
                itemCard.InitSimpleCard(CardCmd.eEgg, BData.GetEgg(1).strName, BData.GetAction(TaskKey.eMonsterDealer).strName, BData.GetEgg(1).strDesc, ResourceMgr.GetEtcSprite("MonsterDeck"), GC.vBuildDeckCardSize);
                tooltipStr = BData.GetStrings("UI0233");
                break;

            case ActionStoreKey.eMonCompose:
                itemCard.InitSimpleCard(CardCmd.eMonCompose, BData.GetStrings("UI0144"), BData.GetAction(TaskKey.eMonsterDealer).strName, BData.GetStrings("UI0146"), ResourceMgr.GetEtcSprite("MonCompose"), GC.vComposeCardSize);
                tooltipStr = BData.GetStrings("UI0239");
                break;

            case ActionStoreKey.eMWCompose:
                itemCard.InitSimpleCard(CardCmd.eMWCompose, BData.GetStrings("UI0152"), BData.GetAction(TaskKey.eMonsterDealer).strName, BData.GetStrings("UI0154"), ResourceMgr.GetEtcSprite("MWLevelUpIcon"), GC.vComposeCardSize);
                tooltipStr = BData.GetStrings("UI0234");
                break;

            case ActionStoreKey.eBuildPack:
                itemCard.InitSimpleCard(CardCmd.eBuildDeck, BData.GetStrings("UI0177"), BData.GetAction(TaskKey.eRoomDealer).strName, BData.GetStrings("UI0178"), ResourceMgr.GetEtcSprite("BuildDeck"), GC.vBuildDeckCardSize);
                tooltipStr = BData.GetStrings("UI0238");
                break;

            case ActionStoreKey.eRoomModi:
                // Refresh runs before the card is set up, so the recipe count and price are
                // already shown when the card appears.
                Refresh();
                itemCard.InitSimpleCard(CardCmd.eRoomModi, BData.GetStrings("UI0185"), BData.GetAction(TaskKey.eRoomDealer).strName, BData.GetStrings("UI0187"), ResourceMgr.GetEtcSprite("RoomModi"), GC.vBuildDeckCardSize);
                tooltipStr = BData.GetStrings("UI0235");
                break;

            case ActionStoreKey.eMonModi:
                Refresh();
                itemCard.InitSimpleCard(CardCmd.eMonModi, BData.GetStrings("UI0219"), BData.GetAction(TaskKey.eMonsterDealer).strName, BData.GetStrings("UI0221"), ResourceMgr.GetEtcSprite("MonSpecialModi"), GC.vComposeCardSize);
                tooltipStr = BData.GetStrings("UI0236");
                break;

            case ActionStoreKey.eMonSale:
                // No tooltip is set for this key, so tooltipStr stays empty.
                itemCard.InitSimpleCard(CardCmd.eMonSale, BData.GetStrings("UI0328"), BData.GetAction(TaskKey.eMonsterDealer).strName, BData.GetStrings("UI0330"), ResourceMgr.GetEtcSprite("MonSale"), GC.vComposeCardSize);
                break;

            case ActionStoreKey.eRoomComponent:
                itemCard.InitSimpleCard(CardCmd.eRoomComponentPack, BData.GetStrings("ui_room_component_pack"), BData.GetAction(TaskKey.eRoomDealer).strName, BData.GetStrings("ui_room_component_desc"), ResourceMgr.GetEtcSprite("RoomComponentPack"), GC.vLevelUpCardSize);
                tooltipStr = BData.GetStrings("ui_room_component_pack_desc");
                break;
        }

        // The entry is made visible only after everything above is set.
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Sets this entry up as a sale row for one monster. The price comes from
    /// GC.GetMonsterSalePrice rather than uPrice, and data is not changed here.
    /// </summary>
    public void InitMonsterSale(PlayerMonsterData data, FilterMgr mgrFilter = null)
    {
        goAble.SetActive(false);
        itemCard.InitUnitCard(CardCmd.eMonSaleItem, data, null, false, 0,0,0,0, -1, 0.8f, null, null,null,false,false,false,true, mgrFilter);
        txtPrice.text = GC.GetMonsterSalePrice(data).ToString("N0") + "G";
        gameObject.SetActive(true);
    }

    public void InitEquipmentSale(PlayerMonsterData data)
    {
        goAble.SetActive(false);
        itemCard.InitUnitCard(CardCmd.eEquipSaleItem, data, null, false, 0,0,0,0, -1, 0.8f, null, null, null, false, false, false, true);
        // Prices only the first element of listNewEquipment, so the list must hold at least one
        // item.
        txtPrice.text = GC.GetEquipmentSalePrice(data.listNewEquipment[0]).ToString("N0") + "G";
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Toggles selection. A second click hides the shared select button and deselects this entry. A
    /// first click swaps the tooltip, deselects every other card, registers this entry and sets the
    /// button's label and whether it can be pressed.
    /// </summary>
    public void OnClick()
    {
        UIMgr.PlaySoundOneShot("click");
        if (isClick)
        {
            pageDefence.obj.btnActionStoreSelect.gameObject.SetActive(false);
            OnUnClick();
            return;
        }

        if (GC.tooltipScroll != null)
        {
            // Hides GC's scroll tooltip before the simple tooltip is shown, so the two are not
            // open together.
            GC.tooltipScroll.gameObject.SetActive(false);
        }

        // Trim() means a tooltip made only of whitespace is treated as empty.
        if (tooltipStr.Trim().Length > 0)
        {
            GC.SetSimpleTooltip(BData.GetStrings("UI0237"), tooltipStr, itemCard.GetComponent<RectTransform>(), pageDefence.obj.rtTopBoard);
        }

        // Clears the other cards' selection before this entry is registered, so only one store
        // item is selected.
        pageDefence.obj.AllCardUnClick();
        pageDefence.obj.SetSelectItem(CC.ItemType.eStoreItem, this);

        pageDefence.obj.btnActionStoreSelect.gameObject.SetActive(true);

        // These six keys show one button label and every other key shows another.
        if (data.eKey == ActionStoreKey.eMonModi || data.eKey == ActionStoreKey.eRoomModi || data.eKey == ActionStoreKey.eMonSale || data.eKey == ActionStoreKey.eEquipRemove || data.eKey == ActionStoreKey.eMonsterLvUpPack  || data.eKey == ActionStoreKey.eRoomLvUpPack)
        {
            pageDefence.obj.txtActionStoreSelect.text = BData.GetStrings("UI0299");
        }
        else
        {
            pageDefence.obj.txtActionStoreSelect.text = BData.GetStrings("UI0064");
        }

        // The modification and sale keys always enable the button; any other key needs enough
        // gold. For example, with a price of 500 and GC.nRefGold at 300, the button is disabled.
        if (data.eKey == ActionStoreKey.eMonModi || data.eKey == ActionStoreKey.eRoomModi || data.eKey == ActionStoreKey.eMonSale || GC.nRefGold >= uPrice)
        {
            pageDefence.obj.btnActionStoreSelect.interactable = true;
        }
        else
        {
            pageDefence.obj.btnActionStoreSelect.interactable = false;
        }

        isClick = true;
        itemCard.isClick = isClick;
    }

    /// <summary>
    /// Clears both this entry's flag and the card's own flag; it does not hide the select button,
    /// which OnClick does itself when it deselects.
    /// </summary>
    public void OnUnClick()
    {
        isClick = false;

        if (itemCard.isClick)
        {
            itemCard.isClick = false;
        }
    }
}
