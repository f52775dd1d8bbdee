namespace DRAVATRO_Window
{
	// The game's scenes
	public class SceneID
	{
		public enum ID
		{
			Hospital
		}
	}
}
