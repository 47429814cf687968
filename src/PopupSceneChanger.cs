/*
 * Covers the screen with a colour while switching scenes. It fades the image in, loads the target
 * scene asynchronously, fades the image out again and then destroys itself; DontDestroyOnLoad
 * keeps it alive across the load.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class PopupSceneChanger : UIPage
{
    public UnityEngine.UI.Image imgScreen;
    
    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(this);
    }

    public void SetScreenChange(string strTargetScene, float fFadeOutTime, float fFadeInTime, Color colorFade)
    {
        imgScreen.color = colorFade;
        StartCoroutine(ChangeScene(strTargetScene, fFadeOutTime, fFadeInTime, colorFade));
    }

    IEnumerator ChangeScene(string strScene, float fFadeOutTime, float fFadeInTime, Color colorFade) 	// 씬 전환 코루틴
    {
        float fTimer = 0f;
        float fRate = 0f;
        colorFade.a = 0f;
        // Sorting order 10001 draws this canvas over canvases with lower orders.
        canvas.sortingOrder = 10001;

        while (fFadeOutTime > 0f)
        {
            // Unscaled time keeps the fade running when timeScale is 0, and clamping with Min lets
            // Equals end the loop exactly at the set time. Example: 0.5 s at 0.2 s frames gives
            // alpha 0.4, 0.8, then 1 and stops. A time of 0 or less skips the fade entirely.
            fTimer = Mathf.Min(fTimer + Time.unscaledDeltaTime, fFadeOutTime);
            fRate = fTimer / fFadeOutTime;
            colorFade.a = fRate;
            imgScreen.color = colorFade;

            if (fTimer.Equals(fFadeOutTime))
            {
                break;
            }
            yield return null;
        }

        yield return SceneManager.LoadSceneAsync(strScene);

        fTimer = 0f;
        colorFade.a = 1f;
        while (fFadeInTime > 0f)
        {
            fTimer = Mathf.Min(fTimer + Time.unscaledDeltaTime, fFadeInTime);
            fRate = fTimer / fFadeInTime;
            colorFade.a = 1f - fRate;
            imgScreen.color = colorFade;

            if (fTimer.Equals(fFadeInTime))
            {
                break;
            }
            yield return null;
        }

        Destroy(gameObject);
        yield break;
    }
}
