using UnityEngine;

public abstract class NuGUIUnityGUIObject : NuGUIObject
{
	public const int NO_STYLE = -1;

	/// <summary>
	/// The UnitygameObject can avail itself of a GUISkin custom style
	/// </summary>
	public GUISkin guiSkin;

	protected virtual void Awake()
	{
		
	}

	/// <summary>
	/// Draw your UI here. Called from OnGUI().
	/// </summary>
	protected abstract void DrawUnityGUI();

	/// <summary>
	/// Unity GUI drawing has no tint or depth here, so both ignore writes and return fixed values.
	/// </summary>
	public override Color Tint 
	{	// no-op...for NuGUIObject child compatibility with NuGUIUnityGUIObject child
		get{ return Color.white; }
		set{}
	}

	public override float Depth
	{	// no-op...for NuGUIObject child compatibility with NuGUIUnityGUIObject child
		get{ return 0.0f;}
		set {}
	}

    /// <summary>
    /// Applies this object's skin and hands drawing over to DrawUnityGUI.
    /// 
    /// DrawUnityGUI is the mechanism that accomplishes the same task as OnGUI.
    /// </summary>
	protected virtual void OnGUI()
	{
		GUI.skin = guiSkin;
		DrawUnityGUI();
	}
}
