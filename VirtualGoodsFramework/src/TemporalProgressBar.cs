/*
 * Shows a bar that empties over a given duration by moving the texture offset of its own material
 * instance. When finished or cancelled, it hides both renderers and disables itself, which stops
 * Update.
 */
using UnityEngine;

public class TemporalProgressBar : MonoBehaviour
{
	public MeshRenderer frameRenderer;
	public MeshRenderer progressBarRenderer;
	public bool permitProgressInterrupt;
	private Material progressBarMaterial;
	private float duration;
	private float timer;
	private Vector2 offset = Vector2.zero;
	public float updateRate = 0.1f;

	void Awake ()
	{
		if (progressBarRenderer != null) {
			progressBarMaterial = progressBarRenderer.material;
			frameRenderer.enabled = false;
			progressBarRenderer.enabled = false;
			enabled = false;
		}
	}

	public void StartProgress (float duration)
	{
		// A running bar ignores new starts unless permitProgressInterrupt is set, in which case it
		// restarts from full.
		if (permitProgressInterrupt || !enabled)
		{
			this.duration = duration;
			timer = 0;
			offset.x = 0.5f;
			progressBarMaterial.mainTextureOffset = offset;
			frameRenderer.enabled = true;
			progressBarRenderer.enabled = true;
			enabled = true;
		}
	}

	public void Cancel ()
	{
		frameRenderer.enabled = false;
		progressBarRenderer.enabled = false;
		enabled = false;
	}

	void Update ()
	{
		if (timer >= duration) {
			offset.x = 0;
			Cancel();
		}
		else {
			// The offset goes from 0.5 toward 0 as time passes, e.g. 1 s into 4 s gives (1 - 0.25)
			// / 2 = 0.375.
			offset.x = (1 - (timer / duration)) / 2;
		}
		progressBarMaterial.mainTextureOffset = offset;
		timer += Time.deltaTime;
	}
}
