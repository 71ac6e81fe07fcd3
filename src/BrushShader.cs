using UnityEngine;

/// <summary>
/// The brush shader PaintingManager's brushMaterial runs (the shader file is missing): its effect,
/// registered with the stand-in Graphics.Blit. Inside a circle of radius _BrushSize (UV) around
/// _BrushPos, weighted by _BrushTex's alpha when one is set, _BrushMode 0 paints _BrushColor and
/// _BrushMode 1 lowers the alpha by _EraseStrength. Outside the circle the source is copied.
/// </summary>
public static class BrushShader
{
    public const string ShaderName = "Custom/Brush";

    public static Shader Register()
    {
        return Shader.RegisterEffect(ShaderName, Apply);
    }

    static void Apply(Material material, Texture source, RenderTexture destination)
    {
        Vector4 brushPos = material.GetVector("_BrushPos");
        float brushSize = material.GetFloat("_BrushSize");
        Texture brushTex = material.GetTexture("_BrushTex");
        bool erase = material.GetFloat("_BrushMode") >= 0.5f;
        Color brushColor = material.GetColor("_BrushColor");
        float eraseStrength = material.GetFloat("_EraseStrength");

        int width = destination.width;
        int height = destination.height;
        Color32[] pixels = new Color32[width * height];
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                float u = (x + 0.5f) / width;
                float v = (y + 0.5f) / height;
                Color color = source.Sample(u, v);
                Vector2 offset = new Vector2(u - brushPos.x, v - brushPos.y);
                if (brushSize > 0f && offset.magnitude <= brushSize)
                {
                    float weight = brushTex == null ? 1f : brushTex.Sample(offset.x / (2f * brushSize) + 0.5f, offset.y / (2f * brushSize) + 0.5f).a;
                    if (erase)
                    {
                        color.a = Mathf.Max(0f, color.a - eraseStrength * weight);
                    }
                    else
                    {
                        color = Color.Lerp(color, brushColor, weight * brushColor.a);
                    }
                }
                pixels[y * width + x] = color;
            }
        }
        destination.SetPixels32(pixels);
    }
}
