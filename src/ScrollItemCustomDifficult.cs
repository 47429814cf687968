/*
 * Shows one custom difficulty option as a row. Init stores the data and fills the texts, the nStat
 * setter redraws the level counter and reward text, and AddStat changes the level through
 * pageTitle.obj and keeps the value that call returns.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollItemCustomDifficult : FontMgr{
    public Text textName;
    public Text textDetail;
    public Text textEffect;
    public Text textStatCount;
    public GameObject goEditRight;
    public GameObject goEditLeft;

    CC.CustomDifficultData data;
    RectTransform rtTop;
    int nStatVal;
    public void Start()
    {
        listText.Add(textName);
        listText.Add(textEffect);
        listText.Add(textStatCount);
        FontConvert();
    }
    public int nStat
    {
        get { return nStatVal; }
        set {
            nStatVal = value;
            // Example: level 3 of nMaxLv 10 shows "3/10". The effect text shows the value from
            // GC.GetCustomDifficultRewardExp as a whole percent, so 0.25 shows about 25%.
            textStatCount.text = nStat.ToString("N0") + "/" + data.nMaxLv.ToString("N0");
            textEffect.text = GC.GetCustomDifficultRewardExp(data.eKey, value).ToString("P0");
        }
    }
    public void Init(CC.CustomDifficultData _data,int _nStat,RectTransform rtToolTipTop, bool bEdit = true)
    {
        data = _data;
        rtTop = rtToolTipTop;
        textName.text = data.strName;
        textDetail.text = data.strDesc;
        
        // This runs after data is stored, because the nStat setter reads data.nMaxLv and
        // data.eKey.
        nStat = _nStat;
        goEditLeft.SetActive(bEdit);
        goEditRight.SetActive(bEdit);
        this.gameObject.SetActive(true);
    }
    public void AddStat(int nVal)
    {
        // A step that would take the level below 0 or above nMaxLv is dropped silently. Otherwise
        // the new level is whatever AddCustomDifficultStat returns, not nStat + nVal.
        if(nStat + nVal < 0) { return; }
        if (nStat + nVal > data.nMaxLv) { return; }
        
        nStat = pageTitle.obj.AddCustomDifficultStat(data.eKey, nVal);
        UIMgr.PlaySoundOneShot("click", 0.15f);
    }
    public void ShowTooltip(RectTransform rt)
    {
        GC.SetSimpleTooltip(data.strName,data.strDesc,rt,rtTop);
    }
}
