/*
 * Opens the configured url in a browser when pressed.
 */
using UnityEngine;

public class ButtonLaunchBrowser : MonoBehaviour {
  public string  url;

  private void OnPressed() {
    WebBrowser.OpenURL(url);
  }
}
