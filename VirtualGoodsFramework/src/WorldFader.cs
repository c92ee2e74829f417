/*
 * Dims the world map while a location is open and restores it afterwards. Enabling subscribes to
 * the location interaction and the two close events; an interaction records the clicked location's
 * button and fades out, and either close fades back in. The Fade coroutine lerps a shared
 * currentColor onto every material tagged WorldFoundation and onto every other location's button
 * and sign, so the chosen location keeps its color.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldFader : MonoBehaviour {

	/// <summary>
	/// Pairs a location's button with the sign found as its only child; sign stays null when the
	/// location has any other number of children.
	/// </summary>
	public class Location {
		public UIButton button;
		public PackedSprite sign;
	}

	public Color inColor = Color.white;
	public Color outColor = new Color(0.1f, 0.1f, 0.1f);
	
	public float fadeSpeed = 1.0f;
	
	private Color toColor;
	private Color fromColor;
	private Color currentColor;
	
	private List<Material> foundations;
	private List<Location> locations;
	private UIButton currentLocation;
	
	void Start() {
		toColor = inColor;
		fromColor = outColor;
		currentColor = inColor;
		
		// Foundations
		foundations = new List<Material>(4);
		GameObject[] foundationGameObjects = GameObject.FindGameObjectsWithTag("WorldFoundation");
		foreach (GameObject foundation in foundationGameObjects) {
			foundations.Add(foundation.renderer.material);
		}
		foreach (Material material in foundations) {
			material.SetColor("_Color", Color.white);
		}
	}
	
	void OnEnable() {
		
		WorldLocation.OnWorldLocationInteraction += OnWorldLocationInteraction;

		WorldMapUIController.OnLocationClosed += OnLocationClosed;
		WorldMapUIController.OnScenarioPanelClosed += OnScenarioPanelClosed;
	}
	
	void OnDisable() {
		WorldLocation.OnWorldLocationInteraction -= OnWorldLocationInteraction;

		WorldMapUIController.OnLocationClosed -= OnLocationClosed;
		WorldMapUIController.OnScenarioPanelClosed -= OnScenarioPanelClosed;
	}
	
	
	// Property to retrieve the foundations
	// Waits until they've been added to the asset and then
	// ensures they're white when we find a reference to them.
	private List<Material> Foundations {
		get {
			if (foundations.Count == 0) {
				GameObject[] foundationGameObjects = GameObject.FindGameObjectsWithTag("WorldFoundation");
				foreach (GameObject foundation in foundationGameObjects) {
					foundations.Add(foundation.renderer.material);
				}
				foreach (Material material in foundations) {
					material.SetColor("_Color", Color.white);
				}
			}
			
			return foundations;
		}
	}
	
	//
	// World location methods
	//
	private void InitializeWorldLocations() {
		// Built once, on the first interaction, so locations added to the scene later are never
		// faded.
		if (locations == null) {
			locations = new List<Location>(8);
			Object[] worldLocations = FindObjectsOfType(typeof(WorldLocation));
			foreach (WorldLocation worldLocation in worldLocations) {
				Location loc = new Location();
				loc.button = worldLocation.gameObject.GetComponent<UIButton>();
				
				if (worldLocation.gameObject.transform.GetChildCount() == 1) {
					loc.sign = worldLocation.gameObject.transform.GetChild(0).GetComponent<PackedSprite>();
				}
				locations.Add(loc);
			}
		}
	}
	
	private void OnWorldLocationInteraction(WorldLocation location) {
		InitializeWorldLocations();
		
			currentLocation = location.GetComponent<UIButton>();
		
		FadeOut();
	}
	
	private void OnLocationClosed() {
		FadeIn();
		currentLocation = null;
	}
	
	private void OnScenarioPanelClosed() {
		FadeIn();
		currentLocation = null;
	}
	
	//
	// Fade methods
	//
	
	private void FadeOut() {
		toColor = outColor;
		fromColor = currentColor;
		// Started and stopped by name, so a fade in progress is cut off and the new one begins
		// from currentColor; reversing mid-fade therefore does not jump.
		StopCoroutine("Fade");
		StartCoroutine("Fade");
	}
	
	private void FadeIn() {
		toColor = inColor;
		fromColor = currentColor;
		StopCoroutine("Fade");
		StartCoroutine("Fade");
	}
	
	//
	// Shut down
	//
	void OnApplicationQuit() {
		// Foundation materials go back to white on quit, the same color Start gives them.
		foreach (Material material in Foundations) {
			material.SetColor("_Color", Color.white);
		}
	}
	
	private IEnumerator Fade() {
		float startTime = Time.time;
		float currTime = 0.0f;
		
		// currTime is elapsed seconds times fadeSpeed, so fadeSpeed 2 finishes in half a second.
		// The last pass has currTime just over 1, which Color.Lerp clamps, so the fade ends at
		// exactly toColor.
		while (currTime <= 1.0f) {
			currTime = (Time.time - startTime) * fadeSpeed;
			currentColor = Color.Lerp(fromColor, toColor, currTime);
			
			List<Material> foundations = Foundations;
			if (foundations != null) {
				foreach (Material material in foundations) {
					material.SetColor("_Color", currentColor);
				}
			}
			
			if (locations != null) {
				foreach (Location loc in locations) { 
					if (loc != null && loc.button != currentLocation) {
						loc.button.SetColor(currentColor);
						if (loc.sign != null) {
							loc.sign.SetColor(currentColor);
						}
					}
				}
			}
			
			yield return null;
		}
	}
}
