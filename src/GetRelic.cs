/*
 * Shows a popup when a relic or book is acquired: the icon and a name-plus-description text fade
 * in, hold for two seconds, the text fades out, then the background hides and the icon fades on an
 * exponential ease before the whole object deactivates. Awake caches the icon's and background's
 * start positions so each run resets to them. A new request stops any running animation coroutine
 * first, so overlapping calls restart the popup rather than queue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CC;
public class GetRelic : MonoBehaviour {

    public static GetRelic single = null;

    public Text txtDesc;
    public Image imgBG;
    public Image imgIcon;


    RectTransform rtBg;
    RectTransform rt;

    float fStartX;
    float fLastX;
    float fStartY;
    float fLastY;

    Vector2 vDefIconPos;

    Coroutine cr;

    void Awake()
    {
        // Fully transparent black, so the icon is invisible until the first fade sets it to white.
        imgIcon.color = new Color(0, 0, 0, 0);
        rtBg = imgBG.transform as RectTransform;
        txtDesc.gameObject.SetActive(false);
        // Cached once so every run puts the icon back at this spot.
        vDefIconPos = imgIcon.rectTransform.anchoredPosition;
        fStartX = rtBg.anchoredPosition.x;
        fLastX = 0;
        fStartY = fLastY = rtBg.anchoredPosition.y;
    }
    public void ShowRelicAcquired(RelicKey _eKey)
    {
        ShowAnimation(
            BData.GetRelic(_eKey).sprite,
            BData.GetRelic(_eKey).strName,
            GC.GetRelicDesc(_eKey));
    }


    public void ShowBookAcquired(BookKey eKey)
    {
        ShowAnimation(
            BData.GetBook(eKey).icon,
            GC.GetBookName(eKey, true),
            GC.GetBookDesc(eKey) + "\n<color='red'>" + BData.GetStrings("ui_book_warning_read") + "</color>");
    }

    private void ShowAnimation(Sprite sprite, string strName, string strDesc)
    {
        // Activated first because Unity cannot start a coroutine on an inactive object; the stored
        // handle then lets a new call stop the previous run.
        this.gameObject.SetActive(true);
        if (cr != null)
            StopCoroutine(cr);
        imgIcon.sprite = sprite;
        rtBg.gameObject.SetActive(true);
        txtDesc.gameObject.SetActive(true);
        txtDesc.text = string.Format("<{0}>\n{1}", strName, strDesc);
        // Sized after the text is set: its preferred height plus 20, so longer descriptions grow
        // the background.
        rtBg.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, txtDesc.preferredHeight + 20);

        imgIcon.rectTransform.anchoredPosition = vDefIconPos;
        imgIcon.rectTransform.localScale = new Vector2(1f, 1f);
        imgIcon.color = new Color(0, 0, 0, 0);
        cr = StartCoroutine(ShowAcquireAnimation());
    }

    void OnDisable()
    {
        if (cr != null)
            StopCoroutine(cr);
    }

    IEnumerator ShowAcquireAnimation()
    {
        float fTime = 0;
        float fRate = 0;
        float fMoveX = fLastX - fStartX;
        float fMoveY = fLastY - fStartY;
        
        fTime = 0;
        Color color = txtDesc.color;
        Color whiteColor = Color.white;
        color.a = 0;
        whiteColor.a = 0;
        txtDesc.gameObject.SetActive(true);
        txtDesc.color = color;

        while (true)
        {
            // Three times the unscaled frame time reaches 1 in about a third of a second, even
            // with time scale 0; Mathf.Min clamps to exactly 1 so the equality test ends the loop.
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 3f, 1);
            color.a = fTime;
            whiteColor.a = fTime;
            imgIcon.color = whiteColor;
            txtDesc.color = color;
            if (fTime == 1)
                break;
            yield return null;
        }
        yield return new WaitForSeconds(2f);

        fTime = 0;
        while (true)
        {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 3f, 1);
            color.a = 1 - fTime;
            whiteColor.a = 1 - fTime;
            txtDesc.color = color;
            if (fTime == 1)
                break;
            yield return null;
        }

        fMoveX = fStartX - fLastX;
        fMoveY = fStartY - fLastY;
        fTime = 0;
        rtBg.gameObject.SetActive(false);
        while (true)
        {
            // At 1.5 per second this phase lasts about two thirds of a second; x eases from fLastX
            // back to fStartX while y stays put, since Awake makes fLastY equal fStartY.
            fTime = Mathf.Clamp(fTime + Time.unscaledDeltaTime * 1.5f, 0, 1);
            fRate = Easing.Exponential.Out(fTime);
            color.a = 1 - fRate;
            whiteColor.a = 1 - fRate;
            imgIcon.color = whiteColor;
            rtBg.anchoredPosition = new Vector2(fLastX + (fMoveX * fRate), fStartY + (fMoveY * fRate));
            if (fRate == 1)
                break;
            yield return null;
        }
        gameObject.SetActive(false);
    }
}
