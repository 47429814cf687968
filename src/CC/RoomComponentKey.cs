/*
 * Room component kinds as int constants, numbered without gaps from 0 to 16, with eNone at -1
 * below that range.
 */
namespace CC
{
    public enum RoomComponentKey
    {
        /// <summary>
        /// An unassigned field of this type reads as eSmallGenerator, because
        /// default(RoomComponentKey) is 0, not eNone.
        /// </summary>
        eNone = -1,

        eSmallGenerator = 0,
        eExpandBlueprint = 1,
        eAssassinStatue = 2,
        eGladiatorStatue = 3,
        eChallengerStatue = 4,
        eGuardianStatue = 5,
        eWisemanStatue = 6,
        eSnowNucleus = 7,
        eBurnNucleus = 8,
        ePoisonExtractor = 9,
        eTeslaCoil = 10,
        eNarrowingWall = 11,
        eSnareTrap = 12,
        eAlchemyApparatus = 13,
        eSoulExtractor = 14,
        eTempCamp = 15,
        eTempStorage = 16,
    }
}
