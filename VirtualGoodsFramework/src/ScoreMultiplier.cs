/*
 * Tracks a score multiplier with five levels, from 1x at index 0 to 5x at index 4.
 * RegisterPlayerAction raises the level when the player repeats actions on the same kind of
 * object. Each level above 0 has a countdown, scaled by DecayModifier and the GameManager's
 * augmentScoreTimerMultiplier, that drops one level when it expires. The remaining time is drawn
 * by sliding the texture offset of the object tagged MultiplierTimer, level changes are reported
 * through static events, and Awake may override each level's duration from an XML resource.
 */
using System;
using UnityEngine;
using System.IO;
using System.Xml;
using System.Globalization;

public class ScoreMultiplier : MonoBehaviour
{
	public string configFile = "scoring";
	const float OFFSET_REF = 0.2f;
	const float BASE_X_OFFSET = 0;
	private float decayModifier = 1.0f;
	private Vector2 timerMaterialOffset = new Vector2(BASE_X_OFFSET, 0f); 
	private static float[] MULTIPLIER = {1.0f, 2.0f, 3.0f, 4.0f, 5.0f};
	private static float[] MULTIPLIER_BONUS = {0.0f, 1.0f, 2.0f, 3.0f, 4.0f};
	/// <summary>
	/// Seconds a level lasts before decaying; entry 0 is never used as a divisor because Update
	/// does nothing at level 0. Because the array is static, XML overrides carry over to any later
	/// instance.
	/// </summary>
	private static float[] MULTIPLIER_DECAY = {0.00f, 20.00f, 15.00f, 10.00f, 5.00f};
	
	private int current;
	private float timer;
	
	private LastObjectType lastObjectType;
	/// <summary>
	/// Longest same-object streak reached; a new streak raises the level only once it beats this
	/// value, and it drops to the current level when the timer expires.
	/// </summary>
	private int successionCountTop;
	private int successionCountCurrent;
    private Material multiplierTimerMaterial;
	private GameManager gm;
	
	public delegate void ScoreMultiplierValueHandler(float multiplier, int index, float duration);
	public static event ScoreMultiplierValueHandler OnMultiplierChanged;
	public static event ScoreMultiplierValueHandler OnMultiplierReduced;
	public static event ScoreMultiplierValueHandler OnMultiplierIncreased;
	
	private static ScoreMultiplier _instance = null;
	static bool warned = false;
	
	public static ScoreMultiplier instance
	{
		get
		{
			// Looks in the scene first, then falls back to adding the component to the main
			// camera, and warns once if neither works.
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(ScoreMultiplier)) as ScoreMultiplier;
				if(_instance == null && Camera.main != null)
				{
					if( Application.isEditor){
					Debug.Log("creating ScoreMultiplier on main camera");
					}
					_instance = Camera.main.gameObject.AddComponent(typeof(ScoreMultiplier)) as ScoreMultiplier;
				}
				
				if (_instance == null && warned == false)
				{
					warned = true;
					Debug.LogWarning("unable to locate ScoreMultiplier in scene");
				}
			}
			return _instance;
		}
	}	
	
	private enum LastObjectType
	{
		None = 0,
		Bed = 1,
		DiagnosisMachine = 2,
		PatientPlacement = 3
	}
	
	void Awake ()
	{
		gm = GameManager.instance;
		TextAsset textfile = (TextAsset)Resources.Load (configFile, typeof(TextAsset));
		
		if (textfile != null) {
			InitializeFromXML (textfile.text);
		}else if (Application.isEditor){
			Debug.LogError ("unable to locate " + configFile+".xml for score multiplier initialization");
		}
		
        GameObject multiplierTimer = GameObject.FindGameObjectWithTag("MultiplierTimer");
        if (multiplierTimer)
        {
            multiplierTimerMaterial = multiplierTimer.renderer.material;
            multiplierTimerMaterial.mainTextureOffset = timerMaterialOffset;        
        }
        else
        {
            Debug.LogError("unable to find the multiplier timer game object");
        }
	}
	
	/// <summary>
	/// Each level element needs index and decay attributes; a missing one throws on .Value, and an
	/// index outside 0..4 throws when stored. Decay is parsed with the invariant culture, so "7.5"
	/// reads the same in every locale.
	/// </summary>
	void InitializeFromXML(string xml)
	{
		TextReader textReader = new StringReader (xml);
		var doc = new XmlDocument ();
		doc.Load (textReader);
		
		XmlNodeList multiplierLevels = doc.GetElementsByTagName ("level");
		XmlAttribute attribute;
		int index;
		float decay_rate;
		foreach (XmlNode node in multiplierLevels) {attribute = node.Attributes ["index"]; 
			index = Convert.ToInt32 (attribute.Value); 
			attribute = node.Attributes ["decay"]; 
			decay_rate = Convert.ToSingle (attribute.Value, CultureInfo.InvariantCulture);
			
			MULTIPLIER_DECAY[index] = decay_rate;
		}
	}

	public float CurrentMultiplier
	{		
		get {			
			return MULTIPLIER[current];		
		}	
	}
	
	public float CurrentMultiplierBonus
	{		
		get {			
			return MULTIPLIER_BONUS[current];		
		}	
	}
	
	public int CurrentLevel
	{		
		get {			
			return current;		
		}	
	}
	
	public float DecayModifier
	{
		get{		
			return decayModifier;	
		}	
		set{		
			decayModifier = value;	
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (current > 0) {
			timer -= Time.deltaTime * decayModifier;
			
			float curOffset = (current * OFFSET_REF);
			float  prevOffset = ((current-1) * OFFSET_REF);
			
			// Interpolates between the previous and current level offsets by the fraction of time
			// left: at level 2 with decay 15, augment 1 and timer 7.5, x = 0.2 / 15 * 7.5 + 0.2 =
			// 0.3.
			timerMaterialOffset.x = (curOffset - prevOffset)/(MULTIPLIER_DECAY[current] * gm.augmentScoreTimerMultiplier) * timer + prevOffset;
			multiplierTimerMaterial.mainTextureOffset = timerMaterialOffset;   
			
			if (timer <= 0) {						
				DecreaseMultiplier ();						
				// Setting the top to the lowered level lets a shorter streak climb again; for
				// example, after dropping from 2 to 1, a streak count of 2 raises it.
				successionCountTop = current;
			}
		}
	}
	
	public void RegisterPlayerAction (Player actor, GameObject actedOn)
	{
		// At the top level nothing is tracked, not even the last object type.
		if (current < MULTIPLIER_BONUS.Length - 1) {
			LastObjectType newLastObjectType = LastObjectType.None;
			if (actedOn.tag == "Bed") {
				newLastObjectType = LastObjectType.Bed;
			}else if (actedOn.tag == "DiagnosisMachine") {
				newLastObjectType = LastObjectType.DiagnosisMachine;
			}else if (actedOn.tag == "Patient") {
				newLastObjectType = LastObjectType.PatientPlacement;
			}
			
			// Example: two Bed actions in a row take the count from 0 to 1, which beats a top of 0
			// and raises the level; any other or untagged object resets the count.
			if (newLastObjectType != LastObjectType.None && lastObjectType == newLastObjectType) {
				successionCountCurrent++;
				if (successionCountCurrent > successionCountTop) {
					successionCountTop = successionCountCurrent;
					IncreaseMultiplier ();
				}
			}else {
				successionCountCurrent = 0;
			}
			
			lastObjectType = newLastObjectType;				
		}		
	}

	public void IncreaseMultiplier ()
	{
		if (current < MULTIPLIER_BONUS.Length - 1) {
			current++;
			timer = MULTIPLIER_DECAY[current] * gm.augmentScoreTimerMultiplier;
			timerMaterialOffset.x = (current * OFFSET_REF);
			multiplierTimerMaterial.mainTextureOffset = timerMaterialOffset;	
			
			// Listeners get the new multiplier value, level index and fresh duration; the specific
			// event fires before OnMultiplierChanged.
			if (OnMultiplierIncreased != null) {
				OnMultiplierIncreased (MULTIPLIER[current], current, timer);
			}
					
			if (OnMultiplierChanged != null) {
				OnMultiplierChanged (MULTIPLIER[current], current, timer);
			}
		}
	}
	
	public void DecreaseMultiplier ()
	{
		if (current > 0) {
			current--;
			timer = MULTIPLIER_DECAY[current] * gm.augmentScoreTimerMultiplier;
			timerMaterialOffset.x = (current * OFFSET_REF);
			multiplierTimerMaterial.mainTextureOffset = timerMaterialOffset;		
			if (OnMultiplierReduced != null) {
				OnMultiplierReduced (MULTIPLIER[current], current, timer);
			}
					
			if (OnMultiplierChanged != null) {
				OnMultiplierChanged (MULTIPLIER[current], current, timer);
			}
		}
	}
}
