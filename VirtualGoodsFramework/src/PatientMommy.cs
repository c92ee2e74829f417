/*
 * Handles a pregnant patient through patient messages. A picked-up machine prescription becomes a
 * cure for the bed at once. A temporal event on a checked-on mother starts repeating dialog for
 * her and for the doctor. The cure stops that dialog and puts a crying baby in the first empty
 * baby bed. Healing and discharge find baby beds linked to this mother by reference, to make the
 * baby laugh or to clear the bed.
 */
using UnityEngine;
using System.Collections;
using static LocalizedTags;

public class PatientMommy : MonoBehaviour
{
	public LocalizedTags.Text[] onBeingDeliveredDialog;
	public LocalizedTags.Text[] onDoctorDeliveringDialog;
	public Vector3 babySpawnOffset = Vector3.zero;
    public float deliveredDialogTime = 2;
	public float deliveringDialogTime = 3.5f;
	
    GameObject babyPrefab;
    Patient mommy;
	
    void Awake ()
	{
        babyPrefab = PrefabManager.instance.Find("baby");
        mommy = GetComponent<Patient>();
	}

    void OnDoctorPickedUpMachinePrescription(PocketableItem prescription)
    {
        // The prescription is copied, retyped as a Cure and applied to its own bed immediately, so
        // no separate cure delivery follows. The prescription is then cleared and every computer
        // stops pulsing.
        Bed bed = prescription.bed;

        PocketableItem cure = prescription.Copy();
        cure.type = PocketableItem.TypeEnum.Cure;

        // The occupant is set to CheckedOn before the bed receives the cure.
        bed.Occupant.State = Patient.StateEnum.CheckedOn;
        bed.OnGivenCure(cure);
        Doctor.instance.ClearPrescriptionsFor(bed);

        // decrease pulsations
        foreach (Computer computer in Computer.Computers)
        {
            computer.StopPulsate();
        }
    }

    void BeingDeliveredDialog()
    {
        // The integer Random.Range excludes its upper bound, so the index runs from 0 to Length-1.
        mommy.Say(onBeingDeliveredDialog[Random.Range(0, onBeingDeliveredDialog.Length)]);
    }
	
	void DoctorDeliveringDialog()
    {
        Doctor.instance.Say(onDoctorDeliveringDialog[Random.Range(0, onDoctorDeliveringDialog.Length)]); 
    }

    void OnTemporalEventBegin(float time)
    {
        if (mommy.State == Patient.StateEnum.CheckedOn)
        {
            // Dialog starts only if the mother is CheckedOn when the event begins. With the
            // defaults, the mother speaks every 2s and the doctor every 3.5s until
            // OnPatientGivenCure cancels both.
            this.InvokeRepeating("BeingDeliveredDialog", deliveredDialogTime, deliveredDialogTime);
			this.InvokeRepeating("DoctorDeliveringDialog", deliveringDialogTime, deliveringDialogTime);
        }
    }	
    void OnPatientGivenCure(Patient mommy)
    {
		
		this.CancelInvoke("BeingDeliveredDialog");
		this.CancelInvoke("DoctorDeliveringDialog");
        // spawn baby
        GameObject[] babyBeds = GameObject.FindGameObjectsWithTag("BabyBed");
        BabyBed babyBed;
        Baby baby = null;
        // Baby beds are looked up by tag on every cure. The first empty one in the returned order
        // gets the baby; if none is empty, no baby is spawned.
        foreach (GameObject bbGo in babyBeds)
        {
            // give baby to bed
            babyBed = bbGo.GetComponent<BabyBed>();
            if (babyBed.IsEmtpy)
            {
                GameObject babyGo = GameObject.Instantiate(babyPrefab, bbGo.transform.position + babySpawnOffset, Quaternion.identity) as GameObject;
                babyGo.transform.parent = bbGo.transform; // parent the go for animation
                baby = babyGo.GetComponent<Baby>();
                babyBed.Baby = baby;
                // Linking the bed to this mother lets discharge and healing find the baby later.
                babyBed.Mommy = mommy;
                baby.cry.Play();

                break;
            }
        }
    }

    void OnPatientDischarged(Patient mommy)
    {
        BabyBed babyBed;
        // Every baby bed linked to this mother is cleared when she is discharged.
        foreach (GameObject bbGo in GameObject.FindGameObjectsWithTag("BabyBed"))
        {
            babyBed = bbGo.GetComponent<BabyBed>();
            if (babyBed.Mommy == mommy)
                babyBed.Clear();
        }
    }

    void OnPatientHealed(Patient mommy)
    {
        BabyBed babyBed;
        foreach (GameObject bbGo in GameObject.FindGameObjectsWithTag("BabyBed"))
        {
            babyBed = bbGo.GetComponent<BabyBed>();
            if (babyBed.Mommy == mommy)
            {
                // The laugh plays after a random delay of up to one second, while the sprite
                // switches to animation 1 immediately.
                StartCoroutine(PlayBabyLaugh(babyBed));
                (babyBed.Baby.gameObject.GetComponent<PackedSprite>()).PlayAnim(1);
            }
        }
    }

    IEnumerator PlayBabyLaugh(BabyBed babyBed)
    {
        yield return new WaitForSeconds(Random.Range(0, 1.0f));
        babyBed.Baby.laugh.Play();
    }
}
