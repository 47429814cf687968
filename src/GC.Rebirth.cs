/*
 * Resets the saved game state for a new run and builds its starting dungeon, and also supplies
 * formulas for room values, trap damage and room buff strength. Rebirth zeroes the per-run
 * counters, clears the collections on current and swaps in the new demon-lord data. It then lays
 * out the starting blueprint grid and places rooms and monsters according to difficulty, battle
 * mode, challenge and rebirth-store factors. It grants gold, books and relics, and saves only
 * after all of that is done. The room formulas all scale by GetRoomUpgradePower, so that one cap
 * applies to every upgrade bonus.
 */
using System.Collections.Generic;
using CC;
using UnityEngine;

public partial class GC : MonoBehaviour
{
	/// <summary>
	/// Callers pass the new demon lord's data; the previous current.dataMW is still read below
	/// before it is replaced. dictBeyond and dictCustomDifficult are stored by reference after
	/// their non-positive entries are pruned, and either may be null.
	/// </summary>
	public static void Rebirth(PlayerMonsterData dataMawang, float fLastNotoriety, int nDiffi, Dictionary<BeyondTSKey, int> dictBeyond, Dictionary<CustomDifficultKey, int> dictCustomDifficult)
	{
		current.bActive = true;

		SetLong(ValueKey.eMonsterUID, 1);
		SetLong(ValueKey.eBluePrintUID, 1);
		SetLong(ValueKey.eHeroUpgradeUID, 1);
		SetLong(ValueKey.eGold, 0);
		SetInt(ValueKey.eDifficult, (int)nDiffi);
		SetLong(ValueKey.eEliteHeroKill, 0);
		SetLong(ValueKey.eNormalHeroKill, 0);
		SetLong(ValueKey.eEventPass, 0);
		SetLong(ValueKey.eMWRein, 0);
		SetLong(ValueKey.eRoomRein, 0);
		SetLong(ValueKey.eGetMonEquipment, 0);
		SetLong(ValueKey.eRoomChange, 0);
		SetLong(ValueKey.eMonsterCompose, 0);
		SetInt(ValueKey.eStoreBuyEgg, 0);
		SetInt(ValueKey.eStoreBuyMonCompose, 0);
		SetInt(ValueKey.eStoreBuyMWCompose, 0);
		SetInt(ValueKey.eStoreBuyBuild, 0);
		SetInt(ValueKey.eStoreBuyRoomModi, 0);
		SetInt(ValueKey.eStoreBuyMonModi, 0);
		SetInt(ValueKey.eStoreBuyRoomComponent, 0);
		SetInt(ValueKey.eStoreBuyEquipChange, 0);
		SetInt(ValueKey.eStoreBuyEquipPack, 0);
		SetInt(ValueKey.eStoreBuyRoomLvUp, 0);
		SetInt(ValueKey.eStoreBuyMonLvUp, 0);
		SetInt(ValueKey.eEventBuyRelic, 0);
		SetInt(ValueKey.eChangeUnitSkill, 0);
		SetInt(ValueKey.eExtract, 0);
		SetInt(ValueKey.eResearch, 0);
		SetInt(ValueKey.eSecretLab, 0);
		SetInt(ValueKey.eFatigue, 0);
		SetInt(ValueKey.eBeginRoom, 0);
		SetInt(ValueKey.eBeginMonster, 0);
		SetInt(ValueKey.eMWBonusComposeCount, 0);

		SetBool(ValueKey.eScoreUnlimitFromIntMaximum, true);

		SetLog(LogKey.eChallengeEarthquakeRemoveRoom, 0);
		SetLog(LogKey.eNoMWRoomEnter, 0);

		SetFloat(ValueKey.eMonsterHP, 0.0f);
		SetFloat(ValueKey.eMonsterHPRate, 0.0f);
		SetFloat(ValueKey.eMonsterATK, 0.0f);
		SetFloat(ValueKey.eMonsterATKRate, 0.0f);
		SetFloat(ValueKey.eMonsterDEF, 0.0f);
		SetFloat(ValueKey.eMonsterDEFRate, 0.0f);

		SetFloat(ValueKey.eTrapDamage, 0.0f);
		SetFloat(ValueKey.eTrapDamageRate, 0.0f);
		SetFloat(ValueKey.eTrapBuffRate, 0.0f);

		SetFloat(ValueKey.eMWComposeBonusStat, 0.0f); // XXX 선대마왕 사용시 스탯증가값을 기록하여 초소환비용에 반영해줍니다.
		SetInt(ValueKey.eMakeFallenHeroGrade, 0);
		SetInt(ValueKey.eConsciousnessMonGrade, 0);
		SetInt(ValueKey.eGetDragonEggDay, -1);
		SetInt(ValueKey.eBuyPrisonerByEvent, 0);
		SetInt(ValueKey.eBuyDreamByEvent, 0);
		SetLong(ValueKey.eHarvestSoul, 0);
		SetLong(ValueKey.eKillHeroByMW, 0);
		SetLong(ValueKey.eKillHeroForGene, 0);
		SetLong(ValueKey.eKillStateVulnerableHero, 0);
		SetInt(ValueKey.eEnterWorldTreeSeeding, 0);
		SetInt(ValueKey.eGetLockAngerStatueDays, 0);
		SetInt(ValueKey.eDecadenceCount, 0);


		current.arrLastActionPoint = null;
		current.eLastActionEventKey = EventKey.eNone;
		current.eLastActionStoreItem = ActionStoreKey.eNone;
		current.bFinishMonsterCompose = false;

		SetInt(ValueKey.eAPDungeon, 0);
		SetInt(ValueKey.eAPEvent, 0);

		SetInt(ValueKey.eInfinityWave, 0);
		SetLog(LogKey.eSpecialModiMonOneGame, 0);
		SetLog(LogKey.eSpecialModiRoomOneGame, 0);

		SetBool(ValueKey.eUsingKillList, true);
		SetBool(ValueKey.eFacilityVIPTemp, false);
		SetBool(ValueKey.eApplyCustomDifficultExpToBeyondExp, true);

		/**
         * XXX 킬이력 초기화
         */
		nBossBattle = 0;
		nSpecialBattle = 0;
		nGeneralBattle = 0;

		/**
         * XXX 이터널 리스트 버튼 항목 초기화
         *     : 몬스터 리스트
         *     : 이터널 리스트
         *     : 마왕스킬 리스트
         *     : 핵심가치 리스트
         *     : 마경 리스트
         *     : 아이템 리스트
         *     : 마왕스탯 리스트
         *     : 우호도 리스트
         *     : 사건 리스트
         *     : 업적 리스트
         *     : 공략법
         */
		current.dictMonster.Clear();
		current.dictMWSkill.Clear();
		current.dictAreaBlueprint.Clear();
		current.dictRelic.Clear();
		current.dictMWStat.Clear();

		current.listEvent.Clear();
		current.listLevelUp.Clear();

		current.dictHeroUpgrade.Clear();

		current.listQuestFail.Clear();

		current.dictBook.Clear();

		current.dictPrisoner.Clear();
		current.dictTorture.Clear();
		current.listUseTortureTool.Clear();


		current.listUnlockUnitForEvent.Clear();
		current.listUnlockRoomForEvent.Clear();

		current.listClearBossBattle.Clear();

		current.dictNormalKill.Clear();
		current.dictEliteKill.Clear();

		current.listMWRein.Clear();

		current.listMonCompose.Clear();
		current.listRoomChange.Clear();
		current.listRoomRein.Clear();

		nDay = 0;

		current.fMaxMana = 10.0f;
		current.listLevelUp.Add(LevelUpKey.eLVHP1);
		current.listLevelUp.Add(LevelUpKey.eLVATK1);
		current.listLevelUp.Add(LevelUpKey.eLVDEF1);
		current.listLevelUp.Add(LevelUpKey.eLVSKILL1);

		// Keys are gathered first and removed in a second loop because removing from a Dictionary
		// while enumerating it throws InvalidOperationException. An entry with value 0 or less is
		// dropped, so only positive levels remain.
		if (dictBeyond != null) {
			List<BeyondTSKey> removeKey = new List<BeyondTSKey>();
			//0인 항목은 리스트에서 삭제해준다 (체크용)
			foreach (KeyValuePair<BeyondTSKey,int> item in dictBeyond) {
				if (item.Value <= 0) {
					removeKey.Add(item.Key);
				}
			}

			//삭제된 항목은 리스트에서 없앰
			for(int i = 0; i < removeKey.Count; i++) {
				dictBeyond.Remove(removeKey[i]);
			}
		}
		// Assigns onto the rebirth record of current.eMawang, and may store null when dictBeyond
		// was null.
		dataRebirth.dictBeyondStat = dictBeyond;

		if (dictCustomDifficult != null) {
			List<CustomDifficultKey> removeKey = new List<CustomDifficultKey>();
			//0인 항목은 리스트에서 삭제해준다 (체크용)
			foreach (KeyValuePair<CustomDifficultKey, int> item in dictCustomDifficult) {
				if (item.Value <= 0) {
					removeKey.Add(item.Key);
				}
			}

			//삭제된 항목은 리스트에서 없앰
			for (int i = 0; i < removeKey.Count; i++) {
				dictCustomDifficult.Remove(removeKey[i]);
			}
		}

		// In challenge mode the old dictionary is emptied before the reference is replaced, so any
		// other holder of that same instance also sees it empty.
		if (current.eBattleMode == BattleMode.eChallenge) {
			current.dictCustomDifficult.Clear();
		}
		current.dictCustomDifficult = dictCustomDifficult;

		// The cast truncates before the subtraction: a notoriety of 150.7 becomes 150 and adds 61,
		// and any value under 89 adds a negative amount.
		AddLong(ValueKey.eRebirth, (long)fLastNotoriety - 89);

		nRebirthPt += (long)fLastNotoriety;
		fMana = 0;

		if (GetRebirthStoreFactor(ValueKey.eSuccessionSkillCnt) > 0) {
			if (current.dataMW != null && current.dataMW.listSkill.Count > 0) {
				dataMawang.listSkill.Add(current.dataMW.listSkill[GC.GetRandom(0, current.dataMW.listSkill.Count)]);
			}
		}

		current.dataMW = dataMawang;
		if(isPlayingChallenge(ChallengeBattleKey.eCareMawang)) {
			current.dataMW.nLevel = 0;
		}
		else {
			// Starting level is the rebirth level plus two store factors, each truncated to int
			// separately; under the eCareMawang challenge the level is forced to 0 instead.
			current.dataMW.nLevel = nRebirthLv + (int)GetRebirthStoreFactor(ValueKey.eMWStartLv) + (int)GetRebirthStoreFactor(ValueKey.eMWStartLv2);
		}

		SetMWHPRate(1.0f);

		// The base grid covers x from -1 to 2 and y from -1 to 1, with the dark road alone at
		// (3,0). The centre cell gets eProtect only when CheckDifficult(16) holds, and the battle
		// room at (1,0) returns the ID used for the first three monsters.
		long uProtectBluePrint = 0;
		RoomKey eRoomComponent = RoomKey.eNone;
		if (CheckDifficult(16))
		{
			eRoomComponent = RoomKey.eProtect;
		}

		SetAreaBlueprint(-1, 1, RoomKey.eNone);
		SetAreaBlueprint(-1, 0, RoomKey.eNone);
		SetAreaBlueprint(-1, -1, RoomKey.eNone);

		SetAreaBlueprint(0, 1, RoomKey.eNone);
		SetAreaBlueprint(0, 0, eRoomComponent);
		SetAreaBlueprint(0, -1, RoomKey.eNone);

		SetAreaBlueprint(1, 1, RoomKey.eNone);
		uProtectBluePrint = SetAreaBlueprint(1, 0, RoomKey.eBattle);
		SetAreaBlueprint(1, -1, RoomKey.eNone);

		SetAreaBlueprint(2, 1, RoomKey.eNone);
		SetAreaBlueprint(2, 0, RoomKey.eNone);
		SetAreaBlueprint(2, -1, RoomKey.eNone);

		current.uDLRoom = SetAreaBlueprint(3, 0, RoomKey.eDarkRoad);

		// Each expansion grows the grid bounds read just below, so this loop must finish before
		// the corner cells are located.
		if(!isPlayingChallenge(ChallengeBattleKey.ePoorTenant)) {
			for (int i = 0; i < GetRebirthStoreFactor(ValueKey.eDungeonExpand); i++) {
				PlayerDungeonExpand();
			}
		}

		List<PlayerAreaData> listArea = GetBluePrintList(true);
		long uPrison = 0, uAltar = 0, ideal = 0;

		int nMaxX = nNowMaxDungeonX;
		int nMinY = nNowMinDungeonY;
		int nMaxY = nNowMaxDungeonY;

		// Cells in the rightmost column are matched by row: the top row (nMinY) becomes the altar,
		// the bottom row (nMaxY) the prison, and row 0 the cell used by rush mode. The loop stops
		// as soon as prison and altar are both found, so row 0 is recorded only if it appears in
		// the list before that point.
		for (int i = 0; i < listArea.Count; i++) {
			if (listArea [i].nGridX == nMaxX && listArea [i].nGridY == nMinY) {
				uAltar = listArea [i].uID;
			} else if (listArea [i].nGridX == nMaxX && listArea [i].nGridY == nMaxY) {
				uPrison = listArea [i].uID;
			} else if (listArea [i].nGridX == nMaxX && listArea [i].nGridY == 0) {
				ideal = listArea [i].uID;
			}

			if (uPrison > 0 && uAltar > 0) {
				break;
			}
		}

		// Prison and altar rooms exist from the start only at difficulty 11 or higher.
		if (nDifficult >= 11)
		{
			CreateNewPlayerRoom(uPrison, GetNewPlayerRoom(RoomKey.ePrison));
			CreateNewPlayerRoom(uAltar, GetNewPlayerRoom(RoomKey.eAltar));
		}

		// Rush mode builds a battle room on the row-0 edge cell and puts three random monsters in
		// it.
		if (current.eBattleMode == BattleMode.eRush)
		{
			long uRoomID = CreateNewPlayerRoom(ideal, GetNewPlayerRoom(RoomKey.eBattle)).uID;
			CreateNewPlayerMonster(GetNewPlayerMonsterData(sRandomMonster, uRoomID));
			CreateNewPlayerMonster(GetNewPlayerMonsterData(sRandomMonster, uRoomID));
			CreateNewPlayerMonster(GetNewPlayerMonsterData(sRandomMonster, uRoomID));
		}

		// The list is fetched again so that the rooms created above count as occupied. Each pick
		// removes both the cell and the shrine type, so no cell is reused and no shrine type
		// appears twice; the loop stops early when either list runs out.
		listArea = GetBluePrintList(true);
		List<RoomData> listRoomData = BData.GetUnlockRoomByType(RoomType.eShrine);
		for (int i = 0; i < GetDifficultValue(6); i++)
		{
			if (listArea.Count == 0 || listRoomData.Count == 0)
			{
				break;
			}

			PlayerAreaData dataArea = listArea[GetRandom(0, listArea.Count)];
			while (dataArea.eRoomID != RoomKey.eNone)
			{
				dataArea = listArea[GetRandom(0, listArea.Count)];
			}
			listArea.Remove(dataArea);

			RoomData dataRoom = listRoomData[GetRandom(0, listRoomData.Count)];

			CreateNewPlayerRoom(dataArea.uID, GetNewPlayerRoom(dataRoom.eRoomKey));
			listRoomData.Remove(dataRoom);
		}

		// This protect room is extra to the one that may already sit at the centre cell, and it
		// goes on a random empty cell.
		if (CheckDifficult(16))
		{
			PlayerAreaData dataArea = listArea[GetRandom(0, listArea.Count)];
			while (dataArea.eRoomID != RoomKey.eNone)
			{
				dataArea = listArea[GetRandom(0, listArea.Count)];
			}
			listArea.Remove(dataArea);

			CreateNewPlayerRoom(dataArea.uID, GetNewPlayerRoom(RoomKey.eProtect));
		}

		// Two more shrines are drawn from whatever shrine types are still left after the earlier
		// loop.
		if (CheckDifficult(32))
		{
			for (int i = 0; i < 2; i++)
			{
				if (listArea.Count == 0 || listRoomData.Count == 0)
				{
					break;
				}

				PlayerAreaData dataArea = listArea[GetRandom(0, listArea.Count)];
				while (dataArea.eRoomID != RoomKey.eNone)
				{
					dataArea = listArea[GetRandom(0, listArea.Count)];
				}
				listArea.Remove(dataArea);

				RoomData dataRoom = listRoomData[GetRandom(0, listRoomData.Count)];

				CreateNewPlayerRoom(dataArea.uID, GetNewPlayerRoom(dataRoom.eRoomKey));
				listRoomData.Remove(dataRoom);
			}
		}

		// The first three monsters go into the battle room at (1,0) and their IDs are saved; the
		// fourth is created without a room ID.
		long uFirstMon = CreateNewPlayerMonster(GetNewPlayerMonsterData(101, uProtectBluePrint)).uID;
		long uSecondMon = CreateNewPlayerMonster(GetNewPlayerMonsterData(101, uProtectBluePrint)).uID;
		long uThirdMon = CreateNewPlayerMonster(GetNewPlayerMonsterData(104, uProtectBluePrint)).uID;
		CreateNewPlayerMonster(GetNewPlayerMonsterData(104));
		SetLong(ValueKey.eFirstBatchMonID_1, uFirstMon);
		SetLong(ValueKey.eFirstBatchMonID_2, uSecondMon);
		SetLong(ValueKey.eFirstBatchMonID_3, uThirdMon);

		// Each bonus needs the matching rebirth key, and these are skipped under the
		// eBreakIllusion challenge; the Phoenix, both Ice Golem and both Viper lines below are
		// granted even in that challenge.
		if (!isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && CheckMWRebirth(MWRebirthKey.eLilithSuccubus)) { CreateNewPlayerMonster(GetNewPlayerMonsterData(12)); }
		if (!isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && CheckMWRebirth(MWRebirthKey.eLilithSuccubus2)) { CreateNewPlayerMonster(GetNewPlayerMonsterData(12)); CreateNewPlayerMonster(GetNewPlayerMonsterData(12)); }
		if (!isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && CheckMWRebirth(MWRebirthKey.eElizabethVampire)) { CreateNewPlayerMonster(GetNewPlayerMonsterData(23)); }
		if (!isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && CheckMWRebirth(MWRebirthKey.eElizabethVampire2)) { CreateNewPlayerMonster(GetNewPlayerMonsterData(23)); CreateNewPlayerMonster(GetNewPlayerMonsterData(23)); }
		if (!isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && CheckMWRebirth(MWRebirthKey.eRebeccaReaper)) { CreateNewPlayerMonster(GetNewPlayerMonsterData(18)); }
		if (!isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && CheckMWRebirth(MWRebirthKey.eRebeccaRich)) { CreateNewPlayerMonster(GetNewPlayerMonsterData(22)); }
		if (!isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && CheckMWRebirth(MWRebirthKey.eEmmaMino)) { CreateNewPlayerMonster(GetNewPlayerMonsterData(1)); }
		if (!isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && CheckMWRebirth(MWRebirthKey.eEmmaMino2)) { CreateNewPlayerMonster(GetNewPlayerMonsterData(1)); CreateNewPlayerMonster(GetNewPlayerMonsterData(1)); }
		if (CheckMWRebirth(MWRebirthKey.eTaniaPhoenix)) { CreateNewPlayerMonster(GetNewPlayerMonsterData(132)); }
		if (!isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && CheckMWRebirth(MWRebirthKey.eTaniaIfrit)) { CreateNewPlayerMonster(GetNewPlayerMonsterData(16)); }
		if (!isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && CheckMWRebirth(MWRebirthKey.eFlorialNymph)) { CreateNewPlayerMonster(GetNewPlayerMonsterData(5)); }
		if (!isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && CheckMWRebirth(MWRebirthKey.eFlorialEnt)) { CreateNewPlayerMonster(GetNewPlayerMonsterData(4)); }
		if (CheckMWRebirth(MWRebirthKey.eMaryelleIceGolem)) { CreateNewPlayerMonster(GetNewPlayerMonsterData(121)); }
		if (CheckMWRebirth(MWRebirthKey.eMaryelleIceGolem2)) { CreateNewPlayerMonster(GetNewPlayerMonsterData(121)); }
		if (CheckMWRebirth(MWRebirthKey.eViperGhoulGirl)) { CreateNewPlayerMonster(GetNewPlayerMonsterData(19)); }
		if (CheckMWRebirth(MWRebirthKey.eViperMedusaGirl)) { CreateNewPlayerMonster(GetNewPlayerMonsterData(15)); }

		// The loop compares an int counter with the float factor, so a factor of 2.5 gives three
		// monsters.
		for (int i = 0; i < GetRebirthStoreFactor(ValueKey.eStartMonster); i++)
		{
			CreateNewPlayerMonster(GetNewPlayerMonsterData(sRandomMonster));
		}

		AddBook(BookKey.eMWImperial1);
		AddBook(BookKey.eDungeonDefence1);
		AddBook(BookKey.eSurvivalTraining1);

		// The two store factors are summed as floats and truncated once, so 30.6 and 20.6 give 100
		// + 51 = 151 gold.
		nGold = 100L + (long)(GetRebirthStoreFactor(ValueKey.eStartGold) + GetRebirthStoreFactor(ValueKey.eStartGold2));
		nRebirthPt = 100;
		uSoul = 0;

		List<RelicKey> listRelic = listRandomRelic;
		// A chosen relic is removed from the local list so the same relic is not granted twice,
		// and the loop ends early when the list is empty.
		for (int i = 0; i < GetRebirthStoreFactor(ValueKey.eStartRelic); i++)
		{
			if (listRelic.Count == 0) { break; }

			RelicKey eID = listRelic[GC.GetRandom(0, listRelic.Count)];

			listWaitMessage.Add(new MessageContent(ItemType.eRelic, BData.GetRelic(eID).strName, "get"));
			AddRelic(eID, true);
			if (listRelic.Contains(eID))
			{
				listRelic.Remove(eID);
			}
		}

		AddRelic(RelicKey.eFriendshipSeal, true);

		SetActionTree(false);

		// Counted only after every monster-creating step above, so all starting and bonus monsters
		// are included.
		SetInt(ValueKey.eBeginMonster, current.dictMonster.Count);

		// Fetched once more so that every room placed above is counted.
		listArea = GetBluePrintList(true);
		for (int i = 0; i < listArea.Count; i++) {
			// Empty cells and the dark road are not counted as starting rooms.
			if (listArea [i].eRoomID == RoomKey.eNone || listArea [i].eRoomID == RoomKey.eDarkRoad) { continue; }
			AddInt (ValueKey.eBeginRoom, 1);
		}

		// Saving comes last so the stored data holds the finished starting state.
		SaveManager.PlayerDataSave();
	}

	/// <summary>
	/// Re-evaluated on each access from current.eMawang, so it follows whichever demon lord is
	/// current.
	/// </summary>
	public static PlayerRebirthData dataRebirth
	{
		get { return GetMWRebirthData(current.eMawang); }
	}

	public static bool isBossKilled {
		get { return current.bBossKill; }
		set { current.bBossKill = value; }
	}

	/**
	* XXX 방 가치 할당 1 (가변)
	*/
	public static float GetRoomValue1(RoomKey eID, int nLv, int nUpgrade = 0)
	{
		// Base value plus growth per level: fValue01 10, fGrow01 2 and level 3 give 16. With no
		// upgrades the result is returned as is.
		float nResult = BData.GetRoom(eID).fValue01 + (BData.GetRoom(eID).fGrow01 * nLv);

		if (nUpgrade > 0)
		{
			switch (BData.GetRoom(eID).eRoomType)
			{
				case RoomType.eTrap:
					{
						// Among trap rooms only these two are scaled by upgrades and the soul
						// bonus; every other trap keeps its unscaled value. Non-trap rooms get the
						// upgrade factor only: 16 with an upgrade power of 0.5 gives 24.
						if (eID == RoomKey.eElectricLeakage || eID == RoomKey.ePrisonFear3)
						{
							nResult *= (1.0f + GetRoomUpgradePower(nUpgrade));
							if (fTrapBonusDamageBySoulRate > 0)
							{
								nResult *= (1.0f + fTrapBonusDamageBySoulRate);
							}
						}
					}
					break;

				default:
					nResult *= (1.0f + GetRoomUpgradePower(nUpgrade));
					break;
			}
		}

		return nResult;
	}

	/**
	* XXX 방 가치 할당 2 (가변)
	*/
	public static float GetRoomValue2(RoomKey eID, int nLv, int nUpgrade = 0)
	{
		float nResult =
		BData.GetRoom(eID).fValue02 + (BData.GetRoom(eID).fGrow02 * nLv);

		if (nUpgrade > 0)
		{
			switch (BData.GetRoom(eID).eRoomType)
			{
				case RoomType.eTrap:
					{
						// Same rule as GetRoomValue1, except that only eElectricLeakage is scaled
						// among trap rooms here.
						if (eID == RoomKey.eElectricLeakage)
						{
							nResult *= (1.0f + GetRoomUpgradePower(nUpgrade));
							if (fTrapBonusDamageBySoulRate > 0)
							{
								nResult *= (1.0f + fTrapBonusDamageBySoulRate);
							}
						}
					}
					break;

				default:
					nResult *= (1.0f + GetRoomUpgradePower(nUpgrade));
					break;
			}
		}

		return nResult;
	}

	public static float GetRoomDamage(RoomKey eID, int nLv, int nUpgrade)
	{
		// Multipliers apply in order (global trap rate, slow-trap, poison and upgrade factors,
		// then the soul bonus), and the flat bonus is added last, so it is not scaled. Base 20
		// with rate 1.5 and upgrade power 0.2 gives 36 before the flat bonus.
		float nResult = ((BData.GetRoom(eID).fDamage + (BData.GetRoom(eID).fDamageGrow * nLv)) * fTrapBonusDmgRate);

		if (BData.GetRoom(eID).bSlowTrap)
		{
			nResult *= fSlowTrapBonusDmg;
		}

		if (BData.GetRoom(eID).bPoisonTrap && fPoisonTrapPowerUp > 0)
		{
			nResult *= (1.0f + fPoisonTrapPowerUp);
		}

		if (nUpgrade > 0)
		{
			nResult *= (1.0f + GetRoomUpgradePower(nUpgrade));
		}

		if (BData.GetRoom(eID).bTrap && fTrapBonusDamageBySoulRate > 0)
		{
			nResult *= (1.0f + fTrapBonusDamageBySoulRate);
		}

		nResult += (fTrapBonusDmg * BData.GetRoom(eID).fDamageBonus);
		return nResult;
	}

	/// <summary>
	/// nLv is not used; every level gets the same buff keys from the room data.
	/// </summary>
	public static BuffKey[] GetRoomBuffKey(RoomKey eID, int nLv)
	{
		BuffKey[] arrBuffKey = BData.GetRoom(eID).arrBuffKey;
		return arrBuffKey;
	}

	/**
	* XXX 방버프 강화확률 증가
	*/
	public static int[] GetRoomBuffValue(RoomKey eID, int nLv, int nUpgrade)
	{
		// The array length follows arrBuffKey, so arrBuffValue and arrBuffGrow are indexed with
		// that same length.
		int[] arrBuffValue = new int[BData.GetRoom(eID).arrBuffKey.Length];
		float nPowerUp = 1.0f;
		bool bIsTrap = BData.GetRoom(eID).bTrap;

		if (bIsTrap)
		{
			nPowerUp = 1.0f + fTrapBonusBuffRate;
		}

		for (int i = 0; i < arrBuffValue.Length; i++)
		{
			//XXX 버프도 강해집니다
			arrBuffValue[i] = BData.GetRoom(eID).arrBuffValue[i] + (BData.GetRoom(eID).arrBuffGrow[i] * nLv);
		}


		// Applied even with no upgrades, since a power of 0 leaves a factor of 1.
		nPowerUp *= (1.0f + GetRoomUpgradePower(nUpgrade));

		if (BData.GetRoom(eID).bPoisonTrap && fPoisonTrapPowerUp > 0)
		{
			nPowerUp *= (1.0f + fPoisonTrapPowerUp);
		}

		if (BData.GetRoom(eID).bTrap && fTrapBonusDamageBySoulRate > 0)
		{
			nPowerUp *= (1.0f + fTrapBonusDamageBySoulRate);
		}

		// Values are rounded up only when some bonus applies: base 5 plus grow 1 at level 2 is 7,
		// and with a factor of 1.25 that becomes 8.75, rounded up to 9.
		if (nPowerUp > 1)
		{
			for (int i = 0; i < arrBuffValue.Length; i++)
			{
				//XXX 버프도 강해집니다
				arrBuffValue[i] = Mathf.CeilToInt(arrBuffValue[i] * nPowerUp);
			}
		}

		return arrBuffValue;
	}

	public static float GetRoomUpgradePower(int nUpgrade)
	{
		// Upgrades above 10 count as 10: with fRoomPowerUpPerUpgrade 0.05, both 10 and 12 upgrades
		// give 0.5.
		return ((nUpgrade > 10 ? 10 : nUpgrade) * fRoomPowerUpPerUpgrade);
	}

	public static int nRebirthLv
	{
		// Read from the current demon lord's rebirth record and truncated to int.
		get { return (int)GetMWRebirthData(current.eMawang).nRebirthLv; }
	}

	/// <summary>
	/// These progression properties read and write the shared value store directly, so they persist
	/// with it rather than being held in fields here.
	/// </summary>
	public static long nUserRebirthExp
	{
		get { return GetLong(ValueKey.eUserRebirthExp); }
		set { SetLong(ValueKey.eUserRebirthExp, value); }
	}
	public static int nUserRebirthLv
	{
		get { return GetInt(ValueKey.eUserRebirthLv); }
		set { SetInt(ValueKey.eUserRebirthLv, value); }
	}
	public static long uConquerorExp
	{
		get { return GetLong(ValueKey.eConquerorExp); }
		set { SetLong(ValueKey.eConquerorExp, value); }
	}
	public static int nConquerorLv
	{
		get { return GetInt(ValueKey.eConquerorLv); }
		set { SetInt(ValueKey.eConquerorLv, value); }
	}

	public static long uUserBeyondExp
	{
		get { return GetLong(ValueKey.eUserBeyondExp); }
		set { SetLong(ValueKey.eUserBeyondExp, value); }
	}
	public static int nUserBeyondLv
	{
		get { return GetInt(ValueKey.eUserBeyondLv); }
		set { SetInt(ValueKey.eUserBeyondLv, value); }
	}

	/// <summary>
	/// The task depends mainly on the row nY; the column nX matters only in row 8. A row outside 0
	/// to 19 returns eNone.
	/// </summary>
	public static TaskKey GetTaskByFixedFate(int nX, int nY)
	{
		switch (nY) // 몬스터 딜러
		{
		// Row 8 repeats every four columns: 0, 4 and 8 give the monster dealer, 1, 5 and 9 the
		// room dealer, 2, 6 and 10 the equipment dealer, and 3 and 7 the dark dealer. Any other
		// column, such as 11, gives eNone.
		case 8:
		{
			TaskKey eResult = TaskKey.eNone;
			if (nX == 3 || nX == 7) {
				eResult = TaskKey.eDarkDealer;
			} else if (nX == 2 || nX == 6 || nX == 10) {
				eResult = TaskKey.eEquipmentDealer;
			}
			else if (nX == 1 || nX == 5 || nX == 9)
			{
				eResult = TaskKey.eRoomDealer;
			}
			else if (nX == 0 || nX == 4 || nX == 8)
			{
				eResult = TaskKey.eMonsterDealer;
			}
			return eResult;
		}
		case 14: // 사건
			return TaskKey.eEvent;
		case 19: // 보스전투
			return TaskKey.eBossBattle;

		case 18: // 도전던전
			return TaskKey.eDungeon;

		case 17:
		case 11:
		case 5:
		case 2:
			return TaskKey.eSpecialBattle;

		case 13:
		case 10:
		case 7:
		case 4:
		case 1:
		case 16:
		case 15:
		case 12:
		case 9:
		case 6:
		case 3:
		case 0:
			return TaskKey.eGeneralBattle;

		}

		return TaskKey.eNone;
	}
}
