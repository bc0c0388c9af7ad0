// Stand-in for LeanTween's LTSeq (the library is not to be had here): each appended tween or call
// starts when everything appended before it has run.
using System;

public class LTSeq
{
    private float mTotalDelay;

    public LTSeq append(LTDescr tween)
    {
        tween.setDelay(mTotalDelay);
        mTotalDelay += tween.time;
        return this;
    }

    public LTSeq append(Action callback)
    {
        return append(LeanTween.delayedCall(0f, callback));
    }
}
