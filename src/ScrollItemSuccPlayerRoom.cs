/*
 * Shows a player room card with a succession state badge, and disables the card's own button.
 */
using UnityEngine;
using UnityEngine.UI;

using CC;

public class ScrollItemSuccPlayerRoom : MonoBehaviour
{
	public ScrollItemCard itemCard;
	public Image imgState;
	public PlayerAreaData data;

	public void InitItem(PlayerAreaData _data, int nState = 0)
	{
		this.data = _data;
		this.SetState(nState);
		this.itemCard.InitRoomCard(CardCmd.eRoomSucc, this.data, false, 0, 0f, 0.8f, true, null, false);
		this.itemCard.btnCard.enabled = false;
		base.gameObject.SetActive(true);
	}

	public void SetState(int nState)
	{
		if (this.imgState != null)
		{
			// Mirrors the monster version, keyed on the room's bInherit: non-inheritable rooms
			// always get the grey cross, state 1 gets orange and state 2 gets blue.
			this.imgState.gameObject.SetActive(nState != 0 || !BData.GetRoom(this.data.eRoomID).bInherit);
			if (!BData.GetRoom(this.data.eRoomID).bInherit)
			{
				this.imgState.sprite = ResourceMgr.GetEtcSprite("succession_x");
				this.imgState.color = Color.gray;
			}
			else if (nState == 1)
			{
				this.imgState.sprite = ResourceMgr.GetEtcSprite("succession");
				this.imgState.color = new Color(1f, 0.4f, 0f);
			}
			else if (nState == 2)
			{
				this.imgState.sprite = ResourceMgr.GetEtcSprite("keep");
				this.imgState.color = new Color(0f, 0.55f, 0.74f);
			}
        }
	}
}
