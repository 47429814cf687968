/*
 * Popup that lists every custom difficulty entry from BData with the level stored in the current
 * save, under a header showing the total extra exp reward as a whole percent. Start hides all
 * pooled list items, then fills one item per entry through nextItem, which clones the first item
 * when no inactive one is left. Escape or OnClick closes the popup.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

public class PopupCustomDifficult : UIPage {
    public Text textTitle;
    public Text textDesc;
    public Text textCustomDifficultTotalPer;

    public List<ScrollItemCustomDifficult> listItem;

    public RectTransform rtBoard;

    protected override void Awake() {
        base.Awake();
        textTitle.text = BData.GetStrings("ui_custom_difficult");
        textDesc.text = BData.GetStrings("ui_custom_difficult_desc");
        // GC sums the reward over the saved difficulty levels, and P0 shows it as a whole percent,
        // e.g. 0.15 shows as 15%.
        textCustomDifficultTotalPer.text = BData.GetStrings("ui_add_exp") + " : " + GC.GetCustomDifficultTotalRewardExp(GC.current.dictCustomDifficult).ToString("P0");
    }
    protected override void Update() {
        base.Update();

        if (Input.GetKeyDown(KeyCode.Escape))
        if (UIMgr.focused == this) {
            UIMgr.RemoveTop(true);
        }
    }

    protected override void Start() {
        base.Start();

        // Hides every pooled item first, so nextItem hands them out again from the start of the
        // list.
        for (int i = 0; i < listItem.Count; i++) {
            listItem[i].gameObject.SetActive(false);
        }

        List<CC.CustomDifficultData> listData = new List<CC.CustomDifficultData>(BData.dictCustomDifficult.Values);
        
        Dictionary<CC.CustomDifficultKey, int> dictSave = GC.current.dictCustomDifficult;
        for (int i = 0; i < listData.Count; i++) {
            int nLevelSave = 0;
            // An entry that is missing from the save, or a null save dictionary, gives level 0.
            if (dictSave != null && dictSave.ContainsKey(listData[i].eKey)) {
                nLevelSave = dictSave[listData[i].eKey];
            }
            
            nextItem.Init(listData[i], nLevelSave, rtBoard, false);
        }

    }

    /// <summary>
    /// Returns the first inactive item. If none is inactive, it clones listItem[0] under the same
    /// parent with worldPositionStays false, at that item's local position and scale one, and adds
    /// the clone to the pool so later calls can reuse it. The list must hold at least one item.
    /// </summary>
    public ScrollItemCustomDifficult nextItem {
        get {
            for (int i = 0; i < listItem.Count; i++) {
                if (listItem[i].gameObject.activeSelf == false) {
                    return listItem[i];
                }
            }

            GameObject go = Instantiate(listItem[0].gameObject);
            RectTransform rt = go.transform as RectTransform;
            rt.SetParent(listItem[0].transform.parent, false);
            rt.localScale = Vector2.one;
            rt.localPosition = listItem[0].transform.localPosition;
            ScrollItemCustomDifficult item = go.GetComponent<ScrollItemCustomDifficult>();
            listItem.Add(item);
            return item;
        }
    }

    public void OnClick() {
        UIMgr.RemoveTop(true);
    }
}
