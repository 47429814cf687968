/*
 * Builds a read-only popup that summarizes the current run: resources, progression levels, active
 * powers, rebirth store abilities, read books and every ban list. Awake fills in the fixed
 * localized labels, decides whether the world block is shown, scrolls the content back to the top
 * and hides the tab labels. Start, which Unity runs after Awake, fills in the live values. It
 * builds each section's text and then resizes that section's RectTransform from the text's
 * preferred size, so the scroll content stacks the sections correctly. The tab handlers jump the
 * shared content rect to a section title and highlight the chosen tab. Update closes the popup on
 * Escape only while it is the focused page.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CC;
using System.Collections.Generic;

/// <summary>
/// 전투 정보를 출력합니다
/// </summary>
public class PopupBattleInfo : UIPage
{
    /// <summary>
    /// 팝업 타이틀 출력용 텍스트
    /// </summary>
    public Text textPopupTitle;
    /// <summary>
    /// 정보 스크롤뷰
    /// </summary>
    public ScrollRect srTotal;
    /// <summary>
    /// 툴팁용 좌표
    /// </summary>
    public RectTransform rtTooltipTop;

    /// <summary>
    /// MW의 체력
    /// </summary>
    public Text textMWHP;

    /// <summary>
    /// 사용 금화
    /// </summary>
    public Text textGold;
    /// <summary>
    /// 소울량
    /// </summary>
    public Text textSoul;

    /// <summary>
    /// 플레이어 정복가 레벨
    /// </summary>
    [Header("Player Conqueror")]
    public Text textPlayerConqueror;

    /// <summary>
    /// 광기 영역
    /// </summary>
    [Header("Beyond")]
    public RectTransform rtBeyondTitle;
    public RectTransform rtBeyond;
    public Text textBeyondTitle;
    public Text textBeyond;

    /// <summary>
    /// 월드 영역
    /// </summary>
    [Header("World")]
    public GameObject goWorld;
    public Text textWorldName;
    public Text textWorldDesc;

    /// <summary>
    /// 플레이어 레벨 영역
    /// </summary>
    [Header("Player Rebirth")]
    public Text textPlayerRebirth;

    /// <summary>
    /// 마왕 레벨 영역 
    /// </summary>
    [Header("Mawang Rebirth")]
    public Text textMWRebirth;
    public Image imgMWSym;
    public List<PowerElt> listMWPowerItem;
    public List<Text> listMWPowerDesc;

    /// <summary>
    /// 재탄생 특성 영역
    /// </summary>
    [Header("Rebirth Ability")]
    public RectTransform rtRebirthAbilityTitle;
    public RectTransform rtRebirthAbility;
    public Text textRebirthAbilityTitle;
    public Text textRebirthAbility;
    public List<ScrollItemRebirthStore> listRebirthAbility;

    /// <summary>
    /// 지식 영역
    /// </summary>
    [Header("Book")]
    public RectTransform rtBookTitle;
    public RectTransform rtBook;
    public Text textBookTitle;
    public Text textBookDesc;

    /// <summary>
    /// 유닛 밴 영역
    /// </summary>
    [Header("UnitBan")]
    public RectTransform rtUnitBanTitle;
    public RectTransform rtUnitBan;
    public Text textUnitBanTitle;
    public Text textUnitBanDesc;

    /// <summary>
    /// 방 밴 영역
    /// </summary>
    [Header("RoomBan")]
    public RectTransform rtRoomBan;
    public Text textRoomBanTitle;
    public Text textRoomBanDesc;

    /// <summary>
    /// 유물 밴 영역
    /// </summary>
    [Header("RelicBan")]
    public RectTransform rtRelicBan;
    public Text textRelicBanTitle;
    public Text textRelicBanDesc;

    /// <summary>
    /// 장비 밴 영역
    /// </summary>
    [Header("EquipmentBan")]
    public RectTransform rtEquipmentBan;
    public Text textEquipmentBanTitle;
    public Text textEquipmentBanDesc;

    /// <summary>
    /// 스킬 밴 영역
    /// </summary>
    [Header("SkillBan")]
    public RectTransform rtSkillBan;
    public Text textSkillBanTitle;
    public Text textSkillBanDesc;

    /// <summary>
    /// 이벤트 밴 영역
    /// </summary>
    [Header("EventBan")]
    public RectTransform rtEventBan;
    public Text textEventBanTitle;
    public Text textEventBanDesc;

    /// <summary>
    /// Tap 영역
    /// </summary>
    [Header("Tap")]
    public Text textTapRebirth;
    public Text textTapBook;
    public Text textTapBan;
    public Text textTapBeyond;

    public Image imgTapRebirth;
    public Image imgTapBook;
    public Image imgTapBan;
    public Image imgTapBeyond;
    public GameObject goTapBeyond;

    /// <summary>
    /// Hands out rebirth-ability rows from a pool that treats a row as free while its GameObject is
    /// inactive. It returns the first free row in list order. Only when none is free does it clone
    /// a new row and add it to the list. Because entry 0 is the clone template, the serialized list
    /// must hold at least one row.
    /// </summary>
    public ScrollItemRebirthStore nextRebirthAbility
    {
        get
        {
            for (int i = 0; i < listRebirthAbility.Count; i++)
            {
                if (!listRebirthAbility[i].gameObject.activeSelf)
                {
                    return listRebirthAbility[i];
                }
            }
            // Passing false to SetParent keeps the clone's local values under the template's
            // parent. Scale and local position are then copied from the template, so the new row
            // starts out laid out like the existing rows.
            var obj = Instantiate(listRebirthAbility[0].gameObject);
            obj.transform.SetParent(listRebirthAbility[0].transform.parent, false);
            obj.transform.localScale = Vector2.one;
            obj.transform.localPosition = listRebirthAbility[0].transform.localPosition;

            var item = obj.GetComponent<ScrollItemRebirthStore>();
            listRebirthAbility.Add(item);
            return item;
        }
    }

    public RectTransform rtContent;
    protected override void Awake()
    {
        base.Awake();

        //텍스트 세팅
        int stage = 20;

        // The day threshold is 20, or 200 in eRush mode. The world block appears only when
        // nDifficult is above 0, nRefDay has reached the threshold and a world is set. For
        // example, an eRush run on day 150 keeps the block hidden.
        if (GC.current.eBattleMode == BattleMode.eRush)
        {
            stage = 200;
        }

        if (GC.nDifficult > 0 && GC.nRefDay >= stage && GC.current.eNowWorld != WorldKey.eNone)
        {
            goWorld.SetActive(true);
            textWorldName.text = BData.GetWorld(GC.current.eNowWorld).strName;
            textWorldDesc.text = GC.GetWorldDesc(GC.current.eNowWorld);
        }
        else
        {
            goWorld.SetActive(false);
        }

        textPopupTitle.text = BData.GetStrings("ui_battleinfo");

        textRebirthAbilityTitle.text = BData.GetStrings("ui_rebirth_ability");
        textBookTitle.text = BData.GetStrings("UI0370");

        // Each ban section title is a shared prefix string and a category string joined by a
        // single space.
        textUnitBanTitle.text = BData.GetStrings("UI0321") + " " + BData.GetStrings("UI0012");
        textRoomBanTitle.text = BData.GetStrings("UI0321") + " " + BData.GetStrings("UI0065");
        textRelicBanTitle.text = BData.GetStrings("UI0321") + " " + BData.GetStrings("UI0010");
        textEquipmentBanTitle.text = BData.GetStrings("UI0321") + " " + BData.GetStrings("UI0156");
        textSkillBanTitle.text = BData.GetStrings("UI0321") + " " + BData.GetStrings("UI0001");
        textEventBanTitle.text = BData.GetStrings("UI0321") + " " + BData.GetStrings("UI0113");

        textTapRebirth.text = BData.GetStrings("UI0213");
        textTapBook.text = BData.GetStrings("UI0370");
        textTapBan.text = BData.GetStrings("UI0321");

        textBeyondTitle.text = BData.GetStrings("ui_beyond_ts");
        textTapBeyond.text = BData.GetStrings("ui_beyond");

        //개별 세팅시 제일 위치로 조정
        rtContent.anchoredPosition = new Vector2(rtContent.anchoredPosition.x, 0);

        // The tab labels are given their text above but start hidden here. Start does not turn
        // them back on.
        textTapRebirth.gameObject.SetActive(false);
        textTapBook.gameObject.SetActive(false);
        textTapBan.gameObject.SetActive(false);
        textTapBeyond.gameObject.SetActive(false);
    }
    protected override void Start()
    {
        base.Start();
        // "N0" prints the number with group separators and no decimals, so 12345 becomes "12,345"
        // in cultures that group with commas.
        textGold.text = GC.nRefGold.ToString("N0");
        textSoul.text = GC.uRefSoul.ToString("N0") + "/" + GC.nDungeonMaxSoul.ToString("N0");
        // Live HP from the battle unit is used only in the battle UI when both the page object and
        // its unit exist. In every other case the stored HP and the calculated maximum are shown.
        if (pageDefence.obj != null && GC.eDungeonUIType == UIActionType.eBattle && pageDefence.obj.MWUnit != null)
        {
            textMWHP.text = pageDefence.obj.MWUnit.fCurrentHP.ToString("N0") + "/" + pageDefence.obj.MWUnit.fFixMaxHP.ToString("N0");
        }
        else
        {
            textMWHP.text = GC.current.dMWHP.ToString("N0") + "/" + GC.statMW.fCalcHP.ToString("N0");
        }

        // Each of these widths depends on preferredWidth, so it must run after the text is
        // assigned above. The extra 32 units give room around the text.
        textGold.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textGold.preferredWidth + 32);
        textSoul.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textSoul.preferredWidth + 32);
        textMWHP.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textMWHP.preferredWidth + 32);


        //Player Conqueror 정보 출력
        int nConqurorLv = GC.nConquerorLv;
        // The progress ratio is capped at 1, so surplus experience still shows as 100%. "P0"
        // prints a whole percent: 450 of 1000 gives 0.45, which shows as "45%".
        double dRate = GC.uConquerorExp / (double)GC.CalcNeedExpConqureror(nConqurorLv);
        dRate = dRate > 1 ? 1 : dRate;
        textPlayerConqueror.text = BData.GetStrings("ui_conqueror") + " Lv." + nConqurorLv.ToString("N0") + "(" + dRate.ToString("P0") + ")";

        //플레이어 전생 정보 출력
        float pFloat = GC.nUserRebirthExp / (float)GC.CalcNeedExpUserRebirth(GC.nUserRebirthLv);
        pFloat = pFloat > 1 ? 1 : pFloat;
        textPlayerRebirth.text = BData.GetStrings("UI0019") + " Lv." + (GC.nUserRebirthLv + 1).ToString("N0") + " (" + pFloat.ToString("P0") + ")";

        //마왕 전생 정보 출력
        UnitData data = BData.GetUnit(GC.current.dataMW.sID);
        // Uses the same clamped-ratio and +1 level display as the player rebirth line, but takes
        // its values from dataRebirth.
        int nMWRLv = GC.dataRebirth.nRebirthLv;

        imgMWSym.sprite = data.imgSymbol;
        float rate = GC.dataRebirth.nExp / (float)GC.CalcNeedExpMawangRebirth(nMWRLv);
        rate = rate > 1 ? 1 : rate;
        textMWRebirth.text = BData.GetStrings(data.strName) + " Lv." + (nMWRLv + 1).ToString("N0") + " (" + rate.ToString("P0") + ")";

        List<PowerKey> listMWPowerKey = new List<PowerKey>();
        listMWPowerKey.AddRange(BData.GetMawang(GC.current.eMawang).listPower);

        // Power keys index listMWPowerItem and listMWPowerDesc by the same i, so both serialized
        // lists need at least as many entries as this mawang has powers. A power counts as locked
        // while nMWRLv is below its nMinLevel. In its description, " ~ " is replaced by a line
        // break.
        for (int i = 0; i < listMWPowerKey.Count; i++)
        {
            listMWPowerItem[i].InitView(listMWPowerKey[i], nMWRLv < BData.GetPower(listMWPowerKey[i]).nMinLevel, true);
            listMWPowerDesc[i].text = GC.GetPowerDesc(listMWPowerKey[i], pageDefence.obj != null ? pageDefence.obj.MWUnit.fFixAtk : GC.statMW.fCalcAtk, true).Replace(" ~ ", "\n");
        }


        //Beyond 정보 출력
        string text = string.Empty;
        // When isBeyond is set, each dictBeyondStat entry becomes one bullet line. Its value is
        // formatted as "P" when bPercent is set, otherwise as "N". With the default two decimals,
        // 0.125 prints as "12.50%". The height is the text's preferred height plus 10, or 0 when
        // there are no entries, and the width is borrowed from rtRebirthAbility. Otherwise the
        // block, its title and its tab are all hidden.
        if (GC.dataRebirth.isBeyond)
        {
            foreach (var beyond in GC.dataRebirth.dictBeyondStat)
            {
                text += $"ㆍ{BData.GetBeyondData(beyond.Key).strDesc} <color=orange>+{GC.GetMWBeyondValue(beyond.Key, beyond.Value).ToString(BData.GetBeyondData(beyond.Key).bPercent ? "P" : "N")}</color>\n";
            }

            textBeyond.text = text;

            rtBeyond.sizeDelta = new Vector2(rtRebirthAbility.sizeDelta.x, text.Length == 0 ? 0 : textBeyond.preferredHeight + 10f);
            goTapBeyond.SetActive(true);
        }
        else
        {
            rtBeyond.gameObject.SetActive(false);
            rtBeyondTitle.gameObject.SetActive(false);
            goTapBeyond.SetActive(false);
        }

        //Rebirth Ablitiy 정보 출력
        for (int i = 0; i < listRebirthAbility.Count; i++)
        {
            // Every pooled row is deactivated first, so nextRebirthAbility hands rows out again
            // from the start of the list instead of growing the pool on each Start.
            listRebirthAbility[i].gameObject.SetActive(false);
        }

        text = string.Empty;
        int cnt = 0;
        // Abilities whose factor is 0 or below are skipped. The three repeatable upgrade keys get
        // an extra bracketed label. eWakeMW-subcategory abilities show only their name, and all
        // others append "+factor" in orange. cnt counts the rows used, and the section height is
        // 30 per row, so 4 abilities give a height of 120.
        for (int i = 0; i < BData.listRebirthStoreAbility.Count; i++)
        {
            ValueKey key = BData.listRebirthStoreAbility[i];
            float f = GC.GetRebirthStoreFactor(key);

            if (f <= 0)
            {
                continue;
            }

            string stext = "ㆍ " + GC.GetRebirthStoreName(key);

            if (key == ValueKey.eFacilityUpgradeRepeatable)
            {
                stext += "(" + BData.GetStrings("UI0004") + ")";
            }

            if (key == ValueKey.eFightRoomUpgradeRepeatable)
            {
                stext += "(" + BData.GetStrings("UI0002") + ")";
            }

            if (key == ValueKey.eFunctionRoomUpgradeRepeatable)
            {
                stext += "(" + BData.GetStrings("UI0006") + ")";
            }

            if (BData.GetRebirthStore(key).eSubCategory == RebirthStoreCategory.eWakeMW)
            {
                stext += "\n";
            }
            else
            {
                stext += " <color=orange>+" + f + "</color>\n";
            }

            nextRebirthAbility.InitSimple(BData.GetRebirthStore(key), stext);
            cnt++;
        }

        rtRebirthAbility.sizeDelta = new Vector2(rtRebirthAbility.sizeDelta.x, (cnt == 0 ? 0 : 30 * cnt));

        //Book 정보 출력
        text = string.Empty;
        // Only books that isBookRead accepts are listed. Each gets an orange name in angle
        // brackets, then its description and a blank line. The height follows preferredHeight, or
        // 0 when nothing was read.
        List<PlayerBookData> listPlayerBook = new List<PlayerBookData>(GC.current.dictBook.Values);

        for (int i = 0; i < listPlayerBook.Count; i++)
        {
            if (!GC.isBookRead(listPlayerBook[i].eKey))
            {
                continue;
            }
            text += "<color=orange><" + GC.GetBookName(listPlayerBook[i].eKey, false) + "></color>\n" + GC.GetBookDesc(listPlayerBook[i].eKey) + "\n\n";
        }

        textBookDesc.text = text;
        rtBook.sizeDelta = new Vector2(rtBook.sizeDelta.x, text.Length == 0 ? 0 : textBookDesc.preferredHeight);

        //UnitBan 정보 출력
        text = string.Empty;
        // Two source lists are merged. List.Remove then drops only the first eEnt entry, so a
        // second copy would still be listed. Names are joined with ", ", with none after the last
        // one.
        List<short> listBanUnit = new List<short>();
        listBanUnit.AddRange(GC.current.listBanMonster);
        listBanUnit.AddRange(GC.current.listBanUnlockMonster);
        listBanUnit.Remove((short)UnitKey.eEnt);
        for (int i = 0; i < listBanUnit.Count; i++)
        {
            text += BData.GetUnit(listBanUnit[i]).strName;
            if (i != listBanUnit.Count - 1)
            {
                text += ", ";
            }
        }

        textUnitBanDesc.text = text.Length > 0 ? "<color=orange>" + text + "</color>\n\n" : string.Empty;
        rtUnitBan.sizeDelta = new Vector2(rtUnitBan.sizeDelta.x, text.Length == 0 ? 0 : textUnitBanDesc.preferredHeight);

        //RoomBan 정보 출력
        text = string.Empty;
        List<RoomKey> listBanRoom = new List<RoomKey>();
        listBanRoom.AddRange(GC.current.listBanRoom);
        listBanRoom.AddRange(GC.current.listBanUnlockRoom);

        for (int i = 0; i < listBanRoom.Count; i++)
        {
            text += BData.GetRoom(listBanRoom[i]).strName;
            if (i != listBanRoom.Count - 1)
            {
                text += ", ";
            }
        }
        // Unlike the unit section, the room section first sizes the text rect to its preferred
        // height. The outer rect then gets a base of 60 when empty or 80 when filled, plus that
        // height: 80 + 40 gives 120. Its width comes from rtUnitBan.
        textRoomBanDesc.text = text.Length > 0 ? "<color=orange>" + text + "</color>\n\n" : string.Empty;
        textRoomBanDesc.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, textRoomBanDesc.preferredHeight);
        rtRoomBan.sizeDelta = new Vector2(rtUnitBan.sizeDelta.x, (text.Length == 0 ? 60 : 80) + textRoomBanDesc.rectTransform.sizeDelta.y);

        //RelicBan 정보 출력
        text = string.Empty;
        List<RelicKey> listBanRelic = new List<RelicKey>();
        listBanRelic.AddRange(GC.current.listBanRelic);
        listBanRelic.AddRange(GC.current.listBanUnlockRelic);

        for (int i = 0; i < listBanRelic.Count; i++)
        {
            text += BData.GetRelic(listBanRelic[i]).strName;
            if (i != listBanRelic.Count - 1)
            {
                text += ", ";
            }
        }
        // Follows the room-ban layout: a base of 60 or 80 plus the text height.
        textRelicBanDesc.text = text.Length > 0 ? "<color=orange>" + text + "</color>\n\n" : string.Empty;
        textRelicBanDesc.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, textRelicBanDesc.preferredHeight);
        rtRelicBan.sizeDelta = new Vector2(rtRelicBan.sizeDelta.x, (text.Length == 0 ? 60 : 80) + textRelicBanDesc.rectTransform.sizeDelta.y);

        //EquipmentBan 정보 출력
        text = string.Empty;
        List<short> listBanEquip = new List<short>();
        // Only listBanUnlockEquip is read here, while the other ban sections merge two source
        // lists.
        listBanEquip.AddRange(GC.current.listBanUnlockEquip);

        for (int i = 0; i < listBanEquip.Count; i++)
        {
            text += BData.GetEquipment(listBanEquip[i]).strName;
            if (i != listBanEquip.Count - 1)
            {
                text += ", ";
            }
        }
        textEquipmentBanDesc.text = text.Length > 0 ? "<color=orange>" + text + "</color>\n\n" : string.Empty;
        textEquipmentBanDesc.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, textEquipmentBanDesc.preferredHeight);
        rtEquipmentBan.sizeDelta = new Vector2(rtRelicBan.sizeDelta.x, (text.Length == 0 ? 60 : 80) + textEquipmentBanDesc.rectTransform.sizeDelta.y);

        //SkillBan 정보 출력
        text = string.Empty;
        List<SkillKey> listBanSkill = new List<SkillKey>();
        listBanSkill.AddRange(GC.current.listBanUnlockSkill);
        listBanSkill.AddRange(GC.current.listBanSkill);

        for (int i = 0; i < listBanSkill.Count; i++)
        {
            text += BData.GetSkill(listBanSkill[i]).strName;
            if (i != listBanSkill.Count - 1)
            {
                text += ", ";
            }
        }
        textSkillBanDesc.text = text.Length > 0 ? "<color=orange>" + text + "</color>\n\n" : string.Empty;
        textSkillBanDesc.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, textSkillBanDesc.preferredHeight);
        // The skill and event sections use a base of 100 instead of 80 when they have entries. The
        // empty case stays at 60.
        rtSkillBan.sizeDelta = new Vector2(rtRelicBan.sizeDelta.x, (text.Length == 0 ? 60 : 100) + textSkillBanDesc.rectTransform.sizeDelta.y);

        //EventBan 정보 출력
        text = string.Empty;
        List<EventKey> listBanEvent = new List<EventKey>();
        listBanEvent.AddRange(GC.current.listBanEvent);
        listBanEvent.AddRange(GC.current.listBanUnlockEvent);

        for (int i = 0; i < listBanEvent.Count; i++)
        {
            text += BData.GetEvent(listBanEvent[i]).strName;
            if (i != listBanEvent.Count - 1)
            {
                text += ", ";
            }
        }
        textEventBanDesc.text = text.Length > 0 ? "<color=orange>" + text + "</color>\n\n" : string.Empty;
        textEventBanDesc.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, textEventBanDesc.preferredHeight);
        rtEventBan.sizeDelta = new Vector2(rtRelicBan.sizeDelta.x, (text.Length == 0 ? 60 : 100) + textEventBanDesc.rectTransform.sizeDelta.y);
    }
    protected override void Update()
    {

        base.Update();

        // The focus check stops Escape from closing this popup while another page sits above it.
        if (Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this)
        {
            OnClose();
        }
    }
    /// <summary>
    /// 팝업창을 닫습니다
    /// </summary>
    public void OnClose()
    {
        // RemoveTop takes away the topmost UI page. From Update this is this popup, since the call
        // happens only while it is focused.
        UIMgr.RemoveTop();
    }

    public void OnScrollRebirth()
    {
        // Stopping inertia first keeps leftover scroll velocity from moving the content after the
        // jump. Each tab handler then whitens its own tab, greys the other three to 0.5 and sets
        // the content y to the absolute title y minus 35. A title at y -420 gives a content y of
        // 385, leaving the title 35 units below the top.
        srTotal.StopMovement();

        imgTapRebirth.color = Color.white;
        UIMgr.PlaySoundOneShot("click", 0.15f);
        imgTapBeyond.color = imgTapBan.color = imgTapBook.color = new Color(0.5f, 0.5f, 0.5f);
        rtContent.anchoredPosition = new Vector2(rtContent.anchoredPosition.x, Mathf.Abs(rtRebirthAbilityTitle.anchoredPosition.y) - 35f);
    }

    public void OnScrollBook()
    {
        srTotal.StopMovement();

        UIMgr.PlaySoundOneShot("click", 0.15f);
        imgTapBook.color = Color.white;
        imgTapBeyond.color = imgTapBan.color = imgTapRebirth.color = new Color(0.5f, 0.5f, 0.5f);
        rtContent.anchoredPosition = new Vector2(rtContent.anchoredPosition.x, Mathf.Abs(rtBookTitle.anchoredPosition.y) - 35f);
    }

    public void OnScrollBan()
    {
        srTotal.StopMovement();

        UIMgr.PlaySoundOneShot("click", 0.15f);
        imgTapBan.color = Color.white;
        imgTapBeyond.color = imgTapBook.color = imgTapRebirth.color = new Color(0.5f, 0.5f, 0.5f);
        rtContent.anchoredPosition = new Vector2(rtContent.anchoredPosition.x, Mathf.Abs(rtUnitBanTitle.anchoredPosition.y) - 35f);
    }
    public void OnScrollBeyond()
    {
        srTotal.StopMovement();

        UIMgr.PlaySoundOneShot("click", 0.15f);
        imgTapBeyond.color = Color.white;
        imgTapBan.color = imgTapBook.color = imgTapRebirth.color = new Color(0.5f, 0.5f, 0.5f);
        rtContent.anchoredPosition = new Vector2(rtContent.anchoredPosition.x, Mathf.Abs(rtBeyondTitle.anchoredPosition.y) - 35f);
    }

    public void ShowPowerTooltip(PowerElt item)
    {
        // A null item is ignored. Otherwise the power's description is shown as a tooltip placed
        // from the item's RectTransform and rtTooltipTop.
        if (item == null)
        {
            return;
        }

        GC.SetTooltip(BData.GetPower(item.eID).strDesc, item.gameObject.transform as RectTransform, rtTooltipTop);
    }
}
