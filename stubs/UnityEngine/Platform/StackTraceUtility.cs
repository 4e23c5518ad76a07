// Stand-in for Unity's StackTraceUtility: the managed stack trace as text.
namespace UnityEngine
{
	public static class StackTraceUtility
	{
		public static string ExtractStackTrace() { return new System.Diagnostics.StackTrace(1, true).ToString(); }
	}
}
