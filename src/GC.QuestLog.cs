/*
 * Computes quest progress numbers from the per-run counters held on `current` and maintains those
 * counters, and it also formats power and buff text, prices powers, keeps mana within its maximum
 * and runs monster composition. SetLog and AddLog write integer counters into `current.dictLog`,
 * GetLog reads them back with 0 for missing keys, and GetQuestStatus turns them into a progress
 * value per quest type. AddItemLog keeps one list per item category, each holding every ID at most
 * once. Composition first builds a result with a Simulate method and then commits it by removing
 * the materials. The accumulated-exp helpers fold a monster's or room's levels back into the total
 * exp that composition hands on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CC;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class GC : MonoBehaviour {

    /// <summary>
    /// Picks one source per quest type: a log counter, a value-store double, or a rebirth level.
    /// Quest types with no case leave the result at 0. Every result passes the clamp at the end, so
    /// it is never negative.
    /// </summary>
    public static double GetQuestStatus(QuestData dataQuest) {
        double fStatus = 0.0;
        switch (dataQuest.eType) {
            case QuestType.eSurvivalDays: {
                // Scans every difficulty from 0 to 40 and keeps the highest day count. LogKey must
                // define each name eDaysMaxDiff0 to eDaysMaxDiff40, because Enum.Parse throws
                // ArgumentException for a name the enum lacks.
                for (int j = 0; j <= (40); j++) {
                    LogKey keyLog = (LogKey) Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + j);
                    if (fStatus < GetLog(keyLog))
                        fStatus = GetLog(keyLog);
                }
            }
                break;

            // Each DiffN case starts its scan at N, so only runs at difficulty N or above count.
            // With eDaysMaxDiff3 = 12 and eDaysMaxDiff7 = 20, Diff1 gives 20, Diff5 gives 20 and
            // Diff8 gives 0.
            case QuestType.eSurvivalDaysDiff1: {
                for (int j = 1; j <= (40); j++) {
                    LogKey keyLog = (LogKey) Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + j);
                    if (fStatus < GetLog(keyLog))
                        fStatus = GetLog(keyLog);
                }
            }
                break;

            case QuestType.eSurvivalDaysDiff2: {
                for (int j = 2; j <= (40); j++) {
                    LogKey keyLog = (LogKey) Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + j);
                    if (fStatus < GetLog(keyLog))
                        fStatus = GetLog(keyLog);
                }
            }
                break;

            case QuestType.eSurvivalDaysDiff3: {
                for (int j = 3; j <= (40); j++) {
                    LogKey keyLog = (LogKey) Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + j);
                    if (fStatus < GetLog(keyLog))
                        fStatus = GetLog(keyLog);
                }
            }
                break;

            case QuestType.eSurvivalDaysDiff4: {
                for (int j = 4; j <= (40); j++) {
                    LogKey keyLog = (LogKey) Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + j);
                    if (fStatus < GetLog(keyLog))
                        fStatus = GetLog(keyLog);
                }
            }
                break;

            case QuestType.eSurvivalDaysDiff5: {
                for (int j = 5; j <= (40); j++) {
                    LogKey keyLog = (LogKey) Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + j);
                    if (fStatus < GetLog(keyLog))
                        fStatus = GetLog(keyLog);
                }
            }
                break;

            case QuestType.eSurvivalDaysDiff6: {
                for (int j = 6; j <= (40); j++) {
                    LogKey keyLog = (LogKey) Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + j);
                    if (fStatus < GetLog(keyLog))
                        fStatus = GetLog(keyLog);
                }
            }
                break;

            case QuestType.eSurvivalDaysDiff7: {
                for (int j = 7; j <= (40); j++) {
                    LogKey keyLog = (LogKey) Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + j);
                    if (fStatus < GetLog(keyLog))
                        fStatus = GetLog(keyLog);
                }
            }
                break;

            case QuestType.eSurvivalDaysDiff8: {
                for (int j = 8; j <= (40); j++) {
                    LogKey keyLog = (LogKey) Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + j);
                    if (fStatus < GetLog(keyLog))
                        fStatus = GetLog(keyLog);
                }
            }
                break;

            case QuestType.eSurvivalDaysDiff9: {
                for (int j = 9; j <= (40); j++) {
                    LogKey keyLog = (LogKey) Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + j);
                    if (fStatus < GetLog(keyLog))
                        fStatus = GetLog(keyLog);
                }
            }
                break;

            case QuestType.eSurvivalDaysDiff10: {
                for (int j = 10; j <= (40); j++) {
                    LogKey keyLog = (LogKey) Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + j);
                    if (fStatus < GetLog(keyLog))
                        fStatus = GetLog(keyLog);
                }
            }
                break;

            // The rebirth quests report the stored rebirth level plus one, so a level of 0 counts
            // as 1 and a level of 2 counts as 3.
            case QuestType.eLilithRebirthLv:
                fStatus = GetMWRebirthData(MawangKey.eMWTest).nRebirthLv + 1;
                break;

            case QuestType.eElizabethRebirthLv:
                fStatus = GetMWRebirthData(MawangKey.eMWTest2).nRebirthLv + 1;
                break;

            case QuestType.eRebeccaRebirthLv:
                fStatus = GetMWRebirthData(MawangKey.eMWTest3).nRebirthLv + 1;
                break;
            case QuestType.eEmmaRebirthLv:
                fStatus = GetMWRebirthData(MawangKey.eMWTest4).nRebirthLv + 1;
                break;

            case QuestType.eTaniaRebirthLv:
                fStatus = GetMWRebirthData(MawangKey.eMWTest5).nRebirthLv + 1;
                break;

            case QuestType.eFloriaRebirthLv:
                fStatus = GetMWRebirthData(MawangKey.eMWTest6).nRebirthLv + 1;
                break;
            case QuestType.eMaryElleRebirthLv:
                fStatus = GetMWRebirthData(MawangKey.eMWTest7).nRebirthLv + 1;
                break;
            // These day-count quests read their counter directly, with no scan over difficulties.
            case QuestType.eNoCultureSurvival:
                fStatus = GetLog(LogKey.eNoCultureDays);
                break;

            case QuestType.eNoDearlerSurvival:
                fStatus = GetLog(LogKey.eNoDealerDays);
                break;

            case QuestType.eNoSpecialModiRoomSurvival:
                fStatus = GetLog(LogKey.eNoSpecialModiRoomDays);
                break;

            case QuestType.eNoMWUpgradeSurvival:
                fStatus = GetLog(LogKey.eNoMWComposeDays);
                break;

            case QuestType.eNoBuildFunctionSurvival:
                fStatus = GetLog(LogKey.eNoBuildFunctionDays);
                break;

            case QuestType.eSpecialModiMonsterOneGame:
                fStatus = GetLog(LogKey.eSpecialModiMonOneGame);
                break;

            case QuestType.eSpecialModiRoomOneGame:
                fStatus = GetLog(LogKey.eSpecialModiRoomOneGame);
                break;

            // Like the rebirth quests, this adds one to the stored maximum, so a stored 4 reports
            // 5.
            case QuestType.eMWLv:
                fStatus = GetLog(LogKey.eMWLvMax) + 1;
                break;

            case QuestType.eMonsterBatch:
                fStatus = GetLog(LogKey.eBatchMonsterCnt);
                break;

            case QuestType.eBuildTrap:
                fStatus = GetLog(LogKey.eBuildTrapCnt);
                break;

            // Reads the double value store instead of the integer log, so it can exceed the int
            // range that GetLog returns.
            case QuestType.eOneMonsterAccRage:
                fStatus = GetDouble(ValueKey.eMonsterRage);
                break;

            // Diff11 to Diff20 repeat the same scan with a higher start, still ending at 40.
            case QuestType.eSurvivalDaysDiff11: {
                for (int j = 11; j <= (40); j++) {
                    LogKey keyLog = (LogKey) Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + j);
                    if (fStatus < GetLog(keyLog))
                        fStatus = GetLog(keyLog);
                }
            }
                break;

            case QuestType.eSurvivalDaysDiff12: {
                for (int j = 12; j <= (40); j++) {
                    LogKey keyLog = (LogKey) Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + j);
                    if (fStatus < GetLog(keyLog))
                        fStatus = GetLog(keyLog);
                }
            }
                break;

            case QuestType.eSurvivalDaysDiff13: {
                for (int j = 13; j <= (40); j++) {
                    LogKey keyLog = (LogKey) Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + j);
                    if (fStatus < GetLog(keyLog))
                        fStatus = GetLog(keyLog);
                }
            }
                break;

            case QuestType.eSurvivalDaysDiff14: {
                for (int j = 14; j <= (40); j++) {
                    LogKey keyLog = (LogKey) Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + j);
                    if (fStatus < GetLog(keyLog))
                        fStatus = GetLog(keyLog);
                }
            }
                break;

            case QuestType.eSurvivalDaysDiff15: {
                for (int j = 15; j <= (40); j++) {
                    LogKey keyLog = (LogKey) Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + j);
                    if (fStatus < GetLog(keyLog))
                        fStatus = GetLog(keyLog);
                }
            }
                break;

            case QuestType.eSurvivalDaysDiff16: {
                for (int j = 16; j <= (40); j++) {
                    LogKey keyLog = (LogKey) Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + j);
                    if (fStatus < GetLog(keyLog))
                        fStatus = GetLog(keyLog);
                }
            }
                break;

            case QuestType.eSurvivalDaysDiff17: {
                for (int j = 17; j <= (40); j++) {
                    LogKey keyLog = (LogKey) Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + j);
                    if (fStatus < GetLog(keyLog))
                        fStatus = GetLog(keyLog);
                }
            }
                break;

            case QuestType.eSurvivalDaysDiff18: {
                for (int j = 18; j <= (40); j++) {
                    LogKey keyLog = (LogKey) Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + j);
                    if (fStatus < GetLog(keyLog))
                        fStatus = GetLog(keyLog);
                }
            }
                break;

            case QuestType.eSurvivalDaysDiff19: {
                for (int j = 19; j <= (40); j++) {
                    LogKey keyLog = (LogKey) Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + j);
                    if (fStatus < GetLog(keyLog))
                        fStatus = GetLog(keyLog);
                }
            }
                break;

            case QuestType.eSurvivalDaysDiff20: {
                for (int j = 20; j <= (40); j++) {
                    LogKey keyLog = (LogKey) Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + j);
                    if (fStatus < GetLog(keyLog))
                        fStatus = GetLog(keyLog);
                }
            }
                break;

            case QuestType.eSurvivalNoRest:
                fStatus = GetLog(LogKey.eNoRestDays);
                break;


            case QuestType.eSurvivalNoTrap:
                fStatus = GetLog(LogKey.eNoTrapDays);
                break;

            // The quest suffix and the log key are offset by one: LeastGradeMonster2 reads
            // eBatchMonster1, and LeastGradeMonster5 reads eBatchMonster4.
            case QuestType.eSurvivalLeastGradeMonster2:
                fStatus = GetLog(LogKey.eBatchMonster1);
                break;

            case QuestType.eSurvivalLeastGradeMonster3:
                fStatus = GetLog(LogKey.eBatchMonster2);
                break;

            case QuestType.eSurvivalLeastGradeMonster4:
                fStatus = GetLog(LogKey.eBatchMonster3);
                break;

            case QuestType.eSurvivalLeastGradeMonster5:
                fStatus = GetLog(LogKey.eBatchMonster4);
                break;


            case QuestType.eSurvivalNoEvent:
                fStatus = GetLog(LogKey.eNoEventDays);
                break;
            // This also reads the double store, not the integer log.
            case QuestType.eHighestDamage:
                fStatus = GetDouble(ValueKey.eOneAtkDamage);
                break;
            case QuestType.eSurvivalNoSpecial:
                fStatus = GetLog(LogKey.eNoSpecialBattleDays);
                break;

            case QuestType.eSurvivalNoMonster:
                fStatus = GetLog(LogKey.eNoMonsterAddBatchDays);
                break;

            case QuestType.eMaxGold:
                fStatus = GetLog(LogKey.eMaxGold);
                break;

            // The quest's progress is whatever is logged under eNoMWRoomEnter.
            case QuestType.ePerfectGame: {
                fStatus = GetLog(LogKey.eNoMWRoomEnter);
            }
                break;

            case QuestType.eMaxDebuffCount:
                fStatus = GetLog(LogKey.eMaxHeroDebuff);
                break;
        }

        // Log values can go negative through AddLog with a negative amount, and this clamp reports
        // them as 0.
        fStatus = fStatus < 0 ? 0 : fStatus;
        return fStatus;
    }

    /// <summary>
    /// Writes into `current.dictLog`, replacing any earlier value, so the counters belong to
    /// whichever object `current` refers to.
    /// </summary>
    public static void SetLog(LogKey eKey, int nVal) {
        if (current.dictLog.ContainsKey(eKey))
            current.dictLog[eKey] = nVal;
        else
            current.dictLog.Add(eKey, nVal);
    }

    /// <summary>
    /// Adds to the current value, with a missing key counting as 0. AddLog(k) on a new key stores
    /// 1, and a later AddLog(k, -3) stores -2. Returning early on zero means no entry is created
    /// for a key that was never set.
    /// </summary>
    public static void AddLog(LogKey eKey, int nValue = 1) {
        if (nValue == 0) return;
        SetLog(eKey, GetLog(eKey) + nValue);
    }

    /// <summary>
    /// `obj` must box exactly the type each case unboxes: RoomKey, RelicKey, EventKey, SkillKey, or
    /// short for units, equipment, heroes and prisoners. Any other boxed type throws
    /// InvalidCastException. ItemType values with no case are ignored.
    /// </summary>
    public static void AddItemLog(ItemType eType, object obj) {
        switch (eType) {
            case ItemType.eRoom: {
                RoomKey eID = (RoomKey) obj;
                // The list is created on first use, so a fresh state can start with it null.
                if (current.listLogRoom == null)
                    current.listLogRoom = new List<RoomKey>();

                // The Contains check makes the list act as a set, so the first sighting is kept
                // and repeats are ignored. The check is a linear scan.
                if (!current.listLogRoom.Contains(eID))
                    current.listLogRoom.Add(eID);
                break;
            }

            case ItemType.eRelic: {
                RelicKey eID = (RelicKey) obj;
                if (current.listLogRelic == null)
                    current.listLogRelic = new List<RelicKey>();

                if (!current.listLogRelic.Contains(eID))
                    current.listLogRelic.Add(eID);
                break;
            }

            case ItemType.eUnit: {
                short eID = (short) obj;
                if (current.listLogUnit == null)
                    current.listLogUnit = new List<short>();

                if (!current.listLogUnit.Contains(eID))
                    current.listLogUnit.Add(eID);
                break;
            }

            case ItemType.eEquipment: {
                short eID = (short) obj;
                if (current.listLogEquipment == null)
                    current.listLogEquipment = new List<short>();

                if (!current.listLogEquipment.Contains(eID))
                    current.listLogEquipment.Add(eID);
                break;
            }

            case ItemType.eHero: {
                short eID = (short) obj;
                if (current.listLogHero == null)
                    current.listLogHero = new List<short>();

                if (!current.listLogHero.Contains(eID))
                    current.listLogHero.Add(eID);
                break;
            }

            case ItemType.ePrisoner: {
                short eID = (short) obj;
                if (current.listLogPrisoner == null)
                    current.listLogPrisoner = new List<short>();

                if (!current.listLogPrisoner.Contains(eID))
                    current.listLogPrisoner.Add(eID);
                break;
            }

            case ItemType.eEvent: {
                EventKey eID = (EventKey) obj;

                // Unlike the cases above, the event and skill cases do not create their list, so
                // `current.listLogEvent` and `current.listLogSkill` must already exist when these
                // cases run.
                if (!current.listLogEvent.Contains(eID))
                    current.listLogEvent.Add(eID);
                break;
            }

            case ItemType.eSkill: {
                SkillKey eID = (SkillKey) obj;

                if (!current.listLogSkill.Contains(eID))
                    current.listLogSkill.Add(eID);
                break;
            }
        }
    }

    /// <summary>
    /// A missing key and a stored zero both return 0, so callers cannot tell them apart.
    /// </summary>
    public static int GetLog(LogKey eKey) {
        if (current.dictLog.ContainsKey(eKey))
            return current.dictLog[eKey];

        return 0;
    }


    /// <summary>
    /// The maximum is stored as a float and exposed rounded. Mathf.RoundToInt sends halves to the
    /// even integer, so 10.5 gives 10 and 11.5 gives 12.
    /// </summary>
    public static int nMaxMana {
        get { return Mathf.RoundToInt(current.fMaxMana); }
        set {
            current.fMaxMana = value;
            // Assigning fMana to itself runs its clamping setter against the new maximum. If mana
            // is 80 and the maximum is set to 50, mana becomes 50.
            fMana = fMana; // Set Mana End
        }
    }

    public static float fMana {
        get { return current.fMana; }
        set {
            // The clamp uses the rounded maximum, so with `fMaxMana` at 49.6 mana can reach 50.
            current.fMana = Mathf.Clamp(value, 0, nMaxMana);
            // Sets a flag on the defence page only while that page exists, so the setter also
            // works with no page open.
            if (pageDefence.obj != null)
                pageDefence.obj.bManaChanged = true;
        }
    }

    /// <summary>
    /// Replaces every buff's `strReplace` token with that buff's localized name in orange. Tokens
    /// are applied in the order the dictionary enumerates its values, so if one token appears
    /// inside another, that order decides the output.
    /// </summary>
    public static string GetBuffDesc(BuffKey eID) {
        BuffData dataNow = BData.GetBuff(eID);

        string strDesc = dataNow.strDesc;
        var list = new List<BuffData>(BData.dictBuff.Values);
        for (int i = 0; i < list.Count; ++i) {
            strDesc = strDesc.Replace(list[i].strReplace, "<color='orange'>" + BData.GetStrings(list[i].strName) + "</color>");
        }

        return strDesc;
    }

    /// <summary>
    /// Builds the text in stages: an optional orange header with the power name, the raw
    /// description, buff-name tokens, numeric value tokens, and finally per-buff value tokens.
    /// `fAtk` only affects the [DMG] and [VATK] figures.
    /// </summary>
    public static string GetPowerDesc(PowerKey eID, double fAtk = 10.0, bool bContainName = true) {
        PowerData dataNow = BData.GetPower(eID);

        string strDesc = string.Empty;

        double powerDmg = GetPowerDmg(eID, fAtk);

        if (bContainName) {
            strDesc += "<color='orange'>" + BData.GetStrings("UI0124") + " : " + dataNow.strName + "</color> ~ ";
        }

        strDesc += dataNow.strDesc;

        var list = new List<BuffData>(BData.dictBuff.Values);
        for (int i = 0; i < list.Count; ++i) {
            strDesc = strDesc.Replace(list[i].strReplace, "<color='orange'>" + BData.GetStrings(list[i].strName) + "</color>");
        }

        // N0 formats with group separators and no decimals, and P0 multiplies by 100 and adds a
        // percent sign, so 0.25 shows as 25 percent. For [VATK] with fValueAtk 1.5 and fAtk 10,
        // the text is "15(=1.5" followed by the UI0094 string and ")". [V2LV] and [V3LV] insert
        // the raw value into the UI0266 string's own [V1] slot.
        strDesc = strDesc.Replace("[V1]", dataNow.fValue01.ToString("N0"))
            .Replace("[V1P]", dataNow.fValue01.ToString("P0"))
            .Replace("[DMG]", powerDmg.ToString("N0"))
            .Replace("[VATK]", ((dataNow.fValueAtk * fAtk).ToString("N0") + "(=" + dataNow.fValueAtk.ToString("N1") + BData.GetStrings("UI0094") + ")"))
            .Replace("[V2]", dataNow.fValue02.ToString("N0"))
            .Replace("[V2LV]", BData.GetStrings("UI0266").Replace("[V1]", dataNow.fValue02.ToString()))
            .Replace("[V2P]", dataNow.fValue02.ToString("P0"))
            .Replace("[V3]", dataNow.fValue03.ToString("N0"))
            .Replace("[V3P]", dataNow.fValue03.ToString("P0"))
            .Replace("[V3LV]", BData.GetStrings("UI0266").Replace("[V1]", dataNow.fValue03.ToString()));
        
        // Index 0 maps to [BV], index 1 to [BV2], and index 2 to [BV3]. `arrBuffValue` needs at
        // least as many entries as `arrBuffKey`.
        for (int i = 0; i < dataNow.arrBuffKey.Length; i++) {
            strDesc = strDesc.Replace("[BV" + (i == 0 ? String.Empty : (i + 1).ToString()) + "]", dataNow.arrBuffValue[i].ToString("N0"));
        }

        return strDesc;
    }


    /// <summary>
    /// Starts from the table cost and, for seven powers, subtracts the matching relic's value when
    /// that relic is held. It then adds `nPowerCostInc` and subtracts `nPowerCostRed` only if the
    /// running cost is still above 1. Example: base 5 with a relic value of 2 gives 3, +1 gives 4,
    /// and a reduction of 2 gives 2. A running cost of 1 skips the reduction entirely.
    /// </summary>
    public static int GetPowerCost(PowerKey eID) {
        PowerData dataNow = BData.GetPower(eID);

        int cost = dataNow.nCost;

        switch (eID) {
            case PowerKey.eCharm:
                if (CheckRelic(RelicKey.eAdorCostReduce))
                    cost -= GetRelicValue01ToInt(RelicKey.eAdorCostReduce);
                break;

            case PowerKey.eLove:
                if (CheckRelic(RelicKey.eDarkHealCostReduce))
                    cost -= GetRelicValue01ToInt(RelicKey.eDarkHealCostReduce);
                break;

            case PowerKey.eBatswarm:
                if (CheckRelic(RelicKey.eBatSwarmCostReduce))
                    cost -= GetRelicValue01ToInt(RelicKey.eBatSwarmCostReduce);
                break;

            case PowerKey.eBloodlord:
                if (CheckRelic(RelicKey.eBloodLordCostReduce))
                    cost -= GetRelicValue01ToInt(RelicKey.eBloodLordCostReduce);
                break;

            case PowerKey.eInfect:
                if (CheckRelic(RelicKey.eInfectedBlood))
                    cost -= GetRelicValue01ToInt(RelicKey.eInfectedBlood);
                break;

            case PowerKey.eSnakeTrap:
                if (CheckRelic(RelicKey.eSnakeBracelet))
                    cost -= GetRelicValue01ToInt(RelicKey.eSnakeBracelet);
                break;

            case PowerKey.eGaze:
                if (CheckRelic(RelicKey.eObsidianFang))
                    cost -= GetRelicValue01ToInt(RelicKey.eObsidianFang);
                break;
        }

        cost += nPowerCostInc;

        if (cost > 1) cost -= nPowerCostRed;

        return cost;
    }

    public static int nRelicCount {
        get {
            // Copies the keys into a list so the exclusion below does not change
            // `current.dictRelic`.
            List<RelicKey> listKeys = new List<RelicKey>(current.dictRelic.Keys);

            // eDragonHunterMark never counts toward the total. Every other key counts only if
            // CheckRelic accepts it.
            if (listKeys.Contains(RelicKey.eDragonHunterMark)) {
                listKeys.Remove(RelicKey.eDragonHunterMark);
            }

            int cnt = 0;
            for (int i = 0; i < listKeys.Count; i++) {
                if (CheckRelic(listKeys[i])) {
                    cnt++;
                }
            }

            return cnt;
        }
    }

    /// <summary>
    /// Damage is the flat part plus the power's scale times the attack. With fDmg 20, scale 1.5 and
    /// attack 10, the result is 35.
    /// </summary>
    public static double GetPowerDmg(PowerKey eID, double fAtk) {
        return BData.GetPower(eID).fDmg + BData.GetPower(eID).fAtk * fAtk;
    }


    /// <summary>
    /// `dataStan` is the monster that stays. It must have the same uID as one of the first two
    /// materials, and the other material supplies exp and at most one skill. Skills that appear in
    /// the material's unit start list are skipped. The absent-skill filter is applied only to the
    /// material that is not `dataStan`, and that check compares references, while the choice of the
    /// other material below compares uID.
    /// </summary>
    public static PlayerMonsterData UnitNewCompose(PlayerMonsterData dataStan, List<PlayerMonsterData> listMaterial) {
        PlayerMonsterData dataMaterial01 = listMaterial[0];
        PlayerMonsterData dataMaterial02 = listMaterial[1];
        long nAddExp = 0L;
        UnitData dataMon01 = BData.GetUnit(dataMaterial01.sID);
        UnitData dataMon02 = BData.GetUnit(dataMaterial02.sID);
        List<SkillKey> listSkill01 = new List<SkillKey>();
        List<SkillKey> listSkill02 = new List<SkillKey>();

        for (int i = 0; i < dataMaterial01.listSkill.Count; i++) {
            SkillKey key = dataMaterial01.listSkill[i];
            if (dataMon01.listStartSkill.Contains(key)) // 해금 스킬이 아니면?
                continue;
            if (dataStan != dataMaterial01) {
                if (listAbsentSkill.Contains(key))
                    continue;
            }

            listSkill01.Add(key);
        }

        for (int i = 0; i < dataMaterial02.listSkill.Count; i++) {
            SkillKey key = dataMaterial02.listSkill[i];
            if (dataMon02.listStartSkill.Contains(key)) // 해금 스킬이 아니면?
                continue;
            if (dataStan != dataMaterial02) {
                if (listAbsentSkill.Contains(key))
                    continue;
            }

            listSkill02.Add(key);
        }

        PlayerMonsterData dataMaterial = null;
        if (dataMaterial01.uID == dataStan.uID)
            dataMaterial = dataMaterial02;
        else dataMaterial = dataMaterial01;
        // The seed is set before the only GetRandom call in this method, so the skill pick below
        // draws from this seeded state.
        SetRandomSeed(RandomKey.eComposeUnit, (int) dataStan.uID);
        // Exp gained is the other material's accumulated exp times `fUnitComposeExp`. With 1000
        // exp and a factor of 0.5, the kept monster gains 500.
        nAddExp = (long) (GetAccuMonExp(dataMaterial) * fUnitComposeExp);

        // Changes are made on the object returned by `dataStan.copy`, and that object is what the
        // method returns.
        PlayerMonsterData data = dataStan.copy;
        data.nNewExp += nAddExp;

        AutoLevelUpMonster(data, true);

        // A skill is inherited only while the monster has fewer than 5. The pool is the other
        // material's filtered skills minus those the result already has, and one of them is picked
        // at random.
        if (data.listSkill.Count < 5) {
            // If neither material has the result's uID, this list is null, which is why `dataStan`
            // must be one of the materials.
            List<SkillKey> listNotDup = dataMaterial01.uID == data.uID ? listSkill02
                : dataMaterial02.uID == data.uID ? listSkill01
                : null;

            for (int i = 0; i < data.listSkill.Count; i++) {
                listNotDup.Remove(data.listSkill[i]);
            }

            if (listNotDup.Count > 0)
                data.listSkill.Add(listNotDup[(GetRandom(0, listNotDup.Count))]);
        }

        return data;
    }

    /// <summary>
    /// Builds a new monster from two materials without changing either. It sets no random seed
    /// itself, so the result depends on the random state at the time of the call.
    /// </summary>
    public static PlayerMonsterData SimulateUnitCompose(List<PlayerMonsterData> listMaterial) {
        PlayerMonsterData dataMaterial01 = listMaterial[0];
        PlayerMonsterData dataMaterial02 = listMaterial[1];
        short nMonID = 0;
        int nGrade = 0;
        List<SkillKey> listSkill = new List<SkillKey>();
        long nAddExp = 0L;
        UnitData dataMon01 = BData.GetUnit(dataMaterial01.sID);
        UnitData dataMon02 = BData.GetUnit(dataMaterial02.sID);
        List<SkillKey> listSkill01 = new List<SkillKey>();
        List<SkillKey> listSkill02 = new List<SkillKey>();

        for (int i = 0; i < dataMaterial01.listSkill.Count; i++) {
            SkillKey key = dataMaterial01.listSkill[i];
            if (dataMon01.listStartSkill.Contains(key)) // 해금 스킬이 아니면?
                continue;
            if (listAbsentSkill.Contains(key))
                continue;
            listSkill01.Add(key);
        }

        for (int i = 0; i < dataMaterial02.listSkill.Count; i++) {
            SkillKey key = dataMaterial02.listSkill[i];
            if (dataMon02.listStartSkill.Contains(key)) // 해금 스킬이 아니면?
                continue;
            if (listAbsentSkill.Contains(key))
                continue;
            listSkill02.Add(key);
        }

        int nMinGrade = Mathf.Min(dataMaterial01.byGrade, dataMaterial02.byGrade);
        int nMaxGrade = Mathf.Max(dataMaterial01.byGrade, dataMaterial02.byGrade);
        // The grade range starts at the higher of (max grade) and (min grade + 2), ends at max +
        // 3, and the result is capped at 4. For grades 1 and 2 the range is 3 to 5, and a roll of
        // 5 becomes 4.
        nGrade = Mathf.Min(4, GetRandom(Mathf.Max(nMaxGrade, nMinGrade + 2), nMaxGrade + 3));
        List<UnitData> listUnit = BData.GetMonsterByGrade(0, (byte) nGrade);
        // If no monster exists at the rolled grade, the pool falls back to grade 4.
        if (listUnit.Count == 0) listUnit = BData.GetMonsterByGrade(0, 4);
        UnitData dataMon = listUnit[GetRandom(0, listUnit.Count)];
        nMonID = dataMon.sID;
        // The new monster keeps its own start skills and inherits up to two more: one random skill
        // from the first material, then one from the second material that is not already in the
        // list.
        listSkill.AddRange(dataMon.listStartSkill);

        if (listSkill01.Count > 0)
            listSkill.Add(listSkill01[(GetRandom(0, listSkill01.Count))]);

        // Removing everything already chosen keeps the second pick from duplicating a skill that
        // is already present.
        for (int i = 0; i < listSkill.Count; i++) {
            listSkill02.Remove(listSkill[i]);
        }

        if (listSkill02.Count > 0)
            listSkill.Add(listSkill02[(GetRandom(0, listSkill02.Count))]);
        // Both materials' accumulated exp is scaled, then 50 per `nRefDay` is added. For 1000 +
        // 600 exp at a factor of 0.5 with `nRefDay` 3, the result is 800 + 150 = 950.
        nAddExp = (long) ((GetAccuMonExp(dataMaterial01) + GetAccuMonExp(dataMaterial02)) * fUnitComposeExp);
        nAddExp += nRefDay * 50;
        PlayerMonsterData data = GetNewPlayerMonsterData(nMonID, 0, nGrade, listSkill, nAddExp);

        return data;
    }

    /// <summary>
    /// Validates the materials, then creates the composed monster before removing the two
    /// materials, so they are still available for the result display. It records the new uID, sets
    /// the finish flag, saves only when the current task card is eDealer, and empties the caller's
    /// list.
    /// </summary>
    public static void UnitCompose(List<PlayerMonsterData> listUnits) {
        if (!CheckComposeMaterial(listUnits)) {
            UIMgr.SetMsg(BData.GetStrings("ui_warn_bad_access"), true, false);
            return;
        }

        if (pageDefence.obj != null) {
            pageDefence.obj.goMonsterComposeSelect.SetActive(false);
        }

        PlayerMonsterData dataMaterial01 = listUnits[0];
        PlayerMonsterData dataMaterial02 = listUnits[1];
        PlayerMonsterData dataNew = null;
        // Runs the simulation again here, so the committed result comes from the random state at
        // this call. The stored monster is then fetched back through its new uID.
        long uID = CreateNewPlayerMonster(SimulateUnitCompose(new List<PlayerMonsterData> {dataMaterial01, dataMaterial02}), false).uID;
        dataNew = GetPlayerMonster(uID);

        RemovePlayerMonster(dataMaterial01.uID, false, false);
        RemovePlayerMonster(dataMaterial02.uID, false, false);
        AddLong(ValueKey.eMonsterCompose, 1);
        current.listMonCompose.Add(uID);

        pageDefence.obj.ShowCombineMonsters(new PlayerMonsterData[] {dataMaterial01, dataMaterial02}, dataNew);
        pageDefence.obj.SetMessageBox(ItemType.eUnit, BData.GetUnit(dataNew.sID).strName, "change");

        current.bFinishMonsterCompose = true;

        if (GetTaskCard(nNowTaskTreeX, nNowTaskTreeY) == TaskKey.eDealer) {
            SaveManager.PlayerDataSave();
        }

        listUnits.Clear();
    }


    /// <summary>
    /// Folds one material into a new object built from `current.dataMW`. The stored MW is left
    /// alone until MWCompose assigns the result. A null material returns null. Exp gained is the
    /// material's accumulated exp times `fMWComposeExp`.
    /// </summary>
    public static PlayerMonsterData SimulateMWCompose(PlayerMonsterData dataMaterial) {
        if (dataMaterial == null) return null;
        PlayerMonsterData dataNew = current.dataMW.copy;
        UnitData dataMon01 = BData.GetUnit(dataMaterial.sID);
        long nAddExp = (long) (GetAccuMonExp(dataMaterial) * fMWComposeExp);
        dataNew.nNewExp += nAddExp;
        AutoLevelUpMonster(dataNew, false);
        // While the MW has fewer than 5 skills, the candidates are the material's skills minus its
        // unit start skills, skills the MW already has, repeats, and absent skills. One candidate
        // is then chosen after seeding from the material's uID.
        if (dataNew.listSkill.Count < 5) {
            List<SkillKey> listNotDup = new List<SkillKey>();
            for (int i = 0; i < dataMaterial.listSkill.Count; i++) {
                if (dataMon01.listStartSkill.Contains(dataMaterial.listSkill[i]))
                    continue;
                if (dataNew.listSkill.Contains(dataMaterial.listSkill[i]))
                    continue;
                if (listNotDup.Contains(dataMaterial.listSkill[i]))
                    continue;
                if (listAbsentSkill.Contains(dataMaterial.listSkill[i]))
                    continue;
                listNotDup.Add(dataMaterial.listSkill[i]);
            }

            SetRandomSeed(RandomKey.eComposeMW, (int) dataMaterial.uID);
            if (listNotDup.Count > 0)
                dataNew.listSkill.Add(listNotDup[(GetRandom(0, listNotDup.Count))]);
        }

        return dataNew;
    }

    public static void MWCompose(List<PlayerMonsterData> listUnits) {
        if (pageDefence.obj != null) {
            pageDefence.obj.goMWComposeConfirm.SetActive(false);
        }

        PlayerMonsterData dataMaterial = listUnits[0];
        // Keeps a copy of the MW from before the merge, so the result display can show the MW
        // before and after.
        PlayerMonsterData dataOld = current.dataMW.copy;
        // Only `listUnits[0]` contributes exp and skills, but the loop below removes every listed
        // unit.
        current.dataMW = SimulateMWCompose(dataMaterial);

        // Each composition below `nMWComposeBonusCount` raises the bonus stat by 0.005 plus 0.001
        // per material grade, so a grade-3 material adds 0.008.
        if (GetInt(ValueKey.eMWBonusComposeCount) < nMWComposeBonusCount) {
            AddInt(ValueKey.eMWBonusComposeCount, 1);
            AddFloat(ValueKey.eMWComposeBonusStat, 0.005f + dataMaterial.byGrade * 0.001f);
        }

        for (int i = 0; i < listUnits.Count; i++) {
            RemovePlayerMonster(listUnits[i].uID, false, true);
        }

        current.listMWRein.Add(dataMaterial.uID);

        if (pageDefence.obj != null) {
            pageDefence.obj.ShowCombineMonsters(new PlayerMonsterData[] {dataMaterial, dataOld}, current.dataMW);
        }

        // Any MW composition fails the quest for surviving without MW upgrades.
        SetQuestFail(QuestType.eNoMWUpgradeSurvival);
        // Clears the caller's list so the same selection cannot be composed twice.
        listUnits.Clear();
    }


    /// <summary>
    /// Replaces the monster's whole equipment list with this one item. Stats and the top bar are
    /// refreshed only when the monster is the current MW by reference or its unit type is eMawang.
    /// The equipment ID is logged as a boxed short, which AddItemLog requires.
    /// </summary>
    public static PlayerMonsterData AddMonsterEquipment(PlayerMonsterData data, PlayerEquipmentData dataEquip) {
        bool v = data == current.dataMW || BData.GetUnit(data.sID).eUnitType == UnitType.eMawang;
        data.listNewEquipment.Clear();
        data.listNewEquipment.Add(dataEquip);
        if (v) {
            if (pageDefence.obj != null) {
                if (pageDefence.obj.MWUnit != null) {
                    pageDefence.obj.MWUnit.GetStat();
                    pageDefence.obj.MWUnit.RefreshStat();
                }
                pageDefence.obj.bRefreshTopbar = true;
            }
        }

        AddItemLog(ItemType.eEquipment, dataEquip.sID);

        return data;
    }

    /// <summary>
    /// Rebuilds total room exp: unspent exp, plus the exp needed for each level from 0 to `nLevel`
    /// - 1, plus 100 + 100 × (1 + grade), plus 500 if upgraded. With 30 unspent exp, needs of 50
    /// and 80 for levels 0 and 1, and grade 1, the total is 30 + 130 + 300 = 460, or 960 if
    /// upgraded.
    /// </summary>
    public static long GetAccuRoomExp(PlayerAreaData data) {
        if (data == null) return 0L;
        long baseExp = data.nNewExp;

        for (int i = 0; i < data.nLevel; i++) {
            baseExp += CalcNeedExpRoom(data.eRoomID, i);
        }

        long byGrade = BData.GetRoom(data.eRoomID).byGrade;
        baseExp += 100 + 100 * (1 + byGrade);

        if (data.bRoomUpgrade) {
            baseExp += 500;
        }

        return baseExp;
    }

    /// <summary>
    /// The monster version of the same sum, with the per-level cost taken from
    /// CalcNeedExpMonster(level, grade). A grade-0, level-0 monster with no spare exp is still
    /// worth 200, and composition scales these totals.
    /// </summary>
    public static long GetAccuMonExp(PlayerMonsterData data) {
        if (data == null) return 0L;
        long baseExp = data.nNewExp;
        for (int i = 0; i < data.nLevel; i++) {
            baseExp += CalcNeedExpMonster(i, data.byGrade);
        }

        long byGrade = data.byGrade;
        baseExp += 100 + 100 * (1 + byGrade);

        if (data.bUpgrade) {
            baseExp += 500;
        }

        return baseExp;
    }
}
