using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[RequireComponent( typeof(PackedSprite) )]
public class Bed : PhysicalObject {
	
	public enum States {
		Empty,
		Full,
		Dirty
	};
	
	const string ANIM_EMPTY						= "Empty";
	const string ANIM_DIRTY						= "Dirty";
	const string ANIM_FULL						= "Full";
	const string ANIM_CLEAN						= "Clean";
	const string ANIM_PREGNANT					= "PregnantNormal";
	const string ANIM_PREGNANT_SPECIAL			= "PregnantScenario";
	const string ACT_ANIM_VISIT_E				= "visit_e";
	const string ACT_ANIM_VISIT_W				= "visit_w";
	const string ACT_ANIM_CHECKUP_E				= "checkup_e";
	const string ACT_ANIM_CHECKUP_W				= "checkup_w";
	const string ACT_ANIM_SHOOT_E				= "shoot_e";
	const string ACT_ANIM_SHOOT_W				= "shoot_w";
	
	public delegate void BedEventHandler(Bed bed);
	public static event BedEventHandler OnBedSpawned;
	public static event BedEventHandler OnBedRemoved;
	public static event BedEventHandler OnBedGivenGift;
	public static event BedEventHandler OnBedGivenAdrenaline;
	public static event BedEventHandler OnBedCleaned;
	public static event BedEventHandler OnBedGivenCure;
	public static event BedEventHandler OnBedCleared;
	public static event BedEventHandler OnAwardedBonusXP;
	
	public States state;
	private Patient occupant;
	
	public Transform patientHook;										// Transform
	
	// Timing
	public float minVisitTime = 1.0f;
	public float cleanTime = 2.0f;
	
	private PackedSprite sprite;
	private ScoreMultiplier scoreMultiplier;
	
	private GameObject who;												// who is interacting
	private PocketableItem cure;										// what has been mixed and dished out for remedying the patient
	private bool doctorQueable = true;
	private bool dischargeDisabled = false;
	private bool forceAcceptGift = false;
	private bool forceAcceptAdrenaline = false;
	private List<BedUpgrade> bedUpgrades = new List<BedUpgrade>(2);
	public PackedSprite shockPatientSprite;
	private List<Bed> adjacentBeds = new List<Bed>(4);
	private GameObject whoReg = null;		// dual arrival protection
	
	/// <summary>
	/// Spawn is announced from Awake, so listeners hear of the bed before its Start has set the
	/// initial animation.
	/// </summary>
	protected override void Awake() {
		base.Awake();
		scoreMultiplier = ScoreMultiplier.instance;
		sprite = GetComponent( typeof( PackedSprite ) ) as PackedSprite;
		if ( patientHook == null ) {
			patientHook = transform;
		}
		if ( OnBedSpawned != null ) {
			OnBedSpawned( this );
		}
	}
	
	/// <summary>
	/// Static events are subscribed while enabled and dropped on disable, so a disabled or
	/// destroyed bed never receives them.
	/// </summary>
	private void OnEnable() {
		GiftMachine.OnNurseGrabbedGift += HandleGiftMachineOnNurseGrabbedGift;
		Patient.OnPatientDied += HandlePatientOnPatientDied;
		Patient.OnPatientTransformed += HandlePatientOnPatientTransformed;
		Machine.OnMachineRemoved += HandleMachineOnMachineRemoved;
	}
	
	private void OnDisable() {
		GiftMachine.OnNurseGrabbedGift -= HandleGiftMachineOnNurseGrabbedGift;
		Patient.OnPatientDied -= HandlePatientOnPatientDied;
		Patient.OnPatientTransformed -= HandlePatientOnPatientTransformed;
		Machine.OnMachineRemoved -= HandleMachineOnMachineRemoved;
	}
		
	protected override void Start() {
		
		base.Start();

		// Initial animations
		switch( state ) {
			case States.Dirty :
				sprite.PlayAnim(ANIM_DIRTY);
				break;
			case States.Empty :
				sprite.PlayAnim(ANIM_EMPTY);
				break;
		}
	}
	
	/// <summary>
	/// This searches the whole scene on every read, so callers should cache the result rather than
	/// read it each frame.
	/// </summary>
	public static Bed[] All {
		get {
			return FindObjectsOfType(typeof(Bed)) as Bed[];
		}
	}
	
	// A forced stop bypasses the pulsate filtering below
	public void StopPulsate(bool forced) {
		if (forced) {
			base.StopPulsate();
		} else {
			StopPulsate();
		}
	}
	
	/// <summary>
	/// A bed can be removed only when it is empty and not pulsating, that is, with no pending task
	/// on it.
	/// </summary>
	public override bool IsRemoveable {
		get {
			return (state == States.Empty && !IsPulsating);
		}
	}
	
	public override void Remove() {
		base.Remove();
		foreach (Hook hook in GetComponentsInChildren(typeof(Hook))) {
			HookManager.instance.RemoveHook(hook);
		}	
		if ( OnBedRemoved != null ) {
			OnBedRemoved( this );
		}
	}
	
	/// <summary>
	/// If a diagnosis machine the occupant still needs is removed, the patient can no longer be
	/// treated, so every pending prescription, cure and trip for this bed is cancelled before the
	/// bed is emptied.
	/// </summary>
	private void HandleMachineOnMachineRemoved(Machine machine) {
		if (occupant != null) {
			if (machine as DiagnosisMachine != null) {
				DiagnosisMachine diagnosisMachine = (DiagnosisMachine)machine;
				if (occupant.RequiresMachine(diagnosisMachine.id)) {
					foreach (Pharmacy pharmacy in Pharmacy.Pharmacies) {
						pharmacy.ClearPrescriptionsAndCuresFor(occupant);		
					}
					Doctor doctor = Doctor.instance;
					doctor.ClearPrescriptionsFor(this);
					doctor.ClearDiagnosisOrderFor(this);
					doctor.DisruptTripIfGoingTo(this);
					Nurse nurse = Nurse.instance;
					nurse.ClearCureFor(this);
					nurse.DisruptTripIfGoingTo(this);			
					// Emptying before the forced stop leaves occupant null, so the stop is not
					// blocked by the occupant checks in StopPulsate.
					MakeEmpty(false);
					StopPulsate(true);
				}
			}
		}
	}
	
	/// <summary>
	/// The pulse is kept while any task on this bed is still pending or cannot yet be finished;
	/// only when no condition below holds does the base stop run.
	/// </summary>
	public override void StopPulsate() {
		bool isDoctor = this.Doctor.HasPrescriptionFor(this);
		if (
			
			// give `Doctor` exclusive pulsating access 
			
			(!isDoctor && occupant != null && occupant.State == Patient.StateEnum.Sick) ||
			
			// `Doctor` | `Nurse` should not initiate tasks that can't be completed
			
			(occupant != null && (occupant.IsDead || occupant.IsInCardiacArrest || occupant.IsHealed)) ||
			(this.Nurse.HasCureFor(this) ||
			(this.HasCure && !this.Doctor.HasBedInActionQueue(this)) ||
			(this.IsDirty && !this.Nurse.HasBedInActionQueue(this)) ||
			(Chair.CurrentlySelectedChair != null))
			) {
			
			// stop propagation of `StopPulsate()`
			
		} else {
			base.StopPulsate();
		}
	}
		
	public States State {
		get { return state; }
		set { state = value; }
	}
	
	public bool IsEmpty {
		get {
			return state == States.Empty;
		}
	}
	
	
	public bool IsFull {
		get {
			return state == States.Full;
		}
	}
	
	
	public bool IsDirty {
		get {return state == States.Dirty;}
	}
	
	
	public Patient Occupant {
		get { return occupant; }
	}
	
	public void SetPatient(Patient patient, bool pulsate) {
		
		// The occupant is set before the patient is notified, so OnPlacedInBed and the broadcast
		// receivers already see this bed as holding the patient.
		occupant = patient;
		
		
		patient.transform.parent 	= patientHook;
		Vector3 offset 				= patient.bedHookOffset;
		offset.y += 0.1f; // adding some y just to make sure they are on top of the bed
		patient.transform.localPosition	= offset; // ensures the position of patient as it gets placed in bed
		patient.transform.localScale	= patient.bedLocalScale;
		// Fire and tourette patients first need a machine rather than a checkup, so the bed does
		// not pulse for the doctor.
		if (pulsate && (patient.id != "fire" && patient.id != "tourette")) {
			Pulsate();
		}
		patient.OnPlacedInBed(this);	
		// Upgrades on the bed, such as the breathing machine, start running on this message.
		BroadcastMessage("OnPatientPlacedInBedFromBed",this,SendMessageOptions.DontRequireReceiver);
	}
	
	
	/// <summary>
	/// Restores a patient without pulsing, callbacks or scoring, and sets the Full state and
	/// animation here directly.
	/// </summary>
	public void SetPatientUnaltered(Patient patient) {

		occupant 			= patient;
		patient.transform.parent 	= patientHook;
		Vector3 offset 				= patient.bedHookOffset;
		offset.y += 0.1f; // adding some y just to make sure they are on top of the bed
		patient.transform.localPosition	= offset; // ensures the position of patient as it gets placed in bed
		patient.transform.localScale	= patient.bedLocalScale;
		patient.Bed = this;
		patient.RealignTalkBubble();
		patient.RealignSmartbar();
		state = States.Full;
		sprite.PlayAnim(ANIM_FULL);
		
	}
	
	
	/*
	 * ACTION HANDLERS
	 */
	
	public override ActAnimation ActAnimation(PathingPad pathingPad, Player who) {
		// The Player tag is compared so that only the doctor uses the checkup or shoot animation
		// on a sick patient; everyone else gets the visit animation.
		if (occupant != null && occupant.State == Patient.StateEnum.Sick && who.tag == "Player") {
			if ( occupant.id.StartsWith("zom") ) {
				switch ( pathingPad.facing ) {
					case Def.Facing.E :
						return this.actAnimationTable[ ACT_ANIM_SHOOT_E ];
					case Def.Facing.W :
						return this.actAnimationTable[ ACT_ANIM_SHOOT_W ];
				}	
			} else {
				switch ( pathingPad.facing ) {
					case Def.Facing.E :
						return this.actAnimationTable[ ACT_ANIM_CHECKUP_E ];
					case Def.Facing.W :
						return this.actAnimationTable[ ACT_ANIM_CHECKUP_W ];
				}
			}
		} else {
			switch ( pathingPad.facing ) {
				case Def.Facing.E :
					return this.actAnimationTable[ ACT_ANIM_VISIT_E ];
				case Def.Facing.W :
					return this.actAnimationTable[ ACT_ANIM_VISIT_W ];
			}
		}
		// Reached only for a facing other than E or W.
		return base.ActAnimation(pathingPad, who);
	}

	/// <summary>
	/// The doctor's time depends on the patient's state; a nurse cleaning an empty bed takes
	/// cleanTime. Any other case starts at zero and is raised to minVisitTime below.
	/// </summary>
	protected override void ActOnObject(GameObject who) {

		// Determine the required action time
		float actionTime				= 0.0f;
				
		// Player
		Player player 					= who.GetComponent(typeof(Player)) as Player;
		if ( player != null ) {
			if ( occupant != null ) {
				if ( player as Doctor ) {
					switch( occupant.State ) {
						case Patient.StateEnum.Sick :
							actionTime 				= ((Doctor)player).GetCheckupTime(occupant);
							break;
						case Patient.StateEnum.CheckedOn :		// typically this is when we cure them of status effects
							actionTime 				= ((Doctor)player).GetCureTime(occupant);
							break;
					}
				}
			} 
			// Nurse antes: Clean
			else if (player as Nurse) {
				actionTime 		= cleanTime;
			}
		}
		
		// If bed is being interacted with by another actor then race to set the temporary flag
		if ( this.who != null) {
			
			whoReg = who;							// not the race winner, but register first
			StartCoroutine(WaitForOtherActorToFinish(actionTime));
			
		} else {
			
			this.who					= who;
			// Every interaction lasts at least minVisitTime; for example a 0.4 s checkup with
			// minVisitTime 1.0 runs for 1.0 s.
			actionTime 					= Mathf.Max(minVisitTime, actionTime);
			
			// Start Temporal Event
			BroadcastMessage("OnTemporalEventBegin", actionTime, SendMessageOptions.DontRequireReceiver);
			Invoke("Done", actionTime);
			base.ActOnObject(who);
		}
	}
	
	/// <summary>
	/// The wait is polled every 0.1 s and taken off the actor's own time; for example 2.0 s with
	/// 1.5 s of waiting leaves about 0.5 s more. Time already used up adds no extra wait.
	/// </summary>
	private IEnumerator WaitForOtherActorToFinish(float waitTime) {	
		float t = waitTime;
		while ( this.who != null ) {
			yield return new WaitForSeconds(0.1f);
			t -= 0.1f;
		}
		if (t>0f) {
			yield return new WaitForSeconds(t);
		}
		// The waiting actor takes over only after the first one has been cleared, so Done is
		// called for the right actor.
		who = whoReg;
		base.ActOnObject(who);
		Done();
	}
		
	public bool IsBeingAttendedTo {
		get {
			return who != null;
		}
	}
	
	
	// ACTION HANDLERS
	private void HandlePatientOnPatientDied(Patient patient) {		
		// The finishing timer is cancelled so that Done does not later run for an actor who has
		// already been interrupted.
		if (who != null && patient == occupant) {
			CancelInvoke("Done");
			Pulsate();
			SendMessage("OnTemporalEventCancelled", SendMessageOptions.DontRequireReceiver);
			who.SendMessage("DisruptCurrentAction");
			who = null;
		}
	}

	/// <summary>
	/// A transformed patient interrupts an interaction in the same way as a death.
	/// </summary>
	private void HandlePatientOnPatientTransformed(Patient patient) {		
		HandlePatientOnPatientDied(patient);
	}
	
	// Machine is done
	protected override void Done() {
		
		base.Done();			// Anything specific to `base` gets done
		StopPulsate();
		
		// Send a message directly to the incoming person (who)
		who.SendMessage("ActOnObjectComplete", this.gameObject);

		Player bedWho 				= who.GetComponent( typeof(Player)) as Player;
		if ( bedWho != null ) {
			bedWho.AttendToBed(this);
		}
		
		// Tada!
		who						= null;
	}
	
	
	// Handle things (e.g. Chairs) coming onto the Bed
	protected override void ObjectInteracted(GameObject gameObject) {
		
		// If Bed is empty,
		//		Put the selected chair's patient on Bed
		//		Release the chair
		if (IsEmpty) {
			
			// Admission moves the selected chair's patient here; the other empty beds and the exit
			// sign stop pulsing because the selection is now used up.
			Chair chair = Chair.CurrentlySelectedChair;
			Chair.ClearCurrentlySelectedChair();
			foreach (Bed bed in hm.Beds) {
				if (bed.gameObject.active && bed.IsEmpty) {
					bed.StopPulsate();
				}
			}
			if (hm.ExitSign != null) {
				hm.ExitSign.StopPulsate();
			}
			SetPatient(chair.Patient, true);
			// The chair is released after SetPatient has moved the patient's transform, so the
			// patient is never left without a parent.
			chair.RemovePatient();		// no longer responsible for Patient
			state = States.Full;
			
			FloatyFeedback f = FloatyFeedbackManager.instance.SpawnFeedback(FloatyFeedbackManager.DirectionEnum.Positive, FloatyFeedbackManager.TypeEnum.Action, chair.gameObject, gameObject, false);
			if ( f != null ) {
				f.ApplyMetaData( new object[] {FloatyFeedbackActionConfigurator.ActionEnum.admit} );
			}
			
		// Patient is in cardiac arrest
		} else {
			// A bed that is not empty is taken to have an occupant here.
			if ( occupant.State == Patient.StateEnum.CardiacArrest ) {
				SendMessage("OnCardiacArrestInteraction", occupant);
			}
		}
	}
	
	/*
	 * EVENT HANDLERS
	 */
	
	public void ManuallyPlacePatient(Patient patient, bool pulsate) {
		SetPatient(patient, pulsate);
		state = States.Full;
	}
	
	/// <summary>
	/// The scoring multiplier records the admission as a doctor action.
	/// </summary>
	public void OnPatientPlaced(Patient patient) {
		if (patient.id == "pregnant" || patient.id == "mommy") {
			sprite.PlayAnim(ANIM_PREGNANT);
		} else {
			sprite.PlayAnim(ANIM_FULL);
		}
		scoreMultiplier.RegisterPlayerAction( this.Doctor, patient.gameObject);	//write down doctor's admit
		if (patient.id == "fire" || patient.id == "tourette") {
			BroadcastMessage("OnPatientStatusChanged", "machine-needed", SendMessageOptions.DontRequireReceiver);
		} else {
			BroadcastMessage("OnPatientStatusChanged", "needscheckup", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void MakeEmpty(bool sendDischargeMessage) {
		MakeEmpty(sendDischargeMessage, true);
	}
	
	public void MakeDirty() {
		state = States.Dirty;
		sprite.PlayAnim(ANIM_DIRTY);
		Pulsate();
	}
	
	/// <summary>
	/// The state is changed only when there is an occupant, so calling this on an empty bed does
	/// nothing. With destroyOccupant false the patient object is kept for the caller to reuse.
	/// </summary>
	public void MakeEmpty(bool sendDischargeMessage, bool destroyOccupant) {
		if (occupant != null) {
			HideStatusIcon();
			state = States.Empty;
			sprite.PlayAnim(ANIM_EMPTY);
			if(destroyOccupant) {
				Destroy(occupant.gameObject);
		}
			occupant = null;
			cure = null;
			if (sendDischargeMessage) {
				BroadcastMessage("OnPatientDischargedFromBed",this,SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	
	/// <summary>
	/// The reference is kept in patient because occupant is cleared below, before the discharge
	/// broadcast.
	/// </summary>
	public void OnPatientDischarged() {
		
		HideStatusIcon();
		
		// Hold on to a reference first
		Patient patient = occupant;

		state			= States.Dirty;
		sprite.PlayAnim(ANIM_DIRTY);
		// Rewards use the patient's data, so the patient is notified before coins and XP are paid.
		occupant.OnDischargedFromBed(this);
		
		if (!Occupant.IsDead) {
			// Buffs are fractions added to 1; for example 40 coins with a 0.25 buff credits and shows
			// 50.
			int coinsAwarded = GameManager.instance.AwardCurrency((int)(occupant.currencyAward * (1f + this.Doctor.CoinBuffMultiplier)), occupant.Mood);
			FloatyFeedback f = 
				FloatyFeedbackManager.instance.SpawnFeedback(FloatyFeedbackManager.DirectionEnum.Positive, FloatyFeedbackManager.TypeEnum.Currency, gameObject, this.Doctor.gameObject);
			if ( f != null ) {
				f.SetText(coinsAwarded.ToString());
			}
			
			int xpIncrement = occupant.xpAward;
			// For example 100 XP with a 0.5 buff and an augment of 1.2 gives 180; the casts to int
			// truncate.
			xpIncrement = (int)(xpIncrement * (1f + this.Doctor.XPBuffMultiplier) * GameManager.instance.augmentXpMultiplier);
			
			// if patient is with family
			if (Occupant.HasRelativesInRoom) {
				xpIncrement = (int)(xpIncrement * HospitalManager.instance.patientSameRoomXPBonus);
				if (OnAwardedBonusXP != null) {
					OnAwardedBonusXP(this);
				}
			}
			
			Doctor.instance.AwardXP(xpIncrement);
		}
		
		// Handle morgue hand-off here
		Morgue morgue		= Morgue.instance;
		// A dead patient goes to the morgue only if its table is free; otherwise the patient is
		// destroyed like a living one.
		if ( Occupant.IsDead && morgue != null && morgue.Table.IsEmpty ) {
			morgue.Table.PlaceOccupant(occupant);
		} else {
			Destroy(patient.gameObject);
		}
		occupant			= null;
		cure				= null;
		
		// The bed pulses for cleaning unless the nurse already has it queued.
		if (!this.Nurse.HasBedInActionQueue(this)) {
			Pulsate();
		}
		if (OnBedCleared != null) {
			OnBedCleared(this);
		}
		BroadcastMessage("OnPatientDischargedFromBed",this,SendMessageOptions.DontRequireReceiver);
	}
	
	
	public void OnCleaned() {
		state = States.Empty;	
		sprite.PlayAnim(ANIM_CLEAN);
		if (OnBedCleaned != null) {
			OnBedCleaned(this);
		}
		FloatyFeedback f = FloatyFeedbackManager.instance.SpawnFeedback(FloatyFeedbackManager.DirectionEnum.Positive, FloatyFeedbackManager.TypeEnum.Action, gameObject, gameObject, false);
		if ( f != null ) {
			f.ApplyMetaData( new object[] {FloatyFeedbackActionConfigurator.ActionEnum.cleaned} );
		}
		// While a chair is selected, the freshly cleaned bed pulses as a place to admit.
		if (Chair.HasChairSelected) {
			PulsateForce();
		}
	}
	
	/// <summary>
	/// The doctor applies the cure later, so the bed pulses unless the doctor already has it
	/// queued.
	/// </summary>
	public void OnGivenCure(PocketableItem cure) {
		this.cure 		= cure;
		if (!this.Doctor.HasBedInActionQueue(this)) {
			Pulsate();
		}
		Occupant.OnMedicinePlacedByNurse();
		
		if ( OnBedGivenCure != null ) {
			OnBedGivenCure(this);
		}
		
		FloatyFeedback f = FloatyFeedbackManager.instance.SpawnFeedback(FloatyFeedbackManager.DirectionEnum.Positive, FloatyFeedbackManager.TypeEnum.Action, gameObject, gameObject, false);
		if ( f != null ) {
			f.ApplyMetaData( new object[] {FloatyFeedbackActionConfigurator.ActionEnum.meds} );
		}
		
		BroadcastMessage("OnBedGivenCure", cure, SendMessageOptions.DontRequireReceiver);
	}
	
	
	public void OnOccupantWentIntoCardiacArrest() {
		BroadcastMessage("OnPatientStatusChanged", "cardiacarrest", SendMessageOptions.DontRequireReceiver);
		gameObject.BroadcastMessage("OnPatientWentIntoCardiacArrest", occupant, SendMessageOptions.DontRequireReceiver);
	}
	
	private void HideStatusIcon() {
		BroadcastMessage("OnHideStatusIcon", SendMessageOptions.DontRequireReceiver);
	}
	
	public bool HasCure {
		get {
			return cure != null && cure.type != PocketableItem.TypeEnum.Unspecified;
		}
	}
	
	
	// Patient can die, or go into cardiac arrest during the interval between Doctor creates the cure and the Nurse applies it to the Bed
	public void ApplyCureToPatient() {
		Patient occupant = this.occupant;
		if (HasCure && !occupant.IsDead && !occupant.IsInCardiacArrest) {
			occupant.OnCureApplied();
			cure 				= null;
			
			// If less than number of required applications, check again
			Medicine medication = occupant.CurrentMedication;
			// Treatment needing several applications goes back to checkup until the count reaches
			// numRequiredApplications.
			if (medication != null && medication.ApplicationCount < medication.numRequiredApplications) {
				BroadcastMessage("OnPatientStatusChanged", "needscheckup", SendMessageOptions.DontRequireReceiver);
				
			// Status effect disappeared
			} else {
				BroadcastMessage("OnPatientStatusChanged", "healing", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	
	// Handle requests that come in from Nurse
	private void HandleGiftMachineOnNurseGrabbedGift(GiftMachine machine) {
		// This runs on every bed; only occupied beds with sick, checked-on or recovering patients
		// pulse, and only while the nurse's queue is empty.
		if(!IsEmpty && Occupant != null && !this.Nurse.HasBedInActionQueue(this)) {
			switch (Occupant.State) {
				case Patient.StateEnum.Sick :
				case Patient.StateEnum.CheckedOn :
				case Patient.StateEnum.Recovering :
					if (!this.Nurse.HasBedInActionQueue()) {
						Pulsate();
					}
					break;
			}
		}
	}

	
	// Dealing with patient moods which may affect whether Bed accepts the gift
	public bool CanAcceptGift {
		get {
			return forceAcceptGift || (Occupant != null && (Occupant.State == Patient.StateEnum.Sick || Occupant.State == Patient.StateEnum.CheckedOn || Occupant.State == Patient.StateEnum.Recovering));
		}
	}
	
	// Dealing with patient states which may affect whether Bed accepts the adrenaline
	public bool CanAcceptAdrenaline {
		get {
			return forceAcceptAdrenaline || (Occupant != null && (Occupant.State == Patient.StateEnum.Sick || Occupant.State == Patient.StateEnum.CheckedOn));
		}
	}
	
	
	
	// One the Bed has been given a gift, it needs to be handled
	public void OnGivenGift(Gift gift) {
				
		// This repeats the rule in CanAcceptGift. A rejected gift still runs the pulse check
		// below.
		bool giftAccepted = forceAcceptGift || Occupant.State == Patient.StateEnum.Sick || Occupant.State == Patient.StateEnum.CheckedOn || Occupant.State == Patient.StateEnum.Recovering;
		if (giftAccepted) {
			
			switch (gift.type) {
				case Gift.Type.Once : 
					// Mood increase
					Occupant.IncreaseMood(gift.effectiveness);
					break;
				case Gift.Type.Repeat :
					PatientMoodOverTime ripple		= Occupant.gameObject.AddComponent<PatientMoodOverTime>();
					ripple.instantApply				= gift.instantApply;
					ripple.effectiveness			= gift.effectiveness;
					ripple.lifeTime					= gift.lifeTime;
					ripple.tickTime					= gift.tickTime;
					break;
				case Gift.Type.Area :
					Occupant.IncreaseMood(gift.effectiveness);
					
					List<Bed> adjacentBeds			= AdjacentBeds;
					foreach(Bed adjacentBed in adjacentBeds) {
						if (adjacentBed != this && adjacentBed.Occupant != null && !adjacentBed.Occupant.IsDead && !adjacentBed.Occupant.IsHealed) {
							// Neighbours get a reduced share; for example an effectiveness of 0.3
							// with a decay of 0.5 gives them 0.15.
							adjacentBed.Occupant.IncreaseMood(gift.effectiveness * gift.effectivenessDecay);
						}
					}
					break;
				case Gift.Type.AreaRepeat :
					// Create ripples on this patient
					PatientMoodOverTime ripple2		= Occupant.gameObject.AddComponent<PatientMoodOverTime>();
					ripple2.instantApply			= gift.instantApply;
					ripple2.effectiveness			= gift.effectiveness;
					ripple2.lifeTime				= gift.lifeTime;
					ripple2.tickTime				= gift.tickTime;

					// Create ripples on adjacent patients
					List<Bed> beds					= AdjacentBeds;
					foreach(Bed adjacentBed in beds) {
						if (adjacentBed != this && adjacentBed.Occupant != null && !adjacentBed.Occupant.IsDead && !adjacentBed.Occupant.IsHealed) {
							ripple2							= adjacentBed.Occupant.gameObject.AddComponent<PatientMoodOverTime>();
							ripple2.instantApply			= gift.instantApply;
							ripple2.effectiveness			= gift.effectiveness * gift.effectivenessDecay;
							ripple2.lifeTime				= gift.lifeTime;
							ripple2.tickTime				= gift.tickTime;	
						}
					}
					break;
			}
			
			Occupant.OnGivenGift();
		}
		
		// Gifts and adrenaline can be given between steps, so the pulse that would have started
		// then is started here instead.
		bool cureAvailable							= HasCure && !this.Doctor.HasBedInActionQueue(this);
		
		
		// Additionally is a special case, which checks for prescription scrips
		switch(Occupant.State) {
			case Patient.StateEnum.Sick :

				
				// While patis sick, he can have a cure (aka prescription) created twice:
				//	1. When doctor graduated past sick state and sends the script to the pharmacy
				//  2. When patient goes to checked on state
				// since pharmacy creation stops pulse, necessary to check here, since non-sick bed in queue is filtered out
				bool pharmacyHasScript				= false;
				foreach(Pharmacy pharmacy in Pharmacy.Pharmacies) {
					pharmacyHasScript				|= pharmacy.HasPrescriptionFor(this);
				}
				// A sick patient with no script at the doctor or any pharmacy is still waiting for
				// a checkup, so the bed pulses for the doctor.
				cureAvailable						|= (!pharmacyHasScript && !this.Doctor.HasPrescriptionFor(this));
				break;
		}
		
		if (cureAvailable && doctorQueable) {		// while Pharma is still dropping, Doctor will filter this
			Pulsate();
		}
		
		if (giftAccepted && OnBedGivenGift != null ) {
			OnBedGivenGift(this);
		}
	}
	
	
	public void OnGivenAdrenaline(Adrenaline adrenaline) {

		// Only patients will accept adrenaline (cannot regain health when healthy)
		bool adrenalineAccepted = forceAcceptAdrenaline || Occupant.State == Patient.StateEnum.Sick || Occupant.State == Patient.StateEnum.CheckedOn;
		if (adrenalineAccepted) {
			switch(adrenaline.type) {
				case Adrenaline.Type.Once:
					float health						= Occupant.Health;
					// The increment is a share of the missing health; for example health 0.6 with
					// effectiveness 0.5 adds 0.2, so health never goes past 1.0.
					float missingHealth					= 1.0f - health;					// Health can never exceed 1.0f
					float healthIncrement				= adrenaline.effectiveness * missingHealth;
					Occupant.Adrenalize(healthIncrement);
					break;
				case Adrenaline.Type.Repeat :
					PatientAdrenalineOverTime ripple	= Occupant.gameObject.AddComponent<PatientAdrenalineOverTime>();
					ripple.instantApply					= adrenaline.instantApply;
					ripple.effectiveness				= adrenaline.effectiveness;
					ripple.lifeTime						= adrenaline.lifeTime;
					ripple.tickTime						= adrenaline.tickTime;
					break;
			}
			
			Occupant.OnGivenAdrenaline();
		}
		
		// This is the same pulse check as for gifts.
		bool cureAvailable								= HasCure && !this.Doctor.HasBedInActionQueue(this);
		
		switch(Occupant.State) {
			case Patient.StateEnum.Sick:
				bool pharmacyHasScript = false;
				foreach(Pharmacy pharmacy in Pharmacy.Pharmacies) {
					pharmacyHasScript |= pharmacy.HasPrescriptionFor(this);
				}
				cureAvailable |= (!pharmacyHasScript && !this.Doctor.HasPrescriptionFor(this));
				break;
		}
		
		if (cureAvailable && doctorQueable) {
			Pulsate();
		}
		
		if (adrenalineAccepted && OnBedGivenAdrenaline != null) {
			OnBedGivenAdrenaline(this);
		}
	}
	
	
	// Set whether doctor can interact with the Bed
	public bool DoctorQueable {
		get {
			return doctorQueable;
		}
		set {
			doctorQueable = value;
		}
	}
	
	public bool DischargeDisabled {
		get {
			return dischargeDisabled;
		}
		set {
			dischargeDisabled = value;
		}
	}
	
	// Force Bed to Accept all gifts, regardless of Patient mood
	public bool ForceAcceptGift {
		get {
			return forceAcceptGift;
		}
		set {
			forceAcceptGift = value;
		}
	}
	
	// Force Bed to Accept all adrenaline, regardless of Patient state
	public bool ForceAcceptAdrenaline {
		get {
			return forceAcceptAdrenaline;
		}
		set {
			forceAcceptAdrenaline = value;
		}
	}
	
	
	public override bool IsInteractable(Player requester) {
		
		// `Doctor` actions
		if (requester as Doctor) {
			
			// This registers as pulsable for `Doctor`
			if (doctorQueable) {
				
				// A queueable bed is available to the doctor only when Full, and not during
				// cardiac arrest, while a fire or tourette patient still waits for a machine, or
				// while a schizophrenia patient is not in an actable phase.
				if (State != States.Full) {
					return false;
				}
				if (Occupant != null) {
					if (Occupant.State == Patient.StateEnum.CardiacArrest) {
						return false;
					}
					
					if (Occupant.id == "fire" || Occupant.id == "tourette") {
						if (Occupant.State == Patient.StateEnum.Sick) {
							return false;
						}
					}
					
					if (Occupant.id == "schizophrenia") {
						PatientSchizophrenia schizo = Occupant.GetComponent<PatientSchizophrenia>();
						return schizo.IsActable;
					}
				}
			} 
			// `Doctor` may not interact while the Bed is not queueable
			else {
				return false;
			}
		} 
		// `Nurse` actions
		else if (requester as Nurse) {
			// A nurse can act on any bed that is not empty.
			return State != States.Empty;
		}
		return true;
	}
	
	
	/// <summary>
	/// The shared list is rebuilt on each read, so a caller holding an earlier result sees it
	/// change. It may include this bed, which callers skip.
	/// </summary>
	public List<Bed> AdjacentBeds {
		get {
			adjacentBeds.Clear();
			foreach (PhysicalObject physobj in Room.ObjectsInRoom) {
				if (physobj as Bed) {
					Bed bed = (Bed)physobj;
					if (Room.IsAdjacentToEachOther(this, bed)) {
						adjacentBeds.Add(bed);
					}
				}
			}
			return adjacentBeds;
		}
	}
	
	
	/// <summary>
	/// These receive SendMessageUpwards calls from child BedUpgrade objects.
	/// </summary>
	private void OnBedUpgradeSpawned(BedUpgrade upgrade) {
		upgrade.Bed				= this;
		bedUpgrades.Add(upgrade);
	}
	
	private void OnBedUpgradeRemoved(BedUpgrade upgrade) {
		bedUpgrades.Remove(upgrade);
	}
	
	public List<BedUpgrade> BedUpgrades {
		get {return bedUpgrades;}
	}
}
