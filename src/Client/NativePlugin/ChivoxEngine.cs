/*
 * Exposes one shared engine object whose methods all forward to a backing ChivoxNative, so callers
 * reach the native speech engine through ChivoxEngine.Singleton. Neither the singleton nor the
 * backing object is created until first use, and both are made by plain null checks. The native
 * side also calls back into this singleton: results that ChivoxNative queues for the main thread
 * reach OnCallBack here and go on to the callback given to the last ChivoxStart.
 */
using System;

namespace Client.NativePlugin
{
    public class ChivoxEngine
    {
        private static ChivoxEngine mChivoxEngine;
        private ChivoxInterface native = null;

        public static ChivoxEngine Singleton
        {
            get
            {
                if (mChivoxEngine == null)
                {
                    mChivoxEngine = new ChivoxEngine();
                }
                return mChivoxEngine;
            }
        }

        /// <summary>
        /// Created on first use and then reused, so every forwarding method below works on the same
        /// ChivoxNative and its single engine handle.
        /// </summary>
        private ChivoxInterface chivox
        {
            get
            {
                if (native == null)
                {
                    native = new ChivoxNative();
                }
                return native;
            }
        }

        public void ChivoxNew(string jsonConfig, Action<bool> complete)
        {
            chivox.ChivoxNew(jsonConfig, complete);
        }

        public int ChivoxStart(string jsonParam, Action<string> callback)
        {
            return chivox.ChivoxStart(jsonParam, callback);
        }

        public void ChivoxFeed(byte[] data)
        {
            chivox.ChivoxFeed(data);
        }

        public string ChivoxStop()
        {
            return chivox.ChivoxStop();
        }

        public int ChivoxDelete()
        {
            return chivox.ChivoxDelete();
        }

        /// <summary>
        /// Entry point for native results queued by ChivoxNative's static callback; it passes them
        /// back into the same instance so the callback stored by ChivoxStart is invoked.
        /// </summary>
        public void OnCallBack(string message)
        {
            chivox.OnCallBack(message);
        }

        public bool IsRecording()
        {
            return chivox.IsRecording();
        }

        public void PutbackAudio()
        {
            chivox.PutbackAudio();
        }

        public void AiengineOpt(int opt, byte[] data, int size)
        {
            chivox.AiengineOpt(opt, data, size);
        }

        public string GenSerialnumber(string appKey, string secretKey)
        {
            return chivox.GenSerialnumber(appKey, secretKey);
        }

        public string GetSerialnumber()
        {
            return chivox.GetSerialnumber();
        }

        public string GetDeviceID()
        {
            return chivox.GetDeviceID();
        }

        public void OnChivoxInitComplete(bool bSuccessed)
        {
            chivox.OnChivoxInitComplete(bSuccessed);
        }

        public string GetRecordFile()
        {
            return chivox.GetRecordFile();
        }
    }
}
