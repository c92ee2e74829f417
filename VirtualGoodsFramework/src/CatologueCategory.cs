/*
 * Shows one store category of virtual goods as pages of item slots and handles the buy buttons for
 * those slots. Awake collects the child anchors sorted by index, which fixes the page size, and
 * looks up the three currencies, so it must run before Show. Show builds the filtered, sorted
 * goods list once, caches it, and opens page 0 through NextPage. SetupCurrentPage fills each
 * visible slot from that list and runs again after each purchase, so prices, button states and
 * overlays follow the new balances. For a real-money non-consumable purchase outside the editor,
 * the class subscribes to the IABAndroidManager events and keeps the slot until a success, failure
 * or cancel result arrives.
 */
using UnityEngine;
using System.Collections.Generic;
using VirtualGoodsFramework;
using vgf = VirtualGoodsFramework;
using System.Globalization;

public class CatologueCategory : MonoBehaviour {

	private VirtualGoodsManager vgm;
	private GameManager gm;
	/// <summary>
	/// Passed to FindGoodsByCategory; the value "kitchen" also makes Show load the currency
	/// products and conversions.
	/// </summary>
	public string category;
	public UIButton prevPageButton;
	public UIButton nextPageButton;
	/// <summary>
	/// Null until the first Show; after that the same filtered list is reused. Building it changes
	/// displayName, appearsInStore and sortOrder on the goods themselves.
	/// </summary>
	private List<VirtualGood> goods;
	/// <summary>
	/// Set only for the "kitchen" category; SetupCurrentPage reads these two lists for currency and
	/// converter goods.
	/// </summary>
	private List<VirtualCurrencyProduct> currencyProducts;
	private List<VirtualCurrencyConversion> conversions;
	/// <summary>
	/// Zero-based page number. Show sets it to -1 so the NextPage call that follows lands on page
	/// 0.
	/// </summary>
	private int currentPage;
	private int goodsToShowCnt;
	/// <summary>
	/// Equals the number of anchors, so with 6 anchors page 2 starts at goods[12].
	/// </summary>
	private int itemsPerPage;
	private List<CatologueItemAnchor> itemAnchors = new List<CatologueItemAnchor>(12);
	
	private VirtualCurrency coins;
	private VirtualCurrency muffins;
	private VirtualCurrency stars;

	/// <summary>
	/// The slot currently showing the free-muffins good. BuyWithRealMoneyButtonPushed greys it out
	/// after the free muffins are claimed.
	/// </summary>
	private CatologueItem theFreeItem;
	/// <summary>
	/// The slot waiting for a billing result; every IAB handler clears it.
	/// </summary>
	private CatologueItem nonConsumableCatologueItem;

	// When a cat item is purchased, any cat items refering to the old cat item
	// should be refreshed immediately if they are currently onscreen.
	public delegate void CatologueItemPurchaseHandler(string productId);
	/// <summary>
	/// Raised with the item id after each successful coin, muffin or star purchase. It is not
	/// raised for conversions or real-money purchases.
	/// </summary>
	public static event CatologueItemPurchaseHandler OnItemPurchased;

	/// <summary>
	/// COLOR_NOT_QUALIFIED is used when the player's level is too low. COLOR_QUALIFIED is used when
	/// the level is met but other requirements are not.
	/// </summary>
	private static Color COLOR_QUALIFIED = new Color(43f/255f, 45f/255f, 255f/255f);
	private static Color COLOR_NOT_QUALIFIED = new Color(255f/255f, 40f/255f, 55f/255f);

	void Awake() {
		vgm = VirtualGoodsManager.instance;
		gm = GameManager.instance;

		if (itemAnchors.Count == 0) {
			// setup an anchor for each catologue item within this component
			foreach (CatologueItemAnchor item in gameObject.GetComponentsInChildren(typeof(CatologueItemAnchor))) {
				itemAnchors.Add(item);
			}
			// The sort uses CatologueItemAnchor.CompareTo, which orders by index, so slot 0 of
			// each page is the anchor with the lowest index.
			itemAnchors.Sort();
		}

		itemsPerPage = itemAnchors.Count;

		// These balances decide which price buttons are enabled and whether a purchase goes
		// through.
		coins = vgm.FindCurrencyByName("coins");
		muffins = vgm.FindCurrencyByName("muffins");
		stars = vgm.FindCurrencyByName("stars");
	}

	public void CleanUp() {
		foreach (CatologueItemAnchor anchor in itemAnchors) {
			anchor.CleanUp();
		}
	}

	public void Show() {
		
		// Each anchor instantiates its item prefab only on its first Initialize call.
		foreach (CatologueItemAnchor anchor in itemAnchors) {
			anchor.Initialize();
		}

		goodsToShowCnt = 0;
		if (null == currencyProducts && "kitchen" == category) {
			currencyProducts = vgm.currencyProducts;
			conversions = vgm.conversions;
		}

		// The filtering runs once. Later Show calls keep the free-muffins label and visibility
		// worked out the first time.
		if (null == goods) {
			goods = vgm.FindGoodsByCategory(category, false);

			List<VirtualGood> removeList = new List<VirtualGood>(8);
			foreach (VirtualGood good in goods) {
				// The free currency good appears only while muffins remain free. Its "(0)"
				// placeholder is filled in, so with 5 remaining "Free (0)" becomes "Free (5)".
				if (good.id.EndsWith("_free") && good.isCurrency) {
					int remainingThatIsFree = muffins.RemainingThatIsFree;
					if (remainingThatIsFree > 0) {
						good.displayName = good.displayName.Replace("(0)", "(" + remainingThatIsFree + ")");
						good.appearsInStore = true;
					}
					else {
						good.appearsInStore = false;
					}
				}
				if (!good.appearsInStore) { 
					removeList.Add(good);
					continue;
				}
				// A good with a positive sortOrder gets its req-minlevel value instead, or 0 if it
				// has none, before goods.Sort runs. Goods with sortOrder 0 keep it.
				if (good.sortOrder > 0) {
					// use the req-minlevel in-place of the sortOrder
					object reqLevel = good.GetResourceByName("req-minlevel");
					int sort = 0;
					if (null != reqLevel) {
						sort = (int)reqLevel;
					}					
					good.sortOrder = sort;
				}
			}
			// Goods are removed after the loop because removing them inside the foreach would
			// break the enumerator.
			foreach (VirtualGood good in removeList) {
				goods.Remove(good);
			}

			goods.Sort();
		}
		goodsToShowCnt += goods.Count;

		currentPage = -1;
		NextPage();
	}

	private void SetupCurrentPage() {
		
		// All slots are hidden first so that slots past the last good on the final page stay
		// hidden.
		foreach (CatologueItemAnchor anchor in itemAnchors) {
			anchor.gameObject.SetActiveRecursively(false);
		}

		int displayed = 0;
		// i indexes into goods and displayed indexes into the slots. With 6 slots on page 1, i
		// runs from 6 and stops after 6 slots or at the end of goods.
		int i = itemsPerPage * currentPage;
		for (; displayed < (itemsPerPage) && i < goods.Count; displayed++, i++) {

			// get the item and relevant data
			CatologueItemAnchor anchor = itemAnchors[displayed];
			anchor.gameObject.SetActiveRecursively(true);
			CatologueItem catItem = anchor.CatologueItem;
			VirtualGood good = goods[i];

			object minLevelRes = good.GetResourceByName("req-minlevel");
			bool meetsLevelRequirement = MinLevelQualifier(good);
			bool meetsOtherRequirements = good.DoesMeetRequirements;
			// A maxQuantity of 0 means there is no cap.
			bool atMaxQuantity = good.maxQuantity != 0 && good.quantity >= good.maxQuantity;

			catItem.SetName(good.displayName);
			catItem.SetDescription(good.description);

			object picture = good.GetResourceByName("catologue-sprite-index");
			if (null != picture) {

				object picDimObject = good.GetResourceByName("catolog-dimensions");
				if (null != picDimObject) {
					// The "WxH" text is parsed with the invariant culture so "1.5x2" becomes (1.5,
					// 2) in any locale. The size has to be set before SetPicture, which applies
					// it.
					string[] dims = ((string)picDimObject).Split('x');
					catItem.PictureDimensions = new Vector2(System.Convert.ToSingle(dims[0], CultureInfo.InvariantCulture), System.Convert.ToSingle(dims[1], CultureInfo.InvariantCulture));
				}

				catItem.SetPicture((int)picture);
			}
			else {
				Debug.LogError("virtual good {" + good.id + "} does not have a catologue-sprite-index specified");
			}

			// A single-copy good the player already owns shows no count badge.
			if (good.maxQuantity == 1 && good.quantity == 1) {
				catItem.SetInventory(0);
			}
			else {
				catItem.SetInventory(good.quantity);
			}

			// The costs stay 0 when the good is locked or at its cap, so SetCost then hides every
			// currency price.
			int coinCost = 0;
			int muffinCost = 0;
			int starCost = 0;

			if (meetsLevelRequirement && meetsOtherRequirements && !atMaxQuantity) {
				coinCost = good.GetPrice("coins");
				// A button is disabled while the balance is below the price, for example 40 coins
				// against a price of 50.
				catItem.coinButton.SetControlState(coins.Amount < coinCost ? UIButton.CONTROL_STATE.DISABLED : UIButton.CONTROL_STATE.NORMAL);
				muffinCost = good.GetPrice("muffins");
				catItem.muffinButton.SetControlState(muffins.Amount < muffinCost ? UIButton.CONTROL_STATE.DISABLED : UIButton.CONTROL_STATE.NORMAL);
				starCost = good.GetPrice("stars");
				if (catItem.starButton != null)
				{
					catItem.starButton.SetControlState(stars.Amount < starCost ? UIButton.CONTROL_STATE.DISABLED : UIButton.CONTROL_STATE.NORMAL);
				}
			}

			catItem.SetCost(coinCost, muffinCost, starCost);

			catItem.ItemId = good.id;

			// Overlay animation 1 marks a good locked by level or other requirements. Animation 0
			// marks a good the player qualifies for but cannot acquire. The overlay is hidden when
			// the good can be bought.
			if (null != minLevelRes) {
				int req = (int)minLevelRes;
				if (gm.Level < req || !meetsOtherRequirements) {
					catItem.pictureOverlay.Hide(false);
					catItem.pictureOverlay.PlayAnim(1);
					// The text is red when the level is too low and blue when only the other
					// requirements fail.
					catItem.requirementText.color = gm.Level < req ? COLOR_NOT_QUALIFIED : COLOR_QUALIFIED;
					catItem.requirementText.gameObject.SetActiveRecursively(true);
					catItem.requirementText.Text = "Level " + minLevelRes + "+";				
				}
				else {
					catItem.requirementText.gameObject.SetActiveRecursively(false);
					if (!good.CanAcquire) {
						catItem.pictureOverlay.Hide(false);
						catItem.pictureOverlay.PlayAnim(0);
					}
					else {
						catItem.pictureOverlay.Hide(true);
					}
				}
			}
			else {
				catItem.requirementText.gameObject.SetActiveRecursively(false);
			}

			// These branches override the price set by SetCost above. SetRealMoneyCost hides the
			// coin and muffin prices and shows the money text.
			if (good.isCurrency) {
				if (good.id.EndsWith("_free")) {
					theFreeItem = catItem;
					catItem.SetInventory(0);
					catItem.SetRealMoneyCost(
						LocalizationManager.instance.Get(LocalizedTags.Text.T_UI_FREE_MUFFINS));
					int remaining = muffins.RemainingThatIsFree;
					// Once the free muffins run out, the free slot is greyed with animation 0 and
					// its money price is hidden.
					if (remaining <= 0) {
						theFreeItem.pictureOverlay.Hide(false);
						theFreeItem.pictureOverlay.PlayAnim(0);
						theFreeItem.priceMoneyRoot.SetActiveRecursively(false);
					}
				}
				else { 
					foreach (VirtualCurrencyProduct prod in currencyProducts) {
						if (prod.productId == good.id) {
							catItem.SetInventory(0);
							// When billing is unavailable the real price is not shown, and the
							// slot keeps what SetCost set.
							if (vgm.IsBillingAvailable) {
								catItem.SetRealMoneyCost(prod.realLifePrice);
							}
							break;
						}
					}
				}
			}
			else if (good.IsANonConsumableProduct) {
				// A non-consumable the player owns (quantity of 1 or more) shows a count of 1 and
				// overlay animation 0 instead of a price.
				catItem.SetInventory(0);
				if (good.quantity < 1) {
					vgf.NonConsumableProduct ncp = good.NonConsumableProduct;
					if (vgm.IsBillingAvailable) {
						catItem.SetRealMoneyCost(ncp.realLifePrice);
					}
				}
				else {
					catItem.SetInventory(1);
					catItem.pictureOverlay.PlayAnim(0);
				}
			}
			else if (good.isConverter) {
				// A converter is priced as its fixedFrom amount in stars. The star button is
				// disabled when the balance is lower.
				foreach (VirtualCurrencyConversion conversion in conversions) {
					if (conversion.name == good.id) {
						catItem.SetInventory(0);
						catItem.SetCost(0, 0, conversion.fixedFrom);
						
						if (catItem.starButton != null)
						{
							catItem.starButton.SetControlState(
								stars.Amount < conversion.fixedFrom ? UIButton.CONTROL_STATE.DISABLED : UIButton.CONTROL_STATE.NORMAL);
						}
						break;
					}
				}
			}
		}
		// The next button hides once i reaches goods.Count. With 12 goods and 6 slots, page 1 ends
		// at i = 12, so only the previous button shows.
		prevPageButton.Hide(0 == currentPage);
		nextPageButton.Hide(i == goods.Count);
	}

	/// <summary>
	/// NextPage and PreviousPage return true in every case.
	/// </summary>
	public bool NextPage() {
		++currentPage;
		SetupCurrentPage();
		return true;
	}
	
	public bool PreviousPage() {
		--currentPage;
		SetupCurrentPage();
		return true;
	}

	/// <summary>
	/// The default contition checker for a virtual good.
	/// 
	/// Checks the "req-minlevel" resource if the player meets
	/// the minimum level required.
	/// </summary>
	/// <param name="good"></param>
	/// <returns></returns>
	private bool MinLevelQualifier(VirtualGood good) {

		object resource = good.GetResourceByName("req-minlevel");
		if (null != resource) {
			return gm.Level >= (int)resource;
		}

		// A good without req-minlevel counts as qualified.
		return true;
	}
	
	/// <summary>
	/// Buy with real money button pushed.
	/// </summary>
	/// <param name="item">Item.</param>
	private void BuyWithRealMoneyButtonPushed(CatologueItem item) {
		string itemId = item.ItemId;
		
		// in the circumstance that the user purchases the 'free muffins', which
		// is really the muffins given every n minutes, we need to provide the 
		// "freebie" reward.
		bool freeMuffinsPurchased;
		// Claiming the free muffins gives all that remain and reports true to the grandparent. The
		// free slot is greyed even when none remained.
		if (itemId.StartsWith("hh2_muffins") && itemId.EndsWith("free")) {
			int remainingThatIsFree = muffins.RemainingThatIsFree;
			if (remainingThatIsFree > 0) {
				freeMuffinsPurchased = true;
				muffins.Give(remainingThatIsFree);
				transform.parent.parent
					.SendMessage("OnCashPurchase", freeMuffinsPurchased);
			}
			theFreeItem.pictureOverlay.Hide(false);
			theFreeItem.pictureOverlay.PlayAnim(0);
			theFreeItem.priceMoneyRoot.SetActiveRecursively(false);
		}
		else if (itemId.StartsWith("hh2_muffins_pack")) { 
			// Muffin packs go through PurchaseCurrency, and its result is forwarded to the
			// grandparent.
			bool success = vgm.PurchaseCurrency(itemId);
			transform.parent.parent
				.SendMessage("OnCashPurchase", success);
		}
		else { 
			VirtualGood good = vgm.FindGoodByName(itemId);
			if (good.IsANonConsumableProduct) {
				// Billing events are subscribed only outside the editor. In the editor the slot is
				// marked owned at once because no callback arrives there.
				if (!Application.isEditor) {
					IABAndroidManager.purchaseSucceededEvent +=	HandleIABAndroidManagerpurchaseSucceededEvent;
					IABAndroidManager.purchaseCancelledEvent +=	HandleIABAndroidManagerpurchaseCancelledEvent;
					IABAndroidManager.purchaseFailedEvent +=	HandleIABAndroidManagerpurchaseFailedEvent;
				}
				nonConsumableCatologueItem = item;
				
				if (Application.isEditor) {
					nonConsumableCatologueItem.priceMoneyRoot.SetActiveRecursively(false);
					nonConsumableCatologueItem.SetInventory(1);
					nonConsumableCatologueItem.pictureOverlay.PlayAnim(0);
				}
				
				vgm.PurchaseNonConsumableProduct(good.nonConsumableProductId);
				// OnCashPurchase is sent with false straight away, before any billing result has
				// arrived.
				transform.parent.parent.SendMessage("OnCashPurchase", false);
			}
		}
	}
	
	#region NON_CONSUMABLE_ITEMS
	
	private void HandleIABAndroidManagerpurchaseSucceededEvent (string productId)
	{
		if (!Application.isEditor) {
			// All three subscriptions are removed so that one purchase result is handled only
			// once.
			IABAndroidManager.purchaseSucceededEvent -=	HandleIABAndroidManagerpurchaseSucceededEvent;
			IABAndroidManager.purchaseCancelledEvent -=	HandleIABAndroidManagerpurchaseCancelledEvent;
			IABAndroidManager.purchaseFailedEvent -=	HandleIABAndroidManagerpurchaseFailedEvent;
		}
		
		nonConsumableCatologueItem.priceMoneyRoot.SetActiveRecursively(false);
		nonConsumableCatologueItem.SetInventory(1);
		nonConsumableCatologueItem.pictureOverlay.PlayAnim(0);
		nonConsumableCatologueItem = null;
	}

	private void HandleIABAndroidManagerpurchaseFailedEvent (string productId)
	{
		if (!Application.isEditor) {
			IABAndroidManager.purchaseSucceededEvent -=	HandleIABAndroidManagerpurchaseSucceededEvent;
			IABAndroidManager.purchaseCancelledEvent -=	HandleIABAndroidManagerpurchaseCancelledEvent;
			IABAndroidManager.purchaseFailedEvent -=	HandleIABAndroidManagerpurchaseFailedEvent;
		}
		nonConsumableCatologueItem = null;
	}

	private void HandleIABAndroidManagerpurchaseCancelledEvent (string productId)
	{		
		if (!Application.isEditor) {
			IABAndroidManager.purchaseSucceededEvent -=	HandleIABAndroidManagerpurchaseSucceededEvent;
			IABAndroidManager.purchaseCancelledEvent -=	HandleIABAndroidManagerpurchaseCancelledEvent;
			IABAndroidManager.purchaseFailedEvent -=	HandleIABAndroidManagerpurchaseFailedEvent;
		}
		nonConsumableCatologueItem = null;
	}
	
	void NonConsumableItemRestored (string productId)
	{
		// Redraws the page so that restored ownership shows in the slots.
		SetupCurrentPage();
	}
	
	#endregion

	
	/// <summary>
	/// Buy with coin button pushed.
	/// </summary>
	/// <param name="item">Item.</param>
	private void BuyWithCoinButtonPushed(CatologueItem item) {
		VirtualGood good = vgm.FindGoodByName(item.ItemId);
		if (null != good) {
			// Buying stops silently at the cap, when the good has no coin price, or when the
			// balance is short.
			if (good.maxQuantity != 0 && good.quantity >= good.maxQuantity) {
				return;
			}
			Price coinPrice = good.FindPriceByCurrency("coins");
			if (null != coinPrice) {
				if (coins.Amount >= coinPrice.cost) {
					int coinCost = coinPrice.cost;
					// The price's cost is spent first, and then the good records the purchase.
					coins.Spend(coinCost);
					
					good.Buy("coins");
					
					transform.parent.parent
						.SendMessage("OnCoinPurchase");

					SetupCurrentPage();

					// The page is redrawn before the event fires, so listeners see the updated
					// slots.
					if (null != OnItemPurchased) {
						OnItemPurchased(item.ItemId);
					}
				}
			}
		}
		else {
			Debug.LogError("unable to locate virtual good: " + item.ItemId);
		}
	}
	
	/// <summary>
	/// Buy with muffin button pushed.
	/// </summary>
	/// <param name="item">Item.</param>
	private void BuyWithMuffinsButtonPushed(CatologueItem item) {
		VirtualGood good = vgm.FindGoodByName(item.ItemId);
		if (null != good) {
			if (good.maxQuantity != 0 && good.quantity >= good.maxQuantity) {
				return;
			}
			Price coinPrice = good.FindPriceByCurrency("muffins");
			if (null != coinPrice) {
				if (muffins.Amount >= coinPrice.cost) {
					// Unlike the coin and star paths, the amount spent here is what Buy returns,
					// not the price's cost.
					int muffinCost = good.Buy("muffins");
					muffins.Spend(muffinCost);
					
					transform.parent.parent
						.SendMessage("OnMuffinPurchase");
					SetupCurrentPage();
					if (null != OnItemPurchased) {
						OnItemPurchased(item.ItemId);
					}
				}
			}
		}
		else {
			Debug.LogError("unable to locate virtual good: " + item.ItemId);
		}
	}
	
	/// <summary>
	/// Buy with star button pushed.
	/// </summary>
	/// <param name="item">Item.</param>
	private void BuyWithStarsButtonPushed(CatologueItem item) {
		VirtualGood good = vgm.FindGoodByName(item.ItemId);
		if (null != good) {
			// A converter skips the cap and price checks and calls Convert(0). It sends no message
			// and raises no OnItemPurchased.
			if (good.isConverter) {
				VirtualCurrencyConversion conversion = 
					vgm.FindConversionByName(good.name);
				if (null != conversion) {
					conversion.Convert(0);
					SetupCurrentPage();
				}
				else {
					Debug.LogError("unable to locate currency converter: " 
					               + good.name);
				}
			}
			else {
				if (good.maxQuantity != 0 && good.quantity >= good.maxQuantity) {
					return;
				}
				Price coinPrice = good.FindPriceByCurrency("stars");
				if (null != coinPrice) {
					if (stars.Amount >= coinPrice.cost) {
						// This mirrors the coin path: the price's cost is spent, then Buy is
						// called.
						int starCost = coinPrice.cost;
						stars.Spend(starCost);
						
						good.Buy("stars");
						
						transform.parent.parent
							.SendMessage("OnStarsPurchase");
						SetupCurrentPage();
						if (null != OnItemPurchased) {
							OnItemPurchased(item.ItemId);
						}
					}
				}
			}
		}
		else {
			Debug.LogError("unable to locate virtual good: " + item.ItemId);
		}
	}
}
