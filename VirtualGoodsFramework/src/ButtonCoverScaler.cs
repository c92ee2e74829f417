/*
 * Sets the scale of the first child's first child once at start, then removes this component.
 */
using UnityEngine;

public class ButtonCoverScaler : MonoBehaviour {
  public Vector3 scale = new Vector3(438f, 1f, 360f);
  
	// Use this for initialization
	void Start () {
    Transform t = transform.GetChild(0);
    if (t) {
      Transform g = t.GetChild(0);
      if (g) {
        g.localScale = scale;
        Destroy(this);
      }
    }
	}
 }
