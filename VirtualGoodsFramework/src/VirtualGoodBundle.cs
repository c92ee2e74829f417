/*
 * Downloads an asset bundle for a virtual good, either on demand or in Awake or Start, and serves
 * resources by name from it. A coroutine builds the request from a full URL or, when no scheme is
 * given, from a platform-specific location. It waits for the download, keeps the bundle on success
 * and then releases the download. Unload frees the bundle and the objects loaded from it, so a
 * later Fetch downloads again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VirtualGoodBundle : VirtualGoodsFramework.VirtualGood {

	public string assetBundleURL;

	public enum FetchType {
		Manual, Awake, Start
	}
	public FetchType whenToFetch = FetchType.Manual;

	bool fetched = false;
	WWW download;
	AssetBundle assetBundle;
	
	protected override void Awake() {
		base.Awake();

		if(whenToFetch == FetchType.Awake) {
			Fetch();
		}
	}
	protected override void Start() {
		base.Start();

		if(whenToFetch == FetchType.Start) {
			Fetch();
		}
	}

	public void Fetch() {
		StartCoroutine("_Fetch");
	}
	IEnumerator _Fetch() {
		if(!fetched) {
			// Only a scheme at the very start counts, so "goods/hat.unity3d" has none and goes to
			// the platform switch.
			if(assetBundleURL.IndexOf("file://") == 0 || assetBundleURL.IndexOf("http://") == 0 || assetBundleURL.IndexOf("https://") == 0) {
				download = new WWW(assetBundleURL);
			}
			else {
				switch(Application.platform) {
				case RuntimePlatform.OSXWebPlayer:
				case RuntimePlatform.WindowsWebPlayer:
					download = new WWW(assetBundleURL);
					break;
				case RuntimePlatform.OSXEditor:
				case RuntimePlatform.WindowsEditor:
					// In the editor, a bare name such as hat.unity3d is read from the Bundles
					// folder under the project's data path.
					download = new WWW("file://" + Application.dataPath + "/Bundles/" + assetBundleURL);
					break;
				default:
					// No bundle folder is known on other platforms, so nothing is fetched.
					yield break;
				}

			}

			yield return download;

			assetBundle = download.assetBundle;

			if(assetBundle == null) {
				Debug.LogError("could not load virtual good asset bundle");
			}
			else {
				fetched = true;
			}

			download.Dispose();
			download = null;
		}
		else {
			yield return null;
		}
	}
	public float FetchProgress {
		get {
			if(download != null) {
				return download.progress;
			}

			return fetched ? 1 : 0;
		}
	}
	public bool IsLoaded {
		get {return fetched;}
	}
	public AssetBundle AssetBundle {
		get {return assetBundle;}
	}
	
	public void Unload() {
		if(assetBundle != null) {
			assetBundle.Unload(true);
			assetBundle = null;
		}

		fetched = false;
	}

	public override bool ResourceExists (string name)
	{
		return true;
	}
	public override object GetResourceByName (string name)
	{
		if(assetBundle != null) {
			return assetBundle.Load(name);
		}

		Debug.LogWarning("unable to find bundle resource by name: " + name);

		return null;
	}
}
