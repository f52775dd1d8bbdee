// Stand-in for the Unity engine: the screen is 1024x768 pixels.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}
}
