using System;
using System.IO;
using System.Linq;
using CC;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The new-game wizard's choices: demon lord, skins, modes, challenges, carry-over, bans, difficulty, the start, and the title's other buttons.</summary>
public class TitleTests
{
    static T[] Active<T>() where T : Component => Object.FindObjectsOfType<T>();
    static string State => GameRun.Text("pageTitle.obj.StateMgr.nowState");
    /// <summary>
    /// Title to normal battle mode, one step per '|'-separated command, split by Do.
    /// </summary>
    const string Mode = "call pageTitle.OnNext|call pageTitle.OnNext|call pageTitle.SelectNormalBattle|call pageTitle.OnNext";
    static GameRun Do(GameRun run, string commands) => run.Do(commands.Split('|'));

    /// <summary>Rebirth levels recorded as a game over records them (10 maseog each), then rebirth-store items bought with that maseog and the store closed.</summary>
    static void Earn(int nLevels, params ValueKey[] arrItems)
    {
        for (int i = 0; i < nLevels; i++)
        {
            // Adds exactly the experience needed for the current level, so each pass raises one
            // level.
            GC.nUserRebirthExp += GC.CalcNeedExpUserRebirth(GC.nUserRebirthLv);
            GC.LevelUpUserRebirth();
        }
        foreach (ValueKey eItem in arrItems)
        {
            // The pack holding the item is bought first; the item can only be unlocked from a
            // bought pack.
            ValueKey ePack = BData.GetRebirthPackOfItem(eItem).eKey;
            GC.BuyRebirthStore(ePack);
            GC.UnlockRebirthStoreItem(ePack, eItem);
        }
        // Factors are refreshed and the title re-initialised so the new purchases show. The save
        // makes them survive Restart.
        GC.RefreshRebirthStoreFactor(true);
        pageTitle.obj.InitState();
        SaveManager.PlayerDataSave();
    }

    /// <summary>A played run given up from the title: its monsters and rooms stay in the save for the next run.</summary>
    static GameRun AfterARun(int nLevels, params ValueKey[] arrItems)
    {
        // Restart leaves the new run active on the title, so OnRetire below has a run to give up.
        // Its monsters and rooms remain in the save.
        GameRun run = GameRun.NewGame().Restart();
        Earn(nLevels, arrItems);
        return run.Do("call pageTitle.OnRetire", "call PopupMsg.ClickYes", "wait 1", "call PopupGameOver.Rebirth", "wait 4");
    }

    /// <summary>Difficulties cleared up to nClearDiff, as a game over records it; the next start sorts them into cleared types.</summary>
    static GameRun Cleared(int nClearDiff)
    {
        GameRun run = GameRun.Title();
        // Saved and then restarted because the cleared count is sorted into cleared types only at
        // start-up.
        GC.nClearDiff = nClearDiff;
        SaveManager.PlayerDataSave();
        return run.Restart();
    }

    [Fact]
    public void CharSelectShowsTheLordsPowersAndSkinsAndLockedSkinsStopTheWizard()
    {
        GameRun run = GameRun.Title().Do("call pageTitle.OnNext", "call pageTitle.SelectMW eMWTest2", "call pageTitle.SelectMWPower eBatswarm true");
        Assert.Equal("eMWTest2", GameRun.Text("pageTitle.obj.eSelectedMawang"));
        Assert.Contains("POWER_eBatswarm", GameRun.Text("pageTitle.obj.textMWPowerDesc.text"));
        Assert.Equal(4, Active<PowerElt>().Length);
        Assert.False(pageTitle.obj.goMainMWLock.activeSelf);

        // Skin -1 selects the locked beyond skin. Next is then refused and the state stays
        // eCharSelect.
        run.Do("call pageTitle.SelectSkin -1", "call pageTitle.OnNext");
        Assert.Equal("UNITSKIN_eElizabethBeyond", pageTitle.obj.txtMWName.text);
        Assert.Contains("pageTitle/txtMainMWLock: Locked", run.Screen);
        Assert.Equal("eCharSelect", State);

        run.Do("call pageTitle.SelectSkin 1", "call pageTitle.OnNext");
        Assert.Equal("eSelectBattleMode", State);
    }

    [Fact]
    public void SkinIsBoughtWithMaseogOnlyWhenThereIsEnough()
    {
        GameRun run = GameRun.Title();
        // Four levels give 40 maseog, short of the 50 price: the button is disabled and no prompt
        // opens.
        Earn(4);
        run.Do("call pageTitle.OnNext", "call pageTitle.SelectSkin 1", "call pageTitle.OnBuySkin");
        Assert.Equal("50", pageTitle.obj.textSkinSalePrice.text);
        Assert.False(pageTitle.obj.btnSkinSale.interactable);
        Assert.Empty(Active<PopupMsg>());

        run.Do("call pageTitle.OnBack");
        // One more level makes exactly 50. Buying it leaves 0, which must still be 0 after the
        // restart.
        Earn(1);
        run.Do("call pageTitle.OnNext", "call pageTitle.SelectSkin 1", "call pageTitle.OnBuySkin");
        Assert.Contains("PopupMsg(Clone)/textMsg: Buy this skin for 50 maseog?", run.Screen);
        run.Do("call PopupMsg.ClickYes", "call pageTitle.OnNext");
        Assert.Equal(0L, GC.uMaseog);
        Assert.False(pageTitle.obj.goMainMWLock.activeSelf);
        Assert.Equal("eSelectBattleMode", State);

        run.Restart();
        Assert.Contains(UnitSkinKey.eLilithWake, GC.current.listUnlockUnitSkin);
        Assert.Equal(0L, GC.uMaseog);
        Assert.False(GC.isVIP);
    }

    [Fact]
    public void ChallengeIsRefusedBeforeHardAndRushStartsOnTheLastLevelOfTheChosenType()
    {
        // With only the first difficulty type cleared, the challenge button is refused and the
        // mode stays normal.
        GameRun run = Do(Cleared(1), Mode).Do("call pageTitle.ChangeDiff 1", "call pageTitle.ChangeDiff 1", "call pageTitle.OnBack", "call pageTitle.SelectChallengeBattle");
        Assert.Contains("PopupMsg(Clone)/textMsg: Clear the Hard difficulty to open challenges.", run.Screen);
        Assert.Equal(BattleMode.eNormal, pageTitle.obj.eSelectBattleMode);

        run.Do("call PopupMsg.ClickYes", "call pageTitle.SelectUnknownBattle1", "call pageTitle.OnNext");
        Assert.Equal("eDifficult", State);
        // Rush starts on 10, the last level of the chosen type. One step down from 10 reaches 0,
        // and one step up returns to 10.
        Assert.Equal("10", GameRun.Text("pageTitle.obj.nTempDiff"));
        run.Do("call pageTitle.ChangeDiff -1");
        Assert.Equal("0", GameRun.Text("pageTitle.obj.nTempDiff"));
        run.Do("call pageTitle.ChangeDiff 1", "call pageTitle.OnNext", "call pageTitle.OnNext", "wait 3");
        Assert.Equal(BattleMode.eRush, GC.current.eBattleMode);
        Assert.Equal(10, GC.nDifficult);
    }

    [Fact]
    public void ChallengeIsPickedInItsPopupAndPreviewedBeforeTheStart()
    {
        GameRun run = Do(Cleared(17), "call pageTitle.OnNext|call pageTitle.OnNext|call pageTitle.SelectChallengeBattle|call pageTitle.OnNext|call pageTitle.OnNext");
        Assert.Equal("eBattleModeList", State);
        run.Do("call pageTitle.NextChallenge", "call pageTitle.ViewChallengeBattle", "call PopupChallengeBattle.SelectHard", "call PopupChallengeBattle.ViewDifficult");
        Assert.Contains("PopupChallengeBattle(Clone)/textChallengeName: CHALLENGEBATTLE_eChoiceAB", run.Screen);
        Assert.Contains("PopupDifficult(Clone)/textDiffTitle: Ordeal", run.Screen);

        run.Do("call PopupDifficult.OnClick", "call PopupChallengeBattle.SelectChallenge");
        Assert.Equal("eChallengeBattlePreview", State);
        Assert.Contains("pageTitle/textSelectChallengeBattleName: CHALLENGEBATTLE_eChoiceAB", run.Screen);
        Assert.Contains("pageTitle/textChallengeBattlePreviewStatDiff: <color=orange>Difficulty</color> : Hard", run.Screen);
        Assert.Contains("pageTitle/textChallengeBattlePreviewReward: <color=orange>Rewards</color> / EXP x200 % / REBSTORE_eRoomContainerx1", run.Screen);

        run.Do("call pageTitle.OnNext", "wait 3");
        Assert.Equal((BattleMode.eChallenge, ChallengeBattleKey.eChoiceAB, 2), (GC.current.eBattleMode, GC.current.eChallengeBatteKey, (int)GC.current.nChallengeBattleDiff));
        Assert.Equal(17, GC.nDifficult);
    }

    [Fact]
    public void MonstersAndRoomsAreCarriedIntoTheNextRunUpToTheirMaximums()
    {
        GameRun run = Do(AfterARun(5, ValueKey.eSuccessionMon, ValueKey.eMonsterContainer, ValueKey.eRoomContainer), Mode);
        Assert.Equal("eMonSucc", State);
        ScrollItemSuccPlayerMon[] cards = Active<ScrollItemSuccPlayerMon>();
        // Four monsters are offered but only one succession slot exists, so the second pick is
        // refused with 1/1.
        Assert.Equal(4, cards.Length);
        pageTitle.obj.SelectSuccMon(cards[0]);
        pageTitle.obj.SelectSuccMon(cards[1]);
        Assert.Contains("PopupMsg(Clone)/textMsg: No slots left.", run.Screen);
        Assert.Equal("1/1", pageTitle.obj.textSaveCnt.text);

        run.Do("call PopupMsg.ClickYes", "call pageTitle.OnNext");
        Assert.Equal("eMonContainer", State);
        // Picking the monster already carried over asks to cancel. No keeps it, and the other card
        // goes into the container.
        pageTitle.obj.SelectSuccMon(cards[0]);
        Assert.Contains("PopupMsg(Clone)/textMsg: Cancel the succession?", run.Screen);
        run.Do("call PopupMsg.ClickNo");
        pageTitle.obj.SelectSuccMon(cards[1]);
        run.Do("call pageTitle.OnNext");
        Assert.Equal("eRoomContainer", State);
        pageTitle.obj.SelectSuccRoom(Active<ScrollItemSuccPlayerRoom>().Single());
        run.Do("call pageTitle.OnNext", "call pageTitle.OnNext", "call pageTitle.OnNext", "wait 3");

        Assert.Equal(new[] { cards[0].data.sID }, GC.listSuccMonster.Select(m => m.sID));
        Assert.Equal(new[] { cards[1].data.sID }, GC.listSaveMonster.Select(m => m.sID));
        Assert.Equal(new[] { RoomKey.eBattle }, GC.listSaveRoom.Select(r => r.eRoomID));
        Assert.Contains("PopupSuccession(Clone)/textMonTitle: Monster Succession", run.Screen);
    }

    [Fact]
    public void BannedMonsterStaysOutOfTheRunAndBansStopAtTheCap()
    {
        GameRun run = Do(AfterARun(3, ValueKey.eMonsterBan, ValueKey.eRelicBan, ValueKey.eRoomBan), Mode);
        Assert.Equal("eItemBanOption", State);
        BanContentItem[] rows = Active<BanContentItem>();
        Assert.Equal(new[] { DicKinds.eMonster, DicKinds.eRelic, DicKinds.eRoom }, rows.Select(r => r.banType));
        pageTitle.obj.goMonsterBanOption.OnClickNormal(rows[0]);
        DicItem[] items = Active<DicItem>();
        short sBanned = items[0].unitData.sID;
        pageTitle.obj.OnSelectBanItem(items[0]);
        Assert.Contains("pageTitle/textAddBanDetail: Ban", run.Screen);
        pageTitle.obj.SetBanDetailButton();
        // Each ban kind allows one ban, so a second direct ban is refused.
        pageTitle.obj.DirectBan(items[1]);
        Assert.Contains("PopupMsg(Clone)/textMsg: No bans left.", run.Screen);

        run.Do("call PopupMsg.ClickYes", "call pageTitle.OnClickBanSetClose");
        Assert.Equal("eItemBanOption", State);
        Assert.Equal("1 / 1", rows[0].txtItemNormalCounter.text);
        run.Do("call pageTitle.OnNext", "call pageTitle.OnNext", "call pageTitle.OnNext", "call PopupBattleConfirm.StartGame", "wait 3");
        Assert.Equal(new[] { sBanned }, GC.current.listBanMonster);
        // The banned monster leaves the grade pool while the next one stays in it.
        Assert.DoesNotContain(BData.GetMonsterByGrade(0, 5), u => u.sID == sBanned);
        Assert.Contains(BData.GetMonsterByGrade(0, 5), u => u.sID == items[1].unitData.sID);
    }

    [Theory]
    [InlineData(0, 0)]
    [InlineData(1, 10)]
    public void DifficultyGoesUpToTheLastLevelOfTheTypeAfterTheLastClearedOne(int nClearDiff, int nHighest)
    {
        // Right is pressed until it disables, which marks the highest open level.
        GameRun run = Do(Cleared(nClearDiff), Mode);
        while (pageTitle.obj.btnDiffSelectRight.interactable) run.Do("call pageTitle.ChangeDiff 1");
        Assert.Equal(nHighest.ToString(), GameRun.Text("pageTitle.obj.nTempDiff"));
        Assert.True(pageTitle.obj.goDiffSelectLock.activeSelf);
        // Rebirth EXP is 100 % plus 10 per level: level 0 gives 100 %, level 10 gives 200 %.
        Assert.Equal("(Rebirth EXP " + (100 + nHighest * 10) + " %)", pageTitle.obj.textDiffBonusEXP.text);
        run.Do("call pageTitle.WarnDiffLock");
        Assert.Contains("PopupMsg(Clone)/textMsg: Survive 100 days on the last level of the previous difficulty to unlock it.", run.Screen);
    }

    /// <summary>Hard cleared and Ordeal cleared, and the first lord past rebirth level 14 with its wake and beyond skins: a game over makes it beyond.</summary>
    static GameRun Veteran()
    {
        // The skin is bought before the retire so the game over sees both of this lord's skins.
        // Fourteen levels take it past level 14.
        GameRun run = GameRun.NewGame().Restart();
        Earn(5);
        run.Do("call pageTitle.OnNext", "call pageTitle.SelectSkin 1", "call pageTitle.OnBuySkin", "call PopupMsg.ClickYes", "call pageTitle.OnBack");
        PlayerRebirthData mw = GC.GetMWRebirthData(MawangKey.eMWTest);
        for (int i = 0; i < 14; i++)
        {
            mw.nExp += GC.CalcNeedExpMawangRebirth(mw.nRebirthLv);
            GC.LevelUpMawangRebirth(mw);
        }
        GC.AddChallengeBattleReward(ItemType.eMWBeyond, "1001");
        // 25 cleared difficulties open the custom difficulty and Ordeal states that the tests
        // below step through.
        GC.nClearDiff = 25;
        return Do(run.Do("call pageTitle.OnRetire", "call PopupMsg.ClickYes", "wait 1", "call PopupGameOver.Rebirth", "wait 4").Restart(), Mode);
    }

    [Fact]
    public void CustomDifficultyRaisesTheRewardExpAndGoesIntoTheRun()
    {
        GameRun run = Veteran().Do("call pageTitle.OnNext", "call pageTitle.OnNext");
        Assert.Equal("eCustomDifficult", State);
        ScrollItemCustomDifficult[] items = Active<ScrollItemCustomDifficult>();
        Assert.Equal(12, items.Length);
        // The second item is already at 0, so its -1 does nothing. Two points on the first make 15
        // %.
        items[0].AddStat(1);
        items[0].AddStat(1);
        items[1].AddStat(-1);
        Assert.Equal("Bonus EXP : 15 %", pageTitle.obj.textCustomDifficultTotalPer.text);
        Assert.Equal("2/10", items[0].textStatCount.text);
        Assert.Equal("0/10", items[1].textStatCount.text);
        items[0].ShowTooltip(items[0].transform as RectTransform);
        // The tooltip is parented inside the custom panel so that it draws over it.
        Assert.Same(pageTitle.obj.goCustomDifficult.transform, GC.tooltipScroll.rtTooltip.parent);

        run.Do("call pageTitle.OnNext", "call pageTitle.OnNext", "call PopupBattleConfirm.StartGame", "wait 3", "call pageDefence.OnClickDifficultMenu", "call PopupDifficult.OnClickCustomDifficult", "wait 1");
        Assert.Equal(2, GC.current.dictCustomDifficult[CustomDifficultKey.eLegend]);
        Assert.Contains("PopupCustomDifficult(Clone)/textCustomDifficultTotalPer: Bonus EXP : 15 %", run.Screen);
    }

    [Fact]
    public void BeyondPointsAreSpentPerCategoryAndUnspentOnesAreWarnedAtTheStart()
    {
        GameRun run = Veteran();
        Assert.Equal("eMWBeyond", State);
        Assert.Contains("pageTitle/textBeyondDesc: Beyond Points : 1 / Spend the points across the four categories.", run.Screen);
        run.Do("call pageTitle.OnNext", "call pageTitle.OnNext", "call pageTitle.OnNext", "call pageTitle.OnNext");
        // 0/1 in the confirmation means the point was left unspent.
        Assert.Contains("PopupBattleConfirm(Clone)/listInfo/textCnt: 0/1", run.Screen);

        run.Do("call ScrollItemBattlePreviewConfirm.OnEdit");
        Assert.Equal("eMWBeyond", State);
        ScrollItemMWBeyond[] items = Active<ScrollItemMWBeyond>();
        Assert.Equal(12, items.Length);
        // Only one point exists, so of these three additions only one takes.
        items[3].AddStat(1);
        items[0].AddStat(1);
        items[1].AddStat(1);
        Assert.Equal(new[] { 1, 0, 0, 0 }, items.Take(4).Select(i => i.nStat));
        Assert.Equal("1/1", pageTitle.obj.textBeyondCategory_1_StatPoint.text);
        run.Do("call pageTitle.OnEditDifficult", "call pageTitle.OnNext", "call pageTitle.OnNext");
        Assert.Contains("pageTitle/textBattlePreviewBeyondStat: Beyond Points (1/1)", run.Screen);
        run.Do("call pageTitle.OnNext", "wait 3");
        Assert.Equal(1, GC.GetMWRebirthData(MawangKey.eMWTest).dictBeyondStat[BeyondTSKey.eTSPreventBetrayReduce]);
    }

    [Fact]
    public void BeyondRowsComeBackInThePreviewWhenABeyondLordFollowsAnother()
    {
        GameRun run = Veteran().Do("call pageTitle.OnBack", "call pageTitle.OnBack", "call pageTitle.SelectMW eMWTest2", "call pageTitle.OnNext", "call pageTitle.OnNext", "call pageTitle.OnNext", "call pageTitle.OnNext");
        Assert.Equal("eBattlePreview", State);
        // This lord has no beyond, so the preview hides the beyond rows. Switching back to eMWTest
        // must show them again.
        Assert.False(pageTitle.obj.goBattlePreviewBeyond.activeSelf);
        run.Do("call pageTitle.OnBack", "call pageTitle.OnBack", "call pageTitle.OnBack", "call pageTitle.OnBack", "call pageTitle.SelectMW eMWTest",
            "call pageTitle.OnNext", "call pageTitle.OnNext", "call pageTitle.OnNext", "call pageTitle.OnNext", "call pageTitle.OnNext");
        Assert.Equal("eBattlePreview", State);
        Assert.True(pageTitle.obj.goBattlePreviewBeyond.activeSelf && pageTitle.obj.goBattlePreviewBeyondStat.activeSelf);
    }

    [Fact]
    public void AUniqueRoomMovedToStorageCanBeCarriedOverAgain()
    {
        GameRun run = GameRun.NewGame().Restart();
        Earn(5, ValueKey.eSuccessionRoom, ValueKey.eRoomContainer);
        // Turning a battle room of the blueprint into a prison gives the save a prison to carry
        // over.
        GC.GetBluePrintList(false).First(a => a.eRoomID == RoomKey.eBattle).eRoomID = RoomKey.ePrison;
        Do(run.Do("call pageTitle.OnRetire", "call PopupMsg.ClickYes", "wait 1", "call PopupGameOver.Rebirth", "wait 4"), Mode);
        Assert.Equal("eRoomSucc", State);
        ScrollItemSuccPlayerRoom Prison() => Active<ScrollItemSuccPlayerRoom>().Single(r => r.data.eRoomID == RoomKey.ePrison);
        pageTitle.obj.SelectSuccRoom(Prison());
        run.Do("call pageTitle.OnNext");
        // Selecting it again in the container step moves it into storage. Going back and selecting
        // it once more asks to take it out.
        pageTitle.obj.SelectSuccRoom(Prison());
        run.Do("call PopupMsg.ClickYes", "call pageTitle.OnBack");
        pageTitle.obj.SelectSuccRoom(Prison());
        Assert.Contains("PopupMsg(Clone)/textMsg: Take it out of storage?", run.Screen);
    }

    [Fact]
    public void PreviewConfirmsUnusedPicksAndStartsDayZeroWithTheChosenLordAndSkin()
    {
        GameRun run = GameRun.Title();
        Earn(1, ValueKey.eSuccessionMon);
        Do(run, "call pageTitle.OnNext|call pageTitle.SelectMW eMWTest2|call pageTitle.OnNext|call pageTitle.SelectNormalBattle|call pageTitle.OnNext|call pageTitle.OnNext|call pageTitle.OnNext");
        Assert.Equal("eBattlePreview", State);
        Assert.Contains("pageTitle/textBattlePreviewMWLv: Elizabeth Lv.1", run.Screen);
        run.Do("call pageTitle.OnNext");
        Assert.Contains("PopupBattleConfirm(Clone)/listInfo/textName: Monster Succession", run.Screen);
        run.Do("call ScrollItemBattlePreviewConfirm.OnEdit");
        Assert.Equal("eMonSucc", State);

        run.Do("call pageTitle.OnNext", "call pageTitle.OnNext", "call pageTitle.OnNext", "call PopupBattleConfirm.StartGame", "wait 3");
        Assert.Equal("2_Defence", Engine.activeScene);
        Assert.Equal((0, MawangKey.eMWTest2, UnitSkinKey.eElizabethBikini), ((int)GC.current.nDay, GC.current.eMawang, GC.current.dataMW.eSkinKey));
        Assert.Contains("pageDefence/textDay: D+0", run.Screen);
    }

    [Theory]
    [InlineData(9, false)]
    [InlineData(11, false)]
    [InlineData(0, true)]
    public void NewDungeonPutsPrisonAndAltarInTheFarCornersFromDifficulty11AndRushsBattleRoomBesideTheDarkRoad(int nDiff, bool bRush)
    {
        // Eleven cleared difficulties make level 11 reachable with Right.
        GameRun run = Do(Cleared(11), "call pageTitle.OnNext|call pageTitle.OnNext|call pageTitle." + (bRush ? "SelectUnknownBattle1" : "SelectNormalBattle") + "|call pageTitle.OnNext");
        if (!bRush) run.Do(Enumerable.Repeat("call pageTitle.ChangeDiff 1", nDiff).ToArray());
        run.Do("call pageTitle.OnNext", "call pageTitle.OnNext", "wait 3");
        Assert.Equal(nDiff, GC.nDifficult);
        Func<int, int, PlayerAreaData> area = (x, y) => GC.GetBluePrintList(false).Single(a => a.nGridX == x && a.nGridY == y);
        // Prison at (2, 1) and altar at (2, -1) appear only from difficulty 11; below that neither
        // room exists.
        Assert.Equal(nDiff >= 11, area(2, 1).eRoomID == RoomKey.ePrison && area(2, -1).eRoomID == RoomKey.eAltar);
        Assert.Equal(nDiff >= 11 ? 2 : 0, GC.GetBluePrintList(false).Count(a => a.eRoomID == RoomKey.ePrison || a.eRoomID == RoomKey.eAltar));
        Assert.Equal(RoomKey.eDarkRoad, area(3, 0).eRoomID);
        // Only rush puts three monsters in the room at (2, 0), beside the dark road at (3, 0).
        Assert.Equal(bRush ? 3 : 0, GC.GetPlayerMonsterList(false).Count(m => m.uBattleAreaUID == area(2, 0).uID));
    }

    [Fact]
    public void LanguageSwitchReloadsTheTitleInTheChosenLanguage()
    {
        GameRun run = GameRun.Title().Do("call pageTitle.OnclickLanuageButton");
        Assert.True(pageTitle.obj.goLanguageList.activeSelf);
        run.Do("call pageTitle.OnLanguage 0", "wait 4");
        Assert.Contains("pageTitle/textNewGame: 새 게임", run.Screen);
        Assert.Contains("pageTitle/textQuit: 종료", run.Screen);
        Assert.Equal(0, GC.option.nLanguage);
        run.Do("call pageTitle.OnLanguage 1", "wait 4");
        Assert.Contains("pageTitle/textNewGame: ニューゲーム", run.Screen);
    }

    [Fact]
    public void RetireOpensTheGameOverScreenAndQuitAsksFirst()
    {
        GameRun run = GameRun.NewGame().Restart().Do("call pageTitle.OnRetire");
        Assert.Contains("PopupMsg(Clone)/textMsg: Give up this run?", run.Screen);
        run.Do("call PopupMsg.ClickNo");
        Assert.True(GC.current.bActive);
        run.Do("call pageTitle.OnRetire", "call PopupMsg.ClickYes", "wait 1");
        Assert.False(GC.current.bActive);
        Assert.Contains("PopupGameOver(Clone)/textTopTitle: Rebirth", run.Screen);
        run.Do("call PopupGameOver.Rebirth", "wait 4");
        Assert.Contains("pageTitle/textNewGame: New Game", run.Screen);
        Assert.DoesNotContain("textContinue", run.Screen);

        run.Do("call pageTitle.OnQuit");
        Assert.Contains("PopupMsg(Clone)/textMsg: Quit the game?", run.Screen);
        run.Do("call PopupMsg.ClickYes");
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void AchievementsAndLeaderboardsSignInFirstWhenSignedOut()
    {
        GameRun run = GameRun.Title();
        GPGSMgr.isLogin = false;
        StringWriter log = new StringWriter();
        TextWriter stderr = Console.Error;
        Console.SetError(log);
        // The first call while signed out only signs in. The log must hold just the two calls made
        // afterwards.
        try { run.Do("call pageTitle.OnShowAchievement"); Assert.True(GPGSMgr.isLogin); run.Do("call pageTitle.OnShowAchievement", "call pageTitle.OnShowLeaderboard"); }
        finally { Console.SetError(stderr); }
        Assert.Equal(new[] { "GPGSMgr.ShowAchievement", "GPGSMgr.ShowLeaderboard" }, log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries));
    }

    [Fact]
    public void HelpPagesStepWithNextAndBackAndCloseAtEitherEnd()
    {
        GameRun run = GameRun.Title().Do("call pageTitle.ShowTutorialBattleMode");
        TutorialControl tuto = pageTitle.obj.Tutorial;
        Assert.Contains("pageTitle/Tutorial/textTitle: Battle Modes", run.Screen);
        Assert.Contains("Rush: / Race to day 1,000", tuto.TextTutorial.text.Replace("\n", " / "));
        // A single page shows neither Next nor Back, and Next then closes it.
        Assert.False(tuto.goTutoNextButton.activeSelf || tuto.goTutoBackButton.activeSelf);
        run.Do("call TutorialControl.OnClickTutorialNextButton");
        Assert.False(tuto.goTutorial.activeSelf);
        run.Do("call TutorialControl.ClickTutorialButton");
        Assert.Equal("Battle Modes", tuto.textTitle.text);

        run.Do("call TutorialControl.ShowTutorial eActionCard", "call TutorialControl.OnClickTutorialNextButton", "call TutorialControl.OnClickTutorialNextButton");
        // On the last page Next is hidden. Back from the first page closes the tutorial.
        Assert.Equal(("Heroes raid the dungeon on battle days. Be ready before they come.", false, true), (tuto.TextTutorial.text, tuto.goTutoNextButton.activeSelf, tuto.goTutoBackButton.activeSelf));
        run.Do("call TutorialControl.OnClickTutorialBackButton", "call TutorialControl.OnClickTutorialBackButton");
        Assert.Equal(("Each day, choose an action card to decide what the demon lord does.", true, false), (tuto.TextTutorial.text, tuto.goTutoNextButton.activeSelf, tuto.goTutoBackButton.activeSelf));
        run.Do("call TutorialControl.OnClickTutorialBackButton");
        Assert.False(tuto.goTutorial.activeSelf);
    }
}
