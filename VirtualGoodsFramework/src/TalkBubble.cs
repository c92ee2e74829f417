/*
 * Sizes a speech bubble built from a fixed left cap, a stretchable extender and a right cap to fit
 * measured text. Start loads the font, records the extender and cap reference positions, and hides
 * the bubble. Say shows the bubble, resets the parts to those positions, measures the text, and
 * stretches the extender when the text is wider than the left cap. Hide cancels a scheduled hide
 * and deactivates the bubble.
 */
using UnityEngine;

public class TalkBubble : MonoBehaviour
{
	public SpriteText 	spriteText;
	public TextAsset 	font;
    public PackedSprite extender;
    public PackedSprite capRight;
    public float extenderWidth = 2.0f;
    public float capLeftWidth = 62.0f; //pixels
    public float capRightWidth = 10.0f;
    
    public float fudgeWidthScaleForSD = 0.2f;
    public float fudgeWidthAbsoluteForSD = 10;
    
    public float displayTime = 5.0f;
	
	private SpriteFont 	spriteFont;
	
	private float maxWidth;
	
	private float referenceExtenderPositionX;
    private float referenceCapRightPositionX;
    
    private float fudgeScale;   //the multiplier above applied
    
    private float fudgeWidthAbsolute;
	
	////////////////////////
	
	void Start() 
	{
		spriteFont = FontStore.GetFont(font);
		
		// Only low resolution gets the fudge values; otherwise both stay 0.
		if (ResourceResolutionManager.resolution == ResourceResolutionManager.Rez.low) {
    		fudgeScale = fudgeWidthScaleForSD;
    		fudgeWidthAbsolute = fudgeWidthAbsoluteForSD;
    	}
		
		maxWidth = spriteText.maxWidth;
    			
		if (spriteFont == null) {
			Debug.LogError("sprite font not valid");
		} else {
			referenceExtenderPositionX = extender.transform.localPosition.x;
            referenceCapRightPositionX = capRight.transform.localPosition.x;
		}
		// Deactivation happens after the reference positions are read, so Say can restore them
		// every time.
		gameObject.SetActiveRecursively(false);
	}
	
	public void Hide()
	{
		// Cancelling here stops a hide already scheduled from firing later.
		CancelInvoke("Hide");
		
		gameObject.SetActiveRecursively(false);
	}
	
	public void Say(string chat)
	{
		Say(chat, displayTime);		//def duration
	}
	
	public void Say(string chat, float duration)
	{
		// Without a font, Say does nothing and the bubble stays hidden.
		if (spriteFont == null) return;
		gameObject.SetActiveRecursively(true);
		
		spriteText.Text = chat;
		float totalWidth = spriteFont.GetWidth(chat);
		
		Vector3 pos;
		
		//reset
		pos = extender.transform.localPosition;
    	pos.x = referenceExtenderPositionX;
        extender.transform.localPosition = pos;
        extender.transform.localScale = Vector3.one;
        extender.renderer.enabled = false;

		//for viewing's sake
        pos = capRight.transform.localPosition;
        pos.x = referenceCapRightPositionX;
        capRight.transform.localPosition = pos;
        
        //fudge width
		if (maxWidth > 0 && totalWidth > maxWidth) {
				// Width is capped at maxWidth; only text that fits gets the absolute fudge added.
				totalWidth = maxWidth;
		} else {
				totalWidth += fudgeWidthAbsolute;
		}
		
		if (totalWidth > capLeftWidth) {
            extender.renderer.enabled = true;

            Vector3 scale = Vector3.one;
            
			// For example, width 100, capLeftWidth 62, capRightWidth 10, extenderWidth 2 and
			// fudgeScale 0 give scale 19 + 5 = 24.
			scale.x = ((totalWidth - capLeftWidth) / extenderWidth) + (capRightWidth / extenderWidth) + fudgeScale;

            //movement of extender
            pos = extender.transform.localPosition;
            float xDistToMove = scale.x * extenderWidth;
            // The extender grows about its centre, so it moves half the added width (24 in the
            // example) while the right cap moves the full 48.
            pos.x += xDistToMove / 2.0f;
            extender.transform.localPosition = pos;

            //apply
            extender.transform.localScale = scale;

            //movement of capRight
            pos = capRight.transform.localPosition;
            pos.x += xDistToMove;
            capRight.transform.localPosition = pos;            
		}
		
		// A duration of zero or less leaves the bubble up until Hide is called.
		if (duration > 0) Invoke("Hide", duration);
	}
}
