/*
 * Asks the player to confirm leaving for the world map through the popup tagged UI-Popup, or loads
 * the world at once if no popup was found in Awake. The Yes and No handlers each drop both
 * subscriptions, so the static popup events stop calling this instance after one answer, and
 * OnDisable drops them too if the button goes away while the popup is open.
 */
using UnityEngine;

public class QuitToWorldButton : MonoBehaviour {

    private PopupUIController popup;
	
	private void Awake() {
        GameObject gobj = GameObject.FindGameObjectWithTag("UI-Popup");
        if(gobj) {
            popup = gobj.GetComponent<PopupUIController>();
        }
	}
    
    void OnDisable () {
        PopupUIController.OnYesPressed -= HandlePopupUIControllerOnYesPressed;
        PopupUIController.OnNoPressed -= HandlePopupUIControllerOnNoPressed;
    }
	

    public void ButtonPushed() {
        if(popup) {
            popup.PopupWithMessage(LocalizationManager.instance.Get(719), PopupUIController.Control.YesNo);
            PopupUIController.OnYesPressed += HandlePopupUIControllerOnYesPressed;
            PopupUIController.OnNoPressed += HandlePopupUIControllerOnNoPressed;
        } else {
            GameManager.instance.LoadWorld();
        }
    }

    void HandlePopupUIControllerOnNoPressed (PopupUIController controller)
    {
        PopupUIController.OnYesPressed -= HandlePopupUIControllerOnYesPressed;
        PopupUIController.OnNoPressed -= HandlePopupUIControllerOnNoPressed;
    }


    /// <summary>
    /// Unsubscribing comes before LoadWorld, so both handlers are removed before the scene changes.
    /// </summary>
    void HandlePopupUIControllerOnYesPressed (PopupUIController controller)
    {
        GameManager gm = GameManager.instance;
        PopupUIController.OnYesPressed -= HandlePopupUIControllerOnYesPressed;
        PopupUIController.OnNoPressed -= HandlePopupUIControllerOnNoPressed;
        gm.LoadWorld();
    }


	private void LoadWorld() {
		GameManager.instance.LoadWorld();
	}
}
