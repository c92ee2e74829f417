/*
 * Plays the sound and sends an ObjectInteracted message when the computer has mail; otherwise the
 * click gets the base interaction.
 */
using UnityEngine;

[RequireComponent(typeof(Computer))]
public class InteractableEmailObject : InteractableObject {
    private Computer computer;

    protected override void Awake() {
        base.Awake();
        computer = GetComponent(typeof(Computer)) as Computer;
    }

    protected override void Interaction() {
        if (computer.HasMail) {
            if (audioSource) audioSource.Play();
            base.gameObject.SendMessage("ObjectInteracted", gameObject, SendMessageOptions.DontRequireReceiver);
        } else {
            base.Interaction();
        }
    }
}
