// Stand-in for Unity's coroutine types: Coroutine, WaitForSeconds and AsyncOperation (scene loads). The
// core's frame loop resumes them.
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal int resumeFrame;
		internal double resumeTime;
		internal object waitFor;
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation
	{
		internal int sceneIndex, requestFrame;
		internal bool additive, isDoneField;
		public bool isDone { get { return isDoneField; } }
		public bool allowSceneActivation = true;
	}
}
