/*
 * Shows a poison cloud above the patient every emitPeriod seconds while the state is before
 * Healed. Each time it plays either a random cloud animation or the default one.
 */
using UnityEngine;

[RequireComponent(typeof(Patient))]
public class PatientPoisoned : MonoBehaviour 
{
	public float emitPeriod = 5.0f;
	public PackedSprite cloudSprite;
	public bool randomCloud;
	public int defaultCloud;
	
	private Patient patient;
    private int currentCloud;
		
	void Awake()
	{
		patient = GetComponent<Patient>();
		currentCloud = defaultCloud;
		// The first emission is scheduled from Awake. Each Emit reschedules itself, so the cycle
		// ends for good once the state reaches Healed.
		this.Invoke("Emit", emitPeriod);
	}
	
	void Emit()
	{
		// Depends on StateEnum order: states declared before Healed count as still poisoned.
		if(patient.State < Patient.StateEnum.Healed)
		{
			// emit poisoned cloud above patient every 'n' seconds while sick or waiting
			cloudSprite.renderer.enabled = true;
            currentCloud = randomCloud ? Random.Range(0, cloudSprite.textureAnimations.Length) : defaultCloud;
			cloudSprite.PlayAnim(currentCloud);
			Invoke("Emit", emitPeriod);
		}
	}

    /// <summary>
    /// Picks a new default cloud, makes it the current one and returns its index.
    /// </summary>
    public int RandomizeDefaultCloud()
    {
		defaultCloud = Random.Range(0, cloudSprite.textureAnimations.Length);
        currentCloud = defaultCloud;
        return defaultCloud;
    }

    public int CurrentCloud
    {
        get { return currentCloud; }
    }

    public string CurrentCloudColor
    {
        // Gives the name of the texture animation of the current cloud.
        get { return cloudSprite.textureAnimations[currentCloud].name; }
    }
}
