/*
 * Gives a four-vertex mesh four UV coordinates that are set in texture pixels. Awake divides them
 * by the main texture's width and height, then Map assigns them once.
 */
using UnityEngine;

// maps all quad mesh UVs to the given texture point coords
[RequireComponent(typeof(MeshFilter))]
public class SquareMeshUVMapper : MonoBehaviour
{
    bool mapped = false;
    public Vector2[] UVs = new Vector2[4]; // 0 = topleft, 1 = topright, 2 = bottomright, 3= bottomleft

	void Awake()
	{
		Texture2D mainTexture = (Texture2D)renderer.sharedMaterial.mainTexture;
		int sizeX = mainTexture.width;
		int sizeY = mainTexture.height;
		
		for (int i = 0; i < 4; i++) {
			// For example, (64, 32) on a 128×64 texture becomes (0.5, 0.5).
			UVs[i].x /= sizeX;
			UVs[i].y /= sizeY;
		}
		
		Map();
	}

    public void Map()
    {
        if (mapped)
        {
            return;
        }
        var mf = gameObject.GetComponent(typeof(MeshFilter)) as MeshFilter;
        // Reading mesh gives this object its own mesh instance, so other objects sharing the mesh
        // keep their UVs.
        Mesh mesh = mf.mesh;

        // Assigns only when the mesh has exactly as many vertices as UVs; otherwise it warns and
        // leaves mapped false, so Map can be called again.
        if (mesh.vertices.Length == UVs.Length)
        {
            mesh.uv = UVs;
            mapped = true;
        }
        else
        {
            Debug.LogWarning("mesh vertices length != UVs length (" + mesh.vertices.Length + " != " + UVs.Length + ")");
        }
    }

}
