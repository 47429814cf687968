/*
 * Drives three panels of the defence page: a three-step torture setup, the dark dealer actions,
 * and the dungeon detail panel with a card-change animation. The torture steps share one
 * PlayerTortureData in dataTempTorture, filled in by the Select methods. nTortureProcessIdx, moved
 * only by NextTorture and BackTorture, picks the step, and each change ends in InitTorture to
 * redraw. The dark dealer first runs InitDarkDealer, which stores the action in
 * eNowDarkDealerAction and hands RefreshDarkDealerItem to the pager and sorter as their refresh
 * callback. SelectDarkDealerItem keeps the selection dictionaries and the select button current,
 * and OnConfirmDarkDealerItem runs the chosen action. Lists are cached in each manager's objItems
 * and reused while that field is non-null.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections;
using System.Collections.Generic;
using CC;

public partial class pageDefence {

	// 토쳐 (전체 요약)

	public void RefreshTortureToolList() {
		// Hide every pooled card first so cards from an earlier page or an earlier list do not
		// stay visible when this page holds fewer items.
		for(int i=0; i<listTortureMaterialCard.Count; i++) {
			listTortureMaterialCard[i].gameObject.SetActive(false);
		}

		// The tool list is built only when the pager holds no cached list. It is basic tools plus
		// unlocked tools, minus tools in use. Once stored in objItems it is reused on every page
		// change until objItems is cleared again.
		List<TortureToolKey> listTTool = new List<TortureToolKey>();
		if(mgrPageTorture.objItems == null) {
			listTTool.AddRange(BData.listBasicTortureTool);
			listTTool.AddRange(GC.current.listUnlockTortureTool);

			// 제외 처리
			for(int i=0; i<GC.current.listUseTortureTool.Count; i++) {
				// List.Remove deletes only the first match, so a key that is in both the basic and
				// the unlocked lists is still listed once after being removed here.
				listTTool.Remove(GC.current.listUseTortureTool[i]);
			}

			mgrPageTorture.objItems = listTTool;
		}

		listTTool = (List<TortureToolKey>)mgrPageTorture.objItems;
		List<TortureToolKey> listPaging = mgrPageTorture.Paging(listTTool);	// 현재 페이지 아이템만 추출

		for(int i=0; i<listPaging.Count; i++) {
			// In-use tools are checked again per card because the cached list may have been built
			// before listUseTortureTool changed. A skipped tool leaves a gap, so the page shows
			// fewer cards.
			if(GC.current.listUseTortureTool.Contains(listPaging[i])) {
				continue;
			}

			TortureToolData dataT = BData.GetTortureToolData(listPaging[i]);
			ScrollItemCard item = itemTortureMaterial;
			item.InitSimpleCard(CardCmd.eMaterialTortureTool, dataT.strName, BData.GetStrings("ui_torturetool"), dataT.strDesc, dataT.icon, GC.vComposeCardSize, 0.8f, listPaging[i]);
			// The card counts as selected when its key equals the tool already chosen in
			// dataTempTorture, so the highlight survives paging.
			item.isClick = this.dataTempTorture.eTortureKey == listPaging[i];
		}
	}

	public void RefreshTorturePrisonerList() {
		for(int i=0; i<listTortureMaterialCard.Count; i++) {
			if(listTortureMaterialCard[i].gameObject.activeSelf) {
				listTortureMaterialCard[i].gameObject.SetActive(false);
			}
		}

		List<long> listPrisoner = null;
		// Prisoner UIDs are cached in the sort manager's objItems, not the pager's, and are
		// re-sorted on every refresh before the current page is cut out.
		if(mgrSortTorture.objItems == null) {
			mgrSortTorture.objItems = GC.GetPlayerPrisonerListByUID(true);
		}

		listPrisoner = (List<long>)mgrSortTorture.objItems;
		mgrSortTorture.Sort(listPrisoner, ItemType.ePlayerPrisoner);
		List<long> listPaging = mgrPageTorture.Paging(listPrisoner);	// 현재 페이지 아이템만 추출

		for(int i=0; i<listPaging.Count; i++) {
			PlayerPrisonerData dataPrisoner = GC.GetPlayerPrisoner(listPaging[i]);
			// A UID whose prisoner no longer resolves is skipped, so that page shows one card
			// fewer.
			if(dataPrisoner == null) {
				continue;
			}

			ScrollItemCard item = itemTortureMaterial;
			item.InitPrisonerCard(CardCmd.eMaterialPrisoner, dataPrisoner.sID, dataPrisoner.uID, 0.8f, false);
			// The card is highlighted when its UID matches the prisoner stored in dataTempTorture.
			item.isClick = this.dataTempTorture.uPrisonerID == dataPrisoner.uID;
		}
	}

	public void RefreshTortureMonsterList() {
		for(int i=0; i<listTortureMaterialCard.Count; i++) {
			if(listTortureMaterialCard[i].gameObject.activeSelf) {
				listTortureMaterialCard[i].gameObject.SetActive(false);
			}
		}

		List<long> listMonster = null;
		if(mgrSortTorture.objItems == null) {
			mgrSortTorture.objItems = GC.GetPlayerMonsterListByUID(true);
		}

		// eSadism and eTorturer are passed to Sort together with the monster list as the skills to
		// search for.
		List<SkillKey> listSearch = new List<SkillKey>();
		listSearch.Add(SkillKey.eSadism);
		listSearch.Add(SkillKey.eTorturer);

		listMonster = (List<long>)mgrSortTorture.objItems;
		mgrSortTorture.Sort(listMonster, ItemType.ePlayerMonster, listSearch);
		// The pager is resized to the filtered count before paging. For example, 23 cached
		// monsters of which 7 pass the filter give a pager sized for 7 items, not 23.
		List<long> listFilter = mgrFilterTorture.Filter(listMonster);
		mgrPageTorture.RefreshPage(listFilter.Count);
		List<long> listPaging = mgrPageTorture.Paging(listFilter);	// 현재 페이지 아이템만 추출

		bool bSkillFilter = mgrFilterTorture.bSkillFilter;

		for(int i=0; i<listPaging.Count; i++) {
			PlayerMonsterData dataMonster = GC.GetPlayerMonster(listPaging[i]);
			if(dataMonster == null) {
				continue;
			}

			ScrollItemCard item = itemTortureMaterial;
			item.InitUnitCard(CardCmd.eMaterialTortureMonster, dataMonster, null, false, 0, 0, 0, 0, -1f, 0.8f, null, null, null, false, false, false, true, mgrFilterTorture);
			// The card is highlighted when it is the monster already chosen as torturer in
			// dataTempTorture.
			item.isClick = this.dataTempTorture.uTortureMonsterID == dataMonster.uID;
		}
	}


	/// <summary>
	/// At step 0 this leaves the torture flow for the dungeon card selector. At a later step it
	/// goes back one step and rebuilds the view with InitTorture(true, false), keeping the choices
	/// made so far.
	/// </summary>
	public void BackTorture() {
		if(nTortureProcessIdx == 0) {
			PlaySoundOneShot("cancel");
			ReturnToDungeonCardSelector();
		} else {
			PlaySoundOneShot("cancel");
			nTortureProcessIdx--;
			InitTorture(true, false);
		}
	}

	/// <summary>
	/// The first call finds no record, creates an empty one and opens step 0 with InitTorture(true,
	/// true). Later calls move forward only when the current step's choice is filled in: step 0
	/// needs a prisoner UID above 0, and step 1 needs a tool other than eNone. Step 2 is the last,
	/// so the call does nothing there. For example, at step 1 with no tool chosen the call returns
	/// without a sound and the index stays 1.
	/// </summary>
	public void NextTorture() {
		if(dataTempTorture == null) {
			dataTempTorture = new PlayerTortureData();
			nTortureProcessIdx = 0;
			InitTorture(true, true);
		} else {
			if(nTortureProcessIdx == 2) {
				return;
			}

			if(nTortureProcessIdx == 0
				&& dataTempTorture.uPrisonerID <= 0) {
				
				return;
			}

			if(nTortureProcessIdx == 1
				&& dataTempTorture.eTortureKey == TortureToolKey.eNone) {

				return;
			}

			nTortureProcessIdx++;
			PlaySoundOneShot("click_button");
			InitTorture(true, false);
		}
	}

	/// <summary>
	/// Like the other Select methods, this writes into dataTempTorture, so NextTorture must have
	/// created it first. With bNull set, the prisoner is cleared to 0. InitTorture(false, false)
	/// then redraws the view without changing the step.
	/// </summary>
	public void SelectTorturePrisoner(long uID, bool bNull = false) {
		if(bNull) {
			dataTempTorture.uPrisonerID = 0L;
		} else {
			dataTempTorture.uPrisonerID = uID;
		}
		
		InitTorture(false, false);
	}

	/// <summary>
	/// With bNull set, the tool is reset to eNone, which NextTorture treats as "no tool chosen" at
	/// step 1.
	/// </summary>
	public void SelectTortureTool(TortureToolKey eKey, bool bNull = false) {
		if(bNull) {
			dataTempTorture.eTortureKey = TortureToolKey.eNone;
		} else {
			dataTempTorture.eTortureKey = eKey;
		}

		InitTorture(false, false);
	}

	/// <summary>
	/// Fills two stacked bars from the chosen prisoner and tool. mDef is current mental over max
	/// mental, and mDmg is the mental left after the predicted damage. Example: current 60, max
	/// 100, nDmg 10, base damage 20 and bonus 0.5 give round(20*1.5)=30. Total damage is 10+30=40,
	/// leaving 20, so mDmg is 0.2 and mDef is 0.6.
	/// </summary>
	public void RefreshTortureExpectMental(PlayerTortureData data) {
		// Both bars are emptied and the effect icon is hidden first, so a null record, or one with
		// no prisoner, leaves the display blank.
		this.imgTortureExpectMental.fillAmount = 0f;	// 초기화
		this.imgTortureDefMental.fillAmount = 0f;

		imgTortureExpectEffect.gameObject.SetActive(false);

		if(data == null) {
			return;
		}

		int nDmg = 0;
		int nCurMental = 0;
		int nMaxMetnal = 0;
		int nEType = -1;

		float mDmg = 0f;
		float mDef = 0f;

		PlayerPrisonerData dataPri = null;

		bool bExp = false;

		if(data.uPrisonerID > 0) {
			dataPri = GC.GetPlayerPrisoner(data.uPrisonerID);
			if(dataPri != null) {
				nCurMental = dataPri.nMental;
				nMaxMetnal = dataPri.nMaxMental;
				nDmg = dataPri.nDmgMental;

				mDef = (float)nCurMental/(float)nMaxMetnal;
			}
		}

		if(data.eTortureKey != TortureToolKey.eNone) {
			PlayerMonsterData dataTMon = GC.GetPlayerMonster(data.uTortureMonsterID);
			bool bExpSadism = false;
			if(dataTMon != null) {
				// The torturer's sadism skill is read only when the monster resolves. Otherwise
				// the damage lookup gets false.
				bExpSadism = GC.isHaveSkill(dataTMon, SkillKey.eSadism);	// 가학 체크
			}

			if(dataPri != null) {
				nEType = BData.GetTortureEffect(dataPri.sID, data.eTortureKey);	// 고문 효과 키

				// Damage is predicted only when that prisoner has already experienced this tool.
				// Otherwise mDmg stays 0 and only the current mental is shown.
				bExp = GC.GetExperienceTorture(dataPri.sID, data.eTortureKey);

				if(bExp) {
					int nMaxDmg = GC.GetTortureDmgValue(data.eTortureKey, nEType, bExpSadism);
					int nMaxDmgBonus = Mathf.RoundToInt(nMaxDmg*(1f+GC.GetTortureDmgBonus(data.eTortureKey)));

					int nDefDmg = nDmg+nMaxDmgBonus;
					int nRestMetnal = nCurMental - nDefDmg;
					// The remaining mental is clamped at 0, so a hit larger than the current
					// mental empties the bar instead of making it negative.
					nRestMetnal = nRestMetnal < 0 ? 0 : nRestMetnal;
					
					mDmg = (float)nRestMetnal/(float)nMaxMetnal;
				}
			}
		}

		if(data.uPrisonerID > 0
			&& data.eTortureKey != TortureToolKey.eNone) {

			// Without experience, the current mental goes on the expected bar and the other bar is
			// emptied. With experience, the current mental goes on the background bar and the
			// smaller remaining value on the expected bar, so the gap between the two shows the
			// predicted loss.
			if(!bExp) {
				imgTortureExpectMental.fillAmount = mDef;
				this.imgTortureDefMental.fillAmount = 0f;
			} else {
				imgTortureDefMental.fillAmount = mDef;
				this.imgTortureExpectMental.fillAmount = mDmg;
			}

			this.imgTortureExpectEffect.gameObject.SetActive(true);
			// A known effect picks its sprite by the effect key appended to "tl_". An unknown one
			// uses the "tl_0" sprite.
			imgTortureExpectEffect.sprite = bExp ? ResourceMgr.GetEtcSprite("tl_" + nEType) : ResourceMgr.GetEtcSprite("tl_0");
		} else if(data.uPrisonerID > 0) {
			// With only a prisoner chosen, the current mental is shown on the expected bar and the
			// effect icon stays hidden.
			imgTortureExpectMental.fillAmount = mDef;
			this.imgTortureDefMental.fillAmount = 0f;
		}
	}

	/// <summary>
	/// With bNull set, the torturer is cleared to 0. StartTorture will then refuse to run, because
	/// GetPlayerMonster has to resolve that UID.
	/// </summary>
	public void SelectTortureMosnter(long uID, bool bNull = false) {
		if(bNull) {
			dataTempTorture.uTortureMonsterID = 0L;
		} else {
			dataTempTorture.uTortureMonsterID = uID;
		}

		InitTorture(false, false);
	}

	public void StartTorture() {
		// All three choices must resolve before the popup opens: the prisoner and the monster
		// through their lookups, and the tool as anything but eNone. The same dataTempTorture
		// instance is then passed to PopupTorture.InitStart.
		if(dataTempTorture == null 
			|| GC.GetPlayerPrisoner(dataTempTorture.uPrisonerID) == null
			|| dataTempTorture.eTortureKey == TortureToolKey.eNone
			|| GC.GetPlayerMonster(dataTempTorture.uTortureMonsterID) == null) {
			return;
		}

		PopupTorture pop = (PopupTorture)AddPage("PopupTorture", true);
		pop.InitStart(dataTempTorture);
	}

	// 토쳐 (전체 요약 끝)

	// 다크 딜러


	public void InitDarkDealer(CardCmd cardcmd) {
		// Every call resets the selections, disables the select button, restores its default label
		// and hides the filter. The chosen branch then gives the pager and sorter its list, a
		// per-action sort key string and RefreshDarkDealerItem as the refresh callback. Only the
		// consciousness branch initialises the filter.
		eNowDarkDealerAction = cardcmd;

		listSelectDarkDealerItemMonster.Clear();
		listSelectDarkDealerItemPrisoner.Clear();

		btnDarkDealerSelect.interactable = false;

		textDarkDealerSelect.text = BData.GetStrings("UI0101");		//"선택"

		mgrFilterDarkDealer.gameObject.SetActive(false);

		List<SortMgr.SortType> listSort = new List<SortMgr.SortType>();

		Action actIni = () => {
			RefreshDarkDealerItem();
		};

		if(cardcmd == CardCmd.eMonConsciousness) {
			List<long> listGood = new List<long>();
			// The consciousness branch puts the monster UIDs into a new list. The prisoner
			// branches pass on the list returned by GetPlayerPrisonerListByUID directly.
			listGood.AddRange(GC.GetPlayerMonsterListByUID(true));
			SetTopDesc(true, BData.GetStrings("ui_consciousness_action_desc"));
			listSort.AddRange(mgrSortDarkDealer.listMonsterSortStan);

			mgrFilterDarkDealer.Init(actIni);
			mgrPageDarkDealer.Init(listGood.Count, actIni, listGood, false, true);
			mgrSortDarkDealer.Init(listSort, SortMgr.SortType.eNone, "DDConsciousness", actIni, listGood);
		} else if(cardcmd == CardCmd.ePrisonerDeca) {
			List<long> listGood = GC.GetPlayerPrisonerListByUID(true);
			SetTopDesc(true, BData.GetStrings("ui_decadence_action_desc"));
			listSort.AddRange(mgrSortDarkDealer.listPrisonerSrotStan);

			mgrPageDarkDealer.Init(listGood.Count, actIni, listGood, false, true); 
			mgrSortDarkDealer.Init(listSort, SortMgr.SortType.eNone, "DDDecadence", actIni, listGood); 
		} else if(cardcmd == CardCmd.ePrisonerSacrifice) {
			List<long> listGood = GC.GetPlayerPrisonerListByUID(true);
			SetTopDesc(true, BData.GetStrings("ui_sacrifice_action_desc"));
			listSort.AddRange(mgrSortDarkDealer.listPrisonerSrotStan);

			mgrPageDarkDealer.Init(listGood.Count, actIni, listGood, false, true);
			mgrSortDarkDealer.Init(listSort, SortMgr.SortType.eNone, "DDSacrifice", actIni, listGood);
		}
	}

	public void RefreshDarkDealerItem() {
		// Rebuilds the store cards for the current action. Each branch takes the sorter's cached
		// UID list, or a fresh one when none is cached, sorts it, pages it and fills cards with
		// their price. A card is highlighted when its data is in the selection dictionary. The
		// branch ends by setting whether the select button can be pressed.
		bool bEnable = false;

		for(int i=0; i<listDarkStoreCard.Count; i++) {
			listDarkStoreCard[i].gameObject.SetActive(false);
		}

		List<long> listGood = null;
		List<long> listPaging = null;
		List<long> listPassItem = null;

		if(eNowDarkDealerAction == CardCmd.eMonConsciousness) {
			List<PlayerMonsterData> listMonsterSel = new List<PlayerMonsterData>(listSelectDarkDealerItemMonster.Values);

			if(mgrSortDarkDealer.objItems != null) {
				listGood = (List<long>)mgrSortDarkDealer.objItems;
			} else {
				listGood = GC.GetPlayerMonsterListByUID(true);
			}

			mgrSortDarkDealer.Sort(listGood, ItemType.ePlayerMonster);
			// Only the consciousness branch filters and resizes the pager to the filtered count.
			// The prisoner branches page the whole sorted list.
			listPassItem = mgrFilterDarkDealer.Filter(listGood);
			mgrPageDarkDealer.RefreshPage(listPassItem.Count);
			listPaging = mgrPageDarkDealer.Paging(listPassItem);

			bool bFilterSkill = mgrFilterDarkDealer.bSkillFilter;

			for(int i=0; i<listPaging.Count; i++) {
				PlayerMonsterData dataMon = GC.GetPlayerMonster(listPaging[i]);
				if(dataMon == null) {
					continue;
				}
				ScrollItemDarkStore item = nextDarkStoreCard;

				item.InitStoreItem(eNowDarkDealerAction, dataMon, GC.GetConsciousnessPrice(dataMon.sID), mgrFilterDarkDealer);

				bool bSel = listSelectDarkDealerItemMonster.ContainsValue(dataMon);
				item.itemCard.isClick = bSel;
				item.isClick = bSel;
			}

			// The button is enabled only with a selection whose consciousness price, for the first
			// selected monster, is covered by uRefSoul.
			btnDarkDealerSelect.interactable = listMonsterSel.Count > 0
				&& GC.uRefSoul >= GC.GetConsciousnessPrice(listMonsterSel[0].sID);
		} else if(eNowDarkDealerAction == CardCmd.ePrisonerDeca) {
			List<PlayerPrisonerData> listPrisonerSel = new List<PlayerPrisonerData>(listSelectDarkDealerItemPrisoner.Values);

			if(mgrSortDarkDealer.objItems != null) {
				listGood = (List<long>)mgrSortDarkDealer.objItems;
			} else {
				listGood = GC.GetPlayerPrisonerListByUID(true);
			}

			mgrSortDarkDealer.Sort(listGood, ItemType.ePlayerPrisoner);
			listPaging = mgrPageDarkDealer.Paging(listGood);

			for(int i=0; i<listPaging.Count; i++) {
				PlayerPrisonerData dataPri = GC.GetPlayerPrisoner(listPaging[i]);
				if(dataPri == null) {
					continue;
				}
				ScrollItemDarkStore item = nextDarkStoreCard;

				// The decadence price depends on the prisoner's fMentalPer as well as its sID, so
				// the same prisoner can show different prices as its mental changes.
				item.InitStoreItem(eNowDarkDealerAction, dataPri, GC.GetDecadencePrice(dataPri.sID, dataPri.fMentalPer));
				
				bool bSel = listSelectDarkDealerItemPrisoner.ContainsValue(dataPri);
				item.itemCard.isClick = bSel;
				item.isClick = bSel;
			}

			btnDarkDealerSelect.interactable = listPrisonerSel.Count > 0
				&& GC.uRefSoul >= GC.GetDecadencePrice(listPrisonerSel[0].sID, listPrisonerSel[0].fMentalPer);
		} else if(eNowDarkDealerAction == CardCmd.ePrisonerSacrifice) {
			if(mgrSortDarkDealer.objItems != null) {
				listGood = (List<long>)mgrSortDarkDealer.objItems;
			} else {
				listGood = GC.GetPlayerPrisonerListByUID(true);
			}

			mgrSortDarkDealer.Sort(listGood, ItemType.ePlayerPrisoner);
			listPaging = mgrPageDarkDealer.Paging(listGood);

			for(int i=0; i<listPaging.Count; i++) {
				PlayerPrisonerData dataPri = GC.GetPlayerPrisoner(listPaging[i]);
				if(dataPri == null) {
					continue;
				}
				ScrollItemDarkStore item = this.nextDarkStoreCard;

				item.InitStoreItem(eNowDarkDealerAction, dataPri, GC.GetSacrificePrice(dataPri.sID));
				
				bool bSel = listSelectDarkDealerItemPrisoner.ContainsValue(dataPri);
				item.itemCard.isClick = bSel;
				item.isClick = bSel;
			}

			// Sacrifice adds soul instead of spending it (see OnSacrifice), so here any non-empty
			// selection enables the button.
			btnDarkDealerSelect.interactable = listSelectDarkDealerItemPrisoner.Count > 0;
		}
	}

	public void SelectDarkDealerItem(ScrollItemDarkStore item, bool bNull = false) {
		// The button is disabled first, so a bNull early return in the single-select actions
		// leaves it off.
		btnDarkDealerSelect.interactable = false;

		if(eNowDarkDealerAction == CardCmd.eMonConsciousness) {
			// Consciousness and decadence allow one selection: the dictionary is cleared before
			// the new entry is added, and every other visible card is told to un-click.
			listSelectDarkDealerItemMonster.Clear();

			if(bNull) {
				return;
			}

			// 출전 등록은 안됨
			// 잠금 체크는 '무시'

			listSelectDarkDealerItemMonster.Add(item.dataMonster.uID, item.dataMonster);

			for(int i=0; i<listDarkStoreCard.Count; i++) {
				if(!listDarkStoreCard[i].gameObject.activeSelf) {
					continue;
				}

				if(!listSelectDarkDealerItemMonster.ContainsKey(listDarkStoreCard[i].dataMonster.uID)) {
					listDarkStoreCard[i].OnUnClick();
				}
			}

			int nPrice = 0;

			if(listSelectDarkDealerItemMonster.ContainsKey(item.dataMonster.uID)) {
				nPrice = GC.GetConsciousnessPrice(listSelectDarkDealerItemMonster[item.dataMonster.uID].sID);
			}

			// The button needs the chosen monster to be selected and uSoul to cover its
			// consciousness price.
			btnDarkDealerSelect.interactable = listSelectDarkDealerItemMonster.ContainsKey(item.dataMonster.uID)
				&& GC.uSoul >= nPrice;
		} else if(eNowDarkDealerAction == CardCmd.ePrisonerDeca) {
			listSelectDarkDealerItemPrisoner.Clear();

			if(bNull) {
				return;
			}

			// 출전 등록은 안됨
			// 잠금 체크는 '무시'

			listSelectDarkDealerItemPrisoner.Add(item.dataPrisoner.uID, item.dataPrisoner);

			for(int i=0; i<listDarkStoreCard.Count; i++) {
				if(!listDarkStoreCard[i].gameObject.activeSelf) {
					continue;
				}

				if(!listSelectDarkDealerItemPrisoner.ContainsKey(listDarkStoreCard[i].dataPrisoner.uID)) {
					listDarkStoreCard[i].OnUnClick();
				}
			}

			int nPrice = 0;

			if(listSelectDarkDealerItemPrisoner.ContainsKey(item.dataPrisoner.uID)) {
				PlayerPrisonerData dataPri = listSelectDarkDealerItemPrisoner[item.dataPrisoner.uID];
				nPrice = GC.GetDecadencePrice(dataPri.sID, dataPri.fMentalPer);
			}

			btnDarkDealerSelect.interactable = listSelectDarkDealerItemPrisoner.ContainsKey(item.dataPrisoner.uID)
				&& GC.uSoul >= nPrice;
		} else if(eNowDarkDealerAction == CardCmd.ePrisonerSacrifice) {
			// Sacrifice allows many selections: bNull removes the prisoner, anything else adds it.
			// Dictionary.Add throws if that UID is already selected, so a card must deselect
			// before it can be selected again.
			if(bNull) {
				listSelectDarkDealerItemPrisoner.Remove(item.dataPrisoner.uID);
			} else {
				listSelectDarkDealerItemPrisoner.Add(item.dataPrisoner.uID, item.dataPrisoner);
			}

			List<PlayerPrisonerData> listSel = new List<PlayerPrisonerData>(listSelectDarkDealerItemPrisoner.Values);
			int nPrice = 0;

			for(int i=0; i<listSel.Count; i++) {
				nPrice += GC.GetSacrificePrice(listSel[i].sID);
			}

			btnDarkDealerSelect.interactable = listSel.Count > 0;
			// The label shows the summed price in N0 format with an S suffix, or the default label
			// at 0. For example, prisoners priced 1200 and 300 give 1,500S in a culture that
			// groups with commas.
			textDarkDealerSelect.text = nPrice == 0 ? BData.GetStrings("UI0101") : nPrice.ToString("N0") + "S";
		}
	}

	public void OnConfirmDarkDealerItem() {
		// The button is disabled before dispatch. Consciousness and decadence act on the first,
		// and only, selected entry. Sacrifice reads the whole dictionary inside OnSacrifice.
		btnDarkDealerSelect.interactable = false;

		if(eNowDarkDealerAction == CardCmd.eMonConsciousness) {
			List<PlayerMonsterData> listMonsterSel = new List<PlayerMonsterData>(listSelectDarkDealerItemMonster.Values);
			if(listMonsterSel.Count == 0) {
				return;
			}

			OnConsciousness(listMonsterSel[0]);
		} else if(eNowDarkDealerAction == CardCmd.ePrisonerDeca) {
			List<PlayerPrisonerData> listPrisonerSel = new List<PlayerPrisonerData>(listSelectDarkDealerItemPrisoner.Values);
			if(listPrisonerSel.Count == 0) {
				return;
			}

			OnDecadence(listPrisonerSel[0]);
		} else if(eNowDarkDealerAction == CardCmd.ePrisonerSacrifice) {
			List<PlayerPrisonerData> listPrisonerSel = new List<PlayerPrisonerData>(listSelectDarkDealerItemPrisoner.Values);
			if(listPrisonerSel.Count == 0) {
				return;
			}

			OnSacrifice();
		}
	}



	/// <summary>
	/// Turns a prisoner into a monster. isNow skips the cost check and the roll, and always
	/// succeeds. bFreeDecadence skips the charge. dataAfter, when given, replaces the monster data
	/// built from sBat. isAny only controls whether the change animation plays.
	/// </summary>
	public void OnDecadence(PlayerPrisonerData data, bool isNow = false, bool bFreeDecadence = false, PlayerMonsterData dataAfter = null,
						   bool isAny=true) {

		if(!isNow && GC.uRefSoul < GC.GetDecadencePrice(data.sID, data.fMentalPer)) {
			UIMgr.SetMsg(BData.GetStrings("ui_scarce_soul"));
			return;
		}

		float fRandomVal = 0f;
		if (!isNow) {
			// The generator is seeded with the running decadence count, so each count gives a
			// fixed roll for the same random sequence.
			GC.SetRandomSeed(RandomKey.eDecadence, GC.GetInt(ValueKey.eDecadenceCount));
			fRandomVal = GC.GetRandom(0f, 1f);
		}

		short sBat = 0;
		bool bSuccess = false;
		// Success needs the roll to be at or below 1 - fMentalPer. For example, fMentalPer 0.3
		// succeeds on rolls up to 0.7, so a prisoner with less mental left turns more easily.
		bSuccess = isNow || (1f - data.fMentalPer) >= fRandomVal ? true : false;

		if(bSuccess) {
			//적의 의사를 빼앗은 원본 적 유닛을 불러옴 : 각종 버프, 스킬, 의사등을 복원하여 불러오기 위함.
			sBat = (short)(data.sID + 10000);
		} else {
			// On failure the grade is lowered one step at a time until BData returns a non-empty
			// monster list, and a random entry is taken from it. This depends on some grade at or
			// below the prisoner's having monsters.
			byte byCGrade = BData.GetUnit(data.sID).byGrade;
			List<UnitData> listBatMon = BData.GetMonsterByGrade(byCGrade, BData.GetUnit(data.sID).byGrade);
			while(listBatMon.Count == 0) {
				byCGrade -= 1;
				listBatMon = BData.GetMonsterByGrade(byCGrade,  BData.GetUnit(data.sID).byGrade);
			}

			int nRandom = GC.GetRandom(0, listBatMon.Count);
			sBat = listBatMon[nRandom].sID;
		}

		long uMon = GC.CreateNewPlayerMonster(dataAfter == null ?
		                                      GC.GetNewPlayerMonsterData(sBat) :
                                              dataAfter).uID;
		// The prisoner is copied before removal, so the animation still has its data after GC no
		// longer holds it.
		PlayerPrisonerData dataBefore = data.copy;
		GC.RemovePlayerPrisoner(data.uID, false);

		// 비용 차감
		if(!bFreeDecadence) {
			GC.uSoul -= GC.GetDecadencePrice(data.sID, data.fMentalPer);
		}

		// Log
		GC.nTotalFalledHeroGrade += (int)(BData.GetUnit(dataBefore.sID).byGrade + 1);

		this.nSelectBatchMonsterUID = uMon;
		// The count is raised after the roll, so the next decadence is seeded with a new value.
		GC.AddInt(ValueKey.eDecadenceCount, 1);

		// 애니메이션
		if(isAny)
		{
		ShowChangeMonsterFromPrisoner(dataBefore, GC.GetPlayerMonster(uMon));
		}

		// 마무리
		listSelectDarkDealerItemMonster.Clear();
		listSelectDarkDealerItemPrisoner.Clear();

		RefreshDungeon(false);
		
        SettingUI(UIActionType.eMonsterSet);
    }

	public void OnSacrifice(bool bSkip = false) {
		// The price of every selected prisoner is summed. Unless bSkip is set, a total that would
		// push uRefSoul past nDungeonMaxSoul stops here and shows a yes/no prompt under the
		// "EnoughSoul" key.
		long nSouls = 0;

		List<PlayerPrisonerData> listPrisonerSel = new List<PlayerPrisonerData>(listSelectDarkDealerItemPrisoner.Values);
		for(int i=0; i<listPrisonerSel.Count; i++) {
			nSouls += GC.GetSacrificePrice(listPrisonerSel[i].sID);
		}
		if(!bSkip && nSouls + GC.uRefSoul > GC.nDungeonMaxSoul) {
            // The amount that still fits is clamped at 0. Example: max 10000, held 9000 and a sum
            // of 1500 give 1000 that fits ([V1]) and 500 over ([V2]).
            long nGetSoul = GC.nDungeonMaxSoul - GC.uRefSoul < 0 ? 0 : GC.nDungeonMaxSoul - GC.uRefSoul;
			UIMgr.SetYesOrNo("EnoughSoul", BData.GetStrings("ui_enough_soul_msg").Replace("[V1]", "<color=yellow>" + nGetSoul.ToString("N0") + "</color>").Replace("[V2]", "<color=red>" + (nSouls - nGetSoul).ToString() + "</color>"));
			return;
		}

		// 지우기 전에 복사
		List<PlayerPrisonerData> listPrisoner = new List<PlayerPrisonerData>();
		for(int i=0; i<listPrisonerSel.Count; i++) {
			listPrisoner.Add(listPrisonerSel[i].copy);

			GC.RemovePlayerPrisoner(listPrisonerSel[i].uID, false);
		}

		AddSoul((int)nSouls);

		// The popup plays the card-removal and soul-gain animations and closes after 4 seconds.
		// The "NextScene" action waits 4.1 seconds, so it runs just after the popup exits.
		PopupCardAnimation ani = (PopupCardAnimation)AddPage("PopupCardAnimation", true);
		ani.StartRemoveCardAni(listPrisoner);
		ani.StartGetGoodsAni(ItemType.eSoul, nSouls);
		ani.ExitPopup(4f);
		WaitAndActionEnter(4.1f, "NextScene");

		// 마무리
		listSelectDarkDealerItemMonster.Clear();
		listSelectDarkDealerItemPrisoner.Clear();
	}

	// 다크 딜러 (끝)



	// 던전 인포 택탭정보
	public void RefreshDungeonInfo() {
		// Hides every monster card, then shows only the current page of the pager's cached
		// PlayerMonsterData list. When no list is cached, the panel stays empty.
		for(int i=0; i<listDungeonInfoMonsters.Count; i++) {
			listDungeonInfoMonsters[i].gameObject.SetActive(false);
		}

		if(mgrPageDungeonInfoDetail.objItems == null) {
			return;
		}

		List<PlayerMonsterData> listMonster = (List<PlayerMonsterData>)mgrPageDungeonInfoDetail.objItems;
		List<PlayerMonsterData> listPaging = mgrPageDungeonInfoDetail.Paging(listMonster);	// 현재 페이지 아이템만 추출

		for(int i=0; i<listPaging.Count; i++) {
			ScrollItemCard item = itemDungeonInfoMonster;
			item.InitUnitCard(CardCmd.eUnitDetail, listPaging[i], null, false, 0, 0, 0, 0, -1f, 0.75f, null, null, null, false, true, true, true, null);
		}
	}

	// 던전인포
	public void RefreshMonsterBatchInRoom() {
		// Refreshes the lock image of the main room card and of each visible monster card. Hidden
		// cards are skipped.
		this.itemDungeonInfoMainArea.RefreshBatchLockImageForRoom();

		for(int i=0; i<listDungeonInfoMonsters.Count; i++) {
			if(listDungeonInfoMonsters[i].gameObject.activeSelf) {
				listDungeonInfoMonsters[i].RefershBatchLockImage();
			}
		}
	}

	/// <summary>
	/// Shows a room's detail. listBatchMon must not be null. The dark road uses the demon lord's
	/// room card, with count-1 as the placed value. The pager shows one fewer item per page than the
	/// option setting.
	/// </summary>
	public void ShowDungeonInfo(PlayerAreaData dataArea, List<PlayerMonsterData> listBatchMon = null, int nMaxBatchMonster = 0) {
		// A null area or eNone room opens nothing.
		if(dataArea == null || dataArea.eRoomID == RoomKey.eNone) {
			return;
		}

		PlaySoundOneShot("popup_open");
		goDungeonInfoDetail.SetActive(true);
		if(dataArea.eRoomID != RoomKey.eDarkRoad)
		{
			// The last argument is true only when the room's type in BData is eFight.
			itemDungeonInfoMainArea.InitRoomCard(CardCmd.eRoomDetail, dataArea, false, 0, 0f, 1f, true, listBatchMon, BData.GetRoom(dataArea.eRoomID).eRoomType == RoomType.eFight);
		}
		else
		{
			itemDungeonInfoMainArea.InitMWRoomCard(CardCmd.eRoomDetail, dataArea, listBatchMon.Count - 1, nMaxBatchMonster, 1f, listBatchMon, true);
		}

		Action actIni = () => {
			RefreshDungeonInfo();
		};
		mgrPageDungeonInfoDetail.Init(listBatchMon.Count, actIni, listBatchMon, true, true, GC.option.nOnPageCount - 1);
	}

	/// <summary>
	/// The main card shows the given monster instead of a room. As in the room overload,
	/// listBatchMon is read for Count, so callers must pass a list.
	/// </summary>
	public void ShowDungeonInfo(PlayerMonsterData dataMW, List<PlayerMonsterData> listBatchMon = null) {
		PlaySoundOneShot("popup_open");
		goDungeonInfoDetail.SetActive(true);
		itemDungeonInfoMainArea.InitUnitCard(CardCmd.eUnitDetail, dataMW, null, false, 0, 0, 0, 0, -1f, 1f, null, null, null, false, false, true, true, null);

		Action actIni = () => {
			RefreshDungeonInfo();
		};
		mgrPageDungeonInfoDetail.Init(listBatchMon.Count, actIni, listBatchMon, true, true, GC.option.nOnPageCount - 1);
	}

	public void DungeonInfoAnimationStart() {
		// Places the panel 150 units above its anchor, zeroes the timer and raises
		// bDungeonInfoAni. These three fields together are the start state of the slide-in.
		rtDungeonInfo.anchoredPosition = new Vector2(0f, 150f);
		fDungeonInfoAniTime = 0f;
		bDungeonInfoAni = true;
	}

	public void CloseDungeonInfoDetail() {
		PlaySoundOneShot("cancel");
		goDungeonInfoDetail.SetActive(false);
	}
	
	/// <summary>
	/// Coroutine that swaps card visuals over about 9 seconds of scaled time, counted down in
	/// nCheckTime while fDT counts up. It reads the imgFront, imgBlur and imgImage objects from
	/// uGO. rtAfter needs at least two entries and at least as many as rtBefore, and every child of
	/// imgImage and of imgBlur must carry a ParticleSystem.
	/// </summary>
	IEnumerator ChangeCardAnimation(List<RectTransform> rtBefore, List<RectTransform> rtAfter, bool bShowBG = false) {
		float fAniTime = 1f;
		float fPow = 20f;
		float fStartScale = 0.8f;
		float fEndScale = 0.1f;

		Vector3[] arrPos = new Vector3[rtBefore.Count];
		Quaternion[] arrRot = new Quaternion[rtBefore.Count];

		RectTransform rtImage = this.uGO["imgFront"].GetComponent<RectTransform>();
		Transform rtParicle = this.uGO["imgBlur"].transform;
		rtParicle.parent.gameObject.SetActive(bShowBG);
		Transform imgTransform = this.uGO["imgImage"].transform;
		imgTransform.parent.Show();
		//이미지 초기화
		imgTransform.localScale = new Vector3(fEndScale, fEndScale, 1);
		imgTransform.GetComponent<RectTransform>().anchoredPosition = rtAfter[0].position;
		imgTransform.SetSiblingIndex(5);

		imgTransform.GetComponentInChildren<Particles>().b3dUI = false;
		imgTransform.GetComponentInChildren<RectTransform>().position = Vector3.zero;
		imgTransform.GetComponentInChildren<Particles>().Style = false;
		imgTransform.GetComponentInChildren<Image>().color = new Color(1, 1, 1, 0);
		imgTransform.GetComponentInChildren<UISortLayer>().CalcSortingOrder(imgTransform.GetComponentInChildren<UISortLayer>().sortingOrder - 5);
		((RectTransform)imgTransform.GetChild(0).GetChild(0)).anchoredPosition = Vector2.zero;

		// Particles on the glow and background effects are stopped and cleared, so no emission
		// from an earlier run is left when the animation starts.
		for(int i = 0; i < imgTransform.childCount; i++)
		{

			imgTransform.GetChild(i).GetComponent<ParticleSystem>().Stop();
			imgTransform.GetChild(i).GetComponent<ParticleSystem>().Clear();
		}

		for(int i = 0; i < rtParicle.childCount; i++)
		{
			rtParicle.GetChild(i).GetComponent<ParticleSystem>().Stop();
			rtParicle.GetChild(i).GetComponent<ParticleSystem>().Clear();
		}
		// Start positions of the old cards and target rotations from the new cards are saved. Both
		// sets are drawn at 0.8 scale before the first frame.
		for(int i = 0; i < rtBefore.Count; i++) {
			arrPos[i] = rtBefore[i].position;
			arrRot[i] = rtAfter[i].rotation;

			rtBefore[i].localScale = new Vector3(fStartScale, fStartScale);
			rtAfter[i].localScale = new Vector3(fStartScale, fStartScale);
		}

		rtImage.Show();

		float fC = fAniTime*0.5f;
		float fC2 = fAniTime*3f;
		float fRatio = 0f;
		float nDY = 0.15f;

		float fDT = 0f;
		Color imgColor = imgTransform.GetComponentInChildren<Image>().color;
		Vector3 vTemp = Vector3.zero;

		float nSpriteDY = 0.8f;

		float nCheckTime = 9;
		while(nCheckTime > 0f)
		{
			nCheckTime -= Time.deltaTime;
			if((fDT > fAniTime && fDT < fAniTime * 2) || fDT > fC2*2)
			{
				Input.ResetInputAxes();
				continue;
			}
			else
			{
				// Input axes are reset on each pass, so axis input stays zeroed while the
				// animation runs.
				Input.ResetInputAxes();
			}
			int nToIndex = 2;
			if(fDT < fAniTime * nToIndex)
			{
				if(fDT < fAniTime * 2f)
				{
					for(int i = 0; i < imgTransform.GetComponentsInChildren<ParticleSystem>().Length; i++)
					{
						imgTransform.GetComponentsInChildren<ParticleSystem>()[i].Simulate(Time.deltaTime, true, false);
					}
					// Alpha takes fRatio before fRatio is recomputed below, so the fade-in runs
					// one frame behind the scale.
					imgColor.a = fRatio;
					imgTransform.GetComponent<RectTransform>().position = rtAfter[0].position;
					// In the first second fRatio eases out as 1-(1-t)^20. At fDT 0.1 this is
					// 1-0.9^20 ≈ 0.88, so most of the growth happens at once. The glow scales from
					// 0.1 toward 0.8 (doubled), the new cards grow from 0 to 1, and the old cards
					// ease toward 0.8 and rotate toward the saved targets.
					fRatio = 1f - Mathf.Pow(1f - fDT / fAniTime, fPow);
					imgTransform.localScale = Vector3.one * Mathf.Lerp(fEndScale, nSpriteDY, fRatio) * 2;
					imgTransform.GetComponentInChildren<Image>().color = imgColor;
					imgTransform.Translate(Vector3.Lerp(Vector3.zero, new Vector3(0f, 0, 0), fRatio), arrPos[0]);

					for(int i = 0; i < rtBefore.Count; i++)
					{
						rtBefore[i].localScale = Vector3.Lerp(Vector3.one, new Vector3(fStartScale, fStartScale, 1), fRatio);
						rtAfter[i].localScale = Vector3.Lerp(Vector3.zero, Vector3.one, fRatio);
						rtImage.localScale = Vector3.Lerp(Vector3.one, new Vector3(fStartScale, fStartScale, 1), fRatio);
						rtBefore[i].position = arrPos[i];
						rtBefore[i].rotation = Quaternion.Lerp(rtBefore[i].rotation, arrRot[i], Time.deltaTime);
					}
				}
				else if(fDT < 2.5f)
				{
					for(int i = 0; i < imgTransform.GetComponentsInChildren<ParticleSystem>().Length; i++)
					{
						imgTransform.GetComponentsInChildren<ParticleSystem>()[i].Pause(true);
					}
					imgColor.a = 1 - fRatio;
					fRatio = 1f - ((1f - fDT / nCheckTime)*4);
					imgTransform.GetComponent<RectTransform>().position = rtAfter[0].position;
					imgTransform.localScale = Vector3.one * Mathf.Lerp(nSpriteDY, 1f, fRatio) * 2;
					imgTransform.GetComponentInChildren<Image>().color = imgColor;
					if(!bShowBG)
						rtParicle.parent.gameObject.SetActive(false);
					imgTransform.Translate(Vector3.Lerp(new Vector3(0f, 0, 0), new Vector3(0f, 0f, 0), fRatio), arrPos[0]);
					rtAfter[1].localScale = Vector3.Lerp(Vector3.zero, Vector3.one, fRatio);
					rtImage.localScale = Vector3.one;
					rtImage.position = rtAfter[1].position;
				}
				else
				{
					for(int i = 0; i < imgTransform.GetComponentsInChildren<ParticleSystem>().Length; i++)
					{
						imgTransform.GetComponentsInChildren<ParticleSystem>()[i].Stop();
					}
					imgColor.a = 1 - fRatio;
					imgTransform.GetComponent<RectTransform>().position = rtAfter[0].position;
					imgTransform.localScale = Vector3.one * Mathf.Lerp(nSpriteDY, 1f, fRatio);
					imgTransform.GetComponentInChildren<Image>().color = imgColor;
					imgTransform.Translate(Vector3.Lerp(new Vector3(0f, 0, 0), new Vector3(0f, 0f, 0), fRatio), arrPos[0]);
					rtAfter[1].localScale = Vector3.Lerp(Vector3.zero, Vector3.one, fRatio);
					rtImage.localScale = Vector3.one;
					rtImage.position = rtAfter[1].position;
				}
			}
			else if(fDT < nToIndex + fAniTime * 2f && fDT > fAniTime*(nToIndex + 1f))
			{

				// This window uses nCheckTime (9) as the divisor. At fDT 3.5, 1-3.5/9 ≈ 0.61, and
				// 0.61^20 ≈ 0.00005, so fRatio is already about 1 and the above-0.7 branch runs.
				// The old card and the second new card shrink toward zero while the glow fades and
				// rises.
				fRatio = 1f - Mathf.Pow(1f - fDT / nCheckTime, fPow);
				if(fRatio > 0.7f)
				{

					if(!rtImage.gameObject.activeSelf)
					{
						float temp = (fAniTime - fDT) * 2;
						for(int i = 0; i < imgTransform.GetComponentsInChildren<ParticleSystem>().Length; i++)
						{
							imgTransform.GetComponentsInChildren<ParticleSystem>()[i].Play(true);
						}
						rtImage.localScale = rtAfter[0].localScale;
						rtImage.position = rtAfter[0].position;
						rtImage.sizeDelta = rtAfter[0].sizeDelta;
						if(Mathf.Abs(temp) <= Time.deltaTime * nSpriteDY)
						{
							rtImage.Show();
							rtAfter[0].SetAsLastSibling();
							rtParicle.parent.gameObject.SetActive(bShowBG);
						}
					}
					else
					{
						for(int i = 0; i < imgTransform.GetComponentsInChildren<ParticleSystem>().Length; i++)
						{
							imgTransform.GetComponentsInChildren<ParticleSystem>()[i].Pause(true);
						}


					}
				}
				imgColor.a = 1 - fRatio;
				imgTransform.GetComponent<RectTransform>().position = rtAfter[0].position;
				imgTransform.localScale = Vector3.one * Mathf.Lerp(nSpriteDY, 0f, fRatio) * 2;
				imgTransform.GetComponentInChildren<Image>().color = imgColor;
				imgTransform.Translate(Vector3.Lerp(new Vector3(0f, 0, 0), new Vector3(0f, 1, 0), fRatio), arrPos[0]);
				rtBefore[0].localScale = Vector3.one * (1 - fRatio);
				rtAfter[1].localScale = Vector3.one * (1 - fRatio);
			}
			else if(fDT < fAniTime * 2 + nToIndex * fAniTime)
			{
				imgColor.a = 1 - fRatio;
				imgTransform.GetComponentInChildren<Image>().color = imgColor;
				for(int i = 0; i < imgTransform.GetComponentsInChildren<ParticleSystem>().Length; i++)
				{
					imgTransform.GetComponentsInChildren<ParticleSystem>()[i].Pause(true);
				}
				// Between these windows the second new card and the front image are snapped to
				// full scale at the second card's position, and the glow keeps the last fRatio for
				// its alpha.
				rtAfter[1].localScale = Vector3.one;
				rtImage.position = rtAfter[1].position;
				rtImage.localScale = Vector3.one;
			}

			yield return null;
			fDT += Time.deltaTime;
		}

		// After the loop the glow is made transparent and hidden, the front image scale is
		// restored, and every particle system is stopped and cleared so the next run starts clean.
		imgColor.a = 0;
		imgTransform.GetComponentInChildren<Image>().color = imgColor;
		rtImage.localScale = Vector3.one;
		imgTransform.parent.Hide();
		for(int i = 0; i < imgTransform.childCount; i++)
		{

			imgTransform.GetChild(i).GetComponent<ParticleSystem>().Stop();
			imgTransform.GetChild(i).GetComponent<ParticleSystem>().Clear();
		}

		for(int i = 0; i < rtParicle.childCount; i++)
		{
			rtParicle.GetChild(i).GetComponent<ParticleSystem>().Stop();
			rtParicle.GetChild(i).GetComponent<ParticleSystem>().Clear();
		}
		yield return null;
	}
}
