using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Trash count, capacity and the fill animation all live here; day clock events drive spawning and
/// the player's act request drives emptying.
/// </summary>
[RequireComponent(typeof(PackedSprite))]
public class TrashCan : PhysicalObject
{
	public delegate void TrashCanHandler(TrashCan trashCan);
	public static event TrashCanHandler OnTrashCanEmptied;
	
	#region starting point properties and whatnot
	//index of the animation to play when the trash can is emptied
	private const int ANIM_FULL_TO_EMPTY = 4;
	
	//maximum duration of time for trash can to empty upon user interaction
	public float emptyTime = 3f;
	
	//number of points awarded for placing a trash bit
	public int pointAwardForPickup = 25;
	
	//number of coins awarded for emptying trash can
	public int coinAwardForEmpty = 25;
	
	//time to wait before spawning trash
	public float initialDelay = 5f;
	
	//minimum time between trash spawning
	public float minWaitSeconds = 5f;

	//maximum time between trash spawning
	public float maxWaitSeconds = 10f;
	
	//percent chance for trash spawn
	public float chanceToSpawn = 0.75f;
	
	//number of trash bits the can will hold
	public int capacity = 10;
		
	//height above scene objects on which to spawn
	public float yPlaneToSpawn = 5f;

	//minimum range from an object to spawn trash bit
	public float minRangeToSpawn = 96f;
	
	//maximum range from an object to spawn trash bit
	public float maxRangeToSpawn = 192f;
	#endregion
	
	//prefab for trash bit
	public GameObject trashBitPrefab;
	
	//actual / current number of trash bits in the can
	private int amount = 0;
	
	//store reference to the player that calls ActForObject
	private GameObject who;
	
	public bool canPickupBits = true;
	#region animations
	//name of operate animation starting faced east
	public const string ACT_ANIM_OPERATE_E = "operate_e";
	
	//name of operate animation starting faced west
	public const string ACT_ANIM_OPERATE_W = "operate_w";
	#endregion
	
	#region singleton
	//singleton stuff: to allow lazy script coding by allowing the use of TrashCan.instance.whatever
	private static TrashCan _instance;
	public static TrashCan instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof (TrashCan)) as TrashCan;
				if (_instance == null && !warned)
				{
					warned = true;
					Debug.LogWarning("unable to locate Trash in scene");
				}
			}
			return _instance;
		}
	}
	private static bool warned = false;
	#endregion// singleton stuff
	#region unity ovveride methods
	protected override void Awake()
	{
		base.Awake();
		
		//find the trash bit prefab
		trashBitPrefab = PrefabManager.instance.Find("trashbit");
	}
	
	/**
	 * Setup event handlers
	 */
	void OnEnable()
	{
		DayManager.OnDayClockBegan += HandleDayManagerOnDayClockBegan;
		DayManager.OnDayClockEnded += HandleDayManagerOnDayClockEnded;
	}
	
	/**
	 * Remove event handlers to prevent leaking
	 */
	void OnDisable()
	{
		DayManager.OnDayClockBegan -= HandleDayManagerOnDayClockBegan;
		DayManager.OnDayClockEnded -= HandleDayManagerOnDayClockEnded;
	}
	#endregion

	/**
	 * Event Handler: DayManager executes when the day ends
	 * 
	 * Params: dayManager : DayManager : the instance raising the event
	 */	
	void HandleDayManagerOnDayClockEnded (DayManager dayManager)
	{
		//Stop the recursive method calling
		HaltSpawning ();
	}
	
	/**
	 * Event Handler: DayManager executes when the day is underway
	 * 
	 * Params: dayManager : DayManager : the instance raising the event
	 */
	void HandleDayManagerOnDayClockBegan (DayManager dayManager)
	{
		// Sent before spawning resumes so a TrashHealthMonitor on this object can zero its floor
		// count for the new day.
		SendMessage("OnTrashStarted" , SendMessageOptions.DontRequireReceiver);
		//Start up the recurs'n method calls
		ResumeSpawning ();
	}
	
	/**
	 * Terminates recursive loops related to Trash spawning
	 * 
	 */
	public void HaltSpawning ()
	{
		// Cancelling the pending Invoke is enough to stop the loop, because SpawnProcessor only
		// re-arms itself when it runs.
		this.CancelInvoke("SpawnProcessor");
	}
	
	/**
	 * Begins recursive loops related to Trash spawning
	 * 
	 */
	public void ResumeSpawning ()
	{
		// Cancel first so a second day start does not leave two loops running at once.
		this.CancelInvoke("SpawnProcessor");
		this.Invoke("SpawnProcessor", Random.Range(minWaitSeconds, maxWaitSeconds));
	}
	
	/**
	 * Executes a probability check to determine whether trash should spawn or not
	 * 
	 * If we spawned, or if we didn't it will recurse
	 */
	void SpawnProcessor()
	{
		// Random.value is in [0,1], so with chanceToSpawn 0.75 about three of every four ticks
		// spawn; 0 never spawns and 1 or more always does.
		if(Random.value < chanceToSpawn)
		{
			SpawnTrash();
		}
		// Re-arms whether or not a bit spawned, so with the defaults a tick falls every 5 to 10
		// seconds until HaltSpawning.
		this.Invoke("SpawnProcessor", Random.Range(minWaitSeconds, maxWaitSeconds));
	}
	
	//removes all trash bits from the trash can instance
	public void Empty()
	{
		// The count is reset before the reward and events so listeners already see an empty can.
		amount = 0;
		
		int coins = GameManager.instance.AwardCurrency(coinAwardForEmpty, 0f);
		
		PackedSprite sprite = GetComponent(typeof(PackedSprite)) as PackedSprite;
		sprite.PlayAnim(ANIM_FULL_TO_EMPTY);
		
		//---FLOATY FEEDBACK
		FloatyFeedback floaty = FloatyFeedbackManager.instance.SpawnFeedback(	FloatyFeedbackManager.DirectionEnum.Positive,
													FloatyFeedbackManager.TypeEnum.Currency,
													this.gameObject,
													this.gameObject,
													false);
													
		// Unlike AddTrash, the floaty may come back null here and is checked.
		if(floaty != null)
		{
			floaty.SetText(coins.ToString());
			floaty.Power = FloatyFeedback.PowerEnum.Great;
			
		}
		//---------------------
		
		SendMessage("OnTrashEmptied", SendMessageOptions.DontRequireReceiver);
		if(OnTrashCanEmptied != null)
		{
			OnTrashCanEmptied(this);
		}
	}
	
	/**
	 * Determines whether the trash can is full or not
	 * 
	 * Returns: boolean
	 */
	public bool IsFull
	{
		// Exact equality relies on amount never passing capacity, which AddTrash guarantees by
		// refusing when amount is not below capacity.
		get { return amount == capacity; }
	}
	
	/**
	 * Determines whether the trash can is empty or not
	 * 
	 * Returns: boolean
	 */
	public bool IsEmpty
	{
		get { return amount == 0; }
	}
	
	/**
	 * Adds a trash bit to the trash can if there is space
	 * 
	 * Params: <TrashBit>  
	 * 
	 * Returns : booleam that indicates success / failure
	 */
	public bool AddTrash(TrashBit trashBit)
	{
		// Returns false without changing anything once the can holds capacity bits; the caller
		// keeps the bit.
		bool success = amount < capacity;	// determine is the trash is full or not
		if(success)							// if not
		{
			amount++; 						// add trash to trash can
			HospitalManager.instance.Points += pointAwardForPickup;
			
			PackedSprite sprite = GetComponent(typeof(PackedSprite)) as PackedSprite;
			// Animation index is the fill level capped at capacity-1 and below the emptying
			// animation, so from the third bit on the can shows animation 3.
			sprite.PlayAnim(Mathf.Min(Mathf.Min(amount, capacity-1), ANIM_FULL_TO_EMPTY-1));
			
			if(amount == capacity)
				Pulsate();
				
			//---FLOATY FEEDBACK
			FloatyFeedback floaty = FloatyFeedbackManager.instance.SpawnFeedback(	FloatyFeedbackManager.DirectionEnum.Positive,
														FloatyFeedbackManager.TypeEnum.Trash,
														trashBit.gameObject,
														trashBit.gameObject,
														false);
			// The floaty is used without a null check here.
			floaty.SetText(pointAwardForPickup.ToString());
			floaty.Power = FloatyFeedback.PowerEnum.Great;
			floaty.OverrideIcon(FloatyFeedback.PowerEnum.Normal);
			//---------------------
			
			SendMessage("OnTrashAddedSuccessful", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			// The health monitor's floor count is only decremented on success, so a refused bit
			// still counts as on the floor.
			SendMessage("OnTrashAddedFailed", SendMessageOptions.DontRequireReceiver);
		}
		
		return success;
	}
	
	/**
	 * Spawns a trash bit randomly near machines or beds
	 */
	public void SpawnTrash()
	{
		if(!trashBitPrefab) 
		{
			return;	// do not allow spawning if there is no trash bit prefab
		}
		Component thisBox;
		
		// get all beds
		List<Bed> beds = HospitalManager.instance.Beds;
		// Machines are counted in the random pick but only when at least one bed exists.
		List<Machine> machines = HospitalManager.instance.Machines;
		
		//if there are no beds:
		//	- don't attempt to spawn trash
		if(beds.Count > 0)
		{		
			//validate the object is active
			//also validate that the machine is not a pharmacy or a computer
			do{ 
				// One index spans beds then machines: with 3 beds and 4 machines, 0 to 2 pick a
				// bed and 3 to 6 pick machines[index-3].
				int boxIndex = Random.Range(0, beds.Count + machines.Count);
				//find a random box in the list to spawn trash
				if(boxIndex < beds.Count)
				{
					thisBox = beds[boxIndex] as Component;
				} else {
					thisBox = machines[boxIndex-beds.Count] as Component;
				}
				
			}while(!thisBox.gameObject.active || thisBox is Pharmacy || thisBox is Computer);
			//exit loop if the box is active and it is not a pharmacy or computer
			Transform boxTransform = thisBox.transform;
			
			//find a random position near this box to spawn trash
			Vector2 randomOffset2D = 
				Random.insideUnitCircle * Random.Range(minRangeToSpawn,maxRangeToSpawn);
			
			// The offset is in the XZ plane; y is a fixed height with a small jitter of up to 0.1
			// either way.
			Vector3 position = new Vector3(boxTransform.position.x + randomOffset2D.x, 
				yPlaneToSpawn + Random.Range (-0.1f, 0.1f), 
				boxTransform.position.z + randomOffset2D.y);
			
			// instantiate a trash bit
			Instantiate(trashBitPrefab, position, Quaternion.identity);
			// Only counted here, after a bit is actually instantiated, so skipped spawns do not
			// raise the floor count.
			SendMessage("OnTrashSpawned", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	
	/// <summary>
	/// Picks a facing-specific operate animation and falls back to the base choice for other
	/// facings or missing entries.
	/// </summary>
	public override ActAnimation ActAnimation(PathingPad pathingPad, Player who)
	{
		switch(pathingPad.facing)
		{
		case Def.Facing.E:		
			if(actAnimationTable.ContainsKey(ACT_ANIM_OPERATE_E))
			{
				return actAnimationTable[ACT_ANIM_OPERATE_E];
			}
			break;
		case Def.Facing.W:
			if(actAnimationTable.ContainsKey(ACT_ANIM_OPERATE_W))
			{
				return actAnimationTable[ACT_ANIM_OPERATE_W];
			}
			break;
		}
		
		//if the animation lookup fails - return the parent class's 
		return base.ActAnimation(pathingPad, who);
	}
	
	/*
	 * Called when the player hits the operate key while the player is "near" the trash can
	 * 
	 * NOTES: called only after play is in front of the pathing pad for the trash can 
	 * (not just near the trash can)
	 */
	protected override void ActOnObject(GameObject who)
	{
		// Kept so Done can signal the same player, including when Done runs later through Invoke.
		this.who = who;
		
		// A can that is not full completes at once; a full one holds the player for emptyTime
		// before emptying.
		if(!IsFull)
		{
			Done();
		}
		else
		{
			SendMessage("OnTemporalEventBegin", emptyTime, SendMessageOptions.DontRequireReceiver);
			Invoke("Done", emptyTime);
		}
		
		//Calls the pseudo program to start the animation of the player
		base.ActOnObject(who);
	}
	
	/*
	 * Called after ActOnObject is finished about the time the animations
	 * are wrapping up
	 * 
	 * Used to bypass the engine's signaling of the end of animations
	 * 
	 */
	protected override void Done()
	{
		base.Done();						// calls done in PhysicalObject
		// Fullness is checked again when Done runs, so only a can still full at that moment is
		// emptied and paid out.
		if(IsFull) { Empty(); }				// if the trash can is full call .Empty
		who.SendMessage("ActOnObjectComplete", gameObject);	// signals 
	}
}
