using System;
using System.Collections.Generic;
using UnityEngine;
using NuGui;


/// <summary>
/// Base for a page of the interface; the menu manager pages it in with OnEnter and out with
/// OnLeave, and each call reports back to that manager.
/// </summary>
public abstract class NuGUIMenu : MonoBehaviour
{
	public NuGUIBackgroundProperties background;

	private List<NuGUIObject> children;
	private NuGUIMenuManager menuManager;
	private int index = 0;

	protected NuGUIManager guiManager;
	
	
	/// <summary>
	/// This method is called prior to the NuGUIManager becoming ready to serve instantiated GUI objects.
	/// It stores the guiManager and hides all child NuGUI objects of the menu.
	/// </summary>
	/// <param name="guiManager">NuGUIManager</param>
	protected virtual void OnGUISystemPreReady(NuGUIManager guiManager)
	{
		this.guiManager = guiManager;
		
		// Turn off all menu child nuGUI objects
		this.children = new List<NuGUIObject>(this.transform.childCount);
		// Only direct child transforms are scanned, so NuGUIObjects nested deeper are not in this
		// list and are reached only through their own children arrays.
		foreach(Transform t in this.transform)
		{
			NuGUIObject uio = t.GetComponent(typeof(NuGUIObject)) as NuGUIObject;
			if(uio != null)
			{
				this.children.Add(uio);
			}
		}
		
		// Hiding runs after the list is built, and each Visible setter also cascades to that
		// object's own children.
		foreach(NuGUIObject o in this.children)
			o.Visible = false;
	}

	public NuGUIMenuManager MenuManager
	{
		get { return this.menuManager; }
		set { this.menuManager = value; }
	}

	public NuGUIManager GUIManager
	{
		get { return this.guiManager; }
		set { this.guiManager = value; }
	}

	public Int32 Index
	{
		get { return this.index; }
		set { this.index = value; }
	}

	/// <summary>
	/// Sets the active state of this menu
	/// </summary>
	/// <param name='value'>
	/// True for on, False for off
	/// </param>
	public virtual void SetActive(bool value)
	{
		//Turn menu visuals on or off
		this.enabled = value;

		// Turn on the menu background if any
		if(this.background.menuBackground != null)
		{
			// A background must be assigned before SetActive is called, because
			// background.menuBackground is read without a null check on background.
			this.background.menuBackground.gameObject.active = value;

			if(value)
			{
				if(this.background.useSpecifiedBackgroundTexture)
					this.background.menuBackground.SetTexture(this.background.backgroundTexturePath);	
			}
		}
		
		//Recursively enable or disable all the child GameObjects
		this.gameObject.SetActiveRecursively(value);
		
		// And go through the private list of child NuGUIObjects and set visible
		foreach(NuGUIObject o in this.children)
			o.Visible = value;
	}

	/// <summary>
	/// Called by MenuManager to indicate this menu is being paged out.
	/// </summary>
	public virtual void OnLeave()
	{
		// Leaving runs Hide first and then deactivates, so an override of Hide still sees the menu
		// active.
		Hide(); // Call this instance's custom hide method, if any
	
		SetActive(false); // Turn off this instance's gameObject
		
		// Requires MenuManager to be set; a null manager throws here after the menu is already
		// hidden.
		this.menuManager.MenuHideComplete(this); // Notify menuManager that the menu is ready to leave
	}

	/// <summary>
	/// Called by MenuManager to indicate this menu is being paged in.
	/// </summary>
	public virtual void OnEnter()
	{
		// Entering activates first so that Show runs with the child objects already enabled and
		// visible.
		SetActive(true); // Turn on this instance's gameObject

		Show(); // Call this instance's custom show method, if any

		this.menuManager.MenuShowComplete(this); // Notify menuManager that the menu is ready to show
	}

	/// <summary>
	/// Called when menu is shown.  Put NuGUIMenu specific code in this function.
	/// </summary>
	public virtual void Show()
	{
	}

	/// <summary>
	/// Called when menu is hidden onlyu.  Put NuGUIMenu specific code in this function.
	/// </summary>
	public virtual void Hide()
	{
	}
}
