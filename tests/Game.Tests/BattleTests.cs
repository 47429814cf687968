using System;
using System.Linq;
using CC;
using Xunit;

public class BattleTests
{
    static pageDefence Page => pageDefence.obj;

    /// <summary>With a fixed random key, the first day's battle card tapped.</summary>
    static GameRun Raid(GameRun run)
    {
        // A fixed key makes the day's cards and heroes the same on every run, so the asserts can
        // name rooms and counts.
        GC.SetInt(ValueKey.eRandomKey, 1000);
        DefenceTests.Tap(run, TaskKey.eGeneralBattle, 0);
        return run.Do("wait 3");
    }

    /// <summary>Frames until the battle is over (at most five minutes); whether bSeen held at some point.</summary>
    static bool Fight(GameRun run, Func<bool> bSeen)
    {
        bool bResult = false;
        // 1500 waits of 0.2 s make the five minutes; the loop stops as soon as the UI leaves
        // eBattle.
        for (int i = 0; i < 1500 && GC.eDungeonUIType == UIActionType.eBattle; i++)
        {
            run.Do("wait 0.2");
            // OR-ed in, so a state seen once still counts after it stops holding, such as a hurt
            // hero who later dies.
            bResult |= bSeen();
        }
        return bResult;
    }

    [Fact]
    public void HeroesRaidTheRoomsAreHitByTheTrapFightTheMonstersAndLose()
    {
        GameRun run = GameRun.NewGame();
        // The arrow room in area 6 is the one the heroes must be hurt in below.
        GC.CreateNewPlayerRoom(6, GC.GetNewPlayerRoom(RoomKey.eArrow, -1, 0));
        Page.RefreshDungeon();
        Raid(run);
        Assert.Equal(UIActionType.eBattle, GC.eDungeonUIType);
        Assert.NotEmpty(Page.listAllHero);
        Assert.Contains("pageDefence/textDay: D+1", run.Screen);

        Assert.True(Fight(run, () => Page.listAllHero.Any(x => x.nowArea == Page.dictArea[6] && x.fCurrentHP < x.fFixMaxHP)));
        Assert.Equal(UIActionType.eBattleResult, GC.eDungeonUIType);
        Assert.Empty(Page.listAllHero);
        Assert.NotEmpty(Page.listKill);
        // The heroes lose while taking less than a tenth of the lord's HP.
        Assert.True(GC.current.fMWHPRate > 0.9f);
    }

    [Fact]
    public void HeroesPastAnEmptyDungeonReachTheDarkRoadAndHurtTheDemonLord()
    {
        // Re-batching with yes takes every monster out of its room, as the next line checks, so
        // nothing stops the heroes.
        GameRun run = Raid(GameRun.NewGame().Do("call pageDefence.PlayerMonsterReBatch", "call PopupMsg.ClickYes"));
        Assert.All(GC.GetPlayerMonsterList(true), x => Assert.Equal(0L, x.uBattleAreaUID));
        run.Do("wait 20");
        Assert.Contains(Page.listAllHero, x => x.nowArea == Page.MWRoom.scArea);
        Assert.True(Page.MWUnit.fCurrentHP < Page.MWUnit.fFixMaxHP);
        // Hurt but alive: between 100 and 399 of 400 HP.
        Assert.Matches(@"^[1-3]\d\d/400$", Page.textMawangHP.text);

        Fight(run, () => true);
        Assert.Equal(UIActionType.eBattleResult, GC.eDungeonUIType);
        Assert.InRange(GC.current.fMWHPRate, 0.01f, 0.99f);
    }

    [Fact]
    public void BattleSpeedAndZoomStepWithinTheirLevelsAndAreKeptAfterARestart()
    {
        GameRun run = Raid(GameRun.NewGame());
        float[] speeds = new float[5];
        for (int i = 0; i < 5; i++)
        {
            run.Do("call pageDefence.OnClickGameSpeed");
            speeds[i] = UnityEngine.Time.timeScale;
        }
        // Five taps go once round the cycle: double, pause (0), half, normal and back to double.
        Assert.Equal(new[] { 2f, 0f, 0.5f, 1f, 2f }, speeds);
        float[] views = new[] { "In", "In", "Out", "Out", "Out" }.Select(x =>
        {
            run.Do("call pageDefence.OnClickZoom" + x);
            return UnityEngine.Camera.main.fieldOfView;
        }).ToArray();
        // The field of view moves in steps of 10 and stays between 20 and 40.
        Assert.Equal(new[] { 20f, 20f, 30f, 40f, 40f }, views);

        run.Restart();
        GC.BuyRebirthStore(ValueKey.eOriAutoPack);
        // This unlock adds 3 to the speed cycle, which only the tap after the restart shows.
        GC.UnlockRebirthStoreItem(ValueKey.eOriAutoPack, ValueKey.eBattleSpeedx3);
        run.Do("call pageTitle.OnContinuingGame", "wait 3");
        Assert.Equal(UIActionType.eBattle, GC.eDungeonUIType);
        // Speed 2 and field of view 40 were the last values set before the restart.
        Assert.Equal((2f, 40f), (UnityEngine.Time.timeScale, UnityEngine.Camera.main.fieldOfView));
        run.Do("call pageDefence.OnClickGameSpeed");
        Assert.Equal(3f, UnityEngine.Time.timeScale);
    }

    [Fact]
    public void RageAsArmourSpendsOnlyTheBlockedDamage()
    {
        GameRun.NewGame();
        GC.AddRelic(RelicKey.eRageRdcDmg, false);
        Page.RefreshDungeon();
        Page.MWUnit.AddBuff(BuffKey.eRage, 100, false, false);
        Page.MWUnit.SetDamage(50);
        // the relic's 0.1 of 50 is blocked by 5 rage
        Assert.Equal(95, Page.MWUnit.GetBuffStack(BuffKey.eRage), 3);
    }

    [Fact]
    public void IgniteBurnsForTheLordsAttackTimesItsFactor()
    {
        Raid(GameRun.NewGame());
        Unit hero = Page.listAllHero.First(x => !x.isDead);
        Page.OnActivePowerToUnit(hero, PowerKey.eIgnite);
        // 25 attack x 0.1, plus the power's own 3 burn
        Assert.Equal(5.5, hero.GetBuffStack(BuffKey.eBurn), 3);
    }
}
