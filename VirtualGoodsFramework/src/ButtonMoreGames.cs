/*
 * On the OnMoreGames message, waits delay seconds and then shows the cross-promotion widget.
 */
using UnityEngine;

public class ButtonMoreGames : MonoBehaviour {
  public float  delay = .5f;

  private void OnMoreGames() {
    Invoke("_LaunchMoreGames", delay);
  }

  private void _LaunchMoreGames() {
    PlayHavenManager.instance.ShowCrossPromotionWidget();
  }  
}
