/*
 * Thin wrappers over Unity PlayerPrefs string storage; a key that was never saved reads back as an
 * empty string.
 */
using UnityEngine;

/// <summary>
/// 存在本机的数据 (账号, 密码, 游客号...)
/// </summary>
public static class LocalData
{
    public static string GetData(string key)
    {
        return PlayerPrefs.GetString(key, string.Empty);
    }

    public static void SaveData(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }
}
