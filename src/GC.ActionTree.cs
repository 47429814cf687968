/*
 * Builds and maintains per-run state held as statics on the partial GC class. SetActionTree seeds
 * the card random stream and lays out the 11-by-20 task grid as fixed rows and a widening pyramid
 * of open cells. It fills the open cells with weighted random action cards, records a start point,
 * may roll a new world, then heals and optionally saves. The day, gold and soul setters write to
 * the value store, to ObscuredPrefs keys and to reference copies, then refresh the defence page.
 * The day setter also reseeds Unity's random generator, advances survival quest logs, pays book
 * income and rebuilds the finished-torture list, while quest completion advances a step counter in
 * current.dictQuest and shows a message.
 */
using System.Collections.Generic;
using System;

using CC;
using CodeStage.AntiCheat.ObscuredTypes;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class GC : MonoBehaviour
{
    #region Card
    /// <summary>
    /// Rebuilds the whole card tree. Passing false for bSave skips the final
    /// SaveManager.PlayerDataSave call.
    /// </summary>
    public static void SetActionTree(bool bSave = true)
    {
        // Switches to the action-card seed first, so every GetRandom in the layout and draw below
        // uses that stream.
        SetRandomSeed(CC.RandomKey.eSetActionCard);

        // The first index is the column (11 wide) and the second is the row (20 deep). Cells the
        // pyramid below does not reach keep the enum's default value.
        current.eTaskTree = new CC.TaskKey[11,20];
        option.aryPreSelectActionCardPos = new int[20];
        for ( int i = 0; i < option.aryPreSelectActionCardPos.Length; ++i )
            option.aryPreSelectActionCardPos[i] = -1;

        // Clearing the points makes nNowTaskTreeX and nNowTaskTreeY return -1 until
        // SetTaskTreePoint adds the start point near the end of this method.
        current.listTaskTreePoint.Clear();
        eDungeonUIType = CC.UIActionType.eActionCardTree;

        // Row 0 spans this many cells, and each later row adds two until the grid width is
        // reached.
        int n행동카드수 = 3;
        int n전체카드가로 = current.eTaskTree.GetLength(0);
        int n전체카드세로 = current.eTaskTree.GetLength(1);

        // Center column: floor((11 - 1) * 0.5) = 5. Every row is laid out symmetrically around it.
        int n랜덤카드가운데가로 = Mathf.FloorToInt((n전체카드가로-1) * 0.5f);
        // Counts cells that get no fixed task, which is how many cards are drawn at random below.
        int n랜덤카드개수 = 0;
        bool bPlayingPrimitive = isPlayingChallenge(CC.ChallengeBattleKey.ePrimitiveBattle);
        bool bPlayingFixed = isPlayingChallenge(CC.ChallengeBattleKey.eFixedFate);

        // Set per row to nRefDay + row + 1 and compared with nSpawnRushMatamatiDay.
        int nBossDay = nRefDay;
        int nSpawnRushMatamatiDay = 0;
        // Rush gives 90 plus 100 per full hundred of nRefDay, e.g. nRefDay 150 gives 190.
        // Otherwise it is 38 plus 40 per block: nRefDay 20 gives 38 + 40 * (40/40 - 1) = 38 and
        // nRefDay 60 gives 78. With integer division, nRefDay 0 gives -2, which no row day can
        // match.
        if( current.eBattleMode == CC.BattleMode.eRush )
            nSpawnRushMatamatiDay = 90 + Mathf.FloorToInt(nRefDay * 0.01f) * 100;
        else
            nSpawnRushMatamatiDay = 38 + 40 * ((nRefDay + 20) / 40 - 1);

        // Difficulty gates compare the enum's underlying integers, so the member order of
        // DifficultType decides which levels pass.
        CC.DifficultType eClearDiff = BData.GetDifficultData(GC.nDifficult).eType;
        bool bCanDealHero = (int)eClearDiff >= (int)CC.DifficultType.eHard;

        for ( int i = 0; i < n전체카드세로; ++i )
        {
            // Half-width of row i is (3 + 2i) halved, or 11 once 3 + 2i exceeds 11. Rows 0 to 4
            // give 1 to 5, i.e. 3, 5, 7, 9 and 11 cells. From row 5 on, nRange is 11 and the
            // negative-column guard below trims it back to the 11 grid columns.
            int nRange = n행동카드수 + 2 * i;
            nRange = nRange > current.eTaskTree.GetLength(0) ? current.eTaskTree.GetLength(0) : Mathf.FloorToInt(nRange * 0.5f);
            nBossDay = nRefDay + i + 1;

            // eNone leaves the row's cells open for random cards. Any other value fills every
            // pyramid cell of the row with that fixed task.
            CC.TaskKey eTask = CC.TaskKey.eNone;
            // With 20 rows, the fixed rows are row 0, row 17 (only under the condition below), row
            // 18 and row 19.
            if( i == 0 )
                eTask = CC.TaskKey.eGeneralBattle; // 첫째줄은 전투만 배치
            else if( i == n전체카드세로-3 )
            {
                // The third-last row gets hero upgrade cards only at Ordeal or above outside
                // primitive battle. Otherwise it stays random.
                if(bPlayingPrimitive == false && (int)eClearDiff >= (int)CC.DifficultType.eOrdeal )
                    eTask = CC.TaskKey.eHeroUpgrade;
            }
            else if( i == n전체카드세로-2 )
                eTask = CC.TaskKey.eDungeon;    // 던전은 마지막 줄에 부착
            else if( i == n전체카드세로-1 )
                eTask = CC.TaskKey.eBossBattle; // 보스는 마지막 줄에 부착

            // This check overrides any row choice, including the dungeon or boss row, when the
            // row's day equals the spawn day. In normal mode with nRefDay 20, row 17 matches (20 +
            // 17 + 1 = 38).
            if(bPlayingPrimitive == false && bCanDealHero == true && nSpawnRushMatamatiDay == nBossDay )
                eTask = CC.TaskKey.eHeroUpgrade;

            for ( int j = 0; j <= nRange; ++j )
            {
                // Only the left index is guarded. The right index, center + j, stays within 10
                // because this guard skips every j above 5.
                if( n랜덤카드가운데가로 - j < 0 )
                    continue;

                // Fixed-fate challenges take each cell from GetTaskByFixedFate, but the
                // random-card count below still follows eTask.
                if( bPlayingFixed )
                {
                    current.eTaskTree[n랜덤카드가운데가로 - j, i] = GetTaskByFixedFate(n랜덤카드가운데가로 - j, i);
                    current.eTaskTree[n랜덤카드가운데가로 + j, i] = GetTaskByFixedFate(n랜덤카드가운데가로 + j, i);
                }
                else
                {
                    current.eTaskTree[n랜덤카드가운데가로 - j, i] = eTask;
                    current.eTaskTree[n랜덤카드가운데가로 + j, i] = eTask;
                }
                

                // j = 0 is the single center cell, and every other j covers a left and right pair.
                // An open row 2 with nRange 3 adds 1 + 2 + 2 + 2 = 7.
                if( eTask == CC.TaskKey.eNone )
                    n랜덤카드개수 += (j > 0 ? 2 : 1);
            }
        }

        // Working copy of all actions. Exclusions below remove entries and subtract their rates,
        // so nTotalACRate stays the sum of the weights left in the pool.
        List<ActionData> listActions = new List<CC.ActionData>(BData.dictAction.Values);
        int nTotalACRate = BData.nActionTotalRate;
        List<CC.TaskKey> listCardTaskKey = new List<TaskKey>();

        // Each key added to listCardTaskKey is taken out of the random pool by the loop further
        // down.
        if(CheckBuyRebirthStoreItem(CC.ValueKey.eAddFortuneteller) == false || current.eBattleMode == BattleMode.eRush)
            listCardTaskKey.Add(CC.TaskKey.eAstrologer);

        // Hero upgrades are drawn at random only from Hard up. Below that they leave the pool.
        if(bCanDealHero == false)
            listCardTaskKey.Add(CC.TaskKey.eHeroUpgrade);

        // The dark dealer is excluded in rush mode, or when neither bHaveAlter nor bHavePrison is
        // set and nDifficult is below 11.
        if( (!bHaveAlter && !bHavePrison && nDifficult < 11) || current.eBattleMode == BattleMode.eRush )
            listCardTaskKey.Add(CC.TaskKey.eDarkDealer);

        // Rush excludes the three specialised dealers, and other modes exclude the combined dealer
        // instead. The plain dealer is excluded in both.
        if( current.eBattleMode == CC.BattleMode.eRush )
        {
            listCardTaskKey.Add(CC.TaskKey.eMonsterDealer);
            listCardTaskKey.Add(CC.TaskKey.eRoomDealer);
            listCardTaskKey.Add(CC.TaskKey.eEquipmentDealer);
        }
        else
        {
            listCardTaskKey.Add(CC.TaskKey.eTotalDealer);
        }
        listCardTaskKey.Add(CC.TaskKey.eDealer);

        // Primitive battle also excludes every other action, leaving general, special and boss
        // battles plus dungeon. Boss is still passed over when drawing.
        if( bPlayingPrimitive ) // 기초 전투
        {
            for( int i = 0; i < listActions.Count; ++i )
            {
                // 일반 전투 말고 모두 배제
                if( listActions[i].eKey == CC.TaskKey.eGeneralBattle 
                 || listActions[i].eKey == CC.TaskKey.eSpecialBattle 
                 || listActions[i].eKey == CC.TaskKey.eBossBattle 
                 || listActions[i].eKey == CC.TaskKey.eDungeon )
                 continue;

                listCardTaskKey.Add(listActions[i].eKey);
            }
        }

        // Each distinct key is handled once. IndexOf returns the first position, so a key added
        // both by the mode checks and by the primitive loop is skipped the second time and its
        // rate is not subtracted twice.
        for( int i = 0; i < listCardTaskKey.Count; ++i )
        {
            if( listCardTaskKey.IndexOf(listCardTaskKey[i]) != i )
                continue;

            listActions.Remove(BData.GetAction(listCardTaskKey[i]));
            nTotalACRate -= BData.GetAction(listCardTaskKey[i]).nRate;
        }

        #region 테스트 코드
        // These flags record whether the draw produced each dealer. eEquipmentDealer sets
        // bCheckRoom and eRoomDealer sets bCheckFactory, and the loops below test them in that
        // same pairing.
        bool bCheckMM = false;
        bool bCheckFactory = false;
        bool bCheckRoom = false;
        bool bCheckTotal = false;
        List<CC.TaskKey> listSelectActionCardHas = new List<CC.TaskKey>(); // 생성된 행동 리스트

        // Weighted roll, once per open cell. The roll picks the first action whose cumulative band
        // [min, min + nRate) contains it. With rates 50, 30 and 20 and a roll of 65, the bands are
        // 0-49, 50-79 and 80-99, so the second action is chosen.
        for ( int i = 0; i < n랜덤카드개수; ++i )     // 행동 카드 부여 부분 | 행동카드 계산
        {
            int nMinOfCardAll = 0;
            int nRandomNum_ForCardAll= GetRandom(0, nTotalACRate);

            for ( int j = 0; j < listActions.Count; ++j )
            {
                // 보스전투와 서브 행동은 제외
                if(listActions[j].eKey == CC.TaskKey.eBossBattle || listActions[j].eType == CC.TaskType.eSub )
                    continue;

                int nMaxOfCardAll = nMinOfCardAll + listActions[j].nRate;
                if( nMinOfCardAll <= nRandomNum_ForCardAll && nRandomNum_ForCardAll < nMaxOfCardAll)
                {
                    listSelectActionCardHas.Add(listActions[j].eKey);

                    if(listActions[j].eKey == CC.TaskKey.eMonsterDealer)
                        bCheckMM = true;
                    else if(listActions[j].eKey == CC.TaskKey.eRoomDealer)
                        bCheckFactory = true;
                    else if(listActions[j].eKey == CC.TaskKey.eEquipmentDealer)
                        bCheckRoom = true;
                    else if(listActions[j].eKey == CC.TaskKey.eTotalDealer)
                        bCheckTotal = true;

                    break;
                }

                nMinOfCardAll += listActions[j].nRate;
            }
        }
        
        // In rush outside primitive battle, random positions are tried until a general battle is
        // found, and it is replaced with the combined dealer so the drawn list contains one.
        while( current.eBattleMode == BattleMode.eRush && (bCheckTotal == false && bPlayingPrimitive == false) )
        {
            int nIndex = GetRandom(0, listSelectActionCardHas.Count);
            if( listSelectActionCardHas[nIndex] == CC.TaskKey.eGeneralBattle )
            {
                listSelectActionCardHas[nIndex] = CC.TaskKey.eTotalDealer;
                bCheckTotal = true;
            }
        }

        // In other modes outside primitive battle, the same step places a monster dealer, then an
        // equipment dealer, then a room dealer. Each loop replaces only a general battle, so a
        // later loop never overwrites a dealer already placed. Each loop ends only once a
        // general-battle slot is hit.
        while( bCheckMM == false && (bPlayingPrimitive == false && current.eBattleMode != BattleMode.eRush) )
        {
            // 위치 랜덤
            int nIndex = GetRandom(0, listSelectActionCardHas.Count);
            if( listSelectActionCardHas[nIndex] == CC.TaskKey.eGeneralBattle )
            {
                listSelectActionCardHas[nIndex] = CC.TaskKey.eMonsterDealer;
                bCheckMM = true;
            }
        }
        while( bCheckRoom == false && (bPlayingPrimitive == false && current.eBattleMode != BattleMode.eRush) )  // 행동 카드 부여 부분 | 장비 강화 카드가 있는지 체크
        {
            // 위치 랜덤
            int nIndex = GetRandom(0, listSelectActionCardHas.Count);
            if( listSelectActionCardHas[nIndex] == CC.TaskKey.eGeneralBattle )
            {
                listSelectActionCardHas[nIndex] = CC.TaskKey.eEquipmentDealer;
                bCheckRoom = true;
            }
        }
        while( bCheckFactory == false && (bPlayingPrimitive == false && current.eBattleMode != BattleMode.eRush) )  // 행동 카드 부여 부분 | 방 장비 강화 카드가 있는지 체크
        {
            // 위치 랜덤
            int nIndex = GetRandom(0, listSelectActionCardHas.Count);
            if( listSelectActionCardHas[nIndex] == CC.TaskKey.eGeneralBattle )
            {
                listSelectActionCardHas[nIndex] = CC.TaskKey.eRoomDealer;
                bCheckFactory = true;
            }
        }

        // Swaps each position with a random one, so list order does not follow the draw or
        // replacement order when it is mapped onto the grid.
        for ( int i = 0; i < listSelectActionCardHas.Count; ++i )    // 행동 카드 부여 부분 | 행동카드 리스트를 섞는다
        {
            int nDestIndex = GetRandom(0,listSelectActionCardHas.Count);
            CC.TaskKey eOrigin = listSelectActionCardHas[i];
            listSelectActionCardHas[i] = listSelectActionCardHas[nDestIndex];
            listSelectActionCardHas[nDestIndex] = eOrigin;
        }

        // Fills every cell still equal to eNone, scanning rows from top to bottom and columns from
        // left to right. Each filled cell takes the next card from the shuffled list.
        int nSpawnCount_ActionCard = 0;
        for ( int j=0; j < n전체카드세로; j++)
        {

            for ( int i=0; i < n전체카드가로; i++)   // 행동 카드 부여 부분 | DispatchTable이 있는 부분에 행동 카드 부여
            {
                if(!current.eTaskTree[i, j].Equals(CC.TaskKey.eNone))
                    continue;

                current.eTaskTree[i,j] = listSelectActionCardHas[nSpawnCount_ActionCard];
                nSpawnCount_ActionCard++;
            }
        }
        #endregion

        // The start point sits at the center column one row above row 0, so nNowTaskTreeY reads -1
        // after this call.
        SetTaskTreePoint(n랜덤카드가운데가로, -1);

        current.arrLastActionPoint = null;

        // A world roll needs nDifficult above 0 (nTryLimitRate) and nRefDay of at least 20, or at
        // least 200 in rush.
        int nTryLimitRate = 0;

        int nLimitDay = 20;
        if( current.eBattleMode == BattleMode.eRush )
            nLimitDay = 200;

        if( nDifficult > nTryLimitRate && nRefDay >= nLimitDay)
        {
            // Reseeding here comes after the card layout is complete, so the world roll cannot
            // change the tree.
            SetRandomSeed(CC.RandomKey.eWorld);

            // The world being left is tallied in dictLogWorld before eNowWorld is replaced, and
            // its first visit stores a count of 1.
            if( current.dictLogWorld.ContainsKey(current.eNowWorld) )
                ++current.dictLogWorld[current.eNowWorld];
            else
                current.dictLogWorld.Add(current.eNowWorld, 1);

            // Weighted roll over worlds that are in listUnlockWorld and have bLock false. Each
            // such world owns the band [total, total + nChance). Skipped worlds do not widen the
            // bands, and a roll past every band keeps eNormal.
            WorldKey eSelectWorld = WorldKey.eNormal;
            int nRValue = GetRandom(0, BData.nWorldTotalChance);
            int nTotalWorld = 0;
            List<WorldData> listWorld = new List<CC.WorldData>(BData.dictWorld.Values);
            for( int i = 0; i < listWorld.Count; ++i )
            {
                if (BData.listUnlockWorld.Contains(listWorld[i]) == false)
                    continue;

                if(listWorld[i].bLock == true)
                    continue;

                if( nTotalWorld <= nRValue && nRValue < nTotalWorld + listWorld[i].nChance )
                {
                    eSelectWorld = listWorld[i].eKey;
                    break;
                }
                nTotalWorld += listWorld[i].nChance;
            }

            // Second chance for locked worlds, taken only when the first roll gave eNormal. The
            // range is the larger of eNormal's chance and nUnlockWorldChance. With eNormal at 50,
            // nUnlockWorldChance 30 and two locked worlds of chance 10, rolls 0-9 and 10-19 pick
            // those worlds and 20-49 stay eNormal.
            if(nUnlockWorldChance > 0 && eSelectWorld == WorldKey.eNormal)
            {
                int nRateBase = BData.GetWorld(WorldKey.eNormal).nChance;
                if(nUnlockWorldChance > nRateBase)
                    nRateBase = nUnlockWorldChance;

                nRValue = GetRandom(0, nRateBase);
                nTotalWorld = 0;
                for( int i = 0; i < BData.listUnlockWorld.Count; ++i )
                {
                    // Unlike the first pass, this pass considers only entries whose bLock is set.
                    if( BData.listUnlockWorld[i].bLock == false )
                        continue;

                    if( nTotalWorld <= nRValue && nRValue < nTotalWorld + BData.listUnlockWorld[i].nChance )
                    {
                        eSelectWorld = BData.listUnlockWorld[i].eKey;
                        break;
                    }
                    nTotalWorld += BData.listUnlockWorld[i].nChance;
                }
            }

            current.eNowWorld = eSelectWorld;
        }
        else
            GC.current.eNowWorld = WorldKey.eNone;

        // Bonuses are refreshed after the world is set, followed by a full heal, so the optional
        // save includes the new tree, world and health.
        RefreshGlobalBonus();
        HealMawangByRate(1.0f);

        if (bSave == true)
            SaveManager.PlayerDataSave();
    }

    /// <summary>
    /// Reads the area record for uID, sets its disuse count and writes it back under the same key,
    /// adding or replacing the dictionary entry.
    /// </summary>
    public static void SetAreaDisuseTimes(long uID, int nVal)
    {
        PlayerAreaData data = GetPlayerAreaData(uID);
        data.nDisuseTimes = nVal;
        current.dictAreaBlueprint[uID] = data;
    }

    /// <summary>
    /// Points are stored as 1x2 arrays, with [0,0] the column and [0,1] the row, and appended in
    /// call order.
    /// </summary>
    public static void SetTaskTreePoint(int x, int y)
    {
        int[,] data = new int[1,2] {{x, y}};
        current.listTaskTreePoint.Add(data);
    }

    /// <summary>
    /// Column of the most recently added point, or -1 when no point exists. nNowTaskTreeY does the
    /// same for the row.
    /// </summary>
    public static int nNowTaskTreeX
    {
        get
        {
            if( current.listTaskTreePoint.Count > 0 )
                return current.listTaskTreePoint[current.listTaskTreePoint.Count-1][0,0];
            return -1;
        }
    }

    public static int nNowTaskTreeY
    {
        get
        {
            if( current.listTaskTreePoint.Count > 0 )
                return current.listTaskTreePoint[current.listTaskTreePoint.Count-1][0,1];
            return -1;
        }
    }
    #endregion

    #region GC CONTROL
    /// <summary>
    /// x is the column (0-10) and y is the row (0-19) of the grid built by SetActionTree. An index
    /// outside the grid throws IndexOutOfRangeException.
    /// </summary>
    public static CC.TaskKey GetTaskCard(int x, int y)
    {
        return current.eTaskTree[x,y];
    }

    public static long nRebirthPt
    {
        get { return GetLong(CC.ValueKey.eRebirthPt); }
        set { SetLong(CC.ValueKey.eRebirthPt, value); }
    }

    /// <summary>
    /// Read-only here. nDay also uses it to build the per-difficulty max-day log key.
    /// </summary>
    public static int nDifficult
    {
        get { return GetInt(CC.ValueKey.eDifficult); }
    }

    public static int nClearDiff
    {
        get { return GetInt(CC.ValueKey.eClearDifficult); }
        set { SetInt(CC.ValueKey.eClearDifficult, value); }
    }
       
    /// <summary>
    /// Rush mode skips quests entirely. For each quest not yet past its final step, a full check
    /// (-1) scoring 1.0 or more completes one step.
    /// </summary>
    public static void AutoCompleteQuest()
    {
        if( current.eBattleMode == CC.BattleMode.eRush )
            return;

        List<CC.QuestData> list = new List<CC.QuestData>(BData.dictQuest.Values);
        for( int i = 0; i < list.Count; ++i )
        {
            int nStep = GetPlayerQuestCompleteStep(list[i].eType);
            if( nStep >= list[i].listMax.Count )
                continue;

            // 전체 스텝을 체크해서 완료 처리를 한다.
            if( CheckQuest(list[i], -1) >= 1.0f )
            {
                CompleteQuest(list[i].eType);
            }
        }
    }

    /// <summary>
    /// Only this overload has the rush guard. The QuestData overload below does not check the
    /// battle mode.
    /// </summary>
    public static void CompleteQuest(CC.QuestType eID)
    {
        if( GC.current.eBattleMode == CC.BattleMode.eRush )
            return;

        CompleteQuest(BData.GetQuest(eID));
    }

    /// <summary>
    /// Advances at most one step per call. nStep is read before the increment, so listMax[nStep] is
    /// the threshold of the step just finished. With listMax {10, 50} and no entry yet, step 0
    /// completes, dictQuest becomes 1 and the message shows 10. Once dictQuest reaches 2, the first
    /// guard returns early.
    /// </summary>
    public static void CompleteQuest(CC.QuestData data)
    {
        int nStep = GetPlayerQuestCompleteStep(data.eType);
        if( nStep >= data.listMax.Count )
            return;

        if( CheckQuest(data, -1) < 1.0f )
        {
            return;
        }

        if(current.dictQuest.ContainsKey(data.eType))
            ++current.dictQuest[data.eType];
        else
            current.dictQuest.Add(data.eType, 1);

        // Achievements receive the step count after the increment.
        if(GPGSMgr.single != null)
            GPGSMgr.single.CheckAchievement(data.eType, current.dictQuest[data.eType]);

        int nStepValue = data.listMax[nStep];

        // Rebirth-level quests report through the game-over popup and all others through the
        // defence page. Nothing is shown when the target object is absent.
        if(
          data.eType == CC.QuestType.eLilithRebirthLv   || data.eType == CC.QuestType.eElizabethRebirthLv ||
          data.eType == CC.QuestType.eRebeccaRebirthLv  || data.eType == CC.QuestType.eEmmaRebirthLv      ||
          data.eType == CC.QuestType.eTaniaRebirthLv    || data.eType == CC.QuestType.eFloriaRebirthLv    ||
          data.eType == CC.QuestType.eMaryElleRebirthLv )
        {
            if(PopupGameOver.single != null)
                PopupGameOver.single.SetMessageBox(CC.ItemType.eQuest, data.strDesc.Replace("[V1]", nStepValue.ToString("N0")), "complete");
        }
        else
        {
            if(pageDefence.obj != null)
                pageDefence.obj.SetMessageBox(CC.ItemType.eQuest, data.strDesc.Replace("[V1]", nStepValue.ToString("N0")), "complete");
        }
    }

    /// <summary>
    /// Number of steps completed so far, or 0 when the quest has no entry.
    /// </summary>
    public static int GetPlayerQuestCompleteStep(CC.QuestType eType)
    {
        if(current.dictQuest.ContainsKey(eType))
            return current.dictQuest[eType];
        return 0;
    }

    public static int nAPDungeon
    {
        get { return GetInt(CC.ValueKey.eAPDungeon); }
        set { SetInt(CC.ValueKey.eAPDungeon, value); }
    }

    public static int nAPEvent
    {
        get { return GetInt(CC.ValueKey.eAPEvent); }
        set { SetInt(CC.ValueKey.eAPEvent, value); }
    }

    /// <summary>
    /// The getter reads the ObscuredPrefs key CryptDay rather than current.nDay, so inc is measured
    /// against the last stored day.
    /// </summary>
    public static int nDay
    {
        get { return ObscuredPrefs.GetInt("CryptDay", 0); }
        set 
        {
            // inc is the number of days advanced. It multiplies the book income below and
            // restricts that income to forward moves.
            int inc = value - nDay;
            current.nDay = value;
            nRefDay = value;
            // Both obscured copies are re-keyed after assignment, and the prefs key is written, so
            // three copies of the day hold the same value.
            current.nDay.RandomizeCryptoKey();
            nRefDay.RandomizeCryptoKey();
            ObscuredPrefs.SetInt("CryptDay", value); 

            // SetVIP is called if the reference value does not read back as the value just
            // assigned.
            if( (int)nRefDay != value )
                SetVIP();

            // Unity's global random state is reseeded from the eNone seed on every day change.
            UnityEngine.Random.InitState(GetRandomSeed(CC.RandomKey.eNone));

            // Quest bookkeeping runs only outside rush. Gold income, the torture refresh and the
            // day display below run in every mode.
            if( current.eBattleMode != CC.BattleMode.eRush )
            {
                // The placed-monster scan runs only while one of these quests can still succeed or
                // be advanced.
                if( CheckQuestFail(CC.QuestType.eSurvivalLeastGradeMonster2) == false ||
                    CheckQuestFail(CC.QuestType.eSurvivalLeastGradeMonster3) == false ||
                    CheckQuestFail(CC.QuestType.eSurvivalLeastGradeMonster4) == false ||
                    CheckQuestFail(CC.QuestType.eSurvivalLeastGradeMonster5) == false ||
                    PossibleQuest(CC.QuestType.eMonsterBatch) ||
                    PossibleQuest(CC.QuestType.eSurvivalNoMonster) )
                {
                    int nBatchMonCnt = 0;
                    bool bBatchFail = true;

                    List<PlayerMonsterData> listPMon = new List<PlayerMonsterData>(current.dictMonster.Values);
                    for( int i = 0; i < listPMon.Count; ++i )
                    {
                        // Only monsters assigned to a battle area (uBattleAreaUID not 0) are
                        // counted.
                        if( listPMon[i].uBattleAreaUID == 0 )
                            continue;

                        #region 최소 등급 유지
                        // A monster of grade g fails every least-grade quest numbered g or lower,
                        // so grade 3 fails the 2 and 3 variants.
                        if( listPMon[i].byGrade > 1 ) SetQuestFail(CC.QuestType.eSurvivalLeastGradeMonster2);
                        if( listPMon[i].byGrade > 2 ) SetQuestFail(CC.QuestType.eSurvivalLeastGradeMonster3);
                        if( listPMon[i].byGrade > 3 ) SetQuestFail(CC.QuestType.eSurvivalLeastGradeMonster4);
                        if( listPMon[i].byGrade > 4 ) SetQuestFail(CC.QuestType.eSurvivalLeastGradeMonster5);
                        #endregion

                        ++nBatchMonCnt;
                        // Once the first-batch IDs are recorded, any placed monster not among
                        // those three IDs makes eSurvivalNoMonster fail. Before they are recorded,
                        // nothing fails here.
                        if( current.dictLongValues.ContainsKey(CC.ValueKey.eFirstBatchMonID_1) &&
                            GetLong(CC.ValueKey.eFirstBatchMonID_1) != listPMon[i].uID &&
                            GetLong(CC.ValueKey.eFirstBatchMonID_2) != listPMon[i].uID &&
                            GetLong(CC.ValueKey.eFirstBatchMonID_3) != listPMon[i].uID )
                        {
                            bBatchFail = false;
                        }
                    }

                    // The batch-count log only grows, and eMonsterBatch is tried only when a new
                    // high is reached.
                    if(GetLog(CC.LogKey.eBatchMonsterCnt) < nBatchMonCnt)
                    {
                        SetLog(CC.LogKey.eBatchMonsterCnt, nBatchMonCnt);
                        CompleteQuest(CC.QuestType.eMonsterBatch);
                    }

                    if( bBatchFail == false )
                        SetQuestFail(CC.QuestType.eSurvivalNoMonster);
                }
                
                // The log key is built by name, so nDifficult 3 gives eDaysMaxDiff3. Enum.Parse
                // throws ArgumentException when no such member exists.
                CC.LogKey eLogKey_MaxDay = (CC.LogKey)Enum.Parse(typeof(CC.LogKey), "eDaysMaxDiff"+nDifficult);
                if(GetLog(eLogKey_MaxDay) < nRefDay)
                    SetLog(eLogKey_MaxDay, nRefDay);

                // Each survival quest below follows the same pattern: raise its day log to nRefDay
                // if lower, then try completion, which succeeds only when CheckQuest reaches 1.0.
                if( PossibleQuest(CC.QuestType.eNoBuildFunctionSurvival) )
                {
                    if(GetLog(CC.LogKey.eNoBuildFunctionDays) < nRefDay)
                        SetLog(CC.LogKey.eNoBuildFunctionDays, nRefDay);

                    CompleteQuest(CC.QuestType.eNoBuildFunctionSurvival);
                }

                if( PossibleQuest(CC.QuestType.eNoMWUpgradeSurvival) )
                {
                    if(GetLog(CC.LogKey.eNoMWComposeDays) < nRefDay)
                        SetLog(CC.LogKey.eNoMWComposeDays, nRefDay);

                    CompleteQuest(CC.QuestType.eNoMWUpgradeSurvival);
                }

                if( PossibleQuest(CC.QuestType.eNoSpecialModiRoomSurvival) )
                {
                    if(GetLog(CC.LogKey.eNoSpecialModiRoomDays) < nRefDay)
                        SetLog(CC.LogKey.eNoSpecialModiRoomDays, nRefDay);

                    CompleteQuest(CC.QuestType.eNoSpecialModiRoomSurvival);
                }

                if( PossibleQuest(CC.QuestType.eNoDearlerSurvival) )
                {
                    if(GetLog(CC.LogKey.eNoDealerDays) < nRefDay)
                        SetLog(CC.LogKey.eNoDealerDays, nRefDay);

                    CompleteQuest(CC.QuestType.eNoDearlerSurvival);
                }

                if( PossibleQuest(CC.QuestType.eNoCultureSurvival) )
                {
                    if(GetLog(CC.LogKey.eNoCultureDays) < nRefDay)
                        SetLog(CC.LogKey.eNoCultureDays, nRefDay);

                    CompleteQuest(CC.QuestType.eNoCultureSurvival);
                }

                if( PossibleQuest(CC.QuestType.eSurvivalNoRest) )
                {
                    if(GetLog(CC.LogKey.eNoRestDays) < nRefDay)
                        SetLog(CC.LogKey.eNoRestDays, nRefDay);

                    CompleteQuest(CC.QuestType.eSurvivalNoRest);
                }
                if( PossibleQuest(CC.QuestType.eSurvivalNoTrap) )
                {
                    if(GetLog(CC.LogKey.eNoTrapDays) < nRefDay)
                        SetLog(CC.LogKey.eNoTrapDays, nRefDay);

                    CompleteQuest(CC.QuestType.eSurvivalNoTrap);
                }
                if( PossibleQuest(CC.QuestType.eSurvivalLeastGradeMonster2) )
                {
                    if(GetLog(CC.LogKey.eBatchMonster1) < nRefDay)
                        SetLog(CC.LogKey.eBatchMonster1, nRefDay);
                    
                    CompleteQuest(CC.QuestType.eSurvivalLeastGradeMonster2);
                }
                if( PossibleQuest(CC.QuestType.eSurvivalLeastGradeMonster3) )
                {
                    if(GetLog(CC.LogKey.eBatchMonster2) < nRefDay)
                        SetLog(CC.LogKey.eBatchMonster2, nRefDay);

                    CompleteQuest(CC.QuestType.eSurvivalLeastGradeMonster3);
                }
                if( PossibleQuest(CC.QuestType.eSurvivalLeastGradeMonster4) )
                {
                    if(GetLog(CC.LogKey.eBatchMonster3) < nRefDay)
                        SetLog(CC.LogKey.eBatchMonster3, nRefDay);

                    CompleteQuest(CC.QuestType.eSurvivalLeastGradeMonster4);
                }
                if( PossibleQuest(CC.QuestType.eSurvivalLeastGradeMonster5) )
                {
                    if(GetLog(CC.LogKey.eBatchMonster4) < nRefDay)
                        SetLog(CC.LogKey.eBatchMonster4, nRefDay);

                    CompleteQuest(CC.QuestType.eSurvivalLeastGradeMonster5);
                }
                if( PossibleQuest(CC.QuestType.eSurvivalNoEvent) )
                {
                    if(GetLog(CC.LogKey.eNoEventDays) < nRefDay)
                        SetLog(CC.LogKey.eNoEventDays, nRefDay);

                    CompleteQuest(CC.QuestType.eSurvivalNoEvent);
                }
                if( PossibleQuest(CC.QuestType.eSurvivalNoSpecial) )
                {
                    if(GetLog(CC.LogKey.eNoSpecialBattleDays) < nRefDay)
                        SetLog(CC.LogKey.eNoSpecialBattleDays, nRefDay);

                    CompleteQuest(CC.QuestType.eSurvivalNoSpecial);
                }
                if( PossibleQuest(CC.QuestType.eSurvivalNoMonster) )
                {
                    if(GetLog(CC.LogKey.eNoMonsterAddBatchDays) < nRefDay)
                        SetLog(CC.LogKey.eNoMonsterAddBatchDays, nRefDay);

                    CompleteQuest(CC.QuestType.eSurvivalNoMonster);
                }
                if( PossibleQuest(CC.QuestType.eMaxGold) )
                {
                    CompleteQuest(CC.QuestType.eMaxGold);
                }
                // Skipped when dataMW is null. The log keeps the highest level seen.
                if( current.dataMW != null && PossibleQuest(CC.QuestType.eMWLv) )
                {
                    if(GetLog(CC.LogKey.eMWLvMax) < current.dataMW.nLevel)
                        SetLog(CC.LogKey.eMWLvMax, current.dataMW.nLevel);

                    CompleteQuest(CC.QuestType.eMWLv);
                }
            }

            // Book income applies only when the day moved forward. Two read books worth 100 and 50
            // with a 2-day jump add (100 + 50) * 2 = 300 through the nGold setter, which also
            // clamps and logs it.
            long uBookWayRichMoney = 0;
            if( inc > 0 && isBookRead(CC.BookKey.eWayRich1) )
                uBookWayRichMoney += (int)GetBookReadValue(CC.BookKey.eWayRich1);
            if( inc > 0 && isBookRead(CC.BookKey.eWayRich2) )
                uBookWayRichMoney += (int)GetBookReadValue(CC.BookKey.eWayRich2);
            if( inc > 0 && isBookRead(CC.BookKey.eWayRich3) )
                uBookWayRichMoney += (int)GetBookReadValue(CC.BookKey.eWayRich3);
            if( inc > 0 && isBookRead(CC.BookKey.eWayRich4) )
                uBookWayRichMoney += (int)GetBookReadValue(CC.BookKey.eWayRich4);
            if( inc > 0 && isBookRead(CC.BookKey.eWayRich5) )
                uBookWayRichMoney += (int)GetBookReadValue(CC.BookKey.eWayRich5);

            if( uBookWayRichMoney > 0 )
                nGold += uBookWayRichMoney * inc;

            // 지금까지 완료한 고문을 모두 삭제.
            dictCompleteTorture.Clear();

            // The list is rebuilt from scratch on each day change. Every torture with nEndDay at
            // or before nRefDay is stored by uID as its copy value.
            List<CC.PlayerTortureData> list = new List<CC.PlayerTortureData>(current.dictTorture.Values);
            for( int i = 0; i < list.Count; ++i )
            {
                if( list[i].nEndDay <= nRefDay && !dictCompleteTorture.ContainsKey(list[i].uID) )
                    dictCompleteTorture.Add(list[i].uID, list[i].copy);
            }

            if(pageDefence.obj != null)
                pageDefence.obj.RefreshTopDay();
        }
    }

    public static int nInfinityWave
    {
        get { return GetInt(CC.ValueKey.eInfinityWave); }
        set { SetInt(CC.ValueKey.eInfinityWave, value); }
    }

    public static int nBossBattle
    {
        get { return GetInt(CC.ValueKey.eBossBattle); }
        set { SetInt(CC.ValueKey.eBossBattle, value); }
    }

    public static int nSpecialBattle
    {
        get { return GetInt(CC.ValueKey.eSpecialBattle); }
        set { SetInt(CC.ValueKey.eSpecialBattle, value); }
    }

    public static int nGeneralBattle
    {
        get { return GetInt(CC.ValueKey.eGeneralBattle); }
        set { SetInt(CC.ValueKey.eGeneralBattle, value); }
    }
    #endregion

    #region 계산
    /// <summary>
    /// Integer division truncates toward zero. Day 20 with one boss battle gives 8 + (20 + 6 - 10)
    /// / 2 = 16.
    /// </summary>
    public static int nNotoriety(int nDay, int nBossBattle) // 악명 = 8 + (DayCount + 6 - BossBattleCount * 10) / 2
    {
        return 8 + ((nDay + 6 - (nBossBattle * 10)) / 2);
    }
    #endregion

    /// <summary>
    /// Values above nDungeonMaxSoul are clamped to it. Negative values are still stored and also
    /// call SetVIP.
    /// </summary>
    public static long uSoul
    {
        get { return GetLong(CC.ValueKey.eSoul); }
        set 
        {
            if( value > nDungeonMaxSoul )
                value = nDungeonMaxSoul;

            uRefSoul = value;
            uRefSoul.RandomizeCryptoKey();
            SetLong(CC.ValueKey.eSoul, value);
            ObscuredPrefs.SetLong("CryptSoul", value);

            if( value < 0 )
                SetVIP();

            if(pageDefence.obj != null)
                pageDefence.obj.RefreshTopSoul();
        }
    }

    /// <summary>
    /// The value is clamped to MAX_GOLD before logging, so the logs never exceed the cap. Setting
    /// 250 when nRefGold is 100 adds 150 to eAccGold, while a decrease adds nothing. Both logs take
    /// int casts of long values.
    /// </summary>
    public static long nGold
    {
        get { return GetLong(CC.ValueKey.eGold); }
        set 
        {
            if( value > MAX_GOLD )
                value = MAX_GOLD;

            if( (long)nRefGold < value )
                AddLog(CC.LogKey.eAccGold, (int)(value - (long)nRefGold));  // 획득 골드량은 증가분만큼만 증가시킨다.
            
            if(GetLog(CC.LogKey.eMaxGold) < value)
                SetLog(CC.LogKey.eMaxGold, (int)value);                     // 보유한 골드량은 체크해서 갱신만 한다.

            nRefGold = value;
            nRefGold.RandomizeCryptoKey();
            SetLong(CC.ValueKey.eGold, value);
            ObscuredPrefs.SetLong("CryptGold", value);

            if( value < 0 )
                SetVIP();

            if(pageDefence.obj != null)
                pageDefence.obj.RefreshTopGold();
        }
    }

    /// <summary>
    /// Changing the cap does not clamp the stored soul. The cap takes effect on the next uSoul
    /// assignment.
    /// </summary>
    public static int nDungeonMaxSoul
    {
        get { return GetInt(CC.ValueKey.eMaxSoul); }
        set
        {
            SetInt(CC.ValueKey.eMaxSoul, value);

            if(pageDefence.obj != null)
                pageDefence.obj.RefreshTopSoul();
        }
    }
}
