// Stand-in for the EZ GUI plug-in (Above and Beyond Software), its text classes (SpriteText, SpriteFont,
// FontStore): a text that holds its string, colour, font and hidden state. No glyphs are drawn, so a
// font measures every character as charWidth.
using System;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class SpriteText : MonoBehaviour
{
	public Color color = Color.white;
	public float maxWidth;
	string text = "";
	bool hidden;
	TextAsset font;
	Material fontMaterial;

	public string Text
	{
		get { return text; }
		set { text = value != null ? value : ""; }
	}

	public void SetColor(Color c) { color = c; }

	public void Hide(bool tf) { hidden = tf; }

	public void SetFont(TextAsset fontDef, Material fontMaterial)
	{
		font = fontDef;
		this.fontMaterial = fontMaterial;
	}
}

public class SpriteFont
{
	public float charWidth = 16f;
	public TextAsset fontDef;

	public SpriteFont(TextAsset fontDef) { this.fontDef = fontDef; }

	public float GetWidth(string str) { return str == null ? 0f : str.Length * charWidth; }
}

public class FontStore
{
	public static SpriteFont GetFont(TextAsset fontDef)
	{
		return fontDef == null ? null : new SpriteFont(fontDef);
	}
}
