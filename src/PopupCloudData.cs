/*
 * Shows a popup that compares the save on this device with a cloud save and lets the player upload
 * to the cloud or replace the local save with the cloud one. SetState drives everything: each
 * state decides which buttons can be pressed, whether the preload button is visible and what the
 * cloud panel shows, and the loading and saving states also start a GPGSMgr request. Preload is
 * the only way out of ePrepare, and SetState is public, so other code can move the popup on once a
 * request finishes. CloudLoad swaps GC.current for SaveManager.cloudData, reprocesses shop
 * purchases the cloud save lacks, saves, and returns to the title scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using System;

public class PopupCloudData : UIPage {
    /// <summary>
    /// Set in Awake to the most recently awakened instance, so other code can reach the open popup.
    /// </summary>
    public static PopupCloudData obj;

    public Text textAccount;

    public Text textCloudSaveBtn;
    public Text textCloudLoadBtn;

    public Text textDeviceTitle;
    public Text textDeviceData;
    public Text textCloudTitle;
    public Text textCloudData;

    public Text textPreload;

    public Button btnCloudSave;
    public Button btnCloudLoad;

    public Button btnPreload;

    public Text textTitle;

    public enum State
    {
        /// <summary>
        /// Starting state before any cloud request; the value -1 keeps it apart from the zero-based
        /// states that follow.
        /// </summary>
        ePrepare = -1,
        eCloudLoading,
        eCloudLoadFailed,
        eCloudLoadReady,
        eCloudSaving,
        eCloudSaveFailed,
    }

    public State eState = State.ePrepare;
    

    


    protected override void Awake()
    {
        base.Awake();
        PopupCloudData.obj = this;

        

        textDeviceTitle.text = BData.GetStrings("UI0283");
        textCloudTitle.text = BData.GetStrings("UI0284");

        

        textCloudSaveBtn.text = BData.GetStrings("UI0273");
        textCloudLoadBtn.text = BData.GetStrings("UI0274");

        textPreload.text = "加载";
        
        if (GC.isVIP) {
            textTitle.text = "Cloud Data";
        } else {
            textTitle.text = "CloudData";
        }


    }

    protected override void Start()
    {
        base.Start();

         
        
        // Starting in ePrepare fills in the device summary, disables both cloud buttons and shows
        // only the preload button.
        SetState(State.ePrepare);
        textAccount.gameObject.SetActive(false);

    }

    protected override void Update()
    {
        base.Update();


        // Escape closes the popup only while it is the focused page, so a page stacked above it
        // gets the key instead.
        if (Input.GetKeyDown(KeyCode.Escape))
        if (UIMgr.focused == this) {
            OnClose();
        }
    }
    
    public void SetState(State _eState)
    {
        eState = _eState;
        // Loading needs a cloud save that has already been read, but saving is also allowed after
        // a failed read, so an upload still works when no cloud save could be read.
        btnCloudLoad.interactable = (eState == State.eCloudLoadReady);
        btnCloudSave.interactable = (eState == State.eCloudLoadFailed || eState == State.eCloudLoadReady);

        btnPreload.gameObject.SetActive(eState == State.ePrepare);
        
        switch (eState) {
        case State.ePrepare:
            
            textDeviceData.text = GetSaveDescription(GC.current);
            textCloudData.text = string.Empty;
            textCloudData.text = string.Empty;
            break;
        case State.eCloudLoading:
            // Without a login no fetch starts, and the popup stays in eCloudLoading with both
            // buttons disabled.
            if (GPGSMgr.isLogin == false) {
                UIMgr.SetMsg(BData.GetStrings("UI0282") + "\n" + "账号未登录，请登录游戏后重试", true, false, string.Empty, true);
            } else {
                textCloudData.text = BData.GetStrings("UI0276");
                GPGSMgr.single.CloudLoad();
            }
            break;
        case State.eCloudLoadFailed:
            textCloudData.text = BData.GetStrings("UI0275");
            break;
        case State.eCloudLoadReady:
            
            // A ready state with no cloud data calls SetState again with eCloudLoadFailed, which
            // re-runs the button rules for that state.
            if (SaveManager.cloudData != null) {
                textCloudData.text = GetSaveDescription(SaveManager.cloudData);
            } else {
                SetState(State.eCloudLoadFailed);
            }
            break;

        case State.eCloudSaving:
            textCloudData.text = BData.GetStrings("UI0279");
            GPGSMgr.single.CloudSave();
            break;
        case State.eCloudSaveFailed:
            
            // A failed save is shown as the ready state: both buttons are enabled again and the
            // cloud summary is shown again, or the popup drops to eCloudLoadFailed if there is no
            // cloud data.
            SetState(State.eCloudLoadReady);
            break;
        }
    }
    
    public void Preload()
    {
        // Acts only from ePrepare, so a second click cannot start another fetch while one is
        // running.
        if (eState != State.ePrepare)
            return;

        SetState(State.eCloudLoading);
    }
    
    public void CloudSave()
    {
        if (GPGSMgr.isLogin) {
            SetState(State.eCloudSaving);
        } else {
            UIMgr.SetMsg(BData.GetStrings("UI0282") + "\n" + "账号未登录，请登录游戏后重试", true, false, string.Empty, true);
        }
    }

    public void CloudLoad()
    {
        // Nothing to load until a cloud save has been fetched.
        if (SaveManager.cloudData == null)
            return;
        
        if (GPGSMgr.isLogin == false) {
            UIMgr.SetMsg(BData.GetStrings("UI0282") + "\n" + "账号未登录，请登录游戏后重试", true, false, string.Empty, true);
            return;
        }

        // GC.CheckCloudLoadTerms can veto the load; returning here leaves the current save
        // untouched.
        bool bCheckTerms = GC.CheckCloudLoadTerms();
        if (bCheckTerms == false)
            return;
        
        //增加物品的单独处理放在这里，为了对应 下载版无法使用内购物品的问题。


        List<CC.ShopID> listIDLost = new List<CC.ShopID>();
        // Collects shop IDs that the current save has and the cloud save lacks, e.g. current
        // {A,B,C} and cloud {A,B} give {C}. The scan runs only when the current save has more shop
        // entries, and it must happen before GC.current is replaced below.
        if (GC.current.dictShop.Count > SaveManager.cloudData.dictShop.Count) {
            List<CC.ShopID> listKeys = new List<CC.ShopID>();
            listKeys.AddRange(GC.current.dictShop.Keys);
            for (int i = 0; i < listKeys.Count; i++) {
                if (SaveManager.cloudData.dictShop.ContainsKey(listKeys[i]) == false) {
                    listIDLost.Add(listKeys[i]);
                }
            }
        }


        // From here on GC.current is the cloud save, and the option's preselected action card
        // positions are copied from it.
        GC.current = SaveManager.cloudData;
        GC.option.aryPreSelectActionCardPos = GC.current.aryPreSelectActionCardPos;
        
        // 避免玩家设置的设备与当前设备有所不一致
        GPGSMgr.single.SaveUserID();

        SaveManager.CheckCurrentSaveData();

        //增加再处理
        
        if (GC.isVIP == false && GPGSMgr.CheckUserID(GC.current.strAccountID)) {
            // For non-VIP players whose stored account ID passes GPGSMgr.CheckUserID, each lost
            // shop ID is run through Purchaser.RealProcess again against the newly loaded save.
            for (int i = 0; i < listIDLost.Count; i++) {
                Purchaser.single.RealProcess(Purchaser.single.GetIDFromShopID(listIDLost[i]), false);
            }
        }


        // Stores the loaded and adjusted save, then changes to the 1_Title scene.
        SaveManager.PlayerDataSave();




        UIMgr.ChangeScene("1_Title", 1f, 1f, Color.black);



    }

    public void OnClose()
    {
        UIMgr.RemoveTop(true);
    }
    
    /// <summary>
    /// Missing keys count as rebirth level 0 and exp 0. The level is shown one higher than stored,
    /// with progress as a whole percent, e.g. level 2 with 250 of 1000 needed exp reads "3 (25%)".
    /// The unit name and day are added only for an active save whose unit is set and whose dMWHP is
    /// above zero.
    /// </summary>
    public string GetSaveDescription(CC.SaveData data)
    {
        string strReturn = string.Empty;
        int nRebirthLv = 0;
        long nRebirthExp = 0;
        if (data.dictIntValues.ContainsKey(CC.ValueKey.eUserRebirthLv))
            nRebirthLv = (int)data.dictIntValues[CC.ValueKey.eUserRebirthLv];
        if (data.dictLongValues.ContainsKey(CC.ValueKey.eUserRebirthExp))
            nRebirthExp = (long)data.dictLongValues[CC.ValueKey.eUserRebirthExp];
        float fPer = (float)nRebirthExp / (float)GC.CalcNeedExpUserRebirth(nRebirthLv);

        strReturn += BData.GetStrings("UI0123") + " : " + (nRebirthLv + 1).ToString() + " (" + fPer.ToString("P0") + ")";
        if (data.bActive) {
            if (data.dataMW != null && (double)data.dMWHP > 0d) {
                strReturn += "\n\n";
                strReturn += BData.GetUnit(data.dataMW.sID).strName + " ~ D+" + data.nDay;
            }
        }

        return strReturn;
    }

}
