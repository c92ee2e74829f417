using UnityEngine;

[System.Serializable]
public class Contagion {
	const int MIN_EMISSION = 2;
	const int CAP_EMISSION = 10;
	
	public string illness;
	public float threat; // chance of transmittal 0-1
	public float strength; // seconds
	public float damage; // influcences enrichment
	public string particles;
	public GameObject particleSystemPrefab;
	
	private float timer;
	private float adjustedThreat = -1; // threat can be dynamically adjusted in some cases
	private ParticleEmitter particleEmitter;
	
	// accessors
	public float AdjustedThreat
 	{
		set
		{
			this.adjustedThreat = value;
		}

		get
 		{
			return this.adjustedThreat; 
		}
 	}
	
	/// <summary>
	/// Runtime state (timer, adjustedThreat, particleEmitter) is not copied, so the copy starts
	/// with no emitter and adjustedThreat reset to -1.
	/// </summary>
	public Contagion Copy()
	{
		Contagion contagion = new Contagion();
		contagion.illness = illness;
		contagion.threat = threat;
		contagion.strength = strength;
		contagion.damage = damage;
		contagion.particles = particles;
		contagion.particleSystemPrefab = particleSystemPrefab;
		return contagion;
	}

	public void Reset()
	{
		// start clock
		timer = strength;
		
		// ramp up emission rate while contagion is active
		if(particleEmitter != null)
		{
			particleEmitter.minEmission = CAP_EMISSION + MIN_EMISSION;
			particleEmitter.maxEmission = CAP_EMISSION + MIN_EMISSION;
		}
	}
	
	public ParticleEmitter SpawnParticles(Vector3 location, Transform parent)
	{
		// use specified particles type first otherwise prefab with name based on key
		if(particleSystemPrefab == null)
		{	
			if(particles != null && particles.Length > 0)
			{
				particleSystemPrefab = PrefabManager.instance.Find(particles);
			}
			else
			{
				particleSystemPrefab = PrefabManager.instance.Find("contagion-" + illness);
			}
		}
		// If no prefab is found nothing is spawned and the previous emitter, possibly null, is
		// returned.
		if(particleSystemPrefab!= null)
		{
			GameObject particleGameObject = GameObject.Instantiate(particleSystemPrefab, location, Quaternion.identity) as GameObject;
			particleEmitter = particleGameObject.GetComponent<ParticleEmitter>();
				
			if(parent != null)
			{
				particleGameObject.transform.parent = parent;
			}
		}
		
		return particleEmitter;	
	}
	
	/// <summary>
	/// Particles must be spawned before Reset so that Reset can set the new emitter to full
	/// emission.
	/// </summary>
	public void Contract(Vector3 location, Transform parent)
	{
		SpawnParticles (location, parent);
		Reset();
	}
	
	// for outside objects to check on our particle emitter
	public ParticleEmitter ParticleEmitter
	{
		get
		{ 
			return particleEmitter;
		}
	}
	
	/// <summary>
	/// Determines whether this instance of contagion has decayed. Also limits particle effect emission rate by time.
	/// </summary>
	/// <returns>True still active, false has decayed.</returns>
	public bool Decay(float deltaTime)
	{		
		timer -= deltaTime;
		
		bool isActive = timer > 0;
		
		// scale down emission rates over time based on original strength of this contagion
		if(particleEmitter != null && isActive)
		{		
			// map [Strength .. 0] to [Cap + Min .. Min]
			float emissionRate = (CAP_EMISSION * timer)/strength + MIN_EMISSION;
			
			particleEmitter.minEmission = emissionRate;
			particleEmitter.maxEmission = emissionRate;
		}
		
		return isActive;
	}
	
	public bool IsAThreat()
	{
		return timer > 0;
	}
	
	/// <summary>
	/// adjustedThreat of -1 means no adjustment, so the base threat is used. Chance is
	/// t*(1-immunity); e.g. t 0.5, immunity 0.4 gives 0.3.
	/// </summary>
	public bool IsContracted(float immunity)
	{
		float t = this.adjustedThreat != -1 ? this.adjustedThreat : this.threat;
		return Random.value <= (-t * immunity + t);
	}
	
	/// <summary>
	/// Constitution 1 cancels all damage; 0 applies it in full.
	/// </summary>
	public float GetDamage(float constitution)
	{
		return damage * (1 - constitution);
	}
}
