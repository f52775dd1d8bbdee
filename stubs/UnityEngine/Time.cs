// Stand-in for the Unity engine: Time, advanced by PlayerLoop.Tick.
namespace UnityEngine
{
	public static class Time
	{
		internal static double s_Time;
		internal static float s_DeltaTime;
		internal static int s_FrameCount;

		public static float deltaTime { get { return s_DeltaTime; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
	}
}
