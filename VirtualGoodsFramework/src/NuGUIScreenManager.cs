/*
 * Keeps the public surface of a screen and orientation manager with no behaviour behind it. The
 * component destroys itself in Awake, the instance accessor returns null, and both orientation
 * methods have empty bodies. Callers can compile against these members and call them, but no
 * orientation checks or changes result.
 */
using UnityEngine;

public class NuGUIScreenManager : MonoBehaviour
{
    public const string TagOrientationChangeListener = "OrientationChangeListener";

    public bool screenCanDarken = false;
    public bool adjustToOrientationChange = true;
    public float orientationCheckRate = 1f;
    public bool alterOrientationOnlyIfChanged = false;
	
	public bool supportLandscapeLeft = true;
    public bool supportLandscapeRight = true;
    public bool supportPortrait = false;
    public bool supportPortraitUpsideDown = false;

    public bool dontDestroyOnLoad = true;

    #region MonoBehaviour loop
    /// <summary>
    /// Destroy(this) removes only this component; its GameObject and the other components on it
    /// stay. The removal takes effect at the end of the current frame, so calls made before then
    /// still reach the component.
    /// </summary>
    void Awake()
    {
        // This component always removes itself
        Destroy(this);       
    }
    #endregion	

    /** ================================================================================================================================================================
	 * Property: instance
	 * Summary:  Always returns null.
	================================================================================================================================================================= **/
	public static NuGUIScreenManager instance
	{
		// Callers that reach this manager through instance must handle null, because no shared
		// instance is ever kept.
		get
		{
			return null;
		}
	}

    /** ================================================================================================================================================================
	 * Method:  AddOrientationChangeListener
	 * Summary: Does nothing.
	 * Params:  listener - The GameObject that would listen for orientation changes.
	================================================================================================================================================================= **/
    public void AddOrientationChangeListener(GameObject listener)
    {
    }

    /** ================================================================================================================================================================
	 * Method:  CheckAndAdjustOrientation
	 * Summary: Does nothing.
	================================================================================================================================================================= **/
    public void CheckAndAdjustOrientation()
    {
    }
}
