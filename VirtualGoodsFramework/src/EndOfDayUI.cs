/*
 * Shows the end-of-day results panel, either after a regular day or when a scenario is won or
 * lost, and fills in the title, points, best points, coin and XP rewards and a result line.
 * Regular days arrive through DayManager.OnDayEnded and scenario days through ScenarioDriver's won
 * and lost events, which are subscribed only while this object is enabled. Show blocks world input
 * and starts the AnimateObjects coroutine, which pops the panel pieces in one at a time, sets the
 * star frame and later raises the matching star event. Hide re-enables input. The buttons then
 * start a new day, load the world, or fade out and load the next numbered tutorial scenario.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EndOfDayUI : UIBaseWithPanel
{
    // child object references
    public PackedSprite difficultyImage;
    public PackedSprite starImage;
    public SpriteText titleText;
    public SpriteText coinRewardText;
    public SpriteText xpRewardText;
    public SpriteText resultText;
    public UIButton nextDayButton;
    public UIButton challengeButton;
    public UIButton nextTutorialButton;
    public GameObject[] animatedObjects;
	public AudioSource[] audioForAnimatedObjects;
    public ParticleEmitter fireworks;
	public SpriteText pointsText;
	public SpriteText bestPointsText;
	
    // events
    public delegate void EndOfDayUIHandler();
    /// <summary>
    /// The events are static, so listeners can subscribe without a reference to the panel; each one
    /// is raised only when it has subscribers.
    /// </summary>
    public static event EndOfDayUIHandler OnEndOfDayUIShown;
    public static event EndOfDayUIHandler OnEndOfDayUIHidden;
    /// <summary>
    /// Raised only from the regular-day path, when the day's points are strictly greater than the
    /// stored best for the current healing center type.
    /// </summary>
    public static event EndOfDayUIHandler OnBeatHighScore;
    /// <summary>
    /// The four star events are raised by NotifyWhatStarAwarded, 2.5 seconds after the pop-in
    /// animation finishes.
    /// </summary>
    public static event EndOfDayUIHandler OnBronzeStarAwarded;
    public static event EndOfDayUIHandler OnSilverStarAwarded;
    public static event EndOfDayUIHandler OnGoldStarAwarded;
    public static event EndOfDayUIHandler OnRainbowStarAwarded;
	
    // state
    private InteractionInputManager interactionInputManager;
	
	LocalizationManager lm;

    /// <summary>
    /// Caches the input manager and localization singletons that the result handlers below use.
    /// </summary>
    void Awake()
    {
        interactionInputManager = InteractionInputManager.instance;
        lm = LocalizationManager.instance;
    }

    // used to animate fwd, so that hierarchy animations play
    public override void Show()
    {
        base.Show();
        // Input stays off while the panel is visible; Hide and the button handlers turn it back
        // on.
        InteractionInputManager.instance.enabled = false;

        // The animation runs as a coroutine on this object, so Unity stops it if the object is
        // deactivated partway through the sequence.
        StartCoroutine(AnimateObjects());
        if ( OnEndOfDayUIShown != null ) { OnEndOfDayUIShown(); } 
    }

    public override void Hide()
    {
        base.Hide();
        InteractionInputManager.instance.enabled = true;
        // Fireworks are switched off here and switched back on only at the end of AnimateObjects.
        fireworks.enabled = false;

        if ( OnEndOfDayUIHidden != null ) { OnEndOfDayUIHidden(); } 
    }

    void OnEnable()
    {
        // Handlers are added here and removed in OnDisable as a pair, so each enable cycle leaves
        // exactly one subscription on each static event.
        DayManager.OnDayEnded += HandleDayManagerOnDayEnded;
        ScenarioDriver.OnScenarioLost += HandleScenarioOnScenarioLost;
        ScenarioDriver.OnScenarioWon += HandleScenarioOnScenarioWon;

        ShowChallengeButton(false);
    }

    void OnDisable()
    {
        DayManager.OnDayEnded -= HandleDayManagerOnDayEnded;
        ScenarioDriver.OnScenarioLost -= HandleScenarioOnScenarioLost;
        ScenarioDriver.OnScenarioWon -= HandleScenarioOnScenarioWon;
    }

    void HandleDayManagerOnDayEnded(DayManager dayManager) // regular day
    {
        // ignore if it's a scenario day
        if ( GameManager.instance.SelectedScenario != null ) { return; }

        // For a regular day, every shown value comes from the hospital manager, the statistics and
        // the day performance tracker.
        HospitalManager hm = HospitalManager.instance;

        interactionInputManager.enabled = false;
        Show();

        ScenarioDef scenario = GameManager.instance.SelectedScenario;
        
        // buttons
        if ( scenario == null ) // not a scenario
        {
            ShowChallengeButton(false);
            ShowNextTutorialButton(false);
            // Resets Next Day to the normal state, because SetUpBaseScenarioData leaves it
            // disabled.
            nextDayButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
            ShowNextDayButton(true);
        }
        else // scenario
        {
            ShowChallengeButton(false);
            ShowNextDayButton(false);

            string id = scenario.id.ToLower();
            ShowNextTutorialButton(id.Contains("tutorial") && id.EndsWith("9") == false);
        }
        
        // text    
        titleText.Text = lm.Get("ui.EndOfDay.title");
        // A regular day shows no difficulty badge; the scenario path turns the badge back on.
        difficultyImage.renderer.enabled = false;
		
    	int pointsEarned = hm.Points;
    	pointsText.Text = pointsEarned.ToString();
        int bestPoints = 0;	// define before switch
    	// Reads the best day score for the current center type. Any other type leaves bestPoints
    	// at 0, so any positive score counts as beating it.
    	switch(hm.type) {
			case Def.HealingCenterType.DoctorsOffice:
				bestPoints = StatisticsManager.instance.statistics[StatisticsManager.highestDocOfficeDayScore];
				break;
			case Def.HealingCenterType.LocalClinic:
				bestPoints = StatisticsManager.instance.statistics[StatisticsManager.highestLocalClinicDayScore];
				break;
			case Def.HealingCenterType.MedicalSchool:
				bestPoints = StatisticsManager.instance.statistics[StatisticsManager.highestMedSchoolDayScore];
				break;
			case Def.HealingCenterType.MetroHospital:
				bestPoints = StatisticsManager.instance.statistics[StatisticsManager.highestMetroDayScore];
				break;
			case Def.HealingCenterType.ResearchCenter:
				bestPoints = StatisticsManager.instance.statistics[StatisticsManager.highestResearchDayScore];
				break;
			default:
				break;
    	}
    	bestPointsText.Text = bestPoints.ToString();
		
    	// The comparison is strict: a score of 500 against a best of 500 raises nothing.
    	if(OnBeatHighScore != null && pointsEarned > bestPoints) {
        	OnBeatHighScore();
    	}

        // rewards
        int coinReward = 0;
        // Bonus coins are the points divided by the divisor, truncated; for example, 250 points
        // with a divisor of 100 gives 2 coins. With the flag off, the reward stays 0.
        if ( hm.awardGoldBonusEndOfDay )
        {
            coinReward += (int)(pointsEarned / hm.goldBonusDivisor);
        }
        coinRewardText.Text = coinReward.ToString();
        xpRewardText.Text = hm.AssignmentXPEarned.ToString();

        // day performance
        int dischargeCount = DayPerformanceTracker.instance.DischargeCount;
        // No discharges selects the coffin text and any discharge selects the all-patients text;
        // both replace ${count} with the discharge count.
        if ( dischargeCount == 0 )
        {
            string reason = lm.Get("ui.EndOfDay.dayCompletedCoffin");
            reason = reason.Replace("${count}", dischargeCount.ToString());
            resultText.Text = reason;
        }
        else
        {
            string reason = lm.Get("ui.EndOfDay.dayCompletedAllPatients");
            reason = reason.Replace("${count}", dischargeCount.ToString());
            resultText.Text = reason;
        }

        // jingle
        PrefabManager.instance.Spawn("jingle-win", Vector3.zero);
    }

    /// <summary>
    /// Fills the panel for a scenario result and shows the reason from ScenarioDriver unchanged as
    /// the result line. Both scenario handlers call it right after Show.
    /// </summary>
    void SetUpBaseScenarioData( bool won, string reason )
    {
        // Next Day is disabled and hidden for scenarios; the regular-day path restores it.
        nextDayButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
        ShowNextDayButton(false);
        
        ScenarioDef scenario = GameManager.instance.SelectedScenario;

        // text
        if ( won ) { titleText.Text = lm.Get("ui.EndOfDay.scenarioWon"); PrefabManager.instance.Spawn("jingle-win", Vector3.zero); }
        else { titleText.Text = lm.Get("ui.EndOfDay.scenarioLost"); PrefabManager.instance.Spawn("jingle-lose", Vector3.zero); }

        // Both branches hide the challenge button. Only the second branch can show the next
        // tutorial button, so a won scenario with challenge enabled offers neither.
        if ( won && scenario.enableChallenge )
        {
            ShowChallengeButton(false);
            ShowNextTutorialButton(false);
        }
        else // scenario
        {
            ShowChallengeButton(false);

            string id = scenario.id.ToLower();
            // The next tutorial button appears only for ids that contain "tutorial" and do not end
            // in 9: "tutorial3" shows it and "tutorial9" hides it, matching the single-digit
            // increment in _LoadNextTutorial.
            ShowNextTutorialButton(id.Contains("tutorial") && id.EndsWith("9") == false);
        }
        
        // text    
        difficultyImage.renderer.enabled = true;
        // The difficulty enum value is used as the animation index on the badge sprite.
        difficultyImage.PlayAnim((int)scenario.difficulty);
		
    	int pointsEarned = HospitalManager.instance.Points;
    	pointsText.Text = pointsEarned.ToString();
		// Stays at 0 when GloryManager has no data for this scene.
		bestPointsText.Text = "0";
		
		object data = GloryManager.instance.GetGloryData(scenario.scene);
		if(data != null) {
    		// The value is unboxed as long, so it must be stored as a boxed long; any other boxed
    		// type throws InvalidCastException.
    		bestPointsText.Text = ((long)data).ToString();
		}
		
        // rewards
        int coinReward = 0;
        // A win pays the scenario coins plus the optional points bonus, for example 100 + 250/100
        // = 102; a loss pays only the bonus.
        if ( won ) { coinReward += scenario.coinReward; }
        if ( HospitalManager.instance.awardGoldBonusEndOfDay ) { coinReward += (int)(pointsEarned / HospitalManager.instance.goldBonusDivisor); }
		
        coinRewardText.Text = coinReward.ToString();
        // XP is paid only on a win; the regular-day path shows the hospital's assignment XP
        // instead.
        if ( won ) { xpRewardText.Text = scenario.xpReward.ToString(); }
        else { xpRewardText.Text = "0"; }

        // day performance
        resultText.Text = reason;
    }
    
    void HandleScenarioOnScenarioLost(ScenarioDef scenario, string reason) // scenario day
    {
        // Input is disabled here and again inside Show. SetUpBaseScenarioData reads the scenario
        // from GameManager.SelectedScenario, not from this argument.
        interactionInputManager.enabled = false;
        Show();
        
        SetUpBaseScenarioData(false, reason);
    }

    void HandleScenarioOnScenarioWon(ScenarioDef scenario, string reason) // scenario day
    {
        interactionInputManager.enabled = false;
        Show();

        SetUpBaseScenarioData(true, reason);
    }

    /// <summary>
    /// Starts the next day and reopens the waiting room before hiding the panel; Hide also
    /// re-enables input.
    /// </summary>
    void OnNextDayButton() // middle button
    {
        interactionInputManager.enabled = true;
        
		DayManager.instance.StartNewDay();
        WaitingRoom.instance.Enable(true);

        Hide();
    }

    /// <summary>
    /// Leaves the panel showing and hands control to GameManager.LoadWorld.
    /// </summary>
    void OnWorldButton()
    {
        interactionInputManager.enabled = true;
        GameManager.instance.LoadWorld();
    }

    void OnNextTutorialButton()
    {
        interactionInputManager.enabled = true;
        LoadNextTutorial();
    }

    /// <summary>
    /// Maps Bronze, Silver, Gold and Rainbow to star sprite frames 0 to 3. Any other level keeps
    /// the current frame, and a missing tracker does nothing.
    /// </summary>
    void SetStarLevel()
    {
        if ( DayPerformanceTracker.instance != null )
        {
            DayPerformanceTracker.StarLevelEnum starLevel = DayPerformanceTracker.instance.StarLevel;
            
            switch(starLevel)
            {
            case DayPerformanceTracker.StarLevelEnum.Bronze: starImage.PlayAnim(0); break;
            case DayPerformanceTracker.StarLevelEnum.Silver: starImage.PlayAnim(1); break;
            case DayPerformanceTracker.StarLevelEnum.Gold: starImage.PlayAnim(2); break;
            case DayPerformanceTracker.StarLevelEnum.Rainbow: starImage.PlayAnim(3); break;
            }
            
            if ( Application.isEditor ) { Debug.Log("star level earned: " + starLevel); }
        }
    }

    // used elsewhere
    public void ShowNextDayButton(bool show)
    {
        // SetActiveRecursively switches the button and all of its children together.
        nextDayButton.gameObject.SetActiveRecursively(show);
    }
    
    public void ShowNextTutorialButton(bool show)
    {
        nextTutorialButton.gameObject.SetActiveRecursively(show);
    }

    public void ShowChallengeButton(bool show)
    {
        challengeButton.gameObject.SetActiveRecursively(show);
    }

    // used internally
    IEnumerator AnimateObjects()
    {
        // preset visible props so we can animate
        foreach ( GameObject obj in animatedObjects )
        {
            // Each piece starts at zero scale so the bounce-in grows it from nothing.
            obj.transform.localScale = Vector3.zero;
            fireworks.enabled = false;
        }
        
        // initial delay
        yield return new WaitForSeconds(0.75f);

        // The star frame is set after the initial delay, while the pieces are still at zero scale.
        SetStarLevel();
        
        // animate, leaving delay between each
        int idx = 0;
        foreach ( GameObject obj in animatedObjects )
        {
            // Tweens each piece to unit scale over 0.5 s with a bounce-out easing and no extra
            // delay.
            AnimateScale.Do(obj, EZAnimation.ANIM_MODE.To, Vector3.one, new EZAnimation.Interpolator(EZAnimation.bounceOut), 0.5f, 0f, null, null);
            
            // Audio is matched by index and is optional: a shorter array or a null entry just
            // skips that sound.
            if ( idx < audioForAnimatedObjects.Length && audioForAnimatedObjects[idx] != null )
            {
                audioForAnimatedObjects[idx].Play();
            }
            
            // Pieces start 0.3 s apart. With four pieces, the fireworks start at 0.75 + 4 × 0.3 =
            // 1.95 s after Show, and the star event follows 2.5 s later at 4.45 s.
            yield return new WaitForSeconds(0.3f);
            ++idx;
        }
        fireworks.enabled = true;

        // notify which star awarded, if any
        Invoke("NotifyWhatStarAwarded", 2.5f);
    }

    void LoadNextTutorial()
    {
        // If a Music-tagged object exists, the music and UI fade over 1 s and the load happens 1 s
        // later through Invoke; otherwise the load happens at once. The tagged object needs a
        // Music component.
        GameObject music = GameObject.FindGameObjectWithTag("Music");
        if ( music )
        {        
            music.GetComponent<Music>().FadeAway(1.0f);
            GameManager.DissolveUI(1.0f);
            Invoke("_LoadNextTutorial", 1.0f);
        }
        else
        {
            _LoadNextTutorial();
        }
    }

    void _LoadNextTutorial()
    {
        GameManager gm = GameManager.instance;
        
        ScenarioDef selected = gm.SelectedScenario;
        // Only the last character of the id is used: "tutorial3" gives 3 and then "tutorial4". A
        // non-digit last character makes Convert.ToInt32 throw FormatException.
        string lastDigit = selected.id.Substring(selected.id.Length - 1, 1);
        int curNum = System.Convert.ToInt32(lastDigit);
        ++curNum;

        string nextTutorialID = "tutorial" + curNum;
        if ( Application.isEditor ) { Debug.Log("next tutorial: " + nextTutorialID); }

        ScenarioCorpus corpus = gm.ScenarioCorpus;
        // Searches only the MedicalSchool scenario list; if no id matches, scenario stays null.
        List<ScenarioDef> defs = corpus.scenarios[Def.HealingCenterType.MedicalSchool];
        ScenarioDef scenario = null;
        foreach ( ScenarioDef def in defs )
        {
            if ( def.id == nextTutorialID ) { scenario = def; break; }
        }
        
        PrefabManager pm = PrefabManager.instance;
        // Clears the prefab manager, when one exists, before the scene change.
        if ( pm != null ) { pm.Clear(); }

        gm.SelectScenario(scenario);
        
        // The chainer carries the target scene through the intermediate loading-world-out level.
        LoadLevelChainer.instance.NextLevel = scenario.scene;
        Application.LoadLevel("loading-world-out");
    }

    void NotifyWhatStarAwarded()
    {
        if ( DayPerformanceTracker.instance != null )
        {
            DayPerformanceTracker.StarLevelEnum starLevel = DayPerformanceTracker.instance.StarLevel;
            
            switch(starLevel)
            {
            // Uses the same mapping as SetStarLevel and raises only the event for the current star
            // level, if it has listeners.
            case DayPerformanceTracker.StarLevelEnum.Bronze: if ( OnBronzeStarAwarded != null ) { OnBronzeStarAwarded(); } break;
            case DayPerformanceTracker.StarLevelEnum.Silver: if ( OnSilverStarAwarded != null ) { OnSilverStarAwarded(); } break;
            case DayPerformanceTracker.StarLevelEnum.Gold: if ( OnGoldStarAwarded != null ) { OnGoldStarAwarded(); } break;
            case DayPerformanceTracker.StarLevelEnum.Rainbow: if ( OnRainbowStarAwarded != null ) { OnRainbowStarAwarded(); } break;
            }
        }
    }
}
