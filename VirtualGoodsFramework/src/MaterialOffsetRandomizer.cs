/*
 * Jumps the texture offset of this object's own material instance to a random point in [-1, 1] on
 * both axes, at Awake and again every frame.
 */
using UnityEngine;

[RequireComponent( typeof( MeshRenderer ) ) ]
public class MaterialOffsetRandomizer: MonoBehaviour {

	
	//**
	//** private fields.
	//**
	
	Material material;
	Vector2 offset;
	
	//**
	//** MonoBehaviour functions.
	//**
	
	void Awake() {
	
		offset.x = Random.Range( -1f, 1f );
		offset.y = Random.Range( -1f, 1f );
		
		material = renderer.material;
		
		material.mainTextureOffset = offset;
	}
	
	void Update() {
	
		offset.x = Random.Range( -1f, 1f );
		offset.y = Random.Range( -1f, 1f );
		
		material.mainTextureOffset = offset;
	}
	
}
