using Xunit;

public class StartTests
{
    [Fact]
    public void SplashTapOpensTheTitleMenuWithoutContinue()
    {
        GameRun run = GameRun.Title();
        Assert.Contains("pageTitle/textNewGame: New Game", run.Screen);
        Assert.False((bool)GameRun.Value("GC.current.bActive"));
        Assert.DoesNotContain("textContinue", run.Screen);
    }

    [Fact]
    public void NewGameReachesTheDefenceSceneAndContinueResumesItAfterARestart()
    {
        GameRun run = GameRun.NewGame();
        Assert.True((bool)GameRun.Value("GC.current.bActive"));
        Assert.Contains("pageDefence/textDay: D+0", run.Screen);
        Assert.Contains("pageDefence/textGoldText: 100", run.Screen);
        Assert.Contains("actionTreeCanvas/listActionCardD1/txtActionName: General Battle", run.Screen);

        GameRun again = run.Restart();
        Assert.Contains("pageTitle/textContinue: Continue", again.Screen);
        again.Do("call pageTitle.OnContinuingGame", "wait 3");
        Assert.Equal("2_Defence", UnityEngine.Engine.activeScene);
        Assert.Equal("0", GameRun.Text("GC.current.nDay"));
        Assert.Equal("100", GameRun.Text("GC.nGold"));
    }
}
