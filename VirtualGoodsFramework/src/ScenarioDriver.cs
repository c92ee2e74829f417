using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base for timed mini-levels. Subclasses supply Drive, OnStep and Cleanup; this class owns the
/// start, stop, pause, reward and win/loss event flow.
/// </summary>
public abstract class ScenarioDriver : MonoBehaviour{
    public delegate void ScenarioHandler( ScenarioDef scenario, string reason );
    public static event ScenarioHandler OnScenarioLost;
    public static event ScenarioHandler OnScenarioWon;

    public delegate void ScenarioStatusHandler( ScenarioDef scenario );
    public static event ScenarioStatusHandler OnScenarioLoaded;
    public static event ScenarioStatusHandler OnScenarioUnloaded;
    public static event ScenarioStatusHandler OnScenarioStarted;
    public static event ScenarioStatusHandler OnScenarioStopped;
    
    protected      ScenarioDef          scenario;
    protected      LocalizationManager  localizer;
    private        bool                 running;
    private        bool                 clockRunning;
    protected      Clock                clock;
    protected      DayManager           dayManager;
    private        int                  step;
    private        bool                 isPaused;
    private        bool                 dayEventsHooked;

    /// <summary>
    /// Localization tag id used for the sender line of the intro email; subclasses may override it
    /// before Go runs.
    /// </summary>
    protected      int                  emailFromTagId = 345; // email from a computer with tag value

    public abstract void Cleanup();
    public abstract void Drive();
    protected abstract bool OnStep( int step );
    
    private void OnEnable(){
        PauseManager.OnPaused+= HandlePauseManagerOnPaused;
        PauseManager.OnResumed+= HandlePauseManagerOnResumed;
        if( dayEventsHooked ){ DayManager.OnDayEnded += HandleDayManagerOnDayEnded; DayManager.OnDayClockEnded += HandleDayManagerOnDayClockEnded; }
    }
    
    private void OnDisable(){
        if( Application.isEditor ) Debug.Log("performing cleanup on scenario");
        PauseManager.OnPaused-= HandlePauseManagerOnPaused;
        PauseManager.OnResumed-= HandlePauseManagerOnResumed;
        if( dayEventsHooked ){ DayManager.OnDayEnded -= HandleDayManagerOnDayEnded; DayManager.OnDayClockEnded -= HandleDayManagerOnDayClockEnded; }
        // Unsubscribed here even though Go only subscribes when there is an email body, because
        // removing a handler that was never added is harmless.
        Unicornmailer.OnDismissed-= HandleUnicornmailerOnDismissed;
        // Cleanup runs before OnScenarioUnloaded so listeners see the subclass handlers already
        // detached.
        Cleanup();
        if( OnScenarioUnloaded != null ) OnScenarioUnloaded( scenario );
    }

    protected virtual void HandlePauseManagerOnResumed( PauseManager manager ){
        isPaused = false;
    }

    protected virtual void HandlePauseManagerOnPaused( PauseManager manager ){
        isPaused = true;
    }

    //=================================
    /// Sets the ScenarioDef to use for this driver
    /// 
    /// <param name="scenario">
    /// A <see cref="ScenarioDef"/>
    /// </param>
    //=================================
    public void SetScenario( ScenarioDef scenario ){
        this.scenario = scenario;
        // Listeners are told right away, before Initialize has run, so they must not rely on the
        // clock or localizer being set.
        if( OnScenarioLoaded != null ) OnScenarioLoaded( scenario );
    }
    
    //=================================
    /// Used when the event is set to play, this starts the scenario
    //=================================
    public void Go(){
        // Initialize must run before Begin or the email, since both read localizer, dayManager and
        // clock.
        Initialize();

        // cancel the need to send the email from the Unicornmailer when no email
        if( scenario.emailBody.Length == 0 ){
            Begin();
            if( OnScenarioStarted != null ) OnScenarioStarted( scenario );
        }else{
            // listen for the user dismissing the scenario email
            Unicornmailer.OnDismissed+= HandleUnicornmailerOnDismissed;

            // show the email
            this.Invoke( "DeliverInitialEmail", 2f );
        }
    }

    protected virtual void DeliverInitialEmail(){
        EmailStruct mail = new EmailStruct();
        mail.fromWho = localizer.Get( emailFromTagId );
        mail.subject = scenario.name;
        mail.body    = scenario.emailBody;

        // Every computer gets the same mail, so any one dismissal can start the level.
        foreach( Computer computer in Computer.Computers ){
            computer.DeliverMail( mail );
        }
    }

    //=================================
    /// Delegate method for the Unicornmailer event
    /// 
    /// <param name="mailer">
    /// A <see cref="Unicornmailer"/>
    /// </param>
    //=================================
    protected virtual void HandleUnicornmailerOnDismissed( Unicornmailer mailer ){
        // The guard and the unsubscribe stop a second dismissal, or a dismissal after the level has
        // ended, from calling Begin or raising OnScenarioStarted again.
        if( !running ){
            Unicornmailer.OnDismissed-= HandleUnicornmailerOnDismissed;
            Begin();
            if( OnScenarioStarted != null ) OnScenarioStarted( scenario );
        }
    }
    
    //=================================
    /// Performs the gameplay logic
    //=================================
    private void Update(){
        // Drive is skipped both while paused and before Begin or after Stop.
        if( !isPaused && IsRunning ) Drive();
    }
    
    public bool IsRunning{
        get{ return running; }
    }
    
    //=================================
    /// Checks to determine if the transition to the level should be available
    //=================================
    public virtual bool DoesQualifyToPlay{
        get{
            // A level qualifies only if both the player level and the "muffins" balance meet the
            // minimums. For example, level 4 with 10 muffins qualifies for minimumLevel 4 and
            // costToPlay 10.
            return GameManager.instance.Level >= scenario.minimumLevel && VirtualGoodsManager.instance.FindCurrencyByName( "muffins" ).Amount >= scenario.costToPlay;
        }
    }
    
    //=================================
    /// Called when the scenario is run, this customizes the environment
    /// based on the requirements of the scenario.
    //=================================
    public virtual void Initialize(){
        if( Application.isEditor ) Debug.Log( "initializing scenario..." );
        localizer  = LocalizationManager.instance;
        dayManager = DayManager.instance;

        // clock direction
        dayManager.CountsUp = scenario.clockUp;
        // Both the day manager and the scene clock are set to the same direction so the shown time
        // matches the day timer.
        clock               = FindObjectOfType( typeof( Clock ) ) as Clock;
        clock.CountsUp      = scenario.clockUp;

        // game timer
        if( scenario.clockTime == 0 && !scenario.clockUp ) ShowClock( false );
        else if( dayManager ){
            dayManager.secondsPerDay = scenario.clockTime;
            // These subscriptions are removed in Stop, under the same clock condition, and while the driver is disabled.
            DayManager.OnDayEnded      += HandleDayManagerOnDayEnded;
            DayManager.OnDayClockEnded += HandleDayManagerOnDayClockEnded;
            dayEventsHooked = true;
        }

        // swap out that waiting room!
        if( scenario.waitingRoomDefinition != null && scenario.waitingRoomDefinition.Count > 0 ){
            WaitingRoom wr = WaitingRoom.instance;
            // The override list is converted to an array and replaces the scene's default
            // waiting-room setup.
            if( wr != null ) wr.OverrideWaitingRoom( scenario.waitingRoomDefinition.ToArray() );
            else             Debug.LogError("unable to locate waiting room in the scene");
        }
    }

    protected virtual void HandleDayManagerOnDayClockEnded( DayManager dayManager ){}

    //=================================
    /// Handler for the day manager's ending day event.
    //=================================
    protected virtual void HandleDayManagerOnDayEnded( DayManager dayManager ){}

    //=================================
    /// Starts the scenario playing
    //=================================
    public virtual void Begin(){
        if( !running ){
            running = true;

            // The clock is not started when the scenario asks for a manual start; StartClock is
            // then used instead.
            if( !clockRunning && !scenario.manuallyStartClock && dayManager ){
                // kick off the day clock
                if( scenario.clockTime > 0 || scenario.clockUp ){
                    clockRunning = true;
                    dayManager.StartNewDay();

                    // open the waiting room
                    if( scenario.autoEnableWaitingRoom )
                        WaitingRoom.instance.Enable( true );
                }
            }
        }
    }

    public void StartClock(){
        // Unlike Begin, this never sets clockRunning, so repeated calls can start a new day each
        // time.
        if( !clockRunning && dayManager ){
            // kick off the day clock
            if( scenario.clockTime > 0 || scenario.clockUp ){
                dayManager.StartNewDay();

                // open the waiting room
                if( scenario.autoEnableWaitingRoom )
                    WaitingRoom.instance.Enable( true );
            }
        }
    }

    //=================================
    /// Stops the scenario from running
    //=================================
    public virtual void Stop(){
        if( running ){
            running = false;

            // stop the day clock
            if( dayManager ){
                // This uses the same condition as the subscription in Initialize, so the
                // unsubscribe only happens when a subscribe did.
                if( scenario.clockTime > 0 || scenario.clockUp ){
                    dayManager.StopClock();
                    DayManager.OnDayEnded      -= HandleDayManagerOnDayEnded;
                    DayManager.OnDayClockEnded -= HandleDayManagerOnDayClockEnded;
                    dayEventsHooked = false;
                }
            }

            if( OnScenarioStopped != null ) OnScenarioStopped( scenario );
        }
    }

    //=================================
    /// Determines if the player has reached the target score for the 
    /// current scenario or not. The condition is true when the score
    /// is greater than or equal to the target score.
    /// 
    /// <returns>
    /// <c>True</c> if points meets or surpasses the scenario's target points
    /// </returns>
    //=================================
    public bool ReachedTargetScore(){
        // A target of zero counts as always reached.
        return scenario.targetScore == 0 ||
               HospitalManager.instance.Points >= scenario.targetScore;
    }

    //=================================
    /// Called when the user has accomplished the goal of the scenario
    //=================================
    protected virtual void Win( string reason ){
        // Stop comes first so the day clock and its handlers cannot fire again while the reward
        // and win event are pending.
        Stop();
        GiveReward();
        // The event is delayed so the reward feedback spawned by GiveReward can play out first.
        StartCoroutine( SendWinEvent( reason, 1f ) );

        // tell the glory manager about the score
        int points = HospitalManager.instance.Points;
        // Glory is recorded under the scene name with the final points, on both win and loss.
        GloryManager.instance.UpdateGlory( scenario.scene, points );
    }

    //=================================
    /// Sends the win event while waiting for the floaty feedback queue
    /// to empty and a delay if provided.
    /// 
    /// <param name="reason">
    /// A <see cref="System.String"/>
    /// </param>
    /// <param name="delay">
    /// A <see cref="System.Single"/>
    /// </param>
    /// 
    /// <returns>
    /// A <see cref="IEnumerator"/>
    /// </returns>`
    //=================================
    private IEnumerator<WaitForSeconds> SendWinEvent( string reason, float delay ){
        if( delay > 0 ) yield return new WaitForSeconds( delay );

        // wait until the feedback queue is empty
        FloatyFeedbackManager ffm = FloatyFeedbackManager.instance;
        // Polls every 0.25 s until the feedback queue is empty, so the result event never shows
        // over pending floaties. A queue that never empties holds the event back forever.
        while( !ffm.QueueIsEmpty ){
            yield return new WaitForSeconds( 0.25f );
        }

        if( OnScenarioWon != null ) OnScenarioWon( scenario, reason );
    }

    //=================================
    /// Called when the user fails to complete the scenario
    //=================================
    protected virtual void Lose( string reason ){
        // A loss grants no reward, but it still waits out the delay and the feedback queue.
        Stop();
        StartCoroutine( SendLoseEvent( reason, 1f ) );

        // tell the glory manager about the score
        int points = HospitalManager.instance.Points;
        GloryManager.instance.UpdateGlory( scenario.scene, points );
    }

    //=================================
    /// Sends the lose event while waiting for the floaty feedback queue
    /// to empty and a delay if provided.
    /// 
    /// <param name="reason">
    /// A <see cref="System.String"/>
    /// </param>
    /// <param name="delay">
    /// A <see cref="System.Single"/>
    /// </param>
    /// 
    /// <returns>
    /// A <see cref="IEnumerator"/>
    /// </returns>`
    //=================================
    private IEnumerator<WaitForSeconds> SendLoseEvent( string reason, float delay ){
        if( delay > 0 ) yield return new WaitForSeconds( delay );

        // wait until the feedback queue is empty
        FloatyFeedbackManager ffm = FloatyFeedbackManager.instance;
        while( !ffm.QueueIsEmpty ){
            yield return new WaitForSeconds( 0.25f );
        }

        if( OnScenarioLost != null ) OnScenarioLost( scenario, reason );
    }

    //=================================
    /// Rewards the player with XP and coins based on the current scenario's
    /// settings.
    //=================================
    public virtual void GiveReward(){
        // rewards
        if( scenario.xpReward > 0 ) Doctor.instance.AwardXP( scenario.xpReward );
        if( scenario.coinReward > 0 ){
            // The floaty shows the amount GameManager says it awarded, which may differ from
            // coinReward.
            int awardedCurrency = GameManager.instance.AwardCurrency( scenario.coinReward, 0f );
            FloatyFeedback ff = FloatyFeedbackManager.instance.SpawnFeedback( FloatyFeedbackManager.DirectionEnum.Positive, FloatyFeedbackManager.TypeEnum.Currency, Doctor.instance.gameObject, Doctor.instance.gameObject );
            if( ff != null ) ff.SetText( awardedCurrency.ToString() );
        }
    }

    //=================================
    /// Shows or hides the clock
    /// 
    /// <param name="show">
    /// A <see cref="System.Boolean"/>
    /// </param>
    //=================================
    protected void ShowClock( bool show ){
        if( show ) clock.Show();
        else       clock.Hide();
    }

    protected int NextStep(){
        // Post-increment returns the old step, while the setter calls OnStep with the new one. For
        // example, from step 2 it returns 2 and runs OnStep(3).
        return Step++;
    }

    protected int Step{
        get{ return step; }
        set{
            step = value;
            OnStep( step );
        }
    }

    /// <summary>
    /// Reset stuff that the scenario could be messing up in hospital
    /// </summary>
    protected virtual void CleanScene(){
        // halt waiting room spawning
        WaitingRoom.instance.Enable( false );

        // halt staff
        Doctor.instance.Halt();
        // Staff are halted before patients are destroyed so no one keeps acting on a removed
        // patient.
        Nurse.instance.Halt();

        // clear up players and machines
        foreach( Player player in FindObjectsOfType(typeof(Player)) ) player.Clear(); 
        foreach( Machine machine in FindObjectsOfType(typeof(Machine)) ) machine.Clear();

        // clear beds
        foreach( Patient patient in FindObjectsOfType(typeof(Patient)) ) Destroy( patient.gameObject );

        // stop pulsing
        foreach( TransformScalePulser pulser in FindObjectsOfType(typeof(TransformScalePulser)) ) pulser.StopPulsate();
    }
}
