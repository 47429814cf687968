namespace CC{// CC.DicKinds
/// <summary>
/// eNone is -1; the encyclopedia kinds run 0 to 11 with explicit values.
/// </summary>
public enum DicKinds{// CC.DicKinds
eNone = -1,
eMonster = 0,
eHero = 1,
eRelic = 2,
eRoom = 3,
eEquipment = 4,
eFallenHero = 5,
eSkill = 6,
eWorld = 7,
eEvent = 8,
eRoomComponent = 9,
eHeroUpgrade = 10,
ePrisoner = 11,
}// end of enum CC.DicKinds
}// end of namespace CC
