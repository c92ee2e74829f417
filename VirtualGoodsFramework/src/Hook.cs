/*
 * A placement point in the hospital that holds at most one spawned item. It records that item in
 * HookManager's hook data and shows a HookActivator prompt for placing or removing items.
 * HookManager calls Initialize, which builds the type mask, registers the hook and spawns either
 * the saved item or the scene default. A spawned item may carry child hooks; SpawnHookableItem
 * registers them with ids prefixed by the parent id and fills them from saved data or from
 * subHookItemIds. Clear undoes this: it empties the children first, returns the item as a virtual
 * good, and rescans the A* path graph unless doNoPathScan is set.
 */
using UnityEngine;

public class Hook : MonoBehaviour {
    public string id;
    public bool frozen;
    /// <summary>
    /// This scene-set list of accepted types is OR-ed into supportedTypesMask during Initialize.
    /// </summary>
    public Def.PhysicalObjectType[] supportedTypes;

    public string attachedHookableItemId;

    public Hook[] adjacentTo;
    public bool doNoPathScan;

    /// <summary>
    /// Default items for child hooks of the spawned item, matched by the order in which those
    /// children are found, not counting this hook.
    /// </summary>
    public string[] subHookItemIds;
    public bool permitAutoDepth = true;

    private int supportedTypesMask;
    private GameObject hookedObject;
    private HookActivator activator;
    private PhysicalObject physicalObject;
    private HookManager hookManager;
    private HospitalManager hospitalManager;
    private Room room;

    public bool DoesSupportType(Def.PhysicalObjectType type) {
        // True when type shares any bit with the OR of supportedTypes. The mask stays zero until
        // Initialize runs, so every check fails before then.
        return ((supportedTypesMask & (int)type) > 0);
    }

    public Room Room {
        get {
            return room;
        }
        set {
            room = value;
        }
    }

    public HookActivator HookActivator {
        get {
            if (activator == null) {
                // The activator is found on first use and cached; Initialize and SpawnHookableItem
                // also set it directly.
                activator = GetComponentInChildren(typeof(HookActivator)) as HookActivator;
            }

            return activator;
        }
    }

    private PhysicalObject PhysicalObject {
        get {
            if (physicalObject == null) {
                physicalObject = GetComponentInChildren(typeof(PhysicalObject)) as PhysicalObject;
            }

            return physicalObject;
        }
    }

    private void OnDrawGizmos() {
        Gizmos.DrawIcon(transform.position, "hook.png");

        Gizmos.color = Color.blue;
        foreach (Hook hook in adjacentTo) {
            if (hook != null) {
                Gizmos.DrawLine(transform.position, hook.transform.position);
            }
        }
    }

    /// <summary>
    /// Inactive objects are skipped. An occupied hook shows the used prompt only when its item is
    /// removeable. An occupied hook with a fixed item gets no activator call, yet its child hooks
    /// are still activated.
    /// </summary>
    public void Activate() {
        if (gameObject.active) {
            HookActivator hookActivator = HookActivator;
            if (!frozen && hookActivator != null) {
                bool hookInUse = (hookedObject != null);
                if (hookInUse && PhysicalObject.IsRemoveable) {
                    hookActivator.Activate(true);
                } else if (!hookInUse) {
                    hookActivator.Activate(false);
                }

                StartCoroutine(ActivateSubhooks());
            }
        }
    }

    private System.Collections.IEnumerator ActivateSubhooks() {
        // Child hooks are activated one frame later, after this hook's own activator has been
        // updated.
        yield return new WaitForEndOfFrame();

        // GetComponentsInChildren includes this component itself, so it is skipped to avoid
        // calling Activate on the same hook again.
        foreach (Hook subhook in GetComponentsInChildren(typeof(Hook))) {
            if (subhook == this)
                continue;

            subhook.Activate();
        }
    }

    public void Deactivate() {
        if (gameObject.active) {
            HookActivator hookActivator = HookActivator;
            if (!frozen && hookActivator != null) {
                activator.Deactivate();
            }
        }
    }

    public void MaskActivatorInput(bool mask) {
        HookActivator hookActivator = HookActivator;
        if (!frozen && hookActivator != null) {
            hookActivator.MaskInput(mask);
        }
    }

    public void Clear() {
        // Saves again after the inner Clear, which already saves whenever something was attached.
        Clear(true);
        hospitalManager.Save();
    }

    public bool SupportsOnlyChairs {
        get {
            bool value = true;
            // An empty supportedTypes array leaves value true, so such a hook counts as chair-only
            // here.
            foreach (Def.PhysicalObjectType type in supportedTypes) {
                value &= (type == Def.PhysicalObjectType.Chair);
            }

            return value;
        }
    }

    public bool SupportsOnlyDecorative {
        get {
            bool value = true;
            foreach (Def.PhysicalObjectType type in supportedTypes) {
                value &= (type == Def.PhysicalObjectType.Decorative);
            }

            return value;
        }
    }

    public bool SupportsOnlyBedUpgrade {
        get {
            bool value = true;
            foreach (Def.PhysicalObjectType type in supportedTypes) {
                value &= (type == Def.PhysicalObjectType.BedUpgrade);
            }

            return value;
        }
    }

    public void Clear(bool generatePath) {
        // Frozen hooks and empty hooks are left alone; a frozen child also survives its parent's
        // Clear.
        if (frozen || attachedHookableItemId.Length == 0) {
            return;
        }

        VirtualGoodsManager vgm = VirtualGoodsManager.instance;

        // Children are cleared without path scans, so at most one scan runs, at the end.
        foreach (Hook hook in GetComponentsInChildren(typeof(Hook))) {
            if (hook == this)
                continue;

            hook.Clear(false);
        }

        // restock the currently attached hookable item
        if (attachedHookableItemId.Length > 0) {
            VirtualGoodsFramework.VirtualGood good = vgm.FindGoodByName(attachedHookableItemId);
            if (good != null) {
                // Returns the item to the player's stock so it can be placed again.
                good.GiveNoLimit(1);
            } else {
                Debug.LogError("unable to locate virtual good: " + attachedHookableItemId);
            }
        }

        // Dropping the record stops Initialize from respawning the item on the next load.
        HookManager.instance.ClearHookItemId(id);

        attachedHookableItemId = string.Empty;
        hospitalManager.Save();

        // cleanup the current hooked object
        if (hookedObject != null) {
            SortPoint sortPoint = hookedObject.GetComponentInChildren(typeof(SortPoint)) as SortPoint;
            if (sortPoint != null) {
                SortPointManager.instance.RemoveSortPoint(sortPoint);
            }

            PhysicalObject physObj = hookedObject.GetComponent(typeof(PhysicalObject)) as PhysicalObject;
            if (physObj != null) {
                physObj.Remove();
            }

            // DestroyImmediate removes the object now, so it is already gone when the path scan
            // below runs.
            DestroyImmediate(hookedObject);
        }

        if (!doNoPathScan && generatePath) {
            // Rescans the A* graph on the object tagged "Path" so routes account for the freed
            // space.
            GameObject path = GameObject.FindGameObjectWithTag("Path");
            AstarPath astarPath = path.GetComponent(typeof(AstarPath)) as AstarPath;
            astarPath.Scan();
        }
    }

    public void Initialize(HookManager hookManager, HospitalManager hospitalManager) {
        this.hookManager = hookManager;
        this.hospitalManager = hospitalManager;
        activator = GetComponentInChildren(typeof(HookActivator)) as HookActivator;

        foreach (Def.PhysicalObjectType type in supportedTypes) {
            supportedTypesMask |= (int)type;
        }

        // A hook with an empty id is not registered, so it takes no part in HookManager's
        // activation or depth passes.
        if (id.Length > 0) {
            hookManager.AddHook(this);
        } else if (Application.isEditor) {
            Debug.LogError("hook has invalid id");
        }

        // A saved item id wins over the scene's attachedHookableItemId. When nothing is saved, the
        // scene default is written into hook data.
        string itemId = hookManager.GetHookItemId(id);
        if (itemId.Length == 0) {
            itemId = attachedHookableItemId;
            if (itemId.Length > 0) {
                hookManager.SetHookItemId(id, itemId);
            }
        }

        if (itemId.Length > 0) {
            SpawnHookableItem(itemId, false);
        }
    }

    public void SpawnHookableItem(string hookableItemId, bool updatePath) {
        hookManager.SetHookItemId(id, hookableItemId);

        hookedObject = hospitalManager.SpawnHospitalObject(hookableItemId, transform);
        physicalObject = hookedObject.GetComponentInChildren(typeof(PhysicalObject)) as PhysicalObject;

        // The bed bubble is placed at a fixed offset from the hook's grandparent rather than at
        // the hook itself.
        if (hookableItemId == "bedbubble") {
            Transform parentBed = transform.parent.parent;
            hookedObject.transform.position = parentBed.position + new Vector3(-1.25f, 0.50f, 40f);
        }

        // check to see if the hookableItemId has sub hooks
        int subHookIdx = 0;
        foreach (Hook subhook in hookedObject.GetComponentsInChildren(typeof(Hook))) {
            if (subhook == this)
                continue;

            subhook.hookManager = hookManager;
            subhook.hospitalManager = hospitalManager;
            subhook.activator = subhook.GetComponentInChildren(typeof(HookActivator)) as HookActivator;

            // Child ids are made unique by prefixing the parent id; for example, "bed3" and "a"
            // give "bed3-a".
            subhook.id = id + "-" + subhook.id;
            if (subhook.id.Length > 0) {
                hookManager.AddHook(subhook);
            } else if (Application.isEditor) {
                Debug.LogError("hook has invalid id");
            }

            // As in Initialize, a saved child item wins over the child's own default, which is
            // recorded when nothing is saved.
            string sitemId = hookManager.GetHookItemId(subhook.id);
            if (sitemId.Length == 0) {
                sitemId = subhook.attachedHookableItemId;
                if (sitemId.Length > 0) {
                    hookManager.SetHookItemId(subhook.id, sitemId);
                }
            }

            // hook default sitem borne by the sub hook to the sub hook, these do not participate in route scanning
            if (sitemId.Length > 0) {
                GameObject sgobj = hospitalManager.SpawnHospitalObject(sitemId, subhook.transform);
                subhook.hookedObject = sgobj;
                subhook.physicalObject = sgobj.GetComponentInChildren(typeof(PhysicalObject)) as PhysicalObject;

                // position bed
                if (sitemId == "bedbubble") {
                    Transform parentBed = subhook.transform.parent.parent;
                    sgobj.transform.position = parentBed.position + new Vector3(-1.25f, 0.50f, 40f);
                }

                HookableObject shookableObject
                    = sgobj.GetComponent(typeof(HookableObject)) as HookableObject;

                if (shookableObject != null) {
                    shookableObject.Hook();
                }
                // Set after HookableObject.Hook, so the spawned item id replaces any id that call
                // wrote.
                subhook.attachedHookableItemId = sitemId;
            } else if (subHookItemIds.Length > subHookIdx
                       && subHookItemIds[subHookIdx].Length > 0) {
                // if there is a default subhook id then the subhook must
                // be frozen so it does not respond to activation

                subhook.frozen = true;
                // The parent's default child item is never written to hook data, so every spawn
                // recreates it from subHookItemIds. Freezing the child keeps Activate and Clear
                // from touching it.
                GameObject sgobj = hospitalManager.SpawnHospitalObject(subHookItemIds[subHookIdx], subhook.transform);
                subhook.hookedObject = sgobj;
                subhook.physicalObject = sgobj.GetComponentInChildren(typeof(PhysicalObject)) as PhysicalObject;

                // position bed
                if (subHookItemIds[subHookIdx] == "bedbubble") {
                    Transform parentBed = subhook.transform.parent.parent;
                    sgobj.transform.position = parentBed.position + new Vector3(-1.25f, 0.50f, 40f);
                }

                HookableObject shookableObject
                    = sgobj.GetComponent(typeof(HookableObject)) as HookableObject;

                if (shookableObject != null) {
                    shookableObject.Hook();
                }
            }

            // Advances for every child other than this hook, whether or not that child received an
            // item.
            ++subHookIdx;
        }

        HookableObject hookableObject = hookedObject.GetComponent(typeof(HookableObject)) as HookableObject;
        if (hookableObject != null) {
            hookableObject.Hook();
        }
        // Set after HookableObject.Hook, so this hook records the spawned id rather than whatever
        // that call wrote.
        attachedHookableItemId = hookableItemId;

        // Initialize passes false, so loading runs no scan for each hook.
        if (!doNoPathScan && updatePath) {
            GameObject path = GameObject.FindGameObjectWithTag("Path");
            AstarPath astarPath = path.GetComponent(typeof(AstarPath)) as AstarPath;
            astarPath.Scan();
        }
    }
}
