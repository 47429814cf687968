/*
 * Shows a challenge battle with four difficulty tiers (0 easy, 1 normal, 2 hard, 3 legend) in
 * select mode, where tiers can be clicked and a choice confirmed, or in view mode, where only the
 * given tier is highlighted. Both modes run Init first, which loads the challenge data, fills in
 * the name, thumbnail and difficulty text, and shows a clear mark on each tier GC reports as
 * cleared. Each Select method highlights one tier, stores its index in nSelectDiff and rebuilds
 * both description texts. SelectChallenge closes the popup and then passes the key and tier to
 * pageTitle.obj.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using CC;

/// <summary>
/// 도전과제 선택/현황 UI
/// </summary>
public class PopupChallengeBattle : UIPage
{

    /// <summary>
    /// Set by Init and read by every later method; it must be set before any Select call or
    /// ViewDifficult.
    /// </summary>
    ChallengeBattleKey eChallengeKey;
    public Text textChallengeName;
    public Image imgChallengeThumb;
    public Text textSelect;
    public RectTransform rtSelect;
    public RectTransform rtCancel;
    public Text textCancel;
    public GameObject goXMark;

    [Header("Easy")]
    public Button btnEasy;
    public Image imgEasyFrame;
    public Image imgEasyBg;
    public RectTransform rtEasy;
    public GameObject goEasyInner;
    public GameObject goEasyChk;
    public Text textEasyTitle;
    public RectTransform rtEasyTitle;

    [Header("Normal")]
    public Button btnNormal;
    public Image imgNormalFrame;
    public Image imgNormalBg;
    public RectTransform rtNormal;
    public GameObject goNormalInner;
    public GameObject goNormalChk;
    public Text textNormalTitle;
    public RectTransform rtNormalTitle;
    public Image imgNormalCheckBox;

    [Header("Hard")]
    public Button btnHard;
    public Image imgHardFrame;
    public Image imgHardBg;
    public RectTransform rtHard;
    public GameObject goHardInner;
    public GameObject goHardChk;
    public Text textHardTitle;
    public RectTransform rtHardTitle;
    public Image imgHardCheckBox;

    [Header("Legend")]
    public Button btnLegend;
    public Image imgLegendFrame;
    public Image imgLegendBg;
    public RectTransform rtLegend;
    public GameObject goLegendInner;
    public GameObject goLegendChk;
    public Text textLegendTitle;
    public RectTransform rtLegendTitle;
    public Image imgLegendCheckBox;

    [Header("Hero Upgrade Card")]
    public GameObject goHeroUpgrade;

    [Header("Desc")]
    public Text textChallengeStatDiff;
    public Text textChallengeStatDesc;

    /// <summary>
    /// Index of the selected tier, 0 to 3. The value -1 means nothing is chosen: SelectChallenge
    /// returns early and no tier is highlighted.
    /// </summary>
    int nSelectDiff = -1;

    protected override void Awake()
    {
        base.Awake();
        textSelect.text = BData.GetStrings("UI0101");
        textEasyTitle.text = BData.GetStrings("UI0348");
        textNormalTitle.text = BData.GetStrings("UI0349");
        textHardTitle.text = BData.GetStrings("UI0192");
        textLegendTitle.text = BData.GetStrings("ui_legend");
        textCancel.text = BData.GetStrings("UI0333");
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();

        if ((Input.GetKeyDown(KeyCode.Escape)) && (UIMgr.focused == this))
        {
            OnClose();
        }
    }

    void Init(ChallengeBattleKey eKey, int nSelectDiff)
    {
        eChallengeKey = eKey;
        this.nSelectDiff = nSelectDiff;
        ChallengeBattleData data = BData.GetChallengeBattle(eKey);
        PlayerChallengeBattle challenge = GC.GetPlayerChallengeBattle(eKey);
        textChallengeName.text = data.strName;
        imgChallengeThumb.sprite = data.thumb;
        // Difficulty text is set here for the index passed in, before any Select call updates it.
        textChallengeStatDiff.text = GC.GetChallengeBattleDiffiDesc(data.eKey, nSelectDiff);
        #region easy
        // Tier indices 0 to 3 are checked in turn; each tier's check mark and inner object are
        // shown or hidden together.
        bool bEasyClear = GC.CheckChallengeBattleClear(challenge, 0);
        bool bNormalClear = GC.CheckChallengeBattleClear(challenge, 1);
        bool bHardClear = GC.CheckChallengeBattleClear(challenge, 2);
        bool bLegendClear = GC.CheckChallengeBattleClear(challenge, 3);

        goEasyChk.SetActive(bEasyClear);
        goEasyInner.SetActive(bEasyClear);
        goNormalChk.SetActive(bNormalClear);
        goNormalInner.SetActive(bNormalClear);
        goHardChk.SetActive(bHardClear);
        goHardInner.SetActive(bHardClear);
        goLegendChk.SetActive(bLegendClear);
        goLegendInner.SetActive(bLegendClear);


        #endregion
    }

    public void InitSelectChallenge(ChallengeBattleKey eKey, int nSelectDiff = -1)
    {
        Init(eKey, nSelectDiff);
        // Select mode enables all four tier buttons and shows their rows, the confirm and cancel
        // controls, and hides the X mark.
        btnEasy.enabled = true;
        btnNormal.enabled = true;
        btnHard.enabled = true;
        btnLegend.enabled = true;

        rtEasy.gameObject.SetActive(true);
        rtNormal.gameObject.SetActive(true);
        rtHard.gameObject.SetActive(true);
        rtLegend.gameObject.SetActive(true);

        goHeroUpgrade.gameObject.SetActive(false);
        rtSelect.gameObject.SetActive(true);
        rtCancel.gameObject.SetActive(true);

        goXMark.SetActive(false);

        // Sets the starting highlight. With the default -1 no branch runs, so nSelectDiff stays -1
        // and nothing is highlighted.
        if (nSelectDiff == 0) SelectEasy();
        else if (nSelectDiff == 1) SelectNormal();
        else if (nSelectDiff == 2) SelectHard();
        else if(nSelectDiff == 3) SelectLegend();
       
        // Rebuilt for the same index after the selection; the trailing newline becomes part of the
        // text.
        textChallengeStatDesc.text = GC.GetChallengeBattleDesc(eKey, nSelectDiff, true, true, true) + "\n";
    }

    public void InitViewChallenge(ChallengeBattleKey eKey, int nSelectDiff)
    {
        Init(eKey, nSelectDiff);
        // View mode disables the buttons so the highlight cannot change, and shows the hero
        // upgrade entry only when GC.current.dictHeroUpgrade has entries.
        btnEasy.enabled = false;
        btnNormal.enabled = false;
        btnHard.enabled = false;
        btnLegend.enabled = false;

        goHeroUpgrade.gameObject.SetActive(GC.current.dictHeroUpgrade.Count > 0);
        rtSelect.gameObject.SetActive(false);
        rtCancel.gameObject.SetActive(false);

        goXMark.SetActive(true);

        // After the given tier is highlighted, the other three tier buttons' objects are hidden,
        // so only that tier remains visible.
        if (nSelectDiff == 0)
        {
            SelectEasy();
            btnHard.gameObject.SetActive(false);
            btnNormal.gameObject.SetActive(false);
            btnLegend.gameObject.SetActive(false);
        }
        else if (nSelectDiff == 1)
        {
            SelectNormal();
            btnHard.gameObject.SetActive(false);
            btnEasy.gameObject.SetActive(false);
            btnLegend.gameObject.SetActive(false);
        }
        else if (nSelectDiff == 2)
        {
            SelectHard();
            btnNormal.gameObject.SetActive(false);
            btnEasy.gameObject.SetActive(false);
            btnLegend.gameObject.SetActive(false);
        }
        else if (nSelectDiff == 3)
        {
            SelectLegend();
            btnNormal.gameObject.SetActive(false);
            btnEasy.gameObject.SetActive(false);
            btnHard.gameObject.SetActive(false);
        }
        textChallengeStatDesc.text = GC.GetChallengeBattleDesc(eKey, nSelectDiff, true, true, true) + "\n";
    }

    public void SelectEasy()
    {
        // The chosen tier gets a colored background at alpha 0.7 and a black frame; the other
        // tiers get a transparent background and gray frames.
        imgEasyBg.color = new Color(0.003921569f, 0.600f, 0.27450982f, 0.7f);
        imgNormalBg.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        imgHardBg.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        imgLegendBg.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        imgEasyFrame.color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
        imgNormalFrame.color = Color.gray;
        imgHardFrame.color = Color.gray;
        imgLegendFrame.color = Color.gray;

        nSelectDiff = 0;
        RefreshDiffDesc();
        textChallengeStatDesc.text = GC.GetChallengeBattleDesc(eChallengeKey, nSelectDiff, true, true, true) + "\n";
    }

    public void SelectNormal()
    {
        imgEasyBg.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        imgNormalBg.color = new Color(1f, 0.68235296f, 0f, 0.7f);
        imgHardBg.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        imgLegendBg.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        imgEasyFrame.color = Color.gray;
        imgNormalFrame.color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
        imgHardFrame.color = Color.gray;
        imgLegendFrame.color = Color.gray;

        nSelectDiff = 1;
        RefreshDiffDesc();
        textChallengeStatDesc.text = GC.GetChallengeBattleDesc(eChallengeKey, nSelectDiff, true, true, true) + "\n";
    }

    public void SelectHard()
    {
        imgEasyBg.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        imgNormalBg.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        imgHardBg.color = new Color(1.0f, 0.000f, 0.14117648f, 0.7f);
        imgLegendBg.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        imgEasyFrame.color = Color.gray;
        imgNormalFrame.color = Color.gray;
        imgHardFrame.color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
        imgLegendFrame.color = Color.gray;

        nSelectDiff = 2;
        RefreshDiffDesc();
        textChallengeStatDesc.text = GC.GetChallengeBattleDesc(eChallengeKey, nSelectDiff, true, true, true) + "\n";
    }

    public void SelectLegend()
    {
        imgEasyBg.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        imgNormalBg.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        imgHardBg.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        imgLegendBg.color = new Color(0.40784314f, 0.000f, 1.0f, 0.7f);
        imgEasyFrame.color = Color.gray;
        imgNormalFrame.color = Color.gray;
        imgHardFrame.color = Color.gray;
        imgLegendFrame.color = new Color(0.0f, 0.0f, 0.0f, 1.000f);

        nSelectDiff = 3;
        RefreshDiffDesc();
        textChallengeStatDesc.text = GC.GetChallengeBattleDesc(eChallengeKey, nSelectDiff, true, true, true) + "\n";
    }

    public void RefreshDiffDesc()
    {
        textChallengeStatDiff.text = GC.GetChallengeBattleDiffiDesc(eChallengeKey, nSelectDiff);
    }

    public void SelectChallenge()
    {
        // Does nothing when no tier is chosen or when pageTitle.obj is null.
        if (nSelectDiff < 0) { return; }
        if (pageTitle.obj != null)
        {
            // The popup is removed from the top first, and only then is the key and tier passed to
            // the owner.
            UIMgr.RemoveTop(true, string.Empty);
            pageTitle.obj.SelectChallenge(eChallengeKey, nSelectDiff);
        }
    }

    public void OnClose()
    {
        UIMgr.RemoveTop(true, string.Empty);
    }

    public void ViewDifficult()
    {
        PopupDifficult page = UIMgr.AddPage("PopupDifficult", true) as PopupDifficult;
        // listDifficult is indexed directly by nSelectDiff, so a tier from 0 to the list's last
        // index must be selected before this is called.
        page.Init(BData.GetChallengeBattle(eChallengeKey).listDifficult[nSelectDiff], false);
    }

    public void OnClickHeroUpgrade()
    {
        UIMgr.AddPage("PopupHeroUpgrade", true);
    }
}
