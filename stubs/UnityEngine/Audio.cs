// Stand-in for the Unity engine (UnityEngine audio): AudioSource records what plays; clips have a name and a length.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length;
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float spatialBlend;
		[System.NonSerialized] public float time;
		[System.NonSerialized] bool playing, paused;
		[System.NonSerialized] float oneShotLeft;
		/// <summary>The clip given to the last PlayOneShot, and how many one-shots were started.</summary>
		[field: System.NonSerialized] public AudioClip lastOneShot { get; private set; }
		[field: System.NonSerialized] public int oneShotCount { get; private set; }

		public bool isPlaying { get { return !paused && (playing || oneShotLeft > 0f); } }
		public void Play() { if (clip == null) return; playing = true; paused = false; time = 0f; }
		public void Play(ulong delay) { Play(); }
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
		public void PlayOneShot(AudioClip c, float volumeScale)
		{
			if (c == null) return;
			lastOneShot = c; oneShotCount++;
			oneShotLeft = Mathf.Max(oneShotLeft, c.length > 0f ? c.length : 1E-06f);
		}
		public void Stop() { playing = false; paused = false; oneShotLeft = 0f; time = 0f; }
		public void Pause() { paused = true; }
		public void UnPause() { paused = false; }

		internal override void EngineUpdate()
		{
			if (paused) return;
			float dt = Time.unscaledDeltaTime * Mathf.Abs(pitch);
			oneShotLeft = Mathf.Max(0f, oneShotLeft - dt);
			if (!playing) return;
			time += dt;
			float len = clip != null ? clip.length : 0f;
			if (time >= len) { if (loop && len > 0f) time %= len; else if (!loop) { playing = false; time = 0f; } }
		}
	}
}
