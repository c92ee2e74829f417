/*
 * Checks menu screens by building their GameObjects and components by hand, driving them with
 * SendMessage the way their GUI buttons would, and asserting on the state they leave. NewCamera
 * and Child are shared helpers, and NewsTests reuses Child. The statistics and settings tests call
 * Restart partway through, so they also check what a new run reads back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Menu jobs: statistics screen, settings, pause menu, help links, rate prompt, NuGUI menus.
public class MenuTests : EngineTest {

	/// <summary>
	/// Builds a bare camera with a chosen tag. The pause test uses it for the main, HUD and pause
	/// cameras, whose enabled flags it then compares.
	/// </summary>
	internal static Camera NewCamera(string name, string tag) {
		GameObject go = new GameObject(name);
		go.tag = tag;
		return go.AddComponent<Camera>();
	}

	/// <summary>
	/// Puts the component on a new child of parent, so GetComponentsInChildren and parent-based
	/// wiring find it.
	/// </summary>
	internal static T Child<T>(GameObject parent, string name) where T : Component {
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	[Fact]
	public void StatisticsScreenShowsTheSavedStatistics() {
		WorldScene.Boot();
		GameManager.instance.AwardCurrency(100, 0.5f);	// a patient discharged in a good mood: 150 coins
		StatisticsManager.instance.statistics[StatisticsManager.numTrashCanVisits] = 2;	// the last statistic
		// Quit and then Restart check that statistics survive a new run: the second Boot must read
		// back the stored value instead of starting from zero.
		Application.Quit();
		Restart();
		WorldScene.Boot();
		Assert.Equal(2, StatisticsManager.instance.statistics[StatisticsManager.numTrashCanVisits]);

		// the row prefab, from the bundle's preload list
		GameObject row = new GameObject("statistic");
		row.active = false;
		StatisticUIObject rowUI = row.AddComponent<StatisticUIObject>();
		rowUI.icon = Child<PackedSprite>(row, "Icon");
		rowUI.statisticLabelText = Child<SpriteText>(row, "Label");
		rowUI.statisticValueText = Child<SpriteText>(row, "Value");
		// Registered before StatisticsUI is added; the assertions below find rows built from it as
		// children of the UI.
		PrefabManager.instance.Add("statistic", row.MakePrefab());

		// Six column-2 definitions all share the cured-patients tag, with statistic indices 0 to
		// 5; only their labels and visibility are checked.
		StatisticUIObjectDef[] column2 = new StatisticUIObjectDef[6];
		for (int i = 0; i < column2.Length; i++)
			column2[i] = new StatisticUIObjectDef { tag = LocalizedTags.Text.T_UI_STAT_PATIENTS_CURED, statisticIndex = i };
		StatisticsUI ui = Add<StatisticsUI>("Statistics", s => {
			s.numRows = 6;
			s.column1StatDef = new[] { new StatisticUIObjectDef { tag = LocalizedTags.Text.T_UI_STAT_COINS_EARNED, statisticIndex = StatisticsManager.numCoinsEarned } };
			s.column2StatDef = column2;
		});

		// Column 1 fills indices 0 to 5 for numRows 6, and column 2 starts at 6, so rows[10] is
		// column 2's row 4.
		StatisticUIObject[] rows = ui.GetComponentsInChildren<StatisticUIObject>();
		Assert.Equal("Coins earned", rows[0].statisticLabelText.Text);
		Assert.Equal("150", rows[0].statisticValueText.Text);
		Assert.Equal("Patients cured", rows[6].statisticLabelText.Text);
		Assert.False(rows[6 + 4].statisticValueText.renderer.enabled);	// column 2 rows 4 and 5 are always hidden
	}

	[Fact]
	public void SettingsKeepTheMusicVolume() {
		Music music = Add<Music>("Music", m => m.gameObject.tag = "Music");
		UISlider knob = Add<UISlider>("Knob");
		MusicVolumeSettings settings = Add<MusicVolumeSettings>("Settings", s => { s.knob = knob; s.buttonStep = 0.1f; });
		Assert.Equal(0.4f, knob.Value, 3);	// the default volume

		// Trace: the drag sets 0.2 and one increase adds buttonStep 0.1, so the slider and the
		// music volume both end at 0.3.
		knob.Value = 0.2f;
		settings.SendMessage("OnKnobDrag");
		settings.SendMessage("OnIncreaseButton");
		Assert.Equal(0.3f, music.audio.volume, 3);
		Assert.Equal(0.3f, knob.Value, 3);
		settings.gameObject.active = false;	// the settings page closes

		// The analytics opt-out takes itself away when it wakes: this build ships without it.
		AnalyticsSettings optOut = Add<AnalyticsSettings>("Analytics");
		EngineLoop.Step();
		// Unity's overloaded == treats a destroyed component as null, so this confirms it removed
		// itself within one frame.
		Assert.True(optOut == null);

		Restart();
		// A fresh Music after Restart starts at the saved 0.3, not at the 0.4 default.
		Assert.Equal(0.3f, Add<Music>("Music").audio.volume, 3);
	}

	[Fact]
	public void PauseButtonFreezesTheGameAndOpensThePauseMenu() {
		InteractionInputManager input = NewCamera("Main Camera", "MainCamera").gameObject.AddComponent<InteractionInputManager>();
		Camera hudCamera = NewCamera("HUD Camera", "Untagged");
		GameObject hud = new GameObject("HUD");
		hud.tag = "UI";
		// The HUD camera is listed in the HUD's UIManager, so pausing and closing can switch it
		// off and back on.
		hud.AddComponent<UIManager>().uiCameras = new[] { new EZCameraSettings { camera = hudCamera } };

		Camera pauseCamera = NewCamera("Pause Camera", "Untagged");
		PauseUIController menu = Add<PauseUIController>("PauseUI", p => {
			p.panelManager = p.gameObject.AddComponent<UIPanelManager>();
			p.panel = Child<UIPanel>(p.gameObject, "Panel");
			p.stubPanel = Child<UIPanel>(p.gameObject, "Stub");
			p.panels = new UIPanel[4];
			p.categoryButtons = new UIStateToggleBtn[4];
			for (int i = 0; i < 4; i++) {
				p.panels[i] = Child<UIPanel>(p.gameObject, "Page" + i);
				p.categoryButtons[i] = Child<UIStateToggleBtn>(p.gameObject, "Category" + i);
			}
			// The pause menu's own UIManager holds the pause camera, which stays disabled until
			// the menu opens.
			Child<UIManager>(p.gameObject, "UI").uiCameras = new[] { new EZCameraSettings { camera = pauseCamera } };
		});
		Assert.False(pauseCamera.enabled);

		Add<ButtonPause>("Pause").SendMessage("OnPaused");
		Assert.Equal(0f, Time.timeScale);
		Assert.Same(menu.panels[0], menu.panelManager.CurrentPanel);	// opens on the statistics page
		Assert.Equal(2, menu.categoryButtons[0].StateNum);
		Assert.True(pauseCamera.enabled && !hudCamera.enabled && !input.enabled);

		menu.SendMessage("OnSettingsSelected");
		Assert.Same(menu.panels[2], menu.panelManager.CurrentPanel);
		// Selecting settings moves state 2, the selected state, to the third button and resets the
		// first to 0.
		Assert.Equal(new[] { 0, 0, 2, 0 }, Array.ConvertAll(menu.categoryButtons, b => b.StateNum));

		menu.SendMessage("OnClose");
		Assert.Equal(1f, Time.timeScale);
		// Closing restores the time scale, the HUD camera and input, and leaves the stub panel
		// current.
		Assert.Same(menu.stubPanel, menu.panelManager.CurrentPanel);
		Assert.True(!pauseCamera.enabled && hudCamera.enabled && input.enabled);
	}

	[Fact]
	public void HelpAndLinkButtonsOpenTheirPageInTheBrowser() {
		Add<ButtonHelp>("Help", b => b.url = "http://127.0.0.1/help/clinic").SendMessage("OnPressed");
		Assert.Equal("http://127.0.0.1/help/clinic", Application.lastOpenedURL);
		Add<ButtonLaunchBrowser>("Forum", b => b.url = "http://127.0.0.1/forum").SendMessage("OnPressed");
		Assert.Equal("http://127.0.0.1/forum", Application.lastOpenedURL);
	}

	[Fact]
	public void WorldMapAsksForARatingOncePerRun() {
		// The rate attempt is a static flag that outlives scene loads; resetting it by reflection
		// makes the test start as a fresh run, whatever earlier tests did.
		typeof(WorldInitializer).GetField("hasTriedToRate", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);	// a new run
		List<string> asked = new List<string>();
		// The rating request is only visible as a log line, so matching log messages are counted.
		Action<string, string> watch = (level, text) => { if (text.StartsWith("EtceteraAndroid: ask for review")) asked.Add(text); };
		Debug.OnLog += watch;
		try {
			WorldScene.Boot();
			// Two world-map visits in the same run must yield exactly one request.
			for (int visit = 0; visit < 2; visit++) {
				Application.LoadLevel("world");
				EngineLoop.Step();
				Add<WorldInitializer>("World", w => { w.rateTitle = LocalizedTags.Text.T_UI_RATE_TITLE; w.rateMessage = LocalizedTags.Text.T_UI_RATE_MSG; });
				EngineLoop.Run(1.5f);
			}
		} finally {
			// Unsubscribed in finally so the handler cannot catch logs from later tests.
			Debug.OnLog -= watch;
		}
		Assert.Equal(new[] { "EtceteraAndroid: ask for review 'Enjoying the game?' (no prompt shown)" }, asked);
	}

	// A page of a NuGUI menu (the pages of the old menus are not in the project).
	class Page : NuGUIMenu { }

	[Fact]
	public void NuGUIMenusSwitchGoBackAndLoadALevel() {
		GameObject gui = new GameObject("GUI");
		// The GUI root stays inactive until the menus and background are wired, so nothing wakes
		// with unset fields.
		gui.active = false;
		gui.AddComponent<NuGUIManager>();
		GameObject quad = new GameObject("Background");
		quad.active = false;
		quad.transform.parent = gui.transform;
		NuGUIMenuBackground background = quad.AddComponent<NuGUIMenuBackground>();
		// A material with a null shader gives the background renderer a material to work with.
		background.renderer.sharedMaterial = new Material((Shader)null);
		quad.active = true;
		NuGUIMenu[] pages = new NuGUIMenu[3];
		for (int i = 0; i < pages.Length; i++) {
			pages[i] = Child<Page>(gui, new[] { "Title", "Options", "Loading" }[i]);
			pages[i].background.useDefaultBackgroundObject = true;
		}
		NuGUIMenuManager menus = Child<NuGUIMenuManager>(gui, "Menus");
		menus.menus = pages;
		menus.selfSetRoot = true;
		menus.defaultBackground = background;
		// Index 2 is the Loading page that LoadLevel switches to.
		menus.loadingScreenIndex = 2;
		gui.active = true;	// NuGUIManager wakes and tells its menus the GUI is ready
		// Joins the names of the active pages, so each check sees exactly which pages are shown.
		Func<string> shown = () => string.Join(",", Array.FindAll(pages, p => p.gameObject.active).Select(p => p.name));

		Assert.Equal("Title", shown());
		menus.SetMenu(1);
		Assert.Equal("Options", shown());
		// SetMenu pushed the Title page, leaving one stack entry, which Previous pops back to
		// zero.
		Assert.Equal(1, menus.GetStackCount());
		Assert.True(menus.Previous());
		Assert.Equal("Title", shown());
		Assert.Equal(0, menus.GetStackCount());

		string asked = null;
		// Records the requested level name.
		Application.OnLevelLoadRequested += level => asked = level;
		menus.LoadLevel("world");
		Assert.Equal("world", asked);
		Assert.Equal("Loading", shown());
	}
}
