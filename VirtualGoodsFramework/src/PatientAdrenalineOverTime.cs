using UnityEngine;

/// <summary>
/// Repeatedly adrenalizes the patient for lifeTime seconds, then removes itself.
/// </summary>
[RequireComponent(typeof(Patient))]
public class PatientAdrenalineOverTime : MonoBehaviour
{
    public bool instantApply = true;
    public float effectiveness;
    public float lifeTime;
    public float tickTime;

    Patient patient;
    float life;

    public PatientAdrenalineOverTime()
    {
	}

	// --------------------------------------------------------------------------------
	// *** Unity update ************************************************************
	void Awake()
	{
        patient = GetComponent<Patient>();
    }

    void Start()
    {
        life = lifeTime;
        if (instantApply)
            Adrenalize();
        // The first tick comes after tickTime, so with instantApply the patient gets one extra
        // application at start.
        InvokeRepeating("Tick", tickTime, tickTime);
    }

    void Tick()
    {
        // decrement life
        life -= tickTime;
        // Life is counted in ticks, so for example lifeTime 5 and tickTime 2 gives ticks at 2 and
        // 4, with removal at 6.
        if (life <= 0)
        {
            CancelInvoke("Tick");
            Destroy(this);
        }
        else
        {
            // adrenalize if patient is still in playing stated
            if (!patient.IsDead && !patient.IsHealed)
                Adrenalize();
        }
    }

    void Adrenalize()
    {
		// Equalized effect makes increasing strength decrease contagion programmatically by the same percentage
		// instead of static values
        float health = patient.Health;
		float remainingHealth = 1 - health;
        // Scales with missing health. Example: effectiveness 0.5, health 0.2 gives 0.5*0.8 = 0.4.
        float strengthReductionPercentage = effectiveness * remainingHealth;
		
		patient.Adrenalize(strengthReductionPercentage);
    }
}
