/*
 * Shows "0" when a HospitalManager exists and "not available" otherwise. The text is set only on
 * enable.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteText))]
public class SummaryLabelContagion : MonoBehaviour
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
			label.Text = "0";
		}
		else
		{
			label.Text = "not available";
		}
	}
	
	private void OnDisable()
	{
	}
	
}
