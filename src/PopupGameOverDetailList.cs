/*
 * Shows a list of score rows. Init hides every pooled row, writes the total with thousand
 * separators, sets the header images and label by mode, then fills one row per dictionary key with
 * the key's localized text and its value. GetBeyondItem hands out inactive rows and clones the
 * first row when none is free.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class PopupGameOverDetailList : UIPage
{
	public static PopupGameOver single;

	public List<ScrollItemGameOver> listBeyondItem;			// 비욘드 list

	public Text txtBeyondTotalDesc;
	public Text txtBeyondTotalPt;
	private ObscuredLong uBeyondTotalPt;

	public Image imgBeyondTop;
	public Image imgBeyondMiddle;

	string[] aryPtDesc = { "UI0107", "UI0108", "UI0109", "ui_boss_clear", "UI0110", "UI0111", "UI0112", "UI0113", "UI0164", "UI0165", "UI0166", "UI0167", "UI0307", "UI0168"};
	string[] aryBeyondPtDesc = { "UI0109", "ui_hero_upgrade_card_count"};

	protected override void Awake ()
	{
		base.Awake ();
	}

	protected override void Start()
	{
		base.Start();
	}

	public void Init(int nMode, Dictionary<string, long> dictItem, long uTotalVal)
	{
		// init
		for(int i = 0; i < listBeyondItem.Count; i++)
		{
			listBeyondItem[i].gameObject.SetActive(false);
		}

		txtBeyondTotalPt.text = uTotalVal.ToString("N0");

		// Any mode other than 0 or 1 leaves the images and label unchanged.
		if(nMode == 1)
		{
			imgBeyondTop.gameObject.SetActive(true);
			imgBeyondMiddle.gameObject.SetActive(true);
			txtBeyondTotalDesc.text = BData.GetStrings("ui_beyond_score");
		}
		else if(nMode == 0)
		{
			imgBeyondTop.gameObject.SetActive(false);
			imgBeyondMiddle.gameObject.SetActive(false);
			txtBeyondTotalDesc.text = BData.GetStrings("UI0114");
		}

		List<string> list = new List<string>(dictItem.Keys);
		for(int i = 0; i < list.Count; i++)
		{
			GetBeyondItem().InitItem(BData.GetStrings(list[i]), dictItem[list[i]]);
		}
	}

	protected override void Update()
	{
		base.Update ();

		// Escape closes only while this page has focus.
		if (Input.GetKeyDown (KeyCode.Escape) && UIMgr.focused == this) {
			UIMgr.RemoveTop (true, string.Empty);
		}
	}

	ScrollItemGameOver GetBeyondItem()
	{
		for(int i = 0; i < listBeyondItem.Count; i++)
		{
			if(listBeyondItem[i].gameObject.activeSelf == false)
				return listBeyondItem[i];
		}

		// Needs at least one row in the list to clone; the clone is parented beside it with its
		// transform reset.
		GameObject objItem = (GameObject)GameObject.Instantiate(listBeyondItem[0].gameObject);
		objItem.transform.SetParent (listBeyondItem [0].transform.parent);
		objItem.transform.localScale = new Vector2(1f, 1f);
		objItem.transform.localPosition = new Vector2(0f, 0f);
		objItem.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

		ScrollItemGameOver item = objItem.GetComponent<ScrollItemGameOver>();
		listBeyondItem.Add(item);
		return item;
	}

	public void OnClose()
	{
		UIMgr.RemoveTop (true, string.Empty);
	}
}
