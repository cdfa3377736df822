// A stand-in for TextureScale, the outside script that resizes a texture in place: bilinear resampling
// of the texture's pixels to the new size.
using System;
using UnityEngine;

public class TextureScale
{
	public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
	{
		Color[] source = tex.GetPixels();
		int width = tex.width, height = tex.height;
		Color[] result = new Color[newWidth * newHeight];
		float ratioX = newWidth > 1 ? (width - 1f) / (newWidth - 1) : 0;
		float ratioY = newHeight > 1 ? (height - 1f) / (newHeight - 1) : 0;
		for (int y = 0; y < newHeight; y++)
		{
			float fy = y * ratioY;
			int y0 = (int)fy, y1 = Math.Min(y0 + 1, height - 1);
			for (int x = 0; x < newWidth; x++)
			{
				float fx = x * ratioX;
				int x0 = (int)fx, x1 = Math.Min(x0 + 1, width - 1);
				Color bottom = Color.Lerp(source[y0 * width + x0], source[y0 * width + x1], fx - x0);
				Color top = Color.Lerp(source[y1 * width + x0], source[y1 * width + x1], fx - x0);
				result[y * newWidth + x] = Color.Lerp(bottom, top, fy - y0);
			}
		}
		tex.Resize(newWidth, newHeight);
		tex.SetPixels(result);
		tex.Apply();
	}
}
