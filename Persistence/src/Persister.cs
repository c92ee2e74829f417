using System.IO;
using System.Xml;
using System.Text;
using System;
using UnityEngine;

/// <summary>
/// Persister.
/// 
/// Writes objects as XML text stored under a data key.
/// 
/// Basically creates an XML document by first creating a node (e.g., "GameState") identifying the
/// type of object to be brought back in via the unpersister, and then having nodes of properties that
/// are similarly set from an object properties of the same name by code (object -> XML), or by unpersister code (XML -> object properties).
/// </summary>

public class Persister {
	/// <summary>
	/// Empty elements would yield no text node, and the reader skips forward to the next text node,
	/// so an empty value is written as this marker and mapped back to an empty string on read.
	/// </summary>
	private const string Empty = "-"; // have to have non-empty strings
	private XmlWriter xtw;
	private MemoryStream stream;

    /// <summary>
    /// Write the specified persistable and key.
    /// </summary>
    /// <param name="persistable">Persistable.</param>
    /// <param name="key">Key.</param>
    public static bool Write(Persistable persistable, string key) {
       return Write(new Persistable[]{persistable}, key);
    }

    /// <summary>
    /// Every persistable is written into one document under one key; on any exception the key is
    /// left unchanged and false is returned.
    /// </summary>
    public static bool Write(Persistable[] persistables, string key) {
		bool success = true;

		try {
			Persister persister = new Persister();
			persister.StartSerialization();
			
			foreach (Persistable p in persistables) {
				p.Persist(persister);
			}
			
			// Only reached when every Persist call succeeded, so a partial document is never
			// stored.
			DataManager.instance.SetData(key, persister.EndSerialization());
		} catch (Exception e) {
            success = false;
            Debug.LogError("storage key persistence failure: " + key + " / " + e.ToString());
		}

		return success;
	}

	public void StartSerialization() {
		stream = new MemoryStream();
		// ASCII encoding here must match the ASCII decode in EndSerialization; characters outside
		// ASCII are written as character references, which the unpersister reads back.
		XmlWriterSettings settings = new XmlWriterSettings();
		settings.Encoding = Encoding.ASCII;
		settings.NewLineHandling = NewLineHandling.None;
		xtw = XmlWriter.Create(stream, settings);
		xtw.WriteStartDocument();
	}

	/// <summary>
	/// The element is named after the type, which the reader compares with the expected type name.
	/// </summary>
	public void WriteStartObject(string id, Type type) {
		xtw.WriteStartElement(type.Name);
		xtw.WriteAttributeString("id", id);
	}

	/// <summary>
	/// Throws on a null value, since Length is read before any check.
	/// </summary>
	public void WriteValue(string name, string value) {
		if (value.Length == 0) {
			value = Persister.Empty; // have to have non-empty strings
		}

		xtw.WriteStartElement(name);
		xtw.WriteString(value);
		xtw.WriteEndElement();
	}

	public void WriteStringArray(string name, string[] values) {
		xtw.WriteStartElement(name);
		// The reader sizes its array from this attribute, and it must be the first attribute
		// because it is read by index.
		xtw.WriteAttributeString("length", Convert.ToString(values.Length));

		for (int i = 0; i < values.Length; i++) {
			// Items are named with a numeric suffix, for example "mechanics_0", "mechanics_1", and
			// must be read back in the same order.
			WriteValue(name + "_" + i, values[i]);
		}

		xtw.WriteEndElement();
	}

	public void WriteIntValue(string name, int value) {
		WriteValue(name, Convert.ToString(value));
	}

	public void WriteFloatValue(string name, float value) {
		// Convert.ToString uses the current culture, so the matching read must run under the same
		// culture to parse the value back.
		WriteValue(name, Convert.ToString(value));
	}

    public void WriteDoubleValue(string name, double value) {
        WriteValue(name, Convert.ToString(value));
    }

    public void WriteBoolValue(string name, bool value) {
		WriteValue(name, Convert.ToString(value));
	}

    public void WriteEndObject() {
		xtw.WriteEndElement();
	}

	public string EndSerialization() {
		xtw.Flush();
		// Closing does not dispose the memory stream's buffer, so ToArray below still returns the
		// written bytes.
		xtw.Close();

		// turn the memory stream into a string
		byte[] xml = stream.ToArray();

		Encoding enc = new ASCIIEncoding();
		return enc.GetString(xml, 0, xml.Length);
	}
}
