// Stand-in for the Bugly crash-reporting agent: forwards Unity log messages to the registered callbacks and reports
// unhandled exceptions through Debug.LogException; nothing is uploaded.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ConfigDebugMode does nothing, unlike Bugly. Every registered callback gets each Unity log
/// message from the first registration onward.
/// </summary>
public static class BuglyAgent
{
    public delegate void LogCallbackDelegate(string condition, string stackTrace, LogType type);

    static readonly List<LogCallbackDelegate> s_Callbacks = new List<LogCallbackDelegate>();
    static bool s_Listening;
    static bool s_Handling;

    public static void ConfigDebugMode(bool enable)
    {
    }

    public static void RegisterLogCallback(LogCallbackDelegate handler)
    {
        if (handler == null)
        {
            return;
        }
        s_Callbacks.Add(handler);
        if (!s_Listening)
        {
            s_Listening = true;
            Application.logMessageReceived += Forward;
        }
    }

    public static void UnregisterLogCallback(LogCallbackDelegate handler)
    {
        s_Callbacks.Remove(handler);
    }

    static void Forward(string condition, string stackTrace, LogType type)
    {
        foreach (var callback in s_Callbacks.ToArray())
        {
            callback(condition, stackTrace, type);
        }
    }

    public static void EnableExceptionHandler()
    {
        if (!s_Handling)
        {
            s_Handling = true;
            AppDomain.CurrentDomain.UnhandledException += (sender, e) => Debug.LogException(e.ExceptionObject as Exception ?? new Exception(e.ExceptionObject?.ToString()));
        }
    }
}
