/*
 * Builds and refreshes the scrolling player card list on the defence page. InitPlayerCardList
 * resets the list's buttons and managers, then, depending on the command, either fills cards
 * straight from game-state lists or passes a source list to the paging and sort managers along
 * with a callback that redraws the list. The Refresh methods use the sort manager's objItems as
 * their cached source list: they reload it from GC only when it is null, then sort, page and draw
 * cards taken from a reusable pool. Each card pool grows by cloning its first element, so every
 * pool needs at least one template card. The remaining methods route the next button, the end of
 * the dark store and the end of the day through a confirmation prompt or NextScene.
 */
using CC;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public partial class pageDefence : UIMgr
{
	#region CAST
	/// <summary>
	/// Stores eCmd in eCardSelectCmd and sets up the list for it. bRefreshPage only reaches the
	/// paging manager in the astrologer case; every other case passes true. Commands with no case
	/// reach only the reset steps and AllCardUnClick.
	/// </summary>
	public void InitPlayerCardList(CardCmd eCmd, bool bRefreshPage = true)
	{
		eCardSelectCmd = eCmd;
		srPlayerCardListScroll.horizontalNormalizedPosition = 0;
		// Hides every pooled card so GetListItem hands them out again from the first inactive one.
		for (int i = 0; i < listPlayerCardItem.Count; i++)
			listPlayerCardItem[i].gameObject.SetActive(false);
		// Hides every control and manager first; each case turns back on only what it needs.
		goPlayerCardListSelect.SetActive(false);
		goPlayerCardListSkip.SetActive(false);
		goPlayerCardListNext.SetActive(false);
		goPlayerCardListBack.SetActive(false);
		mgrSortPlayerCardList.gameObject.SetActive(false);
		mgrPagingPlayerCardList.gameObject.SetActive(false);
		mgrFilterPlayerCardList.gameObject.SetActive(false);
		switch (eCardSelectCmd)
		{
			case CardCmd.ePrisonerNowFallen:
				{
					// Prisoners are selected by UID, and the redraw callback reuses the
					// fallen-prisoner command.
					SetSelectItem(ItemType.eUID);
					List<PlayerPrisonerData> n3 = GC.GetPlayerPrisonerList(true);
					System.Action callBack3 = delegate ()
				{
					RefreshPlayerPrisoner(CardCmd.ePrisonerNowFallen);
				};
					var listSort3 = new List<SortMgr.SortType>();
					listSort3.AddRange(mgrSortPlayerCardList.listPrisonerSrotStan);
					mgrPagingPlayerCardList.Init(n3.Count, callBack3, n3, false, true);
					mgrSortPlayerCardList.Init(listSort3, SortMgr.SortType.eNone, "RoomDestroy", callBack3, n3);
					break;
				}
			case CardCmd.eRoomLvUpItem:
				{
					SetSelectItem(ItemType.eRoom);
					List<PlayerAreaData> n2 = new List<PlayerAreaData>();
					List<PlayerAreaData> listarr2 = GC.GetBluePrintList(true);
					for (int i = 0; i < listarr2.Count; i++)
					{
						// A blueprint is skipped if its key equals the default RoomKey value or
						// eNone; both checks are kept.
						if (listarr2[i].eRoomID == default(RoomKey) || listarr2[i].eRoomID.Equals(RoomKey.eNone))
							continue;
						// Shrine rooms never appear in the level-up list; the room type comes from
						// BData for each blueprint.
						if (BData.GetRoom(listarr2[i].eRoomID).eRoomType == RoomType.eShrine)
							continue;
						n2.Add(listarr2[i]);
					}
					System.Action callBack2 = delegate ()
				{
					RefreshRoomLevelUpList(1);
				};
					var listSort2 = new List<SortMgr.SortType>();
					listSort2.AddRange(mgrSortPlayerCardList.listRoomSortStan);
					mgrPagingPlayerCardList.Init(n2.Count, callBack2, n2, false, true);
					mgrSortPlayerCardList.Init(listSort2, SortMgr.SortType.eNone, "RoomLevelUp", callBack2, n2);
					// The next button reads eNowSceneTypeSub, set just below, to decide which
					// confirmation to show in NextSceneForPlayerCardList.
					goPlayerCardListNext.SetActive(true);
					eNowSceneTypeSub = SceneType.eRoomLevelUp;
					break;
				}
			// Same as the single level-up case; only the 5 passed to RefreshRoomLevelUpList
			// differs.
			case CardCmd.eRoomLvUpItem5:
				{
					SetSelectItem(ItemType.eRoom);
					List<PlayerAreaData> n2 = new List<PlayerAreaData>();
					List<PlayerAreaData> listarr2 = GC.GetBluePrintList(true);
					for (int i = 0; i < listarr2.Count; i++)
					{
						if (listarr2[i].eRoomID == default(RoomKey) || listarr2[i].eRoomID.Equals(RoomKey.eNone))
							continue;
						if (BData.GetRoom(listarr2[i].eRoomID).eRoomType == RoomType.eShrine)
							continue;
						n2.Add(listarr2[i]);
					}
					System.Action callBack2 = delegate ()
					{
						RefreshRoomLevelUpList(5);
					};
					var listSort2 = new List<SortMgr.SortType>();
					listSort2.AddRange(mgrSortPlayerCardList.listRoomSortStan);
					mgrPagingPlayerCardList.Init(n2.Count, callBack2, n2, false, true);
					mgrSortPlayerCardList.Init(listSort2, SortMgr.SortType.eNone, "RoomLevelUp", callBack2, n2);
					goPlayerCardListNext.SetActive(true);
					eNowSceneTypeSub = SceneType.eRoomLevelUp;
					break;
				}
			// Same again, with 10 passed to RefreshRoomLevelUpList.
			case CardCmd.eRoomLvUpItem10:
				{
					SetSelectItem(ItemType.eRoom);
					List<PlayerAreaData> n2 = new List<PlayerAreaData>();
					List<PlayerAreaData> listarr2 = GC.GetBluePrintList(true);
					for (int i = 0; i < listarr2.Count; i++)
					{
						if (listarr2[i].eRoomID == default(RoomKey) || listarr2[i].eRoomID.Equals(RoomKey.eNone))
							continue;
						if (BData.GetRoom(listarr2[i].eRoomID).eRoomType == RoomType.eShrine)
							continue;
						n2.Add(listarr2[i]);
					}
					System.Action callBack2 = delegate ()
					{
						RefreshRoomLevelUpList(10);
					};
					var listSort2 = new List<SortMgr.SortType>();
					listSort2.AddRange(mgrSortPlayerCardList.listRoomSortStan);
					mgrPagingPlayerCardList.Init(n2.Count, callBack2, n2, false, true);
					mgrSortPlayerCardList.Init(listSort2, SortMgr.SortType.eNone, "RoomLevelUp", callBack2, n2);
					goPlayerCardListNext.SetActive(true);
					eNowSceneTypeSub = SceneType.eRoomLevelUp;
					break;
				}
			// Monster level-up works on a list of UIDs rather than monster objects, and it also
			// sets up the filter manager with the same callback.
			case CardCmd.eMonsterLvUpItem:
				{
					SetSelectItem(ItemType.eUnit);
					List<long> n = GC.GetPlayerMonsterListByUID(true);
					System.Action callBack = delegate ()
				{
					RefreshMonsterLevelUpList(1);
				};
					var listSort = new List<SortMgr.SortType>();
					listSort.AddRange(mgrSortPlayerCardList.listMonsterSortStan);
					mgrFilterPlayerCardList.Init(callBack, false, true);
					mgrPagingPlayerCardList.Init(n.Count, callBack, n, false, true);
					mgrSortPlayerCardList.Init(listSort, SortMgr.SortType.eNone, "MonsterLevelUp", callBack, n);
					goPlayerCardListNext.SetActive(true);
					eNowSceneTypeSub = SceneType.eMonsterLevelUp;
					break;
				}
			// Identical to the case above apart from the 5 given to RefreshMonsterLevelUpList.
			case CardCmd.eMonsterLvUpItem5:
				{
					SetSelectItem(ItemType.eUnit);
					List<long> n = GC.GetPlayerMonsterListByUID(true);
					System.Action callBack = delegate ()
					{
						RefreshMonsterLevelUpList(5);
					};
					var listSort = new List<SortMgr.SortType>();
					listSort.AddRange(mgrSortPlayerCardList.listMonsterSortStan);
					mgrFilterPlayerCardList.Init(callBack, false, true);
					mgrPagingPlayerCardList.Init(n.Count, callBack, n, false, true);
					mgrSortPlayerCardList.Init(listSort, SortMgr.SortType.eNone, "MonsterLevelUp", callBack, n);
					goPlayerCardListNext.SetActive(true);
					eNowSceneTypeSub = SceneType.eMonsterLevelUp;
					break;
				}
			// Identical apart from the 10 given to RefreshMonsterLevelUpList.
			case CardCmd.eMonsterLvUpItem10:
				{
					SetSelectItem(ItemType.eUnit);
					List<long> n = GC.GetPlayerMonsterListByUID(true);
					System.Action callBack = delegate ()
					{
						RefreshMonsterLevelUpList(10);
					};
					var listSort = new List<SortMgr.SortType>();
					listSort.AddRange(mgrSortPlayerCardList.listMonsterSortStan);
					mgrFilterPlayerCardList.Init(callBack, false, true);
					mgrPagingPlayerCardList.Init(n.Count, callBack, n, false, true);
					mgrSortPlayerCardList.Init(listSort, SortMgr.SortType.eNone, "MonsterLevelUp", callBack, n);
					goPlayerCardListNext.SetActive(true);
					eNowSceneTypeSub = SceneType.eMonsterLevelUp;
					break;
				}
			// Only this case passes bRefreshPage through, gives the sort manager two extra false
			// arguments and sets up the filter after paging and sorting; it also shows the back
			// button.
			case CardCmd.eSpAstrologerMon:
				{
					var arrlist = GC.GetPlayerMonsterListByUID(true);
					System.Action callBack = delegate ()
				{
					RefreshMonsterAstrologerList();
				};
					var listSort = new List<SortMgr.SortType>();
					listSort.AddRange(mgrSortPlayerCardList.listMonsterSortStan);
					mgrPagingPlayerCardList.Init(arrlist.Count, callBack, arrlist, false, bRefreshPage);
					mgrSortPlayerCardList.Init(listSort, SortMgr.SortType.eNone, "MonsterAstrologer", callBack, arrlist, false, false);
					mgrFilterPlayerCardList.Init(callBack, true, true);
					goPlayerCardListBack.SetActive(true);
					SetTopDesc(true, BData.GetStrings("UI0269"));
					break;
				}
			// Room upgrade draws cards at once, with no paging or sorting. A room counts only if
			// it is not eNone, not eDarkRoad, not a shrine, and is upgradable.
			case CardCmd.eRoomUpgrade:
				{
					List<PlayerAreaData> list2 = GC.GetBluePrintList(true);
					int upgradableCount = 0;
					for (int i = 0; i < list2.Count; i++)
					{
						if (list2[i].eRoomID.Equals(RoomKey.eNone) ||
							list2[i].eRoomID.Equals(RoomKey.eDarkRoad) ||
							BData.GetRoom(list2[i].eRoomID).eRoomType.Equals(RoomType.eShrine) ||
							!list2[i].isUpgradable)
							continue;
						GetListItem().InitRoomCard(CardCmd.eRoomUpgradeItem, list2[i]);
						upgradableCount++;
					}
					goPlayerCardListSkip.SetActive(true);
					// With no upgradable room, the middle text UI0181 is shown. The select button
					// is already hidden by the reset above, so hiding it here does not change it.
					if (upgradableCount == 0)
					{
						SetMiddleDesc(true, BData.GetStrings("UI0181"));
						goPlayerCardListSelect.SetActive(false);
					}
					SetTopDesc(true, BData.GetStrings("UI0051"));
					break;
				}
			case CardCmd.eMonUpgrade:
				{
					// Only the UIDs of upgradable monsters go to the managers;
					// RefreshTrainingMonsterList checks isUpgradable again for each card.
					List<PlayerMonsterData> list = GC.GetPlayerMonsterList(true);
					List<long> listUpgradable = new List<long>();
					for (int i = 0; i < list.Count; i++)
					{
						if (list[i].isUpgradable)
							listUpgradable.Add(list[i].uID);
					}

					System.Action callBack = delegate ()
					{
						RefreshTrainingMonsterList();
					};
					var listSort = new List<SortMgr.SortType>();
					listSort.AddRange(mgrSortPlayerCardList.listMonsterSortStan);
					mgrFilterPlayerCardList.Init(callBack, false, true);
					mgrPagingPlayerCardList.Init(listUpgradable.Count, callBack, listUpgradable, false, true);
					mgrSortPlayerCardList.Init(listSort, SortMgr.SortType.eNone, "MonsterUpgrade", callBack, listUpgradable);
					SetTopDesc(true, BData.GetStrings("UI0050"));

					break;
				}
			case CardCmd.eRoomChangeItem:
				{
					List<PlayerAreaData> list2 = GC.GetBluePrintList(true);
					List<PlayerAreaData> nListPlayerList2 = new List<PlayerAreaData>();
					// Here the select type is set through obj rather than through this page's own
					// SetSelectItem.
					obj.SetSelectItem(ItemType.eUID);
					for (int i = 0; i < list2.Count; i++)
					{
						// Room change keeps every blueprint except eNone and eDarkRoad, shrines
						// included.
						if (list2[i].eRoomID.Equals(RoomKey.eNone) || list2[i].eRoomID.Equals(RoomKey.eDarkRoad))
							continue;
						nListPlayerList2.Add(list2[i]);
					}

					System.Action callBack = delegate ()
					{
						// This callback passes eRoomChangeItem itself as the card command, while
						// the destroy and promote cases pass their separate Item commands.
						RefreshPlayerRoomList(CardCmd.eRoomChangeItem, ItemType.eUID);
					};
					var listSort = new List<SortMgr.SortType>();
					listSort.AddRange(mgrSortPlayerCardList.listRoomSortStan);
					mgrPagingPlayerCardList.Init(nListPlayerList2.Count, callBack, nListPlayerList2, false, true);
					mgrSortPlayerCardList.Init(listSort, SortMgr.SortType.eNone, "RoomChange", callBack, nListPlayerList2);
				}
				break;
			case CardCmd.eRoomDestroy:
				{
					obj.SetSelectItem(ItemType.eUID);
					List<PlayerAreaData> list2 = GC.GetBluePrintList(true);
					List<PlayerAreaData> nListPlayerList2 = new List<PlayerAreaData>();
					for (int i = 0; i < list2.Count; i++)
					{
						if (list2[i].eRoomID.Equals(RoomKey.eNone) || list2[i].eRoomID.Equals(RoomKey.eDarkRoad))
							continue;
						nListPlayerList2.Add(list2[i]);
					}

					System.Action callBack = delegate ()
					{
						RefreshPlayerRoomList(CardCmd.eRoomDestroyItem, ItemType.eUID);
					};
					var listSort = new List<SortMgr.SortType>();
					listSort.AddRange(mgrSortPlayerCardList.listRoomSortStan);
					mgrPagingPlayerCardList.Init(nListPlayerList2.Count, callBack, nListPlayerList2, false, true);
					mgrSortPlayerCardList.Init(listSort, SortMgr.SortType.eNone, "RoomDestroy", callBack, nListPlayerList2);
				}
				break;
			case CardCmd.eRelicDestroy:
				{
					// The relic keys are copied into a new list before the loop, so the loop does
					// not run over dictRelic itself.
					var listRelicKey = new List<RelicKey>(GC.current.dictRelic.Keys);
					for (int i = 0; i < listRelicKey.Count; i++)
					{
						if (!GC.CheckRelic(listRelicKey[i]))
							continue;

						// The dragon hunter mark is never offered for destruction, even when
						// CheckRelic passes.
						if (listRelicKey[i] == RelicKey.eDragonHunterMark)
							continue;

						GetListItem().InitRelicCard(CardCmd.eRelicDestroyItem, listRelicKey[i], true);
					}
					break;
				}
			// Every monster gets a card at once, with no paging, sorting or filter.
			case CardCmd.eMonCompose:
				{
					var list = GC.GetPlayerMonsterList(true);
					for (int i = 0; i < list.Count; i++)
						GetListItem().InitUnitCard(CardCmd.eMonComposeItem, list[i]);

					goPlayerCardListNext.SetActive(true);
					goPlayerCardListSelect.SetActive(false);

					eNowSceneTypeSub = SceneType.eMonsterCompose;
					// eCardSelectCmd is overwritten after setup, so later reads see
					// eMonComposeItem instead of eMonCompose.
					eCardSelectCmd = CardCmd.eMonComposeItem;
					break;
				}
			case CardCmd.eMonDestroy:
			case CardCmd.eMonChange:
			case CardCmd.eMonPromote:
				{

					// Maps each list command to its card command, e.g. eMonDestroy becomes
					// eMonDestroyItem; the callback captures subCmd.
					CardCmd subCmd = eCardSelectCmd;
					if (eCardSelectCmd == CardCmd.eMonDestroy)
						subCmd = CardCmd.eMonDestroyItem;
					else if (eCardSelectCmd == CardCmd.eMonChange)
						subCmd = CardCmd.eMonChangeItem;
					else if (eCardSelectCmd == CardCmd.eMonPromote)
						subCmd = CardCmd.eMonPromoteItem;

					obj.SetSelectItem(ItemType.eUID);
					List<PlayerMonsterData> list = GC.GetPlayerMonsterList(true);

					System.Action callBack = delegate ()
					{
						RefreshPlayerMonsterList(subCmd, ItemType.eUID);
					};
					var listSort = new List<SortMgr.SortType>();
					listSort.AddRange(mgrSortPlayerCardList.listMonsterSortStan);
					mgrPagingPlayerCardList.Init(list.Count, callBack, list, false, true);
					// All three monster commands share the sort key "MonDestory", spelled exactly
					// as the sort manager receives it.
					mgrSortPlayerCardList.Init(listSort, SortMgr.SortType.eNone, "MonDestory", callBack, list);
				}
				break;
			case CardCmd.eRoomPromote:
				{
					obj.SetSelectItem(ItemType.eUID);
					List<PlayerAreaData> list2 = GC.GetBluePrintList(true);
					List<PlayerAreaData> nListPlayerList2 = new List<PlayerAreaData>();
					for (int i = 0; i < list2.Count; i++)
					{
						if (list2[i].eRoomID.Equals(RoomKey.eNone) || list2[i].eRoomID.Equals(RoomKey.eDarkRoad))
							continue;
						nListPlayerList2.Add(list2[i]);
					}

					System.Action callBack = delegate ()
					{
						RefreshPlayerRoomList(CardCmd.eRoomPromoteItem, ItemType.eUID);
					};
					var listSort = new List<SortMgr.SortType>();
					listSort.AddRange(mgrSortPlayerCardList.listRoomSortStan);
					mgrPagingPlayerCardList.Init(nListPlayerList2.Count, callBack, nListPlayerList2, false, true);
					mgrSortPlayerCardList.Init(listSort, SortMgr.SortType.eNone, "RoomPromoteItem", callBack, nListPlayerList2);
				}
				break;
			case CardCmd.eRoomDestroyPromoteFail:
				{
					obj.SetSelectItem(ItemType.eUID);
					List<PlayerAreaData> list2 = GC.GetBluePrintList(true);
					List<PlayerAreaData> nListPlayerList2 = new List<PlayerAreaData>();
					for (int i = 0; i < list2.Count; i++)
					{
						// Unlike the other room cases, this filter checks eNone and the default
						// key but not eDarkRoad, so dark road rooms stay in the list.
						if (list2[i].eRoomID == RoomKey.eNone || list2[i].eRoomID == default(RoomKey))
							continue;
						nListPlayerList2.Add(list2[i]);
					}

					System.Action callBack = delegate ()
					{
						RefreshPlayerRoomList(CardCmd.eRoomDestroyPromoteFailItem, ItemType.eUID);
					};

					var listSort = new List<SortMgr.SortType>();
					listSort.AddRange(mgrSortPlayerCardList.listRoomSortStan);
					mgrPagingPlayerCardList.Init(nListPlayerList2.Count, callBack, nListPlayerList2, false, true);
					mgrSortPlayerCardList.Init(listSort, SortMgr.SortType.eNone, "RoomDestroyPromoteFail", callBack, nListPlayerList2);
				}
				break;
			default:
				break;
		}
		// Runs after every case, including default, so no card is left marked as clicked.
		AllCardUnClick();
	}

	/// <summary>
	/// Redraws one page of prisoner cards. Hides all pooled cards, then takes the cached list from
	/// objItems, loading it from GC only when it is null.
	/// </summary>
	public void RefreshPlayerPrisoner(CardCmd cmd)
	{
		for (int i = 0; i < listPlayerCardItem.Count; i++)
			listPlayerCardItem[i].gameObject.SetActive(false);

		List<PlayerPrisonerData> listAllData = new List<PlayerPrisonerData>();
		if (mgrSortPlayerCardList.objItems == null)
		{
			mgrSortPlayerCardList.objItems = GC.GetPlayerPrisonerList(true);
		}
		// The cast needs objItems to hold a List<PlayerPrisonerData>; a list of any other type
		// throws InvalidCastException.
		listAllData = (List<PlayerPrisonerData>)mgrSortPlayerCardList.objItems;

		mgrSortPlayerCardList.Sort(listAllData);
		var listPaging = mgrPagingPlayerCardList.Paging(listAllData);
		// objSeleItem is unboxed as a prisoner UID; with no selection 0 is used, and a card is
		// marked clicked when its uID matches.
		long nSelectIem = objSeleItem != null ? (long)objSeleItem : 0;

		PlayerPrisonerData seletedPrisoner = GC.GetPlayerPrisoner(nSelectIem);
		for (int i = 0; i < listPaging.Count; i++)
		{
			var item = GetListItem();
			item.InitPrisonerCard(cmd, listPaging[i].sID, listPaging[i].uID);
			item.isClick = (nSelectIem == listPaging[i].uID);
		}
		// The select button needs the selected prisoner to exist and to be in the full sorted
		// list, not just on the current page.
		goPlayerCardListSelect.SetActive(seletedPrisoner != null && listAllData.Contains(seletedPrisoner));
	}

	/// <summary>
	/// Same flow as the prisoner refresh, for monster objects; eSelectType is not read.
	/// </summary>
	public void RefreshPlayerMonsterList(CardCmd cmd, ItemType eSelectType)
	{
		for (int i = 0; i < listPlayerCardItem.Count; i++)
			listPlayerCardItem[i].gameObject.SetActive(false);

		List<PlayerMonsterData> listAllData = new List<PlayerMonsterData>();
		if (mgrSortPlayerCardList.objItems == null)
		{
			mgrSortPlayerCardList.objItems = GC.GetPlayerMonsterList(true);
		}
		listAllData = (List<PlayerMonsterData>)mgrSortPlayerCardList.objItems;

		mgrSortPlayerCardList.Sort(listAllData, SortMgr.SortType.eNone, null);
		var listPaging = mgrPagingPlayerCardList.Paging(listAllData);
		// With no selection the monster refresh uses -1, while the prisoner and room refreshes use
		// 0.
		long nSelectIem = objSeleItem != null ? (long)objSeleItem : -1;

		PlayerMonsterData seletedMonster = GC.GetPlayerMonster(nSelectIem);
		for (int i = 0; i < listPaging.Count; i++)
		{
			var item = GetListItem();
			item.InitUnitCard(cmd, listPaging[i]);
			item.isClick = (nSelectIem == listPaging[i].uID);
		}
		goPlayerCardListSelect.SetActive(seletedMonster != null && listAllData.Contains(seletedMonster));
	}

	/// <summary>
	/// Same flow for rooms; eSelectItemTYpe is not read.
	/// </summary>
	public void RefreshPlayerRoomList(CardCmd cmd, ItemType eSelectItemTYpe)
	{
		for (int i = 0; i < listPlayerCardItem.Count; i++)
			listPlayerCardItem[i].gameObject.SetActive(false);

		List<PlayerAreaData> listAllData = new List<PlayerAreaData>();
		// On a cold cache the list is rebuilt from blueprints without eNone and eDarkRoad rooms
		// and stored back into objItems, so later calls skip this step.
		if (mgrSortPlayerCardList.objItems == null)
		{
			List<PlayerAreaData> listBluePrint = GC.GetBluePrintList(true);
			for (int i = 0; i < listBluePrint.Count; i++)
			{
				if (listBluePrint[i].eRoomID.Equals(RoomKey.eNone) || listBluePrint[i].eRoomID.Equals(RoomKey.eDarkRoad))
					continue;
				listAllData.Add(listBluePrint[i]);
			}
			mgrSortPlayerCardList.objItems = listAllData;
		}
		listAllData = (List<PlayerAreaData>)mgrSortPlayerCardList.objItems;


		mgrSortPlayerCardList.Sort(listAllData, null);
		var listPaging = mgrPagingPlayerCardList.Paging(listAllData);
		long nSelectIem = objSeleItem != null ? (long)objSeleItem : 0;

		PlayerAreaData seletedPlayerArea = GC.GetPlayerAreaData(nSelectIem);
		for (int i = 0; i < listPaging.Count; i++)
		{
			// The same keys are checked again for each paged room, which matters when objItems was
			// filled elsewhere.
			if (listPaging[i].eRoomID.Equals(RoomKey.eNone) || listPaging[i].eRoomID.Equals(RoomKey.eDarkRoad))
				continue;

			var item = GetListItem();
			item.InitRoomCard(cmd, listPaging[i]);
			item.isClick = (nSelectIem == listPaging[i].uID);
		}
		goPlayerCardListSelect.SetActive(seletedPlayerArea != null && listAllData.Contains(seletedPlayerArea));
	}

	/// <summary>
	/// Level-up and skill-change sub scenes ask for confirmation under their own keys and return;
	/// any other sub scene type goes straight to NextScene.
	/// </summary>
	public void NextSceneForPlayerCardList()
	{
		if (eNowSceneTypeSub == SceneType.eMonsterLevelUp)
		{
			SetYesOrNo("NoneMonsterLvUp", BData.GetStrings("ui_none_monster_levelup"), false, true);
			return;
		}
		else if (eNowSceneTypeSub == SceneType.eRoomLevelUp)
		{
			SetYesOrNo("NoneRoomLvUp", BData.GetStrings("ui_none_room_levelup"), false, true);
			return;
		}
		else if (eNowSceneTypeSub == SceneType.eMonsterSkillChange)
		{
			SetYesOrNo("SkipUnitSkillChange", BData.GetStrings("UI0268"), false, true);
			return;
		}
		NextScene();
	}

	#endregion
	#region Training

	/// <summary>
	/// Redraws the upgradable monster list with sorting, filtering and paging. Here objSeleItem is
	/// treated as a PlayerMonsterData when eSeleType is eUnit, while the other refreshes read it as
	/// a long UID.
	/// </summary>
	public void RefreshTrainingMonsterList()
	{
		AllCardUnClick();

		PlayerMonsterData nowClickMonster = null;
		if (objSeleItem != null && eSeleType == ItemType.eUnit)
			nowClickMonster = (PlayerMonsterData)objSeleItem;

		// The selection is set again after AllCardUnClick: cleared if no monster was selected,
		// otherwise kept with false as the third argument.
		if (nowClickMonster == null)
			SetSelectItem(ItemType.eNone);
		else
			SetSelectItem(ItemType.eUnit, nowClickMonster, false);

		for (int i = 0; i < listPlayerCardItem.Count; i++)
		{
			if (listPlayerCardItem[i].gameObject.activeSelf)
				listPlayerCardItem[i].gameObject.SetActive(false);
		}

		List<long> listMonster = null;
		if (mgrSortPlayerCardList.objItems == null)
		{
			mgrSortPlayerCardList.objItems = GC.GetPlayerMonsterListByUID(true);
		}
		listMonster = (List<long>)mgrSortPlayerCardList.objItems;

		// The order is sort, then filter, then RefreshPage on the filtered count, then page. E.g.
		// 30 UIDs with 12 left after the filter give a page count based on 12, not 30.
		mgrSortPlayerCardList.Sort(listMonster, ItemType.ePlayerMonster, null);
		var listFilter = mgrFilterPlayerCardList.Filter(listMonster);
		mgrPagingPlayerCardList.RefreshPage(listFilter.Count);
		var listPaging = mgrPagingPlayerCardList.Paging(listFilter);

		ScrollItemCard nCard = null;
		PlayerMonsterData data = null;
		bool isSkillFilter = mgrFilterPlayerCardList.bSkillFilter;
		for (int i = 0; i < listPaging.Count; i++)
		{
			data = GC.GetPlayerMonster(listPaging[i]);
			// UIDs that no longer resolve, or monsters that are not upgradable, get no card, so a
			// page can show fewer cards than listPaging holds.
			if (data == null || data.isUpgradable == false)
				continue;

			nCard = GetListItem();
			nCard.InitUnitCard(CardCmd.eMonUpgradeItem, data, null, false, 0, 0, 0, 0, -1f, 0.8f, null, null, null, false, false, false, true, mgrFilterPlayerCardList);
			// The selected monster is found by reference equality against the object returned by
			// GC.GetPlayerMonster.
			if (nowClickMonster != null && data == nowClickMonster)
			{
				nCard.isClick = true;
				nCard.RefreshMonDesc(true, null, false, 0, 0, 0, 0, -1, true, null, 0, null, null, true, mgrFilterPlayerCardList);
			}
		}

		goPlayerCardListSkip.SetActive(true);
		// The empty-list message is based on the current page, not on the filtered total.
		if (listPaging.Count == 0)
		{
			SetMiddleDesc(true, BData.GetStrings("UI0182"));
			goPlayerCardListSelect.SetActive(false);
		}
	}

	/// <summary>
	/// Pool for the compose monster cards: returns the first inactive card, or clones
	/// listMWComposeMon[0] under the same parent with scale 1 and the template's local position,
	/// then adds the clone to the pool. An empty list throws at index 0.
	/// </summary>
	ScrollItemCard GetMWComposeItem()
	{
		ScrollItemCard targetScrollItem = null;
		for (int i = 0; i < listMWComposeMon.Count; i++)
		{
			if (!listMWComposeMon[i].gameObject.activeSelf)
				return listMWComposeMon[i];
		}
		GameObject newCard = GameObject.Instantiate(listMWComposeMon[0].gameObject);
		RectTransform cardRT = newCard.transform as RectTransform;
		newCard.transform.SetParent(listMWComposeMon[0].transform.parent, false);
		newCard.transform.localScale = new Vector2(1, 1);
		newCard.transform.localPosition = listMWComposeMon[0].transform.localPosition;
		targetScrollItem = newCard.GetComponent<ScrollItemCard>();
		listMWComposeMon.Add(targetScrollItem);
		return targetScrollItem;
	}


	/// <summary>
	/// Same pooling for listPlayerCardItem, which every card-building path in this page goes
	/// through. InitPlayerCardList hides all cards first, so each redraw reuses the pool before any
	/// clone is made.
	/// </summary>
	ScrollItemCard GetListItem()
	{
		ScrollItemCard targetScrollItem = null;
		for (int i = 0; i < listPlayerCardItem.Count; i++)
		{
			if (!listPlayerCardItem[i].gameObject.activeSelf)
				return listPlayerCardItem[i];
		}
		GameObject newCard = GameObject.Instantiate(listPlayerCardItem[0].gameObject);
		RectTransform cardRT = newCard.transform as RectTransform;
		newCard.transform.SetParent(listPlayerCardItem[0].transform.parent, false);
		newCard.transform.localScale = new Vector2(1, 1);
		newCard.transform.localPosition = listPlayerCardItem[0].transform.localPosition;
		targetScrollItem = newCard.GetComponent<ScrollItemCard>();
		listPlayerCardItem.Add(targetScrollItem);
		return targetScrollItem;
	}

	#endregion
	#region Store
	/// <summary>
	/// Same pooling for store cards; here the parent, scale and position are set through the
	/// RectTransform.
	/// </summary>
	ScrollItemActionStore GetStoreItem()
	{
		ScrollItemActionStore targetScrollItem = null;
		for (int i = 0; i < listStoreCard.Count; i++)
		{
			if (!listStoreCard[i].gameObject.activeSelf)
				return listStoreCard[i];
		}
		GameObject newCard = GameObject.Instantiate(listStoreCard[0].gameObject);
		RectTransform cardRT = newCard.transform as RectTransform;
		cardRT.SetParent(listStoreCard[0].transform.parent, false);
		cardRT.localScale = new Vector2(1, 1);
		cardRT.localPosition = listStoreCard[0].transform.localPosition;
		targetScrollItem = newCard.GetComponent<ScrollItemActionStore>();
		listStoreCard.Add(targetScrollItem);
		return targetScrollItem;
	}

	public void DarkStoreBuyEnd()
	{
		// Outside rush mode the scene simply moves on. In rush mode the dealer action card is
		// loaded instead, with no purchase left to resume.
		if (GC.current.eBattleMode != BattleMode.eRush)
			NextScene();
		else
		{
			GC.current.eLastActionStoreItem = ActionStoreKey.eNone;
			LoadActionCard(TaskKey.eTotalDealer, 1f, 1f);
		}
	}
	#endregion

	/// <summary>
	/// Stores in bBattleRewardEnd whether GC.listBattleReward is empty. If rewards remain, the
	/// player must confirm through the "NextDay" prompt; otherwise the confirm sound plays at 0.15
	/// volume and the scene moves on.
	/// </summary>
	public void NextDay()
	{
		bBattleRewardEnd = GC.listBattleReward.Count == 0;

		if (!bBattleRewardEnd)
			SetYesOrNo("NextDay", BData.GetStrings("UI0115"), false, true);
		else
		{
			PlaySoundOneShot("Sword confirm",0.15f);
			NextScene();
		}
	}
}
