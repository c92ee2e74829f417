/*
 * Runs a thirteen-step tutorial on picking up trash and emptying the trash can. Initialize hides
 * UI, hooks patient spawn and cure events, takes TrashCan.instance, blocks pickup and spawns
 * twenty pieces of trash up front; OnStep then plays one nurse line per step. Pickup is enabled at
 * steps 5 and 9, and the steps end after four pieces are picked up in step 5, one emptying in step
 * 6 and two emptyings in step 9, counted in trashBitCnt and trashCnt. Both player types start
 * frozen, and the nurse is freed at step 6. Cleanup unsubscribes all handlers.
 */
using UnityEngine;

public class ScenarioTutorial6 : ScenarioBaseTutorial
{
	private const int NUM_STEPS = 13;
	private const int NUM_TRASH_PIECES_TO_SPAWN = 20;
	TrashCan trashCan;
	
	private int trashBitCnt;
	private int trashCnt;
	
	public ScenarioTutorial6()
	{
	}
	
	//the part of the tutorial where you're instructed how to play
	public override void Initialize()
	{
		finalStep = NUM_STEPS;
		
		// entry gate flag
		gloryFlag = 5;
		toWelcomeValue = 8;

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
		
		trashCan = TrashCan.instance;
		
		// Pickup is blocked until step 5, so the player cannot clear trash during the first four
		// timed steps.
		trashCan.canPickupBits = false;
		// All 20 pieces are spawned here; no step spawns more.
		for (int c = 0; c < NUM_TRASH_PIECES_TO_SPAWN; c++)
		{
			trashCan.SpawnTrash();
		}
	}

	public override void Cleanup()
	{
		base.Cleanup();
		
		WaitingRoom.OnPatientSpawned -= HandleWaitingRoomOnPatientSpawned;
		Patient.OnPatientGivenCure -= HandlePatientOnPatientGivenCure;
		TrashBit.OnTrashBitPickedUp -= HandleTrashBitOnTrashBitPickedUp;
		TrashCan.OnTrashCanEmptied -= HandleTrashCanOnTrashCanEmptied;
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
			// Any non-doctor player is treated as the nurse and stays frozen until step 6; the
			// doctor is never made responsive again in this tutorial.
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
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL6_1, SAY_TIME);
				// Invoke calls NextStep by name after 6 seconds.
				Invoke("NextStep", 6);
				break;
				
			case 2:
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL6_2, SAY_TIME);
				Invoke("NextStep", 6);
				break;
				
			case 3:
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL6_3, SAY_TIME);
				Invoke("NextStep", 6);
				break;

			case 4:
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL6_4, SAY_TIME);
				Invoke("NextStep", 6);
				break;
				
			case 5:
				trashCan.canPickupBits = true;
				
				// Four pickups during step 5 end that step.
				TrashBit.OnTrashBitPickedUp += HandleTrashBitOnTrashBitPickedUp;
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL6_5, SAY_TIME);
				break;
				
			case 6:
				nurse.Responsive = true;
			
				// Emptying the can during step 6 ends the step, and the handler then disables
				// pickup again.
				trashCan.PulsateForce();
				TrashCan.OnTrashCanEmptied += HandleTrashCanOnTrashCanEmptied;
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL6_6, SAY_TIME);
				break;
				
			case 7:
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL6_7, SAY_TIME);
				Invoke("NextStep", 6);
				break;
				
			case 8:
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL6_8, SAY_TIME);
				Invoke("NextStep", 6);
				break;

			case 9:
				// Pickup, which was turned off after step 6's emptying, is turned back on for step
				// 9, which needs two emptyings.
				trashCan.canPickupBits = true;
			
				TrashCan.OnTrashCanEmptied += HandleTrashCanOnTrashCanEmptied;
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL6_9, SAY_TIME);
				break;
				
			case 10:
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL6_10, SAY_TIME);
				Invoke("NextStep", 6);
				break;
				
			case 11:
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL6_11, SAY_TIME);
				Invoke("NextStep", 6);
				break;
				
			case 12:
				nurse.Say(LocalizedTags.Text.T_SCN_TUTORIAL6_12, SAY_TIME);
				Invoke("NextStep", 6);
				break;
			}
			
			return true;
		}
		
		return false;
	}

	#region listeners
	private void HandleTrashBitOnTrashBitPickedUp()
	{
		// Example: the fourth pickup in step 5 brings trashBitCnt to 4, which unsubscribes the
		// handler and advances; pickups at other steps leave the counter untouched.
		if (Step == 5)
		{
			trashBitCnt++;
			if (trashBitCnt == 4)
			{
				TrashBit.OnTrashBitPickedUp -= HandleTrashBitOnTrashBitPickedUp;
				nurse.SayInterrupt();
				NextStep();
			}
		}
	}
	
	private void HandleTrashCanOnTrashCanEmptied(TrashCan trashCan)
	{
		// The parameter hides the trashCan field, so canPickupBits is cleared on the can passed by
		// the event.
		if (Step == 6)
		{
			TrashCan.OnTrashCanEmptied -= HandleTrashCanOnTrashCanEmptied;
			trashCan.canPickupBits = false;
			nurse.SayInterrupt();
			NextStep();
		}
		else if (Step == 9)
		{
			// The step-6 emptying was never added to trashCnt, so it starts at 0 here and the
			// handler stays subscribed until the second emptying in step 9.
			trashCnt++;
			if (trashCnt == 2)
			{
				TrashCan.OnTrashCanEmptied -= HandleTrashCanOnTrashCanEmptied;
				nurse.SayInterrupt();
				NextStep();
			}
		}
	}
	#endregion
}
