/*
 * Lists hero upgrade keys, most of them in tiered runs of three or two. eNone is -1, and every
 * other member is numbered from 0 in declaration order. No value is given explicitly, so inserting
 * or reordering a member changes the number of every member after it.
 */
using CC;

namespace CC
{
public enum HeroUpgradeKey
{
    eNone = -1,

    /// <summary>
    /// Within a run, tier n is the run's first value plus n - 1. eHUHeroArmorByHP1 is 0, so
    /// eHUHeroArmorByHP3 is 2 and eHUHeroRageByDays1 is 3.
    /// </summary>
    eHUHeroArmorByHP1,
    eHUHeroArmorByHP2,
    eHUHeroArmorByHP3,

    eHUHeroRageByDays1,
    eHUHeroRageByDays2,
    eHUHeroRageByDays3,

    eHUMonBurnByHP1,
    eHUMonBurnByHP2,
    eHUMonBurnByHP3,

    eHUHeroBerserk,

    eHUHeroVampByHP1,
    eHUHeroVampByHP2,
    eHUHeroVampByHP3,

    eHUHeroHaste1,
    eHUHeroHaste2,
    eHUHeroHaste3,

    eHUMonSlow1,
    eHUMonSlow2,
    eHUMonSlow3,

    eHUHeroFocus1,
    eHUHeroFocus2,
    eHUHeroFocus3,

    eHUMonConfuse1,
    eHUMonConfuse2,
    eHUMonConfuse3,

    eHUMonStun1,
    eHUMonStun2,
    eHUMonStun3,

    eHUMonVulnerable1,
    eHUMonVulnerable2,
    eHUMonVulnerable3,

    eHUHeroBlock1,
    eHUHeroBlock2,
    eHUHeroBlock3,

    eHUMonWeak1,
    eHUMonWeak2,
    eHUMonWeak3,

    eHUMonFeeble1,
    eHUMonFeeble2,
    eHUMonFeeble3,

    /// <summary>
    /// Block4 to Block6 follow the Feeble run rather than Block3, so they are 40 to 42 while Block1
    /// to Block3 are 31 to 33. Block4 is therefore not Block1 plus 3.
    /// </summary>
    eHUHeroBlock4,
    eHUHeroBlock5,
    eHUHeroBlock6,

    eHUHeroEvade1,
    eHUHeroEvade2,
    eHUHeroEvade3,

    eHUHeroRegenByHP1,
    eHUHeroRegenByHP2,
    eHUHeroRegenByHP3,

    eHUMonShockByHPMax1,
    eHUMonShockByHPMax2,
    eHUMonShockByHPMax3,

    eHUMonPoisonHPMax1,
    eHUMonPoisonHPMax2,
    eHUMonPoisonHPMax3,

    eHUHeroImmune1,
    eHUHeroImmune2,
    eHUHeroImmune3,

    eHUMonFear1,
    eHUMonFear2,
    eHUMonFear3,

    eHUMonCharm1,
    eHUMonCharm2,
    eHUMonCharm3,

    eHUHeroTrapevade1,
    eHUHeroTrapevade2,
    eHUHeroTrapevade3,

    eHUMonBlind1,
    eHUMonBlind2,
    eHUMonBlind3,

    eHUHeroThornsByHP1,
    eHUHeroThornsByHP2,
    eHUHeroThornsByHP3,

    eHUHeroUndead1,
    eHUHeroUndead2,
    eHUHeroUndead3,

    eHUHeroAbsorb1,
    eHUHeroAbsorb2,
    eHUHeroAbsorb3,

    /// <summary>
    /// The fourteen single immunity keys run from 79 for eHUHeroBurnImm to 92 for eHUHeroDazeImm.
    /// </summary>
    eHUHeroBurnImm,
    eHUHeroSlowImm,
    eHUHeroConfuseImm,
    eHUHeroStunImm,
    eHUHeroVulnerableImm,
    eHUHeroWeakImm,
    eHUHeroShockImm,
    eHUHeroPoisonImm,
    eHUHeroFearImm,
    eHUHeroEntangleImm,
    eHUHeroCorpsebombImm,
    eHUHeroCharmImm,
    eHUHeroBlindImm,
    eHUHeroDazeImm,

    eHUHeroTrapIgnore,

    eHUMonActionSpdRed1,
    eHUMonActionSpdRed2,

    eHUHeroActionSpdInc1,
    eHUHeroActionSpdInc2,

    eHUMonAttackMiss,

    eHUInstallShrine,

    eHURemoveRoom,

    eHUPowerCostInc,

    eHURemoveMonster,

    eHUHalfSoulGold,

    eHURemoveSoulGold,

    eHUReduceMWHP,

    /// <summary>
    /// Tiered runs resume here with eHUHeroHPUp1 at 106, right after eHUReduceMWHP at 105. Several
    /// later runs have only two tiers, such as eHUMWMonAtkDown1 and 2 at 115 and 116.
    /// </summary>
    eHUHeroHPUp1,
    eHUHeroHPUp2,
    eHUHeroHPUp3,

    eHUHeroAtkUp1,
    eHUHeroAtkUp2,
    eHUHeroAtkUp3,

    eHUHeroDamageDown1,
    eHUHeroDamageDown2,
    eHUHeroDamageDown3,

    eHUMWMonAtkDown1,
    eHUMWMonAtkDown2,

    eHUMWMonDamageUp1,
    eHUMWMonDamageUp2,

    eHUHeroDamageDownByTrap1,
    eHUHeroDamageDownByTrap2,

    eHUHeroDamageDownByMW1,
    eHUHeroDamageDownByMW2,

    eHUBattleExpDown1,
    eHUBattleExpDown2,

    eHUBattleGoldDown1,
    eHUBattleGoldDown2,

    eHUHeroBattleAbilityUp1,
    eHUHeroBattleAbilityUp2,
    eHUHeroBattleAbilityUp3,

    eHUHeroGetArmorAtEnter1,
    eHUHeroGetArmorAtEnter2,
    eHUHeroGetArmorAtEnter3,

    eHUInstallShrineAndChargingSpdUp,

    eHUHeroDebuffPenRateUp1,
    eHUHeroDebuffPenRateUp2,

    eHUMonBuffMissRate1,
    eHUMonBuffMissRate2,

    /// <summary>
    /// The last member is 138, so the keys cover 0 to 138 plus eNone.
    /// </summary>
    eHUHeroCounterAttackRate
}
}
