/*
 * Tracks the player's XP, level, doctor title and currency balances, and drives scene changes with
 * a music and UI fade. A scene-wide singleton found or created through instance runs Initialize
 * once, at the point chosen by whenToInitialize. Initialize loads saved progress through
 * DataManager, reads the scenario corpus XML and applies owned virtual goods and the custom data
 * string. XP, Level and the currency properties write through to DataManager's player data or to
 * VirtualGoodsManager currencies, and raise the static events for listeners. Purchase events from
 * the virtual goods framework arrive through handlers registered in OnEnable and change the level
 * cap, skill points, XP bonus or title.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// high-level game settings tweaked at design time
/// </summary>
public class GameManager : MonoBehaviour
{
	public delegate void IntValueEventHandler(int value);
	public delegate void StringValueEventHandler(string value);
	
    /// <summary>
    /// The events are static, so handlers subscribe on the type and not on a particular GameManager
    /// object.
    /// </summary>
    public static event IntValueEventHandler OnLeveledUp;
    public static event IntValueEventHandler OnCurrencyChanged;	
	public static event IntValueEventHandler OnXPChanged;
	public static event StringValueEventHandler OnDoctorTitleChanged;
	
    /// <summary>
    /// Skill points granted per level, both on a normal level-up in the XP setter and for each
    /// level given by LevelUp.
    /// </summary>
    private const int SKILL_POINTS_PER_LEVEL = 2;

    /// <summary>
    /// Chooses the moment Initialize runs: from Awake, from Start, on the first lookup through
    /// instance, or only when called explicitly (Manual).
    /// </summary>
    public enum When { Awake, Start, Instance, Manual };

	public When whenToInitialize = GameManager.When.Awake;
	public string configFile = "hh2";
	public int maxLevel = 100;
    public int muffinsAwardedPerLevel = 1;
	public float xpMultiplier = 1.0f;
	public float coinMultiplier = 1.0f;
	[HideInInspector]
	public float augmentCheckupSpeedMultiplier = 1.0f;
	[HideInInspector]
	public float augmentCureSpeedMultiplier = 1.0f;
	[HideInInspector]
	public float augmentScoreTimerMultiplier = 1.0f;
	[HideInInspector]
	public float augmentXpMultiplier = 1.0f;
	[HideInInspector]
	public int augmentCheckupSpeedId;
	[HideInInspector]
	public int augmentCureSpeedId;
	[HideInInspector]
	public int augmentScoreTimerId;
	[HideInInspector]
	public int augmentXpId;
	
	public bool enableXPAnalytics = true;
	public bool enableMusic = true;
	
	private int xp;
	private int level = 1;
	private VirtualGoodsFramework.VirtualCurrency coins;
	private VirtualGoodsFramework.VirtualCurrency muffins;
    private VirtualGoodsFramework.VirtualCurrency stars;
	/// <summary>
	/// Cached XP target for the current level, recomputed by UpdatedNeededXPForNextLevel whenever
	/// the level changes or is recalled.
	/// </summary>
	private int neededXPToSurpassCurrentLevel = 0;
	private int expectedPatientsToTreatAtCurrentLevel = 0;
	private string doctorTitle = string.Empty;
	/// <summary>
	/// TIERSXP and TIERBOUNDARY are read by the same index: levels below TIERBOUNDARY[i] use
	/// TIERSXP[i] as the XP base for that tier.
	/// </summary>
	private static int[] TIERSXP = { 10, 20, 30, 40, 50 };
	private static int[] TIERBOUNDARY = { 10, 20, 35, 70, 151 };
	
	private DataManager dm;
    private ScenarioCorpus scenarioCorpus;
    private ScenarioDef selectedScenario;
	/// <summary>
	/// Reused for every XP analytics event; Initialize adds its two keys, and the XP setter
	/// overwrites their values.
	/// </summary>
	private System.Collections.Hashtable xpAnalyticsData = new System.Collections.Hashtable(2); // pre-init with two for xp and level data...
	private static GameObject fadeCoverPrefab;
	private static string versionString;
	private string doctorTitleId;
	
	private static GameManager _instance;
	private static bool warned = false;
	/// <summary>
	/// Lazy singleton lookup: it searches the scene first and otherwise adds a component to the
	/// main camera, which keeps the default Awake timing.
	/// </summary>
	public static GameManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(GameManager)) as GameManager;
                
                if (_instance == null && Camera.main != null)
                {
                    if (UnityEngine.Application.isEditor)
                    {
                        Debug.Log("creating GameManager on main camera");
                    }
                    
                    _instance = Camera.main.gameObject.AddComponent(typeof(GameManager)) as GameManager;
                }

                // The error is logged only once per run, through the static warned flag, so
                // repeated lookups in a scene without a camera don't spam the log.
                if (_instance == null && !warned)
                {
                    warned = true;
                    Debug.LogError("unable to locate GameManager in scene");
                } else if ( _instance != null && _instance.whenToInitialize == GameManager.When.Instance )
                {
                    // Only a lookup that finds a fresh instance reaches this call, so
                    // When.Instance initializes exactly on the first access through instance.
                    _instance.Initialize();
                }
            }
            
            return _instance;
        }
    }

	private void Awake()
    {
		if ( whenToInitialize == GameManager.When.Awake )
        {
			Initialize();
		}
    }
	
	private void Start()
    {
		if ( whenToInitialize == GameManager.When.Start )
        {
			Initialize();
		}
	}

	/// <summary>
	/// Must run once per object: Hashtable.Add throws on the duplicate "xp" and "level" keys if
	/// Initialize runs again.
	/// </summary>
	public void Initialize()
    {
		dm = DataManager.instance;
		xpAnalyticsData.Add("xp", 0);
		xpAnalyticsData.Add("level", 0);
		
		// Recall runs before the custom data is handled, so free levels are added on top of the
		// saved level and not overwritten by it.
		Recall();
		
        scenarioCorpus = new ScenarioCorpus();
        TextAsset corpusXml = (TextAsset)Resources.Load(configFile, typeof(TextAsset));
		if ( null != corpusXml )
        {
            scenarioCorpus.InitializeFromXML(corpusXml.text);
        }
        else if (UnityEngine.Application.isEditor)
        {
			Debug.LogError("unable to locate " + configFile + ".xml for healing center manager initialization");
		}

		VirtualGoodsFramework.VirtualGood freeLevels = VirtualGoodsManager.instance.FindGoodByName("levels-150");
		// A "levels-150" good with a quantity above zero raises the cap by 50 at startup; the
		// purchase handler applies the same raise when the good is bought.
		if ( null != freeLevels && 0 < freeLevels.quantity ) {
			maxLevel += 50;
		}
	
		VirtualGoodsFramework.VirtualGood augmentXpBonus = VirtualGoodsManager.instance.FindGoodByName("xp-25");
		if ( null != augmentXpBonus && 0 < augmentXpBonus.quantity ) {
			augmentXpMultiplier = 1.25f;
		}
		
		// This runs after the owned-goods checks, so a levelCap entry replaces any cap raised
		// above.
		HandleVGFCustomData();
		
		if ( Debug.isDebugBuild )
        {
            Debug.Log("GameManager initialized.");
        }
    }
	
	/// <summary>
	/// Expects comma-separated key=value pairs, for example "freeLevels=5,levelCap=120"; pairs
	/// without exactly one '=' and unknown keys are ignored, while a non-numeric value makes
	/// Convert.ToInt32 throw.
	/// </summary>
	private void HandleVGFCustomData()
	{
		string customData = VirtualGoodsManager.instance.CustomData;
		if ( null != customData && 0 < customData.Length )
		{
			string[] pairs = customData.Split(',');
			foreach ( string pair in pairs )
			{
				string[] tuple = pair.Split('=');
				if ( 2 == tuple.Length )
				{
					string key = tuple[0];
					string val = tuple[1];
					if ( key == "freeLevels" )
					{
						AwardFreeLevels(System.Convert.ToInt32(val));
					}
					else if ( key == "levelCap" )
					{
						maxLevel = System.Convert.ToInt32(val);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// numFreeLevels is a running total, and PlayerPrefs remembers how many have been granted. With
	/// 3 already granted and a total of 5, only 2 levels are given and 5 is stored. A total equal
	/// to or below the stored count grants nothing.
	/// </summary>
	public void AwardFreeLevels(int numFreeLevels)
	{
		int levelsAwarded = PlayerPrefs.GetInt("hh2-free-levels-awarded",0);
		int awardThisTime = numFreeLevels - levelsAwarded;
		if ( awardThisTime > 0 )
		{
			LevelUp(awardThisTime);
			PlayerPrefs.SetInt("hh2-free-levels-awarded",numFreeLevels);
			PlayerPrefs.Save();
		}
	}

	private void OnEnable()
	{
		// Registered in OnEnable and removed in OnDisable, so a disabled or destroyed manager
		// stops reacting to purchase events.
		VirtualGoodsFramework.VirtualGood.OnFreeVirtualGoodGiven += HandleVirtualGoodOnFreeVirtualGoodGiven;
		VirtualGoodsFramework.VirtualGood.OnVirtualGoodBought += HandleVirtualGoodOnVirtualGoodBought;
	}
	
	private void OnDisable()
	{
		VirtualGoodsFramework.VirtualGood.OnFreeVirtualGoodGiven -= HandleVirtualGoodOnFreeVirtualGoodGiven;
		VirtualGoodsFramework.VirtualGood.OnVirtualGoodBought -= HandleVirtualGoodOnVirtualGoodBought;
	}

	public bool AtLevelCap
	{
		get { return Level >= maxLevel; }
	}
	
	public static string Version
	{
		get { return versionString; }
		set { versionString = value; }
	}
	
	/// <summary>
	/// Does nothing until DataManager reports ready; an empty stored string leaves the field at its
	/// current value (xp 0, level 1 on a fresh object).
	/// </summary>
	public void Recall()
    {
		if ( null != dm && dm.IsReady )
        {
			string xpData = dm.Player.GetMechanicsData("xp");
			if ( 0 < xpData.Length )
            {
				xp = System.Convert.ToInt32(xpData);
			}
			
			string levelData = dm.Player.GetMechanicsData("level");
			if ( 0 < levelData.Length )
            {
				level = System.Convert.ToInt32(levelData);
			}
			
			string titleData = dm.Player.GetMechanicsData("title");
			if ( 0 < titleData.Length )
            {
				doctorTitleId = titleData;
			}

			// Recompute the XP target after loading, since the level read back may differ from the
			// level the target was computed for.
			UpdatedNeededXPForNextLevel();
		}
	}
	
	public string DoctorTitle
	{
		get
        {
			VirtualGoodsManager vgm = VirtualGoodsManager.instance;
			// An empty doctorTitle means "not resolved yet"; it stays empty, and is returned
			// empty, while VirtualGoodsManager is unavailable.
			if ( 0 == doctorTitle.Length && null != vgm )
            {
				// Set first so that an unknown or null title id still ends with a non-empty title
				// and isn't looked up again on every access.
				doctorTitle = "Medical Student"; // default if something is wrong with vgm/inventory...
				VirtualGoodsFramework.VirtualGood good = vgm.FindGoodByName(doctorTitleId);
				if ( null != good )
                {
					doctorTitle = good.displayName;
				}
			}
			
			return doctorTitle;
		}
	}
	
	public void ChangeDoctorTitle(string newTitleId)
    {
		doctorTitleId = newTitleId;
		// Clearing the cache makes the DoctorTitle read below resolve the display name of the new
		// id, so listeners get the new name and not the id.
		doctorTitle = string.Empty; // re-load on next access
		dm.Player.SetMechanicsData("title", newTitleId);
		
		if ( null != OnDoctorTitleChanged )
        {
			OnDoctorTitleChanged(DoctorTitle);
		}
	}
	
    /// <summary>
    /// Linear search of the scenarios for the healing center type; when no id matches, the previous
    /// selection is kept and an error is logged.
    /// </summary>
    public void SelectScenario(Def.HealingCenterType hcType, string id)
    {
        System.Collections.Generic.List<ScenarioDef> scenarios = scenarioCorpus.scenarios[hcType];
        if (null != scenarios)
        {
            foreach (ScenarioDef scenario in scenarios)
            {
                if (scenario.id == id)
                {
                    selectedScenario = scenario;
                    return;
                }
            }
        }
        
        Debug.LogError("unable to locate scenario id = " + id);
    }
    
    public void SelectScenario(ScenarioDef scenario)
    {
        selectedScenario = scenario;
    }
    
    public ScenarioDef SelectedScenario
    {
        get { return selectedScenario; }
    }
    
    public void ClearSelectedScenario()
    {
        selectedScenario = null;
    }
    
    public ScenarioCorpus ScenarioCorpus
    {
        get { return scenarioCorpus; }
    }
    
    public bool IsRunningScenario
    {
        get { return null != selectedScenario; }
    }
    
	public int Level
    {
		get { return level; }
        // Every level change is written to the player's mechanics data right away.
        protected set
        {
			level = value;
			dm.Player.SetMechanicsData("level", level);
		}
	}
	
	public int XP
    {
		get { return xp; }
		set
        {
			// Once the level cap is reached, XP assignments are ignored entirely, including
			// analytics and persistence.
			if ( Level < maxLevel )
            {
				var wasXP = xp;
				xp = value;
				
				if ( enableXPAnalytics )
                {
					AnalyticsFacilitator facilitator = AnalyticsFacilitator.instance;
					if ( null != facilitator )
                    {
						// The analytics payload carries the change in XP, not the new total, with
						// the level as a string.
						xpAnalyticsData["xp"] = (xp - wasXP).ToString();
						xpAnalyticsData["level"] = Level.ToString();
						facilitator.LogEvent("xp", xpAnalyticsData);
					}
				}

				// One assignment raises at most one level, and any XP above the target is
				// discarded because xp is reset to 0 afterwards.
				if ( 0 < xp && xp >= neededXPToSurpassCurrentLevel )
                {
					Level += 1;
					if ( null != HospitalManager.instance )
					{
						// XP pop-ups stay on only while levels remain to be earned.
						HospitalManager.instance.xpFloatiesEnabled = !AtLevelCap;
					}
					xp = 0;
					UpdatedNeededXPForNextLevel();
					
					if ( null == muffins ) {
						muffins = VirtualGoodsManager.instance.FindCurrencyByName("muffins");
					}
	                // muffins is looked up lazily and cached on first use; the same field also
	                // backs the Muffins property.
	                muffins.Award(muffinsAwardedPerLevel);

                    int skillPointsSinceLastLevel = SkillManager.Recall("skill-points-remain");
                    skillPointsSinceLastLevel += SKILL_POINTS_PER_LEVEL;
                    SkillManager.Save("skill-points-remain", skillPointsSinceLastLevel);

					AnalyticsFacilitator facilitator = AnalyticsFacilitator.instance;
					if ( null != facilitator )
                    {
						Hashtable leveledUpData = new Hashtable();
						leveledUpData.Add("level", Level.ToString());
						facilitator.LogEvent("levelup", leveledUpData);
					}
					
					// Progress is saved on every level-up, after the skill points and muffins are
					// granted.
					dm.SaveProgress();
					
					if ( null != OnLeveledUp )
                    {
						OnLeveledUp(Level);
					}					
					
					if ( Application.isEditor )
                    {
						Debug.Log("leveled up! (need " + neededXPToSurpassCurrentLevel + " to next level)");
					}
				} else if ( null != OnXPChanged )
                {
					OnXPChanged(xp);
				}

				// Persisted for both branches, so after a level-up the stored XP is 0.
				dm.Player.SetMechanicsData("xp", xp);
			}
		}
	}
	
	/// <summary>
	/// Grants several levels at once, with no check against maxLevel. Skill points and muffins
	/// scale with amount: with amount 3 that is 6 skill points and 3 × muffinsAwardedPerLevel
	/// muffins. The analytics event reports only the final level.
	/// </summary>
	public void LevelUp(int amount)
    {
		Level += amount;

        // award skill points, so maxed out LOs can use the levels to convert to points
        int skillPointsSinceLastLevel = SkillManager.Recall("skill-points-remain");
        skillPointsSinceLastLevel += SKILL_POINTS_PER_LEVEL * amount;
        SkillManager.Save("skill-points-remain", skillPointsSinceLastLevel);

        AnalyticsFacilitator facilitator = AnalyticsFacilitator.instance;
        if (null != facilitator)
        {
            Hashtable leveledUpData = new Hashtable();
            leveledUpData.Add("level", Level.ToString());
            facilitator.LogEvent("levelup", leveledUpData);
        }

        // XP progress toward the next level is dropped, and the target is recomputed for the new
        // level.
        xp = 0;
		UpdatedNeededXPForNextLevel();
		
		if ( null == muffins ) {
			muffins = VirtualGoodsManager.instance.FindCurrencyByName("muffins");
		}

        muffins.Award(muffinsAwardedPerLevel * amount);
		
		if ( null != OnLeveledUp )
        {
			OnLeveledUp(Level);
		}
			
		dm.Player.SetMechanicsData("xp", xp);		
	}
	
	/// <summary>
	/// The target is the level times half the tier's XP base, scaled by 1% per level above 1 and
	/// then by 1.25, truncated. Level 1: 1 × 5 = 5, then 5 × 1.0 × 1.25 = 6.25, giving 6. Level 12:
	/// tier 1 gives 12 × 10 = 120, then 120 × 1.11 × 1.25 = 166.5, giving 166.
	/// </summary>
	private void UpdatedNeededXPForNextLevel()
    {
		expectedPatientsToTreatAtCurrentLevel = level;
		for ( int i = 0; i < TIERBOUNDARY.Length; i++ )
        {
			if ( level < TIERBOUNDARY[i] )
            {
				// TIERSXP[i] / 2 is integer division; every table value is even, so nothing is
				// lost.
				neededXPToSurpassCurrentLevel = expectedPatientsToTreatAtCurrentLevel * (TIERSXP[i] / 2);
				break;
			}
		}
		// (level-1) / 100.0f is floating-point division, so each level adds a full 1% before the
		// cast to int truncates.
		neededXPToSurpassCurrentLevel = (int)(neededXPToSurpassCurrentLevel * (1.0f + (level-1) / 100.0f) * 1.25f);
	}
	
	public int NeededXP
    {
        get { return neededXPToSurpassCurrentLevel; }
	}
	
	public int Currency
    {
		// Returns 0 rather than failing when the virtual goods manager or the "coins" currency is
		// not available; the currency object is cached after the first successful lookup.
		get
        {
			VirtualGoodsManager vgm = VirtualGoodsManager.instance;
			if ( null != vgm )
            {
				if ( null == coins ) {
					coins = vgm.FindCurrencyByName("coins");
				}
				
				if ( null != coins )
                {
					return coins.Amount;
				}
			}
			
			return 0;
		}
        set
        {
			VirtualGoodsManager vgm = VirtualGoodsManager.instance;
			if ( null != vgm )
            {
				if ( null == coins ) {
					coins = vgm.FindCurrencyByName("coins");
				}
				
				coins.Amount = value;
				
				// Listeners get the amount read back from the currency, not necessarily the value
				// that was assigned.
				if ( null != OnCurrencyChanged )
                {
					OnCurrencyChanged(coins.Amount);
				}
			}
		}
	}
	
    public int Muffins
    {
        get
        {
            VirtualGoodsManager vgm = VirtualGoodsManager.instance;
            if ( null != vgm )
            {
                if ( null == muffins ) {
                    muffins = vgm.FindCurrencyByName("muffins");
                }
                
                if ( null != muffins )
                {
                    return muffins.Amount;
                }
            }
            
            return 0;
        }
        set
        {
            VirtualGoodsManager vgm = VirtualGoodsManager.instance;
            if ( null != vgm )
            {
                if ( null == muffins ) {
                    muffins = vgm.FindCurrencyByName("muffins");
                }
                
                muffins.Amount = value;
            }
        }
    }

	public int Stars
    {
        get
        {
			VirtualGoodsManager vgm = VirtualGoodsManager.instance;
			if ( null != vgm )
            {
				if ( null == stars ) {
					stars = vgm.FindCurrencyByName("stars");
				}
				
				if ( null != stars )
                {
					return stars.Amount;
				}
			}
			
			return 0;
		}
		set
        {
			VirtualGoodsManager vgm = VirtualGoodsManager.instance;
			if ( null != vgm )
            {
				if ( null == stars ) {
					stars = vgm.FindCurrencyByName("stars");
				}
				
				stars.Amount = value;
			}
		}
	}
	
	public int AwardCurrency(int baseAmount, float mood)
	{
		// The mood adds a fractional bonus before truncation: base 10, multiplier 1.0 and mood 0.5
		// give (int)15.0 = 15; a mood of -1 gives 0.
		int awarded = (int)(baseAmount * coinMultiplier * ( 1.0f + mood) );
		Currency += awarded;
		return awarded;
	}
	
	/// <summary>
	/// Zero or negative amounts change nothing; otherwise the balance is clamped at 0. The method
	/// returns the resulting balance, not the amount spent.
	/// </summary>
	public int SpendCurrency(int amount)
    {
		if ( amount > 0 ) {
			Currency = Mathf.Max(0, Currency - amount);
		}
		
		return Currency;
	}

	private void HandleVirtualGoodOnFreeVirtualGoodGiven(VirtualGoodsFramework.VirtualGood virtualGood)
    {
		string goodId = virtualGood.id;
		// Only ids of the form title_..._auto set the doctor title automatically.
		if ( goodId.StartsWith("title_") && goodId.EndsWith("_auto") )
        {
			ChangeDoctorTitle(goodId);
		}
	}
	
	private void HandleVirtualGoodOnVirtualGoodBought(VirtualGoodsFramework.VirtualGood virtualGood)
	{
		HandleVirtualGoodOnFreeVirtualGoodGiven(virtualGood);

		// Requiring a quantity of exactly 1 limits these effects to the first unit of a
		// non-consumable product.
		if ( virtualGood.IsANonConsumableProduct && 1 == virtualGood.quantity )
        {
			if ( "levels-150" == virtualGood.id )
            {
				maxLevel += 50;
				if ( null != HospitalManager.instance )
				{
					HospitalManager.instance.xpFloatiesEnabled = true;
				}
			}
			else if ( "skillpoints-100" == virtualGood.id )
            {
				// The bonus flag stores 100, and the same 100 is added to the spendable skill
				// points.
				SkillManager.Save("skill-points-bonus", 100);
	            int skillPointsSinceLastLevel = SkillManager.Recall("skill-points-remain");
	            skillPointsSinceLastLevel += 100;
	            SkillManager.Save("skill-points-remain", skillPointsSinceLastLevel);
			}
			else if ( "xp-25" == virtualGood.id )
            {
				augmentXpMultiplier = 1.25f;
			}
		}
	}
	
	/// <summary>
	/// With a Music object the music and UI fade over one second and the reload is delayed by the
	/// same second; otherwise it reloads at once. Nothing happens when no LoadLevelChainer exists.
	/// </summary>
	public void ReloadCurrentScene()
	{
        // back to the ward
        ClearSelectedScenario();

        // prefab from resources
		fadeCoverPrefab = PrefabManager.instance.Find("fadecover");

        LoadLevelChainer loadingChainer = LoadLevelChainer.instance;
        if (null != loadingChainer)
        {
            GameObject musicObj = GameObject.FindGameObjectWithTag("Music");
            if (musicObj)
            {
                Music music = musicObj.GetComponent<Music>();
                music.FadeAway(1.0f);
                DissolveUI(1.0f);

                // Invoke finds the method by its name, so renaming LoadCurrentSceneIn would break
                // this call without a compile error.
                Invoke("LoadCurrentSceneIn", 1.0f);
            }
            else
            {
                LoadCurrentSceneIn();
            }
        }
	}
	
	public void LoadWorld()
    {
        // back to the ward
        ClearSelectedScenario();

        // prefab from resources
		fadeCoverPrefab = PrefabManager.instance.Find("fadecover");

        LoadLevelChainer loadingChainer = LoadLevelChainer.instance;
        if (null != loadingChainer)
        {
            GameObject musicObj = GameObject.FindGameObjectWithTag("Music");
            if (musicObj)
            {
                Music music = musicObj.GetComponent<Music>();
                music.FadeAway(1.0f);
                DissolveUI(1.0f);

                // The string must match the private LoadWorldIn method, which sets "world" as the
                // chainer's next level.
                Invoke("LoadWorldIn", 1.0f);
            }
            else
            {
                LoadWorldIn();
            }
        }
	}
	
    public void LoadSpecificScene(string scene)
    {
        // no scenario, go to scene == scene
        ClearSelectedScenario();

        // prefab from resources
        fadeCoverPrefab = PrefabManager.instance.Find("fadecover");

        LoadLevelChainer loadingChainer = LoadLevelChainer.instance;
        if (null != loadingChainer)
        {
            // NextLevel is set before the fade, so it is already in place when LoadWorldOut loads
            // the intermediate scene one second later or at once.
            loadingChainer.NextLevel = scene;

            GameObject musicObj = GameObject.FindGameObjectWithTag("Music");
            if (musicObj)
            {
                Music music = musicObj.GetComponent<Music>();
                music.FadeAway(1.0f);
                DissolveUI(1.0f);

                Invoke("LoadWorldOut", 1.0f);
            }
            else
            {
                LoadWorldOut();
            }
        }
    }

	/// <summary>
	/// Each static music helper searches the scene for the "Music" tag on every call and does
	/// nothing when no such object exists.
	/// </summary>
	public static void FadeMusicIn()
    {
		GameObject musicObj = GameObject.FindGameObjectWithTag("Music");
		if ( musicObj )
        {
			Music music = musicObj.GetComponent<Music>();
			music.FadeIn(1.0f);
		}
	}

	public static void StopMusic()
    {
		GameObject musicObj = GameObject.FindGameObjectWithTag("Music");
		if ( musicObj )
        {
			Music music = musicObj.GetComponent<Music>();
			music.Stop();
		}
	}

	public static Music Music
	{
		get
		{
			GameObject musicObj = GameObject.FindGameObjectWithTag("Music");
			return musicObj ? musicObj.GetComponent<Music>() : null;
		}
	}

	public static void FadeMusicOut()
	{
		GameObject musicObj = GameObject.FindGameObjectWithTag("Music");
		if ( musicObj )
        {
			Music music = musicObj.GetComponent<Music>();
			music.FadeAway(1.0f);
		}
	}
	
    public static bool IsMusicPlaying
	{
		get 
		{
			GameObject musicObj = GameObject.FindGameObjectWithTag("Music");
			return null != musicObj ? musicObj.GetComponent<Music>().IsPlaying : false;
		}
	}
	
    /// <summary>
    /// Expects an object tagged "UI" to exist. It masks input on every UI camera so the fading UI
    /// can't be clicked. It fades all sprites and texts under it to transparent over the given
    /// seconds, while a fade cover prefab instance fades in to opaque.
    /// </summary>
    public static void DissolveUI(float seconds)
    {
		GameObject uiObjs = GameObject.FindGameObjectWithTag("UI");
		
		UIManager[] uiManagers = uiObjs.GetComponentsInChildren<UIManager>();
		foreach ( UIManager uiManager in uiManagers ) {
			foreach ( EZCameraSettings cameraSettings in uiManager.uiCameras ) {
				cameraSettings.maskInput = true;
			}
		}
		SpriteRoot[] spriteRoots = uiObjs.GetComponentsInChildren<SpriteRoot>();
        foreach (SpriteRoot spriteRoot in spriteRoots)
        {
            FadeSprite.Do(spriteRoot, EZAnimation.ANIM_MODE.To, new Color(1.0f, 1.0f, 1.0f, 0.0f), EZAnimation.linear, seconds, 0.0f, null, null);
        }

        SpriteText[] spriteTexts = uiObjs.GetComponentsInChildren<SpriteText>();
        foreach (SpriteText spriteText in spriteTexts)
        {
            FadeText.Do(spriteText, EZAnimation.ANIM_MODE.To, new Color(1.0f, 1.0f, 1.0f, 0.0f), EZAnimation.linear, seconds, 0.0f, null, null);
        }

		fadeCoverPrefab = PrefabManager.instance.Find("fadecover");
		if ( fadeCoverPrefab )
        {
			GameObject fadeCoverObj = (GameObject)Object.Instantiate(fadeCoverPrefab);
			FadeSprite.Do(fadeCoverObj.GetComponent<PackedSprite>(), EZAnimation.ANIM_MODE.To, new Color(1.0f, 1.0f, 1.0f, 1.0f), EZAnimation.linear, seconds, 0.0f, null, null);
		}
	}
	
	private void LoadWorldIn()
    {
		PrefabManager pm = PrefabManager.instance;
		if ( null != pm ) {
			// The prefab cache is cleared before the scene change.
			pm.Clear();
		}
		
		LoadLevelChainer.instance.NextLevel = "world";
		UnityEngine.Application.LoadLevel("loading-world-in");
	}

    private void LoadCurrentSceneIn()
    {
		PrefabManager pm = PrefabManager.instance;
		if ( null != pm ) {
			pm.Clear();
		}
		
        // Reloads the hospital level currently shown, read from HospitalManager, through the same
        // loading scene used for the world.
        LoadLevelChainer.instance.NextLevel = HospitalManager.instance.levelName;
        UnityEngine.Application.LoadLevel("loading-world-in");
    }
	
	private void LoadWorldOut()
	{                
		UnityEngine.Application.LoadLevel("loading-world-out");		
	}
}
