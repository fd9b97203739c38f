// Stand-in for the Anti-Cheat Toolkit's ObscuredPrefs: values kept in PlayerPrefs under the same keys, unencrypted.
using System;
using System.Globalization;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(key, defaultValue); }

        public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }
        public static float GetFloat(string key, float defaultValue = 0f) { return PlayerPrefs.GetFloat(key, defaultValue); }

        public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
        public static string GetString(string key, string defaultValue = "") { return PlayerPrefs.GetString(key, defaultValue); }

        // bool as int 0/1.
        public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
        public static bool GetBool(string key, bool defaultValue = false) { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0; }

        // long as its invariant decimal string.
        public static void SetLong(string key, long value) { PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture)); }

        public static long GetLong(string key, long defaultValue = 0)
        {
            long value;
            return long.TryParse(PlayerPrefs.GetString(key, ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        // Vector3 and Quaternion as one string of invariant floats, separated by '|'.
        public static void SetVector3(string key, Vector3 value) { SetFloats(key, value.x, value.y, value.z); }

        public static Vector3 GetVector3(string key)
        {
            float[] f = GetFloats(key, 3);
            return f == null ? Vector3.zero : new Vector3(f[0], f[1], f[2]);
        }

        public static void SetQuaternion(string key, Quaternion value) { SetFloats(key, value.x, value.y, value.z, value.w); }

        public static Quaternion GetQuaternion(string key)
        {
            float[] f = GetFloats(key, 4);
            return f == null ? Quaternion.identity : new Quaternion(f[0], f[1], f[2], f[3]);
        }

        static void SetFloats(string key, params float[] values)
        {
            PlayerPrefs.SetString(key, string.Join("|", Array.ConvertAll(values, v => v.ToString("R", CultureInfo.InvariantCulture))));
        }

        // Null when the key is missing or does not hold count floats.
        static float[] GetFloats(string key, int count)
        {
            string[] parts = PlayerPrefs.GetString(key, "").Split('|');
            if (parts.Length != count)
                return null;
            float[] values = new float[count];
            for (int i = 0; i < count; i++)
                if (!float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]))
                    return null;
            return values;
        }
    }
}
