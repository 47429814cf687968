namespace CC{// CC.DamageSource
/// <summary>
/// eHeal is listed as a damage source at 6, so a value of this type may stand for healing.
/// </summary>
public enum DamageSource{// CC.DamageSource
eNone = -1,
eMawang = 0,
eMonster = 1,
eTrap = 2,
eBuff = 3,
eEtc = 4,
eSkill = 5,
eHeal = 6,
}// end of enum CC.DamageSource
}// end of namespace CC
