/*
 * Makes a piece of litter that is picked up into the trash can on interaction and shows a random
 * animation. When unspawnAtClockEnd is set, it removes itself when the day clock ends.
 */
using System;
using UnityEngine;

public class TrashBit : MonoBehaviour
{
	public bool unspawnAtClockEnd = true;

	public float delayBeforeDestroy = 0.5f;

	private bool markedForDestroy;

	public static event TrashBit.TrashBitHandler OnTrashBitPickedUp;

	private void Start()
	{
		PackedSprite packedSprite = base.GetComponent(typeof(PackedSprite)) as PackedSprite;
		((AutoSpriteBase)packedSprite).PlayAnim(UnityEngine.Random.Range(0, ((AutoSpriteBase)packedSprite).animations.Length));
	}

	private void OnEnable()
	{
		// The same flag guards both subscribe and unsubscribe, so it must stay unchanged while the
		// object is enabled.
		if (this.unspawnAtClockEnd)
		{
			DayManager.OnDayClockEnded += this.HandleDayManagerOnDayClockEnded;
		}
	}

	private void OnDisable()
	{
		if (this.unspawnAtClockEnd)
		{
			DayManager.OnDayClockEnded -= this.HandleDayManagerOnDayClockEnded;
		}
	}

	private void HandleDayManagerOnDayClockEnded(DayManager dayManager)
	{
		this.markedForDestroy = true;
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void ObjectInteracted(GameObject gobj)
	{
		if (this.markedForDestroy)
		{
			return;
		}
		TrashCan instance = TrashCan.instance;
		if (!instance.canPickupBits)
		{
			return;
		}
		if (instance.AddTrash(this))
		{
			// The flag blocks a second pickup during the delayBeforeDestroy wait.
			this.markedForDestroy = true;
			UnityEngine.Object.Destroy(base.gameObject, this.delayBeforeDestroy);
			if (TrashBit.OnTrashBitPickedUp != null)
			{
				TrashBit.OnTrashBitPickedUp();
			}
		}
		else
		{
			// When AddTrash refuses the bit, the bit stays in place and the nurse speaks a
			// localized line for 4 seconds.
			Nurse.instance.Say(LocalizedTags.Text.T_SAY_NURSE_EMPTRYTRASH, 4f);
		}
	}

	public delegate void TrashBitHandler();
}
