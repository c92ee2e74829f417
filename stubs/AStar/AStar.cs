// Stands in for the A* Pathfinding Project's Seeker and AstarPath components (the part the project does not ship in AstarClasses/).
using UnityEngine;

public class Seeker : MonoBehaviour
{
	// Answers on the next frame with the straight path from -> to, sent as the PathComplete message.
	public void StartPath(Vector3 from, Vector3 to)
	{
		EngineLoop.Post(() => {
			if (this) gameObject.SendMessage("PathComplete", new Vector3[] { from, to });
		});
	}
}

public class AstarPath : MonoBehaviour
{
	// There is no grid to build.
	public void Scan() { }
	public void Scan(bool blocking) { }
}
