/*
 * Shows XP progress, filled on enable and updated on each XP change while enabled.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteText))]
public class SummaryLabelXP : MonoBehaviour
{
	private SpriteText label;
	
	private void Awake()
	{
		label = GetComponent(typeof(SpriteText)) as SpriteText;
	}


	private void OnEnable()
	{
		GameManager.OnXPChanged += HandleGameManagerOnXPChanged;
		HandleGameManagerOnXPChanged(GameManager.instance.XP);
	}
	
	private void OnDisable()
	{
		GameManager.OnXPChanged -= HandleGameManagerOnXPChanged;
	}
	
	private void HandleGameManagerOnXPChanged(int value)
	{
		// NeededXP is read afresh on each call. With 120 XP and 300 needed, the label shows "120 /
		// 300".
		label.Text = value + " / " + GameManager.instance.NeededXP;
	}

}
