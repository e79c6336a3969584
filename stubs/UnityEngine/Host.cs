// Stand-in for the Unity engine (UnityEngine): the host API (not Unity's) that plays the engine's part —
// the frame loop, MonoBehaviour lifecycle, coroutines, scenes, assets, keys — for the start program and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	// marks the NGUI stand-in classes: FillBlankReferences fills fields of these types, Instantiate copies all their state
	[AttributeUsage(AttributeTargets.Class)]
	public class StandInAttribute : Attribute { }

	public static class Host
	{
		internal class Invocation { internal MonoBehaviour owner; internal string method; internal double at; }

		internal static List<GameObject> live = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		internal static Dictionary<int, Scene> sceneNames = new Dictionary<int, Scene>();
		internal static Scene activeScene;
		static Dictionary<int, Action> builders = new Dictionary<int, Action>();
		static int pendingScene = -1;
		static bool loading;
		static readonly object[] none = new object[0];
		const double Eps = 1E-06;

		// destroy all scene objects; clock, time scale, keys, prefs (in memory), scenes, assets and Random back to the start
		public static void Reset()
		{
			foreach (GameObject g in live.ToArray()) if (!g.destroyed && g.transform._parent == null) DestroyNow(g);
			live.Clear(); routines.Clear(); invokes.Clear(); pendingDestroy.Clear();
			assets.Clear(); builders.Clear(); sceneNames.Clear();
			activeScene = new Scene();
			pendingScene = -1;
			loading = false;
			Time.Reset();
			Input.pending.Clear(); Input.current.Clear();
			PlayerPrefs.Unload();
			Random.Reseed(0);
			Application.Reset();
			Screen.Reset();
			QualitySettings.Reset();
		}

		public static void RegisterScene(int buildIndex, string name, Action build)
		{
			builders[buildIndex] = build;
			sceneNames[buildIndex] = new Scene { _name = name, _buildIndex = buildIndex };
		}

		// an asset: not in the scene, no lifecycle; children parented under it are assets too
		public static GameObject CreatePrefab(string name) { return new GameObject(name, true, typeof(Transform)); }
		public static void RegisterAsset(string path, Object asset) { assets[path] = asset; }
		public static void LoadScene(int buildIndex) { pendingScene = buildIndex; }
		public static void PressKey(KeyCode key) { Input.pending.Add(key); }
		public static bool IsQuit { get { return Application.quit; } }

		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in Behaviours()) Call(mb, "OnApplicationPause", new object[] { paused });
		}

		public static void Run(float seconds, float deltaTime = 1f / 60f)
		{
			for (double e = 0; e < seconds - Eps && !IsQuit; e += deltaTime) Frame(deltaTime);
		}

		public static void Frame(float deltaTime = 1f / 60f)
		{
			Time.Advance(deltaTime);
			Input.NextFrame();
			// Start runs only here: the behaviours started by now are all that this frame's messages can reach
			List<MonoBehaviour> started = StartNew();
			while (Time.fixedAccum >= Time.fixedDeltaTime - Eps)
			{
				Time.fixedAccum -= Time.fixedDeltaTime;
				Time.inFixed = true;
				Send(started, "FixedUpdate");
				Physics.FixedStep();
				Time.inFixed = false;
			}
			Send(started, "Update");
			RunRoutines(false);
			foreach (Invocation i in invokes.ToArray())
			{
				if (Time.t + Eps < i.at) continue;
				invokes.Remove(i);
				if (i.owner && !Call(i.owner, i.method, none)) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
			foreach (GameObject g in live.ToArray())
				foreach (Component c in g.components.FindAll(HasEngineUpdate))
				{
					Behaviour b = c as Behaviour;
					if (c.destroyed || !g.activeInHierarchy || (b != null && !b.enabled)) continue;
					try { c.EngineUpdate(); } catch (Exception e) { Debug.LogException(e); }
				}
			Send(started, "LateUpdate");
			RunRoutines(true);
			EndOfFrame();
		}

		// an engine, UI or NGUI-typed public/[SerializeField] field left empty gets a new blank child holding that type
		public static void FillBlankReferences(Component c)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Type ft = f.FieldType;
					if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					bool component = typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && Object.IsEngineType(ft)
						&& ft != typeof(Component) && ft != typeof(Behaviour) && ft != typeof(MonoBehaviour);
					if ((ft != typeof(GameObject) && !component) || (Object)f.GetValue(c)) continue;
					GameObject child = new GameObject(f.Name);
					child.transform.SetParent(c.transform, false);
					f.SetValue(c, ft == typeof(GameObject) ? child : ft == typeof(Transform) ? child.transform : (object)child.AddComponent(ft));
				}
		}

		// ---- engine internals ----

		// the behaviours on active objects
		internal static List<MonoBehaviour> Behaviours() { return OnActive(All()); }

		static List<MonoBehaviour> All()
		{
			List<MonoBehaviour> r = new List<MonoBehaviour>();
			foreach (GameObject g in live)
				foreach (Component c in g.components) { MonoBehaviour mb = c as MonoBehaviour; if (mb != null) r.Add(mb); }
			return r;
		}

		// onEnabled already says the object is active: only the others need the walk up the parents
		static List<MonoBehaviour> OnActive(List<MonoBehaviour> mbs) { return mbs.FindAll(mb => mb.onEnabled || mb.gameObject.activeInHierarchy); }

		// to those on an active object as the round begins, each if still enabled there when its turn comes
		static void Send(List<MonoBehaviour> mbs, string message)
		{
			foreach (MonoBehaviour mb in OnActive(mbs)) if (mb.onEnabled) Call(mb, message, none);
		}

		// Start before the first Update (also for behaviours made by other Starts); answers all the started ones
		static List<MonoBehaviour> StartNew()
		{
			List<MonoBehaviour> all = All();
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in OnActive(all.FindAll(x => !x.started)))
					if (mb.onEnabled && !mb.started) { mb.started = true; any = true; Call(mb, "Start", none); }
				if (!any) break;
				all = All();
			}
			return all.FindAll(mb => mb.started);
		}

		static void EndOfFrame()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				Predicate<KeyValuePair<Object, double>> isDue = p => Time.t + Eps >= p.Value;
				List<KeyValuePair<Object, double>> due = pendingDestroy.FindAll(isDue);
				if (due.Count == 0) break;
				pendingDestroy.RemoveAll(isDue);
				foreach (KeyValuePair<Object, double> p in due) DestroyNow(p.Key);
			}
			if (pendingScene < 0) return;
			int index = pendingScene;
			pendingScene = -1;
			Action build;
			if (!builders.TryGetValue(index, out build))
			{
				Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject g in live.ToArray())
				if (!g.destroyed && g.transform._parent == null && !g.dontDestroy) DestroyNow(g);
			activeScene = sceneNames[index];
			// as a scene loads: every object and reference is in place before the first Awake
			loading = true;
			try { build(); }
			finally { loading = false; }
			foreach (GameObject g in live.ToArray()) if (!g.destroyed && g.transform._parent == null) Refresh(g);
		}

		// calls a message method (private or public, base classes too); an IEnumerator result runs as a coroutine
		internal static bool Call(MonoBehaviour mb, string name, object[] args)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, args);
			if (m == null) return false;
			try
			{
				IEnumerator e = m.Invoke(mb, m.GetParameters().Length == 0 ? null : args) as IEnumerator;
				if (e != null) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
			return true;
		}

		static Dictionary<Type, Dictionary<string, MethodInfo[]>> methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		static MethodInfo FindMethod(Type type, string name, object[] args)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (!byName.TryGetValue(name, out found))
			{
				found = new MethodInfo[0];
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && found.Length == 0; t = t.BaseType)
					found = Array.FindAll(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), x => x.Name == name);
				byName[name] = found;
			}
			MethodInfo noArgs = null;
			foreach (MethodInfo m in found)
			{
				ParameterInfo[] p = m.GetParameters();
				if (p.Length == 0) noArgs = m;
				else if (p.Length == 1 && args.Length == 1 && (args[0] == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(args[0]))) return m;
			}
			return noArgs;
		}

		// whether a component's type overrides EngineUpdate, looked up once per type
		static Dictionary<Type, bool> engineUpdates = new Dictionary<Type, bool>();
		static bool HasEngineUpdate(Component c)
		{
			Type t = c.GetType();
			bool r;
			if (!engineUpdates.TryGetValue(t, out r))
				engineUpdates[t] = r = t.GetMethod("EngineUpdate", BindingFlags.Instance | BindingFlags.NonPublic).DeclaringType != typeof(Component);
			return r;
		}

		// Awake on the first activation, OnEnable/OnDisable as the object and the behaviour turn on and off
		internal static void Refresh(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) { MonoBehaviour mb = c as MonoBehaviour; if (mb != null) RefreshMB(mb); }
			foreach (Transform t in go.transform.children.ToArray()) Refresh(t.gameObject);
		}

		internal static void RefreshMB(MonoBehaviour mb)
		{
			if (loading || mb.destroyed) return;
			GameObject go = mb.gameObject;
			if (!go.isAsset && go.activeInHierarchy && !mb.awoken) { mb.awoken = true; Call(mb, "Awake", none); }
			bool active = !go.isAsset && go.activeInHierarchy;
			if (mb.onEnabled != (active && mb.enabled))
			{
				mb.onEnabled = !mb.onEnabled;
				Call(mb, mb.onEnabled ? "OnEnable" : "OnDisable", none);
			}
			if (!active && mb.awoken) StopRoutines(mb, c => true);
		}

		internal static void Activate(GameObject root)
		{
			List<GameObject> tree = new List<GameObject>();
			Tree(root, tree);
			foreach (GameObject g in tree) { g.isAsset = false; live.Add(g); }
			Refresh(root);
		}

		internal static void MakeAsset(GameObject go)
		{
			List<GameObject> tree = new List<GameObject>();
			Tree(go, tree);
			foreach (GameObject g in tree) g.isAsset = true;
			live.RemoveAll(g => g.isAsset);
		}

		static void Tree(GameObject go, List<GameObject> r)
		{
			r.Add(go);
			foreach (Transform t in go.transform.children) Tree(t.gameObject, r);
		}

		// OnDisable, OnDestroy, gone (with the children)
		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			GameObject go = o as GameObject;
			Component comp = o as Component;
			if (go == null && comp == null) { o.destroyed = true; return; }
			if (comp is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
			List<GameObject> tree = new List<GameObject>();
			List<MonoBehaviour> mbs = new List<MonoBehaviour>();
			if (go != null)
			{
				Tree(go, tree);
				foreach (GameObject g in tree) foreach (Component c in g.components) if (c is MonoBehaviour) mbs.Add((MonoBehaviour)c);
			}
			else if (comp is MonoBehaviour) mbs.Add((MonoBehaviour)comp);
			foreach (MonoBehaviour mb in mbs)
				if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable", none); }
			foreach (MonoBehaviour mb in mbs)
			{
				StopRoutines(mb, c => true);
				if (mb.awoken) Call(mb, "OnDestroy", none);
			}
			if (go == null)
			{
				comp.gameObject.components.Remove(comp);
				comp.destroyed = true;
				return;
			}
			Transform p = go.transform._parent;
			if (p != null) p.children.Remove(go.transform);
			go.transform._parent = null;
			foreach (GameObject g in tree) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			live.RemoveAll(g => g.destroyed);
		}

		// ---- coroutines ----

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			routines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopRoutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in routines) if (ReferenceEquals(c.owner, owner) && match(c)) c.done = true;
		}

		static void Step(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (c.done) return;
			if (!more)
			{
				c.done = true;
				foreach (Coroutine w in routines.ToArray()) if (w.wait == c && !w.done) Step(w); // the waiter goes on at once
				return;
			}
			object y = c.routine.Current;
			c.wait = null;
			c.until = 0;
			c.readyFrame = Time.frames + 1;
			c.endOfFrame = y is WaitForEndOfFrame;
			if (y is WaitForSeconds) c.until = Time.t + ((WaitForSeconds)y).seconds;
			else if (y is Coroutine || y is WWW) c.wait = y;
			else if (y is IEnumerator) c.wait = StartRoutine(c.owner, (IEnumerator)y);
		}

		// after Update: null/0 next frame, WaitForSeconds in game time, a Coroutine or WWW when done;
		// at the end of the frame: WaitForEndOfFrame
		static void RunRoutines(bool endOfFrame)
		{
			foreach (Coroutine c in routines.ToArray())
				if (!c.done && (endOfFrame ? c.endOfFrame : Ready(c))) Step(c);
			routines.RemoveAll(c => c.done);
		}

		static bool Ready(Coroutine c)
		{
			if (c.endOfFrame || Time.frames < c.readyFrame || Time.t + Eps < c.until) return false;
			Coroutine w = c.wait as Coroutine;
			if (w != null) return w.done;
			WWW www = c.wait as WWW;
			return www == null || www.isDone;
		}
	}
}
