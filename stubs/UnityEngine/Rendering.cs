// Stand-in for Unity's rendering types (Material, Renderer, MeshRenderer, MeshFilter, Mesh, Light, Texture, Texture2D, TextureFormat, ParticleSystem, ParticleEmitter, GL, Gizmos): they keep state and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, object> props = new Dictionary<string, object>();
		public Vector2 mainTextureScale = Vector2.one;

		internal Material() { }
		public Material(string shaderSource) { }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

		public void SetColor(string name, Color c) { props[name] = c; }
		public Color GetColor(string name) { object v; return props.TryGetValue(name, out v) ? (Color)v : Color.white; }
		public void SetTextureOffset(string name, Vector2 o) { props[name + ".offset"] = o; }
		public Vector2 GetTextureOffset(string name) { object v; return props.TryGetValue(name + ".offset", out v) ? (Vector2)v : Vector2.zero; }
		public void SetFloat(string name, float f) { props[name] = f; }
		public bool SetPass(int pass) { return true; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		/// <summary>
		/// Unity's Renderer.material gives a per-renderer copy of the shared material; here the
		/// first read makes an empty Material, so its colours read as white until set.
		/// </summary>
		public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
		public Bounds bounds { get { return Collider.BoxOf(transform); } }
	}

	public class MeshRenderer : Renderer { }

	public class Mesh : Object
	{
		public Bounds bounds;
	}

	public class MeshFilter : Component
	{
		Mesh m;
		public Mesh mesh { get { return m ?? (m = new Mesh()); } set { m = value; } }
	}

	public class Light : Behaviour { }

	public enum TextureFormat { ARGB32 }

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }

		// Reads the size from a PNG header; other data is refused.
		internal bool LoadImage(byte[] data)
		{
			// Unity also decodes JPG and keeps the pixels; here JPG data returns false, and PNG
			// data gives only its size.
			if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
				return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}

		public void Apply() { }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public void Stop() { }
	}

	public class ParticleEmitter : Component
	{
		public bool enabled = true;
	}

	public static class GL
	{
		public const int QUADS = 7;
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadOrtho() { }
		public static void Begin(int mode) { }
		public static void Vertex3(float x, float y, float z) { }
		public static void End() { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
