/*
 * Moves player settings, a progress flag and three optional Hashtables to and from XML through
 * Persister and Unpersister. Persist writes a fixed sequence of named elements, and Unpersist must
 * read the same names in the same order, because the Unpersister only reads forward and throws on
 * any name mismatch. Each Hashtable is flattened to "key:value" strings in a string array, behind
 * a has* flag, so a null or empty table writes only the flag. NumMechanics must be set before
 * SetMechanicsData, which does nothing while the table is null.
 */
using System;
using System.Collections;


public class PlayerPersist : Persistable {
    
    /// <summary>
    /// Written as the first property, so loading a save restores that save's own number over this
    /// default.
    /// </summary>
    public int xmlVersion = 1;
    
    // player preferences
    public string playerName = "Player";

    public bool gameInProgress = false;
    
    public Hashtable mechanics;
    public Hashtable achievements;
    public Hashtable achievementsAwarded;
    
    // our global player preferences
    public bool muteMusic = false;
	public float musicVolume = 0.5f;
    public bool muteEffects = false;
	public float effectsVolume = 1.0f;
	public int textureQuality = 0;
	public int effectsQuality = 0;
	public bool vibration = true;

    public PlayerPersist() {
  	}

	/// <summary>
	/// Removes only the stored data under key; the fields of this instance keep their current
	/// values.
	/// </summary>
	public void Reset(string key) {
		DataManager.instance.DeleteKey (key);
	}
	
	public bool GameInProgress {
		set {
			gameInProgress = value;
		}
	}
	
	/// <summary>
	/// Only a positive count replaces the table, with capacity count+1, which discards any existing
	/// entries; zero or negative leaves the table as it was.
	/// </summary>
	public int NumMechanics {
		set {
			if (value > 0) {
				mechanics = new Hashtable(value + 1);
			}
		}
	}	
		
	/// <summary>
	/// Inserts or overwrites the entry; does nothing until NumMechanics has created the table.
	/// </summary>
	public void SetMechanicsData(string id, string data) {
		if (mechanics != null) {
			if (mechanics.Contains(id)) {
				mechanics[id] = data;
			}else{
				mechanics.Add(id, data);
			}
		}
	}
	
	/// <summary>
	/// Int values are stored boxed, but Persist writes them with ToString and Unpersist restores
	/// strings, so 3 comes back as "3".
	/// </summary>
	public void SetMechanicsData(string id, int data) {
		if (mechanics != null) {
			if (mechanics.Contains(id)) {
				mechanics[id] = data;
			}else{
				mechanics.Add(id, data);
			}
		}			
	}

	/// <summary>
	/// Returns the value's text form, or an empty string when the table is null or lacks the id.
	/// </summary>
	public string GetMechanicsData(string id) {
		if (mechanics != null && mechanics.Contains(id)) {
			return mechanics[id].ToString();
		}
		
		return string.Empty;
	}

	/// <summary>
	/// Creates both achievement tables together, each with capacity count+1, and only for a
	/// positive count.
	/// </summary>
	public int NumAchievements {
		set {
			if (value > 0) {
				achievements = new Hashtable(value + 1);
				achievementsAwarded = new Hashtable(value + 1); 
			}
		}
	}

	/// <summary>
	/// Hash-based id, written as the object's id attribute; Unpersist does not compare it.
	/// </summary>
	public string GetId() {
		return GetHashCode().ToString();
	}
	
	public void Persist(Persister persister) {
		persister.WriteStartObject(GetId(), typeof(PlayerPersist));
		
		persister.WriteIntValue("xmlVersion", xmlVersion);
	
		persister.WriteValue("playerName", playerName);
	
		persister.WriteBoolValue("gameInProgress", gameInProgress);
	   
		// The flag is written even when false, so the reader always finds hasMechanics here. For
		// example, {a:1, b:2} becomes mechanics_0 "a:1" and mechanics_1 "b:2", in the table's
		// enumeration order.
		if (mechanics != null && mechanics.Count > 0) {
			persister.WriteBoolValue("hasMechanics", true); 
			string[] mechanicsArray = new string[mechanics.Count];
			int i = 0;

			foreach (string key in mechanics.Keys) {
					mechanicsArray[i] = key + ":" + mechanics[key].ToString();
					i++;
			}
			
			persister.WriteStringArray("mechanics", mechanicsArray);
		} else {
			persister.WriteBoolValue("hasMechanics", false); 
		}
			
		if (achievements != null && achievements.Count > 0) {
			persister.WriteBoolValue("hasAchievements", true);

			string[] stringArray = new string[achievements.Count];
			int i = 0;

			foreach (string key in achievements.Keys) {
					// Each value is cast to string, so achievement values must be stored as
					// strings for this cast to succeed.
					stringArray[i] = key + ":" + (string)achievements[key];
					i++;
			}
			
			persister.WriteStringArray("achievements", stringArray);
			
			// The awarded table is written only inside this branch, so it is saved only when
			// achievements is non-empty.
			stringArray = new string[achievementsAwarded.Count];
			i = 0;
			
			foreach (string key in achievementsAwarded.Keys) {
					// A bool's ToString gives "True" or "False", which Convert.ToBoolean parses
					// back in Unpersist.
					stringArray[i] = key + ":" + ((bool)achievementsAwarded[key]);
					i++;
			}
			
			persister.WriteStringArray("achievementsAwarded", stringArray);
		} else {
			persister.WriteBoolValue("hasAchievements", false); 
		}
		
		// These settings follow the optional sections and must stay in this order to match
		// Unpersist.
		persister.WriteBoolValue("muteMusic", muteMusic);
		persister.WriteFloatValue("musicVolume", musicVolume);
		persister.WriteBoolValue("muteEffects", muteEffects);
		persister.WriteFloatValue("effectsVolume", effectsVolume);
        
		persister.WriteIntValue("textureQuality", textureQuality);
		persister.WriteIntValue("effectsQuality", effectsQuality);
		persister.WriteBoolValue("vibration", vibration);

        persister.WriteEndObject();
	}
	
	public void Unpersist(Unpersister unpersister) {
		// Every read below mirrors Persist: the same names in the same order.
		unpersister.ReadStartObject(typeof(PlayerPersist));
		
		xmlVersion = unpersister.ReadIntValue("xmlVersion");

		playerName = unpersister.ReadValue("playerName");
		
		gameInProgress = unpersister.ReadBoolValue("gameInProgress");
		
		// When this is false, mechanics keeps whatever it held before the call instead of being
		// cleared.
		bool hasMechanics = unpersister.ReadBoolValue("hasMechanics");

	   	if (hasMechanics) {
			string[] mechanicsArray = unpersister.ReadStringArray("mechanics");
			mechanics = new Hashtable(mechanicsArray.Length + 1);

			foreach (string keyValue in mechanicsArray) {
				// Splits on ':' and uses the first two parts. For example, "a:1" gives key "a" and
				// value "1", so values come back as strings whatever type was saved.
				string[] split = keyValue.Split(new char[]{':'});
				mechanics.Add(split[0], split[1]);
			}		
		}
		
		bool hasAchievements = unpersister.ReadBoolValue("hasAchievements");

		if (hasAchievements) {
			string[] stringArray = unpersister.ReadStringArray("achievements");

			achievements = new Hashtable(stringArray.Length + 1);

			foreach (string keyValue in stringArray) {
				string[] split = keyValue.Split(new char[]{':'});
				achievements.Add(split[0], split[1]);
			}
			
			stringArray = unpersister.ReadStringArray("achievementsAwarded");

			achievementsAwarded = new Hashtable(stringArray.Length + 1);

			foreach (string keyValue in stringArray) {
				string[] split = keyValue.Split(new char[]{':'});
				// Awarded values are restored as bools, unlike the other two tables.
				achievementsAwarded.Add(split[0], Convert.ToBoolean(split[1]));
			}
		}
       
		muteMusic = unpersister.ReadBoolValue("muteMusic");
		musicVolume = unpersister.ReadFloatValue("musicVolume");
		muteEffects = unpersister.ReadBoolValue("muteEffects");
        effectsVolume = unpersister.ReadFloatValue("effectsVolume");
        
		textureQuality = unpersister.ReadIntValue("textureQuality");
		effectsQuality = unpersister.ReadIntValue("effectsQuality");	
		vibration = unpersister.ReadBoolValue("vibration");
 	}
}
