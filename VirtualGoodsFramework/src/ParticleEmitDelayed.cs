/*
 * Turns on emission of the required ParticleEmitter delay seconds after Awake, through Invoke on
 * Emit.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleEmitter))]
public class ParticleEmitDelayed : MonoBehaviour
{
	public float delay = 0f;
	private ParticleEmitter emitter;
	
	private void Awake()
	{
		emitter = GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
		Invoke("Emit", delay);
	}

	private void Emit()
	{
		emitter.emit = true;
	}
}
