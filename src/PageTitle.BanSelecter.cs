/*
 * Handles a ban-list item being picked: it plays the click sound, shows the ban detail panel,
 * disables the detail card's button, and then passes the item, the current ban state and the
 * detail widgets to InitSelectBanItem.
 */
using UnityEngine;
using UnityEngine.UI;

using CC;

public partial class pageTitle : UIMgr
{
    public void OnSelectBanItem(DicItem item)
    {
        DoSelectBanItem(item, this.stateNowBan, this.goBanDetail, this.textAddBanDetail, this.itemBanDetailCard);
    }

    public void DoSelectBanItem(DicItem item, State state, GameObject BanDetail, Text textBanDetail, ScrollItemCard ItemCard)
    {
        UIMgr.PlaySoundOneShot("click");

        BanDetail.SetActive(true);
        ItemCard.btnCard.enabled = false;

        InitSelectBanItem(item, state, BanDetail, this.btnAddBanDetail, textBanDetail, ItemCard);
    }
}
