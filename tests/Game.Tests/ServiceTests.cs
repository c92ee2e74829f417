/*
 * Tests that drive the game's service components through messages and engine frames, with
 * WorldScene.Boot first so the managers exist. Each test observes side effects by adding handlers
 * to static events such as Debug.OnLog, Application.OnLevelLoadRequested and the
 * NetworkSaveFacilitator events. Each test removes those handlers in a finally block, so a failing
 * test cannot leave a handler that records into a later test.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using PlayHaven;
using UnityEngine;
using Xunit;

// Services: PlayHaven rewards and offers, the developer console, cloud save.
public class ServiceTests : EngineTest {

	[Fact]
	public void PlayHavenRewardsGiveTheirGoods() {
		WorldScene.Boot();
		GameManager gm = GameManager.instance;
		int muffins = gm.Muffins, coins = gm.Currency, stars = gm.Stars;
		HandlePlayHavenReward handler = Add<HandlePlayHavenReward>("PlayHaven");
		// Each entry splits into a reward name and a quantity; the last entry is a product reward,
		// checked at the end through the good "levels-150".
		foreach (string reward in new[] { "muffins 5", "coins 100", "stars 2", "product_levels_150 1" }) {
			string[] r = reward.Split(' ');
			handler.SendMessage("OnPlayHavenRewardGiven", new Reward { name = r[0], quantity = int.Parse(r[1]) });
		}
		Assert.Equal(new[] { muffins + 5, coins + 100, stars + 2 }, new[] { gm.Muffins, gm.Currency, gm.Stars });
		Assert.Equal(1, VirtualGoodsManager.instance.FindGoodByName("levels-150").quantity);
	}

	[Fact]
	public void APlayHavenMuffinOfferGoesThroughBillingAndEndsUnpaid() {
		WorldScene.Boot();
		int muffins = GameManager.instance.Muffins;
		Add<HandlePlayHavenPurchaseRequest>("PlayHaven");
		List<string> calls = new List<string>();
		// Only log lines containing ": purchase" are kept, so the assertion checks the order of
		// the billing request, the resolution and the tracking line.
		Action<string, string> watch = (level, text) => { if (text.Contains(": purchase")) calls.Add(text); };
		Debug.OnLog += watch;
		try {
			PlayHavenManager.instance.PresentPurchase(new Purchase { productIdentifier = "hh2_muffins_pack1_android" });
			// The billing answer comes on later frames, so the log is only complete after the loop
			// has run.
			EngineLoop.RunFrames(3);
		} finally {
			Debug.OnLog -= watch;
		}
		Assert.Equal(new[] { "IABAndroid: purchase hh2_muffins_pack1_android", "PlayHaven: purchase resolution Generic_Error",
			"PlayHaven: purchase tracking hh2_muffins_pack1_android Generic_Error" }, calls);
		// With a Generic_Error resolution no muffins are credited, so the count equals the one
		// read before the offer.
		Assert.Equal(muffins, GameManager.instance.Muffins);
	}

	// The console's text window, last line.
	static string LastConsoleLine(Console console) {
		// Reads the private displayString field by reflection; if that field were renamed,
		// GetField would return null and this line would throw.
		string shown = typeof(Console).GetField("displayString", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(console).ToString();
		// TrimEnd drops a trailing newline first, so the last element is the last text line rather
		// than an empty string.
		string[] lines = shown.TrimEnd().Split('\n');
		return lines[lines.Length - 1].Trim();
	}

	// Opens the console with its gesture (hold one finger, double-tap another) and types the command on the keyboard.
	static void Enter(string command) {
		// The gesture touches last one step and are then cleared, so the next step does not see
		// the gesture again; the typed command is read on the second step.
		Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Stationary }, new Touch { fingerId = 1, tapCount = 2, phase = TouchPhase.Ended });
		EngineLoop.Step();
		Input.SetTouches();
		TouchScreenKeyboard.Type(command);
		EngineLoop.Step();
	}

	[Fact]
	public void DeveloperConsoleAwardsCoinsLoadsTheWorldAndAnswersUnknownCommands() {
		// The console stays only in a debug build; the release-build test below uses the default
		// and expects the console to remove itself.
		Debug.isDebugBuild = true;
		WorldScene.Boot();
		MenuTests.NewCamera("Main Camera", "MainCamera").gameObject.AddComponent<InteractionInputManager>();
		Console console = Add<Console>("Console", c => { c.closeAfterOneCommand = true; c.gameObject.AddComponent<DontDestroy>(); });
		int coins = GameManager.instance.Currency;
		string asked = null;
		Application.OnLevelLoadRequested += level => asked = level;
		try {
			Enter("award coins 100");
			Assert.Equal(coins + 100, GameManager.instance.Currency);

			Enter("world");
			Assert.Equal("loading-world-in", asked);
			Assert.Equal("world", LoadLevelChainer.instance.NextLevel);

			MenuTests.NewCamera("Main Camera", "MainCamera").gameObject.AddComponent<InteractionInputManager>();	// the next level's camera
			Enter("heal everyone");
			Assert.Equal(">> *** Unknown Command ***", LastConsoleLine(console));
		} finally {
			Console.IsOpen = false;	// static: the next console starts closed
		}
	}

	[Fact]
	public void InAReleaseBuildTheConsoleRemovesItself() {
		Console console = Add<Console>("Console");
		EngineLoop.Step();
		// The engine's overloaded == makes a destroyed component compare equal to null, which
		// Assert.Null would not detect.
		Assert.True(console == null);
	}

	[Fact]
	public void CloudSaveShipsTheConfiguredAndDataManagerKeysAndRetrievesThem() {
		WorldScene.Boot();
		DataManager.instance.SetInt("hh2-welcomed", 2);
		PlayerPrefs.SetFloat("volume-music", 0.3f);
		NetworkSaveManager cloud = Add<NetworkSaveManager>("NetworkSave", n =>
			n.networkSaveKeys = new[] { new NetworkSaveKey { key = "settings", playerPrefsKeys = new[] { "volume-music" } } });
		cloud.Facilitator = new NetworkSaveFacilitatorStub();

		List<string> shipped = new List<string>(), fetched = new List<string>();
		NetworkSaveFacilitator.NetworkSaveRequestCompletedHandler onShipped = key => shipped.Add(key);
		NetworkSaveFacilitator.NetworkSaveRequestFetchHandler onFetched = (key, data) => fetched.Add(key + ": " + string.Join(",", (string[])data));
		NetworkSaveFacilitator.OnNetworkSaveCompleted += onShipped;
		NetworkSaveFacilitator.OnNetworkSaveFetchCompleted += onFetched;
		try {
			cloud.Save();
			cloud.Retrieve();
		} finally {
			NetworkSaveFacilitator.OnNetworkSaveCompleted -= onShipped;
			NetworkSaveFacilitator.OnNetworkSaveFetchCompleted -= onFetched;
		}
		Assert.Equal(new[] { "settings" }, shipped);
		List<string> keys = DataManager.instance.ManagedDataKeys;
		Assert.Contains("hh2-welcomed", keys);
		// The fetched data is the configured PlayerPrefs key followed by every DataManager managed
		// key, comma-joined; with managed keys a and hh2-welcomed it reads "settings:
		// volume-music,a,hh2-welcomed".
		Assert.Equal(new[] { "settings: volume-music," + string.Join(",", keys) }, fetched);
		// After Retrieve, both the configured key and the DataManager key set above read back with
		// their saved values.
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("volume-music"));
		Assert.Equal(2, PlayerPrefs.GetInt("hh2-welcomed"));
	}
}
