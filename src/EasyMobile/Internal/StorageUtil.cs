using System;
using EasyMobile.Internal;
using UnityEngine;

using Math = EasyMobile.Internal.Math;

namespace EasyMobile.Internal
{
    internal static class StorageUtil
    {
        /// <summary>
        /// Deletes all Data
        /// </summary>
        public static void DeleteAll()
        {
            // Removes every PlayerPrefs key of the app, not only the keys written through this
            // class.
            PlayerPrefs.DeleteAll();
        }

        public static void DeleteKey(string key)
        {
            PlayerPrefs.DeleteKey(key);
        }

        /// <summary>
        /// Return specified float by searching key.
        /// If key does not exist, return default value.
        /// </summary>
        public static float GetFloat(string key, float defaultValue)
        {
            return PlayerPrefs.GetFloat(key, defaultValue);
        }

        /// <summary>
        /// Return specified int by searching key.
        /// If key does not exist, return default value.
        /// </summary>
        public static int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        /// <summary>
        /// Return specified string by searching key.
        /// If key does not exist, return default value.
        /// </summary>
        public static string GetString(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        /// <summary>
        /// Return if key exists in PlayerPref.
        /// </summary>
        public static bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        /// <summary>
        /// Save all data immediately.
        /// </summary>
        public static void Save()
        {
            // PlayerPrefs otherwise writes to disk only on a normal quit, so call this after
            // values that must survive a crash.
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Sets the float.
        /// SIZE: 4
        /// </summary>
        public static void SetFloat(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
        }

        /// <summary>
        /// Sets the int.
        /// SIZE: 4
        /// </summary>
        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        /// <summary>
        /// Sets the string.
        /// SIZE: string.Length * 2
        /// </summary>
        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public static void SetTime(string ppkey, DateTime time)
        {
            // Stored as the decimal text of ToBinary because PlayerPrefs holds only 32-bit ints,
            // floats and strings. ToBinary keeps the DateTimeKind, so GetTime restores a UTC or
            // local time as it was written.
            SetString(ppkey, time.ToBinary().ToString());
        }
        public static DateTime GetTime(string ppkey, DateTime defaultTime)
        {
            long binaryTime;
            // A missing key yields null here and a non-numeric value fails to parse; both return
            // defaultTime instead of throwing.
            if (long.TryParse(GetString(ppkey, null), out binaryTime))
            {
                return DateTime.FromBinary(binaryTime);
            }

            return defaultTime;
        }
    }
}
