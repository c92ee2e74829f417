// Stands in for UnityEngine.Debug: log lines on the console with their level.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		// A release player unless a test says otherwise.
		public static bool isDebugBuild;
		// Stand-in's own: raised for every line (level "Log", "Warning", "Error" or "Exception", message); tests may watch it.
		public static event Action<string, string> OnLog;

		public static void Log(object message) { Write("Log", message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogException(Exception exception) { Write("Exception", exception); }

		static void Write(string level, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			string line = "[" + level + "] " + text;
			if (level == "Log" || level == "Warning") System.Console.Out.WriteLine(line);
			else System.Console.Error.WriteLine(line);
			Action<string, string> h = OnLog;
			if (h != null) h(level, text);
		}
	}
}
