using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

// Plays the part of a hospital scene, which Unity would load from the scene file, with the managers kept from the
// first scene. Build() makes the managers the boot leaves behind (unless they exist), the hospital's scene objects
// with the fields the scene would set, and the prefabs the scene's code asks PrefabManager for (chairs, beds and
// machines placed on hooks, patients by id, bars, reactions); then it wakes the scene as a level load does, so
// HospitalManager.Awake runs and spawns the hooked items. The clock starts 5 s later (HospitalManager.StartTheDay).
public static class HospitalScene
{
	public class Parts
	{
		public HospitalManager Hospital;
		public WaitingRoom WaitingRoomPrefab;	// holds the DayManager too (it requires a WaitingRoom)
		public AssignmentManager AssignmentManagerPrefab;
		public Room Room;
		public readonly List<Hook> Hooks = new List<Hook>();
		public Doctor Doctor;
		public Nurse Nurse;
		public ExitSign ExitSign;
		public MorgueTable MorgueTable;
		public ScoreMultiplier ScoreMultiplier;
		public GameObject UI;	// tag "UI": the hospital's UI objects are its children
		public EndOfDayUI EndOfDay;
		internal readonly List<GameObject> scene = new List<GameObject>();

		public DayManager Day { get { return DayManager.instance; } }
		public WaitingRoom WaitingRoom { get { return WaitingRoom.instance; } }
		public List<Chair> Chairs { get { return Hospital.Chairs; } }
		public List<Bed> Beds { get { return Hospital.Beds; } }
		public Pharmacy Pharmacy { get { return (Pharmacy)UnityEngine.Object.FindObjectOfType(typeof(Pharmacy)); } }
		public Computer Computer { get { return (Computer)UnityEngine.Object.FindObjectOfType(typeof(Computer)); } }
		public DiagnosisMachine Machine(string id) { return (DiagnosisMachine)MachineRegistry.instance.GetMachinesById(id)[0]; }

		// A scene object, inactive until the scene wakes (call before or inside Build's setUp).
		public GameObject Add(string name, GameObject parent = null, float x = 0f, float z = 0f)
		{
			GameObject go = Make(name, parent, x, z);
			scene.Add(go);
			return go;
		}

		// A hook (slot) that holds item (a prefab id, "" for none) and supports the given types.
		public Hook AddHook(string id, string item, float x, float z, params Def.PhysicalObjectType[] types)
		{
			GameObject go = Add("hook-" + id, null, x, z);
			go.tag = "Hook";
			Hook hook = go.AddComponent<Hook>();
			hook.id = id;
			hook.attachedHookableItemId = item;
			hook.supportedTypes = types;
			Hooks.Add(hook);
			if (Room != null) Room.hooks = Hooks.ToArray();
			return hook;
		}

		// A UI object of the scene with its panel manager, panel and stub panel (as FirstScene.PanelUI builds them).
		public T PanelUI<T>(string name, GameObject parent) where T : UIBaseWithPanel
		{
			return FirstScene.PanelUI<T>((objectName, objectParent) => Add(objectName, objectParent), name, parent);
		}
	}

	// Builds and wakes the scene. setUp runs after the managers are ready and before the scene wakes: it may change
	// fields, add hooks or objects, or register prefabs (the first registered under an id wins).
	public static Parts Build(Def.HealingCenterType type, string levelName, Action<Parts> setUp = null)
	{
		Managers();
		Parts p = new Parts();

		GameObject cam = p.Add("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().orthographicSize = 320f;
		cam.AddComponent<InteractionInputManager>();
		p.Add("Path").tag = "Path";
		p.scene[p.scene.Count - 1].AddComponent<AstarPath>();
		p.Add("PathPadManager").AddComponent<PathPadManager>();
		p.Add("MachineRegistry").AddComponent<MachineRegistry>();
		p.Add("FloatyFeedbackManager").AddComponent<FloatyFeedbackManager>();
		p.Add("DayPerformanceTracker").AddComponent<DayPerformanceTracker>();
		p.Add("HookManager").AddComponent<HookManager>();
		GameObject room = p.Add("Room-main");
		p.Room = room.AddComponent<Room>();
		p.Room.id = "main";
		p.Room.persistent = true;

		// the default layout: items the scene places on its hooks (HookableObject ids = virtual good ids)
		p.AddHook("chair-1", "chair", -60f, -60f, Def.PhysicalObjectType.Chair);
		p.AddHook("chair-2", "chair", -40f, -60f, Def.PhysicalObjectType.Chair);
		p.AddHook("bed-1", "bed", 0f, 40f, Def.PhysicalObjectType.Bed);
		p.AddHook("bed-2", "bed", 40f, 40f, Def.PhysicalObjectType.Bed);
		p.AddHook("machine-1", "xray", 80f, 0f, Def.PhysicalObjectType.Machine);
		p.AddHook("computer-1", "computer", -80f, 0f, Def.PhysicalObjectType.Computer);
		p.AddHook("sink-1", "sink", -80f, 40f, Def.PhysicalObjectType.Sink);
		p.AddHook("trash-1", "trashcan", 80f, -40f, Def.PhysicalObjectType.Trash);
		p.AddHook("pharmacy", "pharmacy", 0f, -80f).frozen = true;

		p.Doctor = Player<Doctor>(p, "Doctor", "Player");
		p.Nurse = Player<Nurse>(p, "Nurse", "Nurse");

		GameObject exit = p.Add("ExitSign", null, -100f, -60f);
		exit.tag = "ExitSign";
		exit.AddComponent<TransformScalePulser>();
		exit.AddComponent<InteractableObject>();
		p.ExitSign = exit.AddComponent<ExitSign>();

		GameObject morgue = p.Add("Morgue", null, 120f, -80f);
		morgue.AddComponent<Morgue>();
		GameObject table = p.Add("MorgueTable", morgue);
		table.AddComponent<TransformScalePulser>();
		table.AddComponent<PackedSprite>();
		table.AddComponent<VisitableObject>();
		table.AddComponent<InteractableObject>().target = InteractableObject.Target.Doctor;
		p.MorgueTable = table.AddComponent<MorgueTable>();

		// UI the handlers touch
		p.UI = p.Add("UI");
		p.UI.tag = "UI";
		GameObject timer = p.Add("MultiplierTimer", p.UI);
		timer.tag = "MultiplierTimer";
		timer.AddComponent<MeshRenderer>();
		p.ScoreMultiplier = p.Add("ScoreMultiplier").AddComponent<ScoreMultiplier>();
		GameObject placement = p.Add("Button-Placement", p.UI);
		placement.tag = "Button-Placement";
		placement.AddComponent<UIButton>();
		placement.AddComponent<TransformScalePulser>();
		p.EndOfDay = EndOfDay(p);

		// prefabs the hospital manager instantiates
		GameObject wr = Prefab("WaitingRoom");
		p.WaitingRoomPrefab = wr.AddComponent<WaitingRoom>();
		p.WaitingRoomPrefab.spawnAudioSource = wr.AddComponent<AudioSource>();
		p.WaitingRoomPrefab.perishAudioSource = wr.AddComponent<AudioSource>();
		DayManager day = wr.AddComponent<DayManager>();
		day.warning30Seconds = wr.AddComponent<AudioSource>();
		day.warning15Seconds = wr.AddComponent<AudioSource>();
		day.warning5Seconds = wr.AddComponent<AudioSource>();
		wr.MakePrefab();
		GameObject am = Prefab("AssignmentManager");
		p.AssignmentManagerPrefab = am.AddComponent<AssignmentManager>();
		am.MakePrefab();

		GameObject hmGO = p.Add("HospitalManager");
		p.Hospital = hmGO.AddComponent<HospitalManager>();
		p.Hospital.type = type;
		p.Hospital.levelName = levelName;
		p.Hospital.waitingRoomPrefab = p.WaitingRoomPrefab;
		p.Hospital.assignmentManagerPrefab = p.AssignmentManagerPrefab;

		if (setUp != null) setUp(p);
		RegisterPrefabs();
		p.Room.hooks = p.Hooks.ToArray();
		// the hospital manager last: its Awake spawns the hooked items and starts the waiting room
		p.scene.Remove(hmGO);
		p.scene.Add(hmGO);
		EngineLoop.Wake(p.scene);
		return p;
	}

	// The managers the first scene leaves (kept across level loads), readied by the boot (unless they exist).
	public static void Managers()
	{
		if (UnityEngine.Object.FindObjectOfType(typeof(DataManager)) == null) WorldScene.Boot();
	}

	// An inactive object to fill as a prefab; Register (or MakePrefab) turns it into one.
	public static GameObject Prefab(string name, GameObject parent = null)
	{
		return Make(name, parent, 0f, 0f);
	}

	public static GameObject Register(string id, GameObject prefab)
	{
		prefab.MakePrefab();
		PrefabManager.instance.Add(id, prefab);
		return prefab;
	}

	// A patient prefab as the game's would hold it: Patient (with its id) and sprite, plus any illness components.
	public static Patient RegisterPatient(string id, params Type[] components)
	{
		GameObject go = Prefab(id);
		go.tag = "Patient";	// ScoreMultiplier counts acts on patients by this tag
		Patient patient = go.AddComponent<Patient>();
		patient.id = id;
		foreach (Type t in components) go.AddComponent(t);
		Register(id, go);
		return patient;
	}

	static GameObject Make(string name, GameObject parent, float x, float z)
	{
		GameObject go = new GameObject(name);
		go.active = false;
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, 0f, z);
		return go;
	}

	static T Player<T>(Parts p, string name, string tag) where T : Player
	{
		GameObject go = p.Add(name);
		go.tag = tag;
		T player = go.AddComponent<T>();
		player.playerType = player is Nurse ? global::Player.PlayerType.Nurse : global::Player.PlayerType.Doctor;
		player.walkAudioSource = go.AddComponent<AudioSource>();
		go.AddComponent<PlayerQueueEnabler>();	// the queue's size, from the saved mechanics
		// its sprite's looping clips and their definitions (a clip that cannot play ends the player's current action)
		string[] clips = { Walkable.ANIM_IDLE, Walkable.ANIM_WALK_N, Walkable.ANIM_WALK_E, Walkable.ANIM_WALK_S, Walkable.ANIM_WALK_W,
			Walkable.ANIM_WALK_NE, Walkable.ANIM_WALK_NW, Walkable.ANIM_WALK_SE, Walkable.ANIM_WALK_SW, global::Player.ANIM_SHRUG, global::Player.ANIM_WAVE };
		player.animationDefinitions = new AnimationDefinition[clips.Length];
		UVAnimation[] anims = new UVAnimation[clips.Length];
		for (int i = 0; i < clips.Length; i++) {
			player.animationDefinitions[i] = new AnimationDefinition { id = clips[i], animationName = clips[i] };
			anims[i] = new UVAnimation(clips[i], 8, 15f) { loopCycles = -1 };
		}
		go.GetComponent<PackedSprite>().animations = anims;
		return player;
	}

	// The mail screen under parent; parent also gets the HealingCenterUIController that shows the mail the doctor reads.
	public static Unicornmailer Mailer(Parts p, GameObject parent)
	{
		Unicornmailer mailer = p.PanelUI<Unicornmailer>("Unicornmailer", parent);
		GameObject go = mailer.gameObject;
		mailer.closeButton = p.Add("Close", go).AddComponent<UIButton>();
		mailer.fromField = p.Add("From", go).AddComponent<SpriteText>();
		mailer.subjectField = p.Add("Subject", go).AddComponent<SpriteText>();
		mailer.bodyField = p.Add("Body", go).AddComponent<SpriteText>();
		parent.AddComponent<HealingCenterUIController>().unicornMailer = mailer;
		return mailer;
	}

	static EndOfDayUI EndOfDay(Parts p)
	{
		EndOfDayUI ui = p.PanelUI<EndOfDayUI>("EndOfDayUI", p.UI);
		GameObject go = ui.gameObject;
		ui.difficultyImage = p.Add("Difficulty", go).AddComponent<PackedSprite>();
		ui.starImage = p.Add("Star", go).AddComponent<PackedSprite>();
		ui.titleText = p.Add("Title", go).AddComponent<SpriteText>();
		ui.pointsText = p.Add("Points", go).AddComponent<SpriteText>();
		ui.bestPointsText = p.Add("BestPoints", go).AddComponent<SpriteText>();
		ui.coinRewardText = p.Add("Coins", go).AddComponent<SpriteText>();
		ui.xpRewardText = p.Add("XP", go).AddComponent<SpriteText>();
		ui.resultText = p.Add("Result", go).AddComponent<SpriteText>();
		ui.nextDayButton = p.Add("NextDay", go).AddComponent<UIButton>();
		ui.challengeButton = p.Add("Challenge", go).AddComponent<UIButton>();
		ui.nextTutorialButton = p.Add("NextTutorial", go).AddComponent<UIButton>();
		ui.fireworks = p.Add("Fireworks", go).AddComponent<ParticleEmitter>();
		return ui;
	}

	// The prefabs the hospital's code finds in PrefabManager by id (ids already registered are kept).
	static void RegisterPrefabs()
	{
		Item<Chair>("chair", "Chair", InteractableObject.Target.Self);
		Item<Bed>("bed", "Bed", InteractableObject.Target.DoctorAndNurse, bed => {
			bed.shockPatientSprite = Make("ShockSprite", bed.gameObject, 0f, 0f).AddComponent<PackedSprite>();
			bed.gameObject.AddComponent<CardiacArrestController>().flatLineAudioSource = bed.gameObject.AddComponent<AudioSource>();
		});
		Item<DiagnosisMachine>("xray", "DiagnosisMachine", InteractableObject.Target.SelfThenDoctor);	// a tap recharges it first
		Item<DefibrillatorMachine>("defibrillator", "Untagged", InteractableObject.Target.Doctor);
		Item<Computer>("computer", "Computer", InteractableObject.Target.Doctor);
		Item<Sink>("sink", "Sink", InteractableObject.Target.DoctorAndNurse);
		Item<TrashCan>("trashcan", "Trash", InteractableObject.Target.Nurse, t => t.gameObject.AddComponent<TrashHealthMonitor>());
		Item<Pharmacy>("pharmacy", "Pharmacy", InteractableObject.Target.Nurse, ph => ph.readyAudioSource = ph.gameObject.AddComponent<AudioSource>());

		GameObject bar = Prefab("patient-healthbar");
		bar.AddComponent<PatientHealthBar>().healthBarRenderer = bar.AddComponent<MeshRenderer>();
		Register("patient-healthbar", bar);
		GameObject smart = Prefab("patient-smartbar");
		PatientSmartBar sb = smart.AddComponent<PatientSmartBar>();
		sb.healthBarRenderer = smart.AddComponent<MeshRenderer>();
		sb.progressBarRenderer = Make("Progress", smart, 0f, 0f).AddComponent<MeshRenderer>();
		sb.vipRenderer = Make("Vip", smart, 0f, 0f).AddComponent<MeshRenderer>();
		sb.statusIcon = Make("Status", smart, 0f, 0f).AddComponent<PackedSprite>();
		sb.numApplicationsText = Make("Applications", smart, 0f, 0f).AddComponent<SpriteText>();
		PatientMoodBar mood = smart.AddComponent<PatientMoodBar>();
		mood.moodBarRenderer = Make("Mood", smart, 0f, 0f).AddComponent<MeshRenderer>();
		mood.sprite = mood.moodBarRenderer.gameObject.AddComponent<PackedSprite>();
		Register("patient-smartbar", smart);
		GameObject progress = Prefab("temporalprogressbar");	// the timer over an object in use
		TemporalProgressBar tpb = progress.AddComponent<TemporalProgressBar>();
		tpb.frameRenderer = progress.AddComponent<MeshRenderer>();
		tpb.progressBarRenderer = Make("Bar", progress, 0f, 0f).AddComponent<MeshRenderer>();
		Register("temporalprogressbar", progress);
		GameObject reaction = Prefab("reaction");
		reaction.AddComponent<PackedSprite>();
		reaction.AddComponent<PlayerReaction>().iconSizes = new Vector2[4];
		Register("reaction", reaction);

		// the floating feedback (points, coins, XP ...) that FloatyFeedbackManager finds by these names
		foreach (string id in new[] { "Cleanliness+", "Cleanliness-", "Mood+", "Mood-", "XP+", "Coins+", "Coins-", "Lvl+", "XP-OF+",
			"Points+", "Points-", "Action+", "CheckupTool+", "CureTool+", "Discharge", "TrashPoints+", "Adrenaline+" }) {
			GameObject f = Prefab(id);
			FloatyFeedback floaty = f.AddComponent<FloatyFeedback>();
			floaty.mode = FloatyFeedback.ModeEnum.NoMotion;
			floaty.spriteText = Make("Text", f, 0f, 0f).AddComponent<SpriteText>();
			if (id == "Action+") f.AddComponent<FloatyFeedbackActionConfigurator>().notationRenderer = f.AddComponent<MeshRenderer>();
			Register(id, f);
		}

		// every patient of hh2.xml (the illness id is the prefab name)
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(((TextAsset)Resources.Load("hh2", typeof(TextAsset))).text);
		foreach (XmlElement e in doc.GetElementsByTagName("patient"))
			if (e.ParentNode.Name == "patients" && e.GetAttribute("template") != "true" && PrefabManager.instance.Find(e.GetAttribute("id")) == null) {
				RegisterPatient(e.GetAttribute("id"));
				if (e.GetElementsByTagName("contagion").Count > 0) {	// its particles (Contagion.SpawnParticles)
					GameObject particles = Prefab("contagion-" + e.GetAttribute("id"));
					particles.AddComponent<ParticleEmitter>();
					Register(particles.name, particles);
				}
			}
	}

	// A hospital item as its prefab holds it: the component, its hookable id, tap target, pulser and visit spot.
	public static T Item<T>(string id, string tag, InteractableObject.Target target, Action<T> fill = null) where T : PhysicalObject
	{
		if (PrefabManager.instance.Find(id) != null) return PrefabManager.instance.Find(id).GetComponent<T>();
		GameObject go = Prefab(id);
		go.tag = tag;
		go.AddComponent<HookableObject>().id = id;
		go.AddComponent<TransformScalePulser>();
		go.AddComponent<VisitableObject>();
		go.AddComponent<TemporalProgressBarOwner>();
		T item = go.AddComponent<T>();
		InteractableObject tap = typeof(T) == typeof(Bed) ? go.AddComponent<InteractableBedObject>()
			: typeof(T) == typeof(Computer) ? go.AddComponent<InteractableEmailObject>() : go.AddComponent<InteractableObject>();
		tap.target = target;
		Machine machine = item as Machine;
		if (machine != null) machine.id = id;
		if (fill != null) fill(item);
		Register(id, go);
		return item;
	}
}
