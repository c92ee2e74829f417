/*
 * A grave the player can dig once. Acting on it starts a timed action of digTime seconds. Done
 * then marks it dug, switches the sprite to animation 1, has the doctor speak a random line and
 * report completion, and raises OnDug. After that, IsInteractable returns false.
 */
using UnityEngine;

[RequireComponent(typeof(PackedSprite))]
public class Grave : PhysicalObject 
{
	public delegate void GraveHandler(Grave grave);
	public static event GraveHandler OnDug;
	
	public float digTime = 5.0f;
	
	private const string ACT_ANIM_DIG_E = "dig_e";
	private const string ACT_ANIM_DIG_W = "dig_w";
	
	/// <summary>
	/// Inclusive bounds of the spoken text tags; the Random.Range call adds 1 to TALK_END because
	/// its int overload excludes the upper bound.
	/// </summary>
	private const int TALK_START = 856;
	private const int TALK_END = 880;
	

	bool dug = false;
	
	public override bool IsInteractable(Player requester)
	{
		return dug == false;
	}
	
	protected override void ActOnObject(GameObject who)
	{
		base.ActOnObject (who);
		
		// Listeners on this object learn the action's length before it ends.
		SendMessage("OnTemporalEventBegin", digTime, SendMessageOptions.DontRequireReceiver);
		
		// Done is invoked by its string name, so renaming Done would stop the dig from ever
		// finishing.
		Invoke("Done", digTime);
	}
	
	protected override void Done()
	{
		base.Done ();
		
		dug = true;
		gameObject.GetComponent<PackedSprite>().PlayAnim(1);
		
		Doctor.instance.Say((LocalizedTags.Text)Random.Range(TALK_START, TALK_END + 1), 3.0f);
		Doctor.instance.SendMessage("ActOnObjectComplete", gameObject);
        
        if (OnDug != null)
        {
            OnDug(this);
        }
			
	}
	
	/// <summary>
	/// Only east- and west-facing pads get dig animations; any other facing uses the base
	/// animation.
	/// </summary>
	public override ActAnimation ActAnimation( PathingPad pathingPad, Player who )
	{
		switch ( pathingPad.facing )
		{
		case Def.Facing.E:
			return actAnimationTable[ ACT_ANIM_DIG_E ];
		case Def.Facing.W:
			return actAnimationTable[ ACT_ANIM_DIG_W ];
		default:
			return base.ActAnimation( pathingPad, who );
		}
	}
}
