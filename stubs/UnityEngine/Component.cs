// Stand-in for the Unity engine (UnityEngine): Component, Behaviour, MonoBehaviour (coroutines, Invoke).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject _go;

		public GameObject gameObject { get { return _go; } }
		public Transform transform { get { return _go.transform; } }
		/// <summary>
		/// Any string is accepted as a tag here; Unity throws when the tag is not defined in the
		/// Tag Manager.
		/// </summary>
		public string tag { get { return _go.tag; } set { _go.tag = value; } }

		public T GetComponent<T>() { return _go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return _go.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return _go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return _go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return _go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return _go.GetComponentInParent<T>(false); }

		public void SendMessage(string methodName, object value) { _go.SendMessage(methodName, value); }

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
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (destroyed || _go.isAsset || !_go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Host.StartRoutine(this, routine);
		}

		public void StopCoroutine(IEnumerator routine) { Host.StopRoutines(this, c => c.routine == routine); }
		public void StopAllCoroutines() { Host.StopRoutines(this, c => true); }

		public void Invoke(string methodName, float time) { Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, at = Time.t + time }); }
	}
}
