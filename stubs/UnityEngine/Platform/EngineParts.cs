// Stand-in support: resets the state kept by the non-core engine parts (physics pairs, GUI, Social, Random, quality)
// so Host.Reset can start a test from scratch.
namespace UnityEngine
{
	internal static class EngineParts
	{
		internal static void Reset()
		{
			Physics.EngineReset();
			GUI.EngineReset();
			Social.EngineReset();
			Random.seed = 0;
			QualitySettings.SetQualityLevel(3);
			AudioListener.volume = 1f;
			AudioListener.pause = false;
			Shader.globalMaximumLOD = int.MaxValue;
		}
	}
}
