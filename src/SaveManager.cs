/*
 * Keeps two objects across sessions: the player save GC.current (SaveData) and the settings
 * GC.option (SaveOption). Each is stored in ObscuredPrefs as a Base64 string made by
 * BinaryFormatter. Awake loads both. A player load runs CheckCurrentSaveData, which fills null
 * collections, repairs fields, pushes the typed value dictionaries into GC, and then recomputes a
 * currency total that decides GC.SetVIP. A save first copies GC's live values back into those
 * dictionaries with CallPrefsDataBeforeSave, and it writes nothing when GC.isVIP is set.
 * GetSaveData and GetLoadData turn the same object into raw bytes for cloud transfer; GetLoadData
 * only fills cloudData.
 */
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;
using CC;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

/// <summary>
/// プレイヤーデータの保存クラス。
/// </summary>
public class SaveManager : MonoBehaviour
{
	/// <summary>
	/// Prefs key for the Base64 player save. PlayerDataLoad treats an empty string under this key
	/// as "no save", so renaming the key makes existing saves look absent.
	/// </summary>
	protected static string dataKey = "GameData";
	/// <summary>
	/// Prefs key for the Base64 option data, read and written only by OptionDataLoad and
	/// OptionDataSave.
	/// </summary>
	protected static string optionKey = "OptionData";
	/// <summary>
	/// Assigned in Start, not Awake, so it is still unset while other objects run their own Awake
	/// in the same scene.
	/// </summary>
	public static SaveManager obj;
	/// <summary>
	/// Holds a deserialized cloud save kept apart from GC.current; GetLoadData fills it and nothing
	/// in this class copies it into GC.current.
	/// </summary>
	public static SaveData cloudData;
	private void Awake()
	{
		// Keeps this object alive across scene loads, so the loaded GC state does not have to be
		// reloaded per scene.
		DontDestroyOnLoad(gameObject);
		// Player data loads before options because OptionDataLoad compares GC.option.eLastPower
		// against GC.current.dataMW, which must already be loaded.
		PlayerDataLoad();
		OptionDataLoad();
	}
	private void Start()
	{
		obj = this;
	}
	/// <summary>
	/// Calls GC.SetVIP when gold or soul is negative or when GC.nDay differs from GC.nRefDay. After
	/// that, the save is abandoned whenever GC.isVIP is set, so prefs keep the last written copy.
	/// </summary>
	public static void PlayerDataSave()
	{
		if (GC.nGold < 0)
			GC.SetVIP();
		if (GC.uSoul < 0)
			GC.SetVIP();
		if (GC.nDay != GC.nRefDay)
			GC.SetVIP();

		if (GC.isVIP) return;
		CallPrefsDataBeforeSave();
		// Checked a second time because CallPrefsDataBeforeSave runs GC property setters before
		// serialization; the prefs are written only if the flag is still clear afterwards.
		if (GC.isVIP) return;
		BinaryFormatter binary = new BinaryFormatter();
		MemoryStream streem = new MemoryStream();
		binary.Serialize(streem, GC.current);
		ObscuredPrefs.SetString(dataKey, Convert.ToBase64String(streem.GetBuffer()));


	}
	/// <summary>
	/// Deserializes the stored save into GC.current when one exists. CheckCurrentSaveData runs
	/// either way and dereferences GC.current at once, so GC.current must already hold an object
	/// when no save is stored.
	/// </summary>
	public static void PlayerDataLoad()
	{
		string encodedGameData = ObscuredPrefs.GetString(dataKey);
		if (encodedGameData != string.Empty)
		{
			BinaryFormatter binary = new BinaryFormatter();
			MemoryStream memory = new MemoryStream(Convert.FromBase64String(encodedGameData));
			GC.current = (SaveData)binary.Deserialize(memory);
		}


		CheckCurrentSaveData();
	}

	/// <summary>
	/// Rebuilds the expected premium-currency balance from every earning source in the save:
	/// levels, quest rewards, shop packs, cleared challenges and attendance. It subtracts the
	/// currency spent on eMaseog packs and compares the result with GC.uMaseog. A negative balance
	/// or any difference calls GC.SetVIP(); only an exact match clears it.
	/// </summary>
	public static void CheckVIP()
	{
		//순수 재화 계산---------------------------------------
		long nMaseog = 0;
		// Both level terms use the same per-level rate. Example: rebirth level 3 and conqueror
		// level 2 at nLvMaseog 100 give 300 + 200 = 500.
		nMaseog += GC.nUserRebirthLv * GC.nLvMaseog;
		nMaseog += GC.nConquerorLv * GC.nLvMaseog;//정복자 레벨.

		List<QuestType> listQuest = new List<QuestType>(GC.current.dictQuest.Keys);
		for (int i = 0; i < listQuest.Count; i++)
		{
			// Steps count from the first reward. Completing 3 steps with rewards {10, 20, 30, 40}
			// adds 60, so listReward must hold at least nStep entries.
			int nStep = GC.GetPlayerQuestCompleteStep(listQuest[i]);

			if (nStep <= 0)
				continue;

			QuestData questData = BData.GetQuest(listQuest[i]);
			for (int k = 0; k < nStep; k++)
				nMaseog += questData.listReward[k];
		}
		//상점.
		List<ShopID> listShop = new List<ShopID>(GC.current.dictShop.Keys);
		List<RebirthStorePackData> listPack = new List<RebirthStorePackData>();
		listPack.AddRange(BData.GetRebirthStorePackByCategory(RebirthStoreCategory.eMaseog));
		for (int i = 0; i < listShop.Count; i++)
		{
			// Each purchased ShopID is converted to the ValueKey with the same name. Enum.Parse
			// throws ArgumentException if no such ValueKey exists. Every eMaseog pack whose
			// details contain one of this pack's keys adds its nCost, so a key shared by two packs
			// counts twice.
			RebirthStorePackData data = BData.GetRebirthStorePackData((ValueKey)Enum.Parse(typeof(ValueKey),listShop[i].ToString()));
			for (int j = 0; j < data.listDetail.Count; j++)
			{
				ValueKey eKey = data.listDetail[j];
				for (int k = 0; k < listPack.Count; k++)
				{
					if (listPack[k].listDetail.Contains(eKey))
						nMaseog += listPack[k].nCost;
				}
			}
		}

		// Each cleared challenge adds its reward string parsed as a number, and long.Parse throws
		// FormatException on a non-numeric reward. eFixedFate is checked separately for indices 0,
		// 1 and 2.
		nMaseog += GC.CheckChallengeBattleClear(ChallengeBattleKey.eMetronome) ? long.Parse(GC.GetChallengeReward(ChallengeBattleKey.eMetronome)) : 0;
		nMaseog += GC.CheckChallengeBattleClear(ChallengeBattleKey.eChoiceAB) ? long.Parse(GC.GetChallengeReward(ChallengeBattleKey.eChoiceAB)) : 0;
		nMaseog += GC.CheckChallengeBattleClear(ChallengeBattleKey.eCareMawang) ? long.Parse(GC.GetChallengeReward(ChallengeBattleKey.eCareMawang)) : 0;
		nMaseog += GC.CheckChallengeBattleClear(ChallengeBattleKey.ePoorTenant) ? long.Parse(GC.GetChallengeReward(ChallengeBattleKey.ePoorTenant)) : 0;
		nMaseog += GC.CheckChallengeBattleClear(ChallengeBattleKey.eBreakIllusion) ? long.Parse(GC.GetChallengeReward(ChallengeBattleKey.eBreakIllusion)) : 0;
		nMaseog += GC.CheckChallengeBattleClear(ChallengeBattleKey.eUnknownFate) ? long.Parse(GC.GetChallengeReward(ChallengeBattleKey.eUnknownFate)) : 0;
		nMaseog += GC.CheckChallengeBattleClear(ChallengeBattleKey.eEarthquake) ? long.Parse(GC.GetChallengeReward(ChallengeBattleKey.eEarthquake)) : 0;
		nMaseog += GC.CheckChallengeBattleClear(ChallengeBattleKey.ePrimitiveBattle) ? long.Parse(GC.GetChallengeReward(ChallengeBattleKey.ePrimitiveBattle)) : 0;
		nMaseog += GC.CheckChallengeBattleClear(ChallengeBattleKey.eFixedFate, 0) ? long.Parse(GC.GetChallengeReward(ChallengeBattleKey.eFixedFate,0)) : 0;
		nMaseog += GC.CheckChallengeBattleClear(ChallengeBattleKey.eFixedFate, 1) ? long.Parse(GC.GetChallengeReward(ChallengeBattleKey.eFixedFate, 1)) : 0;
		nMaseog += GC.CheckChallengeBattleClear(ChallengeBattleKey.eFixedFate, 2) ? long.Parse(GC.GetChallengeReward(ChallengeBattleKey.eFixedFate, 2)) : 0;


		//출석
		int nAttend = GC.current.listAttend.Count;
		// Attendance is capped at 28 days. The first 14 days pay 10 each and the rest pay 20.
		// Example: 20 days give 14×10 + 6×20 = 260; 10 days give 100; 30 days are capped to 28 and
		// give 420.
		if (nAttend > 28)
			nAttend = 28;
		int nFirstAttend = nAttend - 14 < 0 ? nAttend : 14;
		int nSecondAttend = nAttend - 14 > 0 ? nAttend - 14 : 0;
		nMaseog += nFirstAttend * 10 + nSecondAttend * 20; //출석 계산.			
		//무료 뽑기. --- 단. 프론트 쪽처럼 무료뽑기를 합치도록.
		long nTotalFreeGachaFigureCnt = 0;
		// Spending is total buy count × pack cost for each detail key of every eMaseog pack.
		// Example: 3 buys of a 50-cost pack subtract 150.
		List<RebirthStorePackData> listFreeGachaPack = new List<RebirthStorePackData>();
		listFreeGachaPack.AddRange(BData.GetRebirthStorePackByCategory(RebirthStoreCategory.eMaseog));

		for (int i = 0; i < listFreeGachaPack.Count; i++)
		{
			for (int j = 0; j < listFreeGachaPack[i].listDetail.Count; j++)
			{
				nTotalFreeGachaFigureCnt += GC.GetRebirthStoreTotalBuyCnt(listFreeGachaPack[i].listDetail[j]) * listFreeGachaPack[i].nCost;
			}
		}


		//무보, 쓸 공물 차감.
		if (GC.uMaseog < 0 || ((nMaseog - nTotalFreeGachaFigureCnt - GC.uMaseog) != 0))
			GC.SetVIP();
		else
			GC.SetVIP(false); //로드시 
	}

	/// <summary>
	/// The order matters. RefreshNullList first replaces null collections that the later steps
	/// iterate (listAttend, dictShop, listBanUnlockEquip, dictMonster-derived data).
	/// SavePrefsDataAfterLoad then pushes loaded values into GC and removes duplicate attendance
	/// entries. CheckVIP runs last so it counts the cleaned data.
	/// </summary>
	public static void CheckCurrentSaveData()
	{
		RefreshNullList();
		SavePrefsDataAfterLoad();
		CheckVIP();
	}
	/// <summary>
	/// Gives every null collection on GC.current an empty instance, since a deserialized save that
	/// lacks a field leaves it null. It also applies in-place repairs to loaded data on every load,
	/// so each repair must be harmless when repeated.
	/// </summary>
	public static void RefreshNullList()
	{
		if (GC.current.listRushModeHeroGoddess == null)
		{
			GC.current.listRushModeHeroGoddess = new List<short>();
		}
		if (GC.current.dictCustomDifficult == null)
		{
			GC.current.dictCustomDifficult = new Dictionary<CustomDifficultKey, int>();
		}
		if (GC.current.listUnlockRoom == null)
		{
			GC.current.listUnlockRoom = new List<RoomKey>();
		}
		if (GC.current.listUnlockRelic == null)
		{
			GC.current.listUnlockRelic = new List<RelicKey>();
		}
		if (GC.current.listUnlockWorld == null)
		{
			GC.current.listUnlockWorld = new List<WorldKey>();
		}
		if (GC.current.listUnlockEvent == null)
		{
			GC.current.listUnlockEvent = new List<EventKey>();
		}
		if (GC.current.listUnlockUnit == null)
		{
			GC.current.listUnlockUnit = new List<short>();
		}
		if (GC.current.listLogRoom == null)
		{
			GC.current.listLogRoom = new List<RoomKey>();
		}
		if (GC.current.listLogRelic == null)
		{
			GC.current.listLogRelic = new List<RelicKey>();
		}
		if (GC.current.listLogUnit == null)
		{
			GC.current.listLogUnit = new List<short>();
		}
		if (GC.current.listLogHero == null)
		{
			GC.current.listLogHero = new List<short>();
		}
		if (GC.current.listLogEquipment == null)
		{
			GC.current.listLogEquipment = new List<short>();
		}
		if (GC.current.listSuccMonster == null)
		{
			GC.current.listSuccMonster = new List<PlayerMonsterData>();
		}
		if (GC.current.listSuccRoom == null)
		{
			GC.current.listSuccRoom = new List<PlayerAreaData>();
		}
		if (GC.current.dictRebirthStore == null)
		{
			GC.current.dictRebirthStore = new Dictionary<ValueKey, PlayerRebirthStoreData>();
		}
		if (GC.current.dictShop == null)
		{
			GC.current.dictShop = new Dictionary<ShopID, ObscuredInt>();
		}
		if (GC.current.listUnlockHeroSkin == null)
		{
			GC.current.listUnlockHeroSkin = new List<short>();
		}
		if (GC.current.listUnlockUnitSkin == null)
		{
			GC.current.listUnlockUnitSkin = new List<UnitSkinKey>();
		}
		if (GC.current.dictHeroUpgrade == null)
		{
			GC.current.dictHeroUpgrade = new Dictionary<long, PlayerHeroUpgradeData>();
		}
		if (GC.current.listSaveRoom == null)
		{
			GC.current.listSaveRoom = new List<PlayerAreaData>();
		}
		if (GC.current.listSaveMonster == null)
		{
			GC.current.listSaveMonster = new List<PlayerMonsterData>();
		}
		if(GC.current.listUnlockEquip == null)
		{
			GC.current.listUnlockEquip = new List<short>();
		}
		if (GC.current.listUnlockSkill == null)
		{
			GC.current.listUnlockSkill = new List<SkillKey>();
		}
		if (GC.current.listQuestFail == null)
		{
			GC.current.listQuestFail = new List<QuestType>();
		}
		if (GC.current.listTaskTreePoint == null)
		{
			GC.current.listTaskTreePoint = new List<int[,]>();
		}
		if (GC.current.dictChallenge == null)
			GC.current.dictChallenge = new Dictionary<ChallengeBattleKey, PlayerChallengeBattle>();
		if (GC.current.dictTorture == null)
			GC.current.dictTorture = new Dictionary<long, PlayerTortureData>();
		if (GC.current.listUseTortureTool == null)
		{
			GC.current.listUseTortureTool = new List<TortureToolKey>();
		}
		if (GC.current.listUnlockRoomForEvent == null)
			GC.current.listUnlockRoomForEvent = new List<RoomKey>();
		if (GC.current.listUnlockUnitForEvent == null)
			GC.current.listUnlockUnitForEvent = new List<short>();
		if (GC.current.dictSaveMonster == null)
			GC.current.dictSaveMonster = new Dictionary<PlayerMonsterData,int>();
		if (GC.current.dictSaveRoom == null)
			GC.current.dictSaveRoom = new Dictionary<PlayerAreaData,int>();
		if (GC.current.listClearBossBattle == null)
			GC.current.listClearBossBattle = new List<int>();
		if (GC.current.listLogEvent == null)
		{
			GC.current.listLogEvent = new List<EventKey>();
		}

		#region 마계용 추가(ban)
		if (GC.current.listBanEvent == null)
		{
			GC.current.listBanEvent = new List<EventKey>();
		}
		if (GC.current.listBanUnlockEvent == null)
		{
			GC.current.listBanUnlockEvent = new List<EventKey>();
		}
		if (GC.current.listBanSkill == null)
		{
			GC.current.listBanSkill = new List<SkillKey>();
		}
		if (GC.current.listLogSkill == null)
		{
			GC.current.listLogSkill = new List<SkillKey>();
		}
		#endregion

		if (GC.current.dictNormalKill == null)
		{
			GC.current.dictNormalKill = new Dictionary<int, float>();
		}
		if (GC.current.dictEliteKill == null)
		{
			GC.current.dictEliteKill = new Dictionary<int, float>();
		}
		if(GC.current.listMWRein == null)
		{
			GC.current.listMWRein = new List<long>();
		}
		if (GC.current.listMonCompose == null)
		{
			GC.current.listMonCompose = new List<long>();
		}
		if (GC.current.listRoomChange == null)
		{
			GC.current.listRoomChange = new List<long>();
		}
		if (GC.current.listRoomRein == null)
		{
			GC.current.listRoomRein = new List<long>();
		}
		if (GC.current.listLogRoomComponent == null)
		{
			GC.current.listLogRoomComponent = new List<RoomComponentKey>();
		}
		if (GC.current.listLogHeroUpgradeCard == null)
		{
			GC.current.listLogHeroUpgradeCard = new List<HeroUpgradeKey>();
		}

		//0이면, 중급던전난이도로 시작하도록 조정.
		if (GC.current.listTaskTreePoint.Count == 0)
		{
			// Example: the default 11×20 tree has nMaxX 11, so the start column is floor(10 × 0.5)
			// = 5 and GC.SetTaskTreePoint(5, -1) is called.
			if (GC.current.eTaskTree == null)
				GC.current.eTaskTree = new TaskKey[11, 20];

			int nMaxX = GC.current.eTaskTree.GetLength(0);//길이.
			int nStartPointX = Mathf.FloorToInt((nMaxX - 1) * 0.5f);//중앙으로 시작.

			GC.SetTaskTreePoint(nStartPointX, -1);
		}

		//쇠동굴 이상하게 저장되서, 예외처리.
		bool isHaveDetour = false;
		PlayerAreaData playerData = null;
		int nLastMaxX = 0;
		// Reset before the scan so a stale key does not survive. If an eDarkRoad area exists, its
		// key is recorded; otherwise the row-0 area with the largest nGridX is turned into
		// eDarkRoad. Because nLastMaxX starts at 0 and the test is strict, an area at nGridX 0 is
		// never chosen.
		GC.current.uDLRoom = 0;
		foreach (KeyValuePair<long, PlayerAreaData> pair in GC.current.dictAreaBlueprint)
		{
			if (pair.Value.eRoomID == RoomKey.eDarkRoad)
			{
				isHaveDetour = true;
				GC.current.uDLRoom = pair.Key;
				continue;
			}

			if (pair.Value.nGridY != 0)
				continue;

			if (pair.Value.nGridX > nLastMaxX)
			{
				nLastMaxX = pair.Value.nGridX;
				playerData = pair.Value;
			}
		}
		if (!isHaveDetour && playerData != null)
			playerData.eRoomID = RoomKey.eDarkRoad;
		#region 던전 밴 관련.
		if (GC.current.listBanMonster == null)
		{
			GC.current.listBanMonster = new List<short>();
		}
		if (GC.current.listBanRelic == null)
		{
			GC.current.listBanRelic = new List<RelicKey>();
		}
		if (GC.current.listBanUnlockMonster == null)
		{
			GC.current.listBanUnlockMonster = new List<short>();
		}
		if (GC.current.listBanUnlockRelic == null)
		{
			GC.current.listBanUnlockRelic = new List<RelicKey>();
		}
		if (GC.current.listBanUnlockRoom == null)
		{
			GC.current.listBanUnlockRoom = new List<RoomKey>();
		}
		if (GC.current.listBanRoom == null)
		{
			GC.current.listBanRoom = new List<RoomKey>();
		}
		#endregion

		if (GC.current.dictBook == null)
			GC.current.dictBook = new Dictionary<BookKey, PlayerBookData>();

		if (GC.current.dictPrisoner == null)
			GC.current.dictPrisoner = new Dictionary<long, PlayerPrisonerData>();

		if (GC.current.listUnlockTortureTool == null)
			GC.current.listUnlockTortureTool = new List<TortureToolKey>();

		#region 2023.07.24_패치
		if (GC.current.dictTortureEffect == null)
			GC.current.dictTortureEffect = new Dictionary<short, List<int>>();
		#endregion

		if (GC.current.strVersion == null)
			GC.current.strVersion = string.Empty;

		if (GC.current.strAccountID == null)
			GC.current.strAccountID = string.Empty;

		// A challenge key is kept only while the battle mode is eChallenge; in any other mode it
		// is reset to eNone.
		if (GC.current.eBattleMode != BattleMode.eChallenge)
			GC.current.eChallengeBatteKey = ChallengeBattleKey.eNone;

		if (GC.current.listLogPrisoner == null)
			GC.current.listLogPrisoner = new List<short>();

		if (GC.current.listBanUnlockEquip == null)
		{
			GC.current.listBanUnlockEquip = new List<short>();
		}
		if (GC.current.listBanUnlockSkill == null)
		{
			GC.current.listBanUnlockSkill = new List<SkillKey>();
		}
		if(GC.current.listAttend == null)
		{
			GC.current.listAttend = new List<ObscuredString>();
		}
		if (GC.current.dictLogWorld == null)
		{
			GC.current.dictLogWorld = new Dictionary<WorldKey, int>();
		}
		#region 2023.09.18_패치
		// Runs only when BData.dictTortureEffect is present, because CopyToDictTortureEffect2
		// indexes into it.
		if(GC.current.dictTortureEffect2 == null && BData.dictTortureEffect != null)
		{
			//데이터 복사.
			CopyToDictTortureEffect2();
		}
		#endregion

		#region 2023.11.09 hotfix
		foreach (KeyValuePair<BookKey, PlayerBookData> pair in GC.current.dictBook)
		{
			if (!BData.dictBook.ContainsKey(pair.Key))
				continue;


			// Books unknown to BData are skipped. When the read count has reached the max for the
			// current clear count and no clear is recorded, the total is set to the alternate max
			// (third argument true) and the clear count is incremented. This makes nReadClearCnt
			// positive, so the same book is not changed again on later loads.
			if (pair.Value.nTotalReadCnt >= BData.GetMaxBookReadCnt(pair.Key, pair.Value.nReadClearCnt, false) && pair.Value.nReadClearCnt <= 0)
			{//야간 책이 아님에도 새벽 것이 완독으로 되어있는 케이스.
				pair.Value.nTotalReadCnt = BData.GetMaxBookReadCnt(pair.Key, pair.Value.nReadClearCnt, true);
				pair.Value.nReadClearCnt++;
			}
		}
		#endregion

		#region 2023.11.09 hotfix2
		if(!GC.current.dictRelic.ContainsKey(RelicKey.eDragonEgg))
		{
			// Without the dragon egg relic, the egg-day value is set to -1 on every load.
			GC.SetInt(ValueKey.eGetDragonEggDay, -1);
		}
		#endregion

		#region 2023.11.27 난이도 클리어 갱신.
		if(GC.current.listClearDifficultType == null)
		{
			GC.current.listClearDifficultType = new List<DifficultType>();
		}
		if(GC.nClearDiff > 0)
		{
			// Scans difficulty indices 0 to nClearDiff−1 and records the eType of each entry
			// marked bLast. Example: nClearDiff 3 checks indices 0, 1 and 2. The Contains check
			// keeps a type from being added twice across loads.
			int nUserDiff = GC.nClearDiff;
			for (int i = 0; i < nUserDiff; i++)
			{
				DifficultData diffData = BData.GetDifficultData(i);
				if (!diffData.bLast)
					continue;

				if (GC.current.listClearDifficultType.Contains(diffData.eType))
					continue;

				GC.current.listClearDifficultType.Add(diffData.eType);
			}
		}
		#endregion

		#region 2024.03.02 핫픽스 - 용사레벨 버그 패치		
		if(GC.nUserRebirthLv >= GC.MAX_REBIRTH_LEVEL)
		{//2024.03.02_핫픽스 - 용사가 만렙인데, 경험치 있으면, 공물 7경치 뎀.
			// At or above the max rebirth level, leftover experience is cleared.
			GC.nUserRebirthExp = 0;
		}
		#endregion

		#region 2024.05.08 핫픽스 - 희귀도 버그 - (마계웨이브로 나왔을 때, 희귀도 갱신 안되서 못잡음.)
		// Grades are only raised to the unit table's byGrade and never lowered. This covers the
		// current dataMW, every owned monster and every key of dictSaveMonster.
		UnitData unit = null;
		if(GC.current.dataMW != null)
		{
			unit = BData.GetUnit(GC.current.dataMW.sID);
			if (GC.current.dataMW.nGrade < unit.byGrade)
				GC.current.dataMW.nGrade = unit.byGrade;
			
		}
		foreach (KeyValuePair<long, PlayerMonsterData> pair in GC.current.dictMonster)
		{
			unit = BData.GetUnit(pair.Value.sID);
			if (pair.Value.nGrade < unit.byGrade)
				pair.Value.nGrade = unit.byGrade;
		}
		foreach (KeyValuePair<PlayerMonsterData,int> pair in GC.current.dictSaveMonster)
		{
			unit = BData.GetUnit(pair.Key.sID);
			if (pair.Key.nGrade < unit.byGrade)
				pair.Key.nGrade = unit.byGrade;
		}
		#endregion

		#region 2024.09.02(월) 핫픽스 - 약초, 기쁨조 항목 KDValue로 타입 변경
		if(GC.current.dictLog.ContainsKey(LogKey.eOneAtkDamage))
		{
			// The log value is moved into dictDoubleValues through an int cast, which truncates
			// any fraction. It is removed from dictLog so the move happens once, and an existing
			// double value takes precedence.
			int nLog = (int)GC.current.dictLog[LogKey.eOneAtkDamage];
			GC.current.dictLog.Remove(LogKey.eOneAtkDamage);

			if (!GC.current.dictDoubleValues.ContainsKey(ValueKey.eOneAtkDamage))
				GC.current.dictDoubleValues.Add(ValueKey.eOneAtkDamage, nLog);
		}
		if (GC.current.dictLog.ContainsKey(LogKey.eMonsterRage))
		{
			int nLog = (int)GC.current.dictLog[LogKey.eMonsterRage];
			GC.current.dictLog.Remove(LogKey.eMonsterRage);

			if (!GC.current.dictDoubleValues.ContainsKey(ValueKey.eMonsterRage))
				GC.current.dictDoubleValues.Add(ValueKey.eMonsterRage, nLog);
		}
		if(GC.current.dictDoubleValues.ContainsKey(ValueKey.eMWHP) == false)
		{
			// eMWHP is seeded from fMWHP only when it is missing, so a stored value is kept.
			GC.current.dictDoubleValues.Add(ValueKey.eMWHP, (float)GC.current.fMWHP);
		}
		#endregion

		foreach (var pair in GC.current.dictRebirthStore)
		{
			List<ValueKey> listKey = new List<ValueKey>(pair.Value.dictDetail.Keys);

			#region 영속강하 적용 조건
			// Every unlock-category item bought at least once, except those in the eUnlockMW
			// subcategory, is passed to GC.UnlockRebirthItem again on each load.
			for (int i = 0; i < listKey.Count; i++)
			{
				if(pair.Value.dictDetail[listKey[i]] == 0)
				{
					continue;
				}
				RebirthStoreData data = BData.GetRebirthStore(listKey[i]);
				if (data.eCategory != RebirthStoreCategory.eUnlock)
					continue;

				if (data.eSubCategory == RebirthStoreCategory.eUnlockMW)
					continue;

				bool result = GC.UnlockRebirthItem(data);
			}
			#endregion
		}

		#region 고문관련 - 마법사,고블린 처리와 같이 3인방에 대한 대우 변경.
		List<long> listRemove = new List<long>();
		// dictTorture is iterated through this snapshot because entries are removed from it inside
		// the loop. Removing from a dictionary while enumerating it would throw
		// InvalidOperationException.
		List<PlayerTortureData> listTortureData = new List<PlayerTortureData>(GC.current.dictTorture.Values);//임시본.
		foreach (KeyValuePair<long, PlayerPrisonerData> pair in GC.current.dictPrisoner)
		{
			// Prisoners whose unit type is eHeroGoddess are dropped. Each torture record pointing
			// at one is undone: the torturing monster's isTorture is cleared, its tool is freed,
			// and the record is removed from dictTorture and GC.dictCompleteTorture.
			if (BData.GetUnit(pair.Value.sID).eUnitType != UnitType.eHeroGoddess)
				continue;

			listRemove.Add(pair.Key);

			//몬스터에서도 거기에. - 로스트몬스터 처리됨.
			for (int k = 0; k < listTortureData.Count; k++)
			{
				if (listTortureData[k].uPrisonerID == pair.Key)
				{
					PlayerMonsterData target = GC.GetPlayerMonster(listTortureData[k].uTortureMonsterID);
					if (target != null)
						target.isTorture = false;

					//고문도구 제거.
					GC.current.listUseTortureTool.Remove(listTortureData[k].eTortureKey);

					//고문도구 키 인덱스에서도 제거.
					GC.current.dictTorture.Remove(listTortureData[k].uID);

					if(GC.dictCompleteTorture != null && GC.dictCompleteTorture.ContainsKey(listTortureData[k].uID))
					{
						GC.dictCompleteTorture.Remove(listTortureData[k].uID);
						
					}
				}
			}
		}
		//리스트에서 한번에 처리.
		for (int i = 0; i < listRemove.Count; i++)
		{
			// Prisoner removal waits until here because dictPrisoner is being enumerated above.
			GC.current.dictPrisoner.Remove(listRemove[i]);
		}
		#endregion

		#region 2024.09.29_패치 - //서큐버스 & 서큐버스 선화
		// These two skins and one relic are added on every load when missing. The Contains checks
		// prevent duplicates.
		if(!GC.current.listUnlockUnitSkin.Contains(UnitSkinKey.eLilithBikini))
		{
			GC.current.listUnlockUnitSkin.Add(UnitSkinKey.eLilithBikini);
		}
		if (!GC.current.listUnlockUnitSkin.Contains(UnitSkinKey.eElizabethBikini))
		{
			GC.current.listUnlockUnitSkin.Add(UnitSkinKey.eElizabethBikini);
		}
		if (!GC.current.listUnlockRelic.Contains(RelicKey.eFriendshipSeal))
		{
			GC.current.listUnlockRelic.Add(RelicKey.eFriendshipSeal);
		}
		#endregion
	}
	/// <summary>
	/// Converts each prisoner key's list of result codes into a list of tool keys taken from
	/// BData's matching list: 1 immune, 2 fail, 3 bad, 4 normal, 5 nice, 6 best. A repeated code is
	/// skipped, and codes outside 1–6 add nothing. Example: [2, 5, 2] gives listFail followed by
	/// listNice. If dictTortureEffect is null, dictTortureEffect2 stays empty but non-null, so
	/// later calls return at once.
	/// </summary>
	public static void CopyToDictTortureEffect2()
	{
		if (GC.current.dictTortureEffect2 != null)
			return;

		GC.current.dictTortureEffect2 = new Dictionary<short, List<TortureToolKey>>();

		if (GC.current.dictTortureEffect == null)
			return;

		foreach (var pair in GC.current.dictTortureEffect)
		{
			// Keys missing from BData produce no entry in dictTortureEffect2.
			if (!BData.dictTortureEffect.ContainsKey(pair.Key))
				continue;

			TortureEffectData data = BData.dictTortureEffect[pair.Key];
			List<TortureToolKey> tempList = new List<TortureToolKey>();
			List<int> except = new List<int>();
			for (int i = 0; i < pair.Value.Count; i++)
			{
				if (except.Contains(pair.Value[i]))
					continue;

				if (pair.Value[i] == 1)
				{
					tempList.AddRange(data.listImmune);
				}
				else if (pair.Value[i] == 2)
				{
					tempList.AddRange(data.listFail);
				}
				else if (pair.Value[i] == 3)
				{
					tempList.AddRange(data.listBad);
				}
				else if (pair.Value[i] == 4)
				{
					tempList.AddRange(data.listNormal);
				}
				else if (pair.Value[i] == 5)
				{
					tempList.AddRange(data.listNice);
				}
				else if (pair.Value[i] == 6)
				{
					tempList.AddRange(data.listBest);
				}
				except.Add(pair.Value[i]);
			}
			GC.current.dictTortureEffect2.Add(pair.Key, tempList);
		}
	}
	/// <summary>
	/// Unlike PlayerDataSave, this write has no GC.isVIP check.
	/// </summary>
	public static void OptionDataSave()
	{
		BinaryFormatter binary = new BinaryFormatter();
		MemoryStream streem = new MemoryStream();
		binary.Serialize(streem, GC.option);
		ObscuredPrefs.SetString(optionKey, Convert.ToBase64String(streem.GetBuffer()));
	}
	/// <summary>
	/// Loads stored options, or creates new ones when the key is empty. A stored eLastPower is
	/// cleared unless the power's sUserID matches the current dataMW's sID, and it is also cleared
	/// when there is no dataMW. Fields missing from older option data get defaults.
	/// </summary>
	public static void OptionDataLoad()
	{
		string encodedOptionData = ObscuredPrefs.GetString(optionKey);
		if (encodedOptionData != string.Empty)
		{
			BinaryFormatter binary = new BinaryFormatter();
			MemoryStream memory = new MemoryStream(Convert.FromBase64String(encodedOptionData));
			GC.option = (SaveOption)binary.Deserialize(memory);

			if (GC.option.eLastPower != PowerKey.eNone)
			{
				if(GC.current.dataMW != null)
				{
					if (BData.GetPower(GC.option.eLastPower).sUserID != GC.current.dataMW.sID)
						GC.option.eLastPower = PowerKey.eNone;
				}
				else
				{
					GC.option.eLastPower = PowerKey.eNone;
				}
				
				
			}
			#region 추가시 하핫 default값 추가.
			if (GC.option.dictSorting == null)
			{
				GC.option.dictSorting = new Dictionary<string, SortMgr.SortType>();
			}
			if (GC.option.aryPreSelectActionCardPos == null)
			{
				// The 20 card slots start at -1 rather than the array's default 0.
				GC.option.aryPreSelectActionCardPos = new int[20];
				for (int i = 0; i < GC.option.aryPreSelectActionCardPos.Length; i++)
				{
					GC.option.aryPreSelectActionCardPos[i] = -1;
				}
			}
			if (GC.option.dictFallenHeroSkin == null)
			{
				GC.option.dictFallenHeroSkin = new Dictionary<short, short>();
			}

			// A negative page count falls back to 5; zero is kept.
			if(GC.option.nOnPageCount < 0)
			{
				GC.option.nOnPageCount = 5;
			}
			if(GC.option.listFilterSkill == null)
			{
				GC.option.listFilterSkill = new List<SkillKey>();
			}
			#endregion
		}
		else
		{
			GC.option = new SaveOption();

			//init
			switch (UnityEngine.Application.systemLanguage)
			{
				case SystemLanguage.Korean: GC.option.nLanguage = 0; break;
				case SystemLanguage.Japanese: GC.option.nLanguage = 1; break;
				case SystemLanguage.ChineseSimplified:
				case SystemLanguage.Chinese: GC.option.nLanguage = 2; break;
				case SystemLanguage.ChineseTraditional: GC.option.nLanguage = 4; break;
				default: GC.option.nLanguage = 2; break;
			}

		}

		// Both view-grade fields are set to 100 on every load, whatever value was stored.
		GC.option.nViewRecipeGradeMon = 100;
		GC.option.nViewRecipeGradeRoom = 100;

		GC.option.nLanguage = 3;
	}

	/// <summary>
	/// Produces the bytes for a cloud upload. It syncs GC's values into the dictionaries first and
	/// returns only the written bytes. It does not check GC.isVIP and does not touch prefs.
	/// </summary>
	public static byte[] GetSaveData()
	{
		BinaryFormatter binary = new BinaryFormatter();
		var mem = new MemoryStream();

		CallPrefsDataBeforeSave();
		SaveData data = GC.current;

		binary.Serialize(mem, data);

		return mem.ToArray();
	}

	/// <summary>
	/// Null or empty input is reported through GPGSMgr.single.OnCloudLoadFailed and ends the call.
	/// Otherwise the bytes become cloudData, and GC.current is left unchanged. Deserialization
	/// errors are not caught here.
	/// </summary>
	public static void GetLoadData(byte[] bytes)
	{
		if (bytes == null)
		{
			GPGSMgr.single.OnCloudLoadFailed("108");
			return;
		}

		if (bytes.Length == 0)
		{
			GPGSMgr.single.OnCloudLoadFailed("109");
			return;
		}

		BinaryFormatter b = new BinaryFormatter();
		// Simple assembly style binds types by assembly name without the version, so data
		// serialized by a different build of the assembly can still be read.
		b.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;

		var mem = new MemoryStream(bytes);
		cloudData = (SaveData)b.Deserialize(mem);

		// The popup is notified only if one exists, so this method also works with no popup open.
		if (PopupCloudData.obj != null)
			PopupCloudData.obj.SetState(PopupCloudData.State.eCloudLoadReady);
	}

	/// <summary>
	/// Copies GC's current values back into the four typed dictionaries before serialization. Only
	/// keys already present are refreshed, so a value set through GC under a new key is not saved
	/// by this step. The keys are copied to a list first because assigning entries while
	/// enumerating Keys invalidates the enumerator.
	/// </summary>
	public static void CallPrefsDataBeforeSave()
	{
		#region 2023.8.09_테스트

		GC.nDungeonMaxSoul = GC.nDungeonMaxSoul;

		GC.nGold = GC.nGold; 
		
		GC.uSoul = GC.uSoul;

		GC.nDay = GC.nDay;
		#endregion

		List<ValueKey> listInfoKey = new List<ValueKey>(GC.current.dictLongValues.Keys);
		for (int i = 0; i < listInfoKey.Count; i++)
			GC.current.dictLongValues[listInfoKey[i]] = GC.GetLong(listInfoKey[i]);

		listInfoKey = new List<ValueKey>(GC.current.dictIntValues.Keys);
		for (int i = 0; i < listInfoKey.Count; i++)
			GC.current.dictIntValues[listInfoKey[i]] =  GC.GetInt(listInfoKey[i]);

		listInfoKey = new List<ValueKey>(GC.current.dictFloatValues.Keys);
		for (int i = 0; i < listInfoKey.Count; i++)
			GC.current.dictFloatValues[listInfoKey[i]] = GC.GetFloat(listInfoKey[i]);

		listInfoKey = new List<ValueKey>(GC.current.dictDoubleValues.Keys);
		for (int i = 0; i < listInfoKey.Count; i++)
			GC.current.dictDoubleValues[listInfoKey[i]] = GC.GetDouble(listInfoKey[i]);

		GC.current.strVersion = Application.version;
		// This assigns the same array reference, so the save and the options share one array until
		// one of them replaces it.
		GC.current.aryPreSelectActionCardPos = GC.option.aryPreSelectActionCardPos;
	}

	/// <summary>
	/// The reverse of CallPrefsDataBeforeSave: each typed dictionary entry is pushed into GC's
	/// setters, and then the loaded purchase, skill and list data is adjusted. GC.option is
	/// null-checked because Awake calls this, through PlayerDataLoad, before OptionDataLoad runs.
	/// </summary>
	public static void SavePrefsDataAfterLoad()
	{
		#region 2023.8.09_테스트
		if (GC.current.dictIntValues.ContainsKey(ValueKey.eMaxSoul))
			GC.nDungeonMaxSoul = GC.current.dictIntValues[ValueKey.eMaxSoul];

		if (GC.current.dictLongValues.ContainsKey(ValueKey.eGold))
			GC.nGold = GC.current.dictLongValues[ValueKey.eGold];
		if (GC.current.dictLongValues.ContainsKey(ValueKey.eSoul))
			GC.uSoul = GC.current.dictLongValues[ValueKey.eSoul];
		#endregion

		List<ValueKey> listInfoKey = new List<ValueKey>(GC.current.dictLongValues.Keys);
		for (int i = 0; i < listInfoKey.Count; i++)
			GC.SetLong(listInfoKey[i], GC.current.dictLongValues[listInfoKey[i]]);

		listInfoKey = new List<ValueKey>(GC.current.dictIntValues.Keys);
		for (int i = 0; i < listInfoKey.Count; i++)
			GC.SetInt(listInfoKey[i], GC.current.dictIntValues[listInfoKey[i]]);

		listInfoKey = new List<ValueKey>(GC.current.dictFloatValues.Keys);
		for (int i = 0; i < listInfoKey.Count; i++)
			GC.SetFloat(listInfoKey[i], GC.current.dictFloatValues[listInfoKey[i]]);

		listInfoKey = new List<ValueKey>(GC.current.dictDoubleValues.Keys);
		for (int i = 0; i < listInfoKey.Count; i++)
			GC.SetDouble(listInfoKey[i], GC.current.dictDoubleValues[listInfoKey[i]]);

		GC.nDay = GC.current.nDay;

		if (GC.option != null)
		{
			if (GC.option.eLastPower != PowerKey.eNone)
			{
				if(GC.current.dataMW != null)
				{
					if (BData.GetPower(GC.option.eLastPower).sUserID != GC.current.dataMW.sID)
						GC.option.eLastPower = PowerKey.eNone;
				}
				else
				{
					GC.option.eLastPower = PowerKey.eNone;
				}
				
			}			
		}

		//2023.10.10 잔여 희귀 구매상품 확인.
		if(GC.CheckShopPurchase(ShopID.eTortureFullPack))
		{
			// Purchase counts above a store item's nMax are reduced by the excess, taken from the
			// eFallenPack entry. Example: 7 purchases with nMax 5 subtract 2 from that detail.
			int nPrisonerCnt = GC.GetRebirthStoreTotalBuyCnt(ValueKey.eSavePrisonerPro);
			int nSoulCnt = GC.GetRebirthStoreTotalBuyCnt(ValueKey.eSaveSoulPro);

			if (nPrisonerCnt > BData.GetRebirthStore(ValueKey.eSavePrisonerPro).nMax)
			{
				PlayerRebirthStoreData targetData = GC.GetPlayerRebirthStoreData(ValueKey.eFallenPack);
				int nResetCnt = nPrisonerCnt - BData.GetRebirthStore(ValueKey.eSavePrisonerPro).nMax;
				targetData.dictDetail[ValueKey.eSavePrisonerPro] -= nResetCnt;
			}
			if (nSoulCnt > BData.GetRebirthStore(ValueKey.eSaveSoulPro).nMax)
			{
				PlayerRebirthStoreData targetData = GC.GetPlayerRebirthStoreData(ValueKey.eFallenPack);
				int nResetCnt = nSoulCnt - BData.GetRebirthStore(ValueKey.eSaveSoulPro).nMax;
				targetData.dictDetail[ValueKey.eSaveSoulPro] -= nResetCnt;
			}
		}


		if (GC.CheckShopPurchase(ShopID.eOriBoostPack))
		{
			// Owners of this pack get both bonus-exp entries set to at least 1, whether the
			// entries were missing or below 1.
			PlayerRebirthStoreData targetData = GC.GetPlayerRebirthStoreData(ValueKey.eOriBoostPack);
			if(targetData.dictDetail.ContainsKey(ValueKey.eMWBonusExp1008) == false)
			{
				targetData.dictDetail.Add(ValueKey.eMWBonusExp1008, 1);
			}
			if(targetData.dictDetail[ValueKey.eMWBonusExp1008] < 1)
			{
				targetData.dictDetail[ValueKey.eMWBonusExp1008] = 1;
			}
			if (targetData.dictDetail.ContainsKey(ValueKey.eMWBonusExp1009) == false)
			{
				targetData.dictDetail.Add(ValueKey.eMWBonusExp1009, 1);
			}
			if (targetData.dictDetail[ValueKey.eMWBonusExp1009] < 1)
			{
				targetData.dictDetail[ValueKey.eMWBonusExp1009] = 1;
			}
		}

		//난수 랜덤 값 셋팅.
		if(GC.GetLong(ValueKey.eRandomRebirthStoreKey) == 0)
		{
			// Drawn once, when the stored value is 0. Random.Next's upper bound is exclusive, so
			// the value lies between 100000 and 999999.
			System.Random rd = new System.Random();
			GC.SetLong(ValueKey.eRandomRebirthStoreKey, rd.Next(100000, 1000000));
		}
		
		//2024.09.02(월) 핫픽스 - 플레이어 세이브 몬스터 정보중, 스킬 Key -> macro Key로 바꿈.
		foreach (KeyValuePair<long,PlayerMonsterData> pair in GC.current.dictMonster)
		{
			// Each monster's leading skills are overwritten with the unit's start skills, and
			// missing ones are appended. Skills beyond the start list are kept.
			UnitData unit = BData.GetUnit(pair.Value.sID);
			for (int i = 0; i < unit.listStartSkill.Count; i++)
			{
				if (pair.Value.listSkill.Count <= i)
				{
					pair.Value.listSkill.Add(unit.listStartSkill[i]);
				}
				else if(pair.Value.listSkill[i] != unit.listStartSkill[i])
				{
					pair.Value.listSkill[i] = unit.listStartSkill[i];
				}
			}
		}

		#region 2023.11.09 mon 이슈 - 던전 몬스터 밴 - 마계웨이브 중복.
		// Removes duplicates from listBanUnlockEquip and keeps the first occurrence of each entry
		// in its original order.
		List<short> ban = new List<short>();
		for (int i = 0; i < GC.current.listBanUnlockEquip.Count; i++)
		{
			if (ban.Contains(GC.current.listBanUnlockEquip[i]))
				continue;

			ban.Add(GC.current.listBanUnlockEquip[i]);
		}
		GC.current.listBanUnlockEquip.Clear();
		GC.current.listBanUnlockEquip.AddRange(ban);
		#endregion

		#region 출석2차
		// Attendance entries are deduplicated the same way. CheckVIP runs after this and counts
		// listAttend, so a duplicated day would otherwise raise the expected balance.
		List<ObscuredString> list = new List<ObscuredString>();
		for (int i = 0; i < GC.current.listAttend.Count; i++)
		{
			if (list.Contains(GC.current.listAttend[i]))
				continue;

			list.Add(GC.current.listAttend[i]);
		}
		GC.current.listAttend.Clear();
		GC.current.listAttend.AddRange(list);
		#endregion
	}
}
