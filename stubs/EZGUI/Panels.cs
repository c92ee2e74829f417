// Stand-in for the EZ GUI plug-in (Above and Beyond Software), its panels and UI manager (UIPanel,
// UIPanelManager, UIManager, EZCameraSettings): BringIn makes a panel the current one and shows it whole (it and its
// children active); the one it replaces is put away (it and its children inactive) and goes on a history that MoveBack
// returns to, showing that one whole the same way; Dismiss puts the current panel away and leaves none. UIManager holds
// its UI cameras; no pointer ever hits the UI here.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public int index;	// what UIPanelManager.BringIn(int) looks for
}

public class UIPanelManager : MonoBehaviour
{
	public enum MENU_DIRECTION { Forwards, Backwards, UP, RIGHT }

	UIPanel current;
	List<UIPanel> history = new List<UIPanel>();

	public UIPanel CurrentPanel { get { return current; } }

	public void BringIn(UIPanel panel) { BringIn(panel, MENU_DIRECTION.Forwards); }

	public void BringIn(UIPanel panel, MENU_DIRECTION dir)
	{
		if (current != null && current != panel) history.Add(current);
		Show(panel);
	}

	// the panel put away (with its children) for this one, shown with its children
	void Show(UIPanel panel)
	{
		if (current != null && current != panel) current.gameObject.SetActiveRecursively(false);
		current = panel;
		if (panel != null) panel.gameObject.SetActiveRecursively(true);
	}

	// the child panel with this index, shown or put away
	public void BringIn(int panelIndex)
	{
		foreach (UIPanel p in gameObject.GetComponentsInChildren<UIPanel>(true)) {
			if (p.index == panelIndex) { BringIn(p); return; }
		}
	}

	public void Dismiss(MENU_DIRECTION dir)
	{
		Show(null);
	}

	public void MoveBack()
	{
		if (history.Count == 0) { Show(null); return; }
		UIPanel back = history[history.Count - 1];
		history.RemoveAt(history.Count - 1);
		Show(back);
	}
}

[Serializable]
public class EZCameraSettings
{
	public Camera camera;
	public bool maskInput;
}

public class UIManager : MonoBehaviour
{
	public EZCameraSettings[] uiCameras = new EZCameraSettings[0];

	public bool DidPionterHitUI(int ptrIndex) { return false; }
}
