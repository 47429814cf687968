// Stands in for Anti-Cheat Toolkit's ObscuredPrefs: stores the plain values through PlayerPrefs (long and double as strings).
using System.Globalization;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);
        public static int GetInt(string key, int defaultValue = 0) => PlayerPrefs.GetInt(key, defaultValue);

        public static void SetLong(string key, long value) => PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
        public static long GetLong(string key) => long.Parse(PlayerPrefs.GetString(key, "0"), CultureInfo.InvariantCulture);

        public static void SetFloat(string key, float value) => PlayerPrefs.SetFloat(key, value);
        public static float GetFloat(string key) => PlayerPrefs.GetFloat(key);

        public static void SetDouble(string key, double value) => PlayerPrefs.SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
        public static double GetDouble(string key) => double.Parse(PlayerPrefs.GetString(key, "0"), CultureInfo.InvariantCulture);

        public static void SetBool(string key, bool value) => PlayerPrefs.SetInt(key, value ? 1 : 0);
        public static bool GetBool(string key, bool defaultValue = false) => PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;

        public static void SetString(string key, string value) => PlayerPrefs.SetString(key, value);
        public static string GetString(string key) => PlayerPrefs.GetString(key);
    }
}
