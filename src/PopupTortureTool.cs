/*
 * Lists every torture tool the player can use, as pooled scroll items, with tools currently in use
 * first. The list combines the basic tools from BData with those unlocked in GC.current. Awake
 * publishes the instance through the static single and sets the title, and Start builds the list
 * once. ShowTooltip hands a name, description and item rect to GC's simple tooltip along with
 * rtPopup.
 */
using CC;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupTortureTool : UIPage
{
    public static PopupTortureTool  single;
    
    public RectTransform            rtBoard;
    public RectTransform            rtPopup;
    public Text                     textTitle;
    public List<ScrollItemTortureTool>  listItem;
    
    /// <summary>
    /// Returns the first inactive item, or clones item 0 into the same parent and adds the clone,
    /// so listItem must start non-empty.
    /// </summary>
    public ScrollItemTortureTool nextItem
    {
        get
        {
            for (int i = 0; i < listItem.Count; i++)
                if (!listItem[i].gameObject.activeSelf)
                    return listItem[i];

            GameObject goItem           = Instantiate(listItem[0].gameObject);
            RectTransform rt            = goItem.transform as RectTransform;
            goItem.transform.SetParent(listItem[0].transform.parent, false);
            goItem.transform.localScale = new Vector2(1f, 1f);
            goItem.transform.localPosition  = listItem[0].transform.localPosition;

            ScrollItemTortureTool item  = goItem.GetComponent<ScrollItemTortureTool>();
            listItem.Add(item);
            return item;
        }
    }


    protected override void Awake()
    {
        base.Awake();
        single              = this;
        textTitle.text      = BData.GetStrings("ui_torturetool");
    }
    
    protected override void Start()
    {
        base.Start();
        Refresh();
    }
    
    protected override void Update()
    {
        base.Update();
        
        if (Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this)
        {
            OnClose();
        }
    }
    
    private void Refresh()
    {
        for (int i = 0; i < listItem.Count; i++)
            listItem[i].gameObject.SetActive(false);

        List<TortureToolKey> list = new List<TortureToolKey>();

        list.AddRange(BData.listBasicTortureTool);
        list.AddRange(GC.current.listUnlockTortureTool);
                
        // Maps each running torture by its tool key; Dictionary.Add throws if two running tortures
        // share a key.
        Dictionary<TortureToolKey, PlayerTortureData> dictTorture = new Dictionary<TortureToolKey, PlayerTortureData>();
        List<PlayerTortureData> listGCTorture = new List<PlayerTortureData>(GC.current.dictTorture.Values);
        for (int i = 0; i < listGCTorture.Count; i++)
        {
            dictTorture.Add(listGCTorture[i].eTortureKey, listGCTorture[i]);
        }

        // Compares y's membership with x's, so in-use tools come first. For example, x in use and
        // y not gives false.CompareTo(true), which is -1 and puts x ahead. List.Sort is unstable,
        // so the order within each group is not kept.
        list.Sort((x, y) =>
        {
            return
                dictTorture.ContainsKey(y)
                .CompareTo(dictTorture.ContainsKey(x));
        });


        for (int i=0;i<list.Count;i++)
            nextItem.Init(list[i], dictTorture.ContainsKey(list[i])? dictTorture[list[i]]: null);
    }
    
    public void ShowTooltip(string strName, string strDesc, RectTransform rtItem)
    {
        GC.SetSimpleTooltip(strName, strDesc, rtItem, rtPopup);
    }
    
    public void OnClose()
    {
        UIMgr.RemoveTop();
    }
}
