/*
 * UI panel that exposes two sprite texts, one for the purpose and one for a counter.
 */
using UnityEngine;

public class ScenarioCounterUI : UIBaseWithPanel 
{
	public SpriteText purposeText;	
	public SpriteText counterText;	
}
