// Stand-in for the Unity engine (UnityEngine): Debug. The log goes to the console (stdout); warnings and errors
// carry a prefix.
using System;

namespace UnityEngine {
	public class Debug {
		public static void Log(object message) => Write("", message);

		public static void LogWarning(object message) => Write("Warning: ", message);

		public static void LogError(object message) => Write("Error: ", message);

		public static void LogException(Exception exception) {
			Engine.exceptions.Add(exception);
			Write("Exception: ", exception);
		}

		private static void Write(string prefix, object message) {
			Console.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
		}
	}
}
