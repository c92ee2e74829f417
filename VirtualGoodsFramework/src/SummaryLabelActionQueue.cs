/*
 * Shows how many actions one player type has queued. When a HospitalManager exists on enable, it
 * subscribes to the three queue events and reads the initial count from Doctor or Nurse. Otherwise
 * it shows "not available". Events for the other player type are ignored, so a doctor label never
 * shows the nurse count.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteText))]
public class SummaryLabelActionQueue : MonoBehaviour
{
	public Player.PlayerType playerType;
	
	private SpriteText label;
	
	private void Awake()
	{
		label = GetComponent(typeof(SpriteText)) as SpriteText;
	}
	
	private void OnEnable()
	{
		HospitalManager hm = HospitalManager.instance;
		if(hm != null)
		{
			// Subscribes only when a hospital manager exists, so without one the label stays on
			// "not available".
			Player.OnPlayerActionPushedToQueue += HandlePlayerOnPlayerActionPushedToQueue;
			Player.OnPlayerActionQueueCleared += HandlePlayerOnPlayerActionQueueCleared;
			Player.OnPlayerActionRemovedFromQueue += HandlePlayerOnPlayerActionRemovedFromQueue;

			switch(playerType)
			{
			case Player.PlayerType.Doctor:
				if(Doctor.instance != null)
				{
					label.Text = Doctor.instance.QueueCount + " actions queued";
				}
				break;
			case Player.PlayerType.Nurse:
				if(Nurse.instance != null)
				{
					label.Text = Nurse.instance.QueueCount + " actions queued";
				}
				break;
			}
		}
		else
		{
			label.Text = "not available";
		}
	}
	
	private void HandlePlayerOnPlayerSpawned(Player player, Player.PlayerType type)
	{
	}
	
	/// <summary>
	/// Removing handlers that were never added does nothing, so this is fine even after the "not
	/// available" path.
	/// </summary>
	private void OnDisable()
	{
		Player.OnPlayerActionPushedToQueue -= HandlePlayerOnPlayerActionPushedToQueue;
		Player.OnPlayerActionQueueCleared -= HandlePlayerOnPlayerActionQueueCleared;
		Player.OnPlayerActionRemovedFromQueue -= HandlePlayerOnPlayerActionRemovedFromQueue;
	}
	
	private void HandlePlayerOnPlayerActionRemovedFromQueue (Player player, Player.PlayerType type)
	{
		if(type == playerType)
		{
			label.Text = player.QueueCount + " actions queued";
		}
	}
	
	private void HandlePlayerOnPlayerActionQueueCleared (Player player, Player.PlayerType type)
	{
		if(type == playerType)
		{
			// Writes a literal zero instead of reading the player's count.
			label.Text = "0 actions queued";
		}
	}
	
	private void HandlePlayerOnPlayerActionPushedToQueue (Player player, Player.PlayerType type)
	{
		if(type == playerType)
		{
		    label.Text = player.QueueCount + " actions queued";
		}
	}

}
