using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CC;

/// <summary>
/// 빌런메이커 화면의 루틴을 관리하는 클래스다.
/// 몬스터, 방, 특성 설계는 별도의 단계로 지정해 놓았으니 이곳에서 관련 변수를 잡고 있을 필요는 없다.
/// 실제로 플레이에 해당하는 부분을 담당하며 몬스터 뭉치나 방 선택 화면도 관련화면을 불러오겠지만
/// 전체적인 흐름을 제어해야 하는 것은 이 클래스가 맞다.
/// </summary>
public partial class pageDefence : UIMgr
{
    public enum SortType
    {
        eHP = 1, eAtk, eDef,
        eLv, eGet, eGrade,
    }

	private static readonly string HeroTag = "Hero";
	private static readonly string HeroPrefabName = "HeroUnit";

	private static readonly string StunMsg = "STUN";
	private static readonly string EntangleMsg = "ENTANGLE";
	private static readonly string MissMsg = "MISS";
    public static readonly string IllusionMsg = "ILLUSION";

	private static readonly string strHitLine = "HitLine";
	private static readonly string strRandHit1 = "010_01";
	private static readonly string strRandHit2 = "010_02";
	private static readonly string strRandHit3 = "011_01";
	private static readonly string strRandHit4 = "011_02";

    public static readonly string BATTLE_GOLD_GET_PLACE_HOLDER = "+[V1]G";
    public static readonly string VALUE01_PLACE_HOLDER = "[V1]";

    private static readonly string strBlockDmg = "({0})";
    private static readonly string strCountDmg = "(x{0})";

	/// <summary>
	/// Fills the detail list with one card per entry. The cast for objValue must match eCmd, so
	/// each bunch command fixes the element type of the list it carries.
	/// </summary>
	public void InitBunchDetail(BattleReward data)
	{
        // The old cards are cleared before new ones are taken from nextBunchDetailItem, so
        // reopening a bunch does not stack cards.
        ResetBunchDetail(null);
        UIMgr.PlaySoundOneShot(AudioKey.click_button.ToString(), 0.15f);
        dataBattleRwd = data;
        // eBunchType records that this detail came from a battle reward, so BackBunchDetail
        // returns to the reward selector rather than another card selector.
        eBunchType = CardCmd.eBattleReward;

        if (dataBattleRwd.eCmd == CardCmd.eRoomBunch)
        {
            List<PlayerAreaData> list = (List<PlayerAreaData>)dataBattleRwd.objValue;
            for (int i = 0; i < list.Count; i++)
            {
                ScrollItemCard item = nextBunchDetailItem;
                item.InitRoomCard(CardCmd.ePlayerRoomDetail, list[i], false);
                item.isClick = true;
            }
        }
        else if (dataBattleRwd.eCmd == CardCmd.eMonsterBunch) // 고용한 몬스터
        {
            List<PlayerMonsterData> list = (List<PlayerMonsterData>)dataBattleRwd.objValue;
            for (int i = 0; i < list.Count; i++)
            {
                ScrollItemCard item = nextBunchDetailItem;
                item.InitUnitCard(CardCmd.eUnitDetail, list[i], _isClick: false);
                item.isClick = true;
            }
        }
        else if (dataBattleRwd.eCmd == CardCmd.eBookBunch) // 얻은 비급
        {
            List<BookData> list = (List<BookData>)dataBattleRwd.objValue;
            for (int i = 0; i < list.Count; i++)
            {
                ScrollItemCard item = nextBunchDetailItem;
                item.InitBookCard(CardCmd.eBookDetail, list[i].eKey);
                item.isClick = true;
            }
        }
        else if (dataBattleRwd.eCmd == CardCmd.ePrisonerBunch) // 고문을 통해 얻는 몬스터
        {
            List<short> listUnitNumber = (List<short>)dataBattleRwd.objValue;
            for (int i = 0; i < listUnitNumber.Count; i++)
            {
                ScrollItemCard item = nextBunchDetailItem;
                item.InitPrisonerCard(CardCmd.ePrisonerDetail, listUnitNumber[i]);
                item.isClick = true;
            }
        }
        else if (dataBattleRwd.eCmd == CardCmd.eFallenBunch) // 타락을 통해 얻는 몬스터
        {
            List<PlayerPrisonerData> list = (List<PlayerPrisonerData>)dataBattleRwd.objValue;
            // objValue2 runs in parallel with objValue. The monster at index i is what prisoner i
            // turns into, so list2 must be at least as long as list.
            List<PlayerMonsterData> list2 = (List<PlayerMonsterData>)dataBattleRwd.objValue2;
            for (int i = 0; i < list.Count; i++)
            {
                ScrollItemCard item = nextBunchDetailItem;
                item.InitPrisonerCard(CardCmd.ePrisonerDetail, list[i].sID, list[i].uID);
                item.isClick = true;

                // One spin coroutine runs per card, flipping the prisoner card to the monster it
                // becomes.
                StartCoroutine(SpinCardAnimation(item, ItemType.ePlayerMonster, list2[i]));
            }
        }
        else if (dataBattleRwd.eCmd == CardCmd.eRoomComponentBunch) // 방 허물기를 통해 회수한 방 건축 도구
        {
            List<PlayerRoomComponentData> list = (List<PlayerRoomComponentData>)dataBattleRwd.objValue;
            for (int i = 0; i < list.Count; i++)
            {
                ScrollItemCard item = nextBunchDetailItem;
                item.InitRoomComponent(CardCmd.eRoomComponentDetail, list[i], true);
                item.isClick = true;
            }
        }
	}

    // 획득 가능한 대상을 조회 중이다가 뒤로 빠져나갈 때 발생
    public void BackBunchDetail()
    {
        UIMgr.PlaySoundOneShot(AudioKey.cancel.ToString(), 0.15f);

        if (eBunchType == CardCmd.eBattleReward) // 전투 보상 상세 정보에서 돌아가는 것이라면 보상 선택으로 복귀
            SettingBattleReward(false);
        else if (eBunchType == CardCmd.eTreasureBunch)
        {
            // The number after the comma is the card count passed to the selector, in the same
            // "command,count" form that SettingBattleReward builds.
            GC.listCardSelector.Add(CardCmd.eTreasureBunch.ToString() + ",3");
            SettingUI(UIActionType.eCardSelector);
        }
        else if (eBunchType == CardCmd.eHeroUpgradeBunch)
        {
            GC.listCardSelector.Add(CardCmd.eHeroUpgradeBunch.ToString() + ",3");
            SettingUI(UIActionType.eCardSelector);
        }
    }

    // 몬스터 뭉치 등 선택화면에서 화면을 넘어가는 터치가 진행됐으니 UI를 끄고 다음 루틴으로 넘어감
    public void GiveUpBunch()
    {
        goBunchGainAll.SetActive(false);
        goBunchBack.SetActive(false);
        GC.current.objBunchItems = null;

        // 전부 획득 버튼 없이 진행할 경우 몬스터 뭉치에서 포기 기능 없이 전부 획득함을 전제 -> 전부 획득 버튼이 없으니 다음 루틴
        NextScene();

        // 루틴에서 사용할 목록 데이터 제거
        dataBattleRwd = null;
        listBunchRelic = null;
        dictBunchHeroUpgrade = null;
    }
    // 몬스터 뭉치 등 목록 화면에서 전부 획득을 선택했을 경우
    public void GetAllBunch()
    {
        // UI 비활성화
		goBunchGainAll.SetActive(false);
		goBunchBack.SetActive(false);
		GC.current.objBunchItems = null;

		// 덱 강화 획득 작업일 경우 
		if (eBunchType == CardCmd.eHeroUpgradeBunch)
		{
			// A null dictionary means nothing is pending. The buttons are already hidden, so the
			// screen stays without a next step.
			if (dictBunchHeroUpgrade == null)
				return;

			// 여러가지 강화를 동시에 할 수 있기 때문에 각 강화 효과를 처리하면서 잠시 뒤에 지연 화면을 출력해야 하는지 탐지용
			int nSelectHeroUpgrade = 0;

			// Each key is applied Value times. For example, {A:2, B:1} calls AddHeroUpgrade three
			// times.
			foreach (var key in dictBunchHeroUpgrade)
				for (int i = 0; i < key.Value; i++)
				{
					int nResultSelect = GC.AddHeroUpgrade(key.Key);

					// 2024.02.16 : 여러가지 강화를 동시에 얻는 경우가 있기 때문에 이전에 강화 탐지를 포기한 방식으로는 원하는 효과를 가져오지 못해
					//   최고값을 비교하는 방식으로 변경. 실제로 강화에서 지연을 허용하는 경우는 방 설계 단계 강화와 몬스터 설계 단계 강화가 동시에 적용될 화면이
					//   없으므로, 어딘가에 지연 화면이 포함되어만 있다면 강화 단계를 처리하러 이동했을 때야 마저 들어오도록 조치함
					if (nSelectHeroUpgrade == 0)
						nSelectHeroUpgrade = nResultSelect;
					else if (nResultSelect == 1 && nSelectHeroUpgrade == 2)
					{
						nSelectHeroUpgrade = nResultSelect; // 지연 시간이 가장 짧은 방 설계 단계
						GC.bDungeonSetToMonSet = true; // 지연 화면을 마치고 호출되는 몬스터 설계 단계로 이동하기 전에 플래그 처리를 해야 딜레이가 동작함
					}
					else if (nResultSelect == 2)
						GC.bDungeonSetToMonSet = true; // 지연 화면을 마치고 호출되는 몬스터 설계 단계로 이동하기 전에 플래그 처리를 해야 딜레이가 동작함
				}
			UIMgr.PlaySoundOneShot(AudioKey.hero_upgrade.ToString());

			// 지연이 있다면 전부 일라인 냈다고 판단할 때까지 잠시 지연시키자
			if (nSelectHeroUpgrade == 1) // 방 설계
			{
                // 연출을 미리 하고 들어가기 위해 설계도를 미리 만들어준다. Destroy는 되므로 문제될 일 없음.
                // 설계도가 게임에 반영되는 시간을 좀 더 길게 해줘야됨 4배 업해도 바로 보여지지가 않아서 1.5초로 변경!
                RefreshDungeon();
                StartCoroutine(ViewBatchRoomMonster());
                WaitAndActionEnter(1.5f, "NextScene");
            }
			else if (nSelectHeroUpgrade == 2) // 몬스터 설계
                SettingUI(UIActionType.eMonsterSet);
			else // 지연 상황이 없을 경우도 마저 한 시점에 불러주는 기능 수행
				WaitAndActionEnter(0.0f, "NextScene");
        }
        else if (eBunchType == CardCmd.eBattleReward)
        {
            if (dataBattleRwd == null)
                return;

            if (dataBattleRwd.eCmd == CardCmd.eRoomBunch) // 플레이어가 보유한 방 업그레이드
            {
                List<PlayerAreaData> list = (List<PlayerAreaData>)dataBattleRwd.objValue;
                for (int i = 0; i < list.Count; i++)
                {
                    // The rooms are queued for the dungeon-set screen, and nBunchCount tells that
                    // screen how many were added.
                    GC.listDungeonSetData.Add(list[i]);
                }

                nBunchCount = list.Count;
                SettingUI(UIActionType.eDungeonSet);
            }
            else if (dataBattleRwd.eCmd == CardCmd.eMonsterBunch) // 고용한 몬스터
            {
                // 고용 처리
                List<PlayerMonsterData> list = (List<PlayerMonsterData>)dataBattleRwd.objValue;
                for (int i = 0; i < list.Count; i++)
                {
                    GC.CreateNewPlayerMonster(list[i]);
                }

                // The relic charge is spent only after the monsters are actually hired, so backing
                // out of the detail keeps it.
                if (dataBattleRwd.eUseRelic != RelicKey.eNone && dataBattleRwd.nUseRelicCount > 0)
                {
                    GC.InActiveRelic(dataBattleRwd.eUseRelic, dataBattleRwd.nUseRelicCount);
                }

                ShowAcquireMonster(list);
                SettingUI(UIActionType.eMonsterSet);
            }
            else if (dataBattleRwd.eCmd == CardCmd.eBookBunch) // 얻은 비급
            {
                List<BookData> list = (List<BookData>)dataBattleRwd.objValue;
                for (int i = 0; i < list.Count; i++)
                {
                    GC.AddBook(list[i].eKey);
                }

                NextScene();
            }
            else if (dataBattleRwd.eCmd == CardCmd.ePrisonerBunch) // 고문을 통해 얻는 몬스터
            {
                List<short> prisonerNums = (List<short>)dataBattleRwd.objValue;
                List<PlayerPrisonerData> prisonerData = new List<PlayerPrisonerData>();

                for (int i = 0; i < prisonerNums.Count; i++)
                {
                    // The second argument is passed as 0 for every prisoner in a bunch.
                    prisonerData.Add(GC.CreateNewPlayerPrisoner(prisonerNums[i], 0));
                }

                ShowAcquirePrisoner(prisonerData);
                NextScene();
            }
            else if (dataBattleRwd.eCmd == CardCmd.eFallenBunch) // 타락을 통해 얻는 몬스터
            {
                List<PlayerPrisonerData> list = (List<PlayerPrisonerData>)dataBattleRwd.objValue;
                List<PlayerMonsterData> list2 = (List<PlayerMonsterData>)dataBattleRwd.objValue2;
                for (int i = 0; i < list.Count; i++)
                {
                    // Each prisoner is converted into its paired monster from list2. No scene
                    // change follows here, so the flow continues from
                    // ShowChangeMonsterFromPrisoner.
                    OnDecadence(list[i], true, true, list2[i], false);
                }

                ShowChangeMonsterFromPrisoner(list, list2);
            }
            else if (dataBattleRwd.eCmd == CardCmd.eRoomComponentBunch) // 방 허물기를 통해 회수한 방 건축 도구
            {
                List<PlayerRoomComponentData> list = (List<PlayerRoomComponentData>)dataBattleRwd.objValue;
                // The components are queued for the room-component screen and are not built
                // directly.
                GC.listRoomComponentSetData.AddRange(list);
                SettingUI(UIActionType.eRoomComponentSet);
            }
        }
		else if (eBunchType == CardCmd.eTreasureBunch)
		{
            if (listBunchRelic == null)
                return;

            for (int i = 0; i < listBunchRelic.Count; i++)
                GC.AddRelic(listBunchRelic[i], true);

            NextScene();
        }
        UIMgr.PlaySoundOneShot(AudioKey.get_reward.ToString());
        // 루틴에서 사용할 목록 데이터 제거
        dataBattleRwd = null;
        listBunchRelic = null;
        dictBunchHeroUpgrade = null;
    }

    // 전투보상 선택 화면 갱신
    public void SettingBattleReward(bool bInit = false)
    {
        // Builds the selector command "eBattleReward,N", where N is the number of reward cards
        // offered.
        string strData = CardCmd.eBattleReward.ToString() + ",";

        // 2024.04.18 : 도서 장터 유물이 있는 경우 선택 가능한 보상 선택 카드 개수가 5개로 변경됨
        if (GC.CheckRelic(RelicKey.eBookSale))
            strData += (int)GC.GetRelicValue01(RelicKey.eBookSale);
        else
            strData += "3";

        // Only clears bInitBattleReward. Passing false leaves the flag as it is.
        if (bInit)
            bInitBattleReward = false;

        GC.listCardSelector.Add(strData);
        SettingUI(UIActionType.eCardSelector);

        GC.AddLog(LogKey.eSelectBattleReward);
    }
}
