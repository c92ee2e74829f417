using UnityEngine;

/// <summary>
/// Counts patient deaths. Each tier callback grants its own XP amount.
/// </summary>
public class TriggerPatientsDied : AwardXPTrigger
{
	public int xpForOops;
	public int xpForOopsAgain;
	public int xpForSonOfA;
	public int xpForGenocide;

	/// <summary>
	/// Subscribed in Awake with no matching unsubscribe, so deaths are counted while disabled and
	/// the static event keeps a reference after destroy.
	/// </summary>
	void Awake()
	{
        Patient.OnPatientDied += HandlePatientOnPatientDied;
	}

    void HandlePatientOnPatientDied(Patient patient)
	{
		GloryManager.instance.UpdateGlory("PatientDeathCounter", 1);
	}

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
