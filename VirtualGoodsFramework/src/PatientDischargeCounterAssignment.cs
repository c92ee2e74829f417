/*
 * Counts qualifying patient discharges toward targetCounter and drives the Assignment on the same
 * object. A discharge qualifies when the patient's Mood is at least minDischargeMood and, if
 * patientsToCount is non-empty, the patient's id is in that list. Each qualifying discharge either
 * completes the assignment and destroys this GameObject, once the count reaches the target, or
 * calls ProgressForward. Turning off a permit flag subscribes to extra static events that reset
 * the count to zero, so the target must then be reached in an unbroken run.
 */
using UnityEngine;

[RequireComponent(typeof(Assignment))]
public class PatientDischargeCounterAssignment : AssignmentProgressor
{
	public string[] patientsToCount;

	public int targetCounter;
	public float minDischargeMood;

    public bool permitDoctorChainInterrupt = true;
    public bool permitNurseChainInterrupt = true;
    public bool permitDeath = true;
	
	private int counter;
	
	private Assignment assignment;
	
	/// <summary>
	/// Awake and OnDisable both read the permit flags to pair each subscribe with an unsubscribe,
	/// so the flags must not change between the two calls.
	/// </summary>
	private void Awake()
	{
		assignment = GetComponent(typeof(Assignment)) as Assignment;
		
		Patient.OnPatientStateChangedStatic += HandlePatientOnPatientStateChanged; // DO NOT REMOVE - here, not for doctor
        if (permitDoctorChainInterrupt == false)
        {
	        Computer.OnDoctorVisitedComputerPre += HandleComputerOnDoctorVisitedComputerPre;
	        DiagnosisMachine.OnDoctorVisitedMachinePost += HandleDiagnosisMachineOnDoctorVisitedMachinePost;
	        Chair.OnPatientRemovedFromChair += HandleChairOnPatientRemovedFromChair;
	        Sink.OnSinkUsed += HandleSinkOnSinkUsed;
	    }

        if (permitNurseChainInterrupt == false)
        {
	        Bed.OnBedGivenCure += HandleBedOnBedGivenCure;
	        Pharmacy.OnNurseVisitedPharmacyPost += HandlePharmacyOnNurseVisitedPharmacyPost;
	        GiftMachine.OnNurseGrabbedGift += HandleGiftMachineOnNurseGrabbedGift;
	        Bed.OnBedCleaned += HandleBedOnBedCleaned;
	        Bed.OnBedGivenGift += HandleBedOnBedGivenGift;
        }

        if (permitDeath == false)
        {
	        Patient.OnPatientDied += HandlePatientOnPatientDied;
	    }
	}
	
	/// <summary>
	/// Awake does not run again after a re-enable, so a component that is disabled and re-enabled
	/// no longer receives any of these events.
	/// </summary>
	private void OnDisable()
	{
		// DO NOT REMOVE - here, not for doctor
		Patient.OnPatientStateChangedStatic -= HandlePatientOnPatientStateChanged;

        if (permitDoctorChainInterrupt == false)
        {
	        Computer.OnDoctorVisitedComputerPre -= HandleComputerOnDoctorVisitedComputerPre;
	        DiagnosisMachine.OnDoctorVisitedMachinePost -= HandleDiagnosisMachineOnDoctorVisitedMachinePost;
	        Chair.OnPatientRemovedFromChair -= HandleChairOnPatientRemovedFromChair;
	        Sink.OnSinkUsed -= HandleSinkOnSinkUsed;
        }
        
        if (permitNurseChainInterrupt == false)
        {
	        Bed.OnBedGivenCure -= HandleBedOnBedGivenCure;
	        Pharmacy.OnNurseVisitedPharmacyPost -= HandlePharmacyOnNurseVisitedPharmacyPost;
	        GiftMachine.OnNurseGrabbedGift -= HandleGiftMachineOnNurseGrabbedGift;
	        Bed.OnBedCleaned -= HandleBedOnBedCleaned;
	        Bed.OnBedGivenGift -= HandleBedOnBedGivenGift;
        }

        if (permitDeath == false)
        {
	        Patient.OnPatientDied -= HandlePatientOnPatientDied;
	    }
	}
	
	public override float PercentComplete
	{
		get
		{
			// For example, 3 of 5 gives 0.6. A target of 0 or less reports 0 instead of dividing
			// by it.
			if(targetCounter > 0) {
				return (float)counter / (float)targetCounter;
			}
			return 0;
		}
	}
	
	private void HandlePatientOnPatientDied(Patient patient)
	{
		counter = 0;
	}
		
	private void HandlePatientOnPatientDischarged(Patient patient)
	{		
	}
	
	/// <summary>
	/// Each of these handlers resets progress to zero. Which of them are subscribed depends on the
	/// permit flags.
	/// </summary>
	private void HandleComputerOnDoctorVisitedComputerPre(Computer computer, Doctor doctor)
	{
		counter = 0;
	}
	
	private void HandleDiagnosisMachineOnDoctorVisitedMachinePost(DiagnosisMachine machine, Doctor doctor)
	{
		counter = 0;
	}
	
	private void HandleChairOnPatientRemovedFromChair (Chair chair, Patient patient)
	{
		counter = 0;
	}
	
	private void HandlePharmacyOnNurseVisitedPharmacyPost(Pharmacy pharmacy, Nurse nurse)
	{
		counter = 0;
	}
	
	private void HandleSinkOnSinkUsed(Sink sink)
	{
		counter = 0;
	}
	
	private void HandleGiftMachineOnNurseGrabbedGift(GiftMachine machine)
	{
		counter = 0;
	}
	
	private void HandleBedOnBedGivenCure(Bed bed)
	{
		counter = 0;
	}
	
	private void HandleBedOnBedCleaned(Bed bed)
	{
		counter = 0;
	}
	
	private void HandleBedOnBedGivenGift(Bed bed)
	{
		counter = 0;
	}
	
	private void HandlePatientOnPatientStateChanged(Patient patient)
	{
		if(patient.State == Patient.StateEnum.Discharged) {
			
			bool wasSuccessfulDischarge = false; // for chain interupt
			
			// Only the first matching id is considered. A matching patient below the mood
			// threshold does not count, and break ends the search in both cases.
			if(patientsToCount.Length > 0) { // count must be descibed patients
				foreach(string patientId in patientsToCount) {
					if(patientId == patient.id) {
						if(patient.Mood >= minDischargeMood) {
							counter++;
							wasSuccessfulDischarge = true; // successful discharge
							
							// This is an equality test. With targetCounter 3, the third qualifying
							// discharge completes the assignment. With a target of 0 or less the
							// count passes it, and ProgressForward is called on every qualifying
							// discharge.
							if(counter == targetCounter) {
								assignment.Complete();
								// This destroys the whole object, including the Assignment
								// component. Unity carries out the destruction at the end of the
								// frame.
								GameObject.Destroy(gameObject);
							} else {
								assignment.ProgressForward();
							}
						}
						break;
					}
				}
			} else { // otherwise no restrictions
				if(patient.Mood >= minDischargeMood) {
					counter++;
					wasSuccessfulDischarge = true; // successful discharge
					
					if(counter == targetCounter) {
						assignment.Complete();
						GameObject.Destroy(gameObject);
					} else {
						assignment.ProgressForward();
					}
				}
			}
			
			// Chain interrupt
			
			if(!wasSuccessfulDischarge && !permitDoctorChainInterrupt) {
				counter = 0;	
			}
		} else if(!permitDoctorChainInterrupt) { // only continue if not discharged (ie. a link in chain broke)
			counter = 0;
		}
	}
}
