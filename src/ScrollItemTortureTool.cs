/*
 * Fills one torture-tool slot: the tool icon always, and when player data is given, the prisoner
 * and monster icons plus a days-left count. The three tooltip methods send a title, a description
 * and an anchor to PopupTortureTool; the prisoner and monster tooltips do nothing for an empty
 * slot.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CC;

public class ScrollItemTortureTool : MonoBehaviour
{
	public Image imgTorture;

	public Image imgPrisoner;

	public Image imgMonster;

	public Text textDDay;

	public GameObject goChain;

	public GameObject goChain2;

	public GameObject goPrisonerSlot;

	public GameObject goMosnterSlot;

	public GameObject goCalenderSlot;

	private TortureToolKey eKey;

	private PlayerTortureData dataPlayer;

	public void Init(TortureToolKey _eKey, PlayerTortureData _dataPlayer = null)
	{
		this.eKey = _eKey;
		this.dataPlayer = _dataPlayer;
		// Without player data, the prisoner and monster slots are hidden and the day text stays
		// empty.
		this.goPrisonerSlot.SetActive(_dataPlayer != null);
		this.goMosnterSlot.SetActive(_dataPlayer != null);
		this.textDDay.text = string.Empty;
		this.imgTorture.sprite = BData.GetTortureToolData(this.eKey).icon;
		if (this.dataPlayer != null)
		{
			this.imgPrisoner.sprite = BData.GetUnit(GC.GetPlayerPrisoner(this.dataPlayer.uPrisonerID).sID).imgIcon;
			short sID = GC.GetPlayerMonster(this.dataPlayer.uTortureMonsterID).sID;
			UnitData unitSkin = GC.GetUnitSkin(sID);
			// Uses the monster's skin icon when GC.GetUnitSkin returns one, and the base unit icon
			// otherwise.
			this.imgMonster.sprite = ((unitSkin != null) ? unitSkin.imgIcon : BData.GetUnit(sID).imgIcon);
			// End day minus the reference day, formatted with group separators: end 120 with
			// reference 115 shows D-5, and an end day already passed shows a negative count such
			// as D--2.
			this.textDDay.text = "D-" + (this.dataPlayer.nEndDay - GC.nRefDay).ToString("N0");
		}
		base.gameObject.SetActive(true);
	}

	public void ShowTortureToolTooltip()
	{
		PopupTortureTool.single.ShowTooltip(BData.GetStrings("ui_torturetool") + " : " + BData.GetTortureToolData(this.eKey).strName, BData.GetTortureToolData(this.eKey).strDesc, this.imgTorture.rectTransform);
	}

	public void ShowPrisonerTooltip()
	{
		if (this.dataPlayer == null)
		{
			return;
		}
		PopupTortureTool.single.ShowTooltip(BData.GetStrings("ui_prisoner") + " : " + BData.GetUnit(GC.GetPlayerPrisoner(this.dataPlayer.uPrisonerID).sID).strName, string.Empty, this.imgPrisoner.rectTransform);
	}

	public void ShowTortureMosnterTooltip()
	{
		if (this.dataPlayer == null)
		{
			return;
		}
		PopupTortureTool.single.ShowTooltip(BData.GetStrings("UI0012") + " : " + BData.GetUnit(GC.GetPlayerMonster(this.dataPlayer.uTortureMonsterID).sID).strName, string.Empty, this.imgMonster.rectTransform);
	}
}
