/*
 * Thin wrappers over PlayerPrefs keyed by string. The default is returned when a key was never
 * set, and bool reads treat any non-zero integer as true.
 */
using UnityEngine;

namespace Assets.Scripts.System.Security
{
    // The saved game values, in PlayerPrefs; a bool is stored as 0 or 1.
    public static class JEDataAccess
    {
        public static bool GetBool(string key, bool defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }
    }
}
