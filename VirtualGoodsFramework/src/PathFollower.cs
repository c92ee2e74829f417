using System.Collections;
using UnityEngine;

/** Simple script to move an AI through a series of waypoints */
[RequireComponent(typeof(Seeker))]
public class PathFollower : MonoBehaviour 
{

	public enum Command { Stay, Walk }
	public Command command;
	
	public Transform target;
	/** Speed in world units */
	public float speed = 3;
	
	public float rotationSpeed = 5.0f;
	
	/**Waypoints within this range are considered reached */
	public float pickNextWaypointDistance = 3;
	
	/**How often should the agent update its choice of target waypoint. Higher values are faster but scan more waypoints.*/
	public float searchWaypointFrequency = 0.2f;
	
	/// <summary>
	/// Arrival radius for the final waypoint; earlier ones use pickNextWaypointDistance.
	/// </summary>
	public float maxStop = 3;
		
	private Vector3 direction;
	
	private Vector3 waypointPosition;
	
	private Vector3[] points;
	private int curpoint;
	
	////////////////////
	
	void Awake() 
	{
		waypointPosition = transform.position;
		command = Command.Stay;
	}

	/** Drive to a point supplied in a list. */
	public void PathComplete(Vector3[] newPoints) 
	{
		points = newPoints;

		FindPoint(0);
		// Already at the end: FindPoint has stopped and sent PathStopped, which must not come twice.
		if (command == Command.Stay) return;
		// FindPoint and Patrol are started by name so that Stop can cancel them by the same names.
		CancelInvoke("FindPoint");
		StopCoroutine("Patrol");
		InvokeRepeating("FindPoint", 0, searchWaypointFrequency);
		StartCoroutine("Patrol");
	}
	
	public void PathError()
	{
	}
	
	public void FindPoint()
	{
		//may look odd, but when points update, we don't want to reset back to 0
		FindPoint(curpoint);		//current point
	}

	public void FindPoint(int cpoint) 
	{
		curpoint = cpoint;
		
		// An empty path or an index past the end halts the agent.
		if (points == null || points.Length == 0 || curpoint >= points.Length) {
			waypointPosition = transform.position;
			Stop();			//stop
			return;
		}
				
		//single points is a special case, but it heeds my direction, patrol never ends
		if ( points.Length == 1 ) {
			waypointPosition = points[0];
			command = Command.Walk;
			return;

		}
		
		//re-get the ai going if they stopped
		command = Command.Walk;		
		
		waypointPosition = points[curpoint];
				
		Vector3 adustedWaypointPosition = waypointPosition;
		adustedWaypointPosition.y = transform.position.y;		//ignore y
		
		if (curpoint < points.Length - 1) {
			
			// Squared distances on the horizontal plane; the recursion skips every waypoint
			// already in range within one call.
			if ((transform.position-adustedWaypointPosition).sqrMagnitude < pickNextWaypointDistance*pickNextWaypointDistance) {
				curpoint++;
				FindPoint(curpoint);
			}
			
		} else {
			//at the end, a special case
			
			if ((transform.position-adustedWaypointPosition).sqrMagnitude < maxStop*maxStop) {
				// This moves past the last index, so the next call takes the stop branch above.
				curpoint++;
				FindPoint(curpoint);
			}
		}
		
		//notify
		gameObject.SendMessage("OnFindNextPathPoint", SendMessageOptions.DontRequireReceiver);
	}

	public IEnumerator Patrol() 
	{
		while (true) {

			if (command == Command.Walk) MoveTowards(waypointPosition);

			yield return null;
		}
	}

	/** Stops the agent.
	 * AI will stop trying to find new points to go to */
	public void Stop() 
	{
		Stop(false);
	}

	public void Stop(bool silent) 
	{
		command = Command.Stay;
		
		CancelInvoke("FindPoint");
		StopCoroutine("Patrol");
		
		if (!silent) SendMessage("PathStopped", null, SendMessageOptions.DontRequireReceiver);
	}	
	
	public bool RotateTowards(Vector3 position) 
	{
		Vector3 direction = position - transform.position;
		direction.y = 0;
		
		// Reads points, so a path must be set first.
		if (curpoint == points.Length-1 && direction.magnitude < maxStop ) return true;		//at max stop for last waypoint
		
		if (direction.magnitude < 0.1f) return true;
		
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), rotationSpeed*Time.deltaTime);
        // Flattens the rotation to yaw only.
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
        
        return false;
	}
	
	public Vector3 Direction
	{
		get { return direction; }
	}
	
	public Vector3 NextWaypointPosition
	{
		get { return waypointPosition; }
	}
	
	public void MoveTowards(Vector3 position) 
	{
		direction = position - transform.position;
		direction.y = 0;
		
		// Within 0.2 units the agent stops and sends PathStopped.
		if (direction.magnitude < 0.2f) {
			Stop();
			return;
		}
		
		//form proper direction vector
		direction = direction * speed;
		
		transform.position += direction * Time.deltaTime;
	}
}
