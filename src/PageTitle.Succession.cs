/*
 * Runs the title screen's menu actions and the pickers that choose which monsters and rooms carry
 * over into a new run. The pickers fill four selection lists: listSelectMonsterData and
 * listSelectRoomData for succession, and listSelectSaveMonsterData and listSelectSaveRoomData for
 * the container. listRemoveSaveMonster and listRemoveSaveRoom name entries to drop from the saved
 * dictionaries. Each Init method prepares the shared scroll view, filter, pager and sorter with a
 * refresh action, and each Refresh method redraws one page of cards, giving a card state 1 for
 * succession and 2 for container. SelectSuccMon keeps the two monster lists apart and within their
 * caps. OnNewGame then writes every list into GC.current and loads the defence scene, while
 * OnContinuingGame resets per-session state and loads the same scene.
 */
#region

using System;
using System.Collections.Generic;
using CC;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

#endregion

public partial class pageTitle : UIMgr
{
    /// <summary>
    /// Commits the picker selections into GC.current, then starts the run. The order matters: old
    /// bans and removals are cleared first, new picks are written next, and the start data and
    /// scene change come last.
    /// </summary>
    public void OnNewGame()
    {
        GC.RefreshRebirthStoreFactor(true);
        GC.SetBool(ValueKey.eSuccMonsterUpgrade, false);

        // Every ban list and both difficulty dictionaries are emptied before the selections are
        // appended below, so bans from an earlier run don't pile up through AddRange.
        GC.current.listBanMonster.Clear();
        GC.current.listBanRelic.Clear();
        GC.current.listBanUnlockMonster.Clear();
        GC.current.listBanUnlockRelic.Clear();
        GC.current.listBanUnlockRoom.Clear();
        GC.current.listBanUnlockEquip.Clear();
        GC.current.listBanRoom.Clear();
        GC.current.listBanUnlockSkill.Clear();
        
        GC.current.listBanEvent.Clear();
        
        GC.current.listBanUnlockEvent.Clear();
        
        GC.dictDifficultFactor.Clear();
        GC.dictDifficultCheck.Clear();

        GC.current.listBanSkill.Clear();

        // Collects sIDs of selected monsters whose units have recipes. Only the first selected
        // entry for each such sID is written; a later entry with the same sID hits the continue
        // and never reaches dictSaveMonster.
        var listRecipe = new List<short>();
        
        // Deselected saved monsters are removed first. The loops after this write 1 for succession
        // picks and then 0 for container picks, so a monster in both lists would end with 0.
        for (var i = 0; i < listRemoveSaveMonster.Count; i++)
        {
            if (GC.current.dictSaveMonster.ContainsKey(listRemoveSaveMonster[i]))
            {
                GC.current.dictSaveMonster.Remove(listRemoveSaveMonster[i]);
            }    
        }
        
        for (var i = 0; i < listRemoveSaveRoom.Count; i++)
        {
            if (GC.current.dictSaveRoom.ContainsKey(listRemoveSaveRoom[i]))
            {
                GC.current.dictSaveRoom.Remove(listRemoveSaveRoom[i]);
            }    
        }
        
        for (var i = 0; i < listSelectMonsterData.Count; i++)
        {
            if (BData.GetUnit(listSelectMonsterData[i].sID).listRecipe.Count > 0)
            {
                if (listRecipe.Contains(listSelectMonsterData[i].sID)) continue;
                else listRecipe.Add(listSelectMonsterData[i].sID);
            }
            
            if (GC.current.dictSaveMonster.ContainsKey(listSelectMonsterData[i]))
            {
                GC.current.dictSaveMonster[listSelectMonsterData[i]] = 1;
            }
            else
            {
                GC.current.dictSaveMonster.Add(listSelectMonsterData[i], 1);
            }
        }
        
        // Rooms use no recipe check. Every succession room is written as 1 and every container
        // room, handled after, as 0.
        for (var i = 0; i < listSelectRoomData.Count; i++)
        {
            if (GC.current.dictSaveRoom.ContainsKey(listSelectRoomData[i]))
            {
                GC.current.dictSaveRoom[listSelectRoomData[i]] = 1;
            }
            else
            {
                GC.current.dictSaveRoom.Add(listSelectRoomData[i], 1);
            }
        }

        for (var i = 0; i < listSelectSaveMonsterData.Count; i++)
        {
            if (GC.current.dictSaveMonster.ContainsKey(listSelectSaveMonsterData[i]))
            {
                GC.current.dictSaveMonster[listSelectSaveMonsterData[i]] = 0;
            }
            else
            {
                GC.current.dictSaveMonster.Add(listSelectSaveMonsterData[i], 0);
            }
        }

        for (var i = 0; i < listSelectSaveRoomData.Count; i++)
        {
            if (GC.current.dictSaveRoom.ContainsKey(listSelectSaveRoomData[i]))
            {
                GC.current.dictSaveRoom[listSelectSaveRoomData[i]] = 0;
            }
            else
            {
                GC.current.dictSaveRoom.Add(listSelectSaveRoomData[i], 0);
            }
        }
        // Selections are appended after the Clear calls above, so each ban list holds exactly this
        // screen's choices plus any pairing added here.
        GC.current.listBanMonster.AddRange(listSelectBanMonster);
        // When id 20 is among the selected banned monsters, 21 is banned along with it. No other
        // id gets such a pairing here.
        if (listSelectBanMonster.Contains(20)) GC.current.listBanMonster.Add(21);
        GC.current.listBanUnlockMonster.AddRange(listSelectBanUnlockMonster);
        GC.current.listBanRelic.AddRange(listSelectBanRelic);
        GC.current.listBanUnlockRelic.AddRange(listSelectBanUnlockRelic);
        GC.current.listBanRoom.AddRange(listSelectBanRoom);
        GC.current.listBanUnlockRoom.AddRange(listSelectBanUnlockRoom);
        GC.current.listBanUnlockEquip.AddRange(listSelectBanUnlockEquip);
        GC.current.listBanUnlockSkill.AddRange(listSelectBanUnlockSkill);
        GC.current.listBanEvent.AddRange(listSelectBanEvent);
        GC.current.listBanUnlockEvent.AddRange(listSelectBanUnlockEvent);
        GC.current.listBanSkill.AddRange(listSelectBanSkill);

        // Start data is set only after the bans and saved dictionaries are filled. It takes the
        // skin at index nMWSkin of listMWSkin, so nMWSkin must be a valid index there.
        GC.SetStartData(eSelectBattleMode, eSelectedMawang, nTempDiff, listMWSkin[nMWSkin],
            eSelectChallengeKey, nSelectChallengeDiff,dictSetBeyondStat,dictSetCustomDifficultStat);

        PlaySoundOneShot("Sword confirm");

        GC.eBattleType = TaskKey.eNone;
        // A new game opens the start options after a boss kill or when the option is set.
        // OnContinuingGame checks only the option.
        GC.eDungeonUIType = GC.isBossKilled || GC.GetBool(ValueKey.eNewGameStartOption)
            ? UIActionType.eStartOption
            : UIActionType.eActionCardTree;
        // Resets the last power and the defence-load flag so the new run doesn't start from the
        // previous run's values.
        GC.eLastPower     = PowerKey.eNone;
        GC.bLoadDefence   = false;
        GC.RefreshAbsent();
        ChangeScene("2_Defence", 1f, 2f, Color.black);
        
        // Runs after the scene change is requested and uses the mawang chosen on this screen.
        GPGSMgr.single.CheckAchievementMawang(eSelectedMawang);
    }

    public void OnContinuingGame()
    {   
        // Clears per-session lists and difficulty dictionaries but leaves GC.current's bans and
        // saved dictionaries as they are, unlike OnNewGame.
        GC.dictDifficultFactor.Clear();
        GC.dictDifficultCheck.Clear();
        GC.listCardSelector.Clear();
        GC.listDungeonSetData.Clear();
        GC.listRoomComponentSetData.Clear();

        GC.RefreshMWRebirth();

        PlaySoundOneShot("Sword confirm");
        GC.bLoadDefence = false;

        // After this loop, only the unit whose sID matches the current mawang's sMonID keeps its
        // skin. Every other mawang-type unit and every non-mawang unit gets eNone.
        var listMap = GC.GetPlayerMonsterList(false);

        for (var i = 0; i < listMap.Count; i++)
        {
            if (BData.GetUnit(listMap[i].sID).eUnitType == UnitType.eMawang)
            {
                if (BData.GetMawang(GC.current.eMawang).sMonID != listMap[i].sID)
                {
                    listMap[i].eSkinKey = UnitSkinKey.eNone;
                }
            }
            else
            {
                listMap[i].eSkinKey = UnitSkinKey.eNone;
            }
        }

        // A challenge key is kept only when the saved mode is challenge. Any other mode resets it
        // to eNone.
        if (GC.current.eBattleMode != BattleMode.eChallenge)
        {
            GC.current.eChallengeBatteKey = ChallengeBattleKey.eNone;
        }
        
        // Rebuilt from scratch on each continue, so tortures completed in an earlier session are
        // recounted from dictTorture.
        GC.dictCompleteTorture.Clear();

        // Values are copied into a list before iterating. Each entry whose nEndDay is at or before
        // GC.nRefDay, both compared as int, is added; the ContainsKey check keeps the first entry
        // for a repeated uID. Example: an entry ending on day 4 with nRefDay 4 is added, one
        // ending on day 5 is not.
        var listTorture = new List<PlayerTortureData>(GC.current.dictTorture.Values);
        
        for (var i = 0; i < listTorture.Count; i++)
        {
            if ((int)listTorture[i].nEndDay <= (int)GC.nRefDay && !GC.dictCompleteTorture.ContainsKey(listTorture[i].uID))
            {
                GC.dictCompleteTorture.Add(listTorture[i].uID, listTorture[i].copy);
            }
        }
        
        // These refreshes run after skins, challenge key and tortures are settled, just before the
        // scene change.
        GC.RefreshAbsent();
        GC.RefreshRebirthStoreFactor(true);
        GC.RefreshBookDesc();

        GC.eDungeonUIType = GC.GetBool(ValueKey.eNewGameStartOption) ? UIActionType.eStartOption : UIActionType.eActionCardTree;

        ChangeScene("2_Defence", 1f, 2f, Color.black);
    }
    public void OnOption() { AddPage("PopupOption"); }

    public void OnQuit()
    {
        PlaySoundOneShot("click");

        // The "Quit" key names this yes/no request; the answer is handled wherever that key is
        // read.
        GetMsg().SetYesNo("Quit", BData.GetStrings("UI0131"));
    }

    public void OnDictionary()
    {
        AddPage("PopupDic");
    }

    public void OnShowAchievement()
    {
        PlaySoundOneShot("popup_open");
        
        // Without a login, this tap only starts GPGS initialization and returns. The achievement
        // list opens on a later tap once GPGSMgr.isLogin is true.
        if (!GPGSMgr.isLogin)
        {
            GPGSMgr.single.InitializeGPGS();
            return;
        }

        GPGSMgr.single.ShowAchievement();
    }

    public void OnShowLeaderboard()
    {
        PlaySoundOneShot("popup_open");

        // Same login gate as achievements: a tap without a login only starts initialization.
        if (!GPGSMgr.isLogin)
        {
            GPGSMgr.single.InitializeGPGS();
            return;
        }

        GPGSMgr.single.ShowLeaderboard();
    }

    public void OnRetire()
    {
        GetMsg().SetYesNo("Retire", BData.GetStrings("UI0143"));
    }

    public void OnLanguage( int nLan )
    {
        // The option is saved before strings are reloaded, so the choice persists. The title scene
        // is reloaded afterwards so its texts are rebuilt in the new language.
        GC.option.nLanguage = nLan;
        
        SaveManager.OptionDataSave();
        
        BData.ReloadString();
        
        ChangeScene("1_Title", 1f, 2f, Color.black);
    }

    public void OnShowDavilShop()
    {
        AddPage("PopupRebirthStore");
    }

    public void OnShowCloudData()
    {
        // Cloud data is reachable only with a login. Otherwise the tap only starts GPGS
        // initialization.
        if (!GPGSMgr.isLogin)
        {
            GPGSMgr.single.InitializeGPGS();
            return;
        }

        AddPage("PopupCloudData");
    }

    public void OnRestorePurchase()
    {
    }
    #region Succession

    /// <summary>
    /// Sets up the monster succession view. Filter, pager and sorter get RefreshMonSuccession as
    /// their action, replacing whatever action a container setup gave them before.
    /// </summary>
    public void InitSuccession(bool bBack = false)
    {
        // Scrolls the card strip back to its left edge so a reopened picker starts at the first
        // card.
        srMonsterSuccession.horizontalNormalizedPosition = 0f;
        goMonSucc.SetActive(true);

        textTopTitle.text = BData.GetStrings("UI0313");
        
        // Starts from the standard monster sort types and adds the two succession orders. Batch
        // sorting is removed from this picker.
        var listSort = new List<SortMgr.SortType>();
        listSort.AddRange(mgrSortMonsterSucc.listMonsterSortStan);
        listSort.Add(SortMgr.SortType.eSuccession);
        listSort.Add(SortMgr.SortType.eSuccessionNonReverse);

        listSort.Remove(SortMgr.SortType.eBatch);
        listSort.Remove(SortMgr.SortType.eNonBatch);

        Action action = () => { RefreshMonSuccession(); };

        mgrFilterMonsterSucc.Init(action, false, true);
        // The pager is sized from the full listAllMonster count. RefreshMonSuccession later
        // resizes it to the filtered count.
        mgrPageMonsterSucc.Init(listAllMonster.Count, action, this.listAllMonster, false, true);
        mgrSortMonsterSucc.Init(listSort, SortMgr.SortType.eNone, "MonsterSucc", action, this.listAllMonster, false, true);

        imgSaveIcon.sprite = ResourceMgr.GetEtcSprite("succession");
        imgSaveIcon.color = new Color(1f, 0.4f, 0f);
        textSaveTitle.text = BData.GetStrings("UI0313");
        
        goSave.SetActive(true);
    }

    /// <summary>
    /// Same setup as InitSuccession but bound to RefreshMonContainer, with container sort orders
    /// and the "MonsterContainer" sort key. It shares the same filter, pager and sorter objects, so
    /// whichever Init ran last decides which refresh they call.
    /// </summary>
    public void InitMonContainer(bool bBack = false)
    {
        srMonsterSuccession.horizontalNormalizedPosition = 0f;
        goMonSucc.SetActive(true);

        imgSaveIcon.sprite = ResourceMgr.GetEtcSprite("keep");
        imgSaveIcon.color = new Color(0f, 0.55f, 0.73f);
        
        var listSort = new List<SortMgr.SortType>();
        listSort.AddRange(mgrSortMonsterSucc.listMonsterSortStan);
        listSort.Add(SortMgr.SortType.eContainer);
        listSort.Add(SortMgr.SortType.eContainerNonReverse);
        
        listSort.Remove(SortMgr.SortType.eBatch);
        listSort.Remove(SortMgr.SortType.eNonBatch);

        Action action = () => { RefreshMonContainer(); };

        mgrFilterMonsterSucc.Init(action, false, true);
        
        mgrPageMonsterSucc.Init(listAllMonster.Count, action, this.listAllMonster, false, true);
        mgrSortMonsterSucc.Init(listSort, SortMgr.SortType.eNone, "MonsterContainer", action, this.listAllMonster, false, true);

        imgSaveIcon.sprite = ResourceMgr.GetEtcSprite("keep");
        imgSaveIcon.color = new Color(0f, 0.55f, 0.73f);
        textSaveTitle.text = BData.GetStrings("UI0309");
        
        goSave.SetActive(true);
    }

    /// <summary>
    /// Sets up room container mode. Unlike the monster setups, it has no filter manager.
    /// </summary>
    public void InitRoomContainer(bool bBack = false)
    {
        srRoomSuccession.horizontalNormalizedPosition = 0f;
        goRoomSucc.SetActive(true);

        imgSaveIcon.sprite = ResourceMgr.GetEtcSprite("keep");
        imgSaveIcon.color = new Color(0f, 0.55f, 0.73f);
        textSaveTitle.text = BData.GetStrings("UI0309");
        
        var listAll = new List<PlayerAreaData>();
						
        // Skips rooms whose eRoomID is eNone or has enum value 0. Only real rooms are counted for
        // paging and given to the sorter.
        for (var i = 0; i < listAllRoom.Count; i++)
        {
            if (listAllRoom[i].eRoomID == RoomKey.eNone || (int)listAllRoom[i].eRoomID == 0) continue;
            listAll.Add(listAllRoom[i]);
        }
        
        // The room sort list starts from listRoomSortStan, which is read from the monster sorter,
        // and adds the container orders.
        var listSort = new List<SortMgr.SortType>();
        listSort.AddRange(mgrSortMonsterSucc.listRoomSortStan);
        listSort.Add(SortMgr.SortType.eContainer);
        listSort.Add(SortMgr.SortType.eContainerNonReverse);

        Action action = () => { RefreshRoomContainer (); };

        mgrPageRoomSucc.Init     (listAll.Count, action, listAll, false, true);
        mgrSortRoomSucc.Init(listSort, SortMgr.SortType.eNone, "RoomContainer", action, listAll, false, true);
        
        goSave.SetActive(true);
    }

    /// <summary>
    /// Mirrors InitRoomContainer but binds RefreshRoomSuccession and the succession sort orders
    /// under the "RoomSucc" key.
    /// </summary>
    public void InitRoomSuccession(bool bBack = false)
    {
        srRoomSuccession.horizontalNormalizedPosition = 0f;
        goRoomSucc.SetActive(true);
        
        imgSaveIcon.sprite = ResourceMgr.GetEtcSprite("succession");
        imgSaveIcon.color = new Color(1f, 0.4f, 0f);
        textSaveTitle.text = BData.GetStrings("UI0313");
        
        goSave.SetActive(true);

        textTopTitle.text = BData.GetStrings("UI0313");
        
        var listAll = new List<PlayerAreaData>();
						
        for (var i = 0; i < listAllRoom.Count; i++)
        {
            if (listAllRoom[i].eRoomID == RoomKey.eNone || (int)listAllRoom[i].eRoomID == 0) continue;
            listAll.Add(listAllRoom[i]);
        }
        
        var listSort = new List<SortMgr.SortType>();
        listSort.AddRange(mgrSortMonsterSucc.listRoomSortStan);
        listSort.Add(SortMgr.SortType.eSuccession);
        listSort.Add(SortMgr.SortType.eSuccessionNonReverse);

        Action action = () => { RefreshRoomSuccession(); };

        mgrPageRoomSucc.Init(listAll.Count, action, listAll, false, true);
        mgrSortRoomSucc.Init(listSort, SortMgr.SortType.eNone, "RoomSucc", action, listAll, false, true);
    }

    /// <summary>
    /// Redraws the current page of monster cards for succession mode. It sorts, then filters, then
    /// pages the sorter's item list.
    /// </summary>
    public void RefreshMonSuccession()
    {
        textTopTitle.text = BData.GetStrings("UI0022");

        var sText = BData.GetStrings("ui_succession_desc");
        
        // The description text depends on the mode chosen on this screen: challenge and rush have
        // their own texts, and every other mode uses the default.
        if (eSelectBattleMode == BattleMode.eChallenge)
        {
            sText = BData.GetStrings("ui_succession_desc_for_challenge");
        }
        else if (eSelectBattleMode == BattleMode.eRush)
        {
            sText = BData.GetStrings("ui_succession_desc_for_rush");
        }
        
        // The "[V1]" placeholder in the chosen text is replaced with the UI0012 string.
        textSuccMonDesc.text = sText.Replace("[V1]", BData.GetStrings("UI0012"));
        // Shows the selected count against the cap. Example: 3 picks with nMaxSuccessionMon 10
        // gives "3/10"; the N0 format adds group separators to large caps.
        textSaveCnt.text = listSelectMonsterData.Count + "/" + GC.nMaxSuccessionMon.ToString("N0");

        goRecipe.SetActive(true);

        // Every pooled card is hidden and unmarked first, so no card keeps a click mark from a
        // previous page or mode.
        for (var i = 0; i < listMonsterSucc.Count; i++)
        {
            listMonsterSucc[i].gameObject.SetActive(false);
            listMonsterSucc[i].itemCard.isClick = false;
        }

        var listTemp = new List<PlayerMonsterData>();

        // When the sorter holds no items yet, it falls back to all player monsters.
        if (mgrSortMonsterSucc.objItems == null)
        {
            mgrSortMonsterSucc.objItems = listAllMonster;
        }

        // listTemp is a separate list, so reordering it below doesn't reorder objItems itself.
        listTemp.AddRange((List<PlayerMonsterData>) mgrSortMonsterSucc.objItems);

        // With nothing to show, the empty-list message is displayed and the method returns before
        // any paging.
        if (listTemp.Count == 0)
        {
            textMiddle.gameObject.SetActive(true);
            textMiddle.text = BData.GetStrings("UI0335");
            return;
        }

        // Sorting comes before filtering and paging. The pager is resized to the filtered count
        // before slicing, so the page index refers to filtered results.
        mgrSortMonsterSucc.Sort(listTemp, SortMgr.SortType.eNone, listSelectMonsterData);

        var listFilter = mgrFilterMonsterSucc.Filter(listTemp);
        
        mgrPageMonsterSucc.RefreshPage(listFilter.Count);

        var listPage = mgrPageMonsterSucc.Paging(listFilter);

        for (var i = 0; i < listPage.Count; i++)
        {
            // Succession wins over container when a monster is in both lists: 1 means
            // succession-selected, 2 means container-selected, 0 means neither.
            var nState = 0;

            if (listSelectMonsterData.Contains(listPage[i]))
            {
                nState = 1;
            }
            else if (listSelectSaveMonsterData.Contains(listPage[i]))
            {
                nState = 2;
            }

            var item = nextSuccCard;
            
            item.InitItem(listPage[i],
                   nState, mgrFilterMonsterSucc);
            // In succession mode, only state-1 cards get the click mark.
            if (nState == 1) item.itemCard.isClick = true;
        }
    }

    /// <summary>
    /// Container twin of RefreshMonSuccession. It counts and sorts by listSelectSaveMonsterData and
    /// marks state-2 cards instead of state-1.
    /// </summary>
    public void RefreshMonContainer()
    {
        textTopTitle.text = BData.GetStrings("UI0325");
        textSuccMonDesc.text = BData.GetStrings("ui_container_desc")
            .Replace("[V1]", BData.GetStrings("UI0012"));
        // Example: 2 kept monsters with nMaxMonsterContainer 5 shows "2/5".
        textSaveCnt.text = listSelectSaveMonsterData.Count + "/" + GC.nMaxMonsterContainer.ToString("N0");

        goRecipe.SetActive(true);

        for (var i = 0; i < listMonsterSucc.Count; i++)
        {
            listMonsterSucc[i].gameObject.SetActive(false);
            listMonsterSucc[i].itemCard.isClick = false;
        }

        var listTemp = new List<PlayerMonsterData>();

        if (mgrSortMonsterSucc.objItems == null)
        {
            mgrSortMonsterSucc.objItems = listAllMonster;
        }

        listTemp.AddRange((List<PlayerMonsterData>)mgrSortMonsterSucc.objItems);

        if (listTemp.Count == 0)
        {
            textMiddle.gameObject.SetActive(true);
            textMiddle.text = BData.GetStrings("UI0335");
            return;
        }

        mgrSortMonsterSucc.Sort(listTemp, SortMgr.SortType.eNone, listSelectSaveMonsterData);

        var listFilter = mgrFilterMonsterSucc.Filter(listTemp);
        
        mgrPageMonsterSucc.RefreshPage(listFilter.Count);

        var listPage = mgrPageMonsterSucc.Paging(listFilter);

        for (var i = 0; i < listPage.Count; i++)
        {
            var nState = 0;

            if (listSelectMonsterData.Contains(listPage[i]))
            {
                nState = 1;
            }
            else if (listSelectSaveMonsterData.Contains(listPage[i]))
            {
                nState = 2;
            }

            var item = nextSuccCard;
            item.InitItem(listPage[i],
                nState, mgrFilterMonsterSucc);

            // Here the click mark follows container selection. A state-1 card is still drawn with
            // its state but stays unmarked.
            if (nState == 2) item.itemCard.isClick = true;
        }
    }

    /// <summary>
    /// Redraws room succession cards. Unlike the monster version, it has no filter step and doesn't
    /// resize the pager.
    /// </summary>
    public void RefreshRoomSuccession()
    {
                    textTopTitle.text = BData.GetStrings("UI0261");

                    var sText = BData.GetStrings("ui_succession_desc");
                    if (eSelectBattleMode == BattleMode.eChallenge)
                    {
                        sText = BData.GetStrings("ui_succession_desc_for_challenge");
                    }
                    else if (eSelectBattleMode == BattleMode.eRush)
                    {
                        sText = BData.GetStrings("ui_succession_desc_for_rush");
                    }
                    
                    textSuccRoomDesc.text = sText.Replace("[V1]", BData.GetStrings("UI0065"));

                    textSaveCnt.text = listSelectRoomData.Count + "/" + GC.nMaxSuccessionRoom.ToString("N0");

                    goRecipe.SetActive(true);

                    for (var i = 0; i < listRoomSucc.Count; i++)
                    {
                        listRoomSucc[i].gameObject.SetActive(false);
                        listRoomSucc[i].itemCard.isClick = false;
                    }

                    var listTemp = new List<PlayerAreaData>();

                    // When the sorter has no items, the same eNone/zero-room exclusion as in the
                    // Init methods is rebuilt and stored as the sorter's items.
                    if (mgrSortRoomSucc.objItems == null)
                    {
                        for (var i = 0; i < listAllRoom.Count; i++)
                        {
                            if (listAllRoom[i].eRoomID == RoomKey.eNone || (int)listAllRoom[i].eRoomID == 0) continue;
                            listTemp.Add(listAllRoom[i]);
                        }
                    
                        mgrSortRoomSucc.objItems = listTemp;
                    }

                    // listTemp now refers to objItems itself rather than a copy, so any reordering
                    // by Sort applies to the sorter's own list.
                    listTemp = (List<PlayerAreaData>)mgrSortRoomSucc.objItems;
                    
                    if (listTemp.Count == 0)
                    {
                        textMiddle.gameObject.SetActive(true);
                        textMiddle.text = BData.GetStrings("UI0336");
                        return;
                    }

                    mgrSortRoomSucc.Sort(listTemp, listSelectRoomData);

                    // 페이징 /////////////////////////////////////////////////////////////////////
                    var listPage = mgrPageRoomSucc.Paging(listTemp);

                    for (var i = 0; i < listPage.Count; i++)
                    {
                        var nState = 0;

                        // Same state rule as for monsters: room succession beats container when a
                        // room is in both lists.
                        if (listSelectRoomData.Contains(listPage[i]))
                        {
                            nState = 1;
                        }
                        else if (listSelectSaveRoomData.Contains(listPage[i]))
                        {
                            nState = 2;
                        }
                        
                        var item = nextRoomSuccCard;
                        
                        item.InitItem(listPage[i], nState);
                        if (nState == 1) item.itemCard.isClick = true;
                    }
    }

    /// <summary>
    /// Container twin of RefreshRoomSuccession. It counts and sorts by listSelectSaveRoomData and
    /// marks state-2 cards.
    /// </summary>
    public void RefreshRoomContainer()
    {
        textTopTitle.text = BData.GetStrings("UI0326");
        textSuccRoomDesc.text = BData.GetStrings("ui_container_desc")
            .Replace("[V1]", BData.GetStrings("UI0065"));
        textSaveCnt.text = listSelectSaveRoomData.Count + "/" + GC.nMaxRoomContainer.ToString("N0");

        goRecipe.SetActive(true);

        for (int i = 0; i < listRoomSucc.Count; i++)
        {
            listRoomSucc[i].gameObject.SetActive(false);
            listRoomSucc[i].itemCard.isClick = false;
        }

        var listTemp = new List<PlayerAreaData>();

        if (mgrSortRoomSucc.objItems == null)
        {
            for (var i = 0; i < listAllRoom.Count; i++)
            {
                if (listAllRoom[i].eRoomID == RoomKey.eNone || (int)listAllRoom[i].eRoomID == 0) continue;
                listTemp.Add(listAllRoom[i]);  
            }

            mgrSortRoomSucc.objItems = listTemp;
        }

        listTemp = (List<PlayerAreaData>) mgrSortRoomSucc.objItems;
        
        if (listTemp.Count == 0)
        {
            textMiddle.gameObject.SetActive(true);
            textMiddle.text = BData.GetStrings("UI0336");
            return;
        }

        mgrSortRoomSucc.Sort(listTemp, listSelectSaveRoomData);

        // 페이징 /////////////////////////////////////////////////////////////////////
        var listPage = mgrPageRoomSucc.Paging (listTemp);

        for (var i = 0; i < listPage.Count; i++)
        {
            var nState = 0;

            if (listSelectRoomData.Contains(listPage[i]))
            {
                nState = 1;
            }
            else if (listSelectSaveRoomData.Contains(listPage[i]))
            {
                nState = 2;
            }
            
            var item = nextRoomSuccCard;
            
            item.InitItem(listPage[i], nState);
            if (nState == 2) item.itemCard.isClick = true;
        }
    }

    /// <summary>
    /// Toggles a monster in the list that matches the current state. In eMonSucc it toggles
    /// succession and in eMonContainer it toggles container; in any other state neither list
    /// changes, but the card's state is still recomputed.
    /// </summary>
    public void SelectSuccMon(ScrollItemSuccPlayerMon item, bool bSkip = false)
    {
        if (item == null)
        {
            return;
        }

        // Clears any pending item from an earlier prompt. Only a path that opens the CancelSaveMon
        // prompt sets it again.
        itemTempSuccMon = null;

        var bSelected = false;

        if (StateMgr.nowState.Equals(State.eMonSucc))
        {
            if (listSelectMonsterData.Contains(item.data))
            {
                listSelectMonsterData.Remove(item.data);
            }
            else
            {
                // The cap is checked only when adding. Example: with nMaxSuccessionMon 5 and 5
                // picks, a sixth is rejected with a message, while removing one of the five always
                // works.
                if (listSelectMonsterData.Count >= GC.nMaxSuccessionMon)
                {
                    SetMsg(BData.GetStrings("UI0218"));
                    return;
                }

                // A unit with recipes may appear in the succession list only once per sID. A
                // second monster with the same sID is refused even if it is a different entry.
                if (BData.GetUnit(item.data.sID).listRecipe.Count > 0)
                {
                    for (var i = 0; i < listSelectMonsterData.Count; i++)
                    {
                        if (item.data.sID == listSelectMonsterData[i].sID)
                        {
                            SetMsg(BData.GetStrings("UI0367"));
                            return;
                        }
                    }
                }
                
                // A monster already kept in the container can't be in both lists. With bSkip it
                // silently leaves the container; otherwise the item is held in itemTempSuccMon and
                // a confirmation is asked, with no change made yet.
                if (listSelectSaveMonsterData.Contains(item.data))
                {
                    if (bSkip)
                    {
                        listSelectSaveMonsterData.Remove(item.data);
                    }
                    else
                    {
                        itemTempSuccMon = item;
                        SetYesOrNo("CancelSaveMon", BData.GetStrings("UI0338"));
                        return;
                    }
                }

                listSelectMonsterData.Add(item.data);
            }
            bSelected = listSelectMonsterData.Contains(item.data);
            textSaveCnt.text = listSelectMonsterData.Count + "/" + GC.nMaxSuccessionMon.ToString("N0");
        }
        else if (StateMgr.nowState.Equals(State.eMonContainer))
        {
            if (listSelectSaveMonsterData.Contains(item.data))
            {
                listSelectSaveMonsterData.Remove(item.data);
            }
            else
            {
                // The container cap works like the succession cap: it only blocks additions, and
                // it is checked before the cross-list conflict prompt.
                if (listSelectSaveMonsterData.Count >= GC.nMaxMonsterContainer)
                {
                    SetMsg(BData.GetStrings("UI0312"));
                    return;
                }

                // Mirror of the succession conflict rule: a succession pick leaves that list only
                // with bSkip, otherwise the same CancelSaveMon prompt is raised with the UI0337
                // text.
                if (listSelectMonsterData.Contains(item.data))
                {
                    if (bSkip)
                    {
                        listSelectMonsterData.Remove(item.data);
                    }
                    else
                    {
                        itemTempSuccMon = item;
                        SetYesOrNo("CancelSaveMon", BData.GetStrings("UI0337"));
                        return;
                    }
                }

                listSelectSaveMonsterData.Add(item.data);
            }
            bSelected = listSelectSaveMonsterData.Contains(item.data);
            textSaveCnt.text = listSelectSaveMonsterData.Count + "/" + GC.nMaxMonsterContainer.ToString("N0");
        }

        // The state is recomputed from both lists rather than taken from the branch above, so it
        // also covers the case where no list changed.
        var nState = 0;

        if (listSelectMonsterData.Contains(item.data))
        {
            nState = 1;
        }
        else if (listSelectSaveMonsterData.Contains(item.data))
        {
            nState = 2;
        }
        
        // A monster that was saved in GC.current but now has neither role is marked for removal,
        // and OnNewGame deletes it. If it regains a role, the mark is taken off again so no
        // duplicate or stale entry stays.
        if (nState == 0 && GC.current.dictSaveMonster.ContainsKey(item.data) && !listRemoveSaveMonster.Contains(item.data))
        {
            listRemoveSaveMonster.Add(item.data);
        } else if (nState > 0 && listRemoveSaveMonster.Contains(item.data))
        {
            listRemoveSaveMonster.Remove(item.data);
        }

        item.SetState(nState);
        item.itemCard.isClick = bSelected;

        // The tooltip is shown only when the monster ended up in the list for the current mode.
        if (bSelected)
        {
            GC.SetTooltip(item.itemCard.strTooltip, item.itemCard.rtTransform, (RectTransform)goMonSucc.transform);
        }
    }

    /// <summary>
    /// Entry point for a plain single-argument call, which C# resolves to this overload over the
    /// one with an optional parameter. The click sound plays before the inherit check, so even
    /// refused taps sound.
    /// </summary>
    public void SelectSuccMon(ScrollItemSuccPlayerMon item)
    {
        if (item == null)
        {
            return;
        }

        PlaySoundOneShot("click");

        // Units with bInherit false can't be picked in either mode. The refusal message is shown
        // and no list changes.
        if (!BData.GetUnit(item.data.sID).bInherit)
        {
            SetMsg(BData.GetStrings("ui_not_inherit"));
            return;
        }

        // Passes bSkip false explicitly, so a conflict between the two lists always goes through
        // the confirmation prompt on this path.
        SelectSuccMon(item, false);
    }
    #endregion
}
