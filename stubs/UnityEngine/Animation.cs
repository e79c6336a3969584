// Stand-in for the Unity engine (UnityEngine animation): Animator sends the controller's clip events of the states its
// triggers reach (parameters are not kept: nothing reads them back); legacy Animation plays named states.
using System.Collections.Generic;

namespace UnityEngine
{
	// The controller asset's clip events as data: the state reached by a trigger of that name sends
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

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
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

		public void SetFloat(int id, float value) { }
		public void SetInteger(int id, int value) { }
		public void SetTrigger(int id) { Enter(id); }
	}

	public sealed class AnimationClip : Object
	{
		public float length;
	}

	public sealed class AnimationState
	{
		public string name;
		[System.NonSerialized] public float time;
		public float speed = 1f;
		[System.NonSerialized] public bool enabled;
		/// <summary>Clip length in seconds: that of the clip added under this name, else 0. States play once.</summary>
		public float length { get; set; }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
	}

	public sealed class Animation : Behaviour
	{
		List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in states) if (s.name == name) return s;
				AnimationState n = new AnimationState { name = name };
				states.Add(n);
				return n;
			}
		}

		public void AddClip(AnimationClip c, string newName)
		{
			AnimationState s = this[newName];
			s.length = c != null ? c.length : 0f;
		}

		public bool isPlaying { get { foreach (AnimationState s in states) if (s.enabled) return true; return false; } }

		public bool Play() { return states.Count > 0 && Play(states[0].name); }
		public bool Play(string animation)
		{
			AnimationState st = this[animation];
			foreach (AnimationState s in states) if (s != st) { s.enabled = false; s.time = 0f; }
			if (!st.enabled) st.time = 0f;
			st.enabled = true;
			return true;
		}
		public void Sample() { }

		internal override void EngineUpdate()
		{
			float dt = Time.deltaTime;
			foreach (AnimationState s in states)
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				if (s.speed >= 0f ? s.time >= s.length : s.time <= 0f)
				{
					s.enabled = false; s.time = 0f;
				}
			}
		}
	}
}
