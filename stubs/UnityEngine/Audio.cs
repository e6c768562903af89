// Stand-in for Unity's Microphone, AudioClip and AudioSource: the microphone is a plain device whose samples come from the
// WAV file named by STUB_MICROPHONE_WAV (silence when unset) and whose write position advances with EngineHost.Frame.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// The microphone clip is mono and has no buffer of its own: GetData rebuilds each slot from
    /// m_Written. For example, samples 4 and m_Written 6 make slot 1 read source sample 5 and slot
    /// 3 read sample 3. Slots not yet written read 0, and the WAV data repeats past its end.
    /// </summary>
    public sealed class AudioClip : Object
    {
        internal float[] m_Source;
        internal long m_Written;

        internal AudioClip(int samples, int frequency, float[] source)
        {
            this.samples = samples;
            this.frequency = frequency;
            m_Source = source;
        }

        public int samples { get; }
        public int channels => 1;
        public int frequency { get; }

        public bool GetData(float[] data, int offsetSamples)
        {
            long pass = m_Written / samples;
            int head = (int)(m_Written % samples);
            for (int i = 0; i < data.Length; i++)
            {
                int k = (offsetSamples + i) % samples;
                long at = (k < head ? pass : pass - 1) * samples + k;
                data[i] = at < 0 || m_Source == null ? 0 : m_Source[at % m_Source.Length];
            }
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
    }

    public static class Microphone
    {
        static AudioClip s_Clip;
        static bool s_Loop;
        static double s_Elapsed;

        /// <summary>
        /// There is one fixed device name, and every deviceName argument is ignored.
        /// </summary>
        public static string[] devices => new[] { "Stub Microphone" };

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            var path = Environment.GetEnvironmentVariable("STUB_MICROPHONE_WAV");
            s_Clip = new AudioClip(lengthSec * frequency, frequency, string.IsNullOrEmpty(path) ? null : ReadWav(path, frequency));
            s_Loop = loop;
            s_Elapsed = 0;
            return s_Clip;
        }

        public static void End(string deviceName)
        {
            s_Clip = null;
        }

        public static bool IsRecording(string deviceName)
        {
            return s_Clip != null;
        }

        public static int GetPosition(string deviceName)
        {
            return s_Clip == null ? 0 : (int)(s_Clip.m_Written % s_Clip.samples);
        }

        public static void GetDeviceCaps(string deviceName, out int minFreq, out int maxFreq)
        {
            minFreq = 0;
            maxFreq = 0;
        }

        internal static void Advance(float deltaTime)
        {
            if (s_Clip != null)
            {
                s_Elapsed += deltaTime;
                s_Clip.m_Written = (long)(s_Elapsed * s_Clip.frequency);
                if (!s_Loop && s_Clip.m_Written >= s_Clip.samples)
                {
                    s_Clip.m_Written = s_Clip.samples - 1;
                    s_Clip = null;
                }
            }
        }

        static float[] ReadWav(string path, int rate)
        {
            using (var r = new BinaryReader(File.OpenRead(path)))
            {
                if (Encoding.ASCII.GetString(r.ReadBytes(4)) != "RIFF")
                {
                    throw new InvalidDataException("not a WAV file: " + path);
                }
                r.ReadBytes(8);
                int channels = 0, srcRate = 0, bits = 0;
                while (true)
                {
                    var id = Encoding.ASCII.GetString(r.ReadBytes(4));
                    int size = r.ReadInt32();
                    if (id == "fmt ")
                    {
                        int format = r.ReadInt16();
                        channels = r.ReadInt16();
                        srcRate = r.ReadInt32();
                        r.ReadBytes(6);
                        bits = r.ReadInt16();
                        r.ReadBytes(size - 16 + (size & 1));
                        if (format != 1 || bits != 16)
                        {
                            throw new InvalidDataException("not a PCM16 WAV file: " + path);
                        }
                    }
                    else if (id == "data")
                    {
                        var pcm = r.ReadBytes(size);
                        int frames = pcm.Length / (2 * channels);
                        var samples = new float[Math.Max(1, (int)((long)frames * rate / srcRate))];
                        for (int i = 0; i < samples.Length && frames > 0; i++)
                        {
                            // Keeps only the first channel and resamples by taking the nearest
                            // earlier source frame; for example, a 48000 Hz file read at 16000
                            // takes every third frame.
                            samples[i] = BitConverter.ToInt16(pcm, (int)((long)i * srcRate / rate) * 2 * channels) / 32768f;
                        }
                        return samples;
                    }
                    else
                    {
                        r.ReadBytes(size + (size & 1));
                    }
                }
            }
        }
    }
}
