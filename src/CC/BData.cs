/*
 * Exposes game data lookups as static members that pass their arguments unchanged to the GC method
 * of the same purpose and return its result, so callers reach spellbook, monster, prisoner,
 * equipment, object, item ability, upgrade and corrupt hero data through this one class. It holds
 * no state of its own, so each property and method reads GC again on every call and nothing is
 * cached here.
 */
using System.Collections.Generic;
using System;
using CC;

namespace CC
{
    public static class BData
    {
        /// <summary>
        /// Re-read from GC on each access rather than stored, so it returns whatever GC holds at
        /// the time of the call.
        /// </summary>
        public static Dictionary<RewardKind, List<Reward>> dictReward { get { return GC.dictReward; } }
        #region 주문서
        public static List<SpellbookData> listSpellbook { get { return GC.listSpellbook; } }
        public static SpellbookData GetSpellbook(int nIdx)
        {
            return GC.GetSpellbook(nIdx);
        }
        public static SpellbookData GetSpellbookByShopID(int nID)
        {
            return GC.GetSpellbookByShopID(nID);
        }
        #endregion

        #region 몬스터
        public static MonsterData GetMonster(short sMon)
        {
            return GC.GetMonster(sMon);
        }

        public static MonsterData GetMonsterByHash(int nHash)
        {
            return GC.GetMonsterByHash(nHash);
        }

        public static bool CheckMonsterByHash(int nHash)
        {
            return GC.CheckMonsterByHash(nHash);
        }
        #endregion

        #region 감옥
        public static PrisonerData GetPrisoner(short sIndex)
        {
            return GC.GetPrisoner(sIndex);
        }

        public static List<short> GetListPrisonerSKillIcons(short sMon)
        {
            return GC.GetListPrisonerSkillIcons(sMon);
        }

        public static List<short> GetListCardSkillIcons()
        {
            return GC.GetListCardSkillIcons();
        }

        public static int GetPrisonerCnt()
        {
            return GC.GetPrisonerCnt();
        }

        public static List<PrisonerData> GetListPrisonerByName()
        {
            return GC.GetListPrisonerByName();
        }
        #endregion

        #region 장비
        /// <summary>
        /// bAddCache defaults to false and is passed through as given; what it changes is decided
        /// inside GC.
        /// </summary>
        public static EquipData GetEquip(short sID, bool bAddCache = false)
        {
            return GC.GetEquip(sID, bAddCache);
        }
        #endregion

        #region 오브젝트

        /// <summary> 성 업그레이드 오브젝트 데이터 </summary>
        public static ObjectData GetActObject(short sID)
        {
            return GC.GetActObject(sID);
        }
        #endregion

        #region 보물상자
        public static ItemAbilityData GetItemAbility(short sID)
        {
            return GC.GetItemAbility(sID);
        }
        #endregion

        #region 업그레이드
        public static UpgradeData GetUpgrade(short sID)
        {
            return GC.GetUpgrade(sID);
        }
        #endregion

        #region 사로잡은 영웅
        public static CorruptHeroData GetCorruptHeroData(short sID)
        {
            return GC.GetCorruptHeroData(sID);
        }
        #endregion
    }
}
