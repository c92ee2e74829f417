using UnityEngine;

//==============================================================================================================
/// Implementation of mini-scenario: Hospital of Love
///
/// SCENARIO
/// Place ugly and blind patienst adjacent to one another and when they have the exact mood they get hearts.
///
/// USER RESULTS
/// WIN: Create 5 success pairs within the time limit
/// LOSE: Create less than 5 success pairs within the time limit
//==============================================================================================================
public class ScenarioHospitalOfLove : ScenarioDriver {
    private int successCounter;
    private PrefabSpawner heartSpawner;
    private WaitingRoom waitingRoom;
    private ScenarioCounterUI counterUI;
    private AudioSource kissAudio;
    /// <summary>
    /// Default number of pairs needed; scenario.data can override it and must then be an integer.
    /// </summary>
    private int target = 5;

    public override void Initialize(){
        if( Application.isEditor ) Debug.Log("initializing: ScenarioHospitalOfLove");
        base.Initialize();
        
        // check for custom configuration of the level
        if( scenario.data.Length > 0 ){
            target = System.Convert.ToInt32( scenario.data );
        }

        Patient.OnPatientPlacedInBed += HandlePatientOnPatientPlacedInBed;
        waitingRoom = FindObjectOfType( typeof(WaitingRoom) ) as WaitingRoom;
        
        
        GameObject heartSpawnerGO = GameObject.FindGameObjectWithTag("HeartSpawner");
        if( heartSpawnerGO == null ){
            Debug.LogError("unable to locate heart spawner");
        }else{
            heartSpawner = heartSpawnerGO.GetComponent(typeof(PrefabSpawner)) as PrefabSpawner;
        }


        GameObject kissPrefab = PrefabManager.instance.Find( "kiss" );
        
        if( kissPrefab != null ) {
            GameObject kissGo = Instantiate( kissPrefab ) as GameObject;
            kissAudio = kissGo.audio;
        }

        counterUI = FindObjectOfType( typeof(ScenarioCounterUI) ) as ScenarioCounterUI;
        counterUI.counterText.Text = target.ToString();
    }

    public override void Begin() {
        base.Begin();

        counterUI.Show();
    }

    //==============================================================================================================
    /// Watches ugly and blind patients as they are added to the beds.
    //==============================================================================================================
    private void HandlePatientOnPatientPlacedInBed(Patient patient, Bed bed ){
        // Only blind and ugly patients can pair; any other id gives an empty string and is
        // ignored.
        string matchDesired = patient.id == "blind" ? "ugly" : patient.id == "ugly" ? "blind" : string.Empty;

        if( matchDesired.Length > 0 ){
            HookableObject ho = bed.GetComponent(typeof(HookableObject)) as HookableObject;

            foreach (Hook h in ho.AdjacentHooks)
            {
                Bed nearbyBed = h.GetComponentInChildren(typeof(Bed)) as Bed;

                // An empty neighboring bed is skipped because Occupant is only read when the bed
                // is full.
                if ((nearbyBed != null) && (nearbyBed.IsFull))
                {
                    // get the nearby patient
                    Patient neighborPatient = nearbyBed.Occupant;

                    if (neighborPatient.id == matchDesired)
                    {
                        // spawn a heart above the patient
                        GameObject heart = heartSpawner.Spawn();
                        heart.transform.parent = patient.transform;
                        heart.transform.localPosition = new Vector3(0, 5f, -45f);

                        // adjust the mood to force a love heart above their head
                        patient.Mood = 1f;
                        patient.moodAdjustBeforeRecovery = 0f;

                        // do the same thing as above for the other patient
                        heart = heartSpawner.Spawn();
                        heart.transform.parent = neighborPatient.transform;
                        heart.transform.localPosition = new Vector3(0, 5f, -45f);
                        neighborPatient.Mood = 1f;
                        neighborPatient.moodAdjustBeforeRecovery = 0f;

                        // Each placement counts at most one pair because of the break. The same
                        // neighbor can pair again with a later arrival.
                        successCounter++;
                        counterUI.counterText.Text = (target - successCounter).ToString();
                        
                        // A kiss sound that is already playing is not restarted, so pairs made
                        // close together share one sound.
                        if( kissAudio && !kissAudio.isPlaying ) kissAudio.Play();

                        // winner, winner. chicken dinner.
                        if (Application.isEditor) Debug.Log("successfully placed ugly and blind adjacent to one another");

                        break;
                    }
                }
            }

            // see if condition for win is met
            if( successCounter >= target ) {
                Done();
                Win (scenario.wonResult);

                counterUI.Hide();
            }
        }
    }

    protected override void HandleDayManagerOnDayEnded(DayManager dayManager ){
        Done();
        // This overwrites the shared loss text in place.
        scenario.lostResult = scenario.lostResult.Replace( "${goal}", target.ToString() );
        Lose( scenario.lostResult );
    }

    public override void Drive(){}

    protected override bool OnStep(int step){ return true; }

    private void Done(){
        Stop();
        waitingRoom.Enable( false );
        CleanScene();
    }

    public override void Cleanup() {
        Patient.OnPatientPlacedInBed -= HandlePatientOnPatientPlacedInBed;
    }
}
