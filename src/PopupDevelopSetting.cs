/*
 * Developer test popup whose buttons act on game state directly. Pack and challenge actions turn
 * the dropdown index into a key through a fixed switch, so the dropdown options must stay in the
 * same order as the cases. CountNeedMaseog prices every remaining purchase of the chosen pack.
 * UnlockAllPack makes those purchases, saves, refreshes and then calls CountNeedMaseog again so
 * the alert shows the new total. The static RushmodeTestSetting fills an 18-cell room grid,
 * monsters, the dataMW unit and prisoners, using RushmodeTestSetter for room lists and for the
 * static SettedPrison and SettedAlter slots that allow only one of each.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

// 게임 개발 테스트 설정 팝업
public class PopupDevelopSetting : UIPage
{
    /// <summary>
    /// Assigned in Start, so it stays null until an instance's Start has run.
    /// </summary>
    public static PopupDevelopSetting single;
    public Text textUnlockPackAlert;
    public Dropdown goTaskPick;
    public Dropdown ddPack;
    public Dropdown ddChallenge;
    public Toggle tgRushmodeTest;

    /// <summary>
    /// Static so the value outlives this popup; in this code only RushmodeTestChange writes it.
    /// </summary>
    public static bool isRushmodeTest;

    protected override void Start()
    {
        base.Start();
        single = this;
        // Clears the alert so no count shows until CountNeedMaseog runs.
        textUnlockPackAlert.text = string.Empty;
        GC.SetVIP(true);
        UIMgr.RemoveTop(true);
    }

    // 리셋
    public void Reset()
    {
    }

    public void PickTask()
    {
    }

    public void CountNeedMaseog()
    {
        // Index 0–6 selects a pack key in the order of the cases below; any other index leaves
        // eNone.
        var pack = ddPack.value;
        int nRequireMaseog = 0;

        CC.ValueKey eKey = CC.ValueKey.eNone;

        switch (pack)
        {
            case 0:
                eKey = CC.ValueKey.eRebirthPack1;
                break;
            case 1:
                eKey = CC.ValueKey.eWakePack;
                break;
            case 2:
                eKey = CC.ValueKey.eAdvancedPack;
                break;
            case 3:
                eKey = CC.ValueKey.eFallenPack;
                break;
            case 4:
                eKey = CC.ValueKey.eAdventurePack;
                break;
            case 5:
                eKey = CC.ValueKey.eMythPack;
                break;
            case 6:
                eKey = CC.ValueKey.eConquerorPack;
                break;
        }

        CC.RebirthStorePackData packData = BData.GetRebirthStorePackData(eKey);

        // Each detail item adds (nMax − total bought) × the pack's nCost; for example, items with
        // nMax 3 and 5, bought 1 and 5, at nCost 100 give 2×100 + 0×100 = 200.
        for (int i = 0; i < packData.listDetail.Count; i++)
        {
            var iKey = packData.listDetail[i];
            CC.RebirthStoreData data = BData.GetRebirthStore(iKey);
            var buyCnt = GC.GetRebirthStoreTotalBuyCnt(iKey);
            int needBuyCnt = data.nMax - buyCnt;
            nRequireMaseog += needBuyCnt * packData.nCost;
        }

        long nCurrentMaseog = GC.uMaseog;

        // Both numbers use N0 group separators; the red notice is appended only when the required
        // amount exceeds the current one, e.g. 200 against 150.
        textUnlockPackAlert.text = "필요마석 : " + nRequireMaseog.ToString("N0") + " / 현재 마석" + nCurrentMaseog.ToString("N0") +
            ((nRequireMaseog > nCurrentMaseog) ? "<color=red>(**VIP 활성화 주의**)</color>" : string.Empty);
    }

    public void UnlockAllPack()
    {
        // Same index-to-key mapping as CountNeedMaseog; the two switches must be kept in step.
        int pack = ddPack.value;

        CC.ValueKey eKey = CC.ValueKey.eNone;

        switch (pack)
        {
            case 0:
                eKey = CC.ValueKey.eRebirthPack1;
                break;
            case 1:
                eKey = CC.ValueKey.eWakePack;
                break;
            case 2:
                eKey = CC.ValueKey.eAdvancedPack;
                break;
            case 3:
                eKey = CC.ValueKey.eFallenPack;
                break;
            case 4:
                eKey = CC.ValueKey.eAdventurePack;
                break;
            case 5:
                eKey = CC.ValueKey.eMythPack;
                break;
            case 6:
                eKey = CC.ValueKey.eConquerorPack;
                break;
        }

        CC.RebirthStorePackData packData = BData.GetRebirthStorePackData(eKey);

        // Called once with count 0 before the per-item purchases.
        GC.BuyRebirthStore(eKey, 0);

        for (int i = 0; i < packData.listDetail.Count; i++)
        {
            var iKey = packData.listDetail[i];
            CC.RebirthStoreData data = BData.GetRebirthStore(iKey);
            var buyCnt = GC.GetRebirthStoreTotalBuyCnt(iKey);
            // The remaining count is read once before the inner loop, so the calls inside it do
            // not change how many times it repeats.
            int needBuyCnt = data.nMax - buyCnt;

            for (int j = 0; j < needBuyCnt; j++)
            {
                // Each remaining purchase makes one BuyRebirthStore call with count 1 and one
                // UnlockRebirthStoreItem call for the item.
                GC.BuyRebirthStore(eKey, 1);
                GC.UnlockRebirthStoreItem(eKey, iKey);
            }
        }

        // The count shown is nBuyCnt read after all purchases, not the number bought in this call.
        UIMgr.SetMsg(packData.strName + "(" + GC.GetPlayerRebirthStoreData(packData.eKey).nBuyCnt.ToString("N0") + ") 전체 아이템 지급 완료", true);

        // 즉시 저장
        SaveManager.PlayerDataSave();
        // These refreshes run after the save, and the title page flag is set only when
        // pageTitle.obj exists.
        BData.RefreshGameData();
        BData.ResetMWUnlockItem();
        if (pageTitle.obj != null)
            pageTitle.obj.bRefreshRebirthFactor = true;

        // Recomputes the alert from the updated buy counts.
        CountNeedMaseog();
    }

    public void AllDifficultClear()
    {
        // Adds each of the five difficulty types in turn to listClearDifficultType.
        GC.current.listClearDifficultType.Add(CC.DifficultType.eNormal);
        GC.current.listClearDifficultType.Add(CC.DifficultType.eHard);
        GC.current.listClearDifficultType.Add(CC.DifficultType.eOrdeal);
        GC.current.listClearDifficultType.Add(CC.DifficultType.eLegend);
        GC.current.listClearDifficultType.Add(CC.DifficultType.eMyth);

        UIMgr.SetMsg("전체 난이도 Clear", true);
    }

    public void ClearChallengeBattle()
    {
        // Index 0–8 selects a challenge key in case order; any other index leaves eNone.
        var key = ddChallenge.value;

        CC.ChallengeBattleKey ChallengeKey = CC.ChallengeBattleKey.eNone;

        switch (key)
        {
            case 0:
                ChallengeKey = CC.ChallengeBattleKey.eMetronome;
                break;
            case 1:
                ChallengeKey = CC.ChallengeBattleKey.eChoiceAB;
                break;
            case 2:
                ChallengeKey = CC.ChallengeBattleKey.eCareMawang;
                break;
            case 3:
                ChallengeKey = CC.ChallengeBattleKey.ePoorTenant;
                break;
            case 4:
                ChallengeKey = CC.ChallengeBattleKey.eBreakIllusion;
                break;
            case 5:
                ChallengeKey = CC.ChallengeBattleKey.eUnknownFate;
                break;
            case 6:
                ChallengeKey = CC.ChallengeBattleKey.eEarthquake;
                break;
            case 7:
                ChallengeKey = CC.ChallengeBattleKey.ePrimitiveBattle;
                break;
            case 8:
                ChallengeKey = CC.ChallengeBattleKey.eFixedFate;
                break;
        }

        // Marks difficulty indices 0 to 3 as cleared for the chosen challenge, matching the
        // all-difficulty message below.
        for (int i = 0; i < 4; i++)
        {
            GC.ChallengeBattleClear(ChallengeKey, i, true);
        }
        
        UIMgr.SetMsg(BData.GetChallengeBattle(ChallengeKey).strName + " 도전모드 전 난이도 Clear!", true);
    }

    public void RushmodeTestChange()
    {
        isRushmodeTest = tgRushmodeTest.isOn;
    }

    #region 라쉬모드 세팅

    /// <summary>
    /// Experience given to every placed room, to dataMW, and, scaled by a random 0.8–1.2, to each
    /// created monster.
    /// </summary>
    const long monsterExp_inRushTest = 500000L;

    // 미니맵(지형) 테스트 세팅
    public static void RushmodeTestSetting()
    {
        // 층수
        int startFloor = 2;
        // Room grades 2–9 filter the room lists and monster grades 3–9 filter candidate units;
        // both ranges are inclusive.
        int endFloor = 9;
        int monGradeMin = 3;
        int monGradeMax = 9;

        GC.nDay = 990; // 100으로 나눴을때 9가되므로 트랩1이 세팅되게됨
        GC.nBossBattle = 4;

        // 만족도 트리
        for (int j = 0; j <= 18; j++)
            GC.SetTaskTreePoint(5, j);

        // A single {5, 18} row, which is the last point the loop above set.
        GC.current.arrLastActionPoint = new int[,] { { 5, 18 } };

        // 던전 확장
        GC.AddRelic(CC.RelicKey.eDungeonExpand, true);
        GC.AddRelic(CC.RelicKey.eDungeonExpand2, true);
        GC.AddRelic(CC.RelicKey.eDungeonExpand3, true);

        // 지상
        for (int r = -1; r <= 1; r++)
        {
            // Rows −1 to 1 by columns 0 to 5 give 18 cells: columns 0–2 get trap rooms, 3–4 fight
            // rooms and 5 a function room.
            for (int c = 0; c < 6; c++)
            {
                List<CC.RoomData> listRoom;

                if (c < 3)
                {
                    // 트랩 N / 함정 N
                    listRoom = RushmodeTestSetter.GetRandomRoomList(startFloor, endFloor, CC.RoomType.eTrap);
                }
                else if (c < 5)
                {
                    // 전투 N
                    listRoom = RushmodeTestSetter.GetRandomRoomList(startFloor, endFloor, CC.RoomType.eFight);
                }
                else
                {
                    // 기능 N
                    listRoom = RushmodeTestSetter.GetRandomRoomList(startFloor, endFloor, CC.RoomType.eFunction);
                }

                CC.RoomKey settedKey = CC.RoomKey.eNone;

                // Draws until a key is placed. When a prison or altar is picked and one is already
                // placed, the pick is removed from this cell's list and the draw repeats. The
                // slots are static and not cleared here, so a placement from an earlier call also
                // counts.
                while (settedKey == CC.RoomKey.eNone)
                {
                    // The int overload of Random.Range excludes the upper bound, so the index
                    // stays within the list.
                    var randIndex = UnityEngine.Random.Range(0, listRoom.Count);
                    var pickRoom = listRoom[randIndex];

                    settedKey = pickRoom.eRoomKey;

                    // 포로수용소, 제단 중복 설치 불가
                    if ((pickRoom.bPrison && RushmodeTestSetter.SettedPrison != null) ||
                        (pickRoom.bAlter && RushmodeTestSetter.SettedAlter != null))
                    {
                        listRoom.RemoveAt(randIndex);
                        settedKey = CC.RoomKey.eNone;
                    }
                    else
                    {
                        // Reuses the area already at (c, r) or creates one; the returned area is
                        // recorded as the prison or altar when the pick is one.
                        var settedRoom = RushmodeTestSetter.SetAreaBlueprintSafe(c, r, settedKey);

                        if (pickRoom.bPrison)
                            RushmodeTestSetter.SettedPrison = settedRoom;

                        if (pickRoom.bAlter)
                            RushmodeTestSetter.SettedAlter = settedRoom;

                        // Experience is set before AutoLevelUpRoom is called on the room.
                        settedRoom.nNewExp = monsterExp_inRushTest;
                        GC.AutoLevelUpRoom(settedRoom);
                    }
                }
            }
        }

        // 던전 크리처 테스트

        // 보유 몬스터
        List<CC.UnitData> candidate = new List<CC.UnitData>();
        // Inclusive grade filter applied to both unlocked unit lists.
        Predicate<CC.UnitData> pred = (mon) => monGradeMin <= mon.byGrade && mon.byGrade <= monGradeMax;
        candidate.AddRange(BData.listUnlockMonster.FindAll(pred));
        candidate.AddRange(BData.listUnlockModiMonster.FindAll(pred));

        // Twenty draws; each removes its pick, so no pool entry is used twice.
        for (int dc = 20; 0 < dc; dc--)
        {
            var randIndex = UnityEngine.Random.Range(0, candidate.Count);
            var randID = candidate[randIndex].sID;
            candidate.RemoveAt(randIndex);

            CC.PlayerMonsterData monster = GC.CreateNewPlayerMonster(GC.GetNewPlayerMonsterData((short)randID), false);

            // Random.Range with floats includes both ends; e.g. a factor of 0.9 gives 450000, and
            // the long cast truncates any fraction.
            monster.nNewExp = (long)(monsterExp_inRushTest * UnityEngine.Random.Range(0.8f, 1.2f));
            GC.AutoLevelUpMonster(monster, true);
        }

        // Sorting and auto placement on pageDefence.obj are deferred 3 seconds through a coroutine
        // on SaveManager.obj.
        TestDispatcher.LateCall(() =>
        {
            pageDefence.obj.RefreshBatchMonsterListSort(false);
            pageDefence.obj.AutoMonsterBatch();
        }, 3f);

        // 나 테스트
        GC.current.dataMW.nNewExp = monsterExp_inRushTest;
        // Same experience as the rooms, with false as the second argument where the monsters pass
        // true.
        GC.AutoLevelUpMonster(GC.current.dataMW, false);

        // 포로 수용소에 잡혀있는 포로 50명 테스트

        if (RushmodeTestSetter.SettedPrison != null)
        {
            var cnt = GC.GetPlayerPrisonerList(false).Count;
            var candidate2 = BData.GetHeroByGrade(CC.TaskKey.eGeneralBattle);
            // Runs only when a prison slot is set; 50 heroes are drawn with replacement from the
            // eGeneralBattle list, so the same hero can be added more than once.
            for (int i = 0; i < 50; i++)
            {
                var ran = UnityEngine.Random.Range(0, candidate2.Count);
                CC.UnitData hero = candidate2[ran];
                GC.CreateNewPlayerPrisoner(hero.sID);
            }
        }
    }
    #endregion

    public void OnClose()
    {
        UIMgr.RemoveTop(true);
    }
}
