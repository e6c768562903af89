/*
 * Implements the download log hooks by writing each started, completed or failed URL to the Unity
 * console. The constructor captures platform, OS, app version and device model into fields the log
 * methods do not read.
 */
using UnityEngine;

/// <summary>
/// 客户端主动上传日志类
/// </summary>
public class DownloaderManagerLog : IDownLoadManagerLog
{
    #region Context(与服务器记录的上下文保持一致)
    private string msystem;
    private string mversion;
    private string mOSVersion;
    private string manufacturer;
    private string model;
    #endregion


    #region Method
    /// <summary>
    /// Reads GameConfig.Singleton, so construction needs the game config to exist.
    /// </summary>
    public DownloaderManagerLog()
    {
        msystem = Tools.GetPlatformDefines();
        mOSVersion = SystemInfo.operatingSystem;
        mversion = GameConfig.Singleton.Version;
        manufacturer = SystemInfo.deviceModel;
        model = SystemInfo.deviceModel;
    }
    public void LogDownloadComplete(string url) 
    {
        Debug.Log("LogDownloadComplete: " + url);
    }

    public void LogDownloadStarted(string url)
    {
        Debug.Log("LogDownloadStarted: " + url);
    }
    public void LogDownloadFail(string url)
    {
        Debug.Log("LogDownloadFail: " + url);
    }
    #endregion
}
