// Stand-in for the NGUI tween plug-in (UITweener, TweenPosition, TweenScale, EventDelegate):
// called members only, written from the scripts' calls; it is not NGUI.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// Calls a method by name on a target when a tween ends.
public class EventDelegate
{
    private readonly MonoBehaviour target;
    private readonly string methodName;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public void Execute()
    {
        if (target == null) return;
        target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, null);
    }
}

// Moves a value to its target over the duration, on game time or, with ignoreTimeScale, on real time.
public abstract class UITweener : MonoBehaviour
{
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public bool ignoreTimeScale;
    public float duration;
    private float elapsed;

    protected abstract void Apply(float factor);

    protected void Restart(float duration)
    {
        this.duration = duration;
        elapsed = 0f;
        enabled = true;
        if (duration <= 0f) Finish();
    }

    /// <summary>
    /// Progress here is linear and plays once, with no start delay, easing method, animation curve
    /// or Loop/PingPong style, whereas NGUI's UITweener supports all of these.
    /// </summary>
    void Update()
    {
        elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (elapsed < duration) Apply(elapsed / duration);
        else Finish();
    }

    void Finish()
    {
        Apply(1f);
        enabled = false;
        foreach (EventDelegate d in onFinished.ToArray()) d.Execute();
    }

    protected static T Prepare<T>(GameObject go) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        return tween != null ? tween : go.AddComponent<T>();
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool worldSpace;

    protected override void Apply(float factor)
    {
        Vector3 v = from + (to - from) * factor;
        if (worldSpace) transform.position = v;
        else transform.localPosition = v;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        return Begin(go, duration, pos, false);
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace)
    {
        TweenPosition tween = Prepare<TweenPosition>(go);
        tween.worldSpace = worldSpace;
        tween.from = worldSpace ? go.transform.position : go.transform.localPosition;
        tween.to = pos;
        tween.Restart(duration);
        return tween;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Apply(float factor)
    {
        transform.localScale = from + (to - from) * factor;
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = Prepare<TweenScale>(go);
        tween.from = go.transform.localScale;
        tween.to = scale;
        tween.Restart(duration);
        return tween;
    }
}
