// Stand-in for UnityEngine.Rendering.AsyncGPUReadback and AsyncGPUReadbackRequest: a request copies the texture's
// pixels as they are when asked (in the requested format) and answers on a later frame, calling the callback from
// the frame loop (after the scripts' Update).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Unity.Collections;

namespace UnityEngine.Rendering
{
    public static class AsyncGPUReadback
    {
        static readonly List<AsyncGPUReadbackRequest.State> s_Pending = new List<AsyncGPUReadbackRequest.State>();
        static bool s_Hooked;

        public static AsyncGPUReadbackRequest Request(Texture src, int mipIndex = 0, Action<AsyncGPUReadbackRequest> callback = null)
        {
            return Request(src, mipIndex, TextureFormat.RGBA32, callback);
        }

        public static AsyncGPUReadbackRequest Request(Texture src, int mipIndex, TextureFormat dstFormat, Action<AsyncGPUReadbackRequest> callback)
        {
            if (ReferenceEquals(src, null)) throw new ArgumentNullException(nameof(src));
            Hook();
            AsyncGPUReadbackRequest.State s = new AsyncGPUReadbackRequest.State { Callback = callback, Frame = Time.frameCount, Width = src.width, Height = src.height };
            int bpp = Texture2D.BytesPerPixel(dstFormat);
            bool released = src is RenderTexture rt && !rt.IsCreated();
            // Only mip 0 and the four-, three- and one-byte formats are served here, and any other
            // mip or format ends in an error, whereas Unity reads those too.
            if (src.m_Destroyed || released || bpp == 0 || mipIndex != 0) s.HasError = true;
            else
            {
                Color32[] p = src.Pixels;
                s.Data = new byte[p.Length * bpp];
                for (int i = 0; i < p.Length; i++) Texture2D.Encode(p[i], s.Data, i * bpp, dstFormat);
            }
            s_Pending.Add(s);
            return new AsyncGPUReadbackRequest(s);
        }

        static void Hook()
        {
            if (s_Hooked) return;
            s_Hooked = true;
            Engine.OnUpdate += Answer;
            Engine.OnReset += () => s_Pending.Clear();
        }

        static void Answer()
        {
            foreach (AsyncGPUReadbackRequest.State s in s_Pending.ToArray())
            {
                if (s.Frame >= Time.frameCount) continue;
                s_Pending.Remove(s);
                s.Done = true;
                if (s.Callback == null) continue;
                try { s.Callback(new AsyncGPUReadbackRequest(s)); }
                catch (Exception e) { Engine.Report(e); }
            }
        }
    }

    public struct AsyncGPUReadbackRequest
    {
        internal sealed class State
        {
            public Action<AsyncGPUReadbackRequest> Callback;
            public int Frame, Width, Height;
            public bool Done, HasError;
            public byte[] Data;
        }

        readonly State m_State;
        internal AsyncGPUReadbackRequest(State state) { m_State = state; }

        public bool done { get { return m_State != null && m_State.Done; } }
        public bool hasError { get { return m_State == null || m_State.HasError; } }
        public int width { get { return m_State?.Width ?? 0; } }
        public int height { get { return m_State?.Height ?? 0; } }
        public int layerCount { get { return 1; } }
        public int depth { get { return 1; } }

        /// <summary>The pixels (rows from the bottom) as T: Color32 or byte for RGBA32, etc.</summary>
        public NativeArray<T> GetData<T>(int layer = 0) where T : struct
        {
            if (m_State == null || !m_State.Done) throw new InvalidOperationException("Cannot access the data as it is not available");
            if (m_State.HasError) throw new InvalidOperationException("Cannot access the data as the request has an error");
            if (layer != 0) throw new ArgumentOutOfRangeException(nameof(layer));
            int size = Marshal.SizeOf<T>();
            if (m_State.Data.Length % size != 0) throw new ArgumentException("Type passed to GetData can't be used to read the data: its size does not divide the data");
            // The array handed out is a separate copy that stays usable after the callback,
            // whereas in Unity the request owns the data and it is not meant to be kept beyond it.
            return new NativeArray<T>(MemoryMarshal.Cast<byte, T>(m_State.Data).ToArray(), true);
        }
    }
}
