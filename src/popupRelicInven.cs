/*
 * Shows the player's relics in a popup. Start hides every pooled TopRelicElt and fills one item
 * per entry of GC.current.dictRelic. Escape closes the page while it has focus.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class popupRelicInven : UIPage
{
    public static popupRelicInven single;


    /// <summary>
    /// True while this page is the focused UI page.
    /// </summary>
    public bool isFocusedMain { get { return (UIPage)UIMgr.focused == (UIPage)this; } }

    public RectTransform rt;
    public Text txtTitle;
    public List<TopRelicElt> listRelicItem;

    /// <summary>
    /// Clears isClick on every pooled item, hidden ones included.
    /// </summary>
    public void resetRelicList()
    {
        for (int i = 0; i < listRelicItem.Count; i++)
        {
            listRelicItem[i].isClick = false;
        }
    }
    public TopRelicElt nextTopRelic
    {
        get
        {
            TopRelicElt itemNext = null;
            for (int i = 0; i < listRelicItem.Count; ++i)
            {
                // Because this checks activeInHierarchy, an item also counts as free while a
                // parent is inactive. Clones take row 0's parent, and their position and scale are
                // reset to zero and one.
                if (listRelicItem[i].gameObject.activeInHierarchy == false)
                {
                    itemNext = listRelicItem[i];
                    break;
                }
            }
            if (itemNext == null)
            {
                GameObject goNew = Instantiate(listRelicItem[0].gameObject) as GameObject;
                RectTransform rtempt = goNew.transform as RectTransform;
                rtempt.SetParent(listRelicItem[0].transform.parent, false);
                rtempt.localPosition = Vector3.zero;
                rtempt.localScale = Vector3.one;
                itemNext = goNew.GetComponent<TopRelicElt>();
                listRelicItem.Add(itemNext);
            }
            itemNext.gameObject.SetActive(true);
            return itemNext;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        single = this;
        txtTitle.text = BData.GetStrings("UI0200");
    }


    protected override void Start()
    {
        base.Start();
        for (int i = 0; i < listRelicItem.Count; ++i)
            listRelicItem[i].gameObject.SetActive(false);

        // One item per relic, filled with its key and value in the dictionary's enumeration order.
        foreach (var Relic in GC.current.dictRelic)
        {
            nextTopRelic.SetRelic(Relic.Key, Relic.Value);
        }
    }

    protected override void Update()
    {
        base.Update();
        if (Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == (UIPage)this)
        {
            OnClose();
        }
    }

    public void OnClose()
    {
        UIMgr.RemoveTop(true);
    }

}
