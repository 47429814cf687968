/*
 * Turns a click or tap on the background collider into pageDefence.obj.OnClickBackground, but only
 * when bDrag is false, no UI element lies under the mouse or first touch, and the pointer ended
 * within 10 pixels of its press position on each axis.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BattleBackground : MonoBehaviour
{
	public BoxCollider2D boxCollider;

	public bool bDrag;

	private Vector3 vTouchStartPos = Vector2.zero;

	public void OnMouseDown()
	{
		bDrag = false;
		vTouchStartPos = Input.mousePosition;
	}

	public void OnMouseUpAsButton()
	{
		if (bDrag)
			return;

		if (EventSystem.current.IsPointerOverGameObject(0))
			return;

		if (EventSystem.current.IsPointerOverGameObject(-1))
			return;

		if (Input.touchCount > 0)
		{
			if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
				return;
		}

		// Example: a press at x 100 that is released at x 111 is treated as movement and ignored.
		if (vTouchStartPos.x + 10 < Input.mousePosition.x || vTouchStartPos.x - 10 > Input.mousePosition.x)
			return;
		if (vTouchStartPos.y + 10 < Input.mousePosition.y || vTouchStartPos.y - 10 > Input.mousePosition.y)
			return;

		pageDefence.obj.OnClickBackground();
	}
}
