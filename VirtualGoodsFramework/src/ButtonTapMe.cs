/*
 * Hides its own renderer and its parent's renderer on Awake, and on OnTapMe schedules _LaunchTapMe
 * after delay seconds.
 */
using UnityEngine;

public class ButtonTapMe : MonoBehaviour {
  public float  delay = .5f;

  private void Awake() {
    renderer.enabled = false;
    transform.parent.renderer.enabled = false;
  }
  
  private void OnTapMe() {
    Invoke("_LaunchTapMe", delay);
  }

  private void _LaunchTapMe() {
  }  

}
