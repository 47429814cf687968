/*
 * Shop entries as int constants, numbered without gaps from 0 to 40, with eNone at -1 below that
 * range.
 */
namespace CC
{
    public enum ShopID
    {
        /// <summary>
        /// Since default(ShopID) is 0, an unassigned value reads as eOriMawangPack; eNone appears
        /// only when set explicitly.
        /// </summary>
        eNone = -1,

        eOriMawangPack = 0,
        eOriAutoPack = 1,
        eOriMawangFullPack = 2,
        eOriBoostPack = 3,
        eOriMonsterPack = 4,
        eOriMonsterFullPack = 5,
        eOriRoomPack = 6,
        eOriDungeonPack = 7,
        eOriRebecca = 8,
        eOriEmma = 9,
        eOriTania = 10,
        eOriFloria = 11,
        eOriMeriel = 12,
        eOriInheritMonster = 13,
        /// <summary>
        /// The eAwk entries begin at 14, right after the eOri block at 0 to 13; the later ones at
        /// 34 and 38 sit among the skin packs.
        /// </summary>
        eAwkMawangPack = 14,
        eAwkMawangFullPack = 15,
        eAwkEquipPack = 16,
        eAwkSkillPack = 17,
        eAwkRoomPack = 18,
        eAwkDungeonPack = 19,
        eAwkMonContainer = 20,
        eAwkRoomContainer = 21,
        eKrMWSkinPack = 22,
        eCnMWSkinPack = 23,
        eJpMWSkinPack = 24,
        eBeachSkinPack = 25,
        eTortureBasicPack = 26,
        eTortureAdvancedPack = 27,
        eTortureFullPack = 28,
        eHalloweenSkinPack = 29,
        eWinterSkinPack = 30,
        eLittleSkinPack = 31,
        eAdventureBasicPack = 32,
        eAdventureMasterPack = 33,
        eAwkIreaPack = 34,
        eWeddingSkinPack = 35,
        eMythStartPack = 36,
        eMythFullPack = 37,
        eAwkViperPack = 38,
        eLightSkinPack = 39,
        /// <summary>
        /// This is the highest value, so a new entry added with value 41 leaves every existing
        /// number unchanged.
        /// </summary>
        eDarkSkinPack = 40,
    }
}
