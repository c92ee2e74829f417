/*
 * Holds the name of the next level and loads it on request, or automatically after each level
 * load, remembering the last loaded name. Other components reach it through the static instance,
 * which searches the scene on first use and caches the result. A load consumes the pending name:
 * it is copied into LoadedLevel and cleared, so each name set through NextLevel is loaded at most
 * once.
 */
using UnityEngine;

public class LoadLevelChainer : MonoBehaviour {
	
	public enum When {
	
		OnLevelWasLoaded,
		Manual,
	}
	
	//**
	//** public fields.
	//**
	
	public bool dontDestroyOnLoad = true;
	public When when = When.Manual;
	public bool isAdditiveLoad = true;
	public bool isAsync = false;
	
	//**
	//** static fields.
	//**
	
	static LoadLevelChainer _instance = null;
	
	//**
	//** private fields.
	//**
	
	string nextLevel = string.Empty;
	
	string loadedLevel = string.Empty;
	
	//**
	//** MonoBehaviour functions.
	//**
	
	void Awake() {
	
		if( this.dontDestroyOnLoad ) {
		
			// Keeping the object across non-additive loads lets it persist, so OnLevelWasLoaded
			// can trigger the next load.
			DontDestroyOnLoad( gameObject );
			
		}
		
	}
	
	//**
	//** public properties.
	//**
	
	public static LoadLevelChainer instance {
		
		get {
			
			if( _instance == null ) {
				_instance = FindObjectOfType( typeof( LoadLevelChainer ) ) as LoadLevelChainer;
				if( _instance == null ) {
					Debug.LogWarning( "unable to find LoadLevelChainer in scene" );
				}
			}
			return _instance;
		}
		
	}
	
	public string NextLevel {
		
		set {
			this.nextLevel = value;
		}
		
		get {
			return this.nextLevel;
		}
		
	}
	
	public string LoadedLevel {
		
		get {
			return this.loadedLevel;
		}
		
	}
	
	//**
	//** MonoBehaviour functions.
	//**
	
	void OnLevelWasLoaded( int level ) {
	
		if( this.when == When.OnLevelWasLoaded ) {
		
			if( this.isAsync ) {
				
				LoadNextLevelAsync();
				
			} else {
				
				LoadNextLevel();
				
			}
			
		}
		
	}
	
	//**
	//** public functions.
	//**
	
	public void LoadNextLevel() {
	
		// An empty pending name makes the call do nothing.
		if( this.nextLevel.Length > 0 ) {

			var levelToLoad = this.nextLevel;
			
			// save this
			this.loadedLevel = this.nextLevel;
			
			// clear for next round
			this.nextLevel = string.Empty;
			
			if( this.isAdditiveLoad ) {
			
				Application.LoadLevelAdditive( levelToLoad );
				
			} else {
			
				Application.LoadLevel( levelToLoad );
				
			}
			
		}
		
	}
	
	public AsyncOperation LoadNextLevelAsync() {
	
		if( this.nextLevel.Length > 0 ) {

			var levelToLoad = this.nextLevel;
			
			// save this
			this.loadedLevel = this.nextLevel;
			
			// clear for next round
			this.nextLevel = string.Empty;
			
			if( this.isAdditiveLoad ) {
			
				return Application.LoadLevelAdditiveAsync( levelToLoad );
				
			} else {
			
				return Application.LoadLevelAsync( levelToLoad );
				
			}
			
		}
		
		// Null when no name is pending, so callers must check before polling the operation.
		return null;
		
	}
	
}
