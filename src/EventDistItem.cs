/*
 * Fills one choice row of an event: it checks the row's entry conditions, turns its command
 * strings into a coloured description, and remembers the commands and sub-keys so a later click
 * can hand them to pageDefence. InitDist must run first, since OnSelect and ShowRewardDetail only
 * replay what it stored. A row whose conditions fail stays visible but is greyed out and made
 * non-interactable.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventDistItem : MonoBehaviour
{
    public GameObject goItem;
    public Text textName;
    public Text txtDesc;
    public Button btnDist;
    public GameObject goRewardDetail;

    string[] aryCmd;
    CC.EventKey[] eSubKey;


	public void InitDist (string _strDesc, string[] _aryCmd, CC.EventKey[] _eSubKey, CC.EventTerms[] arrTerms, string[] arrTermsVal) {
        aryCmd = _aryCmd;
        eSubKey = _eSubKey;

		string strCmdDesc = string.Empty;

        bool bTerms = true;
        // 제한
        if (arrTerms != null)
        {
		    for (int i = 0; i < arrTerms.Length; ++i)
		    {
			    if (arrTerms [i] == CC.EventTerms.eNone)
				    continue;
                // arrTermsVal is read at the same index, so it must be at least as long as
                // arrTerms; any single failing term leaves bTerms false.
                bool bCheck = GC.CheckEventTerms(arrTerms[i], arrTermsVal[i]);
                if (!bCheck)
                {
                    bTerms = bCheck;
                }
            }
        }
        
        bool bBeYong = false;
        if (aryCmd != null)
        {
            for (int i = 0; i < aryCmd.Length; ++i)
            {
                string[] aryCmdOptions = aryCmd[i].Split (',');
                // Each command is "Name" or "Name,option"; Enum.Parse throws if the name matches
                // no CC.EventCmd member.
                CC.EventCmd eCmd = (CC.EventCmd)System.Enum.Parse (typeof (CC.EventCmd), aryCmdOptions [0]);
                if (eCmd.Equals (CC.EventCmd.eNone))
                    continue;
                // 랜덤은 어차피 제일 마지막에 나옴
                if (eCmd == CC.EventCmd.eRandom && i == aryCmd.Length - 1)
                    continue;
                // 커맨드 추가하기 (옵션은 마지막 것만)
                strCmdDesc += GC.ConvertEventMsgAndColor(eCmd, (aryCmdOptions.Length >= 2 ? aryCmdOptions[1] : string.Empty), bTerms);
                if (i < aryCmd.Length - 1)
                    strCmdDesc += ", ";
                // Commands that grant a specific item, room or shrine turn on the reward-detail
                // button.
                if (eCmd == CC.EventCmd.eGainSpecificBook || eCmd == CC.EventCmd.eGainSpecificEquip || eCmd == CC.EventCmd.eGainSpecificMonster || eCmd == CC.EventCmd.eGainSpecificRelic || eCmd == CC.EventCmd.eGainSpecificRoom || eCmd == CC.EventCmd.eShrine)
                    bBeYong = true;
            }
        }
        goRewardDetail.SetActive(bBeYong);

        // 제한에 걸려있으면 색깔 회색으로
        btnDist.interactable = bTerms;

		// 나머지 커맨드는 context 맨앞에
        txtDesc.text = strCmdDesc.Length > 0 ? strCmdDesc : BData.GetStrings ("COMMAND_eLeave");
        // An empty key gives a blank title; otherwise the key is localized under the COMMAND_
        // prefix.
        textName.text = _strDesc.Length > 0 ? ("▶ " + BData.GetStrings ("COMMAND_" + _strDesc)) : string.Empty;
        txtDesc.color = bTerms ? Color.white : Color.gray;
        textName.color = bTerms ? Color.white : Color.gray;

		btnDist.enabled = true;
		goItem.SetActive (true);
    }

    // 선택
    public void OnSelect()
    {
        UIMgr.PlaySoundOneShot("Sword confirm", 0.15f);
        pageDefence.obj.OnSelectEventDist (eSubKey, aryCmd);
    }

    /// <summary>
    /// 아이템 사용처 팝업
    /// </summary>
    public void ShowRewardDetail()
    {
        UIMgr.PlaySoundOneShot ("click", 0.15f);
        pageDefence.obj.InitEventRewardDetail (aryCmd);
    }
}
