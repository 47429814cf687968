/*
 * Rebuilds a large set of static combat, economy and dungeon modifiers on GC from the player's
 * current relics, goddess choices, world options, custom difficulty factors, MW rebirth and beyond
 * traits, read books, hero upgrade counts, blueprint rooms, battle areas and owned monsters. It
 * reads everything through GC and BData getters and writes only fields and caches; it returns
 * nothing. Most fields start from a constant or a fresh getter value, and accumulating fields are
 * zeroed first. That lets repeated calls land on the same result instead of stacking. Order
 * matters in places: a field given a base value early is added to or multiplied later by the
 * blueprint, battle-area or monster loops, and several formulas read fields assigned further up.
 * It also rebuilds dictPlayerHeroUpgradeByCmd, arrRoomCount and dictRoomSoul, calls
 * RefreshAbsentRoom and may refresh the defence page minimap.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class GC : MonoBehaviour
{
	/// <summary>
	/// Called with no arguments. The results are written straight into GC's static fields, so any
	/// reader of those fields sees the new values once this returns. Readers see a mix of old and
	/// new values only while it is still running.
	/// </summary>
	public static void RefreshGlobalBonus()
	{
		// Goddess values are read as fractions and turned into multipliers by taking 1 minus the
		// value. A goddess value of 0.2 gives a charging multiplier of 0.8.
		fChargindSpdBonus = (1f - GC.GetGoddessValue01(CC.GoddessType.eGoddessFacilityChargingSpeed));
		fChargindAmountBonus = (1f - GC.GetGoddessValue01(CC.GoddessType.eGoddessFacilityChargingAmount));
		// Custom difficulty factors come back as double and are cast to float. Bad luck lowers the
		// monster buff multiplier and raises the monster debuff multiplier; lucky does the reverse
		// for heroes. A factor1 of 0.25 gives fBonusBuffMonster = 0.75.
		fBonusBuffMonster = (1f - (float)GC.GetCustomDifficultFactor1(CC.CustomDifficultKey.eBadLuck));
		fBonusDeBuffMonster = (1f + (float)GC.GetCustomDifficultFactor2(CC.CustomDifficultKey.eBadLuck));
		fBonusBuffHero = (1f + (float)GC.GetCustomDifficultFactor1(CC.CustomDifficultKey.eLucky));
		fBonusDebuffHero = (1f - (float)GC.GetCustomDifficultFactor2(CC.CustomDifficultKey.eLucky));
		nMonsterSkillCoolDownInc = 0;
		// The increment is 1 plus the wise factor truncated toward zero by the int cast, so a
		// factor of 2.7 gives 3.
		nMonsterSkillCoolDownInc = 1 + (int)GC.GetCustomDifficultFactor1(CC.CustomDifficultKey.eWise);
		fActiveSkillChanceBonusHero = 0f;
		fActiveSkillChanceBonusHero = (float)GC.GetCustomDifficultFactor2(CC.CustomDifficultKey.eWise);
		nHeroBonusLearnSkillCount = 0;
		// Reaching reference day 1000 grants one extra learnable skill. The skilled factor,
		// truncated to int, is added on top.
		if ((int)nRefDay >= 1000)
		{
			nHeroBonusLearnSkillCount++;
		}
		// The int cast drops the fraction, so a skilled factor of 1.9 adds only 1.
		nHeroBonusLearnSkillCount += (int)GC.GetCustomDifficultFactor1(CC.CustomDifficultKey.eSkilled);
		bDmgToRandomDebuff = GC.CheckDifficult(36);
		// Flags and values for MW rebirth traits and goddess choices are read once here so combat
		// code can test a field instead of calling the getters.
		bMWPreventReduceVampOnFullHP = GC.CheckMWRebirth(CC.MWRebirthKey.eElizabethPreventVampRdc);
		bMonsterAttackFixToSingleTarget = GC.CheckGoddess(CC.GoddessType.eGoddessAllAttackSingle);
		// Each rebirth value is used only when its trait is held; otherwise the immunity-bypass
		// value is 0. The double result of the conditional is then cast to float.
		fIgnoreBurnImmune = (float)(GC.CheckMWRebirth(CC.MWRebirthKey.eTaniaCombustMoreBurn) ? GC.GetMWRebirthValue(CC.MWRebirthKey.eTaniaCombustMoreBurn) : 0.0);
		fIgnorePosionImmune = (float)(GC.CheckMWRebirth(CC.MWRebirthKey.eViperPoisonIgnoreImmune) ? GC.GetMWRebirthValue(CC.MWRebirthKey.eViperPoisonIgnoreImmune) : 0.0);
		fIgnoreBetrayImmune = (float)(GC.CheckMWRebirth(CC.MWRebirthKey.eLilithCharmAddVulnerable) ? GC.GetMWRebirthValue(CC.MWRebirthKey.eLilithCharmAddVulnerable) : 0.0);
		// Beyond values are copied as returned, with no condition, so an unowned trait contributes
		// whatever the getter yields for it.
		fIgnoreCharmImmune = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSCharmIgnoreImmune);
		fAddEcstacyChanceOnHeroAttackHero = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSCharmOnDamaged);
		fVampToDamage = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSVampDealDmg);
		fVampHealToArmor = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSVampMakeArmor);
		fSoulCollectChanceOutAlter = 0f;
		// The chance is reset to 0 and then gets both grail relic values summed, so holding both
		// adds the two together.
		fSoulCollectChanceOutAlter += GC.GetRelicValue01(CC.RelicKey.eBrokenHolyGrail) + GC.GetRelicValue01(CC.RelicKey.eRestoreHolyGrail);
		nStartManaInc = 0;
		// Each of the three start-mana relics that is held adds its own integer value. Holding two
		// worth 1 and 2 gives nStartManaInc = 3.
		if (GC.CheckRelic(CC.RelicKey.eBattleStartMana1))
		{
			nStartManaInc += GC.GetRelicValue01ToInt(CC.RelicKey.eBattleStartMana1);
		}
		if (GC.CheckRelic(CC.RelicKey.eBattleStartMana2))
		{
			nStartManaInc += GC.GetRelicValue01ToInt(CC.RelicKey.eBattleStartMana2);
		}
		if (GC.CheckRelic(CC.RelicKey.eBattleStartMana3))
		{
			nStartManaInc += GC.GetRelicValue01ToInt(CC.RelicKey.eBattleStartMana3);
		}
		// These four counters are zeroed here and counted up per qualifying monster in the loop at
		// the end of the method, so a second call does not stack on the first.
		nCorruptOnTrap = 0;
		nCurseWeakVulnerableOnTrap = 0;
		nHateOnSoulCollect = 0;
		nHateTrapOnSoulCollect = 0;
		// The upgrade-by-command cache is rebuilt only when the number of owned hero upgrades
		// differs from the count saved at the last rebuild. While that count stays the same, the
		// cache is left as it is.
		if ((int)nPHUSaveCnt != current.dictHeroUpgrade.Count)
		{
			dictPlayerHeroUpgradeByCmd.Clear();
			// Copies the dictionary values into a list so they can be walked by index.
			List<CC.PlayerHeroUpgradeData> tempList = new List<CC.PlayerHeroUpgradeData>(current.dictHeroUpgrade.Values);
			for (int i = 0; i < tempList.Count; i++)
			{
				// Each owned upgrade's command comes from BData. Keys that share a command are
				// appended to one list in the order the dictionary values were copied.
				CC.HeroUpgradeCmd eCmd = BData.GetHeroUpgradeData(tempList[i].eKey).eCmd;
				List<CC.HeroUpgradeKey> tempList2;
				if (dictPlayerHeroUpgradeByCmd.ContainsKey(eCmd))
				{
					tempList2 = dictPlayerHeroUpgradeByCmd[eCmd];
				}
				else
				{
					tempList2 = new List<CC.HeroUpgradeKey>();
					dictPlayerHeroUpgradeByCmd.Add(eCmd, tempList2);
				}
				tempList2.Add(tempList[i].eKey);
				dictPlayerHeroUpgradeByCmd[eCmd] = tempList2;
			}
			// Saving the count here makes later calls skip the rebuild until an upgrade is added
			// or removed.
			nPHUSaveCnt = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)current.dictHeroUpgrade.Count;
		}
		// Gold sale service multiplier, for example: a sale value of 0.2 and a double-gold value
		// of 1 give 0.8 × 2 = 1.6. That result is then divided by the ancient coin diminish value
		// on the next line.
		fGoldSaleService = (1f - GC.GetWorldValue(CC.WorldKey.eSaleGold)) * (1f + GC.GetWorldValue(CC.WorldKey.eDoubleGiveGold));
		fGoldSaleService *= 1f / GC.GetRelicValueDiminish(CC.RelicKey.eAcientCoin);
		fGoldBonus = 1f + GC.GetMWBeyondValue(CC.BeyondTSKey.eTSMoreGold);
		fSoulBonus = 1f + GC.GetMWBeyondValue(CC.BeyondTSKey.eTSMoreSoul);
		fMWEvadeRate = 0f;
		fMWEvadeRate += GC.GetRelicValue01(CC.RelicKey.eAsceticToken2);
		bMWGainHatePerManaConsume = GC.CheckRelic(CC.RelicKey.eAsceticToken3);
		fFacilityChargeBonus = GC.GetRelicValueDiminish(CC.RelicKey.eFireOrb);
		// Shrine charge is 1 plus the increase-multiply of the upgrade card's second value over
		// the number of times that upgrade is owned. It is stored as double.
		fShrineChargeBonus = (double)(1f + GC.GetIncreaseMultiply(BData.GetHeroUpgradeCardValue2(CC.HeroUpgradeKey.eHUInstallShrineAndChargingSpdUp), GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUInstallShrineAndChargingSpdUp)));
		// With a crowds factor of 2 this is 1 / (1 + 1) = 0.5. The same factor × 0.5 term
		// multiplies notoriety at the lines below, so enter charge falls as notoriety rises.
		fEnterChargeBonus = 1f / (1f + (float)GC.GetCustomDifficultFactor1(CC.CustomDifficultKey.eCrowds) * 0.5f);
		// Rebirth store factors are floats; the repeatable-upgrade and compose counts round them
		// to the nearest integer.
		nMWComposeBonusCount = Mathf.RoundToInt(GC.GetRebirthStoreFactor(CC.ValueKey.eMWComposePowerUp));
		nMonUpgradableCount = Mathf.RoundToInt(GC.GetRebirthStoreFactor(CC.ValueKey.eMonsterUpgradeRepeatable));
		nRoomUpgradableCount = Mathf.RoundToInt(GC.GetRebirthStoreFactor(CC.ValueKey.eFacilityUpgradeRepeatable));
		nFightRoomUpgradableCount = Mathf.RoundToInt(GC.GetRebirthStoreFactor(CC.ValueKey.eFightRoomUpgradeRepeatable));
		nFunctionRoomUpgradableCount = Mathf.RoundToInt(GC.GetRebirthStoreFactor(CC.ValueKey.eFunctionRoomUpgradeRepeatable));
		fActiveSkillChanceBonus = GC.GetRebirthStoreFactor(CC.ValueKey.eActiveSkillChance);
		// Notoriety has an additive stage (books and cursed amber added to 1) followed by a
		// multiplicative stage (relics, difficulty and battle mode), so the order of the blocks
		// below decides the result.
		fPlusNotoriety = 1f;
		fBonusNotoriety = 1f;
		// Each god promotion book that has been read adds its value. Two read books worth 0.1 each
		// bring fBonusNotoriety to 1.2.
		if (isBookRead(CC.BookKey.eGodPromotion1))
		{
			fBonusNotoriety += GC.GetBookReadValue(CC.BookKey.eGodPromotion1);
		}
		if (isBookRead(CC.BookKey.eGodPromotion2))
		{
			fBonusNotoriety += GC.GetBookReadValue(CC.BookKey.eGodPromotion2);
		}
		if (isBookRead(CC.BookKey.eGodPromotion3))
		{
			fBonusNotoriety += GC.GetBookReadValue(CC.BookKey.eGodPromotion3);
		}
		if (isBookRead(CC.BookKey.eGodPromotion4))
		{
			fBonusNotoriety += GC.GetBookReadValue(CC.BookKey.eGodPromotion4);
		}
		if (isBookRead(CC.BookKey.eGodPromotion5))
		{
			fBonusNotoriety += GC.GetBookReadValue(CC.BookKey.eGodPromotion5);
		}
		if (GC.CheckRelic(CC.RelicKey.eCursedAmber))
		{
			fBonusNotoriety += GC.GetRelicValue01(CC.RelicKey.eCursedAmber);
		}
		// Elder dragon cuts the running total by 15% after all additive terms, so 1.2 becomes
		// 1.02.
		if (GC.CheckRelic(CC.RelicKey.eElderDragon))
		{
			fBonusNotoriety *= 0.85f;
		}
		if (GC.CheckRelic(CC.RelicKey.eRuinedTownPicture))
		{
			fBonusNotoriety *= (1f + GC.GetRelicValue01(CC.RelicKey.eRuinedTownPicture));
		}
		// The elite factor is used as a direct multiplier, not as 1 plus the factor, and only when
		// the elite stat is above 0. A factor1 of 1.5 gives ×1.5; with the stat at 0 notoriety is
		// unchanged.
		fBonusNotoriety *= (GC.GetCustomDifficultStat(CC.CustomDifficultKey.eElite) > 0) ? (float)GC.GetCustomDifficultFactor1(CC.CustomDifficultKey.eElite) : 1f;
		fBonusNotoriety *= (1f + (float)GC.GetCustomDifficultFactor1(CC.CustomDifficultKey.eCrowds) * 0.5f);
		// fPlusNotoriety starts at 1 and only receives the crowds term, so with no crowds factor
		// it stays 1.
		fPlusNotoriety *= 1f + (float)GC.GetCustomDifficultFactor1(CC.CustomDifficultKey.eCrowds) * 0.5f;
		if (current.eBattleMode == CC.BattleMode.eRush)
		{
			// In rush mode notoriety grows with the reference day: at day 500 the multiplier is 1
			// + 500 × 0.002 = 2.
			fBonusNotoriety *= 1f + (int)GC.nRefDay * 0.002f;
		}
		// This long run copies beyond-trait values into fields without a condition. Several are
		// read again later in this method (for example fReduceEnemyHasteEfficiency and the poison
		// efficiencies), so those assignments must stay above their uses.
		fPreventReduceEcstacyChance = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSPreventBetrayReduce);
		fPreventReduceVampChance = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSPreventVampReduce);
		fAddRagePropVampOnBloodlust = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSBloodlustMakeRage);
		fVampOverHealToRegen = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSVampOverHealMakeRegen);
		fVampAbsorbDamage = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSVampAbsorbDmg);
		fUndeadHealHP = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSUndeadHeal);
		fUndeadAddShieldChance = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSUndeadMakeShield);
		fCorpsebombActivatedChanceOnDamaged = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSCorpsebombActivatedOnDamaged);
		fImmortalRageEfficiency = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSImmortalRageEfficiency);
		fCorpsebombExpandChanceToNearArea = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSCorpsebombWideRange);
		fCorpsebombEfficiency = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSCorpsebombEfficiency);
		fMoreRageAdded = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSMoreRage);
		fUnforgivingReduceTakeDmg = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSUnforgivingReduceTakeDmg);
		fPreventReduceRageChance = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSPreventRageReduce);
		fAddUnforgivingChanceOnAttack = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSUnforgivingOnAttack);
		fEnemyRageEfficiency = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSReduceEnemyRageEfficiency);
		fRageEfficiency = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSRageEfficiency);
		// Armor reduction from burn adds the beyond trait and a relic value together.
		fBurnReduceArmor = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSBurnReduceArmor) + GC.GetRelicValue01(CC.RelicKey.eBurnAddDmgByHP);
		fReduceEnemyHealAmount = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSReduceEnemyHealAmount);
		fIgnoreEnemyEvadeChance = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSIgnoreEnemyEvade);
		// This value later scales fFixHeroHasteValue, so it has to be assigned before that line.
		fReduceEnemyHasteEfficiency = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSReduceEnemyHasteEfficiency);
		fBurnAddDmgOnDealDmg = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSBurnAddDmgOnDealDmg);
		fSeedAddSeedChance = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSSeedAddSeed);
		// The start seed count rounds the beyond value to the nearest integer.
		nStartSeed = Mathf.RoundToInt(GC.GetMWBeyondValue(CC.BeyondTSKey.eTSStartSeed));
		fRegenAddDmg = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSRegenAddDmg);
		fAddDmgToArmor = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSAddDmgToArmor);
		fRegenRemoveDebuff = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSRegenRemoveDebuff);
		fHealAmount = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSIncHealAmount);
		fSlowReduceMoveSpd = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSSlowReduceMoveSpd);
		fDazeMakeMissOnAttack = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSDazeMakeMissOnAttack);
		fPreventReduceFrostbiteChance = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSTrapMakeFrostbite);
		fTrapMakeSlowChance = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSTrapMakeSlow);
		fAddRechargeOnDamaged = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSAddRechargeOnDamaged);
		fShockAddDmgToArmor = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSShockAddDmgToArmor);
		fShockAddStiff = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSShockAddStiff);
		fLeakageAddStiff = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSLeakageAddStiff);
		fPreventPoisonReduce = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSPreventPoisonReduce);
		fPoisonEfficiency = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSPoisonEfficiency);
		fPoisonTrapPowerUp = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSPoisonTrapPowerUp);
		fRageAddPoison = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSRageAddPoison);
		fAddDmgToStiff = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSAddDmgToStiff);
		fReduceEnemyPoisonEfficiency = GC.GetMWBeyondValue(CC.BeyondTSKey.eTSReduceEnemyPoisonEfficiency);
		// On-enter status stacks for heroes are integer relic values; fallen dragon uses its
		// second value, the others their first.
		nHeroFearOnEnter = GC.GetRelicValue02ToInt(CC.RelicKey.eFallenDragon);
		nHeroWeakOnEnter = GC.GetRelicValue01ToInt(CC.RelicKey.eRustyBlade);
		nHeroDazeOnEnter = GC.GetRelicValue01ToInt(CC.RelicKey.eDazeOnStart);
		nHeroPoisonOnEnter = GC.GetRelicValue01ToInt(CC.RelicKey.eEmerald);
		// Corrupt on enter scales with the batch of fallen heroes and is then rounded. A relic
		// value of 0.4 with 3 fallen heroes gives 1.2, rounded to 1.
		nHeroCorruptOnEnter = Mathf.RoundToInt(GC.GetRelicValue01(CC.RelicKey.eCorruptOnEnter) * (int)nBatchFallenHeroCount);
		nHeroVunerableOnEnter = GC.GetRelicValue01ToInt(CC.RelicKey.eMonocle);
		nBossBattleVictoryGold = GC.GetRelicValue01ToInt(CC.RelicKey.eElderDragon);
		nMWVampAddHate = GC.GetRelicValue01ToInt(CC.RelicKey.eMWVampGiveHate);
		nMWHateOnMonDead = GC.GetRelicValue01ToInt(CC.RelicKey.eHateOnMonsterDead);
		fMWTakeDmgOnPower = 0f;
		// Stacked upgrades combine as 1 − (1 − v)^n rather than v × n. With v = 0.1 and n = 3 this
		// is 1 − 0.729 = 0.271, and the result stays at or below 1 for v between 0 and 1. With no
		// upgrade the field stays 0.
		if (GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUReduceMWHP) > 0)
		{
			fMWTakeDmgOnPower = 1f - Mathf.Pow(1f - BData.GetHeroUpgradeData(CC.HeroUpgradeKey.eHUReduceMWHP).fValue, GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUReduceMWHP));
		}
		// Mana regen starts at 1 plus the world value and is then scaled down by the goddess value
		// only when that goddess is chosen: 2 × (1 − 0.25) = 1.5.
		fManaRegenBonus = 1f + GC.GetWorldValue(CC.WorldKey.eManaRegenDouble);
		if (GC.CheckGoddess(CC.GoddessType.eGoddessManaRegenAmount))
		{
			fManaRegenBonus *= 1f - GC.GetGoddessValue01(CC.GoddessType.eGoddessManaRegenAmount);
		}
		// Monster experience multiplies world, book and the warrior blood diminish value. Facility
		// experience below follows the same shape with three factors and magical soil.
		fMonsterExpBonus = (1f + GC.GetWorldValue(CC.WorldKey.eMonExpDouble)) * (1f + GC.GetBookReadValue(CC.BookKey.eArtOfWar));
		fMonsterExpBonus *= GC.GetRelicValueDiminish(CC.RelicKey.eWarriorBlood);
		fMWExpBonus = 1f + GC.GetBookReadValue(CC.BookKey.eRealization);
		fFacilityExpBonus = (1f + GC.GetWorldValue(CC.WorldKey.eFacilityExpDouble)) * (1f + GC.GetRelicValue01(CC.RelicKey.eReaperSoulPiece)) * (1f + GC.GetBookReadValue(CC.BookKey.eArchitecture));
		fFacilityExpBonus *= GC.GetRelicValueDiminish(CC.RelicKey.eMagicalSoil);
		bTrapMaxDmg = GC.CheckPlayerWorld(CC.WorldKey.eTrapAlwaysMaxDmg);
		fUnitComposeExpBonus = GC.GetRebirthStoreFactor(CC.ValueKey.eMonComposeExpBonus);
		// Compose experience per unit and per MW is the shared base fComposeExpBase plus the
		// rebirth store bonus for each.
		fUnitComposeExp = fComposeExpBase + fUnitComposeExpBonus;
		fMWComposeExpBonus = GC.GetRebirthStoreFactor(CC.ValueKey.eMWComposeExpBonus);
		fMWComposeExp = fComposeExpBase + fMWComposeExpBonus;
		nGainGoldOnTrapKill = GC.GetRelicValue01ToInt(CC.RelicKey.eTrapCoin);
		// Both anger statue relics add their first values to betray-on-attack. Their second values
		// feed the rage gain for both heroes and monsters below, so one statue affects both sides.
		nGainBetrayOnAttack = GC.GetRelicValue01ToInt(CC.RelicKey.eLockAngerStatue) + GC.GetRelicValue01ToInt(CC.RelicKey.eLiberatedAngerStatue);
		fHeroGainAtkRageOnAttack = GC.GetRelicValue02(CC.RelicKey.eLockAngerStatue) + GC.GetRelicValue02(CC.RelicKey.eLiberatedAngerStatue) + GC.GetGoddessValue01(CC.GoddessType.eGoddessRage);
		fMonsterGainAtkRageOnAttack = GC.GetRelicValue02(CC.RelicKey.eLockAngerStatue) + GC.GetRelicValue02(CC.RelicKey.eLiberatedAngerStatue) + GC.GetRelicValue01(CC.RelicKey.eTemperateAngerStatue);
		fMonGainPoisonOnAttack = GC.GetGoddessValue01(CC.GoddessType.eGoddessPoison);
		fHeroGainRegenOnEnterRoom = GC.GetGoddessValue01(CC.GoddessType.eGoddessRegen);
		// Each fallen hero raises the decadence price by 3 times the fraction left after the
		// relic. A relic value of 0.2 gives 2.4.
		fDecadencePriceIncPerFallenHero = 3f * (1f - GC.GetRelicValue01(CC.RelicKey.eFallenController));
		// The decadence price discount chains black mask, the black market world option when held,
		// and division by the origin-of-fallen diminish value.
		fDecadencePriceSale = 1f - GC.GetRelicValue01(CC.RelicKey.eBlackMask);
		if (GC.CheckPlayerWorld(CC.WorldKey.eBlackmarketSale))
		{
			fDecadencePriceSale *= 1f - GC.GetWorldValue(CC.WorldKey.eBlackmarketSale);
		}
		fDecadencePriceSale *= 1f / GC.GetRelicValueDiminish(CC.RelicKey.eOriginofFallenOne);
		// Berserk monsters take 1.5× damage by default, reduced by the ice fire relic: a value of
		// 0.2 gives 1.2.
		fMonsterBerserkTakeDmg = 1.5f * (1f - GC.GetRelicValue01(CC.RelicKey.eIceFire));
		fMonsterHasteTakeDmg = 1f - GC.GetRelicValue01(CC.RelicKey.eHasteRdcDmg);
		// Without the relic, block removes 0.6 of damage, leaving 0.4. Holding the relic replaces
		// 0.6 with its own value rather than adding to it.
		fMonsterBlockTakeDmg = 1f - (GC.CheckRelic(CC.RelicKey.eUnknowRelic10) ? GC.GetRelicValue01(CC.RelicKey.eUnknowRelic10) : 0.6f);
		// Focus adds 0.75 by default, giving 1.75. The relic value replaces 0.75 when held.
		fMonsterFocusBonusDmg = 1f + (GC.CheckRelic(CC.RelicKey.eUnknowRelic11) ? GC.GetRelicValue01(CC.RelicKey.eUnknowRelic11) : 0.75f);
		fHeroBurnTakeDmg = 1f + GC.GetRelicValue01(CC.RelicKey.eBurnIncDmg);
		fHeroFearTakeDmg = 1f + GC.GetRelicValue01(CC.RelicKey.eFearIncDmg);
		// Stun damage taken multiplies the relic and beyond terms. The monster loop at the end may
		// multiply it again by the Shiva upgrade skill.
		fHeroStunTakeDmg = (1f + GC.GetRelicValue01(CC.RelicKey.eStunIncDmg)) * (1f + GC.GetMWBeyondValue(CC.BeyondTSKey.eTSAddDmgToStun));
		fHeroStiffTakeDmg = 1f + GC.GetMWBeyondValue(CC.BeyondTSKey.eTSAddDmgToStiff);
		fHeroObeyTakeDmg = (1f + GC.GetRelicValue01(CC.RelicKey.eWhipPlus)) * (1f + GC.GetMWBeyondValue(CC.BeyondTSKey.eTSAddDmgObey));
		fHeroCharmTakeDmg = (1f + GC.GetRelicValue01(CC.RelicKey.eCharmAddDamage)) * (1f + GC.GetMWBeyondValue(CC.BeyondTSKey.eTSAddDmgCharm));
		// Both vulnerable multipliers default to 1.5. In the chain below, the first held relic in
		// the listed order decides the hero value and the rest are ignored. Only the shining
		// shadow mark also changes the monster value.
		fHeroVulnerableTakeDmg = 1.5f;
		fMonsterVulnerableTakeDmg = 1.5f;
		if (GC.CheckRelic(CC.RelicKey.eUnknowRelic7))
		{
			fHeroVulnerableTakeDmg = 1f + GC.GetRelicValue01(CC.RelicKey.eUnknowRelic7);
		}
		else if (GC.CheckRelic(CC.RelicKey.eShadowMark))
		{
			fHeroVulnerableTakeDmg = 1f + GC.GetRelicValue01(CC.RelicKey.eShadowMark);
		}
		else if (GC.CheckRelic(CC.RelicKey.eShiningShadowMark))
		{
			fHeroVulnerableTakeDmg = 1f + GC.GetRelicValue01(CC.RelicKey.eShiningShadowMark);
			fMonsterVulnerableTakeDmg = 1f + GC.GetRelicValue02(CC.RelicKey.eShiningShadowMark);
		}
		else if (GC.CheckRelic(CC.RelicKey.eFullMoonNecklace))
		{
			fHeroVulnerableTakeDmg = 1f + GC.GetRelicValue01(CC.RelicKey.eFullMoonNecklace);
		}
		else if (GC.CheckRelic(CC.RelicKey.eCrescentNecklace))
		{
			fHeroVulnerableTakeDmg = 1f + GC.GetRelicValue01(CC.RelicKey.eCrescentNecklace);
		}
		else if (GC.CheckRelic(CC.RelicKey.eHalfMoonNecklace))
		{
			fHeroVulnerableTakeDmg = 1f + GC.GetRelicValue01(CC.RelicKey.eHalfMoonNecklace);
		}
		fHeroToHeroDmg = 1f + GC.GetRelicValue01(CC.RelicKey.eTraitordagger);
		fObeyToObeyDmg = 1f + GC.GetRelicValue01(CC.RelicKey.eObeyIncDmg);
		// Full-life and deadly bonuses are stored as raw relic fractions, not as 1 plus the value
		// like the neighbouring damage multipliers.
		fMonsterFullLifeBonusDmg = GC.GetRelicValue01(CC.RelicKey.eDumbbell);
		fMonsterDeadlyBonusDmg = GC.GetRelicValue02(CC.RelicKey.eDeadlyIncAtk);
		// Weak defaults to 0.5 and feeble to 0.35 unless the matching relic supplies a
		// replacement. fHeroWeakRdcAtk may be scaled again in the monster loop.
		fHeroWeakRdcAtk = (GC.CheckRelic(CC.RelicKey.eUnknowRelic8) ? GC.GetRelicValue01(CC.RelicKey.eUnknowRelic8) : 0.5f);
		fHeroFeebleRdcDef = (GC.CheckRelic(CC.RelicKey.eUnknowRelic9) ? GC.GetRelicValue01(CC.RelicKey.eUnknowRelic9) : 0.35f);
		// Both slow values default to 0.5. For heroes the first held relic wins, checking the
		// first relic before the sticky net; monsters only consult the swamp monster relic.
		fHeroSlowRdcAsp = 0.5f;
		fMonsterSlowRdcAsp = 0.5f;
		if (GC.CheckRelic(CC.RelicKey.eUnknowRelic13))
		{
			fHeroSlowRdcAsp = GC.GetRelicValue01(CC.RelicKey.eUnknowRelic13);
		}
		else if (GC.CheckRelic(CC.RelicKey.eStickyNet))
		{
			fHeroSlowRdcAsp = GC.GetRelicValue01(CC.RelicKey.eStickyNet);
		}
		if (GC.CheckRelic(CC.RelicKey.eLittleSwampMonster))
		{
			fMonsterSlowRdcAsp = GC.GetRelicValue01(CC.RelicKey.eLittleSwampMonster);
		}
		// Monster slow is weakened by the beyond trait: 0.5 × (1 − 0.2) = 0.4.
		fMonsterSlowRdcAsp *= 1f - GC.GetMWBeyondValue(CC.BeyondTSKey.eTSReduceSlowEfficiency);
		fHeroObeyEfficiency = 1f + GC.GetMWBeyondValue(CC.BeyondTSKey.eTSObeyEfficiency);
		// Obey damage is derived from efficiency. An efficiency of 1.2 gives 1.6 damage to
		// teammates and 0.64 to enemies; at the base efficiency of 1 they are 1.5 and 0.7.
		fHeroObeyTeamDmg = 1f + 0.5f * fHeroObeyEfficiency;
		fHeroObeyEnemyDmg = 1f - 0.3f * fHeroObeyEfficiency;
		nHeroRechargeOnDamagedBlind = GC.GetRelicValue01ToInt(CC.RelicKey.eBlindAddRecharge);
		fTrapDoubleDmgChance = GC.GetRelicValue01(CC.RelicKey.eTrapCriticalChance);
		// Roaming rate defaults to 0.6. The more-roam relic is checked last, so if both roaming
		// relics are held the rate ends at 0.3.
		fHeroRoamingRate = 0.6f;
		if (GC.CheckRelic(CC.RelicKey.eHeroDontRoam))
		{
			fHeroRoamingRate = 1f;
		}
		if (GC.CheckRelic(CC.RelicKey.eHeroMoreRoam))
		{
			fHeroRoamingRate = 0.3f;
		}
		// Monster haste defaults to 0.75 and is replaced by the first held relic in the chain
		// below. Only the cursed watch also affects the hero value.
		fFixMonsterHasteValue = 0.75f;
		if (GC.CheckRelic(CC.RelicKey.eUnknowRelic12))
		{
			fFixMonsterHasteValue = GC.GetRelicValue01(CC.RelicKey.eUnknowRelic12);
		}
		else if (GC.CheckRelic(CC.RelicKey.eAccelerationWatch))
		{
			fFixMonsterHasteValue = GC.GetRelicValue01(CC.RelicKey.eAccelerationWatch);
		}
		else if (GC.CheckRelic(CC.RelicKey.eCursedWatch))
		{
			fFixMonsterHasteValue = GC.GetRelicValue01(CC.RelicKey.eCursedWatch);
		}
		fFixHeroHasteValue = 0.75f;
		if (GC.CheckRelic(CC.RelicKey.eCursedWatch))
		{
			fFixHeroHasteValue = GC.GetRelicValue02(CC.RelicKey.eCursedWatch);
		}
		// The hero haste value is reduced by the beyond trait assigned above: 0.75 × (1 − 0.2) =
		// 0.6.
		fFixHeroHasteValue *= 1f - fReduceEnemyHasteEfficiency;
		fMonsterHasteIncAspUpper = GC.GetRelicValue02(CC.RelicKey.eHasteIncEffectByStack);
		fMonsterHasteIncAspPerStack = 0f;
		// The per-stack value is reset to 0 just above. Both the per-stack value and its maximum
		// are assigned from the rebirth trait only inside this branch.
		if (GC.CheckMWRebirth(CC.MWRebirthKey.eTaniaIncSpeedByHaste))
		{
			fMonsterHasteIncAspPerStack = GC.GetMWRebirthValue(CC.MWRebirthKey.eTaniaIncSpeedByHaste);
			fMonsterHasteIncAspPerStackMax = GC.GetMWRebirthValue2ToInt(CC.MWRebirthKey.eTaniaIncSpeedByHaste);
		}
		fMonsterAddHasteChanceOnAttackBurn = GC.GetRelicValue01(CC.RelicKey.eBurnGiveHasteByAttack);
		nMonsterAddHasteOnAttackBurn = GC.GetRelicValue02ToInt(CC.RelicKey.eBurnGiveHasteByAttack);
		nMonsterUnforgivingOnDealStun = GC.GetRelicValue01ToInt(CC.RelicKey.eStunAddUnforgiving);
		// Power cost increase truncates count × value to an integer before adding the goddess
		// value. Three upgrades worth 0.5 give 1, plus a goddess value of 2 gives 3. The sum is
		// cast to the field's ObscuredInt type.
		nPowerCostInc = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)((int)(GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUPowerCostInc) * BData.GetHeroUpgradeData(CC.HeroUpgradeKey.eHUPowerCostInc).fValue) + GC.GetGoddessValue01ToInt(CC.GoddessType.eGoddessPowerCostInc));
		nPowerCostRed = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)GC.GetRelicValue01ToInt(CC.RelicKey.eReduceAllPowerCost);
		// Trap ignore and monster miss compound per upgrade as 1 − (1 − v)^n. With no upgrade the
		// exponent is 0 and both come out 0.
		fHeroTrapIgnore = 1f - Mathf.Pow(1f - BData.GetHeroUpgradeData(CC.HeroUpgradeKey.eHUHeroTrapIgnore).fValue, GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUHeroTrapIgnore));
		fMonsterAttackMiss = 1f - Mathf.Pow(1f - BData.GetHeroUpgradeData(CC.HeroUpgradeKey.eHUMonAttackMiss).fValue, GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUMonAttackMiss));
		// Both are zeroed here and summed per elite alchemist in the monster loop.
		fTrapDmgToPoison = 0f;
		fGainSporeChanceOnTrapEnter = 0f;
		// Trap damage rate multiplies relic, stored value and beyond terms. The blueprint loop
		// adds to the flat fTrapBonusDmg, and the alchemist total multiplies this rate after the
		// monster loop.
		fTrapBonusDmgRate = (1f + GC.GetRelicValue01(CC.RelicKey.eRose)) * (1f + GC.GetFloat(CC.ValueKey.eTrapDamageRate)) * (1f + GC.GetMWBeyondValue(CC.BeyondTSKey.eTSTrapDamage));
		fTrapBonusDmg = GC.GetFloat(CC.ValueKey.eTrapDamage);
		fTrapBonusBuffRate = GC.GetFloat(CC.ValueKey.eTrapBuffRate);
		fTrapBSCPBuffRate = GC.GetRelicValue01(CC.RelicKey.eDarkCube);
		// Trap damage to heroes starts at 1.0 (double), is multiplied by the four cube relics,
		// then reduced by the two trap damage-down hero upgrades.
		fTrapBonusDmgRateToHero = 1.0;
		fTrapBonusDmgRateToHero *= (1f + GC.GetRelicValue01(CC.RelicKey.eCrudeCube)) * (1f + GC.GetRelicValue01(CC.RelicKey.eUpgradeCube)) * (1f + GC.GetRelicValue01(CC.RelicKey.eShiningCube)) * (1f + GC.GetRelicValue01(CC.RelicKey.eDarkCube));
		fTrapBonusDmgRateToHero *= GC.GetReduceMultiply(BData.GetHeroUpgradeCardValue1(CC.HeroUpgradeKey.eHUHeroDamageDownByTrap1), GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUHeroDamageDownByTrap1)) * GC.GetReduceMultiply(BData.GetHeroUpgradeCardValue1(CC.HeroUpgradeKey.eHUHeroDamageDownByTrap2), GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUHeroDamageDownByTrap2));
		// Unit HP and attack each have a flat value and a rate. The rates are later doubled by the
		// giant world option and cut by the broken egg relic, and the lounge blueprint adds to the
		// flat attack.
		fUnitBonusHP = GC.GetFloat(CC.ValueKey.eMonsterHP);
		fUnitBonusHPRate = (1f + GC.GetFloat(CC.ValueKey.eMonsterHPRate)) * (1f + GC.GetRelicValue02(CC.RelicKey.eTutelarGene)) * (1f + GC.GetRelicValue01(CC.RelicKey.eApple));
		fUnitBonusHPRate *= (1f - GC.GetWorldValue(CC.WorldKey.eReduceUnitHP)) * (1f + GC.GetWorldValue(CC.WorldKey.eBonusMonHP));
		fUnitBonusAtk = GC.GetFloat(CC.ValueKey.eMonsterATK);
		fUnitBonusAtkRate = (1f + GC.GetFloat(CC.ValueKey.eMonsterATKRate)) * (1f + GC.GetRelicValue02(CC.RelicKey.eRulerGene)) * (1f + GC.GetRelicValue01(CC.RelicKey.eOrange));
		fUnitBonusAtkRate *= (1f - GC.GetWorldValue(CC.WorldKey.eReduceUnitAtk)) * (1f + GC.GetWorldValue(CC.WorldKey.eBonusMonAtk));
		fEquipMonBonusAtk = 1f + GC.GetRelicValue01(CC.RelicKey.eUnknowRelic1);
		fMonsterRdcDmg = 1f;
		// The compose stat bonus is shared by MW HP, attack and defence. For example, compose 0.2,
		// ascetic mark 0.1 and ascetic token 0.1 give 1.2 × 0.9 × 1.1 = 1.188. Attack alone also
		// gets the beyond MW attack term.
		float composeBonusStat = GC.GetFloat(CC.ValueKey.eMWComposeBonusStat);
		fMWBonusHP = 1f * (1f + composeBonusStat) * (1f - GC.GetRelicValue01(CC.RelicKey.eAsceticMark)) * (1f + GC.GetRelicValue01(CC.RelicKey.eAsceticToken1));
		fMWBonusAtk = 1f * (1f + composeBonusStat) * (1f - GC.GetRelicValue01(CC.RelicKey.eAsceticMark)) * (1f + GC.GetRelicValue01(CC.RelicKey.eAsceticToken1)) * (1f + GC.GetMWBeyondValue(CC.BeyondTSKey.eTSMWAtk));
		fMWBonusDef = 1f * (1f + composeBonusStat) * (1f - GC.GetRelicValue01(CC.RelicKey.eAsceticMark)) * (1f + GC.GetRelicValue01(CC.RelicKey.eAsceticToken1));
		if (GC.CheckMWRebirth(CC.MWRebirthKey.eIreaAttackAddShock))
		{
			fMWBonusAtk *= 1f + GC.GetMWRebirthValue(CC.MWRebirthKey.eIreaAttackAddShock);
		}
		if (GC.CheckRelic(CC.RelicKey.eBluePrint))
		{
			// Indexes of arrRoomCount are 0 fight, 1 function, 2 trap and 3 shrine, as filled by
			// the blueprint loop. With 3 trap rooms and a relic value of 0.05, defence is
			// multiplied by 1.15.
			fMWBonusDef *= 1f + arrRoomCount[2] * GC.GetRelicValue01(CC.RelicKey.eBluePrint);
		}
		if (GC.CheckRelic(CC.RelicKey.eMawangAtkByTrapCnt))
		{
			fMWBonusAtk *= 1f + arrRoomCount[2] * GC.GetRelicValue01(CC.RelicKey.eMawangAtkByTrapCnt);
		}
		if (GC.CheckRelic(CC.RelicKey.eMawangAtkByBattleCnt))
		{
			fMWBonusAtk *= 1f + arrRoomCount[0] * GC.GetRelicValue01(CC.RelicKey.eMawangAtkByBattleCnt);
		}
		fMawangRdcDmg = 1f;
		// MW damage reduction multiplies the fractions left by two relics; monster damage
		// reduction below does the same with two other relic values.
		fMawangRdcDmg *= (1f - GC.GetRelicValue01(CC.RelicKey.eRdcDmgToMW)) * (1f - GC.GetRelicValue01(CC.RelicKey.eAsceticToken4));
		fMonsterRdcDmg *= (1f - GC.GetRelicValue01(CC.RelicKey.eRdcDmgAllMonster)) * (1f - GC.GetRelicValue02(CC.RelicKey.eFullMoonNecklace));
		fMonsterGiveRdcDmg = 1.0;
		// Monster outgoing damage starts at 1.0 (double) and is scaled by the reduce-multiply
		// result of two MW monster attack-down hero upgrades.
		fMonsterGiveRdcDmg *= GC.GetReduceMultiply(BData.GetHeroUpgradeCardValue1(CC.HeroUpgradeKey.eHUMWMonAtkDown1), GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUMWMonAtkDown1)) * GC.GetReduceMultiply(BData.GetHeroUpgradeCardValue1(CC.HeroUpgradeKey.eHUMWMonAtkDown2), GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUMWMonAtkDown2));
		fUnitBonusDef = GC.GetFloat(CC.ValueKey.eMonsterDEF);
		fUnitBonusDefRate = (1f + GC.GetFloat(CC.ValueKey.eMonsterDEFRate)) * (1f + GC.GetRelicValue02(CC.RelicKey.eTutelarGene)) * (1f + GC.GetRelicValue01(CC.RelicKey.eGrape));
		fUnitBonusSpd = 1f;
		// Battle unit experience bonus is the plain sum of three amber relics and the friendship
		// seal.
		fBattleUnitExpBonus = GC.GetRelicValue01(CC.RelicKey.eCursedAmber) + GC.GetRelicValue01(CC.RelicKey.eFlawedAmber) + GC.GetRelicValue01(CC.RelicKey.ePerfectAmber) + GC.GetRelicValue01(CC.RelicKey.eFriendshipSeal);
		fShockStunChance = GC.GetRelicValue01(CC.RelicKey.eShockAddStun);
		fHeroReduceSpd = 1f;
		fHeroBonusSpd = 1f;
		// Hero speed multiplies difficulty flags, two compounding upgrades (1 + v)^n, world and
		// relic reductions. In the last factor the int cast truncates the custom factor, so 1.7
		// gives ×2 and 0.5 gives ×1.
		fHeroBonusSpd *= (GC.CheckDifficult(31) ? 1.2f : 1f) * (GC.CheckDifficult(27) ? GC.GetDifficultValue(27) : 1f) * Mathf.Pow(1f + BData.GetHeroUpgradeData(CC.HeroUpgradeKey.eHUHeroActionSpdInc1).fValue, GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUHeroActionSpdInc1)) * Mathf.Pow(1f + BData.GetHeroUpgradeData(CC.HeroUpgradeKey.eHUHeroActionSpdInc2).fValue, GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUHeroActionSpdInc2)) * (1f - GC.GetWorldValue(CC.WorldKey.eReduceUnitSpd)) * (1f - GC.GetWorldValue(CC.WorldKey.eReduceHeroSpd)) * (1f - GC.GetRelicValue01(CC.RelicKey.eSwampMonsterCurse)) * (1f - GC.GetRelicValue01(CC.RelicKey.eWallSwampMonster)) * (1 + (int)GC.GetCustomDifficultFactor1(CC.CustomDifficultKey.eQuickly));
		fRechargeManaSpd = 1f;
		fMonGiantBonusAtk = 1f;
		fPoisonHeroDamage = 1f;
		fShockBonusDmg = 1f;
		// Hero attack and HP restart at 1.0 here. They are built up from difficulty, upgrade, book
		// and world terms later in this method.
		fHeroBonusAtk = 1.0;
		fHeroBonusHP = 1.0;
		fMonsterIncPen = 0f;
		fMonsterIncPen += (GC.CheckDifficult(17) ? GC.GetDifficultValue(17) : 0f);
		fMonsterIncPen += GC.GetGoddessValue01(CC.GoddessType.eGoddessPenetrate);
		fHeroIncPen = 0f;
		// Hero penetration sums fixed amounts from two difficulty flags (0.3 and 0.4) with the
		// elite factor and a goddess value.
		fHeroIncPen += (GC.CheckDifficult(21) ? 0.3f : 0f) + (GC.CheckDifficult(31) ? 0.4f : 0f) + (float)GC.GetCustomDifficultFactor2(CC.CustomDifficultKey.eElite) + GC.GetGoddessValue01(CC.GoddessType.eHeroBattleAbility);
		// Counter-attack chance is 1 minus the multiplier left after the counter-attack upgrade's
		// reduce-multiply, so more upgrades raise the chance.
		fCounterAttackChance = 1.0 - GC.GetReduceMultiply(BData.GetHeroUpgradeCardValue1(CC.HeroUpgradeKey.eHUHeroCounterAttackRate), GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUHeroCounterAttackRate));
		fCounterAttackChance2 = GC.GetGoddessValue01(CC.GoddessType.eHeroCounterattackRate);
		fRoomEnterBuffArmor1 = GC.GetIncreaseMultiply(BData.GetHeroUpgradeCardValue1(CC.HeroUpgradeKey.eHUHeroGetArmorAtEnter1), GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUHeroGetArmorAtEnter1));
		fRoomEnterBuffArmor2 = GC.GetIncreaseMultiply(BData.GetHeroUpgradeCardValue1(CC.HeroUpgradeKey.eHUHeroGetArmorAtEnter2), GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUHeroGetArmorAtEnter2));
		fRoomEnterBuffArmor3 = GC.GetIncreaseMultiply(BData.GetHeroUpgradeCardValue1(CC.HeroUpgradeKey.eHUHeroGetArmorAtEnter3), GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUHeroGetArmorAtEnter3));
		// Each damage-down upgrade gives the multiplier (1 − v)^n. For example, v = 0.05 with n =
		// 2 gives 0.9025, and n = 0 gives 1.
		fHeroReduceDmg = Mathf.Pow(1f - BData.GetHeroUpgradeData(CC.HeroUpgradeKey.eHUHeroDamageDown1).fValue, GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUHeroDamageDown1));
		fHeroReduceDmg2 = Mathf.Pow(1f - BData.GetHeroUpgradeData(CC.HeroUpgradeKey.eHUHeroDamageDown2).fValue, GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUHeroDamageDown2));
		fHeroReduceDmg3 = Mathf.Pow(1f - BData.GetHeroUpgradeData(CC.HeroUpgradeKey.eHUHeroDamageDown3).fValue, GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUHeroDamageDown3));
		fHeroReduceDmgFromMW = GC.GetReduceMultiply(BData.GetHeroUpgradeCardValue1(CC.HeroUpgradeKey.eHUHeroDamageDownByMW1), GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUHeroDamageDownByMW1)) * GC.GetReduceMultiply(BData.GetHeroUpgradeCardValue1(CC.HeroUpgradeKey.eHUHeroDamageDownByMW2), GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUHeroDamageDownByMW2));
		// Monster damage increase multiplies 1 plus the increase-multiply result of each of two
		// upgrades; it is a double.
		fMonsterIncreaseDmg = (1.0 + GC.GetIncreaseMultiply(BData.GetHeroUpgradeCardValue1(CC.HeroUpgradeKey.eHUMWMonDamageUp1), GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUMWMonDamageUp1))) * (1.0 + GC.GetIncreaseMultiply(BData.GetHeroUpgradeCardValue1(CC.HeroUpgradeKey.eHUMWMonDamageUp2), GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUMWMonDamageUp2)));
		nHeroBonusAttackCount = 0;
		if (GC.CheckGoddess(CC.GoddessType.eGoddessHeroAttackCount))
		{
			nHeroBonusAttackCount += GC.GetGoddessValue01ToInt(CC.GoddessType.eGoddessHeroAttackCount);
		}
		fHeroBonusDef = 1.0;
		// Hero defence adds the difficulty value to 1 only when that difficulty flag is set.
		fHeroBonusDef += (GC.CheckDifficult(10) ? GC.GetDifficultValue(10) : 0f);
		fHeroMoveSpd = 1f;
		// Hero move speed chains difficulty, swamp relic, goddess, division by the earth orb
		// diminish value and the quickly factor.
		fHeroMoveSpd *= (GC.CheckDifficult(27) ? 1.5f : 1f) * (1f - GC.GetRelicValue01(CC.RelicKey.eWallSwampMonster));
		fHeroMoveSpd *= 1f + GC.GetGoddessValue01(CC.GoddessType.eGoddessSpeed);
		fHeroMoveSpd *= 1f / GC.GetRelicValueDiminish(CC.RelicKey.eEarthOrb);
		fHeroMoveSpd *= 1f + (float)GC.GetCustomDifficultFactor2(CC.CustomDifficultKey.eQuickly);
		// Dungeon soul, prisoner and visit gold values are zeroed and then set by the blueprint
		// loop. If no altar or prison room is found they stay 0, which switches off the soul and
		// prisoner steps after the loops.
		GC.nDungeonMaxSoul = 0;
		GC.nDungeonPrisoner = 0;
		GC.fSoulCollectChance = 0f;
		GC.nDungeonVisitGold = 0;
		GC.fJailBreakChance = 0f;
		// Goddess on-death and on-enter effects are stored as whole-number stack counts.
		nMonGainWeakOnHeroDead = GC.GetGoddessValue01ToInt(CC.GoddessType.eGoddessWeakOnDead);
		nMonGainVulnerableOnHeroDead = GC.GetGoddessValue01ToInt(CC.GoddessType.eGoddessVulnerableOnDead);
		nMonGainStunOnHeroDead = GC.GetGoddessValue01ToInt(CC.GoddessType.eGoddessMonStunOnHeroDead);
		nMonGainStiffOnHeroDead = GC.GetGoddessValue01ToInt(CC.GoddessType.eGoddessMonStiffOnHeroDead);
		nHeroGainUndeadOnHeroDead = GC.GetGoddessValue01ToInt(CC.GoddessType.eGoddessHeroDieUndead);
		nHeroGainSwiftOnHeroDead = GC.GetGoddessValue01ToInt(CC.GoddessType.eGoddessHeroDieSwift);
		nHeroGainHateOnAttack = GC.GetGoddessValue01ToInt(CC.GoddessType.eGoddessHateOnAttack);
		nStiffAllOnMWRoomEnter = GC.GetGoddessValue01ToInt(CC.GoddessType.eGoddessStiffOnMWRoom);
		fReduceManaOnHeroDead = GC.GetGoddessValue01(CC.GoddessType.eGoddessHeroDieManaDestroy);
		fMWRageBeArmor = GC.GetRelicValue01(CC.RelicKey.eRageRdcDmg);
		// Each of these MW rebirth fields defaults to 0 and takes the trait value only when the
		// trait is held.
		fMWHealOnRage = 0f;
		if (GC.CheckMWRebirth(CC.MWRebirthKey.eEmmaHealOnRage))
		{
			fMWHealOnRage = GC.GetMWRebirthValue(CC.MWRebirthKey.eEmmaHealOnRage);
		}
		fMWMoreRageOnFocus = 0f;
		if (GC.CheckMWRebirth(CC.MWRebirthKey.eEmmaMoreRageOnFocus))
		{
			fMWMoreRageOnFocus = GC.GetMWRebirthValue(CC.MWRebirthKey.eEmmaMoreRageOnFocus);
		}
		fAtkToRageOnHaste = 0f;
		if (GC.CheckMWRebirth(CC.MWRebirthKey.eTaniaRageOnHaste))
		{
			fAtkToRageOnHaste = GC.GetMWRebirthValue(CC.MWRebirthKey.eTaniaRageOnHaste);
		}
		nMWAttackTargetPlus = 0;
		// The steel boomerang adds exactly one extra MW attack target.
		if (GC.CheckRelic(CC.RelicKey.eSteelBoomerang))
		{
			nMWAttackTargetPlus++;
		}
		bStiffOnShock = GC.CheckMWRebirth(CC.MWRebirthKey.eIreaShockAddImmobilize);
		bShieldReflectShock = GC.CheckMWRebirth(CC.MWRebirthKey.eIreaReflectShockWithShield);
		bMaxDebuffCount = GC.PossibleQuest(CC.QuestType.eMaxDebuffCount);
		nAbsorbAddFocus = GC.GetRelicValue01ToInt(CC.RelicKey.eAbsorbAddFocusOnActive);
		nCharmAddVulnerable = 0;
		nVampAddRage = GC.GetRelicValue01ToInt(CC.RelicKey.eVampPlusRage);
		nAbsorbAddBlock = GC.GetRelicValue01ToInt(CC.RelicKey.eAbsorbAddBlock);
		nSlowAddFrostbite = GC.GetRelicValue01ToInt(CC.RelicKey.eSlowIncDmgByStack);
		// The previous altar flag is kept so a change in altar presence can be detected after the
		// rooms are scanned.
		bool hadAltar = GC.bHaveAlter;
		GC.bHaveAlter = false;
		GC.bHavePrison = false;
		GC.fLibraryRate = 0f;
		// Blueprint rooms and battle areas are copied into lists before walking them. The battle
		// list is used after the blueprint loop.
		List<CC.PlayerAreaData> blues = GC.GetBluePrintList(true);
		List<CC.BattleAreaData> battles = new List<CC.BattleAreaData>(GC.dictBattleArea.Values);
		// A fresh four-slot array is allocated each call, so room type counts start from zero
		// every time.
		GC.arrRoomCount = new int[4];
		float tailwindBonus = 0f;
		float frostwindBonus = 0f;
		for (int i2 = 0; i2 < blues.Count; i2++)
		{
			// Empty blueprint slots are skipped entirely: no effect, no type count and no altar or
			// prison flag.
			if (blues[i2].eRoomID == CC.RoomKey.eNone)
			{
				continue;
			}
			switch (blues[i2].eRoomID)
			{
			// The library rate is assigned, not summed, so with more than one library the last in
			// list order wins.
			case CC.RoomKey.eLibrary:
				GC.fLibraryRate = blues[i2].fValue1;
				break;
			case CC.RoomKey.eLounge:
				// Lounge values are added on top of the flat stat values read from GetFloat
				// earlier, so this loop must run after those assignments.
				fUnitBonusAtk += blues[i2].fValue1;
				fUnitBonusDef += blues[i2].fValue2;
				break;
			case CC.RoomKey.eOpertaion:
				fTrapBonusDmg += blues[i2].fValue1;
				break;
			case CC.RoomKey.eTailwind:
				// Tailwind and frostwind are summed here and applied once after the loop.
				tailwindBonus += blues[i2].fValue1;
				break;
			case CC.RoomKey.eFrostwind:
				frostwindBonus += blues[i2].fValue1;
				break;
			case CC.RoomKey.eAltar:
			case CC.RoomKey.eAltarUpg1:
			case CC.RoomKey.eAltarUpg2:
			case CC.RoomKey.eAltarUpg3:
				// Altar and prison values are assigned, not summed, so the last matching room in
				// list order sets the soul chance and capacity or the prisoner count.
				GC.fSoulCollectChance = blues[i2].fValue1;
				GC.nDungeonMaxSoul = (int)blues[i2].fValue2;
				break;
			case CC.RoomKey.ePrison:
			case CC.RoomKey.ePrisonUpg1:
			case CC.RoomKey.ePrisonUpg2:
			case CC.RoomKey.ePrisonUpg3:
				GC.nDungeonPrisoner = (int)blues[i2].fValue1;
				GC.fJailBreakChance = blues[i2].fValue2;
				break;
			case CC.RoomKey.ePrisonWork1:
			case CC.RoomKey.ePrisonWork2:
				GC.nDungeonPrisoner = (int)blues[i2].fValue1;
				GC.nDungeonVisitGold = (int)blues[i2].fValue2;
				break;
			case CC.RoomKey.ePrisonBattle1:
			case CC.RoomKey.ePrisonBattle2:
			case CC.RoomKey.ePrisonFear1:
			case CC.RoomKey.ePrisonFear2:
			case CC.RoomKey.ePrisonWork3:
			case CC.RoomKey.ePrisonBattle3:
			case CC.RoomKey.ePrisonFear3:
				GC.nDungeonPrisoner = (int)blues[i2].fValue1;
				break;
			}
			// Rooms missing from BData.dictRoomKind still apply their case above but add no type
			// count and set no altar or prison flag.
			if (!BData.dictRoomKind.ContainsKey(blues[i2].eRoomID))
			{
				continue;
			}
			CC.RoomData roomData = BData.GetRoom(blues[i2].eRoomID);
			switch (roomData.eRoomType)
			{
			case CC.RoomType.eFight:
				GC.arrRoomCount[0]++;
				break;
			case CC.RoomType.eFunction:
				GC.arrRoomCount[1]++;
				break;
			case CC.RoomType.eTrap:
				GC.arrRoomCount[2]++;
				break;
			case CC.RoomType.eShrine:
				GC.arrRoomCount[3]++;
				break;
			}
			// A room flagged as altar is never also checked as a prison, because of the else-if.
			if (roomData.bAlter)
			{
				GC.bHaveAlter = true;
			}
			else if (roomData.bPrison)
			{
				GC.bHavePrison = true;
			}
		}
		// Tailwind rooms worth 0.1 and 0.1 give ×1.2, then the wind orb diminish value multiplies
		// unit speed.
		fUnitBonusSpd *= 1f + tailwindBonus;
		fUnitBonusSpd *= GC.GetRelicValueDiminish(CC.RelicKey.eWindOrb);
		fHeroReduceSpd *= 1f + frostwindBonus;
		// Frostwind raises hero speed reduction, while the ice orb divides it.
		fHeroReduceSpd *= 1f / GC.GetRelicValueDiminish(CC.RelicKey.eIceOrb);
		// Prisoner bonus restarts at 0 and only collects battle area capacities when a prison room
		// set a prisoner count.
		GC.nMaxPrisonerBonus = 0;
		// Rebirth factors are truncated to int before summing. The max-soul relic adds its value
		// times the number held, so a value of 5 held twice adds 10.
		GC.nMaxSoulBonus = (int)GC.GetRebirthStoreFactor(CC.ValueKey.eSaveSoulPro) + (int)GC.GetRebirthStoreFactor(CC.ValueKey.eSaveSoulPro2) + GC.GetRelicValue01ToInt(CC.RelicKey.eMaxSoulInc) * GC.GetRelicCount(CC.RelicKey.eMaxSoulInc);
		GC.fMaxSoulBonusRate = GC.GetRelicValue01ToInt(CC.RelicKey.eSoulPot);
		// Room soul capacities are rebuilt from scratch. An entry is added per battle area only
		// when an altar set a soul capacity, and a repeated uID keeps its first entry.
		GC.dictRoomSoul.Clear();
		for (int i3 = 0; i3 < battles.Count; i3++)
		{
			// Battle area gold and soul bonuses are added to the bases set from the beyond traits
			// near the top.
			fGoldBonus += battles[i3].fGoldBonus;
			fSoulBonus += battles[i3].fSoulBonus;
			if (GC.nDungeonMaxSoul > 0 && !GC.dictRoomSoul.ContainsKey(battles[i3].uID))
			{
				GC.dictRoomSoul.Add(battles[i3].uID, battles[i3].nSoulCapacity);
			}
			if (GC.nDungeonPrisoner > 0)
			{
				GC.nMaxPrisonerBonus += battles[i3].nPrisonCapacity;
			}
		}
		// The soul pot reduces the collect chance only after the altar loop has set it.
		if (GC.CheckRelic(CC.RelicKey.eSoulPot))
		{
			GC.fSoulCollectChance *= 1f - GC.GetRelicValue02(CC.RelicKey.eSoulPot);
		}
		// Absent rooms are refreshed first. The minimap is rebuilt only when altar presence
		// flipped and the defence page object exists.
		GC.RefreshAbsentRoom();
		if (hadAltar != GC.bHaveAlter && pageDefence.obj != null)
		{
			pageDefence.obj.SettingActionMiniMap();
		}
		if (GC.nDungeonPrisoner > 0)
		{
			// Total prisoners is the prison room's count plus the summed battle area capacities
			// plus two truncated rebirth factors.
			GC.nDungeonPrisoner += GC.nMaxPrisonerBonus + (int)GC.GetRebirthStoreFactor(CC.ValueKey.eSavePrisonerPro) + (int)GC.GetRebirthStoreFactor(CC.ValueKey.eSavePrisonerPro2);
		}
		// Example: an altar capacity of 20, a bonus of 10 and a component bonus of 0 give 30. A
		// soul pot rate of 2 then gives 60, while a rate of 0 leaves 30 unchanged.
		if (GC.nDungeonMaxSoul > 0)
		{
			GC.nDungeonMaxSoul += GC.nMaxSoulBonus;
			GC.nDungeonMaxSoul += GC.GetComponentSoulBonus(-1L, 0);
			GC.nDungeonMaxSoul = Mathf.RoundToInt((float)GC.nDungeonMaxSoul * ((GC.fMaxSoulBonusRate > 0f) ? GC.fMaxSoulBonusRate : 1f));
			GC.uSoul = GC.uSoul;
		}
		// Experience needed by monsters is cut by five gene relics and raised by the stupidity
		// factor. Rooms only get the erosion factor.
		fMonNeedExpBonus = (1f - GC.GetRelicValue01(CC.RelicKey.eIncompleteGene)) * (1f - GC.GetRelicValue01(CC.RelicKey.eUpgradeGene)) * (1f - GC.GetRelicValue01(CC.RelicKey.eCompleteGene)) * (1f - GC.GetRelicValue01(CC.RelicKey.eRulerGene)) * (1f - GC.GetRelicValue01(CC.RelicKey.eTutelarGene)) * (1f + (float)GC.GetCustomDifficultFactor1(CC.CustomDifficultKey.eStupidity));
		fRoomNeedExpBonus = 1f + (float)GC.GetCustomDifficultFactor1(CC.CustomDifficultKey.eErosion);
		fSlowTrapBonusDmg = 1f;
		if (GC.CheckRelic(CC.RelicKey.eSlowIncTrapDmg))
		{
			fSlowTrapBonusDmg += GC.GetRelicValue01(CC.RelicKey.eSlowIncTrapDmg);
		}
		// Daze strength takes the relic value when held, else the base, and the beyond trait then
		// scales it.
		fDazeEffect = (GC.CheckRelic(CC.RelicKey.eDazeAddSlow) ? GC.GetRelicValue01(CC.RelicKey.eDazeAddSlow) : fDazeBaseEffect);
		fDazeEffect *= 1f + GC.GetMWBeyondValue(CC.BeyondTSKey.eTSDazeEfficiency);
		// The slow move speed effect scales the gap from 1. For example, a base of 0.7 and a
		// beyond value of 0.5 give 1 − 0.3 × 1.5 = 0.55.
		fSlowMoveSpeedEffect = 1f - (1f - fSlowMoveSpeedBaseEffect) * (1f + GC.GetMWBeyondValue(CC.BeyondTSKey.eTSSlowReduceMoveSpd));
		fFrostbiteEffect = fFrostbiteBaseEffect * (1f + GC.GetMWBeyondValue(CC.BeyondTSKey.eTSFrostbiteEfficiency));
		// The absorb HP limit defaults to 0.1 and is replaced by the rebirth value when that trait
		// is held.
		fAbsorbHPLimit = (GC.CheckMWRebirth(CC.MWRebirthKey.eFloriaAbsorbAllMonster) ? GC.GetMWRebirthValue(CC.MWRebirthKey.eFloriaAbsorbAllMonster) : 0.1f);
		fWhipCharmObeyDmgIncPerBetray = 0f;
		if (GC.CheckMWRebirth(CC.MWRebirthKey.eLilithArmorOnMonDead))
		{
			fWhipCharmObeyDmgIncPerBetray = GC.GetMWRebirthValue(CC.MWRebirthKey.eLilithArmorOnMonDead);
		}
		nObeyAddCharm = (GC.CheckMWRebirth(CC.MWRebirthKey.eLilithObeyAddCharm) ? GC.GetMWRebirthValueToInt(CC.MWRebirthKey.eLilithObeyAddCharm) : 0);
		fMWSeedChanceOnTrapEnter = (GC.CheckMWRebirth(CC.MWRebirthKey.eFloriaSeedByBattleroom) ? GC.GetMWRebirthValue(CC.MWRebirthKey.eFloriaSeedByBattleroom) : 0f);
		fThnboltIncDmgPerRecharge = (GC.CheckMWRebirth(CC.MWRebirthKey.eIreaShockTrapIncDmg) ? GC.GetMWRebirthValue(CC.MWRebirthKey.eIreaShockTrapIncDmg) : 0f);
		bMWGiveShockOnAttack = GC.CheckMWRebirth(CC.MWRebirthKey.eIreaAttackAddShock);
		bMWGivePoisonOnAttack = GC.CheckMWRebirth(CC.MWRebirthKey.eViperAttackAddPoison);
		fBloodlustAddDmgPerStack = (GC.CheckMWRebirth(CC.MWRebirthKey.eElizabethBloodlordVamp) ? GC.GetMWRebirthValue(CC.MWRebirthKey.eElizabethBloodlordVamp) : 0f);
		fBatSwarmVampToRage = (GC.CheckMWRebirth(CC.MWRebirthKey.eElizabethBatswarmDmgByVamp) ? GC.GetMWRebirthValue(CC.MWRebirthKey.eElizabethBatswarmDmgByVamp) : 0f);
		fIgniteAddDmgPerHaste = (GC.CheckMWRebirth(CC.MWRebirthKey.eTaniaHasteDmg2) ? GC.GetMWRebirthValue(CC.MWRebirthKey.eTaniaHasteDmg2) : 0f);
		fBurnToTakeDmg = (GC.CheckMWRebirth(CC.MWRebirthKey.eTaniaBurnByTrapDmg) ? GC.GetMWRebirthValue(CC.MWRebirthKey.eTaniaBurnByTrapDmg) : 0f);
		// Seed shield per-seed reduction and its cap come from the first and second values of the
		// same rebirth trait.
		fReduceTakeDmgPerSeed = (GC.CheckMWRebirth(CC.MWRebirthKey.eFlorialSeedShield) ? GC.GetMWRebirthValue(CC.MWRebirthKey.eFlorialSeedShield) : 0f);
		fSeedReduceTakeDmgMax = (GC.CheckMWRebirth(CC.MWRebirthKey.eFlorialSeedShield) ? GC.GetMWRebirthValue2(CC.MWRebirthKey.eFlorialSeedShield) : 0f);
		nTidalwaveGiveImmune = (GC.CheckMWRebirth(CC.MWRebirthKey.eMaryelleTidalWaveDbfRemove) ? GC.GetMWRebirthValueToInt(CC.MWRebirthKey.eMaryelleTidalWaveDbfRemove) : 0);
		fTidalwaveHealLostHP = (GC.CheckMWRebirth(CC.MWRebirthKey.eMaryelleTidalWaveMonHpMax) ? GC.GetMWRebirthValue(CC.MWRebirthKey.eMaryelleTidalWaveMonHpMax) : 0f);
		nNatureAddForceofNature = (GC.CheckMWRebirth(CC.MWRebirthKey.eFlorialSeedDmg) ? GC.GetMWRebirthValueToInt(CC.MWRebirthKey.eFlorialSeedDmg) : 0);
		// Betray reverse chance adds the relic to a 0.1 base, while confuse reverse chance is
		// replaced outright by its relic value.
		fBetrayReverseChance = 0.1f;
		if (GC.CheckRelic(CC.RelicKey.eBetrayIncChance))
		{
			fBetrayReverseChance += GC.GetRelicValue01(CC.RelicKey.eBetrayIncChance);
		}
		fConfuseReverseChance = 0.5f;
		if (GC.CheckRelic(CC.RelicKey.eConfusePlus))
		{
			fConfuseReverseChance = GC.GetRelicValue01(CC.RelicKey.eConfusePlus);
		}
		bThornsDoubleDmg = GC.CheckRelic(CC.RelicKey.eSteelThorn);
		bThornsTargetArea = GC.CheckRelic(CC.RelicKey.eUnknowRelic21);
		// Giant, poison, shock and mana bonuses add read-book values to 1; poison and shock also
		// add beyond or relic terms.
		fMonGiantBonusAtk += (GC.isBookRead(CC.BookKey.eLifeGoliath) ? GC.GetBookReadValue(CC.BookKey.eLifeGoliath) : 0f);
		fPoisonHeroDamage += (GC.isBookRead(CC.BookKey.eMakingPoison) ? GC.GetBookReadValue(CC.BookKey.eMakingPoison) : 0f);
		fPoisonHeroDamage += GC.GetMWBeyondValue(CC.BeyondTSKey.eTSPoisonEfficiency);
		fPoisonMonDamage = 1f - GC.GetMWBeyondValue(CC.BeyondTSKey.eTSReduceEnemyPoisonEfficiency);
		fShockBonusDmg += (GC.isBookRead(CC.BookKey.ePrincipleOfElectricity) ? GC.GetBookReadValue(CC.BookKey.ePrincipleOfElectricity) : 0f);
		fShockBonusDmg += GC.GetRelicValue01(CC.RelicKey.eShockDmgInc);
		fShockBonusDmg += GC.GetMWBeyondValue(CC.BeyondTSKey.eTSShockEfficiency);
		// Mana recharge adds up to three book values, then multiplies by the beyond trait: books
		// worth 0.1 and 0.1 with a beyond value of 0.5 give 1.2 × 1.5 = 1.8.
		fRechargeManaSpd += ((GC.isBookRead(CC.BookKey.eManaUnderstan1) ? GC.GetBookReadValue(CC.BookKey.eManaUnderstan1) : 0f) + (GC.isBookRead(CC.BookKey.eManaUnderstan2) ? GC.GetBookReadValue(CC.BookKey.eManaUnderstan2) : 0f) + (GC.isBookRead(CC.BookKey.eManaUnderstan3) ? GC.GetBookReadValue(CC.BookKey.eManaUnderstan3) : 0f));
		fRechargeManaSpd *= 1f + GC.GetMWBeyondValue(CC.BeyondTSKey.eTSManaRegen);
		bTrapActiveAfterKill = GC.CheckRelic(CC.RelicKey.eOldPicture);
		// The following are relic values copied without conditions. Those ending in ToInt are
		// whole-number counts, and some use the relic's second value.
		fBlindFailChance = GC.GetRelicValue01(CC.RelicKey.eGrindingLamp);
		nBetrayOnObeyDamaged = GC.GetRelicValue01ToInt(CC.RelicKey.eBrokenPromise);
		fRedPotion = GC.GetRelicValue01(CC.RelicKey.eLifePotion);
		fExpandTrapTargetChance = GC.GetRelicValue01(CC.RelicKey.eUnknowRelic2);
		nVampOnPowerKill = GC.GetRelicValue01ToInt(CC.RelicKey.eBloodParchment);
		bThornsTrueDamage = GC.CheckRelic(CC.RelicKey.eSharpThorn);
		fRandomTrapBonusDmg = GC.GetRelicValue01(CC.RelicKey.eUnknowRelic14);
		fRageOnHeroRoomEnter = GC.GetRelicValue01(CC.RelicKey.eUnknowRelic15);
		nCurseAllHeroOnMWRoomEnter = GC.GetRelicValue01ToInt(CC.RelicKey.eUnknowRelic16);
		nFearOnKillHero = GC.GetRelicValue01ToInt(CC.RelicKey.eGhostCharm);
		fMWReduceTakeDmgOnAlone = GC.GetRelicValue01(CC.RelicKey.eLastResort);
		fHatcheryBonus = GC.GetRelicValue01(CC.RelicKey.eMonsterNest);
		fTrapBonusDmgToDeadly = GC.GetRelicValue01(CC.RelicKey.eSpike);
		nDazeOnStun = GC.GetRelicValue01ToInt(CC.RelicKey.eHammer);
		fGainArmorOnCreated = GC.GetRelicValue01(CC.RelicKey.ePlate);
		fRegenManaChanceOnKill = GC.GetRelicValue01(CC.RelicKey.eRestGetMana);
		nRegenManaOnKill = GC.GetRelicValue02ToInt(CC.RelicKey.eRestGetMana);
		fCharmAddDmgToCharm = GC.GetRelicValue01(CC.RelicKey.eCharmPlusFocus);
		nGainVampOnUsePower = GC.GetRelicValue01ToInt(CC.RelicKey.eVampLimit);
		nGiveFocusOnBatswarm = GC.GetRelicValue01ToInt(CC.RelicKey.eBatSwarmPlusVamp);
		fMWReduceTakeDamageByHero = GC.GetRelicValue01(CC.RelicKey.eDefMWRoomHero);
		fMWReduceTakeDamageByHeroMax = GC.GetRelicValue02(CC.RelicKey.eDefMWRoomHero);
		fGainRageOnUndead = GC.GetRelicValue01(CC.RelicKey.eUndeadIncAtk);
		fBonusRoomExpFromStore = GC.GetRelicValue01(CC.RelicKey.eUnknowRelic5);
		fReduceLoseHPFromEvent = GC.GetRelicValue01(CC.RelicKey.eTreasureMap);
		// Miss chances are 1 minus the product of two reduce-multiply results, so both upgrade
		// lines raise the chance together.
		fMonsterBuffAddMissChance = 1.0 - GC.GetReduceMultiply(BData.GetHeroUpgradeCardValue1(CC.HeroUpgradeKey.eHUMonBuffMissRate1), GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUMonBuffMissRate1)) * GC.GetReduceMultiply(BData.GetHeroUpgradeCardValue1(CC.HeroUpgradeKey.eHUMonBuffMissRate2), GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUMonBuffMissRate2));
		fHeroDebuffAddMissChance = 1.0 - GC.GetReduceMultiply(BData.GetHeroUpgradeCardValue1(CC.HeroUpgradeKey.eHUHeroDebuffPenRateUp1), GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUHeroDebuffPenRateUp1)) * GC.GetReduceMultiply(BData.GetHeroUpgradeCardValue1(CC.HeroUpgradeKey.eHUHeroDebuffPenRateUp2), GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUHeroDebuffPenRateUp2));
		// The compound value depends only on how many hero upgrades are owned, and is used only
		// under difficulty flag 35 in both hero HP and attack.
		double upgradeCompound = GC.CompoundInterest(1.0, 1.0, current.dictHeroUpgrade.Count);
		// The battle ability bonus multiplies the three battle ability upgrades and is shared by
		// hero HP and attack.
		double battleAbilityBonus = (1.0 + GC.GetIncreaseMultiply(BData.GetHeroUpgradeCardValue1(CC.HeroUpgradeKey.eHUHeroBattleAbilityUp1), GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUHeroBattleAbilityUp1))) * (1.0 + GC.GetIncreaseMultiply(BData.GetHeroUpgradeCardValue1(CC.HeroUpgradeKey.eHUHeroBattleAbilityUp2), GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUHeroBattleAbilityUp2))) * (1.0 + GC.GetIncreaseMultiply(BData.GetHeroUpgradeCardValue1(CC.HeroUpgradeKey.eHUHeroBattleAbilityUp3), GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUHeroBattleAbilityUp3)));
		// In the HP upgrade term, 2 minus the product of (1 − v)^n gives 1 with no upgrades and
		// 1.1 for a single upgrade worth 0.1. Under flag 28 at reference day 100, the day term is
		// 1.1^2 = 1.21. Flag 29 adds its value once per owned upgrade.
		fHeroBonusHP *= battleAbilityBonus * ((GC.CheckDifficult(35) ? upgradeCompound : 1.0) * (double)(GC.CheckDifficult(31) ? 3 : 1) * (double)(GC.CheckDifficult(21) ? 2.4f : 1f) * (double)(GC.CheckDifficult(28) ? Mathf.Pow(1.1f, (int)GC.nRefDay * 0.01f + 1f) : 1f) * (double)(2f - Mathf.Pow(1f - BData.GetHeroUpgradeData(CC.HeroUpgradeKey.eHUHeroHPUp1).fValue, GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUHeroHPUp1)) * Mathf.Pow(1f - BData.GetHeroUpgradeData(CC.HeroUpgradeKey.eHUHeroHPUp2).fValue, GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUHeroHPUp2)) * Mathf.Pow(1f - BData.GetHeroUpgradeData(CC.HeroUpgradeKey.eHUHeroHPUp3).fValue, GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUHeroHPUp3))) * (double)(1f - (GC.isBookRead(CC.BookKey.eChemiBioWeapon1) ? GC.GetBookReadValue(CC.BookKey.eChemiBioWeapon1) : 0f)) * (double)(1f - (GC.isBookRead(CC.BookKey.eChemiBioWeapon3) ? GC.GetBookReadValue(CC.BookKey.eChemiBioWeapon3) : 0f)) * (double)(1f - GC.GetWorldValue(CC.WorldKey.eReduceUnitHP)) * (double)(1f + (GC.CheckDifficult(11) ? GC.GetDifficultValue(11) : 0f)) * (double)(1f + (GC.CheckDifficult(29) ? (float)current.dictHeroUpgrade.Count * GC.GetDifficultValue(29) : 0f)) * (double)(1f - GC.GetWorldValue(CC.WorldKey.eReduceHeroHP))) * (1.0 + GC.GetCustomDifficultFactor2(CC.CustomDifficultKey.eElite)) * (1.0 + (double)GC.GetGoddessValue01(CC.GoddessType.eHeroBattleAbility));
		if (GC.CheckGoddess(CC.GoddessType.eGoddessGiant))
		{
			fHeroBonusHP *= 1.0 + (double)GC.GetGoddessValue01(CC.GoddessType.eGoddessGiant);
		}
		if (GC.CheckRelic(CC.RelicKey.eFallenDragon))
		{
			fHeroBonusHP *= 1.0 - (double)GC.GetRelicValue01(CC.RelicKey.eFallenDragon);
		}
		// Rush mode multiplies hero HP by the double nearest to the float 1.3. Attack gets the
		// same factor below.
		if (current.eBattleMode == CC.BattleMode.eRush)
		{
			fHeroBonusHP *= 1.2999999523162842;
		}
		// Attack mirrors the HP formula with its own upgrade keys and books. Difficulty flag 31
		// gives ×1.5 here instead of ×3, and the day term reads nDay rather than nRefDay.
		fHeroBonusAtk *= battleAbilityBonus * ((GC.CheckDifficult(35) ? upgradeCompound : 1.0) * (double)(GC.CheckDifficult(31) ? 1.5f : 1f) * (double)(GC.CheckDifficult(21) ? 1.5f : 1f) * (double)(GC.CheckDifficult(28) ? Mathf.Pow(1.1f, (float)GC.nDay * 0.01f + 1f) : 1f) * (double)(2f - Mathf.Pow(1f - BData.GetHeroUpgradeData(CC.HeroUpgradeKey.eHUHeroAtkUp1).fValue, GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUHeroAtkUp1)) * Mathf.Pow(1f - BData.GetHeroUpgradeData(CC.HeroUpgradeKey.eHUHeroAtkUp2).fValue, GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUHeroAtkUp2)) * Mathf.Pow(1f - BData.GetHeroUpgradeData(CC.HeroUpgradeKey.eHUHeroAtkUp3).fValue, GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUHeroAtkUp3))) * (double)(1f - (GC.isBookRead(CC.BookKey.eChemiBioWeapon2) ? GC.GetBookReadValue(CC.BookKey.eChemiBioWeapon2) : 0f)) * (double)(1f - (GC.isBookRead(CC.BookKey.eChemiBioWeapon4) ? GC.GetBookReadValue(CC.BookKey.eChemiBioWeapon4) : 0f)) * (double)(1f - GC.GetWorldValue(CC.WorldKey.eReduceUnitAtk)) * (double)(1f - GC.GetWorldValue(CC.WorldKey.eReduceHeroAtk))) * (1.0 + GC.GetCustomDifficultFactor2(CC.CustomDifficultKey.eElite)) * (1.0 + (double)GC.GetGoddessValue01(CC.GoddessType.eHeroBattleAbility));
		if (GC.CheckGoddess(CC.GoddessType.eGoddessAttack))
		{
			fHeroBonusAtk *= 1.0 + (double)GC.GetGoddessValue01(CC.GoddessType.eGoddessAttack);
		}
		if (GC.CheckRelic(CC.RelicKey.eRdcAtkAllHero))
		{
			fHeroBonusAtk *= 1.0 - (double)GC.GetRelicValue01(CC.RelicKey.eRdcAtkAllHero);
		}
		if (GC.CheckRelic(CC.RelicKey.eFallenDragon))
		{
			fHeroBonusAtk *= 1.0 - (double)GC.GetRelicValue01(CC.RelicKey.eFallenDragon);
		}
		if (current.eBattleMode == CC.BattleMode.eRush)
		{
			fHeroBonusAtk *= 1.2999999523162842;
		}
		// The hero-size flag follows the giant goddess. The giant world option sets the all-size
		// flag and doubles hero attack and HP as well as unit HP and attack rates, after all
		// earlier multipliers.
		GC.bHeroBig = (GC.CheckGoddess(CC.GoddessType.eGoddessGiant));
		GC.bAllBig = false;
		if (GC.CheckPlayerWorld(CC.WorldKey.eGiantWorld))
		{
			GC.bAllBig = true;
			fHeroBonusAtk *= 2.0;
			fHeroBonusHP *= 2.0;
			fUnitBonusAtkRate *= 2.0;
			fUnitBonusHPRate *= 2f;
		}
		// Boss multipliers default to 3, 1.6 and 1.6. Flag 31 is checked after flag 30, so when
		// both are set the boss values are 10, 2 and 2.
		fBossHeroBonusHP = 3f;
		fBossHeroBonusAtk = 1.6f;
		fBossHeroBonusSpd = 1.6f;
		if (GC.CheckDifficult(30))
		{
			fBossHeroBonusHP = 15f;
			fBossHeroBonusAtk = 3f;
			fBossHeroBonusSpd = 3f;
		}
		if (GC.CheckDifficult(31))
		{
			fBossHeroBonusHP = 10f;
			fBossHeroBonusAtk = 2f;
			fBossHeroBonusSpd = 2f;
		}
		// Special hero multipliers chain: flag 31 gives ×1.5 HP and ×1.3 attack, then flags 8 and
		// 1 each add their own difficulty value.
		fSpecialHeroBonusHP = 1f;
		fSpecialHeroBonusAtk = 1f;
		if (GC.CheckDifficult(31))
		{
			fSpecialHeroBonusHP *= 1.5f;
			fSpecialHeroBonusAtk *= 1.3f;
		}
		if (GC.CheckDifficult(8))
		{
			fSpecialHeroBonusHP *= 1f + GC.GetDifficultValue(8);
		}
		if (GC.CheckDifficult(1))
		{
			fSpecialHeroBonusAtk *= 1f + GC.GetDifficultValue(1);
		}
		// Unit speed reduction multiplies two compounding upgrades and a world value. The broken
		// egg and fatigue may then lower it further.
		fUnitReduceSpd = Mathf.Pow(1f - BData.GetHeroUpgradeData(CC.HeroUpgradeKey.eHUMonActionSpdRed1).fValue, GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUMonActionSpdRed1)) * Mathf.Pow(1f - BData.GetHeroUpgradeData(CC.HeroUpgradeKey.eHUMonActionSpdRed2).fValue, GC.GetHeroUpgradeCount(CC.HeroUpgradeKey.eHUMonActionSpdRed2));
		fUnitReduceSpd *= 1f - GC.GetWorldValue(CC.WorldKey.eReduceUnitSpd);
		// The broken egg scales HP, attack and defence rates and unit speed by the same fraction.
		if (GC.CheckRelic(CC.RelicKey.eBrokenEgg))
		{
			fUnitBonusHPRate *= 1f - GC.GetRelicValue01(CC.RelicKey.eBrokenEgg);
			fUnitBonusAtkRate *= 1f - GC.GetRelicValue01(CC.RelicKey.eBrokenEgg);
			fUnitBonusDefRate *= 1f - GC.GetRelicValue01(CC.RelicKey.eBrokenEgg);
			fUnitReduceSpd *= 1f - GC.GetRelicValue01(CC.RelicKey.eBrokenEgg);
		}
		int fatigue = GC.GetInt(CC.ValueKey.eFatigue);
		if (fatigue > 0)
		{
			// Fatigue divides unit speed by 1 plus 1% per point: 25 fatigue divides it by 1.25.
			fUnitReduceSpd /= 1f + (float)fatigue * 0.01f;
		}
		fUnitBonusSpd *= (1f + GC.GetWorldValue(CC.WorldKey.eBonusMonSpd)) * (1f + GC.GetMWBeyondValue(CC.BeyondTSKey.eTSMonsterASP));
		if (GC.CheckGoddess(CC.GoddessType.eGoddessHeroAttackSpeed))
		{
			fHeroBonusSpd *= 1f + GC.GetGoddessValue01(CC.GoddessType.eGoddessHeroAttackSpeed);
		}
		// Monster rage combines the shared double-rage world value with a monster-only one, so
		// both together give 2 × 2 = 4 when each value is 1.
		fBonusBuffRageHero = 1f + GC.GetWorldValue(CC.WorldKey.eDoubleUnitRage);
		fBonusBuffRageMonster = (1f + GC.GetWorldValue(CC.WorldKey.eDoubleUnitRage)) * (1f + GC.GetWorldValue(CC.WorldKey.eMonsterDoubleRage));
		fBonusBuffRegenMonster = 1f + GC.GetWorldValue(CC.WorldKey.eMonsterDoubleRegen);
		fBonusBuffArmorMonster = 1f + GC.GetWorldValue(CC.WorldKey.eMonsterDoubleArmor);
		fBonusBuffBurnHero = 1f + GC.GetWorldValue(CC.WorldKey.eHeroDoubleBurn);
		fBonusBuffPoisonHero = 1f + GC.GetWorldValue(CC.WorldKey.eHeroDoublePoison);
		fBonusBuffCorpseHero = 1f + GC.GetWorldValue(CC.WorldKey.eHeroDoubleCorpsebomb);
		fBonusBuffShockHero = 1f + GC.GetWorldValue(CC.WorldKey.eHeroDoubleShock);
		fMWHealBonus = 1f + GC.GetRelicValue01(CC.RelicKey.eAromaticVinegar);
		// These fields are set only when some placed monster carries the matching skill, so they
		// are cleared first to come out false or zero when none does.
		GC.nHaveFallenHeroCount = 0;
		GC.nHaveFallenHeroGrades = 0;
		GC.bHeroDoubleBurn = false;
		GC.bHeroDoubleSlow = false;
		GC.bHeroDoubleShock = false;
		GC.bHeroDoubleCorpsebomb = false;
		GC.bHeroDoublePoison = false;
		GC.fGainSoulChanceOnTrapKill = 0f;
		GC.nGainSoulOnTrapKill = 0;
		GC.bDazeAffectToMonster = false;
		GC.nHeroGainWebOnDamaged = 0;
		GC.bHeroGainBetrayOnDamagedWithCharm = false;
		GC.nHeroGainStunOnAttackHero = 0;
		GC.nAddStackStiffStunEntangle = 0;
		GC.fAddDmgToCC = 0f;
		GC.bConfuseIgnoreImmune = false;
		GC.fIncDmgPerConfuse = 0f;
		GC.fBurnConsumeRateOnDamaged = 0f;
		GC.fConsumeBurnToDmgRate = 0f;
		GC.fIncDmgPerVulnerable = 0f;
		GC.fIncRagePerHate = 0f;
		GC.fTrapBonusDamageBySoulRate = 0f;
		GC.fMonsterBonusATkBySoulRate = 0f;
		GC.nHeroGainOverweightOnDamaged = 0;
		GC.fShockBonusPerRecharge = 0f;
		GC.fIncDmgPerLeakage = 0f;
		GC.fReduceHideChanceOnDamaged = 0f;
		GC.bFocusMakeNoMissAttack = false;
		int mikoCount = 0;
		float alchemistBonus = 0f;
		// Owned monsters are copied into a list. The skill key list is reused and cleared for each
		// monster so skills never carry over from the previous one.
		List<CC.PlayerMonsterData> hasMonsters = new List<CC.PlayerMonsterData>(current.dictMonster.Values);
		List<CC.SkillKey> keys = new List<CC.SkillKey>();
		for (int i4 = 0; i4 < hasMonsters.Count; i4++)
		{
			// Fallen hero count and grade total include every owned monster, even those skipped by
			// the battle area check below.
			if (BData.GetUnit(hasMonsters[i4].sID).eUnitType == CC.UnitType.eHeroFallen)
			{
				GC.nHaveFallenHeroCount++;
				GC.nHaveFallenHeroGrades += BData.GetUnit(hasMonsters[i4].sID).byGrade;
			}
			// A monster's skills are its own list plus the skills of its first equipment item, if
			// it has one.
			keys.Clear();
			keys.AddRange(hasMonsters[i4].listSkill);
			if (hasMonsters[i4].listEquipment.Count > 0)
			{
				keys.AddRange(hasMonsters[i4].listEquipment[0].listSkill);
			}
			// Monsters whose battle area uID is 0 add no skill effects.
			if (hasMonsters[i4].uBattleAreaUID == 0L)
			{
				continue;
			}
			// Alchemist values are summed across monsters and applied once after the loop.
			if (keys.Contains(CC.SkillKey.eFallenAlchemist))
			{
				alchemistBonus += BData.GetSkill(CC.SkillKey.eFallenAlchemist).fValue01;
			}
			if (keys.Contains(CC.SkillKey.eFallenEliteAlchemist))
			{
				fTrapDmgToPoison += BData.GetSkill(CC.SkillKey.eFallenEliteAlchemist).fValue01;
				fGainSporeChanceOnTrapEnter += BData.GetSkill(CC.SkillKey.eFallenEliteAlchemist).fValue02;
			}
			if (keys.Contains(CC.SkillKey.eThetisUpg))
			{
				GC.bDazeAffectToMonster = true;
			}
			if (keys.Contains(CC.SkillKey.eArachneUpg))
			{
				GC.nHeroGainWebOnDamaged = Mathf.RoundToInt(BData.GetSkill(CC.SkillKey.eArachneUpg).fValue01);
			}
			if (keys.Contains(CC.SkillKey.eCleopatraUpg))
			{
				GC.bHeroGainBetrayOnDamagedWithCharm = true;
			}
			// The zero or false guard lets only the first qualifying monster apply Shiva,
			// Sephiroth or Baphomet, so the stun damage multiplier is not compounded by later
			// owners.
			if (GC.nHeroGainStunOnAttackHero == 0 && keys.Contains(CC.SkillKey.eShivaUpg))
			{
				GC.nHeroGainStunOnAttackHero = Mathf.RoundToInt(BData.GetSkill(CC.SkillKey.eShivaUpg).fValue01);
				fHeroStunTakeDmg *= 1f + BData.GetSkill(CC.SkillKey.eShivaUpg).fValue02;
			}
			if (GC.nAddStackStiffStunEntangle == 0 && keys.Contains(CC.SkillKey.eSephirothUpg))
			{
				GC.nAddStackStiffStunEntangle = Mathf.RoundToInt(BData.GetSkill(CC.SkillKey.eSephirothUpg).fValue01);
				GC.fAddDmgToCC = 1f + BData.GetSkill(CC.SkillKey.eSephirothUpg).fValue02;
			}
			if (!GC.bConfuseIgnoreImmune && keys.Contains(CC.SkillKey.eBaphometUpg))
			{
				GC.bConfuseIgnoreImmune = true;
				GC.fIncDmgPerConfuse = BData.GetSkill(CC.SkillKey.eBaphometUpg).fValue01;
			}
			// Red wyvern and similar skills assign the same skill data each time, so several
			// owners give the same result as one.
			if (keys.Contains(CC.SkillKey.eRedWyvernUpg))
			{
				GC.fBurnConsumeRateOnDamaged = BData.GetSkill(CC.SkillKey.eRedWyvernUpg).fValue01;
				GC.fConsumeBurnToDmgRate = BData.GetSkill(CC.SkillKey.eRedWyvernUpg).fValue02;
			}
			if (keys.Contains(CC.SkillKey.eBoneDragonUpg))
			{
				// Bone dragon has no guard, so each owner multiplies weak reduction again: 0.5 ×
				// 0.8 × 0.8 = 0.32 for two owners with a value of 0.2.
				fHeroWeakRdcAtk *= 1f - BData.GetSkill(CC.SkillKey.eBoneDragonUpg).fValue01;
				GC.fIncDmgPerVulnerable = BData.GetSkill(CC.SkillKey.eBoneDragonUpg).fValue02;
			}
			if (keys.Contains(CC.SkillKey.eIgnisUpg))
			{
				GC.fIncRagePerHate = 1f + BData.GetSkill(CC.SkillKey.eIgnisUpg).fValue01;
			}
			if (keys.Contains(CC.SkillKey.eDeathCrowUpg))
			{
				// The soul ratio uses the final capacity computed after the altar loop. With 30
				// souls against 60 it is 0.5, and it is 0 when no altar set a capacity, which also
				// avoids dividing by zero.
				GC.fTrapBonusDamageBySoulRate = (GC.nDungeonMaxSoul > 0) ? (float)(long)GC.uRefSoul / (float)GC.nDungeonMaxSoul : 0f;
			}
			if (keys.Contains(CC.SkillKey.eSoulReaperUpg))
			{
				GC.fMonsterBonusATkBySoulRate = (GC.nDungeonMaxSoul > 0) ? (float)(long)GC.uRefSoul / (float)GC.nDungeonMaxSoul : 0f;
			}
			if (keys.Contains(CC.SkillKey.eDeepSeaShamanUpg))
			{
				GC.nHeroGainOverweightOnDamaged = Mathf.RoundToInt(BData.GetSkill(CC.SkillKey.eDeepSeaShamanUpg).fValue01);
			}
			if (keys.Contains(CC.SkillKey.eHermesUpg))
			{
				GC.fShockBonusPerRecharge = BData.GetSkill(CC.SkillKey.eHermesUpg).fValue01;
				GC.fIncDmgPerLeakage = BData.GetSkill(CC.SkillKey.eHermesUpg).fValue02;
			}
			if (keys.Contains(CC.SkillKey.eDimensionGirlUpg))
			{
				GC.fReduceHideChanceOnDamaged = BData.GetSkill(CC.SkillKey.eDimensionGirlUpg).fValue01;
				GC.bFocusMakeNoMissAttack = true;
			}
			// Valkyrie, death crow and soul reaper each add one per owning monster; the elite miko
			// adds its first buff value per owner.
			if (keys.Contains(CC.SkillKey.eFallenValkyrie))
			{
				GC.nCorruptOnTrap++;
			}
			if (keys.Contains(CC.SkillKey.eFallenEliteMiko))
			{
				GC.nCurseWeakVulnerableOnTrap += BData.GetSkill(CC.SkillKey.eFallenEliteMiko).arrBuffValue[0];
			}
			if (keys.Contains(CC.SkillKey.eDeathCrow))
			{
				GC.nHateOnSoulCollect++;
			}
			if (keys.Contains(CC.SkillKey.eSoulReaper))
			{
				GC.nHateTrapOnSoulCollect++;
			}
			// Each great elemental only turns its flag on; owning more than one of the same kind
			// changes nothing.
			if (keys.Contains(CC.SkillKey.eFireGreatElemental))
			{
				GC.bHeroDoubleBurn = true;
			}
			if (keys.Contains(CC.SkillKey.eWaterGreatElemental))
			{
				GC.bHeroDoubleSlow = true;
			}
			if (keys.Contains(CC.SkillKey.eNatureGreatElemental))
			{
				GC.bHeroDoublePoison = true;
			}
			if (keys.Contains(CC.SkillKey.eLightGreatElemental))
			{
				GC.bHeroDoubleShock = true;
			}
			if (keys.Contains(CC.SkillKey.eDarkGreatElemental))
			{
				GC.bHeroDoubleCorpsebomb = true;
			}
			// Miko owners are counted again here for the soul gain after the loop.
			if (keys.Contains(CC.SkillKey.eFallenEliteMiko))
			{
				mikoCount++;
			}
		}
		if (alchemistBonus > 0f)
		{
			// Summed alchemist values multiply trap damage once: two owners at 0.1 give ×1.2.
			fTrapBonusDmgRate *= 1f + alchemistBonus;
		}
		if (mikoCount > 0)
		{
			// The trap-kill soul chance is the skill value as is. The soul count scales with
			// owners and rounds up, so 0.5 × 3 = 1.5 gives 2.
			GC.fGainSoulChanceOnTrapKill = BData.GetSkill(CC.SkillKey.eFallenEliteMiko).fValue01;
			GC.nGainSoulOnTrapKill = Mathf.CeilToInt(BData.GetSkill(CC.SkillKey.eFallenEliteMiko).fValue02 * mikoCount);
		}
	}
}
