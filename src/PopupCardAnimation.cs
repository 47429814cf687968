/*
 * Plays short card and reward animations inside a popup page. It takes ScrollItemCard views from a
 * reusable pool, fills them with monster, room, prisoner or equipment data, and moves their
 * RectTransforms with coroutines. Combine methods slide two or three cards onto one spot and pass
 * the surviving card to CardChangeAnimation, which spins it away and spins in the result card.
 * Removal methods line cards up, gather them and shrink-spin the last one, while the goods
 * animation drops a coin or soul icon and pops its count. ExitPopup fades the background and then
 * removes the popup through UIMgr.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class PopupCardAnimation : UIPage
{
    //배경이미지
    public Image imgBG;

    //재화 획득 관련
    public Image imgGoods;
    /// <summary>
    /// Count label for StartGetGoodsAni; its alpha and scale are driven directly by
    /// GetGoodsAnimation.
    /// </summary>
    public Text textGoodsCnt;
    /// <summary>
    /// Its effect color is switched per goods type, gold or soul, and other types keep the previous
    /// color.
    /// </summary>
    public Outline outlineGoodsText;

    //카드 vfx
    public List<ScrollItemCard> listCard;

    int nMaxY = 100;
    int nMaxX = 200;

    int nMinY = -100;
    int nMinX = -200;

    /// <summary>
    /// Returns the first inactive card, so cards hidden by Reset or by a finished animation are
    /// handed out again. A returned card is only skipped by later calls once it has become active.
    /// When every card is active, listCard[0] is cloned and appended, so the pool grows by one.
    /// listCard must therefore hold at least one card.
    /// </summary>
    ScrollItemCard nextCard
    {
        get
        {
            for (int i = 0; i < listCard.Count; i++)
            {
                if (listCard[i].gameObject.activeSelf == false)
                {
                    return listCard[i];
                }
            }

            // The clone gets the template's parent, unit scale and local position. SetParent with
            // false keeps its local values rather than its world placement.
            GameObject go = GameObject.Instantiate(listCard[0].gameObject);
            RectTransform rt = go.transform as RectTransform;
            go.transform.SetParent(listCard[0].transform.parent, false);
            go.transform.localScale = new Vector2(1f, 1f);
            go.transform.localPosition = listCard[0].transform.localPosition;

            ScrollItemCard next = go.GetComponent<ScrollItemCard>();
            listCard.Add(next);
            return next;
        }
    }


    #region unity

    protected override void Awake()
    {
        base.Awake();
        // Hides every pooled card and the goods widgets before the page is first shown.
        Reset();
    }

    protected override void Start()
    {
        base.Start();
    }

    #endregion

    /// <summary>
    /// Deactivating all cards makes nextCard hand them out again from index 0. The combine and
    /// change methods call this first. The remove-card and goods methods do not, so they take
    /// whichever cards happen to be inactive at that moment.
    /// </summary>
    void Reset()
    {
        for (int i = 0; i < listCard.Count; i++)
        {
            listCard[i].gameObject.SetActive(false);
        }

        imgGoods.gameObject.SetActive(false);
        textGoodsCnt.gameObject.SetActive(false);
    }

    #region Sound

    /// <summary>
    /// WaitForSeconds counts scaled time, unlike the unscaledDeltaTime loops below. The clip is
    /// played once at volume 0.15.
    /// </summary>
    System.Collections.IEnumerator PlaySound(string strSound, float fDelay = 0f)
    {
        yield return new WaitForSeconds(fDelay);
        UIMgr.PlaySoundOneShot(strSound, 0.15f);
    }

    #endregion

    #region two to one
    
    //몬스터 + 몬스터 = 몬스터(선택)/
    public void StartCombineMonsterAndMonster(CC.PlayerMonsterData data1, CC.PlayerMonsterData data2, 
                                            CC.PlayerMonsterData data3, CC.PlayerMonsterData dataAfter, 
                                            string strSound = "")
    {
        // Four cards are taken in order. The first three are the sources and the fourth is the
        // result, which ThreeCardCombineAnimation keeps hidden until the swap. An empty strSound
        // skips the delayed sound.
        Reset();

        ScrollItemCard li_1 = nextCard;
        li_1.InitUnitCard(CC.CardCmd.ePlayerMonsterDetail, data1);

        ScrollItemCard li_2 = nextCard;
        li_2.InitUnitCard(CC.CardCmd.ePlayerMonsterDetail, data2);

        ScrollItemCard li_3 = nextCard;
        li_3.InitUnitCard(CC.CardCmd.ePlayerMonsterDetail, data3);

        ScrollItemCard liAfter = nextCard;
        liAfter.InitUnitCard(CC.CardCmd.ePlayerMonsterDetail, dataAfter);

        StartCoroutine(ThreeCardCombineAnimation(li_1.rtTransform, li_2.rtTransform, li_3.rtTransform, liAfter.rtTransform));

        if (strSound.Length > 0) StartCoroutine(PlaySound(strSound, 1f));
    }

    public void StartCombineMonsterAndMonster(CC.PlayerMonsterData data1, CC.PlayerMonsterData data2,
                                            CC.PlayerMonsterData dataAfter, string strParticle = "",
                                            string strSound = "")
    {
        // Same flow as the three-card version, with an optional particle added at the result
        // card's spot.
        Reset();

        ScrollItemCard li_1 = nextCard;
        li_1.InitUnitCard(CC.CardCmd.ePlayerMonsterDetail, data1);

        ScrollItemCard li_2 = nextCard;
        li_2.InitUnitCard(CC.CardCmd.ePlayerMonsterDetail, data2);

        ScrollItemCard liAfter = nextCard;
        liAfter.InitUnitCard(CC.CardCmd.ePlayerMonsterDetail, dataAfter);

        StartCoroutine(TwoCardCombineAnimation(li_1.rtTransform, li_2.rtTransform, liAfter.rtTransform));

        // The world position is read now, before any animation runs. The particle fires 2 seconds
        // later through PlayParticleAnimation.
        if(strParticle.Length > 0) PlayParticle(strParticle, liAfter.transform.position, 2f);
        if (strSound.Length > 0) StartCoroutine(PlaySound(strSound, 1f));
        
    }

    //방 + 방 + 방 = 방(선택)
    public void StartCombineRoomAndRoom(CC.PlayerAreaData data1, CC.PlayerAreaData data2, 
                                        CC.PlayerAreaData data3, CC.PlayerAreaData dataAfter,
                                        string strSound = "")
    {
        Reset();

        ScrollItemCard li_1 = nextCard;
        li_1.InitRoomCard(CC.CardCmd.ePlayerRoomDetail, data1);

        ScrollItemCard li_2 = nextCard;
        li_2.InitRoomCard(CC.CardCmd.ePlayerRoomDetail, data2);

        ScrollItemCard li_3 = nextCard;
        li_3.InitRoomCard(CC.CardCmd.ePlayerRoomDetail, data3);

        ScrollItemCard liAfter = nextCard;
        liAfter.InitRoomCard(CC.CardCmd.ePlayerRoomDetail, dataAfter);

        StartCoroutine(ThreeCardCombineAnimation(li_1.rtTransform, li_2.rtTransform, li_3.rtTransform, liAfter.rtTransform));

        if (strSound.Length > 0) StartCoroutine(PlaySound(strSound, 1f));
    }

    public void StartCombineRoomAndRoom(CC.PlayerAreaData data1, CC.PlayerAreaData data2, 
                                        CC.PlayerAreaData dataAfter,
                                        string strSound = "")
    {
        Reset();

        ScrollItemCard li_1 = nextCard;
        li_1.InitRoomCard(CC.CardCmd.ePlayerRoomDetail, data1);

        ScrollItemCard li_2 = nextCard;
        li_2.InitRoomCard(CC.CardCmd.ePlayerRoomDetail, data2);

        ScrollItemCard liAfter = nextCard;
        liAfter.InitRoomCard(CC.CardCmd.ePlayerRoomDetail, dataAfter);

        StartCoroutine(TwoCardCombineAnimation(li_1.rtTransform, li_2.rtTransform, liAfter.rtTransform));

        if (strSound.Length > 0) StartCoroutine(PlaySound(strSound, 1f));
    }

    
    /// <summary>
    /// Each card is pivoted on its inner edge and placed 20 units from the center, leaving a 40
    /// unit gap. Over 0.5 s (rate 2) both edges travel to half a card width past the center. For a
    /// 200 wide card, rt1 ends spanning -100 to 100 and rt2 spans -100 to 100 as well, so the two
    /// cards overlap exactly.
    /// </summary>
    System.Collections.IEnumerator TwoCardCombineAnimation(RectTransform rt1, RectTransform rt2, RectTransform rtAfter
                                                            )
    {
        rtAfter.gameObject.SetActive(false);
        rt1.gameObject.SetActive(true);
        rt2.gameObject.SetActive(true);

        rt1.pivot = new Vector2(1f, 0.5f);
        rt2.pivot = new Vector2(0f, 0.5f);

        rt1.anchoredPosition = new Vector2(-20f, 0f);
        rt2.anchoredPosition = new Vector2(20f, 0f);


        yield return new WaitForSeconds(0.3f);

        float fTime = 0f;
        float fRate = 0f;
        float fRt1X = rt1.anchoredPosition.x;
        float fRt2X = rt2.anchoredPosition.x;
        float fSizeHalf = rt1.sizeDelta.x * 0.5f;

        while(true)
        {
            // Mathf.Min clamps fTime to exactly 1f, which is what lets the equality test below end
            // the loop.
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 2f, 1f);
            fRate = Easing.Exponential.In(fTime);
            
            rt1.anchoredPosition = new Vector2(fSizeHalf * fRate, 0f);
            rt2.anchoredPosition = new Vector2(-fSizeHalf * fRate, 0f);

            if (fTime == 1f) break;
            yield return null;
        }

        // Re-pivoting rt2 to its center at position zero leaves it in the same place it ended up,
        // so the hand-off to the change animation shows no jump.
        rt1.gameObject.SetActive(false);
        rt2.pivot = new Vector2(0.5f, 0.5f);
        rt2.anchoredPosition = Vector2.zero;
        
        // Runs as a separate coroutine at speed 1.5, so this coroutine ends at once.
        StartCoroutine(CardChangeAnimation(rt2, rtAfter, 1.5f));

    }

    /// <summary>
    /// Lays the three cards side by side: rt1's right edge and rt3's left edge touch the centered
    /// rt2. With half width h, they span -3h..-h, -h..h and h..3h. The outer cards then slide over
    /// rt2 and all three overlap on -h..h.
    /// </summary>
    System.Collections.IEnumerator ThreeCardCombineAnimation(RectTransform rt1, RectTransform rt2, RectTransform rt3,
                                                            RectTransform rtAfter)
    {
        rtAfter.gameObject.SetActive(false);
        rt1.gameObject.SetActive(true);
        rt2.gameObject.SetActive(true);
        rt3.gameObject.SetActive(true);

        rt1.pivot = new Vector2(1f, 0.5f);
        rt3.pivot = new Vector2(0f, 0.5f);
        rt2.pivot = new Vector2(0.5f, 0.5f);

        float fSizeHalf = rt1.sizeDelta.x * 0.5f;
        rt1.anchoredPosition = new Vector2(-fSizeHalf, 0f);
        rt3.anchoredPosition = new Vector2(fSizeHalf, 0f);
        rt2.anchoredPosition = new Vector2(0f, 0f);
        

        // The row is held for 0.3 seconds before it starts moving.
        yield return new WaitForSeconds(0.3f);

        float fTime = 0f;
        float fRate = 0f;
        float fRt1X = rt1.anchoredPosition.x;
        float fRt2X = rt2.anchoredPosition.x;

        while (true)
        {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 2f, 1f);
            fRate = Easing.Exponential.In(fTime);
            
            rt1.anchoredPosition = new Vector2(fSizeHalf * fRate, 0f);
            rt3.anchoredPosition = new Vector2(-fSizeHalf * fRate, 0f);

            if (fTime == 1f) break;
            yield return null;
        }

        // rt3 is the card that turns into the result; the other two are hidden so they return to
        // the pool.
        rt1.gameObject.SetActive(false);
        rt2.gameObject.SetActive(false);
        rt3.pivot = new Vector2(0.5f, 0.5f);
        rt3.anchoredPosition = Vector2.zero;

        StartCoroutine(CardChangeAnimation(rt3, rtAfter, 1.5f));

    }

    #endregion

    #region ChangeCard

    //프리즈너 + 몬스터 = 몬스터
    public void StartCardChangePrisonerToMonster(CC.PlayerPrisonerData dataPrisoner,
                                                CC.PlayerMonsterData dataMonster, 
                                                string strSound = "")
    {
        // The prisoner card is built from its sID and uID, and the monster card is the result
        // shown after the spin.
        Reset();

        ScrollItemCard liPrisoner = nextCard;
        liPrisoner.InitPrisonerCard(CC.CardCmd.ePlayerPrisonerView, dataPrisoner.sID, dataPrisoner.uID);

        ScrollItemCard liMonster = nextCard;
        liMonster.InitUnitCard(CC.CardCmd.ePlayerMonsterDetail, dataMonster);

        // Speed 1 makes the first spin last one second.
        StartCoroutine(CardChangeAnimation(liPrisoner.rtTransform, liMonster.rtTransform, 1f));

        if (strSound.Length > 0) StartCoroutine(PlaySound(strSound, 1f));

    }

    //몬스터 + 영웅의 장비 = 영웅의 장비 장착된 몬스터
    public void StartCardChangeMonsterToEquipment(CC.PlayerMonsterData dataMonster,
                                                CC.PlayerEquipmentData dataEquipment,
                                                string strSound = "")
    {
        // The equipment card is the result card shown after the monster card spins away.
        Reset();

        ScrollItemCard liMonster = nextCard;
        liMonster.InitUnitCard(CC.CardCmd.ePlayerMonsterDetail, dataMonster);

        ScrollItemCard liEquipment = nextCard;
        liEquipment.InitEquipmentCard(CC.CardCmd.eEquipmentDetail, dataEquipment);

        StartCoroutine(CardChangeAnimation(liMonster.rtTransform, liEquipment.rtTransform, 1f));

        if (strSound.Length > 0) StartCoroutine(PlaySound(strSound, 1f));
    }

    //공용
    System.Collections.IEnumerator CardChangeAnimation(RectTransform rtBefore, RectTransform rtAfter, float fSpeed = 1f)
    {
        rtAfter.gameObject.SetActive(false);
        rtBefore.gameObject.SetActive(true);

        float fDefRoY = 720f;
        rtAfter.localRotation = Quaternion.Euler(0f, fDefRoY, 0f);

        float fTime = 0f;
        float fRate = 0f;
        bool bChange = false;

        while(true)
        {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * fSpeed, 1f);
            fRate = Easing.Cubic.In(fTime);

            rtBefore.localRotation = Quaternion.Euler(0f, fDefRoY * fRate, 0f);

            if (fRate >= 1f) break;
            yield return null;
        }

        rtAfter.gameObject.SetActive(true);
        rtBefore.gameObject.SetActive(false);

        fTime = 0f;
        fRate = 0f;
        // The result card is set to the same full-turn angle before its own spin starts.
        rtAfter.localRotation = Quaternion.Euler(0f, fDefRoY, 0f);

        while (true)
        {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1f);
            fRate = Easing.Cubic.Out(fTime);

            rtAfter.localRotation = Quaternion.Euler(0f, fDefRoY * fRate, 0f);

            if (fRate >= 1f) break;
            yield return null;
        }

        // After the result has been shown for 0.5 scaled seconds, it is hidden so that nextCard
        // can reuse it.
        yield return new WaitForSeconds(0.5f);
        rtAfter.gameObject.SetActive(false);

        yield break;

    }
    #endregion

    #region get goods

    public void StartGetGoodsAni(CC.ItemType eType, long nCnt, float fDelayTime = 0f)
    {
        // "N0" adds group separators and no decimals, for example 12345 becomes "12,345" under the
        // current culture's separator.
        textGoodsCnt.text = nCnt.ToString("N0");

        switch (eType)
        {
            case CC.ItemType.eGold:
            {
                imgGoods.sprite = ResourceMgr.GetEtcSprite("coin");
                outlineGoodsText.effectColor = new Color(1f, 0.71f, 0.14f);
            }
            break;
            case CC.ItemType.eSoul:
            {
                imgGoods.sprite = ResourceMgr.GetEtcSprite("soul");
                outlineGoodsText.effectColor = new Color(0.69f, 0.01f, 0.95f);
            }
            break;
            // Other item types keep whatever sprite and outline color were set before.
            default:
            break;
        }

        StartCoroutine(GetGoodsAnimation(eType, imgGoods.rectTransform, textGoodsCnt, fDelayTime));
    }

    /// <summary>
    /// Puts the icon at y 700 and makes the text transparent, then shows both and waits fDelayTime
    /// scaled seconds. The icon drops over 0.4 s (rate 2.5) along 300 - 300 * Elastic.Out(t), so
    /// the first frame jumps from 700 to about 300. After that, the count pops in and both fade
    /// out.
    /// </summary>
    System.Collections.IEnumerator GetGoodsAnimation(CC.ItemType eType, RectTransform rt, Text textCnt, 
                                                     float fDelayTime = 0f)
    {
        //리셋
        rt.anchoredPosition = new Vector2(0f, 700f);
        textGoodsCnt.color = new Color(1f, 1f, 1f, 0f);
        imgGoods.gameObject.SetActive(true);
        textGoodsCnt.gameObject.SetActive(true);

        yield return new WaitForSeconds(fDelayTime);

        //위치조정
        float fTime = 0f; 

        while(true)
        {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 2.5f, 1f);

            rt.anchoredPosition = new Vector2(0f, 300f - (300f * Easing.Elastic.Out(fTime)));

            if (fTime == 1f) break;
            yield return null;
        }

        //텍스트
        fTime = 0f;

        // The pickup sound plays once the drop has finished, and only for gold and soul.
        switch (eType)
        {
            case CC.ItemType.eGold:         UIMgr.PlaySoundOneShot("gold", 0.15f);       break;
            case CC.ItemType.eSoul:         UIMgr.PlaySoundOneShot("get_soul", 0.15f);       break;
            default:        break;
        }

        // Over one second, alpha rises linearly from 0 to 1 while the scale follows Elastic.InOut
        // on both axes.
        while (true)
        {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1f);

            textGoodsCnt.color = new Color(1f, 1f, 1f, fTime);
            textGoodsCnt.rectTransform.localScale = new Vector2(
                Easing.Elastic.InOut(fTime), Easing.Elastic.InOut(fTime)
            );

            if (fTime == 1f) break;
            yield return null;
        }

        //스페이드
        fTime = 0f;

        // Text and icon fade out together over one second, then both are deactivated.
        while (true)
        {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1f);

            textGoodsCnt.color = new Color(1f, 1f, 1f, 1f - fTime);
            imgGoods.color = new Color(1f, 1f, 1f, 1f - fTime);

            if (fTime == 1f) break;
            yield return null;
        }

        imgGoods.gameObject.SetActive(false);
        textGoodsCnt.gameObject.SetActive(false);


        yield break;
    }
    #endregion

    #region remove card

    /// <summary>
    /// Each prisoner card is built with uID 0 from its sID, and its btnCard component is turned off
    /// while it animates.
    /// </summary>
    public void StartRemoveCardAni(List<CC.PlayerPrisonerData> listData)
    {
        List<RectTransform> listRt = new List<RectTransform>();

        for(int i = 0; i< listData.Count; i++)
        {
            ScrollItemCard li = nextCard;
            li.InitPrisonerCard(CC.CardCmd.ePlayerPrisonerView, listData[i].sID, 0);

            li.btnCard.enabled = false;

            listRt.Add(li.rtTransform);
        }

        SettingRemoveCard(listRt);

    }

    /// <summary>
    /// Same layout and animation path as the prisoner version, but the cards are built from monster
    /// data in the ePlayerMonView mode.
    /// </summary>
    public void StartRemoveCardAni(List<CC.PlayerMonsterData> listData)
    {
        List<RectTransform> listRt = new List<RectTransform>();

        for(int i = 0; i < listData.Count; i++)
        {
            ScrollItemCard li = nextCard;
            li.InitUnitCard(CC.CardCmd.ePlayerMonView, listData[i]);

            li.btnCard.enabled = false;

            listRt.Add(li.rtTransform);
        }

        SettingRemoveCard(listRt);

    }

    /// <summary>
    /// Equipment cards reuse the detail mode of the change animation, with btnCard turned off.
    /// </summary>
    public void StartRemoveEquipmentCardAni(List<CC.PlayerEquipmentData> listData)
    {
        List<RectTransform> listRt = new List<RectTransform>();

        for(int i = 0; i< listData.Count; i++)
        {
            ScrollItemCard li = nextCard;
            li.InitEquipmentCard(CC.CardCmd.eEquipmentDetail, listData[i]);

            li.btnCard.enabled = false;

            listRt.Add(li.rtTransform);
        }

        SettingRemoveCard(listRt);

    }


    /// <summary>
    /// With more than one card, each is anchored to the parent's left middle, pivoted on its center
    /// and spaced 120 units apart: 0, 120, 240 and so on. A single card keeps its current layout.
    /// The list needs at least one card, because RemoveAnimation indexes the last entry.
    /// </summary>
    public void SettingRemoveCard(List<RectTransform> listRt)
    {
        if(listRt.Count > 1)
        {
            for(int i = 0; i< listRt.Count; i++)
            {
                listRt[i].pivot = new Vector2(0.5f, 0.5f);
                listRt[i].anchorMax = new Vector2(0f, 0.5f);
                listRt[i].anchorMin = new Vector2(0f, 0.5f);
                listRt[i].anchoredPosition = new Vector2(120 * i, 0f);
            }
        }
        StartCoroutine(RemoveAnimation(listRt, 1f));
    }


    /// <summary>
    /// After a 0.5 s pause, several cards are pulled to local x 0 over one second with Elastic.Out,
    /// and all but the last are hidden. The last card then spins on Z and shrinks over one second.
    /// It stays active at zero scale.
    /// </summary>
    System.Collections.IEnumerator RemoveAnimation(List<RectTransform> listRt, float fSpeed)
    {
        float fTime = 0f;
        float fRate = 0f;
        //모은다
        yield return new WaitForSeconds(0.5f);

        if (listRt.Count > 1)
        {
            float[] listOriPosX = new float[listRt.Count];

            for(int i = 0; i <listRt.Count; i++)
            {
                // localPosition is used here, not anchoredPosition, so the target is the parent's
                // pivot rather than the anchor point.
                listOriPosX[i] = listRt[i].localPosition.x;
            }

            

            while (true)
            {
                fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1f);

                for (int i = 0; i < listRt.Count; i++)
                {
                    // x = x0 - x0 * Elastic.Out(t). For x0 = 240, the card ends at 0 once the
                    // easing reaches 1, and it can overshoot past 0 on the way.
                    listRt[i].localPosition = new Vector2(listOriPosX[i] + ((listOriPosX[i] * -1f) * Easing.Elastic.Out(fTime)), 0f);
                }

                if (fTime == 1f) break;
                yield return null;
            }

            //한개 남기고 사라질준비
            for (int i = 0; i < listRt.Count - 1; i++)
            {
                listRt[i].gameObject.SetActive(false);
            }
        }

        //돌리고
        int nMaxIdx = listRt.Count - 1;
        fTime = 0f;

        listRt[nMaxIdx].pivot = new Vector2(0.5f, 0.5f);

        while (true)
        {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1f);
            // Inverting Quartic.Out makes rate fall from 1 to 0. For example, when the easing is
            // at 0.75, the scale is 0.25 and the angle is 180 degrees.
            fRate = Easing.Quartic.Out(fTime);
            fRate = 1f - fRate;

            listRt[nMaxIdx].localRotation = Quaternion.Euler(0f, 0f, 720f * fRate);
            listRt[nMaxIdx].localScale = new Vector2(fRate, fRate);

            if (fTime == 1f) break;
            yield return null;
        }
    }

    #endregion
    

    #region exit

    /// <summary>
    /// Starts the background fade. The popup is removed only after the fade ends.
    /// </summary>
    public void ExitPopup(float fDelay = 0f)
    {
        StartCoroutine(PopupExitAnimation(fDelay));
    }

    /// <summary>
    /// The fade takes one second of unscaled time after a scaled fDelay. The background is forced
    /// to black while its alpha falls from 1 to 0, and then UIMgr.RemovePopup is called for this
    /// page.
    /// </summary>
    System.Collections.IEnumerator PopupExitAnimation(float fDelay = 0f)
    {
        yield return new WaitForSeconds(fDelay);

        float fTime = 0f;
        float fRate = 0f;

        while (true)
        {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1f);

            imgBG.color = new Color(0f, 0f, 0f, 1f - fTime);
            

            if (fTime == 1f) break;
            yield return null;
        }

        UIMgr.RemovePopup(this);
    }
    #endregion


    #region particle

    /// <summary>
    /// Waits fDelay scaled seconds, then plays the named effect through ParticleMgr at the position
    /// captured by the caller.
    /// </summary>
    System.Collections.IEnumerator PlayParticleAnimation(string strParticle,
                                                         Vector3 vPosition,
                                                         float fDelay = 0f)
    {
        yield return new WaitForSeconds(fDelay);

        ParticleMgr.Play(strParticle, vPosition);

    }

    /// <summary>
    /// Starts the delayed particle coroutine on this page, so it only fires if the page is still
    /// active when the delay ends.
    /// </summary>
    public void PlayParticle(string strParticle, Vector3 vPosition, float fDelay = 0f)
    {
        StartCoroutine(PlayParticleAnimation(strParticle, vPosition, fDelay));
    }
    #endregion
    
}
