using UnityEngine;

/// <summary>
/// Sets the material of this object's renderer based on the quality to be set on the QualityManager object.
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
public class MaterialQualitySelector : QualityManaged
{
	public MonoBehaviour behaviourToSet;
	
	public Material lowQuality;
	public Material mediumQuality;
	public Material highQuality;
	
	/// <summary>
	/// When a level has no material, fallback steps down to the next lower one: High to Medium to
	/// Low.
	/// </summary>
	public bool fallback = true;

	/// <summary>
	/// Do the init for the setting of texture quality once an instance
	/// is placed in the Scene.
	/// </summary>
	void Awake()
	{ 
		NotificationCenter.instance.AddObserver(gameObject, NotificationCenter.InitializationSequence2);
	}
	
	/// <summary>
	/// Once the QualityManager has been initialized, set the quality of the texture.
	/// </summary>
	void InitializationSequence2()
	{
		SetQuality();
		Destroy(this);
	}
	
	public override QualityManager.Quality Quality
	{
		get{ return QualityManager.instance.TextureQuality;}
	}
	
	public override void SetQuality(QualityManager.Quality quality)
	{
		Material material = null;
		// Auto leaves material null, which hides the renderer unless behaviourToSet accepts the
		// material.
		switch(quality)
		{
			case QualityManager.Quality.Low:
				material = lowQuality;
				break;
			case QualityManager.Quality.Medium:
				if(mediumQuality != null)
				{
					material = mediumQuality;
				}
				else if(fallback)
				{
					material = lowQuality;
				}
				break;
			case QualityManager.Quality.High:
				if(highQuality != null)
				{
					material = highQuality;
				}
				else if(fallback && mediumQuality != null)
				{
					material = mediumQuality;
				}
				else if(fallback)
				{
					material = lowQuality;
				}
				break;
		}
		// The material goes to an AcceptsMaterial behaviour when one is set, even a null one;
		// otherwise a missing material disables the renderer.
		if(behaviourToSet != null && behaviourToSet is AcceptsMaterial)
		{
			((AcceptsMaterial)behaviourToSet).SetMaterial(material);
		}
		else if(material != null)
		{
			renderer.material = material;
		}
		else
		{
			renderer.enabled = false;
		}
		// Sent to this object and its children, for example MipMapQualityBiaser, once the material
		// is applied.
		gameObject.BroadcastMessage("OnMaterialQualityManagedCompleted", gameObject, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void UnsetMeshMaterial()
	{
		renderer.material = null;
	}
	
}
