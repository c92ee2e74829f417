/*
 * Animates a charge bar by sliding the progress material's texture offset toward 0.5 over a timed
 * run. Awake hides the frame and bar and disables the component, so Update runs only between
 * StartProgress and Cancel. A start during a run is ignored unless permitProgressInterrupt is set.
 */
using UnityEngine;

public class ChargeProgressBar : MonoBehaviour {
	
	public	bool		permitProgressInterrupt = false;
	public	MeshRenderer	frameRenderer;
	public	MeshRenderer	progressBarRenderer;
	
	private Material	progressBarMaterial = null;
	
	public float updateRate = 0.1f;
	private Vector2 offset = Vector2.zero;
	
	private float duration = 0.0f;
	private float	timer = 0.0f;
	
	void Awake()
	{
		if(progressBarRenderer != null)
		{
			progressBarMaterial = progressBarRenderer.material;
			frameRenderer.enabled = false;
			progressBarRenderer.enabled = false;
			
			enabled = false;
		}
	}
	
	public void StartProgress(float duration)
	{
		if(permitProgressInterrupt == true || enabled == false)
		{
			// The timer starts at the raw duration while the divisor gets 0.5 added. With 2
			// seconds, the first offset is (1 - 2/2.5)/2 = 0.1, not 0.
			this.duration = duration + 0.5f;
			timer = duration;
			
			offset.x = 0.0f;
			progressBarMaterial.mainTextureOffset = offset;
			
			frameRenderer.enabled = true;
			progressBarRenderer.enabled = true;		
			enabled = true;
		}
	}
	
	public void Cancel()
	{
		frameRenderer.enabled = false;
		progressBarRenderer.enabled = false;	
		enabled = false;
	}
	
	void Update()
	{
		// update display
		if(timer <= 0.0f)
		{
			offset.x = 0.5f; // fill bar
			Cancel();
		}
		else if(timer > 0.0f)
		{
			offset.x = (1.0f - (timer / duration)) / 2.0f; // scaled from 0.0 up to 0.5
		}
		
		progressBarMaterial.mainTextureOffset = offset;
		
		// update timer
		timer -= Time.deltaTime;
	}
}
