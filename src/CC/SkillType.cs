/*
 * Skill kinds as int constants from 0 to 12, with eNone at -1; default(SkillType) is eActive,
 * value 0.
 */
namespace CC
{
    public enum SkillType
    {
        eNone = -1,

        eActive = 0,
        ePassive = 1,
        eDamaged = 2,
        eDeal = 3,
        eAttack = 4,
        eDead = 5,
        eVisit = 6,
        eImmune = 7,
        eStart = 8,
        eDungeonVisit = 9,
        eDmgNDeal = 10,
        eDungeonDead = 11,
        eNormal = 12
    }
}
