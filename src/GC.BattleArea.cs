/*
 * Checks event conditions against the current save state, builds the per-room battle data used in
 * combat, keeps rebirth store purchase factors in step with their limits, and adds books to the
 * player's collection. RefreshBattleArea is the main battle path: it creates one BattleAreaData
 * per blueprint entry through CreateNewBattleArea, then adds bonuses to each room and to its
 * neighbours, and only then runs CalcBattleArea on every room. That order matters because
 * CalcBattleArea reads the accumulated bonus fields and scales buff values and damage in place.
 * All members are static and share state such as current, dictBattleArea and dictAdjacentArea.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using CC;

public partial class GC : MonoBehaviour
{
    #region Event

    /// <summary>
    /// Reads arrTerms and arrTermsValue as parallel arrays by index, so the value array must be at
    /// least as long as the terms array. The first unmet term returns false, an empty terms array
    /// returns true, and any term with no case here falls to default and passes. A malformed value
    /// string throws from the parsing in GetEventTermsValue instead of returning false.
    /// </summary>
    public static bool CheckEventTerms(EventTerms[] arrTerms, string[] arrTermsValue)
    {
        for (int i = 0; i < arrTerms.Length; i++)
        {
            EventTerms eTerms = arrTerms[i];
            // The value string is read before the switch, even for terms such as eNeedAlter that
            // never use it, so those terms still need a slot in arrTermsValue.
            string strValue = arrTermsValue[i];
            
            EventKey eKey = EventKey.eNone;
            List<PlayerAreaData> listPlayerAreaData;
            List<PlayerPrisonerData> listPlayerPrisonerData;
            RelicKey eRelicKey = RelicKey.eNone;
            RoomKey eRoomKey = RoomKey.eNone;
            // These -1 and eNone defaults are never compared; every case that reads one first
            // overwrites it with the parsed value.
            short sValue = -1;
            long nValue = -1;
            int nDayValue = -1;
            BookKey eBookKey = BookKey.eNone;

            switch (eTerms)
            {
                case EventTerms.eNeedEvent:
                    // GetEventTermsValue returns a boxed object, and unboxing to a different type
                    // throws InvalidCastException, so the cast in each case must match the type
                    // that method returns for the same term.
                    eKey = (EventKey)GetEventTermsValue(eTerms, strValue);
                    if (!current.listEvent.Contains(eKey))
                        return false;
                    break;
                case EventTerms.eUnNeedEvent:
                    eKey = (EventKey)GetEventTermsValue(eTerms, strValue);
                    if (current.listEvent.Contains(eKey))
                        return false;
                    break;
                case EventTerms.eNeedRelic:
                    eRelicKey = (RelicKey)GetEventTermsValue(eTerms, strValue);
                    if (!CheckRelic(eRelicKey))
                        return false;
                    break;
                case EventTerms.eUnNeedRelic:
                    eRelicKey = (RelicKey)GetEventTermsValue(eTerms, strValue);
                    if (CheckRelic(eRelicKey))
                        return false;
                    break;
                case EventTerms.eNeedRoom:
                    eRoomKey = (RoomKey)GetEventTermsValue(eTerms, strValue);
                    if (!GC.dictHaveRoom.ContainsKey(eRoomKey))
                        return false;
                    break;
                case EventTerms.eUnNeedRoom:
                    eRoomKey = (RoomKey)GetEventTermsValue(eTerms, strValue);
                    if (GC.dictHaveRoom.ContainsKey(eRoomKey))
                        return false;
                    break;
                case EventTerms.eNeedMonster:
                    sValue = (short)GetEventTermsValue(eTerms, strValue);
                    if (!GC.dictHaveUnit.ContainsKey(sValue))
                        return false;
                    break;
                case EventTerms.eUnNeedMonster:
                    sValue = (short)GetEventTermsValue(eTerms, strValue);
                    if (GC.dictHaveUnit.ContainsKey(sValue))
                        return false;
                    break;
                // These gold terms share one comparison and differ only in how GetEventTermsValue
                // builds the price. For example, eNeedGoldBuyRelic with "100" and a
                // GetInt(ValueKey.eEventBuyRelic) of 2 requires at least 300 gold.
                case EventTerms.eNeedGold:
                case EventTerms.eNeedGoldSlimeTicket:
                case EventTerms.eNeedGoldBuyRelic:
                case EventTerms.eNeedGoldPrisonerBuy5:
                case EventTerms.eNeedGoldPrisonerBuy10:

                    nValue = (long)GetEventTermsValue(eTerms, strValue);
                    // Having exactly the required gold passes; eUnNeedGold below uses the mirrored
                    // test, so it passes only when gold is strictly below its value.
                    if (nRefGold < nValue)
                        return false;
                    break;
                case EventTerms.eUnNeedGold:
                    nValue = (long)GetEventTermsValue(eTerms, strValue);
                    if (nRefGold >= nValue)
                        return false;
                    break;
                case EventTerms.eNeedSoul:
                case EventTerms.eNeedSoulBuyDream:
                    nValue = (long)GetEventTermsValue(eTerms, strValue);
                    if (uRefSoul < nValue)
                        return false;
                    break;
                case EventTerms.eUnNeedSoul:
                    nValue = (long)GetEventTermsValue(eTerms, strValue);
                    if (uRefSoul >= nValue)
                        return false;
                    break;
                // A day value of 5 passes from day 5 on; eUnNeedDays passes only while the day is
                // still below its value.
                case EventTerms.eNeedDays:
                    nDayValue = (int)GetEventTermsValue(eTerms, strValue);
                    if (nRefDay < nDayValue)
                        return false;
                    break;
                case EventTerms.eUnNeedDays:
                    nDayValue = (int)GetEventTermsValue(eTerms, strValue);
                    if (nRefDay >= nDayValue)
                        return false;
                    break;
                case EventTerms.eNeedReadBook:
                    eBookKey = (BookKey)GetEventTermsValue(eTerms, strValue);
                    if (!isBookRead(eBookKey))
                        return false;
                    break;
                case EventTerms.eUnNeedReadBook:
                    eBookKey = (BookKey)GetEventTermsValue(eTerms, strValue);
                    if (isBookRead(eBookKey))
                        return false;
                    break;
                case EventTerms.eNeedRelicCount:
                    // nDayValue is reused here as a plain count threshold; the term passes when
                    // the relic count is at least the value.
                    nDayValue = (int)GetEventTermsValue(eTerms, strValue);
                    if (nDayValue > nRelicCount)
                        return false;
                    break;
                case EventTerms.eNeedMonsterCount:
                    nDayValue = (int)GetEventTermsValue(eTerms, strValue);
                    if (nDayValue > GetPlayerMonsterList(true).Count)
                        return false;
                    break;
                case EventTerms.eNeedPrisonerCount:
                    nDayValue = (int)GetEventTermsValue(eTerms, strValue);
                    if (GetPlayerPrisonerList(true).Count < nDayValue)
                        return false;
                    break;
                // Fails once the unit's data is already in the unlocked modified-monster list, so
                // this term only holds while that recipe is still locked.
                case EventTerms.eUnNeedMonsterRecipe:
                    sValue = (short)GetEventTermsValue(eTerms, strValue);
                    if (BData.listUnlockModiMonster.Contains(BData.GetUnit(sValue)))
                        return false;
                    break;
                case EventTerms.eUnNeedRoomRecipe:
                    eRoomKey = (RoomKey)GetEventTermsValue(eTerms, strValue);
                    if (BData.listUnlockModiRoom.Contains(BData.GetRoom(eRoomKey)))
                        return false;
                    break;
                // Unlike eUnNeedReadBook, which asks isBookRead, this fails as soon as the book is
                // owned at all, whether or not it has been read.
                case EventTerms.eUnNeedBook:
                    eBookKey = (BookKey)GetEventTermsValue(eTerms, strValue);
                    if (current.dictBook.ContainsKey(eBookKey))
                        return false;
                    break;
                case EventTerms.eNeedMonsterNoTorture:
                    sValue = (short)GetEventTermsValue(eTerms, strValue);
                    if (!dictHaveUnitNoTorturing.ContainsKey(sValue))
                        return false;
                    break;
                case EventTerms.eNeedPrisoner:
                    sValue = (short)GetEventTermsValue(eTerms, strValue);
                    if (!CheckPrisonerBySID(sValue, true))
                        return false;
                    break;
                case EventTerms.eUnNeedPrisoner:
                    sValue = (short)GetEventTermsValue(eTerms, strValue);
                    if (CheckPrisonerBySID(sValue, true))
                        return false;
                    break;

                    
                // Counts rooms that can still be upgraded. Empty slots, the dark road and shrines
                // never count, so only real combat or trap rooms reach the threshold.
                case EventTerms.eNeedNoneUpgradeRoom:
                    // Example: a blueprint holding an empty slot, the dark road, one shrine and
                    // two upgradable trap rooms counts 2, so a value of "2" passes and "3" fails.
                    listPlayerAreaData = GetBluePrintList(true);
                    int cnt = 0;
                    for (int j = 0; j < listPlayerAreaData.Count; j++)
                    {
                        if (listPlayerAreaData[j].eRoomID == RoomKey.eNone)
                            continue;
                        if (listPlayerAreaData[j].eRoomID == RoomKey.eDarkRoad)
                            continue;
                        if (BData.GetRoom(listPlayerAreaData[j].eRoomID).eRoomType == RoomType.eShrine)
                            continue;
                        if (!listPlayerAreaData[j].isUpgradable)
                            continue;
                        cnt++;
                    }
                    // The threshold is parsed only after the count, so a malformed value still
                    // throws here.
                    if (cnt < (int)GetEventTermsValue(eTerms, strValue))
                        return false;
                    break;
                // Counts every placed room except empty slots and the dark road. Shrines are
                // included here, unlike the upgrade count above.
                case EventTerms.eNeedRoomCount:
                    listPlayerAreaData = GetBluePrintList(true);
                    // cnt was declared in the earlier case section and is in scope here without
                    // being assigned, so it has to be set to 0 before counting.
                    cnt = 0;
                    for (int j = 0; j < listPlayerAreaData.Count; j++)
                    {
                        if (listPlayerAreaData[j].eRoomID == RoomKey.eNone)
                            continue;
                        if (listPlayerAreaData[j].eRoomID == RoomKey.eDarkRoad)
                            continue;
                        cnt++;
                    }
                    if (cnt < (int)GetEventTermsValue(eTerms, strValue))
                        return false;
                    break;
                // This term and eNeedPrison take no value; GetEventTermsValue has no case for them
                // and would return null.
                case EventTerms.eNeedAlter:
                    if(!bHaveAlter)
                        return false;
                    break;
                case EventTerms.eNeedPrison:
                    // Needs a prison and at least one free place: with nDungeonPrisoner at 5 and 5
                    // prisoners the difference is 0 and the term fails.
                    if (!bHavePrison || nDungeonPrisoner - GetPlayerPrisonerList(false).Count <= 0)
                        return false;
                    break;
                case EventTerms.eNeedDifficult:
                    // Passes when the current difficulty is at or above the parsed level.
                    if (nDifficult < (int)GetEventTermsValue(eTerms, strValue))
                        return false;
                    break;
                default:
                    break;
            }
        }

        return true;
    }
    /// <summary>
    /// Parses a term's value string into the type CheckEventTerms casts it to and returns it boxed.
    /// Terms with no case, such as eNeedAlter and eNeedPrison, return null, and unboxing null to a
    /// value type would throw, so only terms with a case should reach this method.
    /// </summary>
    public static object GetEventTermsValue(EventTerms eKey, string strTermsVal)
    {
        switch (eKey)
        {
            case EventTerms.eNeedEvent:
            case EventTerms.eUnNeedEvent:
                // Enum.Parse accepts an enum name or a numeric string and throws ArgumentException
                // for a name that isn't defined.
                return (EventKey)Enum.Parse(typeof(EventKey), strTermsVal);
            case EventTerms.eNeedRelic:
            case EventTerms.eUnNeedRelic:
                return (RelicKey)Enum.Parse(typeof(RelicKey), strTermsVal);
            case EventTerms.eNeedRoom:
            case EventTerms.eUnNeedRoom:
            case EventTerms.eUnNeedRoomRecipe:
                return (RoomKey)Enum.Parse(typeof(RoomKey), strTermsVal);
            case EventTerms.eNeedMonster:
            case EventTerms.eUnNeedMonster:
            case EventTerms.eUnNeedMonsterRecipe:
            case EventTerms.eNeedMonsterNoTorture:
            case EventTerms.eNeedPrisoner:
            case EventTerms.eUnNeedPrisoner:
                return Int16.Parse(strTermsVal);
            case EventTerms.eNeedGold:
            case EventTerms.eUnNeedGold:
            case EventTerms.eNeedSoul:
            case EventTerms.eUnNeedSoul:
                return Int64.Parse(strTermsVal);
            case EventTerms.eNeedDays:
            case EventTerms.eUnNeedDays:
            case EventTerms.eNeedRelicCount:
            case EventTerms.eNeedMonsterCount:
            case EventTerms.eNeedPrisonerCount:
            case EventTerms.eNeedNoneUpgradeRoom:
            case EventTerms.eNeedRoomCount:
            case EventTerms.eNeedDifficult:
                return Int32.Parse(strTermsVal);
            case EventTerms.eNeedReadBook:
            case EventTerms.eUnNeedReadBook:
            case EventTerms.eUnNeedBook:
                return (BookKey)Enum.Parse(typeof(BookKey), strTermsVal);
            case EventTerms.eNeedGoldBuyRelic:
                // The price scales linearly with the counter: base "100" with a counter of 0 costs
                // 100, with a counter of 2 costs 300.
                return Int64.Parse(strTermsVal) * (GetInt(ValueKey.eEventBuyRelic) + 1);
            case EventTerms.eNeedGoldSlimeTicket:
                // The ticket price rises by one per day: base "50" on day 10 gives 60.
                long key = Int64.Parse(strTermsVal) + (int)nRefDay;
                return key;
            case EventTerms.eNeedGoldPrisonerBuy5:
            case EventTerms.eNeedGoldPrisonerBuy10:
                // Both prisoner purchase terms share one counter, so buying through either one
                // raises the price of both.
                return (GetInt(ValueKey.eBuyPrisonerByEvent) + 1) * Int64.Parse(strTermsVal);
            case EventTerms.eNeedSoulBuyDream:
                return (GetInt(ValueKey.eBuyDreamByEvent) + 1) * Int64.Parse(strTermsVal);
        }

        return null;
    }
    #endregion

    #region Battle / Area

    /// <summary>
    /// Copies a blueprint entry into a fresh BattleAreaData without running CalcBattleArea, because
    /// RefreshBattleArea still has to add adjacency bonuses first. When the room has no component,
    /// the component key stays eNone and its value 0.
    /// </summary>
    public static BattleAreaData CreateNewBattleArea(PlayerAreaData pData)
    {
        BattleAreaData data = new BattleAreaData();
        data.uID = pData.uID;
        data.nLevel = pData.nLevel;
        data.bUpgrade = pData.bRoomUpgrade;
        data.nUpgrade = pData.nUpgrade;
        data.eComponent = RoomComponentKey.eNone;
        data.fComponentValue = 0;
        if (pData.dataRoomComponent != null)
        {
            data.eComponent = pData.dataRoomComponent.eKey;
            data.fComponentValue = pData.dataRoomComponent.fValue;
        }
        data.eRoomID = pData.eRoomID;

        data.fValue1 = pData.fValue1;
        data.fValue2 = pData.fValue2;
        data.fDamage = pData.fDamage;

        // New arrays are allocated because CalcBattleArea rewrites arrBuffValue in place; sharing
        // the blueprint's array would rescale the stored values again on every refresh.
        data.arrBuffKey = new BuffKey[pData.arrBuffKey.Length];
        for (int i = 0; i < data.arrBuffKey.Length; i++)
            data.arrBuffKey[i] = pData.arrBuffKey[i];

        data.arrBuffValue = new int[pData.arrBuffValue.Length];
        for (int i = 0; i < data.arrBuffValue.Length; i++)
            data.arrBuffValue[i] = pData.arrBuffValue[i];

        return data;
    }
    /// <summary>
    /// Refreshes an existing battle room from its blueprint after an upgrade. It works on data.copy
    /// and re-reads the identity, values, upgrade count, component and buff arrays, but, unlike
    /// CreateNewBattleArea, it does not re-read nLevel or bUpgrade. Other fields come from the
    /// copy, and CalcBattleArea is run on the result before it is returned.
    /// </summary>
    public static BattleAreaData UpgradeBattleArea(BattleAreaData data, PlayerAreaData pData)
    {
        data = data.copy;
        data.uID = pData.uID;
        
        data.eRoomID = pData.eRoomID;

        data.fValue1 = pData.fValue1;
        data.fValue2 = pData.fValue2;
        data.fDamage = pData.fDamage;

        data.nUpgrade = pData.nUpgrade;

        data.eComponent = RoomComponentKey.eNone;
        data.fComponentValue = 0;
        if (pData.dataRoomComponent != null)
        {
            data.eComponent = pData.dataRoomComponent.eKey;
            data.fComponentValue = pData.dataRoomComponent.fValue;
        }
        // The buff arrays are reset to the unscaled blueprint values before CalcBattleArea scales
        // them, so the scaling is applied to fresh numbers and not to already scaled ones.
        data.arrBuffKey = new BuffKey[pData.arrBuffKey.Length];
        for (int i = 0; i < data.arrBuffKey.Length; i++)
            data.arrBuffKey[i] = pData.arrBuffKey[i];

        data.arrBuffValue = new int[pData.arrBuffValue.Length];
        for (int i = 0; i < data.arrBuffValue.Length; i++)
            data.arrBuffValue[i] = pData.arrBuffValue[i];

        CalcBattleArea(data);
        return data;
    }
    /// <summary>
    /// Turns a room's component into per-field bonuses, scales its buff values and multiplies its
    /// damage, all in place on data. Calling it twice on the same object compounds the scaling, so
    /// each call should follow freshly copied buff values and damage.
    /// </summary>
    public static void CalcBattleArea(BattleAreaData data)
    {
        bool isTrap = BData.GetRoom(data.eRoomID).eRoomType == RoomType.eTrap;

        // Comp
        data.fChargeBonus = 1
            + (data.eComponent == RoomComponentKey.eSmallGenerator ? data.fComponentValue : 0);
        data.fRoomExpBonus =
            data.eComponent == RoomComponentKey.eExpandBlueprint ? data.fComponentValue : 0;
        data.fMonExpBonus =
            data.eComponent == RoomComponentKey.eWisemanStatue ? data.fComponentValue : 0;
        data.fStiffChance =
            data.eComponent == RoomComponentKey.eSnareTrap ? data.fComponentValue : 0;
        data.fGoldBonus =
            data.eComponent == RoomComponentKey.eAlchemyApparatus ? data.fComponentValue : 0;
        data.fSoulBonus =
            data.eComponent == RoomComponentKey.eSoulExtractor ? data.fComponentValue : 0;
        data.fMonStatBonus = 1 +
            (data.eComponent == RoomComponentKey.eGladiatorStatue ? data.fComponentValue : 0);
        data.fMonHPBonus = 1 +
            (data.eComponent == RoomComponentKey.eGuardianStatue ? data.fComponentValue : 0);
        data.fMonATKBonus = 1 +
            (data.eComponent == RoomComponentKey.eChallengerStatue ? data.fComponentValue : 0);
        data.fMonAspBonus = 1 +
            (data.eComponent == RoomComponentKey.eAssassinStatue ? data.fComponentValue : 0);
        data.fCompBurnBonus =
            data.eComponent == RoomComponentKey.eBurnNucleus ? data.fComponentValue : 0;
        data.fCompShockBonus =
            data.eComponent == RoomComponentKey.eTeslaCoil ? data.fComponentValue : 0;
        data.fCompPoisonBonus =
            data.eComponent == RoomComponentKey.ePoisonExtractor ? data.fComponentValue : 0;
        data.fCompSlowBonus =
            data.eComponent == RoomComponentKey.eSnowNucleus ? data.fComponentValue : 0;
        data.fCompTrapDmgBonus =
           data.eComponent == RoomComponentKey.eNarrowingWall ? data.fComponentValue : 0;
        data.nPrisonCapacity =
            Mathf.RoundToInt(data.eComponent == RoomComponentKey.eTempCamp ? data.fComponentValue : 0);
        data.nSoulCapacity =
           Mathf.RoundToInt(data.eComponent == RoomComponentKey.eTempStorage ? data.fComponentValue : 0);

        // Room Calc
        for (int i = 0; i < data.arrBuffKey.Length; i++)
        {
            // Each buff value is scaled by the room-wide bonus and the component bonus multiplied
            // together, then rounded up. Scaling happens only when one of the bonuses is positive,
            // so negative sums leave the value unchanged.
            switch (data.arrBuffKey[i])
            {
                case BuffKey.eBurn:

                    if (data.fBurnBonus > 0 || data.fCompBurnBonus > 0)
                    {
                        // Example: base 10, fBurnBonus 0.3 and fCompBurnBonus 0.5 give
                        // CeilToInt(10 × 1.3 × 1.5) = CeilToInt(19.5) = 20.
                        data.arrBuffValue[i] = Mathf.CeilToInt(
                            data.arrBuffValue[i] * (1 + data.fBurnBonus) * (1 + data.fCompBurnBonus));
                    }
                    // With the fire book read, the already scaled burn value is added to fDamage,
                    // and because the trap damage multiplier comes after this loop, it applies to
                    // that added damage as well.
                    if (GC.isBookRead(BookKey.eFireSong))
                        data.fDamage += data.arrBuffValue[i];

                    break;
                case BuffKey.eShock:

                    if (data.fShockBonus > 0 || data.fCompShockBonus > 0)
                    {
                        data.arrBuffValue[i] = Mathf.CeilToInt(
                            data.arrBuffValue[i] * (1 + data.fShockBonus) * (1 + data.fCompShockBonus));
                    }
                    break;
                case BuffKey.ePoison:

                    if (data.fPoisonBonus > 0 || data.fCompPoisonBonus > 0)
                    {
                        data.arrBuffValue[i] = Mathf.CeilToInt(
                            data.arrBuffValue[i] * (1 + data.fPoisonBonus) * (1 + data.fCompPoisonBonus));
                    }
                    break;
                case BuffKey.eSlow:

                    if (data.fSlowBonus > 0 || data.fCompSlowBonus > 0)
                    {
                        data.arrBuffValue[i] = Mathf.CeilToInt(
                            data.arrBuffValue[i] * (1 + data.fSlowBonus) * (1 + data.fCompSlowBonus));
                    }
                    break;
                case BuffKey.eFear:

                    // In these prison rooms the fear value is replaced rather than scaled: 7
                    // prisoners with fValue2 at 1.2 give RoundToInt(8.4) = 8.
                    if (data.eRoomID == RoomKey.ePrisonFear1 || data.eRoomID == RoomKey.ePrisonFear2)
                    {
                        data.arrBuffValue[i] = Mathf.RoundToInt(
                            (GC.current.dictPrisoner.Count * (float)data.fValue2));
                    }
                    break;
                case BuffKey.eCorrupt:

                    // Corrupt uses the same prisoner-count formula as fear, but it also covers
                    // ePrisonFear3.
                    if (data.eRoomID == RoomKey.ePrisonFear1 || data.eRoomID == RoomKey.ePrisonFear2 || data.eRoomID == RoomKey.ePrisonFear3)
                    {
                        data.arrBuffValue[i] = Mathf.RoundToInt(
                            (GC.current.dictPrisoner.Count * (float)data.fValue2));
                    }
                    break;
                case BuffKey.eCorpsebomb:

                    // Corpse bomb has no component bonus, so only the room bonus collected in
                    // RefreshBattleArea scales it.
                    if (data.fCorpsebombBonus > 0)
                    {
                        data.arrBuffValue[i] = Mathf.CeilToInt(
                            data.arrBuffValue[i] * (1 + data.fCorpsebombBonus));
                    }
                    break;
            }
        }
        if (data.fTrapDmgBonus > 0 || data.fCompTrapDmgBonus > 0)
        {
            // Example: fDamage 100 with fTrapDmgBonus 0.2 and fCompTrapDmgBonus 0.1 becomes 100 ×
            // 1.2 × 1.1 = 132.
            data.fDamage = data.fDamage * (1 + data.fTrapDmgBonus) * (1 + data.fCompTrapDmgBonus);
        }
    }
    /// <summary>
    /// Rebuilds dictBattleArea from scratch. It adds one entry per blueprint area, gives each
    /// adjacency-listed room its own bonuses and its neighbours' bonuses, flags duplicate or
    /// unearned unique rooms, and finally runs CalcBattleArea on every room. Only rooms whose uID
    /// is a key in dictAdjacentArea give or receive room bonuses.
    /// </summary>
    public static void RefreshBattleArea()
    {
        dictBattleArea.Clear();
        BattleAreaData data;
        // The prisoner count is read once as a float, so every prison battle multiplier in this
        // pass uses the same count and float arithmetic.
        float fPrisonerCount = GC.current.dictPrisoner.Count;
        var listAreaBattle = GC.GetBluePrintList(false);
        for (int i = 0; i < listAreaBattle.Count; i++)
        {
            data = GC.CreateNewBattleArea(listAreaBattle[i]);
            // Dictionary.Add throws ArgumentException if two blueprint entries share a uID.
            dictBattleArea.Add(data.uID, data);
        }
        List<long> listAdjacent = new List<long>();
        RoomComponentData compRoom = null;
        bool isPrisonOverlap = false;
        bool isUniqueOverlap = false;
        RoomData rData = null;
        List<RoomKey> listUnique = new List<RoomKey>();

        // Changing fields of the stored objects during this foreach is allowed because the
        // dictionary itself is not modified; BattleAreaData is a reference type, since rd.Value
        // fields are assigned directly.
        foreach (var rd in dictBattleArea)
        {
            if (GC.dictAdjacentArea.ContainsKey(rd.Key))
            {
                // data and rd.Value are the same object here, so the first switch below changes
                // the room itself.
                data = GC.dictBattleArea[rd.Key];
                rData = BData.GetRoom(rd.Value.eRoomID);
                if (rData.bPrison)
                {
                    // No separate prison flag is raised: a second prison room sets
                    // isUniqueOverlap, just as a repeated unique room does.
                    if (isPrisonOverlap)
                    {
                        isUniqueOverlap = true;
                    }
                    else
                        isPrisonOverlap = true;
                }
                if (rData.bUnique)
                {
                    if (listUnique.Contains(data.eRoomID))
                    {
                        isUniqueOverlap = true;
                    }
                    else
                        listUnique.Add(data.eRoomID);
                }
                
                // These book bonuses are added to every adjacency-listed room and are read later
                // by CalcBattleArea when it scales the matching buffs.
                rd.Value.fBurnBonus += GetBookReadValue(BookKey.eTrapBurn);
                rd.Value.fShockBonus += GetBookReadValue(BookKey.eTrapShock);
                rd.Value.fPoisonBonus += GetBookReadValue(BookKey.eTrapPoison);
                rd.Value.fSlowBonus += GetBookReadValue(BookKey.eTrapSlow);
                // Self effects mix additive bonuses with multipliers. eGiant rooms multiply by
                // fValue1 as a full factor, while most other rate rooms multiply by 1 + value. For
                // example, ePrisonBattle1 with fValue2 at 0.05 and 4 prisoners multiplies HP and
                // attack rates by 1.2.
                switch (rd.Value.eRoomID)
                {
                    case RoomKey.eArena:
                        data.fMonsterAtkBonus += (float)rd.Value.fValue1;
                        break;
                    case RoomKey.eBarrier:
                        data.fMonsterDefBonus += (float)rd.Value.fValue1;
                        break;
                    case RoomKey.eSwordShield:
                        data.fMonsterAtkBonus += (float)rd.Value.fValue1;
                        data.fMonsterDefBonus += (float)rd.Value.fValue2;
                        break;
                    case RoomKey.eGiant:
                    case RoomKey.eDoubleGiant:
                    case RoomKey.eTripleGiant:
                        data.fMonsterHPBonusRate *= (float)rd.Value.fValue1;
                        data.fMonsterAtkBonusRate *= (float)rd.Value.fValue2;
                        break;
                    case RoomKey.eHugeRoom:
                        data.fMonsterHPBonusRate *= 1 + (float)rd.Value.fValue1;
                        break;
                    case RoomKey.eSmashBattle:
                        data.fMonsterHPBonusRate *= 1 + (float)rd.Value.fValue1;
                        data.fMonsterAtkBonusRate *= 1 + (float)rd.Value.fValue1;
                        break;
                    case RoomKey.eAbsolute:
                        data.fMonsterHPBonusRate *= 1 + (float)rd.Value.fValue1;
                        data.fMonsterAtkBonusRate *= 1 + (float)rd.Value.fValue1;
                        data.fMonsterDefBonusRate *= 1 + (float)rd.Value.fValue1;
                        data.fMonsterAspBonusRate += (float)rd.Value.fValue2; 
                        break;
                    case RoomKey.ePrisonBattle3:
                    case RoomKey.ePrisonBattle1:
                    case RoomKey.ePrisonBattle2:
                        data.fMonsterHPBonusRate *= 1 + (float)rd.Value.fValue2 * fPrisonerCount;
                        data.fMonsterAtkBonusRate *= 1 + (float)rd.Value.fValue2 * fPrisonerCount;
                        break;
                    case RoomKey.eHellWall:
                        data.fMonsterHPBonusRate *= 1 + (float)rd.Value.fValue1;
                        data.fMonsterDefBonusRate *= 1 + (float)rd.Value.fValue1;
                        break;
                    case RoomKey.eBattle:
                        data.fMonsterHPBonus += (float)rd.Value.fValue1;
                        break;
                    case RoomKey.eHaste:
                        data.fMonsterAspBonusRate += (float)rd.Value.fValue1;
                        break;
                    case RoomKey.eAmbush:
                        // These rooms scale their attack bonus by entries of arrRoomCount; eAmbush
                        // uses only index 2, eSolitude the sum of indexes 1 to 3.
                        data.fMonsterAtkBonus += arrRoomCount[2] * (float)rd.Value.fValue1;
                        break;
                    case RoomKey.eSolitude:
                        data.fMonsterAtkBonus += (arrRoomCount[1] + arrRoomCount[2] + arrRoomCount[3]) * (float)rd.Value.fValue1;
                        break;
                    case RoomKey.eTempleofSilence:
                        data.fBonusDmgPerFocus += (float)rd.Value.fValue1;
                        break;
                    case RoomKey.eBloodyMist:
                        data.fAtkToVampOnDamaged += (float)rd.Value.fValue1;
                        break;
                    case RoomKey.eDeathMist:
                        data.fGainRageOnUndead += (float)rd.Value.fValue1;
                        break;

                    case RoomKey.eInfiniteWatch:
                        // These rooms also set isUniqueOverlap when the listed event is not in the
                        // save's event list.
                        if (!GC.current.listEvent.Contains(EventKey.eWatchMaster3))
                        {
                            isUniqueOverlap = true;
                        }
                        data.fMonsterAspBonusRate += (float)rd.Value.fValue1;
                        break;
                    case RoomKey.eSwampMonster:
                        if (!GC.current.listEvent.Contains(EventKey.eSwampMonster2))
                        {
                            isUniqueOverlap = true;
                        }
                        break;
                    case RoomKey.eWorldTree:
                    case RoomKey.eWorldSeedling:
                        if (!GC.current.listEvent.Contains(EventKey.eTreeGranches))
                        {
                            isUniqueOverlap = true;
                        }
                        break;

                }
                // Neighbour effects: each uID in the room's adjacency list must also be a key in
                // dictBattleArea, or the indexer throws KeyNotFoundException. Rooms that appear in
                // both switches, such as eHellWall or eBloodyMist, apply to themselves and to
                // every neighbour, while ePrisonBattle1 applies only to itself.
                listAdjacent = GC.dictAdjacentArea[rd.Key];
                for (int i = 0; i < listAdjacent.Count; i++)
                {
                    data = GC.dictBattleArea[listAdjacent[i]];
                    switch (rd.Value.eRoomID)
                    {
                        case RoomKey.eRevenge:
                            data.fAtkToRageOnDamaged += (float)rd.Value.fValue1;
                            break;
                        case RoomKey.eBloodShield:
                            data.fDefToArmorOnDamaged += (float)rd.Value.fValue1;
                            break;
                        case RoomKey.eFlameBlossom:
                            data.fBurnBonus += (float)rd.Value.fValue1;
                            break;
                        case RoomKey.ePoisonousWeed:
                            data.fPoisonBonus += (float)rd.Value.fValue1;
                            break;
                        case RoomKey.eThunderBlossom:
                            data.fShockBonus += (float)rd.Value.fValue1;
                            break;
                        case RoomKey.eSpecialOperation:
                            data.fTrapDmgBonus += (float)rd.Value.fValue1;
                            break;
                        case RoomKey.eBlacksmith:
                            data.fMonsterAtkBonusRate2 += (float)rd.Value.fValue1;
                            break;
                        case RoomKey.ePrisonBattle2:
                        case RoomKey.ePrisonBattle3:
                            // Multipliers from several neighbours compound: two adjacent rooms of
                            // one kind, each at 0.1, give 1.1 × 1.1 = 1.21.
                            data.fMonsterAtkBonusRate *= 1 + (float)rd.Value.fValue2 * fPrisonerCount;
                            data.fMonsterHPBonusRate *= 1 + (float)rd.Value.fValue2 * fPrisonerCount;
                            break;
                        case RoomKey.eHellWall:
                            data.fMonsterHPBonusRate *= 1 + (float)rd.Value.fValue1;
                            data.fMonsterDefBonusRate *= 1 + (float)rd.Value.fValue1;
                            break;
                        case RoomKey.eFoundry:
                            data.fMonsterDefBonusRate *= 1 + (float)rd.Value.fValue1;
                            break;
                        case RoomKey.eBloodyMist:
                            data.fAtkToVampOnDamaged += (float)rd.Value.fValue1;
                            break;
                        case RoomKey.eTempleofSilence:
                            data.fBonusDmgPerFocus += (float)rd.Value.fValue1;
                            break;
                        case RoomKey.eDeathMist:
                            data.fGainRageOnUndead += (float)rd.Value.fValue1;
                            break;
                        case RoomKey.eRainbowFlower:
                            data.fBurnBonus += (float)rd.Value.fValue1;
                            data.fShockBonus += (float)rd.Value.fValue1;
                            data.fPoisonBonus += (float)rd.Value.fValue1;
                            data.fCorpsebombBonus += (float)rd.Value.fValue1;
                            break;
                        case RoomKey.eInfiniteWatch:
                            data.fMonsterAspBonusRate += (float)rd.Value.fValue1;
                            break;
                    }
                }
            }


        }

        // The flags are only ever set to true here; a layout without overlaps does not clear them.
        if (isUniqueOverlap)
        {
            GC.SetFacVIP(true);
            GC.SetBool(ValueKey.eFacilityVIP, true);
            GC.SetBool(ValueKey.eFacilityVIPTemp, true);
        }


        // Must run after both switches have finished for all rooms, because CalcBattleArea reads
        // the burn, shock, poison, slow, corpse bomb and trap damage bonuses that neighbours add.
        foreach (var bd in dictBattleArea)
        {
            CalcBattleArea(bd.Value);
        }
    }
    #endregion

    #region Challenge
    /// <summary>
    /// True only when the current battle mode is challenge and the active challenge key matches
    /// ekey.
    /// </summary>
    public static bool isPlayingChallenge(CC.ChallengeBattleKey ekey)
    {
        if (GC.current.eBattleMode != CC.BattleMode.eChallenge)
            return false;
        if (current.eChallengeBatteKey != ekey)
            return false;
        return true;
    }
    #endregion

    #region Rebirth Store
    /// <summary>
    /// Recomputes the total purchase count and the factor for each rebirth store item, then resets
    /// the room grade rates from their base values. With bCalc true it also trims purchases above
    /// each item's nMax from the player's records and, if anything was trimmed, runs once more with
    /// bCalc false to recompute from the trimmed records. That second pass leaves isOver false, so
    /// the recursion stops after one level.
    /// </summary>
    public static void RefreshRebirthStoreFactor(bool bCalc = true)
    {
        bool isOver = false;
        GC.dictRebirthStoreFactor.Clear();
        GC.dictRebirthStoreTotalBuyCount.Clear();

        List<RebirthStoreData> listRebirthStoreData = new List<RebirthStoreData>(BData.dictRebirthStore.Values);
        for (int i = 0; i < listRebirthStoreData.Count; i++)
        {
            int nTotalCnt = GC.CalcRebirthStoreTotalBuyCnt(listRebirthStoreData[i].eKey);
            // Items with a count of 0 are left out of the count dictionary, while items of any
            // category are still counted.
            if (nTotalCnt > 0)
                dictRebirthStoreTotalBuyCount.Add(listRebirthStoreData[i].eKey, nTotalCnt);
            // Only eNone and eFunction items get a factor; other categories keep just their
            // purchase count.
            if (listRebirthStoreData[i].eCategory != RebirthStoreCategory.eNone && listRebirthStoreData[i].eCategory != RebirthStoreCategory.eFunction)
                continue;

            // The factor is linear in purchases: 3 purchases of an item with fValue 0.05 give
            // 0.15.
            float factor = nTotalCnt * listRebirthStoreData[i].fValue;
            dictRebirthStoreFactor.Add(listRebirthStoreData[i].eKey, factor);
        }

        // The array is rebuilt from base values on every call so the bonus below is not added
        // again on top of earlier calls. A factor of 4.6 rounds to 5 and gives {105, 55, 25, 10,
        // 7}.
        BData.aryRoomGradeRate = new int[] { 100, 50, 20, 5, 2 };
        for (int i = 0; i < BData.aryRoomGradeRate.Length; i++)
        {
            BData.aryRoomGradeRate[i] += Mathf.RoundToInt(GetRebirthStoreFactor(ValueKey.eRareRoomPro));
        }

        if (bCalc)
        {
            // 회귀 이후 스토어의 total 카운트를 하나라도 초과 구매했으면
            Dictionary<ValueKey, int> dictTemp = new Dictionary<ValueKey, int>();
            List<RebirthStoreData> listKetKey = new List<RebirthStoreData>(BData.dictRebirthStore.Values);
            for (int i = 0; i < listKetKey.Count; i++)
            {
                // Only items bought more than nMax times have an overshoot; for example, a total
                // of 7 with nMax 5 leaves 2 to remove.
                int nOverCnt = GC.GetRebirthStoreTotalBuyCnt(listKetKey[i].eKey) - listKetKey[i].nMax;
                if (nOverCnt > 0)
                {
                    dictTemp.Add(listKetKey[i].eKey, nOverCnt);
                }
            }
            // 회귀시 차차 사라지도록 하기 위해서 리스트의 역순으로 for문을 돌아야함. (같은 데이터가 여러개 있을 수 있기에)
            List<PlayerRebirthStoreData> listPlayerRebirthStoreData = new List<PlayerRebirthStoreData>(GC.current.dictRebirthStore.Values);
            for (int i = listPlayerRebirthStoreData.Count - 1; i >= 0; i--)
            {
                List<ValueKey> listTempRemove = new List<ValueKey>();
                // 상품 갯수만큼 돌아야함.
                List<ValueKey> listPlayerRebirthStoreDataIter = new List<ValueKey>(listPlayerRebirthStoreData[i].dictDetail.Keys);
                for (int j = 0; j < listPlayerRebirthStoreDataIter.Count; j++)
                {
                    var key = listPlayerRebirthStoreDataIter[j];
                    if (dictTemp.ContainsKey(key))
                    {
                        // Removes the smaller of the remaining overshoot and this record's count:
                        // an overshoot of 3 against a record holding 2 removes 2 here and leaves 1
                        // for earlier records.
                        int removeCnt = (dictTemp[key] > listPlayerRebirthStoreData[i].dictDetail[key]) ? listPlayerRebirthStoreData[i].dictDetail[key] : dictTemp[key];

                        listPlayerRebirthStoreData[i].dictDetail[key] -= removeCnt;
                        dictTemp[key] -= removeCnt;
                        if (dictTemp[key] <= 0)
                            dictTemp.Remove(key);
                        if (listPlayerRebirthStoreData[i].dictDetail[key] <= 0)
                            listTempRemove.Add(key);
                        // Set whenever any purchase is trimmed, which later triggers the recount
                        // with bCalc false.
                        isOver = true;
                    }
                }

                // Emptied entries are collected first and removed after the key loop, keeping each
                // record's dictionary unchanged while its count loop runs.
                for (int j = 0; j < listTempRemove.Count; j++)
                {
                    // 상품의 구매 개수가 0개가 된 상품은 리스트에서 Remove
                    if (listPlayerRebirthStoreData[i].dictDetail.ContainsKey(listTempRemove[j]))
                        listPlayerRebirthStoreData[i].dictDetail.Remove(listTempRemove[j]);

                }
            }
        }
        // The counts and factors built at the start still include the trimmed purchases, so they
        // are rebuilt once from the trimmed records.
        if (isOver)
            RefreshRebirthStoreFactor(false);
    }
    #endregion

    /// <summary>
    /// Adds a book record, or in rush mode reads an owned book again instead. A new book starts
    /// with nPreRead as its total read count and a clear count of 0, and a message box is shown
    /// when pageDefence.obj is set. Outside rush mode an owned book is left unchanged.
    /// RefreshAbleBook runs for every key except eNone.
    /// </summary>
    public static void AddBook(BookKey eKey, int nPreRead = 0)
    {
        if (eKey == BookKey.eNone)
            return;
        if (!GC.current.dictBook.ContainsKey(eKey))
        {
            PlayerBookData data = new PlayerBookData();
            data.eKey = eKey;
            data.nReadClearCnt = 0;
            data.nTotalReadCnt = nPreRead;
            GC.current.dictBook.Add(eKey, data);
            if (pageDefence.obj != null)
            {
                pageDefence.obj.SetMessageBox(ItemType.eBook, BData.GetBook(eKey).strName, "get");
            }
        }
        else if (GC.current.eBattleMode == BattleMode.eRush)
        {
            GC.ReadBook(eKey, false);
        }
        BData.RefreshAbleBook();
    }
}
