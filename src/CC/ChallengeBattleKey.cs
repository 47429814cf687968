namespace CC{// CC.ChallengeBattleKey
/// <summary>
/// eNone is -1; the real challenges run 0 to 8.
/// </summary>
public enum ChallengeBattleKey{// CC.ChallengeBattleKey
eNone = -1,
eMetronome = 0,
eChoiceAB = 1,
eCareMawang = 2,
ePoorTenant = 3,
eBreakIllusion = 4,
eUnknownFate = 5,
eEarthquake = 6,
ePrimitiveBattle = 7,
eFixedFate = 8,
}// end of enum CC.ChallengeBattleKey
}// end of namespace CC
