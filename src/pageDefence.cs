/*
 * Declares the state of pageDefence, a partial class derived from UIMgr: a static reference to an
 * instance, inspector-assigned panel roots and widgets grouped under Header captions per screen,
 * and private working values such as temporary selections, counters, timers and coroutine handles.
 * No methods are declared here, only fields and their initial values. Public fields without
 * HideInInspector are set in the Unity inspector, and their saved values replace the initializers
 * written here when the component loads. HideInInspector fields stay public to other code but are
 * hidden in the inspector. Private fields are not serialized by Unity, so each instance starts
 * them from their initializers or type defaults.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class pageDefence : UIMgr {
    //inspector hide
    [HideInInspector] public Tooltip     tooltip;

    /// <summary>
    /// Static, so one value is shared by every pageDefence; it is null until some code assigns an
    /// instance, and a later assignment replaces the earlier one.
    /// </summary>
    public static pageDefence obj;

    /// <summary>
    /// Public yet hidden from the inspector; starts false.
    /// </summary>
    [HideInInspector] public bool   bGameOver = false;
    /// <summary>
    /// A 3-by-2 array: GetLength(0) is 3 and GetLength(1) is 2. The first column holds 0, 1, 2 and
    /// the second is all 0, so nTempCardPoint[1, 0] is 1 and nTempCardPoint[1, 1] is 0. Being
    /// private, it is rebuilt from this initializer on each instance.
    /// </summary>
    int[,]        nTempCardPoint = new int[,] { { 0, 0 }, { 1, 0 }, { 2, 0 } };
    /// <summary>
    /// Defaults to CC.TaskKey.eGeneralBattle, but since the field is public and serialized, a value
    /// saved in the inspector replaces this default at load.
    /// </summary>
    public CC.TaskKey eBattleKind = CC.TaskKey.eGeneralBattle;
    public Text textBuildSkip;
    /// <summary>
    /// Both floats come from one declaration and start at 0f.
    /// </summary>
    float fCardWidth, fCardHeight;
    public Image imgTopUnderScreen;

    /// <summary>
    /// Header only adds a caption above the following fields in the inspector and has no effect at
    /// run time; the same holds for every Header in the class.
    /// </summary>
    [Header("Setting UI")]
    public GameObject goUIBattle;
    public GameObject goUICardSelect;
    public GameObject goUIPlayerCardList;
    public GameObject goUIDealerStore;
    public GameObject goUIActionEvent;
    public GameObject goUIMonsterSet;
    public GameObject goUIDungeonSet;
    public GameObject goUIBattleResult;
    public GameObject goUIStartGame;
    public GameObject goUIQuest;
    public GameObject goUITopbarMonView;
    public GameObject goUIMWCompose;
    public GameObject goUIRoomSpecialModiList;
    public GameObject goUIRoomSpecialModi;
    public GameObject goUIMonsterSpecialModiList;
    public GameObject goUIMonsterSpecialModi;
    public GameObject goUIMonsterComposeList;
    public GameObject goUIChoiceMonCompose;
    public GameObject goUIUnitSkillChange;
    public GameObject goUIRoomExchange;
    public GameObject goUIHeroUpgrade;
    public GameObject goUIRoomUpgrade;
    public GameObject goUIMonsterSale;
    public GameObject goUIFreeSelectItem;
    public GameObject goUIMiniMap;
    public GameObject goUITorture;
    public GameObject goUIDarkDealer;
    public GameObject goUIDarkDealerMain;
    public GameObject goAttend;
    public GameObject goUIEquipmentChange;
    public GameObject goUIEquipmentSale;
    public GameObject goUIBunchDetail;
    public GameObject goTopbarMWTitle;

    /// <summary>
    /// Maps a GameObject to a bool. It has no initializer, so it is null until created;
    /// Dictionary.Add throws if the same GameObject is added twice, while the indexer overwrites
    /// the earlier value.
    /// </summary>
    Dictionary<GameObject, bool> dictUIActive;

    public GameObject       goMenuTitle;
    public Text             txtMenuTitle;
    public GameObject       goTopDesc;
    public GameObject       goMiddleDesc;
    public GameObject       goTopWorldDesc;
    public RectTransform    rtTopWorld;
    public Image            imgTopWorldThumb;
    public Text             textTopWorldDesc;
    public Text             txtTopDesc;
    public Text             txtMiddleDesc;
    public Text             txtBack;
    /// <summary>
    /// Private bool, false until set.
    /// </summary>
    bool                    bFullPrison;

    //BunchDetail
    [Header("BunchDetail")]
    public List<ScrollItemCard>             listBunchDetailItem;
    public List<ScrollItemHeroUpgrade>      listBunchDetailHeroItem;
    public Text                             textBunchGainAll;
    public Text                             textBunchBack;
    public GameObject                       goBunchGainAll;
    public GameObject                       goBunchBack;
    public Text                             textBunchNext;
    public GameObject                       goBunchNext;
        
    //Equipment Sale
    [Header("Equipment Sale")]
    public List<ScrollItemActionStore> listEquipmentSaleItem;

    public Text textEquipmentSaleBtn;
    public Text textEquipmentSaleBack;
    public SortMgr mgrSortEquipmentSale;
    public PageMgr mgrPageEquipmentSale;

    //EquipmentChange
    [Header("EquipmentChange")]
    public SortMgr mgrSortEquipmentChange;
    public PageMgr mgrPageEquipmentChange;
    public ScrollItemCard itemEquipChangeFirst;
    public ScrollItemCard itemEquipChangeSecond;
    public GameObject EquipChangeIcon;
    public List<ScrollItemCard> listEquipChangeList;
    public Text textEquipChangeNext;
    public Text textEquipChangeSelect;
    /// <summary>
    /// A RectTransform reference, so layout values such as anchoredPosition and sizeDelta can be
    /// read or set on it directly.
    /// </summary>
    public RectTransform rtEquipChangeList;
    public GameObject goEquipChangeSelect;

    //DarkDealer
    [Header("DarkDealer")]
    public List<ActionCard> listDarkDealerActionCard;
    public Text textDarkDealerMainNext;
    public GameObject goDarkDealerMainNext;
    public Text textDarkDealerMainBack;
    public GameObject goDarkDealerMainBack;

    //DarkDealerSub
    [Header("DarkDealerSub")]
    public Text textDarkDealerBack;
    public Text textDarkDealerSelect;
    public List<ScrollItemDarkStore> listDarkStoreCard;
    /// <summary>
    /// The dark dealer action now open; eNone means no sub panel is shown.
    /// </summary>
    [HideInInspector] public CC.CardCmd eNowDarkDealerAction = CC.CardCmd.eNone;
    public Button btnDarkDealerSelect;
    public SortMgr mgrSortDarkDealer;
    public PageMgr mgrPageDarkDealer;
    public FilterMgr mgrFilterDarkDealer;

    //Torture
    [Header("Torture")]
    public PageMgr mgrPageTorture;
    public SortMgr mgrSortTorture;
    public FilterMgr mgrFilterTorture;

    public Image imgTortureExpectEffect;
    public Image imgTortureDefMental;
    public Image imgTortureExpectMental;
    public Image imgTorturePrisoner;

    /// <summary>
    /// Private and not serialized, so it keeps no value between loads; nTortureProcessIdx below
    /// starts at 0.
    /// </summary>
    CC.PlayerTortureData dataTempTorture;
    private int nTortureProcessIdx;

    public Image imgTortureTool;
    public Image imgTorturer;
    public Text textTortureExpectDay;
    public List<ScrollItemCard> listTortureMaterialCard;

    public Text textBackTorture;
    public Text textNextTorture;
    public GameObject goNextTorture;
    public Text textStartTorture;
    public GameObject goStartTorture;

    //MiniMap
    [Header("MiniMap")]
    public List<ScrollItemMiniMap> listMiniMapImg;
    public RectTransform rtMiniMapContent;
    public GridLayoutGroup glgMiniMapScroll;
    public ScrollRect srMiniMap;
    public GameObject goMiniMapRushBG;
    public Image imgMiniMapBossBattleIcon;
    public Button btnMiniMapBossBattleIcon;

    //Free Select Item
    [Header("Free Select Item")]
    public List<DicItem>    listFreeSelectItem;
    /// <summary>
    /// goFreeSelectDetail and itemFreeSelectDetail are separate references, one a GameObject and
    /// one a ScrollItemCard component, both set in the inspector.
    /// </summary>
    public GameObject       goFreeSelectDetail;
    public ScrollItemCard   itemFreeSelectDetail;
    public Text             textFreeSelectAdd;
    public Text             textFreeSelectClose;
    /// <summary>
    /// Private selection holder, not serialized, starting at its type's default.
    /// </summary>
    DicItem                 itemSelectFreeItem;
    public Text             textFreeSelectSortType;

    //Monster Sale
    [Header("Monster Sale")]
    public List<ScrollItemActionStore> listMonsterSaleItem;

    public Text textMonsterSaleBtn;
    public Text textMonsterSaleBack;
    public SortMgr mgrSortMonsterSale;
    public PageMgr mgrPageMonsterSale;
    public FilterMgr mgrFilterMonsterSale;

    //Room Upgrade
    [Header("Room Upgrade")]
    public Text textRoomUpgradeBack;
    public Text textRoomUpgradeConfirm;
    public GameObject goRoomUpgradeConfirm;
    public GameObject goRoomUpgradeBack;

    //Hero Upgrade
    [Header("Hero Upgrade")]
    public List<ScrollItemHeroUpgrade> listHeroUpgradeItem;
    /// <summary>
    /// Hidden from the inspector, so it starts at the enum's zero value unless code sets it or
    /// saved data holds another value.
    /// </summary>
    [HideInInspector] public CC.HeroUpgradeKey    eHeroUpgradeKey;
    public GameObject goHeroUpgradeConfirm;
    public Text textHeroUpgradeConfirm;

    CC.PlayerAreaData dataTempSelectExchnRoom;
    public GameObject goSaveExchangeRoom;
    public Text textSaveExchangeRoom;
    public GameObject goExchangeRoom;
    public Text textExchangeRoom;
    public Text textExchangeBack;

    //Unit Skill Change
    [Header("Unit Skill Change")]
    public Text textChangeUnitSkillPrice;
    public ScrollItemCard itemSkillCngUnit;
    public List<ScrollItemSkill> listSkillCngItem;
    /// <summary>
    /// Public but hidden from the inspector; starts at its type's default.
    /// </summary>
    [HideInInspector] public CC.PlayerMonsterData dataSkillCngMon;

    public GameObject goSkillCng;
    public Text textSkillCng;
    public Text textSkillCngBack;

    //Choice Mon Compose
    [Header("Choice Mon Compose")]
    public Button btnChoiceConfirm;

    public Text textChoiceConfirm;
    public Text textChoiceBack;
    CC.PlayerMonsterData dataChoiceMon;
    public List<CC.PlayerMonsterData> listChoiceMaterial;
    public List<ScrollItemCard> listChoiceMonCom;

    //MonsterSpecialModi
    [Header("MonsterSpecialModi")]
    public ScrollItemMonsterSpecialModi itemSpecialMonsterModi;
    public Text txtSpecialMonsterModiStart;
    public Text textSpecialMonsterModiBack;
    public List<ScrollItemCard> listSpecialMonsterModiMaterial;

    //MonsterSpecialModiList
    [Header("MonsterSpecialModiList")]
    public List<ScrollItemMonsterSpecialModi> listSpecialMonsterModiList;
    public Button btnSpecialMonsterModiSelect;
    public Text textMonsterSpecialModiListTitle;
    public Text textMonsterSpecialModiListNext;
    public Text textMonsterSpecialModiListSelect;
    public GameObject goMonsterSpecialLoading;
    public Text textMonsterSepcialModiListAlert;


    //RoomSpecialModi
    [Header("RoomSpecialModi")]
    public ScrollItemRoomSpecialModi    itemSpecialModi;
    /// <summary>
    /// Hidden enum field that starts at the enum's zero value until assigned.
    /// </summary>
    [HideInInspector] public CC.RoomKey eSpecialModiMain;
    public Text                         txtSpecialModiStart;
    public Text                         textSpecialModiBack;
    public Button                       btnMakeSpecialModiRoom;

    //RoomSpecialModiList
    [Header("RoomSpecialModiList")]
    public List<ScrollItemRoomSpecialModi>  listSpecialModiList;
    public Button                           btnSpecialModiSelect;
    public Text                             textRoomSpecialModiListTitle;
    public Text                             textRoomSpecialModiListNext;
    public Text                             textRoomSpecialModiListSelect;
    public GameObject                       goRoomSpecialLoading;
    public Text                             textRoomSpecialModiListAlert;


    //DungeonSet
    [Header("DungeonSet")]
    public ScrollItemCard   itemDungeonChn;
    public ScrollItemCard   itemDungeonUpg;
    public ScrollItemCard   itemDungeonSet;

    public Button           btnDungeonChn;
    public Text             txtDungeonChn;
    public Button           btnDungeonUpg;
    public Text             txtDungeonUpg;
    public Button           btnDungeonSet;
    public Text             txtDungeonSet;
    public GameObject       goSetRoomComponent;
    public Text             textSetRoomComponent;

    /// <summary>
    /// Three separate private CC.PlayerAreaData slots, so storing one does not overwrite another.
    /// </summary>
    CC.PlayerAreaData       dataDungeonChn;
    CC.PlayerAreaData       dataDungeonUpg;
    CC.PlayerAreaData       dataDungeonSet;


    [Header("MWCompose")]
    public SortMgr          mgrSortMWCompose;
    public PageMgr          mgrPageMWCompose;
    public FilterMgr        mgrFilterMWCompose;
    public ScrollItemCard   itemMWComposeCard;
    public List<ScrollItemCard> listMWComposeMon;
    public GameObject       goMWComposeConfirm;
    public GameObject       goMWComposeBack;
    public Text             textMWComposeBack;
    public Text             textMWComposeConfirm;
    public Text             textMWComposeNext;




    //RelicGetView
    [Header("RelicGetView")]
    public GetRelic itemGetRelic;

    //Topbar Mon View
    [Header("Topbar Mon View")]
    public List<ScrollItemCard> listTopbarMonViewItem;
    public ScrollRect srTopbarMonListScroll;

    //Quest
    [Header("Quest")]
    public List<ScrollItemQuest> listQuestItem;

    //BattleResult
    [Header("BattleResult")]
    Dictionary<long, int> dictUnitExp = new Dictionary<long, int>();
    /// <summary>
    /// nMWExp starts at 0, as does nResultTouch, which is set to 0 explicitly.
    /// </summary>
    int nMWExp;
    int nResultTouch = 0;

    public Text txtBattleResultTitle;
    public Text textBattleResultNext;
    public Text textBattleResultMon;
    public Text textBattleResultRoom;
    public Text textBattleResultMonExp;
    public Text textBattleResultRoomExp;
    public Text textBattleResultMWName;
    public Text textBattleResultMWLevel;
    public Text textBattleResultMWExp;
    public Animator aniBattleResultMW;
    public Image imgBattleResultMWExpFill;
    public Image imgBattleResultMWExpFillInc;
    /// <summary>
    /// Holds a ScrollItemBattleReward rather than a key enum; it is private and not serialized.
    /// </summary>
    ScrollItemBattleReward  eSelectBattleResultRelicKey;
    /// <summary>
    /// A list, so the cards are reached by index in the order given in the inspector.
    /// </summary>
    public List<ScrollItemCard> itemBattleResultDecideCard;
    public GameObject goBattleResultDecide;
    public Text textBattleResultRelicGet;
    public Text textBattleResultRelicGiveUp;
    public Image imgBattleResultMWSym;

    public List<ScrollItemBattleReward> listBattleRewardItem;

    //TopDungeonInfo
    [Header("TopDungeonInfo")]
    public RectTransform    rtDungeonInfo;
    public Image            imgTopDungeonInfoMWIcon;
    public Text             textTopDungeonInfoMWName;
    public Image            imgTopDunGeonInfoDiffIcon;
    public Text             textTopDungeonInfoDiffDesc;
    public Text             textTopDungeonInfoDays;
    public Text             textTopDUngeonInfoScore;
    public Text             textTopDungeonInfoHaveMonsterCount;
    public Text             textTopDungeonInfoHaveRelicCount;
    public Text             textTopDungeonInfoHavePrisonerCount;
    public GameObject       goTopDungeonInfoHaveHeroUpgradeCount;
    public Text             textTopDungeonInfoHaveHeroUpgradeCount;
    public Text             textTopDungeonInfoBatchMonster;
    public Image            imgTopDungeonInfoBatchMonTop1;
    public Text             textTopDungeonInfoBatchMonTop1Lv;
    public Image            imgTopDungeonInfoBatchMonTop2;
    public Text             textTopDungeonInfoBatchMonTop2Lv;
    public Image            imgTopDungeonInfoBatchMonTop3;
    public Text             textTopDungeonInfoBatchMonTop3Lv;
    public Text             textTopDungeonInfoBatchMonAvgLv;

    //TopDungeonInfo_Detail : 기본던전 정보가 확장된 버전.
    [Header("TopDungeonInfo_Detail")]
    public PageMgr              mgrPageDungeonInfoDetail;
    public GameObject           goDungeonInfoDetail;
    public ScrollItemCard       itemDungeonInfoMainArea;    //메인방 -세계수의 씨앗.
    public List<ScrollItemCard> listDungeonInfoMonsters;    //괴수들.

    //TopBarIcons
    [Header("TopBarIcons")]
    public GameObject goTopbar;

    public Image        imgAPIcon;
    public GameObject   goAPPanel;
    public Button       btnAPPanel;
    public Text         textAP;
    public AlertBox alInfinityWave;

    public Image    imgTopBarBattleMode;
    public Button   btnTopBarActionCard;
    public Button   btnTopBarDungeon;
    public RectTransform rtTopBoard;

    public ParticleElt psUpgrade;
    public ParticleElt psSelect;
    public GraphicRaycaster grTopbar;
    public TopbarControl singleTopbar;

    public GameObject goEventSelectForDEV;
    public GameObject goWorldSelectForDEV;

    public List<ScrollItemMessageBox> listMessageBox;
    /// <summary>
    /// bMonsterLvUpEnd is hidden from the inspector while the next two flags are shown there; all
    /// three start false.
    /// </summary>
    [HideInInspector] public bool       bMonsterLvUpEnd = false;
    public bool     bRoomLvUpEnd = false;
    public bool     bMonEquipChangeEnd = false;

    //ActionEvent
    [Header("ActionEvent")]
    public List<EventDistItem>  listEventItem;      //ActionEvent 에서 존재하는 선택지 UI 리스트.

    CC.EventData                dataActionEvent;    //현재 이벤트의 데이터.
    public Text                 txtEventDesc;
    public Image                imgEventImage;
    public Image                imgActionEventBG;
    public List<ScrollItemCard> listEventReward;    //진 행동선택지의 보상  미리보기 아이템 리스트.
    public GameObject           goEventRewardDetail;

    //CardSelect
    [Header("CardSelect")]
    public List<GameObject>     listCardSelectItem;     //카드선택에서 존재하는 선택지 UI 리스트.
    /// <summary>
    /// Private, so the value 3 cannot be changed from the inspector and is reset on each instance.
    /// </summary>
    int                         nCardSelectCnt      = 3;//동시에 보여질 수 있는 카드 선택 UI.
    
    public GameObject           goCardSelectSave;       //카드선택 완료버튼 오브젝트.
    [HideInInspector]
    public CC.CardCmd           eCardSelectCmd;         //현재 카드선택에 보여지고 있는 종류.
    [HideInInspector]
    public CC.CardCmd           eCardSelectCmdBak;      //마지막 선택이 끝난(save/skip) 후의 카드 선택.
    public Text                 textCardSelect;
    public Text                 textCardSkip;
    public GameObject           goCardSkip;
    public GridLayoutGroup      glgCardSelect;
    public ScrollRect           srCardSelector;
    [HideInInspector]
    public CC.ItemType          eSeleType;              //미리보기 시 활성화 시킬 UnitInfoDetail 종류.
    [HideInInspector]
    public object               objSeleItem;            //미리보기 시 활성화 시킬 UnitInfoDetail 대상. 공통이 object 라서 일케..

    //PlayerCardList
    [Header("PlayerCardList")]
    public List<ScrollItemCard> listPlayerCardItem;
    public GameObject           goPlayerCardListSkip;
    public GameObject           goPlayerCardListSelect;

    public ScrollRect           srPlayerCardListScroll;

    public GameObject           goPlayerCardListNext;
    public Text                 textPlayerCardListNext;
    public Text                 textPlayerCardListSkip;
    public Text                 textPlayerCardListSelect;

    public SortMgr              mgrSortPlayerCardList;
    public PageMgr              mgrPagingPlayerCardList;
    public FilterMgr            mgrFilterPlayerCardList;

    public GameObject           goPlayerCardListBack;
    public Text                 textPlayerCardListBack;

    //CardStore
    [Header("CardStore")]
    public List<ScrollItemActionStore>  listStoreCard;
    public RectTransform                rtTopRelic;
    public Button                       btnStoreBuy;
    public Text                         txtStoreBuy;
    public GridLayoutGroup              glgTopRelic;
    public ScrollRect                   srStoreScroll;

    public Button btnActionStoreSelect;
    public Text   txtActionStoreSelect;
    public Button btnActionStoreBack;
    public Text textActionStoreBack;
    public Button btnActionStoreNext;
    public Button btnActionStoreBackRush;
    public Text   textActionStoreBackRush;
    

    //RoomBuild
    [Header("RoomBuild")]
    public ScrollItemCard   itemLeftCard;
    public ScrollItemCard   itemRightCard;

    /// <summary>
    /// uBuildAreaUID and uRoomComponentSetUID are long values and sStoreItemID is a short, limited
    /// to -32768 through 32767; all three start at 0.
    /// </summary>
    long uBuildAreaUID;
    /// <summary>
    /// bEnterNight is private while bEnterDay is public and shown in the inspector; both start
    /// false.
    /// </summary>
    bool bEnterNight = false;
    public bool bEnterDay = false;
    short sStoreItemID;
    long uRoomComponentSetUID;

    public GameObject   goGameSpeed;
    [HideInInspector]
    public bool         bMWAutoAtk;
    public Image        imgTempBossEndBlack;
    public Text         txtTempBossEnd;
    public Text         textBossEndScore;
    public Text         textBossEndNextWrold;
    public Image        imgBossEndNextWorld;
    public GameObject   goBossEndNextWorld;
    public GameObject   goEndBossBattle;

    //This List only for unit Behaviour
    //BatchMon
    public List<ScrollItemPlayerMonster> listBatchMonItem;
    public BattleBackground bgBattle;
    public RectTransform rtBotPanel;
    public Text textBuff;
    long uBatchMonID;
    public Text textAutoBatch;
    public Text textReBatch;
    public GameObject goAutoAtkElt;
    public Text textAutoAtkDesc;
    public Toggle toggleAutoAtk;
    public Image imgToggleAutoAtk;
    public Text textToggleAutoAtk;
    public Transform trToggleAutoAtk;

    //bonus action
    public List<PowerElt> listPower;
    /// <summary>
    /// One declaration creates two independent RectTransform references.
    /// </summary>
    public RectTransform rtManaPanel, rtPowerPanel;
    public Image imgMana;
    public Text textManaCnt;
    public Text textManaTotalCnt;

    public List<ScrollItemPlayerBuff> listMWBuff;
    public TooltipItem itemBuffDesc;

    ScrollItemPlayerBuff itemSelectBuff;
    public bool bRefreshHaveUnitsSkill;

    /// <summary>
    /// Starts true, unlike most flags in this class, which start false.
    /// </summary>
    bool bActionReset = true;
    // Defence
    [Header("Defence")]
    public List<Unit> listMonsterPool;
    public AudioSource aBgmAudio;
    public AudioSource aEffectAudio;
    public Transform trAreaGrp;
    public Transform HeroGrp;
    public Button btnZoomIn;
    public Button btnZoomOut;
    public GameObject goBattleZoom;

    public Image imgGameSpeedFrame;
    public Image imgGameSpeed;
    public Text textGoldText;
    public Text textSoulText;
    public GameObject goDay;
    public Text textDay;
    public Text textMawangName;
    public Text textMawangHP;
    public RectTransform rtMawngHP;
    public Image imgHpGage;
    public Image imgMawangSym;
    public GameObject GoVictory;
    public Text txtVictory;

    /// <summary>
    /// ObscuredLong from CodeStage.AntiCheat.ObscuredTypes keeps its value encoded in memory and
    /// converts implicitly to and from long; both fields start at 0 and are hidden from the
    /// inspector.
    /// </summary>
    [HideInInspector] public ObscuredLong nBattleGold;
    [HideInInspector] public ObscuredLong uBattleSoul;

    public GameObject topMenuRollbackButton;

    bool    bSetArea = false;       //맵 초기설정. Init.
    [HideInInspector]
    public Room     MWRoom;                         //metal Witch 첫 방.
    
    /// <summary>
    /// fRoomActiveTimer starts at 0f; listAttackSpd has no initializer and is null until created,
    /// and nAttackSpdIdx starts at 0.
    /// </summary>
    float       fRoomActiveTimer = 0f;
    List<float> listAttackSpd;
    int   nAttackSpdIdx;

    /// <summary>
    /// A Vector2 is a struct, so this starts as (0, 0) and assignments copy the value.
    /// </summary>
    Vector2     vGoldTextPos;

    int         nCreateHeroListIdx;
    

    [HideInInspector]
    public Unit         MWUnit;         //metal Witch		
    [HideInInspector]
    public bool         bClearHero;		//행동력이 다 떨어지면, hero remove.
	/// <summary>
	/// Public but hidden from the inspector; a float starting at 0f.
	/// </summary>
	[HideInInspector]
	public float        fBuffTimer;
    
    public AlertBox     AlertBox;
    public AlertBox     BossAlertBox;

    public Text txtGoddess;

    [Header("ShowCard")]
    public GameObject               goShowCardBG;
    public ActionTreeCanvas         actionTreeCanvas;
    public List<ScrollItemCard>     listShowCard;
    public List<Image>              listShowGoods;

    /// <summary>
    /// Four private floats, each starting at 0f.
    /// </summary>
    float fCardSelectAniTime;
    float fDungeonInfoAniTime;
    float fShowTopWorldDescTime;
    float fShowTopWorldDescRate;

    /// <summary>
    /// Current and maximum are stored as doubles while fMWHPRate is a float; all three start at 0.
    /// </summary>
    double  fCurrentMWHP;
    double  fMaxMWHP;
    float   fMWHPRate;
    
    Coroutine coOpeningMessages = null;
    /// <summary>
    /// Private flag starting false.
    /// </summary>
    private bool isPlayingMessage = false;
    [HideInInspector]
    public bool bRefreshTopbar = false;
    /// <summary>
    /// Public and shown in the inspector, so its starting value may come from saved data.
    /// </summary>
    public bool bHaveWorldSeedling;

    /// <summary>
    /// Four private Coroutine handles, each set to null explicitly, which matches their default.
    /// </summary>
    Coroutine crAddGoldAni = null;
    Coroutine crAddSoulAni = null;
    Coroutine crRechargeMana = null;
    Coroutine crSetNight=null;
    int iSB;

    /// <summary>
    /// bUIActiveSave is private; the six bTop flags after it are public, hidden from the inspector,
    /// and start false.
    /// </summary>
    bool bUIActiveSave;
    [HideInInspector] public bool bTopDungeonMenu;
    [HideInInspector] public bool bTopPlayerMonMenu;
    [HideInInspector] public bool bTopActionCardMenu;
    [HideInInspector] public bool bTopQuestMenu;
    [HideInInspector] public bool bTopRelicInvenMenu;
    [HideInInspector] public bool bTopPlayerPrisonerMenu;
    
    /// <summary>
    /// crMenuTitle starts null and bShowTopWorldDesc starts false.
    /// </summary>
    Coroutine crMenuTitle;
    bool bShowTopWorldDesc;

    //Room & Mon Lv Up
    public SortMgr              mgrSortMonsterSet;
    public PageMgr              mgrPageMonsterSet;
    public FilterMgr            mgrFilterMonsterSet;
    [HideInInspector]
    long    nSelectBatchMonsterUID;


    /// <summary>
    /// Private flag starting false.
    /// </summary>
    bool        bMWRoomEnter;
    
    Coroutine   crLoadingRoomSpeList;   //효괴위들 목록 로딩.
    Coroutine   crLoadingMonsterSpeList;   //몬스터들 목록 로딩.
    public Coroutine     crShowCardSelect;       //카드 선택.
    public Coroutine     crWaitAndAction;        //다음단계.
    Coroutine   crDungeonInfo;                  //상단 던전정보.
    Coroutine   crMainPanel;                    //하단 메인패널 수치 갱신.

    bool    bCardSelectAnimation = false;            //카드 ui 가 Tweening 나오는 중.
    bool bAfterCmdIsNotAction;//dev skip 버튼.
    /// <summary>
    /// An array with no initializer, so it is null until assigned and Length cannot be read before
    /// then.
    /// </summary>
    CC.EventKey[]   aryNextEventKeys;               //중첩가능한 이벤트 키.
    bool isInitEvent;

    /// <summary>
    /// Public without HideInInspector, so it appears in the inspector and starts false unless saved
    /// otherwise; bSkipDungeon below behaves the same.
    /// </summary>
    public bool bInitBattleReward;

    public bool bSkipDungeon;

    //몬스터 조합용
    [HideInInspector]
    public bool bMonCompose = false;

    [HideInInspector]
    public bool bGetRelicAni;

    /// <summary>
    /// Private Coroutine handle that starts null.
    /// </summary>
    Coroutine   crGetRelicAni;

    public ScrollRect ScrollRectCompareItems;

    //Monsters Compose
    [Header("MonsterComposeList")]
    public List<ScrollItemCard> listMonsterComposeTargetLists;

    public ScrollItemCard monsterComposeFirst;
    public ScrollItemCard monsterComposeSecond;
    public GameObject MonComIcon;
    public RectTransform rtMonsterComposeLists;
    public ScrollRect ScrollRectMonsterComposeLists;
    public GameObject goMonsterComposeSelect;
    public GameObject goMonsterComposeNext;
    public Text txtMonsterComposeConfirm;
    public Text txtMonsterComposeBack;

    public SortMgr mgrSortMonsterCompose;
    public PageMgr mgrPageMonsterCompose;
    public FilterMgr mgrFilterMonsterCompose;

    /// <summary>
    /// Hidden public flag that starts false.
    /// </summary>
    [HideInInspector]
    public bool bUnitSkillChangeEnd;

    /// <summary>
    /// Public and shown in the inspector, so it may be assigned there or by code.
    /// </summary>
    public ActionCard selectActionCard;

    /// <summary>
    /// Public flag initialized to false explicitly.
    /// </summary>
    public bool bTotalStoreIn = false;

    /// <summary>
    /// Two separate private ScrollItemActionStore slots; neither is serialized.
    /// </summary>
    ScrollItemActionStore itemSpecialModiStore;
    ScrollItemActionStore itemSpecialMonModiStore;

    /// <summary>
    /// Both handles start null.
    /// </summary>
    Coroutine crBattleResultAni = null;
    Coroutine crUpgradeAnimation = null;

    //1.5.2 추가
    bool bZoomInOutActive;
    /// <summary>
    /// Public flag starting false and shown in the inspector.
    /// </summary>
    public bool isPlayingRoomMonsterParticle = false;

    //1.5.7 보너스액션 추가
    [HideInInspector]
    public bool bManaChanged;
    [HideInInspector]
    public bool bAutoAtk;
    /// <summary>
    /// Private counter starting at 0; crPower and crSpindrift after it are Coroutine handles that
    /// start null.
    /// </summary>
    int nHeroKillOnPower = 0;
    Coroutine crPower;
    Coroutine crSpindrift;

    [Header("Tutorial")]
    public GameObject goTutorial;
    public GameObject goTutoBackButton;
    public GameObject goTutoNextButton;
    public Text textTitle;
    public Text TextTutorial;
    public Image imgTutorial;
    public GameObject goTutorialButton;
    /// <summary>
    /// tutorialTextListPos starts at 0 and nowTutorialKind at the enum's zero value.
    /// </summary>
    int tutorialTextListPos = 0;
    CC.TutorialKinds nowTutorialKind;

    /// <summary>
    /// miniMapPos starts at 0f and bDungeonInfoAni at false.
    /// </summary>
    float miniMapPos;
    bool bDungeonInfoAni;

    /// <summary>
    /// Neither collection has an initializer, so dictBunchHeroUpgrade and listBunchRelic are null
    /// until created; dataBattleRwd is private and not serialized.
    /// </summary>
    Dictionary<CC.HeroUpgradeKey, int>      dictBunchHeroUpgrade;
    List<CC.RelicKey>                       listBunchRelic;
	CC.BattleReward	dataBattleRwd;

    [HideInInspector]
    public int nBunchCount;
}
