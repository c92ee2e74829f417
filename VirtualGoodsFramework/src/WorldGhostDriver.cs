/*
 * Two seconds after Start, spawns up to five ghost clones, one for each patient-death threshold
 * reached. The clones are parented under this object, and a coroutine scatters them to random
 * local points. Every frame it then moves each ghost toward its own random destination and mirrors
 * it along x to match its heading. SpawnGhosts fills the ghosts list and WanderGhosts reads it.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldGhostDriver : MonoBehaviour {
	
	public GameObject ghostPrefab;
	private List<GameObject> ghosts;
	
	void Start () {
		Invoke("SpawnGhosts", 2.0f);
	}

	void SpawnGhosts() {
		// Once a set of ghosts exists, later calls spawn nothing more.
		if(ghosts != null && ghosts.Count > 0) {
			return;
		}
		
		int rps = StatisticsManager.instance.statistics[StatisticsManager.numPatientsDied];
		
		// 5, 15, 30, 50, and 100
		int count = 0;
		// The higher thresholds are checked only inside the first one. For example, rps 40 passes
		// 5, 15 and 30, giving 3 ghosts. Below 5 the count is 0, and neither the list nor the
		// coroutine is created.
		if(rps >= 5) {
			count++;
			if(rps >= 15) {
				count++;
			}
			if(rps >= 30) {
				count++;
			}
			if(rps >= 50) {
				count++;
			}
			if(rps >= 100) {
				count++;
			}
		}
		
		if(count > 0) {
			ghosts = new List<GameObject>(count);
			
			for(int i=0; i<count; ++i) {
				Vector3 location = transform.position;
				location.y = 0.5f;
				GameObject clone = Instantiate(ghostPrefab, location, Quaternion.identity) as GameObject;
				clone.transform.parent = transform;
				ghosts.Add(clone);
			}
			
			StartCoroutine(WanderGhosts());
		}
	}
	
	System.Collections.IEnumerator WanderGhosts() {
		yield return new WaitForEndOfFrame();
		
		int cnt = ghosts.Count;
		
		List<Vector3> destinations = new List<Vector3>(ghosts.Count);
		Vector3 loc;
		foreach(GameObject ghost in ghosts) {
			// insideUnitSphere times 65 gives a point within radius 65 of the parent. y is then
			// fixed at 0.5 so every ghost stays on one plane.
			loc = Random.insideUnitSphere * 65.0f;
			loc.y = 0.5f;
			ghost.transform.localPosition = loc;
			ghost.renderer.enabled = true;
			loc = Random.insideUnitSphere * 65.0f;
			loc.y = 0.5f;
			destinations.Add(loc);
		}
		
		// Loops until this component is destroyed, moving each ghost at most 0.25 units per frame.
		while(this != null) {
			for(int i=0; i<cnt; ++i) {
				ghosts[i].transform.localPosition = Vector3.MoveTowards(ghosts[i].transform.localPosition, destinations[i],0.25f);
				// This vector points from the destination back to the ghost, which is opposite to
				// its motion.
				Vector3 direction = (ghosts[i].transform.localPosition - destinations[i]).normalized;
				
				int facing = 1;
				// The branches set -1 for the listed positive-x directions and 1 for the others.
				// That value then overwrites scale.x, whatever the prefab's own x scale was.
				if(direction.z < -0.75 && Mathf.Abs(direction.x) < 0.3) facing = 1;
				else if(direction.z > 0.75 && Mathf.Abs(direction.x) < 0.3) facing = 1;
				else if(direction.x < -0.75 && Mathf.Abs(direction.z) < 0.3) facing = 1;
				else if(direction.x > 0.75 && Mathf.Abs(direction.z) < 0.3) facing = -1;
				else if(direction.x < 0 && direction.z < 0) facing = 1;
				else if(direction.x > 0 && direction.z > 0) facing = -1;
				else if(direction.x < 0 && direction.z > 0) facing = 1;
				else if(direction.x > 0 && direction.z < 0) facing = -1;
				
				Vector3 scale = ghosts[i].transform.localScale;
				scale.x = facing;
				ghosts[i].transform.localScale = scale;
					
				// On arriving within 0.1 units, the ghost gets a fresh random destination on the
				// same plane.
				if(Vector3.Distance(ghosts[i].transform.localPosition, destinations[i]) < 0.1f) {
					loc = Random.insideUnitSphere * 65.0f;
					loc.y = 0.5f;
					destinations[i] = loc;
				}
			}
			yield return null;
		}
	}
}
