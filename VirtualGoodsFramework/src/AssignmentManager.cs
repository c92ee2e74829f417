/*
 * Decides when assignments appear. Initialize parses the assignments XML into AssignmentDef
 * objects, keeps those listed under the hospital block that matches hm.type along with their
 * per-hospital points, and subscribes to the day clock and completion events. When the day clock
 * begins, ValidateAssignments sorts the defs into valid and invalid by player level and requisites
 * and builds cumulative chance intervals. Run then schedules SpawnNewAssignment, which draws one
 * def at random and reschedules itself until the day clock ends. Accept, Decline and Cancel change
 * the defs' player flags and the active list, and completion removes the def from that list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System;
using System.Globalization;

public class AssignmentManager : MonoBehaviour
{	
	public delegate void AssignmentManagerEventHandler(AssignmentManager manager);
	public static event AssignmentManagerEventHandler OnAssignmentManagerInitialized;
	
	public delegate void AssignmentManagerDefEventHandler(AssignmentManager manager, AssignmentDef def);
	public static event AssignmentManagerDefEventHandler OnAssignmentSpawned;
	public static event AssignmentManagerDefEventHandler OnAssignmentCompleted;

	/// <summary>
	/// Null until a hospital block that matches hm.type is parsed. While it is null,
	/// SpawnNewAssignment does nothing and stops rescheduling.
	/// </summary>
	private List<AssignmentDef> activeAssignments;
	public List<AssignmentDef> ActiveAssignments
	{
		get { return activeAssignments; }
	}

    /// <summary>
    /// Every def listed for the matching hospital starts in invalidAssignments. ValidateAssignments
    /// moves defs between these two lists.
    /// </summary>
    private List<AssignmentDef> validAssignments = new List<AssignmentDef>(32);
    private List<AssignmentDef> invalidAssignments = new List<AssignmentDef>(32);
	/// <summary>
	/// Keyed by each def's chanceTop, so Values are visited in order of rising interval. Adding a
	/// duplicate key throws.
	/// </summary>
	private SortedList<float, AssignmentDef> spawnableAssignments = new SortedList<float, AssignmentDef>(32);
		
	private int maxPermitted;

	private float minPoll, maxPoll;
	public float nextCheckDelayOffset = 15.0f; 
	
	public bool enableAnalytics = true;
	
	private HospitalManager hm;
	private WaitingRoom wr;
	
	private float totalPoints;
	
	private static AssignmentManager _instance;
	public static AssignmentManager instance
	{
		get 
		{
			// Found in the scene on first use and then cached. It is null when no
			// AssignmentManager exists.
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(AssignmentManager)) as AssignmentManager;		
			}
			return _instance;
		}
	}	
	
	private AnalyticsFacilitator analytics;
	/// <summary>
	/// A single Hashtable is reused for every analytics event. Only its "id" entry is overwritten
	/// before each log.
	/// </summary>
	private Hashtable analyticsData;

	private LocalizationManager localization;

	/// <summary>
	/// Each call subscribes the handlers again, so this is meant to run once, before the day clock
	/// begins.
	/// </summary>
	public void Initialize(HospitalManager hm, WaitingRoom wr, string xml)
	{
		this.hm = hm;
		this.wr = wr;

        // Used only for body nodes that have no inner text and carry a tagid.
        localization = LocalizationManager.instance;
		if(localization == null) {
		    Debug.LogError("Localization manager cannot be found");
		}
		
		if(enableAnalytics) {
			analytics = AnalyticsFacilitator.instance;
			analyticsData = new Hashtable(4);
			analyticsData.Add ("id", string.Empty);
		}
		
		XmlDocument xmlDoc;
		XmlNodeList assignmentsList, assignmentBlockList, assignmentDefList, hospitalDefList;
		XmlAttributeCollection attributes;
		
		AssignmentDef def;
		AssignmentRequisiteDef reqDef;
		
		Dictionary<string, AssignmentDef> cache = new Dictionary<string, AssignmentDef>();
		
		TextReader tr = new StringReader(xml);
		xmlDoc = new XmlDocument();		
		// With no resolver, external resources referenced by the XML are not fetched.
		xmlDoc.XmlResolver = null;
		xmlDoc.Load(tr);
		
		// Expected shape: assignments holds assignment definitions (attributes id, prefab,
		// minlevel, maxlevel, xpReward and coinReward; children requisite, goal and body) and
		// hospital blocks (attributes id, maxpermitted, minpoll and maxpoll; assignment children
		// with id and points). A definition must come before any hospital block that references
		// it, because lookups use the cache filled so far.
		assignmentsList = xmlDoc.GetElementsByTagName("assignments");
		foreach(XmlNode n in assignmentsList) {
			assignmentBlockList = n.ChildNodes;
			foreach(XmlNode assignBlk in assignmentBlockList) {		
				
				// Assignment Definitions
				
				if(assignBlk.Name == "assignment") {
					attributes = assignBlk.Attributes;
					
					// id
					XmlAttribute id = attributes["id"];
					
					// prefab
					XmlAttribute prefab = attributes["prefab"];
	
					// minlevel
					XmlAttribute minLevel = attributes["minlevel"];
					
					// maxlevel
					XmlAttribute maxLevel = attributes["maxlevel"];
					
					// xpReward
					XmlAttribute xpReward = attributes["xpReward"];
					
					// coinReward
					XmlAttribute coinReward = attributes["coinReward"];
					
					// All six attributes are required. A missing one is null and reading .Value
					// throws, and Convert.ToInt32 throws on non-numeric text.
					def = new AssignmentDef();
					def.id = id.Value;
					def.prefabPath = prefab.Value;
					def.minLevel = Convert.ToInt32(minLevel.Value);
					def.maxLevel = Convert.ToInt32(maxLevel.Value);
					def.xpReward = Convert.ToInt32(xpReward.Value);
					def.coinReward = Convert.ToInt32(coinReward.Value); 

					assignmentDefList = assignBlk.ChildNodes;
	
					foreach(XmlNode assignDefNode in assignmentDefList) {
						
						// Assignment Requisites
						if(assignDefNode.Name == "requisite") {
							
							reqDef = new AssignmentRequisiteDef();
							
							XmlAttribute type = assignDefNode.Attributes["type"];
							// The text is lower-cased before parsing, so "Bed" and "BED" both map
							// to bed. An unknown name makes Enum.Parse throw.
							AssignmentRequisiteDef.TypeEnum ttype = (AssignmentRequisiteDef.TypeEnum)Enum.Parse(typeof(AssignmentRequisiteDef.TypeEnum), type.Value.ToLower());
							reqDef.type = ttype;	
							// bed, chair and giftmachine read mincount, and patient reads id. The
							// field that is not read keeps its default, 0 or null.
							switch(ttype) {
							case AssignmentRequisiteDef.TypeEnum.bed:
							case AssignmentRequisiteDef.TypeEnum.chair:				
							case AssignmentRequisiteDef.TypeEnum.giftmachine:
								
								XmlAttribute mincount = assignDefNode.Attributes["mincount"];
								reqDef.minCount = Convert.ToInt32(mincount.Value);
							
								break;
							case AssignmentRequisiteDef.TypeEnum.patient:
								
								
								XmlAttribute idreq = assignDefNode.Attributes["id"];
								reqDef.id = idreq.Value;
								
								break;

							default:
								break;
							}
							
							def.requisites.Add (reqDef);
						}
						// Assignment Mission briefing
						else if(assignDefNode.Name == "goal") {
							def.goal = assignDefNode.InnerText; // NOTE for now support inline text
						}
						// Assignment body (for email)
						else if(assignDefNode.Name == "body") {
							// If our node has some innertext then just use it.
							if(assignDefNode.InnerText.Length > 0) {
								// Inline text takes priority over tagid. With neither, bodyField
								// stays null.
								def.bodyField = assignDefNode.InnerText;
							} else {
								// Otherwise let's see if we need to load some localized tagid from the localization manager
								XmlAttribute tagid = assignDefNode.Attributes["tagid"];
								if(tagid != null) {
									int id2 = Convert.ToInt32(tagid.Value);
									def.bodyField = localization.Get(id2);
								}	
							}
						}
						else {
							// Unlike at the other levels, names starting with "#", such as comment
							// nodes, are not filtered here, so they are logged as well.
							Debug.LogWarning("invalid requisite node name: " + assignDefNode.Name);
						}
				}
					
					// Dictionary.Add throws if two definitions share an id.
					cache.Add(def.id, def);
				} 
				// Hospitals
				else if(assignBlk.Name == "hospital") {
					XmlAttribute hospitalId = assignBlk.Attributes["id"];
					
					// Only a block whose id equals the lower-cased name of hm.type is used. For
					// example, a type named Clinic matches id "clinic". Other blocks are skipped
					// without a message.
					if(hospitalId.Value == hm.type.ToString().ToLower()) {
						maxPermitted = Convert.ToInt32(assignBlk.Attributes["maxpermitted"].Value);
						// The invariant culture makes "2.5" read as 2.5 whatever the device locale
						// is.
						minPoll = Convert.ToSingle(assignBlk.Attributes["minpoll"].Value, CultureInfo.InvariantCulture);
						maxPoll = Convert.ToSingle(assignBlk.Attributes["maxpoll"].Value, CultureInfo.InvariantCulture);
						
						activeAssignments = new List<AssignmentDef>(maxPermitted);
						
						hospitalDefList = assignBlk.ChildNodes;
						foreach(XmlNode hospital in hospitalDefList) {
							if(hospital.Name == "assignment") {
								XmlAttribute assignmentid = hospital.Attributes["id"];
								
								XmlAttribute points = hospital.Attributes["points"];
								if(cache.ContainsKey(assignmentid.Value)) {
									AssignmentDef src = cache[assignmentid.Value];
                                    // Points are stored on the cached def object itself and become
                                    // its weight in the spawn draw.
                                    src.points = Convert.ToSingle(points.Value, CultureInfo.InvariantCulture);
									invalidAssignments.Add(src);
								} else {
									Debug.LogError("invalid assignment: " + assignmentid.Value);
								}
							} else {
								// Nothing	
								if(!hospital.Name.StartsWith ("#") && Application.isEditor) {
									Debug.LogWarning("invalid node in hospital assignment definition: " + hospital.Name);
								}
							}
						}
					}				
				}
				// Comments/Nothing	
				else if(!assignBlk.Name.StartsWith ("#") && Application.isEditor) {
					Debug.LogWarning("invalid node in assignments block: " + assignBlk.Name);
				}
			}
		}
					
		// These subscriptions are made after parsing, so a parse exception leaves the manager
		// unsubscribed.
		DayManager.OnDayClockBegan += HandleDayManagerOnDayClockBegan;
		DayManager.OnDayClockEnded += HandleDayManagerOnDayClockEnded;	
		Assignment.OnAssignmentCompleted += HandleAssignmentOnAssignmentCompleted;		

		if(OnAssignmentManagerInitialized != null) {
			OnAssignmentManagerInitialized(this);
		}
	}
	
	/// <summary>
	/// Unsubscribes from the static events. Re-enabling does not restore them; only another
	/// Initialize does.
	/// </summary>
	private void OnDisable()
	{
		DayManager.OnDayClockBegan -= HandleDayManagerOnDayClockBegan;
		DayManager.OnDayClockEnded -= HandleDayManagerOnDayClockEnded;
		Assignment.OnAssignmentCompleted -= HandleAssignmentOnAssignmentCompleted;
	}
	
	private void HandleDayManagerOnDayClockBegan(DayManager dayManager)
	{
		// Validation runs before Run so the first draw uses intervals for the current level and
		// hospital.
		ValidateAssignments();
		Run();
	}
	
	private void HandleDayManagerOnDayClockEnded(DayManager dayManager)
	{
		Stop();
	}
	
	/// <summary>
	/// A def is valid when Level is at least minLevel, Level is at most maxLevel (a maxLevel of 0
	/// means no upper bound), and every requisite holds. Moves are collected first and applied
	/// after both loops, because changing a list inside its own foreach would throw.
	/// </summary>
	public void ValidateAssignments()
	{
		bool isValid;
		int count;
        List<AssignmentDef> moveToValid = new List<AssignmentDef>(invalidAssignments.Count);
		foreach(AssignmentDef assignmentDef in invalidAssignments) {
			// Clearing declinedByPlayer here means a decline lasts only until the next validation.
			assignmentDef.declinedByPlayer = false;
            isValid = GameManager.instance.Level >= assignmentDef.minLevel && (assignmentDef.maxLevel == 0 || GameManager.instance.Level <= assignmentDef.maxLevel);
            if(isValid) {
				foreach(AssignmentRequisiteDef req in assignmentDef.requisites) {
					 switch(req.type) {
						case AssignmentRequisiteDef.TypeEnum.bed:
							// &= keeps any earlier failure. For example, a def needing 2 beds and
							// 1 chair, with 3 beds and 0 chairs present, ends up false.
							isValid &= hm.Beds.Count >= req.minCount;
							break;

						case AssignmentRequisiteDef.TypeEnum.chair:
							isValid &= hm.Chairs.Count >= req.minCount;
							break;
						
						case AssignmentRequisiteDef.TypeEnum.patient:
							isValid &= wr.IsValidPatient(req.id);
							break;
						
						case AssignmentRequisiteDef.TypeEnum.giftmachine:
				
							count = 0;
							// The is test also counts subclasses of GiftMachine.
							foreach(Machine m in hm.Machines) {
								if(m is GiftMachine) {
									count++;
								}
							}
							isValid &= count >= req.minCount;
							break;
					}	
				}

				if(isValid) {
					moveToValid.Add(assignmentDef);
				}
			}
		}
		
        List<AssignmentDef> moveToInvalid = new List<AssignmentDef>(validAssignments.Count);
		foreach(AssignmentDef assignmentDef in validAssignments) {
			assignmentDef.declinedByPlayer = false;
			
			// Already valid defs are checked again for level and requisites.
			isValid = GameManager.instance.Level >= assignmentDef.minLevel && (assignmentDef.maxLevel == 0 || GameManager.instance.Level <= assignmentDef.maxLevel);
			foreach(AssignmentRequisiteDef req in assignmentDef.requisites) {
				 switch(req.type) {
					case AssignmentRequisiteDef.TypeEnum.bed:
						isValid &= hm.Beds.Count >= req.minCount;
						break;

					case AssignmentRequisiteDef.TypeEnum.chair:
						isValid &= hm.Chairs.Count >= req.minCount;
						break;
					
					case AssignmentRequisiteDef.TypeEnum.patient:
						isValid &= wr.IsValidPatient(req.id);
						break;
					
					case AssignmentRequisiteDef.TypeEnum.giftmachine:
			
						count = 0;
						foreach(Machine m in hm.Machines) {
							if(m is GiftMachine) {
								count++;
							}
						}
						isValid &= count >= req.minCount;
						break;
				}	
			}
			
			if(!isValid) {
				moveToInvalid.Add(assignmentDef);
			}
		}
		
		// Cleanup
		
		foreach(AssignmentDef def in moveToValid) {
			validAssignments.Add(def);
			invalidAssignments.Remove(def);
		}
		
		foreach(AssignmentDef def in moveToInvalid) {
			invalidAssignments.Add(def);
			validAssignments.Remove(def);
		}
		
		// Now calculate chances
		
		// First get total point value
		totalPoints = 0;
		// Intervals are cumulative. Points 1 and 3 give totalPoints 4, so the first def gets [0,
		// 0.25) and the second gets [0.25, 1.0). If every point value is 0, each division is 0/0,
		// which is NaN, and no def becomes spawnable.
		foreach(AssignmentDef def in validAssignments) {
			totalPoints += def.points;
		}
		
		float bot = 0;
		spawnableAssignments.Clear();
		foreach(AssignmentDef def in validAssignments) {
			def.chanceBot = bot;
			def.chanceTop = bot+ (def.points/totalPoints);
			bot = def.chanceTop;
			// A def with zero points would repeat the previous top, which Add refuses, so it is left out.
			if (def.points > 0)
				spawnableAssignments.Add(bot, def);
		}
	}

	public void Run()
	{
		// Cancelling first leaves a single pending check even if Run is called twice. The first
		// check fires after a random delay between minPoll and maxPoll.
		CancelInvoke("SpawnNewAssignment");
		Invoke("SpawnNewAssignment", UnityEngine.Random.Range(minPoll, maxPoll)); // first check
		
		if(Application.isEditor) {
			Debug.Log("assignment manager is now running");
		}
	}
	
	public void Stop()
	{
		CancelInvoke("SpawnNewAssignment");
	}	
	
	private void HandleAssignmentOnAssignmentCompleted(Assignment assignment)
	{
		// The break right after Remove ends the foreach, so the list change does not disturb the
		// running enumeration. Only the first active def whose id matches is handled.
		foreach(AssignmentDef d in activeAssignments) {
			if(d.id == assignment.id) {
				d.acceptedByPlayer = false;
				d.Assignment = null;
				activeAssignments.Remove(d);
				
				// For tutorial, events, etc.
				if(OnAssignmentCompleted != null) {
					OnAssignmentCompleted(this, d);
				}
				
				if(enableAnalytics && analytics != null) {
					analyticsData["id"] = d.id.ToString();
					analytics.LogEvent("Assignment_Completed", analyticsData);
				}
				
				break;
			}
		}
	}
	
	public void SpawnNewAssignment()
	{
		// At the level cap, or with no active list, rescheduling stops. Otherwise it reschedules
		// even when the list is full: with offset 15, minPoll 10 and maxPoll 20, the next check
		// comes 25 to 35 seconds later.
		if(activeAssignments != null && !GameManager.instance.AtLevelCap) {
			if(activeAssignments.Count < maxPermitted) {
	            // One draw picks the first def, lowest chanceTop first, whose top exceeds the
	            // draw. With tops 0.25 and 1.0, a draw of 0.4 picks the second. A declined def is
	            // passed over, so the draw falls to the next def. If the chosen def is already
	            // active, nothing spawns this round.
	            float choice = UnityEngine.Random.value;
	            foreach (AssignmentDef d in spawnableAssignments.Values)
	            {
	                if (d.declinedByPlayer == false && choice < d.chanceTop)
	                {
	                	if(!activeAssignments.Contains(d)) {
                			if(OnAssignmentSpawned != null) {
	                    		// Listeners are told of the spawn before the def is added to the
	                    		// active list.
	                    		OnAssignmentSpawned(this, d);
	                		}
		                    activeAssignments.Add(d);

		                    if (Application.isEditor)
		                    {
		                        Debug.Log("spawn assignment: " + d.id);
		                    }
		                }
	                    break;
	                }
	            }
			} 
			
			Invoke("SpawnNewAssignment", nextCheckDelayOffset + UnityEngine.Random.Range(minPoll, maxPoll));
		}
	}
	
	public void CancelAssignment(AssignmentDef def)
	{
		// Only an active def is changed. Both flags are cleared, so the def can be drawn again at
		// once.
		if(ActiveAssignments.Contains(def)) {
			def.acceptedByPlayer = false;
			def.declinedByPlayer = false;
	        activeAssignments.Remove(def);
	        
			if(enableAnalytics && analytics != null) {
				analyticsData["id"] = def.id.ToString();
				analytics.LogEvent("Assignment_Cancelled", analyticsData);
			}
		}
	}
	
	public void DeclineAssignment(AssignmentDef def)
	{
		// The flag keeps this def out of SpawnNewAssignment picks until ValidateAssignments clears
		// it. The event is logged whether or not the def was active.
		def.declinedByPlayer = true;
		activeAssignments.Remove(def);
        
		if(enableAnalytics && analytics != null) {
			analyticsData["id"] = def.id.ToString();
			analytics.LogEvent("Assignment_Declined", analyticsData);
		}
	}
	
	public void AcceptAssignment(AssignmentDef def)
	{
		// Assignment now active
		def.acceptedByPlayer = true;
		def.Initialize(this);
		
		if(enableAnalytics && analytics != null) {
			analyticsData["id"] = def.id.ToString();
			analytics.LogEvent("Assignment_Accepted", analyticsData);
		}
	}
}
