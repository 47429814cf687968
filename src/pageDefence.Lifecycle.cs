/*
 * Runs the defence page's lifecycle, its pools of reusable UI items, its queue of message boxes
 * and its top-bar display. Awake loads game data, localized button labels and the list of battle
 * speeds. Start chooses the first screen from GC.eDungeonUIType and any saved last action point,
 * then sends pending GC.listWaitMessage entries through SetMessageBox. Update runs UI animations
 * on unscaled time every frame, but advances room timers and hero spawning on scaled time, and
 * only while this page is focused and in battle. Messages go from SetMessageBox either onto
 * listWaitOpening, which the MessageOpeningDelay coroutine opens one at a time, or back onto
 * GC.listWaitMessage when no box is free.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;


public partial class pageDefence : UIMgr {
    /// <summary>
    /// Returns the first inactive card in the pool. If every card is active, it clones element 0
    /// under the same parent and at the same local position, then adds the clone to the pool. The
    /// list must hold at least one card. An existing card is returned without being activated, so
    /// repeated calls return that same card until the caller activates it.
    /// </summary>
    public ScrollItemCard itemDungeonInfoMonster {
		get {
			for (int i = 0; i < listDungeonInfoMonsters.Count; i++) {
				if (!listDungeonInfoMonsters[i].gameObject.activeSelf) { return listDungeonInfoMonsters[i]; }
			}

			GameObject obj = GameObject.Instantiate(listDungeonInfoMonsters[0].gameObject) as GameObject;
			RectTransform rt = obj.transform as RectTransform;
			obj.transform.SetParent(listDungeonInfoMonsters[0].transform.parent, false);
			obj.transform.localScale = Vector2.one;
			obj.transform.localPosition = listDungeonInfoMonsters[0].transform.localPosition;
			ScrollItemCard card = obj.GetComponent<ScrollItemCard>();
			listDungeonInfoMonsters.Add(card);
			return card;
		}
	}
	/// <summary>
	/// Unlike the other pools, this one never grows: it returns null when every box is active, and
	/// SetMessageBox then parks the message in GC.listWaitMessage.
	/// </summary>
	public ScrollItemMessageBox nextMessageBox {
		get {
			for (int i = 0; i < listMessageBox.Count; i++) {
				if (!listMessageBox[i].gameObject.activeSelf) {
					return listMessageBox[i];
				}
			}
			return null;
		}
	}
    /// <summary>
    /// Uses the same reuse-or-clone-element-0 pattern as itemDungeonInfoMonster. It needs a
    /// non-empty listEventReward, and it does not activate the item it returns.
    /// </summary>
    public ScrollItemCard itemEventReward {
        get {
            for (int i = 0; i < listEventReward.Count; i++)
            {
                if (!listEventReward[i].gameObject.activeSelf) { return listEventReward[i]; }
            }

            GameObject obj = GameObject.Instantiate(listEventReward[0].gameObject) as GameObject;
            RectTransform rt = obj.transform as RectTransform;
            obj.transform.SetParent(listEventReward[0].transform.parent, false);
            obj.transform.localScale = Vector2.one;
            obj.transform.localPosition = listEventReward[0].transform.localPosition;
            ScrollItemCard card = obj.GetComponent<ScrollItemCard>();
            listEventReward.Add(card);
            return card;
        }
    }
    /// <summary>
    /// Uses the same reuse-or-clone pattern for buff items, cloning listMWBuff[0] under its parent
    /// when no item is inactive.
    /// </summary>
    public ScrollItemPlayerBuff itemMWBuff {
		get {
			for (int i = 0; i < listMWBuff.Count; i++) {
				if (!listMWBuff[i].gameObject.activeSelf) { return listMWBuff[i]; }
			}

			GameObject obj = GameObject.Instantiate(listMWBuff[0].gameObject) as GameObject;
			RectTransform rt = obj.transform as RectTransform;
			obj.transform.SetParent(listMWBuff[0].transform.parent, false);
			obj.transform.localScale = Vector2.one;
			obj.transform.localPosition = listMWBuff[0].transform.localPosition;
			ScrollItemPlayerBuff card = obj.GetComponent<ScrollItemPlayerBuff>();
			listMWBuff.Add(card);
			return card;
		}
	}

	/// <summary>
	/// A scratch field that nextBuffText clears on every call, so nothing from the previous call
	/// survives.
	/// </summary>
	private BuffText tempBufftext = null;
	/// <summary>
	/// Checks activeInHierarchy instead of activeSelf, so a text whose parent is hidden also counts
	/// as free. A clone is placed at local zero with the template's scale.
	/// </summary>
	public BuffText nextBuffText {
		get {
			tempBufftext = null;
			for (int i = 0; i < listBuffText.Count; i++) {
				if (!listBuffText[i].gameObject.activeInHierarchy) {
					tempBufftext = listBuffText[i];
					break;
				}
			}

			if (tempBufftext == null) {
				GameObject objTemp = GameObject.Instantiate(listBuffText[0].gameObject) as GameObject;
				objTemp.transform.SetParent(listBuffText[0].transform.parent, false);
				objTemp.transform.localPosition = Vector3.zero;
				objTemp.transform.localScale = listBuffText[0].transform.localScale;
				tempBufftext = objTemp.GetComponent<BuffText>();
				listBuffText.Add(tempBufftext);
			}
			return tempBufftext;
		}
	}

    /// <summary>
    /// Stores the speed and also sets Time.timeScale. At 0, every deltaTime-based step in Update
    /// (room timers, hero spawning) stops, while the unscaled UI animations keep running. The icon
    /// changes only for the exact values 0, 0.5, 1, 2 and 3; any other value keeps the previous
    /// sprite.
    /// </summary>
    private float fBattleSpeed {
        get { return fAttachVal; }
        set { fAttachVal = value; Time.timeScale = fAttachVal;
            if (fAttachVal == 0) { imgGameSpeed.sprite = ResourceMgr.GetEtcSprite("speed0"); }
            else if (fAttachVal == 0.5f) { imgGameSpeed.sprite = ResourceMgr.GetEtcSprite("speed05"); }
            else if (fAttachVal == 1f) { imgGameSpeed.sprite = ResourceMgr.GetEtcSprite("speed1"); }
            else if (fAttachVal == 2f) { imgGameSpeed.sprite = ResourceMgr.GetEtcSprite("speed2"); }
            else if (fAttachVal == 3f) { imgGameSpeed.sprite = ResourceMgr.GetEtcSprite("speed3"); }
        }
    }

    public bool isFocusedMain {
		get { return UIMgr.focused == this; }
	}

	/// <summary>
	/// Example: nDifficult 3 and nRefDay 25 give 3*2 + ceil(2.5) = 6 + 3 = 9. On day 0 the result
	/// is just twice the difficulty.
	/// </summary>
	public int nPortalCnt {
		get {
			return GC.nDifficult * 2 + Mathf.CeilToInt(GC.nRefDay * 0.1f); 
		}
	}
	/// <summary>
	/// Unlike the plain pools, this getter activates the card and resets its layout: centred
	/// anchors and pivot, zero position, no rotation, unit scale and full alpha. It also disables
	/// the card's buttons, so a card shown here cannot be clicked. A new clone is created without a
	/// parent and attached to the template's parent below.
	/// </summary>
	public ScrollItemCard NextShowCard {
        get {
            ScrollItemCard nextCard = null;
            for (int i = 0; i < listShowCard.Count; i++) {
                if (listShowCard[i].gameObject.activeInHierarchy) { continue; }
                nextCard = listShowCard[i];
                break;
            }
            if (nextCard == null) {
                GameObject obj = GameObject.Instantiate(listShowCard[0].gameObject) as GameObject;
                nextCard = obj.GetComponent<ScrollItemCard>();
                listShowCard.Add(nextCard);
            }
            RectTransform rt = nextCard.transform as RectTransform;
            rt.SetParent(listShowCard[0].transform.parent, false);

            rt.anchorMax = Vector2.one * 0.5f;
            rt.anchorMin = Vector2.one * 0.5f;
            rt.pivot = Vector2.one * 0.5f;
            rt.anchoredPosition = Vector2.zero;
            rt.localRotation = Quaternion.Euler(0, 0, 0);
            rt.localScale = Vector3.one;
            CanvasGroup cg = nextCard.gameObject.GetComponent<CanvasGroup>();
            if (cg != null) { cg.alpha = 1f; }
            nextCard.btnCard.enabled = false;
            // btnMonEquipment is looked up once from imgMonEquipment and cached on the card.
            if (nextCard.btnMonEquipment == null) { nextCard.btnMonEquipment = nextCard.imgMonEquipment.GetComponent<Button>(); }
            nextCard.btnMonEquipment.enabled = false;
            nextCard.gameObject.SetActive(true);
            return nextCard;
        }
    }
    /// <summary>
    /// Parents goods under listShowCard[0]'s parent, not under listShowGoods, so goods and cards
    /// share one container. This means listShowCard must be non-empty even when only goods are
    /// shown.
    /// </summary>
    public Image NextShowGoods {
        get {
            Image nextGoods = null;
            for (int i = 0; i < listShowGoods.Count; i++) {
                if (listShowGoods[i].gameObject.activeInHierarchy) { continue; }
                nextGoods = listShowGoods[i];
                break;
            }
            if (nextGoods == null) {
                GameObject obj = GameObject.Instantiate(listShowGoods[0].gameObject) as GameObject;
                nextGoods = obj.GetComponent<Image>();
                listShowGoods.Add(nextGoods);
            }
            RectTransform rt = nextGoods.transform as RectTransform;
            rt.SetParent(listShowCard[0].transform.parent, false);
            rt.anchorMax = Vector2.one * 0.5f;
            rt.anchorMin = Vector2.one * 0.5f;
            rt.pivot = Vector2.one * 0.5f;
            rt.anchoredPosition = Vector2.zero;
            rt.localRotation = Quaternion.Euler(0, 0, 0);
            rt.localScale = Vector3.one;

            nextGoods.gameObject.SetActive(true);
            return nextGoods;
        }
    }

    /// <summary>
    /// True only for a boss battle in rush mode once GC.nDay reaches 1000.
    /// </summary>
    private bool isInfinityWave {
        get {
            int nInfinityYObj = 1000;
            return (GC.current.eBattleMode == CC.BattleMode.eRush) && (eBattleKind == CC.TaskKey.eBossBattle) && (GC.nDay >= nInfinityYObj);
        }
    }

    /// <summary>
    /// base.Awake runs first, and obj is pointed at this instance. Game data is refreshed before
    /// any label or icon reads it.
    /// </summary>
    protected override void Awake () {
		base.Awake();
        obj = this;
        listQuest.Clear();
        // The quest list is rebuilt from BData.dictQuest on every Awake, so it never keeps entries
        // from an earlier page instance.
        listQuest.AddRange(BData.dictQuest.Values);
        BData.ResetMWUnlockItem();
        BData.RefreshGameData();
        GC.RefreshAbsent();
        GC.RefreshHeroUpgrade();

        fCardWidth = 294f;
        fCardHeight = 420f;
        

        // Hiding every show card lets NextShowCard's activeInHierarchy check treat them all as
        // free.
        if (listShowCard != null) {
            for (int i = 0; i < listShowCard.Count; i++) { listShowCard[i].gameObject.SetActive(false); }
        }

        textBunchNext.text = BData.GetStrings("UI0100");

        textPlayerCardListBack.text = BData.GetStrings("UI0203");
        textDarkDealerMainBack.text = BData.GetStrings("UI0203");
        textActionStoreBackRush.text = BData.GetStrings("UI0203");
        textActionStoreBack.text = BData.GetStrings("UI0121");
        textDarkDealerMainNext.text = BData.GetStrings("UI0100");
		

		textCardSkip.text = BData.GetStrings("UI0100");
		textCardSelect.text = BData.GetStrings("UI0101");
        txtBack.text = BData.GetStrings("UI0203");
        txtActionStoreSelect.text = BData.GetStrings("UI0064");
        txtStoreBuy.text = BData.GetStrings("UI0100");

        textPlayerCardListNext.text = BData.GetStrings("UI0100");
		textPlayerCardListSkip.text = BData.GetStrings("UI0203");
		textPlayerCardListSelect.text = BData.GetStrings("UI0101");

		textMWComposeBack.text = BData.GetStrings("UI0203");
		textMWComposeConfirm.text = BData.GetStrings("UI0101");
		textMWComposeNext.text = BData.GetStrings("UI0100");
		
		textRoomSpecialModiListTitle.text = "- " + BData.GetStrings("UI0185") + " -";
		textRoomSpecialModiListNext.text = BData.GetStrings("UI0203");
		textRoomSpecialModiListSelect.text = BData.GetStrings("UI0207");

		textMonsterSpecialModiListTitle.text = "- " + BData.GetStrings("UI0219") + " -";
		textMonsterSpecialModiListNext.text = BData.GetStrings("UI0203");
		textMonsterSpecialModiListSelect.text = BData.GetStrings("UI0222");

		textBattleResultNext.text = BData.GetStrings("UI0100");
        textAutoBatch.text = BData.GetStrings("UI0209");
        textReBatch.text = BData.GetStrings("UI0208");
		textChoiceConfirm.text = BData.GetStrings("UI0101");
		textSkillCng.text = BData.GetStrings("UI0160");
        textAutoAtkDesc.text = BData.GetStrings("UI0259");
		txtMonsterComposeConfirm.text = BData.GetStrings("UI0101");
        txtMonsterComposeBack.text = BData.GetStrings("UI0100");
        textSkillCngBack.text = BData.GetStrings("UI0203");
		textSaveExchangeRoom.text = BData.GetStrings("UI0101");
		textExchangeRoom.text = BData.GetStrings("UI0304");
		textChoiceBack.text = BData.GetStrings("UI0203");
		textExchangeBack.text = BData.GetStrings("UI0203");
		textHeroUpgradeConfirm.text = BData.GetStrings("UI0101");
		textRoomUpgradeBack.text = BData.GetStrings("UI0203");
		textRoomUpgradeConfirm.text = BData.GetStrings("UI0101");
		textMonsterSaleBtn.text = BData.GetStrings("UI0329");
		textMonsterSaleBack.text = BData.GetStrings("UI0203");
		textEquipmentSaleBtn.text = BData.GetStrings("UI0329");
		textEquipmentSaleBack.text = BData.GetStrings("UI0203");
		textFreeSelectAdd.text = BData.GetStrings("UI0332");
		textFreeSelectClose.text = BData.GetStrings("UI0333");

		textBattleResultMon.text = BData.GetStrings("ui_levelup_mon");
		textBattleResultRoom.text = BData.GetStrings("ui_levelup_room");
		textBattleResultRelicGet.text = BData.GetStrings("UI0332");
        textBattleResultRelicGiveUp.text = BData.GetStrings("UI0203");
        txtBattleResultTitle.text = BData.GetStrings("UI0018");
		textBackTorture.text = BData.GetStrings("UI0203");
		textNextTorture.text = BData.GetStrings("UI0161");
		textStartTorture.text = BData.GetStrings("UI0086");
		textDarkDealerSelect.text = BData.GetStrings("UI0101");
		textDarkDealerBack.text = BData.GetStrings("UI0203");
		textEquipChangeNext.text = BData.GetStrings("UI0100");
        textEquipChangeSelect.text = BData.GetStrings("UI0304");
        textSetRoomComponent.text = BData.GetStrings("UI0158");
		textBunchGainAll.text = BData.GetStrings("ui_gain_all");
		textBunchBack.text = BData.GetStrings("UI0203");


        // Stores the gold text's starting anchored position.
        vGoldTextPos = textGoldText.transform.GetComponent<RectTransform>().anchoredPosition;
        SetOptionValue();

        goEndBossBattle.SetActive(false);

        // The speed order is 0.5, 1, 2, then 3 only if eBattleSpeedx3 was bought, with 0 (pause)
        // always last.
        listAttackSpd = new List<float>();
        listAttackSpd.Add(0.5f);
        listAttackSpd.Add(1f);
        listAttackSpd.Add(2f);
        if (GC.CheckBuyRebirthStoreItem(CC.ValueKey.eBattleSpeedx3)) { listAttackSpd.Add(3); }
        listAttackSpd.Add(0);
        // Starting with every box hidden lets nextMessageBox hand out all of them.
        AllMessageBoxOff();
        textTopDungeonInfoDiffDesc.text = GC.GetDifficultName(GC.nDifficult, true, true);
        imgTopDunGeonInfoDiffIcon.sprite = GC.GetDifficultIcon(BData.GetDifficultData(GC.nDifficult).eType);
        // Restarts the glow cycle that Update drives from fCardClickTime.
        GC.fCardClickTime = 0;
        bSetArea = false;
    }

	/// <summary>
	/// Start resumes or opens the dungeon screen after Awake has prepared the data and labels.
	/// </summary>
	protected override void Start () {
        base.Start();
		SetDay(false, true);
		RefreshTopBar();
		SettingActionMiniMap();
        
        // On day 0 in challenge or rush mode, monsters are sorted and placed automatically.
        if (GC.nRefDay == 0){
            if (GC.current.eBattleMode == CC.BattleMode.eChallenge || GC.current.eBattleMode == CC.BattleMode.eRush){
                RefreshBatchMonsterListSort();
                AutoMonsterBatch();
            }
        }
        if (GC.eDungeonUIType == CC.UIActionType.eStartOption){
            actionTreeCanvas.InitActionTree();
            SettingUI(CC.UIActionType.eActionCardTree, true);
            SettingUI(CC.UIActionType.eStartOption, true);

            // Seeding with key eStartOption and value 0 makes the three offered options the same
            // on every entry.
            GC.SetRandomSeed(CC.RandomKey.eStartOption, 0);
            List<CC.StartOptionData> listSelectRandom = new List<CC.StartOptionData>();
            
            // Draws three different options, re-rolling any duplicate. At least three distinct
            // values must be available, or the while loop cannot finish.
            for(int i = 0; i < 3; i++){
                CC.StartOptionData tempOption = BData.eRandomStartOption;
                while (listSelectRandom.Contains(tempOption) == true){
                    tempOption = BData.eRandomStartOption;
                }

                listSelectRandom.Add(tempOption);
            }

            InitStartOptionEvnet(listSelectRandom);            
            // This early return skips resuming the last action, setting bLoadDefence and flushing
            // waiting messages.
            return;
        }
        else if (GC.eDungeonUIType.Equals(CC.UIActionType.eActionCardTree)) {
            actionTreeCanvas.InitActionTree();
        }
        else {  textTopDUngeonInfoScore.text = GC.uTotalGameOverPT(true,true,true,false).ToString("N0") + "<color=orange> pt</color>"; }
        // On the first load only, with a saved last action point, the game resumes where it
        // stopped. Battle tasks, and events whose last event key is eBattle, reload as a battle;
        // anything else reloads as a card.
        if (GC.bLoadDefence == false && GC.current.arrLastActionPoint != null){
            CC.TaskKey cehckTask = GC.GetTaskCard(GC.current.arrLastActionPoint[0,0], GC.current.arrLastActionPoint[0,1]);
            if (cehckTask == CC.TaskKey.eGeneralBattle || cehckTask == CC.TaskKey.eSpecialBattle || cehckTask == CC.TaskKey.eBossBattle ||
                (cehckTask == CC.TaskKey.eEvent && GC.current.eLastActionEventKey == CC.EventKey.eBattle )){
                LoadActionBattle(cehckTask);
            }
            else {
                LoadActionCard(cehckTask);
            }
        }
        else {
            SettingUI( GC.eDungeonUIType, true);
            // In normal mode, leftover succession rooms or monsters open PopupSuccession;
            // otherwise, pending room components open their own setup screen.
            if (GC.current.eBattleMode == CC.BattleMode.eNormal && (GC.listSuccRoom.Count > 0 || GC.listSuccMonster.Count > 0)){
                UIMgr.AddPage("PopupSuccession",true);
            }
            else if (GC.listRoomComponentSetData.Count > 0) { SettingUI(CC.UIActionType.eRoomComponentSet, true); }
        }
        // Marks the resume as done, so a later Start does not load the last action again.
        GC.bLoadDefence = true;

        if (GC.listWaitMessage.Count > 0){
            // Iterates over a copy because SetMessageBox can add a message back to
            // GC.listWaitMessage when no box is free. A message that does not fit goes to the end
            // of the live list instead of changing the list being looped.
            List<CC.MessageContent> listTempMessage = new List<CC.MessageContent>();
            listTempMessage.AddRange(GC.listWaitMessage);
            for (int i = 0; i < listTempMessage.Count; i++){
                CC.MessageContent msg = listTempMessage[i];
                GC.listWaitMessage.Remove(msg);
                SetMessageBox(msg.eType, msg.strName, msg.strMessageType);
            }
        }
    }
    /// <summary>
    /// Visual effects run on unscaled time first. Everything after the focus check depends on
    /// focus, battle state and Time.timeScale.
    /// </summary>
    protected override void Update() {
        base.Update();
        if (GC.fCardClickTime >= 1.0f) { GC.fCardClickTime = 0; }
        // The timer rises from 0 to 1 at 1.5 per unscaled second and drops to 0 on the frame after
        // it hits 1, so one cycle is about 0.67 s. sin(t*PI) goes 0 to 1 to 0, so the minimap glow
        // swings between 1.1 and 1.2 and the action card glow between 1.06 and 1.26.
        GC.fCardClickTime = Mathf.Min(GC.fCardClickTime + Time.unscaledDeltaTime * 1.5f, 1.0f);
        if (goUIMiniMap.activeSelf){
            GC.fMiniMapGlow = 1.1f + Mathf.Sin(GC.fCardClickTime * Mathf.PI) * 0.1f;
        }

        if (GC.eDungeonUIType == CC.UIActionType.eActionCardTree){
            GC.fActionCardGlow = 1.06f + Mathf.Sin(GC.fCardClickTime * Mathf.PI) * 0.2f;
        }
        // Top world banner timeline, in unscaled seconds: wait 1 s; grow the x scale from 0 to 1
        // over 0.25 s (rate 4); hold for 1.5 s; slide by fShowTopWorldDescMoveY over about 0.33 s
        // with quintic easing; then stop and reset the timer.
        if (bShowTopWorldDesc){
            if (fShowTopWorldDescTime < 1f){
                fShowTopWorldDescTime = Mathf.Min(fShowTopWorldDescTime + Time.unscaledDeltaTime, 1f);
            }
            else if (fShowTopWorldDescTime < 2f){
                fShowTopWorldDescTime = Mathf.Min(fShowTopWorldDescTime + Time.unscaledDeltaTime * 4, 2f);
                rtTopWorld.localScale = new Vector2(fShowTopWorldDescTime - 1f, 1f);
            }
            else if (fShowTopWorldDescTime < 3.5f){
                fShowTopWorldDescTime = Mathf.Min(fShowTopWorldDescTime + Time.unscaledDeltaTime * 1.0f, 3.5f);
            }
            else if (fShowTopWorldDescTime < 4.5f){
                fShowTopWorldDescTime = Mathf.Min(fShowTopWorldDescTime + Time.unscaledDeltaTime * 3, 4.5f);
                fShowTopWorldDescRate = Easing.Quintic.Out(fShowTopWorldDescTime - 3.5f);
                rtTopWorld.anchoredPosition = new Vector2(0, fShowTopWorldDescDefY + (fShowTopWorldDescMoveY * fShowTopWorldDescRate));
            }
            else{
                bShowTopWorldDesc = false;
                fShowTopWorldDescTime = 0f;
            }
        }
        // Refresh requests set elsewhere are handled here once per frame, so several requests in
        // one frame cost a single refresh.
        if (bRefreshTopbar) {
			RefreshTopBar();
			bRefreshTopbar = false;
		}
		if (bRefreshHaveUnitsSkill) { GC.RefreshHaveUnitSkill(); bRefreshHaveUnitsSkill = false; }
		// Spreads the card-select grid spacing from 0 to 35 over one unscaled second with
		// exponential easing.
		if (bCardSelectAnimation) {
			fCardSelectAniTime = Mathf.Min(1, fCardSelectAniTime + Time.unscaledDeltaTime * 1f);
			float fCardSelectAnimRate = Easing.Exponential.Out(fCardSelectAniTime);
			vCardSelectAniSpacing.x = 35f * fCardSelectAnimRate;
			glgCardSelect.spacing = vCardSelectAniSpacing;
			if (fCardSelectAniTime >= 1.0f) { bCardSelectAnimation = false; }
		}

        // Drops the dungeon info panel from y 150 to 0 in about 0.33 s with a bounce, then snaps
        // it to exactly 0.
        if (bDungeonInfoAni){ 
            fDungeonInfoAniTime = Mathf.Min(fDungeonInfoAniTime + Time.unscaledDeltaTime * 3f, 1f);
            float infoRate = Easing.Bounce.Out(fDungeonInfoAniTime);
            rtDungeonInfo.anchoredPosition = new Vector2(0, (150) * (1f - infoRate));
            if (fDungeonInfoAniTime >= 1.0f){
                bDungeonInfoAni = false;
                rtDungeonInfo.anchoredPosition = new Vector2(0, (0));
            }
        }

        // Everything below runs only while this page holds UI focus.
        if (isFocusedMain == false) { return; }

        if (Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this) { OnClickOptionMenu(); }

        if (GC.eDungeonUIType.Equals(CC.UIActionType.eBattle) == false) { return; }
        if (goUIBattle.activeSelf == false) { return; }
        if (MWUnit != null && MWUnit.isDead) { return; }
        // The timer adds scaled time multiplied by the charging bonus, and gives each active room
        // 0.1 s each time it passes 0.1. At most one tick happens per frame and the remainder
        // carries over. For example, a bonus of 1.5 and a 0.1 s frame add 0.15, fire one tick and
        // leave 0.05.
        if (listActiveRoom.Count > 0) { 
			fRoomActiveTimer += Time.deltaTime * GC.fChargindSpdBonus;
			if (fRoomActiveTimer > 0.1f) {
				for (int i = 0; i < listActiveRoom.Count; i++) { listActiveRoom[i].AddAutoTimer(0.1f); }
				fRoomActiveTimer -= 0.1f;
			}
		}

        // Heroes spawn one at a time. listTempCreateBoss is read at the same index as
        // listTempCreateHero. After each spawn the wait is re-rolled: with fHeroCreateCycle 2, the
        // next wait falls between 0.8 and 3.2 seconds.
        if (nCreateHeroListIdx < listTempCreateHero.Count) {
			fTempHeroCreateTime += Time.deltaTime;
			if (fTempHeroCreateTime >= fHeroCreateCycle * fHeroCreateRandFactor) {
                short nHeroSlotIdx = listTempCreateHero[nCreateHeroListIdx];
                CreateHero(nHeroSlotIdx, listTempCreateBoss[nCreateHeroListIdx]);
                RefreshHeroGlobalSkill();
				fTempHeroCreateTime = 0f;
				fHeroCreateRandFactor = GC.GetRandom(0.4f, 1.6f);
			}
		}

        if (bManaChanged) { RefreshMana(); bManaChanged = false; }

        // Replays the last clicked power once per request, and the flag is cleared right away.
        if (bAutoAtk) { OnActivePower(eLastClickPower); bAutoAtk = false; }
    }

	/// <summary>
	/// During a battle with a live MWUnit, HP comes from the unit. Otherwise it comes from the
	/// saved stats, either as a stored rate times the calculated max or as an absolute value. The
	/// rate stays 0 whenever current or max HP is 0 or below, which avoids dividing by zero. For
	/// example, 2500 of 10000 gives 0.25, which sets both the bar's anchorMax.x and the fill
	/// amount.
	/// </summary>
	public void RefreshTopMWHP() {
        fMWHPRate = 0;
        sbMWHP = new StringBuilder();
        if (bEnterDay && GC.eDungeonUIType == CC.UIActionType.eBattle && MWUnit != null) {

            fCurrentMWHP = MWUnit.fCurrentHP;
            fMaxMWHP = MWUnit.fFixMaxHP;
            fMWHPRate = ((MWUnit.fCurrentHP > 0 && MWUnit.fFixMaxHP > 0) ? (float)(MWUnit.fCurrentHP / MWUnit.fFixMaxHP) : 0f);
        }
        else {
            fMaxMWHP = GC.statMW.fCalcHP;
            if (GC.current.bHPRated){
                fCurrentMWHP = GC.current.fMWHPRate * fMaxMWHP;
            }
            else{
                fCurrentMWHP = GC.current.dMWHP;
            }
            fMWHPRate = ((fCurrentMWHP > 0 && fMaxMWHP > 0) ? (float)(fCurrentMWHP / fMaxMWHP) : 0f);
        }
		

		sbMWHP.AppendFormat("{0}/{1}", GC.ConvertNumber(fCurrentMWHP, false, 10000, false, 10000000), GC.ConvertNumber(fMaxMWHP, false, 10000, false, 10000000) );
        textMawangHP.text = sbMWHP.ToString();
		v2Temp.x = fMWHPRate;
		v2Temp.y = rtMawngHP.anchorMax.y;
		rtMawngHP.anchorMax = v2Temp;
		imgHpGage.fillAmount = fMWHPRate;
	}
	
	/// <summary>
	/// With a free box, the message is initialised and queued to open. Otherwise it waits in
	/// GC.listWaitMessage. The opening coroutine is restarted only when it is not already running,
	/// so messages added while it plays join the same run.
	/// </summary>
	public void SetMessageBox(CC.ItemType eType, string strName, string strMessageType) {
        
        ScrollItemMessageBox nextMsgBox = nextMessageBox;
        CC.MessageContent msg = new CC.MessageContent(eType, strName, strMessageType);

        if (nextMsgBox == null) {
			GC.listWaitMessage.Add(msg);
        }
        else{
            nextMsgBox.Init(msg);
            listWaitOpening.Add(nextMsgBox);
        }

        if (isPlayingMessage == false) {
            if (coOpeningMessages != null) { StopCoroutine(coOpeningMessages); }
            coOpeningMessages = StartCoroutine(MessageOpeningDelay());
        }
    }

    /// <summary>
    /// Opens queued boxes one at a time, 0.3 s apart on scaled time, and skips the wait after the
    /// last one. While the page is unfocused or goShowCardBG is showing, it only yields frame by
    /// frame and keeps the queue intact.
    /// </summary>
    IEnumerator MessageOpeningDelay() {
        isPlayingMessage = true;
        while (listWaitOpening.Count > 0) {
            if (isFocusedMain && goShowCardBG.activeSelf == false)  {
                listWaitOpening[0].OpenAni();
                listWaitOpening.RemoveAt(0);
                if (listWaitOpening.Count == 0) { break; }
                yield return new WaitForSeconds(0.3f);
            }
            yield return null;
        }

        isPlayingMessage = false;
    }
    public void NextWaitMessageBox() {
        StartCoroutine(AllMessageItem());
    }
    /// <summary>
    /// Closes boxes 3 down to 0 one after another, so listMessageBox needs at least four entries.
    /// Then, while waiting messages remain and a free box exists, it passes GC.listWaitMessage[0]
    /// to the next free box with Init's second argument true, for up to four passes.
    /// </summary>
    IEnumerator AllMessageItem() {
        if (listMessageBox[3].gameObject.activeSelf) { listMessageBox[3].SimpleCloseAni(); yield return new WaitForSeconds(0.1f); }
        if (listMessageBox[2].gameObject.activeSelf) { listMessageBox[2].SimpleCloseAni(); yield return new WaitForSeconds(0.1f); }
        if (listMessageBox[1].gameObject.activeSelf) { listMessageBox[1].SimpleCloseAni(); yield return new WaitForSeconds(0.1f); }
        if (listMessageBox[0].gameObject.activeSelf) { listMessageBox[0].SimpleCloseAni(); yield return new WaitForSeconds(0.2f); }
        if (GC.listWaitMessage.Count == 0) { yield break; }

        for (int i = 0; i < 4; i++) {
            if (GC.listWaitMessage.Count == 0) { yield break; }
            ScrollItemMessageBox nextBox = nextMessageBox;
            if (nextBox == null) { yield break; }
            nextBox.Init(GC.listWaitMessage[0], true);
        }
    }

    public void AllMessageBoxOff() {
        for (int i = 0; i < listMessageBox.Count; i++) { listMessageBox[i].gameObject.SetActive(false); }
    }

    /// <summary>
    /// Global bonuses are refreshed before gold, soul, day and HP are drawn. Battle modes other
    /// than the three checked keep the current mode sprite.
    /// </summary>
    public void RefreshTopBar() {
		GC.RefreshGlobalBonus();

		RefreshTopGold();
        RefreshTopSoul();
        RefreshTopDay();


        if (GC.current.eBattleMode == CC.BattleMode.eNormal) {
            imgTopBarBattleMode.sprite = ResourceMgr.GetEtcSprite("top_normal");
        }
        else if (GC.current.eBattleMode == CC.BattleMode.eChallenge) {
            imgTopBarBattleMode.sprite =ResourceMgr.GetEtcSprite("top_challenge");
        }
        else if (GC.current.eBattleMode == CC.BattleMode.eRush) {
            imgTopBarBattleMode.sprite = ResourceMgr.GetEtcSprite("top_totalwar");
        }


        CC.UnitData dataMawang = BData.GetUnit(GC.current.dataMW.sID);
        imgMawangSym.sprite = dataMawang.imgSymbol;
        imgTopDungeonInfoMWIcon.sprite = dataMawang.imgSymbol;
        textMawangName.text = BData.GetStrings(dataMawang.strName);
        // Resizes the name rect to the text's preferred width, so the rect follows the name's
        // length.
        textMawangName.rectTransform.SetSizeWithCurrentAnchors(UnityEngine.RectTransform.Axis.Horizontal, textMawangName.preferredWidth);
        RefreshTopMWHP();

        // Quests are auto-completed on every top-bar refresh.
        GC.AutoCompleteQuest();
		
		// Sums only positive relic counts, so counts of 3, 0, -1 and 2 show as x5.
		List<CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> listRelicCount = new List<CodeStage.AntiCheat.ObscuredTypes.ObscuredInt>(GC.current.dictRelic.Values);
		int nRelicCount = 0;
        for (int i = 0; i < listRelicCount.Count; i++) { if ((int)listRelicCount[i] > 0) { nRelicCount = nRelicCount + (int)listRelicCount[i]; } }
        textTopDungeonInfoHaveRelicCount.text = "x" + GC.ConvertNumber(nRelicCount, false, 1000, false, 10000000);
    }

    public void RefreshTopGold() { textGoldText.text = GC.ConvertNumber(GC.nRefGold, false, 10000, true, 10000000); }

    public void RefreshTopSoul() {textSoulText.text = GC.ConvertNumber(GC.uRefSoul, false, 10000, true, 10000000) + "/" + GC.ConvertNumber(GC.nDungeonMaxSoul, false, 10000, true, 10000000);
    }
    /// <summary>
    /// The same "D+" string with the thousands-grouped day number goes to both the top info text
    /// and the day label.
    /// </summary>
    public void RefreshTopDay() {textTopDungeonInfoDays.text = textDay.text = "D+" + GC.nRefDay.ToString("N0"); }
}
