// Stand-in for the Unity engine (UnityEngine animation): Animator records parameters and triggers and sends the
// controller's clip events; legacy Animation plays named states.
using System.Collections.Generic;

namespace UnityEngine
{
	// The controller asset's clip events as data: the state reached by a trigger/bool/Play of that name sends
	// function(intParameter) to the animator's object time seconds (scaled) after it starts.
	public class RuntimeAnimatorController : Object
	{
		internal class ClipEvent { internal int state; internal float time; internal string function; internal int parameter; }
		internal List<ClipEvent> events = new List<ClipEvent>();
		public void AddEvent(string trigger, float time, string function, int intParameter)
		{
			events.Add(new ClipEvent { state = Animator.StringToHash(trigger), time = time, function = function, parameter = intParameter });
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class Animator : Behaviour
	{
		public float speed = 1f;
		public bool applyRootMotion;
		public RuntimeAnimatorController runtimeAnimatorController;
		readonly Dictionary<int, float> floats = new Dictionary<int, float>();
		readonly Dictionary<int, int> ints = new Dictionary<int, int>();
		readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
		readonly List<int> triggers = new List<int>();
		/// <summary>Hash of the state last asked for by Play/CrossFade (0 if none).</summary>
		[field: System.NonSerialized] public int playedStateHash { get; private set; }
		// events of the state playing now: time left, event
		[System.NonSerialized] List<KeyValuePair<float, RuntimeAnimatorController.ClipEvent>> pending = new List<KeyValuePair<float, RuntimeAnimatorController.ClipEvent>>();

		// entering a state with clip events drops those of the state before (as a transition does)
		void Enter(int state)
		{
			if (runtimeAnimatorController == null || !runtimeAnimatorController.events.Exists(e => e.state == state)) return;
			pending.Clear();
			foreach (RuntimeAnimatorController.ClipEvent e in runtimeAnimatorController.events)
				if (e.state == state) pending.Add(new KeyValuePair<float, RuntimeAnimatorController.ClipEvent>(e.time, e));
		}

		internal override void EngineUpdate()
		{
			for (int i = 0; i < pending.Count; i++)
			{
				RuntimeAnimatorController.ClipEvent e = pending[i].Value;
				float left = pending[i].Key - Time.deltaTime;
				pending[i] = new KeyValuePair<float, RuntimeAnimatorController.ClipEvent>(left, e);
				if (left > 0f) continue;
				pending.RemoveAt(i--);
				gameObject.SendMessage(e.function, e.parameter, SendMessageOptions.DontRequireReceiver);
			}
		}

		// Unity's StringToHash is a CRC-32 of the name
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return (int)~crc;
		}

		public void SetFloat(int id, float value) { floats[id] = value; }
		public void SetFloat(string name, float value) { floats[StringToHash(name)] = value; }
		public float GetFloat(int id) { float v; return floats.TryGetValue(id, out v) ? v : 0f; }
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
		public void SetInteger(int id, int value) { ints[id] = value; }
		public void SetInteger(string name, int value) { ints[StringToHash(name)] = value; }
		public int GetInteger(int id) { int v; return ints.TryGetValue(id, out v) ? v : 0; }
		public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
		public void SetBool(int id, bool value) { bools[id] = value; if (value) Enter(id); }
		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public bool GetBool(int id) { bool v; return bools.TryGetValue(id, out v) ? v : triggers.Contains(id); }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public void SetTrigger(int id) { if (!triggers.Contains(id)) triggers.Add(id); Enter(id); }
		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public void ResetTrigger(int id) { triggers.Remove(id); }
		public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
		public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { Play(StringToHash(stateName)); }
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) { playedStateHash = stateNameHash; Enter(stateNameHash); }
		public void CrossFade(string stateName, float transitionDuration, int layer = -1) { Play(stateName); }
		public void CrossFade(int stateNameHash, float transitionDuration, int layer = -1) { Play(stateNameHash); }
		public void Rebind() { floats.Clear(); ints.Clear(); bools.Clear(); triggers.Clear(); }
	}

	public sealed class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
	}

	public sealed class AnimationState
	{
		public string name;
		public AnimationClip clip;
		[System.NonSerialized] public float time;
		public float speed = 1f;
		public float weight = 1f;
		[System.NonSerialized] public bool enabled;
		public WrapMode wrapMode = WrapMode.Once;
		/// <summary>Clip length in seconds: 0 unless the host set it (or the clip has one).</summary>
		public float length { get; set; }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
	}

	public sealed class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in states) if (s.name == name) return s;
				AnimationState n = new AnimationState { name = name };
				if (wrapMode != WrapMode.Default) n.wrapMode = wrapMode;
				states.Add(n);
				return n;
			}
		}

		public void AddClip(AnimationClip c, string newName)
		{
			AnimationState s = this[newName];
			s.clip = c; s.length = c != null ? c.length : 0f;
			if (c != null && c.wrapMode != WrapMode.Default) s.wrapMode = c.wrapMode;
		}

		public bool isPlaying { get { foreach (AnimationState s in states) if (s.enabled) return true; return false; } }
		public bool IsPlaying(string name) { foreach (AnimationState s in states) if (s.name == name && s.enabled) return true; return false; }

		public bool Play()
		{
			if (clip != null) return Play(clip.name);
			return states.Count > 0 && Play(states[0].name);
		}
		public bool Play(string animation)
		{
			AnimationState st = this[animation];
			if (st.clip == null && clip != null && clip.name == animation) { st.clip = clip; if (st.length == 0f) st.length = clip.length; }
			foreach (AnimationState s in states) if (s != st) { s.enabled = false; s.time = 0f; }
			if (!st.enabled) st.time = 0f;
			st.enabled = true;
			return true;
		}
		public void CrossFade(string animation, float fadeLength = 0.3f) { Play(animation); }
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; } }
		public void Stop(string name) { AnimationState s = this[name]; s.enabled = false; s.time = 0f; }
		public void Sample() { }
		public void Rewind() { foreach (AnimationState s in states) s.time = 0f; }

		internal override void EngineUpdate()
		{
			float dt = Time.deltaTime;
			foreach (AnimationState s in states)
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				if ((s.wrapMode == WrapMode.Once || s.wrapMode == WrapMode.Default) && (s.speed >= 0f ? s.time >= s.length : s.time <= 0f))
				{
					s.enabled = false; s.time = 0f;
				}
			}
		}
	}
}
