using UnityEngine;

/// <summary>
/// Wraps the Android system vibrator service through JNI.
/// </summary>
public static class Vibration
{
    /* AndroidPlayer */
    public static AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    /// <summary>
    /// These static fields are set on first use of the class, so it must only be touched on
    /// Android; on other platforms the Java calls have no class to reach.
    /// </summary>
    public static AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    public static AndroidJavaObject vibrator = currentActivity.Call<AndroidJavaObject>("getSystemService", "vibrator");

    /// <summary>
    /// Returns true if vibrator is available.
    /// </summary>
    public static bool IsAvailable()
    {
        // Reports true without checking the device.
        return true;
    }

    /// <summary>
    /// Vibrate.
    /// </summary>
    public static void Vibrate()
    {
        // The Java vibrator has no vibrate() without arguments, so the engine's default
        // vibration is used.
        Handheld.Vibrate();
    }

    /// <summary>
    /// Vibrate for the given number of milliseconds.
    /// </summary>
    public static void Vibrate(long milliseconds)
    {
        vibrator.Call("vibrate", milliseconds);
    }

    /// <summary>
    /// Vibrate with a given pattern.
    /// </summary>
    public static void Vibrate(long[] pattern, int repeat)
    {
        // The pattern alternates off and on durations in milliseconds; repeat is the index to loop
        // from, or -1 to play once.
        vibrator.Call("vibrate", pattern, repeat);
    }

    /// <summary>
    /// Cancel a Vibrate.
    /// </summary>
    public static void Cancel()
    {
        vibrator.Call("cancel");
    }
}
