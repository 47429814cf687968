namespace CC{// CC.Element
/// <summary>
/// eNone at -1 lets a value carry no element while the five elements keep 0 to 4.
/// </summary>
public enum Element{// CC.Element
eNone = -1,
eDark = 0,
eLight = 1,
eFire = 2,
eWater = 3,
eNature = 4,
}// end of enum CC.Element
}// end of namespace CC
