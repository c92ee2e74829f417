/*
 * Serializable definition of one assignment: its level range, rewards, spawn weight (points) and
 * requisites, plus the player flags and the chance interval [chanceBot, chanceTop) that
 * AssignmentManager maintains. Initialize creates the Assignment instance once and returns that
 * same instance on later calls.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AssignmentDef
{
	public string id;
	
	public string prefabPath;
	
	public int emailId;
	
	public string fromField;
	
	public string subjectField;
	
	public string bodyField;
	
	public string goal;
	
	public float points;

	public int minLevel;
	  
	public int maxLevel;
	
	public int xpReward;
	
	public int coinReward;
	
	public float chanceBot;
	
	public float chanceTop;
	
	public bool acceptedByPlayer;
	
	public bool declinedByPlayer;
		
	public List<AssignmentRequisiteDef> requisites = new List<AssignmentRequisiteDef>(2);
	
	private Assignment assignment;
	public Assignment Assignment
	{
		get { return assignment; }
		set { assignment = value; }
	}
	
	public Assignment Initialize(AssignmentManager manager)
	{
		if(assignment == null) {		
			// PrefabManager is checked by id first. A prefab loaded from Resources by prefabPath
			// is stored there under id so later calls reuse it.
			GameObject source = PrefabManager.instance.Find (id);
			if(source == null) {
				source = Resources.Load(prefabPath) as GameObject;
				if(source != null) {
					PrefabManager.instance.Add(id, source);
				}
			}
			
			if(source != null) {
				GameObject go = Object.Instantiate(source, Vector3.zero, Quaternion.identity) as GameObject;
				assignment = go.GetComponent(typeof(Assignment)) as Assignment;
				assignment.transform.parent = manager.transform;
				assignment.id = id;
				
				// Set assignment values from assignment definition
				assignment.xpAward = xpReward;
				assignment.currencyAward = coinReward;
			} else {
				// If no prefab is found, assignment stays null and null is returned, so a later
				// call tries again.
				if(Application.isEditor) {
					Debug.LogError("unable to initialize assignment: " + id);
				}
			}
		}
		return assignment;
	}
}
