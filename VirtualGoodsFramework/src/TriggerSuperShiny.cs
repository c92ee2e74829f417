/*
 * Grants the "SuperShiny" glory at the end of a day in which at least two patients were checked up
 * and hospital cleanliness was at least 0.75 whenever a patient changed into any state other than
 * Waiting. Days run as a scenario never count.
 */
using UnityEngine;

public class TriggerSuperShiny : MonoBehaviour
{
    
    private int patientCnt = 0;
    private bool ok = true;

    private void OnEnable()
    {
        Patient.OnPatientCheckedUp += HandlePatientOnPatientCheckedUp;
        Patient.OnPatientStateChangedStatic += HandlePatientOnPatientStateChangedStatic;
        DayManager.OnDayClockBegan += HandleDayManagerOnDayClockBegan;
        DayManager.OnDayEnded += HandleDayManagerOnDayEnded;
    }

    private void OnDisable()
    {
        Patient.OnPatientCheckedUp -= HandlePatientOnPatientCheckedUp;
        Patient.OnPatientStateChangedStatic -= HandlePatientOnPatientStateChangedStatic;
        DayManager.OnDayClockBegan -= HandleDayManagerOnDayClockBegan;
        DayManager.OnDayEnded -= HandleDayManagerOnDayEnded;
    }

    private void HandlePatientOnPatientCheckedUp(Patient patient)
    {
        ++patientCnt;
    }

    void HandlePatientOnPatientStateChangedStatic(Patient patient)
    {
        // Cleanliness is sampled only at these state changes, not in between. For example, a
        // reading of 0.7 when a patient leaves Waiting clears ok for the rest of the day, even if
        // cleanliness later rises.
        if (patient.State != Patient.StateEnum.Waiting)
        {
            ok &= (HospitalManager.instance.Cleanliness >= 0.75f);
        }
    }

    void HandleDayManagerOnDayClockBegan(DayManager dayManager)
    {
        ok = true;
        patientCnt = 0;
        ok &= !GameManager.instance.IsRunningScenario;
    }
        
    void HandleDayManagerOnDayEnded(DayManager dayManager)
    {    
        // patientCnt > 1 requires two or more check-ups.
        if ((ok == true) && (patientCnt > 1))
        {
            GloryManager.instance.UpdateGlory("SuperShiny", 1);
        }
    }
}
