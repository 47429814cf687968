using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level pick row; the image is dimmed for levels above the current rebirth level plus 1.
/// </summary>
public class ScrollItemLvPick : MonoBehaviour{
    public RectTransform rt;
    public Text txtLv;
    public Image img;
    public Text txtTitle;
    public Text txtDesc;
    public int nLv = -1;
    public void InitPick(int _nLv, string strTitle, string strDesc)
    {
        nLv = _nLv;
        txtLv.text = "Lv."+nLv;
        // Example: at rebirth level 3, levels 1 to 4 show white and level 5 and above show black.
        img.color = nLv <= GC.GetMWRebirthData(GC.current.eMawang).nRebirthLv + 1 ? Color.white : Color.black;
        txtTitle.text = strTitle;
        txtDesc.text = strDesc;
        this.gameObject.SetActive(true);
    }
}
