/*
 * Shows the player's books as a scrolling list filtered into four groups (all, unread, partly
 * read, fully read), with a detail panel for one book and an optional read action. Init sets
 * whether reading is allowed and loads the saved filter. It then goes through ChangeSort, which
 * highlights one radio button, stores the filter and calls Refresh through aRefresh. Refresh hides
 * every pooled row, orders the books, counts each group and fills rows for the chosen group
 * through nextBookItem. OnRead calls GC.ReadBook and, on success, runs ReadAni, which animates the
 * fill bar while bReadAction blocks Escape and closing the detail panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CC;

public class PopupBook : UIPage
{
    public static PopupBook single;

    [Header("Sort")]
    public ScrollRect sr;
    int nSortIdx = 0;   // 0 : All, 1 : 미개봉(읽기 전), 2 : 개봉 중, 3 : 개봉 완료
    /// <summary>
    /// Assigned in Init and invoked by ChangeSort without a null check, so ChangeSort must not run
    /// before Init.
    /// </summary>
    Action aRefresh = null;
    public Image imgRadioAll;
    public Text txtNameAll;
    public Image imgRadioWait;
    public Text txtNameWait;
    public Image imgRadioIng;
    public Text txtNameIng;
    public Image imgRadioFinish;
    public Text txtNameFinish;

    // Title
    public RectTransform rtTitle;
    public Text textTitle;  // 서책

    public List<ScrollItemBook> listBook = null;

    [Header("Detail")]
    public GameObject goDetail;
    public Text textDetailName;
    public Text textDetailDesc;
    public Image imgDetailFill;
    public Text textDetailPer;
    public Button btnRead;
    public Text textRead;

    BookKey eDetailKey = BookKey.eNone;
    public GameObject goDetailClose;

    /// <summary>
    /// Fill added per read, 1 divided by the max read count; a max of 5 gives 0.2.
    /// </summary>
    float fPlusPer = 0f;
    /// <summary>
    /// Snapshots taken in OpenDetail and compared after reading to find how many reads happened and
    /// whether the clear count rose.
    /// </summary>
    int nDefReadCnt = 0;
    int nDefTotalReadCnt = 0;

    /// <summary>열람 가능하도록 여부</summary>
    bool bReadPoss = false;
    /// <summary>열람 중인지 여부</summary>
    bool bReadAction = false;

    /// <summary>
    /// Returns the first inactive row, or clones listBook[0] under the same parent and adds it to
    /// the pool, so listBook needs at least one element. Refresh deactivates every row first, so
    /// successive calls hand out rows in list order.
    /// </summary>
    public ScrollItemBook nextBookItem
    {
        get
        {
            for (int i = 0; i < listBook.Count; ++i)
            {
                if (listBook[i].gameObject.activeSelf == false)
                    return listBook[i];
            }

            var go = UnityEngine.Object.Instantiate(listBook[0].gameObject);
            var rt = go.transform as RectTransform;
            go.transform.SetParent(listBook[0].transform.parent, false);
            go.transform.localScale = Vector2.one;
            go.transform.localPosition = listBook[0].transform.localPosition;
            var item = go.GetComponent<ScrollItemBook>();
            listBook.Add(item);
            return item;
        }
    }

    protected override void Start()
    {
        base.Start();

        single = this;

        textTitle.text = BData.GetStrings("UI0370");
        btnRead.interactable = false;
        textRead.text = BData.GetStrings("UI0371");
    }

    public void Init(bool bRead = false)
    {
        bReadPoss = bRead;

        GC.RefreshBookDesc();
        // Restores the filter saved under "BookSort", defaulting to 0 (all).
        nSortIdx = PlayerPrefs.GetInt("BookSort", 0);
        aRefresh = () => {
            Refresh();
        };
        // Passing false skips the click sound when the page opens.
        ChangeSort(nSortIdx, false);
    }

    public void Refresh()
    {
        sr.verticalNormalizedPosition = 1f;
        for (int i = 0; i < listBook.Count; ++i)
            listBook[i].gameObject.SetActive(false);

        // 순서대로 규칙성있게 배열
        List<PlayerBookData> listPlayer = new List<PlayerBookData>( GC.current.dictBook.Values );
        // Orders by each book's nIdx from table data, so rows keep a fixed order whatever order
        // the dictionary returns.
        listPlayer.Sort( (x, y)=> { return BData.GetBook(x.eKey).nIdx.CompareTo( BData.GetBook(y.eKey).nIdx ); } );

        int nCnt0 = 0;  // All
        int nCnt1 = 0;  // wait
        int nCnt2 = 0;  // ing
        int nCnt3 = 0;  // finish

        for (int i = 0; i < listPlayer.Count; ++i)
        {
            // Books whose nMaxRead is 0 are left out of every count and row.
            if (BData.GetBook(listPlayer[i].eKey).nMaxRead == 0)
                continue;

            ++nCnt0;
            if(nSortIdx == 0)
                nextBookItem.Init(listPlayer[i].eKey);

            // Tested in order, so a book with zero total reads counts as unread even if isAllRead
            // is set.
            if(listPlayer[i].nTotalReadCnt == 0)
            {
                ++nCnt1;
                if (nSortIdx == 1)
                    nextBookItem.Init(listPlayer[i].eKey);
            }
            else if (listPlayer[i].nTotalReadCnt > 0 && listPlayer[i].isAllRead == false)
            {
                ++nCnt2;
                if (nSortIdx == 2)
                    nextBookItem.Init(listPlayer[i].eKey);
            }
            else if (listPlayer[i].isAllRead == true)
            {
                ++nCnt3;
                if (nSortIdx == 3)
                    nextBookItem.Init(listPlayer[i].eKey);
            }
        }

        // N0 adds group separators, so a count of 1234 shows as "1,234" under an English culture.
        txtNameAll.text = BData.GetStrings("ui_sort_all") + "(" + nCnt0.ToString("N0") + ")";
        txtNameWait.text = BData.GetStrings("ui_sort_wait") + "(" + nCnt1.ToString("N0") + ")";
        txtNameIng.text = BData.GetStrings("ui_sort_ing") + "(" + nCnt2.ToString("N0") + ")";
        txtNameFinish.text = BData.GetStrings("UI0086") + "(" + nCnt3.ToString("N0") + ")";

        // Each label is widened to its text plus 30 so the counts fit.
        txtNameAll.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, txtNameAll.preferredWidth + 30f);
        txtNameWait.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, txtNameWait.preferredWidth + 30f);
        txtNameIng.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, txtNameIng.preferredWidth + 30f);
        txtNameFinish.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, txtNameFinish.preferredWidth + 30f);

        // Every refresh also closes the detail panel.
        goDetail.SetActive(false);
        eDetailKey = CC.BookKey.eNone;
    }

    protected override void Update()
    {
        base.Update();

        // Acts only while this page has focus and is ignored during the read animation; an open
        // detail panel closes before the page does.
        if(Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this)
        {
            if (bReadAction == true)
                return;

            if (goDetail.activeInHierarchy == true)
                OnDetailClose();
            else
                OnClose();
        }
    }

    public void OnClose()
    {
        // ReadAni calls OnClose with bReadAction still true, so closing after a read also moves
        // pageDefence to its next scene.
        if (bReadAction == true)
            pageDefence.obj.NextScene(true);
        UIMgr.RemoveTop(true);
    }

    public void OpenDetail(BookKey eKey)
    {
        UIMgr.PlaySoundOneShot("click");
        goDetail.SetActive(true);
        // The read button appears only when Init was given true.
        btnRead.gameObject.SetActive(bReadPoss);

        eDetailKey = eKey;
        PlayerBookData player = GC.GetPlayerBook(eKey);
        BookData data = BData.GetBook(eKey);

        textDetailName.text = GC.GetBookName(eKey);
        textDetailDesc.text = GC.GetBookDesc(eKey);
        nDefReadCnt = player.nReadClearCnt;
        nDefTotalReadCnt = player.nTotalReadCnt;
        fPlusPer = 1.0f / (float)BData.GetMaxBookReadCnt(data.eKey, player.nReadClearCnt);

        // Three reads at 0.2 give 0.6, shown as "60%"; a fully read book shows 100%.
        float fVal = (player.isAllRead == true) ? 1f : player.nTotalReadCnt * fPlusPer;
        textDetailPer.text = fVal.ToString("P0");
        imgDetailFill.fillAmount = fVal;
        // The button is enabled only below full progress.
        btnRead.interactable = fVal < 1f;
    }

    public void OnDetailClose()
    {
        if (bReadAction == true)
            return;

        eDetailKey = CC.BookKey.eNone;
        goDetail.SetActive(false);
    }

    public void OnRead()
    {
        if (eDetailKey == BookKey.eNone)
            return;

        if (bReadAction == true)
            return;

        // Hiding the button stops a second press while the read is handled.
        btnRead.gameObject.SetActive(false);
        int nResult = GC.ReadBook(eDetailKey);
        // Result 2 animates by the rise in total reads; result 1 shows the sleep message instead.
        if (nResult == 2)
            StartCoroutine(ReadAni(GC.GetPlayerBook(eDetailKey).nTotalReadCnt - nDefTotalReadCnt));
        else if (nResult == 1)
            UIMgr.SetMsg(BData.GetStrings("ui_fail_read_sleep"), true, false, "SleepByBook");

        // Runs after any call that passes both guards, whatever GC.ReadBook returned.
        --GC.nAPDungeon;
    }

    IEnumerator ReadAni(int nDifCnt)
    {
        goDetailClose.SetActive(false);
        bReadAction = true;

        float fTime = 0.0f;
        float fDefPer = imgDetailFill.fillAmount;
        float fIncPer = fPlusPer * nDifCnt;
        while(true)
        {
            // Unscaled time at rate 1.5 makes the fill take about two thirds of a second, even
            // while the game is paused by timeScale.
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 1.5f, 1.0f);
            // Starting at 0.4 with fPlusPer 0.2 and nDifCnt 1, the bar ends at 0.6.
            imgDetailFill.fillAmount = fDefPer + (fIncPer * fTime);
            textDetailPer.text = imgDetailFill.fillAmount.ToString("P0");

            if (fTime >= 1.0f)
                break;

            yield return null;
        }

        UIMgr.PlaySoundOneShot("se_110_lvup", 0.15f);

        yield return new WaitForSeconds(0.7f);

        // A risen clear count shows a message with the book name put in for [V1]; otherwise the
        // page closes.
        if(GC.GetBookReadCount(eDetailKey) - nDefReadCnt > 0)
            UIMgr.SetMsg(BData.GetStrings("UI0373").Replace("[V1]", BData.GetBook(eDetailKey).strName), true, false, "BookClear");
        else
            OnClose();
    }

    /// <summary>
    /// Public overload for the filter buttons, always with the click sound.
    /// </summary>
    public void ChangeSort(int nVal)
    {
        ChangeSort(nVal, true);
    }

    void ChangeSort(int nVal, bool isPlay)
    {
        if(isPlay)
            UIMgr.PlaySoundOneShot("click");

        // All four buttons reset to grey and radio01 before the chosen one turns green with
        // radio02. A value outside 0 to 3 leaves all grey, and Refresh then fills no rows but
        // still updates the counts.
        imgRadioAll.color = imgRadioWait.color = imgRadioIng.color = imgRadioFinish.color = new Color(0.5f, 0.5f, 0.5f);
        imgRadioAll.sprite = imgRadioWait.sprite = imgRadioIng.sprite = imgRadioFinish.sprite = ResourceMgr.GetEtcSprite("radio01");

        if(nVal == 0)
        {
            imgRadioAll.color = new Color(0.000f, 0.600f, 0.266f);
            imgRadioAll.sprite = ResourceMgr.GetEtcSprite("radio02");
        }
        else if(nVal == 1)
        {
            imgRadioWait.color = new Color(0.000f, 0.600f, 0.266f);
            imgRadioWait.sprite = ResourceMgr.GetEtcSprite("radio02");
        }
        else if(nVal == 2)
        {
            imgRadioIng.color = new Color(0.000f, 0.600f, 0.266f);
            imgRadioIng.sprite = ResourceMgr.GetEtcSprite("radio02");
        }
        else if(nVal == 3)
        {
            imgRadioFinish.color = new Color(0.000f, 0.600f, 0.266f);
            imgRadioFinish.sprite = ResourceMgr.GetEtcSprite("radio02");
        }

        nSortIdx = nVal;
        aRefresh();

        // Saved so the next Init opens on the same filter.
        PlayerPrefs.SetInt("BookSort", nVal);
    }
}
