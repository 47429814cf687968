/*
 * Lists item kinds: eNone is -1 and the rest are numbered from 0 in order, so eHero is 0 and
 * eHeroUpgradeBunch is 35.
 */
using CC;

namespace CC
{
public enum ItemType
{
    eNone = -1,
    eHero,
    eMW,
    eEtc,

    eRoom,
    eUnit,
    eRelic,
    eRareRelic,
    eEgg,
    eUID,
    ePlayerMonster,
    eGold,
    eLevelUp,
    eEquipment,
    eStoreItem,
    eBattleReward,
    eRelicOne,
    eRareRelics,
    eMaseog,
    eRebirthStoreItem,

    eSkin,

    eMWWake,
    eBook,
    eSoul,
    ePrisoner,
    ePlayerPrisoner,
    eMWBeyond,
    eQuest,
    eEvent,
    eSkill,
    eRoomComponent,
    eRoomComponentPack,
    ePlayerRoom,
	
	// 보따리 정보
    eBunch, 
    /// <summary>
    /// The bunch kinds are consecutive, from 32 for eBunch through 35.
    /// </summary>
    eRelicBunch,            // 유물
    eTreasureBunch,         // 보물
    eHeroUpgradeBunch       // 영웅강화
}
}
