// Stands in for Unity's Social (no game service signed in), Caching (nothing cached), AssetBundle (holds what it is
// given) and the on-screen TouchScreenKeyboard (it stays open with its first text until a test types with Type).
using System;
using System.Collections.Generic;
namespace UnityEngine
{
	public interface ILocalUser
	{
		bool authenticated { get; }
	}

	public static class Social
	{
		class NoUser : ILocalUser
		{
			public bool authenticated { get { return false; } }
		}
		static readonly ILocalUser user = new NoUser();
		public static ILocalUser localUser { get { return user; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { if (callback != null) callback(false); }
		public static void ReportScore(long score, string board, Action<bool> callback) { if (callback != null) callback(false); }
	}

	public static class Caching
	{
		public static bool CleanCache() { return true; }
		public static bool IsVersionCached(string url, int version) { return false; }
	}

	public class AssetBundle : Object
	{
		readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		Object main;
		public Object mainAsset { get { return main; } }

		public bool Contains(string name) { return assets.ContainsKey(name); }
		public Object Load(string name) { Object o; return assets.TryGetValue(name, out o) ? o : null; }
		public Object Load(string name, Type type) { Object o = Load(name); return o != null && type.IsInstanceOfType(o) ? o : null; }
		public Object[] LoadAll() { return new List<Object>(assets.Values).ToArray(); }
		public void Unload(bool unloadAllLoadedObjects) { assets.Clear(); main = null; }
	}

	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	public class TouchScreenKeyboard
	{
		public static bool hideInput, autorotateToPortrait = true, autorotateToPortraitUpsideDown = true,
			autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true;
		public string text;
		public bool active = true, done;
		static TouchScreenKeyboard shown;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type, bool autocorrection)
		{
			TouchScreenKeyboard k = new TouchScreenKeyboard();
			k.text = text ?? "";
			shown = k;
			return k;
		}

		// Stand-in setter: the player types text on the keyboard on screen and taps Done.
		public static void Type(string text)
		{
			if (shown == null) return;
			shown.text = text;
			shown.done = true;
			shown.active = false;
			shown = null;
		}
	}
}
