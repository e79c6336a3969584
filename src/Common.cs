/*
 * Holds static state and helpers shared across a Unity game: cached lookups of the player camera,
 * the UI camera and an attach-group object, paths for patched assets, a name-keyed pool in front
 * of Resources.Load, mapping of the device language to a LanguageType and to an ad-region code,
 * the GDPR country code, and a restart. The cached references are filled on first access and
 * searched for again whenever Unity's overloaded null check reports them missing or destroyed.
 * Assets loaded through ResourceLoad stay in the pool until ReleaseObjectPool destroys them and
 * empties it, or until ResourceUnload drops one entry.
 */
using Assets.Scripts.Util;
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;
using System;

public class Common : MonoBehaviour
{
    private static Camera _mainCamera;
    private static Camera _mainUICamera;
    private static GameObject _attachTargetObject;

    public static string userCountryCode = "none";
    public static string gdprCountryCode = "none";

    public static bool isGDPRCountry = false;

    public static bool isFirstShowMoreGame = false;
    public static string crossPromotionBannerImage_url = string.Empty;
    public static string crossPromotionBannerLink_url = string.Empty;
    public static bool crossPromotionBannerShowed = false;
    public static Texture2D crossPromotionBannerImage = null;

    public static float RespawnDistance = 25f;

    public static int buySkillInitTimePriceType = 1;
    public static int buySkillInitTimePrice = 10;
    public static int LoadingWaitingTime = 15;


    public const string PatchFileTypeName = "";

    public const string GUIPrefabsDatapath = "Prefabs/GUI/";


    public static Camera MainCamera
    {
        get
        {
            if (null == _mainCamera)
            {
                // GameObject.Find only sees active objects; if no active "PlayerCamera" exists it
                // returns null and GetComponent throws here.
                _mainCamera = GameObject.Find("PlayerCamera").GetComponent<Camera>();
            }
            return _mainCamera;
        }
    }

    public static Camera MainUICamera
    {
        get
        {
            if (null == _mainUICamera)
            {
                // The UI camera is found through NGUI by the layer named "UIMainCamera"; a null
                // result leaves the cache empty, so each access repeats the search.
                _mainUICamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UIMainCamera"));
            }
            return _mainUICamera;
        }
    }

    public static GameObject AttachTargetObject
    {
        get
        {
            if (null == _attachTargetObject)
            {
                // If no active "ObjectAttachGroups" exists, this returns null and the next access
                // searches again.
                _attachTargetObject = GameObject.Find("ObjectAttachGroups");
            }
            return _attachTargetObject;
        }
    }


    

    // 애셋 파일들이 인스톨되어 저장되는 곳
    public static string PatchFileFullPathFromDisk
    {
        get
        {
            // persistentDataPath is the per-app writable folder, so installed asset files survive
            // app updates.
            return Application.persistentDataPath
                + "/attachments";
        }
    }

    public static string PrePatchFileFullPathFromDisk
    {
        get
        {
            // Unlike the other paths this is relative, with no root folder prepended.
            return "preattachments";
        }
    }


    // 패치맵파일, 애셋 파일들이 퍼블리쉬 되어 저장되는 곳
    public static string PatchAttachmentsFullPath
    {
        get
        {
            // In the editor dataPath is the project's Assets folder, so "/../" resolves to an
            // Attachments/android folder beside it.
            return Application.dataPath
                + "/../Attachments/android/";
        }
    }

    public static string ResourceAssetbundleFullPath
    {
        get
        {
            return Application.dataPath
                + "/Resource_Assetbundle/";
        }
    }

    /// <summary>
    /// Matches the folder names as case-sensitive substrings anywhere in the path:
    /// "Assets/Graphics/a.png" gives false, "Assets/Data/table.txt" gives true, and "/GraphicsOld"
    /// also gives false. A null path throws.
    /// </summary>
    public static bool IsEncryptDir(string pathFullName)
    {
        if (pathFullName.IndexOf("/Graphics") != -1
           || pathFullName.IndexOf("/Sounds") != -1
           || pathFullName.IndexOf("/Prefabs") != -1
           || pathFullName.IndexOf("/Movie") != -1)
            {
            return false;
        }
        return true;
    }



    /// <summary>
    /// Keyed by the exact Resources path string passed to ResourceLoad; entries are added only
    /// there, and only when isPool is true.
    /// </summary>
    private static Dictionary<string, UnityEngine.Object> _objectPool = new Dictionary<string, UnityEngine.Object>();
    public static void ReleaseObjectPool()
    {
        foreach (KeyValuePair<string, UnityEngine.Object> pPair in _objectPool)
        {
            // Each pooled object is destroyed before the dictionary is cleared, so the logged
            // count is the number of entries just released.
            Destroy(pPair.Value);
        }
        Debug.Log("Release ObjectPool (" + _objectPool.Count + ")");
        _objectPool.Clear();
    }

    /// <summary>
    /// Only removes the pool entry; the object itself is neither destroyed nor unloaded. A missing
    /// key or a null entry returns without changing the pool.
    /// </summary>
    public static void ResourceUnload(string filePath)
    {
        UnityEngine.Object pObject = null;
        if (_objectPool.ContainsKey(filePath))
        {
            pObject = _objectPool[filePath];
        }
        if (null == pObject)
        {
            return;
        }
        _objectPool.Remove(filePath);
        filePath = null;
    }

    public static UnityEngine.Object ResourceLoad(string filePath, FileType fileTypeforLoadEditor = FileType.prefab, bool isPool = true)
    {
        UnityEngine.Object pObject = null;
        // The pool is checked before Resources.Load, so a pooled path returns the pooled object
        // even when isPool is false.
        if (_objectPool.ContainsKey(filePath))
        {
            pObject = _objectPool[filePath];
        }
        if (null == pObject)
        {
            pObject = Resources.Load(filePath);
        }

        // A failed load returns null and stores nothing, so a later call tries Resources.Load
        // again.
        if (null != pObject)
        {
            if (isPool)
            {
                _objectPool[filePath] = pObject;
            }
            return pObject;
        }
        return pObject;
    }

    public static LanguageType GetSystemLanguage()
    {
        // A saved preference wins over the device setting; when none is saved, the detected
        // language is saved so later calls reuse it.
        string storedLang = Prefs.GetString(PrefsKeys.Language, string.Empty);
        LanguageType lang = LanguageType.English;

        if (!string.IsNullOrEmpty(storedLang))
        {
            try
            {
                lang = EnumUtil<LanguageType>.Parse(storedLang);
                return lang;
            }
            catch (Exception)
            {
                // If the saved text does not parse into a LanguageType, English is saved in its
                // place and returned.
                Prefs.SetString(PrefsKeys.Language, LanguageType.English.ToString());
                return LanguageType.English;
            }

        }
        else
        {
            lang = GetDeviceLang();
            Prefs.SetString(PrefsKeys.Language, lang.ToString());
        }

        return lang;
    }


    public static LanguageType GetDeviceLang()
    {
        LanguageType lang = LanguageType.English;

        string langTd = PlatformToolsManager.GetCurrentLanguage();

        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>> GetDeviceLang : " + langTd);

        // The first matching prefix wins and matching is case-sensitive; unmatched or differently
        // cased codes fall through to English.
        if (langTd.StartsWith("en"))
        {
            lang = LanguageType.English;
        }
        else if (langTd.StartsWith("ko"))
        {
            lang = LanguageType.Korean;
        }
        else if (langTd.StartsWith("ja"))
        {
            lang = LanguageType.Japanese;
        }
        else if (langTd.StartsWith("zh"))
        {
            // Only "zh-CN" and "zh_CN" give Simplified: "zh-TW" gives Traditional, and so does
            // "zh-Hans" because it lacks the CN prefix.
            if (langTd.StartsWith("zh-CN") || langTd.StartsWith("zh_CN"))
            {
                lang = LanguageType.Chinese_Simplified;
            }
            else
            {
                lang = LanguageType.Chinese_Traditional;
            }
        }
        else if (langTd.StartsWith("pt"))
        {
            lang = LanguageType.Portuguese;
        }
        else if (langTd.StartsWith("es"))
        {
            lang = LanguageType.Spanish;
        }
        else if (langTd.StartsWith("id") || langTd.StartsWith("in_ID"))
        {
            lang = LanguageType.Indonesian;
        }
        else if (langTd.StartsWith("fr"))
        {
            lang = LanguageType.French;
        }
        else if (langTd.StartsWith("de"))
        {
            lang = LanguageType.German;
        }
        else if (langTd.StartsWith("it"))
        {
            lang = LanguageType.Italian;
        }
        else if (langTd.StartsWith("ru"))
        {
            lang = LanguageType.Russian;
        }
        else if (langTd.StartsWith("th"))
        {
            lang = LanguageType.Thai;
        }
        else if (langTd.StartsWith("tr"))
        {
            lang = LanguageType.Turkish;
        }
        else if (langTd.StartsWith("vi"))
        {
            lang = LanguageType.Vietnamese;
        }
        else if (langTd.StartsWith("hi"))
        {
            lang = LanguageType.Hindi;
        }
        else
        {
            lang = LanguageType.English;
        }
        
        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>> GetDeviceLang : " + lang.ToString());
        return lang;
    }

    public static string GetDeviceLangByAds()
    {
        string langcode = "us";
        string langTd = PlatformToolsManager.GetCurrentLanguage();

        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>> GetDeviceLangByAds : " + langTd);

        // Uses the same prefix order as GetDeviceLang but yields region-style codes, e.g. "vi-VN"
        // gives "vn", "hi-IN" gives "in" and "en-GB" gives "us".
        if (langTd.StartsWith("en"))
        {
            langcode = "us";
        }
        else if (langTd.StartsWith("ko"))
        {
            langcode = "kr";
        }
        else if (langTd.StartsWith("ja"))
        {
            langcode = "jp";
        }
        else if (langTd.StartsWith("zh"))
        {
            if (langTd.StartsWith("zh-CN") || langTd.StartsWith("zh_CN"))
            {
                langcode = "cn";
            }
            else
            {
                langcode = "tw";
            }
        }
        else if (langTd.StartsWith("pt"))
        {
            langcode = "pt";
        }
        else if (langTd.StartsWith("es"))
        {
            langcode = "es";
        }
        else if (langTd.StartsWith("id") || langTd.StartsWith("in_ID"))
        {
            langcode = "id";
        }
        else if (langTd.StartsWith("fr"))
        {
            langcode = "fr";
        }
        else if (langTd.StartsWith("de"))
        {
            langcode = "de";
        }
        else if (langTd.StartsWith("it"))
        {
            langcode = "it";
        }
        else if (langTd.StartsWith("ru"))
        {
            langcode = "ru";
        }
        else if (langTd.StartsWith("th"))
        {
            langcode = "th";
        }
        else if (langTd.StartsWith("tr"))
        {
            langcode = "tr";
        }
        else if (langTd.StartsWith("vi"))
        {
            langcode = "vn";
        }
        else if (langTd.StartsWith("hi"))
        {
            langcode = "in";
        }
        else
        {
            // Unmatched languages map to "us", as GetDeviceLang maps them to English.
            langcode = "us";
        }

        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>> GetDeviceLangByAds : " + langcode);
        return langcode;
    }

    public static void GetGDPRCountryCode()
    {
        // The platform's value is stored as is; userCountryCode copies it unless it is "none" or
        // empty, in which case it is set to "none".
        gdprCountryCode = PlatformToolsManager.Instance.GetGDPRCoumtryCode();
        if (gdprCountryCode == "none" || gdprCountryCode == string.Empty || gdprCountryCode == string.Empty)
        {
            userCountryCode = "none";
        }
        else
        {
            userCountryCode = gdprCountryCode;
        }
    }

    private static readonly string SECRET_KEY = "YOUR_SECRET_KEY";

    public static void GameRestart()
    {

        // The banner is hidden before the reload so it does not stay on screen over the first
        // scene.
        AdMobMediationManager.Instance.HideBanner();

        // Loads the scene at build index 0. Static fields survive the reload, so the pool and
        // country codes keep their values, while cached scene objects that are destroyed read as
        // null and are searched for again.
        Application.LoadLevel(0);
    }
}
