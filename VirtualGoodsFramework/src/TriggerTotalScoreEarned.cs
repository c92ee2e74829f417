/*
 * Each time the end-of-day UI is shown, passes HospitalManager's current Points to the
 * "totalscoreearned" glory.
 */
using UnityEngine;

public class TriggerTotalScoreEarned : MonoBehaviour
{
	void OnEnable()
	{
        EndOfDayUI.OnEndOfDayUIShown += HandleOnEndOfDayUIShown;
	}

	void OnDisable()
	{
        EndOfDayUI.OnEndOfDayUIShown -= HandleOnEndOfDayUIShown;
	}

    void HandleOnEndOfDayUIShown()
    {
        GloryManager.instance.UpdateGlory("totalscoreearned", HospitalManager.instance.Points);
    }
}
