/*
 * Stores settings in PlayerPrefs. Objects are saved as JSON strings, while strings and ints are
 * written directly and bools as 1 or 0. Missing keys read as null, an empty string, false or 0.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace Race
{
    public static class PlayerPrefsHelper
    {
        public static T Get<T>(string key) where T : class
        {
            T t = null;
            string value = PlayerPrefs.GetString(key);
            // PlayerPrefs returns an empty string for a missing key, so Get returns null rather
            // than deserializing it.
            if (!string.IsNullOrEmpty(value))
            {
                t = JsonConvert.DeserializeObject<T>(value);
            }
            return t;
        }

        public static bool Save<T>(string key, T t)
        {
            if (string.IsNullOrEmpty(key) || t == null)
            {
                return false;
            }
            // The old value is removed before serializing. If the JSON comes out empty, the key
            // ends up absent and false is returned.
            if (PlayerPrefs.HasKey(key))
            {
                PlayerPrefs.DeleteKey(key);
            }
            string value = JsonConvert.SerializeObject(t);
            if (!string.IsNullOrEmpty(value))
            {
                PlayerPrefs.SetString(key, value);
                return true;
            }
            return false;
        }

        public static void DeleteAll()
        {
            PlayerPrefs.DeleteAll();
        }

        public static void Delete(string key)
        {
            PlayerPrefs.DeleteKey(key);
        }

        public static void SaveString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public static string GetString(string key)
        {
            return PlayerPrefs.GetString(key);
        }

        public static void SaveBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public static bool GetBool(string key)
        {
            // Only a stored 1 counts as true; a missing key reads as 0 and therefore false.
            return PlayerPrefs.GetInt(key) == 1 ? true : false;
        }

        public static void SaveInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static int GetInt(string key)
        {
            return PlayerPrefs.GetInt(key);
        }
    }
}
