/*
 * Runs one dungeon room. InitRoom sets it up from BData.GetRoom data and creates the per-room
 * lists. The room tracks the heroes and monsters standing in it, reacts when a unit walks in
 * through OnUnitRoomEnter, and fires its effect through OnActiveRoom. That effect fires either on
 * entry or once a charge timer reaches fTimerMax. The charge is fed by AddEnterTimer on entry and
 * by AddAutoTimer over time, and it is mirrored into a battery gauge that eases toward its target
 * each frame. Entry, death and retreat do not rebuild fight-room layout or battle state on the
 * spot; they raise flags that LateUpdate handles once per frame. The room also keeps its own buff
 * stacks in arrRoomBuff, and CalcGiveDamage reads them to scale trap damage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CC;

public class Room : MonoBehaviour
{
    /// <summary>
    /// Charge needed for one activation. Callers subtract it rather than zeroing the timer, so any
    /// surplus carries over: a timer that reaches 103 activates once and keeps 3.
    /// </summary>
    public static readonly float fTimerMax = 100.0f;
    /// <summary>
    /// Full-size scale of the battery gauge sprite. RefreshBatteryGage multiplies only the Y value
    /// by fCurrentGage, so a half-charged room draws at 2.15 * 0.5 = 1.075 high while the width
    /// stays 1.5.
    /// </summary>
    public static readonly float fBatteryGageY = 2.15f;
    public static readonly float fBatteryGageX = 1.5f;
    /// <summary>
    /// Floating text for a unit that avoids a trap. Three of the escape checks in OnUnitRoomEnter
    /// show it; the goddess attack limit lets the unit pass without any text.
    /// </summary>
    private static readonly string strEvadeTrap = "EVADE";

    public Area scArea = null;
    /// <summary>
    /// Spreads trap damage between 1 and the computed value when GC.bTrapMaxDmg is off. InitRoom
    /// replaces it with a fresh instance each time the room is set up.
    /// </summary>
    System.Random rDMG = new System.Random();
    [HideInInspector] public RoomKey eRoom = RoomKey.eNone;
    [HideInInspector] public RoomType eType = RoomType.eNone;
    /// <summary>
    /// Data of monsters placed here through CreateMonster. The current dataMW is left out, and each
    /// entry is added at most once. InitRoom replaces the list with an empty one.
    /// </summary>
    public List<PlayerMonsterData> listBatchMosnterData = null;
    public SpriteRenderer srRoomImage = null;

    /// <summary>
    /// The unit lists and entrance points are null until InitRoom creates them, so any method that
    /// walks them must run after InitRoom.
    /// </summary>
    [HideInInspector] public List<Vector3> listRoomInoutPos = null;
    [HideInInspector] public List<Unit> listMonster = null;
    [HideInInspector] public List<Unit> listHero = null;
    [HideInInspector] public List<Room> listAdjacentRoom = null;
    [HideInInspector] public TargetFindType eTarget = TargetFindType.eNone;

    /// <summary>
    /// Defaults only; InitRoom overwrites both from RoomData. nBatchHero caps how many heroes may
    /// join a fight here, except in eDarkRoad, which has no cap.
    /// </summary>
    int nBatchHero = 3;
    int nBatchMonster = 3;
    /// <summary>
    /// Vertical span over which RefreshFightPosForHero and RefreshFightPosForMonster spread units,
    /// in the room's local space.
    /// </summary>
    float fightPosStartY = -45f;
    float fightPosEndY = 40f;

    public GameObject goUpgrade = null;

    /// <summary>
    /// Pass-through values from bData whose meaning depends on eRoom. For example, fValue1 is the
    /// hit count before eReturn sends a unit back, the target count for eMultishot and the
    /// missing-HP heal fraction for eHeal.
    /// </summary>
    public float fValue1 => (float)bData.fValue1;
    public float fValue2 => (float)bData.fValue2;
    public float fDamage => (float)bData.fDamage;
    public BuffKey[] arrBuffKey => bData.arrBuffKey;
    public int[] arrBuffValue => bData.arrBuffValue;
    public float fChargeBonus => bData.fChargeBonus;
    public float fStiffChance => bData.fStiffChance;

    public SpriteRenderer srComponent = null;

    /// <summary>
    /// Counts trap activations since InitRoom. OnUnitRoomEnter compares it with the goddess limit;
    /// once the count exceeds that value, every later entrant escapes the trap.
    /// </summary>
    int nTrapAtkUpgCnt = 0;
    /// <summary>
    /// End point on pageDefence.obj.fBuffTimer's clock; SetBroken only ever moves it later.
    /// </summary>
    float fBrokenEndTime = 0f;
    bool bTrapAllStop = false;
    [HideInInspector] public bool isUsable = false;
    /// <summary>
    /// Hits counted by an eReturn trap; it is reset to 0 after a unit is sent back to a start area.
    /// </summary>
    int nCharge = 0;
    /// <summary>
    /// bActiveType marks a charge-based room that fills fActiveTimer before firing. bAnimateActive
    /// decides whether an activation plays the scale pulse.
    /// </summary>
    bool bActiveType = false;
    bool bAnimateActive = false;

    BattleAreaData _battleData = null;
    /// <summary>
    /// Looked up by scArea.uAreaUID on first read and cached after that, so scArea must already be
    /// set; later reads return the cached object without a new lookup.
    /// </summary>
    public BattleAreaData bData
    {
        get
        {
            if (_battleData == null) _battleData = GC.GetBattleAreaData(scArea.uAreaUID);

            return _battleData;
        }
    }

    /// <summary>
    /// In eDarkRoad the MWUnit is not counted as a placed monster. A list of 4 that includes it
    /// reports 3, so isPossibleBatch compares 3 against nMaxBatchMonster.
    /// </summary>
    public int nMonsterCntInRoom
    {
        get
        {
            if (eRoom == RoomKey.eDarkRoad && pageDefence.obj.MWUnit != null && listMonster.Contains(pageDefence.obj.MWUnit))
                return listMonster.Count - 1;

            return listMonster.Count;
        }
    }

    /// <summary>
    /// Reads RoomData on every call rather than the nBatchMonster copy that InitRoom stores.
    /// </summary>
    public int nMaxBatchMonster => BData.GetRoom(eRoom).nBatchMonster;
    public bool isPossibleBatch => nMonsterCntInRoom < nMaxBatchMonster;

    /// <summary>
    /// Multiplier on the jail-break chance, halved after each successful release. A base chance of
    /// 0.2 becomes 0.1 and then 0.05. InitRoom resets it to 1.
    /// </summary>
    float fJailBreakRate = 1f;

    /// <summary>
    /// True while the shared buff clock is still before the end time that SetBroken recorded.
    /// </summary>
    bool isBroken => pageDefence.obj.fBuffTimer < fBrokenEndTime;
    bool isFightable => eType == RoomType.eFight;

    /// <summary>
    /// Local X columns: heroes stand at +25 and monsters at -25. In eDarkRoad heroes move to 0, the
    /// MWUnit to -115, and other monsters to -115 + 55 = -60.
    /// </summary>
    float fHeroPosX => (eRoom == RoomKey.eDarkRoad) ? 0f : 25f;
    float fMonsterPosX => (eRoom == RoomKey.eDarkRoad) ? -115f : -25f;

    public bool isActiveType => bActiveType;

    /// <summary>
    /// Room-level buff stacks indexed by (int)BuffKey, so every key used here must have a value
    /// below 65. A value of 0 means the buff is absent. InitRoom clears every slot.
    /// </summary>
    protected double[] arrRoomBuff = new double[65];
    
    // 레벨 배치형 변화 시간
    protected double _fActiveTimer = 0;
    /// <summary>
    /// The setter keeps fTargetGage in step: the timer times 0.01, passed through GC.Clamp with
    /// bounds 0 and 1. A full timer of 100 maps to 1, and values above 100 give no larger gauge.
    /// </summary>
    public double fActiveTimer {
        get {
            return _fActiveTimer;
        }
        set
        {
            _fActiveTimer = value;
            fTargetGage = GC.Clamp(_fActiveTimer * 0.01, 0d, 1d);
        }
    }
    /// <summary>
    /// Charge added per entry and charge rate per unit of time. InitRoom sets both to 0 for
    /// unusable rooms and scales them by the GC charge bonuses.
    /// </summary>
    [HideInInspector] public double fEnterAddTimer = 0; //입장 시 충전 양
    [HideInInspector] public double fAutoAddTimer = 0; //시간당 자동 충전량
    [HideInInspector] public double fTargetGage = 0;
    /// <summary>
    /// Displayed gauge level. RefreshBatteryGage eases it toward fTargetGage, and OnActiveRoom
    /// drops it to 0 on an animated activation.
    /// </summary>
    [HideInInspector] public double fCurrentGage = 0;

    bool isUpgrade = false;
    Coroutine crActiveRoom = null;
    /// <summary>
    /// fTime grows at twice deltaTime, so the pulse lasts about half a second. The scale starts at
    /// 1 + ACTIVATING_SIZE = 1.8 and eases back toward 1 along an exponential-out curve. The final
    /// assignment snaps it to exactly 1.
    /// </summary>
    IEnumerator ActiveAnimation()
    {
        srRoomImage.transform.localScale = Vector2.one;
        float fTime = 0f;
        while(fTime < 1f)
        {
            fTime += Time.deltaTime * 2f;
            srRoomImage.transform.localScale = Vector2.one * (1f + ACTIVATING_SIZE - Easing.Exponential.Out(fTime) * ACTIVATING_SIZE);
            yield return null;
        }
        srRoomImage.transform.localScale = Vector2.one;
    }
    public static readonly float ACTIVATING_SIZE = 0.8f;
    /// <summary>
    /// Charging stops while the timer is at or above fTimerMax, but the activation check runs on
    /// every call. With rate 10, fChargeBonus 1 and fTime 0.5, a timer at 98 gains 5 to reach 103;
    /// if a target is found, the room fires and 3 is kept. If no target is found, the timer stays
    /// full and the next call tries again.
    /// </summary>
    public void AddAutoTimer(float fTime)
    {
        //시간 충전형
        if (fAutoAddTimer > 0 && fActiveTimer < fTimerMax)
            fActiveTimer += fTime * fAutoAddTimer * fChargeBonus;

        if (fActiveTimer >= fTimerMax)
        {
            Unit target = GetSelfActiveTarget();
            if (target != null)
            {
                OnActiveRoom(target);
                fActiveTimer -= fTimerMax;
            }
        }
    }
    /// <summary>
    /// Tops the timer up by one full charge unless it is already above fTimerMax, then spends one
    /// charge only when a target exists. A timer at 40 becomes 140 and then drops back to 40, so
    /// earlier progress is kept. Without a target the extra charge stays, and the next AddAutoTimer
    /// call fires it. Passing bForce true stops a kill during this activation from forcing yet
    /// another one.
    /// </summary>
    public void ForceActiveRoom()
    {
        if (fActiveTimer <= fTimerMax)
            fActiveTimer += fTimerMax;

        Unit target = GetSelfActiveTarget();
        if (target != null)
        {
            fActiveTimer -= fTimerMax;
            OnActiveRoom(target, true);
        }
    }
    /// <summary>
    /// Reduces the room's configured target kind to a single search. Enemy kinds become
    /// eNearEnemies, ally kinds become eNearAllies, and eNone becomes eMawang; other kinds pass
    /// through unchanged. GetTarget is asked for one result, and a random entry of whatever it
    /// returns is used.
    /// </summary>
    public Unit GetSelfActiveTarget()
    {
        Unit _unit = null;
        TargetFindType eFind = eTarget;

        switch (eTarget)
        {
            case TargetFindType.eVisitor:
            case TargetFindType.eAreaEnemies:
            case TargetFindType.eNearEnemies:
            case TargetFindType.eAllEnemies:
                eFind = TargetFindType.eNearEnemies;
                break;
            case TargetFindType.eAreaAllies:
            case TargetFindType.eNearAllies:
            case TargetFindType.eAllAllies:
                eFind = TargetFindType.eNearAllies;
                break;
            case TargetFindType.eNone:
                eFind = TargetFindType.eMawang;
                break;
        }
        List<Unit> listTarget = pageDefence.obj.GetTarget(scArea.uAreaUID, false, eFind, 1, null, null, true);
        if (listTarget.Count > 0)
            _unit = listTarget[UnityEngine.Random.Range(0, listTarget.Count)];
        //맹왕이 우선되도록 처리
        if (eRoom == RoomKey.eMeatWagon && _unit == null)
        {
            _unit = pageDefence.obj.MWUnit;
        }
        return _unit;
    }

    /// <summary>
    /// Stops any running pulse first, so repeated activations restart the pulse instead of running
    /// two coroutines on the same scale. Passing false only stops it, leaving the scale wherever it
    /// was at that moment.
    /// </summary>
    public void SetActiveAnimation(bool bActive = true)
    {
        if (crActiveRoom != null) StopCoroutine(crActiveRoom);
        if (!bActive) return;
        crActiveRoom = this.StartCoroutine(ActiveAnimation());
    }
    /// <summary>
    /// Example: a timer at 90 with fEnterAddTimer 30 reaches 120 and exceeds 100, so the entering
    /// unit triggers the room and 20 remains. Unlike AddAutoTimer, this path needs no target
    /// search; the entrant is the target.
    /// </summary>
    public void AddEnterTimer(Unit unit)
    {
        if (fEnterAddTimer > 0)
            fActiveTimer += fEnterAddTimer;

        if (fActiveTimer > fTimerMax)
        {
            OnActiveRoom(unit);
            fActiveTimer -= fTimerMax;
        }
    }

    /// <summary>
    /// Layout and battle state are refreshed here from flags, so several entries or deaths in one
    /// frame cost a single pass. Battle state is handled first, then monster layout, then hero
    /// layout.
    /// </summary>
    public void LateUpdate()
    {
        if (bRefreshBattleState)
        {
            RefreshBattleState();
        }
        if(bRefreshFightPosMonster)
        {
            RefreshFightPosForMonster();
        }
        if(bRefreshFightPosHero)
        {
            RefreshFightPosForHero();
        }

        //게이지 바 업데이트가 필요한 타입이면...
        if (isActiveType && fCurrentGage != fTargetGage)
            RefreshBatteryGage();
    }
    public GameObject goBattery = null; 
    public SpriteRenderer srBatteryGage = null;
    /// <summary>
    /// The step size is deltaTime times (1 + distance), so large gaps close faster. Going from 0 to
    /// 1 at deltaTime 0.016, the first step is 0.032. Math.Min and Math.Max stop exactly on the
    /// target, which makes the inequality in LateUpdate false and ends the updates.
    /// </summary>
    public void RefreshBatteryGage()
    {
        if (fCurrentGage < fTargetGage)
            fCurrentGage = Math.Min(fCurrentGage + Time.deltaTime * (1.0 + fTargetGage - fCurrentGage), fTargetGage);
        else
            fCurrentGage = Math.Max(fCurrentGage - Time.deltaTime * (1.0 + fCurrentGage - fTargetGage), fTargetGage);

        srBatteryGage.transform.localScale = new Vector2(fBatteryGageX, (float)(fBatteryGageY * fCurrentGage));

        // The color runs black to red over 0 to 0.25, red to yellow over 0.25 to 0.5, and yellow
        // to green above that. At 0.6 the lerp factor is (0.6 - 0.5) * 2 = 0.2, which is mostly
        // yellow.
        if (fCurrentGage < 0.25)
            color = Color.Lerp(Color.black, Color.red, (float)(fCurrentGage * 4.0));
        else if (fCurrentGage < 0.5)
            color = Color.Lerp(Color.red, Color.yellow, (float)((fCurrentGage - 0.25) * 4.0));
        else
            color = Color.Lerp(Color.yellow, Color.green, (float)((fCurrentGage - 0.5) * 2.0));
        srBatteryGage.color = color;
    }

    /// <summary>
    /// Reused between calls. listResearchMonster is cleared before each eResearch or eSecretLab
    /// pick.
    /// </summary>
    Color color = new Color();
    List<PlayerMonsterData> listResearchMonster = new List<PlayerMonsterData>();

    /// <summary>
    /// Must run before any other room method, because it creates the unit lists and reads scArea
    /// through bData. The flag passed to RefreshBuilChk is true only for eDarkRoad.
    /// </summary>
    public void InitRoom(Area _area, RoomKey _type, bool bUsable, bool isUpgrade = false )
    {
        scArea = _area;
        this.isUpgrade = isUpgrade;
        scArea.RefreshBuilChk(( _type == RoomKey.eDarkRoad));

        isUsable = bUsable;

        if(_type == RoomKey.eDarkRoad)
        {
            // The eDarkRoad room hides the area sprite and moves and enlarges the build marker and
            // collider, all shifted 60 units to the left.
            scArea.srArea.enabled = false;
            scArea.goBuildChk.transform.localPosition = new Vector2(-60.0f, 5.0f);
            scArea.goBuildChk.Init(new Vector2(2.0f, 2.0f));
            scArea.boxCollider.size = new Vector3(200.0f, 180.0f);
            scArea.boxCollider.center = new Vector3(-60.0f, 0.0f);
            scArea.srBuildChk.sprite = ResourceMgr.GetEtcSprite("roomSelectSquare2");
        }
        eRoom = _type;
        // Clears every room buff stack so reused rooms start without leftover buffs.
        for(int i = 0; i < arrRoomBuff.Length; i++)
        {
            arrRoomBuff[i] = 0;
        }
        if(eRoom.Equals(RoomKey.eDarkRoad))
        {
            scArea.srAreaFrame.sprite = ResourceMgr.GetEtcSprite("MWRoom");
        }
        else
        {
            // Random.Range with integer bounds excludes the top value, so frame 0, 1 or 2 is
            // chosen before the frame is hidden. A room key with no sprite of its own falls back
            // to the eFightRoom sprite.
            scArea.srAreaFrame.sprite = ResourceMgr.GetEtcSprite("Room" + UnityEngine.Random.Range(0, 3));
            scArea.srAreaFrame.enabled = false;
            Sprite img = ResourceMgr.GetRoomSprite(eRoom.ToString());
            if(img == null)
            {
                srRoomImage.sprite = ResourceMgr.GetRoomSprite("eFightRoom");
            }
            else
            {
                srRoomImage.sprite = ResourceMgr.GetRoomSprite(eRoom.ToString());
            }
        }
        if (!bUsable)
            srRoomImage.color = Color.gray;
        transform.localPosition = Vector3.zero;

        RoomData roomData = BData.GetRoom(eRoom);

        nBatchHero = roomData.nBatchHero;
        nBatchMonster = roomData.nBatchMonster;

        eType = roomData.eRoomType;
        eTarget = roomData.eBuffTarget;
        
        bActiveType = roomData.bActive;
        // The pulse plays for charge rooms, rooms that deal damage, rooms that grant buffs, and
        // eElectricLeakage. Unusable rooms never pulse.
        bAnimateActive = bActiveType || roomData.fDamage > 0 || roomData.arrBuffKey.Length > 0 || eRoom == RoomKey.eElectricLeakage;

        if (!isUsable) bAnimateActive = false;

		fEnterAddTimer = isUsable ? roomData.fEnterTimer : 0;
        fAutoAddTimer = isUsable ? roomData.fAutoTimer : 0;

        // Example for a facility: auto rate 2, facility bonus 1.5 and amount bonus 1.2 give 2 *
        // 1.5 * 1.2 = 3.6. Shrines use the shrine bonus for the auto rate instead, and their entry
        // charge skips fEnterChargeBonus.
        if (roomData.eRoomType == RoomType.eShrine)
            fAutoAddTimer *= GC.fShrineChargeBonus; //신전.
        else
            fAutoAddTimer *= GC.fFacilityChargeBonus; //시설.
        
        fAutoAddTimer *= GC.fChargindAmountBonus; // 상시충전.
        fEnterAddTimer *= GC.fChargindAmountBonus; // 상시충전.

        if (roomData.eRoomType != RoomType.eShrine)
            fEnterAddTimer *= GC.fEnterChargeBonus; //방입장.

        nTrapAtkUpgCnt = 0;

        // Resets the charge and both gauge values to 0, and sets the gauge sprite to green at full
        // size.
        fActiveTimer = 0;
        fTargetGage = 0;
        fCurrentGage = 0;
        srBatteryGage.color = Color.green;
        srBatteryGage.transform.localScale = new Vector2(fBatteryGageX, fBatteryGageY);


        // The lord's room lays units out top-down over a wider span, from 80 to -90, where other
        // rooms go bottom-up from -45 to 40.
        if (roomData.eRoomKey == RoomKey.eDarkRoad)
        {
            fightPosStartY = 80f;
            fightPosEndY = -90f;
        }

        // A new room starts with the full jail-break chance.
        fJailBreakRate = 1f;

        //상세변수 초기화.
        listMonster = new List<Unit>();
        listHero = new List<Unit>();
        listRoomInoutPos = new List<Vector3>();
        listBatchMosnterData = new List<PlayerMonsterData>();

        //Room의 Entrace pos(RoomInOutPos) 을 세팅해준다(Walkingpoint 이용)
        for (int i = 0; i < scArea.listWayPointPos.Count; i++)
        {
            // Each entrance point is pushed back from its waypoint against the waypoint's
            // direction. A waypoint (10, 0) with direction (1, 0) and fRoomInterval 30 gives (-20,
            // 0).
            float fRoomInOutPosX = scArea.listWayPointPos[i].x + ((-scArea.listWayPointDir[i].x) * scArea.fRoomInterval);
            float fRoomInOutPosY = scArea.listWayPointPos[i].y + ((-scArea.listWayPointDir[i].y) * scArea.fRoomInterval);
            this.listRoomInoutPos.Add(new Vector3(fRoomInOutPosX, fRoomInOutPosY, 0f));
        }
        scArea.SetRoom();
        ShowUpgradeMark();
        
        srComponent.gameObject.SetActive(false);
        goBattery.SetActive(false);
        
        this.gameObject.SetActive(true);
        rDMG = new System.Random();
    }

    /// <summary>
    /// The upgrade mark shows only outside battle, and the battery only in battle for charge rooms.
    /// Because the battery also requires no upgrade mark, the two are never on together.
    /// </summary>
    public void ShowUpgradeMark()
    {
        bool upgrade = false;
        bool battery = false;
        if (GC.eDungeonUIType != UIActionType.eBattle && isUpgrade)
            upgrade = true;
        else
            upgrade = false;

        if (GC.eDungeonUIType == UIActionType.eBattle && isActiveType && !upgrade)
            battery = true;
        else
            battery = false;

        goBattery.SetActive(battery);
        goUpgrade.SetActive(upgrade);
    }

    /// <summary>
    /// Fight rooms leave positioning to the next LateUpdate through the layout flag; other room
    /// types pin the unit to the room's centre and record that spot as its default position.
    /// </summary>
    public Unit CreateMonster(PlayerMonsterData mon)
    {
        bool bIsMW = (mon == GC.current.dataMW);
        if (!bIsMW && !listBatchMosnterData.Contains(mon))
        {
            listBatchMosnterData.Add(mon);
        }
        Unit unit = pageDefence.obj.GetMonsterPrefab();
        unit.gameObject.SetActive(true);
        // The name uses the count before the add, so consecutive monsters are numbered 0, 1, 2 and
        // so on.
        unit.transform.name = scArea.uAreaUID + "_Monster_" + listMonster.Count;
        unit.transform.localScale = Vector2.one;
        listMonster.Add(unit);
        if (eType == RoomType.eFight)
        {
            bRefreshFightPosMonster = true;
        }
        else
        {
            unit.transform.position = unit.vMyObjDefalutPos = transform.position;
        }
        unit.SetUnit(mon.sID, mon.nLevel, mon.byGrade, scArea, mon.uID, bIsMW, false, mon.eSkinKey);
        return unit;
    }

    /// <summary>
    /// Ignores null and dead units. Every other entrant gains 0.01 fRoomRoamingRegist and loses one
    /// Slow stack, even in an unusable room, which then just stops the unit. What follows depends
    /// on eType. After that come the eDarkRoad hook and a prison jail-break roll, both of which run
    /// for trap entrants that escaped.
    /// </summary>
    public void OnUnitRoomEnter(Unit unit)
    {
        if (unit == null)
            return;

        if (unit.isDead)
            return;

        unit.fRoomRoamingRegist += 0.01f;

        if (unit.CheckBuff(BuffKey.eSlow))
        {
            unit.ReduceBuff(BuffKey.eSlow, 1);
        }

        if (!isUsable)
        {
            unit.eMoving = Unit.MovingState.eNone;
            return;
        }

        // Sets a flag on pageDefence for any unit entering an eWorldSeedling room.
        if (eRoom == RoomKey.eWorldSeedling && pageDefence.obj != null)
        {
            pageDefence.obj.bEnterWorldTreeSeed = true;
        }

        if(unit.isHero)
        {
            // Each of the three armor bonuses scales with the hero's current HP. A hero at 200 HP
            // with a rate of 0.1 gains 20 Armor per active bonus.
            if(GC.fRoomEnterBuffArmor1 > 0)
            {
                unit.AddBuff(BuffKey.eArmor, unit.fCurrentHP * GC.fRoomEnterBuffArmor1, true, false);
            }
            if (GC.fRoomEnterBuffArmor2 > 0)
            {
                unit.AddBuff(BuffKey.eArmor, unit.fCurrentHP * GC.fRoomEnterBuffArmor2, true, false);
            }
            if (GC.fRoomEnterBuffArmor3 > 0)
            {
                unit.AddBuff(BuffKey.eArmor, unit.fCurrentHP * GC.fRoomEnterBuffArmor3, true, false);
            }
        }

        RoomData rData = BData.GetRoom(eRoom);
        SkillData tSkillData;
        List<Unit> listTarget = null;

        switch (eType)
        {
            case RoomType.eFight:
                if (unit.isHero)
                {
                    // A hero entering a fight room with no monsters just stops and is not added to
                    // listHero.
                    if (listMonster.Count < 1)
                    {
                        unit.eMoving = Unit.MovingState.eNone;
                    }
                    else
                    {
                        // A full room sends the hero back to its current move point, except the
                        // lord's room, which has no hero limit.
                        if (listHero.Count >= nBatchHero && eRoom != RoomKey.eDarkRoad)
                        {
                            // A bounced hero is moved back to its current move point with
                            // fMoveTimer 1.
                            unit.fMoveTimer = 1f;
                            unit.transform.position = unit.listMovePoint[unit.nMovePointIdx];
                            unit.eMoving = Unit.MovingState.eNone;
                        }
                        else
                        {
                            // Hide spends one stack to bounce the hero. The return skips the
                            // visitor's own visit skills, the eDarkRoad hook and the jail-break
                            // roll.
                            if (unit.CheckBuff(BuffKey.eHide) && eRoom != RoomKey.eDarkRoad)
                            {
                                unit.fMoveTimer = 1f;
                                unit.transform.position = unit.listMovePoint[unit.nMovePointIdx];
                                unit.ReduceBuff(BuffKey.eHide, 1);
                                unit.eMoving = Unit.MovingState.eNone;
                                return;
                            }
                            else
                            {
                                // After the hero joins, each monster reacts in turn: Fallen Saint
                                // healing, its visit skills aimed with the hero as context,
                                // stiffness on the visitor, and then the hero's Alchemist poison,
                                // Asura stiffness and any global rage on that monster.
                                listHero.Add(unit); // 일단 리스트에 넣는다.
                                bool bUnitHpToPoison = unit.CheckSkill(SkillKey.eEliteAlchemist);
                                int nSkillValue = unit.GetSkillValue01ToInt(SkillKey.eEliteAsura);
                                for (int i = 0; i < listMonster.Count; i++)
                                {
                                    if (listMonster[i].fHealByLostHPRateOnHeroEnter > 0)
                                    {
                                        // Heals a share of missing HP. A monster at 60 of 100 HP
                                        // with a rate of 0.5 heals 20.
                                        pageDefence.obj.OnUnitHeal(listMonster[i], (listMonster[i].fFixMaxHP - listMonster[i].fCurrentHP) * listMonster[i].fHealByLostHPRateOnHeroEnter, listMonster[i], SkillKey.eFallenSaint);
                                    }
                                    for (int j = 0; j < listMonster[i].listSkill.Count; j++)
                                    {
                                        if (BData.GetSkill(listMonster[i].listSkill[j]).eType != SkillType.eVisit)
                                            continue;

                                        listTarget
                                        = pageDefence.obj.GetTarget(listMonster[i].nowArea.uAreaUID, listMonster[i].isHero, BData.GetSkill(listMonster[i].listSkill[j]).eTarget, 1, listMonster[i], unit);

                                        for (int k = 0; k < listTarget.Count; k++)
                                        {
                                            listTarget[k].AddBuff(listMonster[i].listSkill[j], listMonster[i]);
                                        }
                                    }
                                    if (listMonster[i].nStiffToVisitor > 0)
                                    {
                                        unit.AddBuff(BuffKey.eStiff, listMonster[i].nStiffToVisitor);
                                    }
                                    if (bUnitHpToPoison)
                                    {
                                        // The poison equals the monster's current HP times the
                                        // hero's Alchemist value, so monsters with more HP are
                                        // poisoned harder.
                                        listMonster[i].AddBuff(BuffKey.ePoison, listMonster[i].fCurrentHP * (unit.GetSkillValue01(SkillKey.eEliteAlchemist)));
                                    }

                                    if (nSkillValue > 0)
                                    {
                                        listMonster[i].AddBuff(BuffKey.eStiff, nSkillValue);
                                    }
                                            
                                    if(GC.fRageOnHeroRoomEnter > 0)
                                    {
                                        listMonster[i].AddBuff(BuffKey.eRage, listMonster[i].fFixAtk * GC.fRageOnHeroRoomEnter);
                                    }

                                }
                                    
                                
                                // Layout waits for LateUpdate. The hero and every monster not
                                // already fighting switch to the battle state.
                                bRefreshFightPosHero = true;
                                if(unit != null)
                                {
                                    if(GC.fHeroGainRegenOnEnterRoom > 0)
                                    {
                                        unit.AddBuff(BuffKey.eRegen, unit.fFixMaxHP * GC.fHeroGainRegenOnEnterRoom);
                                    }
                                    unit.SetState(Unit.State.eBattle);
                                    for (int i = 0; i < listMonster.Count; i++)
                                    {
                                        if (listMonster[i].eState != Unit.State.eBattle)
                                            listMonster[i].SetState(Unit.State.eBattle);
                                    }
                                }

                                //새벽
                                if (GC.CheckRelic(RelicKey.eFrostbiteEnterRoom))
                                    unit.AddBuff(BuffKey.eFrostbite, GC.GetRelicValue01ToInt(RelicKey.eFrostbiteEnterRoom));
                            }
                        }
                    }

                    //방 입장자 스킬...
                    for (int i = 0; i < unit.listSkill.Count; i++)
                    {
                        // The visitor's own visit skills run for heroes entering a fight room
                        // whether or not they joined the fight, except after the Hide return.
                        // Skills that target the unit's area are skipped while it has no nowArea.
                        tSkillData = BData.GetSkill(unit.listSkill[i]);

                        if (tSkillData.eType != SkillType.eVisit)
                            continue;

                        if (pageDefence.obj.IsInAreaTarget(tSkillData.eTarget) && unit.nowArea == null)
                            continue;

                        listTarget
                        = pageDefence.obj.GetTarget(unit.nowArea.uAreaUID, unit.isHero, tSkillData.eTarget, 1, unit, unit);

                        for (int j = 0; j < listTarget.Count; j++)
                        {
                            listTarget[j].AddBuff(unit.listSkill[i], unit);
                        }
                    }

                    // Each living monster gains ceil(fValue1) Mirror stacks, so a value of 1.2
                    // gives 2.
                    if(rData.eRoomKey.Equals(RoomKey.eMirror) || rData.eRoomKey.Equals(RoomKey.ePrism))
                    {
                        for (int i = 0; i < listMonster.Count; i++)
                        {
                            if (listMonster[i].isDead)
                                continue;

                            listMonster[i].AddBuff(BuffKey.eMirror, Mathf.CeilToInt(fValue1));
                        }
                    }

                    //몬스터 버프 가로채기
                    if (!unit.isDead)
                    {
                        // A living Biologist hero takes every Regen stack from the monsters here,
                        // and a Berseker hero takes every Rage stack; see StealBuffFromEnemy.
                        if (unit.CheckSkill(SkillKey.eBiologist))
                        {
                            StealBuffFromEnemy(unit, BuffKey.eRegen);
                        }
                        if (unit.CheckSkill(SkillKey.eBerseker))
                        {
                            StealBuffFromEnemy(unit, BuffKey.eRage);
                        }
                    }

                    // Charge rooms add entry charge and fire only when full; other rooms fire at
                    // once with the entering hero as the unit.
                    if (bActiveType)
                    {
                        AddEnterTimer(unit);
                    }
                    else
                    {
                        this.OnActiveRoom(unit);
                    }
                }
                break;
            case RoomType.eFunction:
                // Function and shrine rooms behave the same on entry: they charge or fire, then
                // stop the unit if it survived.
                if (bActiveType)
                    AddEnterTimer(unit);
                else
                {
                    this.OnActiveRoom(unit);
                }
                if(!unit.isDead)
                    unit.eMoving = Unit.MovingState.eNone;
                break;
            case RoomType.eShrine:
                if(bActiveType)
                    AddEnterTimer(unit);
                else
                {
                    this.OnActiveRoom(unit);
                }
                if (!unit.isDead)
                    unit.eMoving = Unit.MovingState.eNone;
                break;
            case RoomType.eTrap:
                // Four checks can let the unit escape, tried in order: the difficulty roll, the
                // global trap-ignore chance, a Trapevade stack, and the goddess attack limit. Only
                // a unit that fails all of them gets the trap side effects and the activation.
                bool escape = false;
                // bTrapIn makes the PopBox fear apply only on a unit's first trap entry.
                if (GC.CheckRelic(RelicKey.ePopBox) && !unit.bTrapIn)
                {
                    unit.AddBuff(BuffKey.eFear, GC.GetRelicValue01ToInt(RelicKey.ePopBox));
                    unit.bTrapIn = true;
                }
                    
                if(GC.GetRandom(0f, 1f) <= GC.GetDifficultValue(4))
                {
                    pageDefence.obj.ShowUnitStateText(strEvadeTrap, unit.transform.position);
                    escape = true;
                }

                if(GC.fHeroTrapIgnore > 0 && GC.fHeroTrapIgnore > GC.GetRandom(0f, 1f))
                {
                    pageDefence.obj.ShowUnitStateText(strEvadeTrap, unit.transform.position);
                    escape = true;
                }
                
                if (!escape && unit.CheckBuff(BuffKey.eTrapevade))
                {
                    // Without GuideMap, a Trapevade stack always grants the escape. With it, a
                    // roll below the relic value ignores the stack; otherwise one stack is spent
                    // on the escape.
                    if (!GC.CheckRelic(RelicKey.eGuideMap) || UnityEngine.Random.Range(0f, 1f) >= GC.GetRelicValue01(RelicKey.eGuideMap))
                    {
                        pageDefence.obj.ShowUnitStateText(strEvadeTrap, unit.transform.position);
                        unit.ReduceBuff(BuffKey.eTrapevade, 1);
                        escape = true;
                    }
                }

                // Once this room has activated more times than the goddess value, every later
                // entrant escapes without being attacked.
                if (!escape && GC.CheckGoddess(GoddessType.eGoddessLimitTrap) && nTrapAtkUpgCnt > GC.GetGoddessValue01ToInt(GoddessType.eGoddessLimitTrap))
                {
                    escape = true; //공격 제한.
                }

                if (escape)
                {
                    unit.eMoving = Unit.MovingState.eNone;
                }
                else
                {
                    // The spore, seed, corruption and curse/weak/vulnerable effects land before
                    // the activation, so the trap's own damage and buffs apply to an already
                    // debuffed unit.
                    if (GC.fGainSporeChanceOnTrapEnter > 0 && UnityEngine.Random.Range(0f, 1f) < GC.fGainSporeChanceOnTrapEnter)
                    {
                        unit.AddBuff(BuffKey.eSpore, 1);
                    }
                    if (GC.fMWSeedChanceOnTrapEnter > 0 && UnityEngine.Random.Range(0f, 1f) < GC.fMWSeedChanceOnTrapEnter)
                    {
                        pageDefence.obj.MWUnit.AddBuff(BuffKey.eSeed, 1);
                    }
                    if (GC.nCorruptOnTrap > 0)
                    {
                        unit.AddBuff(BuffKey.eCorrupt, GC.nCorruptOnTrap);
                    }
                    if(GC.nCurseWeakVulnerableOnTrap > 0)
                    {
                        unit.AddBuff(BuffKey.eCurse, GC.nCurseWeakVulnerableOnTrap);
                        unit.AddBuff(BuffKey.eWeak, GC.nCurseWeakVulnerableOnTrap);
                        unit.AddBuff(BuffKey.eVulnerable, GC.nCurseWeakVulnerableOnTrap);
                    }
                    if (bActiveType)
                        AddEnterTimer(unit);
                    else
                    {
                        this.OnActiveRoom(unit);
                    }
                    if (!unit.isDead)
                        unit.eMoving = Unit.MovingState.eNone;
                }
                break;
        }


        //문양 발동
        if(rData.eRoomKey.Equals(RoomKey.eDarkRoad))
        {
            // Runs after the type handling for every entrant that got past the early returns,
            // escaped trap visitors included.
            pageDefence.obj.OnMWRoomEnter(unit, this);
        }

        //기회.
        float fChance = (float)GC.fJailBreakChance + unit.fRescueChance;

        // The roll uses (global chance + the unit's fRescueChance) times fJailBreakRate: 0.1 +
        // 0.05 = 0.15 at first, then 0.075 after one release. One random removable prisoner is
        // freed, and non-removable ones are never picked.
        if (rData.bPrison && GC.current.dictPrisoner.Count > 0 && UnityEngine.Random.Range(0f, 1f) < (fChance * fJailBreakRate))
        {
            List<PlayerPrisonerData> listTemp = new List<PlayerPrisonerData>(GC.current.dictPrisoner.Values);
            List<long> listPrisoner = new List<long>();
            for (int i = 0; i < listTemp.Count; i++)
            {
                //구제 불가능인가?
                if (!GC.isRemovablePrisoner(listTemp[i].uID))
                {
                    continue;
                }
                //구제결과 리스트에 들어간다.
                listPrisoner.Add(listTemp[i].uID);
            }
            if (listPrisoner.Count > 0) //풀어줄 수 있는 포로가 있으면.... 
            {
                GC.RemovePlayerPrisoner(listPrisoner[UnityEngine.Random.Range(0, listPrisoner.Count)], true);
                UIMgr.PlaySoundOneShot("remove_unit", 0.15f);
                fJailBreakRate *= 0.5f;

            }
        }
    }

	/// <summary>
	/// Fires the room's effect on unit. Fight rooms buff their targets. Function and shrine rooms
	/// run a per-key effect and then buff their targets. Traps damage targets and may run per-key
	/// extras. Every path ends with the room sound and EndActivate, and a trap kill can chain one
	/// forced activation unless this call was already forced.
	/// </summary>
	public void OnActiveRoom(Unit unit, bool bForce = false)
	{
        if (!isUsable)
            return;

        // Dropping fCurrentGage to 0 makes the gauge visibly refill toward the remaining charge
        // after each activation.
        if(bAnimateActive)
        {
            SetActiveAnimation(true);
            fCurrentGage = 0;
        }

        bool bDead = false;
        RoomData rData = BData.GetRoom(eRoom);
        List<Unit> listTarget = new List<Unit>();
        bool inEnemies = false;

        switch (eType)
        {
            case RoomType.eFight:
                #region 전투  방발동 시 대상
                // eVisitor targets only the activator; any other kind searches this room's area.
                // Each target receives the room's configured buffs through AddBuff(this).
                if (rData.eBuffTarget == TargetFindType.eVisitor)
                    listTarget.Add(unit);
                else
                    listTarget.AddRange(pageDefence.obj.GetTarget(scArea.uAreaUID, false, rData.eBuffTarget, 1, unit, unit));

                for (int i = 0; i < listTarget.Count; i++)
                {
                    listTarget[i].AddBuff(this);

                    if (!string.IsNullOrEmpty(rData.strEffect)
                    && GC.option.bShowEffect)
                    {
                        ParticleMgr.Play(rData.strEffect, listTarget[i].transform.position);
                    }
                }
                #endregion
                break;
            case RoomType.eFunction:
            case RoomType.eShrine:
                #region 기능, 성소  방발동 시 대상
                switch (eRoom)
                {
                    case RoomKey.eResearch:
                        // Adds round(fValue1) to a shared counter; each time it reaches 200, 200
                        // is spent and a monster taken from listResearchMonster gains one grade.
                        GC.AddInt(ValueKey.eResearch, Mathf.RoundToInt(fValue1));
                        if (GC.GetInt(ValueKey.eResearch) >= 200)
                        {
                            GC.AddInt(ValueKey.eResearch, -200);

                            listResearchMonster.Clear();
                            for (int i = 0; i < pageDefence.obj.listSaveMonster.Count; i++)
                            {
                                if (pageDefence.obj.listSaveMonster[i].byGrade > 3)
                                    continue;

                                listResearchMonster.Add(pageDefence.obj.listSaveMonster[i]);
                                break;
                            }

                            if(listResearchMonster.Count > 0)
                            {
                                PlayerMonsterData t = listResearchMonster[UnityEngine.Random.Range(0, listResearchMonster.Count)];
                                // The copy is taken before nGrade changes, so ShowChangeMonster
                                // gets the before and after states.
                                PlayerMonsterData old = t.copy;
                                t.nGrade++;
                                pageDefence.obj.ShowChangeMonster(old, t);
                            }
                        }
                        break;
                    case RoomKey.eSecretLab:
                        // Same counter pattern with a threshold of 300, using ceil instead of
                        // round for the increment.
                        GC.AddInt(ValueKey.eSecretLab, Mathf.CeilToInt(fValue1));
                        if (GC.GetInt(ValueKey.eSecretLab) >= 300)
                        {
                            GC.AddInt(ValueKey.eSecretLab, -300);

                            listResearchMonster.Clear();
                            for (int i = 0; i < pageDefence.obj.listSaveMonster.Count; i++)
                            {
                                // A saved monster is skipped only when it is above grade nMaxGrade
                                // - 1 and also not upgradable. A picked monster gains a grade up
                                // to nMaxGrade and is upgraded if it can be.
                                if (pageDefence.obj.listSaveMonster[i].byGrade > GC.nMaxGrade - 1
                                && !pageDefence.obj.listSaveMonster[i].isUpgradable)
                                    continue;

                                listResearchMonster.Add(pageDefence.obj.listSaveMonster[i]);
                            }
                            if (listResearchMonster.Count > 0)
                            {

                                PlayerMonsterData tt = listResearchMonster[UnityEngine.Random.Range(0, listResearchMonster.Count)];
                                PlayerMonsterData old = tt.copy;

                                if (tt.nGrade < GC.nMaxGrade)
                                    tt.nGrade++;

                                if (tt.isUpgradable)
                                    GC.UpgradePlayerMonster(tt);
                                
                                pageDefence.obj.ShowChangeMonster(old, tt);
                            }
                        }
                        break;
                    case RoomKey.ePrisonWork3:
                        // Gold is ceil(prisoner count * fValue2): 5 prisoners at 1.5 give 8.
                        // Afterwards every adjacent charge room is forced to fire once.
                        pageDefence.obj.nBattleGold += Mathf.CeilToInt(GC.current.dictPrisoner.Count * fValue2);
                        pageDefence.obj.ShowBattleGoldGet(Mathf.CeilToInt(GC.current.dictPrisoner.Count * fValue2), this.transform.position);

                        listAdjacentRoom = pageDefence.obj.GetAdjacentRoom(scArea.uAreaUID);

                        for (int i = 0; i < listAdjacentRoom.Count; i++)
                        {
                            if (!listAdjacentRoom[i].isActiveType)
                                continue;

                            listAdjacentRoom[i].ForceActiveRoom();
                        }
                        break;
                    case RoomKey.eMagicGear:
                    case RoomKey.eMeatWagon:
                        // Grants ceil(fValue1) battle gold per activation.
                        pageDefence.obj.nBattleGold += Mathf.CeilToInt(fValue1);
                        pageDefence.obj.ShowBattleGoldGet(Mathf.CeilToInt(fValue1), this.transform.position);
                        break;
                }
                // Unlike fight rooms, function and shrine rooms can also aim at the MWUnit through
                // eMawang.
                if (rData.eBuffTarget == TargetFindType.eVisitor)
                    listTarget.Add(unit);
                else if (rData.eBuffTarget == TargetFindType.eMawang)
                    listTarget.Add(pageDefence.obj.MWUnit);
                else
                    listTarget.AddRange(pageDefence.obj.GetTarget(scArea.uAreaUID, false, rData.eBuffTarget, 1, unit, unit));
                
                for (int i = 0; i < listTarget.Count; i++)
                {
                    switch (eRoom)
                    {
                        case RoomKey.eHeal:
                            // Heals a fraction of missing HP: 40 of 100 HP with fValue1 0.5 heals
                            // 30. Regen is then added as max HP times fValue2. ePurify heals the
                            // same way and then clears every debuff.
                            pageDefence.obj.OnUnitHeal(listTarget[i], (listTarget[i].fFixMaxHP - listTarget[i].fCurrentHP) * fValue1);
                            listTarget[i].AddBuff(BuffKey.eRegen, listTarget[i].fFixMaxHP * fValue2);
                            break;
                        case RoomKey.ePurify:
                            pageDefence.obj.OnUnitHeal(listTarget[i], (listTarget[i].fFixMaxHP - listTarget[i].fCurrentHP) * fValue1);
                            listTarget[i].RemoveDebuffAll();
                            break;
                    }

                    listTarget[i].AddBuff(this);

                    if (string.IsNullOrEmpty(rData.strEffect))
                        continue;

                    if (!GC.option.bShowEffect)
                        continue;

                    ParticleMgr.Play(rData.strEffect, listTarget[i].transform.position);
                }
                #endregion
                break;

            case RoomType.eTrap:
                #region 트랩  방발동 시 대상
                bool bIsMW = false;
                // Targets are searched around this room when the activator has no area or the
                // target kind is eNearEnemies; otherwise they are searched around the activator's
                // current area.
                long intareaID = unit.nowArea == null || rData.eBuffTarget == TargetFindType.eNearEnemies ? scArea.uAreaUID : unit.nowArea.uAreaUID;
                // Chain and forked lightning may hit round(fValue1) targets; every other trap asks
                // for 1.
                int nLimit = (eRoom == RoomKey.eChainLightning || eRoom == RoomKey.eForkedLightning ? Mathf.RoundToInt(fValue1) : 1);
                TargetFindType targetCheck = rData.eBuffTarget;

                //타겟 지역확장 체크
                if(GC.fExpandTrapTargetChance > 0 && UnityEngine.Random.Range(0f, 1f) < GC.fExpandTrapTargetChance)
                {
                    // On a successful roll the target kind widens by one step: area to near, and
                    // near to the whole dungeon. Kinds not listed stay as they are.
                    switch(targetCheck)
                    {
                        case TargetFindType.eAreaAllies:
                            targetCheck = TargetFindType.eNearAllies;
                            break;
                        case TargetFindType.eNearAllies:
                            targetCheck = TargetFindType.eDungeonAllies;
                            break;
                        case TargetFindType.eVisitor:
                        case TargetFindType.eAreaEnemies:
                            targetCheck = TargetFindType.eNearEnemies;
                            break;
                        case TargetFindType.eNearEnemies:
                            targetCheck = TargetFindType.eDungeonEnemies;
                            break;
                    }
                }

                listTarget.AddRange(pageDefence.obj.GetTarget(intareaID, false, targetCheck, nLimit, unit, unit));
                
                //연사
                if (eRoom == RoomKey.eMultishot)
                {
                    // Keeps at most the first round(fValue1) targets from the search, in the order
                    // returned.
                    List<Unit> listTempMonster = new List<Unit>();

                    for (int i = 0; i < Mathf.RoundToInt(fValue1); i++)
                    {
                        if (listTarget.Count < 1)
                            break;

                        if (listTarget.Count - 1 < i)
                            break;

                        listTempMonster.Add(listTarget[i]);
                    }
                    listTarget = listTempMonster;
                }

                // 피해를 여러명에게 주면 TRUE;
                inEnemies = listTarget.Count > 1;
                for (int i = 0; i < listTarget.Count; i++)
                {
                    if (listTarget[i] == null)
                        continue;
                    //mw타격하기 전 isDead값
                    bIsMW = listTarget[i].isDead;

                    // Base damage is the room's fDamage only when RoomData has positive damage.
                    // eElectricLeakage replaces it with the activator's Shock stacks times
                    // fValue1: 6 stacks at 2 give 12.
                    double fStartDmg = rData.fDamage > 0 ? fDamage : 0f;

                    if (eRoom.Equals(RoomKey.eElectricLeakage))
                    {
                        fStartDmg = unit.GetBuffStack(BuffKey.eShock) * fValue1;
                    }

                    if (fStartDmg > 0)
                    {
                        // Illusion spends one stack to negate a hit, but only when several targets
                        // are hit. The continue also skips the kill check, the buffs, the effects
                        // and the per-room extras for that target.
                        if (listTarget[i].CheckBuff(BuffKey.eIllusion) && inEnemies)
                        {
                            listTarget[i].ReduceBuff(BuffKey.eIllusion, 1);
                            pageDefence.obj.ShowUnitStateText(pageDefence.IllusionMsg, listTarget[i].transform.position);
                            continue;
                        }

                        // Damage passes in order through CalcGiveDamage, the random spread, the
                        // target's CalcTakeDamage, its fTrapDamageReceive, and the chance to
                        // double.
                        double fDmg = CalcGiveDamage(listTarget[i], fStartDmg, unit == listTarget[i]);

                        //VS자업 딜 너무 일정하면 재미뜸함, 랜덤으로 저항값에 따라 0 ~ 랜덤, 일때.
                        if (!GC.bTrapMaxDmg)
                        {
                            // Spreads the value uniformly between 1 and itself: 11 becomes
                            // something from 1 up to 11.
                            fDmg = 1 + (fDmg - 1) * rDMG.NextDouble();
                        }

                        fDmg = listTarget[i].CalcTakeDamage(fDmg, SkillKey.eNone, inEnemies, DamageSource.eTrap);
                        fDmg *= listTarget[i].fTrapDamageReceive;
                        if (GC.fTrapDoubleDmgChance > 0f && UnityEngine.Random.Range(0f, 1f) < GC.fTrapDoubleDmgChance)
                        {
                            fDmg *= 2f;
                        }

                        if (!listTarget[i].SetDamage(fDmg, false, DamageSource.eTrap, null))
                        {
                            // Poison, Slow and Stiff follow only when SetDamage returns false.
                            // Poison is the damage times the rate, rounded up.
                            if (GC.fTrapDmgToPoison > 0)
                            {
                                listTarget[i].AddBuff(BuffKey.ePoison, Math.Ceiling(fDmg * GC.fTrapDmgToPoison));
                            }
                            if (GC.fTrapMakeSlowChance > 0 && UnityEngine.Random.Range(0f, 1f) < GC.fTrapMakeSlowChance)
                                listTarget[i].AddBuff(BuffKey.eSlow, 1f);

                            if (fStiffChance > 0 && UnityEngine.Random.Range(0f, 1f) < fStiffChance)
                                listTarget[i].AddBuff(BuffKey.eStiff, 1f);
                        }
                        // eBlitz spends one Confuse stack, or one Charm stack if there is no
                        // Confuse, after CalcGiveDamage has already used that state to multiply
                        // the hit. eBrokenMirror likewise spends the Mirror stack that boosted it.
                        if (eRoom == RoomKey.eBlitz)
                        {
                            if (listTarget[i].CheckBuff(BuffKey.eConfuse))
                                listTarget[i].ReduceBuff(BuffKey.eConfuse, 1d);
                            else if (listTarget[i].CheckBuff(BuffKey.eCharm))
                                listTarget[i].ReduceBuff(BuffKey.eCharm, 1d);
                        }
                        else if(eRoom == RoomKey.eBrokenMirror)
                        {
                            if(listTarget[i].CheckBuff(BuffKey.eMirror))
                                listTarget[i].ReduceBuff(BuffKey.eMirror, 1);
                        }

                        if (GC.option.bShowEffect)
                        {
                            ParticleMgr.Play("HitLine", listTarget[i].transform.position);
                        }
                    }

                    // bIsMW holds the target's isDead from before this hit, so OnTrapKillUnit
                    // fires only for units this activation killed, and bDead then allows the
                    // chained activation.
                    if (!bIsMW && listTarget[i].isDead)
                    {
                        bDead = true;
                        pageDefence.obj.OnTrapKillUnit(this, listTarget[i]);
                    }
                    listTarget[i].AddBuff(this);

                    if (!string.IsNullOrEmpty(rData.strEffect)
                    && GC.option.bShowEffect)
                    {
                        ParticleMgr.Play(rData.strEffect, listTarget[i].transform.position);
                    }

                    switch (eRoom)
                    {
                        case RoomKey.eReturn://리턴 몬스터.  방발동 시 
                            // nCharge counts hits across targets and activations. With fValue1 3,
                            // hits raise it to 3, and the next hit on a living, not yet returned
                            // target sends that unit toward a random start area and resets the
                            // count. A unit is sent back at most once because of bReturned.
                            if (nCharge >= Mathf.Round(fValue1) && !listTarget[i].bReturned && !listTarget[i].isDead)
                            {
                                // 출구로 보낸다.
                                Area v3To = pageDefence.obj.listStartArea[GC.GetRandom(0, pageDefence.obj.listStartArea.Count)];
                                //start방향으로 이동...
                                listTarget[i].SetState(Unit.State.eStart, v3To);
                                listTarget[i].bReturned = true;
                                nCharge = 0;
                            }
                            else
                            {
                                nCharge++;
                            }
                            break;
                        case RoomKey.eExtract:

                            // Adds round(fValue1) per target hit; each time the counter reaches
                            // 100, 100 is spent and the first upgradable saved monster is upgraded
                            // and shown.
                            GC.AddInt(ValueKey.eExtract, Mathf.RoundToInt(fValue1));
                            if (GC.GetInt(ValueKey.eExtract) >= 100)
                            {
                                GC.AddInt(ValueKey.eExtract, -100);

                                for (int j = 0; j < pageDefence.obj.listSaveMonster.Count; j++)
                                {
                                    if (!pageDefence.obj.listSaveMonster[j].isUpgradable)
                                        continue;

                                    GC.UpgradePlayerMonster(pageDefence.obj.listSaveMonster[j]);
                                    pageDefence.obj.ShowUpgradeMonster(pageDefence.obj.listSaveMonster[j]);
                                    break;
                                }
                            }

                            break;
                    }
                }
                // Counted once per activation, not per target; OnUnitRoomEnter compares this count
                // with the goddess limit.
                nTrapAtkUpgCnt++;

                if (eRoom.Equals(RoomKey.eElectricLeakage))
                {
                    // Shock is removed only after the loop, so every target's damage used the same
                    // stack count.
                    unit.RemoveBuffByType(BuffKey.eShock);
                }
                #endregion
                break;
        }

        if (!string.IsNullOrEmpty(rData.strSound))
        {
            UIMgr.PlaySoundOneShot(rData.strSound, 0.15f);
        }
        EndActivate();
        // The forced activation passes bForce true, so a kill inside it cannot trigger a further
        // chain.
        if (bDead && GC.bTrapActiveAfterKill && !bForce)
            ForceActiveRoom();
	}

    #region buff관련
    /// <summary>
    /// Called at the end of every OnActiveRoom that passes the usability check. It calls ReduceBuff
    /// with an amount of 0 for twelve of the room's buff keys.
    /// </summary>
    public void EndActivate()
    {
        ReduceBuff(BuffKey.eHaste, 0);
        ReduceBuff(BuffKey.eSlow, 0);
        ReduceBuff(BuffKey.eConfuse, 0);
        ReduceBuff(BuffKey.eStun, 0);
        ReduceBuff(BuffKey.eFocus, 0);
        ReduceBuff(BuffKey.eWeak, 0);
        ReduceBuff(BuffKey.eFeeble, 0);
        ReduceBuff(BuffKey.eFear, 0);
        ReduceBuff(BuffKey.eEntangle, 0);
        ReduceBuff(BuffKey.eCharm, 0);
        ReduceBuff(BuffKey.eTaunt, 0);
        ReduceBuff(BuffKey.eBlind, 0);
    }

    /// <summary>
    /// The damage multipliers apply in a fixed order: a bonus against heroes; the room's own Focus,
    /// Weak and Hate stacks; a random bonus; and a bonus against targets below 35% of max HP.
    /// Per-room adjustments come last. For example, base 10 with a hero bonus of 1.5 gives 15, and
    /// Weak then cuts it to 9.75.
    /// </summary>
    public double CalcGiveDamage(Unit unit, double fStartDmg, bool isActivator = false)
    {
        double fDmg = fStartDmg;

        // 방발동 시 몬스터.
        if(unit.isHero)
        {
            fDmg *= GC.fTrapBonusDmgRateToHero;
        }
        // 집중 버프로 증폭된 피해가 있다면...(대적관)
        if (CheckBuff(BuffKey.eFocus))
        {
            // 증폭된 피해 입히기.  방발동 시 몬스터.
            fDmg *= GC.fMonsterFocusBonusDmg;
        }

        //약화 버프시 35% 감소
        if (CheckBuff(BuffKey.eWeak))
        {
            // 65% 피해 입히기.  방발동 시 몬스터.
            fDmg *= 0.65f;
        }

        // 증오 버프로 증폭된 피해가 있다면...
        if (CheckBuff(BuffKey.eHate))
        {
            // 증폭된 피해 입히기.  방발동 시 몬스터.
            fDmg *= 1d + GetBuffStack(BuffKey.eHate) * 0.01f;
        }
        if (GC.fRandomTrapBonusDmg > 0)
        {
            // With a bonus of 0.5, damage is multiplied by a random factor from 1 to 1.5.
            fDmg *= 1f + UnityEngine.Random.Range(0f,1f) * GC.fRandomTrapBonusDmg;
        }
        if (GC.fTrapBonusDmgToDeadly > 0 && unit.fCurrentHP < (unit.fFixMaxHP * 0.35f))
        {
            fDmg *= 1f + GC.fTrapBonusDmgToDeadly;
        }
        switch (eRoom)
        {
            case RoomKey.eIgnite:
                // Burn stacks add flat damage after all the multipliers: 1 per stack for eIgnite
                // and 2 per stack for eCombust.
                fDmg += unit.GetBuffStack(BuffKey.eBurn);
                break;
            case RoomKey.eCombust:
                fDmg += unit.GetBuffStack(BuffKey.eBurn) * 2;
                break;
            case RoomKey.eGillotin:
                // The multiplier rises as fHpRate falls. At 1 it is 4 - 3 = 1, at 0.5 it is 2.5,
                // and at 0 it is 4.
                fDmg *= 4 - unit.fHpRate * 3;
                break;
            case RoomKey.eMeteor:
            case RoomKey.eHugeMeteor:
                if (unit.CheckBuff(BuffKey.eSlow))
                {
                    fDmg *= 2;
                }
                break;
            case RoomKey.eRock:
                if (unit.CheckBuff(BuffKey.eSlow))
                {
                    fDmg *= 3;
                }
                break;
            case RoomKey.eHole:
                // These rooms stiffen the target as a side effect of the damage calculation.
                // Skewer and IceHole stiffen the activating unit longer than other targets.
                unit.SetStiffTime(0.5f);
                break;
            case RoomKey.eSkewer:
                if (isActivator)
                    unit.SetStiffTime(0.25f);
                else
                    unit.SetStiffTime(0.15f);
                break;
            case RoomKey.eIceHole:
                if(isActivator)
                    unit.SetStiffTime(0.2f);
                else
                    unit.SetStiffTime(0.1f);
                break;
            case RoomKey.eBlitz:
                if (unit.CheckBuff(BuffKey.eConfuse) || unit.CheckBuff(BuffKey.eCharm))
                    fDmg *= fValue1;
                break;
            case RoomKey.eBrokenMirror:

                if (unit.CheckBuff(BuffKey.eMirror))
                {
                    fDmg *= 1 + fValue1;
                }
                break;
        }

        return fDmg;
    }
    #endregion

    #region 위치 조정
    // 고정 위치 수정
    bool bRefreshFightPosHero = false;
    /// <summary>
    /// Heroes are spaced evenly between the span's ends. With 3 heroes over -45 to 40, the gap is
    /// -85 / 4 = -21.25, giving Y values of -23.75, -2.5 and 18.75. Sorting order falls as Y rises,
    /// and the -1 places heroes just behind monsters at the same height.
    /// </summary>
    public void RefreshFightPosForHero()
    {
        bRefreshFightPosHero = false;

        float fHeightGap = (fightPosStartY - fightPosEndY) / (listHero.Count + 1);

        for (int i = 0; i < listHero.Count; i++)
        {
            if(listHero[i] == null)
            {
                listHero.RemoveAt(i);
                continue;
            }
            float fFixPosY = fightPosStartY - (fHeightGap * (i + 1));
            Vector3 rotPos = GC.MapLocalPosToWorldPos(this.transform.position, new Vector3(fHeroPosX, fFixPosY, 1));
            listHero[i].transform.position = listHero[i].vMyObjDefalutPos = rotPos;
            listHero[i].srChildSprite.sortingOrder = (int)(listHero[i].nDefalutSortOrder - listHero[i].vMyObjDefalutPos.y * 10f) - 1;
        }
    }
    bool bRefreshFightPosMonster = false;
    public void RefreshFightPosForMonster()
    {
        bRefreshFightPosMonster = false;
        float fHeightGap = (fightPosStartY - fightPosEndY) / (listMonster.Count + 1);


        // Monsters are ordered by their index in the area's listBatchMonster, highest index first;
        // monsters not listed get -1 and sort to the end. Without area data, the comparer treats
        // everything as equal.
        listMonster.Sort(delegate(Unit x, Unit y) {
            if (scArea.dataArea == null || scArea.dataArea.listBatchMonster == null) return 0;
            if (x == y)
            {
                return 0;
            }
            else
            {
                int intPointX = (scArea.dataArea.listBatchMonster.Contains(x.uMonsterID) ? scArea.dataArea.listBatchMonster.IndexOf(x.uMonsterID) : -1);
                int intPointY = (scArea.dataArea.listBatchMonster.Contains(y.uMonsterID) ? scArea.dataArea.listBatchMonster.IndexOf(y.uMonsterID) : -1);
                return intPointY.CompareTo(intPointX);
            }
        });

        // The lord's room fills from the opposite end, matching its reversed vertical span.
        if (eRoom == RoomKey.eDarkRoad)
            listMonster.Reverse();

        int nIdx = 0;
        for (int i = 0; i < listMonster.Count; i++)
        {
            float fFixPosY = 0;
            float fRotatePosX = 0;
            // The MWUnit sits at Y 0 and takes no slot, but the gap is still divided by the full
            // monster count plus one.
            if (listMonster[i].isMW)
            {
                fFixPosY = 0f;
                fRotatePosX = fMonsterPosX;
            }
            else
            {
                fFixPosY = fightPosStartY - (fHeightGap * (nIdx + 1));
                fRotatePosX = fMonsterPosX + (eRoom == RoomKey.eDarkRoad ? 55 : 0);
                nIdx++;
            }
            Vector3 rotPos = GC.MapLocalPosToWorldPos(this.transform.position, new Vector3(fRotatePosX, fFixPosY, 1));
            listMonster[i].transform.position = listMonster[i].vMyObjDefalutPos = rotPos;
            // The +1, against the heroes' -1, draws monsters in front of heroes at the same
            // height.
            listMonster[i].srChildSprite.sortingOrder = (int)(listMonster[i].nDefalutSortOrder - listMonster[i].vMyObjDefalutPos.y * 10f) + 1;
        }
    }
    #endregion

    #region destroy 처리
    /// <summary>
    /// Only deactivates the monster objects; listMonster keeps its entries.
    /// </summary>
    public void DeleteAllMosnter()
    {
        for (int i = 0; i < listMonster.Count; i++)
        {
            listMonster[i].gameObject.SetActive(false);
        }
    }
    #endregion

    #region 유닛 상태 관리
    /// <summary>
    /// List removal and the layout flag happen in every UI mode. Outside battle the method stops
    /// there, so survivor notifications, Corpsebomb, the room-specific death effects and the
    /// battle-state flag run only during battle.
    /// </summary>
    public void OnUnitDeadInRoom(Unit unit)
    {
        if (unit.isHero)
        {
            listHero.Remove(unit);
            bRefreshFightPosHero = true;
        }
        else
        {
            listMonster.Remove(unit);
            bRefreshFightPosMonster = true;
        }

        if (GC.eDungeonUIType != UIActionType.eBattle)
            return;
        if (unit.isHero && eRoom.Equals(RoomKey.eSacrifice))
        {
            // A hero dying in eSacrifice heals the MWUnit by its max HP times fValue1: 0.1 of 500
            // gives 50.
            pageDefence.obj.OnUnitHeal(pageDefence.obj.MWUnit, pageDefence.obj.MWUnit.fFixMaxHP * fValue1);
        }
        for (int i = 0; i < listHero.Count; i++)
        {
            listHero[i].OnUnitDead();
        }
        for (int i = 0; i < listMonster.Count; i++)
        {
            listMonster[i].OnUnitDead();
        }

        // Runs for every death in battle regardless of room key.
        pageDefence.obj.OnBuffActive(unit, BuffKey.eCorpsebomb);

        //공통 버프...   하드코딩... 해당 부분은 어쩔수없다..
        switch (eRoom)
        {
            case RoomKey.eScream:
                // Iterates a copy of listAllHero, giving each living hero round(fValue1) Fear
                // stacks.
                List<Unit> listTemp = new List<Unit>();
                listTemp.AddRange(pageDefence.obj.listAllHero);

                for (int i = 0; i < listTemp.Count; i++)
                {
                    if (listTemp[i] == null)
                        continue;

                    if (listTemp[i].isDead)
                        continue;

                    listTemp[i].AddBuff(BuffKey.eFear, Mathf.RoundToInt(fValue1));

                    if (GC.option.bShowEffect)
                    {
                        ParticleMgr.Play("DeathHowl", listTemp[i].transform.position);
                    }
                }
                break;
            case RoomKey.ePrism:
                // Reassigns the local unit to the MWUnit, which gains one Mirror stack whichever
                // side died.
                unit = pageDefence.obj.MWUnit;
                unit.AddBuff(BuffKey.eMirror, 1);
                break;
            case RoomKey.eDynamite:

                if (unit.isHero && unit.CheckBuff(BuffKey.eBurn))
                {
                    // The blast equals fValue1 times the dead hero's Burn stacks: 2 * 5 = 10 to
                    // each living unit that GetAdjacentUnit returns.
                    double fDmg = fValue1 * unit.GetBuffStack(BuffKey.eBurn);

                    listTemp = new List<Unit>();
                    listTemp.AddRange(pageDefence.obj.GetAdjacentUnit(scArea.uAreaUID, true));

                    for (int i = 0; i < listTemp.Count; i++)
                    {
                        if (listTemp[i] == null)
                            continue;

                        if (listTemp[i].isDead)
                            continue;

                        listTemp[i].SetDamage(listTemp[i].CalcTakeDamage(fDmg, SkillKey.eNone, true, DamageSource.eBuff), false, DamageSource.eBuff, null);

                        if (GC.option.bShowEffect)
                        {
                            ParticleMgr.Play("Explosion", listTemp[i].transform.position);
                        }
                    }
                }

                break;
            case RoomKey.eGraveyard:
                // A monster dying here gives every living monster round(fValue1) Undead stacks.
                if(!unit.isHero)
                {
                    listTemp = new List<Unit>();
                    listTemp.AddRange(pageDefence.obj.listAllMonster);

                    for (int i = 0; i < listTemp.Count; i++)
                    {
                        if (listTemp[i] == null)
                            continue;

                        if (listTemp[i].isDead)
                            continue;

                        listTemp[i].AddBuff(BuffKey.eUndead, Mathf.RoundToInt(fValue1));

                        if(GC.option.bShowEffect)
                        {
                            ParticleMgr.Play("DeathCorps", listTemp[i].transform.position);
                        }
                    }
                }
                break;
        }
        bRefreshBattleState = true;
    }

    //진화 버리지, 신악부...
    public void GiveDamageToSide(bool isHero, double fDmg, bool bBookDeadManCity = false)
    {
        // Iterates a copy, so changes to listHero or listMonster made while damage is applied do
        // not shift the loop. Heroes also get the Dead Man City book buff when the flag is set.
        List<Unit> listTemp = new List<Unit>();
        if (isHero)
        {
            listTemp.AddRange(listHero);
        }
        else
        {
            listTemp.AddRange(listMonster);
        }

        for (int i = 0; i < listTemp.Count; i++)
        {
            if (listTemp[i].isDead)
                continue;

            listTemp[i].SetDamage(listTemp[i].CalcTakeDamage(fDmg, SkillKey.eNone, true, DamageSource.eBuff), false, DamageSource.eBuff, null);
            if (listTemp[i].isHero && bBookDeadManCity)
            {
                listTemp[i].AddBuffByBook(BookKey.eDeadManCity);
            }
        }
    }

    /// <summary>
    /// Used for heroes only: it removes the unit from listHero, calls BattleLeave, and lets the
    /// next LateUpdate rebuild layout and battle state.
    /// </summary>
    public void OnUnitBattleLeave(Unit _unit)
    {
        listHero.Remove(_unit);
        _unit.BattleLeave();
        bRefreshFightPosHero = true;
        bRefreshBattleState = true;
    }

    public void OnUnitRetreat(Unit _unit)
    {
        if (_unit.isHero)
        {
            listHero.Remove(_unit);
            bRefreshFightPosHero = true;
        }
        else
        {
            listMonster.Remove(_unit);
            bRefreshFightPosMonster = true;
        }
        bRefreshBattleState = true;
    }

    bool bRefreshBattleState = false;
    /// <summary>
    /// Runs from LateUpdate. With no heroes, every monster goes idle. With no monsters, every hero
    /// leaves battle and listHero is emptied. Both can happen in one pass.
    /// </summary>
    void RefreshBattleState()
    {
        bRefreshBattleState = false;
        if(listHero.Count <= 0)
        {
            for (int i = 0; i < listMonster.Count; i++)
            {
                listMonster[i].SetState(Unit.State.eIdle);
            }
        }
        if(listMonster.Count <= 0)
        {
            for(int i = 0; i < listHero.Count; i++)
            {
                listHero[i].BattleLeave();
            }
            listHero.Clear();
        }
    }

    /// <summary>
    /// Liveness here means fCurrentHP above 0, not the isDead flag.
    /// </summary>
    public List<Unit> GetLiveMonsterInRoom()
    {
        List<Unit> listTemp = new List<Unit>();
        for (int i = 0; i < listMonster.Count; i++)
        {
            if (this.listMonster[i].fCurrentHP > 0)
            {
                listTemp.Add(this.listMonster[i]);
            }
        }
        return listTemp;
    }
    #endregion


    #region 피해
    /// <summary>
    /// Only extends: with the clock at 10, SetBroken(3) sets 13, and a later SetBroken(1) leaves 13
    /// unchanged.
    /// </summary>
    public void SetBroken(float fTime)
    {
        float fEndTime = pageDefence.obj.fBuffTimer + fTime;
        //더 오래 기절
        if (fBrokenEndTime < fEndTime)
            fBrokenEndTime = fEndTime;
    }
    #endregion

    #region 방 주변
    [HideInInspector] public int nAdjacentBattle = 0;
    [HideInInspector] public int nAdjacentTrap = 0;
    [HideInInspector] public int nAdjacentFunction = 0;

    /// <summary>
    /// Shrine neighbours are not counted in any of the three totals.
    /// </summary>
    public void CalcAdjacentRoomCount()
    {
        List<RoomKey> listRoom = pageDefence.obj.GetAdjacentRoomKey(scArea.uAreaUID);

        nAdjacentBattle = nAdjacentTrap = nAdjacentFunction = 0;

        for (int i = 0; i < listRoom.Count; i++)
        {
            switch (BData.GetRoom(listRoom[i]).eRoomType)
            {
                case RoomType.eFight:
                    nAdjacentBattle++;
                    break;
                case RoomType.eTrap:
                    nAdjacentTrap++;
                    break;
                case RoomType.eFunction:
                    nAdjacentFunction++;
                    break;
            }
        }
    }
    #endregion

    #region 몬스터 전투 기술
    /// <summary>
    /// Takes the stacks from the opposing side in this room. Regen of 3 and 5 on two living
    /// monsters is removed from both and given to the unit as 8. Nothing is added if the total is
    /// 0.
    /// </summary>
    public void StealBuffFromEnemy(Unit unit, BuffKey eKey)
    {
        List<Unit> listTemp = new List<Unit>();

        if (unit.isHero)
        {
            listTemp.AddRange(this.listMonster);
        }
        else
        {
            listTemp.AddRange(this.listHero);
        }

        double fTotal = 0f;
        for (int i = 0; i < listTemp.Count; i++)
        {
            if (listTemp[i].isDead)
                continue;

            if(!listTemp[i].CheckBuff(eKey))
                continue;

            fTotal += listTemp[i].GetBuffStack(eKey);
            listTemp[i].RemoveBuffByType(eKey);
        }

        if(fTotal > 0)
        {
            unit.AddBuff(eKey, fTotal);
        }
    }
    #endregion
    #region 버프 함수
    /// <summary>
    /// A slot counts as active whenever its value is nonzero.
    /// </summary>
    public bool CheckBuff(BuffKey eID)
    {
        if (arrRoomBuff[(int)eID] == 0f)
            return false;
        return true;
    }

    /// <summary>
    /// Subtracts and floors at 0; a slot that is already 0 is left alone.
    /// </summary>
    public void ReduceBuff(BuffKey eID, long uValue = 0)
    {
        if (!CheckBuff(eID))
            return;

        arrRoomBuff[(int)eID] -= uValue;
        if (arrRoomBuff[(int)eID] < 0)
            arrRoomBuff[(int)eID] = 0;//0으로 보정.
    }

    /// <summary>
    /// Each listed buff gets its base value plus ceil(factor * caster attack) when the factor is
    /// positive. Base 2, factor 0.5 and attack 7 give 2 + 4 = 6. The skill's listed removals then
    /// clear whole stacks.
    /// </summary>
    public void AddBuff(SkillKey eSkill, double fCasterAtk = 0)
    {
        SkillData tData = BData.GetSkill(eSkill);

        for (int i = 0; i < tData.arrBuffKey.Length; i++)
        {
            AddBuff(tData.arrBuffKey[i], tData.arrBuffValue[i] + (tData.arrBuffAtkFac[i] > 0 ? Math.Ceiling(tData.arrBuffAtkFac[i] * fCasterAtk) : 0));
        }

        for (int i = 0; i < tData.listRemoveBuff.Count; i++)
        {
            RemoveBuffByType(tData.listRemoveBuff[i]);
        }
    }
    public void RemoveBuffByType(BuffKey eID)
    {
        arrRoomBuff[(int)eID] = 0;
    }

    public double GetBuffStack(BuffKey eID)
    {
        return arrRoomBuff[(int)eID];
    }

    /// <summary>
    /// A zero amount is ignored. A debuff is blocked by one Immune stack, and a buff by one Curse
    /// stack; the blocking stack is spent and nothing is added. Results below 0 are floored at 0.
    /// </summary>
    public void AddBuff(BuffKey eID, double uValue)
    {
        if (uValue == 0)
            return;

        if (BData.IsDebuff(eID) && CheckBuff(BuffKey.eImmune))
        {
            ReduceBuff(BuffKey.eImmune, 1);
            return;
        }

        if (BData.IsBuff(eID) && CheckBuff(BuffKey.eCurse))
        {
            ReduceBuff(BuffKey.eCurse, 1);
            return; // 축복 감소
        }
        arrRoomBuff[(int)eID] += uValue;
        if (arrRoomBuff[(int)eID] < 0)
            arrRoomBuff[(int)eID] = 0;//0으로 보정.
    }
    #endregion

    #region  연출관련

    Coroutine crSetComponent = null;

    /// <summary>
    /// A new request cancels any running fade; eNone only cancels and leaves the component in its
    /// current state.
    /// </summary>
    public void StartSetComponentAni(RoomComponentKey eComponentKey)
    {
        if (crSetComponent != null) StopCoroutine(crSetComponent);
        if (eComponentKey == RoomComponentKey.eNone)
            return;
        crSetComponent = this.StartCoroutine(SetRoomComponent(eComponentKey));
    }

    /// <summary>
    /// The icon fades from opaque to transparent over one second of unscaled time, so the fade runs
    /// even when game time is slowed or paused, and then the object is hidden.
    /// </summary>
    IEnumerator SetRoomComponent(RoomComponentKey eComponentKey)
    {
        srComponent.sprite = BData.GetRoomComponentData(eComponentKey).icon;

        srComponent.gameObject.SetActive(true);
        Color co = Color.white;
        srComponent.color = co;
        float fTime = 0f;
        while(fTime < 1f)
        {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1f);
            co.a = 1f - Easing.Cubic.Out(fTime);
            srComponent.color = co;
            yield return null;
        }
        srComponent.gameObject.SetActive(false);
    }
    #endregion
}
