// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are built by the host's registered builders.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal string _name;
		internal int _buildIndex;
		public string name { get { return _name; } }
		public int buildIndex { get { return _buildIndex; } }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return Host.activeScene; }
		public static void LoadScene(int sceneBuildIndex) { Host.LoadScene(sceneBuildIndex); }
		public static void LoadScene(string sceneName)
		{
			foreach (System.Collections.Generic.KeyValuePair<int, Scene> s in Host.sceneNames)
				if (s.Value.name == sceneName) { Host.LoadScene(s.Key); return; }
			Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
		}
	}
}

namespace UnityEngine
{
	public static partial class Application
	{
		// applied at the end of the frame
		public static void LoadLevel(int index) { Host.LoadScene(index); }
	}
}
