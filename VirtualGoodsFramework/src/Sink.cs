/*
 * Runs a timed use of a sink. ActOnObject remembers the user, announces the duration to other
 * components on this GameObject, plays the fill-up animation and schedules Done after cleanTime
 * seconds. Done raises hospital cleanliness, spawns positive feedback scaled by the gain, plays
 * the drain animation, tells the user the action finished and raises the static OnSinkUsed event.
 */
using UnityEngine;
using VirtualGoodsFramework;

[RequireComponent(typeof(PackedSprite))]
public class Sink : PhysicalObject
{
	public const string ANIM_EMPTY = "Empty";

	public const string ANIM_FILLUP = "FillUp";

	public const string ANIM_DRAIN = "Drain";

	private GameObject who;

	private PackedSprite sprite;

	public float cleanTime = 3f;

	public float cleanAward = 0.1f;

	public static event Sink.SinkEventHandler OnSinkUsed;

	protected override void Awake()
	{
		base.Awake();
		this.sprite = (base.GetComponent(typeof(PackedSprite)) as PackedSprite);
	}

	protected override void ActOnObject(GameObject who)
	{
		// Only one user is remembered; a second use before Done overwrites it, and only the latest
		// user receives ActOnObjectComplete.
		this.who = who;
		base.SendMessage("OnTemporalEventBegin", this.cleanTime, SendMessageOptions.DontRequireReceiver);
		base.Invoke("Done", this.cleanTime);
		this.sprite.PlayAnim(Sink.ANIM_FILLUP);
		base.ActOnObject(who);
	}

	private void OnObjectHooked(Hook hook)
	{
		GameObject gameObject = GameObject.FindGameObjectWithTag("Sink-Soapbar");
		if (gameObject != null)
		{
			SinkSoapBar sinkSoapBar = gameObject.GetComponent(typeof(SinkSoapBar)) as SinkSoapBar;
			sinkSoapBar.Show(true);
		}
	}

	protected override void Done()
	{
		base.Done();
		float cleanliness = HospitalManager.instance.Cleanliness;
		HospitalManager.instance.Cleanliness += this.cleanAward;
		// The gain is read back from Cleanliness after the add. With cleanAward 0.1 it gives
		// (int)(0.1*101)=10, which is Great. An award of 0.05 gives 5, which is Good, and a gain
		// from 1 to 4 keeps the default power.
		int percentGained = (int)((HospitalManager.instance.Cleanliness - cleanliness) * 101f);
		if (percentGained > 0)
		{
			FloatyFeedback floatyFeedback = FloatyFeedbackManager.instance.SpawnFeedback(FloatyFeedbackManager.DirectionEnum.Positive, FloatyFeedbackManager.TypeEnum.Cleanliness, base.gameObject, this.who);
			if (floatyFeedback != null)
			{
				if (percentGained >= 8)
				{
					floatyFeedback.Power = FloatyFeedback.PowerEnum.Great;
				}
				else if (percentGained >= 5)
				{
					floatyFeedback.Power = FloatyFeedback.PowerEnum.Good;
				}
			}
		}
		this.sprite.PlayAnim(Sink.ANIM_DRAIN);
		this.who.SendMessage("ActOnObjectComplete", base.gameObject);
		if (Sink.OnSinkUsed != null)
		{
			Sink.OnSinkUsed(this);
		}
	}

	public delegate void SinkEventHandler(Sink sink);
}
