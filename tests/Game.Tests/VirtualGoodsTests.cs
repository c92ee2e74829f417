using UnityEngine;
using VirtualGoodsFramework;
using Xunit;

// The virtual goods framework under the shop's buttons (ShopTests has the shop's own jobs): what is bought is kept,
// converters, a paid muffin pack, and a wallet record edited outside the game.
public class VirtualGoodsTests : EngineTest {

	static VirtualCurrency Wallet(string name) { return VirtualGoodsManager.instance.FindCurrencyByName(name); }

	static CatologueItem Item(string id) { return ShopTests.Item(id); }

	// A tap on one of an item's buy buttons (its interceptor sends the handler up to the category); billing answers
	// on the next frame and the shop's muffin label follows half a second later.
	static void Tap(string handler, string id) {
		CatologueItem i = Item(id);
		i.SendMessageUpwards(handler, i);
		EngineLoop.Run(0.6f);
	}

	static void OpenShop(string page) {
		WorldScene.Build(1).SendMessage("OnCatologue");
		WorldScene.Catalogue.SendMessage(page);
	}

	// The shop stops listening to billing and currencies only when it is closed.
	public override void Dispose() {
		if (WorldScene.Catalogue) WorldScene.Catalogue.Hide();
		base.Dispose();
	}

	[Fact]
	public void WhatIsBoughtWithCoinsAndWithMuffinsIsKeptAfterARestart() {
		OpenShop("OnChairSelected");
		Tap("BuyWithCoinButtonPushed", "bed");
		Tap("BuyWithMuffinsButtonPushed", "bed");
		Assert.Equal("300", WorldScene.Catalogue.coinsText.Text);
		Assert.Equal("8", WorldScene.Catalogue.muffinsText.Text);
		Assert.Equal("2", Item("bed").inventoryText.Text);
		WorldScene.Catalogue.Hide();

		Restart();
		WorldScene.Boot(1);
		Assert.Equal(300, Wallet("coins").Amount);
		Assert.Equal(8, Wallet("muffins").Amount);
		Assert.Equal(2, VirtualGoodsManager.instance.FindGoodByName("bed").quantity);
	}

	[Fact]
	public void AConverterTradesStarsForCoinsOnlyWhenTheStarsAreThere() {
		OpenShop("OnKitchenSelected");
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, Item("stars-coins").starButton.controlState);
		Tap("BuyWithStarsButtonPushed", "stars-coins");
		Assert.Equal(500, Wallet("coins").Amount);

		Wallet("stars").Award(2);
		Tap("BuyWithStarsButtonPushed", "stars-coins");
		Assert.Equal(1, Wallet("stars").Amount);
		Assert.Equal(600, Wallet("coins").Amount);
		Assert.Equal("600", WorldScene.Catalogue.coinsText.Text);
	}

	[Fact]
	public void AMuffinPackIsCreditedAndAnnouncedWhenBillingAnswersPaid() {
		int credited = 0;
		VirtualGoodsManager.CurrencyPurchasedHandler onPurchased = (currency, amount) => credited += amount;
		VirtualGoodsManager.OnCurrencyPurchased += onPurchased;
		IABAndroid.AnswerPaid(true);
		try {
			WorldMapUIController map = WorldScene.Build(1);
			VirtualGoodsManager.instance.IsBillingAvailable = true;	// as the boot finds it when billing answers paid
			map.SendMessage("OnCatologue");
			Assert.Equal("$0.99", Item("hh2_muffins_pack1_android").priceMoneyText.Text);
			Tap("BuyWithRealMoneyButtonPushed", "hh2_muffins_pack1_android");
			Assert.Equal("Thank you! Your purchase was successful.", WorldScene.Popup.messageText.Text);
			Assert.Equal(30, Wallet("muffins").Amount);
			Assert.Equal("30", WorldScene.Catalogue.muffinsText.Text);
			Assert.Equal(20, credited);
		} finally {
			IABAndroid.AnswerPaid(false);
			VirtualGoodsManager.OnCurrencyPurchased -= onPurchased;
		}
	}

	[Fact]
	public void ARealTimeCurrencyFirstLoadedAfterTheStartWaitsItsWholeInterval() {
		Add<DataManager>("DataManager");
		string config = System.IO.Path.Combine(DataFolder, "catalogue.xml");
		System.IO.File.WriteAllText(config, "<goods><currency name=\"tokens\" startAutoAquisition=\"OnLoad\" acquisitionUnit=\"RealTime\" acquisitionInterval=\"60\" autoAcquisitionAmount=\"1\"/></goods>");
		VirtualGoodsManager.instance.remoteConfigUrl = "file://" + config;
		Assert.True(VirtualGoodsManager.instance.Initialize());
		EngineLoop.Run(1f);
		VirtualGoodsManager.instance.LoadFromLocal();
		EngineLoop.Run(1f);
		Assert.Equal(0, Wallet("tokens").Amount);
		Assert.InRange(Wallet("tokens").SecondsUntilAutoAquire, 57.0, 60.0);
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
