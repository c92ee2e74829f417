/*
 * Shows hospital cleanliness as a whole percentage, updated on each change event while enabled.
 * Without a HospitalManager it shows "not available" and does not subscribe.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteText))]
public class SummaryLabelCleanliness : MonoBehaviour
{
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
			HospitalManager.OnCleanlinessChanged += HandleHospitalManagerOnCleanlinessChanged;
			// Fills the label at once so it is correct before the first change event.
			HandleHospitalManagerOnCleanlinessChanged(HospitalManager.instance.Cleanliness);
		}
		else
		{
			label.Text = "not available";
		}

	}
	
	private void OnDisable()
	{
		HospitalManager.OnCleanlinessChanged -= HandleHospitalManagerOnCleanlinessChanged;
	}
	
	private void HandleHospitalManagerOnCleanlinessChanged(float value)
	{
		// The cast truncates, so 0.876 shows as "87%" and 1.0 as "100%".
		int cleanliness = (int)(value * 100);
		label.Text = cleanliness + "%";
	}
}
