/*
 * Chooses a resolution folder at Awake and resolves resource paths against it. It falls back to
 * common/ and then to the bare path. The chosen level is stored in a static field, so the static
 * Load overloads work without an instance.
 */
using UnityEngine;

/// <summary>
/// Handles the resolution of the resources that are loaded and ensures
/// that at least the common/ is checked if the specific resource does not exist.
/// </summary>
public class ResourceResolutionManager : MonoBehaviour
{
	public enum Rez
	{
		platform,
		low,
		medium,
		high
	}
	
	public bool forceToDefault = false;
	
	public Rez override1stGenIPod;
	public Rez override2ndGenIPod;
	public Rez override3rdGenIPod;
	public Rez override4thGenIPod;
	public Rez override1stGenIPhone;
	public Rez override2ndGenIPhone;
	public Rez override3rdGenIPhone;
	public Rez override4thGenIPhone;
	
	public Rez override1stGenIPad;
	public Rez override2ndGenIPad;
	public Rez override3rdGenIPad;
	
	public Rez defaultRez = Rez.high;
	
	public Rez platformOSX = Rez.high;
	public Rez platformWindows = Rez.high;
	public Rez platformOSXWeb = Rez.high;
	public Rez platformWindowsWeb = Rez.high;
	
	public Rez platformIPhone480 = Rez.low;
	public Rez platformIPhone960 = Rez.high;
	
	public Rez platformIPad1024 = Rez.high;
	public Rez platformIPad2048 = Rez.high;
	
	public Rez platformAndroid480 = Rez.low;
	public Rez platformAndroid800 = Rez.high;

	/// <summary>
	/// Static, so it keeps its last value. Loads run before this Awake use the high default.
	/// </summary>
	public static Rez resolution = Rez.high;
	
	private void Awake()
	{
		resolution = defaultRez;
		if(!forceToDefault)
		{
		// Example: a 480-wide screen uses platformAndroid480, widths of 800 or more use
		// platformAndroid800, and any other width keeps defaultRez.
		if(Screen.width == 480)
		{
			resolution = platformAndroid480;
		}
		else if(Screen.width >= 800)
		{
			resolution = platformAndroid800;
		}
		}
	}
	
	public static Object Load(string path, Rez rez, bool commonOnly)
	{
		Object o = null;

		if(!commonOnly)
		{
			o = Resources.Load(rez.ToString() + "/" + path);
		}
		// Example: Load("ui/bg", medium, false) tries "medium/ui/bg", then "common/ui/bg", then
		// "ui/bg". The first non-null result wins, and null means none was found.
		if(commonOnly || o == null)
		{
			o = Resources.Load("common/" + path);
		}
		if(o == null)
		{
			o = Resources.Load(path);
		}
		return o;
	}
	
	public static Object Load(string path)
	{
		return Load(path, resolution, false);
	}
	
	public static Object Load(string path, bool commonOnly)
	{
		return Load(path, resolution, commonOnly);
	}
}
