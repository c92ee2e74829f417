using UnityEngine;

public class PrefabManagerSpawner : MonoBehaviour 
{
	public enum WhenEnum
	{
		Awake,		// spawn during awake
		Start,		// spawn during start
		Manual		// called by external component when ready
	}

	public WhenEnum when;			// when the spawn should happen
	
	public Transform parent;		// parent of instance And scale normalizer
	public Vector3 localPosition;	// and position inside of parent
	public Vector3 localRotation;
	
	public string prefabName;
	
	public bool placeAtThisLocation = true; // if false, use local position
	public bool destroyWhenDone = true;		// self descruct when done spawing or use external managment
	
	private void Awake() 
	{
		// Awake and Start share one Spawn path; Manual leaves the call to another component.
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
		GameObject 	obj 	= null;
		PrefabManager pm 	= PrefabManager.instance;
		
		if (pm != null)
		{	// have manager instance spawn it
			GameObject prefab = pm.Find( prefabName );
			if (prefab != null)
			{
				// Spawned at the prefab's own position first, then moved or reparented below.
				obj = Instantiate( prefab ) as GameObject;
				obj.transform.localEulerAngles = localRotation;
				if (placeAtThisLocation)
				{	// number one requested thing
					// World position is set before parenting so the object keeps this spot once
					// parented.
					obj.transform.position = transform.position;
				}	
				if (parent)
				{
					obj.transform.parent = parent;
					if (!placeAtThisLocation)
					{
						// Local position only applies with a parent; without one it is ignored.
						obj.transform.localPosition =  localPosition;
					}
					// remove paretn tansofrm affects
					Vector3 s = parent.localScale;
					s.x = 1f / Mathf.Abs(s.x);
					s.y = 1f / Mathf.Abs(s.y);
					s.z = 1f / Mathf.Abs(s.z);
					obj.transform.localScale = s;
						
						 
				}
			}
			else if (Application.isEditor)
			{
				Debug.LogWarning("unable to locate prefab in prefab manager: " + prefabName);
			}
			
			// Runs even if the prefab was missing, but not when no manager exists, so a failed
			// manager lookup keeps the component.
			Cleanup();
		}
		else if (Application.isEditor)
		{
			Debug.LogWarning("unable to locate prefab manager to sapwn prefab: " + prefabName);
		}
		return obj;
	}
	
	private void Cleanup()
	{	
		if (destroyWhenDone)
		{
			// Destroys only this component, not its GameObject.
			Destroy(this);
		}
	}
}
