/*
 * On Awake, starts this object's TransformScalePulser while the stored welcome day is between 0
 * and 11, an empty value counting as 0. On any other day it removes only this component, leaving
 * the GameObject in place.
 */
using UnityEngine;
using System;

public class WorldUIMedSchoolAttentionGrabber : MonoBehaviour {
	
	 private void Awake() {
		DataManager dataManager = DataManager.instance;
		
		int dayOfWelcome = 0;
		String raw = dataManager.GetData(WelcomeUI.PREFS_WELCOME_KEY);
		if (raw.Length > 0) {
            dayOfWelcome = Convert.ToInt32(raw);
        }
		
		// show the animation during the first days of play
		if(dayOfWelcome > -1 && dayOfWelcome < 12) {
			TransformScalePulser pulser = GetComponent(typeof(TransformScalePulser)) as TransformScalePulser;
			pulser.Pulsate();
		} else {
			UnityEngine.Object.Destroy(this);
		}
	}
}
