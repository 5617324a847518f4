// Stand-in for Unity's rendering components: cameras (orthographic conversions between screen,
// viewport and world), renderers, materials, textures, sprites, meshes and particle systems.
// Nothing is drawn: each keeps what it is told and gives it back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5, fieldOfView = 60, depth, nearClipPlane = 0.3f, farClipPlane = 1000;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			get { return Player.objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}
		public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// These conversions always use orthographic math, unlike Unity, which uses a perspective
		/// projection when orthographic is false. They also ignore rect and the clip planes.
		/// </summary>
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2 * orthographicSize * aspect, (v.y - 0.5f) * 2 * orthographicSize, v.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			return new Vector3(l.x / (2 * orthographicSize * aspect) + 0.5f, l.y / (2 * orthographicSize) + 0.5f, l.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
		public Vector3 WorldToScreenPoint(Vector3 w) { return ViewportToScreenPoint(WorldToViewportPoint(w)); }
		public Ray ScreenPointToRay(Vector3 s)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), transform.forward);
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
		public static bool pause;
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new Shader in this stub, unlike Unity, which returns null for a shader
		/// it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureScale = Vector2.one, mainTextureOffset;
		internal Dictionary<string, object> m_Values = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader; color = source.color; mainTexture = source.mainTexture;
			mainTextureScale = source.mainTextureScale; mainTextureOffset = source.mainTextureOffset;
			m_Values = new Dictionary<string, object>(source.m_Values);
			name = source.name;
		}
		public void SetFloat(string property, float value) { m_Values[property] = value; }
		public float GetFloat(string property) { object v; return m_Values.TryGetValue(property, out v) ? (float)v : 0; }
		public void SetColor(string property, Color value) { if (property == "_Color") color = value; else m_Values[property] = value; }
		/// <summary>
		/// Only "_Color" and properties already set count here, unlike Unity, where the answer
		/// comes from the material's shader.
		/// </summary>
		public bool HasProperty(string property) { return property == "_Color" || m_Values.ContainsKey(property); }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public float pixelsPerUnit = 100;
		public Rect rect { get { return new Rect(0, 0, texture.width, texture.height); } }
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(texture.width / pixelsPerUnit, texture.height / pixelsPerUnit, 0)); } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder, sortingLayerID;
		public string sortingLayerName = "Default";
		[NonSerialized] internal Material m_Material;
		internal Material m_SharedMaterial;
		public Material sharedMaterial { get { return m_SharedMaterial; } set { m_SharedMaterial = value; m_Material = null; } }
		// Reading material gives this renderer its own copy, as in Unity.
		public Material material
		{
			get
			{
				if (m_Material == null) m_Material = m_SharedMaterial == null ? new Material((Shader)null) : new Material(m_SharedMaterial) { name = m_SharedMaterial.name + " (Instance)" };
				return m_Material;
			}
			set { m_Material = value; }
		}
		/// <summary>
		/// Only one material is ever held: reading gives a one-element array and setting keeps just
		/// the first entry.
		/// </summary>
		public Material[] materials { get { return new[] { material }; } set { material = value.FirstOrDefault(); } }
		public Bounds bounds { get { return Bounds(); } }
		/// <summary>
		/// A plain Renderer, a MeshRenderer included, reports an empty box at its position here,
		/// unlike Unity, which measures the drawn geometry.
		/// </summary>
		internal virtual Bounds Bounds() { return new Bounds(transform.position, Vector3.zero); }
		/// <summary>
		/// Here this means enabled on an active object, unlike Unity, where it means some camera
		/// can see the renderer.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		internal override Bounds Bounds()
		{
			if (sprite == null) return base.Bounds();
			Vector3 s = Vector3.Scale(sprite.bounds.size, transform.lossyScale);
			return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0));
		}
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public Vector3[] m_Positions = new Vector3[2];
		public float startWidth, endWidth;
		public void SetVertexCount(int count) { Array.Resize(ref m_Positions, count); }
		public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
		public Vector3 GetPosition(int index) { return m_Positions[index]; }
		public Color startColor, endColor;
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5, startWidth, endWidth;
	}

	public class Mesh : Object
	{
		// Arrays go in and out as copies, as in Unity.
		Vector3[] m_Vertices = new Vector3[0], m_Normals = new Vector3[0];
		Vector2[] m_Uv = new Vector2[0];
		int[] m_Triangles = new int[0];
		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = (Vector3[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])m_Normals.Clone(); } set { m_Normals = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])m_Uv.Clone(); } set { m_Uv = (Vector2[])value.Clone(); } }
		public int[] triangles { get { return (int[])m_Triangles.Clone(); } set { m_Triangles = (int[])value.Clone(); } }
		public Bounds bounds;
		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0) { bounds = new Bounds(); return; }
			var b = new Bounds(m_Vertices[0], Vector3.zero);
			foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
			bounds = b;
		}
		/// <summary>
		/// Every normal is set to Vector3.back and the triangles are not read, unlike Unity, which
		/// works normals out from the triangles.
		/// </summary>
		public void RecalculateNormals() { m_Normals = m_Vertices.Select(v => Vector3.back).ToArray(); }
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; normals = new Vector3[0]; }
	}

	public class MeshFilter : Component
	{
		internal Mesh m_Mesh, m_SharedMesh;
		// Reading mesh gives this filter its own copy, as in Unity.
		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null)
				{
					m_Mesh = m_SharedMesh == null ? new Mesh() : new Mesh { vertices = m_SharedMesh.vertices, uv = m_SharedMesh.uv, triangles = m_SharedMesh.triangles, normals = m_SharedMesh.normals, name = m_SharedMesh.name };
					m_SharedMesh = m_Mesh;
				}
				return m_Mesh;
			}
			set { m_Mesh = m_SharedMesh = value; }
		}
		public Mesh sharedMesh { get { return m_SharedMesh; } set { m_SharedMesh = value; m_Mesh = null; } }
	}

	public class ParticleSystemRenderer : Renderer { }

	[RequireComponent(typeof(ParticleSystemRenderer))]
	public class ParticleSystem : Component
	{
		public float emissionRate = 10, startSpeed = 5, startSize = 1, startLifetime = 5, duration = 5, playbackSpeed = 1, startRotation;
		public Color startColor = Color.white;
		public bool loop = true, playOnAwake = true, enableEmission = true;
		public int maxParticles = 1000;
		[NonSerialized] internal bool m_Playing;
		[NonSerialized] internal int m_Count;
		public bool isPlaying { get { return m_Playing; } }
		public bool isPaused { get; private set; }
		public int particleCount { get { return m_Count; } }
		public new Renderer renderer { get { return GetComponent<ParticleSystemRenderer>(); } }
		internal override void OnAdded() { m_Playing = playOnAwake; }
		internal override void OnCloned(Component from) { m_Playing = playOnAwake; }
		IEnumerable<ParticleSystem> With(bool children) { return children ? GetComponentsInChildren<ParticleSystem>() : new[] { this }; }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { foreach (ParticleSystem p in With(withChildren)) { p.m_Playing = true; p.isPaused = false; } }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { foreach (ParticleSystem p in With(withChildren)) p.m_Playing = false; }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { foreach (ParticleSystem p in With(withChildren)) { p.m_Playing = false; p.isPaused = true; } }
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { foreach (ParticleSystem p in With(withChildren)) p.m_Count = 0; }
		/// <summary>
		/// No particles are simulated; Emit only raises the count, capped at maxParticles.
		/// </summary>
		public void Emit(int count) { m_Count = Math.Min(maxParticles, m_Count + count); }
	}
}
