/*
 * Records from a microphone into a one-second looping clip and drains it in fixed chunks every
 * frame. Each chunk is resampled to 640 samples, as for 16 kHz audio, converted to 16-bit bytes
 * and fed to ChivoxEngine. The same chunk at the recording rate is appended to an in-memory
 * stream, which StopRecording writes out as a wave file. StartRecording must run before Update or
 * StopRecording use the stream and buffer, and CurrentDeviceName needs at least one device in the
 * list that Awake fills.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Client.UniMic
{
    /// <summary>
    /// 麦克风录音类，使用方法： StartRecording开始录音，ChangeDevice切换录音设备，结束录音StopRecording 会返回录音保存生成的文件地址
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class Mic : MonoBehaviour
    {
        private List<string> Devices = new List<string>();
        private int VOLUME_DATA_LENGTH = 128;
        private VoiceCircularBuffer<float[]> previousSampleBuffer = new VoiceCircularBuffer<float[]>(5);

        public bool IsRecording
        {
            get { return Microphone.IsRecording(CurrentDeviceName); }
        }

        private AudioClip CurrentClip;

        private string CurrentDeviceName
        {
            get { return Devices[CurrentDeviceIndex]; }
        }
        private int CurrentDeviceIndex;

        private static Mic m_Instance;
        /// <summary>
        /// Reuses a Mic already in the scene if one exists. Otherwise it creates one on a new
        /// GameObject that is kept across scene loads, and RequireComponent makes Unity add an
        /// AudioSource with it.
        /// </summary>
        public static Mic Singleton
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = FindObjectOfType<Mic>();
                }

                if (m_Instance == null)
                {
                    m_Instance = new GameObject("Mic").AddComponent<Mic>();

                    DontDestroyOnLoad(m_Instance.gameObject);
                }
                return m_Instance;
            }
        }

        void Awake()
        {
            Devices = new List<string>();
            foreach (var device in Microphone.devices)
            {
                Devices.Add(device);
            }
            CurrentDeviceIndex = 0;
        }

        /// <summary>
        /// index must be a valid position in Devices, because CurrentDeviceName indexes the list
        /// directly.
        /// </summary>
        public void ChangeDevice(int index)
        {
            bool recording = IsRecording;
            Microphone.End(CurrentDeviceName);
            CurrentDeviceIndex = index;
            // A recording goes on from the new device's clip, at the rate and length StartRecording chose.
            if (recording)
            {
                CurrentClip = Microphone.Start(CurrentDeviceName, true, 1, this.recordFrequency);
                this.sampleIndex = this.previousPosition = 0;
            }
        }

        System.IO.MemoryStream mWaveStream = null;

        /// <summary>
        /// 开始录音
        /// </summary>
        /// <returns></returns>
        public bool StartRecording()
        {
            try
            {
                if (mWaveStream != null)
                {
                    mWaveStream.Dispose();
                    mWaveStream.Close();
                }
                mWaveStream = new System.IO.MemoryStream();

                // Ends any capture on the device first. If the device still reports recording, the
                // error is only logged and setup goes on.
                Microphone.End(CurrentDeviceName);
                if (IsRecording)
                {
                    LogUtils.LogError("StartRecording Error");
                }
                this.targetFrequency = 16000;
                this.targetSampleSize = 640;

                int minFrequency, maxFrequency;
                Microphone.GetDeviceCaps(CurrentDeviceName, out minFrequency, out maxFrequency);


                // Records at the device's highest rate, or at 44100 when both caps are zero. The
                // chunk size keeps each chunk at 40 ms: 16000 / 640 = 25 chunks a second, so at
                // 44100 Hz recordSampleSize = 44100 / 25 = 1764.
                this.recordFrequency = maxFrequency == 0 && minFrequency == 0 ? 44100 : maxFrequency;
                this.recordSampleSize = this.recordFrequency / (this.targetFrequency / this.targetSampleSize);
                CurrentClip = Microphone.Start(CurrentDeviceName, true, 1, this.recordFrequency);
                this.sampleBuffer = new float[this.recordSampleSize];
                // The new clip is read from its start, not from where the last recording stopped.
                this.sampleIndex = this.previousPosition = 0;
            }
            catch (Exception e)
            {
                // Any exception is logged, and the return value then reflects whatever state the
                // device is in.
                LogUtils.LogException(e);
            }

            return IsRecording;
        }

        /// <summary>
        /// 结束录音
        /// </summary>
        public string StopRecording()
        {
            // Needs a prior StartRecording, because mWaveStream and CurrentClip are used without
            // checks. The stream holds the recording-rate chunks that TransmitBuffer wrote.
            string fileLocation = WavUtility.FormatToWaveFile(mWaveStream, CurrentClip.channels, CurrentClip.frequency);
            
            mWaveStream.Dispose();
            mWaveStream.Close();
            mWaveStream = null;

            CurrentClip = null;
            if (Microphone.IsRecording(CurrentDeviceName))
            {
                Microphone.End(CurrentDeviceName);
            }
            return fileLocation;
        }
        private int sampleIndex;
        private int previousPosition;
        private float forceTransmit;
        private int recordFrequency;
        private int recordSampleSize;
        private int targetFrequency;
        private int targetSampleSize;
        private float[] sampleBuffer;

        /// <summary>
        /// Resamples by picking the nearest earlier sample, with no interpolation: dst[i] =
        /// src[floor(i * src.Length / dst.Length)]. For 1764 to 640 samples, dst[1] takes src[2],
        /// since 1764 / 640 is about 2.76.
        /// </summary>
        private void Resample(float[] src, float[] dst)
        {
            if (src.Length == dst.Length)
            {
                Array.Copy(src, 0, dst, 0, src.Length);
                return;
            }
            float d = 1f / dst.Length;
            for (int i = 0; i < dst.Length; i++)
            {
                float k = d * i * src.Length;
                dst[i] = src[(int)k];
            }
        }

        /// <summary>
        /// Reads one chunk starting at sampleIndex and advances it. The resampled copy and the
        /// full-rate copy both come from the same sampleBuffer.
        /// </summary>
        private void TransmitBuffer()
        {
            this.CurrentClip.GetData(this.sampleBuffer, this.sampleIndex);
            this.sampleIndex += this.recordSampleSize;
            float[] array = new float[this.targetSampleSize];
            this.Resample(this.sampleBuffer, array);
            
            byte[] result = WavUtility.ConvertAudioClipDataToInt16ByteArray(array);
            NativePlugin.ChivoxEngine.Singleton.ChivoxFeed(result);

            byte[] toArray= WavUtility.ConvertAudioClipDataToInt16ByteArray(this.sampleBuffer);

            mWaveStream.Write(toArray, 0, toArray.Length);
        }

        void Update()
        {
            if (!IsRecording)
            {
                return;
            }
            this.forceTransmit -= Time.deltaTime;
            int position = Microphone.GetPosition(CurrentDeviceName);
            // A write position below the last one seen means the one-second clip wrapped. The rest
            // of the clip, up to recordFrequency samples, is sent first, and reading then restarts
            // at sample 0.
            if (position < this.previousPosition)
            {
                while (this.sampleIndex < this.recordFrequency)
                {
                    this.TransmitBuffer();
                }
                this.sampleIndex = 0;
            }
            this.previousPosition = position;
            // Only whole chunks are sent; a partial chunk waits for a later frame.
            while (this.sampleIndex + this.recordSampleSize <= position)
            {
                this.TransmitBuffer();
            }
        }
    }
}
