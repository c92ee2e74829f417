using UnityEngine;

// The object that is to render 3D text must have a TextMesh and a MeshRenderer
[RequireComponent(typeof (TextMesh))]
[RequireComponent(typeof(MeshRenderer))]

public class NuGUIScalableTextObject : NuGUIObject
{
	const float OFFSET_ADJUST_Y = -0.3f;
    
	// Cache the TextMesh component to make it easier to use
	TextMesh textMesh;
	
	public float scale = 1.0f;
		
	public bool  useDefaultShader = true;
	public bool  useSharedMaterial = true;
	
    private void Awake()
    {
		// Get the reference to the text mesh component to cache it for later use
		textMesh = GetComponent(typeof(TextMesh)) as TextMesh;
		
		if(useDefaultShader)  // use our default shader
			renderer.sharedMaterial.shader = Shader.Find("NuGUI/GUI 3D Text");
    }
	
	public string Text
    {
		get
		{
			// Text may be read or written before Awake has cached the TextMesh, so the component
			// is fetched lazily here too.
			if(!textMesh)
				textMesh = GetComponent(typeof(TextMesh)) as TextMesh;
			
			return textMesh.text;
		}
		
        set
        {
			if(!textMesh)
				textMesh = GetComponent(typeof(TextMesh)) as TextMesh;
			
			textMesh.text = value;       
        }
    }
	
    public override Color Tint
    {
		get
		{
			// With useSharedMaterial, the tint applies to every object on that material. Otherwise
			// renderer.material gives this object its own material copy.
			return (useSharedMaterial) ? renderer.sharedMaterial.color : renderer.material.color;
		}
		
        set
        {
			if(useSharedMaterial)
        	    renderer.sharedMaterial.color = value; // tint shared
			else
				renderer.material.color = value;  // tint locally
        }
    }
	
	/// <summary>
	/// The setter ignores its value. The size comes only from CalculateBounds.
	/// </summary>
	public override float Width
    {
		get
		{
			return width;
		}		
		set
		{
		}  
    }
	
	public override float Height
    {
		get
		{
			return height;
		}
		
		set
		{
		}         
    }
	
	public float Scale
    {
		get
		{
            return scale;
		}
		
        set
        {
			scale = value;
        	transform.localScale = new Vector3(scale, scale, 1);   // Dont need to adjust, TextMesh handles scaling adjustments
        }
    }

	protected override void OnLocationChanged() 
	{
		NormalizeToScreen();
	}
	
	private void CalculateBounds()
	{
        // Add a temporary GUIText component so we can calculate the screen width and height of the text
        gameObject.AddComponent(typeof(GUIText));
       
   		// Assign the text to our temporary text object so we can determine it's screen width and height
        guiText.text = Text;
		
		// GUIText uses the same material as our 3D text
		guiText.material = renderer.sharedMaterial;
		
		// GUIText needs to know the font to use
		guiText.font = textMesh.font;
		
        Rect screenRect = guiText.GetScreenRect();
 
		// Example: a screen rect of 100x20 at Scale 2 without height scaling gives 200x40. With
		// height scaling, the factor is ScaledScreen.scale.y alone.
		float adjustment = (scaleHeightToScreenHeight) ? ((Scale * ScaledScreen.scale.y) / Scale) : Scale;
		
		width = screenRect.width * adjustment;
		height = screenRect.height * adjustment;
		
        // Destroy it!
        DestroyImmediate(guiText);
	}

    public override float Depth
    {
        get
        {
            return depth;
        }

        set
        {
            depth = value;
            transform.position = new Vector3(0, 0, value);       
        }
    }

	protected override void OnVisible()
	{
		renderer.enabled = visible;
	}	
	
	protected virtual void OnSpriteSheetReady(NuGUISpriteSheet spriteSheet)
	{
	    guiManager = spriteSheet.GUIManager;		
        gameObject.layer = spriteSheet.gameObject.layer;
				
		// Scale must be set before CalculateBounds, because the measurement uses it. Location is
		// assigned last so its position overrides the x and y that the Depth setter zeroes.
		Scale =  scale * ((scaleHeightToScreenHeight) ? ScaledScreen.scale.y : 1);		
		
		CalculateBounds();
		Tint = color;
		Depth = depth;
		
		location = CalculateActualLocation(location, (scaleWidthToScreenWidth && scaleHeightToScreenHeight));		
		currentLocation = location;
		Location = location;
	}
	
    private void NormalizeToScreen()
    {		
        Vector2 origin = new Vector2(Screen.width / 2, Screen.height / 2);

        Vector3 newPosition = new Vector3(currentLocation.x, currentLocation.y, depth);

		// normalize x and y to the screen (middle of screen is 0,0)
		newPosition.x = newPosition.x  - origin.x;
		// The y axis is flipped around the screen middle. Example: on an 800x600 screen, location
		// (100,50) becomes (-300,250).
		newPosition.y = origin.y - newPosition.y; 
		
        gameObject.transform.localPosition = newPosition;
    }	
}
