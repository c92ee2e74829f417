/*
 * Reads XML produced by Persister back into Persistable objects by walking forward with an
 * XmlTextReader. Read fetches the text stored under a key, creates one reader and hands it to each
 * persistable in turn, so objects must be unpersisted in the order they were persisted. Each Read*
 * call skips ahead to the next element, checks its name against the expected one and throws on a
 * mismatch. Read catches any exception, logs it and returns false.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using UnityEngine;

/// <summary>
/// Unpersister.
/// </summary>
public class Unpersister {

    /// <summary>
    /// Matches the placeholder Persister writes for an empty string; ReadValue turns it back into
    /// an empty string.
    /// </summary>
    private const string Empty = "-"; // have to have non-empty strings
	private XmlTextReader xtr;
	
	/// <summary>
	/// Read the specified persistable and key.
	/// </summary>
	/// <param name="persistable">Persistable.</param>
	/// <param name="key">Key.</param>
   
	public static bool Read(Persistable persistable, string key) {
		return Read(new Persistable[] { persistable }, key);
	}
	
	public static bool Read(Persistable[] persistables, string key) {
		// Starts false, so a missing key or an empty stored value returns false without logging.
		bool success = false;
		string value = string.Empty;

		if (DataManager.instance.HasKey(key) ) {
			try {
                value = DataManager.instance.GetData(key);
				
				if (value.Length > 0) {
					Unpersister unpersister = new Unpersister();
					unpersister.StartDeserialization(value);
					
					// If a later object throws, the earlier objects keep the values they have
					// already read.
					foreach (Persistable p in persistables) {
						p.Unpersist(unpersister);
					}
					success = true;
				}
			}catch (Exception e) {
                success = false;
                Debug.LogError("storage key retrieval failure: " + key + " / " + e.ToString());
                Debug.Log(value);
			}
		}

		return success;
	}

	public void StartDeserialization(string xml) {
		xtr = new XmlTextReader(new StringReader(xml));
	}


	/// <summary>
	/// Returns the first attribute, which Persister writes as id; the callers shown ignore it.
	/// </summary>
	public string ReadStartObject(Type type) {
		ReadNextElementOfType(XmlNodeType.Element);
		string name = xtr.Name;

		if (!type.Name.Equals(name)) {
			string s = "mismatching start object, expecting type " + type.Name + " and got " + name;
			throw new Exception(s);
		}

		return xtr.GetAttribute(0);
	}

	public string ReadValue(string name) {
		ReadNextElementOfType(XmlNodeType.Element);
		
		if (!name.Equals(xtr.Name)) {
			string s = "mismatching property name expecting " + name + " and got " + xtr.Name;
			throw new Exception(s);
		}

		// Moves to the element's text node. Persister never writes empty text, so the node exists:
		// <xmlVersion>1</xmlVersion> yields "1".
		ReadNextElementOfType(XmlNodeType.Text);
		string value = xtr.Value;
		
		if (value == Unpersister.Empty ) {
			value = string.Empty;
		}

		return value;
	}

	public string[] ReadStringArray(string name) {
		ReadNextElementOfType(XmlNodeType.Element);
		string foundName = xtr.Name;

		if (!name.Equals(foundName)) {
			string s = "mismatching array name, expecting " + name + " and got " + foundName;
			throw new Exception(s);
		}

		// The count comes from the first attribute, which Persister writes as length; the items
		// are then read as name_0, name_1 and so on, in order.
		int length = Convert.ToInt32(xtr.GetAttribute(0));
		string[] values = new string[length];

		for (int i = 0; i < length; i++) {
			values[i] = ReadValue(name + "_" + i);
		}

		return values;
	}

	public int ReadIntValue(string name) {
		string value = ReadValue(name);
		return Convert.ToInt32(value);
	}

	public float ReadFloatValue(string name) {
		string value = ReadValue(name);
   		// Both this parse and Persister's Convert.ToString use the current culture's number
   		// format.
   		return Convert.ToSingle(value);
	}

    public double ReadDoubleValue(string name) {
        string value = ReadValue(name);
        return Convert.ToDouble(value);
    }

    public bool ReadBoolValue(string name) {
		string value = ReadValue(name);
		return Convert.ToBoolean(value);
	}

    /// <summary>
    /// Advances until the reader sits on a node of the given type, skipping end elements,
    /// whitespace and other kinds; reaching the end throws.
    /// </summary>
    private void ReadNextElementOfType(XmlNodeType type) {
		while (xtr.Read()) { // EOF
			if (xtr.NodeType == type) {
				return;
			}
		}

		throw new Exception("Can't find a node of type " + type);
	}
}
