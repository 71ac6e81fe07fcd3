// Stand-in for UnityEngine.Graphics: Blit copies a texture into a render texture (nearest sample when the sizes
// differ) or, with a material, runs the material's shader effect (see Shader.RegisterEffect).
namespace UnityEngine
{
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest)
        {
            RenderTexture.active = dest;
            if (dest == null) return; // to the screen, which is not drawn here
            dest.EnsureCreated();
            Texture.CopyScaled(source, dest);
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat) { Blit(source, dest, mat, -1); }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass)
        {
            if (mat == null) throw new System.ArgumentNullException(nameof(mat));
            RenderTexture.active = dest;
            if (dest == null) return;
            dest.EnsureCreated();
            mat.SetTexture("_MainTex", source);
            Shader shader = mat.shader;
            if (shader == null || shader.m_Effect == null)
            {
                Debug.LogWarning("Graphics.Blit: shader '" + (shader == null ? "(none)" : shader.name) + "' has no registered effect; copying instead");
                Texture.CopyScaled(source, dest);
                return;
            }
            shader.m_Effect(mat, source, dest);
        }
    }
}
