namespace CC{// CC.CustomDifficultKey
/// <summary>
/// Values 0 to 11 are explicit; eNone at -1 marks no option.
/// </summary>
public enum CustomDifficultKey{// CC.CustomDifficultKey
eNone = -1,
eLegend = 0,
eQuickly = 1,
eWise = 2,
eLucky = 3,
eBadLuck = 4,
eStupidity = 5,
eErosion = 6,
eBlessing = 7,
eElite = 8,
eCrowds = 9,
eSkilled = 10,
eInfinite = 11,
}// end of enum CC.CustomDifficultKey
}// end of namespace CC
