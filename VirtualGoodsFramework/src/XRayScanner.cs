/*
 * Animates a scanner arm above a bed. After startDelay it plays the arm's opening animation, and
 * half a second later it enables the component so that Update sweeps the arm along local Z. Stop
 * reverses this: it plays animation 0, disables the sweep after half a second and destroys the
 * object a second later.
 */
using UnityEngine;
using System.Collections;

public class XRayScanner : MonoBehaviour
{
	public float startDelay = 1f;
	public float armSpeed = 1f;
	public Transform arm;
	public float armZMin;
	public float armZMax;
	
	private Bed bed;
	public Bed Bed
	{
		get
		{
			return bed;
		}
		set
		{
			bed = value;
		}
	}
	
	private Vector3 armLocalPosition;
	private float deltaZ;
	
	void Awake()
	{
		armLocalPosition = arm.localPosition;
		deltaZ = armZMax - armZMin;
		StartCoroutine("Run");
	}
	
	private IEnumerator Run()
	{
		yield return new WaitForSeconds(startDelay);
		arm.gameObject.GetComponent<PackedSprite>().PlayAnim(1);
		yield return new WaitForSeconds(0.5f);
		enabled = true;
	}
	
	public void Stop()
	{
		StartCoroutine(_Stop());
	}
	
	private IEnumerator _Stop()
	{
		arm.gameObject.GetComponent<PackedSprite>().PlayAnim(0);
		yield return new WaitForSeconds(0.5f);
		enabled = false;
		yield return new WaitForSeconds(1f);
		Destroy(gameObject);
	}
	
	void Update()
	{
		// PingPong keeps z within [armZMin, armZMax]. For example, with a range of 0 to 10, speed
		// 1 and time 13, z is 7.
		armLocalPosition.z = armZMin + Mathf.PingPong(Time.time * armSpeed, deltaZ);
		arm.localPosition = armLocalPosition;
	}
}
