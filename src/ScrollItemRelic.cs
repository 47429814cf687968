/*
 * A relic slot. ItemActive shows the slot with its icon, frame and black background hidden, and
 * InitItem stores the relic data and shows its sprite with the background.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollItemRelic : MonoBehaviour
{
	public Image				imgRelicIcon;
	public Image				imgFrame;
	public Image				imgBG;
	public CC.RelicData			data;

	public void ItemActive()
	{
		if (imgBG != null)
		{
			imgBG.color = Color.black;
			imgBG.gameObject.SetActive(false);
		}

		gameObject.SetActive(true);
		imgRelicIcon.gameObject.SetActive(false);
		imgFrame.gameObject.SetActive(false);
	}

	public void InitItem(CC.RelicData _data)
	{
		data = _data;

		imgRelicIcon.gameObject.SetActive(true);
		imgFrame.gameObject.SetActive(true);

		imgRelicIcon.sprite = _data.sprite;
		if (imgBG != null)
		{
			imgBG.color = Color.black;
			imgBG.gameObject.SetActive(true);
		}
		gameObject.SetActive(true);
	}
}
