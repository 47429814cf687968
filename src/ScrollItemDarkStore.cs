/*
 * Shows a priced prisoner or unit card in a store list and toggles its selection. Each
 * InitStoreItem overload stores the command and price, builds the card, decides whether it can
 * become equipment and clears any selection. OnClick then flips isClick on both this row and its
 * card. It reports the change to pageDefence.obj.SelectDarkDealerItem, passing false when
 * selecting and true when deselecting.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollItemDarkStore : MonoBehaviour{
    long uPrice;
    public ScrollItemCard itemCard;
    public Text txtPrice;
    [HideInInspector]
    public bool isClick;
    public CC.PlayerPrisonerData dataPrisoner;
    public CC.PlayerMonsterData dataMonster;
    protected bool bCanBeEquip;
    protected CC.CardCmd cmd;

    public void InitStoreItem(CC.CardCmd cardcmd, CC.PlayerPrisonerData data,long uPrice)
    {
        cmd = cardcmd;
        this.uPrice = uPrice;
                
        dataPrisoner = data;
        itemCard.InitPrisonerCard(cardcmd, data.sID, data.uID, 0.8f, data.isTorture);
        txtPrice.text = this.uPrice.ToString("N0");
        // Prisoners are always treated as equippable. The unit overload reads bBeEquip from the
        // unit's data instead.
        bCanBeEquip = true;
        OnUnClick();
        this.gameObject.SetActive(true);
    }
    public void InitStoreItem(CC.CardCmd cardcmd,CC.PlayerMonsterData data, long uPrice,FilterMgr mgrFilter = null)
    {
        cmd = cardcmd;
        this.uPrice = uPrice;
                
        dataMonster = data;
        itemCard.InitUnitCard(cardcmd, data, null, false, 0, 0, 0, 0, -1, 0.8f, null, null, null, false, false, false,true,mgrFilter);
        txtPrice.text = this.uPrice.ToString("N0");
        bCanBeEquip = BData.GetUnit( data.sID ).bBeEquip;
        OnUnClick();
        this.gameObject.SetActive(true);
    }
    public void OnClick()
    {
        // A non-equippable item refuses the click only under eMonConsciousness, showing a message
        // with no sound and no toggle.
        if(cmd == CC.CardCmd.eMonConsciousness) {
            if (!bCanBeEquip)
            {
                UIMgr.SetMsg(BData.GetStrings("ui_cant_make_to_equip"));
                return;
            }
        }
        
        UIMgr.PlaySoundOneShot("click", 0.15f);
        isClick = !isClick;
        itemCard.isClick = isClick;
        if (isClick)
        {
            // When selecting, the second argument is false and a tooltip is shown; deselecting
            // passes true, which takes the item out of the selection, and shows no tooltip.
            pageDefence.obj.SelectDarkDealerItem(this,false);
            GC.SetTooltip(itemCard.strTooltip, itemCard.rtTransform, pageDefence.obj.rtTopBoard, false);
        }
        else
        {
            pageDefence.obj.SelectDarkDealerItem(this, true);
        }
    }
    
    public void OnUnClick()
    {
        // Clears both flags without sound or a pageDefence call, so each init leaves the row
        // unselected.
        isClick = false;
        if(itemCard.isClick) itemCard.isClick = false; 
    }
}
