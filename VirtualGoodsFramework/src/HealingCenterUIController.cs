/*
 * Routes game events to the HUD. A checked email opens the unicorn mailer. A handled magazine
 * hides the buffs panel, character, clock and scoreboard, then shows the catalogue. Handlers are
 * subscribed in OnEnable and removed in OnDisable, and the page messages are forwarded to the
 * first CatologueCategory child.
 */
using UnityEngine;

public class HealingCenterUIController : MonoBehaviour 
{
	// buffs ui
	public BuffsUI buffsUI;
	public UIStateToggleBtn buttonBuffsToggle;
	
	// status
	public Character characterUI;
	public Clock clockUI;
	public Scoreboard scoreboardUI;

	// stationary
	public Unicornmailer unicornMailer;
	public Catologue catologue;

	private void OnEnable()
	{
		Computer.OnCheckedMail += HandleComputerOnCheckedMail;
		// The magazine subscription depends on catologue being assigned; the same test in
		// OnDisable keeps adding and removing paired as long as catologue is unchanged in between.
		if ( catologue ) Magazine.OnMagazineHandled += HandleOnMagazineHandled;
	}

	private void OnDisable()
	{
		Computer.OnCheckedMail -= HandleComputerOnCheckedMail;
		if ( catologue ) Magazine.OnMagazineHandled -= HandleOnMagazineHandled;
	}
	
	private void HandleComputerOnCheckedMail( EmailStruct email )
	{
		if ( unicornMailer!=null )
		{
			unicornMailer.ShowMailer( email );
		}
	}

	private void HandleOnMagazineHandled()
	{
		if ( catologue != null )
		{
			if ( buffsUI.gameObject.active )
			{
				buffsUI.gameObject.SetActiveRecursively( false );
				buttonBuffsToggle.gameObject.SetActiveRecursively( false );
			}

			characterUI.Hide();
			clockUI.Hide();
			scoreboardUI.Hide();
			catologue.Show();
		}
	}

	private void OnNextPage()
	{
		CatologueCategory c = base.GetComponentInChildren( typeof(CatologueCategory) ) as CatologueCategory;
		c.NextPage();
	}
	
	private void OnPreviousPage()
	{
		CatologueCategory c = base.GetComponentInChildren( typeof(CatologueCategory) ) as CatologueCategory;
		c.PreviousPage();
	}
}
