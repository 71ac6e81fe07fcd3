/*
 * Replaces a UI Image's mesh with a subdivided grid whose vertices are pushed outward from the
 * centre by inflateAmount, and scales the transform along with it. Each Inflate call plays a pump
 * sound, reveals the next progress bar image from InflationMinigameManager and tweens
 * inflateAmount up by one step. Every tween update marks the vertices dirty, so ModifyMesh
 * rebuilds the bulge. When the amount reaches 1, the manager is asked to check for completion.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class UIInflateEffect : BaseMeshEffect
{
    [Range(0, 1)] public float inflateAmount = 0f;
    [SerializeField] private int gridSubdivisions = 12;
    [SerializeField] private float bulgeStrength = 0.25f; // relative to graphic size
    [SerializeField] private float inflateDuration = 0.5f;
    [SerializeField] private float inflateStep = 0.25f;
    [SerializeField] private float maxScale = 1.25f;
    [SerializeField] private float barRevealDuration = 0.2f;

    /// <summary>
    /// Captured in Awake. The inflation scale is always computed from it, so scale changes made
    /// after Awake are overwritten by the tween.
    /// </summary>
    private Vector3 baseScale;
    /// <summary>
    /// Counts the Inflate calls that reached a bar image and selects which image is revealed next.
    /// </summary>
    private int inflateCallCounter;

    protected override void Awake()
    {
        base.Awake();
        baseScale = transform.localScale;
    }

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
            return;

        Rect rect = graphic.rectTransform.rect;
        if (rect.width <= 0 || rect.height <= 0)
            return;

        // The original quad is discarded and replaced by stepsX × stepsY quads of four unshared
        // vertices each. With 12 subdivisions, that makes 144 quads, 576 vertices and 288
        // triangles.
        vh.Clear();

        Vector2 center = rect.center;
        // The bulge falls off with distance and reaches zero at half the longer side. For example,
        // a 200 by 100 rect gives maxDistance 100 and, with bulgeStrength 0.25, maxBulge 25.
        float maxDistance = Mathf.Max(rect.width, rect.height) * 0.5f;
        float maxBulge = maxDistance * bulgeStrength;

        // Account for sprite UVs
        Vector4 uv = new Vector4(0f, 0f, 1f, 1f);
        if (graphic is Image img && img.sprite != null)
        {
            // The outer UVs keep the texture mapped to the sprite's own region; without a sprite,
            // the full 0 to 1 range is used.
            uv = UnityEngine.Sprites.DataUtility.GetOuterUV(img.sprite);
        }

        Color32 color = graphic.color;

        // Each axis gets at least two cells, even if gridSubdivisions is set lower.
        int stepsX = Mathf.Max(2, gridSubdivisions);
        int stepsY = Mathf.Max(2, gridSubdivisions);

        for (int yi = 0; yi < stepsY; yi++)
        {
            for (int xi = 0; xi < stepsX; xi++)
            {
                float tx0 = xi / (float)stepsX;
                float tx1 = (xi + 1) / (float)stepsX;
                float ty0 = yi / (float)stepsY;
                float ty1 = (yi + 1) / (float)stepsY;

                Vector2 p00 = Displace(LerpRect(rect, tx0, ty0), center, maxDistance, maxBulge);
                Vector2 p10 = Displace(LerpRect(rect, tx1, ty0), center, maxDistance, maxBulge);
                Vector2 p11 = Displace(LerpRect(rect, tx1, ty1), center, maxDistance, maxBulge);
                Vector2 p01 = Displace(LerpRect(rect, tx0, ty1), center, maxDistance, maxBulge);

                int startIndex = vh.currentVertCount;

                vh.AddVert(p00, color, new Vector2(Mathf.Lerp(uv.x, uv.z, tx0), Mathf.Lerp(uv.y, uv.w, ty0)));
                vh.AddVert(p01, color, new Vector2(Mathf.Lerp(uv.x, uv.z, tx0), Mathf.Lerp(uv.y, uv.w, ty1)));
                vh.AddVert(p11, color, new Vector2(Mathf.Lerp(uv.x, uv.z, tx1), Mathf.Lerp(uv.y, uv.w, ty1)));
                vh.AddVert(p10, color, new Vector2(Mathf.Lerp(uv.x, uv.z, tx1), Mathf.Lerp(uv.y, uv.w, ty0)));

                vh.AddTriangle(startIndex + 0, startIndex + 1, startIndex + 2);
                vh.AddTriangle(startIndex + 2, startIndex + 3, startIndex + 0);
            }
        }
    }

    private static Vector2 LerpRect(Rect rect, float tx, float ty)
    {
        return new Vector2(
            Mathf.Lerp(rect.xMin, rect.xMax, tx),
            Mathf.Lerp(rect.yMin, rect.yMax, ty)
        );
    }

    private Vector2 Displace(Vector2 pos, Vector2 center, float maxDistance, float maxBulge)
    {
        Vector2 delta = pos - center;
        float dist = delta.magnitude;

        // Continuing the 200 by 100 example at inflateAmount 1: the top edge midpoint, 50 from the
        // centre, gets attenuation 0.5 and moves 12.5 outward. The corners, about 112 away, do not
        // move.
        float attenuation = 1f - Mathf.Clamp01(dist / maxDistance);
        float bulge = attenuation * inflateAmount * maxBulge;

        if (delta.sqrMagnitude > 0.0001f)
        {
            pos += delta.normalized * bulge;
        } else
        {
            // Center vertex resolved by moving it upward along +Y
            pos.y += bulge;
        }

        return pos;
    }
    public void Inflate()
    {
        // The sound is chosen from the amount before this step. With a step of 0.25 starting from
        // 0, the first three calls play Airpump and the fourth, made at 0.75, plays AirpumpLast.
        if (inflateAmount < 0.75f)
        {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("Airpump").GetComponent<AudioSource>());
        }
        if (inflateAmount >= 0.75f)
        {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("AirpumpLast").GetComponent<AudioSource>());
        }
        // Sequentially reveal progress bar images with correct fill direction
        RevealNextBarLevelImage();

        // When already full, the sound and the bar reveal still happen, but nothing more is
        // tweened.
        if (inflateAmount >= 1f) return;

        float start = inflateAmount;
        float end = Mathf.Min(inflateAmount + inflateStep, 1f);

        // Because the tween is cancelled and restarted from the current value, a call made at 0.1
        // during a 0 to 0.25 tween targets 0.35, not 0.5.
        LeanTween.cancel(gameObject);

        LeanTween.value(gameObject, start, end, inflateDuration)
            .setEaseOutQuad()
            .setOnUpdate((float val) =>
            {
                inflateAmount = val;
                // Scale follows the same value; for example, 0.5 gives baseScale × 1.125 when
                // maxScale is 1.25.
                transform.localScale = baseScale * Mathf.Lerp(1f, maxScale, val);
                graphic.SetVerticesDirty();
            })
            .setOnComplete(() =>
            {
                if (inflateAmount >= 1f)
                {
                    Debug.Log("Fully Inflated");
                    InflationMinigameManager.Instance.DetectIfComplete();
                }
            });
    }

    private void RevealNextBarLevelImage()
    {
        var mgr = InflationMinigameManager.Instance;
        if (mgr == null || mgr.barLevelImages == null || mgr.barLevelImages.Count == 0) return;

        // Once the counter passes the last image, the index stays on that image, and later calls
        // that find it already full only advance the counter.
        int idx = Mathf.Clamp(inflateCallCounter, 0, mgr.barLevelImages.Count - 1);
        Image img = mgr.barLevelImages[idx];
        if (img == null) { inflateCallCounter++; return; }

        img.gameObject.SetActive(true);

        // If it's an Image with type Filled, reveal via fillAmount; otherwise fallback to alpha/scale
        if (img.type == Image.Type.Filled)
        {
            // Ensure the origin is set in Inspector:
            //  - Horizontal bar: Origin = Left/Right (depending on desired direction)
            if (img.fillMethod == Image.FillMethod.Vertical)
            {
                // Vertical bars always fill from the bottom
                img.fillOrigin = 0;
            }

            float startFill = img.fillAmount;
            float target = 1f;

            // An image that is already full only advances the counter, so each call still moves on
            // to the next image.
            if (startFill >= target)
            {
                inflateCallCounter++;
                return;
            }

            LeanTween.cancel(img.gameObject);
            LeanTween.value(img.gameObject, startFill, target, barRevealDuration)
                .setEaseOutQuad()
                .setOnUpdate((float v) => { img.fillAmount = v; });

            inflateCallCounter++;
        }
        else
        {
            // Not filled: use alpha reveal as a generic fallback
            float startAlpha = img.color.a;
            float targetAlpha = 1f;

            if (startAlpha >= targetAlpha)
            {
                inflateCallCounter++;
                return;
            }

            LeanTween.cancel(img.gameObject);
            LeanTween.value(img.gameObject, startAlpha, targetAlpha, barRevealDuration)
                .setEaseOutQuad()
                .setOnUpdate((float a) =>
                {
                    var c = img.color; c.a = a; img.color = c;
                });

            inflateCallCounter++;
        }
    }

    protected override void OnDisable()
    {
        // Stops the inflate tween so it does not keep writing scale and vertices while disabled.
        // The bar tweens belong to the image objects and are not cancelled here.
        LeanTween.cancel(gameObject);
        base.OnDisable();
    }
}
