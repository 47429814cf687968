/*
 * Event picker that lists each event whose eStartKey equals its own eKey as a pooled
 * ScrollItemEvent row and colors the selected row's thumbnail red. Start calls
 * GC.RefreshAbsentEvent before the first RefreshList, whose rows read GC.listAbsentEvent to enable
 * their buttons. Select stores the key and rebuilds the whole list.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

// 특정 이벤트 발동 팝업
public class PopupSelectEvent : UIPage
{
    public static PopupSelectEvent single;
    public List<ScrollItemEvent> listItem;

    CC.EventKey eSelectKey = CC.EventKey.eNone;

    /// <summary>
    /// Returns the first inactive pooled row, else clones listItem[0] under the same parent and
    /// adds it to the pool, so listItem must hold at least one row. Init activates each row, so the
    /// same row is not returned twice in one refresh.
    /// </summary>
    public ScrollItemEvent nextItem
    {
        get
        {
            for (int i = 0; i < listItem.Count; i++)
            {
                if (!listItem[i].gameObject.activeSelf) return listItem[i];
            }

            GameObject newObj = UnityEngine.Object.Instantiate(listItem[0].gameObject);
            RectTransform newMatchTr = newObj.transform as RectTransform;

            newObj.transform.SetParent(listItem[0].transform.parent, false);
            newObj.transform.localScale = new Vector2(1, 1);
            newObj.transform.localPosition = listItem[0].transform.localPosition;

            var temp = newObj.GetComponent<ScrollItemEvent>();
            listItem.Add(temp);

            return temp;
        }
    }

    protected override void Start()
    {
        base.Start();
        single = this;

        GC.RefreshAbsentEvent();
        RefreshList();
    }

    public void RefreshList()
    {
        for (int i = 0; i < listItem.Count; i++)
        {
            listItem[i].gameObject.SetActive(false);
        }

        // Copies the dictionary values and reverses their enumeration order.
        List<CC.EventData> list = new List<CC.EventData>(BData.dictEvent.Values);
        list.Reverse();

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].eStartKey != list[i].eKey)
                continue;

            ScrollItemEvent item = nextItem;
            item.Init(list[i]);

            if (eSelectKey == list[i].eKey)
                item.imgThumb.color = Color.red;
            else
                item.imgThumb.color = Color.white;
        }
    }

    public void Select(CC.EventKey eKey)
    {
        eSelectKey = eKey;
        RefreshList();
    }

    public void OnClose()
    {
        UIMgr.RemoveTop(true);
    }
}
