/*
 * A room-modification recipe row: a main room item followed by material items, each marked as
 * owned or not. bPossible is true only when the main item and every material can be used. One
 * InitItem re-reads material items already laid out; the other builds them from a RoomData recipe
 * through NextItem. OnClick selects this row in pageDefence.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ScrollItemRoomSpecialModi : MonoBehaviour
{
	private CC.RoomKey				eModiKey;

	public Button					btn;
	public Image					imgSelect;
	public RectTransform			rt;
	public ScrollItemRoomSpecialModiItem itemMain;
	public List<ScrollItemRoomSpecialModiItem> listMaterialItem;

	public bool						bPossible = true;

	/// <summary>
	/// Returns the first inactive material item, or clones the first item under the same parent,
	/// resets its local transform and adds it to the list. This needs at least one item in the
	/// list.
	/// </summary>
	public ScrollItemRoomSpecialModiItem NextItem
	{
		get
		{
			for (int i = 0; i < listMaterialItem.Count; ++i)
			{
				if (!listMaterialItem[i].gameObject.activeSelf)
					return listMaterialItem[i];
			}

			GameObject go = GameObject.Instantiate(listMaterialItem[0].gameObject);
			go.transform.SetParent(listMaterialItem[0].transform.parent);
			go.transform.localScale = new Vector2(1.0f, 1.0f);
			go.transform.localPosition = new Vector2(0.0f, 0.0f);
			go.transform.localRotation = Quaternion.Euler(Vector2.zero);
			ScrollItemRoomSpecialModiItem scr = go.GetComponent<ScrollItemRoomSpecialModiItem>();
			listMaterialItem.Add(scr);
			return scr;
		}
	}

	public void InitItem(RectTransform rtToolTip, RectTransform rtPopup = null, bool bSetting = false)
	{
		itemMain.InitItem(this, rtToolTip, bSetting, rtPopup);
		itemMain.InitHave(true, true);

		eModiKey = itemMain.eRoomKey;

		gameObject.SetActive(true);

		bool bMaterialPossible = true;

		// Counts how many copies of each room key earlier materials have claimed: the first
		// sighting stores 0 and each repeat adds one. Example: owning 2 of a key listed three
		// times gives 2-0, 2-1 and 2-2, so the third copy is not owned.
		Dictionary<CC.RoomKey, int> dictBuyRoom = new Dictionary<CC.RoomKey, int>();

		for (int i = 0; i < listMaterialItem.Count; ++i)
		{
            if (!listMaterialItem[i].gameObject.activeSelf)
                continue;

			if (listMaterialItem[i] != null)
			{
				listMaterialItem[i].InitItem(this, rtToolTip, bSetting, rtPopup);

				if (dictBuyRoom.ContainsKey(listMaterialItem[i].eRoomKey))
				{
					dictBuyRoom[listMaterialItem[i].eRoomKey]++;
				}
				else
				{
					dictBuyRoom.Add(listMaterialItem[i].eRoomKey, 0);
				}

				if (GC.dictHaveRoom.ContainsKey(listMaterialItem[i].eRoomKey))
				{
					if (GC.dictHaveRoom[listMaterialItem[i].eRoomKey] - dictBuyRoom[listMaterialItem[i].eRoomKey] > 0)
					{
						listMaterialItem[i].InitHave(true);
					}
					else
					{
						listMaterialItem[i].InitHave(false);
					}
				}
				else
				{
					listMaterialItem[i].InitHave(false);
				}

				// Latches false at the first material that cannot be used.
				if (bMaterialPossible && !listMaterialItem[i].bPossible)
				{
					bMaterialPossible = listMaterialItem[i].bPossible;
				}
			}
		}

		bPossible = itemMain.bPossible && bMaterialPossible;
		imgSelect.enabled = false;
	}

	public void InitItem(CC.RoomData data, RectTransform rtToolTip, RectTransform rtPopup = null, bool bSetting = false)
	{
		for (int i = 0; i < listMaterialItem.Count; ++i)
		{
			// Clearing and hiding every material item first lets NextItem hand them out again from
			// the start of the list.
			listMaterialItem[i].uSelectID = 0;
			listMaterialItem[i].gameObject.SetActive(false);
		}
		imgSelect.enabled = false;
		bPossible = true;

		eModiKey = data.eRoomKey;

		itemMain.InitItem(this, data.eRoomKey, rtToolTip, true, !BData.listUnlockModiRoom.Contains(data), bSetting, rtPopup, true);

		gameObject.SetActive(true);

		foreach (var eRecipe in data.dictRecipe)
		{
			CC.RoomData recipeD = BData.GetRoom(eRecipe.Key);

			// A material that has its own recipe counts as locked unless it is in the unlocked
			// modified-room list; otherwise the plain unlocked-room list decides.
			bool bLock = recipeD.listRecipe.Count > 0 ? !BData.listUnlockModiRoom.Contains(recipeD) : !BData.listUnlockRoom.Contains(recipeD);

			for (int i = 0; i < eRecipe.Value; i++)
			{
				bool bHave = false;

				if (GC.dictHaveRoom.ContainsKey(eRecipe.Key))
				{
					// Copy i is owned when more than i of that room are held; holding 1 of a
					// two-copy recipe marks the second copy as missing.
					bHave = GC.dictHaveRoom[eRecipe.Key] - i > 0;
				}

				NextItem.InitItem(this, recipeD.eRoomKey, rtToolTip, bHave, bLock, bSetting, rtPopup, false);

				if (bPossible && !bHave)
					bPossible = false;
			}
		}
	}

	public void OnClick()
	{
        if (pageDefence.obj == null)
            return;

		for (int i = 0; i < pageDefence.obj.listSpecialModiList.Count; ++i)
		{
			pageDefence.obj.listSpecialModiList[i].imgSelect.enabled = false;
		}

		imgSelect.enabled = true;

		bool bInteractable = bPossible;

		if (itemMain.bLock)
			bInteractable = false;

		if (GC.nRefGold < GC.GetStorePrice(CC.ActionStoreKey.eRoomModi))
			bInteractable = false;

        // The room is shown as selected either way. The unusable case (not possible, locked, or
        // not enough gold for the modify price) passes true as an extra argument and leaves the
        // select button disabled.
        if (bInteractable)
        { 
            pageDefence.obj.SetSelectItem(CC.ItemType.eRoom, GC.GetNewPlayerRoom(eModiKey, -1, -1, 1.0f));
		}
        else
        {
			pageDefence.obj.SetSelectItem(CC.ItemType.eRoom, GC.GetNewPlayerRoom(eModiKey, -1, -1, 1.0f), true);
		}
        pageDefence.obj.btnSpecialModiSelect.interactable = bInteractable;

        UIMgr.PlaySoundOneShot("click");
	}
}
