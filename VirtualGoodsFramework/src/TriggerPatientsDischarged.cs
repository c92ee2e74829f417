/*
 * Adds one to the "PatientDischargeCounter" glory for every patient discharge and pays a
 * separately set XP amount from each of four tier handlers.
 */
using UnityEngine;

public class TriggerPatientsDischarged : AwardXPTrigger
{
	public int xpForWow;
	public int xpForAmazing;
	public int xpForOutstanding;
	public int xpForPhenomenal;
	
	void OnEnable()
	{
        Patient.OnPatientDischarged += HandlePatientOnPatientDischarged;
	}
	
	void OnDisable()
	{
        Patient.OnPatientDischarged -= HandlePatientOnPatientDischarged;
	}
	
	void HandlePatientOnPatientDischarged(Patient patient)
	{
        GloryManager.instance.UpdateGlory("PatientDischargeCounter", 1);
	}

    /// <summary>
    /// Each handler pays only its own field, with no check for a positive amount before AwardXP.
    /// </summary>
    void OnWow(GloryTracker.TieredAchievementData data)
    {
        this.AwardXP(xpForWow);
    }

    void OnAmazingPatience(GloryTracker.TieredAchievementData data)
    {
        this.AwardXP(xpForAmazing);
    }

    void OnOutstandingPatience(GloryTracker.TieredAchievementData data)
    {
        this.AwardXP(xpForOutstanding);
    }

    void OnPhenomenalPatience(GloryTracker.TieredAchievementData data)
    {
        this.AwardXP(xpForPhenomenal);
    }
}
