using UnityEngine;

/// <summary>
/// Class for decorating a loot prefab that get 'dug' up.
/// </summary>
[RequireComponent (typeof(PackedSprite))]
public class GraveyardLoot : MonoBehaviour 
{
	public float floatUpDistance = 32f;							// distance up the item should travel
	public float floatUpDuration = 3f;							// second to rise up before destroy

	public GraveyardLoot()
	{
	}
	
	/// <summary>
	/// Creates an instance of this prefab, decorates it as desired, and returns the sprite
	/// for customized animation.
	/// </summary>
	/// <param name='position'>
	/// Position to spawn into.
	/// </param>
	public PackedSprite Spawn( Vector3 position )
	{
		var go = Instantiate( gameObject, position, Quaternion.identity ) as GameObject;
		// Starting at zero scale lets the spring animation below grow it up to 0.5.
		go.transform.localScale = Vector3.zero; // for grow effect
		
		GraveyardLoot goLoot = go.GetComponent<GraveyardLoot>();

		// The upward drift is applied on z, not y.
		AnimatePosition.Do( go, EZAnimation.ANIM_MODE.By, new Vector3( 0f, 0f, goLoot.floatUpDistance ), EZAnimation.linear, goLoot.floatUpDuration, 0f, null, null );
		AnimateScale.Do( go, EZAnimation.ANIM_MODE.To, Vector3.one * 0.5f, EZAnimation.spring, goLoot.floatUpDuration / 4f, 0f, null, null );
		// The fade is delayed by half the duration and then runs for the other half, so it
		// finishes exactly at floatUpDuration.
		FadeSprite.Do( go.GetComponent<PackedSprite>(), EZAnimation.ANIM_MODE.To, new Color( 1, 1, 1, 0 ), EZAnimation.linear, goLoot.floatUpDuration / 2f, goLoot.floatUpDuration / 2f, null, null ); // delay and fade quick
		
		// destroy it after fade out complete
		Destroy ( go, goLoot.floatUpDuration + 0.1f );
		
		return go.GetComponent<PackedSprite>();
	}
}
