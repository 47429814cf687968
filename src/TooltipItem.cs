/*
 * Shows one tooltip entry: Awake rescales both texts by a global font factor, and InitTooltipItem
 * sets an orange name and a description, fits the entry's height and activates it.
 */
using UnityEngine;
using UnityEngine.UI;

//------------------------------------------------------------------------------------------------------
//  TooTipItem 보여주는 스크립트
//------------------------------------------------------------------------------------------------------
public class TooltipItem : MonoBehaviour
{
    #region public
    public Text         txtName;
    public Text         txtDesc;
    #endregion

    #region private
    private int         nNameFontSize;
    private int         nDescFontSize;
    #endregion

    public void Awake()
    {
        // Font sizes are read before scaling, so a size of 20 with factor 1.2 becomes 24.
        nNameFontSize = txtName.fontSize;
        nDescFontSize = txtDesc.fontSize;

        txtName.font = GC.fontText;
        txtName.fontSize = Mathf.RoundToInt((float)nNameFontSize * GC.fFontSize);

        txtDesc.font = GC.fontText;
        txtDesc.fontSize = Mathf.RoundToInt((float)nDescFontSize * GC.fFontSize);
    }
    public void InitTooltipItem(string strName, string strDesc)
    {
        txtName.text = "<color='orange'>" + strName + "</color>";
        txtDesc.text = strDesc;

        RectTransform rtTrans = transform as RectTransform;
        // Height is both preferred text heights plus 18; 30 and 60 give 108.
        rtTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, txtName.preferredHeight + txtDesc.preferredHeight + 18);
        // Activation is what marks the entry as taken for Tooltip.GetTooltipItem.
        gameObject.SetActive(true);
    }
}
