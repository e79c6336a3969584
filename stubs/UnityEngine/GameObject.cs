// Stand-in for the Unity engine (UnityEngine): GameObject (activation, components, messages, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool isAsset, dontDestroy;
		[NonSerialized] internal bool activeSelfRaw = true;
		[NonSerialized] Transform _transform;
		/// <summary>
		/// Any int is kept here; Unity accepts only layers 0 to 31 and logs an error otherwise.
		/// </summary>
		public int layer;
		/// <summary>
		/// Any string is stored here; Unity throws on assigning a tag that is not defined in the
		/// Tag Manager.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false, typeof(Transform)) { }
		internal GameObject(string name, bool asset, Type transformType)
		{
			this.name = name;
			isAsset = asset;
			_transform = (Transform)Activator.CreateInstance(transformType, true);
			_transform._go = this;
			components.Add(_transform);
			if (!asset) Host.live.Add(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeSelfRaw; } }
		public bool activeInHierarchy
		{
			get { return activeSelfRaw && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (activeSelfRaw == value) return;
			activeSelfRaw = value;
			Host.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.m_Type0 != null && !r.m_Type0.IsAbstract && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			if (componentType == typeof(RectTransform))
			{
				if (!(_transform is RectTransform)) _transform = _transform.BecomeRect();
				return _transform;
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c._go = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) Host.RefreshMB(mb);
			return c;
		}
		internal void ReplaceTransform(Transform t) { components[0] = t; _transform = t; }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() { return Collect<T>(false, false, false); }
		public T GetComponentInChildren<T>(bool includeInactive) { T[] a = Collect<T>(true, includeInactive, true); return a.Length > 0 ? a[0] : default(T); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Collect<T>(true, includeInactive, false); }
		public T GetComponentInParent<T>(bool includeInactive)
		{
			for (Transform t = _transform; t != null; t = t._parent)
			{
				if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
				object c = t.gameObject.GetComponent(typeof(T));
				if (c != null) return (T)c;
			}
			return default(T);
		}

		// depth first: self, then children (inactive objects skipped unless asked)
		T[] Collect<T>(bool children, bool includeInactive, bool first)
		{
			List<T> r = new List<T>();
			if (!children || includeInactive || activeInHierarchy) Collect(this, typeof(T), children, includeInactive, first, r);
			return r.ToArray();
		}
		static void Collect<T>(GameObject g, Type type, bool children, bool includeInactive, bool first, List<T> r)
		{
			if (children && !includeInactive && !g.activeSelfRaw) return;
			foreach (Component c in g.components)
				if (!c.destroyed && type.IsInstanceOfType(c)) { r.Add((T)(object)c); if (first) return; }
			if (!children) return;
			foreach (Transform t in g._transform.children)
			{
				Collect(t.gameObject, type, true, includeInactive, first, r);
				if (first && r.Count > 0) return;
			}
		}

		public void SendMessage(string methodName) { Send(methodName, false, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Send(methodName, true, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Send(methodName, false, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, true, value, options); }
		void Send(string methodName, bool hasValue, object value, SendMessageOptions options)
		{
			bool received = false;
			object[] args = hasValue ? new object[] { value } : new object[0];
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed && Host.Call(mb, methodName, args)) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// active objects only; "a/b" looks a's child b up
		public static GameObject Find(string name)
		{
			// A leading slash is trimmed, so "/a" also matches an object named a that has a
			// parent; in Unity a leading slash limits the match to root objects.
			string[] p = name.Trim('/').Split(new char[] { '/' }, 2);
			foreach (GameObject g in Host.live)
			{
				if (g.destroyed || g.name != p[0] || !g.activeInHierarchy) continue;
				if (p.Length == 1) return g;
				Transform t = g._transform.Find(p[1]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
	}
}
