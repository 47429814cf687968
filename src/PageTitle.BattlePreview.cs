/*
 * Fills the battle-preview screen. First it filters the selected succession rooms down to those
 * that may really be inherited. Then it writes the user, mawang and Beyond fame levels, the battle
 * mode and difficulty, and the succession and container counts. Finally it builds one ban row per
 * category. SetupBattlePreviewBanItem fills and shows or hides each row and reports whether it
 * used a line. SetupVerticalBattlePreviewBanItem then packs the row's visible pieces side by side.
 * The running row count places each row under the visible ones above it and sizes the background.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using CC;

public partial class pageTitle : UIMgr
{
	// 전투준비 화면 정보 갱신
	public void InitBattlePreview()
	{
		// 타이틀
		textTopTitle.text = BData.GetStrings("UI0324");

		// listSelectRoomData is filtered in place. A room is dropped and its isSuccession cleared
		// when its ID is eNone or 0, when it is not inheritable, or when it is a unique room
		// already kept earlier in the list.
		List<PlayerAreaData> listReleaseInherit = new List<PlayerAreaData>();
		List<PlayerAreaData> listInherit = new List<PlayerAreaData>();
		List<RoomKey> listUnique = new List<RoomKey>();

		for (int i = 0; i < listSelectRoomData.Count; i++)
		{
			if (listSelectRoomData[i].eRoomID == RoomKey.eNone || listSelectRoomData[i].eRoomID == (RoomKey)0)
			{
				listReleaseInherit.Add(listSelectRoomData[i]);
				listSelectRoomData[i].isSuccession = false;

				continue;
			}

			if (!BData.GetRoom(listSelectRoomData[i].eRoomID).bInherit)
			{
				listReleaseInherit.Add(listSelectRoomData[i]);
				listSelectRoomData[i].isSuccession = false;

				continue;
			}

			if(BData.GetRoom(listSelectRoomData[i].eRoomID).bUnique && listUnique.Contains(listSelectRoomData[i].eRoomID))
			{
				listReleaseInherit.Add(listSelectRoomData[i]);
				listSelectRoomData[i].isSuccession = false;

				continue;
			}

			// A unique ID is recorded only after the duplicate check, so the first copy of a
			// unique room is kept and any later copies are dropped.
			if(BData.GetRoom(listSelectRoomData[i].eRoomID).bUnique)
			{
				listUnique.Add(listSelectRoomData[i].eRoomID);
			}

			listInherit.Add(listSelectRoomData[i]);
		}

		// Clear and AddRange refill the same list object with the kept rooms in their original
		// order, so the counts shown below use the filtered selection.
		listSelectRoomData.Clear();
		listSelectRoomData.AddRange(listInherit);

		// 화면 관리
		goBattlePreview.SetActive(true);

		// 화면 이동 버튼 표시 여부
		imgBattlePreviewGotoBan.color = Color.gray;
		imgBattlePreviewGotoSucc.color = Color.gray;
		imgBattlePreviewGotoContainer.color = Color.gray;

		// 게임 설정 표기 UI 관리
		{
			// 유저명성 - 현재 유저명성 레벨
			float nRate = (float)GC.nUserRebirthExp / (float)GC.CalcNeedExpUserRebirth(GC.nUserRebirthLv);
			// Progress is current exp over the exp needed for the stored level, shown as a whole
			// percentage (450 of 1000 gives 0.45, shown as 45 percent). The level is shown as the
			// stored value plus one.
			textBattlePreviewUserRebirth.text = BData.GetStrings("UI0019") + " Lv." + (GC.nUserRebirthLv + 1)
				+ " (" + nRate.ToString("P0") + ")";

			// 마왕명성 - 전투준비 마왕 정보
			textBattlePreviewMWLv.text = BData.GetMawang(eSelectedMawang).strName + " Lv." + ((int)GC.GetMWRebirthData(eSelectedMawang).nRebirthLv + 1);
			// The label is widened to its text's preferred width plus 10 so the name and level fit
			// on one line.
			textBattlePreviewMWLv.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textBattlePreviewMWLv.preferredWidth + 10);


			// 마왕 초월명성 - 전투준비 마왕 정보
			if(GC.GetMWRebirthData(eSelectedMawang).isBeyond)
			{
				goBattlePreviewBeyond.SetActive(true);
				goBattlePreviewBeyondStat.SetActive(true);
				// Beyond progress uses the same formula as user fame: current Beyond exp over the
				// exp needed for the current Beyond level.
				float nBeyondRate = (float)GC.uUserBeyondExp / (float)GC.CalcNeedExpBeyond(GC.nUserBeyondLv);
				textBattlePreviewBeyond.text = BData.GetStrings("ui_beyond") + " Lv." + (GC.nUserBeyondLv + 1)
					+ " (" + nBeyondRate.ToString("P0") + ")";
				// Spent points are the sum of the four category totals, shown against Beyond level
				// plus one; for example, 2+1+0+1 at stored level 4 gives (4/5).
				textBattlePreviewBeyondStat.text = BData.GetStrings("ui_beyond_point") + " (" + ((int)this.nCategory_1_TotalStatCnt+ (int)this.nCategory_2_TotalStatCnt + (int)this.nCategory_3_TotalStatCnt + (int)this.nCategory_4_TotalStatCnt).ToString() + "/" + (GC.nUserBeyondLv + 1).ToString() + ")";
			}
			else
			{
				goBattlePreviewBeyond.SetActive(false);
				goBattlePreviewBeyondStat.SetActive(false);
			}
		}

		// 게임설정 - 현재 설정 정보
		{
			// 게임 시작 모드
			if(eSelectBattleMode == BattleMode.eNormal)
			{
				imgBattleModeIcon.sprite = ResourceMgr.GetEtcSprite("top_normal");
				textBattleModeName.text = BData.GetStrings("UI0341");
			}
			else if (eSelectBattleMode == BattleMode.eRush)
			{
				imgBattleModeIcon.sprite = ResourceMgr.GetEtcSprite("top_totalwar");
				textBattleModeName.text = BData.GetStrings("ui_rush");
			}

			// 전투준비 표기 UI 관리
			{
				// 마왕 - 전투준비 마왕 정보
				imgBattlePreviewMWIcon.sprite = ResourceMgr.GetEtcSprite("mi" + BData.GetMawang(eSelectedMawang).sMonID);

				// The difficulty edit control is shown only outside rush mode.
				goBattlePreviewDiffcultEdit.SetActive(!(eSelectBattleMode == BattleMode.eRush));

				// 난이도 - 미스랏 개편으로 추가된 코드
				DifficultType eDiffType = BData.GetDifficultData(nTempDiff).eType;
				imgBattlePreviewDiffIcon.sprite = GC.GetDifficultIcon(eDiffType);
				textBattlePreviewDifficult.text = GC.GetDifficultName(nTempDiff);
			}
		}

		{
			// 난이도 - 명성 경험치 배율
			Text tempText = this.textBattlePreviewDifficult;
			// The fame-exp multiplier for the chosen difficulty is appended, with the rush flag
			// passed in. The resize that follows must come after this append so the width fits the
			// longer text.
			tempText.text = tempText.text + " (" + BData.GetStrings("UI0019") + " " + BData.GetStrings("UI0059") + " " + GC.GetDifficultExp(nTempDiff, eSelectBattleMode == BattleMode.eRush).ToString("P0") + ")";
			textBattlePreviewDifficult.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textBattlePreviewDifficult.preferredWidth + 10);
		}

		// 문구 - 계승유닛 갯수/계승유닛 허용 갯수
		int nNumSuc_Monster = GC.nMaxSuccessionMon;
		int nNumSuc_Room = GC.nMaxSuccessionRoom;
		int nNumUnit_Monster = GC.nMaxMonsterContainer;
		int nNumUnit_Room = GC.nMaxRoomContainer;

		// Each title shows the selected count over its allowed maximum, formatted with N0 group
		// separators.
		this.textBattlePreviewSuccMonDetailTitle.text = $"{BData.GetStrings("UI0012")} ({this.listSelectMonsterData.Count.ToString("N0")}/{nNumSuc_Monster.ToString("N0")})";
		this.textBattlePreviewSuccRoomDetailTitle.text = $"{BData.GetStrings("UI0065")} ({this.listSelectRoomData.Count.ToString("N0")}/{nNumSuc_Room.ToString("N0")})";

		this.textBattlePreviewSaveMonDetailTitle.text = $"{BData.GetStrings("UI0012")} ({this.listSelectSaveMonsterData.Count.ToString("N0")}/{nNumUnit_Monster.ToString("N0")})";
		this.textBattlePreviewSaveRoomDetailTitle.text = $"{BData.GetStrings("UI0065")} ({this.listSelectSaveRoomData.Count.ToString("N0")}/{nNumUnit_Room.ToString("N0")})";

		// 런타임 금지 설정 UI 관리
		int nCount_BanMonster = listSelectBanMonster.Count;
		// Each category pairs a normal ban count and its GC maximum with an unlock ban count and a
		// maximum held on this page; equipment has only the unlock pair.
		int nMax_BanMonster = GC.nMaxBanMonster;
		int nCount_BanUnLockMonster = listSelectBanUnlockMonster.Count;
		int nMax_BanUnLockMonster = this.nUnlockBanUnitCnt;
		int nCount_BanRoom = this.listSelectBanRoom.Count;
		int nMax_BanRoom = GC.nMaxBanRoom;
		int nCount_BanUnLockRoom = this.listSelectBanUnlockRoom.Count;
		int nMax_BanUnLockRoom = this.nUnLockBanRoomCnt;
		int nCount_BanRelic = listSelectBanRelic.Count;
		int nMax_BanRelic = GC.nMaxBanRelic;
		int nCount_BanUnLockRelic = listSelectBanUnlockRelic.Count;
		int nMax_BanUnLockRelic = this.nUnlockBanRelicCnt;
		int nCount_BanUnLockEquip = listSelectBanUnlockEquip.Count;
		int nMax_BanUnLockEquip = nUnlockBanEquipCnt;
		int nCount_BanSkill = listSelectBanSkill.Count;
		int nMax_BanSkill = GC.nMaxBanSkill;
		int nCount_BanUnLockSkill = listSelectBanUnlockSkill.Count;
		int nMax_BanUnLockSkill = this.nUnlockBanSkillCnt;
		int nCount_BanEvent = listSelectBanEvent.Count;
		int nMax_BanEvent = GC.nMaxBanEvent;
		int nCount_BanUnLockEvent = listSelectBanUnlockEvent.Count;
		int nMax_BanUnLockEvent = nUnlockBanEventCnt;
		// textCount counts the ban rows made visible so far. Each later row is placed addPos (60)
		// lower for each visible row above it.
		int textCount = 0;
		float addPos = 60;

		// 몬스터 타입
		textBattlePreviewBanMonType.text = BData.GetStrings("UI0012");
		// While textCount is still 0, this leaves the monster row at its current position. Every
		// later row is placed relative to this row.
		rtBattlePreviewBanMon.localPosition = new Vector3(rtBattlePreviewBanMon.localPosition.x, rtBattlePreviewBanMon.localPosition.y - addPos * textCount, 0);
		textCount += SetupBattlePreviewBanItem(new int[] { nCount_BanMonster, nMax_BanMonster, nCount_BanUnLockMonster, nMax_BanUnLockMonster },
			new Text[] { textBattlePreviewBanMonDetailTitle, textBattlePreviewBanUnlockMonDetailTitle }, new Image[] { imgBattlePreviewBanNormalMon, imgBattlePreviewBanUnlockMon }, rtBattlePreviewBanMon);
		// This must run after SetupBattlePreviewBanItem, because it lays out only the pieces that
		// call left active.
		SetupVerticalBattlePreviewBanItem(new RectTransform[] { textBattlePreviewBanMonType.rectTransform, rtBattlePreviewBanOpenMon, imgBattlePreviewBanNormalMon.rectTransform, textBattlePreviewBanMonDetailTitle.rectTransform, imgBattlePreviewBanUnlockMon.rectTransform, textBattlePreviewBanUnlockMonDetailTitle.rectTransform });

		// 유물 타입
		textBattlePreviewBanRelicType.text = BData.GetStrings("UI0010");
		// Rows are offset from the monster row, so a hidden category leaves no gap; if the monster
		// row returned 0, the relic row takes the monster row's y.
		rtBattlePreviewBanRelic.localPosition = new Vector3(rtBattlePreviewBanMon.localPosition.x, rtBattlePreviewBanMon.localPosition.y - addPos * textCount, 0);
		textCount += SetupBattlePreviewBanItem(new int[] { nCount_BanRelic, nMax_BanRelic, nCount_BanUnLockRelic, nMax_BanUnLockRelic },
			new Text[] { textBattlePreviewBanRelicDetailTitle, textBattlePreviewBanUnlockRelicDetailTitle }, new Image[] { imgBattlePreviewBanNormalRelic, imgBattlePreviewBanUnlockRelic }, rtBattlePreviewBanRelic);
		SetupVerticalBattlePreviewBanItem(new RectTransform[] { textBattlePreviewBanRelicType.rectTransform, rtBattlePreviewBanOpenRelic, imgBattlePreviewBanNormalRelic.rectTransform, textBattlePreviewBanRelicDetailTitle.rectTransform, imgBattlePreviewBanUnlockRelic.rectTransform, textBattlePreviewBanUnlockRelicDetailTitle.rectTransform });

		// 시설 타입
		textBattlePreviewBanRoomType.text = BData.GetStrings("UI0065");
		rtBattlePreviewBanRoom.localPosition = new Vector3(rtBattlePreviewBanMon.localPosition.x, rtBattlePreviewBanMon.localPosition.y - addPos * textCount, 0);
		textCount += SetupBattlePreviewBanItem(new int[] { nCount_BanRoom, nMax_BanRoom, nCount_BanUnLockRoom, nMax_BanUnLockRoom },
			new Text[] { textBattlePreviewBanRoomDetailTitle, textBattlePreviewBanUnlockRoomDetailTitle }, new Image[] { imgBattlePreviewBanNormalRoom, imgBattlePreviewBanUnlockRoom }, rtBattlePreviewBanRoom);
		SetupVerticalBattlePreviewBanItem(new RectTransform[] { textBattlePreviewBanRoomType.rectTransform, rtBattlePreviewBanOpenRoom, imgBattlePreviewBanNormalRoom.rectTransform, textBattlePreviewBanRoomDetailTitle.rectTransform, imgBattlePreviewBanUnlockRoom.rectTransform, textBattlePreviewBanUnlockRoomDetailTitle.rectTransform });

		// 장비 타입
		textBattlePreviewBanEquipType.text = BData.GetStrings("UI0156");
		rtBattlePreviewBanEquip.localPosition = new Vector3(rtBattlePreviewBanMon.localPosition.x, rtBattlePreviewBanMon.localPosition.y - addPos * textCount, 0);
		// Equipment passes a single (count, max) pair, so SetupBattlePreviewBanItem takes its
		// single-pair path.
		textCount += SetupBattlePreviewBanItem(new int[] { nCount_BanUnLockEquip, nMax_BanUnLockEquip },
			new Text[] { textBattlePreviewBanEquipDetailTitle }, new Image[] { imgBattlePreviewBanUnlockEquip }, rtBattlePreviewBanEquip);
		SetupVerticalBattlePreviewBanItem(new RectTransform[] { textBattlePreviewBanEquipType.rectTransform, rtBattlePreviewBanOpenEquip, imgBattlePreviewBanUnlockEquip.rectTransform, textBattlePreviewBanEquipDetailTitle.rectTransform });

		// 스킬 타입
		textBattlePreviewBanSkillType.text = BData.GetStrings("UI0001");
		rtBattlePreviewBanSkill.localPosition = new Vector3(rtBattlePreviewBanMon.localPosition.x, rtBattlePreviewBanMon.localPosition.y - addPos * textCount, 0);
		textCount += SetupBattlePreviewBanItem(new int[] { nCount_BanSkill, nMax_BanSkill, nCount_BanUnLockSkill, nMax_BanUnLockSkill },
			new Text[] { textBattlePreviewBanSkillDetailTitle, textBattlePreviewBanUnlockSkillDetailTitle }, new Image[] { imgBattlePreviewBanNormalSkill, imgBattlePreviewBanUnlockSkill }, rtBattlePreviewBanSkill);
		SetupVerticalBattlePreviewBanItem(new RectTransform[] { textBattlePreviewBanSkillType.rectTransform, rtBattlePreviewBanOpenSkill, imgBattlePreviewBanNormalSkill.rectTransform, textBattlePreviewBanSkillDetailTitle.rectTransform, imgBattlePreviewBanUnlockSkill.rectTransform, textBattlePreviewBanUnlockSkillDetailTitle.rectTransform });

		// 두루마리 타입
		textBattlePreviewBanEventType.text = BData.GetStrings("UI0113");
		rtBattlePreviewBanEvent.localPosition = new Vector3(rtBattlePreviewBanMon.localPosition.x, rtBattlePreviewBanMon.localPosition.y - addPos * textCount, 0);
		textCount += SetupBattlePreviewBanItem(new int[] { nCount_BanEvent, nMax_BanEvent, nCount_BanUnLockEvent, nMax_BanUnLockEvent },
			new Text[] { textBattlePreviewBanEventDetailTitle, textBattlePreviewBanUnlockEventDetailTitle }, new Image[] { imgBattlePreviewBanNormalEvent, imgBattlePreviewBanUnlockEvent }, rtBattlePreviewBanEvent);
		SetupVerticalBattlePreviewBanItem(new RectTransform[] { textBattlePreviewBanEventType.rectTransform, rtBattlePreviewBanOpenEvent, imgBattlePreviewBanNormalEvent.rectTransform, textBattlePreviewBanEventDetailTitle.rectTransform, imgBattlePreviewBanUnlockEvent.rectTransform, textBattlePreviewBanUnlockEventDetailTitle.rectTransform });

		// 배경 이미지 크기 조절
		rtBattlePreviewBanItem.sizeDelta = new Vector2(rtBattlePreviewBanItem.sizeDelta.x, textCount < 2 ? 130 : 100 + addPos * (textCount - 1));
		// The preview scroll content is reset to y = 0.
		rtBattlePreviewContent.anchoredPosition = new Vector2(rtBattlePreviewContent.anchoredPosition.x, 0.0f);
	}

	/// <summary>
	/// Fills one ban row from (count, max) pairs and returns 1 if the row is shown or 0 if it is
	/// hidden. Callers add the result to their row count.
	/// </summary>
	private int SetupBattlePreviewBanItem(int[] BanNumber, Text[] text, Image[] icon, RectTransform banItem)
	{
		// The row, texts and icons are reactivated first, because an earlier call may have hidden
		// some of them.
		banItem.gameObject.SetActive(true);
		for(int i = 0; i < text.Length; i++)
		{
			text[i].gameObject.SetActive(true);
			icon[i].gameObject.SetActive(true);
		}

		int allCount = 0;
		// allCount sums only the maximums, at the odd indexes. A category whose pairs all allow
		// zero bans is hidden and uses no line.
		for (int i = 0; i < BanNumber.Length; i += 2)
		{
			allCount += BanNumber[i + 1];
		}

		if (0 < allCount)
		{
			// With one pair there is no second text to manage; the result is, for example, "1/3
			// )".
			if (BanNumber.Length <= 2)
			{
				text[0].text = BanNumber[0].ToString("N0") + "/" + BanNumber[1].ToString("N0") + " )";
				return 1;
			}

			for (int i = 0; i < BanNumber.Length; i += 2)
			{
				// When one pair holds the whole maximum, only its text and icon stay visible. For
				// the second pair, they are moved onto the first pair's position so the row does
				// not start with a gap.
				if (allCount == BanNumber[i + 1] && 0 < BanNumber[i + 1])
				{
					if (i < 1)
					{
						text[1].gameObject.SetActive(false);
						icon[1].gameObject.SetActive(false);
					}
					else
					{
						text[1].rectTransform.localPosition = text[0].rectTransform.localPosition;
						icon[1].rectTransform.localPosition = icon[0].rectTransform.localPosition;
						text[0].gameObject.SetActive(false);
						icon[0].gameObject.SetActive(false);
					}
				}

				switch (i)
				{
					case 0:
						// The first text ends with a comma when the unlock maximum is positive,
						// otherwise with " )". For example, {2,3,1,2} gives "2/3," and "1/2 )",
						// while {2,3,0,0} gives "2/3 )" and an empty second text.
						text[0].text = BanNumber[0].ToString("N0") + "/" + BanNumber[1].ToString("N0") + (0 < BanNumber[3] ? "," : " )");
						break;
					case 2:
						text[1].text = 0 < BanNumber[3] ? BanNumber[2].ToString("N0") + "/" + BanNumber[3].ToString("N0") + " )" : string.Empty;
						break;
				}
			}

			return 1;
		}

		banItem.gameObject.SetActive(false);
		return 0;
	}

	/// <summary>
	/// Places the active items left to right. Each Text is first sized to its preferred width, and
	/// each item after the first starts at the previous item's x plus its width. Inactive items are
	/// skipped, so hidden pieces leave no space.
	/// </summary>
	private void SetupVerticalBattlePreviewBanItem(RectTransform[] items)
	{
		List<RectTransform> activeItems = new List<RectTransform>();
		for(int i = 0; i < items.Length; i++)
		{
			if (items[i].gameObject.activeSelf)
				activeItems.Add(items[i]);
		}

		for (int i = 0; i < activeItems.Count; i++)
		{
			Text text = activeItems[i].GetComponent<Text>();
			if(text != null)
			{
				activeItems[i].sizeDelta = new Vector2(text.preferredWidth, activeItems[i].sizeDelta.y);
			}

			if (0 < i)
				activeItems[i].localPosition = new Vector3(activeItems[i - 1].localPosition.x + activeItems[i - 1].sizeDelta.x, activeItems[i].localPosition.y, activeItems[i].localPosition.z);
		}
	}

	// 선계설정으로 바로가기 버튼
	public void GotoBanScroll()
	{
	}

	// 계승캐릭터선택으로 바로가기 버튼
	public void GotoSuccScroll()
	{
	}

	// 계승캐릭터선택보관함으로 바로가기 버튼
	public void GotoContainerScroll()
	{
	}

	// 새게임 버튼
	public void NewGame()
	{
		InitState();
		OnNext();
	}
}
