using CC;

namespace CC
{
/// <summary>
/// Every member has an explicit value, so reordering lines is safe, but a value must never be
/// reused or changed once data refers to it. Values run from 10 to 20 and from 100 to 169 with no
/// duplicates, and nothing sits between 21 and 99.
/// </summary>
public enum LogKey
{
    eAccGold        = 10,       // 누적 소지금
    eAccMonCnt      = 11,       // 누적 몬스터 수
    eMonNoDieAlive  = 12,       // 몬스터 무죽생존
    eMonNoBatchDays = 13,       // 몬스터 무추가생존
    eChallengeEarthquakeRemoveRoom = 14,       // 지진으로 방파괴 횟수

    eNormalGameOver = 15,       // 평온챌린지 완료
    eHardGameOver   = 16,       // 데스챌린지 완료
    eOrdealGameOver = 17,       // 시련챌린지 완료
    eLegendGameOver = 18,       // 레전드챌린지 완료
    eMythGameOver   = 19,       // 신화챌린지 완료
    eSelectBattleReward = 20,       // 전리품 보상 선택

    eReBuildRoom            = 100,      //  재건축으로 부순 방 횟수
    eReCultureMon           = 101,      //  힘 주입한 몬스터 수
    eReCultureGirlMon       = 102,      //  색욕 주입한 몬스터 수
    eReAllRoomInDungeon		= 103,		// 던전 전체공격 반사
	eReAccMaseog			= 104,		// 마석 보유 개수

	/// <summary>
	/// eDaysMaxDiff0 to 10 take 105 to 115, one per difficulty. A formula that computes the key
	/// from a difficulty index must switch blocks after 10, because 11 to 20 restart at 127.
	/// </summary>
	eDaysMaxDiff0 			= 105, 		// 생존일수 챌린지 00 클리어 개수
	eDaysMaxDiff1 			= 106, 		// 생존일수 챌린지 00 클리어 개수
	eDaysMaxDiff2 			= 107, 		// 생존일수 챌린지 00 클리어 개수
	eDaysMaxDiff3 			= 108, 		// 생존일수 챌린지 00 클리어 개수
	eDaysMaxDiff4 			= 109, 		// 생존일수 챌린지 00 클리어 개수
	eDaysMaxDiff5 			= 110, 		// 생존일수 챌린지 00 클리어 개수
	eDaysMaxDiff6 			= 111, 		// 생존일수 챌린지 00 클리어 개수
	eDaysMaxDiff7 			= 112, 		// 생존일수 챌린지 00 클리어 개수
	eDaysMaxDiff8 			= 113, 		// 생존일수 챌린지 00 클리어 개수
	eDaysMaxDiff9 			= 114, 		// 생존일수 챌린지 00 클리어 개수
	eDaysMaxDiff10 			= 115, 		// 생존일수 챌린지 00 클리어 개수

	eNoCultureDays          = 116, 		// 양육 안하고 N 일
	eNoDealerDays           = 117, 		// 상인 안만나고 N 일
	eNoSpecialModiRoomDays  = 118, 		// 특수강화 방 없이 N 일
	eNoMWComposeDays        = 119, 		// 마룡 합성 없이 N 일
	eNoBuildFunctionDays    = 120, 		// 건설 + 마력분해 없이 N 일

	eSpecialModiRoomOneGame = 121, 		// 게임 중 특수강화 방 N 개 이상 달성
	eSpecialModiMonOneGame  = 122, 		// 게임 중 특수강화 몬스터 N 개 이상 달성

	eMWLvMax                = 123, 		// 마룡 N 레벨 도달 (1회 한정)
	eBuildTrapCnt           = 124,		// 트랩을 N 개 이상 보유
    eBatchMonsterCnt        = 125,      // 몬스터 N 회 이상 추가배치
    eMonsterRage            = 126,      // N개 이상 몬스터 분노누적 

	/// <summary>
	/// eDaysMaxDiff11 to 20 take 127 to 136, so key equals 116 plus the difficulty for this block,
	/// for example 11 gives 127.
	/// </summary>
	eDaysMaxDiff11 			= 127, 		// 생존일수 챌린지 00 클리어 개수
	eDaysMaxDiff12 			= 128, 		// 생존일수 챌린지 00 클리어 개수
	eDaysMaxDiff13 			= 129, 		// 생존일수 챌린지 00 클리어 개수
	eDaysMaxDiff14 			= 130, 		// 생존일수 챌린지 00 클리어 개수
	eDaysMaxDiff15 			= 131, 		// 생존일수 챌린지 00 클리어 개수
	eDaysMaxDiff16 			= 132, 		// 생존일수 챌린지 00 클리어 개수
	eDaysMaxDiff17 			= 133, 		// 생존일수 챌린지 00 클리어 개수
	eDaysMaxDiff18 			= 134, 		// 생존일수 챌린지 00 클리어 개수
	eDaysMaxDiff19 			= 135, 		// 생존일수 챌린지 00 클리어 개수
	eDaysMaxDiff20 			= 136, 		// 생존일수 챌린지 00 클리어 개수

	eNoRestDays             = 137, 		// 한번도 쉬지 않고 N 일 생존
	eNoTrapDays             = 138, 		// 전투방 입장 트랩 무결 N 일 생존
	eBatchMonster4          = 139, 		// 최대 4구성 이상 완료 (몬스터 추가배치)
	eBatchMonster3          = 140, 		// 최대 3구성 이상 완료 (몬스터 추가배치)
	eBatchMonster2          = 141, 		// 최대 2구성 이상 완료 (몬스터 추가배치)
	eBatchMonster1          = 142, 		// 1구성 완료 (몬스터 추가배치 0회)
	eNoEventDays            = 143, 		// 이벤트없이 N일 생존
	eOneAtkDamage           = 144, 		// 마룡 한방 데미지 N 이상
	eNoSpecialBattleDays    = 145, 		// 특수강화 전투방 없이 N 일 생존
	eNoMonsterAddBatchDays  = 146, 		// 몬스터 추가 배치 없이 N 일 생존
	eMaxGold                = 147,		// 최대 돈 보유
	eNoMWRoomEnter          = 148,		// 마룡 방 입장하지 않고 N 일
    eMaxHeroDebuff          = 149,      // 영웅 상태이상 N개 이상 동시 보유중
    /// <summary>
    /// eDaysMaxDiff21 to 40 take 150 to 169, so key equals 129 plus the difficulty, for example 21
    /// gives 150. This is a third offset, distinct from the two earlier blocks.
    /// </summary>
    eDaysMaxDiff21          = 150,      // 생존일수 챌린지 00 클리어 개수
    eDaysMaxDiff22          = 151,      // 생존일수 챌린지 00 클리어 개수
    eDaysMaxDiff23          = 152,      // 생존일수 챌린지 00 클리어 개수
    eDaysMaxDiff24          = 153,      // 생존일수 챌린지 00 클리어 개수
    eDaysMaxDiff25          = 154,      // 생존일수 챌린지 00 클리어 개수
    eDaysMaxDiff26          = 155,      // 생존일수 챌린지 00 클리어 개수
    eDaysMaxDiff27          = 156,      // 생존일수 챌린지 00 클리어 개수
    eDaysMaxDiff28          = 157,      // 생존일수 챌린지 00 클리어 개수
    eDaysMaxDiff29          = 158,      // 생존일수 챌린지 00 클리어 개수
    eDaysMaxDiff30          = 159,      // 생존일수 챌린지 00 클리어 개수
    eDaysMaxDiff31          = 160,      // 생존일수 챌린지 00 클리어 개수
    eDaysMaxDiff32          = 161,      // 생존일수 챌린지 00 클리어 개수
    eDaysMaxDiff33          = 162,      // 생존일수 챌린지 00 클리어 개수
    eDaysMaxDiff34          = 163,      // 생존일수 챌린지 00 클리어 개수
    eDaysMaxDiff35          = 164,      // 생존일수 챌린지 00 클리어 개수
    eDaysMaxDiff36          = 165,      // 생존일수 챌린지 00 클리어 개수
    eDaysMaxDiff37          = 166,      // 생존일수 챌린지 00 클리어 개수
    eDaysMaxDiff38          = 167,      // 생존일수 챌린지 00 클리어 개수
    eDaysMaxDiff39          = 168,      // 생존일수 챌린지 00 클리어 개수
    /// <summary>
    /// The next unused value is 170.
    /// </summary>
    eDaysMaxDiff40          = 169,      // 생존일수 챌린지 00 클리어 개수
}
}
