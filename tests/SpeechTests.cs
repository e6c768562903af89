/*
 * Tests the speech scoring engine wrapper and the microphone recorder together. Engine creates the
 * engine once per process and runs frames until its callback reports. Session can write a WAV file
 * for the microphone to play, starts a scoring session, runs frames so the microphone feeds the
 * engine, then stops and checks that the result arrives on the main thread, and only on the frame
 * after stop. The tests then check the recorded WAV, the sample counts and levels in the JSON
 * result, a device change mid-session, calls made without an engine, and the serial number derived
 * from the keys.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Client.NativePlugin;
using Client.UniMic;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>
/// Speech scoring and recording through ChivoxEngine.Singleton and Mic.Singleton, on the aiengine and Microphone stand-ins.
/// </summary>
public class SpeechTests
{
    /// <summary>
    /// Null until the creation callback runs, then its success flag; it is static, so it outlives
    /// each test instance.
    /// </summary>
    private static bool? sCreated;
    /// <summary>
    /// Time.time at the moment creation reported, so the first test can check how many frames
    /// creation took.
    /// </summary>
    private static float sCreatedAfter;

    /// <summary>
    /// The engine lives for the process: the first test that needs it creates it, the others reuse it.
    /// </summary>
    private static void Engine()
    {
        Loom.Initialize();
        if (sCreated == null)
        {
            ChivoxEngine.Singleton.ChivoxNew("{\"appKey\": \"app\"}", ok => { sCreated = ok; sCreatedAfter = Time.time; });
            // The creation result is not delivered during the call; it appears only after frames
            // run.
            Assert.Null(sCreated);
            Assert.True(Sandbox.RunUntil(() => sCreated != null));
        }
    }

    /// <summary>
    /// One session while the microphone plays `source` (mono PCM16 at 44.1 kHz, looped; silence when null) for `frames` frames.
    /// </summary>
    private static string Session(Sandbox sandbox, short[] source, int frames, out string text, int changeDeviceAt = -1)
    {
        // wav stays null for a silent session; got stays null until the result callback runs.
        string wav = null, got = null;
        if (source != null)
        {
            wav = Path.Combine(sandbox.Root, "mic.wav");
            var w = new BinaryWriter(File.Create(wav));
            w.Write(Encoding.ASCII.GetBytes("RIFF"));
            // The RIFF size is 36 plus the data bytes: for 1764 samples, 36 + 3528 = 3564.
            w.Write(36 + source.Length * 2);
            w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            w.Write(16);
            w.Write(0x10001); // PCM, one channel
            w.Write(44100);
            // The byte rate is 44100 samples a second at 2 bytes each.
            w.Write(88200);
            w.Write(0x100002); // two bytes a sample, 16 bits
            w.Write(Encoding.ASCII.GetBytes("data"));
            w.Write(source.Length * 2);
            Array.ForEach(source, w.Write);
            w.Close();
        }
        // The variable is set only around the start call and cleared in finally even if the
        // assertion fails, so later sessions record silence.
        Environment.SetEnvironmentVariable("STUB_MICROPHONE_WAV", wav);
        try
        {
            // The callback tags the result with the id of the thread it runs on, so the test can
            // see which thread delivered it.
            Assert.Equal(0, ChivoxEngine.Singleton.ChivoxStart("{}", s => got = s + "@" + Thread.CurrentThread.ManagedThreadId));
        }
        finally
        {
            Environment.SetEnvironmentVariable("STUB_MICROPHONE_WAV", null);
        }
        Assert.True(Mic.Singleton.IsRecording);
        for (int i = 0; i < frames; i++)
        {
            if (i == changeDeviceAt)
            {
                Mic.Singleton.ChangeDevice(0);
            }
            EngineHost.Frame();
        }
        // ChivoxStop returns the recorded WAV's path; the result comes only after one more frame,
        // on this test's thread.
        string path = ChivoxEngine.Singleton.ChivoxStop();
        Assert.False(ChivoxEngine.Singleton.IsRecording());
        Assert.Null(got);
        EngineHost.Frame();
        Assert.EndsWith("@" + Thread.CurrentThread.ManagedThreadId, got);
        text = got.Substring(0, got.LastIndexOf('@'));
        return path;
    }

    [Fact]
    public void ScoringSessionReportsTheEnginesJsonOnTheMainThread()
    {
        using (var sandbox = new Sandbox())
        {
            Engine();
            Assert.True(sCreated);
            // Creation must report between 0.1 s and 0.1 s plus 1.5 frames of 1/60 s, i.e. by
            // 0.125 s of engine time.
            Assert.InRange(sCreatedAfter, 0.1f, 0.1f + 1.5f / 60);

            string path = Session(sandbox, null, 30, out string text);
            Assert.True(File.Exists(path));
            Assert.StartsWith("{\"recordId\":\"", text);
            Assert.EndsWith("}}", text);
            // Even a silent session feeds samples, so the reported count must be positive.
            Assert.True((int)JsonMapper.ToObject(text)["result"]["samples"] > 0);
        }
    }

    [Fact]
    public void RecordingHoldsTheRawFramesAndTheEngineTheirPicksAt16kHz()
    {
        // One 40 ms frame: loud exactly where Resample picks dst[i] = src[i*1764/640], silent elsewhere.
        var source = new short[1764];
        // Integer division: i = 1 gives 2, i = 2 gives 5; the step is over 2, so 640 distinct
        // positions get 16384 and the other 1124 stay 0.
        for (int i = 0; i < 640; i++)
        {
            source[i * 1764 / 640] = 16384;
        }
        using (var sandbox = new Sandbox())
        {
            Engine();
            // Runs a silent session first, so the checked recording is the second one on the same
            // engine.
            Session(sandbox, null, 20, out _);
            // 90 frames of 1/60 s: 1.5 s, past the wrap of the one-second clip, make 37 whole frames.
            byte[] wav = File.ReadAllBytes(Session(sandbox, source, 90, out string text));

            Assert.Equal("RIFF", Encoding.ASCII.GetString(wav, 0, 4));
            Assert.Equal(wav.Length - 8, BitConverter.ToInt32(wav, 4));
            Assert.Equal("WAVEfmt ", Encoding.ASCII.GetString(wav, 8, 8));
            // The header fields at offsets 16 to 32 equal those Session wrote for the source, so
            // the recording keeps 44.1 kHz mono 16-bit.
            Assert.Equal(new[] { 16, 0x10001, 44100, 88200, 0x100002 }, new[] { 16, 20, 24, 28, 32 }.Select(i => BitConverter.ToInt32(wav, i)));
            Assert.Equal("data", Encoding.ASCII.GetString(wav, 36, 4));
            // 37 frames of 1764 samples at 2 bytes each give 130536 data bytes and a 130580-byte
            // file.
            Assert.Equal(37 * 1764 * 2, BitConverter.ToInt32(wav, 40));
            Assert.Equal(44 + 37 * 1764 * 2, wav.Length);
            var expected = new short[37 * 1764];
            for (int i = 0; i < expected.Length; i++)
            {
                // Recorded samples are 16383 where the source held 16384 and 0 elsewhere,
                // repeating every 1764 samples.
                expected[i] = (short)(source[i % 1764] == 0 ? 0 : 16383);
            }
            var recorded = new short[expected.Length];
            Buffer.BlockCopy(wav, 44, recorded, 0, wav.Length - 44);
            Assert.Equal(expected, recorded);

            var result = JsonMapper.ToObject(text)["result"];
            // The engine got 640 samples (1280 bytes) per frame: 23680 samples and 47360 bytes.
            Assert.Equal(37 * 640, (int)result["samples"]);
            Assert.Equal(37 * 1280, (int)result["bytes"]);
            // Every sample the engine got was a picked one.
            Assert.Equal(0.5, (double)result["peak"]);
            // rms equals peak only when every fed sample has the same magnitude, here 16384 of
            // 32768, i.e. 0.5.
            Assert.Equal(0.5, (double)result["rms"]);
        }
    }

    [Fact]
    public void ChangingTheDeviceGoesOnRecordingFromItsClipAtTheSameRateAndStartsNothingOutsideASession()
    {
        using (var sandbox = new Sandbox())
        {
            Engine();
            // Half a second on each device's clip: 12 whole frames each.
            byte[] wav = File.ReadAllBytes(Session(sandbox, null, 60, out string text, 30));
            // The recording still reports 44100 Hz after the switch, and the two half-second clips
            // give 24 frames: 84672 data bytes and 15360 engine samples.
            Assert.Equal(44100, BitConverter.ToInt32(wav, 24));
            Assert.Equal(44 + 24 * 1764 * 2, wav.Length);
            Assert.Equal(24 * 640, (int)JsonMapper.ToObject(text)["result"]["samples"]);

            // Changing the device outside a session must not start recording.
            Mic.Singleton.ChangeDevice(0);
            Assert.False(Mic.Singleton.IsRecording);
        }
    }

    [Fact]
    public void WithoutAnEngineCallsFailAndOutsideASessionNothingIsFedOrCreated()
    {
        using (var sandbox = new Sandbox())
        {
            // A new ChivoxNative has no engine, so each call fails and logs its own error once.
            var none = new ChivoxNative();
            Assert.Equal(-1, none.ChivoxStart("{}", s => { }));
            Assert.Equal("", none.ChivoxStop());
            Assert.Equal(-1, none.ChivoxDelete());
            none.ChivoxFeed(new byte[2]);
            Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { "start error", "stop error", "delete error", "feed error" }.Select(sandbox.Count));
            Assert.False(Mic.Singleton.IsRecording);
            // After an engine is created with a null callback, delete succeeds with 0, and start
            // then fails again because the engine is gone.
            none.ChivoxNew("{\"appKey\": \"app\"}", null);
            Assert.Equal(0, none.ChivoxDelete());
            Assert.Equal(-1, none.ChivoxStart("{}", s => { }));

            Engine();
            bool? again = null;
            // A second ChivoxNew on the singleton never reports, even after 30 frames, and this
            // feed outside a session adds no feed error: the count stays at the one logged
            // earlier.
            ChivoxEngine.Singleton.ChivoxNew("{\"appKey\": \"app\"}", ok => again = ok);
            ChivoxEngine.Singleton.ChivoxFeed(new byte[1280]);
            for (int i = 0; i < 30; i++)
            {
                EngineHost.Frame();
            }
            Assert.Null(again);
            Assert.Equal(1, sandbox.Count("feed error"));
        }
    }

    [Fact]
    public void SerialNumberIsWhatTheEngineWroteForTheKeys()
    {
        using (new Sandbox())
        {
            string sn = ChivoxEngine.Singleton.GenSerialnumber("app", "secret");
            // The option call writes its answer back into the same 512-byte buffer, and the serial
            // is read as the 24 characters starting at byte 17.
            var bytes = new byte[512];
            Encoding.ASCII.GetBytes("{\"appKey\":\"app\",\"secretKey\":\"secret\"}").CopyTo(bytes, 0);
            Assert.Equal(0, ChivoxNative.aiengine_opt(IntPtr.Zero, (int)AIOpt.AIOPT_GET_SN, bytes, 512));
            Assert.Equal(Encoding.ASCII.GetString(bytes, 17, 24), sn);
            Assert.Matches("^[0-9a-f]{24}$", sn);
            // A different secret must give a different serial.
            Assert.NotEqual(sn, ChivoxEngine.Singleton.GenSerialnumber("app", "other"));
        }
    }
}
