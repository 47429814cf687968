/*
 * Switches the defence page between its UI modes and runs the small UI animations and power-button
 * refreshes those modes use. SettingUI is the hub: it hides every view, records the mode in
 * GC.eDungeonUIType, turns on that mode's panels, prepares lists, tutorials and card queues, then
 * picks music and camera zoom. The card-selector flow depends on an order of calls: a "Cmd,count"
 * string is queued in GC.listCardSelector, and a later eCardSelector call consumes it, as
 * ReturnToDungeonCardSelector does. Panel and button slide-ins are coroutines driven by unscaled
 * time, and GetTopbarMonViewListItem pools top-bar list items by reusing inactive ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CC;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class pageDefence : UIMgr
{
	/// <summary>
	/// Shows the UI for eType; bSound gates the music chosen below, and strFixText is used only by
	/// eRoomUpgrade as the back-button label.
	/// </summary>
	public void SettingUI(CC.UIActionType eType, bool bSound = true, string strFixText = "")
	{
		this.grTopbar.enabled = true;
		// Every call starts from all views off, so each case below only turns on what its mode
		// needs.
		AllUIViewOff();
		GC.eDungeonUIType = eType;
		// These three checks run on every call, even for eNone, because they come before the early
		// return; any one of them calls GC.SetVIP(true).
		if (GC.nGold < 0L)
		{
			GC.SetVIP(true);
		}
		if (GC.uSoul < 0L)
		{
			GC.SetVIP(true);
		}
		if ((int)GC.nDay != (int)GC.nRefDay)
		{
			GC.SetVIP(true);
		}
		// Clears the card-select animation flag that CardSelectAnimationStart sets, so only
		// eCardSelector leaves it running.
		this.bCardSelectAnimation = false;
		this.goTopbar.SetActive(true);
		// Music track for the chosen mode; it stays empty for modes that keep the current music.
		string text = string.Empty;
		this.isTouch = true;
		// eNone only hides views and resets the top bar, with no panel, music or camera change.
		if (eType == CC.UIActionType.eNone)
		{
			return;
		}
		// Every mode except battle resets the ready power to eNone.
		if (eType != CC.UIActionType.eBattle)
		{
			this.OnReadyPower(CC.PowerKey.eNone);
		}
		Action action = null;
		// Copies the room values so the loop does not enumerate the dictionary while rooms refresh
		// their upgrade marks.
		List<Room> list = new List<Room>(this.dictRoom.Values);
		for (int i = 0; i < list.Count; i++)
		{
			list[i].ShowUpgradeMark();
		}
		switch (eType)
		{
		case CC.UIActionType.eBunchDetail:
			this.goBunchGainAll.SetActive(true);
			this.goBunchBack.SetActive(true);
			this.goUIBunchDetail.SetActive(true);
			break;
		case CC.UIActionType.eShowDungeonInfo:
		{
			this.bDungeonInfoAni = false;
			this.goTopbar.SetActive(false);
			this.goDungeonInfoDetail.SetActive(false);
			// Takes the first three monsters in the order SortMgr's eLv sort gives; with fewer
			// monsters the missing slots are null and their icons are hidden.
			List<PlayerMonsterData> playerMonsterList = GC.GetPlayerMonsterList(false);
			SortMgr sortMgr = new SortMgr();
			sortMgr.Sort(playerMonsterList, SortMgr.SortType.eLv, null);
			PlayerMonsterData playerMonsterData = (playerMonsterList.Count > 0) ? playerMonsterList[0] : null;
			PlayerMonsterData playerMonsterData2 = (playerMonsterList.Count > 1) ? playerMonsterList[1] : null;
			PlayerMonsterData playerMonsterData3 = (playerMonsterList.Count > 2) ? playerMonsterList[2] : null;
			// num sums the displayed levels (nLevel + 1) and num2 counts monsters; levels 0, 2 and
			// 4 give 9 / 3 = "Avg Lv. 3", and an empty list shows 0.
			int num = 0;
			int num2 = 0;
			for (int j = 0; j < playerMonsterList.Count; j++)
			{
				num += (int)playerMonsterList[j].nLevel + 1;
				num2++;
			}
			this.textTopDungeonInfoBatchMonster.text = "x" + GC.ConvertNumber(GC.current.dictMonster.Count, false, 1000, false, 10000000);
			this.imgTopDungeonInfoBatchMonTop1.gameObject.SetActive(playerMonsterData != null);
			this.imgTopDungeonInfoBatchMonTop2.gameObject.SetActive(playerMonsterData2 != null);
			this.imgTopDungeonInfoBatchMonTop3.gameObject.SetActive(playerMonsterData3 != null);
			if (playerMonsterData != null)
			{
				UnitData unitSkin = GC.GetUnitSkin(playerMonsterData.sID);
				// A monster's skin icon is used if GC has one, otherwise the base unit icon.
				this.imgTopDungeonInfoBatchMonTop1.sprite = ((unitSkin != null) ? unitSkin.imgIcon : BData.GetUnit(playerMonsterData.sID).imgIcon);
				this.textTopDungeonInfoBatchMonTop1Lv.text = "Lv." + ((int)playerMonsterData.nLevel + 1).ToString("N0");
			}
			if (playerMonsterData2 != null)
			{
				UnitData unitSkin2 = GC.GetUnitSkin(playerMonsterData2.sID);
				this.imgTopDungeonInfoBatchMonTop2.gameObject.SetActive(true);
				this.imgTopDungeonInfoBatchMonTop2.sprite = ((unitSkin2 != null) ? unitSkin2.imgIcon : BData.GetUnit(playerMonsterData2.sID).imgIcon);
				this.textTopDungeonInfoBatchMonTop2Lv.text = "Lv." + ((int)playerMonsterData2.nLevel + 1).ToString("N0");
			}
			if (playerMonsterData3 != null)
			{
				UnitData unitSkin3 = GC.GetUnitSkin(playerMonsterData3.sID);
				this.imgTopDungeonInfoBatchMonTop3.gameObject.SetActive(true);
				this.imgTopDungeonInfoBatchMonTop3.sprite = ((unitSkin3 != null) ? unitSkin3.imgIcon : BData.GetUnit(playerMonsterData3.sID).imgIcon);
				this.textTopDungeonInfoBatchMonTop3Lv.text = "Lv." + ((int)playerMonsterData3.nLevel + 1).ToString("N0");
			}
			this.textTopDungeonInfoBatchMonAvgLv.text = "Avg Lv. " + ((num > 0 && num2 > 0) ? ((float)num / (float)num2) : 0f).ToString("N0");
			int num3 = 0;
			int num4 = 0;
			// Counts all book entries and those fully read, shown as read/total, for example
			// "3/10".
			List<PlayerBookData> list2 = new List<PlayerBookData>(GC.current.dictBook.Values);
			for (int k = 0; k < list2.Count; k++)
			{
				num3++;
				if (list2[k].isAllRead)
				{
					num4++;
				}
			}
			this.textTopDungeonInfoHaveMonsterCount.text = num4.ToString("N0") + "/" + num3.ToString("N0");
			this.textTopDungeonInfoMWName.text = BData.GetUnit(GC.current.dataMW.sID).strName + " Lv." + ((int)GC.current.dataMW.nLevel + 1).ToString("N0");
			this.textTopDungeonInfoHaveHeroUpgradeCount.text = "x" + GC.ConvertNumber(GC.current.dictHeroUpgrade.Count, false, 1000, false, 10000000);
			this.textTopDungeonInfoHavePrisonerCount.text = "x" + GC.ConvertNumber(GC.current.dictPrisoner.Count, false, 1000, false, 10000000);
			// The hero-upgrade count is shown only when the current difficulty's type, as an int,
			// is 2 or higher.
			this.goTopDungeonInfoHaveHeroUpgradeCount.SetActive((int)BData.GetDifficultData(GC.nDifficult).eType >= 2);
			this.rtDungeonInfo.gameObject.SetActive(true);
			this.DungeonInfoAnimationStart();
			// Turns touch off for this mode; every other mode leaves it on from the start of the
			// method.
			this.isTouch = false;
			if (TouchCamera.single != null)
			{
				// The expand-bottom relic decides the last argument of the camera change; this
				// mode sets its own camera, so the zoom step at the end skips it.
				if (GC.CheckRelic(CC.RelicKey.eDungeonExpandBottom))
				{
					TouchCamera.single.ChangeCmera(this.nDungeonHorizonCount, this.nDungeonVerticalCount, true);
				}
				else
				{
					TouchCamera.single.ChangeCmera(this.nDungeonHorizonCount, this.nDungeonVerticalCount, false);
				}
			}
			break;
		}
		case CC.UIActionType.eEquipmentSale:
		{
			// Clears previous selections, then keeps only monsters whose listNewEquipment is
			// non-empty.
			this.listSaleEquipmentUID.Clear();
			List<long> playerMonsterListByUID = GC.GetPlayerMonsterListByUID(true);
			List<long> list3 = new List<long>();
			for (int l = 0; l < playerMonsterListByUID.Count; l++)
			{
				PlayerMonsterData playerMonster = GC.GetPlayerMonster(playerMonsterListByUID[l]);
				if (playerMonster != null)
				{
					if (playerMonster.listNewEquipment.Count != 0)
					{
						list3.Add(playerMonster.uID);
					}
				}
			}
			// The page and sort managers share this callback and the same UID list, so changing a
			// page or sort rebuilds the sale view.
			action = delegate()
			{
				this.InitEquipmentSale();
			};
			this.goUIEquipmentSale.SetActive(true);
			SetTopDesc(true, BData.GetStrings("ui_sale_equipment_desc"));
			this.mgrPageEquipmentSale.Init(list3.Count, action, list3, false, true, -1);
			this.mgrSortEquipmentSale.Init(this.mgrSortEquipmentSale.listMonsterSortStan, SortMgr.SortType.eNone, "EquipmentSale", action, list3, false, true);
			break;
		}
		case CC.UIActionType.eEquipmentChange:
		{
			this.goUIEquipmentChange.SetActive(true);
			// Starts with an empty selection of monsters to change equipment on.
			this.dataEquipChangeMonster = new List<PlayerMonsterData>();
			action = delegate()
			{
				this.InitEquipmentChangeUI(null, false, false);
			};
			List<PlayerMonsterData> list4 = new List<PlayerMonsterData>();
			list4.AddRange(GC.GetPlayerMonsterList(true));
			this.mgrPageEquipmentChange.Init(list4.Count, action, list4, false, true, -1);
			this.mgrSortEquipmentChange.Init(this.mgrSortEquipmentChange.listMonsterSortStan, SortMgr.SortType.eNone, "EquipmentChange", action, list4, false, true);
			break;
		}
		case CC.UIActionType.eDarkDealer:
			this.goUIDarkDealerMain.SetActive(true);
			break;
		case CC.UIActionType.eDarkDealerSub:
			this.goUIDarkDealer.SetActive(true);
			break;
		case CC.UIActionType.eTorture:
			// Restarts the torture flow at step 0 with fresh data before InitTorture builds the
			// view.
			this.nTortureProcessIdx = 0;
			this.goUITorture.SetActive(true);
			this.dataTempTorture = new PlayerTortureData();
			this.InitTorture(true, true);
			break;
		case CC.UIActionType.eMiniMap:
			// Restores the minimap scroll to the saved normalized position before the panel shows.
			this.srMiniMap.verticalNormalizedPosition = this.miniMapPos;
			this.goUIMiniMap.SetActive(true);
			break;
		case CC.UIActionType.eFreeSelectItem:
			this.goUIFreeSelectItem.SetActive(true);
			break;
		case CC.UIActionType.eMonsterSale:
		{
			this.goUIMonsterSale.SetActive(true);
			SetTopDesc(true, BData.GetStrings("UI0331"));
			this.listSaleMonsterUID.Clear();
			action = delegate()
			{
				this.InitMonsterSale();
			};
			List<long> playerMonsterListByUID2 = GC.GetPlayerMonsterListByUID(true);
			// Filter, page and sort managers all call the same InitMonsterSale callback over one
			// UID list.
			this.mgrFilterMonsterSale.Init(action, false, true);
			this.mgrPageMonsterSale.Init(playerMonsterListByUID2.Count, action, playerMonsterListByUID2, false, true, -1);
			this.mgrSortMonsterSale.Init(this.mgrSortMonsterSale.listMonsterSortStan, SortMgr.SortType.eNone, "MonsterSale", action, playerMonsterListByUID2, false, true);
			break;
		}
		case CC.UIActionType.eRoomUpgrade:
		{
			this.goBattleZoom.SetActive(true);
			this.goRoomUpgradeConfirm.SetActive(false);
			SetTopDesc(true, BData.GetStrings("UI0051"));
			this.textRoomUpgradeBack.text = strFixText;
			List<Room> list5 = new List<Room>(this.dictRoom.Values);
			for (int m = 0; m < list5.Count; m++)
			{
				// Tints every room's build check dark red, then shows it only on built, non-shrine
				// rooms whose area is upgradable; empty rooms and shrines keep the check's earlier
				// state.
				list5[m].scArea.srBuildChk.color = new Color(0.44f, 0f, 0f);
				if ((int)list5[m].eRoom != 0)
				{
					if (BData.GetRoom(list5[m].eRoom).eRoomType != CC.RoomType.eShrine)
					{
						if (!GC.GetPlayerAreaData(list5[m].scArea.uAreaUID).isUpgradable)
						{
							list5[m].scArea.goBuildChk.gameObject.SetActive(false);
						}
						else
						{
							list5[m].scArea.goBuildChk.gameObject.SetActive(true);
						}
					}
				}
			}
			this.goRoomUpgradeBack.SetActive(true);
			this.goUIRoomUpgrade.SetActive(true);
			break;
		}
		case CC.UIActionType.eHeroUpgrade:
			SetTopDesc(true, BData.GetStrings("UI0306"));
			this.goUIHeroUpgrade.SetActive(true);
			break;
		case CC.UIActionType.eRoomExchange:
			this.goBattleZoom.SetActive(true);
			this.goUIRoomExchange.SetActive(true);
			break;
		case CC.UIActionType.eUnitSkillChange:
			this.goUIUnitSkillChange.SetActive(true);
			break;
		case CC.UIActionType.eMonsterSpeicalModi:
			this.goUIMonsterSpecialModi.SetActive(true);
			this.goTutorialButton.SetActive(true);
			this.nowTutorialKind = CC.TutorialKinds.eMonsterSpeicalModi;
			// Each tutorial key holds 0 until the tutorial is first shown, so it pops up once
			// automatically; nowTutorialKind and the tutorial button let the player open it again.
			if (PlayerPrefs.GetInt("TutorialMonsterSpeicalModi", 0) == 0)
			{
				this.ShowTutorial(CC.TutorialKinds.eMonsterSpeicalModi);
				PlayerPrefs.SetInt("TutorialMonsterSpeicalModi", 1);
			}
			break;
		case CC.UIActionType.eMonsterSpeicalModiList:
			this.goUIMonsterSpecialModiList.SetActive(true);
			this.goTutorialButton.SetActive(true);
			this.nowTutorialKind = CC.TutorialKinds.eMonsterSpeicalModiList;
			if (PlayerPrefs.GetInt("TutorialMonsterSpeicalModiList", 0) == 0)
			{
				this.ShowTutorial(CC.TutorialKinds.eMonsterSpeicalModiList);
				PlayerPrefs.SetInt("TutorialMonsterSpeicalModiList", 1);
			}
			break;
		case CC.UIActionType.eRoomSpecialModi:
			this.goUIRoomSpecialModi.SetActive(true);
			this.goBattleZoom.SetActive(true);
			this.goTutorialButton.SetActive(true);
			this.nowTutorialKind = CC.TutorialKinds.eRoomSpecialModi;
			if (PlayerPrefs.GetInt("TutorialRoomSpecialModi", 0) == 0)
			{
				this.ShowTutorial(CC.TutorialKinds.eRoomSpecialModi);
				PlayerPrefs.SetInt("TutorialRoomSpecialModi", 1);
			}
			break;
		case CC.UIActionType.eRoomSpecialModiList:
			this.goUIRoomSpecialModiList.SetActive(true);
			// Re-enables the make button each time this list opens.
			this.btnMakeSpecialModiRoom.interactable = true;
			this.goTutorialButton.SetActive(true);
			this.nowTutorialKind = CC.TutorialKinds.eRoomSpecialModiList;
			if (PlayerPrefs.GetInt("TutorialRoomSpecialModiList", 0) == 0)
			{
				this.ShowTutorial(CC.TutorialKinds.eRoomSpecialModiList);
				PlayerPrefs.SetInt("TutorialRoomSpecialModiList", 1);
			}
			break;
		case CC.UIActionType.eCompareAndList:
			this.goUIMWCompose.SetActive(true);
			break;
		case CC.UIActionType.eStartOption:
			text = "bgm_event";
			this.goUIActionEvent.SetActive(true);
			// The dungeon top-bar button is disabled while this start event is showing.
			this.btnTopBarDungeon.interactable = false;
			break;
		case CC.UIActionType.eQuest:
			this.goUIQuest.SetActive(true);
			SetMenuTitle(true, "UI0106");
			break;
		case CC.UIActionType.eBattleResult:
			this.goUIBattleResult.SetActive(true);
			this.btnTopBarActionCard.interactable = true;
			this.btnTopBarDungeon.interactable = true;
			text = "readyForBattle2";
			break;
		case CC.UIActionType.eBattle:
			this.goBattleZoom.SetActive(true);
			this.goUIBattle.SetActive(true);
			this.btnTopBarActionCard.interactable = false;
			this.btnTopBarDungeon.interactable = false;
			this.goTutorialButton.SetActive(true);
			this.nowTutorialKind = CC.TutorialKinds.eBattle;
			if (PlayerPrefs.GetInt("TutorialBattle", 0) == 0)
			{
				this.ShowTutorial(CC.TutorialKinds.eBattle);
				PlayerPrefs.SetInt("TutorialBattle", 1);
			}
			this.eBattleKind = GC.eBattleType;
			// Sets the UI camera's orthographic size to 225 for battle.
			this._uiCamera.orthographicSize = 225f;
			if (GC.GetRandom(0, 1) == 0)
			{
				text = "battle03";
			}
			else
			{
				text = "battle04";
			}
			SetDay(true, true);
			// If the MW unit has its beyond animation pending, the hero-create timer is reset and
			// the animation plays.
			if (this.MWUnit != null)
			{
				if (this.MWUnit.isBeyondAniPlay)
				{
					this.fTempHeroCreateTime = 0f;
					this.MWUnit.PlayBeyondAnimation();
				}
			}
			break;
		case CC.UIActionType.eActionCardTree:
			this.goEventSelectForDEV.SetActive(false);
			this.goWorldSelectForDEV.SetActive(false);
			text = "intro";
			this.goDay.SetActive(true);
			RefreshTopDay();
			// The world banner is shown only from difficulty 1 and reference day 20 onward, when a
			// world is set and its data exists; otherwise it is hidden.
			if (GC.nDifficult > 0 && GC.nRefDay >= 20 && GC.current.eNowWorld != CC.WorldKey.eNone)
			{
				WorldData worldData = null;
				if (GC.current != null)
				{
					worldData = BData.GetWorld(GC.current.eNowWorld);
				}
				if (worldData != null)
				{
					this.bShowTopWorldDesc = true;
					this.goTopWorldDesc.SetActive(true);
					// The banner starts collapsed on X at y = -230, and its timer starts at 0 for
					// the update loop to animate.
					this.rtTopWorld.localScale = new Vector2(0f, 1f);
					this.rtTopWorld.anchoredPosition = new Vector2(0f, -230f);
					this.textTopWorldDesc.text = worldData.strName;
					this.imgTopWorldThumb.sprite = worldData.sprite;
					this.fShowTopWorldDescTime = 0f;
				}
				else
				{
					this.bShowTopWorldDesc = false;
					this.goTopWorldDesc.SetActive(false);
				}
			}
			else
			{
				this.bShowTopWorldDesc = false;
				this.goTopWorldDesc.SetActive(false);
			}
			this.actionTreeCanvas.gameObject.SetActive(true);
			this.btnTopBarActionCard.interactable = true;
			this.btnTopBarDungeon.interactable = true;
			// Attendance is checked only with 1 to 27 records: the next attend time follows the
			// last record, and the marker shows once server time reaches it; outside that range
			// goAttend is left as it is.
			if (GC.current.listAttend.Count > 0 && GC.current.listAttend.Count < 28)
			{
				DateTime dateTime = GC.ConvertStringToDateTime((string)GC.current.listAttend[GC.current.listAttend.Count - 1]);
				dateTime = GC.GetNextAttendDateTime(dateTime);
				if (GC.dateServerTime >= dateTime)
				{
					this.goAttend.SetActive(true);
				}
				else
				{
					this.goAttend.SetActive(false);
				}
			}
			// Opens the end popup for one completed torture, the first in the dictionary's value
			// order.
			if (GC.dictCompleteTorture.Count > 0)
			{
				((PopupTorture)UIMgr.AddPage("PopupTorture", true)).InitEnd(new List<PlayerTortureData>(GC.dictCompleteTorture.Values)[0]);
			}
			this.goTutorialButton.SetActive(true);
			// Outside rush mode, the normal action-card tutorial is used; in rush mode, reference
			// days below 990 get the rush tutorial and later days get the last-day one.
			if (GC.current.eBattleMode != CC.BattleMode.eRush)
			{
				this.nowTutorialKind = CC.TutorialKinds.eActionCard;
				if (PlayerPrefs.GetInt("TutorialActionCard", 0) == 0)
				{
					this.ShowTutorial(CC.TutorialKinds.eActionCard);
					PlayerPrefs.SetInt("TutorialActionCard", 1);
				}
			}
			else if (GC.nRefDay < 990u)
			{
				this.nowTutorialKind = CC.TutorialKinds.eRushModeActionCard;
				if (PlayerPrefs.GetInt("TutorialActionCardByRush", 0) == 0)
				{
					this.ShowTutorial(CC.TutorialKinds.eRushModeActionCard);
					PlayerPrefs.SetInt("TutorialActionCardByRush", 1);
				}
			}
			else
			{
				this.nowTutorialKind = CC.TutorialKinds.eRushModeLastDay;
				if (PlayerPrefs.GetInt("TutorialActionCardLastDay", 0) == 0)
				{
					this.ShowTutorial(CC.TutorialKinds.eRushModeLastDay);
					PlayerPrefs.SetInt("TutorialActionCardLastDay", 1);
				}
			}
			break;
		case CC.UIActionType.eCardSelector:
		{
			this.goUICardSelect.SetActive(true);
			this.CardSelectAnimationStart();
			// Reads the queued entry as "Command,count", for example "eDungeon,3" gives
			// CardCmd.eDungeon with 3 choices; int.Parse and Enum.Parse throw on a malformed
			// entry.
			string[] array = GC.listCardSelector[0].Split(new char[]
			{
				','
			});
			int num2 = int.Parse(array[1]);
			CC.CardCmd cardCmd = (CC.CardCmd)Enum.Parse(typeof(CC.CardCmd), array[0]);
			// In the eChoiceAB challenge, every command except eDungeon is forced to 2 choices.
			if (GC.isPlayingChallenge(ChallengeBattleKey.eChoiceAB) && cardCmd != CC.CardCmd.eDungeon)
			{
				num2 = 2;
			}
			this.InitSelector(cardCmd, num2);
			// The entry is removed only after InitSelector, so each eCardSelector call uses one
			// queued entry.
			GC.listCardSelector.RemoveAt(0);
			break;
		}
		case CC.UIActionType.eMonsterSet:
		{
			this.goBattleZoom.SetActive(true);
			// Copies the sort options before removing eBatch and eNonBatch, so the shared
			// listMonsterSortStan keeps them for other screens.
			List<SortMgr.SortType> list6 = new List<SortMgr.SortType>();
			list6.AddRange(this.mgrSortMonsterSet.listMonsterSortStan);
			list6.Remove(SortMgr.SortType.eBatch);
			list6.Remove(SortMgr.SortType.eNonBatch);
			List<long> playerMonsterListByUID3 = GC.GetPlayerMonsterListByUID(true);
			action = delegate()
			{
				this.RefreshBatchMonsterListSort(false);
			};
			this.mgrFilterMonsterSet.Init(action, false, true);
			this.mgrPageMonsterSet.Init(playerMonsterListByUID3.Count, action, playerMonsterListByUID3, false, true, 10);
			this.mgrSortMonsterSet.Init(list6, SortMgr.SortType.eNone, "MonsterSet", action, playerMonsterListByUID3, true, true);
			// Batch placement starts at slot 0, and the dungeon-set-to-monster-set flag is
			// cleared.
			this.nSelectBatchMonsterPos = 0;
			GC.bDungeonSetToMonSet = false;
			this.goUIMonsterSet.SetActive(true);
			text = "readyForBattle2";
			this.goTutorialButton.SetActive(true);
			this.nowTutorialKind = CC.TutorialKinds.eMonsterSet;
			if (PlayerPrefs.GetInt("TutorialMonsterSet", 0) == 0)
			{
				this.ShowTutorial(CC.TutorialKinds.eMonsterSet);
				PlayerPrefs.SetInt("TutorialMonsterSet", 1);
			}
			SetTopDesc(true, BData.GetStrings("UI0039"));
			break;
		}
		case CC.UIActionType.eActionDealer:
			SetTopDesc(true, BData.GetStrings("UI0180"));
			text = "dealer";
			this.goUIDealerStore.SetActive(true);
			// Rush mode shows the back-to-rush button instead of Next, and the select button is
			// hidden in both modes.
			if (GC.current.eBattleMode == CC.BattleMode.eRush)
			{
				this.btnActionStoreBackRush.gameObject.SetActive(true);
				this.btnActionStoreNext.gameObject.SetActive(false);
			}
			else
			{
				this.btnActionStoreNext.gameObject.SetActive(true);
				this.btnActionStoreBackRush.gameObject.SetActive(false);
			}
			this.btnActionStoreSelect.gameObject.SetActive(false);
			// Special-modifier store items are refreshed only if they exist.
			if (this.itemSpecialModiStore != null)
			{
				this.itemSpecialModiStore.Refresh();
			}
			if (this.itemSpecialMonModiStore != null)
			{
				this.itemSpecialMonModiStore.Refresh();
			}
			break;
		case CC.UIActionType.eDungeonSet:
			this.goBattleZoom.SetActive(true);
			text = "readyForBattle2";
			this.goUIDungeonSet.SetActive(true);
			// Starts with every set, upgrade and change button and card hidden, and then the left
			// card shows the first queued room.
			this.goSetRoomComponent.SetActive(false);
			this.btnDungeonSet.gameObject.SetActive(false);
			this.btnDungeonUpg.gameObject.SetActive(false);
			this.btnDungeonChn.gameObject.SetActive(false);
			this.itemDungeonSet.gameObject.SetActive(false);
			this.itemDungeonUpg.gameObject.SetActive(false);
			this.itemDungeonChn.gameObject.SetActive(false);
			this.itemLeftCard.gameObject.SetActive(false);
			this.itemRightCard.gameObject.SetActive(false);
			this.goTutorialButton.SetActive(true);
			this.nowTutorialKind = CC.TutorialKinds.eDungeonSet;
			if (PlayerPrefs.GetInt("TutorialDungeonSet", 0) == 0)
			{
				this.ShowTutorial(CC.TutorialKinds.eDungeonSet);
				PlayerPrefs.SetInt("TutorialDungeonSet", 1);
			}
			this.textBuildSkip.text = BData.GetStrings("UI0100");
			this.SettingLeftCard(CC.ItemType.eRoom, GC.listDungeonSetData[0], null);
			if (GC.current.eBattleMode == CC.BattleMode.eRush)
			{
				// In rush mode the AP panel shows queued rooms against nBunchCount, for example "3
				// / 5", and its button works only when more than one room is queued.
				this.goAPPanel.SetActive(true);
				this.imgAPIcon.sprite = ResourceMgr.GetEtcSprite("info_icon");
				this.textAP.text = GC.listDungeonSetData.Count + " / " + this.nBunchCount;
				this.btnAPPanel.enabled = (GC.listDungeonSetData.Count > 1);
			}
			break;
		case CC.UIActionType.eRoomComponentSet:
			this.goBattleZoom.SetActive(true);
			text = "readyForBattle2";
			this.goUIDungeonSet.SetActive(true);
			this.goSetRoomComponent.SetActive(false);
			this.btnDungeonSet.gameObject.SetActive(false);
			this.btnDungeonUpg.gameObject.SetActive(false);
			this.btnDungeonChn.gameObject.SetActive(false);
			this.itemDungeonSet.gameObject.SetActive(false);
			this.itemDungeonUpg.gameObject.SetActive(false);
			this.itemDungeonChn.gameObject.SetActive(false);
			this.itemLeftCard.gameObject.SetActive(false);
			this.itemRightCard.gameObject.SetActive(false);
			this.btnTopBarActionCard.interactable = true;
			this.btnTopBarDungeon.interactable = true;
			this.textBuildSkip.text = BData.GetStrings("UI0100");
			// Unlike eDungeonSet, this checks that the component queue has an entry before showing
			// the left card.
			if (GC.listRoomComponentSetData.Count > 0)
			{
				this.SettingLeftCard(CC.ItemType.eRoomComponent, GC.listRoomComponentSetData[0], null);
			}
			break;
		case CC.UIActionType.eActionEvent:
			this.btnTopBarActionCard.interactable = true;
			this.btnTopBarDungeon.interactable = true;
			text = "bgm_event";
			this.goUIActionEvent.SetActive(true);
			break;
		case CC.UIActionType.eViewCardList:
			this.goUIPlayerCardList.SetActive(true);
			break;
		case CC.UIActionType.eEndBossBattle:
			this.goUIBattle.SetActive(true);
			this.goEndBossBattle.SetActive(true);
			this.btnTopBarActionCard.interactable = false;
			this.btnTopBarDungeon.interactable = false;
			text = "boss_battle";
			this.eBattleKind = CC.TaskKey.eBossBattle;
			// Starts the end-boss-battle coroutine with 1.5f.
			base.StartCoroutine(this.EndBossBattle(1.5f));
			break;
		case CC.UIActionType.eMonsterCompose:
			this.goUIMonsterComposeList.SetActive(true);
			// Clears the previous compose selection before the list is built.
			this.listComposeMon.Clear();
			this.goMonsterComposeNext.SetActive(true);
			this.InitMonsterComposeList();
			break;
		}
		// Music plays only when the case chose a track and bSound is true.
		if (text.Length > 0 && bSound)
		{
			UIMgr.PlayMusic(text);
		}
		// eShowDungeonInfo is skipped because it already set the camera; otherwise modes that
		// turned on goBattleZoom use the saved "BattleZoom" preference (default 1), and all others
		// use zoom 1.
		if (TouchCamera.single != null && eType != CC.UIActionType.eShowDungeonInfo)
		{
			if (!this.goBattleZoom.activeSelf)
			{
				TouchCamera.single.ChangeCameraZoom(1);
			}
			else
			{
				this.nBattleZoom = PlayerPrefs.GetInt("BattleZoom", 1);
				TouchCamera.single.ChangeCameraZoom(this.nBattleZoom);
			}
		}
	}

	/// <summary>
	/// Stops any running panel animation first, so two coroutines never move one panel at once,
	/// then starts a new one.
	/// </summary>
	public void ShowMainPanel(RectTransform rtPanel)
	{
		if (this.crMainPanel != null)
		{
			base.StopCoroutine(this.crMainPanel);
		}
		this.crMainPanel = base.StartCoroutine(this.StartShowMainPanel(rtPanel));
	}

	/// <summary>
	/// Adds a CanvasGroup if the panel lacks one, then over one second of unscaled time slides the
	/// panel from y = -100 to 0 while fading it in; at an eased rate of 0.5 it sits at y = -50 with
	/// alpha 0.5.
	/// </summary>
	private IEnumerator StartShowMainPanel(RectTransform rtPanel)
	{
		CanvasGroup cg = rtPanel.GetComponent<CanvasGroup>();
		if (cg == null)
		{
			cg = rtPanel.gameObject.AddComponent<CanvasGroup>();
		}
		cg.alpha = 0f;
		float fTime = 0f;
		float fRate = 0f;
		while (fTime < 1f)
		{
			// Unscaled time keeps the animation running while timeScale is 0, and the clamp makes
			// the last frame land exactly at rate 1.
			fTime = Mathf.Clamp(fTime + Time.unscaledDeltaTime, 0f, 1f);
			fRate = Easing.Exponential.Out(fTime);
			rtPanel.anchoredPosition = new Vector2(0f, -100f + 100f * fRate);
			cg.alpha = fRate;
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// Moves a button from (fStartX, fStartY) by (fMoveX, fMoveY) with exponential ease-out; the
	/// run lasts 1 / fSpeed seconds, so fSpeed 2 finishes in half a second.
	/// </summary>
	private IEnumerator ShowAnyButton(RectTransform rtButton, float fStartX, float fMoveX, float fStartY, float fMoveY, float fSpeed)
	{
		float fTime = 0f;
		float fRate = 0f;
		while (fTime < 1f)
		{
			fTime = Mathf.Clamp(fTime + Time.unscaledDeltaTime * fSpeed, 0f, 1f);
			fRate = Easing.Exponential.Out(fTime);
			rtButton.anchoredPosition = new Vector2(fStartX + fMoveX * fRate, fStartY + fMoveY * fRate);
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// Returns the first inactive pooled item; if all are active it clones item 0 under the same
	/// parent and position, adds the clone to the pool and returns it, so the pool needs at least
	/// one item.
	/// </summary>
	private ScrollItemCard GetTopbarMonViewListItem()
	{
		ScrollItemCard result = null;
		for (int i = 0; i < this.listTopbarMonViewItem.Count; i++)
		{
			if (!this.listTopbarMonViewItem[i].gameObject.activeSelf)
			{
				return this.listTopbarMonViewItem[i];
			}
		}
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.listTopbarMonViewItem[0].gameObject);
		RectTransform rectTransform = gameObject.transform as RectTransform;
		rectTransform.SetParent(this.listTopbarMonViewItem[0].transform.parent, false);
		rectTransform.localScale = Vector2.one;
		rectTransform.localPosition = this.listTopbarMonViewItem[0].transform.localPosition;
		result = gameObject.GetComponent<ScrollItemCard>();
		this.listTopbarMonViewItem.Add(result);
		return result;
	}

	/// <summary>
	/// Resets spacing and time and raises the flag, so the card-select animation restarts from
	/// zero.
	/// </summary>
	public void CardSelectAnimationStart()
	{
		this.vCardSelectAniSpacing = Vector2.zero;
		this.fCardSelectAniTime = 0f;
		this.bCardSelectAnimation = true;
	}

	/// <summary>
	/// Records the clicked power both globally and on the page, then marks as auto only the active,
	/// in-hierarchy button matching that key, and only while bMWAutoAtk is true.
	/// </summary>
	public void RefreshPowerAuto(CC.PowerKey eKey)
	{
		GC.eLastPower = (this.eLastClickPower = eKey);
		for (int i = 0; i < this.listPower.Count; i++)
		{
			if (this.listPower[i].gameObject.activeSelf)
			{
				if (this.listPower[i].gameObject.activeInHierarchy)
				{
					this.listPower[i].SetAuto(this.bMWAutoAtk && this.listPower[i].eID == this.eLastClickPower);
				}
			}
		}
	}

	/// <summary>
	/// Shows one button per power of the current mawang; slots beyond its power count are hidden,
	/// and so are powers whose nMinLevel is above the mawang's rebirth level.
	/// </summary>
	public void RefreshPower()
	{
		MawangData mawang = BData.GetMawang(GC.current.eMawang);
		for (int i = 0; i < this.listPower.Count; i++)
		{
			this.listPower[i].gameObject.SetActive(i < mawang.listPower.Count);
			if (i < mawang.listPower.Count)
			{
				if (GC.GetMWRebirthData(mawang.eID).nRebirthLv >= BData.GetPower(mawang.listPower[i]).nMinLevel)
				{
					this.listPower[i].SetPower(mawang.listPower[i], true);
				}
				else
				{
					this.listPower[i].gameObject.SetActive(false);
				}
			}
		}
		// Moves the first button to x = -90 when the mawang has exactly one power, and to x = -20
		// otherwise.
		RectTransform rectTransform = this.listPower[0].gameObject.transform as RectTransform;
		if (mawang.listPower.Count == 1)
		{
			rectTransform.anchoredPosition = new Vector2(-90f, 0f);
		}
		else
		{
			rectTransform.anchoredPosition = new Vector2(-20f, 0f);
		}
	}

	/// <summary>
	/// Clears both cards and the selection, then goes to the dark dealer while it has not ended;
	/// after that it queues one dungeon pick with 3 choices and opens the card selector, which
	/// consumes that entry.
	/// </summary>
	public void ReturnToDungeonCardSelector()
	{
		this.SettingLeftCard(CC.ItemType.eRoom, null, null);
		this.SettingRightCard(CC.ItemType.eRoom, null);
		this.SetSelectItem(CC.ItemType.eNone, null, true);
		if (!this.bDarkDealerEnd)
		{
			this.SettingUI(CC.UIActionType.eDarkDealer, true, string.Empty);
			this.SetDarkDealerAction();
		}
		else
		{
			int d = 3;
			// Clearing first makes the dungeon pick the only queued selection.
			GC.listCardSelector.Clear();
			GC.listCardSelector.Add("eDungeon," + d);
			this.SettingUI(CC.UIActionType.eCardSelector, true, string.Empty);
		}
		UIMgr.PlaySoundOneShot("click", 0.15f);
	}
}
