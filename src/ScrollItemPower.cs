/*
 * Shows the thumbnail for a power key, turns the lock overlay on or off from bLock, and activates
 * the slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollItemPower : MonoBehaviour
{
	public Image				imgThumb;
	public Image				imgFrame;
	public Image				imgLock;

	public CC.PowerKey			eKey;

	public void InitItem(CC.PowerKey _eKey, bool bLock)
	{
		eKey = _eKey;

		imgThumb.sprite = BData.GetPower(eKey).sprite;

		imgLock.gameObject.SetActive(bLock);

		gameObject.SetActive(true);
	}
}
