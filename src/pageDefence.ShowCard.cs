using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using System.Collections;
using System.Collections.Generic;

using CodeStage.AntiCheat.ObscuredTypes;


public partial class pageDefence : UIMgr {

    public void InitSelector(CC.CardCmd _eCmd, int _nCardCnt) {
        eCardSelectCmd = _eCmd;
        nCardSelectCnt = _nCardCnt;
        // The save button is hidden and the skip button shown by default. The event, hero upgrade
        // bunch and dungeon cases hide skip again. Cards from an earlier selection are removed
        // before new ones are added.
        goCardSelectSave.SetActive(false);
        goCardSkip.SetActive(true);
        RemoveSelectItemCards();

        switch (eCardSelectCmd) {
            case CC.CardCmd.eEvent:
                goCardSkip.SetActive(false);
                SetRandomEventByRush();
                break;
            case CC.CardCmd.eHeroUpgradeBunch:
                goCardSkip.SetActive(false);
                InitHeroUpgradeCardByRushMode();
                break;
            case CC.CardCmd.eTotalDealer:
                SetTotalDealerAction();
                break;
            case CC.CardCmd.eRoomComponentPack:
                SetRandomRoomComponentCard();
                SetTopDesc(true, BData.GetStrings("ui_get_room_component"));
                break;
            case CC.CardCmd.eRoom:
                SetRandomRoomCard();
                SetTopDesc(true, BData.GetStrings("UI0258")); 
                break;
            case CC.CardCmd.eRelic:
            case CC.CardCmd.eRareRelic:
            case CC.CardCmd.eTreasureBunch:
                SetRandomRelic(_eCmd);
                break;
            case CC.CardCmd.eBattleReward:
                SetRandomBattleReward();
                goTutorialButton.SetActive(true);
                if (GC.current.eBattleMode == CC.BattleMode.eRush) {
                    nowTutorialKind = CC.TutorialKinds.eBattleRewardByRush;
                    // Each tutorial shows only the first time. Its PlayerPrefs flag is set right
                    // after it is shown, and Rush and normal mode keep separate flags.
                    if(PlayerPrefs.GetInt("TutorialBattleRewardByRush", 0) == 0) {
                        ShowTutorial(CC.TutorialKinds.eBattleRewardByRush);
                        PlayerPrefs.SetInt("TutorialBattleRewardByRush", 1);
                    }
                } else {
                    nowTutorialKind = CC.TutorialKinds.eBattleReward;
                    if (PlayerPrefs.GetInt("TutorialBattleReward", 0) == 0) {
                        ShowTutorial(CC.TutorialKinds.eBattleReward);
                        PlayerPrefs.SetInt("TutorialBattleReward", 1);
                    }
                }
                break;
            case CC.CardCmd.eCulture:
                SetCultureMonster();
                SetTopDesc(true, BData.GetStrings("UI0257"));
                break;
            case CC.CardCmd.eDungeon:
                goCardSkip.SetActive(false);
                goCardSelectSave.SetActive(false);
                goTutorialButton.SetActive(true);
                if (GC.current.eBattleMode != CC.BattleMode.eRush) {
                    nowTutorialKind = CC.TutorialKinds.eDungeon;
                    if (PlayerPrefs.GetInt("TutorialDungeon", 0) == 0) {
                        ShowTutorial(CC.TutorialKinds.eDungeon);
                        PlayerPrefs.SetInt("TutorialDungeon", 1);
                    }
                } else {
                    nowTutorialKind = CC.TutorialKinds.eDungeonByRush;
                    if (PlayerPrefs.GetInt("TutorialDungeonByRush", 0) == 0) {
                        ShowTutorial(CC.TutorialKinds.eDungeonByRush);
                        PlayerPrefs.SetInt("TutorialDungeonByRush", 1);
                    }
                }
                SetDungeonAction();
                break;
            case CC.CardCmd.eEgg:
                SetRandomEgg();
                break;
            case CC.CardCmd.eEquipment:
                List<short> listSID = new List<short>();
                for(int i=0; i<3; ++i) {
                    CC.PlayerEquipmentData eQ = null;
                    // Every sID drawn so far is passed to the next draw, so each of the three
                    // draws sees the equipment already offered.
                    eQ = GC.CreateNewPlayerEquipment(false, listSID);
                    GetCardSelectItem().InitEquipmentCard(eCardSelectCmd, eQ);
                    listSID.Add(eQ.sID);
                }
                break;
            case CC.CardCmd.eRareEquipment:
                for (int i = 0; i < 3; ++i) {
                    // Rare equipment passes null instead of a list, so earlier draws are not
                    // passed on here.
                    GetCardSelectItem().InitEquipmentCard(eCardSelectCmd, GC.CreateNewPlayerEquipment(true, null));
                }
                break;
            default:
                // A command with no case only shows a message and adds no cards.
                SetMsg(BData.GetStrings("UI0072"), true);
                break;
        }
    }

    public void InitBattleResult() {
        nResultTouch = 0;
        SettingUI(CC.UIActionType.eBattleResult);
        goBattleResultDecide.SetActive(false);
        int nLevelS = (int)GC.current.dataMW.nLevel;
        int nLevelE = 0;

        long addExp = (long)(nBattleUnitExp * GC.fMonsterExpBonus);
        // The demon lord gets both bonuses, other monsters only the monster bonus. With
        // nBattleUnitExp = 100, fMonsterExpBonus = 1.2 and fMWExpBonus = 1.5, addExp is 120 and
        // addExpWithMW is 180. Casting to long drops any fraction.
        long addExpWithMW = (long)(nBattleUnitExp * GC.fMWExpBonus * GC.fMonsterExpBonus);
        long addExpRoom = (long)(nBattleExp * GC.fFacilityExpBonus);

        List<long> listAreaUID = new List<long>(dictRoom.Keys);
        List<CC.PlayerMonsterData> listMon = GC.GetPlayerMonsterList(true);

        //AddExpBeforeRefreshingthe_UI
        float fPrevExpPer = (float)GC.current.dataMW.nNewExp / (float)GC.CalcNeedExpMonster((int)GC.current.dataMW.nLevel, GC.current.dataMW.byGrade);
        GC.AddExpPlayerMonster(GC.current.dataMW, addExpWithMW);
        GC.AutoLevelUpMonster(GC.current.dataMW);

        nLevelE = (int)GC.current.dataMW.nLevel;

        //(없는 사람이면 무시)몬스터 경험치 추가.
        CC.BattleAreaData battleAreaData = null;
        int nAllMonsterLevelUp = 0;

        long addExpResult = 0;
        //경험치를 받을 사람이이이
        for (int i = 0; i < listMon.Count; ++i) {
            addExpResult = addExp;
            battleAreaData = GC.GetBattleAreaData(listMon[i].uBattleAreaUID);

            if(battleAreaData != null) {
                // The area bonus adds to a base of 1, so fMonExpBonus = 0.25 turns 120 exp into
                // 150.
                addExpResult = (long)(addExpResult * (1f + battleAreaData.fMonExpBonus));
            }
            GC.AddExpPlayerMonster(listMon[i], addExpResult);

            bool bLevelUp = GC.AutoLevelUpMonster(listMon[i], true);
            nAllMonsterLevelUp += bLevelUp == true ? 1 : 0;
        }
        
        //(없는 사람이면 무시)방 경험치 추가.
        int nAllRoomLevelUp = 0;
        for (int i = 0; i < listAreaUID.Count; ++i) {
            CC.PlayerAreaData playerAreaData = GC.GetPlayerAreaData(listAreaUID[i]);
            // Areas with no room get no exp and are not counted toward room level-ups.
            if (playerAreaData.eRoomID == CC.RoomKey.eNone) continue;
            battleAreaData = GC.GetBattleAreaData(playerAreaData.uID);

            addExpResult = addExpRoom;
            if (battleAreaData != null) {
                // fRoomExpBonus works the same way as the monster bonus: 0.5 turns 40 exp into 60.
                addExpResult = (long)(addExpResult * (1f + battleAreaData.fRoomExpBonus));
            }

            GC.AddExpPlayerRoom(playerAreaData, addExpResult);
            bool bLevelUp = GC.AutoLevelUpRoom(playerAreaData);
            nAllRoomLevelUp += bLevelUp == true ? 1 : 0;
        }

        long nowExp = GC.current.dataMW.nNewExp;
        long nowNeedExp = GC.CalcNeedExpMonster((int)GC.current.dataMW.nLevel, GC.current.dataMW.byGrade);


        imgBattleResultMWSym.sprite = ResourceMgr.GetEtcSprite("mi" + GC.current.dataMW.sID);
        textBattleResultMWName.text = BData.GetUnit(GC.current.dataMW.sID).strName;
        textBattleResultMWName.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textBattleResultMWName.preferredWidth);

        textBattleResultMonExp.text = nAllMonsterLevelUp.ToString("N0");
        textBattleResultRoomExp.text = nAllRoomLevelUp.ToString("N0");

        if (nLevelE >= 99998) {
            textBattleResultMWExp.text = "Max";
        }
        else {
            textBattleResultMWExp.text = "+" + addExpWithMW.ToString("N0") + "exp(" + ((float)nowExp / (float)nowNeedExp).ToString("P0") + ")";
        }

        // Falls back to 0 when either value is 0, so the animation never divides by zero.
        float fExpInc = nowExp > 0 && nowNeedExp > 0 ? (float)nowExp / (float)nowNeedExp : 0;

        // After a level-up the old ratio belongs to the previous level, so both bars restart from
        // empty. Otherwise they start from the ratio taken before the exp was added.
        if (nLevelE - nLevelS > 0) {
            imgBattleResultMWExpFill.fillAmount = imgBattleResultMWExpFillInc.fillAmount = 0f;
        } else {
            imgBattleResultMWExpFillInc.fillAmount = imgBattleResultMWExpFill.fillAmount = fPrevExpPer;
        }

        // The shown level is one above the stored level. The suffix shows how many levels were
        // gained in this battle.
        textBattleResultMWLevel.text = "Lv." + (nLevelE + 1).ToString("N0") + (nLevelE - nLevelS > 0 ? "<color=orange>(▲" + (nLevelE - nLevelS) + ")</color>" : "<color=gray>(-)</color>");
        textBattleResultMWLevel.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textBattleResultMWLevel.preferredWidth);

        if (GC.current.dataMW.eSkinKey == CC.UnitSkinKey.eNone || !GC.IsSkinMatch(GC.current.dataMW.eSkinKey, GC.current.dataMW.sID)) {
            aniBattleResultMW.runtimeAnimatorController = ResourceMgr.GetUnitController(BData.GetUnit(GC.current.dataMW.sID).strController + "_UI");
        }
        else {
            aniBattleResultMW.runtimeAnimatorController = ResourceMgr.GetUnitController(BData.GetUnitSkinData(GC.current.dataMW.eSkinKey).strController + "_UI");
        }

        InitBattleRewardUI();

        // Stops the previous result animation first, so two coroutines never drive the same bar.
        if (crBattleResultAni != null) StopCoroutine(crBattleResultAni);
        crBattleResultAni = StartCoroutine(BattleResultAnimation(addExp, addExpRoom, fExpInc));

        // 알 유물 변화 처리, 마왕에게 준 피해가 100을 넘는 경우
        if(GC.CheckRelic(CC.RelicKey.eDragonEgg) && (long)uHitMW > 100L) {
            GC.RemoveRelic(CC.RelicKey.eDragonEgg, true);
            GC.AddRelic(CC.RelicKey.eBrokenEgg, true);
            SetMsg(BData.GetStrings("ui_relic_change").Replace("[V1]", "<color=yellow>" + BData.GetRelic(CC.RelicKey.eDragonEgg).strName + "</color>")
                .Replace("[V2]", "<color=yellow>" + BData.GetRelic(CC.RelicKey.eBrokenEgg).strName + "</color>"), true);
        }
    }

    private IEnumerator BattleResultAnimation(long uUnitExp, long uRoomExp, float fMWExpInc) {
        float fTime = 0.0f;

        long uDefUnitExp = uUnitExp - 10;
        long uDefRoomExp = uRoomExp - 10;

        float fDefMWExpPer = imgBattleResultMWExpFillInc.fillAmount;
        float fDefMWExpIncPer = fMWExpInc - fDefMWExpPer;

        float fRate = 0.0f;

        fTime = 0.0f;
        txtBattleResultTitle.rectTransform.anchoredPosition = new Vector2(0 - 300f, 0f);
        while (true) {
            // Mathf.Min clamps fTime to exactly 1.0, which lets the equality check end the loop.
            // Unscaled time keeps the slide running while the game's time scale is changed. At a
            // rate of 2.5 the slide takes 0.4 s.
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 2.5f, 1.0f);
            fRate = Easing.Cubic.Out(fTime);
            // The title eases out from x = -300 to x = +30 (-300 + 330).
            txtBattleResultTitle.rectTransform.anchoredPosition = new Vector2(0 - 300f + (fRate * 330f), 0f);
            if (fTime == 1.0f) break;
            yield return null;
        }

        yield return new WaitForSeconds(0.1f);

        fTime = 0.0f;
        while (true) {
            // At a rate of 3.0 the bar takes about 0.33 s to grow from its start ratio to
            // fMWExpInc.
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 3.0f, 1.0f);
            imgBattleResultMWExpFillInc.fillAmount = fDefMWExpPer + (fDefMWExpIncPer * fTime);

            if (fTime == 1.0f) break;
            yield return null;
        }

        // Sets the exact target after the loop, so the bar ends on fMWExpInc whatever the frame
        // timing was.
        imgBattleResultMWExpFillInc.fillAmount = fMWExpInc;
    }

    /*
     * 카드 특수 애니메이션들
     */

    public void ShowDisappearRoom(CC.PlayerAreaData data) {
        var card = NextShowCard;
        card.InitRoomCard(CC.CardCmd.eRoomDestroy, data);
        card.rtTransform.anchorMin = card.rtTransform.anchorMax = new Vector2(1, 1);
        // The card is anchored to the top-right corner. Its pivot lies far outside its own rect (y
        // = 5), so it is drawn well away from the anchor point.
        card.rtTransform.pivot = new Vector2(0.5f, 5f);

        StartCoroutine(DisappearCardAnimaion(card.rtTransform));
    }

    public void ShowDisappearMonster(CC.PlayerMonsterData data) {
        var card = NextShowCard;
        card.InitUnitCard(CC.CardCmd.eMonDestroy, data, null, false, 0, 0, 0, 0, -1f, 1f, null, null, null, false, false);
        card.rtTransform.anchorMin = card.rtTransform.anchorMax = new Vector2(1, 1);
        card.rtTransform.pivot = new Vector2(0.5f, 5f);

        StartCoroutine(DisappearCardAnimaion(card.rtTransform));
    }

    public void ShowDisappearPrisoner(CC.PlayerPrisonerData data) {
        var card = NextShowCard;
        card.InitPrisonerCard(CC.CardCmd.ePrisonerDestroy, data.sID, 0);
        card.rtTransform.anchorMin = card.rtTransform.anchorMax = new Vector2(1, 1);
        card.rtTransform.pivot = new Vector2(0.5f, 5f);

        StartCoroutine(DisappearCardAnimaion(card.rtTransform));
    }

    public void ShowDisappearRelic(CC.RelicKey eKey) {
        var card = NextShowCard;
        card.InitRelicCard(CC.CardCmd.eRelicDestroy, eKey, true);
        card.ShowDisappearRelic();
    }

    public void ShowAcquireRoom(CC.PlayerAreaData data) {
        List<CC.PlayerAreaData> list = new List<CC.PlayerAreaData>();
        list.Add(data);
        ShowAcquireRoom(list);
    }

    public void ShowAcquireRoom(List<CC.PlayerAreaData> list) {
        ScrollItemCard[] card = new ScrollItemCard[list.Count];
        // Each card gets an equal share of the screen width minus 10. With a width of 1080 and 3
        // cards that is 350.
        float fScreenWidth = GC.fScreenWidth/ list.Count - 10;
        // Half mode starts once 240 per card no longer fits: 5 cards need 1200, which is at least
        // 1080.
        bool bShowHalf = (240 * list.Count) >= GC.fScreenWidth;
        for (int i = 0; i < list.Count; ++i) {
            card[i] = NextShowCard;
            card[i].InitRoomCard(CC.CardCmd.eRoomDetail, list[i]);
            card[i].ShowAcquire(i, list.Count, bShowHalf, fScreenWidth);
        }
    }

    public void ShowAcquireMonster(CC.PlayerMonsterData data) {
        List<CC.PlayerMonsterData> list = new List<CC.PlayerMonsterData>();
        list.Add(data);
        ShowAcquireMonster(list);
    }

    public void ShowAcquireMonster(List<CC.PlayerMonsterData> list) {
        ScrollItemCard[] card = new ScrollItemCard[list.Count];
        float fScreenWidth = GC.fScreenWidth / list.Count - 10;
        bool bShowHalf = (240 * list.Count) >= GC.fScreenWidth;
        for (int i = 0; i < list.Count; ++i) {
            card[i] = NextShowCard;
            card[i].InitUnitCard(CC.CardCmd.ePlayerMonsterDetail, list[i], null, false, 0, 0, 0, 0, -1f, 1f, null, null, null, false, false);
            card[i].ShowAcquire(i, list.Count, bShowHalf, fScreenWidth);
        }
    }

    public void ShowAcquirePrisoner(CC.PlayerPrisonerData data) {
        List<CC.PlayerPrisonerData> list = new List<CC.PlayerPrisonerData>();
        list.Add(data);
        ShowAcquirePrisoner(list);
    }

    public void ShowAcquirePrisoner(List<CC.PlayerPrisonerData> list) {
        ScrollItemCard[] card = new ScrollItemCard[list.Count];
        float fScreenWidth = GC.fScreenWidth / list.Count - 10;
        bool bShowHalf = (240 * list.Count) >= GC.fScreenWidth;
        for (int i = 0; i < list.Count; ++i) {
            card[i] = NextShowCard;
            card[i].InitPrisonerCard(CC.CardCmd.ePlayerPrisonerView, list[i].sID, list[i].uID);
            card[i].ShowAcquire(i, list.Count, bShowHalf, fScreenWidth);
        }
    }

    public void ShowChangeMonster(CC.PlayerMonsterData dataBefore, CC.PlayerMonsterData dataAfter) {
        List<CC.PlayerMonsterData> listBefore = new List<CC.PlayerMonsterData>();
        List<CC.PlayerMonsterData> listAfter = new List<CC.PlayerMonsterData>();
        listBefore.Add(dataBefore);
        listAfter.Add(dataAfter);

        ShowChangeMonster(listBefore, listAfter);
    }

    public void ShowChangeMonster(List<CC.PlayerMonsterData> listBefore, List<CC.PlayerMonsterData> listAfter) {
        List<RectTransform> listRtBefore = new List<RectTransform>();
        List<RectTransform> listRtAfter = new List<RectTransform>();
        // listAfter is indexed with listBefore's count, so it must hold at least as many entries.
        // Before and after cards are taken from NextShowCard in turns.
        for (int i = 0; i < listBefore.Count; ++i) {
            var cardBefore = NextShowCard;
            cardBefore.InitUnitCard(CC.CardCmd.ePlayerMonsterDetail, listBefore[i], null, false, 0, 0, 0, 0, -1f, 1f, null, null, null, false, false);
            listRtBefore.Add(cardBefore.rtTransform);

            var cardAfter = NextShowCard;
            cardAfter.InitUnitCard(CC.CardCmd.ePlayerMonsterDetail, listAfter[i], null, false, 0, 0, 0, 0, -1f, 1f, null, null, null, false, false);
            listRtAfter.Add(cardAfter.rtTransform);
        }

        StartCoroutine(ChangeCardAnimation(listRtBefore, listRtAfter));
    }

    public void ShowChangeMonsterFromPrisoner(CC.PlayerPrisonerData dataBefore, CC.PlayerMonsterData dataAfter, bool bShowBG = false) {
        List<CC.PlayerPrisonerData> listBefore = new List<CC.PlayerPrisonerData>();
        List<CC.PlayerMonsterData> listAfter = new List<CC.PlayerMonsterData>();
        listBefore.Add(dataBefore);
        listAfter.Add(dataAfter);

        ShowChangeMonsterFromPrisoner(listBefore, listAfter, bShowBG);
    }

    public void ShowChangeMonsterFromPrisoner(List<CC.PlayerPrisonerData> listBefore, List<CC.PlayerMonsterData> listAfter, bool bShowBG = false) {
        List<RectTransform> listRtBefore = new List<RectTransform>();
        List<RectTransform> listRtAfter = new List<RectTransform>();
        for (int i = 0; i < listBefore.Count; ++i) {
            var cardBefore = NextShowCard;
            // The prisoner card is built from sID alone, with uID 0.
            cardBefore.InitPrisonerCard(CC.CardCmd.ePlayerMonsterDetail, listBefore[i].sID, 0);
            listRtBefore.Add(cardBefore.rtTransform);

            var cardAfter = NextShowCard;
            cardAfter.InitUnitCard(CC.CardCmd.ePlayerMonsterDetail, listAfter[i], null, false, 0, 0, 0, 0, -1f, 1f, null, null, null, false, false);
            listRtAfter.Add(cardAfter.rtTransform);
        }

        StartCoroutine(ChangeCardAnimation(listRtBefore, listRtAfter, bShowBG));
    }

    public void ShowChangeMonsterToEquipment(CC.PlayerMonsterData dataBefore, CC.PlayerEquipmentData dataAfter, bool bShowBG = false) {
        List<CC.PlayerMonsterData> listBefore = new List<CC.PlayerMonsterData>();
        List<CC.PlayerEquipmentData> listAfter = new List<CC.PlayerEquipmentData>();
        listBefore.Add(dataBefore);
        listAfter.Add(dataAfter);

        ShowChangeMonsterToEquipment(listBefore, listAfter, bShowBG);
    }

    public void ShowChangeMonsterToEquipment(List<CC.PlayerMonsterData> listBefore, List<CC.PlayerEquipmentData> listAfter, bool bShowBG = false) {
        List<RectTransform> listRtBefore = new List<RectTransform>();
        List<RectTransform> listRtAfter = new List<RectTransform>();
        for (int i = 0; i < listBefore.Count; ++i) {
            var cardBefore = NextShowCard;
            cardBefore.InitUnitCard(CC.CardCmd.ePlayerMonsterDetail, listBefore[i], null, false, 0, 0, 0, 0, -1f, 1f, listAfter[i], null, null);
            listRtBefore.Add(cardBefore.rtTransform);

            var cardAfter = NextShowCard;
            cardAfter.InitEquipmentCard(CC.CardCmd.eEquipmentDetail, listAfter[i]);
            listRtAfter.Add(cardAfter.rtTransform);
        }

        StartCoroutine(ChangeCardAnimation(listRtBefore, listRtAfter, bShowBG));
    }

    public void ShowUpgradeRoom(CC.PlayerAreaData data) {
        List<CC.PlayerAreaData> list = new List<CC.PlayerAreaData>();
        list.Add(data);
        ShowUpgradeRoom(list);
    }

    public void ShowUpgradeRoom(List<CC.PlayerAreaData> list) {
        List<RectTransform> listCards = new List<RectTransform>();

        // The count includes null entries, which are skipped. Layout positions still use the full
        // count, so a null leaves a gap.
        bool bTwoCard = list.Count > 1;
        for(int i=0; i<list.Count; ++i) {
            if (list[i] == null) continue;

            var card = NextShowCard;
            card.InitRoomCard(CC.CardCmd.eRoomDetail, list[i]);
            if (bTwoCard) {
                //드는거랑 액티브는 파티클 + 사운드 + Ani에서 처리. 애니메이션 함수 참고
                card.rtTransform.anchoredPosition = new Vector2(-150f * (list.Count - 1) + 300f * i, 0f);
            }
            else {
                //마찬가지로 여기선 처리 안함!
                card.rtTransform.anchoredPosition = Vector2.zero;
            }

            listCards.Add(card.rtTransform);
        }

        //두구두구두구 대기하고 있다가 행하기.
        crUpgradeAnimation = StartCoroutine(UpgradeAnimation(listCards));


        // The room view refreshes right away, while the upgrade animation is still running.
        RefreshRoom();
    }

    public void ShowUpgradeMonster(CC.PlayerMonsterData data) {
        List<CC.PlayerMonsterData> list = new List<CC.PlayerMonsterData>();
        list.Add(data);
        ShowUpgradeMonster(list);
    }

    public void ShowUpgradeMonster(List<CC.PlayerMonsterData> list) {
        List<RectTransform> listCards = new List<RectTransform>();

        bool bTwoCard = list.Count > 1;
        for (int i = 0; i < list.Count; ++i) {
            if (list[i] == null) continue;

            var card = NextShowCard;
            card.InitUnitCard(CC.CardCmd.ePlayerMonsterDetail, list[i], null, false, 0, 0, 0, 0, -1f, 1f, null, null, null, false, false);
            if (bTwoCard) {
                //드는거랑 액티브는 파티클 + 사운드 + Ani에서 처리. 애니메이션 함수 참고
                card.rtTransform.anchoredPosition = new Vector2(-150f * (list.Count - 1) + 300f * i, 0f);
            }
            else {
                //마찬가지로 여기선 처리 안함!
                card.rtTransform.anchoredPosition = Vector2.zero;
            }

            listCards.Add(card.rtTransform);
        }

        //두구두구두구 대기하고 있다가 행하기.
        crUpgradeAnimation = StartCoroutine(UpgradeAnimation(listCards));
    }

    //Combine은 레벨업 1번 하는 것과 같다는 느낌으로 업글과 유사하게 사용하기로 함.
    public void ShowCombineRooms(CC.PlayerAreaData[] arrData, CC.PlayerAreaData pBeforeData) {
        List<CC.PlayerAreaData> list = new List<CC.PlayerAreaData>();
        for (int i = 0; i < arrData.Length; ++i) {
            list.Add(arrData[i]);
        }
        ShowCombineRooms(list, pBeforeData);
    }

    public void ShowCombineRooms(List<CC.PlayerAreaData> list, CC.PlayerAreaData pData) {
        List<RectTransform> listCardBefore = new List<RectTransform>();

        UIMgr.PlaySoundOneShot("se_051_monCom", 0.15f);

        for (int i = 0; i < list.Count; ++i) {
            var card = NextShowCard;
            card.InitRoomCard(CC.CardCmd.ePlayerRoomDetail, list[i]);
            listCardBefore.Add(card.rtTransform);
        }

        // The result card is taken after all source cards, so it comes last from NextShowCard.
        var cardAfter = NextShowCard;
        cardAfter.InitRoomCard(CC.CardCmd.ePlayerRoomDetail, pData);

        StartCoroutine(CombineAnimation(listCardBefore, cardAfter.rtTransform));
    }

    public void ShowCombineMonsters(CC.PlayerMonsterData[] arrData, CC.PlayerMonsterData pBeforeData) {
        List<CC.PlayerMonsterData> list = new List<CC.PlayerMonsterData>();
        for (int i = 0; i < arrData.Length; ++i) {
            list.Add(arrData[i]);
        }
        ShowCombineMonsters(list, pBeforeData);
    }

    public void ShowCombineMonsters(List<CC.PlayerMonsterData> list, CC.PlayerMonsterData pData) {
        List<RectTransform> listCardBefore = new List<RectTransform>();

        UIMgr.PlaySoundOneShot("se_051_monCom", 0.15f);

        for (int i = 0; i < list.Count; ++i) {
            var card = NextShowCard;
            card.InitUnitCard(CC.CardCmd.ePlayerMonsterDetail, list[i], null, false, 0, 0, 0, 0, -1f, 1f, null, null, null, false, false);
            listCardBefore.Add(card.rtTransform);
        }

        var cardAfter = NextShowCard;
        cardAfter.InitUnitCard(CC.CardCmd.ePlayerMonsterDetail, pData, null, false, 0, 0, 0, 0, -1f, 1f, null, null, null, false, false);

        StartCoroutine(CombineAnimation(listCardBefore, cardAfter.rtTransform));
    }

    public void ShowUpgradeParticle(Vector2 vPos) {
        psUpgrade.Play(vPos);
    }

    /*
     * 특수 콜백
     */

    public IEnumerator ViewBatchRoomMonster(bool bRollBack = true, float fWait = 0f) {
        BackupUI(false);
        AllUIViewOff();
        isPlayingRoomMonsterParticle = true;
        // The count is read again each frame, so areas added while this runs are also played, then
        // cleared at the end. One area is handled per frame. The sound plays even when the main
        // view is not focused, but the particle does not.
        for (int i = 0; i < listBatchParticleArea.Count; ++i) {
            UIMgr.PlaySoundOneShot("build", 0.15f);
            if (isFocusedMain) {
                ParticleMgr.Play("Spawn", dictArea[listBatchParticleArea[i]].transform.position);
            }
            yield return null;
        }
        yield return new WaitForSeconds(fWait);

        // Without rollback the saved UI state is dropped instead of restored.
        if (bRollBack) {
            RollbackUI();
        }
        else {
            bUIActiveSave = false;
        }
        listBatchParticleArea.Clear();
        // The flag stays true for the whole particle run and the wait after it.
        isPlayingRoomMonsterParticle = false;
        yield break;
    }

    /*
     * 마나 / 파워 관련
     */

    public void RefreshMana() {
        int nLast = Mathf.FloorToInt(GC.fMana);
        float fLast = GC.fMana - nLast;
        //코스트 관련 텍스트 리프레시
        textManaTotalCnt.text = "/" + GC.nMaxMana.ToString("N0");
        textManaCnt.text = Mathf.FloorToInt(GC.fMana).ToString("N0");

        //코스트 관련 이미지 리프레시
        imgMana.fillAmount = GC.fMana / GC.nMaxMana;

        //코스트 관련 버튼 리프레시
        for (int i = 0; i < listPower.Count; ++i) {
            listPower[i].RefreshManaCost();
        }

        // Auto attack is turned back on only when demon lord auto attack is on, a power was
        // clicked before, the mana covers that power's cost and at least one hero is on the field.
        if (bMWAutoAtk && eLastClickPower != CC.PowerKey.eNone) {
            if(GC.fMana >= GC.GetPowerCost(eLastClickPower) && listAllHero.Count > 0) {
                bAutoAtk = true;
            }
        }
    }

    public void OnReadyPower(CC.PowerKey eID) {
        eSelectedPower = eID;
        // The power stored in GC takes priority over the power just selected.
        if (GC.eLastPower != CC.PowerKey.eNone) { 
            eLastClickPower = GC.eLastPower;
        } else {
            eLastClickPower = eSelectedPower;
        }
    }

    public bool isUnitTouchable {
        get {
            // Outside battle every unit can be touched. In battle, touching needs either no power
            // selected or a power that targets an ally or an enemy.
            if (!GC.eDungeonUIType.Equals(CC.UIActionType.eBattle)) {
                return true;
            }

            CC.TargetFindType eTarget = CC.TargetFindType.eNone;
            if (eSelectedPower != CC.PowerKey.eNone) {
                eTarget = BData.GetPower(eSelectedPower).eTarget;
            }

            return eSelectedPower == CC.PowerKey.eNone || eTarget.Equals(CC.TargetFindType.eAlly) || eTarget.Equals(CC.TargetFindType.eEnemy);
        }
    }

    public void OnClickBackground() {
        // 마왕 사용
        if (GC.eDungeonUIType != CC.UIActionType.eBattle)
            return;

        Unit unitMW = unitCloseMW;
        OnActivePower(eSelectedPower, unitMW);

        //해설까지 끄면 커스텀 조건이 귀찮아지니 간단하게 그냥 해설만 끄는 걸로.
        if (itemBuffDesc.gameObject.activeSelf) {
            itemBuffDesc.gameObject.SetActive(false);
        }
        // Removes the pick marker before clearing the reference, or it would stay on screen.
        if(itemSelectBuff != null) {
            itemSelectBuff.imgPick.gameObject.SetActive(false);
            itemSelectBuff = null;
        }
    }

    public string GetPowerDesc(CC.PowerKey eID) {
        // A description is built on the first request and cached by key. Later requests get the
        // cached text, with the MWUnit.fFixAtk value from that first call.
        if (!dictPowerDesc.ContainsKey(eID)) {
            dictPowerDesc.Add(eID, GC.GetPowerDesc(eID, MWUnit.fFixAtk));
        }

        return dictPowerDesc[eID];
    }
}
