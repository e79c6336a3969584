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
