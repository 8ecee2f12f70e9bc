// Replacement of LeanTween (a tween library that no registry serves), written from this project's calls.
// Tweens advance on the engine stand-in's frame loop by Time.deltaTime, end exactly on the target and
// then call onComplete once; a tween whose object is destroyed stops.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LTDescr
{
    internal GameObject target;
    internal bool hasTarget;
    internal float time, passed;
    internal Action<float> update;
    internal Action onComplete;
    internal Func<float, float> ease = t => t;

    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

    const float back = 1.70158f;
    public LTDescr setEaseInBack() { ease = t => t * t * ((back + 1) * t - back); return this; }
    public LTDescr setEaseOutBack() { ease = t => { t -= 1; return t * t * ((back + 1) * t + back) + 1; }; return this; }
    public LTDescr setEaseInOutBack()
    {
        const float s = back * 1.525f;
        ease = t =>
        {
            t *= 2;
            if (t < 1) return t * t * ((s + 1) * t - s) / 2;
            t -= 2;
            return (t * t * ((s + 1) * t + s) + 2) / 2;
        };
        return this;
    }
    public LTDescr setEaseOutElastic()
    {
        ease = t => t <= 0 ? 0 : (float)(Math.Pow(2, -10 * t) * Math.Sin((10 * t - 0.75) * (2 * Math.PI / 3)) + 1);
        return this;
    }
}

/// <summary>Steps run in order: a number waits that many seconds, an action runs when it is reached.</summary>
public class LTSeq
{
    float at;
    public LTSeq append(float delay) { at += delay; return this; }
    public LTSeq append(Action callback) { LeanTween.delayedCall(at, callback); return this; }
}

public static class LeanTween
{
    internal static readonly List<LTDescr> tweens = new List<LTDescr>();

    static float Lerp(float from, float to, float f) => f >= 1 ? to : from + (to - from) * f;
    static Vector3 Lerp(Vector3 from, Vector3 to, float f) => new Vector3(Lerp(from.x, to.x, f), Lerp(from.y, to.y, f), Lerp(from.z, to.z, f));

    static LTDescr Add(GameObject target, float time, Action<float> update)
    {
        LTDescr tween = new LTDescr { target = target, hasTarget = target is not null, time = time, update = update };
        tweens.Add(tween);
        if (time <= 0) update(1);
        return tween;
    }
    static LTDescr Vector(GameObject target, float time, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> to)
    {
        Vector3 from = get(), end = to(from);
        return Add(target, time, f => set(Lerp(from, end, f)));
    }
    static LTDescr Position(GameObject go, float time, Func<Vector3, Vector3> to) =>
        Vector(go, time, () => go.transform.position, v => go.transform.position = v, to);
    static LTDescr Anchored(RectTransform rt, float time, Func<Vector3, Vector3> to) =>
        Vector(rt.gameObject, time, () => rt.anchoredPosition, v => rt.anchoredPosition = v, to);
    static LTDescr Local(GameObject go, float time, Func<Vector3, Vector3> to) =>
        Vector(go, time, () => go.transform.localPosition, v => go.transform.localPosition = v, to);

    internal static void Update()
    {
        foreach (LTDescr tween in tweens.ToList())
        {
            if (!tweens.Contains(tween)) continue;
            if (tween.hasTarget && tween.target == null) { tweens.Remove(tween); continue; }
            tween.passed += Time.deltaTime;
            bool done = tween.time <= 0 || tween.passed >= tween.time - 1e-5f;
            try
            {
                tween.update(done ? 1 : tween.ease(tween.passed / tween.time));
                if (!done) continue;
                tweens.Remove(tween);
                tween.onComplete?.Invoke();
            }
            catch (Exception e)
            {
                tweens.Remove(tween);
                Host.Print(e);
            }
        }
    }

    public static LTDescr delayedCall(float delayTime, Action callback) => Add(null, delayTime, f => { }).setOnComplete(callback);

    /// <summary>Fades the SpriteRenderers of the object and its children; an object with none only waits.</summary>
    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        List<SpriteRenderer> renderers = new List<SpriteRenderer>();
        void Collect(Transform t)
        {
            SpriteRenderer r = t.GetComponent<SpriteRenderer>();
            if (r != null) renderers.Add(r);
            for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i));
        }
        Collect(gameObject.transform);
        float[] from = renderers.Select(r => r.color.a).ToArray();
        return Add(gameObject, time, f =>
        {
            for (int i = 0; i < renderers.Count; i++) renderers[i].color = new Color(renderers[i].color.r, renderers[i].color.g, renderers[i].color.b, Lerp(from[i], to, f));
        });
    }

    public static LTDescr moveX(GameObject gameObject, float to, float time) => Position(gameObject, time, p => new Vector3(to, p.y, p.z));
    public static LTDescr moveY(GameObject gameObject, float to, float time) => Position(gameObject, time, p => new Vector3(p.x, to, p.z));
    public static LTDescr move(GameObject gameObject, Vector3 to, float time) => Position(gameObject, time, p => to);
    public static LTDescr moveX(RectTransform rectTrans, float to, float time) => Anchored(rectTrans, time, p => new Vector3(to, p.y, p.z));
    public static LTDescr moveY(RectTransform rectTrans, float to, float time) => Anchored(rectTrans, time, p => new Vector3(p.x, to, p.z));
    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) => Local(gameObject, time, p => to);
    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) => Local(gameObject, time, p => new Vector3(p.x, to, p.z));

    public static LTDescr rotateZ(GameObject gameObject, float to, float time) =>
        Vector(gameObject, time, () => gameObject.transform.localEulerAngles, v => gameObject.transform.localEulerAngles = v, e => new Vector3(e.x, e.y, to));

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) =>
        Vector(gameObject, time, () => gameObject.transform.localScale, v => gameObject.transform.localScale = v, s => to);

    /// <summary>Tweens the colour of the RectTransform's UI Image.</summary>
    public static LTDescr color(RectTransform rectTrans, Color to, float time)
    {
        Image image = rectTrans.GetComponent<Image>();
        Color from = image.color;
        return Add(rectTrans.gameObject, time, f => image.color = new Color(Lerp(from.r, to.r, f), Lerp(from.g, to.g, f), Lerp(from.b, to.b, f), Lerp(from.a, to.a, f)));
    }

    /// <summary>Stops the object's tweens without their onComplete.</summary>
    public static void cancel(GameObject gameObject) => tweens.RemoveAll(t => t.hasTarget && ReferenceEquals(t.target, gameObject));

    public static LTSeq sequence(bool initSequence = true) => new LTSeq();
}
