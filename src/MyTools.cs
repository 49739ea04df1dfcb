/*
 * Static helpers used across the project: they build and shuffle int arrays, convert strings to
 * int arrays, join lists and arrays into one-line strings, pick random elements, and hash a string
 * together with the device identifier. Every random choice goes through UnityEngine.Random, so
 * results follow its seed and state. The shuffles rearrange the array or list they are given
 * rather than a copy.
 */
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using System;
using System.Security.Cryptography;

using Random = UnityEngine.Random;

/// <summary>
/// Static class for various utilities in the entire project
/// </summary>
public static class MyTools
{
    /// <summary>
    /// Returns the sequence 0 to lenght-1, e.g. 4 gives [0, 1, 2, 3]. A length of 0 gives an empty
    /// array, and a negative length throws.
    /// </summary>
    public static int[] InitializeIntArray(int lenght)
    {
        int[] returnedArray = new int[lenght];
        for (int i = 0; i < returnedArray.Length; i++)
        {
            returnedArray[i] = i;
        }

        return returnedArray;
    }

    /// <summary>
    /// Gives a random permutation of 0 to lenght-1.
    /// </summary>
    public static int[] InitializeIntArrayAndShuffle(int lenght)
    {
        int[] returnedArray = new int[lenght];
        for (int i = 0; i < returnedArray.Length; i++)
        {
            returnedArray[i] = i;
        }
        returnedArray = FYShuffle(returnedArray);

        return returnedArray;
    }

    public static int[] ConvertStringToIntArray(string input)
    {
        char[] arrayOfChars = input.ToCharArray();
        int[] returnedArray = new int[arrayOfChars.Length];

        for (int i = 0; i < arrayOfChars.Length; i++)
        {
            // Char.GetNumericValue gives -1 for a non-numeric character, so "4a2" becomes [4, -1,
            // 2].
            returnedArray[i] = (int)Char.GetNumericValue(arrayOfChars[i]);
        }

        return returnedArray;
    }

    public static int[] ConvertStringArrayToInt(string[] stringArray)
    {
        int[] returnedArray = new int[stringArray.Length];
        for (int j = 0; j < stringArray.Length; j++)
        {
            int temp;
            // An entry that fails to parse stays 0 and is only logged, so a 0 in the result can
            // mean "0" or bad input.
            if (Int32.TryParse(stringArray[j], out temp))
            {
                returnedArray[j] = temp;
            }
            else
            {
                if (UnityEngine.Debug.isDebugBuild) UnityEngine.Debug.LogError("Conversion from string to int failed");
            }
        }

        return returnedArray;
    }

    public static bool IsThisValueInArray(int value, int[] array)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i] == value)
            {
                return true;
            }
        }

        return false;
    }

    public static string PrintIntArray(int[] array)
    {
        string returnedString = string.Empty;
        for (int i = 0; i < array.Length; i++)
        {
            // Every value is followed by a space, the last one included, so [1, 2] gives "1 2 ".
            returnedString += array[i].ToString() + " ";
        }

        return returnedString;
    }

    public static int[] FYShuffle(int[] array)
    {
        // This is the caller's array, not a copy: the shuffle happens in place and the same
        // reference is returned.
        int[] sortingArray = array;

        for (int i = sortingArray.Length - 1; i > 0; i--)
        {
            int temp = sortingArray[i];
            // The int overload of Random.Range excludes its upper bound, so randomIndex runs from
            // 0 to i. An element may stay in place, which keeps every permutation equally likely.
            int randomIndex = Random.Range(0, i + 1);
            sortingArray[i] = sortingArray[randomIndex];
            sortingArray[randomIndex] = temp;
        }

        return sortingArray;
    }

    public static string[] FYShuffle(string[] array)
    {
        string[] sortingArray = array;

        for (int i = sortingArray.Length - 1; i > 0; i--)
        {
            string temp = sortingArray[i];
            int randomIndex = Random.Range(0, i + 1);
            sortingArray[i] = sortingArray[randomIndex];
            sortingArray[randomIndex] = temp;
        }

        return sortingArray;
    }

    /// <summary>
    /// Same Fisher–Yates walk as FYShuffle, for any IList. Lists of 0 or 1 items are left
    /// unchanged.
    /// </summary>
    public static void ShuffleInPlace<T>(this IList<T> list)
    {
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = Random.Range(0, n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    /// <summary>
    /// hashes the string value using device's UDID and returns converted string.
    /// Typically used to crach the password string so that password doesn't go to the server
    /// but instead hash that is unrecognizable if the device uuid changes.
    /// WARNING: THE VALUE CANNOT BE CONVERTED BACK!
    /// The returned value has always the same length.
    /// </summary>
    /// <param name="valueToConvert"></param>
    /// <returns></returns>
    public static string HashFromUDID(string valueToConvert)
    {
        // Appends the device identifier to the input and hashes the UTF-8 bytes with SHA-256. Each
        // of the 32 bytes becomes two lowercase hex digits, giving 64 characters. The same input
        // on another device gives a different string.
        SHA256Managed sha1 = new SHA256Managed();
        StringBuilder sb = new StringBuilder();

        string valueToHash = UnityEngine.SystemInfo.deviceUniqueIdentifier;
        string hashedValue = valueToConvert + valueToHash;

        Byte[] hash = sha1.ComputeHash(Encoding.UTF8.GetBytes(hashedValue), 0, Encoding.UTF8.GetByteCount(hashedValue));
        foreach (Byte b in hash)
            sb.Append(b.ToString("x2"));

        return sb.ToString();
    }

    


    public static string ToOneLineString<T>(this List<T> list, string separator = " | ")
    {
        if (list == null || list.Count == 0)
        {
            return string.Empty;
        }
        else if (list.Count == 1)
        {
            return list[0].ToString();
        }

        StringBuilder sb = new StringBuilder(list[0].ToString());
        sb.Append(separator);

        // The first item goes in before the loop and the last after it, so separators fall only
        // between items: [1, 2, 3] gives "1 | 2 | 3".
        for (int i = 1; i < list.Count - 1; i++)
        {
            sb.Append(list[i]);
            sb.Append(separator);
        }

        sb.Append(list[list.Count - 1]).ToString();

        return sb.ToString();
    }

    public static string ToOneLineString<T>(this T[] array)
    {
        if (array == null || array.Length == 0)
        {
            return string.Empty;
        }
        else if (array.Length == 1)
        {
            return array[0].ToString();
        }

        // Joins like the list overload but with the separator fixed to " | ". A null element
        // throws on ToString unless it is the last one.
        StringBuilder sb = new StringBuilder(array[0].ToString());
        sb.Append(" | ");

        for (int i = 1; i < array.Length - 1; i++)
        {
            sb.Append(array[i].ToString());
            sb.Append(" | ");
        }

        sb.Append(array[array.Length - 1]).ToString();

        return sb.ToString();
    }

    public static T GetRandom<T>(this T[] array)
    {
        // Null or empty input returns default(T) instead of throwing. Otherwise every index is
        // equally likely, since Random.Range excludes array.Length.
        if (array == null)
        {
            return default(T);
        }
        else if (array.Length == 0)
        {
            return default(T);
        }
        else if (array.Length == 1)
        {
            return array[0];
        }

        return array[Random.Range(0, array.Length)];
    }

    public static T GetRandom<T>(this List<T> list)
    {
        // List version with the same rules for null, empty and single-element input.
        if (list == null)
        {
            return default(T);
        }
        else if (list.Count == 0)
        {
            return default(T);
        }
        else if (list.Count == 1)
        {
            return list[0];
        }

        return list[Random.Range(0, list.Count)];
    }    
}
