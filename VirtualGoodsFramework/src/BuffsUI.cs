/*
 * A buff panel whose VIP button is hidden from the start.
 */
using UnityEngine;

public class BuffsUI : UIBaseWithPanel {
  public UIButton buttonVIP;

  void Start() {
    buttonVIP.Hide(true);
  }
}
