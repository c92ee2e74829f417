/*
 * Runs a thirteen-step tutorial about the gift rack, in which the player places a patient, uses
 * the GiftMachine found at start-up, hands gifts to beds and then cleans a bed. Initialize hides
 * UI and hooks patient spawn and cure events. The player-spawn override freezes both the doctor
 * and the nurse, and OnStep frees them at the steps that need them. Timed steps advance after six
 * seconds, while steps 6, 7, 8, 10 and 11 each wait for an event handler that checks Step,
 * unsubscribes, cuts the nurse short and calls NextStep. Cleanup unsubscribes every handler.
 */
using UnityEngine;

public class ScenarioTutorial5 : ScenarioBaseTutorial
{
	private const int NUM_STEPS = 13;
	GiftMachine newspaperRack;

	//the part of the tutorial where you're instructed how to play
	public override void Initialize()
	{
		finalStep = NUM_STEPS;
		
		// entry gate flag
		gloryFlag = 4;
		toWelcomeValue = 7;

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

		WaitingRoom.OnPatientSpawned += HandleWaitingRoomOnPatientSpawned;
		Patient.OnPatientGivenCure += HandlePatientOnPatientGivenCure;
		
		// FindObjectOfType returns the first active GiftMachine or null; steps 5 to 10 need it to
		// be non-null.
		newspaperRack = FindObjectOfType(typeof(GiftMachine)) as GiftMachine;
	}

	public override void Cleanup()
	{
		base.Cleanup();
		
		WaitingRoom.OnPatientSpawned -= HandleWaitingRoomOnPatientSpawned;
		Patient.OnPatientGivenCure -= HandlePatientOnPatientGivenCure;
		Patient.OnPatientPlacedInBed -= HandlePatientOnPatientPlacedInBed;
		Machine.OnMachineDoneUsing -= HandleGiftMachineOnMachineDoneUsing;
		Bed.OnBedGivenGift -= HandleBedOnBedGivenGift;
		Bed.OnBedCleaned -= HandleBedOnBedCleaned;
	}
	
	protected override void HandlePlayerOnPlayerSpawned(Player player, Player.PlayerType playerType)
	{
		base.HandlePlayerOnPlayerSpawned(player, playerType);
		
		if (playerType == Player.PlayerType.Doctor)
		{
			doctor.Responsive = false;
		}
		else
		{
			// Any player type other than Doctor is treated as the nurse and stays frozen until
			// step 7.
			nurse.Responsive = false;
		}
	}

	private void HandleWaitingRoomOnPatientSpawned(Patient patient)
	{
		// turn off patient talk
		patient.talkative = false;
		
		// stop health and damage decreases
		patient.Health = .5f;
		patient.illness.damage = 0;
		// New patients keep half health, with no damage or healing, until cured; medicine must
		// have at least one entry.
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
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL5_1, SAY_TIME);
				Invoke("NextStep", 6);
				break;
				
			case 2:
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL5_2, SAY_TIME);
				Invoke("NextStep", 6);
				break;
				
			case 3:
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL5_3, SAY_TIME);
				Invoke("NextStep", 6);
				break;
				
			case 4:
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL5_4, SAY_TIME);
				Invoke("NextStep", 6);
				break;
				
			case 5:
				// The rack pulses during this timed step to point it out, and stops pulsing at
				// step 6.
				newspaperRack.PulsateForce();
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL5_5, SAY_TIME);
				Invoke("NextStep", 6);
				break;
				
			case 6:
				newspaperRack.StopPulsate();
				
				waitingRoom.SpawnPatient("headache");
				
				// Placing the one spawned patient in any bed ends step 6.
				Patient.OnPatientPlacedInBed += HandlePatientOnPatientPlacedInBed;
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL5_6, SAY_TIME);
				break;
				
			case 7:
				nurse.Responsive = true;
				
				newspaperRack.PulsateForce();
				// Any Machine that finishes being used ends step 7, not only newspaperRack.
				Machine.OnMachineDoneUsing += HandleGiftMachineOnMachineDoneUsing;
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL5_7, SAY_TIME);
				break;
				
			case 8:
				newspaperRack.StopPulsate();
				Bed.OnBedGivenGift += HandleBedOnBedGivenGift;
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL5_8, SAY_TIME);
				break;
				
			case 9:
				// The nurse is frozen during the timed explanation in step 9 and freed again in
				// step 10.
				nurse.Responsive = false;
			
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL5_9, SAY_TIME);
				Invoke("NextStep", 6);
				break;
				
			case 10:
				nurse.Responsive = true;
			
				newspaperRack.PulsateForce();
				// The gift handler removed itself at step 8, so step 10 subscribes it again.
				Bed.OnBedGivenGift += HandleBedOnBedGivenGift;
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL5_10, SAY_TIME);
				break;

			case 11:
				// The doctor first becomes controllable here, for the bed cleaning.
				doctor.Responsive = true;
			
				Bed.OnBedCleaned += HandleBedOnBedCleaned;
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL5_11, SAY_TIME);
				break;
				
			case 12:
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL5_12, SAY_TIME);
				Invoke("NextStep", 6);
				break;
			}
			
			return true;
		}
		
		return false;
	}

	#region listeners
	private void HandlePatientOnPatientPlacedInBed(Patient patient, Bed bed)
	{
		if (Step == 6)
		{
			bed.StopPulsate(true);
			
			Patient.OnPatientPlacedInBed -= HandlePatientOnPatientPlacedInBed;
			nurse.SayInterrupt();
			NextStep();
		}
	}
	
	private void HandleGiftMachineOnMachineDoneUsing(Machine machine)
	{
		if (Step == 7)
		{
			Machine.OnMachineDoneUsing -= HandleGiftMachineOnMachineDoneUsing;
			nurse.SayInterrupt();
			NextStep();
		}
	}
	
	private void HandleBedOnBedGivenGift(Bed bed)
	{
		if (Step == 8 || Step == 10)
		{
			// Only the step-8 gift stops the bed's pulsing; both steps unsubscribe and advance.
			if (Step == 8)
			{
				bed.StopPulsate(true);
			}
			
			Bed.OnBedGivenGift -= HandleBedOnBedGivenGift;
			nurse.SayInterrupt();
			NextStep();
		}
	}
	
	private void HandleBedOnBedCleaned(Bed bed)
	{
		// Cleanings outside step 11 are ignored.
		if (Step == 11)
		{
			Bed.OnBedCleaned -= HandleBedOnBedCleaned;
			nurse.SayInterrupt();
			NextStep();
		}
	}
	#endregion
}
