// Stands in for NGUI's Localization: a small working replacement of the members src/ uses, written from its callers.
// The chosen language is kept in PlayerPrefs "Language" as NGUI does; Reload drops the cached choice and reads it again.
using UnityEngine;

public static class Localization
{
    static string mLanguage;

    public static string language
    {
        get { if (string.IsNullOrEmpty(mLanguage)) mLanguage = PlayerPrefs.GetString("Language", "English"); return mLanguage; }
        set { if (mLanguage != value) { mLanguage = value; PlayerPrefs.SetString("Language", value); } }
    }

    public static void Reload() { mLanguage = null; }
}
