using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Base for positioned elements; placement is worked out from location, alignment, anchor, offset,
/// optional parent and the shared screen scale.
/// </summary>
public abstract class NuGUIObject : MonoBehaviour
{
	/// <summary>
	/// Location of this GUI object. Actual location depends on alignments, anchors, and offsets.
	/// </summary>
	public Vector2 location;
	/// <summary>
	/// Locations can scale with screen resolutions. Enable location scaling with scaleLocationToScreen = true.
	/// </summary>
	public Boolean scaleLocationToScreen = false;

	// True makes this object's location relative to parent's
	public Boolean locationRelativeToParent = false;
	
	public HAnchor horizonalAnchor = HAnchor.Left;
	public VAnchor verticalAnchor = VAnchor.Top;
	
	public HAlign horizonalAlign = HAlign.None;
	public VAlign verticalAlign = VAlign.None;

	public Vector2 offset = new Vector2(0.0f, 0.0f);
	public bool scaleOffsetToScreen = false;
	
	public Color color = Color.white;
	
	public Boolean onlyAlignAtStart = true;

	public float width = 0;
	public float height = 0;
	public Boolean scaleWidthToScreenWidth = false;
	public Boolean scaleHeightToScreenHeight = false;

	public float depth = 1.0f;
	
	public Boolean visible = true;
	
	public NuGUIObject[] children;
	
	public NuGUIObject parent;

	protected Vector2 currentLocation;
	protected float actualWidth = 0;
	protected float actualHeight = 0;
	protected NuGUIManager guiManager;
	
	private Boolean animating = false;
	private List<AnimationObj> animateList = new List<AnimationObj>(2);
	private GameObject callbackObject;
	private string callbackMessage = String.Empty;
	private object callbackParameters;
	private Ani.Animate animateMode;

	class AnimationObj
	{
		public float duration;
		public GameObject callbackObject;
		public string callbackMessage;
		public object callbackParameters;
		public string cmd = String.Empty;
		public Hashtable properties = new Hashtable();
	}

	protected NuGUIObject()
	{

	}

    /// <summary>
    /// This method is called by the GUIAgent (that "owns" this NuGUIObject instance) prior to the NuGUIManager
    /// becoming ready to serve instantiated GUI objects.
    /// All the NuGUIObjects will have the opportunity to assign them selves an instance of the guiManager
    /// that will be made available afterwards.
    /// 
    /// This method is also useful to set the original (as indicated in Unity Editor) width and height of the
	/// NuGUIObject.
    /// </summary>
    /// <param name="guiManager">NuGUIManager</param>
	private void OnGUIManagerPreReady(NuGUIManager guiManager)
	{
		this.guiManager = guiManager;

		// Any children of this object stored as an array in inspector?
		if(this.children != null && this.children.Length == 0)
		{
			Component [] comps = this.gameObject.GetComponentsInChildren(typeof(NuGUIObject));
			
			// GetComponentsInChildren includes this object itself, which is why one slot fewer is
			// allocated and this is skipped; only the nearest GUI children are kept, and the array
			// is cut to their number.
			if(comps.Length > 1)
			{
				this.children = new NuGUIObject[comps.Length - 1];
				int j = 0;
				for(int i = 0; i < comps.Length; i++)
				{
					NuGUIObject temp = (NuGUIObject)(comps[i]);
					
					if(temp != this && (temp.transform == this.transform || NearestGUIAncestor(temp.transform.parent) == this.transform))
					{
						this.children[j] = temp;
						this.children[j].parent = this;
						j++;
					}
				}
				Array.Resize(ref this.children, j);
			}
		}

		// Initialize the global screen scale once
		if(screenScale.x == 0.0f)
		{
			screenScale = new Vector2((float)Screen.width/(float)guiManager.referenceScreenWidth,
				(float)Screen.height/(float)guiManager.referenceScreenHeight);
		}

		// Runtime location and size start from the inspector values; width and height are not
		// scaled here.
		currentLocation = location;
		actualWidth = width;
		actualHeight = height;
	}

	private static Transform NearestGUIAncestor(Transform t)
	{
		while(t != null)
		{
			if(t.GetComponent(typeof(NuGUIObject)) != null)
				return t;
			t = t.parent;
		}
		return null;
	}

	/// <summary>
	/// Globally scales by screen resolution, or not.
	/// </summary>
	protected static Vector2 screenScale = Vector2.zero;
	public static Vector2 ScreenScale
	{
		get { return screenScale; }
	}

    /// <summary>
    /// This method is called after the NuGUIManager has been declared ready to serve instantiated objects.
    /// Use the opportunity to initialize values related to the NuGUIManager.
    /// </summary>
    /// <param name="guiManager">NuGUIManager</param>
	public void ExternalInitialization(NuGUIManager guiManager)
	{
		OnGUIManagerPreReady(guiManager);
	}
	

	/// <value>
	/// The location.
	/// </value>
	public virtual Vector2 Location
	{
		get { return currentLocation; }
		set
		{
			// Make children objects move with parent
			if(this.children != null && this.children.Length > 0)
			{
				// The delta is new minus old, so children move by the same amount as the
				// parent: moving from (10,10) to (30,10) shifts each child by (20,0).
				Vector2 delta = value - this.currentLocation;
				foreach(NuGUIObject child in this.children)
				{
					if(child != null)
						child.Location += delta;
				}
			}

			currentLocation = value;
			OnLocationChanged();
		}
	}

	/// <summary>
	/// Intention is to allow the objects to automatically adjust its visuals in response to a change in location.
	/// For example, a background may want to adjust itself to a certain size so visual no longer matches a specific location.
	/// </summary>
	protected virtual void OnLocationChanged()
	{
	}

	public virtual float LocationX
	{
		get { return currentLocation.x; }
		set
		{
			// Make children objects move with parent
			if(children != null && children.Length > 0)
			{
				// As in Location, null entries in children are skipped.
				float deltax = value - currentLocation.x;
				foreach(NuGUIObject child in children)
					if(child != null)
						child.LocationX += deltax;
			}

			currentLocation.x = value;
			OnLocationChanged();
		}
	}
	
	public virtual float LocationY
	{
		get { return currentLocation.y; }
		set
		{
			// Make children objects move with parent
			if(children != null && children.Length > 0)
			{
				float deltay = value - currentLocation.y;
				foreach(NuGUIObject child in children)
					if(child != null)
						child.LocationY += deltay;
			}

			currentLocation.y = value;
			OnLocationChanged();
		}
	}
	
	/// <summary>
	/// Reset position back to original position.
	/// </summary>
	public virtual void ResetPosition()
	{
		// currentLocation is reset first, so the setter sees a zero delta and children are not
		// moved.
		currentLocation = location;
		Location = location;
	}
	
	public virtual float Width
	{
		get { return actualWidth; }
		set
		{
			width = value;
			if(scaleWidthToScreenWidth)
			{
				// This overwrites the shared static scale, so every object reading screenScale
				// afterwards sees the new value.
				screenScale.x = (float)Screen.width/(float)guiManager.referenceScreenWidth;
				if(parent == null)
					transform.localScale = screenScale;
				// actualWidth is scaled when scaling is on; otherwise it takes width unscaled.
				actualWidth = width * screenScale.x;
			}
			else
				actualWidth = width;
			OnWidthChanged();
		}
	}

	/// <summary>
	/// override for behaviors that would like to automatically update their visuals in response to a width change
	/// </summary>
	protected virtual void OnWidthChanged()
	{
		
	}
	
	public virtual float Height
	{
		get { return actualHeight; }
		set
		{
			height = value;
			if(scaleHeightToScreenHeight)
			{
				screenScale.y = (float)Screen.height/(float)guiManager.referenceScreenHeight;
				if(parent == null)
					transform.localScale = screenScale;
				actualHeight = height * screenScale.y;
			}
			else
				actualHeight = height;
			OnHeightChanged();
		}
	}

	/// <summary>
	/// override for behaviors that would like to automatically update their visuals in response to a height change
	/// </summary>
	protected virtual void OnHeightChanged()
	{
		
	}
	
	/// <summary>
	/// Visibility cascades to every child, overriding any visibility the children had of their own.
	/// </summary>
	public virtual Boolean Visible
	{
		get { return visible; }
		set
		{
			visible = value;
			
			// Set visible state of children
			if(children != null)
			{
				foreach(NuGUIObject child in children)
					if(child != null)
						child.Visible = value;
			}
			OnVisible();
		}
	}

	/// <summary>
	/// Override for behaviors that want to "do something" when their visible status is changed.
	/// </summary>
	protected virtual void OnVisible()
	{
		
	}

	public abstract Color Tint
	{
		get; set;
	}

	public abstract float Depth
	{
		get; set;
	}

	public virtual Vector2 CalculateActualLocation(Vector2 location, Boolean scaleToScreen)
	{
		// The manager's MaintainOffset is added before scaling, and alignment then overrides the
		// axis it applies to.
		Vector2 margin = guiManager.MaintainOffset;
		Vector2 newLocation = location + margin;
		
		if(scaleToScreen || scaleLocationToScreen)
		{
			newLocation = Vector2.Scale(newLocation, screenScale);
		}
		
		switch(horizonalAlign)
		{
		// Alignment replaces the scaled location outright; for example a Center alignment on a
		// 1280 wide screen gives x = 640, whatever location was.
		case HAlign.Center: newLocation.x = Screen.width/2; break;
		case HAlign.Left: newLocation.x = margin.x; break;
		case HAlign.Right: newLocation.x = Screen.width - margin.x; break;
		}
		
		switch(verticalAlign)
		{
		case VAlign.Bottom: newLocation.y = Screen.height - margin.y; break;
		case VAlign.Center: newLocation.y = Screen.height/2; break;
		case VAlign.Top: newLocation.y = margin.y; break;
		}
				
		switch(horizonalAnchor)
		{
		// Anchors add or subtract half of Width, which implies the resulting point is the object's
		// centre; a Center anchor changes nothing.
		case HAnchor.Left: newLocation.x += Width/2.0f; break;
		case HAnchor.Right: newLocation.x -= Width/2.0f; break;
		}

		switch(verticalAnchor)
		{
		case VAnchor.Top: newLocation.y += Height/2.0f; break;
		case VAnchor.Bottom: newLocation.y -= Height/2.0f; break;
		}

		if(scaleOffsetToScreen)
		{
			newLocation += Vector2.Scale(offset, screenScale);
		}
		else
			newLocation += offset;
		
		// Determine location based on parent location
		if(parent != null && locationRelativeToParent)
		{
			// The parent's current Location is added last, after offset, only when
			// locationRelativeToParent is set.
			newLocation += parent.Location;
		}

		return(newLocation);
	}
	
	/// <summary>
	/// Animates a single NuGUIObject via the Ani library.
	/// </summary> 
	public void AnimateTo(float duration, params object[] args)
	{
		AnimateTo(duration, null, null, null, args);
	}

	/// <summary>
	/// Animates a single NuGUIObject via the Ani library; can be fed a callback to an object when animation ends.
	/// </summary>
	public void AnimateTo(float duration, GameObject callbackObject, object callbackMessage, object callbackParameters, params object[] args)
	{
		object o1, o2;
		
		AnimationObj animObj = new AnimationObj();
		animObj.cmd = "To";
		animObj.duration = duration;

		animObj.callbackObject = callbackObject;
		animObj.callbackMessage = (string)callbackMessage;
		animObj.callbackParameters = callbackParameters;

		// Arguments are read as key/value pairs; a trailing odd argument is dropped, and a
		// repeated key throws from Hashtable.Add.
		for(int i = 0; i < args.Length; i += 2)
		{
			if(i + 2 <= args.Length)
			{
				o1 = args[i];
				o2 = args[i+1];
				
				animObj.properties.Add(o1, o2);
			}
		}
		
		// This only queues the step; nothing runs until StartAnimation is called.
		animateList.Add(animObj);
	}

	/// <summary>
	/// Animates a single NuGUIObject via the Ani library.
	/// </summary>
	public void AnimateFrom(float duration, params object[] args)
	{
		AnimateFrom(duration, null, null, null, args);
	}

	/// <summary>
	/// Animates a single NuGUIObject via the Ani library; can be fed a callback to an object when animation ends.
	/// </summary>
	public void AnimateFrom(float duration, GameObject callbackObject, object callbackMessage, object callbackParameters, params object[] args)
	{
		object o1, o2;
		
		AnimationObj animObj = new AnimationObj();
		animObj.cmd = "From";
		animObj.duration = duration;

		animObj.callbackObject = callbackObject;
		animObj.callbackMessage = (string)callbackMessage;
		animObj.callbackParameters = callbackParameters;

		for(int i = 0; i < args.Length; i += 2)
		{
			if(i + 2 <= args.Length)
			{
				o1 = args[i];
				o2 = args[i+1];
				
				animObj.properties.Add(o1, o2);
			}
		}
		
		animateList.Add(animObj);
	}

	/// <summary>
	/// Animates a single NuGUIObject via the Ani library.
	/// </summary>
	public void AnimateBy(float duration, params object[] args)
	{
		AnimateBy(duration, null, null, null, args);
	}

	/// <summary>
	/// Animates a single NuGUIObject via the Ani library; can be fed a callback to an object when animation ends.
	/// </summary>
	public void AnimateBy(float duration, GameObject callbackObject, object callbackMessage, object callbackParameters, params object[] args)
	{
		object o1, o2;
		
		AnimationObj animObj = new AnimationObj();
		animObj.cmd = "By";
		animObj.duration = duration;

		animObj.callbackObject = callbackObject;
		animObj.callbackMessage = (string)callbackMessage;
		animObj.callbackParameters = callbackParameters;

		for(int i = 0; i < args.Length; i += 2)
		{
			if(i + 2 <= args.Length)
			{
				o1 = args[i];
				o2 = args[i+1];
				
				animObj.properties.Add(o1, o2);
			}
		}
		
		animateList.Add(animObj);
	}

	/// <value>
	/// Returns TRUE if Nugui object is currently in the middle of an animtion
	/// </value>
	public Boolean IsAnimating
	{
		get { return animating; }
	}

	/// <summary>
	/// Start animations passed on in the animationList().  Uses animateMode passed by user.
	/// </summary>
	public Boolean StartAnimation(Ani.Animate animateMode)
	{
		return StartAnimation(animateMode, null, null, null);
	}

	/// <summary>
	/// Start animations passed on in the animationList().  Uses animateMode passed by user; will send a callback message to the callbackObject, passing
	/// callbackParameters upon animation completion.
	/// </summary>
	public Boolean StartAnimation(Ani.Animate animateMode, GameObject callbackObject, object callbackMessage, object callbackParameters)
	{
		// Returns false without changes if a run is already in progress, so the new callback and
		// mode are ignored.
		if(!animating)
		{
			animating = true;
			this.callbackObject = callbackObject;
			this.callbackMessage = (string)callbackMessage;
			this.callbackParameters = callbackParameters;
			this.animateMode = animateMode;
			StartCoroutine(Animator());
			return true;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Stop all animations on this NuGUIObject cold turkey!
	/// </summary>
	public void StopAnimation()
	{
		// Only clears the flag; the loop notices at its next check, so the tween in progress still
		// finishes.
		animating = false;
	}

	
	/// <summary>
	/// Clear the list of animations that have been queued up for this NuGUIObject.
	/// </summary>
	public void ClearAnimation()
	{
		animateList.Clear();
	}
	
	IEnumerator Animator()
	{
		int index = 0;
		// In any mode other than Once, this loop runs until stopped or the list is cleared,
		// replaying the queue in order.
		while(animateList.Count > 0 && animating)
		{
			// If the list shrinks below index, the loop spins without yielding until it changes;
			// with Once the index stays 0.
			if(index < animateList.Count)
			{
				AnimationObj aniObj = animateList[index];
				

				switch(aniObj.cmd)
				{
				case "To":
					yield return Ani.Mate.To(this, aniObj.duration, aniObj.properties);
					break;
				
				case "From":
					yield return Ani.Mate.From(this, aniObj.duration, aniObj.properties);
					break;
				
				case "By":
					yield return Ani.Mate.By(this, aniObj.duration, aniObj.properties);
					break;
				}
				
				// Execute the callback message for this animation
				if(aniObj.callbackObject != null)
				{
            		// The per-step callback is sent only after that step's tween has finished
            		// yielding.
            		aniObj.callbackObject.SendMessage(aniObj.callbackMessage, aniObj.callbackParameters, SendMessageOptions.DontRequireReceiver);						
				}
				
				if(animateMode == Ani.Animate.Once)
				{
					if(animateList.Count > 0)
					{
						// In Once mode each finished step is removed, so the next step slides into
						// index 0.
						animateList.RemoveAt(index);					
					}
				} else {
					index++;
	
					// Restart index, if at end of animation list
					if(index >= animateList.Count)
						index = 0; 
				}
			}
		}

		// The final callback is sent after the flag clears, so a receiver can start a new run at
		// once.
		this.animating = false;

		// Send final callback for end of animation queue
		if(callbackObject != null && callbackMessage != null)
		{
			callbackObject.SendMessage(callbackMessage, callbackParameters, SendMessageOptions.DontRequireReceiver);						
		}
	}
}
