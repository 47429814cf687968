using UnityEngine;

/// <summary>
/// Shows or hides the GameObject of a transform, and places it at an offset from a position.
/// </summary>
public static class TransformExtension
{
    public static void Show(this Transform tr) { tr.gameObject.SetActive(true); }
    public static void Hide(this Transform tr) { tr.gameObject.SetActive(false); }
    public static void Translate(this Transform tr, Vector3 vOffset, Vector3 vOrigin) { tr.position = vOrigin + vOffset; }
}
