/*
 * Lets the player choose which owned skills a FilterMgr filters by. The popup edits
 * mgrMaster.listSelectSkill directly, so each click changes the manager's list at once. bChange
 * records whether an edit happened, and OnClose passes it to RefreshState. Refresh rebuilds the
 * grid from GC.listHaveSkill sorted by skill name, and it reuses DicItem cards through the
 * nextCard pool. Init must supply the manager before Start runs Refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CC;

public class PopupFilter : UIPage
{
	public GameObject goDetail;
	public ScrollItemCard itemDetail;
	public Text textAllSelect;
	public Text textAllNoSelect;
	public Text textSelect;
	/// <summary>
	/// Holds the owned skills in their displayed order, so AllSelect can copy the full set.
	/// </summary>
	List<SkillKey> listAllSelect = new List<SkillKey>();

	ItemType eType;
	public Text textTitle;
	public List<DicItem> listItem;
	
	FilterMgr mgrMaster;
	/// <summary>
	/// Reset by Init, and set by any edit that changes the selection.
	/// </summary>
	bool bChange = false;

	/// <summary>
	/// Returns the first hidden card. If every card is showing, it clones listItem[0] under the
	/// same parent and position and adds the clone to the pool, so listItem must start with at
	/// least one card.
	/// </summary>
	public DicItem nextCard
	{
		get
		{
			for(int i = 0; i < listItem.Count; i++)
			{
				if(listItem[i].gameObject.activeSelf == false)
				{
					return listItem[i];
				}
			}

			GameObject goClone = (GameObject)Instantiate(listItem[0].gameObject);
			RectTransform rt = goClone.transform as RectTransform;
			goClone.transform.SetParent(listItem[0].transform.parent, false);
			goClone.transform.localScale = new Vector2(1, 1);
			goClone.transform.localPosition = listItem[0].transform.localPosition;

			DicItem comp = goClone.GetComponent<DicItem>();
			listItem.Add(comp);

			return comp;
		}
	}
	protected override void Awake()
	{
		textTitle.text = BData.GetStrings("ui_filter_skill");
		textSelect.text = BData.GetStrings("UI0024");
		textAllSelect.text = BData.GetStrings("ui_all_select");
		textAllNoSelect.text = BData.GetStrings("ui_all_no_select");

		goDetail.SetActive(false);
	}
	protected override void Start()
	{
		base.Start();
		// Refresh reads mgrMaster, so Init has to be called before this Start runs.
		Refresh();
	}
	protected override void Update()
	{
		base.Update();

		// back : 페이지 닫기
		if(Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this)
		{
			OnClose();
		}
	}
	public void Init(FilterMgr mgr)
	{
		mgrMaster = mgr;
		bChange = false;
	}

	void Refresh()
	{
		// Hiding every card first makes nextCard hand out cards from the start of the pool.
		for(int i = 0; i < listItem.Count; i++)
		{
			listItem[i].gameObject.SetActive(false);
		}

		listAllSelect.Clear();

		List<SkillKey> listLock = new List<SkillKey>();
		listLock.AddRange(GC.listHaveSkill);

		listLock.Sort(delegate (SkillKey dataX, SkillKey dataY) {
			return BData.GetSkill(dataX).strName.CompareTo(BData.GetSkill(dataY).strName);
		});

		for(int i = 0; i < listLock.Count; i++)
		{
			listAllSelect.Add(listLock[i]);
			DicItem item = nextCard;
			item.InitSkill(DicKinds.eSkill, BData.GetSkill(listLock[i]), false, true);
			// Skills that are already in the manager's list are drawn as selected.
			if(mgrMaster.listSelectSkill.Contains(listLock[i]))
			{
				item.IsFilter();
			}
		}
	}

	public void OnClickItem(DicItem item)
	{
		if(item == null || item.skillData == null) return;
		UIMgr.PlaySoundOneShot("click", 0.15f);
		
		// Each click toggles the skill's membership in the manager's shared list.
		if(mgrMaster.listSelectSkill.Contains(item.skillData.eID))
		{
			mgrMaster.listSelectSkill.Remove(item.skillData.eID);
			item.IsNoFilter();
		}
		else
		{
			mgrMaster.listSelectSkill.Add(item.skillData.eID);
			item.IsFilter();
		}

		bChange = true;
	}
	public void OnClose()
	{
		UIMgr.PlaySoundOneShot("click", 0.15f);
		if(mgrMaster != null)
		{
			// Without a manager there is nothing to notify, and the page still closes.
			mgrMaster.RefreshState(bChange);
		}
		UIMgr.RemoveTop(false, string.Empty);
	}

	// 모두 선택
	public void AllSelect()
	{
		int nSelectCount = mgrMaster.listSelectSkill.Count;

		mgrMaster.listSelectSkill.Clear();
		mgrMaster.listSelectSkill.AddRange(listAllSelect);

		UIMgr.PlaySoundOneShot("click", 0.15f);
		Refresh();

		// A change is detected by count alone. With 3 of 5 skills selected, the count becomes 5
		// and the change is flagged. With all 5 already selected, nothing is flagged.
		if(nSelectCount != mgrMaster.listSelectSkill.Count)
		{
			bChange = true;
		}
	}

	// 모두 선택 해제
	public void AllNoSelect()
	{
		int nSelectCount = mgrMaster.listSelectSkill.Count;

		mgrMaster.listSelectSkill.Clear();

		UIMgr.PlaySoundOneShot("click", 0.15f);
		Refresh();

		// Clearing counts as a change only if something was selected before.
		if(nSelectCount != 0)
		{
			bChange = true;
		}
	}

	// 스킬 상세 보기
	public void ShowDetail(DicItem item)
	{
		itemDetail.InitUnlockSkillCardForDic(item.skillData.eID, CardCmd.eSkillDetail, goDetail.transform as RectTransform);
		goDetail.SetActive(true);
		// The tooltip is anchored to the detail card inside the detail panel.
		GC.SetTooltip(itemDetail.strTooltip, itemDetail.rtTransform, goDetail.transform as RectTransform, false, null, 0f, true, false, false, false);
		UIMgr.PlaySoundOneShot("click", 0.15f);
	}

	// 스킬 상세 닫기
	public void CloseDetail()
	{
		UIMgr.PlaySoundOneShot("cancel", 0.15f);
		goDetail.SetActive(false);
	}
}
