using UnityEngine;
using System.Collections.Generic;

public class PrefabManager : MonoBehaviour 
{
	/// <summary>
	/// Cached singleton, resolved lazily by the instance getter.
	/// </summary>
	private static PrefabManager	_instance;
	/// <summary>
	/// Limits the missing-manager error to one log per run.
	/// </summary>
	private static bool warned;
	
	private Dictionary<string, GameObject> library = new Dictionary<string, GameObject>( 64 );

	public static PrefabManager 	instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType( typeof(PrefabManager) ) as PrefabManager;
				
				// attempt to create the  manger if not in scene
				if (_instance == null && Camera.main != null)
				{	// spawn one on the main camera
					if (Application.isEditor) { Debug.Log("creating PrefabManager on main camera"); }
					_instance =  Camera.main.gameObject.AddComponent( typeof(PrefabManager) ) as PrefabManager;
				}
				
				// err user if no PrefabManager can be found
				if (_instance == null && !warned)
				{
					warned = true;
					Debug.LogError("unable to locate PrefabManager in scene");
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// void Clear( )
	///   clear the current database
	/// </summary>
	public void Clear() 
	{
		library.Clear();
	}

	/// <summary>
	/// GameObject find(	string id )
	///   find a prefab for when you need the actual prefab asset
	/// </summary>
	public GameObject Find	( string id )
	{
		// Keys are lower-cased on both Add and Find, so lookups ignore case.
		id = id.ToLower();
		if (library.ContainsKey( id ))
		{
			return library[id];
		}
		return null;
	}

	/// <summary>
	/// void Add( string id, GameObject prefab )
	///   add a prefab to the library
	/// </summary>
	public void Add( string id, GameObject prefab )
	{
		id = id.ToLower();
		// First prefab added under an id wins; later duplicates are dropped silently.
		if (!library.ContainsKey( id ))
		{
			library.Add( id, prefab );
		}
	}

	/// <summary>
	/// void spawn( id, position )
	///   create and instance of the prefab associated to the specified id
	///   at the specified location
	/// </summary>
	public GameObject  Spawn( string id, Vector3 location )
	{
		// Returns null when the id is unknown, with no log.
		GameObject prefab = Find(id);
		GameObject instance = null;
		
		if (prefab != null)
		{
			instance = Instantiate(prefab, location, Quaternion.identity) as GameObject;
		}
		
		return instance;
	}
}
