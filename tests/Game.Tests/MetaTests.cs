using System;
using System.IO;
using System.Linq;
using CC;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Object = UnityEngine.Object;

public class MetaTests
{
    /// <summary>
    /// Unity's FindObjectsOfType skips inactive objects, so this returns only what is currently
    /// showing.
    /// </summary>
    static T[] Active<T>() where T : Component => Object.FindObjectsOfType<T>();

    /// <summary>
    /// The attendance popup opens first at the title, so it is closed before the store is opened.
    /// </summary>
    static GameRun Store() => GameRun.Title().Do("call pageTitle.OpenAttend", "wait 1", "call PopupAttend.OnClose", "call pageTitle.OnShowDavilShop", "wait 1");

    [Fact]
    public void StoreBuysAMaseogPackUnlocksThePickedCardAndRefusesTooLittleMaseog()
    {
        GameRun run = Store();
        PopupRebirthStore store = PopupRebirthStore.single;
        // The player starts with 10 maseog, which is exactly the price of eRebirthPack1, so buying
        // it leaves 0.
        Assert.Contains("PopupRebirthStore(Clone)/textMaseog: 10", run.Screen);
        Assert.Equal(5, Active<ScrollItemMaseogStore>().Length);

        store.SelectItem(ValueKey.eMythPack);
        Assert.False(store.btnBuy.interactable);
        // The myth pack cannot be afforded, so buying it must not open the unlock picker.
        store.ItemBuy();
        Assert.False(store.goUnlockCardSelect.activeSelf);
        store.ShowPackDetail(Active<ScrollItemMaseogStore>().Single(i => i.eKey == ValueKey.eMythPack));
        Assert.Equal(7, store.listDetailCards.Count(c => c.gameObject.activeSelf));
        run.Do("call PopupRebirthStore.OnDetailClose");

        Assert.Equal("5", Active<ScrollItemMaseogStore>().Single(i => i.eKey == ValueKey.eAdventurePack && !i.btn.interactable).textPackNeedOpen.text);
        Active<ScrollItemMaseogStore>().First(i => i.eKey == ValueKey.eRebirthPack1).OnClick();
        Assert.True(store.btnBuy.interactable);
        run.Do("call PopupRebirthStore.ItemBuy", "key Escape");
        Assert.Contains("PopupMsg(Clone)/textMsg: Choose one card to unlock.", run.Screen);
        run.Do("call PopupMsg.ClickYes");
        ScrollItemRebirthStore[] cards = store.listSelectCard.Where(c => c.gameObject.activeSelf).ToArray();
        Assert.Equal(3, cards.Select(c => c.data.eKey).Distinct().Count());
        ValueKey eKey = cards[1].data.eKey;
        cards[1].OnClick();
        run.Do("call PopupRebirthStore.SaveUnlockCard", "wait 1");

        Assert.Equal(0L, GC.uMaseog);
        Assert.Equal(1, GC.GetRebirthStoreTotalBuyCnt(eKey));
        Assert.Contains("PopupRebirthStore(Clone)/textMaseog: 0", run.Screen);
        Assert.Contains("PopupMsg(Clone)/textMsg: REBSTORE_" + eKey + " unlocked!", run.Screen);
        // A legitimate spend must pass the maseog audit.
        run.Call("SaveManager.CheckVIP");
        Assert.False(GC.isVIP);
        run.Restart();
        Assert.Equal(0L, GC.uMaseog);
    }

    [Fact]
    public void RealMoneyPackFailsUnpaidAndOnlyTheStoresPaidReportUnlocksIt()
    {
        GameRun run = Store();
        PopupRebirthStore store = PopupRebirthStore.single;
        store.SelectCategoryForbidden(store.listCategoryImg[1]);
        run.Do("call PopupMsg.ClickYes");
        ScrollItemMaseogStore item = Active<ScrollItemMaseogStore>().Single();
        Assert.Equal("118元", item.textPrice.text);
        item.OnClick();
        store.ItemBuy();
        Assert.True(store.goBuyConfirmPanel.activeSelf);

        // The purchase failure is reported only on stderr. Stderr is captured for the call and
        // restored in finally so later tests still write to the real stream.
        StringWriter log = new StringWriter();
        TextWriter stderr = Console.Error;
        Console.SetError(log);
        try { run.Do("call PopupRebirthStore.RealBuy"); }
        finally { Console.SetError(stderr); }
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'dm_ori_auto_package'", log.ToString());
        Assert.False(GC.CheckShopPurchase(ShopID.eOriAutoPack));

        // Only the store's paid report unlocks the pack. Notice is sent with the store's product
        // id, not with ShopID.
        StoreController.CompletePurchase("originalautopackage");
        run.Do("wait 1");
        Assert.True(GC.CheckShopPurchase(ShopID.eOriAutoPack));
        Assert.Equal(2, GC.GetPlayerRebirthStoreData(ValueKey.eOriAutoPack).dictDetail.Count);
        Assert.Contains("PopupMsg(Clone)/textMsg: Thank you for buying Auto Pack!", run.Screen);
        Assert.False(Active<ScrollItemMaseogStore>().Single().btn.interactable);
    }

    [Fact]
    public void CloudSaveThenLoadOnALaterRunReplacesTheLocalRunAndReloadsTheTitle()
    {
        GameRun run = GameRun.NewGame().Restart().Do("call pageTitle.OnShowCloudData", "wait 1", "call PopupCloudData.Preload", "wait 1");
        // Nothing has been uploaded yet, so the first preload reports that the cloud data could
        // not be loaded.
        Assert.Contains("PopupCloudData(Clone)/textCloudData: Could not load the cloud data.", run.Screen);
        run.Do("call PopupCloudData.CloudSave", "wait 1");
        Assert.Contains("PopupCloudData(Clone)/textCloudData: Rebirth Lv. : 1 (0 %) /  / Lilith ~ D+0", run.Screen);
        // Retiring ends the local run so that the later cloud load has something to replace.
        run.Do("call PopupCloudData.OnClose", "call pageTitle.OnRetire", "call PopupMsg.ClickYes", "wait 3");
        Assert.False(GC.current.bActive);

        run = run.Restart().Do("call pageTitle.OnShowCloudData", "wait 1", "call PopupCloudData.Preload", "wait 1", "call PopupCloudData.CloudLoad", "wait 3");
        Assert.True(GC.current.bActive);
        Assert.Equal("1_Title", Engine.activeScene);
        Assert.Contains("pageTitle/textContinue: Continue", run.Screen);
    }

    [Fact]
    public void AttendanceStampsADueDayOncePayingMaseog()
    {
        GameRun run = GameRun.Title().Do("call pageTitle.OpenAttend", "wait 1.1");
        Assert.Single(GC.current.listAttend);
        // Just after stamping, the countdown reads under 22 hours. The prefix match tolerates the
        // seconds ticking down.
        Assert.Contains("PopupAttend(Clone)/textTime: 21:59:5", run.Screen);
        run.Do("call PopupAttend.OnClose", "call pageTitle.OpenAttend", "wait 1");
        Assert.Single(GC.current.listAttend);
        Assert.Equal(10L, GC.uMaseog);

        // A stamp 23 hours old is already past the interval, so reopening the popup stamps a
        // second day and pays 10 more.
        GC.current.listAttend[0] = DateTime.UtcNow.AddHours(-23).ToString("yyyyMMddHHmmss");
        run.Do("call PopupAttend.OnClose", "call pageTitle.OpenAttend", "wait 1");
        Assert.Equal(2, GC.current.listAttend.Count);
        Assert.Equal(20L, GC.uMaseog);
        Assert.True(PopupAttend.single.listItem[1].gameObject.activeSelf);
    }

    [Fact]
    public void RecipeIngredientsOpenTheirChainsAndTheTabIsRemembered()
    {
        GameRun run = GameRun.Title().Do("call pageTitle.OpenRecipe", "wait 1");
        ScrollItemMonsterSpecialModi[] rows = Active<ScrollItemMonsterSpecialModi>();
        // The recipe rows are listed in this unit order.
        Assert.Equal(new short[] { 42, 41, 40 }, rows.Select(r => r.itemMain.sUnitID));
        ScrollItemMonsterSpecialModiItem ingredient = rows[0].listMaterialItem[2];
        Assert.Equal(8, ingredient.sUnitID);
        ingredient.ShowDetail();
        run.Do("wait 1");
        Assert.Contains("PopupRecipeDetail(Clone)/textTitle: Recipes:" + BData.GetUnit(8).strName, run.Screen);
        ScrollItemMonsterSpecialModiItem seven = PopupRecipeDetail.single.listItems[0].itemMonster.listMaterialItem[0];
        PopupRecipeDetail.single.OnClickItem(seven);
        // Clicking the same ingredient twice adds only one history step, giving 8 > 7.
        PopupRecipeDetail.single.OnClickItem(seven);
        Assert.Equal(new[] { BData.GetUnit(8).strName, ">", BData.GetUnit(7).strName }, PopupRecipeDetail.single.listHistory.Where(h => h.gameObject.activeSelf).Select(h => h.textName.text));
        // Going back to the first history entry drops every later step.
        PopupRecipeDetail.single.GoToHistory(PopupRecipeDetail.single.listHistory[0]);
        Assert.Single(PopupRecipeDetail.single.listHistory, h => h.gameObject.activeSelf);

        run.Do("call PopupRecipeDetail.OnClose", "call PopupRecipe.ShowPossible");
        Assert.Empty(Active<ScrollItemMonsterSpecialModi>());
        run.Do("call PopupRecipe.SelectCategoryRoom", "call PopupRecipe.OnClose", "wait 1");
        run = run.Restart().Do("call pageTitle.OpenRecipe", "wait 1");
        Assert.True(PopupRecipe.single.goRoomRecipePanel.activeSelf);
        Assert.Equal(3, Active<ScrollItemRoomSpecialModi>().Length);
    }

    [Fact]
    public void DictionaryListsEveryCategoryWithLocksAndSavesTheFallenHeroSkin()
    {
        GameRun run = GameRun.Title().Do("call pageTitle.OnDictionary", "wait 1");
        DicItem[] monsters = Active<DicItem>();
        Assert.Contains(monsters, d => !d.isUnock);
        Assert.Contains(monsters, d => d.isUnock && !d.isShown);
        foreach (string tab in new[] { "Heros", "Relics", "Rooms", "Equipments", "RoomComponent", "HeroUpgrade", "FallenHero" })
        {
            run.Do("call PopupDic.OnclickShow" + tab);
            Assert.Contains(PopupDic.obj.listDicItem, d => d.gameObject.activeSelf);
        }
        // Hero upgrade tooltips are shown here without the defence page existing.
        pageDefence.obj = null; // a fresh start has never built the defence page
        PopupDic.obj.ShowHeroUpgrade(BData.GetHeroUpgradeData(HeroUpgradeKey.eHUMonCharm1));
        Assert.Contains("TooltipScroll(Clone)/listItem(Clone)/txtName: <color='orange'>POWER_eCharm</color>", run.Screen);
        run.Do("call PopupDic.OnclickShowWorld");
        Assert.Contains(Active<ScrollItemWorld>(), w => !w.isViewable);

        GC.current.listLogUnit.Add(20001);
        run.Do("call PopupDic.OnclickShowHeros", "call PopupDic.OnclickShowFallenHero");
        // Logging unit 20001 makes it a fallen hero that can be picked in the dictionary.
        PopupDic.obj.listDicItem.Single(d => d.gameObject.activeSelf && d.unitData.sID == 20001).OnClick();
        Assert.True(PopupDic.obj.btnSkin.gameObject.activeSelf);
        run.Do("call PopupDic.ChangeFallenHeroSkin");
        run.Restart();
        Assert.Equal(10001, GC.option.dictFallenHeroSkin[20001]);
    }

    [Fact]
    public void OptionsApplyAtOnceAreSavedOnCloseAndLoadedAtTheNextStart()
    {
        GameRun run = GameRun.Title().Do("call pageTitle.OnOption", "wait 1");
        pageOption page = Active<pageOption>().Single();
        page.sliderMusic.value = 0.25f;
        page.ChangeBgmSoundVolume();
        Assert.Equal(0.25f, UIMgr.musicAudioSource.volume);
        page.toggleEffectSound.isOn = false;
        run.Do("call pageOption.toggledEffectSound", "call pageOption.toggledGentlemanMode", "call pageOption.ChangeOnePage", "call pageOption.ChangeOnePage");
        Assert.Equal(0f, page.sliderEffect.value);
        Assert.Contains("PopupOption(Clone)/textOnePageCount: 25", run.Screen);
        // Changes apply the moment they are made, but they are saved only when the page closes.
        run.Do("call pageOption.OnClose", "wait 1");

        run.Restart().Do("call pageTitle.OnOption", "wait 1");
        Assert.Equal((0.25f, 0f, true, 25), (GC.option.fBgmVolume, GC.option.fEffectVolume, GC.option.bGentleman, GC.option.nOnPageCount));
        Assert.Equal(0.25f, Active<pageOption>().Single().sliderMusic.value);
    }

    [Fact]
    public void DeveloperSettingsCloseThemselvesOnTheirFirstFrameAndWorkOnlyBefore()
    {
        GameRun run = GameRun.Title();
        run.Call("UIMgr.AddPage", "PopupDevelopSetting");
        run.Do("wait 1");
        // The developer page closes itself on its first frame and sets isVIP, and focus returns to
        // the title.
        Assert.Empty(Active<PopupDevelopSetting>());
        Assert.True(GC.isVIP);
        Assert.Same(Active<pageTitle>().Single(), UIMgr.focused);

        // This second instance is used before its first frame runs, while it still works.
        PopupDevelopSetting dev = (PopupDevelopSetting)run.Call("UIMgr.AddPage", "PopupDevelopSetting");
        dev.ddPack.value = 5;
        dev.CountNeedMaseog();
        Assert.Equal("필요마석 : 210 / 현재 마석0<color=red>(**VIP 활성화 주의**)</color>", dev.textUnlockPackAlert.text);
        dev.UnlockAllPack();
        Assert.All(BData.GetRebirthStorePackData(ValueKey.eMythPack).listDetail, k => Assert.Equal(1, GC.GetRebirthStoreTotalBuyCnt(k)));
        Assert.StartsWith("필요마석 : 0 / 현재 마석-210<color=red>", dev.textUnlockPackAlert.text);
        dev.AllDifficultClear();
        Assert.Equal(5, GC.current.listClearDifficultType.Count);
        dev.ddChallenge.value = 1;
        dev.ClearChallengeBattle();
        Assert.True(GC.CheckChallengeBattleClear(ChallengeBattleKey.eChoiceAB, 3));
        Assert.Contains("PopupMsg(Clone)/textMsg: CHALLENGEBATTLE_eChoiceAB 도전모드 전 난이도 Clear!", run.Screen);
    }

    [Fact]
    public void DevPickersHighlightTheTappedEntryAndTheRushSetterFillsNewAndUsedCells()
    {
        GameRun run = GameRun.Title();
        run.Call("UIMgr.AddPage", "PopupSelectEvent");
        run.Do("wait 1");
        ScrollItemEvent pick = Active<ScrollItemEvent>().Last(i => i.btn.interactable);
        pick.OnClick();
        Assert.Equal(pick.dataEvent.eKey, Active<ScrollItemEvent>().Single(i => i.imgThumb.color == Color.red).dataEvent.eKey);
        run.Do("call PopupSelectEvent.OnClose");
        run.Call("UIMgr.AddPage", "PopupSelectWorld");
        run.Do("wait 1");
        Assert.Contains(Active<ScrollItemEvent>(), i => !i.btn.interactable);
        pick = Active<ScrollItemEvent>().First(i => i.btn.interactable);
        pick.OnClick();
        Assert.Equal(pick.dataWorld.eKey, Active<ScrollItemEvent>().Single(i => i.imgThumb.color == Color.red).dataWorld.eKey);

        run.Do(GameRun.NewGameCommands);
        RoomData trap = RushmodeTestSetter.GetRandomRoomList(2, 9, RoomType.eTrap).First(), fight = RushmodeTestSetter.GetRandomRoomList(2, 9, RoomType.eFight).First();
        PlayerAreaData area = RushmodeTestSetter.SetAreaBlueprintSafe(0, 5, trap.eRoomKey);
        Assert.Same(area, GC.current.dictAreaBlueprint[area.uID]);
        area.listBatchMonster.Add(1);
        // Setting the same cell again returns the same area object and clears its placed monsters.
        Assert.Same(area, RushmodeTestSetter.SetAreaBlueprintSafe(0, 5, fight.eRoomKey));
        Assert.Equal((fight.eRoomKey, 0), (area.eRoomID, area.listBatchMonster.Count));

        bool bCalled = false;
        TestDispatcher.LateCall(() => bCalled = true, 3f);
        run.Do("wait 2.9");
        Assert.False(bCalled);
        run.Do("wait 0.2");
        Assert.True(bCalled);
    }

    [Fact]
    public void HackDetectionStopsSavingUntilTheLoadAuditClearsIt()
    {
        GameRun run = GameRun.Title().Do("call GC.OnHackDetected", "call pageTitle.OpenAttend", "wait 1");
        Assert.True(GC.isVIP);
        Assert.Single(GC.current.listAttend);
        // The stamp taken after detection was never saved, so it is gone after the restart.
        run = run.Restart();
        Assert.Empty(GC.current.listAttend);
        Assert.False(GC.isVIP);
        // The appended newline makes the match end at the end of the version line, so a longer
        // build number would not pass.
        Assert.Contains("pageTitle/textVersion: Build 10302\n", run.Screen + "\n");
    }

    [Fact]
    public void MaseogAuditFlagsASaveThatSpentMoreThanItEarned()
    {
        GameRun run = GameRun.Title();
        ((PopupDevelopSetting)run.Call("UIMgr.AddPage", "PopupDevelopSetting")).UnlockAllPack();
        run.Call("SaveManager.CheckVIP");
        // Unlocking every pack from 0 maseog drives the balance to -340, and the audit flags the
        // save.
        Assert.Equal(-340L, GC.uMaseog);
        Assert.True(GC.isVIP);
    }

    [Theory]
    [InlineData(1, 0L, "101")]
    [InlineData(0, 50L, "102")]
    public void CloudLoadRefusesACopyOlderThanTheDevice(int nLv, long uExp, string strCode)
    {
        GameRun run = GameRun.Title().Do("call pageTitle.OnShowCloudData", "wait 1", "call PopupCloudData.Preload", "wait 1", "call PopupCloudData.CloudSave");
        SaveData device = GC.current;
        GC.nUserRebirthLv = nLv;
        GC.nUserRebirthExp = uExp;
        run.Do("call PopupCloudData.CloudLoad", "wait 3");
        // A cloud copy behind the device is refused with 101 when the device has a higher rebirth
        // level, or 102 when the level is the same but the device has more experience.
        Assert.Contains("(ErrorCode : " + strCode + ")", run.Screen);
        Assert.Same(device, GC.current);
    }

    [Theory]
    [InlineData(14, 140L)]
    [InlineData(20, 260L)]
    [InlineData(30, 420L)]
    public void AttendancePaysTenADayForTwoWeeksThenTwentyUpToTheCap(int nDays, long uMaseog)
    {
        GameRun.Title();
        GC.current.listAttend.AddRange(Enumerable.Repeat<CodeStage.AntiCheat.ObscuredTypes.ObscuredString>("20240101000000", nDays));
        Assert.Equal(uMaseog, GC.uMaseog);
    }

    [Fact]
    public void AFullAttendanceCalendarAddsNoMoreStamps()
    {
        GameRun run = GameRun.Title();
        // 28 stamps fill the calendar, so opening the popup adds no more.
        GC.current.listAttend.AddRange(Enumerable.Repeat<CodeStage.AntiCheat.ObscuredTypes.ObscuredString>("20240101000000", 28));
        run.Do("call pageTitle.OpenAttend", "wait 1");
        Assert.Equal(28, GC.current.listAttend.Count);
        Assert.True(PopupAttend.single.isClear);
        Assert.Contains("PopupAttend(Clone)/textTime: ui_clear_attend_reward", run.Screen);
    }

    [Theory]
    [InlineData(0.4f, false, 0f)]
    [InlineData(0f, true, 1f)]
    [InlineData(0.4f, true, 0.4f)]
    public void TheMusicSwitchRestoresFullVolumeOnlyFromSilence(float fBefore, bool bOn, float fAfter)
    {
        GameRun run = GameRun.Title();
        GC.option.fBgmVolume = fBefore;
        run.Do("call pageTitle.OnOption", "wait 1");
        pageOption page = Active<pageOption>().Single();
        page.toggleMusicSound.isOn = bOn;
        page.toggledMusicSound();
        Assert.Equal((fAfter, fAfter, fAfter), (GC.option.fBgmVolume, page.sliderMusic.value, UIMgr.musicAudioSource.volume));
    }

    [Fact]
    public void CardsPerPageFallsBackToFiveAndWrapsAfterFifty()
    {
        GameRun run = GameRun.Title();
        // 7 is not an allowed page size, so opening options resets it to 5.
        GC.option.nOnPageCount = 7;
        run.Do("call pageTitle.OnOption", "wait 1");
        Assert.Equal(5, GC.option.nOnPageCount);
        // From 5, three presses reach 50, and a fourth wraps back to 5.
        run.Do("call pageOption.ChangeOnePage", "call pageOption.ChangeOnePage", "call pageOption.ChangeOnePage");
        Assert.Equal(50, GC.option.nOnPageCount);
        run.Do("call pageOption.ChangeOnePage");
        Assert.Contains("PopupOption(Clone)/textOnePageCount: 5", run.Screen);
    }
}
