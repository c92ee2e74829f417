/*
 * Loads an XML asset manifest from Resources, registers each asset definition and dependency
 * group, and fetches asset bundles from a local folder, a remote base URL or a cache on disk.
 * Initialize reads the manifest through InitializeFromXML, which may start coroutines that fetch
 * patch manifests; those re-enter InitializeFromXML and then start bundle acquisition.
 * AcquireBundles downloads bundles that are not yet cached and reports progress through static
 * events. Lookups such as LoadGameObject return prefabs only from bundles or prefabs already in
 * memory, while LoadGameObjectAsync and LoadAssetBundleFromCache first bring the bundle into
 * memory. Cache settings live in static fields, so Initialize must run before any cache method is
 * used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using UnityEngine;

public class AssetManager
	: MonoBehaviour
{
	/// <summary>
	/// Signatures for the static events below; listeners receive the manager, a progress ratio, or
	/// the asset and prefab involved.
	/// </summary>
	public delegate void AssetManagerHandler(AssetManager assetManager);
	public delegate void AssetManagerProgressHandler(AssetManager assetManager, float progress);
	public delegate void AssetHandler(Asset asset);
	public delegate void AssetGameObjectLoadedHandler(Asset asset, string name, GameObject prefab);
	
	/// <summary>
	/// One entry of a named dependency group parsed from the manifest; preload defaults to true
	/// when the XML omits it.
	/// </summary>
	public class GroupDependency
	{
		public string assetId;
		public bool preload;
		
		/// <summary>
		/// Resolves the raw id at read time. A value like "${Foo.Bar}" becomes "Foo.Bar", which is
		/// split on '.' to name a type and a public static parameterless method whose string result
		/// is returned; a value starting with a single "$" is looked up as player mechanics data
		/// under the rest of the string; anything else is returned unchanged.
		/// </summary>
		public string AssetId {
			get {
				if (assetId.StartsWith("${") && assetId.EndsWith("}")) {
					// Drops the leading "${" and trailing "}": for "${Foo.Bar}" (length 10),
					// Substring(2, 7) gives "Foo.Bar".
					string expr = assetId.Substring(2, assetId.Length - 3);
					string[] methodSplits = expr.Split('.');
					Assembly assembly = Assembly.GetExecutingAssembly();
					// The type name is matched case-insensitively in the executing assembly, and a
					// missing type yields null rather than an exception.
					Type type = assembly.GetType(methodSplits[0], false, true);
					MethodInfo validateManagerMethod = type.GetMethod(methodSplits[1]);
					return (string)validateManagerMethod.Invoke(null, null);
				}
				else if (assetId.StartsWith("$")) {
					return DataManager.instance.Player.GetMechanicsData(assetId.Substring(1));
				}
				return assetId;
			}			
		}
	}
	
	/// <summary>
	/// One manifest entry: where the asset lives (bundle, Resources asset or Resources prefab), its
	/// cache version, and the loaded object once it is in memory.
	/// </summary>
	public class Asset
	{
		/// <summary>
		/// Shared across all assets; raised after each bundle request or cache read finishes and
		/// lowered by Unload, so it tracks loaded bundles for the whole manager.
		/// </summary>
		private static int numLoadedAssets = 0;
		
		public enum Type : int { bundle = 0, resource=1, prefab=2 };
		
		public static int NumLoadedAssets {
			set { numLoadedAssets = value; }
			get { return numLoadedAssets; }
		}
		
		public string id;
		public Type assetType;
		public string name = string.Empty;
		public string path = string.Empty;
		public UnityEngine.Object data;
		public int version;
		public bool autounloadable = true;
		public bool bootstrap;
		public bool qualified;
		public bool unloadafterdownload;
		public bool common;
		public bool isFullPath;
		
		public List<string> includes;
		
		private bool isCached;
		/// <summary>
		/// Guards ReadFromCache so that a second call for the same asset while a read is running
		/// only logs a warning.
		/// </summary>
		private bool isLoadingFromCache;
		
		public AssetBundle AsBundle {
			get { return (assetType == Type.bundle) ? (AssetBundle)data : null; }
		}
		
		public GameObject AsGameObject {
			get { return (assetType == Type.prefab) ? (GameObject)data : null; }
		}
		
		/// <summary>
		/// Unlike AsBundle and AsGameObject, this getter loads resource and prefab assets on first
		/// access and keeps the result in data; for a bundle it returns the bundle's main asset.
		/// </summary>
		public UnityEngine.Object AsObject {
			get {
				if (data != null && assetType == Type.bundle) return ((AssetBundle)data).mainAsset;
				if (data == null && assetType == Type.resource) data = Resources.Load(path);
				if (data == null && assetType == Type.prefab) data = Resources.Load(path, typeof(GameObject)) as GameObject;
				return data;
			}
		}

		/// <summary>
		/// Only bundles hold data that this releases; resource and prefab assets are left as they
		/// are and the loaded count is not touched for them.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) {
			if (data != null && assetType == Type.bundle) {
				((AssetBundle)data).Unload(unloadAllLoadedObjects);
				data = null;
				NumLoadedAssets--;
				
				if (Application.isEditor) {
					Debug.Log("asset unloaded from memory: " + id);
				}
			}
		}
		
		/// <summary>
		/// Qualified and common assets resolve through GetResourcePath; plain ones load straight
		/// from path, so for them the id is not appended.
		/// </summary>
		public void LoadFromResources() {
			string resourcePath = path;
			if (qualified || common) {
				resourcePath = GetResourcePath();
			}
			
			if (data == null && assetType == Type.resource) data = Resources.Load(resourcePath);
			if (data == null && assetType == Type.prefab) data = Resources.Load(resourcePath, typeof(GameObject));
			
			if (data == null) {
				Debug.LogError("unable to load managed resource: " + id);
			}
		}
		
		/// <summary>
		/// Builds the Resources path. Qualified assets are prefixed with the current resolution
		/// name, common ones with "common", and the id is appended unless the asset is marked full
		/// path. For example a common asset with path "ui" and id "icons" resolves to
		/// "common/ui/icons", or to "common/ui" when isFullPath is set.
		/// </summary>
		public string GetResourcePath() {
			string resourcePath = path;
			if (qualified) {
				if (path.Length > 0) {
					resourcePath = ResourceResolutionManager.resolution.ToString() + "/" + path;
				}
				else {
					resourcePath = ResourceResolutionManager.resolution.ToString();
				}
				
				// A TextAsset named "redirect" in the resolution folder replaces the whole path
				// with its first line; the id is still appended afterwards unless isFullPath is
				// set.
				TextAsset redirect = (TextAsset)Resources.Load(resourcePath + "/redirect", typeof(TextAsset));
				if (redirect != null) {
					TextReader reader = null;
					try {
						reader = new StringReader(redirect.text);
						resourcePath = reader.ReadLine();
					} finally {
						if (reader != null) reader.Close();
					}
				}
			}
			else if (common) {
				if (path.Length > 0) {
					resourcePath = "common/" + path;
				}
				else {
					resourcePath = "common";
				}				
			}
			
			if (!isFullPath) {
				resourcePath = resourcePath + "/" + id;
			}
			
			return resourcePath;
		}
		
		/// <summary>
		/// With the Unity cache the web URL itself serves as the cache key; otherwise a file URI is
		/// returned only in the editor, and everywhere else the empty result makes ReadFromCache
		/// skip the read.
		/// </summary>
		public string GetCachedPathURI() {
			if (AssetManager.IsUnityBasedCacheEnabled) return AssetManager.instance.GetAssetWebURL(this);
			
			string uri = string.Empty;
			
			if (Application.isEditor) {
				uri = "file://" + Application.dataPath + "/../Cache/android/" + path + ".unity3d";
			}
			
			return uri;
		}
		
		/// <summary>
		/// Outside the editor this returns an empty string, so CheckIfInCache reports false and
		/// WriteToCache returns false on those platforms when the Unity cache is off.
		/// </summary>
		public string GetCachedPath() {
			string uri = string.Empty;
			
			if (Application.isEditor) {
				uri = Application.dataPath + "/../Cache/android/" + path + ".unity3d";
			}
			
			return uri;
		}
		
		public string GetVersionFilePath() {
			string path = string.Empty;
			
			if (Application.isEditor) {
				path = Application.dataPath + "/../Cache/android/" + this.path + ".version";
			}
			
			return path;
		}

		public bool IsCached {
			get { return isCached; }
		}

		#region Cache Methods
		
		/// <summary>
		/// Refreshes IsCached. With the Unity cache the check is keyed by URL and version, so a
		/// version change counts as not cached; the file cache only tests that the bundle file
		/// exists and does not read the version file.
		/// </summary>
		public bool CheckIfInCache() {
			isCached = false;
			
			if (AssetManager.IsUnityBasedCacheEnabled) {
				string uri = AssetManager.instance.GetAssetWebURL(this);
				if (uri.Length > 0) {
					isCached = Caching.IsVersionCached(uri, version);
				}
			}
			else {
				string path = GetCachedPath();
				if (path.Length > 0) {
					isCached = File.Exists(path);
				}
			}
			
			return isCached;
		}
		
		public void RemoveFromCache() {
			if (AssetManager.IsUnityBasedCacheEnabled) {
			}
			else {
				string uri = GetCachedPath();
				if (uri.Length > 0) {
					if (Application.isEditor) Debug.Log("clearing asset from cache: " + id);
					File.Delete(uri);
				}
				
				uri = GetVersionFilePath();
				if (uri.Length > 0) {
					File.Delete(uri);
				}
			}
		}
		
		/// <summary>
		/// Stores the bundle bytes and a sibling ".version" text file holding the version number.
		/// Returns true only when both writes get through without an exception; exceptions are
		/// logged and give false, and the streams are closed in either case.
		/// </summary>
		public bool WriteToCache(byte[] bytes) {
			if (AssetManager.IsUnityBasedCacheEnabled) {
				return true;
			}
			
			string path = GetCachedPath();
			if (path.Length > 0) {
				Debug.Log("caching asset (id=" + id + ") (bytes=" + bytes.Length + ", version=" + version + "): " + path);
				FileStream fs = null;
				TextWriter writer = null;
				
				try {
					fs = new FileStream(path, FileMode.Create);
					fs.Write(bytes, 0, bytes.Length);
					
					string versionPath = GetVersionFilePath();
					writer = new StreamWriter(versionPath, false);
					writer.WriteLine(version);
	
					return true;
				} catch (Exception e) {
					Debug.LogError(e.Message);
				} finally {
					if (fs != null) fs.Close();
					if (writer != null) writer.Close();
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Coroutine that puts the bundle into data either through Unity's versioned cache, which
		/// downloads it when it is not stored, or by reading the cached file URI. On success the
		/// asset is marked cached and the shared loaded count rises; on failure data stays
		/// unchanged.
		/// </summary>
		public IEnumerator ReadFromCache() {
			if (!isLoadingFromCache) {
				isLoadingFromCache = true;
				
				string uri = GetCachedPathURI();
				if (uri.Length > 0) {
					WWW www;
					
					if (AssetManager.IsUnityBasedCacheEnabled) {
						www = WWW.LoadFromCacheOrDownload(uri, version);
					}
					else {
						www = new WWW(uri);
					}
					
					yield return www;
					
					if (www.error == null) {
						data = www.assetBundle;
						isCached = true;
						NumLoadedAssets++;
						Debug.Log("asset cache load complete (id=" + id + "): " + uri);
					}
					else {
						Debug.LogError(www.error);
					}
				}
				
				isLoadingFromCache = false;
			}
			else {
				if (Application.isEditor) {
					Debug.LogWarning("already in the process of reading asset from cache: " + id);
				}
			}
			
			yield break;
		}
		
		#endregion
	}
	
	#region Serialized

	/// <summary>
	/// Resource name prefix of the manifest; Initialize appends "-android", so the default loads
	/// "assets-android".
	/// </summary>
	public string configFile = "assets";
	public bool permitOnlinePatch = true;
	public bool fetchBootstrapOnlyUponInit = true;
	public bool downloadFromWWWInEditor;
	public bool enableUnityBasedCache;
	public bool ignoreResourceResolutionManager;
	/// <summary>
	/// Used in place of the resolution manager's value only when ignoreResourceResolutionManager is
	/// set.
	/// </summary>
	public ResourceResolutionManager.Rez overrideQuality;
	
	#endregion		
	
	string platformConfigFile = string.Empty;
	bool networkReachable = true;
	
	/// <summary>
	/// Keyed by asset id; manifest entries parsed later with the same id replace earlier ones,
	/// which lets patch manifests override the local one.
	/// </summary>
	public Dictionary<string, Asset> library = new Dictionary<string, Asset>();
	public Dictionary<string, List<GroupDependency>> dependencyGroups = new Dictionary<string, List<GroupDependency>>(64);
	
	/// <summary>
	/// Resolution name used as a folder segment in the URLs of qualified bundles; set once by
	/// Initialize.
	/// </summary>
	string quality;
	
	public static event AssetManagerHandler OnAssetManagerError;
	public static event AssetManagerProgressHandler OnAssetManagerDataFetchProgressed;		
	public static event AssetManagerHandler OnAssetManagerDataFetchComplete;
	
	public static event AssetManagerHandler OnRemoteXMLDataFetchError;
	public static event AssetManagerHandler OnRemoteXMLDataFetchDone;	
	
	public static event AssetGameObjectLoadedHandler OnGameObjectLoadComplete;
	public static event AssetHandler OnGameObjectLoadFailure;
	
	/// <summary>
	/// Static, so the baseurl element of whichever manifest was parsed last applies to all URL
	/// building.
	/// </summary>
	private static string baseUrl = string.Empty;
	
	/// <summary>
	/// Copied from enableUnityBasedCache in Initialize so that Asset methods, which have no manager
	/// reference, can read it.
	/// </summary>
	static bool isUnityBasedCacheEnabled;
	
	static AssetManager _instance;
	/// <summary>
	/// Lazily finds the scene's AssetManager; Unity's overloaded bool check also triggers a new
	/// search after the cached object has been destroyed.
	/// </summary>
	public static AssetManager instance {
		get {
			if (!_instance) {
				_instance = FindObjectOfType(typeof(AssetManager)) as AssetManager;
			}
			return _instance;
		}
	}
	
	public static bool DownloadFromWWWInEditor {
		get { return instance.downloadFromWWWInEditor; }
	}
	
	public static bool IsUnityBasedCacheEnabled {
		get { return isUnityBasedCacheEnabled; }
	}
	
	#region Initialization
	
	/// <summary>
	/// Returns true only when the local manifest has no patch URLs and bundle acquisition has been
	/// started here. It returns false when the manifest is missing (after raising
	/// OnAssetManagerError), when the Unity cache is enabled (nothing is prefetched), or when patch
	/// fetches are pending, in which case _UpdateFromRemoteData starts acquisition later.
	/// </summary>
	public bool Initialize() {
		isUnityBasedCacheEnabled = enableUnityBasedCache;
		
		quality = (ignoreResourceResolutionManager) ? overrideQuality.ToString() : ResourceResolutionManager.resolution.ToString();
		
		if (Application.isEditor) {
			Debug.Log("asset manager using quality: " + quality);
		}
		
		if (platformConfigFile.Length == 0) platformConfigFile = configFile + "-android";
		
		TextAsset manifest = (TextAsset)Resources.Load(platformConfigFile, typeof(TextAsset));
		if (manifest != null) {
			if (enableUnityBasedCache) {
				InitializeFromXML(manifest.text);
				return false;
			}
			else {
				if (InitializeFromXML(manifest.text)) {
					return false;
				}
				else {
					if (fetchBootstrapOnlyUponInit) {
						StartCoroutine(AcquireBootstrapBundles());
					}
					else {
						StartCoroutine(AcquireAllBundles());
					}
				}
			}
		}
		else {
			if (Application.isEditor) {
				Debug.LogError("unable to locate " + platformConfigFile + ".xml for asset manager initialization");
			}
			if (OnAssetManagerError != null) OnAssetManagerError(this);
			return false;
		}
	
		return true;
	}
	
	public Asset AssetById(string id) {
		if (library.ContainsKey(id)) {
			return library[id];
		}
		return null;
	}
	
	/// <summary>
	/// Merges a manifest into library and dependencyGroups and may start patch coroutines. Returns
	/// true when at least one patch URL was found, so the caller knows the acquisition step is
	/// handed to the patch coroutine. Only XmlException is caught; values that fail to convert
	/// propagate to the caller.
	/// </summary>
	private bool InitializeFromXML(string xml) {
		bool collectingRemotePatchData = false;
		
		XmlAttribute a;
		TextReader reader = null;
		
		try {
			reader = new StringReader(xml);
				
			XmlDocument xmlDoc = new XmlDocument();
			// No resolver is set, so external DTDs or entities are not fetched while parsing.
			xmlDoc.XmlResolver = null;
			xmlDoc.Load(reader);
			
			//parse the base path to the bundles...
			XmlNode bundles = xmlDoc.GetElementsByTagName("baseurl")[0];
			if (bundles != null) {
				baseUrl = bundles.InnerText;
				// The "$version" token in the base URL is replaced with the bundle version string,
				// so bundles can be served from a folder per version.
				baseUrl = baseUrl.Replace("$version", BundleVersion.AsString());
			}
						
			//parse all of the asset definitions...
			XmlNodeList nodeList = xmlDoc.GetElementsByTagName("asset");
			
			Asset asset;
			
			bool abortAddition;
			
			// Each asset element yields a new Asset; an element without an id is logged and
			// skipped, and the other attributes fall back to defaults when absent.
			foreach (XmlNode node in nodeList) {
				abortAddition = false;
				
				asset = new Asset();
					
				a = node.Attributes["id"];
				if (a == null) {
					abortAddition = true;
					Debug.LogError("no id specified for asset");
				}
				else {
					asset.id = a.Value;
				}
				
				a = node.Attributes["type"];
				if (a != null)
					asset.assetType = (Asset.Type)Enum.Parse(typeof(Asset.Type), a.Value);
				else
					asset.assetType = Asset.Type.bundle;
				
				a = node.Attributes["bootstrap"];
				if (a != null)	asset.bootstrap = Convert.ToBoolean(a.Value);
				
				a = node.Attributes["qualified"];
				if (a != null)	asset.qualified = Convert.ToBoolean(a.Value);
				
				a = node.Attributes["common"];
				if (a != null) 
					asset.common = Convert.ToBoolean(a.Value);
				else
					asset.common = false;
				
				a = node.Attributes["fullpath"];
				if (a != null)
					asset.isFullPath = Convert.ToBoolean(a.Value);
				else
					asset.isFullPath = false;
				
				a = node.Attributes["name"];
				if (a != null)	asset.name = a.Value;
				
				a = node.Attributes["autounloadable"];
				if (a != null) 
					asset.autounloadable = Convert.ToBoolean(a.Value);
				else
					asset.autounloadable = true;
				
				a = node.Attributes["unloadafterdownload"];
				if (a != null) 
					asset.unloadafterdownload = Convert.ToBoolean(a.Value);
				else
					asset.unloadafterdownload = true;

				a = node.Attributes["path"];
				// Bundles without a path attribute use their id as the path; resource and prefab
				// assets keep an empty path.
				if (a == null && asset.assetType == Asset.Type.bundle) {
					asset.path = asset.id;
				}
				else if (a != null) {
					asset.path = a.Value;
				}
					
				a = node.Attributes["version"];
				if (a == null)
					asset.version = 1;
				else
					asset.version = Convert.ToInt32(a.Value);
					
				if (!abortAddition) { //all group/catalog definitions must have IDs...
					if ( library.ContainsKey(asset.id) )
						library[asset.id] = asset;
					else
						library.Add(asset.id, asset);
				}					
			}
			
			XmlNodeList dependenciesList = xmlDoc.GetElementsByTagName("dependencies");
			// Groups with the same name, in one manifest or across patches, append to a single
			// list. An inherit element copies the entries of a group as they stand at that moment
			// and shares the same GroupDependency objects; that group must already be registered,
			// since the lookup uses the indexer.
			foreach (XmlNode node in dependenciesList) {
				foreach (XmlNode groups in node.ChildNodes) {
					if (groups.Name == "group") {
						XmlAttribute att = groups.Attributes["name"];
						string groupName = att.Value;
						
						List<GroupDependency> assets;
						if (dependencyGroups.ContainsKey(groupName)) {
							assets = dependencyGroups[groupName];
						}
						else {
							assets = new List<GroupDependency>(32);
							dependencyGroups.Add(groupName, assets);
						}
						
						foreach (XmlNode deps in groups.ChildNodes) {
							if (deps.Name == "inherit") {
								XmlAttribute groupNameAtt = deps.Attributes["name"];
								string inheritGroupName = groupNameAtt.Value;
								
								List<GroupDependency> inheritGroup = dependencyGroups[inheritGroupName];
								foreach (GroupDependency dep in inheritGroup) {
									assets.Add(dep);
								}
							}
							else if (deps.Name == "dependency") {
								XmlAttribute assetAtt = deps.Attributes["id"];
								
								GroupDependency assetDep = new GroupDependency();
								assetDep.assetId = assetAtt.Value;
								
								XmlAttribute preloadAtt = deps.Attributes["preload"];
								if (preloadAtt != null) {
									assetDep.preload = Convert.ToBoolean(preloadAtt.Value);
								}
								else {
									assetDep.preload = true;
								}
								
								assets.Add(assetDep);
							}
						}
					}
				}
			}
			
			//check for patch data...
			if (permitOnlinePatch) {
				XmlNodeList patches = xmlDoc.GetElementsByTagName("patch");
				foreach (XmlNode node in patches) {
					XmlAttribute patchUrl = node.Attributes["url"];
					if (patchUrl != null) {
						collectingRemotePatchData = true;
						StartCoroutine(_UpdateFromRemoteData(patchUrl.Value));
					}
				}				
			}
		}
		catch (XmlException e) {
			Debug.LogWarning(e.Message);
		}
		finally {
			if (reader != null) reader.Close();
		}
		
		return collectingRemotePatchData;
	}
	
	/// <summary>
	/// Fetches and merges a patch manifest. Empty text counts as a failure and raises
	/// OnRemoteXMLDataFetchError. When the patch itself starts no further patches, the done event
	/// fires and bundle acquisition starts, unless the Unity cache is in use.
	/// </summary>
	private IEnumerator _UpdateFromRemoteData(string url) {
		if (Application.isEditor) {
			Debug.Log("fetching asset patch data from: " + url);
		}
		
		WWW www = new WWW(url);
		yield return www;
		
		if (www.error == null && www.text.Length > 0) {
			if (!InitializeFromXML(www.text)) {
				if (OnRemoteXMLDataFetchDone != null) OnRemoteXMLDataFetchDone(this);
				if (!enableUnityBasedCache) {
					if (fetchBootstrapOnlyUponInit) {
						StartCoroutine(AcquireBootstrapBundles());
					}
					else {
						StartCoroutine(AcquireAllBundles());
					}					
				}
			}
		}
		else {
			if (OnRemoteXMLDataFetchError != null) OnRemoteXMLDataFetchError(this);
		}
	}
	
	#endregion
	
	#region Bundle Management
	
	/// <summary>
	/// Both helpers return AcquireBundles' enumerator unstarted; the caller runs it with
	/// StartCoroutine.
	/// </summary>
	private IEnumerator AcquireAllBundles() {
		List<string> list = new List<string>(8);
		
		foreach (string assetId in library.Keys) {
			list.Add(assetId);
		}
		
		return AcquireBundles(list.ToArray());
	}
	
	private IEnumerator AcquireBootstrapBundles() {
		List<string> list = new List<string>(8);
		foreach (Asset asset in library.Values) {
			if (asset.bootstrap) list.Add(asset.id);
		}
		
		return AcquireBundles(list.ToArray());
	}
	
	/// <summary>
	/// Waits one second, then walks the ids in order, downloading and caching each bundle whose
	/// data is null and which is not already in the cache. Progress is cnt over the number of ids
	/// passed, and cnt counts only ids found in library: with 4 ids of which one is unknown, the
	/// last progress value reported is 0.75. Progress is reported only for assets whose data was
	/// null. The complete event fires after the loop regardless of download errors.
	/// </summary>
	public IEnumerator AcquireBundles(string[] bundleIds) {
		yield return new WaitForSeconds(1.0f);
		if (Application.isEditor) {
			Debug.Log("[start] acquiring asset bundles");
		}
		
		float ttl = bundleIds.Length;
		float cnt = 0;
		
		foreach (string assetId in bundleIds) {
			if (!library.ContainsKey(assetId)) continue;
			
			Asset asset = library[assetId];
			cnt += 1f;
			
			if (asset.data == null) {
				if (asset.assetType == Asset.Type.bundle) {
					if (!asset.CheckIfInCache()) {
						yield return StartCoroutine(DownloadAssetBundle(asset, true));
					}
				}
				
				if (OnAssetManagerDataFetchProgressed != null) {
					OnAssetManagerDataFetchProgressed(this, cnt / ttl);
				}
			}
		}
		
		if (OnAssetManagerDataFetchComplete != null) {
			OnAssetManagerDataFetchComplete(this);
		}
		
		if (Application.isEditor) {
			Debug.Log("[complete] acquiring asset bundles");
		}
	}
	
	/// <summary>
	/// Builds "&lt;baseUrl&gt;android/&lt;quality&gt;/&lt;path&gt;.unity3d" for qualified assets
	/// and "&lt;baseUrl&gt;android/&lt;path&gt;.unity3d" otherwise, so baseUrl is expected to end
	/// with a separator.
	/// </summary>
	public string GetAssetWebURL(Asset asset) {
		string uri = string.Empty;
		
		if (asset.qualified) {
			uri = baseUrl + "android/" + quality + "/" + asset.path + ".unity3d";
		}
		else {
			uri = baseUrl + "android/" + asset.path + ".unity3d";
		}
		
		return uri;
	}
	
	/// <summary>
	/// In the editor, unless web download is enabled, reads the bundle from the project's
	/// AssetBundles folder and never caches it. Elsewhere it downloads over a carrier or LAN
	/// connection and, when cache is true, stores the bytes and unloads the bundle again if
	/// unloadafterdownload is set, leaving only the stored copy. With no network it shows the
	/// network-required popup instead.
	/// </summary>
	public IEnumerator DownloadAssetBundle(Asset asset, bool cache) {
		string uri;
		
		if (Application.isEditor && !DownloadFromWWWInEditor) {
			if (asset.qualified) {
				uri = "file://" + Application.dataPath + "/../AssetBundles/android/" + quality + "/" + asset.path + ".unity3d";
			}
			else {
				uri = "file://" + Application.dataPath + "/../AssetBundles/android/" + asset.path + ".unity3d";
			}
			
			WWW www = new WWW(uri);
			yield return www;
				
			Asset.NumLoadedAssets++;
			Debug.Log("loaded asset locally (id=" + asset.id + "): " + uri);
			
			if (www.error == null && www.bytes.Length > 0) {
				asset.data = www.assetBundle;
			}	
			else if (www.bytes.Length == 0) {
				Debug.LogError("loaded 0 bytes for asset (id=" + asset.id + "): " + uri);
			}
			else {
				Debug.LogError(www.error);
			}			
		}
		else {
			networkReachable = (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork ||
								Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork);
			
			if (networkReachable) {
				uri = GetAssetWebURL(asset);
				
				Debug.Log("loading asset from web (id=" + asset.id + "): " + uri);
				
				WWW www;
				
				if (enableUnityBasedCache) {
					www = WWW.LoadFromCacheOrDownload(uri, asset.version);
				}
				else {
					www = new WWW(uri);
				}
				
				yield return www;
				
				Asset.NumLoadedAssets++;
				Debug.Log("asset load complete (id=" + asset.id + "): " + uri);
				
				if (www.error == null) {
					asset.data = www.assetBundle;
					
					// AcquireBundles passes true to prefetch into the cache;
					// LoadAssetBundleFromCache passes false, so a bundle fetched for immediate use
					// stays in memory and is not written.
					if (cache) {
						if (enableUnityBasedCache) {
							//technically we don't have to do anything here, as this is the default behavior of the UnityEngine.Cache...
							if (asset.unloadafterdownload) {
								asset.Unload(true);
							}
						}
						else {
							bool isWrittenToCache = asset.WriteToCache(www.bytes);
							
							if (isWrittenToCache) {
								if (asset.unloadafterdownload) {
									asset.Unload(true);
								}
							}
							else {
								Debug.LogError("fatal issue when writing asset to cache");
							}
						}
					}				
				}
				else {
					Debug.LogError(www.error);
				}			
			}
			else {
				DisplayNetworkRequiredPopup();
			}
		}
	}
	
	/// <summary>
	/// Shows a message with a dismiss button on the object tagged "UI-Popup"; dismissing it quits
	/// the application. When no tagged object exists the message is not shown.
	/// </summary>
	private void DisplayNetworkRequiredPopup() {
		GameObject go;
		PopupUIController controller = null;
		
		go = GameObject.FindGameObjectWithTag("UI-Popup");
		if (go) {
			controller = go.GetComponent<PopupUIController>();
			ManagedCamera camera = go.GetComponentInChildren<ManagedCamera>();
			camera.Setup();
		}
		else if (Application.isEditor) {
			Debug.LogError("unable to locate popup UI in scene");
		}
		
		if (controller != null) {
			PopupUIController.OnDismissButtonPressed += HandlePopupUIControllerOnDismissButtonPressed;
			controller.PopupWithMessage(LocalizationManager.instance.Get(LocalizedTags.T_UI_NETWORKREQUIRED_TO_DOWNLOAD), PopupUIController.Control.DismissButton);
		}		
	}

	private void HandlePopupUIControllerOnDismissButtonPressed (PopupUIController controller)
	{
		if (Application.isEditor) {
			Debug.Log("application quit");
		}
		
		Application.Quit();
	}
	
	/// <summary>
	/// Brings a bundle into memory, doing nothing when data is already set. In the editor (unless
	/// web download is on) it reads the local AssetBundles file. Otherwise it reads from the cache
	/// when the bundle is cached or when the Unity cache can download it, downloads without caching
	/// when only the network is available, and shows the network popup when offline.
	/// </summary>
	public IEnumerator LoadAssetBundleFromCache(Asset asset) {
		if (Application.isEditor && !DownloadFromWWWInEditor && asset.data == null) {
			string uri;
			
			if (asset.qualified) {
				uri = "file://" + Application.dataPath + "/../AssetBundles/android/" + quality + "/" + asset.path + ".unity3d";
			}
			else {
				uri = "file://" + Application.dataPath + "/../AssetBundles/android/" + asset.path + ".unity3d";
			}
			
			WWW www = new WWW(uri);
			yield return www;
				
			Asset.NumLoadedAssets++;
			Debug.Log("loaded asset locally (id=" + asset.id + "): " + uri);
			
			if (www.error == null && www.bytes.Length > 0) {
				asset.data = www.assetBundle;
			}	
			else if (www.bytes.Length == 0) {
				Debug.LogError("loaded 0 bytes for asset (id=" + asset.id + "): " + uri);
			}
			else {
				Debug.LogError(www.error);
			}	
		}
		else if (asset.data == null) {
			networkReachable = (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork ||
								Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork);
			
			bool isCached = asset.CheckIfInCache();
			
			if (isCached || (networkReachable && IsUnityBasedCacheEnabled)) {
				yield return StartCoroutine(asset.ReadFromCache());
			}
			else if (networkReachable) {
				yield return StartCoroutine(DownloadAssetBundle(asset, false));
			}
			else {
				if (!networkReachable) {
					DisplayNetworkRequiredPopup();
				}
			}
		}
				
	}

	#endregion
	
	#region Cache Management

	/// <summary>
	/// Trims the last five characters of the data path and then everything from the last '/', and
	/// appends "/Documents/": "/a/b/App/Data" gives "/a/b/Documents/".
	/// </summary>
	public static string GetDocumentsPath() {
		string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
		path = path.Substring(0, path.LastIndexOf('/'));
		return path + "/Documents/";
	}
	
	/// <summary>
	/// Non-autounloadable assets stay in memory; for the rest only bundles are released, as Unload
	/// ignores other types.
	/// </summary>
	public void UnloadAssets(bool unloadAllLoadedObjects) {
		foreach (Asset asset in library.Values) {
			if (asset.autounloadable) {
				asset.Unload(unloadAllLoadedObjects);
			}
		}
	}
	
	/// <summary>
	/// With the Unity cache the whole engine cache is cleared; otherwise each asset deletes its
	/// bundle file and version file.
	/// </summary>
	public void ResetCache() {
		if (enableUnityBasedCache) {
			Caching.CleanCache();
		}
		else {
			foreach (Asset asset in library.Values) {
				asset.RemoveFromCache();
			}
		}
	}
	
	#endregion

	#region Asset Management
	
	/// <summary>
	/// Synchronous lookup that never loads anything: the bundle or prefab must already be in
	/// memory, and null is returned otherwise. For prefab assets prefabName only appears in the log
	/// message, as the stored prefab itself is returned.
	/// </summary>
	public GameObject LoadGameObject(string assetId, string prefabName) {
		Asset asset = AssetById(assetId);
		if (asset != null && asset.assetType == Asset.Type.bundle) {
			if (asset.data != null) {
				AssetBundle bundle = asset.AsBundle;
				GameObject prefab = bundle.Load(prefabName, typeof(GameObject)) as GameObject;
				
				if (prefab != null) {
					return prefab;
				}
				
				if (Application.isEditor) {
					Debug.LogError("prefab in asset bundle cannot be found: " + assetId + "." + prefabName);
				}
			}
			else {
				if (Application.isEditor) {
					Debug.LogError("asset data is null; the asset bundle has not yet been loaded: " + assetId);
				}				
			}
		}
		else if (asset != null && asset.assetType == Asset.Type.prefab) {
			if (asset.data != null) {
				GameObject prefab = asset.AsGameObject;
				if (prefab != null) {
					return prefab;
				}
				
				if (Application.isEditor) {
					Debug.LogError("prefab cannot be found: " + assetId + "." + prefabName);
				}
			}
			else {
				if (Application.isEditor) {
					Debug.LogError("asset data is null; the asset bundle has not yet been loaded: " + assetId);
				}
			}
		}
		else {
			if (Application.isEditor) {
				Debug.LogError("unable to locate asset: " + assetId);
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Returns the bundle's main asset as a GameObject; prefabName is used only in the error
	/// message.
	/// </summary>
	public GameObject LoadMainAsset(string assetId, string prefabName) {
		Asset asset = AssetById(assetId);
		if (asset != null && asset.assetType == Asset.Type.bundle) {
			if (asset.data != null) {
				AssetBundle bundle = asset.AsBundle;
				GameObject prefab = bundle.mainAsset as GameObject;
				
				if (prefab != null) {
					return prefab;
				}
				
				if (Application.isEditor) {
					Debug.LogError("prefab in asset bundle cannot be found: " + assetId + "." + prefabName);
				}
			}
			else {
				if (Application.isEditor) {
					Debug.LogError("asset data is null; the asset bundle has not yet been loaded: " + assetId);
				}				
			}
		}
		else {
			if (Application.isEditor) {
				Debug.LogError("unable to locate bundle asset: " + assetId);
			}
		}
		
		return null;		
	}
	
	/// <summary>
	/// Results come through OnGameObjectLoadComplete or OnGameObjectLoadFailure rather than a
	/// return value. A bundle that is not in memory is loaded from the editor folder or from the
	/// cache only; this path never downloads over the network. The failure event receives null when
	/// the id is unknown. The complete event can carry a null prefab when the name is not in the
	/// bundle.
	/// </summary>
	public IEnumerator LoadGameObjectAsync(string assetId, string prefabName) {
		Asset asset = AssetById(assetId);
		if (asset != null && asset.assetType == Asset.Type.bundle) {
			if (asset.data == null) {
				if (Application.isEditor && !DownloadFromWWWInEditor) {
					yield return StartCoroutine(LoadAssetBundleFromCache(asset));
				}
				else if (asset.CheckIfInCache()) {
					yield return StartCoroutine(asset.ReadFromCache());
				}
			}
			
			if (asset.data != null) {
				AssetBundle bundle = (AssetBundle)asset.data;
				GameObject prefab = bundle.Load(prefabName, typeof(GameObject)) as GameObject;
				if (OnGameObjectLoadComplete != null) {
					OnGameObjectLoadComplete(asset, prefabName, prefab);
				}
			}
			else {
				if (OnGameObjectLoadFailure != null) {
					OnGameObjectLoadFailure(asset);
				}
			}
		}
		else {
			if (OnGameObjectLoadFailure != null) {
				OnGameObjectLoadFailure(asset);
			}
		}
	}
	
	/// <summary>
	/// Handles only prefab assets, loading them from Resources and then yielding one frame; other
	/// types or null finish at once without raising any event.
	/// </summary>
	public IEnumerator LoadGameObjectAsync(Asset asset) {
		if (asset != null && asset.assetType == Asset.Type.prefab) {
			asset.LoadFromResources();
			if (Application.isEditor) {
				Debug.Log("loaded asset from local resources (id=" + asset.id + "): " + asset.GetResourcePath());
			}
			yield return null;
		}
	}
	
	#endregion
}
