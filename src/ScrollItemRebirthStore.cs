/*
 * A card in the rebirth store. InitItem sizes the row to its card, shows the optional bought-count
 * and already-bought panels, and builds the card by subcategory. For most subcategories it parses
 * strValue into the matching enum key; unit lookups instead cast fValue to short. InitSimple only
 * sets the name label. OnClick toggles the card's selection and tooltip through PopupRebirthStore,
 * and ShowTooltip shows the store entry's name and description.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollItemRebirthStore: MonoBehaviour
{
	public RectTransform	rtMainPanel;
	public RectTransform	rtPopup;
	public Text				txtName;
	public Text				txtDesc;
	public Text				txtCost;
	public Button			btnBuy;
	public ScrollItemCard	itemCard;
	public RectTransform	rt;

	public CC.RebirthStoreData	data;

	public GameObject			goAccBuyCnt;
	public Text					textAccBuyCnt;

	public GameObject			goAlreadyBuy;
	public Text					textRetrunMaseog;

	public void InitItem(CC.RebirthStoreData _data, CC.RebirthStorePackData _dataPack = null, bool bBuyCnt = false, bool bBuyChk = false)
	{
		data = _data;
		// Copies the card's size so the row's layout follows the card.
		rt.sizeDelta = itemCard.rtTransform.sizeDelta;

		if (goAccBuyCnt != null)
		{
			goAccBuyCnt.SetActive(bBuyCnt);
			// Shows total purchases against data.nMax, for example "(2 / 5)".
			textAccBuyCnt.text = "(" + GC.GetRebirthStoreTotalBuyCnt(data.eKey) + " / " + data.nMax + ")";
		}

		if (goAlreadyBuy != null)
		{
			goAlreadyBuy.gameObject.SetActive(bBuyChk);
			textRetrunMaseog.text = "x " + GC.GetReturnMaseogCost(data.eKey).ToString("N0");
		}

		// A subcategory not listed here leaves itemCard as it was, and the row is still activated.
		switch (_data.eSubCategory)
		{
			case CC.RebirthStoreCategory.eUnlockSkin:
				// Enum.Parse throws when strValue names no member of the target enum, so each
				// string-keyed category depends on the data matching its enum.
				CC.UnitSkinData unitSkinD = BData.GetUnitSkinData((CC.UnitSkinKey)System.Enum.Parse(typeof(CC.UnitSkinKey), _data.strValue));
				itemCard.InitUnitSkin(CC.CardCmd.eRebirthStoreDetail, unitSkinD.imgIdle, unitSkinD.strName, BData.GetStrings("ui_mw_skin_desc"), 1.0f, 0.9f, -10.0f);
				break;
			case CC.RebirthStoreCategory.eUnlockUnitSkin:
				CC.UnitData unitD = BData.GetUnit((short)_data.fValue);
				itemCard.InitUnitSkin(CC.CardCmd.eRebirthStoreDetail, unitD.imgIdle, unitD.strName, BData.GetStrings("ui_hero_skin_desc"));
				break;
			case CC.RebirthStoreCategory.eUnlockRelic:
				itemCard.InitRelicCard(CC.CardCmd.eRebirthStoreDetail, (CC.RelicKey)System.Enum.Parse(typeof(CC.RelicKey), _data.strValue));
				break;
			case CC.RebirthStoreCategory.eUnlockEvent:
				itemCard.InitEventCard(CC.CardCmd.eRebirthStoreDetail, data, (CC.EventKey)System.Enum.Parse(typeof(CC.EventKey), _data.strValue));
				break;
			case CC.RebirthStoreCategory.eUnlockWorld:
				itemCard.InitWorldCard(CC.CardCmd.eRebirthStoreDetail, (CC.WorldKey)System.Enum.Parse(typeof(CC.WorldKey), _data.strValue));
				break;
			case CC.RebirthStoreCategory.eUnlockRoom:
				itemCard.InitRoomCard(CC.CardCmd.eRebirthStoreDetail, GC.GetNewPlayerRoom((CC.RoomKey) System.Enum.Parse(typeof(CC.RoomKey), _data.strValue), 0, 0, 1.0f));
				break;
			case CC.RebirthStoreCategory.eUnlockMW:
			// Both unit categories build a new player monster from fValue cast to short, with 0 as
			// the second argument.
			case CC.RebirthStoreCategory.eUnlockUnit:
				itemCard.InitUnitCard(CC.CardCmd.eRebirthStoreDetail, GC.GetNewPlayerMonsterData((short)_data.fValue, 0));
				break;
			case CC.RebirthStoreCategory.eAbility:
			case CC.RebirthStoreCategory.eWakeMW:
				itemCard.InitAbilityCard(CC.CardCmd.eRebirthStoreDetail, _data);
				break;
			case CC.RebirthStoreCategory.eFunction:
				itemCard.InitFunctionCard(CC.CardCmd.eRebirthStoreDetail, _data);
				break;
			case CC.RebirthStoreCategory.eUnlockSkill:
				itemCard.InitUnlockSkillCard(CC.CardCmd.eRebirthStoreDetail, (CC.SkillKey)System.Enum.Parse(typeof(CC.SkillKey), _data.strValue));
				break;
			case CC.RebirthStoreCategory.eUnlockEquip:
				itemCard.InitUnlockEquipment(CC.CardCmd.eRebirthStoreDetail, _data.eKey);
				break;

			// Torture tools use a simple card built from the tool's name, description and icon,
			// sized with GC.vTortureSize.
			case CC.RebirthStoreCategory.eUnlockTorture:
				CC.TortureToolKey eKey = (CC.TortureToolKey)System.Enum.Parse(typeof(CC.TortureToolKey), data.strValue);
				CC.TortureToolData tsD = BData.GetTortureToolData(eKey);
				itemCard.InitSimpleCard(CC.CardCmd.eRebirthStoreDetail, tsD.strName, BData.GetStrings("ui_torturetool"), tsD.strDesc, tsD.icon, GC.vTortureSize);
				break;
		}
		gameObject.SetActive(true);
	}

	public void InitSimple(CC.RebirthStoreData _data, string strName = "")
	{
		data = _data;

		// An empty name leaves the label unchanged; otherwise the label is widened to its
		// preferred width plus 10 so the text fits.
		if (strName != string.Empty && txtName != null)
		{
			txtName.text = strName;
			txtName.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, txtName.preferredWidth + 10.0f);
		}

		gameObject.SetActive(true);
	}

	public void OnClick()
	{
		UIMgr.PlaySoundOneShot("click");

		// Toggles the card's click state. Selecting tells the popup which key is chosen and opens
		// the card's tooltip; deselecting resets the choice to eNone and hides the shared tooltip
		// if there is one.
		itemCard.isClick = itemCard.isClick ? false : true;

		if (itemCard.isClick)
		{
			PopupRebirthStore.single.SelectUnlockCard(data.eKey);
			GC.SetTooltip(itemCard.strTooltip, rt, rtMainPanel, false, rtPopup);
		}
		else
		{
			PopupRebirthStore.single.SelectUnlockCard(CC.ValueKey.eNone);
			if (GC.tooltip != null) GC.tooltip.gameObject.SetActive(false);
		}
	}

	public void ItemBuy()
	{
	}

	public void ShowTooltip()
	{
		// Does nothing until data has been assigned.
		if (data != null)
			GC.SetSimpleTooltip(GC.GetRebirthStoreName(data.eKey), GC.GetRebirthStoreDesc(data.eKey), rt, rtMainPanel, false, null, 500.0f, false, false, true);
	}
}
