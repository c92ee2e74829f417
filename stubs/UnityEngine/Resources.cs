// Stands in for UnityEngine.Resources and TextAsset: data files from the game's Resources folder, blank stand-ins for art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] m_bytes = new byte[0];
		public TextAsset() { }
		public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }
		public string text {
			get {
				int bom = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_bytes, bom, m_bytes.Length - bom);
			}
		}
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		static string folder;
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		// Stand-in setter: the Resources folder; by default VirtualGoodsFramework/Resources found upward from the working or program folder.
		public static string Folder {
			get { return folder ?? (folder = Search(Directory.GetCurrentDirectory()) ?? Search(AppContext.BaseDirectory)); }
			set { folder = value; cache.Clear(); }
		}
		static string Search(string dir)
		{
			for (DirectoryInfo d = new DirectoryInfo(dir); d != null; d = d.Parent) {
				string p = Path.Combine(d.FullName, "VirtualGoodsFramework", "Resources");
				if (Directory.Exists(p)) return p;
			}
			return null;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		// A file (any extension) gives a TextAsset; art asked by its type that no file provides is a blank object of
		// that type; a prefab (GameObject) or untyped asset with no file is null.
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			string key = path + "|" + type.FullName;
			Object found;
			if (cache.TryGetValue(key, out found) && found) return found;
			found = null;
			string file = FindFile(path);
			if (file != null && type.IsAssignableFrom(typeof(TextAsset)))
				found = new TextAsset(File.ReadAllBytes(file));
			else if (type != typeof(Object) && type != typeof(GameObject) && type != typeof(TextAsset) && !typeof(Component).IsAssignableFrom(type)
				&& !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
				found = (Object)Activator.CreateInstance(type);
			if (found == null) return null;
			found.name = Path.GetFileName(path);
			cache[key] = found;
			return found;
		}
		static string FindFile(string path)
		{
			if (Folder == null || string.IsNullOrEmpty(path)) return null;
			string full = Path.Combine(Folder, path);
			string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			if (File.Exists(full)) return full;
			foreach (string f in Directory.GetFiles(dir, name + ".*"))
				if (Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta")) return f;
			return null;
		}

		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
		internal static void Reset() { cache.Clear(); }
	}
}
