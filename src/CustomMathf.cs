using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

/// <summary>
/// Shared helpers: instantiating prefabs, saving data as text or bytes, weighted picks, time scale,
/// labels and critical hits.
/// </summary>
public static class CustomMathf
{
    // [Serializable] types are written by their fields, private setters' backing fields included.
    // Replace: a constructor's default lists are overwritten, not appended to.
    static readonly JsonSerializerSettings serializerSettings = new JsonSerializerSettings
    {
        ContractResolver = new DefaultContractResolver { IgnoreSerializableAttribute = false },
        ObjectCreationHandling = ObjectCreationHandling.Replace
    };

    static T Result<T>(Object clone) where T : Object
    {
        GameObject go = TransformOf(clone).gameObject;
        if (typeof(T) == typeof(GameObject))
        {
            return go as T;
        }
        return go.GetComponent(typeof(T)) as T;
    }

    static Transform TransformOf(Object clone)
    {
        GameObject go = clone as GameObject;
        return go != null ? go.transform : ((Component)clone).transform;
    }

    /// <summary>
    /// A copy with the original's own pose. T is GameObject, Transform or a component on the copy.
    /// </summary>
    public static T Instantiate<T>(Object original) where T : Object
    {
        return Result<T>(Object.Instantiate(original));
    }

    /// <summary>
    /// A copy placed under parent at local zero, no rotation, scale one.
    /// </summary>
    public static T Instantiate<T>(Object original, Transform parent) where T : Object
    {
        Object clone = Object.Instantiate(original);
        Transform t = TransformOf(clone);
        t.parent = parent;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        return Result<T>(clone);
    }

    public static T Instantiate<T>(Object original, Vector3 position) where T : Object
    {
        Object clone = Object.Instantiate(original);
        TransformOf(clone).position = position;
        return Result<T>(clone);
    }

    public static T Instantiate<T>(Object original, Vector3 position, Quaternion rotation) where T : Object
    {
        Object clone = Object.Instantiate(original);
        Transform t = TransformOf(clone);
        t.position = position;
        t.rotation = rotation;
        return Result<T>(clone);
    }

    public static string SerializeToString(object obj)
    {
        return JsonConvert.SerializeObject(obj, serializerSettings);
    }

    /// <summary>
    /// Throws on text that is not a saved T.
    /// </summary>
    public static T DeserializeFromString<T>(string data)
    {
        return JsonConvert.DeserializeObject<T>(data, serializerSettings);
    }

    public static byte[] SerializeToByte(object obj)
    {
        return Encoding.UTF8.GetBytes(SerializeToString(obj));
    }

    /// <summary>
    /// Throws on bytes that are not a saved T.
    /// </summary>
    public static T DeserializeFromByte<T>(byte[] data)
    {
        return DeserializeFromString<T>(Encoding.UTF8.GetString(data));
    }

    public static string StringFormat(string format, params object[] args)
    {
        return string.Format(format, args);
    }

    /// <summary>
    /// Picks a key with probability weight / sum of weights.
    /// </summary>
    public static T WeightedRandomizer<T>(Dictionary<T, int> weights)
    {
        int total = 0;
        foreach (KeyValuePair<T, int> pair in weights)
        {
            total += pair.Value;
        }

        int pick = Random.Range(0, total);
        foreach (KeyValuePair<T, int> pair in weights)
        {
            if (pick < pair.Value)
            {
                return pair.Key;
            }
            pick -= pair.Value;
        }
        return default(T);
    }

    public static void SetTimeScale(float scale)
    {
        Time.timeScale = scale;
    }

    /// <summary>
    /// Whole seconds left, as a cooldown label.
    /// </summary>
    public static string GetCountString(float time)
    {
        return ((int)time).ToString();
    }

    /// <summary>
    /// Rolls a critical hit with criProbability (0..1); on success damage is multiplied by
    /// criDamage (table percent / 100, e.g. 1.5) and true is returned.
    /// </summary>
    public static bool CriticalDamage(ref int damage, float criProbability, float criDamage)
    {
        if (Random.value < criProbability)
        {
            damage = Mathf.RoundToInt(damage * criDamage);
            return true;
        }
        return false;
    }
}
