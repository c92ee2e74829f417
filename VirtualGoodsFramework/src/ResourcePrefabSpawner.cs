/*
 * Instantiates the loaded prefab at whereTo with identity rotation, parenting it to attachTo when
 * set. It returns the prefab, not the clone.
 */
using UnityEngine;

public class ResourcePrefabSpawner : ResourcePrefabLoader
{
	public Transform attachTo;
	public Vector3 whereTo;
	
	public override GameObject Load()
	{
		GameObject prefab = base.Load();
		if(prefab != null)
		{
			GameObject o = 
				Instantiate(prefab, whereTo, Quaternion.identity) as GameObject;
			if(attachTo)
			{
				o.transform.parent = attachTo;
			}
		}
		return prefab;
	}
}
