/*
 * Runs a pause screen with four category tabs. When PauseManager raises OnPaused with ShowUI set,
 * it turns off world interaction input, disables the cameras of the UIManager under the object
 * tagged "UI" and masks their input, then switches on its own UI cameras and shows itself. OnClose
 * undoes each of those steps and ends the pause. Each category handler clears every tab button and
 * then selects one button and the panel at the same index, so categoryButtons and panels must be
 * kept in the same order.
 */
using UnityEngine;

public class PauseUIController : UIBaseWithPanel
{
	/// <summary>
	/// Left at its default of 0. These four constants index both categoryButtons and panels, so
	/// both arrays need at least four entries.
	/// </summary>
	private int CATEGORY_STATISTICS;
    private int CATEGORY_CHARACTER = 1;
    private int CATEGORY_SETTINGS = 2;
    private int CATEGORY_CREDITS = 3;
	
	public UIStateToggleBtn[] categoryButtons;
	public UIPanel[] panels;
		
    private UIManager myManager;
    private UIManager uiHCManager;
		
	/// <summary>
	/// The pause UI's own cameras start switched off, so they only render while the game is paused.
	/// </summary>
	private void Awake()
	{		
		myManager = GetComponentInChildren(typeof(UIManager)) as UIManager;
        foreach(EZCameraSettings ez in myManager.uiCameras)
        {
            ez.camera.enabled = false;
        }
	}
	
	private void OnEnable()
	{
		PauseManager.OnPaused += HandlePauseManagerOnPaused;
	}
	
	private void OnDisable()
	{
		PauseManager.OnPaused -= HandlePauseManagerOnPaused;
	}
	
    public override void Show()
    {
        base.Show();

        // A stored flag equal to 1 opens the character tab. Any other value, or no stored key
        // (read as 0), opens statistics.
        if(PlayerPrefs.GetInt("hh2-skillpointreminder", 0) == 1)
        {
            OnCharacterSelected();
        }
        else
        {
            OnStatisticsSelected();
        }
    }

    /// <summary>
    /// Looked up once and then cached. It finds the object tagged "UI" and takes the UIManager
    /// under it, which is the manager whose cameras are hidden while paused.
    /// </summary>
    private UIManager UIHCManager
    {
        get
        {
            if(uiHCManager == null)
            {
                GameObject uiManager = GameObject.FindGameObjectWithTag("UI");
                uiHCManager = uiManager.GetComponentInChildren(typeof(UIManager)) as UIManager;
            }

            return uiHCManager;

        }
    }
    		
	private void HandlePauseManagerOnPaused(PauseManager manager)
	{		
		// Pause events with ShowUI false leave input, cameras and visibility as they are.
		if(manager.ShowUI) 
		{
            InteractionInputManager.instance.enabled = false;
            foreach (EZCameraSettings ez in UIHCManager.uiCameras)
            {
                ez.camera.enabled = false;
                // Masking input stops the hidden UI from taking touches while the pause screen is
                // up.
                ez.maskInput = true;
            }
            foreach (EZCameraSettings ez in myManager.uiCameras)
            {
                ez.camera.enabled = true;
            }
			Show();			
		}
	}
	
	/// <summary>
	/// Reverses HandlePauseManagerOnPaused: input and the other UI's cameras come back, this UI
	/// hides and its cameras go off. Unpausing is the last step.
	/// </summary>
	private void OnClose()
	{
        InteractionInputManager.instance.enabled = true;
        foreach (EZCameraSettings ez in UIHCManager.uiCameras)
        {
            ez.camera.enabled = true;
            ez.maskInput = false;
        }
		Hide();

        foreach(EZCameraSettings ez in myManager.uiCameras)
        {
            ez.camera.enabled = false;
        }

        PauseManager.instance.Pause(false);
    }
	
	private void ShowItemPanel(UIPanel panel)
	{
		panelManager.BringIn(panel);
	}
	
	/// <summary>
	/// Toggle state 0 is the unselected look, and the handlers below give the chosen tab state 2.
	/// </summary>
	private void DeselectAllCategoryButtons()
	{
		foreach(UIStateToggleBtn btn in categoryButtons)
		{
			btn.SetToggleState(0);			
		}
	}
	
	private void OnStatisticsSelected()
	{
		DeselectAllCategoryButtons();
		
		categoryButtons[CATEGORY_STATISTICS].SetToggleState(2);		
		panelManager.BringIn(panels[CATEGORY_STATISTICS]);
	}
	
	private void OnCharacterSelected()
	{
		DeselectAllCategoryButtons();

		categoryButtons[CATEGORY_CHARACTER].SetToggleState(2);
        panelManager.BringIn(panels[CATEGORY_CHARACTER]);
	}
	
	private void OnSettingsSelected()
	{
		DeselectAllCategoryButtons();

		categoryButtons[CATEGORY_SETTINGS].SetToggleState(2);
        panelManager.BringIn(panels[CATEGORY_SETTINGS]);
	}
	
	private void OnCreditsSelected()
	{
		DeselectAllCategoryButtons();
        categoryButtons[CATEGORY_CREDITS].SetToggleState(2);
        panelManager.BringIn(panels[CATEGORY_CREDITS]);
	}    
}
