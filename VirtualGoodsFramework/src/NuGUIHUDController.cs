/*
 * Base for HUD screens that switch a sprite sheet and their child objects on and off together
 * through Enabled. Awake finds the sheet, then Awake or Start may switch the controller off, as
 * disableWhen says. Enabling a controller can switch off every controller listed in
 * hudControllers, and subclasses react through OnEnabled and OnDisabled.
 */
using UnityEngine;
using System;

public abstract class NuGUIHUDController : MonoBehaviour
{	
	public enum DisableWhen { None = 0, Start = 1, Awake = 2 };
	
	public NuGUISpriteSheet				spriteSheet;
	public NuGUIHUDController.DisableWhen	disableWhen;
	public HUDControllerDefinition[]	hudControllers;
	public bool							disableOtherControllersWhenEnabled = true;
	
	protected virtual void Awake ()
	{
		// An assigned sheet takes priority; otherwise the first NuGUISpriteSheet found on this
		// object or its children is used.
		if ( spriteSheet == null )
		{
			spriteSheet = gameObject.GetComponentInChildren ( typeof ( NuGUISpriteSheet ) ) as NuGUISpriteSheet;
		}
		
		if ( spriteSheet == null )
		{
			Debug.LogError ( "HUD controller unable to locate a NuGUISpriteSheet: functionality is now <undefined>" );
		}
		
		if ( disableWhen == NuGUIHUDController.DisableWhen.Awake )
		{
			Enabled = false;
		}
	}
		
	protected virtual void Start ()
	{
		if ( disableWhen == NuGUIHUDController.DisableWhen.Start )
		{
			Enabled = false;
		}
	}
	
	public virtual void Initialize () 
	{	
	}
	
	public bool Enabled
	{
		get { return enabled; }
		set
		{
			// Acting only on a change means setting false on a controller that is already off does
			// nothing. The cascade below only sets false, so it does not itself switch off any
			// further controllers.
			if ( enabled != value )
			{
				//Activate or deactivate the children of this behaviour's game object
				foreach ( Transform child in transform )
				{
					child.gameObject.SetActiveRecursively ( value );
				}
				
				// The flag is set before OnEnabled or OnDisabled runs, so the hooks already see
				// the new Enabled value.
				enabled = value;
				
				spriteSheet.enabled = value;
				
				if ( spriteSheet.gameObject.renderer )
				{
					spriteSheet.gameObject.renderer.enabled = value;
				}
				
				if ( value )
				{
					if ( disableOtherControllersWhenEnabled ) 
					{
						foreach ( HUDControllerDefinition hc in hudControllers )
						{
							hc.Enabled = false;
						}
					}

					OnEnabled ();
				}
				else
				{
					OnDisabled ();
				}
			}
		}
	}
	
	protected virtual void OnEnabled () {}
	protected virtual void OnDisabled () {}
	
	public HUDControllerDefinition EnableControllerByName ( string name, bool enable )
	{
		foreach ( HUDControllerDefinition cd in hudControllers )
		{
			// Only the first definition with a matching name is changed; null means no name
			// matched.
			if ( cd.name == name )
			{
				cd.controller.Enabled = enable;
				return cd;
			}
		}
		
		return null;
	}
}

[Serializable]
public class HUDControllerDefinition
{
	public string name;
	
	public NuGUIHUDController controller;
		
	public bool Enabled
	{
		get { return controller.Enabled; }
		set { controller.Enabled = value; }
	}
}
