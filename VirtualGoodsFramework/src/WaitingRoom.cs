/*
 * Loads patient spawn settings for the current hospital type from an XML resource and sorts the
 * patient entries into valid and invalid lists by player level, machines present and unlocked
 * rooms. It seats randomly or explicitly chosen patients in empty chairs. Initialize, called
 * directly or from OnInitializePost when autoInitialize is set, gathers machines, parses the XML
 * once, sets up chairs and schedules ValidatePatients two seconds later. ValidatePatients runs
 * again after chair or machine changes (once the XML has loaded) and on every level-up. It
 * rebuilds the cumulative chance bands in spawnablePatients that the random spawn methods read,
 * and each seated or free-standing spawn is announced through OnPatientSpawned.
 */
using UnityEngine;

using System;
using System.Xml;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;


public class WaitingRoom : MonoBehaviour
{
	public delegate void WaitingRoomEventHandler (WaitingRoom waitingRoom);
	public delegate void PatientEventHandler(Patient patient);
	
	public static event WaitingRoomEventHandler OnWaitingRoomInitialized;
	public static event WaitingRoomEventHandler OnPatientsValidated;
	public static event PatientEventHandler OnPatientSpawned;
	
	/// <summary>
	/// One patient entry read from the config file or passed to OverrideWaitingRoom; its tns
	/// counter and chance band are changed in place by ValidatePatients and the random spawn
	/// methods.
	/// </summary>
	[System.Serializable]
	public class WaitingRoomPatientDef
	{
		public string id;						// unique id of patient (as defined in def file)
		public float points;					// arbitrary representation of difficulty (more points means more often)
		public int maxtns;						// maximum number of spawns attempts before "forcing"
		public bool autospawn = false;			// should we spawn patients without user interaction?
		public bool ignoreLevel = false;		// should we spawn patients that are higher level than the player?
		/// <summary>
		/// Raised once per spawn attempt for an autospawn entry with maxtns above zero, and reset
		/// to 0 whenever the entry spawns, whether forced or by chance.
		/// </summary>
		public int tns = 0;						// tns == times_not_spawned : keeps track of how long it has been since we've tried to spawn this particular patient
		/// <summary>
		/// Both bounds are rewritten by ValidatePatients; only chanceTop is read when choosing a
		/// patient.
		/// </summary>
		public float chanceBot = 0f;			// %chance between 'bot' and 'top'
		public float chanceTop = 0f;			// %chance between 'bot' and 'top'
		public PatientDef def;	
	}
	
	public string configFile = "hh2";
	public bool autoInitialize = true;
	public bool autoSpawnPatients = true;
	public float maxInitialAutoSpawnDelay = 2f;
	public float minInitialAutoSpawnDelay = 0f;
	
	/// <summary>
	/// Set once the config has parsed; it stops Initialize from parsing again and gates the
	/// revalidation done by the chair and machine handlers.
	/// </summary>
	private bool xmlInitialized = false;
	/// <summary>
	/// Multiplies waitingRatio in the WaitingRatio property; it starts at 1 and is changed only
	/// through DifficultyBias.
	/// </summary>
	private float difficultyBias = 1f;
	
	public bool isAutomatic;
	
	private HospitalManager hm;
	private GameManager gm;
	
	// Dictionary of all the machines pointers
	private Dictionary<string, Machine> machines = new Dictionary<string, Machine>(16);
	
	/// <summary>
	/// Read from the matching hospital node of the config and exposed only through the read-only
	/// properties below.
	/// </summary>
	private float minChairPoll;
	private float maxChairPoll;
	private float waitingRatio;
	private float totalPoints;
	
	/// <summary>
	/// Last value passed to Enable, reapplied to chairs that spawn later.
	/// </summary>
	private bool isEnabled = false;
	
	/// <summary>
	/// Every parsed entry starts in invalidPatients; ValidatePatients moves entries between the two
	/// lists, and spawnablePatients holds the valid ones keyed by chanceTop in ascending order.
	/// </summary>
	private List<WaitingRoomPatientDef> validPatients = new List<WaitingRoomPatientDef>(32);
	private List<WaitingRoomPatientDef> invalidPatients = new List<WaitingRoomPatientDef>(32);
	private SortedList<float, WaitingRoomPatientDef> spawnablePatients = new SortedList<float, WaitingRoomPatientDef>(32);
	
	// external objects
	private WaitingRoomAutomator automator;
	
	private Music music;
	
	#region singleton
	private static WaitingRoom _instance;

	/// <summary>
	/// Looks the room up lazily in the scene and warns only on the first failed lookup; it returns
	/// null while none exists.
	/// </summary>
	public static WaitingRoom instance
	{
		get 
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(WaitingRoom)) as WaitingRoom;
				if(_instance == null && !warned)
				{
					warned = true;
					Debug.LogWarning("unable to locate WaitingRoom in scene");
				}
			}
			return _instance;
		}
	}
	
	private static bool warned = false;
	#endregion// singleton stuff
	
	#region unity methods
	// Use this for initialization
	void Awake ()
	{
		// The automator may be absent, which IsAutomatic allows for.
		automator = GetComponent(typeof(WaitingRoomAutomator)) as WaitingRoomAutomator;
		gm = GameManager.instance;
	}
	
	void Start()
	{
		// Music is optional and is used only to lower the volume while the death sound plays.
		GameObject go = GameObject.FindGameObjectWithTag("Music");
		if(go)
		{
			music = go.GetComponent<Music>();
		}
	}
	
	void OnEnable()
	{
		Chair.OnChairSpawned += HandleChairOnChairSpawned;
		Chair.OnChairRemoved += HandleChairOnChairRemoved;
		
		Machine.OnMachineSpawned += HandleMachineOnMachineSpawned;
		Machine.OnMachineRemoved += HandleMachineOnMachineRemoved;
		
		GameManager.OnLeveledUp += HandleGameManagerOnLeveledUp; 
		
		Patient.OnPatientDied += HandlePatientOnPatientDied;
	}
		
	void OnDisable()
	{
		Chair.OnChairSpawned -= HandleChairOnChairSpawned;
		Chair.OnChairRemoved -= HandleChairOnChairRemoved;
		
		Machine.OnMachineSpawned -= HandleMachineOnMachineSpawned;
		Machine.OnMachineRemoved -= HandleMachineOnMachineRemoved;
	
		GameManager.OnLeveledUp -= HandleGameManagerOnLeveledUp;
		
		Patient.OnPatientDied -= HandlePatientOnPatientDied;
	}
	
	
	
	
	/// <summary>
	/// The sound is not restarted while it is already playing; the music dip lasts for the clip's
	/// length.
	/// </summary>
	void HandlePatientOnPatientDied (Patient patient)
	{
		if(perishAudioSource && !perishAudioSource.isPlaying)
		{
			if(music)
			{
				music.Dip(0.25f, 0.2f, perishAudioSource.clip.length, 0.75f);
			}
			perishAudioSource.Play();
		}
	}
	#endregion
	
	public bool IsAutomatic
	{
		get { return isAutomatic || (automator != null && automator.IsAutomating); }
	}
	
	
	/// <summary>
	/// Tries each empty chair in turn and spawns at most one patient per call. If neither pass
	/// picks an entry for a chair, the next empty chair is tried.
	/// </summary>
	public void SpawnRandomPatient()
	{
		float val;
		
		foreach(Chair chair in hm.Chairs)
		{
			if(chair.Patient == null)
			{
				// attempts to force a certain patient to spawn
				foreach(WaitingRoomPatientDef def in spawnablePatients.Values)
				{
					// Each call raises tns on every eligible entry up to the first that reaches
					// maxtns. With maxtns 3, the counter goes 1, 2, 3 and the third attempt forces
					// that patient and resets the counter to 0.
					if(def.autospawn && def.maxtns > 0)
					{
						def.tns += 1;
						if(def.tns >= def.maxtns)
						{
							def.tns = 0;
							SpawnPatientInChair(chair, def);
							if(Application.isEditor) Debug.Log("spawn patient (force): " + def.id);
							return;
						}
					}
				}
				
				// spawn a patient at random
				val = UnityEngine.Random.value;
				// Bands are visited in ascending chanceTop, so the first band whose top exceeds
				// the roll wins. With tops 0.25 and 1.0, a roll of 0.4 picks the second. Entries
				// without autospawn are skipped, so a roll inside their band falls to the next
				// autospawn entry above it.
				foreach(WaitingRoomPatientDef def in spawnablePatients.Values)
				{
					if(def.autospawn && val < def.chanceTop)
					{
						def.tns = 0;
						SpawnPatientInChair(chair, def);
						if(Application.isEditor) Debug.Log("spawn patient: " + def.id);
						return;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Same two passes as the method above, for one given chair. The chair stays empty if no entry
	/// is chosen.
	/// </summary>
	public void SpawnRandomPatient(Chair chair)
	{
		float val;

		// attempts to force a certain patient to spawn
		foreach(WaitingRoomPatientDef def in spawnablePatients.Values)
		{
			if(def != null)
			{
				if( def.autospawn && def.maxtns > 0)
				{
					def.tns += 1;
					if(def.tns >= def.maxtns)
					{
						def.tns = 0;
						SpawnPatientInChair(chair, def);
						if(Application.isEditor) Debug.Log("spawn patient (force): " + def.id);
						return;
					}
				}
			}
		}
		
		// spawn a patient at random
		val = UnityEngine.Random.value;
		foreach(WaitingRoomPatientDef def in spawnablePatients.Values)
		{
			if(def != null)
			{
				if( def.autospawn && val < def.chanceTop)
				{
					def.tns = 0;
					SpawnPatientInChair(chair, def);
					if(Application.isEditor) Debug.Log("spawn patient: " + def.id);
					return;
				}
			}
		}
	}
	
	/// <summary>
	/// Only entries currently in spawnablePatients can be spawned, and autospawn is ignored; an
	/// unknown or invalid id does nothing.
	/// </summary>
	public void SpawnPatient(string id, Chair chair)
	{
		foreach(WaitingRoomPatientDef def in spawnablePatients.Values)
		{
			if(def.id == id)
			{
				SpawnPatientInChair(chair, def);
				return; // break out
			}
		}
	}
	
	/// <summary>
	/// Seats the patient in the first empty chair; the id must be currently spawnable.
	/// </summary>
	public void SpawnPatient(string id)
	{
		foreach(Chair chair in hm.Chairs)
		{
			if(chair.Patient == null)
			{
				foreach(WaitingRoomPatientDef def in spawnablePatients.Values)
				{
					if(def != null && def.id == id)
					{
						SpawnPatientInChair(chair, def);
						return; // break out
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Falls back to the invalid list, so a patient can be created even when its requirements are
	/// not met; it returns null if neither list yields one.
	/// </summary>
	public Patient SpawnPatientInSpaceForced(string id)
	{
		Patient p = SpawnPatientInSpace(id);
		if(p == null)
		{
			p = SpawnPatientInSpace(id, true);
		}
		return p;
	}
	public Patient SpawnPatientInSpace(string id)
	{
		return SpawnPatientInSpace(id, false);
	}
	
	/// <summary>
	/// Creates an unseated patient at the origin with the entry's data as is. A missing prefab is
	/// logged and the search goes on through later entries with the same id.
	/// </summary>
	public Patient SpawnPatientInSpace(string id, bool isInvalid)
	{
		List<WaitingRoomPatientDef> source = isInvalid ? invalidPatients : validPatients;
		
		foreach(WaitingRoomPatientDef def in source)
		{
			if(def.id == id)
			{
				GameObject prefab = def.def.GetResource();

				if(prefab)
				{
					GameObject instance = Instantiate(prefab, new Vector3(0f,0f,0f), Quaternion.identity) as GameObject;
					Patient p = instance.GetComponent(typeof(Patient)) as Patient;
					p.SourceData = def.def.data;
					
					if(OnPatientSpawned != null)
					{
						OnPatientSpawned(p);
					}
					return p;
				}
				else
				{
					Debug.LogError("patient prefab does not exist: " + def.def.prefabPath);
				}
			}
		}
		return null;
	}
	
	
	public void SpawnPatient(string id, float delay)
	{
		if(delay > 0f)
		{
			StartCoroutine(SpawnPatientDelayed(id, delay));
		}
		else
		{
			SpawnPatient(id);
		}
	}
	
	/// <summary>
	/// The day can end during the wait, in which case nothing is spawned.
	/// </summary>
	IEnumerator SpawnPatientDelayed(string id, float delay)
	{
		yield return new WaitForSeconds(delay);
		if(!DayManager.instance.DayIsOver)
		{
			SpawnPatient(id);
		}
	}
	
	private void SpawnPatientInChair(Chair chair, WaitingRoomPatientDef patientDef)
	{
		GameObject prefab = patientDef.def.GetResource();
		
		if(prefab)
		{
			GameObject instance = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
			
			Patient entity = instance.GetComponent(typeof(Patient)) as Patient;
			// For a patient above the player's level, xpAward is zeroed on the result of Copy
			// rather than on the entry's own data.
			if(GameManager.instance.Level < patientDef.def.level)
			{
				PatientData pd = patientDef.def.data.Copy();
				pd.xpAward = 0;
				chair.SeatPatient(entity, pd);
			}
			else
			{
				chair.SeatPatient(entity, patientDef.def.data);
			}
			
			if(spawnAudioSource) spawnAudioSource.Play();
			
			if(OnPatientSpawned != null)
			{
				OnPatientSpawned(entity);
			}
			
		}
		else
		{
			Debug.LogError("patient prefab does not exist: " + patientDef.def.prefabPath);
		}
	}
	
	/// <summary>
	/// Initialize replaces hm with HospitalManager.instance, so the passed manager only matters
	/// when autoInitialize is false.
	/// </summary>
	private void OnInitializePost(HospitalManager hcm)
	{
		hm = hcm;
		
		if(autoInitialize)
		{
			Initialize();
		}
	}
	
	public void Initialize()
	{
		hm = HospitalManager.instance;
		// get all the machines and store them in an associative map
		machines.Clear();
		// Machines are keyed by their HookableObject id; when two share an id, only the first one
		// found is kept.
		UnityEngine.Object[] foundMachines = GameObject.FindObjectsOfType(typeof (Machine));
		foreach(Machine machine in foundMachines)
		{
			HookableObject ho = machine.GetComponent(typeof(HookableObject)) as HookableObject;
			if(!machines.ContainsKey(ho.id))
			{
				machines.Add(ho.id, machine);
			}
		}
		
		if(!xmlInitialized)
		{
			// If the resource is missing, no validation is scheduled and chairs are not set up,
			// but OnWaitingRoomInitialized is still raised.
			TextAsset textAsset = Resources.Load(configFile, typeof(TextAsset)) as TextAsset;
			if(textAsset != null)
			{
				InitializeFromXML(textAsset.text);
				xmlInitialized = true;
			}
			else if(Application.isEditor)
			{
				Debug.LogError("unable to locate " + configFile + ".xml for healing center manager initialization");
			}
		}
		
		if(xmlInitialized)
		{
			// Validation runs two seconds later instead of now.
			Invoke("ValidatePatients", 2);
			foreach(Chair chair in hm.Chairs)
			{
				chair.SetUp(this);
			}
		}
		
		
		if(OnWaitingRoomInitialized != null)
		{
			OnWaitingRoomInitialized(this);
		}
	}
	
	public void Enable(bool enable) 
	{
		// set 'enabled' property of the chairs to control whether the patients would get pissed off and leave or not
		foreach(Chair chair in hm.Chairs)
		{
			chair.Enable(enable);
		}
		isEnabled = enable;
	}
	
	/// <summary>
	/// Reads only the first hospital node whose id equals the lowercased hospital type. Its entries
	/// are appended to invalidPatients, to be promoted by ValidatePatients.
	/// </summary>
	private void InitializeFromXML(string xml)
	{
		WaitingRoomPatientDef def;
		
		TextReader reader = new StringReader(xml);
		XmlDocument xmlDoc = new XmlDocument();
		// With no resolver set, external resources referenced by the XML are not fetched.
		xmlDoc.XmlResolver = null;
		xmlDoc.Load(reader);
		
		XmlNodeList spawnerNodes = xmlDoc.GetElementsByTagName("patientspawner");
		bool found = false;
		foreach(XmlNode spawner in spawnerNodes)
		{
			foreach(XmlNode node in spawner.ChildNodes)
			{
				if(node.Name == "hospital")
				{
					XmlAttribute idAttribute = node.Attributes["id"];
					if(idAttribute.Value == hm.type.ToString().ToLower())
					{
						XmlAttribute minPollAttribute = node.Attributes["minchairpoll"];
						// Read with the invariant culture, so the file's decimal points parse on any
						// locale.
						minChairPoll = Convert.ToSingle(minPollAttribute.Value, CultureInfo.InvariantCulture);
						
						XmlAttribute maxPollAttribute = node.Attributes["maxchairpoll"];
						maxChairPoll = Convert.ToSingle(maxPollAttribute.Value, CultureInfo.InvariantCulture);
						
						XmlAttribute waitingAttribute = node.Attributes["waitingratio"];
						waitingRatio = Convert.ToSingle(waitingAttribute.Value, CultureInfo.InvariantCulture);
						
						foreach(XmlNode patient in node.ChildNodes)
						{
							if(patient.Name == "patient")
							{
								XmlAttribute idAttrib = patient.Attributes["id"];
								XmlAttribute pointsAttrib = patient.Attributes["points"];
								XmlAttribute maxTNSAttrib = patient.Attributes["maxtns"];
								XmlAttribute autoAttrib = patient.Attributes["autospawn"];
								XmlAttribute ignoreLevelAttrib = patient.Attributes["ignore_level"];
								
								def = new WaitingRoomPatientDef();
								def.id = idAttrib.Value;
								def.points = Convert.ToSingle(pointsAttrib.Value, CultureInfo.InvariantCulture);
								def.maxtns = Convert.ToInt32(maxTNSAttrib.Value);
								
								def.def = hm.GetPatientDef(def.id);
								
								// Ids with this prefix never autospawn, whatever the attribute
								// says; other entries default to autospawn when the attribute is
								// absent.
								if(def.id.StartsWith("offriend_"))
								{
									def.autospawn = false;
								}
								else if(autoAttrib != null)
								{
									def.autospawn = Convert.ToBoolean(autoAttrib.Value);
								}
								else
								{
									def.autospawn = true; // always. optional overrides are ok.
								}
								
								if(ignoreLevelAttrib != null)
								{
									def.ignoreLevel = Convert.ToBoolean(ignoreLevelAttrib.Value);
								}
								
								invalidPatients.Add(def);
							}
							else if(!patient.Name.StartsWith("#"))
							{
								Debug.LogWarning("invalid node in patientspawner block: " + patient.Name);
							}
						}
						found = true;
						break;
					}
				}
				else if(!node.Name.StartsWith("#"))
				{
					Debug.LogWarning("invalid node in patientspawner block: " + node.Name);
				}
			}
			if(found) break;
		}
		
		if(!found)
		{
			Debug.LogWarning("unable to locate valid hospital type in config file");
		}

	}
	
	/// <summary>
	/// Changes are collected in temporary lists and applied after both scans, since a list cannot
	/// change while it is being enumerated.
	/// </summary>
	public void ValidatePatients()
	{
		bool valid;
		
		List<WaitingRoomPatientDef> tempInvalidPatients = new List<WaitingRoomPatientDef>(invalidPatients.Count);
		foreach(WaitingRoomPatientDef wrpDef in invalidPatients)
		{
			valid = false;
			
			if(wrpDef.def == null)
			{
				// possibly update the def stored reference
				wrpDef.def = hm.GetPatientDef(wrpDef.id);
			}
			PatientDef def = wrpDef.def;
			// An invalid entry is promoted when a scenario is running, its level check is waived,
			// or the player's level is high enough, and every required machine is present and
			// active and every required room is unlocked.
			valid = (gm.IsRunningScenario || wrpDef.ignoreLevel || (GameManager.instance.Level >= def.level));
			if(valid)
			{
				foreach(string machine in def.requiredMachines)
				{
					// Once valid turns false it stays false; the check before indexing keeps a
					// missing machine from being looked up.
					valid &= machines.ContainsKey(machine);
					if(valid)
					{
						Machine m = machines[machine];
						valid &= m.gameObject.active;
					}
				}
				foreach(string room in def.requiredRooms)
				{
					valid &= hm.HasUnlockedRoom(room);
					
				}
				if(valid)
				{
					tempInvalidPatients.Add(wrpDef);
				}
			}
		}
		
		List<WaitingRoomPatientDef> tempValidPatients = new List<WaitingRoomPatientDef>(validPatients.Count);
		foreach(WaitingRoomPatientDef wrpDef in validPatients)
		{
			valid = true;
			
			if(wrpDef.def == null)
			{
				// possibly update the def stored reference
				wrpDef.def = hm.GetPatientDef(wrpDef.id);
			}
			PatientDef def = wrpDef.def;
			
			// A valid entry is demoted only when a required machine id is absent; level, machine
			// active state and rooms are not rechecked here.
			foreach(string machine in def.requiredMachines)
			{
				valid &= machines.ContainsKey(machine);
			}
			if(!valid)
			{
				tempValidPatients.Add(wrpDef);
			}
		}
		
		foreach(WaitingRoomPatientDef wrpDef in tempInvalidPatients)
		{
			validPatients.Add(wrpDef);
			invalidPatients.Remove(wrpDef);
		}
		
		foreach(WaitingRoomPatientDef wrpDef in tempValidPatients)
		{
			invalidPatients.Add(wrpDef);
			validPatients.Remove(wrpDef);
		}
		
		totalPoints = 0;
		foreach(WaitingRoomPatientDef wrpDef in validPatients)
		{
			totalPoints += wrpDef.points;
		}
		
		// Bands are laid out in validPatients order and always cover 0 to 1 when totalPoints is
		// positive.
		float allocated = 0f;
		spawnablePatients.Clear();
		foreach(WaitingRoomPatientDef wrpDef in validPatients)
		{
			wrpDef.chanceBot = allocated;
			// Each patient gets a band sized by its share of points: points 1 and 3 give bands 0
			// to 0.25 and 0.25 to 1.0. With no valid patients the list stays empty; all-zero
			// points give empty bands.
			wrpDef.chanceTop = allocated+(totalPoints > 0f ? wrpDef.points/totalPoints : 0f);
			allocated = wrpDef.chanceTop;
			
			// SortedList throws on a duplicate key, so a band ending on the same value as an
			// earlier one, as with a zero-point patient, is keyed just above it.
			float key = allocated;
			while(spawnablePatients.ContainsKey(key))
			{
				key = NextKey(key);
			}
			spawnablePatients.Add(key, wrpDef);
		}
		
		// initialize any chairs with patients in it that now no longer qualifies, remove them
		foreach(Chair chair in hm.Chairs)
		{
			Patient patient = chair.Patient;
			if(patient != null)
			{
				foreach(WaitingRoomPatientDef wrpDef in invalidPatients)
				{
					if(patient.id == wrpDef.id)
					{
						chair.RemovePatient();
						Destroy(patient.gameObject);
						break;
					}
				}
			}
		}
		
		if(OnPatientsValidated != null)
		{
			OnPatientsValidated(this);
		}
	}
	
	/// <summary>
	/// Reinterprets the float's bits as an integer and adds one, which gives the next representable
	/// float above a non-negative key. For example, 0f becomes the smallest positive float.
	/// </summary>
	private static float NextKey(float key)
	{
		int bits = BitConverter.ToInt32(BitConverter.GetBytes(key), 0);
		return BitConverter.ToSingle(BitConverter.GetBytes(bits + 1), 0);
	}
	
	/// <summary>
	/// A new chair is set up, takes the current enabled state, and triggers revalidation once the
	/// config has loaded.
	/// </summary>
	private void HandleChairOnChairSpawned (Chair chair)
	{
		chair.SetUp(this);
		if(xmlInitialized)
		{
			ValidatePatients();
		}
		chair.Enable(isEnabled);
	}
	
	private void HandleChairOnChairRemoved (Chair chair)
	{
		chair.Enable(false);
		if(xmlInitialized)
		{
			ValidatePatients();
		}
	}
	
	/// <summary>
	/// Only a machine with an unseen id is added and triggers revalidation; a second machine with
	/// the same id is ignored.
	/// </summary>
	private void HandleMachineOnMachineSpawned (Machine machine)
	{
		HookableObject ho = machine.GetComponent(typeof(HookableObject)) as HookableObject;
		if(!machines.ContainsKey(ho.id))
		{
			machines.Add(ho.id, machine);
			if(xmlInitialized)
			{
				ValidatePatients();
			}
		}
	}
	
	private void HandleMachineOnMachineRemoved (Machine machine)
	{
		HookableObject ho = machine.GetComponent(typeof(HookableObject)) as HookableObject;
		if(machines.ContainsKey(ho.id))
		{
			machines.Remove(ho.id);
			if(xmlInitialized)
			{
				ValidatePatients();
			}
		}
	}
	
	/// <summary>
	/// Runs even before the config has loaded; with empty lists it only clears the bands.
	/// </summary>
	private void HandleGameManagerOnLeveledUp (int value)
	{
		ValidatePatients();
	}
	
	public float MaxChairPoll
	{
		get { return maxChairPoll; }
	}
	
	public float MinChairPoll
	{
		get { return minChairPoll; }
	}
	
	public float WaitingRatio
	{
		get { return waitingRatio * difficultyBias; }
	}
	
	public float DifficultyBias
	{
		get { return difficultyBias; }
		set { difficultyBias = value; }
	}
	
	/// <summary>
	/// Checks only validPatients, not whether the entry can autospawn.
	/// </summary>
	public bool IsValidPatient(string id)
	{
		foreach(WaitingRoomPatientDef wrpDef in validPatients)
		{
			if(wrpDef.id == id)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Replaces all entries with the given ones, which start invalid until the validation below
	/// promotes them; xmlInitialized is left unchanged.
	/// </summary>
	public void OverrideWaitingRoom(WaitingRoomPatientDef[] newPatientDefinitions)
	{
		//Empty the Dynamic Lists for initial conditions
		validPatients.Clear();
		invalidPatients.Clear();
		
		//Take the defs passed in for final list declaration
		invalidPatients.AddRange(newPatientDefinitions);
		
		//Validate List for logistical conditions
		ValidatePatients();
	}
	
	//AUDIO STUFF
	public AudioSource spawnAudioSource;
	/// <summary>
	/// Both audio sources are optional; when one is unassigned, its sound is skipped.
	/// </summary>
	public AudioSource perishAudioSource;
	
}
