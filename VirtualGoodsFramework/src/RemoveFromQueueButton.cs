using UnityEngine;

/// <summary>
/// This hook button will remove a specific instance from a players queue,
/// while adjusting the queue visually.
/// </summary>
public class RemoveFromQueueButton : MonoBehaviour {

    [HideInInspector]
    public GameObject queuedObject;

    [HideInInspector]
    public Player player;

    [HideInInspector]
    public PlayerQueueRenderer queueRenderer;

    /// <summary>
    /// Removes the first match, not necessarily the entry this button marked, then redraws straight
    /// away instead of waiting for the timer.
    /// </summary>
    private void ObjectInteracted(GameObject gobj) {
        player.RemoveFirstInstanceFromQueue(queuedObject);
        queueRenderer.Build();
    }
}
