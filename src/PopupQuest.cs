/*
 * Lists every quest from the quest table, with GC.uMaseog shown at the top. Start stores the
 * static single, shows the lock overlay in rush mode, runs GC.AutoCompleteQuest and then calls
 * RefreshQuestList. RefreshQuestList hides all items and fills them again from the nextQuestItem
 * pool, with unfinished quests first and finished ones after, each group ordered by difficulty.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using CC;

public class PopupQuest : UIPage
{
    public static PopupQuest single;

    public GameObject goQuestLock;
    public Text textMaseog;
    public Text textTitle;
    public List<ScrollItemQuest> listQuest;

    #region [Property]
    /// <summary>
    /// Returns the first inactive item, or clones listQuest[0] under the same parent and adds the
    /// clone to the list. listQuest must hold at least one item to act as the template.
    /// </summary>
    public ScrollItemQuest nextQuestItem
    {
        get
        {
            for (int i = 0; i < listQuest.Count; i++)
            {
                if (!listQuest[i].gameObject.activeSelf)
                {
                    return listQuest[i];
                }
            }

            GameObject go = GameObject.Instantiate<GameObject>(listQuest[0].gameObject);
            RectTransform rt = go.transform as RectTransform;
            go.transform.SetParent(listQuest[0].transform.parent, false);
            go.transform.localScale = new Vector2(1f, 1f);
            go.transform.localPosition = listQuest[0].transform.localPosition;

            ScrollItemQuest result = go.GetComponent<ScrollItemQuest>();
            listQuest.Add(result);

            return result;
        }
    }
    #endregion

    #region [Life Cycle]
    protected override void Start()
    {
        base.Start();

        // single is set in Start, not Awake, so it stays null until this page's Start has run.
        single = this;

        textTitle.text = BData.GetStrings("UI0047");

        if (GC.current.eBattleMode == BattleMode.eRush)
        {
            goQuestLock.SetActive(true); // #45029. 러시 던전에서 퀵슬롯 진입시 퀘스트를 확인할 수 없도록 기획변경
        }
        else
        {
            goQuestLock.SetActive(false);
        }

        // Auto-completion runs before the list is built, so the refresh reflects any steps it
        // completes.
        GC.AutoCompleteQuest();

        RefreshQuestList();
    }
    
    public void RefreshQuestList()
    {
        textMaseog.text = GC.uMaseog.ToString("N0");

        for (int i = 0; i < listQuest.Count; i++)
        {
            listQuest[i].gameObject.SetActive(false);
        }

        List<QuestData> listTotalQuestData = new List<QuestData>(BData.dictQuest.Values);
        List<QuestData> listCompletedQuest = new List<QuestData>();
        List<QuestData> listNoneCompletedQuest = new List<QuestData>();
        for (int i = 0; i < listTotalQuestData.Count; i++)
        {
            // A quest counts as finished once the player's completed step reaches the number of
            // its listMax entries. For example, with three entries, step 3 is finished and step 2
            // is not.
            if (listTotalQuestData[i].listMax.Count <= GC.GetPlayerQuestCompleteStep(listTotalQuestData[i].eType))
            {
                listCompletedQuest.Add(listTotalQuestData[i]);
            }
            else
            {
                listNoneCompletedQuest.Add(listTotalQuestData[i]);
            }
        }

        // Both groups sort by nDifficult in ascending order. List.Sort is unstable, so quests of
        // equal difficulty can come out in any order.
        listNoneCompletedQuest.Sort((QuestData x, QuestData y) =>
            {
                if (x.nDifficult > y.nDifficult) { return 1; }
                if (x.nDifficult < y.nDifficult) { return -1; }
                return 0;
            });

        listCompletedQuest.Sort((QuestData x, QuestData y) =>
            {
                if (x.nDifficult > y.nDifficult) { return 1; }
                if (x.nDifficult < y.nDifficult) { return -1; }
                return 0;
            });

        List<QuestData> listResultQuest = new List<QuestData>();
        listResultQuest.AddRange(listNoneCompletedQuest);
        listResultQuest.AddRange(listCompletedQuest);

        // Fills one item per quest, in the merged order of unfinished quests followed by finished
        // ones.
        for (int i = 0; i < listResultQuest.Count; i++)
        {
            nextQuestItem.InitItem(listResultQuest[i]);
        }
    }

    protected override void Update()
    {
        base.Update();

        //Back Key
        if (Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this)
        {
            OnClose();
        }
    }
    #endregion

    #region [GUI]
    public void OnClose()
    {
        UIMgr.RemoveTop(true);
    }
    #endregion
}
