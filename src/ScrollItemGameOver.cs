/*
 * Shows one game-over score line, with points formatted with thousands separators, and registers
 * both texts for FontConvert.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollItemGameOver:FontMgr{
    public Text txtDesc;
    public Text txtPt;

    public void Start()
    {
        listText.Add(txtDesc);
        listText.Add(txtPt);
        FontConvert();
    }
    public void InitItem(string strDesc,long nPt)
    {
        txtDesc.text = strDesc;
        txtPt.text = nPt.ToString("N0");
        this.gameObject.SetActive(true);
    }
}
