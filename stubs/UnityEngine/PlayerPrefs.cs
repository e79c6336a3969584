// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, a dictionary saved to a file in persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> data;

		/// <summary>
		/// This stub keeps the prefs in a JSON file under persistentDataPath, while Unity keeps
		/// them in a store of the platform, such as the registry on Windows.
		/// </summary>
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		// read back from the file on first use
		static Dictionary<string, object> Data
		{
			get
			{
				if (data != null) return data;
				data = new Dictionary<string, object>();
				if (!File.Exists(FilePath)) return data;
				foreach (JProperty p in JObject.Parse(File.ReadAllText(FilePath)).Properties())
					data[p.Name] = p.Value.Type == JTokenType.Integer ? (object)(int)p.Value : p.Value.Type == JTokenType.Float ? (object)(float)p.Value : (string)p.Value;
				return data;
			}
		}

		internal static void Unload() { data = null; }

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Data.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Data[key] = value; }
		public static void SetFloat(string key, float value) { Data[key] = value; }
		public static void SetString(string key, string value) { Data[key] = value ?? ""; }
		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static void DeleteKey(string key) { Data.Remove(key); }

		public static void Save()
		{
			JObject o = new JObject();
			foreach (KeyValuePair<string, object> kv in Data) o[kv.Key] = JToken.FromObject(kv.Value);
			File.WriteAllText(FilePath, o.ToString());
		}
	}
}
