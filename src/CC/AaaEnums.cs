using UnityEngine;
using CC;

namespace CC
{
	public enum TurnType { ePlayer, eCom, eCanNotPlayCard, eEnd };
	public enum TrinityType { eAttack, eDefence, eIntel };
	public enum AdverbType { eNone, eMore, eStrong, eWeak, eWork, eMovingly,	// 부사
							 eCharacteri, eCharacterr, ePossessive,	 // 소유격
							 eGirl, eBoy };							 // 성별 대명사
	public enum EndGameResult { eWin=1, eLose=2, eDraw=3, eRetry};
	public enum FadeType { eNone, eScene, eDungeon, eMessage };
	public enum AOKind { eBase=1, eTeam, eBroken, eMove, eBroken_HP, eMove_Ani, eAttack_DMG, eSpeedHeal, eCagePlus, eShield, eMoveSpeed, eAddFame, eUpCoolTime, eHold, eUpFieldSkill };
	public enum StoryType { eNone, ePopup, eMessage, eScene, eSceneMsg, eChat, eTouch, eDule, ePeroPopup }; //★★★★ BDTable.WORD_IN_OUT ★★★★
	public enum UnitSpecial { eLive=1, eAttHPPer=2, ePassive=3 };
	public enum SceneEffect { 
		eNone, 
		#if TEST_SHORTCUT
		eEndStoryScene, 
		#endif
		eFog,
		eSnow,
		eHolywroudndHeal,
		ePerfectDefence,
		eShowVictory,
		eShowDefeat,
		eMaserStateUp,
		eSpell_DecreaseHp,
		eSpell_DecreaseArteTime,
		eSpell_IncreaseArteTime,
		eSpell_IncreaseDraw,
		eMindControl,
		eShowStat,
		eZekiel,
		eArrowRain,
		eHolyHeal,
		eBodyHeal,
		eRecoverAnima,
		eBloodSummon,
		eChainSummon,
		eTauras,
		#if TEST_SHORTCUT
		eShowVictoryEnemy,
		eShowDefeatEnemy,
		#endif
		eRapierShowSpecialDirection,
		eCheckMansionPence,
		eOverwhelmingFear,
		eMindControlSmf
	};
	public enum SceneMessage { 
		eNone, 
		eDeadCountDown, 
		eFixCharacter, 
		eShowCardInHand
	};
	
	public enum StoryCmd {
		/** 2012.08.16 작업 내역
		☆ txtinfo.txt 파일 내 : StoryCmd enum 정의 순서대로 명령어 타입 추가 후 
		
		- enum 추가시 추가해야 할 부분
			BDTable.cs 내 : 
			1. CoroutinePlay 함수 내 switch(Opcode)에 case 추가
			
		*/
		#region 스토리 커맨드 기본
		eNone
		#endregion
		
		
		#region 메시지
		, eMsgLoad			
		, eMsgEvent
		, eMsgOut
		, eStoryMessage
		, eArrangeMessage
		, eAddMessage
		#endregion
		
		
		#region 음악
		, ePlay_BGM				= 007				// 현재 재생되는 BGM 끄고 새로 BGM 재생
		, eStop_BGM
		, ePlay_Effect			= 009				// EX) __PlayEffect(65, false, false); // nSound[64]의 배경음은 반복 재생인데, false는 한번만 재생하라는것
		#endregion
		
		
		#region 카드 관련 명령어
		, eChangedMapCard
		, eEnHand
		, eEnMaxHandByStroy
		, eResetMaxHandByStory
		, eEnDeck
		, eSet_StageFlag
		, eRefreshHanaSkill
		, eSet_CharacterImage
		, eAllDeadCharacterByEffect
		, eAttLock
		, eChangeViewSide
		, eSelectSkill
		, eUnSelectSkill
		, eSelectReliancePassive
		, eUnSelectReliancePassive
		, eChanged_Card
		, eStandMode
		#endregion
		
		
		#region 사운드
		, ePlaySound			= 031
		, ePlayFocusSound
		, eStopFocusSound
		, eComboSound
		#endregion
		
		
		#region 효과
		, eShakeImage			= 035				// 이미지를 흔들어 준다
		, eDimmImage			= 036				// 이미지를 어둡게 한다
		, eConfettiImage		= 037				// 이미지를 콘페티로 수놓는다
		, eCrackImage			= 038				// 이미지를 깨진것으로 변경시킨다
		, eCrossFadeInImage		= 039				// 이미지를 덮어쓰기로 처리
		, eCreateTrail			= 040				// Effect :::: StoryVersion에서는 카드에만 사용(01.06)
		, eCreateBG1Effect		= 041				// Effect
		, ePlayCardCrossFade
		#endregion
		
		
		#region 특수 이펙트
		, eChangeHolywroundHeal = 050
		, ePlaySpecialDirect
		, eChainMeteorEffect
		, ePresentDekateEffect
		, eParticleStart =  055
		, ePlayStateEffect = 056
		, ePlayDangerousEffect = 057
		, eShowStat = 058
		, eShowAptitude
		, eShowValkyrieAptitude
		#endregion


		#region 뷰포트 제어
		, eLockView	= 061				// EX) __LockView(true); // 사방을 막아버려 카메라가 시프트하지 못하게
		, eCutView	= 062				//EX)  __CutView(1); 위쪽으로 못움직이게함.측면 8방향으로 가능 감싸는식으로 MapManager에서 처리
		, eMoveMapTap
		#endregion
		
		
		#region 스테이지 슬라이드
		, eChangeEffect
		, eCreateChangeImage
		, eClearChangeImage
		, eSetEffect
		, eOpenCharacter
		, eOpenCharacterHeight
		#endregion
		
		
		#region 유닛 제어
		, eCreateUnit
		, eCreateAIUnit_type2
		, eCreateUnit_FallDown
		, eChangeUnit
		, eLookEnemy
		, ePushEnemy
		, eAddHp
		, eRemoveUnit
		, eUseAttackCard
		, eUpArte
		, eUpAnima
		, eUseCard
		, eUseCardById
		, eCopyItem_PlayerUnit
		, ePlayVoice
		
		#endregion
		
		
		#region 게임 제어
		, eChangeCP
		, eSetEnd
		, ePlayCheat
		, eCantPlayCard
		, ePlayCard
		, eReliancePlay
		, eUpdatePassive
		, eUpdateDownPassive
		, eSpellMatchPlay
		, eAutoStoryPlay
		, eSelectPlayer
		#endregion

		
		, eSetSceneEffect = 121
		, eSetCPSceneEffect = 122
		, eSetSceneMessage =123
		
		, eCutOut = 131				// 화면 한 부분을 가리는 eCutOut(0)를 제외한 나머지은 모두 각 부활 묘지 주문 등의 어떤 상황일 때 처리하는 메소드
		, eDeleteMessage
		, eOpenCinemaPanel
		
		#region 치트
		, eSetActivational
		#endregion
		
		
		/** 2012.09.11 2차전환연출
		*/
		, ePlaySecondChangeTransform = 140
		#region 연출 제어
		, eRect_FlashIn
		, eRect_FlashOut
		
		, ePlayBackSpeed
		, eFlyRect
		, ePlayObjectShake
		, eCreateFlashEffect
		, ePlayOptionalGrow
		, ePlayOptionalLength
		, ePlayOptionalMoveIn
		, ePlayOptionalMoveOut
		, ePlayOptionalMoveWay
		, ePlayOptionalCurveIn
		, ePlayOptionalCurveOut		= 155
		, ePlayOptionalMoveParabola
		#endregion
		
		, ePlayOptionalJump
		
	}

//	UI메뉴에서 이 부분 수정하면 채팅 메뉴에도 적용해줄것 (Type - GUIChatTable.cs)
	public enum TownGate {
		eTown		= 0,
		#if TEST_SHORTCUT
		eStatue,
		#endif
		eDungeon,
		eDungeonMPage,	// eDungeon에 MPage가 붙는것이므로 나중에 붙여야 된다.
		ePrayer,
		eMagicCraft,
		eCardHone,
		eFieldBook,
		ePurchaseGem,
		ePurchaseSpaceOfMagic,
		eEquipBook,
		eCollection,
		eMercenary,
		eQuestReward,
		eFriend,
		eSkillReset,
		eCostumePart,
		eStat, 
		eMercenaryHandCardSet, 
		eMercenaryCardSkillSet,
		eManufacturing,
		eMercApplication,
		eMercDraw,
		eMercRecuit,
		eArenaPage,
		eArena,
		eArate,
		eColosseum,
		eManufacturingMaterial,
		eDungeonSlime,
		eQuestInfo,
		eMercABoard,
		eQuestExtra,
		eShop
	}
	
	///////////////////////카드 상태////////////////////
	public enum CardState { eTrash=0, eDeck=1, eHand=2, eField=3, eRelianceRelease=4, eChangeEquip=5, eObject=6, eEnhancementAbility };
	///////////////////////카드 상태////////////////////
	
	///////////////////////카드 특수타입////////////////
	//eNone = 0               : 평범
  	//eCardMixSkill = 1 1     : 합성스킬
  	//eUnitSkill = 2 2        : 유닛스킬
  	//eMagicSkill = 3 3       : 매직스킬
  	//eUnit_NonSkill = 4 4    : 순수유닛[안씀 : 서버True기준]
  	//eArcana_FixPos = 5      : 아르카나 (필드위치고정)
  	//eMana_FixPos = 6        : 마나 (필드위치고정)
	//eToken = 7 7            : 토큰
	//eCollection =8 8		: 컬렉션
	//ePlayerPower = 9        : 유저능력치
	//eWish_Summon = 10       : 소환 위시(WishCard)
	//eWish_Treasure = 11     : 보물 위시(WishCard)
	//eWish_Power = 12        : 능력 위시(WishCard)
  	//eBelial_Card = 13 13    : 벨리알 카드
  	//eFiendChangeSpeed = 14  : 마경속도
  	//eSpaceAbility = 15
	//eUnit_SkillCopy = 16    : 스킬복사형 유닛카드
	//eFixedArcana = 17 17    : 변경할 수 없는 아르카나
	//eFixedMana = 18 18      : 변경할 수 없는 마나
	//eRelianceArcana = 19	  : 리라이언스 강제 활성화 카드
	//eRelianceToken = 20     : 리라이언스 토큰
	//eChangeEquip=21 21      : 변이카드(가고일)
	//eColosseum=22 22
	public enum CardSpecial { eNone = 0, eCardMixSkill = 1, eUnitSkill = 2, eMagicSkill = 3, eUnit_NonSkill = 4, 
		eSpecialSkill = 5, eSpecialMana = 6, eToken=7, eCollection=8, ePlayerPower = 9, eWish_Summon = 10, eWish_Treasure = 11, 
		eWish_Power = 12, eBelial_Card = 13, eFiendChangeSpeed=14, eSpaceAbility=15, eUnit_SkillCopy=16, eFixSpecialSkill = 17, 
		eFixSpecialMana = 18, eRelianceArcana=19, eRelianceToken = 20, eChangeEquip=21, eRitual=22, eAlteration=23 };
	///////////////////////카드 특수타입////////////////
	
	///////////////////////미션 조건타입////////////////////
	public enum MConditionType { 
		eNone = 0, eControl, eSurvive, eMovePosition, eMissionArea, eGetNext, 
		ePlayer, ePlayerKill, ePlayerNoUnit, eControlHunt,
		eUnit, eUnitKill, eUnitKillMore, eUnitKillOnced, eBelial, eTrap, eObstacle, eCage, eCageKill, 
		eItemBox, eItemBoxKill, eItemUnitDrop, 
		eSkill, eTurn, eTurnOver, eDamage, eDamageOver, eDamageRemainHp, 
		eHp, eHpOver, eHpRemainSp, eHpRemainHpPercent, eHpRemainCpPercent, eHpRemainHp,
		eCp, eCpOver, eSp, eSpOver,  
		eCardState, eCardUse, eUnitCharge, eUnitArte, eUnitAnima, 
		eKnockBack, eUnitStrongKnockBack, eUnitForceMove, eBelialFail, eLeftHpRatioAttack };
		
		//eControlHunt == 일정 시간내에 모든 적을 잡아라.
		
	public enum ActionTime { eUmmediate, eStart, eMiddle, eEnd}	
	public enum ArrangeType { eReal, eRound}
	public enum DrawType { eNone, eInit, eMove, eAction, eCreateCard, ePowerChange, eGradeCard }
	public enum	MemorizationProperty { eNone, eShortBackup, ePeriod, eDefinite }
	public enum ArrangeValueType { eNone = 0, eValue = 1, eReverse = 2, eRotation = 3, eHalf = 4, eHalfRotation = 5}
	public enum PlayType { eNone, ePlayCard, eReliancePlay, eChangeEquip, ePlaySkill }
	
	///////////////////장신구 계열//////////////////////
	public enum EquipCategory { eEquipTuning, eEquipEvolution, eEquipSpecialEvolution, eRelic }
	///////////////////장신구 계열//////////////////////

	///////////////////오퍼레이션 명령어 Base//////////////////////
	public enum OperationTypeBase {
		eAN_BasePower			=	701,
		eAN_AddPower			=	702,
		eAN_MovePower			=	703,
		eSN_SpellBoost			=	704,
		eUN_UnitStatus			=	705,
		eUN_UnitStatus_HP		=	706,
		eSN_HanaSpell			=	707,
		eSN_IfSpell				=	708,
		eAN_AddPowerByKillCount	=	709,
		eNAN
	}
	///////////////////오퍼레이션 명령어 Base//////////////////////
	
	///////////////////오퍼레이션 명령어 Type//////////////////////
	public enum OperationType	{
		eSM_Init					= 1,
		eSM_Counting				,
		ePW_NextTurn				,
		ePW_NextTurnMulti			,
		ePW_AfterMoveCount			,
		ePW_AfterMoveCount_Asc		,
		ePW_EnergyCount				,
		ePW_EnergyCount_Asc			,
		ePW_AData					,
		ePW_AData_Asc				,		
		ePW_DiceCount				,
		ePW_DiceCount_Asc			,
		ePW_CheckedTrap				,
		ePW_ControlSquareCount		,
		ePW_ArteUsedCount			,
		ePW_ArteUsedCount_Asc		,
		ePW_AData_Be				= 21,
		ePW_ArteUsedCountEnemy		= 22,
		ePW_ArteUsedCountEnemy_Asc	= 23,
		ePW_AData_Be2				= 24,
		ePW_AData_Be2_Asc			,
		ePW_MurderousSkillUsed		= 26,
		ePW_MurderousSkillUsed_Asc	,
		ePW_HolyArteUsed			,
		ePW_HolyArteUsed_Asc		,
		ePW_UseCardCountAsc			= 32,
   		ePW_UseCardCountDesc		,
   		ePW_UseCardCountDescReducedCost,
   		ePW_UseCardCount			,
		ePW_CatchCountEnemy			= 38,
		ePW_CatchCountEnemy_Asc		,
		ePW_AttackMe				= 45,
		ePW_AttackMe_Asc			= 46,
		ePW_CatchCountAsc			= 52,
		ePW_CatchCountDesc			,
		ePW_MoveUp					= 57,
		ePW_MoveUp_Asc				= 58,
		ePW_AttackCountAdd			= 62,
		ePW_AttackCountAnima		,
		ePW_AttackCountAnimaAsc		,
		ePW_DamageAdd				= 67,
		ePW_WhistleSkillUsed		= 68,
		ePW_WhistleSkillUsed_Asc	,
		ePW_SpellHarvestCount		,
		ePW_SpellHarvestCount_Asc	,
		ePW_CatchCountPlussASC		= 120,
		ePW_CatchCountPlussDESC		= 121,
		ePW_ArteUsedCountByMurderous = 130,
		ePW_ArteUsedCountByMurderous_Asc = 131,
		eSM_PushAndCounting			= 132,
		ePW_MaxHPCount				= 133,
		ePW_MaxHPCount_Asc			,
		eKM_MyContinuityKill		= 135,
		eKM_MyContinuityKill_Asc	,
		ePW_UseDamageArteCount		,
		ePW_UseDamageArteCount_Asc	,
		ePW_JumpCount				,
		ePW_JumpCount_Asc			,
		ePW_UseHolyCardCountAsc		,
		ePW_UseHolyCardCountDesc	,
		ePW_UseAnimaCardCount		= 143,
		ePW_UseAnimaCardCount_Asc	= 144,
		ePW_TrapUsedCountByMe		,
		ePW_TrapUsedCountByMe_Asc	,
		ePW_PlayCountBelial			,
		ePW_PlayCountBelial_Asc		,
		ePW_CatchCountPlayer		,
		ePW_CatchCountPlayer_Asc	,
		ePW_Tile_MyKill				,
		ePW_Tile_MyKill_Asc			,
		ePW_RemainMpPoint			= 151,
		ePW_RemainMpPoint_Asc		,
		ePW_RemainHpRatio			,
		ePW_RemainHpRatio_Asc	
	}
	///////////////////오퍼레이션 명령어 Type//////////////////////
}
