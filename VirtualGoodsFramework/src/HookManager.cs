/*
 * A registry of every Hook by id, plus a separate table of which item id sits on each hook.
 * Initialize finds all objects tagged "Hook" and has each initialize itself, which registers it
 * and any child hooks it spawns. It then lays the hooks out by depth and raises OnInitialized. The
 * activate, deactivate and mask calls fan out to every registered hook, and deactivating also
 * saves through HospitalManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class HookManager : MonoBehaviour {
    public delegate void HookManagerHandler();
    
    public static event HookManagerHandler OnInitialized;

    private static HookManager _instance;
    private static bool warned;
    private bool hooksAreActive;

    private Dictionary<string, Hook> hooks
      = new Dictionary<string, Hook>(64);

    /// <summary>
    /// Maps hook id to item id. Hook.Initialize and SpawnHookableItem add entries, Clear and
    /// RemoveHook remove them, and HookData exposes the whole dictionary.
    /// </summary>
    private Dictionary<string, string> hookData
      = new Dictionary<string, string>(32);

    public static HookManager instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType(typeof(HookManager)) as HookManager;

                // With no manager in the scene, one is added to the main camera. The warning fires
                // only when there is no main camera either.
                if (_instance == null && Camera.main != null) {
                    if (Application.isEditor) Debug.Log("creating HookManager on main camera");
                    _instance = Camera.main.gameObject.AddComponent(typeof(HookManager)) as HookManager;
                }

                if (_instance == null && !warned) {
                    warned = true;
                    Debug.LogWarning("unable to locate HookManager in scene");
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// Rewrites each hook's y from its z. Hooks are grouped by z truncated to an int, and groups
    /// are ordered by ascending z. y runs down from 70 in steps of 60 divided by the group count;
    /// for example, groups at z 2, 5 and 9 get y 70, 50 and 30. Hooks with permitAutoDepth off keep
    /// their y.
    /// </summary>
    public void AutoSetHookDepth() {
        if (hooks.Count > 0) {
            SortedList<int, List<Hook>> zSortedHooks
              = new SortedList<int, List<Hook>>(hooks.Count);

            foreach (Hook hook in hooks.Values) {
                if (hook.permitAutoDepth) {
                    int z = (int)hook.transform.position.z;

                    if (!zSortedHooks.ContainsKey(z)) {
                        List<Hook> zGroup = new List<Hook>(4);
                        zGroup.Add(hook);
                        zSortedHooks.Add(z, zGroup);
                    } else {
                        List<Hook> zGroup = zSortedHooks[z];
                        zGroup.Add(hook);
                    }
                }
            }

            float step = 60f / zSortedHooks.Count;
            float y = 70f;

            // replough depth
            foreach (List<Hook> depth in zSortedHooks.Values) {
                foreach (Hook hook in depth) {
                    Vector3 pos = hook.gameObject.transform.position;
                    pos.y = y;
                    hook.gameObject.transform.position = pos;
                }

                y -= step;
            }
        } else {
            Debug.LogWarning("no hooks to auto set hook depth");
        }
    }

    public Dictionary<string, string> HookData {
        get {
            return hookData;
        }
    }

    public bool HooksAreActive {
        get {
            return hooksAreActive;
        }
    }

    public string GetHookItemId(string hookId) {
        if (hookData.ContainsKey(hookId)) {
            return hookData[hookId];
        }

        // An empty string means no item, which Hook treats as nothing to spawn.
        return string.Empty;
    }

    public void SetHookItemId(string hookId, string itemId) {
        hookData[hookId] = itemId;
    }

    public void ClearHookItemId(string hookId) {
        if (hookData.ContainsKey(hookId)) {
            hookData.Remove(hookId);
        }
    }

    public void Initialize(HospitalManager hm) {
        foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Hook")) {
            Hook hook = obj.GetComponent(typeof(Hook)) as Hook;
            hook.Initialize(this, hm);
        }

        // Runs after every hook, including spawned child hooks, has registered, so all of them are
        // placed.
        AutoSetHookDepth();

        if (OnInitialized != null) {
            OnInitialized();
        }
    }

    public void AddHook(Hook hook) {
        // A duplicate id is logged, and the second hook stays unregistered.
        if (!hooks.ContainsKey(hook.id)) {
            hooks.Add(hook.id, hook);
        } else {
            Debug.LogError("hook id is not unique: " + hook.id);
        }
    }

    public void RemoveHook(Hook hook) {
        if (hooks.ContainsKey(hook.id)) {
            hooks.Remove(hook.id);
        }

        if (hookData.ContainsKey(hook.id)) {
            hookData.Remove(hook.id);
        }
    }

    public Hook FindHook(string id) {
        // Unlike GetHookItemId, an unknown id throws KeyNotFoundException here.
        return hooks[id];
    }

    public Dictionary<string, Hook> Hooks {
        get {
            return hooks;
        }
    }

    public void ActivateHooks() {
        foreach (Hook hook in hooks.Values) {
            hook.Activate();
        }

        hooksAreActive = true;
    }

    public void DeactivateHooks() {
        foreach (Hook hook in hooks.Values) {
            hook.Deactivate();
        }

        hooksAreActive = false;
        HospitalManager.instance.Save();

    }

    public void MaskHookActivators(bool mask) {
        foreach (Hook hook in hooks.Values) {
            hook.MaskActivatorInput(mask);
        }
    }
}
