/*
 * Builds the world map through WorldScene at a chosen player level and drives it by tapping
 * locations and sending the UI's button messages, then checks the bubble, description panel,
 * scenario selection, popup and wallet. Muffins and Good look up the muffin currency and a good by
 * id on the virtual goods manager. The muffin sums follow from the boot's wallet: buying the
 * office for 5 leaves 5, and spending 7 first leaves 3, 2 short. Tests that switch billing to paid
 * switch it back in a finally.
 */
using UnityEngine;
using Xunit;
using VirtualGoodsFramework;

// World map jobs: browse the map, choose a scenario, career play, buy a hospital.
public class WorldMapTests : EngineTest {

	/// <summary>
	/// Looked up on each use rather than cached.
	/// </summary>
	static VirtualCurrency Muffins { get { return VirtualGoodsManager.instance.FindCurrencyByName("muffins"); } }

	static VirtualGood Good(string id) { return VirtualGoodsManager.instance.FindGoodByName(id); }

	[Fact]
	public void TappingALocationShowsItsBubbleWithWhatThePlayerCanDoThere() {
		WorldMapUIController map = WorldScene.Build(2);
		WorldLocationBubbleUIPanelHelper bubble = WorldScene.Bubble;

		// The medical school unlocks at level 0, so at level 2 both play and scenarios are
		// enabled.
		Assert.True(WorldScene.Tap("medicalschool"));
		Assert.Equal("Medical School", bubble.locationName.Text);
		Assert.Equal(UIButton.CONTROL_STATE.NORMAL, bubble.buttonPlay.controlState);
		Assert.Equal(UIButton.CONTROL_STATE.NORMAL, bubble.buttonScenarios.controlState);
		Assert.Equal("Where every doctor starts.", WorldScene.Description.description.Text);

		map.SendMessage("OnLocationClose");
		// At level 2 the clinic is locked: its sign shows, play is disabled, and the requirement
		// takes the red that WorldScene sets as the unavailable color.
		Assert.True(WorldScene.Tap("localclinic"));	// opens at level 5
		Assert.True(WorldScene.Location("localclinic").availabilitySignRenderer.enabled);
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, bubble.buttonPlay.controlState);
		Assert.Equal("Level 5+", WorldScene.Description.levelRequirement.Text);
		Assert.Equal(Color.red, WorldScene.Description.levelRequirement.color);

		map.SendMessage("OnLocationClose");
		// The muffin shop has no scene, so its bubble swaps play for the shop buttons.
		Assert.True(WorldScene.Tap("muffinshop"));
		Assert.False(bubble.buttonPlay.gameObject.active);
		Assert.True(bubble.buttonCatologue.gameObject.active);
		Assert.True(bubble.buttonMuffins.gameObject.active);
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, bubble.buttonMuffins.controlState);	// billing unsupported

		map.SendMessage("OnLocationClose");
		Assert.True(WorldScene.Tap("medicalschool"));
		Assert.True(bubble.buttonPlay.gameObject.active);	// the shop hid it; the bubble is shown again whole
		Assert.False(bubble.buttonCatologue.gameObject.active);
	}

	[Fact]
	public void AfterTheShopIsClosedByItsOwnButtonTheBackKeyClosesTheChosenLocation() {
		WorldMapUIController map = WorldScene.Build(2);
		// The Android input manager is what reads the back key.
		Add<AndroidInputManager>("AndroidInputManager");
		Magazine.Show();	// the shop opens
		WorldScene.Catalogue.SendMessage("OnClose");	// and is closed by its close button
		Assert.True(WorldScene.Tap("medicalschool"));
		Input.SetKeyDown(KeyCode.Escape);
		// One frame lets the input manager see the key.
		EngineLoop.Step();
		Assert.False(map.HasALocationSelected);
	}

	[Fact]
	public void PlayingAScenarioSpendsItsMuffinsAndAsksForItsScene() {
		WorldMapUIController map = WorldScene.Build(3);
		Good("docoffice").Give(1);
		// Empties the wallet whatever the boot left in it.
		Muffins.Spend(Muffins.Amount);
		Assert.True(WorldScene.Tap("docoffice"));
		map.SendMessage("OnScenarioPanelOpenButtonPushed");
		ScenarioSelectionUI ui = WorldScene.Scenarios;
		Assert.Equal("Triage", ui.nameText.Text);
		Assert.Equal(UIButton.CONTROL_STATE.NORMAL, ui.playButton.controlState);	// free

		// The second scenario costs 1 muffin, which the empty wallet can't pay.
		ui.SendMessage("OnNextButton");
		Assert.Equal("Impatience", ui.nameText.Text);
		Assert.Equal("1", ui.muffinCostText.Text);
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, ui.playButton.controlState);	// no muffins

		// Two muffins, enough for the 1-muffin scenario.
		Muffins.Award(2);
		ui.SendMessage("OnNextButton");
		ui.SendMessage("OnPreviousButton");	// wraps to the last
		Assert.Equal(UIButton.CONTROL_STATE.NORMAL, ui.playButton.controlState);
		ui.SendMessage("OnPlayButton");
		EngineLoop.Step();
		// 2 - 1 = 1 after play.
		Assert.Equal(1, Muffins.Amount);
		Assert.Equal("impatience", GameManager.instance.SelectedScenario.id);
		Assert.Equal("loading-world-out", Application.loadedLevelName);
		Assert.Equal("impatience", LoadLevelChainer.instance.NextLevel);
	}

	[Fact]
	public void PlayingAnOwnedLocationAsksForItsScene() {
		WorldMapUIController map = WorldScene.Build(2);
		Good("docoffice").Give(1);
		Assert.True(WorldScene.Tap("docoffice"));
		Assert.Equal(UIButton.CONTROL_STATE.NORMAL, WorldScene.Bubble.buttonPlay.controlState);
		// Plays the location itself, not a scenario, so no scenario is selected.
		map.SendMessage("OnLocationPlay");
		EngineLoop.Step();
		Assert.Equal("loading-world-out", Application.loadedLevelName);
		// The scene name comes from the location's scene field set in WorldScene.BuildMap.
		Assert.Equal("doctorsoffice", LoadLevelChainer.instance.NextLevel);
		Assert.Null(GameManager.instance.SelectedScenario);
	}

	[Fact]
	public void TheMapOffersTheNextHospitalAndYesBuysItWithMuffins() {
		// Level 1 meets the office's unlock level, the first entry in the initializer's list.
		WorldScene.Build(1);
		WorldScene.AddInitializer();
		// 1.1 seconds lets the initializer raise its offer.
		EngineLoop.Run(1.1f);
		Assert.Equal("Unlock Doctor's Office for 5 muffins?", WorldScene.Popup.messageText.Text);
		WorldScene.Popup.SendMessage("OnYesButtonPressed");
		Assert.Equal(1, Good("docoffice").quantity);
		Assert.Equal(5, Muffins.Amount);
		Assert.False(WorldScene.Location("docoffice").availabilitySignRenderer.enabled);
		// The reminder pref is set to 1 by the offer.
		Assert.Equal(1, PlayerPrefs.GetInt("hospital_buy_reminder"));	// offered once
	}

	[Fact]
	public void AMapWokenWithTheWorldsLoadBesideTheLoadingSceneOffersTheHospitalInItsOwnPopup() {
		// Added before the boot, so the map and initializer are built while the world level loads
		// during the boot, not after it.
		Application.OnLevelLoaded += (name, additive) => {
			if (name != "world") return;
			DataManager.instance.SetData(WelcomeUI.PREFS_WELCOME_KEY, "-1");	// past the welcome tour
			WorldScene.BuildMap();
			WorldScene.AddInitializer();
		};
		WorldScene.Boot();
		EngineLoop.Run(1.1f);
		Assert.Equal("Unlock Doctor's Office for 5 muffins?", WorldScene.Popup.messageText.Text);
	}

	[Fact]
	public void AHospitalOfferShortOfMuffinsBuysMuffinsWhichBillingLeavesUnpaidAndBuysTheHospitalOncePaid() {
		WorldScene.Build(1);
		// 10 - 7 leaves 3, so the 5-muffin office is 2 short.
		Muffins.Spend(7);
		WorldInitializer offer = WorldScene.AddInitializer();
		EngineLoop.Run(1.1f);
		SpriteText message = WorldScene.Popup.messageText;
		Assert.Equal("You need 2 more muffins to unlock Doctor's Office. Buy muffins now?", message.Text);
		WorldScene.Popup.SendMessage("OnYesButtonPressed");
		Assert.Equal("Contacting the store...", message.Text);
		// Two frames let billing answer unpaid.
		EngineLoop.RunFrames(2);
		Assert.Equal("The purchase failed. You have not been charged.", message.Text);
		Assert.True(WorldScene.Popup.dismissButton.gameObject.active);
		Assert.Equal(0, Good("docoffice").quantity);
		// A failed purchase leaves both the office and the 3 muffins as they were.
		Assert.Equal(3, Muffins.Amount);
		WorldScene.Popup.SendMessage("OnDismissPressed");
		Assert.True(InteractionInputManager.instance.enabled);	// the map answers again

		IABAndroid.AnswerPaid(true);
		try {
			VirtualGoodsManager.instance.IsBillingAvailable = true;	// as the boot finds it when billing answers paid
			// Raises the same offer again, now with billing paid.
			offer.PresentHospitalPurchaseModal();
			WorldScene.Popup.SendMessage("OnYesButtonPressed");
			EngineLoop.RunFrames(2);
			Assert.Equal("Thank you! Your purchase was successful.", message.Text);
			Assert.Equal(1, Good("docoffice").quantity);
		} finally {
			IABAndroid.AnswerPaid(false);
		}
	}

	[Fact]
	public void BuyingALocationFromTheMapUnlocksItForPlay() {
		WorldMapUIController map = WorldScene.Build(1);
		Assert.True(WorldScene.Tap("docoffice"));
		// At level 1 the office shows a buy button while play stays disabled until it is owned.
		Assert.True(WorldScene.Description.buyButton.gameObject.active);
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, WorldScene.Bubble.buttonPlay.controlState);
		map.SendMessage("OnLocationPurchase");
		Assert.Equal(1, Good("docoffice").quantity);
		// 10 - 5 = 5 after the purchase.
		Assert.Equal(5, Muffins.Amount);
		Assert.Equal(UIButton.CONTROL_STATE.NORMAL, WorldScene.Bubble.buttonPlay.controlState);
		Assert.False(WorldScene.Location("docoffice").availabilitySignRenderer.enabled);
	}
}
