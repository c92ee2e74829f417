using UnityEngine;

/// <summary>
/// Create a solid colour background quad.
/// </summary>
[RequireComponent (typeof (MeshRenderer))]
public class SolidBackgroundBlend : MonoBehaviour
{
	/// required paramater to determine the depth of the quad
	public float depth;
	
	/// The background colour
	public Color color = Color.black;
	/// <summary>
	/// The quad is kept only when the screen is strictly larger than both minimums; at exactly 480
	/// by 320 it is destroyed.
	/// </summary>
	public int minScreenWidth = 480;
	public int minScreenHeight = 320;
	
	void Awake ()
	{
		//Hide the quad on smaller screens
		if (Screen.width > minScreenWidth && Screen.height > minScreenHeight)
		{
			//Set the color of the quad
			MeshRenderer renderer = GetComponent (typeof (MeshRenderer)) as MeshRenderer;
			renderer.material.SetColor ("_Color", color);
			
			//Position the quad at the correct depth
			Vector3 position = transform.position;
			position.z = depth;
			transform.position = position;

			//Scale the quad to fit the entire area
			Vector3 scale = new Vector3 (Screen.width, Screen.height, 0);
			// The quad is scaled to the screen size in pixels, so a 1024 by 768 screen gives a
			// scale of 1024, 768, 0; this assumes a unit-sized mesh viewed in pixel units.
			transform.localScale = scale;			
		}
		else
		{
			//Otherwise delete the quad
			DestroyImmediate (gameObject);
		}
	}
}
