/*
 * Shows one selectable battle reward and applies it when chosen. InitItem stores the reward type
 * and its value, whose runtime type depends on the reward (an int for soul and gold, a RelicKey
 * for a single relic), and picks icon and label. OnSelect hands the reward to pageDefence.obj, and
 * for non-relic rewards hides the row and removes its type from GC.listBattleReward. While
 * enabled, a coroutine rocks the thumbnail back and forth.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using CC;

public class ScrollItemBattleReward : MonoBehaviour
{
    public Image imgThumb;
    public Text txtReward;

    public ItemType eType;

    object objValue;

    public object obj
    {
        get
        {
            return objValue;
        }
    }

    /// <summary>
    /// _objValue must match the cast used for _eType below, or the cast throws.
    /// </summary>
    public void InitItem(ItemType _eType, object _objValue)
    {
        eType = _eType;
        objValue = _objValue;

        imgThumb.gameObject.SetActive(true);

        switch (eType)
        {
            case ItemType.eRelicBunch:
                imgThumb.sprite = ResourceMgr.GetEtcSprite("RelicPack");
                txtReward.text = BData.GetStrings("ui_relic_bunch");
                break;

            case ItemType.eSoul:
                imgThumb.sprite = ResourceMgr.GetEtcSprite("soul");
                txtReward.text = (int)objValue + string.Empty;
                break;

            case ItemType.eGold:
                imgThumb.sprite = ResourceMgr.GetEtcSprite("reward1");
                txtReward.text = (int)objValue + BData.GetStrings("UI0092");
                break;

            case ItemType.eRelicOne:
                imgThumb.sprite = BData.GetRelic((RelicKey)objValue).sprite;
                txtReward.text = BData.GetStrings("UI0033") + "<" + BData.GetRelic((RelicKey)objValue).strName + ">";
                break;

            case ItemType.eRareRelics:
                imgThumb.sprite = ResourceMgr.GetEtcSprite("reward2");
                txtReward.text = BData.GetStrings("UI0032");
                break;

            case ItemType.eBattleReward:
                imgThumb.sprite = ResourceMgr.GetEtcSprite("reward3");
                txtReward.text = BData.GetStrings("UI0093");
                break;
        }

        // Only gold and soul show their amount text; other types keep the text hidden even though
        // it was set.
        txtReward.gameObject.SetActive(eType == ItemType.eGold || eType == ItemType.eSoul);

        gameObject.SetActive(true);
    }

    public void OnSelect()
    {
        
        switch (eType)
        {
            case ItemType.eSoul:
                UIMgr.PlaySoundOneShot("get_soul", 0.15f);
                pageDefence.obj.AddSoul((int)objValue);
                break;

            case ItemType.eGold:
                UIMgr.PlaySoundOneShot("gold", 0.15f);
                pageDefence.obj.AddGold((int)objValue);
                break;

            case ItemType.eRelicOne:
            case ItemType.eRelicBunch:
                UIMgr.PlaySoundOneShot("click", 0.15f);
                pageDefence.obj.SelectBattleRewardRelic(this);
                break;

            case ItemType.eRareRelics:
                // The random key is seeded before the card selector opens, so its three rare relic
                // choices come from that seed.
                GC.SetRandomSeed(RandomKey.eBattleRewardBossRelic, 0);
                UIMgr.PlaySoundOneShot("click", 0.15f);
                GC.listCardSelector.Add("eRareRelic,3");
                pageDefence.obj.SettingUI(UIActionType.eCardSelector, true);
                break;

			case ItemType.eBattleReward:
            	UIMgr.PlaySoundOneShot("click", 0.15f);
				pageDefence.obj.SettingBattleReward(true);
				break;
        }

        // Relic rewards stay listed here; pageDefence.obj handles them through
        // SelectBattleRewardRelic.
        if (eType != ItemType.eRelicOne && eType != ItemType.eRelicBunch)
        {
            gameObject.SetActive(false);
            GC.listBattleReward.Remove(eType);
        }

        // Only soul and gold end the screen directly: once the last listed reward is taken, the
        // next scene loads.
        switch (eType)
        {
            case ItemType.eSoul:
            case ItemType.eGold:
                if (GC.listBattleReward.Count == 0)
                {
                    pageDefence.obj.NextScene(true);
                }
                break;
        }
    }

    Coroutine cr;
    /// <summary>
    /// Stops any earlier run so two swings never drive the rotation together.
    /// </summary>
    public void OnEnable()
    {
        if (cr != null)
        {
            StopCoroutine(cr);
        }
        cr = StartCoroutine(ActiveAni());
    }

    /// <summary>
    /// Swings the thumbnail between +5 and -5 degrees forever. fTime grows by ten times the
    /// unscaled frame time, so each half swing takes 0.1 s even at time scale 0; halfway, the left
    /// swing gives 5 - 10 * 0.5 = 0 degrees.
    /// </summary>
    IEnumerator ActiveAni()
    {
        float fMaxRZ = 5;
        float fMinRZ = -5;

        float fTime = 0;

        imgThumb.rectTransform.localRotation = Quaternion.Euler(0, 0, fMaxRZ);
        float fMoveZ = 10;

        bool bRight = false;
        while (true)
        {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 10, 1);

            if (!bRight)
            {
                imgThumb.rectTransform.localRotation = Quaternion.Euler(0, 0, fMaxRZ - fMoveZ * fTime);
            }
            else
            {
                imgThumb.rectTransform.localRotation = Quaternion.Euler(0, 0, fMinRZ + fMoveZ * fTime);
            }

            // The clamp to 1 makes this exact comparison reachable, reversing direction and
            // restarting the swing.
            if (fTime == 1)
            {
                bRight = !bRight;
                fTime = 0;
            }

            yield return null;
        }
    }
}
