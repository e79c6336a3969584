// Stand-in for the Unity engine (UnityEngine rendering): renderers, materials, textures, cameras, lights, particles.
// Nothing is drawn: they hold the values the game reads back; what it only sets (colours, particle play) is not kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		/// <summary>
		/// Every name gives a new Shader here, while Unity's Shader.Find returns null for a shader
		/// it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source) { shader = source.shader; name = source.name; }
		/// <summary>
		/// The body is empty, so the colour is dropped; Unity stores it on the material.
		/// </summary>
		public void SetColor(string n, Color v) { }
	}

	public class Renderer : Component
	{
		bool _enabled = true;
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public bool receiveShadows = true;
		Material[] _mats;
		[System.NonSerialized] bool _instanced; // materials[] already holds this renderer's own copies (Unity's .material instancing)
		public Material[] sharedMaterials
		{
			get { return _mats ?? (_mats = new Material[] { new Material((Shader)null) }); }
			set { _mats = value; _instanced = false; }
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
		public Texture2D(int width, int height) { w = width; h = height; }
		// Takes the size from a PNG or JPEG header; false for other data (as Unity).
		public bool LoadImage(byte[] bytes)
		{
			if (bytes == null || bytes.Length == 0) return false;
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

	public sealed class Sprite : Object { }

	public sealed class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public sealed class Projector : Behaviour { }

	public sealed class ParticleSystem : Component
	{
		public bool enableEmission = true;
		/// <summary>
		/// Play, Stop and Clear do nothing here, while Unity's ParticleSystem starts, stops and
		/// clears its particles.
		/// </summary>
		public void Play() { }
		public void Stop() { }
		public void Clear() { }
	}

	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public int cullingMask = -1;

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
				foreach (Camera c in Object.FindObjectsOfType<Camera>()) if (c.enabled) r.Add(c);
				return r.ToArray();
			}
		}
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
	}
}
