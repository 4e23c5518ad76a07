// Stand-in for Unity's Debug: everything is printed to standard output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild { get { return Host.debugBuild; } }
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		/// <summary>
		/// Also counts the exception in Host.exceptionCount, which Unity does not.
		/// </summary>
		public static void LogException(Exception exception) { Host.exceptionCount++; Console.WriteLine("Exception: " + exception); }
	}
}
