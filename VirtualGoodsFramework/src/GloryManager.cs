/*
 * Keeps a registry of Glory objects, keyed by id and by group name, feeds game data into them,
 * saves and loads them, and relays their award notifications. Game code registers each glory with
 * AddGlory, then calls UpdateGlory or UpdateSharedGlory; data reaches Glory.AcceptData only while
 * that glory is not yet awarded, and each accepted update sets the dirty flag. Saving and loading
 * are passed on to each Glory, from Start, from pause or quit when dirty, or from manual calls.
 * Award notifications, such as NotifyHighScoreAward called by HighScore, choose a DisplayMode for
 * the running platform and then message the custom listeners, log, or warn.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Manages Gloryable objects (achievements, high scores, leaderboards).
/// </summary>
public class GloryManager : MonoBehaviour {
	public delegate void GloryManagerAchievementHandler( string achievementId  );
	public enum DisplayMode { Quiet, Custom, OpenFeint };
	public enum LocalLoadWhen { Manual, Start };
	
	/// <summary>
	/// Raised with the glory id after every achievement notification, whatever the display mode; it
	/// is static, so subscribers need no reference to the manager.
	/// </summary>
	public static event GloryManagerAchievementHandler OnAchievementAwarded;
	public const string OnAchievementAward = "OnAchievementAward";
	public const string OnLeaderboardAward = "OnLeaderboardAward";
	public const string OnHighScoreAward = "OnHighScoreAward";
	
	public bool dontDestroyOnLoad = true;
	public string persistKey = "glory";
	public LocalLoadWhen whenToLoadFromLocal = LocalLoadWhen.Start;
	public bool saveOnApplicationQuit = true;
	public bool saveOnApplicationPause = true;
	public AudioClip defaultAudioClip;
	public DisplayMode displayModeEditor;
	public DisplayMode displayModePC;
	public DisplayMode displayModeMac;
	public DisplayMode displayModeWeb;
	public DisplayMode displayModeIDevice;
	/// <summary>
	/// Receives SendMessage calls when the platform's display mode is Custom; destroyed entries are
	/// pruned just before each broadcast.
	/// </summary>
	private List<GameObject> customListeners = new List<GameObject>( 4 );
	private bool autoSavingEnabled;
	
	/// <summary>
	/// Set whenever a glory accepts data, and read by the pause and quit hooks to decide whether to
	/// save.
	/// </summary>
	private bool dirty;
	
	// map of gloryable id to the gloryable object
	private Dictionary<string, Glory> glamour = new Dictionary<string, Glory>( 32 );
	
	// map of gloryable group names to a list of gloryables within the group
	private Dictionary<string, List<Glory>> groups = new Dictionary<string, List<Glory>>( 4 );
	
	#region Instance

	private static GloryManager mInstance = null;

	private void Awake() {
		// Keeps the manager and its registry alive across scene loads.
		if( dontDestroyOnLoad ) {
			DontDestroyOnLoad( gameObject );
		}
	}
	
	private void Start() {
		// Only glories already registered through AddGlory when Start runs are loaded by this
		// call.
		if( whenToLoadFromLocal == LocalLoadWhen.Start ) {
			LoadFromLocal();
		}
	}
	
	/// <summary>
	/// Looks up the scene's GloryManager on first access and caches it; if none exists it logs,
	/// returns null and searches again on the next access.
	/// </summary>
	public static GloryManager instance
	{
		get
		{
			if( mInstance == null ) {
				mInstance = FindObjectOfType( typeof(GloryManager) ) as GloryManager;
				
				if( mInstance == null ) {
					Debug.Log( "Could not locate a GloryManager object. You have to have exactly one GloryManager in the scene." );
				}
			}
			
			return mInstance;
		}
	}
	#endregion
	
	#region Persistence
	
	public bool LoadFromLocal() {
		bool rval = true;
		
		// Loops over a copy of the values, so a Glory's LoadFromLocal can change the dictionary
		// without breaking the enumeration.
		Glory[] glories = new Glory[glamour.Values.Count];
		glamour.Values.CopyTo( glories, 0 );
		
		foreach( Glory glory in glories ) {
			// Using &= keeps going after a failure, so every glory is still loaded; the result is
			// true only if all of them succeeded, and also true when none are registered.
			rval &= glory.LoadFromLocal();
		}
		
		return rval;
	}
	
	public bool SaveToLocal() {
		bool rval = true;
		
		foreach( Glory glory in glamour.Values ) {
			rval &= glory.SaveToLocal();
		}
		
		return rval;
	}
	
	#endregion
	
	#region lifecycle hooks
	
	private void OnApplicationPause() {
		// Saves only when some data has changed and the matching inspector flag is on.
		if( dirty ) {
			if( saveOnApplicationPause ) {
				SaveToLocal();
			}
		}
	}
	
	private void OnApplicationQuit() {
		if( dirty ) {
			if( saveOnApplicationQuit ) {
				SaveToLocal();
			}
		}
	}
	
	#endregion
	
	#region custom listeners
	
	/// <summary>
	/// Listeners are not deduplicated, so one added twice gets every message twice.
	/// </summary>
	public void AddCustomListenter( GameObject listener ) {
		if( customListeners == null ) {
			customListeners = new List<GameObject>( 4 );
		}
		
		customListeners.Add( listener );
		
		if( Application.isEditor ) {
			Debug.Log( "custom listener added to glory manager: " + listener.name );
		}
	}
	
	#endregion
	
	#region game interface
	
	public void AddGlory( Glory glory ) {
		// A duplicate id is rejected with an error, and the second glory is neither stored nor
		// added to any group.
		if( glamour.ContainsKey( glory.id ) ) {
			Debug.LogError( "glory manager already contains glory by this id: " + glory.id );
			return;
		}
		
		// A glory flagged revertToDefaultAudio with no clip of its own gets defaultAudioClip,
		// which may itself be null.
		if(
			glory.revertToDefaultAudio
			&&
			glory.audioClip == null
		) {
			glory.audioClip = defaultAudioClip;
		}
		
		glamour.Add( glory.id, glory );
		
		if( Application.isEditor ) {
			Debug.Log( "glory registered with manager: " + glory.id );
		}
		
		// Empty group names are skipped, a group list is created on first use, and a glory enters
		// each group at most once; for example, groups {"world1", "", "world1"} yields a single
		// entry in world1.
		foreach( string grp in glory.groups ) {
			if( grp.Length > 0 ) {
				if( !groups.ContainsKey( grp ) ) {
					groups.Add( grp, new List<Glory>( 4 ) );
				}
				
				if( !groups[grp].Contains( glory ) ) {
					groups[grp].Add( glory );
					
					if( Application.isEditor ) {
						Debug.Log( "glory registered with group: (" + glory.id + ") " + grp );
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Both removals are guarded, so an unregistered glory is harmless here; a group emptied this
	/// way stays as a key with an empty list.
	/// </summary>
	public void RemoveGlory( Glory glory ) {
		if( glamour.ContainsKey( glory.id ) ) {
			glamour.Remove( glory.id );
		}
		
		foreach( string grp in glory.groups ) {
			if( groups.ContainsKey( grp ) && groups[grp].Contains( glory ) ) {
				groups[grp].Remove( glory );
			}
		}
		
		if( Application.isEditor ) {
			Debug.Log( "removed glory from manager: " + glory.id );
		}
	}
	
	/// <summary>
	/// Returns null for an unknown id, without any warning.
	/// </summary>
	public Glory GetGloryById( string id ) {
		if( glamour.ContainsKey( id ) ) {
			return glamour[id];
		}
		
		return null;
	}
	
	public void UpdateGlory( string id, object data ) {
		if( glamour.ContainsKey( id ) ) {
			Glory glory = glamour[id];
			
			// Because awarded glories are skipped, dirty is set only when AcceptData actually ran.
			if( !glory.IsAwarded ) {
				// only update gloryables which have NOT been acquired
				glory.AcceptData( data );
				dirty = true;
			}
		}
		else if( Application.isEditor ) {
			Debug.LogWarning( "glory item does not exist. id = " + id );
		}
	}

	/// <summary>
	/// Returns whatever Glory.GetData yields, or null for an unknown id, so a null result alone
	/// does not show which case occurred.
	/// </summary>
	public object GetGloryData(string id) {
		object data = null;
		
		if( glamour.ContainsKey( id ) ) {
			Glory glory = glamour[id];
			data = glory.GetData();
		}
		else if( Application.isEditor ) {
			Debug.LogWarning( "glory item does not exist. id = " + id );
		}

		return data;
	}
	
	/**
	 * Group update method for "sum-type" glories.  
	 * 
	 * The underlying glory type must behave in a way that takes the update into account.
	 * The group does not act on gloryables; rather it knows WHICH ones to update for
	 * messages such as client-defined "complete world 1" which would then be passed into
	 * glory(ies) which have been marked as being part of the group that results in them attaining 
	 * a "complete index" of sorts.
	 */
	public void UpdateSharedGlory( string grp, object data ) {
		// The same data goes to every unawarded member of the group, so one call may update some
		// members and skip others.
		if( groups.ContainsKey( grp ) ) {
			foreach( Glory glory in groups[grp] ) {
				if( !glory.IsAwarded ) {
					// only update gloryables which have NOT been acquired
					glory.AcceptData( data );
					dirty = true;
				}
			}
		}
		else if( Application.isEditor ) {
			Debug.LogWarning( "glory group does not exist.  group = " + grp );
		}
	}

	#endregion
	
	#region send messages

	public void NotifyAchiementAward( Glory glory ) {
		if( glory.GloryType == Glory.Type.Achievement ) {
			// Platforms not matched below keep Quiet, which the second switch handles in its
			// default branch by logging.
			DisplayMode dm = DisplayMode.Quiet;
			
			switch( Application.platform ) {
				case RuntimePlatform.OSXPlayer:
					dm = displayModeMac;
					break;
					
				case RuntimePlatform.WindowsPlayer:
					dm = displayModePC;
					break;
					
				case RuntimePlatform.OSXWebPlayer:
				case RuntimePlatform.WindowsWebPlayer:
					dm = displayModeWeb;
					break;
					
				case RuntimePlatform.OSXEditor:
				case RuntimePlatform.WindowsEditor:
					dm = displayModeEditor;
					break;
			}
			
			switch( dm ) {
				case DisplayMode.Custom:
					// Destroyed GameObjects compare equal to null in Unity, so this drops
					// listeners whose objects were destroyed before SendMessage reaches them.
					customListeners.RemoveAll( l => l == null );
					foreach( GameObject customListener in customListeners ) {
						// With DontRequireReceiver, a listener that has no OnAchievementAward
						// method is skipped silently; the Glory itself is the message argument.
						customListener.SendMessage( OnAchievementAward, glory, SendMessageOptions.DontRequireReceiver );
					}
					break;
					
				case DisplayMode.OpenFeint:
					Debug.LogWarning( "OpenFeint #define OPENFEINT_SUPPORT not set in GloryManager" );
					break;
					
				default:
					Debug.Log( "[achievement] " + glory.id );
					break;
			}
			
			// The event fires after the per-mode handling, in every display mode.
			if( OnAchievementAwarded != null ) {
				OnAchievementAwarded( glory.id );
			}
		}
		else {
			Debug.LogError( "glory is not an achievement type" );
		}
	}
	
	/// <summary>
	/// Follows the achievement path but sends OnLeaderboardAward, logs the value in the default
	/// branch, and raises no static event.
	/// </summary>
	public void NotifyLeaderboardAward( Glory glory, bool silent ) {
		if( glory.GloryType == Glory.Type.Leaderboard ) {
			DisplayMode dm = DisplayMode.Quiet;

			switch( Application.platform ) {
				case RuntimePlatform.OSXPlayer:
					dm = displayModeMac;
					break;
					
				case RuntimePlatform.WindowsPlayer:
					dm = displayModePC;
					break;
					
				case RuntimePlatform.OSXWebPlayer:
				case RuntimePlatform.WindowsWebPlayer:
					dm = displayModeWeb;
					break;
					
				case RuntimePlatform.OSXEditor:
				case RuntimePlatform.WindowsEditor:
					dm = displayModeEditor;
					break;
			}
						
			switch( dm ) {
				case DisplayMode.Custom:
					customListeners.RemoveAll( l => l == null );
					foreach( GameObject customListener in customListeners ) {
						customListener.SendMessage( OnLeaderboardAward, glory, SendMessageOptions.DontRequireReceiver );
					}
					break;
					
				case DisplayMode.OpenFeint:
					Debug.LogWarning( "OpenFeint #define OPENFEINT_SUPPORT not set in GloryManager" );
					break;
					
				default:
					Debug.Log( "[leaderboard] " + glory.id + ", " + glory.Value );
					break;
			}
		}
		else {
			Debug.LogError( "glory is not an leaderboard type" );
		}
	}
	
	/// <summary>
	/// Same routing as the leaderboard path, but it sends OnHighScoreAward instead.
	/// </summary>
	public void NotifyHighScoreAward( Glory glory ) {
		if( glory.GloryType == Glory.Type.HighScore ) {
			DisplayMode dm = DisplayMode.Quiet;

			switch( Application.platform ) {
				case RuntimePlatform.OSXPlayer:
					dm = displayModeMac;
					break;
					
				case RuntimePlatform.WindowsPlayer:
					dm = displayModePC;
					break;
					
				case RuntimePlatform.OSXWebPlayer:
				case RuntimePlatform.WindowsWebPlayer:
					dm = displayModeWeb;
					break;
					
				case RuntimePlatform.OSXEditor:
				case RuntimePlatform.WindowsEditor:
					dm = displayModeEditor;
					break;
			}
						
			switch( dm ) {
				case DisplayMode.Custom:
					customListeners.RemoveAll( l => l == null );
					foreach( GameObject customListener in customListeners ) {
						customListener.SendMessage( OnHighScoreAward, glory, SendMessageOptions.DontRequireReceiver );
					}
					break;
					
				case DisplayMode.OpenFeint:
					Debug.LogWarning( "OpenFeint #define OPENFEINT_SUPPORT not set in GloryManager" );
					break;
					
				default:
					Debug.Log( "[highscore] " + glory.id + ", " + glory.Value );
					break;
			}
		}
		else {
			Debug.LogError( "glory is not a high score type" );
		}
	}
	
	#endregion
	
	#region other methods

	/// <summary>
	/// Deletes only the single PlayerPrefs entry named by persistKey; registered Glory objects in
	/// memory keep their state, and dirty is left unchanged.
	/// </summary>
	public void ResetAll() {
		PlayerPrefs.DeleteKey( persistKey );
	}
	
	#endregion
}
