/*
 * Debounces button presses with a one-second real-time cooldown and sends each accepted press
 * upwards, together with the CatologueItem found on the parent or grandparent.
 */
using UnityEngine;

public class CatologueButtonInterceptor : MonoBehaviour {

    private const float TIME_LIMITER = 1.0f;

    private float lastRealTime;
    private float timer;

    public string message = "ItemButtonPushed";

    /// <summary>
    /// The timer starts full, so presses in the first second are ignored.
    /// </summary>
    void Awake() {
        lastRealTime = Time.realtimeSinceStartup;
        timer = TIME_LIMITER;
    }

    void ButtonPushed() {
        // Presses that arrive while the timer is above zero are dropped without resetting it.
        if (timer < 0.0f) {
            timer = TIME_LIMITER;

            // find parent CatologueItem component, will be found either in the parent or grandparent
            CatologueItem item = transform.parent.gameObject.GetComponent(typeof(CatologueItem)) as CatologueItem;
            if (item == null)
                item = transform.parent.parent.gameObject.GetComponent(typeof(CatologueItem)) as CatologueItem;
            if (item != null)
                gameObject.SendMessageUpwards(message, item);
            else
                Debug.LogError("unable to locate CatologueItem");
        }
        lastRealTime = Time.realtimeSinceStartup;
    }

    void Update() {
        // Uses realtimeSinceStartup, so the cooldown elapses even when timeScale is 0.
        timer -= Time.realtimeSinceStartup - lastRealTime;
        lastRealTime = Time.realtimeSinceStartup;
    }

}
