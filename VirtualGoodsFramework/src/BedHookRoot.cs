using UnityEngine;

/// <summary>
/// Builds the hook from the prefab under this root at local origin. The settings set here replace
/// those in the prefab.
/// </summary>
public class BedHookRoot : MonoBehaviour {
								
	public GameObject prefab = null;
	public string id = null;
	public Def.PhysicalObjectType[]	supportedTypes = null;
	public Vector3 activatorRenderOffset = Vector3.zero;
	
	void Awake()
	{
		// instantiate it
		GameObject hook = Instantiate(prefab) as GameObject;
		
		// put under this root
		hook.transform.parent = transform;
		
		// conform to this root
		hook.transform.localPosition = Vector3.zero;
		
		// hook it up
		Hook component = hook.GetComponent(typeof(Hook)) as Hook;
		component.id = id;
		component.doNoPathScan = true;
		component.supportedTypes = supportedTypes;
		component.permitAutoDepth = false;
		
		HookActivator ha = component.HookActivator;
		if(ha != null)
		{
			// hack for prefabs with random rotation
			Vector3 renderOffset = ha.transform.localPosition + activatorRenderOffset;
			ha.transform.localPosition = renderOffset;
		}
		else if(Application.isEditor == true)
		{
			Debug.LogError("activator object is null in bed hook: " + id);
		}
	}
}
