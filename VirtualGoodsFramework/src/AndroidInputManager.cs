using UnityEngine;
/**
 * This class provides the ability to capture the back button on Android and act accordingly
 */
public class AndroidInputManager : MonoBehaviour {
    /// <summary>
    /// Set by the catalog-opened event and cleared by the catalog-closed event or when back closes
    /// the catalog here.
    /// </summary>
    private bool catalogIsOpen;
    
	// Use this for initialization
	void Awake () {
        CatologueUIController.OnCatalogOpened += HandleOnCatalogOpened;
        CatologueUIController.OnCatalogClosed += HandleOnCatalogClosed;
	}
	
	// Update is called once per frame
	void Update () {
        // Escape reports the Android back button; each press handles only the first open layer:
        // catalog, pause menu, selected location, current location, then an exit prompt.
        if(Input.GetKeyDown(KeyCode.Escape)) {           

            // close catalog if it is open
            if (catalogIsOpen) {
                Catologue catalogue = FindObjectOfType(typeof(Catologue)) as Catologue;
                if (catalogue != null) {
                    catalogue.SendMessage("OnClose");
                    catalogIsOpen = false;
                }

            // close pause menu if it is open    
            } else if (PauseManager.instance.IsPaused) {
                PauseUIController pauseUIController = FindObjectOfType(typeof(PauseUIController)) as PauseUIController;
                if (pauseUIController != null) {
                    pauseUIController.SendMessage("OnClose");
                }

            // close location if it is selected
            } else {
                WorldMapUIController wmuic =FindObjectOfType(typeof(WorldMapUIController)) as WorldMapUIController;
                if (wmuic != null && wmuic.HasALocationSelected) {
                    wmuic.SendMessage("OnLocationClose");

                // otherwise close current location
                } else {
                    QuitToWorldButton quitToWorldButton = FindObjectOfType(typeof(QuitToWorldButton)) as QuitToWorldButton;
                    if (quitToWorldButton != null) {
                        quitToWorldButton.ButtonPushed();

                    // or pop up a message asking if the player really wants to exit the game
                    } else {
                        GameObject goUiPopup = GameObject.FindGameObjectWithTag("UI-Popup");
                        if (goUiPopup) {
                            PopupUIController pUIController = goUiPopup.GetComponent<PopupUIController>();
                            if (pUIController) {
                                pUIController.PopupWithMessage("Are you sure that you want to exit the game?", PopupUIController.Control.YesNo);
                                // Handlers are added on each prompt and removed by whichever
                                // answer comes first, so both sides unsubscribe together.
                                PopupUIController.OnYesPressed += HandlePopupUIControllerOnYesPressed;
                                PopupUIController.OnNoPressed += HandlePopupUIControllerOnNoPressed;
                            }
                        }
                    }
                }
            }

        }
	}

    void HandlePopupUIControllerOnNoPressed (PopupUIController controller) {
        PopupUIController.OnYesPressed -= HandlePopupUIControllerOnYesPressed;
        PopupUIController.OnNoPressed -= HandlePopupUIControllerOnNoPressed;
    }

    void HandlePopupUIControllerOnYesPressed (PopupUIController controller) {
        PopupUIController.OnYesPressed -= HandlePopupUIControllerOnYesPressed;
        PopupUIController.OnNoPressed -= HandlePopupUIControllerOnNoPressed;
        Application.Quit();
    }

    void HandleOnCatalogOpened () {
        catalogIsOpen = true;
    }

    void HandleOnCatalogClosed () {
        catalogIsOpen = false;
    }

}
