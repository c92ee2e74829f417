/*
 * Serializable definition of a patient kind whose prefab is loaded on first request. Loading tries
 * PrefabManager by id first. It then uses an asset bundle for managed patients, or Resources at
 * prefabPath for the rest. The bundle can later be released once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PatientDef {

    public string id;
    public bool isManaged;
    public string managedBy;
    public int level;
    public string prefabPath;
    public List<string> requiredRooms;
    public List<string> requiredMachines;
    public PatientData data;
    private GameObject prefab;
    private bool assetBundleUnloaded; // keeping track of whether the bundle has been unloaded or not

    public PatientDef() {
        requiredRooms = new List<string>(0);
        requiredMachines = new List<string>(0);
    }

    public string AssetId {
	    // A non-empty managedBy names the bundle to use; otherwise the patient's own id is the
	    // bundle id.
	    get { return !string.IsNullOrEmpty(managedBy) ? managedBy : id; }
    }

    /*
     * Public interface to the lazy loading mechanism.
     */
    public GameObject GetResource() {
        if (prefab == null) {
            // A failed load leaves prefab null, so the next call tries again.
            LoadResource();
        }
        return prefab;
    }
   
    public void LoadResource() {
        if (prefab == null) {
            var prefabManager = PrefabManager.instance;
            if (prefabManager != null) {
                // A prefab found here skips both bundle and Resources loading.
                prefab = prefabManager.Find(id);
            }
            if (prefab == null) {
                if (isManaged) {
                    var assetManager = AssetManager.instance;
                    if (assetManager != null) {
                        var bundleId = AssetId;

                        prefab = assetManager.LoadGameObject(bundleId, id);

                        if (Application.isEditor && prefab == null) {
                            Debug.LogError("unable to load prefabe for patient: " + id);
                        }
                    } else {
                        Debug.LogError("unable to access asset manager: " + id);
                    }
                } else {
                    // The cast throws InvalidCastException if the loaded asset is not a
                    // GameObject; a missing asset yields null.
                    prefab = (GameObject)Resources.Load(prefabPath);
                }
            }
        }
        
    }

    public void UnloadAssetBundle() {
        if (assetBundleUnloaded) {
            return;
        }

        if (isManaged) {
            var assetManager = AssetManager.instance;
            if(assetManager != null) {
	            var bundleId = !string.IsNullOrEmpty(managedBy) ? managedBy : id;
                var asset = assetManager.AssetById(bundleId);
                asset.Unload(false); // don't unload the instances. the instances are destroyed be the patient manager
            }
        }

        // Set even when nothing was unloaded, so later calls return at once.
        assetBundleUnloaded = true;
    }

}
