namespace CC
{

    // 튜토리얼에서 다루는 조건 종류.
    public enum TutorialKinds
    {
        /// <summary>
        /// Values are implicit and sequential from 0, so inserting or reordering a member shifts
        /// every later value and changes any value already stored or serialized as an integer.
        /// </summary>
        eActionCard = 0,
        eTopBar,
        eDungeon,
        eBattleReward,
        eMonsterSet,            // 몬스터 챙겨주자 조건.
        eBattle,
        eDungeonSet,            // 던전 변경 튜토리얼 조건.
        eRoomSpecialModiList,
        eRoomSpecialModi,
        eMonsterSpeicalModi,
        eMonsterSpeicalModiList,    // 몬스터 특수능력 목록 보기.
        eBattleMode,
        eCorruptedHero,             // 붕괴된 히로인 구출조건.
        eBattleRewardByRush,        // 러쉬 모드 보상 받음.
        eRushModeActionCard,        // 러쉬 모드 액션 카드 튜토리얼.
        eRushModeLastDay,           // 러쉬 모드 최종일 튜토리얼.
        eDungeonByRush,             // 러쉬 모드 던전 진입.
        eEventByRush,               // 러쉬 모드 이벤트.
    }

    // UI 동작 종류.
    public enum UIActionType
    {
        /// <summary>
        /// Starts at -1 so "nothing selected" never collides with a real action;
        /// eMonsterSpeicalModi is pinned to 0 and later members count up from it.
        /// </summary>
        eNone = -1,     // 선택된 타입이 없을 때.
        /// <summary>
        /// Shares names with TutorialKinds but the order differs, so the two enums cannot be
        /// converted by casting the integer value.
        /// </summary>
        eMonsterSpeicalModi = 0,
        eMonsterSpeicalModiList,
        eRoomSpecialModi,
        eRoomSpecialModiList,
        eCompareAndList,            // 서열비교 & 서열표
        eStartOption,
        eQuest,
        eBattle,
        eBattleReward,
        eBattleResult,              // 결과창
        eActionCardTree,            // 카드 장착창
        eCardSelector,              // 카드 상세창.
        eViewCardList,              // 카드 일람창.
        eTopbarViewCard,            // 탑바에 있는 카드 일람보기.
        eActionDealer,              // 액션딜러.
        eActionEvent,               // 액션 이벤트.
        eDungeonSet,                // 던전 변경.
        eMonsterSet,                // 몬스터 변경.
        eEndBossBattle,             // 보스 결전
        eMonsterCompose,            // 몬스터 합성
        eUnitSkillChange,           // 몬스터 스킬 변경
        eRoomExchange,              // 방 상점
        eHeroUpgrade,               // 용사 진화.
        eRoomUpgrade,               // 방 수리.
        eMonsterSale,               // 몬스터 매각.
        eFreeSelectItem,            // 골라골라 던전.
        eMiniMap,                   // 월드맵.
        eTorture,                   // 고문체력 회복
        eDarkDealerSub,             // 검은 거래인 상점 세부창.
        eDarkDealer,                // 검은 거래인 상점.
        eEquipmentChange,           // 게임 시작 시, 장비변경.
        eEquipmentSale,             // 보유권 장비 매각.
        eShowDungeonInfo,           // 이미 선행했던 던전에 대한 정보 확인.
        eRoomComponentSet,          // 방 구성변경.
        eBunchDetail,               // 묶음 상세 정보 창.
    }

    //유닛 스킨 키.
    public enum UnitSkinKey
    {
        /// <summary>
        /// -1 keeps "no skin" outside the valid key range, which starts at 0 with eLilithDef.
        /// </summary>
        eNone = -1,     //키 값이 없을 때.
        /// <summary>
        /// Keys are not grouped by character or by skin type in one block; regional and event keys
        /// follow the default and wake blocks, so a key's index cannot be computed from character
        /// plus UnitSkinType.
        /// </summary>
        eLilithDef = 0,        //릴리스.
        eElizabethDef,  //리자벳.
        eRebeccaDef,    //레베카.
        eEmmaDef,       //엠마.
        eTaniaDef,      //타니아.
        eFlorialDef,    //플로리아.
        eMaryelleDef,   //메리엘.
        eLilithWake,
        eElizabethWake,
        eRebeccaWake,
        eEmmaWake,
        eTaniaWake,
        eFlorialWake,
        eMaryelleWake,
        eLilithKor,
        eLilithJpn,
        eLilithChn,
        eElizabethKor,
        eElizabethJpn,
        eElizabethChn,
        eRebeccaKor,
        eRebeccaJpn,
        eRebeccaChn,
        eEmmaKor,
        eEmmaJpn,
        eEmmaChn,
        eTaniaKor,
        eTaniaJpn,
        eTaniaChn,
        eFloriaKor,
        eFloriaJpn,
        eFloriaChn,
        eMaryelleKor,
        eMaryelleJpn,
        eMaryelleChn,
        /// <summary>
        /// Irea keys come after all regional keys of the other characters, in the order Def, Kor,
        /// Jpn, Chn, Wake, which differs from how earlier characters are laid out.
        /// </summary>
        eIreaDef,
        eIreaKor,
        eIreaJpn,
        eIreaChn,
        eIreaWake,
        eLilithBikini,
        eElizabethBikini,
        eRebeccaBikini,
        eEmmaBikini,
        eTaniaBikini,
        eFloriaBikini,
        eMaryelleBikini,
        eIreaBikini,
        eLilithHalloween,
        eElizabethHalloween,
        eRebeccaHalloween,
        eEmmaHalloween,
        eTaniaHalloween,
        eFloriaHalloween,
        eMaryelleHalloween,
        eIreaHalloween,
        eLilithWinter,
        eElizabethWinter,
        eRebeccaWinter,
        eEmmaWinter,
        eTaniaWinter,
        eFloriaWinter,
        eMaryelleWinter,
        eIreaWinter,
        eLilithLittle,
        eElizabethLittle,
        eRebeccaLittle,
        eEmmaLittle,
        eTaniaLittle,
        eFloriaLittle,
        eMaryelleLittle,
        eIreaLittle,
        eViperDef,
        eViperWake,
		eLilithBeyond,
		eElizabethBeyond,
		eRebeccaBeyond,
		eEmmaBeyond,
		eTaniaBeyond,
		eFlorialBeyond,
		eMaryelleBeyond,
		eIreaBeyond,
        eViperBeyond,
        eLilithWedding,
        eElizabethWedding,
		eRebeccaWedding,
		eEmmaWedding,
		eTaniaWedding,
		eFlorialWedding,
		eMaryelleWedding,
		eIreaWedding,
        eViperWedding,
        /// <summary>
        /// The Dark and Light sets each cover only some characters, so not every character has a
        /// key for every UnitSkinType.
        /// </summary>
        eElizabethDark,
        eEmmaDark,
        eFloriaDark,
        eIreaDark,
        eViperDark,

        eLilithLight,
        eRebeccaLight,
        eTaniaLight,
        eMaryelleLight,
        eViperLight,
    }

    // 유닛 스킨 종류.
    public enum UnitSkinType
    {
        eDefault = 0,   // 기본.
        eWake,          // 각성.
        /// <summary>
        /// A single eAsia type corresponds to three keys per character: Kor, Jpn and Chn.
        /// </summary>
        eAsia,          // 아시아.
        eBikini,        // 비키니.
        eHalloween,     // 할로윈.
        eWinter,        // 겨울.
        eLittle,        // 리틀 데빌.
        eBeyond,        // 초월.
        eWedding,       // 웨딩.
		eDark,			// 다크. 
        eLight,         // 라이트.
    }

    // 유닛 종류.
    public enum UnitType
    {
        /// <summary>
        /// -1 marks no unit type; values from 0 on are implicit, so appending new members at the
        /// end keeps existing values unchanged.
        /// </summary>
        eNone = -1,     // 없음.
        eHero = 0,      // 영웅.
        eHeroGeneral,   // 일반 용자.
        eHeroSpecial,   // 샛별.
        eMonster,       // 몬스터.
        /// <summary>
        /// eAll sits between specific types rather than at the end, so a range check such as "value
        /// &lt; eAll" does not cover every specific type.
        /// </summary>
        eAll,           // 모든 타입.
        eMawang,        // 마왕.
        eMonGeneral,    // 일반 몬스터.
        eMonGirl,       // 몬스터 걸.
        eHeroLegend,    // 전설 용사.
        eHeroFallen,    // 붕괴 용사.
        eHeroGoddess,   // 여신.
    }
}
