// Stand-in for the Unity engine (UnityEngine): Resources.Load (text files beside the assembly, else host-registered assets), TextAsset.
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] data;
		internal TextAsset(byte[] bytes) { data = bytes; }
		public string text
		{
			get
			{
				int bom = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, bom, data.Length - bom);
			}
		}
	}

	public static class Resources
	{
		static readonly string[] textExtensions = { ".json", ".txt", ".bytes" };

		public static Object Load(string path)
		{
			// Unlike Unity, reads .json, .txt or .bytes files from a Resources folder beside the
			// assembly, tried in that order.
			string dir = Path.Combine(Path.GetDirectoryName(typeof(Resources).Assembly.Location), "Resources");
			foreach (string ext in textExtensions)
			{
				string f = Path.Combine(dir, path + ext);
				if (File.Exists(f)) return new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileName(path) };
			}
			Object a;
			return Host.assets.TryGetValue(path, out a) && a ? a : null;
		}

		public static T Load<T>(string path) where T : Object
		{
			Object o = Load(path);
			GameObject go = o as GameObject;
			if (go != null && typeof(Component).IsAssignableFrom(typeof(T))) return go.GetComponent(typeof(T)) as T;
			return o as T;
		}
	}
}
