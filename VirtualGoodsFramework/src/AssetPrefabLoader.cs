/*
 * Finds a prefab GameObject from an AssetManager asset looked up by assetId, either on its own in
 * Awake or Start or when Load is called. Bundle assets are searched by prefabName, and prefab
 * assets are used as they are. When destroyWhenDone is set, this component is then removed.
 */
using UnityEngine;

public class AssetPrefabLoader : MonoBehaviour
{
	public enum When
	{
		Awake,
		Start,
		Manual
	}
	
	public string id;
	
	public string assetId;
	
	public string prefabName;
	
	public When when;
	
	public bool isCommon = true;
	
	public bool destroyWhenDone = true;
	
	public bool unloadAssetWhenDone;
	private GameObject prefab;
	
	private void Awake()
	{
		if(when == When.Awake) {
			Load();
		}
	}
	
	private void Start()
	{
		if(when == When.Start) {
			Load();
		}
	}
	
	public GameObject Load()
	{
		if(enabled) {
			AssetManager am = AssetManager.instance;
			if(am != null) {
				AssetManager.Asset asset = am.AssetById(assetId);
				if(asset != null && asset.assetType == AssetManager.Asset.Type.bundle) {
					AssetBundle ab = asset.AsBundle;
					if(ab != null) {	
						if(!isCommon) {
							// The suffix is written back into prefabName, so each further Load
							// call adds another suffix.
							prefabName = prefabName + "_" + ResourceResolutionManager.resolution.ToString();
						}

						Object o = ab.Load(prefabName, typeof(GameObject));
						if(o != null) {
							prefab = (GameObject)o;
						}
					}
					
					if(unloadAssetWhenDone) {
						asset.Unload(false);
					}
				}
				
				if(asset != null && asset.assetType == AssetManager.Asset.Type.prefab) {
					prefab = asset.AsGameObject;
				}
			}	
		}
		
		// Destroy(this) removes only this component, not its GameObject. It runs whether or not a
		// prefab was found, and the prefab is still returned.
		if(destroyWhenDone) {
			Destroy (this);
		}
		
		return prefab;
	}
}
