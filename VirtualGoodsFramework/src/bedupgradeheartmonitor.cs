/*
 * Drives a bed's heart-monitor sprite and audio from patient events. Placing a patient starts a
 * repeating health check; discharge or death stops it, and cardiac arrest switches the animation.
 * While the check runs, it toggles between the ok and danger animations as health crosses a
 * threshold. A flag records the current mode, so each animation plays only when the mode changes.
 */
using UnityEngine;

public class BedUpgradeHeartMonitor : MonoBehaviour
{
	public AudioSource audioSource;

    private PackedSprite sprite;
    private Patient patient;
    private bool isWarning = false;
    public float monitorTime = 1f;
    public float healthWarningThreshold = 0.10f;

    private void Awake()
    {
        sprite = GetComponent(typeof(PackedSprite)) as PackedSprite;
    }
    private void OnEnable()
    {
        Patient.OnPatientRevived += HandlePatientOnPatientRevived;
        Patient.OnPatientDied += HandlePatientOnPatientDied;
    }
    private void OnDisable()
    {
        Patient.OnPatientRevived -= HandlePatientOnPatientRevived;
        Patient.OnPatientDied -= HandlePatientOnPatientDied;
    }
    /// <summary>
    /// Any earlier polling is cancelled before the new one starts, so placing patients repeatedly
    /// never stacks two repeating checks.
    /// </summary>
    private void OnPatientPlacedInBedFromBed(Bed bed)
    {
        patient = bed.Occupant;
        isWarning = false;
        CancelInvoke("MonitorPatient");
        InvokeRepeating("MonitorPatient", monitorTime, monitorTime);

        sprite.PlayAnim("run-ok");

		audioSource.Play();
    }
    private void OnPatientDischargedFromBed(Bed bed)
    {
        sprite.PlayAnim("off");

		audioSource.Stop();

        isWarning = false;
        CancelInvoke("MonitorPatient");
    }
    private void OnPatientWentIntoCardiacArrest(Patient patient)
    {
        sprite.PlayAnim("run-cardiacarrest");

		audioSource.Stop();
    }
    /// <summary>
    /// Reacts only to the patient in this bed, and only if that patient still has health above
    /// zero.
    /// </summary>
    private void HandlePatientOnPatientRevived(Patient patient)
    {
        if (this.patient == patient && patient.Health > 0)
        {
            sprite.PlayAnim("run-ok");

			audioSource.Play();

            InvokeRepeating("MonitorPatient", monitorTime, monitorTime);
        }
    }
    private void HandlePatientOnPatientDied(Patient patient)
    {
        if (this.patient == patient)
        {
			audioSource.Stop();

            CancelInvoke("MonitorPatient");
            sprite.PlayAnim("run-dead");
        }
    }

    private void MonitorPatient()
    {
        if (patient)
        {
            if (patient.State != Patient.StateEnum.CardiacArrest)
            {
                // Example with the default threshold of 0.10: health of 0.08 switches to danger
                // once, and the monitor returns to ok only after health rises above 0.10.
                if (!isWarning && patient.Health <= healthWarningThreshold)
                {
                    isWarning = true;
                    sprite.PlayAnim("run-danger");
                }
                else if (isWarning && patient.Health > healthWarningThreshold)
                {
                    sprite.PlayAnim("run-ok");
                    isWarning = false;
                }
            }
            else
            {
                // A patient in cardiac arrest, like a missing patient, ends polling; the revive
                // handler starts it again.
                isWarning = false;
                CancelInvoke("MonitorPatient");
            }
        }
        else
        {
            isWarning = false;
            CancelInvoke("MonitorPatient");
        }
    }

}
