/*
 * Drives the game's first scene through the boot and checks what it loads, saves and asks for, and
 * what a second run finds in the data folder. Boot subscribes to level-load requests, builds the
 * scene and runs the engine until a level is asked for or the popup shows text. It unsubscribes in
 * finally so no handler outlives the call. Tests call Restart between runs so only the data folder
 * carries over.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BootTests : EngineTest {

	// Builds the first scene as the start does and runs it until the game asks for a level (returned) or shows a popup.
	internal static string Boot(string newsUrl = null, string versionUrl = null) {
		string asked = null;
		Action<string> onAsk = name => asked = name;
		Application.OnLevelLoadRequested += onAsk;
		try {
			Bootstrapper boot = FirstScene.Build(newsUrl);
			// An address with nothing behind it sends the version check down its error path; the
			// boot is expected to go on regardless.
			if (versionUrl != null) boot.versionTestBaseUrl = versionUrl;
			SpriteText popup = GameObject.FindGameObjectWithTag("UI-Popup").GetComponent<PopupUIController>().messageText;
			// The result of RunUntil is not asserted: when the popup stops the boot, no level is
			// asked for and Boot returns null for the caller to check.
			EngineLoop.RunUntil(() => asked != null || popup.Text.Length > 0, 60f);
			return asked;
		} finally {
			Application.OnLevelLoadRequested -= onAsk;
		}
	}

	[Fact]
	public void TheBootLoadsProgressCatalogueScenariosAndNewsAndAsksForTheWorldAndASecondRunReadsTheProgress() {
		string feed = Path.Combine(DataFolder, "news.xml");
		File.WriteAllText(feed, "<rss><channel><item><title>New clinic opens</title></item><item><title>Wash your hands</title></item></channel></rss>");
		// The feed is a local file given as a file URI, so the reader parses the two items without
		// a network.
		Assert.Equal("world", Boot(new Uri(feed).AbsoluteUri));
		GameManager gm = GameManager.instance;
		Assert.Equal(500, gm.Currency);
		Assert.Contains(gm.ScenarioCorpus.scenarios[Def.HealingCenterType.MedicalSchool], s => s.id == "tutorial1");
		Assert.Equal("doctor-female-whiteskin-blondehair", DataManager.instance.Player.GetMechanicsData("doctorskin"));
		Assert.Equal(new[] { "New clinic opens", "Wash your hands" }, RSSFeedReader.instance.FeedItems.Select(i => i.title));
		gm.XP = 3;
		// The 40 coins go on top of the 500 checked above, giving the 540 expected after the
		// restart.
		gm.AwardCurrency(40, 0f);
		GloryManager.instance.UpdateGlory("triage1", 120);	// a scenario's best score, as ScenarioDriver keeps it
		Application.Quit();

		Restart();
		Assert.Equal("world", Boot(null, new Uri(Path.Combine(DataFolder, "no-version")).AbsoluteUri));
		Assert.Equal(3, GameManager.instance.XP);
		Assert.Equal(540, GameManager.instance.Currency);
		Assert.Equal(120L, GloryManager.instance.GetGloryData("triage1"));
		Assert.False(RSSFeedReader.instance.HasData);	// no feed and no version page: their error paths, and the boot went on
	}

	[Fact]
	public void WithNoNetworkTheBootStopsAtTheNetworkPopupAndItsDismissQuits() {
		Application.internetReachability = NetworkReachability.NotReachable;
		Assert.Null(Boot());
		PopupUIController popup = GameObject.FindGameObjectWithTag("UI-Popup").GetComponent<PopupUIController>();
		Assert.StartsWith("A network connection is required", popup.messageText.Text);
		// A completed boot sets this skin, as the first test shows; here it stays empty because
		// the boot stopped at the popup.
		Assert.Equal("", DataManager.instance.Player.GetMechanicsData("doctorskin"));

		popup.SendMessage("OnDismissPressed");
		Assert.True(EngineLoop.Quitting);
	}

	[Fact]
	public void LoadWorldGoesThroughTheLoadingSceneWhichSavesTheProgressAndAsksForTheWorld() {
		Boot();
		string asked = null;
		Action<string> onAsk = name => asked = name;
		// The loading scene is built only when its level is reported loaded, which stands in for
		// the engine loading that level.
		Action<string, bool> onLoaded = (name, additive) => { if (name == "loading-world-in") FirstScene.BuildLoadingScene(); };
		Application.OnLevelLoadRequested += onAsk;
		Application.OnLevelLoaded += onLoaded;
		try {
			GameManager.instance.XP = 2;
			GameManager.instance.LoadWorld();
			Assert.Equal("loading-world-in", asked);
			Assert.True(EngineLoop.RunUntil(() => asked == "world", 10f));
		} finally {
			Application.OnLevelLoadRequested -= onAsk;
			Application.OnLevelLoaded -= onLoaded;
		}

		Restart();
		// A fresh DataManager reads "2" after the restart, so the XP set before LoadWorld was
		// saved on the way through the loading scene.
		Assert.Equal("2", Add<DataManager>("DataManager").Player.GetMechanicsData("xp"));
	}
}
