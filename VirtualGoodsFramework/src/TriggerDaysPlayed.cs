/*
 * Counts days played in the "DaysPlayedCounter" glory, adding one each time the day clock ends
 * while the component is enabled. The glory is reset in Awake and again on every world
 * initialization, so the count covers only the current world.
 */
using UnityEngine;

public class TriggerDaysPlayed : MonoBehaviour
{
    /// <summary>
    /// Stays null when GloryManager has no glory with that id; both resets check for this.
    /// </summary>
    private Glory glory = null;

    void Awake()
    {
        // This subscription lasts from Awake to OnDestroy, so world resets happen even while
        // disabled; day counting follows OnEnable and OnDisable.
        WorldInitializer.OnWorldInitialized += HandleWorldInitializeOnWorldInitialized;

        glory = GloryManager.instance.GetGloryById("DaysPlayedCounter");
        if (glory)
        {
            glory.ResetGlory();
        }
    }

    void OnEnable()
    {
        DayManager.OnDayClockEnded += HandleDayManagerOnDayClockEnded;
    }

    void OnDisable()
    {
        DayManager.OnDayClockEnded -= HandleDayManagerOnDayClockEnded;
    }

    void OnDestroy()
    {
        WorldInitializer.OnWorldInitialized -= HandleWorldInitializeOnWorldInitialized;
    }

    private void HandleWorldInitializeOnWorldInitialized()
    {
        if (glory)
        {
            glory.ResetGlory();
        }
    }

    void HandleDayManagerOnDayClockEnded(DayManager dayManager)
    {
        // Goes through GloryManager by id rather than through the cached glory.
        GloryManager.instance.UpdateGlory("DaysPlayedCounter", 1);
    }

    void OnAboveAverage(GloryTracker.TieredAchievementData data)
    {
    }

    void OnDedicated(GloryTracker.TieredAchievementData data)
    {
    }

    void OnWorkaholic(GloryTracker.TieredAchievementData data)
    {
    }

    void OnTireless(GloryTracker.TieredAchievementData data)
    {
    }
}
