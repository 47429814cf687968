/*
 * Renders one row of a custom dropdown, or its main row, from an OptionData entry and sends clicks
 * back to the owning CustomDropbox. Init must run before the row is used: it stores the owner,
 * tags the object so Update can tell rows apart, fixes the height and decides which icons show.
 * Each frame, Update closes the owner's open list on Escape, or on a mouse release seen by a
 * non-main row, unless the currently selected object is itself a row.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DropBoxItem : FontMgr
{
    public Image imgBG;
    public Text textLabel;
    public Text textLabelLeft;
    public Image imgFront;
    public Image imgBack;

    public OptionData data;
    CustomDropbox parent;

    bool isMain;

    public class OptionData
    {
        /// <summary>
        /// OnClick reads this owner, not the row's own parent field, and the constructor never sets
        /// it, so whoever builds the entry must assign it.
        /// </summary>
        public CustomDropbox parent;
        public string strName;
        public string strIng;
        public Sprite spFront;
        public Sprite spBack;
        public Sprite spBackground;
        public object obj;

        public OptionData(object obj, string strName, string strIng, Sprite spFront = null, Sprite spBack = null, Sprite spBackground = null)
        {
            this.obj = obj;
            this.strName = strName;
            this.spFront = spFront;
            this.strIng = strIng;
            this.spBack = spBack;
            this.spBackground = spBackground;
        }
    }

    public void Update()
    {
        // && binds tighter than ||, so Escape is handled even by the main row, while a mouse
        // release only counts on other rows.
        if (!isMain && Input.GetMouseButtonUp(0) || Input.GetKeyDown(KeyCode.Escape))
        {
            GameObject goItem = EventSystem.current.currentSelectedGameObject;
            if (goItem != null && goItem.tag == "SortingItem")
            {
                return;
            }
            if (parent != null && parent.isItemsOpen)
            {
                parent.CloseOptions();
            }
        }
    }

    public void OnDisable()
    {
    }

    public void Start()
    {
        listText.Add(textLabel);

        FontConvert();
    }

    public void Init(OptionData data, CustomDropbox parent, bool isMain = false)
    {
        gameObject.tag = "SortingItem";

        this.parent = parent;
        this.data = data;
        this.isMain = isMain;

        textLabel.text = data.strName;
        RectTransform rectT = transform as RectTransform;
        rectT.sizeDelta = new Vector2(rectT.sizeDelta.x, 33);

        if (textLabelLeft != null)
        {
            textLabelLeft.text = data.strIng;
        }

        if (!isMain && data.spFront != null)
        {
            imgFront.sprite = data.spFront;
        }

        if (data.spBack != null)
        {
            imgBack.sprite = data.spBack;
        }

        if (isMain && imgFront != null)
        {
            // The main row ignores spFront and always shows this icon instead.
            imgFront.sprite = ResourceMgr.GetEtcSprite("mon_array_icon");
        }

        imgFront.gameObject.SetActive(isMain || data.spFront != null);
        imgBack.gameObject.SetActive(data.spBack != null);

        gameObject.SetActive(true);
    }

    public void OnClick()
    {
        if (data == null)
        {
            return;
        }
        data.parent.SelectOption(data);
    }
}
