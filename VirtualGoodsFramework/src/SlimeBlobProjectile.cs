/*
 * Flies a spinning slime blob from its current spot to a bed, then damages whoever occupies that
 * bed. ProjectToBed stores the bed and starts Project. Project waits two frames, shows and
 * animates the sprite, and moves it level toward the bed for durationToHit seconds. It then plays
 * the hit animation, deals damage and destroys the blob a second later. Two further coroutines
 * turn the occupant into a newly spawned patient type.
 */
using System;
using System.Collections;
using UnityEngine;

public class SlimeBlobProjectile : MonoBehaviour
{
	public float durationToHit = 2f;

	public float spinSpeed = 1f;

	public Vector3 targetOffset;

	public float damage = 0.1f;

	private Bed target;

	public void ProjectToBed(Bed bed)
	{
		this.target = bed;
		base.StartCoroutine(this.Project());
	}

	private IEnumerator Project()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		base.renderer.enabled = true;
		((AutoSpriteBase)base.GetComponent<PackedSprite>()).PlayAnim("fly");
		Transform me = base.transform;
		float y = me.position.y;
		Vector3 toWhere = this.target.transform.position + this.targetOffset;
		// Keeping the blob's own height makes it travel horizontally, so the target offset only
		// shifts X and Z.
		toWhere.y = y;
		float timer = this.durationToHit;
		while (timer > 0f)
		{
			timer -= Time.deltaTime;
			me.Rotate(Vector3.up, Time.deltaTime * this.spinSpeed);
			me.position = Vector3.MoveTowards(me.position, toWhere, this.durationToHit);
			yield return null;
		}
		((AutoSpriteBase)base.GetComponent<PackedSprite>()).PlayAnim("hit");
		if (this.target.Occupant != null)
		{
			this.target.Occupant.canCardiacArrest = false;
			this.target.Occupant.TakeDamage(this.damage, false);
		}
		yield return new WaitForSeconds(1f);
		UnityEngine.Object.Destroy(base.gameObject);
		yield break;
	}

	private IEnumerator ConvertToSlimeBlobPatient()
	{
		// The occupant is parked in Limbo with damage stopped. After a second and one more frame,
		// the spawned patient takes its place with a random health between its starting bounds.
		this.target.Occupant.State = Patient.StateEnum.Limbo;
		this.target.Occupant.StopTakingDamage();
		yield return new WaitForSeconds(1f);
		Patient newPatient = WaitingRoom.instance.SpawnPatientInSpace("slimeblob", false);
		yield return new WaitForEndOfFrame();
		this.target.Occupant.TransformToNewPatient(newPatient);
		newPatient.Health = UnityEngine.Random.Range(newPatient.startingHealthMin, newPatient.startingHealthMax);
		yield break;
	}

	private IEnumerator ConvertToBlobbyZombiePatient()
	{
		this.target.Occupant.State = Patient.StateEnum.Limbo;
		this.target.Occupant.StopTakingDamage();
		yield return new WaitForSeconds(1f);
		Patient newPatient = WaitingRoom.instance.SpawnPatientInSpace("blobbyzombie", false);
		yield return new WaitForEndOfFrame();
		this.target.Occupant.TransformToNewPatient(newPatient);
		newPatient.Health = UnityEngine.Random.Range(newPatient.startingHealthMin, newPatient.startingHealthMax);
		yield break;
	}
}
