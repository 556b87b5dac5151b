using UnityEngine;

/// <summary>
/// The menu's store for career cash, car unlocks, upgrade levels and purchase flags. Values are
/// kept in PlayerPrefs under the same keys.
/// </summary>
public static class CryptoManager
{
    public static int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key, 0);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }
}
