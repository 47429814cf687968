/*
 * Plays the defence page's card effects as coroutines and holds a few click handlers that open
 * popups, toggle the dungeon view and fill the bunch detail panel. Each animation advances a 0..1
 * time value by unscaled delta time every frame, so it keeps moving while the time scale is zero,
 * and shapes that value with an easing curve or a sine. Most of the animations show the shared
 * goShowCardBG backdrop at the start and hide it at the end, and they hide the cards they revealed
 * once they finish. UpgradeAnimation and the dungeon view toggle also keep page state between
 * calls: the battle zoom flag, the list of shown upgrade objects and the mode to return to.
 */
using CC;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class pageDefence : UIMgr
{
    /// <summary>
    /// Starts the card on the top-bar dungeon button and sends it toward a random offset, while it
    /// grows to 0.8 scale by the eased rate and its alpha fades linearly over about 1/0.7 ≈ 1.43
    /// seconds; the card is deactivated at the end.
    /// </summary>
    IEnumerator DisappearCardAnimaion(RectTransform rt)
    {
        RectTransform rtStart = btnTopBarDungeon.transform as RectTransform;
        Vector2 vStart = rtStart.anchoredPosition;

        rt.anchoredPosition = vStart;
        // The offset is at least 100 left and 250 down from the button, and the random terms push
        // it further down and to the left.
        Vector2 vMovePos = new Vector2(-100 - GC.GetRandom(0, 200), -250 - GC.GetRandom(0, 150));

        CanvasGroup cg = rt.GetComponent<CanvasGroup>();

        // A CanvasGroup is added only when missing, and only then are raycasts and interaction
        // turned off; an existing group keeps its own flags.
        if (cg == null)
        {
            cg = rt.gameObject.AddComponent<CanvasGroup>();
            cg.blocksRaycasts = false;
            cg.interactable = false;
        }
        // A centred pivot makes the scale change act around the card's middle rather than a
        // corner.
        rt.pivot = Vector2.one * 0.5f;
        cg.alpha = 1f;

        float fTime = 0f;
        float fRate = 0f;

        PlaySoundOneShot("disappear", 0.15f);

        while (true)
        {
            fTime += Time.unscaledDeltaTime * 0.7f;
            fRate = Easing.Exponential.Out(fTime);

            cg.alpha = 1f - fTime;
            rt.localScale = Vector3.one * 0.8f * fRate;
            rt.anchoredPosition = vStart + (vMovePos * fRate);

            // The frame that reaches fTime 1 has already applied its alpha, scale and position,
            // and only then is the card hidden.
            if (fTime >= 1f)
            {
                rt.gameObject.SetActive(false);
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Pops every given card from zero scale to full size in half a second, holds for a second,
    /// then fades the cards that have a CanvasGroup over one second and hides them. Meanwhile the
    /// battle zoom object is shown only by day, and at the end it is set back to its earlier state.
    /// </summary>
    IEnumerator UpgradeAnimation(List<RectTransform> listRT)
    {
        if(goBattleZoom != null)
        {
            // Records whether the zoom was active during the day, so that state can be restored
            // after the animation.
            bZoomInOutActive = goBattleZoom.activeSelf && bEnterDay;
        }
        // A run already in progress is cut short: the objects it displayed are hidden before its
        // coroutine is stopped, so no half-faded card is left on screen.
        if(crUpgradeAnimation != null)
        {
            for(int i = 0; i < listAreadyDisplayUpgradeAnimation.Count; i++)
            {
                listAreadyDisplayUpgradeAnimation[i].SetActive(false);
            }
            StopCoroutine(crUpgradeAnimation);
        }
        SetTopDesc(false, string.Empty);
        goBattleZoom.SetActive(bEnterDay);

        PlaySoundOneShot("se_110_lvup", 0.15f);

        List<CanvasGroup> listCG = new List<CanvasGroup>();

        for (int i = 0; i < listRT.Count; i++)
        {
            CanvasGroup cg = listRT[i].GetComponent<CanvasGroup>();
            // Only cards with a CanvasGroup are kept for the fade and listed as displayed; a card
            // without one still pops in but is never faded or hidden here.
            if (cg != null)
            {
                cg.gameObject.SetActive(true);
                cg.blocksRaycasts = false;
                cg.interactable = false;
                cg.alpha = 1f;
                listCG.Add(cg);
                listAreadyDisplayUpgradeAnimation.Add(cg.gameObject);
            }
            // Zero scale is the start of the pop, and each card's particle plays at its current
            // anchored position.
            listRT[i].localScale = Vector3.zero;
            ShowUpgradeParticle(listRT[i].anchoredPosition);
        }
        float fTime = fTime = 0f;
        float fRate = 0f;

        while (true)
        {
            // With the factor 2, fTime reaches 1 after about 0.5 seconds.
            fTime += Time.unscaledDeltaTime * 2f;
            fRate = Easing.Exponential.Out(fTime);

            for (int i = 0; i < listRT.Count; i++)
            {
                listRT[i].localScale = Vector3.one * fRate;
            }

            if (fTime >= 1f)
            {
                break;
            }
            yield return null;
        }
        // WaitForSeconds counts scaled game time, unlike the loops around it.
        yield return new WaitForSeconds(1f);

        fTime = 0f;
        for (int i = 0; i < listCG.Count; i++)
        {
            listCG[i].alpha = 1f;
        }
        while (true)
        {
            fTime += Time.unscaledDeltaTime;
            for (int i = 0; i < listCG.Count; i++)
            {
                listCG[i].alpha = 1f - fTime;

                if (fTime >= 1f)
                {
                    listCG[i].gameObject.SetActive(false);
                }
            }
            if (fTime >= 1f)
            {
                break;
            }
            yield return null;
        }
        if(goBattleZoom != null)
        {
            // The zoom comes back only if it was active before and it is still day.
            goBattleZoom.SetActive(bZoomInOutActive && bEnterDay);
        }
    }


    /// <summary>
    /// After an optional delay, turns the card one full turn around Y in about 0.5 seconds. Once
    /// the eased rate passes the halfway point, a player monster card is rebuilt from objAfter, so
    /// its new face appears while the card is edge-on.
    /// </summary>
    IEnumerator SpinCardAnimation(ScrollItemCard item, ItemType eType, object objAfter, float fStartWait = 0f)
    {
        yield return new WaitForSeconds(fStartWait);

        float fTime = 0f;
        float fRate = 0f;
        float fMaxRoY = 360f;

        bool bChange = false;

        while (true)
        {
            // The clamp lets fTime land exactly on 1, which is what the fRate == 1 exit test
            // needs.
            fTime = Mathf.Min(fTime + (Time.unscaledDeltaTime * 2f), 1f);
            fRate = Easing.Quartic.Out(fTime);

            item.rtTransform.localRotation = Quaternion.Euler(0f, fMaxRoY * fRate, 0f);

            // bChange makes the card rebuild happen once, even though fRate stays above 0.5 for
            // many frames.
            if (fRate > 0.5f && bChange == false)
            {
                if (eType == ItemType.ePlayerMonster)
                {
                    // For this type, objAfter must be a PlayerMonsterData; any other object makes
                    // the cast throw InvalidCastException.
                    PlayerMonsterData pmd = (PlayerMonsterData)objAfter;
                    item.InitUnitCard(CardCmd.eUnitDetail, pmd);

                    if (item.isActiveAndEnabled)
                    {
                        item.isClick = true;
                    }
                }
                bChange = true;
            }

            if (fRate == 1f)
            {
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Lines up the source cards, slides them into the centre over one second, hides them and shows
    /// the result card, spins it two full turns, holds half a second, then fades it out in half a
    /// second and hides it with the backdrop.
    /// </summary>
    IEnumerator CombineAnimation(List<RectTransform> listRectTransform, RectTransform rtAfterCard, bool OnBG = false)
    {
        // The backdrop is shown only when OnBG is true, but it is always hidden at the end.
        goShowCardBG.SetActive(OnBG);
        rtAfterCard.gameObject.SetActive(false);

        List<float> fX = new List<float>();
        List<float> fY = new List<float>();

        for (int i = 0; i < listRectTransform.Count; i++)
        {
            CanvasGroup cg = listRectTransform[i].GetComponent<CanvasGroup>();
            if (cg != null)
            {
                cg.blocksRaycasts = false;
                cg.interactable = false;
                cg.alpha = 1f;
            }
            if (listRectTransform.Count > 1)
            {
                // When there are several cards they are spaced 300 apart and centred on x = 0; for
                // three cards, i = 0, 1, 2 gives x = -300, 0, 300. A single card keeps its own
                // position.
                listRectTransform[i].anchoredPosition = new Vector2(-150f * (listRectTransform.Count - 1) + (300f * (i)), 0f);
            }
            listRectTransform[i].localScale = Vector3.one;
            fX.Add(listRectTransform[i].anchoredPosition.x);
            fY.Add(listRectTransform[i].anchoredPosition.y);

            listRectTransform[i].gameObject.SetActive(true);
        }

        float fTime = 0f;
        float fRate = 0f;

        while (true)
        {
            fTime += Time.unscaledDeltaTime * 1f;
            fRate = Easing.Exponential.In(fTime);

            for (int i = 0; i < listRectTransform.Count; i++)
            {
                // Only x is scaled toward zero and y keeps its recorded value, so the cards meet
                // on a vertical line through the centre.
                listRectTransform[i].anchoredPosition = new Vector2((1f - fRate) * fX[i], fY[i]);
            }

            if (fTime >= 1f)
            {
                break;
            }
            yield return null;
        }

        for (int i = 0; i < listRectTransform.Count; i++)
        {
            listRectTransform[i].gameObject.SetActive(false);
        }
        rtAfterCard.gameObject.SetActive(true);
        // The list must hold at least one card, because the particle is placed at the first card's
        // final position, the meeting point.
        ShowUpgradeParticle(listRectTransform[0].anchoredPosition);
        float fMaxRoY = 720f;

        fTime = 0f;

        // The result card needs a CanvasGroup; without one this reference is null and the alpha
        // writes throw.
        CanvasGroup cgAfter = rtAfterCard.GetComponent<CanvasGroup>();
        cgAfter.alpha = 1f;
        ParticleMgr.Play("UICardSelect", rtAfterCard.transform.position);
        PlaySoundOneShot("PowerUp04_culture", 0.15f);

        while (true)
        {
            // A speed factor of 1 gives a one-second spin of 720 degrees, eased so that it slows
            // toward the end.
            fTime = Mathf.Min(fTime + (Time.unscaledDeltaTime), 1f);
            fRate = Easing.Quartic.Out(fTime);

            rtAfterCard.localRotation = Quaternion.Euler(0f, fMaxRoY * fRate, 0f);

            if (fRate == 1f)
            {

                break;
            }
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);

        fTime = 0f;
        
        while (true)
        {
            fTime += Time.unscaledDeltaTime * 2f;
            cgAfter.alpha = 1f - fTime;
            if (fTime >= 1f)
            {
                rtAfterCard.gameObject.SetActive(false);
                goShowCardBG.SetActive(false);
                break;
            }
            yield return null;
        }
    }
    /// <summary>
    /// Wraps the scale pulse in StartCoroutine and returns the Coroutine, so a caller can yield on
    /// it or stop it.
    /// </summary>
    public Coroutine ToBigAnimation(RectTransform rt, float fMinScale, float fMaxScale, float fSpeed)
    {
        return StartCoroutine(ToBigAnimationThread(rt, fMinScale, fMaxScale, fSpeed));
    }
    /// <summary>
    /// Grows rt from fMinScale to fMaxScale and then shrinks it back, each leg taking 1/fSpeed
    /// seconds; with min 1, max 1.2 and speed 4, each leg lasts 0.25 seconds. fSpeed must be
    /// positive: at zero, fTime never advances and the first loop never ends.
    /// </summary>
    IEnumerator ToBigAnimationThread(RectTransform rt, float fMinScale, float fMaxScale, float fSpeed)
    {
        float fDefSize = fMinScale;
        float fDifSize = fMaxScale - fDefSize;

        float fTime = 0f;
        float fRate = 0f;

        rt.localScale = new Vector2(fDefSize, fDefSize);

        while (true)
        {
            fTime = Mathf.Min(fTime + (Time.unscaledDeltaTime * fSpeed), 1f);
            fRate = Easing.Cubic.Out(fTime);

            float fTempSize = fDefSize + (fDifSize * fRate);

            // The loop exits before applying the last size, and the exact end size is set after
            // the loop.
            if (fTime == 1f)
            {
                break;
            }

            rt.localScale = new Vector2(fTempSize, fTempSize);

            yield return null;
        }
        rt.localScale = new Vector2(fMaxScale, fMaxScale);

        fTime = 0f;
        fRate = 0f;

        while (true)
        {
            fTime = Mathf.Min(fTime + (Time.unscaledDeltaTime * fSpeed), 1f);
            fRate = Easing.Cubic.Out(fTime);

            // The same curve runs in reverse through 1 - fRate, so the shrink starts fast and
            // eases into the minimum.
            float fTempSize = fDefSize + (fDifSize * (1f - fRate));

            if (fTime == 1f)
            {
                break;
            }
            rt.localScale = new Vector2(fTempSize, fTempSize);


            yield return null;
        }

        rt.localScale = new Vector2(fDefSize, fDefSize);

        yield break;
    }
    /// <summary>
    /// Bumps the equipment icon, shrinks it into the monster card's top-left corner with a particle
    /// on the way, then fades in the equipped image over one second, holds one second and hides the
    /// monster card and the backdrop.
    /// </summary>
    IEnumerator SetEquipmentAnimation(RectTransform rtEquipment, RectTransform rtMonster, Image imgEquipment)
    {
        goShowCardBG.SetActive(true);
        // The target image starts fully transparent and later fades in as white.
        imgEquipment.color = new Color(0f, 0f, 0f, 0f);

        rtEquipment.localScale = Vector2.one;

        Vector2 vSize = new Vector2(0.2f, 0.2f);

        float fTime = 0f;

        while (true)
        {
            fTime = Mathf.Min(fTime + (Time.unscaledDeltaTime * 2f), 1f);
            // The scale is 1 + 0.2·sin(πt), so it peaks at 1.2 halfway through the 0.5-second bump
            // and ends at exactly 1.
            rtEquipment.localScale = Vector2.one + (vSize * Mathf.Sin(fTime * Mathf.PI));
            if (fTime >= 1f)
            {
                break;
            }
            yield return null;
        }
        bool bChange = false;
        fTime = 0f;
        float fRate = 0f;
        // With a top-left pivot placed at (-width/2, +height/2) of the monster rect, the shrink
        // closes on that corner; a 200×300 card gives (-100, 150).
        rtEquipment.pivot = new Vector2(0f, 1f);
        rtEquipment.anchoredPosition = new Vector2(-rtMonster.sizeDelta.x * 0.5f, rtMonster.sizeDelta.y * 0.5f);

        while (true)
        {
            fTime = Mathf.Min(fTime + (Time.unscaledDeltaTime * 1.5f), 1f);
            fRate = Easing.Quartic.In(fTime);

            rtEquipment.localScale = Vector2.one * (1f - fRate);

            // The particle fires once, when the eased shrink passes half, over about 0.67 seconds
            // at speed 1.5.
            if (fRate >= 0.5f && bChange == false)
            {
                ParticleMgr.Play("UICardSelect", rtEquipment.transform.position);
                bChange = true;
            }
            
            if (fTime >= 1f)
            {
                break;
            }
            yield return null;
        }
        rtEquipment.gameObject.SetActive(false);
        fTime = 0f;

        Color co = Color.white;
        co.a = 0f;
        bChange = false;

        PlaySoundOneShot("set_eq", 0.15f);

        while (true)
        {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1f);
            co.a = fTime;
            imgEquipment.color = co;

            if (fTime >= 0.5f && bChange == false)
            {
                bChange = true;
            }

            if (fTime >= 1f)
            {
                break;
            }
            yield return null;
        }
        // The colour is set to fully opaque after the loop, so the image ends at a known alpha.
        co.a = 1f;
        imgEquipment.color = co;

        yield return new WaitForSeconds(1f);

        rtMonster.gameObject.SetActive(false);
        goShowCardBG.SetActive(false);
        
        yield break;
    }
    /// <summary>
    /// Scatters the goods icons, then pulls them one after another into the centre, bumps the
    /// before card, swaps it for the after card with a particle, and after 1.5 seconds hides
    /// everything. listGoods must not be empty, because its last item is read directly.
    /// </summary>
    IEnumerator LevelUpFromStore(RectTransform rtBefore, RectTransform rtAfter, List<RectTransform> listGoods)
    {
        goShowCardBG.SetActive(true);

        rtAfter.gameObject.SetActive(false);

        rtBefore.gameObject.SetActive(true);

        List<Vector2> listGoodsPos = new List<Vector2>();

        for (int i = 0; i < listGoods.Count; i++)
        {
            // Random.Range with int arguments excludes the maximum, so each coordinate is a
            // multiple of 10 from -200 to 190.
            listGoods[i].anchoredPosition = new Vector2(UnityEngine.Random.Range(-20, 20) * 10, UnityEngine.Random.Range(-20, 20) * 10);
            listGoodsPos.Add(listGoods[i].anchoredPosition);
        }

        float fTime = 0f;
        float fRate = 0f;

        float fSpd = 0f;

        for (int i = 0; i < listGoods.Count; i++)
        {
            fTime = 0f;
            // Each later item moves faster: the first takes 1/1.6 ≈ 0.63 s, the second 1/2.4 ≈
            // 0.42 s and the third 1/3.2 ≈ 0.31 s.
            fSpd = 1.6f + (i * 0.8f);

            while (true)
            {
                fTime = Mathf.Min(fTime + (Time.unscaledDeltaTime * fSpd), 1f);
                fRate = Easing.Quartic.In(fTime);

                // Scaling the start position by 1 - fRate moves each icon in a straight line to
                // (0, 0).
                listGoods[i].anchoredPosition = listGoodsPos[i] * (1f - fRate);

                if (fTime == 1f)
                {
                    break;
                }
                yield return null;
            }
            // Every icon except the last is hidden when it arrives; the last one stays so it can
            // shrink into the card during the bump.
            if(i != listGoods.Count - 1)
            {
                listGoods[i].gameObject.SetActive(false);
            }
        }

        fTime = 0f;

        while (true)
        {
            fTime = Mathf.Min(fTime + (Time.unscaledDeltaTime * 2.5f), 1f);
            // A 0.4-second sine bump lifts the before card to 1.1 scale at its peak and back to 1.
            fRate = Mathf.Sin(fTime * Mathf.PI);

            rtBefore.localScale = Vector2.one + new Vector2(0.1f, 0.1f) * fRate;

            // During the first half, the last icon's scale is 1 - sin(πt), which reaches 0 at the
            // peak; once it is at 0 it is left alone.
            if (fTime <= 0.5f)
            {
                if (listGoods[listGoods.Count - 1].transform.localScale.x > 0f)
                {
                    listGoods[listGoods.Count - 1].transform.localScale = new Vector3(1f - fRate, 1f - fRate);
                }
            }
            if (fTime == 1f)
            {
                break;
            }
            yield return null;
        }

        rtBefore.gameObject.SetActive(false);
        rtAfter.gameObject.SetActive(true);

        ParticleMgr.Play("UICardSelect", rtAfter.transform.position);

        yield return new WaitForSeconds(1.5f);

        rtAfter.gameObject.SetActive(false);
        listGoods[listGoods.Count - 1].gameObject.SetActive(false);

        goShowCardBG.SetActive(false);
    }
    /// <summary>
    /// Swaps equipment between two cards. It shakes both card images, fades them out while the
    /// equipment pieces grow in, slides the pieces toward each other, switches to the after views
    /// and pulses the pieces. Then it shrinks each piece into the other card with particles, fades
    /// in the receiving image and, after a one-second hold, hides everything. Either equipment rect
    /// may be null, meaning that side has nothing to give.
    /// </summary>
    IEnumerator ChangeEquipment(RectTransform rt1, Image img1, RectTransform rtEquip1, RectTransform rtAfter1, Image imgAfter1,
        RectTransform rt2, Image img2, RectTransform rtEquip2, RectTransform rtAfter2, Image imgAfter2)
    {
        goShowCardBG.SetActive(true);

        rt1.gameObject.SetActive(true);
        rt2.gameObject.SetActive(true);

        float fEquipSizeX = 0f;

        Vector2 vDef1 = Vector2.one;
        Vector2 vDef2 = Vector2.one;

        // fEquipSizeX comes from whichever piece exists; when both exist, the second one's width
        // is used for both slides.
        if (rtEquip1 != null)
        {
            fEquipSizeX = rtEquip1.sizeDelta.x;
            rtEquip1.pivot = new Vector2(0.5f, 0.5f);
            rtEquip1.localScale = Vector2.zero;
            // Piece 1 starts on card 1's left edge and piece 2 on card 2's right edge, both at
            // zero scale.
            rtEquip1.anchoredPosition = new Vector2(-rt1.sizeDelta.x * 0.5f, 0f);
            img1.color = Color.white;

            vDef1 = rtEquip1.anchoredPosition;
        }
        if (rtEquip2 != null)
        {
            fEquipSizeX = rtEquip2.sizeDelta.x;
            rtEquip2.pivot = new Vector2(0.5f, 0.5f);
            rtEquip2.localScale = Vector2.zero;
            rtEquip2.anchoredPosition = new Vector2(rt2.sizeDelta.x * 0.5f, 0f);
            img2.color = Color.white;

            vDef2 = rtEquip2.anchoredPosition;
        }

        rtAfter1.gameObject.SetActive(false);
        rtAfter2.gameObject.SetActive(false);

        imgAfter1.color = new Color(0f, 0f, 0f, 0f);
        imgAfter2.color = new Color(0f, 0f, 0f, 0f);
        // Card 1 pivots on its right edge and card 2 on its left edge, so both turn around their
        // inner sides.
        rt1.pivot = new Vector2(1f, 0.5f);
        rt2.pivot = new Vector2(0f, 0.5f);

        rtAfter1.pivot = new Vector2(1f, 0.5f);
        rtAfter2.pivot = new Vector2(0f, 0.5f);

        float fTime = 0f;
        float fRate = 0f;

        Vector2 vSize = new Vector2(0.2f, 0.2f);

        float shake_decay = 0.3f;
        // The shake lasts a fixed number of frames rather than a set time: 10 falling by 0.3 per
        // frame stays above zero for 34 frames. The z part of the random offset is dropped when it
        // is assigned to the 2D anchored position.
        float shake_intensity = 10f;

        Vector3 vEquip = img1.rectTransform.anchoredPosition;

        while (shake_intensity > 0)
        {
            img1.rectTransform.anchoredPosition = vEquip + UnityEngine.Random.insideUnitSphere * shake_intensity;
            img2.rectTransform.anchoredPosition = vEquip + UnityEngine.Random.insideUnitSphere * shake_intensity;
            shake_intensity -= shake_decay;
            yield return null;
        }

        Color co = Color.white;
        co.a = 1f;


        // Over one second the card images fade out on a quintic ease-in while the pieces grow from
        // 0 to 1.
        while (fTime < 1f)
        {
            fTime = Mathf.Min(fTime + (Time.unscaledDeltaTime), 1f);

            fRate = Easing.Quintic.In(fTime);

            co.a = 1f - fRate;

            img1.color = co;
            img2.color = co;

            if (rtEquip1 != null)
            {
                rtEquip1.localScale = Vector2.one * fRate;
            }
            if (rtEquip2 != null)
            {
                rtEquip2.localScale = Vector2.one * fRate;
            }

            yield return null;
        }

        yield return new WaitForSeconds(0.1f);

        fTime = 0f;

        while(fTime < 1f)
        {
            fTime = Mathf.Min(fTime + (Time.unscaledDeltaTime), 1f);

            fRate = Easing.Cubic.In(fTime);

            if(rtEquip1 != null)
            {
                // Piece 1 moves right and piece 2 moves left, each by fEquipSizeX.
                rtEquip1.anchoredPosition = new Vector2(vDef1.x + (fEquipSizeX * fRate), rtEquip1.anchoredPosition.y);
            }
            if(rtEquip2 != null)
            {
                rtEquip2.anchoredPosition = new Vector2(vDef2.x - (fEquipSizeX * fRate), rtEquip2.anchoredPosition.y);
            }
            yield return null;
        }

        rt1.gameObject.SetActive(false);
        rtAfter1.gameObject.SetActive(true);
        rt2.gameObject.SetActive(false);
        rtAfter2.gameObject.SetActive(true);

        vSize = new Vector2(0.2f, 0.2f);
        fTime = 0f;

        // The same 0.5-second sine pulse to 1.2 scale as in SetEquipmentAnimation.
        while (fTime < 1f)
        {
            fTime = Mathf.Min(fTime + (Time.unscaledDeltaTime * 2f), 1f);
            if(rtEquip1!= null)
            {
                rtEquip1.localScale = Vector2.one + (vSize * Mathf.Sin(fTime * Mathf.PI));
            }
            if(rtEquip2 != null)
            {
                rtEquip2.localScale = Vector2.one + (vSize * Mathf.Sin(fTime * Mathf.PI));
            }
            yield return null;
        }

        bool bChange = false;
        fTime = 0f;
        // Each piece switches to a top-left pivot and is placed using the opposite card's after
        // view size, so it shrinks into that card.
        if (rtEquip1 != null)
        {
            rtEquip1.pivot = new Vector2(0f, 1f);
            rtEquip1.anchoredPosition = new Vector2(0f, rtAfter2.sizeDelta.y * 0.5f);
        }
        if (rtEquip2 != null)
        {
            rtEquip2.pivot = new Vector2(0f, 1f);
            rtEquip2.anchoredPosition = new Vector2(-rtAfter1.sizeDelta.x, rtAfter1.sizeDelta.y * 0.5f);
        }

        while (true)
        {
            fTime = Mathf.Min(fTime + (Time.unscaledDeltaTime * 1.5f), 1f);
            fRate = Easing.Quartic.In(fTime);

            if(rtEquip1 != null)
            {        
                rtEquip1.localScale = Vector2.one * (1f - fRate);
            }
            if(rtEquip2 != null)
            {
                rtEquip2.localScale = Vector2.one * (1f - fRate);
            }            

            if (fRate >= 0.5f && bChange == false)
            {
                if(rtEquip1 != null)
                {
                    ParticleMgr.Play("UICardSelect", rtEquip1.transform.position);
                }
                if (rtEquip2 != null)
                {
                    ParticleMgr.Play("UICardSelect", rtEquip2.transform.position);
                }
                bChange = true;
            }


            if (fTime >= 1f)
            {
                break;
            }
            yield return null;
        }
        if (rtEquip1 != null)
        {
            rtEquip1.gameObject.SetActive(false);
        }
        if(rtEquip2 != null)
        {
            rtEquip2.gameObject.SetActive(false);
        }
        fTime = 0f;

        co = Color.white;
        co.a = 0f;
        bChange = false;

        PlaySoundOneShot("set_eq", 0.15f);
        // The receiving image fades in only where a piece arrives: piece 1 reveals imgAfter2 and
        // piece 2 reveals imgAfter1.
        while (true)
        {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1f);
            co.a = fTime;
            if (rtEquip1 != null)
            {
                imgAfter2.color = co;
            }
            if (rtEquip2 != null)
            {
                imgAfter1.color = co;
            }
            if (fTime >= 0.5f && bChange == false)
            {
                bChange = true;
            }

            if (fTime >= 1f)
            {
                break;
            }
            yield return null;
        }
        yield return new WaitForSeconds(1f);

        rt1.gameObject.SetActive(false);
        rt2.gameObject.SetActive(false);
        rtAfter1.gameObject.SetActive(false);
        rtAfter2.gameObject.SetActive(false);
        if (rtEquip1 != null)
        {
            rtEquip1.gameObject.SetActive(false);
        }
        if(rtEquip2 != null)
        {
            rtEquip2.gameObject.SetActive(false);
        }

        goShowCardBG.SetActive(false);

        yield break;
    }
    /// <summary>
    /// Holds the dungeon UI mode that was active before the dungeon view opened, so the next tap
    /// can return to it.
    /// </summary>
    UIActionType eDungeonViewBack;

    /// <summary>
    /// Opens the dungeon view, where a tapped room shows its detail, or goes back to the panels it
    /// covered.
    /// </summary>
    public void OnClickDungeonView()
    {
        PlaySoundOneShot("popup_open", 0.15f);
        // A second tap while the dungeon info is showing restores the saved mode and the top bar,
        // and rolls back the backed-up UI.
        if (GC.eDungeonUIType == UIActionType.eShowDungeonInfo)
        {
            GC.eDungeonUIType = eDungeonViewBack;
            goTopbar.SetActive(true);
            RollbackUI();
            return;
        }
        eDungeonViewBack = GC.eDungeonUIType;
        // The current UI is backed up before SettingUI changes it, so RollbackUI can later restore
        // those panels.
        BackupUI(true);
        SettingUI(UIActionType.eShowDungeonInfo);
    }
    public void ShowMonsterList()
    {
        // AddPage's result is cast with as, so if the page is not a PopupCardList, Node is null
        // and Init throws.
        PopupCardList Node = AddPage("PopupCardList", true) as PopupCardList;
        Node.Init(GC.GetPlayerMonsterListByUID(false), true);
    }
    public void ShowPrisonerList()
    {
        PopupCardList Node = AddPage("PopupCardList", true) as PopupCardList;
        Node.Init(GC.GetPlayerPrisonerListByUID(false));
    }
    public void ShowDifficult()
    {
        // The difficulty menu opens only when obj is set; otherwise the tap does nothing.
        if(obj != null)
        {
            obj.OnClickDifficultMenu();
        }
    }
    public void OnClickHeroUpgrade()
    {
        AddPage("PopupHeroUpgrade", true);
    }
    public void ShowBookList()
    {
        PopupBook Node = AddPage("PopupBook", true) as PopupBook;
        Node.Init(false);
    }
    /// <summary>
    /// Puts the panel in bunch detail mode, hides the next button and every hero and card slot, and
    /// stores obj as the current bunch. Saving happens only when obj is non-null.
    /// </summary>
    public void ResetBunchDetail(object obj)
    {
        SettingUI(UIActionType.eBunchDetail, true, string.Empty);
        goBunchNext.SetActive(false);

        for (int i = 0; i < listBunchDetailItem.Count; i++)
        {
            listBunchDetailItem[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < listBunchDetailHeroItem.Count; i++)
        {
            listBunchDetailHeroItem[i].gameObject.SetActive(false);
        }
        GC.current.objBunchItems = obj;

        if(obj != null)
        {
            SaveData();
        }
    }
    public void InitBunchDetail(Dictionary<HeroUpgradeKey, int> data)
    {
        // Passing null clears the stored bunch without saving; the hero upgrade data is kept only
        // in dictBunchHeroUpgrade.
        ResetBunchDetail(null);
        eBunchType = CardCmd.eHeroUpgradeBunch;
        dictBunchHeroUpgrade = data;
        foreach (var iter in data)
        {
            // One slot per entry is taken from nextBunchDetailHeroItem, set up as a clickable
            // detail card with its count.
            ScrollItemHeroUpgrade item = nextBunchDetailHeroItem;
            item.InitHeroUpgradeCard(iter.Key, rtTopBoard, null, iter.Value, true, CardCmd.eHeroUpgradeDetail);
            item.isClick = true;
        }
    }

    public void InitBunchDetail(List<RelicKey> data)
    {
        // The relic list is stored as the current bunch and saved, and the panel shows only the
        // next button, not the back button.
        ResetBunchDetail(data);
        goBunchBack.SetActive(false);
        goBunchNext.SetActive(true);
        eBunchType = CardCmd.eTreasureBunch;
        listBunchRelic = data;
        for (int i = 0; i < data.Count; i++)
        {
            ScrollItemCard item = nextBunchDetailItem;
            item.InitRelicCard(CardCmd.eRelicDetail, data[i], true);
            item.isClick = true;
        }
    }
}
