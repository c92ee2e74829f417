/// <summary>
/// Holds the game-wide record, its format version and the active profile index, and writes or reads
/// it as one object. Unpersist assigns the profile field directly, so the setter's check for 0 to
/// MAX_SAVEABLE_PROFILES-1 does not apply to loaded values.
/// </summary>
public class GamePersist : Persistable
{
	public static int MAX_SAVEABLE_PROFILES = 5;

	public int xmlVersion = 1;
	public int activeProfile = 0;

	public int ActiveProfile {
		get { return activeProfile; }
		set { if (value >= 0 && value < MAX_SAVEABLE_PROFILES) activeProfile = value; }
	}

	public string GetId() {
		return GetHashCode().ToString();
	}

	public void Persist(Persister persister) {
		persister.WriteStartObject(GetId(), typeof(GamePersist));
		persister.WriteIntValue("xmlVersion", xmlVersion);
		persister.WriteIntValue("activeProfile", activeProfile);
		persister.WriteEndObject();
	}

	public void Unpersist(Unpersister unpersister) {
		unpersister.ReadStartObject(typeof(GamePersist));
		xmlVersion = unpersister.ReadIntValue("xmlVersion");
		activeProfile = unpersister.ReadIntValue("activeProfile");
	}
}
