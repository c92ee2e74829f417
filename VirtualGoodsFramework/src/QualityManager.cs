/*
 * Holds the texture and effects quality levels that selectors read when they run. Access goes
 * through the lazily found scene instance. It also has per-device inspector fields for both
 * categories. Awake registers for the first initialization notification, so it is registered
 * before the selectors, which listen on the second one.
 */
using UnityEngine;

/// <summary>
/// Centralized script keeps track of what the texture quality should be set to.
/// </summary>
public class QualityManager : MonoBehaviour
{
	public enum Quality
	{
		/// <summary>
		/// No selector switch handles Auto. A MaterialQualitySelector given Auto finds no material
		/// and disables its renderer.
		/// </summary>
		Auto,
		Low,
		Medium,
		High
	}
	
	public Quality qualityTexture = Quality.Auto;
	public Quality qualityEffects = Quality.Auto;
	
	public Quality iPodTouch1GenTexture = Quality.Medium;
	public Quality iPodTouch2GenTexture = Quality.High;
	public Quality iPodTouch3GenTexture = Quality.High;
	public Quality iPhoneTexture = Quality.Low;
	public Quality iPhone3GTexture = Quality.Medium;
	public Quality iPhone3GSTexture = Quality.High;
	public Quality iPhoneBetterTexture = Quality.High;

	public Quality iPodTouch1GenEffects = Quality.Medium;
	public Quality iPodTouch2GenEffects = Quality.High;
	public Quality iPodTouch3GenEffects = Quality.High;
	public Quality iPhoneEffects = Quality.Low;
	public Quality iPhone3GEffects = Quality.Medium;
	public Quality iPhone3GSEffects = Quality.High;
	public Quality iPhoneBetterEffects = Quality.High;
	
	private static QualityManager mInstance = null;
	/// <summary>
	/// The first access searches the scene and caches the result. It returns null and logs if no
	/// instance exists, and callers then fail on dereference.
	/// </summary>
	public static QualityManager instance{
		get{
			if(mInstance == null){
				mInstance = FindObjectOfType(typeof(QualityManager)) as QualityManager;
				if (mInstance == null){
					Debug.Log("Could not locate a QualityManager object. You have to have exactly one QualityManager in the scene.");
				}
			} 
			return mInstance;		
		}
	}	
	
	/// <summary>
	/// Do the init for the setting of texture quality once an instance
	/// is placed in the Scene.
	/// </summary>
	void Awake()
	{
		// NotificationCenter must exist by this Awake, because the instance getter is dereferenced
		// directly.
		NotificationCenter.instance.AddObserver(gameObject, NotificationCenter.InitializationSequence1);
	}
	
	private void InitializationSequence1()
	{
	}

	public Quality TextureQuality
	{
		get{ return qualityTexture;}
		set{ qualityTexture = value;}
	}
	
	public Quality EffectsQuality
	{
		get{ return qualityEffects;}
		set{ qualityEffects = value;}
	}
}
