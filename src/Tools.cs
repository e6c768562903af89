/*
 * Static helpers for a Unity client. They cover format checks by regular expression, bit flags in
 * an int, MD5 hex digests of strings, streams and files, and array merging. They also provide
 * random picks through Global.Srand, layer setting down a hierarchy, hex colour parsing, network
 * reachability and time scale control. No method keeps state between calls.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Text;
using System.Globalization;
using System.Linq;

public static class Tools
{
    /// <summary>
    /// 获取设备类型
    /// </summary>
    /// <returns></returns>
    public static string GetPlatformDefines()
    {
        // Returns this constant whatever platform the code runs on.
        return "Windows";
    }

    /// <summary>
    /// 邮箱验证
    /// </summary>
    public static bool IsEmailValid(string strEmail)
    {
        // Accepts a local part of word characters, dots and hyphens. After the @ comes either a
        // bracketed prefix of three dotted 1-3 digit numbers or a run of dotted labels, ending in
        // 2 to 4 letters or 1 to 3 digits.
        return Regex.IsMatch(strEmail, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
    }

    /// <summary>
    /// 电话验证
    /// </summary>
    public static bool IsPhoneNumberValid(string strPhoneNumber)
    {
        // Requires eleven digits: a leading 1, a second digit from 3 to 9, then nine more.
        // "13912345678" matches; "12912345678" does not.
        Regex _re = new Regex(@"^1[3456789]\d{9}$");
        return _re.IsMatch(strPhoneNumber);
    }

    #region SomeBit
    /// <summary>
    /// 获取某个标识位
    /// </summary>
    public static int GetIntSomeBit(int src, int index)
    {
        // Yields 0 or 1. With src 6 (binary 110), index 1 gives 1 and index 0 gives 0.
        int ret = (src >> index) & 1;
        return ret;
    }

    /// <summary>
    /// 设置标识位
    /// </summary>
    public static int SetIntSomeBit(ref int src, int index, bool flag)
    {

        // Writes the result back through ref and also returns it. Setting index 1 on 5 gives 7;
        // clearing it on 7 gives 5.
        if (!flag)
        {
            int mask = ~(1 << index);
            return src &= mask;
        }
        else
        {
            int mask = 1 << index;
            return src |= mask;
        }
    }

    #endregion

    /// <summary>
    /// 获取字符串的MD5
    /// </summary>
    public static string GetStringMd5(string stringMessage)
    {
        string result = null;

        MD5 iMD5 = new MD5CryptoServiceProvider();

        byte[] byteArray = Encoding.UTF8.GetBytes(stringMessage);

        byte[] resultByte = iMD5.ComputeHash(byteArray);
        // BitConverter produces pairs like "AB-CD-..."; removing the dashes and lowering the case
        // yields 32 lowercase hex characters.
        result = BitConverter.ToString(resultByte);
        result = result.Replace("-", string.Empty);
        result = result.ToLower();

        return result;

    }

    /// <summary>
    /// 合并两个数组
    /// </summary>
    public static object[] MergerArray(object[] first, object[] second)
    {
        // When either input is null, the other array is returned itself rather than copied; if
        // both are null, the result is null.
        if (first == null)
        {
            return second;
        }

        if (second == null)
        {
            return first;
        }

        object[] mergerArray = new object[first.Length + second.Length];
        first.CopyTo(mergerArray, 0);
        second.CopyTo(mergerArray, first.Length);

        return mergerArray;
    }

    /// <summary>
    /// 得到不重复的N个随机数
    /// </summary>
    /// <param name="start">起使值</param>
    /// <param name="end">结束值</param>
    /// <param name="n">随机数个数</param>
    public static int[] GetNoRepeatRandom(int start, int end, int n)
    {
        // Returns null for a non-positive count, a reversed range, or a count larger than the
        // inclusive range size end - start + 1.
        if (n <= 0 || start > end)
        {
            return null;
        }

        int length = end - start + 1;
        if (n > length)
        {
            return null;
        }

        int[] sourceArray = new int[length];
        for (int i = start; i < start + length; i++)
        {
            sourceArray[i - start] = i;
        }

        int[] resultArray = new int[n];
        int index;
        for (int i = 0; i < resultArray.Length; i++)
        {
            // Partial shuffle: the post-decrement picks an index below the current pool size, then
            // the pool shrinks and its last value fills the used slot. For 3..5 with n 2, the pool
            // is [3,4,5]; picking index 1 returns 4 and leaves [3,5], so the next pick is 3 or 5.
            index = Global.Srand.Next() % length--;
            resultArray[i] = sourceArray[index];
            sourceArray[index] = sourceArray[length];
        }
        return resultArray;
    }

    /// <summary>
    /// 设置层级
    /// </summary>
    public static void SetLayer(GameObject go, int layer, bool includeChild = true)
    {
        go.layer = layer;

        if (includeChild)
        {
            Transform trans = go.transform;
            for (int i = 0, imax = trans.childCount; i < imax; ++i)
            {
                // Recursive calls use the default includeChild, so every descendant gets the
                // layer, not just the direct children.
                SetLayer(trans.GetChild(i).gameObject, layer);
            }
        }
    }

    /// <summary>
    /// 将List<>转换为字符串
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="l"></param>
    /// <returns></returns>
    public static string ListToString<T>(List<T> l)
    {
        if (l == null)
        {
            return string.Empty;
        }

        string str = string.Empty;
        int n = l.Count;
        for (int i = 0; i < n; ++i)
        {
            str = StringUtils.LinkText(str, l[i].ToString(), "\r\n");
        }
        return str;
    }

    /// <summary>
    /// 获取某个范围内的数值
    /// </summary>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <returns></returns>
    public static int GetRandom(int min, int max)
    {
        return Global.Srand.Next(min, max);
    }

    /// <summary>
    /// 获取某个范围内的浮点数值
    /// </summary>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <returns></returns>
    public static float GetRandom(float min, float max)
    {
        // Scales NextDouble linearly onto the span from min to max.
        return (float)(Global.Srand.NextDouble() * (max - min) + min);
    }

    /// <summary>
    /// 获取 GUID 返回 UInt64
    /// </summary>
    /// <returns></returns>
    public static UInt64 GetGuidUI64()
    {
        string uniqueId = System.Guid.NewGuid().ToString();
        //初始化一个随机数
        UInt64 hashCode = 3074457345618258791U;
        // Folds each character of a fresh GUID string into a 64-bit value by adding, then
        // multiplying. In the default unchecked context the product wraps, keeping only its low 64
        // bits.
        for (int i = 0; i < uniqueId.Length; i++)
        {
            hashCode += uniqueId[i];
            hashCode *= 3074457345618258799U;
        }
        return hashCode;
    }

    /// <summary>
    /// 是否有网络连接
    /// </summary>
    public static bool IsConnectNet()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    /// <summary>
    /// 是否连接WIFI
    /// </summary>
    public static bool IsWifiConnect()
    {
        // Only local-area reachability counts, so a carrier data connection returns false.
        return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    /// <summary>
    /// 16进制颜色字符串转Color
    /// </summary>
    /// <param name="strHex"></param>
    /// <returns></returns>
    public static Color32 HexToColor(string strHex)
    {
        strHex = strHex.Replace("0x", "");
        strHex = strHex.Replace("#", "");
        int hex = int.Parse(strHex, NumberStyles.HexNumber);
        // Six digits carry no alpha, so the value is shifted up a byte and 0xff is appended.
        // "FF8800" becomes 0xFF8800FF, giving r 255, g 136, b 0, a 255.
        if (strHex.Length == 6)
        {
            hex = (hex << 8) | 0xff;
        }

        return new Color32()
        {
            r = Convert.ToByte(hex >> 24 & 0xff),
            g = Convert.ToByte(hex >> 16 & 0xff),
            b = Convert.ToByte(hex >> 8 & 0xff),
            a = strHex.Length == 8 ? Convert.ToByte(hex & 0xff) : (byte)255
        };
    }

    /// <summary>
    /// 是否是中文
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static bool IsChinese(string str)
    {
        // Only characters from U+4E00 to U+9FA5 count, and an empty string fails because of the +
        // quantifier.
        return Regex.IsMatch(str, @"^[\u4e00-\u9fa5]+$");
    }

    /// <summary>
    /// 是否是中文和英文字符
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static bool IsChineseOrLetterOrNumber(string str)
    {
        return Regex.IsMatch(str, @"^[a-zA-Z0-9\u4e00-\u9fa5]+$");
    }

    /// <summary>
    /// 设置Unity3D 时间片为0
    /// </summary>
    public static void SetTimeScaleZero()
    {
        UnityEngine.Time.timeScale = 0;
    }

    /// <summary>
    /// 取出Unity3D 时间片的倍速
    /// </summary>
    /// <returns></returns>
    public static float GetTimeScale()
    {
        return UnityEngine.Time.timeScale;
    }

    /// <summary>
    /// 恢复Unity3D 时间片倍速
    /// </summary>
    public static void ResetTimeScale()
    {
        // Restores 1 rather than a value saved earlier, so a speed set before pausing is not
        // brought back.
        UnityEngine.Time.timeScale = 1;
    }

    /// <summary>
    /// Gets the hash of the memory stream.
    /// </summary>
    /// <param name="stream">内存流</param>
    /// <returns></returns>
    public static string GetMemoryFileHash(MemoryStream stream)
    {
        try
        {
            if (stream == null)
            {
                return string.Empty;
            }

            // ComputeHash reads from the stream's current position to its end, so a stream already
            // read past its start hashes only the remainder. The digest is returned as lowercase
            // hex.
            byte[] retVal = MD5.Create().ComputeHash(stream);

            var sb = new StringBuilder();
            for (int i = 0; i < retVal.Length; i++)
            {
                sb.Append(retVal[i].ToString("x2"));
            }

            return sb.ToString();
        }
        catch (Exception ex)
        {
            LogUtils.LogException(ex);
        }
        return string.Empty;
    }

    /// <summary>
    /// 获取文件的Hash 和 文件大小
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="size"></param>
    /// <returns></returns>
    public static string GetFileHashAndSize(string fileName, out long size)
    {
        try
        {
            var stream = FileUtils.ReadFileByBytes(fileName);
            if (stream == null)
            {
                size = 0;
                return string.Empty;
            }

            // size is taken before hashing. On any exception, size is 0 and an empty string is
            // returned.
            size = stream.Length;

            byte[] retVal = MD5.Create().ComputeHash(stream);

            var sb = new StringBuilder();
            for (int i = 0; i < retVal.Length; i++)
            {
                sb.Append(retVal[i].ToString("x2"));
            }

            stream.Close();
            stream.Dispose();

            // Unlike GetMemoryFileHash, this digest is returned in uppercase.
            return sb.ToString().ToUpper();
        }
        catch (Exception ex)
        {
            size = 0;
            LogUtils.LogException(ex);
        }
        return string.Empty;
    }
}
