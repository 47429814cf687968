namespace CC{// CC.BuffInvoke
/// <summary>
/// -1 means no invocation; the three real values are 0 to 2.
/// </summary>
public enum BuffInvoke{// CC.BuffInvoke
eNone = -1,
eHeroBuff = 0,
eMonsterDebuff = 1,
eHeroImmune = 2,
}// end of enum CC.BuffInvoke
}// end of namespace CC
