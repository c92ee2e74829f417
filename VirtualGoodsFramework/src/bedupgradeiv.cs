/*
 * Picks a random IV animation when a patient is placed in the bed and resets to the first one on
 * discharge. The current animation's name is exposed as the color.
 */
using UnityEngine;

public class BedUpgradeIV : MonoBehaviour
{
    private PackedSprite sprite;
    public bool autoRandomizeAppearance = true;

    private int currentIndex;

    private void Awake()
    {
        sprite = GetComponent(typeof(PackedSprite)) as PackedSprite;
    }
    private void OnPatientPlacedInBedFromBed(Bed bed)
    {
        if (autoRandomizeAppearance)
        {
            RandomizeAppearance();
        }
    }

    private void OnPatientDischargedFromBed(Bed bed)
    {
        if (autoRandomizeAppearance)
        {
            ResetAppearance();
        }
    }
    public void ResetAppearance()
    {
        currentIndex = 0;
        sprite.PlayAnim(0);
    }
    public void RandomizeAppearance()
    {
        // Index 0 is the reset appearance, and integer Random.Range excludes its upper bound, so
        // with 4 animations the result is 1, 2 or 3.
        currentIndex = Random.Range(1, sprite.textureAnimations.Length);
        sprite.PlayAnim(currentIndex);
    }
    public string CurrentColor
    {
        get
        {
            return sprite.textureAnimations[currentIndex].name;
        }
    }
}
