// Stand-in for Unity's Time: a simulated clock; each frame is exactly 1/30 s of real time and
// deltaTime is that times timeScale.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return Engine.inFixed ? Engine.fixedDeltaTime : Engine.deltaTime; } }
		public static float fixedDeltaTime { get { return Engine.fixedDeltaTime; } set { Engine.fixedDeltaTime = value; } }
		public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = value < 0f ? 0f : value; } }
		public static float realtimeSinceStartup { get { return (float)Engine.realtime; } }
		public static float timeSinceLevelLoad { get { return (float)(Engine.time - Engine.levelLoadTime); } }
		public static int frameCount { get { return Engine.frameCount; } }
	}
}
