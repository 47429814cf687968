using UnityEngine;
using UnityEngine.UI;

//------------------------------------------------------------------------------------------------------
//  스크롤 TooTip 보여주는 스크립트
//------------------------------------------------------------------------------------------------------
/// <summary>
/// The one tooltip that GC.SetTooltip and GC.SetSimpleTooltip show. Rows are made as in Tooltip; a
/// height above 0 caps the view and the rows scroll inside it.
/// </summary>
public class TooltipScroll : Tooltip
{
    #region public
    public ScrollRect   srTooltip;
    /// <summary>
    /// False keeps the tooltip open through clicks until it is shown again or hidden.
    /// </summary>
    public bool         ableToDisappear = true;
    #endregion

    /// <summary>
    /// bChkBottom keeps the lower edge inside rtPopup, or inside rtTopTrans when there is no popup.
    /// </summary>
    public void InitTooltip(string strDesc, RectTransform trParent, RectTransform rtTopTrans, bool bRev, RectTransform rtPopup, float height, bool bChkBottom, bool bEventProgress)
    {
        InitTooltip(strDesc, trParent, rtTopTrans, bRev, rtPopup);
        Fit(height, bChkBottom ? (rtPopup != null ? rtPopup : rtTopTrans) : null);
    }
    /// <summary>
    /// One title/description row. GC hides the rows before the first entry, so further calls add
    /// rows below it. bCenterBottom opens the tooltip upward from the item; bBottom keeps the lower
    /// edge inside rtPopup or rtTopTrans.
    /// </summary>
    public void InitSimpleTootip(string strTitle, string strDesc, RectTransform trParent, RectTransform rtTopTrans, bool bRev, RectTransform rtPopup, float height, bool bCenterBottom, bool bBottom)
    {
        if (!listItem.Exists(item => item.gameObject.activeSelf))
        {
            InitSimpleTootip(strTitle, strDesc, trParent, rtTopTrans, bRev, rtPopup);
        }
        else
        {
            TooltipItem itemFree = listItem.Find(item => !item.gameObject.activeSelf);
            if (itemFree == null)
            {
                itemFree = Instantiate(listItem[0].gameObject).GetComponent<TooltipItem>();
                itemFree.transform.SetParent(listItem[0].transform.parent, false);
                listItem.Add(itemFree);
            }
            itemFree.InitTooltipItem(strTitle, strDesc);
        }

        if (bCenterBottom)
            rtTooltip.pivot = new Vector2(rtTooltip.pivot.x, 0f);
        Fit(height, bBottom ? (rtPopup != null ? rtPopup : rtTopTrans) : null);
    }
    /// <summary>
    /// Shows the rows from the top and, with rtBound, moves the tooltip up by as much as its lower
    /// edge falls below rtBound's.
    /// </summary>
    void Fit(float height, RectTransform rtBound)
    {
        if (height > 0f)
            rtTooltip.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
        srTooltip.verticalNormalizedPosition = 1f;

        if (rtBound == null)
            return;

        float fOver = (rtBound.position.y + rtBound.rect.yMin * rtBound.lossyScale.y) - (rtTooltip.position.y + rtTooltip.rect.yMin * rtTooltip.lossyScale.y);
        if (fOver > 0f)
            rtTooltip.position += new Vector3(0f, fOver, 0f);
    }
    void Update()
    {
        if (ableToDisappear && (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape)))
            gameObject.SetActive(false);
    }
}
