/*
 * Runs the title page's per-frame animation and builds its character-select and ban-list panels.
 * Update advances a repeating card-click timer, re-checks the attendance bell every two seconds,
 * sways two backgrounds on sine waves and routes Escape, while coroutines fade in the title and
 * slide up the main menu. Character selection goes from OnCharSelect to SelectMW, which picks the
 * skin to show, fills the fifteen rebirth rows and the power icons, and passes the first power to
 * SelectMWPower. Ban lists start in OnBanList, which filters candidates through CheckBanAble,
 * sorts them by grade and hands them to a Refresh method. RefreshEventBan marks items from
 * stateNowBan rather than from its argument, so that field must already match the list being
 * shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CC;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class pageTitle : UIMgr
{
    protected override void Update()
    {
        base.Update();

        // The flag is cleared right after the refresh, so each time it is set the refresh runs
        // exactly once, on the next frame.
        if (bRefreshRebirthFactor)
        {
            GC.RefreshRebirthStoreFactor(true);
            bRefreshRebirthFactor = false;
        }

        // The reset comes before the increment, so a value of 1 stays readable for one whole frame
        // before the cycle starts again. The timer rises at 1.5 per second: at 60 fps it gains
        // 0.025 per frame and reaches 1 after 40 frames, about 0.67 s.
        if (GC.fCardClickTime >= 1f)
        {
            GC.fCardClickTime = 0f;
        }

        GC.fCardClickTime = Mathf.Min(GC.fCardClickTime + Time.unscaledDeltaTime * 1.5f, 1f);

        // The bell check runs only once every two seconds instead of every frame. The bell shows
        // when there are no attendance entries yet, or when there are fewer than 28 and the server
        // time has reached the target attendance time.
        fTime += Time.unscaledDeltaTime;
        if (fTime >= 2f)
        {
            imgAttendBell.gameObject.SetActive(GC.current.listAttend.Count == 0 || (GC.current.listAttend.Count < 28 && GC.dateServerTime >= GC.dateTargetAttendTime));
            fTime= 0f;
        }
        // Sway amplitude is the smaller of 5% of the background width and how far the background
        // overhangs rtBG. For example, widths 2000 and 1920 give min(100, 80) = 80. A background
        // narrower than rtBG gives a negative value, which is clamped to 0 so it does not move.
        moveValue = Mathf.Min(rtBackground.rect.width * 0.05f, rtBackground.rect.width - rtBG.rect.width);
        if (moveValue <= 0)
        {
            moveValue = 0f;
        }

        fBgMoveTime += Time.unscaledDeltaTime * 0.05f;
        // The added moveValue shifts the sine so x runs from 0 to 2 × moveValue (0 to 160 in the
        // example above). The phase grows 0.05 per second and the sine repeats every 2 phase
        // units, so one full sweep takes 40 seconds.
        rtBackground.anchoredPosition = new Vector2(moveValue * Mathf.Sin(fBgMoveTime * Mathf.PI) + moveValue, 0f);

        fBgMwMoveTime += Time.unscaledDeltaTime * 0.4f;
        // The bob keeps y between -40 and -20. At 0.4 phase units per second, one full cycle takes
        // 5 seconds.
        rtBG_MW.anchoredPosition = new Vector2(0f, 10 * Mathf.Sin(fBgMwMoveTime * Mathf.PI) - 30);

        // Escape is only handled while this page has focus. On the main state it asks to quit;
        // elsewhere it steps back.
        if (Input.GetKeyDown(KeyCode.Escape) && focused == this)
        {
            if (!StateMgr.nowState.Equals(State.eMain)) 
                OnBack(); 
            else UIMgr.GetMsg().SetYesNo("Quit", BData.GetStrings("UI0131"), false, null);
        }
    }

    //---------------------------------------------------------------------------//

    public void ResetMenu()
    {
        // Hides every menu and panel this page controls. Callers can then turn on only what the
        // next screen needs.
        for (int i = 0; i < listMenu.Count; ++i)
            listMenu[i].SetActive(false);

        rtBG.gameObject.SetActive(false);
        goBackgroundBoard.SetActive(false);
        goBanDetail.SetActive(false);
        goSelectBan.SetActive(false);
        goMWBeyond.SetActive(false);
        goDiffSelect.SetActive(false);
        goCharSelect.SetActive(false);
        goMonSucc.SetActive(false);
        goRoomSucc.SetActive(false);
        goRecipe.SetActive(false);
        goSave.SetActive(false);
        goMonsterBan.SetActive(false);
        goBanDetail.SetActive(false);
        goBanCnt.SetActive(false);
        goMonsterBanOption.gameObject.SetActive(false);
        goNext.SetActive(false);
        goBack.SetActive(false);
        goTopTitle.SetActive(false);
        goBattlePreview.SetActive(false);
        btnGameStart.gameObject.SetActive(false);
        textMiddle.gameObject.SetActive(false);


        goSelectBattleMode.SetActive(false);
        goBattleModeList.SetActive(false);
        goChallengeBattlePreview.SetActive(false);


        imgAttend.gameObject.SetActive(false);

        goCustomDifficult.SetActive(false);

        // The quit text is the only element this reset turns on.
        textQuit.gameObject.SetActive(true);

    }

    /// <summary>
    /// The loop never exits by itself, so the coroutine runs until it is stopped or its object is
    /// disabled. It swings the background evenly around zero.
    /// </summary>
    IEnumerator ScrollBackground()
    {
        rtBackground.anchoredPosition = Vector2.zero;

        float fTime = 0f;
        // The swing is half of the background's extra width beyond the screen, minus a 20-unit
        // margin. For example, a 2500-wide background on a 1920 screen gives (2500 - 1920 - 20) /
        // 2 = 280, so x swings between -280 and 280 over a 40-second cycle.
        float moveValue = (rtBackground.sizeDelta.x - Screen.width - 20) / 2;
        while (true)
        {
            fTime += Time.unscaledDeltaTime * 0.05f;
            rtBackground.anchoredPosition = new Vector2(moveValue * Mathf.Sin(fTime * Mathf.PI), 0f);

            yield return null;
        }
    }

    /// <summary>
    /// Fades the title in and raises it over two seconds of unscaled time, with exponential
    /// ease-out. The 0.25 s wait before it uses scaled time.
    /// </summary>
    IEnumerator ShowTitle()
    {
        cgTitle.alpha = 0f;
        // The start y of 88 applies only during the wait. The first animated frame places the
        // title at 100 + 100 × rate, so it jumps to about 100 and then rises toward 200.
        rtTitle.anchoredPosition = new Vector2(0f, 88f);

        yield return new WaitForSeconds(0.25f);

        float fTime = 0f;
        float fRate = 0f;
        while (true)
        {
            fTime = Mathf.Clamp(fTime + Time.unscaledDeltaTime * 0.5f, 0f, 1f);
            fRate = Easing.Exponential.Out(fTime);

            cgTitle.alpha = fRate;
            rtTitle.anchoredPosition = new Vector2(rtTitle.anchoredPosition.x, 100f + 100f * fRate);

            if (fTime >= 1f) yield break;
            else yield return null;
        }
    }

    /// <summary>
    /// Slides the main menu up and fades it in over 1 / 0.75 ≈ 1.33 s of unscaled time. It does
    /// this by easing the layout group's bottom padding from -2000 to 0.
    /// </summary>
    IEnumerator ShowMainMenu(float fDelay)
    {
        float fTime = 0f;
        float fRate = 0f;
        RectOffset rect = new RectOffset();
        
        rect.bottom = -2000;
        // The padding is applied before the optional delay, so the menu already sits off position
        // while it waits.
        vlgMainMenu.padding = rect;


        if (fDelay > 0f) yield return new WaitForSeconds(fDelay);

        RectTransform rt = vlgMainMenu.transform as RectTransform;

        while (true)
        {
            fTime = Mathf.Clamp(fTime + Time.unscaledDeltaTime * 0.75f, 0f, 1f);
            fRate = Easing.Exponential.Out(fTime);

            rect.bottom = Mathf.RoundToInt(-2000f + 2000f * fRate);
            vlgMainMenu.padding = rect;

            // The layout is rebuilt immediately so the new padding takes effect in the same frame
            // the alpha changes, instead of on a later layout pass.
            LayoutRebuilder.ForceRebuildLayoutImmediate(rt);
            
            cgMainMenu.alpha = fRate;

            if (fTime >= 1f) yield break;
            else yield return null;
        }
    }

    public void OnMainMenu(float fDelay = 0)
    {
        goMainMenu.SetActive(true);

        goLanguage.SetActive(true);
      
        imgAttend.gameObject.SetActive(true);

        // Any running menu animation is stopped first, so two coroutines never write the padding
        // and alpha in the same frames.
        if (crMainMenu != null) StopCoroutine(crMainMenu);
        crMainMenu = StartCoroutine(ShowMainMenu(fDelay));
    }

    public void OnCharSelect()
    {
        // The key order comes from the dictionary's enumeration, and the icon list and the
        // default-index fallback below both follow it.
        listMWKey = new List<CC.MawangKey>(BData.dictMawang.Keys);
        dictMWSkin = new Dictionary<MawangKey, UnitSkinKey>();


        for (int i =0; i < listMWKey.Count; ++i)
            dictMWSkin.Add(listMWKey[i], BData.GetMawang(listMWKey[i]).eDefSkinKey);


        RefreshMWListIcon();

        // A previously selected key that is no longer present falls back to the first key. An
        // empty key list would make the listMWKey[0] access throw.
        int num = listMWKey.Contains(eSelectedMawang) ? listMWKey.IndexOf(eSelectedMawang) : 0;
        SelectMW(listMWKey[num]);

        goLanguage.SetActive(false);
        goCharSelect.SetActive(true);
        crArrow = StartCoroutine(ArrowAnimation());
    }

    public void RefreshMWListIcon()
    {
        // All icons are hidden first, so icons left over from a longer earlier list do not stay
        // visible.
        for (int i = 0; i < listMWIcon.Count; ++i)
            listMWIcon[i].gameObject.SetActive(false);

        for (int i = 0; i < listMWKey.Count; ++i)
        {
            // The second argument is true when the key's unit is absent from
            // BData.listUnlockMawang. The third argument is the skin currently recorded for that
            // key.
            nextMWIcon.InitItem(listMWKey[i], !BData.listUnlockMawang.Contains(BData.GetUnit(BData.GetMawang(listMWKey[i]).sMonID)), dictMWSkin[listMWKey[i]]);
        }
    }

    public void RefreshMW()
    {
        SelectMW(eSelectedMawang);
    }

    public void SelectMW(MawangKey eKey)
    {
        // The selected icon's background alpha goes to 0 and every other icon's goes to 0.5. The
        // RGB values are kept.
        for (int i = 0; i < listMWIcon.Count; ++i)
        {
            if (listMWIcon[i].eKey == eKey)
            {
                listMWIcon[i].imgBG.color = new Color(listMWIcon[i].imgBG.color.r, listMWIcon[i].imgBG.color.g, listMWIcon[i].imgBG.color.b, 0);
                continue;
            }
            listMWIcon[i].imgBG.color = new Color(listMWIcon[i].imgBG.color.r, listMWIcon[i].imgBG.color.g, listMWIcon[i].imgBG.color.b, 0.5f);
        }

        eSelectedMawang = eKey;
        UnitData data = BData.GetUnit(BData.GetMawang(eKey).sMonID);

        listMWSkin = new List<UnitSkinKey>();

        // The skin index refers to this concatenation order: regular skins, then preview, sale and
        // non-sale skins.
        listMWSkin.AddRange(BData.GetMawang(eKey).listSkin);
        listMWSkin.AddRange(BData.GetMawang(eKey).listPreviewSkin);
        listMWSkin.AddRange(BData.GetMawang(eKey).listSaleSkin);
        listMWSkin.AddRange(BData.GetMawang(eKey).listNoneSaleSkin);

        PlayerRebirthData mwData = GC.GetMWRebirthData(eKey);

        // Skin choice follows a priority order. First comes the last played skin, if it still
        // matches this key. Next comes an unlocked skin whose unit matches; the loop does not
        // break, so the last match in the unlock list wins. Last comes the default from
        // dictMWSkin.
        UnitSkinKey eCheckSkin = mwData.eLastPlaySkin;
        if (GC.IsSkinMatch(eCheckSkin, eKey) == false)
        {
            eCheckSkin = UnitSkinKey.eNone;
        }
        if (eCheckSkin == UnitSkinKey.eNone)
        {
            for (int i = 0; i < GC.current.listUnlockUnitSkin.Count; ++i)
            {
                if (BData.GetUnitSkinData(GC.current.listUnlockUnitSkin[i]).sUnitIdx == BData.GetMawang(eKey).sMonID)
                {
                    eCheckSkin = GC.current.listUnlockUnitSkin[i];
                }
            }

            if (eCheckSkin == CC.UnitSkinKey.eNone)
            {
                eCheckSkin = dictMWSkin[eKey];
            }
        }


        // IndexOf returns -1 when the chosen skin is in none of the four lists.
        nMWSkin = listMWSkin.IndexOf(eCheckSkin);
        SelectSkin(0);
        Color off = new Color(0.4f, 0.4f, 0.4f, 1f);
        imgNextSkin.color = off;
        imgPreviousSkin.color = off;

        if (crMWShow != null) StopCoroutine(crMWShow);
        StartCoroutine(ShowMWChar());


        dictSetBeyondStat = mwData.dictBeyondStat;

        int nRebirthLv = (int)mwData.nRebirthLv;

        // Progress is the experience so far divided by the amount needed for the current level.
        // For example, 150 of 600 gives 0.25, shown as "25%". At or above the maximum level the
        // fraction is forced to 1, which shows "100%". The level shown is nRebirthLv + 1.
        float num = mwData.nExp > 0 ? (float) mwData.nExp / (float) GC.CalcNeedExpMawangRebirth(nRebirthLv) : 0f;
        num = nRebirthLv < GC.GetMawangMaxLevel(eKey) ? num : 1f;
        txtMWRebirthLv.text = "<color=white>" + BData.GetStrings("UI0123") + " " + (nRebirthLv + 1).ToString("N0") + "</color> (" +
                              num.ToString("P0") + ")";
        // Scrolls the rebirth list so the current level is roughly in view. Level 0 gives 1 (top)
        // and level 15 gives 0 (bottom), on the assumption that the list has 15 rows.
        srMWRebirthScroll.verticalNormalizedPosition = 1f - ((float)nRebirthLv / 15f);


        RefreshMawangSelectImage();




        // 전생 스킬 정보 세팅
        List<MWRebirthKey> listMWRebirthChar = new List<MWRebirthKey>();
        listMWRebirthChar.AddRange(BData.GetMWRebirthChar(eKey));


        for (int i = 0; i < listMWRebirthCharItem.Count; ++i)
        {
            listMWRebirthCharItem[i].SetActive(false);
        }
        
        // Builds exactly 15 rows, indexed 1 to 15 against listMWRebirthChar[i - 1]. That list must
        // hold at least 15 entries. Rows above 10 get a prefix from string "UI0314".
        for (int i = 1; i <= 15; ++i) 
        {
            GameObject item = nextMWRebirthChar;
            item.SetActive(true);

            string level;

            if (i > 10)
                level = "<" + BData.GetStrings("UI0314") + ">";
            else
                level = string.Empty;

            string strText;
            // A row counts as reached when its level is at or below the displayed level nRebirthLv
            // + 1. The current row is pink, earlier rows are white, and only reached rows show
            // their LvBar. Unreached rows use grey text.
            if (nRebirthLv + 1 >= i)
            {
                if (nRebirthLv + 1 == i)
                {
                    strText = "<color=\"#ff0078ff\">Lv." + i.ToString("N0") + "</color>";
                }
                else
                {
                    strText = "<color=white>Lv." + i.ToString("N0") + "</color>";
                }

                level = level + strText;

                item.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);

                item.transform.Find("LvBar").gameObject.SetActive(true);
            }
            else
            {
                strText = "<color=\"#6a6258ff\">Lv." + i.ToString("N0") + "</color>";
                level = level + strText;
                item.GetComponent<Image>().color = new Color(17f / 255f, 14f / 255f, 13f / 255f, 0f);

                item.transform.Find("LvBar").gameObject.SetActive(false);
            }

            string name = "<color=orange>" + BData.GetMWRebirthChar(listMWRebirthChar[i-1]).strName + "</color>";
            
            string desc = GC.GetMWRebirthDesc(listMWRebirthChar[i-1]);

            Text text = item.transform.Find("RebirthText").GetComponent<Text>();
            text.text = level + "\n" + name + "\n" + desc;

            // Extra blank lines on the last row leave space below it at the end of the scroll.
            if (i == 15)
                text.text = text.text + "\n\n\n\n";

            RectTransform trans = item.transform as RectTransform;
            // Each row's height follows its text's preferred height plus a 50-unit margin, so rows
            // with long descriptions grow instead of clipping.
            trans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, text.preferredHeight + 50f);

            text.rectTransform.offsetMax = new Vector2(- 10f, 0);
            text.rectTransform.offsetMin = new Vector2(30f, 0);
        }

        // Shows three lines, in order: base HP, attack and defence.
        textMWStat.text = data.fHPBase + "\n" + data.fATKBase + "\n" + data.fDEFBase;

        for (int i = 0; i < listMWPowerItem.Count; ++i)
            listMWPowerItem[i].gameObject.SetActive(false);

        List<PowerKey> listPower = new List<PowerKey>();
        listPower.AddRange(BData.GetMawang(eKey).listPower);

        for (int i = 0; i < listPower.Count; ++i)
        {
            PowerElt item = nextMWPower;
            // The second argument is true while the current rebirth level is below the power's
            // minimum level. The first power icon is drawn 1.2 times larger than the rest.
            item.InitView(listPower[i], (int)mwData.nRebirthLv < BData.GetPower(listPower[i]).nMinLevel, true);

            if (i == 0)
            {
                item.transform.localScale = new Vector2(1.2f, 1.2f);
            }

        }

        // The first power is selected without the attack animation, so changing characters does
        // not play it. An empty power list would make this access throw.
        SelectMWPower(listPower[0], false);

        textMWStory.text = BData.GetMawang(eKey).strDesc;
    }


    public void SelectMW(ScrollItemMawang item)
    {
        SelectMW(item.eKey);
    }

    public void SelectMWPower(PowerKey eKey, bool bAni)
    {
        srPowerDesc.verticalNormalizedPosition = 1f;
        // The power description is rebuilt from scratch, with the scroll reset to the top.
        textMWPowerDesc.text = GC.GetPowerDesc(eKey, 10d, true);

        string originString = BData.GetPower(eKey).strDesc;

        List<BuffData> listAllBuff = new List<BuffData>(BData.dictBuff.Values);

        // Buff matching uses the power's raw strDesc, not the formatted text. Each buff whose
        // replacement token appears there gets its name and description appended, in the
        // dictionary's enumeration order.
        for (int i = 0; i < listAllBuff.Count; ++i)
            if (originString.Contains(listAllBuff[i].strReplace))
                textMWPowerDesc.text += "\n\n<color=orange>" + listAllBuff[i].strName + "</color> : " +
                                               GC.GetBuffDesc(listAllBuff[i].eID);
        

        textMWPowerDesc.text += "\n\n\n";

        // The text rect is resized to its preferred height so the scroll view's content covers the
        // appended buff notes and trailing blank lines.
        textMWPowerDesc.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, textMWPowerDesc.preferredHeight);

        // Only active power items are touched. The selected one gets a white frame and the others
        // get back their own coFrame colour.
        for (int i = 0; i < listMWPowerItem.Count; ++i)
            if (listMWPowerItem[i].gameObject.activeSelf)
            {
                if (listMWPowerItem[i].eID == eKey)
                    listMWPowerItem[i].imgFrame.color = Color.white;
                else
                    listMWPowerItem[i].imgFrame.color = listMWPowerItem[i].coFrame;
            }



        // The attack trigger fires only on a direct click through the PowerElt overload, which
        // passes true. SelectMW passes false.
        if (bAni)
            aniMW.SetTrigger("trigger_atk");
    }

    public void SelectMWPower(PowerElt item)
    {
        SelectMWPower(item.eID, true);
    }

    /// <summary>
    /// Returns false as soon as any rule for the given state fails. The variable check never
    /// changes, so states without a branch here, including eUnlockSkillBan, always pass. obj is
    /// cast to the data type that matches the state, so passing a different type throws
    /// InvalidCastException.
    /// </summary>
    public bool CheckBanAble(State state, object obj)
    {
        bool check = true;
        if (state == State.eSkillBan)
        {
            // A skill is banable only if it is in the current skill log and also in
            // BData.listLearableSkill.
            SkillData skillData = (SkillData)obj;
            if (!GC.current.listLogSkill.Contains(skillData.eID))
            {
                return false;
            }
            if (! BData.listLearableSkill.Contains(skillData.eID)) {
                return false;
            }
            
        }
        else if (state == State.eMonsterBan)
        {
            // A full monster ban needs a monster that is not a fallen hero, appears in the unit
            // log, and is not locked, event-only or recipe-made. The unlock variant below keeps
            // only the fallen-hero, event and recipe rules.
            UnitData unitData = (UnitData)obj;
            if (!unitData.isMonster) {
                return false;
            }
            if (unitData.eUnitType == UnitType.eHeroFallen) {
                return false;
            }
            if (!GC.current.listLogUnit.Contains(unitData.sID)) {
                return false;
            }
            if (unitData.bLock) {
                return false;
            }
            if (unitData.bEvent) {
                return false;
            }
            if (unitData.listRecipe.Count > 0) {
                return false;
            }
        }
        else if (state == State.eUnlockMonsterBan)
        {
            UnitData unitData = (UnitData)obj;
            if (unitData.eUnitType == UnitType.eHeroFallen) {
                return false;
            }
            
            if (unitData.bEvent) {
                return false;
            }
            if (unitData.listRecipe.Count > 0) {
                return false;
            }
        }
        else if (state == State.eRelicBan)
        {
            RelicData relData = (RelicData)obj;
            // Grade 4 relics are always excluded, along with event, locked and unlogged relics.
            // The unlock variant excludes only event relics.
            if (relData.byGrade == 4) {
                return false;
            }
            if (relData.bEvent)
            {
                return false;
            }
            if (relData.bLock) {
                return false;
            }
            if (!GC.current.listLogRelic.Contains(relData.eKey)) {
                return false;
            }
        }
        else if (state == State.eUnlockRelicBan)
        {
            RelicData relData = (RelicData)obj;
            if (relData.bEvent)
            {
                return false;
            }
        }
        else if (state == State.eRoomBan)
        {
            RoomData roomData = (RoomData)obj;
            // The dark road and shrine-type rooms can never be banned.
            if (roomData.eRoomKey == RoomKey.eDarkRoad || roomData.eRoomType == RoomType.eShrine) {
                return false;
            }
            // Besides the fixed exclusion above, a room must be logged, not locked, not an event
            // room and have no recipe.
            if (!GC.current.listLogRoom.Contains(roomData.eRoomKey)) {
                return false;
            }
            if (roomData.bLock) {
                return false;
            }
            if (roomData.bEvent) {
                return false;
            }
            if (roomData.listRecipe.Count > 0) {
                return false;
            }
        }
        else if (state == State.eUnlockRoomBan)
        {
            RoomData roomData = (RoomData)obj;
            if (roomData.bEvent) {
                return false;
            }
            if (roomData.listRecipe.Count > 0) {
                return false;
            }
        }
        else if (state == State.eEventBan)
        {
            EventData eventData = (EventData)obj;
            // Only the first event of a chain, where eKey equals eStartKey, can be listed. The
            // full ban also requires it to be unlocked and default.
            if (eventData.eKey != eventData.eStartKey) {
                return false;
            }
            if (eventData.bLock) {
                return false;
            }
            if (!eventData.bDefault) {
                return false;
            }
        }
        else if (state == State.eUnlockEventBan)
        {
            EventData eventData = (EventData)obj;
            if (eventData.eKey != eventData.eStartKey) {
                return false;
            }
        }
        else if (state == State.eUnlockEquipmentBan)
        {
            EquipmentData eqData = (EquipmentData)obj;
            // Equipment whose origin monster ID is 20000 or higher is excluded, as is event
            // equipment.
            if (eqData.sOriginMonID >= 20000)
            {
                return false;
            }
            if (eqData.bEvent)
            {
                return false;
            }
        }
        return check;
    }

    /// <summary>
    /// The "full" ban states scan the complete data dictionaries and show the ban counter. The
    /// eUnlock states scan the current unlock lists and hide the counter. Every case sorts
    /// ascending by grade, except events, which sort by key value. List.Sort is unstable, so items
    /// of equal grade can come in any order.
    /// </summary>
    public void OnBanList(State eBan)
    {
        goMonsterBan.SetActive(true);

        textTopTitle.text = BData.GetStrings("UI0317");

        srBan.verticalNormalizedPosition = 1f;

        List<SkillKey> list2 = new List<SkillKey>();
        List<RoomKey> list3 = new List<RoomKey>();
        List<RelicKey> list4 = new List<RelicKey>();
        List<EventKey> list5 = new List<EventKey>();

        List<short> list6 = new List<short>();
        List<short> list7 = new List<short>();

        switch (eBan)
        {
            case State.eSkillBan:
                goBanCnt.SetActive(true);
                // The Clear calls and the re-created lists are both no-ops here, since each list
                // was created empty just above.
                list2.Clear();
                List<SkillData> allDataSK = new List<SkillData>(BData.dictSkill.Values);

                for (int i = 0; i < allDataSK.Count; ++i)
                {
                    if (!CheckBanAble(eBan, allDataSK[i])) { continue; }

                    list2.Add(allDataSK[i].eID);
                }

                list2.Sort((SkillKey x, SkillKey y) => (BData.GetSkill(x).nGrade.CompareTo(BData.GetSkill(y).nGrade)));
                RefreshSkillBan(list2);

                textbanDesc.text = BData.GetStrings("ui_ban_desc").Replace("[V1]", BData.GetStrings("UI0001"));
                break;
            case State.eUnlockSkillBan:
                goBanCnt.SetActive(false);
                list2.Clear();

                // Unlocked skills are not passed through CheckBanAble, which has no
                // eUnlockSkillBan branch anyway.
                list2.AddRange(GC.current.listUnlockSkill);

                list2.Sort((SkillKey x, SkillKey y) => (BData.GetSkill(x).nGrade.CompareTo(BData.GetSkill(y).nGrade)));
                RefreshSkillBan(list2);

                textbanDesc.text = BData.GetStrings("ui_ban_desc").Replace("[V1]", BData.GetStrings("UI0001"));
                break;
            case State.eMonsterBan:
                goBanCnt.SetActive(true);
                // Monster and room bans also show the recipe panel, and ResetMenu hides it again.
                goRecipe.SetActive(true);

                list6 = new List<short>();
                List<UnitData> allDataMN = new List<UnitData>(BData.dictUnit.Values);

                for (int i = 0; i < allDataMN.Count; ++i)
                {
                    if (!CheckBanAble(eBan, allDataMN[i])) { continue; }

                    list6.Add(allDataMN[i].sID);
                }

                list6.Sort((short x, short y) => (BData.GetUnit(x).byGrade.CompareTo(BData.GetUnit(y).byGrade)));
                RefreshMonsterBan(list6);

                textbanDesc.text = BData.GetStrings("ui_ban_desc").Replace("[V1]", BData.GetStrings("UI0067"));
                break;
            case State.eUnlockMonsterBan:
                goBanCnt.SetActive(false);
                list6 = new List<short>();


                for (int i = 0; i < GC.current.listUnlockUnit.Count; ++i)
                {
                    if (!CheckBanAble(eBan, BData.GetUnit(GC.current.listUnlockUnit[i])))
                        continue;
                
                    list6.Add(GC.current.listUnlockUnit[i]);
                }

                list6.Sort((short x, short y) => (BData.GetUnit(x).byGrade.CompareTo(BData.GetUnit(y).byGrade)));
                RefreshMonsterBan(list6);

                textbanDesc.text = BData.GetStrings("ui_ban_desc").Replace("[V1]", BData.GetStrings("UI0067"));
                break;
            case State.eRelicBan:
                goBanCnt.SetActive(true);

                list4 = new List<RelicKey>();
                List<RelicData> allDataRE = new List<RelicData>(BData.dictRelic.Values);

                for (int i = 0; i < allDataRE.Count; ++i)
                {
                    if (!CheckBanAble(eBan, allDataRE[i])) { continue; }

                    list4.Add(allDataRE[i].eKey);
                }

                list4.Sort((RelicKey x, RelicKey y) => (BData.GetRelic(x).byGrade.CompareTo(BData.GetRelic(y).byGrade)));
                RefreshRelicBan(list4);
                

                textbanDesc.text = BData.GetStrings("ui_ban_desc").Replace("[V1]", BData.GetStrings("UI0010"));
                break;
            case State.eUnlockRelicBan:
                goBanCnt.SetActive(false);
                list4 = new List<RelicKey>();

                for (int i = 0; i < GC.current.listUnlockRelic.Count; ++i)
                {
                    if (!CheckBanAble(eBan, BData.GetRelic(GC.current.listUnlockRelic[i])))
                        continue;

                    list4.Add(GC.current.listUnlockRelic[i]);
                }

                list4.Sort((RelicKey x, RelicKey y) => (BData.GetRelic(x).byGrade.CompareTo(BData.GetRelic(y).byGrade)));
                RefreshRelicBan(list4);

                textbanDesc.text = BData.GetStrings("ui_ban_desc").Replace("[V1]", BData.GetStrings("UI0010"));

                break;
            case State.eRoomBan:
                goBanCnt.SetActive(true);
                goRecipe.SetActive(true);

                list3 = new List<RoomKey>();
                List<RoomData> allDataRM = new List<RoomData>(BData.dictRoomKind.Values);

                for (int i = 0; i < allDataRM.Count; ++i)
                {
                    if (!CheckBanAble(eBan, allDataRM[i])) { continue; }

                    list3.Add(allDataRM[i].eRoomKey);
                }

                list3.Sort((RoomKey x, RoomKey y) => (BData.GetRoom(x).byGrade.CompareTo(BData.GetRoom(y).byGrade)));
                RefreshRoomBan(list3);
                
                textbanDesc.text = BData.GetStrings("ui_ban_desc").Replace("[V1]", BData.GetStrings("UI0065"));
                break;
            case State.eUnlockRoomBan:
                goBanCnt.SetActive(false);

                // Uses the list3 created at the top of the method, which is still empty here.
                for (int i = 0; i < GC.current.listUnlockRoom.Count; ++i)
                {
                    if (!CheckBanAble(eBan, BData.GetRoom(GC.current.listUnlockRoom[i])))
                        continue;

                    list3.Add(GC.current.listUnlockRoom[i]);
                }

                list3.Sort((RoomKey x, RoomKey y) => (BData.GetRoom(x).byGrade.CompareTo(BData.GetRoom(y).byGrade)));
                RefreshRoomBan(list3);

                textbanDesc.text = BData.GetStrings("ui_ban_desc").Replace("[V1]", BData.GetStrings("UI0065"));
                break;

            case State.eUnlockEquipmentBan:
                goBanCnt.SetActive(false);
                
                list7.Clear();

                for (int i = 0; i < GC.current.listUnlockEquip.Count; ++i)
                {
                    EquipmentData data = BData.GetEquipment(GC.current.listUnlockEquip[i]);
                    if (!CheckBanAble(State.eUnlockEquipmentBan, data))
                        continue;

                    list7.Add(GC.current.listUnlockEquip[i]);
                }

                list7.Sort((short x, short y) => (BData.GetEquipment(x).byGrade.CompareTo(BData.GetEquipment(y).byGrade)));
                RefreshEquipmentBan(list7);

                textbanDesc.text = BData.GetStrings("ui_ban_desc").Replace("[V1]", BData.GetStrings("UI0156"));

                break;
            case State.eEventBan:
                goBanCnt.SetActive(true);
                
                list5 = new List<EventKey>();
                List<EventData> allDataEVT = new List<EventData>(BData.dictEvent.Values);

                for (int i = 0; i < allDataEVT.Count; ++i)
                {
                    if (!CheckBanAble(eBan, allDataEVT[i])) { continue; }

                    list5.Add(allDataEVT[i].eKey);
                }
                
                // Events have no grade to sort by, so they are ordered by their enum key value.
                list5.Sort((EventKey x, EventKey y) => x.CompareTo(y));
                RefreshEventBan(list5);

                textbanDesc.text = BData.GetStrings("ui_ban_desc").Replace("[V1]", BData.GetStrings("UI0113"));
                break;
            case State.eUnlockEventBan:
                goBanCnt.SetActive(false);
                list5 = new List<EventKey>();

                for (int i = 0; i < GC.current.listUnlockEvent.Count; ++i)
                {
                    EventData data = BData.GetEvent(GC.current.listUnlockEvent[i]);
                    if (!CheckBanAble(eBan, data))
                        continue;

                    list5.Add(GC.current.listUnlockEvent[i]);
                }

                list5.Sort((EventKey x, EventKey y) => x.CompareTo(y));
                RefreshEventBan(list5);

                textbanDesc.text = BData.GetStrings("ui_ban_desc").Replace("[V1]", BData.GetStrings("UI0113"));
                break;
        }
    }

    public void RefreshEventBan(List<EventKey> list)
    {
        // The counter always shows the full event-ban selection against nMaxBanEventCnt, even in
        // unlock mode, where the counter object is hidden.
        textBanCnt.text = listSelectBanEvent.Count.ToString("N0") + "/" + nMaxBanEventCnt.ToString("N0");

        // Stores a reference to the caller's list, not a copy, so later changes to that list show
        // through listTempEventBan.
        listTempEventBan = list;

        // All pooled items are hidden before the early return, so a null or empty list leaves an
        // empty panel.
        for (int i = 0; i < listBanItemList.Count; ++i)
            listBanItemList[i].gameObject.SetActive(false);

        if (listTempEventBan == null || listTempEventBan.Count == 0)
            return;

        for (int i = 0; i < listTempEventBan.Count; ++i)
        {
            DicItem item = nextBanItem;
            item.InitEvent(DicKinds.eEvent, BData.GetEvent(listTempEventBan[i]), false, true);

            // The ban mark comes from stateNowBan: unlock mode checks listSelectBanUnlockEvent and
            // full mode checks listSelectBanEvent. An item is never checked against both lists.
            if (stateNowBan == State.eUnlockEventBan && listSelectBanUnlockEvent.Contains(listTempEventBan[i]))
            {
                item.IsBan();
                continue;
            }
            
            if (stateNowBan == State.eEventBan && listSelectBanEvent.Contains(listTempEventBan[i]))
            {
                item.IsBan();
                continue;
            }
        }
    }
}
