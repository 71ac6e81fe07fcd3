// Stand-in for UnityEngine.RenderTexture: a CPU pixel buffer that Graphics.Blit draws into; Create/Release,
// RenderTexture.active (what ReadPixels reads), and the pool of GetTemporary/ReleaseTemporary.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Whatever format is chosen, the pixels are held as Color32, so float and half formats keep
    /// only eight bits per channel here, unlike Unity.
    /// </summary>
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7, ARGBFloat = 11, RFloat = 14, RHalf = 15, R8 = 16, BGRA32 = 20 }

    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> s_Free = new List<RenderTexture>();
        static readonly HashSet<RenderTexture> s_Lent = new HashSet<RenderTexture>();
        static bool s_Hooked;

        [NonSerialized] bool m_Created;

        /// <summary>The render texture that ReadPixels reads and that the last Blit drew into.</summary>
        public static RenderTexture active { get; set; }

        /// <summary>
        /// Depth is only recorded: no depth buffer exists here, and the value matters only when
        /// GetTemporary matches pooled textures.
        /// </summary>
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            if (width <= 0 || height <= 0) throw new ArgumentException("RenderTexture dimensions must be positive (" + width + "x" + height + ")");
            m_Width = width;
            m_Height = height;
            this.depth = depth;
            this.format = format;
            Hook();
        }

        public override int width
        {
            get { return m_Width; }
            set { if (m_Created) throw new UnityException("Setting width of already created render texture is not supported!"); m_Width = value; }
        }
        public override int height
        {
            get { return m_Height; }
            set { if (m_Created) throw new UnityException("Setting height of already created render texture is not supported!"); m_Height = value; }
        }

        /// <summary>Allocates the pixels (drawing into a texture that is not created creates it, as in Unity).</summary>
        public bool Create()
        {
            if (m_Destroyed) return false;
            m_Created = true;
            _ = Pixels;
            return true;
        }
        public bool IsCreated() { return m_Created && !m_Destroyed; }

        /// <summary>Frees the pixels: the contents are lost.</summary>
        public void Release()
        {
            m_Created = false;
            m_Pixels = null;
            if (active == this) active = null;
        }

        internal void EnsureCreated() { if (!m_Created) Create(); }

        public static RenderTexture GetTemporary(int width, int height) { return GetTemporary(width, height, 0, RenderTextureFormat.Default); }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return GetTemporary(width, height, depthBuffer, RenderTextureFormat.Default); }
        /// <summary>
        /// Free temporaries stay pooled until the engine resets, whereas Unity destroys those left
        /// unused for a few frames.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            for (int i = 0; i < s_Free.Count; i++)
            {
                RenderTexture r = s_Free[i];
                if (r.m_Destroyed) { s_Free.RemoveAt(i--); continue; }
                if (r.m_Width != width || r.m_Height != height || r.depth != depthBuffer || r.format != format) continue;
                s_Free.RemoveAt(i);
                s_Lent.Add(r);
                return r;
            }
            RenderTexture t = new RenderTexture(width, height, depthBuffer, format) { name = "TempBuffer " + width + "x" + height };
            t.Create();
            s_Lent.Add(t);
            return t;
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (ReferenceEquals(temp, null)) return;
            if (!s_Lent.Remove(temp))
            {
                Debug.LogError("Attempting to release RenderTexture that was not gotten as a temp buffer");
                return;
            }
            s_Free.Add(temp);
        }

        static void Hook()
        {
            if (s_Hooked) return;
            s_Hooked = true;
            Engine.OnReset += () => { s_Free.Clear(); s_Lent.Clear(); active = null; };
        }
    }
}
