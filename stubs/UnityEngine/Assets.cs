// Stand-in for the Unity engine's assets: resources read from the Resources folder beside the game,
// textures on ImageSharp, sprites, fonts, materials, silent audio and particle systems that hold
// their settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		/// <summary>The asset at the path, by its file's extension; null when there is no such file.</summary>
		public static Object Load(string path, Type type)
		{
			string file = Directory.Exists(Path.GetDirectoryName(Path.Combine(Root, path)))
				? Directory.GetFiles(Path.GetDirectoryName(Path.Combine(Root, path)), Path.GetFileName(path) + ".*").FirstOrDefault()
				: null;
			if (file == null) return null;
			if (!loaded.TryGetValue(file, out Object asset))
			{
				string name = Path.GetFileNameWithoutExtension(file);
				switch (Path.GetExtension(file))
				{
					case ".png":
						Texture2D texture = new Texture2D(2, 2) { name = name };
						texture.LoadImage(File.ReadAllBytes(file));
						asset = texture;
						loaded[file + "#sprite"] = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
						loaded[file + "#sprite"].name = name;
						break;
					case ".ttf": asset = new Font { name = name }; break;
					case ".mat": asset = new Material { name = name }; break;
					// Any other extension gives null in this stub, whereas Unity also loads text,
					// audio and other asset types from Resources.
					default: return null;
				}
				loaded[file] = asset;
			}
			if (type == typeof(Sprite)) return loaded.GetValueOrDefault(file + "#sprite");
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		/// <summary>The assets of the file at the path: a picture holds one sprite.</summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			// Only the one file at the path is read, whereas Unity's LoadAll also loads every
			// asset in a folder at that path.
			T one = Load<T>(path);
			return one != null ? new[] { one } : new T[0];
		}
	}

	public enum TextureFormat { ARGB32, RGBA32, RGB24 }

	public class Texture2D : Object
	{
		Image<Rgba32> image;

		public Texture2D(int width, int height) { image = new Image<Rgba32>(width, height); }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

		public int width { get { return image.Width; } }
		public int height { get { return image.Height; } }

		/// <summary>Decodes a PNG or JPG into this texture, taking its size; false when the bytes are no image.</summary>
		public bool LoadImage(byte[] data)
		{
			try { image = SixLabors.ImageSharp.Image.Load<Rgba32>(data); return true; }
			catch (Exception) { return false; }
		}

		public byte[] EncodeToPNG() { MemoryStream s = new MemoryStream(); image.SaveAsPng(s); return s.ToArray(); }
		public byte[] EncodeToJPG() { MemoryStream s = new MemoryStream(); image.SaveAsJpeg(s); return s.ToArray(); }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			// The pivot argument is ignored here, whereas Unity keeps it on the sprite.
			return new Sprite { texture = texture, rect = rect };
		}
	}

	public class Font : Object { }

	public class Material : Object { }

	public class AudioClip : Object
	{
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name };
		}
	}

	/// <summary>Silent: it keeps what it was asked to play.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1;
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying { get; private set; }
		/// <summary>Every clip started, in order.</summary>
		public readonly List<AudioClip> played = new List<AudioClip>();

		public void Play() { isPlaying = true; played.Add(clip); }
		/// <summary>
		/// The clip starts at once and the delay is ignored, unlike Unity, which waits that many
		/// seconds.
		/// </summary>
		public void PlayDelayed(float delay) { Play(); }
		public void PlayOneShot(AudioClip shot, float volumeScale) { played.Add(shot); }
		public void Stop() { isPlaying = false; }
	}

	public enum ParticleSystemShapeType { Sphere, Hemisphere, Cone, Box, ConeVolume, ConeVolumeShell, Circle }

	public class ParticleSystem : Component
	{
		public class MainModule
		{
			public bool playOnAwake { get; set; } = true;
			public float startSize { get; set; }
			public float startSpeed { get; set; }
			public float startLifetime { get; set; }
			public float duration { get; set; }
			public bool loop { get; set; }
		}

		public class EmissionModule { public float rateOverTime { get; set; } }

		public class ShapeModule
		{
			public float radius { get; set; }
			public ParticleSystemShapeType shapeType { get; set; }
		}

		public MainModule main { get; } = new MainModule();
		public EmissionModule emission { get; } = new EmissionModule();
		public ShapeModule shape { get; } = new ShapeModule();
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystemRenderer : Component
	{
		public Material material { get; set; }
		public int sortingOrder { get; set; }
	}
}
