/*
 * A general message box used both for plain notices and for yes/no confirmations. Callers first
 * configure it with SetMsg or SetYesNo, which choose the visible buttons, set the text, grow the
 * panel for long text and store a command string. ClickYes, ClickNo and Close then switch on that
 * string to run the matching action. Most actions remove this popup from the page stack and call
 * into the defence page, the title page, other popups or the game state. Command strings with no
 * case fall back to just closing the popup, and the Escape key routes to one of the three
 * handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using CC;

public class PopupMsg : UIPage
{
    public Text textMsg;
    public GameObject goConfirm;
    public GameObject goYes;
    public GameObject goNo;
    public GameObject goClose;
    public RectTransform rtPanel;

    /// <summary>
    /// Command string chosen by the caller; it decides what ClickYes, ClickNo and Close do.
    /// </summary>
    private string strCmd = string.Empty;
    /// <summary>
    /// Extra value for the command, set only by SetYesNo. UnlockMonsterBatch expects it to be a
    /// boxed long monster UID.
    /// </summary>
    private object obj;

    #region [Life Cycle]
    /// <summary>
    /// Shows the confirm button when bConfirm is set, the close button when bClose is set, and the
    /// message. With the default cmd of "", every handler takes its default case and only closes
    /// the popup.
    /// </summary>
    public void SetMsg(string strMsg, bool bConfirm = true, bool bClose = false, string cmd = "")
    {
        this.goConfirm.SetActive(bConfirm);
        this.goYes.SetActive(false);
        this.goNo.SetActive(false);
        this.goClose.SetActive(bClose);
        this.textMsg.text = strMsg;
        // The panel grows only when the text is taller than 286, since 286 + 64 = 350. For
        // example, a preferred height of 300 gives 364, so the panel becomes 380 tall. Shorter
        // text leaves the panel at its current height.
        if (this.textMsg.preferredHeight + 64f > 350f)
        {
            this.rtPanel.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, textMsg.preferredHeight + 80);
        }
        this.strCmd = cmd;
    }

    /// <summary>
    /// Shows Yes and No, hides confirm, and shows close only when canClose is set. The obj argument
    /// is stored for ClickYes to use.
    /// </summary>
    public void SetYesNo(string cmd, string strMsg, bool canClose = false, object obj = null)
    {
        this.strCmd = cmd;
        this.obj = obj;

        this.goYes.SetActive(true);
        this.goNo.SetActive(true);
        this.goClose.SetActive(canClose);
        this.goConfirm.SetActive(false);

        this.textMsg.text = strMsg;
        if(this.textMsg.preferredHeight + 64f > 350f)
        {
            this.rtPanel.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, textMsg.preferredHeight + 80);
        }
    }

    protected override void Update()
    {
        base.Update();

        //Back Key
        if (Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this)
        {
            // Escape prefers close, then No, then Yes, so a box with only the confirm button acts
            // as if confirm had been pressed.
            if (goClose.activeInHierarchy)
            {
                Close();
            }
            else if (goNo.activeInHierarchy)
            {
                ClickNo();
            }
            else
            {
                ClickYes();
            }
        }
    }
    #endregion

    #region [GUI]
    public void ClickYes()
    {
        UIMgr.PlaySoundOneShot("click", 0.15f);

        // Most cases remove this popup before acting, so the action runs with the message already
        // off the page stack. Rest, MonsterBatch and the skip or none commands act first and
        // remove it afterwards. Retire and Quit do not remove it here at all.
        switch (strCmd)
        {
            case "UseNextDifficult":
                {
                    UIMgr.RemoveTop(true);
                    if (PopupGameOver.single != null)
                    {
                        PopupGameOver.single.Rebirth();
                    }
                }
                break;
            case "RealRoomChange":
                {
                    UIMgr.RemoveTop(true);
                    pageDefence.obj.RealDungeonRoomChn();
                }
                break;
            case "RealSetupRoomComponent":
                {
                    UIMgr.RemoveTop(true);
                    pageDefence.obj.SetupRoomComponent(true);
                }
                break;
            case "UnlockMonsterBatch":
                {
                    UIMgr.RemoveTop(true);
                    // When the UID is missing or no player monster matches it, the handler returns
                    // after the popup is closed and changes nothing.
                    if (obj == null)
                    {
                        return;
                    }

                    PlayerMonsterData monster = GC.GetPlayerMonster((long)obj);
                    if (monster == null)
                    {
                        return;
                    }

                    // Zeroes the monster's battle area UID and lifts its batch lock, then
                    // refreshes the batch view and its sorted list.
                    monster.uBattleAreaUID = 0;
                    monster.isBatchLock = false;

                    pageDefence.obj.RefreshBatchMonster();
                    pageDefence.obj.RefreshBatchMonsterListSort(true);
                }
                break;
            case "develop_reset":
                {
                    UIMgr.RemoveTop(true);
                    // Wipes all PlayerPrefs and replaces the in-memory save and options with new
                    // objects before reloading the start scene.
                    PlayerPrefs.DeleteAll();
                    GC.current = new SaveData();
                    GC.option = new SaveOption();
                    UIMgr.ChangeScene("0_Start", 1f, 1f, Color.gray);
                }
                break;
            case "MonRebatch":
                {
                    UIMgr.RemoveTop(true);
                    if (pageDefence.obj != null)
                    {
                        pageDefence.obj.PlayerMonsterReBatch(true);
                    }
                }
                break;
            case "EnoughSoul":
                {
                    UIMgr.RemoveTop(true);
                    if (pageDefence.obj != null)
                    {
                        pageDefence.obj.OnSacrifice(true);
                    }
                }
                break;
            case "BookClear":
                {
                    UIMgr.RemoveTop(true);
                    if (pageDefence.obj != null)
                    {
                        // Keeps popping pages until the defence page reports that its main view is
                        // focused, then advances the scene.
                        while (!pageDefence.obj.isFocusedMain)
                        {
                            UIMgr.RemoveTop(true);
                        }

                        pageDefence.obj.NextScene(true);
                    }
                }
                break;
            case "BuySkin":
                {
                    UIMgr.RemoveTop(true);
                    if (pageTitle.obj != null)
                    {
                        pageTitle.obj.RealBuySkin();
                    }
                }
                break;
            case "CancelSaveRoom":
                {
                    UIMgr.RemoveTop(true);
                    if (pageTitle.obj != null)
                    {
                        pageTitle.obj.SelectSuccRoom(pageTitle.obj.itemTempSuccRoom, true);
                    }
                }
                break;
            case "CancelSaveMon":
                {
                    UIMgr.RemoveTop(true);
                    if (pageTitle.obj != null)
                    {
                        pageTitle.obj.SelectSuccMon(pageTitle.obj.itemTempSuccMon, true);
                    }
                }
                break;
            case "SkipBanMonster":
            case "SkipMonSave":
            case "SkipMonSucc":
            case "SkipRoomSave":
            case "SkipRoomSucc":
                {
                    UIMgr.RemoveTop(true);
                    if (pageTitle.obj != null)
                    {
                        pageTitle.obj.OnNext(true);
                    }
                }
                break;
            case "RealPurchase":
                {
                    UIMgr.RemoveTop(true);
                    if (!GC.isVIP) //#38369. 프리미엄 패스 아직 없음
                    {
                        // PopupRebirthStore.single is not null-checked, so the store popup must be
                        // open when this command is used.
                        PopupRebirthStore.single.OnRealBuyProduct();
                    }
                }
                break;
            case "RebirthChk":
                {
                    UIMgr.RemoveTop(true);
                    // Saves player data before switching to the title scene.
                    SaveManager.PlayerDataSave();
                    UIMgr.ChangeScene("1_Title", 1f, 0.5f, Color.black);
                    UIMgr.PlaySoundOneShot("se_111_rebirth", 0.15f); // 피니셔 기술 조합 이펙트 음원 (05.04 변경내용)
                }
                break;
            case "RoomSpecialModi":
                {
                    UIMgr.RemoveTop(true);

                    pageDefence.obj.InitSpecialModiRoomMake();
                }
                break;
            case "Review":
                {
                    UIMgr.RemoveTop(true);

                    Application.OpenURL("market://details?id=com.VeldaFen.DungeonMaker");
                }
                break;
            case "SkipBuild":
                {
                    UIMgr.RemoveTop(true);
                    pageDefence.obj.RealSkipBuild();
                }
                break;
            case "Retire":
                {
                    GC.OnRetire();
                }
                break;
            case "Quit":
                {
                    Application.Quit();
                }
                break;
            case "GoToMain":
                {
                    UIMgr.RemoveTop(true);
                    UIMgr.ChangeScene("1_Title", 1f, 0.5f, Color.black);
                }
                break;
            case "Rest":
                {
                    // Calls HealMawangByRate with 0.3, clears fatigue and marks the no-rest
                    // survival quest as failed. In rush mode it also takes one from nAPDungeon.
                    GC.HealMawangByRate(0.3f);
                    GC.SetInt(ValueKey.eFatigue, 0);
                    GC.SetQuestFail(QuestType.eSurvivalNoRest);

                    if (GC.current.eBattleMode == BattleMode.eRush)
                    {
                        GC.nAPDungeon--;
                    }

                    pageDefence.obj.NextScene(true);

                    UIMgr.RemoveTop(true);
                }
                break;
            case "NextDay":
                {
                    UIMgr.RemoveTop(true);
                    GC.listBattleReward.Clear();
                    pageDefence.obj.NextDay();
                }
                break;
            case "MonsterBatch":
                {
                    pageDefence.obj.SaveMonsterBatch(true);
                    UIMgr.RemoveTop(true);
                }
                break;
            case "SkipUnitSkillChange":
                {
                    // Outside rush mode the sub-scene is cleared and the next scene loads. In rush
                    // mode the total dealer action card loads instead. The popup is removed with
                    // false here, unlike most cases.
                    if (GC.current.eBattleMode != BattleMode.eRush)
                    {
                        pageDefence.obj.eNowSceneTypeSub = SceneType.eNone;
                        pageDefence.obj.NextScene(true);
                    }
                    else
                    {
                        pageDefence.obj.LoadActionCard(TaskKey.eTotalDealer, 1f, 1f);
                    }
                    UIMgr.RemoveTop(false);
                }
                break;
            case "NoneMonEquipChange":
            case "NoneRoomLvUp":
            case "NoneMonsterLvUp":
            case "SkipMonCompose":
            case "SkipMWCompose":
            case "SkipMonEquipSet":
                {
                    // Each of these commands skips the current sub-scene the same way: it clears
                    // eNowSceneTypeSub, advances the scene, then removes the popup with false.
                    pageDefence.obj.eNowSceneTypeSub = SceneType.eNone;
                    pageDefence.obj.NextScene(true);
                    UIMgr.RemoveTop(false);
                }
                break;
            case "SkipRewardSelect":
                {
                    // A running card-selection coroutine is stopped before the skip flag is
                    // cleared and the scene advances.
                    if (pageDefence.obj.crShowCardSelect != null)
                    {
                        StopCoroutine(pageDefence.obj.crShowCardSelect);
                    }
                    pageDefence.obj.bSkipDungeon = false;
                    GC.nAPDungeon = 0; //던전모드 스킵은 진행중인 던전을 삭제해야하는 문제때문에 요런다.
                    pageDefence.obj.eNowSceneTypeSub = SceneType.eNone;
                    pageDefence.obj.NextScene(true);
                    UIMgr.RemoveTop(true);
                }
                break;
            case "SkipTotalDealer":
                {
                    if(pageDefence.obj.crShowCardSelect != null)
                    {
                        StopCoroutine(pageDefence.obj.crShowCardSelect);
                    }
                    // Handled like SkipRewardSelect, except that it clears bTotalStoreIn and
                    // leaves nAPDungeon unchanged.
                    pageDefence.obj.bTotalStoreIn = false;
                    pageDefence.obj.eNowSceneTypeSub = SceneType.eNone;
                    pageDefence.obj.NextScene(true);
                    UIMgr.RemoveTop(true);
                }
                break;
            // Unknown commands, including the empty one that SetMsg sets by default, only close
            // the popup.
            default:
                {
                    UIMgr.RemoveTop(true);
                }
                break;
        }
    }

    public void ClickNo()
    {
        UIMgr.PlaySoundOneShot("cancel", 0.15f);

        switch (strCmd)
        {
            // For Rest, declining also unselects every card on the defence page before closing.
            case "Rest":
                {
                    pageDefence.obj.AllCardUnClick();
                    UIMgr.RemoveTop(true);
                }
                break;
            default:
                {
                    UIMgr.RemoveTop(true);
                }
                break;
        }
    }

    public void Close()
    {
        // Apart from the cases below, closing with the close button or Escape just removes the
        // popup for any command.
        switch (strCmd)
        {
            // Closing behaves like Yes and still calls Rebirth.
            case "UseNextDifficult":
                {
                    UIMgr.RemoveTop(true);
                    if (PopupGameOver.single != null)
                    {
                        PopupGameOver.single.Rebirth();
                    }
                }
                break;
            // Removes the popup and returns to the start scene.
            case "bad_access":
                {
                    UIMgr.RemoveTop(true);
                    UIMgr.ChangeScene("0_Start", 1f, 1f, Color.gray);

                }
                break;
            // SleepByBook shares BookClear's handling: it pops pages until the defence main view
            // is focused, then advances the scene.
            case "SleepByBook":
            case "BookClear":
                {
                    UIMgr.RemoveTop(true);
                    if (pageDefence.obj != null)
                    {
                        while (!pageDefence.obj.isFocusedMain)
                        {
                            UIMgr.RemoveTop(true);
                        }

                        pageDefence.obj.NextScene(true);
                    }
                }
                break;
            default:
                {
                    UIMgr.RemoveTop(true);
                }
                break;
        }
    }
    #endregion
}
