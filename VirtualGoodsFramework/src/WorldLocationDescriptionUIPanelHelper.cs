/*
 * Fills the description panel when it receives a LocationInteracted message. It plays the
 * location's icon animation, shows the level requirement coloured by whether the player's level
 * meets it, sets the description text, and shows the buy button according to QualifiesToBuy.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class WorldLocationDescriptionUIPanelHelper : MonoBehaviour {

	public PackedSprite locationIcon;
	public SpriteText levelRequirement;
	public SpriteText description;	
	public UIButton buyButton;
	public Color availableColor;
	public Color unavailableColor;

	// world location delegates
	private void LocationInteracted(WorldLocation location) {
		locationIcon.PlayAnim(location.spriteIndex);

		// -1 means there is no requirement, and the label is hidden. For example, a requirement of
		// 5 with player level 3 shows "Level 5+" in unavailableColor.
		if(location.LevelRequirement == -1 ) 
		{
			levelRequirement.gameObject.active = false;
		} 
		else 
		{
			int level = GameManager.instance.Level;
			if(location.LevelRequirement > level) 
			{
				levelRequirement.SetColor(unavailableColor);
			}
			else 
			{
				levelRequirement.SetColor(availableColor);
			}
			
			levelRequirement.Text = "Level "+location.LevelRequirement+"+";
			levelRequirement.gameObject.active = true;
		}

		description.Text = location.Description;
		
		// The buy button is optional; when it is not assigned, this step is skipped.
		if(buyButton)
			buyButton.gameObject.SetActiveRecursively(location.QualifiesToBuy);
	}
}
