// Stand-in for the Unity engine (UnityEngine): Application (paths, locale language, reachability, OpenURL, Quit).
using System;
using System.IO;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

	public enum SystemLanguage
	{
		Chinese = 6, English = 10, French = 14, German = 15, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23,
		Portuguese = 28, Russian = 30, Spanish = 34, Thai = 36, Turkish = 37, Vietnamese = 39,
		ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
	}

	public static partial class Application
	{
		internal static bool quit;

		public static string version { get { return "1.0.0"; } }
		public static string identifier { get { return "com.example.game"; } }
		public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }

		// PERSISTENT_DATA_PATH, else a folder under the temp directory
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "game-persistent-data");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		// the process locale, LC_ALL else LANG, without its codeset ("ko_KR.UTF-8" gives "ko_KR"); null when unset
		internal static string locale
		{
			get
			{
				string l = Environment.GetEnvironmentVariable("LC_ALL");
				if (string.IsNullOrEmpty(l)) l = Environment.GetEnvironmentVariable("LANG");
				return string.IsNullOrEmpty(l) ? null : l.Split('.', '@')[0];
			}
		}

		// from the locale ("ko_KR" is Korean)
		public static SystemLanguage systemLanguage
		{
			get
			{
				string l = locale;
				if (l == null) return SystemLanguage.Unknown;
				switch (l.Split('_', '-')[0].ToLowerInvariant())
				{
					case "zh": return l.Contains("TW") || l.Contains("HK") || l.Contains("MO") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
					case "en": return SystemLanguage.English;
					case "fr": return SystemLanguage.French;
					case "de": return SystemLanguage.German;
					case "id": case "in": return SystemLanguage.Indonesian;
					case "it": return SystemLanguage.Italian;
					case "ja": return SystemLanguage.Japanese;
					case "ko": return SystemLanguage.Korean;
					case "pt": return SystemLanguage.Portuguese;
					case "ru": return SystemLanguage.Russian;
					case "es": return SystemLanguage.Spanish;
					case "th": return SystemLanguage.Thai;
					case "tr": return SystemLanguage.Turkish;
					case "vi": return SystemLanguage.Vietnamese;
					default: return SystemLanguage.Unknown;
				}
			}
		}

		// reachable unless a test sets otherwise
		public static NetworkReachability internetReachability { get; set; }

		// the last address opened (for tests)
		public static string lastOpenedURL { get; private set; }
		public static void OpenURL(string url)
		{
			lastOpenedURL = url;
			Debug.Log("OpenURL: " + url);
		}

		// OnApplicationQuit to every behaviour on an active object, prefs saved; the host's loop ends
		public static void Quit()
		{
			if (quit) return;
			quit = true;
			foreach (MonoBehaviour mb in Host.Behaviours()) Host.Call(mb, "OnApplicationQuit", new object[0]);
			PlayerPrefs.Save();
		}

		internal static void Reset()
		{
			quit = false;
			lastOpenedURL = null;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		static Application() { Reset(); }
	}
}
