/*
 * Renders one reusable card in the UI for many kinds of game item: player units, rooms, relics,
 * equipment, skills, books, prisoners, store and rebirth-store entries, and plain "simple" cards.
 * Each Init method first calls ResetCard to put the shared layout back to its default. It then
 * fills in text, sprites and grade stars, and stores the keys or data objects that later handlers
 * read. OnClick routes on eCardCmd: detail cards only open a tooltip, while selectable cards
 * toggle isClick and push the selection into pageDefence.obj. The isClick setter redraws the frame
 * through RefreshCardFrame and the ClickAnimation coroutine. The other coroutines animate the card
 * appearing, disappearing or being chosen, and the batch-lock methods flip lock flags on unit
 * data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// listText and FontConvert are used in Start but not declared in this class, so they come from the
/// base class FontMgr.
/// </summary>
public class ScrollItemCard : FontMgr
{
	#region Variables
	[HideInInspector]
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong nPrice = 0;
	/// <summary>
	/// Copied from the unit data in RefreshMonDesc. It replaces the idle sprite only for isMW units
	/// whose skin GC.IsSkinMatch accepts.
	/// </summary>
	CC.UnitSkinKey eUnitSkin = CC.UnitSkinKey.eNone;
	[HideInInspector]
	public int actionCardLoc = 1;
	[HideInInspector]
	public string strTooltip = string.Empty;
	[HideInInspector]
	public string strEquipTooltip = string.Empty;
	[HideInInspector]
	public string strRoomComponentTooltip = string.Empty;
	/// <summary>
	/// Base scale set by ResetCard from fResize. ClickAni scales relative to it, so a card shrunk
	/// to 0.8 grows to 0.88 rather than 1.1.
	/// </summary>
	Vector2 vDefSize = new Vector2(1, 1);
	bool bClickFlag = false;
	/// <summary>
	/// Speed factor for ClickAni. fTime advances by unscaledDeltaTime times 10, so the scale
	/// reaches its end value in about a tenth of a second.
	/// </summary>
	float fTimeClickAni = 10f;

	/// <summary>
	/// ResetCard stops this coroutine when it is set.
	/// </summary>
	Coroutine cr;
	/// <summary>
	/// Parent for tooltips opened by ShowTooltip. The dictionary Init methods set it and ResetCard
	/// clears it. While it is null, ShowTooltip falls back to pageDefence.obj.rtTopBoard and then
	/// to rtTransform.
	/// </summary>
	RectTransform rtTooltopParent;

	public Button btnCard;
	/// <summary>
	/// Whole-card transform. ResetCard restores its size and scale, and the click, acquire,
	/// disappear and action-select animations move and scale it.
	/// </summary>
	public RectTransform rtTransform; // 전체 카드 (클릭하면 어떤 이팩트로 보여주고 싶을 경우 사용)
	public Image imgCardFrame;
	/// <summary>
	/// Scaled to vDefSize together with rtTransform in ResetCard.
	/// </summary>
	public RectTransform rtThumb; // 카드 이미지(각 아이템 모양마다 피벗값이 달라서 한 RectTransform에서는 어려워서 따로 실험중)
	/// <summary>
	/// Shows the "ddmon" or "ddtorture" sprite for deployed or tortured units. ResetCard hides it
	/// and puts "ddmon" back.
	/// </summary>
	public Image imgMonBatchState;
	/// <summary>
	/// Pin icon for batch lock. Its sprite is "mon_pin1" when locked and "mon_pin0" otherwise, and
	/// OnBatchLock and OnBatchLockForRoom do nothing while it is inactive.
	/// </summary>
	public Image imgMonBatchLock;
	public Image imgDescBg;
	public Text txtName;            //이름
	public Text txtDesc;			//설명
	public Text textType;			//종류
	public Text textMonDescL;
	public Text textMonDescR;
	public RectTransform rtRoomBG;
	public Image imgRoom;
	public RectTransform rtEggBG;
	public Image imgMon;
	public Image imgRelic;			//유물 : 아이템 종류
	public Image imgEquipment;
	public Image imgMonEquipment;
	public Image imgCompose;
	public Image imgBattleReward;
	public Image imgMonCompose;
	public Image imgRebirthStoreIcon;
	/// <summary>
	/// RefreshGradeStar switches on a leading run of these images. It never hides any, so ResetCard
	/// has to hide them all first.
	/// </summary>
	public List<Image> listGradeStar;
	public Image imgMental;
	public Text textMental;
	public Image sixGradeStar;
	public Image imgGetNew;

	[HideInInspector]
	public Button btnMonEquipment;

	[Header("NewStatUI")]
	public GameObject goNewStat;
	public Text textNewHP;   
	public Text textNewAtk;
	public Text textNewDef;
	public Text textNewSkillName;   
	public Text textNewSkillDesc;
	/// <summary>
	/// Chooses what OnClick does. ResetCard sets it to eNone, and every Init method sets it again
	/// afterwards.
	/// </summary>
	public CC.CardCmd eCardCmd;
	/// <summary>
	/// Read by ShowTooltip, where ePlayerRoom switches on room mode, and by ShowRecipe to pick
	/// which stored data opens the recipe popup. Only the unit and room Init methods set it.
	/// </summary>
	CC.ItemType eItemType = CC.ItemType.eNone;
	CC.BookKey eBookKey;
	CC.SkillKey eSkillkeyCard;

	CC.ItemType eBattleRewardType;
	object objBattleRewardVal;

	int nSeedFac;

	/// <summary>
	/// Rebirth-store key of the equipment shown by InitUnlockEquipment.
	/// </summary>
	CC.ValueKey eUnlockEquipment;

	CC.PlayerEquipmentData dataPlayerEquipment;
	CC.PlayerEquipmentData dataPlayerEquipmentAfter;

	CC.LevelUpKey eLevelUpKey;

	CC.ItemType eStoreItemType;
	/// <summary>
	/// Forwarded by OnClick's eStore branch. eStoreItemType picks the item category, and unmatched
	/// categories skip SetSelectItem but still show the buy button.
	/// </summary>
	object objStoreItem;

	[HideInInspector]
	public CC.PlayerAreaData dataPlayerArea;

	/// <summary>
	/// Units standing in the room this card shows. The room batch-lock methods read and change
	/// their isBatchLock flags. ResetCard clears it.
	/// </summary>
	List<CC.PlayerMonsterData> listBatchMonsterInRoom;

	/// <summary>
	/// Unit fields from here to listUnitEquipment are a snapshot copied from dataPlayerMonster by
	/// RefreshMonDesc. The stat helpers and OnClick read them later without going back to the data
	/// object.
	/// </summary>
	long uUnitID;
	short sUnitID;
	int nUnitLv;
	bool bUnitUpgrade;
	List<CC.SkillKey> listUnitSkill;
	List<CC.PlayerEquipmentData> listUnitEquipment;

	[HideInInspector]
	public CC.PlayerMonsterData dataPlayerMonster;
	byte byUnitGrade;
	/// <summary>
	/// True when the unit's type is eMawang. It selects the special frame colour and mwLabel, hides
	/// the batch-lock pin and changes how the batch-state icon and sprite are chosen.
	/// </summary>
	bool isMW = false;

	[HideInInspector]
	public CC.RelicKey eRelicKey;

	short sEggID;

	/// <summary>
	/// Action data and grid indices passed to pageDefence.obj.selectActionTree by the eAction click
	/// branch.
	/// </summary>
	CC.ActionData dataAction;
	int nActionCardIdxX;
	int nActionCardIdxY;

	/// <summary>
	/// Prisoner IDs stored by InitPrisonerCard. The uID form drives the torture and selection
	/// calls, and the short sID drives ePrisoner selection.
	/// </summary>
	long uPrisonerID;
	short sPrisonerID;

	/// <summary>
	/// Boxed value stored by InitSimpleCard and forwarded by the event, bunch and treasure click
	/// branches. eMaterialTortureTool unboxes it, so it must hold a CC.TortureToolKey there.
	/// </summary>
	object objSimpleValue;

	public CC.PlayerRoomComponentData dataPlayerRoomComponent;

	public Button btnOnRecipe;

	/// <summary>
	/// Static unit and room data kept by the dictionary Init methods so ShowRecipe can open a
	/// recipe without player data.
	/// </summary>
	CC.UnitData dataUnitForDic;
	CC.RoomData dataRoomForDic;
	/// <summary>
	/// Filter kept from InitUnitCard. Skills in its listSelectSkill are coloured in the New stat
	/// layout, and OnUnClick and the upgrade preview pass it again.
	/// </summary>
	FilterMgr mgrFilter;

	public Image mwLabel;
	#endregion Variables

	#region Init
	/// <summary>
	/// Registers every text with listText before FontConvert runs, so all of them go through the
	/// same font conversion.
	/// </summary>
	public void Start()
	{
		listText = new List<Text>();
		listText.Add(txtName);
		listText.Add(txtDesc);
		listText.Add(textType);
		listText.Add(textMonDescL);
		listText.Add(textMonDescR);
		listText.Add(textMental);
		listText.Add(textNewHP);
		listText.Add(textNewAtk);
		listText.Add(textNewDef);
		listText.Add(textNewSkillDesc);
		listText.Add(textNewSkillName);

		// The two skill texts are set to size 19 before FontConvert, so the conversion starts from
		// that size.
		if (textNewSkillDesc != null)
		{
			textNewSkillDesc.fontSize = 19; // 크기 조정
		}
		if (textNewSkillName != null)
		{
			textNewSkillName.fontSize = 19; // 크기 조정
		}

		FontConvert();

		// In Unity UI the last sibling draws on top, so the equipment badge stays above the other
		// card images.
		if (imgMonEquipment != null)
			imgMonEquipment.transform.SetAsLastSibling();

	}

	/// <summary>
	/// The setter calls RefreshCardFrame even when the value has not changed. Assigning it always
	/// redraws the frame and can start the pulse coroutine.
	/// </summary>
	public bool isClick
	{
		get { return bClickFlag; }
		set 
		{
			bClickFlag = value;
			RefreshCardFrame();
		}
	}

	/// <summary>
	/// Puts the pooled card back to a neutral layout. Every Init method calls it first because one
	/// card object shows different item kinds in turn and keeps any visual state that is not reset
	/// here.
	/// </summary>
	public void ResetCard(float fResize = 1)
	{
		mgrFilter = null;
		eCardCmd = CC.CardCmd.eNone;
		eItemType = CC.ItemType.eNone;
		bNew = false;
		// RefreshCardFrame runs here while isMW still holds the previous card's value, which is
		// why the frame colour is set again after isMW is cleared.
		isClick = false;
		strTooltip = string.Empty;
		strEquipTooltip = string.Empty;

		// 기본상태로
		txtName.gameObject.SetActive(true);
		imgDescBg.gameObject.SetActive(true);
		txtDesc.gameObject.SetActive(true);
		textType.gameObject.SetActive(true);
		rtRoomBG.gameObject.SetActive(false);
		rtEggBG.gameObject.SetActive(false);
		imgMon.gameObject.SetActive(false);
		// InitUnitSkin scales and shifts imgMon, so the default scale and the anchored position
		// (-136.1, 5) are restored here.
		imgMon.rectTransform.localScale = Vector2.one;
		imgMon.rectTransform.anchoredPosition = new Vector2(-136.1f, 5f);
		imgRelic.gameObject.SetActive(false);
		textMonDescR.gameObject.SetActive(false);
		textMonDescL.gameObject.SetActive(false);
		imgEquipment.gameObject.SetActive(false);
		imgMonEquipment.gameObject.SetActive(false);
		imgCompose.gameObject.SetActive(false);
		imgMonBatchState.gameObject.SetActive(false);
		imgBattleReward.gameObject.SetActive(false);
		if (imgMonCompose != null)
			imgMonCompose.gameObject.SetActive(false);
		if (imgRebirthStoreIcon != null)
		{
			imgRebirthStoreIcon.gameObject.SetActive(false);
			// InitAbilityCard enlarges this icon to 1.8 for some subcategories, so its scale goes
			// back to 1.
			imgRebirthStoreIcon.rectTransform.localScale = new Vector2(1f, 1f);
		}
		if (imgGetNew != null)
			imgGetNew.gameObject.SetActive(false);

		// RefreshMonDesc and InitMonComposeCard disable the Text component, which is separate from
		// the GameObject's active state, so it is enabled again here.
		txtDesc.enabled = true;
		txtName.color = Color.white;

		sixGradeStar.gameObject.SetActive(false);
		for (int i = 0; i < listGradeStar.Count; i++)
		{
			listGradeStar[i].gameObject.SetActive(false);
		}
		if (mwLabel != null)
			mwLabel.gameObject.SetActive(false);
		if (imgMental != null)
			imgMental.gameObject.SetActive(false);

		// Default card size of 294 by 420 before any scaling.
		rtTransform.sizeDelta = new Vector2(294f, 420f);
		imgMonBatchState.sprite = ResourceMgr.GetEtcSprite("ddmon");

		if (cr != null)
			StopCoroutine(cr);

		// For example, fResize 0.8 makes vDefSize (0.8, 0.8), and both rtThumb and rtTransform are
		// drawn at 80%.
		vDefSize = new Vector2(fResize, fResize);
		rtThumb.localScale = vDefSize;
		rtTransform.localScale = vDefSize;

		isMW = false;

		// Default frame colour and sprite. RefreshCardFrame returns to the same colour for a
		// normal, unclicked card that is not new.
		imgCardFrame.color = new Color(0.56f, 0.33f, 0.19f);
		imgCardFrame.sprite = ResourceMgr.GetEtcSprite("card1");

		if (goNewStat != null)
			goNewStat.gameObject.SetActive(false);

		// Only the y positions are restored. The x set in the prefab is kept.
		txtName.rectTransform.anchoredPosition = new Vector2(txtName.rectTransform.anchoredPosition.x, 25f);
		textType.rectTransform.anchoredPosition = new Vector2(textType.rectTransform.anchoredPosition.x, 7f);

		if (imgMonBatchLock != null)
			imgMonBatchLock.gameObject.SetActive(false);

		// Clearing this stops a tooltip parent given to an earlier dictionary card from being used
		// for this card's tooltips.
		rtTooltopParent = null;

		if (btnOnRecipe != null)
			btnOnRecipe.gameObject.SetActive(false);
		
		listBatchMonsterInRoom = null;
	}
	#endregion Init

	#region InitCard
	

	/// <summary>
	/// 변신 도감람 카드
	/// </summary>
	public void InitMonComposeCard(CC.CardCmd _eCardCmd)
	{
		// Placeholder card for the transform-compose book. It shows the three stat labels on the
		// left and "???" on the right, and clears dataPlayerMonster so monster-based handlers have
		// no unit.
		ResetCard();
		
		eCardCmd = _eCardCmd;

		txtName.text = BData.GetStrings("UI0263") ;		//_변신_조합_주문서
		textType.text = BData.GetStrings("UI0012");
		dataPlayerMonster = null;

		imgMonCompose.gameObject.SetActive(true);
		textMonDescL.gameObject.SetActive(true);
		textMonDescR.gameObject.SetActive(true);
		rtRoomBG.gameObject.SetActive(false);
		// The description Text is turned off so the two stat columns take its place.
		if (txtDesc.enabled)
			txtDesc.enabled = false;

		textMonDescL.text = BData.GetStrings("UI0096") + "\n" + BData.GetStrings("UI0094") + "\n" + BData.GetStrings("UI0095");
		textMonDescR.text = "???" + "\n" + "???" + "\n" + "???";

		gameObject.SetActive(true);
	}

	/// <summary>
	/// 유물 카드
	/// </summary>
	public void InitRelicCard(CC.CardCmd _eCardCmd, CC.RelicKey _eRelicKey, bool bTooltip = true)
	{
		// The bTooltip flag decides whether RefreshRelic fills strTooltip with the
		// "[RelicKey<key>]" marker.
		ResetCard();

		eCardCmd = _eCardCmd;
		RefreshRelic(_eRelicKey,bTooltip);

		gameObject.SetActive(true);
	}

	/// <summary>
	/// Rebuilds strTooltip as "[Inherit&lt;True|False&gt;]@&lt;level line&gt;" followed by the
	/// three stat lines, an "@", and then "SkillKey&lt;key&gt;," for each base and added skill. For
	/// example, fHp 1200 with nGrowHp 50 gives "&lt;label&gt; : 1,200&lt;color='#00ff00'&gt;
	/// (▲50)&lt;/color&gt;". The N0 grouping depends on the current culture.
	/// </summary>
	public void SetUnitTooltip(string strLevel, double fHp, double fAtk, double fDef,
		List<CC.SkillKey> listSkill, double nGrowHp = 0, double nGrowAtk = 0, double nGrowDef = 0, bool bInherit = true, List<CC.SkillKey> listAddSkill = null)
	{
		// Starts from empty, so any skill keys written earlier by InitUnitCard are replaced.
		strTooltip = string.Empty;

		string strBuy = "[Inherit" + bInherit.ToString() + "]";
		strTooltip += strBuy;

		strTooltip += "@" + strLevel;

		// Delta suffix: a positive value gives a green "▲n", a negative value gives a red "▼|n|",
		// and zero gives a gray "(-)". Every suffix closes with ")</color>".
		strTooltip += "\n" + BData.GetStrings("UI0096") + " : "+ fHp.ToString("N0")
		+ (nGrowHp > 0 ? "<color='#00ff00'>"+ " (▲" + nGrowHp.ToString("N0") : nGrowHp < 0 ? "<color='red'>"+ " (▼" + Math.Abs(nGrowHp).ToString("N0") : "<color='gray'>" + " (-") + ")</color>";
		strTooltip += "\n" + BData.GetStrings("UI0094") + " : "+ fAtk.ToString("N0")
		+ (nGrowAtk > 0 ? "<color='#00ff00'>" + " (▲" + nGrowAtk.ToString("N0") : nGrowAtk < 0 ? "<color='red'>"+" (▼" + Math.Abs(nGrowAtk).ToString("N0") : "<color='gray'>" + " (-") + ")</color>";
		strTooltip += "\n" + BData.GetStrings("UI0095") + " : "+ fDef.ToString("N0")
		+ (nGrowDef > 0 ? "<color='#00ff00'>" + " (▲" + nGrowDef.ToString("N0") : nGrowDef < 0 ? "<color='red'>" + " (▼" + Math.Abs(nGrowDef).ToString("N0") : "<color='gray'>" + " (-") + ")</color>";
		strTooltip += "@";


		for (int i = 0; i < listSkill.Count; i++)
		{
			strTooltip += "SkillKey" + listSkill[i] + ",";
		}

		// Added skills go after the base skills with the same marker format. A null list adds
		// nothing.
		if (listAddSkill != null)
		{
			for (int i = 0; i < listAddSkill.Count; i++)
			{
				strTooltip += "SkillKey" + listAddSkill[i] + ",";
			}
		}
	}

	/// <summary>
	/// 유닛 카드
	/// </summary>
	public void InitUnitCard(CC.CardCmd _eCardCmd, CC.PlayerMonsterData pData,
		CC.PlayerMonsterData pAfterActionData = null, bool bCompare = false, int nGrowLv = 0, int nGrowHP = 0, int nGrowAtk = 0, int nGrowDef = 0, float fFixExp = -1, float fResize = 1f, CC.PlayerEquipmentData pAfterEquipment = null, List<CC.SkillKey> _listTempSkill = null, CC.BattleStat dataFixBattleStat = null, bool _isClick = false, 
		bool bBatchLock = false,bool bOnRecipe = false, bool bSkin = true, FilterMgr mgrFilter = null)
	{
		// Returns before ResetCard, so a null unit leaves the card with its previous content and
		// visibility.
		if (pData == null)
			return;

		ResetCard(fResize);

		eItemType = CC.ItemType.ePlayerMonster;
		eCardCmd = _eCardCmd;
		dataPlayerMonster = pData;
		this.mgrFilter = mgrFilter;
		dataPlayerEquipmentAfter = pAfterEquipment;
		// A temporary skill list, when given, replaces the unit's own skills for the text and for
		// RefreshMonDesc.
		var listSkill = _listTempSkill == null ? pData.listSkill : _listTempSkill;
		for (int i = 0; i < listSkill.Count; i++)
		{
			strTooltip += "SkillKey" + listSkill[i] + ",";
		}

		strEquipTooltip = string.Empty;
		// Only the first entry of listNewEquipment feeds the badge tooltip. Skill keys are added
		// after a "/" only when that equipment has skills.
		if (dataPlayerMonster.listNewEquipment.Count > 0)
		{
			var pEquip = dataPlayerMonster.listNewEquipment[0];
			var eData = BData.GetEquipment(pEquip.sID);
			strEquipTooltip = "PlayerEquipment/"+ pEquip.sID +"/";
			strEquipTooltip += BData.GetStrings("UI0096") + ":" + eData.fHP.ToString("N0") +"\n";
			strEquipTooltip += BData.GetStrings("UI0094") + ":" + eData.fAttack.ToString("N0") + "\n";
			strEquipTooltip += BData.GetStrings("UI0095") + ":" + eData.fDefence.ToString("N0");

			if (pEquip.listSkill.Count > 0)
			{
				strEquipTooltip += "/";
				for (int i = 0; i < pEquip.listSkill.Count; i++)
				{
					strEquipTooltip += "SkillKey" + pEquip.listSkill[i] + ",";
				}
			}
		}

		List<CC.PlayerEquipmentData> listTempEquipment = null;
		// For eMonEquipmentSet, GC.dataTempEquipment becomes the candidate item. The stat helpers
		// show its difference from the unit's current first equipment.
		if (_eCardCmd == CC.CardCmd.eMonEquipmentSet)
		{
			listTempEquipment = new List<CC.PlayerEquipmentData>();
			listTempEquipment.Add(GC.dataTempEquipment);
		}

		// The batch-state icon is suppressed for the two rebirth-store commands by passing
		// bBatchIcon as false. Those two commands also keep the normal frame and hide mwLabel
		// inside RefreshMonDesc.
		RefreshMonDesc(false, listTempEquipment, bCompare, nGrowLv, nGrowHP, nGrowAtk, nGrowDef, fFixExp,
			eCardCmd != CC.CardCmd.eRebirthStoreUnlock && eCardCmd != CC.CardCmd.eRebirthStoreDetail, listSkill, 0, dataFixBattleStat,null, bSkin, mgrFilter);

		// Uses the isMW that RefreshMonDesc has just computed, so isMW units never show the pin.
		if (imgMonBatchLock != null)
			imgMonBatchLock.gameObject.SetActive(bBatchLock && !isMW);

		if (imgMonBatchState != null)
		{
			if( bBatchLock)
			{
				// The state icon shows only when the pin is hidden. With bBatchLock true, a normal
				// unit shows the pin and no state icon, and an isMW unit shows the state icon.
				// This overrides what RefreshMonDesc chose.
				imgMonBatchState.gameObject.SetActive(!imgMonBatchLock.gameObject.activeSelf);
				RefershBatchLockImage();
			}
		}

		// The recipe button appears only when asked for and when dictRecipeUsedUnit has a
		// non-empty list for this unit's sID.
		if(btnOnRecipe != null)
			btnOnRecipe.gameObject.SetActive(bOnRecipe && BData.dictRecipeUsedUnit.ContainsKey(dataPlayerMonster.sID) && BData.dictRecipeUsedUnit[dataPlayerMonster.sID].Count > 0);

		gameObject.SetActive(true);

		// Assigned last, so RefreshCardFrame sees the final isMW and frame colour.
		isClick = _isClick;
	}

	/// <summary>
	/// Skin preview card. It reuses imgMon with a caller-chosen scale and a horizontal shift, and
	/// ResetCard undoes both on the next use.
	/// </summary>
	public void InitUnitSkin(CC.CardCmd _eCardCmd, Sprite sp, string strName, string strDesc
		, float fResize = 1, float fIconSize = 1, float fIconXMiners = 0)
	{
		ResetCard(fResize);

		eCardCmd = _eCardCmd;

		imgMon.gameObject.SetActive(true);

		imgMon.sprite = sp;

		imgMon.rectTransform.localScale = new Vector2(fIconSize, fIconSize);
		// Moves the icon left by fIconXMiners from the default x restored by ResetCard. For
		// example, 10 moves it from -136.1 to -146.1.
		imgMon.rectTransform.anchoredPosition = new Vector2(imgMon.rectTransform.anchoredPosition.x - fIconXMiners, imgMon.rectTransform.anchoredPosition.y);

		txtName.text = strName;            
		txtDesc.text = strDesc;
		textType.text = BData.GetStrings("ui_skin");

		gameObject.SetActive(true);
	}

	/// <summary>
	/// Unlock-skill card for the rebirth store. The tooltip is the skill's raw strDesc, and the
	/// icon goes in imgRebirthStoreIcon.
	/// </summary>
	public void InitUnlockSkillCard(CC.CardCmd _eCardCmd, CC.SkillKey eKey)
	{
		ResetCard();

		eCardCmd = _eCardCmd;
		eSkillkeyCard = eKey;

		var data = BData.GetSkill(eKey);

		strTooltip = data.strDesc;
		txtName.text = data.strName;
		txtDesc.text = GC.GetSkillDesc(eKey);

		textType.text = BData.GetStrings("UI0001") + " " + BData.GetStrings("UI0130");
		imgRebirthStoreIcon.gameObject.SetActive(true);
		imgRebirthStoreIcon.sprite = ResourceMgr.GetEtcSprite("CardSkill");

		gameObject.SetActive(true);
	}

	/// <summary>
	/// Dictionary variant of the unlock-skill card. It puts the skill icon in imgCompose instead,
	/// and it keeps a tooltip parent so the tooltip opens inside the dictionary view.
	/// </summary>
	public void InitUnlockSkillCardForDic(CC.SkillKey eKey, CC.CardCmd _eCardcmd = CC.CardCmd.eSkillDetail, RectTransform rtToolTipParents = null)
	{
		ResetCard(1f);

		rtTooltopParent = rtToolTipParents;
		eCardCmd = _eCardcmd;
		eSkillkeyCard = eKey;

		var data = BData.GetSkill(eKey);

		strTooltip = data.strDesc;
		txtName.text = data.strName;
		txtDesc.text = GC.GetSkillDesc(eKey);

		textType.text = BData.GetStrings("UI0001") + " " + BData.GetStrings("UI0130");
		imgCompose.gameObject.SetActive(true);
		imgCompose.sprite = ResourceMgr.GetEtcSprite("CardSkill");

		gameObject.SetActive(true);
	}

	/// <summary>
	/// Room card for the isMW room. It shows the placed-unit count as "&lt;count&gt;/&lt;max&gt;"
	/// and uses the "MWRoom" sprite. It sets no eItemType, so ShowRecipe returns at once and
	/// ShowTooltip does not use room mode.
	/// </summary>
	public void InitMWRoomCard(CC.CardCmd _eCardCmd, CC.PlayerAreaData pData, int nBatchMonster, int nMaxBatchMonster, float fResize = 1f
		, List<CC.PlayerMonsterData> listBatchMonster = null, bool bBatchLock = false)
	{
		ResetCard(fResize);

		eCardCmd = _eCardCmd;

		dataPlayerArea = pData;

		listBatchMonsterInRoom = listBatchMonster;

		imgDescBg.gameObject.SetActive(true);
		txtDesc.gameObject.SetActive(true);

		rtRoomBG.gameObject.SetActive(true);

		txtName.text = BData.GetRoom(dataPlayerArea.eRoomID).strName;
		txtName.color = Color.white;

		textType.text = GC.GetRoomTypeText(dataPlayerArea.eRoomID);

		txtDesc.text = BData.GetStrings("ui_batch_monster") +" : "+ nBatchMonster.ToString() + "/" + nMaxBatchMonster.ToString();

		imgRoom.sprite = ResourceMgr.GetEtcSprite("MWRoom");

		if(imgMonEquipment != null)
		{
			// The component badge appears only when the area holds a component whose key is not
			// eNone. Its tooltip names the area uID between single quotes.
			if (pData.dataRoomComponent != null && pData.dataRoomComponent.eKey != CC.RoomComponentKey.eNone)
			{
				imgMonEquipment.sprite = BData.GetRoomComponentData(pData.dataRoomComponent.eKey).icon;
				strEquipTooltip = "PlayerRoomComponent'"+ dataPlayerArea.uID +"'";
				imgMonEquipment.gameObject.SetActive(true);
			}
			else
				imgMonEquipment.gameObject.SetActive(false);
		}

		// Same frame colour as isMW unit cards. A later isClick change through RefreshCardFrame
		// can replace it.
		imgCardFrame.color = new Color(1f, 0f, 0.23f);

		gameObject.SetActive(true);

		// batch lock
		if (bBatchLock)
		{
			if (imgMonBatchLock != null)
				imgMonBatchLock.gameObject.SetActive(true);

			if (imgMonBatchState != null)
				imgMonBatchState.gameObject.SetActive(false);

			RefreshBatchLockImageForRoom();
		}
	}

	/// <summary>
	/// 방 카드
	/// </summary>
	public void InitRoomCard(CC.CardCmd _eCardCmd, CC.PlayerAreaData pData, bool bCompare = false, int nGrowLv = 0, float fFixExp = 0, float fResize = 1f, bool bOnRecipe = false, List<CC.PlayerMonsterData> listBatchMonster = null, bool bBatchLock = false)
	{
		// ResetCard runs before the room check, so a card asked to show eNone or eDarkRoad is
		// cleared and then hidden.
		ResetCard(fResize);

		if (pData.eRoomID.Equals(CC.RoomKey.eNone) || pData.eRoomID.Equals(CC.RoomKey.eDarkRoad))
		{
			gameObject.SetActive(false);
			return;
		}

		eItemType = CC.ItemType.ePlayerRoom;
		eCardCmd = _eCardCmd;
		dataPlayerArea = pData;
		listBatchMonsterInRoom = listBatchMonster;
		// Renders from the stored area's own level, upgrade flag, upgrade count and component,
		// with no upgrade preview.
		RefreshRoomDesc(dataPlayerArea.eRoomID, dataPlayerArea.nLevel, dataPlayerArea.bRoomUpgrade, false, bCompare, nGrowLv, fFixExp, 
			dataPlayerArea.nUpgrade, dataPlayerArea.dataRoomComponent);

		gameObject.SetActive(true);

		if (btnOnRecipe != null)
			btnOnRecipe.gameObject.SetActive(bOnRecipe && BData.dictRecipeUsedRoom.ContainsKey(dataPlayerArea.eRoomID) && BData.dictRecipeUsedRoom[dataPlayerArea.eRoomID].Count > 0);

		// batch lock
		if (bBatchLock)
		{
			if (imgMonBatchLock != null)
				imgMonBatchLock.gameObject.SetActive(true);

			if (imgMonBatchState != null)
				imgMonBatchState.gameObject.SetActive(false);

			RefreshBatchLockImageForRoom();
		}
	}

	/// <summary>
	/// 장치 카드
	/// </summary>
	public void InitRoomComponent(CC.CardCmd _eCardCmd, CC.PlayerRoomComponentData pData, bool bTooltip = true)
	{
		// The description comes from GC.GetRoomComponentDesc with the player's stored fValue, and
		// the icon uses the shared GC.vTortureSize.
		ResetCard();

		eCardCmd = _eCardCmd;

		dataPlayerRoomComponent = pData;

		CC.RoomComponentData data = BData.GetRoomComponentData(pData.eKey);

		txtName.text = data.strName;
		textType.text = BData.GetStrings("ui_room_component");
		txtDesc.color = Color.white;
		txtDesc.text = GC.GetRoomComponentDesc(data.eKey, pData.fValue);

		imgCompose.gameObject.SetActive(true);
		imgCompose.sprite = data.icon;
		imgCompose.rectTransform.sizeDelta = GC.vTortureSize;

		if (bTooltip)
			strTooltip = data.strDesc;

		gameObject.SetActive(true);
	}

	/// <summary>
	/// Level-up choice card. Both name and description come from BData.GetLevelUp for the same key.
	/// </summary>
	public void InitLevelUpKey(CC.CardCmd _eCardCmd, CC.LevelUpKey eKey)
	{
		ResetCard();

		eCardCmd = _eCardCmd;

		eLevelUpKey =eKey;
		txtName.text = BData.GetLevelUp(eKey).strName;
		txtName.color = Color.white;

		textType.text = BData.GetStrings("UI0132");
		txtDesc.text = BData.GetLevelUp(eKey).strDesc;

		gameObject.SetActive(true);
	}

	/// <summary>
	/// Picks the display name by equipment sID range. Below 1000 it uses the item's own name. From
	/// 1000 to 1999 it puts unit (sID-1000) into the "ui_monster_equip" template at [V1]. From 2000
	/// to 2999 it nests the "ui_fallen" template around unit (sID-2000+10000), so 2005 uses unit
	/// 10005. At 3000 and above txtName keeps its earlier text.
	/// </summary>
	private void SetEquipmentStatNewText(CC.EquipmentData data, List<CC.SkillKey> listSkill = null)
	{
		if (1000 > data.sID)
		{
			txtName.text = data.strName;
		}
		else if (1000 <= data.sID && data.sID < 2000)
		{
			txtName.text = BData.GetStrings("ui_monster_equip").Replace("[V1]", BData.GetUnit((short)(data.sID - 1000)).strName);
		}
		else if (2000 <= data.sID && data.sID < 3000)
		{
			txtName.text = BData.GetStrings("ui_monster_equip").Replace("[V1]", BData.GetStrings("ui_fallen").Replace("[V1]", BData.GetUnit((short)(data.sID - 2000 + 10000)).strName));
		} 

		goNewStat.SetActive(true);
		// All three stats use the same GC.ConvertNumber arguments, so they are formatted alike.
		textNewHP.text = GC.ConvertNumber(data.fHP, false, 10000, false, 10000000);
		textNewAtk.text =GC.ConvertNumber(data.fAttack, false, 10000, false, 10000000);
		textNewDef.text = GC.ConvertNumber(data.fDefence, false, 10000, false, 10000000);

		// The skill header text appears only when there is at least one skill. Its width is then
		// resized to the text's preferred width.
		textNewSkillName.text = (listSkill != null && listSkill.Count > 0) ? BData.GetStrings("UI0001") : string.Empty;
		textNewSkillName.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textNewSkillName.preferredWidth); // 스킬텍스트 사이즈 조정
		textNewSkillDesc.text = string.Empty;

		// The tooltip is rebuilt here and holds only the skill keys.
		strTooltip = string.Empty;
		if (listSkill != null)
		{
			for (int i = 0; i < listSkill.Count; i++)
			{
				// Each skill is shown as its truncated name plus "(grade)". A newline separates
				// entries, with none after the last one.
				textNewSkillDesc.text += GC.Truncate(BData.GetSkill(listSkill[i]).strName, GC.nMaxSkillNameLenght) + "(" + GC.GetSkillGrade(BData.GetSkill(listSkill[i]).nGrade) + ")" + (i != listSkill.Count-1 ? "\n" : string.Empty) ;
				strTooltip += "SkillKey" + listSkill[i].ToString() + ",";
			}
		}
	}

	/// <summary>
	/// Two-column layout: labels go in textMonDescL and values in textMonDescR. Each skill adds a
	/// label line on the left and a name line on the right, so the rows stay aligned. Unlike the
	/// New variant, it appends to strTooltip without clearing it.
	/// </summary>
	private void SetEquipmentStatOldText(CC.EquipmentData data, List<CC.SkillKey> listSkill = null)
	{
		if (1000 > data.sID)
		{
			txtName.text = data.strName;
		}
		else if (1000 <= data.sID && data.sID < 2000)
		{
			txtName.text = BData.GetStrings("ui_monster_equip").Replace("[V1]", BData.GetUnit((short)(data.sID - 1000)).strName);
		}
		else if (2000 <= data.sID && data.sID < 3000)
		{
			txtName.text = BData.GetStrings("ui_monster_equip").Replace("[V1]", BData.GetStrings("ui_fallen").Replace("[V1]", BData.GetUnit((short)(data.sID - 2000 + 10000)).strName));
		}


		textMonDescL.gameObject.SetActive(true);
		textMonDescR.gameObject.SetActive(true);

		textMonDescL.text = BData.GetStrings("UI0096") + "\n" + BData.GetStrings("UI0094") + "\n" + BData.GetStrings("UI0095");
		textMonDescR.text = data.fHP.ToString("N0") + "\n" + data.fAttack.ToString("N0") + "\n" + data.fDefence.ToString("N0");

		if (listSkill != null)
		{
			for (int i = 0; i < listSkill.Count; i++)
			{
				textMonDescL.text += "\n" + BData.GetStrings("UI0001");
				textMonDescR.text += "\n" + BData.GetSkill(listSkill[i]).strName+ "(" + GC.GetSkillGrade(BData.GetSkill(listSkill[i]).nGrade) +")";
				strTooltip += "SkillKey" + listSkill[i].ToString() + ",";
			}
		}
	}

	/// <summary>
	/// Card for a piece of the player's equipment. Name, stats and skills come from the static
	/// EquipmentData and the skill list comes from the player's copy.
	/// </summary>
	public void InitEquipmentCard(CC.CardCmd _eCardCmd, CC.PlayerEquipmentData _dataEquipment)
	{
		ResetCard();

		txtDesc.gameObject.SetActive(false);

		eCardCmd = _eCardCmd;
		dataPlayerEquipment = _dataEquipment;

		CC.EquipmentData data = BData.GetEquipment(_dataEquipment.sID);

		if (goNewStat == null)
			SetEquipmentStatOldText(data, dataPlayerEquipment.listSkill);
		else
			SetEquipmentStatNewText(data, dataPlayerEquipment.listSkill);

		textType.text = BData.GetStrings("UI0156");

		imgEquipment.gameObject.SetActive(true);
		imgEquipment.sprite = data.sprite;

		RefreshGradeStar(data.byGrade);

		gameObject.SetActive(true);
	}

	/// <summary>
	/// Rebirth-store unlock for equipment. The store entry's fValue is cast to short and used as
	/// the equipment sID.
	/// </summary>
	public void InitUnlockEquipment(CC.CardCmd _eCardCmd, CC.ValueKey eKey)
	{
		ResetCard();

		eCardCmd = _eCardCmd;
		eUnlockEquipment = eKey;

		CC.RebirthStoreData dataRebirth = BData.GetRebirthStore(eKey);

		CC.EquipmentData data = BData.GetEquipment((short)dataRebirth.fValue);

		// The stat helpers called next overwrite this name for sIDs below 3000, so the
		// rebirth-store name stays only for higher IDs.
		txtName.text = GC.GetRebirthStoreName(eKey);
		txtDesc.gameObject.SetActive(false);

		if (goNewStat == null)
			SetEquipmentStatOldText(data, data.listSkill);
		else
			SetEquipmentStatNewText(data, data.listSkill);

		RefreshGradeStar(data.byGrade);

		textType.text = BData.GetStrings("UI0156") + " " + BData.GetStrings("UI0130");

		imgEquipment.gameObject.SetActive(true);
		imgEquipment.sprite = data.sprite;

		gameObject.SetActive(true);
	}

	/// <summary>
	/// 단순 표기 타입 카드
	/// </summary>
	public void InitSimpleCard(CC.CardCmd _eCardCmd, string strName, string strType, string strDesc, Sprite spIcon, Vector2 vIconSize, float fResize = 1f, object _objValue = null, TextAnchor taDesc = TextAnchor.MiddleCenter)
	{
		// Generic card: the caller supplies every text and the icon. _objValue is kept for the
		// click handlers that forward objSimpleValue.
		ResetCard(fResize);

		eCardCmd = _eCardCmd;
		objSimpleValue = _objValue;
		txtName.text = strName;            
		txtDesc.text = strDesc;
		// The alignment is not restored by ResetCard, so the next card keeps this alignment unless
		// it sets its own.
		txtDesc.alignment = taDesc;

		textType.text = strType;
		imgCompose.sprite = spIcon;
		imgCompose.rectTransform.sizeDelta = vIconSize;
		imgCompose.gameObject.SetActive(true);
		gameObject.SetActive(true);
	}

	/// <summary>
	/// World card. Name and icon come from BData.GetWorld, and the description comes from
	/// GC.GetWorldDesc.
	/// </summary>
	public void InitWorldCard(CC.CardCmd _eCardCmd, CC.WorldKey eWorld)
	{
		ResetCard();
		eCardCmd = _eCardCmd;
		txtName.text = BData.GetWorld(eWorld).strName;
		txtDesc.text = GC.GetWorldDesc(eWorld);
		textType.text = BData.GetStrings("ui_world");
		imgRebirthStoreIcon.gameObject.SetActive(true);
		imgRebirthStoreIcon.sprite = BData.GetWorld(eWorld).icon;

		gameObject.SetActive(true);
	}

	/// <summary>
	/// Event card. Its text comes from the rebirth-store entry and its sprite comes from the event
	/// data.
	/// </summary>
	public void InitEventCard(CC.CardCmd _eCardCmd, CC.RebirthStoreData data, CC.EventKey eEvent)
	{
		ResetCard(); 
		eCardCmd = _eCardCmd;
		txtName.text = GC.GetRebirthStoreName(data.eKey);
		txtDesc.text = GC.GetRebirthStoreDesc(data.eKey);
		textType.text = BData.GetStrings("UI0113");
		imgRebirthStoreIcon.gameObject.SetActive(true);
		imgRebirthStoreIcon.sprite = BData.GetEvent(eEvent).sprite;

		gameObject.SetActive(true);
	}

	public void InitAbilityCard(CC.CardCmd _eCardCmd, CC.RebirthStoreData data)
	{
		ResetCard();

		eCardCmd = _eCardCmd;

		txtName.text = GC.GetRebirthStoreName(data.eKey);
		txtDesc.text = GC.GetRebirthStoreDesc(data.eKey);
		textType.text = BData.GetStrings("UI0213") + " " + BData.GetStrings("UI0130");
		imgRebirthStoreIcon.gameObject.SetActive(true);
		imgRebirthStoreIcon.sprite = data.icon;

		// These two subcategories enlarge the icon to 1.8. ResetCard puts the scale back to 1 for
		// the next card.
		if (data.eSubCategory == CC.RebirthStoreCategory.eWakeMW || data.eSubCategory == CC.RebirthStoreCategory.eUnlockSkin)
			imgRebirthStoreIcon.rectTransform.localScale = new Vector2(1.8f, 1.8f);

		gameObject.SetActive(true);
	}

	public void InitFunctionCard(CC.CardCmd _eCardCmd, CC.RebirthStoreData data)
	{
		ResetCard();

		eCardCmd = _eCardCmd;

		txtName.text = GC.GetRebirthStoreName(data.eKey);
		txtDesc.text = GC.GetRebirthStoreDesc(data.eKey);
		textType.text = BData.GetStrings("UI0214") + " " + BData.GetStrings("UI0130");
		imgRebirthStoreIcon.gameObject.SetActive(true);
		imgRebirthStoreIcon.sprite = data.icon;

		gameObject.SetActive(true);
	}

	/// <summary>
	/// Book card. With bRate set and the book owned, the description gets a "(now &gt; next)"
	/// read-progress line.
	/// </summary>
	public void InitBookCard(CC.CardCmd _eCardCmd, CC.BookKey eKey, bool bRate = false)
	{
		ResetCard();

		var bookData = BData.GetBook(eKey);
		strTooltip = bookData.strDesc;
		eCardCmd = _eCardCmd;
		eBookKey = eKey;
		txtName.text = GC.GetBookName(eKey, false);
		textType.text = BData.GetStrings("ui_book");
		imgBattleReward.sprite = bookData.icon;
		txtDesc.text = GC.GetBookDesc(eKey);

		if(bRate && GC.current.dictBook.ContainsKey(eKey))
		{
			var pData = GC.GetPlayerBook(eKey);
			// Each read is worth 1/max of the progress, and after the next read it is capped at
			// 100%. For example, a maximum of 4 and 1 read gives "(25% > 50%)". A fully read book
			// shows "(100% > …)" with the end value capped at 100%.
			float fOne = 1.0f / BData.GetMaxBookReadCnt(bookData.eKey, pData.nReadClearCnt);
			float fStart = pData.isAllRead ? 1f : (float)pData.nTotalReadCnt * fOne;
			float fEnd = (float)(pData.nTotalReadCnt + 1) * fOne;
			fEnd = Mathf.Min(1f, fEnd);
			string strRate = "(" + fStart.ToString("P0") + " > " + fEnd.ToString("P0") + ")";
			txtDesc.text += "\n" + strRate;
		}

		imgBattleReward.gameObject.SetActive(true);
		gameObject.SetActive(true);
	}

	//실제로 카드를 바꿔주는 메서드
	void RefreshRelic(CC.RelicKey eID, bool bTooltip = false)
	{
		// Fills name, description, sprite and stars from the relic data. The type label is chosen
		// by grade 0 to 5, and other grades leave textType unchanged.
		var data = BData.GetRelic(eID);

		eRelicKey = eID;
		txtName.text = data.strName;
		txtDesc.color = Color.white;
		txtDesc.text = GC.GetRelicDesc(data.eKey);
		imgRelic.gameObject.SetActive(true);
		imgRelic.sprite = data.sprite;

		RefreshGradeStar(BData.GetRelic(eID).byGrade);
		switch (data.byGrade)
		{
			case 0:
				textType.text = BData.GetStrings("UI0033");
				break;
			case 1:
				textType.text = BData.GetStrings("UI0104");
				break;
			case 2:
				textType.text = BData.GetStrings("UI0032");
				break;
			case 3:
				textType.text = BData.GetStrings("UI0031");
				break;
			case 4:
				textType.text = BData.GetStrings("UI0029");
				break;
			case 5:
				textType.text = BData.GetStrings("UI0030");
				break;
		}
		// The tooltip is only a relic marker, which GC.SetTooltip reads.
		if (bTooltip)
			strTooltip = "[RelicKey" + eRelicKey.ToString() + "]";
		
	}

	/// <summary>
	/// Main unit renderer. It snapshots the unit into fields, picks the sprite, builds the name
	/// with the upgrade level, the level and exp label and the stats, and then rebuilds the
	/// tooltip. OnUnClick, the upgrade preview and the compare methods call it again on a card that
	/// is already set up.
	/// </summary>
	public void RefreshMonDesc(bool bTryUpgrade = false, List<CC.PlayerEquipmentData> listTempEquipment = null,
		bool bCompare = false, double nGrowLv = 0, double nGrowHP = 0, double nGrowAtk = 0, double nGrowDef = 0, float fFixExp = -1, bool bBatchIcon = true, 
		List<CC.SkillKey> listTempSkill = null, int nUpgrade = 0, CC.BattleStat dataFixBattleStat = null, List<CC.SkillKey> listAddSkill = null, bool bSkin = true, 
		FilterMgr mgrFilter = null)
	{
		isMW = false;
		// Empty level-up table for when there is no unit data. When a unit is present it is
		// replaced by the unit's own dictLevelUp.
		var dicLevelUp = new Dictionary<CC.LevelUpKey, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt>();

		long battleAreaUid = 0L;
		if (dataPlayerMonster != null)
		{
			uUnitID = dataPlayerMonster.uID;
			sUnitID = dataPlayerMonster.sID;
			nUnitLv = dataPlayerMonster.nLevel;
			bUnitUpgrade = dataPlayerMonster.bUpgrade;
			// With a unit present, the nUpgrade argument is overwritten by the unit's own value.
			// Only calls without unit data keep the value passed in.
			nUpgrade = dataPlayerMonster.nUpgrade;
			listUnitEquipment = dataPlayerMonster.listNewEquipment;
			listUnitSkill = dataPlayerMonster.listSkill;
			dicLevelUp = dataPlayerMonster.dictLevelUp;
			byUnitGrade = dataPlayerMonster.byGrade;
			eUnitSkin = dataPlayerMonster.eSkinKey;
			isMW = BData.GetUnit(dataPlayerMonster.sID).eUnitType == CC.UnitType.eMawang;

			if (mwLabel != null)
				mwLabel.gameObject.SetActive(isMW && eCardCmd != CC.CardCmd.eRebirthStoreDetail);
			if(isMW && eCardCmd != CC.CardCmd.eRebirthStoreDetail)
			{
				imgCardFrame.color = new Color(1f, 0f, 0.23f);
			}

			battleAreaUid = dataPlayerMonster.uBattleAreaUID;
			// The state icon shows when the unit is deployed (uBattleAreaUID > 0) and is not isMW,
			// or when it is being tortured, and only if bBatchIcon allows it. For example, a
			// deployed isMW unit that is not tortured shows no icon.
			bool bShowDdmon = bBatchIcon && ((dataPlayerMonster.uBattleAreaUID > 0 && !isMW) || dataPlayerMonster.isTorture);
			Sprite sp = dataPlayerMonster.isTorture ? ResourceMgr.GetEtcSprite("ddtorture") : ResourceMgr.GetEtcSprite("ddmon");
			imgMonBatchState.gameObject.SetActive(bShowDdmon);
			imgMonBatchState.sprite = sp;
		}

		// A temporary skill list replaces the snapshot, so the stats, the skill text and
		// CalcBaseStat all use it.
		if (listTempSkill != null)
			listUnitSkill = listTempSkill;

		var unit = BData.GetUnit(sUnitID);

		// The description Text is disabled because unit cards show stats in its place. ResetCard
		// enables it again.
		if (txtDesc.enabled)
			txtDesc.enabled = false;
		rtRoomBG.gameObject.SetActive(false);
		imgMon.gameObject.SetActive(true);

		// Non-isMW units, and isMW units with no skin or a mismatched skin, use GC.GetUnitSkin
		// when bSkin is set and fall back to the base idle sprite. Only a matching isMW skin uses
		// the skin data sprite.
		if (isMW == false || eUnitSkin == CC.UnitSkinKey.eNone || !GC.IsSkinMatch(eUnitSkin, sUnitID))
		{
			CC.UnitData dataSkin = null;
			if(bSkin)
			{
				dataSkin = GC.GetUnitSkin(unit.sID);
			}
			imgMon.sprite = dataSkin != null ? dataSkin.imgIdle : unit.imgIdle;
		}
		else
		{
			imgMon.sprite = BData.GetUnitSkinData(eUnitSkin).imgIdle;
		}

		// The badge uses the first equipment's sprite. Nothing here hides it when the list is
		// empty, so a card refreshed without ResetCard keeps its earlier state.
		if (listUnitEquipment.Count > 0)
		{
			imgMonEquipment.sprite = BData.GetEquipment(listUnitEquipment[0].sID).sprite;
			imgMonEquipment.gameObject.SetActive(true);
		}

		RefreshGradeStar(byUnitGrade);

		// Previewing an upgrade on a unit that is already upgraded adds one level. For example,
		// nUpgrade 2 with both flags set shows "+3". Previewing on a unit that is not upgraded
		// keeps the count, and 0 shows no suffix.
		int nLocalAdd = 0;
		if (bTryUpgrade && bUnitUpgrade)
			nLocalAdd = 1;

		int nTempUpgradeLevel = nUpgrade + nLocalAdd;

		if (bTryUpgrade || bUnitUpgrade)
		{
			// The "[1]" placeholder in the upgrade template takes the unit's name. The purple
			// colour marks upgraded or previewed units.
			txtName.text = BData.GetStrings("UI0098").Replace("[1]", unit.strName) + (nTempUpgradeLevel > 0 ? " +" + nTempUpgradeLevel : string.Empty);
			txtName.color = new Color(0.75f, 0.06f, 1f);
		}
		else
		{
			txtName.text = unit.strName;
			txtName.color = Color.white;
		}
		if (isMW)
		{
			textType.text = BData.GetStrings("UI0014");
		}
		else if (unit.isHero)
		{
			textType.text = BData.GetStrings("UI0103");
		}
		else
		{
			textType.text = BData.GetStrings("UI0012");
		}

		// Levels are stored 0-based and shown 1-based, so nUnitLv 4 reads "Lv.5". In compare mode
		// the level delta is added with the same colour rules as the stat deltas.
		textType.text += " Lv." + (nUnitLv+ 1) + (bCompare ? (nGrowLv > 0 ? "<color='#00ff00'>" + " (▲" + nGrowLv : nGrowLv < 0 ? "<color='red'>" + " (▼" + Math.Abs(nGrowLv) : "<color='gray'>" + " (-") + ")</color>" : string.Empty);

		// nUnitLv 99998 shows "Max" instead of an exp ratio.
		if (nUnitLv == 99998)
			textType.text  += "(" + (bCompare ? "<color='#00ff00'>" + "Max" + "</color>" : "Max") + ")";
		else
			textType.text += "(" + (bCompare ? "<color='#00ff00'>" + fFixExp.ToString("P1") + "</color>" : ((double)dataPlayerMonster.nNewExp / (double)GC.CalcNeedExpMonster(nUnitLv, byUnitGrade)).ToString("P1")) +")";

		// A caller-supplied stat block skips CalcBaseStat. The isMW compose preview passes the
		// before stats so that the deltas it also passes show the result.
		CC.BattleStat dataBattle = dataFixBattleStat;
		// 내부에서 변신레벨을 따로 저장하기 때문에 이렇게 따로 직접 구해줌
		if (dataBattle == null)
		{
			dataBattle = GC.CalcBaseStat(unit.sID, bUnitUpgrade || bTryUpgrade, nTempUpgradeLevel, unit.isHero, isMW, nUnitLv, byUnitGrade, listUnitSkill, dicLevelUp, listUnitEquipment, battleAreaUid);
		}

		if (goNewStat == null)
			SetUnitStatOldText(unit.isHero, dataBattle.fCalcHP, dataBattle.fCalcAtk, dataBattle.fCalcDef
			, listUnitSkill, listTempEquipment, nGrowHP, nGrowAtk, nGrowDef, bCompare, bTryUpgrade);
		else
			SetUnitStatNewText(unit.isHero, dataBattle.fCalcHP, dataBattle.fCalcAtk, dataBattle.fCalcDef
			, listUnitSkill, listTempEquipment, nGrowHP, nGrowAtk, nGrowDef, bCompare, bTryUpgrade, false, listAddSkill, mgrFilter);

		// Must run after textType is final, because the tooltip's level segment is textType.text
		// copied whole, colour tags included.
		SetUnitTooltip(textType.text, dataBattle.fCalcHP, dataBattle.fCalcAtk, dataBattle.fCalcDef,
			dataPlayerMonster.listSkill, nGrowHP, nGrowAtk, nGrowDef, BData.GetUnit(unit.sID).bInherit, listAddSkill);
	}

	/// <summary>
	/// New stat layout. Hero units show "?" unless bHeroStat is set. Otherwise each value includes
	/// the equipment-swap difference and, in compare mode, the growth delta. A skill list follows,
	/// highlighting filter matches and appending newly gained skills in green.
	/// </summary>
	private void SetUnitStatNewText(bool bHero, double fCalcHP, double fCalcAtk, double fCalcDef,
		List<CC.SkillKey> listSkill, List<CC.PlayerEquipmentData> listTempEquipment, double nGrowHP, double nGrowAtk, double nGrowDef, bool bCompare, bool bUpg, bool bHeroStat = false, List<CC.SkillKey> listAddSkill = null, FilterMgr mgrFilter = null)
	{
		goNewStat.SetActive(true);
		textNewSkillDesc.text = string.Empty;
		if (bHero && bHeroStat == false)
		{
			textNewHP.text = "?";
			textNewAtk.text = "?";
			textNewDef.text = "?";

			if (textNewSkillName != null)
				textNewSkillName.text = string.Empty;
		}
		else
		{
			// The difference is candidate first equipment minus current first equipment. A missing
			// current item counts as 0. For example, current HP 100 and candidate 150 give +50.
			float fTempEqHp = listTempEquipment != null && listTempEquipment.Count > 0 ? BData.GetEquipment(listTempEquipment[0].sID).fHP - ((listUnitEquipment != null && listUnitEquipment.Count > 0) ? BData.GetEquipment(listUnitEquipment[0].sID).fHP : 0) : 0;
			float fTempEqAtk = listTempEquipment != null && listTempEquipment.Count > 0 ? BData.GetEquipment(listTempEquipment[0].sID).fAttack - ((listUnitEquipment != null && listUnitEquipment.Count > 0) ? BData.GetEquipment(listUnitEquipment[0].sID).fAttack : 0) : 0;
			float fTempEqDef = listTempEquipment != null && listTempEquipment.Count > 0 ? BData.GetEquipment(listTempEquipment[0].sID).fDefence - ((listUnitEquipment != null && listUnitEquipment.Count > 0) ? BData.GetEquipment(listUnitEquipment[0].sID).fDefence : 0) : 0;
			// For example, fCalcHP 1000 with a +50 equipment difference and no compare gives the
			// value 1050 before ConvertNumber formats it.
			string strHp = GC.ConvertNumber(fCalcHP + (listTempEquipment != null ? fTempEqHp : 0) + (bCompare ? nGrowHP : 0), false, 10000, false, 10000000);
			string strAtk = GC.ConvertNumber(fCalcAtk + (listTempEquipment != null ? fTempEqAtk : 0) + (bCompare ? nGrowAtk : 0), false, 10000, false, 10000000);
			string strDef = GC.ConvertNumber(fCalcDef + (listTempEquipment != null ? fTempEqDef : 0) + (bCompare ? nGrowDef : 0), false, 10000, false, 10000000);

			// The equipment-swap colouring wins over compare colouring. Only when no candidate
			// list is passed do the growth deltas pick the colour.
			if (listTempEquipment != null)
			{
				textNewHP.text = (fTempEqHp > 0 ? "<color='#00ff00'>" + "▲" + strHp : fTempEqHp < 0 ? "<color='red'>" + "▼" + strHp : "<color='gray'>" + strHp) + "</color>";
				textNewAtk.text = (fTempEqAtk > 0 ? "<color='#00ff00'>" + "▲" + strAtk : fTempEqAtk < 0 ? "<color='red'>" + "▼" + strAtk : "<color='gray'>" + strAtk) + "</color>";
				textNewDef.text = (fTempEqDef > 0 ? "<color='#00ff00'>" + "▲" + strDef : fTempEqDef < 0 ? "<color='red'>" + "▼" + strDef : "<color='gray'>" + strDef) + "</color>";
			}
			else if (bCompare)
			{
				textNewHP.text = (nGrowHP > 0 ? "<color='#00ff00'>" + "▲" + strHp : nGrowHP < 0 ? "<color='red'>" + "▼" + strHp : "<color='gray'>" + strHp) + "</color>";
				textNewAtk.text = (nGrowAtk > 0 ? "<color='#00ff00'>" + "▲" + strAtk : nGrowAtk < 0 ? "<color='red'>" + "▼" + strAtk : "<color='gray'>" + strAtk) + "</color>";
				textNewDef.text = (nGrowDef > 0 ? "<color='#00ff00'>" + "▲" + strDef : nGrowDef < 0 ? "<color='red'>" + "▼" + strDef : "<color='gray'>" + strDef) + "</color>";
			}
			else
			{
				textNewHP.text = strHp;
				textNewAtk.text = strAtk;
				textNewDef.text = strDef;
			}

			// An upgraded or previewed unit wraps each value in one more green tag, outside any
			// tag set just above.
			if (bUpg || bUnitUpgrade)
			{
				textNewHP.text = "<color='#00ff00'>" + textNewHP.text + "</color>";
				textNewAtk.text = "<color='#00ff00'>" + textNewAtk.text + "</color>";
				textNewDef.text = "<color='#00ff00'>" + textNewDef.text + "</color>";
			}
		}

		textNewSkillName.text = textNewSkillName != null && listSkill.Count > 0 ? BData.GetStrings("UI0001") : string.Empty;
		textNewSkillName.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textNewSkillName.preferredWidth); // 스킬텍스트 사이즈 조정

		for (int i = 0; i < listSkill.Count; i++)
		{
			string strSkillName = GC.Truncate(BData.GetSkill(listSkill[i]).strName, GC.nMaxSkillNameLenght) + "(" + GC.GetSkillGrade(BData.GetSkill(listSkill[i]).nGrade) + ")" + (i != listSkill.Count - 1 ? "\n" : string.Empty);

			// Skills present in the filter's listSelectSkill are coloured, so the searched skills
			// stand out.
			if (mgrFilter != null)
				if (mgrFilter.listSelectSkill.Contains(listSkill[i]))
					strSkillName = "<color='#00e12d'>" + strSkillName + "</color>";

			textNewSkillDesc.text += strSkillName;
		}

		// Newly gained skills show only in compare mode. They start on a new line after the
		// existing skills and are each coloured green.
		if (bCompare && listAddSkill != null)
		{
			textNewSkillDesc.text += listAddSkill.Count > 0 ? "\n" : string.Empty;
			for (int i = 0; i < listAddSkill.Count; i++)
			{
				textNewSkillDesc.text += "<color='#00ff00'>" + GC.Truncate(BData.GetSkill(listAddSkill[i]).strName, GC.nMaxSkillNameLenght) + "(" + GC.GetSkillGrade(BData.GetSkill(listAddSkill[i]).nGrade) + ")" + (i != listAddSkill.Count - 1 ? "\n" : string.Empty) + "</color>";
			}
		}

		if (textNewSkillDesc != null) // 자리수 띄움
			textNewSkillDesc.lineSpacing = 1.3f;

		// All three stat texts take the smallest of their three font sizes so they line up. For
		// example, sizes 24, 22 and 26 all become 22.
		int nFontSize = textNewHP.fontSize;
		nFontSize = nFontSize > textNewAtk.fontSize ? textNewAtk.fontSize : nFontSize;
		nFontSize = nFontSize > textNewDef.fontSize ? textNewDef.fontSize : nFontSize;
		textNewHP.fontSize = nFontSize;
		textNewAtk.fontSize = nFontSize;
		textNewDef.fontSize = nFontSize;
	}

	/// <summary>
	/// Old two-column stat layout. The right column shows the base value, then an equipment-swap
	/// delta in parentheses when a candidate list is passed, then a compare delta. The base value
	/// itself is not adjusted.
	/// </summary>
	private void SetUnitStatOldText(bool bHero, double fCalcHP, double fCalcAtk, double fCalcDef,
		List<CC.SkillKey> listSkill, List<CC.PlayerEquipmentData> listTempEquipment, double nGrowHP, double nGrowAtk, double nGrowDef, bool bCompare, bool bUpg, bool bHeroStat = false)
	{
		textMonDescL.gameObject.SetActive(true);
		textMonDescR.gameObject.SetActive(true);

		textMonDescL.text = BData.GetStrings("UI0096") + "\n" + BData.GetStrings("UI0094") + "\n" + BData.GetStrings("UI0095");

		// Same difference rule as the New layout: candidate first equipment minus current first
		// equipment, with a missing item counted as 0.
		float fTempEqHp = (listTempEquipment != null && listTempEquipment.Count > 0) ? BData.GetEquipment(listTempEquipment[0].sID).fHP - ((listUnitEquipment != null && listUnitEquipment.Count > 0) ? BData.GetEquipment(listUnitEquipment[0].sID).fHP : 0) : 0;
		float fTempEqAtk = (listTempEquipment != null && listTempEquipment.Count > 0) ? BData.GetEquipment(listTempEquipment[0].sID).fAttack - ((listUnitEquipment != null && listUnitEquipment.Count > 0) ? BData.GetEquipment(listUnitEquipment[0].sID).fAttack : 0) : 0;
		float fTempEqDef = (listTempEquipment != null && listTempEquipment.Count > 0) ? BData.GetEquipment(listTempEquipment[0].sID).fDefence - ((listUnitEquipment != null && listUnitEquipment.Count > 0) ? BData.GetEquipment(listUnitEquipment[0].sID).fDefence : 0) : 0;
		if (bHero && bHeroStat == false)
		{
			textMonDescR.text = "?" + "\n" + "?" + "\n" + "?" ;
		}
		else
		{
			// For example, HP 1000 with a +50 swap and a zero compare delta shows "1,000" then a
			// green " (▲50)" then a gray " (-)". The swap delta is written without N0 formatting.
			textMonDescR.text = fCalcHP.ToString("N0") + (listTempEquipment != null ? (fTempEqHp > 0 ? "<color='#00ff00'>" + " (▲" + fTempEqHp : fTempEqHp < 0 ? "<color='red'>" + " (▼" + Mathf.Abs(fTempEqHp) : "<color='gray'>" + " (-") + ")</color>" : string.Empty)
				+ (bCompare ? (nGrowHP > 0 ? "<color='#00ff00'>" + " (▲" + nGrowHP : nGrowHP < 0 ? "<color='red'>" + " (▼" + Math.Abs(nGrowHP) : "<color='gray'>" + " (-") + ")</color>" : string.Empty) + "\n"
				+ fCalcAtk.ToString("N0") + (listTempEquipment != null ? (fTempEqAtk > 0 ? "<color='#00ff00'>" + " (▲" + fTempEqAtk : fTempEqAtk < 0 ? "<color='red'>" + " (▼" + Mathf.Abs(fTempEqAtk) : "<color='gray'>" + " (-") + ")</color>" : string.Empty) 
					+ (bCompare ? (nGrowAtk > 0 ? "<color='#00ff00'>" + " (▲" + nGrowAtk : nGrowAtk < 0 ? "<color='red'>" + " (▼" + Math.Abs(nGrowAtk) : "<color='gray'>" + " (-") + ")</color>" : string.Empty) + "\n" 
				+ fCalcDef.ToString("N0") + (listTempEquipment != null ? (fTempEqDef > 0 ? "<color='#00ff00'>" + " (▲" + fTempEqDef : fTempEqDef < 0 ? "<color='red'>" + " (▼" + Mathf.Abs(fTempEqDef) : "<color='gray'>" + " (-") + ")</color>" : string.Empty)
				+ (bCompare ? (nGrowDef > 0 ? "<color='#00ff00'>" + " (▲" + nGrowDef : nGrowDef < 0 ? "<color='red'>" + " (▼" + Math.Abs(nGrowDef) : "<color='gray'>" + " (-") + ")</color>" : string.Empty);

			if (bUpg || bUnitUpgrade)
			{
				textMonDescR.text = "<color='#00ff00'>" + textMonDescR.text + "</color>";
			}

			// Skill rows are added only in the branch where stats are shown, so hero cards with
			// hidden stats list no skills here.
			for (int i = 0; i < listSkill.Count; i++)
			{
				textMonDescL.text += "\n" + BData.GetStrings("UI0001");
				textMonDescR.text += "\n" + BData.GetSkill(listSkill[i]).strName + "(" + GC.GetSkillGrade(BData.GetSkill(listSkill[i]).nGrade) + ")";
			}
		}
	}

	// 방 정보 나타내기
	private void RefreshRoomDesc(CC.RoomKey eID, int nLv = 0, bool bOriUpgrade = false, bool bTryUpgrade = false, bool bCompare = false, int nGrowLv = 0, float fFixExp = 0f, int nUpgrade = 0, CC.PlayerRoomComponentData dataRoomComponent = null)
	{
		// Room renderer. It shows the component badge, stars, name with upgrade template and "+n",
		// level, exp or Max, and a description. When the area is deployed, the description is
		// simulated on a copied area so the increased values can be marked.
		imgDescBg.gameObject.SetActive(true);
		txtDesc.gameObject.SetActive(true);

		rtRoomBG.gameObject.SetActive(true);

		if (imgMonEquipment != null)
		{
			if (dataRoomComponent != null && dataRoomComponent.eKey != CC.RoomComponentKey.eNone)
			{
				imgMonEquipment.sprite = BData.GetRoomComponentData(dataRoomComponent.eKey).icon;
				strEquipTooltip = "PlayerRoomComponent'" + dataPlayerArea.uID + "'";
				imgMonEquipment.gameObject.SetActive(true);
			}
			else
				imgMonEquipment.gameObject.SetActive(false);
		}
			

		RefreshGradeStar(BData.GetRoom(eID).byGrade);

		txtName.text = BData.GetRoom(eID).strName;
		txtName.color = Color.white;

		textType.text = GC.GetRoomTypeText(eID);
		// Upgrade count to show. Like units, a preview on an already upgraded room adds one.
		int temp = nUpgrade;

		if (bOriUpgrade && bTryUpgrade)
			++temp;

		bool bUpg = bOriUpgrade || bTryUpgrade;
		if (bUpg)
		{
			// The "[1]" placeholder takes the room name, and the green colour marks upgraded or
			// previewed rooms.
			txtName.text = BData.GetStrings("UI0099").Replace("[1]", BData.GetRoom(eID).strName);
			txtName.color = Color.green;
		}
		// The "+n" suffix is added whenever the count is positive, even if the name did not use
		// the upgrade template.
		if (temp > 0)
		{
			txtName.text += " +" + temp.ToString();
		}

		textType.text += " Lv." + (nLv + 1); 

		if (bCompare)
		{
			textType.text += bCompare ? (nGrowLv > 0 ? "<color='#00ff00'>" + " (▲" + nGrowLv : nGrowLv < 0 ? "<color='red'>" + " (▼" + Mathf.Abs(nGrowLv) : "<color='gray'>" + " (-") + ")</color>" : string.Empty;
		}

		// nLv 99998 shows "Max" instead of an exp ratio.
		if (nLv == 99998)
			textType.text += "(" + (bCompare ? "<color='#00ff00'>" + "Max" + "</color>" : "Max") + ")";
		else
		{
			var needExp = GC.CalcNeedExpRoom(dataPlayerArea.eRoomID, nLv);
			// The ratio is shown only when both the needed exp and the current exp are positive.
			// Otherwise it reads "0.0%", which also avoids dividing by a zero need.
			textType.text += "(" + (bCompare ? "<color='#00ff00'>" + fFixExp.ToString("P1") + "</color>" : needExp > 0 && dataPlayerArea.nNewExp > 0 ? (dataPlayerArea.nNewExp / needExp).ToString("P1") : 0.ToString("P1")) + ")";
		}

		// Used only when the area's battle data exists and still holds the same room. The copy
		// keeps dataPlayerArea unchanged while the level and upgrade are raised for the
		// simulation.
		var battleArea = GC.GetBattleAreaData(dataPlayerArea.uID);
		if (battleArea != null && battleArea.eRoomID == dataPlayerArea.eRoomID)
		{
			var areaData = dataPlayerArea.copy;
			areaData.nLevel += nGrowLv;
			areaData.nUpgrade = temp;
			var tempArea = GC.UpgradeBattleArea(battleArea, areaData);

			// Each flag is true only when the simulated value is strictly higher, so
			// GC.GetRoomDesc can mark just the values that grow. bNeedSplit uses the same test as
			// bValue2Inc.
			bool bValue1Inc = tempArea.fValue1 - battleArea.fValue1 > 0;
			bool bValue2Inc = tempArea.fValue2 - battleArea.fValue2 > 0;
			bool bDamageInc = tempArea.fDamage - battleArea.fDamage > 0;
			bool bNeedSplit = tempArea.fValue2 - battleArea.fValue2 > 0;
			txtDesc.text = GC.GetRoomDesc(tempArea, bUpg, temp, bValue1Inc, bValue2Inc, bDamageInc, bNeedSplit);
		}
		else
			txtDesc.text = GC.GetRoomDesc(eID, nLv + nGrowLv, bUpg, temp);

		var data = BData.GetRoom(eID);
		// The room tooltip is built from textType.text, so it has to come after the level and exp
		// suffix is added.
		strTooltip = GC.SetRoomTooltip(data.eRoomKey, textType.text, data.strDesc, data.bInherit, data.bActive, data.bUnique);

		imgRoom.sprite = ResourceMgr.GetRoomSprite(eID.ToString());
	}

	//이펙트 끄기
	public void OnUnClick()
	{
		// Second click on an upgrade-item card: the non-preview description is drawn again to undo
		// what OnClick showed. isClick is then cleared for every command.
		switch (eCardCmd)
		{
			case CC.CardCmd.eRoomUpgradeItem:
				RefreshRoomDesc(dataPlayerArea.eRoomID, dataPlayerArea.nLevel, dataPlayerArea.bRoomUpgrade, false, false, 0, 0f, dataPlayerArea.nUpgrade, null);
				break;
			case CC.CardCmd.eMonUpgradeItem:
				RefreshMonDesc(false, null, false, 0, 0, 0, 0, -1f,true, null, 0, null,null,true, mgrFilter);
				break;
		}
		isClick = false;
	}
	#endregion InitCard

	#region Function
	//카드별로 다른 기능 하드코딩
	//구매물품같은건 isClick과 상관없음.
	//나머지는 1회클릭(OnClick)시 isClick = true;, 2회클릭시(OnUnClick) isClick = false;
	public void OnClick()
	{
		// The click sound plays before any early return, so detail and rebirth-detail cards also
		// make it.
		UIMgr.PlaySoundOneShot("click");

		// Detail commands only hide the defence page's own tooltip and show this card's tooltip.
		// They never change isClick.
		if(eCardCmd == CC.CardCmd.eRoomDetail ||
		   eCardCmd == CC.CardCmd.eUnitDetail || 
			eCardCmd == CC.CardCmd.eRelicDetail || 
			eCardCmd == CC.CardCmd.ePlayerMonsterDetail ||
			eCardCmd == CC.CardCmd.eEquipmentDetail || 
			eCardCmd == CC.CardCmd.ePlayerRoomDetail || 
			eCardCmd == CC.CardCmd.eSkillDetail ||
			eCardCmd == CC.CardCmd.eRoomComponentDetail ||
			eCardCmd == CC.CardCmd.eBookDetail || 
			eCardCmd == CC.CardCmd.ePrisonerDetail)
		{
			if (pageDefence.obj != null && pageDefence.obj.tooltip != null)
				pageDefence.obj.tooltip.gameObject.SetActive(false);

			if (strTooltip.Length > 0)
				ShowTooltip();
			
			return;
		}
		else if (eCardCmd == CC.CardCmd.eMonModiMaterial)
		{
			// Puts the unit's uID into the first empty material slot (uSelectID 0) with the same
			// unit sID. For example, slots [(A,0),(A,0)] and unit A with uID 77 fill the first
			// slot. Clicking the same unit again returns early because its uID is already placed.
			short sUnitID = dataPlayerMonster.sID;
			if (pageDefence.obj.itemSpecialMonsterModi.listMaterialItem.Exists(x => x.uSelectID == dataPlayerMonster.uID))
				return;
			for (int i = 0; i < pageDefence.obj.itemSpecialMonsterModi.listMaterialItem.Count; i++)
			{
				if (pageDefence.obj.itemSpecialMonsterModi.listMaterialItem[i].sUnitID == sUnitID && pageDefence.obj.itemSpecialMonsterModi.listMaterialItem[i].uSelectID == 0)
				{
					pageDefence.obj.itemSpecialMonsterModi.listMaterialItem[i].uSelectID = dataPlayerMonster.uID;
					break;
				}
			}
			pageDefence.obj.RefreshSpecialMonsterModiMaterial();
			return;
		}
		else if (eCardCmd == CC.CardCmd.eRebirthStoreDetail)
		{
			return;
		}

		//체킹
		if (isClick)
		{
			// OnUnClick runs first, so isClick is already false inside this switch. For example,
			// eMonComposeChoice passes false.
			OnUnClick();

			switch (eCardCmd)
			{
				case CC.CardCmd.eEvent:
					pageDefence.obj.SetSelectItem(CC.ItemType.eEvent, objSimpleValue);

					pageDefence.obj.goCardSelectSave.SetActive(false);
					break;
				case CC.CardCmd.eHeroUpgradeBunch:
					pageDefence.obj.SetSelectItem(CC.ItemType.eHeroUpgradeBunch, objSimpleValue);

					pageDefence.obj.goCardSelectSave.SetActive(false);
					break;
				case CC.CardCmd.eMonsterBunch:
				case CC.CardCmd.eRoomBunch:
				case CC.CardCmd.eRoomComponentBunch:
				case CC.CardCmd.eBookBunch:
				case CC.CardCmd.ePrisonerBunch:
				case CC.CardCmd.eFallenBunch:
					pageDefence.obj.goCardSelectSave.SetActive(false);
					pageDefence.obj.SetSelectItem(CC.ItemType.eBunch, objSimpleValue);
					break;
				case CC.CardCmd.eMonComposeItem:
					// Toggles membership, so a second click on a chosen compose unit removes it.
					// The list is sorted again afterwards.
					if (pageDefence.obj.listComposeMon.Contains(dataPlayerMonster))
						pageDefence.obj.listComposeMon.Remove(dataPlayerMonster);
					else
						pageDefence.obj.listComposeMon.Add(dataPlayerMonster);

					pageDefence.obj.SortMonsterComposeList(true);
					break;
				case CC.CardCmd.eEquipSaleItem:
					pageDefence.obj.RemoveSaleEquipment(dataPlayerMonster);
					break;
				case CC.CardCmd.eEquipChangeItem:
					pageDefence.obj.RemoveEquipmentChangeUnit(this);
					break;
				case CC.CardCmd.eMaterialTortureMonster:
					pageDefence.obj.SelectTortureMosnter(uUnitID);
					break;
				case CC.CardCmd.eMaterialTortureTool:
					pageDefence.obj.SelectTortureTool((CC.TortureToolKey)objSimpleValue);
					break;
				case CC.CardCmd.eMaterialPrisoner:
					pageDefence.obj.SelectTorturePrisoner(uPrisonerID);
					break;
				case CC.CardCmd.ePrisoner:
					pageDefence.obj.SetSelectItem(CC.ItemType.eHero, sPrisonerID);

					pageDefence.obj.goCardSelectSave.SetActive(false);
					break;
				case CC.CardCmd.eMonSaleItem:
					pageDefence.obj.RemoveSaleMonster(dataPlayerMonster.uID);
					break;
				case CC.CardCmd.eMWComposeItem:
					pageDefence.obj.listComposeMon.Remove(dataPlayerMonster);
					pageDefence.obj.SetTopDesc(true, BData.GetStrings("UI0155"));
					if (pageDefence.obj.listComposeMon.Count < 1)
						pageDefence.obj.goMWComposeConfirm.SetActive(false);

					pageDefence.obj.itemMWComposeCard.InitUnitCard(CC.CardCmd.eUnitDetail, GC.current.dataMW);
					break;
				case CC.CardCmd.eMonEquipmentSet:
					{
						pageDefence.obj.goMWComposeConfirm.SetActive(false);
						pageDefence.obj.SetSelectItem(CC.ItemType.eUnit, dataPlayerMonster);
					}
					break;
				case CC.CardCmd.eMonComposeChoice:
					pageDefence.obj.SelectMonComposeChoice(null, isClick);
					break;
				case CC.CardCmd.eMonsterLvUpItem5:
				case CC.CardCmd.eMonsterLvUpItem10:
				case CC.CardCmd.eSpAstrologerMon:
				case CC.CardCmd.eMonsterLvUpItem:
					pageDefence.obj.goPlayerCardListSelect.SetActive(false);
					pageDefence.obj.SetSelectItem(CC.ItemType.eUnit, dataPlayerMonster);
					break;
				case CC.CardCmd.eRoomLvUpItem5:
				case CC.CardCmd.eRoomLvUpItem10:
				case CC.CardCmd.eRoomLvUpItem:
					pageDefence.obj.goPlayerCardListSelect.SetActive(false);
					pageDefence.obj.SetSelectItem(CC.ItemType.eRoom, dataPlayerArea);
					break;
				case CC.CardCmd.eRoomPromoteItem:
				case CC.CardCmd.eRoomDestroyPromoteFailItem:
				case CC.CardCmd.eRoomChangeItem:
				case CC.CardCmd.eRoomDestroyItem:
					pageDefence.obj.SetSelectItem(CC.ItemType.eUID, dataPlayerArea.uID);
					pageDefence.obj.goPlayerCardListSelect.SetActive(false);
					break;
				case CC.CardCmd.ePrisonerNowFallen:
				case CC.CardCmd.eMonChangeItem:
				case CC.CardCmd.eMonDestroyItem:
				case CC.CardCmd.eMonPromoteItem:
					pageDefence.obj.SetSelectItem(CC.ItemType.eUID, dataPlayerMonster.uID);
					pageDefence.obj.goPlayerCardListSelect.SetActive(false);
					break;
				case CC.CardCmd.eRoom:
					pageDefence.obj.SetSelectItem(CC.ItemType.eRoom, dataPlayerArea);
					pageDefence.obj.goCardSelectSave.SetActive(false);
					break;
				case CC.CardCmd.eRoomComponent:
				case CC.CardCmd.eRoomModiPack:
				case CC.CardCmd.eMonModiPack:
					pageDefence.obj.goCardSelectSave.SetActive(false);
					break;
				case CC.CardCmd.eRoomComponentPack:
					pageDefence.obj.SetSelectItem(CC.ItemType.eRoomComponentPack);
					pageDefence.obj.goCardSelectSave.SetActive(false);
					break;
				case CC.CardCmd.eCulture:                    
					pageDefence.obj.SetSelectItem(CC.ItemType.eUnit, dataPlayerMonster);
					pageDefence.obj.goCardSelectSave.SetActive(false);
					break;
				case CC.CardCmd.eEgg:
					pageDefence.obj.SetSelectItem(CC.ItemType.eEgg, sEggID);
					pageDefence.obj.goCardSelectSave.SetActive(false);
					break;
				case CC.CardCmd.eMWCompose:
					pageDefence.obj.goCardSelectSave.SetActive(false);
					break;
				case CC.CardCmd.eEquipment:
				case CC.CardCmd.eRareEquipment:
					pageDefence.obj.goCardSelectSave.SetActive(false);
					pageDefence.obj.SetSelectItem(CC.ItemType.eEquipment, dataPlayerEquipment);
					break;
				case CC.CardCmd.eRoomUpgradeItem:
					pageDefence.obj.SetSelectItem(CC.ItemType.eUID, dataPlayerArea.uID);
					break;
				case CC.CardCmd.eMonUpgradeItem:
					pageDefence.obj.SetSelectItem(CC.ItemType.eUnit, dataPlayerMonster);
					pageDefence.obj.goPlayerCardListSelect.SetActive(false);
					break;
				case CC.CardCmd.eMonCompose:
					pageDefence.obj.goCardSelectSave.SetActive(false);
					break;
				case CC.CardCmd.eRelicDestroyItem:
				case CC.CardCmd.eRelic:
					pageDefence.obj.SetSelectItem(CC.ItemType.eRelic, eRelicKey);
					pageDefence.obj.goCardSelectSave.SetActive(false);
					break;
				case CC.CardCmd.eTreasureBunch:
					pageDefence.obj.SetSelectItem(CC.ItemType.eTreasureBunch, objSimpleValue);
					pageDefence.obj.goCardSelectSave.SetActive(false);
					break;
				case CC.CardCmd.eBook:
					pageDefence.obj.SetSelectItem(CC.ItemType.eBook, eBookKey);
					pageDefence.obj.goCardSelectSave.SetActive(false);
					break;
				default:
					break;
			}

		}
		else
		{
			// First click: shows the tooltip and unselects every other card, except for compose
			// items, where two may stay selected. It then marks this card clicked and records the
			// command on the page.
			if (strTooltip.Length > 0)
				ShowTooltip();

			if (eCardCmd != CC.CardCmd.eMonComposeItem)
			{
				if (pageDefence.obj != null)
					pageDefence.obj.AllCardUnClick();
			}

			// Set before the switch, so handlers such as eMonComposeChoice receive true.
			// eMonComposeItem can set it back when the list is full.
			isClick = true;

			if (pageDefence.obj != null)
			{
				pageDefence.obj.eCardSelectCmd = eCardCmd;
				// Default confirm label, which the bunch and treasure branches replace.
				pageDefence.obj.textCardSelect.text = BData.GetStrings("UI0101");
			}
			switch (eCardCmd)
			{
				case CC.CardCmd.eEvent:
					pageDefence.obj.SetSelectItem(CC.ItemType.eEvent, objSimpleValue, false);
					pageDefence.obj.goCardSelectSave.SetActive(true);
					break;
				case CC.CardCmd.eHeroUpgradeBunch:
					pageDefence.obj.textCardSelect.text = BData.GetStrings("UI0299");
					pageDefence.obj.SetSelectItem(CC.ItemType.eHeroUpgradeBunch, objSimpleValue, false);
					pageDefence.obj.goCardSelectSave.SetActive(true);
					break;
				case CC.CardCmd.eTreasureBunch:
					pageDefence.obj.textCardSelect.text = BData.GetStrings("UI0299");
					pageDefence.obj.SetSelectItem(CC.ItemType.eTreasureBunch, objSimpleValue, false);
					pageDefence.obj.goCardSelectSave.SetActive(true);
					break;
				case CC.CardCmd.eMonsterBunch:
				case CC.CardCmd.eRoomBunch:
				case CC.CardCmd.eRoomComponentBunch:
				case CC.CardCmd.eBookBunch:
				case CC.CardCmd.ePrisonerBunch:
				case CC.CardCmd.eFallenBunch:
					pageDefence.obj.textCardSelect.text = BData.GetStrings("UI0299");
					pageDefence.obj.goCardSelectSave.SetActive(true);
					pageDefence.obj.SetSelectItem(CC.ItemType.eBunch, objSimpleValue, false);
					break;
				case CC.CardCmd.ePrisonerNowFallen:
					pageDefence.obj.goPlayerCardListSelect.SetActive(true);
					pageDefence.obj.SetSelectItem(CC.ItemType.eUID, uPrisonerID, false);
					break;
				case CC.CardCmd.eEquipSaleItem:
					pageDefence.obj.AddSaleEquipment(dataPlayerMonster);
					break;
				case CC.CardCmd.eEquipChangeItem:
					pageDefence.obj.SelectEquipmentChangeUnit(dataPlayerMonster);
					break;
				case CC.CardCmd.eRoomLvUpItem:
				case CC.CardCmd.eRoomLvUpItem5:
				case CC.CardCmd.eRoomLvUpItem10:
					pageDefence.obj.goPlayerCardListSelect.SetActive(true);
					pageDefence.obj.SetSelectItem(CC.ItemType.eRoom, dataPlayerArea, false);
					break;
				case CC.CardCmd.eMonsterLvUpItem:
				case CC.CardCmd.eMonsterLvUpItem5:
				case CC.CardCmd.eMonsterLvUpItem10:
					pageDefence.obj.goPlayerCardListSelect.SetActive(true);
					pageDefence.obj.SetSelectItem(CC.ItemType.eUnit, dataPlayerMonster, false);
					break;
				case CC.CardCmd.eMaterialTortureMonster:
					pageDefence.obj.SelectTortureMosnter(uUnitID, false);
					break;
				case CC.CardCmd.eMaterialTortureTool:
					pageDefence.obj.SelectTortureTool((CC.TortureToolKey)objSimpleValue, false);
					break;
				case CC.CardCmd.eMaterialPrisoner:
					pageDefence.obj.SelectTorturePrisoner(uPrisonerID, false);
					break;
				case CC.CardCmd.ePrisoner:
					pageDefence.obj.SetSelectItem(CC.ItemType.eHero, sPrisonerID, false);
					pageDefence.obj.goCardSelectSave.SetActive(true);

					// The corrupted-hero tutorial shows only once, tracked by a PlayerPrefs flag
					// that is set right after it appears.
					if (PlayerPrefs.GetInt("TutorialCorruptedHero", 0) == 0)
					{
						pageDefence.obj.ShowTutorial(CC.TutorialKinds.eCorruptedHero);
						PlayerPrefs.SetInt("TutorialCorruptedHero", 1);
					}
					break;
				case CC.CardCmd.eMonSaleItem:
					pageDefence.obj.AddSaleMonster(dataPlayerMonster.uID);
					break;
				case CC.CardCmd.eSpAstrologerMon:
					pageDefence.obj.goPlayerCardListSelect.SetActive(true);
					pageDefence.obj.SetSelectItem(CC.ItemType.eUnit, dataPlayerMonster, false);
					break;
				case CC.CardCmd.eMonComposeChoice:
					pageDefence.obj.SelectMonComposeChoice(dataPlayerMonster, isClick);
					break;
				case CC.CardCmd.eMonEquipmentSet:
					{
						pageDefence.obj.goMWComposeConfirm.SetActive(true);
						pageDefence.obj.SetSelectItem(CC.ItemType.eUnit, dataPlayerMonster, false);
					}
					break;
				case CC.CardCmd.eEquipment:
				case CC.CardCmd.eRareEquipment:
					pageDefence.obj.goCardSelectSave.SetActive(true);
					pageDefence.obj.SetSelectItem(CC.ItemType.eEquipment, dataPlayerEquipment, false);
					break;
				case CC.CardCmd.eMWComposeItem:
					{
						// isMW composition takes a single material, so the list is emptied before
						// this unit is added.
						pageDefence.obj.listComposeMon.Clear();
						pageDefence.obj.listComposeMon.Add(dataPlayerMonster);
						pageDefence.obj.SetTopDesc(false, string.Empty);
						if (pageDefence.obj.goMWComposeConfirm.activeSelf == false && pageDefence.obj.listComposeMon.Count == 1)
							pageDefence.obj.goMWComposeConfirm.SetActive(true);

						// Preview: compares a copy of the current isMW unit with the simulated
						// result, and truncates the stat deltas to int. For example, attack going
						// from 500 to 530.9 shows +30. The after-unit is rendered with the before
						// stats as the fixed stats, so the New layout shows before plus delta with
						// arrows.
						var mwBefore = GC.current.dataMW.copy;
						var mwAfter = GC.SimulateMWCompose(dataPlayerMonster);
						var beforeStat = GC.GetBaseStat(mwBefore, false, 0, true);
						var afterStat = GC.GetBaseStat(mwAfter, false, 0, true);
						int nLevel = mwAfter.nLevel - mwBefore.nLevel;
						int nAtk = (int)(afterStat.fCalcAtk - beforeStat.fCalcAtk);
						int nDef = (int)(afterStat.fCalcDef - beforeStat.fCalcDef);
						int nHp = (int)(afterStat.fCalcHP - beforeStat.fCalcHP);
						long fNeedExp = GC.CalcNeedExpMonster(mwAfter.nLevel, mwAfter.byGrade);
						float fPer = mwAfter.nNewExp > 0 && fNeedExp > 0 ? (float)mwAfter.nNewExp / fNeedExp : 0;
						pageDefence.obj.itemMWComposeCard.InitUnitCard(CC.CardCmd.eUnitDetail, mwAfter, null, true, nLevel, nHp, nAtk, nDef, fPer, 1f, null, null, beforeStat);
					}
					break;
				case CC.CardCmd.eMWCompose:
					pageDefence.obj.goCardSelectSave.SetActive(true);
					break;
				case CC.CardCmd.eMonComposeItem:
					// At most two units can be chosen. A third click clears isClick again and
					// shows a message instead of adding the unit.
					if (pageDefence.obj.listComposeMon.Count >= 2)
					{
						isClick = false; 
						UIMgr.SetMsg(BData.GetStrings("UI0147"), true, false, string.Empty);
						return;
					}

					if (GC.tooltip != null)
						GC.tooltip.gameObject.SetActive(false);

					if (pageDefence.obj.listComposeMon.Contains(dataPlayerMonster))
						pageDefence.obj.listComposeMon.Remove(dataPlayerMonster);
					else
						pageDefence.obj.listComposeMon.Add(dataPlayerMonster);

					pageDefence.obj.SortMonsterComposeList(true, true);
					break;
				case CC.CardCmd.eMonCompose:
					pageDefence.obj.goCardSelectSave.SetActive(true);
					break;
				case CC.CardCmd.eRoom:
					pageDefence.obj.SetSelectItem(CC.ItemType.eRoom, dataPlayerArea, false);
					pageDefence.obj.goCardSelectSave.SetActive(true);
					break;
				case CC.CardCmd.eRoomComponent:
					pageDefence.obj.SetSelectItem(CC.ItemType.eRoomComponent, dataPlayerRoomComponent, false);
					pageDefence.obj.goCardSelectSave.SetActive(true);
					break;
				case CC.CardCmd.eRoomComponentPack:
				case CC.CardCmd.eRoomModiPack:
				case CC.CardCmd.eMonModiPack:
					pageDefence.obj.goCardSelectSave.SetActive(true);
					break;
				case CC.CardCmd.eAction:
					// Picks a text side from the card's screen position: 2 for the left half, 1
					// for the exact centre and 0 for the right half. The card hides itself after
					// handing the action over.
					if (pageDefence.obj.bTopActionCardMenu == false)
					{
						Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(Camera.main, transform.position);
						int nTextAnchor = screenPos.x < Screen.width * 0.5f ? 2 : screenPos.x == Screen.width * 0.5f ? 1 : 0;
						pageDefence.obj.selectActionTree(dataAction.eKey, nActionCardIdxX, nActionCardIdxY,nTextAnchor);
						gameObject.SetActive(false);
					}
					else
					{
						OnUnClick();
					}
					break;
				case CC.CardCmd.eRelic:
				case CC.CardCmd.eRelicDestroyItem:
					pageDefence.obj.SetSelectItem(CC.ItemType.eRelic, eRelicKey, false);
					pageDefence.obj.goCardSelectSave.SetActive(true);
					break;
				case CC.CardCmd.eEgg:
					pageDefence.obj.SetSelectItem(CC.ItemType.eEgg, sEggID, false);
					pageDefence.obj.goCardSelectSave.SetActive(true);
					break;
				case CC.CardCmd.eCulture:
					pageDefence.obj.SetSelectItem(CC.ItemType.eUnit, dataPlayerMonster, false);
					pageDefence.obj.goCardSelectSave.SetActive(true);
					break;
				case CC.CardCmd.eRest:
					// The rest dialog shows 30% of the isMW unit's calculated HP. For example,
					// 2000 HP shows "600".
					UIMgr.SetYesOrNo("Rest", BData.GetStrings("UI0075").Replace("[1]", "<color='#00ff00'>" + (GC.statMW.fCalcHP * 0.3f).ToString("N0") + "</color>"));
					break;
				case CC.CardCmd.eRoomUpgrade:
					break;
				case CC.CardCmd.eMonUpgrade:
					pageDefence.obj.SettingUI(CC.UIActionType.eViewCardList);
					pageDefence.obj.InitPlayerCardList(CC.CardCmd.eMonUpgrade);
					break;
				case CC.CardCmd.eRoomUpgradeItem:
					// Draws the upgrade preview on the first click. OnUnClick draws the normal
					// view again on the second click.
					RefreshRoomDesc(dataPlayerArea.eRoomID, dataPlayerArea.nLevel, dataPlayerArea.bRoomUpgrade, true, false, 0, 0f, dataPlayerArea.nUpgrade, null);
					pageDefence.obj.SetSelectItem(CC.ItemType.eUID, dataPlayerArea.uID, false);
					pageDefence.obj.goCardSelectSave.SetActive(true);
					break;
				case CC.CardCmd.eMonUpgradeItem:
					RefreshMonDesc(true, null, false, 0, 0, 0, 0, -1f, true, null, 0, null, null, true, mgrFilter);
					pageDefence.obj.SetSelectItem(CC.ItemType.eUnit, dataPlayerMonster, false);
					pageDefence.obj.goPlayerCardListSelect.SetActive(true);
					break;
				case CC.CardCmd.eStore:
					if (eStoreItemType == CC.ItemType.eRoom)
						pageDefence.obj.SetSelectItem(CC.ItemType.eRoom, objStoreItem, false);
					else if (eStoreItemType == CC.ItemType.eUnit)
						pageDefence.obj.SetSelectItem(CC.ItemType.eUnit, objStoreItem, false);
					else if (eStoreItemType == CC.ItemType.eRelic)
						pageDefence.obj.SetSelectItem(CC.ItemType.eRelic, objStoreItem, false);

					pageDefence.obj.btnStoreBuy.gameObject.SetActive(true);
					// Buying is allowed only when the price is at most the current gold.
					pageDefence.obj.btnStoreBuy.interactable = nPrice <= GC.nRefGold;
					pageDefence.obj.SettingLeftCard(pageDefence.obj.eSeleType, objStoreItem, null);
					break;
				case CC.CardCmd.eRoomChangeItem:
				case CC.CardCmd.eRoomDestroyItem:
				case CC.CardCmd.eRoomPromoteItem:
				case CC.CardCmd.eRoomDestroyPromoteFailItem:
					pageDefence.obj.SetSelectItem(CC.ItemType.eUID, dataPlayerArea.uID, false);
					pageDefence.obj.goPlayerCardListSelect.SetActive(true);
					break;
				case CC.CardCmd.eMonChangeItem:
				case CC.CardCmd.eMonDestroyItem:
				case CC.CardCmd.eMonPromoteItem:
					pageDefence.obj.SetSelectItem(CC.ItemType.eUID, dataPlayerMonster.uID, false);
					pageDefence.obj.goPlayerCardListSelect.SetActive(true);
					break;
				case CC.CardCmd.eBook:
					pageDefence.obj.SetSelectItem(CC.ItemType.eBook, eBookKey, false);
					pageDefence.obj.goCardSelectSave.SetActive(true);
					break;
				case CC.CardCmd.eRoomModi:
				case CC.CardCmd.eBuildDeck:
				case CC.CardCmd.ePlayerMonView:
				case CC.CardCmd.ePlayerPrisonerView:
					break;
				default:
					//오류메세지
					UIMgr.SetMsg(BData.GetStrings("UI0072") + "\n(Error : " + eCardCmd + ")", true, false, string.Empty);
					break;
			}
		}
	}

	/// <summary>
	/// Scales the card between 1 and 1.1 times vDefSize: growing when bClick is true, shrinking
	/// back otherwise. The lines after the loop set the exact end scale.
	/// </summary>
	public IEnumerator ClickAni(bool bClick)
	{
		float fTime = 0;
		float fSize = 0;
		float fPlus = 0.1f;

		while(true)
		{
			fTime = Mathf.Min(1f, fTime + Time.unscaledDeltaTime * fTimeClickAni); 

			if (bClick)
				fSize = 1 + fTime * fPlus;
			else
				fSize = 1 + fPlus - fTime * fPlus;

			rtTransform.localScale = vDefSize * fSize;

			if (fTime >= fTimeClickAni)
				break;

			yield return null;
		}
		if (bClick)
			rtTransform.localScale = vDefSize * (1+fPlus);
		else
			rtTransform.localScale = vDefSize;
	}
	#endregion Function

	#region AniFunction
	/// <summary>
	/// Starts ActionSelectAni as a coroutine on this card.
	/// </summary>
	public void StartActionCardSelectAni()
	{
		StartCoroutine(ActionSelectAni());
	}
	/// <summary>
	/// Plays the particle at the card's current position, moves the card to y -500, and brings it
	/// up to y 0 over one unscaled second with Back.Out easing. It then scales the card to 5 times
	/// size over another second, since fTime 1 gives 1 + 4.
	/// </summary>
	IEnumerator ActionSelectAni()
	{
		float fTime = 0;

		pageDefence.obj.ShowUpgradeParticle(rtTransform.anchoredPosition);
		rtTransform.anchoredPosition = new Vector2(0,-500);

		while (fTime < 1f)
		{
			fTime = Mathf.Min(1f, fTime + Time.unscaledDeltaTime);
			rtTransform.anchoredPosition = new Vector2(0, -500 + 500 * Easing.Back.Out(fTime));
			yield return null;
		}

		fTime = 0;
		while (fTime < 1f)
		{
			fTime = Mathf.Min(1f, fTime + Time.unscaledDeltaTime);
			rtTransform.localScale = (Vector2.one * (1 + 4 * Easing.Exponential.Out(fTime)));
			yield return null;
		}
	}
	
	/// <summary>
	/// Anchors the card to the top-right and starts the fly-away from the dungeon top-bar button's
	/// anchored position.
	/// </summary>
	public void ShowDisappear()
	{
		RectTransform rt = (pageDefence.obj.btnTopBarDungeon.transform) as RectTransform;
		rtTransform.anchorMax = rtTransform.anchorMin = new Vector2(1,1);
		rtTransform.pivot = new Vector2(0.5f, 5);
		StartCoroutine(StartDisappear(rt.anchoredPosition));
	}

	public void ShowDisappearRelic()
	{
	}

	/// <summary>
	/// Places card nCnt of nMax. A single card goes to the centre. Several cards are spaced 250
	/// apart around the centre, so nMax 3 gives x -250, 0 and 250. In bOver mode cards start 125
	/// from the left screen edge and step by fFactor.
	/// </summary>
	public void ShowAcquire(int nCnt, int nMax, bool bOver = false, float fFactor = 0f)
	{
		if (nMax == 1)
		{
			rtTransform.anchoredPosition = Vector2.zero;
		}
		else if (nMax > 1 && bOver == false)
		{
			rtTransform.anchoredPosition = new Vector2(-125 * (nMax - 1) + 250 * nCnt, 0);
		}
		else if (nMax > 1 && bOver == true)
		{
			rtTransform.anchoredPosition = new Vector2(-GC.fScreenWidth*0.5f + 125 + fFactor * nCnt, 0);
		}
		rtTransform.anchorMax = rtTransform.anchorMin = Vector2.one * 0.5f;
		StartCoroutine(StartAcquire());
	}

	//획득창
	IEnumerator StartDisappear(Vector2 vStartPos)
	{
		// Flies toward a random offset built from GC.GetRandom(0,200) to the left and
		// GC.GetRandom(0,150) downward, while fading and shrinking to 0.8 scale. The card
		// deactivates once fTime reaches 1, after about 1.4 unscaled seconds.
		rtTransform.anchoredPosition = vStartPos;
		Vector2 vMovePos = new Vector2(-100 - GC.GetRandom(0,200), -250 - GC.GetRandom(0,150));
		
		// The CanvasGroup is added on first use with raycasts and interaction off, so a fading
		// card does not catch clicks.
		CanvasGroup cg = GetComponent<CanvasGroup>();
		if (cg == null)
		{
			cg = gameObject.AddComponent<CanvasGroup>();
			cg.blocksRaycasts = false;
			cg.interactable = false;
		}

		rtTransform.pivot = Vector2.one * 0.5f;

		cg.alpha = 1;
		float fTime = 0;
		float fRate = 0;

		while (true)
		{
			fTime += Time.unscaledDeltaTime * 0.7f;
			fRate = Easing.Exponential.Out(fTime);
			cg.alpha = 1 - fTime;
			rtTransform.localScale = Vector3.one * 0.8f * fRate;
			rtTransform.anchoredPosition = vStartPos + vMovePos * fRate;
			
			if (fTime >= 1f)
			{
				gameObject.SetActive(false);
				yield break;
			}

			yield return null;
		}
	}

	IEnumerator StartAcquire()
	{
		
		// Pops the card in from zero scale over half an unscaled second, waits 0.5 s, fades out
		// over one second, and then deactivates. WaitForSeconds follows scaled time, unlike the
		// two loops.
		CanvasGroup cg = GetComponent<CanvasGroup>();
		if (cg == null)
		{
			cg = gameObject.AddComponent<CanvasGroup>();
			cg.blocksRaycasts = false;
			cg.interactable = false;
		}
		cg.alpha = 1;
		float fTime = 0;
		float fRate = 0;

		rtTransform.localScale = Vector3.zero;
		ParticleMgr.Play("UICardSelect",rtTransform.anchoredPosition);
		while (true)
		{
			fTime += Time.unscaledDeltaTime * 2f;
			fRate = Easing.Exponential.Out(fTime);

			rtTransform.localScale = Vector3.one * fRate;

			if (fTime >= 1f)
				break;

			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		fTime = 0;
		cg.alpha = 1;
		while (true)
		{
			fTime += Time.unscaledDeltaTime;
			cg.alpha = 1 - fTime;
			if (fTime >= 1f)
				break;

			yield return null;
		}

		gameObject.SetActive(false);
	}

	public void OnClickMonEquipment()
	{
		// Only a card whose badge tooltip was filled, by a unit with equipment or a room with a
		// component, reacts to the badge click.
		if (strEquipTooltip.Length > 0)
		{
			UIMgr.PlaySoundOneShot("click");

			GC.SetTooltip(strEquipTooltip, rtTransform, pageDefence.obj.rtTopBoard);

			return;
		}
	}
	#endregion AniFunction

	#region CardInfo-Dictionary
	//장비 도감용 카드
	public void InitEquipmentCardForDic(CC.EquipmentData data, float fReSize = 1f, RectTransform rtTooltipParents = null)
	{
		// Dictionary card for static equipment data. The name set first is overwritten by the stat
		// helper for sIDs below 3000.
		ResetCard(fReSize);
		eCardCmd = CC.CardCmd.eEquipmentDetail;
		rtTooltopParent = rtTooltipParents;

		txtName.text = data.strName;   
		txtDesc.gameObject.SetActive(false);
		imgDescBg.gameObject.SetActive(true);

		if (goNewStat == null)
			SetEquipmentStatOldText(data, data.listSkill);
		else
			SetEquipmentStatNewText(data, data.listSkill);

		RefreshGradeStar(data.byGrade);

		textType.text = BData.GetStrings("UI0156");

		imgEquipment.gameObject.SetActive(true);
		imgEquipment.sprite = data.sprite;

		gameObject.SetActive(true);

		for (int i = 0; i < data.listSkill.Count; i++)
		{
			strTooltip += "SkillKey" + data.listSkill[i] + ",";
		}
	}

	//장치 도감,연구실 전용 카드
	public void InitRoomComponentCardForDic(CC.RoomComponentData data, float fReSize = 1f, RectTransform rtTooltipParent = null)
	{
		// Dictionary card for a room component. Its description uses GC.GetRoomComponentValue at
		// indices 0 and 1 instead of a player's stored value.
		ResetCard();

		rtTooltopParent = rtTooltipParent;
		eCardCmd = CC.CardCmd.eRoomComponentDetail;

		txtName.text = data.strName;           
		textType.text = BData.GetStrings("ui_room_component");
		txtDesc.color = Color.white;
		txtDesc.text = GC.GetRoomComponentDesc(data.eKey, GC.GetRoomComponentValue(data.eKey, 0), GC.GetRoomComponentValue(data.eKey, 1), true);

		imgCompose.gameObject.SetActive(true);
		imgCompose.sprite = data.icon;
		imgCompose.rectTransform.sizeDelta = GC.vTortureSize;
		strTooltip = data.strDesc;

		gameObject.SetActive(true);
	}

	//방 도감용 카드
	public void InitRoomCardForDic(CC.RoomKey _eRoomKey, float fReSize = 1f, bool bOnRecipe = false, RectTransform rtTooltipParents = null)
	{
		// Dictionary room card built from static room data. eItemType eRoom makes ShowRecipe use
		// dataRoomForDic, and room types outside the four cases leave textType unchanged.
		ResetCard(fReSize);

		eCardCmd = CC.CardCmd.eRoomDetail;
		eItemType = CC.ItemType.eRoom;
		rtTooltopParent = rtTooltipParents;

		imgDescBg.gameObject.SetActive(true);
		txtDesc.gameObject.SetActive(true);
		textMonDescL.gameObject.SetActive(false);
		textMonDescR.gameObject.SetActive(false);
		rtRoomBG.gameObject.SetActive(true);
		imgMon.gameObject.SetActive(false);

		RefreshGradeStar(BData.GetRoom( _eRoomKey).byGrade);

		txtName.text = BData.GetRoom(_eRoomKey).strName;
		txtName.color = Color.white;

		switch (BData.GetRoom(_eRoomKey).eRoomType)
		{
			case CC.RoomType.eFight:
				textType.text = BData.GetStrings("UI0002");
				break;
			case CC.RoomType.eTrap:
				textType.text = BData.GetStrings("UI0004");
				break;
			case CC.RoomType.eFunction:
				textType.text  = BData.GetStrings("UI0006");
				break;
			case CC.RoomType.eShrine:
				textType.text = BData.GetStrings("UI0008");
				break;
		}
		txtDesc.text = GC.GetRoomDesc(_eRoomKey);
		
		imgRoom.sprite = ResourceMgr.GetRoomSprite(_eRoomKey.ToString());

		var data = BData.GetRoom(_eRoomKey);
		// Kept for ShowRecipe and for the recipe-button check below.
		dataRoomForDic = data;
		strTooltip = GC.SetRoomTooltip(data.eRoomKey, textType.text, data.strDesc, data.bInherit, data.bActive, data.bUnique);

		gameObject.SetActive(true);

		if (btnOnRecipe != null)
			btnOnRecipe.gameObject.SetActive(bOnRecipe && BData.dictRecipeUsedRoom.ContainsKey(dataRoomForDic.eRoomKey) && BData.dictRecipeUsedRoom[dataRoomForDic.eRoomKey].Count > 0);
	}

	//유물 도감용 카드
	public void InitRelicCardForDic(CC.RelicKey _eRelicKey, bool bTooltip = false, RectTransform rtParent = null)
	{
		ResetCard();
		rtTooltopParent = rtParent;
		eCardCmd = CC.CardCmd.eRelicDetail;

		RefreshRelic(_eRelicKey,bTooltip);

		gameObject.SetActive(true);
	}

	//포로 도감용
	public void InitPrisonerCard(CC.CardCmd eCardCmd, short sID, long uID = 0, float fResize = 1f, bool bTorture = false)
	{
		// The parameter has the same name as the field, so the field is reached through this.
		ResetCard(fResize);
		this.eCardCmd = eCardCmd;
		sPrisonerID = sID;
		uPrisonerID = uID;

		CC.UnitData dataUnit = BData.GetUnit(sPrisonerID);
		imgMon.gameObject.SetActive(true);
		imgMon.sprite = dataUnit.imgPrisoner;
		txtName.text = dataUnit.strName;
		textType.text = BData.GetStrings("ui_prisoner");
		txtDesc.gameObject.SetActive(true);
		txtDesc.text = BData.GetStrings("ui_prisoner_desc");

		// -1 means "no mental value". It is replaced only when a non-zero uID resolves to a player
		// prisoner, and only then does the mental indicator appear.
		float fMentalPer = -1f;
		if (uPrisonerID > 0 && GC.GetPlayerPrisoner(uID) != null)
			fMentalPer = GC.GetPlayerPrisoner(uID).fMentalPer;

		bool bMental = fMentalPer > -1f ? true : false;

		if (bMental && imgMental != null)
		{
			imgMental.gameObject.SetActive(true);

			var color = GC.GetMentalColor(fMentalPer);
			color.a = 0.7f;

			if (!bTorture)
			{
				imgMental.color = color;
				// Without torture, the indicator takes the mental colour at 0.7 alpha and shows
				// the percentage.
				textMental.text = fMentalPer > -1f ? fMentalPer.ToString("P0") : string.Empty;
			}
			else
			{
				imgMental.color = Color.gray;
				// During torture, the days left are shown as "D-n", where n is the torture entry's
				// end day minus the current day. For example, end 12 and today 9 give "D-3". When
				// no entry matches, "???" is shown on gray.
				bool bTorturing = false;
				if (uPrisonerID > 0)
				{
					var tortureList = new List<CC.PlayerTortureData>(GC.current.dictTorture.Values);
					for (int i = 0; i < tortureList.Count; i++)
					{
						if (tortureList[i].uPrisonerID == uPrisonerID)
						{
							textMental.text = "D-" + (tortureList[i].nEndDay - GC.nRefDay).ToString("N0");
							bTorturing = true;
							break;
						}
					}
				}
				if (!bTorturing)
				{
					imgMental.color = Color.gray;
					textMental.text = "???";
				}

			}
		}

		imgMon.gameObject.SetActive(true);
		imgMonBatchState.gameObject.SetActive(bTorture);
		if (bTorture)
		{
			imgMonBatchState.sprite = ResourceMgr.GetEtcSprite("ddtorture");
		}

		RefreshGradeStar(dataUnit.byGrade);

		gameObject.SetActive(true);
	}

	public void InitUnitCardForDic(CC.UnitData data, float fReSize = 1, bool bHeroStat = false
		, bool bSkillTooltip = false, bool bTorture = false, bool bOnRecipe = false, RectTransform rtTooltipParents = null, bool bSkin = true)
	{
		// ResetCard runs before the null check, so null data leaves a cleared card in its previous
		// visibility.
		ResetCard(fReSize);

		if (data == null)
			return;

		rtTooltopParent = rtTooltipParents;

		eCardCmd = CC.CardCmd.eUnitDetail;
		dataUnitForDic = data;

		eItemType = CC.ItemType.eUnit;

		imgMon.gameObject.SetActive(true);
		CC.UnitData dataSkin = null;
		if(bSkin)
		{
			dataSkin = GC.GetUnitSkin(data.sID);
		}
		imgMon.sprite = dataSkin != null ? dataSkin.imgIdle : data.imgIdle;
		txtName.text = data.strName;

		if (data.isHero)
		{
			textType.text = BData.GetStrings("UI0103");
		}
		else
		{
			textType.text = BData.GetStrings("UI0012");
		}

		txtDesc.gameObject.SetActive(false);
		// Shows the unit's base stats and start skills with no equipment or compare data. Hero
		// stats stay hidden unless bHeroStat is set.
		if (goNewStat == null)
			SetUnitStatOldText(data.isHero, data.fHPBase, data.fATKBase, data.fDEFBase,
			data.listStartSkill, null, 0, 0, 0, false, false, bHeroStat);
		else
			SetUnitStatNewText(data.isHero, data.fHPBase, data.fATKBase, data.fDEFBase,
				data.listStartSkill, null, 0, 0, 0,false, false, bHeroStat);

		RefreshGradeStar(data.byGrade);

		// Skill tooltip markers are added only when asked for. Without them the tooltip stays
		// empty and clicking shows nothing.
		if (bSkillTooltip)
		{
			for (int i = 0; i < data.listStartSkill.Count; i++)
			{
				strTooltip += "SkillKey" + data.listStartSkill[i] + ",";
			}
		}

		imgMon.gameObject.SetActive(true);
		imgMonBatchState.gameObject.SetActive(bTorture);

		if (bTorture)
		{
			imgMonBatchState.sprite = ResourceMgr.GetEtcSprite("ddtorture");
		}


		if (btnOnRecipe != null)
			btnOnRecipe.gameObject.SetActive(bOnRecipe && BData.dictRecipeUsedUnit.ContainsKey( dataUnitForDic.sID ) && BData.dictRecipeUsedUnit[dataUnitForDic.sID].Count > 0);


		gameObject.SetActive(true);
	}
	#endregion CardInfo-Dictionary

	#region ETC Function
	/// <summary>
	/// Grades 0 to 4 show byGrade+1 "star" icons, and grade 5 and above show byGrade-4 "star2"
	/// icons. For example, 3 gives four stars and 6 gives two star2. The count is capped by
	/// listGradeStar.Count, and no star is hidden here.
	/// </summary>
	void RefreshGradeStar(byte byGrade)
	{
		int nFlagIndex = byGrade;
		if (nFlagIndex >= 5)
		{
			nFlagIndex -= 5;

			for (int i = 0; i <= nFlagIndex; i++)
			{
				if (i < listGradeStar.Count)
				{
					listGradeStar[i].sprite = ResourceMgr.GetEtcSprite("star2");
					listGradeStar[i].gameObject.SetActive(true);
				}
			}
		}
		else
		{
			for (int i = 0; i <= nFlagIndex; i++)
			{
				if (i < listGradeStar.Count)
				{
					listGradeStar[i].sprite = ResourceMgr.GetEtcSprite("star");
					listGradeStar[i].gameObject.SetActive(true);
				}
			}
		}
	}
	/// <summary>
	/// 이전/이후 유닛을 비교하여 증가하는 스텟 표시
	/// </summary>
	public void SetUnitCompareDesc(CC.PlayerMonsterData dataBefore, CC.PlayerMonsterData dataAfter, FilterMgr mgrFilter = null)
	{
		// Without after-data, the unit already stored in dataPlayerMonster is drawn plainly.
		// Otherwise it is drawn with level, stat and exp deltas between the two units and their
		// newly gained skills.
		if (dataAfter == null)
		{
			RefreshMonDesc(false, null, false, 0, 0, 0, 0, -1, true, null, 0, null,null,true, null);
		}			
		else
		{
			// Local isMW, separate from the field. It marks whether the before-unit is the current
			// isMW unit for the stat lookup.
			var isMW = dataBefore == GC.current.dataMW;
			var statBefore = GC.GetBaseStat(dataBefore, dataBefore.bUpgrade, dataBefore.nUpgrade, isMW);
			var statAfter = GC.GetBaseStat(dataAfter, dataAfter.bUpgrade, dataBefore.nUpgrade, isMW);

			// 현재 스킬에서 이전 스킬을 뺌
			List<CC.SkillKey> listTempSkill = new List<CC.SkillKey>();
			// Keeps only skills in the after-unit that the before-unit lacks. These are shown in
			// green as added skills.
			for(int i = 0; i < dataAfter.listSkill.Count;++i)
			{
				if (dataBefore.listSkill.Contains(dataAfter.listSkill[i]) == false)
					listTempSkill.Add(dataAfter.listSkill[i]);
			}		

			double nGrowLv = dataAfter.nLevel - dataBefore.nLevel;
			// Each stat delta gets +0.001 before rounding to absorb float error. For example,
			// 49.4995 becomes 49.5005 and rounds to 50.
			RefreshMonDesc(false, null, true, nGrowLv
				, Math.Round(statAfter.fCalcHP + 0.001f - statBefore.fCalcHP)
					, Math.Round(statAfter.fCalcAtk + 0.001f - statBefore.fCalcAtk)
					, Math.Round(statAfter.fCalcDef + 0.001f - statBefore.fCalcDef), dataAfter.fNewExpRate
					, true, null, 0, null, listTempSkill, true, mgrFilter);
		}			
	}

	/// <summary>
	/// 이전/이후 방을 비교하여 증가하는 스텟 표시
	/// </summary>
	public void SetRoomCompareDesc(CC.PlayerAreaData dataBefore, CC.PlayerAreaData dataAfter)
	{
		// With no after-area the room is drawn plainly from the before data. Otherwise the level
		// difference, the after exp rate and the after upgrade and component are passed as a
		// compare.
		if (dataAfter == null)
			RefreshRoomDesc(dataBefore.eRoomID, dataBefore.nLevel, dataBefore.bRoomUpgrade, false, false, 0, 0f, dataBefore.nUpgrade, dataBefore.dataRoomComponent);
		else
			RefreshRoomDesc(dataBefore.eRoomID, dataBefore.nLevel, dataBefore.bRoomUpgrade, false, true
				, dataAfter.nLevel - dataBefore.nLevel , dataAfter.fNewExpRate
				, dataAfter.nUpgrade, dataAfter.dataRoomComponent);
	}

	/// <summary>
	/// Room cards set from player data open the tooltip in room mode. The parent is
	/// rtTooltopParent, then the page's top board, then the card itself.
	/// </summary>
	public void ShowTooltip()
	{
		bool bRoom = false;
		if (eItemType == CC.ItemType.ePlayerRoom)
		{
			bRoom = true;
		}
		GC.SetTooltip(strTooltip, rtTransform, rtTooltopParent != null ? rtTooltopParent : (pageDefence.obj != null ? pageDefence.obj.rtTopBoard : rtTransform) 
			, false, null, 0, true, false, false, bRoom);
	}

	bool bNew = false;
	/// <summary>
	/// When imgGetNew is missing this does nothing, and bNew is not changed.
	/// </summary>
	public void isNew(bool bflag)
	{
		if (imgGetNew == null)
			return;
		
		imgGetNew.gameObject.SetActive(bflag);
		bNew = bflag;
		RefreshCardFrame();
	}

	Coroutine crClick;
	/// <summary>
	/// Frame colour priority. isMW cards outside the rebirth detail pulse while clicked and are
	/// otherwise fixed. Other cards pulse while clicked, then show the highlight when new, and
	/// otherwise use the default brown.
	/// </summary>
	void RefreshCardFrame()
	{
		if (isMW && eCardCmd != CC.CardCmd.eRebirthStoreDetail)
		{
			if (isClick)
			{
				if (crClick != null)
					StopCoroutine(crClick);

				StartCoroutine(ClickAnimation(1f, 0f, 0.23f));
			}
			else
				imgCardFrame.color = new Color(1f, 0f, 0.23f);
		}
		else
		{
			if (isClick)
			{
				if (crClick != null)
					StopCoroutine(crClick);

				StartCoroutine(ClickAnimation(0.56f, 0.33f, 0.19f));
			}
			else if (bNew)
			{
				imgCardFrame.color = new Color(1f, 1f, 0.48f);
			}
			else
				imgCardFrame.color = new Color(0.56f, 0.33f, 0.19f);
		}
	}

	/// <summary>
	/// Pulses the frame while isClick holds: base colour plus (0.44, 0.65, 0.59) times
	/// sin(π·GC.fCardClickTime). For example, a rate of 1 on brown gives (1.0, 0.98, 0.78). The
	/// loop ends on the first frame after isClick turns false, leaving the colour RefreshCardFrame
	/// set.
	/// </summary>
	IEnumerator ClickAnimation(float _fR, float _fG, float _fB)
	{
		float fTime = 0;
		float fRate = 0;
		float fDefR = _fR;
		float fDefG = _fG;
		float fDefB = _fB;
		float fR = 0.44f;
		float fG = 0.65f;
		float fB = 0.59f;
		while (isClick)
		{
			fRate = Mathf.Sin(Mathf.PI * GC.fCardClickTime);
			imgCardFrame.color = new Color(fDefR + fR * fRate, fDefG + fG * fRate, fDefB + fB * fRate);
			yield return null;
		}
	}

	public void OnDisable()
	{
		// Coroutines started on this behaviour also stop when its GameObject is deactivated.
		if (crClick != null)
			StopCoroutine(crClick);
	}
	#region batchLock

	/// <summary>
	/// Chooses the pin sprite from the unit's own lock flag. isMW units keep whatever sprite the
	/// pin had.
	/// </summary>
	public void RefershBatchLockImage()
	{
		if (imgMonBatchLock == null)
			return;

		if (isMW)
			return;

		if (dataPlayerMonster.isBatchLock)
			imgMonBatchLock.sprite = ResourceMgr.GetEtcSprite("mon_pin1");
		else
			imgMonBatchLock.sprite = ResourceMgr.GetEtcSprite("mon_pin0");
	}

	/// <summary>
	/// The room pin shows "mon_pin1" only when the list is non-empty and every unit other than the
	/// isMW unit is locked. One unlocked unit gives "mon_pin0".
	/// </summary>
	public void RefreshBatchLockImageForRoom()
	{
		if (imgMonBatchLock == null)
			return;

		// 한마리라도 isBatchLock가 false라면 - 배치중인 모든 몬스터는 변신술사가 아님
		bool bAllLock = true;
		for(int i = 0; listBatchMonsterInRoom != null && i < listBatchMonsterInRoom.Count; ++i)
		{
			if (listBatchMonsterInRoom[i] == GC.current.dataMW)	// 어차피 변신술사는 무조건 배치모드니까 넘어가줌
				continue;
			
			if (listBatchMonsterInRoom[i].isBatchLock == false)
			{
				bAllLock = false;
				break;
			}				
		}

		if (bAllLock && listBatchMonsterInRoom != null && listBatchMonsterInRoom.Count > 0 )
			imgMonBatchLock.sprite = ResourceMgr.GetEtcSprite("mon_pin1");
		else
			imgMonBatchLock.sprite = ResourceMgr.GetEtcSprite("mon_pin0");
	}

	/// <summary>
	/// Needs a unit and a visible pin. It flips the unit's lock flag and asks the page to refresh
	/// the units in the room.
	/// </summary>
	public void OnBatchLock()
	{
		if (dataPlayerMonster == null)
			return;
		
		if (imgMonBatchLock.gameObject.activeSelf == false)
			return;

		UIMgr.PlaySoundOneShot("click");

		dataPlayerMonster.isBatchLock = !dataPlayerMonster.isBatchLock;

		if(pageDefence.obj != null)
			pageDefence.obj.RefreshMonsterBatchInRoom();
	}

	/// <summary>
	/// Locks all or unlocks all. If every unit other than the isMW unit is already locked they are
	/// all unlocked, and otherwise all are locked. For example, [A locked, B unlocked] becomes both
	/// locked. The isMW unit is skipped both times.
	/// </summary>
	public void OnBatchLockForRoom()
	{
		if ((listBatchMonsterInRoom == null) || (listBatchMonsterInRoom.Count == 0))
			return;

		if (imgMonBatchLock.gameObject.activeSelf == false)
			return;
		
		bool bAllLock = true;
		for (int i = 0; i < listBatchMonsterInRoom.Count; ++i)
		{
			if (listBatchMonsterInRoom[i] == GC.current.dataMW)
				continue;
			
			if (listBatchMonsterInRoom[i].isBatchLock == false)
			{
				bAllLock = false;
				break;
			}
		}

		for (int i = 0; i < listBatchMonsterInRoom.Count; i++)
		{
			if (listBatchMonsterInRoom[i] == GC.current.dataMW)
				continue;
			
			listBatchMonsterInRoom[i].isBatchLock = !bAllLock;
		}


		if (pageDefence.obj != null)
			pageDefence.obj.RefreshMonsterBatchInRoom();
	}
	#endregion batchLock
	/// <summary>
	/// Opens the recipe popup for the unit or room this card shows. Player cards use the stored
	/// player data and dictionary cards use the static data. Other item types, or missing data,
	/// return without a popup.
	/// </summary>
	public void ShowRecipe()
	{
		if (eItemType == CC.ItemType.eNone)
			return;

		if(eItemType == CC.ItemType.ePlayerMonster)
		{
			if (dataPlayerMonster == null)
				return;
			
			var page = UIMgr.AddPage("PopupRecipeDetail", true) as PopupRecipeDetail;
			page.Init(BData.GetUnit(dataPlayerMonster.sID), true);
		}
		else if (eItemType == CC.ItemType.ePlayerRoom)
		{
			if (dataPlayerArea == null)
				return;
			
			var page = UIMgr.AddPage("PopupRecipeDetail", true) as PopupRecipeDetail;
			page.Init(BData.GetRoom(dataPlayerArea.eRoomID), true);
		}
		else if (eItemType == CC.ItemType.eUnit)
		{
			if (dataUnitForDic == null)
				return;
			
			var page = UIMgr.AddPage("PopupRecipeDetail", true) as PopupRecipeDetail;
			page.Init(BData.GetUnit(dataUnitForDic.sID), true);
		}
		else if (eItemType == CC.ItemType.eRoom)
		{
			if (dataRoomForDic == null)
				return;
			
			var page = UIMgr.AddPage("PopupRecipeDetail", true) as PopupRecipeDetail;
			page.Init(BData.GetRoom(dataRoomForDic.eRoomKey), true);
		}
	}
	#endregion ETC Function
}
