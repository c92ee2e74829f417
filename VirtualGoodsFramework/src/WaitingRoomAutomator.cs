/*
 * Automatically moves the weakest waiting patient from a chair into a random empty bed. It repeats
 * this either indefinitely, when the waiting room is automatic, or for a stored number of seconds.
 * When the room reports it is initialized, the handler reads the remaining time from the
 * "robot-wr" mechanics data and starts two Invoke loops. Timer counts down once per second and
 * saves the count, while Automate runs a transfer every secondsPerCycleMin to secondsPerCycleMax
 * seconds. Halt cancels both loops, and the three static events report when the timer starts,
 * ticks and ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaitingRoomAutomator : MonoBehaviour
{
	private WaitingRoom wr;
	private bool perpetual;
	private bool isAutomating;
	private HospitalManager hm;
	private List<Bed> beds = new List<Bed>(8);
	private Bed selectedBed;
	private Chair selectedChair;
	private DataManager dm;
	
	public delegate void WaitingRoomAutomatorHandler(bool isPerpetual, int remainingTime);
	
	public static event WaitingRoomAutomatorHandler OnWaitingRoomAutomatorTimerStart;
	public static event WaitingRoomAutomatorHandler OnWaitingRoomAutomatorTimerUpdated;
	public static event WaitingRoomAutomatorHandler OnWaitingRoomAutomatorTimerEnded;
	
	public float secondsPerCycleMin = 2.0f;
	public float secondsPerCycleMax = 5.0f;
	
	/// <summary>
	/// Seconds left in timed mode. It reaches -1 at expiry and is not set in perpetual mode.
	/// </summary>
	public int remainingTime;
	void Awake()
	{
		hm = HospitalManager.instance;
		dm = DataManager.instance;
	}
	void OnEnable()
	{
		WaitingRoom.OnWaitingRoomInitialized += HandleWaitingRoomOnWaitingRoomInitialized;
	}

	void OnDisable()
	{
		WaitingRoom.OnWaitingRoomInitialized -= HandleWaitingRoomOnWaitingRoomInitialized;
	}
	
	void HandleWaitingRoomOnWaitingRoomInitialized(WaitingRoom waitingRoom)
	{
		// Unsubscribes at once, so only the first initialization starts automation.
		WaitingRoom.OnWaitingRoomInitialized -= HandleWaitingRoomOnWaitingRoomInitialized;
		wr = waitingRoom;
		perpetual = wr.isAutomatic;
		int durationSeconds = 0;
		// An empty string means no stored time; otherwise the value must parse as an Int32.
		string durationString = dm.Player.GetMechanicsData("robot-wr");
		if(durationString.Length > 0)
		{
			durationSeconds = System.Convert.ToInt32(durationString);
		}
		
		if(perpetual || durationSeconds > 0)
		{
			StartToAutomate(durationSeconds);
		}
	}
	
	public bool IsAutomating
	{
		get
		{
			return isAutomating;
		}
	}
	
	public void Halt()
	{
		CancelInvoke("Automate");
		CancelInvoke("Timer");
		isAutomating = false;
	}
	
	public void StartToAutomate(int durationSeconds)
	{
		// Restarting while a cycle is pending first reports the earlier run as ended with 0 time
		// left.
		if(IsInvoking("Automate"))
		{
			if(OnWaitingRoomAutomatorTimerEnded != null)
			{
				OnWaitingRoomAutomatorTimerEnded(perpetual, 0);
			}
			CancelInvoke("Automate");
		}
		
		Halt();
		isAutomating = true;
		if(!perpetual)
		{
			remainingTime = durationSeconds;
			InvokeRepeating("Timer", 1.0f, 1.0f);
		}
		
		if(OnWaitingRoomAutomatorTimerStart != null)
		{
			OnWaitingRoomAutomatorTimerStart(perpetual, durationSeconds);
		}
		Invoke("Automate", secondsPerCycleMin);
	}
	
	/// <summary>
	/// With a duration of 3, ticks at 1, 2 and 3 s save "2", "1" and "0". The tick at 4 s goes to
	/// -1, halts automation and reports that value.
	/// </summary>
	void Timer()
	{
		remainingTime--;
		if(remainingTime < 0)
		{
			Halt();
			if(OnWaitingRoomAutomatorTimerEnded != null)
			{
				OnWaitingRoomAutomatorTimerEnded(perpetual, remainingTime);
			}

		}
		else
		{
			dm.Player.SetMechanicsData("robot-wr", remainingTime.ToString());
			if(OnWaitingRoomAutomatorTimerUpdated != null)
			{
				OnWaitingRoomAutomatorTimerUpdated(perpetual, remainingTime);
			}
		}
	}
	
	void Automate()
	{
		// This guard only matters if Automate fires after expiry, since Halt already cancels the
		// pending invoke.
		if(remainingTime >= 0 || perpetual)
		{
			SelectEmptyBed();
			SelectFilledChair();
			
			if(selectedBed != null && selectedChair != null)
			{
				Patient patient = selectedChair.RemovePatient();
				selectedBed.ManuallyPlacePatient(patient, true);
				selectedBed = null;
				selectedChair = null;
			}
			
			// Each cycle schedules the next with a random gap, so transfers stay irregular.
			Invoke("Automate", Random.Range(secondsPerCycleMin, secondsPerCycleMax));
		}
	}
	
	void SelectEmptyBed()
	{
		// The current bed is kept while it is still empty. Otherwise one is picked at random from
		// the active empty beds, and none is picked if there are none.
		if(selectedBed == null || !selectedBed.IsEmpty)
		{
			selectedBed = null;
			beds.Clear();
			foreach(Bed bed in hm.Beds)
			{
				if(bed.gameObject.active && bed.IsEmpty)
				{
					beds.Add(bed);
				}
			}
			if(beds.Count > 0)
			{
				selectedBed = beds[Random.Range(0, beds.Count)];
			}
		}
	}
	
	void SelectFilledChair()
	{
		// A chair is chosen again on every cycle, whether or not the current one still holds a
		// patient.
		selectedChair = null;
		// Starting at 1.0 means a patient whose Health is 1.0 or more is never chosen; the lowest
		// health below that wins.
		float health = 1.0f;
		Patient patient;
		
		foreach(Chair chair in hm.Chairs)
		{
			patient = chair.Patient;
			if(patient != null)
			{
				// A dead patient is cleared out of its chair and destroyed while the chairs are
				// scanned.
				if(patient.IsDead)
				{
					chair.RemovePatient();
					chair.StopPulsate();
					Destroy(patient.gameObject);
				}
				else if(patient.Health < health)
				{
					health = patient.Health;
					selectedChair = patient.Chair;
				}
			}
		}
		
	}

	public void Annihilate()
	{
		// Listeners get the end event even if time remains; afterwards only this component is
		// destroyed, not its GameObject.
		Halt();
		if(OnWaitingRoomAutomatorTimerEnded != null)
		{
			OnWaitingRoomAutomatorTimerEnded(perpetual, remainingTime);
		}
		Destroy(this);
	}
}
