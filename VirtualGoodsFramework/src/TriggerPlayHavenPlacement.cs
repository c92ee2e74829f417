using UnityEngine;

/// <summary>
/// class that describes different triggers for play haven messages based on the state
/// the player is in currently, these can also affect some gameplay like increasing coins
/// or muffins
/// </summary>
[RequireComponent ( typeof ( PlayHavenContentRequester ) )]
public class TriggerPlayHavenPlacement : MonoBehaviour
{
    /// <summary>
    /// type of placement trigger it is
    /// </summary>
    public Type type;

    /// <summary>
    /// content requester that will be used to send messages
    /// </summary>
    private PlayHavenContentRequester requester;

    /// <summary>
    /// chance that the message will be sent, implemented to decrease spamming users
    /// </summary>
    public float chance = 1f;

    /// <summary>
    /// type of placement triggers
    /// </summary>
    public enum Type
    {
        /// <summary>
        /// Each value maps to one event in both Awake and OnDestroy. A new value needs a case in
        /// both switches, or the component listens to nothing.
        /// </summary>
        CatalogOpen,
        PurchaseMuffins,
        LeveledUp,
        PauseMenu,
        HospitalLoadedCareer,
        HospitalLoadedScenario,
        ScenarioWon,
        ScenarioLost,
        BeatHighScore,
        CareerDayEnd,
        CareerDayStarted,
        HasChallenged,
        GraveyardLoaded,
        GraveDug,
        TutorialsCompleted,
        Achievement,
        AssignmentCompleted,
        BronzeStarAwarded,
        SilverStarAwarded,
        GoldStarAwarded,
        RainbowStarAwarded,
        PatientCured,
        PatientDied
    }

    /// <summary>
    /// Find the content requester and listen to all possible wakeup calls so that the trigger
    /// requester can be used with the odds to see if it sends anything to play haven
    /// </summary>
    void Awake ()
    {
        // the content requester sends the actual message
        requester = GetComponent<PlayHavenContentRequester>();

        // setup the responses to all triggers
        switch (type)
        {
            // Only the event for the current type is subscribed. Each component therefore reacts
            // to exactly one trigger, and several triggers need several components.
            case Type.CatalogOpen:
                CatologueUIController.OnCatalogOpened += HandleOnCatalogOpened;
                break;
            case Type.PurchaseMuffins:
                VirtualGoodsManager.OnCurrencyPurchased += HandleVirtualGoodsManagerOnCurrencyPurchased;
                break;
            case Type.LeveledUp:
                GameManager.OnLeveledUp += HandleGameManagerOnLeveledUp;
		        break;
            case Type.PauseMenu:
                PauseManager.OnPaused += HandlePauseManagerOnPaused;
                break;
            case Type.HospitalLoadedCareer:
                HospitalManager.OnHospitalLoadedCareer += HandleHospitalManagerOnHospitalLoadedCareer;
                break;
            case Type.HospitalLoadedScenario:
                HospitalManager.OnHospitalLoadedScenario += HandleHospitalManagerOnHospitalLoadedScenario;
                break;
            case Type.ScenarioWon:
                ScenarioDriver.OnScenarioWon += HandleScenarioDriverOnScenarioWon;
                break;
            case Type.ScenarioLost:
                ScenarioDriver.OnScenarioLost += HandleScenarioDriverOnScenarioLost;
                break;
            case Type.BeatHighScore:
                EndOfDayUI.OnBeatHighScore += HandleOnBeatHighScore;
                break;
            case Type.CareerDayEnd:
                DayManager.OnDayEnded += HandleDayManagerOnDayEnded;
                break;
            case Type.CareerDayStarted:
                DayManager.OnDayClockBegan += HandleDayManagerOnDayClockBegan;
                break;
            case Type.HasChallenged:
                ChallengeManager.OnChallenged += HandleChallengeManagerOnChallenged;
                break;
            case Type.GraveyardLoaded:
                HospitalManager.OnGraveyardLoaded += HandleOnGraveyardLoaded;
                break;
            case Type.GraveDug:
                Grave.OnDug += HandleGraveOnDug;
                break;
            case Type.TutorialsCompleted:
                TriggerTutorialProgress.OnTutorialsCompleted += HandleOnTutorialsCompleted;
                break;
            case Type.Achievement:
                GloryManager.OnAchievementAwarded += HandleGloryManagerOnAchievementAwarded;
                break;
            case Type.AssignmentCompleted:
                AssignmentManager.OnAssignmentCompleted += HandleAssignmentManagerOnAssignmentCompleted;
                break;
            case Type.BronzeStarAwarded:
                EndOfDayUI.OnBronzeStarAwarded += HandleOnBronzeStarAwarded;
                break;
            case Type.SilverStarAwarded:
                EndOfDayUI.OnSilverStarAwarded += HandleOnSilverStarAwarded;
                break;
            case Type.GoldStarAwarded:
                EndOfDayUI.OnGoldStarAwarded += HandleOnGoldStarAwarded;
                break;
            case Type.RainbowStarAwarded:
                EndOfDayUI.OnRainbowStarAwarded += HandleOnRainbowStarAwarded;
                break;
            case Type.PatientCured:
                Patient.OnPatientDischarged += HandlePatientOnPatientDischarged;
                break;
            case Type.PatientDied:
                Patient.OnPatientDied += HandlePatientOnPatientDied;
                break;
        }
    }

    /// <summary>
    /// Stop listening to all triggers when destroyed...
    /// </summary>
    void OnDestroy()
    {
        // This must mirror the Awake switch case for case. The type is read again here, so
        // changing it after Awake leaves the original handler on its static event. That event
        // would keep calling this destroyed component.
        switch (type)
        {
            case Type.CatalogOpen:
                CatologueUIController.OnCatalogOpened -= HandleOnCatalogOpened;
                break;
            case Type.PurchaseMuffins:
                VirtualGoodsManager.OnCurrencyPurchased -= HandleVirtualGoodsManagerOnCurrencyPurchased;
                break;
            case Type.LeveledUp:
                GameManager.OnLeveledUp -= HandleGameManagerOnLeveledUp;
                break;
            case Type.PauseMenu:
                PauseManager.OnPaused -= HandlePauseManagerOnPaused;
                break;
            case Type.HospitalLoadedCareer:
                HospitalManager.OnHospitalLoadedCareer -= HandleHospitalManagerOnHospitalLoadedCareer;
                break;
            case Type.HospitalLoadedScenario:
                HospitalManager.OnHospitalLoadedScenario -= HandleHospitalManagerOnHospitalLoadedScenario;
                break;
            case Type.ScenarioWon:
                ScenarioDriver.OnScenarioWon -= HandleScenarioDriverOnScenarioWon;
                break;
            case Type.ScenarioLost:
                ScenarioDriver.OnScenarioLost -= HandleScenarioDriverOnScenarioLost;
                break;
            case Type.BeatHighScore:
                EndOfDayUI.OnBeatHighScore -= HandleOnBeatHighScore;
                break;
            case Type.CareerDayEnd:
                DayManager.OnDayEnded -= HandleDayManagerOnDayEnded;
                break;
            case Type.CareerDayStarted:
                DayManager.OnDayClockBegan -= HandleDayManagerOnDayClockBegan;
                break;
            case Type.HasChallenged:
                ChallengeManager.OnChallenged -= HandleChallengeManagerOnChallenged;
                break;
            case Type.GraveyardLoaded:
                HospitalManager.OnGraveyardLoaded -= HandleOnGraveyardLoaded;
                break;
            case Type.GraveDug:
                Grave.OnDug -= HandleGraveOnDug;
                break;
            case Type.TutorialsCompleted:
                TriggerTutorialProgress.OnTutorialsCompleted -= HandleOnTutorialsCompleted;
                break;
            case Type.Achievement:
                GloryManager.OnAchievementAwarded -= HandleGloryManagerOnAchievementAwarded;
                break;
            case Type.AssignmentCompleted:
                AssignmentManager.OnAssignmentCompleted -= HandleAssignmentManagerOnAssignmentCompleted;
                break;
            case Type.BronzeStarAwarded:
                EndOfDayUI.OnBronzeStarAwarded -= HandleOnBronzeStarAwarded;
                break;
            case Type.SilverStarAwarded:
                EndOfDayUI.OnSilverStarAwarded -= HandleOnSilverStarAwarded;
                break;
            case Type.GoldStarAwarded:
                EndOfDayUI.OnGoldStarAwarded -= HandleOnGoldStarAwarded;
                break;
            case Type.RainbowStarAwarded:
                EndOfDayUI.OnRainbowStarAwarded -= HandleOnRainbowStarAwarded;
                break;
            case Type.PatientCured:
                Patient.OnPatientDischarged -= HandlePatientOnPatientDischarged;
                break;
            case Type.PatientDied:
                Patient.OnPatientDied -= HandlePatientOnPatientDied;
                break;
        }
    }

    /// <summary>
    /// Called to request a play haven message for a specific placement when the odds are met
    /// </summary>
    private void Request()
    {
        // Random.value lies between 0 and 1 inclusive. A chance of 1 always passes, a chance of 0
        // almost never, and values above 1 behave like 1.
        if (requester != null && Random.value <= chance)
        {
            requester.Request();
        }
    }
    
    // hook some functions that determine whether a play haven request will be created

    /// <summary>
    /// the catalog was opened... gotta buy that stuff!
    /// </summary>
    private void HandleOnCatalogOpened()
    {
        Request();
    }
    
    /// <summary>
    /// virtual money was purchased, highly unlikely to see this now that catalog opening forces the message to be sent...
    /// </summary>
    private void HandleVirtualGoodsManagerOnCurrencyPurchased(VirtualGoodsFramework.VirtualCurrency currency, int amount)
    {
        // The match is case-insensitive on "muffin", so a name like "Muffins" counts. Zero or
        // negative amounts never trigger a request.
        if (currency.name.ToLower().Contains("muffin") && amount > 0)
        {
            Request();
        }   
    }

    /// <summary>
    /// the player leveled up so tell them how awesome they are or how they suck
    /// </summary>
    private void HandleGameManagerOnLeveledUp(int value)
    {
        // Zero or negative values never trigger a request.
        if (value > 0) // only catch up levels...
        {
            Request();  
        }
    }
    
    /// <summary>
    /// Paused the game so go ahead and sell another piece of stuff afterwards, pausing could be opening the native webview so be sure they didn't see it
    /// and they're really done
    /// </summary>
    private void HandlePauseManagerOnPaused(PauseManager manager)
    {
        // PauseManager ignores repeated pause calls, so this runs once for each change into the
        // paused state.
        Request();
    }
    
    /// <summary>
    /// the player loaded the career ln the hospital, so they probably aren't busy... sell away!
    /// </summary>
    private void HandleHospitalManagerOnHospitalLoadedCareer(HospitalManager hospitalManager)
    {
        Request();
    }

    /// <summary>
    /// a new scenario was loaded, so they probably aren't busy... sell away!
    /// </summary>
    private void HandleHospitalManagerOnHospitalLoadedScenario(HospitalManager hospitalManager)
    {
        Request();
    }
    
    /// <summary>
    /// the player won, so they're probably happy or in the mood to buy something... sell away!
    /// </summary>
    private void HandleScenarioDriverOnScenarioWon(ScenarioDef scenario, string reason)
    {
        Request();
    }

    /// <summary>
    /// the player lost, so they're probably sad or in the mood to buy something... sell away!
    /// </summary>
    private void HandleScenarioDriverOnScenarioLost(ScenarioDef scenario, string reason)
    {
        Request();  
    }

    /// <summary>
    /// the players beat a high score so sell them some stuff!
    /// </summary>
    private void HandleOnBeatHighScore()
    {
        Request();
    }

    /// <summary>
    /// the day ended so you might want to sell them some stuff since they are sitting there looking at stats.
    /// </summary>
    private void HandleDayManagerOnDayEnded(DayManager dayManager)
    {
        Request();
    }

    /// <summary>
    /// career day starting so sell another muffin while the player isn't busy.
    /// </summary>
    private void HandleDayManagerOnDayClockBegan(DayManager dayManager)
    {
        Request();
    }

    /// <summary>
    /// a challenge has been declared with a friend, so sell them stuff
    /// </summary>
    private void HandleChallengeManagerOnChallenged(ChallengeManager challengeManager)
    {
        Request();
    }
    
    /// <summary>
    /// player is at the graveyard and might want to see a lot of dead bodies
    /// </summary>
    private void HandleOnGraveyardLoaded(HospitalManager hm)
    {
        Request();
    }

    /// <summary>
    /// player just dug a dead body up and might want to see others that he dug
    /// </summary>
    private void HandleGraveOnDug(Grave grave)
    {
        Request();
    }

    /// <summary>
    /// player completed tutorials which means they own the game so might buy something
    /// </summary>
    private void HandleOnTutorialsCompleted()
    {
        Request();
    }

    /// <summary>
    /// player was just awarded an achievement and is probably feeling good and will buy something
    /// </summary>
    private void HandleGloryManagerOnAchievementAwarded(string achievementId)
    {
        Request();
    }

    /// <summary>
    /// player just completed an assignment on a career day and might be in a good mood to buy something...
    /// </summary>
    private void HandleAssignmentManagerOnAssignmentCompleted(AssignmentManager manager, AssignmentDef def)
    {
        Request();
    }

    /// <summary>
    /// player was just awarded a star for career and may feel good about advancing skills to buy something!
    /// </summary>
    private void HandleOnBronzeStarAwarded()
    {
        Request();
    }

    /// <summary>
    /// player was just awarded a star for career and may feel good about advancing skills to buy something!
    /// </summary>
    private void HandleOnSilverStarAwarded()
    {
        Request();
    }
    
    /// <summary>
    /// player was just awarded a star for career and may feel good about advancing skills to buy something!
    /// </summary>
    private void HandleOnGoldStarAwarded()
    {
        Request();
    }

    /// <summary>
    /// player was just awarded a star for career and may feel good about advancing skills to buy something!
    /// </summary>
    private void HandleOnRainbowStarAwarded()
    {
        Request();
    }

    /// <summary>
    /// player cured a patient so they might buy something to pat themselves on the back
    /// </summary>
    private void HandlePatientOnPatientDischarged(Patient patient)
    {
        // Example: id "old-man" gives placement "patient_cured_old_man".
        string replaceValue = patient.id;
        replaceValue = replaceValue.Replace( "-", "_" );
        // The placement is overwritten on every discharge, even when the chance roll then fails.
        // The requester keeps the last patient's placement for any later request.
        requester.placement = "patient_cured_" + replaceValue;
        
        Request();
    }

    /// <summary>
    /// a patient died so the player might be disturbed that they killed another patient and buy something...
    /// </summary>
    private void HandlePatientOnPatientDied(Patient patient)
    {
        string replaceValue = patient.id;
        replaceValue = replaceValue.Replace( "-", "_" );
        // Example: id "old-man" gives placement "patient_died_old_man". As with cures, this
        // placement stays set even when no request is sent.
        requester.placement = "patient_died_" + replaceValue;
        
        Request();
    }
}
