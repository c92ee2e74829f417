/*
 * Temporary component that raises its patient's mood by effectiveness at start, when instantApply
 * is set, and then on every tick until lifeTime runs out, after which it removes itself. Ticks
 * skip dead or healed patients.
 */
using UnityEngine;

[RequireComponent(typeof(Patient))]
public class PatientMoodOverTime : MonoBehaviour
{
    public bool instantApply = true;
    public float effectiveness;
    public float lifeTime;
    public float tickTime;

    Patient patient;
    float life;

    public PatientMoodOverTime()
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
            patient.IncreaseMood(effectiveness);
        InvokeRepeating("Tick", tickTime, tickTime);
    }

    void Tick()
    {
        // decrement life
        life -= tickTime;
        // Example: with lifeTime 3 and tickTime 1, the ticks at 1s and 2s raise mood and the tick
        // at 3s destroys the component.
        if (life <= 0)
        {
            CancelInvoke("Tick");
            Destroy(this);
        }
        else
        {
            // affect mood
            if (!patient.IsDead && !patient.IsHealed)
                patient.IncreaseMood(effectiveness);
        }
    }
}
