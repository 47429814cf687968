/*
 * Plain data holders for a dungeon-building game: per-room save state, a combat-time snapshot of a
 * room's bonuses, per-character rebirth progress, the whole save game, player options, and static
 * definitions for units, buffs and the main character. Much of the state uses CodeStage Anti-Cheat
 * obscured types, which keep values encrypted in memory and convert implicitly to and from plain
 * types. Several properties call the static GC, BData and ResourceMgr helpers to turn stored keys
 * and levels into stats, localized strings and sprites. So reading those properties depends on
 * those tables being loaded. Reading the experience properties on PlayerAreaData and
 * PlayerRebirthData is not side-effect free, because each read folds a pending amount into the
 * stored total.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

using CC;

using CodeStage.AntiCheat.ObscuredTypes;


namespace CC
{
    #region GameData class
    /// <summary>인게임 공간별 데이터</summary>
    [Serializable]
    public class PlayerAreaData
    {
        /// <summary>
        /// Room level; the stat properties below add 2 to it when the room is upgraded before
        /// looking up table values.
        /// </summary>
        public ObscuredInt nLevel = 0;
        /// <summary>
        /// Pending experience not yet counted; the nNewExp getter adds it into lExp and resets it
        /// to 0.
        /// </summary>
        public ObscuredInt nExp = 0;
        /// <summary>
        /// Running experience total that nNewExp returns once pending nExp has been folded in.
        /// </summary>
        public ObscuredLong lExp = 0L;

        /// <summary>
        /// Room instance ID, -1 until one is assigned; eRoomID starts at eNone the same way.
        /// </summary>
        public long                 uID        = -1;
        public RoomKey              eRoomID    = RoomKey.eNone;
        public bool                 bRoomUpgrade;
        /// <summary>
        /// Grid cell of the room; fAreaPositionX/Y derive screen positions from these, and a
        /// negative nGridX marks the entrance cells tested by the isEnter properties.
        /// </summary>
        public int                  nGridX;
        public int                  nGridY;
        /// <summary>
        /// The room counts as usable only while this is 0 or below, so any positive count disables
        /// it.
        /// </summary>
        public int                  nDisuseTimes;
        public int nUpgrade;
        public bool isSuccession;          // 승계되어 만들어지는 방인지.

        /// <summary>
        /// Starts as a fresh instance per room, but copy hands the same instance to the clone.
        /// </summary>
        public PlayerRoomComponentData dataRoomComponent = new PlayerRoomComponentData();   // 방 강화 정보. 손수레장.

        public List<long>           listBatchMonster = new List<long>();            //방에 배치된 몬스터 리스트.

        /// <summary>
        /// X shrinks by 90.4 per grid column from 229.5: nGridX 2 gives 229.5 - 180.8 = 48.7, and
        /// nGridX -1 gives 319.9.
        /// </summary>
        public float fAreaPositionX { get { return 229.5f - 90.4f * this.nGridX; } }
        /// <summary>
        /// Y is 90.4 per grid row, so nGridY 1 gives 90.4 and -1 gives -90.4.
        /// </summary>
        public float fAreaPositionY { get { return 90.4f * this.nGridY; } }

        public bool isUsable { get { return nDisuseTimes <= 0; } }
        /// <summary>
        /// A room that has not taken its upgrade is always upgradable; once bRoomUpgrade is set, it
        /// stays upgradable only while nUpgrade is below the maximum GC returns for this room's
        /// type from BData.
        /// </summary>
        public bool isUpgradable { get { return  !bRoomUpgrade ? true : nUpgrade < GC.GetRoomUpgradeMaxCount(BData.GetRoom(eRoomID).eRoomType); } }

        /// <summary>
        /// Each stat passes an effective level of nLevel + 2 when bRoomUpgrade is set, otherwise
        /// nLevel, plus nUpgrade: level 3 upgraded is looked up as level 5.
        /// </summary>
        public float fValue1 { get { return GC.GetRoomValue1(eRoomID, nLevel + (bRoomUpgrade ? 2 : 0), nUpgrade); } }
        public float fValue2 { get { return GC.GetRoomValue2(eRoomID, nLevel + (bRoomUpgrade ? 2 : 0), nUpgrade); } }
        public float fDamage { get { return GC.GetRoomDamage(eRoomID, nLevel + (bRoomUpgrade ? 2 : 0), nUpgrade); } }
        /// <summary>
        /// Unlike the other stat lookups, the buff keys depend only on the effective level and not
        /// on nUpgrade.
        /// </summary>
        public BuffKey[] arrBuffKey { get { return GC.GetRoomBuffKey(eRoomID, nLevel + (bRoomUpgrade ? 2 : 0)); } }
        public int[]     arrBuffValue { get { return GC.GetRoomBuffValue(eRoomID, nLevel + (bRoomUpgrade ? 2 : 0), nUpgrade); } }

        /// <summary>
        /// Builds a new instance field by field; dataRoomComponent and listBatchMonster are
        /// assigned by reference, so changes to those through the copy also show in the source.
        /// </summary>
        public PlayerAreaData copy { get { 
            PlayerAreaData data = new PlayerAreaData();
            data.uID = uID;
            data.eRoomID = eRoomID;
            data.bRoomUpgrade = bRoomUpgrade;
            data.nUpgrade = nUpgrade;
            data.nLevel = nLevel;
            data.nExp = nExp;
            data.lExp = lExp;
            data.nGridX = nGridX;
            data.nGridY = nGridY;
            data.nDisuseTimes = nDisuseTimes;
            data.dataRoomComponent = this.dataRoomComponent;
            data.isSuccession = isSuccession;
            data.listBatchMonster = listBatchMonster;
            return data;
        }
        }
    
        /// <summary>
        /// Reading folds the pending nExp into lExp before returning it: with lExp 1000 and nExp
        /// 250 the getter returns 1250 and leaves nExp at 0, and a second read returns 1250 again.
        /// </summary>
        public long nNewExp {
            get {
                lExp = (long)lExp + nExp;
                nExp = 0;
                return lExp;
            }
            // Replaces the total and re-randomizes the obscured value's encryption key; pending
            // nExp is left as is, so setting 0 while nExp is 40 makes the next read return 40.
            set {
                lExp = value;
                lExp.RandomizeCryptoKey();
            }
        }


        /// <summary>
        /// Progress toward the next level as a fraction, 0 when the needed amount or the experience
        /// is not positive: 130 experience against 200 needed gives 0.65; evaluating it also folds
        /// pending nExp in through nNewExp.
        /// </summary>
        public float fNewExpRate { get { return GC.CalcNeedExpRoom(eRoomID, nLevel) > 0 && nNewExp > 0 ? (float)nNewExp / GC.CalcNeedExpRoom(eRoomID, nLevel) : 0; } }
    
        /// <summary>
        /// Entrance cells sit at negative nGridX, with nGridY 1, -1 and 0 selecting top, bottom and
        /// center.
        /// </summary>
        public bool isEnterTop { get { return nGridX < 0 && nGridY == 1; } }
        public bool isEnterBottom { get { return nGridX < 0 && nGridY == -1; } }
        public bool isEnterCenter { get { return nGridX < 0 && nGridY == 0; } }

    }

    /// <summary>
    /// Combat-time snapshot of one room: its identity, level, component and the many flat and
    /// multiplicative bonuses it contributes.
    /// </summary>
    public class BattleAreaData
    {
        public long uID = -1;
        public RoomKey eRoomID = RoomKey.eNone;
        /// <summary>
        /// Obscured like fValue1, fValue2 and fDamage below, while the remaining bonus fields are
        /// plain floats.
        /// </summary>
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredBool bUpgrade = false;
        public RoomComponentKey eComponent = RoomComponentKey.eNone;
        public float fComponentValue;

        public int nLevel;
        public int nUpgrade;

        public float fAtkToRageOnDamaged;
        public float fDefToArmorOnDamaged;
        public float fAtkToVampOnDamaged;
        public float fTrapDmgBonus;
        public float fBurnBonus;
        public float fShockBonus;
        public float fPoisonBonus;
        public float fSlowBonus;
        public float fCorpsebombBonus;

        public float fMonsterAtkBonus;          //몬스터 공체
        public float fMonsterDefBonus;
        public float fMonsterHPBonus;

        /// <summary>
        /// Multiplier-style bonuses start at 1.0 so an untouched room leaves stats unchanged, while
        /// fMonsterAspBonusRate starts at 0.
        /// </summary>
        public float fMonsterAtkBonusRate = 1.0f;
        public float fMonsterAtkBonusRate2 = 1.0f;
        public float fMonsterAtkBonusRate3 = 1.0f;     // 종족 특화
        public float fMonsterDefBonusRate = 1.0f;
        public float fMonsterHPBonusRate = 1.0f;
        public float fMonsterAspBonusRate;


        public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat      fValue1  = 0;
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat      fValue2  = 0;
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat      fDamage  = 0;

        public float                fBonusDmgPerFocus;
        public float                fGainRageOnUndead;

        public float                fChargeBonus;

        public float                fRoomExpBonus;        // 방 경험치 획득량 증가
        public float                fMonExpBonus;         // 모든 몬스터 경험치 획득량 증가.

        public float                fStiffChance;        // 공격 시 스턴 확률 증가
        public float                fGoldBonus;                // 골드 증가
        public float                fSoulBonus;                // 점령령 증가

        /// <summary>
        /// These four are multipliers that default to 1, unlike the additive bonus fields above
        /// that default to 0.
        /// </summary>
        public float                fMonStatBonus  = 1;         //  모든 스탯 증가
        public float                fMonHPBonus     = 1;        // 증가한 스탯
        public float                fMonATKBonus    = 1;   // 증가한 스탯
        public float                fMonAspBonus    = 1;    // 증가한 스탯

        public float fCompBurnBonus;
        public float fCompShockBonus;
        public float fCompPoisonBonus;
        public float fCompSlowBonus;

        public float fCompTrapDmgBonus;

        public int nPrisonCapacity;         //감옥 수용수.

        public int nSoulCapacity;           // 수탄 저장 수용량


        /// <summary>
        /// Empty arrays by default, so Length-based loops such as the one in copy run zero times
        /// without a null check.
        /// </summary>
        public BuffKey[] arrBuffKey = new BuffKey[0];
        public int[] arrBuffValue = new int[0];

        public BattleAreaData()
        {

        }

        /// <summary>
        /// Copies scalar fields one by one and allocates new buff arrays so the clone's arrays can
        /// be edited without touching the source.
        /// </summary>
        public BattleAreaData copy{ get{
            BattleAreaData data = new BattleAreaData();
            data.uID = uID;
            data.eRoomID = eRoomID;
            data.eComponent = eComponent;
            data.fComponentValue = fComponentValue;

            data.bUpgrade = bUpgrade;
            data.nLevel = nLevel;
            data.fAtkToRageOnDamaged = fAtkToRageOnDamaged;
            data.fDefToArmorOnDamaged = fDefToArmorOnDamaged;
            data.fAtkToVampOnDamaged = fAtkToVampOnDamaged;
            data.fTrapDmgBonus = fTrapDmgBonus;
            data.fBonusDmgPerFocus = fBonusDmgPerFocus;
            data.fGainRageOnUndead = fGainRageOnUndead;

            data.fBurnBonus = fBurnBonus;
            data.fShockBonus = fShockBonus;
            data.fPoisonBonus = fPoisonBonus;
            data.fSlowBonus = fSlowBonus;
            data.fCorpsebombBonus = fCorpsebombBonus;

            data.fMonsterAtkBonus = fMonsterAtkBonus;
            data.fMonsterDefBonus = fMonsterDefBonus;
            data.fMonsterHPBonus = fMonsterHPBonus;
            data.fMonsterAtkBonusRate = fMonsterAtkBonusRate;
            data.fMonsterAtkBonusRate2 = fMonsterAtkBonusRate2;
            data.fMonsterAtkBonusRate3 = fMonsterAtkBonusRate3;
            data.fMonsterDefBonusRate = fMonsterDefBonusRate;
            data.fMonsterHPBonusRate = fMonsterHPBonusRate;
            data.fMonsterAspBonusRate = fMonsterAspBonusRate;

            data.fValue1 = fValue1;
            data.fValue2 = fValue2;
            data.fDamage = fDamage;

            data.fChargeBonus = fChargeBonus;

            data.fRoomExpBonus = fRoomExpBonus;
            data.fMonExpBonus = fMonExpBonus;

            data.fStiffChance = fStiffChance;
            data.fGoldBonus = fGoldBonus;
            data.fSoulBonus = fSoulBonus;

            data.fMonStatBonus= fMonStatBonus;
            data.fMonHPBonus    = fMonHPBonus;
            data.fMonATKBonus   = fMonATKBonus;
            data.fMonAspBonus   = fMonAspBonus;

            data.fCompBurnBonus    = fCompBurnBonus;
            data.fCompShockBonus = fCompShockBonus;
            data.fCompPoisonBonus = fCompPoisonBonus;
            data.fCompSlowBonus = fCompSlowBonus;
            data.fCompTrapDmgBonus = fCompTrapDmgBonus;

            data.nPrisonCapacity = nPrisonCapacity;

            data.nSoulCapacity = nSoulCapacity;
                        

            // The loop indexes both arrays up to arrBuffKey.Length, so arrBuffValue needs at least
            // as many entries as arrBuffKey.
            data.arrBuffKey = new BuffKey[arrBuffKey.Length];
            data.arrBuffValue = new int[arrBuffValue.Length];
            for(int i=0; i<arrBuffKey.Length; i++){
                data.arrBuffKey[i] = arrBuffKey[i];
                data.arrBuffValue[i] = arrBuffValue[i];
            }
            return data;
        }
        }
    }


    /// <summary>
    /// Per room type stock: whether the type is unlocked, its cap and current count, and a level
    /// kept for the type as a whole.
    /// </summary>
    [Serializable]
    public class PlayerRoomStockData
    {
        public bool bUnlock;        // 방 종류 별로 방 최대개수 특성이 존재하기 때문에, 해금가능 여부도 종류별로 존재가 가능해야 한다.
        public int nStockMax;       // 하나의 타입에 대한 방 최대 갯수. 잉여할 곳이 존재한다. 
        public int nStockNow;       // 현재 가지고 있는 해당 종류별 방 갯수.
        public int nRoomTypeLevel;  // 해당 타입에 대한 개별 레벨.
    }

    #endregion




    /// <summary>
    /// Rebirth progress kept for one main character, stored in SaveData.dictRebirth under its
    /// MawangKey.
    /// </summary>
    [Serializable]
    public class PlayerRebirthData
    {
              
        /// <summary>
        /// Rebirth level and the accumulated total that the nExp property returns.
        /// </summary>
        public ObscuredInt nRebirthLv = 0;
        public ObscuredLong nNewExp = 0;

        /// <summary>
        /// Pending rebirth experience that the nExp getter adds into nNewExp and then clears.
        /// </summary>
        public ObscuredInt nRebirthExp = 0;
        /// <summary>
        /// The getter adds the pending amount into the total, zeroes it and clamps a negative total
        /// to 0: 500 plus -700 gives -200, stored and returned as 0. The setter writes the total
        /// directly and leaves nRebirthExp untouched.
        /// </summary>
        public long nExp { get { 
            nNewExp = (long)nNewExp + nRebirthExp;  // 비율값이 아니라 이미 계산된 값임.
            nRebirthExp = 0;

            if ((long)nNewExp < 0)
                nNewExp = 0;

            return nNewExp; 

        } set { nNewExp = value; }}

        /// <summary>
        /// Points spent per beyond-stat key; empty for a fresh record.
        /// </summary>
        public Dictionary<BeyondTSKey, int> dictBeyondStat = new Dictionary<BeyondTSKey, int>();

        public UnitSkinKey eLastPlaySkin = UnitSkinKey.eNone;
        public bool isBeyond;
    }

    #region Save
    /// <summary>
    /// The full save game: persistent progress, unlock, ban and log lists, transient run state, and
    /// the structures for the run in progress.
    /// </summary>
    [Serializable]
    public class SaveData
    {
        /// <summary>
        /// Starts empty, as strVersion does further down.
        /// </summary>
        public ObscuredString strAccountID = string.Empty;

        //======================= Save && Load Master =======================
        //======================= If item is Add, Please check that Init or Save가 필수다. Json과 byte화 시키기 위해서임.
        public ObscuredInt              nDay                            = 0;     

        /// <summary>
        /// One rebirth record per main character key.
        /// </summary>
        public Dictionary<MawangKey, PlayerRebirthData> dictRebirth          = new Dictionary<MawangKey, PlayerRebirthData>();

        public Dictionary<long, PlayerMonsterData>      dictMonster          = new Dictionary<long, PlayerMonsterData>();
        /// <summary>
        /// Room records keyed by the same long IDs that PlayerAreaData.uID holds.
        /// </summary>
        public Dictionary<long, PlayerAreaData>         dictAreaBlueprint    = new Dictionary<long, PlayerAreaData>();//블루프린트
        public Dictionary<long, PlayerHeroUpgradeData>  dictHeroUpgrade      = new Dictionary<long, PlayerHeroUpgradeData>();

        public Dictionary<ChallengeBattleKey, PlayerChallengeBattle> dictChallenge   = new Dictionary<ChallengeBattleKey, PlayerChallengeBattle>(); //도전 스테이지    

        //======================= Only Int =======================
        public Dictionary<QuestType, ObscuredInt>       dictQuest           = new Dictionary<QuestType, ObscuredInt>();
        public List<QuestType>                          listQuestFail      = new List<QuestType>();
        public Dictionary<SkillKey, ObscuredInt>        dictMWSkill         = new Dictionary<SkillKey, ObscuredInt>();
        public Dictionary<RelicKey, ObscuredInt>        dictRelic           = new Dictionary<RelicKey, ObscuredInt>();
        public ObscuredFloat                            fMWHP               = 0;                                                    // 마왕 현재 체력
        public Dictionary<BuffKey, ObscuredInt>         dictMWStat          = new Dictionary<BuffKey, ObscuredInt>();               // 대미궁 강화 사항
        public List<EventKey>                           listEvent           = new List<EventKey>();
        public List<LevelUpKey>						    listLevelUp         = new List<LevelUpKey>();
        public List<SkillKey>                           listNextSkill       = new List<SkillKey>();
        /// <summary>
        /// Each entry is a two-dimensional int array, the same shape as arrLastActionPoint below.
        /// </summary>
        public List<int[,]>                             listTaskTreePoint   = new List<int[,]>();
        public List<RoomKey>                            listUnlockRoom      = new List<RoomKey>();
        public List<RelicKey>                           listUnlockRelic     = new List<RelicKey>();
        public List<short>                              listUnlockUnit      = new List<short>();
        public List<UnitSkinKey>                        listUnlockUnitSkin  = new List<UnitSkinKey>();
        public List<SkillKey>                           listUnlockSkill     = new List<SkillKey>();
        public List<short>                              listUnlockEquip     = new List<short>();

        //======================= Value =======================
        public Dictionary<ValueKey, ObscuredBool>       dictBoolValues      = new Dictionary<ValueKey, ObscuredBool>();
        public Dictionary<ValueKey, ObscuredInt>        dictIntValues       = new Dictionary<ValueKey, ObscuredInt>();
        public Dictionary<ValueKey, ObscuredLong>       dictLongValues      = new Dictionary<ValueKey, ObscuredLong>();
        public Dictionary<ValueKey, ObscuredFloat>      dictFloatValues     = new Dictionary<ValueKey, ObscuredFloat>();
        public Dictionary<ValueKey, ObscuredDouble>     dictDoubleValues = new Dictionary<ValueKey, ObscuredDouble>();

        //======================= Log =======================
        public Dictionary<LogKey, ObscuredInt>          dictLog             = new Dictionary<LogKey, ObscuredInt>();
        public List<RoomKey>                            listLogRoom         = new List<RoomKey>();
        public List<RelicKey>                           listLogRelic        = new List<RelicKey>();
        public List<short>                              listLogUnit         = new List<short>();
        public List<short>                              listLogHero         = new List<short>();
        public List<short>                              listLogEquipment    = new List<short>();
        public List<RoomComponentKey>                   listLogRoomComponent = new List<RoomComponentKey>();
        public List<HeroUpgradeKey>                     listLogHeroUpgradeCard = new List<HeroUpgradeKey>();

        //======================= Object(PlayerMonsterData) =======================
        public List<PlayerMonsterData>                  listSuccMonster = new List<PlayerMonsterData>();
        /// <summary>
        /// Succession lists hold room and monster records that carry over;
        /// PlayerAreaData.isSuccession marks such rooms.
        /// </summary>
        public List<PlayerAreaData>                     listSuccRoom    = new List<PlayerAreaData>();
        public List<PlayerMonsterData>                  listSaveMonster = new List<PlayerMonsterData>();
        public List<PlayerAreaData>                     listSaveRoom    = new List<PlayerAreaData>();
        public List<long>                               listMWRein      = new List<long>();
        public List<long>                               listMonCompose = new List<long>();
        public List<long>                               listRoomChange = new List<long>();
        public List<long>                               listRoomRein = new List<long>();
        /// <summary>
        /// These two dictionaries are keyed by the record objects themselves.
        /// </summary>
        public Dictionary<PlayerMonsterData, int>       dictSaveMonster = new Dictionary<PlayerMonsterData, int>();
        public Dictionary<PlayerAreaData, int>          dictSaveRoom    = new Dictionary<PlayerAreaData, int>();


        //======================= Object(PlayerRebirthStoreData) =======================
        public Dictionary<ValueKey, PlayerRebirthStoreData> dictRebirthStore = new Dictionary<ValueKey, PlayerRebirthStoreData>();

        //====Int   
        public Dictionary<ShopID, ObscuredInt>          dictShop            = new Dictionary<ShopID, ObscuredInt>();    //한정 상점 구매정보 딕셔너리

        //====Key   
        public ActionStoreKey                           eLastActionStoreItem= ActionStoreKey.eNone;                     //마지막 선택. 액션 이벤트. 또는 액션 상점 아이템.
        public EventKey                                   eLastActionEventKey = EventKey.eNone;

        //====List
        public List<short>                              listBanMonster          = new List<short>();
        public List<short>                              listBanUnlockMonster    = new List<short>();
        public List<RelicKey>                           listBanRelic            = new List<RelicKey>();
        public List<RelicKey>                           listBanUnlockRelic      = new List<RelicKey>();
        public List<RoomKey>                            listBanRoom             = new List<RoomKey>();
        public List<RoomKey>                            listBanUnlockRoom       = new List<RoomKey>();

        //용병/////
        public List<CodeStage.AntiCheat.ObscuredTypes.ObscuredString>		listAttend	=new List<CodeStage.AntiCheat.ObscuredTypes.ObscuredString>(); //용병/영웅 출전 보드
                                                                                                                                  //도전/////////////////
        public ChallengeBattleKey                        eChallengeBatteKey    = ChallengeBattleKey.eNone;                      //도전 선택.
        /// <summary>
        /// Starts at -1 while eChallengeBatteKey starts at eNone, before any challenge is chosen.
        /// </summary>
        public int                                      nChallengeBattleDiff    = -1;

        //======================= only Other =======================
        public Dictionary<BookKey, PlayerBookData>      dictBook            = new Dictionary<BookKey, PlayerBookData>();            //도서관 인류 책
        public ObscuredString                           strVersion          = string.Empty;                 // 버전
                                                                                                            //수형

        public Dictionary<long, PlayerPrisonerData>     dictPrisoner        = new Dictionary<long, PlayerPrisonerData>();  //감금된 개체.


        public List<TortureToolKey>                     listUnlockTortureTool = new List<TortureToolKey>();    // 보유중인 고문기구
        public Dictionary<long, PlayerTortureData>      dictTorture = new Dictionary<long, PlayerTortureData>();    //장착되어있는 고문기구
        public List<TortureToolKey>                     listUseTortureTool = new List<TortureToolKey>();    // 장착되어있는 고문기구



        //수형-Log
        public Dictionary<short, List<int>>		        dictTortureEffect=new Dictionary<short, List<int>>();			//그룹별 고문기구레벨	
        /// <summary>
        /// Per group, dictTortureEffect holds a list of tool levels and this one a list of tool
        /// keys.
        /// </summary>
        public Dictionary<short, List<TortureToolKey>>  dictTortureEffect2=new Dictionary<short, List<TortureToolKey>>();                  //그룹별 고문기구
        public List<short> 								listLogPrisoner=new List<short>();		                        //감옥 몬스터
        public List<short>                              listBanUnlockEquip = new List<short>();                         //입장권 보유 장비
        public List<SkillKey>                           listBanUnlockSkill      =new List<SkillKey>();                  //입장권 보유 스킬


        //용병/영웅
        public WorldKey                                 eNowWorld = WorldKey.eNone;                              //지금 입장한 월드
        public Dictionary<WorldKey , int>               dictLogWorld            = new Dictionary<WorldKey, int>();      //월드 별 클리어 횟수
        public List<EventKey>                            listUnlockEvent          = new List<EventKey>();                 //입장권 보유 이벤트
        public List<WorldKey>                           listUnlockWorld         = new List<WorldKey>();                 //입장권 보유 월드
        public List<short>                              listUnlockUnitForEvent  = new List<short>();                    //입장권 보유 용병(이벤트용)
        public List<RoomKey>                            listUnlockRoomForEvent  = new List<RoomKey>();                 //입장권 보유 방(이벤트용)

        public List<int>                                     listClearBossBattle = new List<int>();                 // 보스전 클리어 월드인덱스 리스트
        public List<EventKey>                            listLogEvent            = new List<EventKey>();                        
        public List<EventKey>                            listBanEvent            = new List<EventKey>();                        
        public List<EventKey>                            listBanUnlockEvent      = new List<EventKey>();     


        //도전 스테이지
        public List<SkillKey>                           listBanSkill            = new List<SkillKey>();                 //입장권 보유 스킬
        public List<SkillKey>                           listLogSkill            = new List<SkillKey>();                 //최대 3개 입장권 보유 스킬





        //용병 //도전 업적용 처치 수
        public Dictionary<int,float>                   dictNormalKill          = new Dictionary<int,float>();
        /// <summary>
        /// Kill counts for normal and elite enemies, keyed by int with float values.
        /// </summary>
        public Dictionary<int,float>                   dictEliteKill           = new Dictionary<int,float>();



        //======================= 임시 진행 데이터 =======================
        public BattleMode                               eBattleMode;
        /// <summary>
        /// Transient run values; uDLRoom starts at 0 and the HP-rate fields at false and 0.
        /// </summary>
        public long                                     uDLRoom = 0;
        public bool                                     bHPRated = false;
        public float                                    fMWHPRate = 0;
        public bool                                     bBossKill = false;
        public ObscuredFloat                            fMana   = 0;
        public ObscuredFloat                            fMaxMana   = 0;
        /// <summary>
        /// Twenty slots, all 0 until set; SaveOption carries an array of the same name and size.
        /// </summary>
        public int[] aryPreSelectActionCardPos = new int[20];
        //======================= 진행 데이터 자료구조 =======================
        public bool                                     bActive;
        public MawangKey                                eMawang;
        public PlayerMonsterData                        dataMW;
        /// <summary>
        /// Neither this grid nor arrLastActionPoint is initialized here, so both stay null until
        /// assigned, as does dataMW.
        /// </summary>
        public TaskKey[,]                               eTaskTree;
        public int[,]									arrLastActionPoint;
        public bool                                     bFinishMonsterCompose = false;  // 몬스터족보 완성 UI뜬지 여부.
        
        public List<DifficultType> listClearDifficultType = new List<DifficultType>();
        public Dictionary<CustomDifficultKey, int> dictCustomDifficult = new Dictionary<CustomDifficultKey, int>();

        public List<short> listRushModeHeroGoddess = new List<short>();     // 러쉬모드 용병
        public List<short> listUnlockHeroSkin = new List<short>();

        /// <summary>
        /// Typed as object, so any use has to cast it back to its real type.
        /// </summary>
        public object objBunchItems;

        /// <summary>
        /// Has no backing field here: reads and writes go through GC under ValueKey.eMWHP.
        /// </summary>
        public ObscuredDouble dMWHP { get { return GC.GetDouble(ValueKey.eMWHP); } set { GC.SetDouble(ValueKey.eMWHP, value); } }
    }

    #endregion

    #region Player Editor Save
    /// <summary>옵션 저장</summary>
    [Serializable]
    public class SaveOption
    {
        /// <summary>
        /// Player options saved apart from the game save.
        /// </summary>
        public int nLanguage;
        public bool bMute;
        /// <summary>
        /// Read and write it through isAutoMWAtk, which applies the store-purchase check.
        /// </summary>
        public bool bAutoMWAtk = false;
        public bool bGentleman;
        public bool bAutoGold   = false;                        // 자동 획득
        public bool bAutoSoul = false;
        public float fBgmVolume = 1.0f;
        public float fEffectVolume = 1.0f;
        /// <summary>
        /// Defaults to 0.1, alongside the volumes that default to 1.0.
        /// </summary>
        public float fRecoverStanHP = 0.1f;
        public bool bShowDmageText = true;
        public bool bShowPowerDesc = true;
        public bool bShowBuffText = true;
        public bool bShowEffect = true;
        public PowerKey eLastPower = PowerKey.eNone;

        /// <summary>
        /// Both recipe view grades default to 100.
        /// </summary>
        public int      nViewRecipeGradeMon = 100;
        public int      nViewRecipeGradeRoom = 100;

        /// <summary>
        /// Sort order saved per string key.
        /// </summary>
        public Dictionary<string, SortMgr.SortType> dictSorting = new Dictionary<string, SortMgr.SortType>();

        public int[] aryPreSelectActionCardPos = new int[20];
        /// <summary>
        /// Starts at -1 until a page count is stored.
        /// </summary>
        public int nOnPageCount = -1;

        public List<SkillKey>                       listFilterSkill         = new List<SkillKey>();    // 동물지식, 보상시 스킬 필터.
        /// <summary>
        /// The skill filter counts as on whenever at least one skill is in the list, and off when
        /// it is empty.
        /// </summary>
        public bool bSkillFilter { get{ return listFilterSkill.Count > 0; } }

        public Dictionary<short, short> dictFallenHeroSkin = new Dictionary<short, short>();    // 전락한 영웅 스킨 착용


        /// <summary>
        /// Reports true only when GC says the eAutoPower rebirth store item is bought and
        /// bAutoMWAtk is set; without the purchase it reads false even if the field is true.
        /// </summary>
        public bool isAutoMWAtk { 
            get{
                return GC.CheckBuyRebirthStoreItem(ValueKey.eAutoPower) ? bAutoMWAtk : false; 
            }
            // Without the purchase any assigned value is replaced by false, so the option cannot
            // be stored on beforehand.
            set 
            { 
                if(GC.CheckBuyRebirthStoreItem(ValueKey.eAutoPower)) {
                    bAutoMWAtk = value;   
                }
                else { 
                    bAutoMWAtk = false; 
                }
            } 
        }


        /// <summary>
        /// Defaults to true.
        /// </summary>
        public bool bSleepMode = true;  // 들어온 즉시 슬립모드 실행
    }


    /// <summary>방 저장용</summary>
    [Serializable]
    public class AreaBuildData
    {
        /// <summary>성져 지정 [A~T]</summary>
        public char                  cAreaID;
        /// <summary>레벨업 헀을 경우 이전 인덱스를 체크</summary>
        public short                sAreaIdxBefore = 0;
        /// <summary>레벨업 헀을 경우 다음 인덱스를 체크</summary>
        public short                sAreaIdxAfter = 0;
        /// <summary>건설 할 수 있는지 체크</summary>
        public short sAreaIdxBuild;
        /// <summary>건설 할 수 있는 방 리스트</summary>
        public Dictionary<short, RoomKey> dictRoomType = new Dictionary<short, RoomKey>();

        /// <summary>
        /// Empty constructor; dictRoomType is already initialized by its field initializer.
        /// </summary>
        public AreaBuildData() { }
    }
    #endregion

    #region CulturePlayerData
    /// <summary>
    /// Per-unit culture record keyed by the unit's instance uID, with its points, unit type ID and
    /// base level.
    /// </summary>
    [Serializable]
    public class CulturePlayerData
    {
        public long uID;                    // 몬스터는 배치된 순간 ID가 만들어짐 -> 그 고유 ID임
        public int nCulturePoint;
        public short sUnitsId;
        public int nUnitBaseLevel;
    }
    #endregion

    #region WayPointData
    /// <summary>
    /// A waypoint: ID, position index string, local position, position type, the keys of nearby
    /// positions and an input position string.
    /// </summary>
    public class WayPointData
    {
        public short        sID;
        public string       strWayPosIdx;
        public string       strSbiArea;
        public Vector2      vLocalPosition;
        public PositionType ePosType;
        public string[]     aryNearPos;
        public string       strInputPos;
    }
    #endregion

    #region Data클래스    
    /// <summary>
    /// UnitData
    /// </summary>
    public class UnitData
    {
        /// <summary>
        /// Static unit definition; base and growth values for HP, attack and defense are kept as
        /// separate fields.
        /// </summary>
        public short        sID;                //몬스터ID
        public bool         bLock;              //잠금여부
        public bool         bShowDic;           //도감표시여부
        public bool         bInherit;           //상속여부
        public bool         bBeEquip;           //해당 몬스터가 장비인지 여부
        public string strController;        //몬스터 컨트롤러 이름
        public UnitType     eUnitType;			//몬스터 종류
        public Element      eElement;			//속성
        public Race         eRace;				//종족
        public string strSprite;
        public string strSpriteDead;
        public string strIcon;              // 몬스터도감 썸네일 아이콘
        public string strAtk;
        public byte         byGrade;		    //등급
        public byte         byShowGrade;                 //표시용 등급
        public int          nMetal;
        public float        fHPBase;            //기본 체력
        public float        fHPGrow;
        public float        fATKBase;  
        public float        fATKGrow;
        public float        fDEFBase;  
        public float        fDEFGrow;
        public List<SkillKey>          listStartSkill;        //시작 스킬
        public List<short>             listRecipe;            // 재료 몬스터 목록
        public Dictionary<short, int>  dictRecipe;            // 재료 몬스터별 수량
        public bool         bHero;              // 영웅 여부
        public string strPrisoner;
        public int          nMinDifficult;      // 출전 가능한 최하 난이도
        public bool bEvent;                        // 유니크 여부(이벤트 재화 사용)

        /// <summary>
        /// Sprite fields start null until assigned; imgSymbol below is fetched on each read
        /// instead.
        /// </summary>
        public Sprite imgIcon = null;
        public Sprite imgDie = null;
        public Sprite imgPrisoner;
        public Sprite imgAtk;
        public Sprite imgIdle;

        //////////////////////////////////////////////////////////////////////////
        /// Prop.
        //////////////////////////////////////////////////////////////////////////
        public Sprite imgSymbol { get { return ResourceMgr.GetEtcSprite("mi" + sID.ToString()); } }
        /// <summary>
        /// Fallen heroes get the ui_fallen string with its [V1] tag replaced by the name of the
        /// unit whose ID is 10000 lower; every other unit uses the UNIT_ string plus its ID.
        /// </summary>
        public string strName
        {
            get
            {
                if (eUnitType == UnitType.eHeroFallen)
                {
                    return BData.GetStrings("ui_fallen").Replace("[V1]", BData.GetUnit((short)(sID - 10000)).strName);
                }
                else
                {
                    return BData.GetStrings("UNIT_" + sID.ToString());
                }
            }
        }

        /// <summary>
        /// The four monster unit types, fallen heroes included, count as monsters; isHero instead
        /// reads only the bHero flag.
        /// </summary>
        public bool isMonster { get { return eUnitType == UnitType.eMonGeneral || eUnitType == UnitType.eMonGirl || eUnitType == UnitType.eMonster || eUnitType == UnitType.eHeroFallen; } }
        public bool isHero { get { return bHero; } }

        /// <summary>
        /// Maps a monster to an equipment ID: non-monsters give 0, fallen heroes give 2000 + (sID -
        /// 20000), so 20003 gives 2003, and other monsters give 1000 + sID, so 15 gives 1015.
        /// </summary>
        public short sConvertEquip { 
            get {
                if (!this.isMonster)
                    return 0;

                if (eUnitType == UnitType.eHeroFallen)
                    return (short)(2000 + (sID - 20000));
                else
                    return (short)(1000 + sID);
            }
        }
    }
    /// <summary>
    /// BuffData
    /// </summary>
    public class BuffData
    {
        /// <summary>
        /// Static buff definition; name and description come from BUFF_ and BUFDSC_ strings keyed
        /// by the enum name.
        /// </summary>
        public BuffKey      eID;                //버프코드
        public string strReplace;        //아이콘 이름이 되는 치환 태그
        public bool         bBuff;              //증감여부
        public bool         bDispel;            //해제여부
        public float        fDiminish;          //감소할 수치 퍼센트

        public string strName
        {
            get
            {
                return BData.GetStrings("BUFF_" + eID.ToString());
            }
        }

        public string strDesc 
        { 
            get
            {
                return BData.GetStrings("BUFDSC_" + eID.ToString());
            }
        }

        /// <summary>
        /// Strips the square brackets from the replace tag before the lookup, so a tag written as
        /// [x] looks up the icon x.
        /// </summary>
        public Sprite icon { get { return ResourceMgr.GetBuffIcon(strReplace.Replace("[", string.Empty).Replace("]", string.Empty)); } }
    }

    /// <summary>
    /// MawangData
    /// </summary>
    public class MawangData
    {
        /// <summary>
        /// Static main character definition: its unit ID, powers, skin lists and beyond growth
        /// table.
        /// </summary>
        public MawangKey    eID;
        public short        sMonID;
        public List<PowerKey>  listPower;
        public UnitSkinKey eDefSkinKey;
        public List<UnitSkinKey> listSkin;                // 보유 스킨 목록
        public List<UnitSkinKey> listPreviewSkin; // 미리보기 스킨 목록
        public List<UnitSkinKey> listSaleSkin;           // 판매 스킨 목록
        public List<UnitSkinKey> listNoneSaleSkin;    // 판매 아닌 스킨 목록
        public List<List<BeyondTSKey>> listBeyondTS;   // 초월 성장률
        /// <summary>
        /// The name comes from the unit definition for sMonID, so it tracks the unit's localized
        /// name.
        /// </summary>
        public string      strName
        {
            get
            {
                return BData.GetUnit(sMonID).strName;
            }
        }

        /// <summary>
        /// The description comes from the MWDSC_ string plus the key's enum name.
        /// </summary>
        public string      strDesc
        {
            get
            {
                return BData.GetStrings("MWDSC_" + eID.ToString());
            }
        }     
    }
    #endregion Data클래스
}
