/*
 * Keeps a character panel's level, XP label, XP bar, title, coin and muffin counts and skill-point
 * reminder in step with game events, through handlers that are subscribed only while the component
 * is enabled. The XP bar is a sprite whose frame index is XP divided by NeededXP, scaled to
 * numXPBars. A level-up starts a coroutine that drains the bar and refills it, and it sets
 * isAnimating so that XP events in the meantime leave the bar alone. The reminder flag is stored
 * in PlayerPrefs, so the reminder reappears on enable until skills change.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using VirtualGoodsFramework;

public class Character : UIBaseWithPanel
{
	public SpriteText titleText;
	public SpriteText levelText;
	public SpriteText xpText;
	
	public SpriteText coinsText;
	public GameObject coinIcon;
	
	public SpriteText muffinsText;
	public GameObject muffinIcon;
	
	public PackedSprite xpBarSprite;
	/// <summary>
	/// Frame count of the bar animation: a fill fraction times this value gives the frame index.
	/// </summary>
	public int numXPBars = 30;
	public PackedSprite skillPointsReminder;
	
	public GameObject openFeintObject;
	public GameObject gameCenterLeaderboardObject;
	public GameObject gameCenterAchievementsObject;
	public GameObject playHavenObject;
	
	GameManager gm;
	/// <summary>
	/// True while AnimateXPBarAtLevelUp runs: SetXPBar skips updates then, and further level-ups
	/// start no second drain.
	/// </summary>
	bool isAnimating;
	VirtualCurrency coins;
	VirtualCurrency muffins;
	
	/// <summary>
	/// Reused so each XP update formats "xp/needed" without allocating a new builder.
	/// </summary>
	StringBuilder xpBuilder = new StringBuilder();
	
	void Awake()
	{
		gm = GameManager.instance;
		
		// Looked up by name; the currency-change handler matches on the same two names.
		coins = VirtualGoodsManager.instance.FindCurrencyByName("coins");
		muffins = VirtualGoodsManager.instance.FindCurrencyByName("muffins");
		
		// OpenFeint and GameCenter are not available, so remove their menu buttons
		// and move the PlayHaven button into the freed place.
		if (playHavenObject != null && openFeintObject != null) {
			playHavenObject.transform.position = openFeintObject.transform.position;
		}
		if (openFeintObject != null) {
			Destroy(openFeintObject);
		}
		if (gameCenterLeaderboardObject != null) {
			Destroy(gameCenterLeaderboardObject);
		}
		if (gameCenterAchievementsObject != null) {
			Destroy(gameCenterAchievementsObject);
		}
	
	}
	
	void OnEnable()
	{
		GameManager.OnXPChanged         += HandleGameManagerOnXPChanged;
		GameManager.OnLeveledUp         += HandleGameManagerOnLeveledUp;
		GameManager.OnDoctorTitleChanged+= HandleDoctorOnTitleChanged;
		VirtualCurrency.OnVirtualCurrencyChange += HandleVirtualCurrencyOnVirtualCurrencyChange;
		SkillSelectionController.OnSkillsChanged += HandleOnSkillsChanged;
		
		// Refreshed on every enable because currency changes are not received while disabled.
		coinsText.Text   = coins.Amount.ToString();
		muffinsText.Text = muffins.Amount.ToString();
		
		// The flag is set to 1 at level-up and to 0 when skills change, so the reminder survives
		// the panel being hidden.
		if(skillPointsReminder && PlayerPrefs.GetInt("hh2-skillpointreminder", 0) == 1) {
			skillPointsReminder.renderer.enabled = true;
			skillPointsReminder.PlayAnim(0);
		}
		
	}
	void OnDisable()
	{
		GameManager.OnXPChanged         -= HandleGameManagerOnXPChanged;
		GameManager.OnLeveledUp         -= HandleGameManagerOnLeveledUp;
		GameManager.OnDoctorTitleChanged-= HandleDoctorOnTitleChanged;
		VirtualCurrency.OnVirtualCurrencyChange -= HandleVirtualCurrencyOnVirtualCurrencyChange;
		SkillSelectionController.OnSkillsChanged -= HandleOnSkillsChanged;
		// Deactivation stops running coroutines, so the level-up drain no longer owns the bar.
		isAnimating = false;
	}
	
	// Use this for initialization
	void Start ()
	{
		SetLevel(gm.Level);
		
		var dm = DataManager.instance;
		if(dm != null)
		{
			var id = dm.Player.GetMechanicsData("title");
			if(id.Length > 0)
			{
				var title = VirtualGoodsManager.instance.FindGoodByName(id);
				if(title != null) titleText.Text = title.displayName;
			}
		}
		
		coinsText.Text   = coins.Amount.ToString();
		muffinsText.Text = muffins.Amount.ToString();
		
		StartCoroutine(AnimateXPBarUp());
	}
	
	void OnEndOfDayUIHidden()
	{
		Show();
	}
	
	void HandleDoctorOnTitleChanged(string title)
	{
		titleText.Text = title;
	}
	
	void HandleVirtualCurrencyOnVirtualCurrencyChange(VirtualCurrency currency)
	{
		// The icon grows to 1.5x over 0.25s, and the second call, delayed 0.25s, shrinks it back
		// to 1x. Currencies with other names are ignored.
		if(currency.name == "muffins") {
			muffinsText.Text = currency.Amount.ToString();
			AnimateScale.Do(muffinIcon, 
				EZAnimation.ANIM_MODE.To,
				Vector3.one * 1.5f,
				EZAnimation.linear,
				0.25f);
			AnimateScale.Do(muffinIcon, 
				EZAnimation.ANIM_MODE.To,
				Vector3.one,
				EZAnimation.linear,
				0.25f,
				0.25f);
		} else if (currency.name == "coins") {
			coinsText.Text = currency.Amount.ToString();
			AnimateScale.Do(coinIcon, 
				EZAnimation.ANIM_MODE.To,
				Vector3.one * 1.5f,
				EZAnimation.linear,
				0.25f);
			AnimateScale.Do(coinIcon, 
				EZAnimation.ANIM_MODE.To,
				Vector3.one,
				EZAnimation.linear,
				0.25f,
				0.25f);
		}
	}
	
	IEnumerator AnimateXPBarUp()
	{
		// For example, 45 of 90 XP with 30 bars gives 0.5 * 30 = 15, so frames 0 to 14 play, one
		// every 0.05s.
		var pcnt = (float)gm.XP / (float)gm.NeededXP;
		var cnt = (int)(pcnt * numXPBars);
		
		for(int i = 0; i < cnt; i++)
		{
			yield return new WaitForSeconds(0.05f);
			xpBarSprite.PlayAnim(0, i);
		}
	}
	
	void HandleGameManagerOnXPChanged(int value)
	{
		SetXP(value);
		// While the level-up animation runs, this call does nothing; the animation reads gm.XP
		// itself when it finishes.
		SetXPBar(value, gm.NeededXP);
	}
	
	void HandleGameManagerOnLeveledUp(int value)
	{
		SetLevel(value);
		
		// Jumps to the full frame before the drain coroutine counts down.
		xpBarSprite.PlayAnim(0, numXPBars);
		
		if(skillPointsReminder) {
			skillPointsReminder.renderer.enabled = true;
			skillPointsReminder.PlayAnim(0);
			PlayerPrefs.SetInt("hh2-skillpointreminder", 1);
		}
		
		if(!isAnimating) {
			StartCoroutine(AnimateXPBarAtLevelUp());
		}
	}
	
	void HandleOnSkillsChanged()
	{
		if(skillPointsReminder) {
			skillPointsReminder.renderer.enabled = false;
			PlayerPrefs.SetInt("hh2-skillpointreminder", 0);
		}
	}
	
	void SetLevel(int value)
	{
		levelText.Text = value.ToString();
		// Redraws the XP label so it uses the current NeededXP.
		SetXP(gm.XP);
	}
	
	void SetXP(int value) 
	{
		if(gm.AtLevelCap)
		{
			xpText.Text = string.Empty;
		}
		else
		{
			// Setting Length to 0 clears the shared builder before reuse.
			xpBuilder.Length = 0;
			xpBuilder.AppendFormat("{0}/{1}", value, gm.NeededXP);
			xpText.Text = xpBuilder.ToString();
		}
	}
	
	void SetXPBar(int xp, int neededXP)
	{
		if(!isAnimating)
		{
			var pcnt = (float)xp / (float)neededXP;
			// The cast truncates: 10 of 30 XP with 30 bars gives frame 10, and 29.9 would also
			// give frame 29.
			xpBarSprite.PlayAnim (0, (int)(pcnt * numXPBars));
		}
	}
	
	void ResetXPBar()
	{
		StopCoroutine("AnimateXPBarAtLevelUp");
		xpBarSprite.PlayAnim(0, 0);
	}
	
	IEnumerator AnimateXPBarAtLevelUp()
	{
		isAnimating = true;
		// Counts down from numXPBars - 1 to 0, with 30 bars taking 1.5s. XP is read only
		// afterwards, so XP gained during the drain is included in the refill.
		var idx = numXPBars - 1;
		for(int i = idx; i >= 0; i--)
		{
			yield return new WaitForSeconds(0.05f);
			xpBarSprite.PlayAnim(0, i);
		}
		
		var pcnt = (float)gm.XP / (float)gm.NeededXP;
		var cnt = (int)(pcnt * numXPBars);
		
		xpBarSprite.PlayAnim(0, 0);
		for(int i = 0; i < cnt; i++)
		{
			yield return new WaitForSeconds(0.05f);
			xpBarSprite.PlayAnim(0, i);
		}
		isAnimating = false;
	}
}
