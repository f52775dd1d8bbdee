// Stand-in for the Unity engine: Random, seedable with InitState so runs can be repeated.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Random = new System.Random();

		public static void InitState(int seed)
		{
			s_Random = new System.Random(seed);
		}

		// A float in [min, max].
		public static float Range(float min, float max)
		{
			return min + (max - min) * (float)s_Random.NextDouble();
		}

		// An int in [min, max), or min when the range is empty.
		public static int Range(int min, int max)
		{
			return max > min ? s_Random.Next(min, max) : min;
		}
	}
}
