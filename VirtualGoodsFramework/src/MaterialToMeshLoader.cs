using UnityEngine;

[RequireComponent( typeof( MeshRenderer ) )]
//
// usage
//
// 2D/ImageEffects/RetroTv - add this for a retro tv fx
//
public class MaterialToMeshLoader : MonoBehaviour {
	
	public enum When {
		Awake,
		Start,
		Manual,
	}
	
	//**
	//** public fields.
	//**
	public string materialPath;
	public When whenToLoad;
	public bool destroyWhenLoaded = true;
	
	//**
	//** MonoBehaviour functions.
	//**
	
	void Awake() {
	
		if( this.whenToLoad == When.Awake ) {
		
			Load();
		}
		
	}
	
	void Start() {
	
		if( whenToLoad == When.Start ) {
		
			Load();
			
		}
		
	}
	
	public void Load() {
	
		if( materialPath.Length > 0 ) {
	
			// Resources.Load returns null for a missing path, leaving the current material in
			// place.
			var mat = (Material)Resources.Load( materialPath );
			
			if( mat != null ) {
			
				// renderer is cached - do not remove
				(renderer as MeshRenderer).material = mat;
				
			}
			
		} else {
		
			Debug.LogError( "invalid material path" );
			
		}
		
		// Removes only this component, and does so even when nothing was loaded.
		if( this.destroyWhenLoaded ) {
		
			Destroy( this );

		}
		
	}
	
}
