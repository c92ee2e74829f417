/*
 * Shows the player's accepted assignments as rows in a placement panel, and switches to a blank
 * panel when hidden. The assignments button toggles the list through Show, and the end-of-day
 * screen forces it closed. While the list is visible, Refresh destroys every spawned row under the
 * hooks and rebuilds the rows from the manager's active list. While it is hidden, only the count
 * label is kept current. isVisible, set in Show, is the shared flag that chooses between these two
 * paths in the assignment event handlers.
 */
using UnityEngine;
using System.Collections.Generic;

public class AssignmentUI : MonoBehaviour {
  public UIPanelManager panelManager = null;
  public UIPanel placementPanel = null;
  public UIPanel blankPanel = null;
  public SpriteText numberOfAssignmentsText;
  public SpriteText noInventoryLabel;

  public GameObject      itemPrefab      = null;
  public GameObject[]    itemHooks       = null;
  public AudioSource     audioSource     = null;

  /// <summary>
  /// Set only by Show, and read by the assignment handlers to choose between a full rebuild and a
  /// count-only update.
  /// </summary>
  bool isVisible = false;
  
  /// <summary>
  /// The end-of-day subscription lasts from Awake to OnDestroy, so it still fires while this
  /// component is disabled; the other events follow OnEnable and OnDisable.
  /// </summary>
  void Awake() {
    EndOfDayUI.OnEndOfDayUIShown += OnEndOfDayUIShown;
  }

  void OnDestroy() {
    EndOfDayUI.OnEndOfDayUIShown -= OnEndOfDayUIShown;
  }

  void OnEnable() {
    AssignmentsButton.OnAssignmentsButton       += HandleAssignmentsButtonOnAssignmentsButton;
    Assignment.OnAssignmentProgressed           += HandleAssignmentOnAssignmentProgressed;
    Assignment.OnAssignmentCompleted            += HandleAssignmentOnAssignmentCompleted;
    AssignmentManager.OnAssignmentSpawned       += HandleAssignmentManagerOnAssignmentSpawned;
  }

  void OnDisable() {
    AssignmentsButton.OnAssignmentsButton       -= HandleAssignmentsButtonOnAssignmentsButton;
    Assignment.OnAssignmentProgressed           -= HandleAssignmentOnAssignmentProgressed;
    Assignment.OnAssignmentCompleted            -= HandleAssignmentOnAssignmentCompleted;
    AssignmentManager.OnAssignmentSpawned       -= HandleAssignmentManagerOnAssignmentSpawned;
  }

  void HandleAssignmentsButtonOnAssignmentsButton(bool isOn) {
    Show(isOn, null);
  }

  void OnEndOfDayUIShown() {
    Show(false, null);
  }

  void Show(bool show, Hook hook) {
    isVisible = show;
    
    if (show) {
      Build();
      panelManager.BringIn(placementPanel, UIPanelManager.MENU_DIRECTION.Forwards);
    }
    else {
      Clean();
      panelManager.BringIn(blankPanel, UIPanelManager.MENU_DIRECTION.Forwards);
    }
  }

  /// <summary>
  /// Unity's Destroy is deferred to the end of the frame, so during a Refresh the old rows stay in
  /// the scene briefly next to the new ones.
  /// </summary>
  void Clean() {
    foreach(GameObject holder in itemHooks) {
      if (holder.transform.childCount > 0) {
        foreach (Transform t in holder.transform) {
          Destroy(t.gameObject);
        }
      }
    }
  }

  /// <summary>
  /// Each accepted def is placed on the hook with its own list index, so a skipped unaccepted entry
  /// leaves that hook empty instead of packing rows together. Example: with three active defs where
  /// only the second is accepted, one row goes on itemHooks[1] and c ends at 1.
  /// </summary>
  void Build() {
    AssignmentManager m = AssignmentManager.instance;
    if (m != null) {
      List<AssignmentDef> l = AssignmentManager.instance.ActiveAssignments;
      int c = 0;
      int count = l != null ? l.Count : 0;
      
      // Hides the empty label whenever any assignment is active; it is shown again below if none
      // of them were accepted.
      noInventoryLabel.Hide(count > 0);

      if (count > 0) {
        // The count includes active assignments that the player has not accepted.
        numberOfAssignmentsText.renderer.enabled = true;
        numberOfAssignmentsText.Text = count.ToString();
      }
      else {
        numberOfAssignmentsText.renderer.enabled = false;
      }
      if (count > 0) {
        GameObject o;
        AssignmentDef d;
        AssignmentUIObject uio;
        for (int i = 0; i < count; i++) {
          d = l[i];
          if (d.acceptedByPlayer == true) {
            o = Instantiate(itemPrefab) as GameObject;
            o.transform.parent = itemHooks[i].transform;
            o.transform.localPosition = Vector3.zero;
           
            uio = o.GetComponent(typeof(AssignmentUIObject)) as AssignmentUIObject;
            uio.Initialize(d);
            
            foreach (UIButton ob in o.GetComponentsInChildren(typeof(UIButton))) {
              ob.soundOnClick = audioSource;
            }
            
            ++c;
          }
        }

        // Active entries exist but none were accepted, so the empty label is shown after all.
        if (c == 0) {
          noInventoryLabel.Hide(false);
        }
      }
    }
    else {
      // With no manager instance the list is treated as empty.
      noInventoryLabel.Hide(false);
    }
  }

  /// <summary>
  /// Uses the same label logic as Build but leaves the rows alone; it serves while the panel is
  /// hidden or after a delay.
  /// </summary>
  void UpdateCountLabel() {
    List<AssignmentDef> l = AssignmentManager.instance.ActiveAssignments;
    int count = l != null ? l.Count : 0;

    if (count > 0) {
      numberOfAssignmentsText.renderer.enabled = true;
      numberOfAssignmentsText.Text = count.ToString();
    }
    else {
      numberOfAssignmentsText.renderer.enabled = false;    
    }
  }

  /// <summary>
  /// Reached by SendMessageUpwards from AssignmentUIObject after a cancel, so the rows are rebuilt.
  /// </summary>
  private void OnResetAssignmentUI() {
    Refresh();
  }

  void HandleAssignmentOnAssignmentCompleted(Assignment assignment) {
    // The rebuild happens only while visible, but the count update below is scheduled in every
    // case.
    if (isVisible) {
      Invoke("Refresh", 0.25f);
    }
    // after animating out, we need to update the count;
    Invoke("UpdateCountLabel", 0.5f);
  }

  void HandleAssignmentOnAssignmentProgressed(Assignment assignment) {
    if (isVisible) {
      // Progress rebuilds at once, with no delay, unlike completion and spawning.
      Refresh();
    }
    else {
      UpdateCountLabel();
    }
  }

  void HandleAssignmentManagerOnAssignmentSpawned(AssignmentManager manager, AssignmentDef def) {
    if (isVisible) {
      // Both paths wait 0.25 s before updating.
      Invoke("Refresh", 0.25f);
    }
    else {
      Invoke("UpdateCountLabel", 0.25f);
    }
  }

  void Refresh() {
    // Clean must run before Build, or the new rows would stack on the old ones under each hook.
    Clean();
    Build();
  }  
}
