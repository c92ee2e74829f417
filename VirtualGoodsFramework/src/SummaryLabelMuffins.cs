/*
 * Shows the muffin count, read once on each enable.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteText))]
public class SummaryLabelMuffins : MonoBehaviour
{
	private SpriteText label;
	
	private void Awake()
	{
		label = GetComponent(typeof(SpriteText)) as SpriteText;
	}
	
	private void OnEnable()
	{
		// No event is watched, so the count does not change until the object is enabled again.
		label.Text = GameManager.instance.Muffins.ToString();
		
	}
}
