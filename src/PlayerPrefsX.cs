/*
 * Stores arrays and Vector3 values in PlayerPrefs as single strings, joining elements with a
 * separator and splitting them back on read. Bool, int and float arrays use '|'. String arrays use
 * a caller-given separator, or a newline by default. Setters refuse empty arrays and return false.
 * Getters return an empty array, or a filled default array, when the key is absent. A Vector3 is
 * stored as a three-element float array.
 */
using System;
using System.Text;
using UnityEngine;

/// <summary>
/// 对 PlayerPrefs 的封装储存
/// </summary>
public static class PlayerPrefsX
{
    /// <summary>
    /// 储存Vector3
    /// </summary>
    /// <param name="key"></param>
    /// <param name="vector"></param>
    /// <returns></returns>
    public static bool SetVector3(string key, Vector3 vector)
    {
        return SetFloatArray(key, new float[] { vector.x, vector.y, vector.z });
    }

    /// <summary>
    /// 获得Vector3V
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static Vector3 GetVector3(string key)
    {
        float[] tempVectors = GetFloatArray(key);
        // A missing key or an array shorter than three gives Vector3.zero; extra elements are
        // ignored.
        if (tempVectors.Length < 3)
        {
            return Vector3.zero;
        }
        return new Vector3(tempVectors[0], tempVectors[1], tempVectors[2]);
    }

    /// <summary>
    /// 储存Bool数组
    /// </summary>
    /// <param name="key"></param>
    /// <param name="boolArray"></param>
    /// <returns></returns>
    public static bool SetBoolArray(string key, params bool[] boolArray)
    {
        // Empty input returns false without writing, so any previous value under the key stays.
        if (boolArray.Length == 0) return false;
        StringBuilder stringBuilder = new StringBuilder();
        // Every element but the last is followed by '|', so three values are stored as
        // "True|False|True".
        for (int i = 0; i < boolArray.Length - 1; i++)
        {
            stringBuilder.Append(boolArray[i]).Append("|");
        }
        stringBuilder.Append(boolArray[boolArray.Length - 1]);
        // A failure in PlayerPrefs.SetString is reported as false instead of an exception, in this
        // and the other setters.
        try
        {
            PlayerPrefs.SetString(key, stringBuilder.ToString());
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 获得Bool数组
    /// </summary> 
    /// <param name="key"></param>
    /// <returns></returns>
    public static bool[] GetBoolArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            // "|"[0] is the char '|'. Convert.ToBoolean accepts only "True" or "False" in any
            // case, so any other part throws FormatException.
            string[] stringArray = PlayerPrefs.GetString(key).Split("|"[0]);
            bool[] boolArray = new bool[stringArray.Length];
            for (int i = 0; i < stringArray.Length; i++)
            {
                boolArray[i] = Convert.ToBoolean(stringArray[i]);
            }
            return boolArray;
        }
        return new bool[0];
    }

    /// <summary>
    /// 获得Bool数组，当数组不存在时设置默认值
    /// </summary>
    /// <param name="key"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
    public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize)
    {
        // The default array is only returned, not written, so the key stays absent until a setter
        // runs. A negative defaultSize throws. The int and float overloads work the same way.
        if (PlayerPrefs.HasKey(key))
        {
            return GetBoolArray(key);
        }
        else
        {
            var boolArray = new bool[defaultSize];
            for (int i = 0; i < defaultSize; i++)
            {
                boolArray[i] = defaultValue;
            }
            return boolArray;
        }
    }

    /// <summary>
    /// 储存Int数组
    /// </summary>
    /// <param name="key"></param>
    /// <param name="intArray"></param>
    /// <returns></returns>
    public static bool SetIntArray(string key, params int[] intArray)
    {
        if (intArray.Length == 0) return false;
        StringBuilder stringBuilder = new StringBuilder();
        // Ints use the same layout as bools, for example "1|2|3".
        for (int i = 0; i < intArray.Length - 1; i++)
        {
            stringBuilder.Append(intArray[i]).Append("|");
        }
        stringBuilder.Append(intArray[intArray.Length - 1]);
        try
        {
            PlayerPrefs.SetString(key, stringBuilder.ToString());
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 获得Int数组
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static int[] GetIntArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string[] stringArray = PlayerPrefs.GetString(key).Split("|"[0]);
            int[] intArray = new int[stringArray.Length];
            for (int i = 0; i < stringArray.Length; i++)
            {
                // Convert.ToInt32 throws on a part that is not numeric or does not fit in an int.
                intArray[i] = Convert.ToInt32(stringArray[i]);
            }
            return intArray;
        }
        return new int[0];
    }

    /// <summary>
    /// 获得Int数组，当数组不存在时设置默认值
    /// </summary>
    /// <param name="key"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
    public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return GetIntArray(key);
        }
        else
        {
            var intArray = new int[defaultSize];
            for (int i = 0; i < defaultSize; i++)
            {
                intArray[i] = defaultValue;
            }
            return intArray;
        }
    }

    /// <summary>
    /// 储存Float数组
    /// </summary>
    public static bool SetFloatArray(string key, params float[] floatArray)
    {
        if (floatArray.Length == 0) return false;
        StringBuilder stringBuilder = new StringBuilder();
        for (int i = 0; i < floatArray.Length - 1; i++)
        {
            // Floats are written with the current culture, so a comma decimal separator stores 1.5
            // as "1,5". Convert.ToSingle on read also uses the current culture, so values read
            // back correctly only under the same culture.
            stringBuilder.Append(floatArray[i]).Append("|");
        }
        stringBuilder.Append(floatArray[floatArray.Length - 1]);
        try
        {
            PlayerPrefs.SetString(key, stringBuilder.ToString());
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 获得Float数组
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static float[] GetFloatArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string[] stringArray = PlayerPrefs.GetString(key).Split("|"[0]);
            float[] floatArray = new float[stringArray.Length];
            for (int i = 0; i < stringArray.Length; i++)
            {
                floatArray[i] = Convert.ToSingle(stringArray[i]);
            }
            return floatArray;
        }
        return new float[0];
    }

    /// <summary>
    /// 获得Float数组，当数组不存在时设置默认值
    /// </summary>
    /// <param name="key"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
    public static float[] GetFloatArray(string key, float defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return GetFloatArray(key);
        }
        else
        {
            var floatArray = new float[defaultSize];
            for (int i = 0; i < defaultSize; i++)
            {
                floatArray[i] = defaultValue;
            }
            return floatArray;
        }
    }

    /// <summary>
    /// 储存String数组
    /// </summary>
    /// <param name="key"></param>
    /// <param name="separator">分割符，例如:"|"</param>
    /// <param name="stringArray"></param>
    /// <returns></returns>
    public static bool SetStringArray(string key, char separator, params string[] stringArray)
    {
        if (stringArray.Length == 0) return false;

        try
        {
            // string.Join places the separator only between elements. An element that contains the
            // separator itself splits into extra elements on read.
            PlayerPrefs.SetString(key, string.Join(separator.ToString(), stringArray));
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 储存String数组
    /// </summary>
    /// <param name="key"></param>
    /// <param name="stringArray"></param>
    /// <returns></returns>
    public static bool SetStringArray(string key, params string[] stringArray)
    {
        // Newline is the default separator, which matches the single-argument GetStringArray.
        if (!SetStringArray(key, "\n"[0], stringArray))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 获得String数组
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static string[] GetStringArray(string key, char separator)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetString(key).Split(separator);
        }
        return new string[0];
    }

    /// <summary>
    /// 获得String数组
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static string[] GetStringArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetString(key).Split("\n"[0]);
        }
        return new string[0];
    }

    /// <summary>
    /// 获得String数组，当数组不存在时设置默认值
    /// </summary>
    /// <param name="key"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
    public static string[] GetStringArray(string key, char separator, string defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetString(key).Split(separator);
        }
        else
        {
            var stringArray = new string[defaultSize];
            for (int i = 0; i < defaultSize; i++)
            {
                stringArray[i] = defaultValue;
            }
            return stringArray;
        }
    }

    /// <summary>
    /// 获得String数组，当数组不存在时设置默认值
    /// </summary>
    /// <param name="key"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
    public static string[] GetStringArray(string key, string defaultValue, int defaultSize)
    {
        // This delegates with a newline separator, pairing it with the newline setter.
        return GetStringArray(key, "\n"[0], defaultValue, defaultSize);
    }
}
