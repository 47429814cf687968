/*
 * One monster slot inside a special modification recipe row, used both for the main result and for
 * each material. The short InitItem only resets state and links the parent row and tooltip
 * anchors; InitHave then decides the lock, already-made and owned overlays and sets bPossible. The
 * long InitItem also sets the unit, its icon, grade stars and tooltip text, and decides the
 * overlays itself. uSelectID holds a selected id, with zero meaning none, and its setter shows the
 * imgHave overlay while it is zero. A click shows a tooltip and may select the parent row; in
 * setting mode it clears the selection instead.
 */
using System;
using System.Linq;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using CC;


/// <summary>
///     몬스터 개조 할때 선택한 스크롤에 재료로 들어간 아이템입니다.
/// </summary>
public class ScrollItemMonsterSpecialModiItem : MonoBehaviour
{
    public Button btnDetail;
    public Image imgMonster;
    public short sUnitID;
    public Image imgLock;
    [HideInInspector]
    public bool bLock;

    public Image imgHave;
    public Image imgAlready;
    public RectTransform rt;
    public Button btn;
    private bool bSetting;
    [HideInInspector]
    public bool bHave;
    private ScrollItemMonsterSpecialModi itemParent;
    private RectTransform rtToolTip;
    private RectTransform rtPopup;
    public Image imgGrade;
    private long uUnitID;
    public long uSelectID
    {
        get
        {
            return uUnitID;
        }
        set
        {
            uUnitID = value;
            imgHave.gameObject.SetActive(uUnitID == 0);
        }
    }
    public bool bPossible;
    private string strTooltip = string.Empty;

    public void InitItem(ScrollItemMonsterSpecialModi _itemParent, RectTransform _rtToolTip, bool bChk = false, bool _bLock = false, bool _bSetting = false, RectTransform _rtPopup = null)
    {                                                                       
        if (btnDetail != null)
            btnDetail.gameObject.SetActive(false);
        // bPossible starts false here, and only the last branch of InitHave can set it to true.
        bPossible = false;
        uSelectID = 0;
        bSetting = _bSetting;
        rtToolTip = _rtToolTip;
        rtPopup = _rtPopup;
        itemParent = _itemParent;
        imgAlready.gameObject.SetActive(false);
        imgLock.gameObject.SetActive(false);
    }
    public void InitHave(bool bChk , bool bMain = false)
    {
        UnitData data = BData.GetUnit(sUnitID);
        // Units that have a recipe unlock through BData.listUnlockModiMonster; all others unlock
        // through BData.listUnlockMonster.
        bLock = data.listRecipe.Count > 0 ? !BData.listUnlockModiMonster.Contains(data) : !BData.listUnlockMonster.Contains(data);

        if (bLock)
        {
            imgLock.gameObject.SetActive(bLock);
            imgHave.gameObject.SetActive(true);
        }
        else if (BData.GetUnit(sUnitID).listRecipe.Count > 0 && GC.CheckSpecialModiMonster(sUnitID) && bMain && pageTitle.obj == null)
        {
            // The already-made overlay appears only for the main item outside the title page, when
            // GC.CheckSpecialModiMonster reports the unit; bPossible stays false in that case.
            imgAlready.gameObject.SetActive(true);
            imgHave.gameObject.SetActive(true);
        }
        else
        {
            imgLock.gameObject.SetActive(false);
            imgHave.gameObject.SetActive(!bChk);
            // bChk is the owned flag: an owned slot hides the imgHave overlay and becomes
            // possible.
            bPossible = bChk;
        }
    }


    public void InitItem(ScrollItemMonsterSpecialModi _itemParent, short sID, RectTransform _rtToolTip, bool bChk = false, bool _bLock = false, bool _bSetting = false, RectTransform _rtPopup = null, bool bMain = false)
    {
        if (btnDetail != null)
            btnDetail.gameObject.SetActive(false);
        uUnitID = 0;
        bSetting = _bSetting;
        // Going through the setter also turns the imgHave overlay on; the branches below then set
        // its final state.
        uSelectID = 0;
        sUnitID = sID;
        bLock = _bLock;
        bHave = bChk;
        rtToolTip = _rtToolTip;
        rtPopup = _rtPopup;
        itemParent = _itemParent;
        UnitData unit = BData.GetUnit(sUnitID);

        UnitData skinData = GC.GetUnitSkin(unit.sID);
        imgMonster.sprite = skinData != null ? skinData.imgIcon : unit.imgIcon;
        imgMonster.rectTransform.offsetMax = new Vector2(-10, -10);
        imgMonster.rectTransform.offsetMin = new Vector2(10, 10);
        imgAlready.gameObject.SetActive(false);
        imgLock.gameObject.SetActive(false);

        if (_bLock)
        {
            imgLock.gameObject.SetActive(bLock);
            imgHave.gameObject.SetActive(true);
        }
        else if (unit.listRecipe.Count > 0 && GC.CheckSpecialModiMonster(sUnitID) && bMain && pageTitle.obj == null)
        {
            imgAlready.gameObject.SetActive(true);
            imgHave.gameObject.SetActive(true);
        }
        else
        {
            imgLock.gameObject.SetActive(false);
            imgHave.gameObject.SetActive(!bChk);
        }

        int nGrade = unit.byGrade;
        // The grade picks a star sprite with a one-based index, so byGrade 2 loads "star03".
        imgGrade.sprite = ResourceMgr.GetEtcSprite("star0" + (nGrade + 1));
        gameObject.SetActive(true);

        strTooltip = string.Empty;
        if (unit.bEvent)
            strTooltip += BData.GetStrings("ui_get_recipe_possible_event");
        // The event note and the not-inheritable note are joined by a newline only when both
        // apply.
        if (!unit.bInherit)
            strTooltip += (strTooltip.Length > 0 ? "\n" : string.Empty) + "<color=red>(" + BData.GetStrings("ui_not_inherit") + ")</color>";
    }


    public void OnClick()
    {
        if (bSetting)
        {
            // In setting mode a click only releases the selected id and asks the defence page to
            // refresh its material list; a slot with nothing selected ignores the click.
            if (uSelectID == 0)
                return;
            uSelectID = 0;
            if (pageDefence.obj != null)
                pageDefence.obj.RefreshSpecialMonsterModiMaterial();
        }
        else
        {
            // When the parent's button is enabled, the click also selects the parent row;
            // otherwise only the tooltip is shown.
            if (itemParent.btn != null && itemParent.btn.enabled)
            {
                GC.SetSimpleTooltip(BData.GetStrings("UI0012") + " : " + BData.GetUnit(sUnitID).strName, strTooltip, rt, rtToolTip, false, rtPopup, 120);
                itemParent.OnClick();
            }
            else
            {
                GC.SetSimpleTooltip(BData.GetStrings("UI0012") + " : " + BData.GetUnit(sUnitID).strName, strTooltip, rt, rtToolTip, false, rtPopup, 120, false, true);
            }
            
            // The detail button appears on the first click and stays until ShowDetail runs or
            // another slot's click in the focused recipe popup hides it.
            if(btnDetail != null && btnDetail.gameObject.activeSelf == false)
            {
                btnDetail.gameObject.SetActive(true);

                // 레시피 팝업이 불러지고 있는 경우
                if (PopupRecipe.single != null && UIMgr.focused == PopupRecipe.single)
                {
                    // 이전에 켜져 있던 리스트가 있다면, 해제한다.
                    if (PopupRecipe.single.itemLastClickMonster != null)
                        PopupRecipe.single.itemLastClickMonster.btnDetail.gameObject.SetActive(false);

                    PopupRecipe.single.itemLastClickMonster = this;
                }
            }
        }
    }


    public void ShowDetail()
    {
        // Opening the detail clears the recipe popup's last-clicked slot, so a later click on
        // another slot no longer hides this slot's button.
        if (PopupRecipe.single != null && UIMgr.focused == PopupRecipe.single)
        {
            btnDetail.gameObject.SetActive(false);
            PopupRecipe.single.itemLastClickMonster = null;
        }
        PopupRecipeDetail page = UIMgr.AddPage("PopupRecipeDetail", true) as PopupRecipeDetail;

        page.Init(BData.GetUnit(sUnitID), true);
    }
}
