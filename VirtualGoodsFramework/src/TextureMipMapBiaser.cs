/*
 * Sets the mip-map bias of a material's main texture during Awake, and by default destroys the
 * component afterwards. When no material is assigned, it takes the one from the MeshRenderer on
 * the same object.
 */
using UnityEngine;

public class TextureMipMapBiaser : MonoBehaviour {
    public Material material;
    public float bias = -2.0f;
	public bool useShared = true;
	public bool destroyWhenDone = true;

	void Awake() {

        if (material == null)
        {
            var rend = GetComponent(typeof(MeshRenderer)) as MeshRenderer;
            if (rend != null)
            {
                // Using material gives this renderer its own copy of the material. The bias is set
                // on the texture object in both cases, so every material using that texture is
                // affected.
                material = (useShared) ? rend.sharedMaterial : rend.material;
            }
        }

        if (material != null)
        {
            Texture tex = material.mainTexture;
            if (tex != null)
            {
                // A negative bias such as the default -2 makes sampling pick sharper,
                // higher-resolution mip levels.
                tex.mipMapBias = bias;
            }
            else
            {
                Debug.LogWarning("no texture found to bias");
            }
        }
        else
        {
            Debug.LogWarning("no material found to bias the texture with");
        }

        if (destroyWhenDone)
        {
            GameObject.Destroy(this); // only run this once  
        }
    }
}
