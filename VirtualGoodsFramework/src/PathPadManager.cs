using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/**
 * If the developer intentionally wants to use pathing through the editor,
 * they need a way to know that the pathing pads they've won't cause paths to NEVER be returned.
 * This class will analyze the pathing pads in the scene and their validitiy with the doctor (the basePath grid).
 * If a point is not valid, then it'll be destroyed, notifying the dev of their error. 
 */

public class PathPadManager : MonoBehaviour 
{

	private List<PathingPad> pathingPads;
	
	private static PathPadManager _instance;
	private static bool warned = false;
	
	////////////////////
	
	public static PathPadManager instance
	{
		get
		{
			// Lazy lookup: the scene first, then a new component on the main camera; warns only
			// once if neither works.
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(PathPadManager)) as PathPadManager;
				
				if (_instance == null && Camera.main != null) {
					
					if (Application.isEditor) Debug.Log("creating PathPadManager on main camera");
					
					_instance = Camera.main.gameObject.AddComponent(typeof(PathPadManager)) as PathPadManager;
				}
								
				if (_instance == null && !warned) 
				{
					warned = true;
					Debug.LogWarning("unable to locate PathPadManager in scene");	
				}
			}
			return _instance;
		}
	}

	///////////////////////////
	
	public void Add(PathingPad pad)
	{
		if (pathingPads == null) pathingPads = new List<PathingPad>(64);
		
		pathingPads.Add(pad);
	}
	
	public void AnalyzePads()
	{
		if (Application.isEditor) Debug.Log("path pad manager pad analysis started");
		StartCoroutine(_Analyze());
	}
	
	IEnumerator _Analyze()
	{
		//wait for paths that have just been generated to return
		yield return new WaitForEndOfFrame();
		
		int cnt = 0;
		if (pathingPads != null) {
			foreach (PathingPad pad in pathingPads) {
				cnt++;
				pad.Analyze();
				
				// Pads run one at a time and are polled every 0.1s; a pad that fails destroys its
				// own object.
				while (pad.IsValidatingPath) {
					yield return new WaitForSeconds(0.1f);
				}
			}
			
			pathingPads.Clear();				
		}
		
		// After this, a later access to instance finds or creates a fresh manager.
		Destroy(this);
		if (Application.isEditor) Debug.Log("path pad manager pad analysis completed (" + cnt + ")");
		
	}
}
