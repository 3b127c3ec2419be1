/*
 * Stores int arrays in PlayerPrefs as comma-separated strings and parses them back.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Zaltanix.Utils
{
    public static class PlayerPrefsX
    {
        public static void SetIntArray(string key, int[] intArray)
        {
            // [1,2,3] is stored as "1,2,3", and an empty array as an empty string.
            PlayerPrefs.SetString(key, string.Join(",", intArray));
        }

        public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
        {
            if (!PlayerPrefs.HasKey(key))
            {
                // A missing key yields defaultSize copies of defaultValue, for example 0 and 3
                // give [0,0,0].
                return Enumerable.Repeat(defaultValue, defaultSize).ToArray();
            }

            string value = PlayerPrefs.GetString(key);
            if (value.Length == 0)
            {
                // Returns an empty array here, so a stored empty array stays distinct from a
                // missing key.
                return new int[0];
            }

            // Any non-numeric piece makes int.Parse throw a FormatException.
            return value.Split(',').Select(int.Parse).ToArray();
        }
    }
}
