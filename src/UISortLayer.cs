using UnityEngine;

/// <summary>
/// Puts the renderers under this object, particles among them, on one sorting order so that they
/// draw between the UI canvases around them.
/// </summary>
public class UISortLayer : MonoBehaviour
{
	public int sortingOrder;

	public void CalcSortingOrder(int nOrder)
	{
		sortingOrder = nOrder;

		Renderer[] arrRenderer = GetComponentsInChildren<Renderer>(true);
		for (int i = 0; i < arrRenderer.Length; i++)
			arrRenderer[i].sortingOrder = nOrder;
	}
}
