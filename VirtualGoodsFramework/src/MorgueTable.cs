/*
 * Autopsy table holding one patient: PlaceOccupant parks the patient and starts pulsating, and the
 * Doctor may act while the table is occupied. After autopsyTime, Done awards scaled currency and
 * destroys the occupant.
 */
using UnityEngine;

public class MorgueTable : PhysicalObject {

	const string ACT_ANIM_VISIT_E	= "visit_e";
	const string ACT_ANIM_VISIT_W	= "visit_w";

    private Patient occupant;
    private PackedSprite sprite;

    public float autopsyTime = 10f;

    public Vector3 occupantOffset = Vector3.zero;

    protected override void Awake() {
        base.Awake();
        sprite = GetComponent<PackedSprite>();
    }

    public override ActAnimation ActAnimation(PathingPad pathingPad, Player who){
		
		switch (pathingPad.facing) {
			case Def.Facing.E:
				// Indexes the table directly, so the visit_e and visit_w entries must exist or a
				// KeyNotFoundException is thrown.
				return actAnimationTable[ACT_ANIM_VISIT_E];
			case Def.Facing.W:
				return actAnimationTable[ACT_ANIM_VISIT_W];
			default:
				return base.ActAnimation(pathingPad, who);
		}
	}

    public override bool IsRemoveable {
        get { return false; }
    }

    public Patient Occupant {
        get { return occupant; }
    }
    public bool IsEmpty {
        get { return occupant == null; }
    }
    public void PlaceOccupant(Patient patient) {
        occupant = patient;
        occupant.DestroyHealthBar();
        // Placed at the table position plus occupantOffset and parented, so it moves with the
        // table.
        occupant.transform.position = this.transform.position + occupantOffset;
        occupant.transform.parent = this.transform;
        sprite.PlayAnim(1);
        Pulsate();
    }
    /// <summary>
    /// Tells that the occupant is removed so that it can be deleted.
    /// </summary>
    public Patient RemoveOccupant() {
        sprite.PlayAnim(0);
        // The field is not cleared; IsEmpty turns true only after Unity completes the deferred
        // Destroy, because a destroyed object then compares equal to null.
        Destroy(occupant.gameObject);
        return occupant;
    }

    public override bool IsInteractable(Player requester) {
        if (requester is Doctor) {
            return !IsEmpty;
        }
        return false;
    }

    protected override void ActOnObject(GameObject who) {
        // Sent to this object and its children; no receiver is needed.
        BroadcastMessage("OnTemporalEventBegin", autopsyTime, SendMessageOptions.DontRequireReceiver);
        Invoke("Done", autopsyTime);
        base.ActOnObject(who);
    }

    protected override void Done() {
        base.Done();

        StopPulsate();

        Doctor.instance.SendMessage("ActOnObjectComplete", gameObject);
        // The coin buff scales the coins credited and shown: an award of 10 with a 0.5 buff gives 15.
        int award = GameManager.instance.AwardCurrency((int)(occupant.currencyAward * (1 + this.Doctor.CoinBuffMultiplier)), 0f);
        FloatyFeedback candidateCurrencyFeedback = FloatyFeedbackManager.instance.SpawnFeedback(FloatyFeedbackManager.DirectionEnum.Positive, FloatyFeedbackManager.TypeEnum.Currency, this.gameObject, this.Doctor.gameObject);
        if (candidateCurrencyFeedback != null) {
            candidateCurrencyFeedback.SetText(award.ToString());
        }
        // Runs last because the award above reads occupant.currencyAward.
        RemoveOccupant();
    }

    public void StopPulsate(bool forced) {
        // Forced calls the base-class version directly, bypassing any override; otherwise the
        // ordinary StopPulsate call is made.
        if (forced) {
            base.StopPulsate();
        }else{
            StopPulsate();
        }
    }
}
