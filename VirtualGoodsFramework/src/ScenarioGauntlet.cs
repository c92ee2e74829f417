using UnityEngine;

//=============================================================================
/// Implementation of mini-scenario: Gauntlet
/// 
/// SCENARIO
/// - Points accrue every second while the health of arriving patients
///   decays over time; every few discharges restore some of it.
///
/// USER RESULTS
/// WIN  : The round ends when a regular patient dies, reporting the
///        number of discharges.
//=============================================================================
public class ScenarioGauntlet : ScenarioDriver {
    private const int POINTS_PER_SECOND           = 5;
    /// <summary>
    /// At 0.002 per second, full health reaches zero after 500 seconds, about 8.33 minutes.
    /// </summary>
    private const float   HEALTH_DECAY_PER_SECOND   = 0.002f;     // 8.33 minutes

    private const int     PATIENT_DISCHARGE_TO_ADJ_HEALTH = 5;
    /// <summary>
    /// Every 5 discharges add 0.05 health, capped at 1.
    /// </summary>
    private const float   HEALTH_ADJ_FROM_DISCHARGES = 0.05f;   // add 5% for every N discharges
    
    private HospitalManager hm;
    
    private WaitingRoom waitingRoom;
    private int patientDischargeCounter;
    private int totalDischargeCounter;

    private float health = 1.0f;

    public override void Initialize(){
        if( Application.isEditor ) Debug.Log("initializing: ScenarioGauntlet");
        base.Initialize();
        hm = HospitalManager.instance;
        waitingRoom = FindObjectOfType( typeof(WaitingRoom) ) as WaitingRoom;

        WaitingRoom.OnPatientSpawned += HandleWaitingRoomOnPatientSpawned;
        Patient.OnPatientDied        += HandlePatientOnPatientDied;
        Patient.OnPatientDischarged  += HandlePatientOnPatientDischarged;
        DayManager.OnDayClockSecondTick += HandleDayManagerOnDayClockSecondTick;
    }

    public override void Cleanup(){
        WaitingRoom.OnPatientSpawned -= HandleWaitingRoomOnPatientSpawned;
        Patient.OnPatientDied        -= HandlePatientOnPatientDied;
        Patient.OnPatientDischarged  -= HandlePatientOnPatientDischarged;
        DayManager.OnDayClockSecondTick -= HandleDayManagerOnDayClockSecondTick;
    }

    //=================================
    /// Increases the player's points by a fixed rate based on the
    /// amount of time passing since the last call of this method.
    /// In this case it is awarded every 1 second.
    //=================================
    private void HandleDayManagerOnDayClockSecondTick( DayManager dayManager ){
        hm.Points += POINTS_PER_SECOND;
        // Health only affects patients spawned after this; patients already in the hospital keep
        // the value they got at spawn.
        health     = Mathf.Clamp01( health - HEALTH_DECAY_PER_SECOND );
    }

    //=================================
    /// Sets the health of the patient
    //=================================
    private void HandleWaitingRoomOnPatientSpawned( Patient patient ){
        patient.Health = health;
    }

    //=================================
    /// Tracks the number of discharges and every N discharges the
    /// health level is incremented by a particular amount.
    //=================================
    private void HandlePatientOnPatientDischarged( Patient patient ){
        totalDischargeCounter++;
        patientDischargeCounter++;
        if( patientDischargeCounter >= PATIENT_DISCHARGE_TO_ADJ_HEALTH ){
            patientDischargeCounter = 0;
            health = Mathf.Clamp01( health + HEALTH_ADJ_FROM_DISCHARGES );
        }
    }
    
    private void HandlePatientOnPatientDied( Patient patient ){
        // Vampires and patients whose id ends in "-infected" do not end the round; any other death
        // does.
        if( patient.id != "vampire" && !patient.id.EndsWith("-infected") ){

            // kill the clock to prvent losing on points limit and ending too early
            dayManager.StopClock();
            
            Done();
            // The count is filled into a copy, so the shared win text keeps its placeholder.
            Win( scenario.wonResult.Replace( "${count}", totalDischargeCounter.ToString() ) );
        }
    }
    
    private void Done(){
        Stop();
        waitingRoom.Enable( false );
        CleanScene();
    }
    
    public override void Drive(){}

    protected override bool OnStep(int step){ return true; }
}
