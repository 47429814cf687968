/*
 * Runs a two-mode torture popup: start mode previews a torture about to begin and commits it on
 * confirm, and end mode applies a finished torture and plays a hit animation. Init fills the
 * shared fields data, bStart and the two mental values, and Confirm branches on bStart. In end
 * mode Init calls GC.EndTorture itself, and two coroutines animate the monster lunging and the
 * prisoner shaking while the mental bar falls from fDefMentalPer towards fCalcMentalPer. Confirm
 * in end mode either reopens the popup on the next entry of GC.dictCompleteTorture or closes the
 * page.
 */
using CC;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupTorture : UIPage
{
    public Text         textPopupTitle;
    public Image        imgPrisoner;
    public Image        imgTortureTool;
    public Image        imgTortureMonster;
    public Text         textDay;
    public Text         textPrisonerMental;
    public Image        imgPrisonerMental;
    public Image        imgPrisonerMentalBG;
    public Text         textTortureDesc;
    public Image        imgConfirm;
    public Text         textconfirm;
    public GameObject   goBack;
    public Image        imgEffect;
    public GameObject   goSelect;
    public GameObject   goCalender;
    
    
    private PlayerTortureData       data;
    private PlayerTortureData       dataCopy;
    private bool                    bStart;
    private float                   fDefMentalPer;
    /// <summary>
    /// Mental fill amounts read from the prisoner: fDefMentalPer is where the bar starts and
    /// fCalcMentalPer is where it ends. In start mode both hold the same value.
    /// </summary>
    private float                   fCalcMentalPer;

    private Coroutine               crAtk = null;
    private Coroutine               crHitPrisoner = null;
    /// <summary>
    /// Counts down one shake burst in HitPrisoner and so only decides how long a burst lasts; the
    /// offset size comes from coef_shake_intensity.
    /// </summary>
    private float shake_intensity;
    private float shake_decay =     0.45f;
    private float coef_shake_intensity = 9f;


    protected override void Awake()
    {
        base.Awake();
    }
    
    protected override void Start()
    {
        base.Start();
    }
    
    /// <summary>
    /// Fills every view from the given torture: the prisoner sprite, the monster sprite (its skin
    /// when GC has one, otherwise its base unit) and the tool icon. The effect image shows a
    /// specific effect only once GC records that the prisoner has experienced this tool, and tl_0
    /// otherwise. goBack shows only in start mode, and goSelect is hidden while bAnimation is set.
    /// </summary>
    private void Init(bool _bStart, PlayerTortureData _data, bool bAnimation = false)
    {
        data        = _data;
        dataCopy    = _data.copy;
        bStart      = _bStart;

        short sPrisonerID = GC.GetPlayerPrisoner(data.uPrisonerID).sID;
        imgPrisoner.sprite = BData.GetUnit(sPrisonerID).imgPrisoner;

        UnitData dataUnitSkin   = GC.GetUnitSkin(GC.GetPlayerMonster(data.uTortureMonsterID).sID);
        imgTortureMonster.sprite    = (dataUnitSkin != null) ? 
                                        dataUnitSkin.imgIdle: 
                                        BData.GetUnit(GC.GetPlayerMonster(data.uTortureMonsterID).sID).imgIdle;

        imgTortureTool.sprite = BData.GetTortureToolData(data.eTortureKey).icon;
        textPrisonerMental.text= BData.GetStrings("ui_mental").Replace("[V1]", BData.GetUnit(sPrisonerID).strName);
        int nEffectID = BData.GetTortureEffect(sPrisonerID, data.eTortureKey);

        imgEffect.gameObject.SetActive(true);
        imgEffect.sprite = GC.GetExperienceTorture(sPrisonerID, data.eTortureKey) ? ResourceMgr.GetEtcSprite("tl_" + nEffectID) :
                        ResourceMgr.GetEtcSprite("tl_0");
        if (bStart)
        {
            textPopupTitle.text = BData.GetStrings("ui_torture_start");

            // Outside rush mode the day count comes from the tool and the monster. In rush mode it
            // comes from the tool and the prisoner, and it shows as D-??? when the tool is eNone,
            // the prisoner id is 0 or the prisoner has not experienced this tool.
            if (GC.current.eBattleMode != BattleMode.eRush)
                textDay.text = "D-\n" + GC.GetTortureTerm(data.eTortureKey, data.uTortureMonsterID).ToString("N0");
            else
            {
                PlayerPrisonerData     playerPrisonerData = GC.GetPlayerPrisoner(data.uPrisonerID);
                bool bExperienceTorture = playerPrisonerData != null ? GC.GetExperienceTorture(playerPrisonerData.sID, data.eTortureKey) : false;
                if (data.eTortureKey == TortureToolKey.eNone || data.uPrisonerID == 0 || !bExperienceTorture)
                    textDay.text = "D-???";
                else
                    textDay.text = "D-\n" + GC.GetTortureTermByRush(data.eTortureKey, data.uPrisonerID).ToString("N0");
            }
            textconfirm.text        = BData.GetStrings("ui_torture_start");
            imgConfirm.color = Color.red;

            string strDesc = string.Empty;

            // Rush mode puts the tutorial line above the start description.
            if (GC.current.eBattleMode == BattleMode.eRush)
                strDesc += BData.GetStrings("ui_tuto_torture") + "\n";

            strDesc += BData.GetStrings("ui_torture_start_desc").Replace("[V1]", BData.GetUnit(GC.GetPlayerPrisoner(data.uPrisonerID).sID).strName);
            textTortureDesc.text    = strDesc;

            imgConfirm.color = new Color(150f / 255f, 0f, 0f);
            imgPrisoner.color = Color.white;
            imgEffect.sprite = GC.GetExperienceTorture(sPrisonerID, data.eTortureKey) ? 
                                                            ResourceMgr.GetEtcSprite("tl_" + nEffectID) :
                                                            ResourceMgr.GetEtcSprite("tl_0");
            goCalender.SetActive(true);
            fDefMentalPer = GC.GetPlayerPrisoner(data.uPrisonerID).fMentalPer;
        }
        else
        {
            textPopupTitle.text = BData.GetStrings("ui_torture_end");
            goCalender.SetActive(false);
            UIMgr.PlaySoundOneShot("torture_result", 0.15f);
            textconfirm.text        = BData.GetStrings("ui_torture_end");
            textTortureDesc.text    = BData.GetTortureEffectDesc(GC.GetPlayerPrisoner(data.uPrisonerID).sID, data.eTortureKey);

            imgConfirm.color = new Color(53f / 255f, 153f / 255f, 68f / 255f);
            imgPrisoner.color = Color.red;

            imgEffect.sprite = ResourceMgr.GetEtcSprite("tl_" + nEffectID);
            imgPrisonerMentalBG.color = Color.red;

            // The mental value is read before EndTorture and again after, so the bar can animate
            // from old to new; in start mode fDefMentalPer is set to the current value.
            fDefMentalPer = GC.GetPlayerPrisoner(data.uPrisonerID).fMentalPer;
            GC.EndTorture(data);
        }
        // In start mode this equals fDefMentalPer, so the bar does not move; in end mode it is the
        // value after EndTorture.
        fCalcMentalPer = GC.GetPlayerPrisoner(data.uPrisonerID).fMentalPer;
        imgPrisonerMental.fillAmount = fDefMentalPer;

        goBack.SetActive(bStart);
        goSelect.SetActive(!bAnimation);

        if(bAnimation)
        {
            // End mode passes the monster's sID, which AtkTortureMonster uses to pick skin or base
            // sprites.
            StartEndAnimation(GC.GetPlayerMonster(data.uTortureMonsterID).sID);
        }

    }
    public void InitStart(PlayerTortureData data)
    {
        Init(true, data);
    }
    
    public void InitEnd(PlayerTortureData data)
    {
        Init(false, data, true);
    }

    /// <summary>
    /// Restarts both animations with three motions each, stopping any earlier run first so that two
    /// copies never drive the same images.
    /// </summary>
    public void StartEndAnimation(short sTortureMonsterID)
    {
        if (crAtk != null)
            StopCoroutine(crAtk);
        crAtk = StartCoroutine(AtkTortureMonster(sTortureMonsterID, 3));

        if (crHitPrisoner != null)
            StopCoroutine(crHitPrisoner);
        crHitPrisoner = StartCoroutine(HitPrisoner(3));

        goSelect.SetActive(true);
    }
    /// <summary>
    /// In start mode this schedules the torture from GC.nRefDay, registers it with GC and takes one
    /// from GC.nAPDungeon. In end mode it stops the animations and moves on.
    /// </summary>
    public void Confirm()
    {
        if (bStart)
        {
            // 시작
            
            data.nStartDay  = GC.nRefDay;

            int nTerm = 0;

            if (GC.current.eBattleMode != BattleMode.eRush)
                nTerm = GC.GetTortureTerm(data.eTortureKey, data.uTortureMonsterID);
            else
                nTerm = GC.GetTortureTermByRush(data.eTortureKey, data.uPrisonerID);
            // End day is start day plus the term; for example, start day 12 with a term of 5 gives
            // 17. The term rule matches the one used for the D- label in Init.
            data.nEndDay    = (ObscuredInt)((int)data.nStartDay + nTerm);

            bool b = GC.CreateNewPlayerTorture(data);
            GC.nAPDungeon--;

            // Only a successful creation refreshes the defence page, advances its scene and closes
            // the popup; otherwise the popup stays open.
            if (b)
            {
                if (pageDefence.obj != null)
                {
                    pageDefence.obj.RefreshDungeon();
                    pageDefence.obj.NextScene(true);
                }
                UIMgr.RemoveTop(true, "click_button");
            }
        }
        else
        {
            // 종료
            if (crAtk != null)
                StopCoroutine(crAtk);
            if (crHitPrisoner != null)
                StopCoroutine(crHitPrisoner);

            // 연속해서 끝나는 고문들이 있을 수 있으니 
            if (GC.dictCompleteTorture.Count > 0)
            {
                // The values are copied into a list and the first enumerated entry is shown, which
                // re-enters InitEnd so the animation replays for that entry. The page closes only
                // when the dictionary has no entries.
                InitEnd(new List<PlayerTortureData>(GC.dictCompleteTorture.Values)[0]);
            }
            else
            {
                UIMgr.RemoveTop(true, "click_button");
            }
        }
    }

    public void OnClose()
    {
        UIMgr.RemoveTop();
    }

    

    /// <summary>
    /// Plays nMotionCnt lunges. Each lunge takes 0.25 s of unscaled time because fTime gains 4 per
    /// second, and it eases the monster up to 20 units left. It then shows the attack sprite,
    /// lowers the bar by fReduceMental, holds for 0.5 s and resets the position and sprite.
    /// </summary>
    private IEnumerator AtkTortureMonster(short sID, int nMotionCnt)
    {
        float fTime                             = 0f;
        UnitData dataUnitSkin                   = GC.GetUnitSkin(sID);
        Sprite spAtk                            = (dataUnitSkin != null) ? dataUnitSkin.imgAtk : BData.GetUnit(sID).imgAtk;
        Sprite spIdle                           = (dataUnitSkin != null) ?
                                                    dataUnitSkin.imgIdle: 
                                                    BData.GetUnit(sID).imgIdle;
        Vector2 vDefPosition                    = imgTortureMonster.rectTransform.anchoredPosition;
        int nCnt                                = 0;
        float fRate                             = 0f;
        float fDifMental    = fDefMentalPer - fCalcMentalPer;
        // Each hit removes the gap times nMotionCnt times 0.1. With def 0.8, calc 0.5 and three
        // motions, the gap is 0.3 and each hit takes 0.09, so the bar shows 0.71, 0.62 and 0.53,
        // and the assignment after the loop then sets it to 0.5.
        float fReduceMental = fDifMental * nMotionCnt * 0.1f;
        float fRemainMental = fDefMentalPer;

        while (true)
        {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 4f, 1f);

            fRate = Easing.Cubic.In(fTime);

            imgTortureMonster.rectTransform.anchoredPosition = new Vector2(vDefPosition.x - 20f * fRate, vDefPosition.y);
            if (fTime == 1f)
            {
                imgTortureMonster.sprite = spAtk;

                fTime = 0f;

                fRemainMental -= fReduceMental;
                imgPrisonerMental.fillAmount = fRemainMental;
                yield return new WaitForSeconds(0.5f);


                imgTortureMonster.rectTransform.anchoredPosition = vDefPosition;
                imgTortureMonster.sprite = spIdle;
                nCnt++;
                if (nMotionCnt <= nCnt)
                    break;
            }

            yield return null;
        }

        imgPrisonerMental.fillAmount = fCalcMentalPer;
    }

    /// <summary>
    /// Plays nMotionCnt shake bursts. Each burst tints the prisoner white for 0.25 s, turns it red
    /// and then moves it each frame to a random offset within coef_shake_intensity of its origin.
    /// The burst ends when shake_intensity, starting at 9 and dropping 0.45 per frame, runs out
    /// after 20 frames.
    /// </summary>
    IEnumerator HitPrisoner(int nMotionCnt)
    {
        Vector3 voriginPosition = imgPrisoner.rectTransform.anchoredPosition;
        int nCnt = 0;
        shake_intensity         = 0f;
        imgPrisoner.color = Color.red;

        while (true)
        {
            if (shake_intensity > 0f)
            {
                imgPrisoner.rectTransform.anchoredPosition = voriginPosition + Random.insideUnitSphere * coef_shake_intensity;
                shake_intensity -= shake_decay;
            }
            else
            {
                imgPrisoner.rectTransform.anchoredPosition = voriginPosition;
                nCnt++;
                // nCnt passes nMotionCnt only after the last burst has finished; with 3, the exit
                // comes on the fourth pass, with the image back at its origin.
                if (nMotionCnt < nCnt)
                    yield break;

                imgPrisoner.color = Color.white;
                shake_intensity         = coef_shake_intensity;

                yield return new WaitForSeconds(0.25f);

                imgPrisoner.color = Color.red;
            }

            yield return null;
        }
    }


}
