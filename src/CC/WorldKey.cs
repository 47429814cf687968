namespace CC
{
    /// <summary>
    /// The worlds a run can enter, each changing one rule of the run. eNone at -1 means no world;
    /// eNormal is the plain world that the world roll gives when no other world comes up.
    /// </summary>
    public enum WorldKey
    {
        eNone = -1,
        eNormal = 0,

        eSaleGold,
        eDoubleGiveGold,
        eDoubleBattleGold,
        eZeroBattleGold,
        eZeroBattleEgg,
        eTwinsEgg,
        eBlackmarketSale,
        eFortunetellerSale,
        eMonsterDealerSale,
        eRoomDealerSale,
        eEquipDealerSale,
        eDoubleReadBook,
        eFailReadBook,
        eManaRegenDouble,
        eMonExpDouble,
        eFacilityExpDouble,
        eTrapAlwaysMaxDmg,
        eAllShrineSeal,
        eLittleBattleHero,
        eManyBattleHero,
        eGiantWorld,
        eBonusMonHP,
        eBonusMonAtk,
        eBonusMonSpd,
        eReduceUnitHP,
        eReduceUnitAtk,
        eReduceUnitSpd,
        eReduceHeroHP,
        eReduceHeroAtk,
        eReduceHeroSpd,
        eDoubleUnitRage,
        eMonsterDoubleRage,
        eMonsterDoubleRegen,
        eMonsterDoubleArmor,
        eHeroDoubleBurn,
        eHeroDoublePoison,
        eHeroDoubleCorpsebomb,
        eHeroDoubleShock,
    }
}
