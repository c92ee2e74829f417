/*
 * Serializable data holder pairing two background flags with a NuGUIMenuBackground reference and a
 * texture path.
 */
using System;

/// <summary>
/// nuGUI background properties. 
/// </summary>
[Serializable]
public class NuGUIBackgroundProperties
{
  public bool useDefaultBackgroundObject;
  public bool useSpecifiedBackgroundTexture;
  public NuGUIMenuBackground menuBackground;
  public string backgroundTexturePath;
}
