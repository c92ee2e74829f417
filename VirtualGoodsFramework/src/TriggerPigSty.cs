/*
 * Grants the "PigSty" glory at the end of a day in which at least two patients were checked up and
 * no trash bit was picked up. Days run as a scenario never count.
 */
using UnityEngine;

public class TriggerPigSty : MonoBehaviour
{
    
    private int patientCnt = 0;
    /// <summary>
    /// A single trash pick-up clears ok for the rest of the day; only the next day clock start sets
    /// it again.
    /// </summary>
    private bool ok = true;

    private void OnEnable()
    {
        Patient.OnPatientCheckedUp += HandlePatientOnPatientCheckedUp;
        DayManager.OnDayClockBegan += HandleDayManagerOnDayClockBegan;
        DayManager.OnDayEnded += HandleDayManagerOnDayEnded;
        TrashBit.OnTrashBitPickedUp += HandleTrashBitOnTrashBitPickedUp;
    }

    private void OnDisable()
    {
        Patient.OnPatientCheckedUp -= HandlePatientOnPatientCheckedUp;
        DayManager.OnDayClockBegan -= HandleDayManagerOnDayClockBegan;
        DayManager.OnDayEnded -= HandleDayManagerOnDayEnded;
        TrashBit.OnTrashBitPickedUp -= HandleTrashBitOnTrashBitPickedUp;
    }

    private void HandlePatientOnPatientCheckedUp(Patient patient)
    {
        ++patientCnt;
    }

    void HandleTrashBitOnTrashBitPickedUp()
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
        
        // patientCnt > 1 requires two or more check-ups.
        if ((ok == true) && (patientCnt > 1))
        {
            GloryManager.instance.UpdateGlory("PigSty", 1);
        }
    }
}
