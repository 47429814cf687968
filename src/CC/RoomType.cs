/*
 * Four room categories numbered 0 to 3, plus eNone at -1.
 */
namespace CC
{
    public enum RoomType
    {
        eNone = -1,
        eFight = 0,
        eTrap = 1,
        eFunction = 2,
        eShrine = 3,
    }
}
