/*
 * Drives a healing center scene. On Awake it builds its state in a fixed order: it spawns the
 * virtual goods and glory systems if they are absent, parses a Resources XML into machine and
 * patient definitions, collects the scene's rooms, restores saved room and hook data, and hooks
 * the spawn and removal events for beds, chairs and machines. It then either starts a career day
 * through DayManager and a waiting room, or attaches and runs a scenario driver by component name.
 * At runtime it tracks points and a 0..1 cleanliness value, firing static events when they change,
 * and rescans A* pathing when beds or machines change. It saves hooks and rooms as XML through
 * DataManager on pause or quit.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Globalization;

//game manager for a healing center scene
public class HospitalManager : MonoBehaviour
{
	/// <summary>
	/// Signature for OnPointsChanged, which passes the point total after it has been clamped at
	/// zero.
	/// </summary>
	public delegate void IntValueEventHandler(int value);

	/// <summary>
	/// Signature for OnCleanlinessChanged, which passes the value after it has been clamped to
	/// 0..1.
	/// </summary>
	public delegate void FloatValueEventHandler(float value);

	/// <summary>
	/// Signature for the lifecycle events below; each passes the manager that raises it.
	/// </summary>
	public delegate void HospitalManagerEventHandler(HospitalManager hospitalManager);

	//--------------------------------------------------
	// Data Types
	//--------------------------------------------------
	public enum PulsateMode
	{
		Full,
		None
	}

	//--------------------------------------------------
	// Events
	//--------------------------------------------------
	public static event IntValueEventHandler OnPointsChanged;

	/// <summary>
	/// Raised on every set of Cleanliness, after OnSuperClean when both fire.
	/// </summary>
	public static event FloatValueEventHandler OnCleanlinessChanged;

	/// <summary>
	/// Raised near the end of Awake, after isInitializing is cleared, for listeners that hold no
	/// reference to the manager.
	/// </summary>
	public static event HospitalManagerEventHandler OnHospitalManagerInitialized;

	/// <summary>
	/// Raised from the Cleanliness setter on every set whose clamped result is 1, even when
	/// cleanliness was already 1.
	/// </summary>
	public static event HospitalManagerEventHandler OnSuperClean;

	/// <summary>
	/// Only one of this, OnHospitalLoadedScenario and OnGraveyardLoaded is raised, at the very end
	/// of Awake; a graveyard type takes precedence over the career/scenario split.
	/// </summary>
	public static event HospitalManagerEventHandler OnHospitalLoadedCareer;

	public static event HospitalManagerEventHandler OnHospitalLoadedScenario;

	public static event HospitalManagerEventHandler OnGraveyardLoaded;

	/// <summary>
	/// Backing field for the lazily found singleton; see the instance property.
	/// </summary>
	private static HospitalManager _instance;

	//--------------------------------------------------
	// Data
	//--------------------------------------------------

	private const string VGM_OBJECT_KEY = "hospital";

	//inspector vars
	public string configFile = "hh2";
	/// <summary>
	/// Compared against Graveyard at the end of Awake to choose which loaded event fires.
	/// </summary>
	public Def.HealingCenterType type;
	/// <summary>
	/// Lowercased to build both the DataManager key "scene-&lt;name&gt;" and the scene id written
	/// by Save; Load must see the same name to find saved data.
	/// </summary>
	public string levelName;
	public Def.TierEnum tier;

	/// <summary>
	/// Optional. When it is null, no waiting room is created and no assignment manager is spawned,
	/// because assignments are set up only from the waiting room's validation callback.
	/// </summary>
	public WaitingRoom waitingRoomPrefab;
	/// <summary>
	/// Instantiated only when no object tagged VirtualGoods exists, so one already in the scene is
	/// reused.
	/// </summary>
	public VirtualGoodsManager virtualGoodsSystemPrefab;
	public GloryManager glorySystemPrefab;
	public AssignmentManager assignmentManagerPrefab;

	/// <summary>
	/// Read only in Awake: the day-end gold handler is subscribed in career mode only when this is
	/// true, so changing it later has no effect.
	/// </summary>
	public bool awardGoldBonusEndOfDay = true;
	/// <summary>
	/// Points are divided by this at day end and truncated: 250 points with a divisor of 100 give 2
	/// gold.
	/// </summary>
	public float goldBonusDivisor = 100.0f;

	public bool dirtFloatiesEnabled = true;
	public bool moodFloatiesEnabled = true;
	public bool coinFloatiesEnabled = true;
	public bool pointsFloatiesEnabled = true;
	/// <summary>
	/// Overwritten in Awake with the inverse of GameManager's level-cap flag, so the inspector
	/// value does not survive initialization.
	/// </summary>
	public bool xpFloatiesEnabled = true;

	public float patientSameRoomXPBonus = 1.10f;

	public PulsateMode objectPulsateMode = PulsateMode.Full;

	//misc
	private int points = 0;
	/// <summary>
	/// Kept within 0..1 by the Cleanliness setter; AwardPoints uses it directly as a bonus
	/// fraction.
	/// </summary>
	private float cleanliness = 0;

	private HookManager hookManager;
	private DataManager dataManager;
	private PrefabManager prefabManager;
	/// <summary>
	/// True only for the span of Awake. The spawn and removal handlers read it to skip pathing
	/// rescans, since Awake runs one full scan itself.
	/// </summary>
	private bool isInitializing = false;
	private VirtualGoodsManager vgm;
	private WaitingRoom waitingRoom;

	//rooms
	private Dictionary<string, Room> rooms = new Dictionary<string, Room>();

	//machines
	private Dictionary<string, MachineDef> machineDefs = new Dictionary<string, MachineDef>();

	//patients
	private Dictionary<string, PatientDef> patientDefs = new Dictionary<string, PatientDef> ();

	//patient data defaults for config files that use inheritance
	private Dictionary<string, PatientData> patientDataTemplates = new Dictionary<string, PatientData> (8);

	//spawned hospital objects
	private List<Bed> beds = new List<Bed>(16);
	private List<Chair> chairs = new List<Chair>(8);
	private List<Machine> machines = new List<Machine>(8);
	/// <summary>
	/// Cache of prefab lookups for SpawnHospitalObject, keyed by id; only successful lookups are
	/// stored.
	/// </summary>
	private Dictionary<string, GameObject> hospitalObject = new Dictionary<string, GameObject>();

	//--------------------------------------------------
	// Get / Set
	//--------------------------------------------------
	public static HospitalManager instance { 
		// Unity's overloaded null check also treats a destroyed manager as null, so a stale
		// reference triggers a fresh scene search; with no manager in the scene the getter returns
		// null and searches again on every call.
		get { 
			if (_instance == null)
				_instance = FindObjectOfType(typeof(HospitalManager)) as HospitalManager;
			return _instance; 
		} 
	}

	public bool IsInitializing {
		get {
			return isInitializing;
		}
	}

	//--------------------------------------------------
	// Initialization
	//--------------------------------------------------
	void Awake()
	{

		// Returns early if Awake is re-entered before it has finished; it does not stop a later
		// run once the flag is cleared.
		if (isInitializing)
			return;

		// Set before any bed, chair or machine handler is attached, so objects spawned during the
		// rest of Awake are recorded without starting per-object rescans.
		isInitializing = true;
		hookManager = HookManager.instance;
		dataManager = DataManager.instance;
		prefabManager = PrefabManager.instance;

		//virtual goods
		if (GameObject.FindGameObjectWithTag("VirtualGoods") == null)
		{
			Instantiate(virtualGoodsSystemPrefab, Vector3.zero, Quaternion.identity);
		}

		// Read after the possible Instantiate, so it resolves to the newly created system when
		// none existed.
		vgm = VirtualGoodsManager.instance;

		//glory
		if (GameObject.FindGameObjectWithTag("Glory") == null)
		{
			Instantiate(glorySystemPrefab, Vector3.zero, Quaternion.identity);
		}

		//load data definition xml
		TextAsset xmlAsset = (TextAsset)Resources.Load(configFile, typeof(TextAsset));
		// A missing config leaves the machine and patient dictionaries empty; the error is logged
		// only in the editor.
		if (xmlAsset != null)
		{
			InitializeFromXML(xmlAsset.text);
		}
		else
		{
			if (Application.isEditor)
			{
				Debug.LogError("unable to locate " + configFile + ".xml for healing center manager initialization");
			}
		}

		//init rooms
		foreach(Room room in FindObjectsOfType(typeof(Room)))
		{
			// Dictionary.Add throws on a duplicate room id, so every Room in the scene needs a
			// unique id. This must run before Load, which unlocks rooms by looking them up here.
			rooms.Add(room.id, room);
		}

		//load room data etc
		Load();

		//register for callbacks
		Bed.OnBedSpawned += HandleBedOnBedSpawned;
		// Registered before HookManager.Initialize, so any bed, chair or machine spawned from here
		// on, including during hook initialization, is recorded in the lists.
		Bed.OnBedRemoved += HandleBedOnBedRemoved;
		Chair.OnChairSpawned += HandleChairOnChairSpawned;
		Chair.OnChairRemoved += HandleChairOnChairRemoved;
		Machine.OnMachineSpawned += HandleMachineOnMachineSpawned;
		Machine.OnMachineRemoved += HandleMachineOnMachineRemoved;

		//load hooks data etc
		HookManager.instance.Initialize(this);

		//--------------------------------------------------
		// NOTIFY:
		// sent message to other components before starting...telling them the manager is mostly initialzied
		//--------------------------------------------------
		gameObject.SendMessage("OnInitializePre", this, SendMessageOptions.DontRequireReceiver);

		//waiting patient structures and logic
		if (waitingRoomPrefab != null)
		{
			// The handler removes itself on its first call, so assignments are set up once.
			WaitingRoom.OnPatientsValidated += HandleWaitingRoomOnPatientsValidated;

			waitingRoom = Instantiate(waitingRoomPrefab, Vector3.zero, Quaternion.identity) as WaitingRoom;
			waitingRoom.transform.parent = transform;
			// Initialize runs after the subscription above, so a validation raised during
			// Initialize still reaches the handler.
			waitingRoom.Initialize();
		}

		//set patient moodbar
		PatientMoodBar.SetToNotRender(false);

		//set day to ignore patients
		DayManager dayManager = DayManager.instance;
		if (dayManager != null)
		{
			dayManager.DontCheckIfCenterIsEmpty = false;
			dayManager.DayIsPaused = false;
		}

		//trash health
		trashHealthMonitor = FindObjectOfType (typeof(TrashHealthMonitor)) as TrashHealthMonitor;

		//exit sign
		GameObject exitSignObj = GameObject.FindGameObjectWithTag ("ExitSign");
		if (exitSignObj != null) 
		{
			// exitSign stays null when no object carries the ExitSign tag, and the ExitSign
			// property then returns null.
			exitSign = exitSignObj.GetComponent<ExitSign>();
		}

		// Career mode is chosen when no scenario is selected or its id is empty; otherwise the
		// else branch sees a non-null selectedScenario.
		ScenarioDef selectedScenario = GameManager.instance.SelectedScenario;
		bool inCareerMode = 
			selectedScenario == null || (selectedScenario != null && selectedScenario.id.Length == 0);
		
		// The day and assignment handlers are attached only in career mode. OnDisable removes them
		// unconditionally, which does nothing for handlers that were never added to a C# event.
		if (inCareerMode)
		{
			DayManager.OnDayClockBegan += HandleDayManagerOnDayClockBegan;
			if (awardGoldBonusEndOfDay)
			{
				DayManager.OnDayEnded += HandleDayManagerOnDayEnded;
			}
			AssignmentManager.OnAssignmentCompleted += HandleAssignmentManagerOnAssignmentCompleted;

			//enable waiting patients and start day
			StartCoroutine(StartTheDay());
		}
		else
		{
			// componentName is a type name resolved at runtime by AddComponent; it has to name a
			// ScenarioDriver subclass for the as-cast to yield a usable driver.
			ScenarioDriver scenarioDriver = gameObject.AddComponent(selectedScenario.componentName) as ScenarioDriver;
			scenarioDriver.SetScenario(selectedScenario);
			scenarioDriver.Go();
		}

		//--------------------------------------------------
		// NOTIFY:
		// sent message to other components after starting...telling them the manager is fully initialzied
		//--------------------------------------------------
		gameObject.SendMessage("OnInitializeMain", this, SendMessageOptions.DontRequireReceiver);

		//rescan pathing
		path = FindObjectOfType(typeof(AstarPath)) as AstarPath;
		// One full pathing scan once furniture, hooks and the day or scenario are set up; it
		// stands in for the per-object rescans suppressed while isInitializing was true.
		path.Scan(true);

		//flags
		xpFloatiesEnabled = !GameManager.instance.AtLevelCap;

		//--------------------------------------------------
		// NOTIFY:
		// sent message to other components after ending the initialization process
		//--------------------------------------------------
		gameObject.SendMessage("OnInitializePost", this, SendMessageOptions.DontRequireReceiver);

		// Cleared before the global event, so handlers see a finished manager, and bed or machine
		// changes from now on trigger rescans.
		isInitializing = false;

		//--------------------------------------------------
		// NOTIFY:
		// spew off some global event for components that lack a reference to this instance
		//--------------------------------------------------
		if (OnHospitalManagerInitialized != null)
		{
			OnHospitalManagerInitialized(this);
		}

		if(GameManager.instance.enableMusic)
		{
			GameObject music = PrefabManager.instance.Find("music");
			if( music )
			{
				// The music prefab is instantiated anew each time this scene's manager wakes.
				Instantiate(music);
			}
		}

		if (type == Def.HealingCenterType.Graveyard)
		{
			if (OnGraveyardLoaded != null)
				OnGraveyardLoaded(this);
		}
		else if (inCareerMode)
		{
			if (OnHospitalLoadedCareer != null)
				OnHospitalLoadedCareer(this);
		}
		else
		{
			if (OnHospitalLoadedScenario != null)
				OnHospitalLoadedScenario(this);
		}
	}

	//--------------------------------------------------
	// Callback
	// patient map is available..set up the assignments
	//--------------------------------------------------
	private void HandleWaitingRoomOnPatientsValidated(WaitingRoom waitingRoom)
	{
		// Unsubscribed first, so a later validation from any waiting room does not spawn a second
		// assignment manager.
		WaitingRoom.OnPatientsValidated -= HandleWaitingRoomOnPatientsValidated;

		if (assignmentManagerPrefab != null && waitingRoom != null)
		{
			// The assignments text resource is expected whenever an assignment manager prefab is
			// set, since its text is passed straight to Initialize.
			TextAsset xmlAsset = (TextAsset)Resources.Load("assignments", typeof(TextAsset));

			AssignmentManager assignmentMgr =
				Instantiate(assignmentManagerPrefab, Vector3.zero, Quaternion.identity) as AssignmentManager;
			assignmentMgr.transform.parent = transform;
			assignmentMgr.Initialize(this, waitingRoom, xmlAsset.text);
		}
	}

	/// <summary>
	/// Runs only in career mode: the day starts 5 seconds after Awake, then the waiting room begins
	/// admitting patients and the clock starts.
	/// </summary>
	private IEnumerator StartTheDay()
	{
		//delay a bit before starting the day
		yield return new WaitForSeconds(5.0f);
		// Assignment XP is zeroed here and again when the day clock begins.
		assignmentXPEarned = 0;
		if (waitingRoom != null)
		{
			waitingRoom.Enable(true);
		}

		DayManager dayManager = DayManager.instance;
		if (dayManager != null)
		{
			dayManager.StartNewDay();
		}
	}

	void Start()
	{
		// Start runs after the Awake of every object active at scene load, so pads are analyzed
		// once rooms, furniture and the initial pathing scan are in place.
		PathPadManager.instance.AnalyzePads();
	}

	//cleanup events
	void OnDisable()
	{
		// Covers every static subscription made in Awake except OnPatientsValidated, which removes
		// itself. Static events would otherwise keep calling this component after it is disabled.
		DayManager.OnDayClockBegan -= HandleDayManagerOnDayClockBegan;
		DayManager.OnDayEnded -= HandleDayManagerOnDayEnded;
		Bed.OnBedSpawned -= HandleBedOnBedSpawned;
		Bed.OnBedRemoved -= HandleBedOnBedRemoved;
		Chair.OnChairSpawned -= HandleChairOnChairSpawned;
		Chair.OnChairRemoved -= HandleChairOnChairRemoved;
		Machine.OnMachineSpawned -= HandleMachineOnMachineSpawned;
		Machine.OnMachineRemoved -= HandleMachineOnMachineRemoved;
		AssignmentManager.OnAssignmentCompleted -= HandleAssignmentManagerOnAssignmentCompleted;
	}

	//parse xml and cache data
	private void InitializeFromXML(string xml)
	{
		//parse
		TextReader textReader = new StringReader(xml);
		// Malformed XML throws from Load, and the exception ends Awake at that point.
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.Load(textReader);

		//machine
		XmlNodeList machineNodesList = xmlDocument.GetElementsByTagName("machines");
		// Every machines element anywhere in the document is read, so definitions may be split
		// across several blocks.
		foreach (XmlNode machinesNode in machineNodesList)
		{
			//get machines
			foreach (XmlNode machineNode in machinesNode.ChildNodes)
			{
				if (machineNode.Name == "machine")
				{
					//get id
					XmlAttribute attributeId = machineNode.Attributes["id"];
					// Both id and level are required; a missing one leaves a null attribute, and
					// dereferencing it below throws.
					XmlAttribute attributeLevel = machineNode.Attributes["level"];

					MachineDef machineDef = new MachineDef();
					machineDef.id = attributeId.Value;
					machineDef.level = Convert.ToInt32(attributeLevel.Value);

					//get inner data
					foreach (XmlNode node in machineNode.ChildNodes)
					{
						// Only requires elements of type room are stored, and other types are
						// accepted silently; any other child, XML comments included, logs a
						// warning.
						if (node.Name == "requires")
						{
							XmlAttribute attributeType = node.Attributes["type"];
							XmlAttribute attributeRequireId = node.Attributes["id"];

							if (attributeType.Value == "room")
							{
								machineDef.requiredRooms.Add(attributeRequireId.Value);
							}
						}
						else
						{
							Debug.LogWarning("invalid node in machines block: " + node.Name);
						}
					}

					//cache it for later
					if (machineDefs.ContainsKey(machineDef.id))
					{
						// The first definition for an id wins; later duplicates are logged and
						// dropped.
						Debug.LogWarning("key already exists in machine definitions: " + machineDef.id);
					}
					else
					{
						machineDefs.Add(machineDef.id, machineDef);
					}


				}
				else
				{
					Debug.LogWarning("invalid node in machines block: " + machineNode.Name);
				}
			}
		}

		//patients
		XmlNodeList patientNodesList = xmlDocument.GetElementsByTagName("patients");
		foreach (XmlNode patientsNode in patientNodesList)
		{
			//get patients
			foreach (XmlNode patientNode in patientsNode.ChildNodes)
			{
				if (patientNode.Name == "patient")
				{
					//get id
					XmlAttribute attributeId = patientNode.Attributes["id"];

					//is this patient data a template for other patient data?
					XmlAttribute attributeIsTemplate = patientNode.Attributes ["template"];
					// Convert.ToBoolean accepts true or false in any letter case and throws on
					// other text.
					bool isTemplate = attributeIsTemplate != null && Convert.ToBoolean (attributeIsTemplate.Value);

					// Templates are stored only in patientDataTemplates and not in patientDefs, so
					// GetPatientDef cannot return them.
					if (isTemplate) 
					{
						if (patientDataTemplates.ContainsKey(attributeId.Value))
						{
							Debug.LogError("data template id already defined: " + attributeId.Value);
						}
						else
						{
							// Templates are parsed with an empty patient id, so an illness or
							// contagion they define keeps an empty id unless the inheriting
							// patient declares its own illness or contagion element.
							PatientData templateData = ParsePatientDataXML ("", patientNode, null);
							patientDataTemplates.Add(attributeId.Value, templateData);
						}
					}
					else
					{

						//is this patient managed by a higher power?
						XmlAttribute attributeIsManaged = patientNode.Attributes["managed"];
						//get level
						XmlAttribute attributeLevel = patientNode.Attributes["level"];

						XmlAttribute attributeInherit = patientNode.Attributes ["inherit"];

						// A duplicate patient id makes the final patientDefs.Add throw, unlike
						// machines, where duplicates only warn.
						PatientDef patientDef = new PatientDef();
						patientDef.id = attributeId.Value;

						// managedBy is set only when a managed attribute exists; with managed
						// present but no managedBy, it becomes an empty string.
						if (attributeIsManaged != null)
						{
							patientDef.isManaged = Convert.ToBoolean(attributeIsManaged.Value);

							//managers can be managers themselves
							XmlAttribute attributeManagedBy = patientNode.Attributes["managedBy"];
							if (attributeManagedBy != null)
							{
								patientDef.managedBy = attributeManagedBy.Value;
							}
							else
							{
								patientDef.managedBy = String.Empty;
							}
						}

						// level is required for every non-template patient; a missing attribute
						// throws here.
						patientDef.level = Convert.ToInt32(attributeLevel.Value);

						// Without an inherit attribute, or with an unknown template,
						// patientDef.data is parsed with no template.
						PatientData inheritedPatientData = null;
						// Templates are looked up while parsing, so a template must come earlier
						// in document order than any patient that inherits from it.
						if (attributeInherit != null) 
						{
							string inheritedId = attributeInherit.Value;
							if (patientDataTemplates.ContainsKey (inheritedId)) 
							{
								inheritedPatientData = patientDataTemplates [inheritedId];
							} 
							else if (Application.isEditor) 
							{
								Debug.LogError ("unable to find patient data template: " + inheritedId);
							}
						}
						patientDef.data = ParsePatientDataXML (patientDef.id, patientNode, inheritedPatientData);

						//get inner data
						foreach (XmlNode node in patientNode.ChildNodes)
						{
							// Only requires children matter here; the data elements are read by
							// ParsePatientDataXML, and requires types other than room and machine
							// are ignored.
							if (node.Name == "requires")
							{
								XmlAttribute attributeType = node.Attributes["type"];
								XmlAttribute attributeRequireId = node.Attributes["id"];

								if (attributeType.Value == "room")
								{
									patientDef.requiredRooms.Add(attributeRequireId.Value);
								}
								else if (attributeType.Value == "machine")
								{
									patientDef.requiredMachines.Add(attributeRequireId.Value);
								}
							}
						}

						//cache it for later
						patientDefs.Add(patientDef.id, patientDef);
					}


				}
				else
				{
					// Names starting with # are XML text and comment nodes, which are skipped
					// quietly.
					if (!patientNode.Name.StartsWith("#"))
					{
						if (Application.isEditor)
						{
							Debug.LogWarning("invalid node in patient block: " + patientNode.Name);
						}
					}
				}
			}
		}
	}

	//parse a patient data xml node
	private PatientData ParsePatientDataXML(string patientId, XmlNode patientNode, PatientData inheritedPatientData)
	{
		// Inheritance copies the template first, and each element present on this node overwrites
		// fields; elements absent here keep the template's values.
		PatientData patientData = 
			inheritedPatientData != null ? inheritedPatientData.Copy () : new PatientData();

		//get inner data
		foreach (XmlNode node in patientNode.ChildNodes)
		{
			if (node.Name == "tier")
			{
				// Enum.Parse is case-sensitive and throws on a name that is not in Def.TierEnum.
				patientData.tier = (Def.TierEnum)Enum.Parse(typeof(Def.TierEnum), node.InnerText);
			}
			//illness
			else if (node.Name == "illness")
			{
				// An inherited illness is reused, so only the child elements given here change it
				// and the other fields keep their inherited values.
				Illness ill = patientData.illness != null ? 
					patientData.illness : 
					new Illness();

				// Overwritten with this node's id even when the illness came from a template;
				// templates pass an empty id.
				ill.id = patientId; // == this.id which will also be the name of the spawned prefab!

				foreach (XmlNode illnessNode in node.ChildNodes)
				{
					if (illnessNode.Name == "damage")
					{
						ill.damage = Convert.ToSingle(illnessNode.InnerText, CultureInfo.InvariantCulture);
					}
					else if (illnessNode.Name == "damage_rate")
					{
						ill.damageRate = Convert.ToSingle(illnessNode.InnerText, CultureInfo.InvariantCulture);
					}
					else if (illnessNode.Name == "dirt")
					{
						ill.dirt = Convert.ToSingle(illnessNode.InnerText, CultureInfo.InvariantCulture);
					}
					else if (illnessNode.Name == "checkup_time")
					{
						ill.checkupTime = Convert.ToSingle(illnessNode.InnerText, CultureInfo.InvariantCulture);
					}
					else if (illnessNode.Name == "cure_time")
					{
						ill.cureTime = Convert.ToSingle(illnessNode.InnerText, CultureInfo.InvariantCulture);
					}
					else if (illnessNode.Name == "required_machines")
					{
						// A required_machines element replaces the whole inherited array rather
						// than merging into it; an empty element yields an empty array.
						List<RequiredMachineDef> requiredMachines = new List<RequiredMachineDef>(2);
						foreach (XmlNode requiredMachineNode in illnessNode.ChildNodes)
						{
							// Every child of required_machines adds one entry; a missing id or
							// diagnosis_time child leaves that field at its default.
							RequiredMachineDef requiredMachine = new RequiredMachineDef ();

							foreach (XmlNode machineNode in requiredMachineNode.ChildNodes) 
							{
								if (machineNode.Name == "id") 
								{
									requiredMachine.machineId = machineNode.InnerText;
								} 
								else if (machineNode.Name == "diagnosis_time") 
								{
									requiredMachine.diagnosisTime = Convert.ToSingle(machineNode.InnerText, CultureInfo.InvariantCulture);
								}
							}

							requiredMachines.Add(requiredMachine);
						}
						ill.requiredMachines = requiredMachines.ToArray();
					}
					else if (illnessNode.Name == "contagion") 
					{
						// A contagion element builds a fresh Contagion, so inherited contagion
						// values are discarded rather than overridden field by field.
						ill.contagion = new Contagion();
						ill.contagion.illness = patientId;

						foreach (XmlNode contagionNode in illnessNode.ChildNodes) 
						{
							if (contagionNode.Name == "threat") 
							{
								ill.contagion.threat = Convert.ToSingle(contagionNode.InnerText, CultureInfo.InvariantCulture);
							} 
							else if (contagionNode.Name == "strength") 
							{
								ill.contagion.strength = Convert.ToSingle(contagionNode.InnerText, CultureInfo.InvariantCulture);
							} 
							else if (contagionNode.Name == "damage") 
							{
								ill.contagion.damage = Convert.ToSingle(contagionNode.InnerText, CultureInfo.InvariantCulture);
							} 
							else if (contagionNode.Name == "particles") 
							{
								ill.contagion.particles = contagionNode.InnerText;
							}
						}
					}
				}

				//no requirements specified, set default
				if (ill.requiredMachines == null)
				{
					ill.requiredMachines = new RequiredMachineDef[0];
				}

				patientData.illness = ill;
			}
			else if (node.Name == "resilience")
			{
				foreach (XmlNode resilienceNode in node.ChildNodes)
				{
					if (resilienceNode.Name == "default_immunity")
					{
						patientData.defaultImmunity = Convert.ToSingle(resilienceNode.InnerText, CultureInfo.InvariantCulture);
					}
					else if (resilienceNode.Name == "default_constitution")
					{
						patientData.defaultConstitution = Convert.ToSingle(resilienceNode.InnerText, CultureInfo.InvariantCulture);
					}
				}
			}
			//medicine
			else if (node.Name == "medicines") 
			{
				// Medicines merge by position: the n-th child edits the n-th inherited medicine,
				// and children beyond the inherited count are appended. With two inherited
				// medicines and three children, the first two are edited and a third is added.
				List<Medicine> medicines = patientData.medicine != null? 
					new List<Medicine>(patientData.medicine) : 
						new List<Medicine>(4);

				int medicineCount = 0;
				foreach (XmlNode medicinesNode in node.ChildNodes) 
				{
					bool newEntry = medicines.Count <= medicineCount;

					Medicine medicine = newEntry ? new Medicine() : medicines [medicineCount];
					medicineCount++;

					if (medicinesNode.Name == "medicine")
					{
						foreach (XmlNode medicineNode in medicinesNode.ChildNodes) 
						{
							if (medicineNode.Name == "id") 
							{
								medicine.id = medicineNode.InnerText;
							} 
							else if (medicineNode.Name == "preparation_time") 
							{
								medicine.preparationTime = Convert.ToSingle(medicineNode.InnerText, CultureInfo.InvariantCulture);
							} 
							else if (medicineNode.Name == "num_applications") 
							{
								medicine.numRequiredApplications = Convert.ToInt32(medicineNode.InnerText);
							}
							else if (medicineNode.Name == "instant_heal_amount") 
							{
								medicine.instantHealAmount = Convert.ToSingle(medicineNode.InnerText, CultureInfo.InvariantCulture);
							} 
							else if (medicineNode.Name == "periodic_heal_amount") 
							{
								medicine.periodicHealAmount = Convert.ToSingle(medicineNode.InnerText, CultureInfo.InvariantCulture);
							} 
							else if (medicineNode.Name == "periodic_heal_rate") 
							{
								medicine.healRate = Convert.ToSingle(medicineNode.InnerText, CultureInfo.InvariantCulture);
							}
						}
					}

					//add it to the list if necessary
					if (newEntry)
					{
						medicines.Add(medicine);
					}
				}

				patientData.medicine = medicines.ToArray();
			}
			//cardiac arrest
			else if (node.Name == "cardiac_arrest") 
			{
				foreach (XmlNode cardiacArrestNode in node.ChildNodes) 
				{
					if (cardiacArrestNode.Name == "can") 
					{
						patientData.canCardiacArrest = Convert.ToBoolean (cardiacArrestNode.InnerText);
					} 
					else if (cardiacArrestNode.Name == "max") 
					{
						patientData.maxCardiacArrestCount = Convert.ToInt32(cardiacArrestNode.InnerText);
					} 
					else if (cardiacArrestNode.Name == "time") 
					{
						patientData.cardiacArrestTime = Convert.ToSingle(cardiacArrestNode.InnerText, CultureInfo.InvariantCulture);
					} 
					else if (cardiacArrestNode.Name == "heal_amount") 
					{
						patientData.cardiacArrestHealAmount = Convert.ToSingle(cardiacArrestNode.InnerText, CultureInfo.InvariantCulture);
					}
				}
			}

			//health start
			else if (node.Name == "health_start")
			{
				foreach (XmlNode healthStartNode in node.ChildNodes)
				{
					if (healthStartNode.Name == "min")
					{
						patientData.startingHealthMin = Convert.ToSingle(healthStartNode.InnerText, CultureInfo.InvariantCulture);
					}
					else if (healthStartNode.Name == "max")
					{
						patientData.startingHealthMax = Convert.ToSingle(healthStartNode.InnerText, CultureInfo.InvariantCulture);
					}
				}
			}//mood
			else if (node.Name == "mood")
			{
				foreach (XmlNode moodNode in node.ChildNodes)
				{
					if (moodNode.Name == "start_min")
					{
						patientData.startingMoodMin = Convert.ToSingle(moodNode.InnerText, CultureInfo.InvariantCulture);
					}
					else if (moodNode.Name == "start_max")
					{
						patientData.startingMoodMax = Convert.ToSingle(moodNode.InnerText, CultureInfo.InvariantCulture);
					}
					else if (moodNode.Name == "adjust_waiting")
					{
						patientData.moodAdjustWaiting = Convert.ToSingle(moodNode.InnerText, CultureInfo.InvariantCulture);
					}
					else if (moodNode.Name == "adjust_before_recovery")
					{
						patientData.moodAdjustBeforeRecovery = Convert.ToSingle(moodNode.InnerText, CultureInfo.InvariantCulture);
					}
					else if (moodNode.Name == "adjust_per_state")
					{
						patientData.moodAdjustPerState = Convert.ToSingle(moodNode.InnerText, CultureInfo.InvariantCulture);
					}
				}
			}//points award
			else if (node.Name == "points_award")
			{
				// The award and penalty values go through Convert.ToInt32, so decimal text such as
				// 2.5 throws a FormatException.
				patientData.pointsAward = Convert.ToInt32(node.InnerText);
			}//xp award
			else if (node.Name == "xp_award")
			{
				patientData.xpAward = Convert.ToInt32(node.InnerText);
			}//currency award
			else if (node.Name == "currency_award")
			{
				patientData.currencyAward = Convert.ToInt32(node.InnerText);
			}//denying info
			else if (node.Name == "can_deny")
			{
				patientData.canDeny = Convert.ToBoolean(node.InnerText);
			}
			else if (node.Name == "deny_points_penalty")
			{
				patientData.denyPointsPenalty = Convert.ToInt32(node.InnerText);
			}//flammable
			else if (node.Name == "flammable")
			{
				patientData.flammable = Convert.ToBoolean(node.InnerText);
			}//shockable
			else if (node.Name == "shockable")
			{
				patientData.shockable = Convert.ToBoolean(node.InnerText);
			}
			else if (node.Name == "score_perf_bias_min") 
			{
				patientData.scorePerfBiasMin = Convert.ToSingle(node.InnerText, CultureInfo.InvariantCulture);
			}
			else if (node.Name == "score_perf_bias_max") 
			{
				patientData.scorePerfBiasMax = Convert.ToSingle(node.InnerText, CultureInfo.InvariantCulture);
			}
		}

		return patientData;
	}

	public PatientDef GetPatientDef(string id)
	{
		// Throws KeyNotFoundException for an unknown id, and for a template id, since templates
		// are not stored here.
		return patientDefs[id];
	}

	//--------------------------------------------------
	// cached access to specific game objects
	//--------------------------------------------------
	public Doctor Doctor
	{
		get
		{
			// Found once and cached; Unity's null check repeats the search if the cached doctor is
			// destroyed.
			if (doctor == null)
				doctor = FindObjectOfType (typeof(Doctor)) as Doctor;
			return doctor;
		}
	}

	public Nurse Nurse
	{
		get
		{
			if (nurse == null)
				nurse = FindObjectOfType (typeof(Nurse)) as Nurse;
			return nurse;
		}
	}

	private Doctor doctor;
	private Nurse nurse;
	private TrashHealthMonitor trashHealthMonitor;
	private ExitSign exitSign;

	//--------------------------------------------------
	// get exit sign
	//--------------------------------------------------
	public ExitSign ExitSign
	{
		get
		{
			return exitSign;
		}
	}

	//--------------------------------------------------
	// get num points accumulated for this day
	//--------------------------------------------------
	public int Points 
	{
		get
		{
			return points;
		}
		set
		{
			// Clamped so the total never goes negative: setting -20 stores 0. The event fires on
			// every set, even when the value is unchanged.
			points = Mathf.Max(0, value);
			if (OnPointsChanged != null)
			{
				OnPointsChanged(points);
			}
		}
	}

	//--------------------------------------------------
	// awardpoints for patient completion - considers the overall cleanliness level
	//--------------------------------------------------
	public int AwardPoints(int baseAmount)
	{
		// Cleanliness acts as a bonus fraction: a base of 100 at cleanliness 0.5 gives 150. The
		// cast truncates, so a base of 3 at 0.5 gives 4 rather than 4.5.
		int rewardAmount = (int) (baseAmount * (1.0f + cleanliness));
		Points += rewardAmount;

		return rewardAmount;
	}

	public int AwardPoints(int baseAmount, float lowestHealth)
	{
		// Adds a bonus for patients who fell below half health: base 100, cleanliness 0.5 and
		// lowest health 0.25 give 100 × 1.75 = 175. At a lowest health of 0.5 or more the extra
		// term is zero.
		int rewardAmount = (int) (baseAmount * (1.0f + (cleanliness + Mathf.Max(0.0f, 0.5f - lowestHealth))));
		Points += rewardAmount;

		return rewardAmount;
	}

	/// <summary>
	/// Each pair goes through the two-argument overload, so Points and OnPointsChanged update once
	/// per entry; lowestHealth needs at least as many entries as baseAmount, or the indexing
	/// throws.
	/// </summary>
	public int AwardPoints(int[] baseAmount, float[] lowestHealth)
	{
		int rewardAmount = 0;

		for (int i = 0; i < baseAmount.Length; i++)
		{	
			rewardAmount += AwardPoints (baseAmount [i], lowestHealth [i]);
		}

		return rewardAmount;
	}

	//--------------------------------------------------
	// daymanager day clock has started
	//--------------------------------------------------
	private void HandleDayManagerOnDayClockBegan (DayManager dayManager)
	{
		//reset points
		Points = 0;
		// Assignment XP is counted per day; it is also zeroed in StartTheDay.
		assignmentXPEarned = 0;
	}

	//--------------------------------------------------
	// daymanager day has ended
	//--------------------------------------------------
	private void HandleDayManagerOnDayEnded(DayManager dayManager)
	{
		//reward some gold for the day
		int bonusAmount = (int) (points / goldBonusDivisor);

		//add the bonus currency
		int currencyEarned =  GameManager.instance.AwardCurrency(bonusAmount, 0f);

		//spawn a floaty feedback that shows the gold earned
		FloatyFeedback floatyFeedback = FloatyFeedbackManager.instance.SpawnFeedback (
			FloatyFeedbackManager.DirectionEnum.Positive,
			FloatyFeedbackManager.TypeEnum.Currency,
			gameObject, global::Doctor.instance.gameObject);
		// The floaty shows the value returned by AwardCurrency rather than bonusAmount; when no
		// feedback is spawned, the currency is still awarded.
		if (floatyFeedback != null)
		{
			floatyFeedback.SetText(currencyEarned.ToString());
		}
	}

	//--------------------------------------------------
	// Get / Set how "dirty" the healing center is on the inverse scale from 0-1 ...
	// by inverse, I mean that:
	// 0 - the center is BAD at the moment (things are really dirty or cluttered or it smells in here)
	// 1 - the center is burn-in level clean ok maybe not that bad, but it's really clean. will make things better :)
	//--------------------------------------------------
	public float Cleanliness 
	{
		get
		{
			return cleanliness;
		}
		set
		{
			//reset cleanliness and notify
			cleanliness = Mathf.Clamp01(value);

			// Checked after clamping, so any set to 1 or more raises OnSuperClean.
			if (cleanliness >= 1.0f && OnSuperClean != null)
			{
				OnSuperClean(this);
			}
			if (OnCleanlinessChanged != null)
			{
				OnCleanlinessChanged(cleanliness);
			}
		}
	}

	//--------------------------------------------------
	// Alter the cleanliness
	//--------------------------------------------------
	public int AlterCleanliness(float amount)
	{
		float startCleanliness = Cleanliness;
		// Positive amounts lower cleanliness and negative amounts raise it.
		Cleanliness = Cleanliness - amount;
		// The drop is scaled by 101 and truncated: from 0.8 with amount 0.3, cleanliness becomes
		// 0.5 and the result is 30. Clamping caps it: from 0.1 with amount 0.5 the result is 10,
		// and a negative amount gives a negative result.
		return (int)((startCleanliness - Cleanliness) * 101);
	}

	//--------------------------------------------------
	// chair spawn callback
	//--------------------------------------------------
	private void HandleChairOnChairSpawned(Chair chair)
	{
		// Duplicate spawns are ignored. Chair changes never trigger a pathing rescan, unlike bed
		// and machine changes.
		if (!chairs.Contains(chair))
		{
			chairs.Add(chair);
		}
	}

	//--------------------------------------------------
	// chair removed callback
	//--------------------------------------------------
	private void HandleChairOnChairRemoved(Chair chair)
	{
		if (chairs.Contains(chair))
		{
			chairs.Remove(chair);
		}
	}

	//--------------------------------------------------
	// bed spawn callback
	//--------------------------------------------------
	private void HandleBedOnBedSpawned(Bed bed)
	{
		if (!beds.Contains(bed))
		{
			beds.Add(bed);

			// Rescans only when a bed was actually added and Awake has finished; during Awake the
			// single full scan covers it.
			if (!isInitializing)
			{
				StartCoroutine(RescanPathing());
			}
		}
	}

	private IEnumerator RescanPathing()
	{
		// Every scale pulser is paused for the whole scan and resumed one frame after it, so
		// nothing pulses while the graph is rebuilt.
		TransformScalePulser[] pulsers = FindObjectsOfType (typeof(TransformScalePulser)) as TransformScalePulser[];

		foreach (TransformScalePulser pulser in pulsers) 
		{
			pulser.Pause (true, true);
		}

		// Defers the scan until after this frame's updates, so the change that started the rescan
		// is in place first.
		yield return new WaitForEndOfFrame();
		path.Scan();
		yield return new WaitForEndOfFrame();

		foreach (TransformScalePulser pulser in pulsers) 
		{
			pulser.Resume ();
		}
	}

	//--------------------------------------------------
	// bed removed callback
	//--------------------------------------------------
	private void HandleBedOnBedRemoved(Bed bed)
	{
		if (beds.Contains(bed))
		{
			beds.Remove(bed);

			if (!isInitializing)
			{
				StartCoroutine(RescanPathing());
			}
		}
	}

	//--------------------------------------------------
	// machine removed callback
	//--------------------------------------------------
	private void HandleMachineOnMachineRemoved(Machine machine)
	{
		if (machines.Contains(machine))
		{
			machines.Remove(machine);

			if (!isInitializing)
			{
				StartCoroutine(RescanPathing());
			}
		}
	}

	//--------------------------------------------------
	// machine spawn callback
	//--------------------------------------------------
	private void HandleMachineOnMachineSpawned(Machine machine)
	{
		if (!machines.Contains(machine))
		{
			machines.Add(machine);

			if (!isInitializing)
			{
				StartCoroutine(RescanPathing());
			}
		}
	}

	//--------------------------------------------------
	// beds list accessor
	//--------------------------------------------------
	public List<Bed> Beds
	{
		get
		{
			return beds;
		}
	}

	//--------------------------------------------------
	// chairs list accessor
	//--------------------------------------------------
	public List<Chair> Chairs
	{
		get
		{
			return chairs;
		}
	}

	//--------------------------------------------------
	// machines list accessor
	//--------------------------------------------------
	public List<Machine> Machines
	{
		get
		{
			return machines;
		}
	}

	//--------------------------------------------------
	// spawns a gameobject from the hospital objects library on the "hospital" key in prefabs
	//--------------------------------------------------
	public GameObject SpawnHospitalObject(string id, Transform parent)
	{
		GameObject spawnObject = null;

		// Lookup order is this cache, then PrefabManager, then the virtual goods resources under
		// the hospital key. A miss in both is not cached, so it is retried and logged on each
		// call.
		if (hospitalObject.ContainsKey(id))
		{
			spawnObject = hospitalObject[id];
		}
		else
		{
			if (prefabManager != null)
			{
				spawnObject = prefabManager.Find(id);
			}

			if (spawnObject == null)
			{
				spawnObject = vgm.FindGameObjectResourceByName(id, VGM_OBJECT_KEY);
			}

			if (spawnObject != null)
			{
				hospitalObject.Add(id, spawnObject);
			}
		}

		// The instance is created at the parent's position with identity rotation and then
		// parented; parent must not be null.
		if (spawnObject != null)
		{
			//spawn and set parent
			GameObject instance = Instantiate(spawnObject, parent.position, Quaternion.identity) as GameObject;

			//set to healing center
			instance.transform.parent = parent;

			return instance;
		}
		else
		{
			Debug.LogError("unable to locate game object resource by name: " + VGM_OBJECT_KEY + ", id=" + id);
		}

		return null;
	}

	private void HandleAssignmentManagerOnAssignmentCompleted(AssignmentManager manager, AssignmentDef def)
	{
		// Summed per day; it is reset when the day clock begins and in StartTheDay, and it is
		// subscribed only in career mode.
		assignmentXPEarned += def.xpReward;
	}

	private int assignmentXPEarned;
	public int AssignmentXPEarned
	{
		get {
			return assignmentXPEarned;
		}
	}

	//--------------------------------------------------
	// read only property that determines if the center is empty
	//--------------------------------------------------
	public bool HospitalIsEmpty
	{
		get
		{
			//check chairs
			foreach (Chair chair in chairs)
			{
				// The center counts as empty only when no chair holds a patient and no bed reports
				// full; with no chairs or beds it is empty.
				if (chair.Patient != null)
				{
					return false;
				}
			}

			//check beds
			foreach (Bed bed in beds)
			{
				if (bed.IsFull)
				{
					return false;
				}
			}

			return true;
		}
	}

	//--------------------------------------------------
	// accessor for the trash healthmonitor
	//--------------------------------------------------
	public TrashHealthMonitor TrashHealthMonitor
	{
		get
		{
			return trashHealthMonitor;
		}
	}

	//--------------------------------------------------
	// accessor for collection of known rooms
	//--------------------------------------------------
	public ICollection<Room> Rooms
	{
		get
		{
			return rooms.Values;
		}
	}

	//--------------------------------------------------
	// given an id for a room, returns whether the healing center has unlocked it or not
	//--------------------------------------------------
	public bool HasUnlockedRoom(string roomId)
	{
		// An id with no matching room returns false rather than throwing.
		foreach(Room room in rooms.Values)
		{
			if (room.id == roomId)
			{
				return room.unlocked;
			}
		}
		return false;
	}

	//--------------------------------------------------
	// handle OS level notifications
	//--------------------------------------------------
	private void OnApplicationPause()
	{
		// Saving on both pause and quit keeps room and hook state current on platforms that
		// suspend the app without quitting.
		Save();
	}

	private void OnApplicationQuit()
	{
		Save();
	}

	//--------------------------------------------------
	// save healing center level data
	//--------------------------------------------------
	public void Save()
	{
		//determine need for hook manager
		if (hookManager == null)
		{
			hookManager = HookManager.instance;
		}

		if (dataManager == null)
		{
			dataManager = DataManager.instance;
		}

		// Every key in HookData must also exist in Hooks, because hooks[key] below throws
		// otherwise.
		Dictionary<string, string> hd = hookManager.HookData;
		Dictionary<string, Hook> hooks = hookManager.Hooks;

		StringBuilder builder = new StringBuilder();
		// The XML is built as text with no escaping, so ids and item values must not contain
		// quotes, angle brackets or ampersands if Load is to parse them back.
		builder.AppendFormat("<scene id=\"{0}\">", levelName.ToLower());

		//hooks
		builder.Append("<hooks>");
		foreach(string key in hd.Keys)
		{
			//dont save frozen data since the user cant change it
			if (!hooks[key].frozen)
			{
				builder.AppendFormat("<hook id=\"{0}\" item=\"{1}\"/>", key, hd[key]);
			}
		}
		builder.Append("</hooks>");

		//rooms
		builder.Append("<rooms>");
		foreach(Room room in rooms.Values)
		{
			if (room.persistent)
			{
				// The bool formats as True or False, which Convert.ToBoolean in Load reads back.
				// Only persistent rooms are written, so the others return to their scene state on
				// each load.
				builder.AppendFormat("<room id=\"{0}\" unlocked=\"{1}\"/>", room.id, room.unlocked);
			}
		}
		builder.Append("</rooms>");

		builder.Append("</scene>");

		// Stored under the same key that Load reads, so a changed levelName starts without saved
		// data.
		dataManager.SetData("scene-" + levelName.ToLower(), builder.ToString());
		
		if (Application.isEditor)
		{
			Debug.Log("hook data persisted");
		}
	}

	//--------------------------------------------------
	// loading healing center level data
	//--------------------------------------------------
	public void Load()
	{
		//determine need for hook manager
		if (hookManager == null)
		{
			hookManager = HookManager.instance;
		}

		if (dataManager == null)
		{
			dataManager = DataManager.instance;
		}

		// Called from Awake after the rooms are collected and before HookManager.Initialize; empty
		// data means nothing has been saved, and hooks and rooms keep their scene defaults.
		string loadedData = dataManager.GetData("scene-" + levelName.ToLower());

		//is there previously saved data?
		if (loadedData.Length > 0)
		{
			//parse
			TextReader textReader = new StringReader(loadedData);
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.Load(textReader);

			//hooks
			XmlNodeList hooksNodesList = xmlDocument.GetElementsByTagName("hooks");
			foreach (XmlNode hooksNode in hooksNodesList)
			{
				foreach(XmlNode node in hooksNode.ChildNodes)
				{
					if (node.Name == "hook")
					{
						XmlAttribute attributeId = node.Attributes["id"];
						XmlAttribute attributeItem = node.Attributes["item"];
		
						// Hook items are restored here, before HookManager.Initialize runs in
						// Awake.
						hookManager.SetHookItemId(attributeId.Value, attributeItem.Value);
					}
					else
					{
						if (Application.isEditor)
						{
							Debug.LogError("invalid node in hooks block: " + node.Name);
						}
					}
				}
			}

			//rooms
			XmlNodeList roomsNodesList = xmlDocument.GetElementsByTagName("rooms");
			foreach (XmlNode roomsNode in roomsNodesList)
			{
				foreach(XmlNode node in roomsNode.ChildNodes)
				{
					if (node.Name == "room")
					{
						XmlAttribute attributeId = node.Attributes["id"];
						XmlAttribute attributeunlocked = node.Attributes["unlocked"];
						
						// A saved room missing from the scene is logged and skipped rather than
						// ending the load.
						if (rooms.ContainsKey(attributeId.Value))
						{
							Room room = rooms[attributeId.Value];
							room.unlocked = Convert.ToBoolean(attributeunlocked.Value);
						}
						else
						{
							Debug.LogError("unable to locate room in order to load it's data: " + attributeId.Value);
						}
					}
					else
					{
						if (Application.isEditor)
						{
							Debug.LogError("invalid node in hooks block: " + node.Name);
						}
					}
				}
			}
		}
	}

	//--------------------------------------------------
	// auto generate all visitable objects
	//--------------------------------------------------
	public void GenerateVisitableObjects()
	{
		// Rebuilds from scratch: beds and machines first, then the trash can, computer and sink
		// when they exist.
		if (visitableObjects == null)
		{
			visitableObjects = new List<VisitableObject>(16);
		}

		visitableObjects.Clear();

		foreach(Bed bed in beds)
		{
			visitableObjects.Add(bed.GetComponent(typeof(VisitableObject)) as VisitableObject);
		}

		foreach(Machine machine in machines)
		{
			visitableObjects.Add(machine.GetComponent(typeof(VisitableObject)) as VisitableObject);
		}

		if (TrashCan.instance != null)
		{
			visitableObjects.Add(TrashCan.instance.GetComponent(typeof(VisitableObject)) as VisitableObject);
		}

		GameObject computerObj = GameObject.FindGameObjectWithTag("Computer");
		if (computerObj != null)
		{
			visitableObjects.Add(computerObj.GetComponent(typeof(VisitableObject)) as VisitableObject);
		}

		GameObject sinkObj = GameObject.FindGameObjectWithTag("Sink");
		if (sinkObj != null)
		{
			visitableObjects.Add(sinkObj.GetComponent(typeof(VisitableObject)) as VisitableObject);
		}
	}

	//--------------------------------------------------
	// read only - quick accesor to visitable objects
	//--------------------------------------------------
	public List<VisitableObject> VisitableObjects
	{
		get
		{
			// Built lazily on first access only; later bed or machine changes are not reflected
			// until GenerateVisitableObjects is called again.
			if (visitableObjects == null)
			{
				GenerateVisitableObjects();
			}
			return visitableObjects;
		}
	}

	//visitables
	private List<VisitableObject> visitableObjects;
	/// <summary>
	/// Found and fully scanned in Awake; RescanPathing reuses it for later scans.
	/// </summary>
	private AstarPath path;


}
