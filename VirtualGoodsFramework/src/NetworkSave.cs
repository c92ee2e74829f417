using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class NetworkSaveException : Exception
{
	public NetworkSaveException() {
	}
}

/// <summary>
/// Subclasses report results only through the protected raisers below, which forward them to the
/// static events. Whoever sets a facilitator subscribes to those events.
/// </summary>
public abstract class NetworkSaveFacilitator {
	public delegate void NetworkSaveRequestCompletedHandler( string key );
	public delegate void NetworkSaveRequestErrorHandler( string key, string message );
	public delegate void NetworkSaveRequestFetchHandler( string key, object data );

	public static event NetworkSaveRequestCompletedHandler OnNetworkSaveCompleted;
	public static event NetworkSaveRequestFetchHandler OnNetworkSaveFetchCompleted;
	public static event NetworkSaveRequestErrorHandler OnNetworkSaveError;

	/// <summary>
	/// Set only by a subclass's Initialize, so instance returns null until one has initialized.
	/// </summary>
	protected static NetworkSaveFacilitator facilitator;
	
	public abstract bool Initialize( Hashtable config );
	public abstract void SaveData( string key, string[] playerPrefsKeys );
	public abstract void GetData( string key, string[] playerPrefsKeys );

	protected NetworkSaveFacilitator() {
	}
	
	public static NetworkSaveFacilitator instance {
		get {
			return facilitator;
		}
	}
	
	/// <summary>
	/// Each raiser does nothing when the event has no subscribers.
	/// </summary>
	protected static void NetworkSaveDataShipped( string key ) {
		if( OnNetworkSaveCompleted != null ) {
			OnNetworkSaveCompleted( key );
		}
	}
	
	protected static void NetworkSaveDataArrival( string key, object data ) {
		if( OnNetworkSaveFetchCompleted != null ) {
			OnNetworkSaveFetchCompleted( key, data );
		}
	}
	
	protected static void NetworkSaveDataError( string key, string message ) {
		if( OnNetworkSaveError != null ) {
			OnNetworkSaveError( key, message );
		}
	}
}

/// <summary>
/// Example stubbed NetworkSaveFacilitator.
/// 
/// Offers no real networking data transfer, but is supposed to emulation such a process.
/// Use this as the basis for your own NetworkSaveFacilitator (such as CydiaSaveFacilitator)
/// to communicate with your provider's service.
/// 
/// A NetworkSaveFacilitator uses a "semantic" for save keys, whereby a DataManager key (used
/// in your own code to retrieve network save from your game's DataManager) corresponds to key
/// + value pairs which are stored as the key for the network save.
/// 
/// Example:
/// 
/// 	// at first:
/// 	DataManager.MakeValueFor( "NetworkSaveManaged", "managed" );
/// 
/// 	// gameplay, save
/// 	DataManager.MakeValueFor( "player1wins", "10" );
/// 	DataManager.MakeValueFor( "player2wins", "5" );
/// 
/// 	// call the datamanager save method
/// 
/// Based upon the above logic, if the network save manager is in DM mode, the save facilitator will
/// receive a network save key called "NetworkSaveManaged" and a nested list of keys to save
/// during this save point, namely "player1wins", "player2wins".  It will retrieve and ship
/// each of those pairs for proper processing on the CDN service.
/// </summary>
public class NetworkSaveFacilitatorStub : NetworkSaveFacilitator {
	public NetworkSaveFacilitatorStub() {
	}
	
	public override bool Initialize (Hashtable config)
	{
		NetworkSaveFacilitator.facilitator = this;
		return true;
	}
	
	/// <summary>
	/// Reports completion synchronously, inside the SaveData call.
	/// </summary>
	public override void SaveData( string key, string[] playerPrefsKeys ) {
		NetworkSaveDataShipped( key );
	}
	
	/// <summary>
	/// Returns the requested key list itself as the fetched data, synchronously. Under
	/// NetworkSaveManager this means each fetch immediately triggers the next, so a whole retrieval
	/// completes inside one Retrieve call.
	/// </summary>
	public override void GetData( string key, string[] playerPrefsKeys ) {
		NetworkSaveDataArrival( key, playerPrefsKeys );
	}
}

/// <summary>
/// Example concrete NetworkSaveFacilitator.
/// 
/// Connects with OpenFeint native to save and retrieve network saves on the 
/// OpenFeint network.  See documentation on OpenFeint native for further
/// details.
/// 
/// This network save facilitator uses the OFNetworkSaveManagerClient, cpp plugin
/// which is a wrapper to the proper OpenFeint classes over which Glory does not
/// exercise control.  "OF" is prepended to the plugin and class names used throughout
/// here.
/// 
/// </summary>
public class NetworkSaveFacilitatorOpenFeintNative : NetworkSaveFacilitator {
	public NetworkSaveFacilitatorOpenFeintNative() {
	}
	
	public override bool Initialize (Hashtable config)
	{
		NetworkSaveFacilitator.facilitator = this;
		return true;
	}
	
	/// <summary>
	/// An empty key is rejected, and any other key only logs. Neither path raises a completion,
	/// arrival or error event.
	/// </summary>
	public override void SaveData( string key, string[] playerPrefsKeys ) {
		if( key.Length == 0 ) {
			Debug.LogError( "key not valid" );
			return;
		}
		
		Debug.LogError( "unable to save network save data using the NetworkSaveFacilitatorOpenFeintNative" );
	}
	
	public override void GetData( string key, string[] playerPrefsKeys ) {
		if( key.Length == 0 ) {
			Debug.LogError( "key not valid" );
			return;
		}

		Debug.LogError( "unable to retrieve network save data using the NetworkSaveFacilitatorOpenFeintNative" );
	}
}

/// <summary>
/// Example concrete NetworkSaveFacilitator.
/// 
/// Connect's with OpenFeint's REST api, which somehow requires authentication, although no
/// method is given to provide such authentication.  This implementation is just a stub for
/// future development with OpenFeint REST.
/// </summary>
public class NetworkSaveFacilitatorOpenFeintREST : NetworkSaveFacilitator {
	public NetworkSaveFacilitatorOpenFeintREST() {
	}
	
	/// <summary>
	/// Returns false without registering itself, so the static instance is not set by this class.
	/// </summary>
	public override bool Initialize (Hashtable config)
	{
		return false;
	}
	
	public override void SaveData( string key, string[] playerPrefsKeys ) {
		throw new NotImplementedException( "NetworkSaveFacilitatorOpenFeintREST.SaveData() not yet implemented" );
	}
	
	public override void GetData( string key, string[] playerPrefsKeys ) {
		throw new NotImplementedException( "NetworkSaveFacilitatorOpenFeintREST.GetData() not yet implemented" );
	}
}

/// <summary>
/// Network save manager.
/// 
/// Manages a network save facilitator, handing save requests and retrieval operations to that object.
/// See the documentation on NetworkSaveFacilitator for more information.
/// </summary>
public class NetworkSaveManager : MonoBehaviour {
	public bool dontDestroyOnLoad = true;
	public bool useDataManagerKeyList = true;
	public NetworkSaveKey[] networkSaveKeys;
	public string[] keysToIgnore;
	public string keyForDataManagerKeyList;
	
	private NetworkSaveFacilitator facilitator;
	private bool retrievalInProgress;
	private int which;
	private bool retrievedDataManagerKeyList;
	
	
	#region Instance
	
	private static NetworkSaveManager mInstance = null;
	
	private void Awake() {
		if( dontDestroyOnLoad ) {
			DontDestroyOnLoad( gameObject );
		}
		
		// one little pitfall, save key may not have been defined; so the data manager key list
		// mechanism will not be dormant... for safety, when it is not defined, also attempt to make the
		// first save key the datamanager save key if the datamanager will be managing our saves
		if( keyForDataManagerKeyList.Length == 0 && networkSaveKeys.Length > 0 ) {
			keyForDataManagerKeyList = networkSaveKeys[0].key;
		}
	}
	
	private void OnDestroy() {
		RemoveFacilitatorHandlers();
	}
	
	private void RemoveFacilitatorHandlers() {
		NetworkSaveFacilitator.OnNetworkSaveCompleted -= new NetworkSaveFacilitator.NetworkSaveRequestCompletedHandler( OnNetworkSaveCompleted );
		NetworkSaveFacilitator.OnNetworkSaveError -= new NetworkSaveFacilitator.NetworkSaveRequestErrorHandler( OnNetworkSaveError );
		NetworkSaveFacilitator.OnNetworkSaveFetchCompleted -= new NetworkSaveFacilitator.NetworkSaveRequestFetchHandler( OnNetworkSaveFetchCompleted );
	}
	
	public static NetworkSaveManager instance
	{
		get
		{
			if( mInstance == null ) {
				mInstance = FindObjectOfType( typeof(NetworkSaveManager) ) as NetworkSaveManager;
				
				if( mInstance == null ) {
					Debug.Log( "Could not locate a NetworkSaveManager object. You have to have exactly one NetworkSaveManager in the scene." );
				}
			}
			
			return mInstance;
		}
	}
	#endregion

	public NetworkSaveFacilitator Facilitator {
		get {
			return facilitator;
		}
		// Initialize gets a null config, and its return value is ignored. A non-null facilitator
		// subscribes this manager's handlers to the static facilitator events, which drive the
		// step-by-step retrieval.
		set {
			RemoveFacilitatorHandlers();
			facilitator = value;
			
			if( facilitator != null ) {
				facilitator.Initialize( null );
				
				NetworkSaveFacilitator.OnNetworkSaveCompleted += new NetworkSaveFacilitator.NetworkSaveRequestCompletedHandler( OnNetworkSaveCompleted );
				NetworkSaveFacilitator.OnNetworkSaveError += new NetworkSaveFacilitator.NetworkSaveRequestErrorHandler( OnNetworkSaveError );
				NetworkSaveFacilitator.OnNetworkSaveFetchCompleted += new NetworkSaveFacilitator.NetworkSaveRequestFetchHandler( OnNetworkSaveFetchCompleted );
			}
		}
	}
	
	/// <summary>
	/// Combines every configured key and, optionally, the DataManager keys, then removes ignored
	/// keys. List.Remove drops only the first occurrence, so an ignored key listed twice still
	/// appears once.
	/// </summary>
	public List<string> NetworkSavedKeys {
		get {
			List<string> keys = new List<string>();
			foreach( NetworkSaveKey nsk in networkSaveKeys ) {
				keys.AddRange( nsk.playerPrefsKeys );
			}
			
			if( useDataManagerKeyList ) {
				keys.AddRange( DataManager.instance.ManagedDataKeys );
			}
			
			foreach( string s in keysToIgnore ) {
				if( keys.Contains( s ) ) {
					keys.Remove( s );
				}
			}
			
			return keys;
		}
	}
	
	/// <summary>
	/// Sends one SaveData call per save key. The DataManager keys are added to every save key equal
	/// to keyForDataManagerKeyList. If none matched, they are sent as a separate save point under
	/// that key.
	/// </summary>
	public void Save() {
		if( facilitator == null ) {
			Debug.LogError( "no network save facilitator present" );
			return;
		}
		
		List<string> playerPrefsKeysToSave;
		bool didHandleDataManager = false;
		
		foreach( NetworkSaveKey nsk in networkSaveKeys ) {
			// can only save what you have
			playerPrefsKeysToSave = new List<string>();
			playerPrefsKeysToSave.AddRange( nsk.playerPrefsKeys );
			
			if( useDataManagerKeyList && nsk.key == keyForDataManagerKeyList ) {
				// engage the data manager!  add data manager keys to this one!
				playerPrefsKeysToSave.AddRange( DataManager.instance.ManagedDataKeys );
				didHandleDataManager = true;
			}

			foreach( string s in keysToIgnore ) {
				if( playerPrefsKeysToSave.Contains( s ) ) {
					playerPrefsKeysToSave.Remove( s );
				}
			}
			
			facilitator.SaveData( nsk.key, playerPrefsKeysToSave.ToArray() );
		}
		
		if( useDataManagerKeyList && !didHandleDataManager && keyForDataManagerKeyList.Length > 0 ) {
			// datamanager wants to handle saves, but we didn't have a key for it in our keys
			// note, we will now save a save point separate from the rest of the network save
			// this is exactly how the data manager gets data in it's key list in doesn't already
			// have other keys assigned with it!
			
			playerPrefsKeysToSave = DataManager.instance.ManagedDataKeys;
			
			foreach( string s in keysToIgnore ) {
				if( playerPrefsKeysToSave.Contains( s ) ) {
					playerPrefsKeysToSave.Remove( s );
				}
			}
			
			facilitator.SaveData( keyForDataManagerKeyList, playerPrefsKeysToSave.ToArray() );
		}
	}
	
	/// <summary>
	/// Fetches one save key at a time, and the next request is made from the fetch or error
	/// handler. A second call while a retrieval is running is rejected. With no save keys, nothing
	/// is requested, not even the DataManager keys.
	/// </summary>
	public void Retrieve() {
		if( facilitator == null ) {
			Debug.LogError( "no network save facilitator present" );
			return;
		}
		
		if( retrievalInProgress ) {
			Debug.LogError( "retrieval currently in progress" );
			return;
		}
		
		which = 0;
		
		if( networkSaveKeys.Length > 0 ) {
			retrievalInProgress = true;
			retrievedDataManagerKeyList = false;
			
			_Retrieve( which );
		}
	}
	
	/// <summary>
	/// While which is within the save keys, it fetches that entry. Past the end, it makes one extra
	/// fetch for the DataManager keys if they have not been fetched yet. Only after that does it
	/// clear the in-progress flag.
	/// </summary>
	private void _Retrieve( int which ) {
		if( which < networkSaveKeys.Length ) {
		
			string key = networkSaveKeys[which].key;
			List<string> playerPrefsKeysToRetrieve = new List<string>( networkSaveKeys[which].playerPrefsKeys );
			
			// The flag makes only the first matching save key carry the DataManager keys during a
			// retrieval.
			if( useDataManagerKeyList && !retrievedDataManagerKeyList && key == keyForDataManagerKeyList ) {
				// engage the data manager!  add data manager keys to this one!
				playerPrefsKeysToRetrieve.AddRange( DataManager.instance.ManagedDataKeys );
				retrievedDataManagerKeyList = true;
			}
			
			foreach( string s in keysToIgnore ) {
				if( playerPrefsKeysToRetrieve.Contains( s ) ) {
					playerPrefsKeysToRetrieve.Remove( s );
				}
			}
			
			facilitator.GetData( key, playerPrefsKeysToRetrieve.ToArray() );
		}
		else if( !retrievedDataManagerKeyList ) {
			// datamanager wants to handle saves, but we didn't have a key for it in our keys
			// note, we will now save a save point separate from the rest of the network save
			// this is exactly how the data manager gets data in it's key list in doesn't already
			// have other keys assigned with it!
			
			List<string> managedKeys = DataManager.instance.ManagedDataKeys;
			
			foreach( string s in keysToIgnore ) {
				if( managedKeys.Contains( s ) ) {
					managedKeys.Remove( s );
				}
			}
			
			retrievedDataManagerKeyList = true;
			facilitator.GetData( keyForDataManagerKeyList, managedKeys.ToArray() );
		}
		else {
			retrievalInProgress = false;
		}
	}
	
	private void OnNetworkSaveCompleted( string key ) {
		Debug.Log( "network data save completed for key: " + key );
	}
	
	/// <summary>
	/// An error still advances to the next key, so one failed key does not stop the sequence.
	/// </summary>
	private void OnNetworkSaveError( string key, string message ) {
		Debug.LogError( "error with network save operation on key: " + key );
		
		which++;
		_Retrieve( which );
	}
	
	/// <summary>
	/// The fetched data is only logged here; subscribers to the facilitator's fetch event receive
	/// the data itself.
	/// </summary>
	private void OnNetworkSaveFetchCompleted( string key, object data ) {
		Debug.Log( "network data fetch completed for key: " + key );
		
		which++;
		_Retrieve( which );
	}
}

/// <summary>
/// Network save key.
/// 
/// Defines a key to use for network save purposes and the playerprefs keys that are to be
/// associated with that network save point/identifier.
/// 
/// It is expected that when the save key is "resolved" the player prefs keys will produce
/// what is defined to be a 'save game' according to the implementation of the NetworkSaveFacilitator.
/// </summary>
[Serializable]
public class NetworkSaveKey {
	public string key;
	public string[] playerPrefsKeys;
}
