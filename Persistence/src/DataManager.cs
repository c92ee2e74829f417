/*
 * Loads and saves a game-wide record, a per-profile player record and a per-profile state record
 * through Persister and Unpersister, and wraps PlayerPrefs and a GameData folder on disk for other
 * keyed values. Awake reads the game record first, because the player and state keys are built
 * from its active profile, then reads the player record; if a read fails it writes defaults and
 * reads again. LoadProgress does the same for state, then sets the ready flag and broadcasts. Keys
 * passed through the Get/Set wrappers are tracked so DeleteAllKeys can remove their files. Static
 * helpers build paths, write checksummed files and fetch remote data with cache and packaged
 * fallbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DataManager : MonoBehaviour {

	// Broadcast
	public const string DataManagerReady = "OnDataManagerReady";
	public delegate void DataManagerHandler(DataManager dm);
	/// <summary>
	/// Raised at the end of LoadProgress, right after the SendMessage broadcast, so listeners are
	/// told even when the state re-read failed.
	/// </summary>
	public static event DataManagerHandler OnDataManagerReady;
	public delegate void DataManagerResultHandler(DataManager dm, string key, bool result);
	public static event DataManagerResultHandler OnUploadedCloudBlob;
	public static event DataManagerResultHandler OnUploadCloudBlobSkipped;
	public static event DataManagerResultHandler OnDownloadedCloudBlob;

	public bool saveDataToDisk = true;
	public int currentXmlVersion = 1;
	public string gameVersion = "1.0";
	/// <summary>
	/// Merged into ManagedDataKeys whether or not these keys were ever read or written.
	/// </summary>
	public List<string> requiredManagedDataKeys;

	// xml object keys
	public string keyGame = "Game";
	public string keyPlayer = "Player";
	public string keyState = "State";
	private GamePersist game;
	private PlayerPersist player;
	private StatePersist state;
	public bool autoLoadProgress = true;

	/// <summary>
	/// These counts are copied onto each new record before it is read, so they must hold their
	/// inspector values before Awake runs.
	/// </summary>
	public int numPlayerMechanicsKeys = 0;
	public int numAchievementKeys = 0;
   public int numStateMechanicsKeys = 0;

	private bool isReady;

	public bool saveOnApplicationQuit = true;
	public bool saveOnApplicationPause = true;

	#region DataManager instance
	private static DataManager _instance = null;
	/// <summary>
	/// Checks the cached field, then searches the scene, then adds the component to the main
	/// camera. If all of these fail it returns null and warns only once, using the static flag. A
	/// null result is not cached, so the next call searches again.
	/// </summary>
	public static DataManager instance {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(DataManager)) as DataManager;
				if(_instance == null && Camera.main != null) {
					if(Debug.isDebugBuild) Debug.Log("creating DataManager on main camera");
					_instance = Camera.main.gameObject.AddComponent(typeof(DataManager)) as DataManager;
				}
				if(_instance == null && !warned) {
					warned = true;
					Debug.LogWarning("unable to locate DataManager in scene");
				}
			}
			return _instance;
		}
	}
	#endregion

	/// <summary>
	/// Used as a set of keys; every stored value is true.
	/// </summary>
	Dictionary<string, bool> managedDataKeys = new Dictionary<string, bool>();

	string KeyGame {
		get { return keyGame; }
	}
	string KeyPlayer {
		// Depends on game, so it is only usable after Awake has created it. Example: keyPlayer
		// "Player" with profile 2 gives "Player2".
		get { return keyPlayer + game.ActiveProfile; }
	}
	string KeyState {
		// With the default names and profile 2 this gives "StatePlayer2".
		get { return keyState + keyPlayer + game.ActiveProfile; }
	}

	void Awake() {
		// On web players disk saving is switched off, so SetData and GetData use PlayerPrefs
		// strings instead.
		isWebPlayer = (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer);
		if (isWebPlayer) {
			saveDataToDisk = false;
		}

		// game
		game = new GamePersist();
		// If the first read fails, defaults are written and read back. A second failure is only
		// logged, and the object keeps its default field values.
		if (!Unpersister.Read(game, KeyGame)) {
			Persister.Write (game, KeyGame);
			if (Application.isEditor) {
				Debug.Log("wrote initial "+KeyGame+" data to persistence.");
			}
			if (!Unpersister.Read(game, KeyGame)) {
				Debug.LogError("critical error with creating and loading initial game persistance data!");
			}
		} else if (Application.isEditor) {
			Debug.Log("read "+KeyGame+" data from persistence.");
		}

		// player
		player = new PlayerPersist();
		player.NumAchievements = numAchievementKeys;
		player.NumMechanics = numPlayerMechanicsKeys;

		// Built after the game record is read, so the key uses the stored active profile rather
		// than the default one.
		var playerKey = KeyPlayer;
		if (!Unpersister.Read(player, playerKey)) {
			Persister.Write (player, playerKey);
			if (Application.isEditor) {
				Debug.Log("wrote initial "+playerKey+" data to persistence.");
			}
			if (!Unpersister.Read(player, playerKey)) {
				Debug.LogError("critical error with creating and loading initial player persistance data!");
			}
		} else if (Application.isEditor) {
			Debug.Log("read "+playerKey+" data from persistence.");
		}

		// With auto-load off, IsReady stays false and nothing is broadcast until LoadProgress is
		// called.
		if (autoLoadProgress) {
			LoadProgress();
		}
	}

	public bool IsReady {
		get { return isReady; }
	}

	/// <summary>
	/// The profile setter ignores values outside 0 to MAX_SAVEABLE_PROFILES-1, in which case the
	/// current profile's player and progress data are reloaded.
	/// </summary>
	public void ActivateProfile(int profile) {
		// The previous profile's player and state objects are replaced without being written, so
		// unsaved changes are lost unless SaveProgress ran first. Unlike Awake, a failed player
		// read here does not write defaults.
		game.ActiveProfile = profile;
		player = new PlayerPersist();
		player.NumAchievements = numAchievementKeys;
		player.NumMechanics = numPlayerMechanicsKeys;
		if (!Unpersister.Read(player, KeyPlayer)) {
			Debug.LogError("critical error with reading persistance data!");
		}
		var tmpState = new StatePersist();
		tmpState.NumMechanics = numStateMechanicsKeys;
		// A failed read leaves state null, so the State getter later builds a fresh record and
		// tries the read again.
		state = Unpersister.Read(tmpState, KeyState) ? tmpState : null;
	}

	public void SavePlayer() {
		if (player != null) {
			if (!Persister.Write(player, KeyPlayer)) {
				Debug.LogError("critical error with saving player persistance data!");
			}
		}
	}
	
	public void SaveProgress() {
		// Reads through the State getter, which may create the record lazily. A failed state write
		// is logged but the player is still saved, and PlayerPrefs is flushed last.
		if (!Persister.Write(State, KeyState)) {
			Debug.LogError("critical error with saving progress persistance data!");
		}
		SavePlayer();
      PlayerPrefs.Save();
	}

	public void LoadProgress() {
		var tmpState = new StatePersist();
		tmpState.NumMechanics = numStateMechanicsKeys;
		var stateKey = KeyState;
		if (!Unpersister.Read(tmpState, stateKey)) {
			// When no state exists yet, an empty record is written and the player is flagged as
			// having a game in progress and saved, before the re-read.
			Persister.Write(tmpState, stateKey);
			if (Application.isEditor) {
				Debug.Log("wrote initial "+stateKey+" data to persistence.");
			}
			player.GameInProgress = true;
			SavePlayer();
			if (!Unpersister.Read(tmpState, stateKey)) {
				Debug.LogError("critical error with reading progress persistance data!");
			} else {
				State = tmpState;
			}
		} else {
			if (Application.isEditor) {
				Debug.Log("read "+stateKey+" data from persistence.");
			}
			State = tmpState;
		}
		// The ready flag and both broadcasts happen whichever read path was taken, including after
		// a logged read failure.
		isReady = true;
		// SendMessage reaches only components on this GameObject. DontRequireReceiver stops Unity
		// from logging an error when none of them handles the message.
		SendMessage(DataManagerReady, this, SendMessageOptions.DontRequireReceiver);
		if (OnDataManagerReady != null) OnDataManagerReady(this);
	}

	public void ResetProgress() {
		// Passes the current state key to the player record. The in-memory state object is left
		// unchanged.
		player.Reset(KeyState);
		SavePlayer();
	}

	public GamePersist Game {
		get { return game; }
	}
	public PlayerPersist Player {
		get { return player; }
	}
	public StatePersist State {
		get { 
			// The result of the read is ignored, so a missing record leaves a default object that
			// is cached from then on.
			if (state == null) {
				state = new StatePersist();
				state.NumMechanics = numStateMechanicsKeys;;
				Unpersister.Read(state, KeyState);
			}
			return state; 
		} 
		internal set { state = value; }
	}

	public float MusicVolume {
		get { 
			// When no player record exists, the getters return fixed defaults (music 0.3, effects
			// 1, not muted) and the setters do nothing.
			if (player != null) {
				return player.musicVolume; 
			}
			return 0.3f;
		}
		set { 
			if (player != null) {
				player.musicVolume = value; 
			}
		}
	}

	public float EffectsVolume {
		get { 
			if (player != null) {
				return player.effectsVolume; 
			}
			return 1f;
		}
		set { 
			if (player != null) {
				player.effectsVolume = value; 
			}
		}
	}

	public bool MusicDisabled {
		get { 
			if (player != null) {
				return player.muteMusic; 
			}
			return false;
		}
		set { 
			if (player != null) {
				player.muteMusic = value; 
			}
		}
	}

	void OnApplicationPause() {
		// Skipped while game is null, because the state and player keys dereference it.
		if (game != null) {
			if (saveOnApplicationPause) {
				SaveProgress ();
				if (Application.isEditor) {
					Debug.Log("progress saved upon pause");
				}
			}
		}
	}

	void OnApplicationQuit() {
		if (saveOnApplicationQuit) {
			SaveProgress();
			if (Application.isEditor) {
				Debug.Log("progress saved upon quit");
			}
		}
	}

	/// <summary>
	/// Returns a new list: tracked keys first, then required keys not already present. Example:
	/// tracked {a, b} and required {b, c} give [a, b, c].
	/// </summary>
	public List<string> ManagedDataKeys {
		get {
			List<string> keys = new List<string>();
			foreach (var key in managedDataKeys.Keys) {
				keys.Add(key);
			}
			foreach (var key in requiredManagedDataKeys) {
				if (!keys.Contains(key)) {
					keys.Add(key);
				}
			}
			return keys;
		}
	}

	/// <summary>
	/// Every wrapper below, reads included, registers its key as managed before calling
	/// PlayerPrefs.
	/// </summary>
	public void SetInt(string key, int i) {
		if (!managedDataKeys.ContainsKey(key)) {
			managedDataKeys.Add(key, true);
		}
		PlayerPrefs.SetInt(key, i);
	}

	public int GetInt(string key) {
		if (!managedDataKeys.ContainsKey(key)) {
			managedDataKeys.Add(key, true);
		}
		return PlayerPrefs.GetInt(key);
	}

	public int GetInt(string key, int defaultValue) {
		if (!managedDataKeys.ContainsKey(key)) {
			managedDataKeys.Add(key, true);
		}
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public void SetFloat(string key, float f) {
		if (!managedDataKeys.ContainsKey(key)) {
			managedDataKeys.Add(key, true);
		}
		PlayerPrefs.SetFloat(key, f);
	}

	public float GetFloat(string key) {
		if (!managedDataKeys.ContainsKey(key)) {
			managedDataKeys.Add(key, true);
		}
		return PlayerPrefs.GetFloat(key);
	}

	public float GetFloat(string key, float defaultValue) {
		if (!managedDataKeys.ContainsKey(key)) {
			managedDataKeys.Add(key, true);
		}
		return PlayerPrefs.GetFloat(key, defaultValue);
	}

	public void SetString(string key, string s) {
		if (!managedDataKeys.ContainsKey(key)) {
			managedDataKeys.Add(key, true);
		}
		PlayerPrefs.SetString(key, s);
	}

	public string GetString(string key) {
		if (!managedDataKeys.ContainsKey(key)) {
			managedDataKeys.Add(key, true);
		}
		return PlayerPrefs.GetString(key);
	}

	public string GetString(string key, string defaultValue) {
		if (!managedDataKeys.ContainsKey(key)) {
			managedDataKeys.Add(key, true);
		}
		return PlayerPrefs.GetString(key, defaultValue);
	}

	/// <summary>
	/// In disk mode the value goes to a GameData file named by the key, with a checksum line in
	/// front, because WriteToGameData defaults to secure.
	/// </summary>
	public void SetData(string key, string s) {
		if (!managedDataKeys.ContainsKey(key)) {
			managedDataKeys.Add(key, true);
		}
		if (!isWebPlayer && saveDataToDisk) {
			WriteToGameData(s, key);
		} else {
			PlayerPrefs.SetString(key, s);
		}
	}

	/// <summary>
	/// In disk mode there is no PlayerPrefs fallback: a missing file or a checksum mismatch returns
	/// an empty string.
	/// </summary>
	public string GetData(string key) {
		if (!managedDataKeys.ContainsKey(key)) {
			managedDataKeys.Add(key, true);
		}
		if (!isWebPlayer && saveDataToDisk) {
			return ReadFromGameData(key);
		}
		return PlayerPrefs.GetString(key);
	}

	/// <summary>
	/// Checks PlayerPrefs first and then, in disk mode, the GameData file. Unlike the Get/Set
	/// wrappers, it does not register the key.
	/// </summary>
	public bool HasKey(string key) {
		bool result = PlayerPrefs.HasKey(key);
		if (!result && !isWebPlayer && saveDataToDisk) {
			result = GameDataExists(key);
		}
		return result;
	}

	public void DeleteKey(string key) {
		if (managedDataKeys.ContainsKey(key)) {
			managedDataKeys.Remove(key);
		}
		if (!isWebPlayer && saveDataToDisk) {
			DeleteFromGameData(key);
		}
		PlayerPrefs.DeleteKey(key);
	}

	/// <summary>
	/// Only tracked keys have their files deleted; required keys that were never touched keep
	/// theirs. PlayerPrefs.DeleteAll then clears every pref, including ones never set through this
	/// class.
	/// </summary>
	public void DeleteAllKeys() {
		if (!isWebPlayer && saveDataToDisk) {
			foreach (string key in managedDataKeys.Keys) {
				DeleteFromGameData(key);
			}
		}
		managedDataKeys.Clear();
		PlayerPrefs.DeleteAll();
	}

	private static bool warned;

	float timer;
	float lastRealTime;
	bool isWebPlayer;
	int blobXferCounter;
	/// <summary>
	/// Counts down in real time, so Time.timeScale does not affect it. The timer fields belong to
	/// the instance, so two Wait coroutines running at once share one countdown.
	/// </summary>
	IEnumerator Wait(float seconds) {
    	timer = seconds;
    	lastRealTime = Time.realtimeSinceStartup;
    	while(timer > 0) {
        	timer -= Time.realtimeSinceStartup-lastRealTime;
        	lastRealTime = Time.realtimeSinceStartup;
        	yield return null;
    	}
	}

	public int SaveManagedDataToCloud(string cloudKey) {
		int blobsUpdated = 0;
		return blobsUpdated;
	}

	public int RestoreManagedDataFromCloud(string cloudKey) {
		int blobsUpdated = 0;
		return blobsUpdated;
	}

	/// <summary>
	/// Every branch ends with a slash. On iOS, dropping the last five characters removes "/Data"
	/// from the data path, and the next step removes the app bundle folder. Example:
	/// "/x/App.app/Data" becomes "/x/App.app", then "/x", and the result is "/x/Documents/".
	/// </summary>
	public static string GetDocumentsPath() {
		if (Application.isEditor) {
			return Application.dataPath+"/../";
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			// Documents
			string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
			// Strip application name
			path = path.Substring(0, path.LastIndexOf('/'));
			return path + "/Documents/";
		} else if (Application.platform == RuntimePlatform.Android) {
			return Application.persistentDataPath+"/";
		}
		return Application.persistentDataPath+"/";
	}

	public static bool WriteToGameData(string data, string fileName, bool secure=true) {
		if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer) {
			// not supported in web xp
			return false;
		} else {
			// Creates the GameData folder on first use.
			string folderPath = string.Format("{0}GameData/",GetDocumentsPath());
			if (!System.IO.Directory.Exists(folderPath)) {
				System.IO.Directory.CreateDirectory(folderPath);
			}
			string path = folderPath;
			path += fileName;
			
			try {
				// In secure mode the file is the CRC32.Secure checksum, one newline, then the data
				// unchanged, which is the layout the secure readers split on.
				if (secure) {
					string crc = string.Empty;
					crc = CRC32.Secure(data);
					var sb = new System.Text.StringBuilder();
					sb.Append(crc);
					sb.Append("\n");
					sb.Append(data);
					System.IO.File.WriteAllText(path, sb.ToString());
				} else {
					System.IO.File.WriteAllText(path, data);
				}
			} catch (System.Exception e) {
				Debug.LogError(e.Message);
				return false;
			}
		}
		return true;
	}

	public static string ReadFromGameData(string fileName, bool secure=true) {
		if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer) {
			return "";
		} else {
			string path = string.Format("{0}GameData/{1}",GetDocumentsPath(),fileName);
			if (System.IO.File.Exists(path)) {
				var lines = System.IO.File.ReadAllLines(path);
				// On a checksum mismatch control falls through, so the caller gets an empty
				// string, the same as for a missing file.
				if (secure) {
					// Validate CRC and data
					string crc = lines[0];
					// The data is everything after the first line break, exactly as written.
					string text = System.IO.File.ReadAllText(path);
					string data = text.Substring(text.IndexOf('\n') + 1);
					if (CRC32.IsValidData(data, crc)) {
						return data;
					} else {
						if (Debug.isDebugBuild) Debug.LogError("CRC32 failure");
						// data is not valid
						
					}
				} else {
					// Joining ReadAllLines output with '\n' turns CRLF into LF and drops a
					// trailing newline. Example: "a\r\nb\n" becomes "a\nb".
					var sb = new System.Text.StringBuilder();
					for (int i = 0; i < lines.Length; i++) {
						if (i > 0) sb.Append('\n');
						sb.Append(lines[i]);
					}
					return sb.ToString();
				}
			}
		}
		return "";
	}
	
	public static string[] ReadFromGameDataAsLines(string fileName, bool secure=true) {
		if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer) {
			return new string[0];
		} else {
			string path = string.Format("{0}GameData/{1}",GetDocumentsPath(),fileName);
			if (System.IO.File.Exists(path)) {
				var lines = System.IO.File.ReadAllLines(path);
				// Returns an empty array on web players, for a missing file or on a checksum
				// failure.
				if (secure) {
					// Validate CRC and data
					string crc = lines[0];
					// Here the text after the checksum line is checked exactly as written, and the
					// returned array still includes the checksum line at index 0.
					string text = System.IO.File.ReadAllText(path);
					string data = text.Substring(text.IndexOf('\n') + 1);
					if (CRC32.IsValidData(data, crc)) {
						return lines;
					} else {
						if (Debug.isDebugBuild) Debug.LogError("CRC32 failure");
						// data is not valid
					}
				} else {
					return lines;
				}
			}
		}
		return new string[0];
	}
	
	public static bool DeleteFromGameData(string fileName) {
		if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer) {
			return false;
		} else {
			string path = string.Format("{0}GameData/{1}",GetDocumentsPath(),fileName);
			if (System.IO.File.Exists(path)) {
				// Returns true only when a file existed and was removed.
				System.IO.File.Delete(path);
				return true; 
			}
		}
		return false;
	}

	public static bool GameDataExists(string fileName) {
		if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer) {
			return false;
		} else {
			string path = string.Format("{0}GameData/{1}",GetDocumentsPath(),fileName);
			return System.IO.File.Exists(path);
		}
	}

	public static System.DateTime GameDataLastWriteTime(string fileName) {
		// Unlike its neighbours, this has no web-player check.
		string path = string.Format("{0}GameData/{1}",GetDocumentsPath(),fileName);
		return System.IO.File.GetLastWriteTime(path);
	}

	public static string[] GameDataFileList() {
		if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer) {
			return new string[0];
		} else {
			string folderPath = string.Format("{0}GameData/",GetDocumentsPath());
			if (System.IO.Directory.Exists(folderPath)) {
				// Returns full paths, not bare file names.
				return System.IO.Directory.GetFiles(folderPath);
			}
		}
		return new string[0];
	}

	/// <summary>
	/// A coroutine whose last yielded object is the data string; callers must read that final
	/// value. A negative expiry means the cache never expires. The default 86400 is seconds.
	/// Example: a file written 90000 s ago is expired.
	/// </summary>
	public static IEnumerator ReadWebManagedGameData(string endpoint, string fileName, float dataExpiry=86400f, bool bypassCache=false, bool bypassPackaged=false, bool updateCache=true, bool isNetworkReachable=true) {
		bool reWriteCache = false;
		bool cacheDataExpired = bypassCache || !GameDataExists(fileName);
		string data = string.Empty;
		if (!cacheDataExpired) {
			var lastWriteTime = GameDataLastWriteTime(fileName);
			cacheDataExpired = dataExpiry >= 0f && (System.DateTime.Now - lastWriteTime).TotalSeconds >= dataExpiry;
			// The cache is read without checksum checking, matching the non-secure write below.
			data = ReadFromGameData(fileName, false);
			if (Debug.isDebugBuild) {
				if (cacheDataExpired) {
					Debug.Log(string.Format("Cached game data has expired: {0}", fileName));
				}
			}
		}
		// If the download fails or comes back empty, data still holds any stale cached text read
		// above.
		if (cacheDataExpired && isNetworkReachable != false) {
			WWW www = new WWW(string.Format("{0}/{1}",endpoint,fileName));
			yield return www;
			if (www.error == null) {
				if (Debug.isDebugBuild) {
					Debug.Log(string.Format("Downloaded game data: {0}", fileName));
				}
				data = www.text;
				if (!string.IsNullOrEmpty(data)) {
					reWriteCache = true;
				} else if (Debug.isDebugBuild) {
					Debug.Log(string.Format("Failed download {0}: file empty", fileName));
				}
			} else if (Debug.isDebugBuild) {
				Debug.Log(string.Format("Failed download {0}: {1}", fileName, www.error));
			}
		} else if (string.IsNullOrEmpty(data) && !bypassPackaged) {
			// Packaged data is used only when no download was attempted and the cache gave
			// nothing. The extension is stripped to form the Resources name, so "levels.json"
			// loads "levels".
			string assetName = fileName.Substring(0,fileName.LastIndexOf("."));
			var asset = Resources.Load(assetName, typeof(TextAsset)) as TextAsset;
			if (asset != null) {
				data = asset.text;
				Resources.UnloadAsset(asset);
				if (Debug.isDebugBuild) {
					Debug.Log(string.Format("Using packaged game data: {0}", assetName));
				}
			} else if (Debug.isDebugBuild) {
				Debug.LogError(string.Format("Unable to locate packaged game data: {0}", assetName));
			}
		} else if (Debug.isDebugBuild) {
			Debug.Log(string.Format("Using cached game data: {0}", fileName));
		}
		if (!string.IsNullOrEmpty(data)) {
			// The cache is rewritten only after a successful, non-empty download, and only when
			// updateCache allows it.
			if (reWriteCache) {
				if (updateCache) {
					WriteToGameData(data,fileName,false);
				}
			}
		}

		yield return data;
	}

}
