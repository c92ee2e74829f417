using System;
using UnityEngine;
using NuGui;

/// <summary>
/// Menu drawn with immediate-mode Unity GUI; the style helpers take an index into
/// guiSkin.customStyles, or -1 for the skin's default style.
/// </summary>
public abstract class NuGUIMenuUnityGUI : NuGUIMenu
{
	public const int NO_CUSTOM_STYLE = -1;

	public GUISkin guiSkin;

	protected abstract void DrawUnityGUI();

	protected virtual void Awake()
	{
		
	}
	
	/// <summary>
	/// Called by Unity.  Create your GUI objects in DrawUnityGUI, not here. Called many
	/// times a second.
	/// </summary>
	protected virtual void OnGUI()
	{
		// The skin is assigned on every OnGUI pass because GUI.skin is shared state that other
		// OnGUI callers may change between passes.
		GUI.skin = guiSkin;
		DrawUnityGUI();
	}

	protected void Label(Rect rect, String text, int style)
	{
		if(style == NO_CUSTOM_STYLE)
		{
			GUI.Label(rect, text);
		} else {
			// Any style other than -1 must be a valid index into customStyles, or the array access
			// throws.
			GUI.Label(rect, text, guiSkin.customStyles[style]);
		}
	}

	protected void Image(Rect rect, Texture image)
	{
		//Just use custom style 0 from skin to do NO style, if no skins exist
		GUI.Label(rect, image, guiSkin.customStyles[0]); 
	}

	protected void Image(Rect rect, Texture image, int style)
	{
		if(style == NO_CUSTOM_STYLE)
		{
			GUI.Label(rect, image);
		} else {
			GUI.Label(rect, image, guiSkin.customStyles[style]);
		}
	}

	protected void Box(Rect rect, String text, int style)
	{
		if(style == NO_CUSTOM_STYLE)
		{
			GUI.Box(rect, text);
		} else {
			GUI.Box(rect, text, guiSkin.customStyles[style]);
		}
	}

	protected Boolean Button(Rect rect, String text, int style)
	{
		Boolean result = false;

		if(style == NO_CUSTOM_STYLE)
			result = GUI.Button(rect, text);
		else
			result = GUI.Button(rect, text, guiSkin.customStyles[style]);
		
		return(result);
	}

	protected Boolean Toggle(Rect rect, Boolean value, String text, int style)
	{
		Boolean result = false;

		if(style == NO_CUSTOM_STYLE)
			result = GUI.Toggle(rect, value, text);
		else
			result = GUI.Toggle(rect, value, text, guiSkin.customStyles[style]);

		return(result);
	}

	protected void LabelWithDropShadow(Rect rect, String text, int styleMain, int styleDropShadow,
		int xOffset, int yOffset)
	{
		// The shadow label is drawn first so the main label paints over it; the shadow rect is
		// shifted by the given offsets.
		GUI.Label(new Rect(rect.x + xOffset, rect.y + yOffset, rect.width, rect.height), text, guiSkin.customStyles[styleDropShadow]);
		GUI.Label(rect, text, guiSkin.customStyles[styleMain]);
	}

	protected String TextField(Rect rect, String text, int style, Boolean secure)
	{
		if(secure)
		{
			if(style == NO_CUSTOM_STYLE)
			{
				// With secure set, the text is shown masked with '*'; the returned string is the
				// unmasked edited value.
				return GUI.PasswordField(rect, text, '*');
			} else {
				return GUI.PasswordField(rect, text, '*', guiSkin.customStyles[style]);
			}
		} else {
			if(style == NO_CUSTOM_STYLE)
			{
				return GUI.TextField(rect, text);
			} else {
				return GUI.TextField(rect, text, guiSkin.customStyles[style]);
			}
		}
	}
}
