/*
 * Runs the in-game day clock and announces its stages through static events. Once the waiting room
 * reports initialization, StartNewDay either starts a one-second repeating Tick or, while the
 * hospital has no chairs or no beds, waits in a coroutine that prompts the player until both
 * exist. Tick counts elapsed seconds, plays countdown warnings and calls EndDay when secondsPerDay
 * is reached. EndDay then listens for beds being cleaned and chairs emptying, and OnDayEnded fires
 * only once the center is empty and floating feedback has drained.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (WaitingRoom))]
public class DayManager : MonoBehaviour{
    public delegate void DayManagerEventHandler(DayManager dayManager);
    public static event DayManagerEventHandler OnDayManagerInitialized;
    public static event DayManagerEventHandler OnDayClockBegan;
    public static event DayManagerEventHandler OnDayClockEnded;
    public static event DayManagerEventHandler OnDayClockSet;
    public static event DayManagerEventHandler OnDayClockSecondTick;
    public static event DayManagerEventHandler OnDayClockMinuteTick;
    public static event DayManagerEventHandler OnDayEnded;

    public bool autoSpawnPatients = true;
    public int secondsPerDay = 300;
	
	public AudioSource warning30Seconds;
	public AudioSource warning15Seconds;
	public AudioSource warning5Seconds;

    private WaitingRoom waitingRoom;
    
    /// <summary>
    /// Seconds elapsed since the clock started; EndDay resets it to 0, and the RemaingSeconds
    /// setter can move it forward or back.
    /// </summary>
    private int ttlSeconds;
    /// <summary>
    /// Seconds within the current minute, 0 to 59 between ticks; reaching 60 fires the minute event
    /// and wraps back to 0.
    /// </summary>
    private int second;
    private bool dayIsOver;
    private bool dontCheckIfCenterIsEmpty;
    private bool countsUp;
    
    private static DayManager _instance;
    /// <summary>
    /// Shared across lookups so the missing-manager warning is logged only the first time a lookup
    /// fails.
    /// </summary>
    private static bool warned;

    private bool dayIsPaused;
    public static DayManager instance
    {
        get
        { 
            // Lazily finds the scene's DayManager and caches it; when none exists null is returned
            // rather than thrown, and the next call searches again.
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(DayManager)) as DayManager;
                
                if (_instance == null && !warned)
                {
                    warned = true;
                    
                    Debug.LogWarning("unable to locate DayManager in scene");
                }
            }
            return _instance;
        }
    }
    
    void OnEnable()
    {
        WaitingRoom.OnWaitingRoomInitialized += HandleWaitingRoomOnWaitingRoomInitialized;
    }
    
    void OnDisable()
    {
        WaitingRoom.OnWaitingRoomInitialized -= HandleWaitingRoomOnWaitingRoomInitialized;
        
        // if this manager is throw away, then these handlers haven't gotten removed in EndTheDay
        Bed.OnBedCleaned -= HandleBedOnBedCleaned;
        Chair.OnPatientRemovedFromChair -= HandleChairOnPatientRemovedFromChair;    
    }
    
    public bool DontCheckIfCenterIsEmpty { get { return dontCheckIfCenterIsEmpty; } set { dontCheckIfCenterIsEmpty = value; } }
    public bool CountsUp { get { return countsUp; } set { countsUp = value; } }
    /// <summary>
    /// Ticks at which this equals 30, 15 or 5 play the warnings; in counting-up mode it is
    /// int.MaxValue, so none of them plays. Example: secondsPerDay 300 and ttlSeconds 270 give 30.
    /// </summary>
    public int RemainingSeconds { get { return countsUp ? int.MaxValue : secondsPerDay - ttlSeconds; } }
    
    void HandleWaitingRoomOnWaitingRoomInitialized (WaitingRoom waitingRoom)
    {
        // EndDay disables this stored waiting room, so the day should not be ended before this
        // handler has run.
        this.waitingRoom = waitingRoom;
        
        if (OnDayManagerInitialized != null) OnDayManagerInitialized(this);
    }
    
    public void StartNewDay()
    {
        if (Application.isEditor) Debug.Log("DayManager -> StartNewDay");
        dayIsOver = false;
        // Drops end-of-day listeners left by a previous EndDay and any running Tick or retry
        // coroutine, so a repeated call never double-counts seconds.
        Bed.OnBedCleaned -= HandleBedOnBedCleaned;
        Chair.OnPatientRemovedFromChair -= HandleChairOnPatientRemovedFromChair;
        CancelInvoke("Tick");
        StopCoroutine("KeepTryingToStartNewDay");
        ttlSeconds = 0;
        second = 0;
        HospitalManager hospitalManager = HospitalManager.instance;
        if (hospitalManager.Chairs.Count == 0 || hospitalManager.Beds.Count == 0)
        {
            // Started by name so the StopCoroutine call above can cancel it on the next
            // StartNewDay.
            StartCoroutine("KeepTryingToStartNewDay");
        }
        else
        {
            InvokeRepeating("Tick", 1f, 1f);
            if (OnDayClockBegan != null) OnDayClockBegan(this);
        }
    }
    
    IEnumerator KeepTryingToStartNewDay()
    {
        GameObject placementButtonGO = GameObject.FindGameObjectWithTag("Button-Placement");
        TransformScalePulser pulser = placementButtonGO.GetComponent<TransformScalePulser>();
        pulser.Pulsate();
        int cnt = 0;
        HospitalManager hm = HospitalManager.instance;
        // Polls once a second; cnt values 0, 10, 20 and so on make the nurse repeat the prompt
        // every ten seconds, starting immediately.
        while (hm.Chairs.Count == 0 || hm.Beds.Count == 0)
        {
            if (cnt % 10 == 0) Nurse.instance.Say(LocalizedTags.Text.T_SAY_NURSE_NEEDCHAIRSBEDS, 3);
            cnt++;
            yield return new WaitForSeconds(1);
        }
        InvokeRepeating("Tick", 1f, 1f);
        if (OnDayClockBegan != null) OnDayClockBegan(this);
    }
    
    /// <summary>
    /// Setting either value cancels the Tick and nothing here restarts it, so resuming is left to
    /// StartNewDay or the RemaingSeconds setter.
    /// </summary>
    public bool DayIsPaused { get { return dayIsPaused; } set { CancelInvoke("Tick"); dayIsPaused = value; } }
    
    public void StopClock()
    {
        CancelInvoke("Tick");
    }
    
    public void EndDay()
    {
        // Set before the handlers are attached, because CheckIfHealingCenterIsEmpty does nothing
        // unless it is true.
        dayIsOver = true;
        CancelInvoke("Tick");
        ttlSeconds = 0;
        second = 0;
        waitingRoom.Enable(false);
        if (OnDayClockEnded != null) OnDayClockEnded(this);
        Bed.OnBedCleaned += HandleBedOnBedCleaned;
        Chair.OnPatientRemovedFromChair += HandleChairOnPatientRemovedFromChair;
    }

    /// <summary>
    /// Reports false while paused, even after EndDay has run.
    /// </summary>
    public bool DayIsOver { get { return !dayIsPaused && dayIsOver; } }
    
    void Tick()
    {
        ttlSeconds++;
        second++;
        if (OnDayClockSecondTick != null) OnDayClockSecondTick(this);
        if (second == 60)
        {
            second = 0;
            if (OnDayClockMinuteTick != null) OnDayClockMinuteTick(this);
        }
		// Computed after ttlSeconds is incremented, so with secondsPerDay 300 the 30-second
		// warning plays on the 270th tick.
		int rem = RemainingSeconds;
		                  
        switch(rem)
        {
        
            case 30:
                warning30Seconds.Play();;
            break;
        
            case 15:
                warning15Seconds.Play();
            break;
        
            case 5:
                warning5Seconds.Play();
            break;
        
        }
        
        // The center is checked right away as well, because if it is already empty no bed or chair
        // event will arrive to trigger the check.
        if (!countsUp && ttlSeconds == secondsPerDay)
        {
            EndDay();
            CheckIfHealingCenterIsEmpty();
        }
    }
    
    public int TotalSeconds { get { return ttlSeconds; } }
    
    public int RemaingSeconds
    { 
        set
        {
            StopClock();
            // Stores remaining time as elapsed time: with secondsPerDay 300, setting 60 makes
            // ttlSeconds 240, so the day ends after 60 more ticks. The clock restarts even if it
            // was paused or stopped.
            ttlSeconds = secondsPerDay - value;
            second = 0;
            if (OnDayClockSet != null) OnDayClockSet(this);
            InvokeRepeating("Tick", 1f, 1f);
        }
    }

    void HandleBedOnBedCleaned (Bed bed)
    {
        CheckIfHealingCenterIsEmpty();
    }
    
    void HandleChairOnPatientRemovedFromChair (Chair chair, Patient patient)
    {
        CheckIfHealingCenterIsEmpty();
    }
    
    void CheckIfHealingCenterIsEmpty()
    {
        // Bed and chair events call this after EndDay; the day ends only once every non-VIP bed
        // occupant is gone, no bed is dirty and every chair is empty. VIP occupants do not hold
        // the day open.
        if (dayIsOver)
        {
            if (!dontCheckIfCenterIsEmpty)
            {
                foreach(Bed b in FindObjectsOfType(typeof(Bed)))
                {
                    if (b.Occupant != null && !b.Occupant.isVip)
                    {
                        return;
                    }
                    if (b.IsDirty)
                    {
                        return;
                    }
                }
                foreach(Chair c in FindObjectsOfType(typeof(Chair)))
                {
                    if (c.Patient != null)
                    {
                        return;
                    }
                }
                // Unsubscribes before starting the coroutine so later bed or chair events cannot
                // start a second one and fire OnDayEnded twice.
                Bed.OnBedCleaned -= HandleBedOnBedCleaned;
                Chair.OnPatientRemovedFromChair -= HandleChairOnPatientRemovedFromChair;
                StartCoroutine(OfficiallyEndTheDay(1f));
            }
        }
    }
    
    /// <summary>
    /// Parameterless overload that fires OnDayEnded at once, without the delay or the feedback
    /// wait.
    /// </summary>
    void OfficiallyEndTheDay()
    {
        if (OnDayEnded != null) OnDayEnded(this);
    }
    
    IEnumerator OfficiallyEndTheDay(float delay)
    {
        // Waits the given delay, then polls every quarter second until the floating-feedback queue
        // is empty, so OnDayEnded follows any feedback still showing.
        if (delay > 0) yield return new WaitForSeconds(delay);
        
        FloatyFeedbackManager ffm = FloatyFeedbackManager.instance;
        
        while (!ffm.QueueIsEmpty)
        {
            yield return new WaitForSeconds(0.25f);
        }
        
        if (OnDayEnded != null) OnDayEnded(this);
    }
}
