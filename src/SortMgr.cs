/*
 * Orders game lists (player monsters, rooms, area entries, unit definitions, prisoners, or lists
 * of their IDs) by the current sort key and drives the sort picker UI. Init takes the allowed
 * keys, picks a starting key, and then fills a dropdown or shows a tap-to-cycle text label. The
 * CalcSort overloads compare in ascending order, breaking ties on grade and then ID in most
 * branches. The Sort overloads run List.Sort with them and then reverse the list when isReserve
 * holds. Key changes are stored per strCmd through GC.AddSorting and reported to callers through
 * the refresh callback.
 */
using System;
using System.Collections.Generic;
using CC;

using UnityEngine;
using UnityEngine.UI;

public class SortMgr : MonoBehaviour
{
	/// <summary>
	/// Tap-to-cycle control. Start hides it whenever a dropdown is assigned.
	/// </summary>
	public GameObject		goTouchSort;	// Sort_Touch

	/// <summary>
	/// CheckReverse groups these values into three sets. Plain keys such as eHP are reversed after
	/// sorting, so they end up descending. Their NonReverse twins stay ascending. The remaining
	/// keys, such as eSID, eType, eRoomKey, eNonBatch and eBatch, are also reversed. eNone means no
	/// key was given.
	/// </summary>
	public enum SortType
	{
		eNone = -1,
		eHP,
		eAtk,
		eDef,
		eLv,
		eGet,
		eGrade,
		eMental,
		eIsUpgradable,
		eNonBatch,
		eSID,
		eType,
		eRoomKey,
		eHPNonReverse,
		eAtkNonReverse, 
		eDefNonReverse,
		eLvNonReverse,
		eGetNonReverse,
		eGradeNonReverse,
		eMentalNonReverse,
		eIsUpgradableNonReverse,
		eRoomUnlock,
		eRoomUnlockNonReverse,
		eUnitUnlock,
		eUnitUnlockNonReverse,
		eSuccession,
		eSuccessionNonReverse,
		eContainer,
		eContainerNonReverse,
		eBatch
	}

	/// <summary>
	/// Dropdown picker. SetDropbox stores this manager in its mgr field and fills it with one
	/// option per allowed key.
	/// </summary>
	public CustomDropbox	 	cDropBoxSort;

	[Header("Sort_Touch")]
	public Text				textSort;

	[HideInInspector]
	public bool				isInit;

	/// <summary>
	/// Active key, read by isReserve and by every CalcSort overload. The PlayerMonsterData overload
	/// reads it only when no explicit eType is passed.
	/// </summary>
	private SortType			eNowSort;
	/// <summary>
	/// Allowed keys, in display and cycling order. Null until Init receives a non-empty list.
	/// </summary>
	private List<SortType>		list;

	/// <summary>
	/// Position of eNowSort in list. Next() advances it with wrap-around.
	/// </summary>
	private int					nIdx;

	/// <summary>
	/// Key under which the chosen sort is stored and read through GC.AddSorting and GC.GetSorting.
	/// An empty string disables storing.
	/// </summary>
	private string				strCmd;

	/// <summary>
	/// True when CheckReverse returns 0 or 2, so only NonReverse keys keep the ascending CalcSort
	/// order. For example, eHP puts the highest HP first and eHPNonReverse puts the lowest first.
	/// </summary>
	private bool isReserve
	{
		get
		{
			int num = CheckReverse (eNowSort);

			if ( num == 0 || num == 2 )
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}

	/// <summary>
	/// Refresh callback from Init. It runs after a dropdown change, and once during Init on the
	/// dropdown path.
	/// </summary>
	private System.Action			after;

	public object objItems;

	/// <summary>
	/// Returns 0 for the reversing keys, 1 for their NonReverse twins and 2 for every other key.
	/// SetDropbox turns these into a ▼ arrow, a ▲ arrow or no arrow.
	/// </summary>
	public int CheckReverse(SortType eType)
	{
		if ( eType == SortType.eAtk || eType == SortType.eDef || eType == SortType.eGet || eType == SortType.eGrade || eType == SortType.eHP ||
			eType == SortType.eLv || eType == SortType.eIsUpgradable || eType == SortType.eMental || eType == SortType.eUnitUnlock ||
			eType == SortType.eRoomUnlock || eType == SortType.eSuccession || eType == SortType.eContainer )
		{
			return 0;
		}
		else if ( eType == SortType.eHPNonReverse || eType == SortType.eLvNonReverse || eType == SortType.eAtkNonReverse ||
				eType == SortType.eDefNonReverse || eType == SortType.eGetNonReverse || eType == SortType.eGradeNonReverse ||
				eType == SortType.eMentalNonReverse || eType == SortType.eIsUpgradableNonReverse || eType == SortType.eRoomUnlockNonReverse ||
				eType == SortType.eUnitUnlockNonReverse || eType == SortType.eSuccessionNonReverse || eType == SortType.eContainerNonReverse )
		{
			return 1;
		}
		else
		{
			return 2;
		}
	}

	/// <summary>
	/// Activating the dropdown here makes Init take its dropdown branch later, because that branch
	/// checks activeSelf.
	/// </summary>
	public void Start()
	{
		if ( GC.isNull(cDropBoxSort) == false )
		{
			cDropBoxSort.gameObject.SetActive(true);

			if ( GC.isNull(goTouchSort) == false )
			{
				goTouchSort.SetActive(false);
			}
		}
	}
	// UnitList
	public List<SortType> listMonsterSortStan
	{
		// Builds a new list on each read, so a caller can change the result without affecting
		// later reads. The order is the order the keys appear in the picker.
		get
		{
			List<SortType> list = new List<SortType>()
			{
				SortType.eHP, SortType.eHPNonReverse,
				SortType.eAtk, SortType.eAtkNonReverse,
				SortType.eDef, SortType.eDefNonReverse,
				SortType.eLv, SortType.eLvNonReverse,
				SortType.eGet, SortType.eGetNonReverse,
				SortType.eGrade, SortType.eGradeNonReverse,
				SortType.eSID,
				SortType.eNonBatch,
				SortType.eBatch
			};

			return list;
		}
	}
	// Prisoner
	public List<SortType> listPrisonerSrotStan
	{
		get
		{
			// Prisoner keys, which match the cases handled by CalcSort(PlayerPrisonerData,
			// PlayerPrisonerData).
			List<SortType> list = new List<SortType>()
			{
				SortType.eGet, SortType.eGetNonReverse,
				SortType.eGrade, SortType.eGradeNonReverse,
				SortType.eMental, SortType.eMentalNonReverse,
				SortType.eSID
			};

			return list;
		}
	}

	public List<SortType> listRoomSortStan
	{
		get
		{
			// Room keys. eRoomKey and eType have no NonReverse twin, and isReserve reverses both
			// of them.
			List<SortType> list = new List<SortType>()
			{
				SortType.eLv, SortType.eLvNonReverse,
				SortType.eGrade, SortType.eGradeNonReverse,
				SortType.eRoomKey, 
				SortType.eType,
				SortType.eGet, SortType.eGetNonReverse
			};

			return list;
		}
	}

	
	/// <summary>
	/// A null or empty _list sets list to null and returns early. In that case isInit, the callback
	/// and strCmd are left unchanged, and the object is not activated.
	/// </summary>
	public void Init(List<SortType> _list, SortType eStart = SortType.eNone, string _strCmd = "", Action refresh = null, object objItems = null, bool isReverse = false, bool bRefresh = true)
	{
		list = null;
		if ( GC.isNull (_list) || _list.Count == 0 )
		{
			return;
		}

		list = _list;

		this.objItems = objItems;

		after = refresh;

		strCmd = _strCmd;

		// Start key precedence: first eStart if it is in list, then the stored choice for strCmd
		// if it is in list, then list[0]. For example, with list {eLv, eLvNonReverse, eGrade},
		// eStart eNone and a stored eGrade, eNowSort becomes eGrade and nIdx becomes 2.
		if ( eStart != SortType.eNone && list.Contains(eStart) )
		{
			eNowSort = eStart;
		}
		else if ( GC.GetSorting (strCmd) != SortType.eNone && list.Contains(GC.GetSorting (strCmd)) )
		{
			eNowSort = GC.GetSorting(strCmd);
		}
		else
		{
			eNowSort = list[0];
		}

		nIdx = list.IndexOf(eNowSort);

		// With an active dropdown the options are rebuilt; otherwise the text label is set, which
		// also stores the key.
		if ( GC.isNull (cDropBoxSort) == false && cDropBoxSort.gameObject.activeSelf )
		{
			SetDropbox(eNowSort);

			// The callback runs only on this path, so in text mode Init never calls it.
			if ( GC.isNull (refresh) == false && bRefresh )
			{
				after();
			}

			// Sets the pivot at the scroll list's bottom edge and both vertical anchors at the
			// parent's top. The list therefore opens upward above the box instead of below it.
			if ( GC.isNull (cDropBoxSort.srList) == false && isReverse )
			{
				RectTransform dropBoxTrans = cDropBoxSort.srList.transform as RectTransform;

				dropBoxTrans.pivot = new Vector2 (0.5f, 0.0f);
				dropBoxTrans.anchorMax = new Vector2 (1.0f, 1.0f);
				dropBoxTrans.anchorMin = new Vector2 (0.0f, 1.0f);
			}
		}
		else
		{
			SetText ();
		}

		isInit = true;

		// Activates this object even when it starts inactive.
		gameObject.SetActive (true);
	}


	/// <summary>
	/// Clears and re-adds every option in list order. Only the entry equal to eMainType is flagged
	/// as selected.
	/// </summary>
	public void SetDropbox(SortType eMainType)
	{
		cDropBoxSort.mgr = this;
		cDropBoxSort.ClearOption ();

		for ( int i = 0;  i < list.Count; ++i )
		{

			int nCheck = CheckReverse (list [i]);

			cDropBoxSort.AddOption (new DropBoxItem.OptionData (list [i],
				SortingString (list [i]),
				nCheck == 0 ? "▼" : nCheck == 1 ? "▲" : string.Empty), list[i] == eMainType);
		}
	}

	/// <summary>
	/// Steps to the next allowed key and wraps to the first after the last. For example, with 3
	/// keys, nIdx 2 becomes 0. This updates the label and the stored choice but does not run the
	/// refresh callback.
	/// </summary>
	public void Next()
	{
		if ( isInit && GC.isNull (list) == false && list.Count > 0)
		{
			++nIdx;

			if ( nIdx < 0 || nIdx >= list.Count )
			{
				nIdx = 0;
			}

			eNowSort = list[nIdx];

			SetText ();
		}
	}


	/// <summary>
	/// Sets the key directly without updating nIdx, stores it, and then runs the refresh callback,
	/// so callers can re-sort.
	/// </summary>
	public void Next(SortType eNext)
	{
		eNowSort = eNext;

		AddSorting ();

		if ( GC.isNull (after) == false )
		{
			after();
		}
	}

	public void AddSorting()
	{
		// With no storage key the choice is not stored.
		if (strCmd.Length == 0)
		{
			return;
		}

		GC.AddSorting (strCmd, eNowSort);
	}

	/// <summary>
	/// Looks up room definitions through BData.GetRoom and returns 1 if either entry is null. For
	/// eSuccession and eContainer, false sorts before true, so listSucc members come after
	/// non-members before reversal and first after it. Ties then fall to room grade, then uID.
	/// Without listSucc, only uID is compared.
	/// </summary>
	public int CalcSort(PlayerAreaData dataX, PlayerAreaData dataY, List<PlayerAreaData> listSucc = null)
	{
		if ( GC.isNull(dataX) || GC.isNull(dataY) )
		{
			return 1;
		}

		RoomData roomX =  BData.GetRoom (dataX.eRoomID);
		RoomData roomY =  BData.GetRoom (dataY.eRoomID);

		switch ( eNowSort )
		{
			case SortType.eSuccession:
			case SortType.eSuccessionNonReverse:
			case SortType.eContainer:
			case SortType.eContainerNonReverse:
				if ( listSucc == null )
				{
					return dataX.uID.CompareTo (dataY.uID);
				}

				if ( listSucc.Contains(dataX) != listSucc.Contains(dataY) )
				{
					return listSucc.Contains(dataX).CompareTo (listSucc.Contains(dataY));
				}

				if ( roomX.byGrade != roomY.byGrade )
				{
					return roomX.byGrade.CompareTo (roomY.byGrade);
				}

				return dataX.uID.CompareTo (dataY.uID);
			case SortType.eType:
				if ( roomX.eRoomType != roomY.eRoomType )
				{
					return roomX.eRoomType.CompareTo(roomY.eRoomType);
				}

				if ( roomX.byGrade != roomY.byGrade )
				{
					return roomX.byGrade.CompareTo (roomY.byGrade);
				}

				return dataX.uID.CompareTo (dataY.uID);

			case SortType.eLv:
			case SortType.eLvNonReverse:
				 // Adds the level and the exp rate into one value. For example, level 5 with rate
				 // 0.3 gives 5.3, which ranks above level 5 with rate 0.1 (5.1).
				 float fNewX = ((int)dataX.nLevel + dataX.fNewExpRate );
				 float fNewY = ((int)dataY.nLevel + dataY.fNewExpRate);

				if ( fNewX != fNewY )
				{
					return fNewX.CompareTo (fNewY);
				}

				if ( roomX.byGrade != roomY.byGrade )
				{
					return roomX.byGrade.CompareTo (roomY.byGrade);
				}

				return dataX.uID.CompareTo (dataY.uID);
			case SortType.eGet:
			case SortType.eGetNonReverse:
				// This key orders by uID alone.
				return dataX.uID.CompareTo (dataY.uID);
			case SortType.eGrade:
			case SortType.eGradeNonReverse:
				if ( roomX.byGrade != roomY.byGrade )
				{
					return roomX.byGrade.CompareTo (roomY.byGrade);
				}

				return dataX.uID.CompareTo (dataY.uID);
			case SortType.eIsUpgradable:
			case SortType.eIsUpgradableNonReverse:
				if ( dataX.isUpgradable != dataY.isUpgradable )
				{
					return dataX.isUpgradable.CompareTo(dataY.isUpgradable);
				}

				if ( roomX.byGrade != roomY.byGrade )
				{
					return roomX.byGrade.CompareTo (roomY.byGrade);
				}

				return dataX.uID.CompareTo (dataY.uID);
			case SortType.eRoomKey:
				if ( dataX.eRoomID != dataY.eRoomID )
				{
					return dataX.eRoomID.CompareTo (dataY.eRoomID);
				}

				if ( roomX.byGrade != roomY.byGrade )
				{
					return roomX.byGrade.CompareTo (roomY.byGrade);
				}

				return dataX.uID.CompareTo (dataY.uID);
			// Keys not handled here return 1 for every pair.
			default:
				return 1;
		}
	}


	/// <summary>
	/// A room counts as unlocked if it appears in either listUnlockRoom or listUnlockModiRoom. Null
	/// entries or the same reference return 1.
	/// </summary>
	public int CalcSort(RoomData dataX, RoomData dataY)
	{
		if ( GC.isNull(dataX) || GC.isNull(dataY) )
		{
			return 1;
		}

		if (dataX == dataY)
		{
			return 1;
		}


		bool isUnlockX = BData.listUnlockRoom.Contains (dataX) || BData.listUnlockModiRoom.Contains (dataX);
		bool isUnlockY = BData.listUnlockRoom.Contains (dataY) || BData.listUnlockModiRoom.Contains (dataY);


		switch ( eNowSort )
		{
			case SortType.eType:
				if ( dataX.eRoomType != dataY.eRoomType )
				{
					return dataX.eRoomType.CompareTo (dataY.eRoomType);
				}

				if ( isUnlockX != isUnlockY )
				{
					return isUnlockX.CompareTo (isUnlockY);
				}

				// The final tie-break is on eRoomKey. In the eRoomKey case the last tie-break is
				// on grade instead.
				return dataX.eRoomKey.CompareTo (dataY.eRoomKey);

			case SortType.eGradeNonReverse:
			case SortType.eGrade:
				if ( dataX.byGrade != dataY.byGrade )
				{
					return dataX.byGrade.CompareTo (dataY.byGrade);
				}

				if ( isUnlockX != isUnlockY )
				{
					return isUnlockX.CompareTo (isUnlockY);
				}

				return dataX.eRoomKey.CompareTo (dataY.eRoomKey);

			case SortType.eRoomKey:
				if ( dataX.eRoomKey != dataY.eRoomKey )
				{
					return dataX.eRoomKey.CompareTo (dataY.eRoomKey);
				}

				if ( isUnlockX != isUnlockY )
				{
					return isUnlockX.CompareTo (isUnlockY);
				}

				return dataX.byGrade.CompareTo (dataY.byGrade);

			case SortType.eRoomUnlock:
			case SortType.eRoomUnlockNonReverse:
				if ( isUnlockX != isUnlockY )
				{
					return isUnlockX.CompareTo (isUnlockY);
				}

				if ( dataX.byGrade != dataY.byGrade )
				{
					return dataX.byGrade.CompareTo (dataY.byGrade);
				}

				return dataX.eRoomKey.CompareTo(dataY.eRoomKey);


			default:
				return 1;
		}
	}

	/// <summary>
	/// Grade comes from the unit definition fetched by sID through BData.GetUnit. Null entries
	/// return 1.
	/// </summary>
	public int CalcSort(PlayerPrisonerData dataX, PlayerPrisonerData dataY)
	{
		if ( GC.isNull(dataX) || GC.isNull(dataY) )
		{
			return 1;
		}

		UnitData dataMX = BData.GetUnit (dataX.sID);
		UnitData dataMY = BData.GetUnit (dataY.sID);

		switch ( eNowSort )
		{
			case SortType.eGet:
			case SortType.eGetNonReverse:
				return dataX.uID.CompareTo (dataY.uID);
			case SortType.eGrade:
			case SortType.eGradeNonReverse:
				if ( dataMX.byGrade != dataMY.byGrade )
				{
					return dataMX.byGrade.CompareTo(dataMY.byGrade);
				}

				return dataX.uID.CompareTo (dataY.uID);

			case SortType.eMental:
			case SortType.eMentalNonReverse:
				// Tortured prisoners count as mental 0. The comparison runs Y against X, so higher
				// values come first before any reversal. For example, 0.8 against 0.5 gives -1,
				// and the 0.8 prisoner sorts earlier.
				float fMentalX = dataX.isTorture ? 0.0f : dataX.fMentalPer;
				float fMentalY = dataY.isTorture ? 0.0f : dataY.fMentalPer;

				if ( fMentalX != fMentalY )
				{
					return fMentalY.CompareTo (fMentalX);
				}


				if ( dataMX.byGrade != dataMY.byGrade )
				{
					return dataMX.byGrade.CompareTo (dataMY.byGrade);
				}

				return dataX.uID.CompareTo (dataY.uID);
			case SortType.eSID:
				if ( dataX.sID != dataY.sID )
				{
					return dataX.sID.CompareTo (dataY.sID);
				}

				if ( dataMX.byGrade != dataMY.byGrade )
				{
					return dataMX.byGrade.CompareTo (dataMY.byGrade);
				}

				return dataX.uID.CompareTo (dataY.uID);
			default:
				return 1;
		}
	}
		


	/// <summary>
	/// A non-eNone eType overrides eNowSort for the comparison. Base stats for both monsters are
	/// computed before the switch, even for keys that do not use them.
	/// </summary>
	public int CalcSort(PlayerMonsterData dataX, PlayerMonsterData dataY, SortType eType = SortType.eNone, List<PlayerMonsterData> listSucc = null)
	{
		if ( GC.isNull(dataX) || GC.isNull(dataY) )
		{
			return 1;
		}

		BattleStat statX = GC.GetBaseStat (dataX, dataX.bUpgrade, 0, false);
		BattleStat statY = GC.GetBaseStat (dataY, dataY.bUpgrade, 0, false);

		switch ( eType == SortType.eNone ? eNowSort : eType )
		{
			case SortType.eSuccession:
			case SortType.eSuccessionNonReverse:
			case SortType.eContainer:
			case SortType.eContainerNonReverse:
				if ( listSucc == null )
				{
					return dataX.uID.CompareTo (dataY.uID);
				}

				if ( listSucc.Contains(dataX) != listSucc.Contains(dataY) )
				{
					return listSucc.Contains(dataX).CompareTo (listSucc.Contains(dataY));
				}

				if ( dataX.byGrade != dataY.byGrade )
				{
					return dataX.byGrade.CompareTo (dataY.byGrade);
				}

				return dataX.uID.CompareTo (dataY.uID);

			case SortType.eHP:
			case SortType.eHPNonReverse:
				if ( statX.fCalcHP != statY.fCalcHP )
				{
					return statX.fCalcHP.CompareTo (statY.fCalcHP);
				}

				if ( dataX.byGrade != dataY.byGrade )
				{
					return dataX.byGrade.CompareTo (dataY.byGrade);
				}

				return dataX.uID.CompareTo (dataY.uID);

			case SortType.eAtk:
			case SortType.eAtkNonReverse:
				if ( statX.fCalcAtk != statY.fCalcAtk )
				{
					return statX.fCalcAtk.CompareTo (statY.fCalcAtk);
				}

				if ( dataX.byGrade != dataY.byGrade )
				{
					return dataX.byGrade.CompareTo (dataY.byGrade);
				}

				return dataX.uID.CompareTo (dataY.uID);

			case SortType.eDef:
			case SortType.eDefNonReverse:
				if ( statX.fCalcDef != statY.fCalcDef )
				{
					return statX.fCalcDef.CompareTo (statY.fCalcDef);
				}

				if ( dataX.byGrade != dataY.byGrade )
				{
					return dataX.byGrade.CompareTo (dataY.byGrade);
				}

				return dataX.uID.CompareTo (dataY.uID);
			case SortType.eLv:
			case SortType.eLvNonReverse:
				float fNewX = ((int)dataX.nLevel + dataX.fNewExpRate );
				float fNewY = ((int)dataY.nLevel + dataY.fNewExpRate);

				if ( fNewX != fNewY )
				{
					return fNewX.CompareTo (fNewY);
				}

				if ( dataX.byGrade != dataY.byGrade )
				{
					return dataX.byGrade.CompareTo (dataY.byGrade);
				}

				return dataX.uID.CompareTo (dataY.uID);
			case SortType.eGet:
			case SortType.eGetNonReverse:
				return dataX.uID.CompareTo (dataY.uID);
			case SortType.eGrade:
			case SortType.eGradeNonReverse:
				if ( dataX.byGrade != dataY.byGrade )
				{
					return dataX.byGrade.CompareTo (dataY.byGrade);
				}

				return dataX.uID.CompareTo (dataY.uID);
			case SortType.eIsUpgradable:
			case SortType.eIsUpgradableNonReverse:
				if ( dataX.isUpgradable != dataY.isUpgradable )
				{
					return dataX.isUpgradable.CompareTo(dataY.isUpgradable);
				}

				if ( dataX.byGrade != dataY.byGrade )
				{
					return dataX.byGrade.CompareTo (dataY.byGrade);
				}

				return dataX.uID.CompareTo (dataY.uID);
			case SortType.eNonBatch:
				if ( dataX.uBattleAreaUID != dataY.uBattleAreaUID )
				{
					// The negation makes the ascending pass put larger uBattleAreaUID first. After
					// the isReserve reversal, eNonBatch ends ascending by uBattleAreaUID and
					// eBatch ends descending.
					return dataX.uBattleAreaUID.CompareTo (dataY.uBattleAreaUID) * -1;
				}

				if ( dataX.byGrade != dataY.byGrade )
				{
					return dataX.byGrade.CompareTo (dataY.byGrade);
				}
				return dataX.uID.CompareTo (dataY.uID);

			case SortType.eBatch:
				if ( dataX.uBattleAreaUID != dataY.uBattleAreaUID )
				{
					return dataX.uBattleAreaUID.CompareTo (dataY.uBattleAreaUID);
				}

				if ( dataX.byGrade != dataY.byGrade )
				{
					return dataX.byGrade.CompareTo (dataY.byGrade);
				}

				return dataX.uID.CompareTo (dataY.uID);	
			case SortType.eSID:
				if ( dataX.sID != dataY.sID )
				{
					return dataX.sID.CompareTo (dataY.sID);
				}

				if ( dataX.byGrade != dataY.byGrade )
				{
					return dataX.byGrade.CompareTo (dataY.byGrade);
				}

				return dataX.uID.CompareTo (dataY.uID);	

			default:
				return 1;
			}
		}


	public int CalcSort(UnitData dataX, UnitData dataY)
	{
		if ( GC.isNull(dataX) || GC.isNull(dataY) )
		{
			return 1;
		}

		if (dataX == dataY)
		{
			return 1;
		}


		// Unlock state comes from listUnlockMonster or listUnlockModiMonster, and sID is the final
		// tie-break in the grade and unlock cases.
		bool isUnlockX = BData.listUnlockMonster.Contains (dataX) || BData.listUnlockModiMonster.Contains (dataX);
		bool isUnlockY = BData.listUnlockMonster.Contains (dataY) || BData.listUnlockModiMonster.Contains (dataY);


		switch ( eNowSort )
		{
			case SortType.eGrade:
			case SortType.eGradeNonReverse:
				if ( dataX.byGrade != dataY.byGrade )
				{
					return dataX.byGrade.CompareTo (dataY.byGrade);
				}

				if ( isUnlockX != isUnlockY )
				{
					return isUnlockX.CompareTo (isUnlockY);
				}

				return dataX.sID.CompareTo (dataY.sID);

			case SortType.eSID:
				if ( dataX.sID != dataY.sID )
				{
					return dataX.sID.CompareTo (dataY.sID);
				}

				if ( isUnlockX != isUnlockY )
				{
					return isUnlockX.CompareTo (isUnlockY);
				}

				return dataX.byGrade.CompareTo (dataY.byGrade);

			case SortType.eUnitUnlock:
			case SortType.eUnitUnlockNonReverse:
				if ( isUnlockX != isUnlockY )
				{
					return isUnlockX.CompareTo (isUnlockY);
				}

				if ( dataX.byGrade != dataY.byGrade )
				{
					return dataX.byGrade.CompareTo (dataY.byGrade);
				}

				return dataX.sID.CompareTo(dataY.sID);


			default:
				return 1;
		}
	}


	/// <summary>
	/// Whether the result is reversed follows eNowSort through isReserve, even when an explicit
	/// eType drove the comparison.
	/// </summary>
	public void Sort(List<PlayerMonsterData> listData, SortType eType = SortType.eNone, List<PlayerMonsterData> listSucc = null)
	{
		if ( GC.isNull(listData) || listData.Count == 0 )
		{
			return;
		}

		listData.Sort ((x,y) => { return CalcSort (x,y,eType,listSucc); });

		if ( isReserve  )
		{
			listData.Reverse ();
		}
	}



	public void Sort(List<RoomData> listData)
	{
		if ( GC.isNull(listData) || listData.Count == 0 )
		{
			return;
		}

		listData.Sort ((x,y) => { return CalcSort (x,y); });

		if ( isReserve )
		{
			listData.Reverse ();
		}
	}

	public void Sort(List<PlayerAreaData> listData, List<PlayerAreaData> listSucc = null)
	{
		if ( GC.isNull(listData) || listData.Count == 0 )
		{
			return;
		}

		listData.Sort ((x,y) => { return CalcSort(x,y,listSucc); });

		if ( isReserve )
		{
			listData.Reverse ();
		}
	}

	public void Sort(List<UnitData> listData)
	{
		if ( GC.isNull(listData) || listData.Count == 0 )
		{
			return;
		}

		listData.Sort ((x,y) => { return CalcSort (x,y); });

		if ( isReserve )
		{
			listData.Reverse ();
		}
	}


	/// <summary>
	/// Sorts IDs by resolving each one through GC getters on every comparison. Item types other
	/// than monster, prisoner or room leave the list untouched.
	/// </summary>
	public void Sort(List<long> listData, ItemType eType, List<SkillKey> listFirstSkill = null)
	{
		if ( GC.isNull(listData) || listData.Count == 0 )
		{
			return;
		}

		// IDs whose monster owns any skill in listFirstSkill go to listComm, and all others go to
		// listNon. A null or empty listFirstSkill leaves every ID in listNon.
		if ( eType == ItemType.ePlayerMonster )
		{
			List<long> listNon = new List<long> ();
			List<long> listComm = new List<long> ();
				

			if ( listFirstSkill != null && listFirstSkill.Count >= 0 )
			{
				for ( int i = 0; i < listData.Count; ++i )
				{
					PlayerMonsterData data = GC.GetPlayerMonster (listData [i]);

					bool isCheck = false;

					for ( int j = 0; j < listFirstSkill.Count; ++j )
					{
						if ( isCheck == false && data.listSkill.Contains (listFirstSkill [j]) )
						{
							isCheck = true;
							break;
						}
					}

					if ( isCheck )
					{
						listComm.Add (listData [i]);
					}
					else
					{
						listNon.Add (listData [i]);
					}
				}
			}
			else
			{
				listNon.AddRange (listData);
			}

			listNon.Sort ((x, y) => 
				{
					PlayerMonsterData dataX = GC.GetPlayerMonster (x);
					PlayerMonsterData dataY = GC.GetPlayerMonster (y);

					return CalcSort (dataX, dataY);
				});

			listComm.Sort ((x, y) => { 
					PlayerMonsterData dataX = GC.GetPlayerMonster (x);
					PlayerMonsterData dataY = GC.GetPlayerMonster (y);

				return CalcSort(dataX, dataY);
				});

			// Each group is reversed on its own, so the skill group stays ahead in either
			// direction.
			if ( isReserve )
			{
				listComm.Reverse ();
				listNon.Reverse ();
			}


			// Rebuilds the caller's list in place, skill group first.
			listData.Clear ();
			listData.AddRange (listComm);
			listData.AddRange (listNon);
		}
		else if ( eType == ItemType.ePlayerPrisoner )
		{
			listData.Sort ((x, y) => { 
				PlayerPrisonerData dataX = GC.GetPlayerPrisoner (x);
				PlayerPrisonerData dataY = GC.GetPlayerPrisoner (y);

				return CalcSort(dataX, dataY);
			});

			if ( isReserve )
			{
				listData.Reverse ();
			}
		}
		else if ( eType == ItemType.eRoom )
		{
				// Room IDs are resolved to PlayerAreaData, so no listSucc is passed and succession
				// keys compare by uID only.
				listData.Sort ((x, y) => { 
				PlayerAreaData dataX = GC.GetPlayerAreaData (x);
				PlayerAreaData dataY = GC.GetPlayerAreaData (y);

				return CalcSort(dataX, dataY);
				});

				if ( isReserve )
				{
					listData.Reverse ();
				}
		}
	}


	public void Sort(List<PlayerPrisonerData> listData)
	{
		if ( GC.isNull(listData) || listData.Count == 0 )
		{
			return;
		}

		listData.Sort ((x,y) => { return CalcSort (x,y); });

		if ( isReserve )
		{
			listData.Reverse ();
		}
	}


	/// <summary>
	/// Shows the label for the current key and stores the choice under strCmd.
	/// </summary>
	private void SetText()
	{
		textSort.text = SortingString (eNowSort);

		AddSorting ();
	}


	/// <summary>
	/// Looks up a localized label through BData.GetStrings. Both directions of a key share one
	/// label, as do eSID and eRoomKey, and all four unlock keys. Keys with no case, such as eNone,
	/// give an empty string.
	/// </summary>
	private string SortingString(SortType eType)
	{
		string str = string.Empty;

		switch ( eType )
		{
			case SortType.eAtkNonReverse:
			case SortType.eAtk:
				str = BData.GetStrings ("UI0150");
				break;
			case SortType.eDefNonReverse:
			case SortType.eDef:
				str = BData.GetStrings ("UI0151"); 
				break;
			case SortType.eGetNonReverse:
			case SortType.eGet:
				str = BData.GetStrings ("UI0174");
				break;
			case SortType.eGradeNonReverse:
			case SortType.eGrade:
				str = BData.GetStrings ("UI0175");
				break;
			case SortType.eHPNonReverse:
			case SortType.eHP:
				str = BData.GetStrings ("UI0149");
				break;
			case SortType.eLvNonReverse:
			case SortType.eLv:
				str = BData.GetStrings ("UI0173");
				break;
			case SortType.eMentalNonReverse:
			case SortType.eMental:
				str = BData.GetStrings ("ui_sort_mental");
				break;
			case SortType.eIsUpgradable:
			case SortType.eIsUpgradableNonReverse:
				str = BData.GetStrings ("ui_sort_nontraining");
				break;
			case SortType.eNonBatch:
				str = BData.GetStrings ("ui_sort_nonbatch");
				break;
			case SortType.eBatch:
				str = BData.GetStrings ("ui_sort_batch");
				break;
			case SortType.eSID:
			case SortType.eRoomKey:
				str = BData.GetStrings ("ui_sort_unit_kind");
				break;
			case SortType.eType:
				str = BData.GetStrings ("ui_sort_type");
				break;
			case SortType.eRoomUnlock:
			case SortType.eRoomUnlockNonReverse:
			case SortType.eUnitUnlock:
			case SortType.eUnitUnlockNonReverse:
				str = BData.GetStrings ("UI0130");
				break;

			case SortType.eSuccession:
			case SortType.eSuccessionNonReverse:
				str = BData.GetStrings ("UI0313");
				break;
			case SortType.eContainer:
			case SortType.eContainerNonReverse:
				str = BData.GetStrings ("UI0309");
				break;
		}

		return str;
	}
}
