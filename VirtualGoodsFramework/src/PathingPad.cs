/*
 * Registers itself with PathPadManager on Awake. When analyzed, it spawns a temporary object with
 * a PathPadValidator and a Seeker that searches for a path from the Doctor's position to this pad.
 * IsValidatingPath stays true until the result arrives. A failed path destroys the pad's
 * GameObject.
 */
using UnityEngine;

public class PathingPad : MonoBehaviour 
{
	public Def.Facing facing;
	
	private GameObject tester;
	
	private bool isValidatingPath = false;
	
	/////////////// 
	
	void Awake()
	{
		PathPadManager manager = PathPadManager.instance;
		
		if (manager) {
			manager.Add(this);
		}
	}
	
	public void Analyze()
	{
		Doctor doc = Doctor.instance;
		
		if (doc != null) {
			
			isValidatingPath = true;
			
			tester = new GameObject("__pad_path_test");
			PathPadValidator validator = tester.AddComponent<PathPadValidator>();
			// The pad must be set before StartPath so the result can reach this pad.
			validator.pad = this;
			
            // register with the path manager with path tests
            Seeker seeker = tester.AddComponent<Seeker>();
            seeker.StartPath(doc.transform.position, transform.position);
            
		} else if (Application.isEditor) {
			// Without a Doctor no test runs, and IsValidatingPath stays false.
			Debug.LogWarning("unable to locate doctor to perform pathing pad test");
		}
	}
	
	
	public bool IsValidatingPath
	{
		get { return isValidatingPath; }
	}
	
	public void PathComplete()
	{
		Destroy(tester);
		isValidatingPath = false;
	}
	
	public void PathError()
	{
		Destroy(tester);
		isValidatingPath = false;

		if (Application.isEditor) Debug.LogWarning("removing path pad from object");
        Destroy(gameObject);
	}
}
