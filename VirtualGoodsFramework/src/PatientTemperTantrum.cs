/*
 * Temper tantrum patient that moves itself to a random empty, active bed after each checkup and
 * each cure, unless a gift made it stay. The old bed is left empty and dirty. Cardiac arrest sets
 * its health to 0.05.
 */
using UnityEngine;
using System.Collections.Generic;

public class PatientTemperTantrum : MonoBehaviour
{
    public float chanceToNotMoveIfGifted = 0.5f;

    Patient patient;
    bool willMove = true;

    void Awake()
    {
        patient = GetComponent<Patient>();
    }

    void OnCheckedUp(Patient patient)
    {
        if (willMove)
            Move();
        // The flag is reset after every checkup, so a gift affects only the next move.
        willMove = true;
    }

    void OnPatientGivenCure(Patient patient)
    {
        if (willMove)
            Move();
        willMove = true;
    }

    void OnPatientGivenGift(Patient patient)
    {
        // willMove becomes true when Random.value is at most chanceToNotMoveIfGifted, so with the
        // default 0.5 a gifted patient moves about half the time.
        willMove = Random.value <= chanceToNotMoveIfGifted;
    }

    void OnPatientCardiacArrest(Patient patient)
    {
        // The parameter hides the field, so the patient passed in is the one whose health is set.
        patient.Health = 0.05f;
    }

    void Move()
    {
        Bed toBed = FindUnoccupiedBed();
        if (toBed != null)
        {
            Bed fromBed = patient.Bed;
            // The old bed is emptied and dirtied before the patient is put into the new bed, and
            // then the doctor is told about the change.
            fromBed.MakeEmpty(false, false);
            fromBed.MakeDirty();

            toBed.SetPatientUnaltered(patient);
            Doctor.instance.PatientChangedBed(fromBed, toBed);
        }
    }

    /// <summary>
    /// Returns a random bed among the active, empty ones. It returns null when there are none, and
    /// Move then does nothing.
    /// </summary>
    Bed FindUnoccupiedBed()
    {
        List<Bed> unoccupiedBeds = new List<Bed>(16);
        foreach (Bed bed in HospitalManager.instance.Beds)
        {
            if (bed.gameObject.active && bed.IsEmpty)
                unoccupiedBeds.Add(bed);
        }

        if (unoccupiedBeds.Count > 0)
            return unoccupiedBeds[Random.Range(0, unoccupiedBeds.Count)];

        return null;
    }
}
