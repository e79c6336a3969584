// Part of the stand-ins for the publisher's plugins (PlatformToolsManager, VelrovoGoogleIAB): their Instance, the
// scene's plugin object, or a new one kept across scene loads.
using UnityEngine;

public abstract class PluginSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<T>();
				if (_instance == null)
				{
					GameObject container = new GameObject(typeof(T).Name);
					_instance = container.AddComponent<T>();
					DontDestroyOnLoad(container);
				}
			}
			return _instance;
		}
	}
}
