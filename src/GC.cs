/*
 * Holds the game's shared static state: balance constants, lists and tables of content, many
 * combat modifier fields, the current save and the options. Blueprint bounds are worked out by
 * scanning `GetBluePrintList(true)` and skipping the dark road. `SetStartData` resets `current`
 * for a new run. It records the mawang and mode, builds the mawang unit, picks the difficulty,
 * refreshes the shared tables, stores a random key, calls `Rebirth`, and seeds Unity's random
 * number generator last. `GetMWRebirthData` creates per-mawang rebirth entries on first use, so
 * reading it can add to the save.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using CC;

using CodeStage.AntiCheat.ObscuredTypes;

public partial class GC : MonoBehaviour
{
    /// <summary>
    /// Declared as long, although 99,999,999 also fits in an int.
    /// </summary>
    public static readonly long MAX_GOLD = 99999999;

    public static readonly int nAPDungeonMAX = 10;
    public static readonly int nAPEventMAX = 3;

    /// <summary>
    /// Challenge difficulties as indices, from 0 for easy to 3 for legend.
    /// </summary>
    public static readonly int nChallengeDiffEasy = 0;   // 도전 > 쉬움
    public static readonly int nChallengeDiffNormal = 1; // 도전 > 보통
    public static readonly int nChallengeDiffHard = 2;   // 도전 > 어려움
    public static readonly int nChallengeDiffLegend = 3; // 도전 > 전설

    public static readonly int nInfinityDayIncBossBattle = 3; // 무한의 성 3층마다 보스 배틀
    public static readonly int nInfinityDayIncDay = 20;       // 무한의 성 20일마다 일수 증가

    /// <summary>
    /// Unlike the limits around it, this one is not readonly, so it can be reassigned at runtime.
    /// </summary>
    public static int nMaxSkillNameLenght = 5;    // 스킬명 5글자
    public static readonly int nMaxGrade = 4;     // 최대 등급 4개. (0, 1, 2, 3)

    /// <summary>
    /// These three floats have no initializer, so they start at 0.
    /// </summary>
    public static float fActionCardGlow;
    public static float fMiniMapGlow;
    public static float fCardClickTime;

    /// <summary>
    /// The defaults are 480 by 768. They are not readonly, so they can be overwritten.
    /// </summary>
    public static float fScreenWidth = 480;
    public static float fScreenHeight = 768;

    public static readonly int MAX_CREATE_HERO_COUNT_BASE = 18;             // 최소 생성 18개 유지.

    /// <summary>
    /// The bunch bonuses double at each step: 0.08, then 0.16, then 0.32. The upgrade bunch count
    /// goes up to 4.
    /// </summary>
    public static readonly int RUSHMODE_BATTLE_EXP_BONUS = 200;
    public static readonly float RUSHMODE_BUNCH_EXP_BONUS0 = 0.08f;
    public static readonly float RUSHMODE_BUNCH_EXP_BONUS1 = 0.16f;
    public static readonly float RUSHMODE_BUNCH_EXP_BONUS2 = 0.32f;
    public static readonly int RUSHMODE_HEROUPGRADE_BUNCH_MAX_CNT = 4;
    public static readonly int RUSHMODE_BONUS_GOLD = 1500;
    public static readonly int RUSHMODE_BONUS_SOUL = 800;
    public static readonly int RELIC_DRAGONEGG_CHANGE_DAY = 15;
    /// <summary>
    /// Hero kills by the demon lord needed for each ascetic token, counted from what the earlier
    /// tokens left.
    /// </summary>
    public static readonly int RELIC_ASCETICTOkEN1_MAX = 100; //고행토큰-마신강림필요회수1
    public static readonly int RELIC_ASCETICTOkEN2_MAX = 250; //고행토큰-마신강림필요회수2
    public static readonly int RELIC_ASCETICTOkEN3_MAX = 500; //고행토큰-마신강림필요회수3
    public static readonly int RELIC_ASCETICTOkEN4_MAX = 1000; //고행토큰-마신강림필요회수4
    /// <summary>
    /// Hero kills needed to evolve the incomplete gene, then the upgraded gene.
    /// </summary>
    public static readonly int RELIC_INCOMPLETEGENE_MAX = 1000; //미완의유전자-마신강림필요치1 (기본용)
    /// <summary>
    /// The evolved gene's threshold of 3000 is three times the base gene's 1000.
    /// </summary>
    public static readonly int RELIC_UPGRADEGENE_MAX = 3000; //진화된유전자-마신강림필요치2 (진화용)
    public static readonly int RELIC_GETLOCKANGERSTATUEDAYS_MAX = 2; // [ 봉인의 분석서 ]……입수로부터 침공 시작일 2번째에 「분노의 석상」의 이벤트가 일어난다.
    public static readonly int RELIC_KILLSTATEVULNERABLEHERO_MAX = 1000; //허약상태 용사 처치시 누적
    public static readonly int ROOM_WORLDTREE_SEEDING_NO_ENTER = 4;
    [HideInInspector]
    public static string strVersion = "beta v0.10002";
    public static DateTime dateTargetAttendTime = new DateTime(2023, 11, 20, 0, 0, 0, 0);

    /// <summary>
    /// Each vector is a width and a height; three of the card sizes share the width 224.8.
    /// </summary>
    public static readonly Vector2 vRebirthStoreSkinSize = new Vector2(200, 100);
    public static readonly Vector2 vTortureSize = new Vector2(224.8f, 155);
    public static readonly Vector2 vComposeCardSize = new Vector2(224.8f, 300);
    public static readonly Vector2 vBuildDeckCardSize = new Vector2(275.4f, 300);
    public static readonly Vector2 vLevelUpCardSize = new Vector2(224.8f, 180);

    /// <summary>
    /// These static tables live for the whole process and are not tied to one save. The rebirth
    /// store values are kept in the anti-cheat library's obscured wrapper types.
    /// </summary>
    public static Dictionary<ValueKey, ObscuredFloat> dictRebirthStoreFactor = new Dictionary<ValueKey, ObscuredFloat>();
    public static Dictionary<ValueKey, ObscuredInt> dictRebirthStoreTotalBuyCount = new Dictionary<ValueKey, ObscuredInt>();
    public static Dictionary<HeroUpgradeKey, int> dictHeroUpgradeCardCnt = new Dictionary<HeroUpgradeKey, int>();
    public static Dictionary<long, int> dictRoomSoul = new Dictionary<long, int>();


    /// <summary>
    /// Content keys of several kinds. Monsters and equipment use short IDs, and rush mode has its
    /// own monster list. `SetStartData` calls `RefreshAbsent` before each run.
    /// </summary>
    public static List<RelicKey> listAbsentRelic = new List<RelicKey>();
    public static List<EventKey> listAbsentEvent = new List<EventKey>();
    public static List<short> listAbsentMonster = new List<short>();
    public static List<short> listAbsentMonsterForRush = new List<short>();
    public static List<RoomKey> listAbsentRoom = new List<RoomKey>();
    public static List<short> listAbsentEquipment = new List<short>();
    public static List<SkillKey> listAbsentSkill = new List<SkillKey>();

    /// <summary>
    /// Skills already held, kept next to the absent skill list above.
    /// </summary>
    public static List<SkillKey> listHaveSkill = new List<SkillKey>();

    /// <summary>
    /// Two tables keyed by short unit ID, one of them limited to units that are not being tortured.
    /// </summary>
    public static Dictionary<short, int> dictHaveUnitNoTorturing = new Dictionary<short, int>();
    public static Dictionary<short, int> dictHaveUnit = new Dictionary<short, int>();
    public static Dictionary<RoomKey, int> dictHaveRoom = new Dictionary<RoomKey, int>();
    public static Dictionary<long, PlayerTortureData> dictCompleteTorture = new Dictionary<long, PlayerTortureData>();


    public static List<MessageContent> listWaitMessage = new List<MessageContent>();

    public static Tooltip tooltip;
    public static TooltipScroll tooltipScroll;
    /// <summary>
    /// The fixed bounds are X up to 5 and Y from -2 to 2, which is five rows. The
    /// `nNowMax`/`nNowMin` properties below instead read the bounds from the current blueprint.
    /// </summary>
    protected static int nMaxDungeonX = 5;
    protected static int nMaxDungeonY = 2;
    protected static int nMinDungeonY = -2;
    /// <summary>
    /// Four counters, all zero when the array is created.
    /// </summary>
    protected static int[] arrRoomCount = new int[4];  // 방 배치를 제어하는 부분. 방을 늘린다.

    /// <summary>
    /// The array has 16 slots; no SaveData is constructed for them here.
    /// </summary>
    public static SaveData[] temp = new SaveData[16];
    /// <summary>
    /// `SetStartData`, `CheckPlaying` and `GetMWRebirthData` all read or write this run state.
    /// </summary>
    public static SaveData current = new SaveData();
    /// <summary>
    /// The `eLastPower` setter writes into this object and then saves it.
    /// </summary>
    public static SaveOption option = new SaveOption();
    /// <summary>
    /// Starts at eNone until a battle type is assigned.
    /// </summary>
    public static TaskKey eBattleType = TaskKey.eNone;

    public static int nTotalPackOpen;
    public static UIActionType eDungeonUIType = UIActionType.eActionCardTree;

    public static List<short> listStore = new List<short>();
    public static List<ItemType> listBattleReward = new List<ItemType>();
    public static List<string> listCardSelector = new List<string>();

    public static List<PlayerAreaData> listDungeonSetData = new List<PlayerAreaData>();
    public static List<PlayerRoomComponentData> listRoomComponentSetData = new List<PlayerRoomComponentData>();
    public static bool bDungeonSetToMonSet;

    public static int nRefreshStoreCnt;

    public static PlayerEquipmentData dataTempEquipment;

    public static bool bBossClear;

    /// <summary>
    /// Prisoner, jailbreak and soul collection values use obscured types, while the gold and soul
    /// bonuses just below are plain floats.
    /// </summary>
    public static ObscuredInt nDungeonPrisoner;
    public static ObscuredInt nMaxPrisonerBonus;
    public static ObscuredFloat fJailBreakChance;
    public static ObscuredFloat fSoulCollectChance;
    public static ObscuredFloat fSoulCollectChanceOutAlter;
    public static ObscuredInt nDungeonVisitGold;

    public static float fGoldSaleService;
    public static float fGoldBonus;
    public static float fSoulBonus;
    public static ObscuredFloat fBonusNotoriety;
    public static float fPlusNotoriety;

    public static ObscuredInt nPowerCostInc;
    public static ObscuredInt nPowerCostRed;

    public static ObscuredInt nHaveFallenHeroCount;       // 인간의 공통사항 : 보유한 영웅의 수
    public static ObscuredInt nHaveFallenHeroGrades;      // 인간의 공통사항 : 보유한 영웅의 등급의 합.
    public static ObscuredInt nBatchFallenHeroCount;      // 인간의 공통사항 : 지난 전투에서 토벌된 영웅의 수

    /// <summary>
    /// These two start at 1, a neutral value for a multiplier, while the uninitialised fields
    /// around them start at 0.
    /// </summary>
    public static float fMonNeedExpBonus = 1;
    public static float fRoomNeedExpBonus = 1;

    public static ObscuredInt nMaxSoulBonus;
    public static float fMaxSoulBonusRate;

    /// <summary>
    /// Explicitly 0, which matches the default of the neighbouring counters.
    /// </summary>
    public static int nUnlockWorldChance = 0;
    public static int nMWComposeBonusCount;
    public static int nMonUpgradableCount;
    public static int nRoomUpgradableCount;
    public static int nFightRoomUpgradableCount;
    public static int nFunctionRoomUpgradableCount;

    /// <summary>
    /// Fixed power gain per compose or upgrade: 120 for the mawang, 0.04 per monster or room
    /// upgrade.
    /// </summary>
    public static readonly float fMWPowerUpPerCompose = 120;
    public static readonly float fMonPowerUpPerUpgrade = 0.04f;
    public static readonly float fRoomPowerUpPerUpgrade = 0.04f;

    /// <summary>
    /// From here down, modifier fields without an initializer start at 0 or false. Some are double
    /// rather than float, so arithmetic that mixes them is promoted to double.
    /// </summary>
    public static float fActiveSkillChanceBonus;
    public static float fActiveSkillChanceBonusHero;
    public static float fGainSporeChanceOnTrapEnter;
    public static float fTrapDmgToPoison;
    public static float fTrapBonusDmgRate;
    public static float fTrapBonusDmg;
    public static double fTrapBonusDmgRateToHero;
    public static float fSlowTrapBonusDmg;
    public static float fTrapBonusBuffRate;
    public static float fTrapBSCPBuffRate;
    public static float fUnitBonusHP;
    public static float fUnitBonusHPRate;
    public static float fUnitBonusAtk;
    public static double fUnitBonusAtkRate;
    public static float fUnitBonusDef;
    public static float fUnitBonusDefRate;
    public static float fUnitBonusSpd;
    public static float fUnitReduceSpd;
    public static float fMWBonusHP;
    public static float fMWBonusAtk;
    public static float fMWBonusDef;
    public static double fMonsterGiveRdcDmg;
    public static float fMonsterRdcDmg;
    public static float fMawangRdcDmg;
    public static float fHeroBonusSpd;
    public static float fMonGiantBonusAtk;
    public static float fRechargeManaSpd;
    public static double fHeroBonusHP;
    public static double fHeroBonusAtk;
    public static double fHeroBonusDef;
    public static float fEquipMonBonusAtk;
    public static double fMonsterBuffAddMissChance;
    public static double fHeroDebuffAddMissChance;
    public static float fBossHeroBonusHP;
    public static float fBossHeroBonusAtk;
    public static float fBossHeroBonusSpd;
    public static float fSpecialHeroBonusHP;
    public static float fSpecialHeroBonusAtk;
    public static double fMonsterIncreaseDmg;
    public static double fCounterAttackChance;
    public static double fCounterAttackChance2;
    public static double fRoomEnterBuffArmor1;
    public static double fRoomEnterBuffArmor2;
    public static double fRoomEnterBuffArmor3;
    public static float fHeroIncPen;
    public static float fHeroMoveSpd;
    public static float fHeroReduceSpd;
    public static float fHeroReduceDmg;
    public static float fHeroReduceDmg2;
    public static float fHeroReduceDmg3;
    public static double fHeroReduceDmgFromMW;
    public static int nHeroBonusAttackCount;
    public static bool bHeroBig;
    public static bool bAllBig;
    public static float fMonsterIncPen;
    public static float fShockStunChance;
    public static float fBattleUnitExpBonus;
    public static float fTrapDoubleDmgChance;
    public static float fHeroRoamingRate;
    /// <summary>
    /// Altar and prison ownership and the library rate use obscured types, unlike the plain
    /// modifiers around them.
    /// </summary>
    public static ObscuredBool bHaveAlter;
    public static ObscuredBool bHavePrison;
    public static ObscuredFloat fLibraryRate;
    public static int nCorruptOnTrap;
    public static int nCurseWeakVulnerableOnTrap;
    public static int nHateOnSoulCollect;
    public static int nHateTrapOnSoulCollect;
    public static bool bMaxDebuffCount;
    public static bool bStiffOnShock;
    public static bool bShieldReflectShock;
    public static int nMWAttackTargetPlus;
    public static ObscuredInt nStartManaInc;
    public static float fManaRegenBonus;
    public static float fMWExpBonus;
    public static float fMonsterExpBonus;
    public static float fFacilityExpBonus;
    public static bool bTrapMaxDmg;
    public static float fGainSoulChanceOnTrapKill;
    public static int nGainSoulOnTrapKill;
    public static int nGainGoldOnTrapKill;
    public static float fPreventReduceEcstacyChance;
    public static float fVampToDamage;
    public static float fVampHealToArmor;
    public static float fPreventReduceVampChance;
    public static float fAddRagePropVampOnBloodlust;
    public static float fVampOverHealToRegen;
    public static float fVampAbsorbDamage;
    public static float fUndeadHealHP;
    public static float fUndeadAddShieldChance;
    public static float fCorpsebombActivatedChanceOnDamaged;
    public static float fImmortalRageEfficiency;
    public static float fCorpsebombExpandChanceToNearArea;
    public static float fCorpsebombEfficiency;
    public static float fMoreRageAdded;
    public static float fUnforgivingReduceTakeDmg;
    public static float fPreventReduceRageChance;
    public static float fAddUnforgivingChanceOnAttack;
    public static float fEnemyRageEfficiency;
    public static float fRageEfficiency;
    public static float fBurnReduceArmor;
    public static float fReduceEnemyHealAmount;
    public static float fIgnoreEnemyEvadeChance;
    public static float fReduceEnemyHasteEfficiency;
    public static float fBurnAddDmgOnDealDmg;
    public static float fSeedAddSeedChance;
    public static int nStartSeed;
    public static float fRegenAddDmg;
    public static float fAddDmgToArmor;
    public static float fRegenRemoveDebuff;
    public static float fHealAmount;
    public static float fFrostbiteEfficiency;
    public static float fDazeEfficiency;
    public static float fSlowReduceMoveSpd;
    public static float fDazeMakeMissOnAttack;
    public static float fPreventReduceFrostbiteChance;
    public static float fTrapMakeSlowChance;
    public static float fAddRechargeOnDamaged;
    public static float fShockAddDmgToArmor;
    public static float fShockAddStiff;
    public static float fLeakageAddStiff;
    public static float fPreventPoisonReduce;
    public static float fPoisonEfficiency;
    public static float fPoisonTrapPowerUp;
    public static float fRageAddPoison;
    public static float fAddDmgToStiff;
    public static float fReduceEnemyPoisonEfficiency;
    public static int nGainBetrayOnAttack;
    public static float fHeroGainAtkRageOnAttack;
    public static float fMonsterGainAtkRageOnAttack;
    public static float fMonGainPoisonOnAttack;
    public static float fHeroGainRegenOnEnterRoom;
    public static float fDecadencePriceIncPerFallenHero;
    public static float fDecadencePriceSale;
    /// <summary>
    /// A readonly base that sits among mutable compose experience fields.
    /// </summary>
    public static readonly float fComposeExpBase = 0.5f;
    public static float fUnitComposeExp;
    public static float fUnitComposeExpBonus;
    public static float fMWComposeExp;
    public static float fMWComposeExpBonus;
    public static float fMonsterBerserkTakeDmg;
    public static float fMonsterHasteTakeDmg;
    public static float fMonsterBlockTakeDmg;
    public static float fMonsterFullLifeBonusDmg;
    public static float fMonsterDeadlyBonusDmg;
    public static float fMonsterFocusBonusDmg;
    public static float fFixMonsterHasteValue;
    public static float fFixHeroHasteValue;
    public static float fMonsterHasteIncAspUpper;
    public static float fMonsterHasteIncAspPerStack;
    public static float fMonsterHasteIncAspPerStackMax;
    public static float fMonsterAddHasteChanceOnAttackBurn;
    public static int nMonsterAddHasteOnAttackBurn;
    public static int nMonsterUnforgivingOnDealStun;
    public static float fHeroBurnTakeDmg;
    public static float fHeroFearTakeDmg;
    public static float fHeroStunTakeDmg;
    public static float fHeroStiffTakeDmg;
    public static float fHeroObeyTakeDmg;
    public static float fHeroVulnerableTakeDmg;
    public static float fMonsterVulnerableTakeDmg;
    public static float fHeroCharmTakeDmg;
    public static float fHeroToHeroDmg;
    public static float fObeyToObeyDmg;
    public static float fHeroWeakRdcAtk;
    public static float fHeroFeebleRdcDef;
    public static float fHeroSlowRdcAsp;
    public static float fMonsterSlowRdcAsp;
    public static float fHeroObeyEfficiency;
    public static float fHeroObeyTeamDmg;
    public static float fHeroObeyEnemyDmg;
    public static int nHeroRechargeOnDamagedBlind;
    public static int nHeroFearOnEnter;
    public static int nHeroWeakOnEnter;
    public static int nHeroDazeOnEnter;
    public static int nHeroPoisonOnEnter;
    public static int nHeroCorruptOnEnter;
    public static int nHeroVunerableOnEnter;
    public static int nBossBattleVictoryGold;
    public static bool bHeroDoubleBurn;
    public static bool bHeroDoubleSlow;
    public static bool bHeroDoublePoison;
    public static bool bHeroDoubleShock;
    public static bool bHeroDoubleCorpsebomb;
    public static bool bTrapActiveAfterKill;
    public static float fBlindFailChance;
    public static int nBetrayOnObeyDamaged;
    public static float fRedPotion;
    public static float fExpandTrapTargetChance;
    public static int nVampOnPowerKill;
    public static bool bThornsTrueDamage;
    public static float fRandomTrapBonusDmg;
    public static float fRageOnHeroRoomEnter;
    public static int nCurseAllHeroOnMWRoomEnter;
    public static int nFearOnKillHero;
    public static float fMWReduceTakeDmgOnAlone;
    public static float fHatcheryBonus;
    public static float fTrapBonusDmgToDeadly;
    public static int nDazeOnStun;
    public static float fGainArmorOnCreated;
    public static float fRegenManaChanceOnKill;
    public static int nRegenManaOnKill;
    public static float fCharmAddDmgToCharm;
    public static int nGainVampOnUsePower;
    public static int nGiveFocusOnBatswarm;
    public static float fMWReduceTakeDamageByHero;
    public static float fMWReduceTakeDamageByHeroMax;
    public static float fGainRageOnUndead;
    public static float fBonusRoomExpFromStore;
    public static float fReduceLoseHPFromEvent;
    public static int nMonGainWeakOnHeroDead;
    public static int nMonGainVulnerableOnHeroDead;
    public static int nMonGainStunOnHeroDead;
    public static int nMonGainStiffOnHeroDead;
    public static int nHeroGainUndeadOnHeroDead;
    public static int nHeroGainSwiftOnHeroDead;
    public static int nHeroGainHateOnAttack;
    public static int nStiffAllOnMWRoomEnter;
    public static float fReduceManaOnHeroDead;
    public static float fMWRageBeArmor;
    public static float fMWHealOnRage;
    public static float fMWMoreRageOnFocus;
    public static float fAtkToRageOnHaste;
    public static int nAbsorbAddFocus;
    public static int nCharmAddVulnerable;
    public static int nVampAddRage;
    public static int nAbsorbAddBlock;
    public static int nSlowAddFrostbite;
    public static float fHeroTrapIgnore;
    public static float fMonsterAttackMiss;
    public static float fMWEvadeRate;
    public static int nMWVampAddHate;
    public static int nMWHateOnMonDead;
    public static float fMWTakeDmgOnPower;
    public static bool bMWGainHatePerManaConsume;
    public static float fEnterChargeBonus;
    public static float fFacilityChargeBonus;
    public static double fShrineChargeBonus;
    public static float fWhipCharmObeyDmgIncPerBetray;
    public static int nObeyAddCharm;
    public static float fMWSeedChanceOnTrapEnter;
    public static float fThnboltIncDmgPerRecharge;
    public static bool bMWGiveShockOnAttack;
    public static bool bMWGivePoisonOnAttack;
    public static float fBloodlustAddDmgPerStack;
    public static float fBatSwarmVampToRage;
    public static float fIgniteAddDmgPerHaste;
    public static float fBurnToTakeDmg;
    public static float fReduceTakeDmgPerSeed;
    public static float fSeedReduceTakeDmgMax;
    public static int nTidalwaveGiveImmune;
    public static float fTidalwaveHealLostHP;
    public static int nNatureAddForceofNature;
    /// <summary>
    /// Fixed base strengths: frostbite 0.01, daze 2, slow 0.6, shock 1 and poison 1. The mutable
    /// fields after them carry the current values.
    /// </summary>
    public static readonly float fFrostbiteBaseEffect = 0.01f;
    public static readonly float fDazeBaseEffect = 2;
    public static readonly float fSlowMoveSpeedBaseEffect = 0.6f;
    public static readonly float fShockBaseDamage = 1f;
    public static readonly float fPoisonBaseDamage = 1f;
    public static float fPoisonHeroDamage;
    public static float fPoisonMonDamage;
    public static float fShockBonusDmg;
    public static float fFrostbiteEffect;
    public static float fDazeEffect;
    public static float fSlowMoveSpeedEffect;
    public static float fAbsorbHPLimit;
    /// <summary>
    /// The betray reversal chance uses an obscured float, but the confuse chance next to it is a
    /// plain float.
    /// </summary>
    public static ObscuredFloat fBetrayReverseChance;
    public static float fConfuseReverseChance;
    public static bool bThornsDoubleDmg;
    public static bool bThornsTargetArea;
    public static float fBonusBuffMonster;
    public static float fBonusDeBuffMonster;
    public static float fBonusBuffHero;
    public static float fBonusDebuffHero;
    public static float fChargindSpdBonus;
    public static float fChargindAmountBonus;
    public static float fBonusBuffRageHero;
    public static float fBonusBuffRageMonster;
    public static float fBonusBuffRegenMonster;
    public static float fBonusBuffArmorMonster;
    public static float fBonusBuffBurnHero;
    public static float fBonusBuffPoisonHero;
    public static float fBonusBuffCorpseHero;
    public static float fBonusBuffShockHero;
    public static float fMWHealBonus;
    public static float fIgnoreBurnImmune;
    public static float fIgnorePosionImmune;
    public static float fIgnoreBetrayImmune;
    public static float fIgnoreCharmImmune;
    public static int nMonsterSkillCoolDownInc;
    public static int nHeroBonusLearnSkillCount;
    public static float fAddEcstacyChanceOnHeroAttackHero;
    public static bool bMWPreventReduceVampOnFullHP;
    public static bool bMonsterAttackFixToSingleTarget;
    public static bool bDmgToRandomDebuff;
    public static bool bDazeAffectToMonster;
    public static int nHeroGainWebOnDamaged;
    public static bool bHeroGainBetrayOnDamagedWithCharm;
    public static int nHeroGainStunOnAttackHero;
    public static int nAddStackStiffStunEntangle;
    public static float fAddDmgToCC;
    public static bool bConfuseIgnoreImmune;
    public static float fIncDmgPerConfuse;
    public static float fBurnConsumeRateOnDamaged;
    public static float fConsumeBurnToDmgRate;
    public static float fIncDmgPerVulnerable;
    public static float fIncRagePerHate;
    public static float fTrapBonusDamageBySoulRate;
    public static float fMonsterBonusATkBySoulRate;
    public static int nHeroGainOverweightOnDamaged;
    public static float fShockBonusPerRecharge;
    public static float fIncDmgPerLeakage;
    public static float fReduceHideChanceOnDamaged;
    public static bool bFocusMakeNoMissAttack;
    /// <summary>
    /// The d-prefixed fields are double-precision chances or rates, unlike the f-prefixed floats.
    /// </summary>
    public static double dHeroGainBurnOnAction;
    public static double dMonGainRegenOnAction;
    public static float fRegenBonus;
    public static double dHeroGainSlowOnAction;
    public static double dHeroGainFrostbiteOnAction;
    public static float fMonHealOnAction;
    public static double dMonGainAbsrobOnActionWhenHalfHP;
    public static float fMonGainBurnBaseOnAtkOnAction;
    public static bool bMonExplodeOnDamagedWithBurn;
    public static double dMonGainOverweightOnAction;
    public static float fMonsterLoseHPBaseOnOverweightOnAction;
    public static double dMonGainPoisonBasedOnHPOnAction;
    public static bool bHeroGainRageRegenOnAttackWithPoison;
    public static int nMonDamageBasedOnShockOnDamaged;
    public static int nMonDamageBasedOnShockOnDamagedWithBlind;
    public static bool bHeroGainHateSwiftOnDebuffWithCurseFear;
    public static bool bHeroAliveWithoutGoddess;

    /// <summary>
    /// Battle areas are keyed by long UID. The adjacency table maps each area UID to the UIDs of
    /// its neighbours.
    /// </summary>
    public static Dictionary<long, BattleAreaData> dictBattleArea = new Dictionary<long, BattleAreaData>();
    public static Dictionary<long, List<long>> dictAdjacentArea = new Dictionary<long, List<long>>();
    public static List<long> listAdjacentAlter = new List<long>();

    /// <summary>
    /// The reference day, soul and gold values use obscured types; soul and gold are 64-bit.
    /// </summary>
    public static ObscuredInt nPHUSaveCnt;
    public static Dictionary<HeroUpgradeCmd, List<HeroUpgradeKey>> dictPlayerHeroUpgradeByCmd = new Dictionary<HeroUpgradeCmd, List<HeroUpgradeKey>>();
    public static bool bLoadDefence;
    public static double fHighestDmg;
    public static ObscuredInt nRefDay;
    public static ObscuredLong uRefSoul;
    public static ObscuredLong nRefGold;
    public static readonly int nLvMaseog = 10;
    /// <summary>
    /// Caps: rebirth level 4999 and conqueror level 205.
    /// </summary>
    public static readonly int MAX_REBIRTH_LEVEL = 4999;
    public static readonly int MAX_CONQUEROR_LEVEL = 205;
    public static readonly string[] strShortNum = { "", "K", "M", "B", "T", "P", "E", "Z", "Y" };
    /// <summary>
    /// Both templates contain the [TEXT] token. The first wraps it in a #00ff00 rich-text color
    /// tag; the second leaves it plain.
    /// </summary>
    private static string strUpg = "<color='#00ff00'>[TEXT]</color>";
    private static string strNoUpg = "[TEXT]";
    public static ObscuredFloat fHeroHealth;
    public static ObscuredFloat fHeroAttack;
    public static ObscuredFloat fHeroSpeed;
    public static List<MWRebirthKey> listMWRebirth = new List<MWRebirthKey>();
    /// <summary>
    /// Difficulty factors and flags are keyed by int difficulty.
    /// </summary>
    public static Dictionary<int, float> dictDifficultFactor = new Dictionary<int, float>();
    public static Dictionary<int, bool> dictDifficultCheck = new Dictionary<int, bool>();
    private static Dictionary<BookKey, string> dictBookDesc = new Dictionary<BookKey, string>();
    private static Dictionary<string, int> ng;
    private static Dictionary<string, int> nh;

    public static DateTime dateServerTime
    {
        // Reads the device clock in UTC on every access; it is not a value fetched from elsewhere.
        get { return DateTime.UtcNow; }
    }

    /// <summary>
    /// Highest grid X among blueprint areas, empty cells included; the dark road is skipped.
    /// Starts at 0, so an empty blueprint, or one with only negative X, yields 0.
    /// </summary>
    private static int nNowMaxDungeonX
    {
        get
        {
            int nMax = 0;
            // The blueprint list is fetched again on every read, so each access rescans every
            // area.
            List<PlayerAreaData> listArea = GetBluePrintList(true);
            for (int i = 0; i < listArea.Count; i++)
            {
                // Skipping the dark road keeps its position from widening the bound.
                if (listArea[i].eRoomID == RoomKey.eDarkRoad)
                    continue;

                // Example: areas at X 0, 3 and -1, with the dark road at X 6, give 3.
                if (nMax < listArea[i].nGridX)
                    nMax = listArea[i].nGridX;
            }
            return nMax;
        }
    }

    /// <summary>
    /// Highest grid Y among blueprint areas, with the same rules: the dark road ignored, 0
    /// when nothing exceeds it.
    /// </summary>
    public static int nNowMaxDungeonY
    {
        get
        {
            int nMax = 0;
            // Each read fetches a fresh blueprint list, as the X bound does.
            List<PlayerAreaData> listArea = GetBluePrintList(true);
            for (int i = 0; i < listArea.Count; i++)
            {
                if (listArea[i].eRoomID == RoomKey.eDarkRoad)
                    continue;

                // Example: rooms at Y -2, 1 and 2 give 2. If every room is at a negative Y, the
                // result stays 0.
                if (nMax < listArea[i].nGridY)
                    nMax = listArea[i].nGridY;
            }
            return nMax;
        }
    }

    /// <summary>
    /// Lowest grid Y among blueprint areas but the dark road. Starting from 0 means the result is never
    /// above 0: with all rooms at Y 2 or higher it still returns 0.
    /// </summary>
    public static int nNowMinDungeonY
    {
        get
        {
            int nMin = 0;
            // Each read fetches a fresh blueprint list, as the max bounds do.
            List<PlayerAreaData> listArea = GetBluePrintList(true);
            for (int i = 0; i < listArea.Count; i++)
            {
                if (listArea[i].eRoomID == RoomKey.eDarkRoad)
                    continue;

                // Example: rooms at Y -1, -2 and 0 give -2.
                if (nMin > listArea[i].nGridY)
                    nMin = listArea[i].nGridY;
            }
            return nMin;
        }
    }

    /// <summary>
    /// Stored in the options object rather than the run save, so it is kept across runs.
    /// </summary>
    public static PowerKey eLastPower
    {
        get { return option.eLastPower; }
        set
        {
            option.eLastPower = value;
            // Every assignment saves the options immediately, even when the value has not changed.
            SaveManager.OptionDataSave();
        }
    }

    public static bool isVIP
    {
        // Read from ObscuredPrefs under the "VIP" key on every access; the value is not cached.
        get { return ObscuredPrefs.GetBool("VIP"); }
    }

    public static bool isFacVIP
    {
        // Always returns false.
        get { return false; }
    }

    public static bool isFacVIPTemp
    {
        // Always returns false.
        get { return false; }
    }

    public static bool CheckPlaying(SaveData data)
    {
        // A save counts as playing only when it is active, has mawang data and has HP strictly
        // above 0. An HP of 0 or below makes it false even for an active save.
        return data.bActive && data.dataMW != null && data.dMWHP > 0;
    }

    public static long GetTotalGameOver(SaveData data)
    {
        // A missing log key counts as 0, so a save with no game-overs in some difficulties still
        // sums correctly.
        int nNormalGameOver = data.dictLog.ContainsKey(LogKey.eNormalGameOver) ? data.dictLog[LogKey.eNormalGameOver] : 0;
        int nHardGameOver = data.dictLog.ContainsKey(LogKey.eHardGameOver) ? data.dictLog[LogKey.eHardGameOver] : 0;
        int nOrdealGameOver = data.dictLog.ContainsKey(LogKey.eOrdealGameOver) ? data.dictLog[LogKey.eOrdealGameOver] : 0;
        int nLegendGameOver = data.dictLog.ContainsKey(LogKey.eLegendGameOver) ? data.dictLog[LogKey.eLegendGameOver] : 0;
        int nMythGameOver = data.dictLog.ContainsKey(LogKey.eMythGameOver) ? data.dictLog[LogKey.eMythGameOver] : 0;

        // The five ints are added in int arithmetic and widened to long only on return. Example:
        // normal 2, legend 1 and the rest missing give 3.
        return nNormalGameOver + nHardGameOver + nOrdealGameOver + nLegendGameOver + nMythGameOver;
    }

    public static void SetStartData(BattleMode eBattleMode, MawangKey eMawang, int nDiff, UnitSkinKey eMWSkin, ChallengeBattleKey eChallengeBattle = ChallengeBattleKey.eNone, int nChallengeDiff = -1, Dictionary<BeyondTSKey, int> dictBeyond = null, Dictionary<CustomDifficultKey, int> dictCustomDifficult = null)
    {
        // The world is cleared first, so the new run starts with no world chosen.
        current.eNowWorld = WorldKey.eNone;

        current.eMawang = eMawang;
        current.eBattleMode = eBattleMode;
        current.eChallengeBatteKey = eChallengeBattle;
        current.nChallengeBattleDiff = nChallengeDiff;

        // Makes sure this mawang has a rebirth entry; unlike `GetMWRebirthData`, it does not set
        // `dictBeyondStat`.
        if (!current.dictRebirth.ContainsKey(current.eMawang))
            current.dictRebirth.Add(current.eMawang, new PlayerRebirthData());

        // 마왕 MW 유닛 셋팅
        MawangData mw = BData.GetMawang(eMawang);
        // The mawang's starting skills come from the unit record named by its `sMonID`.
        UnitData monsterDB = BData.GetUnit(mw.sMonID);
        PlayerMonsterData dataMW0 = new PlayerMonsterData();
        // The mawang unit gets UID 0 and battle area UID 0, with no experience or upgrade.
        dataMW0.uID = 0;
        dataMW0.uBattleAreaUID = 0;
        dataMW0.nNewExp = 0;
        dataMW0.sID = mw.sMonID;
        dataMW0.nUpgrade = 0;
        dataMW0.bUpgrade = false;
        dataMW0.isSuccession = false;
        // Copies the start skills into this unit's own list, so later changes to the list do not
        // touch the unit record's list.
        dataMW0.listSkill.AddRange(monsterDB.listStartSkill);
        // The chained assignment sets the same skin on the new unit and as `eLastPlaySkin` on
        // `dataRebirth`.
        dataRebirth.eLastPlaySkin = dataMW0.eSkinKey = eMWSkin;
    

        // Runs after the skin is set and before the difficulty is chosen and the shared tables are
        // refreshed.
        RefreshMWRebirth();

        // The requested difficulty is used unless a challenge run replaces it.
        int nSetDiff = nDiff;

        // The default of -1 skips this branch. Example: an index of 2, the hard level, uses
        // `listDifficult[2]` instead of `nDiff`. An index past the end of `listDifficult` throws.
        if (eBattleMode == BattleMode.eChallenge && nChallengeDiff >= 0)
        {
            nSetDiff = BData.GetChallengeBattle(eChallengeBattle).listDifficult[nChallengeDiff];
        }
        else if (eBattleMode == BattleMode.eRush)
        {
            // A new list is filled from `BData.listHeroGoddess` and then shuffled, so the shared
            // list's order is left unchanged. Rush mode keeps `nDiff` as the difficulty.
            current.listRushModeHeroGoddess = new List<short>();
            current.listRushModeHeroGoddess.AddRange(BData.listHeroGoddess);
            Shuffle<short>(current.listRushModeHeroGoddess);
        }

        // The absent-content lists are refreshed, then the unlock checks are reset, then the game
        // data is rebuilt, in that order, before `Rebirth` runs.
        RefreshAbsent();
        // 마왕의 해금조건용 해금 체크 리스트 초기화.
        BData.ResetMWUnlockItem();

        BData.RefreshGameData();

        // `Next(1000, 100000)` returns a value from 1000 to 99999; the upper bound is excluded. A
        // new clock-seeded Random is made on each call.
        System.Random random = new System.Random();
        SetInt(CC.ValueKey.eRandomKey, random.Next(1000, 100000));

        // The unit built above is passed in with 0f and the chosen difficulty. The beyond and
        // custom tables may be null when the caller left them out.
        Rebirth(dataMW0, 0f, nSetDiff, dictBeyond, dictCustomDifficult);
        // Unity's random number generator is seeded only after `Rebirth` returns and after the
        // random key has been stored.
        UnityEngine.Random.InitState(GetRandomSeed( RandomKey.eNone, 0 ));
    }

    public static PlayerRebirthData GetMWRebirthData(MawangKey eMawang)
    {
        // The first request for a mawang adds an empty entry to the save, so a lookup can grow
        // `current.dictRebirth`.
        if ( !current.dictRebirth.ContainsKey(eMawang) )
            current.dictRebirth.Add(eMawang, new PlayerRebirthData());

        PlayerRebirthData data = current.dictRebirth[eMawang];

        // Entries created elsewhere may lack this table; after this check the returned entry
        // always has a non-null `dictBeyondStat`.
        if (data.dictBeyondStat == null)
        {
            data.dictBeyondStat = new Dictionary<BeyondTSKey, int>();
        }

        return data;
    }
}
