/*
 * Slide-in notification row for one MessageContent, with text built as "<verb>:<category> 'name'"
 * and a matching category icon. By default Init fills the row and runs Open, which slides the row
 * in and then wipes a tinted blind off it. Only after that does Update start a three-second timer.
 * When the timer fires, CloseAni reuses this same row for the next entry in GC.listWaitMessage, or
 * slides the row out and deactivates it once the queue is empty. Unscaled time keeps all timing
 * running while the game is paused or slowed.
 */
using System;
using System.Collections;
using System.Collections.Generic;


using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using CC;

public class ScrollItemMessageBox : MonoBehaviour
{
	public RectTransform rt;
	public Text textContent;
	public Image imgIcon;
	public Image imgBlind;

	private MessageContent mc;
	public float fPosY;

	private bool isOpen;
	private float fCloseTime;
	private bool isClose;

	private Color coBlind = Color.black;

	public void Init(MessageContent mc, bool bOpenAni = true, bool bRefreshPos = false)
	{
		this.mc = mc;
		// The shown message is taken out of the wait queue, so CloseAni cannot show it a second
		// time.
		if (GC.listWaitMessage.Contains(mc))
			GC.listWaitMessage.Remove(mc);
		String tempStr = string.Empty;
		fPosY = rt.localPosition.y;

		if (bRefreshPos)
			rt.localPosition = new Vector2(-300, fPosY);
		imgBlind.rectTransform.offsetMin = Vector2.zero;
		

		if (mc.strMessageType == "get")
		{
            coBlind = new Color(0.34f, 1, 0.39f, 0.8f);
			tempStr = "<color='#58ff63'>" + BData.GetStrings("UI0332") + "</color>";
		}		
		else if (mc.strMessageType == "remove")
		{
            coBlind = new Color(1, 0.2f, 0.2f, 0.8f);
            tempStr = "<color='#ff3434'>" + BData.GetStrings("ui_remove") + "</color>";
		}
		else if (mc.strMessageType == "complete")
		{
			coBlind = new Color(1, 0.82f, 0, 0.8f);
			tempStr = "<color='#ffd200'>" + BData.GetStrings("UI0086") + "</color>";
		}
		else if (mc.strMessageType == "change")
		{
			coBlind = new Color(0.81f, 0.34f, 1, 0.8f);
			tempStr = "<color='#d058ff'>" + BData.GetStrings("UI0049") + "</color>";
		}
        else if (mc.strMessageType == "fail")
        {
            coBlind = new Color(1, 0.2f, 0.2f, 0.8f);
            tempStr = "<color='#ff3434'>" + BData.GetStrings("ui_fail") + "</color>";
        }
		// If strMessageType matches none of the five types, the prefix stays empty and the text
		// starts with the colon.
		tempStr += ":";

		switch (mc.eType)
		{
			case ItemType.eUnit:
				tempStr += BData.GetStrings("UI0012");
				imgIcon.sprite = ResourceMgr.GetEtcSprite("t_monster");
				break;
			case ItemType.eRelic:
				tempStr += BData.GetStrings("UI0010");
				imgIcon.sprite = ResourceMgr.GetEtcSprite("box_icon");
				break;
			case ItemType.eBook:
				tempStr += BData.GetStrings("ui_book");
				imgIcon.sprite = ResourceMgr.GetEtcSprite("book_icon");
				break;
			case ItemType.eRoom:
				tempStr += BData.GetStrings("UI0065");
				imgIcon.sprite = ResourceMgr.GetEtcSprite("room_icon");
				break;
			case ItemType.eQuest:
				tempStr += BData.GetStrings("UI0047");
				imgIcon.sprite = ResourceMgr.GetEtcSprite("quest_icon");
				break;
		}
		tempStr += " '" + mc.strName + "'";

		textContent.text = tempStr;

		// Clearing isOpen stops the close timer until Open finishes; with bOpenAni false the row
		// stays up until something else closes it.
		isOpen = false;
		fCloseTime = 0;
		isClose = false;

		gameObject.SetActive(true);

		if (bOpenAni)
			this.OpenAni();
	}

	public void Update()
	{
		if (!isOpen)
			return;
		fCloseTime += Time.unscaledDeltaTime;

		// isClose stops CloseAni from firing on every frame once three seconds have passed; when
		// CloseAni calls Init for the next message, Init resets it.
		if (!isClose && fCloseTime >= 3)
		{
			CloseAni();
			isClose = true;
			fCloseTime = 0;
		}
	}

	Coroutine cr;
	public void OpenAni()
	{
		if (cr != null)
			StopCoroutine(cr);

		cr = StartCoroutine(Open());
	}

	private IEnumerator Open()
	{
		imgBlind.gameObject.SetActive(true);
		imgBlind.color = coBlind;
		float fTime = 0;
        rt.localPosition = new Vector2(-300, fPosY);
        while (fTime < 1)
        {
            // A rate of 4 finishes the slide in about 0.25 s, and Easing.Cubic.Out moves x from
            // -300 to 0. For example, fTime 0.5 gives x = -300 * 0.125 = -37.5.
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 4, 1);
            rt.localPosition = new Vector2(-300*(1-Easing.Cubic.Out(fTime)), fPosY);
            yield return null;
        }
		
		fTime = 0;
		while (fTime < 1)
		{
			fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 4.5f, 1);
			// Raising offsetMin.x from 0 to 300 pushes the blind's left edge 300 units to the
			// right over about 0.22 s.
			imgBlind.rectTransform.offsetMin = new Vector2(300 * fTime, 0);
			yield return null;
		}
		imgBlind.gameObject.SetActive(false);
		
        isOpen = true;
        fCloseTime = 0;
		isClose = false;

		yield break;
	}

	

    public void CloseAni()
    {
		if (GC.listWaitMessage.Count > 0)
   		{
            Init(GC.listWaitMessage[0]);
		}
		else
		{
			SimpleCloseAni();
		}
    }

	public void SimpleCloseAni()
	{
		if (crClose != null)
			StopCoroutine(crClose);
		
		crClose = StartCoroutine(Close());
	}

	Coroutine crClose;

	private IEnumerator Close()
    {
        float fTime = 0;
        // Close always starts from x = 0, slides to -300 in about 0.2 s, then deactivates the row.
        rt.localPosition = new Vector2(0, fPosY);

		while (fTime < 1)
		{
			fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 5, 1);
            rt.localPosition = new Vector2(-300 * fTime, fPosY);
			yield return null;
		}

        gameObject.SetActive(false);
        yield break;
	}

    public void AllClose()
    {
        // Hands off to whichever screen exists, trying the game-over popup before the defence
        // page.
        if (PopupGameOver.single != null)
            PopupGameOver.single.NextWaitMessageBox();
        else if (pageDefence.obj != null)
            pageDefence.obj.NextWaitMessageBox();
    }
}
