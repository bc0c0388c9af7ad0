/// <summary>
/// Static relay that lets gameplay code fire sound cues without holding a reference to the audio
/// side. Each method raises its event only when at least one handler is subscribed, so calling it
/// with no listeners does nothing. ToggleTimer passes an on or off flag, and the rest carry no
/// data.
/// </summary>
public static class AudioEventTrigger
{
    public delegate void BoolEvent(bool enabled);

    public delegate void NoArgEvent();

    public static event NoArgEvent OnApplauseTriggered;

    public static event NoArgEvent OnUnlockedBallTriggered;

    public static event NoArgEvent OnBuzzerTriggered;

    /// <summary>
    /// The only event with an argument; handlers receive the flag given to ToggleTimer.
    /// </summary>
    public static event BoolEvent OnTimerTriggered;

    public static event NoArgEvent OnBallOnFireTriggered;

    public static event NoArgEvent OnDunkTriggered;

    public static void Applause()
    {
        if (OnApplauseTriggered != null)
        {
            OnApplauseTriggered();
        }
    }

    public static void UnlockedBall()
    {
        if (OnUnlockedBallTriggered != null)
        {
            OnUnlockedBallTriggered();
        }
    }

    public static void Buzzer()
    {
        if (OnBuzzerTriggered != null)
        {
            OnBuzzerTriggered();
        }
    }

    public static void ToggleTimer(bool enabled)
    {
        if (OnTimerTriggered != null)
        {
            OnTimerTriggered(enabled);
        }
    }

    public static void BallOnFire()
    {
        if (OnBallOnFireTriggered != null)
        {
            OnBallOnFireTriggered();
        }
    }

    public static void Dunk()
    {
        if (OnDunkTriggered != null)
        {
            OnDunkTriggered();
        }
    }
}
