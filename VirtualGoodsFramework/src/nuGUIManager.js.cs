/*
 * Sets up the GUI at scene start: computes a centring offset, removes the GUI layers from the
 * cameras Camera.allCameras returns, and builds a camera for each NuGUICamera entry marked
 * construct. Only then does it broadcast the ready messages to its own object and children.
 * Realize sets each new camera to render a single layer at pixel scale, and FirstEnabledCamera
 * hands components a camera from that set.
 */
using UnityEngine;
using System.Collections.Generic;

public class NuGUIManager : MonoBehaviour
{
  public NuGUICamera[] guiCameras;
  public int allocBlockSize = 16;
  public int referenceScreenWidth = 480;
  public int referenceScreenHeight = 320;
  public LayerMask guiCameraLayers;
  public bool maintainGuiDimensions = true;
  public bool dontDestroyOnLoad;
  public float audioVolume = 1;

  /// <summary>
  /// The guiManager offset that centers the gui.
  /// </summary>
  private Vector2 maintainOffset = Vector2.zero;

  /// <summary>
  /// Holds only the constructed cameras, in guiCameras order.
  /// </summary>
  private List<Camera> cameras = new List<Camera>(5);

  void Awake()
  {
    //persist across levels.
    if (this.dontDestroyOnLoad)
    {
      DontDestroyOnLoad(this.gameObject);
    }
    
    ScaledScreen.Initialize(referenceScreenWidth, referenceScreenHeight);
    
    if (this.maintainGuiDimensions)
    {
      // This is half the size difference, so a 960x640 screen with a 480x320 reference gives (240,
      // 160).
      this.maintainOffset.x = (Screen.width - this.referenceScreenWidth) / 2f;
      this.maintainOffset.y = (Screen.height - this.referenceScreenHeight) / 2f;
    }
    
    foreach (Camera c in Camera.allCameras)
    {
      // Masking runs before InitializeCameras, so only cameras that already exist lose the GUI
      // layers; each new GUI camera keeps the single layer Realize gives it.
      c.cullingMask = c.cullingMask &~ guiCameraLayers.value;
    }
    
    // Cameras are built before the broadcasts below, so receivers can already use Cameras and
    // FirstEnabledCamera.
    this.InitializeCameras();
    
    //Broadcast pre and post ready messages. 
    this.gameObject.BroadcastMessage("OnGUIManagerPreReady", this, SendMessageOptions.DontRequireReceiver);
    this.gameObject.BroadcastMessage("OnGUIManagerReady", this, SendMessageOptions.DontRequireReceiver);
    
    //Backwards compatibility
    this.gameObject.BroadcastMessage("OnGUISystemPreReady", this, SendMessageOptions.DontRequireReceiver);
    this.gameObject.BroadcastMessage("OnGUISystemReady", this, SendMessageOptions.DontRequireReceiver);
  }

  void InitializeCameras()
  {
    GameObject cameraRegistry = new GameObject();
    cameraRegistry.name = "Cameras";
    cameraRegistry.transform.parent = this.transform;

    foreach (NuGUICamera camera in this.guiCameras)
    {
      if (camera.construct)
      {
        GameObject cameraGO = camera.Realize(this);
        cameraGO.transform.parent = cameraRegistry.transform;

        Camera guiCamera = cameraGO.GetComponent(typeof (Camera)) as Camera;
        // A camera is registered even when it stays disabled, so it can be enabled later through
        // Cameras.
        guiCamera.enabled = camera.enable;
        cameras.Add(guiCamera);
      }
    }
  }

  /// <summary>
  /// Gets the maintained offset.
  /// </summary>
  /// <value>The maintained offset.</value>
  public Vector2 MaintainOffset
  {
    get { return this.maintainOffset; }
  }

  public List<Camera> Cameras
  {
    get { return cameras; }
  }

  /// <summary>
  /// First enabled camera (default for new nuGUI components)
  /// </summary>
  /// <value>The first enabled camera.</value>
  public Camera FirstEnabledCamera
  {
    get
    {
      // Scans in registration order and returns null if the list is empty or no camera is enabled.
      foreach (Camera cam in cameras)
      {
        if (cam.enabled)
        {
          return cam;
        }
      }

      return null;
    }
  }
}

/// <summary>
/// NuGUI Camera.
/// </summary>
[System.Serializable]
public class NuGUICamera
{
  /// Determine if we should create this camera
  public bool construct;
  public string name;
  public string layer;
  public bool enable;

  public enum CameraMode { Standard = 0, Perspective = 1 };

  public CameraMode mode;
  public float fieldOfView;
  public bool useCustomDepth;
  public float customDepth;
  public bool overrideOrthographicSize;
  public int overridenOrthographicSize;
  public bool attachAudioListener;

  public bool enableMenuFading;

  private GUITexture menuFadeGUITexture;
  public float menuFadingTime = 1;

  /// <summary>
  /// Constructs a camera (gameobject) and returns it.
  /// </summary>
  /// <returns>The camera GameObject.</returns>
  public GameObject Realize(NuGUIManager guiManager)
  {
    int layerValue = LayerMask.NameToLayer(layer);

    // Generate a suitable name if none supplied
    GameObject cameraGO = new GameObject();
    if (name.Length > 0)
    {
      cameraGO.name = name;
    }
    else
    {
      // The fallback name uses the layer index, e.g. layer 8 gives Camera-L8.
      cameraGO.name = "Camera-L" + layerValue;
    }

    Camera cameraComponent = cameraGO.AddComponent("Camera") as Camera;
    cameraGO.AddComponent("GUILayer");
    cameraGO.transform.position = new Vector3(0, 0, -200);
    cameraGO.layer = layerValue;

    if (attachAudioListener)
    {
      cameraGO.AddComponent("AudioListener");
    }

    // Clearing only depth lets the image drawn by lower-depth cameras show behind this layer.
    cameraComponent.clearFlags = CameraClearFlags.Depth;
    cameraComponent.backgroundColor = Color.black;

    // Without a given angle, the vertical angle makes the view Screen.height units tall at
    // distance 500; e.g. height 320 gives 2*atan(0.32), about 35.5 degrees.
    if (fieldOfView > 0)
    {
      cameraComponent.fieldOfView = fieldOfView;
    }
    else
    {
      // pixel perfect lock
      cameraComponent.fieldOfView = Mathf.Atan (0.5f * Screen.height / 500) * 2 * Mathf.Rad2Deg;
    }

    cameraComponent.cullingMask = 1 << layerValue;
    cameraComponent.orthographic = (mode == CameraMode.Standard);

    if (overrideOrthographicSize)
    {
      cameraComponent.orthographicSize = overridenOrthographicSize;
    }
    else
    {
      // Half the screen height makes one world unit one pixel, e.g. 160 for a 320-pixel screen.
      cameraComponent.orthographicSize = Screen.height / 2f;
    }

    // Default depth falls as the layer rises, e.g. layer 8 gives 60 and layer 9 gives 55, so
    // lower-numbered layers draw on top.
    if (useCustomDepth)
      cameraComponent.depth = customDepth;
    else
      cameraComponent.depth = 100 - layerValue * 5;

    //Create the menu fading adjunct if required
    if (enableMenuFading)
    {
      menuFadeGUITexture = cameraGO.AddComponent( typeof(GUITexture) ) as GUITexture;
      menuFadeGUITexture.pixelInset = new Rect( 0, 0, Screen.width, Screen.height );
      // The full-screen overlay starts fully transparent; ScreenFader receives the fade time.
      Color c = menuFadeGUITexture.color;
      c.a = 0;
      menuFadeGUITexture.color = c;
                     
      ScreenFader screenFade = cameraGO.AddComponent( typeof(ScreenFader) ) as ScreenFader;
      screenFade.fadeTime = menuFadingTime;
    }
    

    return cameraGO;
  }
}
