/*
 * Puts the game's key-value storage on Unity's PlayerPrefs. Ints and strings pass straight
 * through, and the bool and double encodings sit on top of them. The setters change the prefs only
 * in memory until Save writes them to disk, so Player calls Save after the writes it needs to
 * keep.
 */
using System.Globalization;
using UnityEngine;

/// <summary>
/// IDataStorage over PlayerPrefs. Bools are kept as 1 or 0, doubles as invariant round-trip
/// strings, since PlayerPrefs has neither type.
/// </summary>
internal class PlayerPrefsStorage : IDataStorage
{
    public bool Has(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public void Save()
    {
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A missing key gives 0, as PlayerPrefs does.
    /// </summary>
    public int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key);
    }

    public int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public bool GetBool(string key)
    {
        return GetBool(key, false);
    }

    public bool GetBool(string key, bool defaultValue)
    {
        // The default goes through the same 1/0 encoding, so a missing key returns it unchanged,
        // and any stored non-zero int reads as true.
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
    }

    public void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public string GetString(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public string GetString(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public double GetDouble(string key)
    {
        return GetDouble(key, 0d);
    }

    public double GetDouble(string key, double defaultValue)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return defaultValue;
        }

        // A key that is present must hold a string written by SetDouble, because text that is not
        // a number makes double.Parse throw.
        return double.Parse(PlayerPrefs.GetString(key), CultureInfo.InvariantCulture);
    }

    public void SetDouble(string key, double value)
    {
        PlayerPrefs.SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
    }
}
