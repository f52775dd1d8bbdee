// Stand-in for the Unity engine: SceneManager records the scene loaded (the host builds scene content itself).
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		static Scene s_Active = new Scene { name = "", buildIndex = 0 };

		public static Scene GetActiveScene()
		{
			return s_Active;
		}

		public static void LoadScene(string sceneName)
		{
			s_Active = new Scene { name = sceneName, buildIndex = -1 };
		}
	}
}
