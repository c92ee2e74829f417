/*
 * Represents a waiting-room chair that holds at most one patient and periodically tries to spawn
 * one. It also handles the player selecting a patient to move to a bed. One static field tracks
 * the selected chair across all chairs. Selecting pulses the empty active beds and, if the patient
 * can be denied, the exit sign; selecting the same chair again clears the selection. Static events
 * announce spawning, removal, selection and patients leaving the chair. SetUp must provide the
 * waiting room before Enable or spawning, because both read its poll times and ratio.
 */
using UnityEngine;

public class Chair : PhysicalObject
{

    public delegate void ChairEventHandler(Chair chair);
    public delegate void ChairPatientEventHandler(Chair chair, Patient patient);


    public static event ChairEventHandler OnChairSelected;
    public static event ChairEventHandler OnChairDeselected;
    public static event ChairEventHandler OnChairSpawned;
    public static event ChairEventHandler OnChairRemoved;
    public static event ChairEventHandler OnChairUnableToSpawnPatient;
    public static event ChairPatientEventHandler OnPatientRemovedFromChair;

    public Transform patientHook;

    public bool isForVip = false;

    private Patient patient;

    private WaitingRoom waitingRoom;

    /// <summary>
    /// Shared by every chair, so at most one chair is selected at a time.
    /// </summary>
    private static Chair currentlySelectedChair;

	private bool inputBlocked = false;
	
	protected override void Awake()
	{
		base.Awake();

		// Without a dedicated hook, seated patients are parented to the chair itself.
		if (patientHook == null)
        {
            patientHook = transform;
        }

        if (Chair.OnChairSpawned != null)
        {
            Chair.OnChairSpawned(this);
        }
    }

    private void OnEnable()
    {
        Patient.OnPatientDied += OnPatientDied;
    }

    private void OnDisable()
    {
        Patient.OnPatientDied -= OnPatientDied;
    }

    public static Chair[] All
    {
        get
        {
            return FindObjectsOfType(typeof(Chair)) as Chair[];
        }
    }

	public override bool IsRemoveable
	{
		get 
		{
			return patient == null;
		}
	}

	public bool InputBlocked
	{
		get
		{
			return inputBlocked;
		}
		set
		{
			inputBlocked = value;
		}
	}

    public override void Remove()
    {
        base.Remove();

        if (Chair.OnChairRemoved != null)
        {
            Chair.OnChairRemoved(this);
        }
    }

    public static Chair CurrentlySelectedChair
    {
        get
        {
            return currentlySelectedChair;
        }
    }

    public static bool HasChairSelected
    {
        get
        {
            return currentlySelectedChair != null;
        }
    }

    public static void ClearCurrentlySelectedChair()
    {
        if (currentlySelectedChair != null)
        {
            currentlySelectedChair.StopPulsate();
            currentlySelectedChair = null;
        }
    }

    public void Enable(bool enable)
    {
        if (enable)
        {
            // The first attempt comes sooner than later ones. With a MinChairPoll of 8, it fires
            // after 2 to 4 seconds, while each later attempt waits between MinChairPoll and
            // MaxChairPoll.
            Invoke("SpawnNewPatient", Random.Range(waitingRoom.MinChairPoll / 4f, waitingRoom.MinChairPoll / 2f));
        }
        else
        {
            CancelInvoke("SpawnNewPatient");
        }
    }

    public void SetUp(WaitingRoom waitingRoom)
    {
        this.waitingRoom = waitingRoom;
    }

    /// <summary>
    /// Compares occupancy with the waiting room's WaitingRatio. Every bed counts toward the total,
    /// active or not, while chairs only add to the patient count. Example: 10 beds, 3 active
    /// patients in beds and 2 live patients in chairs give 5 / 10 = 0.5. With a ratio of 0.6, an
    /// empty chair then spawns a patient.
    /// </summary>
    public void SpawnNewPatient()
    {
        float ratio = waitingRoom.WaitingRatio;

        float numPatientsInHospital = 0;
        float numMaxPatients = 0;
        float numChairsTotal = 0;

        // Count the number of beds that have a patient in them, which isn't dead or healed
        foreach (Bed bed in hm.Beds)
        {
            if (bed.gameObject.active && bed.Occupant != null
            && bed.Occupant.State != Patient.StateEnum.Recovering 
            && bed.Occupant.State != Patient.StateEnum.Dead 
            && bed.Occupant.State != Patient.StateEnum.Healed)
            {
                numPatientsInHospital++;
            }
            numMaxPatients++;
        }

        // Count the number of chairs that have a patient in them, which isn't dead
        foreach (Chair chair in hm.Chairs)
        {
            if (chair.HasPatient && (chair.Patient.State != Patient.StateEnum.Dead))
            {
                numPatientsInHospital++;
            }
            numChairsTotal++;
        }

        // With no beds at all, it reports that it cannot spawn instead of dividing by zero.
        if (numMaxPatients > 0)
        {
            // Figure out how much of the hospital is occupied, and compare that to our setting
            float currentOccupancyRatio = numPatientsInHospital / numMaxPatients;
            // We want the occupancy of the hospital to be less than our target, so continue
            if (currentOccupancyRatio < ratio)
            {
                // see if we already have a patient, because if we do, don't bother creating
                if (patient == null)
                {
                    // spawn a new patient based on the script in the waitingroom (nurse's desk)
                    waitingRoom.SpawnRandomPatient(this);
                }
                else
                {
                    // An occupied chair reports failure only while occupancy is below the ratio;
                    // at or above the ratio nothing is reported.
                    if(Chair.OnChairUnableToSpawnPatient != null)
                    {
                        Chair.OnChairUnableToSpawnPatient(this);
                    }
                }
            }
        }
        else
        {
            if (Chair.OnChairUnableToSpawnPatient != null)
            {
                Chair.OnChairUnableToSpawnPatient(this);
            }
        }

        // Rescheduling follows every attempt, successful or not, as long as autoSpawnPatients is
        // set.
        if (waitingRoom.autoSpawnPatients)
        {
            Invoke("SpawnNewPatient", Random.Range(waitingRoom.MinChairPoll, waitingRoom.MaxChairPoll));
        }
    }

    public Patient Patient
    {
        get
        {
            return patient;
        }
    }

    public bool HasPatient
    {
        get
        {
            return patient != null;
        }
    }

    public void SeatPatient(Patient patient, PatientData data)
    {
        this.patient = patient;
        patient.transform.parent = patientHook;

        Vector3 patientPosition = patient.chairHookOffset;
        // Seat height varies: 2 plus a random value from -1 to 1 is added to the offset's y,
        // placing the patient 1 to 3 units above it.
        patientPosition.y += 2 + Random.Range(-1f, 1f);

        patient.transform.localPosition = patientPosition;
        patient.transform.localScale = patient.chairLocalScale;

        patient.OnSeatedInChair(this, data);
    }

    /// <summary>
    /// The field is cleared before the event is raised, so listeners already see the chair as
    /// empty. Returns the former patient, which may be null.
    /// </summary>
    public Patient RemovePatient()
    {
        Patient tempPatient = patient;
        patient = null;

        if (Chair.OnPatientRemovedFromChair != null)
        {
            Chair.OnPatientRemovedFromChair(this, tempPatient);
        }

        return tempPatient;
    }

    protected override void ObjectInteracted(GameObject gameObject)
    {
		if(inputBlocked)
			return;

		if (waitingRoom.IsAutomatic)
			return;

        if (HasPatient)
        {
            // Tapping a chair with a dead patient removes the patient and destroys its object.
            if (patient.IsDead)
            {
                Patient tempPatient = RemovePatient();
                Destroy(tempPatient.gameObject);

                StopPulsate();
            }
            else
            {
                // A tap on another chair moves the selection here; a tap on the chair that is
                // already selected deselects it.
                if (currentlySelectedChair != this)
                {

                    ClearCurrentlySelectedChair();

                    currentlySelectedChair = this;
                    pulser.Pulsate(0.25f);

                    foreach (Bed bed in hm.Beds)
                    {
                        if (bed.gameObject.active && bed.IsEmpty)
                        {
                            bed.Pulsate();
                        }
                    }

                    ExitSign exitSign = hm.ExitSign;
                    if (exitSign != null)
                    {
						if(patient.canDeny)
						{
                        	exitSign.Pulsate();
						}
                    }

                    if (Chair.OnChairSelected != null)
                    {
                        Chair.OnChairSelected(this);
                    }

                }
                else
                {

                    ClearCurrentlySelectedChair();

                    // Deselection stops pulsing on every empty bed, including inactive ones that
                    // selection never pulsed.
                    foreach (Bed bed in hm.Beds)
                    {
                        if (bed.IsEmpty)
                        {
                            bed.StopPulsate();
                        }
                    }

                    ExitSign exitSign = hm.ExitSign;
                    if (exitSign != null)
                    {
                        exitSign.StopPulsate();
                    }

                    if (Chair.OnChairDeselected != null)
                    {
                        Chair.OnChairDeselected(this);
                    }

                }
            }
        }
    }

    /// <summary>
    /// If this chair's patient dies while the chair is selected, the selection is cleared and empty
    /// beds stop pulsing. The chair then pulses, and a tap on it removes the dead patient.
    /// </summary>
    private void OnPatientDied(Patient patient)
    {
        if (this.patient == patient)
        {
            if (currentlySelectedChair == this)
            {
                ClearCurrentlySelectedChair();

                foreach (Bed bed in FindObjectsOfType(typeof(Bed)))
                {
                    if (bed.IsEmpty)
                    {
                        bed.StopPulsate();
                    }
                }
            }

            Pulsate();
        }
    }

}
