/*
 * A room list slot. ItemActive shows the slot with its icon, frame and optional background hidden,
 * and InitItem stores the area data, shows the room image from BData and shows the tinted
 * background.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollItemPlayerRoom : MonoBehaviour
{
	public Image					imgRoomIcon;
	public Image					imgFrame;
	public Image					imgBG;

	public CC.PlayerAreaData		data;

	public void ItemActive()
	{
		if(imgBG != null)
		{
			imgBG.color = new Color(1, 0.92f, 0.77f);
			imgBG.gameObject.SetActive(false);
		}

		gameObject.SetActive(true);
		imgRoomIcon.gameObject.SetActive(false);
		imgFrame.gameObject.SetActive(false);
	}

	public void InitItem(CC.PlayerAreaData _data)
	{
		data = _data;

		imgRoomIcon.gameObject.SetActive(true);
		imgFrame.gameObject.SetActive(true);

		imgRoomIcon.sprite = BData.GetRoom(data.eRoomID).imgRoom;
		if (imgBG != null)
		{
			imgBG.color = new Color(1, 0.92f, 0.77f);
			imgBG.gameObject.SetActive(true);
		}
		gameObject.SetActive(true);
	}
}
