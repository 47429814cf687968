/*
 * Shows one stat row from a capped, per-category allocation: its name, the allocated count against
 * the maximum, and the effect that count gives. AddStat checks a change against the range, lets
 * pageTitle apply it, and then refreshes that category's total.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollItemMWBeyond : FontMgr
{
	public Text					textName;
	public Text					textEffect;
	public Text					textStatCount;

	CC.BeyondTSKey				eKey;
	public int					nCategory;
	int							nStatVal;

	// Use this for initialization
	public void Start()
	{
		listText.Add(textName);
		listText.Add(textEffect);
		listText.Add(textStatCount);
		FontConvert();
	}

	/// <summary>
	/// Setting the value redraws both texts from the data for eKey, so Init sets eKey before it
	/// assigns a value. Example: fValue 0.01 and stat 15 give 0.15, which is shown with the "P"
	/// format as a percentage when bPercent is true.
	/// </summary>
	public int nStat { get { return nStatVal; }
		set
		{
			nStatVal = value;
			CC.BeyondTSData bdata = BData.GetBeyondData(eKey);
			textStatCount.text = nStat.ToString("N0") + "/" + bdata.nMax.ToString("N0");
			textEffect.text = ((float)(bdata.fValue * nStat)).ToString(bdata.bPercent ? "P" : "N");
		}
	}

	public void Init(CC.BeyondTSKey _eKey, int _nStat, int _nCategory)
	{
		eKey = _eKey;
		nCategory = _nCategory;
		textName.text = BData.GetBeyondData(eKey).strName;
		nStat = _nStat;
	}

	public void AddStat(int nVal)
	{
		// Rejects changes that would leave the count below zero or above nMax; for example, at 9
		// of max 10, a change of +2 is ignored. The stored value is whatever AddBeyondStat
		// returns, not nStat plus nVal.
		if (nStat + nVal < 0) return;
		if (nStat + nVal > BData.GetBeyondData(eKey).nMax) return;
		nStat = pageTitle.obj.AddBeyondStat(eKey, nVal, nCategory);
		pageTitle.obj.RefreshBeyondCategoryTotalStatCnt(nCategory);
	}

	public void ShowTooltip(RectTransform rt)
	{
		CC.BeyondTSData bdata = BData.GetBeyondData(eKey);
		GC.SetSimpleTooltip(bdata.strName, bdata.strDesc, rt,
			pageTitle.obj.goMWBeyond.transform.GetComponent<RectTransform>(), false);
	}
}
