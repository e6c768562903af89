/*
 * Defines the contract for a speech engine backend: creating the engine, starting, feeding and
 * stopping a session, deleting it, setting options and making a serial number. Abstract members
 * must be supplied; virtual ones default to doing nothing or returning fixed text.
 */
using System;

namespace Client.NativePlugin
{
    public abstract class ChivoxInterface
    {
        public Action<float> VolumeAction { get; set; }

        public abstract void ChivoxNew(string jsonConfig, Action<bool> complete);
        public abstract int ChivoxStart(string jsonParam, Action<string> callback);
		public abstract string ChivoxStop();
		public virtual void ChivoxFeed(byte[] data){}
		public abstract int ChivoxDelete();

		public virtual void AiengineOpt(int opt, byte[] data, int size){}

        public virtual void PutbackAudio(){}

		public abstract string GenSerialnumber(string appKey, string secretKey);

		public virtual string GetSerialnumber()
		{
			// Fixed text returned unless a subclass overrides it; ChivoxNative keeps this default.
			return "serial_number";
		}

		public virtual string GetDeviceID()
		{
			return "device_id";
		}

        public virtual string GetRecordFile(){ return ""; }

        public abstract void OnCallBack(string message);
        public abstract bool IsRecording();
        public abstract void OnChivoxInitComplete(bool bSuccessed);

    }
}
