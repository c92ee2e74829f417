/*
 * Instantiates a prefab from an AssetManager asset and places it under an optional parent and at
 * this object's position. With asynchronousLoad set, Spawn subscribes to AssetManager's static
 * load-complete and failure events, starts the manager's async load coroutine on this component
 * and returns null. The matching handler then unsubscribes, places the instance and may unload the
 * asset, either at once or after delayToUnloadAsset seconds. Without asynchronousLoad, the
 * instance is made at once and returned. Cleanup, reached on each finished path, removes this
 * component when destroyWhenDone is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AssetSpawner : MonoBehaviour
{
	public enum WhenEnum
	{
		Awake,
		Start,
		Manual
	}
	
	public WhenEnum when;
	
	public string assetId;
	
	public string prefabName;
			
	public Transform parent;
	
	public Vector3 localPosition;
	
	public bool placeAtThisLocation = true;
		
	public bool destroyWhenDone = true;
	
	public bool unloadAssetWhenDone;
		
	public float delayToUnloadAsset;
	
	public bool asynchronousLoad = true;
    
    private void Awake()
    {
    	if(when == WhenEnum.Awake) {
	    	Spawn ();
    	}
    }
    
    private void Start()
    {
    	if(when == WhenEnum.Start) {
	    	Spawn ();
    	}
    }
    
    public GameObject Spawn()
    {
    	AssetManager am = AssetManager.instance;
    	GameObject go = null;
    	
    	if(am != null) {
    		if(asynchronousLoad) {
    			// First check to see if asset exists
    			AssetManager.Asset asset = am.AssetById(assetId);
    			if(asset != null) {
    				AssetManager.OnGameObjectLoadComplete +=HandleAssetOnGameObjectLoadComplete;
    				AssetManager.OnGameObjectLoadFailure += HandleAssetOnGameObjectLoadFailure;
    				// The coroutine runs on this component, and Unity stops it if the component is
    				// destroyed, so Cleanup is held back until a handler has run.
    				StartCoroutine(am.LoadGameObjectAsync(assetId, prefabName));
    			} else {
    				Cleanup();
    			}
    		} else {
			    GameObject source = am.LoadGameObject(assetId, prefabName);
			    go = Instantiate(source) as GameObject;
			    if(parent) {
			    	go.transform.parent = parent;
			    	// With a parent, localPosition is set after position and replaces it, so
			    	// placeAtThisLocation only has a lasting effect when there is no parent.
			    	if(placeAtThisLocation) {
			    		go.transform.position = transform.position;
			    	}
			    	go.transform.localPosition = localPosition;
			    } else {
			    	if(placeAtThisLocation) {
			    		go.transform.position = transform.position;
			    	}
			    }
			    Cleanup();
    		}
    	} else {
    		Cleanup ();
    	}
    	return go;
    }
    
    private void HandleAssetOnGameObjectLoadFailure (AssetManager.Asset asset)
    {
    	// Both events are static and shared by every spawner, so the id check keeps this spawner
    	// from reacting to another spawner's load.
    	if(asset.id == assetId) {
    		AssetManager.OnGameObjectLoadComplete -=HandleAssetOnGameObjectLoadComplete;
    		AssetManager.OnGameObjectLoadFailure -= HandleAssetOnGameObjectLoadFailure;
    		Cleanup();
    	}
    }

    private void HandleAssetOnGameObjectLoadComplete (AssetManager.Asset asset, string name, GameObject prefab)
    {
    	// On success the prefab name must also match, because one asset can serve several spawners
    	// asking for different prefabs.
    	if(asset.id == assetId && name == prefabName) {
    		AssetManager.OnGameObjectLoadComplete -=HandleAssetOnGameObjectLoadComplete;
    		AssetManager.OnGameObjectLoadFailure -= HandleAssetOnGameObjectLoadFailure;
			GameObject go = Instantiate(prefab) as GameObject;
			if(parent) {
				go.transform.parent = parent;
				if(placeAtThisLocation) {
					go.transform.position = transform.position;
				}
				go.transform.localPosition = localPosition;
			} else {
				if(placeAtThisLocation) {
					go.transform.position = transform.position;
				}
			}
			if(unloadAssetWhenDone) {
				// A positive delay unloads through the coroutine, which runs Cleanup only after
				// the wait so the component stays alive until then.
				if(delayToUnloadAsset > 0) {
					StartCoroutine(UnloadAsset(asset));
				} else {
					asset.Unload(false);
					Cleanup();
				}
			} else {
				Cleanup();
			}
    	}
    }
    
    private IEnumerator UnloadAsset(AssetManager.Asset asset)
    {
    	yield return new WaitForSeconds(delayToUnloadAsset);
    	asset.Unload(false);
    	Cleanup();
    }
    
    private void Cleanup()
    {
    	if(destroyWhenDone) {
	    	Destroy (this);
    	}
    }
}
