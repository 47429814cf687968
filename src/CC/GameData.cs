/*
 * Defines the game's data records. Table-row classes describe content such as rooms, books,
 * equipment, events, relics and store packs, while [Serializable] player classes hold a player's
 * own records and progress, keyed back to those rows. Most derived properties build a lookup key
 * from a prefix plus an enum name or a string field, then resolve it through BData.GetStrings for
 * text or ResourceMgr for sprites and controllers. Player records call BData and GC for table
 * limits, random draws, experience requirements and area lists. Several counters use ObscuredTypes
 * so their values stay encrypted in memory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace CC
{
    /// <summary>
    /// A reward or cost entry. objValue and objValue2 are untyped, so a reader must know which type
    /// was stored in them.
    /// </summary>
    public class BattleReward
    {
        public CardCmd          eCmd;
        public RelicKey         eUseRelic = RelicKey.eNone;
        public int              nUseRelicCount;
        public object            objValue;
        public object            objValue2;
    }

    /// <summary>
    /// Each row holds two base, grow and multiple triples, plus a reward base and grow, with levels
    /// capped by nMaxLv.
    /// </summary>
    public class CustomDifficultData
    {
        public CustomDifficultKey eKey;
        public double             fBase1;
        public double             fGrow1;
        public double             fMultiple1;
        public double             fBase2;
        public double             fGrow2;
        public double             fMultiple2;
        public int                nMaxLv;
        public double             fRewardBase;
        public double             fRewardGrow;

        /// <summary>
        /// Text keys join a fixed prefix to the enum member name, so renaming an enum member
        /// changes which localized string is found.
        /// </summary>
        public string strName { get { return BData.GetStrings("CUSTOMDIFF_" + eKey.ToString()); } }
        public string strDesc { get { return BData.GetStrings("CUSTOMDIFFDESC_" + eKey.ToString()); } }
    }

    public class RoomComponentData
    {
        public RoomComponentKey eKey;
        public RoomType         eType;
        public float             fValue;
        public float             fMaxValue;
        public bool bLock;
        public int nMinDifficult;

        /// <summary>
        /// The sprite is looked up by the bare member name, and the text keys use the RUMCOMPONENT
        /// prefix exactly as spelled here.
        /// </summary>
        public Sprite icon { get { return ResourceMgr.GetRoomComponent(eKey.ToString()); } }
        public string strName { get { return BData.GetStrings("RUMCOMPONENT_" + eKey.ToString()); } }
        public string strDesc { get { return BData.GetStrings("RUMCOMPONENTDESC_" + eKey.ToString()); } }
    }

    [Serializable]
    public class PlayerRoomComponentData
    {
        public RoomComponentKey eKey = RoomComponentKey.eNone;
        public float             fRandomValue = -1f;

        /// <summary>
        /// Computed on every read from the stored roll through GC.GetRoomComponentValue, so only
        /// eKey and fRandomValue are saved.
        /// </summary>
        public float fValue { get { return GC.GetRoomComponentValue(eKey, fRandomValue); } }
    }

    /// <summary>
    /// Unlike most table rows, its name and description are stored directly instead of being built
    /// from keys.
    /// </summary>
    public class BeyondTSData
    {
        public BeyondTSKey      eKey;
        public bool bPercent;
        public float             fValue;
        public int               nMax;
        public List<BuffKey>     listBuff;
        public string            strName;
        public string            strDesc; 
    }

    public class MessageContent
    {
        public ItemType eType;
        public string strName;
        public string strMessageType;

        public MessageContent(ItemType eType, string strName, string strMessageType)
        {
            this.eType = eType;
            this.strName = strName;
            this.strMessageType = strMessageType;
        }
    }

    public class WorldData
    {
        public WorldKey        eKey;
        public float           fValue;
        public BuffKey         eBuff;
        public int             nChance;
        public bool            bReduceNormal;
        public bool            bLock;

        public string strName { get { return BData.GetStrings("WORLD_" + eKey.ToString()); } }
        public string strDesc { get { return BData.GetStrings("WORLDDSC_" + eKey.ToString()); } }
        /// <summary>
        /// The sprite uses the bare key name, while the icon appends Icon and comes from the
        /// rebirth store icon group.
        /// </summary>
        public Sprite sprite { get { return ResourceMgr.GetEtcSprite(eKey.ToString()); } }
        public Sprite icon { get { return ResourceMgr.GetRebirthStoreIcon(eKey.ToString() + "Icon"); } }
    }

    /// <summary>
    /// Sorts torture tools into named outcome lists for the one hero identified by sHeroID.
    /// </summary>
    public class TortureEffectData
    {
        public Int16 sHeroID;
        public List<TortureToolKey> listBest;
        public List<TortureToolKey> listNice;
        public List<TortureToolKey> listNormal;
        public List<TortureToolKey> listBad;
        public List<TortureToolKey> listFail;
        public List<TortureToolKey> listImmune;//면역
    }

    public class TortureToolData
    {
        public TortureToolKey eKey;
        public bool            bBasic;
        public int             nDay;
        public float            fValue;

        public Sprite icon { get { return ResourceMgr.GetTortureToolIcon(eKey.ToString()); } }
        public string strName { get { return BData.GetStrings("TORTURETOOL_" + eKey.ToString()); } }
        public string strDesc { get { return BData.GetStrings("TORTURETOOLDSC_" + eKey.ToString()); } }
    }

    /// <summary>
    /// Text comes from strNameKey and strDescKey instead of from eKey. The icon depends only on
    /// grade: byGrade 3 gives the sprite name Book3.
    /// </summary>
    public class BookData
    {
        public Int32        nIdx;
        public BookKey      eKey;
        public int          nClear;
        public int          nClearInc;
        public bool         bLock;
        public int          nMaxRead;
        public byte         byGrade;
        public int          nTotalReadCnt;
        public int          nVolume;
        public BookKey      ePreRead;
        public string       strNameKey;
        public string       strDescKey;
        public BuffKey[]    arrBuffKey;
        public int[]        arrBuffVal;
        public float         fValue;

        public string strName { get { return BData.GetStrings("BOOK_" + strNameKey); } }
        public string strDesc { get { return BData.GetStrings("BOOKDSC_" + strDescKey); } }
        public Sprite icon { get { return ResourceMgr.GetEtcSprite("Book"+byGrade); } }
    }

    [Serializable]
    public class PlayerBookData
    {
        public BookKey      eKey;
        private int         nTotalReadCntVal;
        public int          nReadClearCnt;

        public int nTotalReadCnt
        {
            get { return nTotalReadCntVal; }
            // Clamps to the table's nTotalReadCnt for this book, so 12 against a maximum of 10 is
            // stored as 10.
            set
            {
                int nMax = BData.GetBook(eKey).nTotalReadCnt;
                if (value > nMax)
                    value = nMax;
                nTotalReadCntVal = value;
            }
        }

        public bool isAllRead
        {
            // Requires exact equality with the table's nMaxRead.
            get { return BData.GetBook(eKey).nMaxRead == nReadClearCnt; }
        }
    }

    [Serializable]
    public class PlayerPrisonerData
    {
        public long        uID = -1;
        public Int16       sID;
        public bool        isTorture;
        public int nMaxMental;
        public int nDmgMental;
        public int nGetDay;

        /// <summary>
        /// Remaining mental is maximum minus damage, floored at 0: a maximum of 100 with damage 130
        /// gives 0.
        /// </summary>
        public int nMental { get { return (nMaxMental - nDmgMental > 0 ? nMaxMental - nDmgMental : 0); } }
        /// <summary>
        /// A maximum of 100 with damage 25 gives 0.75. When nMental is 0 the division is skipped
        /// and 0 is returned.
        /// </summary>
        public float fMentalPer { get { return nMental > 0 ? (float)nMental / (float)nMaxMental : 0f; } }

        /// <summary>
        /// Builds a new instance from the fields set below, so edits to the copy leave this record
        /// unchanged.
        /// </summary>
        public PlayerPrisonerData copy
        {
            get
            {
                return new PlayerPrisonerData
                {
                    uID = uID,
                    sID = sID,
                    isTorture = isTorture,
                    nMaxMental = nMaxMental,
                    nDmgMental = nDmgMental, //Dmg
                };
            }
        }
    }

    public class MWRebirthCharData
    {
        public MWRebirthKey    eID;
        public MawangKey       eMawang;
        public int             nLv;
        public float            fValue01;
        public float            fValue02;

        public string strName { get { return BData.GetStrings("MWRC_" + eID.ToString()); } }
        public string strDesc { get { return BData.GetStrings("MWRCDSC_" + eID.ToString()); } }
    }

    public class BossBattleData
    {
        public int              nBBCount;
        public Int16            sBossID;
        public Int64            uScore;
        public List<Int16>      listMinionSID;
        public List<GoddessType> listGoddess;
    }

    public class EquipmentData
    {
        public Int16        sID;
        public string       strIcon;
        public float         fHP;
        public float         fAttack;
        public float         fDefence;
        public List<SkillKey> listSkill = new List<SkillKey>();
        public bool       bRandomSkill;
        public byte         byGrade;
        public Int16        sOriginMonID;
        public bool         bLock;
        public bool         bShowDic;
        public bool         bEvent;

        public string strName { get { return BData.GetStrings("EQUIP_"+sID.ToString()); } }
        /// <summary>
        /// Computed on each read, so two reads can give different skills. With bRandomSkill the
        /// pool is every skill BData.GetSkillByUnitType returns for the arguments shown. Otherwise
        /// one entry of listSkill is picked, and eNone results when that list is empty.
        /// </summary>
        public SkillKey skill
        {
            get
            {
                if(bRandomSkill)
                {
                    List<SkillKey> listAll = BData.GetSkillByUnitType(new List<SkillKey>(), false, false);
                    return listAll[GC.GetRandom(0, listAll.Count)];
                }
                else if (listSkill.Count > 0)
                    return listSkill[GC.GetRandom(0, listSkill.Count)];

                return SkillKey.eNone;
            }
        }
        /// <summary>
        /// strIcon is the resource name passed to ResourceMgr.GetEquipment.
        /// </summary>
        public Sprite sprite { get { return ResourceMgr.GetEquipment(strIcon); } }
    }

    /// <summary>
    /// Equipment held by a monster, carrying its own skill list apart from the EquipmentData row
    /// for sID.
    /// </summary>
    [Serializable]
    public class PlayerEquipmentData
    {
        public Int16            sID;
        public List<SkillKey>   listSkill = new List<SkillKey>();
    }

    public class ChallengeBattleData
    {
        public ChallengeBattleKey eKey;
        public List<int> listDifficult;
        public List<ItemType> listRewardType;
        public List<string> listReward;
        public List<int> listRewardCnt;

        public Sprite thumb { get { return ResourceMgr.GetChallengeBattle(eKey.ToString()); } }
        public string strName { get { return BData.GetStrings("CHALLENGEBATTLE_" + eKey.ToString()); } }
        public string strDesc { get { return BData.GetStrings("CHALLENGEBATTLEDSC_" + eKey.ToString()); } }
    }

    /// <summary>
    /// Clear counts for one challenge, one counter per difficulty tier.
    /// </summary>
    [Serializable]
    public class PlayerChallengeBattle
    {
        public ChallengeBattleKey eKey;
        public int nEasyClear;
        public int nNormalClear;
        public int nHardClear;
        public int nLegendClear;
    }

    public class HeroUpgradeCardData
    {
        public HeroUpgradeKey eKey;
        public float           fValue;
        public float           fValue2;
        public int             nBonus;
        public BuffKey         eBuffkey;
        public BuffKey         eBuffIcon;
        public UnitType        eUserType;
        public BuffInvoke      eInvokeType;
        public HeroUpgradeCmd  eCmd;
        public string          str;
        public bool            bActive;
        public string          strSprite;
        public int             nStep;
        public int             nSeason = -1;

        /// <summary>
        /// The name key comes from strSprite and the description key from str, not from eKey.
        /// </summary>
        public string strName { get { return BData.GetStrings("HEROUPG_" + strSprite); } }
        public string strDesc { get { return BData.GetStrings("HEROUPGDSC_" + str); } }
        public Sprite icon { get { return ResourceMgr.GetHeroUpgradeIcon(strSprite); } }
    }
    
    [Serializable]
    public class PlayerHeroUpgradeData
    {
        public long            uID;
        public HeroUpgradeKey  eKey;
        public int             nStartDay;
    }

    public class UnitSkinData
    {
        public UnitSkinKey eKey;
        public UnitSkinType eType;
        public Int16        sUnitIdx;
        public string       strSprite;
        public string       strController;
        public bool         bChallenge;
        public bool isAppearance;

        /// <summary>
        /// Sprite names append _icon and _idle01 to strSprite, and the UI animator appends _UI to
        /// strController, so asset names must carry these suffixes.
        /// </summary>
        public Sprite imgIcon { get { return ResourceMgr.GetMWSprite(strSprite + "_icon"); } }
        public Sprite imgIdle { get { return ResourceMgr.GetMWSprite(strSprite + "_idle01"); } }
        public string strName { get { return BData.GetStrings("UNITSKIN_" + eKey.ToString()); } }
        public RuntimeAnimatorController animator { get { return ResourceMgr.GetUnitController(strController + "_UI"); } }
    }

    public class KillData
    {
        public Int16 sID;
        public int nLv;
        public RoomKey  eRoomType;
    }

    /// <summary>
    /// The description key uses the number, so level 7 reads DIFFDSC_7.
    /// </summary>
    public class DifficultData
    {
        public int             nLevel;
        public DifficultType   eType;
        public float           fValue;
        public float           fExp;
        public bool            bLast;

        public string strDesc { get { return BData.GetStrings("DIFFDSC_" + nLevel.ToString()); } }
    }

    /// <summary>
    /// Save record for one owned monster. Experience, level and level-up counts use obscured types.
    /// An nGrade of -1 means the grade comes from the unit table.
    /// </summary>
    [Serializable]
    public class PlayerMonsterData
    {
        public long uID = -1;
        public Int16 sID;
        public ObscuredInt nExp = 0;
        public ObscuredInt nLevel = 0;
        public List<SkillKey> listSkill = new List<SkillKey>();
        public Dictionary<LevelUpKey, ObscuredInt> dictLevelUp = new Dictionary<LevelUpKey, ObscuredInt>();
        public bool            bUpgrade;
        public bool isTorture;
        public int             nUpgrade;
        public int             nGetDay;
        public int             nGrade = -1;
        public bool isSuccession;
        public List<PlayerEquipmentData> listEquipment = new List<PlayerEquipmentData>();
        public long            uBattleArea;
        public UnitSkinKey     eSkinKey = UnitSkinKey.eNone;
        public bool isBatchLock;
        public ObscuredLong    lExp = 0;

        /// <summary>
        /// nGrade -1 reads the BData grade for sID, while nGrade 4 reads 4.
        /// </summary>
        public byte byGrade { get { return nGrade < 0 ? BData.GetUnit(sID).byGrade : (Byte)nGrade; } }
        public PlayerMonsterData copy
        {
            get
            {
                PlayerMonsterData cloneMD = new PlayerMonsterData();
                cloneMD.uID = uID;
                cloneMD.sID = sID;
                // Stores the resolved grade, so a clone of a monster with nGrade -1 carries the
                // table grade explicitly.
                cloneMD.nGrade = byGrade;
                cloneMD.uBattleArea = uBattleArea;
                cloneMD.nExp = nExp;
                cloneMD.nLevel = nLevel;
                cloneMD.bUpgrade = bUpgrade;
                cloneMD.nUpgrade = nUpgrade;
                // The skill list and level-up dictionary are rebuilt entry by entry, so the clone
                // can change them independently.
                cloneMD.listSkill = new List<SkillKey>();
                cloneMD.listSkill.AddRange(listSkill);
                cloneMD.dictLevelUp = new Dictionary<LevelUpKey, ObscuredInt>();

                List<LevelUpKey> listLvupKey = new List<LevelUpKey>(dictLevelUp.Keys);
                for(int i = 0; i < listLvupKey.Count; i++)
                    cloneMD.dictLevelUp.Add(listLvupKey[i], dictLevelUp[listLvupKey[i]]);

                // A new list, but it holds the same PlayerEquipmentData objects as the original,
                // so editing an item's skills affects both.
                cloneMD.listEquipment = new List<PlayerEquipmentData>();
                cloneMD.listEquipment.AddRange(listEquipment);
                cloneMD.eSkinKey = eSkinKey;
                cloneMD.lExp = lExp;
                cloneMD.isTorture = isTorture;
                cloneMD.isSuccession = isSuccession; 
                return cloneMD;
            }
        }        

        /// <summary>
        /// Replaces a null listEquipment with an empty list, so callers never receive null.
        /// </summary>
        public List<PlayerEquipmentData> listNewEquipment {
            get
            {
                if(listEquipment == null)
                    listEquipment = new List<PlayerEquipmentData>();
                return listEquipment;
            }
            set
            {
                listEquipment = value;
            }
        }

        /// <summary>
        /// Reading moves any value left in nExp into lExp and zeroes nExp, so a read changes state.
        /// With lExp 100 and nExp 30 it returns 130, and later reads keep returning 130.
        /// </summary>
        public Int64 nNewExp
        {
            get
            {
                lExp += nExp;
                nExp = 0;
                return lExp;
            }
            set
            {
                // Overwrites lExp directly, then gives the stored value a new encryption key.
                lExp = value;
                lExp.RandomizeCryptoKey();
            }
        }

        public float fNewExpRate
        {
            get
            {
                // Divides the merged experience by what GC.CalcNeedExpMonster requires for the
                // current level and grade: 50 of 200 gives 0.25. The result is 0 if either value
                // is not positive.
                long nCnt = nNewExp;
                long nNeed = GC.CalcNeedExpMonster(nLevel, byGrade);
                return nCnt > 0 && nNeed > 0 ? (float)nNewExp / (float)nNeed : 0f;
            }
        }

        public bool isUpgradable
        {
            // True if the monster was never upgraded, or if its upgrade count is still below
            // GC.nMonUpgradableCount.
            get { return !bUpgrade || (nUpgrade < GC.nMonUpgradableCount); }
        }

        public bool isGetBeyond
        {
            get
            {
                // With no current game in GC the answer is false, and the unlocked skins are never
                // read.
                if (GC.current == null)
                    return false;

                // Requires the unit type eMawang and that the unlocked skin list contains this
                // unit's beyond skin.
                return BData.GetUnit(sID).eUnitType == UnitType.eMawang && GC.current.listUnlockUnitSkin.Contains(BData.GetUnitBeyondSkin(sID));
            }
        }

        public long uBattleAreaUID
        {
            get { return uBattleArea; }
            set
            {
                // Setting the same area does nothing, so the area lists stay untouched.
                if (uBattleArea == value) return;

                // The old area is looked up before the field changes, because its ID is needed to
                // remove this monster from that area's batch list.
                PlayerAreaData pad = GC.GetPlayerAreaData(uBattleArea);
                if (pad != null && pad.listBatchMonster != null)
                    pad.listBatchMonster.Remove(uID);

                uBattleArea = value;

                // 0 means no area, so after removal the monster is left unassigned.
                if (value == 0L) return;

                pad = GC.GetPlayerAreaData(uBattleArea);
                // Only a monster with a positive uID is listed. A null list is created first and
                // duplicates are skipped, which keeps area lists and uBattleArea in agreement.
                if (pad != null && uID > 0)
                {
                    if (pad.listBatchMonster == null)
                        pad.listBatchMonster = new List<long>();
                    if (!pad.listBatchMonster.Contains(uID))
                        pad.listBatchMonster.Add(uID);
                }
            }
        }
    }

    /// <summary>
    /// An event row with three parallel option blocks suffixed 01 to 03. Each block holds a string,
    /// condition and command string arrays, sub-event keys, and command terms with their values.
    /// Event-wide terms sit in arrTerms and arrTermsValue.
    /// </summary>
    public class EventData
    {
        public EventKey eKey;
        public EventKey eStartKey;
        public bool     bDefault;
        public bool     bLock;
        public bool     bRepeat;

        public string     strDist01;
        public string[]   arrCon01;
        public string[]   arrCmd01;
        public EventKey[] arrSubDist01;
        public EventTerms[] arrCmdTerms01;
        public string[]   arrCmdTermsValue01;

        public string     strDist02;
        public string[]   arrCon02;
        public string[]   arrCmd02;
        public EventKey[] arrSubDist02;
        public EventTerms[] arrCmdTerms02;
        public string[]   arrCmdTermsValue02;

        public string     strDist03;
        public string[]   arrCon03;
        public string[]   arrCmd03;
        public EventKey[] arrSubDist03;
        public EventTerms[] arrCmdTerms03;
        public string[]   arrCmdTermsValue03;

        public EventTerms[] arrTerms;
        public string[]   arrTermsValue;
        public string strSprite;

        /// <summary>
        /// The name comes from eStartKey while the message comes from eKey, so events sharing a
        /// start key share a name.
        /// </summary>
        public string strName { get { return BData.GetStrings("EVENTNAME_" + eStartKey.ToString()); } }
        public string strMsg { get { return BData.GetStrings("EVENT_" + eKey.ToString()); } }
        public Sprite sprite { get { return ResourceMgr.GetEventSprite(strSprite); } }
    }

    public class EventCmdData
    {
        public EventCmd eCmdKey;
        public string   strMsg;
    }

    [Serializable]
    public class PlayerTortureData
    {
        public long                 uID;
        public ObscuredInt          nStartDay;
        public ObscuredInt          nEndDay;
        public long                 uPrisonerID;
        public long                 uTortureMonsterID;
        public TortureToolKey       eTortureKey = TortureToolKey.eNone;

        /// <summary>
        /// Creates a separate record with the same IDs, days and tool key.
        /// </summary>
        public PlayerTortureData copy
        {
            get
            {
                return new PlayerTortureData
                {
                    uID = uID,
                    nStartDay = nStartDay,
                    nEndDay = nEndDay,
                    uPrisonerID = uPrisonerID,
                    eTortureKey = eTortureKey,
                    uTortureMonsterID = uTortureMonsterID
                };
            }
        }
    }

    public class RebirthStorePackData
    {
        public ValueKey     eKey;
        public bool         bLock;
        public int          nNeedOpen;
        public int          nCost;
        public int          nRefund;
        public RebirthStoreCategory eCategory;
        public List<ValueKey> listDetail;
        public Dictionary<RebirthStoreCategory, List<ValueKey>> dictDetail;
        public bool         bNew;

        public string strName {
            get
            {
                // Forbidden and skin-pack categories use the SHOP_ key prefix, and every other
                // category uses REBSTOREPACK_.
                switch(eCategory)
                {
                    case RebirthStoreCategory.eForbidden:
                    case RebirthStoreCategory.eSkinPack: return BData.GetStrings("SHOP_" + eKey.ToString());
                    default: return BData.GetStrings("REBSTOREPACK_" + eKey.ToString());
                }
            }
        }
        /// <summary>
        /// Sums nMax over the RebirthStoreData row of each entry in listDetail: two entries with
        /// maxima 3 and 5 give 8. listDetail must not be null.
        /// </summary>
        public int nTotalCnt { get { int nCnt = 0; for (int i = 0; i < listDetail.Count; i++) { nCnt += BData.GetRebirthStore(listDetail[i]).nMax; } return nCnt; } }
        public Sprite icon { get { return ResourceMgr.GetRebirthStoreIcon(eKey.ToString()); } }
    }

    [Serializable]
    public class PlayerRebirthStoreData
    {
        public ValueKey eKey;
        public ObscuredInt nBuyCnt = 0;
        public Dictionary<ValueKey, int> dictDetail = new Dictionary<ValueKey, int>();

        /// <summary>
        /// Sums the counts stored in dictDetail: entries of 2 and 1 give 3, and an empty dictionary
        /// gives 0.
        /// </summary>
        public int nNow
        {
            get
            {
                int nCnt = 0;

                List<int> list = new List<int>(dictDetail.Values);
                for (int i = 0; i < list.Count; i++)
                    nCnt += list[i];

                return nCnt;
            }
        }
    }

    public class GoddessData
    {
        public GoddessType  eType;
        public bool         bRepeat;
        public float         fFixValue;
        public float         fBaseValue;
        public float         fGrowValue;
        public string strDesc { get { return BData.GetStrings("GODDESS_" + eType.ToString()); } }
    }

    public class ActionStoreData
    {
        public ActionStoreKey   eKey;
        public TaskKey          eType;
        public int              nPrice;
        public int              nInc;
        public bool             bActive;
        public bool             bSub;
    }

    public class RebirthStoreData
    {
        public ValueKey     eKey; 
        public RebirthStoreCategory eCategory;
        public RebirthStoreCategory eSubCategory;
        public string       strNameVal;
        public string       strDescVal;
        public int          nRate;
        public string       strValue;
        public float         fValue;
        public int          nMax;
        public string       strIcon;

        public string strName { get { return BData.GetStrings("REBSTORE_" + strNameVal); } }
        public string strDesc { get { return BData.GetStrings("REBSTOREDSC_" + strDescVal); } }
        /// <summary>
        /// A strIcon shorter than two characters falls back to the icon named by eKey. strIcon must
        /// not be null.
        /// </summary>
        public Sprite icon { get { return strIcon.Length < 2 ? ResourceMgr.GetRebirthStoreIcon(eKey.ToString()) : ResourceMgr.GetRebirthStoreIcon(strIcon); } }
    }

    public class ActionData
    {
        public TaskKey eKey;
        public TaskType eType;
        public int              nRate;

        public string strName { get { return BData.GetStrings("ACTION_" + eKey.ToString()); } }
        public string strDesc { get { return BData.GetStrings("ACTDSC_" + eKey.ToString()); } }
        /// <summary>
        /// The large and mini sprites put Action_ and Mini_ in front of the key name.
        /// </summary>
        public Sprite sprite { get { return ResourceMgr.GetEtcSprite("Action_" + eKey.ToString()); } }
        public Sprite spriteMini { get { return ResourceMgr.GetEtcSprite("Mini_" + eKey.ToString()); } }
    }

    public class RelicData
    {
        public RelicKey        eKey;
        public float           fValue01;
        public float           fV1Lv;
        public float           fValue02;
        public float           fV2Lv;
        public byte            byGrade;
        public MawangKey       eMawang;
        public bool            bLock;
        public bool            bShowDic;
        public bool            bRepaet;
        public bool            bLoop;
        public bool            bEvent;

        public string strName { get { return BData.GetStrings("RELIC_" + eKey.ToString()); } }
        public string strDesc { get { return BData.GetStrings("RLCDSC_" + eKey.ToString()); } }
        public Sprite sprite { get { return ResourceMgr.GetRelicSprite(eKey.ToString()); } }
    }

    public class EggData
    {
        public Int16 sID;
        public string strSprite;

        /// <summary>
        /// Every egg shares the same two text entries, whatever its sID.
        /// </summary>
        public string strName { get { return BData.GetStrings("UI0204"); } }
        public string strDesc { get { return BData.GetStrings("UI0205"); } }
    }

    public class CultureData
    {
        public Int16         sID;
        public string        strName;
        public int           nCost;
        public int           nPotential;
        public int           nPotentialRate;
        public List<Int16>   listMakeMonster;
    }

    public class QuestData
    {
        public QuestType eType;
        public QuestCategory eCategory;
        public int             nDifficult;
        public int             nStep;
        public List<int>       listMax;
        public List<int> listReward;
        public string strDesc { get { return BData.GetStrings("QUEST_" + eType.ToString()); } }
    }

    /// <summary>
    /// Calculated combat stats. HP, attack and defence are doubles, while action speed is a float.
    /// </summary>
    public class BattleStat
    {
        public double fCalcHP;
        public double fCalcAtk;
        public double fCalcDef;
        public float fActionSpd;
    }
}
