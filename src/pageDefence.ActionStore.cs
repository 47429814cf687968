/*
 * Runs several screens of one partial UI class: the end of a boss battle, the action store and the
 * screens its items open, the swap of equipment between two monsters, the paid reroll and removal
 * of unit skills, hero upgrade cards and the choice of an action-tree card. BuyStoreItem checks
 * the price, raises a purchase counter for the bought key, takes the gold, saves and then calls
 * LoadActionCardStore, which uses several of those counters as random seeds, so the counter must
 * rise before the screen opens. The equipment swap keeps up to two picked monsters in
 * dataEquipChangeMonster; the Select/Remove methods change that list and InitEquipmentChangeUI
 * redraws from it before ChangeUnitEquipment swaps the gear. The skill screen gathers picked slots
 * in listSeleCngItem and listSeleRemoveItem and prices them by their combined count.
 * ChangeSkillAni then rerolls and removes skills and rebuilds the screen through
 * InitUnitSkillChangeUI.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class pageDefence : UIMgr
{
    /// <summary>
    /// Coroutine that records the cleared boss, advances the boss counter, fills the end panel and
    /// plays a fade, spin and grow on a black image lasting fFadeIn seconds. After a half-second
    /// hold it reloads the defence scene.
    /// </summary>
    private IEnumerator EndBossBattle(float fFadeIn)
    {
        // Read before the increment below, so the banner shows the boss just beaten: nBossBattle 2
        // shows "3".
        int nBossCnt = GC.nBossBattle;
        
        // A failure while updating the clear list is only logged, so the battle still ends and the
        // scene still changes.
        try
        {
            // The Contains check keeps each boss index in the list at most once, even if this runs
            // twice.
            if(false == GC.current.listClearBossBattle.Contains(GC.nBossBattle))
                GC.current.listClearBossBattle.Add(GC.nBossBattle);
            
        }
        catch(Exception e)
        {
            UnityEngine.Debug.Log(e.ToString());
        }

        // Raised only after the old value is recorded, so the clear list and the banner both use
        // the boss just fought.
        GC.nBossBattle++;

        GPGSMgr.single.CheckAchievement();

        GC.SetActionTree(true);

        txtGoddess.gameObject.SetActive(false);
        textBossEndScore.gameObject.SetActive(false);

        // The next-world panel appears only when a world key is set; with eNone it is hidden.
        if(GC.current.eNowWorld != CC.WorldKey.eNone)
        {
            goBossEndNextWorld.SetActive(true);

            // "[V1]" becomes the world name in yellow rich-text tags, and the world description
            // follows on a new line.
            textBossEndNextWrold.text = BData.GetStrings("ui_move_world").Replace("[V1]", "<color=yellow>" + BData.GetWorld(GC.current.eNowWorld).strName + "</color>") + "\n" + GC.GetWorldDesc(GC.current.eNowWorld);
            imgBossEndNextWorld.sprite = BData.GetWorld(GC.current.eNowWorld).sprite;

        }            
        else    
            goBossEndNextWorld.SetActive(false);
        
        // 원래 animator이용하려 했었으나 다른 곳에서 Animation Script를 사용하고 있어서 불가능함
        txtTempBossEnd.text = BData.GetStrings("UI0097").Replace("[1]", (nBossCnt + 1).ToString());
        // fTimer counts unscaled seconds up to fFadeIn; fRate is its eased value and drives alpha,
        // rotation and scale together.
        float fTimer = 0.0f;
        float fRate = 0.0f;         // Easing값
        Color clTemp = imgTempBossEndBlack.color;
        // The image starts fully opaque; alpha is set to 1 - fRate on each frame.
        clTemp.a = 1.0f;

        // Extra scale added at full rate, so the image ends at 1.5 times its size when fRate is 1.
        Vector2 vBigSize = new Vector2(0.5f, 0.5f);     // bigger scale. 
        while (true)
        {
            // Unscaled time keeps the animation running even if Time.timeScale is 0. Min stops
            // fTimer exactly at fFadeIn, which the equality test below needs.
            fTimer = Mathf.Min(fTimer + Time.unscaledDeltaTime, fFadeIn);
            fRate = Easing.Quintic.In(fTimer);

            clTemp.a = 1.0f - fRate;
            imgTempBossEndBlack.color = clTemp;
            imgTempBossEndBlack.rectTransform.localRotation = Quaternion.Euler(0.0f, 0.0f, 360.0f * fRate);
            imgTempBossEndBlack.rectTransform.localScale = Vector2.one + vBigSize * fRate;

            // Exact float equality works because Min returns fFadeIn itself once reached; with
            // fFadeIn 0 or below the loop ends on its first pass.
            if (fTimer == fFadeIn)
            {
                break;
            }
            yield return null;
        }

        // Short hold on the final frame before the scene change begins.
        yield return new WaitForSeconds(0.5f);

        UIMgr.ChangeScene("2_Defence", 1.0f, 2.0f, Color.black);

        yield break;
    }

    /// <summary>
    /// Opens a yes/no dialog whose command is strSkipCmd. Defaults fill in only when the fields are
    /// empty, so a message or command set earlier is kept.
    /// </summary>
    public void SkipCardSelect()
    {
        UIMgr.PlaySoundOneShot("click");
        
        if(strSkipMsg == string.Empty)  strSkipMsg = BData.GetStrings("UI0176");
        if (strSkipCmd == string.Empty) strSkipCmd = "SkipRewardSelect";
        
			if (bSkipDungeon)
            {
                // The placeholders are replaced in the stored field itself, so a later call finds
                // no "[V1]"/"[V2]" left. "N0" adds group separators, e.g. 12000 becomes "12,000"
                // in an English culture.
                strSkipMsg = strSkipMsg.Replace("[V1]", BData.GetAction(CC.TaskKey.eDungeon).strName).Replace("[V2]", GC.nAPDungeon.ToString("N0"));
            }
            UIMgr.SetYesOrNo(strSkipCmd, strSkipMsg);
    }

    /// <summary>
    /// Buys the selected store card (objSeleItem must be a ScrollItemActionStore) and opens its
    /// screen. Affordability is checked against GC.nRefGold, while the cost is taken from GC.nGold.
    /// </summary>
    public void BuyStoreItem()
    {
        ScrollItemActionStore item = (ScrollItemActionStore)objSeleItem;

        //판매 가격
        long nSalePrice = item.uPrice;

        // These four keys are free whatever uPrice holds, so they pass the gold check even with no
        // gold.
        if (item.data.eKey == CC.ActionStoreKey.eRoomModi || 
            item.data.eKey == CC.ActionStoreKey.eMonModi ||
            item.data.eKey == CC.ActionStoreKey.eMonSale ||
            item.data.eKey == CC.ActionStoreKey.eEquipRemove)
        {
            nSalePrice = 0;
        }

        // Too little gold returns quietly: no counter, sound, save or screen change.
        if (GC.nRefGold < nSalePrice)
        {
            return;
        }

        // An equipment swap needs at least one monster, the main one included, with unlocked
        // equipment. Without it the purchase ends with a message before any gold or counter
        // changes.
        if (item.data.eKey == CC.ActionStoreKey.eEquipChange)
        {
            List<CC.PlayerMonsterData> listMon = new List<CC.PlayerMonsterData>();
            listMon.Add(GC.current.dataMW);
            listMon.AddRange(GC.GetPlayerMonsterList(true));

            bool bCanEquipChange = false;
            for(int n = 0; n < listMon.Count; ++n)
            {
                if(listMon[n].listNewEquipment.Count > 0)
                {
                    bCanEquipChange = true;
                    break;
                }
            }

            if(false == bCanEquipChange)
            {
                UIMgr.SetMsg(BData.GetStrings("ui_anyone_no_equip"), true);
                return;
            }
        }

        

        // Raises the purchase counter for the bought kind and plays the gold sound. Level-up
        // variants add 1, 5 or 10 to one shared counter. Keys with no case here, such as the free
        // ones and the two pack menus, change no counter and play no sound.
        switch (item.data.eKey)
        {
            case CC.ActionStoreKey.eEquipChange:
                {
                    GC.AddInt(CC.ValueKey.eStoreBuyEquipChange, 1);
                    UIMgr.PlaySoundOneShot("gold");
                }
                break;
            case CC.ActionStoreKey.eEquipPack:
                {
                    GC.AddInt(CC.ValueKey.eStoreBuyEquipPack, 1);
                    UIMgr.PlaySoundOneShot("gold");
                }
                break;
            case CC.ActionStoreKey.eRoomLvUp10:
                {
                    GC.AddInt(CC.ValueKey.eStoreBuyRoomLvUp, 10);
                    UIMgr.PlaySoundOneShot("gold");
                }
                break;
            case CC.ActionStoreKey.eRoomLvUp5:
                {
                    GC.AddInt(CC.ValueKey.eStoreBuyRoomLvUp, 5);
                    UIMgr.PlaySoundOneShot("gold");
                }
                break;
            case CC.ActionStoreKey.eRoomLvUp:
                {
                    GC.AddInt(CC.ValueKey.eStoreBuyRoomLvUp, 1);
                    UIMgr.PlaySoundOneShot("gold");
                }
                break;
            case CC.ActionStoreKey.eMonLvUp10:
                {
                    GC.AddInt(CC.ValueKey.eStoreBuyMonLvUp, 10);
                    UIMgr.PlaySoundOneShot("gold");
                }
                break;
            case CC.ActionStoreKey.eMonLvUp5:
                {
                    GC.AddInt(CC.ValueKey.eStoreBuyMonLvUp, 5);
                    UIMgr.PlaySoundOneShot("gold");
                }
                break;
            case CC.ActionStoreKey.eMonLvUp:
                {
                    GC.AddInt(CC.ValueKey.eStoreBuyMonLvUp, 1);
                    UIMgr.PlaySoundOneShot("gold");
                }
                break;
            case CC.ActionStoreKey.eBuildPack:
                {
                    GC.AddInt(CC.ValueKey.eStoreBuyBuild, 1);
                    UIMgr.PlaySoundOneShot("gold");
                }
                break;
            case CC.ActionStoreKey.eEgg:
                {
                    GC.AddInt(CC.ValueKey.eStoreBuyEgg, 1);
                    // Buying an egg also marks the no-culture survival quest as failed.
                    GC.SetQuestFail(CC.QuestType.eNoCultureSurvival);
                    UIMgr.PlaySoundOneShot("gold");
                }
                break;
            case CC.ActionStoreKey.eMonCompose:
                {
                    GC.AddInt(CC.ValueKey.eStoreBuyMonCompose, 1);
                    UIMgr.PlaySoundOneShot("gold");
                }
                break;
            case CC.ActionStoreKey.eMWCompose:
                {
                    GC.AddInt(CC.ValueKey.eStoreBuyMWCompose, 1);
                    UIMgr.PlaySoundOneShot("gold");
                }
                break;
            case CC.ActionStoreKey.eRoomComponent:
                {
                    GC.AddInt(CC.ValueKey.eStoreBuyRoomComponent, 1);
                    UIMgr.PlaySoundOneShot("gold");
                }
                break;
        }


        // Stored before LoadActionCardStore runs; the refresh test after it reads this value to
        // leave the pack submenu on screen.
        GC.current.eLastActionStoreItem = item.data.eKey;


        //재화소모
        GC.nGold -= nSalePrice;

        // Saved after the gold is taken and before the item's screen opens. For the room and
        // monster level-up packs the store list is then left as LoadActionCardStore set it; for
        // any other key the full list is rebuilt.
        SaveData();

        //해당 아이템 사용
        LoadActionCardStore(item.data.eKey);

        //룸레벨업 묶음, 몬스터 레벨업 묶음 구매시에는 리스트 리프래시 하지 않음.
        if (GC.current.eLastActionStoreItem != CC.ActionStoreKey.eRoomLvUpPack &&
            GC.current.eLastActionStoreItem != CC.ActionStoreKey.eMonsterLvUpPack)
            InitStoreList(GC.eBattleType);
    }

    /// <summary>
    /// Back button of a pack submenu: rebuilds the full store for the current battle type and shows
    /// the dealer screen again.
    /// </summary>
    public void BackActionStore()
    {
        InitStoreList(GC.eBattleType);
        SettingUI(CC.UIActionType.eActionDealer, true);
    }

    /// <summary>
    /// Opens the screen for a store key. The two pack keys list their 1/5/10 variants inside the
    /// store; the other keys open a card selector, a card list, a sale screen, a compose screen or
    /// a modifier list.
    /// </summary>
    public void LoadActionCardStore(CC.ActionStoreKey eKey)
    {
        //sub씬초기화
        eNowSceneTypeSub = CC.SceneType.eNone;

        // Filled only by the two pack cases; the others ignore it.
        List<CC.ActionStoreKey> listItem = new List<CC.ActionStoreKey>();

        // Hidden by default; only the pack submenus show it again.
        btnActionStoreBack.gameObject.SetActive(false);

        switch (eKey)
        {
            // Shows only the three room level-up variants. Next and BackRush are hidden, so Back
            // is the only way out of the submenu.
            case CC.ActionStoreKey.eRoomLvUpPack:
                {
                    listItem.Add(CC.ActionStoreKey.eRoomLvUp);
                    listItem.Add(CC.ActionStoreKey.eRoomLvUp5);
                    listItem.Add(CC.ActionStoreKey.eRoomLvUp10);

                    InitStoreList(CC.TaskKey.eNone, listItem);
                    SettingUI(CC.UIActionType.eActionDealer, true);
                    btnActionStoreBack.gameObject.SetActive(true);
                    btnActionStoreNext.gameObject.SetActive(false);
                    btnActionStoreBackRush.gameObject.SetActive(false);
                }
                break;
            case CC.ActionStoreKey.eMonsterLvUpPack:
                {
                    listItem.Add(CC.ActionStoreKey.eMonLvUp);
                    listItem.Add(CC.ActionStoreKey.eMonLvUp5);
                    listItem.Add(CC.ActionStoreKey.eMonLvUp10);

                    InitStoreList(CC.TaskKey.eNone, listItem);
                    SettingUI(CC.UIActionType.eActionDealer, true);
                    btnActionStoreBack.gameObject.SetActive(true);
                    btnActionStoreNext.gameObject.SetActive(false);
                    btnActionStoreBackRush.gameObject.SetActive(false);
                }
                break;
            case CC.ActionStoreKey.eEquipRemove:
                {
                    UIMgr.PlaySoundOneShot("click");
                    SettingUI(CC.UIActionType.eEquipmentSale, true);
                }
                break;
            case CC.ActionStoreKey.eEquipChange:
                {
                    SettingUI(CC.UIActionType.eEquipmentChange, true);
                }
                break;
            case CC.ActionStoreKey.eEquipPack:
                {
                    // Seeds with the purchase count, so the same count always gives the same roll
                    // and each purchase gives a new one.
                    GC.SetRandomSeed(CC.RandomKey.eActionStoreEquip, GC.GetInt(CC.ValueKey.eStoreBuyEquipPack)); 
                    // Puts the equipment pick at the front of the selector queue, ahead of any
                    // picks already waiting; on an empty list Add and Insert(0) give the same
                    // result.
                    if (GC.listCardSelector.Count == 0)
                    {
                        GC.listCardSelector.Add("eEquipment,3");
                    }
                    else
                    {
                        GC.listCardSelector.Insert(0, "eEquipment,3");
                    }
                    SettingUI(CC.UIActionType.eCardSelector, true);
                }
                break;
            case CC.ActionStoreKey.eRoomLvUp:
                {
                    // The card list command picks how many levels the chosen room gains; the same
                    // pattern repeats below for 5 and 10 and for monsters.
                    SettingUI(CC.UIActionType.eViewCardList, true);
                    InitPlayerCardList(CC.CardCmd.eRoomLvUpItem);
                    SetTopDesc(true, BData.GetStrings("ui_room_lvup_desc"));
                }
                break;
            case CC.ActionStoreKey.eRoomLvUp5:
                {
                    SettingUI(CC.UIActionType.eViewCardList, true);
                    InitPlayerCardList(CC.CardCmd.eRoomLvUpItem5);
                    SetTopDesc(true, BData.GetStrings("ui_room_lvup_desc"));
                }
                break;
            case CC.ActionStoreKey.eRoomLvUp10:
                {
                    SettingUI(CC.UIActionType.eViewCardList, true);
                    InitPlayerCardList(CC.CardCmd.eRoomLvUpItem10);
                    SetTopDesc(true, BData.GetStrings("ui_room_lvup_desc"));
                }
                break;
            case CC.ActionStoreKey.eMonLvUp:
                {
                    SettingUI(CC.UIActionType.eViewCardList, true);
                    InitPlayerCardList(CC.CardCmd.eMonsterLvUpItem);
                    SetTopDesc(true, BData.GetStrings("ui_mon_lvup_desc"));
                }
                break;
            case CC.ActionStoreKey.eMonLvUp5:
                {
                    SettingUI(CC.UIActionType.eViewCardList, true);
                    InitPlayerCardList(CC.CardCmd.eMonsterLvUpItem5);
                    SetTopDesc(true, BData.GetStrings("ui_mon_lvup_desc"));
                }
                break;
            case CC.ActionStoreKey.eMonLvUp10:
                {
                    SettingUI(CC.UIActionType.eViewCardList, true);
                    InitPlayerCardList(CC.CardCmd.eMonsterLvUpItem10);
                    SetTopDesc(true, BData.GetStrings("ui_mon_lvup_desc"));
                }
                break;
            case CC.ActionStoreKey.eMonSale:
                {
                    UIMgr.PlaySoundOneShot("click");
                    SettingUI(CC.UIActionType.eMonsterSale, true);
                }
                break;
            case CC.ActionStoreKey.eMonModi:
                {
                    UIMgr.PlaySoundOneShot("click");
                    RefreshMonsterSpecialModiList();
                }
                break;
            case CC.ActionStoreKey.eRoomModi:
                {
                    UIMgr.PlaySoundOneShot("click");
                    RefreshRoomSpecialModiList();
                }
                break;
            case CC.ActionStoreKey.eBuildPack:
                {
                    GC.SetRandomSeed(CC.RandomKey.eActionStoreBuildPack, GC.GetInt(CC.ValueKey.eStoreBuyBuild));
                    // Unlike the equipment pack and egg, the building pick goes to the end of the
                    // queue, after picks already waiting.
                    GC.listCardSelector.Add("eRoom,3");
                    SettingUI(CC.UIActionType.eCardSelector, true);
                }
                break;
            case CC.ActionStoreKey.eEgg:
                {
                    // Seeded from the egg counter that BuyStoreItem raised just before this call.
                    GC.SetRandomSeed(CC.RandomKey.eActionStoreEgg, GC.GetInt(CC.ValueKey.eStoreBuyEgg)); 
                    if (GC.listCardSelector.Count == 0)
                    {
                        GC.listCardSelector.Add("eCulture,3");
                    }
                    else
                    {
                        GC.listCardSelector.Insert(0, "eCulture,3");
                    }
                    SettingUI(CC.UIActionType.eCardSelector, true);
                }
                break;
            case CC.ActionStoreKey.eMonCompose:
                {
                    // Starts each compose with no chosen monsters. If the compose-finished flag is
                    // set, the monster set screen opens instead.
                    listComposeMon.Clear();

                    if(true == GC.current.bFinishMonsterCompose)
                        SettingUI(CC.UIActionType.eMonsterSet, true);
                    else
                        SettingUI(CC.UIActionType.eMonsterCompose, true);
                }
                break;
            case CC.ActionStoreKey.eMWCompose:
                {
                    // Cleared first, so "[V1]" below always shows 0 chosen of the 2 needed.
                    listComposeMon.Clear();

                    SettingUI(CC.UIActionType.eCompareAndList, true);
                    InitCompareList(CC.CardCmd.eUnitDetail, GC.current.dataMW, CC.CardCmd.eMWComposeItem);
                    SetTopDesc(true,
                        BData.GetStrings("UI0155")
                            .Replace("[V1]", listComposeMon.Count.ToString())
                            .Replace("[V2]", 2 + string.Empty));
                }
                break;

            case CC.ActionStoreKey.eRoomComponent:
                {
                    // Seeded from the room component counter, then the pick is added to the end of
                    // the queue.
                    GC.SetRandomSeed(CC.RandomKey.eActionStoreRoomComponent, GC.GetInt(CC.ValueKey.eStoreBuyRoomComponent)); 
                    GC.listCardSelector.Add("eRoomComponentPack,3");
                    SettingUI(CC.UIActionType.eCardSelector, true);
                }
                break;
        }
    }

    /// <summary>
    /// Redraws the equipment swap screen: the picked monsters in two fixed slots and the rest in a
    /// paged list. dataTooltip opens the tooltip of a matching picked card; bMovePage with
    /// bLastToolTip pages to the last pick.
    /// </summary>
    public void InitEquipmentChangeUI(CC.PlayerMonsterData dataTooltip = null, bool bMovePage = false, bool bLastToolTip = false)
    {
        // All list cards and both slots are hidden first; only the cards set up below appear
        // again.
        for (int i = 0; i < listEquipChangeList.Count; i++)
        {
            listEquipChangeList[i].gameObject.SetActive(false);
        }
        itemEquipChangeFirst.gameObject.SetActive(false);
        itemEquipChangeSecond.gameObject.SetActive(false);
        EquipChangeIcon.SetActive(false);

        int nCurIdx = -1;

        List <CC.PlayerMonsterData> listPlayerMonster = new List<CC.PlayerMonsterData>();
        // objItems keeps the monster list between calls; the list shown is a copy of it, sorted by
        // mgrSortEquipmentChange.
        if (mgrSortEquipmentChange.objItems == null)
        {
            listPlayerMonster.AddRange(GC.GetPlayerMonsterList(true));
            mgrSortEquipmentChange.objItems = listPlayerMonster;
        }

        listPlayerMonster.AddRange((List <CC.PlayerMonsterData>)mgrSortEquipmentChange.objItems);
        mgrSortEquipmentChange.Sort(listPlayerMonster);
        // The main unit goes first unless it is already picked.
        if (false == dataEquipChangeMonster.Contains(GC.current.dataMW))
        {
            listPlayerMonster.Insert(0, GC.current.dataMW);
        }

        // Each filled slot takes one place from the page: with nOnPageCount 10 and two picks, 8
        // list cards fit.
        int nSame = 0;
        
        if (dataEquipChangeMonster.Count >= 1)
        {
            // Index taken before removal; with bLastToolTip it becomes the page position. A second
            // pick overwrites it.
            nCurIdx = listPlayerMonster.IndexOf(dataEquipChangeMonster[0]);

            itemEquipChangeFirst.InitUnitCard(CC.CardCmd.eUnitDetail, dataEquipChangeMonster[0], null, false, 0, 0, 0, 0, -1.0f, 0.8f, null, null, null, true);
            if(bMovePage) itemEquipChangeFirst.ShowTooltip();
            if(dataTooltip == dataEquipChangeMonster[0]) itemEquipChangeFirst.ShowTooltip();

            // Picked monsters leave the list so they don't also appear among the list cards.
            listPlayerMonster.Remove(dataEquipChangeMonster[0]);

            nSame++;
        }        
        if (dataEquipChangeMonster.Count >= 2)
        {
            nCurIdx = listPlayerMonster.IndexOf(dataEquipChangeMonster[1]);

            itemEquipChangeSecond.InitUnitCard(CC.CardCmd.eUnitDetail, dataEquipChangeMonster[1], null, false, 0, 0, 0, 0, -1.0f, 0.8f, null, null, null, true);
            if(bMovePage) itemEquipChangeSecond.ShowTooltip();
            EquipChangeIcon.SetActive(true);
            if(dataTooltip == dataEquipChangeMonster[1]) itemEquipChangeSecond.ShowTooltip();

            listPlayerMonster.Remove(dataEquipChangeMonster[1]);

            nSame++;
        }

        // -1 unless a page move is asked for. Without bLastToolTip, the pager's last monster
        // decides the page; IndexOf gives -1 if it is no longer listed.
        int nPos = -1;
        if(bMovePage)
        {
            if(bLastToolTip)                nPos = nCurIdx;
            else if(null != mgrPageEquipmentChange.dataMonsterLast)
                nPos = listPlayerMonster.IndexOf(mgrPageEquipmentChange.dataMonsterLast);
        }

        mgrPageEquipmentChange.RefreshPage(listPlayerMonster.Count, GC.option.nOnPageCount - nSame, nPos);
        List<CC.PlayerMonsterData> listPaged = mgrPageEquipmentChange.Paging(listPlayerMonster);

        for (int i = 0; i < listPaged.Count; i++)
        {
            // One card is set up through itemEquipChange for each monster on the current page.
            itemEquipChange.InitUnitCard(CC.CardCmd.eEquipChangeItem, listPaged[i], null, false, 0, 0, 0, 0, -1.0f, 0.8f);
        }

        // The list panel shrinks as slots fill: 1280 wide at x 0 with no picks, 1000 at x 140 with
        // one, 780 at x 250 with two.
        if (itemEquipChangeSecond.gameObject.activeSelf == true)
        {
            rtEquipChangeList.sizeDelta = new Vector2(780.0f, rtEquipChangeList.sizeDelta.y);
            rtEquipChangeList.anchoredPosition = new Vector2(250.0f, rtEquipChangeList.anchoredPosition.y);
        }
        else if (itemEquipChangeFirst.gameObject.activeSelf == true)
        {
            rtEquipChangeList.sizeDelta = new Vector2(1000.0f, rtEquipChangeList.sizeDelta.y);
            rtEquipChangeList.anchoredPosition = new Vector2(140.0f, rtEquipChangeList.anchoredPosition.y);
        }
        else
        {
            rtEquipChangeList.sizeDelta = new Vector2(1280.0f, rtEquipChangeList.sizeDelta.y);
            rtEquipChangeList.anchoredPosition = new Vector2(0.0f, rtEquipChangeList.anchoredPosition.y);
        }


        // The swap confirm shows only when both slots are filled.
        goEquipChangeSelect.SetActive(dataEquipChangeMonster.Count == 2);

        eNowSceneTypeSub = CC.SceneType.eNone;
    }

    /// <summary>
    /// Adds a monster to the swap picks. It returns false with two already picked; an already
    /// picked monster is not added again, but the screen still redraws and true is returned.
    /// </summary>
    public bool SelectEquipmentChangeUnit(CC.PlayerMonsterData data)
    {
        if(dataEquipChangeMonster.Count >= 2)   return false;

        if (false == dataEquipChangeMonster.Contains(data))
        {
            dataEquipChangeMonster.Add(data);
        }

        InitEquipmentChangeUI(data, true, true);
		return true;
    }

    /// <summary>
    /// Removing a pick redraws with page move on and no tooltip.
    /// </summary>
    public void RemoveEquipmentChangeUnit(ScrollItemCard item)
    {
        UIMgr.PlaySoundOneShot("click");
        dataEquipChangeMonster.Remove(item.dataPlayerMonster);

        InitEquipmentChangeUI(null, true, false);
    }

    /// <summary>
    /// Swaps equipment between the two picks and sets up before/after cards for the swap animation.
    /// It needs two picks, and at least one of them must have unlocked equipment.
    /// </summary>
    public void ChangeUnitEquipment()
    {
        if (dataEquipChangeMonster.Count < 2)
        {
            return;
        }

        //잠금해제된 장비가 없을 경우 바꾸지 않는다.
        if (dataEquipChangeMonster[0].listNewEquipment.Count == 0 && dataEquipChangeMonster[1].listNewEquipment.Count == 0)
        {
            UIMgr.SetMsg(BData.GetStrings("ui_anyone_no_equip"), true);
            return;
        }

        // Copies taken before the swap keep the old equipment, so the "before" cards show the
        // state prior to the exchange.
        CC.PlayerMonsterData dataFirst = dataEquipChangeMonster[0].copy;
        CC.PlayerMonsterData dataSecond = dataEquipChangeMonster[1].copy;
        GC.ChangeEquipmentUnit(dataEquipChangeMonster[0], dataEquipChangeMonster[1]);

        // NextShowCard is read once for each card; up to six cards are set up in this order: old
        // first, old second, new first, new second, then the old equipment cards.
        ScrollItemCard first_unit_prev = NextShowCard;
        first_unit_prev.InitUnitCard(CC.CardCmd.eUnitDetail, dataFirst, null, false, 0, 0, 0, 0, -1.0f, 1.0f);

        ScrollItemCard second_unit_prev = NextShowCard;
        second_unit_prev.InitUnitCard(CC.CardCmd.eUnitDetail, dataSecond, null, false, 0, 0, 0, 0, -1.0f, 1.0f);

        ScrollItemCard first_unit = NextShowCard;
        first_unit.InitUnitCard(CC.CardCmd.eUnitDetail, dataEquipChangeMonster[0], null, false, 0, 0, 0, 0, -1.0f, 1.0f);

        ScrollItemCard second_unit = NextShowCard;
        second_unit.InitUnitCard(CC.CardCmd.eUnitDetail, dataEquipChangeMonster[1], null, false, 0, 0, 0, 0, -1.0f, 1.0f);

        ScrollItemCard first_equip_prev = null;
        ScrollItemCard second_equip_prev = null;

        // An equipment card exists only if that unit had equipment before the swap; otherwise null
        // goes to the animation for that side.
        if (dataFirst.listNewEquipment.Count > 0)
        {
            first_equip_prev = NextShowCard;
            first_equip_prev.InitEquipmentCard(CC.CardCmd.eEquipmentDetail, dataFirst.listNewEquipment[0]);
        }
        
        if (dataSecond.listNewEquipment.Count > 0)
        {
            second_equip_prev = NextShowCard;
            second_equip_prev.InitEquipmentCard(CC.CardCmd.eEquipmentDetail, dataSecond.listNewEquipment[0]);
        }

        // If either unit has uID 0, MWUnit stats are recomputed and the top bar is flagged for
        // refresh.
        if(dataFirst.uID == 0 || dataSecond.uID == 0)   {
            if(MWUnit != null)  {
                MWUnit.GetStat();
                bRefreshTopbar = true;
            }
        }

		
		eNowSceneTypeSub = CC.SceneType.eNone;
       
        // The animation coroutine gets the before/after transforms for each side; NextScene is
        // called right away and does not wait for it.
        StartCoroutine(ChangeEquipment(first_unit_prev.rtTransform, first_unit_prev.imgMonEquipment, first_equip_prev != null ? first_equip_prev.rtTransform : null, first_unit.rtTransform, first_unit.imgMonEquipment, second_unit_prev.rtTransform, second_unit_prev.imgMonEquipment, second_equip_prev != null ? second_equip_prev.rtTransform : null, second_unit.rtTransform, second_unit.imgMonEquipment));

        NextScene(true);
    }

    /// <summary>
    /// Redraws the skill change screen for one unit: selections cleared, price 0, confirm hidden.
    /// listLastChange marks the slots just rerolled.
    /// </summary>
    public void InitUnitSkillChangeUI(CC.PlayerMonsterData data, List<CC.SkillKey> listLastChange = null)
    {
        SetTopDesc(true, BData.GetStrings("UI0270"));

        listSeleCngItem.Clear();
        listSeleRemoveItem.Clear();

		dataSkillCngMon = data;
		itemSkillCngUnit.InitUnitCard(CC.CardCmd.ePlayerMonsterDetail, dataSkillCngMon, null, false, 0, 0, 0, 0, -1.0f, 1.0f);

        textChangeUnitSkillPrice.text = 0 + "";

        goSkillCng.SetActive(false);

        // Skills listed in the unit's start skills are flagged as defaults on their slots.
        List<CC.SkillKey> listDefaultSkill = new List<CC.SkillKey>();
        listDefaultSkill.AddRange(BData.GetUnit(data.sID).listStartSkill);

        List<CC.SkillKey> listCurSkill = new List<CC.SkillKey>();
        listCurSkill.AddRange(data.listSkill);

        bool bChanging = false;
        for (int i = 0; i < listSkillCngItem.Count; i++)
        {
            if(i < listCurSkill.Count) {
                bChanging = false;
                    // A matched key is removed from listLastChange, the caller's list, so a key
                    // held twice marks only one slot.
                    if(null != listLastChange) {
                        bChanging = listLastChange.Contains(listCurSkill[i]);
                        if(bChanging)   listLastChange.Remove(listCurSkill[i]);
                    }

                listSkillCngItem[i].InitItem(listCurSkill[i], i, listDefaultSkill.Contains(listCurSkill[i]), bChanging);
            } else {
                // Slots beyond the unit's skill count are hidden.
                listSkillCngItem[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Adds or removes a slot from the reroll picks. The price uses the reroll and removal counts
    /// together, and confirm shows only with at least one pick and enough GC.nRefGold.
    /// </summary>
    public void SelectChnageSkill(ScrollItemSkill item, bool bRemove = false)
    {
        if (bRemove)
        {
            listSeleCngItem.Remove(item);
        }
        else
        {
            listSeleCngItem.Add(item);
        }


        long nPrice = GC.GetChangeUnitSkillPrice(listSeleCngItem.Count + listSeleRemoveItem.Count);

        textChangeUnitSkillPrice.text = (listSeleCngItem.Count > 0 || listSeleRemoveItem.Count > 0) ? nPrice.ToString("N0") : "0";
        goSkillCng.SetActive((listSeleCngItem.Count > 0 || listSeleRemoveItem.Count > 0) && (GC.nRefGold >= nPrice));

    }


    /// <summary>
    /// Same as the reroll picker but for removals; both lists add to one count, so two rerolls plus
    /// one removal are priced as 3.
    /// </summary>
    public void SelectRemoveSkill(ScrollItemSkill item, bool bRemove = false)
    {
        if (bRemove)
        {
            listSeleRemoveItem.Remove(item);
        }
        else
        {
            listSeleRemoveItem.Add(item);
        }


        long nPrice = GC.GetChangeUnitSkillPrice(listSeleCngItem.Count + listSeleRemoveItem.Count);

        textChangeUnitSkillPrice.text = (listSeleCngItem.Count > 0 || listSeleRemoveItem.Count > 0) ? nPrice.ToString("N0") : "0";
        goSkillCng.SetActive((listSeleCngItem.Count > 0 || listSeleRemoveItem.Count > 0) && (GC.nRefGold >= nPrice));
    }




    /// <summary>
    /// Checks the price again before starting, then turns off every slot button so picks can't
    /// change during the animation.
    /// </summary>
    public void OnChangeSkill()
    {
        
        if (GC.nRefGold < GC.GetChangeUnitSkillPrice(listSeleCngItem.Count + listSeleRemoveItem.Count))
        {
            return;
        }

        for (int i = 0; i < listSkillCngItem.Count; i++)
        {
            listSkillCngItem[i].AllButtonOff();
        }

        UIMgr.PlaySoundOneShot("change_skill");

        StartCoroutine(ChangeSkillAni());
    }

    /// <summary>
    /// Rerolls and removes the picked skills, charges gold, saves and redraws the screen.
    /// </summary>
    IEnumerator ChangeSkillAni()
    {
        goSkillCng.SetActive(false);

        //보유하지 않은 스킬
        List<CC.SkillKey> listLearnable = GC.listPossibleSkill;

        //유닛이 가지고 있는 스킬들
        for (int i = 0; i < dataSkillCngMon.listSkill.Count; i++)
        {
            // Skills the unit already holds are taken out of the pool, so no reroll can give a
            // duplicate.
            if (listLearnable.Contains(dataSkillCngMon.listSkill[i]))
            {
                listLearnable.Remove(dataSkillCngMon.listSkill[i]);
            }
        }


       // Seeded from the reroll counter, so the same counter value gives the same results.
       GC.SetRandomSeed(CC.RandomKey.eChangeSkill, GC.GetInt(CC.ValueKey.eChangeUnitSkill));
        //초기화 시킨 시드값을 이용해 바꿈

        List<CC.SkillKey> listLast = new List<CC.SkillKey>(); // 연출용

        int nRandom = 0;
        CC.SkillKey eKey = CC.SkillKey.eNone;
        for (int i = 0; i < listSeleCngItem.Count; i++)
        {
            // If the pool runs out, the remaining picked slots keep their skills.
            if(listLearnable.Count < 1)
            {
                break;
            }
            
            nRandom = GC.GetRandom(0, listLearnable.Count);
            eKey = listLearnable[nRandom];

            dataSkillCngMon.listSkill[listSeleCngItem[i].nIdx] = eKey;
            listSeleCngItem[i].SetChange(eKey);

            listLast.Add(eKey); // 연출용
            // Each rolled skill leaves the pool, so two slots never get the same new skill in one
            // run.
            listLearnable.Remove(eKey); // 같은 스킬 두번 출력 방지.
        }

        // Computed before AddInt raises the counter, from the same combined count shown to the
        // player.
        long nPrice = GC.GetChangeUnitSkillPrice(listSeleCngItem.Count + listSeleRemoveItem.Count);

        // Raised by the number of slots changed or removed, so the next run uses a new seed.
        GC.AddInt(CC.ValueKey.eChangeUnitSkill, listSeleCngItem.Count + listSeleRemoveItem.Count);

        for (int i = 0; i < listSeleRemoveItem.Count; i++)
        {
            listSeleRemoveItem[i].gameObject.SetActive(false);
        }

        //스킬 교환 화면 갱신
        itemSkillCngUnit.InitUnitCard(CC.CardCmd.ePlayerMonsterDetail, dataSkillCngMon, null, false, 0, 0, 0, 0, -1.0f, 1.0f);


        // Plays each slot's change effect 0.1 s apart, then waits 1 s more if any slot changed.
        for (int i = 0; i < listSeleCngItem.Count; i++)
        {
            listSeleCngItem[i].Changing();
            yield return new WaitForSeconds(0.1f);
        }

        if(listSeleCngItem.Count > 0)
            yield return new WaitForSeconds(1.0f);

        // Descending nIdx order keeps the indices still to be removed valid: removing 3 then 1
        // works, but removing 1 first would move the old index 3 to 2 and delete the wrong skill.
        listSeleRemoveItem.Sort(delegate (ScrollItemSkill x, ScrollItemSkill y)
        {
            return y.nIdx.CompareTo(x.nIdx);
        });

        for (int i = 0; i < listSeleRemoveItem.Count; i++)
        {
            dataSkillCngMon.listSkill.RemoveAt(listSeleRemoveItem[i].nIdx);
        }

        GC.nGold -= nPrice;
        textChangeUnitSkillPrice.text = "0";

        if(obj != null)
            obj.bRefreshHaveUnitsSkill = true;

		eNowSceneTypeSub = CC.SceneType.eNone;

        SaveData();
        // listLast marks the newly rolled skills on the redrawn slots.
        InitUnitSkillChangeUI(dataSkillCngMon, listLast);
    }

    public void CancelChangeUnitSkill()
    {
        InitAstrologer(false);
    }

    /// <summary>
    /// Resets the skill change seed to 0, clears the selected unit and shows the list of units the
    /// astrologer can change.
    /// </summary>
    public void InitAstrologer(bool bRefreshPage = true)
    {
        GC.SetRandomSeed(CC.RandomKey.eChangeSkill, 0);
        SetSelectItem(CC.ItemType.eUnit, null, true);
        SettingUI(CC.UIActionType.eViewCardList, true);
        InitPlayerCardList(CC.CardCmd.eSpAstrologerMon, bRefreshPage);
    }


    /// <summary>
    /// Hides all hero upgrade cards, then shows the first three entries of listRandomHeroUpgrade,
    /// which must hold at least three.
    /// </summary>
    public void InitHeroUpgradeCard()
    {
        for (int i = 0; i < listHeroUpgradeItem.Count; i++)
        {
            listHeroUpgradeItem[i].gameObject.SetActive(false);
        }

        List<CC.HeroUpgradeKey> listRandomHeroUpgrade = GC.listRandomHeroUpgrade;

        for (int i = 0; i < 3; i++)
        {
            nextHeroUpgradeItem.InitHeroUpgradeCard(listRandomHeroUpgrade[i], rtTopBoard, null, 1, true, CC.CardCmd.eHeroUpgrade);
        }
        goHeroUpgradeConfirm.SetActive(false);
    }

    /// <summary>
    /// Sets up the card for the chosen action-tree cell and moves it into the corner. Picking any
    /// dealer key fails the no-dealer survival quest.
    /// </summary>
    public void selectActionTree(CC.TaskKey eKey, int nIdxX, int nIdxY, int loc) {
        grTopbar.enabled = false;

            selectActionCard.InitActionCard(CC.CardCmd.eActionSelect, BData.GetAction(GC.current.eTaskTree[nIdxX, nIdxY]), nIdxX, nIdxX, nIdxY, 1, false, false);
            actionTreeCanvas.SelectActionCard();
            actionTreeCanvas.moveCards(eKey, nIdxX, nIdxY, loc, selectActionCard);   // 우측 하단으로 카드 이동

		if (eKey == CC.TaskKey.eDealer || eKey == CC.TaskKey.eMonsterDealer || eKey == CC.TaskKey.eRoomDealer
            || eKey == CC.TaskKey.eEquipmentDealer || eKey == CC.TaskKey.eTotalDealer)
        {
            GC.SetQuestFail(CC.QuestType.eNoDearlerSurvival);
        }
    }
}
