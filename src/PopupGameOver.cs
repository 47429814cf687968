/*
 * Runs the results screen at the end of a run. Init is called once per game over. It scales the
 * score, applies it as experience to the conqueror track (rush mode only), to either the MW
 * rebirth or the beyond track, and to the player rebirth track, then saves and starts a fixed
 * sequence of panels. InitState builds that sequence in a StateManager; GoToTitle and Escape step
 * forward, OnBack steps back, and SetPanel hides the previous panel and stops its coroutines
 * before building the next. The panel coroutines replay before and after values that Init stored,
 * while Update counts the shown score toward dGoalScore, which the Shake coroutines raise as each
 * bonus stamp lands. The final panel, eRebirth, prunes duplicate monsters, resets per-run data,
 * saves and loads the title scene.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PopupGameOver : UIPage {
    /// <summary>
    /// Created in Awake and filled by InitState; GoToTitle, OnBack and SetPanel read its nowState,
    /// nextState and backState to move between panels.
    /// </summary>
    private StateManager stateMgr;

    /// <summary>
    /// Panels the screen can show; stepping only reaches the values InitState adds, and eBeyondInfo
    /// has a SetPanel case but is not added there.
    /// </summary>
    public enum State {
        eRebirthInfo,
        ePlayerInfo,
        eRebirth,
        eBeyondInfo,
        eConqueror,
        eMaseog
    }

    /// <summary>
    /// Set in Awake to the instance that woke most recently.
    /// </summary>
    public static PopupGameOver single;
    public RectTransform rt;
    public RectTransform rtPopup;
    public GameObject goBattleInfo;
    public GameObject goMWInfo;
    public GameObject goBeyondBattleInfo;
    public Text txtBtn;
    public Text textBack;

    public GameObject goTopTitle;
    public Text textTopTitle;
    [Header("LevelupPanel")]
    public RectTransform rtCircle;
    public GameObject goBottomSlide;
    public Image imgCircle;
    public Image imgCircleMain;
    public Image imgBottomSlideLeft;
    public Image imgBottomSlideRight;
    public Image imgStampDifficult;
    public Image imgStampCustomDifficult;
    public Image imgStampChallenge;
    public Text textStampDifficult;
    public Text textStampCustomDifficult;
    public Text textStampChallenge;
    public RectTransform rtPTPanel;
    /// <summary>
    /// Multipliers Init applies to the score, read back by SetPanel to label the difficulty, custom
    /// difficulty and challenge stamps.
    /// </summary>
    private double fDifficultExpBonus;
    private double fCustomDifficultExpBonus;
    private double fChallengeExpBonus;
    public Image imgBlack;
    public GameObject goCircleExpBarPanel;
    public RectTransform rtCircleLevelPanel;
    /// <summary>
    /// Captured in Init so the panels can restore the circle's color after GetMaseog tints it red.
    /// </summary>
    private Color coDefCircle;
    public Image imgCircleMaseog;
    public Text textCircleMaseog;

    /// <summary>
    /// One description per MW rebirth level gained this run, filled by Normal and handed to the
    /// congratulation popup.
    /// </summary>
    List<string> listUnlockStr = new List<string>();

    /// <summary>
    /// Conqueror level and fill fraction before and after this run's points, used only in rush mode
    /// by the eConqueror panel.
    /// </summary>
    private float fCalcConqurerorExp;
    private float fDefConqurerorExp;
    private int nDefConqurerorLv;
    private int nCalcConqurerorLv;

    public GameObject goResultDetail2;
    [Header("LeftFire")]
    public GameObject goLeftFire;
    public RectTransform rtLeftFire;
    public RectTransform rtLeftBlack;
    public Text textLeftTitle;
    public RectTransform rtLeftMWDesc;
    public Text textLeftPT;
    public GameObject goResultDetail;
    public GameObject goMWBonusStamp;
    public Text textMWBonusStamp;
    private bool bMWBoost = false;

    [Header("RightCircle")]
    public GameObject goRIghtCircle;
    public GameObject goRIghtExp;
    public Image imgMW;
    public Animator aniMW;
    public RectTransform rtMiniExp;
    public Image imgMiniExpBar;
    public RectTransform rtExpPin;
    public Image rtRightCircle;
    public Image rtRightInnerCircle;

    /// <summary>
    /// 0 after Normal (MW rebirth track), 1 after Beyond; it picks circle sprites and the detail
    /// list, and bCongra can only be true at 0.
    /// </summary>
    private int nRebirthPanelMode = 0;

    [Header("Game Result")]
    public List<ScrollItemGameOver> listItem;
    public Text txtTotalDesc;
    public Text txtTotalPt;
    /// <summary>
    /// Score after all multipliers and the int cap; it is cast to long wherever arithmetic or
    /// formatting needs it.
    /// </summary>
    ObscuredLong uTotalPt;

    [Header("Beyond Result")]
    public List<ScrollItemGameOver> listBeyondItem;
    public Text txtBeyondTotalDesc;
    public Text txtBeyondTotalPt;
    /// <summary>
    /// Beyond points before the shop boost, kept so the detail list shows the unboosted sum.
    /// </summary>
    private long uBeyondTotalPtOrigin;
    ObscuredLong uBeyondTotalPt;
    /// <summary>
    /// Reset in Init and set by the level-up coroutines when they finish.
    /// </summary>
    bool bBeyondLevelUpAniEnd = false;
    bool bPlayerLevelUpAniEnd = false;


    public Text txtUserRebirthTitle;
    private float fUserRebirthExpCalc;
    private float fCalcUserRebirthExp;
    private float fDefUserRebirthExp;
    private int nDefUserRebirthLv;
    private int nCalcUserRebirthLv;
    private int nUserRebirthLvUp;
    /// <summary>
    /// True when Init's level-up loop raised the player rebirth level at least once.
    /// </summary>
    private bool bUserRebirthLvUp { get { return nUserRebirthLvUp > 0; } }

    public Text textPlayerRebirthExp;
    public Image imgPlayerRebirthExp;

    //Rebirth Detail
    public ScrollRect srMaseog;
    public ScrollItemMaseog itemTotalMaseog;
    public List<ScrollItemMaseog> listMaseog;
    /// <summary>
    /// Gain in GC.uMaseog caused by the level-up calls in Init; at zero or below, the eMaseog panel
    /// skips straight to the next state.
    /// </summary>
    int uDifMaseog = 0;

    [Header("Mawang Rebirth")]
    public GameObject goBeyondDetailInfo;
    public Text textBeyondExp;
    public Image imgBeyondExp;
    public Text textBeyondDesc;
    public Text txtBeyondName;

    public GameObject goMWDetailInfo;

    public Text textMWExp;
    public Image imgMWExp;
    public Button btnReirth;
    public GameObject goBack;
    public Text textMWRebirthDesc;
    public Text txtName;

    /// <summary>
    /// MW rebirth experience added by Normal: the final score times the per-unit boost.
    /// </summary>
    long dAddMWExp = 0;

    /// <summary>
    /// Bottom-panel level and experience before and after this run, for whichever of Normal or
    /// Beyond ran; fDefPer and fCalcPer are the matching fractions of that level's requirement.
    /// </summary>
    int nBottomDefLv = 0;
    int nBottomCalcLv = 0;
    long nBottomDefExp = 0;
    long nBottomCalcExp = 0;
    float fCalcPer = 0f;
    float fDefPer = 0f;
    bool bAlreadyMWMaxLv = false;
    /// <summary>
    /// Set when this run cleared a new difficulty; the eRebirth step then shows the next-difficulty
    /// message instead of calling Rebirth directly.
    /// </summary>
    bool bDifficultClear = false;

    [Header("Beyond Rebirth")]
    private bool bDefBeyond = false;

    /// <summary>
    /// Only positive point sources go in here, for the detail list: user rebirth sources from
    /// aryPtDesc and beyond sources from aryBeyondPtDesc.
    /// </summary>
    Dictionary<string, long> dictUserRebirthPT = new Dictionary<string, long>();
    Dictionary<string, long> dictBeyondPT = new Dictionary<string, long>();

    /// <summary>
    /// Keys passed to GC.GetPt to build dictUserRebirthPT; Init's loop stops one short of the
    /// array's end.
    /// </summary>
    string[] aryPtDesc = new string[] { "UI0107", "UI0108", "UI0109", "ui_boss_clear", "UI0110", "UI0111", "UI0112", "UI0113", "UI0164", "UI0165", "UI0166", "UI0167", "UI0307", "UI0168" };
    string[] aryBeyondPtDesc = new string[] { "UI0109", "ui_hero_upgrade_card_count" };
    /// <summary>
    /// Running totals after each multiplier stage: base, difficulty, custom difficulty, challenge.
    /// Example: base 10,000 with difficulty 1.5, custom 1.2 and no challenge gives 10,000, 15,000,
    /// 18,000 and 18,000, and each value becomes one goal step for the counter.
    /// </summary>
    double dTotalPTDef = 0;
    double dTotalPTAdd = 0;
    double dTotalPTCustom = 0;
    double dTotalPTChallenge = 0;

    float fMaseogTime = 0f;

    /// <summary>
    /// While bShowScore is true, Update moves dInitScore toward dGoalScore; LevelUp waits until it
    /// turns false.
    /// </summary>
    private bool bShowScore;
    private double dInitScore;
    private double dGoalScore;

    /// <summary>
    /// Handles of the running panel coroutines, kept so SetPanel can stop them before it builds the
    /// next panel.
    /// </summary>
    private Coroutine crBottomSlide;
    private Coroutine crStamp_1;
    private Coroutine crStamp_2;
    private Coroutine crStamp_3;
    private Coroutine crStampShake_1;
    private Coroutine crStampShake_2;
    private Coroutine crStampShake_3;
    private Coroutine crLevelup;
    private Coroutine coMaseog;
    private Coroutine crSpinCircle;
    private Coroutine crSpinCircle2;
    private Coroutine crPlayerRebirthLevelUp;
    private Coroutine crMWRebirthLevelUp;
    private Coroutine crLeftSlide;

    public List<ScrollItemMessageBox> listMessageBox;
    private Coroutine coOpeningMessages;
    /// <summary>
    /// True while MessageOpeningDelay is draining listWaitOpening, so SetMessageBox does not start
    /// a second loop.
    /// </summary>
    private bool isPlayingMessage;

    [Header("Player Rebirth")]
    List<string> listNowBeyondMW = new List<string>();

    List<ScrollItemMaseog> listOpenMaseog = new List<ScrollItemMaseog>();

    int nTouchCnt = -1;

    /// <summary>
    /// Per-stage score strings; strTotalPTDef is the starting text on the eConqueror panel.
    /// </summary>
    string strTotalPTDef = string.Empty;
    string strTotalPTAddDiff = string.Empty;
    string strTotalPTAddCustomDiff = string.Empty;
    string strTotalPTAddChallenge = string.Empty;

    Vector2 vMaseogAni = new Vector2(0.1f, 0.1f);
    Vector2 vMaseogAni2 = new Vector2(0.3f, 0.3f);

    /// <summary>
    /// Seconds the Update counter is scaled by; SetPanel sets it to the stamp timeline's length
    /// plus 0.2.
    /// </summary>
    float fScoreShowTargetTime = 1f;

    [HideInInspector]
    public List<ScrollItemMessageBox> listWaitOpening = new List<ScrollItemMessageBox>();

    /// <summary>
    /// Pooled getter: it returns the first inactive item, otherwise it clones listMaseog[0] under
    /// the same parent with a reset transform and adds the clone to the pool, so the list must hold
    /// at least one template.
    /// </summary>
    private ScrollItemMaseog nextMaseog {
        get {
            for (int i = 0; i < listMaseog.Count; i++) {
                if (!listMaseog[i].gameObject.activeSelf) {
                    return listMaseog[i];
                }
            }

            GameObject goTemp = (GameObject)Instantiate(listMaseog[0].gameObject);
            goTemp.transform.SetParent(listMaseog[0].transform.parent);
            goTemp.transform.localScale = Vector2.one;
            goTemp.transform.localPosition = Vector2.zero;
            goTemp.transform.localRotation = Quaternion.Euler(0, 0, 0);
            ScrollItemMaseog siTemp = goTemp.GetComponent<ScrollItemMaseog>();
            listMaseog.Add(siTemp);

            return siTemp;
        }
    }

    /// <summary>
    /// True only in Normal mode when the MW rebirth level rose; it drives the unlock list in Normal
    /// and the congratulation popup in MWRebirthLevelUp.
    /// </summary>
    private bool bCongra { get { return nRebirthPanelMode == 0 && nBottomCalcLv > nBottomDefLv; } }

    /// <summary>
    /// Sets the static single reference and the fixed button labels, hides the back button and both
    /// detail panels until Normal or Beyond shows one, and creates the empty state manager.
    /// </summary>
    protected override void Awake() {
        base.Awake();

        single = this;

        txtBtn.text = BData.GetStrings("UI0161");
        textBack.text = BData.GetStrings("UI0203");

        goBack.SetActive(false);
        goMWDetailInfo.SetActive(false);
        goBeyondDetailInfo.SetActive(false);

        stateMgr = new StateManager();
    }

    protected override void Start() {
        base.Start();

        // Drops messages left queued earlier so the message boxes start empty.
        GC.listWaitMessage.Clear();
    }

    /// <summary>
    /// Commits every reward to GC and saves before any panel is shown, then calls GoToTitle to show
    /// the first panel. It must run only once per instance, because a second call would throw from
    /// Dictionary.Add on the already filled dictUserRebirthPT.
    /// </summary>
    public void Init(bool bChallengeClear = false) {
        // Read before any panel recolors the circle.
        coDefCircle = imgCircleMain.color;
        Time.timeScale = 1f;
        bPlayerLevelUpAniEnd = false;
        bBeyondLevelUpAniEnd = false;
        UIMgr.PlayMusic("rebirth_bg");

        GC.current.bActive = false; // 사망처리 및 유지하고 있는 마력석 설정

        GC.SetBool(CC.ValueKey.eNewGameStartOption, GC.nBossBattle > 0);

        // Each multiplier stage truncates to long and records its total and string for the stamp
        // animation.
        uTotalPt = GC.uGameOverPT;
        strTotalPTDef = uTotalPt.ToString("N0") + "pt";
        // The unmultiplied score is both the counter's first goal and the total shown in the
        // rebirth detail list.
        dTotalPTDef = (long)uTotalPt;

        // The difficulty factor also depends on whether the run was in rush mode.
        fDifficultExpBonus = GC.GetDifficultExp(GC.nDifficult, GC.current.eBattleMode == CC.BattleMode.eRush);
        uTotalPt = (ObscuredLong)((long)uTotalPt * fDifficultExpBonus);
        dTotalPTAdd = (long)uTotalPt;
        strTotalPTAddDiff = uTotalPt.ToString("N0") + "pt";

        // The custom bonus is 1 plus the summed reward factor, so a factor of 0.2 multiplies the
        // score by 1.2.
        fCustomDifficultExpBonus = 1 + GC.GetCustomDifficultTotalRewardExp(GC.current.dictCustomDifficult);
        uTotalPt = (ObscuredLong)((long)uTotalPt * fCustomDifficultExpBonus);
        dTotalPTCustom = (long)uTotalPt;
        strTotalPTAddCustomDiff = uTotalPt.ToString("N0") + "pt";

        // The challenge bonus applies only when the caller passes true and GC confirms the clear
        // at that difficulty; otherwise the factor is 1.
        fChallengeExpBonus = bChallengeClear && GC.CheckChallengeBattleClear(GC.current.eChallengeBatteKey, GC.current.nChallengeBattleDiff) ? GC.GetChallengeBattleExpBonus(GC.current.nChallengeBattleDiff) : 1f;
        uTotalPt = (ObscuredLong)((long)uTotalPt * fChallengeExpBonus);
        dTotalPTChallenge = (long)uTotalPt;
        strTotalPTAddChallenge = uTotalPt.ToString("N0") + "pt";

        // Unless the unlimit flag is set, the total is capped at int.MaxValue before it is
        // reported, shown and added as experience.
        if (!GC.GetBool(CC.ValueKey.eScoreUnlimitFromIntMaximum) && (long)uTotalPt > int.MaxValue) {
            uTotalPt = int.MaxValue;
        }

        txtTotalDesc.text = BData.GetStrings("UI0114");
        txtTotalPt.text = uTotalPt.ToString("N0") + "pt";

        // GPGS 리더보드 점수 입력 시도
        GPGSMgr.single.ReportLeaderBoard(GC.current.eMawang, GC.current.eChallengeBatteKey, GC.nDifficult, uTotalPt);

        // With no skin, or a skin that does not match the unit, the unit's own idle sprite and UI
        // animator are used; otherwise the skin's are used.
        if (GC.current.dataMW.eSkinKey == CC.UnitSkinKey.eNone
            || !GC.IsSkinMatch(GC.current.dataMW.eSkinKey, GC.current.dataMW.sID)) {
            imgMW.sprite = BData.GetUnit(GC.current.dataMW.sID).imgIdle;
            aniMW.runtimeAnimatorController = ResourceMgr.GetUnitController(BData.GetUnit(GC.current.dataMW.sID).strController + "_UI");
        }
        else {
            imgMW.sprite = BData.GetUnitSkinData(GC.current.dataMW.eSkinKey).imgIdle;
            var temp = BData.GetUnitSkinData(GC.current.dataMW.eSkinKey);
            aniMW.runtimeAnimatorController = ResourceMgr.GetUnitController(temp.strController + "_UI");
        }

        // Collects only sources with positive points for the detail list.
        for (int i = 0; i < aryPtDesc.Length - 1; i++) {
            long lOne = GC.GetPt(aryPtDesc[i]);

            if (lOne <= 0)
                continue;

            dictUserRebirthPT.Add(aryPtDesc[i], lOne);
        }

        nTouchCnt = -1;

        // Read before Beyond sets isBeyond, so the choice between the two tracks reflects the
        // state at game over.
        bDefBeyond = GC.dataRebirth.isBeyond;

        // Days a run must last for a difficulty to count as cleared: 100, or 1000 in rush mode.
        int nMinDay = 100;
        if (GC.current.eBattleMode == CC.BattleMode.eRush) {
            nMinDay = 1000;
        }

        // Reaching the day threshold at or above the highest cleared difficulty raises nClearDiff
        // past it. Example: nDifficult 5, nClearDiff 5, day 120 outside rush mode sets nClearDiff
        // to 6.
        if (GC.nDifficult >= GC.nClearDiff && GC.current.nDay >= nMinDay) {
            GC.nClearDiff = GC.nDifficult + 1;
            bDifficultClear = true;
        }

        CC.DifficultData dataDiff = BData.GetDifficultData(GC.nDifficult);
        // On the last level of a difficulty type, the type is recorded as cleared only the first
        // time.
        if (dataDiff.bLast && GC.current.nDay >= nMinDay && !GC.current.listClearDifficultType.Contains(dataDiff.eType)) {
            GC.current.listClearDifficultType.Add(dataDiff.eType);
            bDifficultClear = true;
        }
        // Baseline for uDifMaseog; the level-up calls that follow may change GC.uMaseog.
        long temp_uMaseog = GC.uMaseog;

        if (GC.current.eBattleMode == CC.BattleMode.eRush) {
            // The starting fraction is taken before the points are added; with zero experience the
            // division is skipped and the fraction is 0.
            nDefConqurerorLv = GC.nConquerorLv;
            fDefConqurerorExp = GC.uConquerorExp > 0 ? (float)((double)GC.uConquerorExp / (double)GC.CalcNeedExpConqureror(nDefConqurerorLv)) : 0f;
            GC.uConquerorExp += (long)uTotalPt;

            // Levels up while the experience covers the current level's requirement. It stops at
            // once when the relic, room and monster lock lists are all empty, so the experience is
            // still added but the level stays put. At the maximum level, experience is pinned to
            // that level's requirement so the bar reads full. The loop ends only if
            // LevelUpConqueror changes the level or the experience.
            while (true) {
                int nTemp = GC.nConquerorLv;
                nTemp = nTemp > GC.MAX_CONQUEROR_LEVEL ? GC.MAX_CONQUEROR_LEVEL : nTemp;
                long uNeed = GC.CalcNeedExpConqureror(nTemp);

                if (BData.listLockRelic.Count == 0 && BData.listLockRoom.Count == 0 && BData.listLockMonster.Count == 0) {
                    break;
                }

                if (nTemp >= GC.MAX_CONQUEROR_LEVEL) {
                    GC.uConquerorExp = uNeed;
                    GC.nConquerorLv = GC.MAX_CONQUEROR_LEVEL;
                    break;
                }

                if (GC.uConquerorExp >= uNeed) {
                    GC.LevelUpConqueror();
                }
                else {
                    break;
                }
            }
            nCalcConqurerorLv = GC.nConquerorLv;
            fCalcConqurerorExp = (float)((double)GC.uConquerorExp / (double)GC.CalcNeedExpConqureror(nCalcConqurerorLv));
        }
        // Both branches set the bottom-panel before and after values, and Normal reads uTotalPt,
        // so the score must be final by this point.
        if (bDefBeyond) {
            Beyond(bChallengeClear);
        }
        else {
            Normal(bChallengeClear);
        }

        //유저 렙업 탐색 시도
        nDefUserRebirthLv = GC.nUserRebirthLv;
        // The fraction before this run, measured the same way as the after value so LevelUp can
        // sweep between them.
        fDefUserRebirthExp = (float)((double)GC.nUserRebirthExp / (double)GC.CalcNeedExpUserRebirth(nDefUserRebirthLv));
        GC.nUserRebirthExp += (long)uTotalPt;
        // Follows the same rules as the conqueror loop: nothing levels once all lock lists are
        // empty, and the level is clamped at MAX_REBIRTH_LEVEL with the bar full.
        while (true) {
            int nTemp = GC.nUserRebirthLv;
            nTemp = nTemp > GC.MAX_REBIRTH_LEVEL ? GC.MAX_REBIRTH_LEVEL : nTemp;
            long uNeed = GC.CalcNeedExpUserRebirth(nTemp);

            if (BData.listLockRelic.Count == 0 && BData.listLockRoom.Count == 0 && BData.listLockMonster.Count == 0) {
                break;
            }

            if (nTemp >= GC.MAX_REBIRTH_LEVEL) {
                GC.nUserRebirthExp = uNeed;
                GC.nUserRebirthLv = GC.MAX_REBIRTH_LEVEL;
                break;
            }
            if (GC.nUserRebirthExp >= uNeed) {
                GC.LevelUpUserRebirth();
            }
            else {
                break;
            }
        }

        // Hides every pooled stone item so nextMaseog hands them out again from the first one.
        for (int i = 0; i < listMaseog.Count; i++) {
            listMaseog[i].gameObject.SetActive(false);
        }

        uDifMaseog = (int)(GC.uMaseog - temp_uMaseog);
        itemTotalMaseog.Init(0);

        // After-values for LevelUp; the stored level counts from zero, so the title shows the
        // level plus one.
        nCalcUserRebirthLv = GC.nUserRebirthLv;
        fCalcUserRebirthExp = (float)((double)GC.nUserRebirthExp / (double)GC.CalcNeedExpUserRebirth(nCalcUserRebirthLv));
        // Example: level 7 before and 9 after gives nUserRebirthLvUp 2, and bUserRebirthLvUp is
        // then true.
        nUserRebirthLvUp = nCalcUserRebirthLv - nDefUserRebirthLv;
        txtUserRebirthTitle.text = "Lv." + (nDefUserRebirthLv + 1).ToString("N0");
        fUserRebirthExpCalc = (float)GC.nUserRebirthExp / (float)GC.CalcNeedExpUserRebirth(GC.nUserRebirthLv);

        textPlayerRebirthExp.gameObject.SetActive(false);

        // 일급차 취득
        //[Lilith Mwside Rank 2] 릴리스 협력 
        //[Elizabeth Mwside Rank 2] 엘리자베스 협력 
        //[Rebecca Mwside Rank 2] 레베카의 협력 
        //[Emma Mwside Rank 2] 에바의 협력 
        //[Tania Mwside Rank 2] 타니아의 협력 
        //[Floria Mwside Rank 2]  플로리아의 협력 
        //[Mary Elle Mawang Rank 2] 마녀의 협력
        GC.CompleteQuest(CC.QuestType.eLilithRebirthLv);
        // These quest checks run on every game over, after the rebirth levels above have been
        // committed.
        GC.CompleteQuest(CC.QuestType.eElizabethRebirthLv);
        GC.CompleteQuest(CC.QuestType.eRebeccaRebirthLv);
        GC.CompleteQuest(CC.QuestType.eEmmaRebirthLv);
        GC.CompleteQuest(CC.QuestType.eTaniaRebirthLv);
        GC.CompleteQuest(CC.QuestType.eFloriaRebirthLv);
        GC.CompleteQuest(CC.QuestType.eMaryElleRebirthLv);

        // 칭호 취득
        CC.DifficultData data = BData.GetDifficultData(GC.nDifficult);

        // Difficulty types other than these five add no log entry.
        if (data.eType == CC.DifficultType.eNormal) {
            GC.AddLog(CC.LogKey.eNormalGameOver);
        }
        else if (data.eType == CC.DifficultType.eHard) {
            GC.AddLog(CC.LogKey.eHardGameOver);
        }
        else if (data.eType == CC.DifficultType.eOrdeal) {
            GC.AddLog(CC.LogKey.eOrdealGameOver);
        }
        else if (data.eType == CC.DifficultType.eLegend) {
            GC.AddLog(CC.LogKey.eLegendGameOver);
        }
        else if (data.eType == CC.DifficultType.eMyth) {
            GC.AddLog(CC.LogKey.eMythGameOver);
        }
        // Quests and the save come after every reward change above; GoToTitle then builds and
        // shows the first panel, because the state manager has not been initialized yet.
        GC.AutoCompleteQuest();
        SaveManager.PlayerDataSave();

        GoToTitle();
    }

    /// <summary>
    /// Applies the beyond points from GC.uBeyondPT to the account's beyond level instead of the MW
    /// rebirth level; uTotalPt plays no part here. Setting nRebirthPanelMode to 1 makes the later
    /// panels use the beyond sprites and detail list.
    /// </summary>
    public void Beyond(bool bChallengeClear = false) {
        nRebirthPanelMode = 1;
        goBeyondDetailInfo.SetActive(true);

        // Stored on the rebirth data, so a later Init reads it and takes this path again.
        GC.dataRebirth.isBeyond = true;

        for (int i = 0; i < aryBeyondPtDesc.Length; i++) {
            long lOne = GC.GetPt(aryBeyondPtDesc[i]);

            if (lOne <= 0)
                continue;

            dictBeyondPT.Add(aryBeyondPtDesc[i], lOne);
        }

        uBeyondTotalPtOrigin = uBeyondTotalPt = (long)GC.uBeyondPT;
        txtBeyondTotalDesc.text = BData.GetStrings("ui_beyond_score");

        textLeftTitle.text = "[" + BData.GetStrings("ui_beyond") + "]\n" + BData.GetUnitSkinData(GC.current.dataMW.eSkinKey).strName;

        // The shop pack adds 0.1, so the stamp reads 110% and, for example, 2,000 points become
        // 2,200.
        bMWBoost = false;
        float fBoostTemp = 1;
        if (GC.CheckShopPurchase(CC.ShopID.eOriBoostPack)) {
            bMWBoost = true;
            fBoostTemp = fBoostTemp + 0.1f;
        }
        uBeyondTotalPt = (long)(uBeyondTotalPt * fBoostTemp);

        textLeftPT.text = uBeyondTotalPt.ToString("N0");

        goMWBonusStamp.SetActive(bMWBoost);
        textMWBonusStamp.text = fBoostTemp.ToString("P0");

        nBottomDefLv = GC.nUserBeyondLv;
        nBottomDefExp = GC.uUserBeyondExp;
        fDefPer = (float)nBottomDefExp / (float)GC.CalcNeedExpBeyond(nBottomDefLv);

        // Measured before the experience is added, so MWRebirthLevelUp can skip its animation when
        // the level was already capped.
        bAlreadyMWMaxLv = GC.GetBeyondMaxLv() <= nBottomDefLv;

        GC.uUserBeyondExp += (long)uBeyondTotalPt;
        // The loop ends only if LevelUpBeyond changes the level or the experience; at the cap,
        // experience is pinned to the requirement so the bar reads full.
        while (GC.uUserBeyondExp >= GC.CalcNeedExpBeyond(GC.nUserBeyondLv)) {
            if (GC.nUserBeyondLv >= GC.GetBeyondMaxLv()) {
                GC.nUserBeyondLv = GC.GetBeyondMaxLv();
                GC.uUserBeyondExp = GC.CalcNeedExpBeyond(GC.nUserBeyondLv);
                break;
            }
            GC.LevelUpBeyond();
        }

        nBottomCalcLv = GC.nUserBeyondLv;
        nBottomCalcExp = GC.uUserBeyondExp;
        fCalcPer = (float)nBottomCalcExp / (float)GC.CalcNeedExpBeyond(nBottomCalcLv);

        txtName.text = (nBottomDefLv + 1).ToString("N0");
        textBeyondExp.text = "(" + fCalcPer.ToString("P0") + ")";

        // The gain shown is the number of beyond levels gained this run.
        textBeyondDesc.text = "<color=white>" + BData.GetStrings("ui_beyond_point") + " +" + (nBottomCalcLv - nBottomDefLv).ToString("N0") + "</color>";
    }

    /// <summary>
    /// Adds the boosted score to the current MW's rebirth experience and applies the level-ups. It
    /// then builds the unlock descriptions for each gained level and switches other MW entries that
    /// now qualify to beyond.
    /// </summary>
    public void Normal(bool bChallengeClear = false) {
        nRebirthPanelMode = 0;
        goMWDetailInfo.SetActive(true);

        nBottomDefLv = (int)GC.dataRebirth.nRebirthLv;
        nBottomDefExp = GC.dataRebirth.nExp;

        bMWBoost = false;
        float fBoostTemp = 1;

        // Below rebirth level 14, a per-unit bonus is found by building the ValueKey name from
        // sID; Enum.Parse throws if no member has that name. bMWBoost is true only when the factor
        // is positive.
        if ((int)GC.dataRebirth.nRebirthLv < 14) {
            CC.ValueKey cvExpKey = (CC.ValueKey)System.Enum.Parse(typeof(CC.ValueKey), "eMWBonusExp" + GC.current.dataMW.sID);
            fBoostTemp = fBoostTemp + GC.GetRebirthStoreFactor(cvExpKey);
            bMWBoost = fBoostTemp > 1;
        }

        // Example: 18,000 points with a factor of 0.25 gives 22,500 experience.
        dAddMWExp = (long)((long)uTotalPt * fBoostTemp);
        GC.dataRebirth.nExp += dAddMWExp;

        // Checked before leveling so MWRebirthLevelUp can skip the animation.
        bAlreadyMWMaxLv = nBottomDefLv >= GC.GetMawangMaxLevel(GC.current.eMawang);

        textLeftPT.text = dAddMWExp.ToString("N0");

        goMWBonusStamp.SetActive(bMWBoost);
        textMWBonusStamp.text = fBoostTemp.ToString("P0");

        // Uses the same clamping as Beyond: at the MW's maximum level the experience is pinned to
        // that level's requirement.
        while (GC.dataRebirth.nExp >= GC.CalcNeedExpMawangRebirth((int)GC.dataRebirth.nRebirthLv)) {
            if (GC.dataRebirth.nRebirthLv >= GC.GetMawangMaxLevel(GC.current.eMawang)) {
                GC.dataRebirth.nRebirthLv = GC.GetMawangMaxLevel(GC.current.eMawang);
                GC.dataRebirth.nExp = GC.CalcNeedExpMawangRebirth((int)GC.dataRebirth.nRebirthLv);
                break;
            }
            GC.LevelUpMawangRebirth(GC.dataRebirth);
        }

        nBottomCalcLv = (int)GC.dataRebirth.nRebirthLv;
        nBottomCalcExp = GC.dataRebirth.nExp;
        fCalcPer = (float)nBottomCalcExp / (float)GC.CalcNeedExpMawangRebirth(nBottomCalcLv);

        fDefPer = (float)nBottomDefExp / (float)GC.CalcNeedExpMawangRebirth(nBottomDefLv);
        imgMiniExpBar.fillAmount = fDefPer;

        txtName.text = (nBottomDefLv + 1).ToString("N0");
        textLeftTitle.text = BData.GetUnitSkinData(GC.current.dataMW.eSkinKey).strName;

        textMWExp.gameObject.SetActive(false);

        // The key list is indexed by level, so nBottomCalcLv must fall inside it; the panel
        // describes the key at the level reached.
        List<CC.MWRebirthKey> listMRK = new List<CC.MWRebirthKey>();
        listMRK.AddRange(BData.GetMWRebirthChar(GC.current.eMawang));
        textMWRebirthDesc.text = "<color='orange'>" + BData.GetMWRebirthChar(listMRK[nBottomCalcLv]).strName + "</color>" + "\n" + GC.GetMWRebirthDesc(listMRK[nBottomCalcLv]);

        if (bCongra) {
            // Adds one description per level gained, from the first new level to the reached one
            // inclusive; going from 2 to 4 adds entries for levels 3 and 4.
            for (int i = nBottomDefLv + 1; i <= nBottomCalcLv; i++) {
                string strTemp = "<color='orange'>" + BData.GetMWRebirthChar(listMRK[i]).strName + "</color>" + "\n" + GC.GetMWRebirthDesc(listMRK[i]);
                listUnlockStr.Add(strTemp);
            }
        }

        // Switches to beyond any MW entry that is not beyond yet, is at rebirth level 14 or more
        // and has its beyond skin unlocked; entries missing from BData.dictMawang are skipped.
        foreach (KeyValuePair<CC.MawangKey, CC.PlayerRebirthData> pPR in GC.current.dictRebirth) {
            if (!BData.dictMawang.ContainsKey(pPR.Key))
                continue;

            CC.MawangData cm = BData.GetMawang(pPR.Key);

            if (!pPR.Value.isBeyond && (int)pPR.Value.nRebirthLv >= 14
                && GC.current.listUnlockUnitSkin.Contains(BData.GetUnitBeyondSkin(cm.sMonID))) {
                pPR.Value.isBeyond = true;
                listNowBeyondMW.Add(cm.strName);
            }
        }
    }

    /// <summary>
    /// Escape works like the forward button, but only while this page has focus.
    /// </summary>
    protected override void Update() {
        base.Update();

        if (Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this) {
            GoToTitle();
        }

        if (stateMgr != null && stateMgr.nowState != null) {

            // The score count-up runs only on the two score panels.
            switch (((State)stateMgr.nowState)) {
                case State.eRebirthInfo:
                case State.eConqueror:
                    if (bShowScore) {
                        // Each step heads toward twice the goal, so the count keeps its pace near
                        // the target, and the next line clamps it. Example: goal 1,000,
                        // fScoreShowTargetTime 2 and a 0.1 s frame make the first step add 2,000 ×
                        // 0.1 / 2 = 100.
                        dInitScore += (dGoalScore * 2f - dInitScore) * Time.unscaledDeltaTime / fScoreShowTargetTime;

                        dInitScore = dInitScore > dGoalScore ? dGoalScore : dInitScore;
                        txtTotalPt.text = dInitScore.ToString("N0") + "pt";

                        // Shrinks the text from the scale Shake gave it: s minus dt·5·s², never
                        // below 1. At s = 2 and dt = 0.02 this gives 1.6.
                        float fTemp = txtTotalPt.rectTransform.localScale.x;
                        if (fTemp > 1f) {
                            txtTotalPt.rectTransform.localScale = Vector3.one * (Mathf.Max(fTemp - Time.deltaTime * 5f * fTemp * fTemp, 1f));
                        }

                        // Exact equality holds because of the clamp above.
                        if (dInitScore == dGoalScore) {
                            bShowScore = false;
                            txtTotalPt.rectTransform.localScale = Vector3.one;
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Uses the same pooling as nextMaseog for the score rows: it needs listItem[0] as a template.
    /// </summary>
    private ScrollItemGameOver GetItem() {
        for (int i = 0; i < listItem.Count; i++) {
            if (!listItem[i].gameObject.activeSelf) {
                return listItem[i];
            }
        }

        GameObject goTemp = (GameObject)Instantiate(listItem[0].gameObject);
        goTemp.transform.SetParent(listItem[0].transform.parent);
        goTemp.transform.localScale = Vector2.one;
        goTemp.transform.localPosition = Vector2.zero;
        goTemp.transform.localRotation = Quaternion.Euler(0, 0, 0);
        ScrollItemGameOver siTemp = goTemp.GetComponent<ScrollItemGameOver>();
        listItem.Add(siTemp);

        return siTemp;
    }

    /// <summary>
    /// Uses the same pooling for the beyond score rows, with listBeyondItem[0] as the template.
    /// </summary>
    private ScrollItemGameOver GetBeyondItem() {
        for (int i = 0; i < listBeyondItem.Count; i++) {
            if (!listBeyondItem[i].gameObject.activeSelf) {
                return listBeyondItem[i];
            }
        }

        GameObject goTemp = (GameObject)Instantiate(listBeyondItem[0].gameObject);
        goTemp.transform.SetParent(listBeyondItem[0].transform.parent);
        goTemp.transform.localScale = Vector2.one;
        goTemp.transform.localPosition = Vector2.zero;
        goTemp.transform.localRotation = Quaternion.Euler(0, 0, 0);
        ScrollItemGameOver siTemp = goTemp.GetComponent<ScrollItemGameOver>();
        listBeyondItem.Add(siTemp);

        return siTemp;
    }

    /// <summary>
    /// Panel order: eConqueror first, in rush mode only, then eRebirthInfo, eMaseog, ePlayerInfo
    /// and eRebirth.
    /// </summary>
    public void InitState() {
        List<State> listTemp = new List<State>();

        if (GC.current.eBattleMode == CC.BattleMode.eRush) {
            listTemp.Add(State.eConqueror);
        }
        listTemp.Add(State.eRebirthInfo);
        listTemp.Add(State.eMaseog);
        listTemp.Add(State.ePlayerInfo);
        listTemp.Add(State.eRebirth);

        stateMgr.Init(listTemp);
    }

    /// <summary>
    /// Before the sequence exists, this behaves like GoToTitle and shows the first panel.
    /// </summary>
    public void OnBack() {

        if (!stateMgr.isInit) {
            InitState();
            SetPanel((State)stateMgr.nowState);
            return;
        }

        State eBack = (State)stateMgr.backState;

        switch (eBack) {
            // Stepping back onto eMaseog calls OnBack again, so backState is read once more and
            // the stone animation is passed over.
            case State.eMaseog:
                OnBack();
                break;
            default:
                SetPanel(eBack);
                break;
        }
    }

    /// <summary>
    /// Closes the pages stacked above this one and handles eRebirth without touching the other
    /// objects. For any other state, it hides every panel object and stops every tracked coroutine
    /// before the switch starts the new panel's coroutines.
    /// </summary>
    public void SetPanel(State state) {
        // Loops until the UI manager reports this page as focused.
        while (UIMgr.focused != this) { UIMgr.RemoveTop(); }

        // A newly cleared last level of a type below index 4 first shows the next-difficulty
        // message, whose callback name is passed to SetMsg; otherwise this calls Rebirth directly.
        if (state == State.eRebirth) {
            goBack.SetActive(false);

            CC.DifficultData dataDiff = BData.GetDifficultData(GC.nDifficult);
            if (bDifficultClear && dataDiff.bLast && (int)dataDiff.eType < 4) {
                string strTemp = BData.GetStrings("ui_msg_open_difficulty").Replace("[V1]", "<" + GC.GetDifficultName(dataDiff.nLevel + 1) + ">");
                if (dataDiff.eType == CC.DifficultType.eHard) {
                    strTemp += "\n\n" + BData.GetStrings("ui_possible_prisoner_contents");
                }
                UIMgr.SetMsg(strTemp, true, false, "UseNextDifficult");
            }

            else {
                Rebirth();
            }

            return;
        }

        goResultDetail.SetActive(false);
        goResultDetail2.SetActive(false);
        goMWInfo.SetActive(false);
        goBattleInfo.SetActive(false);
        goBeyondBattleInfo.SetActive(false);
        rtCircle.gameObject.SetActive(false);
        goTopTitle.SetActive(false);
        goBottomSlide.SetActive(false);

        // The back button is hidden on the first panel of the sequence.
        if (GC.current.eBattleMode == CC.BattleMode.eRush) {
            goBack.SetActive(!((State)stateMgr.nowState == State.eConqueror));
        }
        else {
            goBack.SetActive(!((State)stateMgr.nowState == State.eRebirthInfo));
        }
        imgBlack.gameObject.SetActive(false);
        imgCircleMaseog.gameObject.SetActive(false);
        btnReirth.gameObject.SetActive(true);

        goLeftFire.SetActive(false);
        goRIghtCircle.SetActive(false);
        goRIghtExp.SetActive(false);
        goCircleExpBarPanel.SetActive(true);
        rtCircleLevelPanel.gameObject.SetActive(true);

        rtLeftMWDesc.gameObject.SetActive(false);

        if (crBottomSlide != null)
            StopCoroutine(crBottomSlide);

        if (crStamp_1 != null)
            StopCoroutine(crStamp_1);
        if (crStamp_2 != null)
            StopCoroutine(crStamp_2);
        if (crStamp_3 != null)
            StopCoroutine(crStamp_3);

        if (crStampShake_1 != null)
            StopCoroutine(crStampShake_1);
        if (crStampShake_2 != null)
            StopCoroutine(crStampShake_2);
        if (crStampShake_3 != null)
            StopCoroutine(crStampShake_3);

        if (crLevelup != null)
            StopCoroutine(crLevelup);

        if (crSpinCircle != null)
            StopCoroutine(crSpinCircle);
        if (crSpinCircle2 != null)
            StopCoroutine(crSpinCircle2);
        if (crPlayerRebirthLevelUp != null)
            StopCoroutine(crPlayerRebirthLevelUp);
        if (crMWRebirthLevelUp != null)
            StopCoroutine(crMWRebirthLevelUp);
        if (crLeftSlide != null)
            StopCoroutine(crLeftSlide);
        if (coMaseog != null) {
            StopCoroutine(coMaseog);
        }

        float fTime = 0f;

        switch (state) {

            case State.eMaseog:
                // With no stones gained, this moves straight on to the next panel.
                if (uDifMaseog <= 0) {
                    GoToTitle();
                    break;
                }
                rtCircle.gameObject.SetActive(true);

                coMaseog = StartCoroutine(GetMaseog());

                break;
            case State.eBeyondInfo:
                txtBtn.text = BData.GetStrings("UI0161");
                goBeyondBattleInfo.SetActive(true);
                break;
            case State.eConqueror:
                txtBtn.text = BData.GetStrings("UI0161");
                imgCircleMain.color = coDefCircle;
                imgPlayerRebirthExp.fillAmount = fDefConqurerorExp;
                txtUserRebirthTitle.text = "Lv." + nDefConqurerorLv.ToString("N0");
                textTopTitle.text = BData.GetStrings("ui_conqueror");
                // The conqueror circle is drawn larger and lower than the rebirth circle, with a
                // wider inner inset.
                crSpinCircle = StartCoroutine(SpinCircle(rtCircle, imgCircle, ResourceMgr.GetEtcSprite("magicsquare2"), new Vector2(500f, 500f), new Vector2(0f, -120f), rtCircleLevelPanel, 140f));

                crBottomSlide = StartCoroutine(BottomSlide(true));

                rtCircle.gameObject.SetActive(true);
                goBottomSlide.SetActive(true);
                goTopTitle.SetActive(true);
                bShowScore = true;
                dInitScore = 0f;
                dGoalScore = dTotalPTDef;
                // Stamp timeline: the first stamp lands at 1 s and its shake and score step 0.25 s
                // later, and each further stamp comes 0.8 s after the previous one. With all three
                // stamps fTime ends at 3.4, so the counter is scaled to 3.6 s and the level bar
                // waits 3.65 s before also waiting for the counter.
                fTime = 1f;

                txtTotalPt.text = strTotalPTDef;

                textStampDifficult.text = fDifficultExpBonus.ToString("P0");
                crStamp_1 = StartCoroutine(Stamp(imgStampDifficult, fTime));
                crStampShake_1 = StartCoroutine(Shake(fTime + 0.25f, rtPTPanel, txtTotalPt, dTotalPTAdd));
                fTime += 0.8f;

                // The challenge stamp appears only in challenge mode with a bonus above 1.
                if (GC.current.eBattleMode == CC.BattleMode.eChallenge && fChallengeExpBonus > 1) {
                    textStampChallenge.text = fChallengeExpBonus.ToString("P0");
                    crStamp_2 = StartCoroutine(Stamp(imgStampChallenge, fTime));
                    crStampShake_2 = StartCoroutine(Shake(fTime + 0.25f, rtPTPanel, txtTotalPt, dTotalPTChallenge));
                    fTime += 0.8f;
                }

                if (GC.current.dictCustomDifficult.Count > 0) {
                    textStampCustomDifficult.text = fCustomDifficultExpBonus.ToString("P0");

                    crStamp_3 = StartCoroutine(Stamp(imgStampCustomDifficult, fTime));
                    crStampShake_3 = StartCoroutine(Shake(fTime + 0.25f, rtPTPanel, txtTotalPt, dTotalPTCustom));
                    fTime += 0.8f;
                }

                fScoreShowTargetTime = fTime + 0.2f;

                crLevelup = StartCoroutine(LevelUp(fTime + 0.25f, fDefConqurerorExp, fCalcConqurerorExp, txtUserRebirthTitle, nDefConqurerorLv, nCalcConqurerorLv, imgPlayerRebirthExp, new Color(0.33f, 0f, 0.93f), true));

                break;
            case State.eRebirthInfo:
                txtBtn.text = BData.GetStrings("UI0161");
                goResultDetail2.SetActive(true);
                imgCircleMain.color = coDefCircle;
                imgPlayerRebirthExp.fillAmount = fDefUserRebirthExp;
                txtTotalPt.text = "0";
                bShowScore = true;
                dInitScore = 0f;
                // The counter starts at 0 toward the base score, and each stamp's shake raises the
                // goal one step.
                dGoalScore = dTotalPTDef;
                txtUserRebirthTitle.text = "Lv." + (nDefUserRebirthLv + 1).ToString("N0");
                crSpinCircle = StartCoroutine(SpinCircle(rtCircle, imgCircle, ResourceMgr.GetEtcSprite("magicsquare1"), new Vector2(440f, 440f), new Vector2(0f, -105f), rtCircleLevelPanel, 97f));

                crBottomSlide = StartCoroutine(BottomSlide(false));

                rtCircle.gameObject.SetActive(true);
                goBottomSlide.SetActive(true);
                goTopTitle.SetActive(true);

                fTime = 1f;
                textStampDifficult.text = fDifficultExpBonus.ToString("P0");
                crStamp_1 = StartCoroutine(Stamp(imgStampDifficult, fTime));
                crStampShake_1 = StartCoroutine(Shake(fTime + 0.25f, rtPTPanel, txtTotalPt, dTotalPTAdd));
                fTime += 0.8f;

                if (GC.current.eBattleMode == CC.BattleMode.eChallenge && fChallengeExpBonus > 1) {
                    textStampChallenge.text = fChallengeExpBonus.ToString("P0");
                    crStamp_2 = StartCoroutine(Stamp(imgStampChallenge, fTime));
                    crStampShake_2 = StartCoroutine(Shake(fTime + 0.25f, rtPTPanel, txtTotalPt, dTotalPTChallenge));
                    fTime += 0.8f;
                }

                if (GC.current.dictCustomDifficult.Count > 0) {
                    textStampCustomDifficult.text = fCustomDifficultExpBonus.ToString("P0");

                    crStamp_3 = StartCoroutine(Stamp(imgStampCustomDifficult, fTime));
                    crStampShake_3 = StartCoroutine(Shake(fTime + 0.25f, rtPTPanel, txtTotalPt, dTotalPTCustom));
                    fTime += 0.8f;
                }

                fScoreShowTargetTime = fTime + 0.2f;

                // No delay is passed, because LevelUp itself waits for the counter to finish; the
                // bar color tells this track from the conqueror one.
                crLevelup = StartCoroutine(LevelUp(0f, fDefUserRebirthExp, fCalcUserRebirthExp, txtUserRebirthTitle, nDefUserRebirthLv, nCalcUserRebirthLv, imgPlayerRebirthExp, new Color(1f, 0.09f, 0f), false));
                textTopTitle.text = BData.GetStrings("UI0019");
                break;
            case State.ePlayerInfo:
                goLeftFire.SetActive(true);
                goRIghtCircle.SetActive(true);

                // Beyond mode uses the second circle sprite set.
                Sprite spDot = nRebirthPanelMode == 1 ? ResourceMgr.GetEtcSprite("d_magicsquare2_1") : ResourceMgr.GetEtcSprite("d_magicsquare1_1");
                Sprite spPointCircle = nRebirthPanelMode == 1 ? ResourceMgr.GetEtcSprite("d_magicsquare2_2") : ResourceMgr.GetEtcSprite("d_magicsquare1_2");

                crSpinCircle = StartCoroutine(SpinCircle(null, rtRightCircle, spPointCircle, Vector2.zero, Vector2.zero));
                crSpinCircle2 = StartCoroutine(SpinCircle(null, rtRightInnerCircle, spDot, Vector2.zero, Vector2.zero, null, 0f, 0f, true));
                fTime = 0f;

                crLeftSlide = StartCoroutine(LeftSlide());
                // The MW experience animation starts after 5.5 s, which leaves time for LeftSlide
                // and the alerts.
                fTime += 5.5f;

                for (int i = 0; i < listNowBeyondMW.Count; i++) {
                    // Shows one alert per MW that Normal switched to beyond.
                    UIMgr.SetMsg(BData.GetStrings("ui_alert_beyond").Replace("[V1]", "<" + listNowBeyondMW[i] + ">"), true, false);
                }

                UIMgr.PlaySoundOneShot("click", 0.15f);

                if (nRebirthPanelMode == 1) {
                    goResultDetail.SetActive(true);
                }

                crMWRebirthLevelUp = StartCoroutine(MWRebirthLevelUp(fTime, bAlreadyMWMaxLv));

                txtBtn.text = BData.GetStrings("UI0019"); // 환생
                break;
            case State.eRebirth:
                goMWInfo.SetActive(true);

                // Applies the same difficulty-message rule as the early eRebirth branch at the top
                // of SetPanel.
                CC.DifficultData dataDiff = BData.GetDifficultData(GC.nDifficult);
                if (bDifficultClear && dataDiff.bLast && (int)dataDiff.eType < 4) {
                    string strTemp = BData.GetStrings("ui_msg_open_difficulty").Replace("[V1]", "<" + GC.GetDifficultName(dataDiff.nLevel + 1) + ">");
                    if (dataDiff.eType == CC.DifficultType.eHard) {
                        strTemp += "\n\n" + BData.GetStrings("ui_possible_prisoner_contents");
                    }
                    UIMgr.SetMsg(strTemp, true, false, "UseNextDifficult");
                }

                else {
                    Rebirth();
                }

                break;
        }
    }

    /// <summary>
    /// Moves to the next panel; the first call, from Init, builds the sequence and shows its first
    /// state instead.
    /// </summary>
    public void GoToTitle() {
        if (!stateMgr.isInit) {
            InitState();
            SetPanel((State)stateMgr.nowState);
            return;
        }

        SetPanel((State)stateMgr.nextState);
    }

    /// <summary>
    /// Keeps a single copy of each monster that has a recipe: it groups them by sID and removes
    /// every copy after the first. It then clears the challenge and event data, and in rush mode
    /// the monsters and blueprints, saves, and loads the title scene.
    /// </summary>
    public void Rebirth() {
        txtBtn.text = BData.GetStrings("UI0019"); // 환생

        List<CC.PlayerMonsterData> listPM = GC.GetPlayerMonsterList(false);
        Dictionary<short, List<CC.PlayerMonsterData>> dictPM = new Dictionary<short, List<CC.PlayerMonsterData>>();

        for (int i = 0; i < listPM.Count; i++) {

            // Only units with a recipe are grouped; all others are left alone.
            if (BData.GetUnit(listPM[i].sID).listRecipe.Count > 0) {

                List<CC.PlayerMonsterData> listTemp;
                if (dictPM.ContainsKey(listPM[i].sID)) {
                    listTemp = dictPM[listPM[i].sID];
                }
                else {
                    listTemp = new List<CC.PlayerMonsterData>();
                    dictPM.Add(listPM[i].sID, listTemp);
                }
                listTemp.Add(listPM[i]);
                dictPM[listPM[i].sID] = listTemp;
            }
        }

        foreach (KeyValuePair<short, List<CC.PlayerMonsterData>> item in dictPM) {
            if (item.Value.Count > 1) {
                // Index 0 is kept, so with three copies, indexes 1 and 2 are removed.
                for (int i = 1; i < item.Value.Count; i++) {
                    GC.RemovePlayerMonster(item.Value[i].uID, false, true);
                }
            }
        }

        GC.current.eChallengeBatteKey = CC.ChallengeBattleKey.eNone;
        GC.current.nChallengeBattleDiff = -1;

        // 스토리 PC를 위해 추가
        GC.current.listUnlockRoomForEvent.Clear();
        GC.current.listUnlockUnitForEvent.Clear();

        if (GC.current.eBattleMode == CC.BattleMode.eRush) {
            GC.current.dictMonster.Clear();
            GC.current.dictAreaBlueprint.Clear();
        }

        SaveManager.PlayerDataSave();

        UIMgr.ChangeScene("1_Title", 1f, 0.5f, Color.black);
        UIMgr.PlaySoundOneShot("se_111_rebirth", 0.15f);
    }

    #region Player Rebirth

    /// <summary>
    /// Animates the player rebirth bar one full level at a time and hands out stone items along the
    /// way. fPer is the levels gained plus the final fraction: two levels ending at 0.3 gives 2.3,
    /// played as segments of 1, 1 and 0.3. Each full segment shows the new level and hands out up
    /// to 10 of the gained stones; the last partial segment hands out none.
    /// </summary>
    private IEnumerator PlayerRebirthLevelUp() {
        float fTime = 0f;
        float fRate = 0f;
        imgPlayerRebirthExp.fillAmount = 0f;
        float fPer = nUserRebirthLvUp + fUserRebirthExpCalc;
        float fAccVal = 0f;
        int nAccMaseog = 0;
        listOpenMaseog.Clear();

        for (int i = 0; i < listMaseog.Count; i++) {
            listMaseog[i].gameObject.SetActive(false);
        }
        long uDifMaseog2 = uDifMaseog;

        // Speed is half the levels gained, at least 1; six levels give 3, so each segment lasts
        // about a third of a second.
        int nSpd = Mathf.Max((int)(nUserRebirthLvUp * 0.5f), 1);
        while (fPer > 0f) {

            // Each segment fills from 0, so the bar starts empty whatever the old fraction was.
            float fVal = fPer >= 1f ? 1f : fPer;
            while (true) {
                fTime = Mathf.Min(Time.deltaTime * nSpd + fTime, 1f);
                fRate = Easing.Quartic.Out(fTime);
                imgPlayerRebirthExp.fillAmount = fVal * fRate;

                if (fTime == 1f)
                    break;

                yield return null;
            }
            fTime = 0f;
            fPer -= fVal;
            fAccVal += fVal;

            // Only full segments count as a level-up.
            if (fVal == 1f) {
                txtUserRebirthTitle.text = (GC.nUserRebirthLv + 1).ToString("N0");
                UIMgr.PlaySoundOneShot("get_reward", 0.15f);

                //Maseog
                ScrollItemMaseog siMs = nextMaseog;
                // Example: 25 stones over three levels are dealt as 10, 10 and 5.
                int nPlus = uDifMaseog2 >= 10 ? 10 : (int)uDifMaseog2;

                siMs.Init(nPlus);
                uDifMaseog2 -= nPlus;
                nAccMaseog += nPlus;
                itemTotalMaseog.Init(nAccMaseog);

                listOpenMaseog.Add(siMs);

                // Scrolls to the newest item.
                srMaseog.horizontalNormalizedPosition = 1f;
            }
        }

        // Restores normal time when the animation is done.
        bPlayerLevelUpAniEnd = true;
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Animates the MW rebirth ring after fWait: it slides the mini bar up, sweeps the ring and pin
    /// from the old fraction through each gained level to the new one, snaps to the final values
    /// and slides the mini bar back. It then opens the congratulation popup when levels were
    /// gained. When the level was already capped or nothing was gained, nothing animates and the
    /// rebirth button shows at once.
    /// </summary>
    private IEnumerator MWRebirthLevelUp(float fWait = 0f, bool bAlreadyMax = false) {
        // 환생 구성 요소 초기화
        imgMWExp.fillAmount = fDefPer;
        imgMiniExpBar.fillAmount = fDefPer;
        rtExpPin.localRotation = Quaternion.Euler(0f, 0f, -360f * fDefPer);
        // Total progress counted in levels: from level 3 at 0.4 to level 5 at 0.2 gives 2 + 0.2 -
        // 0.4 = 1.8.
        float fDifExpPer = nBottomCalcLv - nBottomDefLv + fCalcPer - fDefPer;

        txtName.text = (nBottomDefLv + 1).ToString("N0");

        // The rebirth button is shown on this early exit as well as at the end of the animation.
        if (bAlreadyMax || fDifExpPer <= 0f) {
            btnReirth.gameObject.SetActive(true);
            yield break;
        }

        yield return new WaitForSeconds(fWait);

        float fTime = 0f;
        float fRate = 0f;

        float fDefMiniPosY = 120f;
        float fMoveMiniPos = 40f;

        rtMiniExp.anchoredPosition = new Vector2(0f, fDefMiniPosY);
        while (true) {
            fTime = Mathf.Min(fTime + Time.deltaTime * 1.5f, 1f);
            fRate = Easing.Quintic.Out(fTime);
            rtMiniExp.anchoredPosition = new Vector2(0f, fDefMiniPosY + fMoveMiniPos * fRate);

            if (fTime >= 1f) {
                break;
            }
            yield return null;
        }

        goRIghtExp.SetActive(true);

        yield return new WaitForSeconds(0.2f);

        fTime = 0f;
        float fNowPer = fDefPer;
        float fPer = fNowPer;
        // The target is the end of the current level, or the old fraction plus the gain when the
        // gain does not reach that end.
        float fTarget = fDifExpPer >= 1f ? 1f : fNowPer + fDifExpPer;
        int nLvUp = 0;

        // Two levels gained give a speed of 1.5 fills per second.
        float fSpd = (1 + (nBottomCalcLv - nBottomDefLv)) * 0.5f;

        while (fDifExpPer > 0f) {
            fPer += Time.deltaTime * fSpd;
            imgMWExp.fillAmount = fPer;
            rtExpPin.localRotation = Quaternion.Euler(0f, 0f, -360f * fPer);

            // Tracing 1.8 from 0.4: the ring fills to 1, which subtracts 0.6 to leave 1.2 and
            // restarts at 0; it fills to 1 again, leaving 0.2; then it fills to 0.2, which is
            // below 1, so the loop exits.
            if (fPer >= fTarget) {
                if (fTarget >= 1f) {
                    fTarget = 1f;
                    nLvUp++;
                    fDifExpPer -= fTarget - fNowPer;
                    fPer = fNowPer = 0f;
                    fTarget = fDifExpPer >= 1f ? 1f : fNowPer + fDifExpPer;
                    txtName.text = (nBottomDefLv + 1 + nLvUp).ToString("N0");
                }
                else {
                    break;
                }
            }
            yield return null;
        }

        // Snaps to the exact final values, since the per-frame steps can pass the target.
        txtName.text = (nBottomCalcLv + 1).ToString("N0");
        imgMWExp.fillAmount = fCalcPer;
        rtExpPin.localRotation = Quaternion.Euler(0f, 0f, -360f * fCalcPer);
        imgMiniExpBar.fillAmount = fCalcPer;

        yield return new WaitForSeconds(0.4f);
        fTime = 0f;

        while (true) {
            fTime = Mathf.Min(fTime + Time.deltaTime * 1.5f, 1f);
            fRate = Easing.Elastic.Out(fTime);
            // Elastic easing returns the mini bar to its starting height with a bounce.
            rtMiniExp.anchoredPosition = new Vector2(0f, fDefMiniPosY + fMoveMiniPos * (1f - fRate));

            if (fTime >= 1f) {
                break;
            }
            yield return null;
        }

        goRIghtExp.SetActive(false);

        // bCongra is true only in Normal mode with levels gained.
        if (bCongra) {
            popupCongratulation pc = UIMgr.AddPage("PopupCongratulation", true) as popupCongratulation;
            pc.InitPopup(BData.GetStrings("UI0211").Replace("[V1]", BData.GetMawang(GC.current.eMawang).strName), BData.GetStrings("UI0212"), listUnlockStr);
        }

        btnReirth.gameObject.SetActive(true);
    }

    /// <summary>
    /// Uses the same segment scheme as PlayerRebirthLevelUp for the beyond bar, updating the name
    /// with the running count of full levels gained; no stone items are handed out.
    /// </summary>
    private IEnumerator BeyondLevelUp() {
        float fAccVal = 0f;
        float fTime = 0f;
        float fRate = 0f;
        imgBeyondExp.fillAmount = 0f;
        float fPer = nBottomCalcLv - nBottomDefLv + fCalcPer;

        int nSpd = Mathf.Max((int)((nBottomCalcLv - nBottomDefLv) * 0.5f), 1);
        while (fPer > 0f) {

            float fVal = fPer >= 1f ? 1f : fPer;
            while (true) {
                fTime = Mathf.Min(Time.deltaTime * nSpd + fTime, 1f);
                fRate = Easing.Quartic.Out(fTime);
                imgBeyondExp.fillAmount = fVal * fRate;

                if (fTime == 1f)
                    break;

                yield return null;
            }
            fTime = 0f;
            fPer -= fVal;
            fAccVal += fVal;

            if (fVal == 1f) {
                // fAccVal counts the whole segments so far, shown as the +N gain.
                txtBeyondName.text = BData.GetStrings("ui_beyond") + " Lv." + (GC.nUserBeyondLv + 1).ToString("N0") + " <color=orange>(+" + Mathf.FloorToInt(fAccVal) + ")</color>";
            }
        }

        bBeyondLevelUpAniEnd = true;
        Time.timeScale = 1f;
    }

    #endregion

    #region MessageBox

    /// <summary>
    /// Returns the first inactive box, or null when all boxes are in use; unlike the other pools,
    /// this one never grows.
    /// </summary>
    public ScrollItemMessageBox nextMessageBox {
        get {
            for (int i = 0; i < listMessageBox.Count; i++) {
                if (!listMessageBox[i].gameObject.activeSelf) {
                    return listMessageBox[i];
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Shows the message in a free box, or queues it in GC.listWaitMessage when every box is busy.
    /// The opening coroutine starts only when it is not already running, so boxes added meanwhile
    /// are opened by the loop that is running.
    /// </summary>
    public void SetMessageBox(CC.ItemType eType, string strName, string strMessageType) {
        ScrollItemMessageBox nowOne = nextMessageBox;
        CC.MessageContent mbm = new CC.MessageContent(eType, strName, strMessageType);
        if (nowOne == null) {
            GC.listWaitMessage.Add(mbm);
        }
        else {
            nowOne.Init(mbm, false);
            listWaitOpening.Add(nowOne);
        }

        if (!isPlayingMessage) {
            if (coOpeningMessages != null) {
                StopCoroutine(coOpeningMessages);
            }
            coOpeningMessages = StartCoroutine(MessageOpeningDelay());
        }
    }

    /// <summary>
    /// Opens the queued boxes one every 0.3 s, oldest first.
    /// </summary>
    private IEnumerator MessageOpeningDelay() {
        isPlayingMessage = true;
        while (listWaitOpening.Count > 0) {
            listWaitOpening[0].OpenAni();
            listWaitOpening.RemoveAt(0);
            yield return new WaitForSeconds(0.3f);
        }
        isPlayingMessage = false;
    }

    public void NextWaitMessageBox() {
        StartCoroutine(AllMessageItem());
    }

    /// <summary>
    /// Closes the four boxes from last to first with short gaps, then fills free boxes from
    /// GC.listWaitMessage, at most four. listMessageBox must hold at least four entries.
    /// </summary>
    private IEnumerator AllMessageItem() {
        if (listMessageBox[3].gameObject.activeSelf) {
            listMessageBox[3].SimpleCloseAni();
            yield return new WaitForSeconds(0.1f);
        }

        if (listMessageBox[2].gameObject.activeSelf) {
            listMessageBox[2].SimpleCloseAni();
            yield return new WaitForSeconds(0.1f);
        }

        if (listMessageBox[1].gameObject.activeSelf) {
            listMessageBox[1].SimpleCloseAni();
            yield return new WaitForSeconds(0.1f);
        }

        if (listMessageBox[0].gameObject.activeSelf) {
            listMessageBox[0].SimpleCloseAni();
            yield return new WaitForSeconds(0.2f);
        }

        if (GC.listWaitMessage.Count == 0)
            yield break;

        for (int i = 0; i < 4; i++) {
            if (GC.listWaitMessage.Count == 0)
                yield break;

            ScrollItemMessageBox nowOne = nextMessageBox;
            if (nowOne == null)
                yield break;

            nowOne.Init(GC.listWaitMessage[0], true);
        }
    }

    public void AllMessageBoxOff() {

        for (int i = 0; i < listMessageBox.Count; i++) {
            listMessageBox[i].gameObject.SetActive(false);
        }
    }

    #endregion

    #region Animation

    /// <summary>
    /// Slides the black strip down during the first third of a second. Once the clock reaches 0.5
    /// it moves the fire banner in and plays the sound a second time. The clock runs at 3 per
    /// unscaled second up to 1.5, so the whole slide lasts 0.5 s.
    /// </summary>
    private IEnumerator LeftSlide() {
        rtLeftFire.sizeDelta = new Vector2(GC.fScreenWidth, 220f);
        rtLeftBlack.sizeDelta = new Vector2(350f, GC.fScreenHeight + 200f);

        rtLeftBlack.anchoredPosition = new Vector2(rtLeftBlack.anchoredPosition.x, GC.fScreenHeight + 200f);

        Vector2 vStart = new Vector2(400f, GC.fScreenWidth);
        Vector2 vEnd = new Vector2(-350f, 150f);
        rtLeftFire.anchoredPosition = vStart;

        Vector2 vBlackStart = rtLeftBlack.anchoredPosition;
        Vector2 vBlackEnd = new Vector2(vBlackStart.x, 0f);

        float fTime = 0f;
        float fRate = 0f;
        UIMgr.PlaySoundOneShot("se_08_01", 0.15f);

        bool soundplay = false;

        while (true) {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 3f, 1.5f);
            if (fTime <= 1f) {
                fRate = Easing.Quartic.Out(fTime);
                rtLeftBlack.anchoredPosition = Vector2.Lerp(vBlackStart, vBlackEnd, fRate);
            }

            if (fTime >= 0.5f) {

                if (!soundplay) {
                    soundplay = true;
                    UIMgr.PlaySoundOneShot("se_08_01", 0.15f);
                }
                // Offset by 0.5 so the banner eases over its own full 0 to 1 range.
                fRate = Easing.Quartic.Out(fTime - 0.5f);
                rtLeftFire.anchoredPosition = Vector2.Lerp(vStart, vEnd, fRate);
            }

            if (fTime >= 1.5f) {
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Sizes both slanted strips 300 wider than the screen and places them off opposite sides. It
    /// slides the right strip in first and, 0.5 later on the same clock, the left one, both to a
    /// shared end point. bReverse mirrors the tilt and the sides.
    /// </summary>
    private IEnumerator BottomSlide(bool bReverse = false) {

        float fRawHeight = imgBottomSlideRight.rectTransform.sizeDelta.y;
        imgBottomSlideRight.rectTransform.sizeDelta = imgBottomSlideLeft.rectTransform.sizeDelta = new Vector2(GC.fScreenWidth + 300f, fRawHeight);

        if (bReverse) {
            imgBottomSlideLeft.rectTransform.localRotation = imgCircle.rectTransform.localRotation = Quaternion.Euler(0f, 0f, 7.58f);
            imgBottomSlideRight.rectTransform.localRotation = imgCircle.rectTransform.localRotation = Quaternion.Euler(0f, 0f, -7.58f);
            imgBottomSlideRight.rectTransform.anchoredPosition = new Vector2(-imgBottomSlideRight.rectTransform.sizeDelta.x, 300f);
            imgBottomSlideLeft.rectTransform.anchoredPosition = new Vector2(imgBottomSlideLeft.rectTransform.sizeDelta.x, 300f);
        }
        else {
            imgBottomSlideLeft.rectTransform.localRotation = imgCircle.rectTransform.localRotation = Quaternion.Euler(0f, 0f, -7.58f);
            imgBottomSlideRight.rectTransform.localRotation = imgCircle.rectTransform.localRotation = Quaternion.Euler(0f, 0f, 7.58f);
            imgBottomSlideRight.rectTransform.anchoredPosition = new Vector2(imgBottomSlideRight.rectTransform.sizeDelta.x, 300f);
            imgBottomSlideLeft.rectTransform.anchoredPosition = new Vector2(-imgBottomSlideLeft.rectTransform.sizeDelta.x, 300f);
        }

        Vector2 vRightStart = imgBottomSlideRight.rectTransform.anchoredPosition;
        Vector2 vLeftStart = imgBottomSlideLeft.rectTransform.anchoredPosition;

        yield return new WaitForSeconds(0.05f);

        // The reversed layout ends 50 units further right.
        Vector2 vEnd = bReverse ? new Vector2(50f, 60f) : new Vector2(0f, 60f);

        float fTime = 0f;
        float fRate = 0f;
        UIMgr.PlaySoundOneShot("se_08_01", 0.15f);
        bool soundplay = false;

        while (true) {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 3f, 1.5f);
            if (fTime <= 1f) {
                fRate = Easing.Exponential.Out(fTime);
                imgBottomSlideRight.rectTransform.anchoredPosition = Vector2.Lerp(vRightStart, vEnd, fRate);
            }

            if (fTime >= 0.5f) {

                if (!soundplay) {
                    soundplay = true;
                    UIMgr.PlaySoundOneShot("se_08_01", 0.15f);
                }
                fRate = Easing.Exponential.Out(fTime - 0.5f);
                imgBottomSlideLeft.rectTransform.anchoredPosition = Vector2.Lerp(vLeftStart, vEnd, fRate);
            }

            if (fTime >= 1.5f) {
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Hides the stamp at scale 1.5 and waits fWait, then shows it and settles its scale to 1 over
    /// 0.4 unscaled seconds with elastic easing.
    /// </summary>
    private IEnumerator Stamp(Image imgStamp, float fWait) {
        float fPlus = 0.5f;

        imgStamp.gameObject.SetActive(false);
        imgStamp.rectTransform.localScale = new Vector2(1f + fPlus, 1f + fPlus);
        yield return new WaitForSeconds(fWait);
        float fTime = 0f;
        float fRate = 0f;
        imgStamp.gameObject.SetActive(true);
        UIMgr.PlaySoundOneShot("login_check", 0.15f);

        while (true) {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 2.5f, 1f);
            fRate = Easing.Elastic.InOut(fTime);

            float fVal = 1f + fPlus * (1f - fRate);
            imgStamp.rectTransform.localScale = new Vector2(fVal, fVal);

            if (fTime >= 1f) {
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// After fWait, sets the counter's next goal and shakes the panel and the text. It also pops
    /// the text to scale 2, which Update then shrinks back to 1.
    /// </summary>
    private IEnumerator Shake(float fWait, RectTransform rtShake, Text textAfter, double dTargetScore) {

        yield return new WaitForSeconds(fWait);

        dGoalScore = dTargetScore;
        bShowScore = true;

        // Intensity drops by 0.45 per frame from 9, so a burst lasts about 20 frames; the offsets
        // use the fixed 9, not the decaying value.
        float shake_decay = 0.45f;
        float coef_shake_intensity = 9f;
        float shake_intensity = coef_shake_intensity;

        Vector3 voriginPosition = rtShake.anchoredPosition;
        Vector3 voriginPositionText = textAfter.rectTransform.anchoredPosition;

        // Plays a single burst, then both positions are restored.
        int nMotionCnt = 1;
        int nCnt = 0;
        textAfter.rectTransform.localScale = Vector3.one * 2f;

        while (true) {
            if (shake_intensity > 0) {
                rtShake.anchoredPosition = voriginPosition + Random.insideUnitSphere * coef_shake_intensity;
                textAfter.rectTransform.anchoredPosition = voriginPositionText + Random.insideUnitSphere * coef_shake_intensity;
                shake_intensity -= shake_decay;
            }
            else {
                rtShake.anchoredPosition = voriginPosition;
                textAfter.rectTransform.anchoredPosition = voriginPositionText;
                nCnt++;

                if (nMotionCnt <= nCnt)
                    yield break;

                shake_intensity = coef_shake_intensity;
                yield return new WaitForSeconds(0.1f);
            }
            yield return null;
        }
    }

    /// <summary>
    /// Animates a level bar from the old fraction through every gained level to the new one once
    /// the score counter stops. Conqueror levels are shown as stored, rebirth levels plus one.
    /// Nothing moves when neither the level nor the fraction rose.
    /// </summary>
    private IEnumerator LevelUp(float fWait, float fDefPer, float fCalcPer, Text textAfter, int nDefLv, int nAfterLv, Image imgExpBar, Color coExpBar, bool bConqueror) {
        imgExpBar.color = coExpBar;

        if (nAfterLv == nDefLv && fCalcPer - fDefPer <= 0f) {
            yield break;
        }

        imgExpBar.fillAmount = fDefPer;

        if (bConqueror) {
            textAfter.text = "Lv." + nDefLv.ToString("N0");
        }
        else {
            textAfter.text = "Lv." + (nDefLv + 1).ToString("N0");
        }

        // Ten or more levels play at 1.5 times speed, so the sweep takes 2/3 s instead of 1 s.
        float fSpd = nAfterLv - nDefLv < 10 ? 1f : 1.5f;
        float fTotalTime = 0f;
        // Progress counted in levels: from level 2 at 0.5 to level 4 at 0.25 gives 1.75, so at the
        // end fPer is 2.25, which shows two levels gained and a bar at 0.25.
        float fPlusPer = nAfterLv - nDefLv + fCalcPer - fDefPer;

        // Waits for Update to finish counting the score.
        while (bShowScore) {
            yield return null;
        }

        while (true) {
            fTotalTime = Mathf.Min(fTotalTime + Time.deltaTime * fSpd, 1f);
            float fPer = fDefPer + fPlusPer * fTotalTime;
            int fLv = Mathf.FloorToInt(fPer);
            // The whole part becomes the level offset; a value of exactly 1 stays as a full bar.
            fPer = fPer > 1 ? fPer - fLv : fPer;
            imgExpBar.fillAmount = fPer;

            UIMgr.PlaySoundOneShot("levelup_gage", 0.05f);

            if (bConqueror) {
                textAfter.text = "Lv." + (nDefLv + fLv).ToString("N0");
            }
            else {
                textAfter.text = "Lv." + (nDefLv + fLv + 1).ToString("N0");
            }

            if (fTotalTime >= 1f) {
                break;
            }
            yield return null;
        }

        if (bConqueror) {
            textAfter.text = "Lv." + nAfterLv.ToString("N0");
        }
        else {
            textAfter.text = "Lv." + (nAfterLv + 1).ToString("N0");
        }

        yield break;
    }

    /// <summary>
    /// Reveals the stones: it fades in the black backdrop and pulses the main circle to red and
    /// back while the stone image fades in, shrinking from scale 2 to 1.2. It then lifts the image
    /// 20 units, grows it to 1.5 with overshoot while dropping it 200, and finally fades in the
    /// gained count. Each step runs at 1.2 per unscaled second, the lift at 2.4.
    /// </summary>
    private IEnumerator GetMaseog() {
        textCircleMaseog.text = uDifMaseog.ToString("N0");
        textCircleMaseog.color = new Color(1f, 1f, 1f, 0f);
        float fTime = 0f;

        goCircleExpBarPanel.SetActive(false);
        rtCircleLevelPanel.gameObject.SetActive(false);

        imgBlack.gameObject.SetActive(true);
        imgBlack.color = new Color(0f, 0f, 0f, 0f);

        imgCircleMaseog.rectTransform.anchoredPosition = Vector2.zero;

        while (true) {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 1.2f, 1f);
            imgBlack.color = new Color(0f, 0f, 0f, fTime);
            if (fTime >= 1f) {
                break;
            }
            yield return null;
        }

        fTime = 0f;
        while (true) {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 1.2f, 1f);
            imgCircleMain.color = Color.Lerp(coDefCircle, Color.red, fTime);
            if (fTime >= 1f) {
                break;
            }
            yield return null;
        }

        fTime = 0f;
        imgCircleMaseog.gameObject.SetActive(true);

        imgCircleMaseog.rectTransform.localScale = new Vector2(2f, 2f);
        float fRate = 0f;
        while (true) {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 1.2f, 1f);
            fRate = Easing.Quintic.In(fTime);

            imgCircleMain.color = Color.Lerp(Color.red, coDefCircle, fRate);
            imgCircleMaseog.color = new Color(1f, 1f, 1f, fRate);
            imgCircleMaseog.rectTransform.localScale = new Vector2(2f - 0.8f * fRate, 2f - 0.8f * fRate);

            if (fTime >= 1f) {
                break;
            }
            yield return null;
        }

        fTime = 0f;

        while (true) {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 2.4f, 1f);
            fRate = Easing.Cubic.Out(fTime);
            imgCircleMaseog.rectTransform.anchoredPosition = new Vector2(0f, 20f * fRate);
            if (fTime >= 1f) {
                break;
            }
            yield return null;
        }

        // The start scale is read back, so the growth to 1.5 begins from wherever the shrink
        // ended.
        float fDef = imgCircleMaseog.rectTransform.localScale.x;
        float fDif = 1.5f - fDef;
        fTime = 0f;
        while (true) {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 1.2f, 1f);
            fRate = Easing.Back.Out(fTime);
            imgCircleMaseog.rectTransform.localScale = new Vector2(fDef + fDif * fRate, fDef + fDif * fRate);
            imgCircleMaseog.rectTransform.anchoredPosition = new Vector2(0f, 20f + (-200f) * fRate);
            if (fTime >= 1f) {
                break;
            }
            yield return null;
        }

        fTime = 0f;
        UIMgr.PlaySoundOneShot("DropGems08_getMs", 0.15f);

        while (true) {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 1.2f, 1f);

            textCircleMaseog.color = new Color(1f, 1f, 1f, fTime);
            if (fTime >= 1f) {
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Optionally sizes and places the circle and insets the inner panel equally on every side,
    /// waits, and sets the sprite. It then turns the image one full turn every 10 unscaled seconds
    /// until SetPanel stops it; bReverse turns it the other way.
    /// </summary>
    private IEnumerator SpinCircle(RectTransform rtCircle, Image imgCircle, Sprite sp, Vector2 vCircleSize, Vector2 vCirclePos, RectTransform rtInnerCircle = null, float vInnerCircleSize = 0f, float fWait = 0f, bool bReverse = false) {
        if (rtCircle != null) {
            rtCircle.sizeDelta = vCircleSize;
            rtCircle.anchoredPosition = vCirclePos;
        }

        if (rtInnerCircle != null) {
            rtInnerCircle.offsetMax = new Vector2(-vInnerCircleSize, -vInnerCircleSize);
            rtInnerCircle.offsetMin = new Vector2(vInnerCircleSize, vInnerCircleSize);
        }

        yield return new WaitForSeconds(fWait);
        float fMaxRoY = 360f;

        if (bReverse)
            fMaxRoY *= -1;

        float fTime = 0f;
        if (sp != null) {
            imgCircle.sprite = sp;
        }

        while (true) {

            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 0.1f, 1f);
            imgCircle.rectTransform.localRotation = Quaternion.Euler(0f, 0f, fMaxRoY * fTime);

            // Resetting after a full turn keeps the angle in range, and since 360 and 0 degrees
            // look the same there is no jump.
            if (fTime == 1f) {
                fTime = 0f;
            }
            yield return null;
        }
    }

    #endregion
    /// <summary>
    /// Opens the breakdown of point sources: the beyond sources with the unboosted total when the
    /// ePlayerInfo panel is up in beyond mode, otherwise the rebirth sources with the base score.
    /// </summary>
    public void ShowResultDetail() {
        PopupGameOverDetailList pGDL = UIMgr.AddPage("PopupGameOverDetailList", true) as PopupGameOverDetailList;

        if (((State)stateMgr.nowState) == State.ePlayerInfo && nRebirthPanelMode == 1) {
            pGDL.Init(1, dictBeyondPT, uBeyondTotalPtOrigin);
        }
        else {
            pGDL.Init(0, dictUserRebirthPT, (long)dTotalPTDef);
        }
    }
}
