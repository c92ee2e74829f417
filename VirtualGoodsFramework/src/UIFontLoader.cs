/*
 * Loads font data and its texture at run time, puts the texture on a material and passes both to
 * the required SpriteText. Awake settles which material to use. Load then runs at Awake, at Start
 * or only when called, as 'when' selects. After Load the component removes itself, unless
 * clearTextureInMaterialOnQuit keeps it alive to blank the texture when the application quits.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteText))]
public class UIFontLoader : MonoBehaviour {
	
	public enum When {
		Awake,
		Start,
		Manual
	}
	
	public string fontPath;
	public string texturePath;
	
	public When when = When.Awake;
	public bool isCommon = false;
	
	public bool scaleMeshToSize = false;
	
	public bool destroyWhenDone = true;
	
	public MeshRenderer meshRenderer;
	public Material material;
	public int materialIndex = 0;
	public bool useSharedMaterial = true;
	
	public bool clearTextureInMaterialOnQuit = false;

	private void Awake() {
		// Self-destruction is turned off when the texture must be cleared on quit, because
		// OnApplicationQuit needs the component to still exist.
		destroyWhenDone = destroyWhenDone && !clearTextureInMaterialOnQuit;
		if (meshRenderer == null && material == null) {
			meshRenderer = GetComponent(typeof(MeshRenderer)) as MeshRenderer;
		}
		if (meshRenderer != null && material == null) {
			// materialIndex must be within the renderer's material array; the non-shared path
			// gives this renderer its own copy of the material.
			material = (useSharedMaterial ? meshRenderer.sharedMaterials[materialIndex] : meshRenderer.materials[materialIndex]);
		}
		if (material != null) {
			if (when == When.Awake) {
				Load();
			}
		} else {
			Debug.LogError("no valid material");
		}
	}
	
	private void Start() {
		if (material != null) {
			if (when == When.Start) {
				Load();
			}
		} else {
			Debug.LogError("no valid material");
		}
	}
	
	public void Load() {
		
		if (material != null) {
			
			SpriteText font = GetComponent(typeof(SpriteText)) as SpriteText;
			TextAsset fontResource = (isCommon ? (TextAsset)ResourceResolutionManager.Load(fontPath, ResourceResolutionManager.Rez.high, true) : (TextAsset)ResourceResolutionManager.Load(fontPath));
			Texture2D textureResource = (isCommon ? (Texture2D)ResourceResolutionManager.Load(texturePath, ResourceResolutionManager.Rez.high, true) : (Texture2D)ResourceResolutionManager.Load(texturePath));
			
			if (fontResource != null && textureResource != null) {
				material.mainTexture = textureResource;
				font.SetFont(fontResource, material);
				// Scales the mesh to the texture's pixel size, so 512x256 gives localScale (512,
				// 256, 0).
				if (scaleMeshToSize) {
					float width = textureResource.width;
					float height = textureResource.height;
					transform.localScale = new Vector3(width, height, 0);
				}
			} else {
				// When both resources fail, only the texture error is logged.
				if (textureResource == null) {
					Debug.LogError("unable to load texture: " + texturePath);	
				} else if (fontResource == null) {
					Debug.LogError("unable to load font: " + fontPath);								
				}
			}
			
		} else {
			Debug.LogError("no valid material");
		}
		
		// Runs whether or not the load succeeded.
		if (destroyWhenDone) {
			Destroy(this);
		}
		
	}
	
	public void ClearTexture() {
		if (material != null) {
			material.mainTexture = null;
		}
	}
	
	void OnApplicationQuit() {
		if (clearTextureInMaterialOnQuit) {
			ClearTexture();
		}
	}
	
}
