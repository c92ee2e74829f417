/*
 * Loads every asset a level depends on before switching to it, then hands over to the loading
 * screen. Start has Initialize pick the dependency list for the next level, and Do then starts the
 * BootstrapAssets coroutine. When Unity's cache is not in use, the coroutine first asks
 * AssetManager for the bundles and polls the waiting flag, which the fetch handlers clear. It then
 * loads each preloaded dependency into PrefabManager, reporting progress through the loading text,
 * the progress bar and the static events. On failure it shows a popup whose dismissal quits;
 * otherwise it fires the done event and runs the loading screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

public class AssetBootstrapper : MonoBehaviour {
	/// <summary>
	/// Start receives the dependency count, progress receives the number handled so far and the
	/// whole percent, and done receives the final count.
	/// </summary>
	public delegate void AssetBootstrapperStartHandler(int totalToBootstrap);
	public delegate void AssetBootstrapperProgressHandler(int number, int progress);
	public delegate void AssetBootstrapperDoneHandler(int totalCompleted);
	
	public static event AssetBootstrapperStartHandler OnBootstrapStart;
	public static event AssetBootstrapperProgressHandler OnBootstrapProgressed;
	public static event AssetBootstrapperDoneHandler OnBootstrapDone;

	private static AssetBootstrapper _instance;
	/// <summary>
	/// Found by scene search on first access and cached; the Unity null check also searches again
	/// after the cached object is destroyed, and the result is null when none exists.
	/// </summary>
	public static AssetBootstrapper instance {
		get {
			if (!_instance) {
				_instance = FindObjectOfType(typeof(AssetBootstrapper)) as AssetBootstrapper;
			}
			return _instance;
		}
	}

	/// <summary>
	/// Set by Initialize to the AssetManager dependency group for the level about to load;
	/// BootstrapAssets walks it in list order.
	/// </summary>
	public List<AssetManager.GroupDependency> assetDependencies;

	public LoadingScreen loadingScreen;
	public LoadingScreenProgressBar progressBar;

	public bool performAutoUnloading = true;

	AssetManager am;
	/// <summary>
	/// Set true just before bundles are requested and cleared by either fetch handler;
	/// BootstrapAssets polls it to know when downloading has ended.
	/// </summary>
	bool waiting;
	/// <summary>
	/// Set when an asset cannot be loaded; once set the loop stops and the network-required popup
	/// is shown instead of loading the level.
	/// </summary>
	bool error;
	
	// Use this for initialization
	void Start () {
		// If Initialize fails nothing further happens; if Do declines (empty list or no
		// AssetManager), the loading screen runs at once without bootstrapping.
		if (Initialize()) {
			if (!Do(true)) {
				loadingScreen.Do();
			}
		}

	}

	public bool Initialize()
	{
		am = AssetManager.instance;

		LoadLevelChainer levelChainer = LoadLevelChainer.instance;
		if (levelChainer != null) {
			string levelName;
			// A non-empty override on the loading screen takes precedence over the chainer's next
			// level.
			if (loadingScreen.overrideLevelToLoad.Length > 0) {
				levelName = loadingScreen.overrideLevelToLoad;
			} else {
				levelName = levelChainer.NextLevel;
	}

			// Only a level with a dependency group lets Start go on; any other outcome returns
			// false.
			if (am.dependencyGroups.ContainsKey(levelName)) {
				assetDependencies = am.dependencyGroups[levelName];

				return true;
			}
			else {
				if (Application.isEditor) { 
					Debug.LogError("unable to locate scene in dependency groups: " + levelName);
				}
			}
		} else {
			Debug.LogError("unable to locate LoadLevelChainer. an instance of LoadLevelChainer is required in order for the AssetBootstrapper to function.");
		}

		return false;
	}

	bool Do(bool loadSceneWhenDone) {
		if (assetDependencies == null || assetDependencies.Count == 0) {
			return false;
		}

		if (am != null) {
			if (performAutoUnloading) {
					// Earlier assets are unloaded before the new group is fetched, so only this
					// level's content stays loaded.
					am.UnloadAssets(true);
			}
			
			loadingScreen.LoadingText = "Fetching Content";
			StartCoroutine(BootstrapAssets(loadSceneWhenDone, true));
			return true;
		}

		return false;
	}

	public IEnumerator BootstrapAssets(bool loadSceneWhenDone, bool updateProgressBar)
	{
		error = false;
		bool networkReachable = true;

		// Reachability is sampled once, at the start; the cache check in the loop uses this value.
		networkReachable = Application.internetReachability != NetworkReachability.NotReachable;

		yield return new WaitForSeconds(0.25f);

		// proceed with content work if we are not using Unity's built-in asset caching mechanism
		if (!AssetManager.IsUnityBasedCacheEnabled) {
			waiting = true;
			AssetManager.OnAssetManagerDataFetchProgressed += HandleAssetManagerOnAssetManagerDataFetchProgressed;
			AssetManager.OnAssetManagerDataFetchComplete += HandleAssetManagerOnAssetManagerDataFetchComplete;
			AssetManager.OnAssetManagerError += HandleAssetManagerOnAssetManagerError;
			
			List<string> assetIds = new List<string>(assetDependencies.Count);
			foreach(AssetManager.GroupDependency dep in assetDependencies) {
				assetIds.Add(dep.AssetId);
			}
			
			// Bundle ids, in dependency order, go to AssetManager's AcquireBundles, started by
			// name on the AssetManager so it runs there; the loop below wakes every 0.1 seconds
			// until a handler clears waiting.
			am.StartCoroutine("AcquireBundles", assetIds.ToArray());
			
			while(waiting) {
				yield return new WaitForSeconds(0.1f);
			}
		}

		PrefabManager prefabManager = PrefabManager.instance;
		// Prefabs registered for an earlier level are cleared so that lookups resolve only to this
		// group's content.
		prefabManager.Clear();

		loadingScreen.LoadingText = "Loading Content (0%)";

		float totalCnt = assetDependencies.Count;
		float currentCnt = 0;

		if (OnBootstrapStart != null) {
			OnBootstrapStart((int) totalCnt);
		}

		// Every dependency advances progress, including those not marked preload; with 4
		// dependencies, the third one gives progress 0.75 and "Loading Content (75%)".
		foreach(AssetManager.GroupDependency dep in assetDependencies) {
			if (dep.preload && !error) {
					AssetManager.Asset asset = am.AssetById(dep.AssetId);
					if (asset != null && asset.assetType == AssetManager.Asset.Type.bundle) {
						// A bundle that is not cached while the device is offline cannot be
						// fetched, so loading stops here with error set.
						if (!asset.CheckIfInCache() && !networkReachable) {
							error = true;
							break;
						}

						yield return StartCoroutine(am.LoadAssetBundleFromCache(asset));
					} else if (asset != null && asset.assetType == AssetManager.Asset.Type.prefab) {
						yield return StartCoroutine(am.LoadGameObjectAsync(asset));
					} else {
						if (Application.isEditor) { 
							Debug.LogError("unable to load asset: " + dep.AssetId);
						}
						
						error = true;
						break;
					}

					if (asset.assetType == AssetManager.Asset.Type.bundle) {
						AssetBundle bundle = asset.AsBundle;
						if (bundle == null) {
							Debug.LogError ("fatal error: bundle not loaded in asset!");
							error = true;
							break;
						}
						bundle.LoadAll(); // make sure that all assets are loaded into memory even though we might not use them specifically

						// pre-loading prefabs into the prefab manager
						if (bundle.Contains("preload")) {
							TextAsset pfManifest = bundle.Load("preload", typeof(TextAsset)) as TextAsset;
							if (pfManifest != null) {
								StringReader sReader = null;
								try {
									sReader = new StringReader(pfManifest.text);

									string containerPrefabName = string.Empty;

									string prefabName;
									// Reading stops at the first empty line as well as at the end
									// of the text.
									do {
										prefabName = sReader.ReadLine();
										if (prefabName != null && prefabName.Length > 0) {
											// sub prefab
											if (prefabName.StartsWith("-")) {
												if (containerPrefabName.Length == 0) {
													Debug.LogError("container prefab name is not specified!");
												} else {
													string subPrefabName = prefabName.Substring(1).ToLower();
													GameObject containerPrefab = prefabManager.Find(containerPrefabName);
													foreach(Transform containerTransform in containerPrefab.transform) {
														if (containerTransform.name.ToLower() == subPrefabName) {
															prefabManager.Add(subPrefabName, containerTransform.gameObject);
															break;
														}
													}
												}
											// container prefab
											} else {
												containerPrefabName = prefabName;
												GameObject prefab = am.LoadGameObject(asset.id, prefabName);							
												prefabManager.Add(prefabName, prefab);

												yield return new WaitForEndOfFrame();
											}
										}
									} while (prefabName != null && prefabName.Length > 0);
								} finally {
									if (sReader != null) {
										sReader.Close();
									}
								}

								yield return new WaitForEndOfFrame();
							}
						}

					} else if (asset.assetType == AssetManager.Asset.Type.prefab) {
						GameObject prefab = asset.AsGameObject;
						// A standalone prefab is registered under its lowercased name, or under
						// its id when the name is empty.
						string id = asset.name.Length > 0 ? asset.name : asset.id;
						prefabManager.Add(id.ToLower(), prefab);
					}
			}
			
			currentCnt++;
			float progress = currentCnt / totalCnt;
			int pcnt = (int) (progress * 100);

			loadingScreen.LoadingText = "Loading Content (" + pcnt + "%)";
			
			if (updateProgressBar) {
				progressBar.SetProgress(progress);
			}

			if (OnBootstrapProgressed != null) {
				OnBootstrapProgressed((int) currentCnt, pcnt);
			}

		}
		
		// After a failure the done event is not raised and the level is not loaded.
		if (error) {
			// display relevant popup warning and only allow a dimissal and quit
			DisplayNetworkRequiredPopup();
		} else {
			// all done
			if (OnBootstrapDone != null) {
				OnBootstrapDone((int) currentCnt);
			}

			// Done listeners get a short pause before the loading screen starts the level.
			yield return new WaitForSeconds(0.1f);

			if (loadSceneWhenDone) {
				loadingScreen.LoadingText = "Loading Hospital";
				loadingScreen.Do();
			}

		}
	}

	/// <summary>
	/// The popup's camera is set up before the message is shown; when no object is tagged for the
	/// popup, the coroutine ends with nothing shown.
	/// </summary>
	void DisplayNetworkRequiredPopup() {
		GameObject goUiPopup = GameObject.FindGameObjectWithTag("UI-Popup");
		PopupUIController pUIController = null;
		if (goUiPopup) {
			pUIController = goUiPopup.GetComponent<PopupUIController>();

			ManagedCamera mc = goUiPopup.GetComponentInChildren<ManagedCamera>();
			mc.Setup();
		} else {
			if (Application.isEditor) { 
				Debug.LogError ("unable to locate popup UI in scene");
			}
		}

		if (pUIController != null) {
			PopupUIController.OnDismissButtonPressed += HandlePopupUIControllerOnDismissButtonPressed;
			pUIController.PopupWithMessage(LocalizationManager.instance.Get(LocalizedTags.T_UI_NETWORKREQUIRED_TO_DOWNLOAD), PopupUIController.Control.DismissButton);
		}
	}

	void HandlePopupUIControllerOnDismissButtonPressed (PopupUIController controller) {
		if (Application.isEditor) { 
			Debug.Log("application quit");
		}
		Application.Quit();
	}

	/// <summary>
	/// The text shows the raw download percent while the bar is scaled into its first 90%; a
	/// progress of 0.5 shows "Downloading Content (50%)" and a bar at 0.45.
	/// </summary>
	void HandleAssetManagerOnAssetManagerDataFetchProgressed (AssetManager assetManager, float progress) {
		int pcnt = (int) (progress*100);
		
		loadingScreen.LoadingText = "Downloading Content (" + pcnt + "%)";

		progress = 0.9f * progress;
		progressBar.SetProgress(progress);
	}

	/// <summary>
	/// Both fetch handlers remove all three subscriptions, so a later run can subscribe again
	/// without doubling calls; either one ends the wait.
	/// </summary>
	void HandleAssetManagerOnAssetManagerDataFetchComplete (AssetManager assetManager) {
		AssetManager.OnAssetManagerDataFetchProgressed -= HandleAssetManagerOnAssetManagerDataFetchProgressed;
		AssetManager.OnAssetManagerDataFetchComplete -= HandleAssetManagerOnAssetManagerDataFetchComplete;
		AssetManager.OnAssetManagerError -= HandleAssetManagerOnAssetManagerError;
		
		waiting = false;
	}	

	void HandleAssetManagerOnAssetManagerError (AssetManager assetManager) {
		AssetManager.OnAssetManagerDataFetchProgressed -= HandleAssetManagerOnAssetManagerDataFetchProgressed;
		AssetManager.OnAssetManagerDataFetchComplete -= HandleAssetManagerOnAssetManagerDataFetchComplete;
		AssetManager.OnAssetManagerError -= HandleAssetManagerOnAssetManagerError;
		
		waiting = false;
	}	
}
