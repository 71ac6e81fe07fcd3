// Stand-in for LTDescr: one LeanTween tween, set up by the chained setXxx calls (ease, delay, loops, callbacks,
// time scale). Step advances it by a frame: it waits out its delay, reads its start value on the first step,
// applies the eased progress, and at a leg's end loops (ping-pong or restart) or reports that it finished.
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class LTDescr
{
    enum Loop { Once, Clamp, PingPong }

    // Frame times are sums of floats: a time within this of its mark counts as reaching it.
    const float Epsilon = 1e-5f;
    static int s_NextId = 1;

    internal Object m_Owner;            // the object whose destruction stops the tween (null: none)
    internal GameObject m_GameObject;   // the object cancel(GameObject) and isTweening look at
    internal float m_Time;
    internal float m_Delay;
    internal float m_Passed;
    internal int m_Direction = 1;
    Loop m_Loop = Loop.Once;
    internal int m_LoopCount;           // legs still to play when looping; -1: endless
    LeanTweenType m_Ease = LeanTweenType.linear;
    float m_Overshoot = 1f;
    internal bool m_IgnoreTimeScale;
    bool m_Started;
    internal bool m_Done;
    internal Action m_Init;             // reads the start value
    internal Action<float> m_Apply;     // applies the eased progress
    internal Action m_OnComplete;
    internal Action<float> m_OnUpdateFloat;
    internal Action<Vector2> m_OnUpdateVector2;

    internal LTDescr(Object owner, GameObject gameObject, float time)
    {
        id = s_NextId++;
        m_Owner = owner;
        m_GameObject = gameObject;
        m_Time = time;
    }

    /// <summary>The tween's id, for LeanTween.cancel(id).</summary>
    public int id { get; }

    internal bool OwnerGone { get { return !ReferenceEquals(m_Owner, null) && m_Owner == null; } }

    public LTDescr setOnComplete(Action onComplete) { m_OnComplete = onComplete; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { m_OnUpdateFloat = onUpdate; return this; }
    public LTDescr setOnUpdate(Action<Vector2> onUpdate) { m_OnUpdateVector2 = onUpdate; return this; }
    public LTDescr setDelay(float delay) { m_Delay = delay; return this; }
    /// <summary>Run on unscaled time (Time.unscaledDeltaTime), so a paused game (timeScale 0) does not stop it.</summary>
    public LTDescr setIgnoreTimeScale(bool useUnScaledTime) { m_IgnoreTimeScale = useUnScaledTime; return this; }

    public LTDescr setEase(LeanTweenType easeType) { m_Ease = easeType; return this; }
    public LTDescr setEaseInQuad() { return setEase(LeanTweenType.easeInQuad); }
    public LTDescr setEaseOutQuad() { return setEase(LeanTweenType.easeOutQuad); }
    public LTDescr setEaseOutCubic() { return setEase(LeanTweenType.easeOutCubic); }
    public LTDescr setEaseInQuart() { return setEase(LeanTweenType.easeInQuart); }
    public LTDescr setEaseInOutSine() { return setEase(LeanTweenType.easeInOutSine); }
    public LTDescr setEaseInBack() { return setEase(LeanTweenType.easeInBack); }
    public LTDescr setEaseOutBack() { return setEase(LeanTweenType.easeOutBack); }
    /// <summary>Scales the overshoot of the Back eases (1 is the usual amount).</summary>
    public LTDescr setOvershoot(float overshoot) { m_Overshoot = overshoot; return this; }

    /// <summary>Goes to the end and back forever.</summary>
    public LTDescr setLoopPingPong() { return setLoopPingPong(-1); }
    /// <summary>Goes to the end and back 'loops' times (-1: forever), ending where it began.</summary>
    public LTDescr setLoopPingPong(int loops)
    {
        m_Loop = Loop.PingPong;
        m_LoopCount = loops < 0 ? -1 : Math.Max(1, loops) * 2;
        return this;
    }
    /// <summary>Plays the tween 'repeat' times from the start (-1: forever).</summary>
    public LTDescr setRepeat(int repeat)
    {
        m_LoopCount = repeat;
        if (m_Loop == Loop.Once && (repeat > 1 || repeat < 0)) m_Loop = Loop.Clamp;
        return this;
    }

    /// <summary>Advances by dt seconds; true when the tween has finished.</summary>
    internal bool Step(float dt)
    {
        if (m_Delay > 0f)
        {
            m_Delay -= dt;
            if (m_Delay > Epsilon) return false;
            dt = Math.Max(0f, -m_Delay);
            m_Delay = 0f;
        }
        if (!m_Started)
        {
            m_Started = true;
            m_Init?.Invoke();
        }
        m_Passed += dt * m_Direction;
        bool legEnd = false;
        if (m_Direction > 0 && m_Passed >= m_Time - Epsilon) { m_Passed = m_Time; legEnd = true; }
        else if (m_Direction < 0 && m_Passed <= Epsilon) { m_Passed = 0f; legEnd = true; }
        float ratio = m_Time > 0f ? m_Passed / m_Time : (m_Direction > 0 ? 1f : 0f);
        m_Apply?.Invoke(LTEasing.Evaluate(m_Ease, ratio, m_Overshoot));
        if (!legEnd) return false;
        if (m_Loop == Loop.Once) return true;
        if (m_LoopCount > 0 && --m_LoopCount == 0) return true;
        if (m_Loop == Loop.PingPong) m_Direction = -m_Direction;
        else m_Passed = 0f;
        return false;
    }
}
