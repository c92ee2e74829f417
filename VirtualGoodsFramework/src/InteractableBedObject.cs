/*
 * Forwards a click on a bed as an ObjectInteracted message when the bed is empty and a chair is
 * selected, or when its occupant is in cardiac arrest. Any other click falls back to the base
 * interaction.
 */
using UnityEngine;

[RequireComponent(typeof(Bed))]
public class InteractableBedObject : InteractableObject {
    private Bed bed;

    protected override void Awake() {
        base.Awake();
        bed = GetComponent(typeof(Bed)) as Bed;
    }

    protected override void Interaction() {
        bool isEmpty = bed.IsEmpty;
        if ((isEmpty && Chair.CurrentlySelectedChair != null) ||
            (!isEmpty && bed.Occupant != null && bed.Occupant.State == Patient.StateEnum.CardiacArrest)) {
            base.gameObject.SendMessage("ObjectInteracted", gameObject, SendMessageOptions.DontRequireReceiver);
            if (audioSource) audioSource.Play();
        } else {
            base.Interaction();
        }
    }
}
