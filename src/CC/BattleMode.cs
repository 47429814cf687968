namespace CC{// CC.BattleMode
/// <summary>
/// eNone is -1, leaving 0 for the normal mode.
/// </summary>
public enum BattleMode{// CC.BattleMode
eNone = -1,
eNormal = 0,
eChallenge = 1,
eRush = 2,
}// end of enum CC.BattleMode
}// end of namespace CC
