/*
 * Turns editor keyboard and mouse input, or device touches, into panning of one transform on its X
 * and Z axes. It also handles release inertia, tap-to-activate raycasts and multi-tap events.
 * Update reads input and feeds Pan, which records when the touch began, moves the transform and
 * accumulates totalAmountMoved; once the finger lifts, FadeRelease spends that total as a decaying
 * glide. LateUpdate then pins the height to cameraY, clamps X and Z, and tells listed objects how
 * far the transform moved. SlideCameraTo overrides all input until the transform has stayed put
 * for MANUAL_STEADY_FRAME_COUNT frames, then raises OnReachedManualLocation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InteractionInputManager : MonoBehaviour
{
	public delegate void MultiTapHandler(int count);
	
	private enum PanMode
	{
		None = 0,
		Start,
		Move,
		Stop
	}
	
	/// <summary>
	/// Number of LateUpdate frames with an unchanged integer X and Z after which a manual slide
	/// counts as finished.
	/// </summary>
	private const int MANUAL_STEADY_FRAME_COUNT = 5;
	
	
	public delegate void InteractionInputManagerPositionHandler(Vector3 position);
	public static event InteractionInputManagerPositionHandler OnReachedManualLocation;
	public static event MultiTapHandler OnMultiTap;
	public static event MultiTapHandler OnDoubleTap;
	public static event MultiTapHandler OnTripleTap;
	public static event MultiTapHandler OnQuadrupleTap;
	public static event MultiTapHandler OnOneHoldTwoMultiTap;
	public static event MultiTapHandler OnOneHoldTwoDoubleTap;
	public static event MultiTapHandler OnOneHoldTwoTripleTap;
	public static event MultiTapHandler OnOneHoldTwoQuadrupleTap;
	
	public bool reportSingleFingerMultiTap;
	public bool testForObjectHits = true;
	public List<GameObject> objectsToNotifyOfTranslation = new List<GameObject>(8);
	public Transform transformToTranslate;
	public LayerMask activateLayers;
	public float minTimeToActivatePan = .1f;
	public float maxTimeToActivateObject = 2f;
	public float panSensitivity = 25;
	public float releasedMovementThreshold = 5f;
	public float releasedMovementSensitivity = .15f;
	public float releasedMovementDecaySpeed = .5f;
	public float velocitySensitivity = .05f;
	public float orthographicSizeReference = 320f;
	public float leftClamp;
	public float rightClamp;
	public float topClamp;
	public float bottomClamp;
	public Vector2 startPosition;
	public bool honorClamp = true;
	
	
	/// <summary>
	/// Camera.main's orthographic size, read once in Start and used only to widen or narrow the
	/// clamps.
	/// </summary>
	private float cameraOrthographicSize;
	/// <summary>
	/// Height taken from the transform in Awake; every later move is forced back to it.
	/// </summary>
	private float cameraY;
	/// <summary>
	/// Time.time of the last press, or 0 while no press is active; both IsPanActive and
	/// CanActivateObject treat 0 as "not pressed".
	/// </summary>
	private float touchBeganTime;
	private Vector3 previousPosition;
	private Vector3 kbMvmtCache = Vector3.zero;
	private bool okSoFarToActivateObject;
	private bool released;
	private Vector3 totalAmountMoved;
	private Vector3 prevPosition;
	private bool manualSlideToModeActive;
	private Vector3 manualSlideToLocation;
	private float manualSlideToSpeed;
	private int manualSteadyFrameCounter;
	/// <summary>
	/// Stays null when no UIManager exists at Start, and TryToActivateObject then skips the UI
	/// check.
	/// </summary>
	private List<UIManager> uiManagers;
	
	private static InteractionInputManager _instance;

	void Awake()
	{
		if(transformToTranslate == null)
		{
			transformToTranslate = transform;
		}
		
		// The inspector's startPosition is a 2D point: its x becomes world X and its y becomes
		// world Z.
		Vector3 position = transformToTranslate.position;
		cameraY = position.y;
		position = new Vector3(startPosition.x, cameraY, startPosition.y);
		transformToTranslate.position = position;
		
		// These lines overwrite or scale the inspector values, so velocitySensitivity is always 4,
		// releasedMovementSensitivity is doubled and panSensitivity is multiplied by five.
		velocitySensitivity = 4;
		releasedMovementSensitivity *= 2;
		panSensitivity *= 5;
	}

	void Start()
	{	
		cameraOrthographicSize = Camera.main.orthographicSize;
		// If the reference is 320 and the camera size is 240, deltaOrthoSize is 80, so topClamp
		// rises by 80 and bottomClamp falls by 80. A smaller camera therefore gets a wider
		// vertical range.
		if (cameraOrthographicSize != orthographicSizeReference)
		{
			float deltaOrthoSize = orthographicSizeReference - cameraOrthographicSize;
			topClamp += deltaOrthoSize;
			bottomClamp -= deltaOrthoSize;
			deltaOrthoSize *= Screen.width / Screen.height;
			// A side clamp left at 0 is not adjusted.
			if(leftClamp != 0)
			{
				leftClamp -= deltaOrthoSize;
			}
			if(rightClamp != 0)
			{
				rightClamp += deltaOrthoSize;
			}
		}
		
		UnityEngine.Object[] uiManagerObjs = FindObjectsOfType(typeof(UIManager));
		if(uiManagerObjs.Length > 0)
		{
			uiManagers = new List<UIManager>(uiManagerObjs.Length);
			foreach(UnityEngine.Object uiManagerObj in uiManagerObjs)
			{
				uiManagers.Add((UIManager)uiManagerObj);
			}
		}
	}
	
	public static InteractionInputManager instance
	{
		get
		{
			// Unity's bool conversion is also false for a destroyed instance, so in that case the
			// lookup runs again.
			if (!_instance)
			{
				_instance = FindObjectOfType(typeof(InteractionInputManager)) as InteractionInputManager;
			}
			return _instance;
		}
	}
	
	public void SlideCameraTo(Vector3 location, float speed)
	{
		manualSlideToModeActive = true;
		// The target keeps the camera's fixed height; otherwise MoveTowards would never reach it,
		// because LateUpdate resets Y every frame.
		location.y = cameraY;
		manualSlideToLocation = location;
		manualSlideToSpeed = speed;
		manualSteadyFrameCounter = 0;
	}
	
	void Update()
	{
		// Saved before any movement so that LateUpdate can measure this frame's displacement.
		prevPosition = transformToTranslate.position;
		if(manualSlideToModeActive)
		{
			transformToTranslate.position = Vector3.MoveTowards(prevPosition, manualSlideToLocation, manualSlideToSpeed * Time.deltaTime);
		}
		else if (Application.isEditor)
		{
			HandleKeyboardInput();
			HandleMouseInput();
		}
		else 
		{
			if(Input.touchCount == 1)
			{
				Touch touch = Input.touches[0];
				// With multi-tap reporting on, a repeated tap only raises events and never pans.
				// OnMultiTap fires for any count, and at most one of the double, triple or
				// quadruple events fires as well.
				if(reportSingleFingerMultiTap && touch.tapCount > 1)
				{
					if(touch.phase == TouchPhase.Began && OnMultiTap != null)
					{
						OnMultiTap(touch.tapCount);
					}
				
					if(touch.phase == TouchPhase.Began && touch.tapCount == 2 && OnDoubleTap != null)
					{
						OnDoubleTap(2);
					}
					else if(touch.phase == TouchPhase.Began && touch.tapCount == 3 && OnTripleTap != null)
					{
						OnTripleTap(3);
					}
					else if(touch.phase == TouchPhase.Began && touch.tapCount == 4 && OnQuadrupleTap != null)
					{
						OnQuadrupleTap(4);
					}
				}
				else
				{
					switch(touch.phase)
					{
						case TouchPhase.Began:
							Pan(InteractionInputManager.PanMode.Start, Vector3.zero);
							okSoFarToActivateObject = true;
							break;
						case TouchPhase.Moved:
							// A press younger than minTimeToActivatePan does not pan. If it moves
							// once it has grown too old to activate an object, it also loses the
							// chance to activate.
							if(IsPanActive)
							{
								Pan(InteractionInputManager.PanMode.Move, -touch.deltaPosition);
							}
							else if(!CanActivateObject)
							{
								okSoFarToActivateObject = false;
							}
							break;
						case TouchPhase.Canceled:
						case TouchPhase.Ended:
							if(testForObjectHits && CanActivateObject)
							{
								TryToActivateObject(touch.position);
							}
							// The touch's last delta, scaled by velocitySensitivity, is passed
							// along as the release vector.
							Pan(InteractionInputManager.PanMode.Stop, -touch.deltaPosition * velocitySensitivity);
							break;
					}
				}
			}
			else if(Input.touchCount == 2)
			{
				// Only the second finger's tap count is read; the first finger is assumed to be
				// held.
				Touch touch = Input.touches[1];
				// This has no phase check, so these events fire on every frame the second touch
				// reports a tap count above 1.
				if(touch.tapCount > 1)
				{
					if(OnOneHoldTwoMultiTap != null)
					{
						OnOneHoldTwoMultiTap(touch.tapCount);
					}
				
					if(touch.tapCount == 2 && OnOneHoldTwoDoubleTap != null)
					{
						OnOneHoldTwoDoubleTap(2);
					}
					else if(touch.tapCount == 3 && OnOneHoldTwoTripleTap != null)
					{
						OnOneHoldTwoTripleTap(3);
					}
					else if(touch.tapCount == 4 && OnOneHoldTwoQuadrupleTap != null)
					{
						OnOneHoldTwoQuadrupleTap(4);
					}
				}
			}
			else if(released)
			{
				FadeRelease();
			}
		}
	}
	
	void LateUpdate()
	{
		Vector3 position = transformToTranslate.position;
		position.y = cameraY;
		
		if(honorClamp)
		{
			// Min then Max keeps X within [leftClamp, rightClamp] and Z within [bottomClamp,
			// topClamp].
			position.x = Mathf.Max(Mathf.Min(position.x, rightClamp), leftClamp);
			position.z = Mathf.Max(Mathf.Min(position.z, topClamp), bottomClamp);
		}
		
		if(manualSlideToModeActive)
		{
			// Coordinates are truncated to int, so sub-unit creep still counts as steady. The
			// counter is not reset when movement resumes, so the frames need not be consecutive.
			if(((int)prevPosition.x == (int)position.x) && ((int)prevPosition.z == (int)position.z))
			{
				manualSteadyFrameCounter++;
			}
			if(manualSteadyFrameCounter == MANUAL_STEADY_FRAME_COUNT)
			{
				manualSlideToModeActive = false;
				if(OnReachedManualLocation != null)
				{
					OnReachedManualLocation(transformToTranslate.position);
				}
			}
		}
			
		transformToTranslate.position = position;
		
		foreach(GameObject go in objectsToNotifyOfTranslation)
		{
			// The value sent is previous minus current position, the opposite of this frame's
			// movement.
			go.SendMessage("OnInteractionInputManagerTranslation", (prevPosition - transformToTranslate.position));
		}
	}
	
	void HandleKeyboardInput()
	{
		kbMvmtCache.x = Input.GetAxis("Horizontal");
		kbMvmtCache.y = Input.GetAxis("Vertical");
		// panSensitivity is already multiplied by five at this point, and the move is not scaled
		// by Time.deltaTime.
		transformToTranslate.Translate(kbMvmtCache * panSensitivity);
	}
	
	void HandleMouseInput()
	{
		if(Input.GetMouseButtonDown(0))
		{
			Pan(InteractionInputManager.PanMode.Start, Input.mousePosition);
			okSoFarToActivateObject = true;
		}
		
		if(Input.GetMouseButton(0))
		{
			if(IsPanActive)
			{
				Pan(InteractionInputManager.PanMode.Move, Input.mousePosition);
			}
			else if(!CanActivateObject)
			{
				okSoFarToActivateObject = false;
			}
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			if(testForObjectHits && CanActivateObject)
			{
				TryToActivateObject(Input.mousePosition);
			}
			Pan(InteractionInputManager.PanMode.Stop, (previousPosition - Input.mousePosition) * velocitySensitivity);
		}
		
		// The glide runs on every frame, even while the button is held; a new press clears
		// released through Pan Start.
		if(released)
		{
			FadeRelease();
		}
	}
	
	void FadeRelease()
	{
		// Each frame spends a fraction of the remaining total. For example, with a total of
		// (100,0,0), sensitivity 0.3 after Awake, decay 0.5 and a frame of 0.02 s, the step is 0.3
		// units and about 99.7 remains. The steps shrink geometrically until the squared magnitude
		// falls below 1.
		Vector3 delta = totalAmountMoved * releasedMovementSensitivity * Time.deltaTime * releasedMovementDecaySpeed;
		transformToTranslate.Translate(delta);
		totalAmountMoved -= delta;
		
		if(totalAmountMoved.sqrMagnitude < 1)
		{
			released = false;
		}
	}
	
	bool CanActivateObject
	{
		get
		{
			// For example, with the default of 2 s, a press begun at t=10 can still activate an
			// object when it is released at t=11.9, provided it has not moved more than a pixel in
			// any frame.
			return okSoFarToActivateObject && touchBeganTime > 0 && Time.time - touchBeganTime <= maxTimeToActivateObject;
		}
	}
	void TryToActivateObject(Vector3 point)
	{
		// A pointer over any UIManager's UI cancels the raycast, so taps on interface elements do
		// not reach scene objects.
		if(uiManagers != null)
		{
			foreach(UIManager mgr in uiManagers)
			{
				if(mgr.DidPionterHitUI(0))
				{
					return;
				}
			}
		}
		
		Ray ray = camera.ScreenPointToRay(point);
		RaycastHit hit;
		
		// The ray reaches 1000 units and hits only activateLayers. The object it hits gets an
		// Interaction message, and nothing fails if that object has no receiver.
		if(Physics.Raycast(ray, out hit, 1000, activateLayers.value)) {
			GameObject go = hit.transform.gameObject;
			go.SendMessage("Interaction", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	bool IsPanActive
	{
		get
		{
			return touchBeganTime > 0 && Time.time - touchBeganTime >= minTimeToActivatePan;
		}
	}
	void Pan(InteractionInputManager.PanMode mode, Vector3 vector3)
	{
		switch(mode)
		{
			// In the editor the argument is an absolute mouse position, and the frame delta is
			// computed from previousPosition. On device the argument is already the negated touch
			// delta.
			case InteractionInputManager.PanMode.Move:
				Vector3 amountToTranslate;
				if(Application.isEditor)
				{
					Vector3 delta = previousPosition - vector3;
					if(delta.magnitude > 1)
					{
						okSoFarToActivateObject = false;
					}
					
					amountToTranslate = delta * Time.deltaTime * panSensitivity;
					// A slow frame clears the accumulated total. Only an unbroken run of fast
					// frames just before release leaves enough momentum to glide.
					if(amountToTranslate.magnitude < releasedMovementThreshold)
					{
						totalAmountMoved = Vector3.zero;
					}
					else
					{
						totalAmountMoved += amountToTranslate;
					}
					transformToTranslate.Translate(amountToTranslate);
					previousPosition = vector3;
				}
				else 
				{
					if(vector3.magnitude > 1)
					{
						okSoFarToActivateObject = false;
					}
					amountToTranslate = vector3 * Time.deltaTime * panSensitivity;
 					if(amountToTranslate.magnitude < releasedMovementThreshold)
					{
						totalAmountMoved = Vector3.zero;
					}
					else
					{
						totalAmountMoved += amountToTranslate;
					}
					transformToTranslate.Translate(amountToTranslate);
				}
			break;
			case InteractionInputManager.PanMode.Start:
				// This time stamp starts both timing windows, for panning and for activation.
				touchBeganTime = Time.time;
				totalAmountMoved = Vector3.zero;
				released = false;
				if(Application.isEditor)
				{
					// Only the editor path tracks absolute positions; touch deltas need no
					// baseline.
					previousPosition = vector3;
				}
			break;
			case InteractionInputManager.PanMode.Stop:
				touchBeganTime = 0;
				// A release begins a glide only if the accumulated fast movement reaches the
				// threshold.
				if(totalAmountMoved.magnitude >= releasedMovementThreshold)
				{
					released = true;
				}
			break;
		}
	}
}
