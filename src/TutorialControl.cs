/*
 * Shows a paged tutorial panel. ShowTutorial picks a title and a list of text pages from the
 * localized string table, plus matching images for some kinds, and the Next and Back handlers step
 * an index through those pages. The text list sets the page count, and an image shows only while
 * the index is inside the image list, so image i goes with text page i. Stepping past either end
 * closes the panel instead of wrapping around. The kind last shown is kept so the separate
 * tutorial button can reopen it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CC;

public class TutorialControl : FontMgr
{
    /// <summary>
    /// Text pages for the current tutorial; the valid range for tutorialTextListPos is 0 to Count -
    /// 1.
    /// </summary>
    List<string> tutorialTextList = new List<string>();

    public GameObject goTutorial;
    public GameObject goTutoBackButton;
    public GameObject goTutoNextButton;
    public Text textTitle;
    public Text TextTutorial;

    /// <summary>
    /// Sprites indexed in step with tutorialTextList. This list can be shorter than the text list
    /// and is empty for most kinds, so later pages then show no image.
    /// </summary>
    List<Sprite> tutorialImageList = new List<Sprite>();
    public Image imgTutorial;

    /// <summary>
    /// Index of the page on screen. ShowTutorial resets it to 0, Next and Back move it by one, and
    /// the panel closes once it leaves 0..Count-1.
    /// </summary>
    int tutorialTextListPos = 0;

    public GameObject goTutorialButton;
    /// <summary>
    /// Last kind passed to ShowTutorial, replayed by ClickTutorialButton.
    /// </summary>
    TutorialKinds nowTutorialKind;

    public void Start()
    {
        // Both text components go into the inherited listText before FontConvert runs, so the
        // title and the body are included in that conversion.
        listText.Add(textTitle);
        listText.Add(TextTutorial);
        FontConvert();
    }
    public void ClickTutorialButton()
    {
        // Restarts the remembered tutorial from its first page rather than resuming the page last
        // seen.
        ShowTutorial(nowTutorialKind);
    }
    public void ShowTutorial(TutorialKinds tutorialKind)
    {
        nowTutorialKind = tutorialKind;
        // The reopen button may be unassigned in the scene, so it is only shown when set.
        if (goTutorialButton != null)
        {
            goTutorialButton.SetActive(true);
        }
        goTutorial.SetActive(true);

        // Both nav buttons are hidden and the lists and image cleared first, so nothing from a
        // previous tutorial leaks into this one; the real button state is set after the switch.
        goTutoBackButton.SetActive(false);
        goTutoNextButton.SetActive(false);

        tutorialTextList.Clear();

        tutorialImageList.Clear();
        if (imgTutorial != null)
        {
            imgTutorial.gameObject.SetActive(false);
        }

        tutorialTextListPos = 0;

        // Each case sets the title and appends pages. A kind with no case leaves the previous
        // title and text on screen and both lists empty, so no Next button appears.
        switch (tutorialKind)
        {
            case TutorialKinds.eEventByRush:
                // 러시이벤트로 진입하는 튜토
                textTitle.text = BData.GetStrings("UI0113");
                tutorialTextList.Add(BData.GetStrings("ui_tuto_rush_event"));
                TextTutorial.text = tutorialTextList[0];

                break;
            case TutorialKinds.eBattleMode:
                // 이벤트에서 러시모드 입장 튜토
                tutorialTextListPos = 0;
                goTutoNextButton.SetActive(false);
                goTutoBackButton.SetActive(false);

                textTitle.text = BData.GetStrings("UI0356");
                tutorialTextList.Add(BData.GetStrings("UI0357") + BData.GetStrings("ui_rush") + ":\n" + BData.GetStrings("ui_tuto_rush_mode"));
                TextTutorial.text = tutorialTextList[0];

                break;
            case TutorialKinds.eCorruptedHero:
                // 타락한 용사 진입 튜토
                textTitle.text = BData.GetStrings("ui_fallen_hero");      // 타락한 용사
                tutorialTextList.Add(BData.GetStrings("ui_tutorial_corruptedhero"));
                tutorialTextList.Add(BData.GetStrings("ui_tutorial_corruptedhero2"));
                // The only kind with images: two sprites for two text pages, so each page gets its
                // own picture.
                tutorialImageList.Add(ResourceMgr.GetEtcSprite("prisonertuto01"));
                tutorialImageList.Add(ResourceMgr.GetEtcSprite("prisonertuto02"));
                TextTutorial.text = tutorialTextList[0];
                break;
            case TutorialKinds.eRushModeLastDay:

                // 러시모드 이벤트 최후의 날 튜토리얼
                textTitle.text = BData.GetStrings("ui_judgementday");        // 최후의 날
                tutorialTextList.Add(BData.GetStrings("ui_tuto_judgementday"));
                TextTutorial.text = tutorialTextList[0];

                break;
            case TutorialKinds.eRushModeActionCard:
                textTitle.text = BData.GetStrings("UI0225");
                // Same three pages as eActionCard, but the first page also carries the rush mode
                // text after a blank line.
                tutorialTextList.Add(BData.GetStrings("UI0226") + "\n\n" + BData.GetStrings("ui_tuto_rush_mode"));
                tutorialTextList.Add(BData.GetStrings("UI0227"));
                tutorialTextList.Add(BData.GetStrings("UI0228"));
                TextTutorial.text = tutorialTextList[0];

                break;
            case TutorialKinds.eActionCard:
                textTitle.text = BData.GetStrings("UI0225");
                tutorialTextList.Add(BData.GetStrings("UI0226"));
                tutorialTextList.Add(BData.GetStrings("UI0227"));
                tutorialTextList.Add(BData.GetStrings("UI0228"));
                TextTutorial.text = tutorialTextList[0];

                break;
            case TutorialKinds.eDungeon:
                textTitle.text = BData.GetStrings("UI0231");
                tutorialTextList.Add(BData.GetStrings("UI0232"));
                TextTutorial.text = tutorialTextList[0];

                break;
            case TutorialKinds.eBattleRewardByRush:
                textTitle.text = BData.GetStrings("UI0240");
                tutorialTextList.Add(BData.GetStrings("UI0241"));
                tutorialTextList.Add(BData.GetStrings("ui_tuto_bunch"));
                TextTutorial.text = tutorialTextList[0];

                break;
            case TutorialKinds.eBattleReward:
                textTitle.text = BData.GetStrings("UI0240");
                tutorialTextList.Add(BData.GetStrings("UI0241"));
                tutorialTextList.Add(BData.GetStrings("UI0242"));
                TextTutorial.text = tutorialTextList[0];

                break;
            case TutorialKinds.eMonsterSet:
                textTitle.text = BData.GetStrings("UI0243");
                tutorialTextList.Add(BData.GetStrings("UI0244"));
                TextTutorial.text = tutorialTextList[0];

                break;
            case TutorialKinds.eBattle:
                textTitle.text = BData.GetStrings("UI0245");
                tutorialTextList.Add(BData.GetStrings("UI0246"));
                TextTutorial.text = tutorialTextList[0];

                break;
            case TutorialKinds.eDungeonSet:
                textTitle.text = BData.GetStrings("UI0247");
                tutorialTextList.Add(BData.GetStrings("UI0248"));
                TextTutorial.text = tutorialTextList[0];

                break;
            case TutorialKinds.eRoomSpecialModiList:
                textTitle.text = BData.GetStrings("UI0249");
                tutorialTextList.Add(BData.GetStrings("UI0250"));
                TextTutorial.text = tutorialTextList[0];

                break;
            case TutorialKinds.eRoomSpecialModi:
                textTitle.text = BData.GetStrings("UI0249");
                tutorialTextList.Add(BData.GetStrings("UI0251"));
                TextTutorial.text = tutorialTextList[0];

                break;
            case TutorialKinds.eMonsterSpeicalModiList:
                textTitle.text = BData.GetStrings("UI0252");
                tutorialTextList.Add(BData.GetStrings("UI0253"));
                TextTutorial.text = tutorialTextList[0];

                break;
            case TutorialKinds.eMonsterSpeicalModi:
                textTitle.text = BData.GetStrings("UI0252");
                // This case does not set the body text itself; the check after the switch shows
                // its single page.
                tutorialTextList.Add(BData.GetStrings("UI0254"));
                break;
        }
        // Shows page 0 for every kind that added at least one page, which covers cases that skip
        // it inside the switch.
        if (tutorialTextList.Count > 0)
        {
            TextTutorial.text = tutorialTextList[0];
        }
        // Image pages use top-left alignment; Next and Back switch to top-center on pages without
        // an image.
        if (tutorialImageList.Count > 0)
        {
            imgTutorial.sprite = tutorialImageList[0];
            TextTutorial.alignment = TextAnchor.UpperLeft;
            imgTutorial.gameObject.SetActive(true);
        }
        // Next appears only when there is a second page. eActionCard adds 3 texts, so Next shows;
        // eDungeon adds 1, so it stays hidden.
        goTutoNextButton.SetActive((tutorialTextList.Count > 1 || tutorialImageList.Count > 1));
        goTutoBackButton.SetActive(false);
    }
    public void CloseTutorial()
    {
        goTutorial.SetActive(false);
    }
    public void OnClickTutorialNextButton()
    {
        // Advances first, then checks bounds. Pressing Next on the last page makes pos equal
        // Count, which closes the panel instead of reading past the list.
        tutorialTextListPos++;
        if (tutorialTextListPos >= tutorialTextList.Count)
        {
            CloseTutorial();
            return;
        }
        TextTutorial.text = tutorialTextList[tutorialTextListPos];

        // Image i pairs with text i. With two images and two texts both pages show pictures, and
        // any page beyond the image list hides the image and centers the text.
        if (tutorialImageList.Count > tutorialTextListPos)
        {
            imgTutorial.sprite = tutorialImageList[tutorialTextListPos];
            imgTutorial.gameObject.SetActive(true);
            TextTutorial.alignment = TextAnchor.UpperLeft;
        }
        else
        {
            imgTutorial.gameObject.SetActive(false);
            TextTutorial.alignment = TextAnchor.UpperCenter;
        }

        // After any successful step forward pos is at least 1, so Back becomes available.
        if (tutorialTextListPos > 0)
        {
            goTutoBackButton.SetActive(true);
        }
        // Trace for three pages: going 0→1 shows Back, and going 1→2 hides Next because 2 == Count
        // - 1.
        if (tutorialTextListPos == tutorialTextList.Count - 1)
        {
            goTutoNextButton.SetActive(false);
        }
    }

    public void OnClickTutorialBackButton()
    {
        
        // Works like the Next handler in reverse: decrement, close when pos drops below 0,
        // otherwise redraw the text and image for the new index.
        tutorialTextListPos--;
        if (tutorialTextListPos < 0)
        {
            CloseTutorial();
            return;
        }
        TextTutorial.text = tutorialTextList[tutorialTextListPos];

        if (tutorialImageList.Count > tutorialTextListPos)
        {
            imgTutorial.sprite = tutorialImageList[tutorialTextListPos];
            imgTutorial.gameObject.SetActive(true);
            TextTutorial.alignment = TextAnchor.UpperLeft;
        }
        else
        {
            imgTutorial.gameObject.SetActive(false);
            TextTutorial.alignment = TextAnchor.UpperCenter;
        }

        // Stepping back always leaves a later page, so Next is shown again; Back hides once page 0
        // is reached.
        goTutoNextButton.SetActive(true);
        if (tutorialTextListPos == 0)
        {
            goTutoBackButton.SetActive(false);
        }
    }
}
