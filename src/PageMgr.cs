/*
 * Splits an item list into fixed-size pages, tracks the current page and flashes an "n/max"
 * indicator each time the page changes. Init or RefreshPage sets the item count and page size and
 * works out the page count. MovePage moves the page and then runs the stored refresh callback,
 * which is expected to call a Paging overload to get the slice from nStartNum to nLastNum.
 * PageAnimation and the crPageText coroutine share isPlaying and fPageAniTime, so a page change
 * during a running fade extends that fade instead of starting a second one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CC;

/// <summary>
/// 유저의 이용 편리성을 위한 페이지 넘김 처리 스크립트
/// 각각의 페이지에 적용하지 말고 이 스크립트로 페이지 처리를 해야된다.
/// 페이지 별로 추가적인 노가다를 줄이자
/// 요즘 느끼는거지만 애니메이션은 코루틴의 힘을 빌리면 너무 간단하게 해결된다
/// 코루틴을 잘 써야(?)된다
/// </summary>
public class PageMgr : FontMgr
{
	/// <summary>
	/// Always kept within 0..nMaxPageNum-1 by the nPage setter.
	/// </summary>
	int nPageNum;
	int nMaxPageNum;
	int nItemCount;

	public Text textPage = null;
	public Image imgPage = null;
	public Image imgLeft = null;
	public Image imgRight = null;
    Action after;

    public object objItems = null;

	bool isPlaying = false;

	public ScrollRect sr;
	Coroutine crPageMove;

    float fPageAniTime = 0f;

    public PlayerMonsterData dataMonsterLast;

    // 페이지 넘김 제어가 페이지 아이템 형성보다 먼저인 측면이 있다 보니 페이지 아이템 형성 후 조회하기 위해 IDX 관련 데이터 저장
    public long uFirstIdx = -1;
    /// <summary>
    /// Held as a float so that nItemCount / nOnePageCount in Init is a floating division before
    /// CeilToInt, e.g. 12 items at 5 per page gives 2.4 and so 3 pages.
    /// </summary>
    float nOnePageCount = 5;
    private int nPage
    {
        get
        {
            return nPageNum;
        }
        set
        {
            // The upper clamp runs before the lower one, so with nMaxPageNum 0 the value becomes
            // -1 and then 0.
            if (value >= nMaxPageNum - 1)
                value = nMaxPageNum - 1;

            if (value < 0)
                value = 0;

            nPageNum = value;
            // The setter also refreshes the label, its background width and the arrow buttons, so
            // assigning nPage to itself re-applies all of these.
            textPage.text = (nPageNum + 1).ToString("N0") + "/" + nMaxPageNum.ToString("N0");
            // 페이지 개수에 따라 페이지 등장 창 크기를 유동적으로 조정
            imgPage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textPage.preferredWidth + 20);

            // 페이지 갯수가 1 이하면 페이지 넘김 버튼을 안 붙여줌
            imgRight.gameObject.SetActive(nMaxPageNum > 1 && value < nMaxPageNum - 1);
            // Each arrow shows only when there is more than one page and a page exists in its
            // direction.
            imgLeft.gameObject.SetActive(nMaxPageNum > 1 && value > 0);
        }
    }

	/// <summary>
	/// First item index of the current page, e.g. page 2 at 5 per page gives 10.
	/// </summary>
	public int nStartNum
	{
		get
		{
			// 2024.03.07:오른쪽에서 왼쪽으로 순서대로 호출
			return (int)(nPage * nOnePageCount);
		}
	}

	/// <summary>
	/// Inclusive last index, e.g. 10 + 5 - 1 = 14, which may lie past the end of the list.
	/// </summary>
	public int nLastNum
	{
		get
		{
			// 2024.03.07:오른쪽에서 왼쪽으로 순서대로 호출
			return (int)(nStartNum + nOnePageCount) - 1;
		}
	}

	// 아래 3개는 각각의 페이지가 들어갈 부분
	// NextPage(int nVal)를 통해 페이지의 변경을 통지하고 각각의 페이지에 nStartNum ~ nLastNum  만큼의 데이터를 표시하면 
	// 프로그래머가 작성을 안 해줘도 자동으로 페이지 넘김이 구현된다.
    public void Start()
    {
		// The page label is added to the inherited text list before FontConvert so it is converted
		// with the others.
		listText.Add(textPage);
		FontConvert();
    }

	public void Init(int nItemCount, Action refresh = null, object objItems = null, bool bInitAndRefresh = false, bool bRefreshPage = true, int nOnPageCount = -1)
	{
		this.nItemCount = nItemCount;
        this.objItems = objItems;
		this.after = refresh;

        // A non-positive page size falls back to the option value, and if that is also
        // non-positive, 5 is written back into the option.
        if (nOnPageCount <= 0)  
            nOnPageCount = GC.option.nOnPageCount;
        if (nOnPageCount <= 0)
            GC.option.nOnPageCount = nOnPageCount = 5;
        nOnePageCount = nOnPageCount;

        nMaxPageNum = Mathf.CeilToInt(nItemCount / nOnePageCount);
        if (bRefreshPage)
            nPage = 0;

        textPage.fontSize = 25;
        fPageAniTime = 0;
		imgPage.gameObject.SetActive(false);
        // If crPageText is running, clearing isPlaying makes it leave its loop on the next frame
        // and hide the indicator.
        isPlaying = false;

        imgLeft.rectTransform.localScale = imgRight.rectTransform.localScale = new Vector2(1.7f, 1.7f);

        gameObject.SetActive(true);

		if (bInitAndRefresh)
			after();
	}

    public int RefreshPage(int nItemCount, int nOnePageCount = -1, int nLastIdx = -1)
	{
        if (nOnePageCount <= 0)
            nOnePageCount = GC.option.nOnPageCount;
        if (nOnePageCount <= 0)
            GC.option.nOnPageCount = nOnePageCount = 5;

        this.nItemCount = nItemCount;
        this.nOnePageCount = nOnePageCount;
        // Recomputes the page count from the new count and size before the page is re-clamped
        // below.
        nMaxPageNum = Mathf.CeilToInt((float)nItemCount / (float)nOnePageCount);

		if (nLastIdx > -1)
			nPage = Mathf.CeilToInt((float)nLastIdx / (float)nOnePageCount) - 1;
		else
            nPage = nPage;

		if (gameObject.activeInHierarchy && nItemCount > 0)
            PageAnimation();

        return nPage;
    }

    // 레이어 좌 하단에는 페이지 표시로 각 스크립트에서 현재 페이지와 출력 시작, 끝 인덱스를 사용 가능
    // 이에 따라 몬스터를 자르려할 때 끊어지는 상황을 방지하기 위해 마지막에 포함하는 몬스터의 레벨값을 조회하도록 추가 ( GetPageLastData() )
    public void MovePage(int nVal)
    {
        if (nItemCount == 0)
            return;

        // The page changes before the callback runs, so the callback's Paging calls already see
        // the new range.
        nPage += nVal;

        UIMgr.PlaySoundOneShot(AudioKey.click.ToString());
        if (after != null)
            after();
        PageAnimation();

		if (sr != null)
		{
			// Returns the scroll view to its top-left after a page change.
			sr.horizontalNormalizedPosition = 0;
			sr.verticalNormalizedPosition = 1;
		}
    }

    public void PageAnimation()
    {
        if (!isPlaying)
        {
			if (crPageMove != null)
				StopCoroutine(crPageMove);
            fPageAniTime = 0f;
			StartCoroutine(crPageText());
        }
        else
            fPageAniTime = 1;
    }

    IEnumerator crPageText(float fWait = 0)
    {
        isPlaying = true;
        imgPage.gameObject.SetActive(true);

        float fRate = 0;
        Color coAlpha = imgPage.color;
        Color coText = textPage.color;
        while (isPlaying)
        {
            // 페이지 넘김 텍스트의 애니메이션 시간은 약 3초로 고정.
			fPageAniTime = Mathf.Min(fPageAniTime + Time.unscaledDeltaTime, 3);
			// Timeline: ease in to alpha 0.8 over 0 to 1 s, hold until 1.5 s, ease out until 2.5
			// s, then stop.
			if (fPageAniTime <= 1)
			{
				fRate = Easing.Quintic.Out(fPageAniTime);
				coText.a = coAlpha.a = 0.8f * fRate;
			}
			else if (fPageAniTime <= 1.5f)
			{
				coText.a = coAlpha.a = 0.8f;
			}
			else if (fPageAniTime < 2.5)
			{
				fRate = Easing.Quintic.Out(fPageAniTime - 1.5f);
				coText.a = coAlpha.a = 0.8f * (1 - fRate);
			}
            else if (fPageAniTime <= 3)
            {
                isPlaying = false;
                break;
            }
			imgPage.color = coAlpha;
            textPage.color = coText;
            yield return null;
        }
        imgPage.gameObject.SetActive(false);

		fPageAniTime = 0;
    }

    public List<long> Paging(List<long> list)
    {
        List<long> listData = new List<long>();

        if (list == null || list.Count == 0)
            return listData;

        // Returns items nStartNum..nLastNum that exist in the list. A start past the end gives an
        // empty result.
        int nStart = nStartNum;
        int nEnd = nLastNum;
        uFirstIdx = -1;
        for (int nIdx = nStart; nIdx <= nEnd; ++nIdx)
        {
            if (list.Count <= nIdx)
                break;

            listData.Add(list[nIdx]);
        }
        if (listData.Count > 0)
            uFirstIdx = listData[Mathf.FloorToInt(listData.Count * 0.5f)];

        return listData;
    }
    // 2024.05.08 : UnitData, 이번에 추가되는 RoomData, 이미 있던 몬스터, 방, TortureToolKey, 비급까지 페이징 처리 방식이 동일함을 통합
    public List<UnitData> Paging(List<UnitData> list)
    {
        List<UnitData> listData = new List<UnitData>();

        if (list == null || list.Count == 0)
            return listData;

        int nStart = nStartNum;
        int nEnd = nLastNum;
        for (int nIdx = nStart; nIdx <= nEnd; ++nIdx)
        {
            if (list.Count <= nIdx)
                break;

            listData.Add(list[nIdx]);
        }

        return listData;
    }
    public List<RoomData> Paging(List<RoomData> list)
    {
        List<RoomData> listData = new List<RoomData>();

        if (list == null || list.Count == 0)
            return listData;

        int nStart = nStartNum;
        int nEnd = nLastNum;
        for (int nIdx = nStart; nIdx <= nEnd; ++nIdx)
        {
            if (list.Count <= nIdx)
                break;

            listData.Add(list[nIdx]);
        }

        return listData;
    }
    public List<TortureToolKey> Paging(List<TortureToolKey> list)
    {
        List<TortureToolKey> listData = new List<TortureToolKey>();

        if (list == null || list.Count == 0)
            return listData;

        int nStart = nStartNum;
        int nEnd = nLastNum;
        for (int nIdx = nStart; nIdx <= nEnd; ++nIdx)
        {
            if (list.Count <= nIdx)
                break;

            listData.Add(list[nIdx]);
        }

        return listData;
    }
    public List<PlayerMonsterData> Paging(List<PlayerMonsterData> list)
    {
        List<PlayerMonsterData> listData = new List<PlayerMonsterData>();

        if (list == null || list.Count == 0)
            return listData;

        int nStart = nStartNum;
        int nEnd = nLastNum;
        // Cleared first so that an empty page leaves it null rather than keeping the previous
        // page's value.
        dataMonsterLast = null;
        for (int nIdx = nStart; nIdx <= nEnd; ++nIdx)
        {
            if (list.Count <= nIdx)
                break;

            listData.Add(list[nIdx]);
        }
        if (listData.Count > 0)
            dataMonsterLast = listData[Mathf.FloorToInt(listData.Count * 0.5f)];

        return listData;
    }
    public List<PlayerAreaData> Paging(List<PlayerAreaData> list)
    {
        List<PlayerAreaData> listData = new List<PlayerAreaData>();

        if (list == null || list.Count == 0)
            return listData;

        int nStart = nStartNum;
        int nEnd = nLastNum;
        for (int nIdx = nStart; nIdx <= nEnd; ++nIdx)
        {
            if (list.Count <= nIdx)
                break;

            listData.Add(list[nIdx]);
        }

        return listData;
    }
    public List<PlayerPrisonerData> Paging(List<PlayerPrisonerData> list)
    {
        List<PlayerPrisonerData> listData = new List<PlayerPrisonerData>();

        if (list == null || list.Count == 0)
            return listData;

        int nStart = nStartNum;
        int nEnd = nLastNum;
        for (int nIdx = nStart; nIdx <= nEnd; ++nIdx)
        {
            if (list.Count <= nIdx)
                break;

            listData.Add(list[nIdx]);
        }
        return listData;
    }
}
