// Stand-in for UnityEngine.Shader: a shader is known by name. Shaders here are C# effects run on the CPU by
// Graphics.Blit: the game (or host) registers the effect for a shader name with Shader.RegisterEffect.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        [NonSerialized] internal Action<Material, Texture, RenderTexture> m_Effect;

        Shader(string name) { this.name = name; }

        /// <summary>The shader of that name, or null when none is known (as Unity, for a shader not in the build).</summary>
        public static Shader Find(string name)
        {
            return name != null && s_Shaders.TryGetValue(name, out Shader s) ? s : null;
        }

        /// <summary>Stand-in hook (not Unity API): registers the CPU effect of the shader of that name. Graphics.Blit
        /// with a material of this shader calls effect(material, source, destination); the effect reads the source
        /// (Texture.Sample / GetPixels32; the material's properties) and writes every pixel of the destination
        /// (SetPixels32). Returns the shader, for new Material(shader).</summary>
        public static Shader RegisterEffect(string name, Action<Material, Texture, RenderTexture> effect)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("shader name is empty");
            if (!s_Shaders.TryGetValue(name, out Shader s)) s_Shaders[name] = s = new Shader(name);
            s.m_Effect = effect;
            return s;
        }
    }
}
