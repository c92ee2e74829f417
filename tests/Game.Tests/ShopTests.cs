using System.Collections.Generic;
using UnityEngine;
using Xunit;
using VirtualGoodsFramework;

// Shop jobs: buy with coins, muffins and stars; buy muffins with real money, restore, free muffins; gift boxes.
public class ShopTests : EngineTest {

	static VirtualCurrency Currency(string name) { return VirtualGoodsManager.instance.FindCurrencyByName(name); }

	static VirtualGood Good(string id) { return VirtualGoodsManager.instance.FindGoodByName(id); }

	static string Saved(string key) { return DataManager.instance.Player.GetMechanicsData(key); }

	internal static CatologueItem Item(string id) {
		foreach (CatologueItem i in Object.FindObjectsOfType<CatologueItem>())
			if (i.ItemId == id) return i;
		return null;
	}

	// A tap on one of an item's buy buttons: its interceptor sends the handler up to the category with the item.
	static void Buy(string handler, string id) {
		CatologueItem i = Item(id);
		i.SendMessageUpwards(handler, i);
	}

	// The shop stops listening to billing and currencies only when it is closed.
	public override void Dispose() {
		if (WorldScene.Catalogue) WorldScene.Catalogue.Hide();
		base.Dispose();
	}

	// The world map's shop pin opens the catalogue on the given page.
	static void OpenShop(int level, string page) {
		WorldScene.Build(level).SendMessage("OnCatologue");
		WorldScene.Catalogue.SendMessage(page);
	}

	[Fact]
	public void TheShopSellsForCoinsMuffinsAndStarsAndAppliesThePowerups() {
		OpenShop(5, "OnShroomSelected");
		Currency("stars").Award(3);
		Buy("BuyWithMuffinsButtonPushed", "buff-xp");
		Buy("BuyWithStarsButtonPushed", "buff-coin");
		Buy("BuyWithCoinButtonPushed", "dqet10");
		Buy("BuyWithMuffinsButtonPushed", "robot-nurse");
		Buy("BuyWithMuffinsButtonPushed", "robot-wr");

		Assert.Equal("400", WorldScene.Catalogue.coinsText.Text);
		Assert.Equal("2", WorldScene.Catalogue.muffinsText.Text);
		Assert.Equal("0", WorldScene.Catalogue.starsText.Text);
		foreach (string id in new[] { "buff-xp", "buff-coin", "dqet10", "robot-nurse", "robot-wr" })
			Assert.Equal(1, Good(id).quantity);
		// the timers the doctor, nurse and waiting room take up in the next hospital
		Assert.Equal("600", Saved("buff-xp"));
		Assert.Equal("600", Saved("buff-coin"));
		Assert.Equal("600", Saved("robot-nurse"));
		Assert.Equal("600", Saved("robot-wr"));
		Assert.Equal("4,600", Saved("doctor-queue"));

		// Next turns the power-ups page (16 slots hold all its goods, so the second page is empty)
		WorldScene.Catalogue.catologueUIController.SendMessage("OnNextPage");
		Assert.False(WorldScene.Catalogue.powerupsItemPanel.GetComponent<CatologueCategory>().prevPageButton.IsHidden());
		Assert.Null(Item("buff-xp"));
	}

	// A permanent queue bought while a timed one runs behind a used-up one keeps the running one's time.
	[Fact]
	public void APermanentQueueKeepsTheTimedQueueThatIsRunning() {
		OpenShop(5, "OnShroomSelected");
		DataManager.instance.Player.SetMechanicsData("doctor-queue", "4,0");
		Buy("BuyWithCoinButtonPushed", "dqet10");
		Assert.Equal("4,0,4,600", Saved("doctor-queue"));
		Buy("BuyWithMuffinsButtonPushed", "dqetperm");
		Assert.Equal("4,0,4,600", Saved("doctor-queue"));
	}

	[Fact]
	public void TheShopRefusesABuyWhenTheCurrencyIsShortOrTheGoodIsAtItsMax() {
		OpenShop(5, "OnShroomSelected");
		Buy("BuyWithMuffinsButtonPushed", "dqetperm");	// all 10 muffins
		Assert.Equal(0, Currency("muffins").Amount);
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, Item("buff-xp").muffinButton.controlState);
		Buy("BuyWithMuffinsButtonPushed", "buff-xp");
		Assert.Equal(0, Good("buff-xp").quantity);

		Currency("muffins").Award(20);
		Assert.False(Item("dqetperm").priceMuffinsRoot.active);
		Buy("BuyWithMuffinsButtonPushed", "dqetperm");
		Assert.Equal(1, Good("dqetperm").quantity);
		Assert.Equal(20, Currency("muffins").Amount);
	}

	[Fact]
	public void BuyingMuffinsWithRealMoneyShowsTheFailureAndGivesNoMuffins() {
		WorldMapUIController map = WorldScene.Build(1);
		VirtualGoodsManager.instance.IsBillingAvailable = true;	// the store has billing; purchases answer unpaid
		SpriteText message = WorldScene.Popup.messageText;
		map.SendMessage("OnMuffinsPurchase");
		Assert.Equal("Contacting the store...", message.Text);
		EngineLoop.RunFrames(2);
		Assert.Equal("The purchase failed. You have not been charged.", message.Text);

		map.SendMessage("OnCatologue");
		Assert.Equal("$0.99", Item("hh2_muffins_pack1_android").priceMoneyText.Text);
		Buy("BuyWithRealMoneyButtonPushed", "hh2_muffins_pack1_android");
		Assert.Equal("Contacting the store...", message.Text);
		EngineLoop.RunFrames(2);
		Assert.Equal("The purchase failed. You have not been charged.", message.Text);
		Assert.True(WorldScene.Popup.dismissButton.gameObject.active);
		Assert.Equal(10, Currency("muffins").Amount);
		WorldScene.Popup.SendMessage("OnDismissPressed");
	}

	[Fact]
	public void RestoringPurchasesShowsTheFailureAndRestoresNothing() {
		WorldMapUIController map = WorldScene.Build(1);
		VirtualGoodsManager.instance.IsBillingAvailable = true;
		map.SendMessage("OnCatologue");
		WorldScene.Catalogue.SendMessage("RestoreTransactions");
		EngineLoop.RunFrames(2);
		Assert.StartsWith("Restoration of previosly purchased non-consumable items have failed.", WorldScene.Popup.messageText.Text);
		Assert.Equal(0, Good("levels-150").quantity);
		WorldScene.Popup.SendMessage("OnDismissPressed");
	}

	[Fact]
	public void TheFreeMuffinsAreGivenOnce() {
		OpenShop(1, "OnKitchenSelected");
		CatologueItem free = Item("hh2_muffins_free");
		Assert.Equal("Free Muffins (5)", free.nameText.Text);
		Buy("BuyWithRealMoneyButtonPushed", "hh2_muffins_free");
		Assert.Equal(15, Currency("muffins").Amount);
		Assert.False(free.priceMoneyRoot.active);
		Buy("BuyWithRealMoneyButtonPushed", "hh2_muffins_free");
		Assert.Equal(15, Currency("muffins").Amount);

		Restart();
		OpenShop(1, "OnKitchenSelected");
		Assert.Equal(15, Currency("muffins").Amount);
		Assert.Null(Item("hh2_muffins_free"));	// no longer offered
	}

	[Fact]
	public void AGiftBoxAwardsTheCurrencyAndGoodsDrawnFromItsTable() {
		OpenShop(2, "OnChairSelected");
		Currency("stars").Award(2);
		int coins = 0, muffins = 0;
		bool ended = false;
		Dictionary<string, int> goods = new Dictionary<string, int>();
		GiftBoxPurchaseListener.AwardCurrencyHandler onCoins = n => coins += n, onMuffins = n => muffins += n;
		GiftBoxPurchaseListener.AwardGoodsHandler onGoods = (id, n) => goods[id] = (goods.ContainsKey(id) ? goods[id] : 0) + n;
		GiftBoxPurchaseListener.AwardHandler onEnd = () => ended = true;
		GiftBoxPurchaseListener.OnCoinsAwarded += onCoins;
		GiftBoxPurchaseListener.OnMuffinsAwarded += onMuffins;
		GiftBoxPurchaseListener.OnGoodsAwarded += onGoods;
		GiftBoxPurchaseListener.OnGiftBoxPrizeAwardEnd += onEnd;
		try {
			Assert.Equal("2", Item("gift-small").priceStarsText.Text);
			Buy("BuyWithStarsButtonPushed", "gift-small");
			Assert.True(EngineLoop.RunUntil(() => ended, 30f));
		} finally {
			GiftBoxPurchaseListener.OnCoinsAwarded -= onCoins;
			GiftBoxPurchaseListener.OnMuffinsAwarded -= onMuffins;
			GiftBoxPurchaseListener.OnGoodsAwarded -= onGoods;
			GiftBoxPurchaseListener.OnGiftBoxPrizeAwardEnd -= onEnd;
		}
		Assert.Equal(0, Currency("stars").Amount);
		Assert.InRange(coins, 50, 250);	// coins are always in the box
		Assert.Equal(500 + coins, Currency("coins").Amount);
		Assert.Equal(10 + muffins, Currency("muffins").Amount);
		foreach (KeyValuePair<string, int> won in goods)
			Assert.Equal(won.Value, Good(won.Key).quantity);
	}

	// A second box bought while the first one's prizes are still being shown adds its prizes to them.
	[Fact]
	public void ASecondGiftBoxBoughtWhileTheFirstsPrizesShowGivesBoth() {
		OpenShop(2, "OnChairSelected");
		Currency("stars").Award(4);
		int coinPrizes = 0;
		bool ended = false;
		GiftBoxPurchaseListener.AwardCurrencyHandler onCoins = n => coinPrizes++;
		GiftBoxPurchaseListener.AwardHandler onEnd = () => ended = true;
		GiftBoxPurchaseListener.OnCoinsAwarded += onCoins;
		GiftBoxPurchaseListener.OnGiftBoxPrizeAwardEnd += onEnd;
		try {
			Buy("BuyWithStarsButtonPushed", "gift-small");
			Buy("BuyWithStarsButtonPushed", "gift-small");
			Assert.True(EngineLoop.RunUntil(() => ended, 30f));
		} finally {
			GiftBoxPurchaseListener.OnCoinsAwarded -= onCoins;
			GiftBoxPurchaseListener.OnGiftBoxPrizeAwardEnd -= onEnd;
		}
		Assert.Equal(2, coinPrizes);	// coins are always in the box
	}
}
