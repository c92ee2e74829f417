/*
 * Fills one assignment row from an AssignmentDef, and on cancel tells the manager and then the
 * parent list to rebuild.
 */
using UnityEngine;

public class AssignmentUIObject : MonoBehaviour {
  public UIButton button;
  public PackedSprite sprite;
  public SpriteText desciptionText;
  public SpriteText progressText;

  AssignmentDef def;

  public void Initialize(AssignmentDef def) {
    this.def = def;

    if (def.goal != null) {
      desciptionText.Text = def.goal;
    }

    int percent;
    // The fraction is scaled by 100 and truncated, so 0.456 shows as 45%; a def with no Assignment
    // shows 0%.
    if (def.Assignment != null) percent = (int)(def.Assignment.Progressor.PercentComplete * 100f);
    else percent = 0;

    progressText.Text = percent + "%";
  }

  public void OnCancelButtonPushed() {
    if (def != null) {
      AssignmentManager.instance.CancelAssignment(def);
      SendMessageUpwards("OnResetAssignmentUI");
    }
  }
}
