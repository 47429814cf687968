/*
 * Shows the result of clearing a challenge battle: its name, thumbnail, a line of difficulty names
 * colored by earlier clears, and one reward button for each tier that has a reward to claim. Init
 * stores the key and the per-tier flag arrays. Update pulses the claimable buttons while this page
 * has focus, and GetReward disables a button and shows its reward message. GameOver, which Escape
 * also triggers, first claims any remaining rewards and opens the game over page only when none
 * are left.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using CC;

/// <summary>
/// 도전과제 클리어 UI
/// </summary>
public class PopupChallengeClear : UIPage
{

    public Text textNext;
    public Text textName;
    public Text textDiff;
    public Text textClear;
    public Image imgThumb;

    public List<Button> btnReward;

    ChallengeBattleKey eKey;
    /// <summary>
    /// Indexed by tier, 0 to 3. bAlreadyClear marks tiers cleared before and shown in gray; bReward
    /// marks tiers whose reward button is shown and clickable.
    /// </summary>
    bool[] bAlreadyClear;
    bool[] bReward;

    float fTime;
    Vector2 v = new Vector2(0.15f, 0.15f);

    protected override void Awake()
    {
        base.Awake();
        textNext.text = BData.GetStrings("UI0161");
    }

    public void Init(ChallengeBattleKey eKey, bool[] bAlreadyClear, bool[] bReward)
    {
        this.eKey = eKey;
        this.bAlreadyClear = bAlreadyClear;
        this.bReward = bReward;
        ChallengeBattleData data = BData.GetChallengeBattle(eKey);
        textName.text = data.strName;
        textDiff.text = string.Empty;

        for (int i = 0; i < bAlreadyClear.Length; i++)
        {
            // Tiers above GC.current.nChallengeBattleDiff are left out; for example, with that
            // value at 1, only easy and normal are listed.
            if (i > GC.current.nChallengeBattleDiff) break;

            if (bAlreadyClear[i] == true)
                textDiff.text += "<color='#828282FF'>";
            else
                textDiff.text += "<color=white>";

            if (i == 0)
                textDiff.text += BData.GetStrings("UI0348");
            else if (i == 1)
                textDiff.text += BData.GetStrings("UI0349");
            else if (i == 2)
                textDiff.text += BData.GetStrings("UI0192");
            else if (i == 3)
                textDiff.text += BData.GetStrings("ui_legend");

            textDiff.text += "</color>";

            // A space separates names, and none is added after the array's last index.
            if (bAlreadyClear.Length - 1 != i) textDiff.text += " ";
        }
        textClear.text = BData.GetStrings("UI0359");
        imgThumb.sprite = data.thumb;

        for (int i = 0; i < btnReward.Count; ++i) { btnReward[i].gameObject.SetActive(false); }

        // btnReward must have at least as many entries as the number of tiers this loop reaches.
        for (int i = 0; i < bReward.Length; i++)
        {
            if (i > GC.current.nChallengeBattleDiff) break;
            btnReward[i].gameObject.SetActive(bReward[i]);
            btnReward[i].interactable = bReward[i];
        }
    }

    protected override void Update()
    {
        base.Update();
        if ((Input.GetKeyDown(KeyCode.Escape)) && (UIMgr.focused == this))
        {
            GameOver();
        }

        if (UIMgr.focused != this) { return; }
        // fTime rises by 1.8 per unscaled second and is capped at 1, so one pulse lasts about 0.56
        // s. Scale is 1 + 0.15 × sin(eased fTime); if the easing returns 1 at the end, it peaks
        // near 1.126. fTime then resets to 0 and the next pulse starts.
        fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 1.8f, 1f);
        float fValue = Easing.Exponential.Out(fTime);
        for (int i = 0; i < btnReward.Count; ++i)
        {
            if (!btnReward[i].gameObject.activeSelf || !btnReward[i].interactable) { continue; }
            btnReward[i].transform.localScale = Vector2.one + v * Mathf.Sin(fValue);
        }
        if (fTime == 1f) { fTime = 0f; }
    }

    public void GetReward(int nIdx)
    {
        // Resetting the scale and disabling the button stops Update from pulsing it and GameOver
        // from claiming it again.
        btnReward[nIdx].transform.localScale = Vector2.one;

        btnReward[nIdx].interactable = false;
        ChallengeBattleData data = BData.GetChallengeBattle(eKey);

        if (bReward[nIdx])
        {
            string strReward;
            string strReward2 = string.Empty;
            if (nIdx == 0)
                strReward2 = BData.GetStrings("UI0348");
            else if (nIdx == 1)
                strReward2 = BData.GetStrings("UI0349");
            else if (nIdx == 2)
                strReward2 = BData.GetStrings("UI0192");
            else if (nIdx == 3)
                strReward2 = BData.GetStrings("ui_legend");
            // Only the message template depends on the reward type. [V1] becomes GC's reward
            // description for this tier and [V2] the tier name.
            switch (data.listRewardType[nIdx])
            {
                case ItemType.eMaseog:
                case ItemType.eRebirthStoreItem:
                    strReward = BData.GetStrings("UI0360");
                    break;
                case ItemType.eMWWake:
                case ItemType.eMW:
                case ItemType.eRelic:
                case ItemType.eEquipment:
                case ItemType.eMWBeyond:
                    strReward = BData.GetStrings("UI0361");
                    break;
                default:
                    strReward = BData.GetStrings("UI0361");
                    break;
            }

            UIMgr.SetMsg(strReward.Replace("[V1]", GC.GetChallengeBattleRewardDesc(data, nIdx, bAlreadyClear[nIdx], bReward[nIdx])).Replace("[V2]", strReward2), true);
        }

    }

    public void GameOver()
    {
        // The first call claims every remaining reward and returns; only a call with nothing left
        // to claim opens PopupGameOver.
        bool bRewardCheck = false;
        for (int i = 0; i < btnReward.Count; ++i)
        {
            if (btnReward[i].gameObject.activeSelf && btnReward[i].interactable)
            {
                GetReward(i);
                bRewardCheck = true;
            }
        }
        if (bRewardCheck) return;
        PopupGameOver page = UIMgr.AddPage("PopupGameOver") as PopupGameOver;
        page.Init(true);
    }
}
