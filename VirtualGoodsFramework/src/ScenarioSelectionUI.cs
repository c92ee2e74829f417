/*
 * Shows the scenarios for a world location one at a time and starts the chosen one. Show brings in
 * the panel, and Populate loads the list for the location's healing center type and selects the
 * first entry; Previous and Next step through that list and redraw it with PopulateWithScenario.
 * The play button is enabled only when the player meets the level, the scenario is enabled and the
 * muffin cost can be paid. OnPlayButton then spends the cost, records the scenario with
 * GameManager and loads the transition scene after an optional fade.
 */
using UnityEngine;
using System.Collections;

public class ScenarioSelectionUI : MonoBehaviour {

	public UIPanelManager panelManager;
	public UIPanel mainPanel;
	public SpriteText nameText;
	public PackedSprite difficultyIcon;
	public SpriteText descriptionText;
	public PackedSprite locationIcon;
    public GameObject muffinCostRoot;
	public SpriteText muffinCostText;
	public SpriteText levelReqText;
	public SpriteText xpRewardText;
	public SpriteText coinRewardText;
    public UIButton playButton;
    public PackedSprite tutorialDoneIndicator;
	
	private WorldLocation location;
	private System.Collections.Generic.List<ScenarioDef> scenarios;
	private int selectedScenario;
	
	public bool Show(bool show, WorldLocation location) {
		bool shown = true;
		
		this.location = location;
		if(show) {
			panelManager.BringIn(mainPanel);
			Populate();
		} else {
			panelManager.BringIn(0);
		}
		
		return shown;
	}
	
	/// <summary>
	/// Returns false and leaves the earlier list and selection in place when the type has no entry
	/// or an empty list.
	/// </summary>
	private bool Populate() {
		ScenarioCorpus corpus = GameManager.instance.ScenarioCorpus;
		Def.HealingCenterType type = location.healingCenterType;
		
		if(corpus.scenarios.ContainsKey(type)) {
			scenarios = corpus.scenarios[type];
			if(scenarios.Count > 0) {
				selectedScenario = 0;
				ScenarioDef s = scenarios[selectedScenario];
				PopulateWithScenario(s);
				
				return true;
			}
		}
		
		return false;
	}
	
	private void PopulateWithScenario(ScenarioDef s) {
		nameText.Text = s.name;
		difficultyIcon.PlayAnim((int)s.difficulty);
		descriptionText.Text = s.description;
		// The icon animation index is the healing center type minus one.
		locationIcon.PlayAnim((int)location.healingCenterType - 1);
		levelReqText.Text = s.minimumLevel + "+";
        tutorialDoneIndicator.renderer.enabled = false;
        

        if(s.id.Contains("tutorial"))
        {
            Glory foundGlory = GloryManager.instance.GetGloryById(s.scene);
            if(foundGlory != null)
            {
             // Ids ending in 9 need a glory value of at least 500 to show the done mark; other
             // tutorials need any value above 0.
             if(s.id.EndsWith("9"))
                tutorialDoneIndicator.renderer.enabled = (foundGlory.Value >= 500);
             else
                tutorialDoneIndicator.renderer.enabled = (foundGlory.Value > 0);
            }
        }
        
        
        if(s.costToPlay > 0)
        {
            muffinCostRoot.SetActiveRecursively(true);
            muffinCostText.Text = s.costToPlay.ToString();
        }
        else
        {
            muffinCostRoot.SetActiveRecursively(false);
        }
		xpRewardText.Text = s.xpReward.ToString();
		coinRewardText.Text = s.coinReward.ToString();

        VirtualGoodsFramework.VirtualCurrency c = VirtualGoodsManager.instance.FindCurrencyByName("muffins");
        // A free scenario is always affordable; with a cost of 5, 3 muffins fail and 5 pass.
        bool afford =  (s.costToPlay > 0 && c.Amount < s.costToPlay) ? false : true;

        playButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
        if( GameManager.instance.Level >= s.minimumLevel &&  s.enabled && afford)
                  playButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
	}
	
	private void OnPreviousButton() {
		selectedScenario--;
		// Wraps to the last entry: with 3 scenarios, going back from 0 selects 2.
		if(selectedScenario < 0) {
			selectedScenario = scenarios.Count - 1;
		}
		
		ScenarioDef s = scenarios[selectedScenario];
		PopulateWithScenario(s);
	}
	
	private void OnNextButton() {
		selectedScenario++;
		// Wraps to the first entry: with 3 scenarios, going on from 2 reaches 3, which resets to
		// 0.
		if(selectedScenario == scenarios.Count) {
			selectedScenario = 0;
		}
		
		ScenarioDef s = scenarios[selectedScenario];
		PopulateWithScenario(s);
	}
	
	private void OnPlayButton() {
		LoadLevelChainer chainer = LoadLevelChainer.instance;
		if(chainer != null) {
			ScenarioDef def = scenarios[selectedScenario];
            if(def.costToPlay > 0) {
                VirtualGoodsFramework.VirtualCurrency muffins = VirtualGoodsManager.instance.FindCurrencyByName("muffins");
                muffins.Spend(def.costToPlay);
            }
            GameManager gm = GameManager.instance;
            gm.SelectScenario(def);
            GameObject music = GameObject.FindGameObjectWithTag("Music");
            // When music is present, the music and the world map UI fade over one second before
            // the load; otherwise the load starts at once.
            if(music) {
                Music m = music.GetComponent<Music>();
                m.FadeAway(1.0f);
                WorldMapUIController.DissolveUI(1.0f);
                StartCoroutine(LoadWorldOut(def.scene, 1.0f));
            } else {
                StartCoroutine(LoadWorldOut(def.scene, 0.0f));
            }
			
		} else {
			Debug.LogWarning("unable to load scenario since there is no load level chainer present");
		}
	}
	
    private IEnumerator LoadWorldOut(string scene, float delay) {
        if(delay > 0.0f) {
            yield return new WaitForSeconds(delay);
        }
        // The chainer is fetched again after the wait, and NextLevel is set before the transition
        // scene loads.
        LoadLevelChainer chainer = LoadLevelChainer.instance;
        chainer.NextLevel = scene;
        Application.LoadLevel("loading-world-out");
    }
}
