using UnityEngine;

/// <summary>
/// An arrow that pageTitle squashes and stretches; 1 is the arrow's own size on each axis.
/// </summary>
public class MoveArrow : MonoBehaviour
{
	public void resizeHeight(float fScale)
	{
		transform.localScale = new Vector3(transform.localScale.x, fScale, 1f);
	}

	public void resizeWidth(float fScale)
	{
		transform.localScale = new Vector3(fScale, transform.localScale.y, 1f);
	}
}
