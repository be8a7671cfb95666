// Stand-in for the Unity engine: cameras, renderers, meshes, materials, textures, text, sound,
// particles and the immediate GUI. Nothing is drawn or played: each keeps its state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TransparencySortMode { Default, Perspective, Orthographic }
	public enum RenderTextureFormat { ARGB32, Depth, Default = 7 }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5;
		public float fieldOfView = 60;
		public TransparencySortMode transparencySortMode;
		public RenderTexture targetTexture;
		public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }
		public static Camera main {
			get { return Engine.objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}
		public float GetScreenWidth() { return Screen.width; }
		public float GetScreenHeight() { return Screen.height; }

		// Half extents of the view at distance 1 (perspective) or in world units (orthographic).
		Vector2 Half()
		{
			float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return new Vector2(h * Screen.width / Screen.height, h);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			Quaternion r = transform.rotation;
			Vector2 half = Half();
			float nx = (p.x / Screen.width * 2 - 1) * half.x, ny = (p.y / Screen.height * 2 - 1) * half.y;
			if (orthographic) return new Ray(transform.position + r * new Vector3(nx, ny, 0), r * Vector3.forward);
			return new Ray(transform.position, r * new Vector3(nx, ny, 1));
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			Vector2 half = Half();
			float d = orthographic ? 1 : l.z;
			return new Vector3((l.x / d / half.x + 1) / 2 * Screen.width, (l.y / d / half.y + 1) / 2 * Screen.height, l.z);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared;
		bool own;
		public Material sharedMaterial { get { return shared; } set { shared = value; own = false; } }
		/// <summary>The renderer's own copy of its material, made on first use.</summary>
		public Material material {
			get {
				if (!own) {
					shared = shared == null ? new Material((Shader)null) : new Material(shared);
					own = true;
				}
				return shared;
			}
			set { shared = value; own = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public Bounds bounds;
		public Vector3[] vertices {
			get { return verts; }
			set {
				verts = value;
				RecalculateBounds();
			}
		}
		public void Clear()
		{
			verts = new Vector3[0];
			triangles = new int[0];
			uv = new Vector2[0];
			bounds = new Bounds();
		}
		public void RecalculateBounds()
		{
			if (verts.Length == 0) return;
			Vector3 min = verts[0], max = verts[0];
			foreach (Vector3 v in verts) {
				min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
				max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
			}
			bounds = new Bounds((min + max) / 2, max - min);
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here; Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		Dictionary<string, object> props = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			props = new Dictionary<string, object>(source.props);
		}
		T Get<T>(string key, T fallback) { object v; return props.TryGetValue(key, out v) ? (T)v : fallback; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string name, Color c) { props[name] = c; }
		public Color GetColor(string name) { return Get(name, Color.white); }
		public void SetTexture(string name, Texture t) { props[name] = t; }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }
		public void SetTextureOffset(string name, Vector2 v) { props[name + "_ST_offset"] = v; }
		public Vector2 GetTextureOffset(string name) { return Get(name + "_ST_offset", Vector2.zero); }
		public void SetTextureScale(string name, Vector2 v) { props[name + "_ST_scale"] = v; }
		public Vector2 GetTextureScale(string name) { return Get(name + "_ST_scale", new Vector2(1, 1)); }
	}

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
		int Index(int x, int y) { return Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1); }
		public Color GetPixel(int x, int y) { return pixels[Index(x, y)]; }
		public void SetPixel(int x, int y, Color c)
		{
			if (x >= 0 && x < width && y >= 0 && y < height) pixels[y * width + x] = c;
		}
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public Color[] GetPixels(int x, int y, int w, int h)
		{
			Color[] r = new Color[w * h];
			for (int j = 0; j < h; j++)
				for (int i = 0; i < w; i++) r[j * w + i] = GetPixel(x + i, y + j);
			return r;
		}
		public void SetPixels(Color[] colors) { SetPixels(0, 0, width, height, colors); }
		public void SetPixels(int x, int y, int w, int h, Color[] colors)
		{
			for (int j = 0; j < h; j++)
				for (int i = 0; i < w; i++) SetPixel(x + i, y + j, colors[j * w + i]);
		}
		/// <summary>
		/// Does nothing here; Unity uploads the changed pixels to the graphics card in Apply.
		/// </summary>
		public void Apply() { }
	}

	public class RenderTexture : Texture
	{
		public bool released;
		/// <summary>
		/// The depth and format arguments are ignored here, whereas Unity uses them to create the
		/// texture's buffers.
		/// </summary>
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width;
			this.height = height;
		}
		public void Release() { released = true; }
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public float characterSize = 1;
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool isPlaying;
		/// <summary>Seconds played since the last Play.</summary>
		public float time;
		public void Play() { isPlaying = true; time = 0; }
		public void Stop() { isPlaying = false; }
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public int fontSize;
		public FontStyle fontStyle;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		/// <summary>What OnGUI drew this frame, one line a call.</summary>
		public static List<string> drawn = new List<string>();
		public static void BeginGroup(Rect r) { drawn.Add("BeginGroup " + r); }
		public static void EndGroup() { drawn.Add("EndGroup"); }
		public static void DrawTextureWithTexCoords(Rect r, Texture t, Rect uv) { drawn.Add("Texture " + r + " uv " + uv); }
		public static void Label(Rect r, string text) { drawn.Add("Label " + r + " " + text); }
		/// <summary>
		/// The style is ignored here, so font size, style and text colour never reach the drawn
		/// line, unlike Unity, which lays out the label with it.
		/// </summary>
		public static void Label(Rect r, string text, GUIStyle style) { Label(r, text); }
	}
}
