/*
 * Plays a splash animation. The logo's shared material fades from transparent to opaque white over
 * one second. The logo then jumps from the world origin to y 25 and back twice, taking 0.15
 * seconds for each leg.
 */
using System.Collections;
using UnityEngine;

public class SplashLogo : MonoBehaviour 
{
	private Material material;
	
	void Awake()
	{
		material = renderer.sharedMaterial;
		StartCoroutine(Animate());
	}
	
	IEnumerator Animate()
	{
		Color fromColor = new Color(1, 1, 1, 0);
		Color toColor = new Color(1, 1, 1, 1);
		float over = 1.0f;
		
		material.color = fromColor;
		
		float startTime = Time.time;
		float currTime = 0;
		
		// The final frame can pass t 1, but Lerp clamps, so the color ends fully opaque.
		while (currTime <= 1.0f)
		{	
			currTime = (Time.time - startTime) / over;
			material.color = Color.Lerp(fromColor, toColor, currTime);
			yield return null;
		}
		
		// the impact!
		over = 0.15f;
		
		Vector3 target = Vector3.zero;
		target.y = 25.0f;
		
		int i = 0;
		while (i < 2){
			startTime = Time.time;
			currTime = 0;
		
			while (currTime <= 1.0f)
			{	
				currTime = (Time.time - startTime) / over;
				// For example, 0.075 seconds in gives t 0.5 and a height of 12.5.
				transform.position = Vector3.Lerp(Vector3.zero, target, currTime);
			
				yield return null;
			}
		
			startTime = Time.time;
			currTime = 0;
			while (currTime <= 1.0f)
			{	
				currTime = (Time.time - startTime) / over;
				transform.position = Vector3.Lerp(target, Vector3.zero, currTime);
			
				yield return null;
			}
			i++;
		}
	}
}
