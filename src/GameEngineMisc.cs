using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class GameEngineMisc
{
	/// <summary>
	/// Destroys every child of parent, active or not. The children go at the end of the frame.
	/// </summary>
	public static void DestroyChildGameObjects(Transform parent)
	{
		DestroyChildGameObjects(parent, true, false, false);
	}

	/// <summary>
	/// Destroys the children of parent: all of them, or only the active ones when includeInactive
	/// is false. detach takes them off the parent at once, so new children added in the same frame
	/// are its only ones; hide deactivates them at once, so they are not seen until they go.
	/// </summary>
	public static void DestroyChildGameObjects(Transform parent, bool includeInactive, bool detach, bool hide)
	{
		if (parent == null)
		{
			return;
		}

		List<GameObject> children = new List<GameObject>();
		for (int i = 0; i < parent.childCount; ++i)
		{
			GameObject child = parent.GetChild(i).gameObject;
			if (includeInactive || child.activeSelf)
			{
				children.Add(child);
			}
		}

		foreach (GameObject child in children)
		{
			if (hide)
			{
				child.SetActive(false);
			}
			if (detach)
			{
				child.transform.SetParent(null);
			}
			UnityEngine.Object.Destroy(child);
		}
	}

	/// <summary>
	/// Encodes the texture's size, format and pixels in that format as base64. When the text would
	/// be longer than maxLength, the texture is halved in size until it fits if allowDownscale is
	/// set; otherwise, or when even one pixel doesn't fit, the result is empty.
	/// </summary>
	public static string TextureToString(Texture2D texture, TextureFormat format, bool allowDownscale, int maxLength)
	{
		if (texture == null || texture.width <= 0 || texture.height <= 0)
		{
			return string.Empty;
		}

		int width = texture.width;
		int height = texture.height;
		Color32[] pixels = texture.GetPixels32();

		while (true)
		{
			Texture2D copy = new Texture2D(width, height, format, false);
			copy.SetPixels32(pixels);

			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			writer.Write(width);
			writer.Write(height);
			writer.Write((int)format);
			writer.Write(copy.GetRawTextureData());
			writer.Flush();
			string encoded = Convert.ToBase64String(stream.ToArray());

			if (encoded.Length <= maxLength)
			{
				return encoded;
			}
			if (!allowDownscale || (width == 1 && height == 1))
			{
				return string.Empty;
			}

			int halfWidth = Math.Max(1, width / 2);
			int halfHeight = Math.Max(1, height / 2);
			pixels = Downscale(pixels, width, height, halfWidth, halfHeight);
			width = halfWidth;
			height = halfHeight;
		}
	}

	/// <summary>
	/// Rebuilds a texture from TextureToString's text; null when the text is empty or not one.
	/// </summary>
	public static Texture2D StringToTexture(string s)
	{
		if (string.IsNullOrEmpty(s))
		{
			return null;
		}

		try
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(Convert.FromBase64String(s)));
			int width = reader.ReadInt32();
			int height = reader.ReadInt32();
			TextureFormat format = (TextureFormat)reader.ReadInt32();
			if (width <= 0 || height <= 0 || !Enum.IsDefined(typeof(TextureFormat), format))
			{
				return null;
			}
			byte[] data = reader.ReadBytes((int)(reader.BaseStream.Length - reader.BaseStream.Position));

			Texture2D texture = new Texture2D(width, height, format, false);
			texture.LoadRawTextureData(data);
			texture.Apply();
			return texture;
		}
		catch (Exception)
		{
			return null;
		}
	}

	// Each target pixel is the average of the source pixels it covers.
	static Color32[] Downscale(Color32[] pixels, int width, int height, int newWidth, int newHeight)
	{
		Color32[] result = new Color32[newWidth * newHeight];
		for (int y = 0; y < newHeight; ++y)
		{
			int y0 = y * height / newHeight;
			int y1 = Math.Max(y0 + 1, (y + 1) * height / newHeight);
			for (int x = 0; x < newWidth; ++x)
			{
				int x0 = x * width / newWidth;
				int x1 = Math.Max(x0 + 1, (x + 1) * width / newWidth);
				int r = 0, g = 0, b = 0, a = 0, n = 0;
				for (int sy = y0; sy < y1; ++sy)
				{
					for (int sx = x0; sx < x1; ++sx)
					{
						Color32 c = pixels[sy * width + sx];
						r += c.r;
						g += c.g;
						b += c.b;
						a += c.a;
						++n;
					}
				}
				result[y * newWidth + x] = new Color32((byte)(r / n), (byte)(g / n), (byte)(b / n), (byte)(a / n));
			}
		}
		return result;
	}
}
