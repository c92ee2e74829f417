/*
 * Opens the configured url in a browser when pressed.
 */
using UnityEngine;

public class ButtonHelp : MonoBehaviour {
  public string  url;

  private void OnPressed() {
    WebBrowser.OpenURL(url);
  }
}
