/*
 * Draws one stepped quest row. The player's completed step picks the current target and reward,
 * the text shows difficulty and progress, and a gauge, the reward button and a check mark reflect
 * completion or failure. CompleteQuest checks progress again before claiming, then hides the row
 * and rebuilds the popup list.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollItemQuest : MonoBehaviour
{
	public Text					txtName;
	public Text					txtQuestVal;
	public Image				imgQuestRate;
	public Text					txtQuestReward;
	public Button				btnQuestReward;
	public Image				imgQuestIcon;
	public Image				imgMaseog;

	public RectTransform		rtGageMask;

	public CanvasGroup			cg;

	public Image				imgCompleteChk;

	public CC.QuestData			data;

	private int					nPlayerStep;

	/// <summary>
	/// Complete once the step index reaches the number of targets; with three targets, step 3 means
	/// all of them are done.
	/// </summary>
	private bool bPlayerComplete { get { return data.listMax.Count <= nPlayerStep; } }
	private bool bQuestFail { get { return GC.CheckQuestFail(data.eType); } }

	public void InitItem(CC.QuestData data)
	{
		this.data = data;

		nPlayerStep = GC.GetPlayerQuestCompleteStep(data.eType);

		// After completion, the last target and reward are shown rather than indexing past the end
		// of the lists.
		int nMax = bPlayerComplete ? data.listMax[data.listMax.Count - 1] : data.listMax[nPlayerStep];
		int nReward = bPlayerComplete ? data.listReward[data.listMax.Count - 1] : data.listReward[nPlayerStep];

		string strHard = string.Empty;

		// Difficulty 0 uses one label, 1 to 10 a second label plus the number, and 11 to 20 a
		// third label plus the number minus ten, so 13 shows 3. Any other value leaves the label
		// empty.
		if (data.nDifficult == 0)
			strHard = BData.GetStrings("UI0191");
		else if (1 <= data.nDifficult && data.nDifficult <= 10)
			strHard = BData.GetStrings("UI0192") + " " + data.nDifficult.ToString("N0");
		else if (11 <= data.nDifficult && data.nDifficult <= 20)
			strHard = BData.GetStrings("UI0305") + " " + (data.nDifficult - 10).ToString("N0");

		txtName.text = "[" + strHard + "] " + data.strDesc.Replace("[V1]", nMax.ToString("N0"));
		txtQuestReward.text = nReward.ToString();
		imgQuestIcon.sprite = ResourceMgr.GetQuestIcon(data.eType + "_" + nMax);

		float fRate = bPlayerComplete ? 1.0f : GC.CheckQuest(this.data, nPlayerStep);

		// The gauge is drawn by moving the mask's right anchor to the rate, so a rate of 0.5 fills
		// half the width.
		rtGageMask.anchorMax = new Vector2(fRate, rtGageMask.anchorMax.y);
		txtQuestVal.text = "(" + (bPlayerComplete ? nMax.ToString("N0") : GC.GetQuestStatus(data).ToString("N0")) + "/" + nMax.ToString("N0") + ")";

		btnQuestReward.interactable = fRate >= 1.0f;
		imgMaseog.sprite = fRate >= 1.0f ? ResourceMgr.GetEtcSprite("maseog") : ResourceMgr.GetEtcSprite("maseog_b");

		// Completed rows fade to 0.3 alpha; the check mark below is a tick when complete, a cross
		// on failure, and hidden otherwise.
		cg.alpha = bPlayerComplete ? 0.3f : 1.0f;

		if (fRate >= 1.0f && bPlayerComplete)
		{
			imgCompleteChk.gameObject.SetActive(true);
			imgCompleteChk.sprite = ResourceMgr.GetEtcSprite("blushv");
		}
		else if (bQuestFail)
		{
			imgCompleteChk.gameObject.SetActive(true);
			imgCompleteChk.sprite = ResourceMgr.GetEtcSprite("blushx");
		}
		else
		{
			imgCompleteChk.gameObject.SetActive(false);
		}

		gameObject.SetActive(true);
	}

	public void CompleteQuest()
	{
		if (GC.CheckQuest(data, -1) >= 1.0f)
		{
			GC.CompleteQuest(data.eType);
			gameObject.SetActive(false);

			PopupQuest.single.RefreshQuestList();
		}
	}
}
