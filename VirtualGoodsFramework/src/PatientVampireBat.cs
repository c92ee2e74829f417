/*
 * Moves a bat sprite through two coroutine sequences. AttackBed flies it above a bed, strikes the
 * bed's occupant up to numAttacks times, then calls FlyAway. FlyAway flies it to a random far
 * point, fades it out and destroys its object. Both flights first snap the height to 100 and stop
 * after four seconds even if the target is not reached.
 */
using UnityEngine;
using System.Collections;

public class PatientVampireBat : MonoBehaviour
{
	public int numAttacks = 3;
	public float damagePerAttack = 0.1f;
	
	public void FlyAway()
	{
		// The horizontal offset comes from a random unit vector scaled by 256 to 512, so the bat
		// leaves on a random bearing at height 100.
		Vector3 randomOffset = Random.onUnitSphere;
		randomOffset *= Random.Range(256f,512f);
		Vector3 destination = transform.position;
		destination.x += randomOffset.x;
		destination.y = 100;
		destination.z += randomOffset.y;
		StartCoroutine(FlyTo(destination));
	}
	
	private IEnumerator FlyTo(Vector3 to)
	{
		Transform tr = transform;
		Vector3 nowAt = tr.position;
		nowAt.y = 100;
		tr.position = nowAt;
		float timer = 4;
		// Each frame moves the bat at most 4 units, not scaled by frame time, and the 4-second
		// timer ends the flight even if the bat is more than 1 unit away.
		while (timer > 0 && Vector3.Distance(tr.position,to) > 1)
		{
			timer -= Time.deltaTime;
			tr.position = Vector3.MoveTowards(tr.position,to,4f);
			yield return null;
		}
		FadeSprite.Do(GetComponent<PackedSprite>(),EZAnimation.ANIM_MODE.To,new Color(1,1,1,0),new EZAnimation.Interpolator(EZAnimation.linear),0.5f);
		yield return new WaitForSeconds(1);
		Destroy(gameObject);
	}
	
	public void AttackBed(Bed bed)
	{
		StartCoroutine(FlyToBedAndAttack(bed));
	}
	
	private IEnumerator FlyToBedAndAttack(Bed bed)
	{
		Vector3 to = bed.transform.position + new Vector3(0,0,30);
		to.y = 100;
		Transform tr = transform;
		Vector3 nowAt = tr.position;
		nowAt.y = 100;
		tr.position = nowAt;
		float timer = 4;
		while (timer > 0 && Vector3.Distance(tr.position,to) > 1)
		{
			timer -= Time.deltaTime;
			tr.position = Vector3.MoveTowards(tr.position,to,4f);
			yield return null;
		}
		
		int i = 0;
		while (i < numAttacks)
		{
			AnimatePosition.Do(gameObject,EZAnimation.ANIM_MODE.To,tr.position+new Vector3(0,0,20),new EZAnimation.Interpolator(EZAnimation.bounceIn), 0.25f);
			yield return new WaitForSeconds(0.25f);
			if (bed.Occupant != null && !bed.Occupant.IsDead)
			{
				bed.Occupant.TakeDamage(damagePerAttack,true);
			}
			AnimatePosition.Do(gameObject,EZAnimation.ANIM_MODE.To,tr.position+new Vector3(0,0,-20),new EZAnimation.Interpolator(EZAnimation.bounceIn), 0.25f);
			
			yield return new WaitForSeconds(2);
			// Attacks stop early once the bed is empty or its occupant is dead or in cardiac
			// arrest, but FlyAway still runs afterwards.
			if (bed.Occupant == null || (bed.Occupant.IsDead || bed.Occupant.State == Patient.StateEnum.CardiacArrest))
			{
				break;
			}
			++i;
		}
		FlyAway();
	}
}
