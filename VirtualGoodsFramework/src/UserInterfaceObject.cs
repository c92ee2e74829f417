/*
 * Places a UI object on the camera's XZ plane from screen alignment, anchor, position and offset.
 * Awake caches the transform and screen size, may copy the reference camera's orthographic size,
 * and then calls GoHome, which can be called again to re-place the object. Subclasses that
 * override Awake must call the base.
 */
using UnityEngine;

public abstract class UserInterfaceObject : MonoBehaviour
{
    #region Fields
	public Camera referenceCamera;

	public float width;
	public float height;
    public float orthographicSize = 320.0f;
    public bool autoOrthographicSize = true;

	public HAlign horizonalAlign;
	public HAnchor horizonalAnchor = HAnchor.Center;
	public VAlign verticalAlign;
	public VAnchor verticalAnchor = VAnchor.Center;

	public Vector2 position;
	public Vector2 offset;
	
    Transform me;

	int sw;
	int sh;
    #endregion

    #region Unity Messaging
    protected virtual void Awake()
    {
        me = transform;

        sw = Screen.width;
        sh = Screen.height;

        // Only an exact width of 2048 is halved.
        if (sw == 2048)
        {
            // Halve the resolution to ensure everything gets positioned and scaled
            // in a consistent way across everything.
            sw /= 2;
            sh /= 2;
        }
        
        if (autoOrthographicSize && referenceCamera)
        {
            orthographicSize = referenceCamera.orthographicSize;
        }

        GoHome();
    }
    #endregion

    #region Home
    public void GoHome()
	{
		float x = position.x;
		float y = position.y;

        float rescale;

        // Screens up to 480 high convert pixel extents into orthographic units; e.g. sh 320 with
        // size 320 gives rescale 2, so a width of 480 spans -480 to 480. Taller screens use pixels
        // unchanged.
        if (sh <= 480)
        {
            rescale = orthographicSize / (sh / 2.0f);
        }
        else
        {
            rescale = 1.0f;
        }

		// None, the default, keeps the coordinate from position instead of snapping it to an edge
		// or the centre; VAlign below does the same.
		switch (horizonalAlign)
		{
			case HAlign.Left:
                x = -(sw * rescale) / 2.0f;
				break;
			
			case HAlign.Center:
				x = 0;
				break;
			
			case HAlign.Right:
                x = (sw * rescale) / 2.0f;
				break;
		}

		switch (horizonalAnchor)
		{
			case HAnchor.Left:
				x = x + (width / 2.0f);
				break;
			case HAnchor.Right:
				x = x - (width / 2.0f);
				break;
		}

		switch (verticalAlign)
		{
			case VAlign.Top:
                y = (sh* rescale) / 2.0f;
				break;
			
			case VAlign.Center:
                y = 0;
				break;
			
			case VAlign.Bottom:
                y = -(sh * rescale) / 2.0f;
				break;
		}

		switch (verticalAnchor)
		{
			case VAnchor.Top:
				y = y - (height / 2.0f);
				break;
			
			case VAnchor.Bottom:
				y = y + (height / 2.0f);
				break;
		}

		// Screen y becomes world z and the current world y is kept, so the object moves only
		// within its horizontal plane.
		Vector3 home = new Vector3(x, me.position.y, y);

		me.position = home + new Vector3(offset.x, 0.0f, offset.y);
	}
    #endregion

    #region Simple Enumerations
    public enum HAnchor
	{
		Left,
		Right,
		Center
	}
	
	public enum HAlign
	{
        None,
		Left,
		Right,
		Center
	}
	
	public enum VAnchor
	{
		Top,
		Bottom,
		Center
	}
	
	public enum VAlign
	{
        None,
		Top,
		Bottom,
		Center
	}
    #endregion
}
