using System.IO;
using ILRuntime.Runtime.Generated;
using UnityEngine;

/// <summary>
/// Hosts the client's script assembly on ILRuntime. Updated resources live under ResourcePath;
/// the copies shipped in StreamingAssets are used until an update replaces them.
/// </summary>
public class MethodManager : IManager
{
    private readonly DefaultMethodAdapter mAdapter;
    private readonly string mMethodName;

    public MethodManager(DefaultMethodAdapter adapter, string methodName)
    {
        mAdapter = adapter;
        mMethodName = methodName;
    }

    public static MethodManager Singleton
    {
        get
        {
            return ManagerCenter.Singleton.Get<MethodManager>();
        }
    }

    public ILRuntime.Runtime.Enviorment.AppDomain AppDomain { get; private set; }

    public static string ResourcePath
    {
        get
        {
            return PathUtils.CombinePath(PathUtils.PersistentDataPath, Global.strMethod);
        }
    }

    public static string GetResPath(string name)
    {
        string path = PathUtils.CombinePath(ResourcePath, name);
        return File.Exists(path) ? path : PathUtils.CombinePath(Application.streamingAssetsPath, name);
    }

    public string GetMethodName()
    {
        return mMethodName;
    }

    /// <summary>
    /// A missing script assembly is logged; the delegates and bindings are registered all the same.
    /// </summary>
    public MethodManager Init()
    {
        AppDomain = new ILRuntime.Runtime.Enviorment.AppDomain();
        string path = GetResPath(StringUtils.LinkText(mMethodName, Global.strHotFixFileSuffix));
        var stream = FileUtils.ReadFileByBytes(path);
        if (stream == null)
        {
            LogUtils.LogError(StringUtils.LinkText("script assembly not found: ", path));
        }
        else
        {
            AppDomain.LoadAssembly(stream);
        }
        mAdapter.DelegaterRegister(AppDomain);
        CLRBindings.Initialize(AppDomain);
        return this;
    }

    public void UnInit()
    {
        AppDomain = null;
    }
}
