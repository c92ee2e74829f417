/*
 * Runs a timed round in which healing a patient with id "tourette" and one with id "chickenpox",
 * each in a room that holds a gift machine, adds a carrot and a chicken to a stew. Once both are
 * in, the food machine pulses and a progress bar runs for the stew window. Any bed given a gift
 * during that window earns bonus points, and a scheduled reset then empties the stew so it must be
 * gathered again. Initialize must run first, since it finds the scene objects and subscribes the
 * handlers that Cleanup removes. When the day ends, the round is won only with at least the target
 * points.
 */
using UnityEngine;
using System.Collections.Generic;

//==============================================================================================================
/// Implementation of mini-scenario: Hospital Dash
///
/// SCENARIO
/// Feed the machine for challenge stars.
///
/// USER RESULTS
/// WIN: Collect target amount of points
/// LOSE: End round without target # of points
//==============================================================================================================
public class ScenarioHospitalDash : ScenarioDriver {
    private const int     TARGET_POINTS = 6000;
    private const float   STEW_READY_TIME = 30f;
    private const int     POINTS_FOR_STEW = 150;

    private bool stewHasChicken;
    private bool stewHasCarrot;
    private bool stewReady;
    private HospitalManager hm;
    private GiftMachine 	foodOMatic;
    private TemporalProgressBar foodOMaticProgressBar;
    private GameObject carrot;
    private GameObject chicken;

    public override void Initialize(){
        if( Application.isEditor ) Debug.Log("initializing: ScenarioRoastedChicken");
        base.Initialize();
        hm = HospitalManager.instance;


        // add the carrot to the tagged game object for use by the scenario
        carrot = GameObject.FindGameObjectWithTag("Carrot");
        // The ingredient sprites start hidden and are shown only as each ingredient is collected.
        carrot.renderer.enabled = false;

        // add the chicken to the tagged game object for use by the scenario
        chicken = GameObject.FindGameObjectWithTag("Chicken");
        chicken.renderer.enabled = false;
        
        foodOMatic = FindObjectOfType( typeof(GiftMachine) ) as GiftMachine;
        foodOMaticProgressBar = foodOMatic.GetComponentInChildren<TemporalProgressBar>();
        
        Patient.OnPatientHealed += HandlePatientOnPatientHealed;
        Bed.OnBedGivenGift += HandleBedOnBedGivenGift;
    }

    public override void Drive(){}

    protected override bool OnStep( int step ){ return true; }
    
    public override void Cleanup(){
        Patient.OnPatientHealed -= HandlePatientOnPatientHealed;
        Bed.OnBedGivenGift -= HandleBedOnBedGivenGift;
    }

    private void Done(){
        Stop();
        CleanScene();
    }

    private void HandlePatientOnPatientHealed(Patient patient ){
        // While a stew is ready, further heals are ignored, so ingredients cannot carry over into
        // the next stew.
        if( !stewReady ) {
            // Only chickenReady needs a default: the condition below always assigns carrotReady,
            // and when that is true the short-circuit skips the chickenReady assignment.
            bool carrotReady, chickenReady = false;

            if ((carrotReady = patient.id == "tourette") || (chickenReady = patient.id == "chickenpox")) {
                Room room = patient.Bed.Room;
                List<PhysicalObject> objects = room.ObjectsInRoom;

                foreach (PhysicalObject o in objects) {
                    if (o is GiftMachine) {
                        if (carrotReady) {
                            stewHasCarrot = true;
                        } else if (chickenReady) {
                            stewHasChicken = true;
                        }

                        carrot.renderer.enabled = stewHasCarrot;
                        chicken.renderer.enabled = stewHasChicken;

                        stewReady= stewHasCarrot && stewHasChicken;

                        if (stewReady) {
                            foodOMatic.PulsateForce();
                            foodOMaticProgressBar.StartProgress(STEW_READY_TIME);
                            // The reset is scheduled for the same 30 seconds as the progress bar,
                            // so the bar empties as the stew runs out.
                            this.Invoke("StewIsAllGone", STEW_READY_TIME);
                        }
                    }
                }
            }
        }
    }

    private void StewIsAllGone() {
        stewReady = false;
        stewHasCarrot = false;
        stewHasChicken = false;
        
        carrot.renderer.enabled = false;
        chicken.renderer.enabled = false;

        foodOMatic.StopPulsate();
    }

    private void HandleBedOnBedGivenGift(Bed bed ){
        // Each gift during the window adds 150 points; 40 such gifts alone would reach the 6000
        // target.
        if( stewReady ){
            hm.Points += POINTS_FOR_STEW;
			FloatyFeedback ff = FloatyFeedbackManager.instance.SpawnFeedback(FloatyFeedbackManager.DirectionEnum.Positive, FloatyFeedbackManager.TypeEnum.Points, Nurse.instance.gameObject, Nurse.instance.gameObject, false);
			if (ff != null) {
				ff.SetText(POINTS_FOR_STEW.ToString());
				ff.Power = FloatyFeedback.PowerEnum.Great;
				ff.OverrideIcon(FloatyFeedback.PowerEnum.Normal);
			}
        }
    }

    protected override void HandleDayManagerOnDayEnded(DayManager dayManager){
        // Done stops the clock and clears the scene before the result is reported.
        Done();

        // check if the user is succeeding
        if( HospitalManager.instance.Points >= TARGET_POINTS ){
            Win( scenario.wonResult );

            GloryManager.instance.UpdateGlory("MasterChef", 3);
        }else{
            Lose( scenario.lostResult );
        }
    }
} 
