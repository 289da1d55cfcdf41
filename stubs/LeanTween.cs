// Small working replacement for the LeanTween package (not the package): move a RectTransform to a
// point over a time, eased, one step each frame.
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeOutQuad }

public class LTDescr
{
    internal RectTransform target;
    internal Vector3 from, to;
    internal float time, passed;
    internal LeanTweenType ease = LeanTweenType.linear;

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    /// <summary>Moves one frame on; true once the tween has ended.</summary>
    internal bool Step(float dt)
    {
        passed += dt;
        float t = time <= 0f ? 1f : Mathf.Clamp01(passed / time);
        if (ease == LeanTweenType.easeOutQuad) t = -t * (t - 2f);
        target.localPosition = from + (to - from) * t;
        return passed >= time;
    }
}

public static class LeanTween
{
    static List<LTDescr> tweens = new List<LTDescr>();

    internal static void Reset() => tweens = new List<LTDescr>();

    internal static void Tick(float dt) => tweens.RemoveAll(t => t.target.destroyed || t.Step(dt));

    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
    {
        var tween = new LTDescr { target = rectTrans, from = rectTrans.localPosition, to = to, time = time };
        tweens.Add(tween);
        return tween;
    }
}
