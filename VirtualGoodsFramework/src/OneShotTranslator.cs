/*
 * Tweens this object's position to the point to over duration seconds with the chosen easing,
 * using the Ani library's Mate.To.
 */
using Ani;
using System.Collections;
using UnityEngine;

public class OneShotTranslator : MonoBehaviour
{
	public Vector3 to;
	public AnimationEasingType easingType;
	public float delay = 0;
	public float duration = 1;
	
	protected virtual void Awake()
	{
		// Invoke looks Translate up by name, so renaming that method silently stops the tween.
		Invoke("Translate", delay);
	}

	private void Translate()
	{
		Hashtable parms = new Hashtable();
		parms.Add("position", to);
		parms.Add("easing", easingType);
		
		Ani.Mate.To(gameObject.transform, duration, parms);
	}
}
