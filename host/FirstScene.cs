// Plays the part of the game's first scene, which Unity would load from the scene file: the objects and the
// inspector fields that Bootstrapper and the managers it finds rely on. The start and the tests build it alike.
using System;
using System.Collections.Generic;
using System.Xml;
using GloryTracker;
using UnityEngine;

public static class FirstScene
{
	static readonly List<GameObject> made = new List<GameObject>();

	// Builds the first scene and wakes it as a level load does (fields set before Awake); the boot starts with the next frame.
	// newsUrl is the news feed's address (none: the reader's error path runs and the boot goes on).
	public static Bootstrapper Build(string newsUrl = null)
	{
		// managers kept across level loads
		GameObject managers = Make("Managers", null);
		managers.AddComponent<DontDestroy>();
		DataManager dm = managers.AddComponent<DataManager>();
		dm.numPlayerMechanicsKeys = 32;
		dm.numAchievementKeys = 64;
		managers.AddComponent<LocalizationManager>();
		managers.AddComponent<ScreenManager>();
		managers.AddComponent<ResourceResolutionManager>();
		managers.AddComponent<AssetManager>();
		managers.AddComponent<PrefabManager>();
		managers.AddComponent<LoadLevelChainer>();
		managers.AddComponent<GameManager>().whenToInitialize = GameManager.When.Manual;
		managers.AddComponent<StatisticsManager>().statistics = new int[StatisticsManager.NUM_STATISTICS];
		RSSFeedReader news = managers.AddComponent<RSSFeedReader>();
		news.url = newsUrl;
		Make("VirtualGoods", null).AddComponent<VirtualGoodsManager>().tag = "VirtualGoods";
		GameObject glory = Make("Glory", null);
		glory.AddComponent<GloryManager>().tag = "Glory";
		Glories(glory);

		// loading screen, led by the boot (Manual) to the world map; the world comes in additively and, once it is
		// loaded, LoadingHandler removes this root with its camera and popup
		GameObject loading = Make("Loading", null);
		LoadingScreen screen = AddLoadingScreen(loading);
		screen.whenToLoadNextLevel = LoadingScreen.WhenEnum.Manual;
		screen.overrideLevelToLoad = "world";
		screen.isAsync = true;
		loading.AddComponent<LoadingHandler>();
		GameObject cam = Make("Camera", loading);
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();

		// popup UI for the boot's error messages
		PopupUIController popup = Popup(Make);
		popup.transform.parent = loading.transform;
		ManagedCamera popupCam = Make("Camera", popup.gameObject).AddComponent<ManagedCamera>();
		popupCam.when = ManagedCamera.When.Manual;
		popupCam.destroyWhenDone = false;	// the network popups set it up again

		Bootstrapper boot = loading.AddComponent<Bootstrapper>();
		boot.loadingScreen = screen;
		boot.progressBar = loading.GetComponent<LoadingScreenProgressBar>();
		boot.rssFeedReader = news;
		loading.AddComponent<AssetBootstrapper>().loadingScreen = screen;

		Wake();
		return boot;
	}

	// The glory system as the Glory object holds it: every achievement with the trigger that feeds it and takes its award
	// messages, a best score for each scenario's scene (ScenarioDriver updates it by scene), and the tutorials' progress.
	static void Glories(GameObject g)
	{
		Tiered(g, "PatientDischargeCounter", 2, "OnWow", 10, "OnAmazingPatience", 25, "OnOutstandingPatience", 50, "OnPhenomenalPatience");
		g.AddComponent<TriggerPatientsDischarged>().xpForWow = 25;
		Tiered(g, "PatientDeathCounter", 1, "OnOops", 5, "OnOopsAgain", 20, "OnSonOfA", 50, "OnGenocide");
		g.AddComponent<TriggerPatientsDied>().xpForOops = 5;
		Glory<AchievementCounterToAward>(g, "headache", "OnAward").targetValue = 2;
		TriggerPatientCountDischarged headaches = g.AddComponent<TriggerPatientCountDischarged>();
		headaches.patientId = "headache";
		headaches.xpReward = 35;
		headaches.titleReward = "title_surgeon";
		Glory<AchievementCounterToAward>(g, "fire", "OnAward").targetValue = 1;
		TriggerFirePatientDoused doused = g.AddComponent<TriggerFirePatientDoused>();
		doused.patientId = "fire";
		doused.xpReward = 45;
		Tiered(g, "DaysPlayedCounter", 3, "OnAboveAverage", 10, "OnDedicated", 30, "OnWorkaholic", 100, "OnTireless");
		g.AddComponent<TriggerDaysPlayed>();
		foreach (string id in new[] { "FilthyBum", "PigSty", "SuperShiny" }) Glory<Achievement>(g, id, "");
		g.AddComponent<TriggerFilthyBum>();
		g.AddComponent<TriggerPigSty>();
		g.AddComponent<TriggerSuperShiny>();
		Glory<AchievementCounter>(g, "totalscoreearned", "");
		g.AddComponent<TriggerTotalScoreEarned>();
		Glory<Achievement>(g, "MasterChef", "OnMasterChefAward");
		g.AddComponent<TriggerMasterChef>();
		Glory<AchievementMultiFlagged>(g, "TutorialProgress", "OnTutorialProgress").numFlags = 6;
		g.AddComponent<TriggerTutorialProgress>();

		XmlDocument doc = new XmlDocument();
		doc.LoadXml(((TextAsset)Resources.Load("hh2", typeof(TextAsset))).text);
		foreach (XmlElement scenario in doc.GetElementsByTagName("scenario")) Glory<HighScore>(g, scenario.GetAttribute("scene"), "");
	}

	static T Glory<T>(GameObject g, string id, string message) where T : Glory
	{
		T glory = g.AddComponent<T>();
		glory.id = id;
		glory.messageToSendOnAward = message;
		return glory;
	}

	static void Tiered(GameObject g, string id, params object[] tiers)
	{
		AchievementTiered glory = Glory<AchievementTiered>(g, id, "");
		glory.achievements = new TieredAchievementData[tiers.Length / 2];
		for (int i = 0; i < tiers.Length; i += 2)
			glory.achievements[i / 2] = new TieredAchievementData { target = (int)tiers[i], messageToSendOnAward = (string)tiers[i + 1] };
	}

	// The scene "loading-world-in"/"loading-world-out" (build it from Application.OnLevelLoaded): its AssetBootstrapper
	// finds the dependency group of LoadLevelChainer.NextLevel, then has the loading screen load that level.
	public static LoadingScreen BuildLoadingScene()
	{
		GameObject loading = Make("Loading", null);
		LoadingScreen screen = AddLoadingScreen(loading);
		screen.whenToLoadNextLevel = LoadingScreen.WhenEnum.Manual;
		AssetBootstrapper ab = loading.AddComponent<AssetBootstrapper>();
		ab.loadingScreen = screen;
		ab.progressBar = loading.GetComponent<LoadingScreenProgressBar>();
		Wake();
		return screen;
	}

	// The popup every scene holds (tag UI-Popup): its panels, message, busy sign and dismiss/yes/no buttons.
	// make makes each scene object (inactive) as the scene's builder does; the tests build their scenes' popup with it too.
	public static PopupUIController Popup(Func<string, GameObject, GameObject> make)
	{
		PopupUIController popup = PanelUI<PopupUIController>(make, "UI-Popup", null);
		GameObject go = popup.gameObject;
		go.tag = "UI-Popup";
		popup.messageText = make("Message", go).AddComponent<SpriteText>();
		popup.busyIndicator = make("Busy", go).AddComponent<TransformScalePulserIgnoreTimescale>();
		popup.dismissButton = make("Dismiss", go).AddComponent<UIButton>();
		popup.yesButton = make("Yes", go).AddComponent<UIButton>();
		popup.noButton = make("No", go).AddComponent<UIButton>();
		return popup;
	}

	// A UI object with its panel manager, panel and stub panel (hiding it brings in the stub).
	public static T PanelUI<T>(Func<string, GameObject, GameObject> make, string name, GameObject parent) where T : UIBaseWithPanel
	{
		GameObject go = make(name, parent);
		T ui = go.AddComponent<T>();
		ui.panelManager = go.AddComponent<UIPanelManager>();
		ui.panel = make("Panel", go).AddComponent<UIPanel>();
		ui.stubPanel = make("StubPanel", go).AddComponent<UIPanel>();
		return ui;
	}

	static LoadingScreen AddLoadingScreen(GameObject go)
	{
		LoadingScreen screen = go.AddComponent<LoadingScreen>();
		screen.loadingText = Make("LoadingText", go).AddComponent<SpriteText>();
		go.AddComponent<LoadingScreenProgressBar>().material = new Material(Shader.Find("Unlit/Transparent"));
		return screen;
	}

	// Game objects are made inactive, so Awake waits until every field is set.
	static GameObject Make(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.active = false;
		if (parent != null) go.transform.parent = parent.transform;
		made.Add(go);
		return go;
	}

	static void Wake()
	{
		foreach (GameObject go in made) go.active = true;
		made.Clear();
	}
}
