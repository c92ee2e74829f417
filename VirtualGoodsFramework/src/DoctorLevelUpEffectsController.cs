/*
 * Shows a level-up effect on the doctor and pauses its queue while the effect runs. Each
 * GameManager level-up enables the particle emitter and plays the sprite's levelup animation.
 * After duration seconds, Done resumes the queue and clears the particles.
 */
using UnityEngine;

[RequireComponent(typeof(Doctor))]
[RequireComponent(typeof(PackedSprite))]
public class DoctorLevelUpEffectsController : MonoBehaviour
{
    public ParticleEmitter emitter = null;

    public float duration = 2.0f;

    private Doctor doctor = null;

    private PackedSprite sprite = null;

    private void Awake()
    {
        doctor = GetComponent(typeof(Doctor)) as Doctor;
        sprite = GetComponent(typeof(PackedSprite)) as PackedSprite;
    }

    private void OnEnable()
    {
        // The handler is subscribed only while the component is enabled.
        GameManager.OnLeveledUp += HandleGameManagerOnLeveledUp;
    }

    private void OnDisable()
    {
        GameManager.OnLeveledUp -= HandleGameManagerOnLeveledUp;
    }

    private void HandleGameManagerOnLeveledUp(int value)
    {
        doctor.queuePaused = true;
        emitter.enabled = true;
        sprite.PlayAnim("levelup");
        // Invoke finds Done by its name, so renaming Done silently stops the queue from resuming.
        Invoke("Done", duration);
    }

    private void Done()
    {
        doctor.queuePaused = false;
        emitter.enabled = false;
        emitter.ClearParticles();
    }
}
