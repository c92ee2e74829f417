using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Hands out the game's texts by key: an int id or a LocalizedTags.Text (both looked up by the
/// LocalizedTags name, e.g. T_UI_CLOSE), or a string key such as "ui.EndOfDay.title". The texts
/// are the TextAsset Resources/localized/{Language}/strings: a "strings" element whose "s"
/// children hold one text each, keyed by their "id" attribute. A language with no strings file
/// falls back to "en". A key the file lacks gives its own name, so no text shows blank.
/// </summary>
public class LocalizationManager : MonoBehaviour {

	public const string DEFAULT_LANGUAGE = "en";

	// Wanted language; the one in use is Language.
	public string language = DEFAULT_LANGUAGE;

	private Dictionary<string, string> texts;
	private string loadedLanguage;

	private static LocalizationManager _instance;
	public static LocalizationManager instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(LocalizationManager)) as LocalizationManager;
				if (_instance == null) {
					GameObject go = new GameObject("LocalizationManager");
					_instance = go.AddComponent(typeof(LocalizationManager)) as LocalizationManager;
				}
			}
			return _instance;
		}
	}

	private void Awake() {
		if (_instance == null) {
			_instance = this;
		}
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// The language whose strings are in use: language when it has a strings file, else "en".
	/// </summary>
	public string Language {
		get {
			if (texts == null) {
				Initialize();
			}
			return loadedLanguage;
		}
	}

	public void Initialize() {
		texts = new Dictionary<string, string>();
		loadedLanguage = string.IsNullOrEmpty(language) ? DEFAULT_LANGUAGE : language;
		string xml = LoadStrings(loadedLanguage);
		if (xml.Length == 0 && loadedLanguage != DEFAULT_LANGUAGE) {
			loadedLanguage = DEFAULT_LANGUAGE;
			xml = LoadStrings(loadedLanguage);
		}
		if (xml.Length == 0) {
			Debug.LogWarning("LocalizationManager: no strings file for " + loadedLanguage);
			return;
		}

		XmlDocument doc = new XmlDocument();
		doc.LoadXml(xml);
		foreach (XmlNode node in doc.DocumentElement.ChildNodes) {
			if (node.Name == "s" && node.Attributes["id"] != null) {
				texts[node.Attributes["id"].Value] = node.InnerText;
			}
		}
	}

	// The strings file's text, or "" when the language has none.
	private static string LoadStrings(string lang) {
		TextAsset asset = Resources.Load("localized/" + lang + "/strings", typeof(TextAsset)) as TextAsset;
		return asset != null ? asset.text : "";
	}

	public string Get(int id) {
		// An id that no LocalizedTags member names is looked up by its number.
		return Get(Enum.GetName(typeof(LocalizedTags.Text), id) ?? id.ToString());
	}

	public string Get(LocalizedTags.Text tag) {
		return Get((int)tag);
	}

	public string Get(string key) {
		if (texts == null) {
			Initialize();
		}
		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}
}
