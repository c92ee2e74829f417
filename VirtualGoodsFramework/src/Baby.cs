using UnityEngine;

public class Baby : MonoBehaviour
{
	/// <summary>
	/// Played while the mommy is Recovering.
	/// </summary>
	public AudioSource cry;			// sound to play when mommy not super happy
	/// <summary>
	/// Played once the mommy is Healed.
	/// </summary>
	public AudioSource laugh;		// sounds to play when mommy is super happy
	
	public Baby()
	{
	}
}
