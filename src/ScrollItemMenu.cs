/*
 * Menu scroll entry whose interactable property turns its button on or off and tints the frame,
 * icon and label white when enabled or gray when disabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using CC;

public class ScrollItemMenu : MonoBehaviour
{
	public Text textName;
	public Image imgFrame;
	public Image imgIcon;
	public Button btn;

	private bool bInteractable;

	public bool interactable
	{
		get
		{
			return bInteractable;
		}
		set
		{
			bInteractable = value;


			// Reads back through the getter, so the button always matches the stored flag.
			this.btn.interactable = interactable;


			if (interactable)
			{
				imgFrame.color = Color.white;
				imgIcon.color = Color.white;
				textName.color = Color.white;
			}
			else
			{
				imgFrame.color = Color.gray;
				imgIcon.color = Color.gray;
				textName.color = Color.gray;
			}
		}
	}

	public void Init(string strName)
	{
		this.textName.text = strName;
	}
}
