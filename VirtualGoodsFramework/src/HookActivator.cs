/*
 * The clickable prompt sprite under a Hook. Activate shows an empty-state or used-state animation
 * and adds a box collider; Deactivate hides the sprite and drops the collider. A click arrives as
 * an ObjectInteracted message. On an empty hook it raises OnHookInteracted; on an occupied hook it
 * clears the hook and switches to the empty state.
 */
using UnityEngine;

public class HookActivator : MonoBehaviour {
    private const string ANIM_EMPTY = "IsEmpty";
    private const string ANIM_EMPTY_CHAIR = "IsEmptyChair";
    private const string ANIM_EMPTY_DECO = "IsEmptyDecoration";
    private const string ANIM_EMPTY_BEDUP = "IsEmptyBedUpgrade";
    private const string ANIM_USED = "IsUsed";

    public delegate void HookActivatorHandler(HookActivator activator, Hook hook);
    public static event HookActivatorHandler OnHookInteracted;

    private PackedSprite sprite;
    private bool isEmpty;
    private Hook hook;

    private void Awake() {
        sprite = GetComponent(typeof(PackedSprite)) as PackedSprite;
    }

    private void Start() {
        if (!sprite.hideAtStart) {
            CreateCollider();
        }
    }

    public Hook Hook {
        get {
            if (!hook) {
                // Assumes the activator is a direct child of its Hook.
                hook = transform.parent.GetComponent(typeof(Hook)) as Hook;
            }

            return hook;
        }
    }

    public bool IsEmpty {
        get {
            return isEmpty;
        }
    }

    public void Activate(bool hookInUse) {
        isEmpty = !hookInUse;
        CreateCollider();

        string animName = ANIM_USED;
        if (!hookInUse) {
            Hook activatorHook = this.Hook;
            // The empty animation comes from the first only-type test that matches, checked in the
            // order chair, decorative, bed upgrade.
            if (activatorHook.SupportsOnlyChairs) {
                animName = ANIM_EMPTY_CHAIR;
            } else if (activatorHook.SupportsOnlyDecorative) {
                animName = ANIM_EMPTY_DECO;
            } else if (activatorHook.SupportsOnlyBedUpgrade) {
                animName = ANIM_EMPTY_BEDUP;
            } else {
                animName = ANIM_EMPTY;
            }
        }

        sprite.PlayAnim(animName);
        sprite.Hide(false);
    }

    public void Deactivate() {
        sprite.Hide(true);

        // Removing the collider stops clicks while the sprite is hidden.
        if (collider != null) {
            Destroy(collider);
        }
    }

    public void MaskInput(bool mask) {
        // Only a visible prompt has its collider toggled, so unmasking cannot make a hidden prompt
        // clickable.
        if (!sprite.IsHidden()) {
            if (mask) {
                if (collider != null) {
                    Destroy(collider);
                }
            } else {
                CreateCollider();
            }
        }
    }

    private void ObjectInteracted(GameObject gobj) {
        if (isEmpty) {
            if (OnHookInteracted != null) {
                OnHookInteracted(this, this.Hook);
            }
        } else {
            this.Hook.Clear();
            Activate(false);
        }
    }

    private void CreateCollider() {
        if (collider == null) {
            BoxCollider boxCollider = gameObject.AddComponent(typeof(BoxCollider)) as BoxCollider;
            // Sized from the sprite's width and height on x and z, with no thickness on y.
            boxCollider.size = new Vector3(sprite.width, 0, sprite.height);
        }
    }
}
