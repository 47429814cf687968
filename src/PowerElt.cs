/*
 * Drives one power button: it shows the power's sprite, frame tint and mana cost, greys out when
 * GC.fMana is below the cost, and forwards clicks to the defence page. SetPower prepares a usable
 * button and records the scale that ShowHighlight pulses around, while InitView prepares a
 * display-only copy. Two coroutine slots, crAuto for the spinning auto marker and cr for the
 * highlight, are each stopped before a restart and when the object is disabled.
 */
using CC;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PowerElt : MonoBehaviour
{
    public PowerKey eID;
    
    public Image imgPower;
    public Text textMana;
    public RectTransform rtAuto;
    public GameObject goMana;
    public Image imgFrame;
    public Button bt;
    public Image imgLock;
    Coroutine crAuto;

    private Coroutine cr;
    private Vector3 initScale;
    /// <summary>
    /// Cost cached by SetPower from GC.GetPowerCost; it stays 1 until then.
    /// </summary>
    private int nPowerCost = 1;
    /// <summary>
    /// Speed factor for ShowHighlight: a value of 20 makes the pulse last 1/20 s of unscaled time.
    /// </summary>
    private float showAniTime = 20f;
    public bool isUsable
    {
        get { return GC.fMana >= nPowerCost; }
    }

    /// <summary>
    /// Frame tint chosen by the power's sUserID: nine ids have fixed colours, and any other id gets
    /// white.
    /// </summary>
    public Color coFrame
    {
        get
        {
            PowerData data = BData.GetPower(eID);
            if (data.sUserID == 1001)
                return new Color(255f / 255f, 48f / 255f, 178f / 255f);
            else if (data.sUserID == 1002)
                return new Color(255f / 255f, 21f / 255f, 23f / 255f);
            else if (data.sUserID == 1003)
                return new Color(118f / 255f, 110f / 255f, 255f / 255f);
            else if (data.sUserID == 1004)
                return new Color(255f / 255f, 144f / 255f, 144f / 255f);
            else if (data.sUserID == 1005)
                return new Color(255f / 255f, 162f / 255f, 55f / 255f);
            else if (data.sUserID == 1006)
                return new Color(127f / 255f, 201f / 255f, 41f / 255f);
            else if (data.sUserID == 1007)
                return new Color(109f / 255f, 227f / 255f, 1f);
            else if (data.sUserID == 1008)
                return new Color(1f, 227f / 255f, 76f / 255f);
            else if (data.sUserID == 1009)
                return new Color(176f / 255f, 66f / 255f, 196f / 255f);

            return Color.white;
        }
    }

    public void SetPower(PowerKey _eID, bool bRefreshCost = true)
    {        
        eID = _eID;
        PowerData data  = BData.GetPower(eID);
        imgPower.sprite = data.sprite;
        imgFrame.color  = coFrame;
        nPowerCost      = GC.GetPowerCost(eID);
        if (textMana != null)
            textMana.text   = nPowerCost.ToString();
        if (rtAuto != null)
            rtAuto.gameObject.SetActive(false);
        if (bt != null)
            bt.enabled      = true;
        if (goMana != null)
            goMana.SetActive(true);
        if (imgLock != null)
            imgLock.gameObject.SetActive(false);
        // ShowHighlight scales relative to this value and restores it when done.
        initScale       = this.transform.localScale;

        if (bRefreshCost)
		    RefreshManaCost();
    }


    /// <summary>
    /// Shows a power without making it usable: the mana badge and auto marker are hidden, the lock
    /// icon follows bLock, and the button is enabled only when bClick is set. Unlike SetPower, it
    /// does not cache the cost.
    /// </summary>
    public void InitView(PowerKey _eID, bool bLock = false, bool bClick = false)
    {
        eID             = _eID;
        PowerData data  = BData.GetPower(eID);
        imgPower.sprite = data.sprite;
        if (textMana != null)
            textMana.text = GC.GetPowerCost(eID).ToString();
        if (goMana != null)
            goMana.SetActive(false);
        if (imgLock != null)
            imgLock.gameObject.SetActive(bLock);

        imgFrame.color  = coFrame;
        if (bt != null)
            bt.enabled = bClick;

        rtAuto.gameObject.SetActive(false);
        gameObject.SetActive(true);
    }

    

    public void OnClick()
    {
        pageDefence.obj.OnActivePower(eID);

        // With the page's auto-attack flag on, the page also refreshes its auto state for this
        // power.
        if (pageDefence.obj.bMWAutoAtk)
            pageDefence.obj.RefreshPowerAuto(eID);
    }

    public void SetAuto(bool bAct)
    {
        if(crAuto != null)
            StopCoroutine(crAuto);

        // The marker shows and spins only when both the page's auto flag and bAct are true.
        rtAuto.gameObject.SetActive(pageDefence.obj.bMWAutoAtk && bAct);

        if (pageDefence.obj.bMWAutoAtk  && bAct)
            crAuto = StartCoroutine(AutoAniAtk());
    }

    void OnDisable()
    {
        if (crAuto != null)
            StopCoroutine(crAuto);

        if(cr != null)
            StopCoroutine(cr);
    }

    IEnumerator AutoAniAtk()
    {
        float fTime = 0f;
        while (true)
        {
            // fTime grows by half the unscaled frame time, so one full turn takes 2 s before
            // wrapping to zero; the loop runs until SetAuto or OnDisable stops it.
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 0.5f, 1f);

            rtAuto.localRotation = Quaternion.Euler(0f, 0f, -360f * fTime);
            if (fTime == 1f)
                fTime = 0f;

            yield return null;
        }
    }

    public void SetHighlight(bool bEnable)
    {
        if(cr != null)
            StopCoroutine(cr);
        imgPower.rectTransform.anchoredPosition = Vector2.zero;
        if (bEnable)
        {
            cr = StartCoroutine(ShowHighlight());
        }
        else
        {
            transform.localScale = Vector3.one;
        }
    }

    public void RefreshManaCost()
    {
        textMana.color = isUsable ? Color.white : Color.red;
        imgPower.color = isUsable ? Color.white : Color.gray;
    }

    IEnumerator ShowHighlight()
    {
        float fTime = 0f;
        float fRate = 0f;
        while (fTime < 1f)
        {
            fTime += Time.unscaledDeltaTime * showAniTime;
            fTime = Mathf.Min(1f, fTime);

            // When fTime reaches 1, the last frame shows 1.1 times initScale before the scale is
            // set back.
            fRate = Easing.Back.InOut(fTime);
            transform.localScale = initScale * (1f + fRate * 0.1f);
            yield return null;
        }

        transform.localScale = initScale;
    }
}
