/*
 * Scrolls this object's material texture offset linearly with time on each enabled axis; a
 * disabled axis keeps offset 0.
 */
using UnityEngine;

public class MaterialOffsetRunner: MonoBehaviour {
	
	//**
	//** public fields.
	//**
	
	public bool runX;
	public float speedX;
	public bool runY;
	public float speedY;
	
	//**
	//** private fields.
	//**
	
	Material material;
	Vector2 offset;
	
	//**
	//** MonoBehaviour functions.
	//**
	
	void Awake() {
	
		material = renderer.material;
	}
	
	void Update() {
	
		if( runX ) {
			// A speed of 0.5 gives an offset of 1.5 after 3 seconds of Time.time.
			offset.x = Time.time * speedX;
		}
		
		if( runY ) {
			offset.y = Time.time * speedY;
		}
		
		material.mainTextureOffset = offset;
	}
	
}
