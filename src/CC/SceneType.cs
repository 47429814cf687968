/*
 * Scene kinds numbered without gaps from 0 to 9; eNone at -1 marks no scene, while the default
 * value 0 is eMonsterEquipmentSetting.
 */
namespace CC
{
    public enum SceneType
    {
        eNone = -1,

        eMonsterEquipmentSetting = 0,
        eMawangCompose = 1,
        eMonsterCompose = 2,
        eMonsterSkillChange = 3,
        eMonsterLevelUp = 4,
        eRoomLevelUp = 5,
        eMonsterEquipmentChange = 6,
        eEvent = 7,
        eDealers = 8,
        eStartOption = 9,
    }
}
