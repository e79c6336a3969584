// Stand-in for the Unity engine (UnityEngine physics): colliders with world bounds, raycasts, triggers, Rigidbody, LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		Vector3 _origin, _direction;
		public Ray(Vector3 origin, Vector3 direction) { _origin = origin; _direction = direction.normalized; }
		public Vector3 origin { get { return _origin; } set { _origin = value; } }
		public Vector3 direction { get { return _direction; } set { _direction = value.normalized; } }
		public Vector3 GetPoint(float distance) { return _origin + _direction * distance; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
	}

	public class Collider : Component
	{
		bool _enabled = true;
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		// local-space box (center, half size) the collider is tested as; spheres override the tests
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalExtents { get { return Vector3.zero; } }

		internal Vector3 ToWorld(Vector3 local) { return transform.position + transform.rotation * Vector3.Scale(transform.lossyScale, local); }

		public virtual Bounds bounds
		{
			get
			{
				Vector3 c = LocalCenter, e = LocalExtents;
				Bounds b = new Bounds(ToWorld(c), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(ToWorld(c + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
				return b;
			}
		}

		// ray (normalized direction) against the oriented box
		internal virtual bool Hit(Ray ray, out float dist)
		{
			Transform t = transform;
			Quaternion inv = Quaternion.Inverse(t.rotation);
			Vector3 s = t.lossyScale;
			s = new Vector3(Mathf.Max(Mathf.Abs(s.x), 1E-06f), Mathf.Max(Mathf.Abs(s.y), 1E-06f), Mathf.Max(Mathf.Abs(s.z), 1E-06f));
			Vector3 o = inv * (ray.origin - t.position), d = inv * ray.direction;
			o = new Vector3(o.x / s.x, o.y / s.y, o.z / s.z); d = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
			Vector3 e = LocalExtents, c = LocalCenter;
			double tmin = double.NegativeInfinity, tmax = double.PositiveInfinity;
			dist = 0f;
			for (int i = 0; i < 3; i++)
			{
				float lo = c[i] - e[i], hi = c[i] + e[i];
				if (Math.Abs(d[i]) < 1E-12f) { if (o[i] < lo || o[i] > hi) return false; continue; }
				double t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
				if (tmax < tmin) return false;
			}
			if (tmin < 0) return false; // behind, or the origin is inside (Unity does not report those)
			Vector3 local = o + d * (float)tmin;
			Vector3 world = t.position + t.rotation * Vector3.Scale(s, local);
			dist = (world - ray.origin).magnitude;
			return true;
		}

	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalExtents { get { return size * 0.5f; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalExtents { get { return new Vector3(radius, radius, radius); } }
		internal Vector3 WorldCenter { get { return ToWorld(center); } }
		internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); } }
		public override Bounds bounds { get { float r = WorldRadius; return new Bounds(WorldCenter, new Vector3(r, r, r) * 2f); } }
		internal override bool Hit(Ray ray, out float dist)
		{
			Vector3 c = WorldCenter, oc = ray.origin - c;
			float r = WorldRadius, b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r;
			dist = 0f;
			if (q <= 0f) return false; // the origin is inside: not reported, as in Unity
			float disc = b * b - q;
			if (b > 0f || disc < 0f) return false;
			dist = -b - Mathf.Sqrt(disc);
			return true;
		}
	}

	/// <summary>
	/// 2D colliders have no shape here and take part in no raycast or trigger check.
	/// </summary>
	public class Collider2D : Behaviour { }

	public sealed class BoxCollider2D : Collider2D { }

	public sealed class Rigidbody : Component
	{
		public bool isKinematic; // kept only: nothing gives a body velocity here
		public bool detectCollisions = true;
		/// <summary>
		/// The transform moves at once here; in Unity MovePosition moves the body during the next
		/// physics step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }
	}

	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
		static LayerMask()
		{
			layers["Default"] = 0; layers["TransparentFX"] = 1; layers["Ignore Raycast"] = 2; layers["Water"] = 4; layers["UI"] = 5;
		}
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			int l;
			if (layers.TryGetValue(layerName, out l)) return l;
			// An unknown name gets the next free layer from 8 up and keeps it, unlike Unity, which
			// returns -1 for a layer not defined in the project.
			l = 8;
			while (layers.ContainsValue(l)) l++;
			if (l > 31) return -1;
			layers[layerName] = l;
			return l;
		}
		public static int GetMask(params string[] layerNames)
		{
			int m = 0;
			foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
			return m;
		}
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		static List<Collider> Live()
		{
			// FindObjectsOfType answers live components on active objects only
			return new List<Collider>(Object.FindObjectsOfType<Collider>()).FindAll(c => c.enabled);
		}

		static List<RaycastHit> Cast(Ray ray, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			if (ray.direction.sqrMagnitude < 1E-12f) return hits;
			foreach (Collider c in Live())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float d;
				if (c.Hit(ray, out d) && d <= maxDistance)
					hits.Add(new RaycastHit { point = ray.GetPoint(d), distance = d, collider = c });
			}
			// Hits come sorted nearest first; Unity gives RaycastAll hits in no guaranteed order.
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> h = Cast(ray, maxDistance, layerMask);
			hitInfo = h.Count > 0 ? h[0] : new RaycastHit();
			return h.Count > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(new Ray(origin, direction), maxDistance, layerMask).ToArray();
		}

		static bool SphereTouches(Collider c, Vector3 p, float r)
		{
			SphereCollider s = c as SphereCollider;
			if (s != null) return (s.WorldCenter - p).magnitude <= s.WorldRadius + r;
			return (c.bounds.ClosestPoint(p) - p).sqrMagnitude <= r * r;
		}

		static bool Overlap(Collider a, Collider b)
		{
			SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
			if (sa != null) return SphereTouches(b, sa.WorldCenter, sa.WorldRadius);
			if (sb != null) return SphereTouches(a, sb.WorldCenter, sb.WorldRadius);
			// Two boxes are tested by their axis-aligned world bounds, so rotated boxes can
			// overlap here where Unity's exact test finds no contact.
			return a.bounds.Intersects(b.bounds);
		}

		// trigger pairs touching at the last fixed step (first member is the one with the lower list index then)
		static HashSet<KeyValuePair<Collider, Collider>> contacts = new HashSet<KeyValuePair<Collider, Collider>>();

		internal static void FixedStep()
		{
			List<Collider> all = Live();
			all.RemoveAll(c => { Rigidbody rb = c.attachedRigidbody; return rb != null && !rb.detectCollisions; });
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			List<KeyValuePair<Collider, Collider>> entered = new List<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					// One trigger in the pair is enough here; Unity also needs a Rigidbody on one
					// of the two before it sends trigger messages.
					if (!a.isTrigger && !b.isTrigger) continue;
					if (a.gameObject == b.gameObject || !Overlap(a, b)) continue;
					KeyValuePair<Collider, Collider> p = new KeyValuePair<Collider, Collider>(a, b), q = new KeyValuePair<Collider, Collider>(b, a);
					if (contacts.Contains(q)) p = q;
					now.Add(p);
					if (!contacts.Contains(p)) entered.Add(p);
				}
			List<KeyValuePair<Collider, Collider>> exited = new List<KeyValuePair<Collider, Collider>>();
			foreach (KeyValuePair<Collider, Collider> p in contacts)
				if (!now.Contains(p) && all.Contains(p.Key) && all.Contains(p.Value)) exited.Add(p);
			contacts = now;
			foreach (KeyValuePair<Collider, Collider> p in exited) Send("OnTriggerExit", p.Key, p.Value);
			// Only enter and exit are sent; Unity also sends OnTriggerStay on every step a pair
			// keeps touching.
			foreach (KeyValuePair<Collider, Collider> p in entered) Send("OnTriggerEnter", p.Key, p.Value);
		}

		static void Send(string msg, Collider a, Collider b)
		{
			a.gameObject.SendMessage(msg, b, SendMessageOptions.DontRequireReceiver);
			b.gameObject.SendMessage(msg, a, SendMessageOptions.DontRequireReceiver);
		}

	}
}
