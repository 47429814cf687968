using CC;

namespace CC
{
/// <summary>
/// Unlike the other keys, eNone here is 0, so an uninitialized or default RandomKey field equals
/// eNone, and real keys start at 1.
/// </summary>
public enum RandomKey
{
    eNone = 0,
    eBattleRewardRelicOne,      // 전리품 일반 유물 뽑기
    eBattleRewardBossRelic,     // 전리품 보스 유물 뽑기
    eMonComposeSkill,           // 모집의 방 - 스킬 알고리즘
    eRebirthStoreUnlock,        // 부활의 방 - 개방 알고리즘(운명 개방)
    eMonSpecialModiSkill,       // 몬스터 - 특수 개조용 스킬 뽑기
    eGameOverUnlockCard,        // 게임 오버 후 카드 획득 알고리즘(운명)
    eBattleReward,              // 전리품 알고리즘
    eActionStoreEgg,            // 행동력 상점 알과 알까기에서 알을 알려주는 함수
    eActionStoreBuildPack,      // 행동력 상점 건축팩에서 몬스터를 알려주는 함수
    eTreasure,                  // 보따리 - 보물 알고리즘(운명)
    eHeroUpgrade,               // 보따리 - 영웅강화 알고리즘(운명)
    eDecadence,                 // 퇴폐 - 몬스터 알고리즘(운명)
    eChangeSkill,               // 스킬 변경의 방 랜덤 알고리즘(운명)
    eSpecialBattleGoddess,      // 특수 전투방 여신
    eGeneralBattleGoddess,      // 일반 전투방 여신
    eReadBook,                  // 비전의 방 책 알고리즘(운명)
    eMonLvUpFromStore,          // 행동력 상점 - 몬스터 강화팩
    eActionStoreEquip,          // 행동력 상점 - 장비상자
    eWorld,                     // 뽑힌 행운 - 행운 알고리즘(재건축 등 운명 가중치 적용X)
    eSetHeroUpgradeCard,        // 뽑힌 행운 - 영웅강화 카드 뽑기 알고리즘(행운 등 운명 가중치 적용X)
    eComposeUnit,               // 모집의 방 스탯 랜덤
    eEventGetRandomRelic,       // 이벤트 유물 획득 알고리즘(행운 등 운명 가중치 적용X)
    eSetActionCard,             // 운명의 카드 20장 뽑기(운명 가중치 적용X), RandomCommand
    eComposeMW,                 // 마왕 합성 알고리즘(MWComposeCmd.cs - RandomComposeMW)
    eActionStoreRoomComponent,  // 행동력 상점블록, CommandSetRoomComponentPackInfo
    eStartOption,               // 게임 시작 선택지 3개, 운명 가중치 적용 X
    eRandomEvent,               // 운명 9종중 1개, 운명 가중치 적용 X
}
}
