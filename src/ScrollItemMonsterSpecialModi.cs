/*
 * Builds one recipe row for monster special modification: a main result item plus its material
 * items, and records in bPossible whether the modification can be made. One InitItem overload
 * works on material items that are already placed and active with their sUnitID set. The other
 * takes a UnitData, hides every material, and fills one material slot per required copy from
 * dictRecipe through NextItem. OnClick marks this row as selected on the defence page and passes
 * the unit on, together with whether it can be bought right now.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using CC;


/// <summary>
///     Monster special modi 할때 스크롤 하나에 대한 정보입니다.
/// </summary>
public class ScrollItemMonsterSpecialModi : MonoBehaviour
{
    // -------------------------------------------------------------------------
    // 멤버 변수
    // -------------------------------------------------------------------------

    private short sModiUnitID;

    public Button btn;

    public Image imgSelect;
    public RectTransform rt;
    public bool bPossible;
    public ScrollItemMonsterSpecialModiItem itemMain;
    public List<ScrollItemMonsterSpecialModiItem> listMaterialItem;

    public void InitItem(RectTransform rtToolTip, RectTransform rtPopup = null, bool bSetting = false, bool bSort = true)
    {
        itemMain.InitItem(this, rtToolTip, _bSetting: bSetting, _rtPopup: rtPopup);
        itemMain.InitHave(true, true);
        sModiUnitID = itemMain.sUnitID;
        gameObject.SetActive(true);
        bool bLast = true;
        // dContents counts earlier copies of the same unit in this row: the first copy stores 0
        // and each later copy adds 1.
        Dictionary<short, int> dContents = new Dictionary<short, int>();
        for (int i = 0; i < listMaterialItem.Count; i++)
        {
            if (!listMaterialItem[i].gameObject.activeSelf)
                continue;
            
            if (listMaterialItem[i] != null)
            {
                listMaterialItem[i].InitItem(this, rtToolTip, _bSetting: bSetting, _rtPopup: rtPopup);
                if (dContents.ContainsKey(listMaterialItem[i].sUnitID))
                    dContents[listMaterialItem[i].sUnitID] += 1;
                else
                    dContents.Add(listMaterialItem[i].sUnitID, 0);
                
                // A copy counts as owned only if more units are held than earlier copies already
                // use. For example, two held and three copies required gives owned, owned,
                // missing.
                if (GC.dictHaveUnitNoTorturing.ContainsKey(listMaterialItem[i].sUnitID))
                    listMaterialItem[i].InitHave(GC.dictHaveUnitNoTorturing[listMaterialItem[i].sUnitID] - dContents[listMaterialItem[i].sUnitID] > 0);
                else
                    listMaterialItem[i].InitHave(false);

                // bLast can only go from true to false, so a single unavailable material makes the
                // whole row impossible.
                if (listMaterialItem[i].bPossible == false && bLast == true)
                    bLast = listMaterialItem[i].bPossible;
            }
        }
        bPossible = itemMain.bPossible && bLast;
        imgSelect.enabled = false;
    }
    public void InitItem(UnitData data, RectTransform rtToolTip, RectTransform rtPopup = null, bool bSetting = false)
    {
        for (int i = 0; i < listMaterialItem.Count; i++)
        {
            listMaterialItem[i].uSelectID = 0;
            listMaterialItem[i].gameObject.SetActive(false);
        }
        bPossible = true;
        sModiUnitID = data.sID;
        itemMain.InitItem(this, data.sID, rtToolTip , true , !BData.listUnlockModiMonster.Contains(data), bSetting, rtPopup, true);
        gameObject.SetActive(true);
        
        foreach(KeyValuePair<short, int> k in data.dictRecipe)
        {
            CC.UnitData d = BData.GetUnit(k.Key);
            // Materials that have their own recipe are checked against the modified-monster unlock
            // list; plain monsters are checked against the normal monster unlock list.
            bool bLock = d.listRecipe.Count > 0 ? !BData.listUnlockModiMonster.Contains(d) : !BData.listUnlockMonster.Contains(d);
            
            for(int j = 0; j < k.Value; j++)
            {
                bool bHave = false;
                // j counts copies from 0. With two held and three needed, the third copy (j = 2)
                // gives 2 - 2 = 0, so it is not owned and bPossible is cleared.
                if (GC.dictHaveUnitNoTorturing.ContainsKey(k.Key))
                    bHave = GC.dictHaveUnitNoTorturing[k.Key] - j > 0;

                // Each material's InitItem activates it, so the next NextItem call skips that slot
                // and takes another hidden one.
                NextItem.InitItem(this , d.sID, rtToolTip, bHave, bLock, bSetting, rtPopup);

                if(bPossible && bHave == false)
                    bPossible = false;
            }
        }
        imgSelect.enabled = false;
    }

    public ScrollItemMonsterSpecialModiItem NextItem
    {
        get
        {
            // Reuses the first hidden material slot. Only when every slot is active is a new one
            // cloned from the first slot under the same parent, so listMaterialItem must not be
            // empty.
            for (int i = 0; i < listMaterialItem.Count; i++)
            {
                if (!listMaterialItem[i].gameObject.activeSelf)
                {
                    return listMaterialItem[i];
                }
            }
            // 새로 만든다.
            GameObject goNew = GameObject.Instantiate(listMaterialItem[0].gameObject);
            goNew.transform.parent = listMaterialItem[0].transform.parent;

            goNew.transform.localScale = new Vector2(1.0f, 1.0f);
            goNew.transform.localPosition = new Vector2(0f, 0f);
            goNew.transform.localRotation = Quaternion.Euler(Vector2.zero);

            ScrollItemMonsterSpecialModiItem sc = goNew.GetComponent<ScrollItemMonsterSpecialModiItem>();
            listMaterialItem.Add(sc);
            return sc;
        }
    }

    public void OnClick()
    {
        if (pageDefence.obj == null)
            return;
        for (int i = 0; i < pageDefence.obj.listSpecialMonsterModiList.Count; i++)
            pageDefence.obj.listSpecialMonsterModiList[i].imgSelect.enabled = false;
        imgSelect.enabled = true;
        bool bTargetPossible = bPossible;
        if(itemMain.bLock == true)
            bTargetPossible = false;
        // A locked main unit, or gold below the eMonModi store price, makes the row not
        // purchasable even when every material is available.
        if((long)GC.nRefGold < GC.GetStorePrice(ActionStoreKey.eMonModi))
            bTargetPossible = false;

        if (bTargetPossible)
            pageDefence.obj.SetSelectItem(ItemType.eUnit, GC.GetNewPlayerMonsterData(sModiUnitID));
        else
            pageDefence.obj.SetSelectItem(ItemType.eUnit, GC.GetNewPlayerMonsterData(sModiUnitID), true);

        pageDefence.obj.btnSpecialMonsterModiSelect.interactable= bTargetPossible;
        UIMgr.PlaySoundOneShot("click");
    }
}
