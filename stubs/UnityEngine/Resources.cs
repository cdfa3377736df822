// A stand-in for the Unity engine's assets and web requests: Resources read from the folder beside the
// running program, textures as plain pixel arrays (no renderer runs), WWW as a real HTTP POST.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using StbImageWriteSharp;

namespace UnityEngine
{
	public static class Resources
	{
		/// <summary>The file under Resources/ whose path without its extension is path, named after the file; null when there is none.</summary>
		public static Object Load(string path)
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			string name = Path.GetFileName(path);
			switch (Path.GetExtension(file))
			{
				case ".anim": return new AnimationClip { name = name };
				case ".png": return new Texture2D(1, 1) { name = name };
				case ".json":
				case ".txt": return new TextAsset { name = name, text = File.ReadAllText(file) };
				default: return null;
			}
		}
	}

	public class TextAsset : Object
	{
		public string text;
		public override string ToString() => text;
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Mesh : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class SkinnedMeshRenderer : Renderer { }

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color Lerp(Color from, Color to, float t) =>
			new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
	}

	public class Texture : Object
	{
		public int width, height;
	}

	/// <summary>Pixels row by row from the bottom, as in Unity.</summary>
	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height, TextureFormat textureFormat = TextureFormat.RGBA32, bool mipChain = true) => Resize(width, height);

		public bool Resize(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
			return true;
		}

		public Color[] GetPixels() => (Color[])pixels.Clone();
		public void SetPixels(Color[] colors) => pixels = (Color[])colors.Clone();
		public void Apply(bool updateMipmaps = true) { }

		// No renderer runs, so the screen read is blank: opaque black.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					pixels[(destY + y) * width + destX + x] = new Color(0, 0, 0, 1);
		}

		public byte[] EncodeToPNG()
		{
			byte[] data = new byte[width * height * 4];
			for (int i = 0; i < width * height; i++)
			{
				Color c = pixels[(height - 1 - i / width) * width + i % width];
				float[] channels = { c.r, c.g, c.b, c.a };
				for (int k = 0; k < 4; k++) data[i * 4 + k] = (byte)(Math.Clamp(channels[k], 0, 1) * 255);
			}
			using MemoryStream png = new MemoryStream();
			new ImageWriter().WritePng(data, width, height, ColorComponents.RedGreenBlueAlpha, png);
			return png.ToArray();
		}
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
	}

	/// <summary>
	/// POSTs the form, url-encoded, and has the answer when it is made; error is set, never thrown, on any
	/// failure or a status that is not 2xx.
	/// </summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public readonly string text = string.Empty, error;
		public bool isDone => true;

		public WWW(string url, WWWForm form)
		{
			try
			{
				HttpResponseMessage answer = client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
				text = answer.Content.ReadAsStringAsync().Result;
				if (!answer.IsSuccessStatusCode) error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}

		public void Dispose() { }
	}
}
