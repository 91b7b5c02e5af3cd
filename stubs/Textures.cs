// Stand-in for the engine API: textures held as RGBA bytes (PNG through BigGustave), written for
// this project's scripts. Nothing is rendered or played.
using System;
using System.IO;
using BigGustave;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public class Texture : Object
    {
        public int width { get; internal set; }

        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        private byte[] pixels;

        public Texture2D(int width, int height)
        {
            Allocate(width, height);
        }

        /// <summary>
        /// The format and mip flag are ignored, so every texture keeps four bytes per pixel and an
        /// RGB24 texture stores alpha here, unlike Unity.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height)
        {
        }

        private void Allocate(int w, int h)
        {
            width = w;
            height = h;
            pixels = new byte[w * h * 4];
        }

        // Coordinates outside the texture wrap around (the engine's Repeat mode).
        private int Index(int x, int y)
        {
            x %= width;
            if (x < 0)
                x += width;
            y %= height;
            if (y < 0)
                y += height;
            return (y * width + x) * 4;
        }

        private static byte ToByte(float v)
        {
            return (byte)Math.Round(Mathf.Clamp01(v) * 255f);
        }

        public Color GetPixel(int x, int y)
        {
            int i = Index(x, y);
            return new Color(pixels[i] / 255f, pixels[i + 1] / 255f, pixels[i + 2] / 255f, pixels[i + 3] / 255f);
        }

        public void SetPixel(int x, int y, Color color)
        {
            int i = Index(x, y);
            pixels[i] = ToByte(color.r);
            pixels[i + 1] = ToByte(color.g);
            pixels[i + 2] = ToByte(color.b);
            pixels[i + 3] = ToByte(color.a);
        }

        // Row by row from y = 0.
        public Color[] GetPixels()
        {
            Color[] colors = new Color[width * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                    colors[y * width + x] = GetPixel(x, y);
            }
            return colors;
        }

        public void SetPixels(Color[] colors)
        {
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                    SetPixel(x, y, colors[y * width + x]);
            }
        }

        // Resizing clears the texture.
        public bool Resize(int width, int height)
        {
            Allocate(width, height);
            return true;
        }

        public void Apply(bool updateMipmaps = true)
        {
        }

        // The PNG's top row is y = height - 1.
        public bool LoadImage(byte[] data)
        {
            Png png;
            try
            {
                // Only PNG is decoded. Any other data, including JPG, which Unity also accepts,
                // makes LoadImage return false and leaves the texture unchanged.
                png = Png.Open(data);
            }
            catch (Exception)
            {
                return false;
            }
            Allocate(png.Width, png.Height);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Pixel p = png.GetPixel(x, height - 1 - y);
                    int i = Index(x, y);
                    pixels[i] = p.R;
                    pixels[i + 1] = p.G;
                    pixels[i + 2] = p.B;
                    pixels[i + 3] = p.A;
                }
            }
            return true;
        }

        public byte[] EncodeToPNG()
        {
            PngBuilder builder = PngBuilder.Create(width, height, true);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int i = Index(x, y);
                    builder.SetPixel(new Pixel(pixels[i], pixels[i + 1], pixels[i + 2], pixels[i + 3], false), x, height - 1 - y);
                }
            }
            using (MemoryStream stream = new MemoryStream())
            {
                builder.Save(stream);
                return stream.ToArray();
            }
        }

        // Copies the active render target, which is blank: nothing is rendered.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = destY; y < destY + (int)source.height && y < height; y++)
            {
                for (int x = destX; x < destX + (int)source.width && x < width; x++)
                    Array.Clear(pixels, Index(x, y), 4);
            }
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
        {
            // Each call makes a new texture and ReleaseTemporary does nothing, whereas Unity
            // reuses released temporaries from a pool.
            return new RenderTexture { width = width, height = height };
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
        }
    }
}
