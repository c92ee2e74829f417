using UnityEngine;

public class PrefabSpawner : MonoBehaviour 
{
	public enum WhenEnum
	{
		Awake,		// spawn during awake
		Start,		// spawn during start
		Manual		// called by external component when ready
	}

	public Transform 	parent;			// if specificed 
	public Vector3		localPosition;	// and position under parent
	public WhenEnum 	when;			// when the spawn should happen
	
	public GameObject 	prefab;			// prefab to spawn
	
	private void Awake() 
	{
		if (when == WhenEnum.Awake)
		{
			Spawn();
		}
	}
	
	private void Start()
	{
		if (when == WhenEnum.Start)
		{
			Spawn();
		}
	}
	
	/// <summary>
	/// GameObject Spawn()
	///   spawn the specificied prefab at this objects location. This
	///   component will detach after this is called.
	/// </summary>
	public GameObject Spawn()
	{
		if (prefab != null)
		{
			// No destroy after spawning, so Manual callers can spawn again.
			GameObject obj = Instantiate( prefab ) as GameObject;
			if (parent)
			{
				obj.transform.parent = parent;
			}
			// Set after parenting, so it is relative to the parent when given, otherwise world
			// position.
			obj.transform.localPosition =  localPosition;
			return obj;
		}
		return null;
	}
}
