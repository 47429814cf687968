/*
 * Four skill action kinds numbered 0 to 3, with eNone at -1.
 */
namespace CC
{
    public enum SkillActionType
    {
        eNone = -1,
        eAttack = 0,
        eHeal = 1,
        eBuff = 2,
        eSpecial = 3,
    }
}
