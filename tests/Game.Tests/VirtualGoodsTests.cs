using System;
using System.Reflection;
using UnityEngine;
using VirtualGoodsFramework;
using Xunit;

public class VirtualGoodsTests : EngineTest {

	static readonly Type[] Parts = { typeof(GameObject), typeof(SpriteText), typeof(UIButton), typeof(PackedSprite), typeof(UIPanel), typeof(UIPanelManager) };

	// Gives each empty inspector reference of c to a plain UI part a child of its own, as the scene or prefab wires it.
	static T Wire<T>(T c) where T : Component {
		foreach (FieldInfo f in typeof(T).GetFields())
			if (f.GetValue(c) == null && Array.IndexOf(Parts, f.FieldType) >= 0) {
				GameObject go = Asleep(f.Name, c);
				f.SetValue(c, f.FieldType == typeof(GameObject) ? (object)go : go.AddComponent(f.FieldType));
			}
		return c;
	}

	// Objects are made inactive and woken together, as a level load wakes them once every field is set.
	static GameObject Asleep(string name, Component parent) {
		GameObject go = new GameObject(name);
		go.active = false;
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	static T Child<T>(string name, Component parent) where T : Component {
		return Asleep(name, parent).AddComponent<T>();
	}

	// A price button sits under its price root, and its tap goes through a CatologueButtonInterceptor to the category.
	static void PriceButton(UIButton button, GameObject root, string message) {
		button.transform.parent = root.transform;
		button.gameObject.AddComponent<CatologueButtonInterceptor>().message = message;
	}

	// The shop as the scene holds it: Catologue > Items > one panel with a CatologueCategory per category, each with 8
	// slots made from the catalogue item prefab. Opened as CatologueUIController opens it.
	static Catologue OpenShop() {
		GameObject prefab = Asleep("CatologueItem", null);
		CatologueItem item = Wire(prefab.AddComponent<CatologueItem>());
		PriceButton(item.coinButton, item.priceCoinsRoot, "BuyWithCoinButtonPushed");
		PriceButton(item.muffinButton, item.priceMuffinsRoot, "BuyWithMuffinsButtonPushed");
		PriceButton(item.starButton, item.priceStarsRoot, "BuyWithStarsButtonPushed");
		PriceButton(Child<UIButton>("moneyButton", item), item.priceMoneyRoot, "BuyWithRealMoneyButtonPushed");
		prefab.MakePrefab();

		Catologue shop = Child<Catologue>("Catologue", null);
		shop.categoryItemPanelManager = Child<UIPanelManager>("Items", shop);
		UIPanel[] panels = new UIPanel[5];
		string[] categories = { "kitchen", "avatar", "powerups", "furniture", "machines" };
		for (int i = 0; i < 5; i++) {
			panels[i] = Child<UIPanel>(categories[i], shop.categoryItemPanelManager);
			CatologueCategory category = Wire(panels[i].gameObject.AddComponent<CatologueCategory>());
			category.category = categories[i];
			for (int k = 0; k < 8; k++) {
				CatologueItemAnchor anchor = Child<CatologueItemAnchor>("slot" + k, category);
				anchor.index = k;
				anchor.prefab = prefab;
			}
		}
		shop.kitchenItemPanel = panels[0];
		shop.avatarItemPanel = panels[1];
		shop.powerupsItemPanel = panels[2];
		shop.furnitureItemPanel = panels[3];
		shop.machinesItemPanel = panels[4];
		shop.categoryButtons = new UIStateToggleBtn[5];
		for (int i = 0; i < 5; i++) shop.categoryButtons[i] = Child<UIStateToggleBtn>("button" + i, shop);
		shop.catologueUIController = Child<CatologueUIController>("Controller", shop);
		shop.catologueUIController.uiManager = Child<UIManager>("UIManager", shop);
		Wire(shop);
		EngineLoop.Wake(Array.ConvertAll(shop.GetComponentsInChildren<Transform>(true), t => t.gameObject));
		shop.Show();
		return shop;
	}

	static CatologueItem Slot(Catologue shop, string category, int slot) {
		return shop.transform.Find("Items/" + category + "/slot" + slot).GetComponentInChildren<CatologueItem>();
	}

	// The interceptors take taps from one second after they wake; billing answers on the next frame.
	static void Tap(UIButton button) {
		EngineLoop.Run(1.1f);
		button.SendMessage("ButtonPushed");
		EngineLoop.Run(0.6f);
	}

	static VirtualCurrency Wallet(string name) {
		return VirtualGoodsManager.instance.FindCurrencyByName(name);
	}

	static PopupUIController Popup() {
		return GameObject.FindGameObjectWithTag("UI-Popup").GetComponent<PopupUIController>();
	}

	[Fact]
	public void BuyingInTheShopWithCoinsAndWithMuffinsSpendsAddsAndIsKeptAfterARestart() {
		BootTests.Boot();
		Catologue shop = OpenShop();
		shop.SendMessage("OnChairSelected");
		CatologueItem bed = Slot(shop, "furniture", 0);
		Assert.Equal("Bed", bed.nameText.Text);
		Assert.Equal("200", bed.priceCoinsText.Text);
		Tap(bed.coinButton);
		Assert.Equal("300", shop.coinsText.Text);
		Assert.Equal("1", bed.inventoryText.Text);
		Tap(bed.muffinButton);
		Assert.Equal("8", shop.muffinsText.Text);
		Assert.Equal("2", bed.inventoryText.Text);
		Assert.StartsWith("It is not possible for you to purchase muffins", Popup().messageText.Text);

		Restart();
		Add<DataManager>("DataManager");
		VirtualGoodsManager.instance.LoadFromLocal();
		Assert.Equal(300, Wallet("coins").Amount);
		Assert.Equal(8, Wallet("muffins").Amount);
		Assert.Equal(2, VirtualGoodsManager.instance.FindGoodByName("bed").quantity);
	}

	[Fact]
	public void AConverterTradesStarsForCoinsOnlyWhenTheStarsAreThere() {
		BootTests.Boot();
		Catologue shop = OpenShop();
		CatologueItem converter = Slot(shop, "kitchen", 5);
		Assert.Equal("Stars to Coins", converter.nameText.Text);
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, converter.starButton.controlState);
		Assert.False(VirtualGoodsManager.instance.FindConversionByName("stars-coins").Convert(0));
		Assert.Equal(500, Wallet("coins").Amount);

		Wallet("stars").Award(2);
		Tap(converter.starButton);
		Assert.Equal(1, Wallet("stars").Amount);
		Assert.Equal(600, Wallet("coins").Amount);
		Assert.Equal("600", shop.coinsText.Text);
	}

	[Fact]
	public void AnOwnedGoodAtItsMaxQuantityIsShownAsNotAcquirable() {
		BootTests.Boot();
		Catologue shop = OpenShop();
		shop.SendMessage("OnHeadSelected");
		CatologueItem avatar = Slot(shop, "avatar", 0);
		Assert.Equal("Dr. Blonde", avatar.nameText.Text);
		Assert.False(VirtualGoodsManager.instance.FindGoodByName("doctor-female-whiteskin-blondehair").CanAcquire);
		Assert.False(avatar.pictureOverlay.IsHidden());
		Assert.Equal(0, avatar.pictureOverlay.CurAnimIndex);
	}

	[Fact]
	public void AMuffinPackBoughtWithRealMoneyIsCreditedOnlyWhenBillingAnswersPaid() {
		int credited = 0;
		VirtualGoodsManager.CurrencyPurchasedHandler onPurchased = (currency, amount) => credited += amount;
		VirtualGoodsManager.OnCurrencyPurchased += onPurchased;
		IABAndroid.AnswerPaid(true);	// billing is supported on this device
		try {
			BootTests.Boot();
			Catologue shop = OpenShop();
			CatologueItem pack = Slot(shop, "kitchen", 1);
			Assert.Equal("$0.99", pack.priceMoneyText.Text);
			UIButton buy = pack.priceMoneyRoot.GetComponentInChildren<UIButton>();

			IABAndroid.AnswerPaid(false);
			Tap(buy);
			Assert.Equal("The purchase failed. You have not been charged.", Popup().messageText.Text);
			Assert.Equal(10, Wallet("muffins").Amount);
			Assert.Equal(0, credited);

			IABAndroid.AnswerPaid(true);
			Tap(buy);
			Assert.Equal("Thank you! Your purchase was successful.", Popup().messageText.Text);
			Assert.Equal(30, Wallet("muffins").Amount);
			Assert.Equal("30", shop.muffinsText.Text);
			Assert.Equal(20, credited);
		} finally {
			IABAndroid.AnswerPaid(false);
			VirtualGoodsManager.OnCurrencyPurchased -= onPurchased;
		}
	}

	[Fact]
	public void AWalletRecordEditedOutsideTheGameIsCaughtOnLoadAndReset() {
		DataManager dm = Add<DataManager>("DataManager");
		VirtualGoodsManager.instance.LoadFromLocal();
		Wallet("coins").Spend(100);
		string key = VirtualGoodsManager.PKEY + "coins";
		Assert.Contains(">400<", dm.GetData(key));
		dm.SetData(key, dm.GetData(key).Replace(">400<", ">99999<"));

		Restart();
		Add<DataManager>("DataManager");
		VirtualGoodsManager.instance.LoadFromLocal();
		Assert.True(Wallet("coins").HadCRCErrorOnLoad);
		Assert.Equal(500, Wallet("coins").Amount);
	}
}
