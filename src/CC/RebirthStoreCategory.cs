/*
 * Lists 22 store categories after eNone at -1, from eAbility as 0 through eUnit as 21 in
 * declaration order.
 */
using CC;

namespace CC
{
public enum RebirthStoreCategory
{
    eNone = -1,
    eAbility,
    eFunction,
    ePack,
    eUnlock,
    eUnlockMW,
    eUnlockUnit,
    eUnlockRoom,
    eUnlockRelic,
    eUnlockSkill,
    eUnlockEquip,
    eUnlockEvent,
    eUnlockWorld,
    eMaseog,
    eForbidden,
    eWakeMW,
    eUnlockSkin,
    eSkinPack,
    eUnlockTorture,
    eSkin,
    eUnlockUnitSkin,
    eDungeonExpand,
    eUnit,
}
}
