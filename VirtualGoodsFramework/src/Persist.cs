/*
 * Reads and writes plain text and XML-serialized objects as files in a Documents folder. In the
 * editor this folder sits under the project's Assets folder, otherwise under the user's personal
 * folder. Every method builds its path with PathForDocumentsFile, so callers pass only a file
 * name.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System;

public static class Persist
{
	/// <summary>
	/// For saving data with XML serialization.
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="filename"></param>
	public static void SerializeObjectToFile(object obj, string filename)
	{
		string path = PathForDocumentsFile(filename);
		// StreamWriter created with only a path overwrites any existing file.
		StreamWriter stream = new StreamWriter(path);
		// Serializes by runtime type, so reading the file back needs that same type.
		XmlSerializer serializer = new XmlSerializer(obj.GetType());
		serializer.Serialize(stream, obj);
		stream.Close();		
	}
	
	/// <summary>
	/// For loading data with XML serialization.
	/// </summary>
	/// <param name="filename"></param>
	public static object DeserializeObjectFromFile(string filename, Type type)
	{
		string   path = PathForDocumentsFile(filename);
		object result;
		StreamReader stream = new StreamReader(path);
		XmlSerializer deserializer = new XmlSerializer(type);
		XmlReaderSettings settings = new XmlReaderSettings();
		// A null XmlResolver stops the reader from fetching external DTDs or entities named in the
		// file.
		settings.XmlResolver = null;
		XmlReader reader = XmlReader.Create(stream, settings);
		result = deserializer.Deserialize(reader);
		reader.Close();
		stream.Close();
		return result;
	}

	public static void WriteStringToFile(string str, string filename)
	{
		string   path = PathForDocumentsFile(filename);
		StreamWriter stream = new StreamWriter(path);
		stream.Write(str);
		stream.Close();
	}

	public static string ReadStringFromFile(string filename)
	{
		string   path = PathForDocumentsFile(filename);
		StreamReader stream = new StreamReader(path);
		string text = stream.ReadToEnd();
		stream.Close();
		return text;
	}
	
	public static string PathForDocumentsFile(string filename)
	{
		string path = Application.isEditor ? Application.dataPath : Environment.GetFolderPath (System.Environment.SpecialFolder.Personal);
		// Example: in the editor, "save.xml" resolves to dataPath/Documents/save.xml.
		return Path.Combine(Path.Combine(path, "Documents"), filename);
	}
}
