/*
 * Fills a loading bar by scrolling its material's texture offset from startX toward endX, only
 * ever forward, and moves the doctor arm to match.
 */
using UnityEngine;

public class LoadingScreenProgressBar : MonoBehaviour
{
	public MeshRenderer renderer;
	public Material material;
	public float startX;
	public float endX = 1.0f;
	public LoadingScreenDoctorArm doctorArm;

	private float ttlX;
	private float progress;

	private void Start()
	{
		if ( renderer != null )
		{
			material = renderer.sharedMaterial;
		}

		ttlX = startX - endX;

		material.mainTextureOffset = new Vector2( startX, 0.0f );
		material.mainTextureScale = new Vector2( 0.5f, 1.0f );
	}

	public void SetProgress( float progress )
	{
		if ( progress > this.progress )
		{
			// Progress 0 gives an offset of startX and 1 gives endX; calls with a value not above
			// the stored progress are ignored.
			float x = ttlX*(1.0f-progress) + endX;
			material.mainTextureOffset = new Vector2(x,0.0f);

			// (20120927) store it
			this.progress = progress;

			// (20120927) also move the doctors arm
			if ( doctorArm ) doctorArm.SetProgress( progress );
		}
	}

	private void OnNextLevelLoadingProgressed( float progress )
	{
		SetProgress( progress );
	}
}
