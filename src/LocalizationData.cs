/*
 * A serializable wrapper around an array of LocalizationString entries.
 */
using System;

[Serializable]
public class LocalizationData {
    public LocalizationString[] strings;
}
