/*
 * Shows a tabbed encyclopedia page in which the field nowKind picks which BData catalog is listed.
 * Tab clicks set nowKind and call SettingList, which highlights the matching button and tab,
 * switches between the normal grid and the world grid, and calls one Set* method. Each Set* method
 * hides all pooled entries through ResetList, orders its data, and fills entries from the
 * GetDicItem or nextWorld pools. The Show*Detail methods open a shared detail card with a tooltip
 * and record the selected unit, whose ID and toggle flags the prisoner, equipment and skin buttons
 * then read until CloseDetail clears them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using CC;

/// <summary>
/// Extends UIPage, and each of Awake, Start and Update calls its base version before doing this
/// page's own work.
/// </summary>
public class PopupDic : UIPage
{
    /// <summary>
    /// Set in Awake to the latest instance, giving other code static access to the page.
    /// </summary>
    public static PopupDic obj;

    /// <summary>
    /// Pool of list entries; element 0 also serves as the template that GetDicItem clones, so the
    /// list must hold at least one entry.
    /// </summary>
    public List<DicItem> listDicItem;
    public GameObject bgDetail;
    public ScrollItemCard cardItem;
    public ScrollItemHeroUpgrade itemHeroUpgrade;
    public RectTransform rectTranitems;

    /// <summary>
    /// btList and goTabs are parallel: index i is the button and panel for one kind, in the order
    /// of the switch in SettingList (monster 0 through hero upgrade 8), and goTabs needs at least
    /// as many entries as btList.
    /// </summary>
    public List<Button> btList;
    public List<GameObject> goTabs;

    public Color ColorkindButtonOn;
    public Color ColorkindButtonOff;
    public DicKinds nowKind;

    public Tooltip tooltip;

    public Text textTitle;
    public Text textCateMonster;
    public Text textCateHero;
    public Text textCateRelic;
    public Text textCateRoom;
    public Text textCateEquip;
    public Text textCateFallenHero;
    public Text textCateWorld;
    public Text textCateRoomComponent;
    public Text textHeroUpgrade;

    public Button btnMonEqupment;
    public Button btnPrisoner;
    public Button btnSkin;
    public GameObject goNormalDic;
    public GameObject goNormalScrollPick;
    public GameObject goWorldDic;
    public GameObject goWorldScrollPick;
    public List<ScrollItemWorld> listWorld;

    /// <summary>
    /// Toggle states for the open detail card; sSelectUnitID 0 means no unit is selected, which
    /// makes ShowPrionser, ShowMonsterEquipment and ChangeFallenHeroSkin return early.
    /// </summary>
    bool bSelectMonsterEquipment = false;
    bool bSelectPrisoner = false;
    bool bSelectFallenHeroSkin = false;
    short sSelectUnitID = 0;

    /// <summary>
    /// Returns the first hidden world entry for reuse, otherwise clones listWorld[0] under the same
    /// parent, appends it and returns it. Because a hidden entry is picked by activeSelf alone, the
    /// caller must make it active, or the next call hands back the same entry. A clone is only made
    /// when every entry, including element 0, is active, so the clone starts active too.
    /// </summary>
    public ScrollItemWorld nextWorld {
        get {
            for(int i = 0; i < listWorld.Count; ++i)
            {
                if( ! listWorld[i].gameObject.activeSelf)
                {
                    return listWorld[i];
                }
            }
            GameObject go = Instantiate(listWorld[0].gameObject);
            RectTransform rvt = go.transform as RectTransform;
            go.transform.SetParent(listWorld[0].transform.parent, false);
            go.transform.localScale = Vector2.one;
            go.transform.localPosition = listWorld[0].transform.localPosition;
            ScrollItemWorld si = go.GetComponent<ScrollItemWorld>();
            listWorld.Add(si);
            return si;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Publishes this instance through obj during Awake, before Start builds the list.
        obj = this;
    }

    protected override void Start()
    {
        base.Start();

        // ResetAll runs before the labels are filled, so the first list is built for whatever
        // nowKind holds as set on the component.
        ResetAll();

        textCateMonster.text = BData.GetStrings("UI0012");
        textCateHero.text = BData.GetStrings("UI0103");
        textCateRelic.text = BData.GetStrings("UI0010");
        textCateRoom.text = BData.GetStrings("UI0071");
        textCateEquip.text = BData.GetStrings("UI0156");
        textTitle.text = BData.GetStrings("UI0118");
        textCateFallenHero.text = BData.GetStrings("ui_fallen_hero");
        textCateWorld.text = BData.GetStrings("ui_world");
        textCateRoomComponent.text = BData.GetStrings("ui_room_component");
        textHeroUpgrade.text = BData.GetStrings("UI0305");
    }

    protected override void Update()
    {
        base.Update();
        // Escape closes the page only while UIMgr reports it as the focused page, so the key does
        // nothing here while another page has focus.
        if(Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this)
        {
            OnClose();
        }
    }

    /// <summary>
    /// Closes the detail card without the cancel sound, hides every pooled entry, then rebuilds the
    /// list for nowKind with the scroll reset to the top.
    /// </summary>
    public void ResetAll()
    {
        CloseDetail(false);
        ResetList();
        SettingList();
    }

    /// <summary>
    /// bRefreshPos true moves the item container back to the origin; ChangeFallenHeroSkin passes
    /// false to rebuild in place.
    /// </summary>
    void SettingList(bool bRefreshPos = true)
    {
        if(bRefreshPos)
        {
            rectTranitems.localPosition = Vector3.zero;
        }

        // Every button's alpha drops to 0 and every tab hides, then the case below raises only the
        // current kind's button to alpha 1, keeping its RGB.
        for (int i = 0; i < btList.Count; i++)
        {
            btList[i].image.color = new Color(btList[i].image.color.r, btList[i].image.color.g, btList[i].image.color.b, 0f);
            goTabs[i].SetActive(false);
        }

        // The world kind uses its own grid and scroll picker; every other kind shares the normal
        // ones.
        if(nowKind == DicKinds.eWorld)
        {
            goNormalDic.SetActive(false);
            goWorldDic.SetActive(true);
            goNormalScrollPick.gameObject.SetActive(false);
            goWorldScrollPick.gameObject.SetActive(true);
        }
        else
        {
            goWorldDic.SetActive(false);
            goNormalDic.SetActive(true);
            goNormalScrollPick.gameObject.SetActive(true);
            goWorldScrollPick.gameObject.SetActive(false);
        }

        switch (nowKind)
        {
            case DicKinds.eMonster:
                {
                    btList[0].image.color = new Color(btList[0].image.color.r, btList[0].image.color.g, btList[0].image.color.b, 1f);
                    goTabs[0].SetActive(true);
                    SetMonster();
                }
                break;
            case DicKinds.eHero:
                {
                    btList[1].image.color = new Color(btList[1].image.color.r, btList[1].image.color.g, btList[1].image.color.b, 1f);
                    goTabs[1].SetActive(true);
                    SetHero();
                }
                break;
            case DicKinds.eRelic:
                {
                    btList[2].image.color = new Color(btList[2].image.color.r, btList[2].image.color.g, btList[2].image.color.b, 1f);
                    goTabs[2].SetActive(true);
                    SetRelic();
                }
                break;
            case DicKinds.eRoom:
                {
                    btList[3].image.color = new Color(btList[3].image.color.r, btList[3].image.color.g, btList[3].image.color.b, 1f);
                    goTabs[3].SetActive(true);
                    SetRoom();
                }
                break;
            case DicKinds.eEquipment:
                {
                    btList[4].image.color = new Color(btList[4].image.color.r, btList[4].image.color.g, btList[4].image.color.b, 1f);
                    goTabs[4].SetActive(true);
                    SetEquipment();
                }
                break;
            case DicKinds.eFallenHero:
                {
                    btList[5].image.color = new Color(btList[5].image.color.r, btList[5].image.color.g, btList[5].image.color.b, 1f);
                    goTabs[5].SetActive(true);
                    SetFallenHero();
                }
                break;
            case DicKinds.eWorld:
                {
                    btList[6].image.color = new Color(btList[6].image.color.r, btList[6].image.color.g, btList[6].image.color.b, 1f);
                    goTabs[6].SetActive(true);
                    SetWorld();
                }
                break;
            case DicKinds.eRoomComponent:
                {
                    btList[7].image.color = new Color(btList[7].image.color.r, btList[7].image.color.g, btList[7].image.color.b, 1f);
                    goTabs[7].SetActive(true);
                    SetRoomComponent();
                }
                break;
            case DicKinds.eHeroUpgrade:
                {
                    btList[8].image.color = new Color(btList[8].image.color.r, btList[8].image.color.g, btList[8].image.color.b, 1f);
                    goTabs[8].SetActive(true);
                    SetHeroUpgrade();
                }
                break;
            // A kind with no case leaves all buttons dimmed and the pooled entries as they were.
            default:
                break;
        }
    }
    /// <summary>
    /// Orders cards by eKey, then by nBonus ascending, so cards sharing a key sit together from
    /// lowest bonus up; cards with nSeason below 1 are left out.
    /// </summary>
    public void SetHeroUpgrade()
    {
        ResetList();

        List<CC.HeroUpgradeCardData> listEquips = new List<CC.HeroUpgradeCardData>(BData.dictHeroUpgrade.Values);
        listEquips.Sort(delegate (CC.HeroUpgradeCardData x, CC.HeroUpgradeCardData y)
        {
            int n=x.eKey.CompareTo(y.eKey);
            if(n!=0)return n;
            return x.nBonus.CompareTo(y.nBonus);
        });

        for (int i = 0; i < listEquips.Count; i++)
        {
            if (listEquips[i].nSeason < 1)
                continue;

            DicItem d = GetDicItem();
            d.InitHeroUpgrade(DicKinds.eHeroUpgrade, listEquips[i], true, false);
        }
    }
    public void SetRoomComponent()
    {
        ResetList();

        List<CC.RoomComponentData> listData = new List<CC.RoomComponentData>(BData.dictRoomComponent.Values);
        // The sort key is the text of fMaxValue followed by the eKey name, compared as strings and
        // then reversed into descending order; being text, a value of 10 sorts below 9 because '1'
        // precedes '9', so after Reverse the 9 entries come first.
        listData.Sort(delegate (CC.RoomComponentData x, CC.RoomComponentData y) { return (x.fMaxValue + "" + x.eKey).CompareTo((y.fMaxValue + "" + y.eKey)); });
        listData.Reverse();
        for (int i = 0; i < listData.Count; i++)
        {
            DicItem d = GetDicItem();
            d.InitRoomComponent(DicKinds.eRoomComponent, listData[i], true, false);
        }
    }
    public void SetWorld()
    {
        ResetList();

        // Every world key gets an entry; the second Init argument is false for worlds in
        // dictLogWorld or equal to the current eNowWorld, and true for all others.
        var keys = new List<CC.WorldKey>(BData.dictWorld.Keys);

        for(int i = 0; i < keys.Count; i++)
        {
            nextWorld.Init(keys[i], !(GC.current.dictLogWorld.ContainsKey(keys[i]) || GC.current.eNowWorld == keys[i]));
        }
    }
    public void SetFallenHero()
    {
        ResetList();

        // Keeps only eHeroFallen units, the opposite of the filter in SetMonster, and fills
        // entries through InitMonster with the eMonster kind.
        List<CC.UnitData> listUnit = new List<CC.UnitData>(BData.dictUnit.Values);
        List<CC.UnitData> listMonster = new List<CC.UnitData>();
        for (int i = 0; i < listUnit.Count; i++)
        {
            if (listUnit[i].eUnitType == CC.UnitType.eHeroFallen)
            {
                listMonster.Add(listUnit[i]);
            }
        }

        // Keys are grade text joined to ID text, compared as strings and reversed: grade 3 ID 105
        // gives "3105" and grade 3 ID 12 gives "312"; '0' precedes '2', so "3105" sorts first
        // ascending and last after Reverse.
        listMonster.Sort(delegate (CC.UnitData x, CC.UnitData y)
        {
            return (x.byGrade + "" + x.sID).CompareTo((y.byGrade + "" + y.sID));
        });

        listMonster.Reverse();

        for (int i = 0; i < listMonster.Count; i++)
        {
            if(listMonster[i].bShowDic)
            {
                DicItem d = GetDicItem();
                d.InitMonster(DicKinds.eMonster, listMonster[i], true, false, true);
            }
        }
    }
    public void SetHero()
    {
        ResetList();

        // Sorts BData.listHero itself rather than a copy, so its shared order changes; because
        // Sort always runs before Reverse, each call yields the same descending order for distinct
        // keys.
        List<CC.UnitData> listHero = BData.listHero;
        listHero.Sort(delegate (CC.UnitData x, CC.UnitData y)
        {
            return (x.byGrade + "" + x.sID).CompareTo((y.byGrade + "" + y.sID));
        });

        listHero.Reverse();
        for (int i = 0; i < listHero.Count; i++)
        {
            DicItem d = GetDicItem();
            d.InitHero(DicKinds.eHero, listHero[i], true, false, true);
        }
    }
    public void SetEquipment()
    {
        ResetList();

        // Same grade-then-ID text ordering as SetMonster; only equipment flagged bShowDic gets
        // entries.
        List<CC.EquipmentData> listEquips = new List<CC.EquipmentData>(BData.dictEquipment.Values);
        listEquips.Sort(delegate (CC.EquipmentData x, CC.EquipmentData y)
        {
            return (x.byGrade + "" + x.sID).CompareTo((y.byGrade + "" + y.sID));
        });

        listEquips.Reverse();

        for (int i = 0; i < listEquips.Count; i++)
        {
            if(listEquips[i].bShowDic)
            {
                DicItem d = GetDicItem();
                d.InitEquipment(DicKinds.eEquipment, listEquips[i], true, false);
            }
        }
    }
    public void SetMonster()
    {
        ResetList();

        // 몬스터만 골라서 넣기
        List<CC.UnitData> listUnit = new List<CC.UnitData>(BData.dictUnit.Values);
        List<CC.UnitData> listMonster = new List<CC.UnitData>();
        for (int i = 0; i < listUnit.Count; i++)
        {
            // A unit must be a monster and not an eHeroFallen unit; fallen heroes appear only in
            // SetFallenHero.
            if (listUnit[i].isMonster && listUnit[i].eUnitType != CC.UnitType.eHeroFallen) listMonster.Add(listUnit[i]);
        }

        listMonster.Sort(delegate (CC.UnitData x, CC.UnitData y) 
        {
            return (x.byGrade + "" + x.sID).CompareTo((y.byGrade + "" + y.sID));
        });

        listMonster.Reverse();

        for (int i = 0; i < listMonster.Count; i++)
        {
            if(listMonster[i].bShowDic)
            {
                DicItem d = GetDicItem();
                d.InitMonster(DicKinds.eMonster, listMonster[i], true, false, true);
            }
        }
        
    }
    public void SetRelic()
    {
        ResetList();

        List<CC.RelicData> listRelic = new List<CC.RelicData>(BData.dictRelic.Values);
        // The key joins byGrade to the eKey enum name, so within a grade relics order by name
        // text, descending after Reverse.
        listRelic.Sort(delegate (CC.RelicData x, CC.RelicData y)
        {
            return (x.byGrade + "" + x.eKey).CompareTo((y.byGrade + "" + y.eKey));
        });

        listRelic.Reverse();
        for (int i = 0; i < listRelic.Count; i++)
        {
            if(listRelic[i].bShowDic)
            {
                DicItem d = GetDicItem();
                d.InitRelic(DicKinds.eRelic, listRelic[i], true, false);
            }
        }
    }
    public void SetRoom()
    {
        ResetList();

        List<CC.RoomData> listRoom = new List<CC.RoomData>(BData.dictRoomKind.Values);
        listRoom.Sort(delegate (CC.RoomData x, CC.RoomData y)
        {
            return (x.byGrade + "" + x.eRoomKey).CompareTo((y.byGrade + "" + y.eRoomKey));
        });

        listRoom.Reverse();
        for (int i = 0; i < listRoom.Count; i++)
        {
            // Skips rooms with byGrade 99, rooms typed eNone and rooms not flagged bShowDic;
            // filtering happens after sorting, so it only drops entries and leaves the rest in
            // sorted order.
            if(listRoom[i].byGrade != 99 && listRoom[i].eRoomType != RoomType.eNone && listRoom[i].bShowDic)
            {
                DicItem d = GetDicItem();
                d.InitRoom(DicKinds.eRoom, listRoom[i], true, false);
            }
        }
    }

    /// <summary>
    /// Hides every entry in both pools so GetDicItem and nextWorld reuse them from the start; every
    /// Set* method calls it first, so switching kinds leaves no entries from the previous kind
    /// showing.
    /// </summary>
    void ResetList()
    {
        for (int i = 0; i < listDicItem.Count; i++)
        {
            listDicItem[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < listWorld.Count; ++i)
        {
            listWorld[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reuses the first hidden entry; only when all are active does it clone element 0 under the
    /// same parent at its local position and add the clone to the pool, so the pool grows to the
    /// largest list shown and never shrinks.
    /// </summary>
    DicItem GetDicItem()
    {
        DicItem d = null;
        //비활성화인 상태의 아이템이 있는지 검사
        for (int i = 0; i < listDicItem.Count; i++)
        {
            if (!listDicItem[i].gameObject.activeSelf)
            {
                return listDicItem[i];
            }
        }

        //아이템 개체를 생성
        GameObject go = Instantiate(listDicItem[0].gameObject);
        RectTransform rvt = go.transform as RectTransform;
        rvt.SetParent(listDicItem[0].transform.parent, false);
        rvt.localScale = Vector2.one;
        rvt.localPosition = listDicItem[0].transform.localPosition;

        d = go.GetComponent<DicItem>();
        listDicItem.Add(d);
        return d;
    }

    public void CloseDetail()
    {
        CloseDetail(true);
    }
    /// <summary>
    /// isPlay false lets ResetAll close silently. Clears the selected unit and the prisoner and
    /// equipment toggles; bSelectFallenHeroSkin is not cleared here, and ShowUnitDetail reloads it
    /// from the options.
    /// </summary>
    public void CloseDetail(bool isPlay)
    {
        if(isPlay)
            UIMgr.PlaySoundOneShot("cancel");

        cardItem.gameObject.SetActive(false);
        itemHeroUpgrade.gameObject.SetActive(false);
        cardItem.isClick = false;

        bgDetail.SetActive(false);
        sSelectUnitID = 0;
        bSelectPrisoner = false;
        bSelectMonsterEquipment = false;
        btnSkin.gameObject.SetActive(false);
    }
    /// <summary>
    /// Removes the top page from UIMgr; Update calls this when Escape is pressed.
    /// </summary>
    public void OnClose()
    {
        UIMgr.RemoveTop();
    }
    /// <summary>
    /// The prisoner and equipment buttons are hidden first, then at most one is shown depending on
    /// whether the unit is a hero; the skin button is shown only for eHeroFallen units.
    /// </summary>
    public void ShowUnitDetail(CC.UnitData data)
    {
        btnPrisoner.gameObject.SetActive(false);
        btnMonEqupment.gameObject.SetActive(false);
        btnSkin.gameObject.SetActive(data.eUnitType == UnitType.eHeroFallen);
        bgDetail.SetActive(true);
        cardItem.InitUnitCardForDic(data, 1f, false, true, false, true, bgDetail.transform as RectTransform);
        GC.SetTooltip(cardItem.strTooltip, cardItem.transform as RectTransform, bgDetail.transform as RectTransform);
        cardItem.isClick = false;
        sSelectUnitID = data.sID;
        if (data.isHero)
        {
            // A hero shows the prisoner button when a unit with its ID plus 10000 exists, for
            // example ID 5 looks for 10005; the short cast wraps if sID plus 10000 exceeds 32767.
            btnPrisoner.gameObject.SetActive(BData.dictUnit.ContainsKey((short)(data.sID + 10000)));
        }
        else
        {
            btnMonEqupment.gameObject.SetActive(BData.dictEquipment.ContainsKey(data.sConvertEquip));
        }
        // Visibility and clickability are set separately: a shown button stays unclickable until
        // the matching log or unlock list holds the entry. The skin check subtracts 10000, so
        // fallen hero 10005 needs 5 in listUnlockHeroSkin, the same value ChangeFallenHeroSkin
        // stores.
        btnSkin.interactable = GC.current.listUnlockHeroSkin.Contains((short)(data.sID - 10000));
        bSelectFallenHeroSkin = GC.option.dictFallenHeroSkin.ContainsKey(data.sID);
        btnPrisoner.interactable = GC.current.listLogPrisoner.Contains(data.sID);
        btnMonEqupment.interactable = GC.current.listLogEquipment.Contains(data.sConvertEquip);
    }
    public void ShowRelicDetail(CC.RelicData data)
    {
        btnPrisoner.gameObject.SetActive(false);
        btnMonEqupment.gameObject.SetActive(false);
        bgDetail.SetActive(true);
        cardItem.InitRelicCardForDic(data.eKey, true, bgDetail.transform as RectTransform);
        // Relic tooltips are built from the key in square brackets rather than read back from the
        // card.
        GC.SetTooltip("[RelicKey" + data.eKey + "]", cardItem.transform as RectTransform, bgDetail.transform as RectTransform);
        cardItem.isClick = false;
    }
    public void ShowRoomDetail(CC.RoomData data)
    {
        btnPrisoner.gameObject.SetActive(false);
        btnMonEqupment.gameObject.SetActive(false);
        bgDetail.SetActive(true);
        cardItem.InitRoomCardForDic(data.eRoomKey, 1f, true, bgDetail.transform as RectTransform);
        GC.SetTooltip(cardItem.strTooltip, cardItem.transform as RectTransform, bgDetail.transform as RectTransform);
        cardItem.isClick = false;
    }
    public void ShowEquipmentDetail(CC.EquipmentData data)
    {
        btnPrisoner.gameObject.SetActive(false);
        btnMonEqupment.gameObject.SetActive(false);
        bgDetail.SetActive(true);
        cardItem.InitEquipmentCardForDic(data, 1f, bgDetail.transform as RectTransform);
        GC.SetTooltip(cardItem.strTooltip, cardItem.transform as RectTransform, bgDetail.transform as RectTransform);
        cardItem.isClick = false;
    }

    public void ShowRoomComponent(CC.RoomComponentData data)
    {
        btnPrisoner.gameObject.SetActive(false);
        btnMonEqupment.gameObject.SetActive(false);
        bgDetail.SetActive(true);
        cardItem.InitRoomComponentCardForDic(data, 1f, bgDetail.transform as RectTransform);
        string str = cardItem.strTooltip;
        GC.SetTooltip(str, cardItem.transform as RectTransform, bgDetail.transform as RectTransform);
        cardItem.isClick = false;
    }
    public void ShowHeroUpgrade(CC.HeroUpgradeCardData data)
    {
        btnPrisoner.gameObject.SetActive(false);
        btnMonEqupment.gameObject.SetActive(false);
        bgDetail.SetActive(true);
        // Uses the separate itemHeroUpgrade view instead of cardItem, and sets a tooltip only when
        // the card has a buff icon, built from that buff's strReplace in brackets.
        itemHeroUpgrade.InitHeroUpgradeCardForDic(data.eKey, 1, false, bgDetail.transform as RectTransform);

        if (data.eBuffIcon != BuffKey.eNone)
        {
            GC.SetTooltip("[" + BData.GetBuff(data.eBuffIcon).strReplace + "]", itemHeroUpgrade.transform as RectTransform, bgDetail.transform as RectTransform);
        }
        itemHeroUpgrade.isClick = false;
    }
    /// <summary>
    /// Clicking the tab already shown returns before the sound and the rebuild, so the scroll
    /// position stays; the other OnclickShow methods follow the same pattern.
    /// </summary>
    public void OnclickShowMonsters()
    {
        if(nowKind == DicKinds.eMonster)
        {
            return;
        }
        UIMgr.PlaySoundOneShot("click");
        nowKind = DicKinds.eMonster;
        SettingList();
    }
    public void OnclickShowHeros()
    {
        if (nowKind == DicKinds.eHero)
        {
            return;
        }
        UIMgr.PlaySoundOneShot("click");
        nowKind = DicKinds.eHero;
        SettingList();
    }
    public void OnclickShowRelics()
    {
        if (nowKind == DicKinds.eRelic)
        {
            return;
        }
        UIMgr.PlaySoundOneShot("click");
        nowKind = DicKinds.eRelic;
        SettingList();
    }
    public void OnclickShowRooms()
    {
        if (nowKind == DicKinds.eRoom)
        {
            return;
        }
        UIMgr.PlaySoundOneShot("click");
        nowKind = DicKinds.eRoom;
        SettingList();
    }
    public void OnclickShowEquipments()
    {
        if (nowKind == DicKinds.eEquipment)
        {
            return;
        }
        UIMgr.PlaySoundOneShot("click");
        nowKind = DicKinds.eEquipment;
        SettingList();
    }
    public void OnclickShowFallenHero()
    {
        if (nowKind == DicKinds.eFallenHero)
        {
            return;
        }
        nowKind = DicKinds.eFallenHero;
        UIMgr.PlaySoundOneShot("click");
        SettingList();
    }
    public void OnclickShowWorld()
    {
        if(nowKind == DicKinds.eWorld)
        {
            return;
        }
        UIMgr.PlaySoundOneShot("click");
        nowKind = DicKinds.eWorld;
        SettingList();
    }
    public void OnclickShowRoomComponent()
    {
        if (nowKind == DicKinds.eRoomComponent)
        {
            return;
        }
        UIMgr.PlaySoundOneShot("click");
        nowKind = DicKinds.eRoomComponent;
        SettingList();
    }

    public void OnclickShowHeroUpgrade()
    {
        if (nowKind == DicKinds.eHeroUpgrade)
        {
            return;
        }
        UIMgr.PlaySoundOneShot("click");
        nowKind = DicKinds.eHeroUpgrade;
        SettingList();
    }

    /// <summary>
    /// Toggles the selected hero's card between its prisoner view and its normal unit card; it does
    /// nothing with no selection or a non-hero. The equipment flag is cleared so only this view's
    /// flag can be set.
    /// </summary>
    public void ShowPrionser()
    {
        if(sSelectUnitID == 0)
        {
            return;
        }

        CC.UnitData u = BData.GetUnit(sSelectUnitID);
        if (!u.isHero)
        {
            return;
        }

        bSelectPrisoner = !bSelectPrisoner;

        if(bSelectPrisoner)
        {
            cardItem.InitPrisonerCard(CardCmd.ePlayerPrisonerView, sSelectUnitID, 0, 1f, false);
        }
        else
        {
            cardItem.InitUnitCardForDic(u, 1f, false, true, false, false, null, true);
            GC.SetTooltip(cardItem.strTooltip, cardItem.transform as RectTransform, bgDetail.transform as RectTransform);
        }

        bSelectMonsterEquipment = false;
        UIMgr.PlaySoundOneShot("click");
    }
    /// <summary>
    /// Works like ShowPrionser for monsters: it toggles between the monster card and the card of
    /// its sConvertEquip equipment, then clears the prisoner flag.
    /// </summary>
    public void ShowMonsterEquipment()
    {
        if (sSelectUnitID == 0)
        {
            return;
        }

        CC.UnitData u = BData.GetUnit(sSelectUnitID);
        if(!u.isMonster)
        {
            return;
        }

        bSelectMonsterEquipment = !bSelectMonsterEquipment;

        if (bSelectMonsterEquipment)
        {
            cardItem.InitEquipmentCardForDic(BData.GetEquipment(u.sConvertEquip), 1f, bgDetail.transform as RectTransform);
        }
        else
        {
            cardItem.InitUnitCardForDic(u, 1f, false, true, false, true, bgDetail.transform as RectTransform, true);
        }

        // The tooltip is replaced only when the rebuilt card provides non-empty text.
        if (cardItem.strTooltip.Length > 0)
        {
            GC.SetTooltip(cardItem.strTooltip, cardItem.transform as RectTransform, bgDetail.transform as RectTransform);
        }

        bSelectPrisoner = false;
        UIMgr.PlaySoundOneShot("click");
    }
    /// <summary>
    /// Entries that are not viewable ignore clicks; otherwise a simple tooltip shows the world name
    /// and description, anchored to the clicked entry inside goWorldDic.
    /// </summary>
    public void OnClickWorld(ScrollItemWorld item)
    {
        if(!item.isViewable)
        {
            return;
        }

        string str = GC.GetWorldDesc(item.eKey);
        UIMgr.PlaySoundOneShot("click");

        GC.SetSimpleTooltip(BData.GetWorld(item.eKey).strName, str, item.transform as RectTransform, goWorldDic.transform as RectTransform, false, transform as RectTransform);
    }
    /// <summary>
    /// Flips the skin choice for the selected fallen hero and mirrors it into
    /// GC.option.dictFallenHeroSkin, keyed by unit ID with the ID minus 10000 as the value (10005
    /// maps to 5). The ContainsKey checks keep Add from throwing on a duplicate key and skip a
    /// needless Remove.
    /// </summary>
    public void ChangeFallenHeroSkin()
    {
        if (sSelectUnitID == 0)
        {
            return;
        }

        CC.UnitData u = BData.GetUnit(sSelectUnitID);
        
        bSelectFallenHeroSkin = !bSelectFallenHeroSkin;

        if(bSelectFallenHeroSkin)
        {
            if(!GC.option.dictFallenHeroSkin.ContainsKey(u.sID))
            {
                GC.option.dictFallenHeroSkin.Add(u.sID, (short)(u.sID - 10000));
            }
        }
        else
        {
            if (GC.option.dictFallenHeroSkin.ContainsKey(u.sID))
            {
                GC.option.dictFallenHeroSkin.Remove(u.sID);
            }
        }

        {
            // The card is rebuilt so it reflects the new skin state, and its tooltip is refreshed
            // below if non-empty.
            cardItem.InitUnitCardForDic(u, 1f, false, true, false, true, bgDetail.transform as RectTransform, true);
        }

        if (cardItem.strTooltip.Length > 0)
        {
            GC.SetTooltip(cardItem.strTooltip, cardItem.transform as RectTransform, bgDetail.transform as RectTransform);
        }

        // Rebuilds the current list with bRefreshPos false so the scroll stays where it was.
        SettingList(false);
        UIMgr.PlaySoundOneShot("click");
        // Writes the option data after the dictionary change.
        SaveManager.OptionDataSave();
    }

}
