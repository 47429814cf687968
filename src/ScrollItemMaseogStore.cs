/*
 * Shows one rebirth store pack and handles its selection. InitItem counts purchases for maseog
 * packs and sets the lock overlay, count, price and thumbnail, then enables the button from
 * bBuyAble. OnClick clears isClick on every other active item in PopupRebirthStore.single.listItem
 * before toggling this one. The isClick setter animates the image scale on a change and sends the
 * selected key, or eNone, to PopupRebirthStore.single.SelectItem, so that popup must exist
 * whenever isClick is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ScrollItemMaseogStore : FontMgr {
    bool bClick;
    Coroutine cr;
    public RectTransform rtImage;
    public Image imgItemThumb;
    public Image imgThumb;
    public Text textPrice;
    public Text textDetail;
    public Text textName;
    public Text textCnt;
    public Button btn;
    public Image imgPriceIcon;
    public GameObject goNew;
    public Image imgPackLock;
    public Text textPackNeedOpen;
    public Image imgPackNeedOpenIcon;
    [HideInInspector]
    public CC.ValueKey eKey;
    int nTotalItem;
    int nNowBuyItem;
    CC.RebirthStorePackData data;
    public bool isClick
    {
        get { return bClick; }
        set
        {
            // Any running scale animation is stopped first, and a new one starts only when the
            // value changes. SelectItem is still called on every assignment.
            if(cr != null) StopCoroutine(cr);
            if(value != bClick)
            {
                cr = StartCoroutine(ClickAni(value));
            }            
            bClick = value;

            if (bClick)
            {
                PopupRebirthStore.single.SelectItem(eKey);
            }
            else
            {
                PopupRebirthStore.single.SelectItem(CC.ValueKey.eNone);
            }
        }
    }
    /// <summary>
    /// Checks run in order. Eight fixed key pairs block an item once a linked store item reaches
    /// its nMax or has been bought. Two awakening packs are blocked when unit 1008 or 1009 is
    /// unlocked and the matching skin is owned. After that, maseog packs need stock left and enough
    /// total pack opens. Forbidden and skin packs need no earlier shop purchase, and other
    /// categories return false.
    /// </summary>
    bool bBuyAble
    {
        get {
            if (eKey == CC.ValueKey.eOriInheritMonster && GC.GetRebirthStoreTotalBuyCnt(CC.ValueKey.eSuccessionMon) >= BData.GetRebirthStore(CC.ValueKey.eSuccessionMon).nMax) return false;
            if (eKey == CC.ValueKey.eAwkMonContainer && GC.GetRebirthStoreTotalBuyCnt(CC.ValueKey.eMonsterContainer) >= BData.GetRebirthStore(CC.ValueKey.eMonsterContainer).nMax) return false;
            if (eKey == CC.ValueKey.eAwkRoomContainer && GC.GetRebirthStoreTotalBuyCnt(CC.ValueKey.eRoomContainer) >= BData.GetRebirthStore(CC.ValueKey.eRoomContainer).nMax) return false;
            if (eKey == CC.ValueKey.eOriTania && GC.CheckBuyRebirthStoreItem(CC.ValueKey.eMWIfrit)) return false;
            if (eKey == CC.ValueKey.eOriEmma && GC.CheckBuyRebirthStoreItem(CC.ValueKey.eMWMino)) return false;
            if (eKey == CC.ValueKey.eOriRebecca && GC.CheckBuyRebirthStoreItem(CC.ValueKey.eMWRich)) return false;
            if (eKey == CC.ValueKey.eOriFloria && GC.CheckBuyRebirthStoreItem(CC.ValueKey.eMWNymph)) return false;
            if (eKey == CC.ValueKey.eOriMeriel && GC.CheckBuyRebirthStoreItem(CC.ValueKey.eMWMermaid)) return false;
            if ((eKey == CC.ValueKey.eAwkIreaPack) && BData.listUnlockMawang.Contains(BData.GetUnit(1008)) && GC.current.listUnlockUnitSkin.Contains(CC.UnitSkinKey.eIreaWake)) return false;
            if ((eKey == CC.ValueKey.eAwkViperPack) && BData.listUnlockMawang.Contains(BData.GetUnit(1009)) && GC.current.listUnlockUnitSkin.Contains(CC.UnitSkinKey.eViperWake)) return false;
            if (data.eCategory == CC.RebirthStoreCategory.eMaseog)
            {
                if(data.eKey == CC.ValueKey.eConquerorPack) 
                {
                    // Example: with nConquerorLv 2, 5 items in total and 2 bought, this returns
                    // false, since 2 < 2 fails even though stock remains.
                    return nNowBuyItem < GC.nConquerorLv && nTotalItem> nNowBuyItem && !(GC.nTotalPackOpen < data.nNeedOpen);
                }
                else
                {
                    return nTotalItem > nNowBuyItem && !(GC.nTotalPackOpen < data.nNeedOpen);
                }
                
            }
            else if (data.eCategory == CC.RebirthStoreCategory.eForbidden || data.eCategory == CC.RebirthStoreCategory.eSkinPack)
            {
                // The ValueKey name is parsed as a ShopID, so a matching ShopID member must exist
                // or Enum.Parse throws.
                return !GC.CheckShopPurchase((CC.ShopID)System.Enum.Parse(typeof(CC.ShopID), data.eKey.ToString()));
            }

            return false;
        }
    }
    public void Reset()
    {
        rtImage.localScale = new Vector2(1f, 1f);
    }
    public void InitItem(CC.RebirthStorePackData data)
    {
        this.data = data;        
        eKey = data.eKey;

        textDetail.text = BData.GetStrings("UI0229");

        textName.text = data.strName;
        imgPackLock.gameObject.SetActive(false);
        if (data.eCategory == CC.RebirthStoreCategory.eMaseog)
        {
            // nNowBuyItem sums the bought counts of every key in listDetail. For example, counts
            // of 1 and 2 with nTotalCnt 5 show "(3/5)".
            nTotalItem = data.nTotalCnt;
            nNowBuyItem = 0;
            for (int i = 0; i < data.listDetail.Count; i++)
            {
                nNowBuyItem += GC.GetRebirthStoreTotalBuyCnt(data.listDetail[i]);
            }
            
            // The pack-open lock takes priority and shows the needed count with the keep icon.
            // Otherwise the conqueror pack shows the overlay with the lock image disabled and the
            // current conqueror level.
            if(GC.nTotalPackOpen < data.nNeedOpen)
            {
                imgPackLock.gameObject.SetActive(true);
                imgPackLock.enabled = true;
                textPackNeedOpen.text = data.nNeedOpen.ToString();
                imgPackNeedOpenIcon.sprite = ResourceMgr.GetEtcSprite("keep");
            }
            else if(data.eKey == CC.ValueKey.eConquerorPack)
            {
                imgPackLock.gameObject.SetActive(true);
                imgPackLock.enabled = false;
                textPackNeedOpen.text = GC.nConquerorLv.ToString();
                imgPackNeedOpenIcon.sprite = ResourceMgr.GetEtcSprite("con_icon");
            }

            textCnt.text = "(" + nNowBuyItem + "/" + nTotalItem + ")";
            textCnt.gameObject.SetActive(true);
        }
        else if(data.eCategory == CC.RebirthStoreCategory.eForbidden || data.eCategory == CC.RebirthStoreCategory.eSkinPack)
        {            
            textCnt.gameObject.SetActive(false);
        }

        // This is read after the counts above are set, because the maseog checks use nTotalItem
        // and nNowBuyItem.
        btn.interactable = bBuyAble;
        
        imgItemThumb.sprite = data.icon;
        imgItemThumb.color = bBuyAble ?Color.white : Color.gray;
        if(data.eCategory == CC.RebirthStoreCategory.eMaseog)
        {
            imgPriceIcon.sprite = ResourceMgr.GetEtcSprite("maseog");
            textPrice.text = data.nCost.ToString("N0");
            imgPriceIcon.gameObject.SetActive(true);
            // The left offset leaves room for the maseog icon. The other branch clears it, since
            // no icon shows and the price comes from Purchaser.
            textPrice.rectTransform.offsetMin = new Vector2(40f, 0f);
        }
        else if(data.eCategory == CC.RebirthStoreCategory.eForbidden || data.eCategory == CC.RebirthStoreCategory.eSkinPack)
        {
            imgPriceIcon.gameObject.SetActive(false);
            textPrice.rectTransform.offsetMin = Vector2.zero;

            CC.ShopID id = (CC.ShopID)System.Enum.Parse(typeof(CC.ShopID), data.eKey.ToString());
            textPrice.text = Purchaser.single.GetProductPrice(id);
        }        

        goNew.SetActive(data.bNew);

        this.gameObject.SetActive(true);
        // Scale and bClick are set directly, bypassing the isClick setter, so init neither
        // animates nor calls SelectItem.
        rtImage.localScale = Vector2.one;
        bClick = false;
    }
    public void OnClick()
    { 
        UIMgr.PlaySoundOneShot("click", 0.15f);

        for (int i = 0; i < PopupRebirthStore.single.listItem.Count; i++)
        {
            if(PopupRebirthStore.single.listItem[i].gameObject.activeSelf)
            {
                if (PopupRebirthStore.single.listItem[i].isClick)
                {
                    if (this != PopupRebirthStore.single.listItem[i])
                    {
                        PopupRebirthStore.single.listItem[i].isClick = false;
                    }
                }
            }            
        }

        // This runs after the other active items are cleared, so this item ends up the only
        // selected active one, or none if it was already selected.
        isClick = isClick ? false : true;
    }

    public IEnumerator ClickAni(bool bClick)
    {
        float fTime = 0f;
        float fSize = 0f;
        float fPlus = 0.1f;
        while (true)
        {
            // fTime rises 5 per unscaled second, so the change between 1 and 1.1 takes about 0.2 s
            // before the exact final scale is set.
            fTime = Mathf.Min(1f, fTime + Time.unscaledDeltaTime * 5f);
            if (bClick)
            {
                fSize = 1f + fTime * fPlus;
            }
            else
            {
                fSize = 1f + fPlus - fTime * fPlus;
            }
            rtImage.localScale = Vector2.one * fSize;

            if (fTime >= 1f) break;
            yield return null;
        }
        if (bClick)
        {
            rtImage.localScale = Vector2.one * (1f + fPlus);
        }
        else
        {
            rtImage.localScale = Vector2.one;
        }
    }
}
