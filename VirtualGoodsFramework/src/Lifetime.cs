/*
 * Destroys a target object once accumulated frame time reaches the configured lifetime in seconds.
 */
using UnityEngine;

public class Lifetime : MonoBehaviour {
	
	//**
	//** public fields.
	//**
	
	public GameObject whatToDestroy;
	public float lifetime = 1.0f;
	
	//**
	//** private fields.
	//**
	
	private float t;
	
	//**
	//** MonoBehaviour functions.
	//**
	
	void Awake() {
	
		// With no target assigned, the object carrying this component destroys itself.
		if( this.whatToDestroy == null ) {
		
			this.whatToDestroy = this.gameObject;
			
		}
		
	}
	
	void Update() {
		
		t += Time.deltaTime;
		
		if( t >= lifetime ) {
		
			Destroy( whatToDestroy );
			
		}
		
	}
	
}
