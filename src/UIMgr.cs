/*
 * Manages a stack of UI pages above a root page and plays interface sounds and music. Register
 * puts a new page on top: walking down, it turns off input and the component on lower pages until
 * it meets one already off, then gives the new canvas the root's camera, sorting layer and a
 * higher sorting order. RemovePopup and RemoveTop pop a page, destroy it, refocus the new top,
 * re-enable pages downward until one is already on, and call Focused on the new top. AddPage loads
 * a prefab and registers it, and the message, scene change and coroutine helpers are built on it.
 * All of this state is static; Awake sets single.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(AudioSource))]
public class UIMgr : UIPage
{
	// interface
	public static UIMgr single = null;
	/// <summary>
	/// Page that currently takes input: the top of listPage, or single when the list is empty.
	/// </summary>
	public static UIPage focused;

	// member field
	public static List<UIPage>		listPage	= new List<UIPage>();
    /// <summary>
    /// Static, so it keeps its value across scene loads, while Awake clears listPage each time.
    /// </summary>
    private static bool loadPackage = false;

    public Camera _uiCamera;
    public static Camera uiCamera;
    public static AudioSource musicAudioSource, fxAudioSource;
    /// <summary>
    /// For each clip name, the Time.timeSinceLevelLoad of its last play, used by PlaySoundOneShot
    /// to throttle repeats.
    /// </summary>
    public static Dictionary<string, float> dictPlayEffectList = new Dictionary<string, float>();
    protected override void Awake()
    {
        base.Awake();

        // Separate sources let music be stopped and volume-set without touching one-shot effects.
        musicAudioSource = gameObject.AddComponent<AudioSource>();
        fxAudioSource = gameObject.AddComponent<AudioSource>();

        single = this;

        focused = this;
        registered = true;

        // Pages registered in an earlier scene are dropped, so a new root starts with an empty
        // stack.
        listPage.Clear();

        if(!loadPackage)
        {
            loadPackage = true;
        }
    }

    protected override void Start()
    {
        base.Start();
        // Drag threshold of half a centimetre: dpi / 2.54 is pixels per cm, so at 320 dpi it is
        // 320 * 0.5 / 2.54 ≈ 62.99, truncated to 62 pixels.
        EventSystem.current.pixelDragThreshold = (int)(Screen.dpi * 0.5f / 2.54f);

        // With bSleepMode set the OS sleep setting applies; otherwise the screen never sleeps.
        Screen.sleepTimeout = GC.option.bSleepMode ? SleepTimeout.SystemSetting : SleepTimeout.NeverSleep;
    }

    public virtual void Resume()
    {

    }

	public static void Register(UIPage page, int nSortingOrder = -1)
	{
		page.registered = true;

		// 전 화면비활성화
		for( int nIndex = listPage.Count - 1 ; nIndex >= -1 ; nIndex-- )
		{
            UIPage	pageFocused = nIndex<0 ? single : listPage[nIndex];

            if( !pageFocused.enabled )
                break;

            GraphicRaycaster gr = pageFocused.GetComponent<GraphicRaycaster>();
            gr.enabled = false;

            if( nIndex > -1 )
                pageFocused.enabled = false;
        }

        // 현재 화면 활성화
        focused = page;

        // Copies the camera and sorting layer from the root canvas so the page renders in the same
        // space.
        focused.GetComponent<Canvas>().worldCamera = single.GetComponent<Canvas>().worldCamera;
        focused.GetComponent<Canvas>().sortingLayerID = single.GetComponent<Canvas>().sortingLayerID;
        // The default order stacks each page above the last: with 2 pages already registered the
        // new one gets 10000 + 20 + 10 = 10030.
        if(nSortingOrder == -1)
            focused.GetComponent<Canvas>().sortingOrder = 10000 + (listPage.Count * 10) + 10;
        else
            focused.GetComponent<Canvas>().sortingOrder = nSortingOrder;

        focused.GetComponent<CanvasScaler>().matchWidthOrHeight = 0.5f;

        // add
        listPage.Add(page);
	}

    public static void RemovePopup(UIPage page)
    {
        if(page == null)
            return;

        listPage.Remove(page);
        Destroy(page.gameObject);

        int nPageCount = listPage.Count;
        if(nPageCount>0)
            focused = listPage[nPageCount - 1];
        else
            focused = UIMgr.single;

        // From the new top downward, only the focused page gets its raycaster back. Pages are
        // re-enabled until one that was already enabled, which marks where Register's earlier
        // disabling stopped.
        for( int nIndex = listPage.Count - 1 ; nIndex > -2 ; nIndex-- )
        {
            UIPage pageFocused = nIndex<0 ? UIMgr.single : listPage[nIndex];

            GraphicRaycaster gr = pageFocused.GetComponent<GraphicRaycaster>();
            gr.enabled = pageFocused == focused;

            if( pageFocused.enabled == true )
                break;

            if( nIndex > -1 )
                pageFocused.enabled = true;
        }

        // Lets the page that regained focus refresh itself.
        focused.Focused();
        return;
    }

    public static void RemoveTop(bool isPlay = true, string stringSound = "")
    {
        if(isPlay)
        {
            // An empty name falls back to the "cancel" sound.
            if(stringSound != string.Empty)
                PlaySoundOneShot(stringSound);
            else
                PlaySoundOneShot("cancel");
        }

        UIPage page = null;
        // Unlike RemovePopup, this pops whatever page is focused rather than a given one.
        page = focused;

        if(page == null)
            return;

        listPage.Remove(page);
        Destroy(page.gameObject);

        int nPageCount = listPage.Count;
        if(nPageCount > 0)
            focused = listPage[nPageCount - 1];
        else
            focused = single;

        for( int nIndex = listPage.Count - 1 ; nIndex > -2 ; nIndex-- )
        {
            UIPage	pageFocused = nIndex<0 ? single : listPage[nIndex];

            GraphicRaycaster gr = pageFocused.GetComponent<GraphicRaycaster>();
            gr.enabled = pageFocused == focused;
            
            if(pageFocused.enabled)
                break;

            if(nIndex>-1)
                pageFocused.enabled = true;
        }

        focused.Focused();
        return;
    }

    public static UIPage AddPage(string strName, bool isPlaying = true)
    {
        return AddPage(strName, "popup_open", isPlaying);
    }

	public static UIPage AddPage(string strName, string audioClipName, bool isPlaying = true)
	{
        if(isPlaying)
            PlaySoundOneShot(audioClipName);

        // Loads the prefab by name. If the instance has no UIPage, null is returned and nothing is
        // registered.
        GameObject	popup = Instantiate(ResourceMgr.GetEtcPrefab(strName));

		// get control
		UIPage	page = popup.GetComponent<UIPage>();
		if( page == null )
			return null;

		Register(page);
		return page;
	}

    public static void PlaySoundOneShot(string strName, float timeGap = 0.15f)
    {
        if(fxAudioSource == null)
            return;

        // When the effects source is idle no throttle is needed, so the history is wiped; this
        // also keeps the dictionary from growing without bound.
        if(fxAudioSource.isPlaying == false)
        {
            dictPlayEffectList.Clear();
        }

        AudioClip audioClip = ResourceMgr.GetAudio(strName);
        if(audioClip == null)
        {
            return;
        }

        if(dictPlayEffectList.ContainsKey(strName) == false)
        {
            dictPlayEffectList.Add(strName, 0.0f);
        }
        else
        {
            // Throttle example: a name played at 2.00 s is skipped at 2.10 because 2.00 + 0.15 >
            // 2.10, and it plays again at 2.20.
            if((dictPlayEffectList[strName] + timeGap) > Time.timeSinceLevelLoad)
            {
                return;
            }
        }

        dictPlayEffectList[strName] = Time.timeSinceLevelLoad;

        fxAudioSource.PlayOneShot(audioClip, GC.option.fEffectVolume);
    }

    public static void PlayMusic(string strName)
    {
        if(musicAudioSource == null)
            return;

        musicAudioSource.loop = true;
        AudioClip audioClip = ResourceMgr.GetAudio(strName);
        if(audioClip == null)
            return;

        // Asking for the clip already loaded, matched by its asset name against the key, returns
        // without restarting it.
        if(musicAudioSource.clip != null && musicAudioSource.clip.name == strName)
            return;

        musicAudioSource.clip = audioClip;
        // ChangeVolume sets only the music source; effects read fEffectVolume on each play.
        ChangeVolume();
        musicAudioSource.Play();
    }

    public static void ChangeVolume()
    {
        musicAudioSource.volume = GC.option.fBgmVolume;
    }

    public static void StopMusic()
    {
        musicAudioSource.Stop();
    }

	public static void SetMsg(string strMsg, bool bConfirm = true, bool bClose = false, string strCmd = "", bool isPlaying = true)
	{
		PopupMsg popup = (PopupMsg)AddPage("PopupMsg", isPlaying);
		popup.SetMsg(strMsg, bConfirm, bClose, strCmd);
	}

    public static void SetYesOrNo(string cmd, string strMsg, bool canClose = false, bool isPlaying = true, object obj = null)
    {
        PopupMsg popup = AddPage("PopupMsg", isPlaying) as PopupMsg;
        popup.SetYesNo(cmd, strMsg, canClose, obj);
        return;
    }

    public static PopupMsg GetMsg()
    {
        PopupMsg popup = (PopupMsg)AddPage("PopupMsg");
        return popup;
    }

	public static void ChangeScene(string strScene, float fFadeOut, float fFadeIn, Color colorFade)
	{
		// Passes false, so no open sound plays, unlike the other popups.
		PopupSceneChanger popup = (PopupSceneChanger)AddPage("PopupSceneChanger", false);
		popup.SetScreenChange(strScene, fFadeOut, fFadeIn, colorFade);
	}

    /// <summary>
    /// Coroutine that must be run with StartCoroutine; the scene change starts fWait seconds later
    /// in scaled time.
    /// </summary>
    public static IEnumerator WaitAndChangeScene(float fWait, string strScene, float fFadeOut, float fFadeIn, Color colorFade)
    {
        yield return new WaitForSeconds(fWait);
        ChangeScene(strScene, fFadeOut, fFadeIn, colorFade);
        yield break;
    }

    public static IEnumerator WaitAndPlayMusic(float fWait, string strName)
    {
        yield return new WaitForSeconds(fWait);
        PlayMusic(strName);
    }
}
