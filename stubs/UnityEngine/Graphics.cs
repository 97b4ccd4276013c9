// Stand-in for Unity's drawing side without drawing: Renderer, Material, Shader, Texture,
// Texture2D (atlas packing and a real PNG), GUITexture, GUIText, Font, Camera, GUI, GUIUtility,
// and plain AudioSource / AudioClip that only keep whether they play.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public partial class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public partial class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureScale = new Vector2(1, 1);
		public Vector2 mainTextureOffset;
		public Material(Shader shader) { this.shader = shader; name = ""; }
		public Material(Material source)
		{
			name = source.name; shader = source.shader; color = source.color; mainTexture = source.mainTexture;
			mainTextureScale = source.mainTextureScale; mainTextureOffset = source.mainTextureOffset;
		}
	}

	/// <summary>bounds: centred on the object, `size` times the scales up the chain.</summary>
	public partial class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		/// <summary>The unscaled size of what it draws (the mesh's bounds); set by the scene.</summary>
		public Vector3 size = Vector3.one;
		[NonSerialized] bool ownMaterial;

		/// <summary>The first read gives this renderer its own copy, as Unity does.</summary>
		public Material material
		{
			get
			{
				if (!ownMaterial)
				{
					sharedMaterial = sharedMaterial == null ? new Material((Shader)null) { name = "Default-Material (Instance)" }
						: new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
					ownMaterial = true;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; ownMaterial = true; }
		}
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale)); } }
	}

	public partial class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	/// <summary>Pixels in memory, row 0 at the bottom as in Unity.</summary>
	public partial class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) { resize(width, height); }
		void resize(int w, int h) { width = w; height = h; pixels = new Color[w * h]; }
		public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
		public void SetPixel(int x, int y, Color c) { pixels[y * width + x] = c; }
		public void Apply() { }

		/// <summary>Packs the textures in rows (padding pixels apart) into the smallest power-of-two atlas
		/// found, resizing this texture to it; gives each texture's rect in 0..1 atlas coordinates.</summary>
		public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize = 2048)
		{
			int bestW = 0, bestH = 0;
			for (int w = 1; w <= maximumAtlasSize; w *= 2)
			{
				int h = pot(shelf(textures, padding, w, null));
				if (h > 0 && h <= maximumAtlasSize && (bestW == 0 || w * h < bestW * bestH)) { bestW = w; bestH = h; }
			}
			int[] at = new int[textures.Length * 2];
			shelf(textures, padding, bestW, at);
			resize(bestW, bestH);
			Rect[] rects = new Rect[textures.Length];
			for (int i = 0; i < textures.Length; i++)
			{
				Texture2D t = textures[i];
				for (int y = 0; y < t.height; y++)
					for (int x = 0; x < t.width; x++) SetPixel(at[2 * i] + x, at[2 * i + 1] + y, t.GetPixel(x, y));
				rects[i] = new Rect((float)at[2 * i] / bestW, (float)at[2 * i + 1] / bestH, (float)t.width / bestW, (float)t.height / bestH);
			}
			return rects;
		}
		static int pot(int n) { int p = 1; while (p < n) p *= 2; return n <= 0 ? 0 : p; }
		/// <summary>Rows left to right, bottom to top; the height used, or 0 if one is wider than w.</summary>
		static int shelf(Texture2D[] textures, int padding, int w, int[] at)
		{
			int x = 0, y = 0, row = 0;
			for (int i = 0; i < textures.Length; i++)
			{
				Texture2D t = textures[i];
				if (t.width > w) return 0;
				if (x + t.width > w) { y += row + padding; x = 0; row = 0; }
				if (at != null) { at[2 * i] = x; at[2 * i + 1] = y; }
				x += t.width + padding;
				row = Math.Max(row, t.height);
			}
			return y + row;
		}

		/// <summary>An 8-bit RGBA PNG of the pixels.</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
				for (int y = height - 1; y >= 0; y--)
				{
					z.WriteByte(0);
					for (int x = 0; x < width; x++)
					{
						Color c = GetPixel(x, y);
						z.Write(new byte[] { b(c.r), b(c.g), b(c.b), b(c.a) }, 0, 4);
					}
				}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			MemoryStream head = new MemoryStream();
			head.Write(be(width), 0, 4); head.Write(be(height), 0, 4);
			head.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
			chunk(png, "IHDR", head.ToArray());
			chunk(png, "IDAT", raw.ToArray());
			chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static byte b(float f) { return (byte)Math.Round(Math.Max(0, Math.Min(1, f)) * 255); }
		static byte[] be(uint v) { return new byte[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }
		static byte[] be(int v) { return be((uint)v); }
		static void chunk(Stream s, string type, byte[] data)
		{
			byte[] t = Encoding.ASCII.GetBytes(type);
			s.Write(be(data.Length), 0, 4); s.Write(t, 0, 4); s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte[] part in new[] { t, data })
				foreach (byte x in part)
				{
					crc ^= x;
					for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
				}
			s.Write(be(~crc), 0, 4);
		}
	}

	public partial class Font : Object
	{
		public Material material;
	}

	public partial class GUIElement : Behaviour { }

	/// <summary>A screen-space image. Its screen rect is position times the screen size plus pixelInset.</summary>
	public partial class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		public Rect GetScreenRect()
		{
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}
		/// <summary>True when the point is inside the rect while the object is active and this is enabled.</summary>
		public bool HitTest(Vector3 screenPosition)
		{
			return enabled && gameObject.activeInHierarchy && GetScreenRect().Contains(screenPosition);
		}
	}

	/// <summary>A screen-space text.</summary>
	public partial class GUIText : GUIElement
	{
		public string text = "";
		public Font font;
		public int fontSize;
		public Color color = Color.white;
		public Vector2 pixelOffset;
		Material ownMaterial;
		/// <summary>Its own material if one was set, else the font's.</summary>
		public Material material { get { return ownMaterial ?? (font == null ? null : font.material); } set { ownMaterial = value; } }
	}

	public partial class Camera : Behaviour
	{
		public float pixelHeight { get { return Screen.height; } }
		public float pixelWidth { get { return Screen.width; } }
	}

	/// <summary>Draw calls do nothing; only the matrix is kept.</summary>
	public static partial class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static void DrawTexture(Rect position, Texture image) { }
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { }
	}

	public static partial class GUIUtility
	{
		/// <summary>Turns GUI.matrix by angle degrees about the pivot.</summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			double r = angle * Math.PI / 180;
			Matrix4x4 m = Matrix4x4.identity;
			m[0, 0] = m[1, 1] = (float)Math.Cos(r);
			m[0, 1] = -(m[1, 0] = (float)Math.Sin(r));
			Matrix4x4 to = Matrix4x4.identity, back = Matrix4x4.identity;
			to[0, 3] = pivotPoint.x; to[1, 3] = pivotPoint.y;
			back[0, 3] = -pivotPoint.x; back[1, 3] = -pivotPoint.y;
			GUI.matrix = to * m * back * GUI.matrix;
		}
	}

	public partial class AudioClip : Object
	{
		/// <summary>Seconds; 0 means the stand-in keeps it playing until stopped.</summary>
		public float length;
	}

	/// <summary>No sound device: it keeps whether it plays, for the clip's length unless looping.</summary>
	public partial class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		public float volume = 1;
		public float time;
		[NonSerialized] bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; time = 0; }
		public void Stop() { playing = false; time = 0; }
		public void Pause() { playing = false; }
		internal void step(float dt)
		{
			if (!playing || loop || clip == null || clip.length <= 0) return;
			time += dt;
			if (time >= clip.length) Stop();
		}
	}
}
