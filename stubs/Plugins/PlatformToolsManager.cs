// Stand-in for the publisher's device plugin (PlatformToolsManager): the device language and GDPR
// country come from the process locale (LC_ALL, else LANG), and the device has no notch.
using UnityEngine;

public class PlatformToolsManager : PluginSingleton<PlatformToolsManager>
{
	public bool isiPhoneXDevice;

	// "ko_KR.UTF-8" gives "ko_KR"; no locale gives "en".
	public static string GetCurrentLanguage() { return Application.locale ?? "en"; }

	// The locale's region in lower case ("ko_KR" gives "kr"), or "none" without one.
	public string GetGDPRCoumtryCode()
	{
		string[] parts = GetCurrentLanguage().Split('_', '-');
		return parts.Length > 1 && parts[1].Length > 0 ? parts[1].ToLowerInvariant() : "none";
	}
}
