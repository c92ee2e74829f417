/*
 * Holds challenge settings: localized text tag ids, a base XP reward, preference keys and static
 * events for challenge outcomes. They are reached through a singleton that is looked up on first
 * use.
 */
using UnityEngine;

public class ChallengeManager : MonoBehaviour {

	public delegate void ChallengeManagerHandler(ChallengeManager challengeManager);

    public static event ChallengeManagerHandler OnChallengeStarted;
    public static event ChallengeManagerHandler OnChallengeWon;
    public static event ChallengeManagerHandler OnChallengeLost;
    public static event ChallengeManagerHandler OnChallengeTied;
    public static event ChallengeManagerHandler OnChallenged;

	private static ChallengeManager _instance;
	/// <summary>
	/// Looks for an existing instance in the scene first. If there is none and a main camera
	/// exists, it adds one to the camera; otherwise it returns null.
	/// </summary>
	public static ChallengeManager instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(ChallengeManager)) as ChallengeManager;
			}

			if(_instance == null)
			{
				if(Camera.main != null)
				{
					if(Application.isEditor)
						Debug.Log("creating ChallengeManager on main camera");

					_instance = Camera.main.gameObject.AddComponent(typeof(ChallengeManager)) as ChallengeManager;
				}
			}

			return _instance;
		}
	}

	public static string PREFS_SCENARIO_ID = "hh2of-challenge-scenario";
	public static string PREFS_SCENARIO_TARGET = "hh2of-challenge-target";

	/// <summary>
	/// The tag ids default to LocalizedTags constants and can be overridden per instance.
	/// </summary>
	public int challengeTextTagId = LocalizedTags.T_UI_CHALLENGE;
	public int baseXpReward = 50;

	public int challengeWonTextTagId = LocalizedTags.T_UI_CHALLENGE_RESULT_WIN;
	public int challengeLostTextTagId = LocalizedTags.T_UI_CHALLENGE_RESULT_LOST;
	public int challengeTiedTextTagId = LocalizedTags.T_UI_CHALLENGE_RESULT_TIE;
}
