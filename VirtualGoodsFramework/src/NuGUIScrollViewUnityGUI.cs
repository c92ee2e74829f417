/*
 * Shows a Unity GUI scroll view whose content is drawn by an assigned
 * NuGUIScrollViewContentManager, and lets a single-touch drag scroll it. OnSpriteSheetReady sizes
 * the on-screen rectangle (positionPortal) from the screen scale and the layout settings. It sets
 * the content rectangle (viewPortal) to the same size, placed at the origin. Each GUI pass in
 * DrawUnityGUI places the content manager's Draw between GUI.BeginScrollView and GUI.EndScrollView
 * and stores the scroll position that comes back. Touch input in Update goes through the clamping
 * ScrollPositionX/Y setters, and OnVisible enables the component only while it is visible and has
 * a content manager.
 */
using UnityEngine;

public class NuGUIScrollViewUnityGUI : NuGUIUnityGUIObject
{
	public bool   portalScrollingX = false;
	public bool   portalScrollingY = true;
	public float  portalScrollingSensitivity = 1.0f;
	
	public NuGUIScrollViewContentManager scrollViewContentManager = null;	
	public ScrollBarType                 horizontalScrollBar = ScrollBarType.GUISkin;
	public bool                          alwaysShowHorizontalScrollBar = false;
	public int                           horizontalScrollBarStyle = NO_STYLE;	
	public ScrollBarType                 verticalScrollBar = ScrollBarType.GUISkin;
	public bool                          alwaysShowVerticalScrollBar = false;
	public int                           verticalScrollBarStyle = NO_STYLE;
	public NuGUIVerticalScrollBar        customVerticalScrollBar = null;
	
	private Vector2   scrollPosition = Vector2.zero;
	private Rect      positionPortal;
    private Rect      viewPortal;
	
	private GUIStyle  styleHorizontal = GUIStyle.none;
	private GUIStyle  styleVertical = GUIStyle.none;
	
	private bool      customStyle = true;
	
    #region MonoBehaviour loop	
	protected override void Awake()
	{
		base.Awake();
		
		// The always-show flags stay true only for bars that are drawn from the GUISkin.
		alwaysShowHorizontalScrollBar &= (horizontalScrollBar == ScrollBarType.GUISkin);
		alwaysShowVerticalScrollBar &= (verticalScrollBar == ScrollBarType.GUISkin);
			
		// customStyle ends false if any GUISkin bar has no style index. DrawUnityGUI then uses the
		// BeginScrollView overload that takes no styles, for both bars. A bar of another type
		// keeps GUIStyle.none.
		if(horizontalScrollBar == ScrollBarType.GUISkin)
		{
			if(NO_STYLE != horizontalScrollBarStyle)
			    styleHorizontal = guiSkin.customStyles[horizontalScrollBarStyle];
			else
				customStyle = false;
		}
		
		if(verticalScrollBar == ScrollBarType.GUISkin)
		{
			if(NO_STYLE != verticalScrollBarStyle)
				styleVertical = guiSkin.customStyles[verticalScrollBarStyle];
			else
				customStyle = false;
		}

		// Without a content manager the component disables itself, because DrawUnityGUI and
		// OnVisible both call into it.
		if(null == scrollViewContentManager)
		{
			Debug.LogError("NuGUIScrollViewUnityGUI does not have a NuGUIScrollViewContentManager object assigned: " + name);
			enabled = false;
		}
		else
			scrollViewContentManager.SetScrollView(this);  // set the self scroll view
	}
	#endregion
	
    #region NuGUI Sprite Sheet Callback	
	protected virtual void OnSpriteSheetReady(NuGUISpriteSheet spriteSheet)
	{
		guiManager = spriteSheet.GUIManager;
        // Starts from the current local scale, so an axis that is not scaled to the screen keeps
        // its value.
        Vector3 adjustment = transform.localScale;
        
		#region Set/Cache values that are relative to screen scale
        if(scaleWidthToScreenWidth)
        { 
            adjustment.x = NuGUIObject.screenScale.x;
            // Example: a width of 200 with screenScale.x of 1.5 gives an actualWidth of 300.
            actualWidth = width * adjustment.x;
        }

        if(scaleHeightToScreenHeight)
        { 
            adjustment.y = NuGUIObject.screenScale.y;
            actualHeight = height * adjustment.y;
        }

        // Only an object without a parent has its local scale replaced.
        if(null == parent)
            transform.localScale = adjustment;
		#endregion
		
		location = CalculateActualLocation(location, (scaleWidthToScreenWidth && scaleHeightToScreenHeight));
		currentLocation = location;	
		
		// positionPortal is the on-screen rectangle in GUI coordinates. viewPortal is the content
		// area; it starts at the same size but is placed at 0,0.
		positionPortal = new Rect(location.x, location.y, actualWidth, actualHeight);
        viewPortal = positionPortal;
		
		// Set the viewport for scrolling
		viewPortal.x = viewPortal.y = 0;
		
		gameObject.layer = spriteSheet.gameObject.layer;
		
		Visible = visible;  // update visibility
    }
    #endregion
	
	#region Visibility Callback
	protected override void OnVisible()
	{
		// Each time the component becomes enabled, the content manager is registered again and
		// SetUp is called.
		enabled = Visible && (null != scrollViewContentManager);
		
		if(enabled)
		{
			scrollViewContentManager.SetScrollView(this);
		    scrollViewContentManager.SetUp();
		}
	}
    #endregion
	
	#region Public interface
	public float ViewPortalWidth
	{
        get
        {
			return viewPortal.width;
        }

		set
		{
			viewPortal.width = value;
		}
	}
	
	public float ViewPortalHeight
	{
        get
        {
			return viewPortal.height;
        }

		set
		{
			viewPortal.height = value;
		}
	}
	
	public Vector2 ScrollPosition
    {
        get
        {
			return scrollPosition;
        }

        set
        {
			scrollPosition = value;
        }
    }
	
	public float ScrollPositionX
    {
        get
        {
			return scrollPosition.x;
        }

		set
		{
			scrollPosition.x = value;
			
			// The value is clamped to 0 through viewPortal.width. Example: with a width of 500,
			// setting 620 stores 500 and setting -10 stores 0. The ScrollPosition setter stores
			// its value without this clamp.
			if(scrollPosition.x < 0)
				scrollPosition.x = 0;
			else if(scrollPosition.x > viewPortal.width)
				scrollPosition.x = viewPortal.width;
		}
    }

	public float ScrollPositionY
    {
        get
        {
			return scrollPosition.y;
        }

		set
		{
			scrollPosition.y = value;
	
			if(scrollPosition.y < 0)
				scrollPosition.y = 0;
			else if(scrollPosition.y > viewPortal.height)
				scrollPosition.y = viewPortal.height;
		}
    }

	protected override void DrawUnityGUI()
	{
        // BeginScrollView returns the position after any drag on its scroll bars, so the stored
        // value follows user input on each pass.
        if(customStyle)
		    scrollPosition = GUI.BeginScrollView(positionPortal, scrollPosition, viewPortal, alwaysShowHorizontalScrollBar, alwaysShowVerticalScrollBar, styleHorizontal, styleVertical);
		else
			scrollPosition = GUI.BeginScrollView(positionPortal, scrollPosition, viewPortal, alwaysShowHorizontalScrollBar, alwaysShowVerticalScrollBar);
		
    	// Draw runs between BeginScrollView and EndScrollView, so its content is clipped to
    	// positionPortal and offset by the scroll position.
    	scrollViewContentManager.Draw(positionPortal, scrollPosition, guiSkin);

        GUI.EndScrollView();

		// The custom bar gets the vertical position as a fraction of the content height. Example:
		// a y of 150 with a height of 600 gives 0.25.
		if(null != customVerticalScrollBar)
			customVerticalScrollBar.SetAtPercent(scrollPosition.y / viewPortal.height);
	}
	#endregion

    #region MonoBehaviour loop
    void Update()
    {
        if((portalScrollingX || portalScrollingY))
        {
            // Only single-touch drags scroll. A touch outside positionPortal is ignored, and only
            // the Moved phase applies its delta, scaled by the sensitivity, through the clamping
            // setters.
            if(Input.touchCount == 1)
			{
				Touch t = Input.touches[0];
				
				if(!WithinWindow(t))
					return;
					
				if(t.phase == TouchPhase.Moved)
				{
                    if(portalScrollingX)
                        ScrollPositionX += t.deltaPosition.x * portalScrollingSensitivity;

                    if(portalScrollingY)
                        ScrollPositionY += t.deltaPosition.y * portalScrollingSensitivity;
                }
			}
        }
    }
    #endregion
	
	private bool WithinWindow(Touch touch)
    {
        Vector2 pos = touch.position;
        // Touch positions count y upward from the bottom of the screen, while GUI rectangles count
        // it from the top. Example: on a screen 480 pixels high, a touch at y 400 becomes 80.
        // Touches on the edges count as inside.
        pos.y = Screen.height - pos.y;

		return (pos.x >= positionPortal.x && pos.x <= positionPortal.x + positionPortal.width &&
			    pos.y >= positionPortal.y && pos.y <= positionPortal.y + positionPortal.height);
    }

    public override Vector2 CalculateActualLocation(Vector2 location, bool scaleToScreen)
    {
        // The starting point is the location plus the manager's MaintainOffset margin, scaled by
        // the screen scale when scaleToScreen is set.
        Vector2 margin = guiManager.MaintainOffset; 
        Vector2 scalePosition = location + margin;

        if(scaleToScreen)
            scalePosition = Vector2.Scale(scalePosition, NuGUIObject.screenScale);

        // An alignment value not matched below keeps that starting point. A matched value replaces
        // it outright, using only the margin and the screen size. Screen.width / 2 is integer
        // division, so a width of 801 gives 400.
        switch(horizonalAlign)
        {
            case HAlign.Center:
				scalePosition.x = Screen.width / 2;
                break;

            case HAlign.Left:
				scalePosition.x = margin.x;
                break;

            case HAlign.Right:
                scalePosition.x = Screen.width - margin.x;
                break;
        }

        switch(verticalAlign)
        {
            case VAlign.Bottom:
                scalePosition.y = Screen.height - margin.y;
                break;

            case VAlign.Center:
		        scalePosition.y = Screen.height / 2;
                break;

            case VAlign.Top:
		        scalePosition.y = margin.y;			
                break;
        }

        // Anchors shift the point by this object's Width or Height, and values not matched leave
        // it unchanged. Example: HAlign.Right with margin.x 10 on a screen 800 wide gives 790, and
        // HAnchor.Right with a Width of 200 then gives 590.
        switch(horizonalAnchor)
        {
            case HAnchor.Center:
                scalePosition.x -= (Width / 2);
                break;

            case HAnchor.Right:
                scalePosition.x -= Width;
                break;
        }

        switch(verticalAnchor)
        {
            case VAnchor.Bottom:
                scalePosition.y -= Height;
                break;

            case VAnchor.Center:
                scalePosition.y -= (Height / 2f);
                break;
        }

        if(scaleOffsetToScreen)
            scalePosition += Vector2.Scale(offset, NuGUIObject.screenScale);
        else
            scalePosition += offset;

        // A parent's Location is added last, after the offset.
        if((null != parent) && locationRelativeToParent)
            scalePosition += parent.Location;
		
        return scalePosition;
    }
	
    public enum ScrollBarType
    {
        None,
        GUISkin,
        Custom
    }
}
