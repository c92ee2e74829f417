/*
 * Runs a scripted tutorial that teaches placing patients in beds, checking them up and cleaning
 * beds, in ten steps driven by OnStep. Initialize hides parts of the UI, freezes the doctor and
 * hooks patient spawns so that new patients neither lose nor gain health. Timed steps advance
 * themselves after six seconds through Invoke, while the others wait for a game event whose
 * handler checks Step, counts occurrences, unsubscribes and advances. The counters placeCount,
 * checkupCount and bedCleanedCount carry over between steps and decide where the checkup handler
 * jumps. Cleanup unsubscribes every handler, including ones already removed, which C# tolerates.
 */
using UnityEngine;

public class ScenarioTutorial3 : ScenarioBaseTutorial
{
	private const int NUM_STEPS = 10;
	private int bedCleanedCount;
	private int placeCount;
	private int checkupCount;
	
	//the part of the tutorial where you're instructed how to play

	public override void Initialize()
	{
		// finalStep, gloryFlag and toWelcomeValue are assigned before base.Initialize() runs, so
		// they are already set during the base setup.
		finalStep = NUM_STEPS;

		// entry gate flag
		gloryFlag = 2;
		toWelcomeValue = 5;

		base.Initialize();

		// enable the waiting room
		waitingRoom.Enable(false);

		// show the tutorial clock
		clock.tutorialSignRenderer.enabled = true;
		clock.Hide();
		
		// hide some Buff Stuff
		GameObject.Find( "UI-Buff-Controller" ).SetActiveRecursively(false);
		// Each name passed to GameObject.Find must match an active scene object, because Find
		// returns null otherwise and the chained call throws.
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
		
		// This hook is subscribed here rather than in a step, so that the patients spawned in
		// steps 2 and 6 are adjusted as they appear.
		WaitingRoom.OnPatientSpawned += HandleWaitingRoomOnPatientSpawned;
	}
	
	public override void Cleanup()
	{
		base.Cleanup();
		
		WaitingRoom.OnPatientSpawned -= HandleWaitingRoomOnPatientSpawned;
		Patient.OnPatientPlacedInBed -= HandlePatientOnPatientPlacedInBed;
		Patient.OnPatientCheckedUp -= HandlePatientOnPatientCheckedUp;
		Patient.OnPatientGivenCure -= HandlePatientOnPatientGivenCure;
		Bed.OnBedCleaned -= HandleBedOnBedCleaned;
	}

	protected override void HandlePlayerOnPlayerSpawned(Player player, Player.PlayerType playerType)
	{
		base.HandlePlayerOnPlayerSpawned(player, playerType);
		
		if (playerType == Player.PlayerType.Doctor)
		{
			// The doctor stays unresponsive until step 4 sets Responsive back to true.
			doctor.Responsive = false;
		}
	}

	private void HandleWaitingRoomOnPatientSpawned(Patient patient)
	{
		// turn off patient talk
		patient.talkative = false;
		
		// stop health and damage decreases
		patient.Health = .5f;
		// With health pinned at 0.5, no illness damage and no periodic healing, a patient's health
		// stays put until HandlePatientOnPatientGivenCure restores healing; medicine must have at
		// least one entry.
		patient.illness.damage = 0;
		patient.medicine[0].periodicHealAmount = 0;
	}

	protected override bool OnStep(int step)
	{
		if (base.OnStep(step))
		{
			switch (step)
			{
			case 1:
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL3_1, SAY_TIME);
				// Unity's Invoke calls NextStep by name after 6 seconds; steps without it wait for
				// an event handler to call NextStep instead.
				Invoke("NextStep", 6);
				break;
				
			case 2:
					waitingRoom.SpawnPatient("headache");
					waitingRoom.SpawnPatient("headache");
					
					// Step 3 begins only after HandlePatientOnPatientPlacedInBed has counted two
					// placements.
					Patient.OnPatientPlacedInBed += HandlePatientOnPatientPlacedInBed;
					Patient.OnPatientGivenCure += HandlePatientOnPatientGivenCure;
					nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL3_2, SAY_TIME);
					break;
				
			case 3:
					nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL3_3, SAY_TIME);
					Invoke("NextStep", 6);
					break;
				
			case 4:
					foreach (Bed bed in HospitalManager.instance.Beds)
					{
						bed.PulsateForce();
					}
					
					doctor.Responsive = true;
					
					// Step 4 ends only after two checkups, counted by
					// HandlePatientOnPatientCheckedUp.
					Patient.OnPatientCheckedUp += HandlePatientOnPatientCheckedUp;
					nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL3_4, SAY_TIME);
					break;

			case 5:
					nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL3_5, SAY_TIME);
					Invoke("NextStep", 6);
					break;
				
			case 6:
					doctor.Clear();
					pharmacy.Clear();
					nurse.Clear();
					
					computer.StopPulsate();
					pharmacy.StopPulsate();
					foreach (Bed bed in HospitalManager.instance.Beds)
					{
						// Every bed is emptied and all pulsing is stopped before two fresh
						// patients spawn, so step 6 starts from a blank ward.
						bed.MakeEmpty(false);
						bed.StopPulsate();
					}
					
					waitingRoom.SpawnPatient("headache");
					waitingRoom.SpawnPatient("headache");
					
					Patient.OnPatientCheckedUp += HandlePatientOnPatientCheckedUp;
					nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL3_6, SAY_TIME);
					break;
				
			case 7:
					nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL3_7, SAY_TIME);
					Invoke("NextStep", 6);
					break;
				
			case 8:
					// Two cleanings are needed, counted in HandleBedOnBedCleaned.
					Bed.OnBedCleaned += HandleBedOnBedCleaned;
					nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL3_8, SAY_TIME);
					break;
				
			case 9:
					nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL3_9, SAY_TIME);
					Invoke("NextStep", 6);
					break;				
			}
			
			return true;
		}
		
		return false;
	}

	private void HandlePatientOnPatientGivenCure(Patient patient)
	{
		// Restores the healing that HandleWaitingRoomOnPatientSpawned set to zero, so only cured
		// patients recover, at 0.1 per period.
		patient.medicine[0].periodicHealAmount = .1f;
	}

	private void HandleBedOnBedCleaned(Bed bed)
	{
		// Events in other steps are ignored, so only cleanings during step 8 count toward the two.
		if (Step == 8)
		{
			bedCleanedCount++;
			if (bedCleanedCount == 2)
			{
				Bed.OnBedCleaned -= HandleBedOnBedCleaned;
				NextStep();
			}
		}
	}
	
	//--- Place, Checkup, Place, Checkup ...
	
	#region patient/place listeners
	private void HandlePatientOnPatientPlacedInBed(Patient patient, Bed bed)
	{
		// Placements outside step 2 are ignored; placeCount is also read later by the checkup
		// handler to choose its jump.
		if (Step == 2)
		{
			placeCount++;
			bed.StopPulsate(true);
			
			// both patients were placed so move to next step
			if (placeCount == 2)
			{
				Patient.OnPatientPlacedInBed -= HandlePatientOnPatientPlacedInBed;
				nurse.SayInterrupt();
				NextStep();
			}
		}
	}
	
	private void HandlePatientOnPatientCheckedUp(Patient patient)
	{
		if (Step == 4 || Step == 6)
		{
			// checkupCount is reset to 0 once it reaches 2, so steps 4 and 6 each count their own
			// pair.
			checkupCount++;
			// both patients were checked up so move to next step
			if (checkupCount == 2)
			{
				checkupCount = 0;
				
				Patient.OnPatientCheckedUp -= HandlePatientOnPatientCheckedUp;
				nurse.SayInterrupt();
				
				// check up before placing them - go forward 3 steps to avoid making the player check them
				// up a second time
				if (placeCount == 2)
				{
					// Example: after two placements in step 2, placeCount is 2, so two checkups in
					// step 4 move Step from 4 to 7, skipping 5 and 6; two checkups in step 6 move
					// it to 7 and reset placeCount to 0.
					if (Step == 4)
					{
						Step += 3;
					}
					else
					{
						Step += 1;
						placeCount = 0;
					}
				}
				else
				{
					// Without two placements, step 6 falls back to 5 and step 4 moves on to 5.
					if (Step == 6)
						Step -= 1;
					else
						Step += 1;
				}
			}
		}
	}
	#endregion
}
