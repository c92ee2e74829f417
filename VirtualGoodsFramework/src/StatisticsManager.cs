/*
 * Counts gameplay events into the statistics array, one slot per index constant, and persists the
 * whole array through DataManager. Awake subscribes to DataManager readiness and starts a
 * 60-second Save timer; when DataManager reports ready, Recall loads the saved counts once and
 * raises OnDataRecalled. While enabled, the component handles many static game events, and most
 * handlers add one to a slot. Currency handlers add the amount instead, and day-score handlers
 * keep a maximum. Day ends outside scenarios, and every scenario win or loss, go through
 * AnalyzeStarAward, which both counts the star level and grants the stars currency.
 */
using System;
using UnityEngine;
using VirtualGoodsFramework;

/// <summary>
/// Tallies gameplay counts from game events into one int array, saved as a comma-separated string
/// under STATISTICS_KEY.
/// </summary>
public class StatisticsManager : MonoBehaviour
{
	/// <summary>
	/// Save and Recall pass this same text as a literal instead of using the constant, so a change
	/// to the key has to be made in all three places or saved data stops loading.
	/// </summary>
	public const string STATISTICS_KEY = "hh2-statistics";

	/// <summary>
	/// Indices run from 0 to numTrashCanVisits (38).
	/// </summary>
	public const int NUM_STATISTICS = 39;

	/// <summary>
	/// The saved string is positional: entry i of the text loads into slot i. Changing an index
	/// value, or inserting one before others, makes existing saves load into the wrong counters.
	/// </summary>
	public const int numPatientsCured = 0;

	public const int numVIPPatientsCured = 1;

	public const int numPatientsDied = 2;

	public const int numVIPPatientsDied = 3;

	public const int numGameDaysPlayed = 4;

	public const int numMummiesCreated = 5;

	public const int numMummiesKilled = 6;

	public const int numZombiesCreated = 7;

	public const int numZombiesKilled = 8;

	public const int numCheckupToolsUsed = 9;

	public const int numCureToolsUsed = 10;

	public const int numDiagnosisToolsUsed = 11;

	public const int numPowerupsUsed = 12;

	/// <summary>
	/// The five highest-day-score slots hold a best value rather than a count and are only ever
	/// raised by HandleDayManagerOnDayEnded.
	/// </summary>
	public const int highestMedSchoolDayScore = 13;

	public const int highestDocOfficeDayScore = 14;

	public const int highestLocalClinicDayScore = 15;

	public const int highestMetroDayScore = 16;

	public const int highestResearchDayScore = 17;

	public const int numBronzeStars = 18;

	public const int numSilverStars = 19;

	public const int numGoldStars = 20;

	public const int numRainbowStars = 21;

	public const int numScenariosAttempted = 22;

	public const int numScenariosWon = 23;

	public const int numScenariosLost = 24;

	public const int numChallengesAttempted = 25;

	public const int numChallengesWon = 26;

	public const int numChallengesLost = 27;

	public const int numChallengesTied = 28;

	public const int numSinkVisits = 29;

	/// <summary>
	/// The four currency slots grow by the amount earned or spent, not by one per event.
	/// </summary>
	public const int numMuffinsEarned = 30;

	public const int numMuffinsSpent = 31;

	public const int numCoinsEarned = 32;

	public const int numCoinsSpent = 33;

	public const int numFriendsCured = 34;

	public const int numFriendsDied = 35;

	public const int numGraveyardVisits = 36;

	public const int numTrashBits = 37;

	public const int numTrashCanVisits = 38;

	/// <summary>
	/// Nothing in this class allocates this array. Save, Recall and every handler index it
	/// directly, so it must already hold at least NUM_STATISTICS entries when any of them runs.
	/// </summary>
	public int[] statistics;

	/// <summary>
	/// Cached result of the stars currency lookup in AnalyzeStarAward. It stays null until a lookup
	/// succeeds.
	/// </summary>
	private VirtualCurrency starsCurrency;

	private static StatisticsManager _instance;

	/// <summary>
	/// Static, so the error is logged once per run even if the instance is looked up from many
	/// places.
	/// </summary>
	private static bool warned;

	/// <summary>
	/// Raised at the end of every Recall, including when no saved text exists and the counts are
	/// left as they were.
	/// </summary>
	public static event StatisticsManager.StatisticsManagerHandler OnDataRecalled;

	public static StatisticsManager instance
	{
		get
		{
			if (StatisticsManager._instance == null)
			{
				// Searched for lazily on the first access and after the cached object is
				// destroyed, because Unity's null check treats a destroyed object as null. Returns
				// null if no StatisticsManager exists.
				StatisticsManager._instance = (UnityEngine.Object.FindObjectOfType(typeof(StatisticsManager)) as StatisticsManager);
				// Logs the missing-instance error only once, however many lookups fail.
				if (StatisticsManager._instance == null && !StatisticsManager.warned)
				{
					StatisticsManager.warned = true;
					Debug.LogError("unable to locate StatisticsManager in scene");
				}
			}
			return StatisticsManager._instance;
		}
	}

	private void Awake()
	{
		// This subscription is made once here, not in OnEnable, so disabling and re-enabling the
		// component before DataManager is ready does not add it back.
		DataManager.OnDataManagerReady += this.HandleDataManagerOnDataManagerReady;
		// Autosaves every 60 seconds in addition to the saves on pause and quit.
		base.InvokeRepeating("Save", 60f, 60f);
	}

	private void HandleDataManagerOnDataManagerReady(DataManager dm)
	{
		this.Recall();
		// Recalls once; unsubscribing keeps later ready events from overwriting counts gathered
		// since.
		DataManager.OnDataManagerReady -= this.HandleDataManagerOnDataManagerReady;
	}

	private void OnApplicationQuit()
	{
		// Saves on quit as well as on the timer, so counts gathered since the last autosave are
		// written out.
		this.Save();
	}

	private void OnApplicationPause()
	{
		this.Save();
	}

	private void OnEnable()
	{
		// Every subscription here has a matching removal in OnDisable. Events raised while the
		// component is disabled are not counted.
		Patient.OnPatientHealed += this.HandlePatientOnPatientHealed;
		Patient.OnPatientDied += this.HandlePatientOnPatientDied;
		DayManager.OnDayEnded += this.HandleDayManagerOnDayEnded;
		Mummy.OnMummyCreated += this.HandleMummyOnMummyCreated;
		Mummy.OnMummyKilled += this.HandleMummyOnMummyKilled;
		PatientZombie.OnZombieCreated += this.HandlePatientZombieOnZombieCreated;
		PatientZombie.OnZombieKilled += this.HandlePatientZombieOnZombieKilled;
		Zombie.OnZombieKilled += this.HandleZombieOnZombieKilled;
		Doctor.OnCureToolUsed += this.HandleDoctorOnCureToolUsed;
		Doctor.OnCheckupToolUsed += this.HandleDoctorOnCheckupToolUsed;
		ButtonPowerupPanelController.OnPowerupUsed += this.HandleButtonPowerupPanelControllerOnPowerupUsed;
		ScenarioDriver.OnScenarioStarted += this.HandleScenarioDriverOnScenarioStarted;
		ScenarioDriver.OnScenarioWon += this.HandleScenarioDriverOnScenarioWon;
		ScenarioDriver.OnScenarioLost += this.HandleScenarioDriverOnScenarioLost;
		ChallengeManager.OnChallengeStarted += this.HandleChallengeManagerOnChallengeStarted;
		ChallengeManager.OnChallengeWon += this.HandleChallengeManagerOnChallengeWon;
		ChallengeManager.OnChallengeLost += this.HandleChallengeManagerOnChallengeLost;
		ChallengeManager.OnChallengeTied += this.HandleChallengeManagerOnChallengeTied;
		Sink.OnSinkUsed += this.HandleSinkOnSinkUsed;
		VirtualCurrency.OnVirtualCurrencyEarned += this.HandleVirtualCurrencyOnVirtualCurrencyEarned;
		VirtualCurrency.OnVirtualCurrencySpent += this.HandleVirtualCurrencyOnVirtualCurrencySpent;
		TrashBit.OnTrashBitPickedUp += this.HandleTrashBitOnTrashBitPickedUp;
		TrashCan.OnTrashCanEmptied += this.HandleTrashCanOnTrashCanEmptied;
	}

	private void OnDisable()
	{
		DataManager.OnDataManagerReady -= this.HandleDataManagerOnDataManagerReady;
		Patient.OnPatientHealed -= this.HandlePatientOnPatientHealed;
		Patient.OnPatientDied -= this.HandlePatientOnPatientDied;
		DayManager.OnDayEnded -= this.HandleDayManagerOnDayEnded;
		Mummy.OnMummyCreated -= this.HandleMummyOnMummyCreated;
		Mummy.OnMummyKilled -= this.HandleMummyOnMummyKilled;
		PatientZombie.OnZombieCreated -= this.HandlePatientZombieOnZombieCreated;
		PatientZombie.OnZombieKilled -= this.HandlePatientZombieOnZombieKilled;
		Zombie.OnZombieKilled -= this.HandleZombieOnZombieKilled;
		Doctor.OnCureToolUsed -= this.HandleDoctorOnCureToolUsed;
		Doctor.OnCheckupToolUsed -= this.HandleDoctorOnCheckupToolUsed;
		ButtonPowerupPanelController.OnPowerupUsed -= this.HandleButtonPowerupPanelControllerOnPowerupUsed;
		ScenarioDriver.OnScenarioStarted -= this.HandleScenarioDriverOnScenarioStarted;
		ScenarioDriver.OnScenarioWon -= this.HandleScenarioDriverOnScenarioWon;
		ScenarioDriver.OnScenarioLost -= this.HandleScenarioDriverOnScenarioLost;
		ChallengeManager.OnChallengeStarted -= this.HandleChallengeManagerOnChallengeStarted;
		ChallengeManager.OnChallengeWon -= this.HandleChallengeManagerOnChallengeWon;
		ChallengeManager.OnChallengeLost -= this.HandleChallengeManagerOnChallengeLost;
		ChallengeManager.OnChallengeTied -= this.HandleChallengeManagerOnChallengeTied;
		Sink.OnSinkUsed -= this.HandleSinkOnSinkUsed;
		VirtualCurrency.OnVirtualCurrencyEarned -= this.HandleVirtualCurrencyOnVirtualCurrencyEarned;
		VirtualCurrency.OnVirtualCurrencySpent -= this.HandleVirtualCurrencyOnVirtualCurrencySpent;
		TrashBit.OnTrashBitPickedUp -= this.HandleTrashBitOnTrashBitPickedUp;
		TrashCan.OnTrashCanEmptied -= this.HandleTrashCanOnTrashCanEmptied;
	}

	public void Save()
	{
		// Builds the text by repeated concatenation; NUM_STATISTICS, not the array length, sets
		// how many values are written.
		string text = string.Empty;
		// Writes NUM_STATISTICS values, e.g. "5,0,2,...", with no trailing comma.
		for (int i = 0; i < NUM_STATISTICS; i++)
		{
			text += this.statistics[i];
			if (i < NUM_STATISTICS - 1)
			{
				text += ",";
			}
		}
		DataManager.instance.SetData("hh2-statistics", text);
		if (Application.isEditor)
		{
			Debug.Log("gameplay statistics saved");
		}
	}

	public void Recall()
	{
		// The text is read from the key that Save writes. An empty result leaves every slot
		// unchanged.
		string data = DataManager.instance.GetData("hh2-statistics");
		if (data.Length > 0)
		{
			// Indexing the one-character string gives the comma character that Save places between
			// values.
			string[] array = data.Split(new char[]
			{
				","[0]
			});
			// A shorter saved string leaves the remaining entries unchanged, because a missing
			// index is caught and skipped.
			for (int i = 0; i < NUM_STATISTICS; i++)
			{
				// Only a missing index is caught. An entry that Convert.ToInt32 cannot parse
				// raises its exception out of Recall, and OnDataRecalled is then not raised. Extra
				// entries beyond NUM_STATISTICS are ignored.
				try
				{
					this.statistics[i] = Convert.ToInt32(array[i]);
				}
				catch (IndexOutOfRangeException)
				{
				}
			}
		}
		if (Application.isEditor)
		{
			Debug.Log("gameplay statistics restored");
		}
		if (StatisticsManager.OnDataRecalled != null)
		{
			StatisticsManager.OnDataRecalled(this);
		}
	}

	private void HandlePatientOnPatientHealed(Patient patient)
	{
		this.statistics[numPatientsCured]++;
		// VIP and friend checks are independent, so one healed VIP friend raises three counters.
		if (patient.isVip)
		{
			this.statistics[numVIPPatientsCured]++;
		}
		// Friend patients are found by their id prefix; they are also counted in the overall
		// totals.
		if (patient.id.StartsWith("offriend_"))
		{
			this.statistics[numFriendsCured]++;
		}
	}

	private void HandlePatientOnPatientDied(Patient patient)
	{
		// Deaths follow the same pattern as cures: the total always rises, and the VIP and friend
		// slots rise only when they apply.
		this.statistics[numPatientsDied]++;
		if (patient.isVip)
		{
			this.statistics[numVIPPatientsDied]++;
		}
		if (patient.id.StartsWith("offriend_"))
		{
			this.statistics[numFriendsDied]++;
		}
	}

	private void HandleDayManagerOnDayEnded(DayManager dayManager)
	{
		// GameManager.instance is used without a null check, so a day end with no GameManager
		// throws here.
		GameManager instance = GameManager.instance;
		// Scenario days are left out here; scenario won and lost events award stars instead.
		if (!instance.IsRunningScenario)
		{
			this.statistics[numGameDaysPlayed]++;
			HospitalManager hospitalManager = HospitalManager.instance;
			// Day score example: with 120 stored for the current type, a day of 150 points stores
			// 150, while a day of 100 leaves 120. A healing center type not listed in the switch
			// updates no score, but the day is still counted.
			int points = hospitalManager.Points;
			// Each healing center type keeps its own best day score, and only a higher score
			// replaces it.
			switch (hospitalManager.type)
			{
			case Def.HealingCenterType.MedicalSchool:
				if (points > this.statistics[highestMedSchoolDayScore])
				{
					this.statistics[highestMedSchoolDayScore] = points;
				}
				break;
			case Def.HealingCenterType.DoctorsOffice:
				if (points > this.statistics[highestDocOfficeDayScore])
				{
					this.statistics[highestDocOfficeDayScore] = points;
				}
				break;
			case Def.HealingCenterType.LocalClinic:
				if (points > this.statistics[highestLocalClinicDayScore])
				{
					this.statistics[highestLocalClinicDayScore] = points;
				}
				break;
			case Def.HealingCenterType.MetroHospital:
				if (points > this.statistics[highestMetroDayScore])
				{
					this.statistics[highestMetroDayScore] = points;
				}
				break;
			case Def.HealingCenterType.ResearchCenter:
				if (points > this.statistics[highestResearchDayScore])
				{
					this.statistics[highestResearchDayScore] = points;
				}
				break;
			}
			// Runs only for non-scenario days, so each finished normal day grants stars exactly
			// once.
			this.AnalyzeStarAward();
		}
	}

	private void HandleMummyOnMummyKilled(Mummy mummy)
	{
		this.statistics[numMummiesKilled]++;
	}

	private void HandleMummyOnMummyCreated(Mummy mummy)
	{
		this.statistics[numMummiesCreated]++;
	}

	private void HandlePatientZombieOnZombieCreated(PatientZombie zombie)
	{
		this.statistics[numZombiesCreated]++;
	}

	private void HandlePatientZombieOnZombieKilled(PatientZombie zombie)
	{
		this.statistics[numZombiesKilled]++;
	}

	/// <summary>
	/// Both kinds of zombie kill go to the same counter.
	/// </summary>
	private void HandleZombieOnZombieKilled(Zombie zombie)
	{
		// Raised by a different class from PatientZombie's kill event, but kills from either
		// source add to numZombiesKilled.
		this.statistics[numZombiesKilled]++;
	}

	private void HandleDoctorOnCheckupToolUsed(Def.CheckupTool checkupTool)
	{
		this.statistics[numCheckupToolsUsed]++;
	}

	private void HandleDoctorOnCureToolUsed(Def.CureTool cureTool)
	{
		this.statistics[numCureToolsUsed]++;
	}

	private void HandleButtonPowerupPanelControllerOnPowerupUsed(Def.PowerUp powerup)
	{
		this.statistics[numPowerupsUsed]++;
	}

	private void HandleScenarioDriverOnScenarioStarted(ScenarioDef scenario)
	{
		this.statistics[numScenariosAttempted]++;
	}

	private void HandleScenarioDriverOnScenarioLost(ScenarioDef scenario, string reason)
	{
		// A scenario's day ending does not call AnalyzeStarAward, so a win or a loss is the only
		// place scenario stars are granted.
		this.statistics[numScenariosLost]++;
		this.AnalyzeStarAward();
	}

	private void HandleScenarioDriverOnScenarioWon(ScenarioDef scenario, string reason)
	{
		this.statistics[numScenariosWon]++;
		this.AnalyzeStarAward();
	}

	private void HandleChallengeManagerOnChallengeTied(ChallengeManager challengeManager)
	{
		this.statistics[numChallengesTied]++;
	}

	private void HandleChallengeManagerOnChallengeLost(ChallengeManager challengeManager)
	{
		this.statistics[numChallengesLost]++;
	}

	private void HandleChallengeManagerOnChallengeWon(ChallengeManager challengeManager)
	{
		this.statistics[numChallengesWon]++;
	}

	private void HandleChallengeManagerOnChallengeStarted(ChallengeManager challengeManager)
	{
		this.statistics[numChallengesAttempted]++;
	}

	private void HandleSinkOnSinkUsed(Sink sink)
	{
		this.statistics[numSinkVisits]++;
	}

	/// <summary>
	/// Only the coins and muffins currencies are tallied; others are ignored.
	/// </summary>
	private void HandleVirtualCurrencyOnVirtualCurrencyEarned(VirtualCurrency currency, int amount)
	{
		// Currencies are matched by exact, case-sensitive name. Any other name, including stars,
		// changes no counter.
		if (currency.name == "coins")
		{
			this.statistics[numCoinsEarned] += amount;
		}
		else if (currency.name == "muffins")
		{
			this.statistics[numMuffinsEarned] += amount;
		}
	}

	private void HandleVirtualCurrencyOnVirtualCurrencySpent(VirtualCurrency currency, int amount)
	{
		if (currency.name == "coins")
		{
			this.statistics[numCoinsSpent] += amount;
		}
		else if (currency.name == "muffins")
		{
			this.statistics[numMuffinsSpent] += amount;
		}
	}

	/// <summary>
	/// Counts the day's star level and gives 1 to 4 stars currency for bronze to rainbow; any other
	/// level gives 0.
	/// </summary>
	private void AnalyzeStarAward()
	{
		// Defaults to 0, so a star level other than the four listed still reaches Give, with a
		// quantity of 0.
		int starsToGive = 0;
		DayPerformanceTracker instance = DayPerformanceTracker.instance;
		// Example: a Gold level adds one to numGoldStars and gives 3 stars. Rainbow adds one to
		// numRainbowStars and gives 4.
		switch (instance.StarLevel)
		{
		case DayPerformanceTracker.StarLevelEnum.Bronze:
			this.statistics[numBronzeStars]++;
			starsToGive = 1;
			break;
		case DayPerformanceTracker.StarLevelEnum.Silver:
			this.statistics[numSilverStars]++;
			starsToGive = 2;
			break;
		case DayPerformanceTracker.StarLevelEnum.Gold:
			this.statistics[numGoldStars]++;
			starsToGive = 3;
			break;
		case DayPerformanceTracker.StarLevelEnum.Rainbow:
			this.statistics[numRainbowStars]++;
			starsToGive = 4;
			break;
		}
		if (this.starsCurrency == null)
		{
			// The currency lookup is cached after the first success and retried while it is null.
			this.starsCurrency = VirtualGoodsManager.instance.FindCurrencyByName("stars");
		}
		if (this.starsCurrency != null)
		{
			this.starsCurrency.Give(starsToGive);
		}
		else
		{
			// Logged on every award while the lookup keeps failing. The star-level counter has
			// already been incremented even though no currency is given.
			Debug.LogError("unable to give stars currency: quantity=" + starsToGive);
		}
	}

	private void HandleTrashBitOnTrashBitPickedUp()
	{
		// The trash bit event carries no arguments, so only the number of pickups is recorded.
		this.statistics[numTrashBits]++;
	}

	private void HandleTrashCanOnTrashCanEmptied(TrashCan trashCan)
	{
		this.statistics[numTrashCanVisits]++;
	}

	/// <summary>
	/// Signature for OnDataRecalled. Listeners receive the manager whose counts were just loaded.
	/// </summary>
	public delegate void StatisticsManagerHandler(StatisticsManager sm);
}
