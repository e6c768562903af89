/*
 * Exercises the static helpers in Tools and a few small types with fixed inputs and exact expected
 * outputs: text validation, bit flags, array merging, bounded random numbers, list formatting, MD5
 * hashing of text, streams and files, hex colours, recursive layers, time scale, network checks,
 * the circular buffer, vector rotation and the method name constant. Tests that touch files,
 * engine settings or GameObjects run inside a Sandbox; the others need no engine state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using Client.Utility;
using UnityEngine;
using Xunit;

/// <summary>
/// Tools, VoiceCircularBuffer, VectorExtensions and Global, grouped by theme.
/// </summary>
public class ToolsTests
{
    /// <summary>
    /// The lower-case hex digest the tests expect for the text "abc".
    /// </summary>
    private const string AbcMd5 = "900150983cd24fb0d6963f7d28e17f72";

    [Fact]
    public void ValidationAcceptsOnlyWellFormedText()
    {
        Assert.True(Tools.IsEmailValid("a.b-c@mail.example.com"));
        Assert.False(Tools.IsEmailValid("a.example.com"));
        Assert.False(Tools.IsEmailValid("a@example"));
        Assert.True(Tools.IsPhoneNumberValid("13812345678"));
        Assert.False(Tools.IsPhoneNumberValid("12812345678"));
        Assert.False(Tools.IsPhoneNumberValid("1381234567"));
        Assert.True(Tools.IsChinese("中文"));
        Assert.False(Tools.IsChinese("中a"));
        Assert.True(Tools.IsChineseOrLetterOrNumber("中a1"));
        Assert.False(Tools.IsChineseOrLetterOrNumber("a b"));
    }

    [Fact]
    public void BitsArraysAndRandoms()
    {
        // 5 is binary 101: bit 2 is set and bit 1 is clear.
        Assert.Equal(1, Tools.GetIntSomeBit(5, 2));
        Assert.Equal(0, Tools.GetIntSomeBit(5, 1));
        int flags = 5;
        // Setting bit 1 of 5 gives 7, then clearing bit 0 gives 6; each call returns the new value
        // and also writes it back through ref.
        Assert.Equal(7, Tools.SetIntSomeBit(ref flags, 1, true));
        Assert.Equal(6, Tools.SetIntSomeBit(ref flags, 0, false));
        Assert.Equal(6, flags);

        Assert.Equal(new object[] { 1, 2, 3 }, Tools.MergerArray(new object[] { 1 }, new object[] { 2, 3 }));
        // A null first array counts as empty.
        Assert.Equal(new object[] { 2 }, Tools.MergerArray(null, new object[] { 2 }));

        for (int i = 0; i < 20; i++)
        {
            // Asking for five values in 3..7 must return each one exactly once, so the maximum is
            // inclusive; it repeats 20 times because the order is random.
            Assert.Equal(new[] { 3, 4, 5, 6, 7 }, Tools.GetNoRepeatRandom(3, 7, 5).OrderBy(v => v));
            int[] some = Tools.GetNoRepeatRandom(-2, 9, 4);
            Assert.True(some.Distinct().Count() == 4 && some.All(v => v >= -2 && v <= 9));
            int r = Tools.GetRandom(2, 5);
            float f = Tools.GetRandom(0.5f, 1f);
            // The int overload never returns its maximum (2..4), while the float overload may.
            Assert.True(r >= 2 && r < 5 && f >= 0.5f && f <= 1f);
        }
        // Null when more values are asked for than the range holds (4 from 1..3), when min exceeds
        // max, or when the count is zero.
        Assert.Null(Tools.GetNoRepeatRandom(1, 3, 4));
        Assert.Null(Tools.GetNoRepeatRandom(5, 1, 1));
        Assert.Null(Tools.GetNoRepeatRandom(1, 3, 0));
        Assert.NotEqual(Tools.GetGuidUI64(), Tools.GetGuidUI64());

        // Each item is followed by CRLF, and a null list gives an empty string.
        Assert.Equal("a\r\n1\r\n", Tools.ListToString(new List<object> { "a", 1 }));
        Assert.Equal("", Tools.ListToString<int>(null));
    }

    [Fact]
    public void HashesOfTextStreamsAndFiles()
    {
        using (var sandbox = new Sandbox())
        {
            Assert.Equal(AbcMd5, Tools.GetStringMd5("abc"));
            // Matching the hash of UTF-8 bytes on non-ASCII text shows that string hashing encodes
            // as UTF-8.
            Assert.Equal(Tools.GetMemoryFileHash(new MemoryStream(Encoding.UTF8.GetBytes("你好"))), Tools.GetStringMd5("你好"));
            Assert.Equal(AbcMd5, Tools.GetMemoryFileHash(new MemoryStream(Encoding.ASCII.GetBytes("abc"))));
            Assert.Equal("", Tools.GetMemoryFileHash(null));

            string file = Path.Combine(sandbox.Dir("files"), "abc.txt");
            File.WriteAllText(file, "abc");
            // File hashes are upper-case, unlike the string hash, and size is the byte count; a
            // missing file gives an empty hash and size 0.
            Assert.Equal(AbcMd5.ToUpper(), Tools.GetFileHashAndSize(file, out long size));
            Assert.Equal(3, size);
            Assert.Equal("", Tools.GetFileHashAndSize(file + ".missing", out size));
            Assert.Equal(0, size);
        }
    }

    [Fact]
    public void ColoursAndLayers()
    {
        using (new Sandbox())
        {
            // Six digits after "#" give an opaque colour, while eight after "0x" carry alpha last,
            // so 80 hex is 128.
            Assert.Equal(new Color32(255, 128, 0, 255), Tools.HexToColor("#FF8000"));
            Assert.Equal(new Color32(0x11, 0x22, 0x33, 0x44), Tools.HexToColor("0x11223344"));
            Assert.Equal(new Color32(255, 0, 0, 128), Tools.HexToColor("0xFF000080"));

            var root = new GameObject("root");
            var child = new GameObject("child");
            var grandchild = new GameObject("grandchild");
            child.transform.SetParent(root.transform);
            grandchild.transform.SetParent(child.transform);
            // By default SetLayer reaches every descendant; passing false changes the root only.
            Tools.SetLayer(root, 5);
            Assert.Equal(new[] { 5, 5, 5 }, new[] { root.layer, child.layer, grandchild.layer });
            Tools.SetLayer(root, 3, false);
            Assert.Equal(new[] { 3, 5, 5 }, new[] { root.layer, child.layer, grandchild.layer });
        }
    }

    [Fact]
    public void TimeScaleAndNetwork()
    {
        using (new Sandbox())
        {
            Tools.SetTimeScaleZero();
            Assert.Equal(0f, Tools.GetTimeScale());
            Tools.ResetTimeScale();
            Assert.Equal(1f, Tools.GetTimeScale());
            // Both network helpers are compared with the machine's current availability, so the
            // test holds online and offline.
            bool up = NetworkInterface.GetIsNetworkAvailable();
            Assert.Equal(up, Tools.IsConnectNet());
            Assert.Equal(up, Tools.IsWifiConnect());
        }
    }

    [Fact]
    public void CircularBufferOverwritesTheOldestAndRemovesInOrder()
    {
        var buffer = new VoiceCircularBuffer<int>(3);
        for (int i = 1; i <= 4; i++)
        {
            buffer.Add(i);
        }
        Assert.Equal(3, buffer.Count);
        var walked = new List<int>();
        // Walks from the oldest slot until NextIndex returns false past the newest; adding a
        // fourth item to a capacity of 3 dropped the 1.
        int index = buffer.TailIndex;
        do
        {
            walked.Add(buffer.Data[index]);
        }
        while (buffer.NextIndex(ref index));
        Assert.Equal(new[] { 2, 3, 4 }, walked);

        // Remove returns the oldest first, throws once the buffer is empty, and the buffer keeps
        // working afterwards.
        Assert.Equal(new[] { 2, 3, 4 }, new[] { buffer.Remove(), buffer.Remove(), buffer.Remove() });
        Assert.False(buffer.HasItems);
        Assert.Throws<ArgumentOutOfRangeException>(() => buffer.Remove());
        buffer.Add(5);
        Assert.Equal(5, buffer.Remove());
    }

    [Fact]
    public void RotateAndMethodName()
    {
        // Rotation is counter-clockwise in degrees: (1,0) turned by 90 gives (0,1), compared to
        // four decimal places.
        Vector2 v = new Vector2(1, 0).Rotate(90);
        Assert.Equal(0f, v.x, 4);
        Assert.Equal(1f, v.y, 4);
        Assert.Equal(GameConfig.methodName, Global.strMethodName);
        Assert.Equal("HotFix", Global.strMethodName);
    }
}
