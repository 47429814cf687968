/*
 * Shows recipe entries from BData's special monster list or special room list, in pages of five,
 * with a toggle that narrows the list to entries GC reports as makeable. Selecting a category
 * initialises the shared PageMgr and SortMgr with that category's data and a callback into
 * RefreshMonster or RefreshRoom, so both paging and sorting rebuild the visible rows. Rows come
 * from per-category pools of scroll items: each Refresh hides the whole pool first and then takes
 * rows from it in order. The chosen category is saved in PlayerPrefs and restored in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;

public class PopupRecipe : UIPage
{
    /// <summary>
    /// Set to the most recently awakened instance in Awake.
    /// </summary>
    static public PopupRecipe single;

    /// <summary>
    /// The last clicked rows; CloseLastItem hides the detail button of each one that is set and
    /// then clears both.
    /// </summary>
    [HideInInspector]
    public ScrollItemMonsterSpecialModiItem itemLastClickMonster;
    [HideInInspector]
    public ScrollItemRoomSpecialModiItem itemLastClickRoom;

    public GameObject goLoading;

    public Text textTitle;
    public RectTransform rt;
    public RectTransform rtInven;
    public PageMgr mgrPage;
    public SortMgr mgrSort;

    [Header("Grade")]
    public Image imgGrade6;
    public Image imgGrade5;
    public Image imgGrade4;
    public Image imgGrade3;
    public Image imgGrade2;
    public Image imgGradeAll;
    public Image imgGradeUnlock;

    public GameObject goGrade6;
    public GameObject goGrade5;
    public GameObject goGrade4;
    public GameObject goGrade3;
    public GameObject goGrade2;

    /// <summary>
    /// Current category, either "Monster" or "Room". It is saved under the PopupRecipeCate key and
    /// read back by Start and ShowPossible to choose the tab.
    /// </summary>
    [Header("Category")]
    string strDefCate;
    public Text textCateMon;
    public Image imgCateMon;
    public Image imgCateMonTab;
    public Text textCateRoom;
    public Image imgCateRoom;
    public Image imgCateRoomTab;

    /// <summary>
    /// When true, both Refresh methods keep only entries GC reports as makeable. It starts false,
    /// so the popup opens unfiltered, and ShowPossible flips it.
    /// </summary>
    bool bPossible = false;
    public Image imgPossible;
    public Text textPossible;

    [Header("Monster Recipe")]
    List<CC.UnitData> listSpecialMon;
    public GameObject goMonRecipePanel;
    /// <summary>
    /// Row pool for the monster tab; element 0 serves as the clone template, so the list must hold
    /// at least one item.
    /// </summary>
    public List<ScrollItemMonsterSpecialModi> listMonsterRecipeItem;

    [Header("Room Recipe")]
    List<CC.RoomData> listSpeicalRoom;
    Dictionary<CC.RoomKey, List<CC.RoomKey>> dictChkRoom;
    Dictionary<CC.RoomKey, List<int>> dictChkRoomCnt;

    public GameObject goRoomRecipePanel;
    public List<ScrollItemRoomSpecialModi> listRoomRecipeItem;

    bool bSetting;
    Coroutine crMonster;

    /// <summary>
    /// Hands out one row per call. It returns the first inactive pooled row, or, when every row is
    /// in use, clones row 0 under the same parent and adds the clone to the pool. The row's
    /// material sub-items are hidden so a reused row shows nothing from its last entry. The row is
    /// then activated, so the next call moves on to another row.
    /// </summary>
    public ScrollItemMonsterSpecialModi nextSpecialMonsterModiListItem
    {
        get
        {
            ScrollItemMonsterSpecialModi itemNext = null;
            for (int i = 0; i < listMonsterRecipeItem.Count; ++i)
            {
                if (listMonsterRecipeItem[i].gameObject.activeSelf == false)
                {
                    itemNext = listMonsterRecipeItem[i];
                    break;
                }
            }
            if (itemNext == null)
            {
                GameObject goNew = Instantiate(listMonsterRecipeItem[0].gameObject) as GameObject;
                RectTransform rtempt = goNew.transform as RectTransform;
                rtempt.SetParent(listMonsterRecipeItem[0].transform.parent, false);
                rtempt.localPosition = Vector3.zero;
                itemNext = goNew.GetComponent<ScrollItemMonsterSpecialModi>();
                listMonsterRecipeItem.Add(itemNext);
            }

            for (int i = 0; i < itemNext.listMaterialItem.Count; ++i)
            {
                itemNext.listMaterialItem[i].gameObject.SetActive(false);
            }
            itemNext.gameObject.SetActive(true);
            return itemNext;
        }
    }

    /// <summary>
    /// Same pooling as the monster getter, applied to the room row pool.
    /// </summary>
    public ScrollItemRoomSpecialModi nextSpecialModiListItem
    {
        get
        {
            ScrollItemRoomSpecialModi itemNext = null;
            for (int i = 0; i < listRoomRecipeItem.Count; ++i)
            {
                if (listRoomRecipeItem[i].gameObject.activeSelf == false)
                {
                    itemNext = listRoomRecipeItem[i];
                    break;
                }
            }
            if (itemNext == null)
            {
                GameObject goNew = Instantiate(listRoomRecipeItem[0].gameObject) as GameObject;
                RectTransform rtempt = goNew.transform as RectTransform;
                rtempt.SetParent(listRoomRecipeItem[0].transform.parent, false);
                rtempt.localPosition = Vector3.zero;
                itemNext = goNew.GetComponent<ScrollItemRoomSpecialModi>();
                listRoomRecipeItem.Add(itemNext);
            }

            for (int i = 0; i < itemNext.listMaterialItem.Count; ++i)
            {
                itemNext.listMaterialItem[i].gameObject.SetActive(false);
            }
            itemNext.gameObject.SetActive(true);
            return itemNext;
        }
    }

    /// <summary>
    /// Fills the fixed texts from string keys and refreshes GC's owned-unit data. It then caches
    /// both recipe lists and paints the filter button in its starting, unfiltered state.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        single = this;

        goLoading.SetActive(false);

        textTitle.text = BData.GetStrings("UI0294");
        textCateMon.text = BData.GetStrings("UI0012");
        textCateRoom.text = BData.GetStrings("UI0065");
        GC.RefreshHaveUnit();

        listSpecialMon = BData.listSpecialModiMonster;
        listSpeicalRoom = BData.listSpeialModiRoom;

        RefreshPossibleButton();
    }

    protected override void Start()
    {
        base.Start();

        // An empty value means nothing has been saved yet, and it falls back to the monster tab. A
        // stored value other than Monster or Room selects no category. Passing false skips the
        // click sound when the popup opens.
        strDefCate = PlayerPrefs.GetString("PopupRecipeCate", string.Empty);

        if (strDefCate == string.Empty || strDefCate == "Monster")
        {
            SelectCategoryMonster(false);
        }
        else if (strDefCate == "Room")
        {
            SelectCategoryRoom(false);
        }
    }

    /// <summary>
    /// Rebuilds the visible monster rows for the current page.
    /// </summary>
    public void RefreshMonster()
    {
        // Hiding every row first lets the pool getter reuse rows from the start of the list.
        for (int i = 0; i < listMonsterRecipeItem.Count; ++i)
        {
            listMonsterRecipeItem[i].gameObject.SetActive(false);
        }

        List<CC.UnitData> listData = new List<CC.UnitData>();
        // The SortMgr's item list is used when the PageMgr holds items. The full BData list is
        // used whenever that source yields nothing, so an empty source still shows every recipe.
        if (mgrPage.objItems != null)
        {
            listData = (List<CC.UnitData>)mgrSort.objItems;
        }
        if (listData.Count == 0)
        {
            listData = BData.listSpecialModiMonster;
        }
        // Sorting happens before filtering, so the filtered list keeps the chosen order.
        mgrSort.Sort(listData);

        List<CC.UnitData> listMons = new List<CC.UnitData>();
        // Example: with ten sorted entries of which three pass CheckPossibleSpecialMonsterMake,
        // only those three go on to paging.
        if (bPossible)
        {
            for(int i =0; i < listData.Count; i++)
            {
                if(GC.CheckPossibleSpecialMonsterMake(listData[i]))
                {
                    listMons.Add(listData[i]);
                }
            }
        }
        else
        {
            listMons.AddRange(listData);
        }

        // The count passed here is the filtered one, with five rows per page to match the value
        // given to mgrPage.Init.
        mgrPage.RefreshPage(listMons.Count, 5);

        List<CC.UnitData> listPage = mgrPage.Paging(listMons);
        for (int i = 0; i < listPage.Count; ++i)
        {
            ScrollItemMonsterSpecialModi newItem = nextSpecialMonsterModiListItem;
            newItem.InitItem(listPage[i], rt, rt, false);
            newItem.btn.enabled = false;
        }
    }

    public void RefreshRoom()
    {
        // The loading object is shown for the length of the rebuild and hidden again at the end.
        goLoading.SetActive(true);
        for (int i = 0; i < listRoomRecipeItem.Count; ++i)
        {
            listRoomRecipeItem[i].gameObject.SetActive(false);
        }

        List<CC.RoomData> listData = new List<CC.RoomData>();
        if (mgrPage.objItems != null)
        {
            listData = (List<CC.RoomData>)mgrSort.objItems;
        }
        if (listData.Count == 0)
        {
            listData = BData.listSpeialModiRoom;
        }
        mgrSort.Sort(listData);

        List<CC.RoomData> listRooms = new List<CC.RoomData>();
        if(bPossible)
        {
            for(int i = 0; i < listData.Count; i++)
            {
                if(GC.CheckPossibleSpecialRoomMake(listData[i]))
                {
                    listRooms.Add(listData[i]);
                }
            }
        }
        else
        {
            listRooms.AddRange(listData);
        }

        mgrPage.RefreshPage(listRooms.Count, 5);

        List<CC.RoomData> listPage = mgrPage.Paging(listRooms);
        for (int i = 0; i < listPage.Count; ++i)
        {
            ScrollItemRoomSpecialModi newItem = nextSpecialModiListItem;
            newItem.InitItem(listPage[i], rt, rt, false);
            newItem.btn.enabled = false;
            // Rooms get a second check while filtering is on. A row whose own bPossible came out
            // false from InitItem is hidden even after the GC filter, though it still counts
            // toward the page's five entries.
            if(bPossible && newItem.bPossible == false)
            {
                newItem.gameObject.SetActive(false);
            }
        }

        goLoading.SetActive(false);
    }

    protected override void Update()
    {
        base.Update();
        // Escape closes the popup only when this page is the focused UI page; while another page
        // has focus it does nothing.
        if (Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == (UIPage)this)
        {
            OnClose();
        }
    }

    public void SelectCategoryMonster()
    {
        SelectCategoryMonster(true);
    }
    /// <summary>
    /// Shared setup for the monster tab. Start passes false, so no click sound plays when the popup
    /// opens.
    /// </summary>
    void SelectCategoryMonster(bool isPlay)
    {
        if (isPlay)
            UIMgr.PlaySoundOneShot("click", 0.15f);

        // The same callback goes to both managers, so a page change or a sort change rebuilds the
        // rows through RefreshMonster.
        System.Action actionCallBack = null;
        actionCallBack = delegate ()
        {
            RefreshMonster();
        };

        List<SortMgr.SortType> listSortTypes = new List<SortMgr.SortType>();
        listSortTypes.Add(SortMgr.SortType.eGrade);
        listSortTypes.Add(SortMgr.SortType.eGradeNonReverse);
        listSortTypes.Add(SortMgr.SortType.eSID);
        listSortTypes.Add(SortMgr.SortType.eUnitUnlock);
        listSortTypes.Add(SortMgr.SortType.eUnitUnlockNonReverse);
        // Both managers get the full special monster list; the makeable filter is applied later,
        // inside RefreshMonster.
        mgrPage.Init(listSpecialMon.Count, actionCallBack, listSpecialMon, false, true, 5);
        mgrSort.Init(listSortTypes, SortMgr.SortType.eNone, "RecipeMonster", actionCallBack, listSpecialMon, false, true);

        imgCateMon.enabled = true;
        imgCateRoom.enabled = false;
        // The tab images follow the category images, so exactly one tab shows as selected.
        imgCateMonTab.enabled = imgCateMon.enabled;
        imgCateRoomTab.enabled = imgCateRoom.enabled;

        goMonRecipePanel.SetActive(true);
        goRoomRecipePanel.SetActive(false);

        strDefCate = "Monster";
        // Saving the category here lets Start reopen the popup on this tab.
        PlayerPrefs.SetString("PopupRecipeCate", strDefCate);

        // The grade objects are hidden on the monster tab; SelectCategoryRoom shows them again.
        goGrade2.gameObject.SetActive(false);
        goGrade3.gameObject.SetActive(false);
        goGrade4.gameObject.SetActive(false);
        goGrade5.gameObject.SetActive(false);
        goGrade6.gameObject.SetActive(false);
    }

    public void SelectCategoryRoom()
    {
        SelectCategoryRoom(true);
    }
    /// <summary>
    /// Room counterpart of SelectCategoryMonster, using the room sort types and RefreshRoom as the
    /// callback.
    /// </summary>
    public void SelectCategoryRoom(bool isPlay)
    {
        if (isPlay)
            UIMgr.PlaySoundOneShot("click", 0.15f);

        System.Action actionCallBack = null;
        actionCallBack = delegate ()
        {
            RefreshRoom();
        };

        List<SortMgr.SortType> listSortTypes = new List<SortMgr.SortType>();
        listSortTypes.Add(SortMgr.SortType.eGrade);
        listSortTypes.Add(SortMgr.SortType.eGradeNonReverse);
        listSortTypes.Add(SortMgr.SortType.eRoomKey);
        listSortTypes.Add(SortMgr.SortType.eType);
        listSortTypes.Add(SortMgr.SortType.eRoomUnlock);
        listSortTypes.Add(SortMgr.SortType.eRoomUnlockNonReverse);
        mgrPage.Init(listSpeicalRoom.Count, actionCallBack, listSpeicalRoom, false, true, 5);
        mgrSort.Init(listSortTypes, SortMgr.SortType.eNone, "RecipeRoom", actionCallBack, listSpeicalRoom, false, true);

        imgCateMon.enabled = false;
        imgCateRoom.enabled = true;
        imgCateMonTab.enabled = imgCateMon.enabled;
        imgCateRoomTab.enabled = imgCateRoom.enabled;

        goMonRecipePanel.SetActive(false);
        goRoomRecipePanel.SetActive(true);

        strDefCate = "Room";
        PlayerPrefs.SetString("PopupRecipeCate", strDefCate);

        goGrade2.gameObject.SetActive(true);
        goGrade3.gameObject.SetActive(true);
        goGrade4.gameObject.SetActive(true);
        goGrade5.gameObject.SetActive(true);
        goGrade6.gameObject.SetActive(true);
    }

    public void OnClose()
    {
        // Option data is saved before the page is removed from the UI stack.
        SaveManager.OptionDataSave();
        UIMgr.RemoveTop(true);
    }

    /// <summary>
    /// Either reference may be null. Each one that is set has its detail button hidden, and then
    /// both are cleared.
    /// </summary>
    public void CloseLastItem()
    {
        
        if (itemLastClickMonster != null)
        {
            itemLastClickMonster.btnDetail.gameObject.SetActive(false);
        }

        if (itemLastClickRoom != null)
        {
            itemLastClickRoom.btnDetail.gameObject.SetActive(false);
        }

        itemLastClickMonster = null;
        itemLastClickRoom = null;
    }

    /// <summary>
    /// Shows the bPossible state on the filter button, so it must run after every change to
    /// bPossible, as ShowPossible does.
    /// </summary>
    public void RefreshPossibleButton()
    {
        if(bPossible)
        {
            imgPossible.color = new Color(0.2f, 0.6f, 0.27f);
            textPossible.text = BData.GetStrings("ui_possible");
        }
        else
        {
            imgPossible.color = new Color(0.41f, 0.41f, 0.41f);
            textPossible.text = BData.GetStrings("ui_sort_all");
        }
    }

    /// <summary>
    /// Flips the filter, repaints its button and re-selects the current tab with sound, which
    /// re-initialises both managers. The Refresh methods read bPossible whenever they run. The tab
    /// is chosen by the same empty-or-Monster rule that Start uses.
    /// </summary>
    public void ShowPossible()
    {
        bPossible = !bPossible;
        RefreshPossibleButton();

        if (strDefCate == string.Empty || strDefCate == "Monster")
        {
            SelectCategoryMonster(true);
        }
        else if (strDefCate == "Room")
        {
            SelectCategoryRoom(true);
        }
    }
}
