/*
 * Creates copies of a prefab at this object's position and rotation, or at a target's, and can
 * parent them there. The lifetime overloads reuse those methods and also schedule the copy's
 * destruction after lifetime seconds. Every overload returns the new instance.
 */
using UnityEngine;

public class InstantiationEvent : MonoBehaviour {
	
	public GameObject Spawn(GameObject prefab, bool makeChild) {
		GameObject instance = Instantiate(prefab, transform.position, transform.rotation) as GameObject;
		if (makeChild) {
			// Setting transform.parent keeps the world pose, so the copy stays where it was
			// spawned.
			instance.transform.parent = transform;
		}
		return instance;
	}
	
	public GameObject Spawn(GameObject prefab, Transform target, bool makeChild) {
		GameObject instance = Instantiate(prefab, target.position, target.rotation) as GameObject;
		if (makeChild) {
			instance.transform.parent = target;
		}
		return instance;
	}
	
	public GameObject Spawn(GameObject prefab, bool makeChild, float lifetime) {
		GameObject instance = Spawn(prefab, makeChild);
		Destroy(instance, lifetime);
		return instance;
	}
	
	public GameObject Spawn(GameObject prefab, Transform target, bool makeChild, float lifetime) {
		GameObject instance = Spawn(prefab, target, makeChild);
		Destroy(instance, lifetime);
		return instance;
	}
	
}
