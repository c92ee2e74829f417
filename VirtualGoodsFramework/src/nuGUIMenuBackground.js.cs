using UnityEngine;

[RequireComponent ( typeof ( MeshRenderer ) )]

/// <summary>
/// nuGUI menu background. Creates a material at runtime and provides additional control support for the background element.
/// </summary>
public class NuGUIMenuBackground : MonoBehaviour
{
  public enum AutoScale 
  {
    None = 0,
    Screen = 1,
    NextPowerOfTwo = 2
  }

  public string defaultTexture;
  public AutoScale autoScale;

  private Material material;

  public bool useSharedMaterial = true;

  void Awake()
  {
    //Load GPU resident background texture
    if (this.useSharedMaterial)
    {
      // The shared material is changed for every renderer that uses it, and the changes are not
      // undone when this object goes away.
      this.material = renderer.sharedMaterial;
    }
    else
    {
      this.material = this.renderer.material;
    }

    if (defaultTexture.Length > 0)
    {
      SetTexture(this.defaultTexture);
    }

    switch (this.autoScale)
    {
      //Scale background quad to dimensions of the screen (default: for 320 x 240 textures )
      case AutoScale.Screen:
        transform.localScale = new Vector3(Screen.width, Screen.height, 0);
        break;

      //If your texture sizes are a power of two, use this method to scale your quad to the next largest size. This avoids texture seams (for
      //textures smaller than the device)
      case AutoScale.NextPowerOfTwo:
        int pow = 1;
        // Finds the smallest power of two not less than the width: 480 gives 512.
        for (int npot = Screen.width; pow < npot; pow <<= 1)
        {
        }

        int pow2 = 1;
        for (int npot2 = Screen.height; pow2 < npot2; pow2 <<= 1)
        {
        }

        int scaleSize = Mathf.Max(pow, pow2);

        transform.localScale = new Vector3(scaleSize, scaleSize, 0);

        // Integer division shifts the quad by half the extra size: a 480 by 320 screen with size
        // 512 gives -16, -96.
        transform.localPosition = new Vector3((Screen.width - scaleSize) / 2, (Screen.height - scaleSize) / 2,
                                              transform.localPosition.z);
        break;
    }
  }

  /// <summary>
  /// Loads a texture from the supplied path on demand and assigns it to the background material.
  /// </summary>
  /// <param name="path">
  /// Path to the texture from the resources directory (where the resources directory is the parent folder of folders
  /// containing textures like images, icons, characters etc.)
  /// </param>
  public void SetTexture(string path)
  {
    // Resources.Load gives null for an unknown path, which clears the texture.
    this.material.mainTexture = (Texture)Resources.Load(path);
  }

  /// <summary>
  /// Gets the material object associated with this single quad background.
  /// </summary>
  /// <value>The material.</value>
  public Material Material
  {
    get { return material; }

    set
    {
      material = value;
      if (this.useSharedMaterial)
      {
        this.renderer.sharedMaterial = value;
      }
      else
      {
        this.renderer.material = value;
      }
    }
  }

  /// <summary>
  /// Drops the texture reference so the material does not keep the texture alive.
  /// </summary>
  void OnApplicationQuit()
  {
    //Aggressively destroy the reference on quit.
    this.material.mainTexture = null;
  }

  public void Reset()
  {
    //Attempt to reclaim some GPU resources just incase OnApplicationQuit was not supported (unknown)
    this.material.mainTexture = null;
  }
}
