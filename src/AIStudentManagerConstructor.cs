/*
 * Builds the launcher's service layer. It first sets up logging with the Bugly adapter and creates
 * the temp directory, then registers the method manager, config, downloader, asset map, timer and
 * version-upgrade managers with ManagerCenter. Last, it starts Loom and deletes the persisted
 * HTTPCache directory.
 */
using static Client.NativePlugins;

public class AIStudentManagerConstructor : IManagerConstructor
{
    private AIStudentManagerConstructor() { }

    public void Init(string methodName, bool editor)
    {
        #region service initialize

        //LOG日志
        LogUtils.Init(new AIStudentLogAdapter());

        //创建temp路径
        PathUtils.DirectoryCreate(PathUtils.TempPath, true);

        //管理器
        //创建服务管理（业务逻辑层）
        if (editor)
        {
            // Only in the editor is the method manager initialised here; outside it, Lancher calls
            // MethodManager.Singleton.Init once updating ends.
            ManagerCenter.Singleton.Add(new MethodManager(new AIStudentMethodAdapter(), methodName).Init());
        }
        else
        {
            ManagerCenter.Singleton.Add(new MethodManager(new AIStudentMethodAdapter(), methodName));
        }
        ManagerCenter.Singleton.Add(new GameConfig());
        ManagerCenter.Singleton.Add(new DownLoadManager().Init(new DownloaderManagerLog()));
        ManagerCenter.Singleton.Add(new RAssetMap());
        ManagerCenter.Singleton.Add(new TimerManager());
        ManagerCenter.Singleton.Add(new VersionUpgradeManager());
        Loom.Initialize();
        PathUtils.DirectoryDelete(PathUtils.CombinePath(PathUtils.PersistentDataPath, "HTTPCache"), true);
        #endregion
    }
}
