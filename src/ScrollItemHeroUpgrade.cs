/*
 * Shows one hero upgrade card built from BData.GetHeroUpgradeData, either for selection or for a
 * detail list. Both init methods run the same layout. They fill value placeholders in the
 * description, then show a buff layout (type label, buff icon, arrows and background chosen by
 * invoke type) or, for bActive data, the name, an optional step line and the data's own icon.
 * OnClick on detail cards only shows the tooltip. Otherwise it toggles isClick, whose setter
 * starts or stops a pulsing frame colour, and reports to pageDefence.obj or
 * PopupHeroUpgarde.single depending on bSelected.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ScrollItemHeroUpgrade : FontMgr {
    /// <summary>
    /// Local scale captured at init, used as the base that ClickAni scales from.
    /// </summary>
    Vector2 vDefSize;

    bool bClickFlag;
    Coroutine cr;
    public Image imgBuff;
    public Image imgRightArrow;
    public Image imgLeftArrow;
    public Image imgUnitSet;
    public Image imgBG;
    public Image imgImm;
    public Image imgCardFrame;
    public Image imgNewThumb;
    public Text textName;
    public Text textDesc;
    public Text textBonus;
    public RectTransform rtTransform;
    [HideInInspector]
    public CC.HeroUpgradeKey eKey;
    public Text textHeroCardCnt;
    public CC.HeroUpgradeCardData data;
    RectTransform rtTopboard;
    RectTransform rtPopup;
    bool bSelected;
    Coroutine crClick;
    CC.CardCmd eCardCmd = CC.CardCmd.eHeroUpgrade;
    /// <summary>
    /// Rate for ClickAni: at 10 per unscaled second, its scale change takes about 0.1 s.
    /// </summary>
    float fTimeClickAni = 10f;
    /// <summary>
    /// Every assignment, even of the same value, redraws the frame through RefreshCardFrame.
    /// </summary>
    public bool isClick{
        get { return bClickFlag; }
        set
        {
            bClickFlag = value;
            RefreshCardFrame();
        }
    }
    
    public void InitHeroUpgradeCard(CC.HeroUpgradeKey eKey,RectTransform _rtTopboard, RectTransform _rtPopup, int nCnt = 1,bool _bSelected = true,CC.CardCmd eCmd = CC.CardCmd.eHeroUpgrade)
    {
        this.eKey = eKey;
        // The current local scale is read on every init and becomes the base for ClickAni.
        vDefSize = rtTransform.localScale;
        rtTopboard = _rtTopboard;
        rtPopup = _rtPopup;
        bSelected = _bSelected;

        data = BData.GetHeroUpgradeData(eKey);

        eCardCmd = eCmd;
                
        // P0 shows a whole percent and N0 a rounded number. For example, fValue 0.25 fills [V1P]
        // with about 25% and [V1] with 0.
        string strDesc = data.strDesc.Replace("[V1P]", data.fValue.ToString("P0")).Replace("[V1]", data.fValue.ToString("N0")).
         Replace("[V2P]", data.fValue2.ToString("P0")).Replace("[V2]", data.fValue2.ToString("N0"));
        // When eBuffIcon is eNone, any [BUFF] marker stays in the text as written.
        if(data.eBuffIcon != CC.BuffKey.eNone) {
            strDesc = strDesc.Replace( "[BUFF]","<color=orange>"+BData.GetBuff(data.eBuffIcon).strName+"</color>" );
        }
        textDesc.text = strDesc;
        textBonus.text = "[" + BData.GetStrings("UI0307") + " +<color=orange>" + data.nBonus.ToString("N0") + "</color>]";

        // Non-active data uses the buff layout. Its name is the hero or monster label, then "+",
        // then the buff name.
        if (!data.bActive)
        {
            string strName = string.Empty;
            if (data.eUserType == CC.UnitType.eHero)
            {
                strName += BData.GetStrings("UI0103");
            }
            else if(data.eUserType == CC.UnitType.eMonster)
            {
                strName += BData.GetStrings("UI0012");
            }
            strName += "+" + BData.GetBuff(data.eBuffIcon).strName;
            textName.text = strName;
            imgNewThumb.gameObject.SetActive(false);
            // The buff's strReplace, with its square brackets removed, is the key passed to
            // GetBuffIcon.
            imgBuff.sprite = ResourceMgr.GetBuffIcon(BData.GetBuff(data.eBuffIcon).strReplace.Replace("[",string.Empty).Replace("]",string.Empty));
            // The invoke type chooses the arrows, background and immune marker. A type matching
            // none of the three branches leaves those images as a previous init set them.
            if(data.eInvokeType == CC.BuffInvoke.eHeroBuff)
            {
                imgRightArrow.gameObject.SetActive(true);
                imgLeftArrow.gameObject.SetActive(true);

                imgRightArrow.sprite = ResourceMgr.GetEtcSprite("BuffArrow");
                imgLeftArrow.sprite = ResourceMgr.GetEtcSprite("BuffArrow");
                imgBG.sprite = ResourceMgr.GetEtcSprite("HeroUpgradeBG");
                imgImm.gameObject.SetActive(false);
            }
            else if(data.eInvokeType == CC.BuffInvoke.eMonsterDebuff)
            {
                imgRightArrow.gameObject.SetActive(true);
                imgRightArrow.sprite = ResourceMgr.GetEtcSprite("DebuffArrow");
                imgLeftArrow.sprite = ResourceMgr.GetEtcSprite("DebuffArrow");
                imgBG.sprite = ResourceMgr.GetEtcSprite("MonsterDebuffBG");
                imgImm.gameObject.SetActive(false);
            }
            else if(data.eInvokeType == CC.BuffInvoke.eHeroImmune)
            {
                imgRightArrow.gameObject.SetActive(false);
                imgLeftArrow.gameObject.SetActive(false);

                imgBG.sprite = ResourceMgr.GetEtcSprite("HeroImmBG");
                imgImm.gameObject.SetActive(true);
            }
            if (data.eUserType == CC.UnitType.eHero)
            {
                imgUnitSet.sprite = ResourceMgr.GetEtcSprite("HeroSet");
            }
            else if(data.eUserType == CC.UnitType.eMonster)
            {
                imgUnitSet.sprite = ResourceMgr.GetEtcSprite("MonsterSet");
            }
        }
        else
        {
            // The step line is added only when nStep is above 0. Its [V1] is replaced by the step,
            // so step 3 appears on a second line.
            textName.text = data.strName + (data.nStep > 0 ? "\n" + BData.GetStrings("ui_step").Replace("[V1]",data.nStep.ToString()) : string.Empty);
            imgBuff.gameObject.SetActive(false);
            imgRightArrow.gameObject.SetActive(false);
            imgLeftArrow.gameObject.SetActive(false);
            imgUnitSet.gameObject.SetActive(false);
            imgImm.gameObject.SetActive(false);
            imgNewThumb.gameObject.SetActive(true);
            imgNewThumb.sprite = data.icon;
        }

        // textHeroCardCnt may be absent. When present, it shows only counts above 1 and is widened
        // to the text's preferred width plus 10 units.
        if(textHeroCardCnt != null) {
            if (nCnt > 1)
            {
                textHeroCardCnt.text = nCnt.ToString();
                textHeroCardCnt.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textHeroCardCnt.preferredWidth + 10f);
                textHeroCardCnt.gameObject.SetActive(true);
            }
            else
            {
                textHeroCardCnt.gameObject.SetActive(false);
            }
        }

        // Set through the property so RefreshCardFrame puts the frame back to its default colour.
        isClick = false;

        this.gameObject.SetActive(true);
    }
    /// <summary>
    /// Uses the same layout as InitHeroUpgradeCard, but fixes the card at 294 by 420, leaves
    /// rtPopup unchanged and sets the detail command, so OnClick only shows the tooltip.
    /// </summary>
    public void InitHeroUpgradeCardForDic(CC.HeroUpgradeKey eKey, int nCnt = 1, bool _bSelected = true,RectTransform rtTooltipParent = null)
    {
        eCardCmd = CC.CardCmd.eHeroUpgradeDetail;
        this.eKey = eKey;
        
        rtTransform.sizeDelta = new Vector2(294f, 420f);

        rtTopboard = rtTooltipParent; // for 상세설명 툴팁
        vDefSize = rtTransform.localScale;
        bSelected = _bSelected;

        data = BData.GetHeroUpgradeData(eKey);
        string strDesc = data.strDesc.Replace("[V1P]", data.fValue.ToString("P0")).Replace("[V1]", data.fValue.ToString("N0")).
         Replace("[V2P]", data.fValue2.ToString("P0")).Replace("[V2]", data.fValue2.ToString("N0"));
        if (data.eBuffIcon != CC.BuffKey.eNone)
        {
            strDesc = strDesc.Replace("[BUFF]", "<color=orange>" + BData.GetBuff(data.eBuffIcon).strName + "</color>");
        }
        textDesc.text = strDesc;
        
        textBonus.text = "[" + BData.GetStrings("UI0307") + " +<color=orange>" + data.nBonus.ToString("N0") + "</color>]";

        if (!data.bActive)
        {
            string strName = string.Empty;
            if (data.eUserType == CC.UnitType.eHero)
            {
                strName += BData.GetStrings("UI0103");
            }
            else if (data.eUserType == CC.UnitType.eMonster)
            {
                strName += BData.GetStrings("UI0012");
            }
            strName += "+" + BData.GetBuff(data.eBuffIcon).strName;
            textName.text = strName;
            imgNewThumb.gameObject.SetActive(false);
            imgBuff.sprite = ResourceMgr.GetBuffIcon(BData.GetBuff(data.eBuffIcon).strReplace.Replace("[", string.Empty).Replace("]", string.Empty));
            if (data.eInvokeType == CC.BuffInvoke.eHeroBuff)
            {
                imgRightArrow.gameObject.SetActive(true);
                imgLeftArrow.gameObject.SetActive(true);

                imgRightArrow.sprite = ResourceMgr.GetEtcSprite("BuffArrow");
                imgLeftArrow.sprite = ResourceMgr.GetEtcSprite("BuffArrow");
                imgBG.sprite = ResourceMgr.GetEtcSprite("HeroUpgradeBG");
                imgImm.gameObject.SetActive(false);
            }
            else if (data.eInvokeType == CC.BuffInvoke.eMonsterDebuff)
            {
                imgRightArrow.gameObject.SetActive(true);
                imgRightArrow.sprite = ResourceMgr.GetEtcSprite("DebuffArrow");
                imgLeftArrow.sprite = ResourceMgr.GetEtcSprite("DebuffArrow");
                imgBG.sprite = ResourceMgr.GetEtcSprite("MonsterDebuffBG");
                imgImm.gameObject.SetActive(false);
            }
            else if (data.eInvokeType == CC.BuffInvoke.eHeroImmune)
            {
                imgRightArrow.gameObject.SetActive(false);
                imgLeftArrow.gameObject.SetActive(false);

                imgBG.sprite = ResourceMgr.GetEtcSprite("HeroImmBG");
                imgImm.gameObject.SetActive(true);
            }
            if (data.eUserType == CC.UnitType.eHero)
            {
                imgUnitSet.sprite = ResourceMgr.GetEtcSprite("HeroSet");
            }
            else if (data.eUserType == CC.UnitType.eMonster)
            {
                imgUnitSet.sprite = ResourceMgr.GetEtcSprite("MonsterSet");
            }
        }
        else
        {
            textName.text = data.strName + (data.nStep > 0 ? "\n" + BData.GetStrings("ui_step").Replace("[V1]", data.nStep.ToString()) : string.Empty);
            imgBuff.gameObject.SetActive(false);
            imgRightArrow.gameObject.SetActive(false);
            imgLeftArrow.gameObject.SetActive(false);
            imgUnitSet.gameObject.SetActive(false);
            imgImm.gameObject.SetActive(false);
            imgNewThumb.gameObject.SetActive(true);
            imgNewThumb.sprite = data.icon;
        }

        if (textHeroCardCnt != null)
        {
            if (nCnt > 1)
            {
                textHeroCardCnt.text = nCnt.ToString();
                textHeroCardCnt.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textHeroCardCnt.preferredWidth + 10f);
                textHeroCardCnt.gameObject.SetActive(true);
            }
            else
            {
                textHeroCardCnt.gameObject.SetActive(false);
            }
        }

        isClick = false;

        this.gameObject.SetActive(true);
    }
    /// <summary>
    /// A tooltip appears only for cards with a buff, built from the buff's strReplace in brackets.
    /// The click sound plays either way.
    /// </summary>
    public void ShowTooltip()
    {
        if (data.eBuffIcon != CC.BuffKey.eNone)
        {
            GC.SetTooltip("[" + BData.GetBuff(data.eBuffIcon).strReplace + "]",rtTransform, rtTopboard, false, rtPopup);
        }
        UIMgr.PlaySoundOneShot("click", 0.15f);
    }
    public void OnClick()
    {

        // Detail cards never change their selection state.
        if (eCardCmd == CC.CardCmd.eHeroUpgradeDetail)
        {
            ShowTooltip();
            return;
        }

        isClick = !isClick;

        if (isClick)
        {
            ShowTooltip();
            
        }        
        // bSelected picks the receiver. pageDefence gets the card on select and hides its confirm
        // object on deselect. Otherwise PopupHeroUpgarde.single, if it exists, hears about every
        // toggle.
        if(bSelected)
        {
            if (isClick) pageDefence.obj.SetSelectHeroUpgrade(this);
            else
            {
                pageDefence.obj.goHeroUpgradeConfirm.SetActive(false);
            }
        }
        else
        {
            if(PopupHeroUpgarde.single != null)
            {
                PopupHeroUpgarde.single.RefreshCardClick(this);
            }           
        }
    }

    /// <summary>
    /// Selecting starts the pulsing ClickAnimation. Deselecting sets the default colour at once,
    /// and the running pulse ends on its next frame because its loop checks isClick.
    /// </summary>
    void RefreshCardFrame()
    {
        if (isClick)
        {
            if(crClick != null)
            {
                StopCoroutine(crClick);
            }
            StartCoroutine(ClickAnimation());
        }
        else
        {
            imgCardFrame.color = new Color(0.56f, 0.33f, 0.19f);
        }        
    }

    /// <summary>
    /// Scales the card between vDefSize and 10% larger over about 0.1 s, then sets the exact end
    /// scale. bClick true grows the card and false shrinks it.
    /// </summary>
    public IEnumerator ClickAni(bool bClick)
    {
        float fTime = 0f;
        float fSize = 0f;
        float fPlus = 0.1f;
        while (true)
        {
            fTime = Mathf.Min(1f, fTime + Time.unscaledDeltaTime * fTimeClickAni);
            if (bClick)
            {
                fSize = 1f + fTime * fPlus;
            }
            else
            {
                // Shrinking mirrors growing: at fTime 0.5 the factor is 1.05 in both directions.
                fSize = 1f + fPlus - fTime * fPlus;
            }
            rtTransform.localScale = vDefSize * fSize;

            if (fTime >= 1f) break;
            yield return null;
        }
        if (bClick)
        {
            rtTransform.localScale = vDefSize * (1f + fPlus);
        }
        else
        {
            rtTransform.localScale = vDefSize;
        }
    }
    IEnumerator ClickAnimation()
    {
        float fTime = 0f;
        float fRate = 0f;

        float fDefR = 0.56f;
        float fDefG = 0.33f;
        float fDefB = 0.19f;

        float fR = 0.44f;
        float fG = 0.65f;
        float fB = 0.59f;

        while (isClick)
        {

            if (fTime >= 1f) fTime = 0f;
            // fTime climbs 1.5 per unscaled second and restarts at 0 after reaching 1, so
            // sin(π·fTime) rises and falls about every 0.67 s. At the peak the frame colour is the
            // default plus the offsets, for example red 0.56 + 0.44 = 1.
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 1.5f, 1f);
            fRate = Mathf.Sin(Mathf.PI * fTime);
            imgCardFrame.color = new Color(fDefR + fR * fRate, fDefG + fG * fRate, fDefB + fB * fRate);
            yield return null;
        }
    }
    public void OnDisable()
    {
        if(crClick != null)StopCoroutine(crClick);
    }
}
