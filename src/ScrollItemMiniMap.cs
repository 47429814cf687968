/*
 * Mini-map node that shows one task at a grid cell (nX column, nY row) and lets the player mark it
 * as the preselected card for its row. The choice is stored in
 * GC.option.aryPreSelectActionCardPos, one column index per row with -1 meaning none, and is saved
 * on every click. OnClick toggles that entry and shows a tooltip only when the node ends up
 * selected. The Glow coroutine runs from OnEnable to OnDisable and checks the same array every
 * frame to enlarge the glow of the selected node. Blind nodes show an unknown sprite and a "???"
 * tooltip.
 */
using System;
using System.Collections;
using System.Collections.Generic;



using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using CC;

public class ScrollItemMiniMap : MonoBehaviour
{
	public Image imgGlow;
	public Image imgThumb;
	public Image imgSelectFrame;
	public Button btn;
	public RectTransform rt;

	private TaskKey eKey;
	private bool bBlind;
	private int nX;
	private int nY;

	private Coroutine crGlow;

	public void Init(TaskKey _eKey, int x, int y, bool bBlind, bool bNow , bool bPass)
	{
		// Without GC.bHaveAlter, a dark dealer node is shown and handled as a general battle, so
		// its sprite, tooltip and click all use eGeneralBattle.
		if (_eKey == TaskKey.eDarkDealer && !GC.bHaveAlter)
		{
			_eKey = TaskKey.eGeneralBattle;
		}

		eKey = _eKey;
		this.bBlind = bBlind;
		nX = x;
		nY = y;

		// Empty and undeployed nodes show a fully transparent thumbnail and cannot be clicked.
		if (eKey == TaskKey.eNone || eKey == TaskKey.eUnDeploy)
		{
			imgThumb.color = new Color(0, 0, 0, 0);
			btn.interactable = false;
			imgGlow.gameObject.SetActive(false);
		}
		else
		{
			imgGlow.gameObject.SetActive(true);
			if (bBlind)
				imgThumb.sprite = ResourceMgr.GetEtcSprite("Mini_eUnknown");
			else
				imgThumb.sprite = BData.GetAction(eKey).spriteMini;

			imgSelectFrame.gameObject.SetActive(bNow);
			// Passed nodes that are not the current node drop to 30% alpha but keep their colour;
			// every other node goes back to full alpha.
			if(bPass && !bNow)
				imgThumb.color = new Color(imgThumb.color.r, imgThumb.color.g, imgThumb.color.b, 0.3f);
			else
				imgThumb.color = new Color(imgThumb.color.r, imgThumb.color.g, imgThumb.color.b, 1f);
			
			btn.interactable = true;
		}

		gameObject.SetActive(true);
	}

	public void OnClick()
	{
		List<String> lsTitle = new List<string>();
		List<String> lsDesc = new List<string>();

		// If the key has no action data, the click does nothing: no sound, no selection change and
		// no save.
		if (!BData.dictAction.ContainsKey(eKey))
			return;

		UIMgr.PlaySoundOneShot("click");


        if (GC.option.aryPreSelectActionCardPos == null)
        {
            // The array is created on first use with 20 rows, all set to -1, so nY must stay below
            // 20.
            GC.option.aryPreSelectActionCardPos = new int[20];
            for (int i = 0; i < GC.option.aryPreSelectActionCardPos.Length; i++)
            {
                GC.option.aryPreSelectActionCardPos[i] = -1;
            }
        }

        // Clicking the selected node again clears its row, while clicking another node in the row
        // moves the selection there. For example, if row 3 holds 1 and x=2 is clicked, the row
        // stores 2.
        if (GC.option.aryPreSelectActionCardPos[nY] == nX)
        {
            GC.option.aryPreSelectActionCardPos[nY] = -1;
        }
        else
        {
            GC.option.aryPreSelectActionCardPos[nY] = nX;
        }

        SaveManager.OptionDataSave();

		if (!bBlind)
		{
			lsTitle.Add(BData.GetAction(eKey).strName);
			lsDesc.Add(BData.GetAction(eKey).strDesc);

			// Dungeon and dealer nodes list their sub-actions after the main entry with a " ~ "
			// prefix; room exchange is listed only once it has been bought in the rebirth store.
			if (eKey == TaskKey.eDungeon)
			{
				lsTitle.Add(" ~ " + BData.GetAction(TaskKey.eRest).strName);
				lsDesc.Add(BData.GetAction(TaskKey.eRest).strDesc);
				lsTitle.Add(" ~ " + BData.GetAction(TaskKey.eRoomUpgrade).strName);
				lsDesc.Add(BData.GetAction(TaskKey.eRoomUpgrade).strDesc);
				lsTitle.Add(" ~ " + BData.GetAction(TaskKey.eMonUpgrade).strName);
				lsDesc.Add(BData.GetAction(TaskKey.eMonUpgrade).strDesc);
                lsTitle.Add(" ~ " + BData.GetAction(TaskKey.eReadBook).strName);
                lsDesc.Add(BData.GetAction(TaskKey.eReadBook).strDesc);
                lsTitle.Add(" ~ " + BData.GetAction(TaskKey.eTorture).strName);
                lsDesc.Add(BData.GetAction(TaskKey.eTorture).strDesc);
                if (GC.CheckBuyRebirthStoreItem(ValueKey.eRoomExchange))
                {
                    lsTitle.Add(" ~ " + BData.GetAction(TaskKey.eRoomExchange).strName);
                    lsDesc.Add(BData.GetAction(TaskKey.eRoomExchange).strDesc);
                }
			}
			else if (eKey == TaskKey.eDarkDealer)
			{
				lsTitle.Add(" ~ " + BData.GetAction(TaskKey.eConsciousness).strName);
				lsDesc.Add(BData.GetAction(TaskKey.eConsciousness).strDesc);
				lsTitle.Add(" ~ " + BData.GetAction(TaskKey.eDecadence).strName);
				lsDesc.Add(BData.GetAction(TaskKey.eDecadence).strDesc);
				lsTitle.Add(" ~ " + BData.GetAction(TaskKey.eSacrifice).strName);
				lsDesc.Add(BData.GetAction(TaskKey.eSacrifice).strDesc);
			}
			else if(eKey == TaskKey.eTotalDealer)
			{
				lsTitle.Add(" ~ " + BData.GetAction(TaskKey.eMonsterDealer).strName);
				lsDesc.Add(BData.GetAction(TaskKey.eMonsterDealer).strDesc);
				lsTitle.Add(" ~ " + BData.GetAction(TaskKey.eRoomDealer).strName);
				lsDesc.Add(BData.GetAction(TaskKey.eRoomDealer).strDesc);
				lsTitle.Add(" ~ " + BData.GetAction(TaskKey.eEquipmentDealer).strName);
				lsDesc.Add(BData.GetAction(TaskKey.eEquipmentDealer).strDesc);
				lsTitle.Add(" ~ " + BData.GetAction(TaskKey.eDarkDealer).strName);
				lsDesc.Add(BData.GetAction(TaskKey.eDarkDealer).strDesc);
				lsTitle.Add(" ~ " + BData.GetAction(TaskKey.eAstrologer).strName);
				lsDesc.Add(BData.GetAction(TaskKey.eAstrologer).strDesc);
			}
		}
		else
		{
			lsTitle.Add("???");
			lsDesc.Add(String.Empty);
		}

		// Any open scroll tooltip is hidden first, even when this click deselects the node and no
		// new tooltip follows.
		if (GC.tooltipScroll != null)
			GC.tooltipScroll.gameObject.SetActive(false);
		

        if (GC.option.aryPreSelectActionCardPos[nY] == nX)
        {
            GC.SetSimpleTooltip(lsTitle, lsDesc, rt, pageDefence.obj.rtTopBoard, false, null, 350f, false, true);
        }
	}

    public void OnEnable()
    {
		if (crGlow != null)
		{
			StopCoroutine(crGlow);
		}

        crGlow = StartCoroutine(Glow());
    }

    public void OnDisable()
    {
        if (crGlow != null)
        {
            StopCoroutine(crGlow);
        }
    }

    private IEnumerator Glow()
    {
        while (true)
        {
            // The null check covers the time before the first click creates the array.
            if (GC.option.aryPreSelectActionCardPos != null && GC.option.aryPreSelectActionCardPos[nY] == nX)
            {
                imgGlow.rectTransform.localScale = new Vector2(GC.fMiniMapGlow, GC.fMiniMapGlow);
            }
            else
                imgGlow.rectTransform.localScale = Vector2.one;
            yield return null;
        }
	}
}
