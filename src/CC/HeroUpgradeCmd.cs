/*
 * Lists 19 hero upgrade command values: eNone is -1 and the rest are numbered implicitly from 0,
 * so eUpgHeroGiveStat is 0 and eUpgMWHPRedByPower is 18.
 */
using CC;

namespace CC
{
public enum HeroUpgradeCmd
{
    eNone = -1,
    eUpgHeroGiveStat,
    eUpgHeroGiveBuff,
    eUpgHeroBuffByHP,
    eUpgHeroBuffByDay,
    eUpgHeroStatus,
    eUpgHeroImmune,
    eUpgMonGiveBuff,
    eUpgMonBuffByHP,
    eUpgHeroTrapIgnore,
    eUpgMonActiveSpdRed,
    eUpgHeroActiveSpdInc,
    eUpgMonAttackMiss,
    eUpgInstallShrine,
    eUpgRemoveRoom,
    eUpgPowerCostInc,
    eUpgRemoveMon,
    eUpgHalfSoulGold,
    eUpgRemoveSoulGold,
    eUpgMWHPRedByPower
}
}
