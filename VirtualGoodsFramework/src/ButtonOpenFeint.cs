/*
 * Holds only a delay setting, which defaults to 0.5 seconds.
 */
using UnityEngine;

public class ButtonOpenFeint : MonoBehaviour {
  public float  delay = .5f;
}
