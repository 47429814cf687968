/*
 * Drop-down for choosing a sort mode. Options go into a pooled list of DropBoxItem rows inside a
 * ScrollRect, and itemMain mirrors the current choice. Picking a row casts its payload to
 * SortMgr.SortType, hands it to the SortMgr in mgr, and closes the list. ClearOption hides all
 * rows and empties itemMain, so the next AddOption becomes the shown choice again.
 */
using UnityEngine;
using UnityEngine.UI;
using CC;
using System.Collections.Generic;

public class CustomDropbox : MonoBehaviour
{
    [HideInInspector]
	public SortMgr mgr;

    [Header("Main Label")]
    public DropBoxItem itemMain;
    [Header("List Label")]
    public ScrollRect srList;
    public List<DropBoxItem> listItems;

	public bool isItemsOpen
	{
		get{ return srList.gameObject.activeSelf; }
	}

    /// <summary>
    /// Reuses the first inactive row. When all rows are active it clones listItems[0] under the
    /// same parent and adds the clone to the pool, so listItems must hold at least one template
    /// row.
    /// </summary>
    private DropBoxItem nextItem
    {
        get {
            for (int i = 0; i < listItems.Count; i++)
            {
                if (!listItems[i].gameObject.activeSelf)
                {
                    return listItems[i];
                }
            }

            var go = GameObject.Instantiate(listItems[0].gameObject) as GameObject;
            RectTransform trans = go.transform as RectTransform;
            go.transform.SetParent(listItems[0].transform.parent, false);
            go.transform.localScale = Vector2.one;
			go.transform.localPosition = listItems [0].transform.localPosition;
            DropBoxItem item = go.GetComponent<DropBoxItem>();
            listItems.Add(item);

            return item;
        }
    }

    public void Awake()
    {
        itemMain.data = null;

        CloseOptions();
    }

    public void ClearOption()
    {
        itemMain.data = null;
        for (int i = 0; i < listItems.Count; i++)
        {
            listItems[i].gameObject.SetActive(false);
        }

        CloseOptions();
    }

	public void AddOption(DropBoxItem.OptionData data, bool isMain)
	{
        data.parent = this;
        nextItem.Init(data, this, false);

		// With no main item yet, the first option added becomes the shown choice even when isMain
		// is false.
		if (isMain || this.itemMain.data == null) 
		{
			itemMain.Init (data, this, true);
		}
	}

    public void OpenOptions()
    {
        UIMgr.PlaySoundOneShot("click", 0.15f);
        if (srList.gameObject.activeSelf)
        {
            srList.gameObject.SetActive(false);
        }
        else
        {
            srList.gameObject.SetActive(true);
        }
        // Each toggle resets the scroll to the top of the list.
        srList.verticalNormalizedPosition = 1.0f;
    }

    public void CloseOptions()
    {
        srList.gameObject.SetActive(false);
    }

    public void SelectOption(DropBoxItem.OptionData data)
    {
        if(data == null)
        {
            return;
        }

        UIMgr.PlaySoundOneShot("click", 0.15f);
        // mgr must be assigned before any selection, and data.obj must hold a SortMgr.SortType.
        this.mgr.Next((SortMgr.SortType)data.obj);

        itemMain.Init(data, this, true);
        CloseOptions();
    }
}
