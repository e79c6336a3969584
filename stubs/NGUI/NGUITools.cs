// Stand-in for NGUI's static helpers: NGUITools, NGUIMath and RealTime.
using UnityEngine;

public static class NGUITools
{
	static AudioSource mSource;

	// As NGUI: kept in PlayerPrefs under "Sound".
	public static float soundVolume
	{
		get { return PlayerPrefs.GetFloat("Sound", 1f); }
		set { PlayerPrefs.SetFloat("Sound", value); }
	}

	public static Vector2 screenSize { get { return new Vector2(Screen.width, Screen.height); } }

	public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f); }

	// Plays the clip once at volume * soundVolume on a shared source; nothing when that is (almost) silent.
	public static AudioSource PlaySound(AudioClip clip, float volume)
	{
		volume *= soundVolume;
		if (clip == null || volume <= 0.01f) return null;
		if (mSource == null) mSource = new GameObject("NGUI Sound").AddComponent<AudioSource>();
		mSource.PlayOneShot(clip, volume);
		return mSource;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	// As NGUI: the first camera that renders that layer, UI cameras first, then the main camera.
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (UICamera ui in UICamera.list)
			if (ui != null && ui.cachedCamera != null && (ui.cachedCamera.cullingMask & mask) != 0) return ui.cachedCamera;
		Camera cam = Camera.main;
		if (cam != null && (cam.cullingMask & mask) != 0) return cam;
		foreach (Camera c in Camera.allCameras)
			if ((c.cullingMask & mask) != 0) return c;
		return null;
	}

	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		for (int i = 0; i < go.transform.childCount; i++) SetLayer(go.transform.GetChild(i).gameObject, layer);
	}
}

public static class NGUIMath
{
	// A world point seen by worldCam, placed where uiCam shows the same screen spot, local to relativeTo's parent.
	public static Vector3 WorldToLocalPoint(Vector3 worldPos, Camera worldCam, Camera uiCam, Transform relativeTo)
	{
		worldPos = uiCam.ViewportToWorldPoint(worldCam.WorldToViewportPoint(worldPos));
		if (relativeTo == null || relativeTo.parent == null) return worldPos;
		return relativeTo.parent.InverseTransformPoint(worldPos);
	}
}

public static class RealTime
{
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
