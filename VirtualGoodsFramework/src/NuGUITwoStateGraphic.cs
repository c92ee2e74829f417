/*
 * Graphic that toggles between the UV it had when its sprite sheet loaded and secondaryUv, and can
 * start in the secondary state.
 */
using UnityEngine;

public class NuGUITwoStateGraphic : NuGUIGraphicObject
{
	public NuGUITwoStateGraphic()	
	{
	}
		
	private Vector2 primaryUv;
	public Vector2 secondaryUv;
	private bool primary = true;
	public bool selectSecondaryAtStart;
	
	public void ToggleState()
	{
		primary = !primary;

		if (primary) UV = primaryUv;						
		else UV = secondaryUv;
	}
	
	protected override void OnSpriteSheetReady(NuGUISpriteSheet spriteSheet)
	{
		base.OnSpriteSheetReady(spriteSheet);
		// The UV is captured after the base setup so the original frame can be restored later.
		primaryUv = uv;
		
		if (selectSecondaryAtStart) ToggleState();
	}
}
