/*
 * Drives one tool button and its pop-up tool panel. Pressing the button shows or hides the panel,
 * and world input is off while the panel is open. When a tool is picked, ToolSelected records its
 * id, shows its frame and quantity, and applies it to the Doctor by selection type. Powerups also
 * start a timed effect, spend one unit and raise OnPowerupUsed. The id field ties together
 * purchase events, spending and the quantity label. When the count reaches 0, the doctor falls
 * back to the stethoscope or the syringe.
 */
using UnityEngine;


// one of these per layer
public class ButtonPowerupPanelController : MonoBehaviour {
  public delegate void ToolUsageHandler(string id);
  public static event ToolUsageHandler OnToolUsed;
  public delegate void PowerupUsageHandler(Def.PowerUp powerup);
  public static event PowerupUsageHandler OnPowerupUsed;

  public UIPanelManager   panelManager;
  public UIPanel          panel;
  public UIButton         button;
  public PanelToolsBase   panelToolsBase;
  public Def.ToolSelectionType     toolSelectionType;

  /// <summary>
  /// The chosen tool's index plus one, used as the button frame while that tool is active.
  /// </summary>
  int       activeFrame;
  InteractionInputManager interactionInputManager;

  /// <summary>
  /// Id of the last chosen tool; events and calls that name any other id are ignored.
  /// </summary>
  string    id;
  /// <summary>
  /// True while the panel is closed; after each button push, the input manager is enabled exactly
  /// when this is true.
  /// </summary>
  bool      panelHidden = true;
  public bool PanelHidden {
    get {
      return panelHidden;
    }
    set {
      panelHidden = value;
    }
  }

  void Awake() {
    interactionInputManager = InteractionInputManager.instance;
 
    // The label stays blank until a tool with a quantity is selected.
    button.Text = string.Empty;
    
    Unicornmailer.OnShown += HandleUnicornmailerOnShown;
    Unicornmailer.OnDismissed += HandleUnicornmailerOnDismissed;
  }

  void OnDestroy() {
    Unicornmailer.OnShown -= HandleUnicornmailerOnShown;
    Unicornmailer.OnDismissed -= HandleUnicornmailerOnDismissed;
  }

  void OnEnable() {
    VirtualGoodsFramework.VirtualGood.OnVirtualGoodBought += HandleVirtualGoodOnVirtualGoodBought;
  }

  void OnDisable() {
    VirtualGoodsFramework.VirtualGood.OnVirtualGoodBought -= HandleVirtualGoodOnVirtualGoodBought;
  }

  void HandleUnicornmailerOnDismissed(Unicornmailer mailer) {
    if (button.collider)
      button.collider.enabled = true;      
  }

  void HandleUnicornmailerOnShown(Unicornmailer mailer) {
    if (button.collider)
      button.collider.enabled = false;    
  }
  
  
  void HandleVirtualGoodOnVirtualGoodBought(VirtualGoodsFramework.VirtualGood virtualGood) {
    // A purchase refreshes the label only when it is for the current tool.
    if (virtualGood.id == id) {
      UpdateToolQuantity(id, virtualGood.quantity);
    }
  }

  void OnButtonPushed() {
    panelHidden = !panelHidden;
    if (interactionInputManager) {
      // Input stays off while the panel is open, so taps do not reach the world.
      interactionInputManager.enabled = panelHidden;
    }
    if (panelHidden) {
      panelManager.Dismiss(UIPanelManager.MENU_DIRECTION.Backwards);    
    }
    else {
      panelManager.BringIn(panel, UIPanelManager.MENU_DIRECTION.Forwards);
      // Button states are refreshed after the panel comes in, so the counts reflect current stock.
      panelToolsBase.SpecifyButtonStates();
    }
  }

  /// <summary>
  /// Spends one unit of the current tool and raises OnToolUsed; the event fires even when no good
  /// with that id is found.
  /// </summary>
  public void UseTool(string id) {
    if (this.id == id) {
      VirtualGoodsFramework.VirtualGood good = VirtualGoodsManager.instance.FindGoodByName(id);
      if (good != null) {
        // The value returned by Spend is used as the remaining quantity.
        int quantity = good.Spend(1);
        UpdateToolQuantity(id, quantity);
      }

      if (OnToolUsed != null) OnToolUsed(id);
    }
  }

  void UpdateToolQuantity(string id, int quantity) {
    if (this.id == id) {
      if (quantity > 0) {
        button.Text = quantity.ToString();
      }
      else {
        // At zero the tool is used up, so the doctor reverts to the default tool for this panel's
        // type and the button is fixed on frame 1.
        button.Text = string.Empty;

        Doctor doctor = Doctor.instance;
        if (doctor != null) {
          switch(toolSelectionType) {
            case Def.ToolSelectionType.Checkup:
              doctor.CheckupTool = Def.CheckupTool.stethoscope;
              button.FixedFrame = 1;
              button.SetCurFrame(1);
              break;
            case Def.ToolSelectionType.Cure:
              doctor.CureTool = Def.CureTool.syringe;
              button.FixedFrame = 1;
              button.SetCurFrame(1);
              break;
          }
        }
      }
    }
  }

  public void ToolSelected(string id, int index, bool showQuantity, int quantity) {
    this.id = id;
    if (interactionInputManager) {
      interactionInputManager.enabled = true;
    }

    // With index 2, the button is fixed on frame 3.
    activeFrame = index + 1;
    button.FixedFrame = activeFrame;
    button.SetCurFrame(activeFrame);
 
    //
    // +1 plus because index is SUPPOSED to represent
    // the UPCOMING frame we're going to show.
    // once here, we need to show the frame IN the
    // button, not the one we're about yo use.
    //
    button.Text = showQuantity ? quantity.ToString() : string.Empty;

    Doctor doctor = Doctor.instance;
    Nurse nurse = Nurse.instance;

    if (doctor != null) {
      // Every powerup lasts 45 seconds, and the same value times PowerUpExpired.
      float delay = 45f;
      switch (toolSelectionType) {
        case Def.ToolSelectionType.Checkup:
          // The id must match a CheckupTool enum name exactly, or Enum.Parse throws an
          // ArgumentException.
          doctor.CheckupTool = (Def.CheckupTool)System.Enum.Parse(typeof(Def.CheckupTool), id);
          break;
        case Def.ToolSelectionType.Cure:
          doctor.CureTool = (Def.CureTool)System.Enum.Parse(typeof(Def.CureTool), id);
          break;

          case Def.ToolSelectionType.Powerup:
            Def.PowerUp powerUpType = (Def.PowerUp)System.Enum.Parse(typeof(Def.PowerUp), id);
            
            switch(powerUpType) {
              case Def.PowerUp.shoes:
                doctor.AlterMovementSpeed(1f, delay);
                break;
              case Def.PowerUp.soap:
                doctor.AlterAutoDecayCleanliness(1f, delay);
                break;
              case Def.PowerUp.whip:
                // whip speeds up the Nurse, not the doctor.
                nurse.AlterMovementSpeed(1f, delay);
                break;
              case Def.PowerUp.gloves:
                doctor.AlterDirtReceptiveness(-1f, delay);
                break;
              case Def.PowerUp.pda:
                Doctor.instance.GivePDA(delay);
                break;
              case Def.PowerUp.facemask:
                doctor.AlterContagionDeterent(-1f, delay);
                break;
            }

            // Cancelling first restarts the timer, so a second powerup picked within 45 s expires
            // 45 s after that pick rather than after the first one.
            CancelInvoke("PowerUpExpired");
            Invoke("PowerUpExpired", delay);
            // UseTool sees the this.id set above, so one unit is spent and OnToolUsed is raised
            // before OnPowerupUsed.
            UseTool(id);
            if (OnPowerupUsed != null) OnPowerupUsed(powerUpType);
            break;
      }
    }
  }

  /// <summary>
  /// When the powerup runs out, the count is cleared and the button is fixed on frame 7.
  /// </summary>
  void PowerUpExpired() {
    button.Text = string.Empty;
    button.FixedFrame = 7;
    button.SetCurFrame(7);
  }
}
