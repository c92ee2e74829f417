/*
 * Lets the player switch analytics on or off, keeping the choice in PlayerPrefs and showing
 * localized text that matches the current state. OnEnable reads the stored flag, the button
 * handler flips it, informs AnalyticsFacilitator and refreshes both labels, and OnDisable writes
 * the flag back and saves. Awake disables the component and destroys its game object.
 */
using UnityEngine;
using static LocalizedTags;

public class AnalyticsSettings : MonoBehaviour
{
	private const string PREFS_KEY = "analytics-preference";

	// ----------------------------------------------------------
	// References to external objects and properties
	// ----------------------------------------------------------
	public SpriteText descriptionText;
	public LocalizedTags.Text tagDescriptionWhenEnabled;
	public LocalizedTags.Text tagDescriptionWhenDisabled;

	public SpriteText buttonText;
	public LocalizedTags.Text tagButtonWhenEnabled;
	public LocalizedTags.Text tagButtonWhenDisabled;

	// ----------------------------------------------------------
	// Internal object implementation
	// ----------------------------------------------------------
	private bool analyticsIsEnabled;

	private void Awake()
	{
		enabled = false;
		Destroy( gameObject );
	}

	private void OnEnable()
	{
		// A missing key defaults to 1, so analytics start enabled; any stored value other than 1
		// reads as disabled.
		analyticsIsEnabled = PlayerPrefs.GetInt( PREFS_KEY, 1 )==1;
		UpdateText();
	}
	
	private void OnDisable()
	{
		// persist analytics setting
		PlayerPrefs.SetInt( PREFS_KEY, analyticsIsEnabled?1:0 );
		PlayerPrefs.Save();
	}

	private void OnAnalyticsButtonPressed()
	{
		AnalyticsFacilitator af = AnalyticsFacilitator.instance;
		analyticsIsEnabled = !analyticsIsEnabled;

		// The disable event is logged before Enable(false) is called, while the facilitator is
		// still enabled.
		if ( !analyticsIsEnabled ) af.LogEvent( "analytics_disabled" );
		af.Enable( analyticsIsEnabled );

		UpdateText();
	}

	private void UpdateText()
	{
		LocalizationManager lm = LocalizationManager.instance;

		if ( analyticsIsEnabled )
		{
			descriptionText.Text = lm.Get( tagDescriptionWhenEnabled );
			buttonText.Text = lm.Get( tagButtonWhenEnabled );
		}
		else
		{
			descriptionText.Text = lm.Get( tagDescriptionWhenDisabled );
			buttonText.Text = lm.Get( tagButtonWhenDisabled );
		}
	}
}
