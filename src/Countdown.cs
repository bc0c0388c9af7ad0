/*
 * Runs a countdown toward a target timestamp as a Unity coroutine. TickHandler fires the start
 * callback, then repeatedly reports the remaining delta and waits one timestep until the target
 * passes, then fires the finish callback. Nothing runs until a caller iterates the enumerator, for
 * example through StartCoroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class Countdown
{
    double mTargetTimestamp;
    float mTimestep;
    UnityAction mStartEvent;
    UnityAction<double> mTickEvent;
    UnityAction mFinishEvent;

    public Countdown(double targetTimestamp, float timestep = 1f, UnityAction startEvent = null, UnityAction<double> tickEvent = null, UnityAction finishEvent = null) {
        mTargetTimestamp = targetTimestamp;
        mTimestep = timestep;
        mStartEvent = startEvent;
        mTickEvent = tickEvent;
        mFinishEvent = finishEvent;
    }

    public IEnumerator TickHandler() {
        if (mStartEvent != null)
            mStartEvent();

        double delta = mTargetTimestamp - PRUtils.GetUnixTimestamp();
        // If the target has already passed, no tick fires, but start and finish still do.
        while(delta > 0) {
            if (mTickEvent != null)
                mTickEvent(delta);
            // Realtime waiting ignores Time.timeScale, so the countdown keeps going while the game
            // is paused.
            yield return new WaitForSecondsRealtime(mTimestep);

            delta = mTargetTimestamp - PRUtils.GetUnixTimestamp();
        }

        if (mFinishEvent != null)
            mFinishEvent();
    }
}
