// Stands in for LightningBolt of Unity's Procedural Examples: the bolt effect component; nothing is drawn.
using UnityEngine;

public class LightningBolt : MonoBehaviour
{
	public Transform target;
}
