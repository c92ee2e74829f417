/*
 * Holds one asset bundle that is fetched from a URL and then read by resource name. Awake uses the
 * screen width to decide whether the container applies to this device. If it does, the container
 * registers with the scene's AssetBundleManager and can load at once; if not, the component
 * destroys itself. LoadCoroutine builds the request path, waits for the download, keeps the bundle
 * and disposes the request. Unload frees the bundle together with the objects loaded from it.
 */
using UnityEngine;
using System.Collections;

public class AssetBundleContainer : MonoBehaviour {
	
	public string id;
	public string url;
	public bool isRigid = false;
	public bool autoLoad = false;

	public bool forPlatformOSX;
	public bool forPlatformWindows;
	public bool forPlatformOSXWeb;
	public bool forPlatformWindowsWeb;

	public bool forIPhone480;
	public bool forIPhone960;

	public bool forIPad1024;
	public bool forIPad2048;

	public bool forAndroid480 = false;
	public bool forAndroid800;
	
	private WWW download;
	private AssetBundle assetBundle;
	
	void Awake() {
		
		// Only a width of exactly 480 (forAndroid480) or of 800 or more (forAndroid800) can turn
		// loading on; any other width leaves this false, and the container is destroyed.
		bool loadForThisDevice = false;
		
		// HACK: assume phone w/ this width s.t. it's either android or iPhone
		if (Screen.width == 480) {
			loadForThisDevice = forAndroid480;
		}
		// HACK: assume tablet w/ this width s.t. it's either android or iPad
		else if (Screen.width >= 800) {
			loadForThisDevice = forAndroid800;
		}
		
		if (loadForThisDevice) {
			AssetBundleManager manager = AssetBundleManager.instance;
			if (manager != null) {
				manager.AddContainer(this);
				if (autoLoad) {
					Load();
				}
			} else {
				Debug.LogError("unable to locate asset bundle manager in the scene");
			}
		} else {
			// Destroys only this component, not its GameObject.
			Destroy(this);
		}
		
	}	

	// query state
	
	public bool IsLoaded {
		get { return (assetBundle != null); }
	}
	
	// calls
	
	public void Load() {
		StartCoroutine(LoadCoroutine());
	}
	
	public IEnumerator LoadCoroutine()
	{
		// ok , get the AssetBundle
		Debug.Log("load");
		
		// A bundle that is already held is not fetched again.
		if (assetBundle == null) {
			if (url.Length > 0) {
				if ((url.IndexOf("file://") == 0) || (url.IndexOf("http://") == 0) || (url.IndexOf("https://") == 0)) {
					download = new WWW(url);
				} else {
					if ((Application.platform == RuntimePlatform.OSXWebPlayer) || (Application.platform == RuntimePlatform.WindowsWebPlayer)) {
						download = new WWW(url);
					} else if ((Application.platform == RuntimePlatform.OSXEditor) || (Application.platform == RuntimePlatform.WindowsEditor)) {
						download = new WWW("file://" + Application.dataPath + "/AssetBundles/Editor/" + url);
					} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
						download = new WWW("file://" + Application.dataPath + "/Raw/" + url);
					}
				}
				if (download != null) {
					// Yielding the WWW suspends the coroutine until the download finishes.
					yield return download;
					assetBundle = download.assetBundle;
					if (assetBundle == null) {
						Debug.LogError("could not load asset bundle");
					}
					// The request is disposed after its bundle is taken, whether or not the bundle
					// loaded.
					download.Dispose();
					download = null;
				}		
			} else {
				Debug.LogError("asset bundle container URL is invalid");
			}
		}
	}
	
	public void Unload() {
		if (assetBundle != null) {
			assetBundle.Unload(true);
			assetBundle = null;
		}
	}
	
	public AssetBundle AssetBundle {
		get { return assetBundle; }
	}
	
	public bool ResourceExists(string name) {
		return (assetBundle != null && assetBundle.Contains(name));
	}
	
	/// <summary>
	/// Returns null with a warning when the bundle is not loaded yet or does not contain the name.
	/// </summary>
	public object GetResourceByName(string name) {
		if (assetBundle != null) {
			if (assetBundle.Contains(name)) {
				return assetBundle.Load(name);
			}
		}
		Debug.LogWarning("unable to find bundle resource by name: " + name);
		return null;
	}
	
}
