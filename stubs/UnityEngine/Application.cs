// Stands in for UnityEngine.Application: platform facts (settable), data folders, level loading, URLs and quitting.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static bool isEditor;
		public static bool isWebPlayer;
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool isPlaying = true;
		public static int targetFrameRate = -1;
		// Stand-in's own: the last address OpenURL was given.
		public static string lastOpenedURL;

		// The build's level list (index = position, sent with OnLevelWasLoaded); a level is added when first loaded.
		static readonly List<string> levels = new List<string>();
		public static string loadedLevelName { get; private set; }
		// Stand-in's own: raised when a level load is asked (level name).
		public static event Action<string> OnLevelLoadRequested;
		// Stand-in's own: raised when the load takes effect at the end of the frame: old objects are gone (unless additive), before
		// OnLevelWasLoaded is sent; the start and the tests build the level's objects here (level name, additive).
		public static event Action<string, bool> OnLevelLoaded;

		class Load { public string name; public int index; public bool additive; public AsyncOperation op; }
		static readonly List<Load> pending = new List<Load>();

		// The device's data folder: persistentDataPath, and dataPath = folder + "/Data". PlayerPrefs live here.
		// Stand-in setter: SetDataFolder.
		static string folder = Path.Combine(Path.GetTempPath(), "unity-standin-data");
		public static void SetDataFolder(string path) { folder = Path.GetFullPath(path).TrimEnd('/'); }
		public static string persistentDataPath { get { return folder; } }
		public static string dataPath { get { return folder + "/Data"; } }

		public static void LoadLevel(string name) { Request(name, false); }
		public static void LoadLevelAdditive(string name) { Request(name, true); }
		public static AsyncOperation LoadLevelAsync(string name) { return Request(name, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Request(name, true); }

		static AsyncOperation Request(string name, bool additive)
		{
			int index = levels.IndexOf(name);
			if (index < 0) { levels.Add(name); index = levels.Count - 1; }
			Load load = new Load { name = name, index = index, additive = additive, op = new AsyncOperation() };
			pending.Add(load);
			Debug.Log("Application: loading level " + name + (additive ? " (additive)" : ""));
			Action<string> h = OnLevelLoadRequested;
			if (h != null) h(name);
			return load.op;
		}
		internal static void FinishLevelLoad()
		{
			while (pending.Count > 0) {
				Load load = pending[0];
				pending.RemoveAt(0);
				if (!load.additive) {
					foreach (GameObject go in EngineLoop.objects.ToArray())
						if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad && !go.prefab) EngineLoop.DestroyNow(go);	// prefabs are assets
					loadedLevelName = load.name;
				}
				Action<string, bool> h = OnLevelLoaded;
				if (h != null) h(load.name, load.additive);
				load.op.isDone = true;
				EngineLoop.SendToAll("OnLevelWasLoaded", load.index, true);
			}
		}

		public static void OpenURL(string url)
		{
			lastOpenedURL = url;
			Debug.Log("Application.OpenURL: " + url);
		}

		// Sends OnApplicationQuit to every live behaviour, saves PlayerPrefs and ends the loop.
		public static void Quit()
		{
			if (EngineLoop.Quitting) return;
			EngineLoop.SendToAll("OnApplicationQuit", null, false);
			PlayerPrefs.Save();
			EngineLoop.Quitting = true;
		}

		internal static void Reset()
		{
			isEditor = isWebPlayer = false;
			platform = RuntimePlatform.Android;
			iPhone.generation = iPhoneGeneration.Unknown;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			isPlaying = true;
			targetFrameRate = -1;
			lastOpenedURL = null;
			loadedLevelName = "";
			pending.Clear();
			OnLevelLoadRequested = null;
			OnLevelLoaded = null;
		}
		static Application() { loadedLevelName = ""; }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
	}

	// The handheld's model: settable, Unknown unless a run sets it.
	public static class iPhone
	{
		public static iPhoneGeneration generation;
	}

	public enum iPhoneGeneration { Unknown, iPhone, iPhone3G, iPhone3GS, iPodTouch1Gen, iPodTouch2Gen, iPodTouch3Gen, iPad1Gen }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
}
