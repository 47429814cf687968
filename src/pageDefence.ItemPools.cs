/*
 * Holds the page's runtime state for battle, dungeon, shop, event and upgrade screens as fields,
 * and hands out reusable UI list items through getter properties. Each pool getter scans its list
 * for the first entry whose GameObject is inactive and returns it. When every entry is active, the
 * getter clones element 0, puts the clone under the same parent, appends it to the list and
 * returns it. Nothing here removes entries, so the pools only grow; an item comes back into use
 * once something deactivates its GameObject. Several fields use obscured types, which keep values
 * masked in memory and convert implicitly to and from plain numbers.
 */
using System.Collections.Generic;
using System.Text;
using CC;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public partial class pageDefence : UIMgr
{
    /// <summary>
    /// A serialized public list, so contents assigned in the Inspector replace the empty
    /// initializer. Its element 0 is the template that nextSelectRoomExchange clones when no
    /// inactive entry is left, so the list must not be empty when that getter runs.
    /// </summary>
    [Header("Room Exchange")]               public List<ScrollItemPlayerRoom>           listSelectedRoomExchangeItem = new List<ScrollItemPlayerRoom>();
    /// <summary>
    /// Unity does not serialize Dictionary fields, so this and the other dictionaries start empty
    /// on every run from their initializers, whatever the Inspector attributes say.
    /// </summary>
    [HideInInspector]                       public Dictionary<long, PlayerAreaData>     dictSelectRoomExchange       = new Dictionary<long, PlayerAreaData>();
    /// <summary>
    /// Kept apart from listSkillCngItem, the pool behind nextSkillChnItem. Adding an item to one
    /// list does not put it in the other.
    /// </summary>
    [HideInInspector]                       public List<ScrollItemSkill>                listSeleCngItem              = new List<ScrollItemSkill>();
    [HideInInspector]                       public List<ScrollItemSkill>                listSeleRemoveItem           = new List<ScrollItemSkill>();
    /// <summary>
    /// Starts at -1, which can never be a valid list index, so it reads as "nothing chosen" until a
    /// real value is assigned.
    /// </summary>
    [HideInInspector]                       public short                                sSpecialMonsterModiMain      = -1;
    [Header("ViewRoomMonsterBatchAni")]     public List<long>                           listBatchParticleArea        = new List<long>();
                                            /// <summary>
                                            /// ObscuredInt accepts the plain literal 0 through an
                                            /// implicit conversion. Arithmetic on it converts to
                                            /// int and back, so the value stays masked in memory
                                            /// between uses.
                                            /// </summary>
                                            private ObscuredInt                         nBattleExp                   = 0;    // 전투 종료시 저장되는 경험치, 제대로 몬스터에게 전달되지 못한 경험치가 발생할수 있다.
                                            private ObscuredInt                         nBattleUnitExp               = 0;    // 유닛이 전투를 하면서 얻은 경험치. 차후 전투 종료 시, nBattleExp 에 저장된다.
                                            /// <summary>
                                            /// Starts true, so the reward flow reads as finished
                                            /// before any battle has run.
                                            /// </summary>
                                            private bool                                bBattleRewardEnd             = true;
    [HideInInspector]                       public List<PlayerMonsterData>              listComposeMon               = new List<PlayerMonsterData>();
    [Header("Battle")]                      [HideInInspector]
                                            public ObscuredBool                         bEnterWorldTreeSeed          = false;
                                            private List<short>                         listTempPrisoner             = new List<short>();
                                            public bool                                 isTouch                      = true;
                                            [HideInInspector]
                                            public PowerKey                             eSelectedPower               = PowerKey.eNone;
                                            [HideInInspector]
                                            public PowerKey                             eLastClickPower              = PowerKey.eNone;
                                            /// <summary>
                                            /// Keyed by object reference, so two different cursor
                                            /// objects never share an entry, even when they look
                                            /// identical.
                                            /// </summary>
                                            private Dictionary<GameObject, bool>        dictAreaCursor               = new Dictionary<GameObject, bool>();
                                            /// <summary>
                                            /// Keyed by each Button instance. A bool per button can
                                            /// be stored here alongside the button itself, without
                                            /// changing the button.
                                            /// </summary>
                                            private Dictionary<Button, bool>            dictTopButton                = new Dictionary<Button, bool>();
                                            public List<KillData>                       listKill                     = new List<KillData>();
    /// <summary>
    /// Dictionary lookups use Vector2.Equals, which compares components exactly. A key such as (1,
    /// 0) finds its entry only if the lookup vector has exactly the same floats; a near value such
    /// as 0.9999999 misses.
    /// </summary>
    [HideInInspector]                       public Dictionary<Vector2, List<long>>      dictAreaByInout              = new Dictionary<Vector2, List<long>>();               // 맵 이동방향으로 지역 찾는다.
    /// <summary>
    /// Lookups here follow the same exact-float rule as dictAreaByInout, so keys built by
    /// arithmetic have to match the stored centers bit for bit.
    /// </summary>
    [HideInInspector]                       public Dictionary<Vector2, Area>            dictAreaByCenter             = new Dictionary<Vector2, Area>();                     // 맵의 중앙 포지션으로 지역 찾는다.
    [HideInInspector]                       public Dictionary<long, Area>               dictArea                     = new Dictionary<long, Area>();                        // 고유번호로 지역 찾는다.
    [HideInInspector]                       public Dictionary<long, Room>               dictRoom                     = new Dictionary<long, Room>();                        // 고유번호로 방 찾는다.
    [HideInInspector]                       public List<Room>                           listTrap                     = new List<Room>();
    /// <summary>
    /// A plain List, so the same Room can appear more than once if it is added twice. Contains
    /// checks scan the whole list.
    /// </summary>
    [HideInInspector]                       public List<Room>                           listActiveRoom               = new List<Room>();                                    // 전투방 리스트.
    [HideInInspector]                       public List<Unit>                           listAllUnit                  = new List<Unit>();
                                            [HideInInspector] 
                                            public List<Unit>                           listAllMonster               = new List<Unit>();
    [HideInInspector]                       public List<Unit>                           listAllHero                  = new List<Unit>();
    [HideInInspector]                       public List<Unit>                           listDeadMonster              = new List<Unit>();
                                            public Dictionary<GoddessType, float>       dictGoddess                  = new Dictionary<GoddessType, float>();                // 유저의 여신 강림 수치.
                                            public Dictionary<BuffKey, BuffKey>         dictReplaceHeroBuff          = new Dictionary<BuffKey, BuffKey>();                  // 상위버프로 대체할 히어로 버프 리스트
                                            public Dictionary<BuffKey, BuffKey>         dictReplaceMonsterBuff       = new Dictionary<BuffKey, BuffKey>();                  // 상위버프로 대체할 몬스터 버프 리스트
                                            public List<BattleText>                     listBattleText               = new List<BattleText>();
                                            public List<BuffText>                       listBuffText                 = new List<BuffText>();
                                            public List<GameMsgBox>                     listGameMsgBox               = new List<GameMsgBox>();
                                            private List<PlayerMonsterData>             listSaleEquipmentUID         = new List<PlayerMonsterData>();
    [HideInInspector]                       public List<PlayerMonsterData>              dataEquipChangeMonster       = new List<PlayerMonsterData>();

    /// <summary>
    /// A Dictionary despite its list-style name. Keying by long means adding the same id a second
    /// time through Add throws rather than making a duplicate.
    /// </summary>
    private Dictionary<long, PlayerMonsterData> listSelectDarkDealerItemMonster = new Dictionary<long, PlayerMonsterData>();
    private Dictionary<long, PlayerPrisonerData>    listSelectDarkDealerItemPrisoner    = new Dictionary<long, PlayerPrisonerData>();
    private List<short>                             listTempCreateHero                  = new List<short>();
    private List<bool>                              listTempCreateBoss                  = new List<bool>();
    private float                                   fHeroCreateEndTimePer               = .32f;                                         // 저항자 생성 마감 시간 %
    [HideInInspector]                       public float                                fHeroCreateCycle                    = 1f;
    [HideInInspector]                       public float                                fHeroCreateRandFactor               = 1f;
    /// <summary>
    /// A 64-bit obscured counter that starts at 0 and is masked in memory like the other obscured
    /// fields.
    /// </summary>
    private ObscuredLong                            uHitMW                              = 0;
                                            private List<short>                         listKilledHero                      = new List<short>();
                                            private List<short>                         listKilledElite                     = new List<short>();
                                            private List<short>                         listKilledBoss                      = new List<short>();
                                            private float                               fTempHeroCreateTime                 = 59; // 테스트용 저항자 생성 간격 변수.
                                            private float                               fAttachVal                          = 1f; // 속성 미리보기 값.
    [HideInInspector]                       public List<Area>                           listStartArea                       = new List<Area>();                      // 시작방들.
    [HideInInspector]                       public List<Vector2>                        listStartAreaPosition               = new List<Vector2>();

    // Game Data
    [Header("Game Data")]
    private ObscuredInt                 nTempNotoriety              = 0;                // 전투중 획득한 정명치
    private ObscuredInt                 nMaxHeroCreate              = 100;
                                        /// <summary>
                                        /// Both dungeon dimensions start at -1, a value no real row
                                        /// or column count can take, until a layout sets them.
                                        /// </summary>
                                        private int                 nDungeonVerticalCount       = -1;
                                        private int                 nDungeonHorizonCount        = -1;
    /// <summary>
    /// A public int, so Unity serializes it and a value saved in the scene replaces the default of
    /// 5.
    /// </summary>
    [HideInInspector]                       public int                  nBossDays                   = 5;
    [HideInInspector]                       public int                  nBossIndex                  = -1;
    public List<Area>                   listPortal                  = new List<Area>();
                                            
                                        /// <summary>
                                        /// These unit lists are allocated once with the page rather
                                        /// than per call. Any method that fills one shares the same
                                        /// instance, so two uses that overlap in one call chain
                                        /// would see each other's entries.
                                        /// </summary>
                                        private List<Unit>                  listSkillAttack             = new List<Unit>();
                                        private List<Unit>                  listSkillCounter            = new List<Unit>();
                                        private List<Unit>                  listUnitThorns              = new List<Unit>();
                                        private List<Unit>                  listUnitSkillTarget         = new List<Unit>();
                                        /// <summary>
                                        /// A fixed set of four debuff keys, valid indexes 0 to 3.
                                        /// Picking with a random index drawn over the array length
                                        /// gives each key an equal share when the draw is uniform.
                                        /// </summary>
                                        private BuffKey[]                   aryRandomDeBuff             = { BuffKey.eBurn, BuffKey.ePoison, BuffKey.eShock, BuffKey.eCorpsebomb };
                                        private List<SkillKey>              listToAllies                = new List<SkillKey>();
                                        private List<Unit>                  listFindTarget              = new List<Unit>();
                                        private List<Unit>                  listFindTargetResult        = new List<Unit>();
                                        private List<Unit>                  listAdjacentUnit            = new List<Unit>();
                                        private List<Unit>                  listAreaUnit                = new List<Unit>();
                                        /// <summary>
                                        /// One StringBuilder shared by the whole page. Its text
                                        /// carries over between uses unless Clear is called first.
                                        /// </summary>
                                        private StringBuilder               sb                          = new StringBuilder();
                                        /// <summary>
                                        /// new Color() with no arguments is (0, 0, 0, 0), fully
                                        /// transparent black, until something assigns it.
                                        /// </summary>
                                        private Color                       clBattleTest                = new Color();
                                        private List<Unit>                  listGetTarget               = new List<Unit>();
                                        private List<Unit>                  listGetTargetMulti          = new List<Unit>();
                                        private int                         nBattleZoomVal              = 1;

    // Event
    private Vector2                     v2Temp                      = new Vector2(1, 1);
    private List<QuestData>             listQuest                   = new List<QuestData>();
    private List<PlayerAreaData>        listAreaData                = new List<PlayerAreaData>();
    private List<Area>                  listCurrentArea             = new List<Area>();
    private UIActionType                eTempUIAction               = UIActionType.eNone;
                                        /// <summary>
                                        /// Unity serializes this public list, and the same holds
                                        /// for listUnLocationMonsters below when PlayerMonsterData
                                        /// is a serializable type.
                                        /// </summary>
                                        public List<PlayerMonsterData>

                                        listNonLocPlayerMon         = new List<PlayerMonsterData>();
    [HideInInspector]                       public List<PlayerMonsterData>

                                        listUnLocationMonsters      = new List<PlayerMonsterData>();
    [HideInInspector]                       public int                  nSelectBatchMonsterPos      = -1;
                                        /// <summary>
                                        /// Holds command strings as plain text. Entries stay in
                                        /// order of addition, since List keeps insertion order.
                                        /// </summary>
                                        private List<string>        listAfterEventCmd           = new List<string>();
                                        private EventKey            eNextEventKey               = EventKey.eNone;
                                        /// <summary>
                                        /// Starts at -1, which stays apart from 0 and positive
                                        /// results and so marks "no result yet".
                                        /// </summary>
                                        private int                 nTempEventSuccess           = -1;
                                        private List<List<RelicKey>>
                                        listTreasureBunch           = new List<List<RelicKey>>();   // 유물 n 단계 추첨 리스트
                                        /// <summary>
                                        /// A list of reward entries in the order they were added.
                                        /// It is separate from listBattleRewardItem, which holds
                                        /// the UI rows nextBattleReward hands out.
                                        /// </summary>
                                        private List<BattleReward>
                                        listBattleRewardDetail      = new List<BattleReward>();

    // Shop
    private bool                        bDarkDealerEnd              = true;                         // DarkDealer 에서 거래가 종료됐는지를 판단한다.
                                        
    // Dungeon
    private Vector2                     vCardSelectAniSpacing       = Vector2.zero;                 // 카드 선택 애니메이션 간격        
    private float                       fShowTopWorldDescDefY       = -230f;                        // 최상위 맵 설명을 보이게 할 때 기본 값
    private float                       fShowTopWorldDescMoveY      = 240f;                         // 최상위 맵 설명을 보이게 할 때 이동량

    // Heros
    private StringBuilder               sbMWHP                      = new StringBuilder();
                                        
    // UI 상위 Text
    [HideInInspector]                       public SceneType            eNowSceneTypeMain           = SceneType.eNone;              // 현재 씬 타입 1(주 분류)
    [HideInInspector]                       public SceneType            eNowSceneTypeSub            = SceneType.eNone;              // 현재 씬 타입 2(보조 분류)
    public List<ScrollItemMessageBox>     listWaitOpening             = new List<ScrollItemMessageBox>();   // 팝업 유아이가 열려있을 때 추가되는 리스트
    /// <summary>
    /// Both bonus multipliers start at 1, so multiplying by them leaves a value unchanged until a
    /// bonus is set. For example, 200 × 1 stays 200, while a bonus of 1.5 gives 300.
    /// </summary>
    public ObscuredFloat                    fHeroBonus                  = 1f;                           // 종족 보너스 수치 - 배틀 리포트 쓰여짐
    public ObscuredFloat                    fHeroBossBattleBonus        = 1f;                           // 종족 보너스 수치 - 배틀 리포트 쓰여짐



    // STRING
    private Dictionary<PowerKey, string>    dictPowerDesc               = new Dictionary<PowerKey, string>();
    /// <summary>
    /// Both skip strings start as string.Empty rather than null, so string methods can be called on
    /// them before anything is assigned.
    /// </summary>
    public string                           strSkipMsg                  = string.Empty;
    public string                           strSkipCmd                  = string.Empty;
    public List<PlayerMonsterData>          listSaveMonster             = new List<PlayerMonsterData>();

    // Hero Select Upgrade - 몬스터 승급 시스템
    private List<Dictionary<HeroUpgradeKey, int>> listHeroUpgradeBunch  = new List<Dictionary<HeroUpgradeKey, int>>();
    private List<GameObject>            listAreadyDisplayUpgradeAnimation = new List<GameObject>();

    // particle
    private List<Unit>                  listUnitBattleTemp          = new List<Unit>();
    private List<Unit>                  listUnitMovingTemp          = new List<Unit>();

    // Tutorial
    private List<string>                tutorialTextList            = new List<string>();
    private List<Sprite>                tutorialImageList           = new List<Sprite>();

    // Buff
    public Dictionary<BuffKey, double>  dictDungeonVisitBuff        = new Dictionary<BuffKey, double>();

    // ETC
    private Color                       clAutoAtk                   = new Color(1f, 1f, 1f, 1f);
    private Vector3                     v3AutoAtk                   = new Vector3(0, 0, 0);
    private CardCmd                     eBunchType                  = CardCmd.eBattleReward;

    // 도감
    private SortType    eFreeSelectSortType         = SortType.eGrade;
    private DicKinds    eFreeSelectKind             = DicKinds.eNone;

    /// <summary>
    /// Holds unit ids only, unlike listSaleEquipmentUID, which holds PlayerMonsterData objects
    /// despite its name.
    /// </summary>
    private List<long> listSaleMonsterUID = new List<long>();

    /// <summary>
    /// Builds a new Vector2 on every read from the current fCardWidth and fCardHeight, so later
    /// changes to either show up at once. No copy is cached.
    /// </summary>
    public Vector2 vCardSize { get { return new Vector2(fCardWidth, fCardHeight); } }

    /// <summary>
    /// Pooled card for the bunch detail view. Example: with three items where item 1 is inactive,
    /// it returns item 1 and creates nothing. With all three active, it clones item 0, stores the
    /// clone as item 3 and returns it, leaving a count of four.
    /// </summary>
    public ScrollItemCard nextBunchDetailItem
    {
        get
        {
            // Scans in list order and stops at the first inactive item. The returned item is still
            // inactive, so a second call before the caller activates it returns the same object.
            for (int i = 0; i < listBunchDetailItem.Count; i++)
            {
                if (listBunchDetailItem[i].gameObject.activeSelf == false)
                {
                    return listBunchDetailItem[i];
                }
            }

            // Reached only when every item, including element 0, is active. The clone copies the
            // template's active state and comes back already active.
            GameObject            clone    = GameObject.Instantiate(listBunchDetailItem[0].gameObject);
            RectTransform         tf       = clone.transform as RectTransform;

            // Passing false keeps the clone's local values relative to the new parent, so the
            // clone sits in the same container as the template. The scale and position set next
            // then fix it in place.
            clone.transform.SetParent(listBunchDetailItem[0].transform.parent, false);
            // Vector2.one widens to (1, 1, 0), so the clone's z scale is 0 while x and y are 1.
            clone.transform.localScale    = Vector2.one;
            // The clone starts at the template's local position. Any layout or later placement
            // decides where it finally sits.
            clone.transform.localPosition = listBunchDetailItem[0].transform.localPosition;
            ScrollItemCard item = clone.GetComponent<ScrollItemCard> ();
            // Appending makes the clone reusable by later calls once it is deactivated. The list
            // is never trimmed here.
            listBunchDetailItem.Add(item);

            return item;
        }
    }

    /// <summary>
    /// Same reuse-or-clone pattern as nextBunchDetailItem, but over listBunchDetailHeroItem. It
    /// shares the item type with nextHeroUpgradeItem, yet the two pools never lend items to each
    /// other.
    /// </summary>
    public ScrollItemHeroUpgrade nextBunchDetailHeroItem
    {
        get
        {
            for (int i = 0; i < listBunchDetailHeroItem.Count; i++)
            {
                if (listBunchDetailHeroItem[i].gameObject.activeSelf == false)
                {
                    return listBunchDetailHeroItem[i];
                }
            }

            GameObject            clone    = GameObject.Instantiate(listBunchDetailHeroItem[0].gameObject);
            RectTransform         tf       = clone.transform as RectTransform;

            clone.transform.SetParent(listBunchDetailHeroItem[0].transform.parent, false);
            clone.transform.localScale    = Vector2.one;
            clone.transform.localPosition = listBunchDetailHeroItem[0].transform.localPosition;
            ScrollItemHeroUpgrade item = clone.GetComponent<ScrollItemHeroUpgrade> ();
            listBunchDetailHeroItem.Add(item);

            return item;
        }
    }

    /// <summary>
    /// Sale rows for equipment come from listEquipmentSaleItem. nextMonsterSaleItem uses the same
    /// row type with its own list, so a row taken from one pool is never counted in the other.
    /// </summary>
    public ScrollItemActionStore nextEquipmentSaleItem
    {
        get
        {
            for (int i = 0; i < listEquipmentSaleItem.Count; i++)
            {
                if (listEquipmentSaleItem[i].gameObject.activeSelf == false)
                {
                    return listEquipmentSaleItem[i];
                }
            }

            GameObject            clone    = GameObject.Instantiate(listEquipmentSaleItem[0].gameObject);
            RectTransform         tf       = clone.transform as RectTransform;

            clone.transform.SetParent(listEquipmentSaleItem[0].transform.parent, false);
            clone.transform.localScale    = Vector2.one;
            clone.transform.localPosition = listEquipmentSaleItem[0].transform.localPosition;
            ScrollItemActionStore item = clone.GetComponent<ScrollItemActionStore>();
            listEquipmentSaleItem.Add(item);

            return item;
        }
    }

    /// <summary>
    /// Reuses the first hidden card in listEquipChangeList, or clones element 0 into the same
    /// parent. The list must hold at least one card, or the clone step throws when it indexes
    /// element 0.
    /// </summary>
    public ScrollItemCard itemEquipChange
    {
        get
        {
            for (int i = 0; i < listEquipChangeList.Count; i++)
            {
                if (listEquipChangeList[i].gameObject.activeSelf == false)
                {
                    return listEquipChangeList[i];
                }
            }

            GameObject clone                       = GameObject.Instantiate(listEquipChangeList[0].gameObject);
            RectTransform tf                       = clone.transform as RectTransform;
                       clone.transform.SetParent(listEquipChangeList[0].transform.parent, false);
                       clone.transform.localScale = Vector2.one;
                       clone.transform.localPosition = listEquipChangeList[0].transform.localPosition;
            
            ScrollItemCard item                = clone.GetComponent<ScrollItemCard>();
                       listEquipChangeList.Add(item);
            return     item;
        }
    }

    // 다크딜러 - 액션 카드(좌측 카드)
    ActionCard nextDarkDealerActionCard
    {
        // Private pool of action cards for the dark dealer's left side. It follows the same steps
        // as the other pools, so an inactive card handed out stays inactive until the caller shows
        // it.
        get
        {
            for (int i = 0; i < listDarkDealerActionCard.Count; i++)
            {
                if (listDarkDealerActionCard[i].gameObject.activeSelf == false)
                {
                    return listDarkDealerActionCard[i];
                }
            }

            GameObject clone                       = GameObject.Instantiate(listDarkDealerActionCard[0].gameObject);
            RectTransform tf                       = clone.transform as RectTransform;
                       clone.transform.SetParent(listDarkDealerActionCard[0].transform.parent, false);
                       clone.transform.localScale = Vector2.one;
                       clone.transform.localPosition = listDarkDealerActionCard[0].transform.localPosition;
            
            ActionCard    item                 = clone.GetComponent<ActionCard>();
                          listDarkDealerActionCard.Add(item);
            return        item;
        }
    }

    // 다크스토어 - 스킬 재료 카드
    public ScrollItemDarkStore nextDarkStoreCard {
        // Pooled card over listDarkStoreCard. A clone copies the template's local position, so a
        // layout group on the parent or the caller has to spread new cards out.
        get
        {
            for (int i = 0; i < listDarkStoreCard.Count; i++)
            {
                if (listDarkStoreCard[i].gameObject.activeSelf == false)
                {
                    return listDarkStoreCard[i];
                }
            }

            GameObject clone                       = GameObject.Instantiate(listDarkStoreCard[0].gameObject);
            RectTransform tf                       = clone.transform as RectTransform;
                       clone.transform.SetParent(listDarkStoreCard[0].transform.parent, false);
                       clone.transform.localScale = Vector2.one;
                       clone.transform.localPosition = listDarkStoreCard[0].transform.localPosition;
            
            ScrollItemDarkStore item                = clone.GetComponent<ScrollItemDarkStore>();
                                listDarkStoreCard.Add(item);
            return              item;
        }
    }

    /// <summary>
    /// Returns a torture material card from listTortureMaterialCard. When every card is in use, the
    /// list grows by one clone of element 0 per call.
    /// </summary>
    public ScrollItemCard itemTortureMaterial
    {
        get
        {
            for (int i = 0; i < listTortureMaterialCard.Count; i++)
            {
                if (listTortureMaterialCard[i].gameObject.activeSelf == false)
                {
                    return listTortureMaterialCard[i];
                }
            }

            GameObject clone                       = GameObject.Instantiate(listTortureMaterialCard[0].gameObject);
            RectTransform tf                       = clone.transform as RectTransform;
                       clone.transform.SetParent(listTortureMaterialCard[0].transform.parent, false);
                       clone.transform.localScale = Vector2.one;
                       clone.transform.localPosition = listTortureMaterialCard[0].transform.localPosition;
            
            ScrollItemCard item                = clone.GetComponent<ScrollItemCard>();
                           listTortureMaterialCard.Add(item);
            return         item;
        }
    }

    /// <summary>
    /// Minimap images come from listMiniMapImg. Each call that finds no inactive image adds exactly
    /// one new image, so drawing n cells at once grows the list to at least n entries.
    /// </summary>
    public ScrollItemMiniMap nextMiniMapItem
    {
        get
        {
            for (int i = 0; i < listMiniMapImg.Count; i++)
            {
                if (listMiniMapImg[i].gameObject.activeSelf == false)
                {
                    return listMiniMapImg[i];
                }
            }

            GameObject            clone    = GameObject.Instantiate(listMiniMapImg[0].gameObject);
            RectTransform         tf       = clone.transform as RectTransform;

            clone.transform.SetParent(listMiniMapImg[0].transform.parent, false);
            clone.transform.localScale    = Vector2.one;
            clone.transform.localPosition = listMiniMapImg[0].transform.localPosition;
            ScrollItemMiniMap item = clone.GetComponent<ScrollItemMiniMap> ();
            listMiniMapImg.Add(item);

            return item;
        }
    }

    /// <summary>
    /// Encyclopedia entries for free selection come from listFreeSelectItem, with the same
    /// first-inactive scan and clone of element 0 when every entry is active.
    /// </summary>
    public DicItem nextFreeSelectItem
    {
        get
        {
            for (int i = 0; i < listFreeSelectItem.Count; i++)
            {
                if (listFreeSelectItem[i].gameObject.activeSelf == false)
                {
                    return listFreeSelectItem[i];
                }
            }

            GameObject            clone    = GameObject.Instantiate(listFreeSelectItem[0].gameObject);
            RectTransform         tf       = clone.transform as RectTransform;

            clone.transform.SetParent(listFreeSelectItem[0].transform.parent, false);
            clone.transform.localScale    = Vector2.one;
            clone.transform.localPosition = listFreeSelectItem[0].transform.localPosition;
            DicItem item = clone.GetComponent<DicItem> ();
            listFreeSelectItem.Add(item);

            return item;
        }
    }

    /// <summary>
    /// Monster sale rows come from listMonsterSaleItem. They are the same row type as the equipment
    /// sale rows but pooled apart, so hiding one pool's rows does not free rows in the other.
    /// </summary>
    public ScrollItemActionStore nextMonsterSaleItem
    {
        get
        {
            for (int i = 0; i < listMonsterSaleItem.Count; i++)
            {
                if (listMonsterSaleItem[i].gameObject.activeSelf == false)
                {
                    return listMonsterSaleItem[i];
                }
            }

            GameObject            clone    = GameObject.Instantiate(listMonsterSaleItem[0].gameObject);
            RectTransform         tf       = clone.transform as RectTransform;

            clone.transform.SetParent(listMonsterSaleItem[0].transform.parent, false);
            clone.transform.localScale    = Vector2.one;
            clone.transform.localPosition = listMonsterSaleItem[0].transform.localPosition;
            ScrollItemActionStore item = clone.GetComponent<ScrollItemActionStore> ();
            listMonsterSaleItem.Add(item);

            return item;
        }
    }

    /// <summary>
    /// Pool over listHeroUpgradeItem. Items are only reused after their GameObject is set inactive;
    /// a visible item is never returned from the scan.
    /// </summary>
    public ScrollItemHeroUpgrade nextHeroUpgradeItem
    {
        get
        {
            for (int i = 0; i < listHeroUpgradeItem.Count; i++)
            {
                if (listHeroUpgradeItem[i].gameObject.activeSelf == false)
                {
                    return listHeroUpgradeItem[i];
                }
            }

            GameObject            clone    = GameObject.Instantiate(listHeroUpgradeItem[0].gameObject);
            RectTransform         tf       = clone.transform as RectTransform;

            clone.transform.SetParent(listHeroUpgradeItem[0].transform.parent, false);
            clone.transform.localScale    = Vector2.one;
            clone.transform.localPosition = listHeroUpgradeItem[0].transform.localPosition;
            ScrollItemHeroUpgrade item = clone.GetComponent<ScrollItemHeroUpgrade> ();
            listHeroUpgradeItem.Add(item);

            return item;
        }
    }

    /// <summary>
    /// Private pool over the serialized listSelectedRoomExchangeItem. With no inactive row left, it
    /// clones element 0, and the clone carries that row's active state and position.
    /// </summary>
    private ScrollItemPlayerRoom nextSelectRoomExchange
    {
        get
        {
            for (int i = 0; i < listSelectedRoomExchangeItem.Count; i++)
            {
                if (listSelectedRoomExchangeItem[i].gameObject.activeSelf == false)
                {
                    return listSelectedRoomExchangeItem[i];
                }
            }

            GameObject            clone    = GameObject.Instantiate(listSelectedRoomExchangeItem[0].gameObject);
            RectTransform         tf       = clone.transform as RectTransform;

            clone.transform.SetParent(listSelectedRoomExchangeItem[0].transform.parent, false);
            clone.transform.localScale    = Vector2.one;
            clone.transform.localPosition = listSelectedRoomExchangeItem[0].transform.localPosition;
            ScrollItemPlayerRoom item = clone.GetComponent<ScrollItemPlayerRoom>();
            listSelectedRoomExchangeItem.Add(item);

            return item;
        }
    }

    /// <summary>
    /// Draws from listSkillCngItem, not from listSeleCngItem declared above. The clone is added
    /// only to listSkillCngItem.
    /// </summary>
    private ScrollItemSkill nextSkillChnItem
    {
        get
        {
            for (int i = 0; i < listSkillCngItem.Count; i++)
            {
                if (listSkillCngItem[i].gameObject.activeSelf == false)
                {
                    return listSkillCngItem[i];
                }
            }

            GameObject clone                       = GameObject.Instantiate(listSkillCngItem[0].gameObject);
            RectTransform         tf       = clone.transform as RectTransform;

            clone.transform.SetParent(listSkillCngItem[0].transform.parent, false);
            clone.transform.localScale    = Vector2.one;
            clone.transform.localPosition = listSkillCngItem[0].transform.localPosition;
            ScrollItemSkill item = clone.GetComponent<ScrollItemSkill>();
            listSkillCngItem.Add(item);

            return item;
        }
    }

    /// <summary>
    /// Pooled card over listChoiceMonCom. An empty list throws when element 0 is read, because the
    /// loop finds nothing and the clone step indexes the template directly.
    /// </summary>
    public ScrollItemCard itemChoiceMonCom
    {
        get
        {
            for (int i = 0; i < listChoiceMonCom.Count; i++)
            {
                if (listChoiceMonCom[i].gameObject.activeSelf == false)
                {
                    return listChoiceMonCom[i];
                }
            }

            GameObject            clone    = GameObject.Instantiate(listChoiceMonCom[0].gameObject);
            RectTransform         tf       = clone.transform as RectTransform;

            clone.transform.SetParent(listChoiceMonCom[0].transform.parent, false);
            clone.transform.localScale    = Vector2.one;
            clone.transform.localPosition = listChoiceMonCom[0].transform.localPosition;
            ScrollItemCard item = clone.GetComponent<ScrollItemCard>();
            listChoiceMonCom.Add(item);

            return item;
        }
    }

    /// <summary>
    /// Material cards for special monster modification come from listSpecialMonsterModiMaterial,
    /// with the same reuse-first, then clone, order as the other pools.
    /// </summary>
    public ScrollItemCard itemSpecialMonsterModiMaterial
    {
        get
        {
            for (int i = 0; i < listSpecialMonsterModiMaterial.Count; i++)
            {
                if (listSpecialMonsterModiMaterial[i].gameObject.activeSelf == false)
                {
                    return listSpecialMonsterModiMaterial[i];
                }
            }

            GameObject            clone    = GameObject.Instantiate(listSpecialMonsterModiMaterial[0].gameObject);
            RectTransform         tf       = clone.transform as RectTransform;

            clone.transform.SetParent(listSpecialMonsterModiMaterial[0].transform.parent, false);
            clone.transform.localScale    = Vector2.one;
            clone.transform.localPosition = listSpecialMonsterModiMaterial[0].transform.localPosition;
            ScrollItemCard item = clone.GetComponent<ScrollItemCard>();
            listSpecialMonsterModiMaterial.Add(item);

            return item;
        }
    }


    /// <summary>
    /// Reward rows differ from the other pools in one way: the clone is moved to the parent's local
    /// origin instead of taking the template's position.
    /// </summary>
    ScrollItemBattleReward nextBattleReward
    {
        get
        {
            for (int i = 0; i < listBattleRewardItem.Count; i++)
            {
                if (listBattleRewardItem[i].gameObject.activeSelf == false)
                {
                    return listBattleRewardItem[i];
                }
            }

            GameObject clone                       = GameObject.Instantiate(listBattleRewardItem[0].gameObject);
            RectTransform         tf       = clone.transform as RectTransform;

            // Works through tf, the RectTransform cast. If the clone's transform were not a
            // RectTransform, tf would be null and this call would throw.
            tf.SetParent(                  listBattleRewardItem[0].transform.parent, false);
            tf.localScale               = Vector2.one;
            // Vector2.zero widens to (0, 0, 0), placing the new row at its parent's local origin.
            // Stacking is then left to layout or to the caller.
            tf.localPosition            = Vector2.zero;

            ScrollItemBattleReward item = clone.GetComponent<ScrollItemBattleReward>();
            // The new row joins listBattleRewardItem, so later calls can hand it back out once it
            // is inactive.
            listBattleRewardItem.Add(item);
            
            return item;
        }
    }
}
