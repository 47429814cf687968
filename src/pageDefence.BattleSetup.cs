/*
 * Prepares a defence battle. It rebuilds the placed monsters from blueprint areas and player
 * monster data, then applies room-adjacency and start-of-battle buffs. It copies global skill
 * effects from monster and hero units into fields on GC, builds the hero spawn queue with its boss
 * flags and scaled stats, and chooses goddess modifiers along with the buff-replacement tables
 * they switch on. RefreshMonsterStartBuff and RefreshHeroGlobalSkill read listAllMonster and
 * listAllHero, which RefreshBatchMonster clears before it creates units again. SetBattle adds
 * fatigue to MWUnit, which RefreshBatchMonster creates.
 */
using UnityEngine;
using System.Collections.Generic;
using CC;
using UnityEngine.UI;
using System;
using CodeStage.AntiCheat.ObscuredTypes;


public partial class pageDefence : UIMgr
{
	// 怪物編輯時 同步刷新區域怪物
	public void RefreshBatchMonster()
	{
		// 盤點編成數量
		listAreaData.Clear();
		// The list is cleared and refilled on every call, so the pass below works only on the
		// current blueprint areas and never on stale or duplicated entries.
		listAreaData.AddRange(GC.GetBluePrintList(true));

		// uBattleAreaUID on each entry is the area the monster is placed in, and 0 is treated as
		// unplaced. The loops below change these entries in place.
		List<PlayerMonsterData> targetList = GC.GetPlayerMonsterList(true);

		int nBatchMonsterCount = 0;
		// For each usable area, the first nBatchMonster monsters assigned to it keep their place
		// and any beyond that capacity are unassigned. Example: with capacity 2 and three monsters
		// pointing at the area, the counter goes 2→1→0 and the third monster gets uBattleAreaUID
		// 0.
		for (int i = 0; i < listAreaData.Count; i++)
		{
			if (!listAreaData[i].isUsable)
			{
				continue;
			}

			// 清除編成資料
			if (listAreaData[i].eRoomID != RoomKey.eNone)
			{
				// Only areas that have a room get their room lists cleared. dictArea is indexed by
				// uID, so a uID missing from it would throw here.
				dictArea[listAreaData[i].uID].scRoom.listMonster.Clear();
				dictArea[listAreaData[i].uID].scRoom.listBatchMosnterData.Clear();
			}

			// 獲得編成數量
			nBatchMonsterCount = BData.GetRoom(listAreaData[i].eRoomID).nBatchMonster;

			for (int j = 0; j < targetList.Count; j++)
			{
				if (targetList[j].uBattleAreaUID != listAreaData[i].uID)
				{
					continue;
				}

				if (nBatchMonsterCount > 0)
				{
					nBatchMonsterCount--;
					continue;
				}
				else
				{
					targetList[j].uBattleAreaUID = 0;
				}
			}

			// The counter is zero here when the assigned monsters used up the whole capacity, or
			// when the capacity was zero to begin with. In that case a non-empty listBatchMonster
			// is swapped for a new empty list.
			if (nBatchMonsterCount == 0 && listAreaData[i].listBatchMonster != null && listAreaData[i].listBatchMonster.Count > 0)
			{
				listAreaData[i].listBatchMonster = new List<long>();
			}
		}

		// 刪除全部怪物
		for (int i = 0; i < listAllUnit.Count; i++)
		{
			// Old units are only deactivated before the lists drop them.
			listAllUnit[i].gameObject.SetActive(false);
		}

		listAllUnit.Clear();
		listAllMonster.Clear();
		listAllHero.Clear();

		// 先生產邪神
		if (MWUnit != null)
		{
			MWUnit.gameObject.SetActive(false);
			MWRoom.listMonster.Clear();
		}
		MWUnit = MWRoom.CreateMonster(GC.current.dataMW);
		MWUnit.RefreshStat();
		RefreshMWBuff();

		int nCount = 0;
		// The fallen-hero count starts from zero on every call. It counts every placed entry of
		// type eHeroFallen, including entries in areas without a fight room, because the count
		// runs before the room check.
		GC.nBatchFallenHeroCount = 0;
		for (int i = 0; i < targetList.Count; i++)
		{
			if (targetList[i].uBattleAreaUID == 0)
			{
				continue;
			}
			else if (!dictArea.ContainsKey(targetList[i].uBattleAreaUID))
			{
				// A placement that points at an area uID no longer in dictArea is reset to
				// unplaced.
				targetList[i].uBattleAreaUID = 0;
				continue;
			}

			if (BData.GetUnit(targetList[i].sID).eUnitType == UnitType.eHeroFallen)
			{
				GC.nBatchFallenHeroCount++;
			}

			Area area = dictArea[targetList[i].uBattleAreaUID];
			// Only eFight rooms spawn a unit. Entries in other rooms keep their placement but get
			// no unit.
			if (area.scRoom == null || !area.scRoom.eType.Equals(RoomType.eFight))
			{
				continue;
			}

			Unit unit = area.scRoom.CreateMonster(targetList[i]);
			SetHeroUpgradeCard(unit);
			nCount++;
		}

		// Aura pass: each eDarkVeil, eTreeofLife, eSteelShield or eIronWall room gives the units
		// from GetAdjacentUnit a Block, Absorb or Shield buff. The amount is fValue1 rounded by
		// Mathf.RoundToInt, which rounds halves to even: 2.5 becomes 2 and 3.5 becomes 4. AddBuff
		// is called once for each qualifying room a unit is next to.
		List<Area> listArea = new List<Area>(dictArea.Values);
		List<Unit> listAdjacentUnit = new List<Unit>();
		for (int i = 0; i < listArea.Count; i++)
		{
			if (listArea[i].scRoom == null)
			{
				continue;
			}

			switch (listArea[i].scRoom.eRoom)
			{
				case RoomKey.eDarkVeil:
					listAdjacentUnit = GetAdjacentUnit(listArea[i].uAreaUID, false);
					for (int j = 0; j < listAdjacentUnit.Count; j++)
					{
						listAdjacentUnit[j].AddBuff(BuffKey.eBlock, Mathf.RoundToInt(listArea[i].scRoom.fValue1));
					}
					break;

				case RoomKey.eTreeofLife:
					listAdjacentUnit = GetAdjacentUnit(listArea[i].uAreaUID, false);
					for (int j = 0; j < listAdjacentUnit.Count; j++)
					{
						listAdjacentUnit[j].AddBuff(BuffKey.eAbsorb, Mathf.RoundToInt(listArea[i].scRoom.fValue1));
					}
					break;

				case RoomKey.eSteelShield:
				case RoomKey.eIronWall:
					listAdjacentUnit = GetAdjacentUnit(listArea[i].uAreaUID, false);
					for (int j = 0; j < listAdjacentUnit.Count; j++)
					{
						listAdjacentUnit[j].AddBuff(BuffKey.eShield, Mathf.RoundToInt(listArea[i].scRoom.fValue1));
					}
					break;
			}
		}

		// The monster-driven globals are zeroed, then each one is taken from the first monster in
		// listAllMonster that has the matching upgrade skill. The "== 0" guards make later
		// monsters with the same skill count only if the earlier result was 0. Example: two
		// eSuparnaUpg monsters with fFixAtk 10 and 20 and a skill value of 0.5 give
		// dHeroGainBurnOnAction 5, from the first one.
		GC.dHeroGainBurnOnAction = 0;
		GC.dMonGainRegenOnAction = 0;
		GC.fRegenBonus = 0;
		GC.dHeroGainSlowOnAction = 0;
		GC.dHeroGainFrostbiteOnAction = 0;
		GC.fMonHealOnAction = 0;
		GC.dMonGainAbsrobOnActionWhenHalfHP = 0;

		Unit singleUnit;
		for (int i = 0; i < listAllMonster.Count; i++)
		{
			singleUnit = listAllMonster[i];
			if (GC.dHeroGainBurnOnAction == 0 && singleUnit.CheckSkill(SkillKey.eSuparnaUpg))
			{
				GC.dHeroGainBurnOnAction = singleUnit.fFixAtk * singleUnit.GetSkillValueAtk(SkillKey.eSuparnaUpg);
			}
			if (GC.dMonGainRegenOnAction == 0 && singleUnit.CheckSkill(SkillKey.eFairyUpg))
			{
				GC.dMonGainRegenOnAction = singleUnit.fFixAtk * singleUnit.GetSkillValueAtk(SkillKey.eFairyUpg);
				GC.fRegenBonus += singleUnit.GetSkillValue01(SkillKey.eFairyUpg);
			}
			if (GC.dHeroGainSlowOnAction == 0 && singleUnit.CheckSkill(SkillKey.eWhiteFangUpg))
			{
				GC.dHeroGainSlowOnAction = singleUnit.GetSkillValue01(SkillKey.eWhiteFangUpg);
				GC.dHeroGainFrostbiteOnAction = singleUnit.GetSkillValue02(SkillKey.eWhiteFangUpg);
			}
			if (GC.fMonHealOnAction == 0 && singleUnit.CheckSkill(SkillKey.eDryadUpg))
			{
				GC.fMonHealOnAction = singleUnit.GetSkillValue01(SkillKey.eDryadUpg);
				GC.dMonGainAbsrobOnActionWhenHalfHP = singleUnit.GetSkillValue02(SkillKey.eDryadUpg);
			}
		}

		// RefreshHaveUnit runs after every unit has been created, and bRefreshTopbar is set so the
		// top bar is refreshed.
		GC.RefreshHaveUnit();
		bRefreshTopbar = true;
	}

	// 開始時啟動
	public void RefreshMonsterStartBuff()
	{
		// Any monster with a seed or great-elemental skill, or a positive eFallenEmperor value,
		// applies its effect to every monster, itself included. Sources stack: two fire great
		// elementals call AddReplaceBuff(eBurn, eRage) twice on each monster.
		bool add1, add2, add3, add4, add5, add6, add7;
		int addBuffValue00;
		for (int i = 0; i < listAllMonster.Count; i++)
		{
			add1 = listAllMonster[i].CheckSkill(SkillKey.eNatureSeed);
			add2 = listAllMonster[i].CheckSkill(SkillKey.eDarkSeed);
			add3 = listAllMonster[i].CheckSkill(SkillKey.eFireGreatElemental);
			add4 = listAllMonster[i].CheckSkill(SkillKey.eWaterGreatElemental);
			add5 = listAllMonster[i].CheckSkill(SkillKey.eNatureGreatElemental);
			add6 = listAllMonster[i].CheckSkill(SkillKey.eLightGreatElemental);
			add7 = listAllMonster[i].CheckSkill(SkillKey.eDarkGreatElemental);
			// A value of 0 or below grants nothing. Example: a value of 3 gives every monster
			// Immune 3 and Shield 3.
			addBuffValue00 = listAllMonster[i].GetSkillValue01ToInt(SkillKey.eFallenEmperor);
			if (add1 || add2 || add3 || add4 || add5 || add6 || add7 || addBuffValue00 > 0)
			{
				// 全局生效
				for (int j = 0; j < listAllMonster.Count; j++)
				{
					if (add3)
					{
						listAllMonster[j].AddReplaceBuff(BuffKey.eBurn, BuffKey.eRage);
					}
					if (add4)
					{
						listAllMonster[j].AddReplaceBuff(BuffKey.eSlow, BuffKey.eHate);
					}
					if (add5)
					{
						listAllMonster[j].AddReplaceBuff(BuffKey.ePoison, BuffKey.eRegen);
					}
					if (add6)
					{
						listAllMonster[j].AddReplaceBuff(BuffKey.eShock, BuffKey.eRage);
					}
					if (add7)
					{
						listAllMonster[j].AddReplaceBuff(BuffKey.eFear, BuffKey.eHate);
					}

					if (add1)
					{
						// Seed buffs pass the monster that owns the seed as the buff source.
						listAllMonster[j].AddBuff(SkillKey.eNatureSeed, listAllMonster[i]);
					}

					if (add2)
					{
						listAllMonster[j].AddBuff(SkillKey.eDarkSeed, listAllMonster[i]);
					}

					if (addBuffValue00 > 0)
					{
						listAllMonster[j].AddBuff(BuffKey.eImmune, addBuffValue00);
						listAllMonster[j].AddBuff(BuffKey.eShield, addBuffValue00);
					}
				}
			}
		}
	}

	// 刷新英雄全局技能
	private void RefreshHeroGlobalSkill()
	{
		// The hero-driven globals are reset, then set from listAllHero. There is no "== 0" guard
		// here, so the last hero in the list with a given skill decides its values.
		GC.fMonGainBurnBaseOnAtkOnAction = 0;
		GC.bMonExplodeOnDamagedWithBurn = false;
		GC.dMonGainOverweightOnAction = 0;
		GC.fMonsterLoseHPBaseOnOverweightOnAction = 0;
		GC.dMonGainPoisonBasedOnHPOnAction = 0;
		GC.bHeroGainRageRegenOnAttackWithPoison = false;
		GC.nMonDamageBasedOnShockOnDamaged = 0;
		GC.nMonDamageBasedOnShockOnDamagedWithBlind = 0;
		GC.bHeroGainHateSwiftOnDebuffWithCurseFear = false;

		Unit singleUnit;
		for (int i = 0; i < listAllHero.Count; i++)
		{
			singleUnit = listAllHero[i];
			if (singleUnit.CheckSkill(SkillKey.eFlameMist))
			{
				GC.fMonGainBurnBaseOnAtkOnAction = singleUnit.GetSkillValue01(SkillKey.eFlameMist);
				GC.bMonExplodeOnDamagedWithBurn = true;
			}
			if (singleUnit.CheckSkill(SkillKey.eColdWave))
			{
				GC.dMonGainOverweightOnAction = singleUnit.GetSkillValue01(SkillKey.eColdWave);
				GC.fMonsterLoseHPBaseOnOverweightOnAction = singleUnit.GetSkillValue02(SkillKey.eColdWave);
			}
			if (singleUnit.CheckSkill(SkillKey.eMadnessPoison))
			{
				GC.dMonGainPoisonBasedOnHPOnAction = singleUnit.GetSkillValue01(SkillKey.eMadnessPoison);
				GC.bHeroGainRageRegenOnAttackWithPoison = true;
			}
			if (singleUnit.CheckSkill(SkillKey.eLightSpark))
			{
				GC.nMonDamageBasedOnShockOnDamaged = singleUnit.GetSkillValue01ToInt(SkillKey.eLightSpark);
				GC.nMonDamageBasedOnShockOnDamagedWithBlind = singleUnit.GetSkillValue02ToInt(SkillKey.eLightSpark);
			}
			if (singleUnit.CheckSkill(SkillKey.eMadnessDark))
			{
				GC.bHeroGainHateSwiftOnDebuffWithCurseFear = true;
			}
		}
	}

	/// <summary>
	/// Resets per-battle counters, rolls gold, applies fatigue, then builds the parallel lists
	/// listTempCreateHero (unit sIDs) and listTempCreateBoss (boss flag at the same index). Every
	/// Add and Insert is paired, so both lists stay the same length. Finally it derives hero stats
	/// and the spawn cycle from the queue.
	/// </summary>
	private void SetBattle()
	{
		dictPowerDesc.Clear();
		GC.fHighestDmg = 0;

		fRoomActiveTimer = 0f;
		listKilledHero.Clear();
		listKilledElite.Clear();
		listKilledBoss.Clear();
		fHeroBonus = 1;
		fHeroBossBattleBonus = 1;
		listSaveMonster.Clear();
		listSaveMonster.AddRange(GC.GetPlayerMonsterList(false));

		bool isBossHero = eBattleKind == TaskKey.eBossBattle;
		int nBossBattleIndex = GC.nBossBattle;

		bool isInfi = isInfinityWave;
		int nInfiWave = GC.nInfinityWave;
		int nDay = (int)GC.nRefDay;
		// Infinity waves push the boss index and day forward. Example: nBossBattle 2,
		// nInfinityDayIncBossBattle 3 and wave 4 give an index of 14.
		if (isInfi)
		{
			nBossBattleIndex += GC.nInfinityDayIncBossBattle * nInfiWave;
			nDay += GC.nInfinityDayIncDay * nInfiWave;
		}

		// Gold is rolled between 14+i and 25+5i, gets the boss victory bonus only in boss battles,
		// and is then scaled by fGoldBonus and truncated. Example: a roll of 20 with fGoldBonus
		// 1.5 gives 30.
		nBattleGold = GC.GetRandom(14 + nBossBattleIndex, 25 + 5 * nBossBattleIndex);
		if (GC.nBossBattleVictoryGold > 0 && eBattleKind == TaskKey.eBossBattle)
		{
			nBattleGold += GC.nBossBattleVictoryGold;
		}
		nBattleGold = (int)(nBattleGold * GC.fGoldBonus);

		// Leftover fatigue is added to MWUnit, so MWUnit must already exist whenever fatigue is
		// above 0.
		int nRemainFatigue = GC.GetInt(ValueKey.eFatigue);

		if (nRemainFatigue > 0)
		{
			MWUnit.AddBuff(BuffKey.eFatigue, nRemainFatigue, true, false);
		}

		listTempCreateHero.Clear();
		listTempCreateBoss.Clear();

		List<UnitData> target = new List<UnitData>();
		int nAddLegendCount = (int)GC.GetCustomDifficultFactor1(CustomDifficultKey.eLegend);
		UnitData bossData = null;
		// A boss battle adds 1% hero stat bonus per boss index, so index 10 gives 1.1. It also
		// spends one notoriety point on the boss itself. Outside rush mode the minions and the
		// boss come from the boss-battle data; in rush mode a random hero of the grade becomes the
		// boss.
		if (isBossHero)
		{
			fHeroBossBattleBonus *= 1f + nBossBattleIndex * 0.01f;
			nTempNotoriety--;

			if (GC.current.eBattleMode != BattleMode.eRush)
			{
				BossBattleData pBoss = BData.GetBossBattleData(nBossBattleIndex);
				List<UnitData> pMinions = new List<UnitData>();
				for (int i = 0; i < pBoss.listMinionSID.Count; i++)
				{
					pMinions.Add(BData.GetUnit(pBoss.listMinionSID[i]));
				}
				target.AddRange(pMinions);
				bossData = BData.GetUnit(pBoss.sBossID);
			}
			else
			{
				target.AddRange(BData.GetHeroByGrade(eBattleKind, false, false));
				bossData = target[UnityEngine.Random.Range(0, target.Count)];
			}


			// The boss goes in first with its boss flag set. eTheDarkForces adds a second copy,
			// and each eLegend point adds another. nAddLegendCount is then zeroed, so the later
			// legend-insertion loop adds nothing in boss battles.
			listTempCreateHero.Add(bossData.sID);
			listTempCreateBoss.Add(true);
			if (GC.CheckDifficult(DifficultKey.eTheDarkForces))
			{
				listTempCreateHero.Add(bossData.sID);
				listTempCreateBoss.Add(true);
			}



			for (int i = 0; i < nAddLegendCount; i++)
			{
				listTempCreateHero.Add(bossData.sID);
				listTempCreateBoss.Add(true);
			}
			nAddLegendCount = 0;
		}
		else
		{
			target.AddRange(BData.GetHeroByGrade(eBattleKind, false, false));
		}

		if (GC.CheckRelic(RelicKey.eDragonHunterMark))
		{
			// This relic appends unit 10023 as a non-boss entry. The boss promotion below never
			// chooses an entry with that sID.
			listTempCreateHero.Add(10023);
			listTempCreateBoss.Add(false);
		}

		// While the queue is below nMaxHeroCreate, each remaining notoriety point adds one random
		// hero from target. Past the cap, each point adds 0.01 to fHeroBonus instead. Example: a
		// cap of 20 with 25 points on an empty queue gives 20 heroes and fHeroBonus 1.05.
		while (nTempNotoriety > 0)
		{
			if (listTempCreateHero.Count < nMaxHeroCreate)
			{
				UnitData rTemp = target[GC.GetRandom(0, target.Count)];
				listTempCreateHero.Add(rTemp.sID);
				listTempCreateBoss.Add(false);
			}
			else
			{
				fHeroBonus += 0.01f;
			}

			nTempNotoriety--;
		}

		// Outside boss battles, one random entry from index 2 onward is promoted to boss. The pick
		// is retried while it is unit 10023 or already a boss, so at least one other entry must
		// exist at index 2 or later.
		if (!isBossHero)
		{
			int nIndex = GC.GetRandom(2, listTempCreateHero.Count);
			while (listTempCreateHero[nIndex] == 10023 || (listTempCreateHero[nIndex] != 10023 && listTempCreateBoss[nIndex]))
			{
				nIndex = GC.GetRandom(2, listTempCreateHero.Count);
			}

			listTempCreateBoss[nIndex] = true;
		}

		// In non-boss battles each eLegend point inserts a random hero flagged as boss at a random
		// index from 3 on, which shifts later entries of both lists together.
		for (int i = 0; i < nAddLegendCount; i++)
		{
			UnitData rTemp = target[GC.GetRandom(0, target.Count)];
			int nIndex = GC.GetRandom(3, listTempCreateHero.Count);
			listTempCreateHero.Insert(nIndex, rTemp.sID);
			listTempCreateBoss.Insert(nIndex, true);
		}

		// 啟動無盡試煉刷新精英
		if (GC.current.eBattleMode == BattleMode.eRush && isBossHero)
		{
			int nAddEliT = nBossBattleIndex;
			if (isInfi)
			{
				nAddEliT = 4;
			}

			int nEveryAddEli = Mathf.CeilToInt((float)listTempCreateHero.Count / (nAddEliT + 2));
			for (int i = 0; i <= nAddEliT; i++)
			{
				if (GC.current.listRushModeHeroGoddess.Count <= i)
				{
					break;
				}
				int nIndex = nEveryAddEli * (i + 1);
				listTempCreateHero.Insert(nIndex, GC.current.listRushModeHeroGoddess[i]);
				listTempCreateBoss.Insert(nIndex, true);
			}
		}

		// Example: nDifficult 25 gives floor(2.4) = 2, times 5, so 10. Any nDifficult up to 1
		// gives 0.
		int _nExp = Mathf.Max(0, Mathf.FloorToInt((GC.nDifficult - 1) * 0.1f)) * 5;

		// Example: with _nExp 0, nDay 10, boss index 0 and both bonuses at 1, health is 20 + 26 ×
		// (1 + 0.08 + 0.32) = 56.4.
		GC.fHeroHealth = (20 + _nExp + (26 + _nExp) * (nDay * 0.1f + nDay * nDay * 0.0008f + ((nBossBattleIndex + 1) * (nBossBattleIndex + 1) * 0.32f))) * fHeroBonus * fHeroBossBattleBonus;
		// Attack uses GC.nRefDay rather than the wave-adjusted nDay. Example: index 0 and day 10
		// give 6 + 1 + 0.5 = 7.5.
		GC.fHeroAttack = (6 + nBossBattleIndex * 2 + (int)GC.nRefDay * 0.1f + ((nBossBattleIndex + 1) * (nBossBattleIndex + 2) * 0.25f)) * fHeroBonus * fHeroBossBattleBonus;
		// This is the base-20000 logarithm of (100+nDay) squared. Day 0 gives about 0.93, and the
		// value passes 1 once nDay exceeds about 41.
		GC.fHeroSpeed = Mathf.Log((100f + nDay) * (100 + nDay), 20000);

		// Example: 20 queued heroes with fHeroCreateEndTimePer 1 give a cycle of 50/20 = 2.5.
		fHeroCreateCycle = (30f + listTempCreateHero.Count) * fHeroCreateEndTimePer / listTempCreateHero.Count;

		// eBigDimensionDoor shortens the cycle and eSmallDimensionDoor lengthens it. eCrowds
		// multiplies it by its factor when active. eQuickly with factor q above 0 multiplies it by
		// 1 − 1/(1+q): q=1 halves the cycle and q=3 gives ×0.75.
		fHeroCreateCycle *= 1f - GC.GetRelicValue01(RelicKey.eBigDimensionDoor);
		fHeroCreateCycle *= 1f + GC.GetRelicValue01(RelicKey.eSmallDimensionDoor);
		fHeroCreateCycle *= GC.GetCustomDifficultStat(CustomDifficultKey.eCrowds) > 0 ? (float)GC.GetCustomDifficultFactor2(CustomDifficultKey.eCrowds) : 1f;
		fHeroCreateCycle *= 1f - ((float)GC.GetCustomDifficultFactor2(CustomDifficultKey.eQuickly) > 0 ? (1f / (1f + (float)GC.GetCustomDifficultFactor2(CustomDifficultKey.eQuickly))) : 0f);

		bEnterWorldTreeSeed = false;
	}



	/// <summary>
	/// Fills dictGoddess with goddess type → value, drawing mostly from a copy of listRepeatGoddess
	/// and removing each pick from the copy. Each value is fBaseValue + fGrowValue × fPer. The
	/// method then writes the descriptions to txtGoddess and rebuilds the buff-replacement tables
	/// from GC.CheckGoddess.
	/// </summary>
	public void RefreshGoddess()
	{
		int nIndex = GC.nBossBattle;
		bool isInfi = isInfinityWave;
		int nInfiWave = GC.nInfinityWave;

		if (isInfi)
		{
			nIndex += GC.nInfinityDayIncBossBattle * nInfiWave;
		}

		BossBattleData pData = null;

		bool isBossHero = eBattleKind == TaskKey.eBossBattle;
		if (isBossHero)
		{
			pData = BData.GetBossBattleData(nIndex);
		}

		dictGoddess.Clear();
		// nIndex / 5 is integer division done before the float conversion: index 4 gives 0, 5
		// gives 1 and 14 gives 2.
		float fPer = nIndex > 0 ? (nIndex / 5) : 0; // 每5次boss戰女神進化


		List<GoddessData> pTempList = new List<GoddessData>();
		pTempList.AddRange(BData.listRepeatGoddess);


		if (eBattleKind == TaskKey.eBossBattle && GC.eDungeonUIType.Equals(UIActionType.eBattle))
		{
			GoddessData pTemp = null;
			if (GC.current.eBattleMode == BattleMode.eRush)
			{
				// Rush mode draws 3 + nIndex random goddesses and stops early if the pool runs
				// out.
				int nCount = 3 + nIndex;
				for (int i = 0; i < nCount; i++)
				{
					if (pTempList.Count == 0)
					{
						break;
					}

					pTemp = pTempList[GC.GetRandom(0, pTempList.Count)];
					dictGoddess.Add(pTemp.eType, pTemp.fBaseValue + pTemp.fGrowValue * fPer);
					pTempList.Remove(pTemp);
				}
			}
			else
			{
				// Outside rush mode the goddesses are fixed by the boss data. pData is set only
				// for boss battles, which this branch requires.
				List<GoddessType> pBossGoddess = pData.listGoddess;
				for (int i = 0; i < pBossGoddess.Count; i++)
				{
					pTemp = BData.GetGoddessData(pData.listGoddess[i]);
					dictGoddess.Add(pTemp.eType, pTemp.fBaseValue + pTemp.fGrowValue * fPer);
					pTempList.Remove(pTemp);
				}
			}
		}

		if (GC.CheckDifficult(DifficultKey.eMadPrince) && eBattleKind == TaskKey.eSpecialBattle && GC.eDungeonUIType.Equals(UIActionType.eBattle))
		{
			// The roll is seeded from the special-battle counter. A roll below 10 gives three
			// goddesses, below 50 gives two, and anything else gives one.
			GC.SetRandomSeed(RandomKey.eSpecialBattleGoddess, GC.nSpecialBattle);

			int nRoll = GC.GetRandom(0, 100);
			int nCount = 1;
			if (nRoll < 10)
			{
				nCount = 3;
			}
			else if (nRoll < 50)
			{
				nCount = 2;
			}

			for (int i = 0; i < nCount; i++)
			{
				if (pTempList.Count == 0)
				{
					break;
				}

				GoddessData pTemp = pTempList[GC.GetRandom(0, pTempList.Count)];
				dictGoddess.Add(pTemp.eType, pTemp.fBaseValue + pTemp.fGrowValue * fPer);
				pTempList.Remove(pTemp);
			}
		}

		// 大將多5%出現初始女神
		if (GC.CheckDifficult(DifficultKey.eGeneralKid) && eBattleKind == TaskKey.eGeneralBattle && GC.eDungeonUIType.Equals(UIActionType.eBattle) && pTempList.Count > 0)
		{
			// eGeneralKid adds one goddess on a roll below 5, after seeding from the
			// general-battle counter.
			GC.SetRandomSeed(RandomKey.eGeneralBattleGoddess, GC.nGeneralBattle);
			int nRoll = GC.GetRandom(0, 100);
			if (nRoll < 5)
			{
				GoddessData pTemp = pTempList[GC.GetRandom(0, pTempList.Count)];
				dictGoddess.Add(pTemp.eType, pTemp.fBaseValue + pTemp.fGrowValue * fPer);
				pTempList.Remove(pTemp);
			}
		}

		// 全戰鬥多一個初始女神(流霧女神)
		if (GC.CheckDifficult(DifficultKey.eFlowingMist) && GC.eDungeonUIType.Equals(UIActionType.eBattle) && pTempList.Count > 0)
		{
			// eFlowingMist adds one goddess in every battle, as long as the pool is not empty.
			GoddessData pTemp = pTempList[GC.GetRandom(0, pTempList.Count)];
			dictGoddess.Add(pTemp.eType, pTemp.fBaseValue + pTemp.fGrowValue * fPer);
			pTempList.Remove(pTemp);
		}

		// eBlessing adds one goddess per point of its factor, stopping if the pool empties.
		for (int i = 0; i < GC.GetCustomDifficultFactor1(CustomDifficultKey.eBlessing); i++)
		{
			if (pTempList.Count == 0)
			{
				break;
			}

			GoddessData pTemp = pTempList[GC.GetRandom(0, pTempList.Count)];
			dictGoddess.Add(pTemp.eType, pTemp.fBaseValue + pTemp.fGrowValue * fPer);
			pTempList.Remove(pTemp);
		}

		// Each description has every buff's strReplace token swapped for its localized name in
		// orange, and [V1] or [V1P] replaced by the value; "P0" formats it as a whole percent, so
		// 0.25 becomes 25%. i2 counts entries so that no newline follows the last one. The text
		// box is then resized to its preferred height plus 32 and hidden when there are no
		// goddesses.
		List<float> pValues = new List<float>(dictGoddess.Values);
		List<BuffData> pBuffData = new List<BuffData>(BData.dictBuff.Values);
		GoddessData pData2;
		string strDesc;
		int i2 = 0;
		foreach (var dic in dictGoddess)
		{
			pData2 = BData.GetGoddessData(dic.Key);
			strDesc = pData2.strDesc;
			for (int j = 0; j < pBuffData.Count; j++)
			{
				strDesc = strDesc.Replace(pBuffData[j].strReplace, "<color='orange'>" + BData.GetStrings(pBuffData[j].strName) + "</color>")
					.Replace("[V1]", dic.Value.ToString()).Replace("[V1P]", dic.Value.ToString("P0"));
			}
			txtGoddess.text += strDesc;

			if (i2 != pValues.Count - 1)
			{
				txtGoddess.text += "\n";
			}
			i2++;
		}
		txtGoddess.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, txtGoddess.preferredHeight + 32);
		txtGoddess.gameObject.SetActive(pValues.Count > 0);




		// 取代技能賦予
		dictReplaceHeroBuff.Clear();
		// Both tables are rebuilt on every call, with one pair of buff and replacement buff for
		// each active goddess. No key repeats within a table, so Add never meets a duplicate key
		// here.
		dictReplaceMonsterBuff.Clear();

		if (GC.CheckGoddess(GoddessType.eGoddessMonUndeadToCorrupt))
		{
			dictReplaceMonsterBuff.Add(BuffKey.eUndead, BuffKey.eCorrupt);
		}
		if (GC.CheckGoddess(GoddessType.eGoddessMonShieldToCorrupt))
		{
			dictReplaceMonsterBuff.Add(BuffKey.eShield, BuffKey.eCorrupt);
		}
		if (GC.CheckGoddess(GoddessType.eGoddessMonHasteToSlow))
		{
			dictReplaceMonsterBuff.Add(BuffKey.eHaste, BuffKey.eSlow);
		}
		if (GC.CheckGoddess(GoddessType.eGoddessMonFocusToWeak))
		{
			dictReplaceMonsterBuff.Add(BuffKey.eFocus, BuffKey.eWeak);
		}
		if (GC.CheckGoddess(GoddessType.eGoddessMonBlockToVulnerable))
		{
			dictReplaceMonsterBuff.Add(BuffKey.eBlock, BuffKey.eVulnerable);
		}
		if (GC.CheckGoddess(GoddessType.eGoddessMonArmorToShock))
		{
			dictReplaceMonsterBuff.Add(BuffKey.eArmor, BuffKey.eShock);
		}
		if (GC.CheckGoddess(GoddessType.eGoddessMonRegenToPoison))
		{
			dictReplaceMonsterBuff.Add(BuffKey.eRegen, BuffKey.ePoison);
		}
		if (GC.CheckGoddess(GoddessType.eGoddessMonEvadeToCorrupt))
		{
			dictReplaceMonsterBuff.Add(BuffKey.eEvade, BuffKey.eCorrupt);
		}
		if (GC.CheckGoddess(GoddessType.eGoddessMonImmuneToCurse))
		{
			dictReplaceMonsterBuff.Add(BuffKey.eImmune, BuffKey.eCurse);
		}
		if (GC.CheckGoddess(GoddessType.eGoddessMonThornsToCorpsebomb))
		{
			dictReplaceMonsterBuff.Add(BuffKey.eThorns, BuffKey.eCorpsebomb);
		}
		if (GC.CheckGoddess(GoddessType.eGoddessMonAbsorbToCorrupt))
		{
			dictReplaceMonsterBuff.Add(BuffKey.eAbsorb, BuffKey.eCorrupt);
		}
		if (GC.CheckGoddess(GoddessType.eGoddessMonMirrorToBetray))
		{
			dictReplaceMonsterBuff.Add(BuffKey.eMirror, BuffKey.eBetray);
		}
		if (GC.CheckGoddess(GoddessType.eGoddessMonHateToCorrupt))
		{
			dictReplaceMonsterBuff.Add(BuffKey.eHate, BuffKey.eCorrupt);
		}

		// These entries go into the hero table instead of the monster table.
		if (GC.CheckGoddess(GoddessType.eGoddessHeroBurnToRegen))
		{
			dictReplaceHeroBuff.Add(BuffKey.eBurn, BuffKey.eRegen);
		}
		if (GC.CheckGoddess(GoddessType.eGoddessHeroStunToHate))
		{
			dictReplaceHeroBuff.Add(BuffKey.eStun, BuffKey.eHate);
		}
		if (GC.CheckGoddess(GoddessType.eGoddessHeroPoisonToRegen))
		{
			dictReplaceHeroBuff.Add(BuffKey.ePoison, BuffKey.eRegen);
		}
		if (GC.CheckGoddess(GoddessType.eGoddessHeroShockToArmor))
		{
			dictReplaceHeroBuff.Add(BuffKey.eShock, BuffKey.eArmor);
		}
		if (GC.CheckGoddess(GoddessType.eGoddessHeroWeakToFocus))
		{
			dictReplaceHeroBuff.Add(BuffKey.eWeak, BuffKey.eFocus);
		}
		if (GC.CheckGoddess(GoddessType.eGoddessHeroConfuseToFocus))
		{
			dictReplaceHeroBuff.Add(BuffKey.eConfuse, BuffKey.eFocus);
		}
		if (GC.CheckGoddess(GoddessType.eGoddessHeroVulnerableToblock))
		{
			dictReplaceHeroBuff.Add(BuffKey.eVulnerable, BuffKey.eBlock);
		}
		if (GC.CheckGoddess(GoddessType.eGoddessHeroFearToImmune))
		{
			dictReplaceHeroBuff.Add(BuffKey.eFear, BuffKey.eImmune);
		}
		if (GC.CheckGoddess(GoddessType.eGoddessHeroCorpsebombToRegen))
		{
			dictReplaceHeroBuff.Add(BuffKey.eCorpsebomb, BuffKey.eRegen);
		}
		if (GC.CheckGoddess(GoddessType.eGoddessHeroCharmToHaste))
		{
			dictReplaceHeroBuff.Add(BuffKey.eCharm, BuffKey.eHaste);
		}
		if (GC.CheckGoddess(GoddessType.eGoddessHeroBlindToFocus))
		{
			dictReplaceHeroBuff.Add(BuffKey.eBlind, BuffKey.eFocus);
		}
		if (GC.CheckGoddess(GoddessType.eGoddessHeroCurseToImmune))
		{
			dictReplaceHeroBuff.Add(BuffKey.eCurse, BuffKey.eImmune);
		}
		if (GC.CheckGoddess(GoddessType.eGoddessHeroBetrayToHate))
		{
			dictReplaceHeroBuff.Add(BuffKey.eBetray, BuffKey.eHate);
		}
		if (GC.CheckGoddess(GoddessType.eGoddessHeroFrostbiteToHate))
		{
			dictReplaceHeroBuff.Add(BuffKey.eFrostbite, BuffKey.eHate);
		}
		if (GC.CheckGoddess(GoddessType.eGoddessHeroCorruptToHate))
		{
			dictReplaceHeroBuff.Add(BuffKey.eCorrupt, BuffKey.eHate);
		}
		// This goddess has no Hero or Mon prefix in its name, but its pair is added to the hero
		// table.
		if (GC.CheckGoddess(GoddessType.eGoddessStiffToSwift))
		{
			dictReplaceHeroBuff.Add(BuffKey.eStiff, BuffKey.eSwift);
		}
	}
}
