// Stand-in for Unity's Time, Debug, LogType and Application (the engine is not rebuilt here; paths and version are settable by the host).
using System;
using System.IO;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        public static bool isDebugBuild { get; set; } = true;

        public static void Log(object message)
        {
            Write(message?.ToString(), LogType.Log, null);
        }

        public static void LogWarning(object message)
        {
            Write(message?.ToString(), LogType.Warning, null);
        }

        public static void LogError(object message)
        {
            Write(message?.ToString(), LogType.Error, null);
        }

        public static void LogException(Exception exception)
        {
            Write(exception.GetType().FullName + ": " + exception.Message, LogType.Exception, exception.StackTrace ?? "");
        }

        static void Write(string condition, LogType type, string stackTrace)
        {
            condition = condition ?? "Null";
            Console.WriteLine(type == LogType.Log ? condition : type + ": " + condition);
            Application.Raise(condition, stackTrace ?? new System.Diagnostics.StackTrace(2).ToString(), type);
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        static readonly string s_Base = AppDomain.CurrentDomain.BaseDirectory;
        public static string persistentDataPath { get; set; } = Path.Combine(s_Base, "PersistentData");
        public static string streamingAssetsPath { get; set; } = Path.Combine(s_Base, "StreamingAssets");
        public static string temporaryCachePath { get; set; } = Path.Combine(s_Base, "Temp");
        public static string version { get; set; } = "2.2.0";

        public static NetworkReachability internetReachability =>
            NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("[Application] OpenURL " + url);
            EngineHost.OpenedURLs.Add(url);
        }

        public static void Quit()
        {
            Console.WriteLine("[Application] Quit");
            EngineHost.QuitRequested = true;
        }
    }
}
