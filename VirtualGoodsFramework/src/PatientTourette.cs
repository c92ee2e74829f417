/*
 * Tourette patient that, on its first placement in a bed, starts two repeating timers: one lowers
 * the mood of adjacent occupants and one makes the patient say random banter lines. It learns of
 * placement through the static Patient event, which it leaves after its own placement. Using the
 * lobotomizer while the patient is Sick applies the cure and stops both timers.
 */
using UnityEngine;
using static LocalizedTags;
using System.Collections.Generic;

[RequireComponent(typeof(Patient))]
public class PatientTourette : MonoBehaviour
{
    public Text[] banter;
    public float moodLoss = 0.05f;
    public float moodLossTickTime = 1.0f;
    public float delayForBanter = 2.0f;

	Patient tourettePatient;
    /// <summary>
    /// Holds the adjacent beds captured at placement; the mood timer reads this same list on every
    /// tick.
    /// </summary>
    List<Bed> adjacentBeds;

    // -------------------------------------------------------------------------------
    // Unity
    void Awake()
    {
        tourettePatient = GetComponent(typeof(Patient)) as Patient;
    }

    void OnEnable()
    {
        Patient.OnPatientPlacedInBed += HandlePatientOnPatientPlacedInBed;
    }

    void OnDisable()
    {
        Patient.OnPatientPlacedInBed -= HandlePatientOnPatientPlacedInBed;
    }

    // --------------------------------------------------------------------------------
    // *** notifications **********************************************************
    void OnLobotomizerUsed()
    {
        // only cured by the lobotomizer if waiting in sick state
        if (tourettePatient.State == Patient.StateEnum.Sick)
        {
            tourettePatient.OnCureApplied();
            CancelInvoke("AffectAdjacentMoods");
            CancelInvoke("Banter");
        }
    }

    // -------------------------------------------------------------------------------
    // defaults
    void HandlePatientOnPatientPlacedInBed(Patient patient, Bed bed)
    {
        // The static event fires for every patient, so other patients' placements are ignored.
        if (patient == tourettePatient)
        {
            // Unsubscribing here means only the first placement starts the timers.
            Patient.OnPatientPlacedInBed -= HandlePatientOnPatientPlacedInBed;

            // find neighboring patients and affect their mood
            adjacentBeds = bed.AdjacentBeds;
            if (adjacentBeds.Count > 0)
            {
                // The mood timer is not started when there are no adjacent beds. Otherwise it
                // first runs after a quarter tick, 0.25s by default, and then every
                // moodLossTickTime.
                InvokeRepeating("AffectAdjacentMoods", moodLossTickTime / 4.0f, moodLossTickTime);
            }

            if (banter != null && banter.Length > 0)
            {
                // Banter starts at once and repeats every delayForBanter seconds.
                InvokeRepeating("Banter", 0.0f, delayForBanter);
            }
        }
    }
	
	void Banter()
	{
        tourettePatient.Say(banter[Random.Range(0, banter.Length)]);
	}

    void AffectAdjacentMoods()
    {
        Patient nearbyPatient;
        foreach (Bed bed in adjacentBeds)
        {
            nearbyPatient = bed.Occupant;
            if (nearbyPatient != null)
            {
                // Each adjacent occupant loses moodLoss per tick, 0.05 per second with the
                // defaults.
                nearbyPatient.DecreaseMood(moodLoss);
            }
        }
    }
}
