/*
 * Turns a chosen task card into its screen and keeps the run state in step. SelectActionCard
 * advances the day, refills rush-mode action points, dispatches through LoadActionCard, pays
 * dungeon gold and relic experience, then refreshes the minimap and saves. LoadActionCard routes
 * each TaskKey to a battle scene change, a card selector fed by "key,count" strings in
 * GC.listCardSelector, or a dealer, event, hero upgrade or astrologer screen. Selector entries are
 * added just before SettingUI is called and cleared when the switch ends. The remaining methods
 * build battle reward items, store lists, event choices and rush-mode hero upgrade bunches, and
 * run the fades around UI changes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using CC;

public partial class pageDefence : UIMgr
{
	public void SelectActionCard(TaskKey eKey, int nIdxX, int nIdxY) {
		GC.SetTaskTreePoint(nIdxX, nIdxY);
		// Stores the chosen cell as a one-row, two-column array: X in column 0, Y in column 1.
		GC.current.arrLastActionPoint = new int[1,2] { { nIdxX, nIdxY } };

		// Stays 1 outside rush mode. In rush mode a dungeon card sets it to the full dungeon AP
		// maximum, which scales both the gold and the relic level-ups below.
		int nAttackFactor = 1;
		if (GC.current.eBattleMode == BattleMode.eRush) {
			// Rush mode skips ten days per card and refills the AP of the chosen dungeon or event
			// kind; normal mode advances one day.
			GC.nDay += 10;

			if (eKey == TaskKey.eDungeon)
				nAttackFactor = GC.nAPDungeon = GC.nAPDungeonMAX;
			else if (eKey == TaskKey.eEvent)
				GC.nAPEvent = GC.nAPEventMAX;
		}
		else
			GC.nDay++;

		GC.SetRandomSeed(RandomKey.eNone);
		LoadActionCard(eKey);

		if (eKey == TaskKey.eDungeon) {
			// Gold is visit gold times prisoner count times the factor, for example 5 × 4
			// prisoners × 3 = 60; no prisoners pays nothing.
			int nDungeonGold = (int)GC.nDungeonVisitGold * GC.current.dictPrisoner.Count * nAttackFactor;
			GC.nGold += nDungeonGold;
			if (GC.CheckRelic(RelicKey.eMassageParlor)) {
				// Number of levels each monster gains, already multiplied by the rush factor.
				int nLevelUp = GC.GetRelicValue01ToInt(RelicKey.eMassageParlor) * nAttackFactor;
				long nExp = 0;
				foreach(var data in GC.current.dictMonster) {
					// Reset per monster, because each monster's sum depends on its own level and
					// grade.
					nExp = 0;
					// Lv 10 -> Lv +5 = ( Lv 11 + Lv 12 .... + Lv 15) 
					for (int a = 0; a < nLevelUp; a++)
						nExp += GC.CalcNeedExpMonster((int)data.Value.nLevel + a, (byte)data.Value.byGrade);
					
					// Adds the summed experience; AutoLevelUpMonster is then expected to turn it
					// into the promised levels.
					data.Value.nNewExp += nExp;
					GC.AutoLevelUpMonster(data.Value, true);
				}
			}
		}
		else if (eKey == TaskKey.eSpecialBattle)
			GC.SetQuestFail(QuestType.eSurvivalNoSpecial);
		else if (eKey == TaskKey.eEvent)
			GC.SetQuestFail(QuestType.eSurvivalNoEvent);

		SettingActionMiniMap();
		SaveData();
	}
	/// <summary>
	/// With bSceneChange the coroutine loads the "2_Defence" scene behind a black fade; otherwise
	/// the battle UI is set up in place. Both paths record the battle type first.
	/// </summary>
	public void LoadActionBattle(TaskKey eKey, bool bSceneChange = false, float fFadeIn = 1, float fFadeOut = 1) {
		GC.eBattleType = eKey;
		GC.eDungeonUIType = UIActionType.eBattle;

		if (bSceneChange) {
			StartCoroutine(WaitAndChangeScene(0f, "2_Defence", fFadeIn, fFadeOut, Color.black));
		}
		else {
			SettingUI(GC.eDungeonUIType);
		}
	}
	public void LoadActionCard(TaskKey eKey, float fFadeIn = 1, float fFadeOut = 1) {
		// The dark dealer needs an altar; without one the card plays as a general battle.
		if (eKey == TaskKey.eDarkDealer && !GC.bHaveAlter)
			eKey = TaskKey.eGeneralBattle;

		// Only the total dealer sets a skip message and command, so every other card starts with
		// both empty.
		strSkipMsg = string.Empty;
		strSkipCmd = string.Empty;

		GC.eBattleType = eKey;
		switch (eKey) {
		case TaskKey.eHeroUpgrade:
			listHeroUpgradeBunch.Clear();
			GC.SetRandomSeed(RandomKey.eHeroUpgrade);

			if (GC.current.eBattleMode != BattleMode.eRush) {
				SettingUI(UIActionType.eHeroUpgrade);
				InitHeroUpgradeCard();
			} else {
				// In rush mode hero upgrades are picked from three bunches in the card selector
				// rather than the single-card upgrade screen.
				GC.listCardSelector.Add("eHeroUpgradeBunch,3");
				SettingUI(UIActionType.eCardSelector);
			}
			break;
		case TaskKey.eAstrologer:
			eNowSceneTypeSub = SceneType.eMonsterSkillChange;
			InitAstrologer();
			break;
		case TaskKey.eGeneralBattle:
		case TaskKey.eSpecialBattle:
		case TaskKey.eBossBattle:
			LoadActionBattle(eKey, true, 1f, 1f);
			break;
		case TaskKey.eDarkDealer:
			SettingUI(UIActionType.eDarkDealer);
			SetDarkDealerAction();
			break;
		case TaskKey.eDungeon:
			GC.listCardSelector.Add("eDungeon,3");
			SettingUI(UIActionType.eCardSelector);
			break;
		case TaskKey.eEvent:
			#region Boss Stage Event -> monster battle

			// if not rush mode
			if (GC.current.eBattleMode != BattleMode.eRush) {
				// The roll is drawn even when it goes unused. Since && binds tighter than ||, the
				// condition reads: no eUnknowRelic6 relic, and either a battle was already pending
				// or no event was pending and the roll is below 15.
				int nRand = GC.GetRandom(0, 100);
				if (!GC.CheckRelic(RelicKey.eUnknowRelic6) &&
					(GC.current.eLastActionEventKey == EventKey.eBattle || GC.current.eLastActionEventKey == EventKey.eNone && nRand < 15)) {
					// Recording eBattle makes a reload of this card resume the battle instead of
					// rolling again.
					GC.current.eLastActionEventKey = EventKey.eBattle;
					LoadActionBattle(TaskKey.eGeneralBattle, true);
				}
				else {
					WaitAndSettingUI(0f, fFadeOut, fFadeIn, UIActionType.eActionEvent);

					GC.listCardSelector.Clear();
					// A pending event key is replayed, so reloading shows the same event;
					// otherwise a new random event is drawn.
					InitActionEvent(GC.current.eLastActionEventKey == EventKey.eNone ? GC.GetRandomEvent() : BData.GetEvent(GC.current.eLastActionEventKey));
				}
			}
			// if rush mode
			else {
				GC.listCardSelector.Clear();
				// Rush mode offers three event cards when nothing is pending, else it reopens the
				// pending event directly.
				if (GC.current.eLastActionEventKey == EventKey.eNone) {
					GC.listCardSelector.Add("eEvent,3");

					SettingUI(UIActionType.eCardSelector);
				} else {
					WaitAndSettingUI(0f, fFadeOut, fFadeIn, UIActionType.eActionEvent);

					InitActionEvent(BData.GetEvent(GC.current.eLastActionEventKey));
				}
			}

			#endregion

			break;
		case TaskKey.eTreasure:
			listTreasureBunch.Clear();
			GC.SetRandomSeed(RandomKey.eTreasure);

			if (GC.current.eBattleMode != BattleMode.eRush) {
				GC.listCardSelector.Add("eRelic,3");
			} else {
				GC.listCardSelector.Add("eTreasureBunch,3");
			}
			SettingUI(UIActionType.eCardSelector);
			// A stored bunch from an earlier visit is shown again; it must hold a List<RelicKey>
			// or the cast throws.
			if (GC.current.objBunchItems != null)
				InitBunchDetail((List<RelicKey>)GC.current.objBunchItems);

			break;
		case TaskKey.eTotalDealer:
			bTotalStoreIn = true;
			strSkipMsg = BData.GetStrings("ui_skip_store");
			strSkipCmd = "SkipTotalDealer";

			GC.listCardSelector.Add("eTotalDealer,5");
			SettingUI(UIActionType.eCardSelector);

			// A store item already bought inside the total dealer reopens by recursing into that
			// item's own task type.
			if (GC.current.eLastActionStoreItem != ActionStoreKey.eNone)
				LoadActionCard(BData.GetActionStoreData(GC.current.eLastActionStoreItem).eType);
			
			break;
		case TaskKey.eDealer:
		case TaskKey.eMonsterDealer:
		case TaskKey.eRoomDealer:
		case TaskKey.eEquipmentDealer:
			// If a dealer item was pending, its store opens at once; otherwise the dealer screen
			// comes in through a fade.
			eNowSceneTypeMain = SceneType.eDealers;
			InitStoreList(eKey);
			if (GC.current.eLastActionStoreItem != ActionStoreKey.eNone) {
				SettingUI(UIActionType.eActionDealer);
				LoadActionCardStore(GC.current.eLastActionStoreItem);
			}
			else {
				WaitAndSettingUI(0f, fFadeOut, fFadeIn, UIActionType.eActionDealer);
			}
			break;
		}
		bRefreshTopbar = true;
		GC.listCardSelector.Clear();
	}

	//----- Object or UI Setting

	public Coroutine WaitAndSettingUIUnder(float fDelay, float fFadeOut, float fWait, float fFadeIn, bool bNextScene, UIActionType eType = UIActionType.eNone) {
		// Returns the coroutine so callers can wait for or stop the transition.
		Coroutine _coroutine = StartCoroutine(SettingUIUnder(fDelay, fFadeOut, fWait, fFadeIn, bNextScene, eType));
		return _coroutine;
	}
	/// <summary>
	/// Hides the screen with imgTopUnderScreen. It fades the cover in over fFadeOut, waits fWait
	/// counted from the start of that fade, swaps the content, then fades the cover out over
	/// fFadeIn. The topbar graphic stays disabled until the swap is done.
	/// </summary>
	public IEnumerator SettingUIUnder(float fDelay, float fFadeOut, float fWait, float fFadeIn, bool bNextScene, UIActionType eType) {
		grTopbar.enabled = false;
		if (fDelay > 0)
			yield return new WaitForSeconds(fDelay);

		imgTopUnderScreen.gameObject.SetActive(true);

		// Fade_Out 1f -> Fade_Wait 2f -> Fade_In -> 1f
		float fTime = 0f;
		imgTopUnderScreen.canvasRenderer.SetAlpha(0f);
		imgTopUnderScreen.CrossFadeAlpha(1.0f, fFadeOut, false);
		if (fWait > 0)
			yield return new WaitForSeconds(fWait);

		// Either advances to the next scene or switches to eType while the cover is up.
		if (bNextScene)
			NextScene();
		else
			SettingUI(eType);

		// Alpha is forced to full so the fade-in starts from a complete cover, even if the
		// fade-out had not finished within fWait.
		imgTopUnderScreen.canvasRenderer.SetAlpha(1f);
		imgTopUnderScreen.CrossFadeAlpha(0f, fFadeIn, false);
		grTopbar.enabled = true;
		if (fFadeIn> 0)
			yield return new WaitForSeconds(fFadeIn);
		// The cover is deactivated only after the fade-in has had its time, so it never blocks
		// input once it is invisible.
		imgTopUnderScreen.gameObject.SetActive(false);
	}
	public void WaitAndSettingUI(float fDelay, float fFadeOut, float fFadeIn, UIActionType eType) {

		// The UI switch is delayed by fDelay + fFadeOut so it lands when the shutter is fully
		// dark; for example, a delay of 0 and a fade-out of 1 switch after 1 second.
		StartCoroutine(WaitAndSettingUI(fDelay + fFadeOut, eType, null, true));
		Shutter.single.Fade(string.Empty, fDelay, fFadeIn, fFadeOut);
	}
	/// <summary>
	/// bNull clears the selection whatever eType is. A null objItem keeps eType with a null object
	/// and skips the casts; types not listed are stored uncast.
	/// </summary>
	public void SetSelectItem(ItemType eType, object objItem = null, bool bNull = false) {
		if (bNull) {
			eSeleType = ItemType.eNone;
			objSeleItem = null;
		}
		else {
			eSeleType = eType;
			objSeleItem = objItem;
			// The casts check that a given objItem matches eType and throw InvalidCastException on
			// a mismatch.
			switch (objItem == null ? ItemType.eNone : eType) {
			case ItemType.eBunch:
				objSeleItem = (BattleReward)objItem;
				break;
			case ItemType.eRoomComponent:
				objSeleItem = (PlayerRoomComponentData)objItem;
				break;
			case ItemType.eHero:
				// Unboxing needs a boxed short exactly; a boxed int here throws.
				objSeleItem = (short)objItem;
				break;
			case ItemType.eMW:
				objSeleItem = (PlayerMonsterData)objItem;
				break;
			case ItemType.eRoom:
				objSeleItem = (PlayerAreaData)objItem;
				break;
			case ItemType.eUnit:
				objSeleItem = (PlayerMonsterData)objItem;
				break;
			case ItemType.eEgg:
				objSeleItem = (short)objItem;
				break;
			case ItemType.eRelic:
				objSeleItem = (RelicKey)objItem;
				break;
			case ItemType.eUID:
				objSeleItem = (long)objItem;
				break;
			case ItemType.eEquipment:
				objSeleItem = (PlayerEquipmentData)objItem;
				break;
			case ItemType.eStoreItem:
				objSeleItem = (ScrollItemActionStore)objItem;
				break;
			case ItemType.eBook:
				objSeleItem = (BookKey)objItem;
				break;
			}
		}
	}
	
	//----- HeroUpgrade
	#region

	public void SetSelectHeroUpgrade(ScrollItemHeroUpgrade item) {
		// Only one upgrade card stays clicked: every other card is unclicked before the key is
		// stored and the confirm panel opens.
		for (int a = 0; a < this.listHeroUpgradeItem.Count; a++) {
			if (item == listHeroUpgradeItem[a])
				continue;

			if (this.listHeroUpgradeItem[a].isClick)
				this.listHeroUpgradeItem[a].isClick = false;
		}

		eHeroUpgradeKey = item.eKey;

		goHeroUpgradeConfirm.SetActive(true);
	}

	public void OnSaveHeroUpgrade() {
		// The flag returned by AddHeroUpgrade picks the follow-up: a dungeon refresh with a
		// delayed next scene, the monster set screen, or an immediate next scene.
		int nFlag = GC.AddHeroUpgrade(eHeroUpgradeKey);
		PlaySoundOneShot("hero_upgrade", 0.15f);

		goHeroUpgradeConfirm.SetActive(false);

		// if add base stat heroupgrade
		if (nFlag == 1) {
			RefreshDungeon(false);
			StartCoroutine(ViewBatchRoomMonster(false, 0f));
			WaitAndActionEnter(1.5f, "NextScene");
		}
		// if add deck change
		else if (nFlag == 2) {
			SettingUI(UIActionType.eMonsterSet);
		}
		else {
			WaitAndActionEnter(0, "NextScene");
		}
	}
	
	#endregion

	//----- BattleReward
	#region
	public void InitBattleRewardUI() {
		// Hides every reward slot, settles the single-relic picks, auto-collects gold and soul if
		// the options allow, then builds one item per remaining reward entry.
		for (int a = 0; a < listBattleRewardItem.Count; a++) {
			listBattleRewardItem[a].gameObject.SetActive(false);
		}

		bBattleRewardEnd = false;

		#region 유물 보상 랜덤 설정

		// Read before reseeding only to test whether the relic pool is empty; with an empty pool
		// every eRelicOne reward is dropped.
		List<RelicKey> listRelicAll = GC.listRandomRelic;
		List<RelicKey> listRelicTemp = new List<RelicKey>();
		int nCntRelicOne = 0;
		for (int i = 0; i < GC.listBattleReward.Count; i++) {
			if (GC.listBattleReward[i] == ItemType.eRelicOne)
				nCntRelicOne++;
		}
		if (nCntRelicOne > 0) {
			if (listRelicAll.Count == 0) {
				while (GC.listBattleReward.Contains(ItemType.eRelicOne))
					GC.listBattleReward.Remove(ItemType.eRelicOne);
			}
			else {
				GC.SetRandomSeed(RandomKey.eBattleRewardRelicOne, 0);
				// Re-read after seeding with this reward's key so the picks follow that seed.
				listRelicAll = GC.listRandomRelic;

				RelicKey eReserved = RelicKey.eNone;
				// Takes one relic per eRelicOne slot from the front of the list and remembers the
				// last one marked bLoop.
				for (int a = 0; a < nCntRelicOne; a++) {
					if (a >= listRelicAll.Count) break;
					listRelicTemp.Add(listRelicAll[a]);
					if (BData.GetRelic(listRelicAll[a]).bLoop) {
						// reserve
						eReserved = listRelicAll[a];
					}
				}
				// Missing slots are filled with the remembered loop relic. For example, 3 slots
				// with a one-relic list holding a loop relic R give [R, R, R]; without a loop
				// relic the list stays short and extra slots are removed below.
				if (nCntRelicOne > listRelicTemp.Count && eReserved != RelicKey.eNone) {
					for (int a = nCntRelicOne - listRelicTemp.Count; a > 0; a--) {
						listRelicTemp.Add(eReserved);
					}
				}
			}
		}

		#endregion

		#region 자동 획득
		// Collected rewards are removed from the list, so no card is built for them.
		if (GC.option.bAutoGold && GC.listBattleReward.Contains(ItemType.eGold)) {
			AddGold(nBattleGold);
			nBattleGold = 0L;
			GC.listBattleReward.Remove(ItemType.eGold);
		}
		if (GC.option.bAutoSoul && GC.listBattleReward.Contains(ItemType.eSoul)) {
			AddSoul((int)uBattleSoul);
			uBattleSoul = 0L;
			GC.listBattleReward.Remove(ItemType.eSoul);
		}
		#endregion

		// The index only advances after an item is built; every branch that removes an entry uses
		// continue, so the loop re-checks the same position against the shrunken list.
		for (int a = 0; a < GC.listBattleReward.Count; ) {

			object obj = null;
			if (GC.listBattleReward[a] == ItemType.eGold) {
				obj = (int)nBattleGold;
			} else if (GC.listBattleReward[a] == ItemType.eSoul) {
				obj = (int)uBattleSoul;
			} else if (GC.listBattleReward[a] == ItemType.eRelicOne) {
				if (listRelicTemp.Count == 0) {
					GC.listBattleReward.Remove(ItemType.eRelicOne);
					continue;
				}
				// Takes the next relic from the front of the prepared list.
				RelicKey e = listRelicTemp[0];
				if (listRelicTemp.Contains(e))
					listRelicTemp.Remove(e);

				obj = e;
				if (e == RelicKey.eNone) {
					GC.listBattleReward.Remove(ItemType.eRelicOne);
					continue;
				}

			} else if (GC.listBattleReward[a] == ItemType.eRareRelics) {
				// When no boss relic is left, a generic battle reward entry is appended and
				// processed later in this same loop.
				if (GC.listRandomBossRelic.Count <= 0) {
					GC.listBattleReward.Add(ItemType.eBattleReward);
					GC.listBattleReward.Remove (ItemType.eRareRelics);
					continue;
				}
			} else if (GC.listBattleReward[a] == ItemType.eRelicBunch) {
				// A relic bunch passes its whole relic list as the item's object; an empty bunch
				// is dropped.
				List<RelicKey> listRelicBunch = GC.listRandomRelicBunch;
				if (listRelicBunch.Count == 0) {
					GC.listBattleReward.Remove(ItemType.eRelicBunch);
					continue;
				}
				obj = listRelicBunch;
			}

			nextBattleReward.InitItem(GC.listBattleReward[a], obj);
			a++;
		}
	}
	
	#endregion
	
	//----- Store

	public void InitStoreList(TaskKey eType = TaskKey.eNone, List<ActionStoreKey> listStoreItem = null) {

		//Setting Btn
		btnActionStoreBack.gameObject.SetActive(false);
		// Rush mode swaps the next button for a rush back button.
		if (GC.current.eBattleMode == BattleMode.eRush) {
			btnActionStoreBackRush.gameObject.SetActive(true);
			btnActionStoreNext.gameObject.SetActive(false);
		} else {
			btnActionStoreNext.gameObject.SetActive(true);
			btnActionStoreBackRush.gameObject.SetActive(false);
		}
		srStoreScroll.horizontalNormalizedPosition = 0f;

		itemSpecialModiStore = null;
		itemSpecialMonModiStore = null;

		#region Object Refresh Setting
		// Every store card is reset, hidden and made non-interactive before the list is filled
		// again.
		for (int a = 0; a < listStoreCard.Count; a++) {
			listStoreCard[a].itemCard.rtTransform.localScale = Vector2.one;
			listStoreCard[a].itemCard.btnCard.interactable = false;
			listStoreCard[a].gameObject.SetActive(false);
		}
		#endregion
		
		#region Action Store Item Setting

		// Without a given list, entries come from all store data. A specific dealer type keeps
		// only its own entries; eDealer keeps any entry that is not bActive. Sub entries are
		// always skipped, and egg entries are skipped in the eZeroBattleEgg world.
		if (listStoreItem == null) {
			List<ActionStoreData> listStoreData = new List<ActionStoreData>(BData.dictActionStore.Values);
			for (int a = 0; a < listStoreData.Count; a++) {
				if (eType != TaskKey.eDealer && listStoreData[a].eType != eType)
					continue;
				if (eType == TaskKey.eDealer && listStoreData[a].bActive)
					continue;
				//최고 상점에 활성화 상점을 리스트업 하지 않음.
				if (listStoreData[a].bSub)
					continue;
				if (GC.CheckPlayerWorld(WorldKey.eZeroBattleEgg) && listStoreData[a].eKey == ActionStoreKey.eEgg)
					continue;

				ScrollItemActionStore item = GetStoreItem();
				item.InitStoreItem(listStoreData[a].eKey);

				// The room and monster modification cards are kept in fields because they are
				// cleared at the start of each rebuild.
				if (listStoreData[a].eKey == ActionStoreKey.eRoomModi)
					itemSpecialModiStore = item;
				else if (listStoreData[a].eKey == ActionStoreKey.eMonModi)
					itemSpecialMonModiStore = item;
			}
		} else {
			// A given list is shown in its order without any filtering.
			for (int a = 0; a < listStoreItem.Count; a++) {
				ScrollItemActionStore item = GetStoreItem();
				item.InitStoreItem(listStoreItem[a]);
			}
		}

		#endregion
	}

	//----- Action Event

	#region
	public void InitStartOptionEvnet(List<StartOptionData> _data) {
		// Reuses the event screen for start options under the monster gate image. The description
		// follows the last entry: UI0129 if it is eStartOptionEnd, else UI0128. Each entry becomes
		// one choice with no label text and no terms.
		for (int i = 0; i < listEventItem.Count; i++) {
			listEventItem[i].goItem.SetActive(false);
			listEventItem[i].btnDist.enabled = false;
		}
		for (int i = 0; i < listEventReward.Count; i++) {
			listEventReward[i].gameObject.SetActive(false);
		}

		imgActionEventBG.sprite = imgEventImage.sprite = ResourceMgr.GetEventSprite("eMonsterGate");
		eNowSceneTypeMain = SceneType.eStartOption;

		for (int i = 0; i < _data.Count; i++) {
			if (_data[i].eKey.Equals(EventKey.eStartOptionEnd)) {
				txtEventDesc.text = BData.GetStrings("UI0129");
			}
			else {
				txtEventDesc.text = BData.GetStrings("UI0128");
			}
			GetActionEventItem().InitDist(string.Empty, _data[i].arrCmd, _data[i].arrSubDist, null, null);
		}
	}

	// 운명의 갈림길 (이벤트 마다 컨텐츠 다름)
	public void InitActionEvent(EventData _data = null) {
		// Resets choice slots, rewards and the success marker before showing an event; a null
		// argument draws a random event.
		for (int i = 0; i < listEventItem.Count; i++) {
			listEventItem[i].goItem.SetActive(false);
			listEventItem[i].btnDist.enabled = false;
		}
		for (int i = 0; i < listEventReward.Count; i++) {
			listEventReward[i].gameObject.SetActive(false);
		}
		goEventRewardDetail.SetActive(false);

		aryNextEventKeys = null;
		nTempEventSuccess = -1;
		eNowSceneTypeMain = SceneType.eEvent;
		isInitEvent = true;

		if (_data != null)
			dataActionEvent = _data;
		else
			dataActionEvent = GC.GetRandomEvent();

		// Logging the key and storing it as the last event lets a reload through LoadActionCard
		// reopen this same event.
		GC.current.listEvent.Add(dataActionEvent.eKey);
		GC.AddItemLog(ItemType.eEvent, dataActionEvent.eKey);
		GC.current.eLastActionEventKey = dataActionEvent.eKey;

		txtEventDesc.text = dataActionEvent.strMsg;
		imgActionEventBG.sprite = imgEventImage.sprite = dataActionEvent.sprite;

		// A "-" text marks an unused choice slot, so an event shows up to three choices in order.
		if (!dataActionEvent.strDist01.Equals("-"))
			GetActionEventItem().InitDist(dataActionEvent.strDist01, dataActionEvent.arrCmd01, dataActionEvent.arrSubDist01, dataActionEvent.arrCmdTerms01, dataActionEvent.arrCmdTermsValue01);
		if (!dataActionEvent.strDist02.Equals("-"))
			GetActionEventItem().InitDist(dataActionEvent.strDist02, dataActionEvent.arrCmd02, dataActionEvent.arrSubDist02, dataActionEvent.arrCmdTerms02, dataActionEvent.arrCmdTermsValue02);
		if (!dataActionEvent.strDist03.Equals("-"))
			GetActionEventItem().InitDist(dataActionEvent.strDist03, dataActionEvent.arrCmd03, dataActionEvent.arrSubDist03, dataActionEvent.arrCmdTerms03, dataActionEvent.arrCmdTermsValue03);

		// If the selector list holds entries when the event opens, the card selector is shown over
		// it.
		if (GC.listCardSelector.Count != 0){
			SettingUI(UIActionType.eCardSelector);
		}

		SaveData();
	}

	/// <summary>
	/// Each command is "Name,argument" split on commas. The first part must parse as an EventCmd,
	/// or Enum.Parse throws. Every handled command reuses the single itemEventReward card, so the
	/// last matching command is the one shown, and its tooltip opens only if some command matched.
	/// </summary>
	public void InitEventRewardDetail(string[] arrCmd) {
		for (int i = 0; i < listEventReward.Count; i++) {
			listEventReward[i].gameObject.SetActive(false);
		}

		ScrollItemCard itemReward = null;
		for (int i = 0; i < arrCmd.Length; i++) {
			var aryCmd = arrCmd[i].Split(',');
			EventCmd eCmd = (EventCmd)EventCmd.Parse(typeof(EventCmd), aryCmd[0]);
			ScrollItemCard item = null;

			switch (eCmd) {
			case EventCmd.eGainSpecificBook: {
					BookKey eBook = (BookKey)BookKey.Parse(typeof(BookKey), aryCmd[1]);
					item = itemEventReward;
					item.InitBookCard(CardCmd.eBook, eBook);
					break;
				}
			case EventCmd.eGainSpecificEquip: {
					var dataEquip = BData.GetEquipment(short.Parse(aryCmd[1]));
					item = itemEventReward;
					item.InitEquipmentCardForDic(dataEquip);
					break;
				}
			case EventCmd.eGainSpecificMonster: {
					var dataUnit = BData.GetUnit(short.Parse(aryCmd[1]));
					item = itemEventReward;
					item.InitUnitCardForDic(dataUnit);
					break;
				}
			case EventCmd.eGainSpecificRelic: {
					RelicKey eRelic = (RelicKey)RelicKey.Parse(typeof(RelicKey), aryCmd[1]);
					item = itemEventReward;
					item.InitRelicCardForDic(eRelic);
					break;
				}
			case EventCmd.eGainSpecificRoom:
			case EventCmd.eShrine: {
					RoomKey eRoom = (RoomKey)RoomKey.Parse(typeof(RoomKey), aryCmd[1]);
					item = itemEventReward;
					item.InitRoomCardForDic(eRoom);
					break;
				}
			}
			if (item != null)
				itemReward = item;
		}

		goEventRewardDetail.SetActive(true);

		if (itemReward != null)
			ShowEventRewardTooltip(itemReward);
	}

	public void CloseEventRewardDetail() {
		goEventRewardDetail.SetActive(false);
	}

	public void ShowEventRewardTooltip(ScrollItemCard item) {
		item.ShowTooltip();
	}
	#endregion

	//----- Card Hero Upgrade
	#region

	public void InitHeroUpgradeCardByRushMode() {
		// Bunches are built only when none exist, so reopening the selector shows the same three
		// bunches.
		if (listHeroUpgradeBunch.Count == 0) {
			List<HeroUpgradeKey> allHeroUpgrade = GC.listRandomHeroUpgrade;
			List<Dictionary<HeroUpgradeKey, int>> diclHeroUpgrade = new List<Dictionary<HeroUpgradeKey, int>>();
			for (int i = 0; i < 3; i++) {
				Dictionary<HeroUpgradeKey, int> dicHeroUpgrade = new Dictionary<HeroUpgradeKey, int>();
				List<HeroUpgradeKey> listHUSelected = new List<HeroUpgradeKey>();
				// Each bunch takes up to three distinct keys; a pool smaller than three ends the
				// draw when all of its keys are used.
				while (dicHeroUpgrade.Count < 3) {
					if (dicHeroUpgrade.Count == allHeroUpgrade.Count) {
						break;
					}

					HeroUpgradeKey eKey = allHeroUpgrade[GC.GetRandom(0, allHeroUpgrade.Count)];
					if (dicHeroUpgrade.ContainsKey(eKey))
						continue;

					dicHeroUpgrade.Add(eKey, 1);
					listHUSelected.Add(eKey);
				}

				int cnt = dicHeroUpgrade.Count;
				// The target total is the bunch maximum plus the infinite-difficulty factor.
				int maxcnt = GC.RUSHMODE_HEROUPGRADE_BUNCH_MAX_CNT +
					(int) GC.GetCustomDifficultFactor1(CustomDifficultKey.eInfinite);

				// Add one by one to make random
				if (listHUSelected.Count > 0) {
					// Extra counts go to random picks until the total reaches the target. For
					// example, three keys with a target of 5 get two extra increments, such as
					// {A:2, B:1, C:2}.
					for (; maxcnt > cnt; cnt++) {
						HeroUpgradeKey eHU = listHUSelected[GC.GetRandom(0, listHUSelected.Count)];
						dicHeroUpgrade [eHU]++;
					}
				}

				diclHeroUpgrade.Add(dicHeroUpgrade);
			}

			listHeroUpgradeBunch = diclHeroUpgrade;
		}

		for (int i = 0; i < 3; i++) {
			ScrollItemCard item = GetCardSelectItem();
			item.InitSimpleCard(CardCmd.eHeroUpgradeBunch, BData.GetStrings("ui_hero_upgrade_card_bunch"), string.Empty,
				BData.GetStrings("ui_hero_upgrade_card_bunch_desc"),
				ResourceMgr.GetEtcSprite("HeroUpgradeBunch"), GC.vLevelUpCardSize,
				1f, listHeroUpgradeBunch[i], TextAnchor.MiddleCenter);
		}
	}
	
	#endregion
	
	#region TutorialRelated 

	public void SetRandomEventByRush() {
		
		// With tutorial
		if (PlayerPrefs.GetInt("TutorialEventByRush", 0) == 0) {
			nowTutorialKind = TutorialKinds.eEventByRush;
			ShowTutorial(TutorialKinds.eEventByRush);
			PlayerPrefs.SetInt("TutorialEventByRush", 1);
		}

		goAPPanel.SetActive(true);
		textAP.text = GC.nAPEvent.ToString("N0");
		imgAPIcon.sprite = ResourceMgr.GetEtcSprite("event_icon");

		// Clears the pending event so a pick from these cards starts fresh, and seeds the draw
		// with the current event AP.
		GC.current.eLastActionEventKey = EventKey.eNone;
		GC.SetRandomSeed(RandomKey.eRandomEvent, GC.nAPEvent);
		List<EventKey> listRandomEvent = GC.listRandomEvent;

		for (int i = 0; i < 3; i++) {
			// Shows up to three event cards, fewer when the random list is shorter.
			if (listRandomEvent.Count <= i)
				break;
			
			EventData data = BData.GetEvent(listRandomEvent[i]);
			ScrollItemCard item = GetCardSelectItem();
			item.InitSimpleCard(CardCmd.eEvent, data.strName, BData.GetStrings("UI0113"), "\n" + data.strMsg, data.sprite,
				GC.vTortureSize, 1f, data.eKey, TextAnchor.UpperCenter);
		}
	}

	#endregion
}
