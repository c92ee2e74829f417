/*
 * Base component for usable machines: it sets up charges, registers itself by id in
 * MachineRegistry, and announces spawn, use, completion and removal through static events shared
 * by all machines. A use runs ActOnObject, which stores the user and schedules Done after
 * operationTime; Done then reports back to that user. Charges gate use when usesCharges is set,
 * and they can be bought back with currency when the machine interacts with itself.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(PackedSprite))]
public class Machine : PhysicalObject {

    public delegate void MachineEventHandler(Machine machine);
    public static event MachineEventHandler OnMachineStartedToUse = null;
    public static event MachineEventHandler OnMachineDoneUsing = null;
    public static event MachineEventHandler OnMachineSpawned = null;
    public static event MachineEventHandler OnMachineRemoved = null;

    public string id;
	public const string ANIM_RUN = "run";
    public const string ACT_ANIM_OPERATE_E = "operate_e";
    public const string ACT_ANIM_OPERATE_W = "operate_w";

    public float operationTime = 1.5f;
    /// <summary>
    /// Plays the 'run' animation while the player is visiting the machine.
    /// </summary>
    public bool playRunAnimationOnVisit = true;
    public bool usesCharges = true;
    public bool autoRecharge = true;
    public int baseCharges = 3;
    public int maxCharges = 5;
    public int costPerRechargeBar = 5;
    protected GameObject who;
    protected PackedSprite sprite;
    protected int totalCharges;
    protected int currentCharges;

    protected override void Awake() {
        base.Awake();
        this.sprite = this.GetComponent(typeof(PackedSprite)) as PackedSprite;
        // Starting charges are capped by maxCharges: base 3 with max 5 gives 3, and base 7 with
        // max 5 gives 5.
        this.totalCharges = Mathf.Min(this.baseCharges, this.maxCharges);
        this.currentCharges = this.totalCharges;

        MachineRegistry machineRegistry = MachineRegistry.instance;
        if (machineRegistry != null) {
            // Register keys by id, so a null id would throw from the dictionary.
            machineRegistry.Register(this.id, this);
        }

        if (OnMachineSpawned != null) {
            OnMachineSpawned(this);
        }
    }

    public static Machine[] All {
        get {
            // Searches the whole scene on every read; nothing is cached.
            return FindObjectsOfType(typeof(Machine)) as Machine[];
        }
    }
    
    public override bool IsRemoveable {
        get {
            return !this.Doctor.HasMachineInActionQueue(this) && !IsPulsating;
        }
    }

    public virtual void Clear() { }

    public override void Remove() {
        base.Remove();
        if (OnMachineRemoved != null) {
            OnMachineRemoved(this);
        }
    }

    public override ActAnimation ActAnimation(PathingPad pathingPad, Player who) {
        switch (pathingPad.facing) {
            case Def.Facing.E:
                // Facing-specific animations are optional: a missing entry or any other facing
                // falls back to the base animation.
                if (actAnimationTable.ContainsKey(ACT_ANIM_OPERATE_E)) {
                    return actAnimationTable[ACT_ANIM_OPERATE_E];
                }
                break;
            case Def.Facing.W:
                if (actAnimationTable.ContainsKey(ACT_ANIM_OPERATE_W)) {
                    return actAnimationTable[ACT_ANIM_OPERATE_W];
                }
                break;
        }

        return base.ActAnimation(pathingPad, who);
    }

    public bool HasCharges {
        get { return !usesCharges || currentCharges > 0; }
    }

    /// <summary>
    /// gets or sets the current charges.
    /// </summary>
    /// <value>The current charges.</value>
    public int CurrentCharges {
        get { return currentCharges; }
        // Stored as given, with no clamping to TotalCharges or to zero.
        set { this.currentCharges = value; }
    }

    public int TotalCharges {
        get { return totalCharges; }
    }

    public void Recharge() {
        this.currentCharges = this.totalCharges;
    }

    protected override void ObjectInteracted(GameObject who) {
        base.ObjectInteracted(who);

        // Recharging runs only when the interacting object is this machine itself and it has no
        // charges left.
        if (autoRecharge && who == this.gameObject && !HasCharges) {
            GameManager gameManager = GameManager.instance;
            int currency = gameManager.Currency;
            int spent = 0;
            // Buys one charge per costPerRechargeBar until money or capacity runs out: with cost
            // 5, currency 12 and 0 of 3 charges, it buys 2, spends 10 and leaves 2. A cost of 0
            // fills every charge without spending anything.
            while (currency >= costPerRechargeBar && currentCharges < totalCharges) {
                this.currentCharges++;
                spent += costPerRechargeBar;
                currency -= costPerRechargeBar;
            }

            // When nothing was bought, no currency is spent and no feedback is shown.
            if (spent > 0) {
                gameManager.SpendCurrency(spent);
                FloatyFeedback feedback = FloatyFeedbackManager.instance.SpawnFeedback(FloatyFeedbackManager.DirectionEnum.Negative, FloatyFeedbackManager.TypeEnum.Currency, this.gameObject, this.gameObject);
                if (feedback != null) {
                    feedback.SetText(spent.ToString());
                }
            }
        }
    }

    protected override void ActOnObject(GameObject who) {
        // Kept for Done, which sends the completion message to this object.
        this.who = who;
        // Components on this object get the duration; having no receiver is not an error.
        SendMessage("OnTemporalEventBegin", operationTime, SendMessageOptions.DontRequireReceiver);
        Invoke("Done", operationTime);

        if (playRunAnimationOnVisit) {
            sprite.PlayAnim(ANIM_RUN);
        }

        base.ActOnObject(who);

        if (OnMachineStartedToUse != null) {
            OnMachineStartedToUse(this);
        }
    }

    protected override void Done() {
        base.Done();
        if (playRunAnimationOnVisit) {
            sprite.StopAnim();
        }
        // Relies on who having been set by ActOnObject before Done runs.
        who.SendMessage("ActOnObjectComplete", gameObject);

        if (OnMachineDoneUsing != null) {
            OnMachineDoneUsing(this);
        }
    }

}
