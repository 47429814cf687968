/*
 * Rebuilds the dungeon map from the blueprint list returned by GC.GetBluePrintList. RefreshArea
 * destroys the old area objects, finds the grid limits and lane heights, creates one prefab per
 * area chosen by its grid position, and records the entrance areas and each area's neighbours
 * within one cell. RefreshRoom then binds room data to the built areas, counts rooms and traps,
 * marks the areas in the altar's range, and updates logs, quests, monsters and bonuses.
 * RefreshDungeon chooses between a full rebuild and a room-only pass using bSetArea. SetDay resets
 * the battle state for a new day, and for a battle it starts mana regeneration and applies goddess
 * debuffs to monsters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CC;

public partial class pageDefence : UIMgr
{
    /// <summary>
    /// Does a full rebuild of the area objects and adjacency data. It ends by calling RefreshRoom
    /// and setting bSetArea, so later RefreshDungeon calls only repeat the room pass. RefreshRoom
    /// only handles areas that are in dictArea, so this method must run first.
    /// </summary>
    public void RefreshArea()
    {
        // All four limits start at 0. The top and right limits therefore never go below 0, and the
        // bottom and left limits never go above 0. Row 0 is the centre lane.
        int nLimitTop = 0;
        int nLimitBot = 0;

        int nLimitRight = 0;
        int nLimitLeft = 0;

        //records the y values of 3 lanes
        float fLaneTop = 0;
        float fLaneBot = 0;
        float fLaneCenter = 0;

        // The top and bottom entrance lanes stay hidden unless a difficulty check below opens
        // them.
        bool isTopAppear = false;
        float fTopY = 0;

        bool isBotAppear = false;
        float fBotY = 0;

        // Each existing area object is destroyed before the lookup tables are cleared, so no old
        // object is left in the scene without an entry.
        foreach( KeyValuePair<long, Area> pair in dictArea )
        {
            Destroy( pair.Value.gameObject );
        }

        // The shared adjacency table is refilled below. The centre and in/out tables are only
        // cleared here; AddAreaCenter and AddAreaInout fill them.
        GC.dictAdjacentArea.Clear();
        dictArea.Clear();
        dictAreaByInout.Clear();
		dictAreaByCenter.Clear();
        listStartArea.Clear();
        listStartAreaPosition.Clear();

        bool bMapPersistentChk = true;
        if( bMapPersistentChk )
        {
            // If any of difficulties 18, 25 or 32 passes, both extra entrance lanes open.
            // Otherwise the build loop skips entries flagged isEnterTop or isEnterBottom.
            if( GC.CheckDifficult( 18 ) || GC.CheckDifficult( 25 ) || GC.CheckDifficult( 32 ) )
            {
                isTopAppear = true;
                isBotAppear = true;
            }
        }

        List<PlayerAreaData> listPlayerAreaData = GC.GetBluePrintList(false);
        
        #region max, min grid values that are greater than zero

        // The first pass finds the grid extents and the Y position of each lane. A negative X
        // never changes either horizontal limit, so nLimitLeft stays 0.
        for( int i = 0; i < listPlayerAreaData.Count; i++ )
        {
            // Dark road just use the position the path
            if( listPlayerAreaData[i].eRoomID.Equals( RoomKey.eDarkRoad ) )
            {
                continue;
            }

            int nTempGridX = listPlayerAreaData[i].nGridX;
            int nTempGridY = listPlayerAreaData[i].nGridY;
            //horizobtal limits

            if( nTempGridX < nLimitLeft && nTempGridX > -1 )
            {
                nLimitLeft = nTempGridX;
            }
            else if( nTempGridX > nLimitRight && nTempGridX > -1 )
            {
                nLimitRight = nTempGridX;
            }

            // The lane Y is taken only when a new extreme row is reached. With rows -1 and then
            // -2, fLaneBot ends as the Y of the first entry found at row -2. fLaneCenter is the Y
            // of the last entry in row 0.
            if( nTempGridY < nLimitBot )
            {
                nLimitBot = nTempGridY;
                fLaneBot = listPlayerAreaData[i].fAreaPositionY;
            }
            else if( nTempGridY > nLimitTop )
            {
                nLimitTop = nTempGridY;
                fLaneTop = listPlayerAreaData[i].fAreaPositionY;
            }
            else if( nTempGridY == 0 )
            {
                fLaneCenter = listPlayerAreaData[i].fAreaPositionY;
            }
        }

        #endregion

        // The second pass builds one object per blueprint entry, except for hidden entrance lanes.
        for( int i = 0; i < listPlayerAreaData.Count; i++ )
        {
            if( listPlayerAreaData[i].isEnterTop && !isTopAppear )
            {
                continue;
            }
            else if( listPlayerAreaData[i].isEnterBottom && !isBotAppear )
            {
                continue;
            }

            Area scArea = null;
            string sAreaName = string.Empty;
            float fTempPositionY = listPlayerAreaData[i].fAreaPositionY;

            // Entrances use the "Enter" prefab and snap to their lane's Y from the first pass.
            // Other areas pick a prefab by position, checked in order: left column corners, left
            // middle rows, right column, top row, bottom row, then "C02". For example, with right
            // limit 3, top 1 and bottom -1, area (3,1) gets "L01", (3,-1) gets "L03", and (3,0)
            // fails the nonzero-row test and becomes "C02".
            if( listPlayerAreaData[i].isEnterTop )
            {
                sAreaName = "Enter";
                fTempPositionY = fLaneTop;
            }
            else if( listPlayerAreaData[i].isEnterCenter )
            {
                sAreaName = "Enter";
                fTempPositionY = fLaneCenter;
            }
            else if( listPlayerAreaData[i].isEnterBottom )
            {
                sAreaName = "Enter";
                fTempPositionY = fLaneBot;
            }
            else if( listPlayerAreaData[i].nGridX == nLimitLeft && listPlayerAreaData[i].nGridY == nLimitTop )
            {
                if( isTopAppear )
                {
                    sAreaName = "C01";
                }
                else
                {
                    sAreaName = "R01";
                }
            }
            else if( listPlayerAreaData[i].nGridX == nLimitLeft && listPlayerAreaData[i].nGridY == nLimitBot )
            {
                if( isBotAppear )
                {
                    sAreaName = "C03";
                }
                else
                {
                    sAreaName = "R03";
                }
            }
            else if( listPlayerAreaData[i].nGridX == nLimitLeft && ( listPlayerAreaData[i].nGridY < nLimitTop && listPlayerAreaData[i].nGridY != 0 ) )
            {
                sAreaName = "R02";
            }
            else if( listPlayerAreaData[i].nGridX == nLimitRight && listPlayerAreaData[i].nGridY == nLimitTop )
            {
                sAreaName = "L01";
            }
            else if( listPlayerAreaData[i].nGridX == nLimitRight && listPlayerAreaData[i].nGridY == nLimitBot )
            {
                sAreaName = "L03";
            }
            else if( listPlayerAreaData[i].nGridX == nLimitRight && ( listPlayerAreaData[i].nGridY < nLimitTop && listPlayerAreaData[i].nGridY != 0 ) )
            {
                sAreaName = "L02";
            }
            else if( listPlayerAreaData[i].nGridY == nLimitBot )
            {
                sAreaName = "C03";
            }
            else if( listPlayerAreaData[i].nGridY == nLimitTop )
            {
                sAreaName = "C01";
            }
            else
            {
                sAreaName = "C02";
            }

            // The prefab is loaded by name and parented to trAreaGrp. X comes from the data, and Y
            // comes from the lane chosen above.
            GameObject objTemp = Instantiate( ResourceMgr.GetMapPrefab( sAreaName ) );
            objTemp.transform.SetParent( trAreaGrp );
            objTemp.transform.localPosition = new Vector2( listPlayerAreaData[i].fAreaPositionX, fTempPositionY );
            scArea = objTemp.GetComponent<Area>();
            scArea.InitArea( listPlayerAreaData[i] );

            // Dictionary.Add throws on a repeated uID, so every blueprint entry must have a
            // distinct uID.
            dictArea.Add( listPlayerAreaData[i].uID, scArea );

            // The waypoints of entrance areas are appended to listStartAreaPosition in build
            // order.
            if( ( listPlayerAreaData[i].isEnterTop || listPlayerAreaData[i].isEnterCenter || listPlayerAreaData[i].isEnterBottom ) )
            {
                listStartArea.Add( scArea );
                listStartAreaPosition.AddRange( scArea.listWayPointPos );
            }

            // Neighbours are every entry within one cell in both X and Y, diagonals included,
            // except entries on the same cell. For (1,0) that covers the cells from (0,-1) to
            // (2,1). The inner loop scans the whole list, so a neighbour may be a hidden entrance
            // with no built area.
            GC.dictAdjacentArea.Add( listPlayerAreaData[i].uID, new List<long>() );

            for( int j = 0; j < listPlayerAreaData.Count; j++ )
            {
                if( listPlayerAreaData[i].nGridX == listPlayerAreaData[j].nGridX && listPlayerAreaData[i].nGridY == listPlayerAreaData[j].nGridY )
                {
                    continue;
                }

                if( listPlayerAreaData[j].nGridX < listPlayerAreaData[i].nGridX - 1 )
                {
                    continue;
                }
                if( listPlayerAreaData[j].nGridX > listPlayerAreaData[i].nGridX + 1 )
                {
                    continue;
                }
                if( listPlayerAreaData[j].nGridY < listPlayerAreaData[i].nGridY - 1 )
                {
                    continue;
                }
                if( listPlayerAreaData[j].nGridY > listPlayerAreaData[i].nGridY + 1 )
                {
                    continue;
                }

                GC.dictAdjacentArea[listPlayerAreaData[i].uID].Add( listPlayerAreaData[j].uID );
            }
        }

        // Rows span bottom to top, and columns run from 0 to the right limit. Top 1 and bottom -1
        // give 3 rows; right limit 3 gives 4 columns.
        nDungeonHorizonCount = nLimitTop - nLimitBot + 1;
        nDungeonVerticalCount = nLimitRight + 1;

        RefreshRoom();
		
        bSetArea = true;
    }
	
	/// <summary>
	/// Rebinds rooms to the areas already in dictArea. Each area's temp room is reset, and areas
	/// that have a room key get it initialised and recorded. Then it derives altar range, trap
	/// counts and adjacency counts, and refreshes monsters and global bonuses.
	/// </summary>
	public void RefreshRoom()
    {
        dictRoom.Clear();
        GC.listAdjacentAlter.Clear();
        GC.dictHaveRoom.Clear();
		listTrap.Clear();
		listActiveRoom.Clear();

        bool bRoomUsable = false;
        Room scRoom       = null;
        long uAreaID      = 0;
        RoomData scDataRoom = null;

        List<PlayerAreaData> listPlayerAreaData = GC.GetBluePrintList(false);
        long uAlterAreaUID = -1;
        
        int nTrapCount = 0;
        bHaveWorldSeedling = false;

        for( int i = 0; i < listPlayerAreaData.Count; i++ )
        {
            if( !dictArea.ContainsKey( listPlayerAreaData[i].uID ) )
            {
                continue;
            }

            dictArea[listPlayerAreaData[i].uID].scRoom = null;
			// The frame is drawn only for areas that are not entrances.
			dictArea[listPlayerAreaData[i].uID].srAreaFrame.enabled = !listPlayerAreaData[i].isEnterTop && !listPlayerAreaData[i].isEnterBottom && !listPlayerAreaData[i].isEnterCenter;
			dictArea[listPlayerAreaData[i].uID].scTempRoom.gameObject.SetActive( false );
            dictArea[listPlayerAreaData[i].uID].RefreshBuilChk(false);

            // Empty areas keep their room cleared and hidden and skip all counting.
            if( listPlayerAreaData[i].eRoomID == RoomKey.eNone )
            {
                continue;
            }

            scDataRoom = BData.GetRoom( listPlayerAreaData[i].eRoomID );

            uAreaID = listPlayerAreaData[i].uID;
            scRoom = dictArea[uAreaID].scTempRoom;

            bRoomUsable = listPlayerAreaData[i].isUsable;

            // A shrine is forced unusable while the world state eAllShrineSeal is active, whatever
            // the blueprint says.
            if( scDataRoom.eRoomType == RoomType.eShrine && GC.CheckPlayerWorld( WorldKey.eAllShrineSeal ) )
            {
                bRoomUsable = false;
            }

            scRoom.InitRoom( dictArea[uAreaID], scDataRoom.eRoomKey, bRoomUsable, listPlayerAreaData[i].bRoomUpgrade );

            dictRoom.Add( uAreaID, scRoom );

			// Active-type rooms are listed. Their battery object is shown only when the dungeon UI
			// is in battle mode.
			if( scRoom.isActiveType )
			{
				listActiveRoom.Add( scRoom );
				
				if( GC.eDungeonUIType == UIActionType.eBattle )
				{
					scRoom.goBattery.SetActive( true );
				}
			}

            // If more than one altar room exists, the last one in list order is used.
            if( scDataRoom.bAlter )
            {
                uAlterAreaUID = uAreaID;
            }

            // dictHaveRoom counts rooms per key, except the dark road. The dark road room is
            // stored as MWRoom instead, which SetDay later clears of monsters.
            if( !scDataRoom.eRoomKey.Equals( RoomKey.eDarkRoad ) )
            {
                if( GC.dictHaveRoom.ContainsKey( scDataRoom.eRoomKey ) )
                {
                    ++GC.dictHaveRoom[scDataRoom.eRoomKey];
                }
                else
                {
                    GC.dictHaveRoom.Add( scDataRoom.eRoomKey, 1 );
                }
            }
            else
            {
                MWRoom = scRoom;
            }

            if( scDataRoom.eRoomType == RoomType.eTrap )
            {
                ++nTrapCount;
				listTrap.Add( scRoom );
            }
            
            if( listPlayerAreaData[i].eRoomID == RoomKey.eWorldSeedling )
            {
                bHaveWorldSeedling = true;
            }
        }

        // The altar range is 1 plus four relic values. A room is in range when both grid gaps are
        // at most that range, which gives a square area. With range 2 and the altar at (1,0), a
        // room at (3,-2) is included and a room at (4,0) is not. Only rooms in dictRoom are
        // checked, and the altar itself is listed first.
        if( uAlterAreaUID > -1 )
        {
            GC.listAdjacentAlter.Add( uAlterAreaUID );

            int nThisRange = 1 + GC.GetRelicValue01ToInt(RelicKey.eAltarRangeInc) 
                + GC.GetRelicValue01ToInt(RelicKey.eBrokenHolyGrail) 
                + GC.GetRelicValue01ToInt(RelicKey.eRestoreHolyGrail) 
                + GC.GetRelicValue01ToInt(RelicKey.eBlackHolyGrail);

            List<long> listTempArea = new List<long>( dictRoom.Keys );

            PlayerAreaData scTempArea;
            int nAlterX = GC.GetPlayerAreaData( uAlterAreaUID ).nGridX;
            int nAlterY = GC.GetPlayerAreaData( uAlterAreaUID ).nGridY;
            int nGapX = 0;
            int nGapY = 0;
            for( int i = 0; i < listTempArea.Count; i++ )
            {
                if( GC.listAdjacentAlter.Contains( listTempArea[i] ) )
                {
                    continue;
                }

                scTempArea = GC.GetPlayerAreaData( listTempArea[i] );

                nGapX = Mathf.Abs( nAlterX - scTempArea.nGridX );
                nGapY = Mathf.Abs( nAlterY - scTempArea.nGridY );

                if( nGapX <= nThisRange && nGapY <= nThisRange )
                {
                    GC.listAdjacentAlter.Add( listTempArea[i] );
                }
            }
        }

        // The log keeps the highest trap count ever built, not the current count.
        if( GC.GetLog( LogKey.eBuildTrapCnt ) < nTrapCount )
        {
            GC.SetLog( LogKey.eBuildTrapCnt, nTrapCount );
        }

        // Any trap fails the no-trap survival quest.
        if( nTrapCount > 0 )
        {
            GC.SetQuestFail( QuestType.eSurvivalNoTrap );
        }

        GC.CompleteQuest( QuestType.eBuildTrap );

        GC.RefreshBattleArea();

        listPortal.Clear();

        // Adjacent counts are computed only after every room is in dictRoom, so each room sees the
        // full set.
        foreach( KeyValuePair<long,Room> pair in dictRoom )
        {
            pair.Value.CalcAdjacentRoomCount();
        }

		RefreshBatchMonster();

		GC.RefreshGlobalBonus();
        
		GC.uSoul = GC.uSoul;
    }
    
    /// <summary>
    /// Passing true forces a full area rebuild. Without it, a full rebuild happens only while
    /// bSetArea is still false, for example before the first RefreshArea.
    /// </summary>
    public void RefreshDungeon(bool bRefreshArea = false)
    {
        bSetArea = ( bRefreshArea ) ? false : bSetArea;
        bHaveWorldSeedling = false;
        
        if( !bSetArea )
        {
            RefreshArea();
        }
        else
        {
            RefreshRoom();
        }
	}

    /// <summary>
    /// Returns the rooms adjacent to the given area.
    /// </summary>
    /// <param name="uID"></param>
    /// <returns></returns>
    public List<Room> GetAdjacentRoom( long uID )
    {
        // An unknown uID gives an empty list. Neighbours that have no room in dictRoom, or for
        // which GetRoom returns null, are skipped.
        List<Room> listRoom = new List<Room>();

        if( !GC.dictAdjacentArea.ContainsKey( uID ) )
        {
            return listRoom;
        }

        Room scRoom = null;
        
        for( int i = 0; i < GC.dictAdjacentArea[uID].Count; i++ )
        {
            if( !dictRoom.ContainsKey( GC.dictAdjacentArea[uID][i] ) )
            {
                continue;
            }

            scRoom = GetRoom( GC.dictAdjacentArea[uID][i] );
            if( scRoom == null )
            {
                continue;
            }
            listRoom.Add( scRoom );
		}

        return listRoom;
    }

    /// <summary>
    /// Returns the room keys of the areas adjacent to the given area.
    /// </summary>
    /// <param name="uID"></param>
    /// <returns></returns>
    public List<RoomKey> GetAdjacentRoomKey( long uID )
    {
        // Unlike GetAdjacentRoom, every stored neighbour is included, even empty areas with the
        // key eNone.
        List<RoomKey> listRoomKey = new List<RoomKey>();

        if( !GC.dictAdjacentArea.ContainsKey( uID ) )
        {
            return listRoomKey;
        }

        for( int i = 0; i < GC.dictAdjacentArea[uID].Count; i++ )
        {
            listRoomKey.Add( GC.GetPlayerAreaData( GC.dictAdjacentArea[uID][i] ).eRoomID );
        }

        return listRoomKey;
    }

    public void AddAreaCenter( Vector2 vCenter, Area scArea )
    {
        // Only the first area registered for a centre point is kept; later ones are ignored.
        if( dictAreaByCenter.ContainsKey( vCenter ) )
        {
            return;
        }

        obj.dictAreaByCenter.Add( vCenter, scArea );
    }

    public void AddAreaInout( long AreaUID, Vector2 vInout )
    {
        List<long> listTemp;

        // Several areas can share one in/out point, so each point maps to a list of area uIDs in
        // the order they were added.
        if( dictAreaByInout.ContainsKey( vInout ) )
        {
            listTemp = dictAreaByInout[vInout];
            listTemp.Add( AreaUID );
            dictAreaByInout[vInout] = listTemp;
        }
        else
        {
            listTemp = new List<long>();
            listTemp.Add( AreaUID );
            dictAreaByInout.Add( vInout, listTemp );
        }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="_nGold"></param>
    public void AddGold( long _nGold )
    {
        // The amount is scaled by 1 plus the eWetPurse relic value, and the cast to long drops the
        // fraction. 100 at 0.25 gives 125; 10 at 0.15 gives 11.5, which becomes 11.
        GC.nGold += (long)( _nGold * ( 1f + GC.GetRelicValue01( RelicKey.eWetPurse ) ) );

        RefreshTopGold();
        
		// Any running scale animation is stopped before a new one starts, so two animations never
		// act on the text at once.
		if( crAddGoldAni != null )
		{
			StopCoroutine( crAddGoldAni );
		}
		crAddGoldAni = ToBigAnimation( textGoldText.rectTransform, 1f, 1.1f, 10f );
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="_uSoul"></param>
    public void AddSoul( int _uSoul )
    {
        // Unlike gold, soul is added with no relic multiplier.
        GC.uSoul += _uSoul;

        RefreshTopSoul();
		
		if( crAddSoulAni != null )
		{
			StopCoroutine( crAddSoulAni );
		}
		crAddSoulAni = ToBigAnimation( textSoulText.rectTransform, 1f, 1.1f, 10f );
    }

    public void SaveData()
    {
        SaveManager.PlayerDataSave();
    }

    /// <param name="bBattle"></param>
    private void SetDay( bool bBattle = false, bool bResetWave = true )
    {
        // Pops pages until the main page has focus, then resets the day. bBattle selects the
        // battle setup. Passing false for bResetWave keeps the infinity-wave counter and shows the
        // battle panel.
        while( !isFocusedMain )
        {
            RemoveTop( true );
        }

		bEnterDay = bBattle;
		
		if( bResetWave )
		{
            GC.nInfinityWave = 0;
        }

        goGameSpeed	.SetActive( true );
		
		goUIStartGame.SetActive( false );
		goTopbarMWTitle.SetActive( true );
		
		imgGameSpeedFrame.gameObject.SetActive( true );
		
		goBattleZoom.SetActive( true );

        AlertBox.gameObject.SetActive( false );
        BossAlertBox.gameObject.SetActive( false );
        
        alInfinityWave.gameObject.SetActive( false );
        
        itemGetRelic.gameObject.SetActive( false );
        itemBuffDesc.gameObject.SetActive( false );

        goMonsterSpecialLoading.SetActive( false );
		goRoomSpecialLoading.SetActive( false );
				
		goShowCardBG.SetActive( false );
		
        for( int i = 0; i < listMWBuff.Count; i++ )
        {
			listMWBuff[i].gameObject.SetActive( false );
        }

        fBattleSpeed = 1f;
		
        bEnterNight = false;
        
        // The MW unit is hidden and its room's monster list is cleared. Every other unit is hidden
        // unless it is flagged isMW, and then all unit lists are emptied.
        if( MWUnit != null )
        {
            MWUnit.gameObject.SetActive( false );
            MWRoom.listMonster.Clear();
        }

        for( int i = 0; i < listAllUnit.Count; i++ )
        {
			if( !listAllUnit[i].isMW )
            {
				listAllUnit[i].gameObject.SetActive( false );
			}
		}

		listTempPrisoner.Clear();
        listAllUnit.Clear();
        listAllMonster.Clear();
        listAllHero.Clear();
        
        // The prison counts as full when the prisoner count reaches capacity. With capacity 5 and
        // 5 prisoners, 5 - 5 = 0, so it is full.
        bFullPrison = ( (int)GC.nDungeonPrisoner - GC.GetPlayerPrisonerList( false ).Count <= 0 );

        MWUnit                		= null;
        uHitMW                 		= 0;

        GC.nDay                		= GC.nDay;
        int _nBossBattle       		= GC.nBossBattle;
        bool _isInfinityWave   		= this.isInfinityWave;
        int _nInfinityWave     		= GC.nInfinityWave;
        int _nRefDay           		= (int)GC.nRefDay;

        // In infinity mode, boss battle and reference day each rise by their per-wave increment
        // times the wave number. At wave 3 with a day increment of 2, the reference day gains 6.
        if( _isInfinityWave )
        {
            _nBossBattle 		+= GC.nInfinityDayIncBossBattle 	* _nInfinityWave;
            _nRefDay     		+= GC.nInfinityDayIncDay		* _nInfinityWave;
        }

        nTempNotoriety 				= GC.nNotoriety( _nRefDay, _nBossBattle );
        nMaxHeroCreate 				= GC.MAX_CREATE_HERO_COUNT_BASE;

        // Both values are rounded up. Notoriety 10 with bonus 1.2 and plus factor 1 gives 12. A
        // hero cap of 10 with bonus 1, eManyBattleHero 0.5 and eLittleBattleHero 0.2 gives 10 ×
        // 1.5 × 0.8 = 12.
        nTempNotoriety 					= Mathf.CeilToInt( (int)nTempNotoriety * (float)GC.fBonusNotoriety * GC.fPlusNotoriety );
        nMaxHeroCreate 					= Mathf.CeilToInt( 
			(int)nMaxHeroCreate * (float)GC.fBonusNotoriety 
				* ( 1f + GC.GetWorldValue(WorldKey.eManyBattleHero) ) 
				* ( 1f - GC.GetWorldValue(WorldKey.eLittleBattleHero) ) 
				);
		
        nCreateHeroListIdx 					= 0;

        nBattleGold                    = 0;
        uBattleSoul                    = 0;

        listKill.Clear();
        listDeadMonster.Clear();

        bClearHero                     = false;
        fBuffTimer                     = 0;
        txtGoddess.text                = string.Empty;
        bMWRoomEnter                   = false;
        bManaChanged                   = false;

        bAutoAtk                       = false;
        
        if( bBattle )
        {
            RefreshGoddess();
        }

        // Without an argument, areas are rebuilt only if they have never been built; otherwise
        // only the rooms refresh.
        RefreshDungeon();

		// The previous regeneration coroutine is stopped so that two never run together. It is
		// restarted only for a battle.
		if( crRechargeMana != null )
		{
			StopCoroutine( crRechargeMana );
		}

        if( bBattle )
		{
            SetBattle();

            RefreshDungeonVisitBuff();
		
            bMWAutoAtk = GC.option.isAutoMWAtk;

			crRechargeMana = StartCoroutine( RechargeMana() );

			// Speed and zoom come from PlayerPrefs, and a saved speed of 0 is replaced with 1. If
			// the speed is not in listAttackSpd, IndexOf makes nAttackSpdIdx -1.
			fBattleSpeed = PlayerPrefs.GetFloat( "BattleSpeed", 1f );
			nBattleZoom = PlayerPrefs.GetInt( "BattleZoom", 1 );
            
            if (fBattleSpeed == 0f)
            {
				fBattleSpeed = 1f;
			}
            nAttackSpdIdx = listAttackSpd.IndexOf(fBattleSpeed);

			OnReadyPower( BData.GetMawang(GC.current.eMawang).listPower[0] );
			
			if( !bResetWave )
			{
				StartCoroutine( ShowBattlePanel( true ) );
			}

			RefreshPower();
			RefreshPowerAuto( GC.eLastPower );
			
			// Starting mana adds nStartManaInc. With the eRestRegenMana relic it also adds one per
			// entry in listAllMonster.
			GC.fMana += ( (int)GC.nStartManaInc );
			
			if( GC.CheckRelic( RelicKey.eRestRegenMana ) )
			{
				GC.fMana += listAllMonster.Count;
			}

			RefreshMana();
	        RefreshMonsterStartBuff();

			// This is the same list object as listAllMonster. Each goddess effect with a positive
			// value applies its buff, at that value, to every monster.
			List<Unit> listTempAllMonster = listAllMonster;
			int nEffectConfuse		= GC.GetGoddessValue01ToInt(GoddessType.eGoddessConfuse);
			int nEffectOverweight	= GC.GetGoddessValue01ToInt(GoddessType.eGoddessMonOverweight);
			int nEffectBetray		= GC.GetGoddessValue01ToInt(GoddessType.eGoddessMonBetray);
			int nEffectCurse		= GC.GetGoddessValue01ToInt(GoddessType.eGoddessMonCurse);
			int nEffectFear			= GC.GetGoddessValue01ToInt(GoddessType.eGoddessMonFear);

			if( nEffectConfuse + nEffectOverweight + nEffectBetray + nEffectCurse + nEffectFear > 0 )
			{
				for( int i = 0; i < listTempAllMonster.Count; i++ )
				{
					if( nEffectConfuse > 0 )
					{
						listTempAllMonster[i].AddBuff( BuffKey.eConfuse, nEffectConfuse, true );
					}
					if( nEffectOverweight > 0 )
					{
	                    listTempAllMonster[i].AddBuff( BuffKey.eOverweight, nEffectOverweight, true );
					}
					if( nEffectBetray > 0 )
					{
	                    listTempAllMonster[i].AddBuff( BuffKey.eBetray, nEffectBetray, true );
					}
					if( nEffectCurse > 0 )
					{
	                    listTempAllMonster[i].AddBuff( BuffKey.eCurse, nEffectCurse, true );
					}
					if( nEffectFear > 0 )
					{
	                    listTempAllMonster[i].AddBuff( BuffKey.eFear, nEffectFear, true );
					}
				}
			}
		}

        toggleAutoAtkStateChange();

        bGameOver = false;
        
        if(isInfinityWave)
        {
			// The "[V1]" placeholder in the wave text is replaced by the current wave number.
			alInfinityWave.InitAlert(BData.GetStrings("ui_wave_counter").Replace("[V1]", GC.nInfinityWave.ToString()), string.Empty, false);
		}
	}
	
	/// <summary>
	/// Runs until stopped, and waits without counting while the main page lacks focus. Scaled frame
	/// time builds up, and each time it reaches 1 it adds fRegenMana and subtracts 1, keeping the
	/// remainder. At speed 2, two 0.3 s frames give 0.6 and then 1.2, so mana is added and 0.2
	/// carries over. fRegenMana is read once at start.
	/// </summary>
	IEnumerator RechargeMana()
	{
		float fTime = 0f;
		float fRegenMana = 1f * GC.fManaRegenBonus;
		
		while(true)
		{
            if( !isFocusedMain )
            {
                yield return null;
                continue;
            }

			fTime += Time.deltaTime * GC.fRechargeManaSpd;

			if( fTime >= 1f )
			{
				GC.fMana += fRegenMana;
				--fTime;
			}

			yield return null;
		}
	}
}
