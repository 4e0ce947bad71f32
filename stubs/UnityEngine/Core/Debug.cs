// Stand-in for Unity (UnityEngine): not the real engine; just enough for the game's code to run outside Unity.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static string Ctx(Object context) { return Object.IsNull(context) ? "" : " [" + context.name + "]"; }
		public static void Log(object message) { Console.Out.WriteLine(message); }
		public static void Log(object message, Object context) { Console.Out.WriteLine(message + Ctx(context)); }
		public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { Console.Out.WriteLine("Warning: " + message + Ctx(context)); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { Console.Error.WriteLine("Error: " + message + Ctx(context)); }
		public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
		public static void LogException(Exception exception, Object context) { Console.Error.WriteLine("Exception" + Ctx(context) + ": " + exception); }
		public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) LogError("Assertion failed: " + message); }
		public static void Break() { LogWarning("Debug.Break"); }
		public static void DebugBreak() { LogWarning("Debug.DebugBreak"); }
	}
}

// src/ only imports these namespaces ("using"); they must exist, nothing in them is used.
namespace UnityEngine.Assertions { static class Unused { } }
namespace UnityEngine.UI { static class Unused { } }
