/*
 * Toggles the nurse's queue display: a press flips isOn, makes the doctor button show off, and
 * asks the queue controller to toggle for the nurse. On enable the button shows state 2 when the
 * nurse has no queue, otherwise 1 or 0 from isOn.
 */
using UnityEngine;

[RequireComponent( typeof(UIStateToggleBtn) ) ]
public class NurseQueueRendererEnablerButton : MonoBehaviour
{
	public PlayerQueueController playerQueueController;
	public DoctorQueueRendererEnablerButton doctorQueueRendererEnablerButton;

	private UIStateToggleBtn button;
	private bool isOn;

	private void Awake()
	{
		button = GetComponent<UIStateToggleBtn>();
	}

	private void OnEnable()
	{
		Nurse nurse = Nurse.instance;
		if ( nurse )
		{
			if ( !nurse.hasQueue )
			{
				button.SetToggleState( 2 );
			}
			else
			{
				button.SetToggleState( isOn ? 1 : 0 );
			}
		}
	}

	public void DisplayAsOff()
	{
		isOn = false;
		button.SetToggleState( 0 );
	}

	private void OnButtonPressed()
	{
		isOn = !isOn;

		doctorQueueRendererEnablerButton.DisplayAsOff();
		playerQueueController.ToggleForNurse();
	}
}
