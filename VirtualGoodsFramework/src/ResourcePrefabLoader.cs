/*
 * Loads a prefab through ResourceResolutionManager in Awake, in Start or on a manual call, caches
 * it and returns it. It does not instantiate the prefab.
 */
using UnityEngine;

public class ResourcePrefabLoader : MonoBehaviour
{
	public string id;
	public string path;
	
	public bool destroyWhenDone = true;
	public bool isCommon = false;
	
	public enum When
	{
		Awake,
		Start,
		Manual
	}

	public When when = When.Awake;
	
	private GameObject prefab;
	
	private void Awake()
	{
		if(when == When.Awake)
		{
			Load();
		}
	}
	
	private void Start()
	{
		if(when == When.Start)
		{
			Load();
		}
	}
	
	public virtual GameObject Load()
	{
		// A disabled component loads nothing. A prefab already cached is returned without
		// reloading.
		if(enabled && prefab == null)
		{
			prefab = isCommon ? 
					(GameObject)ResourceResolutionManager.Load(path, ResourceResolutionManager.Rez.high, true) : 
					(GameObject)ResourceResolutionManager.Load(path);
		}
		// Destroy takes effect after this frame, so the return below still runs.
		if(destroyWhenDone)
		{
			Destroy(this);
		}
		return prefab;
	}
}
