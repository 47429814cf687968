/*
 * One row of a battle preview confirmation list. The row is given a command string that chooses
 * its localized label, and later that same string chooses which pageTitle state OnEdit opens. As a
 * FontMgr subclass, it registers its two texts in Awake so the inherited FontConvert can apply the
 * font.
 */
using UnityEngine;
using UnityEngine.UI;
using CC;

public class ScrollItemBattlePreviewConfirm : FontMgr
{
	public Text textName;
	public Text textCnt;

	private string strCmd;
	
	private void Awake()
	{
		listText.Add(textName);
		listText.Add(textCnt);
		FontConvert();
	}

	/// <summary>
	/// A command string not listed below leaves textName showing its previous text; textCnt is
	/// still set.
	/// </summary>
	public void Init(string strCmd, string Count)
	{
		gameObject.SetActive(true);
		this.strCmd = strCmd;
		switch (strCmd)
		{
			case "SuccMon":
				textName.text = BData.GetStrings("UI0022");
				break;
			case "SuccRoom":
				textName.text = BData.GetStrings("UI0261");
				break;
			case "MonContainer":
				textName.text = BData.GetStrings("UI0325");
				break;
			case "RoomContainer":
				textName.text = BData.GetStrings("UI0326");
				break;
			case "MonsterBan":
				textName.text = BData.GetStrings("UI0317")+ "(" + BData.GetStrings("UI0012")+")";
				break;
			case "RelicBan":
				textName.text = BData.GetStrings("UI0317") + "(" + BData.GetStrings("UI0010") + ")";
				break;
			case "RoomBan":
				textName.text = BData.GetStrings("UI0317") + "(" + BData.GetStrings("UI0065") + ")";
				break;
			case "MWBeyond":
				textName.text = BData.GetStrings("ui_beyond_ts");
				break;
			case "EventBan":
				textName.text = BData.GetStrings("UI0317") + "(" + BData.GetStrings("UI0113") + ")";
				break;
			case "SkillBan":
				textName.text = BData.GetStrings("UI0317") + "(" + BData.GetStrings("UI0001") + ")";
				break;
		}
		textCnt.text = Count;
	}

	/// <summary>
	/// Does nothing when pageTitle.obj is null. Otherwise the five ban commands all open the same
	/// eItemBanOption state, and the top UI is removed even for a command not listed below.
	/// </summary>
	public void OnEdit()
	{
		if(pageTitle.obj != null)
		{
			switch (strCmd)
			{
				case "MonContainer":
					pageTitle.obj.OnEdit(pageTitle.State.eMonContainer);
					break;
				case "SuccMon":
					pageTitle.obj.OnEdit(pageTitle.State.eMonSucc);
					break;
				case "RoomContainer":
					pageTitle.obj.OnEdit(pageTitle.State.eRoomContainer);
					break;
				case "SuccRoom":
					pageTitle.obj.OnEdit(pageTitle.State.eRoomSucc);
					break;
				case "MonsterBan":
					pageTitle.obj.OnEdit(pageTitle.State.eItemBanOption);
					break;
				case "RelicBan":
					pageTitle.obj.OnEdit(pageTitle.State.eItemBanOption);
					break;
				case "RoomBan":
					pageTitle.obj.OnEdit(pageTitle.State.eItemBanOption);
					break;
				case "MWBeyond":
					pageTitle.obj.OnEdit(pageTitle.State.eMWBeyond);
					break;
				case "EventBan":
					pageTitle.obj.OnEdit(pageTitle.State.eItemBanOption);
					break;
				case "SkillBan":
					pageTitle.obj.OnEdit(pageTitle.State.eItemBanOption);
					break;
			}
			UIMgr.RemoveTop();
		}
	}
}
