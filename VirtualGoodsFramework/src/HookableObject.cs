/*
 * Marks an item by id and, on Awake, attaches it to the Hook on its parent if that hook is empty.
 * It then tells the item's other components through an OnObjectHooked message.
 */
using UnityEngine;

public class HookableObject : MonoBehaviour {
    public string id;
    private Hook hook;

    private void Awake() {
        // see if we need to hook the object when starting
        if (transform.parent != null) {
            Hook();
        }
    }

    public string HookId {
        get {
            // Throws when Hook never ran or its id was empty, since hook is then null.
            return hook.id;
        }
    }

    public void Hook() {
        if (id.Length == 0) {
            Debug.LogError("invalid hookable object id");
        } else {
            hook = transform.parent.gameObject.GetComponent(typeof(Hook)) as Hook;
            // An occupied hook keeps its id, but hook is still assigned, so GetHook returns it.
            if (hook != null && hook.attachedHookableItemId.Length == 0) {
                hook.attachedHookableItemId = id;
                SendMessage("OnObjectHooked", hook, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public Hook GetHook() {
        return hook;
    }

    public void Unhook() {
        if (hook != null) {
            hook.attachedHookableItemId = string.Empty;
        }
    }

    public Hook[] AdjacentHooks {
        get {
            return hook.adjacentTo;
        }
    }
}
