/*
 * Fills one mawang list entry: it stores the key, shows the icon of the given skin, sets the lock
 * overlay from bLock, then activates the entry.
 */
using CC;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class ScrollItemMawang : MonoBehaviour
{
	public Image imgThumb;

	[HideInInspector]
	public MawangKey eKey;
	public Image imgBG;
	public Image imgLock;

	public void InitItem(MawangKey _eKey, bool bLock, UnitSkinKey eSkinKey)
	{
		eKey = _eKey;
		
		imgThumb.sprite = BData.GetUnitSkinData(eSkinKey).imgIcon;
        imgLock.gameObject.SetActive(bLock);
        gameObject.SetActive(true)
		;
	}


}
