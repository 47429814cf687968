/*
 * Task kinds as int constants, numbered without gaps from 0 to 23, with eNone at -1.
 */
namespace CC
{
    public enum TaskKey
    {
        eNone = -1,

        /// <summary>
        /// Value 0 is eUnDeploy, which default(TaskKey) also yields, so eNone appears only when set
        /// explicitly.
        /// </summary>
        eUnDeploy = 0,
        eGeneralBattle = 1,
        eSpecialBattle = 2,
        eBossBattle = 3,
        eRest = 4,
        eDungeon = 5,
        eRoomUpgrade = 6,
        eMonUpgrade = 7,
        eDealer = 8,
        eEvent = 9,
        eTreasure = 10,
        eAstrologer = 11,
        eRoomExchange = 12,
        eHeroUpgrade = 13,
        eReadBook = 14,
        eDarkDealer = 15,
        eConsciousness = 16,
        eTorture = 17,
        eDecadence = 18,
        eSacrifice = 19,
        eMonsterDealer = 20,
        eRoomDealer = 21,
        eEquipmentDealer = 22,
        eTotalDealer = 23,
    }
}
