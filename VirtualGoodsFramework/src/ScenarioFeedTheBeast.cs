using System;
using UnityEngine;

//==============================================================================================================
/// Implementation of mini-scenario: Feed The Beast
///
/// SCENARIO
/// The Food-O-Matic generates pregnant ladies instead of food.
///
/// USER RESULTS
/// WIN: Complete a round of FTB.
/// LOSE: Don't generate the target number of pregnant ladies during the scenario.
//==============================================================================================================
public class ScenarioFeedTheBeast : ScenarioDriver {
    /// <summary>
    /// Unused in this class; the waiting-room delays are set in Initialize instead.
    /// </summary>
    private const float     timeBeforeSpawn = 5.0f;
    /// <summary>
    /// A win needs both the discharge goal and this many points.
    /// </summary>
    private const int       SCORE_TARGET  = 5000;

    private float           timer;
    private int             step;
    private WaitingRoom     waitingRoom;
    private int             dischargeCnt;
    private int             dischargeGoal = 15;
    private ScenarioCounterUI counterUI;
    private GiftMachine     foodOMatic;
    
    public override void Initialize(){
        if( Application.isEditor ) Debug.Log("initializing: ScenarioFeedTheBeast");
        base.Initialize();
        
        // check for custom configuration of the level
        if( scenario.data.Length > 0 ){
            // scenario.data, when present, must be a whole number or Convert throws and
            // initialization stops part way.
            dischargeGoal = Convert.ToInt32( scenario.data );
        }

        // configure the hospital
        waitingRoom = FindObjectOfType( typeof(WaitingRoom) ) as WaitingRoom;
        waitingRoom.minInitialAutoSpawnDelay = 10.0f;
        waitingRoom.maxInitialAutoSpawnDelay = 20.0f;

        // add the bed counters
        foreach( Bed bed in HospitalManager.instance.Beds ){
            // Each bed gets a counter that tracks gift progress toward 3.
            bed.gameObject.AddComponent( typeof( EventCounter ) );
        }

        counterUI = FindObjectOfType( typeof(ScenarioCounterUI) ) as ScenarioCounterUI;
        // The counter shows how many discharges are still needed, starting at the goal.
        counterUI.counterText.Text = dischargeGoal.ToString();

        foodOMatic = FindObjectOfType( typeof(GiftMachine) ) as GiftMachine;
    }
    
    /// <summary>
    /// Subscribed on enable but removed in Cleanup, which the base calls from OnDisable, so each
    /// enable/disable cycle stays balanced.
    /// </summary>
    private void OnEnable() {
        WaitingRoom.OnPatientSpawned += HandleWaitingRoomOnPatientSpawned;
        Patient.OnPatientDischarged += HandlePatientOnPatientDischarged;
        Patient.OnPatientPlacedInBed += HandlePatientOnPatientPlacedInBed;
        Bed.OnBedCleared += HandleBedOnBedCleared;
        Bed.OnBedGivenGift += HandleBedOnBedGivenGift;
    }

    public override void Begin() {
        base.Begin( );

        counterUI.Show( );
    }

    //==============================================================================================================
    /// Sets preggy lady health and disables her illness bubbles.
    //==============================================================================================================
    private void HandleWaitingRoomOnPatientSpawned(Patient patient ){
        // Pregnant patients arrive at full health with their thought bubbles removed, so only the
        // gift flow matters for them.
        if( patient.id == "pregnant" ){
            patient.Health = 1.0f;
            DestroyImmediate( patient.GetComponent(typeof(PregnantThoughtBubbles)) );
        }
    }
    
    private void HandlePatientOnPatientPlacedInBed(Patient patient, Bed bed ){
        if( patient.id == "pregnant" ){
            patient.State = Patient.StateEnum.Healed;
            // Discharge stays blocked until three gifts have been given; see
            // HandleBedOnBedGivenGift.
            bed.DischargeDisabled = true;
            bed.ForceAcceptGift = true;
            bed.StopPulsate( true );
            foodOMatic.PulsateForce();                      // Pulsate force to indicate patient requires gift.

            PackedSprite ps = bed.GetComponent(typeof(PackedSprite)) as PackedSprite;
            ps.PlayAnim(5);
        }
    }
    
    //==============================================================================================================
    /// Handles giving the pregnant lady the second gift, after giving the baby the gift twice and feeding the 
    /// mother once.
    //==============================================================================================================
    private void HandleBedOnBedGivenGift(Bed bed) {
        // Assumes there is no reason to pulsate the bed with this scenario except for gift completion
        if( bed.Occupant.id == "pregnant" ) {
            EventCounter ec = bed.GetComponent(typeof(EventCounter)) as EventCounter;
            ec.counter++;

            PackedSprite ps = bed.GetComponent(typeof(PackedSprite)) as PackedSprite;

            // The frame is capped at 3, so extra gifts never go past the complete image.
            ps.PlayAnim(5, Mathf.Min(3, ec.counter));                       // Update visuals to indicate group gift progress (3/3 is complete)

            if (ec.counter >= 3) {
                bed.Pulsate();                  // Puslate bed to indicate gift is ready for pickup
                bed.DischargeDisabled = false;  // Enable discharge for preggo
                // The counter resets so the next pregnant patient in this bed starts from zero.
                ec.counter = 0;
            }
        }
    }
    
    //==============================================================================================================
    /// Wins the game when the all the happy ladies have been swept out the door.
    //==============================================================================================================
    private void HandlePatientOnPatientDischarged(Patient patient ){
        if( patient.id == "pregnant" ){
            dischargeCnt++;

            // This can show a negative number once discharges pass the goal while points are still
            // short.
            counterUI.counterText.Text = ( dischargeGoal - dischargeCnt ).ToString();

            if( Application.isEditor ) Debug.Log("discharge count: "+dischargeCnt);
            // An early win needs both conditions. Otherwise the result is only decided when the
            // day clock ends.
            if( dischargeCnt >= dischargeGoal && HospitalManager.instance.Points >= SCORE_TARGET ) {
                // Done runs before Win, and Win calls Stop again; Stop guards on running, so the
                // second call does nothing.
                Done();
                Win (scenario.wonResult);

                GloryManager.instance.UpdateGlory("MasterChef", 1);

                counterUI.Hide();
            }
        }
    }

    //==============================================================================================================
    /// Mark bed as discharge-able
    //==============================================================================================================
    private void HandleBedOnBedCleared( Bed bed ) {
        bed.DischargeDisabled = false;
        bed.ForceAcceptGift = false;
    }

    public override void Drive(){}

    protected override bool OnStep(int step){ return true; }

    protected override void HandleDayManagerOnDayClockEnded( DayManager dayManager ){
        base.HandleDayManagerOnDayClockEnded( dayManager );

        Done();
        
        // check if the user is succeeding
        if( dischargeCnt >= dischargeGoal && HospitalManager.instance.Points >= SCORE_TARGET ){
            Win( scenario.wonResult );

            GloryManager.instance.UpdateGlory("MasterChef", 1);
            counterUI.Hide();
        }else{
            // The placeholders are replaced in the shared scenario text, so a later run sees the
            // already filled-in text.
            scenario.lostResult = scenario.lostResult.Replace( "${goal}", dischargeGoal.ToString() );
            scenario.lostResult = scenario.lostResult.Replace( "${target}", SCORE_TARGET.ToString() );
            Lose( scenario.lostResult );
        }
    }

    public override void Cleanup(){
        WaitingRoom.OnPatientSpawned-= HandleWaitingRoomOnPatientSpawned;
        Patient.OnPatientDischarged -= HandlePatientOnPatientDischarged;
        Patient.OnPatientPlacedInBed -= HandlePatientOnPatientPlacedInBed;
        Bed.OnBedGivenGift -= HandleBedOnBedGivenGift;
        Bed.OnBedCleared -= HandleBedOnBedCleared;
    }
    
    private void Done(){
        Stop();
        waitingRoom.Enable( false );
        CleanScene();
    }
}
