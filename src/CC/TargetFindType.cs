/*
 * Target selection modes numbered without gaps from 0 to 18, with eNone at -1.
 */
namespace CC
{
    public enum TargetFindType
    {
        eNone = -1,
        /// <summary>
        /// eSelf is 0, so an unassigned TargetFindType field selects eSelf rather than eNone.
        /// </summary>
        eSelf = 0,
        eAlly = 1,
        eAllAllies = 2,
        eEnemy= 3,
        eAllEnemies = 4,
        eAttacker = 5,
        eLastDeal = 6,
        eVisitor = 7,
        eAreaAllies = 8,
        eAreaEnemies = 9,
        eDungeonEnemies = 10,
        eDungeonAllies = 11,
        eBattleHero = 12,
        eMawang = 13,
        eNearEnemies = 14,
        eNearAllies = 15,
        eRandomEnemies = 16,
        eNearTrap = 17,
        eDungeonTrap = 18,
    }
}
