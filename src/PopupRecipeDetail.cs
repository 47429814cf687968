/*
 * Lists the recipes that use a given unit or room, looked up in BData.dictRecipeUsedUnit or
 * dictRecipeUsedRoom, and keeps a breadcrumb trail of visited entries. Each Init fills pooled
 * recipe rows and, unless told not to, appends the entry to the trail through AddHistory, which
 * places a ">" separator before every entry except the first. Clicking a row item first reveals
 * its detail button; a second click opens that unit or room, either jumping back in the trail when
 * the entry is already there or appending it. GoToHistory cuts the trail back and rebuilds it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupRecipeDetail : UIPage
{
    static public PopupRecipeDetail single;

    /// <summary>
    /// Visited entries in order. Each entry's nItemIdx is its position here at the time it was
    /// added, and GoToHistory uses it to cut the list.
    /// </summary>
    List<DicItem> listDataHistory = new List<DicItem>();
    public RectTransform rtPanel;
    public UnityEngine.UI.Text textTitle;
    public UnityEngine.UI.ScrollRect srList;

    /// <summary>
    /// Records whether the trail already has an entry, so AddHistory knows to put a separator
    /// first. It is false at start and is set false by GoToHistory before a rebuild. Inside Init,
    /// the parameter of the same name hides this field.
    /// </summary>
    bool bAddHistory;
    /// <summary>
    /// The current trail entry. The click handlers dereference it, so an Init that adds history
    /// must run before any row click.
    /// </summary>
    DicItem itemLastHistory;
    public List<DicItem> listHistory;
    public UnityEngine.UI.ScrollRect srHistory;
    public List<ScrollItemStratumRecipe> listItems;

    ScrollItemMonsterSpecialModiItem itemLastMonster;
    ScrollItemRoomSpecialModiItem itemLastRoom;
    /// <summary>
    /// Set by AddHistory; OnGUI then scrolls the trail to its right end once.
    /// </summary>
    bool bMoveScroll;

    /// <summary>
    /// Pooled like nextItem, but the returned item is not activated here. Repeated calls return the
    /// same inactive item until something activates it, which is why AddHistory activates its
    /// separators itself.
    /// </summary>
    public DicItem nextHistory
    {
        get
        {
            DicItem itemNext = null;
            for (int i = 0; i < listHistory.Count; ++i)
            {
                if (listHistory[i].gameObject.activeSelf == false)
                {
                    itemNext = listHistory[i];
                    break;
                }
            }
            if (itemNext == null)
            {
                GameObject goNew = Instantiate(listHistory[0].gameObject) as GameObject;
                RectTransform rtempt = goNew.transform as RectTransform;
                rtempt.SetParent(listHistory[0].transform.parent, false);
                rtempt.localPosition = Vector3.zero;
                itemNext = goNew.GetComponent<DicItem>();
                listHistory.Add(itemNext);
            }
            return itemNext;
        }
    }

    /// <summary>
    /// Returns the first inactive recipe row, or clones row 0 into the same parent when every row
    /// is in use. The row is activated, so the next call moves on to another row.
    /// </summary>
    public ScrollItemStratumRecipe nextItem
    {
        get
        {
            ScrollItemStratumRecipe itemNext = null;
            for (int i = 0; i < listItems.Count; ++i)
            {
                if (listItems[i].gameObject.activeSelf == false)
                {
                    itemNext = listItems[i];
                    break;
                }
            }
            if (itemNext == null)
            {
                GameObject goNew = Instantiate(listItems[0].gameObject) as GameObject;
                RectTransform rtempt = goNew.transform as RectTransform;
                rtempt.SetParent(listItems[0].transform.parent, false);
                rtempt.localPosition = Vector3.zero;
                itemNext = goNew.GetComponent<ScrollItemStratumRecipe>();
                listItems.Add(itemNext);
            }
            itemNext.gameObject.SetActive(true);
            return itemNext;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        single = this;

        // Hides the whole trail pool so the first AddHistory starts from the first pooled item.
        for (int i = 0; i < listHistory.Count; ++i)
        {
            listHistory[i].gameObject.SetActive(false);
        }

        Reset();
        GC.RefreshHaveUnit();
    }

    /// <summary>
    /// Hides every recipe row so nextItem hands them out again from the top.
    /// </summary>
    public void Reset()
    {
        for (int i = 0; i < listItems.Count; ++i)
        {
            listItems[i].gameObject.SetActive(false);
        }
    }

    public void Init(CC.UnitData dataUnit, bool bAddHistory = true)
    {
        Reset();

        // A unit that no recipe uses leaves the rows empty and the title and history unchanged.
        if (!BData.dictRecipeUsedUnit.ContainsKey(dataUnit.sID))
            return;

        textTitle.text = BData.GetStrings("UI0294") + ":" + dataUnit.strName;

        List<CC.UnitData> listRecipeInfo = BData.dictRecipeUsedUnit[dataUnit.sID];

        for (int i = 0; i < listRecipeInfo.Count; ++i)
        {
            nextItem.Init(listRecipeInfo[i], 0);
        }
        if (bAddHistory)
            AddHistory(dataUnit);

        // A value of 1 is the top of a vertical ScrollRect, so each new list starts at its first
        // row.
        srList.verticalNormalizedPosition = 1f;
    }

    /// <summary>
    /// Room counterpart of the unit Init, keyed by eRoomKey.
    /// </summary>
    public void Init(CC.RoomData dataRoom, bool bAddHistory = true)
    {
        Reset();
        if (!BData.dictRecipeUsedRoom.ContainsKey(dataRoom.eRoomKey))
            return;
        textTitle.text = BData.GetStrings("UI0294") + ":" + dataRoom.strName;
        List<CC.RoomData> listRecipeInfo = BData.dictRecipeUsedRoom[dataRoom.eRoomKey];
        for (int i = 0; i < listRecipeInfo.Count; ++i)
        {
            nextItem.Init(listRecipeInfo[i], 0);
        }
        if (bAddHistory)
            AddHistory(dataRoom);

        srList.verticalNormalizedPosition = 1f;
    }

    protected override void Update()
    {
        base.Update();
        if (Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == (UIPage)this)
        {
            OnClose();
        }
    }

    public void OnClose()
    {
        UIMgr.RemoveTop(true);
    }

    /// <summary>
    /// A click works in two steps. If the item's detail button is hidden, the click runs
    /// item.OnClick, shows the button unless the item is the current trail entry, and opens
    /// nothing. If the button is already showing, the click opens the unit: an entry already in the
    /// trail is jumped back to, and any other is opened with Init and appended. Clicking the
    /// current entry never navigates.
    /// </summary>
    public void OnClickItem(ScrollItemMonsterSpecialModiItem item)
    {
        if (item == null)
            return;

        // Only one item's detail button stays visible, so the button of a different previous item
        // is hidden.
        if (itemLastMonster != null)
        {
            if (item != itemLastMonster)
                itemLastMonster.btnDetail.gameObject.SetActive(false);
        }

        bool bClick = true;

        itemLastMonster = item;
        if (itemLastMonster.btnDetail.gameObject.activeSelf == false)
        {
            item.OnClick();
            itemLastMonster.btnDetail.gameObject.SetActive(itemLastHistory.unitData.sID != itemLastMonster.sUnitID);
            bClick = false;
        }

        if (itemLastHistory.unitData.sID == itemLastMonster.sUnitID)
            return;

        if (bClick)
        {
            CC.UnitData dataTemp = BData.GetUnit(item.sUnitID);
            DicItem dItemTemp = null;

            // Entries are matched by UnitData reference, as returned by BData.GetUnit.
            for (int i = 0; i < listDataHistory.Count; ++i)
            {
                if (listDataHistory[i].unitData == dataTemp)
                {
                    dItemTemp = listDataHistory[i];
                    break;
                }
            }

            if (dItemTemp != null)
            {
                GoToHistory(dItemTemp);
            }
            else
            {
                Init(BData.GetUnit(item.sUnitID));
            }
        }
    }

    public void AddHistory(CC.UnitData data)
    {
        if (bAddHistory)
        {
            DicItem itemTemp = nextHistory;
            itemTemp.textName.text = ">";
            itemTemp.btn.enabled = false;
            // The width is set to the text's preferred width, so the separator takes only the
            // space its character needs.
            itemTemp.textName.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, itemTemp.textName.preferredWidth);
            itemTemp.gameObject.SetActive(true);
        }

        itemLastHistory = nextHistory;
        // The index passed is the count before the add, which matches the entry's position in
        // listDataHistory.
        itemLastHistory.InitLable(data.strName, CC.DicKinds.eMonster, data, listDataHistory.Count);
        listDataHistory.Add(itemLastHistory);

        bAddHistory = true;
        bMoveScroll = true;
    }

    public void AddHistory(CC.RoomData data)
    {
        if (bAddHistory)
        {
            DicItem itemTemp = nextHistory;
            itemTemp.textName.text = ">";
            itemTemp.btn.enabled = false;
            itemTemp.textName.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, itemTemp.textName.preferredWidth);
            itemTemp.gameObject.SetActive(true);
        }

        itemLastHistory = nextHistory;
        itemLastHistory.InitLable(data.strName, CC.DicKinds.eRoom, data, listDataHistory.Count);
        listDataHistory.Add(itemLastHistory);

        bAddHistory = true;
        bMoveScroll = true;
    }

    /// <summary>
    /// Performs the scroll requested by AddHistory, then clears the flag so the trail can
    /// afterwards be scrolled by hand.
    /// </summary>
    public void OnGUI()
    {
        if (bMoveScroll)
        {
            srHistory.horizontalNormalizedPosition = 1f;
            bMoveScroll = false;
        }
    }

    /// <summary>
    /// Room counterpart of the monster click handling, comparing entries by eRoomKey.
    /// </summary>
    public void OnClickItem(ScrollItemRoomSpecialModiItem item)
    {
        if (item == null)
            return;

        if (itemLastRoom != null)
        {
            if (item != itemLastRoom)
                itemLastRoom.btnDetail.gameObject.SetActive(false);
        }

        itemLastRoom = item;
        bool bClick = true;

        if (itemLastRoom.btnDetail.gameObject.activeSelf == false)
        {
            item.OnClick();
            itemLastRoom.btnDetail.gameObject.SetActive(itemLastHistory.roomData.eRoomKey != itemLastRoom.eRoomKey);
            bClick = false;
        }


        if (itemLastHistory.roomData.eRoomKey == itemLastRoom.eRoomKey)
            return;

        if (bClick)
        {
            CC.RoomData dataTemp = BData.GetRoom(item.eRoomKey);
            DicItem dItemTemp = null;

            for (int i = 0; i < listDataHistory.Count; ++i)
            {
                if (listDataHistory[i].roomData == dataTemp)
                {
                    dItemTemp = listDataHistory[i];
                    break;
                }
            }

            if (dItemTemp != null)
            {
                GoToHistory(dItemTemp);
            }
            else
            {
                Init(BData.GetRoom(item.eRoomKey));
            }
        }
    }

    /// <summary>
    /// Only the monster item's detail button is hidden here; the last room item is left as it is.
    /// </summary>
    public void CloseLastItem()
    {
        if (itemLastMonster != null)
        {
            itemLastMonster.btnDetail.gameObject.SetActive(false);
        }

        itemLastMonster = null;
    }

    /// <summary>
    /// Example: with trail A(0) &gt; B(1) &gt; C(2), clicking A removes indexes 2 and 1, leaving
    /// [A]. The list is then cleared, every trail object is hidden, and A is re-added with no
    /// leading separator because bAddHistory is false. It is shown through Init with false, so it
    /// is not added twice. Afterwards itemLastHistory is the last re-added entry. Clicking the
    /// current entry returns at once.
    /// </summary>
    public void GoToHistory(DicItem item)
    {
        if (item == null || itemLastHistory == item)
            return;

        for (int i = 0; i < listHistory.Count; ++i)
            listHistory[i].gameObject.SetActive(false);

        bAddHistory = false;
        itemLastHistory = item;

        List<DicItem> listTemp = new List<DicItem>();
        for (int i = listDataHistory.Count - 1; i > item.nItemIdx; --i)
        {
            listDataHistory.RemoveAt(i);
        }

        listTemp.AddRange(listDataHistory);

        listDataHistory.Clear();
        if (item.DicKind == CC.DicKinds.eMonster)
        {
            for (int i = 0; i < listTemp.Count; ++i)
            {
                AddHistory(listTemp[i].unitData);
            }
            Init(item.unitData, false);
        }
        else if (item.DicKind == CC.DicKinds.eRoom)
        {
            for (int i = 0; i < listTemp.Count; ++i)
            {
                AddHistory(listTemp[i].roomData);
            }
            Init(item.roomData, false);
        }
    }
}
