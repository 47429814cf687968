/*
 * Builds the in-game menu. Awake labels each entry with a localized string and shows the build
 * version. Start makes the monster and prisoner entries non-interactable when the dungeon UI type
 * is eStartOption. Each GUI handler opens another page, forwards to the defence page, or asks for
 * confirmation. The GoToMain, Quit and Retire confirmations go through the shared message popup,
 * whose Yes handler acts on those command strings. The inquiry handler builds a mailto link that
 * carries device details.
 */
using UnityEngine;
using UnityEngine.UI;
using CC;

public class PopupMenu : UIPage
{
    public RectTransform rtBG;
    public Text textBuildVersion;
    public ScrollItemMenu itemMonster;
    public ScrollItemMenu itemBattleInfo;
    public ScrollItemMenu itemPrisoner;
    public ScrollItemMenu itemTortureTool;
    public ScrollItemMenu itemRecipe;
    public ScrollItemMenu itemDifficult;
    public ScrollItemMenu itemQuest;
    public ScrollItemMenu itemRelic;
    public ScrollItemMenu itemOption;
    public ScrollItemMenu itemGiveUp;
    public ScrollItemMenu itemGotoTitle;
    public ScrollItemMenu itemExit;
    public ScrollItemMenu itemBook;
    public ScrollItemMenu itemService;
    public ScrollItemMenu itemDiscord;

    #region [Life Cycle]
    protected override void Awake()
    {
        base.Awake();

        this.textBuildVersion.text = GC.strVersion;

        itemMonster.Init(BData.GetStrings("UI0112"));
        itemBattleInfo.Init(BData.GetStrings("ui_battleinfo"));
        itemPrisoner.Init(BData.GetStrings("ui_have_prisoner"));
        itemTortureTool.Init(BData.GetStrings("ui_torturetool"));
        itemRecipe.Init(BData.GetStrings("UI0294"));
        itemDifficult.Init(BData.GetStrings("UI0347"));
        itemQuest.Init(BData.GetStrings("UI0047"));
        itemRelic.Init(BData.GetStrings("UI0200"));
        itemOption.Init(BData.GetStrings("UI0119"));
        itemGiveUp.Init(BData.GetStrings("UI0142"));
        itemGotoTitle.Init(BData.GetStrings("UI0135"));
        itemExit.Init(BData.GetStrings("UI0120"));
        itemBook.Init(BData.GetStrings("ui_book"));
        itemService.Init(BData.GetStrings("ui_inquire"));
        // The inquiry and Discord entries are hidden on wake, and the Discord entry gets no label
        // here.
        itemService.gameObject.SetActive(false);
        itemDiscord.gameObject.SetActive(false);
    }

    protected override void Start()
    {
        base.Start();

        if (GC.eDungeonUIType == UIActionType.eStartOption) //#49153. 옵션에서 들어온경우 처리
        {
            this.itemMonster.interactable = false;
            this.itemPrisoner.interactable = false;
        }
        else
        {
            this.itemMonster.interactable = true;
            this.itemPrisoner.interactable = true;
        }
    }

    protected override void Update()
    {
        base.Update();

        //Back Key
        if (Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this)
        {
            OnClose();
        }
    }
    #endregion

    #region [GUI]
    public void OnClick()
    {
        UIMgr.PlaySoundOneShot("popup_open", 0.15f); // 팝업 창 오픈 음원
    }

    public void ShowTortureToolList()
    {
        UIMgr.AddPage("PopupTortureTool");
    }

    public void ShowMonsterList()
    {
        // Only the monster list passes true as the second argument to Init; the prisoner list
        // below uses the default.
        PopupCardList result = UIMgr.AddPage("PopupCardList") as PopupCardList;
        result.Init(GC.GetPlayerMonsterListByUID(false), true);
    }

    public void ShowBattleInfo()
    {
        // This handler and the other defence-page handlers do nothing when no defence page
        // instance exists.
        if (pageDefence.obj != null)
        {
            pageDefence.obj.ShowBattleInfo();
        }
    }

    public void ShowPrisonerList()
    {
        PopupCardList result = UIMgr.AddPage("PopupCardList") as PopupCardList;
        result.Init(GC.GetPlayerPrisonerListByUID(false));
    }

    public void ShowRecipe()
    {
        if (pageDefence.obj != null)
        {
            pageDefence.obj.OnClickRecipeMenu();
        }
    }

    public void ShowDifficult()
    {
        if (pageDefence.obj != null)
        {
            pageDefence.obj.OnClickDifficultMenu();
        }
    }

    public void ShowQuest()
    {
        if (pageDefence.obj != null)
        {
            pageDefence.obj.OnClickQuestInvenMenu();
        }
    }

    public void ShowOption()
    {
        UIMgr.AddPage("PopupOption");
    }

    public void ShowBook()
    {
        PopupBook result = UIMgr.AddPage("PopupBook") as PopupBook;
        result.Init(false);
    }

    public void GotoMain()
    {
        // Only opens a yes/no box. The scene change happens in PopupMsg.ClickYes when the player
        // confirms "GoToMain", and Quit and Retire below work the same way.
        UIMgr.GetMsg().SetYesNo("GoToMain", BData.GetStrings("UI0136"));
    }

    public void OnQuit()
    {
        UIMgr.GetMsg().SetYesNo("Quit", BData.GetStrings("UI0131"));
    }

    public void OnRetire()
    {
        UIMgr.GetMsg().SetYesNo("Retire", BData.GetStrings("UI0143"));
    }

    public void ShowRelic()
    {
        if (pageDefence.obj != null)
        {
            pageDefence.obj.OnClickRelicInvenMenu();
        }
    }

    public void OnInquire()
    {
        // Only plays the click sound and does not call SendInquireMail.
        OnClick();
    }

    public void OnClose()
    {
        // Plays the popup sound before removing this page from the stack.
        OnClick();
        UIMgr.RemoveTop(true);
    }

    public void SendInquireMail()
    {
        string email = "support@studio.example";
        // Subject and body are escaped separately so that characters such as & or ? in the
        // localized text cannot break the mailto query string.
        string subject = EscapeURL("[" + BData.GetStrings("ui_inquire_title") + "]");
        string body = EscapeURL(BData.GetStrings("ui_pls_text") + "\n\n\n\n--------------\nDevice Model : " + SystemInfo.deviceModel
            + "\n\nDevice OS : " + SystemInfo.operatingSystem + "\n\nBuild Version : " + GC.strVersion + "\n\n--------------");
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    public string EscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    public void OnDiscord()
    {
        OnClick();
        Application.OpenURL("https://discord.gg/INVITE_CODE");
    }
    #endregion
}
