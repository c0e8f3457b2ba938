// Stand-in for the Unity engine: textures, sprites, materials, fonts, audio clips and other assets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureFormat
	{
		Alpha8 = 1,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public class Texture : Object
	{
		protected int textureWidth;
		protected int textureHeight;

		public int width
		{
			get { return textureWidth; }
		}

		public int height
		{
			get { return textureHeight; }
		}
	}

	// Pixels are kept row by row from the bottom row up, as the engine does.
	public class Texture2D : Texture
	{
		Color32[] pixels;
		TextureFormat textureFormat;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		/// <summary>
		/// mipChain is ignored and only one level is kept, so GetRawTextureData returns
		/// width*height pixels. In Unity, with mipChain true, mipmap levels are built and the raw
		/// data holds every level.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			if (width < 0 || height < 0)
			{
				throw new ArgumentException("Texture dimensions must not be negative");
			}
			textureWidth = width;
			textureHeight = height;
			this.textureFormat = textureFormat;
			pixels = new Color32[width * height];
			for (int i = 0; i < pixels.Length; i++)
			{
				pixels[i] = Store(new Color32(0, 0, 0, 0));
			}
		}

		static int BytesPerPixel(TextureFormat f)
		{
			switch (f)
			{
			case TextureFormat.Alpha8: return 1;
			case TextureFormat.RGB24: return 3;
			default: return 4;
			}
		}

		// What the texture's format can hold of a colour.
		Color32 Store(Color32 c)
		{
			switch (textureFormat)
			{
			case TextureFormat.RGB24: return new Color32(c.r, c.g, c.b, 255);
			case TextureFormat.Alpha8: return new Color32(255, 255, 255, c.a);
			default: return c;
			}
		}

		public Color32[] GetPixels32()
		{
			return (Color32[])pixels.Clone();
		}

		public void SetPixels32(Color32[] colors)
		{
			CheckLength(colors.Length);
			for (int i = 0; i < pixels.Length; i++)
			{
				pixels[i] = Store(colors[i]);
			}
		}

		void CheckLength(int length)
		{
			if (length != pixels.Length)
			{
				throw new ArgumentException("Array size must be at least width*height");
			}
		}

		// Nothing is uploaded anywhere; kept so callers can finish their edits as usual.
		public void Apply()
		{
		}

		// The pixels in the texture's own format, row by row from the bottom.
		public byte[] GetRawTextureData()
		{
			int bpp = BytesPerPixel(textureFormat);
			byte[] data = new byte[pixels.Length * bpp];
			for (int i = 0; i < pixels.Length; i++)
			{
				Color32 c = pixels[i];
				int o = i * bpp;
				switch (textureFormat)
				{
				case TextureFormat.Alpha8:
					data[o] = c.a;
					break;
				case TextureFormat.RGB24:
					data[o] = c.r;
					data[o + 1] = c.g;
					data[o + 2] = c.b;
					break;
				case TextureFormat.ARGB32:
					data[o] = c.a;
					data[o + 1] = c.r;
					data[o + 2] = c.g;
					data[o + 3] = c.b;
					break;
				default:
					data[o] = c.r;
					data[o + 1] = c.g;
					data[o + 2] = c.b;
					data[o + 3] = c.a;
					break;
				}
			}
			return data;
		}

		public void LoadRawTextureData(byte[] data)
		{
			int bpp = BytesPerPixel(textureFormat);
			if (data == null || data.Length < pixels.Length * bpp)
			{
				throw new ArgumentException("LoadRawTextureData: not enough data provided (will result in overread).");
			}
			for (int i = 0; i < pixels.Length; i++)
			{
				int o = i * bpp;
				switch (textureFormat)
				{
				case TextureFormat.Alpha8:
					pixels[i] = new Color32(255, 255, 255, data[o]);
					break;
				case TextureFormat.RGB24:
					pixels[i] = new Color32(data[o], data[o + 1], data[o + 2], 255);
					break;
				case TextureFormat.ARGB32:
					pixels[i] = new Color32(data[o + 1], data[o + 2], data[o + 3], data[o]);
					break;
				default:
					pixels[i] = new Color32(data[o], data[o + 1], data[o + 2], data[o + 3]);
					break;
				}
			}
		}
	}

	public class Sprite : Object
	{
		Texture2D spriteTexture;
		Rect spriteRect;
		float spritePixelsPerUnit = 100f;

		public Texture2D texture { get { return spriteTexture; } }
		public Rect rect { get { return spriteRect; } }

		public float pixelsPerUnit { get { return spritePixelsPerUnit; } }

		// pivot is given relative to the rect: (0.5, 0.5) is its centre.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return Create(texture, rect, pivot, 100f);
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			if (texture == null)
			{
				throw new ArgumentNullException("texture");
			}
			if (rect.x < 0f || rect.y < 0f || rect.xMax > texture.width || rect.yMax > texture.height)
			{
				throw new ArgumentException("Could not create sprite: the rect lies outside the texture");
			}
			Sprite sprite = new Sprite();
			sprite.spriteTexture = texture;
			sprite.spriteRect = rect;
			sprite.spritePixelsPerUnit = pixelsPerUnit > 0f ? pixelsPerUnit : 100f;
			return sprite;
		}
	}

	public class Material : Object
	{
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		/// <summary>
		/// Unity's Material has no parameterless constructor: it is made from a Shader or copied
		/// from another Material.
		/// </summary>
		public Material()
		{
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public void SetFloat(string propertyName, float value)
		{
			floats[propertyName] = value;
		}

		public void SetColor(string propertyName, Color value)
		{
			colors[propertyName] = value;
		}

		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}
	}

	public class Font : Object
	{
		public Font()
		{
		}

		public Font(string name)
		{
			this.name = name;
		}
	}

	public class Avatar : Object
	{
	}

	public class PhysicMaterial : Object
	{
		public PhysicMaterial()
		{
		}
	}

	// A clip holds no sound here, only its length.
	public class AudioClip : Object
	{
		int clipSamples = 44100;
		int clipFrequency = 44100;

		public AudioClip()
		{
		}

		public float length { get { return clipFrequency > 0 ? (float)clipSamples / clipFrequency : 0f; } }

		// A one-second clip.
		public static AudioClip Create(string name)
		{
			return Create(name, 44100, 1, 44100, false);
		}

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			if (lengthSamples <= 0 || channels <= 0 || frequency <= 0)
			{
				throw new ArgumentException("AudioClip.Create: length, channels and frequency must be positive");
			}
			// channels and stream are dropped here. In Unity they set AudioClip.channels and
			// whether the clip streams.
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.clipSamples = lengthSamples;
			clip.clipFrequency = frequency;
			return clip;
		}
	}
}
