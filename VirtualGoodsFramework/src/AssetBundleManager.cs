/*
 * Registry of AssetBundleContainer components by id, reached through a scene instance that is
 * looked up on first use. Containers add themselves from their own Awake. Callers then load or
 * unload them by id, and UnloadAllContainers frees every container not marked isRigid.
 */
using UnityEngine;
using System.Collections.Generic;

public class AssetBundleManager : MonoBehaviour {
		
	private static AssetBundleManager _instance = null;
	private Dictionary<string, AssetBundleContainer> containers = new Dictionary<string, AssetBundleContainer>(8);
	private static bool warned = false;

	public static AssetBundleManager instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(AssetBundleManager)) as AssetBundleManager;
				// The static warned flag limits the error to one log, but the scene search runs
				// again on each access until a manager is found.
				if (_instance == null && !warned) {
					warned = true;
					Debug.LogError("unable to locate asset bundle manager within the scene");
				}
			}
			return _instance;
		}
	}

	public void AddContainer(AssetBundleContainer container) {
		// A duplicate id is rejected with an error, and the first container keeps it.
		if (!containers.ContainsKey(container.id)) {
			containers.Add(container.id, container);
			if (Application.isEditor) {
				Debug.Log("asset bundle container registered: "+ container.id + " (" + container.url +")");
			}
		} else {
			Debug.LogError("asset bundle container with this id already registered: "+ container.id);			
		}
	}
	
	public AssetBundleContainer FindContainer(string id) {
		// Uses the indexer directly, so an unknown id throws KeyNotFoundException instead of
		// returning null.
		return containers[id];		
	}
	
	public void LoadContainer(string id) {
		if (containers.ContainsKey(id)) {
			containers[id].Load();			
		} else {
			Debug.LogError("unable to find container with id: " + id);
		}
	}
	
	public void UnloadContainer(string id) {
		if (containers.ContainsKey(id)) {
			containers[id].Unload();
		} else {
			Debug.LogError("unable to find container with id: " + id);						
		}
	}
	
	public void UnloadAllContainers() {
		foreach (AssetBundleContainer container in containers.Values) {
			if (!container.isRigid) {
				container.Unload();
			}
		}
	}
	
}
