/*
 * Advances one chosen Euler angle by speed degrees per second and writes the accumulated vector to
 * the transform every frame.
 */
using UnityEngine;

public class Spinner : MonoBehaviour
{
	public enum Axis
	{
		X, Y, Z
	}
	public Axis axis;
	private Transform tform;
	
	public float speed = 1;
	
	/// <summary>
	/// Starts at zero, so the first Update replaces the object's initial rotation instead of adding
	/// to it.
	/// </summary>
	private Vector3 rotate = Vector3.zero;
	
	private void Awake()
	{
		tform = transform;
	}
	
	private void Update()
	{
		// Switching axis at runtime keeps the angles already built up on the other axes.
		switch(axis)
		{
			case Axis.X:
				rotate.x += Time.deltaTime * speed;
				break;
			case Axis.Y:
				rotate.y += Time.deltaTime * speed;
				break;
			case Axis.Z:
				rotate.z += Time.deltaTime * speed;
				break;
		}
		
		tform.eulerAngles = rotate;
		
	}
	
}
