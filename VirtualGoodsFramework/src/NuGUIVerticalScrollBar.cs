/*
 * Scroll thumb that moves vertically from its starting Y down to bottomY minus half its height,
 * placed by a fraction from 0 to 1.
 */
using UnityEngine;

public class NuGUIVerticalScrollBar : NuGUIGraphicObject
{
	public NuGUIVerticalScrollBar()
	{
	}
	
	public float bottomY;
	
	private float minY,maxY;
	private float currentY;
	
	protected override void OnSpriteSheetReady(NuGUISpriteSheet spriteSheet)
	{
		base.OnSpriteSheetReady(spriteSheet);
		
		// bottomY is adjusted in place, so running this setup twice would offset and scale it
		// twice.
		bottomY += spriteSheet.GUIManager.MaintainOffset.y;
		bottomY *= scale.y;
		
		minY = location.y;
		maxY = bottomY - height/2;
		currentY = minY;
	}

	public void SetAtPercent(float percent)
	{
		percent = Mathf.Clamp01(percent);
		// With minY 100 and maxY 300, a percent of 0.5 gives 200.
		currentY = percent*(maxY-minY)+minY;
		LocationY = currentY;
	}	
}
