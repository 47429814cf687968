/*
 * Each frame sets the CanvasScaler's width-height match to 1.5 minus twice height over width, so a
 * 1920 x 1080 screen gives 0.375.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoCanvasScaler : MonoBehaviour
{
	private CanvasScaler canvasScaler;
	public bool isCanvasScaling = true;
	void Start() {
		this.canvasScaler = this.GetComponent<CanvasScaler>();
	}
    void Update()
    {
		if (this.isCanvasScaling && this.canvasScaler != null) {
			float w = (float)Screen.width;
			float h = (float)Screen.height;
			float fMatchWidthOrHeight = (h / w) * -2 + 1.5f;
			this.canvasScaler.matchWidthOrHeight = fMatchWidthOrHeight;
		}
    }
}
