// Stand-in for the Unity engine: renderers, materials, textures, text, particles and the camera.
// Nothing is drawn; the values the game reads back (colours, enabled, text, bounds) are kept, and
// the camera maps screen points to rays and back from its transform and the screen size.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared;
		bool instanced;
		public Material sharedMaterial { get { return shared ?? (shared = new Material()); } set { shared = value; instanced = false; } }
		/// <summary>The renderer's own copy of its material, made on first use as Unity does.</summary>
		public Material material
		{
			get
			{
				if (!instanced) { shared = new Material(sharedMaterial); instanced = true; }
				return shared;
			}
			set { shared = value; instanced = true; }
		}
		public Material[] materials { get { return new[] { material }; } set { if (value.Length > 0) material = value[0]; } }
		/// <summary>A unit box at the transform, scaled by it.</summary>
		public Bounds bounds { get { return Physics.BoxOf(transform, Vector3.zero, Vector3.one); } }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height)
		{
			this.width = width; this.height = height;
			pixels = new Color[width * height];
		}
		public Color[] GetPixels(int miplevel = 0) { return (Color[])pixels.Clone(); }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors, int miplevel = 0)
		{
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
				{
					int px = x + i, py = y + j;
					if (px >= 0 && px < width && py >= 0 && py < height) pixels[py * width + px] = colors[j * blockWidth + i];
				}
		}
		public void Apply(bool updateMipmaps = true) { }
	}

	public class Mesh : Object
	{
		Vector3[] vertexList = new Vector3[0];
		/// <summary>A copy each way, as Unity's: a change reaches the mesh only when the array is set back.</summary>
		public Vector3[] vertices { get { return (Vector3[])vertexList.Clone(); } set { vertexList = (Vector3[])value.Clone(); } }
		/// <summary>
		/// This is a plain field, so assigning vertices leaves it unchanged. Unity recalculates a
		/// mesh's bounds whenever its vertices are assigned.
		/// </summary>
		public Bounds bounds;
	}

	public class MeshFilter : Component
	{
		Mesh myMesh;
		public Mesh mesh { get { return myMesh ?? (myMesh = new Mesh()); } set { myMesh = value; } }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public Color startColor = Color.white;
		public void Play() { isPlaying = true; }
		/// <summary>
		/// The withChildren argument is ignored, here and in Stop and Clear, and only this system's
		/// isPlaying changes. Unity applies these calls to child particle systems too.
		/// </summary>
		public void Play(bool withChildren) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Stop(bool withChildren) { isPlaying = false; }
		public void Clear() { }
		public void Clear(bool withChildren) { }
	}

	public static class Screen
	{
		/// <summary>
		/// These are writable fields that stay at 1024 by 768 unless the host assigns them. Unity's
		/// Screen.width and Screen.height are read-only and report the actual window.
		/// </summary>
		public static int width = 1024;
		public static int height = 768;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public bool orthographic;
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				GameObject g = GameObject.FindGameObjectWithTag("MainCamera");
				return g == null ? null : g.GetComponent<Camera>();
			}
		}
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		Vector3 ViewDirection(float nx, float ny)
		{
			float t = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(nx * t * aspect, ny * t, 1);
		}

		public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(new Vector3(p.x / Screen.width, p.y / Screen.height, 0)); }
		public Ray ViewportPointToRay(Vector3 v)
		{
			float nx = v.x * 2 - 1, ny = v.y * 2 - 1;
			Quaternion r = transform.rotation;
			if (orthographic)
				return new Ray(transform.position + r * new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, 0), r * Vector3.forward);
			return new Ray(transform.position, r * ViewDirection(nx, ny));
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z)); }
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float nx = v.x * 2 - 1, ny = v.y * 2 - 1;
			Quaternion r = transform.rotation;
			if (orthographic)
				return transform.position + r * new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, v.z);
			return transform.position + r * (ViewDirection(nx, ny) * v.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			if (orthographic)
				return new Vector3((local.x / (orthographicSize * aspect) + 1) / 2, (local.y / orthographicSize + 1) / 2, local.z);
			float t = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float z = Math.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
			return new Vector3((local.x / (z * t * aspect) + 1) / 2, (local.y / (z * t) + 1) / 2, local.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 v = WorldToViewportPoint(w);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
	}
}
