/*
 * Plain data records for powers, skills, rooms, level-ups, shops, blueprints and start options,
 * filled in elsewhere and read by UI such as DicItem. Most records carry an enum key. Their name
 * and description properties build a lookup key from a fixed prefix plus that enum's ToString()
 * text and pass it to BData.GetStrings on every read, so nothing is cached and a change in the
 * string table shows at once. Sprite properties likewise call ResourceMgr with the key's name each
 * time they are read.
 */
using System.Collections.Generic;
using CC;

namespace CC
{
    public class PowerData
    {
        public PowerKey eID;
        /// <summary>
        /// Computed on every access from the enum member's name, so renaming a PowerKey member
        /// changes the lookup key and the string table entries must be renamed with it.
        /// </summary>
        public string strName { get { return BData.GetStrings("POWER_" + eID.ToString()); } }
        public string strDesc { get { return BData.GetStrings("PWRDSC_" + eID.ToString()); } }
        public string strReplace;
        public TargetFindType eTarget;
        public int nMinLevel;
        public int nCost;
        public float fDmg;
        public float fAtk;
        public float fValueAtk;
        public float fValue01;
        public float fValue02;
        public float fValue03;
        public BuffKey[] arrBuffKey;
        public int[] arrBuffValue;
        /// <summary>
        /// Not stored: each read repeats the ResourceMgr lookup by the key's name.
        /// </summary>
        public UnityEngine.Sprite sprite { get { return ResourceMgr.GetPowerSprite(eID.ToString()); } }
        public string strSound;
        public string strEffect;
        public short sUserID;
    }
    public class SkillData
    {
        public SkillKey eID;
        public string strName { get { return BData.GetStrings("SKILL_" + eID.ToString()); } }
        public string strDesc { get { return BData.GetStrings("SKLDSC_" + eID.ToString()); } }
        public UnitType eUnit;
        public SkillType eType;
        public TargetFindType eTarget;
        public bool bLearnable;
        public bool bLearnableHero;
        public int nGrade;
        public int nCharge;
        public int nRepeat;
        public int nCooldown;
        public float fDamage;
        public float fHeal;
        public float fAtkFac;
        public float fValueAtk;
        public float fValue01;
        public float fV1LvFac;
        public float fValue02;
        public BuffKey[] arrBuffKey;
        public int[] arrBuffValue;
        public float[] arrBuffAtkFac;
        public BuffKey[] arrStartBuffKey;
        public int[] arrStartBuffValue;
        public float[] arrStartBuffAtkFac;
        public List<BuffKey> listRemoveBuff;
        public List<BuffKey> listImmuneBuff;
        public string strSound;
        public string strEffect;
        public bool bLock;
    }
    /// <summary>
    /// Unlike the other records, name and description here are plain fields set directly rather
    /// than looked up from the string table.
    /// </summary>
    public class BlueprintData
    {
        public string strID;
        public string strName;
        public string strDesc;
    }
    public class ShopData
    {
        public ShopID eID;
        /// <summary>
        /// A shop record holds only its key; both text properties are derived from it.
        /// </summary>
        public string strName { get { return BData.GetStrings("SHOP_" + eID.ToString()); } }
        public string strDesc { get { return BData.GetStrings("SHOPDSC_" + eID.ToString()); } }
    }
    public class RoomData
    {
        public RoomKey eRoomKey;
        public string strName { get { return BData.GetStrings("ROOM_" + eRoomKey.ToString()); } }
        public string strDesc { get { return BData.GetStrings("RUMDSC_" + eRoomKey.ToString()); } }
        public RoomType eRoomType;
        public MawangKey eMawang;
        public bool bLock;
        public bool bShowDic;
        public bool bInherit;
        public bool bActive;
        public bool bUnique;
        public string strIconSprite;
        public UnityEngine.Sprite imgRoom { get { return ResourceMgr.GetRoomSprite(eRoomKey.ToString()); } }
        public int nExp;
        public float fExpPow;
        public byte byGrade;
        public int nPrice;
        public int nMaxLevel;
        public int nBatchHero;
        public int nBatchMonster;
        public float fDamage;
        public float fDamageGrow;
        public float fDamageBonus;
        public float fValue01;
        public float fGrow01;
        public float fValue02;
        public float fGrow02;
        public float fEnterTimer;
        public float fAutoTimer;
        public TargetFindType eBuffTarget;
        public BuffKey[] arrBuffKey;
        public int[] arrBuffValue;
        public int[] arrBuffGrow;
        public string strSound;
        public string strEffect;
        /// <summary>
        /// DicItem.InitRoom reads listRecipe.Count to choose between the modified-room and
        /// plain-room unlock lists, so this list must be non-null for any room shown there.
        /// </summary>
        public List<RoomKey> listRecipe;
        public Dictionary<RoomKey, int> dictRecipe;
        public bool bSlowTrap;
        public bool bPoisonTrap;
        public bool bTrap;
        public bool bPrison;
        public bool bAlter;
        public int nMinDifficult;
        public bool bEvent;
    }
    public class LevelUpData
    {
        public LevelUpKey eID;
        public string strName { get { return BData.GetStrings("LVUP_" + eID.ToString()); } }
        public string strDesc { get { return BData.GetStrings("LVUPDSC_" + eID.ToString()); } }
        public int nRate;
        public float fValue;
        public int nCost;
    }
    public class StartOptionData
    {
        public EventKey eKey;
        public string[] arrCmd;
        public EventKey[] arrSubDist;
    }
}
