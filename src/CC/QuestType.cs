/*
 * Lists quest condition types: eNone is -1 and the rest are numbered from 0 in order, with
 * eSurvivalDays as 0.
 */
using CC;

namespace CC
{
public enum QuestType
{
    eNone = -1,

    // 기본 변수 체크 //
    eSurvivalDays,
    /// <summary>
    /// For difficulties 1 to 10, the value equals the difficulty number: eSurvivalDaysDiff1 is 1
    /// and eSurvivalDaysDiff10 is 10.
    /// </summary>
    eSurvivalDaysDiff1,
    eSurvivalDaysDiff2,
    eSurvivalDaysDiff3,
    eSurvivalDaysDiff4,
    eSurvivalDaysDiff5,
    eSurvivalDaysDiff6,
    eSurvivalDaysDiff7,
    eSurvivalDaysDiff8,
    eSurvivalDaysDiff9,
    eSurvivalDaysDiff10,
    eLilithRebirthLv,
    eElizabethRebirthLv,
    eRebeccaRebirthLv,
    eEmmaRebirthLv,
    eTaniaRebirthLv,
    eFloriaRebirthLv,
    eMaryElleRebirthLv,
    eNoCultureSurvival,
    eNoDearlerSurvival,
    eSpecialModiRoomOneGame,
    eSpecialModiMonsterOneGame,
    eNoSpecialModiRoomSurvival,
    eMonsterBatch,
    eBuildTrap,
    eNoMWUpgradeSurvival,
    eNoBuildFunctionSurvival,
    eOneMonsterAccRage, // 몬스터 1개체 분노 N이상 누적
    eMWLv,

    // 신규추가 //
    eSurvivalDaysDiff11,
    /// <summary>
    /// The second difficulty run starts at 29 with eSurvivalDaysDiff11, after eMWLv at 28. So
    /// eSurvivalDaysDiff12 is 30, and no single offset maps every difficulty to its value.
    /// </summary>
    eSurvivalDaysDiff12,
    eSurvivalDaysDiff13,
    eSurvivalDaysDiff14,
    eSurvivalDaysDiff15,
    eSurvivalDaysDiff16,
    eSurvivalDaysDiff17,
    eSurvivalDaysDiff18,
    eSurvivalDaysDiff19,
    eSurvivalDaysDiff20,
    eSurvivalNoRest,// 0번 이후 쉬지 않고 N일 생존
    /// <summary>
    /// The grade numbers run downward from 5 to 2, while their values rise from 40 to 43.
    /// </summary>
    eSurvivalLeastGradeMonster5,
    eSurvivalLeastGradeMonster4,
    eSurvivalLeastGradeMonster3,
    eSurvivalLeastGradeMonster2,
    eSurvivalNoTrap,
    eSurvivalNoEvent,
    eHighestDamage,//최대 피해량 N이상달성
    eMaxDebuffCount,
    eSurvivalNoSpecial,
    eSurvivalNoMonster,
    eMaxGold,
    ePerfectGame,
}
}
