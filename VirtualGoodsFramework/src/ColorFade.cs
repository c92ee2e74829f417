/*
 * After an optional delay, fades a material's color from fromColor to toColor over 'over' seconds,
 * in a coroutine started from Awake.
 */
using UnityEngine;
using System.Collections;

public class ColorFade : MonoBehaviour {

	public Material material;
	public Color fromColor;
	public Color toColor;
	public float delay;
	public float over;
	public bool sharedMaterial = false;
	
	private void Awake() {
		if (material == null) {
			if (sharedMaterial) {
				material = (renderer as MeshRenderer).sharedMaterial;
			} else {
				material = (renderer as MeshRenderer).material;
			}
		}
		StartCoroutine("Fade");
	}
	
	private IEnumerator Fade() {
		if (delay > 0) {
			yield return new WaitForSeconds(delay);
		}
		material.color = fromColor;
		float startTime = Time.time;
		float currTime = 0;
		// The loop runs one last frame after currTime passes 1; Color.Lerp clamps t, so the final
		// color is exactly toColor.
		while (currTime <= 1) {
			currTime = (Time.time - startTime) / over;
			material.color = Color.Lerp(fromColor, toColor, currTime);
			yield return null;
		}
	}
	
}
