/*
 * Turns Persistable objects into one ASCII XML string and stores it under a key through
 * DataManager. Write creates a Persister and calls StartSerialization. Each object then writes
 * itself through WriteStartObject, the value and array writers, and WriteEndObject, and Write
 * stores the result of EndSerialization. Every writer uses the XmlTextWriter that
 * StartSerialization creates, so that call comes first and EndSerialization comes last. Values
 * become child elements holding text, arrays become a parent element with a length attribute, and
 * numbers can carry a checksum after a colon.
 */
using System;
using System.Text;
using System.Xml;
using UnityEngine;

public class Persister
{
	// simple format
	private const string Empty = "-";

    /// <summary>
    /// StartSerialization sets this over a fresh MemoryStream; any Write* call on a new Persister
    /// before that throws, because this is still null.
    /// </summary>
    private XmlTextWriter xtw;

    public static bool Write(Persistable persistable, string key)
    {
        // Wraps the object in a one-element array so a single object takes the same path as many.
        return Write(new Persistable[] { persistable }, key);
    }

    public static bool Write(Persistable[] persistables, string key)
    {
        bool success = true;
        // If any Persist call or the storage call throws, this logs and returns false instead of
        // throwing; SetData is the last step, so nothing is stored when a Persist call fails.
        try
        {
            Persister p = new Persister();
            p.StartSerialization();
            foreach (Persistable persistable in persistables)
            {
                persistable.Persist(p);
            }
            DataManager.instance.SetData(key, p.EndSerialization());
        }
        catch (Exception ex)
        {
            success = false;
            Debug.LogError("storage key persistence failure: " + key + " / " + ex.ToString());
        }
        return success;
    }

    public void StartSerialization()
    {
        System.IO.MemoryStream data = new System.IO.MemoryStream();
        xtw = new XmlTextWriter(data, System.Text.Encoding.ASCII);
        xtw.Formatting = Formatting.None;
        xtw.Namespaces = false;
        // The XML declaration is written by hand so the writer stays in fragment mode; with several
        // persistables there is no single root, so the document closes with more than one top-level element.
        xtw.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"us-ascii\"");
    }

    /// <summary>
    /// Opens an element named after the runtime type's short name, with the id as an attribute. For
    /// example, id "a1" on a type named Item gives &lt;Item id="a1"&gt;. The object must close it
    /// with WriteEndObject, or later values nest inside it.
    /// </summary>
    public void WriteStartObject(string id, Type type)
    {
        xtw.WriteStartElement("" + type.Name);
        xtw.WriteAttributeString("id", id);
    }

    /// <summary>
    /// The value must not be null, because its Length is read; an empty value is written as Empty.
    /// </summary>
    public void WriteValue(string name, string value)
    {
		if (value.Length == 0) {
			value = Empty;
		}
        xtw.WriteStartElement("" + name);
        xtw.WriteString(value);
        xtw.WriteEndElement();
    }

    /// <summary>
    /// Appends the checksum after a colon: value "42" with checksum "c" gives
    /// &lt;name&gt;42:c&lt;/name&gt;. An empty value still gets the suffix, as "-:c".
    /// </summary>
    public void WriteValue(string name, string value, string crc)
    {
		if (value.Length == 0) {
			value = Empty;
		}		
        xtw.WriteStartElement("" + name);
        xtw.WriteString(value + ":" + crc);
        xtw.WriteEndElement();
    }

    /// <summary>
    /// For example, name "tags" with {"x", ""} gives &lt;tags
    /// length="2"&gt;&lt;tags_0&gt;x&lt;/tags_0&gt;&lt;tags_1&gt;-&lt;/tags_1&gt;&lt;/tags&gt;. The
    /// length attribute is written before the children because attributes must come before content.
    /// </summary>
    public void WriteStringArray(string name, string[] values)
    {
        xtw.WriteStartElement("" + name);
        xtw.WriteAttributeString("length", Convert.ToString(values.Length));
        for (int i = 0; i < values.Length; i++)
        {
            WriteValue(name + "_" + i, values[i]);
        }
        xtw.WriteEndElement();
    }

    public void WriteIntValue(string name, int value)
    {
        WriteValue(name, Convert.ToString(value));
    }

    /// <summary>
    /// The checksum comes from CRC32.Secure applied to the number itself, not to its string form.
    /// </summary>
    public void WriteIntValue(string name, int value, bool withCRC)
    {
        if (withCRC)
        {
            WriteValue(name, Convert.ToString(value), CRC32.Secure(value));
        }
        else
        {
            WriteValue(name, Convert.ToString(value));
        }
    }

    public void WriteLongValue(string name, long value)
    {
        WriteValue(name, Convert.ToString(value));
    }

    public void WriteLongValue(string name, long value, bool withCRC)
    {
        if (withCRC)
        {
            WriteValue(name, Convert.ToString(value), CRC32.Secure(value));
        }
        else
        {
            WriteValue(name, Convert.ToString(value));
        }
    }

    public void WriteIntArray(string name, int[] values)
    {
        xtw.WriteStartElement("" + name);
        xtw.WriteAttributeString("length", Convert.ToString(values.Length));
        for (int i = 0; i < values.Length; i++)
        {
            WriteIntValue(name + "_" + i, values[i]);
        }
        xtw.WriteEndElement();
    }

    /// <summary>
    /// Convert.ToString uses the current culture, so the decimal separator in the stored text
    /// follows it.
    /// </summary>
    public void WriteFloatValue(string name, float value)
    {
        WriteValue(name, Convert.ToString(value));
    }

    public void WriteFloatValue(string name, float value, bool withCRC)
    {
        if (withCRC)
        {
            WriteValue(name, Convert.ToString(value), CRC32.Secure(value));
        }
        else
        {
            WriteValue(name, Convert.ToString(value));
        }
    }

    public void WriteDoubleValue(string name, double value)
    {
        WriteValue(name, Convert.ToString(value));
    }

    public void WriteDoubleValue(string name, double value, bool withCRC)
    {
        if (withCRC)
        {
            WriteValue(name, Convert.ToString(value), CRC32.Secure(value));
        }
        else
        {
            WriteValue(name, Convert.ToString(value));
        }
    }

    public void WriteFloatArray(string name, float[] values)
    {
        xtw.WriteStartElement("" + name);
        xtw.WriteAttributeString("length", Convert.ToString(values.Length));
        for (int i = 0; i < values.Length; i++)
        {
            WriteFloatValue(name + "_" + i, values[i]);
        }
        xtw.WriteEndElement();
    }

    /// <summary>
    /// Convert.ToString writes a bool as "True" or "False".
    /// </summary>
    public void WriteBoolValue(string name, bool value)
    {
        WriteValue(name, Convert.ToString(value));
    }

    public void WriteBoolArray(string name, bool[] values) {
        xtw.WriteStartElement("" + name);
        xtw.WriteAttributeString("length", Convert.ToString(values.Length));
        for (int i = 0; i < values.Length; i++) {
            WriteBoolValue(name + "_" + i, values[i]);
        }
        xtw.WriteEndElement();
    }

    /// <summary>
    /// Each non-null element writes its own object element nested inside this one. A null element
    /// is written as &lt;ref&gt;null&lt;/ref&gt;, so the child count still matches length.
    /// </summary>
    public void WriteObjectArray(string name, Persistable[] objects)
    {
        xtw.WriteStartElement("" + name);
        xtw.WriteAttributeString("length", Convert.ToString(objects.Length));
        foreach (Persistable p in objects)
        {
            if (p == null)
            {
                WriteValue("ref", "null");
            }
            else
            {
                p.Persist(this);
            }
        }
        xtw.WriteEndElement();
    }

    /// <summary>
    /// Writes each element's GetId() in a ref element instead of its contents; a null element gives
    /// the text null.
    /// </summary>
    public void WriteRefArray(string name, Persistable[] objects)
    {
        xtw.WriteStartElement("" + name);
        xtw.WriteAttributeString("length", Convert.ToString(objects.Length));
        foreach (Persistable p in objects)
        {
            WriteValue("ref", (p != null) ? p.GetId() : "null");
        }
        xtw.WriteEndElement();
    }

    public void WriteEndObject()
    {
        xtw.WriteEndElement();
    }

    /// <summary>
    /// Flushes and closes the writer, then decodes the MemoryStream bytes as ASCII; ToArray still
    /// works on a closed MemoryStream. Writing again needs a new StartSerialization.
    /// </summary>
    public string EndSerialization()
    {
        xtw.Flush();
        xtw.Close();
        System.IO.MemoryStream s = xtw.BaseStream as System.IO.MemoryStream;
        byte[] data = s.ToArray();
        System.Text.Encoding enc = new System.Text.ASCIIEncoding();
        string xml = enc.GetString(data, 0, data.Length);
        return xml;
    }
}
