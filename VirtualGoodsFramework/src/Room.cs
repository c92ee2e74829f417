/*
 * Room tracks a hospital room's hooks and unlock state. RoomUnlockButton spends a room key to
 * unlock a room. RoomPatientEffect subclasses are attached by class name to patients placed in
 * beds of unlocked rooms that support effects. A Room caches the PhysicalObjects under its hooks,
 * rebuilds that list a second after any bed or machine is spawned or removed, and uses it to
 * decide whether a bed belongs to the room. Unlocking destroys the covering objects, activates the
 * hooks, saves, spends one key and can give a title.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class RoomPatientEffect : MonoBehaviour
{
	protected Patient patient;
	protected string roomId;
	
	public static RoomPatientEffect Attach (Patient patient, string roomId, string effectClassName)
	{		
		// effectClassName must name a RoomPatientEffect subclass for the cast to produce a usable
		// component.
		RoomPatientEffect effect = patient.gameObject.AddComponent(effectClassName) as RoomPatientEffect;
		effect.patient = patient;
		effect.roomId = roomId;
		return effect;
	}
	public abstract void Apply();
}

public class RoomPatientEffectDoubleCoins : RoomPatientEffect
{
	public override void Apply ()
	{
		patient.currencyAward *= 2;
	}
}

public class RoomPatientEffectDoublePoints : RoomPatientEffect
{
	public override void Apply ()
	{		
		// Points double only for the listed patient ids in the matching room; any other pairing
		// leaves the award unchanged, and the component removes itself either way.
		if (((roomId == "psychiatric" && (patient.id == "crazyguy" || patient.id == "tourette" || patient.id == "schizophrenia" || patient.id == "narcolepsy")) || (roomId == "splendid" && (patient.id == "egomaniac" || patient.id == "singer"))))
		{
			patient.pointsAward *= 2;
		}
		Destroy(this);
	}
}

public class RoomPatientEffectMaskMoodDecrease : RoomPatientEffect
{
	public override void Apply ()
	{
		// Cancels any pending MoodSwing invoke on the patient.
		patient.CancelInvoke("MoodSwing");
		Destroy(this);
	}
}

[RequireComponent(typeof(PackedSprite))]
[RequireComponent(typeof(InteractableObject))]
public class RoomUnlockButton : MonoBehaviour
{
	private bool isEnabled = false;
	
	private PackedSprite sprite;
	private InteractableObject interactable;
	
	private Room room;
	
	public SpriteText label;
	
	private void Start()
	{
		sprite = GetComponent(typeof(PackedSprite)) as PackedSprite;
		interactable = GetComponent(typeof(InteractableObject)) as InteractableObject;
		
		if (VirtualGoodsManager.instance)
		{
			VirtualGoodsFramework.VirtualGood roomKeysItem = VirtualGoodsManager.instance.FindGoodByName("roomkey");
			// The button starts usable only when at least one room key is owned.
			EnableButton(roomKeysItem != null && roomKeysItem.quantity > 0);
		}
		
		// The room lookup is deferred by 0.1 s, and ObjectInteracted retries it if room is still
		// unset.
		Invoke("DetermineRoom",0.1f);
	}
	
	public Room Room
	{
		get
		{
			return room;
		}
		set
		{
			room = value;
		}
	}
	
	private void DetermineRoom()
	{
		HospitalManager mgr = HospitalManager.instance;
		if (mgr)
		{
			// The room id is the first string in the Data component on the button's parent.
			Data data = transform.parent.GetComponent<Data>();
			if (data != null && data.strings.Length > 0)
			{
				string roomId = data.strings[0];
				foreach (Room r in mgr.Rooms)
				{
					if (r.id == roomId)
					{
						room = r;
						// A roomName of 0 leaves the label text untouched.
						if (r.roomName != (LocalizedTags.Text)0)
						{
							label.Text = LocalizationManager.instance.Get(r.roomName);
						}
						break;
					}
				}
			}
		}
	}
	
	private void OnEnable()
	{
		VirtualGoodsFramework.VirtualGood.OnVirtualGoodBought += HandleVirtualGoodOnVirtualGoodBought;
		VirtualGoodsFramework.VirtualGood.OnVirtualGoodSpent += HandleVirtualGoodOnVirtualGoodSpent;
	}
	
	private void OnDisable()
	{
		VirtualGoodsFramework.VirtualGood.OnVirtualGoodBought -= HandleVirtualGoodOnVirtualGoodBought;
		VirtualGoodsFramework.VirtualGood.OnVirtualGoodSpent -= HandleVirtualGoodOnVirtualGoodSpent;
	}
	
	private void HandleVirtualGoodOnVirtualGoodBought (VirtualGoodsFramework.VirtualGood virtualGood)
	{
		// A purchase can only enable the button; spending rechecks the remaining quantity.
		if (!isEnabled && virtualGood.id == "roomkey")
		{
			EnableButton(true);
		}
	}
	
	private void HandleVirtualGoodOnVirtualGoodSpent (VirtualGoodsFramework.VirtualGood virtualGood)
	{
		if (virtualGood.id == "roomkey")
		{
			EnableButton(virtualGood.quantity > 0);
		}
	}
	
	private void ObjectInteracted(GameObject gObj)
	{
		if (!room)
		{
			DetermineRoom();
		}
		if (room)
		{
			room.Unlock();
			WaitingRoom.instance.ValidatePatients();
		}
	}
	
	private void EnableButton(bool doEnable)
	{
		isEnabled = doEnable;
		interactable.listenForInteraction = doEnable;
		// Animation 0 is the enabled look and animation 1 the disabled one.
		sprite.PlayAnim(doEnable ? 0 : 1);
	}
}

[RequireComponent(typeof(Data))]
public class Room : MonoBehaviour
{
	public string id;
	public LocalizedTags.Text roomName;
	public bool unlocked = true;
	public bool persistent = false;
	public Hook[] hooks;
	public GameObject[] objectsToDestroyWhenUnlocked;
	public RoomUnlockButton unlockButton;
	public string titleToGive;
	
	public bool supportsRoomPatientEffects = false;
	
	public List<string> roomPatientEffects;
	
	private List<PhysicalObject> objectsInRoom;
	
	private void Start()
	{
		if (unlockButton)
		{
			unlockButton.Room = this;
		}
		foreach (Hook hook in hooks)
		{
			hook.Room = this;
			// A locked room starts with its hooks deactivated until Unlock runs.
			if (!unlocked)
			{
				hook.gameObject.SetActiveRecursively(false);
			}
		}
		if (unlocked)
		{
			foreach (GameObject go in objectsToDestroyWhenUnlocked)
			{
				Destroy(go);
			}
			if (supportsRoomPatientEffects)
			{
				// The effects subscription is made here only for rooms that start unlocked; Unlock
				// adds it for rooms unlocked later.
				Patient.OnPatientPlacedInBed += HandlePatientOnPatientPlacedInBed;
			}
		}
		Bed.OnBedSpawned += HandleBedOnBedSpawned;
		Bed.OnBedRemoved += HandleBedOnBedRemoved;
		Machine.OnMachineSpawned += HandleMachineOnMachineSpawned;
		Machine.OnMachineRemoved += HandleMachineOnMachineRemoved;
	}
	
	private void OnDisable()
	{
		Bed.OnBedSpawned -= HandleBedOnBedSpawned;
		Bed.OnBedRemoved -= HandleBedOnBedRemoved;
		Machine.OnMachineSpawned -= HandleMachineOnMachineSpawned;
		Machine.OnMachineRemoved -= HandleMachineOnMachineRemoved;
		
		if (supportsRoomPatientEffects)
		{
			Patient.OnPatientPlacedInBed -= HandlePatientOnPatientPlacedInBed;
		}
	}
	
	public void Unlock()
	{
		VirtualGoodsFramework.VirtualGood roomKeysItem = VirtualGoodsManager.instance.FindGoodByName("roomkey");
		// Without a room key, Unlock does nothing; when a key is available, it is spent only after
		// the save call.
		if (roomKeysItem != null && roomKeysItem.quantity > 0)
		{
			unlocked = true;
			foreach (GameObject go in objectsToDestroyWhenUnlocked)
			{
				Destroy(go);
			}
			foreach (Hook hook in hooks)
			{
				hook.gameObject.SetActiveRecursively(true);
			}
			HospitalManager mgr = HospitalManager.instance;
			mgr.Save();
			roomKeysItem.Spend(1);
			if (titleToGive != null && titleToGive.Length > 0)
			{
				VirtualGoodsFramework.VirtualGood title = VirtualGoodsManager.instance.FindGoodByName(titleToGive);
				title.Give(1);
			}
			if (supportsRoomPatientEffects)
			{
				Patient.OnPatientPlacedInBed += HandlePatientOnPatientPlacedInBed;
			}
		}
	}
	
	public void DetermineObjectsInRoom()
	{
		// The same list instance is reused, so callers holding ObjectsInRoom see it refilled.
		if (objectsInRoom == null)
		{
			objectsInRoom = new List<PhysicalObject>(8);
		}
		else
		{
			objectsInRoom.Clear();
		}
		foreach (Hook hook in hooks)
		{
			foreach (PhysicalObject obj in hook.GetComponentsInChildren(typeof(PhysicalObject)))
			{
				objectsInRoom.Add(obj);
			}
		}
	}
	
	public List<PhysicalObject> ObjectsInRoom
	{
		get
		{
			// An empty list is treated as not yet built, so a room with no objects rescans on
			// every read.
			if (objectsInRoom == null || objectsInRoom.Count == 0)
			{
				DetermineObjectsInRoom();
			}
			return objectsInRoom;
		}
	}
	
	private void HandleBedOnBedSpawned(Bed bed)
	{
		// Any bed spawned anywhere triggers a rescan one second later, because the event's bed is
		// not checked against this room.
		Invoke("DetermineObjectsInRoom",1f);
	}
	
	private void HandleBedOnBedRemoved(Bed bed)
	{
		Invoke("DetermineObjectsInRoom",1f);
	}
	
	private void HandleMachineOnMachineSpawned(Machine machine)
	{
		Invoke("DetermineObjectsInRoom",1f);
	}
	
	private void HandleMachineOnMachineRemoved(Machine machine)
	{
		Invoke("DetermineObjectsInRoom",1f);
	}
	
	public bool IsAdjacentToEachOther(PhysicalObject obj1, PhysicalObject obj2)
	{
		// Adjacency is checked only through obj1's hook's adjacentTo list, so the result depends
		// on argument order unless those lists are symmetric.
		Hook hook = obj1.Hook;
		foreach (Hook adjacentTo in hook.adjacentTo)
		{
			if (adjacentTo == obj2.Hook)
			{
				return true;
			}
		}
		return false;
	}
	
	private void HandlePatientOnPatientPlacedInBed(Patient patient, Bed bed)
	{
		bool foundItem = false;
		// The bed counts as being in this room when its object is among the cached objects; each
		// listed effect name is then attached and applied in order.
		foreach (PhysicalObject po in ObjectsInRoom)
		{
			if (po.gameObject == bed.gameObject)
			{
				foundItem = true;
				break;
			}
		}
		if (foundItem)
		{
			foreach (string patientEffect in roomPatientEffects)
			{
				RoomPatientEffect effect = RoomPatientEffect.Attach(patient,id,patientEffect);
				effect.Apply();				
			}
		}
	}
}
