/*
 * Fills a buff slot with its icon, a rounded-up shortened count and a pick marker, and returns
 * without touching the slot when the key has no buff data.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollItemPlayerBuff : MonoBehaviour
{
	public Image					imgBuffIcon;
	public Text						textBuffCnt;
	public Image					imgPick;

	public CC.BuffKey				eKey;

	public void Refresh(CC.BuffKey eKey, double nCnt, bool bPick = false)
	{
		if (!BData.dictBuff.ContainsKey(eKey))
		{
			return;
		}
		gameObject.SetActive(true);

		this.eKey = eKey;
		imgBuffIcon.sprite = BData.GetBuff(eKey).icon;
		textBuffCnt.text = GC.ConvertToShortenNumber(System.Math.Ceiling(nCnt));
		imgPick.gameObject.SetActive(bPick);
	}
}
