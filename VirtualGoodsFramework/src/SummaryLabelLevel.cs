/*
 * Shows "Level N" for the current level, filled on enable and updated on each level-up event.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteText))]
public class SummaryLabelLevel : MonoBehaviour
{
	private SpriteText label;
	
	private void Awake()
	{
		label = GetComponent(typeof(SpriteText)) as SpriteText;
	}
	
	private void OnEnable()
	{
		GameManager.OnLeveledUp += HandleGameManagerOnLeveledUp;
		HandleGameManagerOnLeveledUp(GameManager.instance.Level);
	}
	
	private void OnDisable()
	{
		GameManager.OnLeveledUp -= HandleGameManagerOnLeveledUp;
	}
	
	private void HandleGameManagerOnLeveledUp(int value)
	{
		// A value of 3 gives "Level 3".
		label.Text = "Level " + value;

	}
}
