/*
 * A store page that lists packs by category, lets the player inspect a pack's contents, and buys
 * packs in one of two ways. Awake groups every pack by category once, and the category handlers
 * refill pooled scroll items from that grouping. SelectItem stores the chosen pack in eSelectItem,
 * and each later purchase step reads it. A maseog pack is bought through ItemBuy, then
 * RefreshUnlockList, then SelectUnlockCard, then SaveUnlockCard. Other packs go through
 * InitBuyConfirm, then RealBuy, then OnRealBuyProduct. The displayed balance lives in nDefMaseog
 * and moves by the pending amount in uBuyMaseog.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using CC;

public class PopupRebirthStore : UIPage
{
	/// <summary>
	/// Set in Awake to the most recently awakened instance; Update calls back through it.
	/// </summary>
	public static PopupRebirthStore single;
	
	/// <summary>
	/// Category last shown by SelectCategory; RefreshList shows it again.
	/// </summary>
	public RebirthStoreCategory eSeleCategory;
	/// <summary>
	/// Becomes true once SaveUnlockCard completes, and OnClose only triggers a cloud save when it
	/// is set.
	/// </summary>
	public bool bPurchased = false;

	/// <summary>
	/// Pack chosen with SelectItem; eNone means nothing is selected. OnRealBuyProduct also uses its
	/// enum name as a ShopID name.
	/// </summary>
	private ValueKey eSelectItem;

	/// <summary>
	/// Pool of pack entries: entry 0 is the template that nextItem clones, so the list needs at
	/// least one element. Inactive entries count as free.
	/// </summary>
	public List<ScrollItemMaseogStore> listItem;
	public ScrollRect srStoreMain;
	public List<Image> listCategoryImg;
	public Text textCategory1;
	public Text textCategory2;
	public Text textCategory3;
	public Image imgCategoryPin1;
	public Image imgCategoryPin2;
	public Image imgCategoryPin3;
	public Text textMaseog;
	public Text textTitle;
	public Text textVersion;
	public Text textTotalOpenPack;
	public Text textBack;
	public Text textBuy;
	public Button btnBuy;
	public GameObject goForbidden;
	public GameObject goSkinPack;
	public GameObject goOpenCounter;

	/// <summary>
	/// Maps each category to its packs, in the order Awake adds them; a category with no packs has
	/// no key.
	/// </summary>
	private Dictionary<RebirthStoreCategory, List<RebirthStorePackData>> dictRebirthStore = new Dictionary<RebirthStoreCategory, List<RebirthStorePackData>>();

	[Header("Pack Detail")]
	public ScrollRect srPackDetail;
	/// <summary>
	/// Pack whose detail panel is open; ShowPackDetail sets it before SelectDetailCategory reads
	/// it.
	/// </summary>
	private ValueKey eSelectPackKey;
	public GameObject goPackDetail;
	public RectTransform rtPackDetailTitle;
	public Text textDetailTitle;
	public Text textDetailCate1;
	public Text textDetailCate2;
	public Text textDetailCate3;
	public Text textDetailCate4;
	public Image imgDetailCatePin1;
	public Image imgDetailCatePin2;
	public Image imgDetailCatePin3;
	public Image imgDetailCatePin4;
	public List<Image> listDetailCateImg;
	public List<ScrollItemRebirthStore> listDetailCards;

	[Header("Select Card")]
	private ValueKey eSelectUnlock = ValueKey.eNone;
	public GameObject goUnlockCardSelect;
	public Text textSelectCardTitle;
	public List<ScrollItemRebirthStore> listSelectCard;
	public Button btnUnlockCardSelect;
	public Text textUnlockCard;

	[Header("BuyConfirmPanel")]
	public GameObject goBuyConfirmPanel;
	public Text textBuyConfirmTitle;
	public Text textBuyCancel;
	public Text textBuyConfirm;
	public ScrollRect srBuyConfirm;
	public List<ScrollItemRebirthStore> listConfirmCard;

	/// <summary>
	/// Balance shown in textMaseog. After Awake it is only changed by adding or subtracting
	/// uBuyMaseog, not by rereading GC.uMaseog.
	/// </summary>
	private long nDefMaseog = 0;

	/// <summary>
	/// Pending change to the shown balance. The maseog path sets it to the pack cost and
	/// SaveUnlockCard subtracts it. RealBuy sets it to the return cost of maxed items and
	/// OnRealBuyProduct adds it. SelectCategory clears it.
	/// </summary>
	private long uBuyMaseog = 0;

	/// <summary>
	/// Returns the first inactive pooled entry, or else clones entry 0 under the same parent and
	/// appends it. For example, with 3 entries all active, the call yields a fourth and the list
	/// keeps 4 entries from then on, because the pool never shrinks.
	/// </summary>
	private ScrollItemMaseogStore nextItem
	{
		get
		{
			for (int i = 0; i < listItem.Count; i++)
			{
				if (!listItem[i].gameObject.activeSelf)
				{
					return listItem[i];
				}
			}

			GameObject clone = Instantiate(listItem [0].gameObject) as GameObject;
			clone.transform.SetParent(listItem [0].transform.parent);
			clone.transform.localPosition = new Vector2(0, 0);
			clone.transform.localScale = listItem [0].transform.localScale;

			ScrollItemMaseogStore item = clone.GetComponent <ScrollItemMaseogStore>();
			listItem.Add(item);

			return item;
		}
	}

	/// <summary>
	/// Same pooling as nextItem, for the cards in the pack detail panel.
	/// </summary>
	private ScrollItemRebirthStore nextDetailItem
	{
		get
		{
			for (int i = 0; i < listDetailCards.Count; i++)
			{
				if (!listDetailCards[i].gameObject.activeSelf)
				{
					return listDetailCards[i];
				}
			}

			GameObject clone = Instantiate(listDetailCards [0].gameObject) as GameObject;
			clone.transform.SetParent(listDetailCards [0].transform.parent);
			clone.transform.localPosition = new Vector2(0, 0);
			clone.transform.localScale = listDetailCards [0].transform.localScale;

			ScrollItemRebirthStore item = clone.GetComponent <ScrollItemRebirthStore>();
			listDetailCards.Add(item);

			return item;
		}
	}

	/// <summary>
	/// Same pooling, for the cards offered in the unlock-choice panel.
	/// </summary>
	private ScrollItemRebirthStore nextUnlockItem
	{
		get
		{
			for (int i = 0; i < listSelectCard.Count; i++)
			{
				if (!listSelectCard[i].gameObject.activeSelf)
				{
					return listSelectCard[i];
				}
			}

			GameObject clone = Instantiate(listSelectCard [0].gameObject) as GameObject;
			clone.transform.SetParent(listSelectCard [0].transform.parent);
			clone.transform.localPosition = new Vector2(0, 0);
			clone.transform.localScale = listSelectCard [0].transform.localScale;

			ScrollItemRebirthStore item = clone.GetComponent <ScrollItemRebirthStore>();
			listSelectCard.Add(item);

			return item;
		}
	}

	/// <summary>
	/// Same pooling, for the cards listed in the buy confirm panel.
	/// </summary>
	private ScrollItemRebirthStore nextConfirmItem
	{
		get
		{
			for (int i = 0; i < listConfirmCard.Count; i++)
			{
				if (!listConfirmCard[i].gameObject.activeSelf)
				{
					return listConfirmCard[i];
				}
			}

			GameObject clone = Instantiate(listConfirmCard [0].gameObject) as GameObject;
			clone.transform.SetParent(listConfirmCard [0].transform.parent);
			clone.transform.localPosition = new Vector2(0, 0);
			clone.transform.localScale = listConfirmCard [0].transform.localScale;

			ScrollItemRebirthStore item = clone.GetComponent <ScrollItemRebirthStore>();
			listConfirmCard.Add(item);

			return item;
		}
	}

	/// <summary>
	/// Fills the localized labels and builds dictRebirthStore. It clamps stored buy counts to their
	/// caps and opens the maseog category without sound.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		single = this;

		textVersion.text = GC.strVersion;

		textCategory1.text = BData.GetStrings("UI0230");
		textCategory2.text = BData.GetStrings("UI0271");
		textCategory3.text = BData.GetStrings("ui_skin");

		textTitle.text = BData.GetStrings("UI0216");
		textMaseog.text = GC.uMaseog.ToString("N0");

		textBack.text = BData.GetStrings("UI0203");
		textBuy.text = BData.GetStrings("UI0064");
		btnBuy.interactable = false;

		textDetailCate1.text = BData.GetStrings("UI0213");
		textDetailCate2.text = BData.GetStrings("UI0214");
		textDetailCate3.text = BData.GetStrings("UI0217");
		textDetailCate4.text = BData.GetStrings("ui_skin");

		textSelectCardTitle.text = BData.GetStrings("UI0255");
		textUnlockCard.text = BData.GetStrings("UI0130");

		textBuyConfirm.text = BData.GetStrings("UI0064");
		textBuyCancel.text = BData.GetStrings("UI0025");

		btnUnlockCardSelect.interactable = false;

		goPackDetail.SetActive(false);
		goUnlockCardSelect.SetActive(false);

		bPurchased = false;
		
		// Each pack is appended to its category's list, creating the list on first sight, so order
		// within a category follows the source dictionary's enumeration.
		List<RebirthStorePackData> listPack = new List<RebirthStorePackData>(BData.dictRebirthStorePack.Values);
		for (int i = 0; i < listPack.Count; i++)
		{
			List<RebirthStorePackData> listTmp;
			if (dictRebirthStore.ContainsKey(listPack[i].eCategory))
			{
				listTmp = dictRebirthStore[listPack[i].eCategory];
			}
			else
			{
				listTmp = new List<RebirthStorePackData>();
				dictRebirthStore.Add(listPack[i].eCategory, listTmp);
			}
			
			listTmp.Add(listPack[i]);
	
			dictRebirthStore[listPack[i].eCategory] = listTmp;
		}
		
		// Reverses the skin pack list in place, so that category shows its packs in the opposite
		// order.
		if (dictRebirthStore.ContainsKey(RebirthStoreCategory.eSkinPack))
		{
			dictRebirthStore[RebirthStoreCategory.eSkinPack].Reverse();
		}

		// Clamps each stored buy count to that entry's cap. For example, a count of 5 with nMax 3
		// is saved as 3, so later remaining-count math never goes negative from stored data.
		List<ValueKey> listKeys = new List<ValueKey>(BData.dictRebirthStore.Keys);
		for (int i = 0; i < listKeys.Count; i++)
		{
			RebirthStoreData data = BData.GetRebirthStore(listKeys[i]);
			if (GC.GetRebirthStoreTotalBuyCnt(data.eKey) > data.nMax)
			{
				GC.SetPLayerRebirthStoreDataCnt(data.eKey, data.nMax);
			}
		}

		// Both tabs follow the purchaser's initialization state; if Purchaser.single is null they
		// keep their scene state.
		if (Purchaser.single != null)
		{
			goSkinPack.SetActive(Purchaser.single.IsInitialized());
		}
		
		if (Purchaser.single != null)
		{
			goForbidden.SetActive(Purchaser.single.IsInitialized());
		}
		
		// Shows the first category button silently, because isPlay is false here.
		SelectCategoryMaseog(listCategoryImg[0], false);

		ResetDetailCategory();

		// The shown balance is kept in nDefMaseog and only moved by the pending amounts after
		// each purchase completes.
		nDefMaseog = GC.uMaseog;
		textMaseog.text = nDefMaseog.ToString("N0");

		goBuyConfirmPanel.SetActive(false);
	}

	/// <summary>
	/// Hides every pooled entry and drops any pending balance change. It then refills the pool with
	/// the category's unlocked packs and clears the selection so Buy is disabled.
	/// </summary>
	public void SelectCategory(RebirthStoreCategory eCate, bool bScrollReset = true, bool isPlay = true)
	{
		if (isPlay)
		{
			UIMgr.PlaySoundOneShot("click", 0.15f);
		}
		
		uBuyMaseog = 0;
		
		for (int i = 0; i < listItem.Count; i++)
		{
			listItem[i].gameObject.SetActive(false);
		}

		if (bScrollReset)
		{
			srStoreMain.horizontalNormalizedPosition = 0f;
		}
		
		// The open counter is only shown for the maseog category, the only one whose total is
		// computed below.
		goOpenCounter.SetActive(eCate == RebirthStoreCategory.eMaseog);
		
		List<RebirthStorePackData> listData;
		
		if (dictRebirthStore.ContainsKey(eCate))
		{
			listData = dictRebirthStore [eCate];
		}
		else
		{
			listData = new List<RebirthStorePackData>();
		}
		
		// Sums the buy counts of every detail entry in unlocked maseog packs; a key listed twice
		// is counted twice. For example, pack A with details x and y bought 2 and 1 times, plus
		// pack B with detail x, gives 2+1+2=5.
		if (eCate == RebirthStoreCategory.eMaseog)
		{
			GC.nTotalPackOpen = 0;
			
			for (int i = 0; i < listData.Count; i++)
			{
				if (listData[i].bLock)
				{
					continue;
				}
				
				for (int j = 0; j < listData[i].listDetail.Count; j++)
				{
					GC.nTotalPackOpen += GC.GetRebirthStoreTotalBuyCnt(listData[i].listDetail[j]);
				}
			}
			
			textTotalOpenPack.text = GC.nTotalPackOpen.ToString();
		}
		
		// Locked packs get no pooled entry at all; a category with no packs leaves the list empty.
		for (int i = 0; i < listData.Count; i++)
		{
			if (listData[i].bLock)
			{
				continue;
			}
			
			nextItem.InitItem(listData[i]);
		}
		
		eSeleCategory = eCate;
		
		btnBuy.interactable = false;
		eSelectItem = ValueKey.eNone;
	}

	/// <summary>
	/// Hides all detail cards and shows the entries of one sub-category from the pack in
	/// eSelectPackKey. The third InitItem argument is false only for forbidden packs.
	/// </summary>
	public void SelectDetailCategory(RebirthStoreCategory eCate)
	{
		UIMgr.PlaySoundOneShot("click", 0.15f);

		for (int i = 0; i < listDetailCards.Count; i++)
		{
			listDetailCards[i].gameObject.SetActive(false);
		}

		RebirthStorePackData pack = BData.GetRebirthStorePackData(eSelectPackKey);
		srPackDetail.horizontalNormalizedPosition = 0;

		// If the pack has no entries for this sub-category, every detail card stays hidden.
		if (pack.dictDetail.ContainsKey(eCate))
		{
			List<ValueKey> listKey = pack.dictDetail[eCate];

			for (int i = 0; i < listKey.Count; i++)
			{
				RebirthStoreData data = BData.GetRebirthStore(listKey[i]);
				nextDetailItem.InitItem(data, pack, pack.eCategory != RebirthStoreCategory.eForbidden, false);
			}
		}
	}

	/// <summary>
	/// Clears every category highlight and pin so the caller can light exactly one.
	/// </summary>
	public void ResetCategory()
	{
		for (int i = 0; i < listCategoryImg.Count; i++)
		{
			listCategoryImg[i].enabled = false;
		}

		imgCategoryPin1.gameObject.SetActive(false);
		imgCategoryPin2.gameObject.SetActive(false);
		imgCategoryPin3.gameObject.SetActive(false);
	}

	public void ResetDetailCategory()
	{
		for (int i = 0; i < listDetailCateImg.Count; i++)
		{
			listDetailCateImg[i].enabled = false;
		}

		imgDetailCatePin1.gameObject.SetActive(false);
		imgDetailCatePin2.gameObject.SetActive(false);
		imgDetailCatePin3.gameObject.SetActive(false);
		imgDetailCatePin4.gameObject.SetActive(false);
	}

	/// <summary>
	/// The isPlay flag lets Awake open the default tab without a click sound.
	/// </summary>
	public void SelectCategoryMaseog(Image imgButton, bool isPlay)
	{
		ResetCategory();
		imgButton.enabled = true;

		SelectCategory(RebirthStoreCategory.eMaseog, true, isPlay);

		imgCategoryPin1.gameObject.SetActive(true);
	}

	public void SelectCategoryMaseog(Image imgButton)
	{
		SelectCategoryMaseog(imgButton, true);
	}

	/// <summary>
	/// On the first visit, a message is shown and a saved flag is set so it does not show again.
	/// </summary>
	public void SelectCategoryForbidden(Image imgButton)
	{
		if (!GC.GetBool(ValueKey.eImsorryForbidden))
		{
			GC.SetBool(ValueKey.eImsorryForbidden, true);
			UIMgr.SetMsg(BData.GetStrings("UI0289"));
		}

		ResetCategory();
		imgButton.enabled = true;

		SelectCategory(RebirthStoreCategory.eForbidden, true, true);

		imgCategoryPin2.gameObject.SetActive(true);
	}

	public void SelectCategorySkinPack(Image imgButton)
	{
		ResetCategory();
		imgButton.enabled = true;
		
		SelectCategory(RebirthStoreCategory.eSkinPack, true, true);

		imgCategoryPin3.gameObject.SetActive(true);
	}
	
	public void SelectCategoryAbility(Image imgButton)
	{
		ResetDetailCategory();
		imgButton.enabled = true;

		SelectDetailCategory(RebirthStoreCategory.eAbility);
		
		imgDetailCatePin1.gameObject.SetActive(true);
	}

	public void SelectCategorySkin(Image imgButton)
	{
		ResetDetailCategory();
		imgButton.enabled = true;

		SelectDetailCategory(RebirthStoreCategory.eSkin);
		
		imgDetailCatePin4.gameObject.SetActive(true);
	}

	public void SelectCategoryFunction(Image imgButton)
	{
		ResetDetailCategory();
		imgButton.enabled = true;

		SelectDetailCategory(RebirthStoreCategory.eFunction);
		
		imgDetailCatePin2.gameObject.SetActive(true);
	}

	/// <summary>
	/// Unlike the other detail tabs, this one has no pin to show.
	/// </summary>
	public void SelectCategoryPack(Image imgButton)
	{
		ResetDetailCategory();
		imgButton.enabled = true;
		
		SelectDetailCategory(RebirthStoreCategory.ePack);
	}

	public void SelectCategoryUnlock(Image imgButton)
	{
		ResetDetailCategory();
		imgButton.enabled = true;

		SelectDetailCategory(RebirthStoreCategory.eUnlock);
		
		imgDetailCatePin3.gameObject.SetActive(true);
	}

	/// <summary>
	/// Redraws the balance from nDefMaseog, so pending changes already applied are reflected, then
	/// reloads the current category.
	/// </summary>
	public void RefreshList(bool bScrollReset = true, bool isPlay = true)
	{
		textMaseog.text = nDefMaseog.ToString("N0");
		SelectCategory(eSeleCategory, bScrollReset, isPlay);
	}

	/// <summary>
	/// Resets the page title state and unlock markers before removing the page. The cloud save only
	/// runs if something was bought while the page was open.
	/// </summary>
	public void OnClose()
	{
		if (pageTitle.obj != null)
		{
			pageTitle.obj.InitState();
		}

		BData.ResetMWUnlockItem();
		UIMgr.RemoveTop();
		
		if (bPurchased)
		{
			GPGSMgr.single.CloudSave();
		}
	}
	
	/// <summary>
	/// Buy is enabled for any real key, but a maseog pack also needs GC.uMaseog at least equal to
	/// its cost. For example, a cost of 500 with a balance of 300 leaves the button disabled.
	/// </summary>
	public void SelectItem(ValueKey eKey)
	{
		eSelectItem = eKey;
		btnBuy.interactable = eKey != ValueKey.eNone;
		
		if (eSelectItem != ValueKey.eNone && BData.GetRebirthStorePackData(eSelectItem).eCategory == RebirthStoreCategory.eMaseog && GC.uMaseog < BData.GetRebirthStorePackData(eSelectItem).nCost)
		{
			btnBuy.interactable = false;
		}
	}
	
	/// <summary>
	/// Maseog packs are checked against balance and against the pack's total cap, summed over its
	/// detail entries. For example, nTotalCnt 10 with counts summing to 10 returns without buying.
	/// Other categories open the confirm panel.
	/// </summary>
	public void ItemBuy()
	{
		RebirthStorePackData data = BData.GetRebirthStorePackData(eSelectItem);
		
		UIMgr.PlaySoundOneShot("click_button", 0.15f);
		
		if (data.eCategory == RebirthStoreCategory.eMaseog)
		{
			if (GC.uMaseog < data.nCost)
			{
				return;
			}
			
			int nMaxCnt = data.nTotalCnt;
			int nCurCnt = 0;
			
			for (int j = 0; j < data.listDetail.Count; j++)
			{
				nCurCnt += GC.GetRebirthStoreTotalBuyCnt(data.listDetail[j]);
			}
			
			if (nMaxCnt <= nCurCnt)
			{
				return;
			}
			
			// Held until the unlock card is saved, then taken from the displayed balance in
			// SaveUnlockCard; SelectCategory clears it back to 0.
			uBuyMaseog = data.nCost;
			// Records the purchase with mode 0 here; SaveUnlockCard records it again with mode 1
			// once a card is chosen.
			GC.BuyRebirthStore(eSelectItem, 0);
			
			// Set Random
			GC.SetRandomSeed(RandomKey.eRebirthStoreUnlock, (int)(GC.GetPlayerRebirthStoreData(eSelectItem).nBuyCnt) + ((int)data.eKey * 100));
			

			RefreshUnlockList();
			goUnlockCardSelect.SetActive(true);			
		}
		else
		{
			InitBuyConfirm(data);
		}
	}

	/// <summary>
	/// Counts the remaining amount for each distinct key as nMax minus total bought. Each listed
	/// entry then uses one unit of that amount. For example, a key listed 3 times with nMax 5 and 4
	/// bought shows one full card and two empty ones.
	/// </summary>
	public void InitBuyConfirm(RebirthStorePackData data)
	{
		goBuyConfirmPanel.SetActive(true);
		srBuyConfirm.horizontalNormalizedPosition = 0f;
		
		textBuyConfirmTitle.text = data.strName;
		
		for (int i = 0; i < listConfirmCard.Count; i++)
		{
			listConfirmCard[i].gameObject.SetActive(false);
		}
		
		Dictionary<ValueKey, int> dictReward = new Dictionary<ValueKey, int>();
		
		for (int i = 0; i < data.listDetail.Count; i++)
		{
			if (!dictReward.ContainsKey(data.listDetail[i]))
			{
				dictReward.Add(data.listDetail[i], BData.GetRebirthStore(data.listDetail[i]).nMax - GC.GetRebirthStoreTotalBuyCnt(data.listDetail[i]));
			}
		}
		
		for (int i = 0; i < data.listDetail.Count; i++)
		{
			RebirthStoreData reward = BData.GetRebirthStore(data.listDetail[i]);
			bool bEmpty = dictReward[data.listDetail[i]] > 0 ? false : true;

			nextConfirmItem.InitItem(reward, null, false, bEmpty);
			dictReward[data.listDetail[i]]--;
		}
	}
	
	/// <summary>
	/// Counts detail entries already at their cap and totals their return cost. If any exist, it
	/// asks a yes/no question under the "RealPurchase" tag; otherwise it buys directly. Duplicate
	/// entries are counted once per listing.
	/// </summary>
	public void RealBuy()
	{
		RebirthStorePackData data = BData.GetRebirthStorePackData(eSelectItem);
		
		int nOverCnt = 0;
		int nOverMaseog = 0;
		
		for (int i = 0; i < data.listDetail.Count; i++)
		{
			int nCurCnt = GC.GetRebirthStoreTotalBuyCnt(data.listDetail[i]);
			int nMax = BData.GetRebirthStore(data.listDetail[i]).nMax;
			
			if (nCurCnt >= nMax)
			{
				nOverCnt++;
				nOverMaseog += GC.GetReturnMaseogCost(data.listDetail[i]);
			}
		}
		
		// Stored even when it is zero, so OnRealBuyProduct always adds the value from this call.
		uBuyMaseog = nOverMaseog;
		
		if (nOverCnt > 0)
		{
			UIMgr.GetMsg().SetYesNo("RealPurchase", BData.GetStrings("UI0290").Replace("[V1]", nOverCnt.ToString("N0")).Replace("[V2]", nOverMaseog.ToString("N0")));
		}
		else
		{
			UIMgr.PlaySoundOneShot("click_button", 0.15f);
			OnRealBuyProduct();
		}
	}
	
	public void CloseBuyConfirm()
	{
		UIMgr.PlaySoundOneShot("cancel", 0.15f);
		
		goBuyConfirmPanel.SetActive(false);
	}
	
	/// <summary>
	/// Adds the pending return amount to the shown balance, then starts the platform purchase. The
	/// pack key's enum name must exist in ShopID, because Enum.Parse throws if it does not.
	/// </summary>
	public void OnRealBuyProduct()
	{
		nDefMaseog += uBuyMaseog;
		goBuyConfirmPanel.SetActive(false);
		
		ShopID id = (ShopID)System.Enum.Parse(typeof(ShopID), eSelectItem.ToString());
		
		Purchaser.single.BuyProductByShopID(id);
	}

	/// <summary>
	/// Builds a weighted pool in which each eligible reward appears nRate times. It skips maxed
	/// rewards and units or rooms already unlocked. It then draws up to 3 distinct cards.
	/// </summary>
	public void RefreshUnlockList()
	{
		for (int i = 0; i < listSelectCard.Count; i++)
		{
			listSelectCard[i].gameObject.SetActive(false);
		}

		RebirthStorePackData data = BData.GetRebirthStorePackData(eSelectItem);

		List<ValueKey> listKey = new List<ValueKey>();

		for (int i = 0; i < data.listDetail.Count; i++)
		{
			RebirthStoreData reward = BData.GetRebirthStore(data.listDetail[i]);

			if (GC.GetRebirthStoreTotalBuyCnt(reward.eKey) >= reward.nMax)
			{
				continue;
			}

			if (reward.eSubCategory == RebirthStoreCategory.eUnlockUnit && GC.current.listUnlockUnit != null && GC.current.listUnlockUnit.Contains((short)reward.fValue))
			{
				continue;
			}

			// The reward's strValue must name a RoomKey member, because Enum.Parse throws if it
			// does not.
			if (reward.eSubCategory == RebirthStoreCategory.eUnlockRoom && GC.current.listUnlockRoom != null && GC.current.listUnlockRoom.Contains((RoomKey)System.Enum.Parse(typeof(RoomKey), reward.strValue)))
			{
				continue;
			}
				
			for (int j = 0; j < reward.nRate; j++)
			{
				listKey.Add(reward.eKey);
			}
		}

		for (int i = 0; i < 3; i++)
		{
			if (listKey.Count == 0)
			{
				break;
			}

			ValueKey key = listKey[GC.GetRandom(0, listKey.Count)];

			RebirthStoreData reward = BData.GetRebirthStore(key);
			
			nextUnlockItem.InitItem(reward, null, data.eCategory != RebirthStoreCategory.eForbidden, false);

			// Removes every copy of the drawn key so it cannot be offered twice. For example, a
			// pool of A, A, A, B leaves only B after A is drawn.
			while (listKey.Contains(key))
			{
				listKey.Remove(key);
			}
		}
		
		// Stays disabled until SelectUnlockCard receives a real key.
		btnUnlockCardSelect.interactable = false;
	}

	/// <summary>
	/// Sizes the title to its text and shifts its container left by 0.4 of that width; a width of
	/// 200 gives x = -80. It shows only the tabs the pack has and opens the first of ability,
	/// function or unlock.
	/// </summary>
	public void ShowPackDetail(ScrollItemMaseogStore item)
	{
		eSelectPackKey = item.eKey;
		RebirthStorePackData pack = BData.GetRebirthStorePackData(item.eKey);

		textDetailTitle.text = pack.strName;

		textDetailTitle.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textDetailTitle.preferredWidth);
		rtPackDetailTitle.anchoredPosition = new Vector2(textDetailTitle.rectTransform.sizeDelta.x * 0.4f * -1f, rtPackDetailTitle.anchoredPosition.y);

		goPackDetail.SetActive(true);

		listDetailCateImg[0].gameObject.SetActive(pack.dictDetail.ContainsKey(RebirthStoreCategory.eAbility));
		listDetailCateImg[1].gameObject.SetActive(pack.dictDetail.ContainsKey(RebirthStoreCategory.eFunction));
		listDetailCateImg[2].gameObject.SetActive(pack.dictDetail.ContainsKey(RebirthStoreCategory.eUnlock));
		listDetailCateImg[3].gameObject.SetActive(pack.dictDetail.ContainsKey(RebirthStoreCategory.eSkin));

		if (pack.dictDetail.ContainsKey(RebirthStoreCategory.eAbility))
		{
			SelectCategoryAbility(listDetailCateImg[0]);
		}
		else if (pack.dictDetail.ContainsKey(RebirthStoreCategory.eFunction))
		{
			SelectCategoryFunction(listDetailCateImg[1]);
		}
		else if (pack.dictDetail.ContainsKey(RebirthStoreCategory.eUnlock))
		{
			SelectCategoryUnlock(listDetailCateImg[2]);
		}

		// Checked separately, so a pack that also has skins ends with the skin tab selected. Each
		// selection hides the cards shown by the previous one.
		if (pack.dictDetail.ContainsKey(RebirthStoreCategory.eSkin))
		{
			SelectCategorySkin(listDetailCateImg[3]);
		}
	}
		
	public void OnDetailClose()
	{
		UIMgr.PlaySoundOneShot("cancel", 0.15f);
		goPackDetail.SetActive(false);
	}

	/// <summary>
	/// Stores the choice and unticks any other ticked card, so at most one card stays ticked.
	/// Passing eNone disables the save button.
	/// </summary>
	public void SelectUnlockCard(ValueKey eKey)
	{
		eSelectUnlock = eKey;
		
		for (int i = 0; i < listSelectCard.Count; i++)
		{
			if (listSelectCard[i].gameObject.activeSelf && listSelectCard[i].itemCard.isClick)
			{
				if (listSelectCard[i].data.eKey != eKey)
					listSelectCard[i].itemCard.isClick = false;
			}
		}
		
		btnUnlockCardSelect.interactable = eSelectUnlock != ValueKey.eNone;
	}
	
	/// <summary>
	/// Records the purchase with mode 1 and unlocks the chosen card. It applies the pending cost to
	/// nDefMaseog before RefreshList redraws it, then reloads without scroll reset or sound and
	/// marks the page as purchased.
	/// </summary>
	public void SaveUnlockCard()
	{
		UIMgr.PlaySoundOneShot("unlock", 0.15f);
		
		GC.BuyRebirthStore(eSelectItem, 1);
		GC.UnlockRebirthStoreItem(eSelectItem, eSelectUnlock, true, true);

		goUnlockCardSelect.SetActive(false);
		nDefMaseog -= uBuyMaseog;
		uBuyMaseog = 0;

		RefreshList(false, false);
		UIMgr.SetMsg(BData.GetStrings("UI0256").Replace("[V1]", GC.GetRebirthStoreName(eSelectUnlock)));
		
		bPurchased = true;
		
		if (pageTitle.obj != null)
		{
			pageTitle.obj.InitState();
		}
	}

	/// <summary>
	/// Escape is handled only while this page has focus. The detail panel closes first. In the
	/// unlock panel, Escape never closes anything: it shows the prompt again or clears the choice.
	/// Otherwise the page closes.
	/// </summary>
	protected override void Update()
	{
		base.Update();
	
		if (Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this)
		{
			if (goPackDetail.activeInHierarchy)
			{
				OnDetailClose();
			}
			else if (goUnlockCardSelect.activeInHierarchy)
			{
				if (eSelectUnlock == ValueKey.eNone)
				{
					UIMgr.SetMsg (BData.GetStrings("UI0255"));
				}
				else
				{
					single.SelectUnlockCard(ValueKey.eNone);
					
					if (GC.tooltip != null)
					{
						GC.tooltip.gameObject.SetActive(false);
					}
				}
			}
			else
			{
				OnClose();
			}
		}
	}
}
