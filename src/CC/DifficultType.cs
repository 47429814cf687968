namespace CC{// CC.DifficultType
/// <summary>
/// There is no eNone, so a default-initialized value is eNormal (0).
/// </summary>
public enum DifficultType{// CC.DifficultType
eNormal = 0,
eHard = 1,
eOrdeal = 2,
eLegend = 3,
eMyth = 4,
}// end of enum CC.DifficultType
}// end of namespace CC
