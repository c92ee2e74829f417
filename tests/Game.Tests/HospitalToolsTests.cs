using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs of the hospital day: unlock a room with a key, power-ups/tools and timed boosts, the score multiplier.
public class HospitalToolsTests : EngineTest {

	// The doctor as PlayerSpawner puts it in the hospital, with what its prefab holds.
	static Doctor SpawnDoctor(Action<GameObject> prefabParts) {
		GameObject reaction = HospitalScene.Prefab("reaction");
		reaction.AddComponent<PackedSprite>();
		reaction.AddComponent<PlayerReaction>();
		HospitalScene.Register("reaction", reaction);
		GameObject prefab = HospitalScene.Prefab("Doctor");
		prefab.tag = "Player";
		prefab.AddComponent<Doctor>();
		if (prefabParts != null) prefabParts(prefab);
		return ((GameObject)UnityEngine.Object.Instantiate(prefab.MakePrefab())).GetComponent<Doctor>();
	}

	static VirtualGoodsFramework.VirtualGood Owned(string id, int quantity) {
		VirtualGoodsFramework.VirtualGood good = VirtualGoodsManager.instance.FindGoodByName(id);
		good.Give(quantity);
		return good;
	}

	// The power-up button of the hospital HUD, its panel and one tool button in it.
	static ButtonToolSelector ToolPanel(Def.ToolSelectionType kind, string toolId, out ButtonPowerupPanelController controller) {
		UIPanelManager panels = Add<UIPanelManager>("PowerupPanels");
		PanelToolsBase tools = Add<PanelToolsBase>("PanelTools", t => t.panelManager = panels);
		ButtonPowerupPanelController c = Add<ButtonPowerupPanelController>("ButtonPowerups", b => {
			b.panelManager = panels;
			b.panel = tools.gameObject.AddComponent<UIPanel>();
			b.button = b.gameObject.AddComponent<UIButton>();
			b.panelToolsBase = tools;
			b.toolSelectionType = kind;
		});
		tools.buttonPowerupPanelController = c;
		controller = c;
		ButtonToolSelector selector = Add<ButtonToolSelector>("Tool-" + toolId, s => {
			s.gameObject.AddComponent<UIButton>();
			s.panelController = c;
			s.toolPanel = tools;
			s.toolId = toolId;
		});
		selector.transform.parent = tools.transform;
		return selector;
	}

	[Fact]
	public void ABoughtXPBoostRunsOnTheDoctorWithItsTimerShownAndSavedUntilItEnds() {
		HospitalScene.Managers();
		DataManager dm = DataManager.instance;
		dm.Player.SetMechanicsData("buff-xp", 3);	// what DoctorBuffEnablerPurchaseHandler stored on the purchase
		GameObject icon = new GameObject("buff-icon");
		icon.active = false;
		icon.AddComponent<PackedSprite>();
		icon.AddComponent<ActiveBuffTimerUpdater>().timer = new GameObject("timer").AddComponent<SpriteText>();
		icon.GetComponent<ActiveBuffTimerUpdater>().timer.transform.parent = icon.transform;
		Scoreboard board = Add<Scoreboard>("Scoreboard", b => {
			b.scoreText = new GameObject("Score").AddComponent<SpriteText>();
			b.multiplierSprite = new GameObject("Multiplier").AddComponent<PackedSprite>();
			b.activeBuffIconPrefab = icon.MakePrefab();
			b.referenceActiveBuffHook = new GameObject("BuffHook").transform;
		});

		Doctor doctor = SpawnDoctor(go => {
			DoctorBuffEnabler buff = go.AddComponent<DoctorBuffEnabler>();
			buff.type = DoctorBuffEnabler.BuffType.XP;
			buff.persistenceKey = "buff-xp";
		});
		Assert.Equal(1f, doctor.XPBuffMultiplier);	// XP awards count (1 + 1) times
		Assert.Equal(1, board.referenceActiveBuffHook.childCount);
		Transform shown = board.referenceActiveBuffHook.GetChild(0);
		Assert.Equal(15, shown.GetComponent<PackedSprite>().CurAnimIndex);	// the XP boost icon
		SpriteText timer = shown.GetComponent<ActiveBuffTimerUpdater>().timer;
		Assert.Equal("0:03", timer.Text);

		EngineLoop.Run(2.1f);
		Assert.Equal("0:01", timer.Text);
		Assert.Equal("1", dm.Player.GetMechanicsData("buff-xp"));

		EngineLoop.Run(2f);
		Assert.Equal(0f, doctor.XPBuffMultiplier);
		Assert.Equal("0", dm.Player.GetMechanicsData("buff-xp"));
		Assert.Equal(0, board.referenceActiveBuffHook.childCount);
	}

	[Fact]
	public void ARunningCoinBoostAddsTheBoostedCoinsThatTheDischargesFloatyShows() {
		var s = HospitalScene.Build(Def.HealingCenterType.DoctorsOffice, "doctorsoffice", p => {
			DataManager.instance.Player.SetMechanicsData("buff-coin", 600);	// "More coins for 10 minutes"
			DoctorBuffEnabler buff = p.Doctor.gameObject.AddComponent<DoctorBuffEnabler>();
			buff.type = DoctorBuffEnabler.BuffType.Coin;
			buff.persistenceKey = "buff-coin";
			buff.buffMultiplier = 0.5f;
		});
		Chair chair = TreatmentTests.Seat(s, "collegestudent");
		Patient patient = chair.Patient;
		Bed bed = s.Beds[0];
		chair.SendMessage("Interaction");
		bed.SendMessage("Interaction");
		patient.Mood = 0f;
		int coins = GameManager.instance.Currency;

		bed.OnPatientDischarged();
		int boosted = (int)(patient.currencyAward * 1.5f);
		Assert.Equal(coins + boosted, GameManager.instance.Currency);
		FloatyFeedback floaty = UnityEngine.Object.FindObjectsOfType(typeof(FloatyFeedback)).Cast<FloatyFeedback>()
			.Single(f => f.name == "Coins+(Clone)" && f.spriteText.Text != "");	// the pool's others show nothing
		Assert.Equal(boosted.ToString(), floaty.spriteText.Text);
	}

	// A scene without a PrefabManager sets the manager's prefabs itself.
	[Fact]
	public void FloatiesWhosePrefabsTheSceneSetsComeFromThePool() {
		GameObject prefab = HospitalScene.Prefab("Points+");
		FloatyFeedback points = prefab.AddComponent<FloatyFeedback>();
		points.mode = FloatyFeedback.ModeEnum.NoMotion;
		points.spriteText = prefab.AddComponent<SpriteText>();
		prefab.MakePrefab();
		FloatyFeedbackManager floaties = Add<FloatyFeedbackManager>("FloatyFeedbackManager", m => {
			m.positiveFeedbackPrefabs = new FloatyFeedback[FloatyFeedbackManager.NUM_TYPES];
			m.negativeFeedbackPrefabs = new FloatyFeedback[FloatyFeedbackManager.NUM_TYPES];
			m.positiveFeedbackPrefabs[(int)FloatyFeedbackManager.TypeEnum.Points] = points;
		});
		GameObject bed = new GameObject("bed");
		Assert.True(floaties.SpawnFeedback(FloatyFeedbackManager.DirectionEnum.Positive, FloatyFeedbackManager.TypeEnum.Points, bed, bed, false).Reuse);
	}

	[Fact]
	public void APowerUpChosenFromThePanelSpeedsTheDoctorForItsTimeAndSpendsOne() {
		HospitalScene.Managers();
		VirtualGoodsFramework.VirtualGood shoes = Owned("shoes", 2);
		Doctor doctor = SpawnDoctor(null);
		PathFollower walk = doctor.GetComponent<PathFollower>();
		float speed = walk.speed;
		ButtonPowerupPanelController button;
		ButtonToolSelector tool = ToolPanel(Def.ToolSelectionType.Powerup, "shoes", out button);

		button.SendMessage("OnButtonPushed");	// EZ GUI buttons call their method by name
		Assert.Equal("2", tool.GetComponent<UIButton>().Text);
		tool.SendMessage("OnNewToolSelected");
		EngineLoop.Run(0.3f);
		Assert.Equal(2 * speed, walk.speed);
		Assert.Equal(1, shoes.quantity);
		Assert.Equal("1", button.button.Text);
		Assert.True(button.PanelHidden);
		Assert.Equal(1, StatisticsManager.instance.statistics[StatisticsManager.numPowerupsUsed]);	// power-ups used (statistics page)

		EngineLoop.Run(45f);
		Assert.Equal(speed, walk.speed);
		Assert.Equal(7, button.button.FixedFrame);	// the "used up" frame
	}

	// A hospital with a second, locked room: one bed slot inside and the unlock button at its door.
	static void HospitalWithLockedRoom() {
		HospitalScene.Build(Def.HealingCenterType.DoctorsOffice, "doctorsoffice", p => {
			GameObject roomGO = p.Add("Room-psychiatric");
			Room room = roomGO.AddComponent<Room>();
			room.id = "psychiatric";
			room.unlocked = false;
			room.persistent = true;
			room.titleToGive = "title_surgeon";
			GameObject slot = p.Add("hook-psych-1", null, 120f, 40f);
			slot.tag = "Hook";
			Hook hook = slot.AddComponent<Hook>();
			hook.id = "psych-1";
			hook.supportedTypes = new[] { Def.PhysicalObjectType.Bed };
			room.hooks = new[] { hook };
			GameObject door = p.Add("RoomUnlockButton", roomGO);
			room.unlockButton = door.AddComponent<RoomUnlockButton>();
			room.unlockButton.label = p.Add("Label", door).AddComponent<SpriteText>();
		});
	}

	[Fact]
	public void ARoomKeyUnlocksTheRoomWhichStaysUnlockedOnTheNextVisit() {
		HospitalWithLockedRoom();
		VirtualGoodsFramework.VirtualGood key = Owned("roomkey", 1);
		EngineLoop.Run(0.5f);
		Room room = GameObject.Find("Room-psychiatric").GetComponent<Room>();
		Assert.False(room.hooks[0].gameObject.active);	// a locked room hides its slots

		room.unlockButton.SendMessage("Interaction");	// the player taps the key sign at the door
		Assert.True(room.unlocked);
		Assert.True(room.hooks[0].gameObject.active);
		Assert.Equal(0, key.quantity);
		Assert.Equal(1, VirtualGoodsManager.instance.FindGoodByName("title_surgeon").quantity);
		Assert.Equal(1, room.unlockButton.GetComponent<PackedSprite>().CurAnimIndex);	// no key left: the sign greys out

		Restart();
		HospitalWithLockedRoom();
		EngineLoop.Run(0.5f);
		room = GameObject.Find("Room-psychiatric").GetComponent<Room>();
		Assert.True(room.unlocked);
		Assert.True(room.hooks[0].gameObject.active);
	}

	[Fact]
	public void ACheckupToolChosenInThePanelIsSpentAtTheNextCheckupAndTheLastOneGivesBackTheStethoscope() {
		HospitalScene.Parts s = HospitalScene.Build(Def.HealingCenterType.DoctorsOffice, "doctorsoffice");
		VirtualGoodsFramework.VirtualGood otoscope = Owned("otoscope", 1);
		ButtonPowerupPanelController button;
		ButtonToolSelector tool = ToolPanel(Def.ToolSelectionType.Checkup, "otoscope", out button);
		button.transform.parent = s.UI.transform;	// the doctor tells the UI (tag "UI") which tool it used
		EngineLoop.Run(5.5f);	// the day has begun (points start from 0)
		Chair chair = s.Chairs.First(c => !c.HasPatient);
		s.WaitingRoom.SpawnPatient("headache", chair);
		Patient patient = chair.Patient;
		Bed bed = s.Beds[0];
		chair.SendMessage("Interaction");	// taps: the waiting patient, then a bed
		bed.SendMessage("Interaction");

		button.SendMessage("OnButtonPushed");
		tool.SendMessage("OnNewToolSelected");
		EngineLoop.Run(0.3f);
		Assert.Equal(Def.CheckupTool.otoscope, s.Doctor.CheckupTool);
		int points = s.Hospital.Points;
		bed.SendMessage("Interaction");	// the doctor walks over for the check-up
		Assert.True(EngineLoop.RunUntil(() => patient.State == Patient.StateEnum.CheckedOn, 20f));
		Assert.Equal(0, otoscope.quantity);	// the last one: the label empties and the doctor is back to the stethoscope
		Assert.Equal("", button.button.Text);
		Assert.Equal(Def.CheckupTool.stethoscope, s.Doctor.CheckupTool);
		Assert.True(s.Hospital.Points >= points + 10);	// the tool's own points come on top
		Assert.Equal(1, StatisticsManager.instance.statistics[StatisticsManager.numCheckupToolsUsed]);	// check-up tools used
	}

	[Fact]
	public void AdmittingPatientsInARowRaisesTheMultiplierAndItDecaysAfterTheLevelsTime() {
		Scoreboard board = null;
		HospitalScene.Parts s = HospitalScene.Build(Def.HealingCenterType.DoctorsOffice, "doctorsoffice", p => {
			board = p.Add("Scoreboard", p.UI).AddComponent<Scoreboard>();
			board.scoreText = p.Add("Score", board.gameObject).AddComponent<SpriteText>();
			board.multiplierSprite = p.Add("Multiplier", board.gameObject).AddComponent<PackedSprite>();
		});
		Material timerBar = GameObject.FindGameObjectWithTag("MultiplierTimer").renderer.material;
		EngineLoop.Run(5.5f);	// the day has begun
		for (int i = 0; i < 2; i++) {
			Chair chair = s.Chairs[i];
			if (!chair.HasPatient) s.WaitingRoom.SpawnPatient("headache", chair);
			chair.SendMessage("Interaction");	// taps: a waiting patient, then a free bed
			s.Beds[i].SendMessage("Interaction");
		}
		Assert.Equal(2f, s.ScoreMultiplier.CurrentMultiplier);
		Assert.Equal(1, board.multiplierSprite.CurAnimIndex);	// "x2" shown
		Assert.Equal(s.Hospital.Points.ToString(), board.scoreText.Text);

		EngineLoop.Run(10f);	// half of level 1's 20 s (scoring.xml): the bar is half through its slice
		Assert.Equal(0.1f, timerBar.mainTextureOffset.x, 2);
		EngineLoop.Run(11f);
		Assert.Equal(0, s.ScoreMultiplier.CurrentLevel);
		Assert.Equal(0, board.multiplierSprite.CurAnimIndex);
	}

	[Fact]
	public void TheStreakClimbsOnlyOnANewRecordAndAnotherKindOfObjectBreaksIt() {
		HospitalScene.Parts s = HospitalScene.Build(Def.HealingCenterType.DoctorsOffice, "doctorsoffice");
		ScoreMultiplier sm = s.ScoreMultiplier;
		GameObject bed = s.Beds[0].gameObject, xray = s.Machine("xray").gameObject;

		for (int i = 0; i < 3; i++) sm.RegisterPlayerAction(s.Doctor, bed);	// as Player.Act does for each act
		Assert.Equal(2, sm.CurrentLevel);
		sm.RegisterPlayerAction(s.Doctor, xray);	// breaks the streak
		sm.RegisterPlayerAction(s.Doctor, xray);	// a streak of 1 is no record
		Assert.Equal(2, sm.CurrentLevel);
		sm.RegisterPlayerAction(s.Doctor, xray);
		sm.RegisterPlayerAction(s.Doctor, xray);	// 3 beats the record of 2
		Assert.Equal(3, sm.CurrentLevel);
	}
}
