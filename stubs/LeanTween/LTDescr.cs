// Stand-in for LeanTween's LTDescr (the library is not to be had here): one tween, with the
// setters the game uses and the real back-easing curves (overshoot 1.70158).
using System;
using UnityEngine;

public class LTDescr
{
    private enum LoopType { Once, Clamp, PingPong }

    private const float kBackOvershoot = 1.70158f;

    internal readonly GameObject target;
    internal readonly float time;
    private readonly Action mInit;
    private readonly Action<float> mApply;
    private Func<float, float> mEase = t => t;
    private Action<float> mOnUpdate;
    private Action mOnComplete;
    private float mDelay;
    private float mPassed;
    private float mDirection = 1f;
    private bool mInitialized;
    private LoopType mLoopType = LoopType.Once;
    private int mLoopCount;

    internal LTDescr(int id, GameObject target, float time, Action init, Action<float> apply)
    {
        uniqueId = id;
        this.target = target;
        this.time = time;
        mInit = init;
        mApply = apply;
    }

    public int uniqueId { get; private set; }

    public LTDescr setDelay(float delay) { mDelay = delay; return this; }

    public LTDescr setOnUpdate(Action<float> onUpdate) { mOnUpdate = onUpdate; return this; }

    public LTDescr setOnComplete(Action onComplete) { mOnComplete = onComplete; return this; }

    // A repeat of more than one pass, or below zero (forever), loops back to the start each pass.
    public LTDescr setRepeat(int repeat)
    {
        mLoopCount = repeat;
        if ((repeat > 1 || repeat < 0) && mLoopType == LoopType.Once)
            mLoopType = LoopType.Clamp;
        return this;
    }

    public LTDescr setLoopPingPong()
    {
        mLoopType = LoopType.PingPong;
        if (mLoopCount == 0)
            mLoopCount = -1;
        return this;
    }

    public LTDescr setEaseInBack()
    {
        mEase = t => t * t * ((kBackOvershoot + 1f) * t - kBackOvershoot);
        return this;
    }

    public LTDescr setEaseOutBack()
    {
        mEase = t => { t -= 1f; return t * t * ((kBackOvershoot + 1f) * t + kBackOvershoot) + 1f; };
        return this;
    }

    public LTDescr setEaseInOutBack()
    {
        mEase = t =>
        {
            float s = kBackOvershoot * 1.525f;
            t *= 2f;
            if (t < 1f)
                return 0.5f * (t * t * ((s + 1f) * t - s));
            t -= 2f;
            return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
        };
        return this;
    }

    internal void callOnUpdate(float value)
    {
        if (mOnUpdate != null)
            mOnUpdate(value);
    }

    // Advances the tween by dt; true once its last pass is done. As in LeanTween, the start values
    // are read when the delay has run out, and the frame where it runs out does not advance.
    internal bool update(float dt)
    {
        if (mDelay > 0f)
        {
            mDelay -= dt;
            return false;
        }
        if (!mInitialized)
        {
            mInitialized = true;
            if (mInit != null)
                mInit();
        }
        mPassed += dt * mDirection;
        bool passDone = mDirection > 0f ? mPassed >= time : mPassed <= 0f;
        float ratio = time > 0f ? Mathf.Clamp01(mPassed / time) : 1f;
        if (mApply != null)
            mApply(mEase(ratio));
        if (!passDone)
            return false;
        if (mLoopType == LoopType.Once || (mLoopCount > 0 && --mLoopCount == 0))
            return true;
        if (mLoopType == LoopType.PingPong)
        {
            mPassed = mDirection > 0f ? time : 0f;
            mDirection = -mDirection;
        }
        else
            mPassed = 0f;
        return false;
    }

    internal void complete()
    {
        if (mOnComplete != null)
            mOnComplete();
    }
}
