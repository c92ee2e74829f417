/*
 * Switches between a set of menus, one shown at a time, and keeps a stack of earlier menu indices
 * for going back. When a menu is already current, a switch takes two steps: SetMenu stores the
 * target in nextMenuIdx and calls OnLeave, and MenuHideComplete later makes the target current and
 * calls OnEnter. With no current menu, the target is entered at once. The Previous methods pop
 * stack entries and switch without pushing again. Initialize must run first, since it creates the
 * stack and gives each menu its index and manager.
 */
using System.Collections.Generic;
using UnityEngine;

public class NuGUIMenuManager : MonoBehaviour
{	
	public NuGUISpriteSheet spriteSheet;
	
	public NuGUIMenu[] menus;
	public int rootMenu;
	
	public bool selfSetRoot = false;
	
	public NuGUIMenuBackground defaultBackground = null;
	public string defaultBackgroundTexturePath;

	public int     loadingScreenIndex = -1;	
	public string  loadingDepotLevel = string.Empty;
	
	public bool dontDestroyOnLoad = false;
	
	/// <summary>
	/// Indices of menus that were left by a SetMenu call with stack set to true, newest last. It is
	/// null until Initialize runs.
	/// </summary>
	private List<int> menuStack;
	private int currentMenuIdx = -1;
	/// <summary>
	/// Target of a switch in progress, or -1 when there is none. SetMenu fills it and
	/// MenuHideComplete consumes it.
	/// </summary>
	private int nextMenuIdx = -1;

	private Dictionary<string, object> dataContainer = null;	
	
	void Awake()
	{	
		if(dontDestroyOnLoad)
			DontDestroyOnLoad(gameObject);
	}
	
	void OnGUISystemReady()
	{
		Initialize();
	}
	
	
	public void Initialize()
	{
		menuStack = new List<int>(menus.Length / 2);
					
		// Hide all menus
     	for(int i = 0; i < menus.Length; i++)
        {
			NuGUIMenu menu = menus[i];
          
            if(null != menu)
			{	
             	menu.MenuManager = this;
				menu.SetActive(false);
				menu.Index = i;

				// Menus flagged to use the shared background that have none of their own get
				// defaultBackground.
				if((null == menu.background.menuBackground) && (menu.background.useDefaultBackgroundObject))
					menu.background.menuBackground = defaultBackground;
			}	
        }
		
		if(defaultBackgroundTexturePath.Length > 0)
			defaultBackground.SetTexture(defaultBackgroundTexturePath);	
		
		// currentMenuIdx is still -1 at this point, so the root menu is entered directly, with no
		// leave step.
		if(selfSetRoot)
    		SetMenu(rootMenu, false);
		
		if(null == spriteSheet)
			spriteSheet = GetComponentInChildren(typeof(NuGUISpriteSheet)) as NuGUISpriteSheet;
	}

	public void Reset()
	{
		if(null != menuStack)
			menuStack.Clear();
		
		SetMenu(rootMenu, false, false);
	}
	
	public void Disable()
	{
		Reset();
		// CurrentMenu still names the menu shown before Reset, because the switch to the root only
		// completes in MenuHideComplete.
		CurrentMenu.OnLeave();
	}
	
	public void SetMenu(int idx)
	{
		SetMenu(idx, true);
	}
	
	public void SetMenu(int idx, bool fade)
	{
		SetMenu(idx, fade, true);
	}	
	
	public void SetMenu(int idx, bool fade, bool stack)
	{
		// Asking for the menu that is already current does nothing, and nothing is pushed. While a
		// switch is pending, currentMenuIdx still holds the old menu.
		if((menus.Length == 0) || (currentMenuIdx == idx))
			return;
		
		if(-1 != currentMenuIdx)
		{
		    if(stack)
				menuStack.Add(currentMenuIdx);
			
			nextMenuIdx = idx;        	
            menus[currentMenuIdx].OnLeave();     	
		}
		else
		{
			currentMenuIdx = idx;
			menus[currentMenuIdx].OnEnter();
		}	
		
		if(fade)
			Fade();
	}

	private void Fade()
	{
		if((null != spriteSheet) && (null != spriteSheet.ScreenFader))
			spriteSheet.ScreenFader.FadeToNewMenu();
	}
	
	public void MenuShowComplete(NuGUIMenu menu)
	{
	}
	
	public void MenuHideComplete(NuGUIMenu menu)
	{
		if(nextMenuIdx != -1)
		{
			currentMenuIdx = nextMenuIdx;
			nextMenuIdx = -1;
		
			menus[currentMenuIdx].OnEnter();
		}
	}
	
	public NuGUIMenu CurrentMenu
	{
		get
		{
			return menus[currentMenuIdx];
		}
	}
	
	public int GetStackCount()
	{
		return menuStack.Count;
	}

	public void ClearStack()
	{
		menuStack.Clear();
	}
	
	public void Top()
	{
		// Each Previous call removes one entry, so the loop ends once the stack is empty.
		while(Previous())
		{
		}
	}

	public bool Previous()
	{
		return Previous(true);
	}

	public bool Previous(bool fade)
	{
		// Example: with stack [0, 3] and menu 5 current, menu 3 becomes the pending target, menu 5
		// is left, and the stack becomes [0].
		if(menuStack.Count > 0)
		{
			SetMenu(menuStack[menuStack.Count - 1], fade, false);
			menuStack.RemoveAt(menuStack.Count - 1);
			
			if(fade)
				Fade();
			
			return true;
		}
		
		return false;
	}
	
	public bool Previous(int count)
	{
		return Previous(true, count);
	}

	public bool Previous(bool fade, int count)
	{
		if(menuStack.Count > 0)
		{
			for(int i = 0; i < count; ++i)
				Previous(fade);				
			
			if(fade)
                Fade();

			return true;
		}
		
		return false;
	}

	public bool PreviousSpecific(int idx)
	{
		return PreviousSpecific(true, idx);
	}
	
	public bool PreviousSpecific(bool fade, int idx)
	{
		int stackSz = menuStack.Count;
		
		if(stackSz > 0)
		{
			// Example: with stack [0, 2, 4] and idx 0, entries 4 and 2 are dropped, menu 0 is
			// switched to, and the stack ends empty. An idx that is not on the stack leaves the
			// stack untouched.
			if(!menuStack.Contains(idx))
				return false;
			
			int nextIdx = menuStack[stackSz - 1];
			
			// Entries above the first one whose menu Index equals idx are dropped, then that entry
			// itself once its menu is shown. Index equals the array position, as set in Initialize.
			while(menus[nextIdx].Index != idx)
			{
				menuStack.RemoveAt(stackSz - 1);
				--stackSz;
				
				nextIdx = menuStack[stackSz - 1];
			}
			
			SetMenu(menuStack[stackSz - 1], false, false);
			menuStack.RemoveAt(stackSz - 1);
			
			if(fade)
				Fade();
			
			return true;
		}
		
		return false;
	}
	
	public void DisplayLoadingScreen()
	{
		defaultBackground.Reset();
		CurrentMenu.background.menuBackground.Reset();
		
		// This SetMenu call pushes onto the stack, so the menu shown before the loading screen is
		// kept for going back.
		if(loadingScreenIndex > -1)
			SetMenu(loadingScreenIndex, false);
	}
	
	public void LoadLoadingDepotLevel()
	{
		if(loadingDepotLevel.Length > 0)
			Application.LoadLevel(loadingDepotLevel);
	}
	
	public void LoadLevel(string level)
	{
		DisplayLoadingScreen();
		Application.LoadLevel(level);
	}

	public void SetData(string key, object data)
	{
		if(null == dataContainer)
			dataContainer = new Dictionary<string, object>(8);
		
		if(dataContainer.ContainsKey(key))
            dataContainer[key] = data;
		else
        	dataContainer.Add(key, data);
	}
	
	public void ClearData(string key)
	{
		if(null != dataContainer)
		    dataContainer.Remove(key);
	}
	
	public void ClearData()
	{
		if(null != dataContainer)
    		dataContainer.Clear();
	}
	
	public object GetData(string key)
	{
		// Before any SetData call this returns null. After that, a key that is absent throws
		// KeyNotFoundException from the dictionary indexer.
		return (null != dataContainer) ? dataContainer[key] : null;
	}
}
