// Stand-in for the Unity engine (UnityEngine rendering): renderers, materials, textures, cameras, lights, particles — they hold their values.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
}

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		public int renderQueue = 2000;
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			shader = source.shader; renderQueue = source.renderQueue; name = source.name;
			foreach (KeyValuePair<string, object> kv in source.props) props[kv.Key] = kv.Value;
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public bool HasProperty(string n) { return props.ContainsKey(n); }
		public void SetColor(string n, Color v) { props[n] = v; }
		public Color GetColor(string n) { object v; return props.TryGetValue(n, out v) && v is Color ? (Color)v : (n == "_Color" ? Color.white : new Color(0f, 0f, 0f, 0f)); }
		public void SetFloat(string n, float v) { props[n] = v; }
		public float GetFloat(string n) { object v; return props.TryGetValue(n, out v) && v is float ? (float)v : 0f; }
		public void SetInt(string n, int v) { props[n] = (float)v; }
		public int GetInt(string n) { return (int)GetFloat(n); }
		public void SetTexture(string n, Texture v) { props[n] = v; }
		public Texture GetTexture(string n) { object v; return props.TryGetValue(n, out v) ? v as Texture : null; }
	}

	public class Renderer : Component
	{
		bool _enabled = true;
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public bool receiveShadows = true;
		public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
		public int sortingOrder;
		Material[] _mats;
		[System.NonSerialized] bool _instanced; // materials[] already holds this renderer's own copies (Unity's .material instancing)
		public Material[] sharedMaterials
		{
			get { return _mats ?? (_mats = new Material[] { new Material((Shader)null) }); }
			set { _mats = value; _instanced = false; }
		}
		public Material sharedMaterial
		{
			get { Material[] m = sharedMaterials; return m.Length > 0 ? m[0] : null; }
			set { sharedMaterials = new Material[] { value }; }
		}
		public Material[] materials
		{
			get
			{
				if (!_instanced)
				{
					Material[] m = sharedMaterials, c = new Material[m.Length];
					for (int i = 0; i < m.Length; i++) c[i] = m[i] != null ? new Material(m[i]) : null;
					_mats = c; _instanced = true;
				}
				return _mats;
			}
			set { _mats = value; _instanced = true; }
		}
		public Material material
		{
			get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
			set { materials = new Material[] { value }; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class Texture : Object
	{
		internal int w, h;
		public virtual int width { get { return w; } set { w = value; } }
		public virtual int height { get { return h; } set { h = value; } }
	}

	public class Texture2D : Texture
	{
		byte[] data;
		public Texture2D(int width, int height) { w = width; h = height; }
		public void Apply() { }
		public byte[] EncodeToPNG() { return data; }
		// Keeps the bytes and takes the size from a PNG or JPEG header; false for other data (as Unity).
		public bool LoadImage(byte[] bytes)
		{
			if (bytes == null || bytes.Length == 0) return false;
			data = bytes;
			if (bytes.Length >= 24 && bytes[0] == 0x89 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
			{
				w = BE(bytes, 16, 4); h = BE(bytes, 20, 4);
				return true;
			}
			if (bytes.Length > 4 && bytes[0] == 0xFF && bytes[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < bytes.Length && bytes[i] == 0xFF)
				{
					int m = bytes[i + 1];
					if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
					{
						h = BE(bytes, i + 5, 2); w = BE(bytes, i + 7, 2);
						return true;
					}
					i += 2 + BE(bytes, i + 2, 2);
				}
			}
			return false;
		}
		static int BE(byte[] b, int at, int n) { int v = 0; for (int i = 0; i < n; i++) v = (v << 8) | b[at + i]; return v; }
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot };
		}
	}

	public enum LightShadows { None = 0, Hard = 1, Soft = 2 }

	public sealed class Light : Behaviour
	{
		public float intensity = 1f;
		public float range = 10f;
		public Color color = Color.white;
		public LightShadows shadows;
	}

	public sealed class Projector : Behaviour
	{
		public Material material;
		public float orthographicSize = 10f;
	}

	public sealed class ParticleSystem : Component
	{
		public bool loop = true;
		public float duration = 5f;
		[field: System.NonSerialized] public bool isPlaying { get; private set; }
		[field: System.NonSerialized] public bool isPaused { get; private set; }
		public bool isStopped { get { return !isPlaying && !isPaused; } }
		public bool enableEmission { get { return emission.enabled; } set { EmissionModule e = emission; e.enabled = value; } }
		bool emitting = true;
		public EmissionModule emission { get { return new EmissionModule(this); } }
		public struct EmissionModule
		{
			readonly ParticleSystem ps;
			internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
			public bool enabled { get { return ps.emitting; } set { ps.emitting = value; } }
		}
		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			isPlaying = true; isPaused = false;
			if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Play(false);
		}
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren)
		{
			isPlaying = false; isPaused = false;
			if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Stop(false);
		}
		public void Pause() { if (isPlaying) { isPlaying = false; isPaused = true; } }
		public void Clear() { }
		public void Clear(bool withChildren) { }
	}

	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public int cullingMask = -1;
		public float depth;

		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras) if (c.tag == "MainCamera") return c;
				return null;
			}
		}
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> r = new List<Camera>();
				foreach (Camera c in Object.FindObjectsOfType<Camera>()) if (c != null && c.enabled) r.Add(c);
				return r.ToArray();
			}
		}
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public float aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }

		// half extents of the view at distance z (view space, camera looks along +z)
		Vector2 Half(float z)
		{
			float hy = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(hy * aspect, hy);
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			Vector2 h = Half(v.z);
			if (h.x == 0f || h.y == 0f) return new Vector3(0.5f, 0.5f, v.z);
			return new Vector3(v.x / h.x * 0.5f + 0.5f, v.y / h.y * 0.5f + 0.5f, v.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			Vector2 h = Half(p.z);
			Vector3 v = new Vector3((p.x - 0.5f) * 2f * h.x, (p.y - 0.5f) * 2f * h.y, p.z);
			return transform.position + transform.rotation * v;
		}
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
		public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * pixelWidth, p.y * pixelHeight, p.z); }
		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z); }
		public Ray ViewportPointToRay(Vector3 p)
		{
			Vector3 a = ViewportToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), b = ViewportToWorldPoint(new Vector3(p.x, p.y, farClipPlane));
			return new Ray(a, b - a);
		}
		public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }
	}
}
