/*
 * Pauses the game through PauseManager when it receives OnPaused.
 */
using UnityEngine;

public class ButtonPause : MonoBehaviour {
  private void OnPaused() {
    PauseManager.instance.Pause(true);
  }
}
