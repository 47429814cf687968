/*
 * Shows the details of one difficulty and lists the descriptions of all difficulties of the same
 * type. Init toggles the hero upgrade and custom difficulty buttons, then fills the paired text
 * arrays: names go on the left and descriptions on the right. Entries up to the chosen level are
 * white, and higher levels are dark red. The buttons open sub-pages through UIMgr, and Escape or
 * OnClick removes this page.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CC;

public class PopupDifficult : UIPage
{
	// 해당 난이도 정보
	public Text textDiffTitle;
	public Text textDiffNum;
	public Text	textDiffBonus;
	public Image imgDiffBat;

	// 난이도 설명문
	public Text[] textDiffDescRight;
	public Text[] textDiffDescLeft;

	// 용병 강화
	public GameObject goHeroUpgrade;
	public GameObject goHeroCard;

	// 특수 난이도 선택
	public GameObject goCustomDifficult;


	// ============================================================
	// 초기화, 종료
	// ============================================================
	protected override void Awake()
	{
		base.Awake();

	}
	protected override void Update()
	{
		base.Update();

		// back : 페이지 닫기
		if(Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this)
		{
			// Escape closes only while this popup is the focused page, so pages stacked above it
			// keep their own back handling.
			UIMgr.RemoveTop(true, string.Empty);
		}
	}
	public void Init(int nDiff, bool bHeroUpg)
	{
		goHeroUpgrade.SetActive(bHeroUpg);
		// The custom difficulty button appears only when the dictionary exists and holds at least
		// one entry.
		goCustomDifficult.SetActive(GC.current.dictCustomDifficult != null && GC.current.dictCustomDifficult.Count > 0);

		DifficultData data = BData.GetDifficultData(nDiff);
		List<DifficultData> listData = new List<DifficultData>(BData.dictDifficult.Values);

		// The loop runs to the length of the left array, so the right array must have at least as
		// many elements.
		for(int i = 0; i < textDiffDescLeft.Length; i++)
		{
			textDiffDescRight[i].text = string.Empty;
			textDiffDescLeft[i].text = string.Empty;
		}

		// nIndex counts only the entries that are shown, so each array needs one slot for every
		// difficulty of this type.
		int nIndex = 0;
		for(int i = 0; i < listData.Count; i++)
		{
			// 전역 난이도 거르기
			if(i == 0) continue;
			// The first entry in the dictionary's value order is skipped, as are entries of a
			// different type.
			if(listData[i].eType != data.eType) continue;

			// With a chosen level of 3, levels 1 to 3 are white and level 4 and above are dark
			// red.
			if(listData[i].nLevel <= data.nLevel)
			{
				textDiffDescRight[nIndex].text = "<color='white'>";
				textDiffDescLeft[nIndex].text = "<color='white'>";
			}
			else
			{
				textDiffDescRight[nIndex].text = "<color='#7A0000'>";
				textDiffDescLeft[nIndex].text = "<color='#7A0000'>";
			}

			textDiffDescRight[nIndex].text += listData[i].strDesc + "</color>\n";
			textDiffDescLeft[nIndex].text += GC.GetDifficultName(listData[i].nLevel, false, true) + ".</color>\n";
			nIndex++;
		}


		textDiffTitle.text = GC.GetDifficultName(data.nLevel, true, false);
		textDiffNum.text = GC.GetDifficultName(data.nLevel, false, true);
		imgDiffBat.sprite = GC.GetDifficultIcon(data.eType);

		// 경험치 보너스
		textDiffBonus.text = "(" + BData.GetStrings("UI0019") + " " + BData.GetStrings("UI0059") + " " + data.fExp.ToString("P0") + ")";
	}
	protected override void Start()
	{
		base.Start();
	}

	// 용병 강화 열기
	public void OnClickHeroUpgrade()
	{
		UIMgr.AddPage("PopupHeroUpgrade", true);
	}

	// 특수 난이도 열기
	public void OnClickCustomDifficult()
	{
		UIMgr.AddPage("PopupCustomDifficult", true);
	}

	public void OnClick()
	{
		UIMgr.RemoveTop(true, string.Empty);
	}
}
