using System.Text;
using UnityEngine;

/// <summary>
/// The clock in the top of the UI.
/// </summary>
public class Clock : UserInterfaceObject
{
	/// <summary>
	/// The panel manager.
	/// </summary>
	public UIPanelManager panelManager;
	/// <summary>
	/// The stub panel.
	/// </summary>
	public UIPanel stubPanel;
	/// <summary>
	/// The panel.
	/// </summary>
	public UIPanel panel;
	
	/// <summary>
	/// The text.
	/// </summary>
	public SpriteText text;
	/// <summary>
	/// The sheet renderer.
	/// </summary>
	public MeshRenderer sheetRenderer;
	/// <summary>
	/// The sign renderer.
	/// </summary>
	public MeshRenderer signRenderer;
	/// <summary>
	/// The tutorial sign renderer.
	/// </summary>
	public MeshRenderer tutorialSignRenderer;
	
	/// <summary>
	/// The counts up.
	/// </summary>
	private bool countsUp = false;
	/// <summary>
	/// The minute.
	/// </summary>
	private int min;
	/// <summary>
	/// The second.
	/// </summary>
	private int sec;
	/// <summary>
	/// The reference y of the sheet renderer.
	/// </summary>
	private float refy;
	/// <summary>
	/// The ttl.
	/// </summary>
	private float ttl;
	/// <summary>
	/// The adjust.
	/// </summary>
	private float adjust;
	/// <summary>
	/// The sheet.
	/// </summary>
	private Material sheet;
	
	StringBuilder stringBuilder = new StringBuilder();
	Vector2 textureOffset = Vector2.zero;
	
	/// <summary>
	/// Caches the starting texture offset so each day can reset the sheet to it.
	/// </summary>
	protected override void Awake() {
		base.Awake();
		if(sheetRenderer) {
			sheet = sheetRenderer.material;
			refy = sheet.mainTextureOffset.y;
			textureOffset.y = refy;
		}
		
		// Subscribed in Awake and removed in OnDestroy, so show and hide still work while the
		// clock is disabled.
		EndOfDayUI.OnEndOfDayUIShown += OnEndOfDayUIShown;
		EndOfDayUI.OnEndOfDayUIHidden += OnEndOfDayUIHidden;
	}
	
	void OnDestroy() {
		EndOfDayUI.OnEndOfDayUIShown -= OnEndOfDayUIShown;
		EndOfDayUI.OnEndOfDayUIHidden -= OnEndOfDayUIHidden;
	}

	void OnEnable()
	{
		DayManager.OnDayClockSecondTick += HandleDayManagerOnDayClockSecondTick;
		DayManager.OnDayClockBegan      += HandleDayManagerOnDayClockBegan;
		DayManager.OnDayClockEnded      += HandleDayManagerOnDayClockEnded;
		DayManager.OnDayClockSet        += HandleDayManagerOnClockSet;
	}
	
	void OnDisable()
	{
		DayManager.OnDayClockSecondTick -= HandleDayManagerOnDayClockSecondTick;
		DayManager.OnDayClockBegan      -= HandleDayManagerOnDayClockBegan;
		DayManager.OnDayClockEnded      -= HandleDayManagerOnDayClockEnded;
		DayManager.OnDayClockSet        -= HandleDayManagerOnClockSet;
	}
	
	/// <summary>
	/// Show this ui item.
	/// </summary>
	public virtual void Show()
	{
		// Hide swaps to the stub panel, and this brings the full clock back.
		panelManager.BringIn(panel);
	}
	
	/// <summary>
	/// Hide this ui item.
	/// </summary>
	public virtual void Hide()
	{
		panelManager.BringIn(stubPanel);
	}
	
	/// <summary>
	/// Gets or sets a value indicating whether this clock counts up.
	/// </summary>
	/// <value>
	/// <c>true</c> if counts up; otherwise, <c>false</c>.
	/// </value>
	public bool CountsUp
	{
		get { return countsUp; }
		set { countsUp = value; }
	}
	
	void OnEndOfDayUIShown ()
	{
		Hide();
	}
	
	void OnEndOfDayUIHidden ()
	{
		Show();
	}
	
	void HandleDayManagerOnClockSet (DayManager dayManager)
	{
		// Shows the time remaining, e.g. 300 per day with 125 elapsed gives 175 s, shown as 2:55.
		var dif = dayManager.secondsPerDay - dayManager.TotalSeconds;
		min = dif / 60;
		sec = dif - 60 * min;
		SetText();
	}
	
	/// <summary>
	/// Handles the day clock began event.
	/// Sets the clock's direction and resets the minutes and seconds.
	/// </summary>
	void HandleDayManagerOnDayClockBegan(DayManager dayManager)
	{
		signRenderer.enabled  = false;
		text.renderer.enabled = true;
		
		if(countsUp) {
			// Counting up starts from 0:00 and leaves the sheet untouched.
			ttl = min = sec = 0;
		} else {
			ttl = dayManager.secondsPerDay;
			// Each tick lowers the sheet by 0.5/ttl, so over the whole day it moves half the
			// texture. For example, 300 s gives about 0.00167 per tick.
			adjust = 0.5f / ttl;
			if(sheet)
			{
				textureOffset.y = refy;
				sheet.mainTextureOffset = textureOffset;
			}
			min = (int)(ttl / 60);
			// Splits the total into minutes and seconds, e.g. 150 gives 2:30.
			sec = (int)ttl - 60 * min;
		}
		
		SetText();
	}
	
	/// <summary>
	/// Handles the day clock ended event.
	/// Shows the sign and hides the text.
	/// </summary>
	void HandleDayManagerOnDayClockEnded(DayManager dayManager)
	{
		signRenderer.enabled  = true;
		text.renderer.enabled = false;
	}
	
	/// <summary>
	/// Handles the day clock second tick event.
	/// Increments or decrements the clock, lowers the sheet and calls SetText().
	/// </summary>
	void HandleDayManagerOnDayClockSecondTick(DayManager dayManager)
	{
		if(countsUp) {
			sec++;
			if(sec >= 60) {
				sec = 0;
				min++;
			}
		} else {
			// Countdown only: lowers the sheet one step per second.
			if(sheet)
			{
				textureOffset.y -= adjust;
				sheet.mainTextureOffset = textureOffset;
			}
			
			sec--;
			// Borrows a minute when the seconds go below zero. Nothing stops the minutes from
			// going negative.
			if(sec < 0) {
				sec = 59;
				min--;
			}
		}
		SetText();
	}
	
	void SetText()
	{
		stringBuilder.Length = 0;
		// Seconds are padded to two digits, so 2 minutes and 5 seconds shows as 2:05.
		stringBuilder.AppendFormat("{0}:{1:00}", min, sec);
		text.Text = stringBuilder.ToString();
	}
}
