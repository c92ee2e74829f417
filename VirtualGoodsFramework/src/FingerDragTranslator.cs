// Translates a game object to track while a finger has been dragged.

using UnityEngine;

public class FingerDragTranslator : MonoBehaviour {

	public Transform transformToTranslate;
	public float minTimeToActivate = 0.25f;
	public float sensitivity = 25.0f;
	
	/// <summary>
	/// Zero means no press is pending; releasing resets it, so a drag cannot begin until the next
	/// press has been timed.
	/// </summary>
	private float touchBeganTime = 0;
    private Vector3 previousPosition;
	
	private void Awake()
	{
		if(transformToTranslate == null)
		{
			transformToTranslate = transform;
		}
	}
	
	private void Update()
	{
        // In the editor the mouse acts as a single finger; on devices the touch API is read
        // instead.
        if (Application.isEditor)
        {
            if (Input.GetMouseButtonDown(0))
            {
                touchBeganTime = Time.time;
                // The previous position is stored at the press and then only while the drag is
                // active, so the first active frame moves by everything dragged during the delay.
                previousPosition = Input.mousePosition;
            }

            if (Input.GetMouseButton(0) && touchBeganTime > 0 && (Time.time - touchBeganTime) >= minTimeToActivate)
            {
                // Previous minus current moves the object against the pointer in local space; e.g.
                // a 4-pixel rightward move at deltaTime 0.02 and sensitivity 25 translates by -2
                // on x.
                transformToTranslate.Translate((previousPosition - Input.mousePosition) * Time.deltaTime * sensitivity);
                previousPosition = Input.mousePosition;
            }

            if (Input.GetMouseButtonUp(0))
            {
                touchBeganTime = 0;
            }
        }
        else
        {
            // With two or more fingers nothing moves and the start time is left unchanged.
            if (Input.touchCount == 1)
            {
                Touch t = Input.touches[0];

                if (t.phase == TouchPhase.Began)
                {
                    touchBeganTime = Time.time;
                }
                else if (t.phase == TouchPhase.Moved)
                {
                    if (touchBeganTime > 0 && (Time.time - touchBeganTime) >= minTimeToActivate)
                    {
                        // deltaPosition is negated so that, as with the mouse, the object moves
                        // against the finger.
                        transformToTranslate.Translate(-t.deltaPosition * Time.deltaTime * sensitivity);
                    }
                }
                else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                {
                    touchBeganTime = 0;
                }
            }
        }
	}
}
