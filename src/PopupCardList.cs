/*
 * Shows a paged, sortable list of cards in one of three modes: player monsters, player prisoners
 * or player areas. Each Init overload stores that mode's data and sets up the page, sort and
 * filter managers, giving them a refresh delegate that runs the matching Refresh method. Each
 * Refresh hides the current cards, sorts and pages the data (monsters are also filtered) and fills
 * card slots taken from nextCard. The slots are pooled in listCard: Reset hides them all, and
 * nextCard reuses a hidden slot or clones a new one. Init must run before any Refresh, because the
 * lists and delegates are created there.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using CC;

public class PopupCardList : UIPage
{
	public TutorialControl tutorialControl;
	public Image imgTutorialPrisoner;
	public SortMgr mgrSort;
	public PageMgr mgrPage;
	public FilterMgr mgrFilter;
    /// <summary>
    /// Records which of the three list modes the last Init chose.
    /// </summary>
    private ItemType eType;
    private bool bAddMW;

    public Text textTitle;
	public List<ScrollItemCard> listCard;

	public RectTransform rtBoard;
	public GameObject goCardCnt;
	public Text textCardCntTitle;
	public Text textCardCnt;

    #region Image	
	public Image imgBackground;
    public Image imgBorder;
    public Image imgClose;
    public Image imgPanel;
    public Image imgPopupFrame;
    public Image imgScrollRect;
    public ScrollRect srFrameScrollRect;
    #endregion

    /// <summary>
    /// Controls whether the card count header is shown; Reset applies it, so each Init sets it
    /// before calling Reset.
    /// </summary>
    bool isCardCnt;
	List<long> listPlayerMonster;
	List<long> listPlayerPrisoner;
    List<PlayerAreaData> listPlayerRoom;
   
    /// <summary>
    /// Pool lookup that returns the first inactive slot. If every slot is active, it clones
    /// listCard[0] under the same parent at scale 1 and at that slot's local position, then appends
    /// the clone so later calls can reuse it. listCard must hold at least one slot, and the slot
    /// returned is not activated here.
    /// </summary>
    public ScrollItemCard nextCard 
	{ 
		get 
		{
			for(int i = 0; i < listCard.Count; ++i)
			{
				if (!listCard[i].gameObject.activeSelf) { return listCard[i]; } 
			}
			GameObject obj = GameObject.Instantiate<GameObject>(listCard[0].gameObject);
			RectTransform rtObj = obj.transform as RectTransform;
			obj.transform.SetParent(listCard[0].transform.parent, false);
			obj.transform.localScale = new Vector2(1.0f, 1.0f);
			obj.transform.localPosition = listCard[0].transform.localPosition;
			ScrollItemCard ret = obj.GetComponent<ScrollItemCard>();
			listCard.Add(ret);
			return ret;
		}
	}

    protected override void Update()
    {
        base.Update();

        if ((Input.GetKeyDown(KeyCode.Escape)) && (UIMgr.focused == this))
        {
            OnClose();
        }
    }

	/// <summary>
	/// Called at the start of each Refresh so the slots from the previous page are released for
	/// nextCard to reuse. The filter is shown only when bFilter is true, and the count header
	/// follows isCardCnt.
	/// </summary>
	void Reset(bool bFilter = false)
	{
        mgrFilter.gameObject.SetActive(bFilter);
        tutorialControl.CloseTutorial();
        imgTutorialPrisoner.gameObject.SetActive(false);
        goCardCnt.SetActive(isCardCnt);
        for (int i = 0; i < listCard.Count; ++i) { listCard[i].gameObject.SetActive(false); }
    }

	public void Init(List<long> _listData, bool bAddMW)
	{
		// isCardCnt is cleared before Reset so that the monster list hides the count header.
		isCardCnt = false;
        Reset(true);
        
		textTitle.text = BData.GetStrings("UI0112");
        eType = ItemType.ePlayerMonster;
        this.bAddMW = bAddMW;
        List<SortMgr.SortType> listSortType = new List<SortMgr.SortType>();
		listSortType.AddRange(mgrSort.listMonsterSortStan); 
		listPlayerMonster = _listData;
		Action actRefresh = delegate(){ RefreshMonster(); };
		mgrPage.Init(listPlayerMonster.Count, actRefresh, listPlayerMonster, false, false, -1);
        mgrSort.Init(listSortType, SortMgr.SortType.eNone, "PuCardListMon", actRefresh, listPlayerMonster, false, false);
        mgrFilter.Init(actRefresh, true, true);
	}
	
	public void Init(List<long> _listData)
	{
		isCardCnt = true;
		Reset();
		
		textTitle.text = BData.GetStrings("ui_have_prisoner");
		eType = ItemType.ePlayerPrisoner;
		List<SortMgr.SortType> listSortType = new List<SortMgr.SortType>();
        listSortType.AddRange(mgrSort.listPrisonerSrotStan);
        listPlayerPrisoner = _listData;
        Action actRefresh = delegate(){ RefreshPrisoner(); };
		mgrPage.Init(listPlayerPrisoner.Count, actRefresh, listPlayerPrisoner, false, true, -1);
        mgrSort.Init(listSortType, SortMgr.SortType.eNone, "PuCardListPrisoner", actRefresh, listPlayerPrisoner, false, true);
        textCardCntTitle.text = BData.GetStrings("ui_prisoner");
        // Shows owned count over the limit with group separators from the current culture, for
        // example 1200 of 1500 becomes 1,200/1,500 in an English culture.
        textCardCnt.text = listPlayerPrisoner.Count.ToString("N0") + "/" + GC.nDungeonPrisoner.ToString("N0");
    }

    // 유저 지역 리스트
    public void Init(List<PlayerAreaData> _listData)
    {
        isCardCnt = true;
        textTitle.text = BData.GetStrings("UI0043");
        eType = ItemType.ePlayerRoom;
        List<SortMgr.SortType> listSortType = new List<SortMgr.SortType>();
        listSortType.AddRange(mgrSort.listRoomSortStan);
        // Copies _listData so that dropping the first entry leaves the caller's list unchanged.
        // _listData must hold at least one element, or RemoveAt(0) throws.
        listPlayerRoom = new List<PlayerAreaData>(_listData);
        listPlayerRoom.RemoveAt(0); // 첫번째 지역은 '마경'임으로 표시 안한다
        Action actRefresh = delegate () { RefreshRoom(); };
        mgrPage.Init(listPlayerRoom.Count, actRefresh, listPlayerRoom, false, false, -1);
        mgrSort.Init(listSortType, SortMgr.SortType.eNone, "PuCardListRoom", actRefresh, listPlayerRoom, false, false);
        mgrFilter.Init(actRefresh, true, true);
        goCardCnt.SetActive(false);
        // Room mode hides the paging, sorting, filter, count header and frame visuals, so the area
        // cards appear without that chrome.
        mgrPage.gameObject.SetActive(false);
        mgrSort.gameObject.SetActive(false);
        mgrFilter.gameObject.SetActive(false);
        imgBorder.enabled = false;
        imgPanel.enabled = false;
        imgPopupFrame.enabled = false;
        imgScrollRect.enabled = false;
        srFrameScrollRect.enabled = false;
    }

	public void RefreshMonster()
	{
		// The sort manager's item list is loaded from GC on first use and then kept. Its entries
		// are copied into listIndex, so Sort is given a new list rather than the cached one.
		Reset(true);
		List<long> listIndex = new List<long>();
		if(mgrSort.objItems == null)
			mgrSort.objItems = GC.GetPlayerMonsterListByUID(false);
		listIndex.AddRange((List<long>)mgrSort.objItems);
		mgrSort.Sort(listIndex, ItemType.ePlayerMonster);
		// -100 is inserted after sorting so that it always comes first. The loop below turns it
		// into GC.current.dataMW instead of looking it up in GC.
		listIndex.Insert(0, -100);
		List<long> listPage = mgrFilter.Filter(listIndex);
		// The page count comes from the filtered list, so paging matches what the filter keeps.
		mgrPage.RefreshPage(listPage.Count);
		List<long> listPaged = mgrPage.Paging(listPage);

        bool bSkillFilter = mgrFilter.bSkillFilter;
        for (int i = 0; i < listPaged.Count; ++i)
		{
			PlayerMonsterData data = (listPaged[i] == -100) ? (GC.current.dataMW) : GC.GetPlayerMonster(listPaged[i]);
            // An entry with no data is skipped without taking a slot.
            if (data == null) { continue; }
            ScrollItemCard item = nextCard;

            item.InitUnitCard(CardCmd.ePlayerMonsterDetail, data, null, false, 0, 0, 0, 0, -1f, 0.8f, null, null, null, false, false, true, true, mgrFilter);
            // A card is marked new when its acquisition day equals GC.nRefDay.
            item.isNew(data.nGetDay == GC.nRefDay);
        }
	}
	
	public void RefreshPrisoner()
	{
		// Unlike RefreshMonster, the cached list is sorted in place rather than as a copy, and no
		// filter is applied; the sorted list is paged directly.
		Reset(false);
        List<long> listIndex = null;
        if (mgrSort.objItems == null)
            mgrSort.objItems = GC.GetPlayerPrisonerListByUID(false);
        listIndex = (List<long>)mgrSort.objItems;

		mgrSort.Sort(listIndex, ItemType.ePlayerPrisoner);
		List<long> listPaged = mgrPage.Paging(listIndex);
		for(int i = 0; i < listPaged.Count; ++i)
		{
			PlayerPrisonerData data = GC.GetPlayerPrisoner(listPaged[i]);
			if(data == null) { continue; }
			ScrollItemCard item = nextCard;
            item.InitPrisonerCard(CardCmd.ePlayerPrisonerView, data.sID, data.uID, 0.8f, data.isTorture);
            item.isNew(data.nGetDay == GC.nRefDay);
        }
		imgTutorialPrisoner.gameObject.SetActive(true);
        // The PlayerPrefs flag starts at 0, so the prisoner tutorial opens on the first refresh
        // only; the flag is then set to 1, which stops it opening again.
        if (PlayerPrefs.GetInt("TutorialPlayerPrisonerList", 0) == 0)
        {
            ShowPrisonerTutorial();
            PlayerPrefs.SetInt("TutorialPlayerPrisonerList", 1);
        }
    }

    // 보유 지역 리스트
    public void RefreshRoom()
    {
        // GC.listDungeonSetData is cached in the sort manager on first use and then sorted in
        // place and paged, with no filter step.
        Reset(true);
        List<PlayerAreaData> listData = new List<PlayerAreaData>();
        if (mgrSort.objItems == null)
            mgrSort.objItems = GC.listDungeonSetData;
        listData = (List<PlayerAreaData>)mgrSort.objItems;
        mgrSort.Sort(listData);
        List<PlayerAreaData> listPaged = mgrPage.Paging(listData);
        for (int i = 0; i < listPaged.Count; ++i)
        {
            PlayerAreaData data = listPaged[i];
            if (data == null) { continue; }
            ScrollItemCard item = nextCard;
            item.InitRoomCard(CardCmd.ePlayerRoomDetail, data);
            // Scale 0.8 is set after init, the same scale the other card inits receive as an
            // argument.
            item.gameObject.GetComponent<RectTransform>().localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }
    }

	public void OnClick(ScrollItemCard item)
	{
		// isClick is cleared on every active slot before the clicked one is marked, so only one
		// card stays selected; its tooltip is then anchored to rtBoard.
		for(int i = 0; i < listCard.Count; ++i)
		{
			if(listCard[i].gameObject.activeInHierarchy && listCard[i].isClick)
				listCard[i].isClick = false;
		}
		item.isClick = true;
		GC.SetTooltip(item.strTooltip, item.rtTransform, rtBoard, false, rtBoard, 0.0f, true);
	}
	
	public void OnClickEquip(ScrollItemCard item)
	{
		// Unlike OnClick, this does not clear the selection on other cards.
		item.isClick = true;
		GC.SetTooltip(item.strEquipTooltip, item.rtTransform, rtBoard, false, rtBoard, 0.0f, true);
	}
	
	public void OnClose()
	{
		// Removes the top page from UIMgr. Update calls this only when UIMgr.focused is this page,
		// so the page removed is this popup.
		UIMgr.RemoveTop(true, string.Empty);
	}
	
	public void ShowPrisonerTutorial()
	{	
		tutorialControl.ShowTutorial(CC.TutorialKinds.eCorruptedHero);
	}
}
