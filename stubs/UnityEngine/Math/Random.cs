// Stand-in for Unity's Random: a seedable System.Random so runs repeat (int Range max-exclusive, float Range inclusive).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random(0);
		static int s_Seed;

		public static int seed { get { return s_Seed; } set { s_Seed = value; rng = new System.Random(value); } }

		public static float value { get { return (float)(rng.Next(0, 16777217) / 16777216.0); } }

		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}
}
