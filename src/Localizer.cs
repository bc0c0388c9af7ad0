/*
 * Loads key-value strings for a language from a JSON text asset under Resources/Strings and serves
 * them through a lazily created shared instance. The constructor first tries the current locale,
 * which is the system language name at that point because no locale is stored yet. On any failure
 * it falls back to English. Lookups return the key itself, with a warning, when no string matches.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

[Serializable]
public class LocalizationString
{
    public string key;
    public string value;
}

public class Localizer
{
    private static Localizer mShared = null;

    private string mLocale;
    private Dictionary<string, string> mStrings = new Dictionary<string, string>();

    private Localizer()
    {
        try
        {
            // A missing asset and a duplicate key (Dictionary.Add throws) both land in the catch.
            // If the English asset fails too, the exception leaves the constructor.
            LoadStrings(CurrentLocale);
        }
        catch
        {
            string defaultLanguageName = "English";
            SetLocaleSetting(defaultLanguageName);
            LoadStrings(defaultLanguageName);
        }
    }

    public static Localizer Shared
    {
        get
        {
            if (mShared == null)
            {
                mShared = new Localizer();
            }

            return mShared;
        }
    }

    public string CurrentLocale
    {
        get
        {
            string locale = GetLocaleSetting();
            if (locale != null && locale.Length > 0)
                return locale;
            // This is a SystemLanguage enum name such as French, which LoadStrings turns into the
            // asset path Strings/French.
            return Application.systemLanguage.ToString();
        }
    }

    public CultureInfo CurrentCultureInfo
    {
        get
        {
            CultureInfo cultureInfo = PRUtils.GetCultureInfoFromSystemLanguageName(CurrentLocale);
            return CultureInfo.CreateSpecificCulture(cultureInfo.Name);
        }
    }

    public static string String(string key)
    {
        return Shared.Localize(key);
    }

    public string Localize(string key)
    {
        if (mStrings.ContainsKey(key))
        {
            return mStrings[key];
        }
        else
        {
            Debug.LogWarningFormat("String with key '{0}' cannot be localized for '{1}' locale.", key, CurrentLocale);
            return key;
        }
    }

    private string GetLocaleSetting()
    {
        return mLocale;
    }

    private void SetLocaleSetting(string locale)
    {
        mLocale = locale;
    }

    private void LoadStrings(string locale)
    {
        // Cleared first so no strings from an earlier locale survive a reload.
        mStrings.Clear();

        var file = Resources.Load<TextAsset>("Strings/" + locale);
        if (file == null)
        {
            throw new FileNotFoundException("File not found for locale '" + locale + "'.");
        }

        LocalizationData data = JsonUtility.FromJson<LocalizationData>(file.text);
        foreach (var item in data.strings)
        {
            mStrings.Add(item.key, item.value);
        }

        // The locale is recorded only after every string has loaded.
        SetLocaleSetting(locale);
    }
}
