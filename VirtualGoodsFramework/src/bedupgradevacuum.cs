/*
 * Plays the second sprite animation and its audio while a patient occupies the bed. On discharge
 * it returns to the first animation and stops the audio.
 */
using UnityEngine;

public class BedUpgradeVacuum : MonoBehaviour
{
    public AudioSource audioSource;

    /// <summary>
    /// With both defaults at 1, the pitch stays unchanged.
    /// </summary>
    public float minPitchShift = 1f;
    public float maxPitchShift = 1f;

    private PackedSprite sprite;

    private void Awake()
    {
        sprite = GetComponent(typeof(PackedSprite)) as PackedSprite;


        // Randomize the audio pitch slightly
        audioSource.pitch = Random.Range(minPitchShift, maxPitchShift);
    }
    
    private void OnPatientPlacedInBedFromBed(Bed bed)
    {
        sprite.PlayAnim(1);

        audioSource.Play();
    }

    private void OnPatientDischargedFromBed(Bed bed)
    {
        sprite.PlayAnim(0);

        audioSource.Stop();
    }

}
