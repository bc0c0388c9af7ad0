using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Small helpers over time, input and locale.
/// </summary>
public static class PRUtils
{
    /// <summary>
    /// Seconds elapsed since 1970-01-01 00:00:00 UTC, with their fraction.
    /// </summary>
    public static double GetUnixTimestamp()
    {
        return (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }

    /// <summary>
    /// True when the current touch (or, without touch, the mouse) is over a UI element.
    /// </summary>
    public static bool DetectUIClick()
    {
        if (EventSystem.current == null)
            return false;

        if (Input.touchCount > 0)
            return EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);

        return EventSystem.current.IsPointerOverGameObject();
    }

    /// <summary>
    /// The whole month of December, on the device's local date.
    /// </summary>
    public static bool IsChristmasTime()
    {
        return DateTime.Now.Month == 12;
    }

    /// <summary>
    /// Maps a SystemLanguage name, e.g. "French", to the neutral culture of that English name,
    /// e.g. "fr". A name without a matching culture gives English.
    /// </summary>
    public static CultureInfo GetCultureInfoFromSystemLanguageName(string languageName)
    {
        foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.NeutralCultures))
        {
            if (culture.EnglishName == languageName)
                return culture;
        }

        return new CultureInfo("en");
    }
}
