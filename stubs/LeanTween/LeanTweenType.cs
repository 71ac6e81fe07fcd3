// Stand-in for LeanTweenType (LeanTween's ease kinds) and the easing curves behind setEase / setEaseXxx:
// the usual Penner formulas, mapping a tween's time ratio (0..1) to its progress (may overshoot for Back).
using UnityEngine;

/// <summary>
/// Only nine ease kinds here, unlike LeanTween's enum, which also has easeInCubic, easeInOutQuad,
/// easeOutElastic and more; Evaluate returns the ratio unchanged for linear.
/// </summary>
public enum LeanTweenType
{
    linear,
    easeInQuad,
    easeOutQuad,
    easeOutCubic,
    easeInQuart,
    easeInOutSine,
    easeInBack,
    easeOutBack,
    easeOutBounce,
}

internal static class LTEasing
{
    public static float Evaluate(LeanTweenType type, float t, float overshoot)
    {
        switch (type)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeOutQuad: return t * (2f - t);
            case LeanTweenType.easeOutCubic: { float u = 1f - t; return 1f - u * u * u; }
            case LeanTweenType.easeInQuart: return t * t * t * t;
            case LeanTweenType.easeInOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
            case LeanTweenType.easeInBack: { float s = 1.70158f * overshoot; return t * t * ((s + 1f) * t - s); }
            case LeanTweenType.easeOutBack: { float s = 1.70158f * overshoot; float u = t - 1f; return u * u * ((s + 1f) * u + s) + 1f; }
            case LeanTweenType.easeOutBounce: return Bounce(t);
            default: return t;
        }
    }

    static float Bounce(float t)
    {
        const float n = 7.5625f, d = 2.75f;
        if (t < 1f / d) return n * t * t;
        if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
        if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
        t -= 2.625f / d;
        return n * t * t + 0.984375f;
    }
}
