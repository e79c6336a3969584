// Stand-in for the Unity engine (UnityEngine): Component, Behaviour, MonoBehaviour (coroutines, Invoke).
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject _go;

		public GameObject gameObject { get { return _go; } }
		public Transform transform { get { return _go.transform; } }
		public string tag { get { return _go.tag; } set { _go.tag = value; } }
		public bool CompareTag(string tag) { return _go.tag == tag; }

		public T GetComponent<T>() { return _go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return _go.GetComponent(type); }
		public T[] GetComponents<T>() { return _go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return _go.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return _go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return _go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return _go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return _go.GetComponentInParent<T>(false); }
		public T GetComponentInParent<T>(bool includeInactive) { return _go.GetComponentInParent<T>(includeInactive); }

		public void SendMessage(string methodName) { _go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { _go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { _go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { _go.SendMessage(methodName, value, options); }

		// per frame, after the MonoBehaviour Updates, for stand-in components (when enabled, on active objects)
		internal virtual void EngineUpdate() { }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && _go != null) Host.RefreshMB(mb);
			}
		}
		public bool isActiveAndEnabled { get { return _enabled && _go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started, onEnabled;

		// runs at once up to the first yield; refused on an inactive object, as in Unity
		public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Begin((IEnumerator)m.Invoke(this, null), methodName);
		}
		Coroutine Begin(IEnumerator routine, string methodName)
		{
			if (destroyed || _go.isAsset || !_go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Host.StartRoutine(this, routine, methodName);
		}

		public void StopCoroutine(IEnumerator routine) { Host.StopRoutines(this, c => c.routine == routine); }
		public void StopCoroutine(Coroutine routine) { Host.StopRoutines(this, c => c == routine); }
		public void StopCoroutine(string methodName) { Host.StopRoutines(this, c => c.methodName == methodName); }
		public void StopAllCoroutines() { Host.StopRoutines(this, c => true); }

		public void Invoke(string methodName, float time) { Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, at = Time.t + time }); }
	}
}
