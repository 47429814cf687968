using System.Linq;
using CC;
using UnityEngine;
using Xunit;

/// <summary>The day's rest and books, quests, the in-game menu and info lists, the run's end (game over, challenge clear, rush) and the tutorials.</summary>
public class RunEndTests
{
    /// <summary>
    /// Card throws if no live card has that command, which makes a missing action fail at the
    /// lookup.
    /// </summary>
    static pageDefence Page => pageDefence.obj;
    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    static ActionCard Card(CardCmd eCmd) => Object.FindObjectsOfType<ActionCard>().First(c => c.eCardCmd == eCmd);

    /// <summary>The dungeon card picked on row nRow: its sub-actions (rest, books …) are shown.</summary>
    static GameRun Dungeon(GameRun run, int nRow = 1) => run.Do("call pageDefence.SelectActionCard eDungeon 5 " + nRow, "wait 3");

    /// <summary>Days passed by resting in the dungeon, from tree row nRow on.</summary>
    static GameRun Rest(GameRun run, int nDays, int nRow = 1)
    {
        // Each day uses the next tree row (nRow, nRow + 1, …). Only the Yes on the rest prompt
        // spends the day; a No leaves the tree as it was.
        for (int i = 0; i < nDays; i++)
        {
            Dungeon(run, nRow + i);
            Card(CardCmd.eRest).OnClick();
            run.Do("call PopupMsg.ClickYes", "wait 2");
        }
        return run;
    }

    static GameRun Rush() => GameRun.Title().Do("call pageTitle.OnNext", "call pageTitle.OnNext", "call pageTitle.SelectUnknownBattle1",
        "call pageTitle.OnNext", "call pageTitle.OnNext", "call pageTitle.OnNext", "wait 3");

    /// <summary>A challenge started on its first difficulty, with Hard cleared so that challenges are open.</summary>
    static GameRun Challenge(string strKey)
    {
        GameRun run = GameRun.Title();
        // Hard has to be in the cleared list before the wizard runs, because the challenge button
        // is refused without it.
        GC.current.listClearDifficultType.Add(DifficultType.eHard);
        return run.Do("call pageTitle.OnNext", "call pageTitle.OnNext", "call pageTitle.SelectChallengeBattle", "call pageTitle.OnNext",
            "call pageTitle.SelectChallenge " + strKey + " 0", "call pageTitle.OnNext", "call pageTitle.OnNext", "wait 3");
    }

    /// <summary>Taps through the game-over panels and their messages until the rebirth loads the title.</summary>
    static void ToTitle(GameRun run)
    {
        // Capped at eight taps so that a panel which never leaves the defence scene fails the
        // scene assertion rather than looping forever. An open message is answered before the
        // game-over button is pressed again.
        for (int i = 0; i < 8 && Engine.activeScene == "2_Defence"; i++)
            run.Do(Find<PopupMsg>() != null ? "call PopupMsg.ClickYes" : "call PopupGameOver.GoToTitle", "wait 10");
    }

    [Fact]
    public void RestHealsThirtyPercentOfMaxHPAndDecliningKeepsIt()
    {
        GameRun run = Dungeon(GameRun.NewGame());
        // 25 % of 400 max HP is 100 HP. A rest heals 30 % of 400, which is 120, giving 220.
        GC.SetMWHPRate(0.25f);
        Card(CardCmd.eRest).OnClick();
        // Declining the prompt must leave HP and the day unchanged.
        run.Do("call PopupMsg.ClickNo");
        Assert.Equal(100, GC.current.dMWHP, 3);
        Card(CardCmd.eRest).OnClick();
        run.Do("wait 1");
        Assert.Contains("Rest and recover <color='#00ff00'>120</color> HP?", run.Screen);
        run.Do("call PopupMsg.ClickYes", "wait 2");
        Assert.Equal(220, GC.current.dMWHP, 3);
        Assert.Contains("pageDefence/textMawangHP: 220/400", run.Screen);
        Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
    }

    [Fact]
    public void TheActionTreeLeavesTheDungeonsOwnActionsToTheDungeon()
    {
        GameRun.NewGame();
        TaskKey[] arrSub = { TaskKey.eRest, TaskKey.eRoomUpgrade, TaskKey.eMonUpgrade, TaskKey.eReadBook, TaskKey.eTorture, TaskKey.eRoomExchange };
        Assert.DoesNotContain(GC.current.eTaskTree.Cast<TaskKey>(), arrSub.Contains);
        Assert.Contains(TaskKey.eDungeon, GC.current.eTaskTree.Cast<TaskKey>());
    }

    [Fact]
    public void ReadingABookFillsItsBarUntilItGivesItsEffect()
    {
        GameRun run = GameRun.NewGame();
        for (int nDay = 1; nDay <= 3; nDay++)
        {
            Dungeon(run, nDay);
            Card(CardCmd.eReadBook).OnClick();
            // A read without a chosen book costs no action points.
            int nAP = GC.nAPDungeon;
            run.Do("wait 1", "call PopupBook.OnRead");
            Assert.Equal(nAP, GC.nAPDungeon);
            run.Do("call PopupBook.OpenDetail eMWImperial1", "call PopupBook.OnRead", "wait 1");
            // Three reads fill the bar: 33 %, then 67 %, then 100 %.
            Assert.Contains("PopupBook(Clone)/textDetailPer: " + new[] { 33, 67, 100 }[nDay - 1] + " %", run.Screen);
            run.Do("wait 2");
            // On the third day the finished-reading message is still open. The tree is checked
            // only after it is answered.
            if (nDay < 3) Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
        }
        Assert.Contains("PopupMsg(Clone)/textMsg: You finished reading BOOK_MWImperial.", run.Screen);
        Assert.Equal(1, GC.current.dictBook[BookKey.eMWImperial1].nReadClearCnt);
        Assert.Contains(LevelUpKey.eLVATK2, GC.current.listLevelUp);
        run.Do("call PopupMsg.ClickYes", "wait 3");
        Assert.Equal("2_Defence", Engine.activeScene);
        Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
    }

    [Fact]
    public void CompletedQuestPaysItsMaseog()
    {
        GameRun run = GameRun.NewGame().Do("call pageDefence.OnClickOptionMenu", "call PopupMenu.ShowQuest", "wait 1");
        ScrollItemQuest gold = Object.FindObjectsOfType<ScrollItemQuest>().First(q => q.data != null && q.data.eType == QuestType.eMaxGold);
        // The reward button stays disabled while the goal is unmet, and CompleteQuest then pays
        // nothing.
        Assert.False(gold.btnQuestReward.interactable);
        gold.CompleteQuest();
        Assert.Equal(0, GC.GetPlayerQuestCompleteStep(QuestType.eMaxGold));
        // 100 starting gold plus 900 makes 1,000, the first step. The next step's goal, 5,000, is
        // then shown.
        run.Do("call pageDefence.AddGold 900", "wait 1");
        gold.CompleteQuest();
        run.Do("wait 2");
        Assert.Equal(1, GC.GetPlayerQuestCompleteStep(QuestType.eMaxGold));
        Assert.Equal(10, GC.uMaseog);
        Assert.Contains("PopupQuest(Clone)/textMaseog: 10", run.Screen);
        Assert.Contains("txtQuestVal: (1,000/5,000)", run.Screen);
        Assert.Contains("listMessageBox/textContent: <color='#ffd200'>Complete</color>", run.Screen);
    }

    [Theory]
    [InlineData("ShowMonsterList", "PopupCardList(Clone)/textTitle: Monsters")]
    [InlineData("ShowPrisonerList", "PopupCardList(Clone)/textCardCnt: 0/")]
    [InlineData("ShowTortureToolList", "PopupTortureTool(Clone)/textTitle: Torture Tools")]
    [InlineData("ShowBattleInfo", "PopupBattleInfo(Clone)/textPopupTitle: Battle Info")]
    [InlineData("ShowRecipe", "PopupRecipe(Clone)/textTitle: Recipes")]
    [InlineData("ShowDifficult", "PopupDifficult(Clone)/textDiffTitle: Normal")]
    [InlineData("ShowQuest", "PopupQuest(Clone)/textTitle: Quests")]
    [InlineData("ShowRelic", "popupRelicInven(Clone)/txtTitle: Relics")]
    [InlineData("ShowOption", "PopupOption(Clone)/textBGM: Music")]
    [InlineData("ShowBook", "PopupBook(Clone)/textTitle: Books")]
    public void MenuButtonOpensWhatItNames(string strButton, string strShown)
    {
        GameRun run = GameRun.NewGame().Do("call pageDefence.OnClickOptionMenu", "call PopupMenu." + strButton, "wait 1");
        Assert.Contains(strShown, run.Screen);
    }

    [Fact]
    public void MenuOpensTheMailAndCommunityLinks()
    {
        GameRun run = GameRun.NewGame().Do("call pageDefence.OnClickOptionMenu", "call PopupMenu.SendInquireMail", "call PopupMenu.OnDiscord");
        Assert.StartsWith("mailto:support@studio.example?subject=%5BInquiry%5D&body=", Engine.openedUrls[0]);
        Assert.Contains("Build%20Version%20%3A%20Build%2010302", Engine.openedUrls[0]);
        Assert.Equal("https://discord.gg/INVITE_CODE", Engine.openedUrls[1]);
    }

    [Fact]
    public void MonsterListSortsPagesFiltersAndShowsTooltips()
    {
        GameRun run = GameRun.NewGame();
        // One extra monster beside the starting ones; with five cards a page it makes the list two
        // pages.
        long uStrong = GC.CreateNewPlayerMonster(GC.GetNewPlayerMonsterData(104, 0, 5), false).uID;
        run.Do("call pageDefence.ShowMonsterList", "wait 1");
        PopupCardList list = Find<PopupCardList>();
        ScrollItemCard[] Shown() => list.listCard.Where(c => c.gameObject.activeSelf).ToArray();
        Assert.Contains("mgrPage/textPage: 1/2", run.Screen);
        Assert.Equal(5, Shown().Length);
        list.mgrSort.Next(SortMgr.SortType.eGrade);
        Assert.Equal(uStrong, Shown()[1].dataPlayerMonster.uID);
        list.mgrSort.Next(SortMgr.SortType.eGradeNonReverse);
        Assert.NotEqual(uStrong, Shown()[1].dataPlayerMonster.uID);
        list.mgrPage.MovePage(1);
        Assert.Contains("mgrPage/textPage: 2/2", run.Screen);
        // Under the non-reverse grade order it comes last and stands alone on page 2.
        Assert.Equal(uStrong, Assert.Single(Shown()).dataPlayerMonster.uID);

        list.mgrFilter.ChangeState();
        run.Do("wait 1");
        PopupFilter filter = Find<PopupFilter>();
        filter.OnClickItem(filter.listItem.First(i => i.skillData?.eID == SkillKey.eBat));
        filter.OnClose();
        Assert.Contains("PopupCardList(Clone)/mgrFilter/textState: ON", run.Screen);
        Assert.Equal(new[] { "Bat", "Bat", "Bat" }, Shown().Select(c => c.txtName.text));
        Shown()[0].OnClick();
        Assert.Contains("TooltipScroll(Clone)/listItem/txtName: <color='orange'>Skill : SKILL_eBat</color>", run.Screen);
    }

    [Fact]
    public void BattleInfoAndDungeonViewShowTheRun()
    {
        GameRun run = GameRun.NewGame().Do("call pageDefence.ShowBattleInfo", "wait 1");
        string[] shown = { "textGold: 100", "textSoul: 0/0", "textMWHP: 400/400", "textMWRebirth: Lilith Lv.1 (0 %)", "textPlayerRebirth: Rebirth Lv.1 (0 %)" };
        Assert.All(shown, s => Assert.Contains("PopupBattleInfo(Clone)/" + s, run.Screen));
        PopupBattleInfo info = Find<PopupBattleInfo>();
        info.OnScrollBook();
        Assert.Equal(Color.white, info.imgTapBook.color);
        Assert.NotEqual(Color.white, info.imgTapRebirth.color);
        info.ShowPowerTooltip(info.listMWPowerItem[1]);
        Assert.True(GC.tooltipScroll.gameObject.activeSelf);
        run.Do("call PopupBattleInfo.OnClose", "call pageDefence.OnClickDungeonView", "wait 1");
        Assert.Equal(UIActionType.eShowDungeonInfo, GC.eDungeonUIType);
        Assert.Contains("pageDefence/textTopDungeonInfoBatchMonster: x4", run.Screen);
        Assert.Contains("pageDefence/textTopDungeonInfoMWName: Lilith Lv.1", run.Screen);
        Object.FindObjectsOfType<Area>().First(a => a.scRoom != null && a.scRoom.listBatchMosnterData.Count > 0).OnMouseUpAsButton();
        Assert.True(Page.goDungeonInfoDetail.activeSelf);
        Assert.Equal(CardCmd.eRoomDetail, Page.itemDungeonInfoMainArea.eCardCmd);
        run.Do("call pageDefence.CloseDungeonInfoDetail", "call pageDefence.OnClickDungeonView");
        Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
        Assert.True(Page.actionTreeCanvas.gameObject.activeSelf);
    }

    [Fact]
    public void DemonLordDeathEndsInRebirthOnTheTitleWithoutContinue()
    {
        GameRun run = Rest(GameRun.NewGame(), 5);
        // With every monster taken off its battle area nothing defends. At 1 % HP the demon lord
        // falls in the battle that follows.
        foreach (PlayerMonsterData m in GC.current.dictMonster.Values) m.uBattleAreaUID = 0;
        GC.SetMWHPRate(0.01f);
        run.Do("call pageDefence.SelectActionCard eGeneralBattle 5 6", "wait 3");
        for (int i = 0; i < 20 && Find<PopupGameOver>() == null; i++) run.Do("wait 2");
        long uPt = GC.uGameOverPT;
        // The points vary from run to run, so only a range is checked. The exact value is then
        // compared as shown, with thousands separators.
        Assert.InRange(uPt, 625, 824);
        run.Do("wait 5");
        Assert.False(GC.current.bActive);
        Assert.Contains("PopupGameOver(Clone)/txtTotalPt: " + uPt.ToString("N0") + "pt", run.Screen);
        Assert.Equal((1, 1, 20L), (GC.nUserRebirthLv, (int)GC.dataRebirth.nRebirthLv, GC.uMaseog));
        run.Do("call PopupGameOver.GoToTitle", "wait 3");
        Assert.Contains("PopupGameOver(Clone)/textCircleMaseog: 10", run.Screen);
        run.Do("call PopupGameOver.ShowResultDetail", "wait 1");
        Assert.Contains("txtPt: 6", run.Screen);
        run.Do("call PopupGameOverDetailList.OnClose", "call PopupGameOver.GoToTitle", "wait 10");
        Assert.Contains("PopupCongratulation(Clone)/listText: <color='orange'>MWRC_eLilithWhipHaste</color>", run.Screen);
        ToTitle(run);
        Assert.Equal("1_Title", Engine.activeScene);
        Assert.Contains("pageTitle/textNewGame: New Game", run.Screen);
        Assert.DoesNotContain("textContinue", run.Screen);
    }

    [Theory]
    [InlineData(99, 0)]
    [InlineData(100, 1)]
    public void ADifficultyCountsAsClearedFromDay100(int nDay, int nClearDiff)
    {
        GameRun run = GameRun.NewGame();
        GC.nDay = nDay;
        run.Do("call pageDefence.OnClickOptionMenu", "call PopupMenu.OnRetire", "call PopupMsg.ClickYes", "wait 1");
        Assert.Equal(nClearDiff, GC.nClearDiff);
    }

    [Fact]
    public void PhoenixFeatherRevivesTheDemonLordInsteadOfEndingTheRun()
    {
        GameRun run = GameRun.NewGame();
        GC.AddRelic(RelicKey.ePhoenixFeather);
        // The first lethal hit is absorbed by the feather. It leaves 40 of 400 HP (10 %) and uses
        // the relic up, so the second hit ends the run.
        GC.HealMawangByNumber(-1000);
        run.Do("wait 1");
        Assert.Equal(40, GC.current.dMWHP, 3);
        Assert.False(GC.CheckRelic(RelicKey.ePhoenixFeather));
        Assert.Null(Find<PopupGameOver>());
        GC.HealMawangByNumber(-1000);
        Assert.NotNull(Find<PopupGameOver>());
    }

    [Fact]
    public void ChallengeClearPaysItsRewardsThenShowsTheBonusOnTheGameOver()
    {
        GameRun run = Challenge("eMetronome");
        Assert.Equal((BattleMode.eChallenge, ChallengeBattleKey.eMetronome), (GC.current.eBattleMode, GC.current.eChallengeBatteKey));
        // Day 118 makes the first rest end short of the clear and the second rest reach it. The
        // two checks below rely on that one-day gap.
        GC.nDay = 118;
        Rest(run, 1);
        Assert.Null(Find<PopupChallengeClear>());
        Rest(run, 1, 2);
        Assert.Contains("PopupChallengeClear(Clone)/textDiff: <color=white>Easy</color>", run.Screen);
        Assert.Equal(1, GC.GetChallengeBattleClearCnt(ChallengeBattleKey.eMetronome, 0));
        // While a reward message is pending, the first close shows that message instead of the
        // game over. Only the second close, after Yes, reaches it.
        run.Do("call PopupChallengeClear.GameOver", "wait 1");
        Assert.Contains("PopupMsg(Clone)/textMsg: Easy reward: ", run.Screen);
        Assert.Null(Find<PopupGameOver>());
        run.Do("call PopupMsg.ClickYes", "call PopupChallengeClear.GameOver", "wait 5");
        // Each bonus is cut to a whole number before the next is applied, so the order matters.
        // For example, 1,000 pt becomes 1,100 at 110 % and then 1,375 at 125 %.
        long uPt = (long)((long)(GC.uGameOverPT * 1.1f) * 1.25f);
        Assert.Contains("PopupGameOver(Clone)/textStampChallenge: 125 %", run.Screen);
        Assert.Contains("PopupGameOver(Clone)/txtTotalPt: " + uPt.ToString("N0") + "pt", run.Screen);
    }

    [Fact]
    public void AReplayedClearHasNoRewardLeftSoTheFirstCloseShowsTheGameOver()
    {
        GameRun run = Challenge("eMetronome");
        // The clear is recorded in advance on difficulty 0, so nothing is left to pay. The
        // difficulty is then drawn in grey, and the first close goes straight to the game over.
        GC.ChallengeBattleClear(ChallengeBattleKey.eMetronome, 0, false);
        GC.nDay = 118;
        Rest(run, 2);
        Assert.Contains("PopupChallengeClear(Clone)/textDiff: <color='#828282FF'>Easy</color>", run.Screen);
        run.Do("call PopupChallengeClear.GameOver", "wait 1");
        Assert.NotNull(Find<PopupGameOver>());
    }

    [Fact]
    public void RushCardsAddTenDaysAndRefillActionPointsUntilTheRunEndsAtDay1000()
    {
        GameRun run = Rush();
        Assert.Contains("pageDefence/TextTutorial: Each day, choose an action card to decide what the demon lord does. /  / Race to day 1,000", run.Screen);
        run.Do("call pageDefence.OnClickOptionMenu", "call PopupMenu.ShowQuest", "call pageDefence.AddGold 900", "wait 1");
        // Quests are locked in rush, so a met goal still pays nothing.
        Assert.True(Find<PopupQuest>().goQuestLock.activeSelf);
        Object.FindObjectsOfType<ScrollItemQuest>().First(q => q.data != null && q.data.eType == QuestType.eMaxGold).CompleteQuest();
        Assert.Equal(0, GC.GetPlayerQuestCompleteStep(QuestType.eMaxGold));
        run.Do("call PopupQuest.OnClose", "call PopupMenu.OnClose");

        Dungeon(run);
        // In rush the first dungeon pick jumps to day 10 with 10 action points. A rest then costs
        // one point rather than a day.
        Assert.Equal((10, 10), (GC.nDay, GC.nAPDungeon));
        Card(CardCmd.eRest).OnClick();
        run.Do("call PopupMsg.ClickYes", "wait 2");
        Assert.Equal((10, 9), (GC.nDay, GC.nAPDungeon));
        Assert.Contains("pageDefence/textAP: 9", run.Screen);
        run.Do("call pageDefence.SkipCardSelect", "call PopupMsg.ClickYes", "wait 2");
        Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);

        // 990 plus the ten days of the next card lands exactly on 1,000, which ends the run.
        GC.nDay = 990;
        Dungeon(run, 2).Do("call pageDefence.SkipCardSelect", "call PopupMsg.ClickYes", "wait 2");
        Assert.Equal(1000, GC.nDay);
        Assert.NotNull(Find<PopupGameOver>());
        ToTitle(run);
        Assert.Equal("1_Title", Engine.activeScene);
        Assert.Empty(GC.current.dictMonster);
    }

    [Fact]
    public void InfiniteBossBattleFromDay1000CountsItsWaves()
    {
        GameRun run = Rush();
        GC.nDay = 990;
        // A boss battle picked at day 990 starts on day 1,000 and runs in endless waves, counted
        // from 0.
        run.Do("call pageDefence.SelectActionCard eBossBattle 5 1", "wait 5");
        Assert.Equal((1000, UIActionType.eBattle), (GC.nDay, GC.eDungeonUIType));
        Assert.Equal("Wave 0", Page.alInfinityWave.txtAlertMsg.text);
        // Bounded at 40 rounds so that a wave that never ends fails the assertion instead of
        // hanging the test.
        for (int i = 0; i < 40 && GC.nInfinityWave == 0; i++)
        {
            // Iterates a copy so the loop does not depend on listAllHero staying the same while
            // heroes die. Ten times max HP kills any hero in one hit.
            foreach (Unit hero in Page.listAllHero.ToArray()) hero.SetDamage(hero.fFixMaxHP * 10, true);
            run.Do("wait 2");
        }
        Assert.Equal(1, GC.nInfinityWave);
        Assert.Contains("pageDefence/alInfinityWave/txtAlertMsg: Wave 1", run.Screen);
        Assert.Equal(UIActionType.eBattle, GC.eDungeonUIType);
    }

    [Fact]
    public void RushDealersReturnToTheTotalDealerAfterAPurchaseOrWhenLeft()
    {
        GameRun run = Rush().Do("call pageDefence.SelectActionCard eTotalDealer 5 1", "wait 3");
        void Dealer(CardCmd eCmd) { Object.FindObjectsOfType<ActionCard>().First(c => c.eCardCmd == eCmd).OnClick(); run.Do("wait 2"); }
        void Buy(ActionStoreKey eKey) { Page.listStoreCard.First(x => x.gameObject.activeSelf && x.data.eKey == eKey).OnClick(); run.Do("call pageDefence.BuyStoreItem", "wait 2"); }

        Dealer(CardCmd.eMonsterDealer);
        Buy(ActionStoreKey.eEgg);
        Object.FindObjectsOfType<ScrollItemCard>().First(c => c.eCardCmd == CardCmd.eCulture).OnClick();
        run.Do("call pageDefence.OnSelectCard", "wait 2", "call pageDefence.SaveMonsterBatch", "wait 3");
        Assert.Equal((UIActionType.eCardSelector, CardCmd.eTotalDealer), (GC.eDungeonUIType, Page.eCardSelectCmd));

        Dealer(CardCmd.eEquipmentDealer);
        Buy(ActionStoreKey.eEquipRemove);
        run.Do("call pageDefence.BackActionStore", "call pageDefence.DarkStoreBuyEnd", "wait 3");
        Assert.Equal((UIActionType.eCardSelector, CardCmd.eTotalDealer), (GC.eDungeonUIType, Page.eCardSelectCmd));
        // Leaving a dealer without keeping the purchase clears the last bought item back to eNone.
        Assert.Equal(ActionStoreKey.eNone, GC.current.eLastActionStoreItem);
    }

    [Fact]
    public void RushTreasureStillOffersBunchesWhenEveryBossRelicIsOwned()
    {
        GameRun run = Rush();
        // Re-reads the random boss relic list after each round and stops only when it comes back
        // empty, so every boss relic is owned before the treasure is opened.
        for (var list = GC.listRandomBossRelic; list.Count > 0; list = GC.listRandomBossRelic)
            list.ForEach(e => GC.AddRelic(e));
        run.Do("call pageDefence.SelectActionCard eTreasure 5 1", "wait 3");
        Object.FindObjectsOfType<ScrollItemCard>().First(c => c.eCardCmd == CardCmd.eTreasureBunch).OnClick();
        int nRelic = GC.current.dictRelic.Count;
        run.Do("call pageDefence.OnSelectCard", "call pageDefence.GetAllBunch", "wait 2");
        // A bunch still gives three relics when there are no boss relics left to draw.
        Assert.Equal(nRelic + 3, GC.current.dictRelic.Count);
    }

    [Fact]
    public void TutorialShowsOncePerKindAndTheQuestionMarkReopensIt()
    {
        GameRun run = GameRun.NewGame();
        Assert.Contains("pageDefence/TextTutorial: Each day, choose an action card to decide what the demon lord does.", run.Screen);
        run.Do("call pageDefence.OnClickTutorialNextButton", "call pageDefence.OnClickTutorialNextButton");
        Assert.Contains("pageDefence/TextTutorial: Heroes raid the dungeon on battle days. Be ready before they come.", run.Screen);
        Assert.False(Page.goTutoNextButton.activeSelf);
        run.Do("call pageDefence.OnClickTutorialBackButton");
        Assert.Contains("pageDefence/TextTutorial: Actions build and upgrade the dungeon, or bring gold, monsters and relics.", run.Screen);
        run.Do("call pageDefence.CloseTutorial");
        Assert.False(Page.goTutorial.activeSelf);
        // Saved so that the shown-once state outlives the restart below.
        PlayerPrefs.Save();

        run = run.Restart().Do("call pageTitle.OnContinuingGame", "wait 3");
        Assert.DoesNotContain("TextTutorial", run.Screen);
        run.Do("call pageDefence.ClickTutorialButton");
        Assert.Contains("pageDefence/TextTutorial: Each day, choose an action card to decide what the demon lord does.", run.Screen);
    }

    [Fact]
    public void PrimitiveChallengeTreeStillDrawsSpecialBattles()
    {
        Challenge("ePrimitiveBattle");
        Assert.True(GC.isPlayingChallenge(ChallengeBattleKey.ePrimitiveBattle));
        Assert.Contains(TaskKey.eSpecialBattle, GC.current.eTaskTree.Cast<TaskKey>());
    }

    [Fact]
    public void BossClearPointsGainOnePercentPerHeroUpgradeCardCoveringTheBoss()
    {
        GameRun.NewGame();
        GC.current.listClearBossBattle.Add(0);
        GC.current.dictHeroUpgrade[1] = new PlayerHeroUpgradeData { uID = 1, nStartDay = 0 };
        // One boss clear and one upgrade card starting on day 0: 1,000 raised by 1 % gives 1,010.
        Assert.Equal(1010L, GC.GetPt("ui_boss_clear"));
    }
}
