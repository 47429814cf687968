/*
 * Runs the title screen's pre-battle setup as a step-by-step wizard driven by StateMgr. InitState
 * counts the unlocked items that may be banned and builds the ordered step list from GC limits and
 * cleared difficulties. OnNext checks the current step before advancing, OnBack steps backward,
 * and SetPanel shows the widgets for one step. The custom-difficulty and beyond-stat methods keep
 * clamped per-key levels in dictSetCustomDifficultStat and dictSetBeyondStat.
 * RefreshBeyondCategoryTotalStatCnt fills the per-category totals, which both AddBeyondStat's cap
 * check and OnNext's battle-preview confirmation read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CC;
using System.Linq;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class pageTitle : UIMgr
{
    /// <summary>
    /// Advances one step, but only after the current state's check passes. A failed check returns
    /// without changing the panel or playing the click sound.
    /// </summary>
    public void OnNext(bool bSkip = false)
    {
        // If StateMgr is not initialized yet, the step list is built and the current state is
        // shown instead of advancing, so this press only displays a panel.
        if (!StateMgr.isInit)
        {
            InitState();
            SetPanel((State)StateMgr.nowState);
            return;
        }

        switch ((State)StateMgr.nowState)
        {
            // The battle mode list cannot advance until a challenge key has been chosen.
            case State.eBattleModeList:
                if (this.eSelectChallengeKey == ChallengeBattleKey.eNone)
                    return;
                break;
            case State.eSelectBattleMode:
                if (this.eSelectBattleMode == BattleMode.eNone)
                    return;
                else if (this.eSelectBattleMode == BattleMode.eRush)
                {
                    // In rush mode the selected difficulty moves to the entry flagged bLast that
                    // shares the current entry's eType, and nTempDiff takes that entry's level.
                    // Example: if entries 3, 4 and 5 share a type and 5 is bLast, selecting 3
                    // moves the index to 5. If no entry of that type is bLast, the index stays and
                    // nTempDiff takes the current level.
                    if (!listDiffData[nTempDifficultIdx].bLast)
                    {
                        for (var i = 0; i < listDiffData.Count; i++)
                        {
                            if (listDiffData[nTempDifficultIdx].eType == listDiffData[i].eType)
                            {
                                if (listDiffData[i].bLast)
                                {
                                    this.nTempDifficultIdx = i;
                                    // This break leaves only the for loop, so the level assignment
                                    // below still runs.
                                    break;
                                }
                            }
                        }
                        this.nTempDiff = listDiffData[nTempDifficultIdx].nLevel;
                    }
                }
                break;
            case State.eCharSelect:
                // A locked character blocks the step. If its skin is unlocked, an error message is
                // also shown, with hero-mode text appended when isHeromodeChar is set. A locked
                // skin then blocks on its own.
                if (!this.isUnlockedChar)
                {
                    if (this.isUnlockedSkin)
                        SetMsg(BData.GetStrings("UI0366") + (this.isHeromodeChar ? BData.GetStrings("ui_error_mw_from_heromode") : string.Empty), true, false, string.Empty, true);
                    return;
                }
                if (!this.isUnlockedSkin)
                    return;

                // The beyond step is removed and added back only when the selected mawang's
                // rebirth data has isBeyond, so changing characters does not leave a stale beyond
                // step in the sequence.
                StateMgr.RemoveState(State.eMWBeyond);

                if (GC.GetMWRebirthData(this.eSelectedMawang).isBeyond)
                {
                    StateMgr.AddState(State.eMWBeyond, State.eSelectBattleMode);
                }
                break;
            case State.eDifficult:
                // The difficulty step needs a selected mawang whose unit is in
                // BData.listUnlockMawang.
                if (this.eSelectedMawang == MawangKey.eNone)
                    return;
                if (this.eSelectedMawang != MawangKey.eNone && !BData.listUnlockMawang.Contains(BData.GetUnit(BData.GetMawang(this.eSelectedMawang).sMonID)))
                    return;
                break;
            // Both preview states return inside this case and never reach SetPanel below. They
            // either open the confirmation popup or call OnNewGame.
            case State.eBattlePreview:
            case State.eChallengeBattlePreview:
                bool bContinue = false;
                int nMaxSuccessionMon = GC.nMaxSuccessionMon;
                int nMaxSuccessionRoom = GC.nMaxSuccessionRoom;
                int nMaxMonsterContainer = GC.nMaxMonsterContainer;
                int nMaxRoomContainer = GC.nMaxRoomContainer;
                int nMaxBanMonster = GC.nMaxBanMonster;
                int nMaxBanRelic = GC.nMaxBanRelic;
                int nMaxBanRoom = GC.nMaxBanRoom;
                int nMaxBanEvent = GC.nMaxBanEvent;
                int nMaxBanSkill = GC.nMaxBanSkill;

                // Each limit that is positive but not yet filled adds an entry formatted as
                // "selected/max". Example: nMaxBanRelic 3 with 1 relic banned adds RelicBan as
                // "1/3". Limits that are zero or already filled add nothing.
                Dictionary<string, string> dictMsgParam = new Dictionary<string, string>();

                if (nMaxSuccessionMon > 0)
                {
                    if (nMaxSuccessionMon > listSelectMonsterData.Count)
                    {
                        dictMsgParam.Add("SuccMon", listSelectMonsterData.Count.ToString("N0") + "/" + nMaxSuccessionMon.ToString("N0"));
                    }
                }
                if (nMaxSuccessionRoom > 0)
                {
                    if (nMaxSuccessionRoom > listSelectRoomData.Count)
                    {
                        dictMsgParam.Add("SuccRoom", listSelectRoomData.Count.ToString("N0") + "/" + nMaxSuccessionRoom.ToString("N0"));
                    }
                }
                if (nMaxMonsterContainer > 0)
                {
                    if (nMaxMonsterContainer > listSelectSaveMonsterData.Count)
                    {
                        dictMsgParam.Add("MonContainer", listSelectSaveMonsterData.Count.ToString("N0") + "/" + nMaxMonsterContainer.ToString("N0"));
                    }
                }
                if (nMaxRoomContainer > 0)
                {
                    if (nMaxRoomContainer > listSelectSaveRoomData.Count)
                    {
                        dictMsgParam.Add("RoomContainer", listSelectSaveRoomData.Count.ToString("N0") + "/" + nMaxRoomContainer.ToString("N0"));
                    }
                }
                if (nMaxBanMonster > 0)
                {
                    if (nMaxBanMonster > listSelectBanMonster.Count)
                    {
                        dictMsgParam.Add("MonsterBan", listSelectBanMonster.Count.ToString("N0") + "/" + nMaxBanMonster.ToString("N0"));
                    }
                }
                if (nMaxBanRelic > 0)
                {
                    if (nMaxBanRelic > listSelectBanRelic.Count)
                    {
                        dictMsgParam.Add("RelicBan", listSelectBanRelic.Count.ToString("N0") + "/" + nMaxBanRelic.ToString("N0"));
                    }
                }
                if (nMaxBanRoom > 0)
                {
                    if (nMaxBanRoom > listSelectBanRoom.Count)
                    {
                        dictMsgParam.Add("RoomBan", listSelectBanRoom.Count.ToString("N0") + "/" + nMaxBanRoom.ToString("N0"));
                    }
                }
                if (nMaxBanEvent > 0)
                {
                    if (nMaxBanEvent > listSelectBanEvent.Count)
                    {
                        dictMsgParam.Add("EventBan", listSelectBanEvent.Count.ToString("N0") + "/" + nMaxBanEvent.ToString("N0"));
                    }
                }
                if (nMaxBanSkill > 0)
                {
                    if (nMaxBanSkill > listSelectBanSkill.Count)
                    {
                        dictMsgParam.Add("SkillBan", listSelectBanSkill.Count.ToString("N0") + "/" + nMaxBanSkill.ToString("N0"));
                    }
                }

                // For a beyond mawang, the four category totals together must reach nUserBeyondLv
                // + 1. Example: level 4 needs 5 points, so 3 assigned adds MWBeyond as "3/5".
                if(GC.GetMWRebirthData(eSelectedMawang).isBeyond)
                {
                    if(nCategory_1_TotalStatCnt + nCategory_2_TotalStatCnt + nCategory_3_TotalStatCnt + nCategory_4_TotalStatCnt < GC.nUserBeyondLv + 1)
                    {
                        dictMsgParam.Add("MWBeyond", (nCategory_1_TotalStatCnt + nCategory_2_TotalStatCnt + nCategory_3_TotalStatCnt + nCategory_4_TotalStatCnt).ToString("N0") + "/" + (GC.nUserBeyondLv + 1).ToString("N0"));
                    }
                }

                // Any unmet entry opens PopupBattleConfirm with all of the entries, and OnNewGame
                // is not called here.
                if (dictMsgParam.Count > 0)
                {
                    PopupBattleConfirm pp = (PopupBattleConfirm)AddPage("PopupBattleConfirm", true);
                    pp.Init(dictMsgParam);
                    bContinue = true;
                }


                if (!bContinue)
                    OnNewGame();
                return;
        }
        // Reached only by states whose check passed, or by states that have no check.
        SetPanel((State)StateMgr.nextState);
        PlaySoundOneShot("click", 0.15f);
    }

    /// <summary>
    /// Performs the same first-time setup as OnNext, then shows backState with the cancel sound.
    /// Going back is never validated.
    /// </summary>
    public void OnBack()
    {
        if (!StateMgr.isInit)
        {
            InitState();
            SetPanel((State)StateMgr.nowState);
            return;
        }
        SetPanel((State)StateMgr.backState);
        UIMgr.PlaySoundOneShot("cancel", 0.15f);
    }

    /// <summary>
    /// True when any ban limit in GC is positive or any count of unlocked bannable items is
    /// positive. Equipment is counted only through its unlock count. InitState reads this to decide
    /// whether eItemBanOption joins the steps, so the counts must be set before it is read.
    /// </summary>
    bool bBanable
    {
        get
        {
            if (GC.nMaxBanMonster > 0 || nUnlockBanUnitCnt > 0
                || GC.nMaxBanRelic > 0 || nUnlockBanRelicCnt > 0
                || GC.nMaxBanRoom > 0 || nUnLockBanRoomCnt > 0
                || nUnlockBanEquipCnt > 0
                || GC.nMaxBanSkill > 0 || nUnlockBanSkillCnt > 0
                || GC.nMaxBanEvent > 0 || nUnlockBanEventCnt > 0)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Creates StateMgr if it is missing, recomputes every unlock ban count, then hands StateMgr a
    /// fresh ordered step list.
    /// </summary>
    public void InitState()
    {
        if (StateMgr == null)
            StateMgr = new StateManager();

        /* Unlock Ban Unit */
        int cnt = GC.current.listUnlockUnit.Count;
        // Each count starts at the full unlock list size and drops by one for every entry that
        // obj.CheckBanAble rejects for the matching unlock-ban state. Example: 10 unlocked units
        // with 2 rejected gives nUnlockBanUnitCnt 8.
        for (int i = 0; i < GC.current.listUnlockUnit.Count; i++)
        {
            UnitData pBanData = BData.GetUnit(GC.current.listUnlockUnit[i]);
            if (!obj.CheckBanAble(State.eUnlockMonsterBan, pBanData))
                cnt--;
        }
        this.nUnlockBanUnitCnt = cnt;

        /* Unlock Ban Relic */
        cnt = GC.current.listUnlockRelic.Count;
        for (int i = 0; i < GC.current.listUnlockRelic.Count; i++)
        {
            RelicData pBanData = BData.GetRelic(GC.current.listUnlockRelic[i]);
            if (!obj.CheckBanAble(State.eUnlockRelicBan, pBanData))
                cnt--;
        }
        this.nUnlockBanRelicCnt = cnt;

        /* Unlock Ban Room */
        cnt = GC.current.listUnlockRoom.Count;
        for (int i = 0; i < GC.current.listUnlockRoom.Count; i++)
        {
            RoomData pBanData = BData.GetRoom(GC.current.listUnlockRoom[i]);
            if (!obj.CheckBanAble(State.eUnlockRoomBan, pBanData))
                cnt--;
        }
        this.nUnLockBanRoomCnt = cnt;

        /* Unlock Ban Equipment */
        cnt = GC.current.listUnlockEquip.Count;
        for (int i = 0; i < GC.current.listUnlockEquip.Count; i++)
        {
            EquipmentData pBanData = BData.GetEquipment(GC.current.listUnlockEquip[i]);
            if (!obj.CheckBanAble(State.eUnlockEquipmentBan, pBanData))
                cnt--;
        }
        this.nUnlockBanEquipCnt = cnt;

        /* Unlock Ban Skill */
        cnt = GC.current.listUnlockSkill.Count;
        for (int i = 0; i < GC.current.listUnlockSkill.Count; i++)
        {
            SkillData pBanData = BData.GetSkill(GC.current.listUnlockSkill[i]);
            if (!obj.CheckBanAble(State.eUnlockSkillBan, pBanData))
                cnt--;
        }
        this.nUnlockBanSkillCnt = cnt;

        /* Unlock Ban Event */
        cnt = GC.current.listUnlockEvent.Count;
        for (int i = 0; i < GC.current.listUnlockEvent.Count; i++)
        {
            EventData pBanData = BData.GetEvent(GC.current.listUnlockEvent[i]);
            if (!obj.CheckBanAble(State.eUnlockEventBan, pBanData))
                cnt--;
        }
        this.nUnlockBanEventCnt = cnt;

        // The order is main, character select, battle mode, then the optional succession,
        // container and ban-option steps, then difficulty, custom difficulty once eOrdeal is
        // cleared, and finally preview. eMWBeyond is not listed here; OnNext inserts it at
        // character select.
        List<pageTitle.State> listState = new List<State>();

        listState.Add(State.eMain);
        listState.Add(State.eCharSelect);
        listState.Add(State.eSelectBattleMode);

        if (GC.nMaxSuccessionMon > 0)
            listState.Add(State.eMonSucc);
        if (GC.nMaxMonsterContainer > 0)
            listState.Add(State.eMonContainer);
        if (GC.nMaxSuccessionRoom > 0)
            listState.Add(State.eRoomSucc);
        if (GC.nMaxRoomContainer > 0)
            listState.Add(State.eRoomContainer);

        // Reads the unlock counts computed just above.
        if (bBanable)
            listState.Add(State.eItemBanOption);

        listState.Add(State.eDifficult);

        if (GC.current.listClearDifficultType.Contains(DifficultType.eOrdeal))
            listState.Add(State.eCustomDifficult);

        listState.Add(State.eBattlePreview);
        StateMgr.Init(listState);
    }

    /// <summary>
    /// ResetMenu runs first and any arrow coroutine is stopped, so each case below only turns on
    /// the widgets its step needs.
    /// </summary>
    public void SetPanel(State state)
    {
        ResetMenu();
        if (crArrow != null)
            StopCoroutine(crArrow);

        switch (state)
        {
            case State.eMain:
                rtBG.gameObject.SetActive(true);
                OnMainMenu(0f);
                break;
            case State.eCharSelect:
                goBack.SetActive(true);
                goNext.SetActive(true);
                OnCharSelect();
                break;
            case State.eDifficult:
                goBackgroundBoard.SetActive(true);
                goBack.SetActive(true);
                goNext.SetActive(true);
                OnDiffSelect();
                break;

            // All ban lists share one panel. The chosen state is stored in stateNowBan before
            // OnBanList builds that list.
            case State.eMonsterBan:
            case State.eUnlockMonsterBan:
            case State.eRelicBan:
            case State.eUnlockRelicBan:
            case State.eRoomBan:
            case State.eUnlockRoomBan:
            case State.eUnlockEquipmentBan:
            case State.eUnlockSkillBan:
            case State.eEventBan:
            case State.eUnlockEventBan:
            case State.eSkillBan:
                goBackgroundBoard.SetActive(true);
                this.stateNowBan = state;
                goSelectBan.SetActive(true);
                goTopTitle.SetActive(true);
                OnBanList(state);
                break;
            case State.eItemBanOption:
                goBackgroundBoard.SetActive(true);
                goBack.SetActive(true);
                goNext.SetActive(true);
                goTopTitle.SetActive(true);
                OnItemBanOption();
                break;
            case State.eMonSucc:
                goBackgroundBoard.SetActive(true);
                goBack.SetActive(true);
                goNext.SetActive(true);
                goTopTitle.SetActive(true);
                InitSuccession(false);
                break;

            case State.eRoomSucc:
                goBackgroundBoard.SetActive(true);
                goBack.SetActive(true);
                goNext.SetActive(true);
                goTopTitle.SetActive(true);
                InitRoomSuccession(false);
                break;

            // This step activates btnGameStart and does not activate goNext.
            case State.eBattlePreview:
                goBackgroundBoard.SetActive(true);
                goBack.SetActive(true);
                goTopTitle.SetActive(true);
                btnGameStart.gameObject.SetActive(true);
                InitBattlePreview();
                break;

            case State.eMonContainer:
                goBackgroundBoard.SetActive(true);
                goBack.SetActive(true);
                goNext.SetActive(true);
                goTopTitle.SetActive(true);
                InitMonContainer(false);
                break;

            case State.eRoomContainer:
                goBackgroundBoard.SetActive(true);
                goBack.SetActive(true);
                goNext.SetActive(true);
                goTopTitle.SetActive(true);
                InitRoomContainer(false);
                break;
            case State.eSelectBattleMode:
                goBack.SetActive(true);
                goNext.SetActive(true);
                goSelectBattleMode.SetActive(true);

                // The battle-mode tutorial appears only while the PlayerPrefs flag is 0, and the
                // flag is set to 1 right after it is shown.
                if (PlayerPrefs.GetInt("TutorialBattleMode", 0) == 0)
                {
                    ShowTutorialBattleMode();
                    PlayerPrefs.SetInt("TutorialBattleMode", 1);
                }

                // Every card starts with a placeholder sprite, a "? ? ?" name and a hidden
                // description. The reveal coroutines started below then replace them.
                this.imgNormalBattle.sprite = ResourceMgr.GetEtcSprite("illustimg3");
                this.imgRushBattle.sprite = ResourceMgr.GetEtcSprite("illustimg3");
                this.imgChallengeBattle.sprite = ResourceMgr.GetEtcSprite("illustimg3");

                textNormalBattleName.text = "? ? ?";
                this.textNormalBattleDesc.gameObject.SetActive(false);

                textChallengeBattleName.text = "? ? ?";
                this.textChallengeBattleDesc.gameObject.SetActive(false);

                textRushBattleName.text = "? ? ?";
                this.textRushBattleDesc.gameObject.SetActive(false);

                // Stopping earlier reveals keeps a re-entered step from running two coroutines on
                // the same card.
                if (crNormalMode != null)
                    StopCoroutine(crNormalMode);

                if (crChallengeMode != null)
                    StopCoroutine(crChallengeMode);

                if (crRushMode != null)
                    StopCoroutine(crRushMode);

                // Each revealed card's start time is 0.3 later than the one before it. The
                // challenge card is revealed only after eHard is cleared, so rush starts at 0.6
                // instead of 0.3. Without that clear, the challenge card keeps its placeholder.
                float time = 0f;

                this.crNormalMode = StartCoroutine(ShowBattleMode(imgNormalBattle, ResourceMgr.GetEtcSprite("NormalBattle"), time, textNormalBattleName, textNormalBattleDesc.gameObject, BData.GetStrings("UI0341")));
                time += 0.3f;

                if (GC.current.listClearDifficultType.Contains(DifficultType.eHard))
                {
                    this.crChallengeMode = StartCoroutine(ShowBattleMode(imgChallengeBattle, ResourceMgr.GetEtcSprite("ChallengeBattle"), time, textChallengeBattleName, textChallengeBattleDesc.gameObject, BData.GetStrings("UI0342")));
                    time += 0.3f;
                }

                this.crRushMode = StartCoroutine(ShowBattleMode(imgRushBattle, ResourceMgr.GetEtcSprite("illustimg4"), time, textRushBattleName, textRushBattleDesc.gameObject, BData.GetStrings("ui_rush")));

                // Re-highlights the mode that was chosen earlier, if any.
                if (eSelectBattleMode == BattleMode.eNormal)
                {
                    SelectNormalBattle(false);
                }
                else if (eSelectBattleMode == BattleMode.eChallenge)
                {
                    SelectChallengeBattle(false);
                }
                else if (eSelectBattleMode == BattleMode.eRush)
                {
                    SelectUnknownBattle1(false);
                }
                break;

            case State.eBattleModeList:
                goBack.SetActive(true);
                // nChallengeIdx must be a valid index into listChallengeData.
                InitBattleModeList(listChallengeData[nChallengeIdx]);
                break;
            case State.eChallengeBattlePreview:
                goBackgroundBoard.SetActive(true);
                goBack.SetActive(true);
                goTopTitle.SetActive(true);
                btnGameStart.gameObject.SetActive(true);
                InitChallengeBattlePreview();
                break;
            case State.eMWBeyond:
                goBackgroundBoard.SetActive(true);
                goBack.SetActive(true);
                goNext.SetActive(true);
                goTopTitle.SetActive(true);
                InitMWBeyond();
                break;
            case State.eCustomDifficult:
                goBackgroundBoard.SetActive(true);
                goBack.SetActive(true);
                goNext.SetActive(true);
                InitCustomDifficult();
                break;
        }
    }

    /// <summary>
    /// Hides every pooled item, then takes one item from nextCustomDifficultItem for each entry in
    /// BData.dictCustomDifficult. A stored level above that entry's nMaxLv is clamped in the
    /// dictionary itself before it is shown. Keys with no stored level show 0 and are not added.
    /// </summary>
    public void InitCustomDifficult()
    {
        goCustomDifficult.SetActive(true);
        for (int i = 0; i < listCustomDifficultItem.Count; i++)
            listCustomDifficultItem[i].gameObject.SetActive(false);

        // Created only once, so levels set earlier survive later visits to this step.
        if (dictSetCustomDifficultStat == null)
            dictSetCustomDifficultStat = new Dictionary<CustomDifficultKey, int>();

        var list = new List<CustomDifficultData>(BData.dictCustomDifficult.Values);

        for (int i = 0; i < list.Count; i++)
        {
            var item = nextCustomDifficultItem;
            int tempVal = 0;
            if (dictSetCustomDifficultStat.ContainsKey(list[i].eKey))
            {
                if (dictSetCustomDifficultStat[list[i].eKey] > list[i].nMaxLv)
                    dictSetCustomDifficultStat[list[i].eKey] = list[i].nMaxLv;
                tempVal = dictSetCustomDifficultStat[list[i].eKey];
            }
            item.Init(list[i], tempVal, (RectTransform)goCustomDifficult.transform, true);
        }

        // The total reward exp bonus is formatted as a whole percentage, for example 0.25 shown as
        // 25%.
        textCustomDifficultTotalPer.text = BData.GetStrings("ui_add_exp") + " : " + GC.GetCustomDifficultTotalRewardExp(dictSetCustomDifficultStat).ToString("P0");
    }

    /// <summary>
    /// Adds nVal, which is negative to lower the level, and clamps the result to between 0 and
    /// nMaxLv. Example: level 4 with max 5 and +3 gives 5; level 1 with -2 gives 0. It refreshes
    /// the total label and returns the stored level. dictSetCustomDifficultStat must already exist,
    /// which InitCustomDifficult ensures.
    /// </summary>
    public int AddCustomDifficultStat(CustomDifficultKey eKey, int nVal)
    {
        if (!dictSetCustomDifficultStat.ContainsKey(eKey))
            dictSetCustomDifficultStat.Add(eKey, 0);

        int temp = dictSetCustomDifficultStat[eKey];
        if (temp + nVal < 0)
            temp = 0;
        else if (temp + nVal > BData.GetCustomDifficultData(eKey).nMaxLv)
            temp = BData.GetCustomDifficultData(eKey).nMaxLv;
        else
            temp += nVal;

        dictSetCustomDifficultStat[eKey] = temp;

        textCustomDifficultTotalPer.text = BData.GetStrings("ui_add_exp") + " : " + GC.GetCustomDifficultTotalRewardExp(dictSetCustomDifficultStat).ToString("P0");

        return dictSetCustomDifficultStat[eKey];
    }

    /// <summary>
    /// The description and title are set for any mawang. Category slots are filled only when its
    /// rebirth data has isBeyond, using up to four key lists from listBeyondTS.
    /// </summary>
    public void InitMWBeyond()
    {
        int beyondLv = GC.nUserBeyondLv;
        long curExp = GC.uUserBeyondExp;

        textBeyondDesc.text = BData.GetStrings("ui_beyond_point") + " : " + (beyondLv + 1) + "\n" + BData.GetStrings("ui_beyond_desc");
        goMWBeyond.SetActive(true);
        var mawang = BData.GetMawang(eSelectedMawang);
        textTopTitle.text = mawang.strName + " " + BData.GetStrings("ui_beyond_ts");
        var rebirth = GC.GetMWRebirthData(eSelectedMawang);
        if (!rebirth.isBeyond)
            return;


        var ts1 = mawang.listBeyondTS.Count > 0 ? mawang.listBeyondTS[0] : null;
        var ts2 = mawang.listBeyondTS.Count > 1 ? mawang.listBeyondTS[1] : null;
        var ts3 = mawang.listBeyondTS.Count > 2 ? mawang.listBeyondTS[2] : null;
        var ts4 = mawang.listBeyondTS.Count > 3 ? mawang.listBeyondTS[3] : null;

        // The progress is curExp divided by CalcNeedExpBeyond(beyondLv), or 0 with no exp.
        // Example: 150 of 600 shows 25%. The shown level is beyondLv + 1.
        float per = curExp > 0 ? (float)curExp / (float)GC.CalcNeedExpBeyond(beyondLv) : 0f;
        textMWBeyondLV.text = BData.GetStrings("ui_beyond") + " Lv." + (beyondLv + 1).ToString("N0") + " (" + per.ToString("P0") + ")";
        // The label is widened to its preferred width plus 10, then rtMWBeyondLV is moved left by
        // half that width. Example: a width of 200 gives an x of -100.
        textMWBeyondLV.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textMWBeyondLV.preferredWidth + 10);
        rtMWBeyondLV.anchoredPosition = new Vector2(textMWBeyondLV.rectTransform.sizeDelta.x * 0.5f * -1f, rtMWBeyondLV.anchoredPosition.y);

        // Slot i of the category gets key i along with its stored points, or 0, and the category
        // number. The slot list must hold at least as many slots as there are keys. The category
        // total is re-summed afterward.
        if (ts1 != null)
        {
            for (int i = 0; i < ts1.Count; i++)
            {
                BeyondTSKey eKey = ts1[i];
                listBeyondCategory_1[i].Init(eKey, dictSetBeyondStat.ContainsKey(eKey) ? dictSetBeyondStat[eKey] : 0, 1);
            }
            RefreshBeyondCategoryTotalStatCnt(1);
        }
        if (ts2 != null)
        {
            for (int i = 0; i < ts2.Count; i++)
            {
                BeyondTSKey eKey = ts2[i];
                listBeyondCategory_2[i].Init(eKey, dictSetBeyondStat.ContainsKey(eKey) ? dictSetBeyondStat[eKey] : 0, 2);
            }
            RefreshBeyondCategoryTotalStatCnt(2);
        }
        if (ts3 != null)
        {
            for (int i = 0; i < ts3.Count; i++)
            {
                BeyondTSKey eKey = ts3[i];
                listBeyondCategory_3[i].Init(eKey, dictSetBeyondStat.ContainsKey(eKey) ? dictSetBeyondStat[eKey] : 0, 3);
            }
            RefreshBeyondCategoryTotalStatCnt(3);
        }
        if (ts4 != null)
        {
            for (int i = 0; i < ts4.Count; i++)
            {
                BeyondTSKey eKey = ts4[i];
                listBeyondCategory_4[i].Init(eKey, dictSetBeyondStat.ContainsKey(eKey) ? dictSetBeyondStat[eKey] : 0, 4);
            }
            RefreshBeyondCategoryTotalStatCnt(4);
        }
    }

    /// <summary>
    /// Sums nStat over every slot in the chosen category's list, writes "total/max" and stores the
    /// total in the field that AddBeyondStat and OnNext read. Any index outside 1 to 4 changes
    /// nothing.
    /// </summary>
    public void RefreshBeyondCategoryTotalStatCnt(int nCateIdx)
    {
        int nTotalCnt = 0;

        if (nCateIdx == 1)
        {
            nTotalCnt = 0;
            for (int i = 0; i < listBeyondCategory_1.Count; i++)
            {
                nTotalCnt = nTotalCnt + listBeyondCategory_1[i].nStat;
            }

            textBeyondCategory_1_StatPoint.text = nTotalCnt.ToString("N0") + "/" + GC.GetBeyondCategoryMax(nCateIdx).ToString("N0");
            nCategory_1_TotalStatCnt = nTotalCnt;
        }
        else if (nCateIdx == 2)
        {
            nTotalCnt = 0;
            for (int i = 0; i < listBeyondCategory_2.Count; i++)
            {
                nTotalCnt = nTotalCnt + listBeyondCategory_2[i].nStat;
            }

            textBeyondCategory_2_StatPoint.text = nTotalCnt.ToString("N0") + "/" + GC.GetBeyondCategoryMax(nCateIdx).ToString("N0");
            nCategory_2_TotalStatCnt = nTotalCnt;
        }
        else if (nCateIdx == 3)
        {
            nTotalCnt = 0;
            for (int i = 0; i < listBeyondCategory_3.Count; i++)
            {
                nTotalCnt = nTotalCnt + listBeyondCategory_3[i].nStat;
            }

            textBeyondCategory_3_StatPoint.text = nTotalCnt.ToString("N0") + "/" + GC.GetBeyondCategoryMax(nCateIdx).ToString("N0");
            nCategory_3_TotalStatCnt = nTotalCnt;
        }
        else if (nCateIdx == 4)
        {
            nTotalCnt = 0;
            for (int i = 0; i < listBeyondCategory_4.Count; i++)
            {
                nTotalCnt = nTotalCnt + listBeyondCategory_4[i].nStat;
            }

            textBeyondCategory_4_StatPoint.text = nTotalCnt.ToString("N0") + "/" + GC.GetBeyondCategoryMax(nCateIdx).ToString("N0");
            nCategory_4_TotalStatCnt = nTotalCnt;
        }
    }

    /// <summary>
    /// Rejects the change when the category total plus nVal would exceed the category max,
    /// returning the stored value unchanged. Example: max 10 with total 9 rejects +2 even if the
    /// key is below its own max. An nCate outside 1 to 4 skips this check. The category total is
    /// not updated here; it changes only when RefreshBeyondCategoryTotalStatCnt re-sums the slots.
    /// </summary>
    public int AddBeyondStat(BeyondTSKey eKey, int nVal, int nCate)
    {
        if (!dictSetBeyondStat.ContainsKey(eKey))
            dictSetBeyondStat.Add(eKey, 0);

        int temp = dictSetBeyondStat[eKey];

        if (nCate == 1)
        {
            if (nCategory_1_TotalStatCnt + nVal > GC.GetBeyondCategoryMax(nCate))
            {
                return dictSetBeyondStat[eKey];
            }
        }
        else if (nCate == 2)
        {
            if (nCategory_2_TotalStatCnt + nVal > GC.GetBeyondCategoryMax(nCate))
            {
                return dictSetBeyondStat[eKey];
            }
        }
        else if (nCate == 3)
        {
            if (nCategory_3_TotalStatCnt + nVal > GC.GetBeyondCategoryMax(nCate))
            {
                return dictSetBeyondStat[eKey];
            }
        }
        else if (nCate == 4)
        {
            if (nCategory_4_TotalStatCnt + nVal > GC.GetBeyondCategoryMax(nCate))
            {
                return dictSetBeyondStat[eKey];
            }
        }


        // The per-key value is clamped to between 0 and the key's nMax. Example: a key at 2 with
        // nMax 3 given +5 stores 3.
        if (temp + nVal < 0)
            temp = 0;
        else if (temp + nVal > BData.GetBeyondData(eKey).nMax)
            temp = BData.GetBeyondData(eKey).nMax;
        else
            temp += nVal;

        dictSetBeyondStat[eKey] = temp;
        return dictSetBeyondStat[eKey];
    }
}
