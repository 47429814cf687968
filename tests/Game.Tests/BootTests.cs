using CC;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class BootTests
{
    [Fact]
    public void SplashFadesTheLogoBlinksTheTextAndOneTapOpensTheTitle()
    {
        GameRun run = new GameRun().Do("wait 0.5");
        pageStart page = (pageStart)UIMgr.single;
        // Halfway through the logo's fade at 0.5 s.
        Assert.InRange(page.imgLogo.color.a, 0.3f, 0.7f);
        // The first tap only ends the splash; no scene changer exists yet, as the next line
        // checks.
        run.Do("tap", "wait 3.5");
        Assert.Empty(Object.FindObjectsOfType<PopupSceneChanger>());
        Assert.Equal(0f, page.imgLogo.color.a);
        float fAlpha = page.textStart.color.a;
        run.Do("wait 0.3");
        Assert.NotEqual(fAlpha, page.textStart.color.a);
        // The second tap must not start a second scene change.
        run.Do("tap", "tap");
        Assert.Single(Object.FindObjectsOfType<PopupSceneChanger>());
        run.Do("wait 3");
        Assert.Equal("1_Title", Engine.activeScene);
    }

    [Fact]
    public void ReloadingTheStartSceneKeepsTheLoadedTablesAndDropsTheNewBData()
    {
        GameRun run = GameRun.Title();
        int nUnits = BData.dictUnit.Count;
        UIMgr.SetMsg("", true, true, "bad_access");
        run.Do("call PopupMsg.Close", "wait 3");
        Assert.Equal("0_Start", Engine.activeScene);
        // The reloaded scene's new BData is dropped, while the static tables loaded the first time
        // are kept with the same count.
        Assert.Empty(Object.FindObjectsOfType<BData>());
        Assert.Equal(nUnits, BData.dictUnit.Count);
        Assert.Contains("pageStart/textStart: Tap to start", run.Screen);
    }

    [Theory]
    [InlineData(0, 150)]
    [InlineData(1, 100)]
    [InlineData(2, 100)]
    [InlineData(3, 100)]
    public void SaveKeepsTheRunForTheNextStartUnlessASanityCheckFails(int nCheat, long nGold)
    {
        // 0 is an honest save that keeps 150 gold; 1 and 2 store negative gold or soul, 3 tampers
        // with CryptDay. Any of them marks the player and the restarted run falls back to 100
        // gold.
        GameRun run = GameRun.NewGame();
        GC.nGold = nCheat == 1 ? -1 : 150;
        if (nCheat == 2) GC.uSoul = -1;
        if (nCheat == 3) ObscuredPrefs.SetInt("CryptDay", 7);
        SaveManager.PlayerDataSave();
        Assert.Equal(nCheat != 0, GC.isVIP);
        run = run.Restart();
        Assert.Equal(nGold, GC.nGold);
        Assert.False(GC.isVIP);
        Assert.True(GC.current.bActive);
    }

    [Fact]
    public void SceneChangeFadesOutLoadsTheSceneFadesInAndCloses()
    {
        GameRun run = GameRun.Title();
        UIMgr.ChangeScene("1_Title", 1f, 2f, Color.black);
        PopupSceneChanger changer = Object.FindObjectOfType<PopupSceneChanger>();
        run.Do("wait 0.5");
        // 0.5 s into a 1 s fade-out, alpha is near 0.5.
        Assert.InRange(changer.imgScreen.color.a, 0.4f, 0.6f);
        run.Do("wait 0.6");
        Assert.Equal("1_Title", Engine.activeScene);
        // At 1.1 s the scene has loaded and the 2 s fade-in is 0.1 s along, so alpha is about
        // 0.95.
        Assert.InRange(changer.imgScreen.color.a, 0.9f, 1f);
        run.Do("wait 2");
        // After the fade-in the changer is destroyed and no popup is left open.
        Assert.True(changer == null);
        Assert.Empty(UIMgr.listPage);
    }

    [Fact]
    public void PopupsStackAboveThePageAndEscapeClosesOnlyTheTopOne()
    {
        GameRun run = GameRun.Title().Do("call pageTitle.OnOption");
        UIMgr.SetMsg("Hello");
        pageOption option = Object.FindObjectOfType<pageOption>();
        PopupMsg msg = Object.FindObjectOfType<PopupMsg>();
        // Each popup sorts 10 above the one below it, and the covered page is disabled.
        Assert.Equal(new[] { 10010, 10020 }, new[] { option.GetComponent<Canvas>().sortingOrder, msg.GetComponent<Canvas>().sortingOrder });
        Assert.False(option.enabled);
        run.Do("key Escape");
        Assert.True(msg == null);
        Assert.Same(option, UIMgr.focused);
        Assert.True(option.enabled && option.GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled);
        run.Do("key Escape");
        Assert.Same(UIMgr.single, UIMgr.focused);
        Assert.Empty(UIMgr.listPage);
    }

    [Theory]
    [InlineData("GotoMain", "call PopupMsg.ClickYes", "1_Title", false)]
    [InlineData("OnQuit", "call PopupMsg.ClickYes", "2_Defence", true)]
    [InlineData("GotoMain", "call PopupMsg.ClickNo", "2_Defence", false)]
    [InlineData("OnQuit", "key Escape", "2_Defence", false)]
    public void MenuMessageBoxRunsItsCommandOnYesOnly(string strMenu, string strAnswer, string strScene, bool bQuit)
    {
        GameRun run = GameRun.NewGame().Do("key Escape", "call PopupMenu." + strMenu);
        Assert.IsType<PopupMsg>(UIMgr.focused);
        run.Do(strAnswer, "wait 3");
        Assert.Equal(strScene, Engine.activeScene);
        Assert.Equal(bQuit, Engine.quitRequested);
        if (!bQuit && strScene == "2_Defence") Assert.IsType<PopupMenu>(UIMgr.focused);
    }
}
