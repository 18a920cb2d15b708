// Stand-in for the Unity engine (UnityEngine): assets (textures, sounds, text, materials, meshes) and Resources.
// Resources.Load reads the game's Resources folder copied next to the program: .xml/.txt text, .png images, .wav sounds,
// .mat materials, .ttf fonts; a prefab path is answered by what the host registered in Engine.Prefabs.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		private Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = Enumerable.Repeat(Color.white, width * height).ToArray();
		}

		internal Texture2D(int width, int height, Color[] pixels) { this.width = width; this.height = height; this.pixels = pixels; }

		public Color GetPixel(int x, int y)
		{
			// Coordinates are always clamped here, whatever wrapMode holds. Unity repeats them
			// when the wrap mode is Repeat.
			x = Mathf.Clamp(x, 0, width - 1);
			y = Mathf.Clamp(y, 0, height - 1);
			return pixels[y * width + x];
		}

		public void SetPixel(int x, int y, Color c) { pixels[y * width + x] = c; }

		/// <summary>
		/// This does nothing here, since the pixels are read straight from the array. In Unity,
		/// Apply uploads changed pixels to the graphics card.
		/// </summary>
		public void Apply() { }

		/// <summary>u, v from 0 to 1, v up (row 0 is the bottom of the image, as in Unity).</summary>
		public Color GetPixelBilinear(float u, float v)
		{
			float fx = u * width - 0.5f, fy = v * height - 0.5f;
			int x0 = Mathf.FloorToInt(fx), y0 = Mathf.FloorToInt(fy);
			float tx = fx - x0, ty = fy - y0;
			Color bottom = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
			Color top = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
			return Color.Lerp(bottom, top, ty);
		}

		/// <summary>Reads a non-interlaced 8-bit PNG (gray, gray+alpha, RGB, RGBA or palette).</summary>
		internal static Texture2D FromPng(byte[] data)
		{
			int width = 0, height = 0, colorType = 0;
			byte[] palette = null, paletteAlpha = null;
			var idat = new MemoryStream();
			for (int pos = 8; pos + 8 <= data.Length;)
			{
				int length = (data[pos] << 24) | (data[pos + 1] << 16) | (data[pos + 2] << 8) | data[pos + 3];
				string type = Encoding.ASCII.GetString(data, pos + 4, 4);
				int start = pos + 8;
				if (type == "IHDR")
				{
					width = (data[start] << 24) | (data[start + 1] << 16) | (data[start + 2] << 8) | data[start + 3];
					height = (data[start + 4] << 24) | (data[start + 5] << 16) | (data[start + 6] << 8) | data[start + 7];
					colorType = data[start + 9];
				}
				else if (type == "PLTE") palette = data.Skip(start).Take(length).ToArray();
				else if (type == "tRNS") paletteAlpha = data.Skip(start).Take(length).ToArray();
				else if (type == "IDAT") idat.Write(data, start, length);
				pos = start + length + 4;
			}
			int channels = colorType == 0 ? 1 : colorType == 2 ? 3 : colorType == 3 ? 1 : colorType == 4 ? 2 : 4;
			idat.Position = 0;
			var raw = new MemoryStream();
			using (var z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(raw);
			byte[] bytes = raw.ToArray();
			int stride = width * channels;
			var rows = new byte[height][];
			byte[] previous = new byte[stride];
			for (int y = 0; y < height; y++)
			{
				int filter = bytes[y * (stride + 1)];
				byte[] row = new byte[stride];
				Array.Copy(bytes, y * (stride + 1) + 1, row, 0, stride);
				for (int i = 0; i < stride; i++)
				{
					int a = i >= channels ? row[i - channels] : 0, b = previous[i], c = i >= channels ? previous[i - channels] : 0;
					int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
					int predictor = filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2 : filter == 4 ? (pa <= pb && pa <= pc ? a : pb <= pc ? b : c) : 0;
					row[i] = (byte)(row[i] + predictor);
				}
				rows[y] = previous = row;
			}
			var pixels = new Color[width * height];
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					byte[] row = rows[y];
					int i = x * channels;
					Color c;
					if (colorType == 3)
					{
						int index = row[i];
						c = new Color(palette[index * 3] / 255f, palette[index * 3 + 1] / 255f, palette[index * 3 + 2] / 255f,
							paletteAlpha != null && index < paletteAlpha.Length ? paletteAlpha[index] / 255f : 1f);
					}
					else if (channels <= 2) c = new Color(row[i] / 255f, row[i] / 255f, row[i] / 255f, channels == 2 ? row[i + 1] / 255f : 1f);
					else c = new Color(row[i] / 255f, row[i + 1] / 255f, row[i + 2] / 255f, channels == 4 ? row[i + 3] / 255f : 1f);
					pixels[(height - 1 - y) * width + x] = c;
				}
			}
			return new Texture2D(width, height, pixels);
		}
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }

		/// <summary>The length from a WAV file's header.</summary>
		internal static AudioClip FromWav(byte[] data)
		{
			int byteRate = BitConverter.ToInt32(data, 28);
			int dataSize = data.Length - 44;
			for (int pos = 12; pos + 8 <= data.Length;)
			{
				string id = Encoding.ASCII.GetString(data, pos, 4);
				int size = BitConverter.ToInt32(data, pos + 4);
				if (id == "data") { dataSize = size; break; }
				pos += 8 + size + (size & 1);
			}
			return new AudioClip { length = byteRate > 0 ? (float)dataSize / byteRate : 0 };
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public byte[] bytes { get; internal set; }
	}

	public class Font : Object { }

	public class Material : Object
	{
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public Material() { color = Color.white; }

		public Material(Material source) : this()
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
		}

		public Color color { get; set; }
		public Texture mainTexture { get; set; }
		public void SetFloat(string property, float value) { floats[property] = value; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		/// <summary>
		/// This does nothing here, while Unity computes normals from the triangles.
		/// </summary>
		public void RecalculateNormals() { }

		public Bounds bounds
		{
			get
			{
				if (vertices.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
				Vector3 min = vertices.Aggregate(Vector3.Min), max = vertices.Aggregate(Vector3.Max);
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		/// <summary>A quad from -0.5 to 0.5 with uv 0 to 1: what the host gives a plain sprite plane.</summary>
		public static Mesh Quad()
		{
			return new Mesh
			{
				name = "Quad",
				vertices = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0) },
				uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) },
				triangles = new[] { 0, 2, 1, 2, 3, 1 }
			};
		}
	}

	public class MeshFilter : Component
	{
		private Mesh meshValue;
		/// <summary>
		/// Here mesh and sharedMesh are one field. In Unity, the first read of mesh gives the
		/// filter its own copy.
		/// </summary>
		public Mesh mesh { get { return meshValue; } set { meshValue = value; } }
		public Mesh sharedMesh { get { return meshValue; } set { meshValue = value; } }
	}

	public class Renderer : Component
	{
		private Material sharedMaterialValue;
		private bool instanced;

		public bool enabled { get; set; } = true;

		public Material sharedMaterial { get { return sharedMaterialValue; } set { sharedMaterialValue = value; instanced = false; } }

		/// <summary>As in Unity, the first use of material gives this renderer its own copy.</summary>
		public Material material
		{
			get
			{
				if (!instanced)
				{
					sharedMaterialValue = sharedMaterialValue == null ? new Material() : new Material(sharedMaterialValue);
					instanced = true;
				}
				return sharedMaterialValue;
			}
			set { sharedMaterialValue = value; instanced = true; }
		}

		/// <summary>The world box of the mesh (a unit quad when there is no mesh).</summary>
		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				Mesh mesh = filter != null && filter.sharedMesh != null ? filter.sharedMesh : Mesh.Quad();
				return Physics.WorldBounds(transform, mesh.bounds);
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
		public bool enabled { get; set; } = true;
		public float minSize { get; set; }
		public float maxSize { get; set; }
		public float maxEnergy { get; set; }
		/// <summary>
		/// This does nothing here, while Unity's legacy emitter advances its particles.
		/// </summary>
		public void Simulate(float deltaTime) { }
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) : this(time, value, 0, 0) { }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public AnimationCurve() : this(new Keyframe[0]) { }

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0));
		}

		/// <summary>Hermite interpolation between the keys, clamped at the ends.</summary>
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 0; i < keys.Length - 1; i++)
			{
				Keyframe a = keys[i], b = keys[i + 1];
				if (time > b.time) continue;
				float dt = b.time - a.time;
				float t = (time - a.time) / dt;
				float t2 = t * t, t3 = t2 * t;
				return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * dt * a.outTangent + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * dt * b.inTangent;
			}
			return keys[keys.Length - 1].value;
		}
	}

	public static class Resources
	{
		private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		/// <summary>The folder read; by default "Resources" beside the program.</summary>
		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type)
		{
			Object registered;
			if (Engine.Prefabs.TryGetValue(path, out registered) && type.IsInstanceOfType(registered)) return registered;
			foreach (string extension in Extensions(type))
			{
				string file = Path.Combine(Root, path + extension);
				if (File.Exists(file)) return LoadFile(file, path, type);
			}
			return null;
		}

		public static Object[] LoadAll(string path, Type type)
		{
			string dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => Path.Combine(path, Path.GetFileNameWithoutExtension(f)).Replace('\\', '/'))
				.Distinct().Select(p => Load(p, type)).Where(o => o != null).ToArray();
		}

		/// <summary>
		/// This does nothing here and frees nothing, while Unity unloads assets that no object
		/// uses.
		/// </summary>
		public static void UnloadUnusedAssets() { }

		private static IEnumerable<string> Extensions(Type type)
		{
			if (typeof(TextAsset).IsAssignableFrom(type) || type == typeof(Object)) { yield return ".xml"; yield return ".txt"; }
			if (typeof(Texture).IsAssignableFrom(type) || type == typeof(Object)) yield return ".png";
			if (typeof(AudioClip).IsAssignableFrom(type) || type == typeof(Object)) yield return ".wav";
			if (typeof(Material).IsAssignableFrom(type) || type == typeof(Object)) yield return ".mat";
			if (typeof(Font).IsAssignableFrom(type) || type == typeof(Object)) yield return ".ttf";
		}

		private static Object LoadFile(string file, string path, Type type)
		{
			string key = type.Name + ":" + path;
			Object asset;
			if (cache.TryGetValue(key, out asset)) return asset;
			string extension = Path.GetExtension(file);
			byte[] data = File.ReadAllBytes(file);
			if (extension == ".png") asset = Texture2D.FromPng(data);
			else if (extension == ".wav") asset = AudioClip.FromWav(data);
			else if (extension == ".mat") asset = new Material();
			else if (extension == ".ttf") asset = new Font();
			else asset = new TextAsset { text = Encoding.UTF8.GetString(data), bytes = data };
			asset.name = Path.GetFileName(path);
			cache[key] = asset;
			return asset;
		}
	}
}
