/*
 * Handles a burning patient. Each time a patient is placed in a bed, a scan is scheduled after a
 * random delay; it ignites flammable living neighbours and cures chickenpox neighbours. Using the
 * fire hydrant while this patient is Sick stops further scans, puts the patient in Limbo and
 * replaces it with a burned patient one second later. The static OnDoused and OnIgnite events
 * report the doused patient and each newly ignited one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Patient))]
public class PatientFire : MonoBehaviour {

	public float minFlammabilityTime = 2.5f;
	public float maxFlammabilityTime = 6.0f;
	
	public delegate void PatientFireHandler(Patient patient);
	public static event PatientFireHandler OnDoused;
    public static event PatientFireHandler OnIgnite;
    public PackedSprite waterSprite;

    Patient firePatient;
    float firePatientHealth;
    float firePatientMood;
	
	void Awake()
    {
        firePatient = GetComponent(typeof(Patient)) as Patient;
    }

    void OnEnable()
    {
        // Subscribes to a static event, so every patient placed in any bed raises this handler,
        // not only this patient.
        Patient.OnPatientPlacedInBed += HandlePatientOnPatientPlacedInBed;
    }

    void OnDisable()
    {
        Patient.OnPatientPlacedInBed -= HandlePatientOnPatientPlacedInBed;
    }
	
	void OnFireHydrantUsed()
	{
		// only killed by water if waiting in sick state
		if(firePatient.State == Patient.StateEnum.Sick)
		{
            StopCoroutine("ScanForFlammability");
            // Leaving the static event stops later placements from scheduling new scans after the
            // dousing.
            Patient.OnPatientPlacedInBed -= HandlePatientOnPatientPlacedInBed;
            
            // run water particle super cool!
            waterSprite.renderer.enabled = true;
            waterSprite.PlayAnim("run");
			
			// game pauses, fire patient dissapaters
			firePatient.State = Patient.StateEnum.Limbo;
            StartCoroutine(ConvertToBurnedPatient());
			
			if(OnDoused !=null)
				OnDoused(firePatient);
		}
	}

    IEnumerator ConvertToBurnedPatient()
    {
        // Waits one second, spawns a burned patient, and waits until the end of the frame before
        // transferring this patient into it.
        yield return new WaitForSeconds(1.0f);
        Patient burnedPatient = WaitingRoom.instance.SpawnPatientInSpace("burned", false);
        yield return new WaitForEndOfFrame();
        firePatient.TransformToNewPatient(burnedPatient);
    }

    void HandlePatientOnPatientPlacedInBed(Patient patient, Bed bed)
    {
        // The placed patient is not compared with this one, so any placement schedules a scan of
        // this patient's neighbours. The scan comes 2.5 to 6 seconds later by default and does not
        // reschedule itself.
        Invoke("ScanForFlammability", Random.Range(minFlammabilityTime, maxFlammabilityTime));
    }

    void ScanForFlammability()
    {
		// The scan is skipped when this patient has died or has no bed.
		if(!firePatient.IsDead && firePatient.Bed != null)
		{
            List<Bed> adjacentBeds = firePatient.Bed.AdjacentBeds;
			
            foreach(Bed nearbyBed in adjacentBeds)
			{
                Patient nearbyPatient = nearbyBed.Occupant;
                if(nearbyPatient != null && !nearbyPatient.IsDead)
                {
                    // Any living flammable neighbour that is not already a fire patient is
                    // ignited. A chickenpox neighbour reaches the else branch only when it is not
                    // flammable.
                    if (nearbyPatient.id != "fire" && nearbyPatient.flammable)
                    {
                        StartCoroutine(Inflame(nearbyBed));
                    }
                    else if (nearbyPatient.id == "chickenpox")
                    {
                        // carry out fire hydrant functionality on chickenpox patient
                        if (nearbyPatient.State == Patient.StateEnum.Sick || nearbyPatient.State == Patient.StateEnum.CheckedOn)
                        {
                            // Fire cures a waiting chickenpox neighbour: its point award is
                            // quadrupled and its currency award doubled, the cure is applied, and
                            // prescriptions, nurse cures and pharmacy work for that bed are
                            // cleared.
                            nearbyPatient.pointsAward *= 4;
                            nearbyPatient.currencyAward *= 2;
                            nearbyPatient.OnCureApplied();

                            Doctor.instance.ClearPrescriptionsFor(nearbyBed);
							Nurse.instance.ClearCureFor(nearbyBed);

                            foreach (Pharmacy pharmacy in Pharmacy.Pharmacies)
                                pharmacy.OnPatientManuallyCured(nearbyPatient);
                        }
                    }				
                }
			}
		}
    }

    IEnumerator Inflame(Bed bed)
	{
        // Spawns a fire patient and, at the end of the frame, transforms the neighbour into it.
        // The bed then stops pulsing and OnIgnite reports the new patient.
        Patient inflamedPatient = WaitingRoom.instance.SpawnPatientInSpace("fire", false);
        yield return new WaitForEndOfFrame();
        bed.Occupant.TransformToNewPatient(inflamedPatient);

        bed.StopPulsate(true);
		
		if(OnIgnite !=null)
			OnIgnite(inflamedPatient);
	}

}
