using System;
using UnityEngine;

/// <summary>
/// One message for the in-app console.
/// </summary>
public class ConsoleLogData
{
    public string log;
    public LogType type;
}

/// <summary>
/// Where LogUtils takes the engine's log messages from.
/// </summary>
public interface ILogAdapter
{
    void Init();
    void Clear();
    void SetAddLogInConsoleDelegate(Action<ConsoleLogData> dele);
}

/// <summary>
/// Takes Unity's log callback and hands each message, with its stack trace, to the console delegate.
/// </summary>
public class DefaultLogAdapter : ILogAdapter
{
    private Action<ConsoleLogData> mAddLogInConsole;

    public virtual void Init()
    {
        Application.logMessageReceived += AddLogInConsole;
    }

    public virtual void Clear()
    {
        Application.logMessageReceived -= AddLogInConsole;
    }

    public void SetAddLogInConsoleDelegate(Action<ConsoleLogData> dele)
    {
        mAddLogInConsole = dele;
    }

    protected void AddLogInConsole(string condition, string stackTrace, LogType type)
    {
        mAddLogInConsole?.Invoke(new ConsoleLogData { log = StringUtils.LinkText(condition, "\n", stackTrace), type = type });
    }
}
