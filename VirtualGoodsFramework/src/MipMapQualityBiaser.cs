using UnityEngine;

/// <summary>
/// Changes the mipmap bias of the texture after the material has been 
/// applied by MaterialQualitySelector.
/// </summary>
public class MipMapQualityBiaser : MonoBehaviour
{
	public float bias;
	
	/// <summary>
	/// Expects a MeshRenderer with a material that has a main texture; otherwise this throws.
	/// </summary>
	private void OnMaterialQualityManagedCompleted(GameObject sender)
	{
		MeshRenderer mesh = (MeshRenderer)gameObject.renderer;
		mesh.sharedMaterial.mainTexture.mipMapBias = bias;
	}
}
