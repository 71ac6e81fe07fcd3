// Stand-in for LeanTween: tweens of position, scale, rotation, CanvasGroup alpha, UI color and plain values, and
// delayed calls, run on the engine's frame loop (Engine.OnUpdate, after the scripts' Update) on scaled time unless
// setIgnoreTimeScale. A tween whose object is destroyed stops without its onComplete; cancel stops tweens the
// same way. Each tween reads its start value when it starts (after its delay). A tween asked for on a null or
// destroyed GameObject is not made: the call returns null (so a chained setXxx throws).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class LeanTween
{
    static readonly List<LTDescr> s_Tweens = new List<LTDescr>();

    static LeanTween()
    {
        Engine.OnUpdate += Update;
        Engine.OnReset += () => s_Tweens.Clear();
    }

    // ---- moves ---------------------------------------------------------------------------------

    /// <summary>Moves the object's world position to 'to'.</summary>
    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        if (gameObject == null) return null;
        Transform t = gameObject.transform;
        Vector3 from = Vector3.zero;
        return Add(gameObject, gameObject, time, () => from = t.position, e => t.position = Lerp(from, to, e));
    }

    /// <summary>Moves the object's world position to the target's (followed while it moves).</summary>
    public static LTDescr move(GameObject gameObject, Transform to, float time)
    {
        if (gameObject == null) return null;
        Transform t = gameObject.transform;
        if (ReferenceEquals(to, null)) throw new NullReferenceException("LeanTween.move: the target Transform is null.");
        Vector3 from = Vector3.zero, end = to.position;
        return Add(gameObject, gameObject, time, () => from = t.position, e =>
        {
            if (to != null) end = to.position;
            t.position = Lerp(from, end, e);
        });
    }

    public static LTDescr moveX(GameObject gameObject, float to, float time)
    {
        if (gameObject == null) return null;
        Transform t = gameObject.transform;
        float from = 0f;
        return Add(gameObject, gameObject, time, () => from = t.position.x, e => { Vector3 p = t.position; p.x = Mathf.LerpUnclamped(from, to, e); t.position = p; });
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        if (gameObject == null) return null;
        Transform t = gameObject.transform;
        float from = 0f;
        return Add(gameObject, gameObject, time, () => from = t.position.y, e => { Vector3 p = t.position; p.y = Mathf.LerpUnclamped(from, to, e); t.position = p; });
    }

    /// <summary>Moves the object's local position to 'to'.</summary>
    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        if (gameObject == null) return null;
        Transform t = gameObject.transform;
        Vector3 from = Vector3.zero;
        return Add(gameObject, gameObject, time, () => from = t.localPosition, e => t.localPosition = Lerp(from, to, e));
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        if (gameObject == null) return null;
        Transform t = gameObject.transform;
        float from = 0f;
        return Add(gameObject, gameObject, time, () => from = t.localPosition.x, e => { Vector3 p = t.localPosition; p.x = Mathf.LerpUnclamped(from, to, e); t.localPosition = p; });
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        if (gameObject == null) return null;
        Transform t = gameObject.transform;
        float from = 0f;
        return Add(gameObject, gameObject, time, () => from = t.localPosition.y, e => { Vector3 p = t.localPosition; p.y = Mathf.LerpUnclamped(from, to, e); t.localPosition = p; });
    }

    // ---- scale and rotation ------------------------------------------------------------------------

    /// <summary>Scales the object (localScale) to 'to'.</summary>
    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        if (gameObject == null) return null;
        Transform t = gameObject.transform;
        Vector3 from = Vector3.zero;
        return Add(gameObject, gameObject, time, () => from = t.localScale, e => t.localScale = Lerp(from, to, e));
    }

    /// <summary>Turns the object about its local X axis to the angle 'to' (degrees), the short way round.</summary>
    public static LTDescr rotateX(GameObject gameObject, float to, float time) { return gameObject == null ? null : RotateAxis(gameObject, 0, to, time); }

    /// <summary>Turns the object about its local Z axis to the angle 'to' (degrees), the short way round.</summary>
    public static LTDescr rotateZ(GameObject gameObject, float to, float time) { return gameObject == null ? null : RotateAxis(gameObject, 2, to, time); }

    static LTDescr RotateAxis(GameObject gameObject, int axis, float to, float time)
    {
        Transform t = gameObject.transform;
        Vector3 start = Vector3.zero;
        float end = to;
        return Add(gameObject, gameObject, time, () =>
        {
            start = t.localEulerAngles;
            end = start[axis] + Mathf.DeltaAngle(start[axis], to);
        }, e =>
        {
            Vector3 angles = start;
            angles[axis] = Mathf.LerpUnclamped(start[axis], end, e);
            t.localEulerAngles = angles;
        });
    }

    /// <summary>Turns the object by 'add' degrees about the axis (in its local space) from its rotation at the start.</summary>
    public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
    {
        if (gameObject == null) return null;
        Transform t = gameObject.transform;
        Quaternion start = Quaternion.identity;
        return Add(gameObject, gameObject, time, () => start = t.localRotation,
            e => t.localRotation = start * Quaternion.AngleAxis(add * e, axis));
    }

    // ---- alpha and color ----------------------------------------------------------------------------

    /// <summary>Fades the CanvasGroup's alpha to 'to'.</summary>
    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
    {
        if (canvasGroup == null) throw new NullReferenceException("LeanTween.alphaCanvas: the CanvasGroup is null.");
        float from = 0f;
        return Add(canvasGroup, canvasGroup.gameObject, time, () => from = canvasGroup.alpha,
            e => canvasGroup.alpha = Mathf.LerpUnclamped(from, to, e));
    }

    /// <summary>Tints the UI graphic (Image...) on the RectTransform to 'to'.</summary>
    public static LTDescr color(RectTransform rectTransform, Color to, float time)
    {
        if (rectTransform == null) throw new NullReferenceException("LeanTween.color: the RectTransform is null.");
        Graphic graphic = rectTransform.GetComponent<Graphic>();
        if (graphic == null) throw new NullReferenceException("LeanTween.color: " + rectTransform.name + " has no UI Graphic.");
        Color from = Color.white;
        return Add(graphic, rectTransform.gameObject, time, () => from = graphic.color,
            e => graphic.color = Color.LerpUnclamped(from, to, e));
    }

    // ---- values and calls ---------------------------------------------------------------------------

    /// <summary>Runs a float from 'from' to 'to', handing each step to setOnUpdate's callback.</summary>
    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        if (gameObject == null) return null;
        LTDescr d = null;
        d = Add(gameObject, gameObject, time, null, e => d.m_OnUpdateFloat?.Invoke(Mathf.LerpUnclamped(from, to, e)));
        return d;
    }

    /// <summary>Runs a Vector2 from 'from' to 'to', handing each step to setOnUpdate's callback.</summary>
    public static LTDescr value(GameObject gameObject, Vector2 from, Vector2 to, float time)
    {
        if (gameObject == null) return null;
        LTDescr d = null;
        d = Add(gameObject, gameObject, time, null,
            e => d.m_OnUpdateVector2?.Invoke(new Vector2(Mathf.LerpUnclamped(from.x, to.x, e), Mathf.LerpUnclamped(from.y, to.y, e))));
        return d;
    }

    /// <summary>Calls the callback after delayTime seconds.</summary>
    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        return Add(null, null, delayTime, null, null).setOnComplete(callback);
    }

    /// <summary>Calls the callback after delayTime seconds, unless the object is destroyed or its tweens cancelled first.</summary>
    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
    {
        if (gameObject == null) return null;
        return Add(gameObject, gameObject, delayTime, null, null).setOnComplete(callback);
    }

    // ---- control ------------------------------------------------------------------------------------

    /// <summary>Stops every tween on the object (their onComplete is not called).</summary>
    public static void cancel(GameObject gameObject)
    {
        if (ReferenceEquals(gameObject, null)) throw new NullReferenceException("LeanTween.cancel: the GameObject is null.");
        foreach (LTDescr d in s_Tweens.ToArray())
            if (ReferenceEquals(d.m_GameObject, gameObject)) Remove(d);
    }

    /// <summary>Stops the tween with that id, if it is still running.</summary>
    public static void cancel(int uniqueId)
    {
        foreach (LTDescr d in s_Tweens.ToArray())
            if (d.id == uniqueId) Remove(d);
    }

    /// <summary>Whether any tween (delayed ones included) is running on the object.</summary>
    public static bool isTweening(GameObject gameObject)
    {
        if (ReferenceEquals(gameObject, null)) return false;
        foreach (LTDescr d in s_Tweens)
            if (!d.m_Done && ReferenceEquals(d.m_GameObject, gameObject)) return true;
        return false;
    }

    // ---- the frame loop -----------------------------------------------------------------------------

    static LTDescr Add(Object owner, GameObject gameObject, float time, Action init, Action<float> apply)
    {
        LTDescr d = new LTDescr(owner, gameObject, time) { m_Init = init, m_Apply = apply };
        s_Tweens.Add(d);
        return d;
    }

    static void Remove(LTDescr d)
    {
        d.m_Done = true;
        s_Tweens.Remove(d);
    }

    static Vector3 Lerp(Vector3 a, Vector3 b, float t)
    {
        return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }

    // Steps every tween that was running when the frame's pass began; tweens made by callbacks start next frame.
    static void Update()
    {
        if (s_Tweens.Count == 0) return;
        foreach (LTDescr d in s_Tweens.ToArray())
        {
            if (d.m_Done) continue;
            if (d.OwnerGone) { Remove(d); continue; }
            bool finished;
            try { finished = d.Step(d.m_IgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime); }
            catch (Exception e)
            {
                Remove(d);
                Engine.Report(e);
                continue;
            }
            if (!finished || d.m_Done) continue;
            Remove(d);
            if (d.m_OnComplete == null) continue;
            try { d.m_OnComplete(); }
            catch (Exception e) { Engine.Report(e); }
        }
    }
}
