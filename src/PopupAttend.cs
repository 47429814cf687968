/*
 * Runs a 28-day attendance (daily check-in) popup whose state lives in GC.current.listAttend as
 * "yyyyMMddHHmmss" strings, plus GC.dateTargetAttendTime. Start draws 14 day slots. It then
 * records a first check-in when the list is empty, or starts the countdown otherwise. Update
 * re-runs SetTime once per real second. When the remaining time reaches zero, SetTime calls
 * RecheckAttend, which shows the loading object and calls AddAttend. AddAttend appends a timestamp
 * once server time passes the next target, saves, hides loading and animates the new slot. At 28
 * entries the countdown stops and a clear message shows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class PopupAttend : UIPage
{



    /// <summary>
    /// Set in Awake, so it points to the most recently created popup.
    /// </summary>
    public static PopupAttend single = null;
    public List<ScrollItemAttend> listItem = null;
    public Text textTime = null;
    public GameObject goLoading = null;

	/// <summary>
	/// Time left until the next check-in, computed by SetTime from the last recorded entry.
	/// </summary>
	TimeSpan timeRemine = default(TimeSpan);
    /// <summary>
    /// Set by SetTime at 28 entries; it stops the countdown in Update.
    /// </summary>
    public bool isClear = false;

	public bool isFocuse
	{
		get
		{
			if (UIMgr.focused == this)		
				return true;
			
			return false;
		}
	}

    public bool isLoading
    {
        get
        {
            return goLoading.activeSelf;
        }
    }

    //------------------------------------------------

    protected override void Awake()
    {
		base.Awake ();
		single = this;
		textTime.fontSize = 50;
		// Loading starts hidden, so isLoading is false until RecheckAttend shows it.
		OffLoading ();

        if (pageTitle.obj != null) {
            pageTitle.obj.imgAttendBell.gameObject.SetActive(false);
        }
    }


    protected override void Start ()
	{
        base.Start ();

		RefreshAllMark ();

        // An empty list means no check-in yet, so the first day is recorded at once.
        if (GC.current.listAttend.Count == 0)
		{
			AddAttend ();
		}
		else
		{
			SetTime ();
		}

    }

	float fTime = 0;
    protected override void Update()
    {
        base.Update ();

        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if (UIMgr.focused == this)
                OnClose();
        }


        if (isClear)
            return;

		// Unscaled time keeps the countdown running even when Time.timeScale is zero.
		fTime += Time.unscaledDeltaTime;
		if (fTime >= 1.0f) {
			fTime = 0;
			// SetTime recomputes timeRemine from GC.dateServerTime, so this decrement only lasts
			// when SetTime returns early.
			timeRemine -= new TimeSpan(0,0,1);
			SetTime ();
		}
    }

    //-------------------------------------------------

	public void RecheckAttend()
	{ 
		// Acts only once the countdown has run out.
		if (timeRemine.TotalSeconds > 0)
			return;

        OnLoading();

        AddAttend ();
	}

    public void AddAttend()
    {
        if (GC.current.listAttend.Count == 28)
            return;

        DateTime dateServerTime = GC.dateServerTime;
        // Snapshot of the count, compared after the add to decide whether to save and animate.
        int count = GC.current.listAttend.Count;
        bool isAddCount = false;

        if (count == 0)
        {
            GC.current.listAttend.Add(dateServerTime.ToString("yyyyMMddHHmmss"));
            GC.dateTargetAttendTime = GC.GetNextAttendDateTime(dateServerTime);
        }
        else
        {
            string strLast = GC.current.listAttend[GC.current.listAttend.Count-1].ToString();
            DateTime lastDate = GC.ConvertStringToDateTime(strLast);
            lastDate = GC.GetNextAttendDateTime(lastDate);
            GC.dateTargetAttendTime = lastDate;

            // The next target is derived from the last entry, so a visit before that time adds
            // nothing.
            if(dateServerTime >= GC.dateTargetAttendTime)
            {
                GC.Log("출첵");
                GC.current.listAttend.Add(dateServerTime.ToString("yyyyMMddHHmmss"));
                GC.dateTargetAttendTime = GC.GetNextAttendDateTime(dateServerTime);
            }
        }

        if (count < GC.current.listAttend.Count)
        {
            SaveManager.PlayerDataSave();
            isAddCount = true;
        }

        if (isLoading)
            OffLoading();

        // The check animation plays only while this popup is the focused page.
        if (isAddCount && isFocuse)
        {
            StartLastCheckAni();
        }
    }

	public void OnClose()
	{
        UIMgr.RemoveTop ();
	}
	
    public void StartLastCheckAni()
    {
        // Maps the newest entry onto the 14 visible slots, e.g. 5 entries give index 4 and 20
        // entries give 20-14-1 = 5.
        int savedIndex = (GC.current.listAttend.Count <= 14) ? GC.current.listAttend.Count - 1 : (GC.current.listAttend.Count - 14 - 1);
        listItem[savedIndex].CheckAni();
    }

    //----------------------------------------------
    public void OnLoading()
	{
        goLoading.SetActive(true);
   }

	public void OffLoading()
	{
        goLoading.SetActive(false);
    }

	public void SetTime()
	{
		textTime.text = "--:--:--";

		if (GC.current.listAttend.Count >= 28) {
			isClear = true;
			textTime.text = BData.GetStrings ("ui_clear_attend_reward");
			textTime.fontSize = 30;
			return;
		}

		if (GC.current.listAttend.Count == 0)
			return;
		

		DateTime now = GC.dateServerTime;

		string strLast = GC.current.listAttend[GC.current.listAttend.Count-1].ToString();
		DateTime lastDate = GC.ConvertStringToDateTime(strLast);
		lastDate = GC.GetNextAttendDateTime (lastDate);

		timeRemine = lastDate - now;
		// Zero or negative means a check-in is due, so one is attempted right away.
		if (timeRemine.TotalSeconds <= 0) {
			textTime.text = "00:00:00";
			RecheckAttend ();
			return;
		}

		string strTime = string.Format ("{0:D2}:{1:D2}:{2:D2}" , 
			timeRemine.Hours , timeRemine.Minutes , timeRemine.Seconds);

		textTime.text = strTime;
	}
    //------------------------------------------
    public void RefreshAllMark()
    {
        int cxheckDay = GC.current.listAttend.Count;

        // The first page shows days 1–14; from 14 entries on, days 15–28 are shown.
        int startDay = (cxheckDay >= 14) ? 14 : 0;

        System.Random rand = new System.Random();

        for (int i = 0; i < 14; i++)
        {
            int day = (startDay + 1) + i;
            // With 3 entries, slots for days 1–3 are marked done and day 4 (3 == 3) is the next
            // one. The second argument is 10 up to day 14 and 20 after that, and the last three
            // are random offsets.
            listItem[i].Init(day, (day <=14) ? 10 : 20, (day-1 < cxheckDay), ((day-1) == cxheckDay), 
                rand.Next(-30,30), rand.Next(-10, 10), rand.Next(-10, 10));
        }
    }

}
