/*
 * Models one hero or monster in a battle: it holds stats, a stack count for every BuffKey, skill
 * and cooldown lists, and a small state machine (start, moving, find path, battle, dead) that
 * Update drives each frame. SetUnit must run first: it resets per-battle state, builds the skill
 * list, turns owned skills and global settings in GC into many damage and defence coefficients,
 * then calls GetStat and RefreshStat. A hit passes through the attacker's CalcGiveDamage, the
 * target's CalcTakeDamage and then the target's SetDamage, which spends shields, absorb, armor and
 * other blocking stacks and handles revival or death. Buff changes only raise flags, and
 * LateUpdate later recomputes stats, redraws the HP bar and shows damage text once per frame. The
 * battle page, pageDefence.obj, receives actions, heals, skill triggers and deaths, and holds the
 * shared lists of all units.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using CC;

/// <summary>
/// Most fields below are assigned again in SetUnit from the unit's skills, relics, difficulty
/// values and GC settings. Coefficients named like multipliers start at 1 (no effect), and
/// per-stack or chance values start at 0 (off).
/// </summary>
public class Unit : MonoBehaviour
{
    /// <summary>
    /// States handled by Update and OnStateChanged. eStart places the unit at an area centre and
    /// switches to eMoving at once. eFindPath picks the next area and also switches to eMoving.
    /// eIdle counts as active, but Update has no branch for it.
    /// </summary>
    public enum State
    {
        eNone,
        eStart,
        eMoving,
        eFindPath,

        eIdle,
        eBattle,
        eDead,
    }

    /// <summary>
    /// Sub-state while moving. ePause makes Update skip UpdateMoving while a room handles the unit.
    /// eEnterRoom makes the next waypoint arrival in MoveEnd hand the hero to the room.
    /// </summary>
    public enum MovingState
    {
        eNone = -1,
        ePause,
        eEnterRoom,
    }

    protected bool bBoss;
    protected bool bGiant;

    /// <summary>
    /// Action-speed multiplier set by RefreshStat. It gives fAttackSpeed and sets the pace of the
    /// attack lunge animation.
    /// </summary>
    protected double fAspBonus = 1.0;
    /// <summary>
    /// Seconds between actions, recomputed by RefreshAttackCycle as 200 / (100 + fAttackSpeed). The
    /// starting 2.0 equals that formula with zero attack speed.
    /// </summary>
    protected double fAttackCycle = 2.0;

    protected float fBaseMoveSpeed = 1.0f;
    protected float fMoveSpeed = 1.0f;
    /// <summary>
    /// Chance rolled for each ready active skill on every action in UpdateBattle. SetUnit resets it
    /// to 0.1 and then adds a hero or monster bonus from GC.
    /// </summary>
    protected float fActiveSkillChance = 0.1f;
    public float fTrapDamageReceive = 1.0f;

    /// <summary>
    /// Multiplier for area damage this unit takes, set to 1 minus the Feint skill value.
    /// </summary>
    protected float fTakeAreaDmgReduce = 1f;
    protected float fRageBonus = 1f;
    protected float fUndeadBonusDmg = 1f;
    protected float fFirstMetBonusDmg = 1f;
    protected float fHealBonus = 1f;

    /// <summary>
    /// Final multiplier on all damage this unit takes, applied near the end of CalcTakeDamage.
    /// fGiveDmg scales what a monster deals to heroes.
    /// </summary>
    protected double fTakeDmg = 1;
    protected double fGiveDmg = 1;
    /// <summary>
    /// While Absorb is active, the share of max HP that one hit can still deal. Heroes use 0.1;
    /// monsters use GC.fAbsorbHPLimit.
    /// </summary>
    protected float fAbsorbHPLimit = 0.1f;
    protected float fTargetDazeBonusDmg = 1f;
    protected float fTargetFearBonusDmg = 1f;
    protected float fTargetBlindBonusDmg = 1f;
    protected float fTargetSlowBonusDmg = 1f;
    protected float fTargetCharmBonusDmg = 1f;
    protected float fTargetUndeadBonusDmg = 1f;
    protected float fTargetBetrayBonusDmg = 1f;
    protected float fTargetConfuseBonusDmg = 1f;
    protected float fTargetCorruptBonusDmg = 1f;
    /// <summary>
    /// Extra damage per Corrupt stack on the target: 0.02 with FallenPaladin, otherwise 0.01. For
    /// example, 10 stacks at 0.01 multiply damage by 1.1.
    /// </summary>
    protected float fTargetCorruptBonusDmgPerStack = 0.1f;
    /// <summary>
    /// Each value is 1 minus a skill value. An attacker multiplies its damage against this unit by
    /// the matching value when the attacker itself has that status (Fear, Slow, Burn, and so on).
    /// </summary>
    protected float fDmgRdcFromFear = 1f;
    protected float fDmgRdcFromSlow = 1f;
    protected float fDmgRdcFromBurn = 1f;
    protected float fDmgRdcFromUndead = 1f;
    protected float fDmgRdcFromSlowOrDaze = 1f;
    protected float fDmgRdcFromCorrupt = 1f;
    /// <summary>
    /// Kept as a double because SetUnit also multiplies it by GC.fHeroReduceDmgFromMW.
    /// </summary>
    protected double fDmgRdcFromMawang = 1;

    /// <summary>
    /// sID indexes unit table data in BData. uID is the player monster record id, and -1 means the
    /// unit has no record.
    /// </summary>
    protected short sID;
    protected long uID;

    protected byte byGrade;
    /// <summary>
    /// Raw HP storage. Write through fCurrentHP so the value is clamped and the HP bar is marked
    /// for redraw.
    /// </summary>
    protected double fUnitHP;
    protected double fUnitMaxHP;
    /// <summary>
    /// HP fraction cached by LateUpdate for the bar, clamped to 0..1.
    /// </summary>
    protected float fCurrentHpRate;

    protected double fBaseAtk;
    protected double fCalcAtk;

    protected double fBaseDef;
    protected double fCalcDef;

    public MovingState eMoving = MovingState.eNone;

    protected double fAttackSpeed;
    /// <summary>
    /// Counts up by frame time in UpdateBattle. One action fires per full fAttackCycle it holds.
    /// </summary>
    protected double fAttackTimer;

    /// <summary>
    /// Share of raw incoming damage that CalcTakeDamage adds back after defence is subtracted.
    /// </summary>
    protected float fDmgPen;

    protected int nUnitLevel;
    /// <summary>
    /// Random battle length limit (15 to 30 s) rolled on entering eBattle. Once fBattleTime reaches
    /// it, the unit leaves the battle.
    /// </summary>
    protected float fBattleTimer;

    public BoxCollider boxCollider;
    /// <summary>
    /// Battle seconds counted in UpdateBattle, but only for heroes. fBossBattleTime counts the same
    /// way inside the eDarkRoad room.
    /// </summary>
    public float fBattleTime;
    public float fBossBattleTime;

    protected bool bHeroFlag;
    protected bool bMWFlag;
    protected bool bMonsterFlag;
    protected bool bSelectHero;
    protected bool bNoMiss;
    protected bool bTrueDmg;
    protected bool bImmortal;

    public float fMirrorRegist;

    protected float fArmorToDmg;

    protected float fCurrentLifeToDmg;

    protected float fDebuffBonusDmg;

    protected float fFirstMetBonusDmgHasteStack;

    protected float fReboundBonusDmgPerStack;

    public float fRescueChance;

    public float fAttackStiffChance;
    /// <summary>
    /// Holds a rounded integer skill value even though it is declared float.
    /// </summary>
    public float nAttackStiffAmount;

    public float fCurrentLifeToPoison;

    public float fBurnToDmgArea;
    public float fPoisonToDmgArea;

    public int nTrapevadeToAllOnTrapKilled;

    public int nEvadeToAllOnKilled;

    public float fHealByLostHPRateOnHeroEnter;

    protected float fSamuraiCritChance;
    protected float fSamuraiLifeDmgRate;

    public float fExecuteChance;

    protected float fFallenSamuraiCritChance;
    protected float fFallenSamuraiBonusDmg;
    protected float fFallenSamuraiUndeadDmgPerStack;

    protected float fAbsorbGenerateArmor;

    protected float fTakeDmgToRegen;

    public float fDefToArmorOnDamaged;
    public float fDefToRegenOnDamaged;

    protected int nFearToUndead;

    public float fTakeDmgToShockRoomEnemies;

    public int nHateOnKill;

    public int nImmuneOnDamaged;

    protected float fTargetImmuneBonusDmgPerStack;
    protected float fTargetSlowBonusDmgPerStack;
    protected float fTargetVulnerableDmgPerStack;
    protected float fTargetCurseBonusDmgPerStack;
    protected float fTargetOverweightDmgPerStack;

    protected float fTargetCurrentLifeToDmg;
    protected float fTargetCurrentLifeToDmgFirstMet;

    public int nTargetCorruptOnDealDaze;
    public int nTargetCurseOnDeal;

    public int nTargetRdcImmuneOnDeal;
    public int nTargetRdcBlindOnDeal;
    public int nTargetRdcUndeadOnDeal;

    public int nTargetCorruptFromBlockAndFocus;

    public float fTargetConfuseChanceOnDeal;
    public float fTargetCharmChanceOnDeal;

    public int nImmuneToCurseFear;

    /// <summary>
    /// Flags that double outgoing damage under a condition checked in CalcGiveDamage.
    /// </summary>
    protected bool bDoubleDmgConfuseOrStun;
    protected bool bDoubleDmgConfuse;
    protected bool bDoubleDmgHalfLife;
    protected bool bDoubleDmgHateStack;

    protected bool bRegenToDoubleArmor;
    protected bool bRageAddVamp;
    protected bool bAspFixToOne;

    public bool bConsumeUndeadOnDeal;
    public bool bConsumeUndead;

    public bool bRemoveArmorOnDeal;

    public int nShieldOnHeal;
    public int nBlockOnHeal;

    public float fSelfFearBonusDmg;

    public int nRemoveFearOnAttack;

    public float fSelfCurseBonusDmg;

    public int nRemoveCurseOnAttack;

    protected float fDmgIncPerBlind;

    protected float fBuffReduceMore;
    protected float fDebuffReduceMore;

    protected int nBuffReduceMore;
    protected int nDebuffReduceMore;

    public int nGainHateImortalRageOnUndead;

    public int nStunToAttacker;

    public int nStiffToAttacker;
    public int nEntagleToAttacker;

    public int nTargetPlusOnAttack;

    public int nAttackRepeatBonus;
    public int nAttackTargetBonus;

    public int nStiffToVisitor;

    public float fBurnVatkToAttacker;

    public float fBonusDmgGunner;
    public float fBonusDmgFallenGunner;

    public int nGainHasteOnDealBurn;

    public bool bEqDarkSeeker;
    public bool bEqDeathGrip;

    public bool bFallenEliteGuard;
    public bool bFallenEliteVillager;
    public bool bFallenElitePaladin;
    public bool bFallenBlackknight;
    public bool bFallenEskimo;
    public bool bFallenDancer;
    public bool bAlchemist;
    public bool bEliteAlchemist;
    public bool bEliteHeavyGunner;
    public bool bFallenHeavyGunner;
    public bool bFallenEliteHeavyGunner;

    public bool bDoubleShockOnVulnerable;

    public bool bAttackHitAllEnemiesInRoom;

    public bool bObeyOnAttackBetray;
    public bool bNoAllyAttack;

    public bool bIceDragonTamer;

    public bool bPoisonToDamage;

    public float fReflectDamageToShockToDungeonEnemies;

    public bool bShockToDamageToAllEnemiesInRoom;

    protected int nGainImmuneInsteadCurse;

    public float fBSPCChangeToArmorChance;
    public float fBSPCChangeToRageRate;

    protected float fBonusBuffRage;
    protected float fBonusBuffRegen;
    protected float fBonusBuffArmor;
    protected float fBonusBuffBurn;
    protected float fBonusBuffPoison;
    protected float fBonusBuffCorpse;
    protected float fBonusBuffShock;

    public Unit lastDealTarget;

    public Unit.State eState;

    public Transform trChildSprite;
    public Transform HpBarGreen;
    public Transform HpBarRed;

    public Area nowArea;
    public bool bTrapIn;
    public SpriteRenderer srChildSprite;
    public bool bDungeonDeadSkill;

    /// <summary>
    /// Index into listMovePoint of the waypoint the unit is heading to.
    /// </summary>
    public int nMovePointIdx;

    public Animator animator;

    public float fWorkTime;
    public float fWorkProgress;

    /// <summary>
    /// Death animation progress from 0 to 1, advanced by UpdateDead for heroes.
    /// </summary>
    float fDieActionTime;

    protected int nUnitActionCount;

    /// <summary>
    /// Per-frame accumulators. SetDamage adds to them, and LateUpdate shows one combined battle
    /// text and then zeroes them.
    /// </summary>
    protected int nDamagedCount;
    protected double nBlockedDamage;

    protected double nTotalBlockDmg;

    protected double fDamageTaken;

    /// <summary>
    /// Set when a hit or buff was blocked. LateUpdate shows the immune text and clears the flag.
    /// </summary>
    protected bool bImmuneDamage;
    protected bool bImmuneBuff;

    /// <summary>
    /// Start position and current offset of a dead hero's toss arc.
    /// </summary>
    Vector3 vDieDefPos;
    Vector3 vDieDiffPos;

    /// <summary>
    /// Base stats from GetStat. RefreshStat rebuilds the live stats from this each time buffs
    /// change.
    /// </summary>
    BattleStat stat;
    /// <summary>
    /// Anchor position used by the attack lunge and reset at the start of movement and when a
    /// battle starts.
    /// </summary>
    public Vector3 vMyObjDefalutPos;

    public float fHitDmgToRage;
    public float fAtkToRageOnDamaged;
    public float fAtkToVampOnDamaged;
    public float fBonusDmgPerFocus;
    public float fGainRageOnUndead;

    public bool bFightSkip;
    public bool bUpgrade;
    public int nUpgrade;
    public bool bHPChanged;

    /// <summary>
    /// Arc size for the death toss. OnStateChanged rolls new values on each hero death.
    /// </summary>
    float fDieMoveY = 45f;
    float fDieMoveX = 45f;

    // Pos
    Vector3 vRealPos;
    /// <summary>
    /// Ends of the segment being walked. UpdateMoving interpolates between them with fMoveTimer.
    /// </summary>
    Vector3 vStartWayPos;
    Vector3 vNextWayPos;

    public List<Vector3> listMovePoint = new List<Vector3>();


    // Skill
    // 아레아 공격
    public List<SkillKey> listActiveAttack = new List<SkillKey>();
    // 적 히트시
    public List<SkillKey> listActiveDeal = new List<SkillKey>();
    // 죽을때
    public List<SkillKey> listActiveDead = new List<SkillKey>();
    /// <summary>
    /// Skills charged by OnActiveSkillDungeonDead. bDungeonDeadSkill caches whether this list is
    /// non-empty.
    /// </summary>
    public List<SkillKey> listDungeonDead = new List<SkillKey>();

    // Buff
    public List<BuffKey> listUnitBuff = new List<BuffKey>(); // Buff
    /// <summary>
    /// Stack count for each BuffKey, indexed by (int)BuffKey, so every key value must be below 65.
    /// Zero means the buff is absent. eAttack, eDefence and eHP act as stat modifiers and may go
    /// negative; eShock and ePoison are not clamped in AddBuff.
    /// </summary>
    protected double[] arrUnitBuff = new double[65];

    // Skill
    public Dictionary<SkillKey, int> dictSkillCharge = new Dictionary<SkillKey, int>();
    /// <summary>
    /// Buff keys this unit refuses when they are added with a positive value. AddImmune does not
    /// check for duplicates.
    /// </summary>
    public List<BuffKey> listImmune = new List<BuffKey>();
    /// <summary>
    /// Maps a buff to the buff granted in its place. SetUnit copies the page's hero or monster
    /// table into it, so later AddReplaceBuff calls change only this unit.
    /// </summary>
    public Dictionary<BuffKey, BuffKey> dictReplaceBuff = new Dictionary<BuffKey, BuffKey>();

    /// <summary>
    /// Remaining cooldown of each skill, counted in actions. listSkillCooldown holds the same keys
    /// so OnUnitEndAction can index them while it changes dictionary values.
    /// </summary>
    public Dictionary<SkillKey, int> dictSkillCooldown = new Dictionary<SkillKey, int>();
    public List<SkillKey> listSkillCooldown = new List<SkillKey>();

    [HideInInspector]
    public int nDefalutSortOrder = 10000;
    /// <summary>
    /// Scale for diminish buildup: 1 normally, 2 for bosses, 3 with HigherOne. SetUnit applies
    /// HigherOne after the boss value, so HigherOne wins.
    /// </summary>
    float fDiminsh = 1f;
    /// <summary>
    /// Resistance built up for each buff key by AddDiminish and read by GetDiminish.
    /// </summary>
    protected double[] arrBuffDiminish = new double[65];

    protected List<SkillKey> listUnitSkill = new List<SkillKey>();
    /// <summary>
    /// Active-type skills from listUnitSkill, without duplicates and in list order. UpdateBattle
    /// tries them in this order.
    /// </summary>
    protected List<SkillKey> listActiveSkill = new List<SkillKey>(); // Skill Total

    /// <summary>
    /// Amount taken off every cooldown per action: 2 with Veteran, otherwise 1.
    /// </summary>
    protected int nCooldownCounter = 1;

    // Equipment
    protected List<PlayerEquipmentData> listUnitEquipment = new List<PlayerEquipmentData>(); // Buff 
    protected List<short> listUnitEquipmentSID = new List<short>();

    // UI
    Vector2 v2HP = new Vector2(1, 1);
    Color clDead = new Color(1, 1, 1, 1);

    /// <summary>
    /// Shared empty dictionary passed to CalcBaseStat. Nothing in this class adds to it.
    /// </summary>
    static Dictionary<LevelUpKey, ObscuredInt> dictNoStat = new Dictionary<LevelUpKey, ObscuredInt>();

    /// <summary>
    /// Targets this unit has already dealt damage to, used by the first-meet damage bonuses.
    /// </summary>
    protected List<Unit> listMetUnit = new List<Unit>();

    /// <summary>
    /// Snapshot taken in OnStartAction. OnUnitEndAction spends a stack only for the statuses that
    /// were present when the action began, so a status gained during an action is not spent by that
    /// same action.
    /// </summary>
    protected bool bHasteUsed;
    protected bool bSlowUsed;
    protected bool bConfuseUsed;
    protected bool bStunUsed;
    protected bool bFocusUsed;
    protected bool bWeakUsed;
    protected bool bFeebleUsed;
    protected bool bFearUsed;
    protected bool bEntangleUsed;
    protected bool bCharmUsed;
    protected bool bTauntUsed;
    protected bool bBlindUsed;
    protected bool bPeaceUsed;

    /// <summary>
    /// bBuffChanged defers RefreshStat to LateUpdate. listBuffReplaceOrigin records the keys
    /// already granted in the current AddBuff replacement chain, so two replacement rules cannot
    /// call each other forever.
    /// </summary>
    bool bBuffChanged;
    bool bBuffReplaced;
    List<BuffKey> listBuffReplaceOrigin = new List<BuffKey>();

    #region Property.

    public double fFixMaxHP { get { return fUnitMaxHP; } }
    public double fFixAtk { get { return fCalcAtk; } }
    public double fFixDef { get { return fCalcDef; } }

    /// <summary>
    /// The setter clamps to 0..max HP. For example, with max 100, setting 130 stores 100 and
    /// setting -5 stores 0.
    /// </summary>
    public double fCurrentHP
    {
        get
        {
            return fUnitHP;
        }
        set
        {
            fUnitHP = GC.Clamp(value, 0, fUnitMaxHP);
            bHPChanged = true;
        }
    }
    /// <summary>
    /// Looked up in BData on every read.
    /// </summary>
    public UnitType eUnitType
    {
        get { return BData.GetUnit(sID).eUnitType; }
    }
    /// <summary>
    /// The setter clamps at 0, so a dead unit has exactly 0 HP.
    /// </summary>
    public bool isDead { get { return fCurrentHP <= 0; } }
    public bool isHero { get { return bHeroFlag; } }
    public bool isMonster { get { return bMonsterFlag; } }
    public bool isMoving { get { return eState == State.eMoving; } }
    public bool isActive { get { return eState == State.eMoving || eState == State.eIdle; } }
    public bool isMW { get { return bMWFlag; } }
    public bool isBattle { get { return eState == State.eBattle; } }
    public bool isBoss { get { return bBoss; } }
    public bool isGiant { get { return bGiant; } }
    public bool isNoMiss { get { return bNoMiss; } }
    public bool isTrueDamage { get { return bTrueDmg; } }

    /// <summary>
    /// Current HP over max HP. RefreshStat uses it to keep the same fraction when max HP changes.
    /// </summary>
    public float fHpRate { get { return (float)(fCurrentHP / fUnitMaxHP); } }
    public long uMonsterID { get { return uID; } }
    public short sUnitID { get { return sID; } }
    public int nLevel { get { return nUnitLevel; } }

    /// <summary>
    /// Scratch lists holding a copy of a dictionary's keys and values so AddBuff(Dictionary) can
    /// loop over them by index.
    /// </summary>
    List<BuffKey> listBuffKeys = new List<BuffKey>();
    List<double> listBuffValues = new List<double>();

    /// <summary>
    /// Reused scratch dictionaries, one for each AddBuff overload that builds a batch from table
    /// data.
    /// </summary>
    Dictionary<BuffKey, double> dictBookAddBuff = new Dictionary<BuffKey, double>();
    Dictionary<BuffKey, double> dictPowerAddBuff = new Dictionary<BuffKey, double>();
    Dictionary<BuffKey, double> dictSkillAddBuff = new Dictionary<BuffKey, double>();
    Dictionary<BuffKey, double> dictRoomAddBuff = new Dictionary<BuffKey, double>();

    #endregion
    /// <summary>
    /// Saves the inspector sorting order, which eNone restores, and the HP bar's Y scale, which
    /// stays fixed while X is scaled.
    /// </summary>
    private void Awake()
    {
        nDefalutSortOrder = srChildSprite.sortingOrder;
        v2HP.y = HpBarGreen.localScale.y;
    }

    protected virtual void Update()
    {
        // Units freeze while the battle page is missing or not the focused main page.
        if (pageDefence.obj == null || !pageDefence.obj.isFocusedMain) { return; }
        switch (eState)
        {
            case State.eBattle:
                // An active Stiff buff stops the attack timer and movement for this frame.
                if (CheckAndUpdateStiff()) { return; }
                UpdateBattle();
                break;
            case State.eMoving:
                if (CheckAndUpdateStiff()) { return; }
                // fStiffTime is a separate short movement stop set by SetStiffTime. UpdateMoving
                // returns early while it is above 0.
                if (fStiffTime > 0) { fStiffTime -= Time.deltaTime; }
                if (eMoving != MovingState.ePause)
                {
                    UpdateMoving();
                }
                break;
            case State.eDead:
                UpdateDead();
                break;
        }
    }
    /// <summary>
    /// Returns true while a Stiff buff exists and freezes the animator meanwhile. One stack is
    /// spent per full second of frame time, so 3 stacks hold about 3 seconds, or less if ReduceBuff
    /// adds debuff extras.
    /// </summary>
    public bool CheckAndUpdateStiff()
    {
        if (!CheckBuff(BuffKey.eStiff))
        {
            // Restores normal animation speed once Stiff is gone, and only writes when the speed
            // is below 1.
            if (animator.speed < 1f)
            {
                animator.speed = 1f;
            }
            return false;
        }
        animator.speed = 0f;

        fStiffTimer += Time.deltaTime;
        if (fStiffTimer >= 1f)
        {
            fStiffTimer -= 1f;
            ReduceBuff(BuffKey.eStiff, 1d);
        }
        return true;
    }
    private void LateUpdate()
    {
        // Also does nothing after game over, so flags raised then stay set.
        if (pageDefence.obj == null || (pageDefence.obj != null && (!pageDefence.obj.isFocusedMain || pageDefence.obj.bGameOver))) { return; }
        if (bBuffChanged)
        {
            // Counts the hero's current debuffs and keeps the highest count seen in the
            // eMaxHeroDebuff log.
            if (isHero && GC.bMaxDebuffCount)
            {
                int nNumber = 0;
                //debuff 세는 식
                for (int i = 0; i < listUnitBuff.Count; i++)
                {
                    if (BData.IsDebuff(listUnitBuff[i]))
                    {
                        nNumber++;
                    }
                }

                if (GC.GetLog(LogKey.eMaxHeroDebuff) < nNumber)
                {
                    GC.SetLog(LogKey.eMaxHeroDebuff, nNumber);
                }
            }
            // Keeps the highest Rage stack any monster has reached in the eMonsterRage value.
            if (!isHero && GC.GetDouble(ValueKey.eMonsterRage) < GetBuffStack(BuffKey.eRage))
            {
                GC.SetDouble(ValueKey.eMonsterRage, GetBuffStack(BuffKey.eRage));
            }
            // One RefreshStat per frame, however many buffs changed during that frame.
            RefreshStat();
            bRefreshMWBuff = isMW;
            bBuffChanged = false;
        }
        if (bRefreshMWBuff)
        {
            if (pageDefence.obj != null)
            {
                pageDefence.obj.RefreshMWBuff();
            }
            bRefreshMWBuff = false;
        }
        // hp바
        if (bHPChanged)
        {
            bHPChanged = false;
            // The bar shows only when the unit is hurt and alive. Its width is 30 times the HP
            // fraction, so 45% HP gives an X scale of 13.5.
            fCurrentHpRate = (float)GC.Clamp(fCurrentHP / fUnitMaxHP, 0, 1);
            bool bActive = fCurrentHpRate < 1 && !isDead;
            HpBarGreen.gameObject.SetActive(bActive);
            HpBarRed.gameObject.SetActive(bActive);
            v2HP.x = 30 * fCurrentHpRate;
            HpBarGreen.localScale = v2HP;
            if (isMW)
            {
                pageDefence.obj.RefreshTopMWHP();
            }
        }

        //데미지
        if (nDamagedCount > 0)
        {
            if (bImmuneDamage)
            {
                pageDefence.obj.ShowUnitStateText(strImmune, transform.position);
            }

            if (fDamageTaken != 0 || nBlockedDamage != 0)
            {
                pageDefence.obj.ShowBattleText(fDamageTaken, nBlockedDamage, nDamagedCount, this);
            }

            bImmuneDamage = false;
            fDamageTaken = 0;
            nBlockedDamage = 0;
            nDamagedCount = 0;
        }

        //buff
        if (bImmuneBuff)
        {
            pageDefence.obj.ShowUnitStateText(strImmune, transform.position);
            bImmuneBuff = false;
        }

        // RefreshStat only raises this flag, so the attack cycle and animator speed are updated
        // here after the stat refresh.
        if (bRefreshAtkCycle)
        {
            RefreshAttackCycle();
        }
    }

    /// <summary>
    /// fStiffTime is the remaining movement stop in seconds. fStiffDimish adds up applied
    /// diminishing stop times. fStiffTimer holds the part-second toward the next Stiff stack
    /// removal.
    /// </summary>
    float fStiffTime;
    float fStiffDimish;
    float fStiffTimer;

    /// <summary>
    /// Keeps the longer of the current and the new stop time; times do not add. With bDimish the
    /// new time is divided by 1 plus the earlier total. For example, 0.5 s is applied in full and
    /// sets the total to 0.5; the next 0.5 s becomes 0.33 s.
    /// </summary>
    public void SetStiffTime(float fTime, bool bDimish = false)
    {
        if (bDimish) { fTime /= (1f + fStiffDimish); }
        if (fStiffTime < fTime)
        {
            fStiffTime = fTime;
            if (bDimish) { fStiffDimish += fTime; }
        }
    }


    /// <summary>
    /// Prepares the unit for a new battle. In order, it resets per-battle state, sets the identity
    /// flags, animator and skill lists, derives skill coefficients and replacement rules, adds
    /// relic and room buffs, computes stats, adds armor and HP state, registers with the page, and
    /// applies goddess effects to every registered unit. _nowArea must not be null, because its
    /// portal position is read.
    /// </summary>
    public virtual void SetUnit(short _sID, int nLevel = 1, byte byGrade = 0, Area _nowArea = null, long _uID = -1L, bool _darkroad = false, bool _boss = false, UnitSkinKey eUnitSkin = UnitSkinKey.eNone)
    {
        bRedPotion = false;

        bImmuneBuff = false;
        bImmuneDamage = false;

        fDamageTaken = 0;
        fRoomRoamingRegist = 0;

        nBlockedDamage = 0;
        nDamagedCount = 0;

        fStiffTime = 0;
        fStiffDimish = 0;
        fStiffTimer = 0;
        fBuffTicker = 0;

        nUnitActionCount = 0;

        fTargetFearBonusDmg = 1f;

        eMoving = MovingState.eNone;
        eState = State.eNone;
        bHPChanged = true;
        fCurrentHpRate = 1;

        fMirrorRegist = 0f;

        nUnitLevel = nLevel;

        sID = _sID;
        uID = _uID;
        // A unit flagged as darkroad is never a boss.
        bBoss = _boss && !_darkroad;

        bMWFlag = _darkroad;
        bUpgrade = false;
        nUpgrade = 0;
        bFightSkip = false;

        bHeroFlag = (BData.GetUnit(sID).isHero);
        bMonsterFlag = (BData.GetUnit(sID).isMonster);
        bSelectHero = false;
        // Non-boss heroes may become a "select" hero: a 10% roll at difficulty 23, always at
        // difficulty 40. GetStat then doubles their HP and gives 1.25x attack, and they use a
        // larger scale and a slower move animation.
        if (bHeroFlag && !bBoss)
        {
            if (GC.CheckDifficult(23) && GC.GetRandom(0f, 1f) < 0.1f)
            {
                bSelectHero = true;
            }
            if (GC.CheckDifficult(40))
            {
                bSelectHero = true;
            }
        }

        this.byGrade = byGrade;
        bTrapIn = false;

        bReturned = false;
        bNoMiss = false;
        // Copies the page's table so this unit's AddReplaceBuff calls do not change the shared
        // one.
        dictReplaceBuff = new Dictionary<BuffKey, BuffKey>(isHero ? pageDefence.obj.dictReplaceHeroBuff : pageDefence.obj.dictReplaceMonsterBuff);
        fDiminsh = 1f;

        fActiveSkillChance = 0.1f;
        if (!isHero) { fActiveSkillChance += GC.fActiveSkillChanceBonus; }
        else { fActiveSkillChance += GC.fActiveSkillChanceBonusHero; }
        // Clears all diminish buildup left from the unit's previous use.
        for (int i = 0; i < arrBuffDiminish.Length; i++) { arrBuffDiminish[i] = 0; }
        animator.speed = 1f;

        if (bBoss)
        {
            fDiminsh = 2f;
            UIMgr.PlaySoundOneShot("heroBoss", 0.15f);
        }

        // bBIG changes only the move animation speed and the scale. bGiant also raises monster
        // attack in RefreshStat.
        bool bBIG = bBoss || GC.bAllBig || (isHero && GC.bHeroBig);
        bGiant = GC.bAllBig || (isHero && GC.bHeroBig);

        UnitData ud = BData.GetUnit(sID);
        isGoddessHero = ud.eUnitType == UnitType.eHeroGoddess;

        // A skin controller is used only for the isMW unit with a matching skin. Other monsters
        // may use a skin chosen through GC.GetUnitSkin, and heroes use their table controller.
        if (!isMW || eUnitSkin == UnitSkinKey.eNone || !GC.IsSkinMatch(eUnitSkin, sID))
        {
            if (isMonster)
            {
                UnitData ud_skin = GC.GetUnitSkin(ud.sID);
                animator.runtimeAnimatorController = ud_skin != null
                    ? ResourceMgr.GetUnitController(ud_skin.strController)
                    : ResourceMgr.GetUnitController(ud.strController);
            }
            else
            {
                animator.runtimeAnimatorController = ResourceMgr.GetUnitController(ud.strController);
            }
        }
        else
        {
            animator.runtimeAnimatorController = ResourceMgr.GetUnitController(BData.GetUnitSkinData(eUnitSkin).strController);
            isBeyondAniPlay = BData.GetUnitSkinData(eUnitSkin).isAppearance;
        }

        srChildSprite.color = Color.white;

        // Move animation speed: 0.8 for big units, 1.0 for select heroes, otherwise 1.2.
        float fMoveDegree = bBIG ? 0.8f : (bSelectHero ? 1.0f : 1.2f);

        animator.SetFloat("MoveSpeed", fMoveDegree);

        // Skill
        PlayerMonsterData pmd = isMW ? GC.current.dataMW : GC.GetPlayerMonster(_uID);

        listUnitSkill.Clear();
        listActiveSkill.Clear();
        listUnitEquipment.Clear();
        listUnitEquipmentSID.Clear();
        if (pmd != null)
        {
            bUpgrade = pmd.bUpgrade;
            nUpgrade = pmd.nUpgrade;
            for (int i = 0; i < pmd.listSkill.Count; i++)
            {
                // Skips skills already added, so listUnitSkill holds no duplicates.
                if (listUnitSkill.Contains(pmd.listSkill[i]))
                {
                    continue;
                }
                listUnitSkill.Add(pmd.listSkill[i]);
            }

            // In this goddess mode, the table's start skills are removed from saved units.
            if (GC.CheckGoddess(GoddessType.eGoddessNoSkill))
            {
                for (int i = 0; i < ud.listStartSkill.Count; i++)
                {
                    listUnitSkill.Remove(ud.listStartSkill[i]);
                }
            }

            //장비 스킬 넣기
            if (pmd.listNewEquipment.Count > 0)
            {
                // The equipment lists were cleared above, so only this unit's equipment is added.
                listUnitEquipment.AddRange(pmd.listNewEquipment);

                // Equipment skills are appended without duplicates, and each equipment sID is
                // recorded once for CheckEquipment.
                for (int i = 0; i < listUnitEquipment.Count; i++)
                {
                    for (int j = 0; j < listUnitEquipment[i].listSkill.Count; j++)
                    {
                        if (listUnitSkill.Contains(listUnitEquipment[i].listSkill[j]))
                        {
                            continue;
                        }
                        listUnitSkill.Add(listUnitEquipment[i].listSkill[j]);
                    }

                    if (!listUnitEquipmentSID.Contains(listUnitEquipment[i].sID))
                    {
                        listUnitEquipmentSID.Add(listUnitEquipment[i].sID);
                    }
                }
            }
        }
        else
        {
            listUnitSkill.AddRange(ud.listStartSkill);

            if (isHero)
            {
                // Extra hero skills: one when difficulty 5 has value 1, plus difficulty 22's
                // value. This first loop stops once the hero has 5 skills; for example, 3 start
                // skills and num 3 add only 2. The bonus-learn loop below has no such cap.
                int num = GC.GetDifficultValue(5) == 1 ? 1 : 0;
                if (GC.CheckDifficult(22))
                {
                    num += (int)GC.GetDifficultValue(22);
                }
                if (num > 0 || GC.nHeroBonusLearnSkillCount > 0)
                {
                    // Drawn skills are removed from the learnable list, so no skill is drawn
                    // twice.
                    List<SkillKey> learnableSkill = BData.GetLearnableHeroSkill(listUnitSkill);
                    SkillKey newSkill = SkillKey.eNone;
                    for (int i = 0; i < num; i++)
                    {
                        if (learnableSkill.Count <= 0)
                        {
                            break;
                        }

                        newSkill = learnableSkill[GC.GetRandom(0, learnableSkill.Count)];
                        listUnitSkill.Add(newSkill);
                        learnableSkill.Remove(newSkill);
                        if (listUnitSkill.Count >= 5)
                        {
                            break;
                        }
                    }

                    for (int i = 0; i < GC.nHeroBonusLearnSkillCount; i++)
                    {
                        if (learnableSkill.Count <= 0)
                        {
                            break;
                        }

                        newSkill = learnableSkill[GC.GetRandom(0, learnableSkill.Count)];
                        listUnitSkill.Add(newSkill);
                        learnableSkill.Remove(newSkill);

                    }
                }
            }
        }

        for (int i = 0; i < listUnitSkill.Count; i++)
        {
            if (BData.GetSkill(listUnitSkill[i]).eType != SkillType.eActive)
            {
                continue;
            }

            if (listActiveSkill.Contains(listUnitSkill[i]))
            {
                continue;
            }
            listActiveSkill.Add(listUnitSkill[i]);
        }

        listBuffReplaceOrigin.Clear();
        // Placeholder HP of 1 out of 1 makes fHpRate equal 1, so the first RefreshStat gives the
        // unit full HP at its real max.
        fUnitMaxHP = 1;
        fUnitHP = 1;
        vRealPos = Vector3.zero;
        nowArea = _nowArea;
        vStartWayPos = nowArea.vPortal;
        listMovePoint.Clear();
        // Heroes start walking from the area's portal at once. Monsters keep their position and
        // start with no movement state.
        if (isHero)
        {
            eMoving = MovingState.eNone;
            transform.position = vMyObjDefalutPos = vStartWayPos;
            vNextWayPos = Vector2.zero;
            listMovePoint = nowArea.GetMovePoint(vStartWayPos, fRoomRoamingRegist);
            SetState(State.eMoving);
            srChildSprite.flipX = false;
        }

        for (int i = 0; i < arrUnitBuff.Length; i++)
        {
            arrUnitBuff[i] = 0;
        }

        listMetUnit.Clear();
        listImmune.Clear();
        listUnitBuff.Clear();
        dictSkillCharge.Clear();

        listSkillCooldown.Clear();
        dictSkillCooldown.Clear();

        listActiveAttack.Clear();
        listActiveDeal.Clear();
        listActiveDead.Clear();
        listDungeonDead.Clear();

        int[] arrRoomCounter = GC.GetRoomCount();

        SkillData sd;
        double absorbFromBuff = 0;
        // Sorts each skill into its trigger list and adds its start buffs. Attack, Defence and HP
        // start buffs are skipped here because the base stats include them. Other start buffs add
        // the ceiling of their attack factor times the current fFixAtk.
        for (int i = 0; i < listSkill.Count; i++)
        {
            sd = BData.GetSkill(listSkill[i]);
            if (sd.eID == SkillKey.eEskimo)
            {
                listImmune.Add(BuffKey.eSlow);
            }

            switch (sd.eType)
            {
                case SkillType.eImmune:
                    listImmune.AddRange(sd.listImmuneBuff);
                    break;
                case SkillType.eAttack:
                    listActiveAttack.Add(sd.eID);
                    break;
                case SkillType.eDead:
                    listActiveDead.Add(sd.eID);
                    break;
                case SkillType.eDungeonDead:
                    listDungeonDead.Add(sd.eID);
                    break;
                case SkillType.eDeal:
                case SkillType.eDmgNDeal:
                    listActiveDeal.Add(sd.eID);
                    break;
            }

            for (int j = 0; j < sd.arrStartBuffKey.Length; j++)
            {
                if (sd.arrStartBuffKey[j].Equals(BuffKey.eAttack))
                {
                    continue;
                }
                if (sd.arrStartBuffKey[j].Equals(BuffKey.eDefence))
                {
                    continue;
                }
                if (sd.arrStartBuffKey[j].Equals(BuffKey.eHP))
                {
                    continue;
                }
                absorbFromBuff = System.Math.Ceiling((sd.arrStartBuffAtkFac[j] * fFixAtk));
                AddBuff(sd.arrStartBuffKey[j], sd.arrStartBuffValue[j] + absorbFromBuff);
            }
        }

        // Lets OnActiveSkillDungeonDead return at once for units with no such skills.
        bDungeonDeadSkill = listDungeonDead.Count > 0;

        // Base damage penetration from GC for heroes or monsters, plus the DragonSlayer and
        // MagicWeapon skill values.
        fDmgPen = isHero ? GC.fHeroIncPen : isMonster ? GC.fMonsterIncPen : 0;
        fDmgPen += GetSkillValue01(SkillKey.eDragonSlayer) + GetSkillValue01(SkillKey.eMagicWeapon);
        fTakeAreaDmgReduce = 1f - GetSkillValue01(SkillKey.eFeint);
        // Each of three skills adds 1 to the rage bonus. For example, two of them give 3; a hero
        // facing GC.fEnemyRageEfficiency 0.2 then has 2.4.
        fRageBonus = 1f;
        if (CheckSkill(SkillKey.eMinotaur))
        {
            fRageBonus += 1f;
        }
        if (CheckSkill(SkillKey.eMinotaurKing))
        {
            fRageBonus += 1f;
        }
        if (CheckSkill(SkillKey.eFallenEliteBerserker))
        {
            fRageBonus += 1f;
        }
        if (isHero && GC.fEnemyRageEfficiency > 0)
        {
            fRageBonus *= (1f - GC.fEnemyRageEfficiency);
        }
        if (!isHero && GC.fRageEfficiency > 0)
        {
            fRageBonus *= (1f + GC.fRageEfficiency);
        }

        if (CheckSkill(SkillKey.eHigherOne))
        {
            fDiminsh = 3f;
        }
        // Product of two skill reductions; values 0.2 and 0.3 give 0.8 × 0.7 = 0.56 of trap
        // damage.
        fTrapDamageReceive = (1f - GetSkillValue01(SkillKey.eNarrowEscape)) * (1f - GetSkillValue01(SkillKey.eIntuition));
        fArmorToDmg = GetSkillValue02(SkillKey.eFallenEliteKnight) + GetSkillValue01(SkillKey.eGemMage);
        fCurrentLifeToDmg = GetSkillValue01(SkillKey.eEqLightGrip) + GetSkillValue01(SkillKey.eFallenLancer);
        // Stored as 1 plus the bonus. CalcGiveDamage applies values like this only when they
        // exceed 1.
        fTargetDazeBonusDmg = 1 + GetSkillValue01(SkillKey.eFallenGuard);
        fDebuffBonusDmg = GetSkillValue01(SkillKey.eDeathknightGirl);
        if (CheckSkill(SkillKey.eShadowmare))
        {
            fTargetFearBonusDmg *= 1 + GetSkillValue01(SkillKey.eShadowmare);
        }
        if (CheckSkill(SkillKey.eFallenNecromancer))
        {
            fTargetFearBonusDmg *= 1 + GetSkillValue01(SkillKey.eFallenNecromancer);
        }
        fUndeadBonusDmg = GetSkillValue01(SkillKey.eFallenEliteNecromancer);
        fTargetImmuneBonusDmgPerStack = GetSkillValue01(SkillKey.eEqRuneAxe);
        fTargetSlowBonusDmgPerStack = GetSkillValue01(SkillKey.eFallenVillager);
        fTargetVulnerableDmgPerStack = GetSkillValue01(SkillKey.eFallenRoyalKnight);
        fTargetCurseBonusDmgPerStack = GetSkillValue01(SkillKey.eFallenMiko);
        fTargetOverweightDmgPerStack = GetSkillValue01(SkillKey.eBlackIce);
        fTargetBlindBonusDmg = GetSkillValue01(SkillKey.eEqBowofLight);


        fTargetCorruptBonusDmgPerStack = CheckSkill(SkillKey.eFallenPaladin) ? 0.02f : 0.01f;
        fTargetCurrentLifeToDmg = GetSkillValue01(SkillKey.eLancer);
        fTargetCurrentLifeToDmgFirstMet = GetSkillValue01(SkillKey.eAssasin);
        // Assigned the raw skill value without adding 1. CalcGiveDamage applies it only when it
        // exceeds 1.
        fFirstMetBonusDmg = GetSkillValue01(SkillKey.eFallenKingSlayer);
        fFirstMetBonusDmgHasteStack = GetSkillValue01(SkillKey.eInitiative);
        fReboundBonusDmgPerStack = !isHero && GC.CheckMWRebirth(MWRebirthKey.eFloriaBetterAbsorb) ? GC.GetMWRebirthValue(MWRebirthKey.eFloriaBetterAbsorb) : 0;
        fRescueChance = GetSkillValue01(SkillKey.eRescue);
        // Chance and stack count of Stiff, summed from the two Asura skills.
        fAttackStiffChance = GetSkillValue01(SkillKey.eAsura) + GetSkillValue01(SkillKey.eFallenAsura);
        nAttackStiffAmount = GetSkillValue02ToInt(SkillKey.eAsura) + GetSkillValue02ToInt(SkillKey.eFallenAsura);

        nTargetCorruptOnDealDaze = GetSkillValue02ToInt(SkillKey.eFallenGuard);
        nTargetCurseOnDeal = GetSkillValue01ToInt(SkillKey.eBlackknight);

        nTargetRdcUndeadOnDeal = GetSkillValue02ToInt(SkillKey.eEqUndeadSword)+GetSkillValue02ToInt(SkillKey.eSilverWeapon);
        nTargetRdcImmuneOnDeal = GetSkillValue02ToInt(SkillKey.eEqRuneAxe);
        nTargetRdcBlindOnDeal = GetSkillValue02ToInt(SkillKey.eEqBowofLight);


        nTargetCorruptFromBlockAndFocus = GetSkillValue01ToInt(SkillKey.eFallenEliteThief);

        fTargetConfuseChanceOnDeal = GetSkillValue01(SkillKey.eEqConfuseStaff);
        fTargetCharmChanceOnDeal = GetSkillValue01(SkillKey.eEqCharmHammer);

        nImmuneToCurseFear = GetSkillValue01ToInt(SkillKey.eCursedSoul);

        fTargetSlowBonusDmg = 1f + GetSkillValue01(SkillKey.eArachne);
        fTargetCharmBonusDmg = 1f + GetSkillValue01(SkillKey.eCleopatra);
        fTargetUndeadBonusDmg = 1f + GetSkillValue01(SkillKey.eEqUndeadSword) + GetSkillValue01(SkillKey.eSilverWeapon);
        fTargetBetrayBonusDmg = (1f + GetSkillValue01(SkillKey.eFallenEliteMinstrel)) * (1 + GetSkillValue01(SkillKey.eFallenAthena));
        fTargetConfuseBonusDmg = 1 + GetSkillValue01(SkillKey.eBaphomet);
        fTargetCorruptBonusDmg = 1 + GetSkillValue01(SkillKey.eFallenRoyalGuard);

        nGainHateImortalRageOnUndead = GetSkillValue01ToInt(SkillKey.eFallenDeathBringer);

        nStunToAttacker = GetSkillValue01ToInt(SkillKey.eShiva) + GetSkillValue01ToInt(SkillKey.eIgnis);
        nStiffToAttacker = GetSkillValue01ToInt(SkillKey.eTekken) + GetSkillValue01ToInt(SkillKey.eFallenTekken);
        nEntagleToAttacker = GetSkillValue01ToInt(SkillKey.eSephiroth);
        nTargetPlusOnAttack = 0;
        if (CheckSkill(SkillKey.eFallenEliteMonk))
        {
            nTargetPlusOnAttack++;
        }

        nAttackRepeatBonus = GetSkillValue01ToInt(SkillKey.eEliteJudicator) + GetSkillValue02ToInt(SkillKey.eFallenEliteJudicator) + GetSkillValue02ToInt(SkillKey.eComboAttack);
        if (isHero && GC.nHeroBonusAttackCount > 0)
        {
            nAttackRepeatBonus += GC.nHeroBonusAttackCount;
        }
        nAttackTargetBonus = GetSkillValue01ToInt(SkillKey.eCerberos);
        nStiffToVisitor = GetSkillValue01ToInt(SkillKey.eFallenEliteAsura);

        fCurrentLifeToPoison = GetSkillValue01(SkillKey.eTamer);

        fBurnVatkToAttacker = GetSkillValueAtk(SkillKey.eIgnis);

        fBonusDmgGunner = GetSkillValue01(SkillKey.eGunner);
        fBonusDmgFallenGunner = GetSkillValue01(SkillKey.eFallenGunner);

        nGainHasteOnDealBurn = GetSkillValue01ToInt(SkillKey.eRedWyvern);

        bEqDarkSeeker = CheckSkill(SkillKey.eEqDarkSeeker);
        bEqDeathGrip = CheckSkill(SkillKey.eEqDeathGrip);
        bFallenEliteGuard = CheckSkill(SkillKey.eFallenEliteGuard);
        bFallenEliteVillager = CheckSkill(SkillKey.eFallenEliteVillager);
        bFallenElitePaladin = CheckSkill(SkillKey.eFallenElitePaladin);
        bFallenBlackknight = CheckSkill(SkillKey.eFallenBlackknight);
        bFallenEskimo = CheckSkill(SkillKey.eFallenEskimo);
        bFallenDancer = CheckSkill(SkillKey.eFallenDancer);
        bAlchemist = CheckSkill(SkillKey.eAlchemist);
        bEliteAlchemist = CheckSkill(SkillKey.eEliteAlchemist);
        bEliteHeavyGunner = CheckSkill(SkillKey.eEliteHeavyGunner);
        bFallenHeavyGunner = CheckSkill(SkillKey.eFallenHeavyGunner);
        bFallenEliteHeavyGunner = CheckSkill(SkillKey.eFallenEliteHeavyGunner);

        fBurnToDmgArea = GetSkillValue01(SkillKey.eEqVolcano);
        fPoisonToDmgArea = GetSkillValue01(SkillKey.eEqVenom);

        nTrapevadeToAllOnTrapKilled = GetSkillValue01ToInt(SkillKey.ePassfinder);

        nEvadeToAllOnKilled = GetSkillValue02ToInt(SkillKey.ePassfinder);

        fHealByLostHPRateOnHeroEnter = GetSkillValue01(SkillKey.eFallenSaint);

        fSamuraiCritChance = GetSkillValue01(SkillKey.eSamurai);
        fSamuraiLifeDmgRate = GetSkillValue02(SkillKey.eSamurai);

        fExecuteChance = GetSkillValue01(SkillKey.eJudicator) + GetSkillValue02(SkillKey.eEliteJudicator);

        // Set to 0.2 for every unit. Without FallenSamurai the bonus terms are 0, so the roll in
        // CalcGiveDamage multiplies by 1.
        fFallenSamuraiCritChance = 0.2f;
        fFallenSamuraiBonusDmg = GetSkillValue01(SkillKey.eFallenSamurai);
        fFallenSamuraiUndeadDmgPerStack = GetSkillValue02(SkillKey.eFallenSamurai);

        bDoubleDmgConfuseOrStun = CheckSkill(SkillKey.eGoblinGirl);

        bDoubleDmgConfuse = CheckSkill(SkillKey.eDemonCunning);
        bDoubleDmgHalfLife = CheckSkill(SkillKey.eExecutioner);
        bDoubleDmgHateStack = CheckSkill(SkillKey.eFallenEliteAssasin);

        bRegenToDoubleArmor = CheckSkill(SkillKey.eRegenSteel);
        // The Metronome challenge fixes the speed multiplier to 1 in RefreshStat and makes AddBuff
        // drop Haste and Slow.
        bAspFixToOne = GC.isPlayingChallenge(ChallengeBattleKey.eMetronome);
        bConsumeUndeadOnDeal = CheckSkill(SkillKey.eFallenEliteNecromancer);
        bConsumeUndead = false;
        bRemoveArmorOnDeal = CheckSkill(SkillKey.eDragonSlayer);

        nShieldOnHeal = GetSkillValue01ToInt(SkillKey.eHolyResponse);
        // Monsters gain Block stacks on each heal if the Biscuit relic is owned.
        nBlockOnHeal = 0;
        if (!isHero && GC.CheckRelic(RelicKey.eBiscuit))
        {
            nBlockOnHeal += GC.GetRelicValue01ToInt(RelicKey.eBiscuit);
        }

        fSelfFearBonusDmg = GetSkillValue01(SkillKey.eBrave);
        nRemoveFearOnAttack = GetSkillValue02ToInt(SkillKey.eBrave);
        fSelfCurseBonusDmg = GetSkillValue01(SkillKey.eChosenOne);
        nRemoveCurseOnAttack = GetSkillValue02ToInt(SkillKey.eChosenOne);

        // Each value is 1 minus a skill value. An attacker with the matching status has its damage
        // against this unit scaled by it in CalcGiveDamage.
        fDmgRdcFromFear = 1f - GetSkillValue01(SkillKey.eAcientMummy);
        fDmgRdcFromSlowOrDaze = 1f - GetSkillValue01(SkillKey.eThetis);
        fDmgRdcFromBurn = 1f - GetSkillValue01(SkillKey.eSuparna);
        fDmgRdcFromBurn *= 1f - GetSkillValue01(SkillKey.eSalamander);
        fDmgRdcFromUndead = 1f - GetSkillValue01(SkillKey.eSilverArmor);
        fDmgRdcFromSlow = 1f - GetSkillValue01(SkillKey.eWaterGolem);
        fDmgRdcFromCorrupt = 1f - GetSkillValue02(SkillKey.eFallenRoyalGuard);
        fDmgRdcFromMawang = 1f - GetSkillValue01(SkillKey.eGraceofGoddness);

        fDmgRdcFromMawang *= GC.fHeroReduceDmgFromMW;

        fDmgIncPerBlind = isHero && GC.CheckMWRebirth(MWRebirthKey.eIreaBlindingFlashConsumeSlow) ? GC.GetMWRebirthValue(MWRebirthKey.eIreaBlindingFlashConsumeSlow) : 0;

        // Heal multiplier used by CalcTakeHeal, built from Fetish, the reduced enemy healing
        // applied to heroes, and the heal amount bonus applied to monsters.
        fHealBonus = 1f;
        if (CheckSkill(SkillKey.eFetish))
        {
            fHealBonus *= 1f + GetSkillValue02(SkillKey.eFetish);
        }
        if (isHero && GC.fReduceEnemyHealAmount > 0)
        {
            fHealBonus *= (1f - GC.fReduceEnemyHealAmount);
        }
        if (!isHero && GC.fHealAmount > 0)
        {
            fHealBonus *= 1f + GC.fHealAmount;
        }

        // Static 계통
        fTakeDmg = 1;
        fTakeDmg *= 1f - GetSkillValue01(SkillKey.eFallenSwordman);
        fTakeDmg *= 1f - GetSkillValue01(SkillKey.eFetish);
        fTakeDmg *= 1f - GetSkillValue01(SkillKey.eFireGolem);
        if (CheckSkill(SkillKey.eLegendArmor))
        {
            fTakeDmg *= 0.5;
        }
        if (isHero
           && GC.GetDifficultValue(10) > 0)
        {
            fTakeDmg *= 0.9f;
        }

        fGiveDmg = 1;
        if (!isHero)
        {
            // Monsters also take the isMW or general monster damage multiplier, and scale the
            // damage they deal by GC.fMonsterGiveRdcDmg.
            fTakeDmg *= isMW ? GC.fMawangRdcDmg : GC.fMonsterRdcDmg;
            fGiveDmg *= GC.fMonsterGiveRdcDmg;
        }

        nFearToUndead = GetSkillValue01ToInt(SkillKey.eValor);

        fAbsorbGenerateArmor = GetSkillValue01(SkillKey.eFallenAdventurer);

        fAbsorbHPLimit = isHero ? 0.1f : GC.fAbsorbHPLimit;

        fTakeDmgToRegen = GetSkillValue01(SkillKey.eSeraphim);

        fDefToRegenOnDamaged = !isHero ? GC.GetRelicValue01(RelicKey.eDmgToRegen) : 0;

        nHateOnKill = GetSkillValue02ToInt(SkillKey.eFallenLancer);

        nImmuneOnDamaged = GetSkillValue01ToInt(SkillKey.eNun);

        // Battle area bonuses apply only to monsters placed in that area.
        BattleAreaData bad = null;
        if (nowArea != null && GC.GetBattleAreaData(nowArea.uAreaUID) != null)
        {
            if (!isHero)
            {
                bad = GC.GetBattleAreaData(nowArea.uAreaUID);
            }
        }

        fAtkToRageOnDamaged = GetSkillValue01(SkillKey.eFallenSeraphim);

        fHitDmgToRage = 0;
        if (GC.CheckGoddess(GoddessType.eGoddessHeroDmgToRage) && isHero)
        {
            fHitDmgToRage += GC.GetGoddessValue01(GoddessType.eGoddessHeroDmgToRage);
        }

        fBonusDmgPerFocus = 0;

        fGainRageOnUndead = 0;
        fAtkToVampOnDamaged = 0;

        fDefToArmorOnDamaged = 0;

        if (bad != null)
        {
            fAtkToRageOnDamaged += bad.fAtkToRageOnDamaged;
            fDefToArmorOnDamaged += bad.fDefToArmorOnDamaged;
            fAtkToVampOnDamaged += bad.fAtkToVampOnDamaged;
            fBonusDmgPerFocus += bad.fBonusDmgPerFocus;
            fGainRageOnUndead += bad.fGainRageOnUndead;
        }

        fDebuffReduceMore = 0;
        fBuffReduceMore = 0;
        nDebuffReduceMore = 0;
        nBuffReduceMore = 0;
        // Extra buff decay for ReduceBuff. The fraction is added to rate-based decay, and the
        // count is added to every reduction. A hero with difficulty 7 and 20 at value 1 plus
        // difficulty 33 gets 0.45 and 3.
        if (isHero)
        {
            if (GC.GetDifficultValue(7) > 0) { fDebuffReduceMore += 0.1f; }
            if (GC.GetDifficultValue(20) > 0) { fDebuffReduceMore += 0.1f; }
            if (GC.CheckDifficult(33)){ fDebuffReduceMore += 0.25f; }
            nDebuffReduceMore = Mathf.RoundToInt(GC.GetDifficultValue(7) + GC.GetDifficultValue(20) + (GC.CheckDifficult(33) ? 1 : 0));
        }
        else
        {
            if (GC.GetDifficultValue(20) > 0) { fBuffReduceMore += 0.1f; }
            if (GC.CheckDifficult(34)) { fBuffReduceMore += 0.25f; }
            nBuffReduceMore = Mathf.RoundToInt(GC.GetDifficultValue(20) + (GC.CheckDifficult(34) ? 1 : 0));
        }

        fBSPCChangeToArmorChance = GetSkillValue02(SkillKey.eGemMage);
        fBSPCChangeToRageRate = GetSkillValue01(SkillKey.eFallenGemMage);

        bAttackHitAllEnemiesInRoom = CheckSkill(SkillKey.eFallenBlaster) || CheckSkill(SkillKey.eFlamePunch) || CheckSkill(SkillKey.eCursedSoul);
        bObeyOnAttackBetray = CheckSkill(SkillKey.eFallenAthena);
        bNoAllyAttack = CheckSkill(SkillKey.eTrueEye);
        nCooldownCounter = CheckSkill(SkillKey.eVeteran) ? 2 : 1;

        nGainImmuneInsteadCurse = GetSkillValue01ToInt(SkillKey.eDarkGrace);
        bDoubleShockOnVulnerable = isHero && GC.CheckMWRebirth(MWRebirthKey.eIreaThunderboltConsumeSlow) ? true : false;

        // Stack multipliers applied in AddBuff only when they exceed 1.
        fBonusBuffRage = isHero ? GC.fBonusBuffRageHero : GC.fBonusBuffRageMonster + GC.fMoreRageAdded;
        fBonusBuffRegen = isHero ? 1f : GC.fBonusBuffRegenMonster;
        fBonusBuffArmor = isHero ? 1f : GC.fBonusBuffArmorMonster;
        fBonusBuffBurn = isHero ? GC.fBonusBuffBurnHero : 1f;
        fBonusBuffPoison = isHero ? GC.fBonusBuffPoisonHero : 1f;
        fBonusBuffCorpse = isHero ? GC.fBonusBuffCorpseHero : 1f;
        fBonusBuffShock = isHero ? GC.fBonusBuffShockHero : 1f;
        // 스킬 메커닉

        if (CheckSkill(SkillKey.eAlchemist))
        {
            AddReplaceBuff(BuffKey.eCorpsebomb, BuffKey.eRegen);
            AddReplaceBuff(BuffKey.ePoison, BuffKey.eRegen);
        }

        if (CheckSkill(SkillKey.eFallenEskimo))
        {
            AddReplaceBuff(BuffKey.eSlow, BuffKey.eHate);
        }

        if (CheckSkill(SkillKey.eSalamander))
        {
            AddReplaceBuff(BuffKey.eBurn, BuffKey.eRage);
        }

        if (CheckSkill(SkillKey.eFallenEliteMonk))
        {
            AddReplaceBuff(BuffKey.eBlind, BuffKey.eHate);
            AddReplaceBuff(BuffKey.eConfuse, BuffKey.eHate);
        }
        if (CheckSkill(SkillKey.eFlamePunch))
        {
            bAttackHitAllEnemiesInRoom = true;
            AddReplaceBuff(BuffKey.eBurn, BuffKey.eRegen);
        }
        if (CheckSkill(SkillKey.eExplosivePunch))
        {
            AddReplaceBuff(BuffKey.eBurn, BuffKey.eArmor);
        }

        bIceDragonTamer = CheckSkill(SkillKey.eIceDragonTamer);
        if (bIceDragonTamer)
        {
            AddReplaceBuff(BuffKey.eSlow, BuffKey.eElastic);
            AddReplaceBuff(BuffKey.eFrostbite, BuffKey.eElastic);
            AddReplaceBuff(BuffKey.eOverweight, BuffKey.eElastic);
        }

        bPoisonToDamage = CheckSkill(SkillKey.ePoisonMist) || CheckSkill(SkillKey.eBlackPoison);

        fReflectDamageToShockToDungeonEnemies = GetSkillValue01(SkillKey.eElectricShield);
        bShockToDamageToAllEnemiesInRoom = CheckSkill(SkillKey.eElectricShield);

        if (CheckSkill(SkillKey.eLightCurse))
        {
            AddReplaceBuff(BuffKey.eCurse, BuffKey.eSwift);
            AddReplaceBuff(BuffKey.eFear, BuffKey.eSwift);
        }

        // Start relics: monsters gain helpful stacks and immunities, heroes gain harmful stacks.
        if (!isHero)
        {
            if (GC.CheckRelic(RelicKey.eFullMoonNecklace) || GC.CheckRelic(RelicKey.eHalfMoonNecklace))
            {
                AddImmune(BuffKey.eVulnerable);
            }
            if (GC.CheckRelic(RelicKey.eBloodyMask))
            {
                AddBuff(BuffKey.eBerserk, 1);
            }

            if (GC.CheckRelic(RelicKey.eUndeadOnStart))
            {
                AddBuff(BuffKey.eUndead, GC.GetRelicValue01ToInt(RelicKey.eUndeadOnStart));
            }
            if (GC.CheckRelic(RelicKey.eRageOnStart))
            {
                AddBuff(BuffKey.eRage, GC.GetRelicValue01ToInt(RelicKey.eRageOnStart));
            }
            if (GC.CheckRelic(RelicKey.eMirrorOnStart))
            {
                AddBuff(BuffKey.eMirror, GC.GetRelicValue01ToInt(RelicKey.eMirrorOnStart));
            }
            
            if (GC.CheckRelic(RelicKey.eElasticOnStart))
            {
                AddBuff(BuffKey.eElastic, GC.GetRelicValue01ToInt(RelicKey.eElasticOnStart));
            }

            // Monsters in graveyard-type rooms take the room's buffs. Monsters in giant rooms
            // become giants.
            if (nowArea != null && nowArea.scRoom != null)
            {
                switch (nowArea.scRoom.eRoom)
                {
                    case RoomKey.eCemetery:
                    case RoomKey.eGraveyard:
                        AddBuff(nowArea.scRoom);
                        break;
                    case RoomKey.eDoubleGiant:
                    case RoomKey.eTripleGiant:
                    case RoomKey.eGiant:
                        bGiant = true;
                        break;
                }
            }
        }
        else
        {
            if (GC.CheckRelic(RelicKey.eMonocle))
            {
                AddBuff(BuffKey.eVulnerable, GC.GetRelicValue01ToInt(RelicKey.eMonocle));
            }
            if (GC.CheckRelic(RelicKey.eRustyBlade))
            {
                AddBuff(BuffKey.eWeak, GC.GetRelicValue01ToInt(RelicKey.eRustyBlade));
            }
            if (GC.CheckRelic(RelicKey.eEmerald))
            {
                AddBuff(BuffKey.ePoison, GC.GetRelicValue01ToInt(RelicKey.eEmerald));
            }
            if (GC.CheckRelic(RelicKey.eDazeOnStart))
            {
                AddBuff(BuffKey.eDaze, GC.GetRelicValue01ToInt(RelicKey.eDazeOnStart));
            }
            if (GC.CheckRelic(RelicKey.eCorruptOnEnter) && GC.nBatchFallenHeroCount > 0)
            {
                AddBuff(BuffKey.eCorrupt, Mathf.RoundToInt(GC.GetRelicValue01(RelicKey.eCorruptOnEnter) * (int)GC.nBatchFallenHeroCount));
            }
        }

        // GetStat must follow the skill list, which it reads. RefreshStat must follow the start
        // buffs, which it adds to the stats.
        GetStat();
        RefreshStat();

        // Armor from max HP, so it is added after RefreshStat has set the real max HP.
        if (CheckSkill(SkillKey.ePlateArmor))
        {
            AddBuff(BuffKey.eArmor, fFixMaxHP * GetSkillValue01(SkillKey.ePlateArmor), false, false);
        }
        if (CheckSkill(SkillKey.eChainMailArmor))
        {
            AddBuff(BuffKey.eArmor, fFixMaxHP * GetSkillValue01(SkillKey.eChainMailArmor), false, false);
        }
        if (CheckSkill(SkillKey.eLeatherArmor))
        {
            AddBuff(BuffKey.eArmor, fFixMaxHP * GetSkillValue01(SkillKey.eLeatherArmor), false, false);
        }
        if (CheckSkill(SkillKey.eFallenAlchemist))
        {
            AddBuff(BuffKey.eHate, arrRoomCounter[2]);
        }
        if (isMW && GC.nStartSeed > 0)
        {
            AddBuff(BuffKey.eSeed, GC.nStartSeed );
        }

        if (isHero)
        {
            // Room-entry armor for heroes, based on current HP and forced past Curse and Immune
            // checks.
            if (GC.fRoomEnterBuffArmor1 > 0)
            {
                AddBuff(BuffKey.eArmor, fCurrentHP * GC.fRoomEnterBuffArmor1, true);
            }
            if (GC.fRoomEnterBuffArmor2 > 0)
            {
                AddBuff(BuffKey.eArmor, fCurrentHP * GC.fRoomEnterBuffArmor2, true);
            }
            if (GC.fRoomEnterBuffArmor3 > 0)
            {
                AddBuff(BuffKey.eArmor, fCurrentHP * GC.fRoomEnterBuffArmor3, true);
            }
        }
        else if (GC.fGainArmorOnCreated > 0)
        {
            AddBuff(BuffKey.eArmor, fFixMaxHP * GC.fGainArmorOnCreated, false, false);
        }

        // A random 0 to 0.1 s head start, so units set up together do not all act in the same
        // frame.
        fAttackTimer = GC.GetRandom(0f, 0.1f);

        // The isMW unit's HP comes from saved data, either as a fraction or as an absolute value.
        // With the relic, it gains Vamp equal to its missing HP times the relic value.
        if (isMW)
        {
            if (GC.current.bHPRated)
            {
                fCurrentHP = fFixMaxHP * GC.current.fMWHPRate;
            }
            else
            {
                fCurrentHP = GC.current.dMWHP;
            }
            if (fFixMaxHP - GC.current.dMWHP > 0 && GC.CheckRelic(RelicKey.eVampBatchMonster))
            {
                AddBuff(BuffKey.eVamp, (fFixMaxHP - GC.current.dMWHP) * GC.GetRelicValue01(RelicKey.eVampBatchMonster), false, false);
            }
        }

        // Scale: 1.4 for big or giant non-MW units, 1.8 for the isMW unit, then ×1.3 for select
        // heroes. A select giant hero gets 1.82.
        transform.localScale = Vector2.one * ((!isMW && (bBIG || bGiant)) ? 1.4f : 1f) * (isMW ? 1.8f : 1f) * (bSelectHero ? 1.3f : 1f);
        // Anti Miss 스킬
        bNoMiss = CheckSkill(SkillKey.eMindEye) || CheckSkill(SkillKey.eEliteHeavyGunner) || CheckSkill(SkillKey.eFallenJudicator) || CheckSkill(SkillKey.eFallenEliteJudicator) || CheckSkill(SkillKey.eDimensionGirl);
        bTrueDmg = CheckSkill(SkillKey.eDimensionGirl) || CheckSkill(SkillKey.eFallenBlaster);
        bImmortal = CheckSkill(SkillKey.eImmortalOne);

        // Registered only now, so the goddess loops below also reach this unit if it is a hero.
        pageDefence.obj.listAllUnit.Add(this);

        if (isHero)
        {
            pageDefence.obj.listAllHero.Add(this);
        }
        else
        {
            pageDefence.obj.listAllMonster.Add(this);
        }

        // 여신 메카닉
        bool isCurse = CheckSkill(SkillKey.eLightCurse);

        bool is1 = CheckSkill(SkillKey.eGoddessFire);
        bool is2 = CheckSkill(SkillKey.eGoddessWater);
        bool is3 = CheckSkill(SkillKey.eGoddessNature);
        bool is4 = CheckSkill(SkillKey.eGoddessLight);
        bool is5 = CheckSkill(SkillKey.eGoddessDark);

        // Goddess and LightCurse skills affect every hero and monster registered so far.
        // LightCurse turns each hero's Immune stacks into the same number of Curse stacks; the
        // others add immunities to both sides.
        if (isCurse || is1 || is2 || is3 || is4 || is5)
        {
            List<Unit> listUnit = pageDefence.obj.listAllHero;
            double count = 0;
            for (int i = 0; i < listUnit.Count; i++)
            {
                if (isCurse)
                {
                    count = listUnit[i].GetBuffStack(BuffKey.eImmune);
                    listUnit[i].RemoveBuffByType(BuffKey.eImmune);
                    listUnit[i].AddBuff(BuffKey.eCurse, count, false, false);
                }
                if (is1)
                {
                    listUnit[i].AddImmune(BuffKey.eBurn);
                    listUnit[i].AddImmune(BuffKey.eStun);
                }
                if (is2)
                {
                    listUnit[i].AddImmune(BuffKey.eSlow);
                    listUnit[i].AddImmune(BuffKey.eFrostbite);
                }
                if (is3)
                {
                    listUnit[i].AddImmune(BuffKey.ePoison);
                    listUnit[i].AddImmune(BuffKey.eEntangle);
                }
                if (is4)
                {
                    listUnit[i].AddImmune(BuffKey.eShock);
                    listUnit[i].AddImmune(BuffKey.eBlind);
                }
                if (is5)
                {
                    listUnit[i].AddImmune(BuffKey.eCorpsebomb);
                    listUnit[i].AddImmune(BuffKey.eFear);
                }
            }

            listUnit = pageDefence.obj.listAllMonster;
            for (int i = 0; i < listUnit.Count; i++)
            {
                if (is1)
                {
                    listUnit[i].AddImmune(BuffKey.eRage);
                }
                if (is2)
                {
                    listUnit[i].AddImmune(BuffKey.eEvade);
                }
                if (is3)
                {
                    listUnit[i].AddImmune(BuffKey.eRegen);
                }
                if (is4)
                {
                    listUnit[i].AddImmune(BuffKey.eFocus);
                }
                if (is5)
                {
                    listUnit[i].AddImmune(BuffKey.eUndead);
                }
            }
        }
        SetCollider(pageDefence.obj.isUnitTouchable);
        return;
    }

    /// <summary>
    /// Adds or overwrites the rule eFrom→eTo. If eTo already maps back to eFrom, both entries are
    /// removed, so the two rules cancel. For example, with Regen→Poison present, adding
    /// Poison→Regen leaves neither.
    /// </summary>
    public void AddReplaceBuff(BuffKey eFrom, BuffKey eTo)
    {
        if (!dictReplaceBuff.ContainsKey(eFrom))
        {
            dictReplaceBuff.Add(eFrom, eTo);
        }
        else
        {
            dictReplaceBuff[eFrom] = eTo;
        }

        // 이전 버프 삭제
        if (dictReplaceBuff.ContainsKey(eTo))
        {
            if (dictReplaceBuff[eTo].Equals(eFrom))
            {
                dictReplaceBuff.Remove(eTo);
                dictReplaceBuff.Remove(eFrom);
            }
        }
    }

    /// <summary>
    /// Outgoing damage against target. It starts from skill damage plus attack, adds flat bonuses,
    /// then applies many multipliers, then adds terms based on current HP that are not multiplied.
    /// It sets bConsumeUndead and records the target as met, so first-meet bonuses apply to the
    /// first hit only.
    /// </summary>
    public double CalcGiveDamage(SkillKey eSkill = SkillKey.eNone, Unit target = null)
    {
        double atk = BData.GetSkill(eSkill).fDamage + fFixAtk;

        if (target != null && target.isHero && isMonster)
        {
            atk *= fGiveDmg;
        }
        if (target.isHero && isHero)
        {
            atk *= GC.fHeroToHeroDmg;
        }
        if (!isHero && GC.fVampToDamage > 0 && CheckBuff(BuffKey.eVamp))
        {
            atk += GetBuffStack(BuffKey.eVamp) * GC.fVampToDamage;
        }
        // Rage and poison-to-damage bonuses count only against the opposite side.
        if (isHero != target.isHero)
        {
            // 광폭
            atk += GetBuffStack(BuffKey.eRage) * fRageBonus;
            if (isMonster && GC.fIncRagePerHate > 0 && CheckBuff(BuffKey.eHate))
            {
                atk += GetBuffStack(BuffKey.eRage) * GetBuffStack(BuffKey.eHate) * GC.fIncRagePerHate;
            }
            if (bPoisonToDamage && target.CheckBuff(BuffKey.ePoison))
            {
                atk += target.GetBuffStack(BuffKey.ePoison);
            }
        }

        if (CheckBuff(BuffKey.eBloodlust))
        {
            atk += GetBuffStack(BuffKey.eVamp);
        }

        if (eSkill.Equals(SkillKey.eShieldBash))
        {
            atk += GetBuffStack(BuffKey.eArmor) * GetSkillValue01(SkillKey.eShieldBash);
        }
        // Engineer adds the target's whole Armor stack to the hit.
        if (eSkill == SkillKey.eEngineer && target.CheckBuff(BuffKey.eArmor))
        {
            atk += target.GetBuffStack(BuffKey.eArmor);
        }

        if (fArmorToDmg > 0 && CheckBuff(BuffKey.eArmor))
        {
            if (eSkill == SkillKey.eAttack)
            {
                atk += GetBuffStack(BuffKey.eArmor) * fArmorToDmg;
            }
        }

        if (fCurrentLifeToDmg > 0)
        {
            atk += fCurrentHP * fCurrentLifeToDmg;
        }
        if (!isHero && GC.fRegenAddDmg > 0 && CheckBuff(BuffKey.eRegen))
        {
            atk += GetBuffStack(BuffKey.eRegen) * GC.fRegenAddDmg;
        }

        // Each debuff on the target raises damage. With 0.1 per debuff and 3 debuffs, damage is
        // ×1.3.
        if (fDebuffBonusDmg > 0)
        {
            int nCount = 0;
            for (int i = 0; i < target.listUnitBuff.Count; i++)
            {
                if (BData.IsDebuff(target.listUnitBuff[i]))
                {
                    nCount++;
                }
            }

            atk *= 1f + fDebuffBonusDmg * nCount;
        }

        // Also sets bConsumeUndead; OnAttack reads it and spends an Undead stack.
        if (fUndeadBonusDmg > 0 && CheckBuff(BuffKey.eUndead))
        {
            atk *= 1 + fUndeadBonusDmg;
            bConsumeUndead = true;
        }
        if (fReboundBonusDmgPerStack > 0 && CheckBuff(BuffKey.eRebound))
        {
            atk *= 1 + GetBuffStack(BuffKey.eRebound) * fReboundBonusDmgPerStack;
        }

        if (CheckBuff(BuffKey.eImmortalRage))
        {
            // ImmortalRage adds 1% per Undead stack, increased for monsters by
            // GC.fImmortalRageEfficiency.
            atk *= 1 + GetBuffStack(BuffKey.eUndead) * 0.01f * (!isHero ? 1 + GC.fImmortalRageEfficiency : 1);
        }
        if (fTargetBlindBonusDmg > 0f && target.CheckBuff(BuffKey.eBlind))
        {
            atk *= 1f + fTargetBlindBonusDmg;
        }
        if (!isHero)
        {
            if (GC.fMonsterFullLifeBonusDmg > 0 && fCurrentHP >= fFixMaxHP)
            {
                atk *= 1f + GC.fMonsterFullLifeBonusDmg;
            }
            if (GC.fMonsterDeadlyBonusDmg > 0 && fCurrentHP <= 10)
            {
                atk *= 1f + GC.fMonsterDeadlyBonusDmg;
            }
        }

        // Focus scales heroes by 0.75 and monsters by a GC value. The per-stack Focus bonus is
        // applied separately below.
        if (CheckBuff(BuffKey.eFocus))
        {
            atk *= isHero ? 0.75f : GC.fMonsterFocusBonusDmg;
        }
        if (CheckBuff(BuffKey.eBerserk))
        {
            atk *= 2;
        }
        // Obey changes damage depending on whether the target is an ally or an enemy. Hero values
        // come from GC; monsters use 1.5 against allies and 0.7 against enemies.
        if (CheckBuff(BuffKey.eObey))
        {
            if (isHero)
            {
                atk *= isHero == target.isHero ? GC.fHeroObeyTeamDmg : GC.fHeroObeyEnemyDmg;
            }
            else
            {
                atk *= isHero == target.isHero ? 1.5f : 0.7f;
            }
        }

        if (CheckBuff(BuffKey.eFocus) && fBonusDmgPerFocus > 0)
        {
            atk *= 1 + GetBuffStack(BuffKey.eFocus) * fBonusDmgPerFocus;
        }
        if (CheckBuff(BuffKey.eBetray) && isHero == target.isHero)
        {
            atk *= 2;
        }
        if (CheckBuff(BuffKey.eHate))
        {
            atk *= 1 + GetBuffStack(BuffKey.eHate) * 0.01f;
        }
        if (fSelfFearBonusDmg > 0 && CheckBuff(BuffKey.eFear))
        {
            atk *= 1 + GetBuffStack(BuffKey.eFear) * fSelfFearBonusDmg;
        }
        if (fSelfCurseBonusDmg > 0 && CheckBuff(BuffKey.eCurse))
        {
            atk *= 1 + GetBuffStack(BuffKey.eCurse) * fSelfCurseBonusDmg;
        }
        if (GC.fBloodlustAddDmgPerStack > 0
           && !isHero
           && CheckBuff(BuffKey.eBloodlust))
        {
            atk *= 1f + GetBuffStack(BuffKey.eBloodlust) * GC.fBloodlustAddDmgPerStack;
        }

        if (eSkill.Equals(SkillKey.eDeathknight) && CheckBuff(BuffKey.eUndead))
        {
            atk *= 1 + GetSkillValue01(SkillKey.eDeathknight) * GetBuffStack(BuffKey.eUndead);
        }
        if (eSkill == SkillKey.eOrcGirl && target.CheckBuff(BuffKey.eArmor))
        {
            atk *= 1f + GetSkillValue01(SkillKey.eOrcGirl);
        }
        if (eSkill == SkillKey.eDullahan && target.CheckBuff(BuffKey.eFear))
        {
            atk *= 1 + GetSkillValue01(SkillKey.eDullahan) * GetBuffStack(BuffKey.eFear);
        }
        // These per-status target bonuses are stored as 1 plus a bonus, so values of 1 or below
        // are skipped.
        if (fTargetDazeBonusDmg > 1f && target.CheckBuff(BuffKey.eDaze))
        {
            atk *= fTargetDazeBonusDmg;
        }
        if (fTargetFearBonusDmg > 1f && target.CheckBuff(BuffKey.eFear))
        {
            atk *= fTargetFearBonusDmg;
        }
        if (fTargetSlowBonusDmg > 1f && target.CheckBuff(BuffKey.eSlow))
        {
            atk *= fTargetSlowBonusDmg;
        }
        if (fTargetCharmBonusDmg > 1f && target.CheckBuff(BuffKey.eCharm))
        {
            atk *= fTargetCharmBonusDmg;
        }
        if (fTargetBetrayBonusDmg > 1f && target.CheckBuff(BuffKey.eBetray))
        {
            atk *= fTargetBetrayBonusDmg;
        }
        if (fTargetUndeadBonusDmg > 1f && target.CheckBuff(BuffKey.eUndead))
        {
            atk *= fTargetUndeadBonusDmg;
        }
        if (fTargetConfuseBonusDmg > 1f && target.CheckBuff(BuffKey.eConfuse))
        {
            atk *= fTargetConfuseBonusDmg;
        }
        if (fTargetCorruptBonusDmg > 1f && target.CheckBuff(BuffKey.eCorrupt))
        {
            atk *= fTargetCorruptBonusDmg;
        }
        if (fTargetCorruptBonusDmgPerStack > 0 && target.CheckBuff(BuffKey.eCorrupt))
        {
            atk *= 1 + target.GetBuffStack(BuffKey.eCorrupt) * fTargetCorruptBonusDmgPerStack;
        }
        if (fTargetImmuneBonusDmgPerStack > 0 && target.CheckBuff(BuffKey.eImmune))
        {
            atk *= 1 + target.GetBuffStack(BuffKey.eImmune) * fTargetImmuneBonusDmgPerStack;
        }

        if (fTargetSlowBonusDmgPerStack > 0 && target.CheckBuff(BuffKey.eSlow))
        {
            atk *= 1 + target.GetBuffStack(BuffKey.eSlow) * fTargetSlowBonusDmgPerStack;
        }
        if (fTargetVulnerableDmgPerStack > 0 && target.CheckBuff(BuffKey.eVulnerable))
        {
            atk *= 1 + target.GetBuffStack(BuffKey.eVulnerable) * fTargetVulnerableDmgPerStack;
        }
        if (fTargetOverweightDmgPerStack > 0 && target.CheckBuff(BuffKey.eOverweight))
        {
            atk *= 1 + target.GetBuffStack(BuffKey.eOverweight) * fTargetOverweightDmgPerStack;
        }
        if (fTargetCurseBonusDmgPerStack > 0 && target.CheckBuff(BuffKey.eCurse))
        {
            atk *= 1 + target.GetBuffStack(BuffKey.eCurse) * fTargetCurseBonusDmgPerStack;
        }
        if (GC.fUnforgivingReduceTakeDmg > 0
           && CheckBuff(BuffKey.eUnforgiving))
        {
            atk *= 1f - GC.fUnforgivingReduceTakeDmg;
        }
        if (GC.fCharmAddDmgToCharm > 0
           && CheckBuff(BuffKey.eCharm)
           && target.CheckBuff(BuffKey.eCharm))
        {
            atk *= 1f + GC.fCharmAddDmgToCharm;
        }
        // The target's own reductions apply when this attacker has the matching status.
        if (target.fDmgRdcFromFear < 1
           && CheckBuff(BuffKey.eFear))
        {
            atk *= target.fDmgRdcFromFear;
        }
        if (target.fDmgRdcFromSlowOrDaze < 1)
        {
            if (CheckBuff(BuffKey.eSlow) || CheckBuff(BuffKey.eDaze))
            {
                atk *= target.fDmgRdcFromSlowOrDaze;
            }
        }
        if (target.fDmgRdcFromBurn < 1
           && CheckBuff(BuffKey.eBurn))
        {
            atk *= target.fDmgRdcFromBurn;
        }
        if (target.fDmgRdcFromUndead < 1
           && CheckBuff(BuffKey.eUndead))
        {
            atk *= target.fDmgRdcFromUndead;
        }
        if (target.fDmgRdcFromSlow < 1
           && CheckBuff(BuffKey.eSlow))
        {
            atk *= target.fDmgRdcFromSlow;
        }
        if (target.fDmgRdcFromCorrupt < 1
           && CheckBuff(BuffKey.eCorrupt))
        {
            atk *= target.fDmgRdcFromCorrupt;
        }
        if (isMW && target.fDmgRdcFromMawang < 1)
        {
            atk *= target.fDmgRdcFromMawang;
        }

        if (bDoubleDmgConfuseOrStun)
        {
            if (target.CheckBuff(BuffKey.eConfuse) || target.CheckBuff(BuffKey.eStun))
            {
                atk *= 2;
            }
        }
        if (bDoubleDmgConfuse && target.CheckBuff(BuffKey.eConfuse))
        {
            atk *= 2;
        }
        if (bDoubleDmgHalfLife && fCurrentHP < fFixMaxHP * 0.5)
        {
            atk *= 2;
        }
        if (GC.fObeyToObeyDmg > 1f
           && CheckBuff(BuffKey.eObey)
           && target.CheckBuff(BuffKey.eObey))
        {
            atk *= GC.fObeyToObeyDmg;
        }
        // Rolled for every attacker; without the FallenSamurai skill the multiplier is 1.
        if (fFallenSamuraiCritChance > 0 && Random.Range(0f, 1f) < fFallenSamuraiCritChance)
        {
            atk *= 1 + fFallenSamuraiBonusDmg + GetBuffStack(BuffKey.eUndead) * fFallenSamuraiUndeadDmgPerStack;
        }
        if (bDoubleDmgHateStack && CheckBuff(BuffKey.eHate))
        {
            // The chance in percent equals the Hate stack count, so 30 Hate doubles damage 30% of
            // the time.
            if (Random.Range(0, 100) < GetBuffStack(BuffKey.eHate))
            {
                atk *= 2;
            }
        }
        if (fFirstMetBonusDmg > 1f && !IsMetUnit(target))
        {
            atk *= fFirstMetBonusDmg;
        }
        if (fFirstMetBonusDmgHasteStack > 0 && !IsMetUnit(target))
        {
            atk *= 1 + GetBuffStack(BuffKey.eHaste) * fFirstMetBonusDmgHasteStack;
        }
        if (GC.CheckGoddess(GoddessType.eGoddessHeroObeyAddDmg) && isHero && CheckBuff(BuffKey.eObey) && target != null && target.isMonster)
        {
            atk *= 1f + GC.GetGoddessValue01(GoddessType.eGoddessHeroObeyAddDmg);
        }
        // Added after all multipliers, so this share of the target's current HP is not scaled. For
        // example, 0.05 of 400 HP adds 20.
        if (fTargetCurrentLifeToDmgFirstMet > 0 && !IsMetUnit(target))
        {
            atk += target.fCurrentHP * fTargetCurrentLifeToDmgFirstMet;
        }
        if (fTargetCurrentLifeToDmg > 0)
        {
            atk += target.fCurrentHP * fTargetCurrentLifeToDmg;
        }

        if (fSamuraiCritChance > 0 && Random.Range(0f, 1f) < fSamuraiCritChance)
        {
            atk += target.fCurrentHP * fSamuraiLifeDmgRate;
        }

        if (!IsMetUnit(target))
        {
            AddMetUnit(target);
        }

        return atk;
    }
    /// <summary>
    /// Returns the heal unchanged.
    /// </summary>
    public double CalcGiveHeal(double fHeal, SkillKey eSkill = SkillKey.eNone)
    {
        return fHeal;
    }
    /// <summary>
    /// Saint heals up to full max HP. The isMW unit's bonus and fHealBonus follow, and the result
    /// is at least 1. A 40 heal with bonus 1.5 gives 60; with bonus 0.01 it gives 1.
    /// </summary>
    public double CalcTakeHeal(double fHeal, SkillKey eSkill = SkillKey.eNone)
    {
        if (eSkill == SkillKey.eSaint)
        {
            fHeal = fFixMaxHP;
        }

        if (isMW)
        {
            fHeal *= GC.fMWHealBonus;
        }

        fHeal *= fHealBonus;

        if (fHeal < 1)
        {
            fHeal = 1;
        }
        return fHeal;
    }
    /// <summary>
    /// Incoming damage after this unit's defences and statuses. Penetration uses the raw value: raw
    /// 100, penetration 0.2 and defence 30 give max(1, 70) + 20 = 90 before the statuses below.
    /// </summary>
    public double CalcTakeDamage(double fDmg, SkillKey eSkill = SkillKey.eNone, bool bArea = false, DamageSource eSource = DamageSource.eNone)
    {
        double nAfterDmg = fDmg * fDmgPen;

        fDmg = System.Math.Max(1, fDmg - fFixDef);

        fDmg += nAfterDmg;

        //Shock 
        if (CheckBuff(BuffKey.eShock))
        {
            float fShockDamage = isHero ? GC.fShockBonusDmg : GC.fShockBaseDamage;
            if (isHero && CheckBuff(BuffKey.eArmor) && GC.fShockAddDmgToArmor > 0)
            {
                fShockDamage += GC.fShockAddDmgToArmor;
            }
            // Adds a flat amount per Shock stack. Heroes use a larger GC value, plus more when
            // they hold Armor.
            fDmg += GetBuffStack(BuffKey.eShock) * fShockDamage;
        }
        switch (eSkill)
        {
            case SkillKey.eSalamanderGirl:
                fDmg += GetBuffStack(BuffKey.eBurn);
                break;
            case SkillKey.eShank:
                fDmg += fFixDef * 0.5f;
                break;
            case SkillKey.eBloodyFang:
                fDmg += GetBuffStack(BuffKey.eVamp);
                break;
            case SkillKey.eSahagin:
                if (CheckBuff(BuffKey.eSlow))
                {
                    fDmg *= 2;
                }
                break;
            case SkillKey.eExcute:
                if (fCurrentHP < fFixMaxHP * 0.5)
                {
                    fDmg *= 2;
                }
                break;
            case SkillKey.eFallenEliteMagician:
                if (CheckBuff(BuffKey.eUndead))
                {
                    fDmg *= 3;
                }
                break;
        }

        if (isHero && CheckBuff(BuffKey.eBurn) && GC.fBurnAddDmgOnDealDmg > 0)
        {
            fDmg += GetBuffStack(BuffKey.eBurn) * GC.fBurnAddDmgOnDealDmg;
        }

        // Absorb, Hard Skin
        if (fDmg > GetBuffStack(BuffKey.eHardSkin))
        {
            fDmg -= GetBuffStack(BuffKey.eHardSkin);
        }

        // DmgDebuff
        if (CheckBuff(BuffKey.eBerserk))
        {
            fDmg *= isHero ? 1.5f : GC.fMonsterBerserkTakeDmg;
        }
        if (CheckBuff(BuffKey.eFrostbite))
        {
            // Frostbite scales damage by Slow stacks, not by Frostbite stacks. One Frostbite stack
            // is spent unless GC's prevent chance succeeds.
            fDmg *= 1 + GetBuffStack(BuffKey.eSlow) * (isHero ? GC.fFrostbiteEffect : GC.fFrostbiteBaseEffect);
            if (GC.fPreventReduceFrostbiteChance <= 0 || Random.Range(0f, 1f) >= GC.fPreventReduceFrostbiteChance)
            {
                ReduceBuff(BuffKey.eFrostbite, 1);
            }
        }
        if (CheckBuff(BuffKey.eEcstacy))
        {
            if (CheckBuff(BuffKey.eCharm) || CheckBuff(BuffKey.eBetray))
            {
                // Ecstacy adds 5% per Charm stack and 1% per Betray stack. It spends a stack only
                // when one of those is present.
                fDmg *= 1d + GetBuffStack(BuffKey.eCharm) * 0.05f + GetBuffStack(BuffKey.eBetray) * 0.01f;
                if (GC.fPreventReduceEcstacyChance <= 0 || Random.Range(0f, 1f) >= GC.fPreventReduceEcstacyChance)
                {
                    ReduceBuff(BuffKey.eEcstacy, 1);
                }
            }
        }

        if (bArea && fTakeAreaDmgReduce < 1f)
        {
            fDmg *= fTakeAreaDmgReduce;
        }
        if (fDmgIncPerBlind > 0 && CheckBuff(BuffKey.eBlind))
        {
            fDmg *= 1f + GetBuffStack(BuffKey.eBlind) * fDmgIncPerBlind;
        }

        // The isMW unit takes less damage when it is the only monster in its room, and less per
        // hero present, up to GC's cap.
        if (isMW
           && nowArea != null
           && nowArea.scRoom != null)
        {
            if (nowArea.scRoom.listMonster.Count == 1
               && GC.fMWReduceTakeDmgOnAlone > 0)
            {
                fDmg *= 1 - GC.fMWReduceTakeDmgOnAlone;
            }
            if (nowArea.scRoom.listHero.Count > 0
               && GC.fMWReduceTakeDamageByHero > 0)
            {
                fDmg *= 1f - Mathf.Min(nowArea.scRoom.listHero.Count * GC.fMWReduceTakeDamageByHero, GC.fMWReduceTakeDamageByHeroMax);
            }
        }

        if (isHero)
        {
            if (CheckBuff(BuffKey.eBurn))
            {
                fDmg *= GC.fHeroBurnTakeDmg;
                if (GC.fBurnToTakeDmg > 0)
                {
                    fDmg += 1 + GetBuffStack(BuffKey.eBurn) * GC.fBurnToTakeDmg;
                }
                if (GC.fBurnConsumeRateOnDamaged > 0)
                {
                    // Burn consumption adds damage and removes a share of the Burn stacks.
                    fDmg += 1 + GetBuffStack(BuffKey.eBurn) * GC.fBurnConsumeRateOnDamaged * GC.fBurnConsumeRateOnDamaged;
                    ReduceBuff(BuffKey.eBurn, GetBuffStack(BuffKey.eBurn) * GC.fBurnConsumeRateOnDamaged, true);
                }
            }
            if (CheckBuff(BuffKey.eFear))
            {
                fDmg *= GC.fHeroFearTakeDmg;
            }
            if (CheckBuff(BuffKey.eStun))
            {
                fDmg *= GC.fHeroStunTakeDmg;
            }
            if (CheckBuff(BuffKey.eStiff))
            {
                fDmg *= GC.fHeroStiffTakeDmg;
            }
            if (GC.fAddDmgToCC > 0
               && (CheckBuff(BuffKey.eStiff) || CheckBuff(BuffKey.eStun) || CheckBuff(BuffKey.eEntangle)))
            {
                fDmg *= 1f + GC.fAddDmgToCC;
            }
            if (CheckBuff(BuffKey.eVulnerable))
            {
                fDmg *= GC.fHeroVulnerableTakeDmg;
                if (GC.fIncDmgPerVulnerable > 0)
                {
                    fDmg *= 1d + GetBuffStack(BuffKey.eVulnerable) * GC.fIncDmgPerVulnerable;
                }
            }
            if (CheckBuff(BuffKey.eCharm))
            {
                fDmg *= GC.fHeroCharmTakeDmg;
            }
            if (CheckBuff(BuffKey.eObey))
            {
                fDmg *= GC.fHeroObeyTakeDmg;
            }
            // Block cuts hero damage to 40%. SetDamage spends one Block stack per positive hit.
            if (CheckBuff(BuffKey.eBlock))
            {
                fDmg *= 0.4f;
            }
            if (CheckBuff(BuffKey.eArmor) && GC.fAddDmgToArmor > 0)
            {
                fDmg *= 1f + GC.fAddDmgToArmor;
            }
            if (CheckBuff(BuffKey.eConfuse) && GC.fIncDmgPerConfuse > 0)
            {
                fDmg *= 1d + GetBuffStack(BuffKey.eConfuse) * GC.fIncDmgPerConfuse;
            }
            if (CheckBuff(BuffKey.eLeakage) && GC.fIncDmgPerLeakage > 0)
            {
                fDmg *= 1d + GetBuffStack(BuffKey.eLeakage) * GC.fIncDmgPerLeakage;
            }

            // Three separate global hero reductions, applied one after another.
            fDmg *= GC.fHeroReduceDmg;
            fDmg *= GC.fHeroReduceDmg2;
            fDmg *= GC.fHeroReduceDmg3;
        }
        else
        {
            if (CheckBuff(BuffKey.eHaste))
            {
                fDmg *= GC.fMonsterHasteTakeDmg;
            }
            if (CheckBuff(BuffKey.eVulnerable))
            {
                fDmg *= GC.fMonsterVulnerableTakeDmg;
            }
            if (CheckBuff(BuffKey.eBlock))
            {
                fDmg *= GC.fMonsterBlockTakeDmg;
            }

            if (isMW && GC.fReduceTakeDmgPerSeed > 0 && CheckBuff(BuffKey.eSeed))
            {
                fDmg *= 1d - System.Math.Min(GetBuffStack(BuffKey.eSeed) * GC.fReduceTakeDmgPerSeed, GC.fSeedReduceTakeDmgMax);
            }
            fDmg *= GC.fMonsterIncreaseDmg;
        }
        // Daze scales damage from monsters (when GC enables it) and from traps, spending one Daze
        // stack. A trap hit on Daze can also add Weak when the rebirth option is set.
        switch (eSource)
        {
            case DamageSource.eMawang:
                break;
            case DamageSource.eMonster:
                if (GC.bDazeAffectToMonster && CheckBuff(BuffKey.eDaze))
                {
                    fDmg *= GC.fDazeEffect;
                    ReduceBuff(BuffKey.eDaze, 1);
                }
                break;
            case DamageSource.eTrap:
                if (CheckBuff(BuffKey.eDaze))
                {
                    fDmg *= GC.fDazeEffect;
                    ReduceBuff(BuffKey.eDaze, 1);
                    if (GC.CheckMWRebirth(MWRebirthKey.eMaryelleDazeAddWeak))
                    {
                        AddBuff(BuffKey.eWeak, GC.GetMWRebirthValueToInt(MWRebirthKey.eMaryelleDazeAddWeak));
                    }
                }
                break;
            case DamageSource.eBuff:
                break;
        }
        fDmg *= fTakeDmg;

        if (isHero && GC.CheckMWRebirth(MWRebirthKey.eLilithCharmAddDamage) && CheckBuff(BuffKey.eCharm))
        {
            fDmg *= 1 + GetBuffStack(BuffKey.eCharm) * GC.GetMWRebirthValue(MWRebirthKey.eLilithCharmAddDamage);
        }
        if (GC.CheckGoddess(GoddessType.eGoddessMonBerserkAddDmg) && isMonster && CheckBuff(BuffKey.eBerserk))
        {
            fDmg *= 1f + GC.GetGoddessValue01(GoddessType.eGoddessMonBerserkAddDmg);
        }
        return fDmg;
    }

    /// <summary>
    /// Scratch values shared by SetDamage steps: the amount blocked by the current step, and
    /// whether a Shield blocked the hit.
    /// </summary>
    double nBlock;
    bool bImmune;

    /// <summary>
    /// Applies a computed amount. Positive values hurt and negative values heal; bTrue skips every
    /// blocking step. Blocking runs in order Shield, Absorb, Elastic, monster Vamp, isMW Rage,
    /// Armor, then HP changes and revival or death. It returns true when a Shield blocked the hit,
    /// and also returns true without doing anything when the unit has no area or is already dead.
    /// </summary>
    public virtual bool SetDamage(double _damage, bool bTrue = false, DamageSource eSource = DamageSource.eNone, Unit atk = null)
    {
        if (nowArea == null || fCurrentHP <= 0)
        {
            return true;
        }

        bImmune = false;

        double nOriginDmg = _damage;

        nDamagedCount++;
        nTotalBlockDmg = 0;

        // Vulnerable and Block stacks are spent on every positive hit, bTrue included.
        // CalcTakeDamage has already used them for this hit.
        if (_damage > 0)
        {
            if (CheckBuff(BuffKey.eVulnerable))
            {
                ReduceBuff(BuffKey.eVulnerable, 1, true);
            }
            if (CheckBuff(BuffKey.eBlock))
            {
                ReduceBuff(BuffKey.eBlock, 1, true);
            }
        }

        if (!bTrue)
        {
            nBlock = 0;
            if (_damage > 0)
            {
                // A Shield stack blocks the whole hit. Later steps see zero damage and skip.
                if (CheckBuff(BuffKey.eShield))
                {
                    _damage = 0;
                    bImmune = true;
                    ReduceBuff(BuffKey.eShield, 1, true);
                }

                if (CheckBuff(BuffKey.eAbsorb))
                {
                    // Caps the hit at a share of max HP. With max 1000 and limit 0.1 the cap is
                    // 100: a 250 hit deals 100, blocks 150 and spends one Absorb stack. Hits at or
                    // below the cap spend nothing.
                    double dAbsorbLimit = fFixMaxHP * fAbsorbHPLimit;
                    if (_damage > dAbsorbLimit)
                    {
                        nBlock = System.Math.Round((_damage - dAbsorbLimit));
                        _damage = dAbsorbLimit;
                        ReduceBuff(BuffKey.eAbsorb, 1, true);
                        if (GC.nAbsorbAddFocus > 0)
                        {
                            AddBuff(BuffKey.eFocus, GC.nAbsorbAddFocus);
                        }
                        if (fAbsorbGenerateArmor > 0)
                        {
                            AddBuff(BuffKey.eArmor, fFixMaxHP * fAbsorbGenerateArmor, false, false);
                        }

                        nTotalBlockDmg += nBlock;
                    }
                }
                // 갑옷 걸러내기
                if (_damage > 0 && CheckBuff(BuffKey.eElastic))
                {
                    // Elastic blocks up to 10% of max HP and spends one stack.
                    nBlock = System.Math.Round(System.Math.Min(fFixMaxHP * 0.1f, _damage));
                    _damage = System.Math.Max(0, _damage - fFixMaxHP * 0.1f);
                    ReduceBuff(BuffKey.eElastic, 1, true);
                    nTotalBlockDmg += nBlock;
                }
                // Vamp stacks block a share of the hit. With damage 200 and rate 0.5, the share is
                // 100. With 60 Vamp, 60 is blocked, 140 goes through and Vamp is cleared. With 150
                // Vamp, 100 is blocked and Vamp drops by that amount.
                if (_damage > 0 && !isHero && GC.fVampAbsorbDamage > 0 && CheckBuff(BuffKey.eVamp))
                {
                    double nCurDmg = _damage * GC.fVampAbsorbDamage;
                    nBlock = GetBuffStack(BuffKey.eVamp);

                    if (nCurDmg > nBlock)
                    {
                        _damage -= nBlock;
                        RemoveBuffByType(BuffKey.eVamp);
                    }
                    else
                    {
                        nBlock = nCurDmg;
                        ReduceBuff(BuffKey.eVamp, nBlock, false);
                        _damage -= nBlock;
                    }
                    nTotalBlockDmg += nBlock;
                }
                if (_damage > 0 && isMW && GC.fMWRageBeArmor > 0 && CheckBuff(BuffKey.eRage))
                {
                    double nCurDmg = _damage * GC.fMWRageBeArmor;
                    nBlock = GetBuffStack(BuffKey.eRage);

                    if (nCurDmg > nBlock)
                    {
                        _damage -= nBlock;
                        RemoveBuffByType(BuffKey.eRage);
                    }
                    else
                    {
                        nBlock = nCurDmg;
                        ReduceBuff(BuffKey.eRage, nBlock, false);
                        _damage -= nBlock;
                    }
                    nTotalBlockDmg += nBlock;
                }
                // 방어력 걸러내기
                if (_damage > 0 && CheckBuff(BuffKey.eArmor))
                {
                    nBlock = GetBuffStack(BuffKey.eArmor);
                    if (_damage > nBlock)
                    {
                        _damage -= nBlock;
                        RemoveBuffByType(BuffKey.eArmor);
                    }
                    else
                    {
                        nBlock = _damage;
                        ReduceBuff(BuffKey.eArmor, nBlock, true);
                        _damage = 0;
                    }
                    nTotalBlockDmg += nBlock;
                }
            }

            // Healing on a unit with Burn is reduced by the Burn stacks, which are spent. Healing
            // 30 against 10 Burn heals 20 and clears Burn; healing 5 against 10 Burn heals nothing
            // and leaves 5 Burn.
            if (_damage < 0)
            {
                if (GC.CheckGoddess(GoddessType.eGoddessNoHeal) && !isHero)
                {
                    nBlock = System.Math.Round(-_damage);
                    _damage = 0;
                }
                else
                {
                    if (CheckBuff(BuffKey.eBurn))
                    {
                        nBlock = GetBuffStack(BuffKey.eBurn);
                        if (-System.Math.Floor(_damage) > nBlock)
                        {
                            _damage += nBlock;
                            RemoveBuffByType(BuffKey.eBurn);
                        }
                        else
                        {
                            nBlock = -System.Math.Floor(_damage);
                            ReduceBuff(BuffKey.eBurn, nBlock, true);
                            _damage = 0;
                        }
                        // With this relic, the amount Burn blocked is added back as damage.
                        // Healing 5 against 10 Burn then deals 5 damage.
                        if (isHero && GC.CheckRelic(RelicKey.eBurnDealDmg))
                        {
                            _damage += nBlock;
                        }
                    }
                }
            }
        }

        if (_damage != 0)
        {
            if (_damage > 0)
            {
                if (fTakeDmgToRegen > 0)
                {
                    AddBuff(BuffKey.eRegen, _damage * fTakeDmgToRegen, false, false);
                }
            }
            else if (_damage < 0)
            {
                if (nShieldOnHeal > 0)
                {
                    AddBuff(BuffKey.eShield, nShieldOnHeal);
                }
                if (nBlockOnHeal > 0)
                {
                    AddBuff(BuffKey.eBlock, nBlockOnHeal);
                }
            }

            // Monster damage is capped at current HP, so the recorded damage and GC.fHighestDmg do
            // not exceed the HP it had.
            if (isMonster && fCurrentHP < _damage)
            {
                _damage = fCurrentHP;
            }
            fCurrentHP -= _damage;

            if (_damage > GC.fHighestDmg)
            {
                GC.fHighestDmg = _damage;
            }
        }

        // A Shield-blocked hit shows the immune text instead of numbers.
        if (bImmune)
        {
            bImmuneDamage = true;
        }
        else
        {
            fDamageTaken += _damage;
            nBlockedDamage += nTotalBlockDmg;
        }

        // The red potion saves the isMW unit once per SetUnit: HP is set to 1 and a heal of a
        // share of max HP is sent to the page.
        if (fCurrentHP <= 0 && isMW && GC.fRedPotion > 0 && !bRedPotion)
        {
            bRedPotion = true;
            fCurrentHP = 1;
            pageDefence.obj.OnUnitHeal(this, fFixMaxHP * GC.fRedPotion);
        }

        bool _goddessChange = CheckSkill(SkillKey.ePheonixGirl);

        // Lethal hits are checked in order: the PheonixGirl skill (used up, full HP), an Undead
        // stack, the PhoenixFeather relic for the isMW unit, death, or 1 HP for immortal units.
        // NaN HP counts as lethal.
        if (fCurrentHP <= 0 || double.IsNaN(fUnitHP))
        {
            if (_goddessChange)
            {
                pageDefence.obj.OnSkillAttack(this, SkillKey.ePheonixGirl);
                listUnitSkill.Remove(SkillKey.ePheonixGirl);

                fCurrentHP = fFixMaxHP;
                if (GC.option.bShowEffect)
                {
                    ParticleMgr.Play("Pheonix", transform.position);
                }
            }
            else if (CheckBuff(BuffKey.eUndead))
            {
                // Undead revival restores a share of max HP from rebirth and GC values, or 1 HP
                // when that share is zero.
                float nUndead = 0f;
                if (isMW && GC.CheckMWRebirth(MWRebirthKey.eRebeccaUndead))
                {
                    nUndead += GC.GetMWRebirthValue(MWRebirthKey.eRebeccaUndead);
                }
                if (!isHero && GC.fUndeadHealHP > 0f)
                {
                    nUndead += GC.fUndeadHealHP;
                }
                if (nUndead > 0)
                {
                    fCurrentHP = fFixMaxHP * nUndead;
                }
                else
                {
                    fCurrentHP = 1;
                }
                if (fGainRageOnUndead > 0)
                {
                    AddBuff(BuffKey.eRage, fFixAtk * fGainRageOnUndead, false, false);
                }
                if (!isHero)
                {
                    if (GC.fUndeadAddShieldChance > 0 && Random.Range(0f, 1f) < GC.fUndeadAddShieldChance)
                    {
                        AddBuff(BuffKey.eShield, 1);
                    }
                    if (GC.CheckRelic(RelicKey.eUndeadAddShield))
                    {
                        AddBuff(BuffKey.eShield, GC.GetRelicValue01ToInt(RelicKey.eUndeadAddShield));
                    }
                    if (GC.fGainRageOnUndead > 0)
                    {
                        AddBuff(BuffKey.eRage, fFixAtk * GC.fGainRageOnUndead, false, false);
                    }
                    if (GC.isBookRead(BookKey.eImmortal))
                    {
                        AddBuffByBook(BookKey.eImmortal);
                    }
                }
                if (CheckSkill(SkillKey.eFallenEliteKnight))
                {
                    AddBuff(BuffKey.eArmor, fFixMaxHP * GetSkillValue01(SkillKey.eFallenEliteKnight), false, false);
                }
                if (CheckSkill(SkillKey.eFallenEliteRoyalGuard))
                {
                    AddBuff(BuffKey.eHate, GetSkillValue01(SkillKey.eFallenEliteRoyalGuard));
                }
                // Spends the Undead stack that saved the unit.
                ReduceBuff(BuffKey.eUndead);
            }
            else if (isMW && GC.CheckRelic(RelicKey.ePhoenixFeather))
            {
                fCurrentHP = fFixMaxHP * GC.GetRelicValue01(RelicKey.ePhoenixFeather);
                AddBuff(BuffKey.eShield, 50);
                GC.InActiveRelic(RelicKey.ePhoenixFeather);
                if (GC.option.bShowEffect)
                {
                    ParticleMgr.Play("Pheonix", transform.position);
                }

                pageDefence.obj.AlertBox.InitAlert("<color='orange'>" + BData.GetRelic(RelicKey.ePhoenixFeather).strName + "</color>", GC.GetRelicDesc(RelicKey.ePhoenixFeather));
            }
            else if (!bImmortal)
            {
                SetState(State.eDead);
            }
            else
            {
                fCurrentHP = 1;
            }
        }
        // After-hit reactions run only for positive hits not blocked by a Shield, and only if the
        // unit survived.
        if (!isDead)
        {
            if (nOriginDmg > 0 && !bImmune)
            {
                if (CheckBuff(BuffKey.eShock))
                {
                    if (isHero && GC.fShockAddStiff > 0 && Random.Range(0f, 1f) < GC.fShockAddStiff)
                    {
                        AddBuff(BuffKey.eStiff, 1);
                    }
                    // A Recharge stack is spent in place of a Shock stack.
                    if (CheckBuff(BuffKey.eRecharge))
                    {
                        ReduceBuff(BuffKey.eRecharge, 1, true);
                    }
                    else
                    {
                        ReduceBuff(BuffKey.eShock, 1, true);
                    }
                }
                // Rebound turns the blocked amount into Rage and spends a Rebound stack.
                if (nTotalBlockDmg > 0 && CheckBuff(BuffKey.eRebound))
                {
                    AddBuff(BuffKey.eRage, nTotalBlockDmg, false, false);
                    ReduceBuff(BuffKey.eRebound);
                }
                if (GC.bStiffOnShock && isMoving && CheckBuff(BuffKey.eShock))
                {
                    SetStiffTime(0.5f, true);
                }

                SetCharShake(true);
                pageDefence.obj.OnUnitAfterDamaged(atk, this);
            }
        }
        return bImmune;
    }

    /// <summary>
    /// Moves along the current segment. A buff tick runs Regen and Poison once per second, even
    /// during a stiff stop. fMoveSpdFactor is 120 divided by the segment length, so a 240-unit
    /// segment at move speed 1 takes 2 s.
    /// </summary>
    void UpdateMoving()
    {
        fBuffTicker += Time.deltaTime;
        if (fBuffTicker > 1)
        {
            fBuffTicker--;
            CheckPreActionBuff();
        }

        if (fStiffTime > 0)
        {
            return;
        }

        // A zero-length segment ends at once instead of being interpolated.
        if (vStartWayPos == vNextWayPos)
        {
            MoveEnd();
            return;
        }

        fMoveTimer += Time.deltaTime * fMoveSpdFactor * fMoveSpeed;
        transform.position = Vector3.Lerp(vStartWayPos, vNextWayPos, fMoveTimer);
        if (fMoveTimer >= 1f)
        {
            MoveEnd();
        }
    }

    /// <summary>
    /// Snaps to the interpolated position without advancing time.
    /// </summary>
    public void ChangePosition()
    {
        transform.position = Vector3.Lerp(vStartWayPos, vNextWayPos, fMoveTimer);
        if (fMoveTimer >= 1f)
        {
            MoveEnd();
        }
    }

    public bool bReturned;
    public void MoveInterval()
    {

    }

    /// <summary>
    /// Moves to the next waypoint, or asks for a new path after the last one. The sprite flips only
    /// when the horizontal change exceeds 1. A hero marked eEnterRoom pauses at the first arrival
    /// and hands itself to the room, unless the room key is eNone.
    /// </summary>
    public void MoveEnd()
    {
        fMoveTimer = 0f;
        nMovePointIdx++;

        vStartWayPos = vNextWayPos;
        if (nMovePointIdx >= listMovePoint.Count)
        {
            SetState(State.eFindPath);
        }
        else
        {
            vNextWayPos = listMovePoint[nMovePointIdx];
            if (vStartWayPos.x - vNextWayPos.x > 1)
            {
                srChildSprite.flipX = false;
            }
            else if (vStartWayPos.x - vNextWayPos.x < -1)
            {
                srChildSprite.flipX = true;
            }
            fMoveSpdFactor = 120f / Vector3.Distance(vStartWayPos, vNextWayPos);
            
            if (isHero)
            {
                if (eMoving.Equals(MovingState.eEnterRoom))
                {
                    if (!nowArea.scRoom.eRoom.Equals(RoomKey.eNone))
                    {
                        eMoving = MovingState.ePause;
                        nowArea.scRoom.OnUnitRoomEnter(this);
                    }
                    else
                    {
                        eMoving = MovingState.eNone;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Heroes count battle time here (boss time inside eDarkRoad). Each full attack cycle picks an
    /// action: ready active skills are tried in order, each with fActiveSkillChance, unless the
    /// unit has Fear. At chance 0.1 with two ready skills: 10% first skill, 9% second, 81% basic
    /// attack.
    /// </summary>
    void UpdateBattle()
    {
        if (nowArea == null)
        {
            return;
        }

        if (isHero)
        {
            if (!nowArea.scRoom.eRoom.Equals(RoomKey.eDarkRoad))
            {
                fBattleTime += Time.deltaTime;
            }
            else
            {
                fBossBattleTime += Time.deltaTime;
            }
        }

        if (fBattleTime < fBattleTimer)
        {
            fAttackTimer += Time.deltaTime;

            // A loop, so several actions can fire in one frame when the cycle is shorter than the
            // frame time.
            while (fAttackTimer >= fAttackCycle)
            {
                fAttackTimer -= fAttackCycle;

                SkillKey eSkill = SkillKey.eAttack;
                if (!CheckBuff(BuffKey.eFear))
                {
                    for (int i = 0; i < listActiveSkill.Count; i++)
                    {
                        if (CheckCooldown(listActiveSkill[i]))
                        {
                            continue;
                        }
                        if (GC.GetRandom(0f, 1f) > fActiveSkillChance)
                        {
                            continue;
                        }
                        eSkill = listActiveSkill[i];
                        break;
                    }
                }
                else
                {
                    pageDefence.obj.ShowUnitStateText(strFear, transform.position);
                }
                // Regen and Poison tick before each action. Poison may kill the unit, which then
                // skips the action.
                CheckPreActionBuff();
                if (isDead)
                {
                    return;
                }

                pageDefence.obj.OnUnitAction(this, eSkill);

                if (eSkill != SkillKey.eAttack)
                {
                    SetSkillCooldown(eSkill);
                }
            }
        }
        else
        {
            // When the random battle time runs out, the page takes the unit out of the battle.
            pageDefence.obj.OnUnitBattleLeave(this, nowArea.uAreaUID);
        }
    }

    public bool CheckCooldown(SkillKey eSkill)
    {
        if (dictSkillCooldown.ContainsKey(eSkill))
        {
            return dictSkillCooldown[eSkill] > 0;
        }
        return false;
    }
    /// <summary>
    /// Sets a skill's cooldown in actions; monsters multiply it by GC.nMonsterSkillCoolDownInc. A
    /// 3-action cooldown doubled is 6, and OnUnitEndAction lowers it by nCooldownCounter each
    /// action.
    /// </summary>
    public void SetSkillCooldown(SkillKey eSkill)
    {
        if (!dictSkillCooldown.ContainsKey(eSkill))
        {
            dictSkillCooldown.Add(eSkill, 0);
            listSkillCooldown.Add(eSkill);
        }
        int nCooldown = BData.GetSkill(eSkill).nCooldown;
        if (isMonster)
        {
            nCooldown *= GC.nMonsterSkillCoolDownInc;
        }
        dictSkillCooldown[eSkill] = nCooldown;
    }

    Coroutine crAttackMotion;
    static readonly string strAttackSpeed = "AttackSpeed";
    /// <summary>
    /// Stops any running lunge first. A new one starts only when enabled and the unit is not dead.
    /// </summary>
    public void SetAttackMotion(bool bEnable)
    {
        if (crAttackMotion != null)
        {
            StopCoroutine(crAttackMotion);
        }
        if (bEnable && eState != State.eDead)
        {
            animator.SetTrigger(strTriggerAtk);
            crAttackMotion = StartCoroutine(ShowAttackMotion());
        }
    }

    /// <summary>
    /// Lunges 30 units inside eDarkRoad, or 12 elsewhere, toward the enemy side (heroes to -x,
    /// monsters to +x) with exponential easing, then returns to the anchor. The progress rate is
    /// 2.4 × (0.75 + 0.25 × fAspBonus) per second, so at fAspBonus 1 the lunge takes about 0.42 s.
    /// </summary>
    IEnumerator ShowAttackMotion()
    {
        double fAttackMotionTime = 0;

        double tempX = 0;

        float tempSize = nowArea.scRoom.eRoom == RoomKey.eDarkRoad ? 30f : 12f;

        Vector3 t = Vector3.one;
        while (fAttackMotionTime < 1)
        {
            fAttackMotionTime += Time.deltaTime * (0.75 + fAspBonus * 0.25) * 2.4f;



            tempX = vMyObjDefalutPos.x + ((isHero ? -tempSize : tempSize) * Easing.Exponential.Out(fAttackMotionTime));



            t.x = (float)tempX; t.y = vMyObjDefalutPos.y;
            transform.position = t;
            yield return null;
        }
        transform.position = vMyObjDefalutPos;

        yield break;
    }

    /// <summary>
    /// Plans a new path from the current position and resumes walking with no pending room entry.
    /// </summary>
    public void BattleLeave()
    {
        vStartWayPos = transform.position;
        listMovePoint = nowArea.GetMovePoint(vStartWayPos, 0f);
        eMoving = MovingState.eNone;
        SetState(State.eMoving);
    }

    /// <summary>
    /// Heroes are tossed along a sine arc: progress grows at rate (2 − progress), fading starts
    /// after 0.75, and the page destroys the hero after 0.95. One death sound is picked the first
    /// time. Monsters fade at 0.8 alpha per second (about 1.25 s) and are deactivated; the isMW
    /// unit's death ends the game.
    /// </summary>
    void UpdateDead()
    {
        if (isHero)
        {
            fDieActionTime = Mathf.Clamp(fDieActionTime + Time.deltaTime * (2f-fDieActionTime*1), 0f, 1f);
            if (fDieMoveX != 0) { vDieDiffPos.y = fDieMoveY * Mathf.Sin(fDieActionTime * 3.141592f); }

            vDieDiffPos.x = fDieMoveX * fDieActionTime * 1;

            vRealPos = vDieDefPos + vDieDiffPos;
            transform.position = vRealPos;

            if (fDieActionTime > 0.75f)
            {
                clDead.a = 1 - (fDieActionTime - 0.75f) * 4;
                srChildSprite.color = clDead;
            }
            if (!isDeadFx)
            {
                isDeadFx = true;
                // When GC.option.bGentleman is false, one of the strDeadGentle clips is played,
                // otherwise one of the strDeadNormal clips.
                if (!GC.option.bGentleman)
                {
                    switch (GC.GetRandom(0, 4))
                    {
                        case 0: UIMgr.PlaySoundOneShot(strDeadGentle01, 0.15f); break;
                        case 1: UIMgr.PlaySoundOneShot(strDeadGentle02, 0.15f); break;
                        case 2: UIMgr.PlaySoundOneShot(strDeadGentle03, 0.15f); break;
                        case 3: UIMgr.PlaySoundOneShot(strDeadGentle04, 0.15f); break;
                        default: UIMgr.PlaySoundOneShot(strDeadGentle01, 0.15f); break;
                    }
                }
                else
                {
                    switch (GC.GetRandom(0, 3))
                    {
                        case 0: UIMgr.PlaySoundOneShot(strDeadNormal01, 0.15f); break;
                        case 1: UIMgr.PlaySoundOneShot(strDeadNormal02, 0.15f); break;
                        case 2: UIMgr.PlaySoundOneShot(strDeadNormal03, 0.15f); break;
                        default: UIMgr.PlaySoundOneShot(strDeadNormal01, 0.15f); break;
                    }
                }
            }

            if (fDieActionTime > 0.95f)
            {
                pageDefence.obj.OnHeroDestroy(this);
            }
        }
        else
        {
            Color cl = srChildSprite.color; cl.a -= Time.deltaTime * 0.8f;
            srChildSprite.color = cl;
            if (cl.a <= 0)
            {
                gameObject.SetActive(false);
                if (isMW)
                {
                    pageDefence.obj.GameOver();
                }
            }
        }
    }
    /// <summary>
    /// Resets the sprite colour and offset before any new shake. With effects off, or with bEnable
    /// false, it stops there.
    /// </summary>
    public void SetCharShake(bool bEnable)
    {
        if (crShake != null)
        {
            StopCoroutine(crShake);
        }
        if ((GC.option.bShowEffect == false)) { return; }
        srChildSprite.color = Color.white;
        trChildSprite.localPosition = Vector3.zero;
        if (!bEnable)
        {
            return;
        }

        crShake = StartCoroutine(StartCharShake());
    }

    Coroutine crShake;

    /// <summary>
    /// About 0.4 s: the tint goes from red back to white while the sprite shakes sideways, with up
    /// to 10 units of sway that shrinks to zero.
    /// </summary>
    IEnumerator StartCharShake()
    {
        float fTime = 0;
        Color crTemp = Color.red;
        Vector3 v3Pos = Vector3.zero;
        while (fTime < 1)
        {
            fTime = Mathf.Min(fTime + Time.deltaTime * 2.5f, 1f);

            crTemp.g = crTemp.b = fTime * fTime;

            v3Pos.x = Mathf.Sin(fTime * 10 * 3.141592f) * (1 - fTime) * 10;

            trChildSprite.localPosition = v3Pos;

            srChildSprite.color = crTemp;
            yield return null;
        }
        srChildSprite.color = Color.white;
        trChildSprite.localPosition = Vector3.zero;
        yield break;
    }

    /// <summary>
    /// A dead unit with no HP ignores every state change. Setting the current state again does
    /// nothing, so OnStateChanged runs only on real changes.
    /// </summary>
    public void SetState(State _eState, Area trStartPos = null)
    {
        if (eState == State.eDead && fCurrentHP <= 0) { return; }

        if (eState != _eState)
        {
            OnStateChanged(_eState, trStartPos);
        }
    }

    /// <summary>
    /// Must run before the action so OnUnitEndAction knows which statuses to spend.
    /// </summary>
    public void OnStartAction()
    {
        bHasteUsed = CheckBuff(BuffKey.eHaste);
        bSlowUsed = CheckBuff(BuffKey.eSlow);
        bConfuseUsed = CheckBuff(BuffKey.eConfuse);
        bStunUsed = CheckBuff(BuffKey.eStun);
        bFocusUsed = CheckBuff(BuffKey.eFocus);
        bWeakUsed = CheckBuff(BuffKey.eWeak);
        bFeebleUsed = CheckBuff(BuffKey.eFeeble);
        bFearUsed = CheckBuff(BuffKey.eFear);
        bEntangleUsed = CheckBuff(BuffKey.eEntangle);
        bCharmUsed = CheckBuff(BuffKey.eCharm);
        bTauntUsed = CheckBuff(BuffKey.eTaunt);
        bBlindUsed = CheckBuff(BuffKey.eBlind);
        bPeaceUsed = CheckBuff(BuffKey.ePeace);
    }

    /// <summary>
    /// Runs after each action. After 540 s of boss battle, each hero action grants Swift, Hate and
    /// Attack. Statuses from the snapshot lose a stack, cooldowns drop, and per-action global
    /// effects apply.
    /// </summary>
    public void OnUnitEndAction()
    {
        if (isDead)
        {
            return;
        }

        if (isHero)
        {
            if (fBossBattleTime >= 540f)
            {
                // 헤이트, 신속, 공격력 부여
                AddBuff(BuffKey.eSwift, 2, true);
                AddBuff(BuffKey.eHate, 1, true);
                AddBuff(BuffKey.eAttack, GC.nRefDay, true);
            }
        }
        if (bHasteUsed)
        {
            ReduceBuff(BuffKey.eHaste, 1, true);
        }
        if (bSlowUsed)
        {
            ReduceBuff(BuffKey.eSlow, 1, true);
        }
        if (bConfuseUsed)
        {
            ReduceBuff(BuffKey.eConfuse, 1, true);
        }
        if (bStunUsed)
        {
            ReduceBuff(BuffKey.eStun);
        }
        if (bFocusUsed)
        {
            ReduceBuff(BuffKey.eFocus, 1, true);
        }
        if (bWeakUsed)
        {
            ReduceBuff(BuffKey.eWeak, 1, true);
        }
        if (bFeebleUsed)
        {
            ReduceBuff(BuffKey.eFeeble, 1, true);
        }
        if (bFearUsed)
        {
            ReduceBuff(BuffKey.eFear);
        }
        if (bEntangleUsed)
        {
            ReduceBuff(BuffKey.eEntangle);
        }
        if (bCharmUsed)
        {
            ReduceBuff(BuffKey.eCharm);
        }
        if (bTauntUsed)
        {
            ReduceBuff(BuffKey.eTaunt);
        }
        if (bBlindUsed)
        {
            ReduceBuff(BuffKey.eBlind);
        }
        if (bPeaceUsed)
        {
            ReduceBuff(BuffKey.ePeace);
        }

        for (int i = 0; i < listSkillCooldown.Count; i++)
        {
            if (dictSkillCooldown[listSkillCooldown[i]] > 0)
            {
                dictSkillCooldown[listSkillCooldown[i]] -= nCooldownCounter;
            }
        }

        if (isHero)
        {
            if (GC.dHeroGainBurnOnAction > 0)
            {
                AddBuff(BuffKey.eBurn, GC.dHeroGainBurnOnAction, false, false);
            }
            if (GC.dHeroGainSlowOnAction > 0)
            {
                AddBuff(BuffKey.eSlow, GC.dHeroGainSlowOnAction, false, false);
            }
            if (GC.dHeroGainFrostbiteOnAction > 0)
            {
                AddBuff(BuffKey.eFrostbite, GC.dHeroGainFrostbiteOnAction, false, false);
            }
        }
        else
        {
            if (GC.dMonGainOverweightOnAction > 0)
            {
                AddBuff(BuffKey.eOverweight, GC.dMonGainOverweightOnAction, false, false);
                // Monsters with Overweight lose HP based on missing HP times the Overweight
                // stacks, passed through CalcTakeDamage and SetDamage.
                if (CheckBuff(BuffKey.eOverweight))
                {
                    SetDamage(CalcTakeDamage((fFixMaxHP - fCurrentHP) * GC.fMonsterLoseHPBaseOnOverweightOnAction * GetBuffStack(BuffKey.eOverweight), SkillKey.eNone, false, DamageSource.eNone));
                }
            }
            if (GC.dMonGainPoisonBasedOnHPOnAction > 0)
            {
                AddBuff(BuffKey.ePoison, fFixMaxHP * GC.dMonGainPoisonBasedOnHPOnAction, false, false);
            }
            if (GC.fMonGainBurnBaseOnAtkOnAction > 0)
            {
                AddBuff(BuffKey.eBurn, GC.fMonGainBurnBaseOnAtkOnAction * fFixAtk, false, false);
            }
            if (GC.dMonGainRegenOnAction > 0)
            {
                AddBuff(BuffKey.eRegen, GC.dMonGainRegenOnAction, false, false);
            }
            if (GC.fMonHealOnAction > 0)
            {
                if (fCurrentHP < fFixMaxHP * 0.5)
                {
                    AddBuff(BuffKey.eAbsorb, GC.dMonGainAbsrobOnActionWhenHalfHP, false, false);
                }

                pageDefence.obj.OnUnitHeal(this, (fFixMaxHP - fCurrentHP) * GC.fMonHealOnAction, null);
            }
        }
    }

    /// <summary>
    /// eState is set before the page check, so the state changes even without a battle page.
    /// </summary>
    public virtual void OnStateChanged(State _eState, Area trStartPos = null)
    {
        eState = _eState;
        if (pageDefence.obj == null)
        {
            return;
        }

        switch (eState)
        {
            // Requires trStartPos. The nested switch to eMoving runs before nowArea is set to the
            // start area.
            case State.eStart:
                fMoveTimer = 0f;
                eMoving = MovingState.eNone;
                transform.position = trStartPos.vCenterWorld;
                listMovePoint.Clear();
                vMyObjDefalutPos = vStartWayPos = transform.position;
                vNextWayPos = Vector2.zero;
                listMovePoint.AddRange(trStartPos.GetMovePoint(vMyObjDefalutPos, 0f));
                SetState(State.eMoving);
                srChildSprite.flipX = false;
                nowArea = trStartPos;
                break;
            case State.eNone:
                srChildSprite.sortingOrder = nDefalutSortOrder;
                break;
            // Moves to the area the page returns next. Entering a room marks eEnterRoom, and fight
            // rooms get the room's entrance inserted as the first waypoint.
            case State.eFindPath:
                eMoving = MovingState.eNone;
                vStartWayPos = vNextWayPos;
                nowArea = pageDefence.obj.GetNextArea(nowArea == null ? 0 : nowArea.uAreaUID, vStartWayPos);

                if (nowArea != null)
                {
                    listMovePoint = nowArea.GetMovePoint(vStartWayPos, fRoomRoamingRegist);
                    if (nowArea.scRoom != null)
                    {
                        eMoving = MovingState.eEnterRoom;
                        if (nowArea.scRoom.eType.Equals(RoomType.eFight))
                        {
                            listMovePoint.Insert(0, nowArea.GetNearRoomInoutPos(vStartWayPos));
                        }
                    }
                }

                SetState(State.eMoving);
                break;
            case State.eBattle:
                animator.SetBool(strBoolMoving, false);
                srChildSprite.flipX = isHero ? false : true;
                fBattleTime = 0;
                fBossBattleTime = 0;
                fBattleTimer = GC.GetRandom(15f, 30f);
                break;
            // Starts from the first waypoint unless paused; a paused unit resumes its current
            // segment. The speed factor is recomputed from the segment length.
            case State.eMoving:
                SetAttackMotion(false);
                animator.SetBool(strBoolMoving, true);
                if (eMoving != MovingState.ePause)
                {
                    nMovePointIdx = 0;
                    vNextWayPos = listMovePoint[nMovePointIdx];
                }
                fMoveTimer = 0f;
                fMoveSpdFactor = 120f / Vector3.Distance(vStartWayPos, vNextWayPos);
                vRealPos = vStartWayPos;
                break;
            // Sets HP to 0 and stops the lunge and shake. Heroes roll a new toss arc; for example,
            // X 160 gives Y 140 − 40 = 100. The page is then told of the death.
            case State.eDead:
                {
                    fCurrentHP = 0;
                    animator.speed = 1f;
                    SetAttackMotion(false);
                    SetCharShake(false);
                    if (isHero)
                    {
                        vDieDefPos = transform.position;
                        fDieMoveX = GC.GetRandom(120f, 180f);
                        fDieMoveY = 140f - fDieMoveX * 0.25f;
                        HpBarGreen.gameObject.SetActive(false);
                        HpBarRed.gameObject.SetActive(false);
                        animator.SetTrigger("trigger_die");

                    }
                    pageDefence.obj.OnUnitDead(this);
                }
                break;
        }
    }
    /// <summary>
    /// Kills the unit outright, skipping SetDamage's revival checks; immortal units drop to 1 HP
    /// instead.
    /// </summary>
    public void SetExecuted()
    {
        if (isDead) { return; }
        if(!bImmortal)
        {
            fCurrentHP = 0;
            fCurrentHpRate = 0;
            SetState(State.eDead);
        }
        else
        {
            fCurrentHP = 1;
        }

    }

    /// <summary>
    /// Builds a batch from the book's table. Dictionary.Add throws if the table repeats a key.
    /// </summary>
    public void AddBuffByBook(BookKey eBook)
    {
        dictBookAddBuff.Clear();

        BookData bd = BData.GetBook(eBook);
        for (int i = 0; i < bd.arrBuffKey.Length; i++)
        {
            dictBookAddBuff.Add(bd.arrBuffKey[i], bd.arrBuffVal[i]);
        }
        AddBuff(dictBookAddBuff);
    }
    public void AddBuff(PowerKey ePower)
    {
        dictPowerAddBuff.Clear();

        PowerData pd = BData.GetPower(ePower);
        for (int i = 0; i < pd.arrBuffKey.Length; i++)
        {
            dictPowerAddBuff.Add(pd.arrBuffKey[i], pd.arrBuffValue[i]);
        }
        AddBuff(dictPowerAddBuff);
    }
    public void AddBuff(SkillKey eSkill, Unit caster)
    {
        dictSkillAddBuff.Clear();

        SkillData sd = BData.GetSkill(eSkill);
        for (int i = 0; i < sd.arrBuffKey.Length; i++)
        {
            // Each buff gets its table value plus, when its attack factor is positive, the ceiling
            // of that factor times the caster's attack.
            dictSkillAddBuff.Add(sd.arrBuffKey[i], sd.arrBuffValue[i] + (sd.arrBuffAtkFac[i] > 0 ? System.Math.Ceiling(sd.arrBuffAtkFac[i] * caster.fFixAtk) : 0));
        }

        // Adds Rage equal to the batch's Vamp entry. That entry must exist in this skill's data,
        // or the indexer throws.
        if (eSkill == SkillKey.eFallenElitePriest && CheckBuff(BuffKey.eBerserk))
        {
            dictSkillAddBuff.Add(BuffKey.eRage, dictSkillAddBuff[BuffKey.eVamp]);
        }

        // The skill's listed buffs are removed after the new ones are added.
        AddBuff(dictSkillAddBuff);

        for (int i = 0; i < sd.listRemoveBuff.Count; i++)
        {
            RemoveBuffByType(sd.listRemoveBuff[i]);
        }
    }

    public void AddBuff(Room room)
    {
        dictRoomAddBuff.Clear();

        for (int i = 0; i < room.arrBuffKey.Length; i++)
        {
            dictRoomAddBuff.Add(room.arrBuffKey[i], room.arrBuffValue[i]);
        }
        AddBuff(dictRoomAddBuff);
    }

    /// <summary>
    /// Applies a batch in order. An eDispel key removes all debuffs, and an eRemove key removes all
    /// helpful buffs; either one ends the batch, so later entries are skipped.
    /// </summary>
    public void AddBuff(Dictionary<BuffKey, double> dict)
    {
        if (dict.Count < 1) { return; }

        listBuffKeys.Clear();
        listBuffValues.Clear();
        listBuffKeys.AddRange(dict.Keys);
        listBuffValues.AddRange(dict.Values);

        for (int i = 0; i < listBuffKeys.Count; i++)
        {
            if (listBuffKeys[i].Equals(BuffKey.eDispel))
            {
                RemoveDebuffAll();
                return;
            }
            if (listBuffKeys[i].Equals(BuffKey.eRemove))
            {
                RemoveBuffAll();
                return;
            }
            AddBuff(listBuffKeys[i], listBuffValues[i]);
        }
    }
    public void AddBuff(BuffKey eType, float fValue)
    {
        AddBuff(eType, fValue, false, false);
    }
    /// <summary>
    /// Adds nValue stacks of eType. Zero is ignored. The steps are: global buff or debuff scaling,
    /// miss chances, immunity, replacement rules, Immune and Curse checks unless bForce, diminish
    /// resistance, value bonuses unless bStatic, side triggers, and finally storing the stack.
    /// </summary>
    public void AddBuff(BuffKey eType, double nValue, bool bForce = false, bool bStatic = false)
    {
        if (nValue == 0)
        {
            return;
        }
        if (BData.IsBuff(eType))
        {
            nValue *= isHero ? GC.fBonusBuffHero : GC.fBonusBuffMonster;
        }
        else if (BData.IsDebuff(eType))
        {
            nValue *= isHero ? GC.fBonusDebuffHero : GC.fBonusDeBuffMonster;
        }

        if (isMonster && BData.IsBuff(eType) && GC.fMonsterBuffAddMissChance > 0 && GC.fMonsterBuffAddMissChance > GC.GetRandom(0f, 1f))
        {
            bImmuneBuff = true;
            return;
        }

        if (isHero && BData.IsDebuff(eType) && GC.fHeroDebuffAddMissChance > 0 && GC.fHeroDebuffAddMissChance > GC.GetRandom(0f, 1f))
        {
            bImmuneBuff = true;
            return;
        }

        // Only positive values are refused, so a negative add still lowers the stack.
        if (listImmune.Contains(eType) && nValue > 0)
        {
            bImmuneBuff = true;
            return;
        }

        if (listBuffReplaceOrigin.Count == 0)
        {
            listBuffReplaceOrigin.Add(eType);
        }
        bBuffReplaced = false;
        // Infinity Roop 예방
        if (dictReplaceBuff.ContainsKey(eType) && !listBuffReplaceOrigin.Contains(dictReplaceBuff[eType]))
        {
            listBuffReplaceOrigin.Add(dictReplaceBuff[eType]);
            AddBuff(dictReplaceBuff[eType], nValue, bForce);
            bBuffReplaced = true;

        }
        if (nFearToUndead > 0 && eType == BuffKey.eFear && !listBuffReplaceOrigin.Contains(BuffKey.eUndead))
        {
            listBuffReplaceOrigin.Add(BuffKey.eUndead);
            AddBuff(BuffKey.eUndead, nFearToUndead);
            bBuffReplaced = true;
        }
        if (bRegenToDoubleArmor && eType == BuffKey.eRegen && !listBuffReplaceOrigin.Contains(BuffKey.eArmor))
        {
            listBuffReplaceOrigin.Add(BuffKey.eArmor);
            AddBuff(BuffKey.eArmor, nValue * 2, false, false);
            bBuffReplaced = true;
        }
        if (fBSPCChangeToArmorChance > 0 && (eType == BuffKey.ePoison || eType == BuffKey.eBurn || eType == BuffKey.eShock || eType == BuffKey.eCorpsebomb))
        {
            if (!listBuffReplaceOrigin.Contains(BuffKey.eArmor) && Random.Range(0f, 1f) < fBSPCChangeToArmorChance)
            {
                listBuffReplaceOrigin.Add(BuffKey.eArmor);
                AddBuff(BuffKey.eArmor, nValue, false, false);
                bBuffReplaced = true;
            }
        }
        if (nGainHateImortalRageOnUndead > 0 && eType == BuffKey.eUndead)
        {
            if (!listBuffReplaceOrigin.Contains(BuffKey.eHate))
            {
                listBuffReplaceOrigin.Add(BuffKey.eHate);
                AddBuff(BuffKey.eHate, nGainHateImortalRageOnUndead);
            }
            if (!listBuffReplaceOrigin.Contains(BuffKey.eImmortalRage))
            {
                listBuffReplaceOrigin.Add(BuffKey.eImmortalRage);
                AddBuff(BuffKey.eImmortalRage, nGainHateImortalRageOnUndead);
            }
        }
        if (isHero && GC.nDazeOnStun > 0 && eType == BuffKey.eStun && !listBuffReplaceOrigin.Contains(BuffKey.eDaze))
        {
            listBuffReplaceOrigin.Add(BuffKey.eDaze);
            AddBuff(BuffKey.eDaze, GC.nDazeOnStun);
        }
        if (nGainImmuneInsteadCurse > 0 && eType == BuffKey.eCurse && !listBuffReplaceOrigin.Contains(BuffKey.eShield))
        {
            listBuffReplaceOrigin.Add(BuffKey.eImmune);
            AddBuff(BuffKey.eImmune, nGainImmuneInsteadCurse);
            bBuffReplaced = true;
        }
        if (bBuffReplaced)
        {
            return;
        }

        // A debuff on a unit with Immune spends one Immune stack and is refused. Curse instead
        // spends Immune equal to its value: 3 Curse against 5 Immune leaves 2 Immune; 7 against 5
        // clears Immune and adds 2 Curse. Helpful buffs and Curse interact the same way, with
        // roles swapped.
        if (!bForce)
        {
            if (BData.IsDebuff(eType) && CheckBuff(BuffKey.eImmune))
            {
                bool bReducedImmune = true;

                if (isHero)
                {
                    switch (eType)
                    {
                        case BuffKey.eBurn:
                            if (GC.fIgnoreBurnImmune > 0 && GC.GetRandom(0f, 1f) < GC.fIgnoreBurnImmune)
                            {
                                bReducedImmune = false;
                            }
                            break;
                        case BuffKey.ePoison:
                            if (GC.fIgnorePosionImmune > 0 && GC.GetRandom(0f, 1f) < GC.fIgnorePosionImmune)
                            {
                                bReducedImmune = false;
                            }
                            break;
                        case BuffKey.eBetray:
                            if (GC.fIgnoreBetrayImmune > 0 && GC.GetRandom(0f, 1f) < GC.fIgnoreBetrayImmune)
                            {
                                bReducedImmune = false;
                            }
                            break;
                        case BuffKey.eCharm:
                            if (GC.fIgnoreCharmImmune > 0 && GC.GetRandom(0f, 1f) < GC.fIgnoreCharmImmune)
                            {
                                bReducedImmune = false;
                            }
                            break;
                    }
                }

                if (bReducedImmune)
                {
                    if (eType == BuffKey.eCurse)
                    {
                        if (GetBuffStack(BuffKey.eImmune) >= nValue)
                        {
                            ReduceBuff(BuffKey.eImmune, nValue, true);
                            bImmuneBuff = true;
                            return;
                        }
                        else
                        {
                            nValue -= GetBuffStack(BuffKey.eImmune);
                            ReduceBuff(BuffKey.eImmune, GetBuffStack(BuffKey.eImmune), true);
                        }
                    }
                    else
                    {
                        ReduceBuff(BuffKey.eImmune, 1, true);
                        bImmuneBuff = true;
                        return;
                    }
                }
            }
            else if (BData.IsBuff(eType) && CheckBuff(BuffKey.eCurse))
            {
                if (eType == BuffKey.eImmune)
                {
                    if (GetBuffStack(BuffKey.eCurse) >= nValue)
                    {
                        ReduceBuff(BuffKey.eCurse, nValue, true);
                        bImmuneBuff = true;
                        return;
                    }
                    else
                    {
                        nValue -= GetBuffStack(BuffKey.eCurse);
                        ReduceBuff(BuffKey.eCurse, GetBuffStack(BuffKey.eCurse), true);
                    }
                }
                else
                {
                    ReduceBuff(BuffKey.eCurse, 1, true);
                    bImmuneBuff = true;
                    return;
                }
            }
        }
        // Reaching this point ends the replacement chain.
        listBuffReplaceOrigin.Clear();
        if (GC.isPlayingChallenge(ChallengeBattleKey.eMetronome) && (eType == BuffKey.eHaste || eType == BuffKey.eSlow)) { return; }

        if (isHero && GC.nAddStackStiffStunEntangle > 0 && (eType == BuffKey.eStun || eType == BuffKey.eStiff || eType == BuffKey.eEntangle)){
            nValue += GC.nAddStackStiffStunEntangle;
        }

        // Resist chance is the built-up diminish plus the per-stack rate times the stacks held. A
        // refused add lowers the buildup by 0.1; an accepted one raises it by rate × fDiminsh ×
        // value. With rate 0.05 on a boss, adding 3 stacks adds 0.3.
        if (BData.GetBuff(eType).fDiminish > 0)
        {
            float diminisher = GC.GetRandom(0f, 1f);
            if (diminisher < GetDiminish(eType))
            {
                ReduceDiminish(eType, nValue);
                bImmuneBuff = true;
                return;
            }
            else
            {
                AddDiminish(eType, nValue);
            }
        }


        // AddBuff Effect..
        if (nValue > 0 && !bStatic)
        {
            switch (eType)
            {
                case BuffKey.eSeed:
                    if (GC.fSeedAddSeedChance > 0 && Random.Range(0f, 1f) < GC.fSeedAddSeedChance) { nValue++; }
                    break;
                case BuffKey.eRage:
                    if (fBonusBuffRage > 1f)
                    {
                        nValue *= fBonusBuffRage;
                    }
                    break;
                case BuffKey.eRegen:
                    if (fBonusBuffRegen > 1f)
                    {
                        nValue *= fBonusBuffRegen;
                    }
                    break;
                case BuffKey.eArmor:
                    if (fBonusBuffArmor > 1f)
                    {
                        nValue *= fBonusBuffArmor;
                    }
                    break;
                case BuffKey.ePoison:
                    if (fBonusBuffPoison > 1f)
                    {
                        nValue *= fBonusBuffPoison;
                    }
                    break;
                case BuffKey.eBurn:
                    if (fBonusBuffBurn > 1f)
                    {
                        nValue *= fBonusBuffBurn;
                    }
                    break;
                case BuffKey.eCorpsebomb:
                    if (fBonusBuffCorpse > 1f)
                    {
                        nValue *= fBonusBuffCorpse;
                    }
                    break;
                case BuffKey.eShock:
                    if (fBonusBuffShock > 1f)
                    {
                        nValue *= fBonusBuffShock;
                    }
                    if (GC.fShockBonusPerRecharge > 0 && CheckBuff(BuffKey.eRecharge))
                    {
                        // Each Recharge stack raises new Shock by GC's share. For example, 10
                        // Shock with 2 Recharge at 0.1 becomes 12.
                        nValue += nValue * GetBuffStack(BuffKey.eRecharge) * GC.fShockBonusPerRecharge;
                    }
                    break;
            }
            if (bDoubleShockOnVulnerable && CheckBuff(BuffKey.eVulnerable) && eType == BuffKey.eShock)
            {
                nValue *= 2;
            }
            if (isHero)
            {
                if (GC.bHeroDoubleBurn && eType == BuffKey.eBurn) { nValue *= 2; }
                if (GC.bHeroDoublePoison && eType == BuffKey.ePoison) { nValue *= 2; }
                if (GC.bHeroDoubleSlow && eType == BuffKey.eSlow) { nValue *= 2; }
                if (GC.bHeroDoubleShock && eType == BuffKey.eShock) { nValue *= 2; }
                if (GC.bHeroDoubleCorpsebomb && eType == BuffKey.eCorpsebomb) { nValue *= 2; }
            }
        }

        if (isHero)
        {
            if (eType == BuffKey.eCharm
               && GC.nCharmAddVulnerable > 0)
            {
                AddBuff(BuffKey.eVulnerable, GC.nCharmAddVulnerable);
            }
            if (eType == BuffKey.eBurn
               && GC.fBurnReduceArmor > 0
               && CheckBuff(BuffKey.eArmor))
            {
                double nCurr = nValue * GC.fBurnReduceArmor;
                ReduceBuff(BuffKey.eArmor, nCurr, true);
            }
            if (GC.bHeroGainHateSwiftOnDebuffWithCurseFear
               && (eType == BuffKey.eCurse || eType == BuffKey.eFear))
            {
                AddBuff(BuffKey.eHate, nValue);
                AddBuff(BuffKey.eSwift, nValue);
            }
        }
        else
        {
            // Rage gains on the isMW unit heal it and may be raised while Focused; forced adds
            // skip these effects.
            if (!bForce)
            {
                if (eType == BuffKey.eRage)
                {
                    if (isMW)
                    {
                        if (GC.fMWHealOnRage > 0)
                        {
                            pageDefence.obj.OnUnitHeal(this, fUnitMaxHP * GC.fMWHealOnRage);
                        }
                        if (GC.fMWMoreRageOnFocus > 0 && CheckBuff(BuffKey.eFocus) && !bStatic)
                        {
                            nValue *= 1f + GC.fMWMoreRageOnFocus;
                        }
                    }
                }
                else if (!isHero && eType == BuffKey.eBloodlust && GC.fAddRagePropVampOnBloodlust > 0 && CheckBuff(BuffKey.eVamp))
                {
                    AddBuff(BuffKey.eRage, System.Math.Max(1, GetBuffStack(BuffKey.eVamp) * GC.fAddRagePropVampOnBloodlust));
                }
            }
            if (GC.fAtkToRageOnHaste > 0 && eType == BuffKey.eHaste)
            {
                AddBuff(BuffKey.eRage, System.Math.Ceiling(fFixAtk * GC.fAtkToRageOnHaste), false, false);
            }
            if (GC.nVampAddRage > 0 && eType == BuffKey.eVamp && !bForce)
            {
                // Forced, so the Rage added here skips the unforced Rage effects.
                AddBuff(BuffKey.eRage, GC.nVampAddRage, true);
            }
            if (GC.nAbsorbAddBlock > 0 && eType == BuffKey.eAbsorb && nValue > 0)
            {
                AddBuff(BuffKey.eBlock, GC.nAbsorbAddBlock);
            }
            if (GC.nSlowAddFrostbite > 0 && eType.Equals(BuffKey.eSlow))
            {
                AddBuff(BuffKey.eFrostbite, GC.nSlowAddFrostbite);
            }
        }

        // NaN results reset the stack to 0.
        arrUnitBuff[(int)eType] += nValue;
        if (double.IsNaN(arrUnitBuff[(int)eType])) { arrUnitBuff[(int)eType] = 0; }
        // Stat keys may stay negative. With Spore, Poison is also sent to the area; with Leakage,
        // Shock is. Each spend one stack. Other keys are clamped at 0.
        switch (eType)
        {
            case BuffKey.eAttack:
            case BuffKey.eDefence:
            case BuffKey.eHP:
                break;
            case BuffKey.ePoison:
                if (nowArea != null && CheckBuff(BuffKey.eSpore) && !bStatic)
                {
                    pageDefence.obj.GiveBuffToArea(isHero, nowArea.uAreaUID, BuffKey.ePoison, nValue, true);
                    ReduceBuff(BuffKey.eSpore);
                }
                break;
            case BuffKey.eShock:
                if (nowArea != null && CheckBuff(BuffKey.eLeakage) && !bStatic)
                {
                    pageDefence.obj.GiveBuffToArea(isHero, nowArea.uAreaUID, BuffKey.eShock, nValue, true);
                    ReduceBuff(BuffKey.eLeakage);
                }
                break;
            default:
                if (arrUnitBuff[(int)eType] < 0) { arrUnitBuff[(int)eType] = 0; }
                break;
        }

        // listUnitBuff tracks the keys with a non-zero stack.
        if (arrUnitBuff[(int)eType] != 0 && !listUnitBuff.Contains(eType))
        {
            listUnitBuff.Add(eType);
        }

        bBuffChanged = true;
    }
    /// <summary>
    /// Lowers a stack. With bRate and a decay rate for the key, a share of the current stack is
    /// removed instead of nValue, at least 1. The buff and debuff extras from SetUnit are then
    /// added. Regen 30 at 0.5 loses 15. Keys with no rate lose nValue as given.
    /// </summary>
    public void ReduceBuff(BuffKey eID, double nValue = 1, bool bRate = true)
    {
        if (arrUnitBuff[(int)eID] == 0)
        {
            return;
        }
        float decRate = 0f;

        switch (eID)
        {
            case BuffKey.eShock:
            case BuffKey.eVamp:
            case BuffKey.eThorns:
                decRate = 0.5f;
                break;
            case BuffKey.eRegen:
                decRate = !isHero && GC.CheckRelic(RelicKey.eRegenDecRdc) ? GC.GetRelicValue01(RelicKey.eRegenDecRdc) : 0.5f;
                break;
            case BuffKey.eRage:
                decRate = !isHero && GC.CheckRelic(RelicKey.eBubblingBlood) ? GC.GetRelicValue01(RelicKey.eBubblingBlood) : 0.5f;
                break;
            case BuffKey.ePoison:
                // A Coagulate stack is spent instead of any Poison.
                if (CheckBuff(BuffKey.eCoagulate))
                {
                    ReduceBuff(BuffKey.eCoagulate);
                    return;
                }
                decRate = isHero && GC.CheckRelic(RelicKey.eMonkShood) ? GC.GetRelicValue01(RelicKey.eMonkShood) : 0.5f;
                break;
            case BuffKey.eCorpsebomb:
                decRate = 1f;
                break;
        }

        if (bRate && decRate > 0)
        {
            if (fDebuffReduceMore > 0 && BData.IsDebuff(eID))
            {
                decRate += fDebuffReduceMore;
            }
            else if (fBuffReduceMore > 0 && BData.IsBuff(eID))
            {
                decRate += fBuffReduceMore;
            }
            // The share is capped at the stack itself. Corpsebomb's rate of 1 removes the whole
            // stack.
            nValue = System.Math.Min(GetBuffStack(eID), GetBuffStack(eID) * decRate);
            if (nValue < 1) { nValue = 1; }
        }
        if (nDebuffReduceMore > 0 && BData.IsDebuff(eID))
        {
            nValue += nDebuffReduceMore;
        }
        else if (nBuffReduceMore > 0 && BData.IsBuff(eID))
        {
            nValue += nBuffReduceMore;
        }
        arrUnitBuff[(int)eID] -= nValue;

        switch (eID)
        {
            case BuffKey.eAttack:
            case BuffKey.eDefence:
            case BuffKey.eHP:
                break;
            default:
                if (arrUnitBuff[(int)eID] <= 0) { arrUnitBuff[(int)eID] = 0; }
                break;
        }

        if (arrUnitBuff[(int)eID] == 0)
        {
            listUnitBuff.Remove(eID);
        }
        bBuffChanged = true;
    }
    /// <summary>
    /// Clears one key entirely, without decay rules or extras.
    /// </summary>
    public void RemoveBuffByType(BuffKey eType)
    {
        if (arrUnitBuff[(int)eType] != 0)
        {
            arrUnitBuff[(int)eType] = 0;
            listUnitBuff.Remove(eType);

            bBuffChanged = true;
        }
    }

    List<BuffKey> listRemoveBuff = new List<BuffKey>();
    /// <summary>
    /// Clears every key that BData marks as a buff. Keys are collected first so listUnitBuff is not
    /// changed during its own loop.
    /// </summary>
    public void RemoveBuffAll()
    {
        listRemoveBuff.Clear();

        for (int i = 0; i < listUnitBuff.Count; i++)
        {
            if (BData.IsBuff(listUnitBuff[i]))
            {
                listRemoveBuff.Add(listUnitBuff[i]);
            }
        }
        for (int i = 0; i < listRemoveBuff.Count; i++)
        {
            if (arrUnitBuff[(int)listRemoveBuff[i]] == 0)
            {
                continue;
            }

            arrUnitBuff[(int)listRemoveBuff[i]] = 0;
            listUnitBuff.Remove(listRemoveBuff[i]);
        }
        bBuffChanged = true;
    }
    /// <summary>
    /// Clears every stack of one randomly chosen debuff, if the unit has any.
    /// </summary>
    public void RemoveRandomDebuff()
    {
        listRemoveBuff.Clear();

        for (int i = 0; i < listUnitBuff.Count; i++)
        {
            if (BData.IsDebuff(listUnitBuff[i]))
            {
                listRemoveBuff.Add(listUnitBuff[i]);
            }
        }
        if (listRemoveBuff.Count < 1) { return; }
        RemoveBuffByType(listRemoveBuff[Random.Range(0, listRemoveBuff.Count)]);
    }

    public void RemoveDebuffAll()
    {
        listRemoveBuff.Clear();

        for (int i = 0; i < listUnitBuff.Count; i++)
        {
            if (BData.IsDebuff(listUnitBuff[i]))
            {
                listRemoveBuff.Add(listUnitBuff[i]);
            }
        }
        for (int i = 0; i < listRemoveBuff.Count; i++)
        {
            if (arrUnitBuff[(int)listRemoveBuff[i]] == 0)
            {
                continue;
            }

            arrUnitBuff[(int)listRemoveBuff[i]] = 0;
            listUnitBuff.Remove(listRemoveBuff[i]);
        }
        bBuffChanged = true;
    }


    static readonly string strBoolMoving = "bool_moving";

    /// <summary>
    /// Takes base stats from saved data or from the unit tables, then applies difficulty, boss,
    /// special-hero and side multipliers. A general hero with difficulty 2 at 0.5, in a boss battle
    /// with difficulty 3 at 0.2, and select: HP ×1.5 × 1.2 × 2 = 3.6.
    /// </summary>
    public void GetStat()
    {

        if (isMW)
        {
            stat = GC.GetBaseStat(GC.current.dataMW, false, 0, false, listUnitSkill);
        }
        else
        {
            if (GC.GetPlayerMonster(uMonsterID) != null)
            {
                stat = GC.GetBaseStat(GC.GetPlayerMonster(uMonsterID), false, 0, false, listUnitSkill);
            }
            else
            {
                stat = GC.CalcBaseStat(sID, bUpgrade, nUpgrade, isHero, isMW, nLevel, byGrade,listSkill, dictNoStat, listUnitEquipment, 0);
            }
        }

        stat.fCalcHP *= (1f + (eUnitType == UnitType.eHeroGeneral || eUnitType == UnitType.eHeroLegend ? GC.GetDifficultValue(2) : 0)) *
            (1f + (pageDefence.obj.eBattleKind == TaskKey.eBossBattle && isHero ? GC.GetDifficultValue(3) : 0))
                       * (bSelectHero ? 2 : 1);
        stat.fCalcAtk *= (1f + (pageDefence.obj.eBattleKind == TaskKey.eBossBattle && isHero ? GC.GetDifficultValue(3) : 0))
                        * (1f + (eUnitType == UnitType.eHeroGeneral || eUnitType == UnitType.eHeroLegend ? GC.GetDifficultValue(9) : 0))
                        * (bSelectHero ? 1.25f : 1f);

        if (bBoss)
        {
            stat.fCalcHP *= GC.fBossHeroBonusHP;
            stat.fCalcAtk *= GC.fBossHeroBonusAtk;
            stat.fActionSpd *= GC.fBossHeroBonusSpd;
        }

        if (eUnitType == UnitType.eHeroSpecial)
        {
            stat.fCalcHP *= GC.fSpecialHeroBonusHP;
            stat.fCalcAtk *= GC.fSpecialHeroBonusHP;
        }

        if (!isHero)
        {
            stat.fActionSpd *= GC.fUnitBonusSpd;
            stat.fActionSpd *= GC.fUnitReduceSpd;
            // Monster action speed also gets a fixed 1.2 factor.
            stat.fActionSpd *= 1.2f;
        }
        else
        {
            stat.fActionSpd *= GC.fHeroBonusSpd;
            stat.fActionSpd *= 1f / GC.fHeroReduceSpd;

            stat.fCalcHP *= GC.fHeroBonusHP;
            stat.fCalcAtk *= GC.fHeroBonusAtk;
            stat.fCalcDef *= GC.fHeroBonusDef;
        }

        if (CheckSkill(SkillKey.eOverspeed))
        {
            stat.fActionSpd *= 1f + GetSkillValue01(SkillKey.eOverspeed);
        }

        // Base move speed comes from the same GC value for heroes and monsters.
        fBaseMoveSpeed = GC.fHeroMoveSpd;
    }

    /// <summary>
    /// Rebuilds live stats from stat and buff stacks, keeping the HP fraction. 50/100 HP with a +20
    /// HP buff becomes 60/120. GetStat must have run first.
    /// </summary>
    public void RefreshStat()
    {
        float fIntactHPRate = fHpRate;
        fUnitMaxHP = stat.fCalcHP;
        // 최대 HP 계산
        fBaseAtk = stat.fCalcAtk;
        // 공격력 계산
        fBaseDef = stat.fCalcDef;
        // 방어력 계산


        fAspBonus = stat.fActionSpd;
        fMoveSpeed = fBaseMoveSpeed;

        fUnitMaxHP += GetBuffStack(BuffKey.eHP);

        RoomKey roomKey = RoomKey.eNone;
        if (nowArea != null && nowArea.scRoom != null)
        {
            roomKey = nowArea.scRoom.eRoom;
        }
        if (!isHero && roomKey == RoomKey.eOverawe)
        {
            // Monsters in an eOverawe room act slower, by 1 plus the room's value.
            fAspBonus /= (1f + nowArea.scRoom.fValue1);
        }

        if (bGiant && !isHero)
        {
            fBaseAtk *= GC.fMonGiantBonusAtk;
        }

        fCalcAtk = fBaseAtk + GetBuffStack(BuffKey.eAttack);
        // 버프에 따라 공격력 계산
        fCalcDef = fBaseDef + GetBuffStack(BuffKey.eDefence);

        if (!isHero && GC.CheckRelic(RelicKey.eMorningStar))
        {
            fCalcAtk += GetBuffStack(BuffKey.eThorns);
        }

        if (CheckBuff(BuffKey.eWeak))
        {
            fCalcAtk *= 1f - (isHero ? GC.fHeroWeakRdcAtk : 0.5f);
        }
        if (CheckBuff(BuffKey.eFeeble))
        {
            fCalcAtk *= 1f - (isHero ? GC.fHeroFeebleRdcDef : 0.35f);
        }
        if (CheckBuff(BuffKey.eSlow))
        {
            fAspBonus *= 1f - (isHero ? GC.fHeroSlowRdcAsp : GC.fMonsterSlowRdcAsp);
            fMoveSpeed *= GC.fSlowMoveSpeedEffect;
        }
        if (CheckBuff(BuffKey.eHaste))
        {
            float fAddAsp = 0.75f;
            if (!isHero)
            {
                fAddAsp = GC.fFixMonsterHasteValue;

                if (GC.fMonsterHasteIncAspUpper > 0 && GetBuffStack(BuffKey.eHaste) >= 10)
                {
                    fAddAsp += GC.fMonsterHasteIncAspUpper;
                }
                if (isMW && GC.fMonsterHasteIncAspPerStack > 0)
                {
                    fAspBonus *= 1 + System.Math.Min(GetBuffStack(BuffKey.eHaste) * GC.fMonsterHasteIncAspPerStack, GC.fMonsterHasteIncAspPerStackMax);
                }
            }
            else
            {
                fAddAsp = GC.fFixHeroHasteValue;
            }
            fAspBonus *= 1f + fAddAsp;
        }

        // Swift adds 1% speed per stack, and Overweight divides by 1% per stack. 20 Swift and 10
        // Overweight give ×1.2 / 1.1.
        fAspBonus *= 1 + GetBuffStack(BuffKey.eSwift) * 0.01;
        fAspBonus /= 1 + GetBuffStack(BuffKey.eOverweight) * 0.01;


        fCurrentHP = fIntactHPRate * fUnitMaxHP;

        if (bAspFixToOne)
        {
            fAspBonus = 1;
        }
        // 무력화
        if (CheckBuff(BuffKey.ePeace))
        {
            // Peace sets attack to 1 after all other changes.
            fCalcAtk = 1;
        }

        fAttackSpeed = 100 * fAspBonus;
        bRefreshAtkCycle = true;
    }

    bool bRefreshAtkCycle;

    /// <summary>
    /// The cycle is 2 / (1 + fAspBonus) seconds: 1 s at fAspBonus 1, 1.33 s at 0.5. The animator's
    /// attack speed never goes below 2.4.
    /// </summary>
    public void RefreshAttackCycle()
    {
        bRefreshAtkCycle = false;
        fAttackCycle = 200 / (100 + fAttackSpeed);
        if(animator != null)
        {
            animator.SetFloat(strAttackSpeed, (float)System.Math.Max(2.4f, 2.4f * (0.75 + fAspBonus * 0.25)));
        }
    }

    /// <summary>
    /// Adds a full cycle, so the next UpdateBattle acts at once.
    /// </summary>
    public void AddAttackTimer()
    {
        fAttackTimer += fAttackCycle;
    }

    /// <summary>
    /// Any non-zero stack counts as present, negative stat modifiers included.
    /// </summary>
    public bool CheckBuff(BuffKey eID)
    {
        return arrUnitBuff[(int)eID] != 0;
    }
    public double GetBuffStack(BuffKey eID)
    {
        return arrUnitBuff[(int)eID];
    }

    // Skill에서 루틴 불러오기
    public bool CheckSkill(SkillKey eID)
    {
        return listUnitSkill.Contains(eID);
    }
    /// <summary>
    /// Skill value getters return 0 for skills the unit lacks. The ToInt forms round to the nearest
    /// integer.
    /// </summary>
    public float GetSkillValueAtk(SkillKey eID)
    {
        if (!CheckSkill(eID))
        {
            return 0;
        }
        return BData.GetSkill(eID).fValueAtk;
    }
    public float GetSkillValue01(SkillKey eID)
    {
        if (!CheckSkill(eID))
        {
            return 0;
        }
        return BData.GetSkill(eID).fValue01;
    }
    public int GetSkillValue01ToInt(SkillKey eID)
    {
        return Mathf.RoundToInt(GetSkillValue01(eID));
    }
    public float GetSkillValue02(SkillKey eID)
    {
        if (!CheckSkill(eID))
        {
            return 0;
        }
        return BData.GetSkill(eID).fValue02;
    }
    public int GetSkillValue02ToInt(SkillKey eID)
    {
        return Mathf.RoundToInt(GetSkillValue02(eID));
    }
    public float GetSkillDamage(SkillKey eID)
    {
        // eAttack counts as owned even though it is not in the skill list.
        if (!CheckSkill(eID) && eID != SkillKey.eAttack)
        {
            return 0;
        }
        return BData.GetSkill(eID).fDamage;
    }

    public List<SkillKey> listSkill
    {
        get { return listUnitSkill; }
    }

    #region 행동 전처리기
    /// <summary>
    /// Runs Regen and Poison effects through the page. It is called before each action and every
    /// second while moving.
    /// </summary>
    public void CheckPreActionBuff()
    {
        if (CheckBuff(BuffKey.eRegen))
        {
            pageDefence.obj.OnBuffActive(this, BuffKey.eRegen);
        }
        if (CheckBuff(BuffKey.ePoison))
        {
            pageDefence.obj.OnBuffActive(this, BuffKey.ePoison);
        }
    }
    #endregion
    #region 스킬 메커닉

    /// <summary>
    /// Skills with no charge requirement fire at once. Others count one charge per call and fire
    /// when the count reaches nCharge, for example on the 3rd call for nCharge 3. Gunner and
    /// FallenGunner only count here. The count is cleared only by UseSkillCharge.
    /// </summary>
    public void AddSkillCharge(SkillKey eSkill)
    {
        if (BData.GetSkill(eSkill).nCharge < 1)
        {
            ActiveSkill(eSkill);
            return;
        }
        if (!dictSkillCharge.ContainsKey(eSkill))
        {
            dictSkillCharge.Add(eSkill, 0);
        }
        dictSkillCharge[eSkill]++;
        if(eSkill == SkillKey.eGunner || eSkill == SkillKey.eFallenGunner)
        {
            return;
        }
        if (dictSkillCharge[eSkill] >= BData.GetSkill(eSkill).nCharge)
        {
            ActiveSkill(eSkill);
        }
    }
    public int GetSkillCharge(SkillKey eSkill)
    {
        if (!dictSkillCharge.ContainsKey(eSkill))
        {
            return 0;
        }
        return dictSkillCharge[eSkill];
    }
    public void UseSkillCharge(SkillKey eSkill)
    {
        if (dictSkillCharge.ContainsKey(eSkill))
        {
            dictSkillCharge.Remove(eSkill);
        }
    }

    public void ActiveSkill(SkillKey eSkill)
    {
        pageDefence.obj.OnActiveSkill(this, eSkill);
    }
    #endregion

    public void OnActiveSkillAttack()
    {
        for (int i = 0; i < listActiveAttack.Count; i++)
        {
            AddSkillCharge(listActiveAttack[i]);
        }
    }
    public void OnActiveSkillDead()
    {
        for (int i = 0; i < listActiveDead.Count; i++)
        {
            AddSkillCharge(listActiveDead[i]);
        }
    }
    public void OnActiveSkillDeal()
    {
        for (int i = 0; i < listActiveDeal.Count; i++)
        {
            AddSkillCharge(listActiveDeal[i]);
        }
    }
    /// <summary>
    /// Skips the loop when SetUnit found no dungeon-dead skills.
    /// </summary>
    public void OnActiveSkillDungeonDead()
    {
        if (!bDungeonDeadSkill)
        {
            return;
        }
        for (int i = 0; i < listDungeonDead.Count; i++)
        {
            AddSkillCharge(listDungeonDead[i]);
        }
    }


    /// <summary>
    /// Attack-start effects: spend Undead if CalcGiveDamage marked it, remove Fear or Curse for
    /// Brave and ChosenOne, spend ImmortalRage, apply GC per-attack gains, then charge
    /// attack-trigger skills.
    /// </summary>
    public void OnAttack()
    {
        if (bConsumeUndead)
        {
            ReduceBuff(BuffKey.eUndead);
        }
        if (nRemoveFearOnAttack > 0 && CheckBuff(BuffKey.eFear))
        {
            ReduceBuff(BuffKey.eFear, nRemoveFearOnAttack, true);
        }
        if (nRemoveCurseOnAttack > 0 && CheckBuff(BuffKey.eCurse))
        {
            ReduceBuff(BuffKey.eCurse, nRemoveCurseOnAttack, true);
        }
        ReduceBuff(BuffKey.eImmortalRage, 1, true);
        if (isHero && GC.nHeroGainHateOnAttack > 0)
        {
            AddBuff(BuffKey.eHate, GC.nHeroGainHateOnAttack);
        }
        if (GC.nGainBetrayOnAttack > 0)
        {
            AddBuff(BuffKey.eBetray, GC.nGainBetrayOnAttack);
        }

        if (isHero && GC.fHeroGainAtkRageOnAttack > 0)
        {
            AddBuff(BuffKey.eRage, fFixAtk * GC.fHeroGainAtkRageOnAttack, false, false);
        }
        else if (!isHero && GC.fMonsterGainAtkRageOnAttack > 0)
        {
            AddBuff(BuffKey.eRage, fFixAtk * GC.fMonsterGainAtkRageOnAttack, false, false);
        }

        if (!isHero && GC.fMonGainPoisonOnAttack > 0)
        {
            AddBuff(BuffKey.ePoison, fFixMaxHP * GC.fMonGainPoisonOnAttack, false, false);
        }

        OnActiveSkillAttack();
    }
    /// <summary>
    /// One Rage stack is spent per hit dealt, unless an Unforgiving stack is spent instead. For
    /// monsters, GC's prevent chance can also keep the Rage. Then Bloodlust drops, Vamp triggers,
    /// and deal-trigger skills charge.
    /// </summary>
    public void OnDealDamage()
    {
        if (CheckBuff(BuffKey.eRage) && CheckBuff(BuffKey.eUnforgiving))
        {
            ReduceBuff(BuffKey.eUnforgiving, 1, true);
        }
        else if (isHero || (GC.fPreventReduceRageChance <= 0 || Random.Range(0f, 1f) >= GC.fPreventReduceRageChance))
        {
            ReduceBuff(BuffKey.eRage, 1, true);
        }

        if (!isHero && GC.fAddUnforgivingChanceOnAttack > 0 && Random.Range(0f, 1f) < GC.fAddUnforgivingChanceOnAttack)
        {
            AddBuff(BuffKey.eUnforgiving, 1);
        }

        ReduceBuff(BuffKey.eBloodlust);
        if (CheckBuff(BuffKey.eVamp))
        {
            pageDefence.obj.OnBuffActive(this, BuffKey.eVamp);
        }


        OnActiveSkillDeal();
    }

    public void OnUnitDead()
    {
        OnActiveSkillDead();
    }
    /// <summary>
    /// Clicks over UI are ignored (pointer 0, the mouse, or the first touch). The dungeon UI mode
    /// decides the action: remove a placed monster, unless it is locked, which asks to unlock it;
    /// show the room's info; or pass the click to the page.
    /// </summary>
    public void OnMouseUpAsButton()
    {
        if (EventSystem.current.IsPointerOverGameObject(0))
        {
            return;
        }
        if (EventSystem.current.IsPointerOverGameObject(-1))
        {
            return;
        }

        if (Input.touchCount > 0)
        {
            if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
            {
                return;
            }
        }

        if (GC.eDungeonUIType == UIActionType.eMonsterSet)
        {
            if (isMW) { return; }
            PlayerMonsterData pmd = GC.GetPlayerMonster(uMonsterID);
            if (pmd == null)
            {
                return;
            }
            if (pmd.isBatchLock)
            {
                UIMgr.SetYesOrNo("UnlockMonsterBatch", BData.GetStrings("ui_on_batch_lock").Replace("[V1]", BData.GetUnit(pmd.sID).strName), false, true, uMonsterID);
                return;
            }
            UIMgr.PlaySoundOneShot("unset_mon", 0.15f);
            // Setting the area to 0 takes the monster out of its room, and the page lists are
            // refreshed.
            pmd.uBattleAreaUID = 0;
            pageDefence.obj.RefreshBatchMonster();
            pageDefence.obj.RefreshBatchMonsterListSort(true);
        }
        else if (GC.eDungeonUIType == UIActionType.eShowDungeonInfo)
        {
            if (nowArea == null)
            {
                return;
            }
            if (nowArea.scRoom == null)
            {
                return;
            }

            List<PlayerMonsterData> listPMD = null;

            if (nowArea.scRoom != null)
            {
                listPMD = new List<PlayerMonsterData>();

                // In eDarkRoad the isMW unit's data is listed before the room's placed monsters.
                if (nowArea.scRoom != null && nowArea.scRoom.eRoom == RoomKey.eDarkRoad)
                {
                    listPMD.Add(GC.current.dataMW);
                }
                listPMD.AddRange(nowArea.scRoom.listBatchMosnterData);
            }
            pageDefence.obj.ShowDungeonInfo(GC.GetPlayerAreaData(nowArea.uAreaUID), listPMD, nowArea.scRoom.nMaxBatchMonster);
        }
        else
        {
            pageDefence.obj.OnUnitClick(this);
        }
    }

    public void SetCollider(bool bEnable)
    {
        boxCollider.enabled = bEnable;
    }

    // 면역
    public void AddImmune(BuffKey eKey)
    {
        listImmune.Add(eKey);
    }
    /// <summary>
    /// With FallenKingSlayer, each newly met target grants that skill's buffs.
    /// </summary>
    public void AddMetUnit(Unit unit)
    {
        if (CheckSkill(SkillKey.eFallenKingSlayer))
        {
            AddBuff(SkillKey.eFallenKingSlayer, this);
        }
        listMetUnit.Add(unit);
    }
    public bool IsMetUnit(Unit unit)
    {
        return listMetUnit.Contains(unit);
    }


    /// <summary>
    /// Mirror resistance rises by 0.1 per add and falls by 0.05 per reduce while positive.
    /// CheckMirrorRegist rolls it as a chance.
    /// </summary>
    public void AddMirrorRegist()
    {
        fMirrorRegist += 0.1f;
    }
    public void ReduceMirrorRegist()
    {
        if (fMirrorRegist > 0f)
            fMirrorRegist -= 0.05f;
    }
    public bool CheckMirrorRegist()
    {
        if (fMirrorRegist <= 0f) { return false; }
        if (Random.Range(0f, 1f) < fMirrorRegist)
        {
            return true;
        }
        return false;
    }

    #region 저항력 처리기

    /// <summary>
    /// Buildup grows by the buff's diminish rate × fDiminsh × the value added. Buffs with a zero
    /// rate build nothing.
    /// </summary>
    public void AddDiminish(BuffKey eKey, double nVal)
    {
        float fMaster = BData.GetBuff(eKey).fDiminish * fDiminsh;
        if (fMaster == 0) { return; }

        arrBuffDiminish[(int)eKey] += fMaster * nVal;
    }
    public double GetDiminish(BuffKey eKey)
    {
        return arrBuffDiminish[(int)eKey] + BData.GetBuff(eKey).fDiminish * GetBuffStack(eKey);
    }

    /// <summary>
    /// Always lowers the buildup by a fixed 0.1, ignoring nVal, and never below 0.
    /// </summary>
    public void ReduceDiminish(BuffKey eKey, double nVal)
    {
        arrBuffDiminish[(int)eKey] -= 0.1f;
        if (arrBuffDiminish[(int)eKey] < 0)
        {
            arrBuffDiminish[(int)eKey] = 0;
        }
    }
    #endregion

    public bool CheckEquipment(short sID)
    {
        return listUnitEquipmentSID.Contains(sID);
    }

    private static readonly string strFear = "FEAR";
    private static readonly string strImmune = "IMMUNE";

    #region 연출 관련
    private static readonly string strTriggerAtk = "trigger_atk";
    private static readonly string strTriggerAppear = "trigger_appear";
    public void PlayBeyondAnimation()
    {
        if (eState != State.eDead)
        {
            animator.SetTrigger(strTriggerAppear);
        }
    }
    #endregion

    bool bRedPotion;

    #region 동적 리소스 SFX

    private static readonly string strDeadGentle01 = "033_01";
    private static readonly string strDeadGentle02 = "033_02";
    private static readonly string strDeadGentle03 = "033_04";
    private static readonly string strDeadGentle04 = "033_05";
    private static readonly string strDeadNormal01 = "Dead0";
    private static readonly string strDeadNormal02 = "Dead1";
    private static readonly string strDeadNormal03 = "Dead2";

    #endregion

    /// <summary>
    /// Progress along the current segment, from 0 to 1.
    /// </summary>
    public float fMoveTimer;
    float fMoveSpdFactor;

    float fBuffTicker;

    /// <summary>
    /// Passed to GetMovePoint when planning paths; SetUnit resets it to 0.
    /// </summary>
    public float fRoomRoamingRegist;

    /// <summary>
    /// Makes the death sound play only once.
    /// </summary>
    bool isDeadFx;
    bool bRefreshMWBuff;
    public bool isBeyondAniPlay;
    public bool isGoddessHero;
}
