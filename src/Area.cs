/*
 * Sets up one map area from its player data, then computes its world centre and its road waypoints
 * and registers both with pageDefence.obj so the defence page can find areas by position. The
 * area's room starts as a hidden template and becomes scRoom only after SetRoom. GetMovePoint and
 * GetNearRoomInoutPos turn the waypoints into hero paths, which relies on listWayPointPos and the
 * room's listRoomInoutPos sharing indices. Clicks are dispatched by GC.eDungeonUIType to build,
 * monster placement, modification, exchange, upgrade, info and component actions. A successful
 * placement raises a flag that LateUpdate turns into a one-shot sound and spawn effect.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using CC;

/// <summary>
/// 구역 클래스.
/// </summary>
public class Area : MonoBehaviour
{
	public SpriteRenderer srArea;					// 구역 이미지.
	public BuildChk			goBuildChk;	//건축 체크 표시 인스턴스.
	public SpriteRenderer	srBuildChk;	//건축 표시 랜더러.
	[HideInInspector]public Vector2	vBuildChkScale;	//건축 표시 배율.
	public SpriteRenderer	srAreaFrame;	//구역 프레임.
	public long uAreaUID;											// 구역 UID.
	/// <summary>
	/// Set by InitArea and null until then.
	/// </summary>
	[HideInInspector] public PlayerAreaData dataArea = null;		//구역 정보.
	/// <summary>
	/// Null until SetRoom adopts the template; several click modes and GetMovePoint check it for
	/// null before use.
	/// </summary>
	[HideInInspector] public Room scRoom;							//방 인스턴스.
	/// <summary>
	/// True when the area data sets any of its three entrance flags; entrance areas ignore clicks
	/// and send heroes straight out through waypoint 0.
	/// </summary>
	public bool		isStartArea = false;	//던전 입구.
	public Room		scTempRoom;	//방 템플릿.
	public Vector2	vCenterWorld;										//중앙 월드 위치.
	/// <summary>
	/// Directions set in the inspector; InitArea scales each by fRoadDist from the centre to build
	/// the entry with the same index in listWayPointPos.
	/// </summary>
	public List<Vector2> listWayPointDir;	//웨이포인트 방향.
	public List<Vector2> listWayPointPos;	//웨이포인트 위치.
	public BoxCollider boxCollider;		//영역.

	#region property
	/// <summary> 방 간격. </summary>
	public float fRoomInterval { get { return fRoomIntervalDist; } }

	/// <summary> 인접 지역 단축형. </summary>
	public bool isAdjacentAlter {
		get {
			return GC.listAdjacentAlter.Contains (this.uAreaUID); // 단축 시 구역 목록 내 해당 지역.
		}
	}
	#endregion
	/// <summary> 구역 초기화. </summary>
	public void InitArea(PlayerAreaData dataArea) // 구역 데이타.
	{
		this.dataArea = dataArea;
		this.uAreaUID = dataArea.uID;
		this.isStartArea = (dataArea.isEnterBottom || dataArea.isEnterCenter || dataArea.isEnterTop);

		// Rebuilt on each call, so calling InitArea again does not append to old points.
		this.listWayPointPos = new List<Vector2> ();
		// 월드좌표.
		this.vCenterWorld = GC.MapLocalPosToWorldPos (this.transform.position, new Vector2 (0f, 0f));

		this.srAreaFrame.enabled = true;
		// Each waypoint is vCenterWorld plus its direction times fRoadDist (45.2); for centre (10,
		// 0) and direction (1, 0) this gives (55.2, 0), so vCenterWorld must be set before this
		// loop.
		for (int i = 0; i < this.listWayPointDir.Count; i++) {
			Vector2 slope = this.vCenterWorld + new Vector2 (this.fRoadDist * this.listWayPointDir [i].x, this.fRoadDist * this.listWayPointDir [i].y);
			// Rounds to two decimals because GetMovePoint later matches these points with exact
			// Equals and Contains against other areas' lists; 55.2049 becomes 55.2.
			Vector2 temp = new Vector2 (Mathf.Round (slope.x * 100) / 100, Mathf.Round (slope.y * 100) / 100);
			this.listWayPointPos.Add (temp);
			// Each waypoint is also registered with the defence page under this area's UID.
			pageDefence.obj.AddAreaInout (this.uAreaUID, temp);

		}
		this.vPortal = this.vCenterWorld;
		this.RefreshBuilChk ();
		// The template room is hidden and no room is assigned until SetRoom runs.
		this.scTempRoom.gameObject.SetActive (false);
		this.scRoom = null;

		// Registers the centre so the page can map that position back to this area.
		pageDefence.obj.AddAreaCenter (this.vCenterWorld, this);
	}

	/// <summary> 건축 표시 갱신. </summary>
	public void RefreshBuilChk(bool bMWRoom = false) {
		// The MW room uses a 2 x 2 mark; every other room uses 1 x 1.
		if (bMWRoom) {
			this.goBuildChk.Init (new Vector2 (2, 2));
		} else {
			this.goBuildChk.Init (Vector2.one);
		}

		// The mark always ends hidden with a dark red tint; click handlers show it again when this
		// area is selected.
		this.goBuildChk.gameObject.SetActive (false);
		this.srBuildChk.color = new Color (0.44f, 0f, 0f);
	}

	void Update() { }

	/// <summary> 방 세팅. </summary>
	public void SetRoom() {
		// Only the reference is taken; the template keeps the inactive state InitArea gave it.
		this.scRoom = this.scTempRoom;
	}
	#region MonsterBatch
	/// <summary>
	/// 배치 실행 중 여부.
	/// </summary>
	private float		fTime = 0f;
	/// <summary>
	/// Set by OnAutoMonsterBatch and cleared when MonsterBatch completes or meets a non-fight room;
	/// its other early returns leave it set.
	/// </summary>
	private bool		bAutoBatch = false;
	/// <summary>
	/// Raised by a successful MonsterBatch and consumed by the next LateUpdate.
	/// </summary>
	bool bMonsterBatch = false;
	private void LateUpdate() {
		// The sound plays on every placement, the particle only while the main view is focused;
		// clearing the flag limits this to one play per placement.
		if(this.bMonsterBatch) {
			UIMgr.PlaySoundOneShot("se_101_onbattle", 0.15f);
			if (pageDefence.obj.isFocusedMain) {
				ParticleMgr.Play("Spawn", this.scRoom.transform.position);
			}
			this.bMonsterBatch = false;
		}
	}

	/// <summary>
	/// 방 이동 지점들을 반환한다.
	/// </summary>
	public List<Vector3> GetMovePoint(Vector2 vNowPoint, float fRoamingRegist = 0) {
		// The result begins with the area centre and ends with the chosen exit waypoint; when a
		// room exists, its in-out point with the same index as the exit goes between them.
		List<Vector3> listMovePoint = new List<Vector3> ();
		List<Vector3> listValidMovePoint = new List<Vector3> ();

		// 일단 중간점은 들른다.
		listMovePoint.Add (this.vCenterWorld);

		// 입구에 있을 경우 밖으로 나가고 끝.
		if (this.isStartArea) {
			// Entrance areas skip all filtering, so their waypoint list must hold at least one
			// point.
			listMovePoint.Add (this.listWayPointPos [0]);
			return listMovePoint;
		}

		// 입구가 아닐 경우 다른 방들의 것들 중에 하나를 고른다.
		for (int i = 0; i < this.listWayPointPos.Count; i++) {
			// 진입한 지점은 뺀다.
			if (this.listWayPointPos[i].Equals (vNowPoint))
				continue;

			// 입구더라도 구역이 입구지점 이외의 것이면 입력.
			if (!this.isStartArea && pageDefence.obj.listStartAreaPosition.Contains(this.listWayPointPos[i]))
				continue;

			// 오른쪽으로 가는 지점은 배회 확률에 따라 제외한다.
			if (vNowPoint.x < this.listWayPointPos [i].x && Random.Range (0f, 1f) < GC.fHeroRoamingRate + fRoamingRegist)
				continue;

			// 만약 대상이 현재의 방인 경우 바로 대상으로 올린다.
			if (pageDefence.obj.MWRoom.scArea.listWayPointPos.Contains (this.listWayPointPos [i])) {
				// A waypoint shared with the MW room's area wins at once and ends the path without
				// a random pick.
				listMovePoint.Add (this.listWayPointPos [i]);
				return listMovePoint;
			}

			// Points that pass every filter become candidates; for example, with
			// GC.fHeroRoamingRate 0.3 and fRoamingRegist 0.2, a point right of vNowPoint is
			// dropped whenever a draw in [0, 1] falls below 0.5.
			listValidMovePoint.Add (new Vector3 (this.listWayPointPos [i].x, this.listWayPointPos [i].y, 0f));
		}

		// 만약 대상이 없을 경우 아예 필터를 다 제거하고 다시 로드한다.
		if (listValidMovePoint.Count == 0) {
			// The second pass keeps every filter except the random rightward one, so it can still
			// find points that the first pass dropped only by chance.
			for (int i = 0; i < this.listWayPointPos.Count; i++) {
				// 진입한 지점은 뺀다.
				if (this.listWayPointPos[i].Equals (vNowPoint))
					continue;

				// 입구더라도 구역이 입구지점 이외의 것이면 입력.
				if (!this.isStartArea && pageDefence.obj.listStartAreaPosition.Contains(this.listWayPointPos[i]))
					continue;

				// 만약 대상이 현재의 방인 경우 바로 대상으로 올린다.
				if (pageDefence.obj.MWRoom.scArea.listWayPointPos.Contains (this.listWayPointPos [i])) {
					listMovePoint.Add (this.listWayPointPos [i]);
					return listMovePoint;
				}

				listValidMovePoint.Add (new Vector3 (this.listWayPointPos [i].x, this.listWayPointPos [i].y, 0f));
			}
		}

		// Picks uniformly among the candidates; IndexOf maps the chosen point back to its waypoint
		// index to fetch the room's matching in-out point.
		Vector3 vec = listValidMovePoint [Random.Range (0, listValidMovePoint.Count)];
		if (this.scRoom != null)
			listMovePoint.Add(this.scRoom.listRoomInoutPos [this.listWayPointPos.IndexOf (new Vector2 (vec.x, vec.y))]);
		listMovePoint.Add (vec);

		return listMovePoint;
	}

	/// <summary>
	/// Returns the room in-out point at the index of the matching area waypoint, comparing x and y
	/// exactly and ignoring z; returns Vector2.zero when nothing matches, and a match needs scRoom
	/// to be set.
	/// </summary>
	public Vector2 GetNearRoomInoutPos(Vector3 vAreaInout) {
		Vector2 v = new Vector2 (vAreaInout.x, vAreaInout.y);

		for (int i = 0; i < this.listWayPointPos.Count; i++) {
			if (this.listWayPointPos [i].Equals (v))
				return this.scRoom.listRoomInoutPos [i];
		}
		return Vector2.zero;
	}

	/// <summary> 몬스터 자동 배치 시작. </summary>
	public void OnAutoMonsterBatch() {
		// Marks the placement as automatic and skips the list refresh that a manual placement
		// performs.
		this.bAutoBatch = true;
		this.MonsterBatch (false);
	}

	/// <summary> 구역 몬스터 배치. </summary>
	public void MonsterBatch(bool bRefreshList = true) {
		// Only fight rooms accept monsters; any other room type shows a message and cancels
		// automatic placement.
		if (!this.scRoom.eType.Equals (RoomType.eFight)) {
			UIMgr.SetMsg (BData.GetStrings("UI0084"), true, false, string.Empty, true);
			this.bAutoBatch = false;
			return;
		}
		if (!this.scRoom.isPossibleBatch) {
			UIMgr.SetMsg (BData.GetStrings("UI0044"), true, false, string.Empty, true);
			return;
		}
		// The selected index must point into a non-empty list of unplaced monsters; otherwise the
		// method ends without a message.
		if (pageDefence.obj.listNonLocPlayerMon.Count == 0)	// 몬스터 선택후 배치.
			return;
		if (pageDefence.obj.nSelectBatchMonsterPos < 0)	// 몬스터 선택후 배치.
			return;
		if (pageDefence.obj.listNonLocPlayerMon.Count == 0)	// 배치리스트에서 배치 클릭했을때 검증.
			return;
		if (pageDefence.obj.nSelectBatchMonsterPos >= pageDefence.obj.listNonLocPlayerMon.Count)
			return;

		// The chosen monster is bound to this area and removed from the unplaced list, so it
		// cannot be placed twice.
		PlayerMonsterData data = pageDefence.obj.listNonLocPlayerMon [pageDefence.obj.nSelectBatchMonsterPos];
		// 배치 몬스터 업데이트.
		data.uBattleAreaUID = this.uAreaUID;

		// 배치 리스트에서 제거.
		pageDefence.obj.listNonLocPlayerMon.Remove (data);

		// Keeps the selection on the last remaining entry: with [A, B, C] and index 2, placing C
		// leaves index 1, and emptying the list leaves -1, which the guards above reject.
		if (pageDefence.obj.nSelectBatchMonsterPos >= pageDefence.obj.listNonLocPlayerMon.Count)
			pageDefence.obj.nSelectBatchMonsterPos = pageDefence.obj.listNonLocPlayerMon.Count - 1;

		if(bRefreshList) {
			pageDefence.obj.RefreshBatchMonster ();	// 스왑 되니까 새로고침. 버튼 비활성된다.
			pageDefence.obj.RefreshBatchMonsterListSort (true);
		}
		this.bMonsterBatch = true; // 이펙트 체크용.



		// 첫 몬스터 구역 지정 완료 처리.
		if (!GC.current.dictLongValues.ContainsKey (CC.ValueKey.eFirstBatchMonID_1) || GC.GetLong(CC.ValueKey.eFirstBatchMonID_1) <= 0) {
			// The survival quest fails when no first-placed monster ID is stored or the stored one
			// is not positive.
			GC.SetQuestFail (QuestType.eSurvivalNoMonster);
		}
		this.bAutoBatch = false;
	}
	#endregion
	#region touch handle

	public void OnMouseDown() {
		// Stores the press position so the release can tell a tap from a drag.
		this.vTouchStartPos = Input.mousePosition;
	}

	private Vector3 vTouchStartPos = Vector2.zero;

	// 건축 선택.
	public void OnMouseUpAsButton() {
		// A release more than 10 pixels from the press on either axis counts as a drag; pressing
		// at x 100 and releasing at 111 returns here.
		if (this.vTouchStartPos.x + 10f < Input.mousePosition.x || this.vTouchStartPos.x - 10f > Input.mousePosition.x)
			return;
		if (this.vTouchStartPos.y + 10f < Input.mousePosition.y || this.vTouchStartPos.y - 10f > Input.mousePosition.y)
			return;
		// 인스턴스가 null이거나 그것ㄷ도 아니고 화면이 넘어와있는 상황.
		if (pageDefence.obj == null || (pageDefence.obj != null && !pageDefence.obj.isFocusedMain))
			return;

		// UI 들어옴.
		if (EventSystem.current.IsPointerOverGameObject (0))
			return;
		// Pointer IDs 0 and -1 and the first touch's finger ID are each checked, so taps landing
		// on UI elements stop here.
		if (EventSystem.current.IsPointerOverGameObject (-1))
			return;
		if (Input.touchCount > 0) {
			if (EventSystem.current.IsPointerOverGameObject (Input.GetTouch (0).fingerId))
				return;
		}

		// 입구면 리턴.
		if (this.isStartArea)
			return;

		// Build mode, unless a room monster particle is playing: dark roads return, shrines show a
		// message, and any other area becomes the build target with its mark shown.
		if (GC.eDungeonUIType == UIActionType.eDungeonSet && pageDefence.obj != null && !pageDefence.obj.isPlayingRoomMonsterParticle) {
			// 사운드 출력.
			UIMgr.PlaySoundOneShot("click_button", 0.15f);
			if (this.scRoom == null || !this.scRoom.eRoom.Equals (RoomKey.eDarkRoad))
				pageDefence.obj.itemRightCard.gameObject.SetActive (false);	// 우측 카드 비활성화.
			if(this.scRoom != null && this.scRoom.eRoom.Equals(RoomKey.eDarkRoad))
				return;
			if(this.scRoom != null && BData.GetRoom(this.scRoom.eRoom).eRoomType == RoomType.eShrine) {
				UIMgr.SetMsg (BData.GetStrings("UI0102"), true, false, string.Empty, true);
				return;
			}
			pageDefence.obj.itemLeftCard.gameObject.SetActive (false);	// 좌측 카드 비활성화.

			pageDefence.obj.SetBuildArea (this.uAreaUID);
			this.goBuildChk.gameObject.SetActive (true);
		} else if (GC.eDungeonUIType == UIActionType.eMonsterSet && this.scRoom != null) {
			// Monster placement mode places the selected monster and refreshes the list.
			this.MonsterBatch ();
		} else if(GC.eDungeonUIType == UIActionType.eRoomSpecialModi && this.scRoom != null) {
			// Special modification and exchange skip dark roads and shrines and act only while
			// this area's build mark is shown.
			if (this.scRoom.eRoom.Equals (RoomKey.eDarkRoad))
				return;
			if(BData.GetRoom(this.scRoom.eRoom).eRoomType == RoomType.eShrine)
				return;
			if (this.goBuildChk.gameObject.activeSelf) {
				UIMgr.PlaySoundOneShot("click_button", 0.15f);
				pageDefence.obj.SelectSpecialModiMaterial (this.uAreaUID);
			}
		} else if(GC.eDungeonUIType == UIActionType.eRoomExchange && this.scRoom != null) {
			if (this.scRoom.eRoom.Equals (RoomKey.eDarkRoad))
				return;
			if(BData.GetRoom(this.scRoom.eRoom).eRoomType == RoomType.eShrine)
				return;
			// An area already chosen for exchange is not selected again.
			if (this.goBuildChk.gameObject.activeSelf && !pageDefence.obj.dictSelectRoomExchange.ContainsKey(this.uAreaUID)) {
				UIMgr.PlaySoundOneShot("click", 0.15f);
				pageDefence.obj.SelectExchangeRoom (this.uAreaUID);
			}
		} else if(GC.eDungeonUIType == UIActionType.eRoomUpgrade) {
			UIMgr.PlaySoundOneShot("click", 0.15f);
			pageDefence.obj.SelectRoomUpgrade (this.uAreaUID);
		} else if (GC.eDungeonUIType == UIActionType.eNone) {
			// The room card is shown only for a real room other than the dark road; any other case
			// sets the left card with null.
			if (this.scRoom != null && this.scRoom.eRoom != RoomKey.eNone && this.scRoom.eRoom != RoomKey.eDarkRoad)
				pageDefence.obj.SettingLeftCard (ItemType.eRoom, GC.GetPlayerAreaData (this.uAreaUID));
			else
				pageDefence.obj.SettingLeftCard (ItemType.eRoom, null);
		} else if (GC.eDungeonUIType == UIActionType.eShowDungeonInfo) {
			// For the dark road, GC.current.dataMW goes first in the info list, followed by the
			// room's placed monsters; an area with no room shows nothing.
			List<PlayerMonsterData> l = null;
			if (this.scRoom != null) {
				l = new List<PlayerMonsterData> ();
				if (this.scRoom != null && this.scRoom.eRoom == RoomKey.eDarkRoad)
					l.Add (GC.current.dataMW);
				l.AddRange(this.scRoom.listBatchMosnterData);
				pageDefence.obj.ShowDungeonInfo (GC.GetPlayerAreaData (this.uAreaUID), l, this.scRoom.nMaxBatchMonster);
			}
		} else if(GC.eDungeonUIType == UIActionType.eRoomComponentSet) {
			this.goBuildChk.gameObject.SetActive (false);
			// Without a room or a selected component card, the component UI closes and
			// SetRoomComponent(0) clears the target.
			if (this.scRoom == null || GC.isNull(pageDefence.obj.itemLeftCard) || GC.isNull(pageDefence.obj.itemLeftCard.dataPlayerRoomComponent)) {
				pageDefence.obj.itemRightCard.gameObject.SetActive (false);	// 우측 카드 비활성화.
				pageDefence.obj.goSetRoomComponent.SetActive(false);

				pageDefence.obj.SetRoomComponent (0);
				return;
			}

			// Clicks are ignored while crWaitAndAction is set.
			if (pageDefence.obj.crWaitAndAction != null)
				return;

			var type = BData.GetRoomComponentData (pageDefence.obj.itemLeftCard.dataPlayerRoomComponent.eKey).eType;
			// A component typed for one room type fits only rooms of that type; a component typed
			// eNone fits any room.
			if ( type != RoomType.eNone && type != BData.GetRoom (this.scRoom.eRoom).eRoomType) {
				UIMgr.SetMsg (BData.GetStrings ("ui_unable_set_room_component").Replace ("[V1]", GC.GetRoomTypeText (this.scRoom.eRoom)), true, false, string.Empty, true);
				pageDefence.obj.itemRightCard.gameObject.SetActive (false);	// 우측 카드 비활성화.
				pageDefence.obj.goSetRoomComponent.SetActive(false);

				pageDefence.obj.SetRoomComponent (0);
				return;
			}

			// The dark road uses the MW room card, which also takes the placed and maximum monster
			// counts.
			if(this.scRoom.eRoom != RoomKey.eDarkRoad)
				pageDefence.obj.itemRightCard.InitRoomCard (CardCmd.ePlayerRoomDetail, GC.GetPlayerAreaData (this.uAreaUID));
			else
				pageDefence.obj.itemRightCard.InitMWRoomCard(CardCmd.ePlayerRoomDetail, GC.GetPlayerAreaData(this.uAreaUID), this.scRoom.listBatchMosnterData.Count, this.scRoom.nMaxBatchMonster);

			UIMgr.PlaySoundOneShot("click", 0.15f);
			pageDefence.obj.SetRoomComponent (this.uAreaUID);
			this.goBuildChk.gameObject.SetActive (true);
		}
	}
	#endregion

	/// <summary>
	/// OnMouseDown and OnMouseUpAsButton receive events only while this collider is enabled.
	/// </summary>
	public void SetCollider(bool bEnable) {
		this.boxCollider.enabled = bEnable;
	}

	/// <summary>
	/// Distance from the centre to each road waypoint, used by InitArea.
	/// </summary>
	protected float fRoadDist		= 45.2f;	//도로 간격.
	/// <summary>
	/// Read through fRoomInterval.
	/// </summary>
	protected float fRoomIntervalDist = 15f;	//방 간격.

	#region portal, delay

	/// <summary>
	/// InitArea sets it to vCenterWorld.
	/// </summary>
	public Vector2 vPortal = Vector2.zero;	// 출입구 좌표.
	#endregion

}
