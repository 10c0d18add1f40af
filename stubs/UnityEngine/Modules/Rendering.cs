// Stand-in for UnityEngine's rendering module (engine not available here): cameras, renderers, materials, particles, gizmos; nothing is drawn, the state is kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Shader : Object
	{
		public static Shader Find (string name)
		{
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}

	public class Material : Object
	{
		internal Shader shader;
		public Color color = new Color { r = 1f, g = 1f, b = 1f, a = 1f };
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		internal int ownerId;	// the renderer whose own instance this is (Renderer.material makes one)

		public Material (Shader shader)
		{
			this.shader = shader;
			name = shader is null ? "" : shader.name;
		}

		public Texture mainTexture {
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public void SetTexture (string name, Texture value) { textures[name] = value; }

		internal Texture GetTexture (string name)
		{
			Texture t;
			return textures.TryGetValue(name, out t) ? t : null;
		}

		internal Material InstanceFor (int owner)
		{
			Material m = new Material(shader);
			m.name = name + " (Instance)";
			m.color = color;
			m.textures = new Dictionary<string, Texture>(textures);
			m.ownerId = owner;
			return m;
		}
	}

	public static class RenderSettings
	{
		public static Material skybox { get; set; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] shared = new Material[0];

		// As in the engine: reading gives this renderer its own copies of its materials (a blank one when it has none).
		public Material material {
			get {
				if (shared.Length == 0) shared = new Material[] { new Material(Shader.Find("Standard")) };
				return materials[0];
			}
			set { shared = new Material[] { value }; }
		}

		public Material[] materials {
			get {
				Material[] own = new Material[shared.Length];
				for (int i = 0; i < shared.Length; i++)
					own[i] = shared[i] is null || shared[i].ownerId == GetInstanceID() ? shared[i] : shared[i].InstanceFor(GetInstanceID());
				shared = own;
				return (Material[])own.Clone();
			}
			set { shared = value is null ? new Material[0] : (Material[])value.Clone(); }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[0];

		public void SetVertexCount (int count)
		{
			Vector3[] resized = new Vector3[Math.Max(0, count)];
			Array.Copy(positions, resized, Math.Min(positions.Length, resized.Length));
			positions = resized;
		}

		public void SetPosition (int index, Vector3 position)
		{
			if (index < 0 || index >= positions.Length) throw new ArgumentOutOfRangeException("index");
			positions[index] = position;
		}
	}

	// A particle effect: no particles are simulated, so Play, Stop and Clear have nothing to do.
	public class ParticleSystem : Component
	{
		public void Play () { }

		public void Stop () { }

		public void Clear () { }
	}

	// Perspective (fieldOfView, degrees, vertical) or orthographic (orthographicSize, half height) view along the transform's forward.
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		const float Near = 0.3f;

		// The first enabled camera tagged MainCamera.
		public static Camera main {
			get {
				foreach (Camera c in Object.FindObjectsOfType<Camera>())
					if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		const float Aspect = 16f / 9f;	// the 1280x720 screen the game asks for

		// Half width and half height of the view at distance z in front of the camera.
		Vector2 HalfExtents (float z)
		{
			float hh = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5 * Math.PI / 180.0) * z;
			return new Vector2(hh * Aspect, hh);
		}

		public Vector3 WorldToViewportPoint (Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 e = HalfExtents(l.z);
			if (Math.Abs(e.y) < 1e-6f) return new Vector3(0.5f, 0.5f, l.z);
			return new Vector3(0.5f + l.x / e.x * 0.5f, 0.5f + l.y / e.y * 0.5f, l.z);
		}

		public Vector3 ViewportToWorldPoint (Vector3 position)
		{
			Vector2 e = HalfExtents(position.z);
			Vector3 l = new Vector3((position.x * 2f - 1f) * e.x, (position.y * 2f - 1f) * e.y, position.z);
			return transform.position + transform.rotation * l;
		}

		// From the near plane through the screen pixel (origin bottom left).
		public Ray ScreenPointToRay (Vector3 position)
		{
			float h = Math.Max(1, Screen.height), w = h * Aspect;
			Vector3 near = ViewportToWorldPoint(new Vector3(position.x / w, position.y / h, Near));
			if (orthographic) return new Ray(near, transform.forward);
			return new Ray(near, near - transform.position);
		}
	}

	// Gizmos are drawn only in the editor's scene view, so here they only keep their colour.
	public static class Gizmos
	{
		public static Color color { get; set; } = new Color { r = 1f, g = 1f, b = 1f, a = 1f };

		public static void DrawSphere (Vector3 center, float radius) { }
	}

	public class GUIText : Behaviour { }
}
