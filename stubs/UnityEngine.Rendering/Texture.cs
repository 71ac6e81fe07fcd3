// Stand-in for UnityEngine.Texture: the base of Texture2D and RenderTexture. Here a texture is a CPU pixel buffer
// (Color32, rows from the bottom up, as Unity's pixel order), allocated on first use and cleared to (0,0,0,0).
// GetPixels32/SetPixels32/Sample on the base are stand-in extras so C# shader effects can read and write any texture.
using System;

namespace UnityEngine
{
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }

    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;
        [NonSerialized] internal Color32[] m_Pixels;
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;

        public virtual int width { get { return m_Width; } set { throw new NotSupportedException("Setting the width of this texture is not supported."); } }
        public virtual int height { get { return m_Height; } set { throw new NotSupportedException("Setting the height of this texture is not supported."); } }

        /// <summary>The pixel buffer, made on first use.</summary>
        internal Color32[] Pixels
        {
            get
            {
                if (m_Destroyed) throw new UnityException("The texture '" + name + "' has been destroyed but you are still trying to access it.");
                if (m_Pixels == null || m_Pixels.Length != m_Width * m_Height) m_Pixels = new Color32[Math.Max(0, m_Width * m_Height)];
                return m_Pixels;
            }
        }

        /// <summary>A copy of every pixel, row by row from the bottom.</summary>
        public virtual Color32[] GetPixels32() { return (Color32[])Pixels.Clone(); }

        /// <summary>Replaces every pixel; the array must hold width × height pixels.</summary>
        public virtual void SetPixels32(Color32[] colors)
        {
            if (colors == null) throw new ArgumentNullException(nameof(colors));
            if (colors.Length != m_Width * m_Height) throw new ArgumentException("SetPixels32 called with invalid number of pixels in the array");
            Array.Copy(colors, Pixels, colors.Length);
        }

        internal Color32 Texel(int x, int y)
        {
            x = Wrap(x, m_Width);
            y = Wrap(y, m_Height);
            return Pixels[y * m_Width + x];
        }

        int Wrap(int i, int size)
        {
            if (wrapMode == TextureWrapMode.Repeat) { i %= size; return i < 0 ? i + size : i; }
            if (wrapMode == TextureWrapMode.Mirror)
            {
                int period = size * 2, m = ((i % period) + period) % period;
                return m < size ? m : period - 1 - m;
            }
            return i < 0 ? 0 : i >= size ? size - 1 : i;
        }

        /// <summary>The colour at normalized coordinates (0,0 bottom left), filtered and wrapped as the texture's
        /// filterMode and wrapMode say, as a shader's sampler reads it.</summary>
        public Color Sample(float u, float v)
        {
            if (m_Width <= 0 || m_Height <= 0) return Color.clear;
            float x = u * m_Width - 0.5f, y = v * m_Height - 0.5f;
            if (filterMode == FilterMode.Point) return Texel((int)Math.Floor(x + 0.5f), (int)Math.Floor(y + 0.5f));
            int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
            float fx = x - x0, fy = y - y0;
            Color a = Color.LerpUnclamped(Texel(x0, y0), Texel(x0 + 1, y0), fx);
            Color b = Color.LerpUnclamped(Texel(x0, y0 + 1), Texel(x0 + 1, y0 + 1), fx);
            return Color.LerpUnclamped(a, b, fy);
        }

        /// <summary>Copies src into dst's pixels, scaling by the nearest sample when the sizes differ.</summary>
        internal static void CopyScaled(Texture src, Texture dst)
        {
            Color32[] d = dst.Pixels;
            if (src == null) { Array.Clear(d, 0, d.Length); return; }
            Color32[] s = src.Pixels;
            if (src.m_Width == dst.m_Width && src.m_Height == dst.m_Height) { Array.Copy(s, d, d.Length); return; }
            if (s.Length == 0) { Array.Clear(d, 0, d.Length); return; }
            for (int y = 0; y < dst.m_Height; y++)
            {
                int sy = Math.Min(src.m_Height - 1, (int)((y + 0.5f) * src.m_Height / dst.m_Height));
                for (int x = 0; x < dst.m_Width; x++)
                {
                    int sx = Math.Min(src.m_Width - 1, (int)((x + 0.5f) * src.m_Width / dst.m_Width));
                    d[y * dst.m_Width + x] = s[sy * src.m_Width + sx];
                }
            }
        }
    }
}
