/*
 * A countdown that a caller runs as a coroutine through TickHandler. It fires the start callback,
 * then the tick callback every timestep with the seconds left until the target Unix timestamp, and
 * finally the finish callback. Any callback left null is skipped.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace TeltaVio.Utilities
{
    public class Countdown
    {
        private double             mTargetTimestamp;
        private float              mTimestep;
        private UnityAction        mStartEvent;
        private UnityAction<double> mTickEvent;
        private UnityAction        mFinishEvent;

        public Countdown(double targetTimestamp, float timestep = 1, UnityAction startEvent = null, UnityAction<double> tickEvent = null, UnityAction finishEvent = null)
        {
            mTargetTimestamp = targetTimestamp;
            mTimestep        = timestep;
            mStartEvent      = startEvent;
            mTickEvent       = tickEvent;
            mFinishEvent     = finishEvent;
        }

        public IEnumerator TickHandler()
        {
            if (mStartEvent != null)
            {
                mStartEvent();
            }

            // If the target has already passed, the start and finish callbacks fire with no tick
            // in between.
            double delta = mTargetTimestamp - PRUtils.GetUnixTimestamp();
            while (delta > 0)
            {
                if (mTickEvent != null)
                {
                    mTickEvent(delta);
                }

                // Real-time waits keep ticking when Time.timeScale is 0.
                yield return new WaitForSecondsRealtime(mTimestep);
                // Remaining time is recomputed from the clock on each pass, so wait overshoot does
                // not add up.
                delta = mTargetTimestamp - PRUtils.GetUnixTimestamp();
            }

            if (mFinishEvent != null)
            {
                mFinishEvent();
            }
        }
    }
}
