/*
 * Binds the native aiengine library through P/Invoke and runs a recording session around the
 * microphone. ChivoxNew creates the engine handle kept in mEngine, ChivoxStart registers the
 * static OnAIEngineCallBack and starts Mic recording, ChivoxFeed passes audio while bRecording is
 * set, ChivoxStop ends recording and the native session, and ChivoxDelete frees the handle. Native
 * results may arrive off the main thread, so they are moved to it through Loom and travel via
 * ChivoxEngine.Singleton back into OnCallBack, which invokes the callback saved by the last
 * ChivoxStart.
 */
using AOT;
using System;
using System.Text;
using UnityEngine;
using System.Runtime.InteropServices;
using Client.UniMic;

namespace Client.NativePlugin
{
    public class ChivoxNative : ChivoxInterface
	{
		/// <summary>
		/// Library name shared by every DllImport below; the runtime resolves it to the platform's
		/// native library file.
		/// </summary>
		private const string mLibName = "aiengine";

        //platform call chivox sdk

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate int aiengine_callback(IntPtr usrdata, [MarshalAs(UnmanagedType.LPStr)] string id, int type, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4, ArraySubType = UnmanagedType.I1)] byte[] message, int size);

		[DllImport(mLibName, CharSet = CharSet.Ansi, EntryPoint = "aiengine_opt")]
		public static extern int aiengine_opt(IntPtr engine, int opt, byte[] data, int size);

		[DllImport(mLibName, CharSet = CharSet.Ansi, EntryPoint = "aiengine_new")]
		public static extern IntPtr aiengine_new(string cfg);

		[DllImport(mLibName, CharSet = CharSet.Ansi, EntryPoint = "aiengine_start")]
		public static extern int aiengine_start(IntPtr engine, byte[] param, byte[] id, [MarshalAs(UnmanagedType.FunctionPtr)] aiengine_callback callback, IntPtr usrdata);

		[DllImport(mLibName, CharSet = CharSet.Ansi, EntryPoint = "aiengine_feed")]
		public static extern int aiengine_feed(IntPtr engine, byte[] data, int size);

		[DllImport(mLibName, CharSet = CharSet.Ansi, EntryPoint = "aiengine_stop")]
		public static extern int aiengine_stop(IntPtr engine);

		[DllImport(mLibName, CharSet = CharSet.Ansi, EntryPoint = "aiengine_cancel")]
		public static extern int aiengine_cancel(IntPtr engine);

		[DllImport(mLibName, CharSet = CharSet.Ansi, EntryPoint = "aiengine_delete")]
		public static extern int aiengine_delete(IntPtr engine);

		[DllImport(mLibName, CharSet = CharSet.Ansi, EntryPoint = "aiengine_get_device_id")]
		public static extern int aiengine_get_device_id(byte[] device_id);

        /// <summary>
        /// Native engine handle; IntPtr.Zero means no engine exists, and the session methods check
        /// for it before calling native code.
        /// </summary>
        private IntPtr mEngine = IntPtr.Zero;
        private Action<string> mCallback;

        /// <summary>
        /// Static and marked MonoPInvokeCallback so AOT builds can hand it to native code as a
        /// function pointer; for that reason it reaches the instance through ChivoxEngine.Singleton
        /// instead of through this.
        /// </summary>
        [MonoPInvokeCallback(typeof(aiengine_callback))]
        public static int OnAIEngineCallBack(System.IntPtr usrdata, string record_id, int type, byte[] message, int size)
        {
            string text = Encoding.Default.GetString(message);

            Loom.QueueOnMainThread(() =>
            {
                // Everything after the last closing brace is dropped, so a message ending in a
                // brace followed by two NUL bytes is cut just after the brace; text with no brace
                // at all is passed on unchanged.
                if (text.LastIndexOf("}") == -1)
                {
                    ChivoxEngine.Singleton.OnCallBack(text);
                    return;
                }
                ChivoxEngine.Singleton.OnCallBack(text.Substring(0, text.LastIndexOf("}") + 1));
            });
            // Zero goes back to the native caller at once; delivery of the text happens later on
            // the main thread.
            return 0;
        }

        private bool bRecording = false;
        /// <summary>
        /// An engine is created only when none exists, and success is reported 0.1 seconds later
        /// through LeanTween as whether the handle is non-zero. If an engine already exists, no
        /// callback is scheduled.
        /// </summary>
        public override void ChivoxNew(string jsonConfig, Action<bool> callback)
        {
            if (mEngine == IntPtr.Zero)
            {
                mEngine = aiengine_new(jsonConfig);
                LeanTween.delayedCall(0.1f, () =>
                {
                    callback?.Invoke(mEngine != IntPtr.Zero);
                });
            }
            // Recording state is reset on every call, including when the engine already existed.
            bRecording = false;
        }

        public override int ChivoxStart(string jsonParam, System.Action<string> callback)
        {
            // Stored before the engine check, so even a start that fails replaces the previous
            // callback.
            mCallback = callback;
            if (mEngine == IntPtr.Zero)
            {
                LogUtils.LogError("chivox start error! engine is nil!");
                return -1;
            }

            byte[] param = Encoding.UTF8.GetBytes(jsonParam);
            // A 64-byte buffer is handed to the native start call for the record id; its contents
            // are not read back here.
            byte[] id = new byte[64];
            int ret = aiengine_start(mEngine, param, id, OnAIEngineCallBack, System.IntPtr.Zero);
            // A non-zero native code is returned as is, without setting bRecording or starting the
            // microphone.
            if (ret != 0)
            {
                return ret;
            }
            bRecording = true;

            Mic.Singleton.StartRecording();

            return 0;
        }

        public override void OnCallBack(string message)
        {
            mCallback?.Invoke(message);
        }

        public override string ChivoxStop()
        {
            if (mEngine == IntPtr.Zero)
            {
                LogUtils.LogError("chivox stop error! engine is nil!");
                return string.Empty;
            }

            // Cleared before the microphone stops, so ChivoxFeed drops any buffers that arrive
            // afterwards instead of passing them to the engine.
            bRecording = false;

            var path = Mic.Singleton.StopRecording();

            // The native stop result is discarded; the caller gets the recording path that Mic
            // returned.
            aiengine_stop(mEngine);
            return path;
        }

        public override void ChivoxFeed(byte[] data)
        {
            if (mEngine == IntPtr.Zero || data == null)
            {
                LogUtils.LogError("chivox feed error! engine or data is nil!");
                return;
            }
            
            // Audio is dropped outside a started session, so feeding only has effect between a
            // successful ChivoxStart and ChivoxStop.
            if (!bRecording)
            {
                return;
            }
            
            aiengine_feed(mEngine, data, data.Length);
        }

        public override int ChivoxDelete()
        {
            if (mEngine == IntPtr.Zero)
            {
                LogUtils.LogError("chivox delete error! engine is nil!");
                return -1;
            }
            
            // Returns -1 without an engine; otherwise the native result. The freed engine is not used again.
            int ret = aiengine_delete(mEngine);
            // Clearing the handle lets a later ChivoxNew create a fresh engine.
            mEngine = IntPtr.Zero;
            return ret;
        }

        public override bool IsRecording()
        {
            // Reports the microphone's state, not bRecording.
            return Mic.Singleton.IsRecording;
        }

        public override void AiengineOpt(int opt, byte[] data, int size)
        {
            aiengine_opt(mEngine, opt, data, size);
        }

        public override void OnChivoxInitComplete(bool bSuccessed)
        {

        }

        public override string GenSerialnumber(string appKey, string secretKey)
        {
            // The 512-byte buffer carries the JSON request in and is read back after the option
            // call; if the UTF-8 request is longer than 512 bytes, GetBytes throws.
            byte[] bytes = new byte[512];

            string text = StringUtils.LinkText("{\"appKey\": \"", appKey, "\",\"secretKey\": \"", secretKey, "\"}");

            Encoding.UTF8.GetBytes(text, 0, text.Length, bytes, 0);
            ChivoxEngine.Singleton.AiengineOpt((int)(AIOpt.AIOPT_GET_SN), bytes, 512);

            // Takes the 24 characters starting at index 17 of the buffer decoded with the default
            // encoding.
            return Encoding.Default.GetString(bytes).Substring(17, 24);
        }
    }
}
