/*
 * Guards selection of a succession room: a null item is ignored, a non-inheritable room shows a
 * message, and otherwise the two-argument SelectSuccRoom runs with bSkip false.
 */
using UnityEngine;
using UnityEngine.UI;

using CC;

public partial class pageTitle : UIMgr
{
	public void SelectSuccRoom(ScrollItemSuccPlayerRoom item)
	{
		if (item == null)
			return;
        if (BData.GetRoom(item.data.eRoomID).bInherit)
        {
			SelectSuccRoom(item, false);
		}
		else
		{
			UIMgr.SetMsg(BData.GetStrings("ui_not_inherit"), true);
		}
	}
}
