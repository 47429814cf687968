/*
 * Shows a popup listing the monsters and rooms in GC's succession lists, each drawn by a pooled
 * scroll item. Awake hides every pooled item and fills the fixed texts, then Start shows each
 * section only when its list has entries and initialises one pooled item per entry. Closing, by
 * the button or by Escape while this page has focus, removes the page and then calls Succession on
 * the defence page.
 */
using CC;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupSuccessionMsg : UIPage
{
    public Text         textMsg;
    
    public Text         textMonTitle;
    public Text         textRoomTitle;
    public GameObject   goMon;
    public GameObject   goRoom;
    public List<ScrollItemPlayerMonster>    listSuccMonster;    
    public List<ScrollItemPlayerRoom>       listSuccRoom;


    /// <summary>
    /// Returns the first monster item whose GameObject is inactive. When none is inactive, it
    /// clones item 0 under the same parent at the same local position and adds the clone to the
    /// pool, so the list must hold at least one item.
    /// </summary>
    private ScrollItemPlayerMonster nextSucctMon
    {
        get
        {
            for (int i = 0; i < listSuccMonster.Count; i++)
                if (!listSuccMonster[i].gameObject.activeSelf)
                    return listSuccMonster[i];

            GameObject goItem = Instantiate(listSuccMonster[0].gameObject);
            RectTransform rt = goItem.transform as RectTransform;
            goItem.transform.SetParent(listSuccMonster[0].transform.parent, false);
            goItem.transform.localScale = new Vector2(1f, 1f);
            goItem.transform.localPosition = listSuccMonster[0].transform.localPosition;

            ScrollItemPlayerMonster item = goItem.GetComponent<ScrollItemPlayerMonster>();
            listSuccMonster.Add(item);
            return item;
        }
    }

    /// <summary>
    /// Same pooling as the monster getter, but for room items; item 0 is the clone template.
    /// </summary>
    private ScrollItemPlayerRoom nextSuccRoom
    {
        get
        {
            for (int i = 0; i < listSuccRoom.Count; i++)
                if (!listSuccRoom[i].gameObject.activeSelf)
                    return listSuccRoom[i];

            GameObject goItem = Instantiate(listSuccRoom[0].gameObject);
            RectTransform rt = goItem.transform as RectTransform;
            goItem.transform.SetParent(listSuccRoom[0].transform.parent, false);
            goItem.transform.localScale = new Vector2(1f, 1f);
            goItem.transform.localPosition = listSuccRoom[0].transform.localPosition;

            ScrollItemPlayerRoom item = goItem.GetComponent<ScrollItemPlayerRoom>();
            listSuccRoom.Add(item);
            return item;
        }
    }
    
    protected override void Awake()
    {
        base.Awake();
        
        for (int i = 0; i < listSuccRoom.Count; i++)
            listSuccRoom[i].gameObject.SetActive(false);

        for (int i = 0; i < listSuccMonster.Count; i++)
            listSuccMonster[i].gameObject.SetActive(false);

        textMsg.text        = BData.GetStrings("UI0262");
        textMonTitle.text   = BData.GetStrings("UI0022");
        textRoomTitle.text  = BData.GetStrings("UI0261");
    }
    
    protected override void Start()
    {
        base.Start();

        List<PlayerAreaData>    listRoom    = GC.listSuccRoom;
        List<PlayerMonsterData> listMon     = GC.listSuccMonster;

        // A section whose list is empty stays hidden; for example, zero rooms hides goRoom while
        // monsters still show.
        goMon.SetActive(listMon.Count > 0);
        goRoom.SetActive(listRoom.Count > 0);

        for (int i = 0; i < listMon.Count; i++)
            nextSucctMon.InitItem(listMon[i], i);

        for(int i=0;i< listRoom.Count;i++)
            nextSuccRoom.InitItem(listRoom[i]);
    }
    
    protected override void Update()
    {
        base.Update();
        
        if (Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this)
        {
            OnClick();
        }
    }

    public void OnClick()
    {
        // The page is removed before Succession runs on the defence page.
        UIMgr.RemoveTop();
        pageDefence.obj.Succession();
    }
}
