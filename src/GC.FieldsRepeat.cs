/*
 * Holds game-wide static state: fixed limits and thresholds as static readonly values, UI size
 * presets, shared collections keyed by game enums and ids, the current save data and options, and
 * a large block of mutable stat values grouped by region. Every member here is static, so code
 * reads or writes them as GC.Name without an instance, and all callers share one copy for the life
 * of the app domain. Mutable fields start at 0, 1, false or an empty collection, and nothing in
 * this declaration resets them, so values persist across scene loads until code assigns them.
 * Several values use anti-cheat Obscured types, which keep the value encoded in memory and convert
 * implicitly to and from the plain type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CC;
using CC.ScrollCard;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms.GameCenter;
using CodeStage.AntiCheat.ObscuredTypes;
using Coffee.UIEffects;

public partial class GC : MonoBehaviour {
    /// <summary>
    /// 100,000,000, typed long like nRefGold and uRefSoul further down, so comparing them needs no
    /// narrowing cast; the value itself would still fit in an int.
    /// </summary>
    public static readonly long MAX_GOLD = 100000000;
    /// <summary>
    /// Readonly values such as this are fixed once the type initializes, unlike the plain static
    /// fields further down that any code can reassign.
    /// </summary>
    public static readonly int nAPDungeonMAX = 10;
    public static readonly int nAPEventMAX = 3;

    /// <summary>
    /// The four difficulty values run 0 to 3 with no gaps, so a difficulty can index a four-element
    /// array or be compared numerically with easy lowest.
    /// </summary>
    public static readonly int nChallengeDiffEasy = 0;
    public static readonly int nChallengeDiffNormal = 1;
    public static readonly int nChallengeDiffHard = 2;
    public static readonly int nChallengeDiffLegend = 3;


    public static readonly int nInfinityDayIncBossBattle = 5;
    public static readonly int nInfinityDayIncDay = 100;

    public static readonly int nMaxSkillNameLenght = 6; //스킬이름 글자 최대길이
    public static readonly int nMaxGrade = 9;

    /// <summary>
    /// These start at 0 and are not readonly, so they are shared mutable values that any script can
    /// advance or reset, with every reader seeing the change.
    /// </summary>
    public static float fActionCardGlow = 0f;
    public static float fMiniMapGlow = 0f;
    public static float fCardClickTime = 0f;

    /// <summary>
    /// Both start at 0, so code reading them before assignment sees 0; dividing a float by them
    /// then gives infinity or NaN instead of throwing.
    /// </summary>
    public static float fScreenWidth = 0f;
    public static float fScreenHeight = 0f;

    #region 유물 재화
    /// <summary>
    /// Unlike the readonly constants around it, this base count is an ordinary static field, so it
    /// can be changed at runtime and every reader sees the new value.
    /// </summary>
    public static int MAX_CREATE_HERO_COUNT_BASE = 80;

    public static readonly int RUSHMODE_BATTLE_EXP_BONUS = 5; //배틀 유효승리 경험치
    /// <summary>
    /// The bunch bonuses rise 1, 1.5 and 3.0 from suffix 0 to 2; the digit is only part of each
    /// name, so choosing one by number needs explicit branching or a lookup.
    /// </summary>
    public static readonly float RUSHMODE_BUNCH_EXP_BONUS0 = 1f;
    public static readonly float RUSHMODE_BUNCH_EXP_BONUS1 = 1.5f;
    public static readonly float RUSHMODE_BUNCH_EXP_BONUS2 = 3.0f; //유물-속성룬 시너지발동시 경험치
    public static readonly int RUSHMODE_HEROUPGRADE_BUNCH_MAX_CNT = 10; //유물-속성룬 시너지 최대치 합성횟수
    public static readonly int RUSHMODE_BONUS_GOLD = 10;
    public static readonly int RUSHMODE_BONUS_SOUL = 10;
    public static readonly int RELIC_DRAGONEGG_CHANGE_DAY = 100; //드래곤알-정예몹으로 바뀌는 일자
    /// <summary>
    /// The four token thresholds ascend 100, 250, 500 and 1000; a count of 300, for example, has
    /// passed the first two and not the third.
    /// </summary>
    public static readonly int RELIC_ASCETICTOkEN1_MAX = 100; //고행토큰-마신강림필요회수1
    public static readonly int RELIC_ASCETICTOkEN2_MAX = 250; //고행토큰-마신강림필요회수2
    public static readonly int RELIC_ASCETICTOkEN3_MAX = 500; //고행토큰-마신강림필요회수3
    public static readonly int RELIC_ASCETICTOkEN4_MAX = 1000; //고행토큰-마신강림필요회수4
    /// <summary>
    /// The upgraded value below, 3000, is three times this 1000.
    /// </summary>
    public static readonly int RELIC_INCOMPLETEGENE_MAX = 1000; //미완의유전자-마신강림필요치1 (기본용)
    public static readonly int RELIC_UPGRADEGENE_MAX = 3000; //진화된유전자-마신강림필요치2 (진화용)
    public static readonly int RELIC_GETLOCKANGERSTATUEDAYS_MAX = 30; //일자로얻는 잠긴분노석상 기준 
    public static readonly int RELIC_KILLSTATEVULNERABLEHERO_MAX = 1000; //허약상태 용사 처치시 누적  
    #endregion

    public static readonly int ROOM_WORLDTREE_SEEDING_NO_ENTER = 100;
    /// <summary>
    /// The size presets are static Vector2 fields, not readonly, so they can be overwritten;
    /// Vector2 is a struct, so a local copy read from one can be changed without touching the
    /// preset.
    /// </summary>
    public static Vector2 vRebirthStoreSkinSize = new Vector2(261.3f, 354.9f);
    /// <summary>
    /// Torture, compose and level-up sizes share the width 224.8 and differ only in height: 155,
    /// 300 and 180.
    /// </summary>
    public static Vector2 vTortureSize = new Vector2(224.8f, 155);
    public static Vector2 vComposeCardSize = new Vector2(224.8f, 300);
    public static Vector2 vBuildDeckCardSize = new Vector2(275.4f, 300);
    public static Vector2 vLevelUpCardSize = new Vector2(224.8f, 180);

    /// <summary>
    /// Both store their values as Obscured types, held encoded in memory and converted implicitly
    /// when read as float or int. Reading an absent key through the indexer throws
    /// KeyNotFoundException, so TryGetValue or ContainsKey is the way to probe.
    /// </summary>
    public static Dictionary<ValueKey, ObscuredFloat> dictRebirthStoreFactor = new Dictionary<ValueKey, ObscuredFloat>();
    public static Dictionary<ValueKey, ObscuredInt> dictRebirthStoreTotalBuyCount = new Dictionary<ValueKey, ObscuredInt>();
    /// <summary>
    /// Each list and dictionary here is created empty at type initialization; List&lt;T&gt; allows
    /// duplicates, so adding the same key twice leaves two entries and Remove takes out only the
    /// first.
    /// </summary>
    public static List<RelicKey> listAbsentRelic = new List<RelicKey>();
    public static List<EventKey> listAbsentEvent = new List<EventKey>();
    /// <summary>
    /// Monster entries are plain short ids rather than an enum key, and a separate list with the
    /// ForRush suffix is kept alongside.
    /// </summary>
    public static List<short> listAbsentMonster = new List<short>();
    public static List<short> listAbsentMonsterForRush = new List<short>();
    public static List<RoomKey> listAbsentRoom = new List<RoomKey>();
    public static List<short> listAbsentEquipment = new List<short>();
    public static List<SkillKey> listAbsentSkill = new List<SkillKey>();
    public static List<SkillKey> listHaveSkill = new List<SkillKey>();
    /// <summary>
    /// Assigning through the Dictionary indexer replaces an existing count for that short key,
    /// while Add throws ArgumentException on a duplicate key.
    /// </summary>
    public static Dictionary<short, int> dictHaveUnitNoTorturing = new Dictionary<short, int>();
    public static Dictionary<short, int> dictHaveUnit = new Dictionary<short, int>();
    public static Dictionary<RoomKey, int> dictHaveRoom = new Dictionary<RoomKey, int>();
    /// <summary>
    /// Keyed by long; Dictionary keeps no guaranteed enumeration order, so code iterating it cannot
    /// rely on the order entries were added.
    /// </summary>
    public static Dictionary<long, PlayerTortureData> dictCompleteTorture = new Dictionary<long, PlayerTortureData>();
    public static List<MessageContent> listWaitMessage = new List<MessageContent>();


    /// <summary>
    /// X has a single limit of 5 while Y spans -2 to 2, symmetric about zero, so Y values may be
    /// negative.
    /// </summary>
    public static readonly int nMaxDungeonX = 5;
    public static readonly int nMaxDungeonY = 2;
    public static readonly int nMinDungeonY = -2;
    /// <summary>
    /// Fixed at four slots, valid indices 0 to 3, all starting at 0.
    /// </summary>
    public static int[] arrRoomCount = new int[4];
    /// <summary>
    /// The length is drawn once at type initialization by Random.Range(int, int), whose upper bound
    /// is exclusive, so it lies between 10 and 99 and varies between runs; code must use
    /// temp.Length, not a fixed size. Each slot starts at its default value.
    /// </summary>
    public static SaveData[] temp = new SaveData[UnityEngine.Random.Range(10, 100)];
    /// <summary>
    /// current and option are single instances created at type initialization; replacing the
    /// reference changes what every reader sees, and mutating the object changes shared state in
    /// place.
    /// </summary>
    public static SaveData current = new SaveData();
    public static SaveOption option = new SaveOption();


    public static TaskKey eBattleType = TaskKey.eNone;

    public static int nTotalPackOpen = 0;

    /// <summary>
    /// Static, so the selected UI type stays as set across scene loads for the rest of the run.
    /// </summary>
    public static UIActionType eDungeonUIType = UIActionType.eActionCardTree;
    public static List<short> listStore = new List<short>();



    //더블 로그인 예방 콤보 초기화 리워드
    public static List<ItemType> listBattleReward = new List<ItemType>();


    public static List<string> listCardSelector = new List<string>();
    public static List<PlayerAreaData> listDungeonSetData = new List<PlayerAreaData>();

    public static List<PlayerRoomComponentData> listRoomComponentSetData = new List<PlayerRoomComponentData>();
    public static bool bDungeonSetToMonSet = false;


    public static int nRefreshStoreCnt = 0;
    //임시 장비변수
    public static PlayerEquipmentData dataTempEquipment = null;


    #region zero stat
    /// <summary>
    /// Starting values in this region are 0, 1 or false, and the choice differs even within one
    /// group: fTrapBonusDmgRate starts at 1 while fTrapBonusBuffRate starts at 0, so check each
    /// initializer before assuming a start value.
    /// </summary>
    public static bool bBossClear = false;

    //감옥효과
    public static ObscuredInt nDungeonPrisoner = 0;
    /// <summary>
    /// ObscuredInt and ObscuredFloat fields here behave like int and float through implicit
    /// conversion but keep their value encoded in memory; plain float fields in the same region do
    /// not.
    /// </summary>
    public static ObscuredInt nMaxPrisonerBonus = 0; //플레이어가 여자용사 최대 몇명까지 감옥에 가둘수있는지 (보스처치시)
    public static ObscuredFloat fJailBreakChance = 0; //탈옥확률
    public static ObscuredFloat fSoulCollectChance = 0; //영혼 수집확률
    public static ObscuredFloat fSoulCollectChanceOutAlter = 0;

    public static ObscuredInt nDungeonVisitGold = 0;

    /// <summary>
    /// fGoldSaleService and fGoldBonus start at 1 but fSoulBonus starts at 0, though all three sit
    /// side by side.
    /// </summary>
    public static float fGoldSaleService = 1; //판매 수익 증가율
    public static float fGoldBonus = 1;//전투 승리로 극대화 판매로 얻는 골드획득 증가
    public static float fSoulBonus = 0;//전투 승리로 얻는 영혼석 획득 (공포+증오)
    /// <summary>
    /// Only fBonusNotoriety is encoded in memory; fPlusNotoriety beside it is a plain float.
    /// </summary>
    public static ObscuredFloat fBonusNotoriety = 0;
    public static float fPlusNotoriety = 0;

    public static ObscuredInt nPowerCostInc = 0;
    public static ObscuredInt nPowerCostRed = 0;

    public static ObscuredInt nHaveFallenHeroCount = 0;//이벤트에서 얻은 타락용사 수
    public static ObscuredInt nHaveFallenHeroGrades = 0; //타락용사의 합
    public static ObscuredInt nBatchFallenHeroCount = 0;

    public static float fMonNeedExpBonus = 1;
    public static float fRoomNeedExpBonus = 1;
    public static ObscuredInt nMaxSoulBonus = 0;
    public static float fMaxSoulBonusRate = 0;
    public static int nUnlockWorldChance = 0;

    public static int nMWComposeBonusCount = 0;
    public static int nMonUpgradableCount = 0;
    public static int nRoomUpgradableCount = 0;
    public static int nFightRoomUpgradableCount = 0;
    public static int nFunctionRoomUpgradableCount = 0;
    /// <summary>
    /// The upgradable counts above start at 0, while the per-upgrade power values start at 0.04 for
    /// monsters and rooms and at 0 for this compose value.
    /// </summary>
    public static float fMWPowerUpPerCompose = 0;
    public static float fMonPowerUpPerUpgrade = 0.04f;
    public static float fRoomPowerUpPerUpgrade = 0.04f;

    //유닛의 크리티컬확률
    public static float fActiveSkillChanceBonus = 0;
    public static float fActiveSkillChanceBonusHero = 0;
    //함정지대 포자
    public static float fGainSporeChanceOnTrapEnter = 0;
    //함정지대 물리데미지 독데미지 10%전환 스톤헤드 효과
    public static float fTrapDmgToPoison = 0;

    //0 함정지대 데미지보정
    public static float fTrapBonusDmgRate = 1;
    /// <summary>
    /// The trap damage values mix types: fTrapBonusDmgRateToHero is a double, so an expression that
    /// multiplies it with a float is evaluated in double, and storing the result in a float field
    /// needs an explicit cast.
    /// </summary>
    public static float fTrapBonusDmg = 1;
    public static double fTrapBonusDmgRateToHero = 1;
    public static float fSlowTrapBonusDmg = 1;
    //0 함정지대 버프에 영향
    public static float fTrapBonusBuffRate = 0;
    //0 사망한 유닛이 버프주는 속도
    public static float fTrapBSCPBuffRate = 0;

    /// <summary>
    /// Each field in a shared declaration has its own initializer: fUnitBonusHP starts at 0 while
    /// fUnitBonusHPRate starts at 1.
    /// </summary>
    public static float fUnitBonusHP = 0, fUnitBonusHPRate = 1;
    public static float fUnitBonusAtk = 1;
    /// <summary>
    /// fUnitBonusAtkRate is double while the neighbouring unit bonuses are float; the hero bonuses
    /// below split the same way.
    /// </summary>
    public static double fUnitBonusAtkRate = 1;
    public static float fUnitBonusDef = 1, fUnitBonusDefRate = 1;
    public static float fUnitBonusSpd = 1;
    public static float fUnitReduceSpd = 1;

    public static float fMWBonusHP = 1;
    public static float fMWBonusAtk = 1;
    public static float fMWBonusDef = 1;

    public static double fMonsterGiveRdcDmg = 1;
    public static float fMonsterRdcDmg = 1;
    public static float fMawangRdcDmg = 1;
    public static float fHeroBonusSpd = 1;
    public static float fMonGiantBonusAtk = 1;
    public static float fRechargeManaSpd = 1;
    /// <summary>
    /// The hero HP, attack and defence bonuses are double, so any expression mixing them with the
    /// float boss or special hero bonuses below is evaluated in double.
    /// </summary>
    public static double fHeroBonusHP = 1, fHeroBonusAtk = 1;
    public static double fHeroBonusDef = 1;
    public static float fEquipMonBonusAtk = 1;
    public static double fMonsterBuffAddMissChance = 0;
    public static double fHeroDebuffAddMissChance = 0;
    public static float fBossHeroBonusHP = 1, fBossHeroBonusAtk = 1, fBossHeroBonusSpd = 1;
    public static float fSpecialHeroBonusHP = 1, fSpecialHeroBonusAtk = 1;//문제22 여용사
    public static double fMonsterIncreaseDmg = 0;//몬스터 적용
    public static double fCounterAttackChance = 0;
    public static double fCounterAttackChance2 = 0;
    public static double fRoomEnterBuffArmor1 = 0;
    public static double fRoomEnterBuffArmor2 = 0;
    public static double fRoomEnterBuffArmor3 = 0;
    public static float fHeroIncPen = 1;
    public static float fHeroMoveSpd = 1, fHeroReduceSpd = 1;
    /// <summary>
    /// Three independent reduce-damage fields, not an array, all starting at 0.
    /// </summary>
    public static float fHeroReduceDmg = 0, fHeroReduceDmg2 = 0, fHeroReduceDmg3 = 0;

    public static double fHeroReduceDmgFromMW = 0;

    public static int nHeroBonusAttackCount = 0;
    public static bool bHeroBig = false;
    public static bool bAllBig = false;
    public static float fMonsterIncPen = 1;

    public static float fShockStunChance = 0;

    public static float fBattleUnitExpBonus = 0;
    public static float fTrapDoubleDmgChance = 0;
    public static float fHeroRoamingRate = 0;

    /// <summary>
    /// bHaveAlter and bHavePrison are the only ObscuredBool fields here; they still read as bool
    /// through implicit conversion.
    /// </summary>
    public static ObscuredBool bHaveAlter = false;//성물
    public static ObscuredBool bHavePrison = false;//감옥
    public static ObscuredFloat fLibraryRate = 0;
    public static int nCorruptOnTrap = 0; //감염 토템
    public static int nCurseWeakVulnerableOnTrap = 0;
    public static int nHateOnSoulCollect = 0; //오염된 영혼석
    public static int nHateTrapOnSoulCollect = 0; //증오 강제충전 효과
    public static bool bMaxDebuffCount = false; //촉수 6개
    public static bool bStiffOnShock = false; //촉수
    public static bool bShieldReflectShock = false; //화염 방패 반사
    public static int nMWAttackTargetPlus = 0; //마왕 붉은 권능 타겟수 추가
    public static ObscuredInt nStartManaInc = 0;
    public static float fManaRegenBonus = 1;//마법공세 마나회복
    public static float fMWExpBonus = 1;
    public static float fMonsterExpBonus = 1;
    public static float fFacilityExpBonus = 1;
    public static bool bTrapMaxDmg = false;
    //검은 우물
    public static float fGainSoulChanceOnTrapKill = 0;
    public static int nGainSoulOnTrapKill = 0;
    public static int nGainGoldOnTrapKill = 0;
    //이상한 구체
    public static float fPreventReduceEcstacyChance = 0;

    //혈족 - 뱀파이어
    public static float fVampToDamage = 0;
    public static float fVampHealToArmor = 0;
    public static float fPreventReduceVampChance = 0;
    public static float fAddRagePropVampOnBloodlust = 0;
    public static float fVampOverHealToRegen = 0;
    public static float fVampAbsorbDamage = 0;

    //혈족 - 언데드
    public static float fUndeadHealHP = 0;
    public static float fUndeadAddShieldChance = 0;

    //혈족 - 강시
    public static float fCorpsebombActivatedChanceOnDamaged = 0;
    public static float fImmortalRageEfficiency = 0;
    public static float fCorpsebombExpandChanceToNearArea = 0;
    public static float fCorpsebombEfficiency = 0;

    //혈족 - 분노
    public static float fMoreRageAdded = 0;
    public static float fUnforgivingReduceTakeDmg = 0;
    public static float fPreventReduceRageChance = 0;
    public static float fAddUnforgivingChanceOnAttack = 0;
    public static float fEnemyRageEfficiency = 0;
    public static float fRageEfficiency = 0;

    //혈족 - 화염
    public static float fBurnReduceArmor = 0;
    public static float fReduceEnemyHealAmount = 0;
    public static float fIgnoreEnemyEvadeChance = 0;
    public static float fReduceEnemyHasteEfficiency = 0;
    public static float fBurnAddDmgOnDealDmg = 0;

    //혈족 - 자연
    public static float fSeedAddSeedChance = 0;
    public static int nStartSeed = 0;
    public static float fRegenAddDmg = 0;
    public static float fAddDmgToArmor = 0;
    public static float fRegenRemoveDebuff = 0;
    public static float fHealAmount = 0;

    //혈족 - 결빙
    public static float fFrostbiteEfficiency = 0;
    public static float fDazeEfficiency = 0;
    public static float fSlowReduceMoveSpd = 0;
    public static float fDazeMakeMissOnAttack = 0;
    public static float fPreventReduceFrostbiteChance = 0;
    public static float fTrapMakeSlowChance = 0;

    //혈족 - 번개
    public static float fAddRechargeOnDamaged = 0;
    public static float fShockAddDmgToArmor = 0;
    public static float fShockAddStiff = 0;
    public static float fLeakageAddStiff = 0;

    //혈족 - 독
    public static float fPreventPoisonReduce = 0;
    public static float fPoisonEfficiency = 0;
    public static float fPoisonTrapPowerUp = 0;
    public static float fRageAddPoison = 0;
    public static float fAddDmgToStiff = 0;
    public static float fReduceEnemyPoisonEfficiency = 0;

    //혈족 - 배신
    public static int nGainBetrayOnAttack = 0;
    public static float fHeroGainAtkRageOnAttack = 0;
    public static float fMonsterGainAtkRageOnAttack = 0;
    public static float fMonGainPoisonOnAttack = 0;
    public static float fHeroGainRegenOnEnterRoom = 0;
    /// <summary>
    /// fDecadencePriceIncPerFallenHero starts at 5 and fDecadencePriceSale at 1, whereas the other
    /// fields in this group start at 0.
    /// </summary>
    public static float fDecadencePriceIncPerFallenHero = 5;
    //혈족 - 타락 기본 4%, 타락 4%
    public static float fDecadencePriceSale = 1;

    //혈족 - 조합
    public static float fComposeExpBase = 0.5f;
    public static float fUnitComposeExp = 0, fUnitComposeExpBonus = 0;
    public static float fMWComposeExp = 0, fMWComposeExpBonus = 0;

    //갑옷촉수 - 마왕성몹 공격 받은피해 증가
    public static float fMonsterBerserkTakeDmg = 1.5f;
    public static float fMonsterHasteTakeDmg = 1;
    public static float fMonsterBlockTakeDmg = 1;
    public static float fMonsterFullLifeBonusDmg = 0;
    public static float fMonsterDeadlyBonusDmg = 0;
    public static float fMonsterFocusBonusDmg = 1;
    public static float fFixMonsterHasteValue = 1;
    public static float fFixHeroHasteValue = 1;
    public static float fMonsterHasteIncAspUpper = 1;
    public static float fMonsterHasteIncAspPerStack = 1;
    public static float fMonsterHasteIncAspPerStackMax = 1;
    public static float fMonsterAddHasteChanceOnAttackBurn = 0;
    public static int nMonsterAddHasteOnAttackBurn = 0;
    //감마선 피폭 - 스턴용사 처치시 지울수없는 분노 부여
    public static int nMonsterUnforgivingOnDealStun = 0;

    //혈족 - 이상상태 받은 피해
    public static float fHeroBurnTakeDmg = 1;
    public static float fHeroFearTakeDmg = 1;
    public static float fHeroStunTakeDmg = 1;
    public static float fHeroStiffTakeDmg = 1;
    public static float fHeroObeyTakeDmg = 1;
    public static float fHeroVulnerableTakeDmg = 1;
    public static float fMonsterVulnerableTakeDmg = 1;
    public static float fHeroCharmTakeDmg = 1;
    public static float fHeroToHeroDmg = 1;
    public static float fObeyToObeyDmg = 1;
    public static float fHeroWeakRdcAtk = 1;
    public static float fHeroFeebleRdcDef = 1;
    public static float fHeroSlowRdcAsp = 1;
    public static float fMonsterSlowRdcAsp = 1;

    public static float fHeroObeyEfficiency = 1;
    public static float fHeroObeyTeamDmg = 1;
    public static float fHeroObeyEnemyDmg = 1;
    public static int nHeroRechargeOnDamagedBlind = 0;
    public static int nHeroFearOnEnter = 0;
    public static int nHeroWeakOnEnter = 0;
    public static int nHeroDazeOnEnter = 0;
    public static int nHeroPoisonOnEnter = 0;
    public static int nHeroCorruptOnEnter = 0;
    public static int nHeroVunerableOnEnter = 0;
    public static int nMonsterSkillCoolDownInc = 0;
    public static int nHeroBonusLearnSkillCount = 0;

    public static int nBossBattleVictoryGold = 0;
    public static bool bHeroDoubleBurn = false;
    public static bool bHeroDoubleSlow = false;
    public static bool bHeroDoublePoison = false;
    public static bool bHeroDoubleShock = false;
    public static bool bHeroDoubleCorpsebomb = false;
    public static bool bTrapActiveAfterKill = false;
    public static float fBlindFailChance = 0;
    public static int nBetrayOnObeyDamaged = 0;
    public static float fRedPotion = 0;
    public static float fExpandTrapTargetChance = 0;
    public static int nVampOnPowerKill = 0;
    public static bool bThornsTrueDamage = false;
    public static float fRandomTrapBonusDmg = 0;
    public static float fRageOnHeroRoomEnter = 0;
    public static int nCurseAllHeroOnMWRoomEnter = 0; //마족 spell trap
    public static int nFearOnKillHero = 0;
    public static float fAddEcstacyChanceOnHeroAttackHero = 0f;

    public static float fMWReduceTakeDmgOnAlone = 0;
    public static float fHatcheryBonus = 0;
    public static float fTrapBonusDmgToDeadly = 0;
    public static int nDazeOnStun = 0;
    public static float fGainArmorOnCreated = 0;
    public static float fRegenManaChanceOnKill = 0;
    public static int nRegenManaOnKill = 0;
    public static float fCharmAddDmgToCharm = 0;
    public static int nGainVampOnUsePower = 0;
    public static int nGiveFocusOnBatswarm = 0;
    public static float fMWReduceTakeDamageByHero = 0;
    public static float fMWReduceTakeDamageByHeroMax = 0;
    public static float fGainRageOnUndead = 0;
    public static float fBonusRoomExpFromStore = 0;
    public static float fReduceLoseHPFromEvent = 0;
    public static int nMonGainWeakOnHeroDead = 0;
    public static int nMonGainVulnerableOnHeroDead = 0;
    public static int nMonGainStunOnHeroDead = 0;
    public static int nMonGainStiffOnHeroDead = 0;
    public static int nHeroGainUndeadOnHeroDead = 0;
    public static int nHeroGainSwiftOnHeroDead = 0;
    public static int nHeroGainHateOnAttack = 0;
    public static int nStiffAllOnMWRoomEnter = 0;
    public static float fReduceManaOnHeroDead = 0;
    public static float fMWRageBeArmor = 0;
    public static float fMWHealOnRage = 0;
    public static float fMWMoreRageOnFocus = 0;
    public static float fAtkToRageOnHaste = 0;
    public static int nAbsorbAddFocus = 0;
    public static int nCharmAddVulnerable = 0;
    public static int nVampAddRage = 0;
    public static int nAbsorbAddBlock = 0;
    public static int nSlowAddFrostbite = 0;
    public static float fHeroTrapIgnore = 0;
    public static float fMonsterAttackMiss = 0;
    public static float fMWEvadeRate = 0;
    public static int nMWVampAddHate = 0;
    public static int nMWHateOnMonDead = 0;
    public static float fMWTakeDmgOnPower = 0;
    public static bool bMWGainHatePerManaConsume = false;
    public static float fEnterChargeBonus = 1;
    public static float fFacilityChargeBonus = 0;
    public static double fShrineChargeBonus = 0;
    public static float fWhipCharmObeyDmgIncPerBetray = 0;
    public static int nObeyAddCharm = 0;
    public static float fMWSeedChanceOnTrapEnter = 0;
    public static float fThnboltIncDmgPerRecharge = 0;
    public static bool bMWGiveShockOnAttack = false;
    public static bool bMWGivePoisonOnAttack = false;
    public static float fBloodlustAddDmgPerStack = 0;
    public static float fBatSwarmVampToRage = 0;
    public static float fIgniteAddDmgPerHaste = 0;
    public static float fBurnToTakeDmg = 0;
    public static float fReduceTakeDmgPerSeed = 0;
    public static float fSeedReduceTakeDmgMax = 0;
    public static int nTidalwaveGiveImmune = 0;
    public static float fTidalwaveHealLostHP = 0;
    public static int nNatureAddForceofNature = 0;

    /// <summary>
    /// Each base value has a counterpart without Base below that starts equal to it: 0.01, 2 and
    /// 0.6. They are separate fields, so assigning one leaves the other unchanged.
    /// </summary>
    public static float fFrostbiteBaseEffect = 0.01f;
    public static float fDazeBaseEffect = 2;
    public static float fSlowMoveSpeedBaseEffect = 0.6f;

    public static float fShockBaseDamage = 1f;
    public static float fPoisonBaseDamage = 1f;
    public static float fPoisonHeroDamage = 1f;
    public static float fPoisonMonDamage = 1f;
    public static float fShockBonusDmg = 1;

    public static float fFrostbiteEffect = 0.01f;
    public static float fDazeEffect = 2;
    public static float fSlowMoveSpeedEffect = 0.6f;

    //카드로 인한 체력 회복량 추가
    public static float fAbsorbHPLimit = 0.1f;
    /// <summary>
    /// fBetrayReverseChance is encoded and starts at 0.1, while fConfuseReverseChance beside it is
    /// a plain float starting at 0.
    /// </summary>
    public static ObscuredFloat fBetrayReverseChance = 0.1f;
    public static float fConfuseReverseChance = 0f;
    public static bool bThornsDoubleDmg = false;
    public static bool bThornsTargetArea = false;
    public static float fBonusBuffMonster = 1;
    public static float fBonusDeBuffMonster = 1;
    public static float fBonusBuffHero = 1;
    public static float fBonusDebuffHero = 1;

    public static float fChargindSpdBonus = 1;
    public static float fChargindAmountBonus = 1;
    public static float fBonusBuffRageHero = 1;
    public static float fBonusBuffRageMonster = 1;
    public static float fBonusBuffRegenMonster = 1;
    public static float fBonusBuffArmorMonster = 1;
    public static float fBonusBuffBurnHero = 1;
    public static float fBonusBuffPoisonHero = 1;
    public static float fBonusBuffCorpseHero = 1;
    public static float fBonusBuffShockHero = 1;
    public static float fMWHealBonus = 1;
    public static float fIgnoreBurnImmune = 0;
    public static float fIgnorePosionImmune = 0;
    public static float fIgnoreBetrayImmune = 0;
    public static float fIgnoreCharmImmune = 0;

    public static bool bMWPreventReduceVampOnFullHP = false;
    public static bool bMonsterAttackFixToSingleTarget = false;
    public static bool bDmgToRandomDebuff = false;
    public static bool bDazeAffectToMonster = false;
    public static int nHeroGainWebOnDamaged = 0;
    public static bool bHeroGainBetrayOnDamagedWithCharm = false;
    public static int nHeroGainStunOnAttackHero = 0;
    public static int nAddStackStiffStunEntangle = 0;
    public static float fAddDmgToCC = 0;
    public static bool bConfuseIgnoreImmune = false;
    public static float fIncDmgPerConfuse = 0;
    public static float fBurnConsumeRateOnDamaged = 0;
    public static float fConsumeBurnToDmgRate = 0;
    public static float fIncDmgPerVulnerable = 0;
    public static float fIncRagePerHate = 0;
    public static float fTrapBonusDamageBySoulRate = 0;
    public static float fMonsterBonusATkBySoulRate = 0;
    public static int nHeroGainOverweightOnDamaged = 0;
    public static float fShockBonusPerRecharge = 0;
    public static float fIncDmgPerLeakage = 0;
    public static float fReduceHideChanceOnDamaged = 0;
    public static bool bFocusMakeNoMissAttack = false;
    /// <summary>
    /// d-prefixed fields are double, while f-prefixed fields are mostly float but not always:
    /// fHeroBonusHP and fCounterAttackChance are double too, so the prefix alone does not give the
    /// type.
    /// </summary>
    public static double dHeroGainBurnOnAction = 0;
    public static double dMonGainRegenOnAction = 0;
    public static float fRegenBonus = 0;
    public static double dHeroGainSlowOnAction = 0;
    public static double dHeroGainFrostbiteOnAction = 0;
    public static float fMonHealOnAction = 0;
    public static double dMonGainAbsrobOnActionWhenHalfHP = 0;
    public static float fMonGainBurnBaseOnAtkOnAction = 0;
    public static bool bMonExplodeOnDamagedWithBurn = false;
    public static double dMonGainOverweightOnAction = 0;
    public static float fMonsterLoseHPBaseOnOverweightOnAction = 0;
    public static double dMonGainPoisonBasedOnHPOnAction = 0;
    public static bool bHeroGainRageRegenOnAttackWithPoison = false;
    public static int nMonDamageBasedOnShockOnDamaged = 0;
    public static int nMonDamageBasedOnShockOnDamagedWithBlind = 0;
    public static bool bHeroGainHateSwiftOnDebuffWithCurseFear = false;
    public static bool bHeroAliveWithoutGoddess = false;
    #endregion

    #region 하이데스
    /// <summary>
    /// Both are keyed by long; dictAdjacentArea maps a key to a list of long keys, and the indexer
    /// throws for a key never added, so a lookup that may miss should use TryGetValue.
    /// </summary>
    public static Dictionary<long, BattleAreaData> dictBattleArea = new Dictionary<long, BattleAreaData>();
    public static Dictionary<long, List<long>> dictAdjacentArea = new Dictionary<long, List<long>>();
    public static List<long> listAdjacentAlter = new List<long>();

    public static Dictionary<HeroUpgradeKey, int> dictHeroUpgradeCardCnt = new Dictionary<HeroUpgradeKey, int>();
    public static Dictionary<long, int> dictRoomSoul = new Dictionary<long, int>();
    public static ObscuredInt nPHUSaveCnt = 0;
    /// <summary>
    /// Starts empty, so a list must be created and added for a command before entries can be
    /// appended to it; each command owns its own list.
    /// </summary>
    public static Dictionary<HeroUpgradeCmd, List<HeroUpgradeKey>> dictPlayerHeroUpgradeByCmd = new Dictionary<HeroUpgradeCmd, List<HeroUpgradeKey>>();

    public static bool bLoadDefence = false;

    #region saveData

    /// <summary>
    /// fHighestDmg is a double despite the f prefix, and starts at 0.
    /// </summary>
    public static double fHighestDmg = 0;
    /// <summary>
    /// The soul and gold references are ObscuredLong, so they can hold values above the int limit
    /// of 2,147,483,647; the day is ObscuredInt.
    /// </summary>
    public static ObscuredInt nRefDay = 0;
    public static ObscuredLong uRefSoul = 0;
    public static ObscuredLong nRefGold = 0;
    public static int nLvMaseog = 10;
    /// <summary>
    /// Both level limits are readonly, 4999 and 205, so they cannot be tuned at runtime like the
    /// mutable fields above them.
    /// </summary>
    public static readonly int MAX_REBIRTH_LEVEL = 4999;
    public static readonly int MAX_CONQUEROR_LEVEL = 205;

    #endregion


    /// <summary>
    /// 0 : none, 1 : k, 2 : M, 3 : B, 4 : T, 5 : P, 6 : E, 7 : Z, 8 : Y
    /// </summary>
    public static string[] strShortNum = { "", "K", "M", "B", "T", "P", "E", "Z", "Y" };
    /// <summary>
    /// Both templates contain the [TEXT] token; strUpg wraps it in a green Unity rich-text color
    /// tag while strNoUpg is the bare token, so replacing the token gives the same text with or
    /// without the highlight.
    /// </summary>
    public static string strUpg = "<color='#00ff00'>[TEXT]</color>";
    public static string strNoUpg = "[TEXT]";
    /// <summary>
    /// Three encoded floats on one line, each starting at 0.
    /// </summary>
    public static ObscuredFloat fHeroHealth = 0, fHeroAttack = 0, fHeroSpeed = 0;
    public static List<MWRebirthKey> listMWRebirth = new List<MWRebirthKey>();
    /// <summary>
    /// Both difficulty dictionaries use int keys and start empty; reading a key never added through
    /// the indexer throws, so check with TryGetValue first.
    /// </summary>
    public static Dictionary<int, float> dictDifficultFactor = new Dictionary<int, float>();
    public static Dictionary<int, bool> dictDifficultCheck = new Dictionary<int, bool>();
    public static Dictionary<BookKey, string> dictBookDesc = new Dictionary<BookKey, string>();
    #endregion
}
