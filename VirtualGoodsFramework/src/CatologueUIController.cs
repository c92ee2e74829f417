using UnityEngine;

/// <summary>
/// Class manages the call to open and close the catalogue.  
/// </summary>
public class CatologueUIController : MonoBehaviour {
	public UIManager uiManager;
	public Catologue catologue;
	
	private UIManager uiHCManager;

	public delegate void CatologueUIControllerHandler();
	public static event CatologueUIControllerHandler OnCatalogOpened;
	public static event CatologueUIControllerHandler OnCatalogClosed;

	void OnEnable() {
		
		Magazine.OnMagazineHandled += HandleOnMagazineHandled;
		
	}
	
	void OnDisable() {
		
		Magazine.OnMagazineHandled -= HandleOnMagazineHandled;
		
	}
	
	/// <summary>
	/// The UI manager is found through the "UI" tag on first use. If no object has that tag, this
	/// throws.
	/// </summary>
	private UIManager UIHCManager {
		get {
			// cache the UI manager
			if (null == uiHCManager) {
				GameObject uiRoot = GameObject.FindGameObjectWithTag("UI");
				uiHCManager = uiRoot.GetComponentInChildren(typeof(UIManager)) as UIManager;
			}
			return uiHCManager;
		}
	}
	
	/// <summary>
	/// Handles the catalog open call from the Magazine.  Ensures that all cameras are
	/// disabled and that the input manager is disabled. 
	/// </summary>
	private void HandleOnMagazineHandled() {
		
		// While the catalogue is open, input to the game world and the main UI cameras is turned
		// off. OnCatologueClosed turns them back on.
		InteractionInputManager.instance.enabled = false;
		
		foreach (EZCameraSettings settings in UIHCManager.uiCameras) {
			settings.camera.enabled = false;
			settings.maskInput = true;
		}

		catologue.Show();
		
		if (null != OnCatalogOpened) OnCatalogOpened();
		
	}
	
	/// <summary>
	/// Called by the catalog when it's closed.  Enables the main cameras and restores control to the 
	/// input manager. 
	/// </summary>
	public void OnCatologueClosed() {
		
		InteractionInputManager.instance.enabled = true;
		
		foreach (EZCameraSettings settings in UIHCManager.uiCameras) {
			settings.camera.enabled = true;
			settings.maskInput = false;
		}
		
		if (null != OnCatalogClosed) OnCatalogClosed();
	}
	
	/// <summary>
	/// Called to turn to the next page of the catalog. 
	/// </summary>
	private void OnNextPage() {
		// The first CatologueCategory found among the children receives the page turn.
		CatologueCategory category = 
			GetComponentInChildren(typeof(CatologueCategory)) as CatologueCategory;
		category.NextPage();
	}
	
	/// <summary>
	/// Called to turn to the prev page of the catalog.
	/// </summary>
	private void OnPreviousPage() {
		CatologueCategory category = 
			GetComponentInChildren(typeof(CatologueCategory)) as CatologueCategory;
		category.PreviousPage();
	}
}
