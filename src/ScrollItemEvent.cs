/*
 * Row used by both the event popup and the world popup. Each Init fills the text, thumbnail and
 * button state from one data record and activates the row, which the popups' pools rely on.
 * OnClick hands the stored key to PopupSelectEvent.single when an event is set, otherwise to
 * PopupSelectWorld.single when a world is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

// 이벤트 선택 팝업 스크롤 리스트 아이템
public class ScrollItemEvent : FontMgr
{
    public CC.EventData dataEvent;
    public CC.WorldData dataWorld;
    public Text textDesc;
    public Image imgThumb;
    public Button btn;

    public void Awake()
    {
        // Registers the text with the FontMgr base list before FontConvert runs on it.
        listText.Add(textDesc);
        FontConvert();
    }

    public void Init(CC.EventData _data)
    {
        dataEvent = _data;

        string termDesc = "(조건 :";

        // Terms equal to eNone are skipped; a comma follows any term that is not at the last array
        // index.
        for (int i = 0; i < dataEvent.arrTerms.Length; i++)
        {
            if (dataEvent.arrTerms[i] == CC.EventTerms.eNone)
                continue;

            termDesc += " " + BData.GetEventTermsDesc(dataEvent.arrTerms[i], dataEvent.arrTermsValue[i]);

            if(i < dataEvent.arrTerms.Length - 1)
                termDesc += ",";

        }

        termDesc += ")";

        textDesc.text = termDesc + "\n";

        textDesc.text += dataEvent.strMsg;

        imgThumb.sprite = dataEvent.sprite;
        gameObject.SetActive(true);
        textDesc.text += "\n";

        string[] arr;
        string msg = string.Empty;

        // Each command is a comma-separated string. The first part is parsed as a CC.EventCmd
        // name, and an unknown name makes Enum.Parse throw. The second part, if any, is the
        // argument, so "Name,5" passes "5" and "Name" passes an empty string.
        for (int i = 0; i < dataEvent.arrCmd01.Length; i++)
        {
            arr = dataEvent.arrCmd01[i].Split(',');

            CC.EventCmd key = (CC.EventCmd)Enum.Parse(typeof(CC.EventCmd), arr[0]);

            msg += GC.ConvertEventMsgAndColor(key, (arr.Length >= 2) ? arr[1] : string.Empty);

            if (i < dataEvent.arrCmd01.Length - 1)
            {
                msg += ", ";
            }
        }

        if (msg != string.Empty)
        {
            textDesc.text += "1. [" + msg + "]\n";
        }
        msg = string.Empty;

        // arrCmd01 is read without a null check, while arrCmd02 and arrCmd03 may be null and are
        // then skipped; each non-empty group is appended as a numbered line.
        if (dataEvent.arrCmd02 != null)
        {
            for (int i = 0; i < dataEvent.arrCmd02.Length; i++)
            {
                arr = dataEvent.arrCmd02[i].Split(',');

                CC.EventCmd key = (CC.EventCmd)Enum.Parse(typeof(CC.EventCmd), arr[0]);

                msg += GC.ConvertEventMsgAndColor(key, (arr.Length >= 2) ? arr[1] : string.Empty);

                if (i < dataEvent.arrCmd02.Length - 1)
                {
                    msg += ", ";
                }
            }
            if (msg != string.Empty)
            {
                textDesc.text += "2. [" + msg + "]\n";
            }
            msg = string.Empty;
        }

        if (dataEvent.arrCmd03 != null)
        {
            for (int i = 0; i < dataEvent.arrCmd03.Length; i++)
            {
                arr = dataEvent.arrCmd03[i].Split(',');

                CC.EventCmd key = (CC.EventCmd)Enum.Parse(typeof(CC.EventCmd), arr[0]);

                msg += GC.ConvertEventMsgAndColor(key, (arr.Length >= 2) ? arr[1] : string.Empty);

                if (i < dataEvent.arrCmd03.Length - 1)
                {
                    msg += ", ";
                }
            }
            if (msg != string.Empty)
            {
                textDesc.text += "3. [" + msg + "]";
            }
        }

        // The button is disabled for events listed in GC.listAbsentEvent.
        btn.interactable = !GC.listAbsentEvent.Contains(dataEvent.eKey);
    }

    public void Init(CC.WorldData data)
    {
        dataWorld = data;

        textDesc.text = GC.GetWorldDesc(dataWorld.eKey);

        imgThumb.sprite = dataWorld.sprite;
        // Locked worlds get a disabled button and gray text.
        btn.interactable = BData.listUnlockWorld.Contains(dataWorld);

        textDesc.color = BData.listUnlockWorld.Contains(dataWorld) ? Color.white : Color.gray;

        gameObject.SetActive(true);
    }

    public void OnClick()
    {
        if (dataEvent != null)
            PopupSelectEvent.single.Select(dataEvent.eKey);
        else if (dataWorld != null)
            PopupSelectWorld.single.Select(dataWorld.eKey);
    }
}
