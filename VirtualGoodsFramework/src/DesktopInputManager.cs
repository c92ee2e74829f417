/*
 * Declares an empty MonoBehaviour, so adding it to an object does nothing by itself.
 */
using UnityEngine;

public class DesktopInputManager : MonoBehaviour {
}
