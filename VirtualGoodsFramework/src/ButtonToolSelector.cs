/*
 * Represents one choice inside a tool panel. It shows its tool's stock as the button label. When
 * pressed, it plays a short scale bounce, hands the tool to the panel controller, raises
 * OnToolSelected and closes the panel. Initialize runs lazily from UpdateState and caches the
 * manager, the button and the matching good. stethoscope and syringe are treated as default tools
 * and never show a count.
 */
using UnityEngine;
using System.Collections;

public class ButtonToolSelector : MonoBehaviour {
  public delegate void ButtonToolSelectorHandler(string toolId);
  public static event ButtonToolSelectorHandler OnToolSelected;
  
  public ButtonPowerupPanelController   panelController;
  public PanelToolsBase                 toolPanel;
  public string                         toolId;
  public int                            index;
 
  VirtualGoodsManager                   vgm;
  UIButton                              button;
  VirtualGoodsFramework.VirtualGood     good;
  /// <summary>
  /// Guards Initialize so the lookups happen once; a good that was missing at that time is not
  /// searched for again.
  /// </summary>
  bool                                  initialized = false;

  public void Initialize() {
    if (initialized) {
      return;
    }   
    initialized = true;
    vgm = VirtualGoodsManager.instance;
    button = GetComponent(typeof(UIButton)) as UIButton;
    
    if (toolId.Length > 0 && vgm != null) {
      good = vgm.FindGoodByName(toolId);
      if (good == null) {
        Debug.Log("unable to locate virtual good: " + toolId);
      }
    }
  }

  /// <summary>
  /// An empty toolId disables the button; goods that were not found and the two default tools keep
  /// their current state.
  /// </summary>
  public void UpdateState() {
    Initialize();
    if (toolId.Length == 0) {
      button.SetControlState(UIButton.CONTROL_STATE.DISABLED);
      button.Text = string.Empty;
    }
    else if (good != null && toolId != "stethoscope" && toolId != "syringe") {
      int quantity = good.quantity;

      if (quantity > 0) {
        button.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        button.Text = quantity.ToString();
      }
      else {
        button.SetControlState(UIButton.CONTROL_STATE.DISABLED);
        button.Text = string.Empty;
      }
    }
  }
  
  private void OnNewToolSelected() {
    if (toolId.Length > 0) {
      StartCoroutine(SelectThisTool());
    }
    else {
      toolPanel.Hide();
      Debug.LogError("tool selection button has an invalid toolId specified");
    }
  }

  /// <summary>
  /// Grows to 1.15x over 0.1 s and shrinks back over 0.1 s, so the selection takes effect about 0.2
  /// s after the press.
  /// </summary>
  IEnumerator SelectThisTool() {
    // update the tool panel toggler, and close the tool panel
    AnimateScale.Do(gameObject, EZAnimation.ANIM_MODE.To, Vector3.one * 1.15f, EZAnimation.sinusOut, 0.1f, 0f, null, null);
    yield return new WaitForSeconds(0.1f);
    AnimateScale.Do(gameObject, EZAnimation.ANIM_MODE.To, Vector3.one, EZAnimation.sinusOut, 0.1f, 0f, null, null);
    yield return new WaitForSeconds(0.1f);
    // A quantity is shown only for a found good that is not a default tool; when no good was
    // found, 0 is passed.
    panelController.ToolSelected(toolId, index, good != null && toolId != "stethoscope" && toolId != "syringe", good != null ? good.quantity : 0);

    if (OnToolSelected != null) {
      OnToolSelected(toolId);
    }
    toolPanel.Hide();
  }
}
