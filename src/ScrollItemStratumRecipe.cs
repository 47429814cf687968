/*
 * Lays out one row of a recipe tree inside PopupRecipeDetail. Init shows either the room entry or
 * the monster entry, indents it by depth, widens it by the recipe length, and places an arrow at
 * the same indent. Init calls Reset first, which hides everything and records the arrow's y.
 */
using UnityEngine;
using UnityEngine.UI;
using CC;

public class ScrollItemStratumRecipe : MonoBehaviour
{
    public RectTransform rt;

    public Image imgArrow;

    private float fArrowY;

    public ScrollItemMonsterSpecialModi itemMonster;

    public ScrollItemRoomSpecialModi itemRoom;

    private int nDip;

    private int nSubItemCount;

    public float fArrowPosX
    {
        get
        {
            // Depth 1 gives 30 and depth 2 gives 120. Depth 0 gives -60, which is clamped to 0;
            // Init then hides the arrow.
            float num = (float)(30 + 90 * (this.nDip - 1));
            return (num >= 0f) ? num : 0f;
        }
    }

    public float fItemPosX
    {
        get
        {
            // The width grows 114 per slot: a two-ingredient recipe at depth 1 gives nSubItemCount
            // 3 and 114 × 4 + 130 = 586.
            return (float)(114 * (this.nSubItemCount + this.nDip) + 130);
        }
    }

    public void Reset()
    {
        this.imgArrow.gameObject.SetActive(false);
        this.itemMonster.gameObject.SetActive(false);
        this.itemRoom.gameObject.SetActive(false);
        // The y is read on every Reset and reused by Init, which only changes the arrow's x.
        this.fArrowY = this.imgArrow.rectTransform.anchoredPosition.y;
        this.itemMonster.btn.enabled = false;
        this.itemRoom.btn.enabled = false;
    }

    public void Init(RoomData dataRoom, int _nDip)
    {
        this.Reset();
        this.nDip = _nDip;
        // One more than the recipe length; this count feeds fItemPosX.
        this.nSubItemCount = dataRoom.listRecipe.Count + 1;
        this.itemRoom.InitItem(dataRoom, PopupRecipeDetail.single.rtPanel, null, false);
        this.itemRoom.rt.sizeDelta = new Vector2(this.fItemPosX, 114f);
        this.itemRoom.rt.anchoredPosition = new Vector2(this.fArrowPosX, this.itemRoom.rt.anchoredPosition.y);
        this.imgArrow.gameObject.SetActive(this.fArrowPosX > 0f);
        this.imgArrow.rectTransform.anchoredPosition = new Vector2(this.fArrowPosX, this.fArrowY);
    }

    public void Init(UnitData dataUnit, int _nDip)
    {
        this.Reset();
        this.nDip = _nDip;
        this.nSubItemCount = dataUnit.listRecipe.Count + 1;
        this.itemMonster.InitItem(dataUnit, PopupRecipeDetail.single.rtPanel, null, false);
        this.itemMonster.rt.sizeDelta = new Vector2(this.fItemPosX, 114f);
        this.itemMonster.rt.anchoredPosition = new Vector2(this.fArrowPosX, this.itemMonster.rt.anchoredPosition.y);
        this.imgArrow.gameObject.SetActive(this.fArrowPosX > 0f);
        this.imgArrow.rectTransform.anchoredPosition = new Vector2(this.fArrowPosX, this.fArrowY);
    }
}
