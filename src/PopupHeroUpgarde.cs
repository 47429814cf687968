/*
 * Shows the player's hero upgrades as cards, one per distinct upgrade key with how many of that
 * key the player holds, plus a total count. Start calls RefreshHeroCard, which hides every card
 * and then takes cards from nextCard, a pool that reuses inactive cards and clones the first card
 * when every card is in use. RefreshCardClick lets a card clear the isClick flag on the other
 * cards. The static single points at the most recently woken instance.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using CC;

public class PopupHeroUpgarde : UIPage
{
    /// <summary>
    /// Set in Awake, so the most recently woken popup overwrites it.
    /// </summary>
    public static PopupHeroUpgarde single;

    public Text textTotalCount;
    public Text textTitle;
    public RectTransform rtTopBoard;
    public RectTransform rtPopup;
    public List<ScrollItemHeroUpgrade> listCard;

    #region [Property]
    /// <summary>
    /// Returns the first card whose GameObject is inactive. When no card is free, it clones
    /// listCard[0] under the same parent, with unit scale and the same local position, adds the
    /// clone to the pool and returns it. listCard must hold at least one card to act as the
    /// template.
    /// </summary>
    public ScrollItemHeroUpgrade nextCard
    {
        get
        {
            for (int i = 0; i < listCard.Count; i++)
            {
                if (!listCard[i].gameObject.activeSelf)
                {
                    return listCard[i];
                }
            }

            GameObject go = GameObject.Instantiate<GameObject>(listCard[0].gameObject);
            RectTransform rt = go.transform as RectTransform;
            go.transform.SetParent(listCard[0].transform.parent, false);
            go.transform.localScale = new Vector2(1f, 1f);
            go.transform.localPosition = listCard[0].transform.localPosition;

            ScrollItemHeroUpgrade result = go.GetComponent<ScrollItemHeroUpgrade>();
            listCard.Add(result);

            return result;
        }
    }
    #endregion

    #region [Life Cycle]
    protected override void Awake()
    {
        base.Awake();

        single = this;

        textTitle.text = BData.GetStrings("UI0305");
    }

    protected override void Start()
    {
        base.Start();

        RefreshHeroCard();
    }

    protected override void Update()
    {
        base.Update();

        //Back Key
        if (Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this)
        {
            UIMgr.RemoveTop(true);
        }
    }
    #endregion

    #region [Reset]
    public void RefreshHeroCard()
    {
        // Hiding every card first lets nextCard hand the cards out again from the start of the
        // pool.
        for (int i = 0; i < listCard.Count; i++)
        {
            listCard[i].gameObject.SetActive(false);
        }

        List<PlayerHeroUpgradeData> listHeroUpgreade = new List<PlayerHeroUpgradeData>(GC.current.dictHeroUpgrade.Values);
        // Entries that are null or keyed eNone sort ahead of all others, and the rest follow in
        // ascending key order.
        listHeroUpgreade.Sort((x, y) =>
            {
                if (x == null || x.eKey == HeroUpgradeKey.eNone)
                {
                    if (y == null || y.eKey == HeroUpgradeKey.eNone)
                    {
                        return 0;
                    }
                }
                if (x == null || x.eKey == HeroUpgradeKey.eNone)
                {
                    return -1;
                }
                if (y == null || y.eKey == HeroUpgradeKey.eNone)
                {
                    return 1;
                }
                return x.eKey.CompareTo(y.eKey);
            });

        int nGotCount = 0;
        // Counts entries per key. For example, keys A, A and B give {A: 2, B: 1} and an nGotCount
        // of 3, shown as "3"; N0 adds group separators for larger totals.
        Dictionary<HeroUpgradeKey, int> dictGotHeroUpgrade = new Dictionary<HeroUpgradeKey, int>();
        for (int i = 0; i < listHeroUpgreade.Count; i++)
        {
            if (dictGotHeroUpgrade.ContainsKey(listHeroUpgreade[i].eKey))
            {
                dictGotHeroUpgrade[listHeroUpgreade[i].eKey]++;
            }
            else
            {
                dictGotHeroUpgrade.Add(listHeroUpgreade[i].eKey, 1);
            }

            nGotCount++;
        }

        textTotalCount.text = nGotCount.ToString("N0");

        // Gets one card for each distinct key and passes it that key's count.
        foreach (KeyValuePair<HeroUpgradeKey, int> kvp in dictGotHeroUpgrade)
        {
            nextCard.InitHeroUpgradeCard(kvp.Key, rtTopBoard, rtPopup, kvp.Value, false, CardCmd.eHeroUpgrade);
        }
    }
    #endregion

    #region [GUI]
    public void OnClose()
    {
        UIMgr.RemoveTop(true);
    }

    public void RefreshCardClick(ScrollItemHeroUpgrade item)
    {
        // Clears isClick on every card except item and leaves item's own flag unchanged.
        for (int i = 0; i < listCard.Count; i++)
        {
            if (item == listCard[i])
            {
                continue;
            }

            if (!listCard[i].isClick)
            {
                continue;
            }

            listCard[i].isClick = false;
        }
    }
    #endregion
}
