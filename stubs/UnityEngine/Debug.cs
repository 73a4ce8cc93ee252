// Stand-in for the Unity engine's Debug: each log call prints one line to the console.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static void Write(string kind, object message)
		{
			Console.WriteLine(kind + (message == null ? "Null" : message.ToString()));
		}

		public static void Log(object message) { Write("", message); }
		/// <summary>
		/// The context argument is ignored in this stub. In Unity it links the message to that
		/// object, so selecting the message in the Editor console highlights it.
		/// </summary>
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
		public static void LogWarning(object message) { Write("[Warning] ", message); }
		public static void LogWarning(object message, Object context) { Write("[Warning] ", message); }
		public static void LogError(object message) { Write("[Error] ", message); }
		public static void LogError(object message, Object context) { Write("[Error] ", message); }
		public static void LogException(Exception exception) { Write("[Exception] ", exception); }
		public static void LogException(Exception exception, Object context) { Write("[Exception] ", exception); }

		public static void Assert(bool condition) { if (!condition) Write("[Assert] ", "Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) Write("[Assert] ", message); }

	}
}
