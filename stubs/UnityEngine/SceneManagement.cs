// Stand-in for the Unity engine: SceneManager loads a scene at the end of the frame; the host builds its objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		internal static string s_Loading;

		// Host API: what builds the objects of the named scene.
		public static void Register(string sceneName, Action build)
		{
			s_Scenes[sceneName] = build;
		}

		// At the end of the frame the scene's objects go, but those given to DontDestroyOnLoad, and the named scene is built.
		public static void LoadScene(string sceneName)
		{
			if (s_Scenes.ContainsKey(sceneName))
				s_Loading = sceneName;
			else
				Console.Error.WriteLine("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
		}
	}
}
