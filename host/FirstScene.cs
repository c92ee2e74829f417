// Plays the part of the game's first scene, which Unity would load from the scene file: the objects and the
// inspector fields that Bootstrapper and the managers it finds rely on. The start and the tests build it alike.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class FirstScene
{
	static readonly List<GameObject> made = new List<GameObject>();

	// Builds the first scene and wakes it as a level load does (fields set before Awake); the boot starts with the next frame.
	public static Bootstrapper Build()
	{
		GameObject cam = Make("Main Camera", null);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();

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
		managers.AddComponent<StatisticsManager>().statistics = new int[StatisticsManager.NUM_STATISTICS + 1];
		Make("VirtualGoods", null).AddComponent<VirtualGoodsManager>().tag = "VirtualGoods";
		Make("Glory", null).AddComponent<GloryManager>().tag = "Glory";

		// popup UI for the boot's error messages
		PopupUIController popup = Popup(Make);
		ManagedCamera popupCam = Make("Camera", popup.gameObject).AddComponent<ManagedCamera>();
		popupCam.when = ManagedCamera.When.Manual;
		popupCam.destroyWhenDone = false;	// the network popups set it up again

		// loading screen, led by the boot (Manual) to the world map
		GameObject loading = Make("Loading", null);
		LoadingScreen screen = AddLoadingScreen(loading);
		screen.whenToLoadNextLevel = LoadingScreen.WhenEnum.Manual;
		screen.overrideLevelToLoad = "world";
		Bootstrapper boot = loading.AddComponent<Bootstrapper>();
		boot.loadingScreen = screen;
		boot.progressBar = loading.GetComponent<LoadingScreenProgressBar>();
		loading.AddComponent<AssetBootstrapper>().loadingScreen = screen;

		Wake();
		return boot;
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
