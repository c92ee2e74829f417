/*
 * Shows the game currency, subscribing while enabled and filling the label at once from
 * GameManager.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteText))]
public class SummaryLabelCoins : MonoBehaviour
{
	private SpriteText label;
	
	private void Awake()
	{
		label = GetComponent(typeof(SpriteText)) as SpriteText;
	}

	private void OnEnable()
	{
		GameManager.OnCurrencyChanged += this.HandleGameManagerOnCoinsChanged;
		// Called directly so the label is correct before any change event arrives.
		HandleGameManagerOnCoinsChanged(GameManager.instance.Currency);
	}
	
	private void OnDisable()
	{
		GameManager.OnCurrencyChanged -= this.HandleGameManagerOnCoinsChanged;
	}
	
	private void HandleGameManagerOnCoinsChanged(int value)
	{
		label.Text = value.ToString();
	}
}
