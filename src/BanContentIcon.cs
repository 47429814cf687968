/*
 * One icon in a BanContentItem grid, identified by a DicKinds category and a short ID. GetData
 * resolves that pair to the matching BData record, and GetState picks the title page state to open
 * from the ban section the icon sits in.
 */
using UnityEngine;
using UnityEngine.UI;
using CC;
using UnityEngine.EventSystems;

public class BanContentIcon : MonoBehaviour
{
	public static BanContentIcon CurrentSelectIcon;

	[Header("UI")]
	public Image Background;
	public Image Icon;
	public Image Frame;
	public Button button;
	public GameObject goUnlock;
	public RectTransform rectTransform;

	[Header("Info")]
	public DicKinds Type;
	public short sID;
	public DicItem item;
	[HideInInspector] public BanContentItem RefContentItem;

	public T GetData<T>() where T : class {
		// sID is cast to the key type of the category; an unlisted category, or a record that is
		// not a T, returns null through the as cast.
		object data = null;
		switch (this.Type) {
		case DicKinds.eMonster: data = BData.GetUnit(this.sID); break;
		case DicKinds.eRelic:	data = BData.GetRelic((RelicKey)this.sID); break;
		case DicKinds.eRoom:	data = BData.GetRoom((RoomKey)this.sID); break;
		case DicKinds.eEquipment: data = BData.GetEquipment(this.sID); break;
		case DicKinds.eSkill: data = BData.GetSkill((SkillKey)this.sID); break;
		case DicKinds.eEvent: data = BData.GetEvent((EventKey)this.sID); break;
		}
		return data as T;
	}

	public pageTitle.State GetState() {
		// eMain is returned when the category has no state in the chosen section; eEquipment has
		// none among normal bans.
		pageTitle.State nextState = pageTitle.State.eMain;

		// The first nNormalNum icons in the parent's list are normal bans and the rest are unlock
		// bans; with nNormalNum 3, index 2 is normal and index 3 is unlock.
		int nIndex = this.RefContentItem.goItemIcon.IndexOf(this); 
		if (nIndex < this.RefContentItem.nNormalNum) {
			// 일반금지.
			switch (this.RefContentItem.banType) {
			case DicKinds.eMonster: nextState	= pageTitle.State.eMonsterBan; break;
			case DicKinds.eRelic: nextState		= pageTitle.State.eRelicBan; break;
			case DicKinds.eRoom: nextState		= pageTitle.State.eRoomBan; break;
			case DicKinds.eSkill: nextState		= pageTitle.State.eSkillBan; break;
			case DicKinds.eEvent: nextState		= pageTitle.State.eEventBan; break;
			}
		} else {
			// 잠금해제 금지.
			switch (this.RefContentItem.banType) {
			case DicKinds.eMonster: nextState	= pageTitle.State.eUnlockMonsterBan; break;
			case DicKinds.eRelic: nextState		= pageTitle.State.eUnlockRelicBan; break;
			case DicKinds.eRoom: nextState		= pageTitle.State.eUnlockRoomBan; break;
			case DicKinds.eEquipment: nextState	= pageTitle.State.eUnlockEquipmentBan; break;
			case DicKinds.eSkill: nextState		= pageTitle.State.eUnlockSkillBan; break;
			case DicKinds.eEvent: nextState		= pageTitle.State.eUnlockEventBan; break;
			}
		}
		return nextState;
	}
}
