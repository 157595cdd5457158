using System;
using UnityEngine;

/// <summary>
/// Saved flags and values, kept in PlayerPrefs so they survive a restart.
/// </summary>
public static class DataUtil
{
    // Boss tutorials: only ever switched off, so they start on.
    static readonly string[] onByDefault = { "AttackBossGuide", "BossMoveGuide" };

    public static void Load()
    {
        foreach (string key in onByDefault)
            if (!PlayerPrefs.HasKey(key))
                SetBool(key, true);
    }

    public static bool GetBool(string key)
    {
        return PlayerPrefs.GetInt(key, Array.IndexOf(onByDefault, key) >= 0 ? 1 : 0) == 1;
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key, 0);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key, "");
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }
}
