/*
 * Grades each discharged patient by comparing their score against fractional thresholds. It
 * tallies those grades for the current day and logs the winning grade as a "star_award" analytics
 * event. Static events from DayManager, Patient and ScenarioDriver drive everything: a day clock
 * start zeroes the tallies, discharges and deaths add to them, and the end of a day or scenario
 * reads StarLevel and logs it. When the scene has no ScenarioDriver, the day end logs a win.
 * Otherwise only the scenario's outcome logs, so a scenario with several days reports once.
 */
using UnityEngine;

public class DayPerformanceTracker : MonoBehaviour {
    public enum StarLevelEnum {
        None = 0,
        Bronze,
        Silver,
        Gold,
        Rainbow
    }

    private int dischargeCount;
    private static DayPerformanceTracker _instance;
    private static bool warned;

    public float rainbowThreshold = 1.0f;
    public float goldThreshold = 0.65f;
    public float silverThreshold = 0.40f;
    public float bronzeThreshold = 0.25f;

    public int deathPenalty = 2;

    public bool enableAnalytics = true;

    public static DayPerformanceTracker instance {
        get {
            if (_instance == null) {
                _instance = Object.FindObjectOfType(typeof(DayPerformanceTracker)) as DayPerformanceTracker;

                // The static flag limits the missing-tracker error to one log, however often the
                // getter fails.
                if (_instance == null && !warned) {
                    warned = true;
                    Debug.LogError("unable to locate DayPerformanceTracker in scene");
                }
            }

            return _instance;
        }
    }

    private System.Collections.Hashtable analyticsData
      = new System.Collections.Hashtable(4);

    /// <summary>
    /// One counter per level other than None, indexed by level minus one: Bronze 0, Silver 1, Gold
    /// 2, Rainbow 3.
    /// </summary>
    private int[] starBuckets
      = new int[4];

    private void Awake() {
        analyticsData.Add("star", "None");
        analyticsData.Add("scene", "unknown");
        analyticsData.Add("won", "unknown");

        DayManager.OnDayClockBegan += HandleDayManagerOnDayClockBegan;
        DayManager.OnDayEnded += HandleDayManagerOnDayEnded;
        Patient.OnPatientDischarged += HandlePatientOnPatientDischarged;
        Patient.OnPatientDied += HandlePatientOnPatientDied;

        // The scenario handlers do nothing but log, so they are subscribed only when analytics is
        // on at Awake.
        if (enableAnalytics) {
            ScenarioDriver.OnScenarioWon += HandleScenarioDriverOnScenarioWon;
            ScenarioDriver.OnScenarioLost += HandleScenarioDriverOnScenarioLost;
        }
    }

    private void OnDestroy() {
        DayManager.OnDayClockBegan -= HandleDayManagerOnDayClockBegan;
        DayManager.OnDayEnded -= HandleDayManagerOnDayEnded;
        Patient.OnPatientDischarged -= HandlePatientOnPatientDischarged;
        Patient.OnPatientDied -= HandlePatientOnPatientDied;

        if (enableAnalytics) {
            ScenarioDriver.OnScenarioWon -= HandleScenarioDriverOnScenarioWon;
            ScenarioDriver.OnScenarioLost -= HandleScenarioDriverOnScenarioLost;
        }
    }

    private void HandlePatientOnPatientDied(Patient patient) {
        // A death adds deathPenalty to the Bronze tally. With the default of 2, one death plus one
        // Silver discharge leaves Bronze 2 and Silver 1, so StarLevel reads Bronze.
        starBuckets[(int)StarLevelEnum.Bronze - 1] += deathPenalty;
    }

    private void HandlePatientOnPatientDischarged(Patient patient) {
        ++dischargeCount;

        StarLevelEnum patientLevel = CalculateStarLevel(patient);
        // CalculateStarLevel never returns None, so the index stays within 0..3.
        ++starBuckets[(int)patientLevel - 1];
    }

    public StarLevelEnum StarLevel {
        get {
            // Picks the level with the most tallies. The strict comparison keeps the lower level
            // on a tie, and all-zero tallies give Bronze. Example: tallies 1, 3, 3, 0 give Silver.
            StarLevelEnum level = StarLevelEnum.Bronze;

            int starCursor = starBuckets[(int)StarLevelEnum.Bronze - 1];

            for (int i = 1; i < 4; ++i) {
                if (starBuckets[i] > starCursor) {
                    // Index i maps back to level i + 1; for example, index 2 is Gold.
                    level = (StarLevelEnum)i + 1;
                    starCursor = starBuckets[i];
                }
            }

            return level;
        }
    }

    public StarLevelEnum CalculateStarLevel(Patient patient) {
        PatientScorePerformance performance = patient.ScorePerformance;

        float actualPoints = performance.actualPoints;
        float maxPoints = performance.maxExpectantPoints;
        // Each threshold is a fraction of maxExpectantPoints, tested from highest to lowest. With
        // max 100 and actual 70, the score is below 100 but at least 65, so Gold. A max of 0 makes
        // every non-negative score Rainbow.
        if (actualPoints >= rainbowThreshold * maxPoints)
            return StarLevelEnum.Rainbow;
        if (actualPoints >= goldThreshold * maxPoints)
            return StarLevelEnum.Gold;
        if (actualPoints >= silverThreshold * maxPoints)
            return StarLevelEnum.Silver;

        return StarLevelEnum.Bronze;
    }

    private void HandleDayManagerOnDayClockBegan(DayManager dayManager) {
        // Runs at each day start so StarLevel and DischargeCount reflect only the current day.
        for (int i = 0; i < starBuckets.Length; i++) {
            starBuckets[i] = 0;
        }

        dischargeCount = 0;
    }

    private void HandleDayManagerOnDayEnded(DayManager dayManager) {
        // if there is more than one day in a scenario, then
        // let the scenario captureAnalytics via OnScenarioWon
        if (FindObjectOfType(typeof(ScenarioDriver)) == null) {
            CaptureAnalytics(true);
        }
    }

    private void CaptureAnalytics(bool won) {
        if (enableAnalytics) {
            // Nothing is logged when analytics is off or no AnalyticsFacilitator is found.
            AnalyticsFacilitator facilitator = AnalyticsFacilitator.instance;
            if (facilitator != null) {
                // The same table is reused for every event, overwriting the three keys seeded in
                // Awake.
                analyticsData["star"] = StarLevel.ToString();
                analyticsData["scene"] = HospitalManager.instance.levelName;
                analyticsData["won"] = won.ToString();
                facilitator.LogEvent("star_award", analyticsData);
            }
        }
    }

    private void HandleScenarioDriverOnScenarioLost(ScenarioDef scenario, string reason) {
        CaptureAnalytics(false);
    }

    private void HandleScenarioDriverOnScenarioWon(ScenarioDef scenario, string reason) {
        CaptureAnalytics(true);
    }

    public int DischargeCount {
        get {
            return dischargeCount;
        }
    }
}
