/*
 * Runs Countdown coroutines under string keys and keeps at most one running per key. Starting a
 * key first stops any countdown already under it.
 */
using System.Collections.Generic;
using TeltaVio.Utilities;
using UnityEngine;

public class TimerManager : Singleton<TimerManager>
{
    /// <summary>
    /// Both maps share keys, and StartCountdown fills them together.
    /// </summary>
    private Dictionary<string, Countdown> mCountdowns;
    private Dictionary<string, Coroutine> mCoroutines;

    void Awake()
    {
        mCountdowns = new Dictionary<string, Countdown>();
        mCoroutines = new Dictionary<string, Coroutine>();
    }

    public void StartCountdown(Countdown countdown, string key)
    {
        StopCountdown(key);

        mCountdowns[key] = countdown;
        mCoroutines[key] = StartCoroutine(countdown.TickHandler());
    }

    public void StopCountdown(string key)
    {
        // An unknown key does nothing here. Both entries are removed so the key can be reused.
        Coroutine coroutine;
        if (mCoroutines.TryGetValue(key, out coroutine))
        {
            StopCoroutine(coroutine);
            mCoroutines.Remove(key);
        }

        Countdown countdown;
        if (mCountdowns.TryGetValue(key, out countdown))
        {
            mCountdowns.Remove(key);
        }
    }
}
