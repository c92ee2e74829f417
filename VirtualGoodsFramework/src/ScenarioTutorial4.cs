/*
 * Runs a thirteen-step tutorial that walks the player through a checkup, using the diagnosis
 * machine, visiting its post and cleaning beds. Initialize sets the entry values, hides UI,
 * freezes the doctor, hooks patient spawn and cure events and looks up the scene's
 * DiagnosisMachine; OnStep then plays one nurse line per step. Timed steps advance after six
 * seconds, while steps 4, 6, 7, 8, 10 and 11 each wait for an event whose handler checks Step,
 * unsubscribes itself, cuts the nurse's line short and calls NextStep. The doctor's Responsive
 * flag is toggled across steps to limit when the player can act. Cleanup unsubscribes all
 * handlers.
 */
using UnityEngine;

public class ScenarioTutorial4 : ScenarioBaseTutorial
{
	private const int NUM_STEPS = 13;
	DiagnosisMachine machine;

	public ScenarioTutorial4()
	{
	}

	//the part of the tutorial where you're instructed how to play
	public override void Initialize()
	{
		finalStep = NUM_STEPS;

		// entry gate flag
		gloryFlag = 3;
		toWelcomeValue = 6;
		
		base.Initialize();
		
		// enable the waiting room
		waitingRoom.Enable(false);
        
		// show the tutorial clock
		clock.tutorialSignRenderer.enabled = true;
		clock.Hide();

		// hide some Buff Stuff
		GameObject.Find( "UI-Buff-Controller" ).SetActiveRecursively(false);
		GameObject.Find( "ButtonBuffsToggle" ).SetActiveRecursively(false);
		GameObject.Find( "UI-Buff-Tools-Checkup" ).SetActiveRecursively(false);
		GameObject.Find( "UI-Buff-Tools-Cure" ).SetActiveRecursively(false);
		GameObject.Find( "UI-Buff-Tools-Powerups" ).SetActiveRecursively(false);
		
		// hide some Control Stuff
		GameObject.Find( "ButtonControlToggle" ).SetActiveRecursively(false);
		GameObject.Find( "UI-Control-Controller" ).SetActiveRecursively(false);
		
		PatientMoodBar.SetToNotRender(true);
		// mute mood floaties
		hm.moodFloatiesEnabled = false;

		WaitingRoom.OnPatientSpawned += HandleWaitingRoomOnPatientSpawned;
		// Unlike the checkup and machine hooks, the cure hook stays subscribed for the whole
		// scenario and raises a cured patient's healing to 0.1.
		Patient.OnPatientGivenCure += HandlePatientOnPatientGivenCure;
		
		// FindObjectOfType returns the first active DiagnosisMachine it finds, or null if there is
		// none; steps 5 and 6 need it to be non-null.
		machine = FindObjectOfType(typeof(DiagnosisMachine)) as DiagnosisMachine;
	}
	
	public override void Cleanup()
	{
		base.Cleanup();

		WaitingRoom.OnPatientSpawned -= HandleWaitingRoomOnPatientSpawned;
		Patient.OnPatientGivenCure -= HandlePatientOnPatientGivenCure;
		Patient.OnPatientCheckedUp -= HandlePatientOnPatientCheckedUp;
		Machine.OnMachineStartedToUse -= HandleMachineOnMachineStartedToUse;
		DiagnosisMachine.OnMachineDiagnosisComplete -= HandleDiagnosisMachineOnMachineDiagnosisComplete;
		DiagnosisMachine.OnDoctorVisitedMachinePost -= HandleDiagnosisMachineOnDoctorVisitedMachinePost;
		Bed.OnBedCleaned -= HandleBedOnBedCleaned;
	}

	protected override void HandlePlayerOnPlayerSpawned(Player player, Player.PlayerType playerType)
	{
		base.HandlePlayerOnPlayerSpawned(player, playerType);
		
		if (playerType == Player.PlayerType.Doctor)
		{
			// The doctor cannot be controlled until step 4.
			doctor.Responsive = false;
		}
	}

	private void HandleWaitingRoomOnPatientSpawned(Patient patient)
	{
		// turn off patient talk
		patient.talkative = false;
		
		// stop health and damage decreases
		patient.Health = .5f;
		patient.illness.damage = 0;
		// Holds each new patient at half health, with no damage or healing, until a cure arrives;
		// medicine must have at least one entry.
		patient.medicine[0].periodicHealAmount = 0;
	}

	private void HandlePatientOnPatientGivenCure(Patient patient)
	{
		patient.medicine[0].periodicHealAmount = .1f;
	}

	protected override bool OnStep(int step)
	{
		if (base.OnStep(step))
		{
			switch (step)
			{
			case 1:
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL4_1, SAY_TIME);
				// Invoke calls NextStep by name after 6 seconds.
				Invoke("NextStep", 6);
				break;
				
			case 2:
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL4_2, SAY_TIME);
				Invoke("NextStep", 6);
				break;
			
			case 3:
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL4_3, SAY_TIME);
				Invoke("NextStep", 6);
				break;
				
			case 4:
				doctor.Responsive = true;
				waitingRoom.SpawnPatient("collegestudent");
				
				// Step 4 waits for the checkup of the single collegestudent patient.
				Patient.OnPatientCheckedUp += HandlePatientOnPatientCheckedUp;
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL4_4, SAY_TIME);
				break;
			
			case 5:
				// The doctor is frozen during the six-second explanation in step 5 and freed again
				// in step 6.
				doctor.Responsive = false;
				
				machine.StopPulsate(true);
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL4_5, SAY_TIME);
				Invoke("NextStep", 6);
				break;
				
			case 6:
				doctor.Responsive = true;
			
				machine.PulsateForce();
				// A start of use on any Machine ends step 6, not only on the DiagnosisMachine
				// found in Initialize.
				Machine.OnMachineStartedToUse += HandleMachineOnMachineStartedToUse;
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL4_6, SAY_TIME);
				break;
			
			case 7:
				DiagnosisMachine.OnMachineDiagnosisComplete += HandleDiagnosisMachineOnMachineDiagnosisComplete;
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL4_7, SAY_TIME);
				break;
			
			case 8:
				DiagnosisMachine.OnDoctorVisitedMachinePost += HandleDiagnosisMachineOnDoctorVisitedMachinePost;
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL4_8, SAY_TIME);
				break;
				
			case 9:
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL4_9, SAY_TIME);
				Invoke("NextStep", 6);
				break;
			
			case 10:
				Bed.OnBedCleaned += HandleBedOnBedCleaned;
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL4_10, SAY_TIME);
				break;
				
			case 11:
				waitingRoom.SpawnPatient("collegestudent");
				
				// Step 10's handler removed itself, so step 11 subscribes it again for the second
				// patient's bed.
				Bed.OnBedCleaned += HandleBedOnBedCleaned;
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL4_11, SAY_TIME);
				break;
				
			case 12:
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL4_12, SAY_TIME);
				Invoke("NextStep", 6);
				break;
			}
			
			return true;
		}
		
		return false;
	}

	#region listeners
	private void HandlePatientOnPatientCheckedUp(Patient patient)
	{
		// Checkups at other steps are ignored, and the handler removes itself so that later
		// checkups do nothing.
		if (Step == 4)
		{
			Patient.OnPatientCheckedUp -= HandlePatientOnPatientCheckedUp;
			nurse.SayInterrupt();
			NextStep();
		}
	}
	
	private void HandleMachineOnMachineStartedToUse(Machine machine)
	{
		if (Step == 6)
		{
			Machine.OnMachineStartedToUse -= HandleMachineOnMachineStartedToUse;
			nurse.SayInterrupt();
			NextStep();
		}
	}
	
	private void HandleDiagnosisMachineOnMachineDiagnosisComplete(Machine machine)
	{
		// Completing the diagnosis leads to step 8, where the doctor must visit the machine post.
		if (Step == 7)
		{
			DiagnosisMachine.OnMachineDiagnosisComplete -= HandleDiagnosisMachineOnMachineDiagnosisComplete;
			nurse.SayInterrupt();
			NextStep();
		}
	}
	
	private void HandleDiagnosisMachineOnDoctorVisitedMachinePost(DiagnosisMachine machine, Doctor doctor)
	{
		if (Step == 8)
		{
			DiagnosisMachine.OnDoctorVisitedMachinePost -= HandleDiagnosisMachineOnDoctorVisitedMachinePost;
			nurse.SayInterrupt();
			NextStep();
		}
	}
	
	private void HandleBedOnBedCleaned(Bed bed)
	{
		// One handler serves both steps 10 and 11: each cleaning removes it and advances one step,
		// and case 11 adds it back.
		if (Step == 10 || Step == 11)
		{
			Bed.OnBedCleaned -= HandleBedOnBedCleaned;
			NextStep();
		}
	}
	#endregion
}
