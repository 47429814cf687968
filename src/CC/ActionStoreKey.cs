namespace CC{// CC.ActionStoreKey
/// <summary>
/// Values are explicit, so reordering names keeps their numbers; a new entry needs the next unused
/// number.
/// </summary>
public enum ActionStoreKey{// CC.ActionStoreKey
eNone = -1,
eEgg = 0,
eMonCompose = 1,
eMWCompose = 2,
eBuildPack = 3,
eRoomModi = 4,
eMonModi = 5,
eMonSale = 6,
eMonLvUp = 7,
eRoomLvUp = 8,
eEquipPack = 9,
eEquipChange = 10,
eEquipRemove = 11,
eRoomComponent = 12,
/// <summary>
/// The 5 and 10 variants are separate keys rather than a count, so each bulk level-up has its own
/// value.
/// </summary>
eMonLvUp5 = 13,
eMonLvUp10 = 14,
eRoomLvUp5 = 15,
eRoomLvUp10 = 16,
eRoomLvUpPack = 17,
eMonsterLvUpPack = 18,
}// end of enum CC.ActionStoreKey
}// end of namespace CC
