/*
 * Congratulation popup that shows a title, a message and a list of lines, and closes on Escape or
 * OnClose. InitPopup hides every pooled text element, writes all lines into listText[0] separated
 * by blank lines, and shows only that element.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class popupCongratulation : UIPage {
    public List<Text> listText;
    public Text textMsg;
    public Text textTitle;

    /// <summary>
    /// While the list is not empty this returns listText[0], activating it first if it is hidden.
    /// </summary>
    Text nextText {
        get {
            if (listText.Count > 0) {
                if (listText[0].gameObject.activeSelf == false) {
                    listText[0].gameObject.SetActive(true);
                }
                return listText[0];
            }

            GameObject go = Instantiate(listText[0].gameObject);
            go.transform.SetParent(listText[0].transform.parent);
            go.transform.localScale = new Vector2(1, 1);
            go.transform.localPosition = new Vector2(0, 0);
            Text text = go.GetComponent<Text>();
            listText.Add(text);
            text.gameObject.SetActive(true);
            return text;
        }
    }

    protected override void Awake() {
        base.Awake();
    }

    public void InitPopup(string strTitle, string strMsg, List<string> listStr) {
        // Hides every pooled text first so text from an earlier call does not stay visible.
        for (int i = 0; i < listText.Count; i++) {
            listText[i].gameObject.SetActive(false);
        }

        textTitle.text = strTitle;
        textMsg.text = strMsg;
        listText[0].text = string.Empty;
        // Puts a blank line between entries but none after the last, e.g. [a, b] becomes "a\n\nb";
        // an empty list leaves the text empty.
        for (int i = 0; i < listStr.Count; i++) {
            listText[0].text += listStr[i];
            if (i < listStr.Count - 1) {
                listText[0].text += "\n\n";
            }
        }
        listText[0].gameObject.SetActive(true);

    }


    protected override void Update() {
        base.Update();
        // Escape closes the popup only while it is the focused page.
        if (Input.GetKeyDown(KeyCode.Escape))
            if (UIMgr.focused == this) {
                OnClose();
            }
    }



    public void OnClose() {
        UIMgr.RemoveTop(true);
    }
}
