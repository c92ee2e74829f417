/*
 * Runs the cardiac-arrest sequence for a bed. When the bed's patient arrests, it starts a timed
 * event, flat-line audio and a timeout that revives the patient. Interacting during the arrest
 * heals by a fixed amount when no defibrillator is known. With a defibrillator, it cancels the
 * timeout, shocks the patient and revives them at once. The defibrillator reference is kept
 * current by searching the bed's room after initialization and by watching machines being spawned
 * and removed.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Bed))]
public class CardiacArrestController : MonoBehaviour
{
    public AudioSource flatLineAudioSource;

    private Bed bed;
    private Patient patient;
    
    private DefibrillatorMachine defibrillator;

    private void Awake()
    {
        HookManager.OnInitialized += HandleHookManagerOnInitialized;
        bed = GetComponent(typeof(Bed)) as Bed;

        if (flatLineAudioSource)
        {
            flatLineAudioSource.pitch = Random.Range(0.95f, 1.05f);
        }
    }

    private void Start()
    {
        Machine.OnMachineSpawned += HandleMachineOnMachineSpawned;
        Machine.OnMachineRemoved += HandleMachineOnMachineRemoved;
    }

    private void OnDestroy()
    {
        Machine.OnMachineSpawned -= HandleMachineOnMachineSpawned;
        Machine.OnMachineRemoved -= HandleMachineOnMachineRemoved;
        HookManager.OnInitialized -= HandleHookManagerOnInitialized;
    }

    private void HandleHookManagerOnInitialized()
    {
        // let's unhook anyways. this should only really happen for the beginning.
        HookManager.OnInitialized -= HandleHookManagerOnInitialized;
        
        // search for the defib in the room if the hospital is now running
        FindDefibrillator();
    }

    private void HandleMachineOnMachineSpawned(Machine machine)
    {
        StartCoroutine(CheckIfSpawnedMachineIsADefibrillator(machine));
    }

    /// <summary>
    /// The check runs one second after the spawn event, so it reads the machine's room and id as
    /// they stand at that point.
    /// </summary>
    private IEnumerator CheckIfSpawnedMachineIsADefibrillator(Machine machine)
    {
        yield return new WaitForSeconds(1f);
        
        if (machine.Room == bed.Room && machine.id == "defibrillator")
        {
            defibrillator = (DefibrillatorMachine)machine;
        }
    }

    private void HandleMachineOnMachineRemoved(Machine machine)
    {
        // Only losing the tracked defibrillator triggers a new room search, which may find another
        // one or leave the field null.
        if (machine == defibrillator)
        {
            defibrillator = null;
            FindDefibrillator();
        }
    }

    private void FindDefibrillator()
    {
        if (bed.Room != null)
        {
            foreach (PhysicalObject o in bed.Room.ObjectsInRoom)
            {
                if (o is Machine && o.Room == bed.Room)
                {
                    Machine machine = (Machine)o;
                    if (machine.id == "defibrillator")
                    {
                        defibrillator = (DefibrillatorMachine)machine;
                        break;
                    }
                }
            }
        }
    }

    private void OnPatientWentIntoCardiacArrest(Patient patient)
    {
        this.patient = patient;
        
        // The temporal event and the timeout both use the patient's cardiacArrestTime. With 5
        // seconds, the patient is revived 5 seconds later unless a shock cancels the timeout
        // first.
        float cardiacArrestTime = patient.cardiacArrestTime;
        SendMessage("OnTemporalEventBegin", cardiacArrestTime);
        Invoke("CardiacArrestGameOver", cardiacArrestTime);

        PlayFlatLineAudio();

        //Set the bed to flatline
        bed.StopPulsate(true);
    }

	/// <summary>
	/// Revives the patient, stops the flat line and briefly blocks input on the bed.
	/// </summary>
	private void CardiacArrestGameOver()
	{
		patient.ReviveFromCardiacArrest();

		StopFlatLineAudio();
        StartCoroutine(MaskBedInputTemporarily());
	}

	/// <summary>
	/// Interaction on the patient's bed is switched off for one second, so a tap right after
	/// revival does not start a new interaction.
	/// </summary>
	private IEnumerator MaskBedInputTemporarily()
	{
        patient.Bed.GetComponent<InteractableObject>().listenForInteraction = false;

        yield return new WaitForSeconds(1.0f);

        patient.Bed.GetComponent<InteractableObject>().listenForInteraction = true;
	}

	private void PlayFlatLineAudio()
	{
		if (flatLineAudioSource && !flatLineAudioSource.isPlaying)
		{
			flatLineAudioSource.Play();
		}
	}

	private void StopFlatLineAudio()
	{
		if (flatLineAudioSource)
		{
			flatLineAudioSource.Stop();
		}
	}

    private void OnCardiacArrestInteraction(Patient patient)
    {
        if (defibrillator == null)
        {
            patient.Health += patient.cardiacArrestHealAmount;
        }
        else
        {
            // The timed event is cancelled and the pending timeout removed before reviving
            // directly, so the revival does not happen a second time.
            SendMessage("OnTemporalEventCancelled");
            CancelInvoke("CardiacArrestGameOver");

            defibrillator.Shock(patient);
            
            CardiacArrestGameOver();
        }
    }

}
