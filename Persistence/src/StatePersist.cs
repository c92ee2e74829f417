/*
 * Saves an identity string and an optional Hashtable of mechanics, in the same layout as the
 * player data: version, identity, a hasMechanics flag, then "key:value" strings in an array.
 * Unpersist must read in exactly the order Persist writes.
 */
using System;
using System.Collections;

public class StatePersist : Persistable {
    
    public int xmlVersion = 1;
    
    public string identity = "Me";
    
    public Hashtable mechanics;
	
	/// <summary>
	/// Creates an empty table with capacity value+1, and only for a positive count. This class has
	/// no entry setter, so callers fill the public mechanics field directly.
	/// </summary>
	public int NumMechanics {
		set {
			if (value > 0) {
				mechanics = new Hashtable(value + 1);
			}
		}
	}
    
    public StatePersist() {
  	}
	
    /// <summary>
    /// Virtual, so a subclass can supply its own id attribute.
    /// </summary>
    public virtual  string GetId() {
		return GetHashCode().ToString();
	}
	   
	public void Persist(Persister persister) {
		persister.WriteStartObject(GetId(), typeof(StatePersist));
		
		persister.WriteIntValue("xmlVersion", xmlVersion);

		persister.WriteValue("identity", identity);
		
		if (mechanics != null && mechanics.Count > 0) {
			persister.WriteBoolValue("hasMechanics", true); 
			string[] mechanicsArray = new string[mechanics.Count];
			int i = 0;

			foreach (string key in mechanics.Keys) {
					// Values are cast to string, so every entry must hold a string.
					mechanicsArray[i] = key + ":" + (string)mechanics[key];
					i++;
			}
			
			persister.WriteStringArray("mechanics", mechanicsArray);
		} else {
			persister.WriteBoolValue("hasMechanics", false);
		}
		
		persister.WriteEndObject();
	}
	
	public void Unpersist(Unpersister unpersister) {
		unpersister.ReadStartObject(typeof(StatePersist));
		
		xmlVersion = unpersister.ReadIntValue("xmlVersion");
		
		identity = unpersister.ReadValue("identity");
       
		bool hasMechanics = unpersister.ReadBoolValue("hasMechanics");

		// When no mechanics were saved, the existing table is kept unchanged.
		if (hasMechanics) {
			string[] mechanicsArray = unpersister.ReadStringArray("mechanics");
			mechanics = new Hashtable(mechanicsArray.Length + 1);

			foreach (string keyValue in mechanicsArray) {
				string[] split = keyValue.Split(new char[]{':'});
				mechanics.Add(split[0], split[1]);
			}		
		}
	}
}
