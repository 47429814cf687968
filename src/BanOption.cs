/*
 * Builds a vertical list of ban rows, one per content kind with any ban allowance, and fills each
 * row with icons for the IDs already chosen for banning. InitBanList hides every pooled row, then
 * calls CreateBanItem for each qualifying kind. CreateBanItem takes a free row, and SetupContent
 * copies counts and ID lists from pageTitle.obj into it, lays out the icon grid and sizes the row.
 * A row's buttons switch pageTitle.obj to a selection panel, while an icon click opens the shared
 * detail card, whose ban button writes back and redraws every row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BanOption : MonoBehaviour
{
	/// <summary>
	/// rtViewport's width decides how many icon columns each row's grid gets in SpreadRowItem.
	/// </summary>
	[Header("Content")]
	public RectTransform rtViewport;
	public RectTransform rtContent;

	/// <summary>
	/// Pool of row instances; element 0 is the template that nextBanItem clones, so the list must
	/// hold at least one entry before any row is created.
	/// </summary>
	public List<BanContentItem> BanItem;

	public ContentSizeFitter MainSizeFitter;

	/// <summary>
	/// Detail card opened through OnClickIcon and hidden by OnUnSelectDetail and after each
	/// refresh; the two texts and ItemCard are handed to pageTitle.obj.DoSelectBanItem.
	/// </summary>
	[Header("Detail Card")]
	public GameObject goBanDetail;

	public Text textBanDetail;
	public Text textBanCancel;

	public ScrollItemCard ItemCard;

	[HideInInspector] public StateManager stateManager;

	/// <summary>
	/// Returns the first inactive row, so hidden rows are reused in list order; when all are active
	/// it clones element 0 under the same parent at unit scale and the template's local position,
	/// appends the clone to BanItem and returns it.
	/// </summary>
	private BanContentItem nextBanItem
	{
		get
		{
			for (int i = 0; i < BanItem.Count; i++)
			{
				if (!BanItem[i].gameObject.activeSelf)
					return BanItem[i];
			}

			GameObject goBanItem = Instantiate(BanItem[0].gameObject) as GameObject;
			RectTransform rectBanItem = goBanItem.transform as RectTransform;
			goBanItem.transform.SetParent(BanItem[0].transform.parent, false);
			goBanItem.transform.localScale = new Vector2(1f, 1f);
			goBanItem.transform.localPosition = BanItem[0].transform.localPosition;

			BanContentItem new_item = goBanItem.GetComponent<BanContentItem>();
			BanItem.Add(new_item);

			return new_item;
		}
	}

	private void Awake()
	{
		textBanCancel.text = BData.GetStrings("UI0025");
	}

	/// <summary>
	/// Every pooled row and the detail card are hidden first so rows from an earlier call are
	/// reused. Then one row is created per kind whose max or unlock count is positive, in the fixed
	/// order monster, relic, room, equipment, skill, event, which is also their order in the pool.
	/// A kind with both counts at zero gets no row.
	/// </summary>
	public void InitBanList(StateManager mgrState)
	{
		stateManager = mgrState;

		for (int i = 0; i < BanItem.Count; i++)
		{
			BanItem[i].gameObject.SetActive(false);
		}
		goBanDetail.SetActive(false);

		if (0 < pageTitle.obj.nMaxBanMonsterCnt || 0 < pageTitle.obj.nUnlockBanUnitCnt)
		{
			CreateBanItem(CC.DicKinds.eMonster, pageTitle.obj.nMaxBanMonsterCnt, pageTitle.obj.nUnlockBanUnitCnt);
		}

		if (0 < pageTitle.obj.nMaxBanRelicCnt || 0 < pageTitle.obj.nUnlockBanRelicCnt)
		{
			CreateBanItem(CC.DicKinds.eRelic, pageTitle.obj.nMaxBanRelicCnt, pageTitle.obj.nUnlockBanRelicCnt);
		}

		if (0 < pageTitle.obj.nMaxBanRoomCnt || 0 < pageTitle.obj.nUnLockBanRoomCnt)
		{
			CreateBanItem(CC.DicKinds.eRoom, pageTitle.obj.nMaxBanRoomCnt, pageTitle.obj.nUnLockBanRoomCnt);
		}

		// Equipment has only an unlock slot. Its normal max is passed as 0, and its normal count
		// is set to 0.
		if (0 < pageTitle.obj.nUnlockBanEquipCnt)
		{
			CreateBanItem(CC.DicKinds.eEquipment, 0, pageTitle.obj.nUnlockBanEquipCnt);
		}

		if (0 < pageTitle.obj.nMaxBanSkillCnt || 0 < pageTitle.obj.nUnlockBanSkillCnt)
		{
			CreateBanItem(CC.DicKinds.eSkill, pageTitle.obj.nMaxBanSkillCnt, pageTitle.obj.nUnlockBanSkillCnt);
		}

		if (0 < pageTitle.obj.nMaxBanEventCnt || 0 < pageTitle.obj.nUnlockBanEventCnt)
		{
			CreateBanItem(CC.DicKinds.eEvent, pageTitle.obj.nMaxBanEventCnt, pageTitle.obj.nUnlockBanEventCnt);
		}

		gameObject.SetActive(true);
	}

	#region Content Options

	/// <summary>
	/// The default counts of 0 give a row with no allowance on that side.
	/// </summary>
	public BanContentItem CreateBanItem(CC.DicKinds type, int nNormalCount = 0, int nNotNormalCount = 0)
	{
		BanContentItem content = nextBanItem;

		SetupContent(content, type, nNormalCount, nNotNormalCount);

		content.gameObject.SetActive(true);

		return content;
	}

	/// <summary>
	/// Order matters: the current counts must be set before SpreadItemView, which marks unlock-slot
	/// icons by comparing their index with nNormalNum, and SpreadRowItem must set the grid's column
	/// count before FitContentSize divides by it. The stored type and maxes are what RefreshContent
	/// passes back in later.
	/// </summary>
	public void SetupContent(BanContentItem content, CC.DicKinds type, int nNormalCount, int nNotNormalCount)
	{
		content.banType = type;
		content.nNormalMax = nNormalCount;
		content.nUnlockMax = nNotNormalCount;

		SetDesc(content, type);
		if (type != CC.DicKinds.eEquipment)
		{
			SetBanCurrent(content, type, true);
		}
		else
		{
			content.nNormalNum = 0;
		}
		SetBanCurrent(content, type, false);

		List<short> listItem = GetBanItemViewList(content, type);

		SetItemTypeIcon(content, type);
		SpreadItemView(content, type, listItem);
		SpreadRowItem(content, type, listItem.Count);

		// Passing Count - 1 makes the division in FitContentSize count only the rows after the
		// first; for an empty list, C# integer division truncates -1 / n to 0.
		FitContentSize(content, listItem.Count - 1);
	}

	private void SetDesc(BanContentItem content, CC.DicKinds type)
	{
		switch (type)
		{
		case CC.DicKinds.eMonster:
			content.txtItemTypeDesc.text = BData.GetStrings("UI0012");
			break;
		case CC.DicKinds.eRelic:
			content.txtItemTypeDesc.text = BData.GetStrings("UI0010");
			break;
		case CC.DicKinds.eRoom:
			content.txtItemTypeDesc.text = BData.GetStrings("UI0065");
			break;
		case CC.DicKinds.eEquipment:
			content.txtItemTypeDesc.text = BData.GetStrings("UI0156");
			break;
		case CC.DicKinds.eSkill:
			content.txtItemTypeDesc.text = BData.GetStrings("UI0001");
			break;
		case CC.DicKinds.eEvent:
			content.txtItemTypeDesc.text = BData.GetStrings("UI0113");
			break;
		}
	}

	/// <summary>
	/// Reads the size of the matching selected-ID list into nNormalNum or nUnlockNum. The normal
	/// switch has no equipment case, and a kind with no case leaves the count at 0.
	/// </summary>
	private void SetBanCurrent(BanContentItem content, CC.DicKinds type, bool isNormal)
	{
		int current = 0;

		if (isNormal)
		{
			switch (type)
			{
			case CC.DicKinds.eMonster: current = pageTitle.obj.listSelectBanMonster.Count; break;
			case CC.DicKinds.eRelic: current = pageTitle.obj.listSelectBanRelic.Count; break;
			case CC.DicKinds.eRoom: current = pageTitle.obj.listSelectBanRoom.Count; break;
			case CC.DicKinds.eSkill: current = pageTitle.obj.listSelectBanSkill.Count; break;
			case CC.DicKinds.eEvent: current = pageTitle.obj.listSelectBanEvent.Count; break;
			}
		}
		else
		{
			switch (type)
			{
			case CC.DicKinds.eMonster: current = pageTitle.obj.listSelectBanUnlockMonster.Count; break;
			case CC.DicKinds.eRelic: current = pageTitle.obj.listSelectBanUnlockRelic.Count; break;
			case CC.DicKinds.eRoom: current = pageTitle.obj.listSelectBanUnlockRoom.Count; break;
			case CC.DicKinds.eEquipment: current = pageTitle.obj.listSelectBanUnlockEquip.Count; break;
			case CC.DicKinds.eSkill: current = pageTitle.obj.listSelectBanUnlockSkill.Count; break;
			case CC.DicKinds.eEvent: current = pageTitle.obj.listSelectBanUnlockEvent.Count; break;
			}
		}

		if (isNormal)
		{
			content.nNormalNum = current;
		}
		else
		{
			content.nUnlockNum = current;
		}
	}

	/// <summary>
	/// Normal IDs come before unlock IDs, narrowed to short; that order lets SpreadItemView treat
	/// the first nNormalNum entries as normal bans. Equipment contributes only its unlock list, and
	/// an unmatched kind gives an empty list.
	/// </summary>
	private List<short> GetBanItemViewList(BanContentItem content, CC.DicKinds type)
	{
		List<short> listItem = new List<short>();
		switch (type)
		{
		case CC.DicKinds.eMonster:
			for (int i = 0; i < pageTitle.obj.listSelectBanMonster.Count; i++)
			{
				listItem.Add(pageTitle.obj.listSelectBanMonster[i]);
			}
			for (int i = 0; i < pageTitle.obj.listSelectBanUnlockMonster.Count; i++)
			{
				listItem.Add(pageTitle.obj.listSelectBanUnlockMonster[i]);
			}
			break;
		case CC.DicKinds.eRelic:
			for (int i = 0; i < pageTitle.obj.listSelectBanRelic.Count; i++)
			{
				listItem.Add((short)pageTitle.obj.listSelectBanRelic[i]);
			}
			for (int i = 0; i < pageTitle.obj.listSelectBanUnlockRelic.Count; i++)
			{
				listItem.Add((short)pageTitle.obj.listSelectBanUnlockRelic[i]);
			}
			break;
		case CC.DicKinds.eRoom:
			for (int i = 0; i < pageTitle.obj.listSelectBanRoom.Count; i++)
			{
				listItem.Add((short)pageTitle.obj.listSelectBanRoom[i]);
			}
			for (int i = 0; i < pageTitle.obj.listSelectBanUnlockRoom.Count; i++)
			{
				listItem.Add((short)pageTitle.obj.listSelectBanUnlockRoom[i]);
			}
			break;
		case CC.DicKinds.eEquipment:
			for (int i = 0; i < pageTitle.obj.listSelectBanUnlockEquip.Count; i++)
			{
				listItem.Add(pageTitle.obj.listSelectBanUnlockEquip[i]);
			}
			break;
		case CC.DicKinds.eSkill:
			for (int i = 0; i < pageTitle.obj.listSelectBanSkill.Count; i++)
			{
				listItem.Add((short)pageTitle.obj.listSelectBanSkill[i]);
			}
			for (int i = 0; i < pageTitle.obj.listSelectBanUnlockSkill.Count; i++)
			{
				listItem.Add((short)pageTitle.obj.listSelectBanUnlockSkill[i]);
			}
			break;
		case CC.DicKinds.eEvent:
			for (int i = 0; i < pageTitle.obj.listSelectBanEvent.Count; i++)
			{
				listItem.Add((short)pageTitle.obj.listSelectBanEvent[i]);
			}
			for (int i = 0; i < pageTitle.obj.listSelectBanUnlockEvent.Count; i++)
			{
				listItem.Add((short)pageTitle.obj.listSelectBanUnlockEvent[i]);
			}
			break;
		}

		return listItem;
	}

	/// <summary>
	/// A kind with no case leaves a null sprite on the row's type icon.
	/// </summary>
	private void SetItemTypeIcon(BanContentItem content, CC.DicKinds type)
	{
		Sprite sp = null;
		switch (type)
		{
		case CC.DicKinds.eMonster:
			sp = ResourceMgr.GetEtcSprite("ready_m");
			break;
		case CC.DicKinds.eRelic:
			sp = ResourceMgr.GetEtcSprite("ready_RelicIcon");
			break;
		case CC.DicKinds.eRoom:
			sp = ResourceMgr.GetEtcSprite("ready_r");
			break;
		case CC.DicKinds.eEquipment:
			sp = ResourceMgr.GetEtcSprite("ready_w");
			break;
		case CC.DicKinds.eSkill:
			sp = ResourceMgr.GetEtcSprite("ready_skill");
			break;
		case CC.DicKinds.eEvent:
			sp = ResourceMgr.GetEtcSprite("ready_event");
			break;
		}
		content.imgItemTypeIcon.sprite = sp;
	}

	/// <summary>
	/// All icons are hidden first so a refreshed row shows no leftovers, then one icon is taken per
	/// ID through nextItemIcon.
	/// </summary>
	private void SpreadItemView(BanContentItem content, CC.DicKinds type, List<short> listID)
	{
		for (int i = 0; i < content.goItemIcon.Count; i++)
		{
			content.goItemIcon[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < listID.Count; i++)
		{
			short sID = listID[i];
			BanContentIcon icon = content.nextItemIcon;
			icon.gameObject.SetActive(true);
			icon.sID = sID;
			icon.Type = type;
			icon.item.DicKind = type;
			icon.RefContentItem = content;
			// Icons at index nNormalNum or later show the unlock marker. For example, with 2
			// normal and 1 unlock monster IDs the list is [n0, n1, u0], so only index 2 gets
			// goUnlock active.
			icon.goUnlock.SetActive(content.nNormalNum <= i);

			switch (type)
			{
			case CC.DicKinds.eMonster:
				icon.Icon.sprite = BData.GetUnit(sID).imgIcon;
				icon.Frame.sprite = ResourceMgr.GetEtcSprite("frame_gold");
				icon.item.unitData = icon.GetData<CC.UnitData>();
				break;
			case CC.DicKinds.eRelic:
				icon.Icon.sprite = BData.GetRelic((CC.RelicKey)sID).sprite;
				icon.Frame.sprite = ResourceMgr.GetEtcSprite("frame_blue");
				icon.item.relicData = icon.GetData<CC.RelicData>();
				break;
			case CC.DicKinds.eRoom:
				icon.Background.color = new Color(1f, 0.92f, 0.77f, 1f);
				icon.Icon.sprite = BData.GetRoom((CC.RoomKey)sID).imgRoom;
				icon.Frame.sprite = ResourceMgr.GetEtcSprite("frame_purple");
				icon.item.roomData = icon.GetData<CC.RoomData>();
				break;
			case CC.DicKinds.eEquipment:
				icon.Icon.sprite = BData.GetEquipment(sID).sprite;
				icon.Frame.sprite = ResourceMgr.GetEtcSprite("frame_green");
				icon.item.equipmentData = icon.GetData<CC.EquipmentData>();
				break;
			case CC.DicKinds.eSkill:
				// Skill icons share one sprite rather than a per-ID image; the ID is still kept in
				// sID.
				icon.Icon.sprite = ResourceMgr.GetEtcSprite("CardSkill");
				icon.Frame.sprite = ResourceMgr.GetEtcSprite("frame_white");
				icon.item.skillData = icon.GetData<CC.SkillData>();
				break;
			case CC.DicKinds.eEvent:
				icon.Icon.sprite = BData.GetEvent((CC.EventKey)sID).sprite;
				icon.Frame.sprite = ResourceMgr.GetEtcSprite("frame_red");
				icon.item.eventData = icon.GetData<CC.EventData>();
				break;				
			}
		}
	}

	/// <summary>
	/// Column count is how many whole cells, each cell width plus horizontal spacing, fit in the
	/// viewport after the left padding. Example: viewport 1000, padding 20, cell 100 and spacing 10
	/// give (1000 - 20) / 110 = 8.9, cast down to 8 columns.
	/// </summary>
	private void SpreadRowItem(BanContentItem content, CC.DicKinds type, int IconCount)
	{
		float cellWidth = content.gridItems.cellSize.x;
		float cellUnitSpace = content.gridItems.spacing.x + cellWidth;

		float leftFirstSpace = content.gridItems.padding.left;
		float maxViewportWidth = rtViewport.rect.width;
		float cellFullWidth = leftFirstSpace + cellUnitSpace * IconCount;

		int nCellCount = (int)((maxViewportWidth - leftFirstSpace) / cellUnitSpace);
		content.gridItems.constraintCount = nCellCount;
	}

	/// <summary>
	/// The view gets one row whenever anything is selected, plus one row and one vertical spacing
	/// for each further row. Example: 10 icons in 8 columns pass IconCount 9, and 9 / 8 = 1 extra
	/// row, so cell height 100 and spacing 10 give 100 * 2 + 10 = 210. With nothing selected both
	/// terms are 0 and the view has zero height.
	/// </summary>
	private void FitContentSize(BanContentItem content, int IconCount)
	{
		int iEmptySpace = (0 < (content.nNormalNum + content.nUnlockNum)) ? 1 : 0;
		int nRawCount = IconCount / content.gridItems.constraintCount;
		float fSpacePadding = content.gridItems.spacing.y * nRawCount;

		content.rtItemView.sizeDelta = new Vector2(content.rtItemView.sizeDelta.x, content.gridItems.cellSize.y * (iEmptySpace + nRawCount) + fSpacePadding);
		// The outer row height adds the info header and, when the row is non-empty, two spacings
		// of margin around the grid.
		content.rtItemOwn.sizeDelta = new Vector2(content.rtItemOwn.sizeDelta.x, content.rtItemInfo.sizeDelta.y + content.rtItemView.sizeDelta.y + (iEmptySpace * content.gridItems.spacing.y * 2));
	}

	/// <summary>
	/// Re-runs SetupContent on each pooled row with its stored kind and maxes, so counts and icons
	/// follow pageTitle.obj's current lists; the detail card is then closed.
	/// </summary>
	public void RefreshContent()
	{
		for (int i = 0; i < BanItem.Count; i++)
		{
			SetupContent(BanItem[i], BanItem[i].banType, BanItem[i].nNormalMax, BanItem[i].nUnlockMax);
		}

		OnUnSelectDetail();
	}

	/// <summary>
	/// Opens the normal selection panel for the row's kind; equipment has no case here, so only the
	/// sound plays for it.
	/// </summary>
	public void OnClickNormal(BanContentItem option)
	{
		UIMgr.PlaySoundOneShot("click", 0.15f);
		switch (option.banType)
		{
		case CC.DicKinds.eMonster: pageTitle.obj.SetPanel(pageTitle.State.eMonsterBan); break;
		case CC.DicKinds.eRelic: pageTitle.obj.SetPanel(pageTitle.State.eRelicBan); break;
		case CC.DicKinds.eRoom: pageTitle.obj.SetPanel(pageTitle.State.eRoomBan); break;
		case CC.DicKinds.eSkill: pageTitle.obj.SetPanel(pageTitle.State.eSkillBan); break;
		case CC.DicKinds.eEvent: pageTitle.obj.SetPanel(pageTitle.State.eEventBan); break;
		}
	}

	/// <summary>
	/// Opens the unlock-slot panel, which has a case for each of the six kinds.
	/// </summary>
	public void OnClickUnlock(BanContentItem option)
	{
		UIMgr.PlaySoundOneShot("click", 0.15f);
		switch (option.banType)
		{
		case CC.DicKinds.eMonster: pageTitle.obj.SetPanel(pageTitle.State.eUnlockMonsterBan); break;
		case CC.DicKinds.eRelic: pageTitle.obj.SetPanel(pageTitle.State.eUnlockRelicBan); break;
		case CC.DicKinds.eRoom: pageTitle.obj.SetPanel(pageTitle.State.eUnlockRoomBan); break;
		case CC.DicKinds.eEquipment: pageTitle.obj.SetPanel(pageTitle.State.eUnlockEquipmentBan); break;
		case CC.DicKinds.eSkill: pageTitle.obj.SetPanel(pageTitle.State.eUnlockSkillBan); break;
		case CC.DicKinds.eEvent: pageTitle.obj.SetPanel(pageTitle.State.eUnlockEventBan); break;
		}
	}

	/// <summary>
	/// The static selection set here is what OnClickIconBan reads, so a ban needs an earlier icon
	/// click.
	/// </summary>
	public void OnClickIcon(BanContentIcon icon)
	{
		BanContentIcon.CurrentSelectIcon = icon;
		pageTitle.obj.DoSelectBanItem(icon.item, icon.GetState(), goBanDetail, textBanDetail, ItemCard);
	}

	public void OnUnSelectDetail()
	{
		goBanDetail.SetActive(false);
	}

	// 금지
	// 이곳에서는 무조건 추가
	public void OnClickIconBan()
	{
		// After the write, RefreshContent rebuilds every row from pageTitle.obj's lists and hides
		// the detail card.
		pageTitle.obj.AddBanMonster(BanContentIcon.CurrentSelectIcon.GetState());
		UIMgr.PlaySoundOneShot("click", 0.15f);
		RefreshContent();
	}
	#endregion
}
