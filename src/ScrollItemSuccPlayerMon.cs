/*
 * Shows a player monster card with a succession state badge; the card's button is disabled, so the
 * row only displays.
 */
using UnityEngine;
using UnityEngine.UI;
using CC;
public class ScrollItemSuccPlayerMon : MonoBehaviour
{
	public ScrollItemCard itemCard;
	public Image imgState;
	public PlayerMonsterData data;

	public void InitItem(PlayerMonsterData _data, int nState = 0, FilterMgr mgrFilter = null)
	{
		this.data = _data;
		this.SetState(nState);
		this.itemCard.InitUnitCard(CardCmd.eMonSucc, this.data, null, false, 0, 0, 0, 0, -1f, 0.8f, null, null, null, false, false, true, true, mgrFilter);
		this.itemCard.btnCard.enabled = false;
		base.gameObject.SetActive(true);
	}

	public void SetState(int nState)
	{
		if (this.imgState != null)
		{
			// The badge shows for any non-zero state, and always for a monster that cannot
			// inherit, whose cross icon overrides states 1 and 2. Other non-zero states keep
			// whatever sprite the badge had.
			this.imgState.gameObject.SetActive(nState != 0 || !BData.GetUnit(this.data.sID).bInherit);
			if (!BData.GetUnit(this.data.sID).bInherit)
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
