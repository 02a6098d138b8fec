// Stand-in for the community script PlayerPrefsX (not part of Unity): int arrays kept as one
// comma-separated PlayerPrefs string. Only what the game's scripts call.
using System;
using UnityEngine;

public static class PlayerPrefsX
{
    /// <summary>A missing key gives an empty array.</summary>
    public static int[] GetIntArray(string key)
    {
        string value = PlayerPrefs.GetString(key);
        return value.Length == 0 ? new int[0] : Array.ConvertAll(value.Split(','), int.Parse);
    }

    public static bool SetIntArray(string key, int[] intArray)
    {
        PlayerPrefs.SetString(key, string.Join(",", intArray));
        return true;
    }
}
