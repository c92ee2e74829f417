/*
 * Raises a static event to show the catalogue: after a delay and a pause when interacted with, or
 * immediately through Show.
 */
using UnityEngine;

public class Magazine : MonoBehaviour {

	public float delay = 0.5f;

    public delegate void MagazineEventHandler();
    public static event MagazineEventHandler OnMagazineHandled;
    
	private void ObjectInteracted(GameObject go){
		if(OnMagazineHandled != null) {
			Invoke("ShowCatologue", delay);
		}
    }

    private void ShowCatologue() {
        // Checked again because subscribers may leave during the delay.
        if (OnMagazineHandled != null) {
            PauseManager.instance.Pause(true, false);
            OnMagazineHandled();
        }
    }

    public static void Show() {
        if(OnMagazineHandled != null) {
            OnMagazineHandled();
        }
    }
}
