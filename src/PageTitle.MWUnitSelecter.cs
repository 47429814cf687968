/*
 * Drives the mawang skin preview. The properties test the selected mawang and the skin at index
 * nMWSkin against unlock, sale and preview lists. SelectSkin shifts the index and refreshes the
 * display. RefreshMawangSelectImage shows the skin in full color only when both the character and
 * the skin are unlocked. Otherwise it grays the image and shows either the buy button or a lock
 * message.
 */
using UnityEngine;
using UnityEngine.UI;

using CC;

public partial class pageTitle : UIMgr
{
	bool isUnlockedChar { get { return BData.listUnlockMawang.Contains(BData.GetUnit(BData.GetMawang(eSelectedMawang).sMonID)); } }
	/// <summary>
	/// A skin counts as unlocked if it is the mawang's default skin or appears in the current
	/// save's unlocked-skin list.
	/// </summary>
	bool isUnlockedSkin { get { UnitSkinData skinData = BData.GetUnitSkinData(listMWSkin[nMWSkin]); CC.MawangData data = BData.GetMawang(eSelectedMawang); return (data.eDefSkinKey == skinData.eKey) || GC.current.listUnlockUnitSkin.Contains(skinData.eKey); } }
	bool isHeromodeChar { get { return eSelectedMawang == MawangKey.eMWTest8; } }
	bool isPreviewSkin { get { return BData.GetMawang(eSelectedMawang).listPreviewSkin.Contains(listMWSkin[nMWSkin]); } }
	bool isSaleSkin { get { return BData.GetMawang(eSelectedMawang).listSaleSkin.Contains(listMWSkin[nMWSkin]); } }
	bool isNoneSaleSkin { get { return BData.GetMawang(eSelectedMawang).listNoneSaleSkin.Contains(listMWSkin[nMWSkin]); } }

	public void SelectSkin(int nVal)
	{	
		UIMgr.PlaySoundOneShot("click");
		// nMWSkin is shifted by nVal before both refreshes read listMWSkin at the new index.
		this.nMWSkin += nVal;
		RefreshMawangSelectImage();
		RefreshMWListIcon();
	}

	public void RefreshMawangSelectImage()
	{
		bool unlockedChar = this.isUnlockedChar;
		bool unlockedSkin = this.isUnlockedSkin;

		if(unlockedChar && unlockedSkin)
		{
			imgMainMW.color = Color.white; 
			goMainMWLock.gameObject.SetActive(false);
			btnSkinSale.gameObject.SetActive(false);
		}
		else
		{
			imgMainMW.color = new Color(0.5f, 0.5f, 0.5f, 1.0f); 

			// The sale check runs before the preview check, so a skin in both lists is treated as
			// for sale.
			if(isSaleSkin)
			{
				// The buy button is hidden if the skin is already owned. It is clickable only when
				// uMaseog covers the price.
				btnSkinSale.gameObject.SetActive(!GC.current.listUnlockUnitSkin.Contains(this.listMWSkin[nMWSkin]));
				int price = BData.GetSkinPrice(this.listMWSkin[nMWSkin]);
				textSkinSalePrice.text = BData.GetSkinPrice(this.listMWSkin[nMWSkin]).ToString();
				btnSkinSale.interactable = GC.uMaseog >= price;
				goMainMWLock.gameObject.SetActive(false);
			}
			else if(isPreviewSkin)
			{
				btnSkinSale.gameObject.SetActive(false);
				goMainMWLock.gameObject.SetActive(true);
				txtMainMWLock.text = BData.GetStrings("UI0197");
			}
			else
			{
				btnSkinSale.gameObject.SetActive(false);
				goMainMWLock.gameObject.SetActive(true);


				// Locked skins that are neither for sale nor previews show the heromode message
				// when their skin data has bChallenge set, and the generic lock text otherwise.
				if(BData.GetUnitSkinData(this.listMWSkin[nMWSkin]).bChallenge)
				{
					txtMainMWLock.text = BData.GetStrings("ui_error_mw_from_heromode");
				}
				else
				{
					txtMainMWLock.text = BData.GetStrings("UI0265");
				}

				
			}
		}
       
	}
}
