/*
 * Options page that shows and edits the shared GC.option settings. Each switch handler plays a
 * click, flips or sets its option, and calls a matching refresh method that redraws the switch
 * from the stored value. Awake loads the labels and seeds the sliders and the cards-per-page cycle
 * from the saved options. It then runs every refresh method once so the switches match the stored
 * state. Sliders write straight into GC.option and pass the change on to pageDefence when it
 * exists, but nothing is saved until OnClose writes the option data and calls UIMgr.RemoveTop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class pageOption : UIPage
{
    public Toggle toggleDamage;
    public Toggle toggleMusicSound;
    public Toggle toggleEffectSound;
    public Toggle toggleGentleman;
    public Toggle toggleShowPowerDesc;
    public Toggle toggleShowBuff;
    public Toggle toggleShowEffect;
    public Toggle toggleAutoGold;
    public Toggle toggleAutoSoul;
    public Toggle toggleSleepMode;

    public Slider sliderMusic;
    public Slider sliderEffect;

    public Text textPower;
    public Text textDamage;
    public Text textBGM;
    public Text textFX;
    public Text textGentleman;
    public Text textBuff;
    public Text textEffect;
    public Text textAutoGold;
    public Text textAutoSoul;

    public Text textOnePage;
    public Text textOnePageCount;
    /// <summary>
    /// Allowed cards-per-page values, filled in Awake; nIdx is the position of the current choice
    /// in this list, and RefreshOnePageText keeps it in range.
    /// </summary>
    List<int> listOnePage = new List<int>();
    int nIdx = 0;

    public Text textSleepMode;

    public Text textTitle;
    public RectTransform rtTitle;
    public RectTransform rtRetire;
    public GameObject goTutorial;
    public Text textTutoTitle;
    public Text textTutoText;

    protected override void Awake()
    {
        base.Awake();

        // The sliders are seeded before the refresh calls below because the music and effect
        // switch states are derived from these volumes, not stored separately.
        sliderMusic.value = GC.option.fBgmVolume;
        sliderEffect.value = GC.option.fEffectVolume;

        textBGM.text = BData.GetStrings("UI0137");
        textFX.text = BData.GetStrings("UI0138");
        textGentleman.text = BData.GetStrings("UI0287");
        textDamage.text = BData.GetStrings("UI0295");
        textPower.text = BData.GetStrings("UI0302");
        textBuff.text = BData.GetStrings("UI0315");
        textEffect.text = BData.GetStrings("UI0339");
        textTitle.text = BData.GetStrings("UI0353");
        textTutoTitle.text = BData.GetStrings("UI0353");
        textTutoText.text = BData.GetStrings("UI0354");
        textAutoGold.text = BData.GetStrings("ui_auto_get_gold");
        textAutoSoul.text = BData.GetStrings("ui_auto_get_soul");
        textOnePage.text = BData.GetStrings("ui_one_page_card");
        textSleepMode.text = BData.GetStrings("ui_sleep_mode");

        // This order is the cycling order of ChangeOnePage: 5, 15, 25, 50, then back to 5.
        listOnePage.Add(5);
        listOnePage.Add(15);
        listOnePage.Add(25);
        listOnePage.Add(50);

        // IndexOf returns -1 when the saved count is not one of the four values, e.g. 20.
        // RefreshOnePageText then falls back to index 0 and overwrites the option with 5.
        nIdx = listOnePage.IndexOf(GC.option.nOnPageCount);
        RefreshOnePageText();

        goTutorial.SetActive(false);

        // Syncs every switch's look to the loaded options once, since the handlers only redraw
        // after a click.
        toggleMusicStateChange();
        toggleEffectStateChange();
        toggleGentlemanChange();
        toggleShowDamageText();
        toggleShowPowerText();
        toggleShowBuffText();
        toggleShowEffectText();
        toggleAutoGoldText();
        toggleAutoSoulText();
        toggleSleepModeChange();
    }

    public void CloseTutorial()
    {
        goTutorial.SetActive(false);
    }

    public void ShowTutorial()
    {
        goTutorial.SetActive(true);
    }

    /// <summary>
    /// Off means a black "On" image and the "pointer" child at x -50. On means the tinted colour
    /// and the pointer at x 0. The other refresh methods follow the same pattern for their own
    /// option and Toggle.
    /// </summary>
    void toggleAutoGoldText()
    {
        if (GC.option.bAutoGold == false)
        {
            toggleAutoGold.transform.Find("On").GetComponent<Image>().color = new Color(0, 0, 0);
            toggleAutoGold.transform.Find("pointer").transform.localPosition = new Vector3(-50, 0, 0);
        }
        else
        {
            toggleAutoGold.transform.Find("On").GetComponent<Image>().color = new Color(0.34f, 0.25f, 0.72f);
            toggleAutoGold.transform.Find("pointer").transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    void toggleAutoSoulText()
    {
        if (GC.option.bAutoSoul == false)
        {
            toggleAutoSoul.transform.Find("On").GetComponent<Image>().color = new Color(0, 0, 0);
            toggleAutoSoul.transform.Find("pointer").transform.localPosition = new Vector3(-50, 0, 0);
        }
        else
        {
            toggleAutoSoul.transform.Find("On").GetComponent<Image>().color = new Color(0.34f, 0.25f, 0.72f);
            toggleAutoSoul.transform.Find("pointer").transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    void toggleShowBuffText()
    {
        if (GC.option.bShowBuffText == false)
        {
            toggleShowBuff.transform.Find("On").GetComponent<Image>().color = new Color(0, 0, 0);
            toggleShowBuff.transform.Find("pointer").transform.localPosition = new Vector3(-50, 0, 0);
        }
        else
        {
            toggleShowBuff.transform.Find("On").GetComponent<Image>().color = new Color(0.34f, 0.25f, 0.72f);
            toggleShowBuff.transform.Find("pointer").transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    void toggleShowEffectText()
    {
        if (GC.option.bShowEffect == false)
        {
            toggleShowEffect.transform.Find("On").GetComponent<Image>().color = new Color(0, 0, 0);
            toggleShowEffect.transform.Find("pointer").transform.localPosition = new Vector3(-50, 0, 0);
        }
        else
        {
            toggleShowEffect.transform.Find("On").GetComponent<Image>().color = new Color(0.34f, 0.25f, 0.72f);
            toggleShowEffect.transform.Find("pointer").transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    void toggleShowPowerText()
    {
        if (GC.option.bShowPowerDesc == false)
        {
            toggleShowPowerDesc.transform.Find("On").GetComponent<Image>().color = new Color(0, 0, 0);
            toggleShowPowerDesc.transform.Find("pointer").transform.localPosition = new Vector3(-50, 0, 0);
        }
        else
        {
            toggleShowPowerDesc.transform.Find("On").GetComponent<Image>().color = new Color(0.34f, 0.25f, 0.72f);
            toggleShowPowerDesc.transform.Find("pointer").transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    void toggleShowDamageText()
    {
        if (GC.option.bShowDmageText == false)
        {
            toggleDamage.transform.Find("On").GetComponent<Image>().color = new Color(0, 0, 0);
            toggleDamage.transform.Find("pointer").transform.localPosition = new Vector3(-50, 0, 0);
        }
        else
        {
            toggleDamage.transform.Find("On").GetComponent<Image>().color = new Color(0.34f, 0.25f, 0.72f);
            toggleDamage.transform.Find("pointer").transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Unlike the boolean switches, music counts as on whenever its volume is non-zero. The
    /// Toggle's isOn is also set here so it agrees with the slider.
    /// </summary>
    void toggleMusicStateChange()
    {
        if (GC.option.fBgmVolume == 0)
        {
            toggleMusicSound.transform.Find("On").GetComponent<Image>().color = new Color(0, 0, 0);
            toggleMusicSound.transform.Find("pointer").transform.localPosition = new Vector3(-50, 0, 0);
            toggleMusicSound.isOn = false;
        }
        else
        {
            toggleMusicSound.transform.Find("On").GetComponent<Image>().color = new Color(0.34f, 0.25f, 0.72f);
            toggleMusicSound.transform.Find("pointer").transform.localPosition = new Vector3(0, 0, 0);
            toggleMusicSound.isOn = true;
        }
    }

    void toggleEffectStateChange()
    {
        if (GC.option.fEffectVolume == 0)
        {
            toggleEffectSound.transform.Find("On").GetComponent<Image>().color = new Color(0, 0, 0);
            toggleEffectSound.transform.Find("pointer").transform.localPosition = new Vector3(-50, 0, 0);
            toggleEffectSound.isOn = false;
        }
        else
        {
            toggleEffectSound.transform.Find("On").GetComponent<Image>().color = new Color(0.34f, 0.25f, 0.72f);
            toggleEffectSound.transform.Find("pointer").transform.localPosition = new Vector3(0, 0, 0);
            toggleEffectSound.isOn = true;
        }
    }

    void toggleGentlemanChange()
    {
        if (GC.option.bGentleman == false)
        {
            toggleGentleman.transform.Find("On").GetComponent<Image>().color = new Color(0, 0, 0);
            toggleGentleman.transform.Find("pointer").transform.localPosition = new Vector3(-50, 0, 0);
        }
        else
        {
            toggleGentleman.transform.Find("On").GetComponent<Image>().color = new Color(0.34f, 0.25f, 0.72f);
            toggleGentleman.transform.Find("pointer").transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    void toggleSleepModeChange()
    {
        if (GC.option.bSleepMode == false)
        {
            toggleSleepMode.transform.Find("On").GetComponent<Image>().color = new Color(0, 0, 0);
            toggleSleepMode.transform.Find("pointer").transform.localPosition = new Vector3(-50, 0, 0);
        }
        else
        {
            toggleSleepMode.transform.Find("On").GetComponent<Image>().color = new Color(0.34f, 0.25f, 0.72f);
            toggleSleepMode.transform.Find("pointer").transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Flips the stored option rather than reading the Toggle, then redraws; the other boolean
    /// handlers use the same flip-and-redraw steps.
    /// </summary>
    public void toggledAutoGold()
    {
        UIMgr.PlaySoundOneShot("click");
        GC.option.bAutoGold = !GC.option.bAutoGold;
        toggleAutoGoldText();
    }

    public void toggledAutoSoul()
    {
        UIMgr.PlaySoundOneShot("click");
        GC.option.bAutoSoul = !GC.option.bAutoSoul;
        toggleAutoSoulText();
    }

    public void toggledShowEffectDesc()
    {
        UIMgr.PlaySoundOneShot("click");
        GC.option.bShowEffect = !GC.option.bShowEffect;
        toggleShowEffectText();
    }

    public void toggledShowBuffDesc()
    {
        UIMgr.PlaySoundOneShot("click");
        if (GC.option.bShowBuffText == true) GC.option.bShowBuffText = false;
        else GC.option.bShowBuffText = true;
        toggleShowBuffText();
    }

    public void toggledShowPowerDesc()
    {
        UIMgr.PlaySoundOneShot("click");
        if (GC.option.bShowPowerDesc == true) GC.option.bShowPowerDesc = false;
        else GC.option.bShowPowerDesc = true;
        toggleShowPowerText();
    }

    public void toggledShowDamageMode()
    {
        UIMgr.PlaySoundOneShot("click");
        if (GC.option.bShowDmageText == true) GC.option.bShowDmageText = false;
        else GC.option.bShowDmageText = true;
        toggleShowDamageText();
    }

    /// <summary>
    /// Reads the Toggle's new isOn. Turning it on from silence restores full volume 1, and turning
    /// it off sets 0. Turning it on while the volume is already above 0 leaves the level unchanged.
    /// The slider and switch are then synced to the result, and UIMgr.ChangeVolume applies it.
    /// </summary>
    public void toggledMusicSound()
    {
        UIMgr.PlaySoundOneShot("click");
        if (toggleMusicSound.isOn == true && GC.option.fBgmVolume == 0) GC.option.fBgmVolume = 1;
        else if (toggleMusicSound.isOn == false) GC.option.fBgmVolume = 0;
        sliderMusic.value = GC.option.fBgmVolume;
        toggleMusicStateChange();
        UIMgr.ChangeVolume();
    }

    /// <summary>
    /// Same rules as toggledMusicSound, applied to the effect volume and without a
    /// UIMgr.ChangeVolume call.
    /// </summary>
    public void toggledEffectSound()
    {
        UIMgr.PlaySoundOneShot("click");
        if (toggleEffectSound.isOn == true && GC.option.fEffectVolume == 0) GC.option.fEffectVolume = 1;
        else if (toggleEffectSound.isOn == false) GC.option.fEffectVolume = 0;
        sliderEffect.value = GC.option.fEffectVolume;
        toggleEffectStateChange();
    }

    public void toggledGentlemanMode()
    {
        UIMgr.PlaySoundOneShot("click");
        if (GC.option.bGentleman == true) GC.option.bGentleman = false;
        else GC.option.bGentleman = true;
        toggleGentlemanChange();
    }

    /// <summary>
    /// Slider callback that stores the value, applies it through UIMgr.ChangeVolume and passes it
    /// to pageDefence when one exists. It also redraws the switch so that dragging to 0 shows it as
    /// off.
    /// </summary>
    public void ChangeBgmSoundVolume()
    {
        GC.option.fBgmVolume = sliderMusic.value;
        UIMgr.ChangeVolume();
        if (pageDefence.obj != null) pageDefence.obj.SetOptionValue();
        toggleMusicStateChange();
    }

    /// <summary>
    /// Effect counterpart of ChangeBgmSoundVolume; it does not call UIMgr.ChangeVolume.
    /// </summary>
    public void ChangeEffectSoundVolume()
    {
        GC.option.fEffectVolume = sliderEffect.value;
        if (pageDefence.obj != null) pageDefence.obj.SetOptionValue();
        toggleEffectStateChange();
    }

    public void toggledSleepMode()
    {
        UIMgr.PlaySoundOneShot("click");
        if (GC.option.bSleepMode == true) GC.option.bSleepMode = false;
        else GC.option.bSleepMode = true;
        toggleSleepModeChange();
    }


    protected override void Update()
    {
        base.Update();

        // Escape closes the page only while UIMgr reports it as focused, so the key does nothing
        // here while another page has focus.
        if (Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this) { OnClose(); }
    }

    public void OnClose()
    {
        UIMgr.PlaySoundOneShot("cancel");

        // Changes made on this page reach saved data only through this call.
        SaveManager.OptionDataSave();

        // Copies the auto-attack option into the running pageDefence, if there is one; no control
        // on this page edits isAutoMWAtk.
        if (pageDefence.obj != null)
            pageDefence.obj.bMWAutoAtk = GC.option.isAutoMWAtk;

        UIMgr.RemoveTop();
    }

    /// <summary>
    /// Resets an out-of-range nIdx to 0, then writes the chosen count back to GC.option and shows
    /// it formatted with N0 group separators.
    /// </summary>
    public void RefreshOnePageText()
    {
        if (nIdx < 0 || nIdx >= listOnePage.Count)
            nIdx = 0;

        GC.option.nOnPageCount = listOnePage[nIdx];
        textOnePageCount.text = listOnePage[nIdx].ToString("N0");
    }

    public void ChangeOnePage()
    {
        // Advances to the next count, wrapping from 50 at index 3 back to 5 at index 0.
        nIdx++;
        UIMgr.PlaySoundOneShot("click");
        if (nIdx >= listOnePage.Count) nIdx = 0;
        RefreshOnePageText();
    }
}
