/*
 * Flickers the alpha of a material's _TintColor: after each random interval of changeDelay ±
 * changeDelta seconds, Update picks a new alpha in [minAlpha, maxAlpha]. Because it writes to
 * sharedMaterial, every renderer using that material flickers together.
 */
using UnityEngine;

public class FireLight : MonoBehaviour 
{
	
	public float minAlpha 		= 0.25f;
	public float maxAlpha 		= 0.75f;
	public float changeDelay 	= 2.0f;
	public float changeDelta 	= 0.5f;
	
	
	private Material material;
	
	private Color color;
	
	private float timerTarget;
	private float timer;
	
	
	void Awake()
	{
		material = renderer.sharedMaterial;
		color = material.GetColor("_TintColor");
		
		timerTarget = Random.Range(changeDelay - changeDelta, changeDelay + changeDelta);
	}
	
	void Update()
	{
		timer += Time.deltaTime;
		if (timer > timerTarget) {
			color.a = Random.Range(minAlpha, maxAlpha);
			
			material.SetColor("_TintColor", color);
			
			timerTarget = Random.Range(changeDelay - changeDelta, changeDelay + changeDelta);
			// The timer restarts only after a new target is drawn, so each interval is measured
			// from zero.
			timer = 0;
		}
	}
}
