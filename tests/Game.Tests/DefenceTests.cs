using System.Collections.Generic;
using System.Linq;
using CC;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// These tests drive the defence page through the same handlers a tap reaches, then check both the
/// game state and what the screen shows.
/// </summary>
public class DefenceTests
{
    /// <summary>
    /// The page is reached through its static instance, so it is only valid while the defence scene
    /// is loaded.
    /// </summary>
    static pageDefence Page => pageDefence.obj;

    /// <summary>Taps the action card eKey on the tree's row nRow, as the player does.</summary>
    internal static void Tap(GameRun run, TaskKey eKey, int nRow)
    {
        // A card is matched on command, row and task key together, because the same key can sit on
        // more than one row. First throws if no such card is showing on that row.
        Object.FindObjectsOfType<ActionCard>().First(x => x.eCardCmd == CardCmd.eAction && x.nActionCardIdxY == nRow && x.dataAction.eKey == eKey).OnClick();
        // The wait lets the card's transition finish before the caller checks state.
        run.Do("wait 2");
    }

    /// <summary>
    /// Down followed by up-as-button is the sequence that counts as a click; sending only one of
    /// them would not select the area.
    /// </summary>
    static void TapArea(GameRun run, long uAreaUID)
    {
        Page.dictArea[uAreaUID].OnMouseDown();
        Page.dictArea[uAreaUID].OnMouseUpAsButton();
        run.Do("wait 1");
    }

    /// <summary>
    /// This restarts the game and resumes from the save, so any assertion made after it checks what
    /// was persisted, not what was in memory.
    /// </summary>
    static GameRun Continue(GameRun run) => run.Restart().Do("call pageTitle.OnContinuingGame", "wait 3");

    /// <summary>
    /// Only active draft slots are kept, in slot order, so an index here means the position among
    /// the visible choices.
    /// </summary>
    static List<ScrollItemCard> Choices => Page.listCardSelectItem.Where(x => x.activeSelf).Select(x => x.GetComponentInChildren<ScrollItemCard>()).ToList();

    /// <summary>A new game with a fixed random key; the room dealer bought from and card nCard of the draft taken.</summary>
    static GameRun Dealer(ActionStoreKey eItem, int nCard)
    {
        GameRun run = GameRun.NewGame();
        // The random key is fixed at 1000 before the draft opens so that the offered cards, and so
        // the card picked by nCard, are the same on every run.
        GC.SetInt(ValueKey.eRandomKey, 1000);
        run.Do("call pageDefence.SelectActionCard eRoomDealer 5 1", "wait 3");
        Page.listStoreCard.First(x => x.gameObject.activeSelf && x.data.eKey == eItem).OnClick();
        run.Do("call pageDefence.BuyStoreItem", "wait 3");
        Choices[nCard].OnClick();
        return run.Do("wait 1", "call pageDefence.OnSelectCard", "wait 2");
    }

    [Fact]
    public void TopBarShowsTheRunAndContinueResumesTheChosenCard()
    {
        GameRun run = GameRun.NewGame();
        Assert.Contains("pageDefence/textSoulText: 0/0", run.Screen);
        Assert.Contains("pageDefence/textMawangHP: 400/400", run.Screen);
        Assert.Contains("pageDefence/textMawangName: Lilith", run.Screen);
        Tap(run, TaskKey.eGeneralBattle, 0);

        GameRun again = Continue(run);
        Assert.Equal(UIActionType.eBattle, GC.eDungeonUIType);
        Assert.Contains("pageDefence/textDay: D+1", again.Screen);
    }

    [Fact]
    public void InheritedUnitsAreListedThenTheMonsterJoinsAndTheRoomWaitsToBeBuilt()
    {
        GameRun run = GameRun.Title();
        GC.current.dictSaveMonster[GC.GetNewPlayerMonsterData(101)] = 1;
        GC.current.dictSaveRoom[new PlayerAreaData { eRoomID = RoomKey.eBattle }] = 1;
        run.Do(GameRun.NewGameCommands);
        Assert.Contains("PopupSuccession(Clone)/textMonTitle: Monster Succession", run.Screen);

        run.Do("call PopupSuccessionMsg.OnClick", "wait 2");
        // The count includes the inherited monster. The inherited room is not built here; it waits
        // in listDungeonSetData for the player to place it.
        Assert.Equal(5, GC.current.dictMonster.Count);
        Assert.Equal(UIActionType.eDungeonSet, GC.eDungeonUIType);
        Assert.Equal(RoomKey.eBattle, GC.listDungeonSetData.Single().eRoomID);
        Assert.Empty(GC.listSuccMonster);
    }

    [Fact]
    public void FirstDayOffersThreeStartOptionsAndThePickedOneIsAppliedOnce()
    {
        GameRun run = GameRun.Title();
        GC.SetBool(ValueKey.eNewGameStartOption, true);
        run.Do(GameRun.NewGameCommands);
        // The key is set after the new game starts but before the scene loads, so the three
        // options the scene rolls are fixed.
        GC.SetInt(ValueKey.eRandomKey, 1000);
        UnityEngine.SceneManagement.SceneManager.LoadScene("2_Defence");
        run.Do("wait 3");
        Assert.Equal(UIActionType.eStartOption, GC.eDungeonUIType);
        List<EventDistItem> listItem = Page.listEventItem.Where(x => x.goItem.activeSelf).ToList();
        Assert.Equal(3, listItem.Select(x => x.txtDesc.text).Distinct().Count());

        listItem.First(x => x.txtDesc.text.Contains("Gain 100 gold")).OnSelect();
        run.Do("wait 3");
        // The new game starts with 100 gold, so picking "Gain 100 gold" gives 100 + 100 = 200.
        Assert.Equal(200L, (long)GC.nGold);
        Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
        // After continuing, the run resumes at the card tree rather than offering the start
        // options again.
        Continue(run);
        Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
    }

    [Fact]
    public void InheritedUnitsAreHandedOverOnceTheStartOptionIsPicked()
    {
        GameRun run = GameRun.Title();
        GC.current.dictSaveMonster[GC.GetNewPlayerMonsterData(101)] = 1;
        GC.SetBool(ValueKey.eNewGameStartOption, true);
        run.Do(GameRun.NewGameCommands);
        GC.SetInt(ValueKey.eRandomKey, 1000);
        UnityEngine.SceneManagement.SceneManager.LoadScene("2_Defence");
        run.Do("wait 3");
        // With start options on, the succession popup is held back until an option has been
        // picked.
        Assert.DoesNotContain("PopupSuccession", run.Screen);
        Page.listEventItem.First(x => x.goItem.activeSelf && x.txtDesc.text.Contains("Gain 100 gold")).OnSelect();
        run.Do("wait 3");
        Assert.Contains("PopupSuccession(Clone)/textMonTitle: Monster Succession", run.Screen);
    }

    [Fact]
    public void DungeonCardAdvancesTheDayPaysTheWorkhouseAndIsSaved()
    {
        GameRun run = GameRun.NewGame();
        GC.CreateNewPlayerRoom(6, GC.GetNewPlayerRoom(RoomKey.ePrisonWork1));
        GC.CreateNewPlayerPrisoner(10001);
        GC.CreateNewPlayerPrisoner(10002);
        Page.RefreshDungeon();
        // Cell [5, 0] is row 0 of the tree that Tap searches, so the dungeon card is reachable on
        // the first tap.
        GC.current.eTaskTree[5, 0] = TaskKey.eDungeon;
        Page.actionTreeCanvas.InitActionTree();
        Tap(run, TaskKey.eDungeon, 0);
        Assert.Equal(1, (int)GC.nDay);
        // A new game starts with 100 gold; the workhouse with two prisoners adds 10 when the day
        // advances.
        Assert.Equal(110L, (long)GC.nGold);
        Assert.Equal(CardCmd.eDungeon, Page.eCardSelectCmd);

        GameRun again = Continue(run);
        Assert.Contains("pageDefence/textDay: D+1", again.Screen);
        Assert.Equal(110L, (long)GC.nGold);
        Assert.Equal(CardCmd.eDungeon, Page.eCardSelectCmd);
    }

    [Fact]
    public void MiniMapNodeIsMarkedSavedAndGlowsThenUnmarked()
    {
        GameRun run = GameRun.NewGame().Do("call pageDefence.OnClickMiniMap");
        int nW = GC.current.eTaskTree.GetLength(0), nH = GC.current.eTaskTree.GetLength(1);
        // This scans the second-to-last tree row, indices (nH - 2) * nW up to (nH - 1) * nW - 1,
        // for its first tappable node. nIdx % nW is that node's column.
        int nIdx = Enumerable.Range((nH - 2) * nW, nW).First(i => Page.listMiniMapImg[i].btn.interactable);
        ScrollItemMiniMap item = Page.listMiniMapImg[nIdx];
        item.OnClick();
        run.Do("wait 0.5");
        // Index 1 of the pre-select position holds the column, and -1 means no node is marked.
        Assert.Equal(nIdx % nW, GC.option.aryPreSelectActionCardPos[1]);
        Assert.True(item.imgGlow.rectTransform.localScale.x > 1f);
        Assert.True(GC.tooltipScroll.gameObject.activeSelf);
        run.Do("call pageDefence.OnClickMiniMap");
        Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
        Assert.True(Page.actionTreeCanvas.gameObject.activeSelf);

        Continue(run).Do("call pageDefence.OnClickMiniMap");
        Assert.Equal(nIdx % nW, GC.option.aryPreSelectActionCardPos[1]);
        // Tapping the marked node a second time clears the mark.
        Page.listMiniMapImg[nIdx].OnClick();
        Assert.Equal(-1, GC.option.aryPreSelectActionCardPos[1]);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TreasureDraftGivesThePickedRelicOrIsSkippedAfterAsking(bool bSkip)
    {
        GameRun run = GameRun.NewGame();
        GC.SetInt(ValueKey.eRandomKey, 1000);
        run.Do("call pageDefence.SelectActionCard eTreasure 5 1", "wait 3");
        List<RelicKey> listOffer = Choices.Select(x => x.eRelicKey).ToList();
        Assert.Equal(3, listOffer.Distinct().Count());
        if (bSkip)
        {
            run.Do("call pageDefence.SkipCardSelect", "wait 1");
            Assert.Contains("PopupMsg(Clone)/textMsg: Skip the reward?", run.Screen);
            run.Do("call PopupMsg.ClickYes", "wait 2");
        }
        else
        {
            Choices[1].OnClick();
            run.Do("wait 1", "call pageDefence.OnSelectCard", "wait 3");
        }
        // Relics are compared through listOffer, read before the pick, because the choices change
        // once the draft closes.
        Assert.Equal(!bSkip, GC.CheckRelic(listOffer[1]));
        // A new game already holds one relic, so taking one makes two and skipping leaves one.
        Assert.Equal(bSkip ? 1 : 2, GC.current.dictRelic.Count);
    }

    [Fact]
    public void RoomCardIsBuiltOnAFreeCellButNotOnTheDarkRoadOrAShrine()
    {
        GameRun run = Dealer(ActionStoreKey.eBuildPack, 1);
        Assert.Equal(UIActionType.eDungeonSet, GC.eDungeonUIType);
        RoomKey eRoom = GC.listDungeonSetData[0].eRoomID;
        run.Do("call pageDefence.SkipBuild");
        Assert.Contains("PopupMsg(Clone)/textMsg: Leave this room unbuilt?", run.Screen);
        run.Do("call PopupMsg.ClickNo");
        // A heal room is put on area 12 to act as the shrine that the build must refuse.
        GC.CreateNewPlayerRoom(12, GC.GetNewPlayerRoom(RoomKey.eHeal));
        Page.RefreshDungeon();

        // Area 14 must not offer the build button.
        TapArea(run, 14);
        Assert.False(Page.btnDungeonSet.gameObject.activeSelf);
        TapArea(run, 12);
        Assert.Contains("PopupMsg(Clone)/textMsg: A shrine can't be built over.", run.Screen);
        run.Do("call PopupMsg.ClickYes");
        Assert.False(Page.btnDungeonSet.gameObject.activeSelf);
        TapArea(run, 6);
        Assert.True(Page.btnDungeonSet.gameObject.activeSelf);

        // The room type is read before building because the build empties listDungeonSetData.
        run.Do("call pageDefence.BuildRoom false", "wait 2");
        Assert.Equal(eRoom, GC.GetPlayerAreaData(6).eRoomID);
        Assert.Equal(eRoom, Page.dictRoom[6].eRoom);
        Assert.Empty(GC.listDungeonSetData);
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(1, false)]
    public void ComponentIsSetOnlyInARoomOfItsType(int nCard, bool bFits)
    {
        GameRun run = Dealer(ActionStoreKey.eRoomComponent, nCard);
        Assert.Equal(UIActionType.eRoomComponentSet, GC.eDungeonUIType);
        RoomComponentKey eKey = GC.listRoomComponentSetData[0].eKey;
        // Area 9 holds a Battle room. Draft card 0 is a component that fits it and card 1 is one
        // that does not.
        TapArea(run, 9);
        Assert.Equal(bFits, Page.goSetRoomComponent.activeSelf);
        if (!bFits)
        {
            Assert.Contains("PopupMsg(Clone)/textMsg: This component can't be set in a Battle room.", run.Screen);
            return;
        }
        run.Do("call pageDefence.SetupRoomComponent", "wait 2");
        Assert.Equal(eKey, GC.GetPlayerAreaData(9).dataRoomComponent.eKey);
        Assert.Empty(GC.listRoomComponentSetData);
        Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
    }

    [Fact]
    public void ComponentThatFitsNoRoomIsLeftUnsetWithNext()
    {
        GameRun run = Dealer(ActionStoreKey.eRoomComponent, 1);
        // Confirming the skip drops the component that fits no room and returns to the card tree.
        run.Do("call pageDefence.SkipBuild", "call PopupMsg.ClickYes", "wait 2");
        Assert.Empty(GC.listRoomComponentSetData);
        Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
    }

    [Fact]
    public void MonstersArePlacedByHandOrAutomaticallyUpToEachRoomsCapAndALockedOneStays()
    {
        GameRun run = Dealer(ActionStoreKey.eBuildPack, 1);
        TapArea(run, 6);
        run.Do("call pageDefence.BuildRoom false", "wait 2");
        Assert.Equal(UIActionType.eMonsterSet, GC.eDungeonUIType);
        PlayerMonsterData dataFree = Page.listNonLocPlayerMon.Single();
        TapArea(run, 9);
        // Area 9 is already at its monster cap, so the only unplaced monster can go only to the
        // new room at 6.
        Assert.Contains("PopupMsg(Clone)/textMsg: This room is full.", run.Screen);
        run.Do("call PopupMsg.ClickYes");
        TapArea(run, 6);
        Assert.Equal(6L, dataFree.uBattleAreaUID);

        run.Do("call pageDefence.OnClickDungeonView");
        TapArea(run, 9);
        ScrollItemCard card = Page.listDungeonInfoMonsters.First(x => x.gameObject.activeSelf);
        // The locked monster stays in area 9 through the rebatch, and the other three become
        // unplaced.
        card.OnBatchLock();
        run.Do("call pageDefence.OnClickDungeonView", "call pageDefence.PlayerMonsterReBatch", "call PopupMsg.ClickYes");
        Assert.Equal(9L, card.dataPlayerMonster.uBattleAreaUID);
        Assert.Equal(3, Page.listNonLocPlayerMon.Count);

        run.Do("call pageDefence.AutoMonsterBatch");
        Assert.Empty(Page.listNonLocPlayerMon);
        // Each room ends up with between 1 and 3 monsters after the automatic placement.
        Assert.All(new long[] { 6, 9 }, uArea => Assert.InRange(GC.GetPlayerMonsterList(true).Count(x => x.uBattleAreaUID == uArea), 1, 3));
        run.Do("call pageDefence.SaveMonsterBatch", "wait 1");
        Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
    }

    [Fact]
    public void DungeonGrowsAColumnAtATimeUpToItsLimitAndThenNoLongerOffersGrowth()
    {
        GameRun run = GameRun.NewGame();
        Assert.Equal(RelicKey.eDungeonExpand, GC.listRandomBossRelic[0]);
        for (int i = 0; i < 4; i++)
            run.Do("call GC.PlayerDungeonExpand");
        // Four expansions add one column each. The rightmost non-dark-road column reaches 5, the
        // DL room sits one column further right at 6, and the page shows 20 areas.
        Assert.Equal(5, GC.GetBluePrintList(true).Where(x => x.eRoomID != RoomKey.eDarkRoad).Max(x => x.nGridX));
        Assert.Equal(6, GC.GetPlayerAreaData(GC.current.uDLRoom).nGridX);
        Assert.Equal(20, Page.dictArea.Count);
        // At the size limit, expansion is no longer offered as a boss relic.
        Assert.DoesNotContain(RelicKey.eDungeonExpand, GC.listRandomBossRelic);
        run.Do("call pageDefence.OnClickDungeonView");
        Assert.Equal(-60f, TouchCamera.single.transform.position.x);
    }

    [Fact]
    public void PooledUnitTakesOnlyItsNewMonstersEquipment()
    {
        GameRun.NewGame();
        PlayerMonsterData[] mons = GC.GetPlayerMonsterList(true).Where(x => x.uBattleAreaUID == 9).ToArray();
        GC.AddMonsterEquipment(mons[0], GC.GetNewPlayerEquipmentData(7));
        GC.AddMonsterEquipment(mons[1], GC.GetNewPlayerEquipmentData(8));
        Page.RefreshDungeon();
        // Clearing the area sends this monster's unit back to the pool. The next refresh must not
        // leave its equipment skill on the unit kept for mons[1].
        mons[0].uBattleAreaUID = 0;
        Page.RefreshDungeon();
        Unit unit = Page.dictArea[9].scRoom.listMonster.Single(x => x.uMonsterID == mons[1].uID);
        Assert.True(unit.CheckSkill(SkillKey.eEqConfuseStaff));
        Assert.False(unit.CheckSkill(SkillKey.eEqVenom));
    }
}
