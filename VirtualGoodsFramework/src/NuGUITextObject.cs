/*
 * Wraps a Unity GUIText as a NuGUIObject: text, tint, font and hit tests go to the component,
 * location goes into pixelOffset with y flipped, and depth is stored and copied to the transform's
 * z. Width and Height are always zero.
 */
using UnityEngine;

[RequireComponent(typeof(GUIText))]
public class NuGUITextObject : NuGUIObject {
    public GUIText GUIText {
        get { return guiText; }
    }

    public string Text {
        get {
            return guiText.text;
        }
        set {
            guiText.text = value;
        }
    }

    public override Color Tint {
        get {
            return guiText.material.color;
        }

        set {
            guiText.material.color = value;
        }
    }

    /// <summary>
    /// Text has no managed size, so reads give zero and writes are dropped.
    /// </summary>
    public override float Width {
        get {
            return 0.0f;
        }
        set {
        }
    }

    public override float Height {
        get {
            return 0.0f;
        }
        set {
        }
    }

    /// <summary>
    /// Flips y against the reference screen height: with height 480, a location y of 100 gives a
    /// pixel offset y of 380.
    /// </summary>
    protected override void OnLocationChanged() {
        Vector2 loc = currentLocation;
        loc.y = guiManager.referenceScreenHeight - loc.y;
        guiText.pixelOffset = loc;
    }
    
    public override float Depth {
        get {
            return depth;
        }
        set {
            depth = value;
            transform.position = new Vector3(0, 0, value);
        }
    }

    public Material TextMaterial {
        get {
            return guiText.material;
        }
        set {
            guiText.material = value;
        }
    }

    /// <summary>
    /// Shows or hides by switching the whole game object on or off.
    /// </summary>
    protected override void OnVisible() {
        gameObject.active = visible;
    }

    public void SetFormat(Font font, TextAlignment align, TextAnchor anchor, float spacing, float tabSize) {
        guiText.font = font;
        guiText.alignment = align;
        guiText.anchor = anchor;
        guiText.lineSpacing = spacing;
        guiText.tabSize = tabSize;
    }

    public bool CheckHit(Vector3 coords) {
        return guiText.HitTest(coords);
    }

    public void OnGUIManagerReady (NuGUIManager guiManager)
	{
		this.guiManager = guiManager;
		
		Visible = false;
		Depth = this.depth;

        // Scaling to the screen applies only when both the width and height flags are set.
        location = CalculateActualLocation(location, scaleWidthToScreenWidth && scaleHeightToScreenHeight);
		
		currentLocation = location;
		Location = location;
    }
}
