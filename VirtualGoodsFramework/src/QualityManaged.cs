/*
 * Base for quality selectors. The parameterless SetQuality passes the subclass's Quality property
 * to the abstract overload.
 */
using UnityEngine;

public abstract class QualityManaged : MonoBehaviour
{
	public abstract QualityManager.Quality Quality{ get; }
	
	public virtual void SetQuality()
	{
		SetQuality(this.Quality);
	}
	
	public abstract void SetQuality(QualityManager.Quality quality);
}
