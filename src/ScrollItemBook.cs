/*
 * Shows one book entry with its name, description, icon and read progress. Awake registers the
 * texts with the inherited list that FontConvert processes in Start. Init fills the fields from
 * the player book data and locks the button until any prerequisite book is fully read.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CC;
using System.Collections.Generic;

public class ScrollItemBook : FontMgr
{
    PlayerBookData data;
    BookKey eKey;
    public Image imgBookIcon;
    public Text textName;
    public RectTransform rtName;
    public Text textDesc;
    public Text textReadPer;
    public RectTransform rtReadPerFill;
    public Button btnBook;

    public Image imgNameBG;
    public Image imgDescBG;

    public void Awake()
    {

        listText = new List<Text>();
        listText.Add(textName);
        listText.Add(textDesc);
        listText.Add(textReadPer);
    }

    public void Start()
    {
        FontConvert();
    }

    public void Init(BookKey eKey)
    {
        this.eKey = eKey;
        data = GC.GetPlayerBook(eKey);
        BookData bData = BData.GetBook(eKey);

        textName.text = GC.GetBookName(eKey, true);
        rtName.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textName.preferredWidth + 100);
        textDesc.text = GC.GetBookDesc(eKey);

        imgBookIcon.sprite = bData.icon;

        // A fully read book shows 100%; otherwise total reads over the maximum read count, e.g. 3
        // of 12 gives 0.25, shown as "25%" by P0.
        float fPer = !data.isAllRead ? (float)data.nTotalReadCnt / BData.GetMaxBookReadCnt(data.eKey, data.nReadClearCnt, false) : 1;

        textReadPer.text = fPer.ToString("P0");

        rtReadPerFill.anchorMax = new Vector2(fPer, 1);

        rtReadPerFill.offsetMax = Vector2.zero;
        rtReadPerFill.offsetMin = Vector2.zero;

        // Locked entries get darker gray name and description backgrounds below.
        btnBook.interactable = bData.ePreRead == BookKey.eNone ? true : GC.GetPlayerBook(bData.ePreRead).isAllRead;

        Color color = new Color(0.22f, 0.16f, 0.13f);

        if (!btnBook.interactable)
            color = new Color(0.12f, 0.12f, 0.12f);

        imgNameBG.color = color;
        imgDescBG.color = color;

        gameObject.SetActive(true);
    }

    public void OnClick()
    {
        PopupBook.single.OpenDetail(eKey);
    }
}
