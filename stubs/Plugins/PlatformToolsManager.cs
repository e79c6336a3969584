// Stand-in for the publisher's device plugin (PlatformToolsManager): the device language and GDPR
// country come from the process locale (LC_ALL, else LANG), and the device has no notch.
using System;
using UnityEngine;

public class PlatformToolsManager : MonoBehaviour
{
	static PlatformToolsManager _instance;

	public bool isiPhoneXDevice;

	public static PlatformToolsManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<PlatformToolsManager>();
				if (_instance == null)
				{
					GameObject container = new GameObject("PlatformToolsManager");
					_instance = container.AddComponent<PlatformToolsManager>();
					DontDestroyOnLoad(container);
				}
			}
			return _instance;
		}
	}

	// "ko_KR.UTF-8" gives "ko_KR"; no locale gives "en".
	public static string GetCurrentLanguage()
	{
		string locale = Environment.GetEnvironmentVariable("LC_ALL");
		if (string.IsNullOrEmpty(locale)) locale = Environment.GetEnvironmentVariable("LANG");
		if (string.IsNullOrEmpty(locale)) return "en";
		return locale.Split('.', '@')[0];
	}

	// The locale's region in lower case ("ko_KR" gives "kr"), or "none" without one.
	public string GetGDPRCoumtryCode()
	{
		string[] parts = GetCurrentLanguage().Split('_', '-');
		return parts.Length > 1 && parts[1].Length > 0 ? parts[1].ToLowerInvariant() : "none";
	}
}
