// Stands in for Unity's renderers, materials, shaders, textures and meshes: plain state holders, nothing is drawn.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] mats = new Material[1];
		bool instanced;

		public Material sharedMaterial {
			get { return mats.Length > 0 ? mats[0] : null; }
			set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
		}
		// As in Unity, the first read gives this renderer its own copy of the shared material.
		public Material material {
			get {
				if (!instanced) {
					instanced = true;
					sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null);
				}
				return sharedMaterial;
			}
			set { instanced = true; sharedMaterial = value; }
		}
		public Material[] sharedMaterials { get { return (Material[])mats.Clone(); } set { mats = value ?? new Material[0]; } }
		public Material[] materials {
			get {
				if (!instanced) {
					instanced = true;
					for (int i = 0; i < mats.Length; i++) mats[i] = mats[i] != null ? new Material(mats[i]) : new Material((Shader)null);
				}
				return (Material[])mats.Clone();
			}
			set { instanced = true; mats = value ?? new Material[0]; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[0];
		public void SetVertexCount(int count) { Array.Resize(ref points, Math.Max(0, count)); }
		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= points.Length) throw new IndexOutOfRangeException("LineRenderer.SetPosition index out of bounds");
			points[index] = position;
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here; Unity returns null when no shader of that name is
		/// found.
		/// </summary>
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
	}

	public class Material : Object
	{
		public Shader shader;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();

		public Material(Shader shader) { this.shader = shader; colors["_Color"] = Color.white; }
		/// <summary>
		/// The source only becomes the shader's name; Unity compiled the given source into a
		/// shader.
		/// </summary>
		public Material(string shaderSource) : this(new Shader()) { shader.name = shaderSource; }
		public Material(Material source)
		{
			name = source.name; shader = source.shader;
			colors = new Dictionary<string, Color>(source.colors);
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets); scales = new Dictionary<string, Vector2>(source.scales);
		}
		public Material() : this((Shader)null) { }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		public void SetColor(string p, Color c) { colors[p] = c; }
		public Color GetColor(string p) { Color c; return colors.TryGetValue(p, out c) ? c : new Color(0f, 0f, 0f, 0f); }
		public void SetTexture(string p, Texture t) { textures[p] = t; }
		public Texture GetTexture(string p) { Texture t; return textures.TryGetValue(p, out t) ? t : null; }
		public void SetTextureOffset(string p, Vector2 v) { offsets[p] = v; }
		public Vector2 GetTextureOffset(string p) { Vector2 v; return offsets.TryGetValue(p, out v) ? v : Vector2.zero; }
		public void SetTextureScale(string p, Vector2 v) { scales[p] = v; }
		public Vector2 GetTextureScale(string p) { Vector2 v; return scales.TryGetValue(p, out v) ? v : Vector2.one; }
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }

	public class Texture : Object
	{
		protected int w, h;
		public virtual int width { get { return w; } set { w = value; } }
		public virtual int height { get { return h; } set { h = value; } }
		public float mipMapBias;
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public TextureFormat format = TextureFormat.ARGB32;
		public bool mipmap = true;

		public Texture2D() { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			w = width; h = height; this.format = format; this.mipmap = mipmap;
		}

		Color[] Pixels { get { if (pixels == null || pixels.Length != w * h) pixels = new Color[Math.Max(0, w * h)]; return pixels; } }

		public Color GetPixel(int x, int y)
		{
			if (w <= 0 || h <= 0) return Color.white;
			x = Mathf.Clamp(x, 0, w - 1); y = Mathf.Clamp(y, 0, h - 1);
			return Pixels[y * w + x];
		}
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) Pixels[y * w + x] = c; }
		/// <summary>
		/// Nothing is uploaded; Unity's Apply sends the set pixels to the graphics card.
		/// </summary>
		public void Apply() { }
		// The screen holds nothing drawn: read pixels come out black.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public Bounds bounds;

		public void Clear()
		{
			vertices = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0];
		}
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices) b.Encapsulate(v);
			bounds = b;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// Hands back the shared mesh itself; Unity's getter gives this filter its own copy of the
		/// shared mesh on first read, so edits here reach every holder of that mesh.
		/// </summary>
		public Mesh mesh { get { if (sharedMesh == null) sharedMesh = new Mesh(); return sharedMesh; } set { sharedMesh = value; } }
	}

	public static class StaticBatchingUtility
	{
		/// <summary>
		/// Nothing is combined; Unity merges the meshes under root for static batching.
		/// </summary>
		public static void Combine(GameObject root) { }
	}
}
