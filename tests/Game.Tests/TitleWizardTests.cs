using System.Collections.Generic;
using CC;
using Xunit;

public class TitleWizardTests
{

    /// <summary>
    /// Reads the wizard state by path at each call, so it always reflects the step after the last
    /// command.
    /// </summary>
    static pageTitle.State Step => (pageTitle.State)GameRun.Value("pageTitle.obj.StateMgr.nowState");

    [Fact]
    public void TitleShowsContinueAndRetireOnlyWithARunAndTheBellUntilAttended()
    {
        GameRun run = GameRun.Title().Do("wait 2");
        Assert.Contains("pageTitle/textNewGame: New Game", run.Screen);
        Assert.DoesNotContain("textRetire", run.Screen);
        Assert.True(pageTitle.obj.imgAttendBell.gameObject.activeSelf);
        // Closing the attend popup is what clears the bell; opening it alone is not asserted.
        run.Do("call pageTitle.OpenAttend", "call PopupAttend.OnClose", "wait 2");
        Assert.False(pageTitle.obj.imgAttendBell.gameObject.activeSelf);

        // The attendance from before the restart is still the only entry in listAttend, and the
        // bell stays hidden.
        run = run.Do(GameRun.NewGameCommands).Restart().Do("wait 2");
        Assert.Contains("pageTitle/textContinue: Continue", run.Screen);
        Assert.Contains("pageTitle/textRetire: Retire", run.Screen);
        Assert.DoesNotContain("textNewGame", run.Screen);
        Assert.Single(GC.current.listAttend);
        Assert.False(pageTitle.obj.imgAttendBell.gameObject.activeSelf);
    }

    [Fact]
    public void ContinueResumesTheSavedRunWithSkinsLeftOnlyOnTheDemonLord()
    {
        GameRun run = GameRun.NewGame();
        GC.nGold = 140;
        PlayerMonsterData mon = GC.GetPlayerMonsterList(false)[0];
        mon.eSkinKey = UnitSkinKey.eLilithBikini;
        // Saving before Restart is what lets Continue resume with 140 gold; the bikini skin set
        // here must come back as eNone.
        SaveManager.PlayerDataSave();
        run = run.Restart().Do("call pageTitle.OnContinuingGame", "wait 3");
        Assert.Equal("2_Defence", UnityEngine.Engine.activeScene);
        Assert.Contains("pageDefence/textGoldText: 140", run.Screen);
        Assert.Equal(UnitSkinKey.eNone, GC.GetPlayerMonster(mon.uID).eSkinKey);
        Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
    }

    [Fact]
    public void WizardStepsForwardAndBackThroughTheUnlockedStepsOnly()
    {
        GameRun run = GameRun.Title();
        // InitState runs after the clear is added so the wizard includes eCustomDifficult in the
        // expected steps.
        GC.current.listClearDifficultType.Add(DifficultType.eOrdeal);
        pageTitle.obj.InitState();
        List<pageTitle.State> listStep = new List<pageTitle.State> { Step };
        // Five OnNext calls plus the starting state give six recorded steps.
        for (int i = 0; i < 5; i++)
        {
            run.Do("call pageTitle.OnNext");
            listStep.Add(Step);
        }
        Assert.Equal(new[] { pageTitle.State.eMain, pageTitle.State.eCharSelect, pageTitle.State.eSelectBattleMode, pageTitle.State.eDifficult,
            pageTitle.State.eCustomDifficult, pageTitle.State.eBattlePreview }, listStep);
        // Escape counts as one back step, so two backs from eBattlePreview land on eDifficult.
        run.Do("key Escape", "call pageTitle.OnBack");
        Assert.Equal(pageTitle.State.eDifficult, Step);
        Assert.True(pageTitle.obj.goDiffSelect.activeSelf);
    }

    [Theory]
    [InlineData("eMWTest3", "This demon lord is locked.")]
    [InlineData("eMWTest8", "This demon lord is locked. (unlocked in hero mode)")]
    public void ALockedDemonLordIsRefusedWithItsMessage(string strLord, string strMsg)
    {
        // A refused lord keeps the wizard on eCharSelect.
        GameRun run = GameRun.Title().Do("call pageTitle.OnNext", "call pageTitle.SelectMW " + strLord, "call pageTitle.OnNext");
        Assert.Equal(pageTitle.State.eCharSelect, Step);
        Assert.Contains("PopupMsg(Clone)/textMsg: " + strMsg, run.Screen);
        run.Do("call PopupMsg.ClickYes", "call pageTitle.SelectMW eMWTest2", "call pageTitle.OnNext");
        Assert.Equal(pageTitle.State.eSelectBattleMode, Step);
        Assert.Equal(MawangKey.eMWTest2, GameRun.Value("pageTitle.obj.eSelectedMawang"));
    }
}
