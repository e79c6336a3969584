// Stand-in for the Unity engine (UnityEngine): Object with Unity's null, Instantiate (deep copy), Destroy, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string _name;

		public string name
		{
			get { Component c = this as Component; return c != null ? c.gameObject.name : _name; }
			set { Component c = this as Component; if (c != null) c.gameObject.name = value; else _name = value; }
		}

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object x, Object y)
		{
			bool xn = !x, yn = !y;
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object o) { return (o == null || o is Object) && this == (Object)o; }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		// Instantiate: a copy of the whole tree; fields pointing inside it point at the copies.
		public static Object Instantiate(Object original) { return Clone(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

		// Destroy: at the end of the frame (or after t seconds of game time).
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!obj) return;
			GameObject go = GameObjectOf(obj);
			if (go != null && go.isAsset) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
			Host.pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.t + t));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = GameObjectOf(target);
			if (go != null) go.dontDestroy = true;
		}

		// live, active objects only
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { Object[] a = FindObjectsOfType(type); return a.Length > 0 ? a[0] : null; }
		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> r = new List<Object>();
			foreach (GameObject g in Host.live)
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) r.Add(g);
				foreach (Component c in g.components) if (!c.destroyed && type.IsInstanceOfType(c)) r.Add(c);
			}
			Array a = Array.CreateInstance(type, r.Count);
			for (int i = 0; i < r.Count; i++) a.SetValue(r[i], i);
			return (Object[])a;
		}

		static Object Clone(Object original, bool hasPose, Vector3 pos, Quaternion rot)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = GameObjectOf(original);
			if (src == null)
			{
				// An object with no GameObject is copied shallowly here, so arrays, lists and
				// class instances it holds stay shared with the original; Unity copies its
				// serialized fields instead.
				Object o = (Object)original.MemberwiseClone();
				o.name = original.name + "(Clone)";
				return o;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> pairs = new List<Component>();
			GameObject root = CloneTree(src, map, pairs);
			for (int i = 0; i < pairs.Count; i += 2) CopyFields(pairs[i], pairs[i + 1], map);
			root.name = src.name + "(Clone)";
			Transform t = root.transform;
			t.localPosition = src.transform.position;
			t.localRotation = src.transform.rotation;
			if (hasPose) { t.position = pos; t.rotation = rot; }
			Host.Activate(root);
			return (Object)map[original];
		}

		// the GameObject that o is or belongs to; null for other objects (clips, materials...)
		static GameObject GameObjectOf(Object o) { Component c = o as Component; return c != null ? c.gameObject : o as GameObject; }

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<Component> pairs)
		{
			GameObject go = new GameObject(src.name, true, src.transform.GetType());
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelfRaw = src.activeSelf;
			map[src] = go;
			foreach (Component c in src.components)
			{
				Component n = c is Transform ? go.transform : (Component)Activator.CreateInstance(c.GetType(), true);
				if (!(c is Transform)) { n._go = go; go.components.Add(n); }
				map[c] = n;
				pairs.Add(c);
				pairs.Add(n);
			}
			foreach (Transform ch in src.transform.children)
				CloneTree(ch.gameObject, map, pairs).transform.SetParentRaw(go.transform, false);
			return go;
		}

		internal static bool IsEngineType(Type t)
		{
			return (t.Namespace != null && t.Namespace.StartsWith("UnityEngine")) || t.IsDefined(typeof(StandInAttribute), false);
		}

		// what Unity serializes in a game script: public or [SerializeField] fields of these types
		static bool Serialized(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && Serialized(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
			// Every value type counts as serialized here, so any struct field is copied to the
			// clone; Unity leaves fields of custom structs without [Serializable] at their
			// default.
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && t.Assembly == typeof(Object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != typeof(Object); t = t.BaseType)
			{
				bool engine = IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!engine && (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !Serialized(f.FieldType))) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v is Delegate || v.GetType().IsValueType) return v;
			object done;
			if (map.TryGetValue(v, out done)) return done;
			if (v is Object) return v;
			Type t = v.GetType();
			Array a = v as Array;
			if (a != null && a.Rank == 1)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = n;
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (t.IsGenericType && (v is IList || v is IDictionary))
			{
				object n = Activator.CreateInstance(t);
				map[v] = n;
				if (v is IList) foreach (object e in (IList)v) ((IList)n).Add(CopyValue(e, map));
				else foreach (DictionaryEntry e in (IDictionary)v) ((IDictionary)n).Add(CopyValue(e.Key, map), CopyValue(e.Value, map));
				return n;
			}
			if (t.Assembly == typeof(Object).Assembly && (t.IsDefined(typeof(SerializableAttribute), false) || IsEngineType(t)))
			{
				object n = RuntimeHelpers.GetUninitializedObject(t);
				// Registering the copy in the map before filling its fields keeps shared and
				// cyclic references shared in the clone; Unity's serializer copies plain classes
				// by value, so two fields holding one instance end up holding two separate copies.
				map[v] = n;
				for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
					foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(n, CopyValue(f.GetValue(v), map));
				return n;
			}
			return v;
		}
	}
}
