// Stand-in for the Unity engine: Application (the game is always playing; the save folder is a setting).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static bool isPlaying { get { return true; } }

		public static string persistentDataPath { get; set; } =
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".hospital");
	}
}
