/*
 * Puts a texture from an asset bundle into a material property, either at Awake, at Start or when
 * Load is called. Awake settles on the material first: the assigned one, or else the one at
 * materialIndex on the given or attached MeshRenderer. When clearTextureInMaterialOnQuit is set,
 * the component is kept alive so that it can clear the texture when the application quits.
 */
using UnityEngine;

public class AssetImageLoader : MonoBehaviour {
	public enum When {
		Awake,
		Start,
		Manual
	}

	public string assetId;
	public string path;
	public When when;

	public bool isCommon;
	public bool scaleMeshToSize;

	public MeshRenderer meshRenderer;
	public Material material;
	public int materialIndex;
	public bool useSharedMaterial = true;
	public bool permitLoadIntoNonNullMaterialTexture;

	public bool clearTextureInMaterialOnQuit;

	public string property = "_MainTex";
	public bool destroyWhenDone = true;

	// Use this for initialization
	void Awake () {
	
		// Clearing on quit needs this component to survive, so it overrides destroyWhenDone.
		destroyWhenDone = destroyWhenDone && !clearTextureInMaterialOnQuit;

		if ( meshRenderer == null && material == null ) {
			meshRenderer = GetComponent(typeof(MeshRenderer)) as MeshRenderer;
		} 
		if (meshRenderer != null && material == null) {
			// Unity's materials returns per-renderer instances, while sharedMaterials edits the
			// material every user of it shares.
			material = useSharedMaterial ? meshRenderer.sharedMaterials[materialIndex] : meshRenderer.materials[materialIndex];
		}

		if (material != null) {
			if (when == When.Awake) {
				Load();
			}
		} else {
			Debug.LogError ("no valid material");
		}
	}

	void Start() {
		if (material != null) {
			if (when == When.Start) {
				Load();
			}
		} else {
			Debug.LogError ("no valid material");
		}
	}

	public void Load () {
		AssetManager am = AssetManager.instance;
		
		if (am != null && material != null) {
			// already has a texture?
			if (material.GetTexture(property) == null || !useSharedMaterial || permitLoadIntoNonNullMaterialTexture) {

				Texture2D tex = null;
				AssetManager.Asset asset = am.AssetById(assetId);;
				if (asset != null) {
					AssetBundle bundle = asset.AsBundle;

					if (isCommon) {
						tex = (Texture2D) bundle.Load(path, typeof(Texture2D));
					} else {
						// Non-common textures are looked up under the path with an underscore and
						// the current resolution appended.
						tex = (Texture2D) bundle.Load(path + "_" + ResourceResolutionManager.resolution, typeof(Texture2D));
					}
				}

				if (tex != null) {
					material.SetTexture(property, tex);
		
					if (scaleMeshToSize) {
						float width = tex.width;
						float height = tex.height;
						transform.localScale = new Vector3(width, height, 0);
					}
				} else {
					Debug.LogError("unable to load texture: " + path);
				}
			}
		} else {
			Debug.LogError ("no valid material");
		}

		// The component is removed after any Load attempt, including a failed one.
		if (destroyWhenDone) {
			Destroy (this);
		}
	}

	public void ClearTexture() {
		if (material != null) {
			material.SetTexture(property, null);
		}
	}
	
	void OnApplicationQuit() {
		if (clearTextureInMaterialOnQuit) {
			ClearTexture();
		}
	}
}
