/*
 * Each Set method turns an array into one string and stores it under the key with
 * PlayerPrefs.SetString, and the matching Get reads it back with an empty default and rebuilds the
 * array. Numbers are written and parsed with the invariant culture, so the stored text does not
 * change with the device's locale. A null array is stored the same way as an empty one.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Arrays kept in one PlayerPrefs string each. A key that was never saved reads as an empty
/// array, never null.
/// Stored text: ints as "3,-1,40"; bools as one '1' or '0' per entry; strings as each entry's
/// length, a colon and the entry itself ("2:ab0:3:xyz" is "ab", "", "xyz").
/// </summary>
public static class SaveUtilty
{
    public static void SetIntArray(string key, int[] values)
    {
        StringBuilder text = new StringBuilder();
        if (values != null)
        {
            for (int i = 0; i < values.Length; i++)
            {
                // The comma goes before every entry except the first, so no trailing comma is
                // written and Split gives back exactly Length parts.
                if (i > 0)
                {
                    text.Append(',');
                }
                text.Append(values[i].ToString(CultureInfo.InvariantCulture));
            }
        }
        PlayerPrefs.SetString(key, text.ToString());
    }

    public static int[] GetIntArray(string key)
    {
        string text = PlayerPrefs.GetString(key, "");
        // An empty or null array was saved as "", so both read back as a zero-length array rather
        // than as one entry parsed from "".
        if (string.IsNullOrEmpty(text))
        {
            return new int[0];
        }
        string[] parts = text.Split(',');
        int[] values = new int[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            // int.Parse throws a FormatException on a part that is not a number, such as text
            // written by another Set method.
            values[i] = int.Parse(parts[i], CultureInfo.InvariantCulture);
        }
        return values;
    }

    public static void SetBoolArray(string key, bool[] values)
    {
        StringBuilder text = new StringBuilder();
        if (values != null)
        {
            for (int i = 0; i < values.Length; i++)
            {
                text.Append(values[i] ? '1' : '0');
            }
        }
        PlayerPrefs.SetString(key, text.ToString());
    }

    public static bool[] GetBoolArray(string key)
    {
        string text = PlayerPrefs.GetString(key, "");
        if (string.IsNullOrEmpty(text))
        {
            return new bool[0];
        }
        // One entry per character: "101" gives true, false, true, and any character other than '1'
        // reads as false.
        bool[] values = new bool[text.Length];
        for (int i = 0; i < text.Length; i++)
        {
            values[i] = text[i] == '1';
        }
        return values;
    }

    public static void SetStringArray(string key, string[] values)
    {
        StringBuilder text = new StringBuilder();
        if (values != null)
        {
            for (int i = 0; i < values.Length; i++)
            {
                // A null entry is written with length 0, so it reads back as "" and not as null.
                string value = values[i] ?? "";
                // The length prefix lets an entry hold commas or colons: "3:a:b" is the one entry
                // "a:b", because the reader takes exactly 3 characters after the first colon.
                text.Append(value.Length.ToString(CultureInfo.InvariantCulture));
                text.Append(':');
                text.Append(value);
            }
        }
        PlayerPrefs.SetString(key, text.ToString());
    }

    public static string[] GetStringArray(string key)
    {
        string text = PlayerPrefs.GetString(key, "");
        List<string> values = new List<string>();
        if (string.IsNullOrEmpty(text))
        {
            return values.ToArray();
        }
        int pos = 0;
        while (pos < text.Length)
        {
            // Trace of "2:ab0:": pos 0, colon 1, length 2, entry "ab", pos 4; then colon 5, length
            // 0, entry "", pos 6, which ends the loop.
            int colon = text.IndexOf(':', pos);
            int length = int.Parse(text.Substring(pos, colon - pos), CultureInfo.InvariantCulture);
            values.Add(text.Substring(colon + 1, length));
            pos = colon + 1 + length;
        }
        return values.ToArray();
    }
}
