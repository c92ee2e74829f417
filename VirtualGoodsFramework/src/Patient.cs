/*
 * Runs one hospital patient from a chair or bed through treatment to healing, discharge or death,
 * as a state machine whose State setter awards points, shows action feedback and raises events.
 * _Spawn copies tuning from a PatientData, rolls starting health and mood, spawns the health bar
 * and starts both the TakeDamage coroutine and a once-a-second MoodSwing. Health falls each damage
 * tick until OnCureApplied finishes the last medicine, after which the Heal coroutine raises it
 * toward 1; reaching 0 leads to cardiac arrest or death. Bed upgrades reshape damage, healing,
 * dirt, immunity and contagion values, and contagions caught from adjacent beds add damage per
 * tick or subtract from healing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(PackedSprite))]
public class Patient : MonoBehaviour {
	// text constants
	private const string ANIM_WAITING = "waiting";
	private const string ANIM_SICK = "sick";
	private const string ANIM_RECOVERING = "recovering";
	private const string ANIM_HEALED = "healed";
	private const string ANIM_CARDIACARREST = "cardiacarrest";
	private const string ANIM_DEAD_CHAIR = "dead_chair";
	private const string ANIM_DEAD_BED = "dead_bed";

	// children
	public string childId = string.Empty;

	// immunity
	public float defaultImmunity = 1;
	public float defaultConstitution = 0.5f;
	/// <summary>
	/// Scratch list reused by both coroutines on every tick. Expired contagions are gathered here
	/// and removed after the foreach, because removing from a List while enumerating it throws.
	/// </summary>
	private List<Contagion> contagionsToExpire = new List<Contagion>(4);
	
	// public
	public string id;
	public bool isVip;
	public Def.TierEnum tier;
	public Illness illness;
	public Medicine[] medicine;
	public List<Resilience> illnessResilience;
	/// <summary>
	/// Stays null until the first ContractContagion, so every reader checks for null first.
	/// </summary>
	private List<Contagion> contagions;
	public bool maskMoodDecay;

	public float scorePerfBiasMin;
	public float scorePerfBiasMax;
	
	public int xpAward;
	public int currencyAward;
		
	/// <summary>
	/// The tuning values from here down are inspector defaults; _Spawn overwrites them whenever it
	/// receives non-null PatientData.
	/// </summary>
	public bool canCardiacArrest = true;
	public int maxCardiacArrestCount = 1;
	public float cardiacArrestTime = 5f;
	public float cardiacArrestHealAmount = 0.02f;
	public float startingHealthMin = 0.5f;
	public float startingHealthMax = 0.95f;
	public float startingMoodMin = 0.25f;
	public float startingMoodMax = 0.6f;
	public float moodAdjustWaiting = -0.025f;
	public float moodAdjustBeforeRecovery = -0.01f;
	public float moodAdjustPerState = 0.2f;
	public int pointsAward = 10;

	public bool canDeny = true;
	public int denyPointsPenalty = 100;
	
	public bool flammable = true;
	public bool shockable = true;

	public Vector3 chairHookOffset = Vector3.zero;
	public Vector3 chairLocalScale = Vector3.one;
	public Vector3 bedHookOffset = Vector3.zero;
	public Vector3 bedLocalScale = Vector3.one;
	public Vector3 chairHealthBarOffset = Vector3.zero;
	[HideInInspector] public Vector3 bedHealthBarOffset = Vector3.zero;
	public Vector3 talkBubbleOffset = Vector3.zero;

	public GameObject healthBarPrefab;
	private GameObject smartBarPrefab;
	private GameObject spawnedHealthBar;
	private GameObject spawnedSmartBar;
	public GameObject talkBubblePrefab;
	private TalkBubble talkBubble;
	private LocalizationManager localizationManager;
	
	// dialog
	public bool talkative = true;
	public LocalizedTags.Text[] onAdmitDialog;
	public LocalizedTags.Text[] onCheckedOnDialog;
	public LocalizedTags.Text[] onMedicinePlacedDialog;
	public LocalizedTags.Text[] onGivenCureDialog;
	public LocalizedTags.Text[] onHealedDialog;
	public LocalizedTags.Text[] onDyingDialog;
	public LocalizedTags.Text[] onDeathDialog;
	public LocalizedTags.Text[] onGivenGiftDialog;

	// fields
	private StateEnum state;
	private StateEnum prevState;
	private float health;
	private float mood;
	private int medicineIndex;
	private PackedSprite sprite;
	/// <summary>
	/// Starts at 1 and is lowered only by the damage coroutine after each tick; AwardPoints passes
	/// it to hm.AwardPoints.
	/// </summary>
	private float lowestHealthReached = 1;
	/// <summary>
	/// When true, entering Sick skips AwardPoints; the other states that award points still do.
	/// </summary>
	private bool noAwardWhenPlacedInBed;
	private Bed bed;
	private Doctor doctor;
	/// <summary>
	/// Cleared on every State assignment, so IncreaseMoodIfPossible grants at most one
	/// moodAdjustPerState bonus per state entry.
	/// </summary>
	private bool stateMoodAdjustApplied;
	private Chair chair;
	private HospitalManager hm;
	private TrashHealthMonitor thmon;
	/// <summary>
	/// Counted across the patient's whole life and compared to maxCardiacArrestCount; it is only
	/// ever incremented.
	/// </summary>
	private int cardiacArrestCount;
	private bool isBeingShocked;
	private ScoreMultiplier scoreMultiplier;
	private PatientData sourceData;
	private PatientScorePerformance scorePerformance;
	private bool onDyingDialogPlayed;
	/// <summary>
	/// Generation counter for the damage coroutine. Each run captures the value at start and quits
	/// after its wait if the value has changed, so StopTakingDamage ends any running loop by
	/// incrementing it.
	/// </summary>
	private int damageLoop;
	
	// enum
	public enum StateEnum {
		Limbo,
		Waiting,
		Sick,
		CheckedOn,
		Recovering,
		Healed,
		Discharged,
		CardiacArrest,
		Dead,
		Denied,
	}
	
    public delegate void PatientActionHandler(Patient patient);
    public delegate void PatientBedActionHandler(Patient patient, Bed bed);
    public delegate void PatientDischargedHandler(Patient patient, DayPerformanceTracker.StarLevelEnum star);

    #region Static Events
	// game events
    public static event PatientActionHandler OnPatientDied;
    public static event PatientActionHandler OnPatientCardiacArrest;
    public static event PatientActionHandler OnPatientRevived;
    public static event PatientActionHandler OnPatientTransformed;
	public static event PatientActionHandler OnPatientDischarged;
	public static event PatientActionHandler OnPatientCheckedUp;
	public static event PatientActionHandler OnPatientGivenCure;
	public static event PatientActionHandler OnPatientHealed;
	public static event PatientActionHandler OnPatientStateChangedStatic;
	public static event PatientBedActionHandler OnPatientPlacedInBed;
	public static event PatientActionHandler OnPatientEcstatic;
	public static event PatientActionHandler OnPatientAdrenalized;
    public static event PatientDischargedHandler OnPatientDischargedWithStar;
	public static event PatientActionHandler OnContractedContagion;
	#endregion
	
	#region Instance Events
	public event PatientActionHandler OnPatientHealthChanged;
	public event PatientActionHandler OnPatientMoodChanged;
    #endregion

	// runtime events
	private void Awake() {
		// Raises the inspector offset by a fixed 5.5 on y once per instance, before any bubble
		// placement reads it.
		talkBubbleOffset.y += 5.5f;

		sprite = GetComponent(typeof(PackedSprite)) as PackedSprite;
		
		hm = HospitalManager.instance;
		if(hm != null) {
			thmon = hm.TrashHealthMonitor;
		}
		
		scoreMultiplier = ScoreMultiplier.instance;
		
		localizationManager = LocalizationManager.instance;
		
		// health bar prefab
		PrefabManager prefabManager = PrefabManager.instance;
		// Lookup order is the inspector value, then PrefabManager's "patient-healthbar", then the
		// first child AssetPrefabLoader whose id is "healthbar".
		if(!healthBarPrefab) {
			if(prefabManager != null) {
				healthBarPrefab = prefabManager.Find("patient-healthbar");
			}
			
			if(!healthBarPrefab) {
				// look for its asset file
				AssetPrefabLoader[] loaders = GetComponentsInChildren<AssetPrefabLoader>();
				foreach(AssetPrefabLoader loader in loaders) {
					if(loader.id == "healthbar") {
						healthBarPrefab = loader.Load();
						break;
					}
				}
			}
		}
		
		// smart bar prefab
		if(prefabManager != null) {
			// The smart bar has no inspector or loader fallback; SpawnSmartbar instantiates
			// whatever is found here.
			smartBarPrefab = prefabManager.Find("patient-smartbar");
		}
		
		// talk bubble
		if(!talkBubblePrefab) {
			if(prefabManager != null) {
				talkBubblePrefab = prefabManager.Find("talkbubble");
			}
			
			if(!talkBubblePrefab) {
				// look for its asset file
				AssetPrefabLoader[] loaders = GetComponentsInChildren<AssetPrefabLoader>();
				foreach(AssetPrefabLoader loader in loaders) {
					if(loader.id == "talkbubble") {
						talkBubblePrefab = loader.Load();
						break;
					}
				}
			}
		}
		
		if(talkBubblePrefab) {
			// The bubble is created at the world origin and not parented to the patient, so
			// OnDestroy removes it explicitly. OnSeatedInChair, OnPlacedInBed and
			// RealignTalkBubble position it later.
			GameObject gobj = Instantiate(talkBubblePrefab, Vector3.zero, Quaternion.identity) as GameObject;
			talkBubble = gobj.GetComponent(typeof(TalkBubble)) as TalkBubble;
		}
	}
	
	private void OnEnable() {
		// Subscribing here and unsubscribing in OnDisable keeps the static pause events from
		// holding a disabled or destroyed patient.
		PauseManager.OnPaused += HandlePauseManagerOnPaused;
		PauseManager.OnResumed += HandlePauseManagerOnResumed;
	}
	
	private void OnDisable() {
		PauseManager.OnPaused -= HandlePauseManagerOnPaused;
		PauseManager.OnResumed -= HandlePauseManagerOnResumed;
	}
	
	/// <summary>
	/// The bubble and the smart bar, which is parented to the bed, are not children of this object,
	/// so they are destroyed by hand. The health bar is a child and goes with the patient.
	/// </summary>
	private void OnDestroy() {
		if(talkBubble && talkBubble.gameObject) {
			Destroy(talkBubble.gameObject);
		}
		
		if(spawnedSmartBar) {
			Destroy(spawnedSmartBar);
		}
	}
	
	
	#region Lifecycle
	/// <summary>
	/// Entry point for a chair arrival; the chair's isForVip flag decides whether _Spawn applies
	/// MakeVIP.
	/// </summary>
	public void OnSeatedInChair(Chair chair, PatientData data) {
		this.chair = chair;
		
		// spawn
		_Spawn(data, chair.isForVip);
		
		// update talkbubble
		if(talkBubble != null) {
			talkBubble.transform.localPosition = transform.position + talkBubbleOffset;
		}
		
		SendMessage("OnPatientSeatedInChair", this, SendMessageOptions.DontRequireReceiver);
	}
	
	
	/// <summary>
	/// With null data the inspector values stay as they are and only the rolls, bars, coroutine and
	/// MoodSwing are set up.
	/// </summary>
	private void _Spawn(PatientData data, bool isVip) {
		if(data != null) {
			// copy stuff from scriptable object
			sourceData = data;
			tier = data.tier;
			illness = data.illness.Copy(); // ALWAYS copy to allow for modification, such as contagion particle emitters
			defaultImmunity = data.defaultImmunity;
			defaultConstitution = data.defaultConstitution;
			// The resilience list is replaced only when the data has entries; otherwise the
			// inspector list stays in place.
			if(data.illnessResilience != null && data.illnessResilience.Count > 0) {
				this.illnessResilience = new List<Resilience>(data.illnessResilience.Count);
				for(int i = 0; i < data.illnessResilience.Count; i++) {
					illnessResilience.Add(data.illnessResilience[i].Copy());
				}
			}
			// Each entry goes through Copy(), as the illness does, before MakeVIP scales it and
			// OnCureApplied counts applications on it.
			if(data.medicine != null) {
				medicine = new Medicine[data.medicine.Length];
				for(int i = 0; i < data.medicine.Length; i++) {
					medicine[i] = data.medicine[i].Copy();
				}
			}
			
			// cardiac arrest
			canCardiacArrest = data.canCardiacArrest;
			maxCardiacArrestCount = data.maxCardiacArrestCount;
			cardiacArrestTime = data.cardiacArrestTime;
			cardiacArrestHealAmount = data.cardiacArrestHealAmount;

			// mood and health
			startingHealthMin = data.startingHealthMin;
			startingHealthMax = data.startingHealthMax;
			startingMoodMin = data.startingMoodMin;
			startingMoodMax = data.startingMoodMax;
			moodAdjustWaiting = data.moodAdjustWaiting;
			moodAdjustBeforeRecovery = data.moodAdjustBeforeRecovery;
			moodAdjustPerState = data.moodAdjustPerState;
			pointsAward = data.pointsAward;
			scorePerfBiasMin = data.scorePerfBiasMin;
			scorePerfBiasMax = data.scorePerfBiasMax;
			xpAward = data.xpAward;
			currencyAward = data.currencyAward;
			canDeny = data.canDeny;
			denyPointsPenalty = data.denyPointsPenalty;

			// misc
			flammable = data.flammable;
			shockable = data.shockable;
			
			// vip
			if(isVip) {
				// This runs after the medicine array is filled, because MakeVIP scales each
				// medicine entry.
				MakeVIP();
			}
		}
		
		// calculate score expectants
		CalculateScorePerformanceExpectants();
		
		// health
		if(health == 0) {
			health = Random.Range(startingHealthMin, startingHealthMax);
		}
		
		// health bar
		spawnedHealthBar = Instantiate(healthBarPrefab, transform.position + chairHealthBarOffset, Quaternion.identity) as GameObject;
		spawnedHealthBar.transform.parent = transform;
		PatientHealthBar tempHealthBar = spawnedHealthBar.GetComponent(typeof(PatientHealthBar)) as PatientHealthBar;
		tempHealthBar.Patient = this;
		
		// contagion particles
		if(illness.contagion != null && illness.contagion.strength > 0) {
			ParticleEmitter emitter = illness.contagion.SpawnParticles(transform.position + new Vector3(0, 1, 20), transform);
			emitter.minEmission = 5;
			emitter.maxEmission = 5;
		}
		
		// states
		State = StateEnum.Waiting;
		sprite.PlayAnim(ANIM_WAITING);
		StartCoroutine(TakeDamage());
		
		// mood
		if(mood == 0) {
			mood = Random.Range(startingMoodMin, startingMoodMax);
		}
		// Called by name every second after a one-second delay; OnCureApplied stops it with
		// CancelInvoke("MoodSwing").
		InvokeRepeating("MoodSwing", 1, 1);
	}
	
    /// <summary>
    /// Each call scales the values again, so calling it twice divides damage by 36. Example: damage
    /// 0.06 becomes 0.01, and a medicine with 2 applications and preparationTime 3 becomes 6
    /// applications and 12, with both heal amounts quartered.
    /// </summary>
    public void MakeVIP() {
		isVip = true;
		
		// adjust health damage
		illness.damage /= 6;
		
		// adjust cure
		foreach(Medicine med in medicine) {
			med.preparationTime *= 4;
			med.numRequiredApplications *= 3;
			med.instantHealAmount /= 4;
			med.periodicHealAmount /= 4;
		}
	}
	
	/// <summary>
	/// Example: pointsAward 10, one medicine with 2 applications, one required machine and biasMin
	/// 0 gives min 10 + 2×50 + 1×20 + 10 = 140, and max 140×6 + biasMax. Machine points are added
	/// once per medicine because that loop sits inside the medicine loop.
	/// </summary>
	private void CalculateScorePerformanceExpectants() {
		scorePerformance = new PatientScorePerformance();
		
		// min
		scorePerformance.minExpectantPoints = this.pointsAward;
		foreach(Medicine med in medicine) {
			// time for fetching of medicine
			for(int i = 0; i < med.numRequiredApplications; i++) {
				// time for nurse go to patient, then from the patient to the nurse
				scorePerformance.minExpectantPoints += pointsAward * 5;
			}
			
			// individual machine
			if(illness.requiredMachines != null) {
				for(int i = 0; i < illness.requiredMachines.Length; i++) {
					// time for placing in machine
					scorePerformance.minExpectantPoints += pointsAward * 2;
				}
			}
		}
		// time for checkup
		scorePerformance.minExpectantPoints += pointsAward;
		scorePerformance.minExpectantPoints += this.scorePerfBiasMin;
		
		// max
		scorePerformance.maxExpectantPoints = (scorePerformance.minExpectantPoints * 6) + this.scorePerfBiasMax;
	}
	
	public PatientScorePerformance ScorePerformance {
		get { return scorePerformance; }
	}
	
	private void HandlePauseManagerOnResumed(PauseManager manager) {
		sprite.UnpauseAnim();
	}
	
	private void HandlePauseManagerOnPaused(PauseManager manager) {
		sprite.PauseAnim();
	}
	
	public PatientData SourceData {
		get { return sourceData; }
		set { sourceData = value; }
	}
	
	/// <summary>
	/// Adds to actualPoints on the object created in _Spawn, so this needs _Spawn to have run
	/// first.
	/// </summary>
	public void RegisterPoints(float amount) {
		scorePerformance.actualPoints += amount;
	}
	
	/// <summary>
	/// Example: hm.AwardPoints returns 25 and the multiplier bonus is 0.5, so 12.5 truncates to 12,
	/// 12 more are awarded, and 37 is registered and shown. Any bonus product below 1 adds nothing.
	/// </summary>
	private void AwardPoints() {
		// hospital and multiplier
		int earnedPoints = hm.AwardPoints(pointsAward, this.LowestHealthReached);
		float scoreMultiplierBonus = scoreMultiplier.CurrentMultiplierBonus;
		float scoreMultiplierBonusPointsFloat = earnedPoints * scoreMultiplierBonus;
		int scoreMultiplierBonusPoints = (int)scoreMultiplierBonusPointsFloat;
		if(scoreMultiplierBonusPoints > 0) {
			earnedPoints += scoreMultiplierBonusPoints;
			hm.AwardPoints(scoreMultiplierBonusPoints);
		}
		
		RegisterPoints(earnedPoints);
		
		// show feedback
		if(State == StateEnum.Discharged) {
			FloatyFeedback feedback = FloatyFeedbackManager.instance.SpawnFeedback(
				FloatyFeedbackManager.DirectionEnum.Positive,
				FloatyFeedbackManager.TypeEnum.Discharge, 
				gameObject ? gameObject : Doctor.gameObject,
				Doctor.gameObject);
			if(feedback != null) {
				feedback.SetText(earnedPoints.ToString());
				feedback.Power = (FloatyFeedback.PowerEnum)scoreMultiplier.CurrentLevel;
				DayPerformanceTracker.StarLevelEnum star = DayPerformanceTracker.instance.CalculateStarLevel(this);
				feedback.OverrideIcon((FloatyFeedback.PowerEnum)star);

				if(OnPatientDischargedWithStar != null) {
					OnPatientDischargedWithStar(this, star);
				}
			}
		} else {
			FloatyFeedback feedback = FloatyFeedbackManager.instance.SpawnFeedback(
				FloatyFeedbackManager.DirectionEnum.Positive,
				FloatyFeedbackManager.TypeEnum.Points, 
				gameObject ? gameObject : Doctor.gameObject,
				Doctor.gameObject);
			if(feedback != null) {
				feedback.SetText(earnedPoints.ToString());
				feedback.Power = (FloatyFeedback.PowerEnum)scoreMultiplier.CurrentLevel;
			}
		}
	}
	
	/// <summary>
	/// The setter runs its side effects even when the value does not change, so assigning Sick
	/// again awards points again. Order: previous state saved, mood flag cleared, points or emitter
	/// cleanup, bed feedback, static event, then SendMessage.
	/// </summary>
	public StateEnum State {
		get {
			return state;
		}
		set {
			// ReviveFromCardiacArrest reads this to return to the state the patient held before
			// the arrest.
			prevState = state;
			state = value;
			stateMoodAdjustApplied = false;
			
			// actions
			switch(value) {
				case StateEnum.Sick:
					// award points
					if(!noAwardWhenPlacedInBed) {
						AwardPoints();
					}
					break;
				case StateEnum.CheckedOn:
				case StateEnum.Recovering:
				case StateEnum.Discharged:
					// award points
					AwardPoints();
					break;
				case StateEnum.Healed:
					// destroy contagion emitter
					if(illness.contagion != null && illness.contagion.ParticleEmitter != null) {
						Destroy(illness.contagion.ParticleEmitter.gameObject);
					}
					break;
			}
			
			// broadcast a global event
			FloatyFeedbackActionConfigurator.ActionEnum feedbackActionEnum = FloatyFeedbackActionConfigurator.ActionEnum.admit;
			bool spawnFeedback = true;
			switch(value) {
				case StateEnum.CheckedOn:
					feedbackActionEnum = FloatyFeedbackActionConfigurator.ActionEnum.checkup;
					break;
				case StateEnum.Discharged:
					feedbackActionEnum = FloatyFeedbackActionConfigurator.ActionEnum.discharge;
					break;
				case StateEnum.Recovering:
					feedbackActionEnum = FloatyFeedbackActionConfigurator.ActionEnum.recovering;
					break;
				case StateEnum.Healed:
					feedbackActionEnum = FloatyFeedbackActionConfigurator.ActionEnum.cured;
					break;
				case StateEnum.CardiacArrest:
					feedbackActionEnum = FloatyFeedbackActionConfigurator.ActionEnum.cardiacarrest;
					break;
				case StateEnum.Dead:
					feedbackActionEnum = FloatyFeedbackActionConfigurator.ActionEnum.perish;
					break;
				default:
					spawnFeedback = false;
					break;
			}
			// Action feedback needs a bed, so a patient still in a chair gets none.
			if(spawnFeedback && bed) {
				// show feedback
				FloatyFeedback actionFeedback = FloatyFeedbackManager.instance.SpawnFeedback(
					FloatyFeedbackManager.DirectionEnum.Positive, 
					FloatyFeedbackManager.TypeEnum.Action, 
					bed.gameObject, bed.gameObject, false);
				if(actionFeedback != null) {
					actionFeedback.ApplyMetaData(new object[]{ feedbackActionEnum });
				}
			}
			
			if(OnPatientStateChangedStatic != null) {
				OnPatientStateChangedStatic(this);
			}
		
			// and local event
			SendMessage("OnPatientStateChanged", this, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Steps back one medicine, clamped at 0, so index 2 becomes 1 and 0 stays 0. The string
	/// StopCoroutine matches the Heal that OnCureApplied started by name, and a fresh damage loop
	/// then begins.
	/// </summary>
	public void ResetToSickState() {
		State = StateEnum.Sick;
		medicineIndex--;
		if(medicineIndex < 0) {
			medicineIndex = 0;
		}
		StopCoroutine("Heal");
		sprite.PlayAnim(ANIM_SICK);
		StartCoroutine(TakeDamage());
	}
	
	public void PlayAnim(string name) {
		sprite.PlayAnim(name);
	}

	public void OnShockTreatmentApplied(bool isApplied) {
		// Acts only when isApplied differs from the current flag. It swaps the patient's renderer
		// for the bed's shock sprite and back, so it needs a bed; while shocked the damage loop
		// skips health loss.
		if(isBeingShocked == !isApplied) {
			// state has changed
			isBeingShocked = isApplied;
			
			if(isApplied) {
				// start being shocked
				sprite.gameObject.renderer.enabled = false;
				bed.shockPatientSprite.gameObject.renderer.enabled = true;
				bed.shockPatientSprite.PlayAnim("shock");
			} else {
				// stop being shocked
				bed.shockPatientSprite.StopAnim();
				bed.shockPatientSprite.gameObject.renderer.enabled = false;
				sprite.gameObject.renderer.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Found lazily by the "Player" tag and cached after the first call.
	/// </summary>
	private Doctor Doctor {
		get {
			if(doctor == null) {
				GameObject obj = GameObject.FindGameObjectWithTag("Player");
				doctor = obj.GetComponent(typeof(Doctor)) as Doctor;
			}
			return doctor;
		}
	}
	
	#endregion
	#region Health
	/// <summary>
	/// Clamped to [0,1]; OnPatientHealthChanged fires on every set, even one that leaves the value
	/// unchanged.
	/// </summary>
	public float Health {
		get {
			return health;
		}
		set {
			health = Mathf.Clamp01(value);
			
			if(OnPatientHealthChanged != null) {
				OnPatientHealthChanged(this);
			}
		}
	}
	
	public float LowestHealthReached {
		get { return lowestHealthReached; }
	}
	
	public bool IsDead {
		get {
			return state == StateEnum.Dead;
		}
	}
	
	public bool IsInCardiacArrest {
		get {
			return state == StateEnum.CardiacArrest;
		}
	}
	
	public bool IsRecovering {
		get {
			return state == StateEnum.Recovering;
		}
	}

	public bool IsHealed {
		get {
			return state == StateEnum.Healed;
		}
	}
	#endregion
	#region Mood
	public float Mood {
		get {
			return mood;
		}
		set {
			// mood should never go negative
			mood = Mathf.Clamp01(value);
			if(OnPatientMoodChanged != null) {
				OnPatientMoodChanged(this);
			}
		}
	}
	
	/// <summary>
	/// Returns the change that survives clamping. Example: mood 0.9 plus 0.2 is stored as 1.0, so
	/// this returns about 0.1.
	/// </summary>
	public float AwardMood(float amount) {
		float before = mood;
		Mood += amount;
		return Mood - before;
	}
	#endregion
	#region Medication
	public int MedicineIndex {
		get { return medicineIndex; }
		set { medicineIndex = value; }
	}
	#endregion
	#region Dirt
	/// <summary>
	/// Starts from illness.dirt and applies each DirtTransfer effect in bed-upgrade order, each one
	/// taking the previous result.
	/// </summary>
	public float Dirt {
		get { 
			float retValue = illness.dirt;
			if(bed != null) {
				foreach(BedUpgrade upgrade in bed.BedUpgrades) {
					foreach(BedUpgrade.BedUpgradeEffect effect in upgrade.effects) {
						if(effect.effect == BedUpgrade.UpgradeEffect.DirtTransfer) {
							retValue = effect.NewValue(retValue);
						}
					}
				}
			}
			return retValue;
		}
	}
	#endregion
	

	#region Health	
	/// <summary>
	/// Swings, which happen in even 1 second increments, apply BEFORE a healing/damage
	/// </summary>
	private void MoodSwing() {
		// Only Waiting, Sick and CheckedOn change mood here; every other state leaves it as it is.
		if(maskMoodDecay) {
			return;
		}
		switch(state) {
			case StateEnum.Waiting:
				Mood += moodAdjustWaiting;
				break;
			case StateEnum.Sick:
			case StateEnum.CheckedOn:
				Mood += moodAdjustBeforeRecovery;
				break;
		}
	}
	
	public void IncreaseMoodIfPossible() {
		// CardiacArrest, Dead, Denied and Discharged all sort after Healed, so they get no bonus
		// either.
		if(!stateMoodAdjustApplied && state < StateEnum.Healed) {
			stateMoodAdjustApplied = true;
			IncreaseMood(moodAdjustPerState);
		}		
	}
	
	public void OnGivenGift() {
		if(talkative && onGivenGiftDialog.Length > 0) {
			Say(onGivenGiftDialog[Random.Range(0, onGivenGiftDialog.Length)]);
		}
		
		SendMessage("OnPatientGivenGift", this, SendMessageOptions.DontRequireReceiver);
	}
	
	public void OnGivenAdrenaline() {
		if(talkative && onGivenGiftDialog.Length > 0) {
			Say(onGivenGiftDialog[Random.Range(0, onGivenGiftDialog.Length)]);
		}
		
		SendMessage("OnPatientGivenAdrenaline", this, SendMessageOptions.DontRequireReceiver);
	}
	
	public void IncreaseMood(float amount) {
		float trueAmount = AwardMood(amount);
		// Example: a real gain of 0.2 gives (int)20.2 = 20, which is Good; 0.5 gives 50, which is
		// Great; 0.015 gives 1, which spawns no feedback.
		int realAmount = (int)(trueAmount * 101);
		
		// take not of this action
		if(realAmount > 1) {
			FloatyFeedback feedback = FloatyFeedbackManager.instance.SpawnFeedback(
				FloatyFeedbackManager.DirectionEnum.Positive, 
				FloatyFeedbackManager.TypeEnum.Mood,
				gameObject, gameObject);
			if(feedback != null) {
				if(realAmount >= 50) {
					feedback.Power = FloatyFeedback.PowerEnum.Great;
				} else if(realAmount >= 20) {
					feedback.Power = FloatyFeedback.PowerEnum.Good;
				}
			}
		}
		
		// see if we caused ecstasy
		if(trueAmount > 0 && mood >= 0.99f && OnPatientEcstatic != null) {
			OnPatientEcstatic(this);
		}
	}
	
	/// <summary>
	/// Health is raised through the clamping setter and the state is left unchanged.
	/// </summary>
	public void Adrenalize(float amount) {
		// health		
		Health += amount;
		
		// let the user know
		FloatyFeedbackManager.instance.SpawnFeedback(
				FloatyFeedbackManager.DirectionEnum.Positive, 
				FloatyFeedbackManager.TypeEnum.Adrenaline,
				gameObject, gameObject);
		
		if(OnPatientAdrenalized != null) {
			OnPatientAdrenalized(this);
		}
	}

	public void DecreaseMood(float amount) {
		float trueAmount = AwardMood(-amount);
		// Uses the same thresholds as IncreaseMood on the size of the real loss; there is no
		// low-mood event to match the ecstatic one.
		int realAmount = Mathf.Abs((int)(trueAmount * 101));
		
		// take note of this action
		if(realAmount > 1) {
			FloatyFeedback feedback = FloatyFeedbackManager.instance.SpawnFeedback(
				FloatyFeedbackManager.DirectionEnum.Negative, 
				FloatyFeedbackManager.TypeEnum.Mood,
				gameObject, gameObject);
			if(feedback != null) {
				if(realAmount >= 50) {
					feedback.Power = FloatyFeedback.PowerEnum.Great;
				} else if(realAmount >= 20) {
					feedback.Power = FloatyFeedback.PowerEnum.Good;
				}
			}
		}
	}
	
	/// <summary>
	/// A running loop still finishes its current wait and then exits before applying damage.
	/// Coroutines started later capture the new value and run normally.
	/// </summary>
	public void StopTakingDamage() {
		damageLoop++;
	}
	
	/// <summary>
	/// Immediate damage outside the tick loop. At zero health, mood goes to 0 and arrest needs the
	/// permit flag, a bed and a remaining arrest count; otherwise the patient dies, with a bed or
	/// chair death animation, and a bed pulses only when the doctor has not already queued it.
	/// </summary>
	public void TakeDamage(float amount, bool permitCardiacArrest) {
		Health -= amount;
		if(health <= 0) {
			// mood -> 0 (first to prevent repositioning due to mood swing)
			Mood = 0;

			if(talkative && onDeathDialog.Length > 0) {
				Say(onDeathDialog[Random.Range(0, onDeathDialog.Length)]);
			}

			if(permitCardiacArrest && canCardiacArrest && bed != null && cardiacArrestCount < maxCardiacArrestCount) {
				// cardiac arrest
				cardiacArrestCount++;
				State = StateEnum.CardiacArrest;
				sprite.PlayAnim(ANIM_CARDIACARREST);
				bed.OnOccupantWentIntoCardiacArrest();

                if(OnPatientCardiacArrest != null) {
                    OnPatientCardiacArrest(this);
                }
				SendMessage("OnPatientCardiacArrest", this, SendMessageOptions.DontRequireReceiver);
			} else {
				// kill
				CancelInvoke("TakeDamage");
				State = StateEnum.Dead;
				if(bed != null) {
					sprite.PlayAnim(ANIM_DEAD_BED);
					if(!Doctor.HasBedInActionQueue(bed)) {
						bed.Pulsate();
					}
				} else {
					sprite.PlayAnim(ANIM_DEAD_CHAIR);
				}

                if(OnPatientDied != null) {
                    OnPatientDied(this);
                }
				if(bed != null) {
					bed.BroadcastMessage("OnPatientStatusChanged", "death", SendMessageOptions.DontRequireReceiver);
				}
				SendMessage("OnPatientDied", this, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	/// <summary>
	/// Damage tick loop. Each tick waits for the illness rate plus the trash and bed modifiers,
	/// with a minimum of 0.05 seconds. Because StartCoroutine is called with an IEnumerator,
	/// StopCoroutine with the string name does not match it. The loop ends through its own
	/// condition or when StopTakingDamage stops it.
	/// </summary>
	private IEnumerator TakeDamage() {
		// Each tick resets the modifier from thmon when one exists, and bed DamageRate effects
		// then build on it. Example: damageRate 1 with modifier -0.3 waits 0.7 s, while a modifier
		// of -2 hits the floor.
		float rateModifier = 0;
		int loop = damageLoop;
		
		// loop until healing or checked up on
		while(state <= StateEnum.CheckedOn && health > 0) {
			// base rate
			if(thmon != null) {
				rateModifier = thmon.DamageRateModifier;
			}
			
			// Bed upgrade - damage rate
			if(bed != null) {
				foreach(BedUpgrade upgrade in bed.BedUpgrades) {
					foreach(BedUpgrade.BedUpgradeEffect effect in upgrade.effects) {
						if(effect.effect == BedUpgrade.UpgradeEffect.DamageRate) {
							rateModifier = effect.NewValue(rateModifier);
						}
					}
				}
			}
			
			// wait rate
			yield return new WaitForSeconds(Mathf.Max(0.05f, illness.damageRate + rateModifier));
			// Checked after the wait, so a stop request cancels the pending tick's damage.
			if(loop != damageLoop) {
				yield break;
			}
			
			// do damage
			float damage = illness.damage;
			if(contagions != null) {
				contagionsToExpire.Clear();
				foreach(Contagion contagion in contagions) {
        			// Decay is fed illness.damageRate, not the modified wait. Active contagions
        			// add damage scaled by this patient's constitution against them, and inactive
        			// ones are collected for removal.
        			if(contagion.Decay(illness.damageRate)) {
						damage += contagion.GetDamage(GetConstitutionAgainst(contagion));
					} else {
						contagionsToExpire.Add(contagion);
					}
				}
				
				foreach(Contagion contagion in contagionsToExpire) {
					contagions.Remove(contagion);
					if(contagion.ParticleEmitter != null) {
						Destroy(contagion.ParticleEmitter.gameObject);
					}
				}
			}
			
			// Bed upgrade - damage amount
			if(bed != null) {
				foreach(BedUpgrade upgrade in bed.BedUpgrades) {
					foreach(BedUpgrade.BedUpgradeEffect effect in upgrade.effects) {
						// DamageAmount effects apply to the total, including contagion damage.
						if(effect.effect == BedUpgrade.UpgradeEffect.DamageAmount) {
							damage = effect.NewValue(damage);
						}
					}
				}
			}

			// do not take damage when being shocked, to allow time to heal
			if(!isBeingShocked && state != StateEnum.Recovering) {
				Health -= damage;
			}
			
			// keep track of lowest health reached
			if(health < lowestHealthReached) {
				lowestHealthReached = health;
			}
			
			// transmit contagion
			if(bed != null && illness.contagion != null && illness.contagion.threat > 0) { // this does not include the child because children do not have a bed upgrade to cause contamination
				// bed upgrade - contagion threat
				float threat = illness.contagion.threat;
				foreach(BedUpgrade upgrade in bed.BedUpgrades) {
					foreach(BedUpgrade.BedUpgradeEffect effect in upgrade.effects) {
						if(effect.effect == BedUpgrade.UpgradeEffect.Contagiousness) {
							threat = effect.NewValue(threat);
						}
					}
				}
				// The threat after bed effects is stored on the illness's contagion before any
				// transmission attempt.
				illness.contagion.AdjustedThreat = threat;
				
				if(threat > 0) {
					// emit contagion to adjacent patients
					AttemptToTransmitContagion();
				}
			}

			// dialog
			if(health <= 0.1 && !onDyingDialogPlayed) {
				onDyingDialogPlayed = true;
				if(talkative && onDyingDialog.Length > 0) {
					Say(onDyingDialog[Random.Range(0, onDyingDialog.Length)]);
				}
			}
		}
		
		// if you are dead, kill us now
		if(health <= 0 && state != StateEnum.Dead && state != StateEnum.CardiacArrest) {
			// mood -> 0
			Mood = 0;
			
			if(talkative && onDeathDialog.Length > 0) {
				Say(onDeathDialog[Random.Range(0, onDeathDialog.Length)]);
			}
			
			if(canCardiacArrest) {
				if(bed != null && cardiacArrestCount < maxCardiacArrestCount) {
					// cardiac arrest and (temp) recovery
					cardiacArrestCount++;
					State = StateEnum.CardiacArrest;
					sprite.PlayAnim(ANIM_CARDIACARREST);
					bed.OnOccupantWentIntoCardiacArrest();
	
	                if(OnPatientCardiacArrest != null) {
	                    OnPatientCardiacArrest(this);
	                }
					SendMessage("OnPatientCardiacArrest", this, SendMessageOptions.DontRequireReceiver);
					yield break;
				}
			}
			
			// kill
			State = StateEnum.Dead;
			if(bed != null) {
				bed.BroadcastMessage("OnPatientStatusChanged", "death", SendMessageOptions.DontRequireReceiver);
				sprite.PlayAnim(ANIM_DEAD_BED);
				if(!Doctor.HasBedInActionQueue(bed)) {
					bed.Pulsate();
				}
			} else {
				sprite.PlayAnim(ANIM_DEAD_CHAIR);
			}
            if(OnPatientDied != null) {
                OnPatientDied(this);
            }
			SendMessage("OnPatientDied", this, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Only acts from CardiacArrest and needs a bed. Restoring prevState goes through the setter,
	/// so returning to Sick or CheckedOn awards points again before damage restarts.
	/// </summary>
	public void ReviveFromCardiacArrest() {
		// return to previous state and resume sickness
		if(state == StateEnum.CardiacArrest) {
			bed.BroadcastMessage("OnPatientStatusChanged", "revived", SendMessageOptions.DontRequireReceiver);
			State = prevState;
			sprite.PlayAnim(ANIM_SICK);
			StartCoroutine(TakeDamage());
			
            if(OnPatientRevived != null) {
                OnPatientRevived(this);
            }
		}
	}
	
	/// <summary>
	/// Started only after OnCureApplied moved medicineIndex past the last medicine, so index - 1 is
	/// the final medicine. The loop also keeps running in states sorted after Recovering, such as
	/// CardiacArrest, while health is below 1.
	/// </summary>
	private IEnumerator Heal() {
		float rateModifier = 0;
        while(state >= StateEnum.Recovering && health < 1) {
			if(thmon != null) {
				rateModifier = thmon.HealRateModifier;
			}
			
			// Bed upgrade - heal rate
			if(bed != null) {
				foreach(BedUpgrade upgrade in bed.BedUpgrades) {
					foreach(BedUpgrade.BedUpgradeEffect effect in upgrade.effects) {
						if(effect.effect == BedUpgrade.UpgradeEffect.HealRate) {
							rateModifier = effect.NewValue(rateModifier);
						}
					}
				}
			}
			
			// wait rate
			yield return new WaitForSeconds(Mathf.Max(0.05f, medicine[medicineIndex - 1].healRate + rateModifier));
			
			// heal
			float healAmount = medicine[medicineIndex - 1].periodicHealAmount;
			if(contagions != null) {
				contagionsToExpire.Clear();
				foreach(Contagion contagion in contagions) {
        			if(contagion.Decay(medicine[medicineIndex - 1].healRate)) {
						healAmount -= contagion.GetDamage(GetConstitutionAgainst(contagion));
					} else {
						contagionsToExpire.Add(contagion);
					}
				}
				
				foreach(Contagion contagion in contagionsToExpire) {
					contagions.Remove(contagion);
					if(contagion.ParticleEmitter != null) {
						Destroy(contagion.ParticleEmitter.gameObject);
					}
				}
			}
			// Contagion damage can outweigh healing. Example: periodic 0.05 minus contagion damage
			// 0.08 gives -0.03, clamped to 0 before the HealAmount effects.
			if(healAmount < 0) {
				healAmount = 0;
			}

			// Bed upgrade - heal amount
			if(bed != null) {
				foreach(BedUpgrade upgrade in bed.BedUpgrades) {
					foreach(BedUpgrade.BedUpgradeEffect effect in upgrade.effects) {
						if(effect.effect == BedUpgrade.UpgradeEffect.HealAmount) {
							healAmount = effect.NewValue(healAmount);
						}
					}
				}
			}
			
			Health += healAmount;
        }

		// If the loop ended because the state changed while health was below 1, nothing happens
		// here.
		if(health >= 1) {
			State = StateEnum.Healed;
			sprite.PlayAnim(ANIM_HEALED);
			if(!Doctor.HasBedInActionQueue(bed)) {
				bed.Pulsate();
			}
			if(talkative && onHealedDialog.Length > 0) {
				Say(onHealedDialog[Random.Range(0, onHealedDialog.Length)]);
			}

            if(OnPatientHealed != null) {
                OnPatientHealed(this);
            }
			// The status string sent is the value of ANIM_HEALED.
			bed.BroadcastMessage("OnPatientStatusChanged", ANIM_HEALED, SendMessageOptions.DontRequireReceiver);
			SendMessage("OnPatientHealed", this, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void OnMedicinePlacedByNurse() {
		if(talkative && onMedicinePlacedDialog.Length > 0) {
			Say(onMedicinePlacedDialog[Random.Range(0, onMedicinePlacedDialog.Length)]);
		}
	}
	
	public Chair Chair {
		get { return chair; }
	}
	#endregion
	
	#region Visual / Audio
	/// <summary>
	/// Does nothing without both a localization manager and a talk bubble.
	/// </summary>
	public void Say(LocalizedTags.Text tag) {
		if(localizationManager != null && talkBubble != null) {
			talkBubble.Say(localizationManager.Get(tag));
		}
	}
	
	public void RealignTalkBubble() {
		if(talkBubble != null) {
			talkBubble.transform.localPosition = transform.position + this.talkBubbleOffset;
		}
	}
	
	/// <summary>
	/// Rebuilds the bar from scratch, so it picks up the current bed transform and VIP flag.
	/// </summary>
	public void RealignSmartbar() {
		if(spawnedSmartBar != null) {
			Destroy(spawnedSmartBar);
		}
		SpawnSmartbar();
	}
	#endregion
	
	private void SpawnSmartbar() {
		// we need to spawn the smartbar as a child of the bed, but it needs to maintain its local, unscaled position
		Vector3 localSmartbarPosition = new Vector3(0, 0.25f, -37.575f);
		// Assigning transform.parent keeps the world pose, so with the bed at unit scale the bar's
		// local offset and scale come out unscaled; restoring the saved scale afterwards then
		// scales the bar along with the bed.
		Vector3 localBedScale = bed.transform.localScale;
		bed.transform.localScale = Vector3.one;
		spawnedSmartBar = Instantiate(smartBarPrefab, bed.transform.position + localSmartbarPosition, Quaternion.identity) as GameObject;
		spawnedSmartBar.transform.parent = bed.transform;
		bed.transform.localScale = localBedScale;
		
		// smart bar
		PatientSmartBar tempSmartBar = spawnedSmartBar.GetComponent(typeof(PatientSmartBar)) as PatientSmartBar;
		tempSmartBar.Patient = this;
		
		// mood bar
		PatientMoodBar tempMoodBar = spawnedSmartBar.GetComponent(typeof(PatientMoodBar)) as PatientMoodBar;
		tempMoodBar.Patient = this;
		tempMoodBar.moodBarRenderer.enabled = !PatientMoodBar.doNotRender;
		
		// vip
		tempSmartBar.vipRenderer.enabled = isVip;

		// update numapplicatoins
		if(medicineIndex < medicine.Length) {
			bed.BroadcastMessage("OnNumApplicationsChanged", medicine[medicineIndex].numRequiredApplications, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// A patient placed without being seated first has no health bar yet, so it is spawned here as
	/// non-VIP. The bed is assigned after _Spawn, and the damage coroutine already running reads it
	/// on later ticks.
	/// </summary>
	public void OnPlacedInBed(Bed bed) {
		chair = null;
		
		// spawn
		if(spawnedHealthBar == null) {
			_Spawn(sourceData, false);
		}
		
		// bed
		this.bed = bed;
		
		// state
		State = StateEnum.Sick;
		sprite.PlayAnim(ANIM_SICK);
		
		// talk bubble
		if(talkBubble != null) {
			talkBubble.transform.localPosition = transform.position + talkBubbleOffset;
		}
		
		// swap out health bar with smart bar
		if(spawnedHealthBar != null) {
			Destroy(spawnedHealthBar);
		}
		SpawnSmartbar();
		
		// admit dialog
		if(talkative && onAdmitDialog.Length > 0) {
			Say(onAdmitDialog[Random.Range(0, onAdmitDialog.Length)]);
		}
		
		// Bed upgrade - cardiac arrest
		foreach(BedUpgrade upgrade in bed.BedUpgrades) {
			foreach(BedUpgrade.BedUpgradeEffect effect in upgrade.effects) {
				if(effect.effect == BedUpgrade.UpgradeEffect.CardiacArrestTime) {
					cardiacArrestTime = effect.NewValue(cardiacArrestTime);
				}
			}
		}
		
		// notify bed
		bed.OnPatientPlaced(this);

        if(OnPatientPlacedInBed != null) {
            OnPatientPlacedInBed(this, bed);
        }
		SendMessage("OnPatientPlacedInBed", this, SendMessageOptions.DontRequireReceiver);
	}
	
	public void OnDischargedFromBed(Bed bed) {
		// A dead patient keeps Dead; every other state moves to Discharged, which awards points
		// and shows the star feedback.
		if(State != StateEnum.Dead) {
			State = StateEnum.Discharged;
			
            if(OnPatientDischarged != null) {
                OnPatientDischarged(this);
            }
			SendMessage("OnPatientDischarged", this, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void OnDoctorCheckedUp() {
		State = StateEnum.CheckedOn;
		
		// reward doctor with coin & xp
		if(isVip) {
			// coin
			// Half the award is scaled by the doctor's coin buff and truncated, then credited with the
			// mood through GameManager.AwardCurrency. Example: currencyAward 30 gives 15, and with a
			// 0.2 buff and no mood the credited and shown coin is (int)(15 * 1.2) = 18.
			int coinAwarded = GameManager.instance.AwardCurrency((int)(currencyAward / 2f * (1f + Doctor.CoinBuffMultiplier)), Mood);
			FloatyFeedback coinFeedback = FloatyFeedbackManager.instance.SpawnFeedback(
				FloatyFeedbackManager.DirectionEnum.Positive, 
				FloatyFeedbackManager.TypeEnum.Currency,
				gameObject, Doctor.gameObject);
			if(coinFeedback != null) {
				coinFeedback.SetText(coinAwarded.ToString());
			}
			
			// xp
			int xpAwarded = (int)(xpAward / 2f);
			xpAwarded = (int)(xpAwarded * (1 + Doctor.XPBuffMultiplier) * GameManager.instance.augmentXpMultiplier);
            if(HasRelativesInRoom) {
				xpAwarded = (int)(xpAwarded * HospitalManager.instance.patientSameRoomXPBonus);
            }
			global::Doctor.instance.AwardXP(xpAwarded);
		}
		
		// update smartbar
		if(illness.requiredMachines != null && illness.requiredMachines.Length > 0) {
			bed.BroadcastMessage("OnPatientStatusChanged", "machine-needed", SendMessageOptions.DontRequireReceiver);
		} else {
			bed.BroadcastMessage("OnPatientStatusChanged", "checkedup", SendMessageOptions.DontRequireReceiver);
		}
		
		if(talkative && onCheckedOnDialog.Length > 0) {
			Say(onCheckedOnDialog[Random.Range(0, onCheckedOnDialog.Length)]);
		}

        if(OnPatientCheckedUp != null) {
            OnPatientCheckedUp(this);
        }
		SendMessage("OnCheckedUp", this, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Example with 3 required applications: the first two return the patient to Sick, which awards
	/// points each time, and the third advances medicineIndex. After the last medicine, only a
	/// patient with an empty childId moves to Recovering or Healed.
	/// </summary>
	public void OnCureApplied() {
		Medicine medication = medicine[medicineIndex];
		medication.ApplicationCount++;
		
		// update patient atlk bubble's smart bar
		bed.BroadcastMessage("OnNumApplicationsChanged", medication.numRequiredApplications - medication.ApplicationCount, SendMessageOptions.DontRequireReceiver);
		
		// heal amount
		Health += medication.instantHealAmount;
		
		if(medication.ApplicationCount >= medication.numRequiredApplications) {
			// its over
			medicineIndex++;
			if(medicineIndex >= medicine.Length) {
				if(childId.Length <= 0) {
					if(health < 1) {
						State = StateEnum.Recovering;
	
						StopCoroutine("TakeDamage");
						sprite.PlayAnim(ANIM_RECOVERING);
						// Started by name so that ResetToSickState's StopCoroutine("Heal") can
						// stop it.
						StartCoroutine("Heal");
						CancelInvoke("MoodSwing");
						SendMessage("OnPatientHealingStarted", this, SendMessageOptions.DontRequireReceiver);
					} else
					if(health >= 1) {
						State = StateEnum.Healed;
						StopCoroutine("TakeDamage");
						sprite.PlayAnim(ANIM_HEALED);
						if(!Doctor.HasBedInActionQueue(bed)) {
							bed.Pulsate();
						}
						CancelInvoke("MoodSwing");
                        if(OnPatientHealed != null) {
                            OnPatientHealed(this);
                        }
                        SendMessage("OnPatientHealed", this, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		} else {
			// reward doctor with coin & xp if this is a VIP
			if(isVip) {
				// coin
				int coinAwarded = GameManager.instance.AwardCurrency((int)(currencyAward / 2f * (1f + Doctor.CoinBuffMultiplier)), Mood);
				FloatyFeedback coinFeedback = FloatyFeedbackManager.instance.SpawnFeedback(
					FloatyFeedbackManager.DirectionEnum.Positive, 
					FloatyFeedbackManager.TypeEnum.Currency,
					gameObject, Doctor.gameObject);
				if(coinFeedback != null) {
					coinFeedback.SetText(coinAwarded.ToString());
				}
				
				// xp
				int xpAwarded = (int)(xpAward / 2f);
				xpAwarded = (int)(xpAwarded * (1 + Doctor.XPBuffMultiplier));
	            if(HasRelativesInRoom) {
					xpAwarded = (int)(xpAwarded * HospitalManager.instance.patientSameRoomXPBonus);
	            }
				global::Doctor.instance.AwardXP(xpAwarded);
			}
			State = StateEnum.Sick;
		}
		
		if(talkative && onGivenCureDialog.Length > 0) {
			Say(onGivenCureDialog[Random.Range(0, onGivenCureDialog.Length)]);
		}

        if(OnPatientGivenCure != null) {
            OnPatientGivenCure(this);
        }
		SendMessage("OnPatientGivenCure", this, SendMessageOptions.DontRequireReceiver);
	}
	
	public bool NoAwardWhenPlacedInBed {
		get { return noAwardWhenPlacedInBed; }
		set { noAwardWhenPlacedInBed = value; }
	}
	
	public Bed Bed {
		get { return bed; }
		set { bed = value; }
	}

	/// <summary>
	/// True when a different bed in the same room holds a living occupant with the same id.
	/// </summary>
	public bool HasRelativesInRoom {
		get {
			if(bed != null && bed.Room != null) {
				Room room = bed.Room;
				foreach(PhysicalObject obj in room.ObjectsInRoom) {
					if(obj is Bed) {
						Bed tempBed = (Bed)obj;
						if(tempBed != bed && tempBed.Occupant != null && !tempBed.Occupant.IsDead && tempBed.Occupant.id == this.id) {
							return true;
						}
					}
				}
			}
			return false;
		}
	}
	
	/// <summary>
	/// Does nothing without a bed. Health and mood are copied before the bed places the new
	/// patient, and VIP status is reapplied to it through MakeVIP and a smart bar refresh.
	/// </summary>
	public void TransformToNewPatient(Patient newPatient) {
		if(bed != null) {
			// transformed
			if(OnPatientTransformed != null) {
				OnPatientTransformed(this);
			}
			
			// health and mood
			newPatient.Health = Health;
			newPatient.Mood = mood;
			
			// bed
			bed.MakeEmpty(false);
			bed.ManuallyPlacePatient(newPatient, true);
			
			// vip
			if(isVip) {
				newPatient.MakeVIP();
				newPatient.UpdateSmartbar();
			}
		}
	}
	
	/// <summary>
	/// Needs a smart bar to exist, so it only works after SpawnSmartbar has run.
	/// </summary>
	public void UpdateSmartbar() {
		PatientSmartBar smartbar = spawnedSmartBar.GetComponent<PatientSmartBar>();
		smartbar.vipRenderer.enabled = isVip;
		
		// update numapplicatoins
		if(medicineIndex < medicine.Length) {
			bed.BroadcastMessage("OnNumApplicationsChanged", medicine[medicineIndex].numRequiredApplications, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public bool RequiresMachine(string id) {
		return illness.MachineById(id) != null;
	}
	
	public void HideSmartBar() {
		if(spawnedSmartBar != null) {
			spawnedSmartBar.SetActiveRecursively(false);
		}
	}
	
	public void DestroyHealthBar() {
		if(spawnedHealthBar) {
			Destroy(spawnedHealthBar);
		}
		if(spawnedSmartBar) {
			Destroy(spawnedSmartBar);
		}
	}
	
	/// <summary>
	/// Returns null once every medicine has been completed.
	/// </summary>
	public Medicine CurrentMedication {
		get {
			if(medicineIndex < medicine.Length) {
				return medicine[medicineIndex];
			}
			return null;
		}
	}
	
	/// <summary>
	/// The first resilience entry for the contagion's illness replaces defaultConstitution; without
	/// one the default is used.
	/// </summary>
	public float GetConstitutionAgainst(Contagion contagion) {
		float constitution = defaultConstitution;
		
		if(illnessResilience != null) {
			foreach(Resilience resilience in illnessResilience) {
				if(resilience.illness == contagion.illness) {
					constitution = resilience.constitution;
					break;
				}
			}
		}
		
		return constitution;
	}
	
	/// <summary>
	/// Refuses the patient's own illness and any illness already carried. Immunity starts at the
	/// default and bed Immunity effects modify it, but a matching resilience entry then replaces
	/// that value entirely, bed effects included.
	/// </summary>
	public bool CanContractContagion(Contagion contagion) {
		bool cannotContract = contagion.illness == illness.id;
		if(!cannotContract && contagions != null) {
			foreach(Contagion otherContagion in contagions) {
				if(otherContagion.illness == contagion.illness) {
					cannotContract = true;
					break;
				}
			}
		}
		
		if(cannotContract) {
			return false;
		}

		float immunity = defaultImmunity;
		
		// negatives from bedupgrade
		if(bed != null) {
			foreach(BedUpgrade upgrade in bed.BedUpgrades) {
				foreach(BedUpgrade.BedUpgradeEffect effect in upgrade.effects) {
					if(effect.effect == BedUpgrade.UpgradeEffect.Immunity) {
						immunity = effect.NewValue(immunity);
					}
				}
			}
		}
		
		// negatives from resilience
		if(illnessResilience != null) {
			foreach(Resilience resilience in illnessResilience) {
				if(resilience.illness == contagion.illness) {
					immunity = resilience.immunity;
					break;
				}
			}
		}
		
		// measure exposure to contagion versus defenses
		return contagion.IsContracted(immunity);
	}
	
	/// <summary>
	/// The stored contagion is the copy returned by Copy(), and Contract is called on that copy
	/// with this patient's transform.
	/// </summary>
	public void ContractContagion(Contagion contagion) {
		if(!HasContagion(contagion)) {
			if(contagions == null) {
				this.contagions = new List<Contagion>(4);
			}
			
			// track a copy of the contagion
			contagion = contagion.Copy();
			contagion.Contract(transform.position + new Vector3(0, 1, 20), transform);
			contagions.Add(contagion);
			
			if(OnContractedContagion != null) {
				OnContractedContagion(this);
			}
		}
	}
	
	/// <summary>
	/// Scans the list only when this patient's own illness has a contagion and the incoming one is
	/// a different illness; otherwise it returns false. CanContractContagion does its own duplicate
	/// scan regardless.
	/// </summary>
	public bool HasContagion(Contagion contagion) {
		if(illness.contagion != null && contagion.illness != illness.id && contagions != null) {
			foreach(Contagion list_contagion in contagions) {
				if(list_contagion.illness == contagion.illness) {
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Tries each occupied adjacent bed in turn; each occupant gets its own roll through
	/// CanContractContagion.
	/// </summary>
	public void AttemptToTransmitContagion() {
		if(bed != null) {
			List<Bed> adjacentBeds = bed.AdjacentBeds;
			foreach(Bed bed in adjacentBeds) {
				if(bed.Occupant != null) {
					AttemptToTransmitContagion(bed.Occupant);
				}
			}
		}
	}
	
	public void AttemptToTransmitContagion(Patient patient) {
		if(illness.contagion != null && illness.contagion.threat > 0) {
			// Only patients in Sick, CheckedOn or Recovering can be infected.
			if(patient.State == StateEnum.CheckedOn || patient.State == StateEnum.Sick || patient.State == StateEnum.Recovering) {
				if(patient.CanContractContagion(illness.contagion)) {
					patient.ContractContagion(illness.contagion);
				}
			}
		}
	}
	
	/// <summary>
	/// Returns true only when the doctor accepted the contagion and HostContagion was called.
	/// </summary>
	public bool AttemptToHostContagion(Doctor doctor) {
		if(illness.contagion != null && illness.contagion.threat > 0 && doctor.CanHostContagion(illness.contagion)) {
			doctor.HostContagion(illness.contagion);
			return true;
		}
		return false;
	}
}
