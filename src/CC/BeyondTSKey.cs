/*
 * Enumerates keyed options, each with an explicit integer value from 0 through 59 in one unbroken
 * run, while eNone at -1 sits outside that run as the no-selection value.
 */
namespace CC{// CC.BeyondTSKey
public enum BeyondTSKey{// CC.BeyondTSKey
/// <summary>
/// Minus one keeps the empty case apart from every real member, so default(BeyondTSKey), which is
/// 0, is eTSPreventBetrayReduce and not eNone.
/// </summary>
eNone = -1,
eTSPreventBetrayReduce = 0,
eTSAddDmgCharm = 1,
eTSObeyEfficiency = 2,
eTSAddDmgObey = 3,
eTSCharmIgnoreImmune = 4,
eTSCharmOnDamaged = 5,
eTSVampDealDmg = 6,
eTSVampMakeArmor = 7,
eTSPreventVampReduce = 8,
eTSBloodlustMakeRage = 9,
eTSVampOverHealMakeRegen = 10,
eTSVampAbsorbDmg = 11,
eTSUndeadHeal = 12,
eTSUndeadMakeShield = 13,
eTSCorpsebombActivatedOnDamaged = 14,
eTSImmortalRageEfficiency = 15,
eTSCorpsebombWideRange = 16,
eTSCorpsebombEfficiency = 17,
eTSMoreRage = 18,
eTSUnforgivingReduceTakeDmg = 19,
eTSPreventRageReduce = 20,
eTSUnforgivingOnAttack = 21,
eTSReduceEnemyRageEfficiency = 22,
eTSRageEfficiency = 23,
eTSBurnReduceArmor = 24,
eTSReduceEnemyHealAmount = 25,
eTSIgnoreEnemyEvade = 26,
eTSReduceEnemyHasteEfficiency = 27,
eTSReduceSlowEfficiency = 28,
eTSBurnAddDmgOnDealDmg = 29,
eTSSeedAddSeed = 30,
eTSStartSeed = 31,
eTSRegenAddDmg = 32,
eTSAddDmgToArmor = 33,
eTSRegenRemoveDebuff = 34,
eTSIncHealAmount = 35,
eTSFrostbiteEfficiency = 36,
eTSDazeEfficiency = 37,
eTSSlowReduceMoveSpd = 38,
eTSDazeMakeMissOnAttack = 39,
eTSTrapMakeFrostbite = 40,
eTSTrapMakeSlow = 41,
eTSAddRechargeOnDamaged = 42,
eTSShockAddDmgToArmor = 43,
eTSShockAddStiff = 44,
eTSLeakageAddStiff = 45,
eTSAddDmgToStun = 46,
eTSShockEfficiency = 47,
eTSPreventPoisonReduce = 48,
eTSPoisonEfficiency = 49,
eTSPoisonTrapPowerUp = 50,
eTSRageAddPoison = 51,
eTSAddDmgToStiff = 52,
eTSReduceEnemyPoisonEfficiency = 53,
eTSManaRegen = 54,
eTSTrapDamage = 55,
eTSMonsterASP = 56,
eTSMoreGold = 57,
eTSMoreSoul = 58,
/// <summary>
/// With values 0 to 59 there are 60 real members; a new member needs a value not already taken,
/// because C# accepts duplicate enum values without error.
/// </summary>
eTSMWAtk = 59,
}// end of enum CC.BeyondTSKey
}// end of namespace CC
