using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CC;

public partial class pageDefence : UIMgr
{
    Dictionary<string, GameObject> dictChildGO;

    /// <summary>
    /// Every object under this page by name, gathered on first use; the first of equal names wins.
    /// </summary>
    public Dictionary<string, GameObject> uGO
    {
        get
        {
            if (dictChildGO == null)
            {
                dictChildGO = new Dictionary<string, GameObject>();
                Transform[] arrChild = GetComponentsInChildren<Transform>(true);
                for (int i = 0; i < arrChild.Length; i++)
                {
                    if (!dictChildGO.ContainsKey(arrChild[i].name))
                        dictChildGO.Add(arrChild[i].name, arrChild[i].gameObject);
                }
            }
            return dictChildGO;
        }
    }

    public int nBattleZoom
    {
        get { return nBattleZoomVal; }
        set { nBattleZoomVal = value; }
    }

    #region UI
    GameObject[] arrUIPanel
    {
        get
        {
            return new GameObject[] { goUIBattle, goUICardSelect, goUIPlayerCardList, goUIDealerStore, goUIActionEvent, goUIMonsterSet, goUIDungeonSet,
                goUIBattleResult, goUIStartGame, goUIQuest, goUITopbarMonView, goUIMWCompose, goUIRoomSpecialModiList, goUIRoomSpecialModi,
                goUIMonsterSpecialModiList, goUIMonsterSpecialModi, goUIMonsterComposeList, goUIChoiceMonCompose, goUIUnitSkillChange,
                goUIRoomExchange, goUIHeroUpgrade, goUIRoomUpgrade, goUIMonsterSale, goUIFreeSelectItem, goUIMiniMap, goUITorture,
                goUIDarkDealer, goUIDarkDealerMain, goUIEquipmentChange, goUIEquipmentSale, goUIBunchDetail, goBattleZoom, goTutorialButton,
                goAPPanel, goEndBossBattle, goDungeonInfoDetail, rtDungeonInfo.gameObject, actionTreeCanvas.gameObject,
                goTopDesc, goMiddleDesc, goMenuTitle };
        }
    }

    public void AllUIViewOff()
    {
        GameObject[] arrPanel = arrUIPanel;
        for (int i = 0; i < arrPanel.Length; i++)
            arrPanel[i].SetActive(false);

        foreach (KeyValuePair<long, Area> pair in dictArea)
            pair.Value.goBuildChk.gameObject.SetActive(false);
    }

    /// <summary>
    /// Remembers which panels are shown so RollbackUI can bring them back. A backup already held
    /// is kept unless bOverwrite is set.
    /// </summary>
    public void BackupUI(bool bOverwrite)
    {
        if (bUIActiveSave && !bOverwrite)
            return;

        dictUIActive = new Dictionary<GameObject, bool>();
        GameObject[] arrPanel = arrUIPanel;
        for (int i = 0; i < arrPanel.Length; i++)
            dictUIActive[arrPanel[i]] = arrPanel[i].activeSelf;
        bUIActiveSave = true;
    }

    public void RollbackUI()
    {
        if (!bUIActiveSave)
            return;

        foreach (KeyValuePair<GameObject, bool> pair in dictUIActive)
            pair.Key.SetActive(pair.Value);
        bUIActiveSave = false;
    }

    public void SetTopDesc(bool bShow, string strDesc)
    {
        goTopDesc.SetActive(bShow);
        txtTopDesc.text = strDesc;
    }

    public void SetMiddleDesc(bool bShow, string strDesc)
    {
        goMiddleDesc.SetActive(bShow);
        txtMiddleDesc.text = strDesc;
    }

    public void SetMenuTitle(bool bShow, string strKey)
    {
        if (crMenuTitle != null)
            StopCoroutine(crMenuTitle);

        goMenuTitle.SetActive(bShow);
        txtMenuTitle.text = BData.GetStrings(strKey);
        if (bShow)
            crMenuTitle = ToBigAnimation(txtMenuTitle.rectTransform, 1f, 1.1f, 10f);
    }

    public void SetOptionValue()
    {
        aBgmAudio.volume = GC.option.fBgmVolume;
        aEffectAudio.volume = GC.option.fEffectVolume;
    }

    /// <summary>
    /// Drawn like the option switches: purple with the pointer at x 0 while on, black at x -50
    /// while off.
    /// </summary>
    public void toggleAutoAtkStateChange()
    {
        clAutoAtk = bMWAutoAtk ? new Color(0.34f, 0.25f, 0.72f) : new Color(0f, 0f, 0f);
        v3AutoAtk.x = bMWAutoAtk ? 0f : -50f;
        imgToggleAutoAtk.color = clAutoAtk;
        trToggleAutoAtk.localPosition = v3AutoAtk;
    }

    /// <summary>
    /// The auto attack switch; it stays off until the auto power item is bought.
    /// </summary>
    public void OnToggleAutoAtk()
    {
        GC.option.isAutoMWAtk = !bMWAutoAtk;
        bMWAutoAtk = GC.option.isAutoMWAtk;
        toggleAutoAtkStateChange();
        RefreshPowerAuto(eLastClickPower);
        SaveManager.OptionDataSave();
    }

    public void AllCardUnClick()
    {
        List<ScrollItemCard> listCard = new List<ScrollItemCard>();
        for (int i = 0; i < listCardSelectItem.Count; i++)
            listCard.AddRange(listCardSelectItem[i].GetComponentsInChildren<ScrollItemCard>(true));
        listCard.AddRange(listPlayerCardItem);
        listCard.AddRange(listMWComposeMon);
        listCard.AddRange(listChoiceMonCom);
        listCard.AddRange(listTopbarMonViewItem);
        listCard.AddRange(listEquipChangeList);
        listCard.AddRange(listTortureMaterialCard);

        for (int i = 0; i < listCard.Count; i++)
        {
            if (listCard[i].isClick)
                listCard[i].isClick = false;
        }
        for (int i = 0; i < listStoreCard.Count; i++)
        {
            if (listStoreCard[i].isClick)
                listStoreCard[i].OnUnClick();
        }
    }

    /// <summary>
    /// Takes the first hidden card slot of the selector, cloning slot 0 when all are shown.
    /// </summary>
    GameObject nextCardSelectSlot
    {
        get
        {
            for (int i = 0; i < listCardSelectItem.Count; i++)
            {
                if (!listCardSelectItem[i].activeSelf)
                {
                    listCardSelectItem[i].SetActive(true);
                    return listCardSelectItem[i];
                }
            }

            GameObject clone = GameObject.Instantiate(listCardSelectItem[0]);
            clone.transform.SetParent(listCardSelectItem[0].transform.parent, false);
            clone.transform.localScale = Vector2.one;
            clone.transform.localPosition = listCardSelectItem[0].transform.localPosition;
            clone.SetActive(true);
            listCardSelectItem.Add(clone);
            return clone;
        }
    }

    public ScrollItemCard GetCardSelectItem()
    {
        ScrollItemCard item = nextCardSelectSlot.GetComponentInChildren<ScrollItemCard>(true);
        item.gameObject.SetActive(true);
        return item;
    }

    ActionCard GetCardSelectAction()
    {
        ActionCard card = nextCardSelectSlot.GetComponentInChildren<ActionCard>(true);
        card.gameObject.SetActive(true);
        return card;
    }

    public void RemoveSelectItemCards()
    {
        for (int i = 0; i < listCardSelectItem.Count; i++)
        {
            ScrollItemCard[] arrCard = listCardSelectItem[i].GetComponentsInChildren<ScrollItemCard>(true);
            for (int j = 0; j < arrCard.Length; j++)
                arrCard[j].gameObject.SetActive(false);
            ActionCard[] arrAction = listCardSelectItem[i].GetComponentsInChildren<ActionCard>(true);
            for (int j = 0; j < arrAction.Length; j++)
                arrAction[j].gameObject.SetActive(false);
            listCardSelectItem[i].SetActive(false);
        }
        srCardSelector.horizontalNormalizedPosition = 0f;
        goAPPanel.SetActive(false);
    }

    public void ShowTutorial(TutorialKinds eKind)
    {
        goTutorialButton.SetActive(true);
        goTutorial.SetActive(true);
        tutorialTextList.Clear();
        tutorialImageList.Clear();
        tutorialTextListPos = 0;

        string strTitle = "UI0225";
        string[] arrPage = null;
        switch (eKind)
        {
            case TutorialKinds.eEventByRush:            strTitle = "UI0113"; arrPage = new string[] { "ui_tuto_rush_event" }; break;
            case TutorialKinds.eCorruptedHero:          strTitle = "ui_fallen_hero"; arrPage = new string[] { "ui_tutorial_corruptedhero", "ui_tutorial_corruptedhero2" }; break;
            case TutorialKinds.eRushModeLastDay:        strTitle = "ui_judgementday"; arrPage = new string[] { "ui_tuto_judgementday" }; break;
            case TutorialKinds.eRushModeActionCard:     arrPage = new string[] { "UI0226", "UI0227", "UI0228" }; break;
            case TutorialKinds.eActionCard:             arrPage = new string[] { "UI0226", "UI0227", "UI0228" }; break;
            case TutorialKinds.eDungeon:
            case TutorialKinds.eDungeonByRush:          strTitle = "UI0231"; arrPage = new string[] { "UI0232" }; break;
            case TutorialKinds.eBattleRewardByRush:     strTitle = "UI0240"; arrPage = new string[] { "UI0241", "ui_tuto_bunch" }; break;
            case TutorialKinds.eBattleReward:           strTitle = "UI0240"; arrPage = new string[] { "UI0241", "UI0242" }; break;
            case TutorialKinds.eMonsterSet:             strTitle = "UI0243"; arrPage = new string[] { "UI0244" }; break;
            case TutorialKinds.eBattle:                 strTitle = "UI0245"; arrPage = new string[] { "UI0246" }; break;
            case TutorialKinds.eDungeonSet:             strTitle = "UI0247"; arrPage = new string[] { "UI0248" }; break;
            case TutorialKinds.eRoomSpecialModiList:    strTitle = "UI0249"; arrPage = new string[] { "UI0250" }; break;
            case TutorialKinds.eRoomSpecialModi:        strTitle = "UI0249"; arrPage = new string[] { "UI0251" }; break;
            case TutorialKinds.eMonsterSpeicalModiList: strTitle = "UI0252"; arrPage = new string[] { "UI0253" }; break;
            case TutorialKinds.eMonsterSpeicalModi:     strTitle = "UI0252"; arrPage = new string[] { "UI0254" }; break;
            default:                                    arrPage = new string[] { "UI0226" }; break;
        }
        textTitle.text = BData.GetStrings(strTitle);
        for (int i = 0; i < arrPage.Length; i++)
            tutorialTextList.Add(BData.GetStrings(arrPage[i]));
        if (eKind == TutorialKinds.eRushModeActionCard)
            tutorialTextList[0] += "\n\n" + BData.GetStrings("ui_tuto_rush_mode");
        if (eKind == TutorialKinds.eCorruptedHero)
        {
            tutorialImageList.Add(ResourceMgr.GetEtcSprite("prisonertuto01"));
            tutorialImageList.Add(ResourceMgr.GetEtcSprite("prisonertuto02"));
        }

        ShowTutorialPage(0);
    }

    public void CloseTutorial()
    {
        goTutorial.SetActive(false);
    }

    public void OnClickTutorialNextButton()
    {
        ShowTutorialPage(tutorialTextListPos + 1);
    }

    public void OnClickTutorialBackButton()
    {
        ShowTutorialPage(tutorialTextListPos - 1);
    }

    /// <summary>
    /// Stepping before the first page or past the last one closes the tutorial.
    /// </summary>
    void ShowTutorialPage(int nPos)
    {
        if (nPos < 0 || nPos >= tutorialTextList.Count)
        {
            CloseTutorial();
            return;
        }
        tutorialTextListPos = nPos;
        TextTutorial.text = tutorialTextList[nPos];
        bool bImage = tutorialImageList.Count > nPos;
        imgTutorial.gameObject.SetActive(bImage);
        if (bImage)
            imgTutorial.sprite = tutorialImageList[nPos];
        TextTutorial.alignment = bImage ? TextAnchor.UpperLeft : TextAnchor.UpperCenter;
        goTutoBackButton.SetActive(nPos > 0);
        goTutoNextButton.SetActive(nPos < tutorialTextList.Count - 1);
    }

    /// <summary>
    /// Lays the whole action tree out on the mini map, row by row. Passed rows fade, the current
    /// node is framed and, in the unknown-fate challenge, rows beyond the next one stay hidden.
    /// </summary>
    public void SettingActionMiniMap()
    {
        for (int i = 0; i < listMiniMapImg.Count; i++)
            listMiniMapImg[i].gameObject.SetActive(false);

        int nW = GC.current.eTaskTree.GetLength(0);
        int nH = GC.current.eTaskTree.GetLength(1);
        int nNowX = GC.nNowTaskTreeX;
        int nNowY = GC.nNowTaskTreeY;
        bool bUnknownFate = GC.current.eChallengeBatteKey == ChallengeBattleKey.eUnknownFate;

        glgMiniMapScroll.constraintCount = nW;
        // Row 0 is drawn at the bottom, so the grid is filled from the last row down.
        for (int y = nH - 1; y >= 0; y--)
        {
            for (int x = 0; x < nW; x++)
            {
                nextMiniMapItem.Init(GC.current.eTaskTree[x, y], x, y, bUnknownFate && y > nNowY + 1, x == nNowX && y == nNowY, y <= nNowY);
            }
        }

        goMiniMapRushBG.SetActive(GC.current.eBattleMode == BattleMode.eRush);
        miniMapPos = nH > 1 ? Mathf.Clamp01((float)Mathf.Max(nNowY, 0) / (nH - 1)) : 0f;
        srMiniMap.verticalNormalizedPosition = miniMapPos;
    }

    /// <summary>
    /// Opens the mini-map of the whole tree over the current panels, or goes back to them.
    /// </summary>
    public void OnClickMiniMap()
    {
        PlaySoundOneShot("popup_open", 0.15f);
        if (GC.eDungeonUIType == UIActionType.eMiniMap)
        {
            GC.eDungeonUIType = eDungeonViewBack;
            RollbackUI();
            return;
        }
        eDungeonViewBack = GC.eDungeonUIType;
        BackupUI(true);
        SettingUI(UIActionType.eMiniMap);
    }

    /// <summary>
    /// Steps the battle speed round listAttackSpd (its last entry, 0, pauses) and keeps it for the next battle.
    /// </summary>
    public void OnClickGameSpeed()
    {
        nAttackSpdIdx = (nAttackSpdIdx + 1) % listAttackSpd.Count;
        fBattleSpeed = listAttackSpd[nAttackSpdIdx];
        PlayerPrefs.SetFloat("BattleSpeed", fBattleSpeed);
    }

    public void OnClickZoomIn()
    {
        SetBattleZoom(nBattleZoom - 1);
    }

    public void OnClickZoomOut()
    {
        SetBattleZoom(nBattleZoom + 1);
    }

    /// <summary>
    /// A lower zoom level is a narrower field of view; the level stays within the camera's levels and is kept.
    /// </summary>
    void SetBattleZoom(int nVal)
    {
        nBattleZoom = Mathf.Clamp(nVal, 0, TouchCamera.single.aryZoonValue.Length - 1);
        TouchCamera.single.ChangeCameraZoom(nBattleZoom);
        PlayerPrefs.SetInt("BattleZoom", nBattleZoom);
    }
    #endregion

    #region Menu
    public void OnClickOptionMenu()
    {
        AddPage("PopupMenu", true);
    }

    public void ShowBattleInfo()
    {
        AddPage("PopupBattleInfo", true);
    }

    public void OnClickQuestInvenMenu()
    {
        AddPage("PopupQuest", true);
    }

    public void OnClickRelicInvenMenu()
    {
        AddPage("popupRelicInven", true);
    }

    public void OnClickRecipeMenu()
    {
        AddPage("PopupRecipe", true);
    }

    public void OnClickDifficultMenu()
    {
        PopupDifficult page = AddPage("PopupDifficult", true) as PopupDifficult;
        page.Init(GC.nDifficult, true);
    }

    /// <summary>
    /// The inherited monsters join the run at once; the inherited rooms wait in the build queue.
    /// </summary>
    public void Succession()
    {
        List<PlayerMonsterData> listMon = GC.listSuccMonster;
        List<PlayerMonsterData> listNew = new List<PlayerMonsterData>();
        for (int i = 0; i < listMon.Count; i++)
            listNew.Add(GC.CreateNewPlayerMonster(listMon[i].copy, false));
        GC.ClearSuccMonster();

        List<PlayerAreaData> listRoom = GC.listSuccRoom;
        for (int i = 0; i < listRoom.Count; i++)
        {
            PlayerAreaData data = listRoom[i].copy;
            data.isSuccession = true;
            GC.listDungeonSetData.Add(data);
            GC.current.dictSaveRoom.Remove(listRoom[i]);
        }

        if (listNew.Count > 0)
            ShowAcquireMonster(listNew);
        RefreshBatchMonster();
        SaveData();

        if (GC.listDungeonSetData.Count > 0)
        {
            nBunchCount = GC.listDungeonSetData.Count;
            SettingUI(UIActionType.eDungeonSet);
        }
    }

    public void GameOver()
    {
        if (bGameOver)
            return;

        bGameOver = true;
        if (MWUnit != null && MWUnit.isDead)
            GC.SetMWHPRate(0f);

        PopupGameOver popup = AddPage("PopupGameOver", true) as PopupGameOver;
        popup.Init();
    }
    #endregion

    #region Scene
    /// <summary>
    /// Runs the action named strAction after fDelay seconds: "NextScene", or "RemoveRoom" with the
    /// room data to show leaving. bRefresh rebuilds the dungeon after the action.
    /// </summary>
    public void WaitAndActionEnter(float fDelay, string strAction, object obj = null, bool bRefresh = false)
    {
        crWaitAndAction = StartCoroutine(WaitAndAction(fDelay, strAction, obj, bRefresh));
    }

    IEnumerator WaitAndAction(float fDelay, string strAction, object obj, bool bRefresh)
    {
        if (fDelay > 0f)
            yield return new WaitForSeconds(fDelay);

        crWaitAndAction = null;
        switch (strAction)
        {
            case "NextScene":
                NextScene();
                break;
            case "RemoveRoom":
                ShowDisappearRoom((PlayerAreaData)obj);
                break;
        }
        if (bRefresh)
            RefreshDungeon(false);
    }

    IEnumerator WaitAndSettingUI(float fDelay, UIActionType eType, string strFixText, bool bSound)
    {
        if (fDelay > 0f)
            yield return new WaitForSeconds(fDelay);

        SettingUI(eType, bSound, strFixText ?? string.Empty);
    }

    /// <summary>
    /// Moves the day on to whatever waits next: the chosen event branch's commands, queued card
    /// selectors and builds, the next event, the battle rewards left, the rush action points, and
    /// at last the action tree of the next day. bFade covers the change with the screen fade.
    /// </summary>
    public void NextScene(bool bFade = false)
    {
        if (bFade)
        {
            WaitAndSettingUIUnder(0f, 0.25f, 0.25f, 0.5f, true);
            return;
        }

        SetTopDesc(false, string.Empty);
        SetMiddleDesc(false, string.Empty);
        SetSelectItem(ItemType.eNone, null, true);
        bRefreshTopbar = true;

        bool bEventCmd = listAfterEventCmd.Count > 0;
        while (listAfterEventCmd.Count > 0)
        {
            string strCmd = listAfterEventCmd[0];
            listAfterEventCmd.RemoveAt(0);
            if (OnEventCmd(strCmd))
                return;
        }
        if (bEventCmd)
            RefreshDungeon(false);

        if (GC.listCardSelector.Count > 0)
        {
            SettingUI(UIActionType.eCardSelector);
            return;
        }
        if (GC.listDungeonSetData.Count > 0)
        {
            SettingUI(UIActionType.eDungeonSet);
            return;
        }
        if (GC.listRoomComponentSetData.Count > 0)
        {
            SettingUI(UIActionType.eRoomComponentSet);
            return;
        }
        if (GC.bDungeonSetToMonSet)
        {
            SettingUI(UIActionType.eMonsterSet);
            return;
        }

        if (eNextEventKey != EventKey.eNone)
        {
            EventKey eEvent = eNextEventKey;
            eNextEventKey = EventKey.eNone;
            if (eEvent == EventKey.eBattle)
            {
                GC.current.eLastActionEventKey = EventKey.eBattle;
                LoadActionBattle(TaskKey.eGeneralBattle, true);
                return;
            }
            SettingUI(UIActionType.eActionEvent);
            InitActionEvent(BData.GetEvent(eEvent));
            return;
        }

        if (!bBattleRewardEnd)
        {
            if (GC.listBattleReward.Count > 0)
            {
                SettingUI(UIActionType.eBattleResult);
                return;
            }
            bBattleRewardEnd = true;
        }

        if (GC.current.eBattleMode == BattleMode.eRush)
        {
            if (GC.eBattleType == TaskKey.eDungeon && GC.nAPDungeon > 0)
            {
                GC.listCardSelector.Add("eDungeon,3");
                SettingUI(UIActionType.eCardSelector);
                return;
            }
            if (GC.eBattleType == TaskKey.eEvent && GC.nAPEvent > 0)
            {
                GC.listCardSelector.Add("eEvent,3");
                SettingUI(UIActionType.eCardSelector);
                return;
            }
            if (bTotalStoreIn)
            {
                GC.current.eLastActionStoreItem = ActionStoreKey.eNone;
                LoadActionCard(TaskKey.eTotalDealer);
                return;
            }
        }

        bTotalStoreIn = false;
        bDarkDealerEnd = true;
        nTempEventSuccess = -1;
        eNowSceneTypeMain = SceneType.eNone;
        eNowSceneTypeSub = SceneType.eNone;
        GC.current.arrLastActionPoint = null;
        GC.current.eLastActionEventKey = EventKey.eNone;
        GC.current.eLastActionStoreItem = ActionStoreKey.eNone;
        GC.current.objBunchItems = null;

        // A won boss battle ends the tree: EndBossBattle draws the next world's tree and reloads.
        if (eBattleKind == TaskKey.eBossBattle)
        {
            SettingUI(UIActionType.eEndBossBattle);
            return;
        }

        SettingUI(UIActionType.eActionCardTree);
        actionTreeCanvas.InitActionTree();
        SaveData();
        // A start option is chosen before the inherited units are handed over, so they come here.
        if (GC.current.eBattleMode == BattleMode.eNormal && (GC.listSuccRoom.Count > 0 || GC.listSuccMonster.Count > 0))
            AddPage("PopupSuccession", true);
    }
    #endregion
}
