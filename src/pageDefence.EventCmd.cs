using System;
using System.Collections.Generic;
using UnityEngine;
using CC;

public partial class pageDefence : UIMgr
{
    #region Event
    /// <summary>
    /// Built rooms other than the dark road and shrines: what event commands may change.
    /// </summary>
    List<PlayerAreaData> listEventRoom
    {
        get
        {
            // Built afresh on every read, so changes made by an earlier command are always seen;
            // empty slots are skipped.
            List<PlayerAreaData> list = new List<PlayerAreaData>();
            List<PlayerAreaData> listBluePrint = GC.GetBluePrintList(true);
            for (int i = 0; i < listBluePrint.Count; i++)
            {
                if (listBluePrint[i].eRoomID == RoomKey.eNone || listBluePrint[i].eRoomID == RoomKey.eDarkRoad)
                    continue;
                if (BData.GetRoom(listBluePrint[i].eRoomID).eRoomType == RoomType.eShrine)
                    continue;
                list.Add(listBluePrint[i]);
            }
            return list;
        }
    }

    /// <summary>
    /// Takes up to nCount entries at random out of list.
    /// </summary>
    List<T> PickRandom<T>(List<T> list, int nCount)
    {
        List<T> listPick = new List<T>();
        List<T> listRest = new List<T>(list);
        while (listPick.Count < nCount && listRest.Count > 0)
        {
            T item = listRest[GC.GetRandom(0, listRest.Count)];
            listPick.Add(item);
            // Remove takes the first equal entry, so with equal duplicates any one of them leaves;
            // the count still drops by one each pass.
            listRest.Remove(item);
        }
        return listPick;
    }

    /// <summary>
    /// Adds the experience for nLevel levels from the current one, then levels up: at level 5,
    /// nLevel 2 sums the cost of levels 5 and 6. nLevel 0 adds nothing.
    /// </summary>
    void AddMonsterLevel(PlayerMonsterData data, int nLevel)
    {
        long nExp = 0;
        for (int i = 0; i < nLevel; i++)
            nExp += GC.CalcNeedExpMonster(data.nLevel + i, data.byGrade);
        data.nNewExp += nExp;
        GC.AutoLevelUpMonster(data, true);
    }

    /// <summary>
    /// The new random room keeps the old room's total experience and takes its uID, so it sits
    /// where the old one was.
    /// </summary>
    void ChangeRoomToRandom(PlayerAreaData data)
    {
        PlayerAreaData dataNew = GC.GetNewPlayerRoom(GC.eRandomRoom);
        // The experience must be added before AutoLevelUpRoom, or the new room would start at its
        // base level.
        dataNew.nNewExp += GC.GetAccuRoomExp(data);
        GC.AutoLevelUpRoom(dataNew);
        GC.CreateNewPlayerRoom(data.uID, dataNew);
    }

    /// <summary>
    /// Only empty slots can take the shrine; with none empty, nothing is built.
    /// </summary>
    void SetEventShrine(RoomKey eKey)
    {
        List<PlayerAreaData> listEmpty = new List<PlayerAreaData>();
        List<PlayerAreaData> listBluePrint = GC.GetBluePrintList(true);
        for (int i = 0; i < listBluePrint.Count; i++)
        {
            if (listBluePrint[i].eRoomID == RoomKey.eNone)
                listEmpty.Add(listBluePrint[i]);
        }
        if (listEmpty.Count > 0)
            GC.CreateNewPlayerRoom(listEmpty[GC.GetRandom(0, listEmpty.Count)].uID, GC.GetNewPlayerRoom(eKey));
    }

    void AddEventPrisoner()
    {
        // Adds nobody once the count from GetPlayerPrisonerList(false) has reached
        // GC.nDungeonPrisoner.
        if ((int)GC.nDungeonPrisoner - GC.GetPlayerPrisonerList(false).Count <= 0)
            return;
        List<UnitData> listHero = BData.GetHeroByGrade(TaskKey.eGeneralBattle, true, true);
        if (listHero.Count > 0)
            GC.CreateNewPlayerPrisoner(listHero[GC.GetRandom(0, listHero.Count)].sID);
    }

    /// <summary>
    /// Opens the player's card list for an event command that lets the player choose; the pick
    /// calls NextScene, which runs the commands left.
    /// </summary>
    bool OpenEventChoice(CardCmd eCmd)
    {
        // The dungeon is refreshed first so the card list reflects the commands already applied.
        RefreshDungeon(false);
        SettingUI(UIActionType.eViewCardList);
        InitPlayerCardList(eCmd);
        goPlayerCardListSkip.SetActive(true);
        return true;
    }

    /// <summary>
    /// Applies one command "name,value" of the chosen event branch. Returns true when it opened a
    /// screen that calls NextScene again once done.
    /// </summary>
    bool OnEventCmd(string strCmd)
    {
        string[] arrCmd = strCmd.Split(',');
        // Enum.Parse throws on a name that is not an EventCmd member, so every command name in
        // event data must match one exactly.
        EventCmd eCmd = (EventCmd)Enum.Parse(typeof(EventCmd), arrCmd[0]);
        string strVal = arrCmd.Length > 1 ? arrCmd[1] : string.Empty;
        int nVal = 0;
        float fVal = 0f;
        // The value is parsed both ways: "3" gives nVal 3 and fVal 3; "2.5" fails as int, so the
        // next step sets nVal to 2 while fVal keeps 2.5; "0.3" leaves nVal 0 with fVal 0.3; a
        // missing value leaves both 0.
        int.TryParse(strVal, out nVal);
        float.TryParse(strVal, out fVal);
        // Only fractions of at least 1 are carried into nVal, so a rate below 1 never turns into a
        // count.
        if (nVal == 0 && fVal >= 1f)
            nVal = (int)fVal;

        List<PlayerMonsterData> listMon = GC.GetPlayerMonsterList(true);
        switch (eCmd)
        {
            case EventCmd.eGainMonster:
                GC.CreateNewPlayerMonster(GC.GetNewPlayerMonsterData(GC.sRandomMonster));
                break;
            case EventCmd.eRandomGainMonster:
            case EventCmd.eGainMonsters:
                for (int i = 0; i < nVal; i++)
                    GC.CreateNewPlayerMonster(GC.GetNewPlayerMonsterData(GC.sRandomMonster));
                break;
            case EventCmd.eGainSpecificMonster:
                GC.CreateNewPlayerMonster(GC.GetNewPlayerMonsterData(short.Parse(strVal)));
                break;
            case EventCmd.eGainRareMonster:
                List<short> listRare = GC.listRandomRareMonster;
                // Max(1, nVal) grants one even when the command has no value, unlike
                // eGainMonsters, where a missing value grants none.
                for (int i = 0; i < Mathf.Max(1, nVal); i++)
                    GC.CreateNewPlayerMonster(GC.GetNewPlayerMonsterData(listRare[GC.GetRandom(0, listRare.Count)]));
                break;
            case EventCmd.eGainRoom:
                GC.listDungeonSetData.Add(GC.GetNewPlayerRoom(GC.eRandomRoom));
                break;
            case EventCmd.eRandomGainTrap:
            case EventCmd.eGainTrap:
                {
                    List<RoomKey> listTrap = new List<RoomKey>();
                    List<RoomKey> listRoom = GC.listRandomRoom;
                    for (int i = 0; i < listRoom.Count; i++)
                    {
                        if (BData.GetRoom(listRoom[i]).eRoomType == RoomType.eTrap)
                            listTrap.Add(listRoom[i]);
                    }
                    // If no room in the random pool is a trap, any room from the pool is given
                    // instead.
                    if (listTrap.Count == 0)
                        listTrap = listRoom;
                    for (int i = 0; i < Mathf.Max(1, nVal); i++)
                        GC.listDungeonSetData.Add(GC.GetNewPlayerRoom(listTrap[GC.GetRandom(0, listTrap.Count)]));
                }
                break;
            case EventCmd.eGainSpecificRoom:
                GC.listDungeonSetData.Add(GC.GetNewPlayerRoom((RoomKey)Enum.Parse(typeof(RoomKey), strVal)));
                break;
            case EventCmd.eLoseHP:
                // The loss is cut by the event reduction: 100 with fReduceLoseHPFromEvent 0.25
                // heals by -75.
                GC.HealMawangByNumber(-Mathf.RoundToInt(nVal * (1f - GC.fReduceLoseHPFromEvent)));
                break;
            case EventCmd.eLoseHPRate:
                // Abs makes the rate a loss whatever sign the data gives it.
                GC.HealMawangByRate(-Mathf.Abs(fVal) * (1f - GC.fReduceLoseHPFromEvent));
                break;
            case EventCmd.eHealHP:
                GC.HealMawangByNumber(nVal);
                break;
            case EventCmd.eHealHPRate:
                GC.HealMawangByRate(Mathf.Abs(fVal));
                break;
            case EventCmd.eHealMaxHP:
                GC.HealMawangByRate(1f);
                break;
            case EventCmd.eLoseMaxHP:
                GC.AddMWStat(BuffKey.eHP, -nVal);
                break;
            case EventCmd.eGainMaxHP:
                GC.AddMWStat(BuffKey.eHP, nVal);
                break;
            case EventCmd.eGainAtk:
                GC.AddMWStat(BuffKey.eAttack, nVal);
                break;
            case EventCmd.eGainDef:
                GC.AddMWStat(BuffKey.eDefence, nVal);
                break;
            case EventCmd.eLoseGold:
                GC.nGold = Math.Max(0L, GC.nGold - nVal);
                break;
            case EventCmd.eGainGold:
            case EventCmd.eGainGoldBuyDream:
                AddGold(nVal);
                break;
            case EventCmd.eSlimeTicket:
                // The price grows with the day: value 10 on nRefDay 3 costs 13; unlike eLoseGold,
                // no floor at zero is applied.
                GC.nGold -= nVal + (int)GC.nRefDay;
                break;
            case EventCmd.eSlimeHigh:
                // Pays five times the ticket price: value 10 on day 3 gives 65; eSlimeLow gives
                // 26.
                AddGold((nVal + (int)GC.nRefDay) * 5);
                break;
            case EventCmd.eSlimeLow:
                AddGold((nVal + (int)GC.nRefDay) * 2);
                break;
            case EventCmd.eBuyRelic:
                // Each purchase raises the price: value 50 after two earlier buys costs 150. The
                // counter rises after the charge, so the first buy costs the base value.
                GC.nGold -= nVal * (GC.GetInt(ValueKey.eEventBuyRelic) + 1);
                GC.AddInt(ValueKey.eEventBuyRelic, 1);
                GC.AddRandomRelic(false);
                break;
            case EventCmd.eBuyDream:
                // Same rising price as eBuyRelic, paid in soul: value 20 on the third buy costs
                // 60.
                GC.uSoul -= (GC.GetInt(ValueKey.eBuyDreamByEvent) + 1) * nVal;
                GC.AddInt(ValueKey.eBuyDreamByEvent, 1);
                break;
            case EventCmd.eBuyPrisoner5:
            case EventCmd.eBuyPrisoner10:
                GC.nGold -= (GC.GetInt(ValueKey.eBuyPrisonerByEvent) + 1) * nVal;
                GC.AddInt(ValueKey.eBuyPrisonerByEvent, 1);
                AddEventPrisoner();
                break;
            case EventCmd.eChoosePrisoner:
                for (int i = 0; i < Mathf.Max(1, nVal); i++)
                    AddEventPrisoner();
                break;
            case EventCmd.eGainRelic:
                GC.AddRandomRelic(false);
                break;
            case EventCmd.eGainSpecificRelic:
                GetRelic((RelicKey)Enum.Parse(typeof(RelicKey), strVal), false);
                break;
            case EventCmd.eGainAmber:
                RelicKey[] arrAmber = { RelicKey.ePerfectAmber, RelicKey.eFlawedAmber, RelicKey.eCursedAmber };
                GetRelic(arrAmber[GC.GetRandom(0, arrAmber.Length)], false);
                break;
            case EventCmd.eRemoveSpecialRelic:
                GC.RemoveRelic((RelicKey)Enum.Parse(typeof(RelicKey), strVal));
                break;
            case EventCmd.eRandomShrine:
                {
                    List<RoomData> listShrine = BData.GetUnlockRoomByType(RoomType.eShrine);
                    // Stops when no shrine is unlocked; each pick still does nothing when no empty
                    // slot is left.
                    for (int i = 0; i < Mathf.Max(1, nVal) && listShrine.Count > 0; i++)
                        SetEventShrine(listShrine[GC.GetRandom(0, listShrine.Count)].eRoomKey);
                }
                break;
            case EventCmd.eShrine:
                SetEventShrine((RoomKey)Enum.Parse(typeof(RoomKey), strVal));
                break;
            case EventCmd.eSealRoom:
                foreach (PlayerAreaData data in PickRandom(listEventRoom, Mathf.Max(1, nVal)))
                    GC.SetAreaDisuseTimes(data.uID, 1);
                break;
            case EventCmd.eChangeRandRoom:
                foreach (PlayerAreaData data in PickRandom(listEventRoom, Mathf.Max(1, nVal)))
                    ChangeRoomToRandom(data);
                break;
            case EventCmd.eDestroyRandRoom:
                foreach (PlayerAreaData data in PickRandom(listEventRoom, Mathf.Max(1, nVal)))
                    GC.RemovePlayerArea(data.uID);
                break;
            case EventCmd.eRemoveSpecificRoom:
                {
                    RoomKey eRoom = (RoomKey)Enum.Parse(typeof(RoomKey), strVal);
                    // Only the first matching room among event rooms is removed, so shrines and
                    // the dark road are never hit.
                    PlayerAreaData data = listEventRoom.Find(x => x.eRoomID == eRoom);
                    if (data != null)
                        GC.RemovePlayerArea(data.uID);
                }
                break;
            case EventCmd.eUpgradeRandRoom:
                foreach (PlayerAreaData data in PickRandom(listEventRoom.FindAll(x => x.isUpgradable), Mathf.Max(1, nVal)))
                    GC.UpgradePlayerAreaRoom(data);
                break;
            case EventCmd.eUpgradeTrapAll:
                foreach (PlayerAreaData data in listEventRoom.FindAll(x => x.isUpgradable && BData.GetRoom(x.eRoomID).eRoomType == RoomType.eTrap))
                    GC.UpgradePlayerAreaRoom(data);
                break;
            case EventCmd.eAllRoomLevelDown:
                foreach (PlayerAreaData data in listEventRoom)
                    data.nLevel = Mathf.Max(0, data.nLevel - nVal);
                break;
            case EventCmd.eDungeonExpand:
                GC.PlayerDungeonExpand();
                RefreshDungeon(true);
                break;
            case EventCmd.eChangeRandMonster:
                foreach (PlayerMonsterData data in PickRandom(listMon, Mathf.Max(1, nVal)))
                    GC.ChangePlayerMonster(data, GC.sRandomMonster);
                break;
            case EventCmd.eDestroyRandMonster:
                foreach (PlayerMonsterData data in PickRandom(listMon, Mathf.Max(1, nVal)))
                    GC.RemovePlayerMonster(data.uID);
                break;
            case EventCmd.eRemoveSpecificMonster:
                {
                    // short.Parse throws on a missing or non-numeric value; only the first monster
                    // with that ID is removed.
                    PlayerMonsterData data = listMon.Find(x => x.sID == short.Parse(strVal));
                    if (data != null)
                        GC.RemovePlayerMonster(data.uID);
                }
                break;
            case EventCmd.eUpgradeRandMonster:
                foreach (PlayerMonsterData data in PickRandom(listMon.FindAll(x => x.isUpgradable), Mathf.Max(1, nVal)))
                    GC.UpgradePlayerMonster(data);
                break;
            case EventCmd.eUpgradeMonsterAll:
                foreach (PlayerMonsterData data in listMon.FindAll(x => x.isUpgradable))
                    GC.UpgradePlayerMonster(data);
                break;
            case EventCmd.eMWLevelUp:
                AddMonsterLevel(GC.current.dataMW, Mathf.Max(1, nVal));
                break;
            case EventCmd.eMonsterLevel:
                for (int i = 0; i < listMon.Count; i++)
                    AddMonsterLevel(listMon[i], nVal);
                break;
            case EventCmd.eEquipAllMonster:
                for (int i = 0; i < listMon.Count; i++)
                {
                    // Only monsters without equipment get a piece, so repeating the command never
                    // stacks equipment.
                    if (listMon[i].listNewEquipment.Count == 0)
                        GC.AddMonsterEquipment(listMon[i], GC.CreateNewPlayerEquipment(false, null));
                }
                break;
            case EventCmd.eGainMWEquipment:
                GC.AddMonsterEquipment(GC.current.dataMW, GC.GetNewPlayerEquipmentData(short.Parse(strVal)));
                break;
            case EventCmd.eGainSpecificEquip:
                RefreshDungeon(false);
                GC.dataTempEquipment = GC.GetNewPlayerEquipmentData(short.Parse(strVal));
                SettingUI(UIActionType.eCompareAndList);
                InitCompareList(CardCmd.eEquipmentDetail, GC.dataTempEquipment, CardCmd.eMonEquipmentSet);
                SetTopDesc(true, BData.GetStrings("UI0157"));
                // Returns true because the compare screen, not this method, continues the event.
                return true;
            case EventCmd.eGainEquip:
                // The selection is queued as "command,count" and shown later, so this command does
                // not stop the event.
                GC.listCardSelector.Add(CardCmd.eEquipment + ",3");
                break;
            case EventCmd.eGainRareEquip:
                GC.listCardSelector.Add(CardCmd.eRareEquipment + ",3");
                break;
            case EventCmd.eChooseFacility:
                GC.listCardSelector.Add(CardCmd.eRoom + ",3");
                break;
            case EventCmd.eChooseMonster:
                GC.listCardSelector.Add(CardCmd.eCulture + ",3");
                break;
            case EventCmd.eMonsterHP:
                GC.AddFloat(ValueKey.eMonsterHP, fVal);
                break;
            case EventCmd.eMonsterHPRate:
                GC.AddFloat(ValueKey.eMonsterHPRate, fVal);
                break;
            case EventCmd.eMonsterATK:
                GC.AddFloat(ValueKey.eMonsterATK, fVal);
                break;
            case EventCmd.eMonsterATKRate:
                GC.AddFloat(ValueKey.eMonsterATKRate, fVal);
                break;
            case EventCmd.eMonsterDEF:
                GC.AddFloat(ValueKey.eMonsterDEF, fVal);
                break;
            case EventCmd.eMonsterDEFRate:
                GC.AddFloat(ValueKey.eMonsterDEFRate, fVal);
                break;
            case EventCmd.eTrapDamage:
                GC.AddFloat(ValueKey.eTrapDamage, fVal);
                break;
            case EventCmd.eTrapDamageRate:
                GC.AddFloat(ValueKey.eTrapDamageRate, fVal);
                break;
            case EventCmd.eAllTrapAdditiveEffectRate:
                GC.AddFloat(ValueKey.eTrapBuffRate, fVal);
                break;
            case EventCmd.eLoseSoul:
                GC.uSoul = Math.Max(0L, GC.uSoul - nVal);
                break;
            case EventCmd.eLoseSoulRate:
                // A share of the maximum: nDungeonMaxSoul 200 with 0.25 takes 50, and soul never
                // drops below 0.
                GC.uSoul = Math.Max(0L, GC.uSoul - (long)(GC.nDungeonMaxSoul * Mathf.Abs(fVal)));
                break;
            case EventCmd.eGainSoul:
                AddSoul(nVal);
                break;
            case EventCmd.eGainSoulRate:
                // The gain is a share of the maximum, rounded: 0.3 of 150 gives 45.
                AddSoul(Mathf.RoundToInt(GC.nDungeonMaxSoul * Mathf.Abs(fVal)));
                break;
            case EventCmd.eGainMonsterRecipe:
                GC.AddUserUnlockUnitForEvent(short.Parse(strVal));
                break;
            case EventCmd.eGainRoomRecipe:
                GC.AddUserUnlockRoomForEvent((RoomKey)Enum.Parse(typeof(RoomKey), strVal));
                break;
            case EventCmd.eGainSpecificBook:
                GC.AddBook((BookKey)Enum.Parse(typeof(BookKey), strVal));
                break;
            case EventCmd.eRemovePrisoner:
                foreach (PlayerPrisonerData data in PickRandom(GC.GetPlayerPrisonerList(true), Mathf.Max(1, nVal)))
                    GC.RemovePlayerPrisoner(data.uID);
                break;
            case EventCmd.eRemoveSpecificPrisoner:
                {
                    PlayerPrisonerData data = GC.GetPlayerPrisonerList(false).Find(x => x.sID == short.Parse(strVal));
                    if (data != null)
                        GC.RemovePlayerPrisoner(data.uID);
                }
                break;
            case EventCmd.eRemoveAllPrisoner:
                foreach (PlayerPrisonerData data in GC.GetPlayerPrisonerList(false))
                    GC.RemovePlayerPrisoner(data.uID);
                break;
            case EventCmd.eChangeRoom:
                return OpenEventChoice(CardCmd.eRoomChangeItem);
            case EventCmd.eDestroyRoom:
                return OpenEventChoice(CardCmd.eRoomDestroy);
            case EventCmd.eUpgradeRoom:
                return OpenEventChoice(CardCmd.eRoomUpgrade);
            case EventCmd.ePromoteRoom:
                return OpenEventChoice(CardCmd.eRoomPromote);
            case EventCmd.eChangeMonster:
                return OpenEventChoice(CardCmd.eMonChange);
            case EventCmd.eDestroyMonster:
                return OpenEventChoice(CardCmd.eMonDestroy);
            case EventCmd.eUpgradeMonster:
                return OpenEventChoice(CardCmd.eMonUpgrade);
            case EventCmd.ePromoteMonster:
                return OpenEventChoice(CardCmd.eMonPromote);
            case EventCmd.eDestroyRelic:
                return OpenEventChoice(CardCmd.eRelicDestroy);
            case EventCmd.eSelectPrisonerToFallenHero:
                return OpenEventChoice(CardCmd.ePrisonerNowFallen);
            case EventCmd.eRandom:
                // The last command of a branch: success goes on to the first sub event, failure to
                // the second.
                nTempEventSuccess = GC.GetRandom(0f, 1f) < fVal ? 1 : 0;
                // With fewer than two sub events, eNextEventKey keeps whatever value it had, and
                // only nTempEventSuccess records the outcome.
                if (aryNextEventKeys != null && aryNextEventKeys.Length > 1)
                    eNextEventKey = aryNextEventKeys[nTempEventSuccess == 1 ? 0 : 1];
                break;
        }
        // Commands that open a screen return before this, so the bonus refresh runs only for
        // commands applied here directly.
        GC.RefreshGlobalBonus();
        return false;
    }
    #endregion

    #region CardSelect
    /// <summary>
    /// arrTask and arrCmd pair up by index; arrCmd must be at least as long as arrTask.
    /// </summary>
    void InitCardSelectActions(TaskKey[] arrTask, CardCmd[] arrCmd)
    {
        for (int i = 0; i < arrTask.Length; i++)
            GetCardSelectAction().InitActionCard(arrCmd[i], BData.GetAction(arrTask[i]), -1, -1, -1, 1, false, false);
    }

    public void SetDungeonAction()
    {
        List<TaskKey> listTask = new List<TaskKey> { TaskKey.eRest, TaskKey.eRoomUpgrade, TaskKey.eMonUpgrade, TaskKey.eReadBook, TaskKey.eTorture };
        List<CardCmd> listCmd = new List<CardCmd> { CardCmd.eRest, CardCmd.eRoomUpgrade, CardCmd.eMonUpgrade, CardCmd.eReadBook, CardCmd.eTorture };
        // The exchange action is offered only after its store item has been bought.
        if (GC.CheckBuyRebirthStoreItem(ValueKey.eRoomExchange))
        {
            listTask.Add(TaskKey.eRoomExchange);
            listCmd.Add(CardCmd.eRoomExchange);
        }
        InitCardSelectActions(listTask.ToArray(), listCmd.ToArray());

        // In rush mode the dungeon repeats while its action points last, so it can be left early.
        bSkipDungeon = GC.current.eBattleMode == BattleMode.eRush;
        goCardSkip.SetActive(bSkipDungeon);
        if (bSkipDungeon)
        {
            goAPPanel.SetActive(true);
            textAP.text = GC.nAPDungeon.ToString("N0");
            imgAPIcon.sprite = ResourceMgr.GetEtcSprite("info_icon");
        }
    }

    public void SetTotalDealerAction()
    {
        InitCardSelectActions(
            new TaskKey[] { TaskKey.eMonsterDealer, TaskKey.eRoomDealer, TaskKey.eEquipmentDealer, TaskKey.eDarkDealer, TaskKey.eAstrologer },
            new CardCmd[] { CardCmd.eMonsterDealer, CardCmd.eRoomDealer, CardCmd.eEquipmentDealer, CardCmd.eDarkDealer, CardCmd.eAstrologer });
    }

    public void SetDarkDealerAction()
    {
        // Old dark dealer cards are hidden first so a repeat visit does not show the previous set.
        bDarkDealerEnd = false;
        for (int i = 0; i < listDarkDealerActionCard.Count; i++)
            listDarkDealerActionCard[i].gameObject.SetActive(false);

        TaskKey[] arrTask = { TaskKey.eConsciousness, TaskKey.eDecadence, TaskKey.eSacrifice };
        CardCmd[] arrCmd = { CardCmd.eConsciousness, CardCmd.eDecadence, CardCmd.eSacrifice };
        for (int i = 0; i < arrTask.Length; i++)
            nextDarkDealerActionCard.InitActionCard(arrCmd[i], BData.GetAction(arrTask[i]), -1, -1, -1, 1, false, false);

        goDarkDealerMainNext.SetActive(true);
        // The back button is shown only when bTotalStoreIn is set.
        goDarkDealerMainBack.SetActive(bTotalStoreIn);
    }

    public void SetRandomRoomComponentCard()
    {
        List<PlayerRoomComponentData> list = GC.listRandomRoomComponent;
        for (int i = 0; i < list.Count && i < nCardSelectCnt; i++)
            GetCardSelectItem().InitRoomComponent(CardCmd.eRoomComponent, list[i]);
    }

    public void SetRandomRoomCard()
    {
        List<RoomKey> list = GC.listRandomRoom;
        for (int i = 0; i < list.Count && i < nCardSelectCnt; i++)
            GetCardSelectItem().InitRoomCard(CardCmd.eRoom, GC.GetNewPlayerRoom(list[i]));
    }

    public void SetRandomRelic(CardCmd eCmd)
    {
        if (eCmd == CardCmd.eTreasureBunch)
        {
            // The bunches are drawn once per visit, so backing out of a bunch shows the same ones.
            if (listTreasureBunch.Count == 0)
            {
                for (int i = 0; i < nCardSelectCnt; i++)
                    listTreasureBunch.Add(GC.listRandomTreasureBunch);
            }
            for (int i = 0; i < listTreasureBunch.Count; i++)
            {
                string strDesc = string.Empty;
                for (int j = 0; j < listTreasureBunch[i].Count; j++)
                    strDesc += (j > 0 ? "\n" : string.Empty) + BData.GetRelic(listTreasureBunch[i][j]).strName;
                GetCardSelectItem().InitSimpleCard(CardCmd.eTreasureBunch, BData.GetStrings("ui_relic_bunch"), BData.GetAction(TaskKey.eTreasure).strName,
                    strDesc, ResourceMgr.GetEtcSprite("RelicPack"), GC.vLevelUpCardSize, 1f, listTreasureBunch[i]);
            }
            return;
        }

        List<RelicKey> list = eCmd == CardCmd.eRareRelic ? GC.listRandomBossRelic : GC.listRandomRelic;
        for (int i = 0; i < list.Count && i < nCardSelectCnt; i++)
            GetCardSelectItem().InitRelicCard(CardCmd.eRelic, list[i], true);
    }

    public void SetCultureMonster()
    {
        for (int i = 0; i < nCardSelectCnt; i++)
            GetCardSelectItem().InitUnitCard(CardCmd.eCulture, GC.GetNewPlayerMonsterData(GC.sRandomMonster, 0L, -1, null, -1, true));
    }

    public void SetRandomEgg()
    {
        foreach (EggData egg in PickRandom(new List<EggData>(BData.dictEgg.Values), nCardSelectCnt))
        {
            GetCardSelectItem().InitSimpleCard(CardCmd.eEgg, egg.strName, BData.GetAction(TaskKey.eMonsterDealer).strName, egg.strDesc,
                ResourceMgr.GetEtcSprite(egg.strSprite), GC.vBuildDeckCardSize, 1f, egg.sID);
        }
    }

    BattleReward NewBattleReward(CardCmd eCmd, object objValue, object objValue2 = null)
    {
        BattleReward data = new BattleReward();
        data.eCmd = eCmd;
        data.objValue = objValue;
        data.objValue2 = objValue2;
        return data;
    }

    /// <summary>
    /// The bunches offered after a battle are drawn once per battle; returning to the selector
    /// shows the same ones until bInitBattleReward is cleared.
    /// </summary>
    public void SetRandomBattleReward()
    {
        if (!bInitBattleReward)
        {
            List<BattleReward> listCandidate = new List<BattleReward>();

            Dictionary<int, List<UnitData>> dictMonster = GC.listRandomBunchMonster;
            if (dictMonster.Count > 0)
            {
                List<PlayerMonsterData> list = new List<PlayerMonsterData>();
                foreach (UnitData data in new List<List<UnitData>>(dictMonster.Values)[GC.GetRandom(0, dictMonster.Count)])
                    list.Add(GC.GetNewPlayerMonsterData(data.sID));
                listCandidate.Add(NewBattleReward(CardCmd.eMonsterBunch, list));
            }

            Dictionary<int, List<RoomData>> dictRoom = GC.listRandomBunchRoom;
            if (dictRoom.Count > 0)
            {
                List<PlayerAreaData> list = new List<PlayerAreaData>();
                foreach (RoomData data in new List<List<RoomData>>(dictRoom.Values)[GC.GetRandom(0, dictRoom.Count)])
                    list.Add(GC.GetNewPlayerRoom(data.eRoomKey));
                listCandidate.Add(NewBattleReward(CardCmd.eRoomBunch, list));
            }

            List<BookData> listBook = new List<BookData>();
            foreach (BookKey eBook in PickRandom(GC.listRandomBook, 3))
                listBook.Add(BData.GetBook(eBook));
            // Books, like every other kind, are offered only when at least one was drawn.
            if (listBook.Count > 0)
                listCandidate.Add(NewBattleReward(CardCmd.eBookBunch, listBook));

            if (listTempPrisoner.Count > 0)
                listCandidate.Add(NewBattleReward(CardCmd.ePrisonerBunch, new List<short>(listTempPrisoner)));

            List<PlayerPrisonerData> listFallen = new List<PlayerPrisonerData>();
            List<PlayerMonsterData> listFallenMon = new List<PlayerMonsterData>();
            foreach (PlayerPrisonerData data in PickRandom(GC.GetPlayerPrisonerList(true), 1))
            {
                // The fallen form is the unit whose ID is the prisoner's plus 10000, for example
                // 105 becomes 10105; prisoners with no such unit are skipped.
                if (!BData.dictUnit.ContainsKey((short)(data.sID + 10000)))
                    continue;
                listFallen.Add(data);
                listFallenMon.Add(GC.GetNewPlayerMonsterData((short)(data.sID + 10000)));
            }
            if (listFallen.Count > 0)
                listCandidate.Add(NewBattleReward(CardCmd.eFallenBunch, listFallen, listFallenMon));

            List<PlayerRoomComponentData> listComponent = GC.listRandomRoomComponent;
            if (listComponent.Count > 0)
                listCandidate.Add(NewBattleReward(CardCmd.eRoomComponentBunch, listComponent));

            // Each kind of bunch appears at most once, and at most nCardSelectCnt are shown.
            listBattleRewardDetail = PickRandom(listCandidate, nCardSelectCnt);
            bInitBattleReward = true;
        }

        for (int i = 0; i < listBattleRewardDetail.Count; i++)
        {
            BattleReward data = listBattleRewardDetail[i];
            string strName = string.Empty;
            string strSprite = string.Empty;
            List<string> listName = new List<string>();
            switch (data.eCmd)
            {
                case CardCmd.eMonsterBunch:
                    strName = "ui_batch_monster"; strSprite = "MonsterDeck";
                    foreach (PlayerMonsterData mon in (List<PlayerMonsterData>)data.objValue)
                        listName.Add(BData.GetUnit(mon.sID).strName);
                    break;
                case CardCmd.eRoomBunch:
                    strName = "ui_all_room"; strSprite = "room_icon";
                    foreach (PlayerAreaData room in (List<PlayerAreaData>)data.objValue)
                        listName.Add(BData.GetRoom(room.eRoomID).strName);
                    break;
                case CardCmd.eBookBunch:
                    strName = "ui_book"; strSprite = "book_icon";
                    foreach (BookData book in (List<BookData>)data.objValue)
                        listName.Add(book.strName);
                    break;
                case CardCmd.ePrisonerBunch:
                    strName = "ui_prisoner"; strSprite = "ddtorture";
                    foreach (short sID in (List<short>)data.objValue)
                        listName.Add(BData.GetUnit(sID).strName);
                    break;
                case CardCmd.eFallenBunch:
                    strName = "ui_fallen"; strSprite = "ddmon";
                    // The card lists the monsters the prisoners become, kept in objValue2, not the
                    // prisoners themselves.
                    foreach (PlayerMonsterData mon in (List<PlayerMonsterData>)data.objValue2)
                        listName.Add(BData.GetUnit(mon.sID).strName);
                    break;
                case CardCmd.eRoomComponentBunch:
                    strName = "ui_room_component_pack"; strSprite = "RoomComponentPack";
                    foreach (PlayerRoomComponentData comp in (List<PlayerRoomComponentData>)data.objValue)
                        listName.Add(BData.GetRoomComponentData(comp.eKey).strName);
                    break;
            }
            GetCardSelectItem().InitSimpleCard(data.eCmd, BData.GetStrings(strName), BData.GetStrings("UI0093"), string.Join("\n", listName.ToArray()),
                ResourceMgr.GetEtcSprite(strSprite), GC.vLevelUpCardSize, 1f, data);
        }
    }

    List<RelicKey> GetBattleRewardRelics(ScrollItemBattleReward item)
    {
        // eRelicOne holds a single key and every other type a list, so both come back as a list.
        return item.eType == ItemType.eRelicOne ? new List<RelicKey> { (RelicKey)item.obj } : (List<RelicKey>)item.obj;
    }

    public void SelectBattleRewardRelic(ScrollItemBattleReward item)
    {
        eSelectBattleResultRelicKey = item;
        for (int i = 0; i < itemBattleResultDecideCard.Count; i++)
            itemBattleResultDecideCard[i].gameObject.SetActive(false);

        List<RelicKey> listRelic = GetBattleRewardRelics(item);
        for (int i = 0; i < listRelic.Count && i < itemBattleResultDecideCard.Count; i++)
            itemBattleResultDecideCard[i].InitRelicCard(CardCmd.eRelicDetail, listRelic[i], true);

        goBattleResultDecide.SetActive(true);
    }

    /// <summary>
    /// Takes the relics of the reward chosen on the result screen; the last reward taken moves on.
    /// </summary>
    public void GetBattleRewardRelic()
    {
        // Kept locally because BackBattleRewardRelic clears eSelectBattleResultRelicKey.
        ScrollItemBattleReward item = eSelectBattleResultRelicKey;
        if (item == null)
            return;

        foreach (RelicKey eKey in GetBattleRewardRelics(item))
            GetRelic(eKey, false);
        BackBattleRewardRelic();
        item.gameObject.SetActive(false);
        // The scene moves on only after every reward type has been taken.
        GC.listBattleReward.Remove(item.eType);
        if (GC.listBattleReward.Count == 0)
            NextScene(true);
    }

    public void BackBattleRewardRelic()
    {
        eSelectBattleResultRelicKey = null;
        goBattleResultDecide.SetActive(false);
    }

    public void GetRelic(RelicKey eKey, bool bNextScene = true)
    {
        GC.AddRelic(eKey, false);
        itemGetRelic.ShowRelicAcquired(eKey);
        PlaySoundOneShot("get_reward", 0.15f);
        bRefreshTopbar = true;

        // Event and reward paths pass false so taking a relic does not advance the scene in the
        // middle of their own steps.
        if (bNextScene)
            NextScene();
    }
    #endregion

    #region Compose
    /// <summary>
    /// With the choice-compose item the player sees what each material would become as the kept
    /// one, and picks the result.
    /// </summary>
    public void InitChoiceMonCompose(List<PlayerMonsterData> listMaterial)
    {
        // Copied so later changes to the caller's list do not affect which materials are consumed.
        listChoiceMaterial = new List<PlayerMonsterData>(listMaterial);
        dataChoiceMon = null;
        for (int i = 0; i < listChoiceMonCom.Count; i++)
            listChoiceMonCom[i].gameObject.SetActive(false);

        for (int i = 0; i < listChoiceMaterial.Count; i++)
            itemChoiceMonCom.InitUnitCard(CardCmd.eMonComposeChoice, GC.UnitNewCompose(listChoiceMaterial[i], listChoiceMaterial), null, false, 0, 0, 0, 0, -1f, 0.8f);

        btnChoiceConfirm.interactable = false;
        goUIChoiceMonCompose.SetActive(true);
        PlaySoundOneShot("popup_open", 0.15f);
    }

    public void SelectMonComposeChoice(PlayerMonsterData data, bool bClick)
    {
        // Clicking again deselects, which disables confirm until another pick.
        dataChoiceMon = bClick ? data : null;
        btnChoiceConfirm.interactable = dataChoiceMon != null;
    }

    /// <summary>
    /// The picked result takes its material's place; the other material is used up.
    /// </summary>
    public void ConfirmChoiceMonCompose()
    {
        if (dataChoiceMon == null)
            return;

        goUIChoiceMonCompose.SetActive(false);
        // The picked result is stored before the other materials are removed.
        GC.SetPlayerMonsterData(dataChoiceMon);
        foreach (PlayerMonsterData data in listChoiceMaterial)
        {
            // The material sharing the result's uID is kept; every other material is removed.
            if (data.uID != dataChoiceMon.uID)
                GC.RemovePlayerMonster(data.uID, false, false);
        }
        GC.AddLong(ValueKey.eMonsterCompose, 1);
        GC.current.listMonCompose.Add(dataChoiceMon.uID);
        GC.current.bFinishMonsterCompose = true;
        // listChoiceMaterial still holds the removed materials, which the combine display needs.
        ShowCombineMonsters(listChoiceMaterial, dataChoiceMon);
        SetMessageBox(ItemType.eUnit, BData.GetUnit(dataChoiceMon.sID).strName, "change");

        listComposeMon.Clear();
        SetTopDesc(false, string.Empty);
        RefreshBatchMonster();
        // The sub scene is cleared before the UI returns to monster placement.
        eNowSceneTypeSub = SceneType.eNone;
        WaitAndSettingUIUnder(0f, 0.5f, 2.5f, 1f, false, UIActionType.eMonsterSet);
    }

    public void BackChoiceMonCompose()
    {
        goUIChoiceMonCompose.SetActive(false);
    }
    #endregion
}
