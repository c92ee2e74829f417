/*
 * Turns prescriptions into cures over time for a machine the nurse visits. AddPrescription puts a
 * prescription into the first free slot of two parallel lists, one for items and one for elapsed
 * timers. Update advances each timer until it reaches the medicine's preparation time multiplied
 * by preparationModifier. It then marks the item a Cure, moves it to preparedCures, pulses, and
 * plays the ready sound. When a patient dies, is transformed or is cured by hand, that patient's
 * entries are cleared. The sprite animation is chosen from two flags: whether prescriptions are
 * still in progress and whether cures are waiting.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pharmacy : Machine 
{	
	public delegate void PharmacyEventHandler(Pharmacy pharmacy);
	public static event PharmacyEventHandler OnPharamcyMedsReady;
	
	public delegate void PharmacyNurseEventHandler(Pharmacy pharmacy, Nurse nurse);
	public static event PharmacyNurseEventHandler OnNurseVisitedPharmacyPre;
	public static event PharmacyNurseEventHandler OnNurseVisitedPharmacyPost;
	
	public float preparationModifier = 1;
	/// <summary>
	/// This is the baseline captured in Awake; AlterPreparationTime offsets from it, and
	/// ResumeRefPreparationTime restores it.
	/// </summary>
	private float refPreparationModifier;
	
	public AudioSource readyAudioSource;
	
	private const string ANIM_INACTIVE_EMPTY = "InactiveEmpty";
	private const string ANIM_INACTIVE_WITHMEDS = "InactiveWithMeds";
	private const string ANIM_ACTIVITY_NOMEDS = "ActivityNoMeds";
	private const string ANIM_ACTIVITY_WITHMEDS = "ActivityWithMeds";
	
	private bool isPreparingPrescriptions = false;
	
	/// <summary>
	/// prescriptions and prescriptionTimers are index-aligned: the timer in slot n belongs to the
	/// item in slot n. Freed slots hold null with a timer of 0 so they can be reused.
	/// </summary>
	private List<PocketableItem> prescriptions = new List<PocketableItem>(8);
	private List<float>  prescriptionTimers = new List<float>(8);
	private List<PocketableItem> preparedCures = new List<PocketableItem>(8);
	
	/// <summary>
	/// Returns every registered machine whose id is "pharmacy".
	/// </summary>
	public static List<Machine> Pharmacies {
		get {
			return MachineRegistry.instance.GetMachinesById("pharmacy");
		}
	}

	protected override void Awake ()
	{
		base.Awake ();
		Patient.OnPatientDied += OnPatientDied;
		Patient.OnPatientTransformed += HandlePatientOnPatientTransformed;
		refPreparationModifier = preparationModifier;
	}
	
	private void OnDisable()
	{
		Patient.OnPatientDied -= OnPatientDied;
		Patient.OnPatientTransformed -= HandlePatientOnPatientTransformed;
	}

	public override void Clear ()
	{
		base.Clear ();
		prescriptions.Clear();
		prescriptionTimers.Clear();
		preparedCures.Clear();
		sprite.PlayAnim(ANIM_INACTIVE_EMPTY);
	}
	
	public void ClearPrescriptionsAndCuresFor(Patient patient)
	{
		PocketableItem item;
		bool hasPrescriptions = false;
		// Entries for this patient are nulled in place rather than removed, so the timer list
		// stays aligned with the prescriptions.
		for (int n = 0; n < prescriptions.Count; ++n)
		{
			item = prescriptions[n];
			if (item != null && item.type != PocketableItem.TypeEnum.Unspecified && item.bed != null && item.bed.Occupant == patient)
			{
				prescriptions[n] = null;
				prescriptionTimers[n] = 0;
			}
			else if (prescriptions[n] != null)
			{
				hasPrescriptions = true;
			}
		}
		isPreparingPrescriptions = hasPrescriptions;
		if (HasPreparedCures)
		{
			sprite.PlayAnim(hasPrescriptions ? ANIM_ACTIVITY_WITHMEDS : ANIM_INACTIVE_WITHMEDS);
		}
		else
		{
			sprite.PlayAnim(hasPrescriptions ? ANIM_ACTIVITY_NOMEDS : ANIM_INACTIVE_EMPTY);
		}
		PocketableItem itemToRemove = null;
		// Only the first prepared cure found for this patient is removed.
		for (int n = 0; n < preparedCures.Count; ++n)
		{
			item = preparedCures[n];
			if (item != null && item.type != PocketableItem.TypeEnum.Unspecified && item.bed != null && item.bed.Occupant == patient)
			{
				itemToRemove = item;
				break;
			}
		}
		if (itemToRemove != null)
		{
			preparedCures.Remove(itemToRemove);
		}
		
		// Pulsing stops only when no real cure is left, since null or Unspecified entries may remain.
		bool stopPulsate = true;
		foreach (PocketableItem preparedCure in preparedCures)
		{
			if (preparedCure != null && preparedCure.type != PocketableItem.TypeEnum.Unspecified)
			{
				stopPulsate = false;
				break;
			}
		}
		
		if (stopPulsate)
		{
			StopPulsate();
		}
		if (patient.Bed != null)
		{
			patient.Bed.BroadcastMessage("OnTemporalSmartBarEventCancelled");
		}
	}
	
	public void OnPatientManuallyCured(Patient patient)
	{
		ClearPrescriptionsAndCuresFor(patient);
	}
	
	private void OnPatientDied(Patient patient)
	{
		ClearPrescriptionsAndCuresFor(patient);
	}
	
	private void HandlePatientOnPatientTransformed(Patient patient)
	{
		ClearPrescriptionsAndCuresFor(patient);
	}
	
	/// <summary>
	/// Prescriptions and PrescriptionTimers must be set with equal lengths, because Update reads
	/// the timer list by the prescription index.
	/// </summary>
	public PocketableItem[] Prescriptions
	{
		get
		{
			return prescriptions.ToArray();
		}
		set
		{
			prescriptions = new List<PocketableItem>(value);
		}
	}
	
	public float[] PrescriptionTimers
	{
		get
		{
			return prescriptionTimers.ToArray();
		}
		set
		{
			prescriptionTimers = new List<float>(value);
		}
	}
	
	public PocketableItem[] PreparedCures
	{
		get
		{
			return preparedCures.ToArray();
		}
		set
		{
			preparedCures = new List<PocketableItem>(value);
		}
	}
	
	public void ClearPreparedCures()
	{
		preparedCures.Clear();
		sprite.PlayAnim(isPreparingPrescriptions ? ANIM_ACTIVITY_NOMEDS : ANIM_INACTIVE_EMPTY);
		StopPulsate();
	}
	
	public bool HasPreparedCures
	{
		get
		{
			return preparedCures.Count > 0;
		}
	}
	
	public void AddPrescription(PocketableItem prescription)
	{
		// A prescription for an empty bed or a dead occupant is dropped.
		if (prescription.bed.Occupant == null || prescription.bed.Occupant.IsDead)
		{
			return;
		}
		bool foundSpot = false;
		for (int n = 0; n < prescriptions.Count; ++n)
		{
			if (prescriptions[n] == null || prescriptions[n].type == PocketableItem.TypeEnum.Unspecified)
			{
				prescriptions[n] = prescription;
				foundSpot = true;
				break;
			}
		}
		if (!foundSpot)
		{
			prescriptions.Add(prescription);
			prescriptionTimers.Add(0);
			prescription.bed.BroadcastMessage("OnPatientStatusChanged","pharmacy-prepping",SendMessageOptions.DontRequireReceiver);
		}
		sprite.PlayAnim(HasPreparedCures ? ANIM_ACTIVITY_WITHMEDS : ANIM_ACTIVITY_NOMEDS);
		// Starts the bed's timer bar with the scaled duration; for example, a preparation time of
		// 10 with a modifier of 1.5 gives 15 seconds.
		prescription.bed.BroadcastMessage("OnTemporalSmartBarEventBegin",prescription.medicine.preparationTime*preparationModifier);
	}
	
	public bool HasPrescriptionFor(Bed bed)
	{
		foreach (PocketableItem item in prescriptions)
		{
			if (item != null && item.bed == bed)
			{
				return true;
			}
		}
		foreach (PocketableItem item in preparedCures)
		{
			if (item != null && item.bed == bed)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// For example, with a baseline of 1, an additiveMultiplier of -0.5 halves preparation times
	/// for duration seconds. Calling it again restarts the restore timer instead of stacking the
	/// change.
	/// </summary>
	public void AlterPreparationTime(float additiveMultiplier, float duration)
	{
		preparationModifier = refPreparationModifier + additiveMultiplier;
		CancelInvoke("ResumeRefPreparationTime");
		Invoke("ResumeRefPreparationTime",duration);
	}
	
	private void ResumeRefPreparationTime()
	{
		preparationModifier = refPreparationModifier;
	}
	
	private void Update()
	{
		PocketableItem item;
		float readyTime = 0;
		bool changedPrescriptions = false;
		bool hasPrescriptions = false;
		for (int n = 0; n < prescriptions.Count; ++n)
		{
			item = prescriptions[n];
			if (item != null && item.type != PocketableItem.TypeEnum.Unspecified)
			{
				prescriptionTimers[n] += Time.deltaTime;
				// readyTime is recomputed every frame, so a modifier change also speeds up or
				// slows down prescriptions already in progress.
				readyTime = item.medicine.preparationTime*preparationModifier;
				if (prescriptionTimers[n] >= readyTime)
				{
					item.type = PocketableItem.TypeEnum.Cure;
					preparedCures.Add(item);
					item.bed.BroadcastMessage("OnPatientStatusChanged","pharmacy-ready",SendMessageOptions.DontRequireReceiver);
					// The pharmacy pulses only when the nurse has not already queued a visit to
					// this machine.
					if (!Nurse.HasMachineInActionQueue(this))
					{
						pulser.Pulsate();
					}
					prescriptions[n] = null;
					prescriptionTimers[n] = 0;
					changedPrescriptions = true;
					if (!readyAudioSource.isPlaying)
					{
						readyAudioSource.Play();
					}
                    if (OnPharamcyMedsReady != null)
                    {
                        OnPharamcyMedsReady(this);
                    }
				}
				else
				{
					hasPrescriptions = true;
				}
			}
		}
		isPreparingPrescriptions = hasPrescriptions;
		// The animation is refreshed only when a prescription finished this frame. "Activity"
		// means something is still in progress, and "with meds" means cures are waiting.
		if (changedPrescriptions)
		{
			if (HasPreparedCures)
			{
				sprite.PlayAnim(hasPrescriptions ? ANIM_ACTIVITY_WITHMEDS : ANIM_INACTIVE_WITHMEDS);
			}
			else
			{
				sprite.PlayAnim(hasPrescriptions ? ANIM_ACTIVITY_NOMEDS : ANIM_INACTIVE_EMPTY);
			}
		}
	}

	protected override void ActOnObject (GameObject who)
	{
		// The Pre event fires before the base interaction; the Post event fires in Done, after the
		// nurse has attended to this pharmacy.
		if (OnNurseVisitedPharmacyPre != null) 
		{
			Nurse nurse = global::Nurse.instance;
			OnNurseVisitedPharmacyPre(this,nurse);
		}
		base.ActOnObject (who);
	}

	protected override void Done ()
	{
		Nurse nurse = global::Nurse.instance;
		nurse.AttendToPharmacy(this);
		if (OnNurseVisitedPharmacyPost != null) 
		{
			OnNurseVisitedPharmacyPost(this,nurse);
		}
		base.Done ();
	}
}
