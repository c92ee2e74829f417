/*
 * Holds inspector references to the name texts and the face, dead, noise and scan-line renderers
 * of a friend patient.
 */
using UnityEngine;

public class FriendPatient : MonoBehaviour{
	
	public SpriteText nameText;
	public SpriteText nameShadowText;
	
	public MeshRenderer faceRenderer;
	public MeshRenderer deadRenderer;
	public MeshRenderer noiseRenderer;
	public MeshRenderer scanLinesRenderer;
}
