/*
 * Plays a frame animation by moving the UV offset of a graphic across a grid of frames laid out in
 * rows of animationColumns. StartFPS checks a 1-based frame range, a speed and a mode, stores them
 * in the private fields, and shows the first frame. It then schedules FrameHandler through
 * InvokeRepeating at intervals of 1 / fps seconds. FrameHandler steps currentFrame by frameDir and
 * stops, wraps or reverses according to the mode, and ShowFrame turns a frame number into a UV
 * offset. StopFPS cancels the schedule and leaves the last frame shown.
 */
using UnityEngine;

public class NuGUISequencedObject : NuGUIGraphicObject
{
    public enum FrameMode
    {
      ForwardOneShot,   
      BackwardOneShot,
      ForwardLoop,
      BackwardLoop,
      Bounce
    }
    
	public Vector2  animationUV = new Vector2(0.0f, 0.0f);
	public int      animationColumns = 1;
	public int		animationMaxFrames = 1;
	
    /// <summary>
    /// StartFPS writes these fields and FrameHandler reads them. frameDir is +1 or -1, and Bounce
    /// flips it.
    /// </summary>
    private int startFrame;
    private int endFrame;
    private int currentFrame;
    private int frameDir;
    private float fps;
    private FrameMode frameMode;
    
	public Vector2 AnimationUV
    {
		get
		{
			return animationUV;
		}
		
        set
        {
			animationUV = value;
        }
    }
	
	public int AnimationColumns
    {
		get
		{
			return animationColumns;
		}
		
        set
        {
			// Values of zero or less become 1, which keeps the division and modulo in ShowFrame
			// defined when the value is set through this property.
			if(value > 0)
			    animationColumns = value;
			else
				animationColumns = 1;
        }
    }

	public int AnimationMaxFrames
    {
		get
		{
			return animationMaxFrames;
		}
		
        set
        {
			if(value > 0)
				animationMaxFrames = value;
			else
				animationMaxFrames = 1;
        }
    }
	
	#region Animation API (NOTE: This is naive, it assumes the client knows what they are doing
    // Starts the sequence.
    // Make sure that you use the UV offset to specify any non-default sheet offset before calling this function.
    public int StartFPS(int StartVal, int EndVal, float Speed, FrameMode AnimMode)
    {
        // check input for errors
        if (StartVal < 1)
            return -1;
        // Returns -1 on bad input and 0 on success. The speed, in frames per second, may not
        // exceed the frame count, and a range of a single frame is rejected.
        if (EndVal > animationMaxFrames)			
            return -1;
        if (Speed < 0 || Speed > animationMaxFrames)
            return -1;
        if (StartVal == EndVal)
            return -1; // special case

        // assume correct mode
        switch (AnimMode)
        {
            // Forward and Bounce modes need StartVal below EndVal, backward modes need it above,
            // and frameDir starts at +1 or -1 to match.
            case FrameMode.ForwardOneShot:
                if (StartVal > EndVal)
                    return -1;
                frameDir = 1;
                break;
            case FrameMode.ForwardLoop:
                if (StartVal > EndVal)
                    return -1;
                frameDir = 1;
                break;
            case FrameMode.BackwardOneShot:
                if (StartVal < EndVal)
                    return -1;
                frameDir = -1;
                break;
            case FrameMode.BackwardLoop:
                if (StartVal < EndVal)
                    return -1;
                frameDir = -1;
                break;
            case FrameMode.Bounce:
                if (StartVal > EndVal)
                    return -1;
                frameDir = 1;
                break;
        }

        // setup object
        startFrame = StartVal;
        endFrame = EndVal;
        currentFrame = StartVal;
        fps = Speed;
        frameMode = AnimMode;

        // set initial frame
        ShowFrame(currentFrame);

        // start invoking
        CancelInvoke("FrameHandler");
        InvokeRepeating("FrameHandler", 1 / fps, 1 / fps);
        
		return 0;
    }

    // Stop the animation.
    // The current frame stays visible.
    public void StopFPS()
    {
        fps = 0;
        CancelInvoke("FrameHandler");
    }

    // Advances the frame based on the setting of StartFPS()
    public void FrameHandler()
    {
        // increment frame
        currentFrame += frameDir;

        // override if we are looping        
        switch (frameMode)
        {
            // Example: ForwardOneShot from 2 to 4 shows frames 3 and 4, then 5 passes the end and
            // StopFPS leaves frame 4 visible.
            case FrameMode.ForwardOneShot:
                if (currentFrame > endFrame)
                {
                    StopFPS();
                }
                else
                {
                    ShowFrame(currentFrame);
                }
                break;
            case FrameMode.ForwardLoop:
                if (currentFrame > endFrame)
                {
                    // Loops restart at startFrame, so a range of 1 to 3 runs 1, 2, 3, 1, 2, 3.
                    currentFrame = startFrame;
                }
                ShowFrame(currentFrame);
                break;
            case FrameMode.BackwardOneShot:
                if (currentFrame < endFrame)
                {
                    StopFPS();
                }
                else
                {
                    ShowFrame(currentFrame);
                }
                break;
            case FrameMode.BackwardLoop:
                if (currentFrame < endFrame)
                {
                    currentFrame = startFrame;
                }
                ShowFrame(currentFrame);
                break;
            case FrameMode.Bounce:
                if (frameDir > 0)
                {
                    // Stepping back by 2 keeps the end frame from showing twice. Example: a range
                    // of 1 to 4 plays 1, 2, 3, 4, 3, 2, 1, 2.
                    if (currentFrame > endFrame)
                    {
                        currentFrame -= 2;
                        frameDir = -1;
                    }
                }
                else
                {
                    if (currentFrame < startFrame)
                    {
                        currentFrame += 2;
                        frameDir = 1;
                    }
                }
                ShowFrame(currentFrame);
                break;
        }
    }

    // Shows the frame index.
    private void ShowFrame(int FrameNum)
    {        
        // range check
        if (FrameNum < 1)
            FrameNum = 1;
        // Frame numbers are clamped to the range 1 through animationMaxFrames and then made
        // zero-based.
        if (FrameNum > animationMaxFrames)
            FrameNum = animationMaxFrames;

		// Example: frame 6 with 4 columns becomes index 5, which is row 1, column 1, so the UV
		// lies one width and one height past animationUV.
		FrameNum--;
			
        // converting to row and col
        int row = FrameNum / animationColumns;
        int col = FrameNum % animationColumns;

        // set that UV
        UV = new Vector2(col * width, row * height) + animationUV;
    }
    #endregion
}
