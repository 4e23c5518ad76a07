// Stand-in for Unity's coroutine types: YieldInstruction, Coroutine, WaitForSeconds, WaitForFixedUpdate,
// WaitForEndOfFrame and AsyncOperation (scene loads). The core's frame loop resumes them.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Kind { Frame, Time, Fixed, EndOfFrame, Wait }
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal Kind kind;
		internal int resumeFrame, resumeFixed;
		internal double resumeTime;
		internal object waitFor;
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal int sceneIndex, requestFrame;
		internal bool additive, isDoneField;
		internal float progressField;
		public bool isDone { get { return isDoneField; } }
		public float progress { get { return progressField; } }
		public int priority;
		public bool allowSceneActivation = true;
	}
}
