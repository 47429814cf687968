using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A screen cover for changes inside a scene: after fDelay it closes over fFadeOut, showing
/// strMsg, and opens again over fFadeIn. The scene's one Shutter is single.
/// </summary>
public class Shutter : MonoBehaviour
{
	public static Shutter single = null;

	public Image imgShutter;
	public Text textMsg;

	void Awake()
	{
		single = this;
		imgShutter.gameObject.SetActive(false);
	}

	/// <summary>
	/// A new call stops the fade still running and starts over.
	/// </summary>
	public void Fade(string strMsg, float fDelay, float fFadeIn, float fFadeOut)
	{
		StopAllCoroutines();
		StartCoroutine(FadeRoutine(strMsg, fDelay, fFadeIn, fFadeOut));
	}

	IEnumerator FadeRoutine(string strMsg, float fDelay, float fFadeIn, float fFadeOut)
	{
		if (fDelay > 0)
			yield return new WaitForSeconds(fDelay);

		textMsg.text = strMsg;
		imgShutter.gameObject.SetActive(true);
		imgShutter.canvasRenderer.SetAlpha(0f);
		imgShutter.CrossFadeAlpha(1f, fFadeOut, false);
		if (fFadeOut > 0)
			yield return new WaitForSeconds(fFadeOut);

		imgShutter.CrossFadeAlpha(0f, fFadeIn, false);
		if (fFadeIn > 0)
			yield return new WaitForSeconds(fFadeIn);
		imgShutter.gameObject.SetActive(false);
	}
}
