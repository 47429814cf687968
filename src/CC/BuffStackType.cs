namespace CC{// CC.BuffStackType
/// <summary>
/// There is no eNone, so a default-initialized field reads as eOneLast (0).
/// </summary>
public enum BuffStackType{// CC.BuffStackType
eOneLast = 0,
eStack = 1,
eMerge = 2,
}// end of enum CC.BuffStackType
}// end of namespace CC
