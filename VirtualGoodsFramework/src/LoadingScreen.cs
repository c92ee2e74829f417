/*
 * Runs a loading scene. On Awake it saves progress, optionally unloads asset bundles and unused
 * assets, and forces a garbage collection. After artificialDelay it asks the LoadLevelChainer to
 * load its pending level or an override; loading music, if set, fades first and delays the load by
 * 1.5 seconds. In async mode it polls the operation every asyncIterationTime seconds and
 * broadcasts progress to listeners. Once the load is done and not held, it sends
 * OnNextLevelDoneLoading to its own object after artificialPostDelay.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour {
	
	public enum WhenEnum {
		Manual,
		Awake,
		Start,
	}
	
	//**
	//** public fields.
	//**
	
	public WhenEnum whenToLoadNextLevel = WhenEnum.Awake;
	public float artificialDelay = 2f;
	public float artificialPostDelay = 0.5f;
	public bool isAsync = false;
	public GameObject[] progressListeners;
	public bool hold;
	public float asyncIterationTime = 1f;
	public LoadingMusic loadingMusic;
	public string overrideLevelToLoad = string.Empty;
	public SpriteText loadingText;
	public bool unloadUnusedAssets = true;
	public bool unloadAssetBundles = true;

	//**
	//** private fields.
	//**
	
	AsyncOperation asyncOperation; 
	
	//**
	//** MonoBehaviour functions.
	//**
	
	void Awake() {
	
		var dataManager = DataManager.instance;
		
		if( dataManager != null ) {
		
			// save progress just in case
			dataManager.SaveProgress();
			
			if( Application.isEditor ) {
			
				Debug.Log( "progress saved upon loading screen" );
				
			}
			
		}

		if( unloadAssetBundles ) {
			if( Application.isEditor ) {
				Debug.Log( "unloading asset bundles" );
			}
			AssetManager.instance.UnloadAssets( true );
		}

		if( unloadUnusedAssets ) {
			if( Application.isEditor ) {
				Debug.Log( "unloading unused assets" );
			}
			Resources.UnloadUnusedAssets();
		}

		// lets gc the shit out of this
		System.GC.Collect();

		// Awake and Start each schedule Do only for their own setting, so Manual leaves the call
		// to outside code.
		if( this.whenToLoadNextLevel == WhenEnum.Awake ) {
		
			Invoke( "Do", artificialDelay );
			
		}
		
	}
	
	void Start() {
	
		if( this.whenToLoadNextLevel == WhenEnum.Start ) {
			
			Invoke( "Do", artificialDelay );
			
		}
		
	}
	
	//**
	//** public properties.
	//**
	
	public string LoadingText {
		
		set {
			if( loadingText ) {
				loadingText.Text = value;
			}
		}
		
	}
	
	//**
	//** public functions.
	//**
	
	public void Do() {
		
		if( loadingMusic ) {
			
			loadingMusic.FadeAway( 1f );
			
			Invoke( "_Do", 1.5f );
			
		} else {
		
			_Do();
			
		}

	}
	
	void _Do() {

		var chainer = LoadLevelChainer.instance;

		if( chainer != null ) {
		
			// A non-empty override replaces whatever name was pending in the chainer.
			if( overrideLevelToLoad.Length > 0 ) {
			
				chainer.NextLevel = overrideLevelToLoad;
				
			}
			
			if( this.isAsync ) {
				
				asyncOperation = chainer.LoadNextLevelAsync();
				
			} else {
			
				chainer.LoadNextLevel();
				
			}
			
		} else {
		
			Debug.LogError( "unable to locate LoadLevelChainer. an instance of LoadLevelChainer is required in order for the LoadingScreen to function." );
			
		}

		// Polling starts only when an async load actually began; a null operation means nothing
		// was pending.
		if( isAsync && asyncOperation != null ) {
		
			InvokeRepeating( "CheckAsync", 0f, asyncIterationTime );
			
		}

	}
	
	void CheckAsync() {
		
		foreach( var listener in progressListeners ) {
			
			// Sent every asyncIterationTime seconds until the load is done and not held; listeners without
			// the handler are ignored.
			listener.SendMessage( "OnNextLevelLoadingProgressed", asyncOperation.progress, SendMessageOptions.DontRequireReceiver );
			
		}
		
		if( asyncOperation.isDone && !hold ) {
			
			CancelInvoke( "CheckAsync" );
			Invoke( "Load", artificialPostDelay );
		}
				
	}
	
	void Load() {

		// hold is checked again since it can change during artificialPostDelay; if it is set then,
		// no message is sent and nothing reschedules.
		if( !hold ) {
		
			gameObject.SendMessage( "OnNextLevelDoneLoading" );
			
		}
		
	}
	
}
