using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One relic of the relic inventory popup: its icon and the count held. A click shows the relic's
/// tooltip and makes this the clicked row.
/// </summary>
public class TopRelicElt : MonoBehaviour
{
	public Image				imgIcon;
	public Text					textCount;
	public bool					isClick;

	CC.RelicKey					eKey;

	/// <summary>
	/// A relic made inactive (GC.InActiveRelic) down to a count of 0 or less is greyed out.
	/// </summary>
	public void SetRelic(CC.RelicKey _eKey, int nCount)
	{
		eKey = _eKey;
		isClick = false;

		imgIcon.sprite = BData.GetRelic(eKey).sprite;
		imgIcon.color = nCount > 0 ? Color.white : Color.gray;
		textCount.text = "x" + Mathf.Max(nCount, 0).ToString();
	}

	public void OnClick()
	{
		UIMgr.PlaySoundOneShot("click");

		popupRelicInven.single.resetRelicList();
		isClick = true;
		GC.SetTooltip("[TopBarRelic" + eKey + "]", transform as RectTransform, popupRelicInven.single.rt);
	}
}
