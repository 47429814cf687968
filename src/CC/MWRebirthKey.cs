using CC;

namespace CC
{
/// <summary>
/// Values are implicit and counted from 0 after eNone is -1, across every region in file order.
/// Regions are only an editor feature and do not reset numbering, so each character's later entries
/// continue from where the previous region ended.
/// </summary>
public enum MWRebirthKey
{
    eNone = -1,

    #region 릴리스
    //-----#. 조련사의 채찍
    eLilithUnlockWhip   ,    //해금
    eLilithWhipHaste    ,    //빠름증가 15%
    //-----#. 매혹의 오라
    eLilithUnlockCharm  ,    //해금
    eLilithWhipCharm    ,    //매혹 증가 15%
    /// <summary>
    /// Keys marked as removed still hold their number. Deleting one would shift every later key.
    /// </summary>
    eLilithSuccubus     ,    //-사라짐- 서큐버스
    //-----#. 유혹
    eLilithUnlockLove   ,    //해금
    eLilithWhipTwo      ,    //2명까지 영향
    eLilithCharmHeal    ,    //몬스터 회복 추가
    eLilithSuccubus2    ,    //여성형몬스터 반기기효과 부활
    eLilithMWRoomCharm  ,    //마룡방 입장때 매혹 적용 몬스터 추가 지급
    #endregion

    #region 엘리자베스
    //-----#. 렌의 구속
    eElizabethUnlockBite,    //해금
    eElizabethBiteWeak,      //약화 비율 증가 -20%
    //-----#. 박쥐 무리
    eElizabethUnlockBatswarm,//해금
    eElizabethBiteVampDmg,   //흡혈 횟수당 공격력 1% 증가
    eElizabethVampire,       //사라짐- 뱀파이어
    //-----#. 부족한 사냥
    eElizabethUnlockBloodlord,//해금
    eElizabethVampRage,      //분노 증가
    eElizabethBloodlordVamp, //지속시간 증가액 5%
    eElizabethVampire2,      //뱀파이어 부활
    eElizabethMWRoomVamp,    //마룡 방 입장 흡혈 부여 몬스터 추가 지급
    #endregion

    #region 레베카
    //-----#. 어둠의 화살
    eRebeccaUnlockDarkbolt,  //해금
    eRebeccaDkbtVulnerable,  //취약 비율 증가 +20%
    //-----#. 공포의 감옥
    eRebeccaUnlockScream,    //해금
    eRebeccaScrVulnerable,   //취약 비율 증가 +20%
    eRebeccaReaper,          //사라짐- 리퍼
    //-----#. 시체 폭탄
    eRebeccaUnlockLifeDeath, //해금
    eRebeccaFearCorpsebomb,  //공포 전이에 걸린 대상이 언데드 현상에 걸리면 [시체 폭발]
    eRebeccaUndead,          //리퍼 부활 (작용 : 타워 파괴 최대 회복량 +1000)
    eRebeccaRich,            //리치부활 적용
    eRebeccaMWRoomFear,      //마룡 방 입장 공포 부여 몬스터 추가 지급
    #endregion

    #region 엠마
    //-----#. 분열
    eEmmaUnlockSplit,        //해금
    eEmmaSplitRage,          //분열 하이드라가 적중 시키면 분노 +3
    //-----#. 용기의 함성
    eEmmaUnlockShout,        //해금
    eEmmaSplitDmg2,          //분열(하이드라) 공격 횟수 +1
    eEmmaMino,               //사라짐-->미노타우르스
    //-----#. 감춰진 힘
    eEmmaUnlockRagebomb,     //해금
    eEmmaSplitVulnerable,    //넉백의 취약기능 제외, 첫 분열 성공때 취약 부여
    eEmmaRagebombArmor,      //방어력+200
    eEmmaMino2,              //미노타우르스 사라짐
    eEmmaMWRoomStun,         //마룡방 입장때 스턴 부여 몬스터 추가
    #endregion

    #region 타니아
    //-----#. 점화
    eTaniaUnlockIgnite,      //해금
    eTaniaIgniteBurn,        //화염 수치 30 증가
    //-----#. 화염의 향연
    eTaniaUnlockBurning,     //해금
    eTaniaGiveHaste,         //가속 부여 +1
    eTaniaPhoenix,           //사라짐- 불사조
    //-----#. 폭렬화염
    eTaniaUnlockLivingbomb,  //해금
    eTaniaHasteDmg2,         //가속 부여 몬스터 2회 공격
    eTaniaHasteFocus,        //+5%
    eTaniaIfrit,   //불사조 사라짐 -->이프리트 추가
    eTaniaMWRoomHaste,       //마룡 방 입장 가속 부여 몬스터 추가 지급
    #endregion

    #region 플로리아
    //-----#. 생명 흡입
    eFlorialUnlockDrain,     //해금
    eFlorialDrainSeed,       //씨앗 비율 +20%
    //-----#. 열매
    eFlorialUnlockNature,    //해금
    eFlorialSeedShield,      //보호막 보유 몬스터가 추가 몬스터 하나를 보호
    eFlorialNymph,          //사라짐-->님프
    //-----#. 식물 정제
    eFlorialUnlockPurify,    //해금
    eFlorialSeedDmg,         //씨앗 공격횟수+1
    eFlorialPurifySeed,      //정제 씨앗 부여 시 추가로 2하나 더 증가
    eFlorialEnt,             //님프사라지고->엔트 추가
    eFlorialMWRoomSeed,      //마론 방 입장 씨앗 부여 몬스터 추가 지급
    #endregion

    #region 매리엘
    //-----#. 냉기의 구체
    eMaryelleUnlockFrostBolt,//해금
    eMaryelleFrostBoltHaste, //냉기구체 효과 +10%
    //-----#. 압도의 물결
    eMaryelleUnlockCrushingWave, //해금
    eMaryelleCrushingWaveMWLV,   //압도의 물결 마룡 레벨 해금 60
    eMaryelleIceGolem,   //사라짐-->아이스골렘 추가
    //-----#. 포말의 파도
    eMaryelleUnlockTidalWave,//해금
    eMaryelleTidalWaveDbfRemove,//제해 가능한 디버프 추가
    eMaryelleTidalWaveMonHpMax, //마론HP 증가 1.5% 추가
    eMaryelleIceGolem2,      //아이스골렘 사라짐
    eMaryelleMWRoomEvade,    //마룡 방 입장 회피부여 몬스터 추가 지급
    #endregion

    #region 릴리스
    /// <summary>
    /// From here on, each character has one unlock followed by four upgrade keys. Irea and Viper,
    /// further down, break this pattern with several unlocks of their own.
    /// </summary>
    eLilithUnlockObey           ,   //-----#. 복종
    eLilithCharmAddDamage       ,   //매혹 대상 공격 시 피해 증가
    eLilithCharmAddVulnerable   ,   //매혹디버프에 취약 추가
    eLilithArmorOnMonDead       ,   //방어력0이상몬스터사망시타워보호막               
    eLilithObeyAddCharm         ,   //매혹 지속시간이 존재하지 않는 몬스터 매혹 부여
    #endregion

    #region 엘리자베스
    eElizabethUnlockBloodflow   ,   //-----#. 혈류
    eElizabethVampArmor         ,   //방어력만큼 체력 흡수
    eElizabethPreventVampRdc    ,   //방어력 흡입 시 방어력 감소 방지
    eElizabethBatswarmDmgByVamp ,   //타격마다 방어력도 깍임
    eElizabethBloodflowNoCost   ,   //마력비용 소모하지 않음
    #endregion
    #region 레베카
    eRebeccaUnlockDecay         ,   //-----#. 분해
    eRebeccaUndeadOnMonDead     ,   //몬스터 사망 시 방어력 0 이상이면 언데드 현상
    eRebeccaDarboltDmgByUndead  ,   //어둠의 화살 언데드 적용 몬스터 공격 시 대미지 증폭
    eRebeccaCorpsebombExpand    ,   //몬스터 사망 시 부활
    eRebeccaDecayIncDmg         ,             //받는 대미지 15% 증가
    #endregion

    #region 엠마
    eEmmaUnlockEncourage        ,   //-----#. 북돋움
    eEmmaRageOnMonDead          ,   //북돋움 적용 몬스터 사망 시 분노 +1
    eEmmaHealOnRage             ,            //분노 상승때 흡혈량 10% 상승
    eEmmaMoreRageOnFocus        ,            //광폭화 발동 시 분노 추가
    eEmmaEncourageToMon         ,   //북돋움 부여
    #endregion

    #region 타니아
    eTaniaUnlockCombust         ,   //-----#. 연소
    eTaniaRageOnHaste           ,   //가속효과 적용몬스터 사망시 분노
    eTaniaIncSpeedByHaste       ,   //가속효과에 따라 공속2.5% 상승
    eTaniaBurnByTrapDmg         ,   //함정으로 몬스터에게 가하는 피해의 0.2에 해당하는 만큼 화염 수치 증가
    eTaniaCombustMoreBurn       ,   //화염 수치에 따라 공격의 공격력과 대상에게 부여하는 효과의 수치 1% 증가
    #endregion

    #region 플로리아
    eFloriaUnlockHarvest        ,   //-----#. 수확
    eFloriaAbsorbAllMonster     ,   //범위 내 모든 몬스터의 체력+마력 80% + 씨앗 처리
    eFloriaSeedByBattleroom     ,   //마룡/전투방 처리 시 씨앗
    eFloriaBetterAbsorb         ,   //비트로 추가, 모든 몬스토 흡수가 아닌 일반몬스터 만
    eFloriaSeedOnMonDead        ,   //씨앗몬스터 사망 시 씨앗
    #endregion

    #region 매리엘
    eMaryelleUnlockSpindrift    ,   //-----#. 안개비
    eMaryelleFrostboltStun      ,   //냉기 구체 공격 시 스턴 부여
    eMaryelleDazeAddWeak        ,   //현기증 부여 시 모든 디버프 취약 적용확률 +25%
    eMaryelleFrostboltIncDmgBySlow  ,   //둔화해당시 냉기구체공격 시 공격력 300%
    eMaryelleSpindriftRepeat    ,   //안개비 부여 다음 대상 몬스터에게 다시 부여
    #endregion
    #region 일레아
    eIreaUnlockThunderbolt      ,   //-----#. 일격의 뇌창
    eIreaThunderboltAddStun     ,   //보호막 1이상이면 충격 1 추가 부여
    eIreaUnlockBlindingFlash    ,   //실명섬광
    eIreaThunderboltConsumeSlow ,   //감전 중첩 시 1회당 둔화 -25% 감소
    eIreaReflectShockWithShield ,   //보호막몬스터가 일격의 뇌창 공격 시 충격 부여
    eIreaUnlockElectricCharge   ,   //이동전기의
    eIreaBlindingFlashAddShock  ,   //직접적으로 감전을 당한 몬스터에게 실명 섬광 사용시 감전 1 부여
    eIreaShockAddImmobilize     ,   //감전 중첩수치 15이상이면 경직 부여
    eIreaBlindingFlashConsumeSlow , //실명섬광 직접 당한 몬스터 둔화 제거(감소수치25%에만)
    eIreaMWRoomBlind            ,   //마룡방 입장 스킬중 실명 적용 몬스터 추가 지급
    eIreaUnlockThunderBranding  ,   //낙뢰의 각인
    eIreaShockTrapIncDmg        ,   //어느 충격이든 있으면 함정으로 받는 피해 증가
    eIreaAttackAddShock         ,   //평타에 충격중첩1 부여
    eIreaShockToNearOnDead      ,   //충격의 몬스터가 사망시 주변으로 충격중첩 부여
    eIreaThunderBrandingAddStun ,   //충격의 몬스터는 경직이 발동확률 25% 강화
    #endregion
    #region 바이퍼
    eViperUnlockVenomFang       ,   //-----#. 맹독의 이빨
    eViperGainHateOnVenomKill   ,   //독에의해서 사망 시 분노 +1
    eViperUnlockInfect          ,   //중독
    eViperInfectAddVulnerable   ,   //취약이 이미 부여된 대상에게 적용 시 취약대신 +40%
    eViperGhoulGirl             ,   //구울녀
    eViperUnlockSnakeTrap       ,   //스네이크 트랩
    eViperVenomFangAddTarget    ,   //맹독의이빨 대상에게 부여 시 주변에 맹독의이빨 대상 2명 까지 추가 부여
    eViperSnakeTrapAddDaze      ,   //스네이크 트랩 건 대상에게 가끔 현기증 부여
    eViperMedusaGirl            ,   //메드사녀
    eViperMWRoomStiff           ,   //마룡방 입장 경직 보유 몬스터 추가 지급
    eViperUnlockGaze            ,   //-----#. 응시
    eViperGainRegenOnKillPoison ,   //중독 상태의 대상 사망 시 재생 획득
    eViperAttackAddPoison       ,   //공격이 중독 상태 적용
    eViperPoisonIgnoreImmune    ,   //중독은 면역 무시
    /// <summary>
    /// This is the last key. Add new rebirth keys after it to keep existing values stable.
    /// </summary>
    eViperGazeStiffAllEnemies   ,   //응시 발동 시 적 전체 경직
    #endregion
}
}
