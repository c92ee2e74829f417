// NuGUISpriteSheet.cs - Sprite sheet class, this performs most
// of the background tasks required to do 2D rendering in 3D space.

using UnityEngine;
using System;
using System.Collections.Generic;
using NuGui;

public class NuGUISpriteSheet : MonoBehaviour
{

	/// <summary>
	/// Serialized settings for the optional touch highlighter; OnGUIManagerReady copies them onto a
	/// child NuGUIGraphicObject when useDefaultHighlighter is set, and the object stays invisible
	/// until OnScreenTouched shows it.
	/// </summary>
	[Serializable]
	public class Highlighter
	{
		public bool useDefaultHighlighter = false;
		public bool autoScaleToScreen = false;
		public Vector2 uv = new Vector2 ();
		public float width = 0.0f;
		public float height = 0.0f;
		public float depth = -500.0f;
		public Color tint = Color.white;
		public float showTime = 1.0f;
	}

	// Public variables
	public int allocBlockSize = 16;
	/// <summary>
	/// Besides picking the camera, this mask sets the game object's layer through LayerMaskToInt,
	/// and Update raycasts only against that layer.
	/// </summary>
	public LayerMask layer = new LayerMask ();
	public Material material = null;
	public NuGui.GUIPlane plane = NuGui.GUIPlane.XY;
	public NuGui.WindingOrder winding = NuGui.WindingOrder.CW;
	public bool autoUpdateBounds = false;
	public bool permitMouseInput = true;
	/// <summary>
	/// When set, touch input goes through CheckHit, which needs the material's main texture to be a
	/// readable Texture2D.
	/// </summary>
	public bool pixelPerfectCollision = false;
	public bool disableOnAwake = false;

	public Highlighter highlighter = new Highlighter ();


	/// <summary>
	/// Exists only when highlighter.useDefaultHighlighter was set at OnGUIManagerReady;
	/// OnScreenTouched checks for null before using it.
	/// </summary>
	private NuGUIGraphicObject highlighterSprite = null;

	// "glVertexArray" data
	protected bool vertsChanged = false;
	protected bool uvsChanged = false;
	protected bool colorsChanged = false;
	protected bool trisChanged = false;
	/// <summary>
	/// Set by EnlargeArrays; it makes LateUpdate clear the mesh and push every array, taking
	/// precedence over the other flags.
	/// </summary>
	protected bool meshChanged = false;
	protected bool updateBounds = false;

	/// <summary>
	/// Every allocated slot, active or free; slot i owns vertex, UV and colour entries 4i to 4i+3
	/// for its whole life.
	/// </summary>
	protected NuGUISprite[] sprites = null;
	/// <summary>
	/// Free slots; AddSprite takes from the front and RemoveSprite appends to the back.
	/// </summary>
	protected List<NuGUISprite> availableBlocks = null;// Recycling bin
	/// <summary>
	/// Sprites in draw order, sorted by descending Depth; list position p owns triangle indices 6p
	/// to 6p+5, so moving a sprite in this list changes its triangle slot but not its vertex slot.
	/// </summary>
	protected List<NuGUISprite> activeBlocks = null;// Active list

	protected float boundUpdateInterval = 0.0f;
	protected MeshFilter meshFilter = null;
	protected MeshRenderer meshRenderer = null;
	protected Mesh mesh = null;
	protected Vector3[] vertices = null;
	protected int[] triIndices = null;
	protected Vector2[] UVs = null;
	protected Color[] colors = null;
	private Texture texture = null;
	private Camera camera = null;
	private Vector3 mousePreviousPosition = Vector3.zero;
	private Touch touch = new Touch ();
	private NuGUIManager guiManager = null;
	private bool enableMouse = false;
	/// <summary>
	/// GameObject that received the last OnGUIDown from a plain raycast; later move and up events
	/// go to it even when the pointer has left it.
	/// </summary>
	private GameObject lastActiveObject = null;

	/// <summary>
	/// Mouse handling in Update also requires Application.isEditor, so enableMouse only matters
	/// when running in the editor.
	/// </summary>
	private void Awake ()
	{
		enabled = !disableOnAwake;

		// Check to see if mouse input is capable and allowed on this platform/version
		enableMouse = permitMouseInput && (Application.isEditor
										   || Application.platform == RuntimePlatform.OSXPlayer
										   || Application.platform == RuntimePlatform.WindowsPlayer
										   || Application.platform == RuntimePlatform.OSXWebPlayer
										   || Application.platform == RuntimePlatform.OSXDashboardPlayer
										   || Application.platform == RuntimePlatform.WindowsWebPlayer);
	}

	// Called when NuGUIManager is up and running
	public void OnGUIManagerReady (NuGUIManager guiManager)
	{
		texture = material.mainTexture;
		this.guiManager = guiManager;

		availableBlocks = new List<NuGUISprite> (allocBlockSize);// Recycling bin
		activeBlocks = new List<NuGUISprite> (allocBlockSize);// Active list

		// Takes the first manager camera whose culling mask equals this sheet's mask exactly; a
		// camera that also renders other layers is not matched.
		foreach (Camera camera in guiManager.Cameras) {
			if (camera.cullingMask == layer.value) {
				this.camera = camera;
				break;
			}
		}

		if (camera == null) {
			Debug.LogError ("camera for sprite sheet cannot be auto located");
		}

		meshFilter = gameObject.AddComponent ("MeshFilter") as MeshFilter;
		meshRenderer = gameObject.AddComponent ("MeshRenderer") as MeshRenderer;
        meshRenderer.material = material;

		mesh = meshFilter.mesh;

		if (guiManager.dontDestroyOnLoad) {
			DontDestroyOnLoad (mesh);
		}

		// The lists above must exist first, since EnlargeArrays adds each new slot to
		// availableBlocks.
		EnlargeArrays (allocBlockSize);// "Malloc" arrays

		// Setup transform
		transform.position = Vector3.zero;
		transform.rotation = Quaternion.identity;

		// Create the highlighter thing
		if (highlighter.useDefaultHighlighter) {
			GameObject go = new GameObject ();
			go.transform.parent = this.transform;
			go.name = "[default highlighter]";
        	highlighterSprite = go.AddComponent(typeof(NuGUIGraphicObject)) as NuGUIGraphicObject;
        	highlighterSprite.depth = highlighter.depth;
        	highlighterSprite.uv = highlighter.uv;
        	highlighterSprite.width = highlighter.width;
        	highlighterSprite.height = highlighter.height;
        	highlighterSprite.color = highlighter.tint;
        	highlighterSprite.visible = false;
        	highlighterSprite.scaleHeightToScreenHeight = highlighter.autoScaleToScreen;
        	highlighterSprite.scaleWidthToScreenWidth = highlighter.autoScaleToScreen;
        	highlighterSprite.horizonalAnchor = HAnchor.Center;
        	highlighterSprite.verticalAnchor = VAnchor.Center;
        	highlighterSprite.ExternalInitialization(guiManager);
    
        }
		gameObject.layer = LayerMaskToInt(layer);
    	// Sent last, so children that answer by calling AddSprite find the arrays, camera and
    	// layer already in place.
    	BroadcastMessage ("OnSpriteSheetReady", this, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// The y flip turns bottom-up screen coordinates into top-down ones; each touch schedules its
	/// own hide, so rapid touches queue several HideHighlighter calls.
	/// </summary>
	public void OnScreenTouched(Vector2 location) {
		if (highlighter.useDefaultHighlighter && highlighterSprite != null) {
			location.y = Screen.height - location.y; // flip y up to down
			highlighterSprite.Location = location;
			highlighterSprite.Visible = true;
			Invoke("HideHighlighter", highlighter.showTime);
		}
	}

	private void HideHighlighter() {
		highlighterSprite.Visible = false;
	}

	public ScreenFader ScreenFader {
		get {
			// Because the screen fader is placed on the camera...
			if (camera != null) {
				return camera.GetComponent(typeof(ScreenFader)) as ScreenFader;
			}
			return null; // shouldn't ever reach here, but we can't be sure
		}
	}

	// Converts a LayerMask int to it's actual equivalent
	private int LayerMaskToInt (LayerMask layerMask)
	{
		int result = -1;
		uint value = (uint)layerMask.value;  

		for (int i = 0; i < 32; ++i) {
			if ((value & 0x00000001) > 0) {
				++result;
				break;
			} else {
				++result;
				value = value >> 1;
			}
		}
		return result;
	}
	
	public NuGUIManager GUIManager {
		get {
			return this.guiManager;
		}
	}

	// Initializes all the arrays that are used for the mesh and sprite objects
	private void InitArrays ()
	{
		sprites = new NuGUISprite [1];

		vertices = new Vector3 [4];
		UVs = new Vector2 [4];
		colors = new Color [4];
		triIndices = new int [6]; // always allocate a single quad
	}

	/// <summary>
	/// Grows every parallel array by count quads, keeping existing data, and returns the first new
	/// slot index; on the first call one quad comes from InitArrays and count is reduced by one, so
	/// the total is still count.
	/// </summary>
	protected int EnlargeArrays (int count)
	{
		int arrayStartIdx;

		// "malloc" arrays
		if (sprites == null) {
			InitArrays ();
			arrayStartIdx = 0;
			count--;
		} else {
			arrayStartIdx = sprites.Length;
		}

		NuGUISprite [] oldSprites = sprites;
		sprites = new NuGUISprite [sprites.Length + count];
		oldSprites.CopyTo (sprites, 0);
        
		Vector3 [] oldVertices = vertices;
		vertices = new Vector3 [vertices.Length + (count * 4)];
		oldVertices.CopyTo (vertices, 0);
        
		Vector2 [] oldUVs = UVs;
		UVs = new Vector2 [UVs.Length + (count * 4)];
		oldUVs.CopyTo (UVs, 0);
        
		Color [] oldColors = colors;
		colors = new Color [colors.Length + (count * 4)];
		oldColors.CopyTo (colors, 0);
        
		int [] oldTris = triIndices;
		triIndices = new int [triIndices.Length + (count * 6)];
		oldTris.CopyTo (triIndices, 0);

		// Populate the block arrays
		for (int i = arrayStartIdx; i < sprites.Length; ++i) {
			sprites [i] = new NuGUISprite ();
			sprites [i].index = i;
			sprites [i].Sheet = this;
            
			// Mesh array indicies
			sprites [i].mv1 = (i * 4) + 0;
			sprites [i].mv2 = (i * 4) + 1;
			sprites [i].mv3 = (i * 4) + 2;
			sprites [i].mv4 = (i * 4) + 3;
            
			// UV array indecies
			sprites [i].uv1 = (i * 4) + 0;
			sprites [i].uv2 = (i * 4) + 1;
			sprites [i].uv3 = (i * 4) + 2;
			sprites [i].uv4 = (i * 4) + 3;
            
			// Color array indicies
			sprites [i].cv1 = (i * 4) + 0;
			sprites [i].cv2 = (i * 4) + 1;
			sprites [i].cv3 = (i * 4) + 2;
			sprites [i].cv4 = (i * 4) + 3;

			sprites [i].Color = Color.white;// Default to white

			availableBlocks.Add (sprites [i]);// Add block to the recycling bin
		}
        
		// The arrays are new objects with new lengths, so the whole mesh has to be reassigned in
		// LateUpdate, not just the changed parts.
		meshChanged = true;
        
		return arrayStartIdx;
	}

	/// <summary>
	/// Rewrites triangle slots for active-list positions startIdx to endIdx (inclusive, clamped to
	/// the list) so each slot points at that sprite's own four vertices; the quad splits along the
	/// mv2 to mv4 diagonal, with the vertex order reversed for CCW.
	/// </summary>
	protected void RebuildTris (int startIdx, int endIdx)
	{
		if (startIdx < 0) {
			startIdx = 0;
		}

		if (endIdx > activeBlocks.Count - 1) {
			endIdx = activeBlocks.Count - 1;
		}

		int i = 0;
		int j = 0;

		for (i = startIdx; i <= endIdx; ++i) {
			NuGUISprite sprite = activeBlocks [i];

			j = i * 6; // calculate the index offset |0 = (0 * 6); 1 = (1 * 6)|
			sprite.tv1 = j;
			sprite.tv2 = j + 1;
			sprite.tv3 = j + 2;
			sprite.tv4 = j + 3;
			sprite.tv5 = j + 4;
			sprite.tv6 = j + 5;

			switch (winding) {
			case WindingOrder.CW:
				triIndices [j + 0] = sprite.mv1;
				triIndices [j + 1] = sprite.mv2;
				triIndices [j + 2] = sprite.mv4;
            
				triIndices [j + 3] = sprite.mv4;
				triIndices [j + 4] = sprite.mv2;
				triIndices [j + 5] = sprite.mv3; 
				break;
			case WindingOrder.CCW:
				triIndices [j + 0] = sprite.mv1;
				triIndices [j + 1] = sprite.mv4;
				triIndices [j + 2] = sprite.mv2;
            
				triIndices [j + 3] = sprite.mv4;
				triIndices [j + 4] = sprite.mv3;
				triIndices [j + 5] = sprite.mv2; 
				break;
			}
		}
	}

	protected void AddToActiveList (NuGUISprite sprite)
	{
		// The sprite's triangle slot is written at the end of the list before it is added;
		// SortActiveList then moves it and rewrites the slots it crossed.
		int triIdx = activeBlocks.Count * 6;
        
		sprite.tv1 = triIdx;
		sprite.tv2 = triIdx + 1;
		sprite.tv3 = triIdx + 2;
		sprite.tv4 = triIdx + 3;
		sprite.tv5 = triIdx + 4;
		sprite.tv6 = triIdx + 5;
        
		switch (winding) {
		case WindingOrder.CW:
			triIndices [triIdx + 0] = sprite.mv1;
			triIndices [triIdx + 1] = sprite.mv2;
			triIndices [triIdx + 2] = sprite.mv4;
        
			triIndices [triIdx + 3] = sprite.mv4;
			triIndices [triIdx + 4] = sprite.mv2;
			triIndices [triIdx + 5] = sprite.mv3; 
			break;
		case WindingOrder.CCW:
			triIndices [triIdx + 0] = sprite.mv1;
			triIndices [triIdx + 1] = sprite.mv4;
			triIndices [triIdx + 2] = sprite.mv2;
        
			triIndices [triIdx + 3] = sprite.mv4;
			triIndices [triIdx + 4] = sprite.mv3;
			triIndices [triIdx + 5] = sprite.mv2; 
			break;
		}

		// Now add the for real
		activeBlocks.Add (sprite);

		SortActiveList (sprite);
        
		trisChanged = true;
	}

	protected void RemoveFromActiveList (NuGUISprite sprite)
	{
		// The position is taken before removal, so every later sprite, which now sits one place
		// lower, has its triangle slot rewritten from there to the end.
		int paramIdx = activeBlocks.IndexOf (sprite);

		// This isn't the best way to remove from a list, but we have realloc issues to deal with...
		activeBlocks.Remove (sprite);

		// Need to rebuild the triangle array...
		RebuildTris (paramIdx, activeBlocks.Count - 1);
        
		// Fix up the tail
		int j = 0;
		j = activeBlocks.Count * 6;
		while (j < triIndices.Length) {
			triIndices [j] = 0;
			j++;
		}
        
		trisChanged = true;
	}

	/// <summary>
	/// Insertion sort by descending Depth, so larger depths come first in the triangle array; only
	/// the range between the given sprite's old and new positions has its triangles rebuilt.
	/// </summary>
	public void SortActiveList (NuGUISprite sprite)
	{
		// Need to do an insertion sort based on sprite depth... there are faster algorithms
		// out there than this, but this is a very simple approach.

		int oldIdx = activeBlocks.IndexOf (sprite);

		int j;
		NuGUISprite key;
		for (int i = 1, l = activeBlocks.Count; i < l; ++i) {
			key = activeBlocks [i];
			j = i;
			while (j > 0 && activeBlocks [j - 1].Depth < key.Depth) {
				activeBlocks [j] = activeBlocks [j - 1];
				j--;
			}
			activeBlocks [j] = key;
		}
        
		// Only affected triangle segements need to be updated...
		int newIdx = activeBlocks.IndexOf (sprite);

		if (newIdx == oldIdx) {
			return;
		}

		int lowerBound = 0;
		int upperBound = 0;

		if (newIdx > oldIdx) {
			lowerBound = oldIdx;
			upperBound = newIdx;
		} else {
			lowerBound = newIdx;
			upperBound = oldIdx;
		}

		RebuildTris (lowerBound, upperBound);

		trisChanged = true;
	}

	// Adds a sprite to the mesh and returns it's reference if successful
	public NuGUISprite AddSprite (GameObject client, float width, float height, float depth, Vector2 LLUV)
	{
		int index;

		// Pixel coordinates are truncated to int before conversion; with a 512 by 512 texture,
		// LLUV (64, 128) gives UV (0.125, 0.75) after the y flip in PixelCoordToUVCoord.
		Vector2 uvCoords = PixelCoordToUVCoord (
			(int)LLUV.x, // sprite lower-left
			(int)LLUV.y
		);

		Vector2 UVSize = PixelSpaceToUVSpace (
			(int)width, // sprite dimensions
			(int)height
		);
        
		// The pool only grows, by allocBlockSize slots at a time, when no free slot is left.
		if (availableBlocks.Count < 1) {
			EnlargeArrays (allocBlockSize);// Re"malloc" arrays to make room for more blocks
		}

		index = availableBlocks[0].index;// First element in available sprites is returned
		availableBlocks.RemoveAt (0);

		NuGUISprite sprite = sprites [index];
		sprite.Client = client;
		sprite.Depth = depth;
		sprite.LowerLeftUV = LLUV;
		sprite.UVDimensions = UVSize;

		switch (plane) {
		case GUIPlane.XY:
			sprite.SetSizeXY (width, height);
			break;
		case GUIPlane.XZ:
			sprite.SetSizeXZ (width, height);
			break;
		case GUIPlane.YZ:
			sprite.SetSizeYZ (width, height);
			break;
		default:
			sprite.SetSizeXY (width, height);
			break;
		}

		AddToActiveList (sprite);

		// Corners are uv1 upper-left, uv2 lower-left, uv3 lower-right, uv4 upper-right, the same
		// order UpdateUV uses.
		UVs [sprite.uv1] = uvCoords + (Vector2.up * UVSize.y);
		UVs [sprite.uv2] = uvCoords;
		UVs [sprite.uv3] = uvCoords + (Vector2.right * UVSize.x);
		UVs [sprite.uv4] = uvCoords + UVSize;
        
		vertsChanged = true;
		uvsChanged = true;
        
		return sprite;
	}

	// Removes the given sprite from the mesh object (also destroys the gui object that this sprite represented)
	public void RemoveSprite (NuGUISprite sprite)
	{
		// The quad is collapsed to the origin so its slot draws nothing while it sits in the free
		// list.
		sprite.SetSizeXY (0.0f, 0.0f);

		sprite.v1 = Vector3.zero;
		sprite.v2 = Vector3.zero;
		sprite.v3 = Vector3.zero;
		sprite.v4 = Vector3.zero;

		vertices [sprite.mv1] = sprite.v1;
		vertices [sprite.mv2] = sprite.v2;
		vertices [sprite.mv3] = sprite.v3;
		vertices [sprite.mv4] = sprite.v4;

		sprite.Client = null;
		// The slot is returned to the back of the free list, so AddSprite reuses it only after the
		// slots already waiting.
		availableBlocks.Add (sprite);

		RemoveFromActiveList (sprite);

		vertsChanged = true;
	}

	// Moves the sprite to the invalid location 0,0,0. This "turns off" rendering of the sprite.
	// Faster this way than removing the sprite from the batch
	public void HideSprite (NuGUISprite sprite)
	{
		vertices [sprite.mv1] = Vector3.zero;
		vertices [sprite.mv2] = Vector3.zero;
		vertices [sprite.mv3] = Vector3.zero;
		vertices [sprite.mv4] = Vector3.zero;

		sprite.Hidden = true;
		
		vertsChanged = true;
	}

	// Moves the sprite to the client transform
	public void ShowSprite (NuGUISprite sprite)
	{
		// A sprite with no client, such as a removed one, cannot be placed and stays hidden.
		if (sprite.Client == null) {
			return;
		}

		sprite.Hidden = false;

		sprite.Transform ();
		
		vertsChanged = true;
	}

	// Returns the sprite given.
	// hack-ish, needed for certain NuGUIGraphicObjects
	public NuGUISprite GetSprite (int i)
	{
		if (i < sprites.Length) {
			return sprites [i];
		}
		return null;
	}

	// Transforms the given sprite to it's client
	public void Transform (NuGUISprite sprite)
	{
		sprite.Transform ();

		vertsChanged = true;
	}

	// Used if billboarding is enabled
	public void TransformBillboarded (NuGUISprite sprite)
	{
		Vector3 position = sprite.clientTransform.position;   
		Transform viewTransform = Camera.main.transform;

		vertices [sprite.mv1] = position + viewTransform.TransformDirection (sprite.v1); 
		vertices [sprite.mv2] = position + viewTransform.TransformDirection (sprite.v2); 
		vertices [sprite.mv3] = position + viewTransform.TransformDirection (sprite.v3); 
		vertices [sprite.mv4] = position + viewTransform.TransformDirection (sprite.v4); 

		vertsChanged = true;
	}

	/// <summary>
	/// Places the corners through the client transform, so its position, rotation and scale all
	/// apply.
	/// </summary>
	public void UpdatePositions (NuGUISprite sprite)
	{
		vertices [sprite.mv1] = sprite.clientTransform.TransformPoint (sprite.v1);
		vertices [sprite.mv2] = sprite.clientTransform.TransformPoint (sprite.v2);
		vertices [sprite.mv3] = sprite.clientTransform.TransformPoint (sprite.v3);
		vertices [sprite.mv4] = sprite.clientTransform.TransformPoint (sprite.v4);
        
		vertsChanged = true;
	}

	public void UpdateUV (NuGUISprite sprite)
	{
		UVs [sprite.uv1] = sprite.LowerLeftUV + (Vector2.up * sprite.UVDimensions.y);
		UVs [sprite.uv2] = sprite.LowerLeftUV;
		UVs [sprite.uv3] = sprite.LowerLeftUV + (Vector2.right * sprite.UVDimensions.x);
		UVs [sprite.uv4] = sprite.LowerLeftUV + sprite.UVDimensions;

		uvsChanged = true;
	}

	/// <summary>
	/// All four corners get the same colour, so a sprite is tinted evenly.
	/// </summary>
	public void UpdateColors (NuGUISprite sprite)
	{
		colors [sprite.cv1] = sprite.Color;
		colors [sprite.cv2] = sprite.Color;
		colors [sprite.cv3] = sprite.Color;
		colors [sprite.cv4] = sprite.Color;

		colorsChanged = true;
	}

	public void UpdateBounds ()
	{
		updateBounds = true;
	}

	/// <summary>
	/// Recalculation still happens in LateUpdate; the repeating call only sets updateBounds every
	/// given number of seconds.
	/// </summary>
	public void ScheduleBoundsUpdate (float seconds)
	{
		boundUpdateInterval = seconds;
		InvokeRepeating ("UpdateBounds", seconds, seconds);
	}

	public void CancelBoundsUpdate ()
	{
		CancelInvoke ("UpdateBounds");
	}

	private void LateUpdate ()
	{
		// After a resize all arrays are reassigned together on a cleared mesh, so the new triangle
		// indices never meet the old, shorter vertex array; bounds are not recalculated in this
		// branch.
		if (meshChanged) {
			// Unity bug fix
			vertsChanged = false;
			uvsChanged = false;
			colorsChanged = false;
			trisChanged = false;
			meshChanged = false;
			updateBounds = false;
            
			mesh.Clear ();
			mesh.vertices = vertices;
			mesh.uv = UVs;
			mesh.colors = colors;
			mesh.triangles = triIndices;
		} else {
			// Vertices go in before triangles, so triangle indices refer to vertices already on
			// the mesh.
			if (vertsChanged) {
				vertsChanged = false;

				if (autoUpdateBounds) {
					updateBounds = true;
				}

				mesh.vertices = vertices;
			}

			if (uvsChanged) {
				uvsChanged = false;
				mesh.uv = UVs;
			}

			if (colorsChanged) {
				colorsChanged = false;
				mesh.colors = colors;
			}

			if (trisChanged) {
				trisChanged = false;
				mesh.triangles = triIndices;
			}

			if (updateBounds) {
				updateBounds = false;
				// Could optimize this by keeping track out of lowerleft and upperright of 
				// merged meshes...
				mesh.RecalculateBounds ();
			}
        }
    }

	// Pixel perfect hit test against the alpha of the sprite sheet texture
	private bool CheckHit (NuGUIGraphicObject guiObject, RaycastHit hit)
	{
		Texture2D tex = (Texture2D)this.texture;

		Vector2 location = guiObject.UV + (Vector2)(hit.point - hit.collider.gameObject.transform.position);

		location.x += guiObject.Width / 2.0f;
		location.y = tex.height - (location.y - guiObject.Height / 2.0f);

		Color actualColor = tex.GetPixel ((int)location.x, (int)location.y);

		// A texel counts as solid only when its alpha is above 0.25.
		return actualColor.a > 0.25f;
	}

	private void Update ()
	{
		NuGUIGraphicObject guiObject;
		RaycastHit hit;
		int layer;
		Ray ray;

		// Mouse support
		if (Application.isEditor && enableMouse && Input.touchCount == 0) {
			// Convert mask to int
			layer = 1 << gameObject.layer;
			
			ray = camera.ScreenPointToRay (Input.mousePosition);
			
			if (Input.GetMouseButtonDown (0)) {
				mousePreviousPosition = Input.mousePosition;
				
				if (Physics.Raycast (ray, out hit, 1000.0f, layer)) {
					guiObject = hit.collider.gameObject.GetComponent (typeof(NuGUIGraphicObject)) as NuGUIGraphicObject;
				
					if (guiObject != null) {
						if (guiObject.SpriteSheet == this) {
							lastActiveObject = hit.collider.gameObject;
							guiObject.SendMessage ("OnGUIDown", touch, SendMessageOptions.DontRequireReceiver);
						}
					}
					// Any hit ends the frame, so the button-up check below is skipped on the same
					// frame.
					return;
				}
			} else if (Input.GetMouseButton (0)) {
				// Move events are sent only when the mouse has actually moved since the last
				// event.
				if (Input.mousePosition != mousePreviousPosition) {
					mousePreviousPosition = Input.mousePosition;
					
					if (Physics.Raycast (ray, out hit, 1000.0f, layer)) {
						guiObject = hit.collider.gameObject.GetComponent (typeof(NuGUIGraphicObject)) as NuGUIGraphicObject;
					
						if (guiObject != null && guiObject == lastActiveObject && guiObject.SpriteSheet == this) {
							guiObject.SendMessage ("OnGUIMoved", touch, SendMessageOptions.DontRequireReceiver);
						} else if (lastActiveObject != null) {
							lastActiveObject.SendMessage ("OnGUIMoved", touch, SendMessageOptions.DontRequireReceiver);
						}
						return;
					} else {
						if (lastActiveObject) {
							lastActiveObject.SendMessage ("OnGUIMoved", touch, SendMessageOptions.DontRequireReceiver);
							return;
						}
					}
				}
			}
			
			if (Input.GetMouseButtonUp (0)) {
				if (Physics.Raycast (ray, out hit, 1000.0f, layer)) {
					guiObject = hit.collider.gameObject.GetComponent (typeof(NuGUIGraphicObject)) as NuGUIGraphicObject;
					
					if (guiObject != null && guiObject == lastActiveObject && guiObject.SpriteSheet == this) {
						guiObject.SendMessage ("OnGUIUp", touch, SendMessageOptions.DontRequireReceiver);
					} else if (lastActiveObject != null) {
						lastActiveObject.SendMessage ("OnGUIUp", touch, SendMessageOptions.DontRequireReceiver);
						lastActiveObject = null;
					}
				} else {
					if (lastActiveObject) {
						lastActiveObject.SendMessage ("OnGUIUp", touch, SendMessageOptions.DontRequireReceiver);
						lastActiveObject = null;
					}
				}
			}
		} else {

			if (Input.touchCount > 0) {
				layer = 1 << gameObject.layer;

				// Check the number of touches...
				foreach (Touch touch in Input.touches) {
					ray = camera.ScreenPointToRay (touch.position);

					switch (touch.phase) {
					case TouchPhase.Began:
						if (pixelPerfectCollision) {
							// RaycastAll gives hits in no set order, so they are sorted nearest
							// first, and the first object whose texel passes CheckHit gets the
							// event; this path neither checks the owning sheet nor records
							// lastActiveObject.
							RaycastHit[] hits = Physics.RaycastAll (ray, 1000.0f, layer);
							// sort first
							int j = 0;
							RaycastHit key;

							for (int i = 1, l = hits.Length; i < l; ++i) {
								key = hits [i];
								j = i;
								while (j > 0 && hits [j - 1].distance > key.distance) {
									hits [j] = hits [j - 1];
									j--;
								}
								hits [j] = key;
							}

							foreach (RaycastHit hitCandidate in hits) {
								guiObject = hitCandidate.collider.gameObject.GetComponent (typeof(NuGUIGraphicObject)) as NuGUIGraphicObject;
								if (guiObject != null && CheckHit (guiObject, hitCandidate)) {
									guiObject.SendMessage ("OnGUIDown", touch, SendMessageOptions.DontRequireReceiver);
									break;
								}
							}
						} else {
						
							// Records the pressed object so later move and up events reach it even
							// after the finger leaves it.
							if (Physics.Raycast (ray, out hit, 1000.0f, layer)) {
								guiObject = hit.collider.gameObject.GetComponent (typeof(NuGUIGraphicObject)) as NuGUIGraphicObject;
					
								if (guiObject != null) {
									if (guiObject.SpriteSheet == this) {
										lastActiveObject = hit.collider.gameObject;
										guiObject.SendMessage ("OnGUIDown", touch, SendMessageOptions.DontRequireReceiver);
									}
								}
							}
						}
						break;
					
					case TouchPhase.Moved:
						if (pixelPerfectCollision) {
							RaycastHit[] hits = Physics.RaycastAll (ray, 1000.0f, layer);
							// sort first
							int j = 0;
							RaycastHit key;

							for (int i = 1, l = hits.Length; i < l; ++i) {
								key = hits [i];
								j = i;
								while (j > 0 && hits [j - 1].distance > key.distance) {
									hits [j] = hits [j - 1];
									j--;
								}
								hits [j] = key;
							}

							foreach (RaycastHit hitCandidate in hits) {
								guiObject = hitCandidate.collider.gameObject.GetComponent (typeof(NuGUIGraphicObject)) as NuGUIGraphicObject;
								if (guiObject != null && CheckHit (guiObject, hitCandidate)) {
									guiObject.SendMessage ("OnGUIMoved", touch, SendMessageOptions.DontRequireReceiver);
									break;
								}
							}
						} else {
							
							if (Physics.Raycast (ray, out hit, 1000.0f, layer)) {
								guiObject = hit.collider.gameObject.GetComponent (typeof(NuGUIGraphicObject)) as NuGUIGraphicObject;
								
								if (guiObject != null && guiObject == lastActiveObject && guiObject.SpriteSheet == this) {
									guiObject.SendMessage ("OnGUIMoved", touch, SendMessageOptions.DontRequireReceiver);
								}
								else if(lastActiveObject != null) {
									lastActiveObject.SendMessage ("OnGUIMoved", touch, SendMessageOptions.DontRequireReceiver);
								}
							} else {
								if (lastActiveObject) {
									lastActiveObject.SendMessage ("OnGUIMoved", touch, SendMessageOptions.DontRequireReceiver);
								}
							}
						}
						break;
					
					case TouchPhase.Ended:
						if (pixelPerfectCollision) {
							RaycastHit[] hits = Physics.RaycastAll (ray, 1000.0f, layer);
							// sort first
							int j = 0;
							RaycastHit key;
							
							for (int i = 1, l = hits.Length; i < l; ++i) {
								key = hits [i];
								j = i;
								while (j > 0 && hits [j - 1].distance > key.distance) {
									hits [j] = hits [j - 1];
									j--;
								}
								hits [j] = key;
							}
							
							foreach (RaycastHit hitCandidate in hits) {
								guiObject = hitCandidate.collider.gameObject.GetComponent (typeof(NuGUIGraphicObject)) as NuGUIGraphicObject;
								if (guiObject != null && CheckHit (guiObject, hitCandidate)) {
									hitCandidate.collider.gameObject.SendMessage ("OnGUIUp", touch, SendMessageOptions.DontRequireReceiver);
									break;
								}
							}
						} else {
							
							// An up event over another object, or over nothing, goes to the
							// pressed object and clears it.
							if (Physics.Raycast (ray, out hit, 1000.0f, layer)) {
								guiObject = hit.collider.gameObject.GetComponent (typeof(NuGUIGraphicObject)) as NuGUIGraphicObject;
								
								if (guiObject != null && guiObject == lastActiveObject && guiObject.SpriteSheet == this) {
									guiObject.SendMessage ("OnGUIUp", touch, SendMessageOptions.DontRequireReceiver);
								} else if (lastActiveObject != null) {
									lastActiveObject.SendMessage ("OnGUIUp", touch, SendMessageOptions.DontRequireReceiver);
									lastActiveObject = null;
								}
							} else {
								if (lastActiveObject) {
									lastActiveObject.SendMessage ("OnGUIUp", touch, SendMessageOptions.DontRequireReceiver);
									lastActiveObject = null;
								}
							}
						}
						break;
					}
				}
			}
		}
	}




	// Converts pixel coords to UV
	public Vector2 PixelSpaceToUVSpace (Vector2 xy)
	{
		return new Vector2 (xy.x / texture.width, xy.y / texture.height);
	}

	public Vector2 PixelSpaceToUVSpace (int x, int y)
	{
		return this.PixelSpaceToUVSpace (new Vector2 (x, y));
	}

	// Converts pixel coords to UV and flips the coordinate system to Z axis instead of Y
	public Vector2 PixelCoordToUVCoord (Vector2 xy)
	{
		Vector2 uv = this.PixelSpaceToUVSpace (xy);
		uv.y = 1.0f - uv.y;
		return uv;
	}

	public Vector2 PixelCoordToUVCoord (int x, int y)
	{
		return this.PixelCoordToUVCoord (new Vector2 (x, y));
	}
}
