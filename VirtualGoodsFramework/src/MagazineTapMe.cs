/*
 * On interaction, waits launchOFDelay seconds, then shows the PlayHaven cross-promotion widget.
 */
using UnityEngine;

public class MagazineTapMe : MonoBehaviour {

	public float launchOFDelay = 0.5f;
	
	private void ObjectInteracted(GameObject gobj) {
		Invoke("Launch", launchOFDelay);
	}
	
	private void Launch() {		
		PlayHavenManager.instance.ShowCrossPromotionWidget();
	}
}
