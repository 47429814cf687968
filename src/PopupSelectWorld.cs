/*
 * World picker that shows every entry of BData.dictWorld, in reversed enumeration order, as a
 * pooled ScrollItemEvent row through its WorldData Init. Select stores the chosen key and rebuilds
 * the list so only that row's thumbnail is red. Unlike the event popup, no entry is filtered out.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

// 특정 월드 선택 팝업
public class PopupSelectWorld : UIPage
{
    public static PopupSelectWorld single;
    public List<ScrollItemEvent> listItem;

    CC.WorldKey eSelectKey = CC.WorldKey.eNone;

    /// <summary>
    /// Same pooling as the event popup: first inactive row, else a clone of listItem[0], which must
    /// exist; Init's SetActive(true) keeps a row from being handed out twice.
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

        RefreshList();
    }

    public void RefreshList()
    {
        // All rows are hidden first so rows beyond the current count stay hidden.
        for (int i = 0; i < listItem.Count; i++)
        {
            listItem[i].gameObject.SetActive(false);
        }

        List<CC.WorldData> list = new List<CC.WorldData>(BData.dictWorld.Values);
        list.Reverse();

        for (int i = 0; i < list.Count; i++)
        {
            ScrollItemEvent item = nextItem;
            item.Init(list[i]);

            if (eSelectKey == list[i].eKey)
                item.imgThumb.color = Color.red;
            else
                item.imgThumb.color = Color.white;
        }
    }

    public void Select(CC.WorldKey eKey)
    {
        eSelectKey = eKey;
        RefreshList();
    }

    public void OnClose()
    {
        UIMgr.RemoveTop(true);
    }
}
