/*
 * Four position kinds, from eInout as 0 through eRoomCenter as 3.
 */
using CC;

namespace CC
{
public enum PositionType
{
    eNone = -1,

    eInout,
    eRoom,
    eRoad,
    eRoomCenter
}
}
