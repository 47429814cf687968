/*
 * A list card for a player monster. ItemActive shows an empty slot, InitItem fills in the icon,
 * the new marker and the position, and SetBattleDisposition or isClick selects the card. Selecting
 * sends the monster to pageDefence's left card and plays a short scale-up; deselecting snaps the
 * scale back to one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class ScrollItemPlayerMonster : MonoBehaviour
{
	public Image				imgGetNew;
	public Text					txtMonName;
	public Text					txtMonDesc;
	public Text					txtRecoverCost;
	public Text					txtBattleSet;
	public Image				imgMonIcon;
	public Image				imgChk;
	public Image				imgFrame;
	public Button				btnRecover;
	public Button				btnSetBattle;

	[HideInInspector]
	public CC.PlayerMonsterData data;

	public RectTransform		rtTransform;

	public int					pos;

	private FilterMgr			mgrFilter;
	private bool				bClickFlag;

	private Coroutine			cr;

	public void ItemActive()
	{
		gameObject.SetActive(true);
		imgMonIcon.gameObject.SetActive(false);
		imgFrame.gameObject.SetActive(false);
	}

	public void InitItem(CC.PlayerMonsterData _data, int _pos, FilterMgr mgrFilter = null)
	{
		pos = _pos;
		data = _data;
		this.mgrFilter = mgrFilter;

		imgMonIcon.gameObject.SetActive(true);
		if (imgFrame != null) imgFrame.gameObject.SetActive(true);

		CC.UnitData uData = GC.GetUnitSkin(data.sID);
		// Uses the skin icon from GC.GetUnitSkin and falls back to the base unit's icon when that
		// returns null.
		imgMonIcon.sprite = uData != null ? uData.imgIcon : BData.GetUnit(data.sID).imgIcon;


		if (imgGetNew != null)
		{
			// The new marker shows only when the monster's get day equals GC.nRefDay.
			imgGetNew.gameObject.SetActive(data.nGetDay == (int)GC.nRefDay);
		}

		gameObject.SetActive(true);
	}

	public void SetBattleDisposition(bool bRefresh)
	{
		// Records this card's position as the selected one before isClick marks the selection.
		pageDefence.obj.nSelectBatchMonsterPos = pos;
		UIMgr.PlaySoundOneShot("click");
		isClick = true;
		if (bRefresh)
			pageDefence.obj.RefreshBatchMonsterListSort(true);
	}

	public bool isClick
	{
		get { return bClickFlag; }
		set
		{
			// bFlag is true when the value is unchanged, so re-selecting a selected card refreshes
			// the left card but does not replay the animation.
			bool bFlag = bClickFlag == value;
			bClickFlag = value;

			if (cr != null)
				StopCoroutine(cr);

			if (bClickFlag)
			{
				pageDefence.obj.SettingLeftCard(CC.ItemType.ePlayerMonster, data, mgrFilter);

				// Unity cannot start a coroutine on an inactive object, hence the
				// activeInHierarchy check.
				if (gameObject.activeInHierarchy && !bFlag)
					cr = StartCoroutine(ClickAni(value));
			}
			else
			{
				rtTransform.localScale = Vector2.one;
			}
		}
	}

	IEnumerator ClickAni(bool bClick)
	{
		float fTime = 0.0f;

		float fSize = 0.0f;
		float fPlus = 0.2f;

		while (true)
		{
			// Progress advances at ten per second of deltaTime, so the ease finishes in about 0.1
			// s; when clicked, the scale rises from 1 to 1.2.
			fTime = Mathf.Min(1.0f, fTime + Time.deltaTime * 10.0f);

			if (bClick)
			{
				fSize = 1.0f + Easing.Exponential.Out(fTime) * fPlus;
			}
			else
			{
				fSize = 1.0f + fPlus - Easing.Exponential.Out(fTime) * fPlus;

			}

			rtTransform.localScale = Vector2.one * fSize;

			if (fTime >= 1.0f) break;

			yield return null;
		}

		if (bClick)
		{
			rtTransform.localScale = Vector2.one * (1.0f + fPlus);
		}
		else
		{
			rtTransform.localScale = Vector2.one;
		}
	}
}
