// Plays the part of the world map scene ("world") for the tests, as host/FirstScene does for the first scene:
// Boot() leaves the managers as the boot does, BuildMap() adds the map's objects with the fields the scene sets
// (Build() does both in turn).
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public static class WorldScene
{
	public static WorldMapUIController Map;
	public static WorldLocationBubbleUIPanelHelper Bubble;
	public static WorldLocationDescriptionUIPanelHelper Description;
	public static ScenarioSelectionUI Scenarios;
	public static PopupUIController Popup;
	public static Catologue Catalogue;

	static readonly List<GameObject> made = new List<GameObject>();

	// The first scene (host/FirstScene.cs) booted as the start boots it, until its loading screen has brought in the
	// world and gone: the managers it keeps, readied by the boot.
	public static void Boot()
	{
		Assert.Equal("world", BootTests.Boot());
		Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType(typeof(LoadingScreen)) == null, 5f));
	}

	// The same for a player at this level (a saved level stays) who has been through the welcome tour.
	public static void Boot(int level)
	{
		Boot();
		DataManager dm = DataManager.instance;
		if (dm.Player.GetMechanicsData("level").Length == 0) {
			dm.Player.SetMechanicsData("level", level);
			GameManager.instance.Recall();
		}
		dm.SetData(WelcomeUI.PREFS_WELCOME_KEY, "-1");
	}

	// The world map after the boot.
	public static WorldMapUIController Build(int level)
	{
		Boot(level);
		return BuildMap();
	}

	// The world map: camera with the input manager, popup, map UI with its locations, panels and scenario
	// selection, and the catalogue with the purchase handlers.
	public static WorldMapUIController BuildMap()
	{
		GameObject cam = Make("Main Camera", null);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();
		cam.AddComponent<InteractionInputManager>();

		Popup = FirstScene.Popup(Make);

		GameObject ui = Make("UI", null);
		ui.tag = "UI";
		UIManager uiManager = ui.AddComponent<UIManager>();
		uiManager.uiCameras = new EZCameraSettings[] { new EZCameraSettings { camera = cam.camera } };
		Map = ui.AddComponent<WorldMapUIController>();
		Map.uiManager = uiManager;
		Map.muffinSkuToUse = "hh2_muffins_pack1";
		Map.characterUI = Make("Character", ui);
		Map.welcomeUI = Add<WelcomeUI>("Welcome", ui);

		Map.locationDescription = Panels(ui, "Description");
		Description = Map.locationDescription.panel.gameObject.AddComponent<WorldLocationDescriptionUIPanelHelper>();
		Description.locationIcon = Add<PackedSprite>("Icon", Description.gameObject);
		Description.levelRequirement = Add<SpriteText>("Level", Description.gameObject);
		Description.description = Add<SpriteText>("Text", Description.gameObject);
		Description.buyButton = Button(Description.gameObject, "Buy");
		Description.availableColor = Color.green;
		Description.unavailableColor = Color.red;

		Map.locationBubble = Panels(ui, "Bubble");
		GameObject b = Map.locationBubble.panel.gameObject;
		Bubble = b.AddComponent<WorldLocationBubbleUIPanelHelper>();
		Bubble.locationName = Add<SpriteText>("Name", b);
		Bubble.buttonPlay = Button(b, "Play");
		Bubble.buttonScenarios = Button(b, "Scenarios");
		Bubble.buttonMuffins = Button(b, "Muffins");
		Bubble.buttonCatologue = Button(b, "Catalogue");
		Bubble.buttonHelp = Button(b, "Help");
		Bubble.buttonHelp.gameObject.AddComponent<ButtonHelp>();
		Bubble.buttonMuffinsLocation = Button(b, "MuffinsLocation");
		Bubble.buttonBuyLocation = Button(b, "BuyLocation");
		Bubble.defaultHelpUrl = "http://localhost/help";

		GameObject s = Make("ScenarioSelection", ui);
		Map.scenarioSelectionUI = Scenarios = s.AddComponent<ScenarioSelectionUI>();
		Scenarios.panelManager = s.AddComponent<UIPanelManager>();
		Add<UIPanel>("Stub", s);
		Scenarios.mainPanel = Add<UIPanel>("Panel", s);
		Scenarios.mainPanel.index = 1;
		Scenarios.nameText = Add<SpriteText>("Name", s);
		Scenarios.difficultyIcon = Add<PackedSprite>("Difficulty", s);
		Scenarios.descriptionText = Add<SpriteText>("Description", s);
		Scenarios.locationIcon = Add<PackedSprite>("Location", s);
		Scenarios.muffinCostRoot = Make("Cost", s);
		Scenarios.muffinCostText = Add<SpriteText>("Muffins", Scenarios.muffinCostRoot);
		Scenarios.levelReqText = Add<SpriteText>("Level", s);
		Scenarios.xpRewardText = Add<SpriteText>("XP", s);
		Scenarios.coinRewardText = Add<SpriteText>("Coins", s);
		Scenarios.playButton = Button(s, "Play");
		Scenarios.tutorialDoneIndicator = Add<PackedSprite>("Done", s);

		AddLocation(ui, "medicalschool", "medicalschool", Def.HealingCenterType.MedicalSchool, 0, 8);
		AddLocation(ui, "docoffice", "doctorsoffice", Def.HealingCenterType.DoctorsOffice, 1, 3);
		AddLocation(ui, "localclinic", "localclinic", Def.HealingCenterType.LocalClinic, 5, 1);
		AddLocation(ui, "muffinshop", "", Def.HealingCenterType.NotApplicable, 0, 6);
		AddLocation(ui, "graveyard", "graveyard", Def.HealingCenterType.Graveyard, 0, 7);
		AddCatalogue();
		Wake();
		return Map;
	}

	// The world map's initializer (rate prompt, offer of the next hospital), woken as the scene loads.
	public static WorldInitializer AddInitializer()
	{
		WorldInitializer w = Add<WorldInitializer>("WorldInitializer", null);
		w.rateTitle = LocalizedTags.Text.T_UI_RATE_TITLE;
		w.rateMessage = LocalizedTags.Text.T_UI_RATE_MSG;
		w.androidAppPackageName = "com.example.hospital";
		w.hospitalVgfIds = new string[] { "docoffice", "localclinic", "metrohospital", "researchcenter" };
		w.hospitalUnlockLevels = new int[] { 1, 5, 10, 20 };
		w.muffinSkuToUse = "hh2_muffins_pack1";
		Wake();
		return w;
	}

	public static WorldLocation Location(string id)
	{
		foreach (WorldLocation l in Map.GetComponentsInChildren<WorldLocation>())
			if (l.virtualGoodId == id) return l;
		return null;
	}

	// A tap on a location (InteractionInputManager sends it "Interaction"); true once the camera has slid there
	// and the location's bubble shows (and the map has switched its input off).
	public static bool Tap(string id)
	{
		WorldLocation l = Location(id);
		l.SendMessage("Interaction");
		bool shown = EngineLoop.RunUntil(() => Bubble.locationName.Text == l.Name
			&& Map.locationBubble.panelManager.CurrentPanel == Map.locationBubble.panel, 5f);
		EngineLoop.Run(0.2f);
		return shown;
	}

	static void AddLocation(GameObject parent, string id, string scene, Def.HealingCenterType type, int unlockLevel, int sprite)
	{
		GameObject go = Make("WorldMap-Location-" + id, parent);
		go.AddComponent<UIButton>();
		WorldLocation l = go.AddComponent<WorldLocation>();
		l.virtualGoodId = id;
		l.scene = scene;
		l.healingCenterType = type;
		l.levelWhenUnlocks = unlockLevel;
		l.spriteIndex = sprite;
		WorldLocationSign sign = Add<WorldLocationSign>("Sign", go);
		sign.locationId = id;
		l.availabilitySignRenderer = sign.gameObject.AddComponent<MeshRenderer>();
	}

	// The catalogue (CatologueUIController > Catologue > category panels, 16 slots each) and, on the
	// catalogue, the handlers of its purchases.
	static void AddCatalogue()
	{
		GameObject root = Make("CatalogueUI", null);
		CatologueUIController c = root.AddComponent<CatologueUIController>();
		c.uiManager = root.AddComponent<UIManager>();
		c.uiManager.uiCameras = new EZCameraSettings[] { new EZCameraSettings() };
		Catalogue = c.catologue = FirstScene.PanelUI<Catologue>(Make, "Catalogue", root);
		Catalogue.catologueUIController = c;
		GameObject go = Catalogue.gameObject;
		Catalogue.categoryButtons = new UIStateToggleBtn[5];
		for (int i = 0; i < 5; i++) Catalogue.categoryButtons[i] = Add<UIStateToggleBtn>("Tab" + i, go);
		Catalogue.imageHeading = Add<PackedSprite>("Heading", go);
		Catalogue.coinsText = Add<SpriteText>("Coins", go);
		Catalogue.muffinsText = Add<SpriteText>("Muffins", go);
		Catalogue.starsText = Add<SpriteText>("Stars", go);
		GameObject items = Make("Items", go);
		Catalogue.categoryItemPanelManager = items.AddComponent<UIPanelManager>();
		GameObject item = ItemPrefab();
		Catalogue.kitchenItemPanel = Category(items, "kitchen", item);
		Catalogue.avatarItemPanel = Category(items, "avatar", item);
		Catalogue.powerupsItemPanel = Category(items, "powerups", item);
		Catalogue.furnitureItemPanel = Category(items, "furniture", item);
		Catalogue.machinesItemPanel = Category(items, "machines", item);

		go.AddComponent<DoctorBuffEnablerPurchaseHandler>();
		go.AddComponent<RoboticNursePurchaseHandler>();
		go.AddComponent<RoboticWaitingRoomPurchaseHandler>();
		go.AddComponent<PlayerQueueEnablerPurchaseHandler>();
		GiftBoxPurchaseListener gifts = go.AddComponent<GiftBoxPurchaseListener>();
		gifts.enabled = false;	// idle until a box is bought
		GameObject award = Part("GiftBoxAward", null);
		GiftBoxAwardUI awardUI = award.AddComponent<GiftBoxAwardUI>();
		awardUI.picture = Part("Picture", award).AddComponent<PackedSprite>();
		awardUI.amount = Part("Amount", award).AddComponent<SpriteText>();
		gifts.giftBoxAwardPrefab = award;
	}

	static UIPanel Category(GameObject parent, string category, GameObject itemPrefab)
	{
		GameObject go = Make(category, parent);
		UIPanel panel = go.AddComponent<UIPanel>();
		CatologueCategory c = go.AddComponent<CatologueCategory>();
		c.category = category;
		c.prevPageButton = Add<UIButton>("Previous", go);
		c.nextPageButton = Add<UIButton>("Next", go);
		for (int i = 0; i < 16; i++) {
			CatologueItemAnchor a = Add<CatologueItemAnchor>("Slot" + i, go);
			a.index = i;
			a.prefab = itemPrefab;
		}
		made.Remove(go);
		made.Add(go);	// woken after its slots: CatologueCategory collects them in Awake
		return panel;
	}

	// The catalogue item prefab: texts, picture, and a price root (price text, buy button) per currency.
	static GameObject ItemPrefab()
	{
		GameObject go = Part("CatalogueItem", null);
		CatologueItem i = go.AddComponent<CatologueItem>();
		i.inventoryRoot = Part("Inventory", go);
		i.inventoryText = Part("Count", i.inventoryRoot).AddComponent<SpriteText>();
		i.nameText = Part("Name", go).AddComponent<SpriteText>();
		i.descriptionText = Part("Description", go).AddComponent<SpriteText>();
		i.requirementText = Part("Requirement", go).AddComponent<SpriteText>();
		i.pictureSprite = Part("Picture", go).AddComponent<PackedSprite>();
		i.pictureOverlay = Part("Overlay", go).AddComponent<PackedSprite>();
		i.priceCoinsRoot = Part("Coins", go);
		i.priceCoinsText = Part("Price", i.priceCoinsRoot).AddComponent<SpriteText>();
		i.coinButton = Part("Buy", i.priceCoinsRoot).AddComponent<UIButton>();
		i.priceMuffinsRoot = Part("Muffins", go);
		i.priceMuffinsText = Part("Price", i.priceMuffinsRoot).AddComponent<SpriteText>();
		i.muffinButton = Part("Buy", i.priceMuffinsRoot).AddComponent<UIButton>();
		i.priceStarsRoot = Part("Stars", go);
		i.priceStarsText = Part("Price", i.priceStarsRoot).AddComponent<SpriteText>();
		i.starButton = Part("Buy", i.priceStarsRoot).AddComponent<UIButton>();
		i.priceMoneyRoot = Part("Money", go);
		i.priceMoneyText = Part("Price", i.priceMoneyRoot).AddComponent<SpriteText>();
		return go;
	}

	static WorldMapUIController.UIPanelGrouping Panels(GameObject parent, string name)
	{
		GameObject go = Make(name, parent);
		WorldMapUIController.UIPanelGrouping g = new WorldMapUIController.UIPanelGrouping();
		g.panelManager = go.AddComponent<UIPanelManager>();
		g.stubPanel = Add<UIPanel>("Stub", go);
		g.panel = Add<UIPanel>("Panel", go);
		return g;
	}

	// A button with its label as first child.
	static UIButton Button(GameObject parent, string name)
	{
		GameObject go = Make(name, parent);
		Add<SpriteText>("Label", go);
		return go.AddComponent<UIButton>();
	}

	static T Add<T>(string name, GameObject parent) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	// Scene objects are made inactive, so Awake waits until every field is set.
	static GameObject Make(string name, GameObject parent)
	{
		GameObject go = Part(name, parent);
		made.Add(go);
		return go;
	}

	// An object that stays inactive: a part of a prefab.
	static GameObject Part(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.active = false;
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	static void Wake()
	{
		foreach (GameObject go in made) go.active = true;
		made.Clear();
	}
}
