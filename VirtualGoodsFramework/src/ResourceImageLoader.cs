/*
 * Loads a texture through ResourceResolutionManager and assigns it to a material property. The
 * material is either given directly or taken from a MeshRenderer, defaulting to this object's own.
 * Loading happens in Awake, in Start or when Load is called manually.
 */
using UnityEngine;

public class ResourceImageLoader : MonoBehaviour
{
	public string path;
	public string property = "_MainTex";
	
	// these deal with where the texture is going
	public bool destroyWhenDone = true;
	public bool isCommon = false;
	public bool scaleMeshToSize = false;
	
	public MeshRenderer meshRenderer;
	public Material material;
	public int materialIndex;
	public bool useSharedMaterial = true;
	
	public bool permitLoadIntoNonNullMaterialTexture = false;
	public bool clearTextureInMaterialOnQuit = false;
	
	public enum When
	{
		Awake,
		Start,
		Manual
	}
	
	public When when = When.Awake;
	
	private void Awake()
	{
		// A component that clears its texture on quit must stay alive to receive
		// OnApplicationQuit, so self-destruction is turned off.
		destroyWhenDone &= !clearTextureInMaterialOnQuit;
		// nothing is set, but we did have a renderer on this object, so, 
		// assume that we want to use that renderer
		if(meshRenderer == null && material == null)
		{
			meshRenderer = GetComponent(typeof(MeshRenderer)) as MeshRenderer;
		}

		// only if the meshRenderer exist do we need to set the material
		if(meshRenderer != null && material == null)
		{
			// materialIndex must be within the renderer's material array. The materials property
			// returns per-renderer copies, so edits stay on this renderer.
			material = useSharedMaterial ? meshRenderer.sharedMaterials[materialIndex] : meshRenderer.materials[materialIndex];
		}
		
		if(material != null)
		{
			if(when == When.Awake)
			{
				Load();
			}
		}
		else
		{
			Debug.LogError("no valid material");
		}
	}
	
	private void Start()
	{
		if(material != null)
		{
			if(when == When.Start)
			{
				Load();
			}
		}
		else
		{
			Debug.LogError("no valid material");
		}
	}
	
	public void Load()
	{
		if(material != null)
		{
			// A shared material whose property already holds a texture is skipped unless the
			// permit flag is set. This avoids reloading into a material that other objects share.
			if(material.GetTexture(property) == null || !useSharedMaterial || permitLoadIntoNonNullMaterialTexture)
			{
				// isCommon loads from the common/ folder first, ignoring the current resolution.
				Texture2D texture = isCommon ? (Texture2D)ResourceResolutionManager.Load(path, ResourceResolutionManager.Rez.high, true) : 
												(Texture2D)ResourceResolutionManager.Load(path);
				if(texture != null)
				{
					material.SetTexture(property, texture);
				
					if(scaleMeshToSize)
					{
						float width = texture.width;
						float height = texture.height;
						// Example: a 256x128 texture scales the object to (256, 128, 0). The scale
						// is in texture pixels, with z flattened.
						transform.localScale = new Vector3(width, height, 0);
					}
				}
				else
				{
					Debug.LogError("unable to load texture: " + path);
				}
			}
		}
		else
		{
			Debug.LogError("no valid material");
		}
		// Runs even after a failed load, so a Manual loader can be called only once when
		// destroyWhenDone is set.
		if(destroyWhenDone)
		{
			Destroy(this);
		}
	}
	
	public void ClearTexture()
	{
		if(material != null)
		{
			material.SetTexture(property, null);
		}
	}
	
	private void OnApplicationQuit()
	{
		if(clearTextureInMaterialOnQuit)
		{
			ClearTexture();
		}
	}
}
