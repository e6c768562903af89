/*
 * Turns float samples into 16-bit PCM bytes, and wraps PCM in a 44-byte WAV header written to a
 * new file under the temp folder. The header always states 16 bits per sample, so the stream must
 * already hold 16-bit PCM, such as the output of the first method.
 */
using System;
using System.IO;
using System.Text;

namespace Client.UniMic
{
    public static class WavUtility
    {
        /// <summary>
        /// Samples in -1..1 as 16-bit little-endian PCM.
        /// </summary>
        public static byte[] ConvertAudioClipDataToInt16ByteArray(float[] data)
        {
            byte[] bytes = new byte[data.Length * 2];
            for (int i = 0; i < data.Length; i++)
            {
                // Samples are clamped, then scaled: 0.5 becomes 16383 and -1 becomes -32767.
                short value = (short)(Math.Max(-1f, Math.Min(1f, data[i])) * short.MaxValue);
                // The low byte goes first, which is little-endian order.
                bytes[i * 2] = (byte)value;
                bytes[i * 2 + 1] = (byte)(value >> 8);
            }
            return bytes;
        }

        /// <summary>
        /// Writes the PCM of the stream as a WAV file under the temp path and returns its path.
        /// </summary>
        public static string FormatToWaveFile(MemoryStream stream, int channels, int frequency)
        {
            byte[] pcm = stream.ToArray();
            var wave = new MemoryStream();
            var writer = new BinaryWriter(wave);
            writer.Write(Encoding.ASCII.GetBytes("RIFF"));
            // The RIFF size is the file length minus 8: the 36 header bytes that follow plus the
            // data.
            writer.Write(36 + pcm.Length);
            writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            writer.Write(16);
            writer.Write((short)1);
            writer.Write((short)channels);
            writer.Write(frequency);
            // This is the byte rate; 16000 Hz mono gives 32000.
            writer.Write(frequency * channels * 2);
            writer.Write((short)(channels * 2));
            writer.Write((short)16);
            writer.Write(Encoding.ASCII.GetBytes("data"));
            writer.Write(pcm.Length);
            writer.Write(pcm);
            // The file name comes from the current ticks, so each recording gets its own file.
            string path = PathUtils.CombinePath(PathUtils.TempPath, StringUtils.LinkText("record_", DateTime.Now.Ticks.ToString(), ".wav"));
            FileUtils.WriteAllBytes(path, wave.ToArray());
            return path;
        }
    }
}
