/*
 * Toggles a room in the succession list or the container list, depending on the current state. A
 * room is kept out of both lists at once: if it is already in the other list, the call either asks
 * for confirmation through a yes/no dialog or, with bSkip, removes it there first. Afterwards the
 * item's display state, the pending-removal list for saved rooms and the tooltip are updated.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using CC;

public partial class pageTitle : UIMgr
{
	public void SelectSuccRoom(ScrollItemSuccPlayerRoom item, bool bSkip = false)
	{
		if (item == null)
			return;

		// Cleared on each call and set only when a confirmation dialog is opened, so it holds the
		// item awaiting that answer.
		itemTempSuccRoom = null;

		// 현재 선택여부도 자동 변경
		bool isSelect = false;

		UIMgr.PlaySoundOneShot("click");

		if (StateMgr.nowState.Equals(State.eRoomSucc))
		{
			if (listSelectRoomData.Contains(item.data))
				listSelectRoomData.Remove(item.data);
			else
			{
				if(!BData.GetRoom(item.data.eRoomID).bInherit)
				{
					UIMgr.SetMsg(BData.GetStrings("ui_not_inherit"), true);

					return;
				}

				// A unique room may appear only once in the succession list; listSelectRoomUnique
				// tracks which unique IDs are already taken.
				if (BData.GetRoom(item.data.eRoomID).bUnique && listSelectRoomUnique.Contains(item.data.eRoomID))
				{
					UIMgr.SetMsg(BData.GetStrings("ui_unique_facility_already_inherit"), true);

					return;
				}

				if (GC.nMaxSuccessionRoom <= listSelectRoomData.Count)
				{
					UIMgr.SetMsg(BData.GetStrings("UI0260"), true);
					return;
				}

				// Adding a room that sits in the container asks "CancelSaveRoom" first, unless
				// bSkip is set, in which case the room leaves the container directly.
				if (listSelectSaveRoomData.Contains(item.data))
				{
					if(bSkip)
					{
						listSelectSaveRoomData.Remove(item.data);
					}
					else
					{
						itemTempSuccRoom = item;
                        
						UIMgr.SetYesOrNo("CancelSaveRoom", BData.GetStrings("UI0338"));
                        
						return;
					}
				}

				listSelectRoomData.Add(item.data);
			}

			// The unique-ID set is kept in step with both adding and removing a unique room.
			isSelect = listSelectRoomData.Contains(item.data);
			if(isSelect && BData.GetRoom(item.data.eRoomID).bUnique && !listSelectRoomUnique.Contains(item.data.eRoomID))
			{
				listSelectRoomUnique.Add(item.data.eRoomID);
			}
			else if(!isSelect && BData.GetRoom(item.data.eRoomID).bUnique && listSelectRoomUnique.Contains(item.data.eRoomID))
			{
				listSelectRoomUnique.Remove(item.data.eRoomID);
			}

			textSaveCnt.text = listSelectRoomData.Count + "/" + GC.nMaxSuccessionRoom.ToString("N0");
		}
		else if (StateMgr.nowState.Equals(State.eRoomContainer))
		{
			if (listSelectSaveRoomData.Contains(item.data))
				listSelectSaveRoomData.Remove(item.data); //선택중이던 몬스터에 존재하고 있으니 클릭시 선택 취소
			else
			{
				if(!BData.GetRoom(item.data.eRoomID).bInherit)
				{
					UIMgr.SetMsg(BData.GetStrings("ui_not_inherit"), true);

					return;
				}

				if (GC.nMaxRoomContainer <= listSelectSaveRoomData.Count)
				{
					UIMgr.SetMsg(BData.GetStrings("UI0312"), true);
					return;
				}//최대 보관수를 초과해서 리스트에 없다면 선택 안함

				if (listSelectRoomData.Contains(item.data))
				{
					if (bSkip)
					{
						listSelectRoomData.Remove(item.data);
						// When bSkip takes a room from the succession list, its unique ID is
						// released as well.
						if (BData.GetRoom(item.data.eRoomID).bUnique)
							listSelectRoomUnique.Remove(item.data.eRoomID);
					}
					else
					{

						itemTempSuccRoom = item;

						UIMgr.SetYesOrNo("CancelSaveRoom", BData.GetStrings("UI0337"));

						return;
					}
				}

				listSelectSaveRoomData.Add(item.data);
			}//선택중이던 몬스터에 존재하지 않으니 클릭시 선택 등록
			 
			isSelect = listSelectSaveRoomData.Contains(item.data);
			textSaveCnt.text = listSelectSaveRoomData.Count + "/" + GC.nMaxRoomContainer.ToString("N0");
		}

		// The state is 1 for a room in the succession list, 2 for a room in the container list,
		// and 0 for a room in neither.
		int state = 0;
		if (listSelectRoomData.Contains(item.data))
			state = 1;
		else if (listSelectSaveRoomData.Contains(item.data))
			state = 2;

		// A room that is saved in the current data but now in neither list is queued for removal;
		// selecting it again takes it out of that queue.
		if (state == 0 && GC.current.dictSaveRoom.ContainsKey(item.data) && !this.listRemoveSaveRoom.Contains(item.data))
			this.listRemoveSaveRoom.Add(item.data);
		else if (0 < state && this.listRemoveSaveRoom.Contains(item.data))
			this.listRemoveSaveRoom.Remove(item.data);

		item.SetState(state);

		item.itemCard.isClick = isSelect;

		if(isSelect)
			GC.SetTooltip(item.itemCard.strTooltip, item.itemCard.rtTransform, goRoomSucc.transform as RectTransform, false);
	}
}
