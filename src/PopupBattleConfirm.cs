/*
 * Shows a confirmation popup that lists key/value rows before a game starts. Awake hides the
 * pooled row items. Init passes each dictionary entry to the nextInfo property, which returns the
 * first hidden item or clones the first item when every item is active. StartGame closes the popup
 * and then starts a new game through the title page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class PopupBattleConfirm : UIPage
{



    //----------------------------------------------
    public Text textMsg = null;
  
  
    public List<ScrollItemBattlePreviewConfirm> listInfo = null;
    ScrollItemBattlePreviewConfirm nextInfo
    {
        get
        {
            // Only inactive items are handed out again, so a row is taken once it becomes active.
            for (int i = 0; i < listInfo.Count; i++)
            {
                if (!listInfo[i].gameObject.activeSelf)
                {
                    return listInfo[i];
                }
            }

            //없음 추가로..
            GameObject objClone = GameObject.Instantiate<GameObject>(listInfo[0].gameObject);
            RectTransform cloneRt = objClone.transform as RectTransform;

            cloneRt.SetParent(listInfo[0].transform.parent, false);
            cloneRt.localScale = Vector2.one;
            cloneRt.localPosition = listInfo[0].transform.localPosition;

            
            ScrollItemBattlePreviewConfirm info = objClone.GetComponent<ScrollItemBattlePreviewConfirm>();
            listInfo.Add(info);

            return info;
        }
    }
    //----------------------------------------------

    protected override void Awake()
    {
        base.Awake ();

        for (int i = 0; i < listInfo.Count; i++)
        {
            listInfo[i].gameObject.SetActive(false);
        }

        textMsg.text = BData.GetStrings("UI0327");
    }

    protected override void Start ()
	{
		base.Start ();

    }

    public void Init(Dictionary<string, string> dict)
    {
        foreach (KeyValuePair<string, string> item in dict)
        {
            nextInfo.Init(item.Key, item.Value);
        }
        
    }

    public void StartGame()
    {
        // Without a title page nothing happens and the popup stays open.
        if (pageTitle.obj != null)
        {
            Close();
            pageTitle.obj.OnNewGame();
        }
    }

	//----------------------------------------------

	public void Close()
	{
        UIMgr.RemoveTop();
    }
}
