/*
 * Adds one to the "PatientDeathCounter" glory for every patient death and pays a separately set XP
 * amount from each of four tier handlers.
 */
using UnityEngine;

public class TriggerPatientsDied : AwardXPTrigger
{
	public int xpForOops;
	public int xpForOopsAgain;
	public int xpForSonOfA;
	public int xpForGenocide;

	/// <summary>
	/// Subscribed while enabled and unsubscribed when disabled, so deaths are counted only while enabled.
	/// </summary>
	void OnEnable()
	{
        Patient.OnPatientDied += HandlePatientOnPatientDied;
	}

	void OnDisable()
	{
        Patient.OnPatientDied -= HandlePatientOnPatientDied;
	}

    void HandlePatientOnPatientDied(Patient patient)
	{
		GloryManager.instance.UpdateGlory("PatientDeathCounter", 1);
	}

    /// <summary>
    /// The tier handlers do not check for a positive amount; each passes its field straight to
    /// AwardXP.
    /// </summary>
    void OnOops(GloryTracker.TieredAchievementData data)
    {
        this.AwardXP(xpForOops);
    }

    void OnOopsAgain(GloryTracker.TieredAchievementData data)
    {
        this.AwardXP(xpForOopsAgain);
    }

    void OnSonOfA(GloryTracker.TieredAchievementData data)
    {
        this.AwardXP(xpForSonOfA);
    }

    void OnGenocide(GloryTracker.TieredAchievementData data)
    {
        this.AwardXP(xpForGenocide);
    }
}
