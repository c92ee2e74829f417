/*
 * Shows a reaction icon above a character. React resets the icon, plays the sprite animation
 * indexed by the reaction and sizes it from iconSizes. It then chains tweens: grow from 0 to 1.5
 * scale, shrink to 1, fade to transparent, and finally destroy the object or, if reusable, disable
 * the component. LateUpdate keeps the icon from mirroring when its parent flips.
 */
using UnityEngine;

public class PlayerReaction : MonoBehaviour 
{
	
	public Vector2[] iconSizes;
	
	private static Color VISIBLE 	= new Color(1, 1, 1, 1);
	private static Color INVISIBLE 	= new Color(1, 1, 1, 0);
	
	//cache
	private Transform me;
	
	private bool reusable = false;
	
	private PackedSprite sprite;
	
	private float yPositionOrig;	
	
	
	void Awake() 
	{
		sprite = GetComponent<PackedSprite>();
		me = transform;
		// Reactions appear between 0.2 and 2.2 units above the starting local height.
		yPositionOrig = me.localPosition.y + 0.2f;	
		// Reset reads me, so me must be assigned before this call.
		Reset();
	}
	
	//////////////////////////////////////////
	
	public bool Reusable
	{
		set { reusable = value; }
		get { return reusable; }
	}
	
	public void Reset()
	{
		transform.localScale = Vector3.one;
		
		Vector3 pos = me.transform.localPosition;
		pos.y = Random.Range(yPositionOrig, yPositionOrig+2.0f);  
		me.transform.localPosition = pos;
		
		renderer.enabled = false;
		gameObject.GetComponent<PackedSprite>().SetColor(VISIBLE);
		// Stops coroutines on this behaviour; it does not cancel tweens already started.
		StopAllCoroutines();
	}
	
	public void React(Player.Reaction reaction)
	{
		Reset();
		enabled = true;			//it's a small perfornmace boost
		
		sprite.PlayAnim((int) reaction);
		// iconSizes needs an entry for each reaction value used, because the enum value is the
		// array index.
		sprite.SetSize(iconSizes[(int) reaction].x, iconSizes[(int) reaction].y);
		
		Grow();
	}
	
	
	////////////////////////////////////////
	
		
	void Grow()
	{
		//anims
		if (gameObject) {
			
			renderer.enabled = true;
			transform.localScale = Vector3.zero;
			
			AnimateScale.Do(gameObject, EZAnimation.ANIM_MODE.To, Vector3.one * 1.5f, EZAnimation.spring, 0.5f, 0f, null, Shrink);
			
		}		
	}
	
	
	void Shrink(EZAnimation animation)
	{	  
		if (gameObject) {
			AnimateScale.Do(gameObject, EZAnimation.ANIM_MODE.To, Vector3.one, EZAnimation.quinticIn, 0.25f, 0f, null, Fade);
		}
	}
	
	
	void Fade(EZAnimation animation)
	{
		if (gameObject) {
			FadeSprite.Do(gameObject.GetComponent<PackedSprite>(), EZAnimation.ANIM_MODE.To, INVISIBLE, EZAnimation.linear, 0.1f, 0, null, Poof);
		}
	}
	
	
	void Poof(EZAnimation animation)
	{
			if (gameObject) {
				// Disabling the component also stops LateUpdate until the next React enables it.
				if (!reusable) Destroy(gameObject);				//we can reuse
				else enabled = false;		//performance boost
			}
	}
	
	
	void LateUpdate() {
		if (me) {
			Vector3 parentScale = me.parent.localScale;
			Vector3 locScale = me.localScale;
			
            // Giving the local x the sign of the parent's x cancels the flip. For example, a
            // parent at x -1 turns local 1.5 into -1.5, so the icon still reads unmirrored. This
            // requires a parent.
            locScale.x = Mathf.Sign(parentScale.x) * Mathf.Abs(locScale.x);
            me.localScale = locScale;
		}
	}
}
