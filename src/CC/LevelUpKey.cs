/*
 * Four tiers each of HP, ATK, DEF and SKILL keys, numbered 0 through 15.
 */
using CC;

namespace CC
{
public enum LevelUpKey
{
    eNone = -1,
    eLVHP1,
    eLVHP2,
    eLVHP3,
    eLVHP4,
    eLVATK1,
    eLVATK2,
    eLVATK3,
    eLVATK4,
    eLVDEF1,
    eLVDEF2,
    eLVDEF3,
    eLVDEF4,
    eLVSKILL1,
    eLVSKILL2,
    eLVSKILL3,
    eLVSKILL4
}
}
