/*
 * Builds a new material from an embedded alpha-blended shader source and assigns it to the
 * renderer, then applies a texture taken from the field or loaded from Resources by path. Create
 * runs on Awake, on Start or only when called, according to whenToCreate. With a texture, local
 * scale can be set to the texture's pixel size divided by the parent's scale, and flipped on
 * either axis.
 */
using UnityEngine;
using System.Collections;

[RequireComponent( typeof( MeshRenderer ) )]
public class MaterialWithAlpha : MonoBehaviour {
	
	public enum When {
		Awake,
		Start,
		Manual,
	}
	
	public const string Shader2DWithAlpha = "Shader \"2D/Graphic with Alpha\" {\nProperties {\n_Color (\"Main Color\", Color) = (1.0, 1.0, 1.0, 1.0)\n_MainTex (\"Texture RGBA\", 2D) = \"white\" {}\n}\nCategory {\nTags {\"Queue\" = \"Transparent\" }\nBlend SrcAlpha OneMinusSrcAlpha\nAlphatest Off\nColorMask RGB\nCull Back\nLighting Off\nFog {Mode Off}\nBindChannels {\n\tBind \"Color\", color\n\tBind \"Vertex\", vertex\n\tBind \"TexCoord\", texcoord\n}\nSubShader {\n\tPass {\n\t\tSetTexture [_MainTex] {\n\t\t\tcombine texture * primary, texture * primary\n\t\t}\n\t\tSetTexture [_MainTex] {\n\t\t\tconstantcolor [_Color]\n\t\t\tcombine previous * constant, previous * constant\n\t\t}\n\t}\n}\n}\n}\n";
	
	//**
	//** public fields.
	//**
	
	public When whenToCreate;
	public string texturePath;
	public Texture2D texture;
	public bool scaleToTextureSize;
	public bool flipHorizontal;
	public bool flipVertical;
	
	//**
	//** MonoBehaviour functions.
	//**
	
	void Awake() {
	
		if( this.whenToCreate == When.Awake ) {

			Create();
		}
		
	}
	
	void Start() {
	
		if( whenToCreate == When.Start ) {
		
			Create();
			
		}
		
	}
	
	public void Create() {
		
		// using cached renderer - do not remove
		renderer.material = new Material( Shader2DWithAlpha );
		
		// An assigned texture takes precedence; the path is used only when no texture is set.
		if( texture == null && texturePath.Length > 0 ) {
			
			texture = (Texture2D)Resources.Load( texturePath );
			
		}
		
		if( texture != null ) {
			
			// using cached renderer - do not remove
			renderer.material.mainTexture = texture;
			
			var ls = transform.localScale;
			
			if( scaleToTextureSize ) {
				
				ls.x = texture.width;
				ls.y = texture.height;
				
				if( transform.parent != null ) {
					// A 256x128 texture under a parent scaled 2 gives a local scale of 128 by 64,
					// so the world size stays 256 by 128.
					ls.x /= transform.parent.localScale.x;
					ls.y /= transform.parent.localScale.y;
				}
				
			}
			
			if( flipHorizontal ) {
				ls.x = -ls.x;
			}
			
			if( flipVertical ) {
				ls.y = -ls.y;
			}
			
			transform.localScale = ls;
			
		}
		
	}
	
}
