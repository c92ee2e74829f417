using UnityEngine;

//=============================================================================
/// Implementation of mini-scenario: Impatience
/// 
/// SCENARIO
/// You'll get nowhere fast if patients won't stay in their beds long enough
/// for your staff to treat them.
///
/// USER RESULTS
/// WIN: Collect the target number of points
/// LOSE: 1) A patient decides to leave after you get EMD before their
//        treatment is complete.
///       2) The day ends before the target score is reached.
//=============================================================================
public class ScenarioImpatience : ScenarioDriver {
    private const float     MIN_HEALTH       = 0.75f;
    private const float     MAX_HEALTH       = 0.95f;
    /// <summary>
    /// The names are reversed (MIN is larger than MAX); Random.Range gives a value between them
    /// either way, so damage is scaled by 1.25–2x.
    /// </summary>
    private const float 	MIN_DMG_MULTIPLIER = 2.0f;
    private const float 	MAX_DMG_MULTIPLIER = 1.25f;

    private const int       TARGET_POINTS = 3000;

    public override void Initialize(){
        if( Application.isEditor ) Debug.Log("initializing: ScenarioImpatience");
        base.Initialize();
        WaitingRoom.OnPatientSpawned += HandleWaitingRoomOnPatientSpawned;
        Patient.OnPatientDied        += HandlePatientOnPatientDied;
    }

    //=================================
    /// Handles when a patient dies, it checks specifically if the patient
    /// died after being Enter-Move-Done, meaning they were no longer able
    /// to remain in the bed and get treated. In that case the player loses.
    //=================================
    private void HandlePatientOnPatientDied( Patient patient ){
        // A patient who dies without a bed has left before treatment, and that is a loss. Deaths
        // in a bed do not end the level.
        if( patient.Bed == null ){
            Done();
            // This fills in scenario.targetScore, while the day-end check uses TARGET_POINTS, so
            // the loss text can show a different number.
            Lose( scenario.lostResult.Replace( "${target}", scenario.targetScore.ToString() ) );
        }
    }

    //=================================
    /// Setup the initial patient details such as their health and
    /// damage multiplier.
    //=================================
    private void HandleWaitingRoomOnPatientSpawned( Patient patient ){
        // Pregnant patients keep their default health and damage.
        if( patient.id != "pregnant" ) {
            // The float overload returns a value from 0.75 up to 0.95.
            patient.Health = Random.Range( MIN_HEALTH, MAX_HEALTH );
            patient.illness.damage *= Random.Range( MIN_DMG_MULTIPLIER, MAX_DMG_MULTIPLIER );
        }
    }

    protected override void HandleDayManagerOnDayEnded( DayManager dayManager ){
        Done();

        // check if the user is succeeding
        if( HospitalManager.instance.Points >= TARGET_POINTS ){
            Win( scenario.wonResult.Replace( "${points}", HospitalManager.instance.Points.ToString() ).Replace( "${target}", TARGET_POINTS.ToString() ) );
        }else{
            Lose( scenario.lostResult.Replace( "${target}", TARGET_POINTS.ToString() ) );
        }
    }

    public override void Drive(){}

    protected override bool OnStep(int step){ return true; }

    private void Done(){
        Stop();
        CleanScene();
    }

    public override void Cleanup(){
        WaitingRoom.OnPatientSpawned -= HandleWaitingRoomOnPatientSpawned;
        Patient.OnPatientDied -= HandlePatientOnPatientDied;
    }
}
