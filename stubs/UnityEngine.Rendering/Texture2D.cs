// Stand-in for UnityEngine.Texture2D: a readable CPU pixel buffer (GetPixel(s), SetPixel(s), Apply, ReadPixels from
// RenderTexture.active, LoadRawTextureData), and the built-in grey textures.
using System;

namespace UnityEngine
{
    /// <summary>
    /// The format only decides how LoadRawTextureData and readback pack bytes, because the pixels
    /// are always Color32, so half and float formats lose precision here, unlike Unity.
    /// </summary>
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, BGRA32 = 14, RHalf = 15, RGHalf = 16, RGBAHalf = 17, RFloat = 18, RGFloat = 19, RGBAFloat = 20, R8 = 63 }

    public class Texture2D : Texture
    {
        static Texture2D s_Gray, s_LinearGray;
        internal bool m_Readable = true;

        public TextureFormat format { get; private set; }
        public bool isReadable { get { return m_Readable; } }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }
        /// <summary>
        /// mipChain and linear are ignored, so there is a single level and no colour-space flag,
        /// whereas Unity builds a mip chain when asked.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            if (width <= 0 || height <= 0) throw new ArgumentException("Texture2D dimensions must be positive (" + width + "x" + height + ")");
            m_Width = width;
            m_Height = height;
            format = textureFormat;
        }

        /// <summary>Unity's built-in grey texture: 4x4 pixels of RGBA (0.5, 0.5, 0.5, 0.5).</summary>
        public static Texture2D grayTexture { get { return s_Gray ?? (s_Gray = Filled("UnityGrey", new Color32(128, 128, 128, 128))); } }
        public static Texture2D linearGrayTexture { get { return s_LinearGray ?? (s_LinearGray = Filled("UnityLinearGrey", new Color32(128, 128, 128, 128))); } }

        static Texture2D Filled(string name, Color32 c)
        {
            Texture2D t = new Texture2D(4, 4) { name = name };
            Color32[] p = t.Pixels;
            for (int i = 0; i < p.Length; i++) p[i] = c;
            return t;
        }

        void CheckReadable()
        {
            if (!m_Readable) throw new UnityException("Texture '" + name + "' is not readable, the texture memory can not be accessed from scripts.");
        }

        public Color GetPixel(int x, int y) { CheckReadable(); return Texel(x, y); }
        public Color GetPixelBilinear(float u, float v) { CheckReadable(); return Sample(u, v); }
        public void SetPixel(int x, int y, Color color)
        {
            CheckReadable();
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            Pixels[y * m_Width + x] = color;
        }
        public Color[] GetPixels()
        {
            CheckReadable();
            Color32[] p = Pixels;
            Color[] r = new Color[p.Length];
            for (int i = 0; i < p.Length; i++) r[i] = p[i];
            return r;
        }
        public void SetPixels(Color[] colors)
        {
            CheckReadable();
            if (colors == null) throw new ArgumentNullException(nameof(colors));
            if (colors.Length != m_Width * m_Height) throw new ArgumentException("SetPixels called with invalid number of pixels in the array");
            Color32[] p = Pixels;
            for (int i = 0; i < p.Length; i++) p[i] = colors[i];
        }
        public override Color32[] GetPixels32() { CheckReadable(); return base.GetPixels32(); }
        /// <summary>
        /// miplevel is ignored and level 0 is always returned, where Unity returns the pixels of
        /// the smaller level.
        /// </summary>
        public Color32[] GetPixels32(int miplevel) { return GetPixels32(); }
        public override void SetPixels32(Color32[] colors) { CheckReadable(); base.SetPixels32(colors); }

        /// <summary>Uploads to the GPU in Unity; here the pixels are already live. makeNoLongerReadable ends CPU access.</summary>
        public void Apply() { Apply(true, false); }
        public void Apply(bool updateMipmaps) { Apply(updateMipmaps, false); }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
            CheckReadable();
            if (makeNoLongerReadable) m_Readable = false;
        }

        /// <summary>Copies a rect of RenderTexture.active (rows from the bottom) to (destX, destY) of this texture.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            CheckReadable();
            RenderTexture src = RenderTexture.active;
            // With no active render texture, Unity reads from the screen, but this stub has no
            // screen and throws instead.
            if (src == null) throw new UnityException("ReadPixels: there is no active render texture to read from (the screen is not drawn here).");
            int sx0 = (int)source.x, sy0 = (int)source.y, w = (int)source.width, h = (int)source.height;
            if (sx0 < 0 || sy0 < 0 || sx0 + w > src.width || sy0 + h > src.height)
            {
                Debug.LogError("Trying to read pixel out of bounds");
                return;
            }
            Color32[] s = src.Pixels, d = Pixels;
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int dx = destX + x, dy = destY + y;
                    if (dx < 0 || dy < 0 || dx >= m_Width || dy >= m_Height) continue;
                    d[dy * m_Width + dx] = s[(sy0 + y) * src.width + sx0 + x];
                }
        }

        /// <summary>Fills the pixels from raw bytes in the texture's format (RGBA32, ARGB32, BGRA32, RGB24, Alpha8/R8).</summary>
        public void LoadRawTextureData(byte[] data)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            int bpp = BytesPerPixel(format);
            if (bpp == 0) throw new UnityException("LoadRawTextureData: format " + format + " is not supported here");
            if (data.Length < m_Width * m_Height * bpp) throw new UnityException("LoadRawTextureData: not enough data provided (will result in overread).");
            Color32[] p = Pixels;
            for (int i = 0; i < p.Length; i++) p[i] = Decode(data, i * bpp, format);
        }

        internal static int BytesPerPixel(TextureFormat f)
        {
            switch (f)
            {
                case TextureFormat.RGBA32: case TextureFormat.ARGB32: case TextureFormat.BGRA32: return 4;
                case TextureFormat.RGB24: return 3;
                case TextureFormat.Alpha8: case TextureFormat.R8: return 1;
                default: return 0;
            }
        }

        static Color32 Decode(byte[] b, int i, TextureFormat f)
        {
            switch (f)
            {
                case TextureFormat.RGBA32: return new Color32(b[i], b[i + 1], b[i + 2], b[i + 3]);
                case TextureFormat.ARGB32: return new Color32(b[i + 1], b[i + 2], b[i + 3], b[i]);
                case TextureFormat.BGRA32: return new Color32(b[i + 2], b[i + 1], b[i], b[i + 3]);
                case TextureFormat.RGB24: return new Color32(b[i], b[i + 1], b[i + 2], 255);
                case TextureFormat.Alpha8: return new Color32(255, 255, 255, b[i]);
                default: return new Color32(b[i], 0, 0, 255);
            }
        }

        internal static void Encode(Color32 c, byte[] b, int i, TextureFormat f)
        {
            switch (f)
            {
                case TextureFormat.RGBA32: b[i] = c.r; b[i + 1] = c.g; b[i + 2] = c.b; b[i + 3] = c.a; break;
                case TextureFormat.ARGB32: b[i] = c.a; b[i + 1] = c.r; b[i + 2] = c.g; b[i + 3] = c.b; break;
                case TextureFormat.BGRA32: b[i] = c.b; b[i + 1] = c.g; b[i + 2] = c.r; b[i + 3] = c.a; break;
                case TextureFormat.RGB24: b[i] = c.r; b[i + 1] = c.g; b[i + 2] = c.b; break;
                case TextureFormat.Alpha8: b[i] = c.a; break;
                default: b[i] = c.r; break;
            }
        }
    }
}
