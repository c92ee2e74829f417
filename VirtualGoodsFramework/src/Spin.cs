/*
 * Rotates a transform, itself by default, about Y by speed degrees per second. It keeps the angle
 * in cache rather than reading eulerAngles back each frame.
 */
using UnityEngine;

public class Spin : MonoBehaviour
{
	public Transform transformToSpin;
	
	public float speed = 1;

	private Vector3 cache;
	
	private void Awake()
	{
		if(transformToSpin == null)
		{
			transformToSpin = transform;
		}
		
		cache = transformToSpin.eulerAngles;
	}
	
	private void Update()
	{
		cache.y += Time.deltaTime * speed;
		transformToSpin.eulerAngles = cache;
	}
}
