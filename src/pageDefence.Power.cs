/*
 * Resolves a power cast by the MWUnit during defence: it checks that the game is running and that
 * mana is enough, applies the chosen power's effects, then charges the cost and applies the cast's
 * after-effects. Each PowerKey case picks targets from shared unit lists such as listAllHero,
 * listAllMonster, listUnitMoving, listUnitBattleHero or listTrap. It hits them through
 * OnActivePowerToUnit, adds buffs directly, and reads or spends the MWUnit's own buff stacks such
 * as eSeed, eVamp and eRage. The field nHeroKillOnPower is zeroed before the effects and read
 * after them, so only what builds up in it during this cast feeds the vamp bonus at the end.
 * Relic, rebirth and goddess checks on GC add extras to the base effects.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Net.Mail;
using System.Linq;
using CC;

public partial class pageDefence : UIMgr
{
	#region Power
	/// <summary>
	/// Entry point for one power activation; unit is an optional target that the single-target
	/// powers replace with unitCloseMW when it is null. Any early return skips the whole common
	/// tail, so no mana is spent, no sound plays and no button is highlighted.
	/// </summary>
	public void OnActivePower(PowerKey eID = PowerKey.eNone, Unit unit = null)
	{
		// A timeScale of zero blocks any cast, so nothing is spent while time is stopped.
		if (Time.timeScale == 0f) return;
		if (eID == PowerKey.eNone) return;
		if (MWUnit == null) return;
		if (MWUnit.isDead) return;
		// Reset per cast so the kill count used for the eVamp bonus after the switch covers this
		// cast only.
		nHeroKillOnPower = 0;

		PowerData power = BData.GetPower(eID);
		// Scratch list of targets; cases that use it more than once clear it between passes.
		List<Unit> listSelect = new List<Unit>();
		// Set by the seed-based powers when this cast spends the whole eSeed stack instead of
		// adding to it.
		bool bConsume = false;

		// The same GetPowerCost value is subtracted at the end, so the check and the charge agree.
		// For example, a cost of 3 with fMana 2 shows the alert with false and returns from inside
		// this branch, before any effect or charge.
		if (GC.GetPowerCost(power.eID) > GC.fMana && AlertBox != null)
		{
			if (GC.option.bShowPowerDesc)
				AlertBox.InitAlert("<color='orange'>" + BData.GetStrings("UI0124") + " : " + power.strName + "</color>", GetPowerDesc(power.eID), false);
			return;
		}
		else
		{
			// Affordable casts show the same description, flagged true, when the option is on.
			if (GC.option.bShowPowerDesc && AlertBox != null)
				AlertBox.InitAlert("<color='orange'>" + BData.GetStrings("UI0124") + " : " + power.strName + "</color>", GetPowerDesc(power.eID), true);

			switch (power.eID)
			{			
			case PowerKey.eSpindrift:
				// The repeat count is fValue01 rounded, plus the rebirth bonus: 2.6 rounds to 3,
				// and a bonus of 2 makes 5 timed eSpindrift buffs at 2-second steps. The coroutine
				// handle is kept in crSpindrift.
				int nValue = Mathf.RoundToInt(power.fValue01);
				if (GC.CheckMWRebirth(MWRebirthKey.eMaryelleSpindriftRepeat))
					nValue += GC.GetMWRebirthValueToInt(MWRebirthKey.eMaryelleSpindriftRepeat);

					crSpindrift = StartCoroutine(AddBuffByTimer(PowerKey.eSpindrift, 2f, nValue));
				break;

			case PowerKey.eHarvest:
					// Harvest spends seeds only at 50 stacks or more; below that nAmount stays 0
					// and monsters get only the relic's eElastic.
					bConsume = MWUnit.GetBuffStack(BuffKey.eSeed) >= 50;
					int nCount = 0;
					int nWeak = 0;
					int nElastic = 0;
					double nAmount = bConsume ? MWUnit.GetBuffStack(BuffKey.eSeed) : 0d;

					if (GC.CheckMWRebirth(MWRebirthKey.eFloriaSeedOnMonDead))
						nWeak = GC.GetMWRebirthValueToInt(MWRebirthKey.eFloriaSeedOnMonDead);
					if (GC.CheckRelic(RelicKey.eHarvestAddElastic))
						nElastic = GC.GetRelicValue01ToInt(RelicKey.eHarvestAddElastic);
					
					// Each living hero counted here is worth one seed added to the MWUnit after
					// the loops.
					listSelect.AddRange(listAllHero);
					
					for (int i = 0; i < listSelect.Count; i++)
					{
						if (listSelect[i] == null) continue;
						if (listSelect[i].isDead) continue;
						nCount++;
						OnActivePowerToUnit(listSelect[i], eID, 0, false);

						if (nWeak > 0)
							listSelect[i].AddBuff(BuffKey.eWeak, (float)nWeak);
					} listSelect.Clear();

					listSelect.AddRange(listAllMonster);
					for (int i = 0; i < listSelect.Count; i++)
					{
						if (listSelect[i] == null) continue;
						if (listSelect[i].isDead) continue;

						// With 60 seeds consumed and nElastic 5, each monster gets 65 eElastic and
						// 60 eRebound. With no seeds consumed it gets only 5 eElastic and no
						// eRebound.
						if (nAmount > 0 || nElastic > 0)
							listSelect[i].AddBuff(BuffKey.eElastic, nAmount + nElastic);
						if (nAmount > 0) listSelect[i].AddBuff(BuffKey.eRebound, nAmount);

						if (nWeak > 0) listSelect[i].AddBuff(BuffKey.eFocus, (float)nWeak);
					}

					// The spent stack is removed before the new one is added, so with 4 living
					// heroes and 60 seeds the stack ends at 4 rather than 64.
					if (bConsume) MWUnit.RemoveBuffByType(BuffKey.eSeed);
					MWUnit.AddBuff(BuffKey.eSeed, (float)nCount);
					if (GC.option.bShowEffect) ParticleMgr.Play(power.strEffect, MWUnit.transform.position);
				break;

			case PowerKey.eCombust:
					listSelect.AddRange(listAllHero);

					for (int i = 0; i < listSelect.Count; i++)
					{
						if (listSelect[i] == null || listSelect[i].isDead) continue;
						OnActivePowerToUnit(listSelect[i], PowerKey.eCombust, 0, false);
					}
				break;

			case PowerKey.eDecay:
					// The base rage comes from fixed attack. nRage is reset for each monster so
					// the rebirth scaling never compounds. Scaling multiplies by one plus the
					// missing HP fraction: fHpRate 0.25 gives ×1.75.
					double nRageValue = power.fValueAtk * MWUnit.fFixAtk;
					double nRage = 0d;
					bool bRage = GC.CheckMWRebirth(MWRebirthKey.eRebeccaDecayIncDmg);

					for (int i = 0; i < listAllMonster.Count; i++)
					{
						if (listAllMonster[i] == null || listAllMonster[i].isDead) continue;

						nRage = nRageValue;
						if (bRage) nRage = nRage * (1f + (1f - listAllMonster[i].fHpRate));
						listAllMonster[i].AddBuff(BuffKey.eRage, nRage);
						OnActivePowerToUnit(listAllMonster[i], eID, 0, false);
					}
				break;

			case PowerKey.eEncourage:
					double nAddRage = power.fValueAtk * MWUnit.fFixAtk;
					// Regen is added only when this value is positive. Each monster gets its
					// missing HP times fRegen, so max 200, current 120 and 0.5 give 40.
					float fRegen = GC.GetMWRebirthValue(MWRebirthKey.eEmmaEncourageToMon);

					for (int i = 0; i < listAllMonster.Count; i++)
					{
						if (listAllMonster[i] == null) continue;
						if (listAllMonster[i].isDead) continue;

						listAllMonster[i].AddBuff(BuffKey.eRage, nAddRage);
						OnActivePowerToUnit(listAllMonster[i], eID, 0, false);

						if (fRegen > 0f)
							listAllMonster[i].AddBuff(BuffKey.eRegen, (listAllMonster[i].fFixMaxHP - listAllMonster[i].fCurrentHP) * fRegen);

						if (GC.option.bShowEffect) ParticleMgr.Play(power.strEffect, listAllMonster[i].transform.position);
					}

					if (GC.option.bShowEffect) ParticleMgr.Play(power.strEffect, MWUnit.transform.position);
				break;

			case PowerKey.eBloodflow:
					// Damage is the vamp stacks times fValue01 plus the power's base damage. For
					// example, 20 stacks × 0.5 = 10, plus 30, hits each hero for 40, and each
					// monster gains ceiling(10) = 10 rage.
					double nVampCount = MWUnit.GetBuffStack(BuffKey.eVamp);
					double nVamp = nVampCount * power.fValue01;
					double nDmg = nVamp + GC.GetPowerDmg(eID, MWUnit.fFixAtk);

					listSelect.AddRange(listAllHero);

					for (int i = 0; i < listSelect.Count; i++)
					{
						if (listSelect[i] == null || listSelect[i].isDead) continue;
						OnActivePowerToUnit(listSelect[i], PowerKey.eBloodflow, nDmg, false);
					}
					
					// Read once before the loop; the stack amount is fetched even if the relic is
					// absent, but it is used only when bBloodlust is true.
					bool bBloodlust = GC.CheckRelic(RelicKey.eBloodflowAddBloodlust);
					int nBloodlust = GC.GetRelicValue01ToInt(RelicKey.eBloodflowAddBloodlust);

					for (int i = 0; i < listAllMonster.Count; i++)
					{
						if (listAllMonster[i] == null || listAllMonster[i].isDead) continue;
						listAllMonster[i].AddBuff(BuffKey.eRage, System.Math.Ceiling(nVamp));

						if (bBloodlust)
							listAllMonster[i].AddBuff(BuffKey.eBloodlust, nBloodlust);

						if (GC.option.bShowEffect)
							ParticleMgr.Play("BloodMoon", listAllMonster[i].transform.position, Vector3.one);
					}

					// The vamp stack is cleared unless the rebirth is owned and the roll falls
					// below its value. A value of 0.3 keeps the stack on roughly 30% of casts.
					if (!GC.CheckMWRebirth(MWRebirthKey.eElizabethBloodflowNoCost) || 
						UnityEngine.Random.Range(0f,1f) >= GC.GetMWRebirthValue(MWRebirthKey.eElizabethBloodflowNoCost))
						MWUnit.RemoveBuffByType(BuffKey.eVamp);
				break;

			case PowerKey.eObey:
					listSelect.AddRange(listAllHero);

					for (int i = 0; i < listSelect.Count; i++)
					{
						if (listSelect[i] == null || listSelect[i].isDead) continue;
						OnActivePowerToUnit(listSelect[i], PowerKey.eObey, 0, false);
					}
				break;

			case PowerKey.ePurify:
					// At 10 or more seeds the whole stack becomes eHate and eRebound on every
					// monster and is then removed. Below 10 the cast adds fValue01 seeds instead.
					bConsume = MWUnit.GetBuffStack(BuffKey.eSeed) >= 10;
					double nSeed = bConsume ? MWUnit.GetBuffStack(BuffKey.eSeed) : 0d;

					for (int i = 0; i < listAllMonster.Count; i++)
					{
						OnActivePowerToUnit(listAllMonster[i], eID, 0, false);
						if (nSeed > 0d)
						{
							listAllMonster[i].AddBuff(BuffKey.eHate, nSeed);
							listAllMonster[i].AddBuff(BuffKey.eRebound, nSeed);
						}
					}

					if (bConsume) MWUnit.RemoveBuffByType(BuffKey.eSeed); else MWUnit.AddBuff(BuffKey.eSeed, power.fValue01);
				break;

			case PowerKey.eNature:
					double nRegen = power.fValueAtk * MWUnit.fFixAtk;
					// Nature spends the seed stack from 6 stacks upward; nSeed reuses the variable
					// declared in the ePurify case.
					bConsume = MWUnit.GetBuffStack(BuffKey.eSeed) >= 6;

					// The extra rage is a fraction of the regen amount, and it stays 0 without the
					// rebirth, which leaves eRage out.
					double nRage2 = 0f;
					if (GC.CheckMWRebirth(MWRebirthKey.eFlorialPurifySeed))
						nRage2 = nRegen * GC.GetMWRebirthValue(MWRebirthKey.eFlorialPurifySeed);

					nSeed = bConsume ? MWUnit.GetBuffStack(BuffKey.eSeed) : 0d;

					for (int i = 0; i < listAllMonster.Count; i++)
					{
						if (listAllMonster[i] != null && !listAllMonster[i].isDead)
						{
							listAllMonster[i].AddBuff(BuffKey.eRegen, nRegen);
							if (nRage2 > 0d)
								listAllMonster[i].AddBuff(BuffKey.eRage, nRage2);

							if (GC.nNatureAddForceofNature > 0)
								listAllMonster[i].AddBuff(BuffKey.eForceofnature, GC.nNatureAddForceofNature);

							if (nSeed > 0d)
							{
								listAllMonster[i].AddBuff(BuffKey.eAbsorb, nSeed);
								listAllMonster[i].AddBuff(BuffKey.eRebound, nSeed);
							}
						}

						// This call sits outside the living check, so it runs for every entry of
						// listAllMonster.
						OnActivePowerToUnit(listAllMonster[i], eID, 0, false);
					}

					// The (int) cast truncates fValue01, so 2.9 adds 2 seeds.
					if (bConsume) MWUnit.RemoveBuffByType(BuffKey.eSeed); else MWUnit.AddBuff(BuffKey.eSeed, (int)power.fValue01);
				break;

			case PowerKey.eDrain:
					// Single-target powers fall back to the unit nearest the MWUnit. If that unit
					// is missing or dead, the cast ends before any cost is paid.
					if (unit == null) unit = unitCloseMW;
					if (unit == null) return;
					if (unit.isDead) return;

					double nDrain = GC.GetPowerDmg(eID, MWUnit.fFixAtk);

					bConsume = MWUnit.GetBuffStack(BuffKey.eSeed) >= 10;

					// With 10 or more seeds Drain hits every hero, multiplied by one plus seeds ×
					// fValue02: 12 seeds at 0.05 gives ×1.6. Otherwise it hits only the chosen
					// target.
					if (bConsume)
					{
						listSelect.AddRange(listAllHero);
						nDrain *= (1f + (MWUnit.GetBuffStack(BuffKey.eSeed) * power.fValue02));
					}
					else
						listSelect.Add(unit);

					for (int i = 0; i < listSelect.Count; i++)
						OnActivePowerToUnit(listSelect[i], eID, nDrain, false);

					if (!bConsume)
						MWUnit.AddBuff(BuffKey.eSeed, (int)power.fValue01);
					else
						MWUnit.RemoveBuffByType(BuffKey.eSeed);
				
					// isDead is checked after the damage, so killing the chosen target grants
					// rebirth seeds on top of the stack just reset or grown.
					if (GC.CheckMWRebirth(MWRebirthKey.eFlorialDrainSeed) && unit.isDead)
						MWUnit.AddBuff(BuffKey.eSeed, GC.GetMWRebirthValueToInt(MWRebirthKey.eFlorialDrainSeed));
				break;

			case PowerKey.eLivingbomb:
					// Burning heroes are collected first, so deaths and burn removals during the
					// blasts don't change which heroes detonate.
					List<Unit> listBurn = new List<Unit>();
					for (int i = 0; i < listAllHero.Count; i++)
					{
						if (listAllHero[i] == null || listAllHero[i].isDead) continue;
						if (listAllHero[i].CheckBuff(BuffKey.eBurn))
							listBurn.Add(listAllHero[i]);
					}					

					int nKilled = 0;
					for (int i = 0; i < listBurn.Count; i++)
					{
						if (listBurn[i].nowArea == null) continue;

						// Each detonation deals that hero's burn stacks × fValue01 to the units
						// GetUnitInArea returns for its area. A unit is counted as killed when it
						// is dead right after its own hit.
						double nBurnDmg = listBurn[i].GetBuffStack(BuffKey.eBurn) * power.fValue01;
						listSelect.Clear();
						listSelect.AddRange(GetUnitInArea(listBurn[i].nowArea.uAreaUID, true));
						for (int j = 0; j < listSelect.Count; j++)
						{
							if (listSelect[j] == null || listSelect[j].isDead) continue;
							OnActivePowerToUnit(listSelect[j], power.eID, nBurnDmg, false);
							if (listSelect[j].isDead)
								nKilled++;
						}

						listBurn[i].RemoveBuffByType(BuffKey.eBurn);
					}

					if (GC.CheckMWRebirth(MWRebirthKey.eTaniaHasteFocus) && nKilled > 0)
					{
						// The bonus scales with kills: 2 per kill × 3 kills gives 6 eSwift to each
						// living monster.
						double nAdd = GC.GetMWRebirthValueToInt(MWRebirthKey.eTaniaHasteFocus) * nKilled;

						for (int i = 0; i < listAllMonster.Count; i++)
						{
							if (listAllMonster[i] == null || listAllMonster[i].isDead) continue;
							listAllMonster[i].AddBuff(BuffKey.eSwift, nAdd);
						}
					}
				break;

			case PowerKey.eCrushingwave:
					// Living heroes take the power, and any with eSlow also gain eDaze of
					// fValue01.
					for (int i = 0; i < listAllHero.Count; i++)
					{
						if (listAllHero[i] != null && !listAllHero[i].isDead)
						{
							OnActivePowerToUnit(listAllHero[i], eID, 0, false);
							if (listAllHero[i].CheckBuff(BuffKey.eSlow))
								listAllHero[i].AddBuff(BuffKey.eDaze, power.fValue01);

							if (GC.CheckMWRebirth(MWRebirthKey.eMaryelleCrushingWaveMWLV))
								listAllHero[i].AddBuff(BuffKey.eVulnerable, GC.GetMWRebirthValueToInt(MWRebirthKey.eMaryelleCrushingWaveMWLV));
						}
					}

					// Moving units are stiffened for fValue02 seconds, and slowed ones take daze
					// from the first arrBuffValue entry instead of fValue01.
					listSelect.AddRange(listUnitMoving);
					for (int i = 0; i < listSelect.Count; i++)
					{
						if (listSelect[i] != null && !listSelect[i].isDead)
						{
							listSelect[i].SetStiffTime(power.fValue02, false);
							if (listSelect[i].CheckBuff(BuffKey.eSlow))
								listSelect[i].AddBuff(BuffKey.eDaze, power.arrBuffValue[0]);

							if (GC.CheckMWRebirth(MWRebirthKey.eMaryelleCrushingWaveMWLV))
								listSelect[i].AddBuff(BuffKey.eVulnerable, GC.GetMWRebirthValueToInt(MWRebirthKey.eMaryelleCrushingWaveMWLV));
						}
					}
				break;

			case PowerKey.eTidalwave:
					// Monsters get truncated fValue01 eEvade and eHaste. The heal applies only to
					// damaged monsters: max 100, current 60 and 0.5 heal 20.
					for (int i = 0; i < listAllMonster.Count; i++)
					{
						if (listAllMonster[i] != null && !listAllMonster[i].isDead)
						{
							listAllMonster[i].AddBuff(BuffKey.eEvade, (int)power.fValue01);
							listAllMonster[i].AddBuff(BuffKey.eHaste, (int)power.fValue01);
							if (GC.nTidalwaveGiveImmune > 0)
								listAllMonster[i].AddBuff(BuffKey.eImmune, GC.nTidalwaveGiveImmune);
							if (GC.fTidalwaveHealLostHP > 0f && listAllMonster[i].fFixMaxHP > listAllMonster[i].fCurrentHP)
								OnUnitHeal(listAllMonster[i], (listAllMonster[i].fFixMaxHP - listAllMonster[i].fCurrentHP) * GC.fTidalwaveHealLostHP);
						}
					}

					listSelect.AddRange(listAllHero);
					for (int i = 0; i < listSelect.Count; i++)
					{
						if (listSelect[i] != null && !listSelect[i].isDead)
						{
							OnActivePowerToUnit(listSelect[i], power.eID, 0, false);
						}
					}
				break;

			case PowerKey.eFrostbolt:
					if (unit == null) unit = unitCloseMW;
					if (unit == null) return;
					if (unit.isDead) return;

					// With the rebirth and a frostbitten target, every unit GetUnitInArea returns
					// for the target's area is hit. Otherwise only the target is hit.
					if (unit.nowArea != null && GC.CheckMWRebirth(MWRebirthKey.eMaryelleFrostboltStun) && unit.CheckBuff(BuffKey.eFrostbite))
					{
						listSelect.AddRange(GetUnitInArea(unit.nowArea.uAreaUID, true));
						for (int i = 0; i < listSelect.Count; i++)
							OnActivePowerToUnit(listSelect[i], eID, 0, false);
					}
					else
						OnActivePowerToUnit(unit, power.eID, 0, false);
				break;

			case PowerKey.eBurning:
					for (int i = 0; i < listAllMonster.Count; i++)
					{
						if (listAllMonster[i] != null && !listAllMonster[i].isDead)
						{
							OnActivePowerToUnit(listAllMonster[i], power.eID, 0, false);
						}
					}
				break;
			case PowerKey.eIgnite:
					if (unit == null) unit = unitCloseMW;
					if (unit == null) return;
					if (unit.isDead) return;
					OnActivePowerToUnit(unit, power.eID, 0, false);
				break;
			case PowerKey.eLifedeath:
					// Math.Round uses banker's rounding, so attack 47 × 0.5 = 23.5 gives 24
					// corpsebomb on each living hero.
					double nCorpsebomb = System.Math.Round(MWUnit.fFixAtk * power.fValueAtk);
					for (int i = 0; i < listAllHero.Count; i++)
					{
						if (listAllHero[i] != null && !listAllHero[i].isDead)
						{
							listAllHero[i].AddBuff(BuffKey.eCorpsebomb, nCorpsebomb);
						}
					}
					for (int i = 0; i < listAllMonster.Count; i++)
					{
						if (listAllMonster[i] != null && !listAllMonster[i].isDead)
						{
							listAllMonster[i].AddBuff(BuffKey.eUndead, power.arrBuffValue[0]);
						}
					}
				break;
			case PowerKey.eScream:
					listSelect.AddRange(listAllHero);
					for (int i = 0; i < listSelect.Count; i++)
					{
						if (listSelect[i] != null && !listSelect[i].isDead)
						{
							OnActivePowerToUnit(listSelect[i], power.eID, 0, false);
						}
					}
				break;

			case PowerKey.eDarkbolt:
					if (unit == null) unit = unitCloseMW;
					if (unit == null) return;
					if (unit.isDead) return;

					OnActivePowerToUnit(unit, power.eID, 0, false);

				break;

			case PowerKey.eRagebomb:
						listSelect.AddRange(listAllHero);

						// Damage is rage stacks × fValue01; the rage stack is read here but not
						// removed.
						double nRageBomb = MWUnit.GetBuffStack(BuffKey.eRage) * power.fValue01;

						for (int i = 0; i < listSelect.Count; i++)
						{
							if (listSelect[i] != null && !listSelect[i].isDead)
							{
								OnActivePowerToUnit(listSelect[i], power.eID, nRageBomb, false);
							}
						}

						// The armor gain uses the same rage count times the rebirth value.
						if (GC.CheckMWRebirth(MWRebirthKey.eEmmaRagebombArmor))
						{
							double nArmor = MWUnit.GetBuffStack(BuffKey.eRage) * GC.GetMWRebirthValue(MWRebirthKey.eEmmaRagebombArmor);
							MWUnit.AddBuff(BuffKey.eArmor, nArmor);
						}

						if (GC.CheckRelic(RelicKey.eRagebombRemainRage))
							for (int i = 0; i < listAllMonster.Count; i++)
								listAllMonster[i].AddBuff(BuffKey.eUnforgiving, GC.GetRelicValue01ToInt(RelicKey.eRagebombRemainRage));

				break;

			case PowerKey.eShout:
					// Shout hits the battle monster list, and the rebirth adds eStiff to every
					// living unit in the battle hero list.
					listSelect.AddRange(listUnitBattleMonster);

					for (int i = 0; i < listSelect.Count; i++)
					{
						if (listSelect[i] != null && !listSelect[i].isDead)
						{
							OnActivePowerToUnit(listSelect[i], power.eID, 0, false);
						}
					}

					if (GC.CheckMWRebirth(MWRebirthKey.eEmmaSplitDmg2))
					{
						int nStiff = GC.GetMWRebirthValueToInt(MWRebirthKey.eEmmaSplitDmg2);
						listSelect.Clear();
						listSelect.AddRange(listUnitBattleHero);
						for (int i = 0; i < listSelect.Count; i++)
						{
							if (listSelect[i] != null && !listSelect[i].isDead)
								listSelect[i].AddBuff(BuffKey.eStiff, nStiff);
						}
					}
				break;

			case PowerKey.eSplit:
						if (unit == null) unit = unitCloseMW;
						if (unit == null) return;
						if (unit.isDead) return;
						OnActivePowerToUnit(unit, power.eID, 0, false);


						// Rage
						double nSplitRage = MWUnit.fFixAtk * power.fValueAtk;

						if (GC.CheckRelic(RelicKey.eSplitAddRage))
							nSplitRage *= (1f + GC.GetRelicValue01(RelicKey.eSplitAddRage));

						if (GC.CheckRelic(RelicKey.eSplitVulAddRage) && unit.CheckBuff(BuffKey.eVulnerable))
							nSplitRage *= (1f + GC.GetRelicValue01(RelicKey.eSplitVulAddRage));

						MWUnit.AddBuff(BuffKey.eRage, System.Math.Round(nSplitRage));

						// The GetRandom result is used directly as an index into listAllMonster.
						if (GC.CheckMWRebirth(MWRebirthKey.eEmmaSplitRage) && listAllMonster.Count > 0)
							listAllMonster[GC.GetRandom(0, listAllMonster.Count)].AddBuff(BuffKey.eRage, System.Math.Round(nSplitRage));
				break;

			case PowerKey.eBite:
					if (unit == null) unit = unitCloseMW;
					if (unit == null) return;
					if (unit.isDead) return;
					OnActivePowerToUnit(unit, power.eID, 0, false);

					if (GC.CheckMWRebirth(MWRebirthKey.eElizabethBiteWeak))
						unit.AddBuff(BuffKey.eVulnerable, GC.GetMWRebirthValueToInt(MWRebirthKey.eElizabethBiteWeak));

					// The vamp gain is rounded attack × fValueAtk, with the eBiteNoHeal relic
					// value added to it.
					MWUnit.AddBuff(BuffKey.eVamp, System.Math.Round(power.fValueAtk * MWUnit.fFixAtk) + GC.GetRelicValue01ToInt(RelicKey.eBiteNoHeal));

					// A negative SetDamage with the eHeal source heals the MWUnit by CalcTakeHeal
					// of its whole vamp stack.
					if (GC.CheckRelic(RelicKey.eBiteVampAffect) && MWUnit.GetBuffStack(BuffKey.eVamp) > 0)
						MWUnit.SetDamage(-MWUnit.CalcTakeHeal(MWUnit.GetBuffStack(BuffKey.eVamp)), false, DamageSource.eHeal);

					// Checked after the hit, so the attack bonus needs the bite to have killed its
					// target.
					if (unit != null && unit.isDead && GC.CheckRelic(RelicKey.eBiteKillBonus))
						MWUnit.AddBuff(BuffKey.eAttack, GC.GetRelicValue01ToInt(RelicKey.eBiteKillBonus));
				break;
			case PowerKey.eWhip:
					if (unit == null) unit = unitCloseMW;
					if (unit == null) return;
					if (unit.isDead) return;
					OnActivePowerToUnit(unit, power.eID, 0, false);

					// The eHate gain needs the relic and a target that carries eObey.
					if (GC.CheckRelic(RelicKey.eWhipKillReturnMana) && unit.CheckBuff(BuffKey.eObey))
						MWUnit.AddBuff(BuffKey.eHate, GC.GetRelicValue01ToInt(RelicKey.eWhipKillReturnMana));

					// The rebirth hits up to two more distinct random heroes besides the first
					// target. Each pick is removed, so no hero repeats, and a dead pick still uses
					// one of the two tries; unit ends up as the last pick.
					if (GC.CheckMWRebirth(MWRebirthKey.eLilithWhipTwo))
					{
						listSelect.AddRange(listAllHero);
						listSelect.Remove(unit);

						if (listSelect.Count > 0)
						{
							for (int i = 0; i < 2; i++)
							{
								if (listSelect.Count < 1) break;
								unit = listSelect[GC.GetRandom(0, listSelect.Count)];
								if (!unit.isDead)
									OnActivePowerToUnit(unit, power.eID, 0, false);
								listSelect.Remove(unit);
							}
						}
					}

					// unit is reused to hold one random monster that gains rounded rebirth haste.
					if (GC.CheckMWRebirth(MWRebirthKey.eLilithWhipHaste) && listAllMonster.Count > 0)
					{
						unit = listAllMonster[GC.GetRandom(0, listAllMonster.Count)];
						unit.AddBuff(BuffKey.eHaste, Mathf.RoundToInt(GC.GetMWRebirthValue(MWRebirthKey.eLilithWhipHaste)));
					}
				break;

			case PowerKey.eCharm:
					// Charm targets the battle hero list, and the relic adds one eCorrupt to each
					// target.
					listSelect.AddRange(listUnitBattleHero);
					bool bCostReduce = GC.CheckRelic(RelicKey.eObeyCostReduce);
					for (int i = 0; i < listSelect.Count; i++)
					{
						OnActivePowerToUnit(listSelect[i], eID, 0, false);
						if (bCostReduce)
							listSelect[i].AddBuff(BuffKey.eCorrupt, 1f);
					}					
				break;
			case PowerKey.eBatswarm:
					listSelect.AddRange(listAllMonster);
					for (int i = 0; i < listSelect.Count; i++)
					{
						OnActivePowerToUnit(listSelect[i], power.eID, 0, false);
					}
				break;
			// Monsters gain fValue01 eMirror and rage equal to missing HP times fValue02.
			case PowerKey.eLove:
						listSelect.AddRange(listAllHero);
						for (int i = 0; i < listSelect.Count; i++)
						{
							OnActivePowerToUnit(listSelect[i], power.eID, 0, false);
						}

						for (int i = 0; i < listAllMonster.Count; i++)
						{
							if (listAllMonster[i] == null) continue;
							if (listAllMonster[i].isDead) continue;
							listAllMonster[i].AddBuff(BuffKey.eMirror, power.fValue01);
							listAllMonster[i].AddBuff(BuffKey.eRage, (listAllMonster[i].fFixMaxHP - listAllMonster[i].fCurrentHP) * power.fValue02);
						}
				break;

			case PowerKey.eBloodlord:
					// nMana starts at 1 and adds each non-MW monster's vamp stack. That monster
					// heals by its stack and loses it, so stacks of 5 and 8 give the MWUnit 14
					// vamp, rage and armor.
					double nMana = 1d;
					double nHeal = 0;

					for (int i = 0; i < listAllMonster.Count; i++)
					{
						if (listAllMonster[i].isMW) continue;
						if (!listAllMonster[i].CheckBuff(BuffKey.eVamp)) continue;
						nHeal = listAllMonster[i].GetBuffStack(BuffKey.eVamp);
						OnUnitHeal(listAllMonster[i], nHeal);
						listAllMonster[i].RemoveBuffByType(BuffKey.eVamp);
						OnActivePowerToUnit(listAllMonster[i], eID, 0, false);

						nMana += nHeal;
					}

					if (GC.CheckRelic(RelicKey.eBloodMoonCostReduce))
						OnUnitHeal(MWUnit, nMana);

					MWUnit.AddBuff(BuffKey.eVamp, nMana);
					MWUnit.AddBuff(BuffKey.eRage, nMana);
					MWUnit.AddBuff(BuffKey.eArmor, nMana);
				break;

			case PowerKey.eThunderbolt:
					// Thunderbolt always aims at unitCloseMW and ignores any passed target; with
					// the rebirth it hits every unit in that target's area.
					unit = unitCloseMW;
					if (unit == null) return;
					if (unit.isDead) return;
					if (unit.nowArea != null && GC.CheckMWRebirth(MWRebirthKey.eIreaShockToNearOnDead))
					{
						listSelect.AddRange(GetUnitInArea(unit.nowArea.uAreaUID, true));
						for (int i = 0; i < listSelect.Count; i++)
							OnActivePowerToUnit(listSelect[i], eID, 0, false);
					}
					else
						OnActivePowerToUnit(unit, power.eID, 0, false);
				break;

			case PowerKey.eBlindingFlash:
					listSelect.AddRange(listAllHero);
					for (int i = 0; i < listSelect.Count; i++)
					{
						OnActivePowerToUnit(listSelect[i], power.eID, 0, false);
					}
				break;

			case PowerKey.eElectricCharge:
					listSelect.AddRange(listAllHero);
					// Shock is ceiling(attack × fValueAtk), so 10.2 becomes 11. With the rebirth a
					// slowed hero takes 22 and loses one eSlow before the power hits.
					double nShock = System.Math.Ceiling(MWUnit.fFixAtk * power.fValueAtk);

					bool bStun = GC.CheckMWRebirth(MWRebirthKey.eIreaBlindingFlashAddShock);

					for (int i = 0; i < listSelect.Count; i++)
					{
						listSelect[i].AddBuff(BuffKey.eShock, bStun && listSelect[i].CheckBuff(BuffKey.eSlow) ? nShock * 2 : nShock);

						if (bStun) listSelect[i].ReduceBuff(BuffKey.eSlow, 1, true);
						OnActivePowerToUnit(listSelect[i], power.eID, 0, false);
					}
				break;
			case PowerKey.eThunderBranding:
					listSelect.AddRange(listAllHero);
					for (int i = 0; i < listSelect.Count; i++)
					{
						OnActivePowerToUnit(listSelect[i], power.eID, 0, false);
					}
				break;
			case PowerKey.eVenomFang:
					unit = unitCloseMW;
					if (unit == null) return;
					if (unit.isDead) return;
					// Holds every unit this cast struck so deaths can be checked afterward for the
					// hate and mana rewards.
					List<Unit> listkilled = new List<Unit>();
					
					OnActivePowerToUnit(unit, power.eID, 0, false);
					listkilled.Add(unit);

					// The rebirth adds one random living hero other than the first target.
					if (GC.CheckMWRebirth(MWRebirthKey.eViperVenomFangAddTarget))
					{
						listSelect.AddRange(listAllHero);
						listSelect.Remove(unit);

						if (listSelect.Count > 0)
						{
							unit = listSelect[GC.GetRandom(0, listSelect.Count)];
							if (!unit.isDead)
							{
								OnActivePowerToUnit(unit, power.eID, 0, false);

								listSelect.Remove(unit);
								listkilled.Add(unit);
							}
						}
					}

					if (GC.CheckMWRebirth(MWRebirthKey.eViperGainHateOnVenomKill) || GC.CheckRelic(RelicKey.ePoisonSting))
					{
						float nChance = GC.GetRelicValue01(RelicKey.ePoisonSting);
						float nHate = GC.GetMWRebirthValueToInt(MWRebirthKey.eViperGainHateOnVenomKill);
						for (int i = 0; i < listkilled.Count; i++)
						{
							if (listkilled[i].isDead)
							{
								if (GC.CheckMWRebirth(MWRebirthKey.eViperGainHateOnVenomKill))
									MWUnit.AddBuff(BuffKey.eHate, nHate);
								// Each dead unit in the list gets its own roll; a roll below
								// nChance adds one mana directly to GC.fMana.
								if (GC.GetRandom(0f,1f) < nChance)
									GC.fMana++;
							}
						}
					}
				break;

			case PowerKey.eInfect:
					// Infect deals poison stacks × fValue01 to each poisoned hero but leaves the
					// poison in place.
					for (int i = 0; i < listAllHero.Count; i++)
					{
						if (listAllHero[i] == null || listAllHero[i].isDead) continue;
						if (listAllHero[i].CheckBuff(BuffKey.ePoison))
							OnActivePowerToUnit(listAllHero[i], power.eID, listAllHero[i].GetBuffStack(BuffKey.ePoison) * power.fValue01, false);
					}
				break;
			case PowerKey.eSnakeTrap:
					// A unit next to several traps appears several times in listSelect;
					// listchecked makes sure each is hit once.
					List<Unit> listchecked = new List<Unit>();

					for (int i = 0; i < listTrap.Count; i++)
					{
						listSelect.AddRange(GetAdjacentUnit(listTrap[i].scArea.uAreaUID, true));
					}

					for (int i = 0; i < listSelect.Count; i++)
					{
						if (listchecked.Contains(listSelect[i])) continue;
						OnActivePowerToUnit(listSelect[i], power.eID, 0, false);
						listchecked.Add(listSelect[i]);
					}
				break;
			case PowerKey.eGaze:
					// Fresh lists are assigned here; listchecked is reused as per-hero scratch for
					// the adjacent units.
					listSelect = new List<Unit>();
					listchecked = new List<Unit>();
					for (int i = 0; i < listAllHero.Count; i++)
					{
						if (listAllHero[i] == null || listAllHero[i].isDead) continue;
						if (listAllHero[i].CheckBuff(BuffKey.ePoison))
							listSelect.Add(listAllHero[i]);
					}
					
					for (int i = 0; i < listSelect.Count; i++)
					{
						if (listSelect[i] == null) continue;

						// The damage is taken from the poison stack before that stack is removed
						// below, so it hits with the full count.
						double nGazeDmg = listSelect[i].GetBuffStack(BuffKey.ePoison) * power.fValue01;
						if (listSelect[i].nowArea == null) continue;
						listchecked.Clear();
						listchecked.AddRange(GetAdjacentUnit(listSelect[i].nowArea.uAreaUID, true));
						for (int j = 0; j < listchecked.Count; j++)
						{
							OnActivePowerToUnit(listchecked[j], power.eID, nGazeDmg, false);
						}

						listSelect[i].RemoveBuffByType(BuffKey.ePoison);
					}
				break;
			}
		}
		
		// Every case that did not return reaches this shared tail.
		if (!string.IsNullOrEmpty(power.strSound)) UIMgr.PlaySoundOneShot(power.strSound, 0.15f);


		MWUnit.SetAttackMotion(true);

		// The cost is read again and subtracted only now, after all effects have resolved.
		int nCost = GC.GetPowerCost(power.eID);
		GC.fMana -= nCost;

		if (GC.bMWGainHatePerManaConsume)
			MWUnit.AddBuff(BuffKey.eHate, nCost);

		if (GC.nGainVampOnUsePower > 0)
			MWUnit.AddBuff(BuffKey.eVamp, GC.nGainVampOnUsePower);

		// The vamp bonus scales with the kills counted during this cast: 3 per kill × 2 kills adds
		// 6 eVamp to every monster.
		if (nHeroKillOnPower > 0 && GC.nVampOnPowerKill > 0)
		{
			double nCalc = GC.nVampOnPowerKill * nHeroKillOnPower;

			for (int i = 0; i < listAllMonster.Count; i++)
				listAllMonster[i].AddBuff(BuffKey.eVamp, nCalc);
		}

		// The HP cost is current HP × goddess value × mana cost: 200 × 0.02 × 3 = 12.
		if (GC.CheckGoddess(GoddessType.eGoddessPowerCostHP))
			MWUnit.SetDamage(MWUnit.fCurrentHP * GC.GetGoddessValue01(GoddessType.eGoddessPowerCostHP) * nCost, false, DamageSource.eEtc);

		// Applies only while the MWUnit is alive and never deals less than 1: 30 HP × 0.01 gives
		// 1.
		if(MWUnit.fCurrentHP > 0d && GC.fMWTakeDmgOnPower > 0)
			MWUnit.SetDamage(System.Math.Max(1, MWUnit.fCurrentHP * GC.fMWTakeDmgOnPower), true, DamageSource.eEtc);

		// Only the first button matching this power is highlighted.
		for (int i = 0; i < listPower.Count; i++)
			if (listPower[i].eID == eID)
			{
				listPower[i].SetHighlight(true);
				break;
			}
	}
	#endregion
}
