/*
 * Removes its own GameObject at Awake or Start when the flag for the current platform, or for the
 * iOS device generation, is set. In the phase chosen by when, the object asks ShouldAnnhililate
 * for that flag and then destroys itself, either immediately or deferred, depending on immediate.
 * Platforms and devices that have no flag never cause destruction.
 */
using UnityEngine;

/// <summary>
/// GameObjectDestroyer destroys a GameObject on demand
/// mostly for use to destroy objects when Unity prefab
/// flags do not allow for per-platform destruction of objects.
/// </summary>
public class GameObjectDestroyer : MonoBehaviour 
{
    #region Fields
	/// <summary>
	/// Only the selected phase runs the check, and the other phase does nothing.
	/// </summary>
	public When when;

	public bool destroyForWindowsEditor;
	public bool destroyForWindowsPlayer;
	public bool destroyForWindowsWebPlayer;
	public bool destroyForMacEditor;
	public bool destroyForMacPlayer;
	public bool destroyForMacWebPlayer;
	
	public bool destroyFor1stGenIPod;
	public bool destroyFor2ndGenIPod;
	public bool destroyFor3rdGenIPod;
	public bool destroyFor1stGenIPhone;
	public bool destroyFor2ndGenIPhone;
	public bool destroyFor3rdGenIPhone;
	public bool destroyFor1stGenIPad;

    /// <summary>
    /// True uses DestroyImmediate, which removes the object at once; false uses Destroy, which
    /// Unity defers until the end of the current frame.
    /// </summary>
    public bool immediate = true;
    #endregion

    #region Unity Message Support
	void Awake()
	{
        if (when == When.Awake)
        {
            if (ShouldAnnhililate())
            {
                if (immediate)
                {
                    DestroyImmediate(gameObject);
                }
                else
                {
                    Destroy(gameObject);
                }
            }
        }
	}

	/// <summary>
	/// Start runs after the Awake of objects loaded with the scene, so with When.Start their Awake
	/// can still find this object.
	/// </summary>
	void Start()
	{
        if (when == When.Start)
        {
            if (ShouldAnnhililate())
            {
                if (immediate)
                {
                    DestroyImmediate(gameObject);
                }
                else
                {
                    Destroy(gameObject);
                }
            }
        }
	}
    #endregion

    #region Kill
    /// <summary>
    /// Maps the platform to its flag; for iPhonePlayer it maps the device generation instead, so an
    /// unlisted generation breaks out and returns false like any unlisted platform.
    /// </summary>
    bool ShouldAnnhililate()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.OSXEditor:
                return destroyForMacEditor;

            case RuntimePlatform.OSXPlayer:
                return destroyForMacPlayer;

            case RuntimePlatform.OSXWebPlayer:
                return destroyForMacWebPlayer;

            case RuntimePlatform.WindowsEditor:
                return destroyForWindowsEditor;

            case RuntimePlatform.WindowsPlayer:
                return destroyForWindowsPlayer;

            case RuntimePlatform.WindowsWebPlayer:
                return destroyForWindowsWebPlayer;

            case RuntimePlatform.IPhonePlayer:
                switch (iPhone.generation)
                {
                    case iPhoneGeneration.iPodTouch1Gen:
                        return destroyFor1stGenIPod;
                    case iPhoneGeneration.iPodTouch2Gen:
                        return destroyFor2ndGenIPod;
                    case iPhoneGeneration.iPodTouch3Gen:
                        return destroyFor3rdGenIPod;
                    case iPhoneGeneration.iPhone:
                        return destroyFor1stGenIPhone;
                    case iPhoneGeneration.iPhone3G:
                        return destroyFor2ndGenIPhone;
                    case iPhoneGeneration.iPhone3GS:
                        return destroyFor3rdGenIPhone;
                    case iPhoneGeneration.iPad1Gen:
                        return destroyFor1stGenIPad;
                }
                break;
        }

        return false;
    }
    #endregion

    #region Enumerations
    /// <summary>
    /// Awake is the default value, so a field that is never set checks in Awake.
    /// </summary>
    public enum When
    {
        Awake,
        Start
    }
    #endregion
}
