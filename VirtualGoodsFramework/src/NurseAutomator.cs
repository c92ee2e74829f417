using UnityEngine;
using System.Collections.Generic;
using System;

[RequireComponent(typeof(Nurse))]
public class NurseAutomator : MonoBehaviour
{
	public delegate void NurseAutomatorHandler(bool isPerpetual, int remainingTime);
	
	public static event NurseAutomatorHandler OnNurseAutomatorTimerStart;
	public static event NurseAutomatorHandler OnNurseAutomatorTimerUpdated;
	public static event NurseAutomatorHandler OnNurseAutomatorTimerEnded;

	public float pollTime = 1.0f;
	public int remainingTime;
	
	private bool isAutomating = false;
	private Nurse nurse;
	private DataManager dm;
	private HospitalManager hospitalManager;
	private TrashCan trashCan;
	private bool perpetual = false;
	
	void Awake()
	{
		nurse = GetComponent(typeof(Nurse)) as Nurse;
		hospitalManager = HospitalManager.instance;
		dm = DataManager.instance;
		
		// Start a perpetual automation, if 'isAutomatic' is checked. Otherwise, start the automation
		// if the player has the mechanics entry.
		perpetual = nurse.isAutomatic;
		int mechDurationSeconds = 0;
		string mechData = dm.Player.GetMechanicsData("robot-nurse");
		// The stored mechanics value is remaining seconds as text; an empty string means the
		// player doesn't own the mode.
		if (mechData.Length > 0)
		{
			mechDurationSeconds = Convert.ToInt32(mechData);
		}
		if (perpetual || mechDurationSeconds > 0)
		{
			StartToAutomate(mechDurationSeconds);
		}
	}
	
	TrashCan TrashCan
	{
		get
		{
			if (trashCan == null)
			{
				trashCan = global::TrashCan.instance;
			}
			return trashCan;
		}
	}
	
	void OnEnable()
	{
		DayManager.OnDayClockBegan += HandleDayManagerOnDayClockBegan;
		DayManager.OnDayEnded += HandleDayManagerOnDayEnded;
	}
	
	void OnDisable()
	{
		DayManager.OnDayClockBegan -= HandleDayManagerOnDayClockBegan;
		DayManager.OnDayEnded -= HandleDayManagerOnDayEnded;
	}
	
	/// <summary>
	/// Each new day restarts automation from the stored remaining seconds, so time left carries
	/// over between days.
	/// </summary>
	void HandleDayManagerOnDayClockBegan (DayManager dayManager)
	{
		int mechDurationSeconds = 0;
		string mechData = dm.Player.GetMechanicsData("robot-nurse");
		if (mechData.Length > 0)
		{
			mechDurationSeconds = Convert.ToInt32(mechData);
		}
		if (perpetual || mechDurationSeconds > 0)
		{
			StartToAutomate(mechDurationSeconds);
		}
	}
	
	public bool IsAutomating
	{
		get
		{
			return isAutomating;
		}
	}

	void HandleDayManagerOnDayEnded (DayManager dayManager)
	{
		Halt();
	}
	
	public void Halt()
	{
		CancelInvoke("Automate");
		isAutomating = false;
	}

	/// <summary>
	/// Any running timer raises its end event before restarting, so listeners always see each start
	/// matched by an end.
	/// </summary>
	public void StartToAutomate(int durationSeconds)
	{
		// If there is a timer already, halt it with ended event.
		if (IsInvoking("Automate"))
		{
			if (OnNurseAutomatorTimerEnded != null)
			{
				OnNurseAutomatorTimerEnded(perpetual, 0);
			}
			CancelInvoke("Automate");
		}
		
		Halt();
		isAutomating = true;
		// Perpetual mode keeps the old remainingTime rather than the passed duration.
		if (!perpetual)
		{
			remainingTime = durationSeconds;
		}

		if (OnNurseAutomatorTimerStart != null)
		{
			OnNurseAutomatorTimerStart(perpetual, remainingTime);
		}
		
		InvokeRepeating("Automate", pollTime, pollTime);
	}

	/// <summary>
	/// Outside perpetual mode, one tick takes one unit off remainingTime; with pollTime 1 that is one
	/// second, and the mode ends once it drops below zero.
	/// </summary>
	private void Automate()
	{
		if (!perpetual)
		{
			remainingTime--;
		}
		// See if time is up!
		if (remainingTime < 0)
		{
			Halt();
			if (OnNurseAutomatorTimerEnded != null)
			{
				OnNurseAutomatorTimerEnded(perpetual, remainingTime);
			}
		}
		else
		{
			// Let's see if the automator is free to do something else.
			if (nurse.QueueCount == 0)
			{
				// Evaluate beds.
				EvaluateBeds();
				
				// Evaluate pharmacy.
				EvaluatePharmacy();
				
				// Evaluate trash can
				EvaluateTrashCan();
			}
			
			// Outside perpetual mode, persisted every tick so the remaining time survives a restart.
			if (!perpetual)
			{
				dm.Player.SetMechanicsData("robot-nurse", remainingTime.ToString());
			}
			
			if (OnNurseAutomatorTimerUpdated != null)
			{
				OnNurseAutomatorTimerUpdated(perpetual, remainingTime);
			}
		}
	}

	private bool EvaluateBeds()
	{
		// Let's see if we have any work to do.
		bool scheduled = false;
		if (nurse.QueueIsFull == false)
		{
			List<Bed> beds = hospitalManager.Beds;
			foreach (Bed bed in beds)
			{
				if (nurse.HasBedInActionQueue(bed) == false)
				{
					if (bed.IsDirty || nurse.HasCureFor(bed))
					{
						bool isBedInActionQueue = nurse.PlaceObjectInQueue(bed.gameObject);
						if (isBedInActionQueue)
						{
							// Queued beds stop pulsing, because the robot has already taken them
							// on.
							bed.StopPulsate(true);
						}
						scheduled |= isBedInActionQueue;
					}
				}
			}
		}
		return scheduled;
	}

	private bool NurseHasPharmacyInActionQueue()
	{
		foreach (Pharmacy p in Pharmacy.Pharmacies)
		{
			if (nurse.HasMachineInActionQueue(p))
			{
				return true;
			}
		}
		return false;
	}
	
	private Pharmacy PharmacyWithPreparedCures
	{
		get
		{
			foreach (Pharmacy p in Pharmacy.Pharmacies)
			{
				if (p.HasPreparedCures)
				{
					return p;
				}
			}
			return null;
		}
	}

	private bool EvaluatePharmacy()
	{
		// Rules for determining whether we should attend to this object or not.
		bool scheduled = false;
		// At most one pharmacy trip is queued at any time.
		if (nurse.QueueIsFull == false && !NurseHasPharmacyInActionQueue())
		{
			Pharmacy p = PharmacyWithPreparedCures;
			if (p != null)
			{
				bool isPharmacyInActionQueue = nurse.PlaceObjectInQueue(p.gameObject);
				if (isPharmacyInActionQueue)
				{
					p.StopPulsate();
				}
				scheduled |= isPharmacyInActionQueue;
			}
		}
		return scheduled;
	}
	
	private bool EvaluateTrashCan()
	{
		bool scheduled = false;
		if (TrashCan != null &&
		    nurse.QueueIsFull == false &&
		    TrashCan.IsFull == true &&
		    nurse.HasTrashCanInActionQueue(TrashCan) == false)
		{
			bool isTrashCanInActionQueue = nurse.PlaceObjectInQueue(TrashCan.gameObject);
			if (isTrashCanInActionQueue)
			{
				TrashCan.StopPulsate();
			}
			scheduled |= isTrashCanInActionQueue;
		}
		return scheduled;
	}
}
