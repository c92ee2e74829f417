/*
 * Grants the "FilthyBum" glory at the end of a day in which at least two patients were checked up
 * and no sink was used. Days run as a scenario never count.
 */
using UnityEngine;

public class TriggerFilthyBum : MonoBehaviour
{
    
    private int patientCnt = 0;
    /// <summary>
    /// Any sink use clears ok, and nothing restores it until the next day clock begins.
    /// </summary>
    private bool ok = true;

    private void OnEnable()
    {
        Patient.OnPatientCheckedUp += HandlePatientOnPatientCheckedUp;
        DayManager.OnDayClockBegan += HandleDayManagerOnDayClockBegan;
        DayManager.OnDayEnded += HandleDayManagerOnDayEnded;
        Sink.OnSinkUsed += HandleSinkOnSinkUsed;
    }

    private void OnDisable()
    {
        Patient.OnPatientCheckedUp -= HandlePatientOnPatientCheckedUp;
        DayManager.OnDayClockBegan -= HandleDayManagerOnDayClockBegan;
        DayManager.OnDayEnded -= HandleDayManagerOnDayEnded;
        Sink.OnSinkUsed -= HandleSinkOnSinkUsed;
    }

    private void HandlePatientOnPatientCheckedUp(Patient patient)
    {
        ++patientCnt;
    }

    void HandleSinkOnSinkUsed(Sink sink)
    {
        ok = false;
    }

    void HandleDayManagerOnDayClockBegan(DayManager dayManager)
    {
        ok = true;
        patientCnt = 0;
        // Starting from true, this leaves ok false for the whole day when a scenario is running.
        ok &= !GameManager.instance.IsRunningScenario;
    }
        
    void HandleDayManagerOnDayEnded(DayManager dayManager)
    {    
        // patientCnt > 1 needs two or more check-ups; a day with a single patient never qualifies.
        if ((ok == true) && (patientCnt > 1))
        {
            GloryManager.instance.UpdateGlory("FilthyBum", 1);
        }
    }
}
