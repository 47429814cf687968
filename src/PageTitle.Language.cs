/*
 * Toggles the language list. Each click flips isShowLanguageList, and SettingLanguage then
 * refreshes the Beyond text, shows or hides the list, moves the button between two fixed
 * positions, and colors the entries.
 */
using UnityEngine;
using UnityEngine.UI;

using CC;

public partial class pageTitle : UIMgr
{
    public void OnclickLanuageButton()
    {
        isShowLanguageList = !isShowLanguageList;
        SettingLanguage();
    }

    void SettingLanguage()
    {
        BData.RefreshBeyondText();

        if (isShowLanguageList)
        {
            goLanguageList.SetActive(true);
            LanguageButton.transform.localPosition = new Vector2(10.0f, 90.0f);
            ImagelanguageList[3].gameObject.SetActive(false); //임시 비활성화
        }
        else
        {
            goLanguageList.SetActive(false);
            LanguageButton.transform.localPosition = new Vector2(10.0f, -135.0f);
        }

        for (int i = 0; i < ImagelanguageList.Length; i++)
        {
            // An entry's index in ImagelanguageList must equal the nLanguage option value for it
            // to be highlighted as selected.
            if (i == GC.option.nLanguage)
            {
                ImagelanguageList[i].color = LanguageListSelectColor;
            }
            else
            {
                ImagelanguageList[i].color = LanguageListDefaultColor;
            }
        }
    }
}
