/*
 * Wraps PlayerPrefs with enum keys, using each PrefsKeys member name as the key string; booleans
 * are stored as int 1 or 0.
 */
using UnityEngine;

/// <summary>
/// PlayerPrefs by PrefsKeys; setters save at once.
/// </summary>
public static class Prefs
{
    public static string GetString(PrefsKeys key, string defaultValue)
    {
        return PlayerPrefs.GetString(key.ToString(), defaultValue);
    }

    public static void SetString(PrefsKeys key, string value)
    {
        PlayerPrefs.SetString(key.ToString(), value);
        PlayerPrefs.Save();
    }

    public static bool GetBoolean(PrefsKeys key, bool defaultValue)
    {
        // Any stored nonzero int reads as true. A missing key falls back to defaultValue, stored
        // as 1 or 0.
        return PlayerPrefs.GetInt(key.ToString(), defaultValue ? 1 : 0) != 0;
    }

    public static void SetBoolean(PrefsKeys key, bool value)
    {
        PlayerPrefs.SetInt(key.ToString(), value ? 1 : 0);
        PlayerPrefs.Save();
    }
}
