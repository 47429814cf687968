/*
 * Drives one room entry in a special-modification list. Either InitItem overload binds the entry
 * to a room key, the parent entry, and the tooltip and popup anchors; the first overload parses
 * the key from strRoomKey, the second takes it as an argument. InitHave or the second InitItem
 * then picks the overlay: lock, "already" or the have-mask. OnClick has two modes: in setting mode
 * it clears a non-zero selected ID and asks pageDefence to refresh; otherwise it shows a tooltip,
 * may forward the click to the parent, and reveals the detail button, which ShowDetail uses to
 * open PopupRecipeDetail.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CC;

public class ScrollItemRoomSpecialModiItem : MonoBehaviour
{
    public Button btnDetail;

    [HideInInspector]
    public string strRoomKey;

    public Image imgRoom;

    [HideInInspector]
    public RoomKey eRoomKey;

    public Image imgLock;

    public bool bLock;

    public Image imgHave;

    public RectTransform rt;

    public Button btn;

    /// <summary>
    /// Set at init; when true, OnClick only deselects and shows no tooltip.
    /// </summary>
    private bool bSetting;

    public bool bHave;

    private ScrollItemRoomSpecialModi itemParent;

    private RectTransform rtToolTip;
    
    private RectTransform rtPopup;
    public bool bPossible;
    /// <summary>
    /// Backing value of uSelectID; writing it directly, as both InitItem overloads do, leaves
    /// imgHave unchanged.
    /// </summary>
    private long uAreaID;

    public Image imgAlready;

    public Image imgGrade;

    /// <summary>
    /// Setting the ID also sets the mask: it shows only at 0, so assigning 12 hides imgHave and
    /// assigning 0 shows it again.
    /// </summary>
    public long uSelectID
    {
        get
        {
            return uAreaID;
        }
        set
        {
            uAreaID = value;
            imgHave.gameObject.SetActive(uAreaID == 0L);
        }
    }
    
    public void InitItem(ScrollItemRoomSpecialModi _itemParent, RectTransform _rtToolTip, bool _bSetting = false, RectTransform _rtPopup = null)
    {
        if (this.btnDetail != null)
        {
            this.btnDetail.gameObject.SetActive(false);
        }
        this.uAreaID = 0L;
        this.bSetting = _bSetting;
        // Enum.Parse throws unless strRoomKey names a RoomKey member, so the string must be filled
        // in before this overload runs.
        this.eRoomKey = (RoomKey)Enum.Parse(typeof(RoomKey), this.strRoomKey);
        this.itemParent = _itemParent;
        this.rtToolTip = _rtToolTip;
        this.rtPopup = _rtPopup;
        this.imgAlready.gameObject.SetActive(false);
    }

    public void InitHave(bool bChk, bool bMain = false)
    {
        RoomData roomData = BData.GetRoom(this.eRoomKey);
        // Rooms with a recipe are checked against the modified-room unlock list, and rooms without
        // one against the plain room unlock list.
        if (roomData.listRecipe.Count > 0)
        {
            this.bLock = !BData.listUnlockModiRoom.Contains(roomData);
        }
        else
        {
            this.bLock = !BData.listUnlockRoom.Contains(roomData);
        }
        this.bHave = bChk;
        // Lock overrides everything else. Otherwise the already overlay needs all of these: a
        // unique room with a recipe, GC.CheckSpecialModiRoom true, bMain set and no open
        // pageTitle. Only the final branch writes bPossible.
        if (this.bLock)
        {
            this.imgLock.gameObject.SetActive(this.bLock);
            this.imgHave.gameObject.SetActive(true);
        }
        else if (roomData.bUnique && roomData.listRecipe.Count > 0 && GC.CheckSpecialModiRoom(this.eRoomKey) && bMain && pageTitle.obj == null)
        {
            this.imgAlready.gameObject.SetActive(true);
            this.imgHave.gameObject.SetActive(true);
        }
        else
        {
            this.imgLock.gameObject.SetActive(false);
            this.imgHave.gameObject.SetActive(!bChk);
            this.bPossible = bChk;
        }
    }

    public void InitItem(ScrollItemRoomSpecialModi _itemParent, RoomKey eKey, RectTransform _rtToolTip, bool bChk = false, bool _bLock = false, bool _bSetting = false, RectTransform _rtPopup = null, bool bMain = false)
    {
        if (this.btnDetail != null)
        {
            this.btnDetail.gameObject.SetActive(false);
        }
        // Going through the property first shows imgHave for ID 0; the branches below then set its
        // final state.
        this.uSelectID = 0L;
        this.uAreaID = 0L;
        this.bSetting = _bSetting;
        this.eRoomKey = eKey;
        this.bLock = _bLock;
        this.bHave = bChk;
        this.itemParent = _itemParent;
        this.rtToolTip = _rtToolTip;
        this.rtPopup = _rtPopup;
        RoomData roomData = BData.GetRoom(eKey);
        this.imgRoom.sprite = roomData.imgRoom;
        // Together with the next line, this insets the room sprite 10 units from each edge of its
        // rect.
        imgRoom.rectTransform.offsetMax = new Vector2(-10, -10);
        imgRoom.rectTransform.offsetMin = new Vector2(10, 10);
        this.uAreaID = 0L;
        this.imgAlready.gameObject.SetActive(false);
        // Same three-way choice as InitHave, except that the lock comes from the _bLock argument
        // and not from the unlock lists, and bPossible is never written.
        if (_bLock)
        {
            this.imgLock.gameObject.SetActive(this.bLock);
            this.imgHave.gameObject.SetActive(true);
        }
        else if (roomData.bUnique && roomData.listRecipe.Count > 0 && GC.CheckSpecialModiRoom(eKey) && bMain && pageTitle.obj == null)
        {
            this.imgAlready.gameObject.SetActive(true);
            this.imgHave.gameObject.SetActive(true);
        }
        else
        {
            this.imgLock.gameObject.SetActive(false);
            this.imgHave.gameObject.SetActive(!bChk);
        }
        
        int iGrade = roomData.byGrade;
        // Grade sprites are numbered from one: byGrade 0 loads star01, and byGrade 2 loads star03.
        imgGrade.sprite = ResourceMgr.GetEtcSprite("star0" + (iGrade + 1));
        gameObject.SetActive(true);
    }

    public void OnClick()
    {
        if (this.bSetting)
        {
            // A click on an item already at 0 is ignored, so no refresh is requested.
            if (this.uSelectID == 0L)
            {
                return;
            }
            this.uSelectID = 0L;

            if (pageDefence.obj != null)
                pageDefence.obj.RefreshSpecialModiMaterial();
        }
        else
        {
            // The two tooltip calls differ only in one boolean argument. The parent's OnClick runs
            // only when the parent has a button and that button is enabled.
            if (this.itemParent.btn != null && this.itemParent.btn.enabled)
            {
                GC.SetSimpleTooltip(BData.GetRoom(this.eRoomKey).strName, GC.GetRoomDesc(this.eRoomKey, 0, false, 0), this.rt, this.rtToolTip, false, this.rtPopup, 0f, false, false, false);
                this.itemParent.OnClick();
            }
            else
            {
                GC.SetSimpleTooltip(BData.GetRoom(this.eRoomKey).strName, GC.GetRoomDesc(this.eRoomKey, 0, false, 0), this.rt, this.rtToolTip, false, this.rtPopup, 0f, false, true, false);
            }
            // Reveals the detail button. While PopupRecipe has focus, the previously clicked
            // item's button is hidden and this item becomes itemLastClickRoom, so only one detail
            // button stays visible there.
            if (this.btnDetail != null && !this.btnDetail.gameObject.activeSelf)
            {
                this.btnDetail.gameObject.SetActive(true);
                if (PopupRecipe.single != null && UIMgr.focused == PopupRecipe.single)
                {
                    if (PopupRecipe.single.itemLastClickRoom != null)
                    {
                        PopupRecipe.single.itemLastClickRoom.btnDetail.gameObject.SetActive(false);
                    }
                    PopupRecipe.single.itemLastClickRoom = this;
                }
            }
        }
    }

    public void ShowDetail()
    {
        // Hides this button and clears the popup's record before opening, so the next OnClick has
        // no previous item to hide.
        if (PopupRecipe.single != null && UIMgr.focused == PopupRecipe.single)
        {
            this.btnDetail.gameObject.SetActive(false);
            PopupRecipe.single.itemLastClickRoom = null;
        }
        PopupRecipeDetail page = UIMgr.AddPage("PopupRecipeDetail", true) as PopupRecipeDetail;
        page.Init(BData.GetRoom(this.eRoomKey), true);
    }
}
