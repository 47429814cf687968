/*
 * Represents one skill row with two exclusive toggles, change and remove, each drawn as a filled
 * or outlined round box that tints the background green or red. InitItem loads the skill name with
 * its grade, hides both boxes when the row is locked, and reports a preset change state to
 * pageDefence. OnChange and OnRemove flip one toggle, clear the other and report both states.
 * SetChange stores a replacement name, and Changing plays a one-second flip that swaps the text to
 * that name partway through.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using CC;

public class ScrollItemSkill : MonoBehaviour
{
    public Text textName;
    public RectTransform rt;
    public Image imgBG;
    public Image imgCheckBox;
    public Image imgRemoveBox;
    private bool bChangeClick;
    private bool bRemoveClick;
    private bool isLock;
    [HideInInspector]
    public SkillKey eKey;
    [HideInInspector]
    public int nIdx;
    private string strFixName;
    private Coroutine cr;
    /// <summary>
    /// Green tint for change; coRemove is the red tint, and with neither toggle on the background
    /// is fully transparent.
    /// </summary>
    private Color coChange = new Color(0f, 0.6f, 0.26666668f, 1f);
    private Color coRemove = new Color(0.9411765f, 0.1254902f, 0.1882353f, 1f);
    private string strTooltip = string.Empty;

    /// <summary>
    /// This setter gives change the colour priority and the remove setter gives remove priority;
    /// OnChange and OnRemove clear the other flag after setting one.
    /// </summary>
    private bool isChange
    {
        get
        {
            return bChangeClick;
        }
        set
        {
            bChangeClick = value;
            imgCheckBox.sprite = bChangeClick ? ResourceMgr.GetEtcSprite("roundbox") : ResourceMgr.GetEtcSprite("roundbox_line");
            imgBG.color = isChange ? coChange : isRemove ? coRemove : new Color(0f, 0f, 0f, 0f);
        }
    }
    
    private bool isRemove
    {
        get
        {
            return bRemoveClick;
        }
        set
        {
            bRemoveClick = value;
            imgRemoveBox.sprite = bRemoveClick ? ResourceMgr.GetEtcSprite("roundbox") : ResourceMgr.GetEtcSprite("roundbox_line");
            imgBG.color = isRemove ? coRemove : isChange ? coChange : new Color(0f, 0f, 0f, 0f);
        }
    }
    
    public void AllButtonOff()
    {
        this.imgCheckBox.gameObject.SetActive(false);
        this.imgRemoveBox.gameObject.SetActive(false);
    }

    public void InitItem(SkillKey _ekey, int _nIdx, bool isLock = false, bool bChange = false)
    {
        // The fields are written first and then fed back through the properties, so the setters
        // redraw both boxes and the background from the new values.
        this.bRemoveClick = false;
        this.bChangeClick = bChange;
        this.isChange = isChange;
        this.isRemove = isRemove;
        this.isLock = isLock;
        this.eKey = _ekey;
        this.nIdx = _nIdx;
        this.strFixName = string.Empty;
        this.textName.text = BData.GetSkill(_ekey).strName + "(" + GC.GetSkillGrade(BData.GetSkill(_ekey).nGrade) + ")";
        // The key is "SkillKey", then the enum name, then a comma; a member named X gives
        // "SkillKeyX,".
        this.strTooltip = "SkillKey" + this.eKey + ",";
        this.imgCheckBox.gameObject.SetActive(!isLock);
        this.imgRemoveBox.gameObject.SetActive(!isLock);
        gameObject.SetActive(true);

        // Only a preset change is reported at init, using the same inverted flags that OnChange
        // and OnRemove pass.
        if (this.isChange)
        {
            pageDefence.obj.SelectChnageSkill(this, !bChangeClick);
            pageDefence.obj.SelectRemoveSkill(this, !bRemoveClick);
        }
    }

    public void OnChange()
    {
        // Locked rows ignore clicks, which matches their hidden boxes.
        if (this.isLock)
        {
            return;
        }
        this.isChange = !this.isChange;
        if (this.isRemove)
        {
            this.isRemove = false;
        }
        pageDefence.obj.SelectChnageSkill(this, !bChangeClick);
        pageDefence.obj.SelectRemoveSkill(this, !bRemoveClick);
        UIMgr.PlaySoundOneShot("click", 0.15f);
    }

    public void OnRemove()
    {
        if (this.isLock)
        {
            return;
        }
        this.isRemove = !this.isRemove;
        if (this.isChange)
        {
            this.isChange = false;
        }
        pageDefence.obj.SelectChnageSkill(this, !bChangeClick);
        pageDefence.obj.SelectRemoveSkill(this, !bRemoveClick);
        UIMgr.PlaySoundOneShot("click", 0.15f);
    }

    public void ShowTooltip()
    {
        // No tooltip appears before InitItem has set a key or while pageDefence is not open.
        if (this.strTooltip.Length > 0 && pageDefence.obj != null)
        {
            GC.SetTooltip(this.strTooltip, this.rt, pageDefence.obj.rtTopBoard, false, null, 450f, true, false, false, false);
        }
    }

    public void SetChange(SkillKey _eKey)
    {
        this.strFixName = BData.GetSkill(_eKey).strName + "(" + GC.GetSkillGrade(BData.GetSkill(_eKey).nGrade) + ")";
    }

    public void Changing()
    {
        // Stops any flip already running, so two coroutines never rotate the text at once.
        if (this.cr != null)
        {
            base.StopCoroutine(this.cr);
        }
        this.cr = base.StartCoroutine(this.ChangeSkillAni());
    }

    private IEnumerator ChangeSkillAni()
    {
        float fTime = 0f;
        float fMaxRoX = 720f;
        float fRate = 0f;
        bool bChange = false;
        while (true)
        {
            // Uses unscaled time, so the flip also runs while timescale is 0; clamping at 1 bounds
            // the run to one second.
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1f);
            fRate = Easing.Quartic.Out(fTime);
            // Rotates the text up to 720 degrees about X, which is two full turns.
            this.textName.rectTransform.localRotation = Quaternion.Euler(fMaxRoX * fRate, 0f, 0f);
            // The name swaps once, when the eased rate first passes 0.5; with quartic out,
            // 1-(1-t)^4 reaches 0.5 at t ≈ 0.16.
            if ((double)fRate > 0.5 && !bChange)
            {
                this.textName.text = this.strFixName;
                bChange = true;
            }
            if (fRate == 1f)
            {
                break;
            }
            yield return null;
        }
        yield break;
    }
}
