using System;
using System.Linq;
using CC;
using Xunit;

/// <summary>Crafting and progression in the defence scene: equipment, skills, upgrades, rooms, relics, the dark dealer and torture.</summary>
public class CraftTests
{
    static pageDefence Page => pageDefence.obj;

    static T[] Active<T>() where T : UnityEngine.Component => UnityEngine.Object.FindObjectsOfType<T>();

    static GameRun Day()
    {
        GameRun run = GameRun.NewGame();
        GC.SetInt(ValueKey.eRandomKey, 2000);
        return run;
    }

    static void Card(CardCmd eCmd, Func<ScrollItemCard, bool> match = null) =>
        Active<ScrollItemCard>().First(x => x.eCardCmd == eCmd && (match == null || match(x))).OnClick();

    static void Action(GameRun run, CardCmd eCmd)
    {
        Active<ActionCard>().First(x => x.eCardCmd == eCmd).OnClick();
        run.Do("wait 1");
    }

    static void Buy(GameRun run, ActionStoreKey eKey)
    {
        Page.listStoreCard.First(x => x.gameObject.activeSelf && x.data.eKey == eKey).OnClick();
        run.Do("call pageDefence.BuyStoreItem", "wait 1");
    }

    static void Dark(Func<ScrollItemDarkStore, bool> match) => Active<ScrollItemDarkStore>().First(match).OnClick();

    static string Msg(GameRun run) => run.Screen.Split('\n').Last(x => x.StartsWith("PopupMsg")).Split(": ", 2)[1];

    static void AddRoom(long uArea, RoomKey eKey)
    {
        GC.CreateNewPlayerRoom(uArea, GC.GetNewPlayerRoom(eKey));
        BData.RefreshGameData();
        Page.RefreshDungeon(false);
    }

    static PlayerMonsterData Monster(short sID) => GC.GetPlayerMonsterList(false).First(x => x.sID == sID);

    [Fact]
    public void EquipmentFromAPackGoesToOneMonsterAndTheChangeMovesItToAnother()
    {
        GameRun run = Day().Do("call pageDefence.AddGold 100", "call pageDefence.SelectActionCard eEquipmentDealer 1 0", "wait 3");
        PlayerMonsterData a = Monster(101), b = Monster(104);
        Buy(run, ActionStoreKey.eEquipChange);
        // With no equipment yet, the change is refused with a message.
        Assert.Equal("No monster has equipment to swap.", Msg(run));

        Buy(run, ActionStoreKey.eEquipPack);
        Assert.Equal(120, GC.nGold);
        Card(CardCmd.eEquipment);
        run.Do("call pageDefence.OnSelectCard", "wait 1");
        Card(CardCmd.eMonEquipmentSet, x => x.dataPlayerMonster == a);
        run.Do("call pageDefence.OnSelectCard", "wait 3");
        PlayerEquipmentData equip = Assert.Single(a.listNewEquipment);

        run.Do("call pageDefence.SelectActionCard eEquipmentDealer 2 0", "wait 3");
        Buy(run, ActionStoreKey.eEquipChange);
        // The change costs 40: gold goes from 120 to 80.
        Assert.Equal(80, GC.nGold);
        Card(CardCmd.eEquipChangeItem, x => x.dataPlayerMonster == a);
        Card(CardCmd.eEquipChangeItem, x => x.dataPlayerMonster == b);
        run.Do("call pageDefence.ChangeUnitEquipment", "wait 3");
        Assert.Empty(a.listNewEquipment);
        // The same equipment object moves; none is made or copied.
        Assert.Same(equip, Assert.Single(b.listNewEquipment));
        Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
    }

    [Fact]
    public void AstrologerRerollsAndRemovesLearnedSkillsForGoldButNotTheStartSkill()
    {
        GameRun run = Day();
        PlayerMonsterData mon = Monster(101);
        mon.listSkill.AddRange(new[] { SkillKey.eSwift, SkillKey.eChainMailArmor });
        run.Do("call pageDefence.SelectActionCard eAstrologer 1 0", "wait 3", "call pageDefence.NextSceneForPlayerCardList", "wait 1");
        Assert.Equal("Leave without changing skills?", Msg(run));
        run.Do("call PopupMsg.ClickNo", "wait 1");
        Card(CardCmd.eSpAstrologerMon, x => x.dataPlayerMonster == mon);
        run.Do("call pageDefence.OnSelectCard", "wait 1");
        Assert.Equal(UIActionType.eUnitSkillChange, GC.eDungeonUIType);

        // Item 0 is the start skill: asking to change it adds nothing to the price, and it is
        // still eDarkSlime below.
        Page.listSkillCngItem[0].OnChange();
        Assert.Equal("0", Page.textChangeUnitSkillPrice.text);
        Page.listSkillCngItem[1].OnChange();
        Page.listSkillCngItem[2].OnRemove();
        // One change and one removal together cost 25.
        Assert.Equal("25", Page.textChangeUnitSkillPrice.text);
        run.Do("call pageDefence.OnChangeSkill", "wait 3");

        // 75 gold is left after the 25 shown, and of the three skills the removal leaves two.
        Assert.Equal(75, GC.nGold);
        Assert.Equal(2, mon.listSkill.Count);
        Assert.Equal(SkillKey.eDarkSlime, mon.listSkill[0]);
        // The changed skill is neither of the two added ones.
        Assert.DoesNotContain(mon.listSkill[1], new[] { SkillKey.eSwift, SkillKey.eChainMailArmor });
        Assert.Contains("listSkillCngItem/textName: SKILL_" + mon.listSkill[1], run.Screen);
    }

    [Fact]
    public void StoreLevelUpRaisesAMonsterAndLevelUpsBeyondTheGoldStayLocked()
    {
        GameRun run = Day().Do("call pageDefence.SelectActionCard eMonsterDealer 1 0", "wait 3", "call pageDefence.DarkStoreBuyEnd", "wait 3");
        run.Do("call pageDefence.SelectActionCard eMonsterDealer 2 0", "wait 3");
        Buy(run, ActionStoreKey.eMonsterLvUpPack);
        Assert.Equal(100, GC.nGold);
        // With 100 gold only the 30G level-up can be paid.
        Assert.Equal(new[] { "30G", "250G", "750G" }, Page.listStoreCard.Where(x => x.gameObject.activeSelf).Select(x => x.txtPrice.text));

        // 250G is more than the 100 held, so the buy button stays off and no gold is taken.
        Buy(run, ActionStoreKey.eMonLvUp10);
        Assert.False(Page.btnActionStoreSelect.interactable);
        Assert.Equal(100, GC.nGold);
        Assert.Equal(UIActionType.eActionDealer, GC.eDungeonUIType);

        Buy(run, ActionStoreKey.eMonLvUp);
        run.Do("call pageDefence.NextSceneForPlayerCardList", "wait 1");
        Assert.Equal("Move on without levelling up a monster?", Msg(run));
        run.Do("call PopupMsg.ClickNo", "wait 1");
        PlayerMonsterData mon = Monster(104);
        Card(CardCmd.eMonsterLvUpItem, x => x.dataPlayerMonster == mon);
        run.Do("call pageDefence.OnSelectCard", "wait 3");
        // The 30G level-up is paid: 100 - 30 = 70, and the monster goes from level 1 to 2.
        Assert.Equal(70, GC.nGold);
        Assert.Equal(2, (int)mon.nLevel);
        Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
    }

    [Fact]
    public void RoomExchangeSwapsTwoRoomsWithTheirExpAndMonsters()
    {
        GameRun run = Day().Do("call GC.BuyRebirthStore eAdventurePack", "call GC.UnlockRebirthStoreItem eAdventurePack eRoomExchange");
        AddRoom(10, RoomKey.eArena);
        GC.GetPlayerAreaData(10).nNewExp = 50;
        long uMonArea = Monster(104).uBattleAreaUID;
        run.Do("call pageDefence.SelectActionCard eDungeon 1 0", "wait 3");
        Action(run, CardCmd.eRoomExchange);
        // Areas 9 and 10 are the only rooms besides those without one, so tapping each room
        // selects just this pair.
        foreach (Area area in Active<Area>().Where(x => x.scRoom != null))
            area.OnMouseUpAsButton();
        Assert.Equal(new long[] { 9, 10 }, Page.dictSelectRoomExchange.Keys.OrderBy(x => x));

        run.Do("call pageDefence.SaveExchangeRoom", "wait 1");
        Assert.Equal("Exchange the two selected rooms?", Msg(run));
        run.Do("call PopupMsg.ClickYes", "wait 3");
        Assert.Equal(RoomKey.eArena, GC.GetPlayerAreaData(9).eRoomID);
        Assert.Equal(50, GC.GetPlayerAreaData(9).nNewExp);
        Assert.Equal(RoomKey.eBattle, GC.GetPlayerAreaData(10).eRoomID);
        // A monster in room 9 moves with its room to 10; one placed elsewhere stays where it was.
        Assert.Equal(uMonArea == 9 ? 10 : uMonArea, Monster(104).uBattleAreaUID);
        Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
    }

    [Fact]
    public void SpecialMonsterIsMadeFromItsRecipeAndTheMaterialsAreConsumed()
    {
        GameRun run = Day().Do("call pageDefence.AddGold 100");
        GC.CreateNewPlayerMonster(GC.GetNewPlayerMonsterData(2));
        Page.RefreshDungeon(false);
        run.Do("call pageDefence.SelectActionCard eMonsterDealer 1 0", "wait 3");
        Buy(run, ActionStoreKey.eMonModi);
        run.Do("wait 1");
        Active<ScrollItemMonsterSpecialModi>().First(x => x.itemMain.sUnitID == 40).OnClick();
        run.Do("call pageDefence.InitSpecialModiMonsterMake", "call pageDefence.StartSpecialMonsterModi", "wait 1");
        // No material was chosen yet, so making is refused.
        Assert.Equal("Not enough materials.", Msg(run));

        foreach (ScrollItemCard card in Active<ScrollItemCard>().Where(x => x.eCardCmd == CardCmd.eMonModiMaterial).ToList())
            card.OnClick();
        run.Do("call pageDefence.StartSpecialMonsterModi", "wait 4");
        Assert.Equal(100, GC.nGold);
        // The material monster 2 is consumed and 40 is added; the other monsters are untouched.
        Assert.Equal(new short[] { 40, 101, 104, 104 }, GC.GetPlayerMonsterList(false).Select(x => x.sID).OrderBy(x => x));
        Assert.Equal(UIActionType.eMonsterSet, GC.eDungeonUIType);
    }

    [Fact]
    public void SpecialRoomIsMadeFromTheChosenRoomsAndQueuedForBuilding()
    {
        GameRun run = Day();
        AddRoom(10, RoomKey.eArena);
        run.Do("call pageDefence.SelectActionCard eRoomDealer 1 0", "wait 3");
        Buy(run, ActionStoreKey.eRoomModi);
        run.Do("wait 1");
        Active<ScrollItemRoomSpecialModi>().First(x => x.itemMain.eRoomKey == RoomKey.eHugeRoom).OnClick();
        run.Do("call pageDefence.InitSpecialModiRoomMake", "wait 1");
        // The dark road is left out, so only the built rooms become materials.
        foreach (Area area in Active<Area>().Where(x => x.scRoom != null && x.scRoom.eRoom != RoomKey.eDarkRoad))
            area.OnMouseUpAsButton();
        run.Do("call pageDefence.StartSpecialModi", "wait 4");

        Assert.Equal(0, GC.nGold);
        Assert.Equal(RoomKey.eHugeRoom, Assert.Single(GC.listDungeonSetData).eRoomID);
        // All chosen rooms are used up; the blueprint list keeps only the dark road.
        Assert.Equal(new[] { RoomKey.eDarkRoad }, GC.GetBluePrintList(true).Select(x => x.eRoomID).Where(x => x != RoomKey.eNone));
        Assert.Equal(UIActionType.eDungeonSet, GC.eDungeonUIType);
    }

    [Fact]
    public void HeroUpgradeCardIsKeptAndListedInPopupHeroUpgrade()
    {
        GameRun run = Day().Do("call pageDefence.SelectActionCard eHeroUpgrade 1 0", "wait 3");
        ScrollItemHeroUpgrade[] cards = Page.listHeroUpgradeItem.Where(x => x.gameObject.activeSelf).ToArray();
        Assert.Equal(3, cards.Length);
        cards[1].OnClick();
        // A second click on the same card deselects it and hides the confirm box; the third
        // selects it again.
        cards[1].OnClick();
        Assert.False(Page.goHeroUpgradeConfirm.activeSelf);
        cards[1].OnClick();
        run.Do("call pageDefence.OnSaveHeroUpgrade", "wait 3");

        Assert.Equal(cards[1].eKey, Assert.Single(GC.current.dictHeroUpgrade.Values).eKey);
        run.Do("call pageDefence.OnClickHeroUpgrade", "wait 1");
        Assert.Contains("PopupHeroUpgrade(Clone)/textTotalCount: 1", run.Screen);
        Assert.Equal(cards[1].eKey, PopupHeroUpgarde.single.listCard.Single(x => x.gameObject.activeSelf).eKey);
    }

    [Fact]
    public void TreasureRelicShowsTheToastAndJoinsTheRelicInventory()
    {
        GameRun run = Day().Do("call pageDefence.SelectActionCard eTreasure 1 0", "wait 3");
        ScrollItemCard[] cards = Active<ScrollItemCard>().Where(x => x.eCardCmd == CardCmd.eRelic).ToArray();
        Assert.Equal(3, cards.Length);
        // The card's name is "RELIC_" followed by the key, so the key is parsed back from it.
        RelicKey eKey = (RelicKey)Enum.Parse(typeof(RelicKey), cards[2].txtName.text.Substring("RELIC_".Length));
        cards[2].OnClick();
        run.Do("call pageDefence.OnSelectCard", "wait 1");

        Assert.Contains("pageDefence/itemGetRelic/txtDesc: <RELIC_" + eKey + ">", run.Screen);
        // The relic every run starts with, then the new one.
        Assert.Equal(new[] { RelicKey.eFriendshipSeal, eKey }, GC.current.dictRelic.Keys);
        run.Do("call pageDefence.OnClickRelicInvenMenu", "wait 1");
        Assert.Equal(2, run.Screen.Split('\n').Count(x => x.StartsWith("popupRelicInven(Clone)/listRelicItem")));
    }

    [Fact]
    public void DarkDealerSacrificesPrisonersForSoulAndTurnsABrokenOneIntoAFallenHero()
    {
        GameRun run = Day();
        PlayerPrisonerData[] prisoners = new short[] { 10001, 10005, 10007, 10002 }.Select(x => GC.CreateNewPlayerPrisoner(x)).ToArray();
        prisoners[3].nDmgMental = prisoners[3].nMaxMental;
        AddRoom(10, RoomKey.eAltar);
        run.Do("call pageDefence.SelectActionCard eDarkDealer 1 0", "wait 3");
        Action(run, CardCmd.eSacrifice);
        foreach (PlayerPrisonerData p in prisoners)
            Dark(x => x.dataPrisoner == p);
        // Clicking prisoner 3 again deselects it, so only the other three are sacrificed and it
        // remains.
        Dark(x => x.dataPrisoner == prisoners[3]);
        // The three sacrificed prisoners give 55 soul in all.
        Assert.Equal("55S", Page.textDarkDealerSelect.text);
        run.Do("call pageDefence.OnConfirmDarkDealerItem", "wait 1");
        // Soul stops at 50: of the 55, 50 is gained and 5 lost, as the next asserts show.
        Assert.Equal("Souls are near the limit. You gain <color=yellow>50</color> and lose <color=red>5</color>. Go on?", Msg(run));
        run.Do("call PopupMsg.ClickYes", "wait 5");
        Assert.Equal(50, GC.uSoul);
        Assert.Equal(prisoners[3], Assert.Single(GC.current.dictPrisoner.Values));

        run.Do("call pageDefence.SelectActionCard eDarkDealer 2 0", "wait 3");
        Action(run, CardCmd.eDecadence);
        Dark(x => x.dataPrisoner == prisoners[3]);
        run.Do("call pageDefence.OnConfirmDarkDealerItem", "wait 3");
        // The fallen hero costs all 50 soul and takes the broken prisoner from the list.
        Assert.Equal(0, GC.uSoul);
        Assert.Empty(GC.current.dictPrisoner);
        Assert.Contains(GC.GetPlayerMonsterList(false), x => x.sID == 20002);
        Assert.Equal(UIActionType.eMonsterSet, GC.eDungeonUIType);
    }

    [Fact]
    public void ConsciousnessMeltsOnlyAMonsterThatIsAnEquipmentsOrigin()
    {
        GameRun run = Day();
        GC.CreateNewPlayerMonster(GC.GetNewPlayerMonsterData(2));
        AddRoom(10, RoomKey.eAltar);
        GC.uSoul = 50;
        run.Do("call pageDefence.SelectActionCard eDarkDealer 1 0", "wait 3");
        Action(run, CardCmd.eConsciousness);
        Dark(x => x.dataMonster == Monster(104));
        run.Do("call pageDefence.OnConfirmDarkDealerItem", "wait 1");
        // Monster 104 is refused, and nothing is spent.
        Assert.Equal("This monster can't be made into equipment.", Msg(run));

        Dark(x => x.dataMonster == Monster(2));
        run.Do("call pageDefence.OnConfirmDarkDealerItem", "wait 1");
        // Melting costs the 50 soul and removes monster 2, leaving its equipment to compare.
        Assert.Equal(0, GC.uSoul);
        Assert.DoesNotContain(GC.GetPlayerMonsterList(false), x => x.sID == 2);
        Assert.Equal(1002, GC.dataTempEquipment.sID);
        Assert.Equal(UIActionType.eCompareAndList, GC.eDungeonUIType);
    }

    [Fact]
    public void TortureStartedFromTheDungeonEndsOnItsDayAndLowersThePrisonersMental()
    {
        GameRun run = Day();
        PlayerPrisonerData idle = GC.CreateNewPlayerPrisoner(10003), prisoner = GC.CreateNewPlayerPrisoner(10001);
        PlayerMonsterData mon = Monster(104);
        run.Do("call pageDefence.SelectActionCard eDungeon 1 0", "wait 3");
        Action(run, CardCmd.eTorture);
        run.Do("call pageDefence.NextTorture");
        // Both prisoners are listed, the idle one too.
        Assert.Equal(2, Active<ScrollItemCard>().Count(x => x.eCardCmd == CardCmd.eMaterialPrisoner));
        Page.SelectTorturePrisoner(prisoner.uID);
        run.Do("call pageDefence.NextTorture", "call pageDefence.SelectTortureTool eTickle", "call pageDefence.NextTorture");
        Page.SelectTortureMosnter(mon.uID);
        run.Do("call pageDefence.StartTorture", "wait 1");
        // The torture has not begun, so no day is counted yet.
        Assert.Contains("PopupTorture(Clone)/textDay: D- / 3", run.Screen);
        Assert.Equal(prisoner.fMentalPer, Active<PopupTorture>().Single().imgPrisonerMental.fillAmount);
        run.Do("call PopupTorture.Confirm", "wait 3", "call pageDefence.OnClickOptionMenu", "call PopupMenu.ShowTortureToolList", "wait 1");
        Assert.Equal(4, Active<ScrollItemTortureTool>().Length);
        Assert.Contains("PopupTortureTool(Clone)/listItem/textDDay: D-3", run.Screen);

        for (int d = 2; d <= 4; d++)
        {
            // Mental stays at 40 until the torture's last day ends; then tickle's 25 comes off at
            // once, 40 to 15, as in the theory below.
            Assert.Equal(40, prisoner.nMental);
            run.Do("call pageDefence.SelectActionCard eDungeon " + d + " 0", "wait 3");
            Action(run, CardCmd.eRest);
            run.Do("call PopupMsg.ClickYes", "wait 3");
        }
        Assert.Contains("PopupTorture(Clone)/textPopupTitle: Torture Complete", run.Screen);
        Assert.Equal(15, prisoner.nMental);
        // The prisoner that was not tortured keeps full mental.
        Assert.Equal(idle.nMaxMental, idle.nMental);
        Assert.Empty(GC.current.dictTorture);
    }

    [Fact]
    public void RoomUpgradeChosenOnTheMapAndPromotionFromTheHammerEventApply()
    {
        GameRun run = Day().Do("call pageDefence.SelectActionCard eDungeon 1 0", "wait 3");
        Action(run, CardCmd.eRoomUpgrade);
        Active<Area>().First(x => x.uAreaUID == 9).OnMouseUpAsButton();
        run.Do("call pageDefence.OnSelectCard", "wait 4");
        Assert.True(GC.GetPlayerAreaData(9).bRoomUpgrade);

        Page.InitActionEvent(BData.GetEvent(EventKey.eHammer));
        run.Do("call pageDefence.SettingUI eActionEvent", "wait 1");
        Active<EventDistItem>().First(x => x.textName.text.Contains("eMonster")).OnSelect();
        run.Do("wait 2");
        PlayerMonsterData mon = Monster(104);
        Card(CardCmd.eMonPromoteItem, x => x.dataPlayerMonster == mon);
        run.Do("call pageDefence.OnSelectCard", "wait 4");
        Assert.Equal(GC.nMaxGrade, (int)mon.nGrade);
        Assert.Equal(10, (int)mon.nLevel);
        Assert.Equal(UIActionType.eActionEvent, GC.eDungeonUIType);
    }

    [Fact]
    public void RecipeWithTwoOfOneMonsterTakesTwoDifferentMonsters()
    {
        GameRun run = Day().Do("call pageDefence.AddGold 100");
        PlayerMonsterData[] mats = new short[] { 7, 7, 8 }.Select(x => GC.CreateNewPlayerMonster(GC.GetNewPlayerMonsterData(x))).ToArray();
        Page.RefreshDungeon(false);
        run.Do("call pageDefence.SelectActionCard eMonsterDealer 1 0", "wait 3");
        Buy(run, ActionStoreKey.eMonModi);
        run.Do("wait 1");
        Active<ScrollItemMonsterSpecialModi>().First(x => x.itemMain.sUnitID == 42).OnClick();
        run.Do("call pageDefence.InitSpecialModiMonsterMake");
        // The first 7 is clicked twice: the second click must not fill the recipe's other slot for
        // 7, so the slots end as the three different monsters.
        foreach (PlayerMonsterData mat in mats.Prepend(mats[0]))
            Card(CardCmd.eMonModiMaterial, x => x.dataPlayerMonster == mat);
        Assert.Equal(mats.Select(x => x.uID), Page.itemSpecialMonsterModi.listMaterialItem.Where(x => x.gameObject.activeSelf).Select(x => x.uSelectID));

        run.Do("call pageDefence.StartSpecialMonsterModi", "wait 4");
        // All three materials are consumed and 42 is added.
        Assert.Equal(new short[] { 42, 101, 101, 104, 104 }, GC.GetPlayerMonsterList(false).Select(x => x.sID).OrderBy(x => x));
    }

    [Theory]
    [InlineData(TortureToolKey.eHungry, false, 0)]
    [InlineData(TortureToolKey.eLonely, false, 5)]
    [InlineData(TortureToolKey.eTickle, false, 25)]
    [InlineData(TortureToolKey.eTickle, true, 28)]
    public void TheToolsEffectOnTheHeroAndSadismSetTheMentalLoss(TortureToolKey eTool, bool bSadism, int nLoss)
    {
        Day();
        PlayerPrisonerData prisoner = GC.CreateNewPlayerPrisoner(10001);
        PlayerMonsterData mon = Monster(104);
        if (bSadism)
            mon.listSkill.Add(SkillKey.eSadism);
        PlayerTortureData data = new PlayerTortureData { uPrisonerID = prisoner.uID, uTortureMonsterID = mon.uID, eTortureKey = eTool };
        Assert.True(GC.CreateNewPlayerTorture(data));
        // Ended at once, with no days waited, so only the tool and the skill decide the loss.
        GC.EndTorture(data);
        Assert.Equal(prisoner.nMaxMental - nLoss, prisoner.nMental);
        Assert.False(mon.isTorture || prisoner.isTorture);
        // Ending frees the monster, the prisoner and the tool.
        Assert.Empty(GC.current.listUseTortureTool);
    }
}
