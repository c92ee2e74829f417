/*
 * Applies an inspector colour to a GUIText's material and font material on wake or through Commit,
 * and restores the original colour when the application quits.
 */
using UnityEngine;

[RequireComponent(typeof(GUIText))]
public class GUITextColor : MonoBehaviour {
    Color origColor;

    public Color color = Color.white;

    private void Awake()
    {
        origColor = guiText.material.color;
        Commit();
    }

    public void Commit()
    {
        guiText.material.color = color;
        guiText.font.material.color = color;
    }

    private void OnApplicationQuit()
    {
        guiText.material.color = origColor;
        guiText.font.material.color = origColor;
    }
}
