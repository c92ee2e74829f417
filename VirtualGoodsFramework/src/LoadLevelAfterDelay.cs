/*
 * Schedules a level load after a delay and destroys its own object once the load is issued; when
 * interruptable, any touch, click or key press loads at once.
 */
using UnityEngine;

public class LoadLevelAfterDelay : MonoBehaviour {
	
	//**
	//** public fields.
	//**
	
	public string levelName;
	public float delay;
	public bool additive;
	public bool interruptable;
	
	//**
	//** MonoBehaviour functions.
	//**
	
	void Awake() {
	
		// Update only runs while enabled, so input skipping is active only when interruptable is
		// set.
		this.enabled = interruptable;
		
		Invoke( "LoadLevel", delay );
		
	}
	
	void LoadLevel() {
	
		if( additive ) {
		
			Application.LoadLevelAdditive( levelName );
			
		} else {
		
			Application.LoadLevel( levelName );
			
		}
		
		Destroy( gameObject );

		
	}
	
	void Update() {
		
		// listen for touches, mouse button down or any key
		if( Input.touchCount == 1 || Input.GetMouseButtonDown( 0 ) || Input.anyKey ) {
		
			this.enabled = false;
			
			CancelInvoke( "LoadLevel" );
			
			LoadLevel();
			
		}
		
	}
	
}
