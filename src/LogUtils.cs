/*
 * Writes every Unity log message to a file for its LogType under persistentDataPath/log and moves
 * a file aside once it passes 1 MB. It also supplies Log, LogWarning, LogError and LogException
 * wrappers that add a level tag and a local timestamp. Init installs an adapter and subscribes
 * OutPutLog to Application.logMessageReceived, and Clear undoes both. LogCLRRedirection sends
 * calls from ILRuntime-interpreted code to these wrappers, or to the matching UnityEngine.Debug
 * methods, through _Log_Redirection, which adds the interpreter stack trace. Appends and moves on
 * the five current log files are serialized by one lock object per file.
 */
using UnityEngine;
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.CLR.Method;
using ILRuntime.Runtime.Stack;
using ILRuntime.Runtime.Intepreter;

public static class LogUtils
{
    private static string m_sLogStorePath_ = Path.Combine(Application.persistentDataPath, "log");
    /// <summary>
    /// Indexed by (int)LogType, so the order must follow the enum: Error 0, Assert 1, Warning 2,
    /// Log 3, Exception 4. For example, Warning picks index 2, which is Warning.log.
    /// </summary>
    private static string[] m_sLogFilePath_ = new string[]{ 
        Path.ChangeExtension(Path.Combine(m_sLogStorePath_, LogType.Error.ToString()),"log"),
        Path.ChangeExtension(Path.Combine(m_sLogStorePath_, LogType.Assert.ToString()),"log"),
        Path.ChangeExtension(Path.Combine(m_sLogStorePath_, LogType.Warning.ToString()),"log"),
        Path.ChangeExtension(Path.Combine(m_sLogStorePath_, LogType.Log.ToString()),"log"),
        Path.ChangeExtension(Path.Combine(m_sLogStorePath_, LogType.Exception.ToString()),"log"),
    };
    private static int[] m_sLogFileCount_ = new int[] { 0, 0, 0, 0, 0 };

    /// <summary>
    /// Keys are bare file names such as "Error.log". GetLogLocker first checks the directory, then
    /// looks up the name here.
    /// </summary>
    private static Dictionary<string, object> m_sLogFileLocker_ = new Dictionary<string, object> { 
                {  Path.ChangeExtension(LogType.Error.ToString(), "log") , new object() }, 
                {Path.ChangeExtension(LogType.Assert.ToString(), "log") , new object() }, 
                {Path.ChangeExtension(LogType.Warning.ToString(), "log") , new object() }, 
                {Path.ChangeExtension(LogType.Log.ToString(), "log") , new object() }, 
                {Path.ChangeExtension( LogType.Exception.ToString(), "log"), new object() }};

    /// <summary>
    /// Gates only Log and LogWarning, and it is false until set. Errors and exceptions are always
    /// passed on.
    /// </summary>
    public static bool showLogFlag { get; set; }

	private static ILogAdapter mLogAdapter;

	/// <summary>
	/// 初始化exexcute的Log模块。请注意要在游戏开始时就进行初始化，并且要在其他模块之前设置
	/// </summary>
	/// <param name="logAdapter"></param>
	public static void Init(ILogAdapter logAdapter)
	{
        if (logAdapter == null)
        {
            // A null adapter falls back to the default one, so mLogAdapter is never null after
            // Init.
            mLogAdapter = new DefaultLogAdapter();
        }
        else
        {
            mLogAdapter = logAdapter;
        }

		mLogAdapter.Init();
        // Each call adds another subscription, so calling Init twice without Clear writes every
        // message to file twice.
        Application.logMessageReceived += OutPutLog;
	}

	/// <summary>
	/// 清理在Init中设置的内容
	/// </summary>
	public static void Clear()
	{
		// Before Init there is nothing to undo, so the call does nothing.
		if(mLogAdapter==null)
		{
			return;
		}

		mLogAdapter.Clear();
        Application.logMessageReceived -= OutPutLog;
	}

	/// <summary>
	/// 设置在Console中显示Log的方法。
	/// 可以选择设置之后，Error-Log与Filter-Log在Editor下面会同时通过自己的方式在Console输入。需要注意如果不希望重复输入，就需要关闭代码中的输入。
	/// </summary>
	/// <param name="dele"></param>
	public static void SetAddLogInConsoleDelegate(Action<ConsoleLogData> dele)
	{
		// A delegate passed before Init is dropped, not stored.
		if(mLogAdapter==null)
		{
			return;
		}
		mLogAdapter.SetAddLogInConsoleDelegate(dele);
	}

    private static void DirectoryCreate(string dirName)
    {
        if (!Directory.Exists(dirName))
        {
            Directory.CreateDirectory(dirName);
        }
    }

    private static void FileMove(string sourceFileName, string destFileName)
    {
        // A missing source file is skipped silently.
        if (!File.Exists(sourceFileName))
        {
            return;
        }

        string dirPath = Path.GetDirectoryName(destFileName);
        if (!Directory.Exists(dirPath))
        {
            Directory.CreateDirectory(dirPath);
        }

        // Uses the source file's lock, so a rotation cannot overlap an append to the same file.
        object locker = GetLogLocker(sourceFileName);
        if (locker != null)
        {
            lock (locker)
            {
                File.Move(sourceFileName, destFileName);
            }
        }
        else
        {
            File.Move(sourceFileName, destFileName);
        }
    }

    private static void FileAppendText(string fileName,string content)
    {
        object locker = GetLogLocker(fileName);
        if (locker != null)
        {
            lock (locker)
            {
                File.AppendAllText(fileName, content);
            }
        }
        else
        {
            File.AppendAllText(fileName, content);
        }
    }

    /// <summary>
    /// Returns a lock only for the five current files, that is, only when the directory exactly
    /// equals m_sLogStorePath_ and the name is a dictionary key. Rotated files such as
    /// Error_&lt;ms&gt;.log get null and are accessed without locking.
    /// </summary>
    private static object GetLogLocker(string fileName)
    {
        object locker = null;
        string dirPath = Path.GetDirectoryName(fileName);
        if (!string.Equals(dirPath, m_sLogStorePath_))
        {
            return locker;
        }

        string path = Path.GetFileName(fileName);
        if (m_sLogFileLocker_.TryGetValue(path, out locker))
        {
            return locker;
        }
        return null;
    }
    
    private static void OutPutLog(string condition, string stackTrace, LogType type)
    {
        // Only IOException is caught here. Any other exception from the write propagates to
        // whatever raised the log event.
        try
        {
            string datetime = DateTime.Now.ToString();
            // The entry is the timestamp, the type in brackets and the message, then the stack
            // trace on the next line.
            string text = string.Format("{0} [{1}] {2}\n{3}\n", datetime, type.ToString(), condition, stackTrace);
            if (type == LogType.Error
                || type == LogType.Assert
                || type == LogType.Warning
                || type == LogType.Log
                || type == LogType.Exception)
            {
                DirectoryCreate(m_sLogStorePath_);
                FileAppendText(m_sLogFilePath_[(int)type], text);
                FileInfo fileInfo = new FileInfo(m_sLogFilePath_[(int)type]);
                // The size is checked after the append, so the entry that pushes the file past
                // 1,048,576 bytes stays in it. The next entry then starts a new file.
                if (null != fileInfo && fileInfo.Length > (1024 * 1024))
                {
                    // Strips ".log", then appends "_" plus a millisecond count and ".log" again.
                    // For example, ".../log/Error.log" becomes ".../log/Error_<ms>.log".
                    string outfileName = Path.ChangeExtension(string.Format("{0}_{1}", m_sLogFilePath_[(int)type].Remove(m_sLogFilePath_[(int)type].LastIndexOf(".")), ConvertDateTimeToUTC(DateTime.UtcNow)), "log");
                    FileMove(m_sLogFilePath_[(int)type], outfileName);
                }
            }
        }
        catch (IOException e)
        {
            // Reported with this handler off, so the report does not fail in the same write again.
            Application.logMessageReceived -= OutPutLog;
            LogException(e);
            Application.logMessageReceived += OutPutLog;
            return;
        }
    }

    /// <summary>
    /// Returns the whole milliseconds from the code's epoch value, converted to local time, up to
    /// the given time. This count serves only as the suffix of rotated file names.
    /// </summary>
    private static long ConvertDateTimeToUTC(DateTime time)
    {
        return (long)(time - System.TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1))).TotalMilliseconds;
    }

    /// <summary>
    /// 注册Log的CLR重定向
    /// </summary>
    /// <param name="appdomain"></param>
    public static unsafe void LogCLRRedirection(ILRuntime.Runtime.Enviorment.AppDomain appdomain)
    {
        {
            // Each lookup matches the overload with a single object parameter. Interpreted calls
            // to these methods then skip their bodies, so showLogFlag no longer applies to them.
            System.Reflection.MethodInfo mi = typeof(LogUtils).GetMethod("Log", new Type[] { typeof(object) });
            appdomain.RegisterCLRMethodRedirection(mi, Log_Redirection);
            System.Reflection.MethodInfo mi2 = typeof(LogUtils).GetMethod("LogWarning", new Type[] { typeof(object) });
            appdomain.RegisterCLRMethodRedirection(mi2, Log_Warning_Redirection);
            System.Reflection.MethodInfo mi3 = typeof(LogUtils).GetMethod("LogError", new Type[] { typeof(object) });
            appdomain.RegisterCLRMethodRedirection(mi3, Log_Error_Redirection);
            System.Reflection.MethodInfo mi4 = typeof(LogUtils).GetMethod("LogException", new Type[] { typeof(object) });
            appdomain.RegisterCLRMethodRedirection(mi4, Log_Exception_Redirection);
        }

        {
            System.Reflection.MethodInfo mi = typeof(UnityEngine.Debug).GetMethod("Log", new Type[] { typeof(object) });
            appdomain.RegisterCLRMethodRedirection(mi, Log_Redirection);
            System.Reflection.MethodInfo mi2 = typeof(UnityEngine.Debug).GetMethod("LogWarning", new Type[] { typeof(object) });
            appdomain.RegisterCLRMethodRedirection(mi2, Log_Warning_Redirection);
            System.Reflection.MethodInfo mi3 = typeof(UnityEngine.Debug).GetMethod("LogError", new Type[] { typeof(object) });
            appdomain.RegisterCLRMethodRedirection(mi3, Log_Error_Redirection);
            // Debug.LogException takes an Exception, so this lookup uses that parameter type.
            // Debug.LogException and LogUtils.LogException share one handler.
            System.Reflection.MethodInfo mi4 = typeof(UnityEngine.Debug).GetMethod("LogException", new Type[] { typeof(Exception) });
            appdomain.RegisterCLRMethodRedirection(mi4, Log_Exception_Redirection);
        }
    }
    #region 重定向方法
    public static void Log(object message)
    {
        if (showLogFlag)
        {
            // A null message adds a null string to the text instead of throwing here.
            UnityEngine.Debug.Log(StringUtils.LinkText("D/[ClientLog]:", DateTime.Now.ToString(), ":", message?.ToString()));
        }
    }
    public static void LogError(object message)
    {
        UnityEngine.Debug.LogError(StringUtils.LinkText("E/[ClientLog]:", DateTime.Now.ToString(), ":", message?.ToString()));
    }

    public static void LogException(object e)
    {
        // The argument is wrapped in a new Exception, so Unity sees only its text and not its
        // original type.
        UnityEngine.Debug.LogException(new Exception(StringUtils.LinkText("FAULT/[ClientLog]:", DateTime.Now.ToString(), ":", e?.ToString())));
    }
    public static void LogWarning(object message)
    {
        if (showLogFlag)
        {
            UnityEngine.Debug.LogWarning(StringUtils.LinkText("W/[ClientLog]:", DateTime.Now.ToString(), ":", message?.ToString()));
        }
    }

    static unsafe StackObject* Log_Redirection(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
    {
       return _Log_Redirection(__intp,  __esp, __mStack, __method, isNewObj, LogType.Log);
    }
    static unsafe StackObject* Log_Error_Redirection(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
    {
        return _Log_Redirection(__intp, __esp, __mStack, __method, isNewObj, LogType.Error);
    }
    static unsafe StackObject* Log_Warning_Redirection(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
    {
        return _Log_Redirection(__intp, __esp, __mStack, __method, isNewObj, LogType.Warning);
    }
    static unsafe StackObject* Log_Exception_Redirection(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
    {
        return _Log_Redirection(__intp, __esp, __mStack, __method, isNewObj, LogType.Exception);
    }

    static unsafe StackObject* _Log_Redirection(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj,LogType logType)
    {
        // The redirected methods are static, void and take one argument, so esp minus 1 is that
        // argument's slot. Returning it as the new stack top pops the argument and pushes nothing.
        ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
        if (logType == LogType.Log || logType == LogType.Warning)
        {
            // In non-debug builds, interpreted Log and Warning calls return at once with no
            // output.
            if (!UnityEngine.Debug.isDebugBuild)
            {
                return ptr_of_this_method;
            }
        }

        StackObject* ptr_of_this_method2 = ILIntepreter.Minus(__esp, 1);
        ILRuntime.Runtime.Enviorment.AppDomain appDomain = __intp.AppDomain;
        object message = ILRuntime.CLR.Utils.Extensions.CheckCLRTypes(typeof(object), StackObject.ToObject(ptr_of_this_method2, appDomain, __mStack));
        __intp.Free(ptr_of_this_method2);

        // Adds the interpreted call stack, which Unity's own trace would not show, below a
        // separator line.
        string stackTrace = appDomain.DebugService.GetStackTrace(__intp);
        string message2 = StringUtils.LinkText(message?.ToString(), "\n-----------------------------------------------------------\n", stackTrace);
        // These Debug calls come from compiled code, so they are not redirected again. They still
        // raise logMessageReceived, which sends the text on to OutPutLog and its file. Only the
        // four registered types can reach this switch.
        switch (logType)
        {
            case LogType.Log:
                UnityEngine.Debug.Log(StringUtils.LinkText("D/[ClientLog]:", DateTime.Now.ToString(), ":", message2));
                break;
            case LogType.Warning:
                UnityEngine.Debug.LogWarning(StringUtils.LinkText("W/[ClientLog]:", DateTime.Now.ToString(), ":", message2));
                break;
            case LogType.Error:
                UnityEngine.Debug.LogError(StringUtils.LinkText("E/[ClientLog]:", DateTime.Now.ToString(), ":", message2));
                break;
            case LogType.Exception:
                UnityEngine.Debug.LogException(new Exception(StringUtils.LinkText("FAULT/[ClientLog]:", DateTime.Now.ToString(), ":", message2)));
                break;
        }
 
        return ptr_of_this_method;
    }
    #endregion

}
