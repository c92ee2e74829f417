using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Welcome tour. PREFS_WELCOME_KEY stores the furthest step seen, and -1 means done.
/// PREFS_WELCOMEMAX_KEY sets how many steps can be reached.
/// </summary>
public class WelcomeUI : MonoBehaviour {
	
	public UIPanelManager panelManager;
	public UIPanel mainPanel;
	
	public SpriteText nameText;
	public SpriteText descriptionText;
	
	public UIButton prevButton;
	public UIButton nextButton;
	public UIButton playButton;
	public SpriteText playButtonLabel;
	public UIButton skipButton;
	
	public GameObject characterUI;
	
	public static string PREFS_WELCOME_KEY = "hh2-welcomed";
	public static string PREFS_WELCOMEMAX_KEY = "hh2-welcomed-max";
	
	private int step;
	private int maxStep;
	private int maxWelcomed;

	private LocalizationManager localizer;
	private DataManager dm;
	
	private void Awake() {
		dm = DataManager.instance;
		localizer = LocalizationManager.instance;
		
		// ***DANGER*** don't delete or modify these lines, will cause current
		// players to be welcomed again to the new messages.

		String strMaxWelcomed = dm.GetData(PREFS_WELCOMEMAX_KEY);
		if (strMaxWelcomed.Length > 0) {
			maxWelcomed = Convert.ToInt32(strMaxWelcomed);
		} else {
			maxWelcomed = 0;
		}
		
		// If noone's been welcomed yet, mark the folks as not having been.
		if (maxWelcomed == 0) {
			// if 0, have not been welcomed to new messages
			dm.SetData(PREFS_WELCOMEMAX_KEY,"3");
			maxWelcomed = 3;
		}
	}
	
	public bool Show(bool show) {
		bool ret = true;
		
		if (show) {
			string strWelcome = dm.GetData(PREFS_WELCOME_KEY);
			if (strWelcome.Length > 0) {
				// A stored -1 becomes the starting step and matches no case in Populate.
				// Convert.ToInt32 throws on text that is not a number.
				maxStep = Convert.ToInt32(strWelcome);
			} else {
				maxStep = 0;
			}
			
			step = maxStep;
		
			panelManager.BringIn(mainPanel);	
					
			ret = Populate();
		} else {
			panelManager.BringIn(0);
		}
		
		return ret;
	}
	
	private bool Populate() {
		
		playButton.gameObject.SetActiveRecursively(false);
		prevButton.gameObject.SetActiveRecursively(false);
		nextButton.gameObject.SetActiveRecursively(false);
		
		int namIdx = 0;
		int desIdx = 0;
		int playIdx = 0;
		
		switch(step) {
		   case 0:
			namIdx = LocalizedTags.T_WM_WELCOME_1_TITLE;
			desIdx = LocalizedTags.T_WM_WELCOME_1_DESCRIP;
		   break;
		   case 1:
			namIdx = LocalizedTags.T_WM_WELCOME_2_TITLE;
			desIdx = LocalizedTags.T_WM_WELCOME_2_DESCRIP;
		   break;
		   case 2:
			namIdx = LocalizedTags.T_WM_WELCOME_3_TITLE;
			desIdx = LocalizedTags.T_WM_WELCOME_3_DESCRIP;
			playIdx = LocalizedTags.T_WM_WELCOME_3_BUTTON;
		   break;
		  
		   case 3:
			namIdx = LocalizedTags.T_WM_WELCOME_4_TITLE;
			desIdx = LocalizedTags.T_WM_WELCOME_4_DESCRIP;
			// From this step on, the play label reuses the name string. Step 11 is the exception.
			playIdx = LocalizedTags.T_WM_WELCOME_4_TITLE;  // play the level to which the new license applies
		   break;
		   case 4:
			namIdx = LocalizedTags.T_WM_WELCOME_5_TITLE;
			desIdx = LocalizedTags.T_WM_WELCOME_5_DESCRIP;
			playIdx = LocalizedTags.T_WM_WELCOME_5_TITLE;  // play the level to which the new license applies
		   break;
		   case 5:
			namIdx = LocalizedTags.T_WM_WELCOME_6_TITLE;
			desIdx = LocalizedTags.T_WM_WELCOME_6_DESCRIP;
			playIdx = LocalizedTags.T_WM_WELCOME_6_TITLE;  // play the level to which the new license applies
		   break;
		   case 6:
			namIdx = LocalizedTags.T_WM_WELCOME_7_TITLE;
			desIdx = LocalizedTags.T_WM_WELCOME_7_DESCRIP;
			playIdx = LocalizedTags.T_WM_WELCOME_7_TITLE; // play the level to which the new license applies
		   break;
		   case 7:
			namIdx = LocalizedTags.T_WM_WELCOME_8_TITLE;
			desIdx = LocalizedTags.T_WM_WELCOME_8_DESCRIP;
			playIdx = LocalizedTags.T_WM_WELCOME_8_TITLE; // play the level to which the new license applies
		   break;
		   case 8:
			namIdx = LocalizedTags.T_WM_WELCOME_9_TITLE;
			desIdx = LocalizedTags.T_WM_WELCOME_9_DESCRIP;
			playIdx = LocalizedTags.T_WM_WELCOME_9_TITLE; // play the level to which the new license applies
		   break;
		   case 9:
			namIdx = LocalizedTags.T_WM_WELCOME_10_TITLE;
			desIdx = LocalizedTags.T_WM_WELCOME_10_DESCRIP;
			playIdx = LocalizedTags.T_WM_WELCOME_10_TITLE; // play the level to which the new license applies
		   break;
		   case 10:
			namIdx = LocalizedTags.T_WM_WELCOME_11_TITLE;
			desIdx = LocalizedTags.T_WM_WELCOME_11_DESCRIP;
			playIdx = LocalizedTags.T_WM_WELCOME_11_TITLE; // play the level to which the new license applies
		   break;
		   case 11:
			namIdx = LocalizedTags.T_WM_WELCOME_DONE_TITLE;
			desIdx = LocalizedTags.T_WM_WELCOME_DONE_DESCRIP;
			playIdx = LocalizedTags.T_WM_WELCOME_DONE_BUTTON; // play the level to which the new license applies
		   break;
		}
			
		if (step > 0) {
			prevButton.gameObject.SetActiveRecursively(true);
		}
		
		// The next button only shows while a later step is unlocked. With a maximum of 3, the last
		// navigable step is 2.
		if (step < maxWelcomed - 1) {
			nextButton.gameObject.SetActiveRecursively(true);
		}

		if (namIdx > 0) {
			nameText.Text = localizer.Get(namIdx);
		}
		
		if (desIdx > 0) {
			descriptionText.Text = localizer.Get(desIdx);
		}
		
		if (playIdx > 0) {
			playButton.gameObject.SetActiveRecursively(true);
			playButtonLabel.Text = localizer.Get(playIdx);
		} else {
			// Steps with no level of their own use a generic play label, but only when there is
			// another step to move to.
			if (step < maxWelcomed - 1) {
				string txt = localizer.Get(LocalizedTags.T_UI_CONTINUE);
				playButton.gameObject.SetActiveRecursively(true);
				playButtonLabel.Text = txt;
			}
		}
		
		return true;
	}
	
	private void OnPreviousButton() {
		if (step > 0) {
			step--;
			Populate();
		}
	}
	
	private void OnNextButton() {
		if (step < maxWelcomed-1) {
			step++;

			// player has seen this license, now accept it
			if (step > maxStep) {
				dm.SetData(PREFS_WELCOME_KEY,step.ToString());
				maxStep = step;
			}

			Populate();
		}
	}

	private void Hide() {
		Show(false);
		characterUI.SetActiveRecursively(true);
		InteractionInputManager.instance.enabled = true;
	}
	
	private void OnPlayButton() {
		LoadLevelChainer lc = LoadLevelChainer.instance;
		switch(step) {
		   case 0:
			OnNextButton();
		   break;
		   case 1:
			OnNextButton();
		   break;
		   case 11:
			dm.SetData(PREFS_WELCOME_KEY,"-1");
			Hide();
		   break;
		   default:
			if (lc != null) {
				GameManager gm = GameManager.instance;
				ScenarioCorpus corpus = gm.ScenarioCorpus;
				List<ScenarioDef> localScenarios = corpus.scenarios[Def.HealingCenterType.MedicalSchool];
				ScenarioDef scenarioDef = null;
				// Tutorial levels are numbered one below the step: step 3 loads "tutorial2".
				string tutorialId = "tutorial"+(step-1);
				foreach (ScenarioDef thisDef in localScenarios) {
					if (thisDef.id == tutorialId) {
						scenarioDef = thisDef;
						break;
					}
				}
				
				if (scenarioDef != null) {
					gm.SelectScenario(scenarioDef);
					lc.NextLevel = scenarioDef.scene;

					GameObject music = GameObject.FindGameObjectWithTag("Music");
					// When music is present, the music and the UI fade over 1 second before the
					// level loads, so the delay and the fade lengths match.
					if (music) {
						music.GetComponent<Music>().FadeAway(1.0f);
						WorldMapUIController.DissolveUI(1.0f);
						Invoke("LoadWorldOut",1.0f);
					} else {
						LoadWorldOut();
					}
				} 
			}
		   break;
		}
	}
	
	void LoadWorldOut() {
		Application.LoadLevel("loading-world-out");
	}

	private void OnSkipButton() {
		dm.SetData(PREFS_WELCOME_KEY, "-1");
		// Skipping marks the tour as finished and raises the reachable maximum to 11.
		dm.SetData(PREFS_WELCOMEMAX_KEY, "11");
		Hide();
	}
}
