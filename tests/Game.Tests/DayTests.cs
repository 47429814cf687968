using System.Collections.Generic;
using System.Linq;
using CC;
using Xunit;

/// <summary>The day's action cards away from battle: dealers, sales, compose, events.</summary>
public class DayTests
{
    /// <summary>
    /// Every helper reads the single live defence page through this accessor.
    /// </summary>
    static pageDefence Page => pageDefence.obj;

    /// <summary>A new game with a fixed random key, then the action card eKey picked on the next row.</summary>
    static GameRun Act(TaskKey eKey, System.Action setup = null, int nSeed = 2000)
    {
        // The random key is set before the card is picked, so battles and events repeat for a
        // given nSeed. setup runs after seeding but before the pick, so anything it builds is in
        // place when the card takes effect.
        GameRun run = GameRun.NewGame();
        GC.SetInt(ValueKey.eRandomKey, nSeed);
        setup?.Invoke();
        return run.Do("call pageDefence.SelectActionCard " + eKey + " 5 1", "wait 3");
    }

    /// <summary>A battle fought to its result, with a prison and an altar built so that heroes leave prisoners and souls.</summary>
    static GameRun Battle(TaskKey eKey, int nSeed = 2000)
    {
        GameRun run = Act(eKey, () =>
        {
            // This needs at least two empty blueprint slots: one for the prison and one for the
            // altar.
            List<PlayerAreaData> listEmpty = GC.GetBluePrintList(true).Where(x => x.eRoomID == RoomKey.eNone).ToList();
            GC.CreateNewPlayerRoom(listEmpty[0].uID, GC.GetNewPlayerRoom(RoomKey.ePrison));
            GC.CreateNewPlayerRoom(listEmpty[1].uID, GC.GetNewPlayerRoom(RoomKey.eAltar));
            GC.RefreshGlobalBonus();
        }, nSeed);
        // At most 60 two-unit waits. If the battle never reaches its result, the loop stops and
        // the caller's asserts fail instead of hanging.
        for (int i = 0; i < 60 && GC.eDungeonUIType != UIActionType.eBattleResult; i++) run.Do("wait 2");
        return run;
    }

    /// <summary>
    /// Only rewards still shown count. First throws when none of that kind is left.
    /// </summary>
    static ScrollItemBattleReward Reward(ItemType eType) => Page.listBattleRewardItem.First(x => x.gameObject.activeSelf && x.eType == eType);

    /// <summary>The battle reward's bunch of that kind taken whole.</summary>
    static BattleReward TakeBunch(GameRun run, CardCmd eCmd)
    {
        Reward(ItemType.eBattleReward).OnSelect();
        Page.listCardSelectItem.Select(x => x.GetComponentInChildren<ScrollItemCard>()).First(x => x.eCardCmd == eCmd).OnClick();
        // The selected reward is captured before the calls that take the bunch, so the caller can
        // still read its contents afterwards.
        BattleReward data = (BattleReward)Page.objSeleItem;
        run.Do("call pageDefence.OnSelectCard", "call pageDefence.GetAllBunch", "wait 2");
        return data;
    }

    static ScrollItemActionStore StoreItem(ActionStoreKey eKey) => Page.listStoreCard.First(x => x.gameObject.activeSelf && x.data.eKey == eKey);

    static void Buy(GameRun run, ActionStoreKey eKey)
    {
        StoreItem(eKey).OnClick();
        run.Do("call pageDefence.BuyStoreItem", "wait 1");
    }

    static List<T> Shown<T>(IEnumerable<T> list) where T : UnityEngine.Component => list.Where(x => x.gameObject.activeSelf).ToList();

    [Theory]
    [InlineData(TaskKey.eMonsterDealer, ActionStoreKey.eEgg, UIActionType.eCardSelector, 50)]
    [InlineData(TaskKey.eMonsterDealer, ActionStoreKey.eMonCompose, UIActionType.eMonsterCompose, 60)]
    public void DealerChargesTheShownPriceOpensTheFlowAndRaisesThePrice(TaskKey eDealer, ActionStoreKey eKey, UIActionType eUI, long nPrice)
    {
        GameRun run = Act(eDealer);
        // The price label is the number with a "G" suffix, for example "50G".
        Assert.Equal(nPrice + "G", StoreItem(eKey).txtPrice.text);
        Buy(run, eKey);
        // A new game starts with 100 gold, so the egg at 50 leaves 50.
        Assert.Equal(100 - nPrice, (long)GC.nGold);
        Assert.Equal(eUI, GC.eDungeonUIType);
        Assert.Equal(eKey, GC.current.eLastActionStoreItem);
        // Each purchase raises that item's price by its nInc, for example 50 + nInc.
        Assert.Equal(nPrice + BData.GetActionStoreData(eKey).nInc + "G", StoreItem(eKey).txtPrice.text);
    }

    [Fact]
    public void DealerRefusesAnItemThePlayerCannotAfford()
    {
        GameRun run = Act(TaskKey.eMonsterDealer);
        // 79 is one gold short of the demon lord compose price, which is 80 (200 drops to 120
        // further down).
        GC.nGold = 79;
        StoreItem(ActionStoreKey.eMWCompose).OnClick();
        Assert.False(Page.btnActionStoreSelect.interactable);
        run.Do("call pageDefence.BuyStoreItem");
        Assert.Equal(79L, (long)GC.nGold);
        Assert.Equal(UIActionType.eActionDealer, GC.eDungeonUIType);
        // A refused purchase leaves the buy counter at zero as well as the gold.
        Assert.Equal(0, GC.GetInt(ValueKey.eStoreBuyMWCompose));
    }

    [Fact]
    public void MonsterComposeTurnsTwoMaterialsIntoOneAndRefusesAThird()
    {
        GameRun run = Act(TaskKey.eMonsterDealer);
        Buy(run, ActionStoreKey.eMonCompose);
        List<PlayerMonsterData> listBefore = GC.GetPlayerMonsterList();
        // The first shown entry is clicked each time. The third click has to be refused with a
        // popup, leaving exactly two materials.
        Shown(Page.listMonsterComposeTargetLists)[0].OnClick();
        Shown(Page.listMonsterComposeTargetLists)[0].OnClick();
        Shown(Page.listMonsterComposeTargetLists)[0].OnClick();
        Assert.Equal(2, Page.listComposeMon.Count);
        Assert.Contains("PopupMsg(Clone)/textMsg: Only two monsters can be composed.", run.Screen);

        run.Do("call pageDefence.OnSelectCard", "wait 1");
        List<PlayerMonsterData> listAfter = GC.GetPlayerMonsterList();
        // Two materials go in and one monster comes out, so the roster shrinks by one.
        Assert.Equal(listBefore.Count - 1, listAfter.Count);
        PlayerMonsterData dataNew = listAfter.Single(x => !listBefore.Contains(x));
        Assert.True(dataNew.nLevel > 1);
        Assert.True(GC.current.bFinishMonsterCompose);
    }

    [Fact]
    public void ChoiceComposePreviewsBothResultsAndKeepsThePickedOne()
    {
        // The rebirth store count is set before the card is picked, so the compose opens in choice
        // mode.
        GameRun run = Act(TaskKey.eMonsterDealer, () => GC.dictRebirthStoreTotalBuyCount[ValueKey.eChoiceComposeMode] = 1);
        Buy(run, ActionStoreKey.eMonCompose);
        Shown(Page.listMonsterComposeTargetLists)[0].OnClick();
        Shown(Page.listMonsterComposeTargetLists)[0].OnClick();
        List<PlayerMonsterData> listMaterial = new List<PlayerMonsterData>(Page.listComposeMon);
        Assert.Contains("monsterComposeFirst/textType: Monster Lv.1<color='#00ff00'> (▲", run.Screen);

        run.Do("call pageDefence.OnSelectCard", "call pageDefence.ConfirmChoiceMonCompose");
        Assert.True(Page.goUIChoiceMonCompose.activeSelf);
        // Confirm stays disabled until one of the two previews is picked.
        Assert.False(Page.btnChoiceConfirm.interactable);
        ScrollItemCard card = Shown(Page.listChoiceMonCom)[1];
        card.OnClick();
        Assert.True(Page.btnChoiceConfirm.interactable);
        run.Do("call pageDefence.ConfirmChoiceMonCompose", "wait 1");
        // Picking the second preview keeps the second material's uID with the raised level. The
        // first material is removed.
        Assert.Same(card.dataPlayerMonster, GC.GetPlayerMonster(listMaterial[1].uID));
        Assert.True(card.dataPlayerMonster.nLevel > listMaterial[1].nLevel);
        Assert.Null(GC.GetPlayerMonster(listMaterial[0].uID));
    }

    [Fact]
    public void DemonLordComposePreviewsTheGainThenAbsorbsTheMonster()
    {
        GameRun run = Act(TaskKey.eMonsterDealer);
        GC.nGold = 200;
        Buy(run, ActionStoreKey.eMWCompose);
        // 200 - 80 = 120.
        Assert.Equal(120L, (long)GC.nGold);
        int nLevel = GC.current.dataMW.nLevel, nCount = GC.GetPlayerMonsterList().Count;
        ScrollItemCard card = Shown(Page.listMWComposeMon)[0];
        card.OnClick();
        // The preview must match a simulation of the same compose, and the lord's level must not
        // move until confirmed.
        Assert.Equal(GC.SimulateMWCompose(card.dataPlayerMonster).nLevel, Page.itemMWComposeCard.dataPlayerMonster.nLevel);
        Assert.True(Page.goMWComposeConfirm.activeSelf);

        run.Do("call pageDefence.OnSelectCard", "wait 1");
        Assert.True(GC.current.dataMW.nLevel > nLevel);
        Assert.Equal(nCount - 1, GC.GetPlayerMonsterList().Count);
        Assert.Contains(card.dataPlayerMonster.uID, GC.current.listMWRein);
    }

    [Fact]
    public void SaleRemovesTheSoldMonstersAndPaysTheirPrice()
    {
        GameRun run = Act(TaskKey.eMonsterDealer);
        Buy(run, ActionStoreKey.eMonSale);
        // Opening the sale is free, so gold stays at 100.
        Assert.Equal(100L, (long)GC.nGold);
        run.Do("call pageDefence.ConfirmMonsterSale");
        Assert.True(Page.goUIMonsterSale.activeSelf);

        List<ScrollItemActionStore> listItem = Shown(Page.listMonsterSaleItem);
        listItem[0].itemCard.OnClick();
        listItem[1].itemCard.OnClick();
        // The sale button shows the sum of both monsters' prices.
        long nPrice = GC.GetMonsterSalePrice(listItem[0].itemCard.dataPlayerMonster) + GC.GetMonsterSalePrice(listItem[1].itemCard.dataPlayerMonster);
        Assert.Equal(nPrice + "G", Page.textMonsterSaleBtn.text);
        int nCount = GC.GetPlayerMonsterList().Count;
        run.Do("call pageDefence.ConfirmMonsterSale");
        Assert.Equal(100 + nPrice, (long)GC.nGold);
        Assert.Equal(nCount - 2, GC.GetPlayerMonsterList().Count);
        Assert.Null(GC.GetPlayerMonster(listItem[0].itemCard.dataPlayerMonster.uID));
        Assert.True(Page.goUIDealerStore.activeSelf);
    }

    [Fact]
    public void EquipmentSaleStripsTheEquipmentAndPaysItsPrice()
    {
        GameRun run = Act(TaskKey.eEquipmentDealer);
        // Only the first two monsters get equipment, so the sale list must show exactly two.
        foreach (PlayerMonsterData data in GC.GetPlayerMonsterList().Take(2))
            GC.AddMonsterEquipment(data, GC.CreateNewPlayerEquipment());
        Buy(run, ActionStoreKey.eEquipRemove);
        List<ScrollItemActionStore> listItem = Shown(Page.listEquipmentSaleItem);
        Assert.Equal(2, listItem.Count);
        long nPrice = listItem.Sum(x => GC.GetEquipmentSalePrice(x.itemCard.dataPlayerMonster.listNewEquipment[0]));
        listItem.ForEach(x => x.itemCard.OnClick());
        run.Do("call pageDefence.ConfirmEquipmentSale");
        Assert.Equal(100 + nPrice, (long)GC.nGold);
        Assert.All(listItem, x => Assert.Empty(x.itemCard.dataPlayerMonster.listNewEquipment));
    }

    /// <summary>
    /// The event key is set before the eEvent card is picked, so that event opens. nGold is set
    /// here so event terms can be tested at a chosen balance.
    /// </summary>
    static GameRun Event(EventKey eKey, long nGold = 100)
    {
        GameRun run = GameRun.NewGame();
        GC.SetInt(ValueKey.eRandomKey, 2000);
        GC.current.eLastActionEventKey = eKey;
        GC.nGold = nGold;
        return run.Do("call pageDefence.SelectActionCard eEvent 5 1", "wait 3");
    }

    static List<EventDistItem> Branches => Page.listEventItem.Where(x => x.goItem.activeSelf).ToList();

    /// <summary>
    /// Branches holds only the shown branches, but the scripted call needs the index in the full
    /// list, so it is mapped through IndexOf.
    /// </summary>
    static void Choose(GameRun run, int nBranch) => run.Do("call EventDistItem#" + Page.listEventItem.IndexOf(Branches[nBranch]) + ".OnSelect", "wait 2");

    [Fact]
    public void EventBranchAppliesItsResultsThenItsSubEventThenTheTree()
    {
        GameRun run = Event(EventKey.eEggDealer);
        Assert.Contains("pageDefence/txtEventDesc: A dealer offers a warm egg.", run.Screen);
        Assert.Equal(new[] { "▶ Buy", "▶ Leave" }, Branches.Select(x => x.textName.text));
        Assert.Contains("Pay 40 gold", Branches[0].txtDesc.text);
        int nCount = GC.GetPlayerMonsterList().Count;

        Choose(run, 0);
        // 100 - 40 = 60 after paying for the egg.
        Assert.Equal(60L, (long)GC.nGold);
        Assert.Equal(nCount + 1, GC.GetPlayerMonsterList().Count);
        Assert.Equal(EventKey.eEggDealerBuy, GC.current.eLastActionEventKey);
        Assert.Contains("pageDefence/txtEventDesc: The egg cracks open.", run.Screen);

        Choose(run, 0);
        // The sub-event's last branch clears the event key and returns to the action tree.
        Assert.Equal(EventKey.eNone, GC.current.eLastActionEventKey);
        Assert.True(Page.actionTreeCanvas.gameObject.activeSelf);
    }

    [Fact]
    public void EventResultsHurtTheLordGrantARelicAndBuildAShrine()
    {
        GameRun run = Event(EventKey.eSpider);
        Choose(run, 0);
        // The spider branch costs the lord 20 HP: 400 falls to 380.
        Assert.Contains("pageDefence/textMawangHP: 380/400", run.Screen);

        run = Event(EventKey.eTrade);
        int nRelic = GC.current.dictRelic.Count;
        Choose(run, 0);
        Assert.Equal(nRelic + 1, GC.current.dictRelic.Count);
        // Trading costs 50: 100 falls to 50.
        Assert.Equal(50L, (long)GC.nGold);

        run = Event(EventKey.eBlacksmith);
        Assert.True(Branches[1].goRewardDetail.activeSelf);
        Branches[1].ShowRewardDetail();
        Assert.True(Page.goEventRewardDetail.activeSelf);
        Assert.Contains(BData.GetRoom(RoomKey.eHeal).strName, run.Screen);
        Choose(run, 1);
        Assert.Single(GC.GetBluePrintList(true), x => x.eRoomID == RoomKey.eHeal);
    }

    [Theory]
    [InlineData(EventKey.eTrade, 49, false)]
    [InlineData(EventKey.eTrade, 50, true)]
    public void EventTermsGreyOutABranchThePlayerCannotAfford(EventKey eKey, long nGold, bool bOpen)
    {
        Event(eKey, nGold);
        Assert.Equal(bOpen, Branches[0].btnDist.interactable);
        Assert.Equal(bOpen ? UnityEngine.Color.white : UnityEngine.Color.gray, Branches[0].txtDesc.color);
        // The last branch never has a term, so it always stays open.
        Assert.True(Branches.Last().btnDist.interactable);
    }

    [Fact]
    public void RandomBranchLeadsToTheWinOrTheLoseSubEvent()
    {
        GameRun run = Event(EventKey.eSlimeRace);
        // The ticket is read before choosing. If nRefDay were 1, the ticket would be 11, so a win
        // ends at 144 and a loss at 89.
        long nTicket = 10 + GC.nRefDay;
        Choose(run, 0);
        EventKey eResult = GC.current.eLastActionEventKey;
        Assert.Contains(eResult, new[] { EventKey.eSlimeRaceWin, EventKey.eSlimeRaceLose });
        Choose(run, 0);
        Assert.Equal(eResult == EventKey.eSlimeRaceWin ? 100 + 4 * nTicket : 100 - nTicket, (long)GC.nGold);
    }

    [Fact]
    public void BattleEndsInTheNightResultWithExpGoldSoulAndPrisoners()
    {
        GameRun run = Battle(TaskKey.eGeneralBattle, 3000);
        Assert.Equal(UIActionType.eBattleResult, GC.eDungeonUIType);
        Assert.True(GC.current.dataMW.nLevel > 0);
        // The result line shows the level one above the stored nLevel.
        Assert.Contains("pageDefence/textBattleResultMWLevel: Lv." + (GC.current.dataMW.nLevel + 1) + "<color=orange>(▲", run.Screen);
        // Rewards are listed in this order: gold, soul, then the bunch.
        Assert.Equal(new[] { ItemType.eGold, ItemType.eSoul, ItemType.eBattleReward }, GC.listBattleReward);
        Assert.Contains(Reward(ItemType.eGold).txtReward.text, run.Screen);
        Assert.True((int)Reward(ItemType.eSoul).obj > 0);
        Assert.Equal(1, GC.nGeneralBattle);
        // Prisoners only appear once the prisoner bunch is taken, and the prison built in Battle
        // yields three.
        Assert.Empty(GC.GetPlayerPrisonerList(false));
        List<short> listHero = (List<short>)TakeBunch(run, CardCmd.ePrisonerBunch).objValue;
        Assert.Equal(3, listHero.Count);
        Assert.Equal(listHero, GC.GetPlayerPrisonerList(false).Select(x => x.sID));
    }

    [Fact]
    public void TakingEveryRewardPaysItAndTheLastOneMovesOn()
    {
        GameRun run = Battle(TaskKey.eSpecialBattle);
        // Balances are captured before any reward is taken, so each payout can be checked exactly.
        long nGold = GC.nGold, uSoul = GC.uSoul;
        int nGoldReward = (int)Reward(ItemType.eGold).obj, nSoulReward = (int)Reward(ItemType.eSoul).obj;
        Reward(ItemType.eGold).OnSelect();
        Reward(ItemType.eSoul).OnSelect();
        Assert.Equal(nGold + nGoldReward, (long)GC.nGold);
        Assert.Equal(uSoul + nSoulReward, (long)GC.uSoul);

        RelicKey eRelic = (RelicKey)Reward(ItemType.eRelicOne).obj;
        Reward(ItemType.eRelicOne).OnSelect();
        Assert.True(Page.goBattleResultDecide.activeSelf);
        // Backing out grants nothing and leaves the relic reward selectable again.
        run.Do("call pageDefence.BackBattleRewardRelic");
        Assert.False(GC.CheckRelic(eRelic));
        Reward(ItemType.eRelicOne).OnSelect();
        run.Do("call pageDefence.GetBattleRewardRelic");
        Assert.True(GC.CheckRelic(eRelic));
        // Each taken reward leaves the list. Only the bunch remains.
        Assert.Equal(new[] { ItemType.eBattleReward }, GC.listBattleReward);

        List<BookData> listBook = (List<BookData>)TakeBunch(run, CardCmd.eBookBunch).objValue;
        Assert.All(listBook, x => Assert.True(GC.current.dictBook.ContainsKey(x.eKey)));
        // Taking the last reward moves on to the action tree.
        Assert.True(Page.actionTreeCanvas.gameObject.activeSelf);
    }

    [Fact]
    public void BookSaleRelicOffersFiveRewardBunches()
    {
        Battle(TaskKey.eGeneralBattle, 3000);
        GC.AddRelic(RelicKey.eBookSale);
        Reward(ItemType.eBattleReward).OnSelect();
        Assert.Equal(5, Page.listCardSelectItem.Count(x => x.activeSelf));
    }

    [Fact]
    public void NextDayWithRewardsLeftAsksFirst()
    {
        GameRun run = Battle(TaskKey.eGeneralBattle);
        long nGold = GC.nGold;
        run.Do("call pageDefence.NextDay");
        Assert.Contains("PopupMsg(Clone)/textMsg: Battle rewards are left. Go on to the next day?", run.Screen);
        Assert.Equal(UIActionType.eBattleResult, GC.eDungeonUIType);
        run.Do("call PopupMsg.ClickYes", "wait 2");
        Assert.Empty(GC.listBattleReward);
        // Skipping forfeits the remaining rewards, so gold stays unchanged.
        Assert.Equal(nGold, (long)GC.nGold);
        Assert.True(Page.actionTreeCanvas.gameObject.activeSelf);
    }

    [Fact]
    public void BossClearDrawsTheNextWorldAndANewTree()
    {
        GameRun run = GameRun.NewGame();
        GC.SetInt(ValueKey.eRandomKey, 2000);
        // Difficulty 1 and day 19 make the boss card the one being fought.
        GC.SetInt(ValueKey.eDifficult, 1);
        GC.nDay = 19;
        foreach (PlayerMonsterData data in GC.GetPlayerMonsterList().Append(GC.current.dataMW))
        {
            for (int i = 0; i < 40; i++)
                data.nNewExp += GC.CalcNeedExpMonster(data.nLevel + i, data.byGrade);
            GC.AutoLevelUpMonster(data, true);
        }
        run.Do("call pageDefence.SelectActionCard eBossBattle 5 19", "wait 3");
        for (int i = 0; i < 60 && GC.eDungeonUIType != UIActionType.eBattleResult; i++) run.Do("wait 2");
        Assert.Contains(ItemType.eRareRelics, GC.listBattleReward);

        // The old tree reference is kept so NotSame can prove a new array was drawn.
        CC.TaskKey[,] arrTree = GC.current.eTaskTree;
        run.Do("call pageDefence.NextDay", "call PopupMsg.ClickYes", "wait 1");
        Assert.NotSame(arrTree, GC.current.eTaskTree);
        Assert.Equal(1, GC.nBossBattle);
        Assert.Equal(new[] { 0 }, GC.current.listClearBossBattle);
        Assert.NotEqual(WorldKey.eNone, GC.current.eNowWorld);
        Assert.Contains("txtTempBossEnd: Boss battle 1 cleared!", run.Screen);
        Assert.Contains("textBossEndNextWrold: Next world: <color=yellow>" + BData.GetWorld(GC.current.eNowWorld).strName, run.Screen);

        // Waiting lets the boss-end screen pass before the new tree shows.
        run.Do("wait 6");
        Assert.True(Page.actionTreeCanvas.gameObject.activeSelf);
        Assert.Contains("textTopWorldDesc: " + BData.GetWorld(GC.current.eNowWorld).strName, run.Screen);
    }

    [Fact]
    public void PowerOnAHeroSpendsManaAndHurtsItButNotWithoutEnoughMana()
    {
        GameRun run = Act(TaskKey.eGeneralBattle).Do("wait 1");
        List<Unit> listHero = Page.listAllHero.Where(x => !x.isDead).ToList();
        // HP and mana are read before the power lands.
        double fHP0 = listHero[0].fCurrentHP, fHP1 = listHero[1].fCurrentHP;
        float fMana = GC.fMana;
        listHero[0].OnMouseUpAsButton();
        Assert.Equal(fMana - GC.GetPowerCost(PowerKey.eWhip), GC.fMana);
        Assert.True(listHero[0].fCurrentHP < fHP0);

        // One mana is below the whip's cost, so the second hero keeps its HP and no alert sprite
        // is set.
        GC.fMana = 1;
        listHero[1].OnMouseUpAsButton();
        Assert.Equal(1, GC.fMana);
        Assert.Equal(fHP1, listHero[1].fCurrentHP);
        Assert.Same(Page.AlertBox.defaultSprite, Page.AlertBox.backImage.sprite);
    }

    [Fact]
    public void AutoPowerStaysOffUntilBoughtThenRepeatsTheLastPower()
    {
        GameRun run = Act(TaskKey.eGeneralBattle).Do("wait 1");
        run.Do("call pageDefence.OnToggleAutoAtk");
        // Until bought, the toggle is ignored.
        Assert.False(Page.bMWAutoAtk);

        GC.dictRebirthStoreTotalBuyCount[ValueKey.eAutoPower] = 1;
        // Clicking the first power records eWhip as the power to repeat.
        run.Do("call pageDefence.OnToggleAutoAtk", "call PowerElt#0.OnClick");
        Assert.True(GC.option.isAutoMWAtk);
        Assert.Equal(PowerKey.eWhip, GC.option.eLastPower);
        run.Do("wait 3");
        // Three units later, auto power has spent mana below one cast's cost.
        Assert.True(GC.fMana < GC.GetPowerCost(PowerKey.eWhip));
    }

    [Fact]
    public void SoulBonusStaysFiniteWhenTheAltarIsBuiltOver()
    {
        GameRun.NewGame();
        List<PlayerAreaData> listEmpty = GC.GetBluePrintList(true).Where(x => x.eRoomID == RoomKey.eNone).ToList();
        GC.CreateNewPlayerRoom(listEmpty[0].uID, GC.GetNewPlayerRoom(RoomKey.eAltar));
        GC.RefreshGlobalBonus();
        GC.uSoul = 5;
        // First throws unless some monster is placed in a battle area.
        GC.GetPlayerMonsterList().First(m => m.uBattleAreaUID != 0).listSkill.Add(SkillKey.eSoulReaperUpg);
        // The same slot is rebuilt, so the altar is replaced while soul and the reaper skill
        // remain.
        GC.CreateNewPlayerRoom(listEmpty[0].uID, GC.GetNewPlayerRoom(RoomKey.eBattle));
        GC.RefreshGlobalBonus();
        // With no altar, the rate must be exactly zero. Equality with 0f also fails on NaN or
        // infinity.
        Assert.Equal(0f, GC.fMonsterBonusATkBySoulRate);
    }
}
