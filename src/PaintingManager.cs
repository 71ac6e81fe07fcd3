/*
 * Owns the paintable render texture behind a RawImage and estimates how much of it is covered.
 * Start creates a square texture and fills it with a background. Each stamp from PaintColor or
 * PaintEraser sets mode properties on the shared brush material, maps the screen point to UV,
 * redraws the texture through that material and marks it dirty. At most once per readback
 * interval, and only with no request in flight, Update reads the texture back and caches the share
 * of pixels whose alpha passes the threshold. The read is asynchronous where the platform supports
 * it and a blocking copy otherwise, and readers only ever see the cached value.
 */
using UnityEngine;
using UnityEngine.UI;

public class PaintingManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one other scripts reach for the canvas and
    /// material.
    /// </summary>
    public static PaintingManager Instance;

    public RawImage paintCanvas;
    public Material brushMaterial;
    [Header("Canvas Settings")]
    public int resolution = 1024;
    public float brushSize = 0.05f;

    [Header("Eraser Settings")]
    [Tooltip("How much alpha to remove per second while scrubbing. Higher = faster cleaning.")]
    [Range(0.01f, 5f)]
    public float eraseStrengthPerSecond = 1f;

    [Header("Percentage Readback (GPU->CPU)")]
    [Tooltip("How often we read back the RenderTexture to estimate remaining rust. Lower = more responsive, higher = less CPU/GPU sync.")]
    [Min(0.05f)]
    public float percentageReadbackIntervalSeconds = 0.25f;
    [Tooltip("Pixels with alpha greater than this are considered 'remaining rust'.")]
    [Range(0, 1f)]
    public float remainingAlphaThreshold = 0.25f;

    private RenderTexture rt;
    private RectTransform canvasRect;

    [Header("Optional Background")]
    public Texture2D backgroundTexture;

    private float _nextReadbackTime;
    private bool _dirty;
    private bool _readbackPending;
    private Texture2D _readbackTex;
    /// <summary>
    /// Starts at 100 so readers get a full value until the first readback finishes.
    /// </summary>
    private float _lastPaintedPercent = 100f;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // No depth buffer; the texture is resolution pixels on each side regardless of the
        // RawImage's aspect.
        rt = new RenderTexture(resolution, resolution, 0, RenderTextureFormat.ARGB32);
        rt.Create();
        paintCanvas.texture = rt;
        canvasRect = paintCanvas.rectTransform;

        if (backgroundTexture != null)
        {
            Graphics.Blit(backgroundTexture, rt);
        }
        else
        {
            // fallback to solid gray if no background
            Graphics.Blit(Texture2D.grayTexture, rt);
        }

        // Forces a readback on the first Update, since a next-read time of zero has already
        // passed.
        _dirty = true;
        _nextReadbackTime = 0f;
    }

    void Paint(Vector2 screenPos)
    {
        // Convert screen position to local canvas coordinates
        Vector2 localPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            canvasRect,
            screenPos,
            paintCanvas.canvas.worldCamera,
            out localPos
        );

        // Normalize to 0-1 UV space for the shader
        float u = Mathf.InverseLerp(
            -canvasRect.rect.width / 2f,
            canvasRect.rect.width / 2f,
            localPos.x
        );
        // Both axes treat the local origin as the rect's center: with width 800, x = -200 gives u
        // = 0.25, and InverseLerp clamps points beyond an edge to 0 or 1.
        float v = Mathf.InverseLerp(
            -canvasRect.rect.height / 2f,
            canvasRect.rect.height / 2f,
            localPos.y
        );
        brushMaterial.SetVector("_BrushPos", new Vector2(u, v));

        // Copy the RenderTexture before rendering to avoid read/write conflict
        RenderTexture temp = RenderTexture.GetTemporary(
            rt.width,
            rt.height,
            0,
            rt.format
        );
        Graphics.Blit(rt, temp);

        // Apply the brush effect
        Graphics.Blit(temp, rt, brushMaterial);

        RenderTexture.ReleaseTemporary(temp);

        _dirty = true;
    }

    public void PaintColor(Vector2 pos, Color color)
    {
        // These properties stay on the shared material between stamps, so each entry point must
        // set the mode before Paint runs.
        brushMaterial.SetFloat("_BrushMode", 0);
        brushMaterial.SetColor("_BrushColor", color);
        Paint(pos);
    }

    public void PaintEraser(Vector2 pos)
    {
        brushMaterial.SetFloat("_BrushMode", 1);
        brushMaterial.SetFloat("_EraseStrength", 1f);
        Paint(pos);
    }

    /// <summary>
    /// Erase with a custom per-pass strength (clamped to 0-1).
    /// </summary>
    public void PaintEraser(Vector2 pos, float eraseStrengthPerPass01)
    {
        brushMaterial.SetFloat("_BrushMode", 1);
        brushMaterial.SetFloat("_EraseStrength", Mathf.Clamp01(eraseStrengthPerPass01));
        Paint(pos);
    }

    /// <summary>
    /// Cached (async) percentage for GPU->CPU readback.
    /// </summary>
    public float GetPaintedPercentage()
    {
        return _lastPaintedPercent;
    }

    void Update()
    {
        // Three gates: nothing painted since the last read, a request already in flight, or the
        // interval not yet over. The Max below repeats the inspector minimum of 0.05 s for values
        // set from code.
        if (!_dirty) return;
        if (_readbackPending) return;
        if (Time.unscaledTime < _nextReadbackTime) return;

        _nextReadbackTime = Time.unscaledTime + Mathf.Max(0.05f, percentageReadbackIntervalSeconds);
        RequestPercentageReadback();
    }

    private void RequestPercentageReadback()
    {
        if (rt == null) return;

        if (SystemInfo.supportsAsyncGPUReadback)
        {
            // Set before the request so Update can't queue overlapping readbacks. The callback
            // clears it, even on error. Dirty is cleared here, so a stroke painted while the
            // request is in flight is read on a later interval.
            _readbackPending = true;
            _dirty = false;
            UnityEngine.Rendering.AsyncGPUReadback.Request(
                rt,
                0,
                UnityEngine.TextureFormat.RGBA32,
                OnReadbackComplete);
            return;
        }

        // Fallback: synchronous readback (still slow, but won't crash).
        EnsureReadbackTexture();

        // ReadPixels copies from whichever texture is active, so rt is made active for the copy
        // and the previous target is restored afterward.
        RenderTexture previous = RenderTexture.active;
        RenderTexture.active = rt;
        _readbackTex.ReadPixels(
            new Rect(0, 0, rt.width, rt.height),
            0,
            0);
        _readbackTex.Apply(updateMipmaps: false, makeNoLongerReadable: false);
        RenderTexture.active = previous;

        // On this blocking path dirty is cleared only after the new value is cached.
        _lastPaintedPercent = ComputePaintedPercentage(_readbackTex.GetPixels32(), remainingAlphaThreshold);
        _dirty = false;
    }

    private void OnReadbackComplete(UnityEngine.Rendering.AsyncGPUReadbackRequest req)
    {
        _readbackPending = false;

        if (req.hasError)
        {
            // On error the cached percentage stays unchanged and the canvas counts as dirty
            // again, so the next interval retries.
            _dirty = true;
            return;
        }

        // The data was requested as RGBA32, so each Color32 is one pixel of mip level 0.
        Unity.Collections.NativeArray<Color32> raw = req.GetData<Color32>();
        _lastPaintedPercent = ComputePaintedPercentage(raw, remainingAlphaThreshold);
    }

    private void EnsureReadbackTexture()
    {
        // Reuses the readback texture while its size matches rt and recreates it otherwise.
        if (_readbackTex != null && _readbackTex.width == rt.width && _readbackTex.height == rt.height)
        {
            return;
        }

        if (_readbackTex != null)
        {
            Destroy(_readbackTex);
        }

        // RenderTexture format may not match; this is only used for the rare async-fallback path.
        _readbackTex = new Texture2D(
            rt.width,
            rt.height,
            UnityEngine.TextureFormat.RGBA32,
            false,
            linear: true);
    }

    private static float ComputePaintedPercentage(Unity.Collections.NativeArray<Color32> pixels, float alphaThreshold01)
    {
        int totalPainted = 0;
        int totalPixels = pixels.Length;
        // Converts the 0-1 threshold to a byte: 0.25 becomes round(63.75) = 64, so only alpha 65
        // and up is counted. An empty buffer returns 0 rather than dividing by zero.
        byte threshold = (byte)Mathf.Clamp(Mathf.RoundToInt(alphaThreshold01 * 255f), 0, 255);

        for (int i = 0; i < totalPixels; i++)
        {
            if (pixels[i].a > threshold)
            {
                totalPainted++;
            }
        }

        return totalPixels > 0 ? ((float)totalPainted / totalPixels) * 100f : 0f;
    }

    /// <summary>
    /// Same count as the NativeArray overload, for the Color32 array from the blocking path.
    /// </summary>
    private static float ComputePaintedPercentage(Color32[] pixels, float alphaThreshold01)
    {
        int totalPainted = 0;
        int totalPixels = pixels.Length;
        byte threshold = (byte)Mathf.Clamp(Mathf.RoundToInt(alphaThreshold01 * 255f), 0, 255);

        for (int i = 0; i < totalPixels; i++)
        {
            if (pixels[i].a > threshold)
            {
                totalPainted++;
            }
        }

        return totalPixels > 0 ? ((float)totalPainted / totalPixels) * 100f : 0f;
    }

    private void OnDestroy()
    {
        if (_readbackTex != null)
        {
            Destroy(_readbackTex);
        }

        if (rt != null)
        {
            // Release frees the GPU memory before the RenderTexture object itself is destroyed.
            rt.Release();
            Destroy(rt);
        }
    }
}
