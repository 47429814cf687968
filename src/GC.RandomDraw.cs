/*
 * Random draws for the game's reward screens: relic offers (normal and boss), room and monster
 * picks, weighted monster grades and level-up choices, plus rebirth-store display names, the stat
 * bonus table kept in GC.current.dictMWStat, and quest progress ratios. Every random property
 * rebuilds its pools from BData on each read, so two reads of the same property give two
 * independent draws. The bunch properties build on listRandomRelic and listRandomBossRelic by
 * taking leading entries of a fresh draw. Shared inputs are GC.current (dictMWStat, listLevelUp),
 * the dungeon bound fields and nRefDay.
 */
using UnityEngine;
using System.Collections.Generic;
using CC;
using UnityEngine.EventSystems;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Linq;


public partial class GC : MonoBehaviour
{
    #region Game Data

    /// <summary>
    /// Builds the display name of a rebirth-store item by filling the placeholder token that
    /// matches its sub-category with the name of the referenced unit, room, relic, world, torture
    /// tool, equipment, skill or skin. Replace leaves the text as it is when the token is absent.
    /// </summary>
    public static string GetRebirthStoreName(ValueKey eKey)
    {
        RebirthStoreData data = BData.GetRebirthStore(eKey);
        string strName = string.Empty;
        if (data.eSubCategory == CC.RebirthStoreCategory.eUnlockUnit || data.eSubCategory == CC.RebirthStoreCategory.eUnlockMW)
        {
            // For unit and equipment unlocks fValue holds the ID as a number and is cast to short;
            // the other unlock kinds store an enum name in strValue instead.
            strName = data.strName.Replace("[UNIT_NAME]", BData.GetUnit((short)data.fValue).strName);
        }
        else if (data.eSubCategory == CC.RebirthStoreCategory.eUnlockRoom)
        {
            // Enum.Parse throws ArgumentException when strValue is not a RoomKey name, so the
            // store data must spell the key exactly; the same holds for the relic, world, event,
            // torture, skill and skin branches below.
            strName = data.strName.Replace("[ROOM_NAME]", BData.GetRoom((RoomKey)System.Enum.Parse(typeof(RoomKey), data.strValue)).strName);
        }
        else if (data.eSubCategory == CC.RebirthStoreCategory.eUnlockRelic)
        {
            strName = data.strName.Replace("[RELIC_NAME]", BData.GetRelic((RelicKey)System.Enum.Parse(typeof(RelicKey), data.strValue)).strName);
        }
        else if (data.eSubCategory == CC.RebirthStoreCategory.eUnlockWorld)
        {
            strName = data.strName.Replace("[WORLD_NAME]", BData.GetWorld((WorldKey)System.Enum.Parse(typeof(WorldKey), data.strValue)).strName);
        }
        else if (data.eSubCategory == CC.RebirthStoreCategory.eUnlockEvent)
        {
            // Event unlocks ignore strName entirely and show the event's own name.
            strName = BData.GetEvent((EventKey)System.Enum.Parse(typeof(EventKey), data.strValue)).strName;
        }
        else if (data.eSubCategory == CC.RebirthStoreCategory.eUnlockTorture)
        {
            strName = data.strName.Replace("[TORTURE_NAME]", BData.GetTortureToolData((TortureToolKey)System.Enum.Parse(typeof(TortureToolKey), data.strValue)).strName);
        }
        else if (data.eSubCategory == CC.RebirthStoreCategory.eDungeonExpand ||
                        data.eSubCategory == CC.RebirthStoreCategory.eFunction ||
                        data.eSubCategory == CC.RebirthStoreCategory.eWakeMW)
        {
            strName = data.strName;
            // Each bonus-experience key and each wake key is tied here to a fixed unit ID from
            // 1001 to 1009; keys not listed keep strName without substitution.
            switch (data.eKey)
            {
                case ValueKey.eMWBonusExp1001:
                case ValueKey.eLilithWake:
                    strName = strName.Replace("[UNIT_NAME]", BData.GetUnit((short)1001).strName);
                    break;
                case ValueKey.eMWBonusExp1002:
                case ValueKey.eElizabethWake:
                    strName = strName.Replace("[UNIT_NAME]", BData.GetUnit((short)1002).strName);
                    break;
                case ValueKey.eMWBonusExp1003:
                case ValueKey.eRebeccaWake:
                    strName = strName.Replace("[UNIT_NAME]", BData.GetUnit((short)1003).strName);
                    break;
                case ValueKey.eMWBonusExp1004:
                case ValueKey.eEmmaWake:
                    strName = strName.Replace("[UNIT_NAME]", BData.GetUnit((short)1004).strName);
                    break;
                case ValueKey.eMWBonusExp1005:
                case ValueKey.eTaniaWake:
                    strName = strName.Replace("[UNIT_NAME]", BData.GetUnit((short)1005).strName);
                    break;
                case ValueKey.eMWBonusExp1006:
                case ValueKey.eFloriaWake:
                    strName = strName.Replace("[UNIT_NAME]", BData.GetUnit((short)1006).strName);
                    break;
                case ValueKey.eMWBonusExp1007:
                case ValueKey.eMarielleWake:
                    strName = strName.Replace("[UNIT_NAME]", BData.GetUnit((short)1007).strName);
                    break;
                case ValueKey.eIreaWake:
                case ValueKey.eMWBonusExp1008:
                    strName = strName.Replace("[UNIT_NAME]", BData.GetUnit((short)1008).strName);
                    break;
                case ValueKey.eMWBonusExp1009:
                case ValueKey.eViperWake:
                    strName = strName.Replace("[UNIT_NAME]", BData.GetUnit((short)1009).strName);
                    break;
            }
            // Matches by the enum's name text, so any key whose name contains this prefix also
            // gets its torture tool name from strValue.
            if (data.eKey.ToString().Contains("eTortureBonus"))
            {
                strName = strName.Replace("[TORTURE_NAME]", BData.GetTortureToolData((TortureToolKey)System.Enum.Parse(typeof(TortureToolKey), data.strValue)).strName);
            }
        }
        else if (data.eSubCategory == CC.RebirthStoreCategory.eUnlockEquip)
        {
            strName = data.strName.Replace("[EQUIPMENT_NAME]", BData.GetEquipment((short)data.fValue).strName);
        }
        else if (data.eSubCategory == CC.RebirthStoreCategory.eUnlockSkill)
        {
            strName = data.strName.Replace("[SKILL_NAME]", BData.GetSkill((SkillKey)System.Enum.Parse(typeof(SkillKey), data.strValue)).strName);
        }
        else if (data.eSubCategory == CC.RebirthStoreCategory.eUnlockSkin)
        {
            strName = data.strName.Replace("[SKIN_NAME]", BData.GetUnitSkinData((UnitSkinKey)System.Enum.Parse(typeof(UnitSkinKey), data.strValue)).strName);
        }
        else if (data.eSubCategory == CC.RebirthStoreCategory.eUnlockUnitSkin)
        {
            // Unit skin names are built from the localized "ui_skin" string, a colon and the unit
            // name found through fValue.
            strName = data.strName.Replace("[SKIN_NAME]", BData.GetStrings("ui_skin") + ":" + BData.GetUnit((short)data.fValue).strName);
        }
        else
        {
            // Categories without a placeholder rule show strName unchanged.
            strName = data.strName;
        }
        return strName;
    }

    /// <summary>
    /// Grants one relic chosen at random from a fresh listRandomRelic draw; nothing happens when
    /// the draw is empty or yields eNone.
    /// </summary>
    public static void AddRandomRelic(bool bNextScene = true)
    {
        List<RelicKey> listRelic = listRandomRelic;
        if (listRelic.Count == 0) return;
        RelicKey eRelic = listRelic[GC.GetRandom(0, listRelic.Count)];
        if (eRelic != RelicKey.eNone)
            pageDefence.obj.GetRelic(eRelic, bNextScene);
    }


    /// <summary>
    /// Treasure reward: the first boss relic plus the first three normal relics, fewer when the
    /// draws run short.
    /// </summary>
    public static List<RelicKey> listRandomTreasureBunch
    {
        get
        {
            List<RelicKey> listRandom = new List<RelicKey>();

            List<RelicKey> listTreasueRelicBuffer = new List<RelicKey>();
            // Reading listRandomRelic performs a full new draw, so this buffer holds one draw of
            // up to five keys plus any repeat relics.
            listTreasueRelicBuffer.AddRange(listRandomRelic);
            listRandom.AddRange(listRandomBossRelic.Take(1));//보스 유물

            //랜덤으로 1개 + 일반 3개 총 4개 유물 보상을 준다.
            listRandom.AddRange(listTreasueRelicBuffer.Take(3));
            return listRandom;
        }
    }

    /// <summary>
    /// A coin flip picks the reward: either one boss relic and one normal relic, or three normal
    /// relics, fewer when the draws run short.
    /// </summary>
    public static List<RelicKey> listRandomRelicBunch
    {
        get
        {
            List<RelicKey> listRandom = new List<RelicKey>();
            // One normal-relic draw is read once into this local, so both branches take from the
            // same draw.
            List<RelicKey> listRandomRelicBuffer = listRandomRelic;
            // Roughly a 50% chance for the boss-plus-normal pair when GetRandom returns a uniform
            // value in [0, 1).
            if (GC.GetRandom(0f, 1f) < 0.5f)
            {
                listRandom.AddRange(listRandomBossRelic.Take(1));//보스 유물
                listRandom.AddRange(listRandomRelicBuffer.Take(1));
            }
            else
            {
                //랜덤으로 3개 유물 보상을 준다.
                listRandom.AddRange(listRandomRelicBuffer.Take(3));
            }

            return listRandom;
        }
    }

    /// <summary>
    /// Draws up to five distinct unlocked relics from grades 0 to 2, picking the grade for each
    /// slot with BData.GetRandomGrade and removing each chosen relic from its pool so it cannot
    /// come up twice in one draw.
    /// </summary>
    public static List<RelicKey> listRandomRelic
    {
        get
        {
            List<List<RelicData>> listUnlockRelic = new List<List<RelicData>>();
            listUnlockRelic.Add(new List<RelicData>());
            listUnlockRelic.Add(new List<RelicData>());
            listUnlockRelic.Add(new List<RelicData>());

            listUnlockRelic[0].AddRange(BData.GetUnlockRelicByGrade(0));
            listUnlockRelic[1].AddRange(BData.GetUnlockRelicByGrade(1));
            listUnlockRelic[2].AddRange(BData.GetUnlockRelicByGrade(2));

            byte byRandomGrade = 0;
            // Passed to GetRandomGrade as its bonus argument; the weighting itself is decided
            // there.
            int[] byBonus = new int[3] { 0, 1, 2 };

            RelicData rdataRandom = null;
            List<RelicKey> listRandom = new List<RelicKey>();
            for (int i = 0; i < 5; i++)
            {
                byRandomGrade = BData.GetRandomGrade(byBonus);
                // When the chosen grade has no relics left, the lowest grade that still has one is
                // used instead; for example a grade 2 pick with an empty grade 2 pool and a
                // non-empty grade 0 pool takes from grade 0. If all three pools are empty the slot
                // is skipped.
                if (listUnlockRelic[(int)byRandomGrade].Count <= 0) {
                    if (listUnlockRelic[0].Count > 0)
                        byRandomGrade = 0;
                    else if (listUnlockRelic[1].Count > 0)
                        byRandomGrade = 1;
                    else if (listUnlockRelic[2].Count > 0)
                        byRandomGrade = 2;
                    else
                        continue;
                }

                rdataRandom = listUnlockRelic[(int)byRandomGrade][GC.GetRandom(0, listUnlockRelic[(int)byRandomGrade].Count)];
				listRandom.Add(rdataRandom.eKey);
				listUnlockRelic[(int)byRandomGrade].Remove(rdataRandom);
            }

            // With fewer than three picks, entries from the repeat-relic list are appended so the
            // offer can still be filled.
            if (listRandom.Count < 3)
            {
                List<RelicKey> listRepeatRelic = new List<RelicKey>();
                listRepeatRelic.AddRange(BData.GetUnlockRepeatRelic());

                // The loop makes one pass per entry in the repeat list, choosing a random entry on
                // each pass while removing the first entry.
                while (0 < (listRepeatRelic.Count))
                {
                    listRandom.Add(listRepeatRelic[UnityEngine.Random.Range(0,listRepeatRelic.Count)]);
                    listRepeatRelic.RemoveAt(0);
                }
            }

            return listRandom;
        }
    }

    /// <summary>
    /// Draws up to three distinct boss (grade 3) relics, first dropping the dungeon-expansion
    /// relics whose direction is already at its limit.
    /// </summary>
    public static List<RelicKey> listRandomBossRelic
    {
        get
        {
            List<RelicData> listUnlockRelic = new List<RelicData>();
            List<RelicKey> listRandom = new List<RelicKey>();
            RelicData rdataRandom;

            listUnlockRelic.AddRange(BData.GetUnlockRelicByGrade(3));

            // Once the current maximum X reaches nMaxDungeonX, all three horizontal expansion
            // relics are withdrawn; the top and bottom checks below do the same for the Y bounds.
            if (GC.nMaxDungeonX <= GC.nNowMaxDungeonX)
            {
                if(listUnlockRelic.Contains(BData.GetRelic(RelicKey.eDungeonExpand)))
                    listUnlockRelic.Remove(BData.GetRelic(RelicKey.eDungeonExpand));
                if (listUnlockRelic.Contains(BData.GetRelic(RelicKey.eDungeonExpand2)))
                    listUnlockRelic.Remove(BData.GetRelic(RelicKey.eDungeonExpand2));
                if (listUnlockRelic.Contains(BData.GetRelic(RelicKey.eDungeonExpand3)))
                    listUnlockRelic.Remove(BData.GetRelic(RelicKey.eDungeonExpand3));
            }
            if (GC.nMaxDungeonY <= GC.nNowMaxDungeonY)
            {
                if(listUnlockRelic.Contains(BData.GetRelic(RelicKey.eDungeonExpandTop)))
                    listUnlockRelic.Remove(BData.GetRelic(RelicKey.eDungeonExpandTop));
            }
            if (GC.nMinDungeonY >= GC.nNowMinDungeonY)
            {
                if(listUnlockRelic.Contains(BData.GetRelic(RelicKey.eDungeonExpandBottom)))
                    listUnlockRelic.Remove(BData.GetRelic(RelicKey.eDungeonExpandBottom));
            }

            int nRandomRelicCount = 3;
            for (int i = 0; i < nRandomRelicCount; i++)
            {
                // While the player doesn't own eDungeonExpand and it is still in the pool, it
                // always takes the first slot, and its follow-up relics eDungeonExpand2 and
                // eDungeonExpand3 are removed so they can't appear in the same offer.
                if (i == 0 && !GC.CheckRelic(RelicKey.eDungeonExpand) && listUnlockRelic.Contains(BData.GetRelic(RelicKey.eDungeonExpand)))
                {
                    listRandom.Add(RelicKey.eDungeonExpand);
                    listUnlockRelic.Remove(BData.GetRelic(RelicKey.eDungeonExpand));
                    listUnlockRelic.Remove(BData.GetRelic(RelicKey.eDungeonExpand2));
                    listUnlockRelic.Remove(BData.GetRelic(RelicKey.eDungeonExpand3));
                }
                else if (listUnlockRelic.Count > 0)
                {
                    rdataRandom = listUnlockRelic[GC.GetRandom(0, listUnlockRelic.Count)];
                    listUnlockRelic.Remove(rdataRandom);
                    listRandom.Add(rdataRandom.eKey);
                }
            }

            // If no boss relic could be drawn at all, every repeat boss relic is added in random
            // order so the offer isn't empty.
            if (listRandom.Count < 1)
            {
                List<RelicKey> listRepeatRelic = BData.GetUnlockRepeatBossRelic();

                //전부 개방하고 뽑은경우 중복으로 뽑도록 한다.
                RelicKey ePopRelicKey = RelicKey.eNone;
                while (0 < listRepeatRelic.Count)
                {
                    // Random resolves to UnityEngine.Random here; its integer Range excludes the
                    // upper bound, so the index is always in range.
                    ePopRelicKey = listRepeatRelic[Random.Range(0, listRepeatRelic.Count)];
                    listRandom.Add(ePopRelicKey);
                    listRepeatRelic.Remove(ePopRelicKey);
                }
            }
            return listRandom;
        }
    }

    /// <summary>
    /// Picks one room key from a fresh listRandomRoom draw.
    /// </summary>
    public static RoomKey eRandomRoom
    {
        get
        {
            List<RoomKey> listRandom = listRandomRoom;
            return listRandom[GC.GetRandom(0, listRandom.Count)];
        }
    }

    /// <summary>
    /// Returns up to three tiers of distinct rooms: tier 0 covers grades 0 to 2 and draws three,
    /// tier 1 covers grades 3 to 5 and draws two, tier 2 covers grades 6 to 8 and draws one.
    /// </summary>
    public static Dictionary<int, List<RoomData>> listRandomBunchRoom
    {
        get
        {
            Dictionary<int, List<RoomData>> dict = new Dictionary<int, List<RoomData>>();
            List<RoomData> listBuffer = new List<RoomData>();
            int[] byGradeMin = new int[3] { 0, 3, 6 };
            int[] byGradeMax = new int[3] { 2, 5, 8 };
            int[] roomDrawCount = new int[3] { 3, 2, 1 };

            for (int key = 0; key < byGradeMax.Length; key++)
            {
                listBuffer.Clear();
                for (int i = byGradeMin[key]; i <= byGradeMax[key]; i++)
                {
                    listBuffer.AddRange(BData.GetRoomByGrade((byte)i, true, true, true, true));
                }

                // A tier with no rooms gets no key in the dictionary, so callers must not assume
                // keys 0, 1 and 2 all exist.
                if (listBuffer.Count == 0)
                    continue;

                // A new list per tier keeps each dictionary value separate from the buffer that is
                // cleared and reused; a tier with fewer rooms than its draw count, for example one
                // room for tier 1, just gets a shorter list.
                List<RoomData> tempList = new List<RoomData>();
                for (int i = 0; i < roomDrawCount[key]; i++)
                {
                    if (listBuffer.Count == 0)
                        break;

                    RoomData data = listBuffer[GC.GetRandom(0, listBuffer.Count)];
                    tempList.Add(data);
                    listBuffer.Remove(data);
                }

                dict.Add(key, tempList);
            }

            return dict;
        }
    }

    /// <summary>
    /// Same tiered scheme as listRandomBunchRoom for monsters: grades 0 to 4 draw three, grades 5
    /// to 7 draw two, grade 9 draws one; grade 8 falls in no tier.
    /// </summary>
    public static Dictionary<int, List<UnitData>> listRandomBunchMonster
    {
        get
        {
            int[] byGradeMin = new int[3] { 0, 5, 9 };
            int[] byGradeMax = new int[3] { 4, 7, 9 };
            int[] roomDrawCount = new int[3] { 3, 2, 1 };

            Dictionary<int, List<UnitData>> dict = new Dictionary<int, List<UnitData>>();
            List<UnitData> listBuffer = new List<UnitData>();

            for (int key = 0; key < byGradeMin.Length; key++)
            {
                listBuffer = BData.GetMonsterByGrade((byte)byGradeMin[key], (byte)byGradeMax[key], true, true);

                if (listBuffer.Count == 0)
                    continue;

                List<UnitData> tempList = new List<UnitData>();
                for (int i = 0; i < roomDrawCount[key]; i++)
                {
                    if (listBuffer.Count == 0)
                        break;

                    UnitData unitdata = listBuffer[GC.GetRandom(0, listBuffer.Count)];
                    tempList.Add(unitdata);
                    listBuffer.Remove(unitdata);
                }

                dict.Add(key, tempList);
            }

            return dict;
        }
    }

    /// <summary>
    /// Draws five distinct rooms from grades 0 to 2, letting BData.GetRandomRoomGrade choose the
    /// grade among those that still have rooms.
    /// </summary>
    public static List<RoomKey> listRandomRoom
    {
        get
        {
            List<List<RoomData>> listBuffer = new List<List<RoomData>>();
            listBuffer.Add(new List<RoomData>());
            listBuffer.Add(new List<RoomData>());
            listBuffer.Add(new List<RoomData>());

            List<RoomData> listData = null;
            listData = BData.GetRoomByGrade(0, false, false, false); 
            // Holds only the grades whose pool is non-empty; the draw loop keeps it in step with
            // the pools.
            List<int> listBufferKeys = new List<int>();

            if (listData.Count > 0)
            {
                listBuffer[0].AddRange(listData);
                listBufferKeys.Add(0);
            }
            listData = BData.GetRoomByGrade(1, false, false, false);
            if (listData.Count > 0)
            {
                listBuffer[1].AddRange(listData);
                listBufferKeys.Add(1);
            }
            listData = BData.GetRoomByGrade(2, false, false, false);
            if (listData.Count > 0)
            {
                listBuffer[2].AddRange(listData);
                listBufferKeys.Add(2);
            }

            byte byRandomGrade = 0;
            RoomData rdataRandom = null;

            List<RoomKey> listRandom = new List<RoomKey>();
            for (int i = 0; i < 5; i++)
            {
                // The loop does not check for an empty pool itself; it relies on the returned
                // grade naming a pool that still has rooms.
                byRandomGrade = BData.GetRandomRoomGrade(listBufferKeys);
                rdataRandom = listBuffer[(int)byRandomGrade][GC.GetRandom(0, listBuffer[(int)byRandomGrade].Count)];

                listRandom.Add(rdataRandom.eRoomKey);
                listBuffer[(int)byRandomGrade].Remove(rdataRandom);
                // Dropping an emptied grade from the key list stops later draws from indexing into
                // an empty pool.
                if (listBuffer[(int)byRandomGrade].Count == 0)
                    listBufferKeys.Remove((int)byRandomGrade);
            }

            return listRandom;
        }
    }

    /// <summary>
    /// Weighted pick of a monster grade from 0 to 4; the weights of grades 2 to 4 grow with
    /// nRefDay.
    /// </summary>
    public static byte byRandomGradeForMonster
    {
        get
        {
            // With nRefDay 0 the weights are 5000, 3500, 2500, 1000 and 500, a total of 12500; at
            // nRefDay 100 grade 4 becomes 800.
            int[] byGrade = new int[5] { 5000, 3500, 2500 + nRefDay * 5, 1000 + nRefDay * 5, 500 + nRefDay * 3 };
            if (GC.CheckBuyRebirthStoreItem(ValueKey.eRareMonPro))
            {
                // The rebirth-store item scales only the two highest grades by one plus its
                // factor, rounded to whole weights; a factor of 0.2 turns 1000 into 1200 and 500
                // into 600.
                byGrade[3] = Mathf.RoundToInt(byGrade[3] * (1 + GC.GetRebirthStoreFactor(ValueKey.eRareMonPro)));
                byGrade[4] = Mathf.RoundToInt(byGrade[4] * (1 + GC.GetRebirthStoreFactor(ValueKey.eRareMonPro)));
            }

            int nMaxValue = 0;
            for (int i = 0; i < byGrade.Length; i++)
                nMaxValue += byGrade[i];

            int nDrawGrade = GC.GetRandom(0, nMaxValue);

            int nMinValue = 0;
            for (int i = 0; i < byGrade.Length; i++)
            {
                // Each grade owns the band from the running total to the running total plus its
                // weight; with the base weights a draw of 9000 passes bands [0, 5000) and [5000,
                // 8500) and lands in [8500, 11000), giving grade 2.
                if (nMinValue <= nDrawGrade && nDrawGrade < nMinValue + byGrade[i])
                    return (byte)i;

                nMinValue += byGrade[i];
            }

            // Reached only if the draw falls outside [0, total).
            return 0;
        }
    }

    /// <summary>
    /// Returns every monster of one randomly weighted grade; when that grade has none, the search
    /// widens to grades 0 through the drawn grade plus the number of retries, capped at 4, and
    /// loops until a non-empty list comes back. For a drawn grade 3 the fallbacks are 0 to 3, then
    /// 0 to 4.
    /// </summary>
    public static List<UnitData> listRandomMonster
    {
        get
        {
            byte byGrade = byRandomGradeForMonster;
            List<UnitData> listUnit = BData.GetMonsterByGrade(byGrade, byGrade);
            int count = 0;
            while (listUnit.Count == 0)
            {
                int gradeBuffer = byGrade + count > 4 ? 4 : byGrade + count;
                listUnit = BData.GetMonsterByGrade(0, (byte)gradeBuffer);
                count++;
            }

            return listUnit;
        }
    }

    /// <summary>
    /// Lists the IDs of unlocked monsters that may still be offered, leaving out ones already in
    /// dictHaveUnit, event units and any of grade 9 or above.
    /// </summary>
    public static List<short> listRandomModiMonster
    {
        get
        {
            List<UnitData> listUnlock = new List<UnitData>();
            listUnlock.AddRange(BData.listUnlockModiMonster);

            List<short> result = new List<short>();

            for (int i = 0; i < listUnlock.Count; i++)
            {
                if (GC.dictHaveUnit.ContainsKey(listUnlock[i].sID))
                    continue;

                if (listUnlock[i].bEvent)
                    continue;

                if (listUnlock[i].byGrade >= 9)
                    continue;

                result.Add(listUnlock[i].sID);
            }

            return result;
        }
    }

    /// <summary>
    /// Picks one monster ID from a fresh listRandomMonster result.
    /// </summary>
    public static short sRandomMonster
    {
        get
        {
            List<UnitData> listRandom = listRandomMonster;
            return listRandom[GC.GetRandom(0, listRandom.Count)].sID;
        }
    }    

    /// <summary>
    /// Collects IDs of monsters of grades 3 to 4; each empty pass lowers the minimum grade by one
    /// (3, 2, 1, then 0 for every later pass) while the maximum stays 4.
    /// </summary>
    public static List<short> listRandomRareMonster
    {
        get
        {
            List<short> listRandom = new List<short>();

            List<UnitData> listUnitByGrade = BData.GetMonsterByGrade(3, 4);
            int nRepeat = 0;                        //반복 횟수
            while (listRandom.Count == 0)
            {
                int gradeMin = (3 - nRepeat) < 0 ? 0 : (3 - nRepeat);
                listUnitByGrade = BData.GetMonsterByGrade((byte)gradeMin, 4);
                for (int i = 0; i < listUnitByGrade.Count; i++)
                {
                    listRandom.Add(listUnitByGrade[i].sID);
                }

                nRepeat++;
            }

            return listRandom;
        }
    }

    /// <summary>
    /// Adds nValue to the stored total for this buff, starting from 0 when the key is new, so
    /// negative values lower it.
    /// </summary>
    public static void AddMWStat(BuffKey eID, int nValue)
    {
        if (!current.dictMWStat.ContainsKey(eID))
            current.dictMWStat.Add(eID, 0);

        current.dictMWStat[eID] += nValue;

		// When the defence page is loaded, its unit re-reads and refreshes its stats and the top
		// bar is redrawn so the change shows at once.
		if (pageDefence.obj != null)
		{
            if (pageDefence.obj.MWUnit != null)
			{
                pageDefence.obj.MWUnit.GetStat();
                pageDefence.obj.MWUnit.RefreshStat();
			}

            pageDefence.obj.RefreshTopBar();
		}
    }

    /// <summary>
    /// A buff that was never added reads as 0.
    /// </summary>
    public static int GetMWStat(BuffKey eID)
    {
        if (!current.dictMWStat.ContainsKey(eID))
            return 0;
        else
            return current.dictMWStat[eID];
    }

    /// <summary>
    /// Weighted pick from current.listLevelUp using each entry's nRate; a key listed twice is
    /// weighted twice.
    /// </summary>
    public static LevelUpKey eRandomLevelUpKey
    {
        get
        {
            int nValue = 0;
            for (int i = 0; i < current.listLevelUp.Count; i++)
            {
                nValue += BData.GetLevelUp(current.listLevelUp[i]).nRate;
            }

            int nRandom = GC.GetRandom(0, nValue);

            // Bands are assigned from the top down: with rates 60 and 40 the total is 100, the
            // first entry owns [40, 100) and the second [0, 40), so a draw of 70 gives the first
            // entry and 30 the second.
            for (int i = 0; i < current.listLevelUp.Count; i++)
            {
                if (nRandom < nValue &&
                        nRandom >= nValue - BData.GetLevelUp(current.listLevelUp[i]).nRate)
                {
                    return current.listLevelUp[i];
                }

                nValue -= BData.GetLevelUp(current.listLevelUp[i]).nRate;
            }

            // Returned when listLevelUp is empty or every rate is zero, since no band can then
            // hold the draw.
            return LevelUpKey.eLVHP1;
        }
    }
    /// <summary>
    /// Same top-down weighted pick as eRandomLevelUpKey, over a copy of current.listLevelUp without
    /// the four skill level-up keys, so the player's list is left unchanged.
    /// </summary>
    public static LevelUpKey eRandomLevelUpKeyNoSkill
    {
        get
        {
            int nValue = 0;
            List<LevelUpKey> listValue = new List<LevelUpKey>();
            listValue.AddRange(current.listLevelUp);

            // List.Remove drops only the first occurrence, so each skill key is removed once.
            listValue.Remove(LevelUpKey.eLVSKILL1);
            listValue.Remove(LevelUpKey.eLVSKILL2);
            listValue.Remove(LevelUpKey.eLVSKILL3);
            listValue.Remove(LevelUpKey.eLVSKILL4);

            for (int i = 0; i < listValue.Count; i++)
            {
                nValue += BData.GetLevelUp(listValue[i]).nRate;
            }

            int nRandom = GC.GetRandom(0, nValue);

            for (int i = 0; i < listValue.Count; i++)
            {
                if (nRandom < nValue &&
                        nRandom >= nValue - BData.GetLevelUp(listValue[i]).nRate)
                {
                    return listValue[i];
                }

                nValue -= BData.GetLevelUp(listValue[i]).nRate;
            }


            return LevelUpKey.eLVHP1;
        }
    }
    
    /// <summary>
    /// Returns quest progress as a fraction from 0 to 1 of the target for the given step, or for
    /// the player's current completed step when nStep is -1.
    /// </summary>
    public static float CheckQuest(QuestData dataQuest, int nStep = -1)
    {
        float fResult = 0;

        nStep = (nStep == -1) ? GC.GetPlayerQuestCompleteStep(dataQuest.eType) : nStep;
        // Steps beyond the end of listMax reuse the last target, so listMax needs at least one
        // entry.
        int nMax = (nStep >= dataQuest.listMax.Count)
                        ? dataQuest.listMax[dataQuest.listMax.Count - 1]
                        : dataQuest.listMax[nStep];

        double nCount = GC.GetQuestStatus(dataQuest);
        // With a target of 50, a count of 30 gives 0.6 and a count of 80 gives 1.6, which the
        // return clamps to 1; a count of 0 or less gives 0.
        fResult = (nCount > 0) ? (float)(nCount / nMax) : 0f;

        return (fResult > 1f) ? 1f : fResult;
    }

    #endregion
}
