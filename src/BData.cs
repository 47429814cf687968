/*
 * Loads every spreadsheet table held by the BData component into static lookup dictionaries once
 * per process, then derives unlock lists and recipe reverse indexes from them. LoadData walks the
 * sheets in a fixed order, turning enum names into values with System.Enum.Parse and splitting
 * packed cells on ',' and '/'. Later tables lean on earlier ones: rebirth packs read the rebirth
 * store, and BeyondTS text reads strings and buffs. After parsing, ResetMWUnlockItem sorts records
 * into locked and unlocked lists, and PlayerUnlockDataSetting layers the saved unlocks from
 * GC.current on top. The single-key getters index their dictionary directly and throw
 * KeyNotFoundException for unknown keys, while the filter methods build a new list on every call.
 */
using UnityEngine;
using System.Collections.Generic;
using CC;

/// <summary>
/// All parsed data lives in static members, so every other class reads it without an instance. The
/// public Data* fields of the component are read only while LoadData runs.
/// </summary>
public class BData : MonoBehaviour
{
    /// <summary>
    /// Set only by the first instance to run Awake. Later instances destroy themselves before they
    /// reach this assignment, so single keeps pointing at the first one.
    /// </summary>
    public static BData single;

    /// <summary>
    /// Every dict* table is static and filled with Dictionary.Add, so a repeated row key in a sheet
    /// throws ArgumentException and stops loading. bLoaded keeps the rows from being added a second
    /// time.
    /// </summary>
    public static Dictionary<string, BlueprintData> dictBlueprint = new Dictionary<string, BlueprintData>();
    /// <summary>
    /// Keyed by the unit's Idx narrowed to short; the same IDs key dictRecipeUsedUnit,
    /// dictWakeSkin, dictBeyondSkin and dictTortureEffect.
    /// </summary>
    public static Dictionary<short, UnitData> dictUnit = new Dictionary<short, UnitData>();
    public static Dictionary<SkillKey, SkillData> dictSkill = new Dictionary<SkillKey, SkillData>();
    public static Dictionary<BuffKey, BuffData> dictBuff = new Dictionary<BuffKey, BuffData>();
    /// <summary>
    /// Maps a string ID to five texts in the column order Korean, Japanese, English, zhCN, zhTW;
    /// GetStrings picks one by GC.option.nLanguage. IDs from sheets after the first get the sheet
    /// name and an underscore as a prefix.
    /// </summary>
    public static Dictionary<string, List<string>> dictString = new Dictionary<string, List<string>>();
    /// <summary>
    /// Room records keyed by RoomKey; RefreshGameData rewrites the eDarkRoad entry after loading.
    /// </summary>
    public static Dictionary<RoomKey, RoomData> dictRoomKind = new Dictionary<RoomKey, RoomData>();
    public static Dictionary<QuestType, QuestData> dictQuest = new Dictionary<QuestType, QuestData>();
    public static Dictionary<GoddessType, GoddessData> dictGoddress = new Dictionary<GoddessType, GoddessData>();
    /// <summary>
    /// Store items keyed by ValueKey; the nTotal* properties and the rebirth pack loader look
    /// entries up here, so it must be filled before either runs.
    /// </summary>
    public static Dictionary<ValueKey, RebirthStoreData> dictRebirthStore = new Dictionary<ValueKey, RebirthStoreData>();
    /// <summary>
    /// Every action row is stored, including the ones left out of nActionTotalRate.
    /// </summary>
    public static Dictionary<TaskKey, ActionData> dictAction = new Dictionary<TaskKey, ActionData>();
    public static Dictionary<RelicKey, RelicData> dictRelic = new Dictionary<RelicKey, RelicData>();
    public static Dictionary<short, EggData> dictEgg = new Dictionary<short, EggData>();
    /// <summary>
    /// Also the source for the unlock and lock event lists that ResetMWUnlockItem builds.
    /// </summary>
    public static Dictionary<EventKey, EventData> dictEvent = new Dictionary<EventKey, EventData>();
    public static Dictionary<ActionStoreKey, ActionStoreData> dictActionStore = new Dictionary<ActionStoreKey, ActionStoreData>();
    public static Dictionary<LevelUpKey, LevelUpData> dictLevelUp = new Dictionary<LevelUpKey, LevelUpData>();
    public static Dictionary<PowerKey, PowerData> dictPower = new Dictionary<PowerKey, PowerData>();
    /// <summary>
    /// Keyed by MawangKey; dictSIDToMawangKey holds the reverse mapping from each entry's unit ID.
    /// </summary>
    public static Dictionary<MawangKey, MawangData> dictMawang = new Dictionary<MawangKey, MawangData>();
    /// <summary>
    /// Start options reuse EventKey as their key type, so a start option and an event can share the
    /// same key value in different tables.
    /// </summary>
    public static Dictionary<EventKey, StartOptionData> dictStartOption = new Dictionary<EventKey, StartOptionData>();
    public static Dictionary<short, EquipmentData> dictEquipment = new Dictionary<short, EquipmentData>();
    public static Dictionary<MWRebirthKey, MWRebirthCharData> dictMWRebirthChar = new Dictionary<MWRebirthKey, MWRebirthCharData>();
    /// <summary>
    /// Keyed by the Cnt column of the boss battle sheet, not by row position.
    /// </summary>
    public static Dictionary<int, BossBattleData> dictBossBattle = new Dictionary<int, BossBattleData>();
    /// <summary>
    /// Keyed by the Level column, so GetDifficultData takes a level number, not a row index.
    /// </summary>
    public static Dictionary<int, DifficultData> dictDifficult = new Dictionary<int, DifficultData>();
    public static Dictionary<ValueKey, RebirthStorePackData> dictRebirthStorePack = new Dictionary<ValueKey, RebirthStorePackData>();
    /// <summary>
    /// Every skin, whatever its type; wake and beyond skins are also indexed by unit in
    /// dictWakeSkin and dictBeyondSkin.
    /// </summary>
    public static Dictionary<UnitSkinKey, UnitSkinData> dictUnitSkin = new Dictionary<UnitSkinKey, UnitSkinData>();
    public static Dictionary<HeroUpgradeKey, HeroUpgradeCardData> dictHeroUpgrade = new Dictionary<HeroUpgradeKey, HeroUpgradeCardData>();
    /// <summary>
    /// Each entry keeps four reward tiers in the order Easy, Normal, Hard, Legend, which the
    /// nTotal* properties index by number.
    /// </summary>
    public static Dictionary<ChallengeBattleKey, ChallengeBattleData> dictChallengeBattle = new Dictionary<ChallengeBattleKey, ChallengeBattleData>();
    public static Dictionary<BookKey, BookData> dictBook = new Dictionary<BookKey, BookData>();
    public static Dictionary<TortureToolKey, TortureToolData> dictTortureTool = new Dictionary<TortureToolKey, TortureToolData>();
    public static Dictionary<short, TortureEffectData> dictTortureEffect = new Dictionary<short, TortureEffectData>();
    /// <summary>
    /// World entries, whether locked or not; only unlocked ones add to nWorldTotalChance.
    /// </summary>
    public static Dictionary<WorldKey, WorldData> dictWorld = new Dictionary<WorldKey, WorldData>();
    public static Dictionary<BeyondTSKey, BeyondTSData> dictBeyondTS = new Dictionary<BeyondTSKey, BeyondTSData>();
    /// <summary>
    /// Room components carry no lock flag, and ResetMWUnlockItem puts all of them in
    /// listUnlockRoomComponent.
    /// </summary>
    public static Dictionary<RoomComponentKey, RoomComponentData> dictRoomComponent = new Dictionary<RoomComponentKey, RoomComponentData>();
    public static Dictionary<CustomDifficultKey, CustomDifficultData> dictCustomDifficult = new Dictionary<CustomDifficultKey, CustomDifficultData>();

    /// <summary>
    /// Indexed by the integer value of a BuffKey: 0 means not dispellable, 1 a dispellable buff, 2
    /// a dispellable debuff. A BuffKey whose integer value is 65 or more makes the loader's write
    /// throw IndexOutOfRangeException.
    /// </summary>
    public static byte[] arrBuffDebuff = new byte[65];
    /// <summary>
    /// Buff keys whose sheet row has Turnbase set; IsTurnbaseBuff searches it linearly.
    /// </summary>
    public static List<BuffKey> listTurnBuff = new List<BuffKey>();
    /// <summary>
    /// Filled by ResetMWUnlockItem with every unit whose isHero is true, locked or not;
    /// GetHeroByGrade and listSpecialModiMonster read it.
    /// </summary>
    public static List<UnitData> listHero = new List<UnitData>();
    /// <summary>
    /// Keys of events whose StartEvent names themselves.
    /// </summary>
    public static List<EventKey> listEventStart = new List<EventKey>();
    /// <summary>
    /// Skills monsters may learn: Learn set, not locked, and usable by eAll or eMonster. Built once
    /// in LoadData and left alone by ResetMWUnlockItem.
    /// </summary>
    public static List<SkillKey> listLearableSkill = new List<SkillKey>();
    /// <summary>
    /// Every skill with LearnHero set, regardless of its Lock flag.
    /// </summary>
    public static List<SkillKey> listLearableHeroSkill = new List<SkillKey>();
    /// <summary>
    /// Plain unlocked rooms without a recipe; recipe rooms go to listUnlockModiRoom and shrines to
    /// listUnlockShrine, and the same recipe split is used for monsters below.
    /// </summary>
    public static List<RoomData> listUnlockRoom = new List<RoomData>();
    public static List<RoomData> listUnlockModiRoom = new List<RoomData>();
    public static List<RoomData> listUnlockShrine = new List<RoomData>();
    /// <summary>
    /// Unlocked relics whose Loop flag is clear; looping ones go to listUnlockRepeatRelic.
    /// </summary>
    public static List<RelicData> listUnlockRelic = new List<RelicData>();
    public static List<RelicData> listUnlockRepeatRelic = new List<RelicData>();
    public static List<UnitData> listUnlockMonster = new List<UnitData>();
    public static List<UnitData> listUnlockModiMonster = new List<UnitData>();
    /// <summary>
    /// Unlocked equipment below grade 3; grade 3 and higher goes to listUnlockRareEquip.
    /// </summary>
    public static List<EquipmentData> listUnlockEquipment = new List<EquipmentData>();
    public static List<EquipmentData> listUnlockRareEquip = new List<EquipmentData>();
    /// <summary>
    /// Unlocked mawang units, kept free of duplicates by AddUnlockMW.
    /// </summary>
    public static List<UnitData> listUnlockMawang = new List<UnitData>();
    public static List<SkillData> listUnlockSkill = new List<SkillData>();
    public static List<EventData> listUnlockEvent = new List<EventData>();
    public static List<WorldData> listUnlockWorld = new List<WorldData>();
    public static List<RoomComponentData> listUnlockRoomComponent = new List<RoomComponentData>();
    /// <summary>
    /// The listLock* lists hold records still locked; player unlocks remove entries from them, and
    /// the dataRandomLock* properties pick from them.
    /// </summary>
    public static List<EventData> listLockEvent = new List<EventData>();
    public static List<WorldData> listLockWorld = new List<WorldData>();
    public static List<RelicData> listLockRelic = new List<RelicData>();
    public static List<RoomData> listLockRoom = new List<RoomData>();
    public static List<UnitData> listLockMonster = new List<UnitData>();
    /// <summary>
    /// Unlocked books from which RefreshAbleBook derives the two able lists.
    /// </summary>
    public static List<BookData> listUnlockBook = new List<BookData>();
    /// <summary>
    /// Rebuilt by RefreshAbleBook: listAbleBook holds available books the player has not started,
    /// listAbleRushBook also those started but not fully read.
    /// </summary>
    public static List<BookData> listAbleBook = new List<BookData>();
    public static List<BookData> listAbleRushBook = new List<BookData>();
    /// <summary>
    /// Store keys whose Category is eAbility, in sheet order.
    /// </summary>
    public static List<ValueKey> listRebirthStoreAbility = new List<ValueKey>();
    /// <summary>
    /// Torture tools whose Basic flag is set, in sheet order.
    /// </summary>
    public static List<TortureToolKey> listBasicTortureTool = new List<TortureToolKey>();
    public static List<GoddessData> listRepeatGoddess = new List<GoddessData>();
    /// <summary>
    /// Unit index to its one wake skin; a second wake skin for the same unit makes Dictionary.Add
    /// throw while loading.
    /// </summary>
    public static Dictionary<short, UnitSkinKey> dictWakeSkin = new Dictionary<short, UnitSkinKey>();
    public static Dictionary<short, UnitSkinKey> dictBeyondSkin = new Dictionary<short, UnitSkinKey>();
    /// <summary>
    /// Reverse of MawangData.sMonID, so a unit ID can be turned back into its MawangKey.
    /// </summary>
    public static Dictionary<short, MawangKey> dictSIDToMawangKey = new Dictionary<short, MawangKey>();
    /// <summary>
    /// For each unit ID, the units whose recipe uses it; a recipe unit also appears under its own
    /// ID. Filled in two passes in LoadData.
    /// </summary>
    public static Dictionary<short, List<UnitData>> dictRecipeUsedUnit = new Dictionary<short, List<UnitData>>();
    /// <summary>
    /// The room counterpart of dictRecipeUsedUnit, keyed by RoomKey and filled the same two-pass
    /// way.
    /// </summary>
    public static Dictionary<RoomKey, List<RoomData>> dictRecipeUsedRoom = new Dictionary<RoomKey, List<RoomData>>();
    /// <summary>
    /// IDs of units whose type is eHeroGoddess, in sheet order.
    /// </summary>
    public static List<short> listHeroGoddess = new List<short>();
    /// <summary>
    /// Sum of three rebirth store caps plus the Hard-tier reward count of eBreakIllusion, since
    /// listRewardCnt is stored Easy, Normal, Hard, Legend. Caps of 1, 1 and 1 with a Hard count of
    /// 2 give 5. Each term is a direct dictionary lookup and throws if its key is absent.
    /// </summary>
    public static int nTotalSuccessionMon { get { return GetRebirthStore(ValueKey.eSuccessionMon).nMax + GetRebirthStore(ValueKey.eSuccessionMon2).nMax + GetRebirthStore(ValueKey.eSuccessionMon3).nMax + GetChallengeBattle(ChallengeBattleKey.eBreakIllusion).listRewardCnt[2]; } }
    public static int nTotalSuccessionRoom { get { return GetRebirthStore(ValueKey.eSuccessionRoom).nMax + GetRebirthStore(ValueKey.eSuccessionRoom2).nMax + GetRebirthStore(ValueKey.eSuccessionRoom3).nMax + GetChallengeBattle(ChallengeBattleKey.eEarthquake).listRewardCnt[2]; } }
    /// <summary>
    /// Index 1 of eChoiceAB's listRewardCnt is its Normal-tier count, while nTotalRoomContainer
    /// reads index 2, its Hard-tier count.
    /// </summary>
    public static int nTotalMonsterContainer { get { return GetRebirthStore(ValueKey.eMonsterContainer).nMax + GetRebirthStore(ValueKey.eMonsterContainer2).nMax + GetChallengeBattle(ChallengeBattleKey.eChoiceAB).listRewardCnt[1]; } }
    public static int nTotalRoomContainer { get { return GetRebirthStore(ValueKey.eRoomContainer).nMax + GetRebirthStore(ValueKey.eRoomContainer2).nMax + GetChallengeBattle(ChallengeBattleKey.eChoiceAB).listRewardCnt[2]; } }
    /// <summary>
    /// The ban totals each come from a single rebirth store cap with no challenge term.
    /// </summary>
    public static int nTotalBanMonster { get { return GetRebirthStore(ValueKey.eMonsterBan).nMax; } }
    public static int nTotalBanRelic { get { return GetRebirthStore(ValueKey.eRelicBan).nMax; } }
    public static int nTotalBanRoom { get { return GetRebirthStore(ValueKey.eRoomBan).nMax; } }

    /// <summary>
    /// Sum of Rate over eNormal action tasks other than eBossBattle, added up once while LoadData
    /// reads the action sheet.
    /// </summary>
    public static int nActionTotalRate = 0;
    public static int nStoreTotalRate = 0;
    /// <summary>
    /// Sum of Chance over worlds not locked in the sheet; the player's unlocked worlds are summed
    /// separately into GC.nUnlockWorldChance.
    /// </summary>
    public static int nWorldTotalChance = 0;
    /// <summary>
    /// Set once the tables are parsed; Awake and LoadData both check it so the static tables are
    /// filled only once per process.
    /// </summary>
    public static bool bLoaded = false;

    /// <summary>
    /// Relative weights for grades 0 to 4 used by GetRandomGrade; passing a grade outside 0..4
    /// throws IndexOutOfRangeException.
    /// </summary>
    public static int[] aryGradeRate = new int[] { 100, 35, 10, 3, 1 };
    /// <summary>
    /// Weights for GetRandomRoomGrade over the same index range 0 to 4.
    /// </summary>
    public static int[] aryRoomGradeRate = new int[] { 100, 50, 20, 5, 2 };

    /// <summary>
    /// Sheet assets read only inside LoadData; each exposes sheets whose list holds the Param rows.
    /// </summary>
    public DataCustomDifficult _customdifficult;
    public DataRoomComponent _roomcomponent;
    public DataBeyondTS _beyondts;
    public DataTortureEffect _tortureeffect;
    public DataTortureTool _torturetool;
    public DataBlueprint _blueprint;
    public DataUnit _unit;
    public DataSkill _skill;
    public DataBuff _buff;
    public DataStrings _strings;
    /// <summary>
    /// Static reference to _strings set in LoadData, so the static ReloadString can reread the
    /// string sheets without an instance.
    /// </summary>
    static DataStrings _stringXls;
    public DataRoomKind _roomkind;
    public DataQuest _quest;
    public DataRebirthStore _rebirthstore;
    public DataAction _action;
    public DataRelic _relic;
    public DataEgg _egg;
    public DataEvent _event;
    public DataLevelUp _levelup;
    public DataPower _power;
    public DataMawang _mawang;
    public DataStartOption _startoption;
    public DataEquipment _equipment;
    public DataMWRebirthChar _mwrebirthchar;
    public DataBossBattle _bossbattle;
    public DataActionStore _actionstore;
    public DataDifficult _difficult;
    public DataRebirthStorePack _rebirthstorepack;
    public DataUnitSkin _unitskin;
    public DataHeroUpgradeCard _heroupgradecard;
    public DataChallengeBattle _challengebattle;
    public DataBook _book;
    public DataGoddess _goddess;
    public DataWorld _world;


    /// <summary>
    /// Once the tables are loaded, any further BData destroys its own GameObject and returns,
    /// leaving single on the first instance.
    /// </summary>
    public void Awake()
    {
        if (bLoaded)
        {
            Destroy(gameObject);

            return;
        }

        single = this;

        // Loading runs synchronously inside Awake, so the tables are complete when Awake returns.
        LoadData();
    }

    /// <summary>
    /// Parses tables in an order that later steps depend on: strings before BeyondTS text, buffs
    /// before BeyondTS, rebirth store before rebirth packs. A bad enum name, an unparsable number
    /// or a duplicate key throws and ends loading part way, leaving bLoaded false.
    /// </summary>
    void LoadData()
    {
        if (bLoaded) return;

        // Scratch arrays reused across the tables; each use assigns them before reading.
        string[] split;
        string[] split1;

        for (int i = 0; i < _blueprint.sheets[0].list.Count; i++)
        {
            DataBlueprint.Param param = _blueprint.sheets[0].list[i];

            BlueprintData data = new BlueprintData();

            data.strID = param.Idx;
            data.strName = param.Name;
            data.strDesc = param.Desc;

            // Blueprints keep their string Idx as the key with no conversion.
            dictBlueprint.Add(data.strID, data);
        }

        for (int i = 0; i < _unit.sheets[0].list.Count; i++)
        {
            DataUnit.Param param = _unit.sheets[0].list[i];

            UnitData data = new UnitData();

            data.sID = (short)param.Idx;
            data.bLock = param.Lock;
            data.bShowDic = param.ShowDic;
            data.bInherit = param.Inherit;
            data.bBeEquip = param.BeEquip;

            data.bHero = param.Hero;

            data.nMinDifficult = param.MinDifficult;

            // UnitType, Type and Race cells must hold names of members of their enums, or
            // Enum.Parse throws and loading stops.
            data.eUnitType = (UnitType)System.Enum.Parse(typeof(UnitType), param.UnitType);
            data.eElement = (Element)System.Enum.Parse(typeof(Element), param.Type);
            data.eRace = (Race)System.Enum.Parse(typeof(Race), param.Race);

            // Grade is what the monster grade filters compare, while ShowGrade is what
            // IsCorrectHeroGrade compares for heroes.
            data.byGrade = (byte)param.Grade;
            data.byShowGrade = (byte)param.ShowGrade;
            data.nMetal = param.Mental;

            data.fHPBase = param.HPBase;
            data.fHPGrow = param.HPGrow;
            data.fATKBase = param.AtkBase;
            data.fATKGrow = param.AtkGrow;
            data.fDEFBase = param.DefBase;
            data.fDEFGrow = param.DefGrow;

            data.bEvent = param.Event;

            data.strController = param.Controller;
            // Every sprite name derives from the one Sprite cell plus a fixed suffix: Sprite
            // "slime" gives slime_idle01, slime_damage, slime_icon, slime_prisoner and slime_atk.
            data.strSprite = param.Sprite + "_idle01";
            data.strSpriteDead = param.Sprite + "_damage";
            data.strIcon = param.Sprite + "_icon";
            data.strPrisoner = param.Sprite + "_prisoner";
            data.strAtk = param.Sprite + "_atk";

            data.listStartSkill = new List<SkillKey>();

            // The exact text eNone means no start skills; any other cell is a comma list of
            // SkillKey names, one entry per name.
            if (param.StartSkill != "eNone")
            {
                split = param.StartSkill.Split(',');

                for (int j = 0; j < split.Length; j++)
                {
                    data.listStartSkill.Add((SkillKey)System.Enum.Parse(typeof(SkillKey), split[j]));
                }
            }


            data.listRecipe = new List<short>();
            data.dictRecipe = new Dictionary<short, int>();

            // A Recipe of "-" means no recipe. Otherwise it is a comma list of unit IDs where
            // repeats count: "5,5,7" gives listRecipe [5,5,7] and dictRecipe {5:2, 7:1}. Empty
            // pieces, as from a trailing comma, are skipped.
            if (!param.Recipe.Equals("-"))
            {
                string[] arrIndex = param.Recipe.Split(',');

                for (int j = 0; j < arrIndex.Length; j++)
                {
                    if (arrIndex[j].Length <= 0) continue;

                    data.listRecipe.Add(short.Parse(arrIndex[j]));
                    short sEquip = short.Parse(arrIndex[j]);
                    if (data.dictRecipe.ContainsKey(sEquip))
                    {
                        data.dictRecipe[sEquip]++;
                    }
                    else
                    {
                        data.dictRecipe.Add(sEquip, 1);
                    }
                }
            }

            // Every unit gets a list in dictRecipeUsedUnit, even one nothing uses, so the
            // reverse-index pass at the end of LoadData can index any unit ID directly.
            dictUnit.Add(data.sID, data);
            dictRecipeUsedUnit.Add(data.sID, new List<UnitData>());

            // A recipe unit first lists itself under its own ID; the final pass then appends each
            // unit whose recipe contains that ID.
            if (data.listRecipe.Count > 0)
            {
                dictRecipeUsedUnit[data.sID].Add(data);
            }

            // Collects goddess heroes in sheet order.
            if (data.eUnitType == UnitType.eHeroGoddess)
                listHeroGoddess.Add(data.sID);
        }
        
        listTurnBuff = new List<BuffKey>();

        for (int i = 0; i < _buff.sheets[0].list.Count; i++)
        {
            DataBuff.Param param = _buff.sheets[0].list[i];

            BuffData data = new BuffData();

            data.eID = (BuffKey)System.Enum.Parse(typeof(BuffKey), param.ID);

            data.strReplace = param.Replace;

            data.fDiminish = param.Diminish;


            data.bBuff = param.Buff;
            data.bDispel = param.Dispel;

            // A non-dispellable entry gets 0 whatever its Buff flag, so IsBuff and IsDebuff both
            // return false for it. With Dispel set, Buff true gives 1 and Buff false gives 2.
            arrBuffDebuff[(int)data.eID] = (byte)(!data.bDispel ? 0 : data.bBuff ? 1 : 2);

            // Turn-based buffs are also listed in listTurnBuff for IsTurnbaseBuff.
            if (param.Turnbase)
            {
                listTurnBuff.Add(data.eID);
            }

            dictBuff.Add(data.eID, data);
        }
        
        string[] split2;

        for (int i = 0; i < _skill.sheets[0].list.Count; i++)
        {
            DataSkill.Param param = _skill.sheets[0].list[i];

            SkillData data = new SkillData();

            // The Index column holds the SkillKey name, not a number.
            data.eID = (SkillKey)System.Enum.Parse(typeof(SkillKey), param.Index);

            data.eUnit = (UnitType)System.Enum.Parse(typeof(UnitType), param.User);


            data.eType = (SkillType)System.Enum.Parse(typeof(SkillType), param.Type);

            data.eTarget = (TargetFindType)System.Enum.Parse(typeof(TargetFindType), param.Target);

            
            // Learn and LearnHero feed the two learnable skill lists built at the end of this
            // loop.
            data.bLearnable = param.Learn;
            data.bLearnableHero = param.LearnHero;

            data.fValueAtk = param.VATK;
            data.fValue01 = param.Value01;
            data.fValue02 = param.Value02;
            data.fDamage = param.Damage;
            data.fHeal = param.Heal;
            data.fAtkFac = param.AtkFac;
            data.fV1LvFac = param.V1LvFac;

            // Repeat is clamped so a cell of 0 or below is stored as 1.
            data.nRepeat = Mathf.Max(1, param.Repeat);
            data.nGrade = param.Grade;
            data.nCharge = param.Charge;
            data.bLock = param.Lock;

            // The sheet word None becomes an empty string, so callers test for empty rather than
            // the literal.
            data.strSound = param.Sound == "None" ? string.Empty : param.Sound;
            data.strEffect = param.Effect == "None" ? string.Empty : param.Effect;


            // BuffID is a slash list of "key,value" pairs and BLvFac a comma list of factors in
            // the same order: two pairs with the single factor 0.5 give factors [0.5, 0]. Any cell
            // merely containing eNone counts as having no buffs.
            if (!param.BuffID.Contains("eNone"))
            {
                split = param.BuffID.Split('/');
                split1 = param.BLvFac.Split(',');

                data.arrBuffKey = new BuffKey[split.Length];
                data.arrBuffValue = new int[split.Length];
                data.arrBuffAtkFac = new float[split.Length];

                for (int j = 0; j < split.Length; j++)
                {
                    split2 = split[j].Split(',');

                    data.arrBuffKey[j] = (BuffKey)System.Enum.Parse(typeof(BuffKey), split2[0]);
                    data.arrBuffValue[j] = int.Parse(split2[1]);
                    // Each factor starts at 0, so pairs beyond the BLvFac entries keep 0.
                    data.arrBuffAtkFac[j] = 0;
                }

                for (int j = 0; j < split1.Length; j++)
                {
                    data.arrBuffAtkFac[j] = float.Parse(split1[j]);
                }
            }
            else
            {
                // With no buffs, arrBuffKey and arrBuffValue are empty arrays rather than null, so
                // callers can loop over them without a null check.
                data.arrBuffKey = new BuffKey[] { };
                data.arrBuffValue = new int[] { };
            }

            // Start buffs use the same pair and factor format as BuffID, read from StartBuffID and
            // SBLvFac.
            if (!param.StartBuffID.Contains("eNone"))
            {
                split = param.StartBuffID.Split('/');
                split1 = param.SBLvFac.Split(',');

                data.arrStartBuffKey = new BuffKey[split.Length];
                data.arrStartBuffValue = new int[split.Length];
                data.arrStartBuffAtkFac = new float[split.Length];

                for (int j = 0; j < split.Length; j++)
                {
                    split2 = split[j].Split(',');

                    data.arrStartBuffKey[j] = (BuffKey)System.Enum.Parse(typeof(BuffKey), split2[0]);
                    data.arrStartBuffValue[j] = int.Parse(split2[1]);
                    data.arrStartBuffAtkFac[j] = 0;
                }

                for (int j = 0; j < split1.Length; j++)
                {
                    data.arrStartBuffAtkFac[j] = float.Parse(split1[j]);
                }
            }
            else
            {
                data.arrStartBuffKey = new BuffKey[] { };
                data.arrStartBuffValue = new int[] { };
            }

            

            // Immune and remove buffs are slash lists of BuffKey names; both lists are always
            // created and stay empty when the cell contains eNone.
            data.listImmuneBuff = new List<BuffKey>();
            if (!param.ImmuneBuff.Contains("eNone"))
            {
                split = param.ImmuneBuff.Split('/');

                for (int j = 0; j < split.Length; j++)
                {
                    data.listImmuneBuff.Add((BuffKey)System.Enum.Parse(typeof(BuffKey), split[j]));
                }
            }

            data.listRemoveBuff = new List<BuffKey>();
            if (!param.RemoveBuff.Contains("eNone"))
            {
                split = param.RemoveBuff.Split('/');

                for (int j = 0; j < split.Length; j++)
                {
                    data.listRemoveBuff.Add((BuffKey)System.Enum.Parse(typeof(BuffKey), split[j]));
                }
            }

            // Cooldown comes from the target type, not the sheet: all allies or enemies 4, battle
            // hero or near targets 6, dungeon-wide targets 8, every other target 2.
            switch (data.eTarget)
            {
                case TargetFindType.eAllAllies:
                case TargetFindType.eAllEnemies:
                    data.nCooldown = 4;
                    break;

                case TargetFindType.eBattleHero:
                case TargetFindType.eNearEnemies:
                case TargetFindType.eNearAllies:
                    data.nCooldown = 6;
                    break;

                case TargetFindType.eDungeonEnemies:
                case TargetFindType.eDungeonAllies:
                    data.nCooldown = 8;
                    break;

                default:
                    data.nCooldown = 2;
                    break;
            }

            
            // The skill is stored before the learnable checks, so even locked skills are reachable
            // through GetSkill.
            dictSkill.Add(data.eID, data);

            // Monster-learnable skills must be learnable, unlocked, and usable by eAll or
            // eMonster; the hero list only checks LearnHero.
            if(data.bLearnable && !data.bLock)
            {
                if(data.eUnit == UnitType.eAll || data.eUnit == UnitType.eMonster)
                {
                    listLearableSkill.Add(data.eID);
                }
            }

            if (data.bLearnableHero)
                listLearableHeroSkill.Add(data.eID);
        }
        

        // Kept so ReloadString can rebuild dictString from the same sheets later.
        _stringXls = _strings;
        
        // Every sheet of the strings asset is read, not just the first; only IDs from the first
        // sheet go in without a prefix.
        for (int j = 0; j < _strings.sheets.Count; j++)
        {
            for (int i = 0; i < _strings.sheets[j].list.Count; i++)
            {
                DataStrings.Param param = _strings.sheets[j].list[i];

                List<string> list = new List<string>();

                // The sheet stores line breaks as a backslash followed by n; each pair becomes a
                // real newline. The list order here is the language index used by GetStrings.
                list.Add(param.Kor.Replace("\\n", "\n"));
                list.Add(param.Jpn.Replace("\\n", "\n"));
                list.Add(param.Eng.Replace("\\n", "\n"));
                // Only the zhCN column also replaces the token DungeonMaker; ReloadString does not
                // repeat this substitution.
                list.Add(param.zhCN.Replace("\\n", "\n").Replace("DungeonMaker", "通向地底乐园"));
                list.Add(param.zhTW.Replace("\\n", "\n"));

                if (j == 0)
                {
                    // 반드시 유니크해야 한다
                    if (dictString.ContainsKey(param.ID))
                    {
                        // The log names the repeated ID just before Add throws ArgumentException
                        // on it, which ends LoadData.
                        Debug.Log(param.ID + " 이미 있음");
                    }

                    dictString.Add(param.ID, list);
                }
                else
                {
                    // IDs from later sheets become "SheetName_ID", so equal IDs on different
                    // sheets do not clash; a repeat within one sheet still throws.
                    dictString.Add(_strings.sheets[j].name + "_" + param.ID, list);
                }
            }
        }
        
        for (int i = 0; i < _roomkind.sheets[0].list.Count; i++)
        {
            DataRoomKind.Param param = _roomkind.sheets[0].list[i];

            RoomData data = new RoomData();

            // The Key column holds the RoomKey name; the room's type and its mawang come from Type
            // and Special.
            data.eRoomKey = (RoomKey)System.Enum.Parse(typeof(RoomKey), param.Key);

            data.eRoomType = (RoomType)System.Enum.Parse(typeof(RoomType), param.Type);

            data.eMawang = (MawangKey)System.Enum.Parse(typeof(MawangKey), param.Special);

            data.bLock = param.Lock;
            data.bShowDic = param.ShowDic;
            data.bInherit = param.Inherit;

            // BatchH and BatchM are stored as read; eDarkRoad's nBatchMonster is overwritten
            // afterwards by RefreshGameData.
            data.nBatchHero = param.BatchH;
            data.nBatchMonster = param.BatchM;
            data.nExp = param.Exp;
            data.fExpPow = param.ExpPw;

            data.nMaxLevel = param.MaxLevel;

            data.fValue01 = param.Value1;
            data.fGrow01 = param.Grow1;
            data.fValue02 = param.Value2;
            data.fGrow02 = param.Grow2;

            data.fEnterTimer = param.EnterTimer;
            data.fAutoTimer = param.AutoTimer;

            // A room counts as active when either timer is positive; both at 0 leave it inactive.
            data.bActive = (param.EnterTimer > 0 || param.AutoTimer > 0);

            data.bUnique = param.Unique;

            data.fDamage = param.Damage;
            data.fDamageGrow = param.DmgUp;
            data.fDamageBonus = param.BonusFac;

            data.strSound = param.Sound == "None" ? string.Empty : param.Sound;
            data.strEffect = param.Effect == "None" ? string.Empty : param.Effect;

            data.byGrade = (byte)param.Grade;

            data.eBuffTarget = (TargetFindType)System.Enum.Parse(typeof(TargetFindType), param.BuffTarget);

            // bSlowTrap starts false and is only turned on in the buff loop below.
            data.bSlowTrap = false;

            // bTrap follows the room type alone, independent of any buff.
            data.bTrap = data.eRoomType == RoomType.eTrap;

            data.nMinDifficult = param.MinDifficult;

            data.bEvent = param.Event;

            // BuffBase uses the skills' "key,value" slash format. In a trap room, a pair with
            // eSlow and a positive value sets bSlowTrap; otherwise a pair with ePoison and a
            // positive value sets bPoisonTrap. One pair sets at most one flag, but different pairs
            // can set both.
            if (!param.BuffBase.Contains("eNone"))
            {
                split = param.BuffBase.Split('/');

                data.arrBuffKey = new BuffKey[split.Length];
                data.arrBuffValue = new int[split.Length];

                for (int j = 0; j < split.Length; j++)
                {
                    split2 = split[j].Split(',');

                    data.arrBuffKey[j] = (BuffKey)System.Enum.Parse(typeof(BuffKey), split2[0]);
                    data.arrBuffValue[j] = int.Parse(split2[1]);

                    if (data.arrBuffKey[j] == BuffKey.eSlow && data.arrBuffValue[j] > 0 && data.eRoomType == RoomType.eTrap)
                    {
                        data.bSlowTrap = true;
                    }
                    else if (data.arrBuffKey[j] == BuffKey.ePoison && data.arrBuffValue[j] > 0 && data.eRoomType == RoomType.eTrap)
                    {
                        data.bPoisonTrap = true;
                    }
                }
            }
            else
            {
                data.arrBuffKey = new BuffKey[] { };
                data.arrBuffValue = new int[] { };
            }

            // arrBuffGrow always has one slot per buff, zero-filled when BuffUpg is "0"; its comma
            // values fill slots from index 0.
            data.arrBuffGrow = new int[data.arrBuffKey.Length];

            if (!param.BuffUpg.Equals("0"))
            {
                split = param.BuffUpg.Split(',');//통로,제단만 여러개일수 있는데 그 둘이 BuffUpg 안쓰므로 처리해주지 않음

                for (int j = 0; j < split.Length; j++)
                {
                    data.arrBuffGrow[j] = int.Parse(split[j]);
                }
            }
            
            data.listRecipe = new List<RoomKey>();
            data.dictRecipe = new Dictionary<RoomKey, int>();

            // Room recipes list RoomKey names instead of numbers but fill listRecipe and
            // dictRecipe the same way as units; empty pieces are not skipped here, so the cell
            // must not contain any.
            if (!param.Recipe.Equals("-"))
            {
                split = param.Recipe.Split(',');

                for (int j = 0; j < split.Length; j++)
                {
                    data.listRecipe.Add((RoomKey)System.Enum.Parse(typeof(RoomKey), split[j]));
                    RoomKey eRoom = (RoomKey)System.Enum.Parse(typeof(RoomKey), split[j]);
                    if (data.dictRecipe.ContainsKey(eRoom))
                    {
                        data.dictRecipe[eRoom]++;
                    }
                    else
                    {
                        data.dictRecipe.Add(eRoom, 1);
                    }
                }
            }


            data.bPrison = param.Prison;
            data.bAlter = param.Alter;

            // Each room key gets a reverse-index list, seeded with the room itself when it has a
            // recipe.
            dictRoomKind.Add(data.eRoomKey, data);
            dictRecipeUsedRoom.Add(data.eRoomKey, new List<RoomData>());

            if (data.listRecipe.Count > 0)
                dictRecipeUsedRoom[data.eRoomKey].Add(data);
        }
        
        for (int i = 0; i < _quest.sheets[0].list.Count; i++)
        {
            DataQuest.Param param = _quest.sheets[0].list[i];

            QuestData data = new QuestData();

            // One quest per QuestType; a second row with the same Type throws on Add.
            data.eType = (QuestType)System.Enum.Parse(typeof(QuestType), param.Type);

            data.eCategory = (QuestCategory)System.Enum.Parse(typeof(QuestCategory), param.Category);

            data.nDifficult = param.Difficult;

            data.listMax = new List<int>();
            data.listReward = new List<int>();
            
            // Max and Reward are comma lists of integers kept in order; the loader does not
            // compare their lengths.
            string[] splitMax = param.Max.Split(',');
            string[] splitReward = param.Reward.Split(',');

            for (int j = 0; j < splitMax.Length; j++)
            {
                data.listMax.Add(int.Parse(splitMax[j]));
            }

            for (int j = 0; j < splitReward.Length; j++)
            {
                data.listReward.Add(int.Parse(splitReward[j]));
            }

            dictQuest.Add(data.eType, data);
        }
        
        for (int i = 0; i < _goddess.sheets[0].list.Count; i++)
        {
            DataGoddess.Param param = _goddess.sheets[0].list[i];

            GoddessData data = new GoddessData();

            data.eType = (GoddessType)System.Enum.Parse(typeof(GoddessType), param.Type);

            // Repeatable goddess entries also go to listRepeatGoddess, in sheet order.
            data.bRepeat = param.Repeat;
            data.fFixValue = param.FixValue;
            data.fBaseValue = param.BaseValue;
            data.fGrowValue = param.GrowValue;

            dictGoddress.Add(data.eType, data);

            if (data.bRepeat)
            {
                listRepeatGoddess.Add(data);
            }
        }

        for (int i = 0; i < _rebirthstore.sheets[0].list.Count; i++)
        {
            DataRebirthStore.Param param = _rebirthstore.sheets[0].list[i];

            RebirthStoreData data = new RebirthStoreData();

            data.eKey = (ValueKey)System.Enum.Parse(typeof(ValueKey), param.Key);

            // Category decides grouping in rebirth packs and the listRebirthStoreAbility list;
            // SubCategory decides the unlocks granted in PlayerUnlockDataSetting.
            data.eCategory = (RebirthStoreCategory)System.Enum.Parse(typeof(RebirthStoreCategory), param.Category);
            data.eSubCategory = (RebirthStoreCategory)System.Enum.Parse(typeof(RebirthStoreCategory), param.SubCategory);
            
            // nMax is the cap that the nTotal* properties add together.
            data.nMax = param.Max;
            data.nRate = param.Rate;
            data.fValue = param.Value;

            // StrValue can name a UnitSkinKey; PlayerUnlockDataSetting parses it for skin items
            // and GetRebirthStoreSkinIitem matches skins against it.
            data.strValue = param.StrValue;
            data.strNameVal = param.StrtName;
            data.strDescVal = param.StrDesc;
            data.strIcon = param.Icon;

            dictRebirthStore.Add(data.eKey, data);

            if (data.eCategory == RebirthStoreCategory.eAbility)
            {
                listRebirthStoreAbility.Add(data.eKey);
            }
        }
        
        for (int i = 0; i < _action.sheets[0].list.Count; i++)
        {
            DataAction.Param param = _action.sheets[0].list[i];

            ActionData data = new ActionData();

            data.eKey = (TaskKey)System.Enum.Parse(typeof(TaskKey), param.Key);

            data.eType = (TaskType)System.Enum.Parse(typeof(TaskType), param.Type);

            data.nRate = param.Rate;

            // Every action is stored, but only eNormal tasks other than eBossBattle add their
            // Rate: normal tasks of 10 and 20 plus a boss battle of 50 give a total of 30.
            dictAction.Add(data.eKey, data);

            if(data.eKey == TaskKey.eBossBattle || data.eType != TaskType.eNormal)
            {
                continue;
            }

            nActionTotalRate += data.nRate;
        }

        for (int i = 0; i < _relic.sheets[0].list.Count; i++)
        {
            DataRelic.Param param = _relic.sheets[0].list[i];

            RelicData data = new RelicData();

            data.eKey = (RelicKey)System.Enum.Parse(typeof(RelicKey), param.Key);

            data.fValue01 = param.Value01;
            data.fV1Lv = param.V1LV;

            data.fValue02 = param.Value02;
            data.fV2Lv = param.V2LV;

            // A relic's Special names the mawang it belongs to; the relic filters treat eNone as
            // available to any mawang.
            data.eMawang = (MawangKey)System.Enum.Parse(typeof(MawangKey), param.Special);

            data.byGrade = (byte)param.Grade;

            data.bRepaet = param.Repeat;

            data.bLock = param.Lock;

            data.bShowDic = param.ShowDic;

            data.bLoop = param.Loop;

            data.bEvent = param.Event;

            // Relics are only stored here; ResetMWUnlockItem sorts them by Lock and Loop later.
            dictRelic.Add(data.eKey, data);
        }

        for (int i = 0; i < _egg.sheets[0].list.Count; i++)
        {
            DataEgg.Param param = _egg.sheets[0].list[i];

            EggData data = new EggData();

            data.sID = (short)param.Idx;

            data.strSprite = param.Sprite;

            dictEgg.Add(data.sID, data);
        }

        for (int i = 0; i < _event.sheets[0].list.Count; i++)
        {
            DataEvent.Param param = _event.sheets[0].list[i];

            EventData data = new EventData();

            data.eKey = (EventKey)System.Enum.Parse(typeof(EventKey), param.Key);

            // StartEvent names the event that begins the chain; an event naming itself is a chain
            // start and goes to listEventStart.
            data.eStartKey = (EventKey)System.Enum.Parse(typeof(EventKey), param.StartEvent);

            data.bLock = param.Lock;

            data.bDefault = param.Defalut;

            data.bRepeat = param.Repeat;

            data.strDist01 = param.Dist01;
            data.strDist02 = param.Dist02;
            data.strDist03 = param.Dist03;

            // A Cmd cell of "-" leaves the matching arrCmd null; otherwise it is split on '/' and
            // kept as raw strings.
            if (!param.Cmd01.Equals("-"))
                data.arrCmd01 = param.Cmd01.Split('/');

            if (!param.Cmd02.Equals("-"))
                data.arrCmd02 = param.Cmd02.Split('/');

            if (!param.Cmd03.Equals("-"))
                data.arrCmd03 = param.Cmd03.Split('/');

            // Each choice has exactly two sub-destination slots prefilled with eNone; a SubDist
            // cell with more than two slash-separated names throws IndexOutOfRangeException, while
            // fewer leave eNone in the remaining slot.
            data.arrSubDist01 = new EventKey[] { EventKey.eNone, EventKey.eNone };
            data.arrSubDist02 = new EventKey[] { EventKey.eNone, EventKey.eNone };
            data.arrSubDist03 = new EventKey[] { EventKey.eNone, EventKey.eNone };

            split = param.SubDIst01.Split('/');
            for (int i2 = 0; i2 < split.Length; i2++)
            {
                data.arrSubDist01[i2] = (EventKey)System.Enum.Parse(typeof(EventKey), split[i2]);
            }

            // Condition cells are slash lists of "term" or "term,value"; a term without a value
            // gets an empty string, so the two arrays stay the same length. "eA/eB,3" gives terms
            // [eA, eB] and values ["", "3"].
            split = param.CmdTerms01.Split('/');

            data.arrCmdTerms01 = new EventTerms[split.Length];
            data.arrCmdTermsValue01 = new string[data.arrCmdTerms01.Length];

            for (int i2 = 0; i2 < split.Length; i2++)
            {
                split2 = split[i2].Split(',');

                data.arrCmdTerms01[i2] = (EventTerms)System.Enum.Parse(typeof(EventTerms), split2[0]);

                if (split2.Length == 1)
                {
                    data.arrCmdTermsValue01[i2] = string.Empty;
                }
                else
                {
                    data.arrCmdTermsValue01[i2] = split2[1];
                }
            }


            split = param.SubDist02.Split('/');
            for (int i2 = 0; i2 < split.Length; i2++)
            {
                data.arrSubDist02[i2] = (EventKey)System.Enum.Parse(typeof(EventKey), split[i2]);
            }

            split = param.CmdTerms02.Split('/');

            data.arrCmdTerms02 = new EventTerms[split.Length];
            data.arrCmdTermsValue02 = new string[data.arrCmdTerms02.Length];

            for (int i2 = 0; i2 < split.Length; i2++)
            {
                split2 = split[i2].Split(',');

                data.arrCmdTerms02[i2] = (EventTerms)System.Enum.Parse(typeof(EventTerms), split2[0]);

                if (split2.Length == 1)
                {
                    data.arrCmdTermsValue02[i2] = string.Empty;
                }
                else
                {
                    data.arrCmdTermsValue02[i2] = split2[1];
                }
            }


            split = param.SubDist03.Split('/');
            for (int i2 = 0; i2 < split.Length; i2++)
            {
                data.arrSubDist03[i2] = (EventKey)System.Enum.Parse(typeof(EventKey), split[i2]);
            }

            split = param.CmdTerms03.Split('/');

            data.arrCmdTerms03 = new EventTerms[split.Length];
            data.arrCmdTermsValue03 = new string[data.arrCmdTerms03.Length];

            for (int i2 = 0; i2 < split.Length; i2++)
            {
                split2 = split[i2].Split(',');

                data.arrCmdTerms03[i2] = (EventTerms)System.Enum.Parse(typeof(EventTerms), split2[0]);

                if (split2.Length == 1)
                {
                    data.arrCmdTermsValue03[i2] = string.Empty;
                }
                else
                {
                    data.arrCmdTermsValue03[i2] = split2[1];
                }
            }


            // Terms holds the event's own conditions in the same format; only the piece after the
            // first comma is kept as the value.
            split = param.Terms.Split('/');

            data.arrTerms = new EventTerms[split.Length];
            data.arrTermsValue = new string[data.arrTerms.Length];

            for (int i2 = 0; i2 < split.Length; i2++)
            {
                split2 = split[i2].Split(',');

                data.arrTerms[i2] = (EventTerms)System.Enum.Parse(typeof(EventTerms), split2[0]);

                if (split2.Length == 1)
                {
                    data.arrTermsValue[i2] = string.Empty;
                }
                else
                {
                    data.arrTermsValue[i2] = split2[1];
                }
            }

            // The sprite name is stored exactly as written in the sheet, with no suffix added.
            data.strSprite = param.Sprite;

            dictEvent.Add(data.eKey, data);

            if (data.eStartKey == data.eKey)
                listEventStart.Add(data.eKey);
        }

        for (int i = 0; i < _levelup.sheets[0].list.Count; i++)
        {
            DataLevelUp.Param param = _levelup.sheets[0].list[i];

            LevelUpData data = new LevelUpData();

            data.eID = (LevelUpKey)System.Enum.Parse(typeof(LevelUpKey), param.Idx);

            data.fValue = param.Value;
            data.nCost = param.Cost;
            data.nRate = param.Rate;

            dictLevelUp.Add(data.eID, data);
        }

        for (int i = 0; i < _mawang.sheets[0].list.Count; i++)
        {
            DataMawang.Param param = _mawang.sheets[0].list[i];

            MawangData data = new MawangData();

            data.eID = (MawangKey)System.Enum.Parse(typeof(MawangKey), param.Idx);
            // The default skin is parsed on its own and is not added to listSkin by this code.
            data.eDefSkinKey = (UnitSkinKey)System.Enum.Parse(typeof(UnitSkinKey), param.DefSkin);

            data.listSkin = new List<UnitSkinKey>();
            // AvbSkin has no eNone shortcut; every comma-separated piece is parsed as a
            // UnitSkinKey.
            split = param.AvbSkin.Split(',');
            for (int i2 = 0; i2 < split.Length; i2++)
            {
                data.listSkin.Add((UnitSkinKey)System.Enum.Parse(typeof(UnitSkinKey), split[i2]));
            }

            // Preview, sale and non-sale skins, and powers, each treat the exact text eNone as an
            // empty list.
            data.listPreviewSkin = new List<UnitSkinKey>();
            if (param.PreviewSkin != "eNone")
            {
                split = param.PreviewSkin.Split(',');
                for (int i2 = 0; i2 < split.Length; i2++)
                {
                    data.listPreviewSkin.Add((UnitSkinKey)System.Enum.Parse(typeof(UnitSkinKey), split[i2]));
                }
            }

            data.sMonID = (short)param.MonID;

            data.listPower = new List<PowerKey>();

            if (param.Power != "eNone")
            {
                split = param.Power.Split(',');

                for (int i2 = 0; i2 < split.Length; i2++)
                {
                    data.listPower.Add((PowerKey)System.Enum.Parse(typeof(PowerKey), split[i2]));
                }
            }

            data.listSaleSkin = new List<UnitSkinKey>();

            if (param.SaleSkin != "eNone")
            {
                split = param.SaleSkin.Split(',');

                for (int i2 = 0; i2 < split.Length; i2++)
                {
                    data.listSaleSkin.Add((UnitSkinKey)System.Enum.Parse(typeof(UnitSkinKey), split[i2]));
                }
            }

            data.listNoneSaleSkin = new List<UnitSkinKey>();

            if (param.NoneSaleSkin != "eNone")
            {
                split = param.NoneSaleSkin.Split(',');

                for (int i2 = 0; i2 < split.Length; i2++)
                {
                    data.listNoneSaleSkin.Add((UnitSkinKey)System.Enum.Parse(typeof(UnitSkinKey), split[i2]));
                }
            }

            // BeyondTS is a two-level list: '/' separates groups and ',' separates keys within a
            // group, so "eA,eB/eC" gives [[eA, eB], [eC]].
            data.listBeyondTS = new List<List<BeyondTSKey>>();
            if (param.BeyondTS != "eNone")
            {
                split = param.BeyondTS.Split('/');

                for (int i2 = 0; i2 < split.Length; i2++)
                {
                    split2 = split[i2].Split(',');

                    List<BeyondTSKey> list = new List<BeyondTSKey>();

                    for (int i3 = 0; i3 < split2.Length; i3++)
                    {
                        list.Add((BeyondTSKey)System.Enum.Parse(typeof(BeyondTSKey), split2[i3]));
                    }

                    data.listBeyondTS.Add(list);
                }
            }

            dictMawang.Add(data.eID, data);
            // Each mawang's MonID must be unique, or this Add throws.
            dictSIDToMawangKey.Add(data.sMonID, data.eID);
        }

        for (int i = 0; i < _power.sheets[0].list.Count; i++)
        {
            DataPower.Param param = _power.sheets[0].list[i];

            PowerData data = new PowerData();

            data.eID = (PowerKey)System.Enum.Parse(typeof(PowerKey), param.ID);

            // The Type column is read as the power's target type.
            data.eTarget = (TargetFindType)System.Enum.Parse(typeof(TargetFindType), param.Type);

            data.strReplace = param.Replace;

            data.fValue01 = param.V1;
            data.fValue02 = param.V2;
            data.fValue03 = param.V3;
            data.fDmg = param.Dmg;
            data.fAtk = param.ATK;
            data.fValueAtk = param.VATK;

            data.nMinLevel = param.MinLv;
            data.nCost = param.Cost;

            data.strSound = param.Sound == "None" ? string.Empty : param.Sound;
            data.strEffect = param.Effect == "None" ? string.Empty : param.Effect;

            // Power buffs use the same "key,value" slash format as skills but have no level
            // factors.
            if (!param.Buff.Contains("eNone"))
            {
                split = param.Buff.Split('/');

                data.arrBuffKey = new BuffKey[split.Length];
                data.arrBuffValue = new int[split.Length];

                for (int i2 = 0; i2 < split.Length; i2++)
                {
                    split2 = split[i2].Split(',');

                    data.arrBuffKey[i2] = (BuffKey)System.Enum.Parse(typeof(BuffKey), split2[0]);
                    data.arrBuffValue[i2] = int.Parse(split2[1]);
                }
            }
            else
            {
                data.arrBuffKey = new BuffKey[] { };
                data.arrBuffValue = new int[] { };
            }

            data.sUserID = (short)param.User;

            dictPower.Add(data.eID, data);
        }
        
        for (int i = 0; i < _startoption.sheets[0].list.Count; i++)
        {
            DataStartOption.Param param = _startoption.sheets[0].list[i];

            StartOptionData data = new StartOptionData();

            data.eKey = (EventKey)System.Enum.Parse(typeof(EventKey), param.Key);


            if (!param.Cmd.Equals("-"))
                data.arrCmd = param.Cmd.Split('/');


            // Same two-slot rule as events: more than two SubDist names throws, fewer leave eNone.
            data.arrSubDist = new EventKey[] { EventKey.eNone, EventKey.eNone };
            split = param.SubDist.Split('/');
            for (int i2 = 0; i2 < split.Length; i2++)
            {
                data.arrSubDist[i2] = (EventKey)System.Enum.Parse(typeof(EventKey), split[i2]);
            }

            dictStartOption.Add(data.eKey, data);
        }
        
        for (int i = 0; i < _equipment.sheets[0].list.Count; i++)
        {
            DataEquipment.Param param = _equipment.sheets[0].list[i];

            EquipmentData data = new EquipmentData();

            data.sID = (short)param.Id;
            data.bLock = param.Lock;
            data.bShowDic = param.ShowDic;
            data.sOriginMonID = (short)param.Origin;

            data.fHP = param.HP;
            data.fAttack = param.Attack;
            data.bEvent = param.Event;
            data.fDefence = param.Defence;

            data.strIcon = param.Icon;

            data.byGrade = (byte)param.Grade;

            // Skill holds "Random", "-" or a comma list of SkillKey names; "Random" only sets
            // bRandomSkill, and "-" leaves both the list and the flag untouched.
            if (!param.Skill.Equals("Random") && !param.Skill.Equals("-"))
            {
                string[] skills = param.Skill.Split(',');

                for (int j = 0; j < skills.Length; j++)
                {
                    data.listSkill.Add((SkillKey)System.Enum.Parse(typeof(SkillKey), skills[j]));
                }
            }
            else if(param.Skill.Equals("Random"))
            {
                data.bRandomSkill = true;
            }

            dictEquipment.Add(data.sID, data);
        }
        
        for (int i = 0; i < _mwrebirthchar.sheets[0].list.Count; i++)
        {
            DataMWRebirthChar.Param param = _mwrebirthchar.sheets[0].list[i];

            MWRebirthCharData data = new MWRebirthCharData();

            // Each record ties a MWRebirthKey to one mawang; GetMWRebirthChar(MawangKey) later
            // collects them per mawang.
            data.eID = (MWRebirthKey)System.Enum.Parse(typeof(MWRebirthKey), param.Index);

            data.eMawang = (MawangKey)System.Enum.Parse(typeof(MawangKey), param.Mawang);

            data.nLv = param.Lv;
            data.fValue01 = param.Value;
            data.fValue02 = param.V2;

            dictMWRebirthChar.Add(data.eID, data);
        }
        
        for (int i = 0; i < _bossbattle.sheets[0].list.Count; i++)
        {
            DataBossBattle.Param param = _bossbattle.sheets[0].list[i];

            BossBattleData data = new BossBattleData();

            data.nBBCount = param.Cnt;
            data.sBossID = (short)param.Boss;
            data.uScore = (long)param.Score;

            data.listMinionSID = new List<short>();

            // Hero is a comma list of unit IDs parsed as int and narrowed to short; GoddessKeys is
            // a slash list of goddess type names.
            split = param.Hero.Split(',');

            for (int i2 = 0; i2 < split.Length; i2++)
            {
                data.listMinionSID.Add((short)int.Parse(split[i2]));
            }

            data.listGoddess = new List<GoddessType>();

            split = param.GoddessKeys.Split('/');

            for (int i2 = 0; i2 < split.Length; i2++)
            {
                data.listGoddess.Add((GoddessType)System.Enum.Parse(typeof(GoddessType), split[i2]));
            }

            dictBossBattle.Add(data.nBBCount, data);
        }

        for (int i = 0; i < _actionstore.sheets[0].list.Count; i++)
        {
            DataActionStore.Param param = _actionstore.sheets[0].list[i];

            ActionStoreData data = new ActionStoreData();

            data.eKey = (ActionStoreKey)System.Enum.Parse(typeof(ActionStoreKey), param.key);
            data.eType = (TaskKey)System.Enum.Parse(typeof(TaskKey), param.type);

            data.nPrice = param.price;
            data.nInc = param.inc;

            // Active and Sub are stored as read, with no derived lists.
            data.bActive = param.Active;
            data.bSub = param.Sub;

            dictActionStore.Add(data.eKey, data);
        }

        for (int i = 0; i < _difficult.sheets[0].list.Count; i++)
        {
            DataDifficult.Param param = _difficult.sheets[0].list[i];

            DifficultData data = new DifficultData();

            data.eType = (DifficultType)System.Enum.Parse(typeof(DifficultType), param.DiffType);

            data.nLevel = param.Level;

            data.fValue = param.Value;
            data.fExp = param.Exp;

            // bLast is stored per level and not used elsewhere in LoadData.
            data.bLast = param.Last;

            dictDifficult.Add(data.nLevel, data);
        }
        
        // Rebirth packs must load after the rebirth store, because each detail item is looked up
        // with GetRebirthStore to group it by that item's category; an item the store lacks throws
        // KeyNotFoundException.
        for (int i = 0; i < _rebirthstorepack.sheets[0].list.Count; i++)
        {
            DataRebirthStorePack.Param param = _rebirthstorepack.sheets[0].list[i];

            RebirthStorePackData data = new RebirthStorePackData();

            data.eKey = (ValueKey)System.Enum.Parse(typeof(ValueKey), param.Key);

            data.bLock = param.Lock;

            data.nNeedOpen = param.NeedOpen;
            data.nCost = param.Cost;
            data.nRefund = param.Refund;

            data.bNew = param.New;

            data.eCategory = (RebirthStoreCategory)System.Enum.Parse(typeof(RebirthStoreCategory), param.Category);

            data.listDetail = new List<ValueKey>();
            data.dictDetail = new Dictionary<RebirthStoreCategory, List<ValueKey>>();

            // Detail is a comma list of ValueKey names; each is added once to listDetail and to
            // the list for its store category in dictDetail.
            split = param.Detail.Split(',');

            for (int i2 = 0; i2 < split.Length; i2++)
            {
                ValueKey eItem = (ValueKey)System.Enum.Parse(typeof(ValueKey), split[i2]);

                data.listDetail.Add(eItem);

                RebirthStoreData dataItem = GetRebirthStore(eItem);

                if (!data.dictDetail.ContainsKey(dataItem.eCategory))
                {
                    data.dictDetail.Add(dataItem.eCategory, new List<ValueKey>());
                }
                

                data.dictDetail[dataItem.eCategory].Add(eItem);
            }

            // DetailCount swaps the separators: ',' between entries and '/' between key and count.
            // "eX/3" appends eX three times to listDetail and to its category list, and a count of
            // 0 only makes sure that category list exists.
            if (param.DetailCount != "-")
            {
                split = param.DetailCount.Split(',');

                for (int i2 = 0; i2 < split.Length; i2++)
                {
                    split1 = split[i2].Split('/');

                    ValueKey eItem = (ValueKey)System.Enum.Parse(typeof(ValueKey), split1[0]);
                    int nCount = int.Parse(split1[1]);

                    RebirthStoreData dataItem = GetRebirthStore(eItem);

                    if (!data.dictDetail.ContainsKey(dataItem.eCategory))
                    {
                        data.dictDetail.Add(dataItem.eCategory, new List<ValueKey>());
                    }

                    for (int c = 0; c < nCount; c++)
                    {
                        data.listDetail.Add(eItem);
                        data.dictDetail[dataItem.eCategory].Add(eItem);
                    }
                }
            }

            dictRebirthStorePack.Add(data.eKey, data);
        }
        
        for (int i = 0; i < _unitskin.sheets[0].list.Count; i++)
        {
            DataUnitSkin.Param param = _unitskin.sheets[0].list[i];

            UnitSkinData data = new UnitSkinData();

            data.eKey = (UnitSkinKey)System.Enum.Parse(typeof(UnitSkinKey), param.Key);
            data.eType = (UnitSkinType)System.Enum.Parse(typeof(UnitSkinType), param.Type);

            data.strController = param.Controller;
            data.strSprite = param.Sprite;

            data.sUnitIdx = (short)param.UnitIdx;

            data.bChallenge = param.Challenge;

            data.isAppearance = param.Appearance;

            // Wake and beyond skins are also indexed by unit, one of each per unit; other skin
            // types live only in dictUnitSkin.
            if (data.eType == UnitSkinType.eWake)
            {
                dictWakeSkin.Add(data.sUnitIdx, data.eKey);
            }
            else if (data.eType == UnitSkinType.eBeyond)
            {
                dictBeyondSkin.Add(data.sUnitIdx, data.eKey);
            }

            dictUnitSkin.Add(data.eKey, data);
        }
        
        for (int i = 0; i < _heroupgradecard.sheets[0].list.Count; i++)
        {
            DataHeroUpgradeCard.Param param = _heroupgradecard.sheets[0].list[i];

            HeroUpgradeCardData data = new HeroUpgradeCardData();

            data.eKey = (HeroUpgradeKey)System.Enum.Parse(typeof(HeroUpgradeKey), param.Key);

            data.fValue = param.Value;
            data.fValue2 = param.Value2;
            data.nBonus = param.Bonus;

            // A "-" in Buff, Icon or Invoke becomes eNone instead of being parsed.
            if (!param.Buff.Equals("-"))
            {
                data.eBuffkey = (BuffKey)System.Enum.Parse(typeof(BuffKey), param.Buff);
            }
            else
            {
                data.eBuffkey = BuffKey.eNone;
            }

            if (!param.Icon.Equals("-"))
            {
                data.eBuffIcon = (BuffKey)System.Enum.Parse(typeof(BuffKey), param.Icon);
            }
            else
            {
                data.eBuffIcon = BuffKey.eNone;
            }

            data.eUserType = (UnitType)System.Enum.Parse(typeof(UnitType), param.User);

            if (!param.Invoke.Equals("-"))
            {
                data.eInvokeType = (BuffInvoke)System.Enum.Parse(typeof(BuffInvoke), param.Invoke);
            }
            else
            {
                data.eInvokeType = BuffInvoke.eNone;
            }

            data.nStep = param.Step;
            data.strSprite = param.Sprite;

            data.bActive = param.Active;

            // Cmd has no "-" shortcut and must always name a HeroUpgradeCmd.
            data.eCmd = (HeroUpgradeCmd)System.Enum.Parse(typeof(HeroUpgradeCmd), param.Cmd);

            data.str = param.String;

            data.nSeason = param.Season;

            dictHeroUpgrade.Add(data.eKey, data);
        }
        
        for (int i = 0; i < _challengebattle.sheets[0].list.Count; i++)
        {
            DataChallengeBattle.Param param = _challengebattle.sheets[0].list[i];

            ChallengeBattleData data = new ChallengeBattleData();

            data.eKey = (ChallengeBattleKey)System.Enum.Parse(typeof(ChallengeBattleKey), param.Key);

            // Difficult is a comma list of integers kept in order.
            data.listDifficult = new List<int>();

            split = param.Difficult.Split(',');

            for (int i2 = 0; i2 < split.Length; i2++)
            {
                data.listDifficult.Add(int.Parse(split[i2]));
            }

            data.listReward = new List<string>();
            data.listRewardType = new List<ItemType>();
            data.listRewardCnt = new List<int>();

            // Each reward cell is "ItemType,key"; the tiers are appended Easy, Normal, Hard,
            // Legend, so indexes 0 to 3 match the clear checks in PlayerUnlockDataSetting and the
            // listRewardCnt indexes in the nTotal* properties.
            split1 = param.RewardEasy.Split(',');
            data.listRewardType.Add((ItemType)System.Enum.Parse(typeof(ItemType), split1[0]));
            data.listReward.Add(split1[1]);
            data.listRewardCnt.Add(param.RewardEasyCnt);

            split1 = param.RewardNormal.Split(',');
            data.listRewardType.Add((ItemType)System.Enum.Parse(typeof(ItemType), split1[0]));
            data.listReward.Add(split1[1]);
            data.listRewardCnt.Add(param.RewardNormalCnt);

            split1 = param.RewardHard.Split(',');
            data.listRewardType.Add((ItemType)System.Enum.Parse(typeof(ItemType), split1[0]));
            data.listReward.Add(split1[1]);
            data.listRewardCnt.Add(param.RewardHardCnt);

            split1 = param.RewardLegend.Split(',');
            data.listRewardType.Add((ItemType)System.Enum.Parse(typeof(ItemType), split1[0]));
            data.listReward.Add(split1[1]);
            data.listRewardCnt.Add(param.RewardLegendCnt);

            dictChallengeBattle.Add(data.eKey, data);
        }

        for (int i = 0; i < _book.sheets[0].list.Count; i++)
        {
            DataBook.Param param = _book.sheets[0].list[i];

            BookData data = new BookData();

            data.nIdx = param.Idx;
            data.eKey = (BookKey)System.Enum.Parse(typeof(BookKey), param.Key);

            data.fValue = param.V1;

            // Book buffs use the same "key,value" slash format and the same eNone substring test
            // as skills.
            if (!param.Buff.Contains("eNone"))
            {
                split = param.Buff.Split('/');
                
                data.arrBuffKey = new BuffKey[split.Length];
                data.arrBuffVal = new int[split.Length];

                for (int i2 = 0; i2 < split.Length; i2++)
                {
                    split2 = split[i2].Split(',');

                    data.arrBuffKey[i2] = (BuffKey)System.Enum.Parse(typeof(BuffKey), split2[0]);
                    data.arrBuffVal[i2] = int.Parse(split2[1]);
                }
            }
            else
            {
                data.arrBuffKey = new BuffKey[] { };
                data.arrBuffVal = new int[] { };
            }

            data.nClear = param.Clear;
            data.bLock = param.Lock;

            data.nMaxRead = param.MaxRead;

            // The grade comes from the column named Garde.
            data.byGrade = (byte)param.Garde;
            data.nVolume = param.Volume;

            // A PreRead of "-" means no prerequisite book; RefreshAbleBook treats eNone as always
            // met.
            if (param.PreRead.Equals("-"))
            { 
                data.ePreRead = BookKey.eNone;
            }
            else
            {
                data.ePreRead = (BookKey)System.Enum.Parse(typeof(BookKey), param.PreRead);
            }

            data.strNameKey = param.NameKey;
            data.strDescKey = param.DescKey;

            // nTotalReadCnt starts equal to the Clear count from the sheet.
            data.nTotalReadCnt = data.nClear;

            dictBook.Add(data.eKey, data);
        }

        for (int i = 0; i < _torturetool.sheets[0].list.Count; i++)
        {
            DataTortureTool.Param param = _torturetool.sheets[0].list[i];

            TortureToolData data = new TortureToolData();

            data.eKey = (TortureToolKey)System.Enum.Parse(typeof(TortureToolKey), param.Key);
            // Basic tools are also listed in listBasicTortureTool.
            data.bBasic = param.Basic;

            data.nDay = param.Day;
            data.fValue = param.Value;

            dictTortureTool.Add(data.eKey, data);

            if(data.bBasic)
            {
                listBasicTortureTool.Add(data.eKey);
            }
        }

        for (int i = 0; i < _tortureeffect.sheets[0].list.Count; i++)
        {
            DataTortureEffect.Param param = _tortureeffect.sheets[0].list[i];

            TortureEffectData data = new TortureEffectData();

            // One effect row per hero, keyed by HeroID; the six lists are always created, and
            // unlike the buff cells only an exact eNone counts as empty.
            data.sHeroID = (short)param.HeroID;
            data.listBad = new List<TortureToolKey>();
            data.listBest = new List<TortureToolKey>();
            data.listFail = new List<TortureToolKey>();
            data.listImmune = new List<TortureToolKey>();
            data.listNice = new List<TortureToolKey>();
            data.listNormal = new List<TortureToolKey>();

            if (!param.Bad.Equals("eNone"))
            {
                split = param.Bad.Split(',');
                for (int i2 = 0; i2 < split.Length; i2++)
                {
                    var kind = (TortureToolKey)System.Enum.Parse(typeof(TortureToolKey), split[i2]);
                    data.listBad.Add(kind);
                }
            }
            
            if (!param.Best.Equals("eNone"))
            {
                split = param.Best.Split(',');
                for (int i2 = 0; i2 < split.Length; i2++)
                {
                    var kind = (TortureToolKey)System.Enum.Parse(typeof(TortureToolKey), split[i2]);
                    data.listBest.Add(kind);
                }
            }
            
            if (!param.Fail.Equals("eNone"))
            {
                split = param.Fail.Split(',');
                for (int i2 = 0; i2 < split.Length; i2++)
                {
                    var kind = (TortureToolKey)System.Enum.Parse(typeof(TortureToolKey), split[i2]);
                    data.listFail.Add(kind);
                }
            }
            
            if (!param.Immune.Equals("eNone"))
            {
                split = param.Immune.Split(',');
                for (int i2 = 0; i2 < split.Length; i2++)
                {
                    var kind = (TortureToolKey)System.Enum.Parse(typeof(TortureToolKey), split[i2]);
                    data.listImmune.Add(kind);
                }
            }
            
            if (!param.Nice.Equals("eNone"))
            {
                split = param.Nice.Split(',');
                for (int i2 = 0; i2 < split.Length; i2++)
                {
                    var kind = (TortureToolKey)System.Enum.Parse(typeof(TortureToolKey), split[i2]);
                    data.listNice.Add(kind);
                }
            }
            
            if (!param.Normal.Equals("eNone"))
            {
                split = param.Normal.Split(',');
                for (int i2 = 0; i2 < split.Length; i2++)
                {
                    var kind = (TortureToolKey)System.Enum.Parse(typeof(TortureToolKey), split[i2]);
                    data.listNormal.Add(kind);
                }
            }

            dictTortureEffect.Add(data.sHeroID, data);
        }

        for (int i = 0; i < _world.sheets[0].list.Count; i++)
        {
            DataWorld.Param param = _world.sheets[0].list[i];

            WorldData data = new WorldData();

            data.eKey = (WorldKey)System.Enum.Parse(typeof(WorldKey), param.Key);

            data.fValue = param.Value;

            data.nChance = param.Chance;
            // Buff must always name a BuffKey; there is no "-" or eNone shortcut here.
            data.eBuff = (BuffKey)System.Enum.Parse(typeof(BuffKey), param.Buff);

            data.bReduceNormal = param.ReduceNormal;

            data.bLock = param.Lock;

            dictWorld.Add(data.eKey, data);

            // Only worlds unlocked in the sheet add their Chance to nWorldTotalChance.
            if(!data.bLock)
                nWorldTotalChance += data.nChance;
        }

        for (int i = 0; i < _beyondts.sheets[0].list.Count; i++)
        {
            DataBeyondTS.Param param = _beyondts.sheets[0].list[i];

            BeyondTSData data = new BeyondTSData();

            data.eKey = (BeyondTSKey)System.Enum.Parse(typeof(BeyondTSKey), param.Key);

            data.bPercent = param.Percent;
            data.fValue = param.Value;
            data.nMax = param.Max;

            // Name and description resolve now through GetStrings, so strings must already be
            // loaded; a missing key leaves the key text itself.
            data.strName = GetStrings("BEYONDTS_" + data.eKey.ToString());
            data.strDesc = GetStrings("BEYONDTSDSC_" + data.eKey.ToString());

            data.listBuff = new List<BuffKey>();
            if (param.Buff != "eNone")
            {
                var buffArr = param.Buff.Split(',');

                for (int i2 = 0; i2 < buffArr.Length; i2++)
                {
                    data.listBuff.Add((BuffKey)System.Enum.Parse(typeof(BuffKey), buffArr[i2]));
                }
            }

            // Each placeholder [BUFF_i] in name and description becomes the i-th buff's name
            // inside an orange rich-text color tag: with listBuff [eX, eY], [BUFF_1] shows eY's
            // name. Every listed buff must exist in dictBuff or GetBuff throws.
            for (int i2 = 0; i2 < data.listBuff.Count; i2++)
            {
                var buffName = GetBuff(data.listBuff[i2]).strName;
                data.strName = data.strName.Replace("[BUFF_" + i2 + "]", "<color=orange>" + buffName + "</color>");
                data.strDesc = data.strDesc.Replace("[BUFF_" + i2 + "]", "<color=orange>" + buffName + "</color>");
            }

            dictBeyondTS.Add(data.eKey, data);
        }

        for (int i = 0; i < _roomcomponent.sheets[0].list.Count; i++)
        {
            DataRoomComponent.Param param = _roomcomponent.sheets[0].list[i];

            RoomComponentData data = new RoomComponentData();

            // Each component records the room type it belongs to, which GetRoomComponentDataByType
            // filters on.
            data.eKey = (RoomComponentKey)System.Enum.Parse(typeof(RoomComponentKey), param.Key);

            data.eType = (RoomType)System.Enum.Parse(typeof(RoomType), param.Type);

            data.fValue = param.Value;
            data.fMaxValue = param.MaxValue;

            data.nMinDifficult = param.MinDifficult;

            dictRoomComponent.Add(data.eKey, data);
        }

        for (int i = 0; i < _customdifficult.sheets[0].list.Count; i++)
        {
            DataCustomDifficult.Param param = _customdifficult.sheets[0].list[i];

            CustomDifficultData data = new CustomDifficultData();

            // The idx column holds the CustomDifficultKey name.
            data.eKey = (CustomDifficultKey)System.Enum.Parse(typeof(CustomDifficultKey), param.idx);

            data.fBase1 = param.Base1;
            data.fGrow1 = param.Grow1;
            data.fMultiple1 = param.Multiple1;

            data.fBase2 = param.Base2;
            data.fGrow2 = param.Grow2;
            data.fMultiple2 = param.Multiple2;

            data.nMaxLv = param.MaxLv;
            data.fRewardBase = param.RewardBase;
            data.fRewardGrow = param.RewardGrow;

            dictCustomDifficult.Add(data.eKey, data);
        }

        // bLoaded is set before the derived lists are built, so an exception in the steps below
        // still leaves the tables marked as loaded.
        bLoaded = true;

        // Builds the unlock lists from sheet flags and then the player's saved unlocks; that step
        // reads GC.current, which must already be set at this point.
        ResetMWUnlockItem();

        // Recomputes eDarkRoad's monster slots from the rebirth store factors.
        RefreshGameData();

        // Reverse index for rooms: for each room key, append every room whose recipe contains it.
        // Room X made from A, A, B is added once under A, since Contains ignores the count, once
        // under B, and was already seeded under X. The scan is rooms times rooms.
        List<RoomKey> listRoomKey1 = new List<RoomKey>(dictRecipeUsedRoom.Keys);
        List<RoomData> listRoomData = new List<RoomData>(dictRoomKind.Values);

        for (int i = 0; i < listRoomKey1.Count; i++)
        {
            for(int j = 0; j < listRoomData.Count; ++j)
            {
                if(listRoomData[j].listRecipe.Contains(listRoomKey1[i]))
                {
                    dictRecipeUsedRoom[listRoomKey1[i]].Add(listRoomData[j]);
                }
            }
        }

        // The same reverse index for units, keyed by unit ID, with the same once-per-recipe rule.
        List<short> listMonsKey1 = new List<short>(dictRecipeUsedUnit.Keys);
        List<UnitData> listMonsData = new List<UnitData>(dictUnit.Values);

        for (int i = 0; i < listMonsKey1.Count; i++)
        {
            for (int j = 0; j < listMonsData.Count; j++)
            {
                if (listMonsData[j].listRecipe.Contains(listMonsKey1[i]))
                {
                    dictRecipeUsedUnit[listMonsKey1[i]].Add(listMonsData[j]);
                }
            }
        }
    }

    /// <summary>
    /// Re-resolves every BeyondTS name and description from dictString with the same [BUFF_i]
    /// substitution as LoadData, so the texts follow whatever dictString and GC.option.nLanguage
    /// hold when it is called.
    /// </summary>
    public static void RefreshBeyondText()
    {
        foreach (KeyValuePair<BeyondTSKey, BeyondTSData> data in dictBeyondTS)
        {
            data.Value.strName = GetStrings("BEYONDTS_" + data.Key.ToString());
            data.Value.strDesc = GetStrings("BEYONDTSDSC_" + data.Key.ToString());

            for (int i2 = 0; i2 < data.Value.listBuff.Count; i2++)
            {
                var buffName = GetBuff(data.Value.listBuff[i2]).strName;
                data.Value.strName = data.Value.strName.Replace("[BUFF_" + i2 + "]", "<color=orange>" + buffName + "</color>");
                data.Value.strDesc = data.Value.strDesc.Replace("[BUFF_" + i2 + "]", "<color=orange>" + buffName + "</color>");
            }
        }
    }

    public static QuestData GetQuest(QuestType eType)
    {
        return dictQuest[eType];
    }

    public static BlueprintData GetBlueprint(string strID)
    {
        return dictBlueprint[strID];
    }

    public static UnitData GetUnit(short sID)
    {
        return dictUnit[sID];
    }

    public static SkillData GetSkill(SkillKey eID)
    {
        return dictSkill[eID];
    }

    public static RoomData GetRoom(RoomKey eType)
    {
        return dictRoomKind[eType];
    }

    /// <summary>
    /// Falls back twice: an unknown ID returns the ID itself, and a language index at or past the
    /// entry's column count returns column 0. With five columns, nLanguage 2 returns the Eng column
    /// and nLanguage 7 the Kor column.
    /// </summary>
    public static string GetStrings(string strID)
    {
        if (!dictString.ContainsKey(strID))
            return strID;

        if (dictString[strID].Count <= GC.option.nLanguage)
            return dictString[strID][0];

        return dictString[strID][GC.option.nLanguage];
    }

    public static bool IsTurnbaseBuff(BuffKey eID)
    {
        return listTurnBuff.Contains(eID);
    }

    /// <summary>
    /// True only for dispellable buffs, since arrBuffDebuff stores 0 for anything that cannot be
    /// dispelled.
    /// </summary>
    public static bool IsBuff(BuffKey eID)
    {
        return arrBuffDebuff[(int)eID] == 1;
    }

    public static bool IsDebuff(BuffKey eID)
    {
        return arrBuffDebuff[(int)eID] == 2;
    }

    public static RebirthStoreData GetRebirthStore(ValueKey eKey)
    {
        return dictRebirthStore[eKey];
    }

    public static ActionData GetAction(TaskKey eKey)
    {
        return dictAction[eKey];
    }

    public static EggData GetEgg(short sID)
    {
        return dictEgg[sID];
    }


    /// <summary>
    /// Grade bounds are inclusive, so min 1 and max 2 keep grades 1 and 2. bSpecial adds recipe
    /// monsters and swaps the exclusion list to GC.listAbsentMonsterForRush; without it
    /// GC.listAbsentMonster applies.
    /// </summary>
    public static List<UnitData> GetMonsterByGrade(byte byGradeMin, byte byGradeMax, bool bSpecial = false, bool bRemoveUnique = false)
    {
        List<UnitData> unlock = new List<UnitData>();

        List<UnitData> all = new List<UnitData>();
        all.AddRange(listUnlockMonster);

        if(bSpecial)
        {
            all.AddRange(listUnlockModiMonster);
        }

        for (int i = 0; i < all.Count; i++)
        {
            if(!bSpecial)
            {
                if (GC.listAbsentMonster.Contains(all[i].sID))
                    continue;
            }
            else
            {
                if (GC.listAbsentMonsterForRush.Contains(all[i].sID))
                    continue;
            }

            if (all[i].byGrade < byGradeMin)
                continue;

            if (all[i].byGrade > byGradeMax)
                continue;

            // bRemoveUnique also drops monsters for which GC.CheckSpecialModiMonster returns true.
            if (bRemoveUnique && GC.CheckSpecialModiMonster(all[i].sID))
                continue;

            unlock.Add(all[i]);
        }

        return unlock;
    }

    /// <summary>
    /// Filters listHero between grade 0 and the cap from GetHeroGradeMax, applying the rules in
    /// IsCorrectHeroGrade.
    /// </summary>
    public static List<UnitData> GetHeroByGrade(TaskKey eBattleKind, bool bRemoveGoddessHero = false, bool bRemoveEvent = false)
    {
        int gradeMin = 0;
        int gradeMax = GetHeroGradeMax(eBattleKind);

        List<UnitData> list = new List<UnitData>();

        for (int i = 0; i < listHero.Count; i++)
        {
            if (IsCorrectHeroGrade(listHero[i], gradeMin, gradeMax, eBattleKind, bRemoveGoddessHero, bRemoveEvent))
            {
                list.Add(listHero[i]);
            }
        }

        return list;
    }

    /// <summary>
    /// Rush mode allows grades up to min(100, 10 × GC.nBossBattle) + 5, other modes up to min(100,
    /// GC.nBossBattle); eSpecialBattle and GC.nDifficult above 20 each add 5. Rush with
    /// GC.nBossBattle 3, a special battle and GC.nDifficult 25 gives 30 + 5 + 5 + 5 = 45.
    /// </summary>
    private static int GetHeroGradeMax(TaskKey eBattleKind)
    {
        int gradeMax = 0;

        if (GC.current.eBattleMode == BattleMode.eRush)
        {
            gradeMax = (byte)(Mathf.Min(100, GC.nBossBattle * 10)+5);
        }
        else
        {
            gradeMax = (byte)Mathf.Min(100, GC.nBossBattle);
        }

        if (eBattleKind == TaskKey.eSpecialBattle)
        {
            gradeMax += 5;
        }

        if (GC.nDifficult > 20)
        {
            gradeMax += 5;
        }

        return gradeMax;
    }

    /// <summary>
    /// The grade range compares byShowGrade, not byGrade, and a unit whose MinDifficult exceeds
    /// GC.nDifficult is rejected.
    /// </summary>
    private static bool IsCorrectHeroGrade(UnitData unit, int gradeMin, int gradeMax, TaskKey eBattleKind, bool bRemoveGoddessHero, bool bRemoveEvent)
    {
        if(unit.byShowGrade < gradeMin)
            return false;

        if (unit.byShowGrade > gradeMax)
            return false;

        if (unit.nMinDifficult > GC.nDifficult)
            return false;

        // Special heroes appear only in eSpecialBattle and general heroes only outside it, except
        // in a Rush boss battle once GC.current.nDay reaches 1000, where both kinds pass.
        if (GC.current.eBattleMode != BattleMode.eRush || eBattleKind != TaskKey.eBossBattle || (int)GC.current.nDay < 1000)
        {
            if (eBattleKind == TaskKey.eSpecialBattle && unit.eUnitType == UnitType.eHeroGeneral)
                return false;

            if (eBattleKind != TaskKey.eSpecialBattle && unit.eUnitType == UnitType.eHeroSpecial)
                return false;
        }

        // Goddess heroes pass only in Rush mode, and bRemoveGoddessHero drops them there as well.
        if (GC.current.eBattleMode != BattleMode.eRush && unit.eUnitType == UnitType.eHeroGoddess)
            return false;

        if (bRemoveGoddessHero && unit.eUnitType == UnitType.eHeroGoddess)
            return false;

        // bRemoveEvent drops event heroes and also the unit with ID 10023.
        if (bRemoveEvent)
        {
            if (unit.bEvent) return false;

            if (unit.sID == 10023) return false;
        }

        return true;
    }

    public static BuffData GetBuff(BuffKey eID)
    {
        return dictBuff[eID];
    }

    public static RelicData GetRelic(RelicKey eKey)
    {
        return dictRelic[eKey];
    }

    public static EventData GetEvent(EventKey eKey)
    {
        return dictEvent[eKey];
    }

    public static StartOptionData GetStartOption(EventKey eKey)
    {
        return dictStartOption[eKey];
    }

    /// <summary>
    /// Non-looping unlocked relics of exactly byGrade, skipping absent ones and relics tied to a
    /// mawang other than GC.current.eMawang.
    /// </summary>
    public static List<RelicData> GetUnlockRelicByGrade(byte byGrade)
    {
        List<RelicData> unlock = new List<RelicData>();

        for (int i = 0; i < listUnlockRelic.Count; i++)
        {
            if (GC.listAbsentRelic.Contains(listUnlockRelic[i].eKey))
                continue;

            if (listUnlockRelic[i].byGrade != byGrade)
                continue;

            if (listUnlockRelic[i].eMawang != MawangKey.eNone && listUnlockRelic[i].eMawang != GC.current.eMawang)
                continue;

            unlock.Add(listUnlockRelic[i]);
        }

        return unlock;
    }

    /// <summary>
    /// Looping relics of grade 2 or lower, as keys; GetUnlockRepeatBossRelic takes grades 3 and up,
    /// so between them they cover every looping relic that passes the other filters.
    /// </summary>
    public static List<RelicKey> GetUnlockRepeatRelic()
    {
        List<RelicKey> unlock = new List<RelicKey>();

        for (int i = 0; i < listUnlockRepeatRelic.Count; i++)
        {
            if (GC.listAbsentRelic.Contains(listUnlockRepeatRelic[i].eKey))
                continue;

            if (listUnlockRepeatRelic[i].byGrade > 2)
                continue;

            if (listUnlockRepeatRelic[i].eMawang != MawangKey.eNone && listUnlockRepeatRelic[i].eMawang != GC.current.eMawang)
                continue;

            unlock.Add(listUnlockRepeatRelic[i].eKey);
        }

        return unlock;
    }

    /// <summary>
    /// Looping relics of exactly byGrade, returning the records instead of keys.
    /// </summary>
    public static List<RelicData> GetUnlockRelicByGradeByGrade(byte byGrade)
    {
        List<RelicData> unlock = new List<RelicData>();

        for (int i = 0; i < listUnlockRepeatRelic.Count; i++)
        {
            if (GC.listAbsentRelic.Contains(listUnlockRepeatRelic[i].eKey))
                continue;

            if (listUnlockRepeatRelic[i].byGrade != byGrade)
                continue;

            if (listUnlockRepeatRelic[i].eMawang != MawangKey.eNone && listUnlockRepeatRelic[i].eMawang != GC.current.eMawang)
                continue;

            unlock.Add(listUnlockRepeatRelic[i]);
        }

        return unlock;
    }

    public static List<RelicKey> GetUnlockRepeatBossRelic()
    {
        List<RelicKey> unlock = new List<RelicKey>();

        for (int i = 0; i < listUnlockRepeatRelic.Count; i++)
        {
            if (GC.listAbsentRelic.Contains(listUnlockRepeatRelic[i].eKey))
                continue;

            if (listUnlockRepeatRelic[i].byGrade < 3)
                continue;

            if (listUnlockRepeatRelic[i].eMawang != MawangKey.eNone && listUnlockRepeatRelic[i].eMawang != GC.current.eMawang)
                continue;

            unlock.Add(listUnlockRepeatRelic[i].eKey);
        }

        return unlock;
    }

    /// <summary>
    /// eNext shows three spaces instead of a label; every other command reads the string COMMAND_
    /// plus the enum name, falling back to that key if the string is missing.
    /// </summary>
    public static string GetEventCmdMsg(EventCmd eCmd)
    {
        return eCmd == EventCmd.eNext ? "   " : GetStrings("COMMAND_" + eCmd.ToString());
    }

    /// <summary>
    /// Shrines come from listUnlockShrine and every other type from listUnlockRoom only, so recipe
    /// rooms never appear here; the room type is still checked per entry.
    /// </summary>
    public static List<RoomData> GetUnlockRoomByType(RoomType eType)
    {
        List<RoomData> unlock = new List<RoomData>();

        List<RoomData> list = null;

        if (eType != RoomType.eShrine)
        {
            list = listUnlockRoom;
        }
        else
        {
            list = listUnlockShrine;
        }

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].eRoomType == eType && !GC.listAbsentRoom.Contains(list[i].eRoomKey))
                unlock.Add(list[i]);
        }

        return unlock;
    }

    public static LevelUpData GetLevelUp(LevelUpKey eID)
    {
        return dictLevelUp[eID];
    }

    /// <summary>
    /// Exact grade match over plain unlocked rooms, plus recipe rooms when bSpecial is set; the
    /// other flags then remove special recipe rooms, altars and prisons.
    /// </summary>
    public static List<RoomData> GetRoomByGrade(byte byGrade, bool bSpecial = false, bool bRemoveUnique = false, bool bRemoveAlter = false, bool bRemovePrison = false)
    {
        List<RoomData> unlock = new List<RoomData>();

        List<RoomData> list = new List<RoomData>();

        list.AddRange(listUnlockRoom);

        if(bSpecial)
        {
            list.AddRange(listUnlockModiRoom);
        }

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].byGrade != byGrade)
                continue;

            if (GC.listAbsentRoom.Contains(list[i].eRoomKey))
                continue;

            if (bRemoveUnique && GC.CheckSpecialModiRoom(list[i].eRoomKey))
                continue;

            if(bRemoveAlter && list[i].bAlter)
                continue;

            if (bRemovePrison && list[i].bPrison)
                continue;

            unlock.Add(list[i]);
        }

        return unlock;
    }

    /// <summary>
    /// Copies the list into an array and defers to the array overload.
    /// </summary>
    public static byte GetRandomRoomGrade(List<int> listGrade)
    {
        int[] list = new int[listGrade.Count];

        for(int i = 0; i < listGrade.Count; ++i)
        {
            list[i] = listGrade[i];
        }

        return GetRandomRoomGrade(list);
    }

    /// <summary>
    /// Weighted pick in which each entry weighs aryRoomGradeRate at its grade. For {1, 2} the
    /// weights are 50 and 20, total 70: a draw of 60 falls in [50, 70) and returns grade 2, and a
    /// draw of 10 returns grade 1. Both fallbacks index into arrGrade, so it must not be empty.
    /// </summary>
    public static byte GetRandomRoomGrade(int[] arrGrade)
    {
        int nTotalRate = 0;

        for (int i = 0; i < arrGrade.Length; i++)
        {
            nTotalRate += aryRoomGradeRate[arrGrade[i]];
        }

        int nRate = GC.GetRandom(0, nTotalRate);
        int nCurrent = 0;
        
        // A draw at or above the total maps to the last grade; any other draw the loop cannot
        // place returns the first grade.
        if (nRate >= nTotalRate)
            return (byte)arrGrade[arrGrade.Length - 1];

        for (int i = 0; i < arrGrade.Length; i++)
        {
            if (nCurrent <= nRate && nRate < nCurrent + aryRoomGradeRate[arrGrade[i]])
            {
                return (byte)arrGrade[i];
            }

            nCurrent += aryRoomGradeRate[arrGrade[i]];
        }

        return (byte)arrGrade[0];
    }

    /// <summary>
    /// The same weighted pick with aryGradeRate: for {0, 1, 2} the weights 100, 35 and 10 total
    /// 145, and a draw of 120 lands in [100, 135) and returns grade 1.
    /// </summary>
    public static byte GetRandomGrade(int[] arrGrade)
    {
        int nTotalRate = 0;

        for (int i = 0; i < arrGrade.Length; i++)
        {
            nTotalRate += aryGradeRate[arrGrade[i]];
        }

        int nRate = GC.GetRandom(0, nTotalRate);
        int nCurrent = 0;
        
        if (nRate >= nTotalRate)
            return (byte)arrGrade[arrGrade.Length - 1];

        for (int i = 0; i < arrGrade.Length; i++)
        {
            if (nCurrent <= nRate && nRate < nCurrent + aryGradeRate[arrGrade[i]])
            {
                return (byte)arrGrade[i];
            }

            nCurrent += aryGradeRate[arrGrade[i]];
        }
        return (byte)arrGrade[0];
    }
    
    public static MawangData GetMawang(MawangKey eID)
    {
        return dictMawang[eID];
    }
    
    public static PowerData GetPower(PowerKey eID)
    {
        return dictPower[eID];
    }

    /// <summary>
    /// Picks among all start options after removing eStartOption11 while the ePoorTenant challenge
    /// is played and eStartOption6 during eCareMawang. eStartOptionEnd is never returned; the pick
    /// repeats until another option comes up, so at least one other option must remain or the loop
    /// does not end.
    /// </summary>
    public static StartOptionData eRandomStartOption
    {
        get
        { 
            List<StartOptionData> listData = new List<StartOptionData>(dictStartOption.Values);

            if (GC.isPlayingChallenge(ChallengeBattleKey.ePoorTenant))
            {
                if(listData.Contains(GetStartOption(EventKey.eStartOption11)))
                    listData.Remove(GetStartOption(EventKey.eStartOption11));
            }

            if (GC.isPlayingChallenge(ChallengeBattleKey.eCareMawang))
            {
                if (listData.Contains(GetStartOption(EventKey.eStartOption6)))
                    listData.Remove(GetStartOption(EventKey.eStartOption6));
            }



            StartOptionData data = listData[GC.GetRandom(0, listData.Count)];

            while (data.eKey.Equals(EventKey.eStartOptionEnd))
            {
                data = listData[GC.GetRandom(0, listData.Count)];
            }

            return data;
        }
    }
    
    /// <summary>
    /// Rebuilds every unlock and lock list from scratch: the sheet Lock flags place each record
    /// first, then PlayerUnlockDataSetting applies the player's own unlocks from GC.current.
    /// </summary>
    public static void ResetMWUnlockItem()
    {
        listUnlockRoom.Clear();
        listUnlockModiRoom.Clear();
        listUnlockRelic.Clear();
        listUnlockRepeatRelic.Clear();
        listUnlockShrine.Clear();
        listUnlockMonster.Clear();
        listUnlockModiMonster.Clear();
        listUnlockEquipment.Clear();
        listUnlockRareEquip.Clear();
        listUnlockMawang.Clear();
        listUnlockSkill.Clear();
        listUnlockBook.Clear();
        listUnlockEvent.Clear();
        listUnlockWorld.Clear();
        listUnlockRoomComponent.Clear();

        listLockRelic.Clear();
        listLockRoom.Clear();
        listLockMonster.Clear();
        listLockEvent.Clear();
        listLockWorld.Clear();

        // listHero is rebuilt with the rest, although heroes are never sorted by lock.
        listHero.Clear();

        List<RoomData> listRoom = new List<RoomData>(dictRoomKind.Values);
        for(var i = 0; i < listRoom.Count; i++)
        {
            RoomData data = listRoom[i];

            // Rooms whose key is eNone or the zero value are skipped and land in no list.
            if (data.eRoomKey == RoomKey.eNone || data.eRoomKey == 0)
                continue;

            // Locked shrines and locked recipe rooms go to no list; only plain rooms are split
            // between listUnlockRoom and listLockRoom, so dataRandomLockRoom only ever offers
            // plain rooms.
            if (data.eRoomType == RoomType.eShrine)
            {
                if (!data.bLock)
                    listUnlockShrine.Add(data);
            }
            else if (data.listRecipe.Count > 0)
            {
                if (!data.bLock)
                    listUnlockModiRoom.Add(data);
            }
            else
            {
                if (!data.bLock)
                    listUnlockRoom.Add(data);
                else
                    listLockRoom.Add(data);

                continue;
            }
        }

        List<RoomComponentData> listRoomComponent = new List<RoomComponentData>(dictRoomComponent.Values);
        for (var i = 0; i < listRoomComponent.Count; i++)
        {
            listUnlockRoomComponent.Add(listRoomComponent[i]);
        }

        List<RelicData> listRelic = new List<RelicData>(dictRelic.Values);
        // Locked relics go to listLockRelic whether they loop or not; unlocked ones are split by
        // Loop.
        for (var i = 0; i < listRelic.Count; i++)
        {
            if(listRelic[i].bLock)
            {
                listLockRelic.Add(listRelic[i]);
            }
            else if(listRelic[i].bLoop)
            {
                listUnlockRepeatRelic.Add(listRelic[i]);
            }
            else
            {
                listUnlockRelic.Add(listRelic[i]);
            }
        }

        List<WorldData> listWorld = new List<WorldData>(dictWorld.Values);
        for (var i = 0; i < listWorld.Count; i++)
        {
            if (listWorld[i].bLock)
            {
                listLockWorld.Add(listWorld[i]);
            }
            else
            {
                listUnlockWorld.Add(listWorld[i]);
            }
        }

        List<EventData> listEvent = new List<EventData>(dictEvent.Values);
        for (var i = 0; i < listEvent.Count; i++)
        {
            if(listEvent[i].bLock)
            {
                listLockEvent.Add(listEvent[i]);
            }
            else
            {
                listUnlockEvent.Add(listEvent[i]);
            }
        }

        List<UnitData> listUnit = new List<UnitData>(dictUnit.Values);
        for (var i = 0; i < listUnit.Count; i++)
        {
            UnitData data = listUnit[i];

            // Unlocked mawang units go through AddUnlockMW, which ignores duplicates; locked ones
            // stay out of every list unless a purchased store item unlocks them later.
            if (data.eUnitType.Equals(UnitType.eMawang))
            {
                if (!data.bLock)
                    AddUnlockMW(data.sID);
            }
            else if (data.isHero)
            {
                listHero.Add(data);
            }
            else if (data.isMonster)
            {
                if (!data.bLock)
                {
                    if(data.listRecipe.Count > 0)
                    {
                        listUnlockModiMonster.Add(data);
                    }
                    else
                    {
                        listUnlockMonster.Add(data);
                    }
                }
                else
                    listLockMonster.Add(data);
            }
        }

        List<EquipmentData> listEquip = new List<EquipmentData>(dictEquipment.Values);
        for (var i = 0; i < listEquip.Count; i++)
        {
            EquipmentData data = listEquip[i];

            // Equipment IDs above 1000 are never placed in the unlock lists here, even when the
            // sheet leaves them unlocked.
            if (data.sID > 1000)
                continue;

            if (!data.bLock)
            {
                if(data.byGrade >= 3)
                {
                    listUnlockRareEquip.Add(data);
                }
                else
                {
                    listUnlockEquipment.Add(data);
                }
            }
        }

        List<SkillData> listSkill = new List<SkillData>(dictSkill.Values);
        for (var i = 0; i < listSkill.Count; i++)
        {
            SkillData data = listSkill[i];

            if (!data.bLock)
            {
                listUnlockSkill.Add(data);
            }
        }

        List<BookData> listBook = new List<BookData>(dictBook.Values);
        for (var i = 0; i < listBook.Count; i++)
        {
            BookData data = listBook[i];

            if (!data.bLock)
            {
                listUnlockBook.Add(data);
            }
        }

        PlayerUnlockDataSetting();
    }

    /// <summary>
    /// Unlike PlayerUnlockDataSetting, this checks both unlocked lists before adding, so a unit or
    /// room already unlocked is not added twice. Zero unit IDs and eNone rooms are skipped.
    /// </summary>
    public static void PlayerUnlockDataSettingForEvent()
    {
        if ((GC.current.listUnlockUnitForEvent != null))
        {
            for (int i = 0; i < GC.current.listUnlockUnitForEvent.Count; ++i)
            {
                if (GC.current.listUnlockUnitForEvent[i] == 0)
                    continue;

                UnitData data = GetUnit(GC.current.listUnlockUnitForEvent[i]);

                if (listUnlockModiMonster.Contains(data) || listUnlockMonster.Contains(data))
                    continue;

                if (data.listRecipe.Count > 0)
                {
                    listUnlockModiMonster.Add(data);
                }
                else
                {
                    listUnlockMonster.Add(data);
                }
                // Remove returns false without effect when the unit is not in listLockMonster.
                listLockMonster.Remove(data);
            }
        }

        if ((GC.current.listUnlockRoomForEvent != null))
        {
            for (int i = 0; i < GC.current.listUnlockRoomForEvent.Count; ++i)
            {
                if (GC.current.listUnlockRoomForEvent[i] == RoomKey.eNone)
                    continue;

                RoomData data = GetRoom(GC.current.listUnlockRoomForEvent[i]);

                if (listUnlockModiRoom.Contains(data) || listUnlockRoom.Contains(data))
                    continue;

                if (data.listRecipe.Count > 0)
                {
                    listUnlockModiRoom.Add(data);
                }
                else
                {
                    listUnlockRoom.Add(data);
                }

                listLockRoom.Remove(data);
            }
        }
    }

    /// <summary>
    /// Applies the saved unlocks in GC.current on top of the sheet defaults, then purchased store
    /// items, cleared challenge rewards, equipment, skills, available books and finally event
    /// unlocks. It appends without duplicate checks, which is why it runs right after
    /// ResetMWUnlockItem has rebuilt the lists.
    /// </summary>
    public static void PlayerUnlockDataSetting()
    {
        // 방 해금
        if ((GC.current.listUnlockRoom != null))
        {
            for (int i = 0; i < GC.current.listUnlockRoom.Count; i++)
            {
                if (GC.current.listUnlockRoom[i] == RoomKey.eNone)
                    continue;

                RoomData data = GetRoom(GC.current.listUnlockRoom[i]);

                // Saved rooms are split by recipe the same way the sheet defaults are, and removed
                // from the lock list.
                if (data.listRecipe.Count > 0)
                {
                    listUnlockModiRoom.Add(data);
                }
                else
                {
                    listUnlockRoom.Add(data);
                }

                listLockRoom.Remove(data);
            }
        }

        // 아티펙트 해금
        if ((GC.current.listUnlockRelic != null))
        {
            for (int i = 0; i < GC.current.listUnlockRelic.Count; i++)
            {
                if (GC.current.listUnlockRelic[i] == RelicKey.eNone)
                    continue;

                RelicData data = GetRelic(GC.current.listUnlockRelic[i]);

                // Saved relics follow the Loop split used for sheet defaults.
                if (data.bLoop)
                {
                    listUnlockRepeatRelic.Add(data);
                }
                else
                {
                    listUnlockRelic.Add(data);
                }

                listLockRelic.Remove(data);
            }
        }

        // 월드 해금
        GC.nUnlockWorldChance = 0;
        if ((GC.current.listUnlockWorld != null))
        {
            for (int i = 0; i < GC.current.listUnlockWorld.Count; i++)
            {
                if (GC.current.listUnlockWorld[i] == WorldKey.eNone)
                    continue;

                WorldData data = GetWorld(GC.current.listUnlockWorld[i]);

                GC.nUnlockWorldChance += data.nChance;

                listUnlockWorld.Add(data);
                listLockWorld.Remove(data);
            }
        }

        // 이벤트 해금
        if ((GC.current.listUnlockEvent != null))
        {
            for (int i = 0; i < GC.current.listUnlockEvent.Count; i++)
            {
                if (GC.current.listUnlockEvent[i] == EventKey.eNone)
                    continue;

                EventData data = GetEvent(GC.current.listUnlockEvent[i]);

                listUnlockEvent.Add(data);
                listLockEvent.Remove(data);
            }
        }

        // 몬스터 해금
        if ((GC.current.listUnlockUnit != null))
        {
            for (int i = 0; i < GC.current.listUnlockUnit.Count; i++)
            {
                if (GC.current.listUnlockUnit[i] == 0)
                    continue;

                UnitData data = GetUnit(GC.current.listUnlockUnit[i]);

                if (data.listRecipe.Count > 0)
                {
                    listUnlockModiMonster.Add(data);
                }
                else
                {
                    listUnlockMonster.Add(data);
                }

                listLockMonster.Remove(data);
            }
        }

        // Purchased store items of three kinds grant unlocks: eUnlockMW unlocks the mawang whose
        // unit ID is the item's Value, eWakeMW and eUnlockSkin unlock the skin named by StrValue,
        // and eUnlockUnitSkin passes Value as a short to GC.AddUserUnlockHeroSkin.
        List<RebirthStoreData> list = new List<RebirthStoreData>(dictRebirthStore.Values);
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].eSubCategory == RebirthStoreCategory.eUnlockMW)
            {
                if (GC.CheckBuyRebirthStoreItem(list[i].eKey))
                {
                    AddUnlockMW((short)list[i].fValue);
                }
            }
            else if (list[i].eSubCategory == RebirthStoreCategory.eWakeMW || list[i].eSubCategory == RebirthStoreCategory.eUnlockSkin)
            {
                if (GC.CheckBuyRebirthStoreItem(list[i].eKey))
                {
                    GC.AddUserUnlockUnitSkin((UnitSkinKey)System.Enum.Parse(typeof(UnitSkinKey), list[i].strValue));
                }
            }
            else if (list[i].eSubCategory == RebirthStoreCategory.eUnlockUnitSkin)
            {
                if (GC.CheckBuyRebirthStoreItem(list[i].eKey))
                {
                    GC.AddUserUnlockHeroSkin((short)list[i].fValue);
                }
            }

        }

        if ((GC.current.dictChallenge != null))
        {
            List<PlayerChallengeBattle> listChallenge = new List<PlayerChallengeBattle>(GC.current.dictChallenge.Values);
            for (int j = 0; j < listChallenge.Count; j++)
            {
                if (listChallenge[j].eKey == ChallengeBattleKey.eNone)
                    continue;

                ChallengeBattleData data = GetChallengeBattle(listChallenge[j].eKey);

                // Tiers 0 to 3 are Easy, Normal, Hard and Legend; the reward of each tier cleared
                // at least once goes to GC.AddChallengeBattleReward.
                for (int i = 0; i < 4; ++i)
                {
                    if (i == 0 && listChallenge[j].nEasyClear <= 0)
                        continue;

                    if (i == 1 && listChallenge[j].nNormalClear <= 0)
                        continue;

                    if (i == 2 && listChallenge[j].nHardClear <= 0)
                        continue;

                    if (i == 3 && listChallenge[j].nLegendClear <= 0)
                        continue;

                    var rewardType = data.listRewardType[i];
                    var rewardKey = data.listReward[i];

                    GC.AddChallengeBattleReward(rewardType, rewardKey);
                }
            }
        }

        if ((GC.current.listUnlockEquip != null))
        {
            for (int i = 0; i < GC.current.listUnlockEquip.Count; i++)
            {
                if (GC.current.listUnlockEquip[i] == 0)
                    continue;

                // Equipment unlocked by the player skips the ID-over-1000 filter applied to sheet
                // defaults.
                EquipmentData data = GetEquipment(GC.current.listUnlockEquip[i]);

                if(data.byGrade >= 3)
                {
                    listUnlockRareEquip.Add(data);
                }
                else
                {
                    listUnlockEquipment.Add(data);
                }
            }
        }

        if ((GC.current.listUnlockSkill != null))
        {
            for (int i = 0; i < GC.current.listUnlockSkill.Count; i++)
            {
                if (GC.current.listUnlockSkill[i] == SkillKey.eNone)
                    continue;

                SkillData data = GetSkill(GC.current.listUnlockSkill[i]);

                listUnlockSkill.Add(data);
            }
        }


        // Run after every unlock above, since it reads listUnlockBook and the player's book
        // dictionary.
        RefreshAbleBook();

        PlayerUnlockDataSettingForEvent();
    }

    /// <summary>
    /// A book is available when it has no prerequisite or its prerequisite is in the player's
    /// dictBook. If it is not yet in dictBook it goes to both lists; if started but not fully read
    /// it goes only to listAbleRushBook, and only when it has no prerequisite or that prerequisite
    /// is fully read.
    /// </summary>
    public static void RefreshAbleBook()
    {
        listAbleBook.Clear();
        listAbleRushBook.Clear();

        // Creates the player's book dictionary on first use, so the checks below never see null.
        if (GC.current.dictBook == null)
        {
            GC.current.dictBook = new Dictionary<BookKey, PlayerBookData>();
        }

        for (var i = 0; i < listUnlockBook.Count; i++)
        {
            // 선행 독서 없음 또는 선행 독서 완료 상태면 가능한 책이다
            if (listUnlockBook[i].ePreRead == BookKey.eNone || (GC.current.dictBook != null && GC.current.dictBook.ContainsKey(listUnlockBook[i].ePreRead)))
            {
                if (!GC.current.dictBook.ContainsKey(listUnlockBook[i].eKey))
                {
                    listAbleBook.Add(listUnlockBook[i]);
                    listAbleRushBook.Add(listUnlockBook[i]);
                }
                else
                {
                    if(!GC.GetPlayerBook(listUnlockBook[i].eKey).isAllRead)
                    {
                        if(listUnlockBook[i].ePreRead == BookKey.eNone)
                        {
                            listAbleRushBook.Add(listUnlockBook[i]);
                        }
                        else if (GC.current.dictBook != null && GC.GetPlayerBook(listUnlockBook[i].ePreRead).isAllRead)
                        {
                            listAbleRushBook.Add(listUnlockBook[i]);
                        }
                    }
                }
            }
        }
    }

    public static EquipmentData GetEquipment(short sID)
    {
        return dictEquipment[sID];
    }

    public static MWRebirthCharData GetMWRebirthChar(MWRebirthKey eID)
    {
        return dictMWRebirthChar[eID];
    }

    public static BossBattleData GetBossBattleData(int nCount)
    {
        return dictBossBattle[nCount];
    }

    public static ActionStoreData GetActionStoreData(ActionStoreKey eKey)
    {
        return dictActionStore[eKey];
    }

    public static DifficultData GetDifficultData(int nLevel)
    {
        return dictDifficult[nLevel];
    }

    /// <summary>
    /// Returns null for an empty lock list; otherwise the entry at the index from GC.GetRandom(0,
    /// Count).
    /// </summary>
    public static RoomData dataRandomLockRoom
    {
        get
        {
            if (listLockRoom.Count == 0)
                return null;

            return listLockRoom[GC.GetRandom(0, listLockRoom.Count)];
        }
    }

    public static RelicData dataRandomLockRelic
    {
        get
        {
            if (listLockRelic.Count == 0)
                return null;

            return listLockRelic[GC.GetRandom(0, listLockRelic.Count)];
        }
    }

    public static UnitData dataRandomLockUnit
    {
        get
        {
            if (listLockMonster.Count == 0)
                return null;

            return listLockMonster[GC.GetRandom(0, listLockMonster.Count)];
        }
    }

    /// <summary>
    /// Only skills whose eUnit is eAll pass; listWithout removes skills by key, bNoLock drops
    /// locked skills and bNoActive drops eActive ones.
    /// </summary>
    public static List<SkillKey> GetSkillByUnitType(List<SkillKey> listWithout, bool bNoLock = false, bool bNoActive = false)
    {
        List<SkillKey> list = new List<SkillKey>();

        for (int i = 0; i < listUnlockSkill.Count; i++)
        {
            if (listWithout.Contains(listUnlockSkill[i].eID))
                continue;

            if (listUnlockSkill[i].eUnit != UnitType.eAll)
                continue;

            if (bNoLock && listUnlockSkill[i].bLock)
                continue;

            if (bNoActive && listUnlockSkill[i].eType == SkillType.eActive)
                continue;

            list.Add(listUnlockSkill[i].eID);
        }

        return list;
    }

    /// <summary>
    /// Hero-learnable skills minus listWithout, in sheet order.
    /// </summary>
    public static List<SkillKey> GetLearnableHeroSkill(List<SkillKey> listWithout)
    {
        List<SkillKey> list = new List<SkillKey>();

        for (int i = 0; i < listLearableHeroSkill.Count; i++)
        {
            if (listWithout.Contains(listLearableHeroSkill[i]))
                continue;

            list.Add(listLearableHeroSkill[i]);
        }

        return list;
    }



    /// <summary>
    /// Built on every read: all rooms with a recipe, locked or not.
    /// </summary>
    public static List<RoomData> listSpeialModiRoom
    {
        get
        {
            List<RoomData> list = new List<RoomData>();
            List<RoomData> listAll = new List<RoomData>(dictRoomKind.Values);
            for (int i = 0; i < listAll.Count; i++)
            {
                if (listAll[i].listRecipe.Count > 0)
                    list.Add(listAll[i]);
            }

            return list;
        }
    }

    /// <summary>
    /// Every unit with a recipe that is not in listHero, locked or not; it relies on listHero
    /// already being built.
    /// </summary>
    public static List<UnitData> listSpecialModiMonster
    {
        get
        {
            List<UnitData> list = new List<UnitData>();
            List<UnitData> listAll = new List<UnitData>(dictUnit.Values);
            for (int i = 0; i < listAll.Count; i++)
            {
                if (listHero.Contains(listAll[i]))
                    continue;

                if (listAll[i].listRecipe.Count > 0)
                    list.Add(listAll[i]);
            }

            return list;
        }
    }

    /// <summary>
    /// Rebuilds dictString from the sheets kept in _stringXls with the same ID rules as LoadData,
    /// so LoadData must have run first. It logs nothing before a duplicate throws and applies only
    /// the newline substitution to every column, zhCN included.
    /// </summary>
    public static void ReloadString()
    {
        dictString.Clear();

        for (int j = 0; j < _stringXls.sheets.Count; j++)
        {
            for (int i = 0; i < _stringXls.sheets[j].list.Count; i++)
            {
                DataStrings.Param param = _stringXls.sheets[j].list[i];

                List<string> list = new List<string>();

                list.Add(param.Kor.Replace("\\n", "\n"));
                list.Add(param.Jpn.Replace("\\n", "\n"));
                list.Add(param.Eng.Replace("\\n", "\n"));
                list.Add(param.zhCN.Replace("\\n", "\n"));
                list.Add(param.zhTW.Replace("\\n", "\n"));

                if (j == 0)
                {
                    dictString.Add(param.ID, list);
                }
                else
                {
                    dictString.Add(_stringXls.sheets[j].name + "_" + param.ID, list);
                }
            }
        }
    }

    /// <summary>
    /// eDarkRoad's monster slot count is the sum of the eMWSecurity and eMWSecurity2 factors from
    /// GC.GetRebirthStoreFactor, truncated to int: 1.5 and 2.0 give 3. The room is then stored back
    /// under the same key.
    /// </summary>
    public static void RefreshGameData()
    {
        RoomData darkRoom = GetRoom(RoomKey.eDarkRoad);
        darkRoom.nBatchMonster = (int)(GC.GetRebirthStoreFactor(ValueKey.eMWSecurity) + GC.GetRebirthStoreFactor(ValueKey.eMWSecurity2));
        dictRoomKind[RoomKey.eDarkRoad] = darkRoom;
    }

    public static RebirthStorePackData GetRebirthStorePackData(ValueKey eKey)
    {
        return dictRebirthStorePack[eKey];
    }

    /// <summary>
    /// Unlocked rare equipment minus GC.current.listBanUnlockEquip; each ban removes at most one
    /// matching entry.
    /// </summary>
    public static List<EquipmentData> listRareEquipment
    {
        get
        {
            List<EquipmentData> list = new List<EquipmentData>();

            list.AddRange(listUnlockRareEquip);
            
            for (int i = 0; i < GC.current.listBanUnlockEquip.Count; i++)
            {
                list.Remove(GetEquipment(GC.current.listBanUnlockEquip[i]));
            }

            return list;
        }
    }

    /// <summary>
    /// Exact grade over both equipment lists, then drops anything in GC.listAbsentEquipment; every
    /// absent ID must exist in dictEquipment or GetEquipment throws.
    /// </summary>
    public static List<EquipmentData> GetUnlockEquipmentByGrade(byte byGrade)
    {
        List<EquipmentData> listAll = new List<EquipmentData>();

        listAll.AddRange(listUnlockRareEquip);
        listAll.AddRange(listUnlockEquipment);

        List<EquipmentData> list = new List<EquipmentData>();

        for (int i = 0; i < listAll.Count; i++)
        {
            if (listAll[i].byGrade == byGrade)
                list.Add(listAll[i]);
        }

        for (int i = 0; i < GC.listAbsentEquipment.Count; i++)
        {
            EquipmentData data = GetEquipment(GC.listAbsentEquipment[i]);

            if(list.Contains(data))
                list.Remove(data);
        }

        return list;
    }

    public static List<RebirthStorePackData> GetRebirthStorePackByCategory(RebirthStoreCategory eKey)
    {
        List<RebirthStorePackData> listAll = new List<RebirthStorePackData>(dictRebirthStorePack.Values);
        List<RebirthStorePackData> listData = new List<RebirthStorePackData>();

        for(int i = 0; i < listAll.Count; i++)
        {
            if(listAll[i].eCategory == eKey)
                listData.Add(listAll[i]);
        }

        return listData;
    }

    /// <summary>
    /// Maps each pack of the category to its own listDetail object, so changing a returned list
    /// changes the pack.
    /// </summary>
    public static Dictionary<RebirthStorePackData, List<ValueKey>> GetRebirthStorePackByCategoryWithDetail(RebirthStoreCategory eKey)
    {
        List<RebirthStorePackData> listAll = new List<RebirthStorePackData>(dictRebirthStorePack.Values);
        Dictionary<RebirthStorePackData, List<ValueKey>> dictData = new Dictionary<RebirthStorePackData, List<ValueKey>>();

        for (int i = 0; i < listAll.Count; i++)
        {
            if (listAll[i].eCategory == eKey)
                dictData.Add(listAll[i], listAll[i].listDetail);
        }

        return dictData;
    }

    public static UnitSkinData GetUnitSkinData(UnitSkinKey eKey)
    {
        return dictUnitSkin[eKey];
    }
    
    public static HeroUpgradeCardData GetHeroUpgradeData(HeroUpgradeKey eKey)
    {
        return dictHeroUpgrade[eKey];
    }

    /// <summary>
    /// Scans every MWRebirthChar record and returns the keys of those belonging to the given
    /// mawang.
    /// </summary>
    public static List<MWRebirthKey> GetMWRebirthChar(MawangKey eKey)
    {
        List<MWRebirthCharData> list = new List<MWRebirthCharData>();

        list.AddRange(dictMWRebirthChar.Values);

        List<MWRebirthKey> listData = new List<MWRebirthKey>();

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].eMawang == eKey)
                listData.Add(list[i].eID);
        }
        return listData;
    }

    public static ChallengeBattleData GetChallengeBattle(ChallengeBattleKey eKey)
    {
        return dictChallengeBattle[eKey];
    }

    public static UnitSkinKey GetUnitWakeSkin(short sID)
    {
        return dictWakeSkin[sID];
    }

    public static UnitSkinKey GetUnitBeyondSkin(short sID)
    {
        return dictBeyondSkin[sID];
    }

    /// <summary>
    /// Finds the store item whose StrValue equals the skin's enum name; the first match in the
    /// dictionary's enumeration order wins, and ValueKey.eNone means none matched.
    /// </summary>
    public static ValueKey GetRebirthStoreSkinIitem(UnitSkinKey eKey)
    {
        List<RebirthStoreData> list = new List<RebirthStoreData>(dictRebirthStore.Values);

        for(int i = 0; i < list.Count; ++i)
        {
            if(list[i].strValue == eKey.ToString())
            {
                return list[i].eKey;
            }
        }

        return ValueKey.eNone;
    }

    /// <summary>
    /// Adds the pack cost of the skin's store item and of a companion key named after it with Dummy
    /// appended. Enum.Parse needs that companion member to exist, and parses "eNoneDummy" when no
    /// store item matched.
    /// </summary>
    public static int GetSkinPrice(UnitSkinKey eKey)
    {
        ValueKey eItem = GetRebirthStoreSkinIitem(eKey);
        ValueKey eDummy = (ValueKey)System.Enum.Parse(typeof(ValueKey), eItem.ToString() + "Dummy");

        return GetItemCostInRebirthStoreMaseogPack(eItem) + GetItemCostInRebirthStoreMaseogPack(eDummy);
    }

    /// <summary>
    /// Zero for eNone or for an item found in no pack; otherwise the cost of the first pack whose
    /// listDetail holds the item.
    /// </summary>
    public static int GetItemCostInRebirthStoreMaseogPack(ValueKey eKey)
    {
        if (eKey == ValueKey.eNone)
            return 0;

        RebirthStorePackData data = GetRebirthPackOfItem(eKey);

        if(data != null)
            return GetRebirthPackOfItem(eKey).nCost;

        return 0;
    }

    /// <summary>
    /// Linear scan over all packs in the dictionary's enumeration order; null when no pack lists
    /// the key.
    /// </summary>
    public static RebirthStorePackData GetRebirthPackOfItem(ValueKey eKey)
    {
        List<RebirthStorePackData> list = new List<RebirthStorePackData>(dictRebirthStorePack.Values);

        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i].listDetail.Contains(eKey))
            {
                return list[i];
            }
        }

        return null;
    }

    public static BookData GetBook(BookKey eKey)
    {
        return dictBook[eKey];
    }

    /// <summary>
    /// Clear count from the sheet, minus 1 while GC.CheckRelic reports eReduceReadCount, unless
    /// bOriginal asks for the sheet value: Clear 5 gives 4 with the relic and 5 with bOriginal
    /// true.
    /// </summary>
    public static int GetMaxBookReadCnt(BookKey eKey, int nNowClearRead, bool bOriginal = false)
    {
        return GetBook(eKey).nClear + ((bOriginal == false && GC.CheckRelic(RelicKey.eReduceReadCount)) ? -1 : 0);
    }

    public static TortureToolData GetTortureToolData(TortureToolKey eKey)
    {
        return dictTortureTool[eKey];
    }

    /// <summary>
    /// Returns -1 when the hero has no effect row, 0 when the tool is in none of its lists, and 1
    /// to 6 for immune, fail, bad, normal, nice and best. The lists are checked in that order, so a
    /// tool listed as both immune and best returns 1.
    /// </summary>
    public static int GetTortureEffect(short sHeroID, TortureToolKey eTortureKey)
    {
        if (!dictTortureEffect.ContainsKey(sHeroID))
            return -1;

        var data = dictTortureEffect[sHeroID];

        if (data.listImmune.Contains(eTortureKey))
            return 1;

        if (data.listFail.Contains(eTortureKey))
            return 2;

        if (data.listBad.Contains(eTortureKey))
            return 3;

        if (data.listNormal.Contains(eTortureKey))
            return 4;

        if (data.listNice.Contains(eTortureKey))
            return 5;

        if (data.listBest.Contains(eTortureKey))
            return 6;

        return 0;
    }

    public static string GetTortureEffectDesc(short sHeroID, TortureToolKey eTortureKey)
    {
        //immune,fail,bad,normal,nice,best
        var check = GetTortureEffect(sHeroID, eTortureKey);

        // Codes -1 and 0 leave the text empty. The hero and tool are still looked up for the [V2]
        // and [V1] replacements, so both keys must exist even when the result is empty.
        string key = string.Empty;

        switch(check)
        {
            case 1:
                key = GetStrings("ui_torture_effect_immune");
                break;
            case 2:
                key = GetStrings("ui_torture_effect_fail");
                break;
            case 3:
                key = GetStrings("ui_torture_effect_bad");
                break;
            case 4:
                key = GetStrings("ui_torture_effect_normal");
                break;
            case 5:
                key = GetStrings("ui_torture_effect_nice");
                break;
            case 6:
                key = GetStrings("ui_torture_effect_best");
                break;
        }

        key = key.Replace("[V2]", GetUnit(sHeroID).strName);
        key = key.Replace("[V1]", GetTortureToolData(eTortureKey).strName);

        return key;
    }

    public static GoddessData GetGoddessData(GoddessType eKey)
    {
        return dictGoddress[eKey];
    }

    public static WorldData GetWorld(WorldKey eKey)
    {
        return dictWorld[eKey];
    }

    //================================ Custom Terms

    public static string GetEventTermsDesc(EventTerms eKey, string strValue)
    {
        // Builds a condition's display text: the string key depends on the term, and [V1] is
        // replaced by a name or number derived from GC.GetEventTermsValue. Gold, soul, day and
        // count values use N0, which groups digits by the current culture, so 12000 can show as
        // 12,000.
        string key = string.Empty;
        string value = string.Empty;

        var v1 = GC.GetEventTermsValue(eKey, strValue);

        // A term with no case here leaves both strings empty and returns an empty string;
        // eNeedAlter and eNeedPrison replace [V1] with nothing.
        switch (eKey)
        {
            case EventTerms.eNeedEvent:
                key = GetStrings("EVENTTERMS_need_event");
                value = GetEvent((EventKey)v1).strName;
                break;

            case EventTerms.eUnNeedEvent:
                key = GetStrings("EVENTTERMS_unneed_event");
                value = GetEvent((EventKey)v1).strName;
                break;

            case EventTerms.eNeedRelic:
                key = GetStrings("EVENTTERMS_need_relic");
                value = GetRelic((RelicKey)v1).strName;
                break;

            case EventTerms.eUnNeedRelic:
                key = GetStrings("EVENTTERMS_unneed_relic");
                value = GetRelic((RelicKey)v1).strName;
                break;

            case EventTerms.eNeedRoom:
                key = GetStrings("EVENTTERMS_need_room");
                value = GetRoom((RoomKey)v1).strName;
                break;

            case EventTerms.eUnNeedRoom:
                key = GetStrings("EVENTTERMS_unneed_room");
                value = GetRoom((RoomKey)v1).strName;
                break;

            case EventTerms.eNeedMonster:
            case EventTerms.eNeedMonsterNoTorture:
                key = GetStrings("EVENTTERMS_need_monster");
                value = GetUnit((short)v1).strName;
                break;

            case EventTerms.eUnNeedMonster:
                key = GetStrings("EVENTTERMS_unneed_monster");
                value = GetUnit((short)v1).strName;
                break;

            // Several gold-cost variants share the one need_gold text and differ only in the value
            // shown.
            case EventTerms.eNeedGold:
            case EventTerms.eNeedGoldSlimeTicket:
            case EventTerms.eNeedGoldBuyRelic:
            case EventTerms.eNeedGoldPrisonerBuy5:
            case EventTerms.eNeedGoldPrisonerBuy10:
                key = GetStrings("EVENTTERMS_need_gold");
                value = ((long)v1).ToString("N0");
                break;

            case EventTerms.eUnNeedGold:
                key = GetStrings("EVENTTERMS_unneed_gold");
                value = ((long)v1).ToString("N0");
                break;

            case EventTerms.eNeedSoul:
            case EventTerms.eNeedSoulBuyDream:
                key = GetStrings("EVENTTERMS_need_soul");
                value = ((long)v1).ToString("N0");
                break;

            case EventTerms.eUnNeedSoul:
                key = GetStrings("EVENTTERMS_unneed_soul");
                value = ((long)v1).ToString("N0");
                break;

            case EventTerms.eNeedDays:
                key = GetStrings("EVENTTERMS_need_days");
                value = ((int)v1).ToString("N0");
                break;

            case EventTerms.eUnNeedDays:
                key = GetStrings("EVENTTERMS_unneed_days");
                value = ((int)v1).ToString("N0");
                break;

            case EventTerms.eNeedReadBook:
                key = GetStrings("EVENTTERMS_need_read_book");
                value = GetBook((BookKey)v1).strName;
                break;

            case EventTerms.eUnNeedReadBook:
                key = GetStrings("EVENTTERMS_unneed_read_book");
                value = GetBook((BookKey)v1).strName;
                break;

            case EventTerms.eNeedRelicCount:
                key = GetStrings("EVENTTERMS_need_relic_count");
                value = ((int)v1).ToString("N0");
                break;

            case EventTerms.eNeedMonsterCount:
                key = GetStrings("EVENTTERMS_need_monster_count");
                value = ((int)v1).ToString("N0");
                break;

            case EventTerms.eNeedPrisonerCount:
                key = GetStrings("EVENTTERMS_need_prisoner_count");
                value = ((int)v1).ToString("N0");
                break;

            case EventTerms.eUnNeedMonsterRecipe:
                key = GetStrings("EVENTTERMS_unneed_monster_recipe");
                value = GetUnit((short)v1).strName;
                break;

            case EventTerms.eUnNeedRoomRecipe:
                key = GetStrings("EVENTTERMS_unneed_room_recipe");
                value = GetRoom((RoomKey)v1).strName;
                break;

            case EventTerms.eUnNeedBook:
                key = GetStrings("EVENTTERMS_unneed_book");
                value = GetBook((BookKey)v1).strName;
                break;

            case EventTerms.eNeedPrisoner:
                key = GetStrings("EVENTTERMS_need_prisoner");
                value = GetUnit((short)v1).strName;
                break;

            case EventTerms.eUnNeedPrisoner:
                key = GetStrings("EVENTTERMS_unneed_prisoner");
                value = GetUnit((short)v1).strName;
                break;

            case EventTerms.eNeedNoneUpgradeRoom:
                key = GetStrings("EVENTTERMS_need_none_upgrade_room_count");
                value = ((int)v1).ToString("N0");
                break;

            case EventTerms.eNeedRoomCount:
                key = GetStrings("EVENTTERMS_need_room_count");
                value = ((int)v1).ToString("N0");
                break;

            case EventTerms.eNeedAlter:
                key = GetStrings("EVENTTERMS_need_alter");
                break;

            case EventTerms.eNeedPrison:
                key = GetStrings("EVENTTERMS_need_prison");
                break;
        }

        key = key.Replace("[V1]", value);

        return key;
    }

    /// <summary>
    /// Ignores a mawang unit already listed, so sheet defaults and purchases can both add the same
    /// one. GetUnit throws for an unknown ID.
    /// </summary>
    public static void AddUnlockMW(short sID)
    {
        if (listUnlockMawang.Contains(GetUnit(sID)))
        {
            return;
        }

        listUnlockMawang.Add(GetUnit(sID));
    }

    public static BeyondTSData GetBeyondData(BeyondTSKey eKey)
    {
        return dictBeyondTS[eKey];
    }

    /// <summary>
    /// Returns eNone for an ID that is no mawang's MonID instead of throwing.
    /// </summary>
    public static MawangKey GetSIDToMawangKey(short sID)
    {
        if(!dictSIDToMawangKey.ContainsKey(sID))
        {
            return MawangKey.eNone;
        }

        return dictSIDToMawangKey[sID];
    }

    public static RoomComponentData GetRoomComponentData(RoomComponentKey eKey)
    {
        return dictRoomComponent[eKey];
    }

    /// <summary>
    /// Scans every room component and keeps those of the given room type.
    /// </summary>
    public static List<RoomComponentData> GetRoomComponentDataByType(RoomType eType)
    {
        List<RoomComponentData> list = new List<RoomComponentData>();
        List<RoomComponentData> listData = new List<RoomComponentData>(dictRoomComponent.Values);

        for (int i = 0; i < listData.Count; ++i)
        {
            if (listData[i].eType == eType)
                list.Add(listData[i]);
        }

        return list;
    }

    public static float GetHeroUpgradeCardValue1(HeroUpgradeKey eKey)
    {
        return GetHeroUpgradeData(eKey).fValue;
    }

    public static float GetHeroUpgradeCardValue2(HeroUpgradeKey eKey)
    {
        return GetHeroUpgradeData(eKey).fValue2;
    }

    public static CustomDifficultData GetCustomDifficultData(CustomDifficultKey eKey)
    {
        return dictCustomDifficult[eKey];
    }
}
