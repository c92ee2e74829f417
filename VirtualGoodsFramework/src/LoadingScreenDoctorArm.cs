/*
 * Moves the arm along local x in step with progress: 0 puts it at startX, 1 at endX and 0.5
 * halfway between.
 */
using UnityEngine;

public class LoadingScreenDoctorArm : MonoBehaviour
{
	public float startX;
	public float endX = 1.0f;

	private float ttlX;

	private void Awake()
	{
		ttlX = endX - startX;
	}

	public void SetProgress( float progress )
	{
		Vector3 pos = transform.localPosition;
		pos.x = ttlX * progress + startX;
		transform.localPosition = pos;
	}
}
