/*
 * Static helpers for the rush test setup. On the first GetRandomRoomList call, room data from
 * BData.dictRoomKind is split by room type into three cached lists, which are never rebuilt
 * afterwards. SetAreaBlueprintSafe places a room on a grid cell, and SettedPrison and SettedAlter
 * hold the areas that callers record as the single prison and altar.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

// 라쉬모드 테스트를 위한 setter
public static class RushmodeTestSetter
{
    static bool isInitAreaList = false;

    static List<CC.RoomData> listRoomFight;
    static List<CC.RoomData> listRoomTrap;
    static List<CC.RoomData> listRoomFunction;

    public static CC.PlayerAreaData SettedPrison;
    public static CC.PlayerAreaData SettedAlter;

    // 지형 셋팅
    public static CC.PlayerAreaData SetAreaBlueprintSafe(int x, int y, CC.RoomKey key)
    {
        CC.PlayerAreaData tempArea = null;

        // Linear scan for an area already on grid cell (x, y).
        foreach (var i in GC.current.dictAreaBlueprint)
        {
            CC.PlayerAreaData area = i.Value;
            if (area.nGridX == x && area.nGridY == y)
            {
                tempArea = area;
                break;
            }
        }

        if (tempArea == null)
        {
            // No area on the cell: GC.SetAreaBlueprint returns the key under which the new area is
            // then looked up.
            tempArea = GC.current.dictAreaBlueprint[GC.SetAreaBlueprint(x, y, key)];
        }
        else
        {
            // When both the old and the new room have a type other than eNone, the area gets a
            // fresh empty listBatchMonster before its room is replaced.
            if ((BData.GetRoom(tempArea.eRoomID).eRoomType != CC.RoomType.eNone) &&
                (BData.GetRoom(key).eRoomType != CC.RoomType.eNone))
            {
                tempArea.listBatchMonster = new List<long>();
            }
            tempArea.eRoomID = key;
        }

        return tempArea;
    }

    public static List<CC.RoomData> GetRandomRoomList(int min, int max, CC.RoomType type)
    {
        if (!isInitAreaList)
            InitAreaDict();

        List<CC.RoomData> sourceList = null;

        switch (type)
        {
            case CC.RoomType.eFight:
                sourceList = listRoomFight;
                break;
            case CC.RoomType.eTrap:
                sourceList = listRoomTrap;
                break;
            case CC.RoomType.eFunction:
                sourceList = listRoomFunction;
                break;
        }

        Predicate<CC.RoomData> pred = (room) => min <= room.byGrade && room.byGrade <= max;
        // FindAll returns a new list with grades in [min, max] inclusive, so callers may remove
        // entries without touching the cache.
        List<CC.RoomData> list = sourceList.FindAll(pred);

        return list;
    }

    private static void InitAreaDict()
    {
        listRoomFight = new List<CC.RoomData>();
        listRoomTrap = new List<CC.RoomData>();
        listRoomFunction = new List<CC.RoomData>();

        foreach (var i in BData.dictRoomKind)
        {
            switch (i.Value.eRoomType)
            {
                case CC.RoomType.eFight:
                    listRoomFight.Add(i.Value);
                    break;
                case CC.RoomType.eTrap:
                    listRoomTrap.Add(i.Value);
                    break;
                case CC.RoomType.eFunction:
                    listRoomFunction.Add(i.Value);
                    break;
            }
        }

        isInitAreaList = true;
    }
}
