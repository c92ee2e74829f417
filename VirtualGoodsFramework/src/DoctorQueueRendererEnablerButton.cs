/*
 * Shows the doctor's queue state on a toggle button and, when pressed, flips it, sets the nurse
 * button to off, and toggles the player queue.
 */
using UnityEngine;

[RequireComponent(typeof(UIStateToggleBtn))]
public class DoctorQueueRendererEnablerButton : MonoBehaviour
{
	public PlayerQueueController playerQueueController;
	
	public NurseQueueRendererEnablerButton nurseQueueRendererEnablerButton;

	UIStateToggleBtn button;
	
	private bool isOn = false;

	void Awake()
	{
		button = GetComponent<UIStateToggleBtn>();
	}

	void OnEnable()
	{
		Doctor doctor = Doctor.instance;

		if (doctor)
		{
			if (!doctor.hasQueue)
			{
				// State 2 marks a doctor without a queue; otherwise the state follows isOn.
				button.SetToggleState(2);
			}
			else
			{
				button.SetToggleState(isOn ? 1 : 0);
			}
		}
	}
	
	public void DisplayAsOff()
	{
		isOn = false;
		
		button.SetToggleState(0);
	}

	void OnButtonPressed()
	{
		isOn = !isOn;
		
		nurseQueueRendererEnablerButton.DisplayAsOff();
		
		playerQueueController.ToggleForDoctor();
	}
}
