using UnityEngine;

public class MaterialColorAlphaPingPong : MonoBehaviour {
	
	//**
	//** public fields.
	//**
	
	public MeshRenderer renderer;
	public Material material;
	public bool useShared;
	public float speed = 1.0f;
	public bool startAtOpaque = true;
	
	//**
	//** private fields.
	//**
	
	Color color;
	SpriteText spriteText;
	
	//**
	//** MonoBehaviour functions.
	//**
	
	void Awake() {
		
		if( renderer ) {
		
			// renderer.material is a per-object copy; sharedMaterial changes every object using
			// it.
			material = useShared ? renderer.sharedMaterial : renderer.material;
			
		} else {
		
			spriteText = GetComponent<SpriteText>();
			
		}
		
		if( material != null ) {
		
			color = material.color;

			color.a = startAtOpaque ? 1 : 0;
			
			material.color  = color;
			
		} else if( spriteText != null ) {
		
			color = spriteText.color;
			
			color.a = startAtOpaque ? 1 : 0;
			
			spriteText.SetColor( color );

		} else {
		
			// Nothing to fade, so Update is switched off.
			this.enabled = false;
			
		}
		
	}
	
	/// <summary>
	/// Alpha follows global time, not time since Awake: speed 1 goes 0 to 1 and back every 2
	/// seconds.
	/// </summary>
	void Update() {
	
		// THIS FLOAT NEEDS TO BE CAST AS FLOAT ELSE A COMMON RUNTIME BIND
		// EXCEPTION IN BUILD IS THROWN IN IOS
		//
		color.a = Mathf.PingPong( Time.time * speed, (float)1 );
		
		if( material ) {
		
			material.color = color;
			
		} else if( spriteText ) {
		
			spriteText.SetColor( color );
			
		}
		
	}
	
}
