/*
 * Declares fields only, with no methods, for the partial pageTitle class that derives from UIMgr.
 * [Header] labels sort the fields into groups: main menu, difficulty select, tutorial, MW select,
 * room and monster succession, item ban, battle preview, battle mode selection and list, challenge
 * preview, MW Beyond, custom difficulty and language. Some fields sit outside those labels at the
 * top and bottom. Public fields hold UI references and shared selections, and private lists,
 * indices and Coroutine handles hold working state. One static flag, bUploadQuest, belongs to the
 * type, so every instance shares a single value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CC;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class pageTitle : UIMgr
{
    /// <summary>
    /// Private and without an initializer, so it stays null until a method of the class assigns it.
    /// </summary>
    private StateManager StateMgr;
    /// <summary>
    /// Both ints start at 0: nTempDifficultIdx through its initializer and nTempDiff through the C#
    /// default for fields.
    /// </summary>
    private int nTempDifficultIdx = 0;
    private int nTempDiff;

    /// <summary>
    /// Starts at CC.MawangKey.eNone until another key is stored. eSelectBattleMode further down
    /// starts at the eNone of its own enum in the same way.
    /// </summary>
    private CC.MawangKey eSelectedMawang = CC.MawangKey.eNone;

    public GameObject goDevelopPopup = null;

    public RectTransform rtTitle = null;
    /// <summary>
    /// A CanvasGroup sets alpha, interactable and blocksRaycasts for all of its children at once,
    /// so one component covers the whole block under it.
    /// </summary>
    public CanvasGroup cgTitle = null;
    public RectTransform rtBackground = null;
    public RectTransform rtBG = null;
    public RectTransform rtBG_MW = null;
    public UnityEngine.UI.Image BgMWImage = null;
    /// <summary>
    /// BgMWSprites and BgColor are separate arrays. Using one index for both only works if they
    /// have the same length.
    /// </summary>
    public Sprite[] BgMWSprites = null;
    public UnityEngine.UI.Image BGColorImage = null;
    public Color[] BgColor = null;
    public GameObject goBackgroundBoard = null;

    public Text textVersion = null;
    public GameObject goGPGS = null;
    public GameObject goRestorePurchase = null;
    public Text textRestorePurchase = null;

    public Text textCloud = null;
    public Text textLeader = null;
    public Text textAhieve = null;

    public Text textAttend = null;
    public Image imgAttendBell = null;
    public Image imgAttendComplete = null;
    public Image imgAttend = null;

    public GameObject goRecipe = null;

    public GameObject goSave = null;
    public Text textSaveTitle = null;
    public Text textSaveCnt = null;
    public Image imgSaveIcon = null;

    public GameObject goSelectBan = null;
    public GameObject goNext = null;
    public GameObject goBack = null;
    public GameObject goTopTitle = null;

    public Text textSelectBan = null;
    public Text textNext = null;
    public Text textBack = null;
    public Text textMiddle = null;
    public Text textTopTitle = null;


    [Header("MainMenu")]
    public GameObject goMainMenu = null;
    /// <summary>
    /// A VerticalLayoutGroup stacks its active children from top to bottom and skips inactive ones,
    /// so hiding a menu entry closes the gap without moving anything by hand.
    /// </summary>
    public VerticalLayoutGroup vlgMainMenu = null;
    /// <summary>
    /// Like cgTitle, this CanvasGroup controls fade and input for the whole main menu at once.
    /// </summary>
    public CanvasGroup cgMainMenu = null;
    public GameObject goLanguage = null;

    public Text textNewGame = null;

    public Text textContinue = null;

    public Text textRetire = null;

    public Text textDictionary = null;

    public Text textOption = null;

    public Text textQuit = null;


    public Text textRebirthStore = null;
    public GameObject goLeaderboard = null;
    public GameObject goAhieve = null;

    /// <summary>
    /// Created empty when the object is built, like the other lists that have initializers, so
    /// adding to it or reading Count needs no null check.
    /// </summary>
    private List<GameObject> listMenu = new List<GameObject>();

    [Header("Diff Select")]
    public GameObject goDiffSelect = null;
    public Text[] textDiffDescRight = null;
    public Text[] textDiffDescLeft = null;
    public GameObject goDiffSelectLeft = null;
    public GameObject goDiffSelectRight = null;
    /// <summary>
    /// The Button is held alongside its GameObject, so its interactable flag can be changed without
    /// hiding the object.
    /// </summary>
    public Button btnDiffSelectRight = null;
    public GameObject goDiffSelectLock = null;
    public Text textDiffTitle = null;
    public Text textDiffNum = null;
    public Image imgDiffThumb = null;
    public Text textDiffBonusEXP = null;
    public List<DifficultData> listDiffData = null;

    [Header("Tutorial")]
    public TutorialControl Tutorial = null;

    [Header("MW Select")]
    public Image imgNextSkin = null;
    public Image imgPreviousSkin = null;
    public Animator aniNextSkin = null;
    public Animator aniPreviousSkin = null;
    public GameObject goMWSkinChangeRight = null;
    public GameObject goMWSkinChangeLeft = null;

    public List<CC.UnitSkinKey> listMWSkin = null;
    public int nMWSkinIdx = 0;

    public GameObject goCharSelect = null;

    public Text txtMWName = null;
    public Text txtMWRebirthLv = null;
    public Animator aniMW = null;
    public Image imgMainMW = null;
    public GameObject goMainMWLock = null;
    public Text txtMainMWLock = null;

    /// <summary>
    /// listMWKey has no initializer and stays null until assigned, while nSeleMWIdx defaults to 0.
    /// </summary>
    private List<CC.MawangKey> listMWKey = null;
    private int nSeleMWIdx;

    public VerticalLayoutGroup vMawangInfo = null;
    public ScrollRect srMWRebirthScroll = null;
    public List<ScrollItemMawang> listMWIcon = null;
    public List<GameObject> listMWRebirthCharItem = null;
    public ScrollRect srPowerDesc = null;
    public Text textMWPowerDesc = null;
    public List<PowerElt> listMWPowerItem = null;
    public Text textMWStat = null;
    public Text textMWStory = null;

    public Button btnSkinSale = null;
    public Text textSkinSalePrice = null;


    [Header("Room Succession")]
    public SortMgr mgrSortRoomSucc = null;
    public PageMgr mgrPageRoomSucc = null;
    public GameObject goRoomSucc = null;

    [HideInInspector]
    public ScrollItemSuccPlayerRoom itemSelectSuccRoom = null;

    public Text textSuccRoomDesc = null;
    /// <summary>
    /// Holds CC.RoomKey values, whereas the room lists below hold PlayerAreaData objects. The
    /// monster group has no key-only list like this one.
    /// </summary>
    private List<CC.RoomKey> listSelectRoomUnique = new List<CC.RoomKey>();

    [HideInInspector]
    private List<PlayerAreaData> listSelectRoomData = new List<PlayerAreaData>();

    [HideInInspector]
    private List<PlayerAreaData> listSelectSaveRoomData = new List<PlayerAreaData>();

    [HideInInspector]
    public List<ScrollItemPlayerRoom> listOpenRoomItem;

    [HideInInspector]
    private List<PlayerAreaData> listAllRoom = new List<PlayerAreaData>();

    public List<ScrollItemSuccPlayerRoom> listRoomSucc = null;

    /// <summary>
    /// Both removal lists sit under Room Succession, even though one holds PlayerMonsterData, so
    /// monster removals are stored next to the room state and not in the Monster Succession group.
    /// </summary>
    private List<PlayerMonsterData> listRemoveSaveMonster = new List<PlayerMonsterData>();
    private List<PlayerAreaData> listRemoveSaveRoom = new List<PlayerAreaData>();

    public ScrollRect srRoomSuccession = null;

    [Header("Monster Succession")]
    public SortMgr mgrSortMonsterSucc = null;
    public PageMgr mgrPageMonsterSucc = null;
    public FilterMgr mgrFilterMonsterSucc = null;
    public GameObject goMonSucc = null;

    public Text textSuccMonDesc = null;
    [HideInInspector]
    private List<PlayerMonsterData> listSelectMonsterData = new List<PlayerMonsterData>();

    [HideInInspector]
    private List<PlayerMonsterData> listSelectSaveMonsterData = new List<PlayerMonsterData>();

    [HideInInspector]
    public List<ScrollItemPlayerMonster> listOpenMonItem;

    [HideInInspector]
    private List<PlayerMonsterData> listAllMonster = new List<PlayerMonsterData>();

    public List<ScrollItemSuccPlayerMon> listMonsterSucc = null;
    public ScrollRect srMonsterSuccession = null;

    [Header("Item Ban")]
    public GameObject goMonsterBan = null;
    /// <summary>
    /// Typed as BanOption despite the go prefix, so it refers to that component and not to a
    /// GameObject.
    /// </summary>
    public BanOption goMonsterBanOption = null;

    [HideInInspector]
    public List<SkillKey> listSelectBanSkill = new List<SkillKey>();

    [HideInInspector]
    public List<SkillKey> listSelectBanUnlockSkill = new List<SkillKey>();
    /// <summary>
    /// The six listTemp*Ban lists, one per category including equipment, have no initializer and
    /// stay null until assigned. The listSelectBan* lists, by contrast, start empty.
    /// </summary>
    private List<CC.SkillKey> listTempSkillBan;
    private List<short> listTempMonsterBan;
    private List<CC.RelicKey> listTempRelicBan;
    private List<CC.RoomKey> listTempRoomBan;
    private List<short> listTempEquipBan;
    private List<CC.EventKey> listTempEventBan;

    [HideInInspector]
    public List<short> listSelectBanMonster = new List<short>();

    [HideInInspector]
    public List<short> listSelectBanUnlockMonster = new List<short>();

    [HideInInspector]
    public List<RelicKey> listSelectBanRelic = new List<RelicKey>();

    [HideInInspector]
    public List<RelicKey> listSelectBanUnlockRelic = new List<RelicKey>();

    [HideInInspector]
    public List<RoomKey> listSelectBanRoom = new List<RoomKey>();

    [HideInInspector]
    public List<RoomKey> listSelectBanUnlockRoom = new List<RoomKey>();

    [HideInInspector]
    public List<short> listSelectBanUnlockEquip = new List<short>();

    [HideInInspector]
    public List<EventKey> listSelectBanEvent = new List<EventKey>();

    [HideInInspector]
    public List<EventKey> listSelectBanUnlockEvent = new List<EventKey>();

    public List<DicItem> listBanItemList = null;

    public GameObject goBanDetail = null;
    public ScrollItemCard itemBanDetailCard = null;

    /// <summary>
    /// One cached data object per ban category, six in all, and each starts as null.
    /// </summary>
    private CC.SkillData dataSelectBanSkill = null;
    private CC.UnitData dataSelectBanMonster = null;
    private CC.RelicData dataSelectBanRelic = null;
    private CC.RoomData dataSelectBanRoom = null;
    private CC.EquipmentData dataSelectBanEquip = null;
    private CC.EventData dataSelectBanEvent = null;

    public Text textCloseBanDetail = null;
    public Text textAddBanDetail = null;
    public Button btnAddBanDetail = null;

    [HideInInspector]
    public int nMaxBanSkillCnt;

    [HideInInspector]
    public int nMaxBanMonsterCnt;

    [HideInInspector]
    public int nMaxBanRelicCnt;

    [HideInInspector]
    public int nMaxBanRoomCnt;

    [HideInInspector]
    public int nMaxBanEventCnt;

    [HideInInspector]
    public int nUnlockBanUnitCnt = 0;

    [HideInInspector]
    public int nUnlockBanRelicCnt = 0;

    [HideInInspector]
    public int nUnLockBanRoomCnt = 0;

    [HideInInspector]
    public int nUnlockBanEquipCnt = 0;

    [HideInInspector]
    public int nUnlockBanSkillCnt = 0;

    [HideInInspector]
    public int nUnlockBanEventCnt = 0;

    public Text textBanCntTitle = null;
    public Text textBanCnt = null;
    public GameObject goBanCnt = null;

    public ScrollRect srBan = null;
    public Text textbanDesc = null;

    [Header("Battle Preview")]
    public GameObject goBattlePreview = null;
    public Button btnGameStart = null;
    public Text textGameStart = null;
    public Text textBattlePreviewUserRebirth = null;
    public Text textBattlePreviewMWLv = null;
    public Text textBattlePreviewDifficult = null;
    public GameObject goBattlePreviewDiffcultEdit = null;
    public Text textBattlePreviewBeyond = null;
    public UnityEngine.UI.Text textBattlePreviewBeyondStat = null;
    public Text textBattlePreviewUnlock = null;
    public UnityEngine.UI.Image imgBattlePreviewMWIcon = null;
    public UnityEngine.UI.Image imgBattlePreviewDiffIcon = null;

    public GameObject goBattlePreviewBeyond = null;
    public GameObject goBattlePreviewBeyondStat = null;

    //배틀모드
    public UnityEngine.UI.Image imgBattleModeIcon = null;
    public UnityEngine.UI.Text textBattleModeName = null;

    //goto 텍스트
    public Text textBattlePreviewGotoBan = null;
    public Text textBattlePreviewGotoSucc = null;
    public Text textBattlePreviewGotoContainer = null;

    // 이미지
    public UnityEngine.UI.Image imgBattlePreviewGotoBan = null;
    public UnityEngine.UI.Image imgBattlePreviewGotoSucc = null;
    public UnityEngine.UI.Image imgBattlePreviewGotoContainer = null;

    public ScrollRect srBattlePreview = null;
    public RectTransform rtBattlePreviewContent = null;

    //  몬스터/방 계승 타이틀
    public Text textBattlePreviewSuccMonDetailTitle = null;
    public Text textBattlePreviewSuccRoomDetailTitle = null;

    public Text textBattlePreviewSaveMonDetailTitle = null;
    public Text textBattlePreviewSaveRoomDetailTitle = null;

    //  밴 리스트 타이틀
    public Text textBattlePreviewBanMonType = null;
    public Text textBattlePreviewBanMonDetailTitle = null;
    public Text textBattlePreviewBanUnlockMonDetailTitle = null;

    public Text textBattlePreviewBanRoomType = null;
    public Text textBattlePreviewBanRoomDetailTitle = null;
    public Text textBattlePreviewBanUnlockRoomDetailTitle = null;

    public Text textBattlePreviewBanRelicType = null;
    public Text textBattlePreviewBanRelicDetailTitle = null;
    public Text textBattlePreviewBanUnlockRelicDetailTitle = null;

    public Text textBattlePreviewBanEquipType = null;
    public Text textBattlePreviewBanEquipDetailTitle = null;

    public Text textBattlePreviewBanSkillType = null;
    public Text textBattlePreviewBanSkillDetailTitle = null;
    public Text textBattlePreviewBanUnlockSkillDetailTitle = null;

    //	이벤트 Ban List 타이틀
    public Text textBattlePreviewBanEventType = null;
    public Text textBattlePreviewBanEventDetailTitle = null;
    public Text textBattlePreviewBanUnlockEventDetailTitle = null;

    /// <summary>
    /// One general ban container, then one container each for monsters, rooms, relics, equipment,
    /// skills and events.
    /// </summary>
    public RectTransform rtBattlePreviewBanItem = null;
    public RectTransform rtBattlePreviewBanMon = null;
    public RectTransform rtBattlePreviewBanRoom = null;
    public RectTransform rtBattlePreviewBanRelic = null;
    public RectTransform rtBattlePreviewBanEquip = null;
    public RectTransform rtBattlePreviewBanSkill = null;
    public RectTransform rtBattlePreviewBanEvent = null;

    //	몬스터 열린 항목 List
    public RectTransform rtBattlePreviewBanOpenMon = null;
    public RectTransform rtBattlePreviewBanOpenRoom = null;
    public RectTransform rtBattlePreviewBanOpenRelic = null;
    public RectTransform rtBattlePreviewBanOpenEquip = null;
    public RectTransform rtBattlePreviewBanOpenSkill = null;
    public RectTransform rtBattlePreviewBanOpenEvent = null;

    //  Ban List 미리보기 이미지
    public UnityEngine.UI.Image imgBattlePreviewBanNormalMon = null;
    public UnityEngine.UI.Image imgBattlePreviewBanUnlockMon = null;

    public UnityEngine.UI.Image imgBattlePreviewBanNormalRoom = null;
    public UnityEngine.UI.Image imgBattlePreviewBanUnlockRoom = null;

    public UnityEngine.UI.Image imgBattlePreviewBanNormalRelic = null;
    public UnityEngine.UI.Image imgBattlePreviewBanUnlockRelic = null;

    public UnityEngine.UI.Image imgBattlePreviewBanUnlockEquip = null;

    public UnityEngine.UI.Image imgBattlePreviewBanNormalSkill = null;
    public UnityEngine.UI.Image imgBattlePreviewBanUnlockSkill = null;

    public UnityEngine.UI.Image imgBattlePreviewBanNormalEvent = null;
    public UnityEngine.UI.Image imgBattlePreviewBanUnlockEvent = null;


    [Header("SelectBattleMode")]
    public GameObject goSelectBattleMode = null;

    public Text textNormalBattleName = null;
    public Text textNormalBattleDesc = null;

    public Text textChallengeBattleName = null;
    public Text textChallengeBattleDesc = null;

    public Text textRushBattleName = null;
    public Text textRushBattleDesc = null;

    public UnityEngine.UI.Image imgChallengeBattleFrame = null;
    public UnityEngine.UI.Image imgNormalBattleFrame = null;
    public UnityEngine.UI.Image imgRushBattleFrame = null;

    public UnityEngine.UI.Image imgRushBattle = null;
    public UnityEngine.UI.Image imgNormalBattle = null;
    public UnityEngine.UI.Image imgChallengeBattle = null;

    /// <summary>
    /// BattleMode here is the same type as CC.BattleMode on the right, through the using CC
    /// directive. The field starts at eNone.
    /// </summary>
    public BattleMode eSelectBattleMode = CC.BattleMode.eNone;

    [Header("BattleModeList")]
    public GameObject goBattleModeList = null;

    /// <summary>
    /// Four difficulty tiers named Easy, Normal, Hard and Legend, each with an inner object here
    /// and a check object below.
    /// </summary>
    public GameObject goChallengeDiffInnerEasy = null;
    public GameObject goChallengeDiffInnerNormal = null;
    public GameObject goChallengeDiffInnerHard = null;
    public GameObject goChallengeDiffInnerLegend = null;

    public GameObject goChallengeDiffChkEasy = null;
    public GameObject goChallengeDiffChkNormal = null;
    public GameObject goChallengeDiffChkHard = null;
    public GameObject goChallengeDiffChkLegend = null;

    public UnityEngine.UI.Text textNowChallengeName = null;
    public UnityEngine.UI.Text textNowChallengeDesc = null;
    public UnityEngine.UI.Image imgShowChallengeThumb = null;

    public UnityEngine.UI.Text textShowChallengeBtn = null;

    //	CSV에서 가져올 챌린지 data들
    private List<ChallengeBattleData> listChallengeData;

    public GameObject goNextChallenge = null;
    public GameObject goBackChallenge = null;

    /// <summary>
    /// Starts at 0. listChallengeData above has no initializer and stays null until assigned.
    /// </summary>
    private int nChallengeIdx = 0;

    [Header("Challenge Battle Preview")]
    public GameObject goChallengeBattlePreview = null;
    private ChallengeBattleKey eSelectChallengeKey;

    //	난이도
    private int nSelectChallengeDiff;

    public UnityEngine.UI.Text textSelectChallengeBattleName = null;
    public UnityEngine.UI.Image imgSelectChallengeBattleDiff = null;
    public UnityEngine.UI.Image imgSelectChallengeBattleThumb = null;

    /// <summary>
    /// These fields follow the Battle Preview group, but add stat, difficulty-condition and reward
    /// texts that the normal preview does not have.
    /// </summary>
    public Text textChallengeBattlePreviewMWLv = null;
    public UnityEngine.UI.Image imgChallengeBattlePreviewMWIcon = null;

    public Text textChallengeBattlePreviewStatDiff = null;
    public Text textChallengeBattlePreviewStatDesc = null;

    public Text textChallengeBattlePreviewUserRebirth = null;

    public Text textChallengeBattlePreviewBeyond = null;
    public Text textChallengeBattlePreviewBeyondStat = null;
    public Text textChallengeBattlePreviewUnlock = null;

    public GameObject goChallengeBattlePreviewBeyond = null;
    public GameObject goChallengeBattlePreviewBeyondStat = null;


    //  챌린지 밴 리스트 팝업
    public UnityEngine.UI.ScrollRect srChallengeBattlePreview = null;
    public UnityEngine.RectTransform rtChallengeBattlePreviewContent = null;

    //  몬스터/방 계승 타이틀
    public Text textChallengeBattlePreviewSuccMonDetailTitle = null;
    public Text textChallengeBattlePreviewSuccRoomDetailTitle = null;

    public Text textChallengeBattlePreviewSaveMonDetailTitle = null;
    public Text textChallengeBattlePreviewSaveRoomDetailTitle = null;

    //  밴 리스트 타이틀
    public Text textChallengeBattlePreviewBanMonType = null;
    public Text textChallengeBattlePreviewBanMonDetailTitle = null;
    public Text textChallengeBattlePreviewBanUnlockMonDetailTitle = null;

    public Text textChallengeBattlePreviewBanRoomType = null;
    public Text textChallengeBattlePreviewBanRoomDetailTitle = null;
    public Text textChallengeBattlePreviewBanUnlockRoomDetailTitle = null;

    public Text textChallengeBattlePreviewBanRelicType = null;
    public Text textChallengeBattlePreviewBanRelicDetailTitle = null;
    public Text textChallengeBattlePreviewBanUnlockRelicDetailTitle = null;

    public Text textChallengeBattlePreviewBanEquipType = null;
    public Text textChallengeBattlePreviewBanEquipDetailTitle = null;

    public Text textChallengeBattlePreviewBanSkillType = null;
    public Text textChallengeBattlePreviewBanSkillDetailTitle = null;
    public Text textChallengeBattlePreviewBanUnlockSkillDetailTitle = null;

    //	이벤트 Ban List 타이틀
    public Text textChallengeBattlePreviewBanEventType = null;
    public Text textChallengeBattlePreviewBanEventDetailTitle = null;
    public Text textChallengeBattlePreviewBanUnlockEventDetailTitle = null;

    public RectTransform rtChallengeBattlePreviewBanItem = null;
    public RectTransform rtChallengeBattlePreviewBanMon = null;
    public RectTransform rtChallengeBattlePreviewBanRoom = null;
    public RectTransform rtChallengeBattlePreviewBanRelic = null;
    public RectTransform rtChallengeBattlePreviewBanEquip = null;
    public RectTransform rtChallengeBattlePreviewBanSkill = null;
    public RectTransform rtChallengeBattlePreviewBanEvent = null;

    //	몬스터 열린 항목 List
    public RectTransform rtChallengeBattlePreviewBanOpenMon = null;
    public RectTransform rtChallengeBattlePreviewBanOpenRoom = null;
    public RectTransform rtChallengeBattlePreviewBanOpenRelic = null;
    public RectTransform rtChallengeBattlePreviewBanOpenEquip = null;
    public RectTransform rtChallengeBattlePreviewBanOpenSkill = null;
    public RectTransform rtChallengeBattlePreviewBanOpenEvent = null;

    //  Ban List 미리보기 이미지
    public UnityEngine.UI.Image imgChallengeBattlePreviewBanNormalMon = null;
    public UnityEngine.UI.Image imgChallengeBattlePreviewBanUnlockMon = null;

    public UnityEngine.UI.Image imgChallengeBattlePreviewBanNormalRoom = null;
    public UnityEngine.UI.Image imgChallengeBattlePreviewBanUnlockRoom = null;

    public UnityEngine.UI.Image imgChallengeBattlePreviewBanNormalRelic = null;
    public UnityEngine.UI.Image imgChallengeBattlePreviewBanUnlockRelic = null;

    public UnityEngine.UI.Image imgChallengeBattlePreviewBanUnlockEquip = null;

    public UnityEngine.UI.Image imgChallengeBattlePreviewBanNormalSkill = null;
    public UnityEngine.UI.Image imgChallengeBattlePreviewBanUnlockSkill = null;

    public UnityEngine.UI.Image imgChallengeBattlePreviewBanNormalEvent = null;
    public UnityEngine.UI.Image imgChallengeBattlePreviewBanUnlockEvent = null;

    public Text textChallengeBattlePreviewDiffCondition = null;
    public Text textChallengeBattlePreviewReward = null;

    /// <summary>
    /// A Coroutine handle is what StopCoroutine takes, so keeping it here lets that routine be
    /// stopped later; null means no handle is held. crMainMenu, crMWShow, the three mode handles,
    /// crClick and crArrow follow the same pattern.
    /// </summary>
    private Coroutine crUploadQuest = null;

    /// <summary>
    /// The attribute attaches to the next declaration, goMWBeyond, even though a comment sits in
    /// between.
    /// </summary>
    [Header("MW Beyond")]
    //  마왕 초월 대분류 링크
    public GameObject goMWBeyond = null;

    public Text textMWBeyondLV = null;
    public RectTransform rtMWBeyondLV = null;
    public Text textBeyondDesc = null;

    //  대분류 제목
    public Text textBeyondCategory_1_Title = null;
    public Text textBeyondCategory_2_Title = null;
    public Text textBeyondCategory_3_Title = null;
    public Text textBeyondCategory_4_Title = null;

    //소분류
    public Text textBeyondCategory_1_StatPoint = null;
    /// <summary>
    /// There are four Beyond categories, and each has a title text, a stat-point text, a list of
    /// items and an ObscuredInt total below.
    /// </summary>
    public List<ScrollItemMWBeyond> listBeyondCategory_1;

    public Text textBeyondCategory_2_StatPoint = null;
    public List<ScrollItemMWBeyond> listBeyondCategory_2;

    public Text textBeyondCategory_3_StatPoint = null;
    public List<ScrollItemMWBeyond> listBeyondCategory_3;

    public Text textBeyondCategory_4_StatPoint = null;
    public List<ScrollItemMWBeyond> listBeyondCategory_4;

    [HideInInspector]
    public Dictionary<CC.BeyondTSKey, int> dictSetBeyondStat = new Dictionary<CC.BeyondTSKey, int>();

    /// <summary>
    /// ObscuredInt from CodeStage.AntiCheat keeps the number encrypted in memory and converts
    /// implicitly to and from int, which is how the literal 0 initialises each total.
    /// </summary>
    public ObscuredInt nCategory_1_TotalStatCnt = 0;
    public ObscuredInt nCategory_2_TotalStatCnt = 0;
    public ObscuredInt nCategory_3_TotalStatCnt = 0;
    public ObscuredInt nCategory_4_TotalStatCnt = 0;

    //  커스텀 난이도
    [Header("CustomDifficult")]
    //  제목 및 STAT 포인트 소모량 (최대-소모된 스텟)
    public Text textCustomDifficultTitle = null;
    public Text textCustomDifficultTotalPer = null;
    public Text textCustomDifficultDesc = null;

    public GameObject goCustomDifficult = null;
    //  아이템 리스트
    public List<ScrollItemCustomDifficult> listCustomDifficultItem;

    [HideInInspector]
    public Dictionary<CC.CustomDifficultKey, int> dictSetCustomDifficultStat = new Dictionary<CC.CustomDifficultKey, int>();

    //  최초 1회 UpdateBoard가 호출되지 않게 하기 위한 임시 변수
    private float fTime = 0f;
    public bool bRefreshRebirthFactor = false;

    //  배경 무빙 감도
    private float fBgMoveTime;
    /// <summary>
    /// fBgMoveTime and fBgMwMoveTime are private floats with no initializer, so both start at 0.
    /// </summary>
    private float fBgMwMoveTime;

    //  배경 무빙 시간 (배경 무빙 감도 * 무빙 감도)
    private float moveValue;

    //  초반 메인 메뉴 전환
    private Coroutine crMainMenu = null;

    //  마왕별 고유 스킨키(모든 스킨중에서)
    private Dictionary<CC.MawangKey, CC.UnitSkinKey> dictMWSkin;

    private Coroutine crMWShow = null;




    #region Monster
    [HideInInspector]
    public ScrollItemSuccPlayerMon itemTempSuccMon = null;

    #endregion

    [HideInInspector]
    public ScrollItemSuccPlayerRoom itemTempSuccRoom = null;

    #region [MAIN FUNC]
    #region UnityEvent

    [Header("Language")]
    public Button LanguageButton;
    public GameObject goLanguageList;
    /// <summary>
    /// One Image per language entry. Each entry has LanguageListDefaultColor and
    /// LanguageListSelectColor available as its two tints.
    /// </summary>
    public Image[] ImagelanguageList;
    public Color LanguageListDefaultColor;
    public Color LanguageListSelectColor;
    /// <summary>
    /// Starts false, so the language list begins in its not-shown state.
    /// </summary>
    private bool isShowLanguageList = false;

    #endregion

    //  밴 리스트 선택 팝업
    private Coroutine crNormalMode = null;
    /// <summary>
    /// One handle per mode, matching the Normal, Challenge and Rush modes under SelectBattleMode.
    /// </summary>
    private Coroutine crChallengeMode = null;
    private Coroutine crRushMode = null;

    //  200221 이미찾은 거 보류 코루틴
    private State stateNowBan;
    /// <summary>
    /// stateNowBan above is a State field with no initializer, so it holds the default value of
    /// State until assigned.
    /// </summary>
    private Coroutine crClick;

    //  200406 퀘스트 업로드 bool 값 (on,off는 타이틀에 있으나 ini 시점이 타이틀이 아닐 가능성이 있어 다시 정의함.)
    public static bool bUploadQuest = false;
    #endregion

    private Coroutine crArrow = null;
    /// <summary>
    /// moveArrowR and moveArrowL are two separate MoveArrow references, one for each side.
    /// </summary>
    public MoveArrow moveArrowR = null;
    public MoveArrow moveArrowL = null;
    /// <summary>
    /// isMoveArrow is public and starts true. moveArrowTime (0.12) and moveArrowScale (0.3) are
    /// private, so only this class can change them.
    /// </summary>
    public bool isMoveArrow = true;
    private float moveArrowTime = 0.12f;
    private float moveArrowScale = 0.3f;
}
