/*
 * Maps the three-state toggle to which characters respond: state 0 both, 1 the doctor only, 2 the
 * nurse only.
 */
using UnityEngine;

[RequireComponent( typeof(UIStateToggleBtn) ) ]
public class MovementControlButton : MonoBehaviour
{
	private UIStateToggleBtn button;

	private void Awake()
	{
		button = GetComponent<UIStateToggleBtn>();
	}

	private void OnButtonPressed()
	{
		Debug.Log( "OnButtonPressed" );

		// Any other state number changes nothing.
		switch( button.StateNum )
		{
		case 0:
			Nurse.instance.Responsive = true;
			Doctor.instance.Responsive = true;
			break;
		case 1:
			Nurse.instance.Responsive = false;
			Doctor.instance.Responsive = true;
			break;
		case 2:
			Nurse.instance.Responsive = true;
			Doctor.instance.Responsive = false;
			break;
		}
	}
}
