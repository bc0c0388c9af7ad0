// Stand-in for the LeanTween library (not to be had here): tweens over game time. As in the real
// library, a hidden GameObject kept across scene loads carries the LeanTween component, whose
// Update advances every tween; a tween whose target was destroyed is dropped silently.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeanTween : MonoBehaviour
{
    private static readonly List<LTDescr> sTweens = new List<LTDescr>();
    private static GameObject sTweenEmpty;
    private static int sNextId;

    // Creates the runner on first use, and again after it was destroyed (its tweens went with it).
    private static GameObject init()
    {
        if (sTweenEmpty == null)
        {
            sTweens.Clear();
            sTweenEmpty = new GameObject("~LeanTween");
            sTweenEmpty.AddComponent<LeanTween>();
            DontDestroyOnLoad(sTweenEmpty);
        }
        return sTweenEmpty;
    }

    internal static LTDescr push(GameObject target, float time, Action init, Action<float> apply)
    {
        LeanTween.init();
        LTDescr tween = new LTDescr(++sNextId, target, time, init, apply);
        sTweens.Add(tween);
        return tween;
    }

    // Public in LeanTween; only the sequences call it here.
    internal static LTDescr delayedCall(float delayTime, Action callback)
    {
        return push(init(), 0f, null, null).setDelay(delayTime).setOnComplete(callback);
    }

    private void Update()
    {
        // Tweens started during this pass run from the next frame.
        foreach (LTDescr tween in sTweens.ToArray())
        {
            if (!sTweens.Contains(tween))
                continue;
            if (tween.target == null)
            {
                sTweens.Remove(tween);
                continue;
            }
            float dt = Time.deltaTime;
            if (tween.update(dt))
            {
                sTweens.Remove(tween);
                tween.complete();
            }
        }
    }

    public static void cancel(GameObject gameObject)
    {
        sTweens.RemoveAll(t => t.target == gameObject);
    }

    public static void cancel(int uniqueId)
    {
        sTweens.RemoveAll(t => t.uniqueId == uniqueId);
    }

    public static LTSeq sequence(bool initSequence = true)
    {
        return new LTSeq();
    }

    public static LTDescr value(float from, float to, float time)
    {
        return value(init(), from, to, time);
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        LTDescr tween = null;
        tween = push(gameObject, time, null, v => tween.callOnUpdate(from + (to - from) * v));
        return tween;
    }

    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
    {
        Vector3 from = Vector3.zero;
        return push(rectTrans.gameObject, time, () => from = rectTrans.anchoredPosition3D,
            v => rectTrans.anchoredPosition3D = from + (to - from) * v);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return scale(gameObject.transform, to, time);
    }

    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time)
    {
        return scale((Transform)rectTrans, to, time);
    }

    private static LTDescr scale(Transform trans, Vector3 to, float time)
    {
        Vector3 from = Vector3.zero;
        return push(trans.gameObject, time, () => from = trans.localScale,
            v => trans.localScale = from + (to - from) * v);
    }

    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
    {
        float from = 0f;
        return push(canvasGroup.gameObject, time, () => from = canvasGroup.alpha,
            v => canvasGroup.alpha = from + (to - from) * v);
    }

    // alpha and color of a RectTransform act on the UI graphic of its object.
    public static LTDescr alpha(RectTransform rectTrans, float to, float time)
    {
        Graphic graphic = null;
        float from = 1f;
        return push(rectTrans.gameObject, time,
            () => { graphic = rectTrans.GetComponent<Graphic>(); if (graphic != null) from = graphic.color.a; },
            v =>
            {
                if (graphic == null)
                    return;
                Color c = graphic.color;
                c.a = from + (to - from) * v;
                graphic.color = c;
            });
    }

    public static LTDescr color(RectTransform rectTrans, Color to, float time)
    {
        Graphic graphic = null;
        Color from = Color.white;
        return push(rectTrans.gameObject, time,
            () => { graphic = rectTrans.GetComponent<Graphic>(); if (graphic != null) from = graphic.color; },
            v =>
            {
                if (graphic != null)
                    graphic.color = new Color(from.r + (to.r - from.r) * v, from.g + (to.g - from.g) * v,
                        from.b + (to.b - from.b) * v, from.a + (to.a - from.a) * v);
            });
    }
}
