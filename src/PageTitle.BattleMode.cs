/*
 * Drives the title screen's battle-mode flow: picking normal, challenge or rush mode, paging
 * through challenge entries, choosing a challenge difficulty and filling the pre-battle preview
 * panel. The mode buttons stop any running frame pulse, start a new one on the chosen frame, store
 * the mode in eSelectBattleMode, then clear and re-add StateMgr states to set which pages follow.
 * The challenge pages share nChallengeIdx, listChallengeData, eSelectChallengeKey and
 * nSelectChallengeDiff; ViewChallengeBattle and SelectChallenge write the selection, which
 * InitChallengeBattlePreview and ViewChallengeDifficult later read. It also holds the skin
 * purchase prompt, the one-shot achievement upload and looping arrow and card-flip animations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using CC;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class pageTitle : UIMgr
{
    /// <summary>
    /// Shared static slot for a pageTitle instance; it stays null until some code assigns it.
    /// </summary>
    public static pageTitle obj = null;

    #region    챌린지 배틀 전 미리보기 페이지
    /// <summary>
    /// Fills the challenge preview panel from the stored challenge key, difficulty and selected
    /// mawang. Stored levels are shown plus one, so level 0 reads "Lv.1". The ban rows are stacked
    /// 60 units apart, counted by what SetupBattlePreviewBanItem returns.
    /// </summary>
    public void InitChallengeBattlePreview()
    {
        goChallengeBattlePreview.SetActive(true);

        textTopTitle.text = BData.GetStrings("UI0324");

        textChallengeBattlePreviewMWLv.text = BData.GetMawang(eSelectedMawang).strName + "\n" + "Lv." + (GC.GetMWRebirthData(eSelectedMawang).nRebirthLv + 1);

        CC.ChallengeBattleData challengeBattle = BData.GetChallengeBattle(eSelectChallengeKey);

        textSelectChallengeBattleName.text = challengeBattle.strName;
        imgSelectChallengeBattleThumb.sprite = challengeBattle.thumb;
        // Tints the difficulty badge by index 0 to 3, all at 0.7 alpha; any other index keeps the
        // color from the last call.
        if (nSelectChallengeDiff == 0)
        {
            imgSelectChallengeBattleDiff.color = new Color(0.003921569f, 0.6f, 0.2745098f, 0.7f);
        }
        else if (nSelectChallengeDiff == 1)
        {
            imgSelectChallengeBattleDiff.color = new Color(1f, 0.682353f, 0f, 0.7f);
        }
        else if (nSelectChallengeDiff == 2)
        {
            imgSelectChallengeBattleDiff.color = new Color(1f, 0.682353f, 0f, 0.7f);
        }
        else if (nSelectChallengeDiff == 3)
        {
            imgSelectChallengeBattleDiff.color = new Color(0.4078431f, 0f, 1f, 0.7f);
        }
        textChallengeBattlePreviewStatDiff.text = GC.GetChallengeBattleDiffiDesc(challengeBattle.eKey, nSelectChallengeDiff);

        var descStr = GC.GetChallengeBattleDesc(challengeBattle.eKey, nSelectChallengeDiff, false, true);
        textChallengeBattlePreviewStatDesc.text = descStr;

        // Sizes the description box to the text's preferred height so long descriptions aren't
        // clipped; this must follow the text assignment above.
        textChallengeBattlePreviewStatDesc.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, textChallengeBattlePreviewStatDesc.preferredHeight);

        // The same description call with other flag combinations gives the clear condition and
        // then the reward text.
        textChallengeBattlePreviewDiffCondition.text = GC.GetChallengeBattleDesc(challengeBattle.eKey, nSelectChallengeDiff, true, false);
        textChallengeBattlePreviewReward.text = GC.GetChallengeBattleDesc(challengeBattle.eKey, nSelectChallengeDiff, false, false, true);

        // Fraction of the experience needed for the next user rebirth level. "P0" shows it as a
        // whole percent, e.g. 450 of 1000 gives about 45%.
        float fUserRebirthExpRate = (float)GC.nUserRebirthExp / (float)GC.CalcNeedExpUserRebirth(GC.nUserRebirthLv);
        textChallengeBattlePreviewUserRebirth.text = BData.GetStrings("UI0019") + " Lv." + (GC.nUserRebirthLv + 1) + " (" + fUserRebirthExpRate.ToString("P0") + ")";

        // Overwrites the two-line text set at the top with a one-line version, then widens the
        // rect to the preferred width plus 10 units of padding.
        textChallengeBattlePreviewMWLv.text = BData.GetMawang(eSelectedMawang).strName + " Lv." + (GC.GetMWRebirthData(eSelectedMawang).nRebirthLv + 1);
        textChallengeBattlePreviewMWLv.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textChallengeBattlePreviewMWLv.preferredWidth + 10f);

        // Beyond level and beyond points are shown only when the selected mawang's rebirth data
        // has isBeyond set; otherwise both rows are hidden.
        if (GC.GetMWRebirthData(eSelectedMawang).isBeyond)
        {
            goChallengeBattlePreviewBeyond.SetActive(true);
            goChallengeBattlePreviewBeyondStat.SetActive(true);
            float fMWBeyondExpRate = (float)GC.uUserBeyondExp / (float)GC.CalcNeedExpBeyond(GC.nUserBeyondLv);
            textChallengeBattlePreviewBeyond.text = BData.GetStrings("ui_beyond") + " Lv." +
                (GC.nUserBeyondLv + 1) + " (" + fMWBeyondExpRate.ToString("P0") + ")";

            // Points used are the sum of the four category stat counts; the cap is beyond level
            // plus one, e.g. level 2 with 2 points spent reads "(2/3)".
            textChallengeBattlePreviewBeyondStat.text = BData.GetStrings("ui_beyond_point") + " (" +
                (nCategory_1_TotalStatCnt + nCategory_2_TotalStatCnt + nCategory_3_TotalStatCnt + nCategory_4_TotalStatCnt) + "/" + (GC.nUserBeyondLv + 1) + ")";
        }
        else
        {
            goChallengeBattlePreviewBeyond.SetActive(false);
            goChallengeBattlePreviewBeyondStat.SetActive(false);
        }

        imgChallengeBattlePreviewMWIcon.sprite = ResourceMgr.GetEtcSprite("mi" + BData.GetMawang(eSelectedMawang).sMonID);

        CC.DifficultType eType = BData.GetDifficultData(nTempDiff).eType;

        int nMaxSuccessionMon = GC.nMaxSuccessionMon;
        int nMaxSuccessionRoom = GC.nMaxSuccessionRoom;
        int nMaxMonsterContainer = GC.nMaxMonsterContainer;
        int nMaxRoomContainer = GC.nMaxRoomContainer;

        //전승담당
        textChallengeBattlePreviewSuccMonDetailTitle.text = BData.GetStrings("UI0012") + " (" + listSelectMonsterData.Count.ToString("N0") + "/" + nMaxSuccessionMon.ToString("N0") + ")";
        textChallengeBattlePreviewSuccRoomDetailTitle.text = BData.GetStrings("UI0065") + " (" + listSelectRoomData.Count.ToString("N0") + "/" + nMaxSuccessionRoom.ToString("N0") + ")";

        textChallengeBattlePreviewSaveMonDetailTitle.text = BData.GetStrings("UI0012") + " (" + listSelectSaveMonsterData.Count.ToString("N0") + "/" + nMaxMonsterContainer.ToString("N0") + ")";
        textChallengeBattlePreviewSaveRoomDetailTitle.text = BData.GetStrings("UI0065") + " (" + listSelectSaveRoomData.Count.ToString("N0") + "/" + nMaxRoomContainer.ToString("N0") + ")";

        // Normal and unlock ban counts go to SetupBattlePreviewBanItem as {count, max} pairs, one
        // pair per row it fills.
        int nBanMonsterCountNormal = listSelectBanMonster.Count;
        int nBanMonsterMaxNormal = GC.nMaxBanMonster;
        int nBanMonsterCountUnlock = listSelectBanUnlockMonster.Count;
        int nBanMonsterMaxUnlock = nUnlockBanUnitCnt;
        int nBanRoomCountNormal = listSelectBanRoom.Count;
        int nBanRoomMaxNormal = GC.nMaxBanRoom;
        int nBanRoomCountUnlock = listSelectBanUnlockRoom.Count;
        int nBanRoomMaxUnlock = nUnLockBanRoomCnt;
        int nBanRelicCountNormal = listSelectBanRelic.Count;
        int nBanRelicMaxNormal = GC.nMaxBanRelic;
        int nBanRelicCountUnlock = listSelectBanUnlockRelic.Count;
        int nBanRelicMaxUnlock = nUnlockBanRelicCnt;
        int nBanEquipCountUnlock = listSelectBanUnlockEquip.Count;
        int nBanEquipMaxUnlock = nUnlockBanEquipCnt;
        int nBanSkillCountNormal = listSelectBanSkill.Count;
        int nBanSkillMaxNormal = GC.nMaxBanSkill;
        int nBanSkillCountUnlock = listSelectBanUnlockSkill.Count;
        int nBanSkillMaxUnlock = nUnlockBanSkillCnt;
        int nBanEventCountNormal = listSelectBanEvent.Count;
        int nBanEventMaxNormal = GC.nMaxBanEvent;
        int nBanEventCountUnlock = listSelectBanUnlockEvent.Count;
        int nBanEventMaxUnlock = nUnlockBanEventCnt;

        // Number of ban rows laid out so far; each section sits fBattlePreviewBanPosY lower per
        // row already used.
        int nBattlePreviewBanItemCount = 0;
        float fBattlePreviewBanPosY = 60f;
        
        textChallengeBattlePreviewBanMonType.text = BData.GetStrings("UI0012");
        // For the first section the offset is 0, so the monster section stays where it is and
        // becomes the anchor for every later section.
        rtChallengeBattlePreviewBanMon.localPosition = new Vector3(rtChallengeBattlePreviewBanMon.localPosition.x, rtChallengeBattlePreviewBanMon.localPosition.y - fBattlePreviewBanPosY * nBattlePreviewBanItemCount, 0f);
        nBattlePreviewBanItemCount += SetupBattlePreviewBanItem(new int[] { nBanMonsterCountNormal, nBanMonsterMaxNormal, nBanMonsterCountUnlock, nBanMonsterMaxUnlock }, new Text[] { textChallengeBattlePreviewBanMonDetailTitle, textChallengeBattlePreviewBanUnlockMonDetailTitle }, new Image[] { imgChallengeBattlePreviewBanNormalMon, imgChallengeBattlePreviewBanUnlockMon }, rtChallengeBattlePreviewBanMon);
        SetupVerticalBattlePreviewBanItem(new RectTransform[] { textChallengeBattlePreviewBanMonType.rectTransform, rtChallengeBattlePreviewBanOpenMon, imgChallengeBattlePreviewBanNormalMon.rectTransform, textChallengeBattlePreviewBanMonDetailTitle.rectTransform, imgChallengeBattlePreviewBanUnlockMon.rectTransform, textChallengeBattlePreviewBanUnlockMonDetailTitle.rectTransform });

        textChallengeBattlePreviewBanRelicType.text = BData.GetStrings("UI0010");
        // Later sections take x and y from the monster section, not their own, so each is placed
        // at a fixed offset below that anchor.
        rtChallengeBattlePreviewBanRelic.localPosition = new Vector3(rtChallengeBattlePreviewBanMon.localPosition.x, rtChallengeBattlePreviewBanMon.localPosition.y - fBattlePreviewBanPosY * nBattlePreviewBanItemCount, 0f);
        nBattlePreviewBanItemCount += SetupBattlePreviewBanItem(new int[] { nBanRelicCountNormal, nBanRelicMaxNormal, nBanRelicCountUnlock, nBanRelicMaxUnlock }, new Text[] { textChallengeBattlePreviewBanRelicDetailTitle, textChallengeBattlePreviewBanUnlockRelicDetailTitle }, new Image[] { imgChallengeBattlePreviewBanNormalRelic, imgChallengeBattlePreviewBanUnlockRelic }, rtChallengeBattlePreviewBanRelic);
        SetupVerticalBattlePreviewBanItem(new RectTransform[] { textChallengeBattlePreviewBanRelicType.rectTransform, rtChallengeBattlePreviewBanOpenRelic, imgChallengeBattlePreviewBanNormalRelic.rectTransform, textChallengeBattlePreviewBanRelicDetailTitle.rectTransform, imgChallengeBattlePreviewBanUnlockRelic.rectTransform, textChallengeBattlePreviewBanUnlockRelicDetailTitle.rectTransform });
        
        textChallengeBattlePreviewBanRoomType.text = BData.GetStrings("UI0065");
        rtChallengeBattlePreviewBanRoom.localPosition = new Vector3(rtChallengeBattlePreviewBanMon.localPosition.x, rtChallengeBattlePreviewBanMon.localPosition.y - fBattlePreviewBanPosY * nBattlePreviewBanItemCount, 0f);
        nBattlePreviewBanItemCount += SetupBattlePreviewBanItem(new int[] { nBanRoomCountNormal, nBanRoomMaxNormal, nBanRoomCountUnlock, nBanRoomMaxUnlock }, new Text[] { textChallengeBattlePreviewBanRoomDetailTitle, textChallengeBattlePreviewBanUnlockRoomDetailTitle }, new Image[] { imgChallengeBattlePreviewBanNormalRoom, imgChallengeBattlePreviewBanUnlockRoom }, rtChallengeBattlePreviewBanRoom);
        SetupVerticalBattlePreviewBanItem(new RectTransform[] { textChallengeBattlePreviewBanRoomType.rectTransform, rtChallengeBattlePreviewBanOpenRoom, imgChallengeBattlePreviewBanNormalRoom.rectTransform, textChallengeBattlePreviewBanRoomDetailTitle.rectTransform, imgChallengeBattlePreviewBanUnlockRoom.rectTransform, textChallengeBattlePreviewBanUnlockRoomDetailTitle.rectTransform });

        textChallengeBattlePreviewBanEquipType.text = BData.GetStrings("UI0156");
        rtChallengeBattlePreviewBanEquip.localPosition = new Vector3(rtChallengeBattlePreviewBanMon.localPosition.x, rtChallengeBattlePreviewBanMon.localPosition.y - fBattlePreviewBanPosY * nBattlePreviewBanItemCount, 0f);
        // Equipment has no normal ban cap here, so only the unlock pair, one text and one image
        // are passed.
        nBattlePreviewBanItemCount += SetupBattlePreviewBanItem(new int[] { nBanEquipCountUnlock, nBanEquipMaxUnlock }, new Text[] { textChallengeBattlePreviewBanEquipDetailTitle }, new Image[] { imgChallengeBattlePreviewBanUnlockEquip }, rtChallengeBattlePreviewBanEquip);
        SetupVerticalBattlePreviewBanItem(new RectTransform[] { textChallengeBattlePreviewBanEquipType.rectTransform, rtChallengeBattlePreviewBanOpenEquip, imgChallengeBattlePreviewBanUnlockEquip.rectTransform, textChallengeBattlePreviewBanEquipDetailTitle.rectTransform });

        textChallengeBattlePreviewBanSkillType.text = BData.GetStrings("UI0001");
        rtChallengeBattlePreviewBanSkill.localPosition = new Vector3(rtChallengeBattlePreviewBanMon.localPosition.x, rtChallengeBattlePreviewBanMon.localPosition.y - fBattlePreviewBanPosY * nBattlePreviewBanItemCount, 0f);
        nBattlePreviewBanItemCount += SetupBattlePreviewBanItem(new int[] { nBanSkillCountNormal, nBanSkillMaxNormal, nBanSkillCountUnlock, nBanSkillMaxUnlock }, new Text[] { textChallengeBattlePreviewBanSkillDetailTitle, textChallengeBattlePreviewBanUnlockSkillDetailTitle }, new Image[] { imgChallengeBattlePreviewBanNormalSkill, imgChallengeBattlePreviewBanUnlockSkill }, rtChallengeBattlePreviewBanSkill);
        SetupVerticalBattlePreviewBanItem(new RectTransform[] { textChallengeBattlePreviewBanSkillType.rectTransform, rtChallengeBattlePreviewBanOpenSkill, imgChallengeBattlePreviewBanNormalSkill.rectTransform, textChallengeBattlePreviewBanSkillDetailTitle.rectTransform, imgChallengeBattlePreviewBanUnlockSkill.rectTransform, textChallengeBattlePreviewBanUnlockSkillDetailTitle.rectTransform });

        textChallengeBattlePreviewBanEventType.text = BData.GetStrings("UI0113");
        rtChallengeBattlePreviewBanEvent.localPosition = new Vector3(rtChallengeBattlePreviewBanMon.localPosition.x, rtChallengeBattlePreviewBanMon.localPosition.y - fBattlePreviewBanPosY * nBattlePreviewBanItemCount, 0f);
        nBattlePreviewBanItemCount += SetupBattlePreviewBanItem(new int[] { nBanEventCountNormal, nBanEventMaxNormal, nBanEventCountUnlock, nBanEventMaxUnlock }, new Text[] { textChallengeBattlePreviewBanEventDetailTitle, textChallengeBattlePreviewBanUnlockEventDetailTitle }, new Image[] { imgChallengeBattlePreviewBanNormalEvent, imgChallengeBattlePreviewBanUnlockEvent }, rtChallengeBattlePreviewBanEvent);
        SetupVerticalBattlePreviewBanItem(new RectTransform[] { textChallengeBattlePreviewBanEventType.rectTransform, rtChallengeBattlePreviewBanOpenEvent, imgChallengeBattlePreviewBanNormalEvent.rectTransform, textChallengeBattlePreviewBanEventDetailTitle.rectTransform, imgChallengeBattlePreviewBanUnlockEvent.rectTransform, textChallengeBattlePreviewBanUnlockEventDetailTitle.rectTransform });

        // Container height follows the row count: fewer than two rows gives 130, otherwise 100
        // plus 60 per extra row, e.g. 3 rows give 100 + 60 × 2 = 220.
        rtChallengeBattlePreviewBanItem.sizeDelta = new Vector2(rtChallengeBattlePreviewBanItem.sizeDelta.x, nBattlePreviewBanItemCount < 2 ? 130f : 100f + fBattlePreviewBanPosY * (nBattlePreviewBanItemCount - 1));
    }
    #endregion
    #region    배틀상세 리스트 페이지
    /// <summary>
    /// Shows one challenge entry: thumbnail, name, description and, per difficulty 0 to 3, a check
    /// mark and inner marker when the player's record counts it as cleared.
    /// </summary>
    public void InitBattleModeList(CC.ChallengeBattleData data)
    {
        goBattleModeList.SetActive(true);

        // The next arrow shows only when a later entry exists, e.g. with 4 entries at index 2 it
        // shows, at index 3 it hides. The back arrow shows only above index 0.
        goNextChallenge.SetActive(listChallengeData.Count - 1 > nChallengeIdx);
        goBackChallenge.SetActive(nChallengeIdx > 0);

        CC.PlayerChallengeBattle playerBattle = GC.GetPlayerChallengeBattle(data.eKey);

        imgShowChallengeThumb.sprite = data.thumb;
        textNowChallengeName.text = data.strName;

        var descStr = GC.GetChallengeBattleDesc(data.eKey, nSelectChallengeDiff, true, true);
        textNowChallengeDesc.text = descStr;

        goChallengeDiffChkEasy.SetActive(GC.CheckChallengeBattleClear(playerBattle, 0));
        goChallengeDiffChkNormal.SetActive(GC.CheckChallengeBattleClear(playerBattle, 1));
        goChallengeDiffChkHard.SetActive(GC.CheckChallengeBattleClear(playerBattle, 2));
        goChallengeDiffChkLegend.SetActive(GC.CheckChallengeBattleClear(playerBattle, 3));

        goChallengeDiffInnerEasy.SetActive(GC.CheckChallengeBattleClear(playerBattle, 0));
        goChallengeDiffInnerNormal.SetActive(GC.CheckChallengeBattleClear(playerBattle, 1));
        goChallengeDiffInnerHard.SetActive(GC.CheckChallengeBattleClear(playerBattle, 2));
        goChallengeDiffInnerLegend.SetActive(GC.CheckChallengeBattleClear(playerBattle, 3));
    }
    #endregion

    #region    챌린지 정보 다음 버튼
    /// <summary>
    /// Moves to the next challenge entry and redraws the list page; the arrow visibility set by
    /// InitBattleModeList decides when this button is reachable.
    /// </summary>
    public void NextChallenge()
    {
        if (nChallengeIdx >= listChallengeData.Count)
        {
            nChallengeIdx = listChallengeData.Count - 1;
        }
        else
        {
            nChallengeIdx++;
        }
        InitBattleModeList(listChallengeData[nChallengeIdx]);
    }
    #endregion
    #region    챌린지 정보 이전 버튼
    /// <summary>
    /// Moves to the previous challenge entry and redraws; the back arrow is hidden at index 0.
    /// </summary>
    public void BackChallenge()
    {
        if (nChallengeIdx < 0)
        {
            nChallengeIdx = 0;
        }
        else
        {
            nChallengeIdx--;
        }
        InitBattleModeList(listChallengeData[nChallengeIdx]);
    }
    #endregion
    #region    선택한 배틀 모드 버튼 클릭 처리

    #region    금지 버튼
    /// <summary>
    /// Opens the ban options page only while bBanable is set; otherwise the press does nothing.
    /// </summary>
    public void OnEditBan()
    {
        if (bBanable)
        {
            OnEdit(State.eItemBanOption);
        }
    }
    #endregion
    #region    몬스터 전승담당 페이지 버튼
    /// <summary>
    /// A succession cap of 0 means the slot isn't available, so the page isn't opened; the same
    /// guard holds for the three editors below.
    /// </summary>
    public void OnEditMonSucc()
    {
        if (GC.nMaxSuccessionMon > 0)
        {
            OnEdit(State.eMonSucc);
        }
    }
    #endregion
    #region    방 전승담당 페이지 버튼
    public void OnEditRoomSucc()
    {
        if (GC.nMaxSuccessionRoom > 0)
        {
            OnEdit(State.eRoomSucc);
        }
    }
    #endregion
    #region    몬스터 금고 페이지 버튼
    public void OnEditMonContainer()
    {
        if (GC.nMaxMonsterContainer > 0)
        {
            OnEdit(State.eMonContainer);
        }
    }
    #endregion
    #region    방 금고 페이지 버튼
    public void OnEditRoomContainer()
    {
        if (GC.nMaxRoomContainer > 0)
        {
            OnEdit(State.eRoomContainer);
        }
    }
    #endregion
    #region    마법사 초월 페이지 버튼
    public void OnEditBeyond()
    {
        OnEdit(State.eMWBeyond);
    }
    #endregion
    #region    마왕 선택 페이지 버튼
    public void OnEditMW()
    {
        OnEdit(State.eCharSelect);
    }
    #endregion
    #region    난이도 선택 페이지 버튼
    public void OnEditDifficult()
    {
        OnEdit(State.eDifficult);
    }
    #endregion
    #region    모드 선택 페이지 버튼
    /// <summary>
    /// Sets the state in StateMgr first, then has SetPanel show the matching panel.
    /// </summary>
    public void OnEdit(State state)
    {
        StateMgr.SetState(state);

        SetPanel(state);
    }
    #endregion
    #region    일반모드 버튼
    /// <summary>
    /// Chooses normal mode. bSound lets callers select the mode without the click sound.
    /// </summary>
    public void SelectNormalBattle(bool bSound = true)
    {
        // Stops the previous pulse first so two coroutines don't write frame colors at once.
        if (crClick != null)
        {
            StopCoroutine(crClick);
        }

        crClick = StartCoroutine(ClickAnimation(imgNormalBattleFrame, 0.23f, 0.23f, 0.23f));

        if (bSound)
        {
            UIMgr.PlaySoundOneShot("click");
        }

        eSelectBattleMode = CC.BattleMode.eNormal;

        // Clears any challenge selection so later pages don't read a leftover key or difficulty.
        eSelectChallengeKey = ChallengeBattleKey.eNone;
        nSelectChallengeDiff = 0;

        // Removes every state either mode may have queued, then adds the ones normal mode uses;
        // the custom difficulty page is added only after the ordeal difficulty is cleared.
        StateMgr.RemoveState(State.eBattleModeList);
        StateMgr.RemoveState(State.eChallengeBattlePreview);

        StateMgr.RemoveState(State.eDifficult);
        StateMgr.RemoveState(State.eCustomDifficult);
        StateMgr.RemoveState(State.eBattlePreview);

        StateMgr.AddState(State.eDifficult);
        if (GC.current.listClearDifficultType.Contains(DifficultType.eOrdeal))
        {
            StateMgr.AddState(State.eCustomDifficult);
        }
        StateMgr.AddState(State.eBattlePreview);
    }
    #endregion
    #region    챌린지모드 버튼
    /// <summary>
    /// Challenge mode opens only after the hard difficulty is cleared; otherwise it shows message
    /// UI0363 and returns before any animation, sound or state change.
    /// </summary>
    public void SelectChallengeBattle(bool bSound = true)
    {
        if (!GC.current.listClearDifficultType.Contains(DifficultType.eHard))
        {
            SetMsg(BData.GetStrings("UI0363"), true, false, string.Empty, true);
            return;
        }

        if (crClick != null)
        {
            StopCoroutine(crClick);
        }
        
        crClick = StartCoroutine(ClickAnimation(imgChallengeBattleFrame, 0.23f, 0.23f, 0.23f));

        eSelectBattleMode = CC.BattleMode.eChallenge;

        if (bSound)
        {
            UIMgr.PlaySoundOneShot("click");
        }

        StateMgr.RemoveState(State.eBattleModeList);
        StateMgr.RemoveState(State.eChallengeBattlePreview);

        StateMgr.RemoveState(State.eDifficult);
        StateMgr.RemoveState(State.eCustomDifficult);
        StateMgr.RemoveState(State.eBattlePreview);

        // Unlike the other modes this queues the challenge list and challenge preview instead of
        // the difficulty and battle preview pages.
        StateMgr.AddState(State.eBattleModeList, State.eSelectBattleMode);
        StateMgr.AddState(State.eChallengeBattlePreview);
    }
    /// <summary>
    /// Resets all three mode frames to dark grey, then pulses the given frame until it leaves the
    /// active hierarchy. Each channel is base + 0.77 × sin(π·t), so at the peak 0.23 + 0.77 = 1.0
    /// gives white.
    /// </summary>
    IEnumerator ClickAnimation(Image img, float _fR, float _fG, float _fB)
    {
        imgChallengeBattleFrame.color = new Color(0.23f, 0.23f, 0.23f);
        imgNormalBattleFrame.color = new Color(0.23f, 0.23f, 0.23f);
        imgRushBattleFrame.color = new Color(0.23f, 0.23f, 0.23f);

        float fTime = 0;
        float fRate = 0;

        float fDefR = _fR;
        float fDefG = _fG;
        float fDefB = _fB;

        float fR = 0.77f;
        float fG = 0.77f;
        float fB = 0.77f;

        while (img.gameObject.activeInHierarchy)
        {
            // t climbs 1.5 per unscaled second and wraps to 0 after reaching 1, so one pulse takes
            // about 0.67 s and keeps running while the game is paused.
            if (fTime >= 1f)
            {
                fTime = 0f;
            }

            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 1.5f, 1f);

            fRate = Mathf.Sin(Mathf.PI * fTime);

            img.color = new Color(fDefR + fR * fRate, fDefG + fG * fRate, fDefB + fB * fRate);

            yield return null;
        }
    }
    #endregion
    #region    알 수 없는 배틀모드 1 버튼
    /// <summary>
    /// Chooses rush mode. It queues the same difficulty pages as normal mode but pulses the rush
    /// frame.
    /// </summary>
    public void SelectUnknownBattle1(bool bSound = true)
    {
        if (crClick != null)
        {
            StopCoroutine(crClick);
        }

        crClick = StartCoroutine(ClickAnimation(imgRushBattleFrame, 0.23f, 0.23f, 0.23f));

        eSelectBattleMode = CC.BattleMode.eRush;

        if (bSound)
        {
            UIMgr.PlaySoundOneShot("click");
        }

        StateMgr.RemoveState(State.eBattleModeList);
        StateMgr.RemoveState(State.eChallengeBattlePreview);

        StateMgr.RemoveState(State.eDifficult);
        StateMgr.RemoveState(State.eCustomDifficult);
        StateMgr.RemoveState(State.eBattlePreview);

        StateMgr.AddState(State.eDifficult);
        if (GC.current.listClearDifficultType.Contains(DifficultType.eOrdeal))
        {
            StateMgr.AddState(State.eCustomDifficult);
        }
        StateMgr.AddState(State.eBattlePreview);
    }
    #endregion

    #region    챌린지모드 난이도 선택 팝업 페이지 버튼
    /// <summary>
    /// Preselects the lowest difficulty the current entry hasn't cleared, e.g. with 0 and 1 cleared
    /// it picks 2. When all four are cleared it falls back to 0, then opens the challenge popup
    /// with that choice.
    /// </summary>
    public void ViewChallengeBattle()
    {
        if (!GC.CheckChallengeBattleClear(listChallengeData[nChallengeIdx].eKey, 0))
        {
            nSelectChallengeDiff = 0;
        }
        else if (!GC.CheckChallengeBattleClear(listChallengeData[nChallengeIdx].eKey, 1))
        {
            nSelectChallengeDiff = 1;
        }
        else if (!GC.CheckChallengeBattleClear(listChallengeData[nChallengeIdx].eKey, 2))
        {
            nSelectChallengeDiff = 2;
        }
        else if (!GC.CheckChallengeBattleClear(listChallengeData[nChallengeIdx].eKey, 3))
        {
            nSelectChallengeDiff = 3;
        }
        else
        {
            nSelectChallengeDiff = 0;
        }

        PopupChallengeBattle popupChallengeBattle = UIMgr.AddPage("PopupChallengeBattle", true) as PopupChallengeBattle;
        popupChallengeBattle.InitSelectChallenge(listChallengeData[nChallengeIdx].eKey, nSelectChallengeDiff);
    }
    #endregion
    #region    챌린지 모드 전 미리보기에서 선택 버튼
    /// <summary>
    /// Stores the chosen key and difficulty before OnNext, so the next step reads this selection.
    /// </summary>
    public void SelectChallenge(ChallengeBattleKey eKey, int nDiff)
    {
        eSelectChallengeKey = eKey;
        nSelectChallengeDiff = nDiff;

        OnNext(false);
    }
    #endregion

    #region    챌린지모드 타이틀로 버튼
    public void OnEditChallenge()
    {
        OnEdit(State.eBattleModeList);
    }
    #endregion

    #region    챌린지모드 난이도 선택 팝업 페이지 버튼
    /// <summary>
    /// With no challenge chosen there's nothing to describe, so no popup opens. The difficulty
    /// index also picks the entry in the challenge's listDifficult.
    /// </summary>
    public void ViewChallengeDifficult()
    {
        if(eSelectChallengeKey == ChallengeBattleKey.eNone)
        {
            return;
        }

        PopupDifficult popupDifficult = UIMgr.AddPage("PopupDifficult", true) as PopupDifficult;
        popupDifficult.Init(BData.GetChallengeBattle(eSelectChallengeKey).listDifficult[nSelectChallengeDiff], false);
    }
    #endregion

    #region    일반모드 / 챌린지모드 배틀모드 튜토리얼
    public void ShowTutorialBattleMode()
    {
        Tutorial.ShowTutorial(TutorialKinds.eBattleMode);
    }
    #endregion
    #endregion

    #region    화폐 마세요그 확인 버튼
    /// <summary>
    /// Asks for confirmation only when the player holds at least the skin's price in uMaseog;
    /// otherwise the press does nothing. [V1], [V2] and [V3] in the template are replaced with the
    /// price, skin name and return cost.
    /// </summary>
    public void OnBuySkin()
    {    
        if (GC.uMaseog >= BData.GetSkinPrice(listMWSkin[nMWSkin]))
        {
            string str = BData.GetStrings("UI0368");

            str = str.Replace("[V1]", BData.GetSkinPrice(listMWSkin[nMWSkin]).ToString("N0"));
            str = str.Replace("[V2]", BData.GetUnitSkinData(listMWSkin[nMWSkin]).strName);
            str = str.Replace("[V3]", GC.GetReturnMaseogCost(BData.GetRebirthStoreSkinIitem(listMWSkin[nMWSkin])).ToString("N0"));

            SetYesOrNo("BuySkin", str, false, true, null);
        }
    }
    #endregion
    #region    화폐 마세요그 구매
    /// <summary>
    /// Buys the skin at the same list index nMWSkin used for the prompt, so nMWSkin must not change
    /// between the two.
    /// </summary>
    public void RealBuySkin()
    {
        GC.BuyUnitSkin(listMWSkin[nMWSkin]);
    }
    #endregion

    #region    퀘스트 업적 플레이서비스 데이터 업로드
    /// <summary>
    /// Runs at most once while bUploadQuest is set. The flag is set even when not logged in and
    /// nothing started, so a logged-out call also blocks later calls while it stays true.
    /// </summary>
    public void CallUploadQuest()
    {
        if (bUploadQuest)
            return;

        if (crUploadQuest != null)
            StopCoroutine(crUploadQuest);
        
        if(GPGSMgr.isLogin)
        {
            crUploadQuest = StartCoroutine(UploadQuest());
        }
            
        bUploadQuest = true;
    }

    /// <summary>
    /// Sends one achievement check per frame to spread the work: first every quest entry, then each
    /// mawang rebirth record.
    /// </summary>
    IEnumerator UploadQuest()
    {
        foreach (var item in GC.current.dictQuest)
        {
            GPGSMgr.single.CheckAchievement(item.Key, item.Value);

            yield return null;
        }

        foreach (var item in GC.current.dictRebirth)
        {
            // Records with no experience are skipped, so mawangs never played send no check.
            if (item.Value.nExp == 0)
                continue;

            GPGSMgr.single.CheckAchievementMawang(item.Key);

            yield return null;
        }
        yield break;
    }
    #endregion

    #region    출석
    public void OpenAttend()
    {
        UIMgr.AddPage("PopupAttend", true);
    }
    #endregion

    #region    레시피
    public void OpenRecipe()
    {
        UIMgr.AddPage("PopupRecipe", true);
    }
    #endregion

    /// <summary>
    /// Loops the two arrows through five timed phases while isMoveArrow holds; the flag is checked
    /// only between full cycles. With scale s the height goes from 1+s to 1, holds, shrinks to 1−s
    /// as width grows to 1+s, then width drops to 1−0.1s as height rises to 1+1.2s.
    /// </summary>
    IEnumerator ArrowAnimation()
    {
        float fTime = 0;

        while (isMoveArrow)
        {
            fTime = 0;
            while (fTime < moveArrowTime)
            {
                fTime = Mathf.Min(moveArrowTime, fTime + Time.unscaledDeltaTime);

                moveArrowR.resizeHeight(1f + moveArrowScale - moveArrowScale * (fTime / moveArrowTime));
                moveArrowL.resizeHeight(1f + moveArrowScale - moveArrowScale * (fTime / moveArrowTime));
                yield return null;
            }

            fTime = 0;
            while (fTime < moveArrowTime)
            {
                fTime = Mathf.Min(moveArrowTime, fTime + Time.unscaledDeltaTime);
                yield return null;
            }

            fTime = 0;
            while (fTime < moveArrowTime)
            {
                fTime = Mathf.Min(moveArrowTime, fTime + Time.unscaledDeltaTime);

                moveArrowR.resizeHeight(1f - moveArrowScale *(fTime / moveArrowTime));
                moveArrowL.resizeHeight(1f - moveArrowScale *(fTime / moveArrowTime));

                moveArrowR.resizeWidth(1f + moveArrowScale * (fTime / moveArrowTime));
                moveArrowL.resizeWidth(1f + moveArrowScale * (fTime / moveArrowTime));
                yield return null;
            }

            fTime = 0;
            while (fTime < moveArrowTime)
            {
                fTime = Mathf.Min(moveArrowTime, fTime + Time.unscaledDeltaTime);

                moveArrowR.resizeWidth(1f + moveArrowScale - ((moveArrowScale * (fTime / moveArrowTime)) * 1.1f));
                moveArrowL.resizeWidth(1f + moveArrowScale - ((moveArrowScale * (fTime / moveArrowTime)) * 1.1f));

                moveArrowR.resizeHeight(1f + ((moveArrowScale * (fTime / moveArrowTime)) * 1.2f));
                moveArrowL.resizeHeight(1f + ((moveArrowScale * (fTime / moveArrowTime)) * 1.2f));
                yield return null;
            }

            fTime = 0;
            // The last phase runs half as long, so the width factor reaches only 1 + s × 0.5 × 0.2
            // = 1 + 0.1s.
            while (fTime < moveArrowTime * 0.5f)
            {
                fTime = Mathf.Min(moveArrowTime, fTime + Time.unscaledDeltaTime);

                moveArrowR.resizeWidth(1f + moveArrowScale * (fTime / moveArrowTime) * 0.2f);
                moveArrowL.resizeWidth(1f + moveArrowScale * (fTime / moveArrowTime) * 0.2f);
                yield return null;
            }
        }
    }

    /// <summary>
    /// Waits fWait in scaled time, then spins the image once around Y with quartic ease-out in
    /// unscaled time, about 0.67 s.
    /// </summary>
    IEnumerator ShowBattleMode(Image img, Sprite sp, float fWait, Text textName, GameObject goDesc, string name)
    {
        yield return new WaitForSeconds(fWait);

        float fMaxRoY = 360f;

        float fTime = 0;
        float fRate = 0;

        bool isChange = false;

        UIMgr.PlaySoundOneShot("paging");

        while (true)
        {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 1.5f, 1f);

            fRate = Easing.Quartic.Out(fTime);

            img.rectTransform.localRotation = Quaternion.Euler(0f, fMaxRoY * fRate, 0f);

            // Once the ease passes halfway the card is edge-on or turned away, so the sprite, name
            // and description swap then. isChange keeps the swap to a single frame.
            if (fRate > 0.5f && !isChange)
            {
                img.sprite = sp;
                textName.text = name;
                goDesc.SetActive(true);

                isChange = true;
            }

            if (fRate == 1f)
            {
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Redraws the panel for StateMgr's current state, cast to this page's State enum.
    /// </summary>
    public void RefreshState()
    {
        SetPanel((pageTitle.State)StateMgr.nowState);
    }
}
