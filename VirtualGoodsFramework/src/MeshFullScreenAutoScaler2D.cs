/*
 * On Awake, scales the mesh to the screen's pixel size, capping width at maxWidth and height at
 * maxHeight when those are positive.
 */
using UnityEngine;

[RequireComponent( typeof( MeshRenderer ) )]
public class MeshFullScreenAutoScaler2D : MonoBehaviour {
	
	//**
	//** public fields.
	//**
	
	public float maxWidth;
	public float maxHeight;
	/// <summary>
	/// Hides the built-in enabled property, so this flag only gates the scaling in Awake.
	/// </summary>
	public new bool enabled = true;
	public bool maintainAspectRatio = true;
	
	//**
	//** MonoBehaviour functions.
	//**
	
	void Awake() {
	
		if( this.enabled ) {

			// aspect

			var aspect = (float)Screen.width / (float)Screen.height;

			var mw = ( maxWidth > 0f ? Mathf.Min( maxWidth, (float)Screen.width ) : Screen.width );
			
			var mh = 0f;
			
			if( maxHeight > 0f ) {
			
				if( maintainAspectRatio ) {
				
					// On a 1920x1080 screen with maxWidth 960, the height becomes 960 / 1.778 =
					// 540.
					mh = mw / aspect;
					
				} else {
				
					mh = Mathf.Min( maxHeight, (float)Screen.height );
					
				}
				
			} else {
			
				mh = Screen.height;
				
			}
			
			this.transform.localScale = new Vector3( mw, mh, 0f );
		}
	}
	
}
